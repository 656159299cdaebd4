/*
 * Links an employee to a broadcast message with the time it was read, holding the employee's code
 * and name beside the ids.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeBroadcastMessage
    {
        #region Properties

        public int EmployeeBroadcastMessageId { get; set; }
        public int EmployeeId { get; set; }
        public int BroadcastMessageId { get; set; }
        public string MessageReadOn { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }

        /// <summary>
        /// The same name fields and template id as BroadcastMessage, repeated on each employee row.
        /// </summary>
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public string CategorySName { get; set; }
        public string LocationName { get; set; }
        public string EmploymentTypeName { get; set; }
        public string DesignationsName { get; set; }
        public string DocumentTemplateName { get; set; }
        public int DocumentTemplateId { get; set; }
        


        #endregion
    }
}

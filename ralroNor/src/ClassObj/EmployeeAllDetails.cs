/*
 * Flattens one employee's record: ids with short names for company, category and department, plus
 * code, device code, name, dates, status, grade and team as text.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeAllDetails
    {
        public int CategoryId { get; set; }
        public string CategorySName { get; set; }
        public string CompanyFName { get; set; }
        public int CompanyId { get; set; }
        public string CompanySName { get; set; }
        public int DepartmentId { get; set; }
        public string DepartmentSName { get; set; }
        public string Designation { get; set; }
        /// <summary>
        /// DOJ and DOR are strings, so they hold whatever text was stored and must be parsed before
        /// comparing.
        /// </summary>
        public string DOJ { get; set; }
        public string DOR { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeCodeInDevice { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployementType { get; set; }
        public string Gender { get; set; }
        public string Grade { get; set; }
        public string Status { get; set; }
        public string Team { get; set; }
    }
}

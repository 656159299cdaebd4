/*
 * Plain data holder of an employee's department, device code and id.
 */
namespace ralroNor.ClassObj
{
    public class ReportEmployee
    {
        public string DepartmentId { get; set; }
        public string EmployeeCodeInDevice { get; set; }
        public string EmployeeId { get; set; }
    }
}

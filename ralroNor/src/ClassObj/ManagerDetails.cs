/*
 * Carries one employee's int id, code, name and email as settable properties, with no behaviour.
 */
namespace ralroNor.ClassObj
{
    public class ManagerDetails
    {
        public string Email { get; set; }
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
    }
}

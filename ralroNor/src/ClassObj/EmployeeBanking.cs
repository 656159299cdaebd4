/*
 * Holds an employee's bank name, branch, IFSC and pin code, keyed by EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeBanking
    {
        public string BankName { get; set; }
        public string Branch { get; set; }
        public int EmployeeId { get; set; }
        public string IFSC { get; set; }
        public string PinCode { get; set; }
    }
}

/*
 * Lists an employee whose net salary came out negative, with that amount.
 */
namespace TorroTec.Models
{
    public class NegativeSalary
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public decimal NegativeNetSalary { get; set; }
    }
}

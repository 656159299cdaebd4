/*
 * A flat row per employee, holding earnings and deductions each as one name-with-value string,
 * their totals, the net income and a note.
 */
namespace TorroTec.Models
{
    public class ViewEmployeeEarnedSalary
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EarningsNameWithValue { get; set; }
        public decimal GrossTotal { get; set; }
        public string DeductionsNameWithValue { get; set; }
        public decimal DecutionTotal { get; set; }
        public decimal NetIncome { get; set; }
        public string Note { get; set; }
    }
}

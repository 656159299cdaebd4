/*
 * Describes a deduction head: its JV code and name, type, display order, print name, department
 * short name and amount, and whether it shows on the salary payslip and in the total deduction.
 */
using System;

namespace TorroTec.Models
{
    public class Deduction
    {
        public string JVCode { get; set; }
        public string JVName { get; set; }
        public string DeductionType { get; set; }
        public int DeductionId { get; set; }
        public int DisplayOrderId { get; set; }
        public string DeductionName { get; set; }
        public string DepartmentSName { get; set; }
        public string PrintDeductionName { get; set; }
        public bool IsPayInSalaryPayslip { get; set; }
        public decimal DeductionAmount { get; set; }
        public bool IsShowInTotalDeduction { get; set; }
    }
}

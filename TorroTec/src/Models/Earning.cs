/*
 * Describes an earning head with its amount, JV code and name, type, print name and display order,
 * and the flags that govern it. The flags cover which payslip pays it (salary or reimbursement),
 * whether it is paid in salary, is FBP or FBP taxable, or pays its remaining amount taxable at the
 * end. They also cover whether it shows in the gross rate or in other expense, and whether it may
 * go negative.
 */
using System;

namespace TorroTec.Models
{
    public class Earning
    {
        public string JVCode { get; set; }
        public string JVName { get; set; }
        public string EarningType { get; set; }
        public int DisplayOrderId { get; set; }
        public int EarningId { get; set; }
        public string EarningName { get; set; }
        public string PrintEarningName { get; set; }
        public decimal EarningAmount { get; set; }
        public string DepartmentSName { get; set; }
        public bool IsPayInSalaryPayslip { get; set; }
        public bool IsPayInReimbrusmentPayslip { get; set; }
        public bool IsPayFBPTaxable { get; set; }
        public bool IsPaidInSalary { get; set; }
        public string ModeOfPayment { get; set; }
        public bool IsShowInGrossRate { get; set; }
        public bool IsAllowNegativeValue { get; set; }
        public bool IsFBP { get; set; }
        public bool IsPayRemainingAmountTaxableAtEnd { get; set; }
        public bool IsShowInOtherExpense { get; set; }
    }
}

/*
 * Records an employee's LTA carry-over amount moved from one financial year to another in a
 * payroll month, with the balance left.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class LTAAdjustment
    {
        public int EmployeeId { get; set; }
        public decimal CarryOverAmount { get; set; }
        public int FromFinancialYear { get; set; }
        public int ToFinancialYear { get; set; }
        public DateTime PayrollMonth { get; set; }
        public decimal BalanceAmount { get; set; } 
    }
}

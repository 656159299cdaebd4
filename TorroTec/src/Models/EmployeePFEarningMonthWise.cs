/*
 * Holds one month's PF amounts, with the month as a string. These are the rows listed in
 * EmployeePFEarning.objEmployeePFEarningMonthWise.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeePFEarningMonthWise
    {
        public string SalaryMonthYear { get; set; }
        public decimal EmployeePFAmount { get; set; }
        public decimal EmployerPFAmount { get; set; }
        public decimal EmployerPensionFundAmount { get; set; }
        public decimal PFSaving { get; set; }
    }
}

/*
 * Holds an employee's PF totals for employee, employer, pension fund and saving next to the month
 * rows. Nothing in this class sums the rows into the totals.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class EmployeePFEarning
    {
        public decimal TotalEmployeePFAmount { get; set; }
        public decimal TotalEmployerPFAmount { get; set; }
        public decimal TotalEmployerPensionFundAmount { get; set; }
        public decimal TotalPFSaving { get; set; }
        public List<EmployeePFEarningMonthWise> objEmployeePFEarningMonthWise { get; set; }
    }
}

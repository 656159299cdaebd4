/*
 * Groups the head amounts of one month, named by the string SalaryMonthYear, as a list of
 * EmployeeYTDSummaryMonthly rows.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class EmployeeYTDSummaryDetails
    {
        public string SalaryMonthYear { get; set; }
        public List<EmployeeYTDSummaryMonthly> EmployeeYTDSummaryMonthlyList { get; set; }
    }
}

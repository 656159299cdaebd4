/*
 * Bundles a year's earnings view: the month-by-month head amounts in EmployeeYTDSummaryDetailsList
 * and the yearly total per head in TotalYearlyEarningDeductionList.
 */
using System;
using System.Collections.Generic;

namespace TorroTec.Models
{
    public class EmployeeAnnualearningDetailsDetails
    {
        public List<EmployeeYTDSummaryDetails> EmployeeYTDSummaryDetailsList { get; set; }
        public List<TotalYearlyEarningDeduction> TotalYearlyEarningDeductionList { get; set; }
    }
}

/*
 * Holds one salary head's amount within a month, with IsEarningComponent set for earning heads.
 */
using System;

namespace TorroTec.Models
{
    public class EmployeeYTDSummaryMonthly
    {
        public string SalaryHeadName { get; set; }
        public int SalaryHeadId { get; set; }
        public bool IsEarningComponent { get; set; }
        public decimal SalaryHeadAmount { get; set; }
    }
}

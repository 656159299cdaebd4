using System;

namespace TorroTec.Models
{
    /// <summary>
    /// Planned monthly amount of one deduction head for an employee (row of PRoll_EmployeeTheoriticalFixedDeductionRates).
    /// </summary>
    public class EmployeeTheoriticalFixedDeductionRates
    {
        public int EmployeeFixedDeductionRateId { get; set; }
        public int EmployeeId { get; set; }
        public int SalaryHeadId { get; set; }
        public decimal SalaryHeadAmount { get; set; }
        public DateTime SalaryMonthYear { get; set; }
    }
}

using System;

namespace TorroTec.Models
{
    /// <summary>
    /// Actual monthly amount of one salary head for an employee.
    /// </summary>
    public class EmployeeActualFixedSalaryRateDetails
    {
        public int EmployeeId { get; set; }
        public int SalaryHeadId { get; set; }
        public decimal SalaryHeadAmount { get; set; }
        public DateTime SalaryMonthYear { get; set; }
    }
}

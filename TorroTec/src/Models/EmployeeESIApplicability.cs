using System;

namespace TorroTec.Models
{
    /// <summary>
    /// ESI applicability of an employee from a date (row of PRoll_EmployeeESIApplicability).
    /// </summary>
    public class EmployeeESIApplicability
    {
        public int EmployeeId { get; set; }
        public DateTime ESIApplicabilityEffectiveFrom { get; set; }
    }
}

using System;

namespace TorroTec.Models
{
    /// <summary>
    /// One lock or unlock of a payroll month (row of PRoll_PayrollMonthLockUnlock).
    /// </summary>
    public class PayrollMonthLockUnlock
    {
        public DateTime PayrollMonth { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public string ActivityName { get; set; }
        public string ModifiedBy { get; set; }
    }
}

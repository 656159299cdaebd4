using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The portal's request centre: the signed-in employee's own leave and out-door requests that
    /// are still waiting for approval, and the number of such requests of his reporting employees
    /// that wait for him.
    /// </summary>
    public class EmployeePendingList
    {
        public List<EmployeeLeaveEntry> PendingLeaveEntries { get; set; }
        public List<EmployeeSpecialEntry> PendingOutDoorEntries { get; set; }
        public int PendingLeaveApprovalCount { get; set; }
        public int PendingOutDoorApprovalCount { get; set; }
    }
}

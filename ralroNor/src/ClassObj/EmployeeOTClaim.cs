using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// One overtime claim of an employee (EmployeeOTApproved) as listed in the portal.
    /// IsApproved: 0 pending, 1 approved, 2 declined.
    /// </summary>
    public class EmployeeOTClaim
    {
        public int EmployeeOTApprovedId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public DateTime AttendanceDate { get; set; }
        public int OverTime { get; set; }
        public int ActualOverTime { get; set; }
        public DateTime AppliedDate { get; set; }
        public int IsApproved { get; set; }
        public string ManagerRemarks { get; set; }
        public string ApprovedBy { get; set; }
    }
}

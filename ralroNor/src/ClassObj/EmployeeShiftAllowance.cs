using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// One shift-allowance claim of an employee (Proll_EmployeeShiftAllowance) as listed in the
    /// portal. IsApproved: 0 pending, 1 approved, 2 declined.
    /// </summary>
    public class EmployeeShiftAllowance
    {
        public int EmployeeShiftAllowanceId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public DateTime AttendanceDate { get; set; }
        public int ShiftId { get; set; }
        public string ShiftCode { get; set; }
        public int Present { get; set; }
        public string Remarks { get; set; }
        public string ManagerRemarks { get; set; }
        public DateTime AppliedDate { get; set; }
        public int IsApproved { get; set; }
        public string ApprovedBy { get; set; }
    }
}

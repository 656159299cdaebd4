namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// The manager's attendance override form for one employee and day: shift, in/out times, status, the
    /// computed late/early/work/overtime minutes and whether the override is preserved on recalculation.
    /// </summary>
    public class OverrideEmployeeAttendance
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string AttendanceDate { get; set; }
        public int ShiftId { get; set; }
        public string InTime { get; set; }
        public string OutTime { get; set; }
        public string AttStatus { get; set; }
        public int LateBy { get; set; }
        public int EarlyBy { get; set; }
        public int WorkDuration { get; set; }
        public int OverTime { get; set; }
        public bool IsPreserveAttendance { get; set; }
        public string Remarks { get; set; }
    }
}

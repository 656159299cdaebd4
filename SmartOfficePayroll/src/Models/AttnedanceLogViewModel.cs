using System;

namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// A row of the employee's attendance grid, filled from AttendanceLogs by column name; the durations are in
    /// minutes and the *Str properties hold their display text.
    /// </summary>
    public class AttnedanceLogViewModel
    {
        public DateTime AttendanceDate { get; set; }
        public string AttendanceDateStr { get; set; }
        public double Duration { get; set; }
        public string DurationStr { get; set; }
        public double TotalDuration { get; set; }
        public string TotalDurationStr { get; set; }
    }
}

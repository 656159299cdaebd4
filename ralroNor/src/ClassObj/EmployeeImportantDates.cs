using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The employee's important dates from the portal profile (one row of
    /// proll_EmployeeImportantDates per employee).
    /// </summary>
    public class EmployeeImportantDates
    {
        public int EmployeeImportantDatesId { get; set; }
        public int EmployeeId { get; set; }
        public DateTime? DOB { get; set; }
        public DateTime? PartnerDOB { get; set; }
        public DateTime? MarriageAnniversary { get; set; }
    }
}

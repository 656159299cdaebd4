using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The status an employee gives to one of the objectives assigned for a period
    /// (Onboarding_EmployeeAchivedObjective).
    /// </summary>
    public class Onboarding_EmployeeAchivedObjective
    {
        public int EmployeeAchivedObjectiveId { get; set; }
        public int EmployeeId { get; set; }
        public int ObjectiveId { get; set; }
        public string ObjectiveName { get; set; }
        public int ObjectiveKeyResultStartEndDateId { get; set; }
        public string Status { get; set; }
        public string Remarks { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }
}

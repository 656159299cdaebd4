using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The achievement an employee reported on a key result on one day (Onboarding_EmployeeAchivedOKRDayWise):
    /// the key result's activity log and the points of its progress graph.
    /// </summary>
    public class Onboarding_EmployeeAchivedOKRDayWise
    {
        public int EmployeeAchivedOKRDayWiseId { get; set; }
        public int EmployeeId { get; set; }
        public int EmployeeOKRId { get; set; }
        public int ObjectiveId { get; set; }
        public string ObjectiveName { get; set; }
        public int KeyResultId { get; set; }
        public string KeyResultName { get; set; }
        public int ObjectiveKeyResultStartEndDateId { get; set; }
        public DateTime AchievedDate { get; set; }
        public decimal AchievedValue { get; set; }
        public string Remarks { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }
}

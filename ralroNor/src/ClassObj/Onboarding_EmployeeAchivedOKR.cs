using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// What an employee has achieved so far on one key result of an assigned OKR
    /// (Onboarding_EmployeeAchivedOKR, one row per Onboarding_EmployeeOKR row).
    /// </summary>
    public class Onboarding_EmployeeAchivedOKR
    {
        public int EmployeeAchievedOKRId { get; set; }
        public int EmployeeOKRId { get; set; }
        public int EmployeeId { get; set; }
        public int ObjectiveId { get; set; }
        public string ObjectiveName { get; set; }
        public int KeyResultId { get; set; }
        public string KeyResultName { get; set; }

        /// <summary>Period of the objective the OKR belongs to; the day-wise entry made on saving keeps it.</summary>
        public int ObjectiveKeyResultStartEndDateId { get; set; }

        public decimal TargetValue { get; set; }
        public decimal AchievedValue { get; set; }
        public string Remarks { get; set; }
        public DateTime? UpdatedOn { get; set; }
    }
}

using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// One key result assigned to an employee (Onboarding_EmployeeOKR) with its objective, period,
    /// target, what is achieved so far and the status given to the objective: a row of the OKR page.
    /// </summary>
    public class EmployeeOKRDetails
    {
        public int EmployeeOKRId { get; set; }
        public int EmployeeId { get; set; }
        public int ObjectiveId { get; set; }
        public string ObjectiveName { get; set; }
        public int KeyResultId { get; set; }
        public string KeyResultName { get; set; }
        public int ObjectiveKeyResultStartEndDateId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal TargetValue { get; set; }
        public int EmployeeAchievedOKRId { get; set; }
        public decimal AchievedValue { get; set; }
        public decimal AchievedPercentage { get; set; }
        public string Remarks { get; set; }
        public int EmployeeAchivedObjectiveId { get; set; }
        public string ObjectiveStatus { get; set; }
    }
}

/*
 * Holds one task within a project, linked by ProjectId, with its billing type, dates and estimated
 * hours in whole numbers.
 */
using System;

namespace ralroNor.ClassObj
{
    public class HRMS_ProjectTask
    {
        public string BillingType { get; set; }
        public int EstimatedHours { get; set; }
        public int ProjectId { get; set; }
        public int ProjectTaskId { get; set; }
        public string TaskDescription { get; set; }
        public DateTime TaskEndDate { get; set; }
        public string TaskName { get; set; }
        public DateTime TaskStartDate { get; set; }
    }
}

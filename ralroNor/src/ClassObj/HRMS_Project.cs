/*
 * Holds a project with its code, client, dates, status and estimated hours in whole numbers.
 * IsBillable and AllowToEnterNonBillableTask are int flags, not bools.
 */
using System;

namespace ralroNor.ClassObj
{
    public class HRMS_Project
    {
        public int AllowToEnterNonBillableTask { get; set; }
        public int ClientId { get; set; }
        public int EstimatedHours { get; set; }
        public int IsBillable { get; set; }
        public string ProjectCode { get; set; }
        public string ProjectDescription { get; set; }
        public DateTime ProjectEndDate { get; set; }
        public int ProjectId { get; set; }
        public string ProjectName { get; set; }
        public DateTime ProjectStartDate { get; set; }
        public string ProjectStatus { get; set; }
    }
}

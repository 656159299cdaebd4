/*
 * Holds one employee's enrolment in a training slot, with remarks from the employee and the
 * manager, the approval, the attendance and the survey score.
 */
using System;

namespace ralroNor.ClassObj
{
    public class HRMS_Training_EmployeeTraining
    {
        public DateTime DOC { get; set; }
        public int EmployeeId { get; set; }
        /// <summary>
        /// EmployeeIds holds several ids in one string, beside the single EmployeeId.
        /// </summary>
        public string EmployeeIds { get; set; }
        public string EmployeeRemarks { get; set; }
        public int EmployeeTrainingId { get; set; }
        /// <summary>
        /// FromDate and ToDate are strings, kept apart from the DateTime training start and end
        /// below.
        /// </summary>
        public string FromDate { get; set; }
        public string ManagerRemarks { get; set; }
        public string ToDate { get; set; }
        public DateTime TrainingEndDate { get; set; }
        public int TrainingId { get; set; }
        public string TrainingName { get; set; }
        public int TrainingScheduleSlotId { get; set; }
        public DateTime TrainingStartDate { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string TrainingScheduleSlotName { get; set; }
        /// <summary>
        /// IsApproved is an int, while IsAttended is a bool.
        /// </summary>
        public int IsApproved { get; set; }
        public bool IsAttended { get; set; }
        public DateTime AttendedOn { get; set; }
        public int SurveryId { get; set; }
        public decimal SurveryScore { get; set; }
    }
}

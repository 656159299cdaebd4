/*
 * Holds one training slot joined with its training: the slot's name and dates, the training's name
 * and description, and the survey tied to it.
 */
using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A training schedule slot (HRMS_Training_ScheduleSlot) with its training
    /// (HRMS_TrainingDetails).
    /// </summary>
    public class HRMS_Training_ScheduleSlotWithTraining
    {
        public int TrainingScheduleSlotId { get; set; }
        public string TrainingScheduleSlotName { get; set; }
        /// <summary>
        /// Start and end are full DateTime values, not text.
        /// </summary>
        public DateTime TrainingStartDate { get; set; }
        public DateTime TrainingEndDate { get; set; }
        public int TrainingId { get; set; }
        public string TrainingName { get; set; }
        public string Description { get; set; }
        public int SurveryId { get; set; }
    }
}

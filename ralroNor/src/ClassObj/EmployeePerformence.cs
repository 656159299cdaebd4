/*
 * Holds the summary of one employee's performance review: the review form and its period as text,
 * and a list of participants whose reviews are or are not done.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class EmployeePerformence
    {
        public string EmployeeId { get; set; }
        public string MainEmployeeId { get; set; }
        public List<EmployeePerformence_Participant> objEmployeePerformence_ParticipantList { get; set; }
        public string ReviewFormId { get; set; }
        public string ReviewFormName { get; set; }
        public string ReviewPeroidFromDate { get; set; }
        public string ReviewPeroidToDate { get; set; }
    }
}

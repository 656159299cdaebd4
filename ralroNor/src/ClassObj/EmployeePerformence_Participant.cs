/*
 * Holds one participant of a performance review: who, in what role, whether the review is done and
 * when it was updated, as text.
 */
namespace ralroNor.ClassObj
{
    public class EmployeePerformence_Participant
    {
        public bool IsReviewDone { get; set; }
        public string ParticipantName { get; set; }
        public string ParticipantType { get; set; }
        public string ReviewUpdatedOn { get; set; }
        public string RowDescription { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    /// <summary>
    /// One step of a request's approval timeline as the portal's flow-progress views show it: the
    /// application itself, then one step per approval level.
    /// </summary>
    public class TimelineEventModelV1
    {
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Applied, Approved, Declined or Pending.
        /// </summary>
        public string Status { get; set; }
        public string EventDate { get; set; }
        public string ApproverName { get; set; }
        public string Remarks { get; set; }
    }
}

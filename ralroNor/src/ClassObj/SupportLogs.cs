/*
 * Data holder for one support log entry: the sender's account and contact details, the subject,
 * the issue text in two forms and an attached file name.
 */
namespace ralroNor.ClassObj
{
    public class SupportLogs
    {
        public string AccountName { get; set; }
        public string AttachedFilename { get; set; }
        public string ContactNumber { get; set; }
        public string EmailAddress { get; set; }
        public string IssueContent { get; set; }
        public string IssueMailContent { get; set; }
        public string Subject { get; set; }
        public int SupportLogId { get; set; }
    }
}

/*
 * Holds the subject, body and signature text of a reminder as three plain string properties.
 */
namespace ralroNor.ClassObj
{
    public class ManagerReminderDetails
    {
        public string ManagerReminderBody { get; set; }
        public string ManagerReminderSignature { get; set; }
        public string ManagerReminderSubject { get; set; }
    }
}

/*
 * Settings for the SMS gateway that SendSMS reads; its URL template gets UserName, the password,
 * SenderId, the number and the text filled in.
 */
namespace ralroNor.ClassObj
{
    public class SMSSettings
    {
        public string AbsentText { get; set; }
        public string AllInOutText { get; set; }
        public string EarlyByText { get; set; }
        public string FirstInText { get; set; }
        public int IsSMSRequired { get; set; }
        public string LastOutText { get; set; }
        public string LateByText { get; set; }
        public string NoPunchesText { get; set; }
        public string PresentText { get; set; }
        public string SenderId { get; set; }
        /// <summary>
        /// SendSMS passes this through Decrypt before putting it into the URL.
        /// </summary>
        public string SMSPassword { get; set; }
        /// <summary>
        /// When this is blank, SendSMS returns empty text and sends nothing.
        /// </summary>
        public string SMSURL { get; set; }
        public string SuccessStatusValue { get; set; }
        public string UserName { get; set; }
    }
}

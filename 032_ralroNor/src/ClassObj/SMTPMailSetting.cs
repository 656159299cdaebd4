namespace ralroNor.ClassObj
{
    public class SMTPMailSetting : Maildetail
    {
        public string DomainName { get; set; }
        public string HostName { get; set; }
        public string SenderEmail { get; set; }
        public string SenderEmailPassword { get; set; }
        public string SenderEmailUserName { get; set; }
        public string SMTPPort { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The mail settings under the names the settings reader and the service use; each is the Maildetail value of the
    /// same meaning, so readers of either name see one setting.
    /// </summary>
    public class SMTPMailSetting : Maildetail
    {
        public string DomainName { get; set; }
        public string HostName { get { return SMTPHost; } set { SMTPHost = value; } }
        public string SenderEmail { get { return email; } set { email = value; } }
        public string SenderEmailPassword { get { return SMTPPassword; } set { SMTPPassword = value; } }
        public string SenderEmailUserName { get { return SMTPUserName; } set { SMTPUserName = value; } }
        public string SMTPPort { get { return Port; } set { Port = value; } }
    }
}

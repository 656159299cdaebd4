namespace ralroNor.ClassObj
{
    public class SMTPMailSetting : Maildetail
    {
    }
}

namespace ralroNor.ClassObj
{
    public class SMSSettings
    {
    }
}

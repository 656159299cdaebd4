namespace ralroNor.ClassObj
{
    public class SupportLogs
    {
    }
}

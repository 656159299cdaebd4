namespace ralroNor.ClassObj
{
    public class DailyLOPSettings
    {
    }
}

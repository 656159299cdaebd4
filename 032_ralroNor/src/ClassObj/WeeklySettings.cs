namespace ralroNor.ClassObj
{
    public class WeeklySettings
    {
    }
}

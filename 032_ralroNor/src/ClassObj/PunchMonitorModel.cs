namespace ralroNor.ClassObj
{
    public class PunchMonitorModel
    {
    }
}

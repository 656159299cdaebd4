namespace ralroNor.ClassObj
{
    public class ProcessAttLogs : AttendanceLogs
    {
    }
}

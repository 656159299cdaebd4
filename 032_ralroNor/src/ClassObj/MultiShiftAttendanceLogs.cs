namespace ralroNor.ClassObj
{
    public class MultiShiftAttendanceLogs
    {
    }
}

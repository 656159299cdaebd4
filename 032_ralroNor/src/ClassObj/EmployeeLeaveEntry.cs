namespace ralroNor.ClassObj
{
    public class EmployeeLeaveEntry
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeLeaveManualandCredit
    {
    }
}

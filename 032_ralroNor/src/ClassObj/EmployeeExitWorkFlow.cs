namespace ralroNor.ClassObj
{
    public class EmployeeExitWorkFlow
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeExitEntries
    {
    }
}

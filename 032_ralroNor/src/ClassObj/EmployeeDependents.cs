namespace ralroNor.ClassObj
{
    public class EmployeeDependents
    {
    }
}

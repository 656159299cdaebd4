namespace ralroNor.ClassObj
{
    public class EmployeeShift
    {
    }
}

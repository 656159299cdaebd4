namespace ralroNor.ClassObj
{
    public class EmployeePerformence
    {
    }
}

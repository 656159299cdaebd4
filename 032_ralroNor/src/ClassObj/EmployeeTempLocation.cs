namespace ralroNor.ClassObj
{
    public class EmployeeTempLocation
    {
    }
}

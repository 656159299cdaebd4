namespace ralroNor.ClassObj
{
    public class EmployeeLangugae
    {
    }
}

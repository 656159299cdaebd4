namespace ralroNor.ClassObj
{
    public class EmployeeImportantDate
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeDirectoryModel
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeEducation
    {
    }
}

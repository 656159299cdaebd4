namespace ralroNor.ClassObj
{
    public class EmployeeSkills
    {
    }
}

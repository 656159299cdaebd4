namespace ralroNor.ClassObj
{
    public class EmploymentType
    {
    }
}

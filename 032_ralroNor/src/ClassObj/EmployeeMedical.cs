namespace ralroNor.ClassObj
{
    public class EmployeeMedical
    {
    }
}

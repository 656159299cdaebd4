namespace ralroNor.ClassObj
{
    public class EmployeeContact
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeCompOffRequest
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeTransfer
    {
    }
}

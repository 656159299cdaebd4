namespace ralroNor.ClassObj
{
    public class EmployeeAddress
    {
    }
}

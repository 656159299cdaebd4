namespace ralroNor.ClassObj
{
    public class EmployeeBioDetails
    {
    }
}

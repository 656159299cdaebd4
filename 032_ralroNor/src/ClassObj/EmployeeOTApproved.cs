namespace ralroNor.ClassObj
{
    public class EmployeeOTApproved
    {
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeesRoleGroup
    {
    }
}

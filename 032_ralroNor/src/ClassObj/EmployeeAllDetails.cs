namespace ralroNor.ClassObj
{
    public class EmployeeAllDetails
    {
    }
}

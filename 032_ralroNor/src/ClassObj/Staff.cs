namespace ralroNor.ClassObj
{
    public class Staff : Employee
    {
    }
}

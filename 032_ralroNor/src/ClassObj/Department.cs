namespace ralroNor.ClassObj
{
    public class Department
    {
    }
}

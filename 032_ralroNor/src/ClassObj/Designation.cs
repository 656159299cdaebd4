namespace ralroNor.ClassObj
{
    public class Designation
    {
    }
}

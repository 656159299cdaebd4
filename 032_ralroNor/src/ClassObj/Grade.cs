namespace ralroNor.ClassObj
{
    public class Grade
    {
    }
}

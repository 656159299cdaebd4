namespace ralroNor.ClassObj
{
    public class ExitPolicy
    {
    }
}

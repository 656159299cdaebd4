namespace ralroNor.ClassObj
{
    public class ExcludeSMSDays
    {
    }
}

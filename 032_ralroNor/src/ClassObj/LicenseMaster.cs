namespace ralroNor.ClassObj
{
    public class LicenseMaster
    {
    }
}

namespace ralroNor.ClassObj
{
    public class BiometricLogs
    {
    }
}

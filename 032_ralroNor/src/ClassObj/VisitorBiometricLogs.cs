namespace ralroNor.ClassObj
{
    public class VisitorBiometricLogs
    {
    }
}

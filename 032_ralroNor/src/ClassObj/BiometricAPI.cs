namespace ralroNor.ClassObj
{
    public class BiometricAPI
    {
    }
}

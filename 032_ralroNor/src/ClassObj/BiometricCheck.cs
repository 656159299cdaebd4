namespace ralroNor.ClassObj
{
    public class BiometricCheck
    {
    }
}

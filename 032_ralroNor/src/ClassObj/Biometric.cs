namespace ralroNor.ClassObj
{
    public class Biometric
    {
    }
}

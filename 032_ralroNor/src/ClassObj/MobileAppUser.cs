namespace ralroNor.ClassObj
{
    public class MobileAppUser
    {
    }
}

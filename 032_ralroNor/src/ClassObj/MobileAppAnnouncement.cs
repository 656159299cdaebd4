namespace ralroNor.ClassObj
{
    public class MobileAppAnnouncement
    {
    }
}

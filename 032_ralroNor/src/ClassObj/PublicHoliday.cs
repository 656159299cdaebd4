namespace ralroNor.ClassObj
{
    public class PublicHoliday
    {
    }
}

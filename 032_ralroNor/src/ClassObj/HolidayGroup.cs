namespace ralroNor.ClassObj
{
    public class HolidayGroup
    {
    }
}

namespace ralroNor.ClassObj
{
    public class Location
    {
    }
}

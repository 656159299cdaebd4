namespace ralroNor.ClassObj
{
    public class LocationGroup
    {
    }
}

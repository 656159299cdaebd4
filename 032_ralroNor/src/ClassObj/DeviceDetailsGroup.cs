namespace ralroNor.ClassObj
{
    public class DeviceDetailsGroup
    {
    }
}

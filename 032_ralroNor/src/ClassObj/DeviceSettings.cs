namespace ralroNor.ClassObj
{
    public class DeviceSettings
    {
    }
}

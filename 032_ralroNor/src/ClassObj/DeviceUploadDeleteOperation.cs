namespace ralroNor.ClassObj
{
    public class DeviceUploadDeleteOperation
    {
    }
}

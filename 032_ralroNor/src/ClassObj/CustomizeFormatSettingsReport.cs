namespace ralroNor.ClassObj
{
    public class CustomizeFormatSettingsReport
    {
    }
}

namespace ralroNor.ClassObj
{
    public class FetchControllerLogs
    {
    }
}

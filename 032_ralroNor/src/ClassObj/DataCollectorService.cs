namespace ralroNor.ClassObj
{
    public class DataCollectorService
    {
    }
}

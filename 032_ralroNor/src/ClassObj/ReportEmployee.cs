namespace ralroNor.ClassObj
{
    public class ReportEmployee
    {
    }
}

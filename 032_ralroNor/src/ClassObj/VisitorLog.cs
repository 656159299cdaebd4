namespace ralroNor.ClassObj
{
    public class VisitorLog
    {
    }
}

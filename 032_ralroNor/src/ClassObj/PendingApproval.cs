namespace ralroNor.ClassObj
{
    public class PendingApproval
    {
    }
}

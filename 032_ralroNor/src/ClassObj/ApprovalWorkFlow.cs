namespace ralroNor.ClassObj
{
    public class ApprovalWorkFlow
    {
    }
}

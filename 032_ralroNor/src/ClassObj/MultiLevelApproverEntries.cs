namespace ralroNor.ClassObj
{
    public class MultiLevelApproverEntries
    {
    }
}

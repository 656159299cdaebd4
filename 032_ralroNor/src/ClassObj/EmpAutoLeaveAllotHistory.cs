namespace ralroNor.ClassObj
{
    public class EmpAutoLeaveAllotHistory
    {
    }
}

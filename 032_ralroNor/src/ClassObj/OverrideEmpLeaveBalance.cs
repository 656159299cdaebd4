namespace ralroNor.ClassObj
{
    public class OverrideEmpLeaveBalance
    {
    }
}

namespace ralroNor.ClassObj
{
    public class ShiftGroup
    {
    }
}

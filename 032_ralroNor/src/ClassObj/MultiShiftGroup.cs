namespace ralroNor.ClassObj
{
    public class MultiShiftGroup
    {
    }
}

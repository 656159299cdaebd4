namespace ralroNor.ClassObj
{
    public class KendoGridStaff
    {
    }
}

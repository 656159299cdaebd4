namespace ralroNor.ClassObj
{
    public class MasterDocument
    {
    }
}

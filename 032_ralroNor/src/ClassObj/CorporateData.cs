namespace ralroNor.ClassObj
{
    public class CorporateData
    {
    }
}

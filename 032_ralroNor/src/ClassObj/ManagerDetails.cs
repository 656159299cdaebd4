namespace ralroNor.ClassObj
{
    public class ManagerDetails
    {
    }
}

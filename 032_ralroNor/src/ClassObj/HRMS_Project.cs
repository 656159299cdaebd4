namespace ralroNor.ClassObj
{
    public class HRMS_Project
    {
    }
}

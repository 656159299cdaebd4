namespace ralroNor.ClassObj
{
    public class HRMS_ProjectTask
    {
    }
}

namespace ralroNor.ClassObj
{
    public class ManagerGoalSettings
    {
    }
}

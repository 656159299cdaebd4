namespace ralroNor.ClassObj
{
    public class Perform_EmployeeGoalSetByManager
    {
    }
}

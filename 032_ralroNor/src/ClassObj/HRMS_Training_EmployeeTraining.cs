namespace ralroNor.ClassObj
{
    public class HRMS_Training_EmployeeTraining
    {
    }
}

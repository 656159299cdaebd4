namespace ralroNor.ClassObj
{
    public class EmployeePastExperience
    {
    }
}

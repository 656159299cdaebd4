namespace ralroNor.ClassObj
{
    public class EmployeePastExperience
    {
        public int EmployeeId { get; set; }
        public int EmployeePastExperienceId { get; set; }
    }
}

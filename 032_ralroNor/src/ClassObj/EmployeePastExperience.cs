namespace ralroNor.ClassObj
{
    public class EmployeePastExperience
    {
        public string EmployeeId { get; set; }
        public int EmployeePastExperienceId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeSkills
    {
        public string EmployeeId { get; set; }
        public int EmployeeSkillsId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeSkills
    {
        public int EmployeeId { get; set; }
        public int EmployeeSkillsId { get; set; }
    }
}

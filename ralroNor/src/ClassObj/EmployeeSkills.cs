/*
 * Id columns of a skills row, joined by the compiler with its section-field partial part.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeSkills
    {
        public int EmployeeId { get; set; }
        public int EmployeeSkillsId { get; set; }
    }
}

/*
 * Id columns of a past-experience row, joined by the compiler with its section-field partial part.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeePastExperience
    {
        public int EmployeeId { get; set; }
        public int EmployeePastExperienceId { get; set; }
    }
}

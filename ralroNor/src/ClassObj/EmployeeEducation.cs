/*
 * Holds an education row's own id together with an EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeEducation
    {
        public int EmployeeEducationId { get; set; }
        public int EmployeeId { get; set; }
    }
}

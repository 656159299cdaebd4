/*
 * Holds a dependents row's own id together with an EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeDependents
    {
        public int EmployeeDependentsId { get; set; }
        public int EmployeeId { get; set; }
    }
}

/*
 * Holds a medical row's own id together with an EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeMedical
    {
        public int EmployeeId { get; set; }
        public int EmployeeMedicalId { get; set; }
    }
}

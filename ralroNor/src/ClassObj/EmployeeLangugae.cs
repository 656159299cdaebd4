/*
 * Holds a language row's own id together with an EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeLangugae
    {
        public int EmployeeId { get; set; }
        public int EmployeeLangugaeId { get; set; }
    }
}

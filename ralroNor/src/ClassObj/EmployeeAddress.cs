/*
 * Holds an address row's own id together with an EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeAddress
    {
        public int EmployeeAddressId { get; set; }
        public int EmployeeId { get; set; }
    }
}

/*
 * Holds a contact row's own id together with an EmployeeId.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeContact
    {
        public int EmployeeContactId { get; set; }
        public int EmployeeId { get; set; }
    }
}

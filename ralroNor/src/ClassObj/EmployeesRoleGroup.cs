/*
 * Holds a role group with its name and description; the member employee ids are kept in one
 * string.
 */
namespace ralroNor.ClassObj
{
    public class EmployeesRoleGroup
    {
        public string Description { get; set; }
        public string EmployeeIds { get; set; }
        public int RoleGroupId { get; set; }
        public string RoleGroupName { get; set; }
    }
}

/*
 * Holds a department's full name, short name and description as strings.
 */
namespace ralroNor.ClassObj
{
    public class Department
    {
        public string DepartmentFName { get; set; }
        public string DepartmentSName { get; set; }
        public string Description { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeDependents
    {
        public int EmployeeDependentsId { get; set; }
        public int EmployeeId { get; set; }
    }
}

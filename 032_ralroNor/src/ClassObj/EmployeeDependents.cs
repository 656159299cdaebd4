namespace ralroNor.ClassObj
{
    public class EmployeeDependents
    {
        public int EmployeeDependentsId { get; set; }
        public string EmployeeId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeLangugae
    {
        public int EmployeeId { get; set; }
        public int EmployeeLangugaeId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeLangugae
    {
        public string EmployeeId { get; set; }
        public int EmployeeLangugaeId { get; set; }
    }
}

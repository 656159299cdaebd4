namespace ralroNor.ClassObj
{
    public class EmployeeEducation
    {
        public int EmployeeEducationId { get; set; }
        public string EmployeeId { get; set; }
    }
}

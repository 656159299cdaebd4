namespace ralroNor.ClassObj
{
    public class EmployeeEducation
    {
        public int EmployeeEducationId { get; set; }
        public int EmployeeId { get; set; }
    }
}

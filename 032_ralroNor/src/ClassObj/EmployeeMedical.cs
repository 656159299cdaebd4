namespace ralroNor.ClassObj
{
    public class EmployeeMedical
    {
        public int EmployeeId { get; set; }
        public int EmployeeMedicalId { get; set; }
    }
}

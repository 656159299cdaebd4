namespace ralroNor.ClassObj
{
    public class EmployeeMedical
    {
        public string EmployeeId { get; set; }
        public int EmployeeMedicalId { get; set; }
    }
}

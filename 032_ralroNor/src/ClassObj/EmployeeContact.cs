namespace ralroNor.ClassObj
{
    public class EmployeeContact
    {
        public int EmployeeContactId { get; set; }
        public string EmployeeId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeContact
    {
        public int EmployeeContactId { get; set; }
        public int EmployeeId { get; set; }
    }
}

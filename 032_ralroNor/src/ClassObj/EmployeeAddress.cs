namespace ralroNor.ClassObj
{
    public class EmployeeAddress
    {
        public int EmployeeAddressId { get; set; }
        public string EmployeeId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    public class EmployeeAddress
    {
        public int EmployeeAddressId { get; set; }
        public int EmployeeId { get; set; }
    }
}

namespace ralroNor.ClassObj
{
    /// <summary>An employee one can chat with on a helpdesk ticket (its owner or an agent of its category).</summary>
    public class HelpdeskEmployeeList
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
    }
}

namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// A row of "my leave summary": per leave type of the year the days credited, applied, availed, lapsed and
    /// the balance (the columns of the table the controller builds).
    /// </summary>
    public class EmployeeLeaveSummary
    {
        public int LeaveTypeId { get; set; }
        public string LeaveTypeName { get; set; }
        public double Credited { get; set; }
        public double Applied { get; set; }
        public double Availed { get; set; }
        public double Lapsed { get; set; }
        public double LeaveBalance { get; set; }
    }
}

using System;

namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// A row of "my leave credit history", filled by column name from the EmployeeLeaveCreditHistory grid query
    /// (vw_EmployeeLeaveCreditHistory).
    /// </summary>
    public class EmployeeLeaveCreditHistory
    {
        public int EmployeeLeaveCreditHistoryId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string LeaveTypeName { get; set; }
        public string LeaveTypeCode { get; set; }
        public DateTime CreditedDate { get; set; }
        public string CreditedCycle { get; set; }
        public double Credited { get; set; }
        public int LeaveAllotYear { get; set; }
    }
}

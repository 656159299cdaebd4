using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A planned customer visit of an employee (HRMS_EmployeeVisit). A new visit can be given to
    /// several employees at once (EmployeeIds, comma separated, not stored); the actual begin and
    /// end times are filled when the visit is made (3000-01-01 means not yet).
    /// </summary>
    public class HRMS_EmployeeVisit
    {
        public int EmployeeVisitId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeIds { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int PurposeId { get; set; }
        public string PurposeName { get; set; }
        public DateTime VisitBeginTime { get; set; }
        public DateTime VisitEndTime { get; set; }
        public DateTime ActualVisitBeginTime { get; set; }
        public DateTime ActualVisitEndTime { get; set; }
        public string Remarks { get; set; }
        public bool IsApproved { get; set; }
        public string VisitStatus { get; set; }
    }
}

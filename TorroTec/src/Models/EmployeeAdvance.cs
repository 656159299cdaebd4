using System;

namespace TorroTec.Models
{
    /// <summary>
    /// A salary advance an employee applies for from the self-service portal (one row of
    /// PRoll_EmployeeAdvance). LumpSum is the amount to be recovered in NoOfInstallement monthly
    /// installments starting with the payroll month RecoverFrom.
    /// </summary>
    public class EmployeeAdvance
    {
        public int EmployeeAdvanceId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeIds { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public int AdvanceId { get; set; }
        public string AdvanceName { get; set; }
        public DateTime IssueDate { get; set; }
        public decimal PrincipalAmount { get; set; }
        public decimal RateOfInterest { get; set; }
        public decimal LumpSum { get; set; }
        public DateTime RecoverFrom { get; set; }
        public int NoOfInstallement { get; set; }
        public string Remarks { get; set; }
        public DateTime AppliedOn { get; set; }
        /// <summary>
        /// Applied, Approved or Decline.
        /// </summary>
        public string ApprovalStatus { get; set; }
        public bool IsApproved { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime ApprovedOn { get; set; }
        public string ManagerRemarks { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedBy_EmployeeId { get; set; }
        public DateTime LastModifiedOn { get; set; }
        /// <summary>
        /// Employee ids of the managers to be mailed, each followed by a comma. Not stored.
        /// </summary>
        public string ReportingManagersMailIds { get; set; }
    }
}

using System;

namespace TorroTec.Models
{
    /// <summary>
    /// A bill submitted against an expense advance (one row of
    /// PRoll_EmployeeExpenseAdvanceReceipt). Once approved, its Amount is taken off the advance's
    /// PendingReceiptAmount.
    /// </summary>
    public class EmployeeExpenseAdvanceReceipt
    {
        public int EmployeeExpenseAdvanceReceiptId { get; set; }
        public int EmployeeExpenseAdvanceId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string AdvanceType { get; set; }
        public decimal Amount { get; set; }
        public DateTime InvoiceDate { get; set; }
        public string AttchedFileName { get; set; }
        public string EmployeeRemarks { get; set; }
        public DateTime AppliedOn { get; set; }
        public bool IsApproved { get; set; }
        public string ApproveOrDeclinedBy { get; set; }
        public DateTime ApprovedOrDeclineOn { get; set; }
        public string ManagerRemarks { get; set; }
        /// <summary>
        /// Applied, Approved or Decline.
        /// </summary>
        public string ReceiptClaimStatus { get; set; }
        public string LastModifiedBy_EmployeeId { get; set; }
        /// <summary>
        /// Employee ids of the managers to be mailed, each followed by a comma. Not stored.
        /// </summary>
        public string ReportingManagersMailIds { get; set; }
    }
}

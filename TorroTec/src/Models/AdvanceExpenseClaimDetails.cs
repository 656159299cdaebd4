using System;

namespace TorroTec.Models
{
    /// <summary>
    /// An expense advance an employee asks for against an approved travel request (one row of
    /// PRoll_EmployeeExpenseAdvance). Receipts submitted later (EmployeeExpenseAdvanceReceipt)
    /// bring PendingReceiptAmount down; whatever stays pending is recovered through payroll.
    /// </summary>
    public class AdvanceExpenseClaimDetails
    {
        public int EmployeeExpenseAdvanceId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public int EmployeeTravelRequestID { get; set; }
        public string TripName { get; set; }
        public string AdvanceType { get; set; }
        public decimal Amount { get; set; }
        public string ModeOfPayment { get; set; }
        /// <summary>
        /// The payroll month the advance is paid in; 1900-01-01 until a manager sets it.
        /// </summary>
        public DateTime PayrollMonth { get; set; }
        public DateTime AppliedOn { get; set; }
        public bool IsApproved { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime ApprovedOn { get; set; }
        public string EmployeeRemarks { get; set; }
        public string ManagerRemarks { get; set; }
        /// <summary>
        /// Applied, Approved or Decline.
        /// </summary>
        public string EmployeeClaimStatus { get; set; }
        public string PendingReceiptAmount { get; set; }
        public string RecoveredBalanceAmount { get; set; }
        public DateTime RecoveredBalanceAmountOn { get; set; }
        public DateTime BalanceRecoveredPayrollMonth { get; set; }
        public string LastModifiedBy_EmployeeId { get; set; }
        /// <summary>
        /// Employee ids of the managers to be mailed, each followed by a comma. Not stored.
        /// </summary>
        public string ReportingManagersMailIds { get; set; }
    }
}

/*
 * Carries one leave entry: employee, leave type, dates as text, approval state, remarks and
 * modification details, plus untyped ArrayList fields for several employee ids, codes and day
 * counts.
 */
using System.Collections;

namespace ralroNor.ClassObj
{
    public partial class EmployeeLeaveEntry
    {
        public string ActualAppliedDate { get; set; }
        public string ApplicableSession { get; set; }
        public string AppliedDate { get; set; }
        public string ApprovedBy { get; set; }
        public string ApprovedDeclinedDate { get; set; }
        public string AttachmentFileName { get; set; }
        public double BetweenDaysCount { get; set; }
        /// <summary>
        /// An untyped ArrayList, like EmployeeCodes and EmployeeIds, so elements must be cast on
        /// read; none is initialised and each stays null until set.
        /// </summary>
        public ArrayList BetweenDaysCountArray { get; set; }
        public string ContactNumber { get; set; }
        public string EmployeeCode { get; set; }
        public ArrayList EmployeeCodes { get; set; }
        public int EmployeeId { get; set; }
        public ArrayList EmployeeIds { get; set; }
        public int EmployeeLeaveEntryId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public bool IsApplyingLeave { get; set; }
        /// <summary>
        /// An int, separate from the IsApprovedStr text of the grid part; the class keeps no link
        /// between the two.
        /// </summary>
        public int IsApproved { get; set; }
        public int IsAutoDeduct { get; set; }
        public bool IsCameFromAttendanceCalculation { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedBy_EmployeeId { get; set; }
        public string LastModifiedDate { get; set; }
        public string LeaveApplicationStatus { get; set; }
        public string LeaveAppliedBy { get; set; }
        /// <summary>
        /// Stored as text. LeaveDateDateTime and ToDateDateTime read this field and ToDate with
        /// DateTime.TryParse under the current culture, so keep them in a format it accepts.
        /// </summary>
        public string LeaveDate { get; set; }
        public int LeaveDuration { get; set; }
        public string LeaveStatus { get; set; }
        public string LeaveSubCategory { get; set; }
        public int LeaveTypeId { get; set; }
        public string ManagerRemarks { get; set; }
        public string Reason { get; set; }
        public string Remarks { get; set; }
        public string ToDate { get; set; }
        public string WOP_HPDate { get; set; }
    }
}

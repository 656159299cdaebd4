/*
 * Holds one overtime entry: attendance and applied dates, OverTime and ActualOverTime as ints, an
 * int approval state, approver and manager remarks; EmployeeOTClaim has the same fields except
 * photo URL and gender.
 */
using System;

namespace ralroNor.ClassObj
{
    public class EmployeeOTApproved
    {
        public int ActualOverTime { get; set; }
        public DateTime AppliedDate { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime AttendanceDate { get; set; }
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public int EmployeeOTApprovedId { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public int IsApproved { get; set; }
        public string ManagerRemarks { get; set; }
        public int OverTime { get; set; }
    }
}

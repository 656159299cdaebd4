/*
 * Holds one shift assignment of an employee: the shift's id, code and type, the shift date and
 * to-date as text, the approval state and the last change. EmployeeIds can carry several employee
 * ids besides the single EmployeeId.
 */
using System.Collections;

namespace ralroNor.ClassObj
{
    public class EmployeeShift
    {
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        /// <summary>
        /// A non-generic ArrayList, so its elements come back as object and must be cast.
        /// </summary>
        public ArrayList EmployeeIds { get; set; }
        public string EmployeeName { get; set; }
        public int EmployeeShiftId { get; set; }
        public int IsApproved { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedDate { get; set; }
        public string ShiftCode { get; set; }
        public string Shiftdate { get; set; }
        public int ShiftId { get; set; }
        public string ShiftType { get; set; }
        public string ToDate { get; set; }
    }
}

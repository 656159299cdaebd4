/*
 * Holds one employee entry record as plain properties, with no logic of its own. It pairs the
 * entry's dates, begin and end times, duration, approval state and remarks with descriptive
 * employee fields such as name, codes, gender, department and category short names. Every date and
 * time is kept as a string, so any parsing or format checking happens wherever these values are
 * read or written.
 */
namespace ralroNor.ClassObj
{
    public partial class EmployeeSpecialEntry
    {
        public int EmployeeId { get; set; }
        public int EmployeeSpecialEntryId { get; set; }
        public string SpecialEntryDate { get; set; }
        public string ToDate { get; set; }
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        public int Duration { get; set; }
        public string ApprovedBy { get; set; }
        /// <summary>
        /// IsApproved is an int, not a bool; a new object reads 0 here and 0 in the other ints,
        /// while every string field starts as null.
        /// </summary>
        public int IsApproved { get; set; }
        public string Remarks { get; set; }
        public string LastModifiedBy { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeCodeInDevice { get; set; }
        public string ApplicableSession { get; set; }
        public string LastModifiedDate { get; set; }
        public string OutDoorType { get; set; }
        public string AppliedDate { get; set; }
        public string ApprovedDeclinedDate { get; set; }
        public string ManagerRemarks { get; set; }
        public string SelctedEmployeeIds { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public string CategorySName { get; set; }
        public string Designation { get; set; }
        public int Location { get; set; }
        public string Status { get; set; }
        public string EmployementType { get; set; }
    }
}

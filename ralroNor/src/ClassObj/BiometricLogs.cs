/*
 * Holds one biometric log record as plain properties. Dates, coordinates, direction and remarks
 * are kept as text and approval as an int, so callers convert them before comparing or doing
 * arithmetic.
 */
namespace ralroNor.ClassObj
{
    public partial class BiometricLogs
    {
        public int BiometricId { get; set; }
        public int BiometricLogId { get; set; }
        public string DBInsertionDate { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeCodeInDevice { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// An int rather than a bool, so callers compare it to numbers.
        /// </summary>
        public int IsApproved { get; set; }
        public string Lattitude { get; set; }
        public string LogRecordLocation { get; set; }
        public string Longitude { get; set; }
        public string PunchAttDirection { get; set; }
        public string Remarks { get; set; }
        public string SwipeDate { get; set; }
        public string WorkCode { get; set; }
    }
}

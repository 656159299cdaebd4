/*
 * Holds one comp-off request: employee code, id, name, photo and gender, the WOP_HPDate as text,
 * remarks, approver and an int approval state.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeCompOffRequest
    {
        public string ApprovedBy { get; set; }
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public int IsApproved { get; set; }
        public string Remarks { get; set; }
        public string WOP_HPDate { get; set; }
    }
}

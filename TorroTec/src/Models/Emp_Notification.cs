/*
 * Carries one employee's contact details and key dates for notifications; the dates are kept as
 * strings and NoOfYears as a whole number, so no date arithmetic happens here.
 */
namespace TorroTec.Models
{
    public class Emp_Notification
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string DOJ { get; set; }
        public string DOB { get; set; }
        public string DOC { get; set; }
        public int NoOfYears { get; set; }
        public string ContactNo { get; set; }
        public string Email { get; set; }
        public string MarriageAnniversary { get; set; }
    }
}

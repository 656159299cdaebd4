/*
 * Carries an employee code, a photo URL and a gender as strings, and nothing more.
 */
namespace ralroNor.ClassObj
{
    public class PendingApproval
    {
        public string EmployeeCode { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
    }
}

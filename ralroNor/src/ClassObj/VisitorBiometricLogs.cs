/*
 * Data holder of a visitor's code, gender and photo URL.
 */
namespace ralroNor.ClassObj
{
    public class VisitorBiometricLogs
    {
        public string EmployeeCode { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
    }
}

/*
 * Holds only an employee code, a photo URL and a gender, each as a string.
 */
namespace ralroNor.ClassObj
{
    public class Onboarding_HelpdeskQuery
    {
        public string EmployeeCode { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
    }
}

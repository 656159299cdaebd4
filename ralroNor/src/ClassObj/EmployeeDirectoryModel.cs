/*
 * Holds only an employee code, photo URL and gender for each directory entry.
 */
namespace ralroNor.ClassObj
{
    public class EmployeeDirectoryModel
    {
        public string EmployeeCode { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
    }
}

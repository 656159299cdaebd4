/*
 * Holds a staff code with a photo URL and gender for one grid row.
 */
namespace ralroNor.ClassObj
{
    public class KendoGridStaff
    {
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        public string StaffCode { get; set; }
    }
}

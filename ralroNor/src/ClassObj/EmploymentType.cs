/*
 * Holds one employment type master row: its id, short code and display name.
 */
namespace ralroNor.ClassObj
{
    public class EmploymentType
    {
        public string EmploymentTypeCode { get; set; }
        public int EmploymentTypeId { get; set; }
        public string EmploymentTypeName { get; set; }
    }
}

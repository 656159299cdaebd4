/*
 * Holds one designation's id, code and name as plain properties.
 */
namespace ralroNor.ClassObj
{
    public class Designation
    {
        public string DesignationCode { get; set; }
        public int DesignationId { get; set; }
        public string DesignationsName { get; set; }
    }
}

/*
 * Holds one zone record: its own id, a BranchId number, and code, name and description strings,
 * with no logic.
 */
namespace ralroNor.ClassObj
{
    public class Zone
    {
        public int ZoneId { get; set; }
        public int BranchId { get; set; }
        public string ZoneCode { get; set; }
        public string ZoneName { get; set; }
        public string ZoneDescription { get; set; }
    }
}

/*
 * Holds one device group's id, name and description as plain properties.
 */
namespace ralroNor.ClassObj
{
    public class DeviceDetailsGroup
    {
        public string Description { get; set; }
        public int DeviceGroupId { get; set; }
        public string DeviceGroupName { get; set; }
    }
}

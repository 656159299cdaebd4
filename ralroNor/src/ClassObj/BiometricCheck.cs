/*
 * Holds a status snapshot of one device: serial number, model, direction, server URL and last
 * ping. Its AttLogsCount, FPCount and UserCount are held as strings, not numbers.
 */
namespace ralroNor.ClassObj
{
    public class BiometricCheck
    {
        public string AttLogsCount { get; set; }
        public string BiometricDirection { get; set; }
        public int DeviceId { get; set; }
        public string DeviceModel { get; set; }
        public string FPCount { get; set; }
        public string LastPing { get; set; }
        public int MasterDeviceId { get; set; }
        public string SerialNumber { get; set; }
        public string ServerURL { get; set; }
        public string UserCount { get; set; }
    }
}

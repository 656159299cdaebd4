/*
 * Describes one biometric attendance device. It holds the device's names and serial numbers, its
 * connection settings, its model, vendor, series, firmware and version numbers, and the company,
 * department, location and group it belongs to. It also carries int capability flags and the
 * stamps, flags and intervals used for its log transfers.
 */
namespace ralroNor.ClassObj
{
    public class Biometric
    {
        public int AdminId { get; set; }
        /// <summary>
        /// Connection values such as BaudRate, ComPort, CommKey and TimeOut are strings, not
        /// numbers, so nothing here checks their range.
        /// </summary>
        public string BaudRate { get; set; }
        public string BiometricConnectionType { get; set; }
        public string BiometricDirection { get; set; }
        public string BiometricFName { get; set; }
        public int BiometricId { get; set; }
        public string BiometricIpAddress { get; set; }
        public string BiometricSerialNumber { get; set; }
        public string BiometricSName { get; set; }
        public string CategoryIds { get; set; }
        public string CommKey { get; set; }
        public int CompanyId { get; set; }
        public string ComPort { get; set; }
        public int DepartmentId { get; set; }
        public int DeviceGroupId { get; set; }
        public string DeviceInfo { get; set; }
        public int DeviceLocation { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSeries { get; set; }
        public string DeviceType { get; set; }
        public string DeviceVendor { get; set; }
        public string DownLoadType { get; set; }
        public string email { get; set; }
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// The Is flags are int rather than bool, so values other than 0 and 1 are not ruled out.
        /// </summary>
        public int IsAIDevice { get; set; }
        public int IsBListed { get; set; }
        public int IsFaceDevice { get; set; }
        public int IsRealTime { get; set; }
        public int IsUploadVisitor { get; set; }
        /// <summary>
        /// LastLogDownloadDate is a string, not a DateTime.
        /// </summary>
        public string LastLogDownloadDate { get; set; }
        public string MachineId { get; set; }
        public int MajorVer { get; set; }
        public int MasterDeviceId { get; set; }
        public int MinorVer { get; set; }
        /// <summary>
        /// operationStamp and OpStamp are two distinct string fields.
        /// </summary>
        public string operationStamp { get; set; }
        public string OpStamp { get; set; }
        /// <summary>
        /// SerialNumber is separate from BiometricSerialNumber, and nothing here keeps the two
        /// equal.
        /// </summary>
        public string SerialNumber { get; set; }
        public string TimeOut { get; set; }
        public string Timezone { get; set; }
        public string TransactionStamp { get; set; }
        public string TransFlag { get; set; }
        public string TransInterval { get; set; }
        public string TransTimes { get; set; }
    }
}

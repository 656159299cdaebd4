namespace ralroNor.ClassObj
{
    /// <summary>
    /// The installation's devices as the licence screens show them: how many there are per vendor and their
    /// serial numbers (comma separated), and the server address the devices report to.
    /// </summary>
    public class ClientBiometricInfo
    {
        public int TotalDeviceCount { get; set; }
        public int BMXDeviceCount { get; set; }
        public int SSLDevCount { get; set; }
        public int GKTechDevCount { get; set; }
        public string AllSerialNumber { get; set; }
        public string BMXDeviceSerialNumber { get; set; }
        public string SSLSerialNumber { get; set; }
        public string GKTechSerialNumber { get; set; }
        public string ServerURL { get; set; }
    }
}

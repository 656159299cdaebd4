/*
 * Holds license details: keys, activation code, version, licensed counts and validity, all as
 * strings, so counts and the validity date must be parsed before they are compared.
 */
namespace ralroNor.ClassObj
{
    public class LicenseMaster
    {
        public string Activationcode { get; set; }
        public string EncryptedLiecenceKey { get; set; }
        public string LicensedDeviceCount { get; set; }
        public string LicensedEmployeeCount { get; set; }
        public string LicensedESSEmployeeCount { get; set; }
        public string LicenseValidUpTo { get; set; }
        public string LiecenceKey { get; set; }
        public string OptionalHolidayType { get; set; }
        public string Version { get; set; }
    }
}

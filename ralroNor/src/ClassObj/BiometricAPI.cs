/*
 * Pairs a device serial number with its BiometricSName.
 */
namespace ralroNor.ClassObj
{
    public class BiometricAPI
    {
        public string BiometricSerialNumber { get; set; }
        public string BiometricSName { get; set; }
    }
}

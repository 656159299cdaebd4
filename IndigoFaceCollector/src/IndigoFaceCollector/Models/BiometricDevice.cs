/*
 * Plain data holder for one biometric device's settings and status. Every property is a string
 * except the integer IsFaceDevice, and the class has no behavior of its own.
 */
using System;
using System.Web;

namespace IndigoFaceCollector.Models
{
    public class BiometricDevice
    {
        public string CompanyName { get; set; }
        public int IsFaceDevice { get; set; }
        public string TimeZone { get; set; }
        public string TransactionStamp { get; set; }
        public string OpStamp { get; set; }
        public string SerialNumber { get; set; }
        public string BiometricInfo { get; set; }
        public string DeviceDirection { get; set; }
        public string ServerAddressUrl { get; set; }
        public string LastPing { get; set; }
    }
}

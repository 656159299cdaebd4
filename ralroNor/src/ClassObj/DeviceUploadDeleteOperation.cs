/*
 * Carries one request for an employee: card number, FID, devices and device codes each as a single
 * string, expiry as text, and bool switches IsCardChecked, IsFaceCheked, IsFPChecked,
 * IsPasswordChecked and IsBlock.
 */
namespace ralroNor.ClassObj
{
    public class DeviceUploadDeleteOperation
    {
        public string CardNumber { get; set; }
        public string Devices { get; set; }
        public string EmployeeCodeInDevices { get; set; }
        public string EmployeeName { get; set; }
        public string ExpiredDate { get; set; }
        public string FID { get; set; }
        public bool IsBlock { get; set; }
        public bool IsCardChecked { get; set; }
        public bool IsFaceCheked { get; set; }
        public bool IsFPChecked { get; set; }
        public bool IsPasswordChecked { get; set; }
    }
}

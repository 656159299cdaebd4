using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The punch as the device-log grid shows it: the device and employee it belongs to, and the approval
    /// details of a manual entry.
    /// </summary>
    public partial class BiometricLogs
    {
        public int StaffId { get; set; }
        public DateTime SwipeDateTime { get; set; }
        public string AttenndanceMarkingType { get; set; }
        public string DeviceSName { get; set; }
        public string SerialNumber { get; set; }
        public string EmployeeName { get; set; }
        public string Company { get; set; }
        public string Department { get; set; }
        public string ManagerId { get; set; }
        public string ManagerRemarks { get; set; }
        public string ApprovedBy { get; set; }
        public DateTime LogsApproveDeclineDateTime { get; set; }
        public string Temperature { get; set; }
        public string TemperatureState { get; set; }
        public int IsSuccessAPI { get; set; }
        public string APIResponseText { get; set; }
    }
}

/*
 * Carries device log data in two shapes: DeviceLogs with the full set of ids, dates, names and
 * remark fields, and DeviceLogsv1 with a small subset of the same string members. All members are
 * auto-properties with no logic. Dates appear both as DateTime values and as separately held
 * strings such as LogDateStr, FromDate and ToDate, which are not kept in step.
 */
using System;
namespace ralroNor.ClassObj
{
    public class DeviceLogs
    {
        public int DeviceLogId { get; set; }
        /// <summary>
        /// IsApproved is an int and IsApprovedStr a string; setting one does not change the other.
        /// </summary>
        public int IsApproved { get; set; }
        public int DeviceId { get; set; }
        public DateTime DownloadDate { get; set; }
        public string EmployeeCode { get; set; }
        public string UserId { get; set; }
        public string EmployeeName { get; set; }
        public string DeviceSName { get; set; }
        public DateTime LogDate { get; set; }
        public string LogDateStr { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string BeginTime { get; set; }
        public string Direction { get; set; }
        public string AttDirection { get; set; }
        public string WorkCode { get; set; }
        public string Remarks { get; set; }
        public string CheckedReportingManagersMailIds { get; set; }
        public string ManagerRemarks { get; set; }
        public string LogRecordLocation { get; set; }
        public string AttenndanceMarkingType { get; set; }
        public string AttMarkAndroidIMEINo { get; set; }
        public string AndroidDeviceIMEINo { get; set; }
        public string IsApprovedStr { get; set; }
        public string EmployeeImageURL { get; set; }

    }
    /// <summary>
    /// Each of its seven members has a property of the same name and type on DeviceLogs, so values
    /// copy across by name.
    /// </summary>
    public class DeviceLogsv1
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string CheckedReportingManagersMailIds { get; set; }
        public string Remarks { get; set; }
        public string UserId { get; set; }
        public string BeginTime { get; set; }
        public string AttDirection { get; set; }
    }
}

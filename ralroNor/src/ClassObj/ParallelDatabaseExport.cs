/*
 * Pairs connection settings for a database or file with a table name and the column mapped to each
 * punch value. The mapped values are employee code and name, device id and name, branch, log date,
 * time and date-time, punch direction, RFID, work code and temperature. Date and time columns
 * carry their own format strings. All the switches are ints rather than bools, so a reader
 * compares them with numbers. There are seven Is...Unique flags: employee code, device code, log
 * date, log time, log date-time, RFID, and RFID with issue number.
 */
namespace ralroNor.ClassObj
{
    public class ParallelDatabaseExport
    {
        public string Authentication { get; set; }
        public string BranchNameMappedField { get; set; }
        public string DatabaseName { get; set; }
        public string DatabasePassword { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseType { get; set; }
        public string DeviceFName { get; set; }
        public string DeviceIdMappedField { get; set; }
        /// <summary>
        /// DeviceIdPrefixLength is an int, while EmpCodePrefixLength and EmployeeCodeLength below
        /// are strings and need parsing before any arithmetic.
        /// </summary>
        public int DeviceIdPrefixLength { get; set; }
        public string DeviceIdPrefixText { get; set; }
        public string DeviceNameMappedField { get; set; }
        public string DownloadDateFormat { get; set; }
        public string DownloadDateMappedField { get; set; }
        /// <summary>
        /// EmpCodeFieldName, EmpCodePrefixLength and EmpCodePrefixText form one employee-code
        /// group. EmployeeCodeMappedField, EmployeeCodeLength and EmployeeCodePrefixText form a
        /// second, and the two groups are stored independently.
        /// </summary>
        public string EmpCodeFieldName { get; set; }
        public string EmpCodePrefixLength { get; set; }
        public string EmpCodePrefixText { get; set; }
        public string EmployeeCodeLength { get; set; }
        public string EmployeeCodeMappedField { get; set; }
        public string EmployeeCodePrefixText { get; set; }
        public string EmployeeNameMappedField { get; set; }
        public string FilePath { get; set; }
        /// <summary>
        /// IsEmpCodePrefixText and IsEmployeeCodePrefix are separate int flags, one beside each
        /// employee-code group.
        /// </summary>
        public int IsEmpCodePrefixText { get; set; }
        /// <summary>
        /// The Is...Unique ints are independent, so any combination can be stored, including none.
        /// </summary>
        public int IsEmpCodeUnique { get; set; }
        public int IsEmpDeviceCodeUnique { get; set; }
        public int IsEmployeeCodePrefix { get; set; }
        public int IsLogDateTimeUnique { get; set; }
        public int IsLogDateUnique { get; set; }
        public int IsLogTimeUnique { get; set; }
        public int IsParallelDatabaseExport { get; set; }
        public int IsRFIDNoWithIssueNoUnique { get; set; }
        public int IsRFIDUnique { get; set; }
        /// <summary>
        /// Log date, log time and log date-time each have a mapped field and a format string of
        /// their own.
        /// </summary>
        public string LogDateFormat { get; set; }
        public string LogDateMappedField { get; set; }
        public string LogDateTimeFormat { get; set; }
        public string LogDateTimeMappedField { get; set; }
        public string LogTimeFormat { get; set; }
        public string LogTimeMappedField { get; set; }
        public string MachineId { get; set; }
        public string PortNumber { get; set; }
        /// <summary>
        /// PunchDirectionInName and PunchDirectionOutName pair with PunchDirectionMappedField, one
        /// string for each direction.
        /// </summary>
        public string PunchDirectionInName { get; set; }
        public string PunchDirectionMappedField { get; set; }
        public string PunchDirectionOutName { get; set; }
        public string ReservedField1MappedField { get; set; }
        public string ReservedField1MappedFieldValue { get; set; }
        public string ReservedField2MappedField { get; set; }
        public string ReservedField2MappedFieldValue { get; set; }
        public string ReservedField3MappedField { get; set; }
        public string ReservedField3MappedFieldValue { get; set; }
        public string RFIDIssueNoMappedField { get; set; }
        public string RFIDMappedField { get; set; }
        public string RFIDNoWithIssueNoMappedField { get; set; }
        public string SerialNumber { get; set; }
        public string ServiceName { get; set; }
        public string TableNameMappedField { get; set; }
        public string TemperatureMappedFiled { get; set; }
        public string UserName { get; set; }
        public string VerifyMode { get; set; }
        public string WorkCodeMappedField { get; set; }
    }
}

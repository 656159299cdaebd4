/*
 * Groups the connection settings for a database or file with one *MappedField string for each
 * attendance value. The connection settings are type, authentication, server, database name, port,
 * service name, user, password and file path, and the mapped values include employee code, name,
 * department, location, in and out times, status, shift, durations and overtime. Several values
 * also carry a *Format string, and the in and out times have a date format and a null-value
 * string. The class has no behaviour, so whatever reads it decides how each mapping and format is
 * applied.
 */
namespace ralroNor.ClassObj
{
    public class ParallelAttExport
    {
        public string AttendanceDateMappedField { get; set; }
        public string Authentication { get; set; }
        public string DatabaseName { get; set; }
        public string DatabasePassword { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseType { get; set; }
        public string DepartmentMappedField { get; set; }
        public string EarlyByFormat { get; set; }
        public string EarlyByMappedField { get; set; }
        public string EmpLocationMappedField { get; set; }
        public string EmployeeCodeInDeviceMappedField { get; set; }
        /// <summary>
        /// EmployeeCodeLength is an int, while the prefix that goes with it is set by
        /// EmployeeCodePrefixText and switched by IsEmployeeCodePrefix.
        /// </summary>
        public int EmployeeCodeLength { get; set; }
        public string EmployeeCodeMappedField { get; set; }
        public string EmployeeCodePrefixText { get; set; }
        public string EmployeeLocationMappedField { get; set; }
        public string EmpNameMappedField { get; set; }
        public string FilePath { get; set; }
        public string InTimeDateFormat { get; set; }
        public string InTimeMappedField { get; set; }
        /// <summary>
        /// InTimeNullValue and OutTimeNullValue are plain strings, so an empty value is stored
        /// as-is and is not turned into null.
        /// </summary>
        public string InTimeNullValue { get; set; }
        /// <summary>
        /// This boolean is stored independently of EmployeeCodePrefixText, so the prefix text may
        /// be filled while the switch is false.
        /// </summary>
        public bool IsEmployeeCodePrefix { get; set; }
        /// <summary>
        /// IsInTimeDataTime and IsOutTimeDataTime are counterparts. Each sits beside its own mapped
        /// field, date format and null-value string.
        /// </summary>
        public bool IsInTimeDataTime { get; set; }
        public bool IsOutTimeDataTime { get; set; }
        public bool IsParallelAttExport { get; set; }
        public string LateByFormat { get; set; }
        public string LateByMappedField { get; set; }
        public string OutTimeDateFormat { get; set; }
        public string OutTimeMappedField { get; set; }
        public string OutTimeNullValue { get; set; }
        public string OverTimeFormat { get; set; }
        public string OverTimeMappedField { get; set; }
        /// <summary>
        /// PortNumber is held as text rather than a number, unlike EmployeeCodeLength.
        /// </summary>
        public string PortNumber { get; set; }
        public string PunchRecordsMappedField { get; set; }
        /// <summary>
        /// Each of the three reserved fields is a pair: a mapped-field name and a value string
        /// stored next to it.
        /// </summary>
        public string ReservedField1MappedField { get; set; }
        public string ReservedField1MappedFieldValue { get; set; }
        public string ReservedField2MappedField { get; set; }
        public string ReservedField2MappedFieldValue { get; set; }
        public string ReservedField3MappedField { get; set; }
        public string ReservedField3MappedFieldValue { get; set; }
        public string ServiceName { get; set; }
        public string ShiftBeginTimeMappedField { get; set; }
        public string ShiftCodeMappedField { get; set; }
        public string ShiftEndTimeMappedField { get; set; }
        public string StatusCodeMappedField { get; set; }
        public string StatusMappedField { get; set; }
        public string TableNameMappedField { get; set; }
        public string TotalDurationFormat { get; set; }
        public string TotalDurationMappedField { get; set; }
        public string UserName { get; set; }
        public string WorkDurationFormat { get; set; }
        public string WorkDurationMappedField { get; set; }
    }
}

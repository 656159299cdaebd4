namespace ralroNor.ClassObj
{
    /// <summary>
    /// Settings of the import of punches from a customer's database (one row of
    /// ParallelDatabaseImportDetails): the database to read, the log table and its columns, the
    /// optional table that maps the customer's device ids to serial numbers, and the optional
    /// API each imported punch is forwarded to.
    /// </summary>
    public class ParallelDatabaseImport
    {
        public string DatabaseType { get; set; }
        public string Authentication { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseName { get; set; }
        public string UserName { get; set; }
        public string DatabasePassword { get; set; }
        public string PortNumber { get; set; }
        public string ServiceName { get; set; }
        public string FilePath { get; set; }
        public string TableNameMappedField { get; set; }
        public string LogDateTimeMappedField { get; set; }
        public string SerialNumberMappedField { get; set; }
        public string EmpCodeInDeviceMappedField { get; set; }
        public string PunchDirectionMappedField { get; set; }
        public string PunchDirectionInName { get; set; }
        public string MappedBiometricTableName { get; set; }
        public string MappedBiometricBiometricId { get; set; }
        public string MappedBiometricSerialNumber { get; set; }
        public string MappedBiometricBiometricCode { get; set; }
        public string APIURl { get; set; }
    }
}

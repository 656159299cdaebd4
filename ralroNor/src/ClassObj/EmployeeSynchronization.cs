namespace ralroNor.ClassObj
{
    /// <summary>
    /// Settings of the employee master synchronisation from an HR database (one row of
    /// EmployeeSynchronization): the server to read, and the tables and columns that hold the
    /// employees, companies, departments and locations there.
    /// </summary>
    public class EmployeeSynchronization
    {
        public bool IsEmployeeSyncEnabled { get; set; }
        public string ServerType { get; set; }
        public string AuthenTicationType { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseName { get; set; }
        public string Port { get; set; }
        public string SQLUserName { get; set; }
        public string SQLPassword { get; set; }
        public string MappedEmployeeTableName { get; set; }
        public string MappedEmployeeCode { get; set; }
        public string MappedEmployeeName { get; set; }
        public string MappedCompanyCode { get; set; }
        public string MappedDeptCode { get; set; }
        public string MappedLocation { get; set; }
        public string MappedDesignation { get; set; }
        public string MappedGender { get; set; }
        public string MappedDOJ { get; set; }
        public string MappedDOR { get; set; }
        public string MappedCompanyTableName { get; set; }
        public string MappedCompanyCompanyId { get; set; }
        public string MappedCompanyCompanyCode { get; set; }
        public string MappedDepartmentTableName { get; set; }
        public string MappedDepartmentDeptId { get; set; }
        public string MappedDepartmentDeptCode { get; set; }
        public string MappedLocationTableName { get; set; }
        public string MappedLocationLocationId { get; set; }
        public string MappedLocationLocation { get; set; }
    }
}

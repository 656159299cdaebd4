-- Customer name the service's punch export reads from MasterSettings (Service1.GetDeviceLogsDataTable); one customer
-- keeps grade and team as stored.
ALTER TABLE MasterSettings ADD ClientName nvarchar(200);

-- Settings of the service's employee master sync from an HR database (SettingsDAL.LoadEmployeeSynchronization): which
-- server, and which of its tables and columns hold the employees, companies, departments and locations. One row, off.
CREATE TABLE EmployeeSynchronization (
    IsEmployeeSyncEnabled int DEFAULT 0,
    ServerType nvarchar(50), AuthenTicationType nvarchar(50), DatabaseServer nvarchar(255), DatabaseName nvarchar(255),
    Port nvarchar(50), SQLUserName nvarchar(255), SQLPassword nvarchar(255),
    MappedEmployeeTableName nvarchar(255), MappedEmployeeCode nvarchar(255), MappedEmployeeName nvarchar(255),
    MappedCompanyCode nvarchar(255), MappedDeptCode nvarchar(255), MappedLocation nvarchar(255),
    MappedDesignation nvarchar(255), MappedGender nvarchar(255), MappedDOJ nvarchar(255), MappedDOR nvarchar(255),
    MappedCompanyTableName nvarchar(255), MappedCompanyCompanyId nvarchar(255), MappedCompanyCompanyCode nvarchar(255),
    MappedDepartmentTableName nvarchar(255), MappedDepartmentDeptId nvarchar(255), MappedDepartmentDeptCode nvarchar(255),
    MappedLocationTableName nvarchar(255), MappedLocationLocationId nvarchar(255), MappedLocationLocation nvarchar(255)
);
INSERT INTO EmployeeSynchronization (IsEmployeeSyncEnabled, ServerType, AuthenTicationType, DatabaseServer, DatabaseName, Port, SQLUserName, SQLPassword,
    MappedEmployeeTableName, MappedEmployeeCode, MappedEmployeeName, MappedCompanyCode, MappedDeptCode, MappedLocation, MappedDesignation, MappedGender,
    MappedDOJ, MappedDOR, MappedCompanyTableName, MappedCompanyCompanyId, MappedCompanyCompanyCode, MappedDepartmentTableName, MappedDepartmentDeptId,
    MappedDepartmentDeptCode, MappedLocationTableName, MappedLocationLocationId, MappedLocationLocation)
    VALUES (0, 'SQL Server', 'SQL Server Authentication', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '', '');

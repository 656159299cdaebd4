/*
 * Stores SQL source fragments as public static strings, each written to follow FROM in a SELECT.
 * Most join Employees or Devices to lookup tables (Categories, Companies, Departments, Locations)
 * on their id columns, and many also carry a fixed WHERE filter. One fragment also ends in ORDER
 * BY. A caller adding conditions must know which form a fragment has: a second WHERE is invalid
 * SQL, so extra filters on those fragments start with AND.
 */
namespace ralroNor
{
    public class DBConstant
    {
        /// <summary>
        /// The constructor does nothing, because every member is static and is read through the
        /// class name.
        /// </summary>
        public DBConstant()
        {
        }

        public static string SystemUsersInnerJoin =
      "SystemUsers INNER JOIN UserCompanies ON SystemUsers.UserId = UserCompanies.UserId where RecordStatus" +
      "=1";

        /// <summary>
        /// Each join pair sits in parentheses so the next join applies to its result. Pieces split
        /// mid-word ('I' + 'NNER'), so they read correctly only when concatenated.
        /// </summary>
        public static string OveEmpLeavesBalanceInnerJoin =
     "(OveEmpLeavesBalance INNER JOIN Employees ON OveEmpLeavesBalance.EmployeeId = Employees.EmployeeId) I" +
     "NNER JOIN LeaveTypes ON OveEmpLeavesBalance.LeaveTypeId = LeaveTypes.LeaveTypeId";

        public static string EmployeeLeaveManualEntryInnerJoin =
     "(EmployeeLeaveManualEntry INNER JOIN Employees ON EmployeeLeaveManualEntry.EmployeeId = Employees.Emp" +
     "loyeeId) INNER JOIN LeaveTypes ON EmployeeLeaveManualEntry.LeaveTypeId = LeaveTypes.LeaveTypeId";

        /// <summary>
        /// The trailing space lets a caller append further text, such as "and ...", directly.
        /// </summary>
        public static string PreserveEmployeeAttendanceInnerJoin =
      "(PreserveEmployeeAttendance INNER JOIN Employees ON PreserveEmployeeAttendance.EmployeeId = Employees" +
      ".EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyI" +
      "d where Employees.RecordStatus=1 ";

        /// <summary>
        /// Rows with a null or empty SerialNumber are dropped. The trailing ORDER BY puts the
        /// newest execution first, so no WHERE condition can be appended after it.
        /// </summary>
        public static string DeviceOperationLogsInnerJoin =
    "DeviceOperationLogs INNER JOIN  DeviceOperationLogTypes ON DeviceOperationLogs.DeviceOperationLogCode " +
    "= DeviceOperationLogTypes.OperationLogTypeCode INNER JOIN Devices ON DeviceOper" +
    "ationLogs.SerialNumber = Devices.SerialNumber where  DeviceOperationLogs.Serial" +
    "Number is not null and DeviceOperationLogs.SerialNumber<>'' order by DeviceOpera" +
    "tionLogExecutedOn desc";

        /// <summary>
        /// Employees is matched on ReportingManagerId, so the employee, company, category and
        /// department columns describe the manager, not the reporting employee.
        /// </summary>
        public static string EmployeeReportingManagersInnerJoin =
     "(((EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.ReportingManagerId = Em" +
     "ployees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.Com" +
     "panyId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) " +
     "INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId";

        /// <summary>
        /// Categories, Companies and Departments are matched by the ids stored on the
        /// EmployeeTransfer row, not by those on the Employees row.
        /// </summary>
        public static string EmployeeTransferInnerJoin =
      "(((EmployeeTransfer INNER JOIN Employees ON EmployeeTransfer.EmployeeId = Employees.EmployeeId) INNER" +
      " JOIN Categories ON EmployeeTransfer.CategoryId = Categories.CategoryId) INNER" +
      " JOIN Companies ON EmployeeTransfer.CompanyId = Companies.CompanyId) INNER JOIN" +
      " Departments ON EmployeeTransfer.DepartmentId = Departments.DepartmentId;";

        public static string EmployeeCompOffRequestInnerJoin =
     "EmployeeCompOffRequest INNER JOIN Employees ON EmployeeCompOffRequest.Employee" +
     "Id = Employees.EmployeeId";

        /// <summary>
        /// Devices is matched by SerialNumber here, while the privilege fragment below matches by
        /// DeviceId.
        /// </summary>
        public static string DeviceOfflineLogsInnerJoin =
      "(DeviceOfflineLogs INNER JOIN Devices ON DeviceOfflineLogs.SerialNumber = Devices" +
      ".SerialNumber) INNER JOIN Locations ON Devices.DeviceLocation = Locations.L" +
      "ocationId";

        public static string DeviceUserChangePrivilegeInnerJoin =
     "(DeviceUserChangePrivilege INNER JOIN Devices ON DeviceUserChangePrivilege.Devi" +
     "ceId = Devices.DeviceId) INNER JOIN Locations ON Devices.DeviceLocation = Locat" +
     "ions.LocationId";

        public static string vw_EmployeesInnerJoin =
     "(((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER" +
     " JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Depart" +
     "ments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Location" +
     "s ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1";

        /// <summary>
        /// Has the same joins as vw_EmployeesInnerJoin but no RecordStatus filter, so employees of
        /// any status are returned.
        /// </summary>
        public static string vw_AttRegisterEmployeesInnerJoin =
     "(((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER" +
     " JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Depart" +
     "ments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Location" +
     "s ON Employees.Location = Locations.LocationId";

        /// <summary>
        /// Leaves out Locations, so an employee without a matching location is still kept; the text
        /// is identical to vw_Employees_ReportInnerJoin.
        /// </summary>
        public static string vw_PayslipEmployeeInnerJoin =
      "((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Comp" +
      "anies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON E" +
      "mployees.DepartmentId = Departments.DepartmentId where Employees.RecordStatus=1";

        /// <summary>
        /// The joins are nested inside-out: payslips join Employees first, then Companies,
        /// Departments and Categories attach through the ON clauses after each closing parenthesis.
        /// The result has one row per payslip.
        /// </summary>
        public static string vw_EmployeesPaySlipBase64InnerJoin =
     "Categories INNER JOIN (Departments INNER JOIN (Companies INNER JOIN (Proll_Employ" +
     "eePayslips INNER JOIN Employees ON Proll_EmployeePayslips.EmployeeId = Employees" +
     ".EmployeeId) ON Companies.CompanyId = Employees.CompanyId) ON Departments.Depart" +
     "mentId = Employees.DepartmentId) ON Categories.CategoryId = Employees.CategoryId";

        /// <summary>
        /// ShiftType must equal the exact text 'Multiple Shifts in a Day'; any other spelling or
        /// case variant is excluded.
        /// </summary>
        public static string vw_MultiShiftEmployeesInnerJoin =
     "((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Comp" +
     "anies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON E" +
     "mployees.DepartmentId = Departments.DepartmentId where Employees.RecordStatus=1" +
     " and ShiftType='Multiple Shifts in a Day'";

        public static string vw_Employees_ReportInnerJoin =
     "((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Comp" +
     "anies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON E" +
     "mployees.DepartmentId = Departments.DepartmentId where Employees.RecordStatus=1";

        /// <summary>
        /// LEFT JOINs keep devices with no company, group or location, leaving those columns null.
        /// Devices with DeviceId 5 or lower are excluded.
        /// </summary>
        public static string vw_DevicesInnerJoin =
    "((Devices LEFT JOIN Companies ON Devices.CompanyId = Companies.CompanyId) LEFT JOIN " +
    "DeviceGroups ON Devices.DeviceGroupId = DeviceGroups.DeviceGroupId) LEFT JOIN Lo" +
    "cations ON Devices.DeviceLocation = Locations.LocationId where DeviceId>5";

        /// <summary>
        /// Only devices with at least one EmployeesBio row appear, one row per bio record.
        /// </summary>
        public static string vw_SearchDeviceUsersInnerJoin =
     "(Devices INNER JOIN EmployeesBio ON Devices.DeviceId = EmployeesBio.DeviceId) INNER" +
     " JOIN Locations ON Devices.DeviceLocation = Locations.LocationId";

        /// <summary>
        /// A log links to an employee when DeviceLogs.UserId equals EmployeeCodeInDevice. The final
        /// LEFT JOIN keeps logs from devices without a location. Devices with DeviceId 4 or lower
        /// are excluded.
        /// </summary>
        public static string vw_DeviceLogsInnerJoin =
     "(((((DeviceLogs INNER JOIN Devices ON DeviceLogs.DeviceId = Devices.DeviceId) INNER JOIN Em" +
     "ployees ON DeviceLogs.UserId = Employees.EmployeeCodeInDevice) INNER JOIN Compa" +
     "nies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Categories ON Emp" +
     "loyees.CategoryId = Categories.CategoryId) INNER JOIN Departments ON Employees.D" +
     "epartmentId = Departments.DepartmentId) LEFT JOIN Locations ON Devices.DeviceLoc" +
     "ation = Locations.LocationId where Devices.DeviceId>4 and (Employees.RecordStatu" +
     "s=1 or Employees.RecordStatus is null)  ";

        /// <summary>
        /// Employees is joined to its lookups as a group, then attached to the logs through the
        /// final ON. Unlike vw_DeviceLogsInnerJoin, there is no status filter and no Locations.
        /// </summary>
        public static string vw_ExportDeviceLogsInnerJoin =
     "(DeviceLogs INNER JOIN Devices ON DeviceLogs.DeviceId = Devices.DeviceId) INNER JOIN (((" +
     "Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INN" +
     "ER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER " +
     "JOIN Categories ON Employees.CategoryId = Categories.CategoryId) ON DeviceLogs.U" +
     "serId = Employees.EmployeeCodeInDevice where Devices.DeviceId>4";

        /// <summary>
        /// The RIGHT JOIN keeps every active employee, and the bio columns are null when no
        /// EmployeesBio row shares the device code.
        /// </summary>
        public static string vw_EmployeesBiosWithcompanyDepartmentInnerJoin =
     "((EmployeesBio RIGHT JOIN Employees ON EmployeesBio.EmployeeCodeInDevice = Employees.EmployeeCodeInDe" +
     "vice) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Depar" +
     "tments ON Employees.DepartmentId = Departments.DepartmentId WHERE (((Employees.R" +
     "ecordStatus)=1))";
        /// <summary>
        /// Same match without company or department, so employees are not dropped for a missing
        /// company or department.
        /// </summary>
        public static string vw_EmployeesBiosInnerJoin =
         "EmployeesBio RIGHT JOIN Employees ON EmployeesBio.EmployeeCodeInDevice = Employees.EmployeeCodeIn" +
     "Device where Employees.RecordStatus=1";
    }
}

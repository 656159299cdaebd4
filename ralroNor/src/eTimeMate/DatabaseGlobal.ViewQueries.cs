/*
 * Holds the SQL text that DatabaseGlobal hands out as public static strings. The vw_ queries join
 * and project the attendance, payroll, device, leave and HR tables. The LI_ queries in the Combo
 * region return Id and Name pairs for pick lists, and a block of process-wide settings and license
 * fields closes the class. Every value is set when the type's static fields are initialized; many
 * queries append join text taken from ralroNor.DBConstant, and three read the current year from
 * the clock at that moment. Nothing here opens a connection or runs a query, and since no field
 * except the logger is readonly, any assignment changes the text for every later reader in the
 * process.
 */
namespace eTimeMate
{
    using log4net;
    using System;
    using System.Reflection;

    public abstract partial class DatabaseGlobal
    {
        /// <summary>
        /// Active-row convention used throughout these queries: only rows whose RecordStatus equals
        /// 1 are returned. A NULL RecordStatus does not satisfy the comparison, so such rows drop
        /// out just like inactive ones.
        /// </summary>
        public static string vw_SystemUsers = "Select * from systemUsers where RecordStatus=1";
        /// <summary>
        /// The left join keeps a user whose RoleId is NULL or points at no Roles row; the role
        /// columns then come back NULL. Role columns whose names clash with SystemUsers columns
        /// (RoleId, IsAdmin, IsManager, IsComplnFreeLogin) are renamed Expr1, Expr3, Expr4 and
        /// Expr5, so each output name is unique and the plain names hold the user's own values.
        /// RoleName and Remarks keep their own names. The RecordStatus condition applies to
        /// SystemUsers only; no condition is placed on Roles.
        /// </summary>
        public static string vw_SystemUsersv1 = "SELECT SystemUsers.UserId, SystemUsers.LoginName, SystemUsers.LoginPassword, SystemUsers.IsAdmin, SystemUsers.RecordStatus, SystemUsers.AccessI, SystemUsers.LastLogin, " +
            "SystemUsers.EmployeeId, SystemUsers.IsManager, SystemUsers.IsComplnFreeLogin, SystemUsers.RoleId, Roles.RoleId AS Expr1, Roles.RoleName AS RoleName, Roles.Remarks, " +
            "Roles.IsAdmin AS Expr3, Roles.IsManager AS Expr4, Roles.IsComplnFreeLogin AS Expr5 FROM SystemUsers left JOIN Roles ON SystemUsers.RoleId = Roles.RoleId WHERE (SystemUsers.RecordStatus = 1)";
        public static string vw_Roles = "Select * from Roles ";
        /// <summary>
        /// The star returns every column of the table, so adding or dropping a column in
        /// MasterDocument changes the shape of this result directly, as it does for the other
        /// single-table star queries here.
        /// </summary>
        public static string vw_MasterDocument = "Select * from MasterDocument";
        public static string vw_ExitPolicy = "Select * from ExitPolicy";
        /// <summary>
        /// Returns one row per stored exit answer, with the employee's code and name and the
        /// question text. Inner joins drop any answer whose employee or question row is missing,
        /// and only active employees are kept. Ordering by EmployeeCode, then DisplayOrderId,
        /// groups each employee's answers in question display order. The string already ends in
        /// ORDER BY, so an extra condition has to go before that clause rather than be appended at
        /// the end.
        /// </summary>
        public static string vw_EmployeeExitEntries = "SELECT        Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode,ExitQuestion.DisplayOrderId, ExitQuestion.ExitQuestion, " +
            "EmployeeExitQuestion.ExitQuestionAnswer, EmployeeExitQuestion.UpdatedOn FROM            EmployeeExitQuestion INNER JOIN Employees ON EmployeeExitQuestion.EmployeeId = Employees.EmployeeId " +
            "INNER JOIN ExitQuestion ON EmployeeExitQuestion.ExitQuestionId = ExitQuestion.ExitQuestionId where Employees.RecordStatus=1 order by EmployeeCode,DisplayOrderId";
        /// <summary>
        /// Returns one row per exit workflow record, with five approval stages side by side: HR,
        /// finance, admin, operation and primary manager, each as an approved flag, remarks and
        /// approval time. The inner join needs a matching Employees row but applies no RecordStatus
        /// condition, so inactive employees' workflows are included. Readers must address the
        /// finance columns exactly as named here, for example IsFincanceManagerApproved.
        /// </summary>
        public static string vw_EmployeeExitApproverEntries = "SELECT Employees.EmployeeId,EmployeeExitWorkFlowId, Employees.Gender, Employees.EmployeeName, Employees.EmployeeCode, EmployeeExitWorkFlow.IsHRManagerApproved, " +
            "EmployeeExitWorkFlow.HRManagerRemarks,EmployeeExitWorkFlow.HRManagerApprovedDateTime, EmployeeExitWorkFlow.IsFincanceManagerApproved, EmployeeExitWorkFlow.FincanceManagerRemarks, " +
            "EmployeeExitWorkFlow.FincanceManagerApprovedDateTime, EmployeeExitWorkFlow.IsAdminManagerApproved, EmployeeExitWorkFlow.AdminManagerRemarks, EmployeeExitWorkFlow.AdminManagerApprovedDateTime, " +
            "EmployeeExitWorkFlow.IsOperationManagerApproved,EmployeeExitWorkFlow.OperationManagerRemarks, EmployeeExitWorkFlow.OperationManagerApprovedDateTime, EmployeeExitWorkFlow.IsPrimaryManagerApproved, " +
            "EmployeeExitWorkFlow.PrimaryManagerRemarks,EmployeeExitWorkFlow.PrimaryManagerApprovedDateTime FROM EmployeeExitWorkFlow INNER JOIN Employees ON EmployeeExitWorkFlow.EmployeeId = Employees.EmployeeId";
        public static string vw_ExitQuestion = "SELECT        * from ExitQuestion";
        /// <summary>
        /// Leave encashment requests with the employee's code and name and the leave type name,
        /// newest AppliedDate first. ManagerRemarks, AppliedDate and ApprovedDeclineDate are
        /// unqualified. That works only while no other joined table has a column of the same name;
        /// adding one to Employees or LeaveTypes would make the server reject the query as
        /// ambiguous. The long runs of spaces are layout inside the SQL and do not change the
        /// result.
        /// </summary>
        public static string vw_AttEmployeeLeaveEncashment = "SELECT        EmpLeaveEncashRequest.EmpLeaveEncashRequestId,ManagerRemarks,AppliedDate,ApprovedDeclineDate, Employees.EmployeeCode, Employees.EmployeeName, LeaveTypes.LeaveTypeName, EmpLeaveEncashRequest.LeaveYear, " +
            "                          EmpLeaveEncashRequest.LeaveEncash, EmpLeaveEncashRequest.EmployeeRemarks, EmpLeaveEncashRequest.ApplicationStatus FROM            EmpLeaveEncashRequest INNER JOIN " +
            "                         Employees ON EmpLeaveEncashRequest.EmployeeId = Employees.EmployeeId INNER JOIN " +
            "                         LeaveTypes ON EmpLeaveEncashRequest.LeaveTypeId = LeaveTypes.LeaveTypeId order by AppliedDate Desc";
        public static string vw_CanteenMenu = "Select * from CanteenMenu";
        /// <summary>
        /// Returns only the SystemUsers columns; the FROM part is the join text from
        /// ralroNor.DBConstant.SystemUsersInnerJoin, which must name SystemUsers. No DISTINCT is
        /// applied, so a user matched by several joined rows appears once per match.
        /// </summary>
        public static string vw_SystemUserWithCompany = "SELECT SystemUsers.* FROM " + ralroNor.DBConstant.SystemUsersInnerJoin;
        public static string vw_Permissions = "Select * from Permissions";
        public static string vw_PreserveEmployeeAttendance = "Select * from PreserveEmployeeAttendance";
        public static string vw_RoleGroup = "Select * from RoleGroup";
        /// <summary>
        /// Leave balance adjustments with employee and leave type details. Every column named here,
        /// including Employees.EmployeeName, LeaveTypeCode and OveEmpLeavesBalance.Remarks, must be
        /// reachable through ralroNor.DBConstant.OveEmpLeavesBalanceInnerJoin or the query fails.
        /// Remarks is qualified and then aliased back to Remarks, so the output keeps a plain name
        /// while the source table stays fixed.
        /// </summary>
        public static string vw_OveEmpLeavesBalance = "SELECT OveEmpLeavesBalanceId, CreditedCycle, Employees.EmployeeName, EmployeeCode, LeaveTypeName, LeaveTypeCode, LeaveBalance, " +
            "OveEmpLeavesBalance.Remarks as Remarks FROM " + ralroNor.DBConstant.OveEmpLeavesBalanceInnerJoin;
        public static string vw_DeviceGroup = "Select * from DeviceGroups";
        /// <summary>
        /// Lists working, active employees who have at least one mobile app or web self-service
        /// login time, with both timestamps and the device token. The parentheses around the OR
        /// matter: without them AND binds first, and employees of any status with a web login would
        /// be included. An employee with both login columns NULL is not listed.
        /// </summary>
        public static string vw_EmployeeLoginHistory = "Select LastMobileAppESSLogin,LastWebESSLogin,EmployeeCode,EmployeeName,EmployeeDeviceToken from Employees where RecordStatus=1 and Status= 'Working' " +
            "and (LastMobileAppESSLogin is not null or LastWebESSLogin is not null)";
        /// <summary>
        /// Active companies with their zone columns. The left join keeps a company whose ZoneId is
        /// NULL or unmatched, with NULL zone data. Because both tables are selected with *, the
        /// result carries ZoneId twice, once from each table.
        /// </summary>
        public static string vw_Companies = "Select * from Companies left JOIN Zones ON Companies.ZoneId = Zones.ZoneId where RecordStatus=1";
        public static string vw_Categories = "select * from Categories where RecordStatus=1";
        public static string vw_EmploymentStatus = "select * from EmploymentStatus";
        /// <summary>
        /// Every Employees column for active rows, with no joins, so related records come back only
        /// as the ids stored on the employee.
        /// </summary>
        public static string vw_EmployeesDetails = "Select * from Employees where RecordStatus=1";
        public static string vw_ApprovalWorkFlow = "Select * from ApprovalWorkFlow";
        /// <summary>
        /// Manually credited leave entries with employee and leave type names. LeaveTypeId and
        /// EmployeeId are qualified because LeaveTypes and Employees carry the same key columns.
        /// CompanyId and DepartmentId are unqualified, so each must exist in only one table of
        /// ralroNor.DBConstant.EmployeeLeaveManualEntryInnerJoin.
        /// </summary>
        public static string vw_EmployeeLeaveManualEntry = "SELECT EmployeeName, EmployeeCode,EmployeeLeaveManualEntry.LeaveTypeId,EmployeeLeaveManualEntry.EmployeeId, LeaveTypeName,CompanyId,DepartmentId, LeaveTypeCode, " +
            "EmployeeLeaveManualEntryId, CreditedDate, CreditedCycle, Credited, EmployeeLeaveManualEntry.Remarks,LeaveManualYear FROM " + ralroNor.DBConstant.EmployeeLeaveManualEntryInnerJoin;

        /// <summary>
        /// Preserved attendance rows with employee and company names. The embedded \r\n sequences
        /// only break the SQL over lines; the server treats them as whitespace, so they can be
        /// added or removed freely inside the text. ToDate, AttStatus, IsApproved and the other
        /// unqualified columns must each exist in exactly one table of
        /// ralroNor.DBConstant.PreserveEmployeeAttendanceInnerJoin.
        /// </summary>
        public static string vw_PreserveEmployeeAttendanceView = "SELECT PreserveEmployeeAttendance.PreserveEmployeeAttendanceId,PreserveEmployeeAttendance.AttendanceDate, " +
            "PreserveEmployeeAttendance.PreserveEmployeeAttendanceId, PreserveEmployeeAttendance.ExcelShiftCode, PreserveEmployeeAttendance.ExcelInTime, PreserveEmployeeAttendance.ExcelOutTime,  \r\n" +
            "PreserveEmployeeAttendance.ExcelStatusCode, PreserveEmployeeAttendance.LastModifiedDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode,  \r\n" +
            "Employees.Location, Companies.CompanySName,ToDate,AttStatus,IsApproved,PreserveEmployeeAttendance.Remarks FROM " + ralroNor.DBConstant.PreserveEmployeeAttendanceInnerJoin;

        /// <summary>
        /// Loss-of-pay reversal entries with employee, company, department and location. Both
        /// Employees and the reversal table have a Status column, so the employee's is renamed
        /// EmpStatus and the plain Status in the result is the reversal's. All joins are inner: an
        /// entry disappears if its employee lacks a company, department or location match.
        /// Employees.Location is compared with Locations.LocationId, so that column holds a
        /// location key.
        /// </summary>
        public static string vw_EmployeeLOPReversal = "SELECT EmployeeLOPReversalDetails.EmployeeLOPReversalId, EmployeeLOPReversalDetails.EmployeeId,DOJ,DOR,Employees.Status as EmpStatus, Employees.EmployeeName, Employees.EmployeeCode, \r\n " +
            "EmployeeLOPReversalDetails.AttendanceDate, EmployeeLOPReversalDetails.PayrollMonth, EmployeeLOPReversalDetails.UnitValue, EmployeeLOPReversalDetails.Status,  \r\n " +
            "             EmployeeLOPReversalDetails.LastupdatedOn, EmployeeLOPReversalDetails.LastUpdatedBy, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationCode FROM \r\n" +
            "EmployeeLOPReversalDetails INNER JOIN Employees ON EmployeeLOPReversalDetails.EmployeeId = Employees.EmployeeId INNER JOIN \r\n" +
            "             Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN \r\n" +
            "             Locations ON Employees.Location = Locations.LocationId";

        public static string vw_VisibleInvisibleOpESS = "select * from VisibleInvisibleOpESS";
        /// <summary>
        /// Merges two change histories into one shape. AppChangeLog rows are taken as they are, and
        /// AuditLogDetails rows are mapped onto the same seven columns: id 0, EventDate as
        /// ChangeDate, a Message built from operation, entity and entity values separated by
        /// spaces, the user and IP, and constant text for the two employee columns. UNION ALL
        /// matches columns by position and keeps duplicates, so AppChangeLog must keep exactly
        /// seven compatible columns in this order. Under SQL Server defaults, a NULL in any of the
        /// three joined parts makes Message NULL. Wrapping the union as derived table a lets a
        /// caller filter or sort the merged set.
        /// </summary>
        public static string vw_AppChangeLog = "select * from (select * from AppChangeLog union all select 0 as AppChangeLogId,EventDate as ChangeDate,(OperationName+' '+Entity+' '+EntityValues) as Message," +
            "ModifiedBy,ModifiedFromSystemIP as IPAddress,'' as EmpCode,'' as EmpName from AuditLogDetails) as a ";
        /// <summary>
        /// Device operation log entries with the device short name and serial and the operation
        /// type name. ralroNor.DBConstant.DeviceOperationLogsInnerJoin must include Devices and
        /// DeviceOperationLogTypes for the qualified columns here to resolve.
        /// </summary>
        public static string vw_DeviceOperationLogs = "SELECT   DeviceSName, DeviceOperationLogs.DeviceOperationLogCode, Devices.SerialNumber, DeviceOperationLogExecutedOn,  \r\n" +
            "DeviceOperationLogTypes.OperationLogTypeName,SLogDescription,UserId,EnrollUserId FROM " + ralroNor.DBConstant.DeviceOperationLogsInnerJoin;



        public static string vw_GeoDistance = "select * from GeoDistance";

        /// <summary>
        /// Reporting relationships, one row per employee, manager level and reporting manager id,
        /// with the employee's company, category and department short names. Only the employee side
        /// is described; the manager appears as ReportingManagerId alone. vw_ReportingEmployee
        /// returns the same columns with the joins written out and DISTINCT added.
        /// </summary>
        public static string vw_EmployeeReportingManagers = "SELECT EmployeeReportingManagers.EmployeeId,EmployeeReportingManagers.ManagerLevel, EmployeeReportingManagers.ReportingManagerId, Employees.EmployeeName, Employees.EmployeeCode,  \r\n" +
            "Companies.CompanySName, Categories.CategorySName, Departments.DepartmentSName FROM " + ralroNor.DBConstant.EmployeeReportingManagersInnerJoin;

        /// <summary>
        /// Transfer records with the employee's name and code. Location and Designation are taken
        /// from EmployeeTransfer, not Employees, so they show the transfer's values. Category,
        /// company and department names come through ralroNor.DBConstant.EmployeeTransferInnerJoin.
        /// </summary>
        public static string vw_EmployeeTransfer = "SELECT Employees.EmployeeName, Employees.EmployeeCode, EmployeeTransfer.Location, Categories.CategorySName, Companies.CompanySName, " +
            "Departments.DepartmentSName,  \r\n EmployeeTransfer.EmployeeTransferId,EmployeeTransfer.Designation, EmployeeTransfer.EffectiveFrom FROM " + ralroNor.DBConstant.EmployeeTransferInnerJoin;

        /// <summary>
        /// Comp-off requests with the employee's name, code and gender, reached through
        /// ralroNor.DBConstant.EmployeeCompOffRequestInnerJoin. The request columns are qualified
        /// with EmployeeCompOffRequest, so the join text must name that table as written.
        /// </summary>
        public static string vw_EmployeeCompOffAccrual = "SELECT EmployeeCompOffRequest.EmployeeCompOffRequestId, EmployeeCompOffRequest.EmployeeId, EmployeeCompOffRequest.WOP_HPDate,  \r\n" +
            "EmployeeCompOffRequest.Reason, EmployeeCompOffRequest.Remarks, EmployeeCompOffRequest.IsApproved, EmployeeCompOffRequest.ApprovedBy, EmployeeCompOffRequest.LastModifiedBy,  \r\n" +
            "Employees.EmployeeName, Employees.EmployeeCode, Employees.Gender  FROM " + ralroNor.DBConstant.EmployeeCompOffRequestInnerJoin;
        public static string vw_Branch = "select * from Branch";
        public static string vw_Zone = "select * from Zones";

        /// <summary>
        /// Active employees with mobile and web login times, device token and location name. The
        /// inner join on Employees.Location = Locations.LocationId drops any employee whose
        /// location key matches no location. RecordStatus is unqualified and resolves to Employees
        /// only while Locations has no column of that name.
        /// </summary>
        public static string vw_MobileAppUser = "SELECT EmployeeId,EmployeeCode, EmployeeName,EmployeeDeviceToken, LastMobileAppESSLogin,LastWebESSLogin,LocationName FROM Employees" +
            " inner join Locations on  Employees.Location=Locations.LocationId where RecordStatus=1";
        /// <summary>
        /// Announcements with their target employee. The left outer join keeps announcements whose
        /// EmployeeId is NULL or matches no employee, and isnull then shows 'All' as both code and
        /// name, so those two cases look the same in the result. Gender comes from Employees and is
        /// NULL in those rows.
        /// </summary>
        public static string vw_MobileAppAnnouncement = "SELECT isnull(EmployeeCode,'All') as EmployeeCode, isnull(EmployeeName,'All') as EmployeeName,Gender,Category,Subject,Content,UpdatedBy,NoticeTime FROM MobileAppAnnouncement LEFT OUTER JOIN Employees on  MobileAppAnnouncement.EmployeeId=Employees.EmployeeId";
        /// <summary>
        /// Geofence events with the employee's code and name. The inner join needs a matching
        /// employee, but no RecordStatus condition is applied.
        /// </summary>
        public static string vw_EmployeeGeoFenceRecords = "select Employees.EmployeeId,EmployeeCode,EmployeeName,CreatedOn,ActionName from EmployeeGeoFenceRecords inner join Employees on EmployeeGeoFenceRecords.EmployeeId=Employees.EmployeeId ";

        /// <summary>
        /// Same columns as vw_EmployeeReportingManagers with the joins written out. Each join is
        /// wrapped in parentheses, the nesting Microsoft Access requires and SQL Server also
        /// accepts. DISTINCT collapses identical rows, for example the same employee, level and
        /// manager stored twice. The employee must have matching company, category and department
        /// rows, or the relationship is dropped.
        /// </summary>
        public static string vw_ReportingEmployee = "SELECT distinct EmployeeReportingManagers.EmployeeId,EmployeeReportingManagers.ManagerLevel, EmployeeReportingManagers.ReportingManagerId, Employees.EmployeeName, Employees.EmployeeCode, \r\n" +
            "Companies.CompanySName, Categories.CategorySName, \r\n" +
            "Departments.DepartmentSName FROM (((\r\n" +
            "EmployeeReportingManagers INNER JOIN \r\n" +
            "Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
            "Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN \r\n" +
            "Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN \r\n" +
            "Departments ON Employees.DepartmentId = Departments.DepartmentId";
        public static string vw_PRoll_Months = "SELECT * FROM PRoll_Month";
        public static string vw_EmployeesBiosOnly = "SELECT * FROM EmployeesBio";
        public static string vw_HolidayGroup = "SELECT * FROM HolidayGroups";
        /// <summary>
        /// Keeps designations with id above 1, so the row with id 1 never appears here;
        /// LI_Designation lists it.
        /// </summary>
        public static string vw_Designation = "SELECT * FROM Designations where DesignationId>1";
        /// <summary>
        /// Active shifts with ShiftId above 4, so ids 1 to 4 never appear even when active.
        /// vw_AttendanceLogShift reads the same table with only the status condition.
        /// </summary>
        public static string vw_Shift = "SELECT * FROM Shifts where ShiftId>4 and RecordStatus=1";
        public static string vw_Location = "SELECT * FROM Locations";
        /// <summary>
        /// Leave balances per employee, leave type and year, with the leave type code. No employee
        /// or leave type status condition is applied, and a balance row with no matching leave type
        /// is dropped by the inner join.
        /// </summary>
        public static string vw_LeaveTypeFullFinalSettlement = "SELECT  EmployeeId, EmployeesLeavesBalance.LeaveTypeId,LeaveBalance, LeaveYear, \r\n" +
            "LeaveTypes.LeaveTypeCode  FROM \r\n" +
            "        EmployeesLeavesBalance INNER JOIN LeaveTypes ON EmployeesLeavesBalance.LeaveTypeId = LeaveTypes.LeaveTypeId";
        /// <summary>
        /// Final settlement records with the employee's id, name and code and SettlementDoneOn.
        /// EmployeeId is taken from Employees by qualification, because the settlement table has a
        /// column of the same name.
        /// </summary>
        public static string vw_EmployeeFinalSettlementDetails = "SELECT     EmployeeFinalSettlementDetailsId,Employees.EmployeeId, EmployeeName, EmployeeCode, SettlementDoneOn FROM  " +
            "PRoll_EmployeeFinalSettlementDetails INNER JOIN  \r\n" +
           "Employees ON PRoll_EmployeeFinalSettlementDetails.EmployeeId = Employees.EmployeeId";

        /// <summary>
        /// Leave allotment rules per category. The right join keeps every category, so a category
        /// with no allotment row still appears once, with NULL LeaveTypeId and NULL rule columns. A
        /// category with several allotment rows appears once per row. The unqualified rule columns
        /// must belong to LeaveAllotmentByCategoryId alone.
        /// </summary>
        public static string vw_LeaveAllotmentByCategory = "SELECT Categories.CategoryId, CategorySName,LeaveTypeId, IsLeaveEncashment, LeaveEncashmentMinBalance, IsLossOfPay, AllotAfterDaysEmployment,  \r\n" +
            "                      IncreaseLeaveBy, EmploymentCompleted, YearlyLimit,CarryForwardLimit FROM LeaveAllotmentByCategoryId right JOIN Categories ON  \r\n" +
            "                      LeaveAllotmentByCategoryId.CategoryId = Categories.CategoryId";

        public static string vw_Customers = "SELECT * FROM Customers";
        /// <summary>
        /// Projects with their customer and admin employee. Both joins are inner, so a project
        /// whose CustomerId or ProjectAdminId matches nothing is not returned.
        /// </summary>
        public static string vw_Projects = "SELECT ProjectId, ProjectName, Projects.Description, Customers.CustomerId, CustomerName, EmployeeId, EmployeeName FROM \r\n" +
            "(Projects INNER JOIN Customers ON Projects.CustomerId = Customers.CustomerId) INNER JOIN Employees ON Projects.ProjectAdminId = Employees.EmployeeId";
        public static string vw_MultiShiftGroups = "SELECT * FROM MultiShiftGroups";
        public static string vw_ShiftGroup = "SELECT * FROM ShiftGroups";
        public static string vw_AttProjects = "SELECT * FROM AttProjects";
        /// <summary>
        /// Project assignments for active employees, with the project code and the employee's
        /// department, category and company. The nested join reads from the inside out: assignments
        /// join AttProjects and Employees first, then Companies, Departments and Categories attach
        /// through the employee. Any missing link drops the assignment. The lowercase status column
        /// is unqualified and must exist in only one of these tables.
        /// </summary>
        public static string vw_EmployeeProjects = "SELECT EmployeeProjects.EmployeeProjectId,EmployeeProjects.ProjectId,ProjectCode,status, EmployeeProjects.EmployeeId, ProjectFromDate, ProjectToDate, \r\n" +
            "EmployeeName, EmployeeCode, DepartmentSName, CategorySName, CompanySName,   \r\n" +
            "Employees.Location, Employees.Designation FROM  \r\n                    " +
            "Categories INNER JOIN   \r\n" +
            "(Departments INNER JOIN (Companies INNER JOIN  \r\n                      \r\n" +
            "((EmployeeProjects INNER JOIN AttProjects ON EmployeeProjects.ProjectId = AttProjects.ProjectId) INNER JOIN Employees ON EmployeeProjects.EmployeeId = Employees.EmployeeId)  \r\n" +
            "                      ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON   \r\n" +
            "                      Categories.CategoryId = Employees.CategoryId where Employees.RecordStatus=1";
        public static string vw_WorkCode = "SELECT * FROM WorkCodes";
        public static string vw_CanteenItems = "SELECT * FROM CanteenItems";
        public static string vw_OptionSettings = "SELECT * FROM OptionSettings";
        /// <summary>
        /// Offline log records with the device short name and location code. Every
        /// DeviceOfflineLogs column comes through the star, so a column added to that table appears
        /// here too.
        /// </summary>
        public static string vw_DeviceOfflineLogs = "SELECT DeviceOfflineLogs.*, Devices.DeviceSName, Locations.LocationCode FROM " +
            ralroNor.DBConstant.DeviceOfflineLogsInnerJoin;
        /// <summary>
        /// Privilege change records with the device short name, serial number and location code.
        /// SerialNumber is unqualified, so DeviceUserChangePrivilege must have no column of that
        /// name for the query to resolve.
        /// </summary>
        public static string vw_DeviceUserChangePrivilege = "SELECT DeviceUserChangePrivilege.*, Devices.DeviceSName,SerialNumber, Locations.LocationCode FROM " +
            ralroNor.DBConstant.DeviceUserChangePrivilegeInnerJoin;
        /// <summary>
        /// Keeps employment types with id above 1. vw_Grade and vw_Team apply the same cut to their
        /// own ids, while LI_EmploymentType, LI_Grade and LI_Team keep id 1.
        /// </summary>
        public static string vw_EmploymentType = "SELECT * FROM EmploymentType where EmploymentTypeId>1";
        public static string vw_Grade = "SELECT * FROM Grade where GradeId>1";
        public static string vw_Team = "SELECT * FROM Team where TeamId>1";
        public static string vw_Visitors = "SELECT * FROM Visitors";
        public static string vw_VisitorPurpose = "SELECT * FROM VisitorPurpose";
        /// <summary>
        /// Visitor log entries with the visitor's name and mobile number and the host employee,
        /// matched through HostEmployeeId. A visit whose host or visitor row is missing is dropped.
        /// RFIDCardNumber is unqualified and must belong to one table only.
        /// </summary>
        public static string vw_VisitorLog = "SELECT VisitorLogs.*, Visitors.VisitorName, Visitors.VisitorMobileNumber,RFIDCardNumber, Employees.EmployeeName, Employees.EmployeeCode, Employees.Gender FROM VisitorLogs INNER JOIN \r\n" +
            "Visitors ON VisitorLogs.VisitorId = Visitors.VisitorId INNER JOIN\r\n Employees ON VisitorLogs.HostEmployeeId = Employees.EmployeeId";
        public static string vw_LocationGroup = "SELECT * FROM LocationGroups";
        public static string vw_ResignationReason = "SELECT * FROM ResignationReason";
        public static string vw_DocumentMaster = "SELECT * FROM DocumentMaster";
        /// <summary>
        /// Employee documents with the employee's name and code and the document name. Both joins
        /// are inner, so a record is lost if either its employee or its DocumentMaster entry is
        /// missing.
        /// </summary>
        public static string vw_EmployeeDocumentMaster = "SELECT EmployeeDocumentMaster.*, Employees.EmployeeName, Employees.EmployeeCode, DocumentMaster.DocumentName FROM (\r\n" +
            "EmployeeDocumentMaster INNER JOIN \r\n" +
            "Employees ON EmployeeDocumentMaster.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
            "DocumentMaster ON EmployeeDocumentMaster.DocumentMasterId = DocumentMaster.DocumentMasterId";
        public static string vw_HRMS_Client = "SELECT * FROM HRMS_Client";
        /// <summary>
        /// HRMS projects with the client code attached; a project with no matching client is left
        /// out.
        /// </summary>
        public static string vw_HRMS_Project = "SELECT HRMS_Project.*,ClientCode FROM HRMS_Project INNER JOIN \r\n" +
                                        "HRMS_Client ON HRMS_Project.ClientId = HRMS_Client.ClientId";
        /// <summary>
        /// Employee project assignments with the employee's code and name. BillingRole is matched
        /// against Designations.DesignationId, so that column holds a designation key, and
        /// DesignationCode names it.
        /// </summary>
        public static string vw_HRMS_EmployeeProject = "SELECT HRMS_EmployeeProject.*, EmployeeCode, EmployeeName, DesignationCode FROM HRMS_EmployeeProject INNER JOIN \r\n" +
            "Employees ON HRMS_EmployeeProject.EmployeeId = Employees.EmployeeId INNER JOIN \r\n" +
            "Designations ON HRMS_EmployeeProject.BillingRole = Designations.DesignationId";
        public static string vw_HRMS_ProjectTask = "SELECT * FROM HRMS_ProjectTask";
        /// <summary>
        /// Time sheet rows with the employee's code and name; every HRMS_EmployeeTimeSheet column
        /// comes through the star.
        /// </summary>
        public static string vw_HRMS_EmployeeTimeSheet = "SELECT HRMS_EmployeeTimeSheet.*,EmployeeCode,EmployeeName FROM \r\n" +
            "HRMS_EmployeeTimeSheet inner join Employees on HRMS_EmployeeTimeSheet.EmployeeId=Employees.EmployeeId";
        public static string vw_DeviceTimeGroups = "SELECT * FROM DeviceTimeGroups";
        public static string vw_JobTitle = "SELECT * FROM JobTitles";
        /// <summary>
        /// Vacancies with job title and hiring manager. IsActive is returned, not filtered on, so
        /// inactive vacancies are listed too. A vacancy whose job title or hiring manager is
        /// missing is dropped.
        /// </summary>
        public static string vw_Vacancy = "SELECT VacancyId, VacancyName, IsActive, JobTitleName, EmployeeName, EmployeeCode FROM (Vacancies INNER JOIN \r\n" +
                      "JobTitles ON Vacancies.JobTitleId = JobTitles.JobTitleId) INNER JOIN \r\n" +
                      "Employees ON Vacancies.HiringManagerId = Employees.EmployeeId";
        /// <summary>
        /// Candidates with their vacancy and job title. EmployeeName here is the hiring manager of
        /// the candidate's vacancy, reached through Vacancies.HiringManagerId, not the candidate.
        /// </summary>
        public static string vw_Candidate = "SELECT CandidateId, CandidateName, CandidateStatus,DateOfApplication, Vacancies.VacancyId, VacancyName, JobTitles.JobTitleId, JobTitleName, EmployeeName FROM  \r\n" +
            "((Candidates INNER JOIN \r\n" +
            "Vacancies ON Candidates.VacancyId = Vacancies.VacancyId) INNER JOIN \r\n" +
            "JobTitles ON Vacancies.JobTitleId = JobTitles.JobTitleId) INNER JOIN \r\n" +
            "Employees ON Vacancies.HiringManagerId = Employees.EmployeeId";
        public static string vw_EmployeeDocuments = "SELECT * FROM EmployeeDocuments";
        /// <summary>
        /// Main employee list: employee fields plus category, company and department names and the
        /// location code, through ralroNor.DBConstant.vw_EmployeesInnerJoin. vw_EmployeeCount,
        /// vw_EmployeeWithTop100, vw_EmployeesCDetails and vw_Employees_Report use the same join
        /// text, so a change to it changes all of them together.
        /// </summary>
        public static string vw_Employees = "SELECT Employees.EmployeeId,Employees.EmployeeInitial, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation,Employees.ShiftGroupId,Employees.ShiftRotationMasterId, \r\n" +
            "Employees.EmployeeCodeInDevice, Employees.StringCode, Employees.NumericCode, Employees.HolidayGroup, Employees.DOB, \r\n" +
            "Employees.EmployementType, Employees.ReportTo, Employees.Status, Employees.Location, Employees.Grade, Employees.Team, \r\n" +
            "Employees.LoginName, Employees.Gender, Employees.DOJ, Employees.DOC, Employees.ContactNo, Employees.UIDNo, Employees.PANNo, \r\n" +
            "Employees.VoterIdNo, Employees.DOR, Categories.CategorySName,  \r\n" +
            "Categories.CategoryId, Categories.TotalDurationFormula, Categories.IsDeductBreakHourFromD, Companies.CompanyId, Companies.CompanySName, Companies.CompanyFName,    \r\n" +
            "Employees.DepartmentId, Departments.DepartmentSName, Locations.LocationCode\r\n FROM " + ralroNor.DBConstant.vw_EmployeesInnerJoin;

        /// <summary>
        /// Working, active employees reduced to id and device code.
        /// </summary>
        public static string vw_EmployeePendingApproval = "SELECT Employees.EmployeeId,Employees.EmployeeCodeInDevice FROM " +
            "Employees where RecordStatus=1 and Status='Working'";
        /// <summary>
        /// Counts the rows vw_Employees would return, since both use
        /// ralroNor.DBConstant.vw_EmployeesInnerJoin. A condition appended to one must also be
        /// appended to the other for the count to match the list.
        /// </summary>
        public static string vw_EmployeeCount = "SELECT Count(*)  FROM " + ralroNor.DBConstant.vw_EmployeesInnerJoin;
        /// <summary>
        /// Codes of active employees; vw_Employees_EmployeeId below returns their ids under the
        /// same condition.
        /// </summary>
        public static string vw_Employees_EmployeeCode = "SELECT EmployeeCode FROM " +
            "Employees where RecordStatus=1";
        public static string vw_Employees_EmployeeId = "SELECT EmployeeId FROM " +
            "Employees where RecordStatus=1";
        /// <summary>
        /// Employee identifiers and codes over every Employees row, with no status condition.
        /// vw_AttRegisterEmployeeCount counts the same unfiltered set, so the two stay in step.
        /// </summary>
        public static string vw_AttRegisterEmployee = "select EmployeeId,EmployeeCode,EmployeeCodeInDevice,EmployeeName,Location,StringCode,NumericCode" +
            " From Employees";
        public static string vw_AttRegisterEmployeeCount = "select Count(*) From Employees";
        /// <summary>
        /// The vw_Employees column set extended with personal fields such as MotherName, the two
        /// addresses, Email, PlaceOfBirth, the nominee columns and BloodGroup, over the same join
        /// text.
        /// </summary>
        public static string vw_EmployeesCDetails = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.ShiftGroupId, Employees.ShiftRotationMasterId,  \r\n" +
            "                      Employees.EmployeeCodeInDevice, Employees.StringCode, Employees.NumericCode, Employees.HolidayGroup, Employees.DOB, Employees.EmployementType,  \r\n" +
            "                     Employees.ReportTo, Employees.Status, Employees.Location, Employees.Grade, Employees.Team, Employees.LoginName, Employees.Gender, Employees.DOJ, Employees.DOC,  \r\n" +
            "                      Employees.ContactNo, Employees.UIDNo, Employees.PANNo, Employees.VoterIdNo, Employees.DOR,Employees.MotherName, Employees.ResidentialAddress,Employees.PermanentAddress, \r\n" +
            "                       Employees.ContactNo, Employees.Email,Employees.PlaceOfBirth,Employees.Nomenee1,Employees.Nomenee2,Employees.Remarks,Employees.BloodGroup, Categories.CategorySName,  \r\n" +
            "                      Categories.CategoryId, Categories.TotalDurationFormula, Categories.IsDeductBreakHourFromD, Companies.CompanyId, Companies.CompanySName, Companies.CompanyFName,    \r\n" +
            "                      Employees.DepartmentId, Departments.DepartmentSName, Locations.LocationCode\r\n FROM " + ralroNor.DBConstant.vw_EmployeesInnerJoin;
        /// <summary>
        /// Same column set as vw_Employees, with the joins written inline in the parenthesised form
        /// and a fixed condition for active employees. An employee without a matching category,
        /// company, department or location row is not returned.
        /// </summary>
        public static string vw_Employees_ExportExcel = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.ShiftGroupId, Employees.ShiftRotationMasterId, Employees.EmployeeCodeInDevice,  \r\n" +
            "                      Employees.StringCode, Employees.NumericCode, Employees.HolidayGroup, Employees.DOB, Employees.EmployementType, Employees.ReportTo, Employees.Status,  \r\n" +
            "                      Employees.Location, Employees.Grade, Employees.Team, Employees.LoginName, Employees.Gender, Employees.DOJ, Employees.DOC, Employees.ContactNo,  \r\n" +
            "                      Employees.UIDNo, Employees.PANNo, Employees.VoterIdNo, Employees.DOR, Categories.CategorySName,  \r\n" +
            "                      Categories.CategoryId, Categories.TotalDurationFormula, Categories.IsDeductBreakHourFromD, Companies.CompanyId, Companies.CompanySName, Companies.CompanyFName,    \r\n" +
            "                      Employees.DepartmentId, Departments.DepartmentSName, Locations.LocationCode\r\nFROM \r\n                      (((Employees INNER JOIN\r\n                      Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n                      Companies ON  \r\n                      Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n                      Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN\r\n                      Locations ON  \r\n                      Employees.Location = Locations.LocationId where Employees.RecordStatus=1";
        /// <summary>
        /// The vw_Employees column set capped at 100 rows with TOP. The text has no ORDER BY, so
        /// which 100 rows come back is up to the database unless an ordering is added.
        /// </summary>
        public static string vw_EmployeeWithTop100 = "SELECT top 100 Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.ShiftGroupId, Employees.ShiftRotationMasterId, Employees.EmployeeCodeInDevice, \r\n" +
            "Employees.StringCode, Employees.NumericCode, Employees.HolidayGroup, Employees.DOB, Employees.EmployementType, Employees.ReportTo, Employees.Status, Employees.Location, Employees.Grade, Employees.Team, Employees.LoginName, \r\n" +
            "Employees.Gender, Employees.DOJ, Employees.DOC, Employees.ContactNo, Employees.UIDNo, Employees.PANNo, Employees.VoterIdNo, Employees.DOR, Categories.CategorySName,  \r\n" +
            "Categories.CategoryId, Categories.TotalDurationFormula, Categories.IsDeductBreakHourFromD, Companies.CompanyId, Companies.CompanySName, Companies.CompanyFName,    \r\n" +
            "Employees.DepartmentId, Departments.DepartmentSName, Locations.LocationCode\r\n FROM " + ralroNor.DBConstant.vw_EmployeesInnerJoin;
        /// <summary>
        /// Active employees whose Status is anything but 'Resigned'. NOT IN compares against each
        /// listed value, so an employee whose Status is NULL also drops out: the comparison is
        /// unknown rather than true.
        /// </summary>
        public static string vw_LeaveAllotmentEmployees = "SELECT * from Employees where RecordStatus=1 and Status Not in ('Resigned')";
        /// <summary>
        /// Automatic leave allotment history, ordered by employee and then newest AutoAllotedOn
        /// first, so each employee's rows start with the latest allotment. The date bound is
        /// written as a #...# literal, the Access date form.
        /// </summary>
        public static string vw_EmpAutoLeaveAllotHistory = "SELECT * from EmpAutoLeaveAllotHistory where AutoAllotedOn<=#2099-01-01#  order by EmployeeId,AutoAllotedOn desc";
        /// <summary>
        /// Employee data for payslips, including BankAccountNumber, PFNo, ESINo, UANNo,
        /// SalaryStructureId and CompanyAddress, with category, company and department names
        /// through ralroNor.DBConstant.vw_PayslipEmployeeInnerJoin. Most columns are unqualified
        /// and resolve only while exactly one joined table has each name.
        /// </summary>
        public static string vw_PayslipEmployee = "SELECT EmployeeId, EmployeeName, EmployeeCode,CompanyAddress,SalaryCalculateFrom,IsPFNo,IsESINo,BankAccountNumber,ESINo,PFNo,UANNo,SalaryStructureId,FinancialInstitutionId \r\n" +
            ", Designation,ShiftGroupId, EmployeeCodeInDevice,StringCode,NumericCode,HolidayGroup,DOB, \r\n" +
            " EmployementType,ReportTo, Status,Location,Grade,Team,LoginName,Gender,DOJ,DOC,ContactNo,UIDNo,PANNo,VoterIdNo,DOR, \r\n" +
            " CategorySName, Categories.CategoryId, Companies.CompanyId, CompanySName,CompanyFName,    \r\n" +
            " Employees.DepartmentId, DepartmentSName\r\n FROM " + ralroNor.DBConstant.vw_PayslipEmployeeInnerJoin;

        /// <summary>
        /// Employee identity and organisation names with Proll_EmployeePayslips.PayrollMonth, so an
        /// employee appears once per payslip row matched through
        /// ralroNor.DBConstant.vw_EmployeesPaySlipBase64InnerJoin.
        /// </summary>
        public static string vw_EmployeesPaySlipBase64 = "SELECT Companies.CompanySName, Departments.DepartmentSName, Employees.EmployeeName, Employees.EmployeeCode, Employees.Location, \r\n" +
                     "                      Categories.CategorySName, Employees.Designation, Employees.EmployementType, Employees.Status, Employees.EmployeeId, \r\n" +
                     "                      Proll_EmployeePayslips.PayrollMonth\r\nFROM " + ralroNor.DBConstant.vw_EmployeesPaySlipBase64InnerJoin;
        /// <summary>
        /// Working, active employees with their login fields and location code. The inner join to
        /// Locations drops an employee whose location key matches no location.
        /// </summary>
        public static string vw_EmployeeBasicDetails = "SELECT EmployeeId,CompanyId, EmployeeName, EmployeeCode, EmployeeCodeInDevice,LoginName,LoginPassword,Locations.LocationCode from Employees inner join Locations on Employees.Location=Locations.LocationId where RecordStatus=1 and Status='Working'";
        /// <summary>
        /// Employees with their MultiShiftGroupId and organisation names, over
        /// ralroNor.DBConstant.vw_MultiShiftEmployeesInnerJoin. DepartmentId is taken from
        /// Departments here, where the other employee queries take it from Employees.
        /// </summary>
        public static string vw_MultiShiftEmployees = "SELECT EmployeeId, EmployeeName,ContactNo, EmployeeCode, Designation, EmployeeCodeInDevice, EmployementType,MultiShiftGroupId, \r\n" +
            "Status,Location,Grade,Team,Gender,DOJ,DOC,  \r\n " +
            "CategorySName, Categories.CategoryId, Companies.CompanyId, CompanySName,CompanyFName,    \r\n " +
            "                      Departments.DepartmentId, DepartmentSName\r\n FROM " + ralroNor.DBConstant.vw_MultiShiftEmployeesInnerJoin;

        /// <summary>
        /// Employee history rows with the employee's current name and code; EmployeeDetails and
        /// UpdatedOn come from EmployeeHistory.
        /// </summary>
        public static string vw_EmployeeHistory = "SELECT EmployeeHistoryId, Employees.EmployeeId, EmployeeName, EmployeeCode, EmployeeDetails, UpdatedOn FROM EmployeeHistory INNER JOIN Employees ON EmployeeHistory.EmployeeId = Employees.EmployeeId";
        /// <summary>
        /// Leave type history rows with the current leave type name and code; LeaveTypeDetails and
        /// UpdatedOn come from LeaveTypeHistory.
        /// </summary>
        public static string vw_LeaveTypeHistory = "SELECT LeaveTypeHistoryId, LeaveTypes.LeaveTypeId, LeaveTypeName, LeaveTypeCode, LeaveTypeDetails, UpdatedOn FROM \r\n" +
            "                      LeaveTypeHistory INNER JOIN\r\n                      LeaveTypes ON LeaveTypeHistory.LeaveTypeId = LeaveTypes.LeaveTypeId ";
        /// <summary>
        /// Wide employee report over the shared employee join text. LocationCode is aliased as
        /// Location, so in this result Location holds the code text rather than the key that
        /// Employees.Location stores.
        /// </summary>
        public static string vw_Employees_Report = "SELECT EmployeeId, EmployeeName, EmployeeCode,StringCode,PassportExpireOn,FRINExpireOn,NumericCode, Designation, EmployeeCodeInDevice,PANNo, \r\n" +
        "EmployementType,IsRecieveNotification, Status,LocationCode as Location,Grade,Team,Gender,ShiftRotationMasterId,ReportTo,ShiftType,Remarks,DOJ,DOC,DOR,LoginName,LoginPassword,Nationality, \r\n" +
        "DutiesAndResponsibilities,VoterIdNo,PassportNumber,DurationOfEmpFromDate,DurationOfEmpToDate, \r\n" +
         "  IsContractEmployeeAtt, CategorySName, Categories.CategoryId, Companies.CompanyId, CompanySName,CompanyFName,    Employees.DepartmentId, DepartmentSName,FatherName,MotherName,ResidentialAddress,PermanentAddress,ContactNo, \r\n" +
         "Employees.Email,DOB,PlaceOfBirth,Nomenee1,Nomenee2,BloodGroup,WorkPlace,ExtensionNo,OfficialPhone,OfficialMobile,PersonaleMailID \r\nFROM " + ralroNor.DBConstant.vw_EmployeesInnerJoin;

        /// <summary>
        /// Device list with company and device group names and location code, through
        /// ralroNor.DBConstant.vw_DevicesInnerJoin. Compared with vw_DevicesDesktop, it adds email,
        /// IsBListed and DeviceSeries.
        /// </summary>
        public static string vw_Devices = "SELECT Devices.DeviceId, Devices.DeviceFName,Devices.email,Devices.LastPing, Devices.IsBListed,  \r\n" +
            "Devices.DeviceSName, Devices.MasterDeviceId, Devices.MachineId, Devices.DeviceDirection, Devices.CommKey, Devices.SerialNumber, Devices.IpAddress, Devices.LastLogDownloadDate, Devices.UserCount,Devices.FPCount, \r\n" +
            "Devices.AttLogsCount, Devices.ConnectionType, Devices.DeviceLocation, Devices.DeviceModel,LocationCode, Devices.DeviceVendor,    \r\n" +
            "Devices.LastPing, Devices.DeviceGroupId, Devices.TimeOut, Companies.CompanySName, Companies.CompanyId, DeviceGroups.DeviceGroupName, Devices.DeviceSeries\r\n" +
            "FROM " + ralroNor.DBConstant.vw_DevicesInnerJoin;

        /// <summary>
        /// Narrower device list: the vw_Devices columns without email, IsBListed and DeviceSeries,
        /// over the same join text.
        /// </summary>
        public static string vw_DevicesDesktop = "SELECT Devices.DeviceId, Devices.DeviceFName,  \r\n" +
           "Devices.DeviceSName, Devices.MasterDeviceId, Devices.MachineId, Devices.DeviceDirection, Devices.CommKey, Devices.SerialNumber, Devices.IpAddress, Devices.LastLogDownloadDate, Devices.UserCount,Devices.FPCount, \r\n" +
           "Devices.AttLogsCount, Devices.ConnectionType, Devices.DeviceLocation, Devices.DeviceModel,LocationCode, Devices.DeviceVendor,    \r\n" +
           "Devices.LastPing, Devices.DeviceGroupId, Devices.TimeOut, Companies.CompanySName, Companies.CompanyId, DeviceGroups.DeviceGroupName FROM \r\n" +
           ralroNor.DBConstant.vw_DevicesInnerJoin;
        /// <summary>
        /// Device connection settings (serial, IP, baud rate, COM port, time zone, transfer
        /// settings) next to EmployeeCodeInDevice and the location code, through
        /// ralroNor.DBConstant.vw_SearchDeviceUsersInnerJoin. Every column is unqualified, so each
        /// name must occur in only one joined table.
        /// </summary>
        public static string vw_SearchDeviceUsers = "SELECT DeviceFName, Devices.DeviceId, DeviceSName, DeviceDirection, SerialNumber, ConnectionType, IpAddress, BaudRate, ComPort, \r\n" +
            "LastLogDownloadDate, CommKey, TransactionStamp, LastPing,     \r\n" +
            "DeviceType, OpStamp, DownLoadType, Timezone, DeviceLocation, TimeOut, IsRealTime, TransTimes, TransInterval,     \r\n" +
            "DeviceVendor, DeviceInfo, TransFlag, EmployeeCodeInDevice,LocationCode\r\n" +
            "FROM " + ralroNor.DBConstant.vw_SearchDeviceUsersInnerJoin;

        /// <summary>
        /// Punch log rows with device, employee, company, department, category and location
        /// details. Employees.Location is returned twice, as LocationId and as EmpLocation, so
        /// readers can use either name for the same key. Temperature fields and DeviceGroupId
        /// appear here but not in vw_DeviceLogs_Desktop. ralroNor.DBConstant.vw_DeviceLogsInnerJoin
        /// is shared with vw_DeviceLogs_Desktop and vw_DeviceLogsExportFile.
        /// </summary>
        public static string vw_DeviceLogs = "SELECT DeviceLogs.DeviceLogId, Devices.MachineId, DeviceLogs.DownloadDate, DeviceLogs.LogDate, DeviceLogs.IsApproved, DeviceLogs.AttDirection,     \r\n" +
             "DeviceLogs.VerificationMode, DeviceLogs.WorkCode, DeviceLogs.SMSFlag, DeviceLogs.Remarks, DeviceLogs.Lattitude, DeviceLogs.Longitude, \r\n" +
             "DeviceLogs.LogRecordLocation, DeviceLogs.AttMarkAndroidIMEINo,DeviceLogs.Temperature,DeviceLogs.TemperatureState,  \r\n" +
             "Devices.DeviceId, Devices.DeviceSName, Devices.SerialNumber, Devices.DeviceLocation, Devices.DeviceGroupId, Employees.EmployeeId,  \r\n" +
             "Employees.EmployeeName, Employees.EmployeeCode, Employees.StringCode, Employees.NumericCode, Employees.EmployeeCodeInDevice,   \r\n" +
             "Employees.EmployementType, Employees.Designation,Employees.Team, Employees.Location as LocationId, Employees.Location AS EmpLocation,Employees.ContactNo,   \r\n" +
             "Employees.Status, Employees.RecordStatus, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName,    \r\n" +
             "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, Categories.CategoryId, Categories.CategoryName, Categories.CategorySName,LocationCode,LocationName\r\n FROM " +
             ralroNor.DBConstant.vw_DeviceLogsInnerJoin;

        /// <summary>
        /// Same join as vw_DeviceLogs with fewer columns: no temperature fields, DeviceGroupId,
        /// LocationId alias or LocationName.
        /// </summary>
        public static string vw_DeviceLogs_Desktop = "SELECT DeviceLogs.DeviceLogId, Devices.MachineId, DeviceLogs.DownloadDate, DeviceLogs.LogDate, DeviceLogs.IsApproved, DeviceLogs.AttDirection,     \r\n" +
            "DeviceLogs.VerificationMode, DeviceLogs.WorkCode, DeviceLogs.SMSFlag, DeviceLogs.Remarks, DeviceLogs.Lattitude, DeviceLogs.Longitude, \r\n" +
            "DeviceLogs.LogRecordLocation, DeviceLogs.AttMarkAndroidIMEINo,  \r\n" +
            "Devices.DeviceId, Devices.DeviceSName, Devices.SerialNumber, Devices.DeviceLocation, Employees.EmployeeId,  \r\n" +
            "Employees.EmployeeName, Employees.EmployeeCode, Employees.StringCode, Employees.NumericCode, Employees.EmployeeCodeInDevice,   \r\n" +
            "Employees.EmployementType, Employees.Designation,Employees.Team, Employees.Location AS EmpLocation,Employees.ContactNo,   \r\n" +
            "Employees.Status, Employees.RecordStatus, Employees.Gender,   \r\n" +
            "Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName,    \r\nDepartments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, Categories.CategoryId, Categories.CategoryName, Categories.CategorySName,LocationCode\r\n FROM " + ralroNor.DBConstant.vw_DeviceLogsInnerJoin;
        /// <summary>
        /// Punch logs for export: the vw_DeviceLogs shape plus IsFTPUpload, minus serial number,
        /// temperature fields and location name.
        /// </summary>
        public static string vw_DeviceLogsExportFile = "SELECT DeviceLogs.DeviceLogId, Devices.MachineId, DeviceLogs.DownloadDate,DeviceLogs.IsFTPUpload, DeviceLogs.LogDate, DeviceLogs.IsApproved, DeviceLogs.AttDirection,     \r\n" +
             "DeviceLogs.VerificationMode, DeviceLogs.WorkCode, DeviceLogs.SMSFlag, DeviceLogs.Remarks, DeviceLogs.Lattitude, DeviceLogs.Longitude, \r\n" +
             "DeviceLogs.LogRecordLocation, DeviceLogs.AttMarkAndroidIMEINo, Devices.DeviceId, Devices.DeviceSName, Devices.DeviceLocation,  \r\n" +
             "Employees.EmployeeId, Employees.EmployeeName,Employees.Gender, Employees.EmployeeCode, Employees.StringCode, Employees.NumericCode, Employees.EmployeeCodeInDevice,   \r\n" +
             "Employees.EmployementType, Employees.Designation, Employees.Team, Employees.Location AS EmpLocation, Employees.ContactNo, Employees.Status,  \r\n" +
             "Employees.RecordStatus, Companies.CompanyId,  \r\n" +
             "Companies.CompanyFName, Companies.CompanySName, Departments.DepartmentId, Departments.DepartmentFName,  \r\n" +
             "Departments.DepartmentSName, Categories.CategoryId, Categories.CategoryName, Categories.CategorySName,LocationCode\r\n FROM " +
             ralroNor.DBConstant.vw_DeviceLogsInnerJoin;
        /// <summary>
        /// Punch logs with several columns renamed (BiometricLogId, SwipeDateTime,
        /// PunchAttDirection, BiometricId), plus the API fields IsSuccessAPI and APIResponseText.
        /// DeviceLogs.UserId is matched to Employees.EmployeeCodeInDevice, so a log with no
        /// matching code is dropped and a code shared by two employees doubles it. Locations is
        /// left-joined twice, for the device location and, as Locations_1, for the geofence
        /// location, so a missing location keeps the row. Devices with id 4 or lower are excluded,
        /// and the employee RecordStatus test accepts 1 or NULL.
        /// </summary>
        public static string vw_DeviceLogs_Cloud = "SELECT DeviceLogs.DeviceLogId AS BiometricLogId,DeviceLogs.IsSuccessAPI,DeviceLogs.APIResponseText, Devices.MachineId, DeviceLogs.DownloadDate,  \r\n" +
            "                      DeviceLogs.LogDate AS SwipeDateTime, DeviceLogs.IsApproved, DeviceLogs.AttDirection AS PunchAttDirection, DeviceLogs.VerificationMode, DeviceLogs.WorkCode, DeviceLogs.SMSFlag,  \r\n" +
            "                      DeviceLogs.Remarks, DeviceLogs.Lattitude, DeviceLogs.Longitude,DeviceLogs.LogRecordLocation, DeviceLogs.AttMarkAndroidIMEINo, Devices.DeviceId AS BiometricId,   \r\n" +
            "                      Devices.DeviceSName, Devices.DeviceLocation, Devices.SerialNumber, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.StringCode,   \r\n" +
            "                      Employees.NumericCode, Employees.EmployeeCodeInDevice, Employees.EmployementType, Employees.Designation, Employees.Team, Employees.Location AS EmpLocation, Employees.ContactNo, \r\n" +
            "                      Employees.Status, Employees.RecordStatus, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, Departments.DepartmentId,   \r\n" +
            "                      Departments.DepartmentFName, Departments.DepartmentSName, Categories.CategoryId, Categories.CategoryName, Categories.CategorySName, Locations.LocationCode,Locations_1.LocationName as GeoFenceLocationName\r\n" +
            "FROM((((((DeviceLogs INNER JOIN Devices ON DeviceLogs.DeviceId = Devices.DeviceId) INNER JOIN\r\n                     Employees ON DeviceLogs.UserId = Employees.EmployeeCodeInDevice) INNER JOIN\r\n                     Companies ON  \r\n                     Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n                     Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n  " +
            "                   Departments ON Employees.DepartmentId = Departments.DepartmentId) LEFT JOIN\r\n                      Locations ON Devices.DeviceLocation = Locations.LocationId) LEFT JOIN\r\n                     " +
            " Locations AS Locations_1 ON DeviceLogs.GeoFenceLocationId = Locations_1.LocationId where(((Devices.DeviceId)>4) AND((Employees.RecordStatus)= 1 Or (Employees.RecordStatus) Is Null))";


        /// <summary>
        /// Punches made under a visitor's device code: DeviceLogs.UserId is matched to
        /// VisitorLogs.VisitorDeviceCode, then the device, host employee and visitor are attached.
        /// Every join is inner, so a punch needs a visit log, device, host and visitor row to
        /// appear. A device code reused across several visits pairs the punch with each of them.
        /// </summary>
        public static string vw_VisitorDeviceLogs_Cloud = "SELECT Devices.DeviceSName, DeviceLogs.LogDate, Employees.EmployeeName, Employees.EmployeeCode, Visitors.VisitorName,  \r\n" +
            "Visitors.VisitorMobileNumber, Visitors.VisitorCompanyName,VisitorLogs.VisitorDeviceCode,VisitorLogs.CheckIn,VisitorLogs.CheckOut\r\n" +
            "FROM     DeviceLogs INNER JOIN\r\n                  " +
            "     VisitorLogs ON DeviceLogs.UserId = VisitorLogs.VisitorDeviceCode INNER JOIN\r\n                  " +
            "     Devices ON DeviceLogs.DeviceId = Devices.DeviceId INNER JOIN\r\n                  " +
            "     Employees ON VisitorLogs.HostEmployeeId = Employees.EmployeeId INNER JOIN\r\n " +
            "                     Visitors ON VisitorLogs.VisitorId = Visitors.VisitorId ";
        /// <summary>
        /// Counts DeviceLogs rows that match an employee through UserId = EmployeeCodeInDevice and
        /// have a device row. It applies no device id or RecordStatus condition of its own.
        /// </summary>
        public static string vw_DeviceLogs_CloudCount = "SELECT Count(*) FROM \r\n" +
            "DeviceLogs  INNER JOIN\r\n                     Employees ON DeviceLogs.UserId = Employees.EmployeeCodeInDevice inner join Devices on DeviceLogs.DeviceId=Devices.DeviceId";
        /// <summary>
        /// Raw punch records with device name, id and serial, for devices with id above 4. The text
        /// already ends in a WHERE clause, so further conditions must start with AND.
        /// </summary>
        public static string vw_WebDeviceLog = "SELECT DeviceLogId, DownloadDate, UserId, LogDate, Direction, AlternateAttDirection, AttDirection, StatusCode, WorkCode, DeviceSName,Devices.DeviceId,SerialNumber \r\n" +
            "FROM DeviceLogs INNER JOIN\r\n                     Devices ON DeviceLogs.DeviceId = Devices.DeviceId where Devices.DeviceId>4 ";
        /// <summary>
        /// Same columns as vw_WebDeviceLog without the device id condition, so punches from devices
        /// with ids 1 to 4 are included.
        /// </summary>
        public static string vw_AttCalculation_WebDeviceLog = "SELECT DeviceLogId, DownloadDate, UserId, LogDate, Direction, AlternateAttDirection, AttDirection, StatusCode, WorkCode, DeviceSName,Devices.DeviceId,SerialNumber \r\n" +
            "FROM DeviceLogs INNER JOIN\r\n                     Devices ON DeviceLogs.DeviceId = Devices.DeviceId";
        public static string vw_DailyLOPSettings = "SELECT * from PRoll_DailyLOPSettings ";
        /// <summary>
        /// Reduced punch set over every device: user, time, direction, work code, device name and
        /// serial.
        /// </summary>
        public static string vw_BackupWebDeviceLog = "SELECT  UserId, LogDate, AttDirection, WorkCode, DeviceSName,SerialNumber \r\n" +
            "FROM DeviceLogs INNER JOIN\r\n                     Devices ON DeviceLogs.DeviceId = Devices.DeviceId  ";
        public static string vw_CheckDeviceLogs = "SELECT * from DeviceLogs";
        /// <summary>
        /// Device command queue with device name, last ping and timeout. Commands link to devices
        /// by SerialNumber, not by id: a command whose serial matches no device is dropped, and one
        /// matching two devices appears twice. ReturnValue is included here but not in
        /// vw_DeviceCommandWithNolock.
        /// </summary>
        public static string vw_DeviceCommands = "SELECT DeviceCommandId, Title, DeviceCommand, Status, CreationDate, ExecutionDate, DeviceSName,LastPing,TimeOut,DeviceCommands.SerialNumber, ReturnValue \r\n" +
            "FROM DeviceCommands INNER JOIN\r\n                      Devices ON DeviceCommands.SerialNumber = Devices.SerialNumber ";
        /// <summary>
        /// Same shape as vw_DeviceCommands over DeviceCommands_bck, without ReturnValue.
        /// </summary>
        public static string vw_DeviceCommands_bck = "SELECT DeviceCommandId, Title, DeviceCommand, Status, CreationDate, ExecutionDate, DeviceSName,LastPing,TimeOut,DeviceCommands_bck.SerialNumber \r\n" +
            "FROM DeviceCommands_bck INNER JOIN\r\n                      Devices ON DeviceCommands_bck.SerialNumber = Devices.SerialNumber";
        /// <summary>
        /// Command queue read WITH (NOLOCK), which in SQL Server takes no shared locks and may
        /// return rows from uncommitted transactions. Newest DeviceCommandId comes first. The hint
        /// applies to DeviceCommands only, not to Devices.
        /// </summary>
        public static string vw_DeviceCommandWithNolock = "SELECT DeviceCommandId, Title, DeviceCommand, Status, CreationDate, ExecutionDate, DeviceSName,LastPing,TimeOut,DeviceCommands.SerialNumber \r\n" +
            "FROM DeviceCommands WITH (NOLOCK) INNER JOIN\r\n                      Devices ON DeviceCommands.SerialNumber = Devices.SerialNumber order by DeviceCommandId desc";
        /// <summary>
        /// Command queue that, unlike vw_DeviceCommands, also returns DeviceId, with the serial
        /// taken from Devices.
        /// </summary>
        public static string vw_DeviceCommand = "SELECT DeviceCommandId, Title, DeviceCommand, Status, CreationDate, ExecutionDate, ReturnValue, DeviceId, Devices.SerialNumber, DeviceSName,LastPing \r\n" +
            "FROM DeviceCommands INNER JOIN\r\n                      Devices ON DeviceCommands.SerialNumber = Devices.SerialNumber";
        /// <summary>
        /// Punch export rows with device code, time, direction, work code and device short name,
        /// through ralroNor.DBConstant.vw_ExportDeviceLogsInnerJoin.
        /// </summary>
        public static string vw_ExportDeviceLogs = "SELECT   EmployeeCodeInDevice,LogDate, AttDirection, WorkCode,  DeviceSName  FROM " + ralroNor.DBConstant.vw_ExportDeviceLogsInnerJoin;
        public static string vw_EmployeeFamilyMembers = "Select * from EmployeeFamilyMember";
        public static string vw_AuditLogDetails = "Select * from AuditLogDetails";

        /// <summary>
        /// Canteen timing slots with their menu code and name, EmpContri, EmprContri and WorkCode.
        /// A timing whose menu is missing is dropped.
        /// </summary>
        public static string vw_CanteenTimings = "SELECT CanteenTimingId,BeginTime,EndTime,CanteenTimingName,CanteenTimingShortName,CanteenMenuCode,CanteenMenuName,CanteenMenu.CanteenMenuId,EmpContri,EmprContri,WorkCode FROM CanteenTimings inner join CanteenMenu on CanteenTimings.CanteenMenuId=CanteenMenu.CanteenMenuId";
        /// <summary>
        /// Stored biometric and card records with the employee's details. EmployeesBio.EmployeeName
        /// is returned as EmployeeDeviceName, and Employees.EmployeeName under its own name, so the
        /// name kept for the device and the name in the employee record can be compared.
        /// </summary>
        public static string vw_EmployeesBios = "SELECT EmployeeBioId, Privilege, BioVersion,ValidFromDate,ValidToDate,GroupId, BioId, Bio, BioPassword, CardNumber, EmployeesBio.EmployeeName as EmployeeDeviceName, Employees.EmployeeName,CompanyId,Employees.DepartmentId, Employees.EmployeeCodeInDevice, Employees.StringCode,  \r\n" +
             "                      Employees.NumericCode,EmployeeCode FROM " +
             ralroNor.DBConstant.vw_EmployeesBiosInnerJoin;

        /// <summary>
        /// Biometric records with the employee's company and department names, through
        /// ralroNor.DBConstant.vw_EmployeesBiosWithcompanyDepartmentInnerJoin. It lacks the
        /// ValidFromDate, ValidToDate and GroupId columns that vw_EmployeesBios returns.
        /// </summary>
        public static string vw_EmployeesBiosWithcompanyDepartment = "SELECT EmployeeBioId, Privilege, BioVersion, BioId, Bio, BioPassword, CardNumber, EmployeesBio.EmployeeName AS EmployeeDeviceName,   \r\n" +
             "Employees.EmployeeName,Employees.CompanyId,Employees.DepartmentId, Employees.EmployeeCodeInDevice,  \r\n " +
             "                      Employees.EmployeeCode, DepartmentSName, CompanySName FROM\r\n" +
             ralroNor.DBConstant.vw_EmployeesBiosWithcompanyDepartmentInnerJoin;

        /// <summary>
        /// Biometric records joined to employees on EmployeeCodeInDevice. The EmployeesBio name
        /// keeps the column name EmployeeName, and the employee record's name is returned as
        /// NameInDB. A record with no matching employee code is dropped by the inner join.
        /// </summary>
        public static string vw_UserInDevice = "SELECT EmployeesBio.EmployeeCodeInDevice, EmployeesBio.EmployeeName, Privilege, BioVersion, BioId, Bio, BioPassword, CardNumber,  \r\n" +
             "                      Employees.EmployeeName as NameInDB FROM EmployeesBio INNER JOIN Employees ON EmployeesBio.EmployeeCodeInDevice = Employees.EmployeeCodeInDevice";
        /// <summary>
        /// Biometric records for pushing to devices. The left join keeps records whose
        /// EmployeeCodeInDevice matches no employee; CompanyId, DepartmentId and EmployeeDeviceName
        /// are then NULL. Here EmployeeDeviceName is the name from Employees, whereas
        /// vw_EmployeesBios and vw_DeleteEmployeesPushDeviceBios give that alias to the name stored
        /// in EmployeesBio.
        /// </summary>
        public static string vw_EmployeesPushDeviceBios = "SELECT EmployeeBioId, EmployeesBio.EmployeeCodeInDevice,CompanyId,DepartmentId, Employees.EmployeeName as EmployeeDeviceName, Privilege, BioVersion, BioId, Bio, BioPassword, \r\n" +
       "CardNumber, DeviceId, RFIDIssuedNoOfTimes,IsUserBlock,QRCode FROM EmployeesBio Left JOIN Employees ON EmployeesBio.EmployeeCodeInDevice = Employees.EmployeeCodeInDevice";

        /// <summary>
        /// Biometric records with the serial number and model of the device each is tied to through
        /// EmployeesBio.DeviceId. Records whose device row is missing are dropped.
        /// </summary>
        public static string vw_DeleteEmployeesPushDeviceBios = "SELECT EmployeeCodeInDevice, EmployeesBio.EmployeeName as EmployeeDeviceName, Privilege, BioVersion, BioId, Bio, BioPassword, CardNumber, EmployeesBio.DeviceId,  \r\n" +
            "SerialNumber,DeviceModel,QRCode FROM EmployeesBio Inner JOIN\r\nDevices ON EmployeesBio.DeviceId = Devices.DeviceId";
        public static string vw_EmployeesPushUsersFP = "SELECT * from UsersFP";
        public static string vw_CanteenItem = "SELECT StatusId, Canteen_Item.StatusCode, StatusName, EmployeeContribution, EmployeerContribution, Description FROM Canteen_Item";
        /// <summary>
        /// Time sheet headers with StartDate, EndDate and the employee's name and code.
        /// </summary>
        public static string vw_EmployeesTimeSheet = "SELECT EmployeesTimeSheetId, StartDate, EndDate, Employees.EmployeeId, EmployeeName, EmployeeCode FROM  \r\n" +
            "                      EmployeesTimeSheet INNER JOIN\r\n                      Employees ON EmployeesTimeSheet.EmployeeId = Employees.EmployeeId";
        /// <summary>
        /// Hours per project activity for each time sheet, one column per weekday. Each row needs
        /// both its project and its activity to exist.
        /// </summary>
        public static string vw_TimeSheetHours = "SELECT TimeSheetHoursId, EmployeesTimeSheetId, ProjectName,  \r\n" +
            "ActivityName, MondayHour, TuesdayHour, WednesdayHour, ThursdayHour, FridayHour, SaturdayHour,     \r\n" +
            "SundayHour FROM (TimeSheetHours INNER JOIN Projects ON TimeSheetHours.ProjectId = Projects.ProjectId) INNER JOIN \r\n" +
            "ProjectActivity ON TimeSheetHours.ProjectActivityId = ProjectActivity.ProjectActivityId";
        /// <summary>
        /// Active multi-shifts with id above 3. vw_MultiShift_AttCalculation below is the same
        /// text. LI_MultiShift instead excludes only ids 2 and 3, so id 1 appears in that list but
        /// not here.
        /// </summary>
        public static string vw_MultiShift = "SELECT * FROM MultiShifts where  RecordStatus=1 and MultiShiftId>3";
        public static string vw_MultiShift_AttCalculation = "SELECT * FROM MultiShifts where  RecordStatus=1 and MultiShiftId>3";
        /// <summary>
        /// Every active shift with no id cut, unlike vw_Shift and vw_AttCalculation_ShiftDetails,
        /// which drop ids 1 to 4.
        /// </summary>
        public static string vw_AttendanceLogShift = "SELECT * FROM Shifts where RecordStatus=1";
        public static string vw_ShiftRoster = "SELECT * FROM ShiftRoster";
        /// <summary>
        /// Roster dates with the roster's rotation type and name and the shift code for each date.
        /// A date whose roster or shift is missing is dropped.
        /// </summary>
        public static string vw_ShiftRosterShifts = "SELECT ShiftRosterShifts.ShiftRotationMasterId, ShiftRosterShifts.ShiftDate, ShiftRoster.SHIFTROTATIONTYPE,\r\n" +
            " ShiftRoster.ShiftRotationMasterName, Shifts.ShiftCode FROM  \r\n" +
            "                      (ShiftRosterShifts INNER JOIN\r\n                       ShiftRoster ON ShiftRosterShifts.ShiftRotationMasterId = ShiftRoster.ShiftRotationMasterId) INNER JOIN\r\n " +
            "                     Shifts ON ShiftRosterShifts.ShiftId = Shifts.ShiftId";
        public static string vw_LeaveType = "SELECT * FROM LeaveTypes where RecordStatus=1";
        /// <summary>
        /// Leave type summary. The right join keeps every leave type, so a type with no balance row
        /// returns NULL EmployeeId, balance and year. A condition on EmployeeId added in WHERE
        /// removes those NULL rows, which turns the result back into an inner join.
        /// </summary>
        public static string vw_ESS_EmployeeLeaveSummary = "SELECT EmployeeId, LeaveTypeName, LeaveTypeCode, YearlyLimit, RecordStatus, LeaveTypes.LeaveTypeId,  \r\n" +
            "LeaveBalance, LeaveYear, LeaveLapse FROM EmployeesLeavesBalance Right JOIN LeaveTypes ON EmployeesLeavesBalance.LeaveTypeId = LeaveTypes.LeaveTypeId";
        /// <summary>
        /// Active departments with id, names, description and DepartmenteMail.
        /// </summary>
        public static string vw_Departments = "SELECT DepartmentId,DepartmentFName, DepartmentSName, Description,DepartmenteMail FROM Departments where RecordStatus=1";

        /// <summary>
        /// Active holidays with company name, newest HolidayDate first. The left outer join keeps
        /// holidays whose CompanyId is NULL or unmatched, with CompanySName NULL. The text ends in
        /// ORDER BY, so conditions cannot simply be appended.
        /// </summary>
        public static string vw_Holidays = "SELECT HolidayId, HolidayName,HolidayType, CompanySName, HolidayDate, Description, Companies.CompanyId  \r\nFROM Holidays  Left Outer  JOIN \r\n" +
            "  Companies ON Holidays.CompanyId = Companies.CompanyId where Holidays.RecordStatus=1 Order by HolidayDate desc";
        public static string vw_EmployeeCompOffBrokerDetails = "SELECT EmployeeCompOffBrokerId,EmployeeId, CompOffDate FROM EmployeeCompOffBroker";
        /// <summary>
        /// Same columns and join as vw_Holidays, with no status condition and no ordering, so a
        /// WHERE clause can be added directly. Inactive holidays are included unless that clause
        /// excludes them.
        /// </summary>
        public static string vw_HolidaysBetweenDaysCount = "SELECT HolidayId, HolidayName,HolidayType, CompanySName, HolidayDate, Description, Companies.CompanyId  \r\nFROM Holidays  Left Outer  JOIN \r\n" +
            "  Companies ON Holidays.CompanyId = Companies.CompanyId";
        /// <summary>
        /// Department shift assignments per date with the shift's timing and break settings. Both
        /// joins are inner, so an assignment needs its department and shift rows.
        /// </summary>
        public static string vw_DepartmentShift = "SELECT DepartmentShiftId, DepartmentShifts.DepartmentId, DepartmentSName, ShiftDate, ShiftCode,ShiftScheduleType,IsFlexiShiftEndNextDay,FlexiShiftNextDayEndTime,BeginTime,EndTime,Break1,Break2,LastModifiedDate FROM  \r\n" +
            "                      (DepartmentShifts INNER JOIN\r\n                      Departments ON DepartmentShifts.DepartmentId = Departments.DepartmentId)  \r\n" +
            "                      INNER JOIN\r\n                     Shifts ON DepartmentShifts.ShiftId = Shifts.ShiftId";

        /// <summary>
        /// Multi-shift assignments per department and date with nine slots. MultiShifts is joined
        /// nine times, as MultiShifts through MultiShifts_8, slot n through MultiShiftIdn, and
        /// every join is inner. If any one of the nine slot ids is NULL or unmatched, the whole
        /// assignment is dropped. MultiShiftCode1 to 9 and MultiShiftId1 to 9 give each slot's code
        /// and id. Only active departments are kept.
        /// </summary>
        public static string vw_DepartmentMultiShift = "SELECT MultiShiftDepartmentShiftId,MultiShiftDepartmentShift.DepartmentId,Shiftdate, MultiShifts.MultiShiftId as MultiShiftId1,MultiShifts.MultiShiftCode as MultiShiftCode1, MultiShifts_1.MultiShiftCode as MultiShiftCode2, MultiShifts_1.MultiShiftId as MultiShiftId2,\r\n" +
             "MultiShifts_2.MultiShiftCode as MultiShiftCode3, MultiShifts_2.MultiShiftId as MultiShiftId3, MultiShifts_3.MultiShiftCode as MultiShiftCode4, MultiShifts_3.MultiShiftId as MultiShiftId4, MultiShifts_4.MultiShiftCode as MultiShiftCode5, MultiShifts_4.MultiShiftId as MultiShiftId5, MultiShifts_5.MultiShiftCode as MultiShiftCode6,  \r\n" +
             "                      MultiShifts_5.MultiShiftId as MultiShiftId6, MultiShifts_6.MultiShiftCode as MultiShiftCode7, MultiShifts_6.MultiShiftId as MultiShiftId7, MultiShifts_7.MultiShiftCode as MultiShiftCode8, MultiShifts_7.MultiShiftId as MultiShiftId8, MultiShifts_8.MultiShiftCode as MultiShiftCode9,   \r\n" +
             "                      MultiShifts_8.MultiShiftId as MultiShiftId9, Departments.DepartmentSName,Departments.RecordStatus FROM\r\n" +
             "(((((((((MultiShiftDepartmentShift INNER JOIN\r\n                      MultiShifts ON MultiShiftDepartmentShift.MultiShiftId1 = MultiShifts.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_1 ON MultiShiftDepartmentShift.MultiShiftId2 = MultiShifts_1.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_2 ON MultiShiftDepartmentShift.MultiShiftId3 = MultiShifts_2.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_3 ON MultiShiftDepartmentShift.MultiShiftId4 = MultiShifts_3.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_4 ON MultiShiftDepartmentShift.MultiShiftId5 = MultiShifts_4.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_5 ON MultiShiftDepartmentShift.MultiShiftId6 = MultiShifts_5.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_6 ON MultiShiftDepartmentShift.MultiShiftId7 = MultiShifts_6.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_7 ON MultiShiftDepartmentShift.MultiShiftId8 = MultiShifts_7.MultiShiftId) INNER JOIN\r\n                      MultiShifts AS MultiShifts_8 ON MultiShiftDepartmentShift.MultiShiftId9 = MultiShifts_8.MultiShiftId) INNER JOIN\r\n                      Departments ON MultiShiftDepartmentShift.DepartmentId = Departments.DepartmentId where  Departments.RecordStatus=1";
        /// <summary>
        /// Employee shift assignments with the shift's schedule type and flexi settings, employee,
        /// category, company, department and location details, for active employees. A missing
        /// shift, category, company, department or location row drops the assignment.
        /// </summary>
        public static string vw_EmployeeShift = "SELECT EmployeeShift.EmployeeShiftId, Shifts.ShiftId, Shifts.ShiftCode, Shifts.ShiftScheduleType, Shifts.IsFlexiShiftEndNextDay, Shifts.FlexiShiftNextDayEndTime, EmployeeShift.Shiftdate, EmployeeShift.ToDate, Employees.EmployeeName, \r\n" +
            "Employees.EmployeeCode, Employees.EmployeeId, Employees.Gender, Employees.Designation, Employees.Status, Employees.EmployementType, Employees.Location,LocationCode, \r\n" +
            "Categories.CategoryId, Categories.CategorySName, Companies.CompanyId, Companies.CompanySName,    \r\n" +
            "Employees.DepartmentId, Departments.DepartmentSName,EmployeeShift.LastModifiedDate,EmployeeShift.IsApproved FROM ((((\r\n" +
            "(EmployeeShift INNER JOIN Employees ON EmployeeShift.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
            "Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN \r\n" +
            "Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN \r\n" +
            "Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN \r\n" +
            "Shifts ON EmployeeShift.ShiftId = Shifts.ShiftId) INNER JOIN \r\n" +
            "Locations ON Employees.Location = Locations.LocationId where  Employees.RecordStatus=1";
        /// <summary>
        /// Units produced per employee per day, with company and department names. Company and
        /// department are joined through the production row's own CompanyId and DepartmentId, not
        /// through the ones stored on Employees.
        /// </summary>
        public static string vw_DayWiseProductionUnit = "SELECT Proll_DayWiseProductionUnit.DayWiseProductionUnitId, Proll_DayWiseProductionUnit.EmployeeId, Proll_DayWiseProductionUnit.AttendanceDate, Proll_DayWiseProductionUnit.ProducedUnit, \r\n" +
                                      "                      Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanyId, Companies.CompanySName,    \r\n" +
                                      "                      Departments.DepartmentId, Departments.DepartmentSName,Status FROM ((Proll_DayWiseProductionUnit INNER JOIN Employees ON \r\n" +
                                      "                      Proll_DayWiseProductionUnit.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON  \r\n" +
                                      "                      Proll_DayWiseProductionUnit.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Proll_DayWiseProductionUnit.DepartmentId = Departments.DepartmentId";
        /// <summary>
        /// Department worked per employee per day, with IsOverride, for active employees. The
        /// department comes from the day record, not from Employees.
        /// </summary>
        public static string vw_EmployeeDayWiseDepartmentWorked = "SELECT Proll_EmpDeptWorkedDayWise.EmpDeptWorkedDayWiseId, Proll_EmpDeptWorkedDayWise.EmployeeId, Proll_EmpDeptWorkedDayWise.DepartmentId, Proll_EmpDeptWorkedDayWise.AttendanceDate, Proll_EmpDeptWorkedDayWise.IsOverride,   \r\n" +
             "                      Departments.DepartmentSName, Employees.EmployeeName, Employees.EmployeeCode FROM (Proll_EmpDeptWorkedDayWise INNER JOIN Departments ON  \r\n" +
             "                      Proll_EmpDeptWorkedDayWise.DepartmentId = Departments.DepartmentId) INNER JOIN Employees ON Proll_EmpDeptWorkedDayWise.EmployeeId = Employees.EmployeeId  where Employees.RecordStatus=1";
        /// <summary>
        /// Every EmployeeShift column plus the shift code; an assignment with no matching shift is
        /// dropped.
        /// </summary>
        public static string vw_EmployeeShiftWithShiftCode = "SELECT EmployeeShift.*, Shifts.ShiftCode FROM EmployeeShift INNER JOIN \r\n Shifts ON EmployeeShift.ShiftId = Shifts.ShiftId";
        /// <summary>
        /// Per-employee multi-shift assignments with nine slots, built like
        /// vw_DepartmentMultiShift. Each of the nine MultiShifts joins is inner, so every slot must
        /// reference an existing multi-shift or the assignment is dropped. Employee, company,
        /// department and category ids come along, and only active employees are kept. EmployeeId
        /// is returned from the assignment under an alias and again from Employees.
        /// </summary>
        public static string vw_MultiShiftEmployeeShift = "SELECT MultiShiftEmployeeShiftId,MultiShiftEmployeeShift.EmployeeId as EmployeeId,MultiShiftEmployeeShiftId,Shiftdate,ToDate, MultiShifts.MultiShiftCode AS MultiShiftCode1, MultiShifts.MultiShiftId as MultiShiftId1,\r\n" +
            " MultiShifts_1.MultiShiftCode AS MultiShiftCode2, MultiShifts_1.MultiShiftId as MultiShiftId2, MultiShifts_2.MultiShiftCode AS MultiShiftCode3, MultiShifts_2.MultiShiftId as MultiShiftId3, MultiShifts_3.MultiShiftCode AS MultiShiftCode4, MultiShifts_3.MultiShiftId as MultiShiftId4, MultiShifts_4.MultiShiftCode AS MultiShiftCode5, MultiShifts_4.MultiShiftId as MultiShiftId5, MultiShifts_5.MultiShiftCode AS MultiShiftCode6, MultiShifts_5.MultiShiftId as MultiShiftId6,\r\n" +
             " MultiShifts_6.MultiShiftCode AS MultiShiftCode7, MultiShifts_6.MultiShiftId as MultiShiftId7, MultiShifts_7.MultiShiftCode AS MultiShiftCode8, MultiShifts_7.MultiShiftId as MultiShiftId8, MultiShifts_8.MultiShiftCode AS MultiShiftCode9, MultiShifts_8.MultiShiftId as MultiShiftId9, Employees.EmployeeCode, Employees.EmployeeName,Employees.EmployeeId,Employees.Designation, Employees.EmployementType, Employees.Status,Employees.RecordStatus, Companies.CompanyId,Employees.DepartmentId,Categories.CategoryId FROM\r\n" +
             "((((((((((((MultiShiftEmployeeShift INNER JOIN \r\n" +
             " MultiShifts ON MultiShiftEmployeeShift.MultiShiftId1 = MultiShifts.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_1 ON MultiShiftEmployeeShift.MultiShiftId2 = MultiShifts_1.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_2 ON MultiShiftEmployeeShift.MultiShiftId3 = MultiShifts_2.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_3 ON MultiShiftEmployeeShift.MultiShiftId4 = MultiShifts_3.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_4 ON MultiShiftEmployeeShift.MultiShiftId5 = MultiShifts_4.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_5 ON MultiShiftEmployeeShift.MultiShiftId6 = MultiShifts_5.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_6 ON MultiShiftEmployeeShift.MultiShiftId7 = MultiShifts_6.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_7 ON MultiShiftEmployeeShift.MultiShiftId8 = MultiShifts_7.MultiShiftId) INNER JOIN \r\n" +
             " MultiShifts AS MultiShifts_8 ON MultiShiftEmployeeShift.MultiShiftId9 = MultiShifts_8.MultiShiftId) INNER JOIN \r\n" +
             "Employees ON MultiShiftEmployeeShift.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
             "Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN \r\n" +
             "Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN \r\n" +
             "Categories ON Employees.CategoryId = Categories.CategoryId where  Employees.RecordStatus=1";
        /// <summary>
        /// SMS message logs with the employee name. The left join matches on EmployeeCode text
        /// rather than a key, so logs whose code matches no employee are kept with a NULL name. The
        /// selected EmployeeCode is the Employees one, so it is NULL in those rows too, whatever
        /// MessageLogs holds.
        /// </summary>
        public static string vw_MessageLogs = "SELECT MessageLogId, DownloadDate, LogDate, MessageText, MessageLogs.Status, EmployeeName,  \r\n" +
 "                      Employees.EmployeeCode,SMSLogMobileNumber \r\n FROM MessageLogs LEFT JOIN\r\n                      Employees ON MessageLogs.EmployeeCode = Employees.EmployeeCode";
        /// <summary>
        /// Leave credit history with employee and leave type names and code, cycle and year. A
        /// history row with no matching employee or leave type is dropped.
        /// </summary>
        public static string vw_EmployeeLeaveCreditHistory = "SELECT Employees.EmployeeId,EmployeeName, EmployeeCode, LeaveTypeName, LeaveTypeCode, \r\n" +
            "CreditedDate,CreditedCycle, Credited, EmployeeLeaveCreditHistoryId,LeaveAllotYear FROM (EmployeeLeaveCreditHistory INNER JOIN \r\n" +
            "Employees ON EmployeeLeaveCreditHistory.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
            "LeaveTypes ON EmployeeLeaveCreditHistory.LeaveTypeId = LeaveTypes.LeaveTypeId";

        /// <summary>
        /// Every CreditEarnedLeaveHistory column plus the employee's name and code.
        /// </summary>
        public static string vw_CreditEarnedLeaveHistory = "SELECT CreditEarnedLeaveHistory.*, Employees.EmployeeName, Employees.EmployeeCode FROM CreditEarnedLeaveHistory INNER JOIN \r\n" +
            "Employees ON CreditEarnedLeaveHistory.EmployeeId = Employees.EmployeeId";
        /// <summary>
        /// Overtime requests with four approval levels: primary manager, secondary manager, company
        /// head and department head. Employees is joined four more times, as Employees_1 to
        /// Employees_4, each by left outer join. A level whose manager id is NULL or unmatched
        /// therefore returns a NULL code without dropping the request. Each level's approved flag,
        /// remarks and last-modified time come from EmployeeOTApproved. The request's own employee
        /// is an inner join, so requests for missing employees are not listed.
        /// </summary>
        public static string vw_EmployeeOTApprovers = "SELECT Employees.EmployeeName, Employees.EmployeeCode, Employees_1.EmployeeCode AS PrimaryManager, Employees_2.EmployeeCode AS SecondaryManager,   \r\n " +
            "                      Employees_3.EmployeeCode AS CompanyHead, Employees_4.EmployeeCode AS DepartmentHead, EmployeeOTApproved.EmployeeOTApprovedId, EmployeeOTApproved.AttendanceDate,    \r\n " +
            "                      EmployeeOTApproved.EmployeeId, EmployeeOTApproved.OverTime, EmployeeOTApproved.ActualOverTime, EmployeeOTApproved.AppliedDate, EmployeeOTApproved.Remarks,    \r\n " +
            "                      EmployeeOTApproved.ManagerRemarks, EmployeeOTApproved.IsApproved, EmployeeOTApproved.ApprovedDate, EmployeeOTApproved.ApprovedBy,    \r\n " +
            "                      EmployeeOTApproved.IsPrimaryManagerApproved, EmployeeOTApproved.IsSecondaryApproved, EmployeeOTApproved.IsCompanyHeadApproved,    \r\n " +
            "                      EmployeeOTApproved.IsDepartmentHeadApproved, EmployeeOTApproved.PrimaryManagerId, EmployeeOTApproved.SecondaryManagerId, EmployeeOTApproved.CompanyHeadId,    \r\n " +
            "                      EmployeeOTApproved.DepartmentHeadId, EmployeeOTApproved.PrimaryManagerRemarks, EmployeeOTApproved.SecondaryManagerRemarks, EmployeeOTApproved.CompanyHeadRemarks,    \r\n " +
            "                      EmployeeOTApproved.DepartmentHeadRemarks, EmployeeOTApproved.PrimaryManagerLastModified, EmployeeOTApproved.SecondaryManagerLastModified,     \r\n " +
            "                      EmployeeOTApproved.CompanyHeadLastModified, EmployeeOTApproved.DepartmentHeadLastModified FROM  Employees INNER JOIN\r\n" +
            "                      EmployeeOTApproved ON Employees.EmployeeId = EmployeeOTApproved.EmployeeId LEFT OUTER JOIN\r\n " +
            "                      Employees AS Employees_3 ON EmployeeOTApproved.CompanyHeadId = Employees_3.EmployeeId LEFT OUTER JOIN\r\n " +
            "                      Employees AS Employees_4 ON EmployeeOTApproved.DepartmentHeadId = Employees_4.EmployeeId LEFT OUTER JOIN\r\n" +
            "                      Employees AS Employees_1 ON EmployeeOTApproved.PrimaryManagerId = Employees_1.EmployeeId LEFT OUTER JOIN\r\n " +
            "                      Employees AS Employees_2 ON EmployeeOTApproved.SecondaryManagerId = Employees_2.EmployeeId";

        /// <summary>
        /// Leave requests through the same four approval levels as vw_EmployeeOTApprovers, with
        /// leave type name and code. The alias numbering matches: Employees_1 primary, Employees_2
        /// secondary, Employees_3 company head, Employees_4 department head. The request's employee
        /// and leave type are inner joins.
        /// </summary>
        public static string vw_EmployeeLeaveApprovers = "SELECT       EmployeeLeaveApprovers.EmployeeLeaveApproverId, Employees.EmployeeName, Employees.EmployeeCode, EmployeeLeaveApprovers.FromDate, EmployeeLeaveApprovers.ToDate, LeaveTypes.LeaveTypeName, LeaveTypes.LeaveTypeCode,   \r\n " +
                                         "                         EmployeeLeaveApprovers.IsPrimaryManagerApproved, EmployeeLeaveApprovers.IsSecondaryApproved, EmployeeLeaveApprovers.IsCompanyHeadApproved, EmployeeLeaveApprovers.IsDepartmentHeadApproved,    \r\n " +
                                         "                         Employees_1.EmployeeCode AS PrimaryManager, Employees_2.EmployeeCode AS SecondaryManager, Employees_3.EmployeeCode AS CompanyHead, Employees_4.EmployeeCode AS DepartmentHead,    \r\n " +
                                         "                         EmployeeLeaveApprovers.PrimaryManagerRemarks, EmployeeLeaveApprovers.SecondaryManagerRemarks, EmployeeLeaveApprovers.CompanyHeadRemarks, EmployeeLeaveApprovers.DepartmentHeadRemarks,    \r\n " +
                                         "                         EmployeeLeaveApprovers.PrimaryManagerLastModified, EmployeeLeaveApprovers.SecondaryManagerLastModified, EmployeeLeaveApprovers.CompanyHeadLastModified,     \r\n " +
                                         "                         EmployeeLeaveApprovers.DepartmentHeadLastModified FROM            EmployeeLeaveApprovers INNER JOIN\r\n " +
                                         "                         Employees ON EmployeeLeaveApprovers.EmployeeId = Employees.EmployeeId INNER JOIN\r\n " +
                                         "                         LeaveTypes ON EmployeeLeaveApprovers.LeaveTypeId = LeaveTypes.LeaveTypeId LEFT OUTER JOIN\r\n " +
                                         "                         Employees AS Employees_3 ON EmployeeLeaveApprovers.CompanyHeadId = Employees_3.EmployeeId LEFT OUTER JOIN\r\n " +
                                         "                         Employees AS Employees_2 ON EmployeeLeaveApprovers.SecondaryManagerId = Employees_2.EmployeeId LEFT OUTER JOIN\r\n " +
                                         "                         Employees AS Employees_4 ON EmployeeLeaveApprovers.DepartmentHeadId = Employees_4.EmployeeId LEFT OUTER JOIN\r\n " +
                                         "                         Employees AS Employees_1 ON EmployeeLeaveApprovers.PrimaryManagerId = Employees_1.EmployeeId";
        /// <summary>
        /// Out-door requests with begin and end times and date range, through the same four
        /// left-joined approver levels and the same alias numbering.
        /// </summary>
        public static string vw_EmployeeOutDoorApprovers = "SELECT        EmployeeODApprovers.EmployeeODApproverId, Employees.EmployeeName, Employees.EmployeeCode, EmployeeODApprovers.BeginTime, EmployeeODApprovers.EndTime, EmployeeODApprovers.FromDate,    \r\n " +
                                   "                          EmployeeODApprovers.ToDate, EmployeeODApprovers.IsPrimaryManagerApproved, EmployeeODApprovers.IsSecondaryApproved, EmployeeODApprovers.IsCompanyHeadApproved,    \r\n " +
                                   "                          EmployeeODApprovers.IsDepartmentHeadApproved, Employees_1.EmployeeCode AS PrimaryManager, Employees_2.EmployeeCode AS SecondaryManager, Employees_3.EmployeeCode AS CompanyHead,    \r\n " +
                                   "                          Employees_4.EmployeeCode AS DepartmentHead, EmployeeODApprovers.PrimaryManagerRemarks, EmployeeODApprovers.SecondaryManagerRemarks, EmployeeODApprovers.CompanyHeadRemarks,    \r\n " +
                                   "                          EmployeeODApprovers.DepartmentHeadRemarks, EmployeeODApprovers.PrimaryManagerLastModified, EmployeeODApprovers.SecondaryManagerLastModified, EmployeeODApprovers.CompanyHeadLastModified,    \r\n " +
                                   "                          EmployeeODApprovers.DepartmentHeadLastModified FROM            EmployeeODApprovers INNER JOIN\r\n" +
                                   "                          Employees ON EmployeeODApprovers.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN\r\n " +
                                   "                          Employees AS Employees_3 ON EmployeeODApprovers.CompanyHeadId = Employees_3.EmployeeId LEFT OUTER JOIN\r\n " +
                                   "                          Employees AS Employees_2 ON EmployeeODApprovers.SecondaryManagerId = Employees_2.EmployeeId LEFT OUTER JOIN\r\n " +
                                   "                          Employees AS Employees_4 ON EmployeeODApprovers.DepartmentHeadId = Employees_4.EmployeeId LEFT OUTER JOIN\r\n " +
                                   "                          Employees AS Employees_1 ON EmployeeODApprovers.PrimaryManagerId = Employees_1.EmployeeId";
        /// <summary>
        /// Attendance regularisation requests with LogDateTime and Direction, through the same four
        /// approver levels. Only the requesting employee must exist.
        /// </summary>
        public static string vw_EmpAttRegularizeApprovers = "SELECT        EmpAttRegularizeApprovers.EmployeeAttRegularizeId, Employees.EmployeeName, Employees.EmployeeCode, EmpAttRegularizeApprovers.LogDateTime, EmpAttRegularizeApprovers.Direction, EmpAttRegularizeApprovers.IsPrimaryManagerApproved, EmpAttRegularizeApprovers.IsSecondaryApproved, EmpAttRegularizeApprovers.IsCompanyHeadApproved,    \r\n " +
                                      "                         EmpAttRegularizeApprovers.IsDepartmentHeadApproved, Employees_1.EmployeeCode AS PrimaryManager, Employees_2.EmployeeCode AS SecondaryManager, Employees_3.EmployeeCode AS CompanyHead,    \r\n " +
                                      "                         Employees_4.EmployeeCode AS DepartmentHead, EmpAttRegularizeApprovers.PrimaryManagerRemarks, EmpAttRegularizeApprovers.SecondaryManagerRemarks, EmpAttRegularizeApprovers.CompanyHeadRemarks,    \r\n " +
                                      "                         EmpAttRegularizeApprovers.DepartmentHeadRemarks, EmpAttRegularizeApprovers.PrimaryManagerLastModified, EmpAttRegularizeApprovers.SecondaryManagerLastModified, EmpAttRegularizeApprovers.CompanyHeadLastModified,    \r\n " +
                                      "                         EmpAttRegularizeApprovers.DepartmentHeadLastModified FROM            EmpAttRegularizeApprovers INNER JOIN\r\n " +
                                      "                         Employees ON EmpAttRegularizeApprovers.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_3 ON EmpAttRegularizeApprovers.CompanyHeadId = Employees_3.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_2 ON EmpAttRegularizeApprovers.SecondaryManagerId = Employees_2.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_4 ON EmpAttRegularizeApprovers.DepartmentHeadId = Employees_4.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_1 ON EmpAttRegularizeApprovers.PrimaryManagerId = Employees_1.EmployeeId";
        /// <summary>
        /// Expense claims with invoice number, amount and date and the expense subcategory, through
        /// the same four approver levels. The subcategory join is inner, so a claim with a missing
        /// subcategory is not listed.
        /// </summary>
        public static string vw_EmployeeExpenseClaimApprovers = "SELECT        Proll_EmployeeExpenseApprover.EmployeeExpenseApproverId, Employees.EmployeeName, Employees.EmployeeCode, Proll_EmployeeExpenseApprover.InvoiceNumber, Proll_EmployeeExpenseApprover.Amount,    \r\n " +
                                      "                         Proll_EmployeeExpenseApprover.InvoiceDate, Proll_EmployeeExpenseApprover.IsPrimaryManagerApproved, Proll_EmployeeExpenseApprover.IsSecondaryApproved,     \r\n " +
                                      "                         Proll_EmployeeExpenseApprover.IsCompanyHeadApproved, Proll_EmployeeExpenseApprover.IsDepartmentHeadApproved, Employees_1.EmployeeCode AS PrimaryManager,    \r\n " +
                                      "                         Employees_2.EmployeeCode AS SecondaryManager, Employees_3.EmployeeCode AS CompanyHead, Employees_4.EmployeeCode AS DepartmentHead, Proll_EmployeeExpenseApprover.PrimaryManagerRemarks,    \r\n " +
                                      "                         Proll_EmployeeExpenseApprover.SecondaryManagerRemarks, Proll_EmployeeExpenseApprover.CompanyHeadRemarks, Proll_EmployeeExpenseApprover.DepartmentHeadRemarks,    \r\n " +
                                      "                         Proll_EmployeeExpenseApprover.PrimaryManagerLastModified, Proll_EmployeeExpenseApprover.SecondaryManagerLastModified, Proll_EmployeeExpenseApprover.CompanyHeadLastModified,     \r\n " +
                                      "                         Proll_EmployeeExpenseApprover.DepartmentHeadLastModified, PRoll_ExpenseSubCategory.ExpenseSubCategory FROM            Proll_EmployeeExpenseApprover INNER JOIN\r\n " +
                                      "                         Employees ON Proll_EmployeeExpenseApprover.EmployeeId = Employees.EmployeeId INNER JOIN\r\n " +
                                      "                         PRoll_ExpenseSubCategory ON Proll_EmployeeExpenseApprover.ExpenseSubCategoryId = PRoll_ExpenseSubCategory.ExpenseSubCategoryId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_3 ON Proll_EmployeeExpenseApprover.CompanyHeadId = Employees_3.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_2 ON Proll_EmployeeExpenseApprover.SecondaryManagerId = Employees_2.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_4 ON Proll_EmployeeExpenseApprover.DepartmentHeadId = Employees_4.EmployeeId LEFT OUTER JOIN\r\n " +
                                      "                         Employees AS Employees_1 ON Proll_EmployeeExpenseApprover.PrimaryManagerId = Employees_1.EmployeeId";
        /// <summary>
        /// Automatic leave allotment history with employee and leave type names. The literal
        /// holding a single space only separates the two column lists.
        /// </summary>
        public static string vw_EmployeeAutoLeaveAllotmentHistory = "SELECT Employees.EmployeeId,EmployeeName, EmployeeCode, LeaveTypeName, LeaveTypeCode, " +
            " " +
            "LeaveAutoAllotYear, EmpAutoLeaveAllotHistoryId,AutoAllotedOn FROM (EmpAutoLeaveAllotHistory INNER JOIN \r\n" +
            "Employees ON EmpAutoLeaveAllotHistory.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
            "LeaveTypes ON EmpAutoLeaveAllotHistory.LeaveTypeId = LeaveTypes.LeaveTypeId";
        public static string vw_EmployeeNoPunchSMSDetails = "SELECT EmployeeId,LogDate,SMSFlag from EmployeeNoPunchSMSDetails";
        /// <summary>
        /// Leave applications with leave type, employee details and organisation names. Rows are
        /// kept only when both the leave type and the employee are active, so an application drops
        /// out of this list once its leave type is deactivated.
        /// </summary>
        public static string vw_EmployeeLeaveEntry = "SELECT EmployeeLeaveEntryId, LeaveTypes.LeaveTypeId,EmployeeLeaveEntries.AppliedDate,EmployeeLeaveEntries.BetweenDaysCount, LeaveTypeName,IsAutoDeduct,LeaveSubCategory,ApprovedDeclinedDate, LeaveTypeCode, LeaveStatus,  \r\n" +
                        "                      LeaveDuration,LeaveDate,ToDate,IsApproved,ApprovedBy,LeaveApplicationStatus,EmployeeLeaveEntries.Remarks,EmployeeLeaveEntries.LeaveAppliedBy,LastModifiedDate,ApplicableSession,Reason, Employees.EmployeeId, EmployeeName,EmployeeCodeInDevice,Employees.Gender,StringCode,NumericCode, EmployeeCode, Designation,PANNo,UIDNo, EmployementType, Status,Location,Email,CompanyFName,EmployeeLeaveEntries.Remarks,   \r\n" +
                        "                      Categories.CategoryId, CategorySName, Companies.CompanyId, CompanySName,    \r\n" +
                        "                      Employees.DepartmentId, DepartmentSName,EmployeeLeaveEntries.Remarks\r\n FROM\r\n" +
                        "                      ((((EmployeeLeaveEntries INNER JOIN \r\n                      Employees ON EmployeeLeaveEntries.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n " +
                        "                      Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n " +
                        "                      Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n                      Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN\r\n" +
                        "                      LeaveTypes ON EmployeeLeaveEntries.LeaveTypeId = LeaveTypes.LeaveTypeId where  LeaveTypes.RecordStatus=1 and Employees.RecordStatus=1";
        /// <summary>
        /// Comp-off requests with the employee's name, code, gender and email, for active
        /// employees. The inner join to AttendanceLogs on both WOP_HPDate = AttendanceDate and the
        /// employee id keeps only requests whose day has an attendance row for that employee. A day
        /// with two attendance rows lists the request twice.
        /// </summary>
        public static string vw_EmployeeCompOffRequest = "SELECT EmployeeCompOffRequestId, Employees.EmployeeId,Email,EmployeeCompOffRequest.Remarks, WOP_HPDate, EmployeeName, EmployeeCode,Employees.Gender, IsApproved, ApprovedBy, EmployeeCompOffRequest.LastModifiedBy, CompOff \r\n" +
                                     "FROM (EmployeeCompOffRequest INNER JOIN \r\n" +
                                     "Employees ON EmployeeCompOffRequest.EmployeeId = Employees.EmployeeId) INNER JOIN \r\n" +
                                     "AttendanceLogs ON (EmployeeCompOffRequest.WOP_HPDate = AttendanceLogs.AttendanceDate) AND (Employees.EmployeeId = AttendanceLogs.EmployeeId)  where  Employees.RecordStatus=1";
        /// <summary>
        /// Comp-off requests with their leave use and lapse fields and the employee's location
        /// name. Companies and Departments are joined only to require those rows; none of their
        /// columns is selected. No status condition is applied.
        /// </summary>
        public static string vw_EmployeeCompOffEarned = "SELECT Employees.EmployeeCode, Employees.EmployeeName,Employees.Gender, EmployeeCompOffRequest.EmployeeCompOffRequestId,EmployeeCompOffRequest.IsApproved,EmployeeCompOffRequest.WOP_HPDate, EmployeeCompOffRequest.IsApproved,\r\n" +
                                  "EmployeeCompOffRequest.LeaveStatus,EmployeeCompOffRequest.LeaveTakenOn,EmployeeCompOffRequest.IsLapse,EmployeeCompOffRequest.LeaveLapseOn,EmployeeCompOffRequest.Reason, Locations.LocationName FROM            \r\n" +
                                  "(((EmployeeCompOffRequest INNER JOIN   \r\n" +
                                  "Employees ON EmployeeCompOffRequest.EmployeeId = Employees.EmployeeId) INNER JOIN  \r\n" +
                                  "Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN   " +
                                  "Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN   \r\n" +
                                  "Locations ON Employees.Location = Locations.LocationId";
        /// <summary>
        /// Entity transfers with the employee's code, name, DOJ, TransferDate and UpdatedOn; the
        /// transfer needs a matching employee.
        /// </summary>
        public static string vw_EmployeeTransferHistory = "select Employeecode,Employeename,DOJ,TransferDate,UpdatedOn from EmpEntityTransfer inner join Employees on EmpEntityTransfer.EmployeeId=Employees.EmployeeId";
        /// <summary>
        /// Overtime requests with single-level approval columns, for active employees. Departments,
        /// Companies and Locations are joined without taking any column, so they only remove
        /// requests whose employee lacks one of those links.
        /// </summary>
        public static string vw_EmployeeOTApproved = "SELECT        Employees.EmployeeName, Employees.EmployeeCode, Employees.Gender, EmployeeOTApproved.AttendanceDate, EmployeeOTApproved.EmployeeId, EmployeeOTApproved.OverTime, EmployeeOTApproved.EmployeeOTApprovedId,    \r\n" +
                                                    "                         EmployeeOTApproved.ActualOverTime, EmployeeOTApproved.AppliedDate, EmployeeOTApproved.Remarks, EmployeeOTApproved.ManagerRemarks, EmployeeOTApproved.IsApproved, EmployeeOTApproved.ApprovedDate,    \r\n" +
                                                    "                         EmployeeOTApproved.ApprovedBy FROM            EmployeeOTApproved INNER JOIN    \r\n" +
                                                    "                         Employees ON EmployeeOTApproved.EmployeeId = Employees.EmployeeId INNER JOIN   \r\n" +
                                                    "                         Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN   \r\n                         " +
                                                    "                         Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN\r\n   " +
                                                    "                      Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1";
        /// <summary>
        /// Out-door and special entries with their range, times, type and approval state, plus
        /// employee, category, company and department details, for active employees. Location and
        /// Email are the values on Employees.
        /// </summary>
        public static string vw_SpecialEntry = "SELECT EmployeeSpecialEntryId, Duration, SpecialEntryDate,ToDate, BeginTime, EndTime,OutDoorType, IsApproved, ApprovedBy,ODApplicationStatus,EmployeeSpecialEntries.Remarks,EmployeeSpecialEntries.LastModifiedBy,ApplicableSession, Employees.EmployeeId, EmployeeName,Gender, EmployeeCode,StringCode,NumericCode, Designation, EmployementType,EmployeeCodeInDevice, Status,Email, Categories.CategoryId, CategorySName, Companies.CompanyId, CompanySName,Location,CompanyFName,EmployeeSpecialEntries.Remarks, Employees.DepartmentId,    \r\n" +
              "                      DepartmentSName FROM \r\n                      (((EmployeeSpecialEntries INNER JOIN\r\n                      " +
              "Employees ON EmployeeSpecialEntries.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n                      " +
              "Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n                      " +
              "Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN  \r\n                      " +
              "Departments ON  (Employees.DepartmentId = Departments.DepartmentId) where  Employees.RecordStatus=1";
        /// <summary>
        /// Training sessions with company name and coordinator. EmployeeName here is the
        /// coordinator reached through Training.CoordinatorId, and Location is unqualified.
        /// </summary>
        public static string vw_Training = "SELECT TrainingId, CourseName, CompanySName, DateSchedule, EmployeeName, Training.Status, TrainingTime, Location FROM         \r\n" +
            "(Training INNER JOIN   \r\n                      Companies ON Training.CompanyId = Companies.CompanyId) INNER JOIN   \r\n" +
            "Employees ON Training.CoordinatorId = Employees.EmployeeId";
        /// <summary>
        /// Employee training enrolments with course name; Status is qualified with EmployeeTraining
        /// because Training also has a Status column.
        /// </summary>
        public static string vw_EmployeeTraining = "SELECT EmployeeTrainingId, EmployeeName, EmployeeCode, CourseName,EmployeeTraining.Status FROM (EmployeeTraining INNER JOIN \r\n" +
            "Training ON EmployeeTraining.TrainingId = Training.TrainingId) INNER JOIN \r\n" +
            "Employees ON EmployeeTraining.EmployeeId = Employees.EmployeeId";
        /// <summary>
        /// Companies, categories and departments for the calculation, each limited to active rows.
        /// The department query omits the mail column that vw_Departments returns.
        /// </summary>
        public static string vw_AttCalculation_Companies = "Select * from Companies where RecordStatus=1";
        public static string vw_AttCalculation_Categories = "select * from Categories where RecordStatus=1";
        public static string vw_AttCalculation_Departments = "SELECT DepartmentId,DepartmentFName, DepartmentSName, Description FROM Departments  where RecordStatus=1";
        /// <summary>
        /// Active employees with what the calculation reads about them: dates, shift group,
        /// multi-shift group and roster, and their category's settings such as OTFormula, MinOT,
        /// GraceTimeForLateComing, the weekly off flags and the half-day and absent thresholds,
        /// plus company and department names. Each employee row repeats its category's settings, so
        /// a change to a category reaches every employee in it. Inner joins drop employees with no
        /// category, company or department row.
        /// </summary>
        public static string vw_AttCalculation_EmployeeDetails = "SELECT Employees.EmployeeId, EmployeeName, EmployeeCode,HolidayGroup, Gender,ShiftGroupId,MultiShiftGroupId, Designation, DOJ, DOR, DOC,\r\n" +
            "ShiftPatternAssignedOn, EmployeeCodeInDevice, EmployementType, Status,   \r\n" +
            "EmployeeDevicePassword,Employees.RecordStatus,Categories.CategoryId,ShiftRotationMasterId, CategoryName, CategorySName, OTFormula, MinOT,   \r\n" +
            "                      IsMaxOT, MaxOT, IsConsiderFirstAndLastPunch, GraceTimeForLateComing, GracetimeForEarlyGoing, IsNeglectLastInPunch, IsWeeklyOff1, WeeklyOff1Day, IsWeeklyOff2,    \r\n" +
            "                      WeeklyOff2Day, WeeklyOff2days, IsConsiderEarlyComingPunch, IsConsiderLateGoingPunch, IsDeductBreakHourFromD, IsCHalfForLessD, CHalfForLessDMins, IsCAbsentDisLessThan,     \r\n" +
            "                      CAbsentDisLessThanMins, IsDeductBreakHourFromD, CHalfForLessDMins_P, IsCAbsentDisLessThan_P, CAbsentDisLessThanMins_P, IsPrefixMarkWOAndHAbsent,     \r\n" +
            "                      IsSuffixMarkWOAndHAbsent, IsMark, AbsentType, LateDay, IsMarkHalfDay_LateBy, MarkHalfDay_LateByMins, IsMarkHalfDay_EarlyGoing, MarkHalfDay_EarlyGoing, Companies.CompanyId,CompanyFName, CompanySName,    \r\n" +
            "                      Employees.DepartmentId, DepartmentFName, DepartmentSName \r\n FROM " +
            "                      ((Employees INNER JOIN  Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n" +
            "                      Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n                      " +
            "Departments ON Employees.DepartmentId = Departments.DepartmentId where Employees.RecordStatus=1";
        /// <summary>
        /// Department shift timings per date with the shift settings the calculation needs: begin
        /// and end, breaks, grace, partial-day and half-day settings. DepartmentId and RecordStatus
        /// are unqualified and must exist in only one of the two tables.
        /// </summary>
        public static string vw_AttCalculation_DepartmentShiftDetails = "SELECT DepartmentId, ShiftDate,MarkQuarterDayTime,MarkThreeQuarterDayTime, Shifts.ShiftId,IsMarkHalfEarlyBy,MarkHalfEarlyTime,Break1PunchBeginBefore,IsThirdFourthEarlyBy,MarkhirdFourthEarlyByDayTime,Break1PunchEndAfter,MinBreak1Duration,ShiftScheduleType,IsFlexiShiftEndNextDay,FlexiShiftNextDayEndTime, ShiftName,HalfDayStartFrom,HalfDayGraceTime, ShiftCode, BeginTime, EndTime,IsMarkHalfDayTime,HalfDayDays,MarkHalfDayTime, Break1, Break2, Break1BeginTime,\r\n" +
            "Break2BeginTime, Break1EndTime, Break2EndTime, ShiftDuration, Break1Duration, Break2Duration,RecordStatus, IsPunchBeginDuration,PunchBeginDuration, IsPunchEndDuration,PunchEndDuration, IsGraceTimeApplicable, GraceTime, IsPartialDayApplicable, PartialDay,IsPartialDay2Applicable,PartialDay2,HalfDay2Days, PartialDayBeginTime, PartialDayEndTime FROM \r\n" +
            " DepartmentShifts INNER JOIN\r\n                      Shifts ON DepartmentShifts.ShiftId = Shifts.ShiftId";

        /// <summary>
        /// Roster shift timings per date with the same kind of shift settings as
        /// vw_AttCalculation_DepartmentShiftDetails, plus ShiftType and ShiftRosterShiftId. The
        /// column order differs from that query, so readers should go by name rather than position.
        /// </summary>
        public static string vw_AttCalculation_ShiftRotationMasterShiftDetails = "SELECT ShiftRotationMasterId,IsMarkHalfEarlyBy,IsThirdFourthEarlyBy,MarkhirdFourthEarlyByDayTime,MarkHalfEarlyTime,MarkQuarterDayTime,MarkThreeQuarterDayTime,Break1PunchBeginBefore,Break1PunchEndAfter,MinBreak1Duration,Break2EndTime, ShiftRosterShiftId, ShiftDate, ShiftRosterShifts.ShiftId, ShiftName, ShiftCode,ShiftScheduleType,IsFlexiShiftEndNextDay,FlexiShiftNextDayEndTime,HalfDayStartFrom,HalfDayGraceTime, BeginTime, EndTime,IsMarkHalfDayTime,HalfDayDays,MarkHalfDayTime, Break1, Break2, Break1BeginTime,\r\n" +
        "Break2BeginTime, Break1EndTime, ShiftDuration, Break1Duration, Break2Duration, ShiftType, RecordStatus, PunchBeginDuration, PunchEndDuration, IsGraceTimeApplicable, GraceTime, IsPartialDayApplicable, PartialDay,IsPartialDay2Applicable,PartialDay2,HalfDay2Days, PartialDayBeginTime, PartialDayEndTime, IsPunchBeginDuration, IsPunchEndDuration FROM \r\n" +
        "ShiftRosterShifts INNER JOIN\r\n Shifts ON ShiftRosterShifts.ShiftId = Shifts.ShiftId";
        public static string vw_AttCalculation_EmployeeLeaveEntry = "SELECT * from EmployeeLeaveEntries ";
        /// <summary>
        /// The same column set as vw_AttCalculation_EmployeeDetails, read from EmployeesAudit. The
        /// DepartmentId column is also taken from EmployeesAudit.
        /// </summary>
        public static string vw_AttCalculation_EmployeeAuditDetails = "SELECT EmployeesAudit.EmployeeId, EmployeeName, EmployeeCode,HolidayGroup, Gender,ShiftGroupId, Designation, DOJ, DOR, DOC,\r\n" +
            "ShiftPatternAssignedOn, EmployeeCodeInDevice, EmployementType, Status, EmployeeDevicePassword,EmployeesAudit.RecordStatus,Categories.CategoryId,ShiftRotationMasterId, CategoryName, CategorySName, OTFormula, MinOT,   \r\n" +
            "                      IsMaxOT, MaxOT, IsConsiderFirstAndLastPunch, GraceTimeForLateComing, GracetimeForEarlyGoing, IsNeglectLastInPunch, IsWeeklyOff1, WeeklyOff1Day, IsWeeklyOff2,    \r\n" +
            "                      WeeklyOff2Day, WeeklyOff2days, IsConsiderEarlyComingPunch, IsConsiderLateGoingPunch, IsDeductBreakHourFromD, IsCHalfForLessD, CHalfForLessDMins, IsCAbsentDisLessThan,     \r\n" +
            "                      CAbsentDisLessThanMins, IsDeductBreakHourFromD, CHalfForLessDMins_P, IsCAbsentDisLessThan_P, CAbsentDisLessThanMins_P, IsPrefixMarkWOAndHAbsent,     \r\n" +
            "                      IsSuffixMarkWOAndHAbsent, IsMark, AbsentType, LateDay, IsMarkHalfDay_LateBy, MarkHalfDay_LateByMins, IsMarkHalfDay_EarlyGoing, MarkHalfDay_EarlyGoing, Companies.CompanyId,CompanyFName, CompanySName,    \r\n" +
            "                      EmployeesAudit.DepartmentId, DepartmentFName, DepartmentSName \r\n FROM " +
            "                      ((EmployeesAudit INNER JOIN  Categories ON EmployeesAudit.CategoryId = Categories.CategoryId) INNER JOIN\r\n" +
            "                      Companies ON EmployeesAudit.CompanyId = Companies.CompanyId) INNER JOIN\r\n                      " +
            "Departments ON EmployeesAudit.DepartmentId = Departments.DepartmentId where EmployeesAudit.RecordStatus=1";

        /// <summary>
        /// Punches mapped to employees for the calculation. DeviceLogs.UserId is matched to
        /// Employees.EmployeeCodeInDevice, so the result carries EmployeeId instead of the device
        /// code. A punch whose code matches no employee is dropped, one whose code two employees
        /// share is returned for both, and no RecordStatus condition is applied. Remarks is
        /// qualified because Employees also has a Remarks column.
        /// </summary>
        public static string vw_AttCalculation_DeviceLogsDetails = "SELECT EmployeeId, LogDate, DeviceLogs.DeviceId, Duration,  DeviceLogs.Remarks, AttDirection, StatusCode, WorkCode, DeviceSName FROM(\r\n" +
            "  DeviceLogs INNER JOIN Employees ON DeviceLogs.UserId = Employees.EmployeeCodeInDevice) INNER JOIN Devices ON DeviceLogs.DeviceId = Devices.DeviceId";
        /// <summary>
        /// Device attributes the calculation uses, including CategoryIds and DeviceDirection, for
        /// every device.
        /// </summary>
        public static string vw_AttCalculation_DeviceDetails = "SELECT DeviceId, DeviceFName, DeviceSName, CategoryIds,DeviceDirection, SerialNumber, ConnectionType, DeviceType, DeviceLocation FROM Devices";
        /// <summary>
        /// Active holidays with type, company, holiday group and the two comp-off flags.
        /// </summary>
        public static string vw_AttCalculation_HolidayDetails = "SELECT HolidayId, HolidayName,HolidayType,IsRestrictCompOffGrant, CompanyId,HolidayGroupId, HolidayDate,IsConsiderForCompOff FROM Holidays where RecordStatus=1";
        /// <summary>
        /// Active leave types reduced to id, name and code.
        /// </summary>
        public static string vw_AttCalculation_LeaveTypeDetails = "SELECT LeaveTypes.LeaveTypeId, LeaveTypes.LeaveTypeName, LeaveTypes.LeaveTypeCode FROM LeaveTypes where RecordStatus=1";
        public static string vw_AttCalculation_MasterSettingsDetails = "SELECT * FROM MasterSettings";
        /// <summary>
        /// Active shifts with id above 4, the same set as vw_Shift.
        /// </summary>
        public static string vw_AttCalculation_ShiftDetails = "Select * from Shifts where  ShiftId>4 and   RecordStatus=1";
        public static string vw_AttCalculation_ShiftGroup = "Select * from ShiftGroups";
        /// <summary>
        /// Active shifts with id above 4 whose ShiftScheduleType is the text 'Flexible';
        /// LI_FlexibleShift is the list form of the same set.
        /// </summary>
        public static string vw_AttCalculation_FlexibleShiftDetails = "Select * from Shifts where  ShiftId>4 and ShiftScheduleType='Flexible' and  RecordStatus=1";
        public static string vw_AttCalculation_EmployeeLeaveEntriesDetails = "select * from  EmployeeLeaveEntries";
        /// <summary>
        /// Employee shift assignments with every shift setting the calculation reads. An assignment
        /// whose shift is missing is dropped, and no employee status condition is applied.
        /// </summary>
        public static string vw_AttCalculation_EmployeeShift = "SELECT EmployeeId, Shiftdate,ToDate,IsMarkHalfEarlyBy,MarkHalfEarlyTime,Break1PunchBeginBefore,Break1PunchEndAfter,MinBreak1Duration,  Shifts.ShiftId,IsMarkHalfDayTime,HalfDayStartFrom,ShiftScheduleType,IsFlexiShiftEndNextDay,FlexiShiftNextDayEndTime,HalfDayGraceTime,MarkHalfDayTime,HalfDayDays, ShiftName, ShiftCode, BeginTime, EndTime, Break1, Break2, Break1BeginTime,\r\n" +
            "Break2BeginTime, Break1EndTime, Break2EndTime, ShiftDuration, Break1Duration, Break2Duration, RecordStatus, IsPunchBeginDuration,PunchBeginDuration, IsPunchEndDuration,PunchEndDuration, IsGraceTimeApplicable, GraceTime, IsPartialDayApplicable, PartialDay,IsPartialDay2Applicable,PartialDay2,HalfDay2Days, PartialDayBeginTime, PartialDayEndTime FROM EmployeeShift \r\n" +
            "INNER JOIN Shifts ON EmployeeShift.ShiftId = Shifts.ShiftId";
        public static string vw_AttCalculation_EmployeeSpecialEntries = "SELECT * FROM EmployeeSpecialEntries";
        /// <summary>
        /// Full attendance row: each AttendanceLogs row with employee, category, company,
        /// department, in-device, out-device, shift, zone and location details. Devices is joined
        /// twice, as Devices for InDeviceId and Devices_1 for OutDeviceId, with the columns renamed
        /// InDevice... and OutDevice.... Every join is inner, so a row disappears if either device
        /// id, the shift, the company's zone or the employee's location has no match. LocationCode
        /// is aliased as Location, while the bare Location near the end still reads
        /// Employees.Location.
        /// </summary>
        public static string vw_AttCalculation_AttendanceLogs = "SELECT AttendanceLogId, AttendanceDate,Employees.EmployeeId,EmployeeName,Employees.FatherName,CompanyAddress,BankAccountNumber,ESINo,PFNo,PANNo,Employees.Email as Email,SalaryStructureId, EmployeeCode,StringCode,ReportTo,NumericCode,Designation,EmployementType,LocationCode as Location,Grade,Team,UIDNo,InTimeDateTime,OutTimeDateTime,PANNo,UANNo,VoterIdNo,CategorySName,CategoryName,TotalDurationFormula,TotalDuration,ActualHourInTime,ActualHourOutTime,ActualHourWorked, InTime, OutTime,AttendanceLogs.ShiftDuration,IsPartialDay, Duration, LateBy, EarlyBy, IsOnLeave,IsOnCompOff,IsOnRestrictedHoliday,LeaveTypeId, LeaveType, LeaveDuration, LeaveRemarks,LeaveStatus, IsonSpecialOff,IsOnRestrictedHoliday, SpecialOffType, SpecialOffRemark, WeeklyOff, Holiday,CompOff, PunchRecords,ReportPunchRecords,CompOff, PunchDirections,PunchDevicesName,Present, Absent,DailyLateLOP,DailyEarlyLOP, AttendanceLogs.Status as AttStatus, StatusCode,DetailedStatusCode,DetailedStatus, P1Status, P2Status, P3Status, OverTime, OverTimeE, MissedOutPunch, MissedInPunch,LateByAdjustment,LateComEarlygoingAdjustment,OverTime1,LeaveTypeId2,LeaveStatus2,OverTime2,OverTime3,TotalDurationInHHMM,DeductedBreakDuration,LateGoingInHHMM,EarlyComingInHHMM,EarlyByAdjustment, AttendanceLogs.Remarks as AttRemarks,SMSFlag, Companies.CompanyId,CompanyFName, CompanySName, Employees.DepartmentId, DepartmentSName, Categories.CategoryId, CategorySName,IsDeductBreakHourFromD,IsShow_WOP_HOPInPayDays, Devices.DeviceId as InDeviceId, Devices.DeviceSName as InDeviceName,Devices.DeviceLocation as InDeviceLocation, Devices_1.DeviceId as OutDeviceId, Devices_1.DeviceSName as OutDeviceName,Devices_1.DeviceLocation as OutDeviceLocation, Shifts.ShiftId,ShiftName,FlexiShiftDuration, ShiftCode,Shifts.BeginTime,Shifts.EndTime,PartialDayBeginTime,PartialDayEndTime,Break1,Break2,Break1BeginTime,Break2BeginTime,Break1EndTime,Break2EndTime, Gender, Designation, DOJ, DOR, DOC, EmployeeCodeInDevice, EmployementType, Employees.Status, DOB, Employees.RecordStatus, Location, Grade, Team,Break1InTime,Break1OutTime,BreakHourDuration,PermanentAddress,ResidentialAddress,DurationHHMM,OverTimeHHMM,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration FROM (((((((\r\n" +
            "(AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            " Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            " Devices Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId) INNER JOIN\r\n" +
            " Zones ON Companies.ZoneId = Zones.ZoneId) INNER JOIN \r\n Locations ON Employees.Location = Locations.LocationId";
        /// <summary>
        /// Same attendance data as vw_AttCalculation_AttendanceLogs, fully qualified, with
        /// Designation and EmployementType carrying names: Designations.DesignationsName and
        /// EmploymentType.EmploymentTypeName. Those two extra joins are inner, so an employee whose
        /// designation or employment type key has no row is dropped from the result.
        /// </summary>
        public static string vw_AttCalculation_AttendanceLogsCloudMailer = "SELECT AttendanceLogs.AttendanceLogId, AttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.FatherName,   \r\n " +
            "                      Companies.CompanyAddress, Employees.BankAccountNumber, Employees.ESINo, Employees.PFNo, Employees.PANNo, Employees.Email AS Email, Employees.SalaryStructureId,    \r\n " +
            "                      Employees.EmployeeCode, Employees.StringCode, Employees.ReportTo, Employees.NumericCode, Locations.LocationCode AS Location, Employees.Grade, Employees.Team,    \r\n " +
            "                      Employees.UIDNo, AttendanceLogs.InTimeDateTime, AttendanceLogs.OutTimeDateTime, Employees.PANNo, Employees.UANNo, Employees.VoterIdNo, Categories.CategorySName,    \r\n " +
            "                      Categories.CategoryName, Categories.TotalDurationFormula, AttendanceLogs.TotalDuration, AttendanceLogs.ActualHourInTime, AttendanceLogs.ActualHourOutTime,    \r\n " +
            "                      AttendanceLogs.ActualHourWorked, AttendanceLogs.InTime, AttendanceLogs.OutTime, AttendanceLogs.ShiftDuration, AttendanceLogs.IsPartialDay, AttendanceLogs.Duration,     \r\n " +
            "                      AttendanceLogs.LateBy, AttendanceLogs.EarlyBy, AttendanceLogs.IsOnLeave, AttendanceLogs.IsOnCompOff, AttendanceLogs.IsOnRestrictedHoliday, AttendanceLogs.LeaveTypeId,      \r\n " +
            "                      AttendanceLogs.LeaveType, AttendanceLogs.LeaveDuration, AttendanceLogs.LeaveRemarks, AttendanceLogs.LeaveStatus, AttendanceLogs.IsonSpecialOff, AttendanceLogs.IsOnRestrictedHoliday,\r\n " +
            "                      AttendanceLogs.SpecialOffType, AttendanceLogs.SpecialOffRemark, AttendanceLogs.WeeklyOff, AttendanceLogs.Holiday, AttendanceLogs.CompOff, AttendanceLogs.PunchRecords,     \r\n " +
            "                      AttendanceLogs.ReportPunchRecords, AttendanceLogs.CompOff, AttendanceLogs.PunchDirections, AttendanceLogs.PunchDevicesName, AttendanceLogs.Present, AttendanceLogs.Absent,     \r\n " +
            "                      AttendanceLogs.DailyLateLOP, AttendanceLogs.DailyEarlyLOP, AttendanceLogs.Status AS AttStatus, AttendanceLogs.StatusCode, AttendanceLogs.DetailedStatusCode,    \r\n " +
            "                      AttendanceLogs.DetailedStatus, AttendanceLogs.P1Status, AttendanceLogs.P2Status, AttendanceLogs.P3Status, AttendanceLogs.OverTime, AttendanceLogs.OverTimeE,    \r\n " +
            "                      AttendanceLogs.MissedOutPunch, AttendanceLogs.MissedInPunch,AttendanceLogs.LateByAdjustment,AttendanceLogs.LateComEarlygoingAdjustment,AttendanceLogs.OverTime1,AttendanceLogs.LeaveTypeId2,AttendanceLogs.LeaveStatus2,   \r\n " +
            "                      AttendanceLogs.OverTime2,AttendanceLogs.OverTime3,AttendanceLogs.TotalDurationInHHMM,AttendanceLogs.DeductedBreakDuration,AttendanceLogs.LateGoingInHHMM,AttendanceLogs.EarlyComingInHHMM,AttendanceLogs.EarlyByAdjustment,    \r\n " +
            "                      AttendanceLogs.Remarks AS AttRemarks, AttendanceLogs.SMSFlag, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, Employees.DepartmentId,     \r\n " +
            "                      Departments.DepartmentSName, Categories.CategoryId, Categories.CategorySName, Categories.IsDeductBreakHourFromD, Devices.DeviceId AS InDeviceId,     \r\n " +
            "                      Devices.DeviceSName AS InDeviceName, Devices.DeviceLocation AS InDeviceLocation, Devices_1.DeviceId AS OutDeviceId, Devices_1.DeviceSName AS OutDeviceName,    \r\n " +
            "                      Devices_1.DeviceLocation AS OutDeviceLocation, Shifts.ShiftId, Shifts.ShiftName, Shifts.FlexiShiftDuration, Shifts.ShiftCode, Shifts.BeginTime, Shifts.EndTime,     \r\n " +
            "                      Shifts.PartialDayBeginTime, Shifts.PartialDayEndTime, Shifts.Break1, Shifts.Break2, Shifts.Break1BeginTime, Shifts.Break2BeginTime, Shifts.Break1EndTime, Shifts.Break2EndTime,     \r\n " +
            "                       Employees.Gender, Employees.DOJ, Employees.DOR, Employees.DOC,  Employees.EmployeeCodeInDevice,  Employees.Status, Employees.DOB,    \r\n " +
            "                      Employees.RecordStatus, Employees.Location, Employees.Grade, Employees.Team, AttendanceLogs.Break1InTime,AttendanceLogs.Break1OutTime,AttendanceLogs.BreakHourDuration,Employees.PermanentAddress,Employees.ResidentialAddress,    \r\n " +
            "                      AttendanceLogs.DurationHHMM, AttendanceLogs.OverTimeHHMM, AttendanceLogs.P1InTime, AttendanceLogs.P1OutTime, AttendanceLogs.P1Duration, AttendanceLogs.P2InTime,     \r\n " +
            "	                  AttendanceLogs.P2OutTime, AttendanceLogs.P2Duration,        Designations.DesignationsName as Designation                , EmploymentType.EmploymentTypeName as EmployementType \r\nFROM\r\n                      " +
            "((((((((((AttendanceLogs INNER JOIN   Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n  " +
            "                     Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n  " +
            "                     Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n  " +
            "                    Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN\r\n  " +
            "                     Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n  " +
            "                    Devices AS Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN\r\n  " +
            "                    Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId) INNER JOIN \r\n Zones ON Companies.ZoneId = Zones.ZoneId) INNER JOIN\r\n" +
            "                     Locations ON Employees.Location = Locations.LocationId) INNER JOIN " +
            "\r\n " +
            "Designations ON Employees.Designation = Designations.DesignationId) INNER JOIN\r\n  " +
            "EmploymentType ON Employees.EmployementType = EmploymentType.EmploymentTypeId ";

        public static string vw_DeviceLogsResign = "select * from DeviceLogs";

        /// <summary>
        /// Attendance rows in which each ComplinFree and Complin column is renamed to its standard
        /// name (InTime, OutTime, Duration, EarlyBy, PunchRecords, AttStatus, StatusCode, the
        /// OverTime columns and the HHMM columns). A reader written against
        /// vw_AttCalculation_AttendanceLogs names therefore gets these values without change.
        /// LateBy is not renamed and still reads AttendanceLogs.LateBy. The nine inner joins are
        /// the same.
        /// </summary>
        public static string vw_AttCalculation_ComplsFreeAttendanceLogs = "SELECT AttendanceLogId, AttendanceDate,Employees.EmployeeId,EmployeeName,Employees.FatherName,CompanyAddress,BankAccountNumber,ESINo,PFNo,PANNo,Employees.Email as Email,SalaryStructureId, EmployeeCode,StringCode,ReportTo,NumericCode,Designation,EmployementType,LocationCode as Location,Grade,Team,UIDNo,PANNo,UANNo,VoterIdNo,CategorySName,CategoryName,TotalDurationFormula,TotalDuration,ActualHourInTime,ActualHourOutTime,ActualHourWorked,AttendanceLogs.ShiftDuration,IsPartialDay, IsOnLeave,IsOnCompOff,IsOnRestrictedHoliday,LeaveTypeId,CompOff, LeaveType, LeaveDuration,LeaveRemarks,Present, Absent,DailyLateLOP,DailyEarlyLOP,LeaveStatus, IsonSpecialOff, P1Status, P2Status, OverTimeE,LeaveTypeId2,LeaveStatus2,DeductedBreakDuration, MissedOutPunch, MissedInPunch,LateByAdjustment,LateComEarlygoingAdjustment, P3Status,IsOnRestrictedHoliday,EarlyByAdjustment, AttendanceLogs.Remarks as AttRemarks,SMSFlag, Companies.CompanyId,CompanyFName, CompanySName, Employees.DepartmentId, DepartmentSName, Categories.CategoryId, CategorySName,IsDeductBreakHourFromD, Devices.DeviceId as InDeviceId, Devices.DeviceSName as InDeviceName,Devices.DeviceLocation as InDeviceLocation, Devices_1.DeviceId as OutDeviceId, Devices_1.DeviceSName as OutDeviceName,Devices_1.DeviceLocation as OutDeviceLocation, Shifts.ShiftId,ShiftName,FlexiShiftDuration, ShiftCode,Shifts.BeginTime,Shifts.EndTime,PartialDayBeginTime,PartialDayEndTime,Break1,Break2,Break1BeginTime,Break2BeginTime,Break1EndTime,Break2EndTime, Gender, Designation, DOJ, DOR, DOC, EmployeeCodeInDevice, EmployementType, Employees.Status, DOB, Employees.RecordStatus, Location, Grade, Team,Break1InTime,Break1OutTime,BreakHourDuration,PermanentAddress,ResidentialAddress, SpecialOffType, SpecialOffRemark, WeeklyOff, Holiday,CompOff,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration,InTimeDateTime,OutTimeDateTime,ComplinFreeInTime as InTime, ComplinFreeOutTime as OutTime, ComplinFreeDuration as Duration, LateBy, ComplinFreeEarlyBy as EarlyBy,ComplinFreePunchRecords as PunchRecords,ComplinReportPunchRecords as ReportPunchRecords, PunchDirections,PunchDevicesName, ComplinFreeStatus as AttStatus, ComplinFreeStatusCode as StatusCode,ComplinFreeDetailedStatusCode as DetailedStatusCode,ComplinFreeDetailedStatus as DetailedStatus, ComplinFreeOverTime as OverTime,ComplinFreeOverTime1 as OverTime1,ComplinFreeOverTime2 as OverTime2,ComplinFreeOverTime3 as OverTime3,ComplinFreeTotalDurationInHHMM as TotalDurationInHHMM,ComplinLateGoingInHHMM as LateGoingInHHMM,ComplinEarlyComingInHHMM as EarlyComingInHHMM,ComplinFreeDurationHHMM as DurationHHMM,ComplinFreeOverTimeHHMM as OverTimeHHMM FROM (((((((\r\n" +
            "(AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            " Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            " Devices Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId) INNER JOIN\r\n" +
            " Zones ON Companies.ZoneId = Zones.ZoneId) INNER JOIN \r\n Locations ON Employees.Location = Locations.LocationId";

        /// <summary>
        /// Same text as vw_AttCalculation_AttendanceLogs, except that the first Designation,
        /// EmployementType, Grade and Team are cast to varchar(50), so they come back as text of at
        /// most 50 characters. The uncast copies of those columns later in the list keep the stored
        /// type.
        /// </summary>
        public static string vw_AttCalculation_AttendanceLogs_SQL = "SELECT AttendanceLogId, AttendanceDate,Employees.EmployeeId,EmployeeName,Employees.FatherName,CompanyAddress,BankAccountNumber,ESINo,PFNo,PANNo,Employees.Email as Email,SalaryStructureId, EmployeeCode,StringCode,ReportTo,NumericCode,cast(Designation as varchar(50)) as Designation,cast(EmployementType as varchar(50)) as EmployementType,LocationCode as Location,cast(Grade as varchar(50)) as Grade,cast(Team as varchar(50)) as Team,UIDNo,InTimeDateTime,OutTimeDateTime,PANNo,UANNo,VoterIdNo,CategorySName,CategoryName,TotalDurationFormula,TotalDuration,ActualHourInTime,ActualHourOutTime,ActualHourWorked, InTime, OutTime,AttendanceLogs.ShiftDuration,IsPartialDay, Duration, LateBy, EarlyBy, IsOnLeave,IsOnCompOff,IsOnRestrictedHoliday,LeaveTypeId, LeaveType, LeaveDuration, LeaveRemarks,LeaveStatus, IsonSpecialOff,IsOnRestrictedHoliday, SpecialOffType, SpecialOffRemark, WeeklyOff, Holiday,CompOff, PunchRecords,ReportPunchRecords,CompOff, PunchDirections,PunchDevicesName,Present, Absent,DailyLateLOP,DailyEarlyLOP, AttendanceLogs.Status as AttStatus, StatusCode,DetailedStatusCode,DetailedStatus, P1Status, P2Status, P3Status, OverTime, OverTimeE, MissedOutPunch, MissedInPunch,LateByAdjustment,LateComEarlygoingAdjustment,OverTime1,LeaveTypeId2,LeaveStatus2,OverTime2,OverTime3,TotalDurationInHHMM,DeductedBreakDuration,LateGoingInHHMM,EarlyComingInHHMM,EarlyByAdjustment, AttendanceLogs.Remarks as AttRemarks,SMSFlag, Companies.CompanyId,CompanyFName, CompanySName, Employees.DepartmentId, DepartmentSName, Categories.CategoryId, CategorySName,IsDeductBreakHourFromD, Devices.DeviceId as InDeviceId, Devices.DeviceSName as InDeviceName,Devices.DeviceLocation as InDeviceLocation, Devices_1.DeviceId as OutDeviceId, Devices_1.DeviceSName as OutDeviceName,Devices_1.DeviceLocation as OutDeviceLocation, Shifts.ShiftId,ShiftName,FlexiShiftDuration, ShiftCode,Shifts.BeginTime,Shifts.EndTime,PartialDayBeginTime,PartialDayEndTime,Break1,Break2,Break1BeginTime,Break2BeginTime,Break1EndTime,Break2EndTime, Gender, Designation, DOJ, DOR, DOC, EmployeeCodeInDevice, EmployementType, Employees.Status, DOB, Employees.RecordStatus, Location, Grade, Team,Break1InTime,Break1OutTime,BreakHourDuration,PermanentAddress,ResidentialAddress,DurationHHMM,OverTimeHHMM,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration FROM (((((((\r\n" +
            "(AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            " Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            " Devices Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId) INNER JOIN\r\n" +
            " Zones ON Companies.ZoneId = Zones.ZoneId) INNER JOIN \r\n Locations ON Employees.Location = Locations.LocationId";

        /// <summary>
        /// Attendance rows with zone and branch codes. The zone is found through Employees.ZoneId
        /// and the branch through that zone's BranchId. The nested join is inner, so an employee
        /// with no zone, or a zone with no branch, drops the row. There is no Locations join, and
        /// Location is Employees.Location.
        /// </summary>
        public static string vw_AttCalculation_AttendanceLogsWithBranchZone = "SELECT AttendanceLogs.AttendanceLogId, AttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.FatherName, Companies.CompanyAddress, Employees.BankAccountNumber, Employees.ESINo, Employees.PFNo, Employees.PANNo, Employees.Email AS Email, \r\n" +
            "                      Employees.SalaryStructureId, Employees.EmployeeCode, Employees.StringCode, Employees.ReportTo, Employees.NumericCode, Employees.Designation,     \r\n" +
            "                      Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.UIDNo, AttendanceLogs.InTimeDateTime, AttendanceLogs.OutTimeDateTime,     \r\n" +
            "                      Employees.PANNo, Employees.UANNo, Employees.VoterIdNo, Categories.CategorySName, Categories.TotalDurationFormula, AttendanceLogs.TotalDuration, AttendanceLogs.InTime,     \r\n" +
            "                      AttendanceLogs.OutTime, AttendanceLogs.ShiftDuration, AttendanceLogs.IsPartialDay, AttendanceLogs.Duration, AttendanceLogs.LateBy, AttendanceLogs.EarlyBy,     \r\n" +
            "                      AttendanceLogs.IsOnLeave, AttendanceLogs.IsOnCompOff, AttendanceLogs.IsOnRestrictedHoliday, AttendanceLogs.LeaveTypeId, AttendanceLogs.LeaveType,    \r\n" +
            "                      AttendanceLogs.LeaveDuration, AttendanceLogs.LeaveRemarks, AttendanceLogs.LeaveStatus, AttendanceLogs.IsonSpecialOff, AttendanceLogs.IsOnRestrictedHoliday,    \r\n" +
            "                      AttendanceLogs.SpecialOffType, AttendanceLogs.SpecialOffRemark, AttendanceLogs.WeeklyOff, AttendanceLogs.Holiday, AttendanceLogs.CompOff, AttendanceLogs.PunchRecords,    \r\n" +
            "                      AttendanceLogs.ReportPunchRecords, AttendanceLogs.CompOff, AttendanceLogs.PunchDirections, AttendanceLogs.PunchDevicesName, AttendanceLogs.Present,     \r\n" +
            "                      AttendanceLogs.Absent, AttendanceLogs.DailyLateLOP, AttendanceLogs.DailyEarlyLOP, AttendanceLogs.Status AS AttStatus, AttendanceLogs.StatusCode,     \r\n" +
            "                      AttendanceLogs.DetailedStatusCode, AttendanceLogs.DetailedStatus, AttendanceLogs.P1Status, AttendanceLogs.P2Status, AttendanceLogs.P3Status, AttendanceLogs.OverTime,     \r\n" +
            "                      AttendanceLogs.OverTimeE, AttendanceLogs.MissedOutPunch, AttendanceLogs.MissedInPunch, AttendanceLogs.LateByAdjustment, AttendanceLogs.LateComEarlygoingAdjustment,     \r\n" +
            "                      AttendanceLogs.OverTime1, AttendanceLogs.OverTime2,AttendanceLogs.OverTime3, AttendanceLogs.TotalDurationInHHMM, AttendanceLogs.DeductedBreakDuration, AttendanceLogs.LateGoingInHHMM,    \r\n" +
            "                      AttendanceLogs.EarlyComingInHHMM, AttendanceLogs.EarlyByAdjustment, AttendanceLogs.Remarks AS AttRemarks, AttendanceLogs.SMSFlag, Companies.CompanyId, Companies.CompanyFName,      \r\n" +
            "                      Companies.CompanySName, Employees.DepartmentId, Departments.DepartmentSName, Categories.CategoryId, Categories.CategorySName, Categories.IsDeductBreakHourFromD,    \r\n" +
            "                      Devices.DeviceId AS InDeviceId, Devices.DeviceSName AS InDeviceName, Devices.DeviceLocation AS InDeviceLocation, Devices_1.DeviceId AS OutDeviceId,     \r\n" +
            "                      Devices_1.DeviceSName AS OutDeviceName, Devices_1.DeviceLocation AS OutDeviceLocation, Shifts.ShiftId, Shifts.ShiftName, Shifts.FlexiShiftDuration,    \r\n" +
            "                      Shifts.ShiftCode, Shifts.BeginTime, Shifts.EndTime, Shifts.PartialDayBeginTime, Shifts.PartialDayEndTime, Shifts.Break1, Shifts.Break2,    \r\n" +
            "                      Shifts.Break1BeginTime, Shifts.Break2BeginTime, Shifts.Break1EndTime, Shifts.Break2EndTime, Employees.Gender, Employees.Designation,    \r\n" +
            "                      Employees.DOJ, Employees.DOR, Employees.DOC,       Employees.EmployeeCodeInDevice,   \r\n" +
            "                      Employees.EmployementType, Employees.Status, Employees.DOB, Employees.RecordStatus, Employees.Location, Employees.Grade, Employees.Team,Zones.ZoneId,Zones.ZoneCode,Branch.BranchId,Branch.BranchCode\r\n" +
            "FROM (((((((AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            "                      Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n" +
            "                      Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            "                      Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN\r\n" +
            "                      Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "                      Devices AS Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN\r\n" +
            "                      Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId) INNER JOIN (Zones INNER JOIN Branch ON Zones.BranchId = Branch.BranchId) on Employees.ZoneId = Zones.ZoneId";

        /// <summary>
        /// Same columns as vw_AttCalculation_AttendanceLogsWithBranchZone, but the branch side
        /// drives the match. Branch joins Zones through Branch.ZoneId, and the pair is matched to
        /// the employee by Employees.BranchId = Zones.BranchId. If several branch and zone pairs
        /// share that BranchId, each one gives its own copy of the attendance row.
        /// </summary>
        public static string vw_AttCalculation_AttendanceLogsWithZoneBranch = "SELECT AttendanceLogs.AttendanceLogId, AttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.FatherName, Companies.CompanyAddress, Employees.BankAccountNumber, Employees.ESINo, Employees.PFNo, Employees.PANNo, Employees.Email AS Email, \r\n" +
"                      Employees.SalaryStructureId, Employees.EmployeeCode, Employees.StringCode, Employees.ReportTo, Employees.NumericCode, Employees.Designation,     \r\n" +
"                      Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.UIDNo, AttendanceLogs.InTimeDateTime, AttendanceLogs.OutTimeDateTime,     \r\n" +
"                      Employees.PANNo, Employees.UANNo, Employees.VoterIdNo, Categories.CategorySName, Categories.TotalDurationFormula, AttendanceLogs.TotalDuration, AttendanceLogs.InTime,     \r\n" +
"                      AttendanceLogs.OutTime, AttendanceLogs.ShiftDuration, AttendanceLogs.IsPartialDay, AttendanceLogs.Duration, AttendanceLogs.LateBy, AttendanceLogs.EarlyBy,     \r\n" +
"                      AttendanceLogs.IsOnLeave, AttendanceLogs.IsOnCompOff, AttendanceLogs.IsOnRestrictedHoliday, AttendanceLogs.LeaveTypeId, AttendanceLogs.LeaveType,    \r\n" +
"                      AttendanceLogs.LeaveDuration, AttendanceLogs.LeaveRemarks, AttendanceLogs.LeaveStatus, AttendanceLogs.IsonSpecialOff, AttendanceLogs.IsOnRestrictedHoliday,    \r\n" +
"                      AttendanceLogs.SpecialOffType, AttendanceLogs.SpecialOffRemark, AttendanceLogs.WeeklyOff, AttendanceLogs.Holiday, AttendanceLogs.CompOff, AttendanceLogs.PunchRecords,    \r\n" +
"                      AttendanceLogs.ReportPunchRecords, AttendanceLogs.CompOff, AttendanceLogs.PunchDirections, AttendanceLogs.PunchDevicesName, AttendanceLogs.Present,     \r\n" +
"                      AttendanceLogs.Absent, AttendanceLogs.DailyLateLOP, AttendanceLogs.DailyEarlyLOP, AttendanceLogs.Status AS AttStatus, AttendanceLogs.StatusCode,     \r\n" +
"                      AttendanceLogs.DetailedStatusCode, AttendanceLogs.DetailedStatus, AttendanceLogs.P1Status, AttendanceLogs.P2Status, AttendanceLogs.P3Status, AttendanceLogs.OverTime,     \r\n" +
"                      AttendanceLogs.OverTimeE, AttendanceLogs.MissedOutPunch, AttendanceLogs.MissedInPunch, AttendanceLogs.LateByAdjustment, AttendanceLogs.LateComEarlygoingAdjustment,     \r\n" +
"                      AttendanceLogs.OverTime1, AttendanceLogs.OverTime2,AttendanceLogs.OverTime3, AttendanceLogs.TotalDurationInHHMM, AttendanceLogs.DeductedBreakDuration, AttendanceLogs.LateGoingInHHMM,    \r\n" +
"                      AttendanceLogs.EarlyComingInHHMM, AttendanceLogs.EarlyByAdjustment, AttendanceLogs.Remarks AS AttRemarks, AttendanceLogs.SMSFlag, Companies.CompanyId, Companies.CompanyFName,      \r\n" +
"                      Companies.CompanySName, Employees.DepartmentId, Departments.DepartmentSName, Categories.CategoryId, Categories.CategorySName, Categories.IsDeductBreakHourFromD,    \r\n" +
"                      Devices.DeviceId AS InDeviceId, Devices.DeviceSName AS InDeviceName, Devices.DeviceLocation AS InDeviceLocation, Devices_1.DeviceId AS OutDeviceId,     \r\n" +
"                      Devices_1.DeviceSName AS OutDeviceName, Devices_1.DeviceLocation AS OutDeviceLocation, Shifts.ShiftId, Shifts.ShiftName, Shifts.FlexiShiftDuration,    \r\n" +
"                      Shifts.ShiftCode, Shifts.BeginTime, Shifts.EndTime, Shifts.PartialDayBeginTime, Shifts.PartialDayEndTime, Shifts.Break1, Shifts.Break2,    \r\n" +
"                      Shifts.Break1BeginTime, Shifts.Break2BeginTime, Shifts.Break1EndTime, Shifts.Break2EndTime, Employees.Gender, Employees.Designation,    \r\n" +
"                      Employees.DOJ, Employees.DOR, Employees.DOC,       Employees.EmployeeCodeInDevice,   \r\n" +
"                       Employees.EmployementType,   Employees.Status, Employees.DOB, Employees.RecordStatus, Employees.Location, Employees.Grade, Employees.Team,Zones.ZoneId,Zones.ZoneCode,Branch.BranchId,Branch.BranchCode\r\n FROM " +
"(((((((AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            "                      Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n" +
            "                      Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            "                      Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN\r\n" +
            "                      Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "                      Devices AS Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN\r\n" +
            "                      Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId) INNER JOIN (Branch INNER JOIN Zones ON Branch.ZoneId = Zones.ZoneId) on Employees.BranchId = Zones.BranchId";

        /// <summary>
        /// Attendance register rows: attendance with employee, category, company and department
        /// data, without device, shift, zone or location joins. A row survives here even when its
        /// device or shift ids have no match, as long as the employee and its category, company and
        /// department exist.
        /// </summary>
        public static string vw_AttCalculation_AttendanceRegister = "SELECT AttendanceLogs.AttendanceLogId, AttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Companies.CompanyAddress, Employees.BankAccountNumber, Employees.ESINo, Employees.PFNo, Employees.PANNo, Employees.Email as Email, Employees.SalaryStructureId, \r\n" +
              "                      Employees.EmployeeCode, Employees.StringCode, Employees.ReportTo, Employees.NumericCode, Employees.Designation, Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.UIDNo,     \r\n" +
              "                      Employees.PANNo, Employees.UANNo, Employees.VoterIdNo, Categories.CategorySName,  Categories.TotalDurationFormula, AttendanceLogs.TotalDuration, AttendanceLogs.InTime,     \r\n" +
              "                      AttendanceLogs.OutTime, AttendanceLogs.ShiftDuration, AttendanceLogs.IsPartialDay, AttendanceLogs.Duration, AttendanceLogs.LateBy, AttendanceLogs.EarlyBy,     \r\n" +
              "                      AttendanceLogs.IsOnLeave, AttendanceLogs.IsOnCompOff, AttendanceLogs.IsOnRestrictedHoliday, AttendanceLogs.LeaveTypeId, AttendanceLogs.LeaveType,     \r\n" +
              "                      AttendanceLogs.LeaveDuration, AttendanceLogs.LeaveRemarks, AttendanceLogs.LeaveStatus, AttendanceLogs.IsonSpecialOff, AttendanceLogs.IsOnRestrictedHoliday,     \r\n" +
              "                      AttendanceLogs.SpecialOffType, AttendanceLogs.SpecialOffRemark, AttendanceLogs.WeeklyOff, AttendanceLogs.Holiday, AttendanceLogs.CompOff, AttendanceLogs.PunchRecords,    \r\n" +
              "                      AttendanceLogs.ReportPunchRecords, AttendanceLogs.CompOff, AttendanceLogs.PunchDirections, AttendanceLogs.PunchDevicesName, AttendanceLogs.Present, AttendanceLogs.Absent,     \r\n" +
              "                      AttendanceLogs.DailyLateLOP, AttendanceLogs.DailyEarlyLOP, AttendanceLogs.Status AS AttStatus, AttendanceLogs.StatusCode, AttendanceLogs.DetailedStatusCode, AttendanceLogs.DetailedStatus,     \r\n" +
              "                      AttendanceLogs.P1Status, AttendanceLogs.P2Status, AttendanceLogs.P3Status, AttendanceLogs.OverTime, AttendanceLogs.OverTimeE, AttendanceLogs.MissedOutPunch,     \r\n" +
              "                      AttendanceLogs.MissedInPunch, AttendanceLogs.LateByAdjustment,AttendanceLogs.LateComEarlygoingAdjustment,AttendanceLogs.OverTime1,AttendanceLogs.OverTime2,OverTime3, AttendanceLogs.TotalDurationInHHMM,AttendanceLogs.DeductedBreakDuration,AttendanceLogs.LateGoingInHHMM,AttendanceLogs.EarlyComingInHHMM, AttendanceLogs.EarlyByAdjustment,     \r\n" +
              "                      AttendanceLogs.Remarks AS AttRemarks, AttendanceLogs.SMSFlag, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, Employees.DepartmentId,    \r\n" +
              "                      Departments.DepartmentSName, Categories.CategoryId, Categories.CategorySName, Categories.IsDeductBreakHourFromD, Employees.Gender, Employees.Designation, Employees.DOJ, Employees.DOR, Employees.DOC, Employees.EmployeeCodeInDevice,     \r\n" +
              "                      Employees.EmployementType, Employees.Status, Employees.DOB, Employees.RecordStatus, Employees.Location, Employees.Grade, Employees.Team\r\n" +
              "FROM  (((AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            "                      Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN\r\n" +
            "                      Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            "                      Departments ON Employees.DepartmentId = Departments.DepartmentId";

        /// <summary>
        /// Attendance grid rows with the same joins as the calculation query up to Shifts, without
        /// Zones and Locations, so Location is the raw Employees.Location key.
        /// </summary>
        public static string vw_AttendanceLogsGridDisplay = "SELECT AttendanceLogId, AttendanceDate,Employees.EmployeeId,EmployeeName,CompanyAddress,BankAccountNumber,ESINo,PFNo,PANNo,SalaryStructureId, EmployeeCode,StringCode,ReportTo,NumericCode,Designation,EmployementType,Location,Grade,Team,UIDNo,PANNo,UANNo,VoterIdNo,CategorySName,TotalDurationFormula,TotalDuration, InTime, OutTime,AttendanceLogs.ShiftDuration,IsPartialDay, Duration, LateBy, EarlyBy,Employees.Email as Email, IsOnLeave,IsOnCompOff,IsOnRestrictedHoliday,LeaveTypeId, LeaveType, LeaveDuration, LeaveRemarks,LeaveStatus, IsonSpecialOff,IsOnRestrictedHoliday, SpecialOffType, SpecialOffRemark, WeeklyOff, Holiday,CompOff, PunchRecords,ReportPunchRecords,CompOff, PunchDirections,PunchDevicesName,Present, Absent,DailyLateLOP,DailyEarlyLOP, AttendanceLogs.Status as AttStatus, StatusCode,DetailedStatusCode,DetailedStatus, P1Status, P2Status, P3Status, OverTime, OverTimeE, MissedOutPunch, MissedInPunch,LateByAdjustment,LateComEarlygoingAdjustment,OverTime1,OverTime2,OverTime3,TotalDurationInHHMM,DeductedBreakDuration,LateGoingInHHMM,EarlyComingInHHMM,EarlyByAdjustment, AttendanceLogs.Remarks as AttRemarks,SMSFlag, Companies.CompanyId,CompanyFName, CompanySName, Employees.DepartmentId, DepartmentSName, Categories.CategoryId, CategorySName,IsDeductBreakHourFromD, Devices.DeviceId as InDeviceId, Devices.DeviceSName as InDeviceName,Devices.DeviceLocation as InDeviceLocation, Devices_1.DeviceId as OutDeviceId, Devices_1.DeviceSName as OutDeviceName,Devices_1.DeviceLocation as OutDeviceLocation, Shifts.ShiftId,ShiftName,FlexiShiftDuration, ShiftCode,Shifts.BeginTime,Shifts.EndTime,PartialDayBeginTime,PartialDayEndTime,Break1,Break2,Break1BeginTime,Break2BeginTime,Break1EndTime,Break2EndTime, Gender, Designation, DOJ, DOR, DOC, EmployeeCodeInDevice, EmployementType, Employees.Status, DOB, Employees.RecordStatus, Location, Grade, Team FROM \r\n" +
        "((((((AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            " Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            " Devices Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId";

        /// <summary>
        /// Counts the rows of vw_AttendanceLogsGridDisplay. The FROM text is identical, so the same
        /// appended WHERE clause gives the same number of rows; a join added to one must be added
        /// to the other.
        /// </summary>
        public static string vw_AttendanceLogsGridDisplayCount = "SELECT Count(*) FROM \r\n" +
            "((((((AttendanceLogs INNER JOIN Employees ON AttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN\r\n" +
            " Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON AttendanceLogs.InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            " Devices Devices_1 ON AttendanceLogs.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON AttendanceLogs.ShiftId = Shifts.ShiftId";


        /// <summary>
        /// Multi-shift attendance for slot 1: each MultiShiftAttendanceLogs row with employee,
        /// company and department, the slot 1 shift's name, code and times, and the slot 1 punch
        /// results. Devices is joined for the slot's in device and as Devices_1 for its out device.
        /// All joins are inner, so a day whose slot 1 shift id or either slot 1 device id is NULL
        /// or unmatched is not returned. The leave, special-off, weekly off and holiday columns are
        /// day-level and repeat in every slot query.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs1 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId1, MultiShifts.MultiShiftName AS MultiShiftName1,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode1, MultiShifts.MultiShiftBeginTime AS MultiShift1BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift1EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift1PunchRecords, MultiShiftAttendanceLogs.MultiShiftId1InTime, Devices.DeviceId AS MultiShiftId1InDeviceId, Devices.DeviceSName AS MultiShiftId1InDeviceName, \r\n" +
            "Devices_1.DeviceId AS MultiShiftId1OutDeviceId, Devices_1.DeviceSName AS MultiShiftId1OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId1OutTime, MultiShiftAttendanceLogs.MultiShiftId1Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId1LateBy, MultiShiftAttendanceLogs.MultiShiftId1EarlyBy, MultiShiftAttendanceLogs.MultiShift1Remarks, MultiShiftAttendanceLogs.MultiShift1StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift1DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift1Status, MultiShiftAttendanceLogs.MultiShift1DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            "                      MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            "                      MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            "                      Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            "	                  MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId1 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            "	                  Devices ON MultiShiftAttendanceLogs.MultiShiftId1InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "	                  Devices AS Devices_1 ON MultiShiftAttendanceLogs.MultiShiftId1OutDeviceId = Devices_1.DeviceId";

        /// <summary>
        /// Slot 2 counterpart of vw_MultiShiftAttendanceLogs1, through MultiShiftId2 and its two
        /// device columns, with the out device aliased Devices_2. A day with no usable slot 2 shift
        /// or devices is absent here even if slot 1 is present, because each slot query is filtered
        /// by its own inner joins.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs2 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId2, MultiShifts.MultiShiftName AS MultiShiftName2,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode2, MultiShifts.MultiShiftBeginTime AS MultiShift2BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift2EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift2PunchRecords, MultiShiftAttendanceLogs.MultiShiftId2InTime, Devices.DeviceId AS MultiShiftId2InDeviceId, Devices.DeviceSName AS MultiShiftId2InDeviceName, \r\n" +
            "Devices_2.DeviceId AS MultiShiftId2OutDeviceId, Devices_2.DeviceSName AS MultiShiftId2OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId2OutTime, MultiShiftAttendanceLogs.MultiShiftId2Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId2LateBy, MultiShiftAttendanceLogs.MultiShiftId2EarlyBy, MultiShiftAttendanceLogs.MultiShift2Remarks, MultiShiftAttendanceLogs.MultiShift2StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift2DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift2Status, MultiShiftAttendanceLogs.MultiShift2DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId2 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId2InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_2 ON MultiShiftAttendanceLogs.MultiShiftId2OutDeviceId = Devices_2.DeviceId";

        /// <summary>
        /// Slot 3 counterpart, out device alias Devices_3. Output names carry the digit 3, so a
        /// reader written for slot 1 names will not find its slot columns here.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs3 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId3, MultiShifts.MultiShiftName AS MultiShiftName3,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode3, MultiShifts.MultiShiftBeginTime AS MultiShift3BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift3EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift3PunchRecords, MultiShiftAttendanceLogs.MultiShiftId3InTime, Devices.DeviceId AS MultiShiftId3InDeviceId, Devices.DeviceSName AS MultiShiftId3InDeviceName, \r\n" +
            "Devices_3.DeviceId AS MultiShiftId3OutDeviceId, Devices_3.DeviceSName AS MultiShiftId3OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId3OutTime, MultiShiftAttendanceLogs.MultiShiftId3Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId3LateBy, MultiShiftAttendanceLogs.MultiShiftId3EarlyBy, MultiShiftAttendanceLogs.MultiShift3Remarks, MultiShiftAttendanceLogs.MultiShift3StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift3DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift3Status, MultiShiftAttendanceLogs.MultiShift3DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId3 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId3InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_3 ON MultiShiftAttendanceLogs.MultiShiftId3OutDeviceId = Devices_3.DeviceId";


        /// <summary>
        /// Slot 4 counterpart, out device alias Devices_4. As in every slot query, the in device
        /// keeps the plain alias Devices while the out device alias carries the slot number.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs4 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId4, MultiShifts.MultiShiftName AS MultiShiftName4,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode4, MultiShifts.MultiShiftBeginTime AS MultiShift4BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift4EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift4PunchRecords, MultiShiftAttendanceLogs.MultiShiftId4InTime, Devices.DeviceId AS MultiShiftId4InDeviceId, Devices.DeviceSName AS MultiShiftId4InDeviceName, \r\n" +
            "Devices_4.DeviceId AS MultiShiftId4OutDeviceId, Devices_4.DeviceSName AS MultiShiftId4OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId4OutTime, MultiShiftAttendanceLogs.MultiShiftId4Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId4LateBy, MultiShiftAttendanceLogs.MultiShiftId4EarlyBy, MultiShiftAttendanceLogs.MultiShift4Remarks, MultiShiftAttendanceLogs.MultiShift4StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift4DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift4Status, MultiShiftAttendanceLogs.MultiShift4DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId4 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId4InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_4 ON MultiShiftAttendanceLogs.MultiShiftId4OutDeviceId = Devices_4.DeviceId";


        /// <summary>
        /// Slot 5 counterpart, out device alias Devices_5. A change to the shared column list or
        /// join shape has to be repeated in all nine slot queries to keep them aligned.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs5 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId5, MultiShifts.MultiShiftName AS MultiShiftName5,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode5, MultiShifts.MultiShiftBeginTime AS MultiShift5BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift5EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift5PunchRecords, MultiShiftAttendanceLogs.MultiShiftId5InTime, Devices.DeviceId AS MultiShiftId5InDeviceId, Devices.DeviceSName AS MultiShiftId5InDeviceName, \r\n" +
            "Devices_5.DeviceId AS MultiShiftId5OutDeviceId, Devices_5.DeviceSName AS MultiShiftId5OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId5OutTime, MultiShiftAttendanceLogs.MultiShiftId5Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId5LateBy, MultiShiftAttendanceLogs.MultiShiftId5EarlyBy, MultiShiftAttendanceLogs.MultiShift5Remarks, MultiShiftAttendanceLogs.MultiShift5StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift5DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift5Status, MultiShiftAttendanceLogs.MultiShift5DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId5 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId5InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_5 ON MultiShiftAttendanceLogs.MultiShiftId5OutDeviceId = Devices_5.DeviceId";


        /// <summary>
        /// Slot 6 counterpart, joined through MultiShiftId6, MultiShiftId6InDeviceId and
        /// MultiShiftId6OutDeviceId, out device alias Devices_6.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs6 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId6, MultiShifts.MultiShiftName AS MultiShiftName6,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode6, MultiShifts.MultiShiftBeginTime AS MultiShift6BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift6EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift6PunchRecords, MultiShiftAttendanceLogs.MultiShiftId6InTime, Devices.DeviceId AS MultiShiftId6InDeviceId, Devices.DeviceSName AS MultiShiftId6InDeviceName, \r\n" +
            "Devices_6.DeviceId AS MultiShiftId6OutDeviceId, Devices_6.DeviceSName AS MultiShiftId6OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId6OutTime, MultiShiftAttendanceLogs.MultiShiftId6Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId6LateBy, MultiShiftAttendanceLogs.MultiShiftId6EarlyBy, MultiShiftAttendanceLogs.MultiShift6Remarks, MultiShiftAttendanceLogs.MultiShift6StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift6DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift6Status, MultiShiftAttendanceLogs.MultiShift6DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId6 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId6InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_6 ON MultiShiftAttendanceLogs.MultiShiftId6OutDeviceId = Devices_6.DeviceId";


        /// <summary>
        /// Slot 7 counterpart, out device alias Devices_7. The day-level leave and holiday columns
        /// hold the same values as in the other slot queries for the same attendance row.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs7 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId7, MultiShifts.MultiShiftName AS MultiShiftName7,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode7, MultiShifts.MultiShiftBeginTime AS MultiShift7BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift7EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift7PunchRecords, MultiShiftAttendanceLogs.MultiShiftId7InTime, Devices.DeviceId AS MultiShiftId7InDeviceId, Devices.DeviceSName AS MultiShiftId7InDeviceName, \r\n" +
            "Devices_7.DeviceId AS MultiShiftId7OutDeviceId, Devices_7.DeviceSName AS MultiShiftId7OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId7OutTime, MultiShiftAttendanceLogs.MultiShiftId7Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId7LateBy, MultiShiftAttendanceLogs.MultiShiftId7EarlyBy, MultiShiftAttendanceLogs.MultiShift7Remarks, MultiShiftAttendanceLogs.MultiShift7StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift7DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift7Status, MultiShiftAttendanceLogs.MultiShift7DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId7 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId7InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_7 ON MultiShiftAttendanceLogs.MultiShiftId7OutDeviceId = Devices_7.DeviceId";


        /// <summary>
        /// Slot 8 counterpart, joined through MultiShiftId8, out device alias Devices_8.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs8 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId8, MultiShifts.MultiShiftName AS MultiShiftName8,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode8, MultiShifts.MultiShiftBeginTime AS MultiShift8BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift8EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift8PunchRecords, MultiShiftAttendanceLogs.MultiShiftId8InTime, Devices.DeviceId AS MultiShiftId8InDeviceId, Devices.DeviceSName AS MultiShiftId8InDeviceName, \r\n" +
            "Devices_8.DeviceId AS MultiShiftId8OutDeviceId, Devices_8.DeviceSName AS MultiShiftId8OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId8OutTime, MultiShiftAttendanceLogs.MultiShiftId8Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId8LateBy, MultiShiftAttendanceLogs.MultiShiftId8EarlyBy, MultiShiftAttendanceLogs.MultiShift8Remarks, MultiShiftAttendanceLogs.MultiShift8StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift8DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift8Status, MultiShiftAttendanceLogs.MultiShift8DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId8 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId8InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_8 ON MultiShiftAttendanceLogs.MultiShiftId8OutDeviceId = Devices_8.DeviceId";


        /// <summary>
        /// Slot 9 counterpart and the last of the nine, matching the nine MultiShiftId columns used
        /// by vw_DepartmentMultiShift and vw_MultiShiftEmployeeShift; out device alias Devices_9.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs9 = "SELECT MultiShiftAttendanceLogs.MultiShiftAttendanceLogsId, MultiShiftAttendanceLogs.AttendanceDate, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, \r\n" +
            "Employees.EmployementType, Employees.Location, Employees.Grade, Employees.Team, Employees.Gender, Companies.CompanyId, Companies.CompanyFName, Companies.CompanySName, \r\n" +
            "Departments.DepartmentId, Departments.DepartmentFName, Departments.DepartmentSName, MultiShifts.MultiShiftId AS MultiShiftId9, MultiShifts.MultiShiftName AS MultiShiftName9,\r\n" +
            " MultiShifts.MultiShiftCode AS MultiShiftCode9, MultiShifts.MultiShiftBeginTime AS MultiShift9BeginTime, MultiShifts.MultiShiftEndTime AS MultiShift9EndTime,\r\n" +
            " MultiShiftAttendanceLogs.MultiShift9PunchRecords, MultiShiftAttendanceLogs.MultiShiftId9InTime, Devices.DeviceId AS MultiShiftId9InDeviceId, Devices.DeviceSName AS MultiShiftId9InDeviceName, \r\n" +
            "Devices_9.DeviceId AS MultiShiftId9OutDeviceId, Devices_9.DeviceSName AS MultiShiftId9OutDeviceName, MultiShiftAttendanceLogs.MultiShiftId9OutTime, MultiShiftAttendanceLogs.MultiShiftId9Duration,\r\n" +
            " MultiShiftAttendanceLogs.MultiShiftId9LateBy, MultiShiftAttendanceLogs.MultiShiftId9EarlyBy, MultiShiftAttendanceLogs.MultiShift9Remarks, MultiShiftAttendanceLogs.MultiShift9StatusCode, \r\n" +
            "MultiShiftAttendanceLogs.MultiShift9DetailedStatusCode, MultiShiftAttendanceLogs.MultiShift9Status, MultiShiftAttendanceLogs.MultiShift9DetailedStatus, MultiShiftAttendanceLogs.IsOnLeave, \r\n" +
            "MultiShiftAttendanceLogs.LeaveTypeId, MultiShiftAttendanceLogs.LeaveType, MultiShiftAttendanceLogs.LeaveDuration, MultiShiftAttendanceLogs.LeaveStatus,\r\n" +
            " MultiShiftAttendanceLogs.LeaveRemarks, MultiShiftAttendanceLogs.IsonSpecialOff, MultiShiftAttendanceLogs.SpecialOffType, MultiShiftAttendanceLogs.SpecialOffRemark,\r\n" +
            " MultiShiftAttendanceLogs.SpecialOffDuration, MultiShiftAttendanceLogs.WeeklyOff, MultiShiftAttendanceLogs.Holiday, MultiShiftAttendanceLogs.PunchRecords, \r\n" +
            " MultiShiftAttendanceLogs.PunchDirections, MultiShiftAttendanceLogs.PunchDevicesName, MultiShiftAttendanceLogs.IsOnRestrictedHoliday, \r\n" +
            " MultiShiftAttendanceLogs.IsOnCompOff, MultiShiftAttendanceLogs.ReportPunchRecords FROM  (((MultiShiftAttendanceLogs INNER JOIN (Departments INNER JOIN (Companies INNER JOIN\r\n" +
            " Employees ON Companies.CompanyId = Employees.CompanyId) ON Departments.DepartmentId = Employees.DepartmentId) ON MultiShiftAttendanceLogs.EmployeeId = Employees.EmployeeId) INNER JOIN\r\n" +
            " MultiShifts ON MultiShiftAttendanceLogs.MultiShiftId9 = MultiShifts.MultiShiftId) INNER JOIN\r\n" +
            " Devices ON MultiShiftAttendanceLogs.MultiShiftId9InDeviceId = Devices.DeviceId) INNER JOIN\r\n" +
            "Devices AS Devices_9 ON MultiShiftAttendanceLogs.MultiShiftId9OutDeviceId = Devices_9.DeviceId";

        /// <summary>
        /// Every MultiShiftAttendanceLogs column with no joins, so days are returned whatever their
        /// slot shift and device ids hold.
        /// </summary>
        public static string vw_MultiShiftAttendanceLogs_AttCalculation = "SELECT * from MultiShiftAttendanceLogs";

        /// <summary>
        /// Salary head names with deduction and earning months and amounts. Both amount tables join
        /// on SalaryHeadId, so a head appears only if it has at least one deduction row and one
        /// earning row. Each pairing of a deduction row with an earning row of that head gives one
        /// result row: 3 deduction rows and 4 earning rows yield 12 rows. The earning month and
        /// amount come back as Expr1 and Expr2.
        /// </summary>
        public static string vw_PRoll_SalaryHeads = "SELECT  PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear, PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear AS Expr1, \r\n" +
                                                        "                      PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadAmount, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount AS Expr2\r\n" +
                                                        "FROM         PRoll_SalaryHeads INNER JOIN\r\n" +
                                                        "                      PRoll_EmployeeActualDeductionSalaryHeads ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId INNER JOIN\r\n" +
                                                        "                      PRoll_EmployeeActualEarningSalaryHeads ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId";

        /// <summary>
        /// Employee profile with company, department and salary structure names and the months of
        /// the employee's deduction head rows. The last join gives one row per deduction row, so an
        /// employee with several appears once for each, and one with none is left out. [Location]
        /// uses bracket quoting for the identifier. Categories is joined without selecting any
        /// column.
        /// </summary>
        public static string vw_EmployeeDetails = "SELECT Employees.EmployeeId, Employees.Gender, Employees.DOJ, Employees.DOR, Employees.DOC, Employees.DOB,\r\n " +
                                                        "Employees.PANNo, Employees.ESINo, Employees.PFNo, Employees.FatherName, Companies.CompanySName, \r\n " +
                                                        "Departments.DepartmentSName, Employees.Grade, Employees.[Location], Employees.Designation, \r\n " +
                                                        "Employees.Team, PRoll_SalaryStructure.SalaryStructureName,PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear\r\n" +
                                                        "FROM  Employees INNER JOIN\r\n                      " +
                                                        "Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN\r\n                      " +
                                                        "Categories ON Employees.CategoryId = Categories.CategoryId INNER JOIN\r\n                      " +
                                                        "Departments ON Employees.DepartmentId = Departments.DepartmentId  INNER JOIN\r\n  " +
                                                        "                    PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId INNER JOIN\r\n " +
                                                        "                     PRoll_EmployeeActualDeductionSalaryHeads ON Employees.EmployeeId=PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId";

        /// <summary>
        /// Every column of the stored PF, ESI and PT deduction rows, with no joins or conditions.
        /// </summary>
        public static string vm_PRoll_ActualEmployeePF_ESI_PT_Deductions = "SELECT * from PRoll_ActualEmployeePF_ESI_PT_Deductions";
        #region Combo
        /// <summary>
        /// Each Combo query returns one column named Id and one named Name, made by aliasing a key
        /// and a display column, so all of them share the same two output names;
        /// LI_Company_SystemUser also adds CompanyIsVisible. This first one lists every company
        /// with no status condition or ordering.
        /// </summary>
        public static string LI_Company = "SELECT CompanyId as Id, CompanySName as Name FROM Companies";
        public static string LI_Roles = "SELECT RoleId as Id, RoleName as Name FROM Roles";
        /// <summary>
        /// Company list with CompanyIsVisible returned as a third column after Id and Name.
        /// </summary>
        public static string LI_Company_SystemUser = "SELECT CompanyId as Id, CompanySName as Name,CompanyIsVisible FROM Companies";
        /// <summary>
        /// Permission list sorted by name.
        /// </summary>
        public static string LI_Permission = "SELECT PermissionId as Id, Permission as Name FROM Permissions order by Permission";

        /// <summary>
        /// Every department, including inactive ones, unlike vw_Departments, with no ordering.
        /// </summary>
        public static string LI_Department = "Select DepartmentId as Id, DepartmentSName as Name From Departments ";
        public static string LI_HolidayGroup = "Select HolidayGroupId as Id, HolidayGroupName as Name From HolidayGroups order by HolidayGroupName";
        public static string LI_SalaryStructure = "Select SalaryStructureId as Id, SalaryStructureName as Name From Proll_SalaryStructure order by SalaryStructureName";
        public static string LI_JobTitle = "Select JobTitleId as Id, JobTitleName as Name From JobTitles  order by JobTitleName";
        public static string LI_Vacancy = "Select VacancyId as Id, VacancyName as Name From Vacancies  order by VacancyName";
        public static string LI_Customer = "Select CustomerId as Id, CustomerName as Name From Customers  order by CustomerName";
        /// <summary>
        /// Restricted holidays from the start of the current year, shown as the name followed by
        /// the date in parentheses; CONVERT style 106 writes that date as dd mon yyyy in SQL
        /// Server. The year comes from DateTime.Now when the static fields are initialized, not
        /// when the query runs, so it stays at that value while the type remains loaded.
        /// </summary>
        public static string LI_RestrcitedHoliday_SQLServer = "Select HolidayId as Id, HolidayName+'('+CONVERT(VARCHAR(11),HolidayDate,106)+')' as Name From Holidays where RecordStatus=1 and HolidayType='Restricted' and HolidayDate>=#" + System.DateTime.Now.Year.ToString() + "-01-01#  order by HolidayName";
        /// <summary>
        /// Access form of the same list, formatting the date with Format and the pattern
        /// dd-MMM-yyyy; it uses the same year captured at initialization.
        /// </summary>
        public static string LI_RestrcitedHoliday_MSAccess = "Select HolidayId as Id, HolidayName+'('+Format(HolidayDate,'dd-MMM-yyyy')+')' as Name From Holidays where RecordStatus=1 and HolidayType='Restricted'  and HolidayDate>=#" + System.DateTime.Now.Year.ToString() + "-01-01#  order by HolidayName";
        /// <summary>
        /// Oracle form of the same list, joining text with || and formatting with TO_CHAR; the
        /// column alias Name is given without AS, which Oracle accepts.
        /// </summary>
        public static string LI_RestrcitedHoliday_Oracle = "Select HolidayId as Id, HolidayName || '(' || TO_CHAR(HolidayDate, 'DD-MON-YYYY') || ')' Name From Holidays where RecordStatus=1 and HolidayType='Restricted'  and HolidayDate>=#" + System.DateTime.Now.Year.ToString() + "-01-01#  order by HolidayName";
        /// <summary>
        /// Active categories sorted by short name.
        /// </summary>
        public static string LI_Category = "Select CategoryId as Id, CategorySName as Name From Categories where RecordStatus=1 order by CategorySName";
        public static string LI_ShiftGroup = "Select ShiftGroupId as Id, ShiftGroupCode as Name From ShiftGroups order by ShiftGroupCode";
        public static string LI_MultiShiftGroup = "Select MultiShiftGroupId as Id, MultiShiftGroupSName as Name From MultiShiftGroups order by MultiShiftGroupSName";
        /// <summary>
        /// Grades sorted by name; unlike vw_Grade, this list keeps GradeId 1. LI_Team and
        /// LI_EmploymentType likewise keep id 1, where vw_Team and vw_EmploymentType drop it.
        /// </summary>
        public static string LI_Grade = "SELECT  GradeId as Id,  GradeName as Name FROM Grade order by GradeName";
        public static string LI_Team = "SELECT  TeamId as Id,  TeamName as Name FROM Team order by TeamName";
        public static string LI_EmploymentType = "SELECT  EmploymentTypeId as Id,  EmploymentTypeName as Name FROM EmploymentType order by EmploymentTypeName";
        /// <summary>
        /// Locations shown by code and sorted by code. LI_EmpLocation has the same text,
        /// LI_EmployeeLocation omits the ordering, and LI_Location shows LocationName instead.
        /// </summary>
        public static string LI_DeviceLocation = "SELECT LocationId as Id,  LocationCode as Name FROM Locations order by LocationCode";
        /// <summary>
        /// Every device by short name; LI_Device_withoutME has identical text, so both return the
        /// same list.
        /// </summary>
        public static string LI_Device = "SELECT Devices.DeviceId as Id, Devices.DeviceSName as Name FROM Devices";
        public static string LI_Device_withoutME = "SELECT Devices.DeviceId as Id, Devices.DeviceSName as Name FROM Devices";
        /// <summary>
        /// Employment statuses where the status text serves as both Id and Name, so the selected
        /// value is the text itself.
        /// </summary>
        public static string LI_EmploymentStatus = "SELECT Status as Id, Status as Name FROM EmploymentStatus";
        /// <summary>
        /// Exit questions with IsActive equal to 1 only.
        /// </summary>
        public static string LI_ExitQuestion = "SELECT ExitQuestionId as Id, ExitQuestion as Name FROM ExitQuestion where IsActive=1";
        public static string LI_ExitPolicy = "SELECT ExitPolicyId as Id, ExitPolicyName as Name FROM ExitPolicy";
        public static string LI_MasterDocument = "SELECT MasterDocumentId as Id, MasterDocumentName as Name FROM MasterDocument";
        public static string LI_CompetencyRepository = "SELECT CompetencyRepositaryId as Id, CompetencyName as Name FROM Perform_CompetencyRepositary";
        public static string LI_RatingScale = "SELECT RatingScaleId as Id, ScaleName as Name FROM Perform_RatingScale";
        public static string LI_ReviewStructure = "SELECT ReviewStructureId as Id, ReviewStructureName as Name FROM Perform_ReviewStructure";
        public static string LI_ReviewForm = "SELECT ReviewFormId as Id, ReviewFormName as Name FROM Perform_ReviewForm";
        public static string LI_HRMS_Section = "SELECT SectionId as Id, SectionName as Name FROM HRMS_Section";
        /// <summary>
        /// Designations sorted by name, including id 1, unlike vw_Designation;
        /// LI_EmployeeDesignation has the same text.
        /// </summary>
        public static string LI_Designation = "SELECT DesignationId as Id,  DesignationsName as Name FROM Designations order by DesignationsName";
        public static string LI_ExpenseSubCategory = "SELECT ExpenseSubCategoryId as Id,  ExpenseSubCategory as Name FROM PRoll_ExpenseSubCategory";
        public static string LI_ExpenseCategory = "SELECT ExpenseCategoryId as Id,  ExpenseName as Name FROM PRoll_ExpenseCategory order by ExpenseName";
        /// <summary>
        /// LTA block periods shown as the from-year, a hyphen and the to-year. Each year is cast to
        /// varchar(5) first, so + joins text instead of adding numbers. Sorted by the starting
        /// year.
        /// </summary>
        public static string LI_BlockPeroid = "SELECT LTABlockId as Id,  (cast(BlockFromYear as varchar(5))+'-'+cast(BlockToYear as varchar(5))) as Name FROM PRoll_LTABlockYears order by BlockFromYear";
        public static string LI_ApprovalWorkFlow = "SELECT ApprovalWorkFlowId as Id,  WorkFlowName as Name FROM ApprovalWorkFlow";
        public static string LI_EmployeeDesignation = "SELECT DesignationId as Id,  DesignationsName as Name FROM Designations order by DesignationsName";
        public static string LI_EmployeeLocation = "SELECT LocationId as Id,  LocationCode as Name FROM Locations";
        public static string LI_RoleGroup = "SELECT  RoleGroupId as Id,  RoleGroupName as Name FROM RoleGroup order by RoleGroupName";
        public static string LI_DeviceGroup = "SELECT DeviceGroupId as Id,DeviceGroupName as Name FROM DeviceGroups order by DeviceGroupName";
        public static string LI_CanteenItem = "SELECT CanteenItemId as Id,CanteenItemCode as Name FROM CanteenItems order by CanteenItemCode";
        public static string LI_CanteenMenu = "SELECT CanteenMenuId as Id,CanteenMenuCode as Name FROM CanteenMenu order by CanteenMenuCode";
        public static string LI_Formula = "SELECT FormulaId as Id,FormulaName as Name FROM proll_Formula order by FormulaName";
        public static string LI_EmpLocation = "SELECT LocationId as Id,  LocationCode as Name FROM Locations order by LocationCode";
        public static string LI_Location = "SELECT LocationId as Id,  LocationName as Name FROM Locations";
        /// <summary>
        /// Payroll months shown as month and year. CONVERT style 103 writes the date as dd/mm/yyyy
        /// in ten characters, and right(...,7) keeps the last seven, mm/yyyy. Newest month first.
        /// LI_PayRollMonth has identical text, and LI_SalaryMonthYearSalarysheet is the same
        /// without ordering.
        /// </summary>
        public static string LI_SalaryMonthYear = "SELECT PayrollMonthId as Id, right(convert(varchar(10),PayrollMonth,103),7) as Name FROM PRoll_Month order by PayrollMonth desc";
        public static string LI_SalaryMonthYearSalarysheet = "SELECT PayrollMonthId as Id, right(convert(varchar(10),PayrollMonth,103),7) as Name FROM PRoll_Month";

        /// <summary>
        /// Reasons for leaving, keyed by ResignationCode rather than a numeric id.
        /// </summary>
        public static string LI_ReasonForLeaving = "Select ResignationCode as Id, ResignationReason as Name From PRoll_ReasonForLeaving  order by ResignationReason";
        public static string LI_SystemUsers = "SELECT UserId as Id, LoginName as Name FROM SystemUsers";
        /// <summary>
        /// System users with at least one UserCompanies row. A user linked to two companies is
        /// listed twice, because no DISTINCT is applied.
        /// </summary>
        public static string LI_SystemUsersWithCompany = "SELECT SystemUsers.UserId as Id, LoginName as Name FROM SystemUsers INNER JOIN UserCompanies ON SystemUsers.UserId = UserCompanies.UserId";
        /// <summary>
        /// Mobile app time zones in id order, not by display name.
        /// </summary>
        public static string LI_MobileAppTimeZones = "SELECT MobileAppTimeZoneId as Id, DisplayName as Name FROM MobileAppTimeZones order by MobileAppTimeZoneId";
        /// <summary>
        /// Active shifts above id 4 by code, the same set as vw_Shift.
        /// </summary>
        public static string LI_Shift = "Select ShiftId as Id, ShiftCode as Name From shifts where ShiftId>4 and  RecordStatus=1  order by ShiftCode";
        /// <summary>
        /// Active multi-shifts except ids 2 and 3, ordered by id. NOT IN with literal values keeps
        /// every other id, including 1.
        /// </summary>
        public static string LI_MultiShift = "Select MultiShiftId as Id, MultiShiftCode as Name From MultiShifts where   RecordStatus=1 and MultiShiftId Not in(2,3) order by MultiShiftId";

        /// <summary>
        /// Flexible active shifts above id 4, sorted by code.
        /// </summary>
        public static string LI_FlexibleShift = "Select ShiftId as Id, ShiftCode as Name From shifts where ShiftId>4 and  RecordStatus=1 and ShiftScheduleType='Flexible' order by ShiftCode";
        /// <summary>
        /// Payment modes where the text serves as both Id and Name.
        /// </summary>
        public static string LI_ModeOfPayment = "Select ModeOfPayment as Id, ModeOfPayment as Name From PRoll_ModeOfPayment";
        /// <summary>
        /// Active shifts except ids 2, 3 and 4, so id 1 and ids from 5 up are listed.
        /// LI_ShiftWithWeeklyOffHoliday below excludes only 2 and 3, so it also keeps id 4.
        /// </summary>
        public static string LI_ShiftWithWeeklyOff = "Select ShiftId as Id, ShiftCode as Name From shifts where ShiftId not in(2,3,4) and  RecordStatus=1  order by ShiftCode";
        /// <summary>
        /// Active leave types with id above 2, shown by code. The leave type lists differ in their
        /// id conditions: this one keeps ids above 2, LI_ExtendedLeaveType keeps all but 2,
        /// LI_ESS_ExtendedLeaveType and LI_LeaveTypeWithCOFF keep ids above 1, and the two
        /// WithRHAndCOFF lists apply no id condition.
        /// </summary>
        public static string LI_LeaveType = "Select LeaveTypeId as Id, LeaveTypeCode as Name From LeaveTypes where RecordStatus=1 and LeaveTypeId>2 order by LeaveTypeCode";
        public static string LI_ShiftWithWeeklyOffHoliday = "Select ShiftId as Id, ShiftCode as Name From shifts where ShiftId not in(2,3) and  RecordStatus=1  order by ShiftCode";
        /// <summary>
        /// Name is LeaveTypeName, a hyphen and LeaveTypeCode. With + concatenation in SQL Server, a
        /// NULL in either part makes the whole Name NULL.
        /// </summary>
        public static string LI_ExtendedLeaveType = "Select LeaveTypeId as Id, LeaveTypeName+'-'+LeaveTypeCode as Name From LeaveTypes where RecordStatus=1 and LeaveTypeId not in(2)  order by LeaveTypeCode";
        public static string LI_ESS_ExtendedLeaveType = "Select LeaveTypeId as Id, LeaveTypeName+'-'+LeaveTypeCode as Name From LeaveTypes where RecordStatus=1 and LeaveTypeId>1  order by LeaveTypeCode";
        public static string LI_LeaveTypeWithRHAndCOFF = "Select LeaveTypeId as Id, LeaveTypeCode as Name From LeaveTypes where RecordStatus=1 order by LeaveTypeCode";
        public static string LI_LeaveTypeWithRHAndCOFFWithName = "Select LeaveTypeId as Id, LeaveTypeName+'-'+LeaveTypeCode as Name From LeaveTypes where RecordStatus=1 order by LeaveTypeCode";
        public static string LI_LeaveTypeWithCOFF = "Select LeaveTypeId as Id, LeaveTypeCode as Name From LeaveTypes where RecordStatus=1 and LeaveTypeId>1 order by LeaveTypeCode";
        /// <summary>
        /// Active employees shown as code, colon and name, sorted by name. A NULL code or name
        /// gives a NULL Name under SQL Server's + concatenation.
        /// </summary>
        public static string LI_Employees = "Select EmployeeId as Id, EmployeeCode+':'+EmployeeName as Name From Employees where RecordStatus=1 order by EmployeeName";
        /// <summary>
        /// Same as LI_Employees with the parts reversed to name, colon and code;
        /// LI_EmployeeNameWithCodeOracle is the Oracle || form of this text.
        /// </summary>
        public static string LI_EmployeeNameWithCode = "Select EmployeeId as Id, EmployeeName+':'+EmployeeCode as Name From Employees where RecordStatus=1 order by EmployeeName";
        public static string LI_EmployeeNameWithCodeOracle = "Select EmployeeId as Id, EmployeeName || ':'|| EmployeeCode as Name From Employees where RecordStatus=1 order by EmployeeName";
        public static string LI_ShiftRoster = "Select ShiftRotationMasterId as Id, ShiftRotationMasterName as Name From ShiftRoster order by ShiftRotationMasterName";
        /// <summary>
        /// Active employees as name, hyphen and code. LI_EmployeeCompOff, LI_AllEmployee and
        /// LI_VerifyMode use the same display with no status condition or ordering, so they include
        /// inactive employees.
        /// </summary>
        public static string LI_Employee = "Select EmployeeId as Id, EmployeeName+'-'+EmployeeCode as Name From Employees where RecordStatus=1 order by EmployeeName";
        public static string LI_EmployeeCompOff = "Select EmployeeId as Id, EmployeeName+'-'+EmployeeCode as Name From Employees";
        /// <summary>
        /// All employees shown as name, hyphen and device code, with no status condition.
        /// </summary>
        public static string LI_EmployeeDeviceCode = "Select EmployeeId as Id, EmployeeName+'-'+EmployeeCodeInDevice as Name From Employees ";
        /// <summary>
        /// Payroll month values used directly as both Id and Name; LI_PayrollMonthWithSort orders
        /// them newest first.
        /// </summary>
        public static string LI_PayrollMonth = "Select PayrollMonth as Id, PayrollMonth as Name From PRoll_Month";
        public static string LI_PayrollMonthWithSort = "Select PayrollMonth as Id, PayrollMonth as Name From PRoll_Month order by PayrollMonth desc";
        /// <summary>
        /// Salary heads except ids 4 through 11.
        /// </summary>
        public static string LI_SalaryHead = "Select SalaryHeadId as Id, SalaryHeadName as Name From proll_SalaryHeads where SalaryHeadId not in(4,5,6,7,8,9,10,11)";
        public static string LI_AllEmployee = "Select EmployeeId as Id, EmployeeName+'-'+EmployeeCode as Name From Employees";
        public static string LI_Projects = "Select ProjectId as Id, ProjectCode as Name From AttProjects";
        public static string LI_Branch = "Select BranchId as Id, BranchCode as Name From Branch";
        public static string LI_Zone = "Select ZoneId as Id, ZoneCode as Name From Zones";
        /// <summary>
        /// Employees whose team key matches a Team row, shown by code; an employee with no matching
        /// team is left out, and no status condition is applied.
        /// </summary>
        public static string LI_Supervisors = "Select EmployeeId as Id, EmployeeCode as Name From Employees inner join team on Employees.team=team.teamid";
        public static string LI_VerifyMode = "Select EmployeeId as Id, EmployeeName+'-'+EmployeeCode as Name From Employees";
        public static string LI_PayRollMonth = "SELECT PayrollMonthId as Id, right(convert(varchar(10),PayrollMonth,103),7) as Name FROM PRoll_Month order by PayrollMonth desc";
        public static string LI_LocationGroup = "Select LocationGroupId as Id, LocationGroupCode as Name From LocationGroups order by LocationGroupCode";
        public static string LI_ResignationReason = "Select ResignationReasonId as Id, Reason as Name From ResignationReason order by Reason";
        #endregion
        /// <summary>
        /// Logger named after the declaring type. In a static field initializer,
        /// MethodBase.GetCurrentMethod() returns the type's static constructor, whose DeclaringType
        /// is DatabaseGlobal, so the logger carries that class name. It is the only field here that
        /// is readonly and private.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Starts empty. As a public static field it holds one value for the whole process, so
        /// whatever is assigned is seen by every reader on every thread.
        /// </summary>
        public static string strLogedInUserCompanyIds = "";
        /// <summary>
        /// False until assigned, and shared process-wide like every other flag below.
        /// </summary>
        public static bool IsLoginUserAdmin = false;
        /// <summary>
        /// Initial SqlClient connection string in semicolon-separated key=value pairs, with (local)
        /// as Data Source, the local default instance. Reassigning the field replaces it for every
        /// later reader.
        /// </summary>
        public static string Cloud_ConnectionString_SQLClient = "Data Source=(local);Initial Catalog=DBName;User id=SQLUserName;Password=SQLPassword;";
        public static string WebApp_ConnectionString_SQLClient = "";
        public static bool IsCloudApp = false;
        public static bool IsSQLClientApp = false;
        public static bool IsShowGeneralError = false;
        public static string MachineName = "";
        public static bool IsBBSingleApp = false;
        public static bool IsShowLogs = false;
        public static bool IsPushDataCollectorServiceEnable = false;
        public static bool IsSaveAttendancePhoto = false;
        public static bool IsSaveUnauthorizeLogs = false;
        public static string ClientName = "";
        public static string RootAllAccountAppFolder = "";
        /// <summary>
        /// Starts true, unlike most flags here, so it stays on unless something sets it to false;
        /// IsShowPushDataCollectorLogs below also starts true.
        /// </summary>
        public static bool IsEnforceHttpsLogin = true;
        public static bool IsShowPushDataCollectorLogs = true;
        public static string EmployeePhotoCloudPath = "";
        public static string MultiDomainConnectionString = "";
        public static string CloudURL="";

        /// <summary>
        /// The license fields all start empty and are strings, including the count fields, so any
        /// numeric use needs parsing by the reader.
        /// </summary>
        public static string LiecenceKey = "";
        public static string EncryptedLiecenceKey="";
        public static string Version = "";
        public static string Activationcode = "";
        public static string LicensedDeviceCount = "";
        public static string LicensedEmployeeCount = ""; 
        public static string LicensedESSUserCount = "";
        public static string OptionalHolidayType = "";
        public static string LicenseValidUpTo = "";
    }
}

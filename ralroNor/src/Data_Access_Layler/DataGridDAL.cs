/*
 * Builds DataTables for data grids by turning an entity name into query text held on
 * DatabaseGlobal, narrowing the caller's filter to what the logged-in web user may see, and
 * handing both to the inherited fill helpers. The three lookup methods each carry their own switch
 * of entity names. The first two can also walk a date range month by month, renaming tables to
 * per-month tables such as DeviceLogs_<month>_<year> or AttendanceLogs_<month>_<year> and adding
 * each month's rows to the result, and then cut AttendanceLogs results down to one row per
 * employee and date. Access narrowing reads the SystemUser kept in the ASP.NET session under
 * objSystemUser and splices company, reporting-manager, department and location conditions into
 * the filter, ahead of any " order by" it holds. The remaining members run raw SQL or read a
 * spreadsheet through the same base-class helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using eTimeMate;
using ralroNor.ClassObj;
using System.Collections.Concurrent;
using MySql.Data.MySqlClient;
using System.Data.Odbc;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Gets the vw_ query strings, DatabaseType, IsWebApplication and the fill and scalar helpers
    /// from DatabaseGlobal. It declares no fields of its own, so all state lives in locals and in
    /// the session user read during a call.
    /// </summary>
    public class DataGridDAL : DatabaseGlobal, IDisposable
    {
        #region "FillDataTable(s)"
        /// <summary>
        /// Returns the rows for EntityName in four steps. The switch picks the query text and may
        /// narrow FilterExpression. One fill loads the base query. An optional month loop adds rows
        /// from per-month tables between FromDate and ToDate. AttendanceLogs rows are then
        /// de-duplicated. FilterExpression must not be null, because several branches call ToLower
        /// on it. AccountName goes unchanged to every database call. An EntityName with no case
        /// leaves strSQL empty, and that empty text still goes to eTime_FillDataTable.
        /// </summary>
        public DataTable getDataGridRecords(string EntityName, string FilterExpression,string FromDate="", string ToDate="",string AccountName="")
        {
            // IsSingleTable is set only in the AttendanceLogs path, from the IsSingleAttTable
            // setting, and later decides whether the month loop renames attendance tables.
            // IsComplnFreeLogin comes from the session user and picks the alternate attendance
            // query, both for the base fill and for each month.
            bool IsSingleTable = false,IsComplnFreeLogin=false;

            // The table returned to the caller unless de-duplication below replaces it with a new
            // one built from its distinct rows.
            DataTable objDataTable = new DataTable();
            string strSQL = string.Empty;

            // Each case chooses query text. Cases that also call
            // GetEmployeeAccessWiseFilterExpression limit rows to the session user's companies,
            // reporting employees, departments and locations. All other cases pass the caller's
            // filter through unchanged.
            switch (EntityName)
            {
                case "HRMS_Project":
                    strSQL = DatabaseGlobal.vw_HRMS_Project;
                    break;
                case "HRMS_ProjectTask":
                    strSQL = DatabaseGlobal.vw_HRMS_ProjectTask;
                    break;
                // Both timesheet names fall through to the same query text, and neither changes
                // the filter.
                case "HRMS_EmployeeTimeSheet":
                case "HRMS_ManagerEmployeeTimeSheet":
                    strSQL = DatabaseGlobal.vw_HRMS_EmployeeTimeSheet;
                    break;
                case "SystemUser":
                    strSQL = DatabaseGlobal.vw_SystemUsers;
                    break;
                case "EmployeeLoginHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeLoginHistory;
                    break;
                case "EmployeesPaySlipBase64":
                    strSQL = DatabaseGlobal.vw_EmployeesPaySlipBase64;
                    break;
                case "EmployeeShiftWithShiftCode":
                    strSQL = DatabaseGlobal.vw_EmployeeShiftWithShiftCode;
                    break;
                case "DeviceGroup":
                    strSQL = DatabaseGlobal.vw_DeviceGroup;
                    break;
                case "DeviceDashBoard":
                    // The one case here that names its query text without the DatabaseGlobal
                    // qualifier; it is found through the base class.
                    strSQL = vw_DeviceDashBoard;
                    break;
                case "PreserveEmployeeAttendance":
                    strSQL = DatabaseGlobal.vw_PreserveEmployeeAttendance;
                    break;
                case "PRoll_Month":
                    strSQL = DatabaseGlobal.vw_PRoll_Months;
                    break;
                case "EmployeesBiosOnly":
                    strSQL = DatabaseGlobal.vw_EmployeesBiosOnly;
                    break;
                case "Permission":
                    strSQL = DatabaseGlobal.vw_Permissions;
                    break;
                case "Employees":
                    strSQL = DatabaseGlobal.vw_EmployeesDetails;
                    break;
                case "GeoDistance":
                    strSQL = DatabaseGlobal.vw_GeoDistance;
                    break;
                case "AppChangeLog":
                    strSQL = DatabaseGlobal.vw_AppChangeLog;
                    break;
                case "DeviceOperationLogs":
                    strSQL = DatabaseGlobal.vw_DeviceOperationLogs;
                    break;
                case "VisibleInvisibleOpESS":
                    strSQL = DatabaseGlobal.vw_VisibleInvisibleOpESS;
                    break;
                case "MultiShiftGroup":
                    strSQL = DatabaseGlobal.vw_MultiShiftGroups;
                    break;
                 // Only a non-admin web user with at least one company gets a CompanyId list added
                 // to the filter. Admins, runs with IsWebApplication false, requests with no
                 // session user, and users with an empty CompanyIds keep the caller's filter
                 // untouched.
                 case "Company":
                    string CompanyFilterExpression = "";
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                            && HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        // The session value must be a SystemUser. With any other type the as cast
                        // gives null and the IsAdmin read on the next line throws
                        // NullReferenceException.
                        SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0))
                        {
                            // The list is built by writing each id followed by a comma, then
                            // closing with 0 so the last comma is valid SQL. Company ids 3 and 7
                            // give CompanyId in (3,7,0).
                            CompanyFilterExpression = "CompanyId in (";
                            foreach (var companyid in objSystemUser.CompanyIds)
                            {
                                CompanyFilterExpression += companyid.ToString() + ",";
                            }
                            CompanyFilterExpression += "0)";

                            // The condition has to sit before any ORDER BY part of the filter, so
                            // the search runs on a lowercased copy. The index found there is then
                            // used on the original text, which lines up as long as lowercasing
                            // keeps the length, as it does for ASCII. Example: IsActive=1 order by
                            // CompanyName becomes IsActive=1 and CompanyId in (3,7,0) order by
                            // CompanyName.
                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                            {
                                int ind = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(ind, " and " + CompanyFilterExpression);
                                // A filter that held only an ORDER BY part is found at index 0, so
                                // the insert leaves it starting with " and ", as in " and
                                // CompanyId in (3,7,0) order by CompanyName". The Replace strips
                                // that conjunction so the text starts with the condition.
                                if (FilterExpression.StartsWith(" and "))
                                {
                                    FilterExpression = FilterExpression.Replace(" and ", "");
                                }
                            }
                            else if (FilterExpression != "")
                            {
                                // Without an ORDER BY part the condition is joined with and at the
                                // end. An empty filter becomes just the condition, with no
                                // conjunction.
                                FilterExpression = (FilterExpression + " and " + CompanyFilterExpression);
                            }
                            else
                            {
                                FilterExpression = CompanyFilterExpression;
                            }
                        }
                    }
                    // The query is the same for every user; only the filter decides which
                    // companies come back.
                    strSQL = DatabaseGlobal.vw_Companies;
                    break;
                case "Category":
                    strSQL = DatabaseGlobal.vw_Categories;
                    break;
                case "CompanyDepartment":
                    strSQL = DatabaseGlobal.vw_Departments;
                    break;
                case "Employee":
                    // Replaces the caller's filter with the access-narrowed one. The conditions
                    // added name Employees.CompanyId, Employees.EmployeeId, Employees.DepartmentId
                    // and Employees.Location, so the chosen query must have an Employees table or
                    // alias in scope for them to resolve.
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_Employees;
                    break;
                case "EmployeeCount":
                    // The count query gets the same narrowing as the Employee list, so a count
                    // matches the rows the same user would see.
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeCount;
                    break;
                case "EmployeeWithTop100":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeWithTop100;
                    break;
                case "PayslipEmployee":
                    // Payslip employee rows are limited by the same access rules as other
                    // employee-based entities.
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_PayslipEmployee;
                    break;
                // MultiShiftEmployees takes no access narrowing here; the filter reaches the
                // database as passed.
                case "MultiShiftEmployees":
                    strSQL = DatabaseGlobal.vw_MultiShiftEmployees;
                    break;
                case "Employees_Report":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_Employees_Report;
                    break;
                case "Device":
                    strSQL = DatabaseGlobal.vw_Devices;
                    break;
                case "DeviceDesktop":
                    strSQL = DatabaseGlobal.vw_DevicesDesktop;
                    break;
                case "EmployeesTimeSheet":
                    strSQL = DatabaseGlobal.vw_EmployeesTimeSheet;
                    break;
                case "DeleteEmployeesPushDeviceBio":
                    strSQL = DatabaseGlobal.vw_DeleteEmployeesPushDeviceBios;
                    break;
                case "TimeSheetHours":
                    strSQL = DatabaseGlobal.vw_TimeSheetHours;
                    break;
                case "DeviceLog":
                    strSQL = DatabaseGlobal.vw_DeviceLogs;
                    break;
                case "DeviceLogExportFile":
                    strSQL = DatabaseGlobal.vw_DeviceLogsExportFile;
                    break;
                case "DailyLOPSettings":
                    strSQL = DatabaseGlobal.vw_DailyLOPSettings;
                    break;
                case "WebDeviceLog":
                    strSQL = DatabaseGlobal.vw_WebDeviceLog;
                    break;
                case "AttCalculation_WebDeviceLog":
                    strSQL = DatabaseGlobal.vw_AttCalculation_WebDeviceLog;
                    break;
                case "CheckDeviceLogs":
                    strSQL = DatabaseGlobal.vw_CheckDeviceLogs;
                    break;
                case "ShiftRoster":
                    strSQL = DatabaseGlobal.vw_ShiftRoster;
                    break;
                case "DeviceCommand":
                    strSQL = DatabaseGlobal.vw_DeviceCommand;
                    break;
                case "ExportDeviceLogs":
                    strSQL = DatabaseGlobal.vw_ExportDeviceLogs;
                    break;
                case "CanteenItem":
                    strSQL = DatabaseGlobal.vw_CanteenItem;
                    break;
                case "CanteenTiming":
                    strSQL = DatabaseGlobal.vw_CanteenTimings;
                    break;
                // EmployeesBio is narrowed by access rules, unlike EmployeesBioParallel below,
                // which reuses the same query text.
                case "EmployeesBio":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeesBios;
                    break;
                // Same query text as EmployeesBio but with no access narrowing, so the filter is
                // applied exactly as the caller wrote it.
                case "EmployeesBioParallel":
                    strSQL = DatabaseGlobal.vw_EmployeesBios;
                    break;
                case "EmployeesBiosWithcompanyDepartment":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeesBiosWithcompanyDepartment;
                    break;
                case "UserInDevice":
                    strSQL = DatabaseGlobal.vw_UserInDevice;
                    break;
                case "BackupWebDeviceLog":
                    strSQL = DatabaseGlobal.vw_BackupWebDeviceLog;
                    break;
                // The push-device bio query is narrowed for the session user;
                // EmployeesPushUsersFP, the next case, is not.
                case "EmployeesPushDeviceBio":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeesPushDeviceBios;
                    break;
                case "EmployeesPushUsersFP":
                    strSQL = DatabaseGlobal.vw_EmployeesPushUsersFP;
                    break;
                case "LeaveType":
                    strSQL = DatabaseGlobal.vw_LeaveType;
                    break;
                case "ESS_EmployeeLeaveSummary":
                    strSQL = DatabaseGlobal.vw_ESS_EmployeeLeaveSummary;
                    break;
                case "LeaveTypeFullFinalSettlement":
                    strSQL = DatabaseGlobal.vw_LeaveTypeFullFinalSettlement;
                    break;
                case "Shift":
                    strSQL = DatabaseGlobal.vw_Shift;
                    break;
                case "Holiday":
                    strSQL = DatabaseGlobal.vw_Holidays;
                    break;
                case "EmployeeCompOffBrokerDetails":
                    strSQL = DatabaseGlobal.vw_EmployeeCompOffBrokerDetails;
                    break;
                case "DepartmentShift":
                    strSQL = DatabaseGlobal.vw_DepartmentShift;
                    break;
                case "DepartmentMultiShift":
                    strSQL = DatabaseGlobal.vw_DepartmentMultiShift;
                    break;
                case "EmployeeShift":
                    // Employee shift rows get the access filter. The DepartmentShift case above
                    // does not get it in this method.
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeShift;
                    break;
                case "DayWiseProductionUnit":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_DayWiseProductionUnit;
                    break;
                case "EmployeeDayWiseDepartmentWorked":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeDayWiseDepartmentWorked;
                    break;
                case "EmployeeLeaveEntry":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveEntry;
                    break;
                case "AttendanceLogsCloudMailer":
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogsCloudMailer;
                    break;
                case "EmployeeSpecialEntry":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_SpecialEntry;
                    break;
                // Besides access narrowing, the session user's IsComplnFreeLogin flag chooses
                // between two attendance queries. Outside a web session, or without a session
                // user, the flag stays false and the standard query is used.
                case "AttendanceLogs":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null) && (HttpContext.Current.Session != null)
                            && (HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        IsComplnFreeLogin = (HttpContext.Current.Session["objSystemUser"] as SystemUser).IsComplnFreeLogin;
                    }
                    // The standard attendance query is set first and overwritten only when the
                    // flag is true, so a missing flag falls back to it.
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs;
                    if (IsComplnFreeLogin)
                    {
                        // The chosen query text also guides the monthly renaming below, which
                        // repeats this same choice for each month's table.
                        strSQL = DatabaseGlobal.vw_AttCalculation_ComplsFreeAttendanceLogs;
                    }
                    break;
                case "AttendanceLogsWithZone":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogsWithBranchZone;
                    break;
                case "AttendanceLogsAttendanceRegister":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceRegister;
                    break;
                // The numbered MultiShiftAttendanceLogs names each map to their own query text,
                // with no access narrowing and no monthly renaming.
                case "MultiShiftAttendanceLogs1":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs1;
                    break;
                case "MultiShiftAttendanceLogs2":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs2;
                    break;
                case "Location":
                    strSQL = DatabaseGlobal.vw_Location;
                    break;
                case "MultiShiftAttendanceLogs3":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs3;
                    break;
                case "MultiShiftAttendanceLogs4":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs4;
                    break;
                case "ShiftGroup":
                    strSQL = DatabaseGlobal.vw_ShiftGroup;
                    break;
                case "MultiShiftAttendanceLogs5":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs5;
                    break;
                case "MultiShiftAttendanceLogs6":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs6;
                    break;
                case "MultiShiftAttendanceLogs7":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs7;
                    break;
                case "MultiShiftAttendanceLogs8":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs8;
                    break;
                case "MultiShiftAttendanceLogs9":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs9;
                    break;
                case "MultiShiftAttendanceLogs_AttClaculation":
                    strSQL = DatabaseGlobal.vw_MultiShiftAttendanceLogs_AttCalculation;
                    break;
                case "MultiShift":
                    strSQL = DatabaseGlobal.vw_MultiShift;
                    break;
                // The AttCalculation_ names map one-to-one onto AttCalculation query texts and
                // pass the caller's filter unchanged.
                case "AttCalculation_EmployeeDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeDetails;
                    break;
                case "AttCalculation_EmployeeAuditDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeAuditDetails;
                    break;
                case "AttCalculation_DepartmentShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_DepartmentShiftDetails;
                    break;
                case "AttCalculation_ShiftRotationMasterShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_ShiftRotationMasterShiftDetails;
                    break;
                case "AttCalculation_DeviceLogsDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_DeviceLogsDetails;
                    break;
                case "AttCalculation_EmployeeLeaveEntry":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeLeaveEntry;
                    break;
                case "AttCalculation_DeviceDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_DeviceDetails;
                    break;
                case "AttCalculation_HolidayDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_HolidayDetails;
                    break;
                case "AttCalculation_LeaveTypeDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_LeaveTypeDetails;
                    break;
                case "AttCalculation_MasterSettingsDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_MasterSettingsDetails;
                    break;
                case "AttCalculation_ShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_ShiftDetails;
                    break;
                case "AttCalculation_ShiftGroup":
                    strSQL = DatabaseGlobal.vw_AttCalculation_ShiftGroup;
                    break;
                case "AttCalculation_FlexibleShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_FlexibleShiftDetails;
                    break;
                case "AttCalculation_Companies":
                    strSQL = DatabaseGlobal.vw_AttCalculation_Companies;
                    break;
                case "AttCalculation_Departments":
                    strSQL = DatabaseGlobal.vw_AttCalculation_Departments;
                    break;
                case "AttCalculation_Categories":
                    strSQL = DatabaseGlobal.vw_AttCalculation_Categories;
                    break;
                case "AttCalculation_EmployeeShift":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeShift;
                    break;
                case "MultiShift_AttCalculation":
                    strSQL = DatabaseGlobal.vw_MultiShift_AttCalculation;
                    break;
                case "EmploymentStatus":
                    strSQL = DatabaseGlobal.vw_EmploymentStatus;
                    break;
                case "MultiShiftEmployeeShift":
                    strSQL = DatabaseGlobal.vw_MultiShiftEmployeeShift;
                    break;
                case "MessageLogs":
                    strSQL = DatabaseGlobal.vw_MessageLogs;
                    break;
                case "EmployeeLeaveCreditHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveCreditHistory;
                    break;
                case "EmployeeNoPunchSMSDetails":
                    strSQL = DatabaseGlobal.vw_EmployeeNoPunchSMSDetails;
                    break;
                case "EmployeeHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeHistory;
                    break;
                case "LeaveTypeHistory":
                    strSQL = DatabaseGlobal.vw_LeaveTypeHistory;
                    break;
                case "EmployeeProjects":
                    strSQL = DatabaseGlobal.vw_EmployeeProjects;
                    break;
                case "WorkCode":
                    strSQL = DatabaseGlobal.vw_WorkCode;
                    break;
                case "CanteenItems":
                    strSQL = DatabaseGlobal.vw_CanteenItems;
                    break;
                case "OptionSettings":
                    strSQL = DatabaseGlobal.vw_OptionSettings;
                    break;
                case "DeviceOfflineLogs":
                    strSQL = DatabaseGlobal.vw_DeviceOfflineLogs;
                    break;
                case "DeviceUserChangePrivilege":
                    strSQL = DatabaseGlobal.vw_DeviceUserChangePrivilege;
                    break;
                case "Designation":
                    strSQL = DatabaseGlobal.vw_Designation;
                    break;
                case "EmploymentType":
                    strSQL = DatabaseGlobal.vw_EmploymentType;
                    break;
                case "Visitors":
                    strSQL = DatabaseGlobal.vw_Visitors;
                    break;
                case "VisitorPurpose":
                    strSQL = DatabaseGlobal.vw_VisitorPurpose;
                    break;
                case "VisitorLog":
                    strSQL = DatabaseGlobal.vw_VisitorLog;
                    break;
                case "HRMS_Client":
                    strSQL = DatabaseGlobal.vw_HRMS_Client;
                    break;
                case "HRMS_EmployeeProject":
                    strSQL = DatabaseGlobal.vw_HRMS_EmployeeProject;
                    break;
                   
            }
            // AttendanceLogs alone checks the IsSingleAttTable setting before its first fill.
            // Every other entity, including an unknown one, loads its base query with the current
            // filter straight away.
            if (EntityName != "AttendanceLogs")
            {
                eTime_FillDataTable(strSQL, FilterExpression, objDataTable, AccountName);
            }
            else
            {
                // A separate SettingsDAL reads the MasterSettings value for the same AccountName
                // used by the fills.
                SettingsDAL objDataGridDAL = new SettingsDAL();
                // If reading the setting throws, the exception is dropped and IsSingleTable stays
                // false, which selects per-month attendance tables.
                try
                {
                    string strisSingleTable = objDataGridDAL.GetSettingsScaler("MasterSettings", "IsSingleAttTable", AccountName);
                    // A value of 1 means a single attendance table. Any other non-blank value
                    // leaves IsSingleTable false.
                    if (strisSingleTable == "1")
                    {
                        IsSingleTable = true;
                    }
                    // A null, empty or whitespace setting also counts as single-table, so an
                    // account that never stored the setting reads one attendance table.
                    if (string.IsNullOrWhiteSpace(strisSingleTable))
                    {
                        IsSingleTable = true;
                    }
                }
                catch (Exception Ex)
                {

                }
                // The two attendance modes differ only in which filter the base fill gets.
                // Renaming to monthly tables happens in the date loop, and only in per-month mode.
                if (!IsSingleTable)
                {
                    // In per-month mode the base fill runs with AttendanceLogId=0 in place of the
                    // caller's filter. The caller's conditions then reach only the monthly tables
                    // queried in the date loop, and objDataTable gets whatever this base query
                    // returns before those rows are added.
                    eTime_FillDataTable(strSQL, "AttendanceLogId=0", objDataTable, AccountName);
                }
                else
                {
                    // In single-table mode the base fill gets the narrowed filter, and the date
                    // loop leaves the attendance query and filter as they are.
                    eTime_FillDataTable(strSQL, FilterExpression, objDataTable, AccountName);
                }
            }
            // The month loop runs only when FromDate is non-empty. ToDate must then also parse as
            // a date, since Convert.ToDateTime throws FormatException on an empty string and
            // ToDate defaults to empty.
            if (FromDate != "")
            {
                // Both ends are moved to the first of their month by formatting as yyyy-MM and
                // appending -01, so whole months are visited whatever the day. A FromDate in
                // November and a ToDate in the following February give four passes: November,
                // December, January and February.
                var dateStart = Convert.ToDateTime(Convert.ToDateTime(FromDate).ToString("yyyy-MM") + "-01");
                var dateEnd = Convert.ToDateTime(Convert.ToDateTime(ToDate).ToString("yyyy-MM") + "-01");
                // The narrowed filter is saved once so that each month's renaming starts from the
                // same text. Without the saved copy, the second month would rename names the first
                // month had already renamed. DeviceLogs_11_<year> would then gain a second suffix
                // instead of becoming DeviceLogs_12_<year>.
                string strFilterExpression = FilterExpression;

                // AddMonths from a first-of-month date keeps the day at 1, so each pass lands on a
                // month start and the <= test includes the last month. Entities with no branch
                // below keep the base query and filter, so they run the same text once per month
                // and its rows are merged again each time.
                for (var dt = dateStart; dt <= dateEnd; dt = dt.AddMonths(1))
                {
                    // dtTemp holds only this month's rows and is disposed after its rows are
                    // merged.
                    DataTable dtTemp = new DataTable();
                    // For DeviceLog, every occurrence of DeviceLogs in both the query text and the
                    // saved filter becomes DeviceLogs_<month>_<year>. The month is not
                    // zero-padded, so the first month of a year gives DeviceLogs_1_<year>.
                    if (EntityName == "DeviceLog")
                    {
                        int t = dt.Month;
                        int tt = dt.Year;
                        string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                        strSQL = DatabaseGlobal.vw_DeviceLogs.Replace("DeviceLogs", strTableName);
                        FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);
                    }
                    else if (EntityName == "WebDeviceLog")
                    {
                        int t = dt.Month;
                        int tt = dt.Year;
                        string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                        strSQL = DatabaseGlobal.vw_WebDeviceLog.Replace("DeviceLogs", strTableName);
                        FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);
                    }
                    else if (EntityName == "BackupWebDeviceLog")
                    {
                        int t = dt.Month;
                        int tt = dt.Year;
                        string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                        strSQL = DatabaseGlobal.vw_BackupWebDeviceLog.Replace("DeviceLogs", strTableName);
                        FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);

                    }
                    else if (EntityName == "ExportDeviceLogs")
                    {
                        int t = dt.Month;
                        int tt = dt.Year;
                        string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                        strSQL = DatabaseGlobal.vw_ExportDeviceLogs.Replace("DeviceLogs", strTableName);
                        FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);

                    }
                    else if (EntityName == "DeviceLogExportFile")
                    {
                        int t = dt.Month;
                        int tt = dt.Year;
                        string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                        strSQL = DatabaseGlobal.vw_DeviceLogsExportFile.Replace("DeviceLogs", strTableName);
                        FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);
                    }
                    else if (EntityName == "AttendanceLogs")
                    {
                        // Attendance tables are renamed only in per-month mode. In single-table
                        // mode each pass reruns the base attendance query with the narrowed filter
                        // and merges its rows again; the de-duplication after the loop collapses
                        // those repeats.
                        if (!IsSingleTable)
                        {
                            int t = dt.Month;
                            int tt = dt.Year;
                            string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                            strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs.Replace("AttendanceLogs", strTableName);
                            // The ComplsFree query is renamed the same way, so the session user's
                            // choice of query holds for every month and not only for the base
                            // fill.
                            if (IsComplnFreeLogin)
                            {
                                strSQL = DatabaseGlobal.vw_AttCalculation_ComplsFreeAttendanceLogs.Replace("AttendanceLogs", strTableName);
                            }
                            // Renames every AttendanceLogs in the saved filter to this month's
                            // table, so column references qualified with the table name still
                            // resolve.
                            FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                        }
                    }
                    else if (EntityName == "AttendanceLogsCloudMailer")
                    {
                        int t = dt.Month;
                        int tt = dt.Year;
                        string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                        FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                        strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogsCloudMailer.Replace("AttendanceLogs", strTableName);
                    }
                    // A failing month, for example one whose table does not exist, is dropped
                    // without notice and the loop moves on. The result can lack months with no
                    // error reaching the caller.
                    try
                    {
                        eTime_FillDataTable(strSQL, FilterExpression, dtTemp, AccountName);
                    }
                    catch (Exception Ex)
                    {

                    }
                    // Empty months are skipped. Merge adds this month's rows to objDataTable and,
                    // under its default schema action, any columns objDataTable lacks.
                    if (dtTemp.Rows.Count > 0)
                    {
                        objDataTable.Merge(dtTemp);
                    }
                    dtTemp.Dispose();
                }
            }
            // Attendance rows are cut to the first row for each EmployeeId and AttendanceDate
            // pair, in table order, so base-fill rows win over later monthly copies. This removes
            // the repeats that the month loop can add.
            if (EntityName == "AttendanceLogs")
            {
                // CopyToDataTable throws on an empty sequence, so the grouping runs only when rows
                // exist. With at least one row every group is non-empty.
                if (objDataTable.Rows.Count > 0)
                {
                    // On Oracle, EmployeeId is read as Decimal and AttendanceDate as DateTime.
                    // Field<T> throws InvalidCastException for any other stored type, and a DBNull
                    // in either column cannot be read as these non-nullable types.
                    if (DatabaseType == "Oracle")
                    {
                        objDataTable = objDataTable.AsEnumerable()
                        .GroupBy(row => new
                        {
                            EmployeeId = row.Field<Decimal>("EmployeeId"),
                            Date = row.Field<DateTime>("AttendanceDate")
                        })
                         .Select(g => g.First())
                         .CopyToDataTable();
                    }
                    else
                    {
                        // Other databases group on the raw column objects. The anonymous key
                        // compares them with Equals, so boxed equal values fall into one group
                        // whatever their type.
                        objDataTable = objDataTable.AsEnumerable()
                        .GroupBy(row => new
                        {
                            EmployeeId = row["EmployeeId"],
                            Date = row["AttendanceDate"]
                        })
                         .Select(g => g.First())
                         .CopyToDataTable();
                    }
                }
            }
            // Either the table created at the start or, after de-duplication, a new table copied
            // from the kept rows.
            return objDataTable;
        }
        /// <summary>
        /// Receives the message of each exception caught in getDataGridRecordsWithMaxRecords, from
        /// its month loops and from its de-duplication step.
        /// </summary>
        private void WriteLog3(string Error)
        {


        }


        /// <summary>
        /// Works like getDataGridRecords, but every fill goes through
        /// eTime_FillDataTableWithMaxRecords with MaxRecords. MaxRecords goes to the base query and
        /// to each month separately, so whatever limit the helper applies holds per call, not for
        /// the combined result. Its switch covers a different set of names, adds access rules
        /// inline for Device, DepartmentShift and EmployeeTransferHistory, and its date loop copies
        /// rows with ImportRow and passes failures to WriteLog3.
        /// </summary>
        public DataTable getDataGridRecordsWithMaxRecords(string EntityName, string FilterExpression, int MaxRecords, string FromDate="",string ToDate="",string AccountName="")
        {
            // Holds the base fill's rows and then every month's imported rows, unless
            // de-duplication swaps in a new table.
            DataTable objDataTable = new DataTable();
            string strSQL = string.Empty;

            switch (EntityName)
            {
                case "SystemUserv1":
                    strSQL = DatabaseGlobal.vw_SystemUsersv1;
                    break;
                case "SystemUser":
                    strSQL = DatabaseGlobal.vw_SystemUsers;
                    break;
                case "Roles":
                    strSQL = DatabaseGlobal.vw_Roles;
                    break;
                case "MasterDocument":
                    strSQL = DatabaseGlobal.vw_MasterDocument;
                    break;
                case "EmployeeAutoLeaveAllotmentHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeAutoLeaveAllotmentHistory;
                    break;
                case "CanteenMenu":
                    strSQL = DatabaseGlobal.vw_CanteenMenu;
                    break;
                case "EmployeeLoginHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeLoginHistory;
                    break;
                case "ExitPolicy":
                    strSQL = DatabaseGlobal.vw_ExitPolicy;
                    break;
                case "AttEmployeeLeaveEncashment":
                    strSQL = DatabaseGlobal.vw_AttEmployeeLeaveEncashment;
                    break;
                case "EmployeeExitEntries":
                    strSQL = DatabaseGlobal.vw_EmployeeExitEntries;
                    break;
                case "ExitQuestion":
                    strSQL = DatabaseGlobal.vw_ExitQuestion;
                    break;
                case "EmployeeExitApproverEntries":
                    strSQL = DatabaseGlobal.vw_EmployeeExitApproverEntries;
                    break;
                case "DeviceGroup":
                    strSQL = DatabaseGlobal.vw_DeviceGroup;
                    break;
                case "ApprovalWorkFlow":
                    strSQL = DatabaseGlobal.vw_ApprovalWorkFlow;
                    break;
                // Comp-off accrual rows are narrowed to the session user's access, as are the
                // leave, LOP and preserved-attendance cases that follow.
                case "EmployeeCompOffAccrual":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeCompOffAccrual;
                    break;
                case "EmployeeLeaveManualEntry":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveManualEntry;
                    break;
                // The grid variant of preserved attendance uses the view-style query text and
                // access narrowing; the plain PreserveEmployeeAttendance case below uses neither.
                case "PreserveEmployeeAttendanceGrid":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_PreserveEmployeeAttendanceView;
                    break;
                case "EmployeeLOPReversal":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeLOPReversal;
                    break;
                case "EmployeeReportingManager":
                    strSQL = DatabaseGlobal.vw_EmployeeReportingManagers;
                    break;
                case "ReportingEmployee":
                    strSQL = DatabaseGlobal.vw_ReportingEmployee;
                    break;
                case "EmployeeTransfer":
                    strSQL = DatabaseGlobal.vw_EmployeeTransfer;
                    break;
                case "RoleGroup":
                    strSQL = DatabaseGlobal.vw_RoleGroup;
                    break;
                // Leave balances get the access filter, so a restricted user sees balances only
                // for employees they may see.
                case "OveEmpLeavesBalance":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_OveEmpLeavesBalance;
                    break;
                case "PreserveEmployeeAttendance":
                    strSQL = DatabaseGlobal.vw_PreserveEmployeeAttendance;
                    break;
                case "EmployeeFinalSettlementDetails":
                    strSQL = DatabaseGlobal.vw_EmployeeFinalSettlementDetails;
                    break;
                case "Permission":
                    strSQL = DatabaseGlobal.vw_Permissions;
                    break;
                case "DeleteEmployeesPushDeviceBio":
                    strSQL = DatabaseGlobal.vw_DeleteEmployeesPushDeviceBios;
                    break;
                case "DailyLOPSettings":
                    strSQL = DatabaseGlobal.vw_DailyLOPSettings;
                    break;
                case "EmployeesBiosWithcompanyDepartment":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeesBiosWithcompanyDepartment;
                    break;
                // Same company narrowing as in getDataGridRecords: a non-admin web user with
                // companies gets CompanyId in (ids,0) inserted before any ORDER BY part, or
                // appended, or used as the whole filter.
                case "Company":
                    string CompanyFilterExpression = "";
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                            && HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0))
                        {
                            CompanyFilterExpression = "CompanyId in (";
                            foreach (var companyid in objSystemUser.CompanyIds)
                            {
                                CompanyFilterExpression += companyid.ToString() + ",";
                            }
                            CompanyFilterExpression += "0)";

                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                            {
                                int ind = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(ind, " and " + CompanyFilterExpression);
                                if (FilterExpression.StartsWith(" and "))
                                {
                                    FilterExpression = FilterExpression.Replace(" and ", "");
                                }
                            }
                            else if (FilterExpression != "")
                            {
                                FilterExpression = (FilterExpression + " and " + CompanyFilterExpression);
                            }
                            else
                            {
                                FilterExpression = CompanyFilterExpression;
                            }
                        }
                    }
                    strSQL = DatabaseGlobal.vw_Companies;
                    break;
                case "Category":
                    strSQL = DatabaseGlobal.vw_Categories;
                    break;
                case "Branch":
                    strSQL = DatabaseGlobal.vw_Branch;
                    break;
                case "Zone":
                    strSQL = DatabaseGlobal.vw_Zone;
                    break;
                case "Designation":
                    strSQL = DatabaseGlobal.vw_Designation;
                    break;
                case "Location":
                    strSQL = DatabaseGlobal.vw_Location;
                    break;
                case "Department":
                    strSQL = DatabaseGlobal.vw_Departments;
                    break;
                case "MobileAppUser":
                    strSQL = DatabaseGlobal.vw_MobileAppUser;
                    break;
                case "EmployeeGeoFenceRecords":
                    strSQL = DatabaseGlobal.vw_EmployeeGeoFenceRecords;
                    break;
                case "MobileAppAnnouncement":
                    strSQL = DatabaseGlobal.vw_MobileAppAnnouncement;
                    break;
                case "PRoll_Month":
                    strSQL = DatabaseGlobal.vw_PRoll_Months;
                    break;
                case "HolidayGroup":
                    strSQL = DatabaseGlobal.vw_HolidayGroup;
                    break;
                case "EmploymentStatus":
                    strSQL = DatabaseGlobal.vw_EmploymentStatus;
                    break;
                case "LeaveAllotmentByCategory":
                    strSQL = DatabaseGlobal.vw_LeaveAllotmentByCategory;
                    break;
                case "MultiShiftGroup":
                    strSQL = DatabaseGlobal.vw_MultiShiftGroups;
                    break;
                case "ShiftGroup":
                    strSQL = DatabaseGlobal.vw_ShiftGroup;
                    break;
                case "AttCalculation_EmployeeAuditDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeAuditDetails;
                    break;
                case "Customer":
                    strSQL = DatabaseGlobal.vw_Customers;
                    break;
                case "Project":
                    strSQL = DatabaseGlobal.vw_Projects;
                    break;
                case "JobTitle":
                    strSQL = DatabaseGlobal.vw_JobTitle;
                    break;
                case "Vacancy":
                    strSQL = DatabaseGlobal.vw_Vacancy;
                    break;
                case "Candidate":
                    strSQL = DatabaseGlobal.vw_Candidate;
                    break;
                case "EmployeesTimeSheet":
                    strSQL = DatabaseGlobal.vw_EmployeesTimeSheet;
                    break;
                case "TimeSheetHours":
                    strSQL = DatabaseGlobal.vw_TimeSheetHours;
                    break;
                case "Training":
                    strSQL = DatabaseGlobal.vw_Training;
                    break;
                case "EmployeeDocuments":
                    strSQL = DatabaseGlobal.vw_EmployeeDocuments;
                    break;
                case "EmployeeTraining":
                    strSQL = DatabaseGlobal.vw_EmployeeTraining;
                    break;
                case "Employee":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_Employees;
                    break;
                case "EmployeeCount":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeCount;
                    break;
                case "EmployeeFamilyMember":
                    strSQL = DatabaseGlobal.vw_EmployeeFamilyMembers;
                    break;
                case "EmployeeAuditLogs":
                    strSQL = DatabaseGlobal.vw_AuditLogDetails;
                    break;
                // Devices are narrowed in two steps for a non-admin web user. First comes a
                // Devices.CompanyId list closed with 0. Then, if LocationIds is non-blank, a
                // Devices.DeviceLocation condition is added, using the LocationIds text as the
                // list.
                case "Device":
                    string DeviceFilterExpression = "";
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                            && HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0))
                        {
                            // Company ids 2 and 5 give Devices.CompanyId in (2,5,0). The table
                            // prefix is there because the condition targets the Devices table in
                            // the joined query.
                            DeviceFilterExpression = "Devices.CompanyId in (";
                            foreach (var companyid in objSystemUser.CompanyIds)
                            {
                                DeviceFilterExpression += companyid.ToString() + ",";
                            }
                            DeviceFilterExpression += "0)";

                            // Same placement rule as the company filters: before the first " order
                            // by" when present, with a leading " and " stripped when the filter
                            // held only the ORDER BY part.
                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                            {
                                int ind = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(ind, " and " + DeviceFilterExpression);
                                if (FilterExpression.StartsWith(" and "))
                                {
                                    FilterExpression = FilterExpression.Replace(" and ", "");
                                }
                            }
                            else if (FilterExpression != "")
                            {
                                FilterExpression = (FilterExpression + " and " + DeviceFilterExpression);
                            }
                            else
                            {
                                FilterExpression = DeviceFilterExpression;
                            }
                        }
                        // The location step depends only on IsAdmin and LocationIds, so it also
                        // applies to a user with no companies. LocationIds 4,6 gives
                        // Devices.DeviceLocation in (4,6), joined with and before any ORDER BY
                        // part, or used as the whole filter when none was set.
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && !(string.IsNullOrWhiteSpace(objSystemUser.LocationIds)))
                        {
                            string str = objSystemUser.LocationIds;
                            if (!string.IsNullOrWhiteSpace(str))
                            {
                                str = "Devices.DeviceLocation in (" + str + ")";
                            }
                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(str))
                            {
                                int ind = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(ind, " and " + str);
                            }
                            else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(str))
                            {
                                FilterExpression = (FilterExpression + " and " + str);
                            }
                            else if (!string.IsNullOrWhiteSpace(str))
                            {
                                FilterExpression = str;
                            }
                        }
                    }
                    strSQL = DatabaseGlobal.vw_Devices;
                    break;
                case "SearchDeviceUser":
                    strSQL = DatabaseGlobal.vw_SearchDeviceUsers;
                    break;
                case "DeviceLog":
                    strSQL = DatabaseGlobal.vw_DeviceLogs;
                    break;
                case "DeviceLogs_Desktop":
                    strSQL = DatabaseGlobal.vw_DeviceLogs_Desktop;
                    break;
                case "DeviceLogCloud":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_DeviceLogs_Cloud;
                    break;
                case "DeviceLogCloudCount":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_DeviceLogs_CloudCount;
                    break;
                case "VisitorDeviceLogs":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_VisitorDeviceLogs_Cloud;
                    break;
                case "WebDeviceLog":
                    strSQL = DatabaseGlobal.vw_WebDeviceLog;
                    break;
                case "BackupWebDeviceLog":
                    strSQL = DatabaseGlobal.vw_BackupWebDeviceLog;
                    break;
                // DeviceCommand here reads vw_DeviceCommands, while DeviceCommandForList below
                // reads vw_DeviceCommand, the text that DeviceCommand uses in the other two
                // methods.
                case "DeviceCommand":
                    strSQL = DatabaseGlobal.vw_DeviceCommands;
                    break;
                case "DeviceCommands_bck":
                    strSQL = DatabaseGlobal.vw_DeviceCommands_bck;
                    break;
                case "DeviceCommandWithNolock":
                    strSQL = DatabaseGlobal.vw_DeviceCommandWithNolock;
                    break;
                case "DeviceCommandForList":
                    strSQL = DatabaseGlobal.vw_DeviceCommand;
                    break;
                case "CanteenTimings":
                    strSQL = DatabaseGlobal.vw_CanteenTimings;
                    break;
                case "CanteenItems":
                    strSQL = DatabaseGlobal.vw_CanteenItems;
                    break;
                case "EmployeesBio":
                    strSQL = DatabaseGlobal.vw_EmployeesBios;
                    break;
                case "LeaveType":
                    strSQL = DatabaseGlobal.vw_LeaveType;
                    break;
                case "Shift":
                    strSQL = DatabaseGlobal.vw_Shift;
                    break;
                case "MultiShift":
                    strSQL = DatabaseGlobal.vw_MultiShift;
                    break;
                case "MultiShift_AttCalculation":
                    strSQL = DatabaseGlobal.vw_MultiShift_AttCalculation;
                    break;
                case "MultiShiftEmployeeShift":
                    strSQL = DatabaseGlobal.vw_MultiShiftEmployeeShift;
                    break;
                case "DepartmentMultiShift":
                    strSQL = DatabaseGlobal.vw_DepartmentMultiShift;
                    break;
                case "ShiftRoster":
                    strSQL = DatabaseGlobal.vw_ShiftRoster;
                    break;
                case "ShiftRosterShifts":
                    strSQL = DatabaseGlobal.vw_ShiftRosterShifts;
                    break;
                // Unlike the other cases, the Holiday query text itself is shortened when a filter
                // is given.
                case "Holiday":
                    strSQL = DatabaseGlobal.vw_Holidays;
                    // LastIndexOf is case-sensitive and Remove(-1) throws
                    // ArgumentOutOfRangeException, so with any filter the Holiday query text must
                    // contain " Order by" exactly. Everything from its last occurrence onward is
                    // cut.
                    if (FilterExpression != "") strSQL = strSQL.Remove(strSQL.LastIndexOf(" Order by")); // a filter cannot follow the view's order by
                    break;
                case "HolidaysBetweenDaysCount":
                    strSQL = DatabaseGlobal.vw_HolidaysBetweenDaysCount;
                    break;
                // Narrows by Departments.DepartmentId only for a non-admin web user who has at
                // least one company and a non-blank DepartmentIds. The companies themselves add no
                // condition in this case.
                case "DepartmentShift":
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                        && HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0)
                            && !string.IsNullOrWhiteSpace(objSystemUser.DepartmentIds))
                        {
                            string DepartmentIds = "";
                            // Blank entries from the comma split are skipped and a 0 closes the
                            // list, so 4,,9 gives Departments.DepartmentId in (4,9,0).
                            string[] strDeptIds = objSystemUser.DepartmentIds.Split(',');
                            for (int i = 0; i < strDeptIds.Length; i++)
                            {
                                string strId = strDeptIds[i];
                                if (!string.IsNullOrWhiteSpace(strId))
                                {
                                    DepartmentIds += strId + ",";
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(DepartmentIds))
                            {
                                DepartmentIds = "Departments.DepartmentId in (" + DepartmentIds + "0)";
                            }
                            // The department condition goes before the first " order by" when
                            // there is one, otherwise it is joined at the end with and.
                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(DepartmentIds))
                            {
                                int ind = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(ind, " and " + DepartmentIds);
                            }
                            else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(DepartmentIds))
                            {
                                FilterExpression = (FilterExpression + " and " + DepartmentIds);
                            }
                            else
                            {
                                FilterExpression = DepartmentIds;
                            }
                        }
                    }
                    // DepartmentShift takes the same query text whatever narrowing ran above.
                    strSQL = DatabaseGlobal.vw_DepartmentShift;
                    break;
                case "EmployeeShift":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeShift;
                    break;
                case "EmployeeLeaveEntry":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveEntry;
                    break;
                case "EmployeeOTApproved":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeOTApproved;
                    break;
                case "EmployeeCompOffEarned":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeCompOffEarned;
                    break;
                // Repeats the rules of GetEmployeeAccessWiseFilterExpression inline, with the same
                // Employees.* column names. A change made to one copy does not reach the other.
                case "EmployeeTransferHistory":

                    string strFilterExpression = "";
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                        && HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0))
                        {
                            strFilterExpression = "Employees.CompanyId in (";
                            foreach (var companyid in objSystemUser.CompanyIds)
                            {
                                strFilterExpression += companyid.ToString() + ",";
                            }
                            strFilterExpression += "0)";

                            // A user with no EmployeeReportingManagers rows is limited by company.
                            // A user who has rows is limited to the employees listed for them
                            // instead, and the company list built above is not used.
                            if (eTime_ExecuteScalarInt("Select count(*) from EmployeeReportingManagers where UserId=" + objSystemUser.UserId, AccountName) == 0)
                            {
                                if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                                {
                                    int ind = FilterExpression.ToLower().IndexOf(" order by");
                                    FilterExpression = FilterExpression.Insert(ind, " and " + strFilterExpression);
                                    if (FilterExpression.StartsWith(" and "))
                                    {
                                        FilterExpression = FilterExpression.Replace(" and ", "");
                                    }
                                }
                                else if (FilterExpression != "")
                                {
                                    FilterExpression = (FilterExpression + " and " + strFilterExpression);
                                }
                                else
                                {
                                    FilterExpression = strFilterExpression;
                                }
                            }
                            else
                            {
                                // Reads the employee ids assigned to this user. Rows 12 and 15
                                // give Employees.EmployeeId in (12,15), with no 0 added, because
                                // the count above showed at least one row.
                                string str = "select EmployeeId from EmployeeReportingManagers  where userid=" + objSystemUser.UserId;
                                DataTable dt = new DataTable();
                                dt = getDataGridRecordsWithSQL(str, "");
                                StringBuilder sb = new StringBuilder();
                                foreach (DataRow row in dt.Rows)
                                {
                                    sb.Append(row["EmployeeId"].ToString() + ",");
                                }
                                string strEmployeeIds = sb.ToString();
                                if (strEmployeeIds.EndsWith(","))
                                {
                                    strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(","));
                                }
                                strEmployeeIds = "Employees.EmployeeId in (" + strEmployeeIds + ")";
                                strFilterExpression = "";

                                // An empty or whitespace filter becomes just the employee list.
                                // Otherwise the list goes before any ORDER BY part or is joined at
                                // the end.
                                if (string.IsNullOrWhiteSpace(FilterExpression))
                                {
                                    FilterExpression = strEmployeeIds;
                                }
                                else if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(strEmployeeIds))
                                {
                                    int ind = FilterExpression.ToLower().IndexOf(" order by");
                                    FilterExpression = FilterExpression.Insert(ind, " and " + strEmployeeIds);
                                }
                                else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(strEmployeeIds))
                                {
                                    FilterExpression = (FilterExpression + " and " + strEmployeeIds);
                                }
                            }
                            // Department ids are added in both paths, with blanks skipped and a
                            // closing 0. By this point the filter is never empty, so the condition
                            // is always joined with and.
                            if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && !(string.IsNullOrWhiteSpace(objSystemUser.DepartmentIds)))
                            {
                                string DepartmentIds = "";
                                string[] strDeptIds = objSystemUser.DepartmentIds.Split(',');
                                for (int i = 0; i < strDeptIds.Length; i++)
                                {
                                    string strId = strDeptIds[i];
                                    if (!string.IsNullOrWhiteSpace(strId))
                                    {
                                        DepartmentIds += strId + ",";
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(DepartmentIds))
                                {
                                    DepartmentIds = "Employees.DepartmentId in (" + DepartmentIds + "0)";
                                }
                                if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(DepartmentIds))
                                {
                                    int ind = FilterExpression.ToLower().IndexOf(" order by");
                                    FilterExpression = FilterExpression.Insert(ind, " and " + DepartmentIds);
                                }
                                else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(DepartmentIds))
                                {
                                    FilterExpression = (FilterExpression + " and " + DepartmentIds);
                                }
                            }
                            // LocationIds is used verbatim as the list for Employees.Location and
                            // joined with and, before any ORDER BY part.
                            if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && !(string.IsNullOrWhiteSpace(objSystemUser.LocationIds)))
                            {
                                string str = objSystemUser.LocationIds;
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    str = "Employees.Location in (" + str + ")";
                                }
                                if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(str))
                                {
                                    int ind = FilterExpression.ToLower().IndexOf(" order by");
                                    FilterExpression = FilterExpression.Insert(ind, " and " + str);
                                }
                                else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(str))
                                {
                                    FilterExpression = (FilterExpression + " and " + str);
                                }
                            }
                        }
                    }
                    // EmployeeTransferHistory uses one query text; only the filter changes per
                    // user.
                    strSQL = DatabaseGlobal.vw_EmployeeTransferHistory;
                    break;
                case "EmployeeCompOffRequest":
                    strSQL = DatabaseGlobal.vw_EmployeeCompOffRequest;
                    break;
                case "EmployeeSpecialEntry":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_SpecialEntry;
                    break;
                // This AttendanceLogs case has no single-table setting and no ComplsFree switch.
                // The base fill and every month use the AttCalculation attendance query.
                case "AttendanceLogs":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs;
                    break;
                case "AttendanceLogsCloudMailer":
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogsCloudMailer;
                    break;
                case "AttendanceLogsGridDisplay":
                    strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplay;
                    break;
                case "AttendanceLogsGridDisplayCount":
                    strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplayCount;
                    break;
                // AttendanceLogsResign uses the AttCalculation query for the base fill, while each
                // month in the date loop uses the GridDisplay query.
                case "AttendanceLogsResign":
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs;
                    break;
                case "DeviceLogsResign":
                    strSQL = DatabaseGlobal.vw_DeviceLogsResign;
                    break;
                case "MessageLogs":
                    strSQL = DatabaseGlobal.vw_MessageLogs;
                    break;
                case "EmployeeLeaveCreditHistory":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveCreditHistory;
                    break;
                case "CreditEarnedLeaveHistory":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_CreditEarnedLeaveHistory;
                    break;
                case "EmployeeLeaveApprovers":
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveApprovers;
                    break;
                case "EmployeeOTApprovers":
                    strSQL = DatabaseGlobal.vw_EmployeeOTApprovers;
                    break;
                case "EmployeeExpenseClaimApprovers":
                    strSQL = DatabaseGlobal.vw_EmployeeExpenseClaimApprovers;
                    break;
                case "EmployeeOutDoorApprovers":
                    strSQL = DatabaseGlobal.vw_EmployeeOutDoorApprovers;
                    break;
                case "EmpAttRegularizeApprovers":
                    strSQL = DatabaseGlobal.vw_EmpAttRegularizeApprovers;
                    break;
                case "MultiShiftEmployees":
                    strSQL = DatabaseGlobal.vw_MultiShiftEmployees;
                    break;
                case "EmployeeHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeHistory;
                    break;
                case "LeaveTypeHistory":
                    strSQL = DatabaseGlobal.vw_LeaveTypeHistory;
                    break;
                case "AttProjects":
                    strSQL = DatabaseGlobal.vw_AttProjects;
                    break;
                case "EmployeeProjects":
                    strSQL = DatabaseGlobal.vw_EmployeeProjects;
                    break;
                case "DeviceTimeGroups":
                    strSQL = DatabaseGlobal.vw_DeviceTimeGroups;
                    break;
                case "EmploymentType":
                    strSQL = DatabaseGlobal.vw_EmploymentType;
                    break;
                case "Grade":
                    strSQL = DatabaseGlobal.vw_Grade;
                    break;
                case "Team":
                    strSQL = DatabaseGlobal.vw_Team;
                    break;
                case "LocationGroup":
                    strSQL = DatabaseGlobal.vw_LocationGroup;
                    break;
                case "ResignationReason":
                    strSQL = DatabaseGlobal.vw_ResignationReason;
                    break;
                case "DocumentMaster":
                    strSQL = DatabaseGlobal.vw_DocumentMaster;
                    break;
                case "EmployeeDocumentMaster":
                    strSQL = DatabaseGlobal.vw_EmployeeDocumentMaster;
                    break;
            }
            // The base query always runs once with the narrowed filter, before and regardless of
            // any date range.
            eTime_FillDataTableWithMaxRecords(strSQL, FilterExpression, objDataTable, MaxRecords, AccountName);
            // The loop starts at FromDate itself rather than the first of its month. AddMonths
            // clamps the day, so the 31st becomes the 30th or 28th, and the month still advances
            // by one each pass. ToDate must parse whenever FromDate is given.
            if (FromDate != "")
            {
                // Saved so each month's renaming starts from the narrowed filter, not from the
                // previous month's renamed text.
                string strFilterExpression = FilterExpression;
                DateTime dtFrom = Convert.ToDateTime(FromDate);
                DateTime dtTo = Convert.ToDateTime(ToDate);
                // Ranges within one year use a month test alone. A FromDate year later than the
                // ToDate year matches neither branch, so only the base rows are returned.
                if (dtFrom.Year == dtTo.Year)
                {
                    // A FromDate in March and a ToDate in May of the same year visit months 3, 4
                    // and 5. A FromDate month after the ToDate month makes the condition false at
                    // once.
                    for (DateTime dtLoop = dtFrom; dtLoop.Month <= dtTo.Month && dtLoop.Year == dtTo.Year; dtLoop = dtLoop.AddMonths(1))
                    {
                        try
                        {
                            DataTable dtTemp = new DataTable();
                            // The device-log entities in this loop rename only the query text, and
                            // the filter is passed as it stands. The attendance entities and
                            // DeviceLogsResign also rename table names in the saved filter.
                            if (EntityName == "DeviceLog")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "DeviceLogCloud")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs_Cloud.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "DeviceLogCloudCount")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs_CloudCount.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "VisitorDeviceLogs")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_VisitorDeviceLogs_Cloud.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "DeviceLogs_Desktop")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "WebDeviceLog")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_WebDeviceLog.Replace("DeviceLogs", strTableName);

                            }
                            else if (EntityName == "BackupWebDeviceLog")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_BackupWebDeviceLog.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogs")
                            {
                                // Attendance tables are always renamed here; there is no
                                // single-table check in this method.
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsCloudMailer")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogsCloudMailer.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsGridDisplay")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplay.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsGridDisplayCount")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplayCount.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsResign")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplay.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "DeviceLogsResign")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_DeviceLogsResign.Replace("DeviceLogs", strTableName);
                            }
                            // The row limit goes to this month's query alone, so each month can
                            // add up to that many rows.
                            eTime_FillDataTableWithMaxRecords(strSQL, FilterExpression, dtTemp, MaxRecords, AccountName);
                            // ImportRow copies each row, with its values and row state, into
                            // objDataTable. Columns that only dtTemp has are not added, unlike the
                            // Merge used in getDataGridRecords.
                            foreach (DataRow row in dtTemp.Rows)
                            {
                                objDataTable.ImportRow(row);
                            }
                            dtTemp.Dispose();
                        }
                        catch (Exception ex)
                        {
                            // A failed month is reported and skipped, and the loop goes on to the
                            // next month.
                            WriteLog3(ex.Message);
                        }
                    }
                }
                else if (dtTo.Year > dtFrom.Year)
                {
                    // The loop keeps going while the year is earlier, or the same year and the
                    // month is not past ToDate's. A FromDate in November and a ToDate in February
                    // of the next year visit November, December, January and February.
                    for (DateTime dtLoop = dtFrom; dtLoop.Year < dtTo.Year || (dtLoop.Year == dtTo.Year && dtLoop.Month <= dtTo.Month); dtLoop = dtLoop.AddMonths(1))
                    {
                        try
                        {
                            DataTable dtTemp = new DataTable();
                            if (EntityName == "DeviceLog")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "WebDeviceLog")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_WebDeviceLog.Replace("DeviceLogs", strTableName);

                            }
                            else if (EntityName == "DeviceLogCloud")
                            {
                                string strTableName = "DeviceLogs" + "_" + dtLoop.Month.ToString() + "_" + dtLoop.Year.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs_Cloud.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "VisitorDeviceLogs")
                            {
                                string strTableName = "DeviceLogs" + "_" + dtLoop.Month.ToString() + "_" + dtLoop.Year.ToString();
                                strSQL = DatabaseGlobal.vw_VisitorDeviceLogs_Cloud.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "BackupWebDeviceLog")
                            {
                                string strTableName = "DeviceLogs" + "_" + dtLoop.Month.ToString() + "_" + dtLoop.Year.ToString();
                                strSQL = DatabaseGlobal.vw_BackupWebDeviceLog.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "DeviceLogsResign")
                            {
                                string strTableName = "DeviceLogs" + "_" + dtLoop.Month.ToString() + "_" + dtLoop.Year.ToString();
                                FilterExpression = strFilterExpression.Replace("DeviceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_DeviceLogsResign.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogs")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsCloudMailer")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogsCloudMailer.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsGridDisplay")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplay.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "DeviceLogs_Desktop")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "DeviceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                strSQL = DatabaseGlobal.vw_DeviceLogs.Replace("DeviceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsGridDisplayCount")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplayCount.Replace("AttendanceLogs", strTableName);
                            }
                            else if (EntityName == "AttendanceLogsResign")
                            {
                                int t = dtLoop.Month;
                                int tt = dtLoop.Year;
                                string strTableName = "AttendanceLogs" + "_" + t.ToString() + "_" + tt.ToString();
                                FilterExpression = strFilterExpression.Replace("AttendanceLogs", strTableName);
                                strSQL = DatabaseGlobal.vw_AttendanceLogsGridDisplay.Replace("AttendanceLogs", strTableName);
                            }
                            // Entity names with no branch in this chain run the base query and
                            // filter again on each pass, and those rows are imported again.
                            eTime_FillDataTableWithMaxRecords(strSQL, FilterExpression, dtTemp, MaxRecords, AccountName);
                            foreach (DataRow row in dtTemp.Rows)
                            {
                                objDataTable.ImportRow(row);
                            }
                            dtTemp.Dispose();
                        }
                        catch (Exception ex)
                        {
                            WriteLog3(ex.Message);
                        }
                    }
                }
            }
            // The de-duplication runs inside a try, so a cast failure is passed to WriteLog3 and
            // the table is returned without de-duplication.
            try
            {
                if (EntityName == "AttendanceLogs")
                {
                    if (objDataTable.Rows.Count > 0)
                    {
                        // Keeps the first row for each employee and date, with EmployeeId read as
                        // Decimal on Oracle.
                        if (DatabaseType == "Oracle")
                        {
                            objDataTable = objDataTable.AsEnumerable()
                            .GroupBy(row => new
                            {
                                EmployeeId = row.Field<Decimal>("EmployeeId"),
                                Date = row.Field<DateTime>("AttendanceDate")
                            })
                             .Select(g => g.First())
                             .CopyToDataTable();
                        }
                        else
                        {
                            // Outside Oracle, EmployeeId must be stored as Int32 here, while
                            // getDataGridRecords groups on the raw column objects instead.
                            objDataTable = objDataTable.AsEnumerable()
                            .GroupBy(row => new
                            {
                                EmployeeId = row.Field<Int32>("EmployeeId"),
                                Date = row.Field<DateTime>("AttendanceDate")
                            })
                             .Select(g => g.First())
                             .CopyToDataTable();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog3(ex.Message);
            }
            // The base and monthly rows, cut to one row per employee and date for AttendanceLogs
            // when that step succeeded.
            return objDataTable;
        }

        /// <summary>
        /// Fills the caller's table in place with a single eTime_FillDataTable call. It has no date
        /// range and no de-duplication, and TopRecordsCount limits only the Employee and
        /// AttRegisterEmployee queries. The ref is never reassigned, so the caller's own table
        /// object receives the rows.
        /// </summary>
        public void getDataGridRecords(string EntityName, string FilterExpression, ref DataTable objDataTable, string AccountName = "",int TopRecordsCount = 0)
        {
            string strSQL = string.Empty;

            switch (EntityName)
            {
                case "CanteenMenu":
                    strSQL = DatabaseGlobal.vw_CanteenMenu;
                    break;
                case "EmployeeLoginHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeLoginHistory;
                    break;
                case "SystemUser":
                    strSQL = DatabaseGlobal.vw_SystemUsers;
                    break;
                case "PRoll_Month":
                    strSQL = DatabaseGlobal.vw_PRoll_Months;
                    break;
                case "DeviceGroup":
                    strSQL = DatabaseGlobal.vw_DeviceGroup;
                    break;
                case "PreserveEmployeeAttendance":
                    strSQL = DatabaseGlobal.vw_PreserveEmployeeAttendance;
                    break;
                case "DeleteEmployeesPushDeviceBio":
                    strSQL = DatabaseGlobal.vw_DeleteEmployeesPushDeviceBios;
                    break;
                case "Permission":
                    strSQL = DatabaseGlobal.vw_Permissions;
                    break;
                case "DailyLOPSettings":
                    strSQL = DatabaseGlobal.vw_DailyLOPSettings;
                    break;
                // Same company narrowing as the other two methods: CompanyId in (ids,0) for a
                // non-admin web user with companies, placed before any ORDER BY part.
                case "Company":
                    string CompanyFilterExpression = "";
                    if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                            && HttpContext.Current.Session["objSystemUser"] != null))
                    {
                        SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                        if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0))
                        {
                            CompanyFilterExpression = "CompanyId in (";
                            foreach (var companyid in objSystemUser.CompanyIds)
                            {
                                CompanyFilterExpression += companyid.ToString() + ",";
                            }
                            CompanyFilterExpression += "0)";

                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                            {
                                int ind = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(ind, " and " + CompanyFilterExpression);
                                if (FilterExpression.StartsWith(" and "))
                                {
                                    FilterExpression = FilterExpression.Replace(" and ", "");
                                }
                            }
                            else if (FilterExpression != "")
                            {
                                FilterExpression = (FilterExpression + " and " + CompanyFilterExpression);
                            }
                            else
                            {
                                FilterExpression = CompanyFilterExpression;
                            }
                        }
                    }
                    strSQL = DatabaseGlobal.vw_Companies;
                    break;
                case "EmployeesBiosWithcompanyDepartment":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeesBiosWithcompanyDepartment;
                    break;
                case "Category":
                    strSQL = DatabaseGlobal.vw_Categories;
                    break;
                case "EmploymentStatus":
                    strSQL = DatabaseGlobal.vw_EmploymentStatus;
                    break;
                case "CompanyDepartment":
                    strSQL = DatabaseGlobal.vw_Departments;
                    break;
                case "MultiShiftGroup":
                    strSQL = DatabaseGlobal.vw_MultiShiftGroups;
                    break;
                // Employee rows are access-narrowed first; the row limit below then changes only
                // the query text, not the filter.
                case "Employee":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_Employees;
                    // A TopRecordsCount of 0 or less leaves the query unlimited. On SQL Server,
                    // every exact "SELECT " in the text becomes "SELECT top N ", so 25 gives
                    // SELECT top 25. The match is case-sensitive, so this query text must use
                    // upper-case SELECT.
                    if (TopRecordsCount > 0)
                    {
                        if (DatabaseGlobal.DatabaseType == "SQL Server")
                        {
                            strSQL = strSQL.Replace("SELECT ", "SELECT top " + TopRecordsCount + " ");
                        }
                        else
                        {
                            // On other databases, FETCH FIRST N ROWS ONLY goes in front of each
                            // lowercase "order by " in the text, or at the end when the text has
                            // no order by at all.
                            if (strSQL.ToLower().Contains("order by"))
                            {
                                strSQL = strSQL.Replace("order by ", " FETCH FIRST " + TopRecordsCount + " ROWS ONLY order by ");
                            }
                            else
                            {
                                strSQL = strSQL + " FETCH FIRST " + TopRecordsCount + " ROWS ONLY";
                            }
                        }
                    }
                    break;
                case "EmployeeCount":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeCount;
                    break;
                case "AttRegisterEmployee":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_AttRegisterEmployee;
                    // Same limit rule as Employee, except that the SQL Server match is on
                    // lowercase "select ", so this query text must use that case.
                    if (TopRecordsCount > 0)
                    {
                        if (DatabaseGlobal.DatabaseType == "SQL Server")
                        {
                            strSQL = strSQL.Replace("select ", "select top " + TopRecordsCount + " ");
                        }
                        else
                        {
                            if (strSQL.ToLower().Contains("order by"))
                            {
                                strSQL = strSQL.Replace("order by ", " FETCH FIRST " + TopRecordsCount + " ROWS ONLY order by ");
                            }
                            else
                            {
                                strSQL = strSQL + " FETCH FIRST " + TopRecordsCount + " ROWS ONLY";
                            }
                        }
                    }
                    break;
                case "AttCalculation_EmployeeAuditDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeAuditDetails;
                    break;
                case "EmployeeFamilyMember":
                    strSQL = DatabaseGlobal.vw_EmployeeFamilyMembers;
                    break;
                case "Employees_Report":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_Employees_Report;
                    break;
                case "Device":
                    strSQL = DatabaseGlobal.vw_Devices;
                    break;
                case "DeviceDesktop":
                    strSQL = DatabaseGlobal.vw_DevicesDesktop;
                    break;
                case "DeviceLog":
                    strSQL = DatabaseGlobal.vw_DeviceLogs;
                    break;
                case "DeviceCommand":
                    strSQL = DatabaseGlobal.vw_DeviceCommand;
                    break;
                case "MultiShift":
                    strSQL = DatabaseGlobal.vw_MultiShift;
                    break;
                case "ExportDeviceLogs":
                    strSQL = DatabaseGlobal.vw_ExportDeviceLogs;
                    break;
                case "CanteenItems":
                    strSQL = DatabaseGlobal.vw_CanteenItems;
                    break;
                case "CanteenTiming":
                    strSQL = DatabaseGlobal.vw_CanteenTimings;
                    break;
                case "EmployeesBio":
                    strSQL = DatabaseGlobal.vw_EmployeesBios;
                    break;
                case "EmployeesPushDeviceBio":
                    strSQL = DatabaseGlobal.vw_EmployeesPushDeviceBios;
                    break;
                case "LeaveType":
                    strSQL = DatabaseGlobal.vw_LeaveType;
                    break;
                case "Shift":
                    strSQL = DatabaseGlobal.vw_Shift;
                    break;
                case "AttendanceLogShift":
                    strSQL = DatabaseGlobal.vw_AttendanceLogShift;
                    break;
                case "Holiday":
                    strSQL = DatabaseGlobal.vw_Holidays;
                    break;
                case "DepartmentShift":
                    strSQL = DatabaseGlobal.vw_DepartmentShift;
                    break;
                // In this method EmployeeShift and EmployeeSpecialEntry pass the filter without
                // access narrowing.
                case "EmployeeShift":
                    strSQL = DatabaseGlobal.vw_EmployeeShift;
                    break;
                case "EmployeeLeaveEntry":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_EmployeeLeaveEntry;
                    break;
                case "EmployeeSpecialEntry":
                    strSQL = DatabaseGlobal.vw_SpecialEntry;
                    break;
                // AttendanceLogs here reads only the base attendance query with the narrowed
                // filter; no monthly tables are read.
                case "AttendanceLogs":
                    FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression, AccountName);
                    strSQL = DatabaseGlobal.vw_AttCalculation_AttendanceLogs;
                    break;
                case "AttCalculation_EmployeeDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeDetails;
                    break;
                case "AttCalculation_DepartmentShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_DepartmentShiftDetails;
                    break;
                case "AttCalculation_ShiftRotationMasterShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_ShiftRotationMasterShiftDetails;
                    break;
                case "AttCalculation_DeviceLogsDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_DeviceLogsDetails;
                    break;
                case "AttCalculation_EmployeeLeaveEntry":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeLeaveEntry;
                    break;
                case "AttCalculation_DeviceDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_DeviceDetails;
                    break;
                case "AttCalculation_HolidayDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_HolidayDetails;
                    break;
                case "AttCalculation_LeaveTypeDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_LeaveTypeDetails;
                    break;
                case "AttCalculation_MasterSettingsDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_MasterSettingsDetails;
                    break;
                case "AttCalculation_ShiftDetails":
                    strSQL = DatabaseGlobal.vw_AttCalculation_ShiftDetails;
                    break;
                case "AttCalculation_Companies":
                    strSQL = DatabaseGlobal.vw_AttCalculation_Companies;
                    break;
                case "AttCalculation_Departments":
                    strSQL = DatabaseGlobal.vw_AttCalculation_Departments;
                    break;
                case "AttCalculation_Categories":
                    strSQL = DatabaseGlobal.vw_AttCalculation_Categories;
                    break;
                case "AttCalculation_EmployeeShift":
                    strSQL = DatabaseGlobal.vw_AttCalculation_EmployeeShift;
                    break;
                case "EmployeeHistory":
                    strSQL = DatabaseGlobal.vw_EmployeeHistory;
                    break;
                case "LeaveTypeHistory":
                    strSQL = DatabaseGlobal.vw_LeaveTypeHistory;
                    break;
                case "EmploymentType":
                    strSQL = DatabaseGlobal.vw_EmploymentType;
                    break;
                case "Grade":
                    strSQL = DatabaseGlobal.vw_Grade;
                    break;
                case "Team":
                    strSQL = DatabaseGlobal.vw_Team;
                    break;
                case "PRoll_SalaryHeads":
                    strSQL = DatabaseGlobal.vw_PRoll_SalaryHeads;
                    break;
                case "EmployeeDetails":
                    strSQL = DatabaseGlobal.vw_EmployeeDetails;
                    break;
            }
            // An EntityName with no case reaches the fill with empty query text.
            this.eTime_FillDataTable(strSQL, FilterExpression, objDataTable, AccountName);
        }

        /// <summary>
        /// Runs caller-supplied SQL with an empty filter, so the text goes to the fill helper
        /// unchanged and the rows land in the passed table.
        /// </summary>
        public void getDataGridRecordsWithSQL(string strSQL, ref DataTable objDataTable, string AccountName = "")
        {
            this.eTime_FillDataTable(strSQL, "", objDataTable, AccountName);
        }

        /// <summary>
        /// Same as the ref overload but returns a new table. GetEmployeeAccessWiseFilterExpression
        /// and the EmployeeTransferHistory case use it to read a user's reporting-manager employee
        /// ids.
        /// </summary>
        public DataTable getDataGridRecordsWithSQL(string strSQL, string AccountName = "")
        {
            DataTable objDataTable = new DataTable();
            this.eTime_FillDataTable(strSQL, "", objDataTable, AccountName);
            return objDataTable;
        }

        /// <summary>
        /// Any exception from the fill is caught and dropped. The caller gets the table as the fill
        /// left it, often empty, and cannot tell a failure from a query that found nothing.
        /// </summary>
        public DataTable getDataGridRecordsWithSQLWithTryCatch(string strSQL, string AccountName = "")
        {
            DataTable objDataTable = new DataTable();
            try
            {
                
                this.eTime_FillDataTable(strSQL, "", objDataTable, AccountName);
            }
            catch (Exception ex)
            {

            }
            return objDataTable;
        }

        /// <summary>
        /// Hands FilePath to the inherited eTimeMate_FillDataTableUsingXLXS. The table created
        /// first is replaced by the one the helper returns.
        /// </summary>
        public DataTable GetXLSXDataTable(string FilePath)
        {
            DataTable MyDataTable = new DataTable();
            MyDataTable = this.eTimeMate_FillDataTableUsingXLXS(FilePath);
            return (MyDataTable);
        }

        /// <summary>
        /// Returns the caller's filter with the session user's access conditions added, using the
        /// same placement rule each time: before the first " order by", else joined with and, else
        /// the whole filter. A non-admin web user with companies is limited by company, or, if they
        /// appear in EmployeeReportingManagers, to their listed employees. Department and location
        /// conditions follow. AccountName is used for the reporting-manager count query.
        /// </summary>
        public string GetEmployeeAccessWiseFilterExpression(string FilterExpression, string AccountName="")
        {
            // Holds the company condition. It is cleared on the reporting-manager path, where the
            // employee list takes its place.
            string strFilterExpression = "";
            if (DatabaseGlobal.IsWebApplication && (HttpContext.Current != null && HttpContext.Current.Session != null
                && HttpContext.Current.Session["objSystemUser"] != null))
            {
                SystemUser objSystemUser = (HttpContext.Current.Session["objSystemUser"]) as SystemUser;
                // Admins, users with no companies, and calls outside a web session get the filter
                // back as passed. The department and location rules sit inside this check, so a
                // user with no companies gets none of them either.
                if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && (objSystemUser.CompanyIds.Count > 0))
                {
                    strFilterExpression = "Employees.CompanyId in (";
                    foreach (var companyid in objSystemUser.CompanyIds)
                    {
                        strFilterExpression += companyid.ToString() + ",";
                    }
                    // Company ids 3 and 7 give Employees.CompanyId in (3,7,0); the 0 closes the
                    // list after the trailing comma.
                    strFilterExpression += "0)";

                    // A count of 0 means the user manages no one listed, so the company condition
                    // is used. Any other count switches to the explicit employee list built in the
                    // else branch.
                    if (eTime_ExecuteScalarInt("Select count(*) from EmployeeReportingManagers where UserId=" + objSystemUser.UserId,AccountName) == 0)
                    {
                        if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                        {
                            int ind = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(ind, " and " + strFilterExpression);
                            // When the filter held only an ORDER BY part, the insert at index 0
                            // leaves a leading " and ", which this Replace strips.
                            if (FilterExpression.StartsWith(" and "))
                            {
                                FilterExpression = FilterExpression.Replace(" and ", "");
                            }
                        }
                        else if (FilterExpression != "")
                        {
                            FilterExpression = (FilterExpression + " and " + strFilterExpression);
                        }
                        else
                        {
                            FilterExpression = strFilterExpression;
                        }
                    }
                    else
                    {
                        // Reads this user's employee ids. Rows 12 and 15 give Employees.EmployeeId
                        // in (12,15), with the trailing comma removed instead of closed with 0.
                        string str = "select EmployeeId from EmployeeReportingManagers  where userid=" + objSystemUser.UserId;
                        DataTable dt = new DataTable();
                        dt = getDataGridRecordsWithSQL(str,"");
                        StringBuilder sb = new StringBuilder();
                        foreach (DataRow row in dt.Rows)
                        {
                            sb.Append(row["EmployeeId"].ToString() + ",");
                        }
                        string strEmployeeIds = sb.ToString();
                        if (strEmployeeIds.EndsWith(","))
                        {
                            strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(","));
                        }
                        strEmployeeIds = "Employees.EmployeeId in (" + strEmployeeIds + ")";
                        strFilterExpression = "";

                        // An empty or whitespace filter becomes just the employee list. Otherwise
                        // the list goes before any ORDER BY part or is joined at the end.
                        if (string.IsNullOrWhiteSpace(FilterExpression))
                        {
                            FilterExpression = strEmployeeIds;
                        }
                        else if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(strEmployeeIds))
                        {
                            int ind = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(ind, " and " + strEmployeeIds);
                        }
                        else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(strEmployeeIds))
                        {
                            FilterExpression = (FilterExpression + " and " + strEmployeeIds);
                        }
                    }

                    // Blank entries from the split are skipped and a 0 closes the list, so 4,,9
                    // gives Employees.DepartmentId in (4,9,0). Both earlier paths leave the filter
                    // non-empty, so this condition is always joined with and.
                    if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && !(string.IsNullOrWhiteSpace(objSystemUser.DepartmentIds)))
                    {
                        string DepartmentIds = "";
                        string[] strDeptIds = objSystemUser.DepartmentIds.Split(',');
                        for (int i = 0; i < strDeptIds.Length; i++)
                        {
                            string strId = strDeptIds[i];
                            if (!string.IsNullOrWhiteSpace(strId))
                            {
                                DepartmentIds += strId + ",";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(DepartmentIds))
                        {
                            DepartmentIds = "Employees.DepartmentId in (" + DepartmentIds + "0)";
                        }
                        if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(DepartmentIds))
                        {
                            int ind = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(ind, " and " + DepartmentIds);
                        }
                        else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(DepartmentIds))
                        {
                            FilterExpression = (FilterExpression + " and " + DepartmentIds);
                        }
                    }
                    // LocationIds is used verbatim as the list: 4,6 gives Employees.Location in
                    // (4,6), joined with and before any ORDER BY part or at the end.
                    if ((!Convert.ToBoolean(objSystemUser.IsAdmin)) && !(string.IsNullOrWhiteSpace(objSystemUser.LocationIds)))
                    {
                        string str = objSystemUser.LocationIds;
                        if (!string.IsNullOrWhiteSpace(str))
                        {
                            str = "Employees.Location in (" + str + ")";
                        }
                        if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(str))
                        {
                            int ind = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(ind, " and " + str);
                        }
                        else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(str))
                        {
                            FilterExpression = (FilterExpression + " and " + str);
                        }
                    }
                }
            }
            // The filter, unchanged when no rule applied. Callers assign it back over their own
            // FilterExpression.
            return FilterExpression;
        }

        /// <summary>
        /// Only suppresses finalization. No fields are declared here and nothing from
        /// DatabaseGlobal is released, so a using block around this class frees nothing itself.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

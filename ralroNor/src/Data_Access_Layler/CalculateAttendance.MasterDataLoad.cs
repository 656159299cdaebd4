/*
 * Loads everything an attendance run needs for one date range and one set of departments and
 * employees. It cleans the comma-separated id lists and builds DataTable filter strings, with
 * dates between # marks. It then fills the shared Master_ tables for shifts, rotations, devices,
 * holidays, leave types, settings, companies, departments and categories, and gives several of
 * them primary keys so rows can be looked up with Rows.Find. From those tables it sets run-wide
 * flags and device filters, and copies the first settings row into App_MasterSettings_ fields. It
 * also removes auto-deducted leave entries in the range and creates an empty device-log table with
 * a fixed set of columns.
 */
#region Using Directives ................................
using System;
using System.Data;
using System.Data.SqlClient;

using System.Windows.Forms;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;
using System.Linq;
using eTimeMate;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using Newtonsoft.Json.Linq;
using System.Web.Configuration;
using MySql.Data.MySqlClient;
using ralroNor.ClassObj;
using System.Management;
using System.Linq.Expressions;
using log4net;

using Newtonsoft.Json;


using Newtonsoft.Json.Serialization;
using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;


#endregion

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance: DatabaseGlobal, IDisposable
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// These status codes include the ½ character, so any text compared against them must use
        /// exactly the same characters.
        /// </summary>
        public string[] AttendanceCalculationStatus = new string[] { "P", "A", "½P", "HP", "WOP", "WOA", "HOA", "H", "WO", "½PLD", "½PPLD", "ALD", "APLD", "½PCL", "½PL", "½PE", "ACL", };

        /// <summary>
        /// Shift working values are instance state. The values set here stay in place until some
        /// code assigns new ones.
        /// </summary>
        int App_Shift_ShiftId = 3;
        string App_Shift_ShiftScheduleType = "Static", App_Shift_ShiftCode = "", App_Shift_PartialDay = "", App_Shift_HalfDayDays = "", App_Shift_PartialDay2 = "", App_Shift_HalfDay2Days = "";
        string App_Category_DeductSinglePunchLeaveDay = "", App_Category_LateEarlyRecurringType = "";
        string App_Category_OTFormula = "", App_Category_WorkDurationFormula = "", App_Category_TotalDurationFormula = "", App_Category_WeeklyOff1Day = "", App_Category_WeeklyOff2Day = "", App_Category_WeeklyOff2days = "", App_Category_AbsentType = "", App_Category_ForSinglePunch = "";
        int? App_Category_MinOT = 0;
        bool App_Category_IsMarkWOAHOAforLDur = true, App_Category_IsMarkLateEarlyOnWo = true, App_Category_IsUseHHmmss = true;

        string App_Category_DeductContiLateLeaveDay = "", App_Category_DeductLateByLeaveDay = "", App_Category_DeductEarlyByLeaveDay = "";
        string App_Category_AbsentLeaveDuductionType = "", App_Category_AbsentLeaveDuductionFor = "", App_Category_DeductContiEarlyLeaveDay = "", App_Category_AbsentTypeConEarly = "";

        /// <summary>
        /// The constructor overwrites PunchBeginDuration, both MinDiff values and ShortLeaveTypeId
        /// from the settings row and a query, so these initial values do not survive construction.
        /// </summary>
        int App_MasterSettings_PunchBeginDuration = 1, App_MasterSettings_MinDiffBetweenTwoPunch = 1, App_MasterSettings_MinDiffBetweenTwoPunch2 = 1, App_MasterSettings_ShortLeaveTypeId = 1;
        string App_MasterSettings_ShiftBeginTime = "", App_MasterSettings_ShiftEndTime = "", App_MasterSettings_AttendanceYearStartMonth = "", App_MasterSettings_AttendanceYearStartDate = "";
        /// <summary>
        /// The constructor falls back to 1, not 31, when the setting is null, so 31 never remains
        /// after construction.
        /// </summary>
        int App_MasterSettings_AttendanceLockOn = 31;
        /// <summary>
        /// A value of -1 means no work code is configured. The constructor also stores -1 when the
        /// settings column is null, and it does the same for the three work codes below.
        /// </summary>
        int App_MasterSettings_InWorkCode = -1;
        int App_MasterSettings_OutWorkCode = -1;
        int App_MasterSettings_BreakOutWorkCode = -1;
        int App_MasterSettings_BreakInWorkCode = -1;
        string App_MasterSettings_OptionalHolidayType = "RestrictedHoliday";
        string App_MasterSettings_CalcAutoShiftAsPer = "ShiftBeginTime";
        /// <summary>
        /// The constructor turns a null setting into false, so this initial true is replaced
        /// whenever the constructor runs.
        /// </summary>
        bool App_MasterSettings_CDiffDaySBeginInTime = true;
        /// <summary>
        /// Holds a comma-separated list of device ids that the constructor builds from devices
        /// marked as alternate in/out.
        /// </summary>
        string DeviceIds = "";

        int App_Employee_CategoryId = 1;
        string App_Employee_EmployeeCodeInDevice = "", App_Employee_EmployeeName = "", App_Employee_EmployeeCode = "";
        int App_Employee_CompanyId = 1, App_Employee_DepartmentId = 1;
        /// <summary>
        /// The constructor turns these two fields into DataTable filter clauses, an "in" list and a
        /// "not in" list of device ids.
        /// </summary>
        string OnlyAttendanceDevicesIds = "";
        string OnlyNonAttendanceDevicesIds = "";

        /// <summary>
        /// Dates arrive as strings and are pasted directly between # marks in DataTable filter
        /// expressions. The id lists are comma-separated strings that may end with one trailing
        /// comma.
        /// </summary>
        public CalculateAttendance(string FromDate, string ToDate, string DepartmentsIds, string EmployeesIds, string EmployeeCodeInDevices = "")
        {
            // The results are thrown away, but Convert.ToDateTime throws FormatException on text
            // it cannot parse. A bad date therefore stops construction before it is pasted into
            // any filter string.
            Convert.ToDateTime(FromDate);
            Convert.ToDateTime(ToDate);
            DataGridDAL objDataGrid = new DataGridDAL();
            var _with4 = objDataGrid;
            var DepartmentShiftFilterExpression = string.Empty;
            var DeviceFilterExpression = string.Empty;
            var HolidayFilterExpression = string.Empty;
            var LeaveTypeFilterExpression = string.Empty;
            var LeaveFilterExpression = string.Empty;
            var SettingsFilterExpression = string.Empty;
            var SpecialEntryFilterExpression = string.Empty;
            var FlexibleShiftFilterExpression = string.Empty;

            var ShiftRotationFilterExpression = string.Empty;

            SettingsDAL objSetting = new SettingsDAL();
            // Parallel attendance export details come from SettingsDAL and are stored in a field
            // that the wider class shares.
            objParallelAttExport = objSetting.GetParallelAttExportDetails();
            // Only one trailing comma is removed, so "4,7," becomes "4,7". The device-code list
            // below is trimmed this way but does not go through ToIdList.
            if (EmployeesIds.EndsWith(","))
                EmployeesIds = EmployeesIds.Remove(EmployeesIds.LastIndexOf(','));
            if (DepartmentsIds.EndsWith(","))
                DepartmentsIds = DepartmentsIds.Remove(DepartmentsIds.LastIndexOf(','));
            if (EmployeeCodeInDevices.EndsWith(","))
                EmployeeCodeInDevices = EmployeeCodeInDevices.Remove(EmployeeCodeInDevices.LastIndexOf(','));
            // ToIdList parses each id as a long, so " 4, 7,,9" becomes "4,7,9". A non-numeric
            // entry throws, which keeps the lists safe to paste into "in (...)" clauses.
            EmployeesIds = ToIdList(EmployeesIds);
            DepartmentsIds = ToIdList(DepartmentsIds);

            ///Select data for leave            


            LeaveFilterExpression = DatewiseFilterExpressionwithFromDateAndTodate("", "LeaveDate", FromDate, ToDate);
            // Both the employee restriction and IsApproved=true are added only when employees were
            // given. With an empty employee list, approval is not filtered here.
            if (EmployeesIds != "")
                LeaveFilterExpression += " and EmployeeId in (" + EmployeesIds + ")  and IsApproved=true";
            // This clause is always appended, so the expression never ends with a dangling "and".
            LeaveFilterExpression += " and EmployeeLeaveEntryId>0";

            SpecialEntryFilterExpression = DatewiseFilterExpressionwithFromDateAndTodate("", "SpecialEntryDate", FromDate, ToDate);
            // The column name is qualified with Employees, unlike the leave filter, because the
            // special-entry source carries a column from that table.
            if (EmployeesIds != "")
                SpecialEntryFilterExpression += " and Employees.EmployeeId in (" + EmployeesIds + ")  and IsApproved=true";
            SpecialEntryFilterExpression += " and EmployeeSpecialEntryId>0";


            //Select data for employees                
            DepartmentShiftFilterExpression = " ShiftDate between #" + FromDate + "# and #" + ToDate + "# and ";
            if (DepartmentsIds != "")
            {
                DepartmentShiftFilterExpression += " DepartmentId in (" + DepartmentsIds + ") and ";
            }
            DepartmentShiftFilterExpression += " DepartmentShiftId>0";

            // Rotation rows are filtered by date only, not by department or employee.
            ShiftRotationFilterExpression = " ShiftDate between #" + FromDate + "# and #" + ToDate + "# ";
            try
            {
                // If loading fails, the error is logged and the field keeps whatever value it had
                // before. Later code that reads it must cope with that.
                Master_DepartmentShiftDetails = _with4.getDataGridRecords("AttCalculation_DepartmentShiftDetails", DepartmentShiftFilterExpression, "", "", "");
            }
            catch (Exception ex) { WriteLog3("Master_DepartmentShiftDetails " + ex.Message); }
            // This load and the other loads without a try block let exceptions escape from the
            // constructor.
            Master_ShiftRosterDetails = _with4.getDataGridRecords("ShiftRoster", "");

            // The key is the pair ShiftRotationMasterId and ShiftDate, which lets code find one
            // shift per rotation per day. If two rows share that pair, setting the key throws, and
            // the error is only logged.
            try { Master_ShiftRotationMasterShiftDetails = _with4.getDataGridRecords("AttCalculation_ShiftRotationMasterShiftDetails", ShiftRotationFilterExpression); Master_ShiftRotationMasterShiftDetails.PrimaryKey = new DataColumn[] { Master_ShiftRotationMasterShiftDetails.Columns["ShiftRotationMasterId"], Master_ShiftRotationMasterShiftDetails.Columns["ShiftDate"] }; } catch (Exception ex) { WriteLog3("Master_ShiftRotationMasterShiftDetails " + ex.Message); }

            try

            {

                // Fills every missing ToDate with that row's AttendanceDate across the whole
                // table, not just the requested range. It runs every time this class is
                // constructed.
                string UpdateToDate = "Update preserveemployeeattendance set ToDate=AttendanceDate where ToDate is null";

                eTime_ExecuteNonQuery(UpdateToDate);

            }

            catch (Exception ex) { WriteLog3("Master_DeviceDetails " + ex.Message); }
            // The device filter is empty, so every device is loaded. Devices are keyed by
            // DeviceId.
            try { Master_DeviceDetails = _with4.getDataGridRecords("AttCalculation_DeviceDetails", DeviceFilterExpression); Master_DeviceDetails.PrimaryKey = new DataColumn[] { Master_DeviceDetails.Columns["DeviceId"] } ; } catch (Exception ex) { WriteLog3("Master_DeviceDetails " + ex.Message); }
            // This loop reads Master_DeviceDetails, so it depends on the load just above having
            // produced a table.
            foreach (DataRow dr in Master_DeviceDetails.Rows)
            {
                // A device whose type is null counts as an attendance device.
                string DeviceType = (dr["DeviceType"] == DBNull.Value ? "Attendance" : dr["DeviceType"].ToString());
                if (DeviceType == "Attendance")
                {
                    // Each id is followed by a comma, and the next statement closes the list.
                    OnlyAttendanceDevicesIds += dr["DeviceId"].ToString() + ",";
                }
                if (DeviceType != "Attendance")
                {
                    OnlyNonAttendanceDevicesIds += dr["DeviceId"].ToString() + ",";
                }
            }
            // A constant is appended to close the list, so the clause is never "in ()" even when
            // no device matches. For attendance devices 3 and 4 it reads: DeviceId in (3,4,0).
            OnlyAttendanceDevicesIds = " DeviceId in (" + OnlyAttendanceDevicesIds + "0)";
            // The same closing step applies to the exclusion list. With no non-attendance devices
            // it becomes: DeviceId not in (2).
            OnlyNonAttendanceDevicesIds = " DeviceId not in (" + OnlyNonAttendanceDevicesIds + "2)";
            // Holidays are keyed by CompanyId and HolidayDate, so each company can have at most
            // one row per date. The filter is empty, so every holiday is loaded.
            try { Master_HolidayDetails = _with4.getDataGridRecords("AttCalculation_HolidayDetails", HolidayFilterExpression); Master_HolidayDetails.PrimaryKey = new DataColumn[] { Master_HolidayDetails.Columns["CompanyId"] , Master_HolidayDetails.Columns["HolidayDate"] } ; }  catch (Exception ex) { WriteLog3("Master_HolidayDetails " + ex.Message); }
            try { Master_LeaveTypeDetails = _with4.getDataGridRecords("AttCalculation_LeaveTypeDetails", LeaveTypeFilterExpression); Master_LeaveTypeDetails.PrimaryKey = new DataColumn[] { Master_LeaveTypeDetails.Columns["LeaveTypeId"] }; }  catch (Exception ex) { WriteLog3("Master_LeaveTypeDetails " + ex.Message); }
            // Only row 0 of this table is read later in the constructor, so the table must contain
            // at least one row.
            Master_MasterSettingsDetails = _with4.getDataGridRecords("AttCalculation_MasterSettingsDetails", "");
            // SettingsFilterExpression is never assigned, so every shift is loaded and keyed by
            // ShiftId.
            try { Master_ShiftDetails = _with4.getDataGridRecords("AttCalculation_ShiftDetails", SettingsFilterExpression); Master_ShiftDetails.PrimaryKey = new DataColumn[] { Master_ShiftDetails.Columns["ShiftId"] }; }  catch (Exception ex) { WriteLog3("Master_ShiftDetails " + ex.Message); }
            Master_ShiftGroupDetails = _with4.getDataGridRecords("AttCalculation_ShiftGroup", "");
            try { Master_FlexibleShiftDetails = _with4.getDataGridRecords("AttCalculation_FlexibleShiftDetails", FlexibleShiftFilterExpression); Master_FlexibleShiftDetails.PrimaryKey = new DataColumn[] { Master_FlexibleShiftDetails.Columns["ShiftId"] } ; }  catch (Exception ex) { WriteLog3("Master_FlexibleShiftDetails " + ex.Message); }
            Master_CompanyDetails = _with4.getDataGridRecords("AttCalculation_Companies", "");
            Master_CompanyDepartmentDetails = _with4.getDataGridRecords("AttCalculation_Departments", "");
            Master_CategoryDetails = _with4.getDataGridRecords("AttCalculation_Categories", "");
            Master_DailyLOPSettings = _with4.getDataGridRecords("DailyLOPSettings", "");
            var objCustomizeStatusCodeDAL = new CustomizeStatusCodeDAL();
            objCustomizeStatusCodeDataTable = new DataTable();
            // Customized status codes are loaded into a shared table, replacing the empty
            // DataTable created on the line before.
            objCustomizeStatusCodeDataTable = objCustomizeStatusCodeDAL.getCustomizeStatusCode();

            // A shift whose BeginTime is later than its EndTime, such as 22:00 to 06:00, crosses
            // midnight. The first such shift sets the flag, and the loop then stops.
            foreach (DataRow dr in Master_ShiftDetails.Rows)
            {
                if (Convert.ToDateTime(dr["BeginTime"]) > Convert.ToDateTime(dr["EndTime"]))
                {
                    App_Master_IsNightShiftExists = true;
                    break;
                }
            }
            // The same flag is also set by category settings, so it can be true even when no shift
            // crosses midnight.
            foreach (DataRow dr in Master_CategoryDetails.Rows)
            {
                bool IsDeductCon_Le_Ab_LateByDays = (bool)(dr["IsDeductCon_Le_Ab_LateByDays"] != DBNull.Value && Convert.ToBoolean(dr["IsDeductCon_Le_Ab_LateByDays"]));
                bool IsDeductContiLateLeave = (bool)(dr["IsDeductContiLateLeave"] != DBNull.Value && Convert.ToBoolean(dr["IsDeductContiLateLeave"]));
                bool IsMark = (bool)(dr["IsMark"] != DBNull.Value && Convert.ToBoolean(dr["IsMark"]));
                bool IsDeductCon_Le_Ab_EarlyByDays = (dr["IsDeductCon_Le_Ab_EarlyByDays"] != DBNull.Value && Convert.ToBoolean(dr["IsDeductCon_Le_Ab_EarlyByDays"]));
                bool IsDeductContiEarlyLeave = (bool)(dr["IsDeductContiEarlyLeave"] != DBNull.Value && Convert.ToBoolean(dr["IsDeductContiEarlyLeave"]));
                bool IsMarkHalfDay_EarlyGoing = (bool)(dr["IsMarkHalfDay_EarlyGoing"] != DBNull.Value && Convert.ToBoolean(dr["IsMarkHalfDay_EarlyGoing"]));
                var IsPrefixMarkWOAndHAbsent = dr["IsPrefixMarkWOAndHAbsent"] != DBNull.Value && Convert.ToBoolean(dr["IsPrefixMarkWOAndHAbsent"]);
                var IsSuffixMarkWOAndHAbsent = dr["IsSuffixMarkWOAndHAbsent"] != DBNull.Value && Convert.ToBoolean(dr["IsSuffixMarkWOAndHAbsent"]);
                var IsBothMarkWOAndHAbsent = dr["IsBothMarkWOAndHAbsent"] != DBNull.Value && Convert.ToBoolean(dr["IsBothMarkWOAndHAbsent"]);
                // The flag is set when late deduction by days is on together with continuous late
                // leave or IsMark, or when the matching early-going settings are on. For example,
                // IsDeductCon_Le_Ab_LateByDays=true and IsMark=true is enough. The
                // non-short-circuit | gives the same result as || here because both operands are
                // already computed.
                if ((IsDeductCon_Le_Ab_LateByDays && (IsDeductContiLateLeave | IsMark)) || (IsDeductCon_Le_Ab_EarlyByDays && (IsDeductContiEarlyLeave | IsMarkHalfDay_EarlyGoing)))
                {
                    App_Master_IsNightShiftExists = true;
                    break;
                }
            }

            //Logic for DeleteEmployeeLeaveEntryofAutoDeductionBetweenDates 
            try
            {
                // Auto-deducted leave entries for the cleaned employee list and date range are
                // deleted before recalculation. If deletion fails, the error is logged and
                // construction continues.
                EmployeeLeaveEntryDAL objLE = new EmployeeLeaveEntryDAL();
                objLE.DeleteEmployeeLeaveEntryofAutoDeductionBetweenDates(EmployeesIds, FromDate, ToDate);
            }
            catch (Exception e) { WriteLog3("DeleteEmployeeLeaveEntryofAutoDeductionBetweenDates " + e.Message); }

            #region "Master Data"
            //MasterSettings


            var _with6 = Master_MasterSettingsDetails.Rows[0];
            // A null value becomes 0, not the field's initial 1.
            App_MasterSettings_PunchBeginDuration = (_with6["PunchBeginDuration"] == DBNull.Value ? 0 : Convert.ToInt32(_with6["PunchBeginDuration"]));
            IsCheckAttRecalculation = (bool)(_with6["IsCheckAttRecalculation"] != DBNull.Value && Convert.ToBoolean(_with6["IsCheckAttRecalculation"]));
            App_MasterSettings_MinDiffBetweenTwoPunch = (_with6["MinDiffBetweenTwoPunch"] == DBNull.Value ? 0 : Convert.ToInt32(_with6["MinDiffBetweenTwoPunch"]));
            // The second value starts equal to the first and can diverge later because it is kept
            // as a separate field.
            App_MasterSettings_MinDiffBetweenTwoPunch2 = App_MasterSettings_MinDiffBetweenTwoPunch;
            // A stored time such as "09.30" becomes "09:30", so the text can later be parsed as a
            // time.
            App_MasterSettings_ShiftBeginTime = Convert.ToString(_with6["ShiftBeginTime"]).Replace(".", ":");
            App_MasterSettings_ShiftEndTime = Convert.ToString(_with6["ShiftEndTime"]).Replace(".", ":");
            // AttendanceYearStartOn is split on '-', with the day first and the month second, so
            // "01-04" gives day "01" and month "04". A value without '-' makes the month line
            // throw IndexOutOfRangeException.
            App_MasterSettings_AttendanceYearStartDate = Convert.ToString(_with6["AttendanceYearStartOn"]).Split('-')[0];
            App_MasterSettings_AttendanceYearStartMonth = Convert.ToString(_with6["AttendanceYearStartOn"]).Split('-')[1];
            // This line has no null check, so the column must hold a value for Convert.ToBoolean
            // to succeed. The same applies to IsDeviceCodeSame and IsAutoShift below.
            App_MasterSettings_IsFixedShift = Convert.ToBoolean(_with6["IsFixedShift"]);
            App_MasterSettings_IsSDNameInPRecords = (bool)(_with6["IsSDNameInPRecords"] != DBNull.Value && Convert.ToBoolean(_with6["IsSDNameInPRecords"]));
            App_MasterSettings_IsAutoRejectLeave = (bool)(_with6["IsAutoRejectLeave"] != DBNull.Value && Convert.ToBoolean(_with6["IsAutoRejectLeave"]));
            App_MasterSettings_IsSetStatusAsP1P2 = (bool)(_with6["IsSetStatusAsP1P2"] != DBNull.Value && Convert.ToBoolean(_with6["IsSetStatusAsP1P2"]));
            // Unlike its neighbours, this setting treats null as true.
            App_MasterSettings_IsSingleAttTable = (bool)(_with6["IsSingleAttTable"] == DBNull.Value || Convert.ToBoolean(_with6["IsSingleAttTable"]));
            App_MasterSettings_ChpredayshiftForNS = (bool)(_with6["ChpredayshiftForNS"] != DBNull.Value && Convert.ToBoolean(_with6["ChpredayshiftForNS"]));
            App_MasterSettings_AutoGrantAutoForwardCOff = (bool)(_with6["AutoGrantAutoForwardCOff"] != DBNull.Value && Convert.ToBoolean(_with6["AutoGrantAutoForwardCOff"]));

            // Values are converted with Convert.ToInt16, so a value outside the short range
            // throws. A null becomes -1.
            App_MasterSettings_InWorkCode = _with6["InWorkCode"] != System.DBNull.Value ? Convert.ToInt16(_with6["InWorkCode"]) : -1;
            App_MasterSettings_OutWorkCode = _with6["OutWorkCode"] != System.DBNull.Value ? Convert.ToInt16(_with6["OutWorkCode"]) : -1;
            App_MasterSettings_BreakOutWorkCode = _with6["BreakOutWorkCode"] != System.DBNull.Value ? Convert.ToInt16(_with6["BreakOutWorkCode"]) : -1;
            App_MasterSettings_BreakInWorkCode = _with6["BreakInWorkCode"] != System.DBNull.Value ? Convert.ToInt16(_with6["BreakInWorkCode"]) : -1;
            try
            {
                // Any exception while reading IsCloudApp is swallowed, leaving the field with its
                // previous value.
                App_MasterSettings_IsCloudApp = _with6["IsCloudApp"] != System.DBNull.Value ? Convert.ToInt16(_with6["IsCloudApp"]) : 0;
            } 
            catch (Exception) { }
            App_MasterSettings_IsDeviceCodeSame = Convert.ToBoolean(_with6["IsDeviceCodeSame"]);
            App_MasterSettings_IsAutoShift = Convert.ToBoolean(_with6["IsAutoShift"]);
            // A null value becomes 1.
            App_MasterSettings_AttendanceLockOn = (_with6["AttendanceLockOn"] == DBNull.Value ? 1 : Convert.ToInt32(_with6["AttendanceLockOn"]));
            App_MasterSettings_OptionalHolidayType = ( _with6["OptionalHolidayType"]== DBNull.Value ? "RestrictedHoliday" : Convert.ToString(_with6["OptionalHolidayType"]));
            App_MasterSettings_CalcAutoShiftAsPer = (_with6["CalcAutoShiftAsPer"] == DBNull.Value ? "ShiftBeginTime" : Convert.ToString(_with6["CalcAutoShiftAsPer"]));
            // A null value becomes false.
            App_MasterSettings_CDiffDaySBeginInTime = (bool)(_with6["CDiffDaySBeginInTime"] != DBNull.Value && Convert.ToBoolean(_with6["CDiffDaySBeginInTime"]));
            App_MasterSettings_IsValidateWoHoExists = (bool)(_with6["IsValidateWoHoExists"] != DBNull.Value && Convert.ToBoolean(_with6["IsValidateWoHoExists"]));
            App_MasterSettings_IsCheckCateroryWiseDevice = (bool)(_with6["IsCheckCateroryWiseDevice"] != DBNull.Value && Convert.ToBoolean(_with6["IsCheckCateroryWiseDevice"]));
            // The C# string "\\" is a single backslash, so the expression matches DeviceDirection
            // values equal to 'Alternate In\Out Device'.
            foreach (DataRow drrr in Master_DeviceDetails.Select("DeviceDirection='Alternate In\\Out Device'")) // Finding altername in and out devices
                DeviceIds += drrr["DeviceId"].ToString() + ",";
            // Adding 5 at the end also means the list never ends with a comma.
            DeviceIds += "5"; //Manual in Device Id
            // TOP 1 is SQL Server syntax. Oracle gets a ROWNUM version instead, and every other
            // DatabaseType value uses the TOP query.
            string ShortLeaveTypeIdQuery = "Select top 1 LeaveTypeId from LeaveTypes where IsShortLeave=1 and RecordStatus=1";
            if(DatabaseType =="Oracle")
            {
                ShortLeaveTypeIdQuery = "select LeaveTypeId from LeaveTypes where IsShortLeave=1 and RecordStatus=1 and ROWNUM <= 1 ";
            }
            // The id of the first active short-leave type is stored as a field.
            App_MasterSettings_ShortLeaveTypeId = eTime_ExecuteScalarInt(ShortLeaveTypeIdQuery);

            // Looks for one admin user who is not a manager and has IsComplnFreeLogin set. The
            // flag below is set only when the returned id is greater than 0.
            string ComplnFreeLoginQuery = "select top 1 UserId from systemusers where IsComplnFreeLogin=1 and IsManager=0 and IsAdmin=1";
            if(DatabaseType =="Oracle")
            {
                ComplnFreeLoginQuery = "select UserId from systemusers where IsComplnFreeLogin=1 and IsManager=0 and IsAdmin=1 and ROWNUM <= 1 ";
            }
            ////'Compliance Login Enbled in Attendance Setting And Admin Users Availble
            if (eTime_ExecuteScalarInt(ComplnFreeLoginQuery) > 0)
            {
                App_IsCompianceFreeLoginAvailable = true;
            }


            // This table only defines the columns here. Rows added to it later must follow this
            // shape, such as Int32 ids and a DateTime LogDate.
            Employee_DeviceLogsDetails = new DataTable();
            Employee_DeviceLogsDetails.Columns.Add("DeviceLogId", typeof(Int32));

            Employee_DeviceLogsDetails.Columns.Add("DownloadDate", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("UserId", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("LogDate", typeof(DateTime));
            Employee_DeviceLogsDetails.Columns.Add("Direction", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("AlternateAttDirection", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("AttDirection", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("StatusCode", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("WorkCode", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("DeviceSName", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("DeviceId", typeof(Int32));
            Employee_DeviceLogsDetails.Columns.Add("SerialNumber", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("AttenndanceMarkingType", typeof(string));
            Employee_DeviceLogsDetails.Columns.Add("Temperature", typeof(string));
            #endregion




        }

        /// <summary>
        /// Splits on commas, trims each part, drops empty parts, parses each part as an
        /// invariant-culture long and joins the results back together. An empty input gives an
        /// empty string, and text that is not a number throws FormatException.
        /// </summary>
        private static string ToIdList(string ids)
        {
            return string.Join(",", ids.Split(',')
                .Select(id => id.Trim())
                .Where(id => id != "")
                .Select(id => long.Parse(id, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Builds a clause that matches records overlapping the range F to T. It matches when the
        /// record's start column lies within F..T, when the hard-coded ToDate column lies within
        /// F..T, or when the start is on or before F and ToDate is on or after T. A record running
        /// from before F to midway through the range matches through the second test. If
        /// FilterExpression is not empty, the clause is joined to it with "and".
        /// </summary>
        public static string DatewiseFilterExpressionwithFromDateAndTodate(string FilterExpression, string FromDateName, string FromDate, string ToDate)
        {
            if ((FilterExpression != ""))
                FilterExpression += " and ((" + FromDateName + " >= #" + FromDate + "# and ";
            else
                FilterExpression = "  ((" + FromDateName + " >= #" + FromDate + "# and ";
            // With FromDateName LeaveDate the first test reads: ((LeaveDate >= #F# and LeaveDate
            // <= #T#) or. The other two tests always compare ToDate, whatever column name was
            // passed.
            FilterExpression = FilterExpression + FromDateName + " <= #" + ToDate + "#) or ";
            FilterExpression = FilterExpression + " (ToDate >= #" + FromDate + "# and ";
            FilterExpression = FilterExpression + " ToDate <= #" + ToDate + "# ) or ";
            FilterExpression = FilterExpression + " (" + FromDateName + " <= #" + FromDate + "# and ";
            FilterExpression = FilterExpression + " ToDate >= #" + ToDate + "# ))";

            return FilterExpression;
        }
    }
}

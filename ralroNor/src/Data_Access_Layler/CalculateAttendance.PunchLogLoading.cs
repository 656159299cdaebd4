/*
 * Loads, for one employee and a date range, the raw device punches and the stored daily attendance
 * rows that the attendance calculation reads. Both windows are widened by a day, or by a month for
 * lateness rules, so that shifts crossing midnight and rules that look back have data. Punches
 * come from one DeviceLogs table per calendar month and are merged into
 * Employee_DeviceLogsDetails, optionally narrowed to the devices of the employee's category.
 * Attendance rows come from monthly AttendanceLogs tables or from one shared AttendanceLogs table,
 * depending on a master setting. A second routine rewrites a stored day as half present and half
 * leave, and two more dispose the DataTables held in fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Web;
using System.Data.SqlClient;
using System.Windows;
using log4net;
using log4net.Config;
using eTimeMate;
namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, System.IDisposable
    {
        /// <summary>
        /// Fills Employee_DeviceLogsDetails and Employee_AttendanceLogsDetails, and
        /// Employee_AttendanceLogsDetailsForContinuousLate when lateness rules need it, for one
        /// employee. It reads objEmployeeDataRow, Master_DeviceDetails and the App_ settings, so
        /// these must be set first. FromDate and ToDate are parsed with Convert.ToDateTime under
        /// the current culture, and an unparsable value throws before any query runs.
        /// </summary>
        void FillDeviceLogsAndAttendanceLogsTable(string FromDate, string ToDate, string EmployeeId)
        {
            // Round-tripping through Int64 drops leading zeros and spaces, so the value
            // concatenated unquoted into every query below is a plain number; non-numeric input
            // throws here.
            EmployeeId = Convert.ToInt64(EmployeeId).ToString();
            // ToDate is cut to its date part in yyyy-MM-dd form and then used unchanged as the
            // upper bound of every attendance query.
            ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
            Employee_DeviceLogsDetails = new System.Data.DataTable();
            // PunchRecords is selected as an empty string, so the result carries that column
            // without reading it from the table.
            string AttColumns = "AttendanceLogId,DeductedBreakDuration,EmployeeId,AttendanceDate,DetailedStatus,InTime,ispartialday,IsonSpecialOff,Status,IsOnRestrictedHoliday,IsOverTimeOverride,Duration,TotalDuration,InTimeDateTime,LeaveTypeId,LeaveTypeId2,Present,CompOff,LateBy,EarlyBy,LateComEarlygoingAdjustment,EarlyByAdjustment,LateByAdjustment,Absent,IsOnLeave,OverTime,overtimeE,DetailedStatusCode,WeeklyOff,Holiday,OutTimeDateTime,OutTime,BeginTime,EndTime,ReportPunchRecords,'' as PunchRecords,ShiftId,StatusCode,Remarks,MissedInPunch,MissedOutPunch,LeaveStatus,LeaveStatus2,IsOnCompOff,ShiftDuration";
            // With the compliance-free setting on, a wider list is used that adds the ComplinFree
            // columns, break and session times, temperatures and the empty PunchDirections and
            // PunchDevicesName columns.
            if (App_IsCompianceFreeLoginAvailable)
            {
                AttColumns = "AttendanceLogId,DeductedBreakDuration, AttendanceDate, EmployeeId,DetailedStatus,InTimeTemptature,Status,OutTimeTemptature, InTime,InTimeDateTime,ReportPunchRecords,ActualHourInTime,ActualHourOutTime,ActualHourWorked,ComplinFreeInTime,ComplinFreeTotalDurationInHHMM "
                             + " \t,ComplinFreeOutTime\t,ComplinFreeDuration\t,ComplinFreeLateBy\t,ComplinFreeEarlyBy\t,ComplinFreePunchDirections\t,ComplinFreePunchRecords\t\t,ComplinFreeDetailedStatus\t\t,ComplinFreeStatus\t\t"
                             + " ,ComplinFreeDetailedStatusCode\t\t ,ComplinFreeStatusCode\t ,ComplinFreeOverTime1\t,ComplinFreeOverTime2\t,ComplinFreeOverTime\t,ComplinFreeInTimeDateTime "
                             + " ,ComplinFreeOutTimeDateTime\t,ComplinFreeDurationHHMM\t\t,ComplinFreeOverTimeHHMM\t\t "
                             + " ,ComplinFreeOverTime3 ,ComplinLateGoingInHHMM \t "
                             + " ,ComplinEarlyComingInHHMM \t "
                             + " ,ComplinReportPunchRecords\t\t,DurationHHMM,OverTimeHHMM, InDeviceId, OutTime, OutTimeDateTime,OutDeviceId, Duration, LateBy, EarlyBy, IsOnLeave, LeaveTypeId,LeaveTypeId2,LeaveStatus2, LeaveType, LeaveDuration,LeaveStatus, ShiftId, Present, Absent, DailyLateLOP, DailyEarlyLOP, DetailedStatus, Status, DetailedStatusCode, StatusCode, P1Status, P2Status, P3Status, OverTime, OverTimeE, MissedOutPunch, MissedInPunch, IsOnRestrictedHoliday, IsOnCompOff, IsPartialDay, SMSFlag, CompOff, EarlyByAdjustment, LateByAdjustment, ApplicableSession, LateComEarlygoingAdjustment, IsOverTimeOverride, IsPreverseOverTimeOverride, TotalDuration,OverTime1, OverTime2,OverTime3, BeginTime, EndTime, TotalDurationInHHMM, DeductedBreakDuration, LateGoingInHHMM, EarlyComingInHHMM, ShiftDuration,IsonSpecialOff, SpecialOffType, WeeklyOff, Holiday, SpecialOffDuration,ReportPunchRecords,LeaveRemarks,Penalty "
                             + " , SpecialOffRemark,Remarks "
                             + " ,'' as PunchRecords"
                             + ", '' as  PunchDirections"
                             + ", '' as  PunchDevicesName"
                             + ", Break1InTime,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration, Break1OutTime,InTimeTemptature,OutTimeTemptature,"
                             + " BreakHourDuration,ProductionIncentive,ProductionIncentiveHHMM,MissedInPunch,MissedOutPunch,LeaveStatus,LeaveStatus2,IsOnCompOff ";
            }

            // Three bounds come from FromDate. Punches start the day before (StartFromDate) unless
            // FromDate is the 1st, and attendance rows always start the day before
            // (AttendanceFromDate). For example, FromDate on the 10th gives both starting on the
            // 9th, while FromDate on the 1st gives punches from the 1st and attendance from the
            // last day of the previous month.
            DateTime TempFromDate = Convert.ToDateTime(FromDate).Date;
            DateTime StartFromDate = Convert.ToDateTime(FromDate).Date.AddDays(-1);
            DateTime AttendanceFromDate = Convert.ToDateTime(FromDate).Date.AddDays(-1);
            if (Convert.ToDateTime(FromDate).Day == 1)
            {
                StartFromDate = TempFromDate;
            }
            DateTime TempToDate = Convert.ToDateTime(ToDate).Date;
            // Punches run to one day after ToDate, so a shift that begins on the last day and ends
            // after midnight still has its out punch.
            DateTime StartToDate = Convert.ToDateTime(TempToDate).Date.AddDays(1);
            // The month and year of both ends name the monthly AttendanceLogs tables further down.
            int StartMonth = TempFromDate.Month;
            int StartYear = TempFromDate.Year;
            int EndMonth = TempToDate.Month;
            int EndYear = TempToDate.Year;
            string Querystring = "";
            DataGridDAL obDataGridDAL = new DataGridDAL();
            DateTime InTemptFromdate;
            DateTime InTempTodate;
            // These are the bounds of the month scan for DeviceLogs tables: one day either side of
            // the range, except that a FromDate in January starts the scan in FromDate's own
            // month. For example, a range from the 1st to the 31st of March scans February, March
            // and April.
            InTemptFromdate = Convert.ToDateTime(FromDate).Date.AddDays(-1);
            if (Convert.ToDateTime(FromDate).Month == 1)
            {
                InTemptFromdate = Convert.ToDateTime(FromDate).Date;
            }
            InTempTodate = Convert.ToDateTime(ToDate).Date.AddDays(1);

            string ModifiedTableName = "";

            // Steps through the first day of each month from InTemptFromdate's month to
            // InTempTodate's month inclusive. Rebuilding both bounds as yyyy-MM plus -01 keeps the
            // loop on month starts.
            for (DateTime date = Convert.ToDateTime(InTemptFromdate.ToString("yyyy-MM") + "-01"); date <= Convert.ToDateTime(InTempTodate.ToString("yyyy-MM") + "-01"); date = date.AddMonths(1))
            {
                try
                {
                    DataTable MonthDeviceLogs = new DataTable();
                    // The monthly punch table name uses the month without padding, so the fourth
                    // month gives DeviceLogs_4_ followed by the year.
                    ModifiedTableName = "DeviceLogs_" + date.ToString("M_yyyy");

                    // Only punches whose UserId equals the employee's EmployeeCodeInDevice, with
                    // quotes doubled, and whose IsApproved is null or 1 are read. Every month's
                    // table gets the same full window, so the month only picks the table. The text
                    // of OnlyNonAttendanceDevicesIds is appended after the final and as a further
                    // condition.
                    Querystring = "Select 0 as DeviceLogId,'1900-01-01' as DownloadDate,UserId,LogDate,'' as Direction,'' as AlternateAttDirection,AttDirection,'' as StatusCode,'' as WorkCode,'' as DeviceSName,DeviceId,'' as SerialNumber,AttenndanceMarkingType ,Temperature from " + ModifiedTableName + "  with(nolock) where UserId='" + objEmployeeDataRow["EmployeeCodeInDevice"].ToString().Replace("'", "''") + "' and LogDate between #" + StartFromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + StartToDate.ToString("yyyy-MM-dd") + " 23:59:59# and (IsApproved is null or IsApproved=1) and    " + OnlyNonAttendanceDevicesIds;
                    // Categories that allow shifts over 24 hours widen the window to end three
                    // days after ToDate instead of one, so punches from a shift that runs past the
                    // next day are still read.
                    if (App_Category_IsMoreThan24Hours)
                    {
                        Querystring = "Select 0 as DeviceLogId,'1900-01-01' as DownloadDate,UserId,LogDate,'' as Direction,'' as AlternateAttDirection,AttDirection,'' as StatusCode,'' as WorkCode,'' as DeviceSName,DeviceId,'' as SerialNumber,AttenndanceMarkingType,Temperature from " + ModifiedTableName + "  with(nolock) where UserId='" + objEmployeeDataRow["EmployeeCodeInDevice"].ToString().Replace("'", "''") + "' and LogDate between #" + StartFromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + StartToDate.AddDays(2).ToString("yyyy-MM-dd") + " 23:59:59# and (IsApproved is null or IsApproved=1) and    " + OnlyNonAttendanceDevicesIds;
                    }

                    // On MS Access the Temperature column is not read; a constant '0' is selected
                    // under that name so the merged table has the same columns on either database.
                    if (eTimeMate.DatabaseGlobal.DatabaseType == "MS Access")
                    {
                        Querystring = Querystring.Replace("Temperature", "'0' as Temperature");
                    }
                    obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref MonthDeviceLogs, "");

                    // Merge appends each month's rows into one table; the first merge also gives
                    // the new empty table its columns.
                    Employee_DeviceLogsDetails.Merge(MonthDeviceLogs);
                }
                catch (Exception ex01)
                {
                    CheckExistenceofDeviceLogsTable(ex01, ModifiedTableName);
                    // The repaired table is read again, so its punches (none in a table made just now) join the others
                    // and the combined table has the columns the day filters name. A new table can need a second repair.
                    for (int intRepair = 0; intRepair < 2; intRepair++)
                    {
                        // Exceptions from a retry go to the same check and are then dropped. After
                        // two failed attempts, that month adds no punches and the scan moves on.
                        try { DataTable MonthDeviceLogs = new DataTable(); obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref MonthDeviceLogs, ""); Employee_DeviceLogsDetails.Merge(MonthDeviceLogs); break; }
                        catch (Exception ex02) { CheckExistenceofDeviceLogsTable(ex02, ModifiedTableName); }
                    }
                }

            }

            // The category-wise device setting narrows the punches to devices whose CategoryIds
            // list includes the employee's category or is blank or zero.
            if (App_MasterSettings_IsCheckCateroryWiseDevice)
            {
                Employee_ActualHoursDeviceLogsDetails = new System.Data.DataTable();//--may not be required..but to get clarity on actual punch time while debugging         

                // This is the same table object, not a copy. Because the filter below assigns a
                // new table to Employee_DeviceLogsDetails, Employee_ActualHoursDeviceLogsDetails
                // keeps the punches from every device.
                Employee_ActualHoursDeviceLogsDetails = Employee_DeviceLogsDetails;

                // Wrapping the category in commas makes the match exact. For category 5 the key is
                // ",5,": a device with "3,5," becomes ",3,5," and matches, while "15," becomes
                // ",15," and does not.
                string tempEmployeeCatId = "," + App_Employee_CategoryId.ToString() + ",";
                string tempDeviceIds = "";
                foreach (DataRow item in Master_DeviceDetails.Rows)
                {
                    string tempCategoryIds = item["CategoryIds"].ToString().Trim();
                    if (string.IsNullOrWhiteSpace(tempCategoryIds) == false && tempCategoryIds != "0" && tempCategoryIds != "0," && tempCategoryIds != ",0,")
                    {
                        tempCategoryIds = "," + tempCategoryIds;
                    }
                    // The zero forms count as no restriction, so such a device is kept for every
                    // category, as is a device with a blank list.
                    if (tempCategoryIds == "0" || tempCategoryIds == "0," || tempCategoryIds == ",0,")
                    {
                        tempCategoryIds = "";
                    }
                    if (tempCategoryIds.Contains(tempEmployeeCatId) || string.IsNullOrWhiteSpace(tempCategoryIds) == true)
                    {
                        tempDeviceIds += item["DeviceId"].ToString() + ",";
                    }
                }
                // When no device qualifies, the list stays empty and the punches are left
                // unfiltered rather than emptied.
                if (!string.IsNullOrWhiteSpace(tempDeviceIds))
                {
                    if (tempDeviceIds.EndsWith(","))
                    {
                        // Only the trailing comma is cut, so the list reads like "1,4,7" inside
                        // the IN filter below.
                        tempDeviceIds = tempDeviceIds.Remove(tempDeviceIds.LastIndexOf(","));
                    }
                    DataRow[] tempDataRow = Employee_DeviceLogsDetails.Select("DeviceId in (" + tempDeviceIds + ")");
                    // CopyToDataTable throws when given zero rows, which is why the empty case
                    // takes an empty copy of the table's columns instead.
                    if (tempDataRow.Length > 0)
                    {
                        Employee_DeviceLogsDetails = tempDataRow.CopyToDataTable();
                    }
                    else
                    {
                        Employee_DeviceLogsDetails = Employee_DeviceLogsDetails.Clone();
                    }
                }

            } ////End Category Wise Devices

            //now calculate all months attendance logs
            Employee_AttendanceLogsDetails = new DataTable();

            // These name the start and end month tables; a range inside one month names the same
            // table twice.
            string TempAttendanceFromTable = "AttendanceLogs_" + StartMonth.ToString() + "_" + StartYear.ToString();
            string TempAttendanceToTable = "AttendanceLogs_" + EndMonth.ToString() + "_" + EndYear.ToString();
            if (App_MasterSettings_IsSingleAttTable == false)
            {
                TempAttendanceFromTable = "AttendanceLogs_" + StartMonth.ToString() + "_" + StartYear.ToString();
                TempAttendanceToTable = "AttendanceLogs_" + EndMonth.ToString() + "_" + EndYear.ToString();

                // This is the table of the month before the end month; January wraps to December
                // of the year before. It is read only when the range lies in one month and starts
                // on the 1st.
                string TempAttendanceFromTable_PreviousMonth = "AttendanceLogs_" + (EndMonth - 1).ToString() + "_" + EndYear.ToString();
                if (EndMonth == 1)
                {
                    TempAttendanceFromTable_PreviousMonth = "AttendanceLogs_" + 12.ToString() + "_" + (EndYear - 1).ToString();
                }

                // Rows run from the day before FromDate to ToDate. When FromDate is the 1st, that
                // day lies in the previous month's table, which the branches below cover.
                Querystring = "Select " + AttColumns + " from " + TempAttendanceFromTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                //not required to enclose with brackets,because no joins have been used in sql

                try
                {
                    obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref Employee_AttendanceLogsDetails, "");
                    // A range in two months reads the same window from the end month's table too;
                    // no table between the start and end months is read.
                    if (TempAttendanceFromTable != TempAttendanceToTable)
                    {
                        DataTable CurrentMonth_AttendanceLog = new DataTable();
                        Querystring = "Select " + AttColumns + " from " + TempAttendanceToTable + " with(nolock) where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                        obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref CurrentMonth_AttendanceLog, "");
                        Employee_AttendanceLogsDetails.Merge(CurrentMonth_AttendanceLog);

                        // The month table is disposed once its rows are merged in.
                        CurrentMonth_AttendanceLog.Dispose();

                    }
                    else if (TempAttendanceFromTable == TempAttendanceToTable)
                    {
                        // Within one month, a FromDate on the 1st puts the day before in the
                        // previous month's table, so that table is read as well.
                        if (Convert.ToDateTime(FromDate).Day == 1)
                        {
                            DataTable CurrentMonth_AttendanceLog = new DataTable();
                            Querystring = "Select " + AttColumns + " from " + TempAttendanceFromTable_PreviousMonth + " with(nolock) where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                            obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref CurrentMonth_AttendanceLog, "");
                            Employee_AttendanceLogsDetails.Merge(CurrentMonth_AttendanceLog);

                            CurrentMonth_AttendanceLog.Dispose();

                        }

                    }

                }
                catch (Exception ex)
                {
                    // Any failure runs table checks whose own exceptions are swallowed, so the
                    // fallback query below is always reached.
                    try
                    {
                        CheckExistenceOfTable(TempAttendanceFromTable, "", ex);
                        CheckExistenceOfTable(TempAttendanceToTable, "", ex);
                    }
                    catch (Exception ex2)
                    {

                    }
                    try
                    {
                        try
                        {
                            // If checking the previous-month table throws, the end month table is
                            // checked again instead.
                            CheckExistenceOfTable(TempAttendanceFromTable_PreviousMonth, "", ex);
                        }
                        catch (Exception exPrm)
                        {
                            CheckExistenceOfTable(TempAttendanceToTable, "", ex);

                        }

                    }
                    catch (Exception ex3)
                    {

                    }

                    // As a fallback, this employee's rows for the date range are loaded from the
                    // start month table.
                    Employee_AttendanceLogsDetails = new DataTable();
                    // The fallback selects every column rather than AttColumns, and only from the
                    // start month's table. An exception here is not caught and leaves the method.
                    Querystring = "Select * from " + TempAttendanceFromTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                    obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref Employee_AttendanceLogsDetails, "");
                }
            }
            else
            {
                try
                {
                    Employee_AttendanceLogsDetails = new DataTable();
                    // In single-table mode one query covers the day before FromDate through
                    // ToDate, with no month handling.
                    Querystring = "Select " + AttColumns + " from  AttendanceLogs with(nolock) where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + Convert.ToDateTime(FromDate).AddDays(-1).ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                    obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref Employee_AttendanceLogsDetails, "");
                }
                catch (Exception ex)
                {
                    // After a failure, the table is filled by a query that matches only
                    // AttendanceLogId 0. This gives later code a table with the AttendanceLogs
                    // columns instead of an exception.
                    Querystring = "Select * from AttendanceLogs where AttendanceLogId=0";
                    obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref Employee_AttendanceLogsDetails, "");
                }
            }

            // Continuous-late data is loaded only when a late or early deduction, half-day marking
            // or late-with-early adjustment rule is on for the category. Otherwise
            // Employee_AttendanceLogsDetailsForContinuousLate keeps whatever it held before.
            if (App_Category_IsDeduct_Le_Ab_LateByMins == true && (App_Category_IsMarkHalfDay_LateBy == true || App_Category_IsDeductLateByLeave == true) || App_Category_IsAdjustLateComWithEarly || (App_Category_IsDeduct_Le_Ab_EarlByMins == true && (App_Category_IsMarkHalfDay_EarlyGoing == true || App_Category_IsDeductEarlyByLeave == true) || (App_Category_IsDeductCon_Le_Ab_LateByDays == true && (App_Category_IsDeductContiLateLeave == true || App_Category_IsMark == true) || (App_Category_IsDeductCon_Le_Ab_EarlyByDays == true && (App_Category_IsDeductContiEarlyLeave == true || App_Category_IsMarkHalfDay_EarlyGoing == true)))))
            {
                if (App_Category_IsForwardContiLateNextMonth == false)
                {
                    Employee_AttendanceLogsDetailsForContinuousLate = new System.Data.DataTable();
                    // Without forwarding to the next month, the lateness rules reuse the rows
                    // already loaded. The field then refers to the same table object, so changes
                    // made through either field show in both.
                    Employee_AttendanceLogsDetailsForContinuousLate = Employee_AttendanceLogsDetails;
                }
                else
                {
                    if (App_MasterSettings_IsSingleAttTable == false)
                    {
                        // With forwarding on, rows are read from one month before
                        // AttendanceFromDate. The start table moves to the month before
                        // StartMonth, and January wraps to December of the previous year.
                        Employee_AttendanceLogsDetailsForContinuousLate = new DataTable();

                        if (StartMonth != 1)
                        {
                            TempAttendanceFromTable = "AttendanceLogs_" + (StartMonth - 1).ToString() + "_" + StartYear.ToString();
                            TempAttendanceToTable = "AttendanceLogs_" + EndMonth.ToString() + "_" + EndYear.ToString();

                        }
                        else
                        {
                            TempAttendanceFromTable = "AttendanceLogs_" + (12).ToString() + "_" + (StartYear - 1).ToString();
                            TempAttendanceToTable = "AttendanceLogs_" + EndMonth.ToString() + "_" + EndYear.ToString();

                        }
                        string TempAttendanceFromTable_PreviousMonth = "AttendanceLogs_" + (EndMonth - 1).ToString() + "_" + EndYear.ToString();
                        if (EndMonth == 1)
                        {
                            TempAttendanceFromTable_PreviousMonth = "AttendanceLogs_" + (12).ToString() + "_" + (EndYear - 1).ToString();
                        }

                        // FromDate on the 10th gives AttendanceFromDate on the 9th, so rows are
                        // read from the 9th of the previous month up to ToDate.
                        Querystring = "Select " + AttColumns + " from " + TempAttendanceFromTable + " with(nolock) where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.AddMonths(-1).ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                        //not required to enclose with brackets,because no joins have been used in sql

                        try
                        {
                            obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref Employee_AttendanceLogsDetailsForContinuousLate, "");
                            if (TempAttendanceFromTable != TempAttendanceToTable)
                            {
                                DataTable CurrentMonth_AttendanceLog = new DataTable();
                                Querystring = "Select " + AttColumns + " from " + TempAttendanceToTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.AddMonths(-1).ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                                obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref CurrentMonth_AttendanceLog, "");
                                Employee_AttendanceLogsDetailsForContinuousLate.Merge(CurrentMonth_AttendanceLog);

                                CurrentMonth_AttendanceLog.Dispose();

                            }
                            else if (TempAttendanceFromTable == TempAttendanceToTable)
                            {
                                if (Convert.ToDateTime(FromDate).Day == 1)
                                {
                                    DataTable CurrentMonth_AttendanceLog = new DataTable();
                                    Querystring = "Select " + AttColumns + " from " + TempAttendanceFromTable_PreviousMonth + " where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.AddMonths(-1).ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                                    obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref CurrentMonth_AttendanceLog, "");
                                    Employee_AttendanceLogsDetailsForContinuousLate.Merge(CurrentMonth_AttendanceLog);

                                    CurrentMonth_AttendanceLog.Dispose();

                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A failure here only triggers column checks on both tables. No retry
                            // is made, and the table keeps whatever rows were loaded before the
                            // exception.
                            CheckMissingColumn(ex, TempAttendanceFromTable);
                            CheckMissingColumn(ex, TempAttendanceToTable);

                        }

                    }
                    else
                    {
                        // Single-table mode reads the same one-month-earlier window from
                        // AttendanceLogs; an exception here is not caught.
                        Querystring = "Select " + AttColumns + " from AttendanceLogs  with(nolock)  where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + AttendanceFromDate.AddMonths(-1).ToString("yyyy-MM-dd") + "# and #" + ToDate + "#";
                        obDataGridDAL.getDataGridRecordsWithSQL(Querystring, ref Employee_AttendanceLogsDetailsForContinuousLate, "");
                    }

                }
            }

        }

        /// <summary>
        /// Runs when the day's override is half present (½P) and an approved half-day leave covers
        /// the date; it then rewrites the stored attendance row as half present plus half leave.
        /// Nothing happens when the row is null, AttStatus is null or another value, or no such
        /// leave is found.
        /// </summary>
        void CheckAndUpdateHalfAttOverrideHalfLeave(string EmployeeId, string AttendanceDate, DataRow objEmployeeOverrideAttendanceDataRow)
        {
            if (objEmployeeOverrideAttendanceDataRow != null)
            {
                if (objEmployeeOverrideAttendanceDataRow["AttStatus"] != DBNull.Value)
                {
                    if (objEmployeeOverrideAttendanceDataRow["AttStatus"].ToString() == "½P")
                    {
                        // The Int64 round trip keeps the unquoted EmployeeId in both statements a
                        // plain number.
                        EmployeeId = Convert.ToInt64(EmployeeId).ToString();
                        string Querystring;
                        // Approved entries whose LeaveDate-to-ToDate span includes the date and
                        // whose LeaveStatus is 0.5 are joined to LeaveTypes for the code. If
                        // several match, only the first returned row is used.
                        Querystring = "select LeaveStatus,LeaveTypeCode from  EmployeeLeaveEntries inner join LeaveTypes on EmployeeLeaveEntries.leaveTypeId=LeaveTypes.LeaveTypeId   where employeeid=" + EmployeeId + " and   '" + Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd") + "' between LeaveDate and ToDate and IsApproved=1 and LeaveStatus='0.5'";
                        ralroNor.Data_Access_Layler.DataGridDAL obDataGridDAL = new ralroNor.Data_Access_Layler.DataGridDAL();
                        DataTable dttemp = obDataGridDAL.getDataGridRecordsWithSQL(Querystring, "");
                        if (dttemp.Rows.Count > 0)
                        {
                            if (Convert.ToDouble(dttemp.Rows[0][0]) == 0.5)
                            {
                                string strLeaveType = dttemp.Rows[0][1].ToString();
                                // A leave type code CL gives the status ½P½CL, which is written to
                                // both Status and StatusCode.
                                string strStatus = "½P" + "½" + strLeaveType;
                                // The update goes to AttendanceLogs when the single-table setting
                                // is on, otherwise to the monthly table named by the date's month
                                // without padding.
                                string TableName = App_MasterSettings_IsSingleAttTable ? "AttendanceLogs" : "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).ToString("M_yyyy");
                                // Sets the row to Present 0.5, Absent 0, IsOnLeave 1 and
                                // LeaveStatus 0.5, with single quotes doubled in the text values.
                                // The row is matched by employee and date only.
                                Querystring = "Update " + TableName + " set  Present=.5,Absent=0,isonleave=1,LeaveStatus=0.5,LeaveType='" + strLeaveType.Replace("'", "''") + "',Status='" + strStatus.Replace("'", "''") + "',StatusCode='" + strStatus.Replace("'", "''") + "'  where employeeid=" + EmployeeId + " and   AttendanceDate='" + Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd") + "'";
                                eTime_ExecuteNonQuery(Querystring, "");
                            }
                        }


                    }
                }
            }


        }

        /// <summary>
        /// Disposes each per-employee table that is set, but leaves the fields pointing at the
        /// disposed tables until they are loaded again.
        /// Employee_AttendanceLogsDetailsForContinuousLate can be the same object as
        /// Employee_AttendanceLogsDetails, and disposing it then disposes that table too.
        /// </summary>
        void DispostEmployeeDataTables()
        {

            if (Employee_DepartmentShiftDetails != null)
            {
                Employee_DepartmentShiftDetails.Dispose();
            }
            if (Employee_DeviceLogsDetails != null)
            {
                Employee_DeviceLogsDetails.Dispose();

            }
            if (Employee_EmployeeShift != null)
            {
                Employee_EmployeeShift.Dispose();

            }

            if (Employee_EmployeeSpecialDetails != null)
            {

                Employee_EmployeeSpecialDetails.Dispose();

            }
            if (Employee_EmployeeLeaveDetails != null)
            {

                Employee_EmployeeLeaveDetails.Dispose();

            }
            if (Employee_AttendanceLogsDetailsForContinuousLate != null)
            {

                Employee_AttendanceLogsDetailsForContinuousLate.Dispose();

            }
            if (Employee_EmployeeOverrideAttendance != null)
            {

                Employee_EmployeeOverrideAttendance.Dispose();

            }

        }

        /// <summary>
        /// Disposes the master lookup tables shared across employees. None is null-checked, so each
        /// must have been loaded first; otherwise a NullReferenceException stops the remaining
        /// disposals.
        /// </summary>
        void DispostGlobalDataTables()
        {
            Master_DepartmentShiftDetails.Dispose();
            Master_ShiftRosterDetails.Dispose();
            Master_ShiftRotationMasterShiftDetails.Dispose();
            Master_DeviceDetails.Dispose();
            Master_HolidayDetails.Dispose();
            Master_LeaveTypeDetails.Dispose();
            Master_MasterSettingsDetails.Dispose();
            Master_ShiftDetails.Dispose();
            Master_FlexibleShiftDetails.Dispose();
        }



    }

}

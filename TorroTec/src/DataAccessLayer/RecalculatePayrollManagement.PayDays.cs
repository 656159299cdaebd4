/*
 * Works out one employee's pay days for one salary month and stores them. It first reads the
 * payroll month and the salary structure to fix the calendar days. It then walks the employee's
 * attendance rows to total absences, leave, overtime, weekly offs and holidays. Pay days come from
 * absences or worked hours, or from a stored override. If the structure names them, NCalc formulas
 * whose {placeholders} are filled from those totals can replace the calendar days and the pay
 * days. All inputs and results pass through fields of the partial class, so employee fields such
 * as SalaryStructureId, ShiftType, DOJ, DOR and CategoryId must hold this employee's values before
 * the call.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using TorroTec.Models;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Data.SqlClient;
using System.Device.Location;
using MoreLinq;
using System.Web.UI.HtmlControls;
using NCalc;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Results are left in class fields, chiefly PayDays, DBPayDays, SalaryCalendayDays and the
        /// Total* counters, and a PRoll_EmployeeActualPresentDays row is written unless an override
        /// exists. SalaryMonthYear must be a date string Convert.ToDateTime can parse; any day in
        /// the month works, because the month's first and last days are rebuilt from it.
        /// </summary>
        private void CalculatePayDays(string EmployeeId,string SalaryMonthYear,int IsShowPrint)
        {
            // Marks the start of this employee's calculation in the log, so the writelog lines
            // below can be grouped per run.
            writelog("Begin---------------------------------------------------------------------");
            // EmployeeId is reparsed as a number and rewritten, so every query below gets a plain
            // integer. For example " 0042" becomes "42", and text that does not parse becomes "0".
            long EmployeeIdValue;
            long.TryParse(EmployeeId, out EmployeeIdValue);
            EmployeeId = EmployeeIdValue.ToString();
            // Only these counters are reset here. Others that are added to with += further down,
            // such as TotalPresentCount, TotalOT1Count to TotalOT3Count and TotalMissedPunchCount,
            // start from whatever value they hold on entry.
            TotalPayLeaveWeekOffHoliday = 0;
            TotalWeekOffCount = 0;
            TotalPaidHolidaysCount = 0;
            PLCount = 0;
            CLCount = 0;
            SLCount = 0;
            OtherLeaveCount = 0;
            TotalWeekOffPresentCount = 0;
            TotalWeekOffWithoutPresentCount = 0;
            TotalPresentWithoutWOPCount = 0;
            TotalPaidHolidaysWithPresentCount = 0;
            TotalPaidHolidaysWithoutPresentCount = 0;
            // SalaryMonthYear is normalised to yyyy-MM-dd. SalaryMonthEndDay is built from the
            // same month and its day count, so a 30-day month ends in "-30". Together they bound
            // the delete before the insert at the end.
            SalaryMonthDateTime = Convert.ToDateTime(SalaryMonthYear);
            SalaryMonthYear = SalaryMonthDateTime.ToString("yyyy-MM-dd");
            SalaryMonthEndDay = SalaryMonthDateTime.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(SalaryMonthDateTime.Year, SalaryMonthDateTime.Month);
            // Keeps the raw SalaryCalendayDays from PRoll_Month, or 0 when no row exists. The
            // {TotalSalaryCalendarDays} and {Salary Calendar Days} placeholders use this value,
            // while {ActualSalaryCalendarDays} gets the adjusted one.
            Decimal TotalSalaryCalendayDays = 0;
            #region TotalSalaryCalendayDays
            objPRoll_MonthDataTable = new DataTable();
            string sSql = "select * from PRoll_Month where PayrollMonth=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_FillDataTable(sSql, "", objPRoll_MonthDataTable);
            // With no PRoll_Month row for the month, PayrollMonthFrom, IsAttendanceLocked,
            // FromDate and ToDate keep the values they held before the call. FromDate and ToDate
            // bound every attendance query below.
            if (objPRoll_MonthDataTable.Rows.Count > 0)
            {
                PayrollMonthFrom = Convert.ToDateTime(objPRoll_MonthDataTable.Rows[0]["PayrollMonth"]);
                IsAttendanceLocked = Convert.ToBoolean(objPRoll_MonthDataTable.Rows[0]["IsAttendanceLocked"]);
                FromDate = Convert.ToDateTime(objPRoll_MonthDataTable.Rows[0]["PayrollBeginDate"]).ToString("yyyy-MM-dd");
                ToDate = Convert.ToDateTime(objPRoll_MonthDataTable.Rows[0]["PayrollEndDate"]).ToString("yyyy-MM-dd");
                TotalSalaryCalendayDays = SalaryCalendayDays = Convert.ToDecimal(objPRoll_MonthDataTable.Rows[0]["SalaryCalendayDays"]);
            }
            // A missing or zero SalaryCalendayDays falls back to the number of days in the salary
            // month, for example 31 for a 31-day month.
            if (SalaryCalendayDays == 0) SalaryCalendayDays = DateTime.DaysInMonth(SalaryMonthDateTime.Year, SalaryMonthDateTime.Month);
            IsActualDaysPerMonth = false;
            IsOnlyWorkingDays = false;
            IsFixed30DaysInMonth = false;
            IsEditableDaysInMonth = false;
            IsMidOfMonth = false;
            IsOverrideValue = false;
            SalaryCalendarDaysEditableDaysInMonth = 0;
            DaysInMonth = 0;
            // DaysInMonth is always the real length of the salary month. It is used when the
            // structure asks for actual days per month.
            DaysInMonth = DateTime.DaysInMonth(SalaryMonthDateTime.Year, SalaryMonthDateTime.Month);
            RoundLength = 0;

            SalaryStructure_FormulaId = 0;
            SalaryStructure_SalaryCalendarFormulaId = 0;
            objPRoll_SalaryStructureDataTable = new DataTable();
            sSql = "select * from PRoll_SalaryStructure where SalaryStructureId=" + SalaryStructureId.ToString();
            SmartOfficePayroll_FillDataTable(sSql, "", objPRoll_SalaryStructureDataTable);
            if (objPRoll_SalaryStructureDataTable.Rows.Count > 0)
            {
                // Each flag counts as true only when the column is present and not null. A null
                // value leaves the flag false.
                IsActualDaysPerMonth = objPRoll_SalaryStructureDataTable.Rows[0]["IsActualDaysPerMonth"] != DBNull.Value &&  Convert.ToBoolean(objPRoll_SalaryStructureDataTable.Rows[0]["IsActualDaysPerMonth"]);
                IsOnlyWorkingDays = objPRoll_SalaryStructureDataTable.Rows[0]["IsOnlyWorkingDays"] != DBNull.Value &&  Convert.ToBoolean(objPRoll_SalaryStructureDataTable.Rows[0]["IsOnlyWorkingDays"]);
                IsFixed30DaysInMonth = objPRoll_SalaryStructureDataTable.Rows[0]["IsFixed30DaysInMonth"] != DBNull.Value && Convert.ToBoolean(objPRoll_SalaryStructureDataTable.Rows[0]["IsFixed30DaysInMonth"]);
                IsEditableDaysInMonth = objPRoll_SalaryStructureDataTable.Rows[0]["IsEditableDaysInMonth"] != DBNull.Value && Convert.ToBoolean(objPRoll_SalaryStructureDataTable.Rows[0]["IsEditableDaysInMonth"]);
                IsMidOfMonth = objPRoll_SalaryStructureDataTable.Rows[0]["IsMidOfMonth"] != DBNull.Value && Convert.ToBoolean(objPRoll_SalaryStructureDataTable.Rows[0]["IsMidOfMonth"]);
                // A null SalaryCalendarDays on the structure defaults to 30.
                SalaryCalendarDaysEditableDaysInMonth = objPRoll_SalaryStructureDataTable.Rows[0]["SalaryCalendarDays"] == DBNull.Value ? 30 : Convert.ToDecimal(objPRoll_SalaryStructureDataTable.Rows[0]["SalaryCalendarDays"]);
                // A null FormulaId or SalaryCalendarFormulaId gives 0. Zero skips the matching
                // formula region further down.
                SalaryStructure_FormulaId = objPRoll_SalaryStructureDataTable.Rows[0]["FormulaId"] != DBNull.Value ? Convert.ToInt16(objPRoll_SalaryStructureDataTable.Rows[0]["FormulaId"]) : 0;
                SalaryStructure_SalaryCalendarFormulaId = objPRoll_SalaryStructureDataTable.Rows[0]["SalaryCalendarFormulaId"] != DBNull.Value ? Convert.ToInt16(objPRoll_SalaryStructureDataTable.Rows[0]["SalaryCalendarFormulaId"]) : 0;
            }

            // The first flag that is set wins. With both IsActualDaysPerMonth and
            // IsFixed30DaysInMonth set, a 28-day month gives 28, not 30. IsEditableDaysInMonth
            // keeps the PRoll_Month value, or its fallback, unchanged. With no flag set, that
            // value also stands.
            if (IsActualDaysPerMonth) SalaryCalendayDays = DaysInMonth;
            else if (IsFixed30DaysInMonth) SalaryCalendayDays = 30;
            else if (IsEditableDaysInMonth) SalaryCalendayDays = SalaryCalendayDays;
            else if (IsMidOfMonth)
            {
                int AttendanceLockOn = 1;
                // AttendanceLockOn is read from the first MasterSettings row. It only changes the
                // calendar days when it is not 1.
                AttendanceLockOn = SmartOfficePayroll_ExecuteScalarInt("select top 1 AttendanceLockOn from MasterSettings", "");
                // With a lock day other than 1, the period runs from that day of the previous
                // month to that day of this month. Its length is taken as the calendar days. For
                // example, lock day 21 with a 30-day previous month gives 30. A lock day past the
                // salary month's end is taken as its last day.
                if (AttendanceLockOn != 1)
                {
                    DateTime dtToDate;
                    DateTime dt = new DateTime(SalaryMonthDateTime.Year, SalaryMonthDateTime.Month, Math.Min(AttendanceLockOn, DateTime.DaysInMonth(SalaryMonthDateTime.Year, SalaryMonthDateTime.Month)));                    
                    dtToDate = dt.AddMonths(-1);
                    SalaryCalendayDays = CommonFunction.DateDiff_int(DateInterval.Day, dtToDate, dt);                    
                }
               
            }
            #endregion

            #region Total Present, Total Absent
            
            // Attendance rows are collected into Local_AttendanceLogsDetails, which the late and
            // early sums further down also read.
            Local_AttendanceLogsDetails = new DataTable();
            DataGridDAL objDataGrid = new DataGridDAL();
            DateTime dtFromDate, dtToDate1;
            dtFromDate = Convert.ToDateTime(FromDate).Date;
            dtToDate1 = Convert.ToDateTime(ToDate).Date;
            int month_FromDate = dtFromDate.Month;
            int year_FromDate = dtFromDate.Year;
            int month_ToDate = dtToDate1.Month;
            int year_ToDate = dtToDate1.Year;
            // Monthly attendance tables are named by the month and year of the period's start and
            // end, with no zero padding. A period from the 21st of March to the 20th of April
            // reads AttendanceLogs_3_<year> and AttendanceLogs_4_<year>.
            string TableName_FromDate = "AttendanceLogs_" + month_FromDate.ToString() + "_" + year_FromDate.ToString();
            string TableName_ToDate = "AttendanceLogs_" + month_ToDate.ToString() + "_" + year_ToDate.ToString();
            // TotalNoOFDaysInMonth holds the calendar days before any joining or leaving
            // adjustment. It is the ceiling for PayDays, and it is restored into
            // SalaryCalendayDays at the very end.
            Decimal TotalNoOFDaysInMonth = SalaryCalendayDays;
            // Absence starts at the full calendar days, so an employee with no attendance rows at
            // all is treated as absent for the whole period. The count is reset to 0 once rows are
            // found.
            TotalAbsentCount = SalaryCalendayDays;
            Decimal DaysAfterDOJ = 0;
            // Checks whether an override row exists for this employee and month. When it does, the
            // computed pay days are replaced by the stored ones and no result row is written.
            int itOverridePayDays = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "#", "");

            // Only the exact text "Single Shift in a Day" takes the single-shift path. Any other
            // ShiftType reads MultiShiftAttendanceLogs instead.
            if (ShiftType == "Single Shift in a Day")
            {
                // IsSingleAttTable of 0 means attendance is split into monthly tables. Any other
                // value reads the one AttendanceLogs table.
                int AttTable = SmartOfficePayroll_ExecuteScalarInt("select IsSingleAttTable from mastersettings ", "");
                if (AttTable == 0)
                {
                    sSql = "Select AttendanceDate,WeeklyOff,Holiday,IsOnLeave,LateBy,EarlyBy,shiftId,absent,present,Penalty,InDeviceId,OverTime1,OverTime2,OverTime3,OverTime,DailyLateLOP,DailyEarlyLOP,LeaveStatus,LeaveStatus2,CompOff,IsOnCompOff,LeaveTypeId,TotalDuration,ShiftDuration,MissedInPunch,MissedOutPunch from " + TableName_FromDate + " where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                    objDataGrid.getDataGridRecordsWithSQL(sSql, ref Local_AttendanceLogsDetails);
                    // When the period crosses a month boundary, the second month's table is read
                    // with the same date range and merged in. The rows from both months then form
                    // one table.
                    if(TableName_FromDate != TableName_ToDate)
                    {
                        DataTable Temp_AttendanceLogsDetails = new DataTable();
                        sSql = "Select AttendanceDate,WeeklyOff,Holiday,IsOnLeave,LateBy,EarlyBy,shiftId,absent,present,Penalty,InDeviceId,OverTime1,OverTime2,OverTime3,OverTime,DailyLateLOP,DailyEarlyLOP,LeaveStatus,LeaveStatus2,CompOff,IsOnCompOff,LeaveTypeId,TotalDuration,ShiftDuration,MissedInPunch,MissedOutPunch from " + TableName_ToDate + " where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                        objDataGrid.getDataGridRecordsWithSQL(sSql, ref Temp_AttendanceLogsDetails);
                        Local_AttendanceLogsDetails.Merge(Temp_AttendanceLogsDetails);
                    }
                }
                else
                {
                    sSql = "Select AttendanceDate,WeeklyOff,Holiday,IsOnLeave,LateBy,EarlyBy,shiftId,absent,present,Penalty,InDeviceId,OverTime1,OverTime2,OverTime3,OverTime,DailyLateLOP,DailyEarlyLOP,LeaveStatus,LeaveStatus2,CompOff,IsOnCompOff,LeaveTypeId,TotalDuration,ShiftDuration,MissedInPunch,MissedOutPunch from AttendanceLogs where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                    objDataGrid.getDataGridRecordsWithSQL(sSql, ref Local_AttendanceLogsDetails);
                }
                // Dates listed in EmployeeNoWorkDates for the period are skipped entirely in the
                // loop below. They add to no present, absent, leave or weekly off count, but their
                // overtime is still totalled.
                if (Local_NoPayDaysDetails == null) Local_NoPayDaysDetails = new DataTable();
                sSql = "Select * from EmployeeNoWorkDates where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                objDataGrid.getDataGridRecordsWithSQL(sSql, ref Local_NoPayDaysDetails);

                // Worked minutes are summed per day from TotalDuration. They feed
                // TotalDurationWorkedHours and the hourly rounding.
                int TotalMinutesWorked = 0;
                TotalDurationWorkedHours = 0;
                TotalWeekOffwithoutPaidLeaveCount = 0;
                TotalHolidayWithoutPaidLeaveCount = 0;
                if (Local_AttendanceLogsDetails.Rows.Count > 0)
                {
                    TotalAbsentCount = 0;
                    foreach (DataRow attdr in Local_AttendanceLogsDetails.Rows)
                    {
                        // Overtime counts only on days without comp off. For example, OverTime 90
                        // with OverTime1 60, OverTime2 30 and CompOff 0 adds 60 and 30. The same
                        // day with CompOff 1 adds nothing.
                        int OverTime = attdr["OverTime"] != DBNull.Value ? Convert.ToInt16(attdr["OverTime"]) : 0;
                        double itCompOff = attdr["CompOff"] == DBNull.Value ? 0 : Convert.ToDouble(attdr["CompOff"]);
                        if (OverTime > 0 && itCompOff == 0)
                        {
                            int OverTime1 = attdr["OverTime1"] != DBNull.Value ? Convert.ToInt16(attdr["OverTime1"]) : 0;
                            TotalOT1Count += OverTime1;
                            int OverTime2 = attdr["OverTime2"] != DBNull.Value ? Convert.ToInt16(attdr["OverTime2"]) : 0;
                            TotalOT2Count += OverTime2;
                            int OverTime3 = attdr["OverTime3"] != DBNull.Value ? Convert.ToInt16(attdr["OverTime3"]) : 0;
                            TotalOT3Count += OverTime3;
                        }

                        string AttDate = Convert.ToDateTime(attdr["AttendanceDate"]).ToString("yyyy-MM-dd");

                        // The attendance date is matched as yyyy-MM-dd text against the no-work
                        // dates. A match leaves the day out of every count below.
                        if (Local_NoPayDaysDetails.Select("AttendanceDate='" + AttDate + "'").Length > 0)
                        {
                        }
                        else
                        {
                            // itAbsent is this day's absent value. Weekly offs and holidays count
                            // only when IsIncludeWOAInAbsent is on. A plain working day counts
                            // whenever its LeaveStatus is not 1, so a day with LeaveStatus 1 adds
                            // no absence here.
                            Decimal itAbsent = 0;
                            if (System.Convert.ToDouble(attdr["WeeklyOff"]) == 1 && System.Convert.ToDouble(attdr["Absent"]) > 0 && IsIncludeWOAInAbsent)
                                itAbsent = Convert.ToDecimal(attdr["absent"] == DBNull.Value ? 0 : attdr["absent"]);
                            if (System.Convert.ToDouble(attdr["Holiday"]) == 1 && System.Convert.ToDouble(attdr["Absent"]) > 0 && IsIncludeWOAInAbsent)
                                itAbsent = Convert.ToDecimal(attdr["absent"] == DBNull.Value ? 0 : attdr["absent"]);

                            if (System.Convert.ToDouble(attdr["LeaveStatus"]) != 1 &&
                                    System.Convert.ToDouble(attdr["WeeklyOff"]) != 1 &&
                                        System.Convert.ToDouble(attdr["Holiday"]) != 1)
                                itAbsent = Convert.ToDecimal(attdr["absent"] == DBNull.Value ? 0 : attdr["absent"]);

                            // A half-present weekly off or holiday that is not on leave adds
                            // another 0.5 when absent is positive and the flag is on. For example,
                            // a weekly off with present 0.5 and absent 0.5 gets 0.5 from above
                            // plus 0.5 here, so itAbsent is 1.
                            if (Convert.ToBoolean(attdr["WeeklyOff"]) && Convert.ToDouble(attdr["Present"]) == 0.5 && Convert.ToDecimal(attdr["Absent"]) >= 0 && Convert.ToBoolean(attdr["IsOnLeave"]) == false)
                            {
                                if (Convert.ToDecimal(attdr["Absent"]) > 0 && IsIncludeWOAInAbsent)
                                    itAbsent += Convert.ToDecimal(.5);
                            }
                            else if (Convert.ToBoolean(attdr["Holiday"]) && Convert.ToDouble(attdr["Present"]) == 0.5 && Convert.ToDecimal(attdr["Absent"]) >= 0 && Convert.ToBoolean(attdr["IsOnLeave"]) == false)
                            {
                                if (Convert.ToDecimal(attdr["Absent"]) > 0 && IsIncludeWOAInAbsent)
                                    itAbsent += Convert.ToDecimal(.5);
                            }

                            // Present and worked minutes are added for every counted day, whatever
                            // its absent value.
                            TotalAbsentCount += itAbsent;
                                TotalPresentCount += Convert.ToDecimal(attdr["present"] == DBNull.Value ? 0 : attdr["present"]);
                                TotalMinutesWorked += Convert.ToInt16(attdr["TotalDuration"] == DBNull.Value ? 0 : attdr["TotalDuration"]);

                            // A day whose absence totals exactly 1 adds nothing to the weekly off
                            // or holiday counts. A partly absent or non-absent weekly off still
                            // adds its WeeklyOff value.
                            if (itAbsent != 1)
                            {
                                TotalWeekOffCount += Convert.ToDecimal(attdr["WeeklyOff"] == DBNull.Value ? 0 : attdr["WeeklyOff"]);
                                TotalPaidHolidaysCount += Convert.ToDecimal(attdr["Holiday"] == DBNull.Value ? 0 : attdr["Holiday"]);
                            }
                            double TotalPresent = Convert.ToDouble(attdr["present"] == DBNull.Value ? 0 : attdr["present"]);
                            double TotalWeekOff = Convert.ToDouble(attdr["WeeklyOff"] == DBNull.Value ? 0 : attdr["WeeklyOff"]);
                            double TotalHoliday = Convert.ToDouble(attdr["Holiday"] == DBNull.Value ? 0 : attdr["Holiday"]);
                            double TotalLeave = Convert.ToDouble(attdr["IsOnLeave"] == DBNull.Value ? 0 : attdr["IsOnLeave"]);
                            int itLeaveType = Convert.ToInt16(attdr["LeaveTypeId"] == DBNull.Value ? 0 : attdr["LeaveTypeId"]);
                            decimal itLeaveCredited = Convert.ToDecimal(attdr["LeaveStatus"] == DBNull.Value ? 0 : attdr["LeaveStatus"]);

                            // Only days on leave with type 3, 4 or 5 add their LeaveStatus to
                            // CLCount, PLCount or SLCount. Other leave types add to none of them.
                            if (TotalLeave == 1 && itLeaveType == 3) CLCount += itLeaveCredited;
                            else if (TotalLeave == 1 && itLeaveType == 4) PLCount += itLeaveCredited;
                            else if (TotalLeave == 1 && itLeaveType == 5) SLCount += itLeaveCredited;

                            // A day with a missed in punch, a missed out punch or both adds one to
                            // TotalMissedPunchCount.
                            int DailyMissedInPunch = Convert.ToInt16(attdr["MissedInPunch"] == DBNull.Value ? 0 : attdr["MissedInPunch"]);
                            int DailyMissedOutPunch = Convert.ToInt16(attdr["MissedOutPunch"] == DBNull.Value ? 0 : attdr["MissedOutPunch"]);
                            if (DailyMissedInPunch == 1 || DailyMissedOutPunch == 1)
                                TotalMissedPunchCount++;

                            // Weekly offs and holidays count here only when no one was present or
                            // half present, no leave was taken and no absence was charged. A full
                            // unworked weekly off adds 1, and a half-worked one adds 0.5.
                            if (TotalPresent == 0 && TotalWeekOff == 1 && TotalLeave == 0 && itAbsent == 0) TotalWeekOffwithoutPaidLeaveCount += 1;
                            if (TotalPresent == 0.5 && TotalWeekOff == 1 && TotalLeave == 0 && itAbsent == 0) TotalWeekOffwithoutPaidLeaveCount += Convert.ToDecimal(.5);
                            if (TotalPresent == 0 && TotalHoliday == 1 && TotalLeave == 0 && itAbsent == 0) TotalHolidayWithoutPaidLeaveCount += 1;
                            if (TotalPresent == 0.5 && TotalHoliday == 1 && TotalLeave == 0 && itAbsent == 0) TotalHolidayWithoutPaidLeaveCount += Convert.ToDecimal(.5);

                            // These counts split presence by day type. TotalPresentWithoutWOPCount
                            // excludes weekly offs only, so work on a holiday is counted in it as
                            // well as in TotalPaidHolidaysWithPresentCount. A weekly off with
                            // present 0.5 adds 0.5 to TotalWeekOffPresentCount and 0.5 to
                            // TotalWeekOffWithoutPresentCount.
                            if (TotalPresent > 0 && TotalWeekOff == 0) TotalPresentWithoutWOPCount += TotalPresent;
                            if (TotalPresent > 0 && TotalHoliday == 1) TotalPaidHolidaysWithPresentCount += TotalPresent;
                            if (TotalPresent == 0 && TotalHoliday == 1) TotalPaidHolidaysWithoutPresentCount += 1;
                            if (TotalPresent > 0 && TotalWeekOff == 1) TotalWeekOffPresentCount += TotalPresent;
                            if (TotalPresent == 0 && TotalWeekOff == 1) TotalWeekOffWithoutPresentCount += 1;
                            if (TotalPresent == .5 && TotalWeekOff == 1) TotalWeekOffWithoutPresentCount += .5;

                        }
                    }
                    // Overtime minutes become hours as text. For example, 90 minutes gives "1.5".
                    // HourMins is the {OverTime} placeholder value and is stored in the result
                    // row.
                    TotalOTCount = TotalOT1Count + TotalOT2Count + TotalOT3Count;
                    HourMins = Convert.ToDouble(TotalOTCount / Convert.ToDouble(60)).ToString();
                    HourMinsOT1 = Convert.ToDouble(TotalOT1Count / Convert.ToDouble(60)).ToString();
                    HourMinsOT2 = Convert.ToDouble(TotalOT2Count / Convert.ToDouble(60)).ToString();
                    HourMinsOT3 = Convert.ToDouble(TotalOT3Count / Convert.ToDouble(60)).ToString();
                    // Worked minutes become decimal hours. For example, 9,630 minutes gives 160.5.
                    TotalDurationWorkedHours = Convert.ToDecimal(TotalMinutesWorked) / Convert.ToDecimal(60);
                    string LOPLeaveTypeId = "";
                    sSql = "Select LeaveTypeId from leavetypes where recordstatus=1 and islossofpay=1";
                    DataTable objLOPLeaveTypeDT = new DataTable();
                    SmartOfficePayroll_FillDataTable(sSql, "", objLOPLeaveTypeDT);
                    foreach (DataRow rw in objLOPLeaveTypeDT.Rows)
                    {
                        LOPLeaveTypeId = LOPLeaveTypeId + rw["LeaveTypeId"].ToString() + ",";
                    }
                    // A trailing "0" closes the list, so the filter stays valid when there are no
                    // loss-of-pay leave types. Types 7 and 9 give "LeaveTypeId in (7,9,0)", and
                    // none gives "LeaveTypeId in (0)".
                    LOPLeaveTypeId = LOPLeaveTypeId + "0";
                    string sLOPLeaveTypeId = "LeaveTypeId in (" + LOPLeaveTypeId + ")";
                    string sPaidLeaveId = "LeaveTypeId not in (" + LOPLeaveTypeId + ")";
                    try
                    {
                        // DataTable.Compute returns DBNull when no row matches. The conversion
                        // then throws and the catch leaves TotalLOPLeaveCount unchanged from its
                        // value on entry.
                        TotalLOPLeaveCount = Convert.ToDecimal(Local_AttendanceLogsDetails.Compute("sum(LeaveStatus)", sLOPLeaveTypeId));
                    }
                    catch (Exception ee) { }
                    try
                    {
                        // Paid leave sums both LeaveStatus and LeaveStatus2 over rows whose leave
                        // type is not loss of pay. If either sum finds no rows, the catch skips
                        // the rest of the block.
                        TotalLeaveCount = Convert.ToDecimal(Local_AttendanceLogsDetails.Compute("sum(LeaveStatus)", sPaidLeaveId));
                        TotalLeaveCount += Convert.ToDecimal(Local_AttendanceLogsDetails.Compute("sum(LeaveStatus2)", sPaidLeaveId));
                    }
                    catch (Exception ee) { }
                    // Weekly offs, paid holidays and paid leave together give the days paid
                    // without work. The hourly mode turns them into hours.
                    TotalPayLeaveWeekOffHoliday = TotalWeekOffCount + TotalPaidHolidaysCount + TotalLeaveCount;

                    DateTime FromDateTime = Convert.ToDateTime(FromDate);
                    DateTime ToDateTime = Convert.ToDateTime(ToDate);
                    // Days before a joining date inside the period, and days after a leaving date
                    // inside it, are counted as non-pay days. Taking the day difference as later
                    // minus earlier, joining on the 11th of a period starting on the 1st gives 10.
                    // Those days shorten the calendar and are added to the absences.
                    if (Convert.ToDateTime(DOJ).Date >= FromDateTime.Date && Convert.ToDateTime(DOJ).Date <= ToDateTime.Date)
                        DaysAfterDOJ = CommonFunction.DateDiff_Long(DateInterval.Day, FromDateTime, Convert.ToDateTime(DOJ));
                    if (Convert.ToDateTime(DOR) >= FromDateTime && Convert.ToDateTime(DOR) <= ToDateTime)
                        DaysAfterDOJ += CommonFunction.DateDiff_Long(DateInterval.Day, Convert.ToDateTime(DOR), ToDateTime);
                    if (DaysAfterDOJ > 0) SalaryCalendayDays = SalaryCalendayDays - DaysAfterDOJ;
                    if (DaysAfterDOJ > 0) TotalAbsentCount = TotalAbsentCount + DaysAfterDOJ;
                }
                // Absent and present counts are floored at zero before pay days are derived.
                if (TotalAbsentCount < 0) TotalAbsentCount = 0;
                if (TotalPresentCount < 0) TotalPresentCount = 0;

                if (itOverridePayDays == 0)
                {

                    writelog("Pay Days Calucation- PayDaysSalaryCalendarDays and " + TotalNoOFDaysInMonth.ToString() + " and TotalAbsentCount-" + TotalAbsentCount.ToString() + " and TotalLOPLeaveCount-" + TotalLOPLeaveCount.ToString());
                    // In day mode, pay days are the month's days less absences and loss-of-pay
                    // leave. For example, 30 − 2 − 1 = 27.
                    PayDays = TotalNoOFDaysInMonth - TotalAbsentCount - TotalLOPLeaveCount;
                    // In the MonthlyHour mode, pay days are instead proportional to paid hours,
                    // that is worked hours plus the optional weekly off, holiday and leave hours.
                    if (ModeOfSalaryCalculation == "MonthlyHour")
                    {
                        CategoryDAL objCategoryDAL = new CategoryDAL();
                        AttSettings objAttSettings = objCategoryDAL.GetCategoryDetails(CategoryId);

                        Decimal DayHour = 0;
                        Decimal MonthHour = 0;
                        Decimal TotalNoOFDays = SalaryCalendayDays;

                        // The category's DailyHrsDuration replaces DailyHours only when it is
                        // positive. Otherwise the field keeps its earlier value.
                        if (objAttSettings.DailyHrsDuration > 0) DailyHours = Convert.ToDecimal(objAttSettings.DailyHrsDuration);
                        // DayHour is the full-month hour budget and MonthHour the hours credited
                        // for days paid without work. For example, 8 hours a day over 30 days
                        // gives 240, and 6 such days give 48.
                        DayHour = Convert.ToDecimal(DailyHours * Convert.ToDecimal(TotalNoOFDays));
                        MonthHour = Convert.ToDecimal(DailyHours * Convert.ToDecimal(TotalPayLeaveWeekOffHoliday));

                        writelog("MonthlyHour Calculation NoOfDays-" + TotalNoOFDays.ToString());
                        writelog("MonthlyHour Calculation TotalMonthlyHours-" + DayHour.ToString());
                        writelog("MonthlyHour Calculation TotalDurationWorkedHours-" + TotalDurationWorkedHours.ToString());
                        // With IsConsiderWOHODuration at 0, the credited hours are dropped, so
                        // only the punched hours count.
                        if (objAttSettings.IsConsiderWOHODuration == 0) MonthHour = 0;
                        writelog("MonthlyHour Calculation TotalWOHOLeaveHours-" + MonthHour.ToString());
                        TotalDurationWorkedHours = TotalDurationWorkedHours + MonthHour;
                        string RoundOffToNearest = objAttSettings.RoundOffToNearest;
                        // The remainder is taken from the raw minutes. Each rounding branch then
                        // rebuilds the worked hours from the rounded minutes plus the weekly off
                        // and holiday hours added above.
                        int remainder = (Convert.ToInt32(TotalMinutesWorked)) % 60; // TO GET REMAINING MINITUES

                        writelog("MonthlyHour Calculation remainder-" + remainder.ToString());
                        // RoundOffToNearest picks how the leftover minutes of the last hour are
                        // rounded. For "60", a total of 1,470 minutes has remainder 30 and drops
                        // to 1,440, while a remainder of 31 rounds up a whole hour. Any other
                        // setting leaves the hours as already summed.
                        if (RoundOffToNearest == "15")
                        {
                            if (remainder <= 15)
                                TotalMinutesWorked = TotalMinutesWorked - remainder;
                            else if (remainder > 15 && remainder <= 30)
                                TotalMinutesWorked = TotalMinutesWorked - remainder + 30;
                            else if (remainder > 30 && remainder <= 45)
                                TotalMinutesWorked = TotalMinutesWorked - remainder + 30;
                            else if (remainder > 45 && remainder <= 60)
                                TotalMinutesWorked = TotalMinutesWorked - remainder + 60;

                            TotalDurationWorkedHours = Convert.ToDecimal(TotalMinutesWorked) / Convert.ToDecimal(60) + MonthHour;
                        }
                        else if (RoundOffToNearest == "30")
                        {
                            if (remainder < 15)
                                TotalMinutesWorked = TotalMinutesWorked - remainder;
                            else if (remainder > 15 && remainder < 45)
                                TotalMinutesWorked = TotalMinutesWorked - remainder + 30;
                            else if (remainder >= 45)
                                TotalMinutesWorked = TotalMinutesWorked - remainder + 60;

                            TotalDurationWorkedHours = Convert.ToDecimal(TotalMinutesWorked) / Convert.ToDecimal(60) + MonthHour;
                        }
                        else if (RoundOffToNearest == "60")
                        {
                            if (remainder <= 30)
                                TotalMinutesWorked = TotalMinutesWorked - remainder;
                            else if (remainder > 30)
                                TotalMinutesWorked = TotalMinutesWorked - remainder + 60;

                            TotalDurationWorkedHours = Convert.ToDecimal(TotalMinutesWorked) / Convert.ToDecimal(60) + MonthHour;
                        }

                        writelog("MonthlyHour Calculation TotalCompletePaidHours-" + TotalDurationWorkedHours.ToString());

                        // When KeepTotMonHrsToMaxMonHrs is 1, paid hours are capped at the month's
                        // hour budget. For example, 250 paid hours against a budget of 240 become
                        // 240.
                        if (objAttSettings.KeepTotMonHrsToMaxMonHrs == 1 && TotalDurationWorkedHours > DayHour) TotalDurationWorkedHours = DayHour;

                        // Pay days scale the calendar days by the share of budget hours that were
                        // paid. For example, (30 / 240) × 200 = 25.00 after rounding to two
                        // places. The division needs a non-zero DayHour.
                        PayDays = (SalaryCalendayDays / DayHour) * TotalDurationWorkedHours;

                        PayDays = Math.Round(PayDays, 2);

                        string TotalPayDaysFormula = "(" + SalaryCalendayDays.ToString() + " / " + DayHour.ToString() + ") * " + TotalDurationWorkedHours.ToString();
                        writelog("PayDaysFormula-" + TotalPayDaysFormula);
                        writelog("Total Pay Days-" + PayDays.ToString());

                    }
                }
                else
                {
                    // With an override row, its PayDays and PresentDays replace the computed
                    // values. IsOverrideValue records that this happened.
                    IsOverrideValue = true;
                    PayDays = SmartOfficePayroll_ExecuteScalarDecimal("select PayDays from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "# ", "");
                    TotalPresentCount = SmartOfficePayroll_ExecuteScalarDecimal("select PresentDays from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "# ", "");

                }
                // Pay days are clamped to between 0 and the month's days first. TotalPenaltyCount
                // is added after the clamp, so the final value is not bounded by it. DBPayDays
                // keeps this result.
                if (PayDays > TotalNoOFDaysInMonth) PayDays = TotalNoOFDaysInMonth;
                if (PayDays < 0) PayDays = 0;
                PayDays = PayDays + TotalPenaltyCount;
                DBPayDays = PayDays;

                if (TotalPresentCount < 0) TotalPresentCount = 0;
            }
            else
            {
                // The multi-shift path uses strict date bounds and counts one extra day for a
                // leaving date. These non-pay days only shorten the calendar and are not added to
                // any absence count.
                DateTime FromDateTime = Convert.ToDateTime(FromDate);
                DateTime ToDateTime = Convert.ToDateTime(ToDate);
                if (Convert.ToDateTime(DOJ) > FromDateTime && Convert.ToDateTime(DOJ) < ToDateTime)
                    DaysAfterDOJ = CommonFunction.DateDiff_Long(DateInterval.Day, FromDateTime, Convert.ToDateTime(DOJ));
                if (Convert.ToDateTime(DOR) > FromDateTime && Convert.ToDateTime(DOR) < ToDateTime)
                    DaysAfterDOJ = DaysAfterDOJ + CommonFunction.DateDiff_Long(DateInterval.Day, Convert.ToDateTime(DOR), ToDateTime) + 1;
                if (DaysAfterDOJ > 0) SalaryCalendayDays = SalaryCalendayDays - DaysAfterDOJ;

                // Multi-shift rows are loaded into the same Local_AttendanceLogsDetails table. The
                // later late and early sums read from it.
                sSql = "Select * from MultiShiftAttendanceLogs where EmployeeId=" + EmployeeId + " and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                objDataGrid.getDataGridRecordsWithSQL(sSql, ref Local_AttendanceLogsDetails);
                foreach (DataRow attdr in Local_AttendanceLogsDetails.Rows)
                {
                    // Each row has nine shift slots. Only a slot whose shift id matches
                    // FullPayMultiShiftId adds to pay days: "½P" adds 0.5, "P" adds 1, and "A" or
                    // any other code adds nothing.
                    for (int i = 1; i <= 9; i++)
                    {
                        if (attdr["MultiShiftId" + i.ToString()].ToString() == FullPayMultiShiftId.ToString())
                        {
                            if (attdr["MultiShift" + i.ToString() + "StatusCode"].ToString() != "A")
                            {
                                if (attdr["MultiShift" + i.ToString() + "StatusCode"].ToString() == "½P")
                                    PayDays += Convert.ToDecimal(.5);
                                else if (attdr["MultiShift" + i.ToString() + "StatusCode"].ToString() == "P")
                                    PayDays += Convert.ToDecimal(1);
                            }

                        }
                    }

                    // Each row also adds its WeeklyOff and Holiday flags and its LeaveStatus. A
                    // null or blank LeaveStatus counts as 0. PayDays is not cleared in this path
                    // before the loop, so it builds on its value at entry.
                    PayDays = PayDays + Convert.ToDecimal(Convert.ToInt16(attdr["WeeklyOff"])) + Convert.ToDecimal(Convert.ToInt16(attdr["Holiday"])) + Convert.ToDecimal(attdr["LeaveStatus"] == DBNull.Value ? 0.00 : string.IsNullOrWhiteSpace(attdr["LeaveStatus"].ToString()) ? 0.00 : Convert.ToDouble(attdr["LeaveStatus"]));
                    DBPayDays = PayDays;
                }
                // An override row for the month replaces the summed pay days. DBPayDays keeps the
                // summed value.
                int itIsOverridePayDay = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "#", "");
                if (itIsOverridePayDay == 1)
                {
                    IsOverrideValue = true;
                    PayDays = SmartOfficePayroll_ExecuteScalarDecimal("select PayDays from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "# ", "");
                }
            }
            #endregion

            #region Finding No Hours, No of Late, No Of Early
            try
            {
                // Late and early minutes are summed over all loaded rows. An empty table, or a sum
                // that cannot be converted, gives 0.
                TotalLateByMins = Convert.ToInt32(Local_AttendanceLogsDetails.Compute("sum(LateBy)", ""));
            }
            catch (Exception ee) { TotalLateByMins = 0; }

            try
            {
                TotalEarlyByMins = Convert.ToInt32(Local_AttendanceLogsDetails.Compute("sum(EarlyBy)", ""));
            }
            catch (Exception ee) { TotalEarlyByMins = 0; }
            #endregion

            #region ShiftRosterWeeklyOff
            ShiftRosterWeeklyOff = 0;
            ShiftRosterWeeklyOffSalaryCalendayDays = 0;
            // Counts roster rows with ShiftId 1 for the employee's rotation within the period.
            // This first count stops at the leaving date up to 23:59, while the second covers the
            // whole period.
            sSql = "select count(*) from ShiftRosterShifts   where ShiftId=1 and ShiftDate between #" + FromDate + "# and #" + ToDate + "# and ShiftDate<=#" + DOR.ToString("yyyy-MM-dd") + " 23:59#" + " and ShiftRotationMasterId=" + ShiftRotationMasterId.ToString();
            ShiftRosterWeeklyOff = SmartOfficePayroll_ExecuteScalarInt(sSql, "");

            sSql = "select count(*) from ShiftRosterShifts   where ShiftId=1 and ShiftDate between #" + FromDate + "# and #" + ToDate + "#  and ShiftRotationMasterId=" + ShiftRotationMasterId.ToString();
            ShiftRosterWeeklyOffSalaryCalendayDays = SmartOfficePayroll_ExecuteScalarInt(sSql, "");
            #endregion

            TotalHolidayGroupHolidayCount = 0;
            TotalHolidayGroupHolidayCountSalaryCalendar = 0;
            #region SalaryCalendarFormula
            // A salary calendar formula, when configured, recomputes the calendar days from the
            // totals gathered above, using NCalc after text substitution.
            if (SalaryStructure_SalaryCalendarFormulaId > 0)
            {
                FormulaManagement objFormulaManagement = new FormulaManagement();
                global::TorroTec.Models.Formula objFormula = objFormulaManagement.GetFormulaDetails(SalaryStructure_SalaryCalendarFormulaId);
                string SalaryCalendarFormulaQuery = objFormula.Expression;
                // The holiday lookups run only when their names appear in the expression.
                // "TotalHolidayGroupHolidayCount" also matches inside
                // "TotalHolidayGroupHolidayCountSalaryCalendar", so a formula using only the
                // latter triggers both lookups.
                if (SalaryCalendarFormulaQuery.Contains("TotalHolidayGroupHolidayCount")) TotalHolidayGroupHolidayCount = GetAssignedHolidaysBetweenDate(EmployeeId, FromDate, ToDate, ShiftRotationMasterId);
                if (SalaryCalendarFormulaQuery.Contains("TotalHolidayGroupHolidayCountSalaryCalendar")) TotalHolidayGroupHolidayCountSalaryCalendar = GetSalaryCalendayDaysAssignedHolidaysBetweenDate(EmployeeId, FromDate, ToDate, ShiftRotationMasterId);

                // Each {name} token is replaced by the current value's text. The closing brace
                // keeps tokens that share a prefix apart, so "{TotalHolidayGroupHolidayCount}"
                // does not touch "{TotalHolidayGroupHolidayCountSalaryCalendar}". Tokens with no
                // entry here stay in the expression as written.
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalAbsentDays}", TotalAbsentCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPresentDays}", TotalPresentCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPenaltyDays}", TotalPenaltyCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalSalaryCalendarDays}", TotalSalaryCalendayDays.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{Salary Calendar Days}", TotalSalaryCalendayDays.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{ActualSalaryCalendarDays}", SalaryCalendayDays.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalLateByMins}", TotalLateByMins.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPaidLeaveTaken}", TotalLeaveCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalLOPLeaveTaken}", TotalLOPLeaveCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalEarlyByMins}", TotalEarlyByMins.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalWeekOffCount}", TotalWeekOffCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPaidHolidaysCount}", TotalPaidHolidaysCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalWeekOffwithoutPaidLeaveCount}", TotalWeekOffwithoutPaidLeaveCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalHolidayWithoutPaidLeaveCount}", TotalHolidayWithoutPaidLeaveCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalDurationWorkedHours}", TotalDurationWorkedHours.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalWeekOffPresentCount}", TotalWeekOffPresentCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalWeekOffWithoutPresentCount}", TotalWeekOffWithoutPresentCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPresentWithoutWOPCount}", TotalPresentWithoutWOPCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPaidHolidaysWithPresentCount}", TotalPaidHolidaysWithPresentCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{TotalPaidHolidaysWithoutPresentCount}", TotalPaidHolidaysWithoutPresentCount.ToString());
                SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace("{OverTime}", HourMins);
                // Logs the totals offered to the formula, so the evaluated expression can be
                // checked against its inputs.
                writelog(" TotalAbsentDays-" + TotalAbsentCount.ToString()
                            + " TotalPresentDays-" + TotalPresentCount.ToString()
                            + " TotalPenaltyCount-" + TotalPenaltyCount.ToString()
                            + " SalaryCalendayDays-" + TotalSalaryCalendayDays.ToString()
                            + " TotalLeaveCount-" + TotalLeaveCount.ToString()
                            + " TotalLOPLeaveCount-" + TotalLOPLeaveCount.ToString()
                            + " TotalWeekOffCount-" + TotalWeekOffCount.ToString()
                            + " TotalSalaryCalendarDays-" + SalaryCalendayDays.ToString()
                            + " TotalPaidHolidaysCount-" + TotalPaidHolidaysCount.ToString()
                            + " TotalWeekOffPresentCount-" + TotalWeekOffPresentCount.ToString()
                            + " TotalWeekOffPresentCount-" + TotalHolidayGroupHolidayCount.ToString()
                            + " TotalWeekOffWithoutPresentCount-" + TotalWeekOffWithoutPresentCount.ToString()
                            + " TotalPresentWithoutWOPCount-" + TotalPresentWithoutWOPCount.ToString()
                            + " TotalPaidHolidaysWithPresentCount-" + TotalPaidHolidaysWithPresentCount.ToString()
                            + " TotalPaidHolidaysWithoutPresentCount-" + TotalPaidHolidaysWithoutPresentCount.ToString());

                // Each Component{Head name} token becomes that head's fixed earning amount for
                // this employee and month. For example, Component{Basic} becomes the stored Basic
                // amount.
                if (SalaryCalendarFormulaQuery.Contains("Component{"))
                {
                    sSql = "select SalaryHeadAmount,SalaryHeadName,proll_SalaryHeads.SalaryHeadId from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join proll_SalaryHeads on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=proll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "#";
                    DataTable objSalaryHeadsDT = new DataTable();
                    SmartOfficePayroll_FillDataTable(sSql, "", objSalaryHeadsDT);
                    foreach (DataRow objDR in objSalaryHeadsDT.Rows)
                    {
                        string SRName = "Component{" + objDR["SalaryHeadName"].ToString() + "}";
                        Decimal values = Convert.ToDecimal(objDR["SalaryHeadAmount"]);
                        SalaryCalendarFormulaQuery = SalaryCalendarFormulaQuery.Replace(SRName, values.ToString());
                    }
                }
                writelog("SalaryCalendarDays Formula-" + SalaryCalendarFormulaQuery);
                // NCalc evaluates the filled expression. Its result becomes both the calendar days
                // and the ceiling kept in TotalNoOFDaysInMonth, so the pay days formula's
                // {ActualSalaryCalendarDays} and the value restored at the end both see it.
                Expression itFormula = new Expression(SalaryCalendarFormulaQuery);
                Object itValue = itFormula.Evaluate();

                SalaryCalendayDays = TotalNoOFDaysInMonth = Convert.ToDecimal(itValue);

            }
            #endregion

            #region PayDaysFormula
            // The pay days formula runs only when the structure names one and no override exists.
            // Its result replaces PayDays and DBPayDays directly, without the clamping and penalty
            // step used in the single-shift path.
            if (SalaryStructure_FormulaId > 0 && itOverridePayDays == 0)
            {
                FormulaManagement objFormulaManagement = new FormulaManagement();
                global::TorroTec.Models.Formula objFormula = objFormulaManagement.GetFormulaDetails(SalaryStructure_FormulaId);
                string FormulaQuery = objFormula.Expression;
                if (FormulaQuery.Contains("TotalHolidayGroupHolidayCount")) TotalHolidayGroupHolidayCount = GetAssignedHolidaysBetweenDate(EmployeeId, FromDate, ToDate, ShiftRotationMasterId);
                if (FormulaQuery.Contains("TotalHolidayGroupHolidayCountSalaryCalendar")) TotalHolidayGroupHolidayCountSalaryCalendar = GetSalaryCalendayDaysAssignedHolidaysBetweenDate(EmployeeId, FromDate, ToDate, ShiftRotationMasterId);

                FormulaQuery = FormulaQuery.Replace("{TotalAbsentDays}", TotalAbsentCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPresentDays}", TotalPresentCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPenaltyDays}", TotalPenaltyCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalSalaryCalendarDays}", TotalSalaryCalendayDays.ToString());
                FormulaQuery = FormulaQuery.Replace("{ShiftRosterWeeklyOff}", ShiftRosterWeeklyOff.ToString());
                FormulaQuery = FormulaQuery.Replace("{ShiftRosterWeeklyOffSalaryCalendayDays}", ShiftRosterWeeklyOffSalaryCalendayDays.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPaidLeaveTaken}", TotalLeaveCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalLOPLeaveTaken}", TotalLOPLeaveCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{ActualSalaryCalendarDays}", SalaryCalendayDays.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalLateByMins}", TotalLateByMins.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalEarlyByMins}", TotalEarlyByMins.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalWeekOffwithoutPaidLeaveCount}", TotalWeekOffwithoutPaidLeaveCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalHolidayWithoutPaidLeaveCount}", TotalHolidayWithoutPaidLeaveCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalLateCountAfterGraceTime}", TotalLateCountAfterGraceTime.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalMissedPunchCount}", TotalMissedPunchCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalWeekOffCount}", TotalWeekOffCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPaidHolidaysCount}", TotalPaidHolidaysCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalHolidayGroupHolidayCountSalaryCalendar}", TotalHolidayGroupHolidayCountSalaryCalendar.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPaidHolidaysCount}", TotalPaidHolidaysCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalHolidayGroupHolidayCount}", TotalHolidayGroupHolidayCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalWeekOffPresentCount}", TotalWeekOffPresentCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalWeekOffWithoutPresentCount}", TotalWeekOffWithoutPresentCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPresentWithoutWOPCount}", TotalPresentWithoutWOPCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPaidHolidaysWithPresentCount}", TotalPaidHolidaysWithPresentCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalPaidHolidaysWithoutPresentCount}", TotalPaidHolidaysWithoutPresentCount.ToString());
                FormulaQuery = FormulaQuery.Replace("{TotalDurationWorkedHours}", TotalDurationWorkedHours.ToString());
                // Employee details are wrapped in single quotes so NCalc reads them as string
                // literals. This lets a formula compare, for example, EmpDetails{Grade} == 'A'.
                FormulaQuery = FormulaQuery.Replace("EmpDetails{Grade}", "'" + Grade.ToString() + "'");
                FormulaQuery = FormulaQuery.Replace("EmpDetails{Team}", "'" + Team.ToString() + "'");
                FormulaQuery = FormulaQuery.Replace("EmpDetails{Designation}", "'" + Designation.ToString() + "'");
                FormulaQuery = FormulaQuery.Replace("EmpDetails{EmployementType}", "'" + EmployementType.ToString() + "'");
                FormulaQuery = FormulaQuery.Replace("{OverTime}", HourMins);
                writelog(" TotalAbsentDays-" + TotalAbsentCount.ToString()
                            + " TotalPresentDays-" + TotalPresentCount.ToString()
                            + " TotalPenaltyCount-" + TotalPenaltyCount.ToString()
                            + " SalaryCalendayDays-" + TotalSalaryCalendayDays.ToString()
                            + " TotalLeaveCount-" + TotalLeaveCount.ToString()
                            + " TotalLOPLeaveCount-" + TotalLOPLeaveCount.ToString()
                            + " TotalWeekOffCount-" + TotalWeekOffCount.ToString()
                            + " TotalPaidHolidaysCount-" + TotalPaidHolidaysCount.ToString()
                            + " TotalWeekOffPresentCount-" + TotalWeekOffPresentCount.ToString()
                            + " TotalHolidayGroupHolidayCount-" + TotalHolidayGroupHolidayCount.ToString()
                            + " TotalWeekOffWithoutPresentCount-" + TotalWeekOffWithoutPresentCount.ToString()
                            + " TotalPresentWithoutWOPCount-" + TotalPresentWithoutWOPCount.ToString()
                            + " TotalPaidHolidaysWithPresentCount-" + TotalPaidHolidaysWithPresentCount.ToString()
                            + " TotalPaidHolidaysWithoutPresentCount-" + TotalPaidHolidaysWithoutPresentCount.ToString()
                            + " TotalWeekOffwithoutPaidLeaveCount-" + TotalWeekOffwithoutPaidLeaveCount.ToString()
                            + " TotalHolidayWithoutPaidLeaveCount-" + TotalHolidayWithoutPaidLeaveCount.ToString()
                            + " TotalLateCountAfterGraceTime-" + TotalLateCountAfterGraceTime.ToString()
                            + " TotalMissedPunchCount - " + TotalMissedPunchCount.ToString());

                if (FormulaQuery.Contains("Component{"))
                {
                    // Component tokens here are limited to heads of this salary structure. Each
                    // head's amount is fetched with its own query for this employee and month.
                    sSql = "Select Proll_SalaryHeads.SalaryHeadId,SalaryHeadName from PRoll_SalaryStructureHeads inner join Proll_SalaryHeads on PRoll_SalaryStructureHeads.SalaryHeadId=Proll_SalaryHeads.SalaryHeadId where SalaryStructureId=" + SalaryStructureId.ToString();
                    DataTable objSalaryHeadsDT = new DataTable();
                    SmartOfficePayroll_FillDataTable(sSql, "", objSalaryHeadsDT);
                    foreach (DataRow objDR in objSalaryHeadsDT.Rows)
                    {
                        string SRName = "Component{" + objDR["SalaryHeadName"].ToString() + "}";
                        string SRId = objDR["SalaryHeadId"].ToString();

                        sSql = "select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "# and SalaryHeadId=" + SRId;
                        Decimal values = SmartOfficePayroll_ExecuteScalarDecimal(sSql, "");
                        FormulaQuery = FormulaQuery.Replace(SRName, values.ToString());
                    }
                }
                writelog("PayDays Formula-" + FormulaQuery);
                // A formula that fails to parse or yields a non-numeric value throws here, and
                // PayDays is left at its earlier value.
                Expression itFormula = new Expression(FormulaQuery);
                Object itValue = itFormula.Evaluate();
                PayDays = Convert.ToDecimal(itValue);
                DBPayDays = PayDays;
            }
            #endregion


            // Without an override, any result row for this employee within the salary month is
            // deleted first. The insert then leaves one row per run.
            if (itOverridePayDays == 0)
            {
                sSql = "delete from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear between  #" + SalaryMonthYear + "# and #" + SalaryMonthEndDay + "#";
                SmartOfficePayroll_ExecuteNonQuery(sSql, "");


                // Stores the computed figures. DBPayDays is saved as SalaryPayDays, and the
                // joining and leaving days are saved as TotalNonPayDays.
                sSql = "Insert into PRoll_EmployeeActualPresentDays(EmployeeId,SalaryMonthYear,SalaryPayDays,PresentDays,SalaryCalendarDays,AbsentDays,IsOverrideValue,TotalLOPLeaveCount,HourMins,TotalPaidLeaveTaken,TotalLateByMins,TotalEarlyByMins,TotalNonPayDays,PenaltyDays,TotalPaidHolidaysCount,TotalWeekOffPresentCount,TotalWeekOffWithoutPresentCount,CLCount,SLCount,PLCount,OtherLeaveCount,TotalPaidHolidaysWithPresentCount,TotalPaidHolidaysWithoutPresentCount)values("
                        + EmployeeId + ",#" + SalaryMonthYear + "#," + DBPayDays + "," + TotalPresentCount + "," + SalaryCalendayDays + "," + TotalAbsentCount + "," + IsOverrideValue + "," + TotalLOPLeaveCount
                        + ",'" + HourMins + "','" + TotalLeaveCount.ToString() + "','" + TotalLateByMins.ToString() + "','" + TotalEarlyByMins.ToString() + "','" + DaysAfterDOJ.ToString() + "','" + TotalPenaltyCount.ToString() + "','" + TotalPaidHolidaysCount.ToString() + "','" + TotalWeekOffPresentCount.ToString() + "','" + TotalWeekOffWithoutPresentCount.ToString() + "','" + CLCount.ToString() + "','" + SLCount.ToString() + "','" + PLCount.ToString() + "','" + OtherLeaveCount.ToString() + "','" + TotalPaidHolidaysWithPresentCount.ToString() + "','" + TotalPaidHolidaysWithoutPresentCount.ToString() + "')";
                SmartOfficePayroll_ExecuteNonQuery(sSql, "");

            }
            // SalaryCalendayDays is reset to the value before the joining and leaving adjustment,
            // or to the salary calendar formula result if one ran. This undoes the reduction made
            // for non-pay days.
            SalaryCalendayDays = TotalNoOFDaysInMonth;
        }
    }
}

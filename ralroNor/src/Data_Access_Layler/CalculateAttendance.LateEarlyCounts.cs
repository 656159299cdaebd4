/*
 * Reads an employee's daily attendance status and counts the late arrivals, early departures and
 * late or early minutes used by the continuous-late and monthly deduction rules. The status
 * lookups either query the attendance log table for the date's month and pack the row into a
 * "$"-separated string, or read the in-memory Employee_AttendanceLogsDetails table. The counting
 * method works only on Employee_AttendanceLogsDetailsForContinuousLate, which must be loaded
 * before the call. It builds a window that runs from a period start, derived from the lock day, to
 * the day before the given date, and moves that start past the latest row carrying one of its
 * marker status codes. Its results go into shared fields (LateByCount, EarlyByCount,
 * LateByMonthMins, EarlyByMonthMins and the two IsAlreadyContinuous…Punished flags) instead of a
 * return value.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        /// <summary>
        /// Returns "StatusCode$appliedLeave$Present$Absent$LeaveStatus" for one employee and date,
        /// or an empty string when no row matches or any step throws. For example, a row with
        /// status mapped to "P", IsOnLeave true and LeaveStatus 1 gives "P$true$1$0$1".
        /// </summary>
        public string GetEmployeeStatusDateWiseWithLeave(int EmployeeId, string AttendanceDate)
        {
            // SQL Server databases take the separate path, which fetches the same five values as a
            // single scalar string.
            if (DatabaseGlobal.DatabaseType == "SQL Server")
                return GetEmployeeStatusDateWiseWithLeave_SQL(EmployeeId, AttendanceDate);

            string ReturnStatus = "";
            try
            {
                DateTime CurrentDate = Convert.ToDateTime(AttendanceDate);
                string logTable = "AttendanceLogs";
                // Without the single-table setting, logs are split per month into tables named
                // with an unpadded month and the year, e.g. 2024-03-05 reads
                // AttendanceLogs_3_2024.
                if (!App_MasterSettings_IsSingleAttTable)
                    logTable = "AttendanceLogs_" + (CurrentDate.Month.ToString()) + "_" + (CurrentDate.Year.ToString());

                // The date is placed between # delimiters as an Access-style date literal, so
                // AttendanceDate must be in a form the database can parse.
                string StrSelCom = "Select StatusCode,IsOnLeave,Present,Absent,LeaveStatus from " + logTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate = #" + AttendanceDate + "#";
                DataTable dtAttend = new DataTable();
                eTime_FillDataTable(StrSelCom, "", dtAttend, "");
                // Only the first matching row is used; if several rows exist for the date, the
                // rest are ignored.
                if (dtAttend.Rows.Count > 0)
                {
                    string statusCode = dtAttend.Rows[0]["StatusCode"].ToString();
                    bool isLeave = Convert.ToBoolean(dtAttend.Rows[0]["IsOnLeave"]);
                    double present = Convert.ToDouble(dtAttend.Rows[0]["Present"]);
                    double absent = Convert.ToDouble(dtAttend.Rows[0]["Absent"]);
                    double leaveStatus = Convert.ToDouble(dtAttend.Rows[0]["LeaveStatus"]);
                    // The stored code is mapped through GetMainStatusCode before it is returned,
                    // so callers get the main code and not the detailed one.
                    statusCode = GetMainStatusCode(statusCode);
                    string isAppliedLeave = "false";
                    // The flag is "true" only when the day is marked on leave and LeaveStatus is
                    // exactly 1; any other LeaveStatus gives "false" even on a leave day.
                    if (isLeave && leaveStatus == 1)
                        isAppliedLeave = "true";
                    ReturnStatus = statusCode + "$" + isAppliedLeave + "$" + present + "$" + absent + "$" + leaveStatus;
                }
            }
            catch (Exception)
            {
            }
            // Exceptions are swallowed, so callers cannot tell a parse or query failure apart from
            // a missing row: both give "".
            return ReturnStatus;
        }

        /// <summary>
        /// Same result format as the non-SQL method, but the five columns are joined in the query
        /// into one comma-separated scalar and split again here.
        /// </summary>
        public string GetEmployeeStatusDateWiseWithLeave_SQL(int EmployeeId, string AttendanceDate)
        {
            string ReturnStatus = "";
            try
            {
                DateTime CurrentDate = Convert.ToDateTime(AttendanceDate);
                string logTable = "AttendanceLogs";
                if (!App_MasterSettings_IsSingleAttTable)
                    logTable = "AttendanceLogs_" + (CurrentDate.Month.ToString()) + "_" + (CurrentDate.Year.ToString());

                // Each numeric column is cast to varchar(5), so a value whose text is longer than
                // five characters is cut short or fails in the cast, and the failure is caught
                // below.
                string StrSelCom = "Select StatusCode+','+cast(IsOnLeave as varchar(5))+','+cast(Present as varchar(5))+','+cast(Absent as varchar(5))+','+cast(LeaveStatus as varchar(5)) from " + logTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate = #" + AttendanceDate + "#";
                string strReturn = eTime_ExecuteScalarStr(StrSelCom, "");
                // Exactly five parts are required; a status code that itself holds a comma gives
                // more parts, and the method then returns "".
                if (!string.IsNullOrWhiteSpace(strReturn) && strReturn.Split(',').Length == 5)
                {
                    string statusCode = strReturn.Split(',')[0].ToString();
                    // IsOnLeave arrives as text such as "0" or "1"; it is parsed as a number
                    // first, and any nonzero value becomes true.
                    bool isLeave = Convert.ToBoolean(Convert.ToInt16(strReturn.Split(',')[1]));
                    double present = Convert.ToDouble(strReturn.Split(',')[2]);
                    double absent = Convert.ToDouble(strReturn.Split(',')[3]);
                    double leaveStatus = Convert.ToDouble(strReturn.Split(',')[4]);
                    statusCode = GetMainStatusCode(statusCode);
                    string isAppliedLeave = "false";
                    if (isLeave && leaveStatus == 1)
                        isAppliedLeave = "true";
                    ReturnStatus = statusCode + "$" + isAppliedLeave + "$" + present + "$" + absent + "$" + leaveStatus;
                }
            }
            catch (Exception)
            {
            }
            return ReturnStatus;
        }

        /// <summary>
        /// Returns Current Date's Status Code.
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <param name="AttendanceDate"></param>
        /// <returns>Status Code</returns>
        public string GetEmployeeStatusDateWise(int EmployeeId, string AttendanceDate)
        {

            // Filters the preloaded Employee_AttendanceLogsDetails table on the date string only,
            // so the result is the StatusCode of whichever row in that table matches the date
            // first, or "" when none does.
            DataRow dr = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + AttendanceDate + "'").FirstOrDefault<DataRow>();
            string strStatusCode = "";
            if (dr != null)
            {
                strStatusCode = dr["StatusCode"].ToString();
            }
            return strStatusCode;

        }

        /// <summary>
        /// Gets the Employee Shift for the given day; for a day of shift 4 or lower, that of the
        /// nearest earlier day with a higher shift. Returns 3 if no record is found.
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <param name="AttendanceDate"></param>
        /// <returns>Shift Id or 3 if not found</returns>
        public int GetEmployeePreviousDayShift(int EmployeeId, string AttendanceDate)
        {
            DataRow[] dr = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + AttendanceDate + "'");
            // 3 is the fallback whenever no row exists for the date being checked, including the
            // earlier dates reached through recursion.
            int ShiftId = 3;
            if (dr.Length > 0)
            {
                ShiftId = Convert.ToInt32(dr[0]["ShiftId"]);
                if (ShiftId <= 4)
                {
                    // Recurses one day back at a time until it reaches a day with ShiftId above 4
                    // or a day with no row. Example: day D has shift 2 and D-1 has shift 7, so the
                    // result is 7; if D-1 had no row, the result would be 3. A long run of days
                    // with low shifts makes the recursion that deep.
                    ShiftId = GetEmployeePreviousDayShift(EmployeeId, (Convert.ToDateTime(AttendanceDate).AddDays(-1)).ToString("yyyy-MM-dd"));
                }
            }
            return ShiftId;
        }



        /// <summary>
        /// Total Late
        /// Total Early
        /// </summary>
        /// <param name="objAttendanceLogs"></param>
        /// <param name="EmployeeId"></param>
        /// <param name="AttendanceDate"></param>
        public void GetEmployeeLateEarlyCountForMonth(ProcessAttLogs objAttendanceLogs, int EmployeeId, string AttendanceDate)
        {
            // Without the preloaded table nothing is computed, and all count fields keep their
            // previous values.
            if (Employee_AttendanceLogsDetailsForContinuousLate == null)
                return;
            // Both flags are cleared on every call and set again only when a marker row is found
            // in this call's window.
            IsAlreadyContinuousLatePunished = false;
            IsAlreadyContinuousEarlyPunished = false;
            // currYear ends up holding the lock day, not a year, and is used as the day part of
            // the period start string built below.
            int currMonth = (Convert.ToDateTime(AttendanceDate)).Month;
            int currYear = 1;

            // Dates before the lock day belong to the period that began in the previous month.
            // With lock day 21, 2024-03-10 gives a start of 2024-2-21, while 2024-03-25 gives
            // 2024-3-21.
            if (App_MasterSettings_AttendanceLockOn > (Convert.ToDateTime(AttendanceDate)).Day)
            {
                currYear = App_MasterSettings_AttendanceLockOn;
                if (currMonth == 1)
                    currMonth = 12;
                else
                    currMonth--;
            }
            else
                currYear = App_MasterSettings_AttendanceLockOn;
            // The window always ends on the day before AttendanceDate, so the day being processed
            // is never counted from the table.
            DateTime FromDate = Convert.ToDateTime(AttendanceDate).AddDays(-1);
            string StrLockFromDate = "";
            // This option moves the start back one more month; the result can reach 0, which the
            // next check turns into December of the previous year.
            if (App_Category_IsForwardContiLateNextMonth)
                currMonth--;
            StrLockFromDate = (Convert.ToDateTime(AttendanceDate)).Year + "-" + currMonth + "-" + currYear;
            // Handles currMonth 0, reached when the forward option is applied to a January date on
            // or after the lock day.
            if (currMonth == 0)
                StrLockFromDate = ((Convert.ToDateTime(AttendanceDate)).Year - 1) + "-" + 12 + "-" + currYear;

            // For a January date before the lock day, currMonth has already wrapped to 12 (11 with
            // the forward option), so the year must go back too: 2024-01-05 with lock day 21 gives
            // 2023-12-21.
            if (Convert.ToDateTime(AttendanceDate).Month == 1)
            {
                if ((Convert.ToDateTime(AttendanceDate)).Day < App_MasterSettings_AttendanceLockOn)
                    StrLockFromDate = ((Convert.ToDateTime(AttendanceDate)).Year - 1) + "-" + currMonth + "-" + currYear;
            }
            if (App_Category_IsDeductCon_Le_Ab_LateByDays)
            {
                if (App_Category_IsMark || App_Category_IsDeductContiLateLeave)
                {
                    // Finds rows for this employee in the window that carry one of the listed
                    // marker codes, newest first, so element 0 is the latest one.
                    DataRow[] dr_LateCount = Employee_AttendanceLogsDetailsForContinuousLate.Select("EmployeeId=" + EmployeeId + " and AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and DetailedStatusCode in ('½PCL','ACL','L_CL')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    if (dr_LateCount.Length > 0)
                    {
                        IsAlreadyContinuousLatePunished = true;
                        // Late counting restarts after the latest marker row, as long as that row
                        // falls after the period start.
                        if (((DateTime)dr_LateCount[0]["AttendanceDate"]) > Convert.ToDateTime(StrLockFromDate))
                        {
                            StrLockFromDate = dr_LateCount[0]["AttendanceDate"].ToString();
                            // With the same-day option the marker day itself is left out, so
                            // counting starts on the following day.
                            if (App_Category_IsDSameDayForCLate)
                            {
                                StrLockFromDate = Convert.ToDateTime(StrLockFromDate).AddDays(1).ToString("yyyy-MM-dd");
                            }
                        }

                    }
                    // Counts late days in the window, leaving out rows whose detailed code is in
                    // the exclusion list. LateByCount is assigned only inside this branch; when
                    // the branch is skipped it keeps its previous value.
                    dr_LateCount = Employee_AttendanceLogsDetailsForContinuousLate.Select("EmployeeId=" + EmployeeId + " and AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and LateBy>0 and DetailedStatusCode Not in ('½PS','½PLD','¾PLD','¼PLD','ALD','½PPLD','APLD','L_MIL','½PL','½A+½A','A')", "AttendanceDate desc", DataViewRowState.CurrentRows);


                    LateByCount = dr_LateCount.Length;
                    // With the same-day option, today's lateness (LateAppearBy, not yet in the
                    // table) is counted as well.
                    if (objAttendanceLogs.LateAppearBy > 0 && App_Category_IsDSameDayForCLate)
                    {
                        // Today is counted unless the minute-based rules are on and today's late
                        // minutes reach the half-day threshold or the leave-deduction threshold of
                        // a rule that is enabled. Example: with only the half-day rule enabled at
                        // 120 minutes, being 30 minutes late is counted and 150 minutes is not.
                        if (!App_Category_IsDeduct_Le_Ab_LateByMins || ((!App_Category_IsMarkHalfDay_LateBy || objAttendanceLogs.LateAppearBy < App_Category_MarkHalfDay_LateByMins) && (!App_Category_IsDeductLateByLeave || objAttendanceLogs.LateAppearBy < App_Category_DeductLateByLeaveLateFor)))
                            LateByCount += 1;
                    }

                }
            }
            if (App_Category_IsDeductCon_Le_Ab_EarlyByDays)
            {
                if (App_Category_IsMarkConEarly || App_Category_IsDeductContiEarlyLeave)
                {
                    FromDate = Convert.ToDateTime(AttendanceDate).AddDays(-1);
                    // The start is rebuilt from currMonth and the lock day, so any move made by
                    // the late branch does not carry over; here the currMonth 0 check runs last
                    // and overrides the January one.
                    StrLockFromDate = (Convert.ToDateTime(AttendanceDate)).Year + "-" + currMonth + "-" + currYear;
                    if (Convert.ToDateTime(AttendanceDate).Month == 1 && Convert.ToDateTime(AttendanceDate).Day < App_MasterSettings_AttendanceLockOn)
                        StrLockFromDate = (Convert.ToDateTime(AttendanceDate).Year - 1) + "-" + currMonth + "-" + currYear;
                    if (currMonth == 0)
                        StrLockFromDate = ((Convert.ToDateTime(AttendanceDate)).Year - 1) + "-" + 12 + "-" + currYear;

                    // Unlike the late query, these early queries do not filter on EmployeeId, so
                    // they match rows for any employee in the table.
                    DataRow[] dr_EarlyCount = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and DetailedStatusCode in ('½PCL','ACL','L_CL')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    if (dr_EarlyCount.Length > 0)
                    {
                        IsAlreadyContinuousEarlyPunished = true;
                        if (((DateTime)dr_EarlyCount[0]["AttendanceDate"]) > Convert.ToDateTime(StrLockFromDate))
                        {
                            StrLockFromDate = dr_EarlyCount[0]["AttendanceDate"].ToString();
                        }
                    }
                    // Early days are counted from the latest marker row inclusive, since this
                    // branch has no same-day option that moves the start one day on.
                    dr_EarlyCount = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and EarlyBy>0 and DetailedStatusCode Not in ('½PE','½PLD','¾PLD','¼PLD','ALD','½PPLD','APLD','L_MIL','½PL','½A+½A','A')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    EarlyByCount = dr_EarlyCount.Length;
                }
            }
            // Adds early days to LateByCount, using whatever StrLockFromDate the preceding
            // branches left, which is the early window if that branch ran and the late window
            // otherwise.
            if (App_Category_IsContiLateByWithEarlyBy)
            {
                DataRow[] dr_E = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and EarlyBy>0 and DetailedStatusCode Not in ('½PLD','ALD','¾PLD','¼PLD','½PPLD','APLD','L_MIL','½PL','½A+½A','A')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                LateByCount += dr_E.Length;
            }
            // When repeated consecutive penalties are allowed to be skipped the flags are kept;
            // otherwise they are forced back to false.
            if (!App_Category_IsPerformSameConsecutiveLate)
                IsAlreadyContinuousLatePunished = false;
            if (!App_Category_IsPerformSameConsecutiveEarly)
                IsAlreadyContinuousEarlyPunished = false;
            if (App_Category_IsDeduct_Le_Ab_LateByMins)
            {
                if (App_Category_IsMarkHalfDay_LateBy || App_Category_IsDeductLateByLeave)
                {
                    // Both monthly minute totals are zeroed here, so EarlyByMonthMins is 0 when
                    // only this late-minute branch runs.
                    LateByMonthMins = 0;
                    EarlyByMonthMins = 0;
                    int LateNotWorking = 0;
                    FromDate = Convert.ToDateTime(AttendanceDate).AddDays(-1);
                    // Uses FromDate's year, which is the previous year on 1 January, so the next
                    // check puts AttendanceDate's year back for that one day.
                    StrLockFromDate = FromDate.Year + "-" + currMonth + "-" + currYear;
                    if (Convert.ToDateTime(AttendanceDate).ToString("MM-dd") == "01-01")
                        StrLockFromDate = Convert.ToDateTime(AttendanceDate).Year + "-" + currMonth + "-" + currYear;
                    if (Convert.ToDateTime(AttendanceDate).Month == 1 && Convert.ToDateTime(AttendanceDate).Day < App_MasterSettings_AttendanceLockOn)
                        StrLockFromDate = (Convert.ToDateTime(AttendanceDate).Year - 1) + "-" + currMonth + "-" + currYear;
                    if (currMonth == 0)
                        StrLockFromDate = ((Convert.ToDateTime(AttendanceDate)).Year - 1) + "-" + 12 + "-" + currYear;

                    // Finds the latest row with one of the listed codes; its LateByAdjustment
                    // minutes are carried into the total, and the summing starts from its date.
                    DataRow[] dr_LateCount1 = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and DetailedStatusCode in ('½PL','L_MIL','AL')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    if (dr_LateCount1.Length > 0)
                    {
                        // A null LateByAdjustment counts as 0 minutes.
                        LateNotWorking = dr_LateCount1[0]["LateByAdjustment"] == DBNull.Value ? 0 : Convert.ToInt32(dr_LateCount1[0]["LateByAdjustment"]);
                        if (((DateTime)dr_LateCount1[0]["AttendanceDate"]) > Convert.ToDateTime(StrLockFromDate))
                        {
                            StrLockFromDate = dr_LateCount1[0]["AttendanceDate"].ToString();
                        }
                    }
                    // The start is normalised to yyyy-MM-dd, because after the move above it holds
                    // the row's DateTime text in the current culture's format.
                    DataRow[] drLateByMonth = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + Convert.ToDateTime(StrLockFromDate).ToString("yyyy-MM-dd") + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and LateBy>0 and DetailedStatusCode Not in ('½PL','½PLD','ALD','½PPLD','APLD','L_MIL','½PL','½A+½A','A')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    if (drLateByMonth.Length > 0)
                    {
                        DataTable dtLateTemp = drLateByMonth.CopyToDataTable();
                        foreach (DataRow dr1 in dtLateTemp.Select("LateBy>0"))
                        {
                            LateByMonthMins += Convert.ToDouble(dr1["LateBy"]);
                        }
                        dtLateTemp.Dispose();
                    }
                    // Example: late days of 10 and 25 minutes after a marker row with a
                    // LateByAdjustment of 5 give LateByMonthMins = 40.
                    LateByMonthMins += LateNotWorking;
                }
            }
            if (App_Category_IsDeduct_Le_Ab_EarlByMins)
            {
                if (App_Category_IsMarkHalfDay_EarlyGoing || App_Category_IsDeductEarlyByLeave)
                {
                    // Resets only the early total, so a late total computed just above is kept.
                    EarlyByMonthMins = 0;
                    int EarlyNotWorking = 0;
                    FromDate = Convert.ToDateTime(AttendanceDate).AddDays(-1);
                    // Same start rules as the late-minute branch: lock day, the 1 January year
                    // correction, January before the lock day, and month 0.
                    StrLockFromDate = FromDate.Year + "-" + currMonth + "-" + currYear;
                    if (Convert.ToDateTime(AttendanceDate).ToString("MM-dd") == "01-01")
                        StrLockFromDate = Convert.ToDateTime(AttendanceDate).Year + "-" + currMonth + "-" + currYear;
                    if (Convert.ToDateTime(AttendanceDate).Month == 1 && Convert.ToDateTime(AttendanceDate).Day < App_MasterSettings_AttendanceLockOn)
                        StrLockFromDate = (Convert.ToDateTime(AttendanceDate).Year - 1) + "-" + currMonth + "-" + currYear;
                    if (currMonth == 0)
                        StrLockFromDate = ((Convert.ToDateTime(AttendanceDate)).Year - 1) + "-" + 12 + "-" + currYear;

                    // Looks for the latest early marker row; its EarlyByAdjustment (null counts as
                    // 0) is added to the total, and summing begins from its date.
                    DataRow[] dr_EarlyCount1 = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + StrLockFromDate + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and DetailedStatusCode in ('½PE','E_MIL','AE')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    if (dr_EarlyCount1.Length > 0)
                    {
                        EarlyNotWorking = dr_EarlyCount1[0]["EarlyByAdjustment"] == DBNull.Value ? 0 : Convert.ToInt32(dr_EarlyCount1[0]["EarlyByAdjustment"]);
                        if (((DateTime)dr_EarlyCount1[0]["AttendanceDate"]) > Convert.ToDateTime(StrLockFromDate))
                        {
                            StrLockFromDate = dr_EarlyCount1[0]["AttendanceDate"].ToString();
                        }
                    }
                    // Sums EarlyBy from the marker date onward; the status check inside the loop
                    // skips any code it lists, in addition to the codes this filter already leaves
                    // out.
                    DataRow[] drLateByMonth = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate>='" + Convert.ToDateTime(StrLockFromDate).ToString("yyyy-MM-dd") + "' and AttendanceDate<='" + FromDate.ToString("yyyy-MM-dd") + "' and EarlyBy>0 and DetailedStatusCode Not in ('½PLD','ALD','½PPLD','APLD','E_MIL','½PE','½A+½A','A')", "AttendanceDate desc", DataViewRowState.CurrentRows);
                    if (drLateByMonth.Length > 0)
                    {
                        DataTable dtLateTemp = drLateByMonth.CopyToDataTable();
                        foreach (DataRow dr1 in dtLateTemp.Select("EarlyBy>0 "))
                        {
                            if (dr1["DetailedStatusCode"].ToString() != "½PE" && dr1["DetailedStatusCode"].ToString() != "ALD" && dr1["DetailedStatusCode"].ToString() != "½PPLD" && dr1["DetailedStatusCode"].ToString() != "APLD" && dr1["DetailedStatusCode"].ToString() != "E_MIL" && dr1["DetailedStatusCode"].ToString() != "½PE" && dr1["DetailedStatusCode"].ToString() != "½A+½A")
                            {
                                EarlyByMonthMins += Convert.ToDouble(dr1["EarlyBy"]);
                            }
                        }
                        dtLateTemp.Dispose();
                    }
                    // The carried adjustment is added even when no early rows fall in the window,
                    // so the total can be the adjustment alone.
                    EarlyByMonthMins += EarlyNotWorking;
                }
            }
        }
    }
}

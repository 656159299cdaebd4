/*
 * Works out two per-day attendance figures for one employee's processed log: the auto-granted
 * compensatory off and the total time spent out between punches. The comp-off routine compares the
 * day's comp-off with the grant already held in an in-memory table. When they differ, it rewrites
 * that date's grant and request rows and recomputes the employee's comp-off leave balance for the
 * attendance year. The out-duration routine pairs "in" and "out" punches from the comma-separated
 * punch string, adds up the gaps between an out and the next in, and removes an optional break and
 * a tolerance threshold. Both routines write their results back into the passed ProcessAttLogs
 * object or the database and return nothing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        #region CommonFunctions


        #region Compensatory OFF

        /// <summary>
        /// Re-synchronises the comp-off grant for objAttendanceLogs.ProcessAttDate and the leave
        /// balance with objAttendanceLogs.CompOff. It writes nothing when the stored grant already
        /// matches, or when that day's comp-off has been taken or has lapsed.
        /// </summary>
        private void AutoGrantCompOffCalculate(ProcessAttLogs objAttendanceLogs)
        {
            if (App_Category_IsAutoGrantCompOff == true)
            {
                #region Restict CompOff Eligibility On Holiday
                if (App_Holiday_IsRestrictCompOffGrant == true)
                {
                    // CompOff is zeroed before the comparison below, so a holiday that was granted
                    // earlier now reads as changed, and its rows are deleted without being
                    // reinserted.
                    if (objAttendanceLogs.Holiday == 1)
                    {
                        objAttendanceLogs.CompOff = 0;
                    }
                }
                #endregion

                #region Employee Compoff Date Search
                string filterExpressionCompOffAutoGrant = "CompOffGrantDate='" + objAttendanceLogs.ProcessAttDate + "'";
                // Only the first matching row of the preloaded table is used; with no row the
                // stored grant counts as 0.
                DataRow dr = Employee_EmployeeCompOffAutoGrant.Select(filterExpressionCompOffAutoGrant).FirstOrDefault();
                double eligibleCompOff = 0;
                if (dr != null)
                {
                    eligibleCompOff = Convert.ToDouble(dr["EligibleCompOff"]);
                }
                #endregion


                string sSQL = "";

                // An exact comparison of doubles: a day whose stored grant equals the new value
                // skips every database write.
                if (eligibleCompOff != objAttendanceLogs.CompOff)
                {
                    #region Employee Compoff data search
                    string filterExpressionEmployeeCompOffRequest = "WOP_HPDate='" + objAttendanceLogs.ProcessAttDate + "'";
                    DataRow dr2 = Employee_EmployeeCompOffRequest.Select(filterExpressionEmployeeCompOffRequest).FirstOrDefault();
                    int lLeaveTaken = 0;
                    int lLapse = 0;
                    if (dr2 != null)
                    {
                        // A missing row or a DBNull flag reads as 0, meaning not taken and not
                        // lapsed.
                        lLeaveTaken = dr2["IsLeaveTaken"] != DBNull.Value ? Convert.ToInt16(dr2["IsLeaveTaken"]) : 0;
                        lLapse = dr2["IsLapse"] != DBNull.Value ? Convert.ToInt16(dr2["IsLapse"]) : 0;
                    }
                    #endregion


                    #region Update  Employee CompOff Leave Balance Table
                    // Comp-off already used as leave or already lapsed is left untouched, so its
                    // grant can no longer be changed here.
                    if (lLeaveTaken == 0 && lLapse == 0)
                    {
                        int dLeaveBalYear = 0;
                        int dLeaveYear = 0;
                        string attendanceYearStart = "";

                        #region get Compoff Calculation Year / LeaveYearSetting
                        dLeaveYear = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year;
                        // Despite its name, dLeaveBalYear holds the attendance-year start month,
                        // obtained by parsing a fixed 1900 date; a setting of 4 gives 4.
                        dLeaveBalYear = Convert.ToDateTime("01-" + App_MasterSettings_AttendanceYearStartMonth + "-1900").Month;
                        attendanceYearStart = "1900-01-01";

                        if (dLeaveBalYear > 1)
                        {
                            // A date before the start month belongs to the attendance year that
                            // began in the previous calendar year. Example: start month 4, date in
                            // February 2024 gives leave year 2023 starting 2023-04-01.
                            if (dLeaveBalYear > Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Month)
                            {
                                dLeaveYear = dLeaveYear - 1;
                            }
                        }
                        // Continuing the example with start month 4 and February 2024:
                        // attendanceYearStart becomes "2023-4-01", LFYOn becomes 2024-04-01, and
                        // attendanceYearStart is then moved back to 2022-04-01. The balance window
                        // therefore opens one year before the leave year.
                        attendanceYearStart = dLeaveYear.ToString() + "-" + dLeaveBalYear.ToString() + "-01";
                        string LFYOn = Convert.ToDateTime(attendanceYearStart).AddYears(1).ToString("yyyy-MM-dd");
                        attendanceYearStart = Convert.ToDateTime(attendanceYearStart).AddYears(-1).ToString("yyyy-MM-dd");
                        #endregion
                        #region Delete Duplicate
                        // Deleting first and then reinserting leaves at most one grant row from
                        // this routine for the employee and date.
                        sSQL = "Delete from EmployeeCompOffAutoGrant where EmployeeId=" + objAttendanceLogs.EmployeeId + " and CompOffGrantDate=#" + objAttendanceLogs.ProcessAttDate + "#";
                        eTime_ExecuteNonQuery(sSQL, "");
                        #endregion

                        #region calculate balance and insert into table
                        Message("objAttendanceLogs.CompOff=" + objAttendanceLogs.CompOff);
                        #region 
                        sSQL = "Delete from EmployeeCompOffRequest where EmployeeId=" + objAttendanceLogs.EmployeeId + " and WOP_HPDate=#" + objAttendanceLogs.ProcessAttDate + "#";
                        eTime_ExecuteNonQuery(sSQL, "");
                        // With zero comp-off the old rows stay deleted and no new ones are
                        // inserted; the balance is recalculated either way.
                        if (objAttendanceLogs.CompOff > 0)
                        {
                            // The grant is stored so the in-memory lookup above can compare
                            // against it on a later run.
                            sSQL = "Insert into EmployeeCompOffAutoGrant(CompOffGrantDate,EmployeeId,EligibleCompOff) values('" + objAttendanceLogs.ProcessAttDate + "','" + objAttendanceLogs.EmployeeId + "','" + objAttendanceLogs.CompOff + "')";
                            eTime_ExecuteNonQuery(sSQL, "");

                            // LeaveStatus carries the granted amount, which the balance query
                            // sums. The row is inserted already approved, with the lapse, taken
                            // and applied flags all set to 0.
                            sSQL = "Insert into EmployeeCompOffRequest(EmployeeId,WOP_HPDate,Reason,Remarks,IsApproved,ApprovedBy,LastModifiedBy,IsLapse,IsLeaveTaken,IsApplied,LeaveTakenOn,LeaveLapseOn,LeaveStatus) values('" + objAttendanceLogs.EmployeeId + "','" + objAttendanceLogs.ProcessAttDate + "','AutoGrant Approved','',1,'','1900-01-01',0,0,0,'1900-01-01','1900-01-01','" + objAttendanceLogs.CompOff + "')";

                            eTime_ExecuteNonQuery(sSQL, "");
                        }

                            #region Update Leave Balance
                            #region Check Available CompOff Balance
                            // The sum has no upper date bound and includes the row just inserted.
                            // Rows whose lapse flag is NULL count as not lapsed.
                            sSQL = "select sum(LeaveStatus) from employeecompoffrequest where   IsApproved=1 and (islapse=0 or islapse is null) and employeeid=" + objAttendanceLogs.EmployeeId + " and WOP_HPDate>=#" + attendanceYearStart + "#";
                            double avalCOBalance = eTime_ExecuteScalarDouble(sSQL, "");
                            #endregion
                            #region Check Available CompOff Leave
                            EmployeeLeaveEntryDAL objBL = new EmployeeLeaveEntryDAL();
                            // "2" is the comp-off leave type, the same id used as LeaveTypeId=2 in
                            // the balance table below, counted between attendanceYearStart and
                            // LFYOn.
                            double availedCOBalance = objBL.GetEmployeeAvailLeaveCountByDate_Compoff(objAttendanceLogs.EmployeeId.ToString(), "2", attendanceYearStart, LFYOn);
                            #endregion

                            #region Calculate CO Balance

                            // For example, 3 days earned minus 1 day availed leaves a balance of
                            // 2.
                            double lCompOffBalance = avalCOBalance - availedCOBalance;
                            #endregion




                            // Check Available Compoff Balance
                            // Check Availed  Compoff Balance
                            // Calculate Insert or Update employeeleavebalance
                            sSQL = "select count(*) from EmployeesLeavesBalance  where LeaveTypeId=2 and EmployeeId=" + objAttendanceLogs.EmployeeId + " and LeaveYear=" + dLeaveYear + "";
                            // Only a count of exactly one takes the update path; any other count
                            // inserts a new balance row for the leave year.
                            if (eTime_ExecuteScalarInt(sSQL, "") == 1)
                            {
                                sSQL = "Update EmployeesLeavesBalance set LeaveBalance=" + lCompOffBalance + " where LeaveTypeId=2 and EmployeeId=" + objAttendanceLogs.EmployeeId + " and LeaveYear=" + dLeaveYear + "";
                            }
                            else
                            {
                                sSQL = "Insert into EmployeesLeavesBalance(EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse,IsLeaveCarryForwarded) values('" + objAttendanceLogs.EmployeeId + "'," + 2 + "," + lCompOffBalance + "," + dLeaveYear + ",0,0)";
                            }
                            eTime_ExecuteNonQuery(sSQL, "");
                            #endregion
                        #endregion

                        #endregion

                    }

                    #endregion
                }
            }
        }
        #endregion

        #region CalculateTotalOutDuration
        /// <summary>
        /// Sets objAttendanceLogs.TotalOutDuration in minutes. Each entry in PunchRecords is
        /// expected to begin with a five-character HH:mm time and to contain "in" or "out"; a
        /// shorter entry makes Substring throw.
        /// </summary>
        private void CalculateTotalOutDuration(ProcessAttLogs objAttendanceLogs)
        {
            List<DateTime> lstOutDateTime = new List<DateTime>();
            string sPunchArr = objAttendanceLogs.PunchRecords;
            DateTime odtAvailableOutTime = DateTime.MinValue;
            DateTime odtAvailableInTime = DateTime.MinValue;

            double dTotalOutTimeMinutes = 0;

            lstOutDateTime = new List<DateTime>();
            sPunchArr = objAttendanceLogs.PunchRecords;

            for (int i = 0; i <= sPunchArr.Split(',').Length - 1; i++)
            {
                if (sPunchArr.Split(',')[i].ToString().Contains("out"))
                {
                    // Scans backward from the out punch to the nearest preceding entry containing
                    // "in". The scan starts at the out entry itself, which does not contain "in".
                    for (int j = i; j >= 0; j--)
                    {
                        if (sPunchArr.Split(',')[j].ToString().Contains("in"))
                        {
                            string intime = sPunchArr.Split(',')[j].ToString();
                            string outtime = sPunchArr.Split(',')[i].ToString();

                            string intime1 = intime.Substring(0, 5);
                            string outtime1 = outtime.Substring(0, 5);
                            // Cuts the string up to the end of the matched in and out entries, so
                            // the next pass sees only later punches.
                            sPunchArr = sPunchArr.Remove(0, sPunchArr.IndexOf(intime) + intime.Length);
                            sPunchArr = sPunchArr.Remove(0, sPunchArr.IndexOf(outtime) + outtime.Length);

                            DateTime dtIn = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + intime1);
                            DateTime dtOut = Convert.ToDateTime(Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + " " + outtime1);
                            // An out time earlier than its in time is treated as crossing
                            // midnight; for example, in at 22:00 and out at 02:00 becomes 02:00 on
                            // the next day.
                            if (dtIn > dtOut)
                            {
                                dtOut = dtOut.AddDays(1);
                            }

                            lstOutDateTime.Add(dtIn);
                            lstOutDateTime.Add(dtOut);

                            // After the cut the string starts with the comma that followed the out
                            // entry, so Split yields an empty first element. Resetting i to 0 lets
                            // the loop's i++ restart the scan at index 1.
                            i = 0;
                            break;
                        }
                    }
                }
            }
            // The list holds in/out pairs, so index i is an out and i+1 is the next in. For 09:00
            // in, 13:00 out, 14:00 in and 18:00 out, only the 13:00 to 14:00 gap counts, giving 60
            // minutes.
            for (int i = 1; i < lstOutDateTime.Count; i = i + 2)
            {
                if (i + 1 < lstOutDateTime.Count)
                {
                    dTotalOutTimeMinutes = dTotalOutTimeMinutes + CommonFunction.DateDiff(DateInterval.Minute, lstOutDateTime[i], lstOutDateTime[i + 1]);
                }
            }

            if (App_Shift_Break1 == true)
            {
                // The configured break is removed from the out time, and the result is clamped so
                // it never goes below zero.
                double lShift_Break1_Minutes = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_Break1BeginTime, App_Shift_Break1EndTime);
                dTotalOutTimeMinutes = dTotalOutTimeMinutes - lShift_Break1_Minutes;

                if (dTotalOutTimeMinutes < 0) dTotalOutTimeMinutes = 0;
            }

            // Out time at or under the allowed threshold is ignored entirely; with a threshold of
            // 15, a total of 15 minutes becomes 0.
            if (App_Category_MinAllowedOutDuration > 0 && dTotalOutTimeMinutes <= App_Category_MinAllowedOutDuration)
            {
                dTotalOutTimeMinutes = 0;
            }
            // Convert.ToInt16 rounds the double to the nearest whole number and throws
            // OverflowException above 32767.
            objAttendanceLogs.TotalOutDuration = Convert.ToInt16(dTotalOutTimeMinutes);
        }
        #endregion

        #endregion

    }
}

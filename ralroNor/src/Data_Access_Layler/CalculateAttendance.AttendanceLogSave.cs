/*
 * Saves one employee's calculated attendance for one day. It first normalises the log object and
 * applies category settings that can clear the late, early and overtime figures. It then writes
 * the result to a monthly or single attendance table and keeps the in-memory DataTable caches in
 * step with what was written. If the cached row for the employee and date has an AttendanceLogId,
 * an UPDATE is sent with the SET text that IsRowEqual returns; otherwise any stored row for that
 * day is deleted and a fresh row inserted. The same values are mirrored into the continuous-late
 * cache when consecutive late or early rules are on, an EmployeeAttendanceEntry row is rewritten
 * for cloud setups, and the day is handed to a parallel export when that is enabled. The App_
 * settings, both caches and objParallelAttExport are class state that must already describe the
 * current employee and category when this runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Mvc;
using ralroNor.ClassObj;
using eTimeMate;
using log4net;


namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
       
        /// <summary>
        /// Mutates the passed ProcessAttLogs in place before saving, so the caller sees the
        /// adjusted Present, overtime, status and remarks values afterwards. Remarks, LeaveRemarks,
        /// ReportPunchRecords, PunchRecords, InTimeDateTime and OutTimeDateTime are dereferenced
        /// with no null check, so each must be at least an empty string or a NullReferenceException
        /// is raised before anything is written.
        /// </summary>
        public void AddEditEmployeeAttendanceLogs(ProcessAttLogs objAttendanceLogs)
        {

            // Single quotes are removed from both free-text remark fields, so "don't" is stored as
            // "dont". This runs before the merge with cached remarks further down, so only the
            // newly calculated text is stripped here.
            objAttendanceLogs.Remarks = objAttendanceLogs.Remarks.Replace("'", "");
            objAttendanceLogs.LeaveRemarks = objAttendanceLogs.LeaveRemarks.Replace("'", "");

            // ReportPunchRecords is capped at 3800 characters. Remove(3800) drops everything from
            // index 3800 onward, so a 4,100-character string keeps its first 3800 characters and a
            // shorter one is untouched.
            if(objAttendanceLogs.ReportPunchRecords.Length>3800)
            {
                // The cap comes before the dot replacement below, which swaps one character for
                // one and so cannot push the length back over 3800.
                objAttendanceLogs.ReportPunchRecords=objAttendanceLogs.ReportPunchRecords.Remove(3800);
            }

            #region Temp Rnd For File Connection . Change . to :
            // Every dot in the punch lists and the in and out date-time strings becomes a colon,
            // so a time written "09.30" is stored as "09:30". The in and out strings are later
            // placed inside # date literals in the INSERT and parsed with Convert.ToDateTime for
            // the parallel export, so they are converted here before either use.
            objAttendanceLogs.PunchRecords = objAttendanceLogs.PunchRecords.Replace(".", ":");
            objAttendanceLogs.ReportPunchRecords = objAttendanceLogs.ReportPunchRecords.Replace(".", ":");
            objAttendanceLogs.InTimeDateTime = objAttendanceLogs.InTimeDateTime.Replace(".", ":");
            objAttendanceLogs.OutTimeDateTime = objAttendanceLogs.OutTimeDateTime.Replace(".", ":");
            #endregion

            #region Settings
            // An absent day has late-by, early-by and all five overtime fields cleared unless the
            // category allows late and early to be calculated for absent days. This test stands
            // apart from the half-present test below, so both can apply in the same call.
            if (objAttendanceLogs.Absent == 1 && App_Category_IsCalLateEarlyForAbsent == false)
            {
                objAttendanceLogs.LateAppearBy = 0;
                objAttendanceLogs.EarlyDepartureBy = 0;
                objAttendanceLogs.OverTime = 0;
                objAttendanceLogs.OverTime1 = 0;
                objAttendanceLogs.OverTime2 = 0;
                objAttendanceLogs.OverTime3 = 0;
                objAttendanceLogs.OverTimeE = 0;
            }
            // A half-present day gets the same clearing under its own category flag. The
            // comparison is exact, so 0.75 or 0.25 do not match. The weekly-off, holiday and
            // restricted-holiday branch is the else of this test, so it runs only when this whole
            // condition is false.
            if (objAttendanceLogs.Present == 0.5 && App_Category_IsCalLateEarlyForHalfPresent == false)
            {
                objAttendanceLogs.LateAppearBy = 0;
                objAttendanceLogs.EarlyDepartureBy = 0;
                objAttendanceLogs.OverTime1 = 0;
                objAttendanceLogs.OverTime2 = 0;
                objAttendanceLogs.OverTime3 = 0;
                objAttendanceLogs.OverTimeE = 0;
                objAttendanceLogs.OverTime = 0;
            }
            else if (objAttendanceLogs.WeeklyOff == 1 || objAttendanceLogs.Holiday == 1 || Convert.ToBoolean(objAttendanceLogs.IsOnRestrictedHoliday))
            {
                // On a weekly off, holiday or restricted holiday where Present is above zero and
                // the category does not mark such days as worked, the presence is removed. Late,
                // early and overtime are cleared, Present drops to 0, and the word "Present" plus
                // every letter P are removed from Status and StatusCode. For example a StatusCode
                // of "WOP" becomes "WO".
                if (objAttendanceLogs.Present > 0 && App_Category_IsMarkWOPHOP == false)
                {
                    objAttendanceLogs.LateAppearBy = 0;
                    objAttendanceLogs.EarlyDepartureBy = 0;
                    objAttendanceLogs.OverTime = 0;
                    objAttendanceLogs.OverTime1 = 0;
                    objAttendanceLogs.OverTime2 = 0;
                    objAttendanceLogs.OverTime3 = 0;
                    objAttendanceLogs.OverTimeE = 0;
                    objAttendanceLogs.Status = objAttendanceLogs.Status.Replace("Present", "");
                    objAttendanceLogs.StatusCode = objAttendanceLogs.StatusCode.Replace("P", "");
                    objAttendanceLogs.Present = 0;
                }
            }


            if (objAttendanceLogs.Present + Convert.ToDouble(objAttendanceLogs.LeaveStatus) > 1 && objAttendanceLogs.Present == 1)
            {
                if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.50)
                {
                    objAttendanceLogs.Present = 0.5;
                }
                else if (Convert.ToDouble(objAttendanceLogs.LeaveStatus) == 0.25)
                {
                    objAttendanceLogs.Present = 0.75;
                }
            }
            #endregion
            // The daily LOP values are computed from the object as adjusted above. A late-by or
            // early-by value cleared by the settings therefore reaches these calls as zero. Both
            // results are written by the INSERT below.
            objAttendanceLogs.DailyLateLOP = GetDailyLOPSettings_LateBy(objAttendanceLogs);
            objAttendanceLogs.DailyEarlyLOP = GetDailyLOPSettings_EarlyBy(objAttendanceLogs);

            // SetValues and SetComplinFreeRecords run before any SQL is built. Whatever they
            // assign on the object is therefore what the IsRowEqual comparison, the INSERT and the
            // cache rows below pick up.
            SetValues(objAttendanceLogs);
            SetComplinFreeRecords(objAttendanceLogs);
            #region AddMonthWiseEmployeeAttendanceLogs

            string sSQL = "";
            // Builds the monthly table name from ProcessAttDate as AttendanceLogs_month_year with
            // no zero padding, so month 3 gives "_3_" rather than "_03_". ProcessAttDate must
            // convert with Convert.ToDateTime, or this line throws before anything is written.
            string sTableName = "AttendanceLogs_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Month.ToString() + "_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year.ToString();
            // With the single-table setting, every date goes into one AttendanceLogs table. The
            // chosen name is used by the UPDATE, DELETE and INSERT and passed to the failure
            // handling below.
            if (App_MasterSettings_IsSingleAttTable)
                sTableName = "AttendanceLogs";
           
            // Looks up this employee and date in the Employee_AttendanceLogsDetails cache with a
            // DataTable filter expression; the date is embedded as quoted ProcessAttDate text and
            // EmployeeId as a bare number. FirstOrDefault gives null when nothing matches, which
            // leads to the delete-and-insert path. If several rows matched, only the first would
            // be used.
            DataRow oDataRow = Employee_AttendanceLogsDetails.Select("AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "' and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString()).FirstOrDefault();
            // Zero means no stored row. It stays zero when the cache has no match or when the
            // matched row's AttendanceLogId is DBNull.
            Int64 AttendanceLogId = 0;
            if (oDataRow != null)
            {
                if (oDataRow["AttendanceLogId"] == DBNull.Value)
                    AttendanceLogId = 0;
                else
                {
                    // Only a row with a real id counts as stored.
                    AttendanceLogId = Convert.ToInt64(oDataRow["AttendanceLogId"]);

                    // For a stored row, the cached remarks are kept when the new calculation
                    // produced none. A blank or whitespace-only Remarks therefore does not erase
                    // text already saved; non-blank new remarks replace it.
                    var existingRemarks = (oDataRow["Remarks"] == DBNull.Value ? "" : Convert.ToString(oDataRow["Remarks"])).Trim();
                    if (string.IsNullOrWhiteSpace(objAttendanceLogs.Remarks))
                    {
                        objAttendanceLogs.Remarks = existingRemarks;
                    }
                }

                #region Get Overtime override value from dtatrow and update into table.
                // A cached row marked IsOverTimeOverride = 1 keeps its stored OverTimeE, OverTime
                // and OverTimeHHMM instead of the calculated ones. This block runs for any matched
                // row, including one whose id is DBNull. Any exception inside it, for example
                // Convert.ToInt16 on a value above 32767, is caught and discarded; values not yet
                // replaced at that point keep their calculated figures.
                try
                {
                    int IsOverTimeOverride;
                    if (oDataRow["IsOverTimeOverride"] != DBNull.Value)
                    {
                        
                        // A missing or DBNull flag counts as 0, which means no override.
                        IsOverTimeOverride = Convert.ToInt16(oDataRow["IsOverTimeOverride"]);
                    }
                    else
                        IsOverTimeOverride = 0;

                    if(IsOverTimeOverride==1)
                    {
                        // A DBNull stored overtime becomes 0 rather than keeping the calculated
                        // figure.
                        objAttendanceLogs.OverTimeE = oDataRow["OverTimeE"] == DBNull.Value ? 0 : Convert.ToInt16(oDataRow["OverTimeE"]);
                        objAttendanceLogs.OverTime = oDataRow["OverTime"] == DBNull.Value ? 0 : Convert.ToInt16(oDataRow["OverTime"]);

                        #region Regular OT 
                        // The overridden OverTime is copied into exactly one bucket: OverTime1 for
                        // a weekly off, OverTime3 for a holiday, otherwise OverTime2. Weekly off
                        // is tested first, so a day flagged as both weekly off and holiday goes to
                        // OverTime1. The other two buckets keep whatever the calculation gave
                        // them.
                        if (objAttendanceLogs.WeeklyOff == 1)
                        {
                            objAttendanceLogs.OverTime1 = objAttendanceLogs.OverTime;
                        }
                        else if (objAttendanceLogs.Holiday == 1)
                        {
                            objAttendanceLogs.OverTime3 = objAttendanceLogs.OverTime;
                        }
                        else
                        {
                            objAttendanceLogs.OverTime2 = objAttendanceLogs.OverTime;
                        }
                        #endregion

                        // Missing stored text defaults to "00:00".
                        objAttendanceLogs.OverTimeHHMM = oDataRow["OverTimeHHMM"] == DBNull.Value ? "00:00" : Convert.ToString(oDataRow["OverTimeHHMM"]);
                    }
                }
                catch(Exception ex)
                {
                }
                #endregion
            }

            // From here on, ProcessAttLogId decides the path: above zero updates the stored row,
            // zero deletes and inserts.
            objAttendanceLogs.ProcessAttLogId = AttendanceLogId;

            #region If AttendanceDetails get, Actual Calculated result will apply to  AttendanceLOgs table, else INSERT RECORT TO TABLE
            if (objAttendanceLogs.ProcessAttLogId > 0)
            {
                // IsRowEqual compares the cached row with the object and returns text that is used
                // as the SET list of the UPDATE. When that text is blank, no statement is sent.
                // The cached row is not refreshed either, because the refresh sits inside the same
                // if.
                sSQL = IsRowEqual(oDataRow,objAttendanceLogs);
                if(!string.IsNullOrWhiteSpace(sSQL))
                    {
                        try
                        {
                        // The UPDATE targets the row by AttendanceLogId alone, in the table chosen
                        // above.
                        sSQL = "Update " + sTableName + " Set " + sSQL+ " Where  AttendanceLogId=" + objAttendanceLogs.ProcessAttLogId.ToString();
                        // The second argument of eTime_ExecuteNonQuery is passed empty, as in
                        // every call in this method.
                        eTime_ExecuteNonQuery(sSQL, "");
                    }
                    catch (Exception ex)
                    {
                        // On failure, the SQL text is logged and then passed with the table name
                        // and the exception to CheckExistenceOfTable. Execution then continues, so
                        // the cached row below is refreshed even when the UPDATE failed.
                        WriteLog(sSQL);
                        CheckExistenceOfTable(sTableName, sSQL, ex);
                    }
                    #region UpdateDt
                    
                    // Copies the saved values back into the cached row, so later comparisons in
                    // the same run see them. The ComplinFree columns are copied only when
                    // App_IsCompianceFreeLoginAvailable is set; otherwise they keep their earlier
                    // cached values.
                    oDataRow.BeginEdit();
                        oDataRow["IsPartialDay"] = objAttendanceLogs.IsPartialDay;
                        oDataRow["Duration"] = objAttendanceLogs.WorkingHours;

                        oDataRow["TotalDuration"] = objAttendanceLogs.TotalDuration;


                        oDataRow["InTime"] = objAttendanceLogs.PunchInTime;
                        oDataRow["InTimeDateTime"] = objAttendanceLogs.InTimeDateTime;
                        oDataRow["LeaveTypeId"] = objAttendanceLogs.LeaveTypeId;
                        oDataRow["LeaveTypeId2"] = objAttendanceLogs.LeaveTypeId2;
                        oDataRow["Present"] = objAttendanceLogs.Present;
                        oDataRow["CompOff"] = objAttendanceLogs.CompOff;
                        oDataRow["LateByAdjustment"] = objAttendanceLogs.LateByAdjustment;
                        oDataRow["EarlyByAdjustment"] = objAttendanceLogs.EarlyByAdjustment;
                        oDataRow["Absent"] = objAttendanceLogs.Absent;
                        oDataRow["IsOnLeave"] = objAttendanceLogs.IsOnLeave;
                        oDataRow["OverTime"] = objAttendanceLogs.OverTime;
                        oDataRow["DetailedStatusCode"] = objAttendanceLogs.DetailedStatusCode;
                        oDataRow["WeeklyOff"] = objAttendanceLogs.WeeklyOff;
                        oDataRow["Holiday"] = objAttendanceLogs.Holiday;

                        oDataRow["OutTimeDateTime"] = objAttendanceLogs.OutTimeDateTime;
                        oDataRow["OutTime"] = objAttendanceLogs.PunchOutTime;
                        oDataRow["BeginTime"] = objAttendanceLogs.BeginTime;
                        oDataRow["EndTime"] = objAttendanceLogs.EndTime;
                        oDataRow["ShiftId"] = objAttendanceLogs.ShiftId;
                        oDataRow["StatusCode"] = objAttendanceLogs.StatusCode;
                        oDataRow["Remarks"] = objAttendanceLogs.Remarks;
                        oDataRow["IsonSpecialOff"] = objAttendanceLogs.IsonSpecialOff;
                        oDataRow["IsOnRestrictedHoliday"] = objAttendanceLogs.IsOnRestrictedHoliday;
                        
                        if (App_IsCompianceFreeLoginAvailable)
                        {
                            oDataRow["ComplinFreeDuration"] = objAttendanceLogs.ComplinFreeDuration.ToString();
                            oDataRow["ComplinFreeLateBy"] = objAttendanceLogs.ComplinFreeLateBy.ToString();
                            oDataRow["ComplinFreeEarlyBy"] = objAttendanceLogs.ComplinFreeEarlyBy.ToString();
                            oDataRow["ComplinFreePunchDirections"] = objAttendanceLogs.ComplinFreePunchDirections.ToString();
                            oDataRow["ComplinFreePunchRecords"] = objAttendanceLogs.ComplinFreePunchRecords.ToString();
                            oDataRow["ComplinFreeDetailedStatus"] = objAttendanceLogs.ComplinFreeDetailedStatus.ToString();
                            oDataRow["ComplinFreeStatus"] = objAttendanceLogs.ComplinFreeStatus.ToString();
                            oDataRow["ComplinFreeDetailedStatusCode"] = objAttendanceLogs.ComplinFreeDetailedStatusCode.ToString();
                            oDataRow["ComplinFreeStatusCode"]= objAttendanceLogs.ComplinFreeStatusCode.ToString();
                            oDataRow["ComplinFreeOverTime"] = objAttendanceLogs.ComplinFreeOverTime.ToString();
                            oDataRow["ComplinFreeOverTime2"] = objAttendanceLogs.ComplinFreeOverTime2.ToString();
                            oDataRow["ComplinFreeOverTime"] = objAttendanceLogs.ComplinFreeOverTime.ToString();
                            oDataRow["ComplinFreeInTimeDateTime"] = objAttendanceLogs.ComplinFreeInTimeDateTime.ToString();
                            oDataRow["ComplinFreeOutTimeDateTime"] = objAttendanceLogs.ComplinFreeOutTimeDateTime.ToString();
                            oDataRow["ComplinFreeDurationHHMM"] = objAttendanceLogs.ComplinFreeDurationHHMM.ToString();
                            oDataRow["ComplinFreeOverTimeHHMM"] = objAttendanceLogs.ComplinFreeOverTimeHHMM.ToString();
                            oDataRow["ComplinFreeOverTime3"] = objAttendanceLogs.ComplinFreeOverTime3.ToString();

                            oDataRow["ComplinLateGoingInHHMM"] = objAttendanceLogs.ComplinLateGoingInHHMM.ToString();
                            oDataRow["ComplinEarlyComingInHHMM"] = objAttendanceLogs.ComplinEarlyComingInHHMM.ToString();
                            oDataRow["ComplinReportPunchRecords"] = objAttendanceLogs.ComplinReportPunchRecords.ToString();

                        }

                    // EndEdit commits the column changes started by BeginEdit as one edit of the
                    // row.
                    oDataRow.EndEdit();
                        #endregion
                    }
                }
            else
            {
                // No stored id, so any existing row for this employee and date is deleted first,
                // leaving one row for the day after the INSERT. The date is written as a
                // #-delimited literal. A failed delete is passed to CheckExistenceOfTable, and the
                // INSERT is still attempted afterwards.
                sSQL = "Delete from " + sTableName + "  where  EmployeeId=" + objAttendanceLogs.EmployeeId.ToString() + " and AttendanceDate=#" + objAttendanceLogs.ProcessAttDate + "# ";
                try
                {
                    eTime_ExecuteNonQuery(sSQL, "");
                }
                catch (Exception ex)
                {
                    CheckExistenceOfTable(sTableName, sSQL, ex);
                }


                // Blank ComplinFree in and out date-times are replaced with the fixed datetime
                // assigned here. The INSERT therefore never receives an empty string for those two
                // columns.
                if (string.IsNullOrWhiteSpace(objAttendanceLogs.ComplinFreeInTimeDateTime))
                    objAttendanceLogs.ComplinFreeInTimeDateTime = "1900-01-01 00:00";
                if (string.IsNullOrWhiteSpace(objAttendanceLogs.ComplinFreeOutTimeDateTime))
                    objAttendanceLogs.ComplinFreeOutTimeDateTime = "1900-01-01 00:00";

                // The column list and the VALUES list must stay in the same order, one value per
                // column, so a new column needs its value at the matching position. Text goes
                // through EscapeSqlValue inside single quotes and most numbers as quoted ToString
                // text. The adjustment, LOP, TotalDuration, OverTime1 to OverTime3 and
                // DeductedBreakDuration values are unquoted, and the attendance date and the in
                // and out date-times are # literals. The ComplinFree columns are written whether
                // or not the compliance-free login flag is set.
                sSQL = "Insert into " + sTableName + "(OutDeviceId,LeaveTypeId,LeaveTypeId2,LeaveStatus2,LeaveDuration,Duration," +
                                                                "ShiftId,OutTime,AttendanceDate,P3Status,P2Status,InDeviceId,OverTimeE,PunchRecords,SpecialOffType," +
                                                                "P1Status,Holiday,LeaveType,Present,IsonSpecialOff,Remarks,Status,Absent,MissedInPunch,MissedOutPunch," +
                                                                "WeeklyOff,PunchDirections,PunchDevicesName,LeaveRemarks,IsOnLeave," +
                                                                "EarlyBy,OverTime,StatusCode,EmployeeId,InTime,SpecialOffRemark,SpecialOffDuration,LateBy,DetailedStatus,DetailedStatusCode,IsOnRestrictedHoliday,IsOnCompOff,IsPartialDay,ReportPunchRecords,LeaveStatus,CompOff,LateByAdjustment,EarlyByAdjustment,LateComEarlygoingAdjustment,"+
                                                                "DailyLateLOP,DailyEarlyLOP,TotalDuration,OverTime1,OverTime2,OverTime3,BeginTime,EndTime,TotalDurationInHHMM,DeductedBreakDuration,LateGoingInHHMM,EarlyComingInHHMM,ShiftDuration,InTimeDateTime,OutTimeDateTime,Penalty,DurationHHMM,OverTimeHHMM,AttendanceDateStr,ProductionIncentive,ProductionIncentiveHHMM,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration,ActualHourInTime,ActualHourOutTime,ActualHourWorked,"+
                                                                "ComplinFreeInTime " +"" +
                                                                ",ComplinFreeTotalDurationInHHMM"+
                                                                ",ComplinFreeOutTime"+
                                                                ",ComplinFreeDuration"+
                                                                ",ComplinFreeLateBy"+
                                                                ",ComplinFreeEarlyBy"+
                                                                ",ComplinFreePunchDirections"+
                                                                ",ComplinFreePunchRecords"+
                                                                ",ComplinFreeDetailedStatus"+
                                                                ",ComplinFreeStatus"+
                                                                ",ComplinFreeDetailedStatusCode"+
                                                                ",ComplinFreeStatusCode"+
                                                                ",ComplinFreeOverTime"+
                                                                ",ComplinFreeOverTime2"+
                                                                ",ComplinFreeOverTime1"+
                                                                ",ComplinFreeInTimeDateTime" +
                                                                ",ComplinFreeOutTimeDateTime"+
                                                                ",ComplinFreeDurationHHMM"+
                                                                ",ComplinFreeOverTimeHHMM"+
                                                                ",ComplinFreeOverTime3" +
                                                                ",ComplinLateGoingInHHMM " +
                                                                ",ComplinEarlyComingInHHMM " +
                                                                ",ComplinReportPunchRecords"+
                                                                ",InTimeTemptature"+
                                                                ",OutTimeTemptature"+
                                                                ") Values('" + objAttendanceLogs.PunchOutDeviceId.ToString() + "','" + objAttendanceLogs.LeaveTypeId.ToString() + "','" + objAttendanceLogs.LeaveTypeId2.ToString() + "','"+EscapeSqlValue(objAttendanceLogs.LeaveStatus2)+"'," +
                                                                " '" + objAttendanceLogs.LeaveDuration.ToString() + "','" + objAttendanceLogs.WorkingHours.ToString() + "','" + objAttendanceLogs.ShiftId.ToString() + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.PunchOutTime) + "',#" + objAttendanceLogs.ProcessAttDate + "#,'" + EscapeSqlValue(objAttendanceLogs.P3Status) + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.P2Status) + "','" + objAttendanceLogs.PunchInDeviceId.ToString() + "','" + objAttendanceLogs.OverTimeE.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.PunchRecords) + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.SpecialOffType) + "','" + EscapeSqlValue(objAttendanceLogs.P1Status) + "'," +
                                                                " '" + objAttendanceLogs.Holiday.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.LeaveType) + "','" + objAttendanceLogs.Present.ToString() + "'," +
                                                                " '" + objAttendanceLogs.IsonSpecialOff.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.Remarks) + "','" + EscapeSqlValue(objAttendanceLogs.Status) + "','" + objAttendanceLogs.Absent.ToString() + "'," +
                                                                " '" + objAttendanceLogs.MissedInPunch.ToString() + "','" + objAttendanceLogs.MissedOutPunch.ToString() + "','" + objAttendanceLogs.WeeklyOff.ToString() + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.PunchDirections) + "','" + EscapeSqlValue(objAttendanceLogs.PunchDevicesName) + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.LeaveRemarks) + "','" + objAttendanceLogs.IsOnLeave.ToString() + "'," +
                                                                " '" + objAttendanceLogs.EarlyDepartureBy.ToString() + "','" + objAttendanceLogs.OverTime.ToString() + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.StatusCode) + "','" + objAttendanceLogs.EmployeeId.ToString() + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.PunchInTime) + "','" + EscapeSqlValue(objAttendanceLogs.SpecialOffRemark) + "'," +
                                                                " '" + objAttendanceLogs.SpecialOffDuration.ToString() + "','" + objAttendanceLogs.LateAppearBy.ToString() + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.DetailedStatus) + "','" + EscapeSqlValue(objAttendanceLogs.DetailedStatusCode) + "','" + objAttendanceLogs.IsOnRestrictedHoliday.ToString() + "','" + objAttendanceLogs.IsOnCompOff.ToString() + "','" + objAttendanceLogs.IsPartialDay.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.ReportPunchRecords) + "'," +
                                                                " '" + EscapeSqlValue(objAttendanceLogs.LeaveStatus) + "','" + objAttendanceLogs.CompOff.ToString() + "'," +
                                                                " " + objAttendanceLogs.LateByAdjustment.ToString() + "," + objAttendanceLogs.EarlyByAdjustment.ToString() + "," + objAttendanceLogs.LateComEarlygoingAdjustment.ToString() + "," + objAttendanceLogs.DailyLateLOP.ToString() + "," + objAttendanceLogs.DailyEarlyLOP.ToString() + "," + objAttendanceLogs.TotalDuration.ToString() + "," +
                                                                " " + objAttendanceLogs.OverTime1.ToString() + "," + objAttendanceLogs.OverTime2.ToString() + "," + objAttendanceLogs.OverTime3.ToString() + ",'" + EscapeSqlValue(objAttendanceLogs.BeginTime) + "','" + EscapeSqlValue(objAttendanceLogs.EndTime) + "','" + EscapeSqlValue(objAttendanceLogs.TotalDurationInHHMM) + "'," + objAttendanceLogs.DeductedBreakDuration.ToString() + ",'" + EscapeSqlValue(objAttendanceLogs.LateGoingInHHMM) + "','" + EscapeSqlValue(objAttendanceLogs.EarlyComingInHHMM) + "','" + objAttendanceLogs.ShiftDuration.ToString() + "',#" + objAttendanceLogs.InTimeDateTime + "#,#" + objAttendanceLogs.OutTimeDateTime + "#,'" + objAttendanceLogs.Penalty.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.DurationHHMM) + "','" + EscapeSqlValue(objAttendanceLogs.OverTimeHHMM) + "','" + EscapeSqlValue(objAttendanceLogs.AttendanceDateStr) + "','" + objAttendanceLogs.ProductionIncentive.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.ProductionIncentiveHHMM) + "','" + EscapeSqlValue(objAttendanceLogs.P1InTime) + "','" + EscapeSqlValue(objAttendanceLogs.P1OutTime) + "','" + objAttendanceLogs.P1Duration.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.P2InTime) + "','" + EscapeSqlValue(objAttendanceLogs.P2OutTime) + "','" + objAttendanceLogs.P2Duration.ToString() + "','" + EscapeSqlValue(objAttendanceLogs.ActualHourInTime) + "','" + EscapeSqlValue(objAttendanceLogs.ActualHourOutTime) + "','" + EscapeSqlValue(objAttendanceLogs.ActualHourWorked) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeInTime) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeTotalDurationInHHMM) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOutTime) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeDuration.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeLateBy.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeEarlyBy.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreePunchDirections) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreePunchRecords) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeDetailedStatus) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeStatus) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeDetailedStatusCode) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeStatusCode) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOverTime.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOverTime2.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOverTime1.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeInTimeDateTime) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOutTimeDateTime) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeDurationHHMM) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOverTimeHHMM) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinFreeOverTime3.ToString()) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinLateGoingInHHMM) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinEarlyComingInHHMM) + "'," +
                                                                "'" + EscapeSqlValue(objAttendanceLogs.ComplinReportPunchRecords) + "'," +
                                                                 "'" + EscapeSqlValue(objAttendanceLogs.InTimeTemptature) + "'," +
                                                                 "'" + EscapeSqlValue(objAttendanceLogs.OutTimeTemptature) + "'" +
                                                                ")";
                try
                {
                    // Insert failures also go to CheckExistenceOfTable, but without the WriteLog
                    // call that the update path makes.
                    eTime_ExecuteNonQuery(sSQL, "");
                }
                catch (Exception ex)
                {
                    CheckExistenceOfTable(sTableName, sSQL, ex);
                }

                #region DataRow Add
                // Builds a new Employee_AttendanceLogsDetails row with the core values just
                // inserted. EmployeeId, AttendanceDate, AttendanceLogId and the ComplinFree
                // columns are not assigned here, so those fields take the DataTable's column
                // defaults.
                oDataRow = Employee_AttendanceLogsDetails.NewRow();
                {
                oDataRow["IsPartialDay"] = objAttendanceLogs.IsPartialDay;

                oDataRow["Duration"] = objAttendanceLogs.WorkingHours;

                oDataRow["TotalDuration"] = objAttendanceLogs.TotalDuration;


                oDataRow["InTime"] = objAttendanceLogs.PunchInTime;
                oDataRow["InTimeDateTime"] = objAttendanceLogs.InTimeDateTime;
                oDataRow["LeaveTypeId"] = objAttendanceLogs.LeaveTypeId;
                oDataRow["LeaveTypeId2"] = objAttendanceLogs.LeaveTypeId2;
                oDataRow["Present"] = objAttendanceLogs.Present;
                oDataRow["CompOff"] = objAttendanceLogs.CompOff;
                oDataRow["LateByAdjustment"] = objAttendanceLogs.LateByAdjustment;
                oDataRow["EarlyByAdjustment"] = objAttendanceLogs.EarlyByAdjustment;
                oDataRow["Absent"] = objAttendanceLogs.Absent;
                oDataRow["IsOnLeave"] = objAttendanceLogs.IsOnLeave;
                oDataRow["OverTime"] = objAttendanceLogs.OverTime;
                oDataRow["DetailedStatusCode"] = objAttendanceLogs.DetailedStatusCode;
                oDataRow["WeeklyOff"] = objAttendanceLogs.WeeklyOff;
                oDataRow["Holiday"] = objAttendanceLogs.Holiday;

                oDataRow["OutTimeDateTime"] = objAttendanceLogs.OutTimeDateTime;
                oDataRow["OutTime"] = objAttendanceLogs.PunchOutTime;
                oDataRow["BeginTime"] = objAttendanceLogs.BeginTime;
                oDataRow["EndTime"] = objAttendanceLogs.EndTime;
                oDataRow["ShiftId"] = objAttendanceLogs.ShiftId;
                oDataRow["StatusCode"] = objAttendanceLogs.StatusCode;
                oDataRow["Remarks"] = objAttendanceLogs.Remarks;
                oDataRow["IsonSpecialOff"] = objAttendanceLogs.IsonSpecialOff;
                oDataRow["IsOnRestrictedHoliday"] = objAttendanceLogs.IsOnRestrictedHoliday;
                }
                // The values set above stay on a detached row until Rows.Add attaches it to the
                // cache.
                Employee_AttendanceLogsDetails.Rows.Add(oDataRow);
                #endregion
            }
            #endregion



            #region Continuous Late ,Absent etc
            // The continuous-late cache is maintained only in two cases. One is when the category
            // counts consecutive late days and either related late option is on. The other is when
            // it counts consecutive early days and either related early option is on.
            if ((App_Category_IsDeductCon_Le_Ab_LateByDays && (App_Category_IsDeductContiLateLeave || App_Category_IsMark)) || (App_Category_IsDeductCon_Le_Ab_EarlyByDays && (App_Category_IsDeductContiEarlyLeave || App_Category_IsMarkHalfDay_EarlyGoing)))
            {

                // Looks up the same employee and date in
                // Employee_AttendanceLogsDetailsForContinuousLate, using the same filter form as
                // the main cache.
                DataRow oDataRowContinousLateLeave = Employee_AttendanceLogsDetailsForContinuousLate.Select("AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "' and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString()).FirstOrDefault();
                if (oDataRowContinousLateLeave == null)
                {
                    // A new row gets EmployeeId, AttendanceDate, LateBy and EarlyBy, as well as
                    // the columns shared with the main cache. The lookup above can therefore find
                    // it on a later call for the same employee and date.
                    oDataRowContinousLateLeave = Employee_AttendanceLogsDetailsForContinuousLate.NewRow();
                    oDataRowContinousLateLeave["EmployeeId"] = objAttendanceLogs.EmployeeId;
                    oDataRowContinousLateLeave["AttendanceDate"] = objAttendanceLogs.ProcessAttDate;
                    oDataRowContinousLateLeave["LateBy"] = objAttendanceLogs.LateAppearBy;
                    oDataRowContinousLateLeave["EarlyBy"] = objAttendanceLogs.EarlyDepartureBy;
                    {
                    oDataRowContinousLateLeave["IsPartialDay"] = objAttendanceLogs.IsPartialDay;

                    oDataRowContinousLateLeave["Duration"] = objAttendanceLogs.WorkingHours;

                    oDataRowContinousLateLeave["TotalDuration"] = objAttendanceLogs.TotalDuration;


                    oDataRowContinousLateLeave["InTime"] = objAttendanceLogs.PunchInTime;
                    oDataRowContinousLateLeave["InTimeDateTime"] = objAttendanceLogs.InTimeDateTime;
                    oDataRowContinousLateLeave["LeaveTypeId"] = objAttendanceLogs.LeaveTypeId;
                    oDataRowContinousLateLeave["LeaveTypeId2"] = objAttendanceLogs.LeaveTypeId2;
                    oDataRowContinousLateLeave["Present"] = objAttendanceLogs.Present;
                    oDataRowContinousLateLeave["CompOff"] = objAttendanceLogs.CompOff;
                    oDataRowContinousLateLeave["LateByAdjustment"] = objAttendanceLogs.LateByAdjustment;
                    oDataRowContinousLateLeave["EarlyByAdjustment"] = objAttendanceLogs.EarlyByAdjustment;
                    oDataRowContinousLateLeave["Absent"] = objAttendanceLogs.Absent;
                    oDataRowContinousLateLeave["IsOnLeave"] = objAttendanceLogs.IsOnLeave;
                    oDataRowContinousLateLeave["OverTime"] = objAttendanceLogs.OverTime;
                    oDataRowContinousLateLeave["DetailedStatusCode"] = objAttendanceLogs.DetailedStatusCode;
                    oDataRowContinousLateLeave["WeeklyOff"] = objAttendanceLogs.WeeklyOff;
                    oDataRowContinousLateLeave["Holiday"] = objAttendanceLogs.Holiday;

                    oDataRowContinousLateLeave["OutTimeDateTime"] = objAttendanceLogs.OutTimeDateTime;
                    oDataRowContinousLateLeave["OutTime"] = objAttendanceLogs.PunchOutTime;
                    oDataRowContinousLateLeave["BeginTime"] = objAttendanceLogs.BeginTime;
                    oDataRowContinousLateLeave["EndTime"] = objAttendanceLogs.EndTime;
                    oDataRowContinousLateLeave["ShiftId"] = objAttendanceLogs.ShiftId;
                    oDataRowContinousLateLeave["StatusCode"] = objAttendanceLogs.StatusCode;
                    oDataRowContinousLateLeave["Remarks"] = objAttendanceLogs.Remarks;
                    oDataRowContinousLateLeave["IsonSpecialOff"] = objAttendanceLogs.IsonSpecialOff;
                    oDataRowContinousLateLeave["IsOnRestrictedHoliday"] = objAttendanceLogs.IsOnRestrictedHoliday;

                    // ComplinFree values are copied as ToString text, and only when the
                    // compliance-free login flag is set.
                    if (App_IsCompianceFreeLoginAvailable)
                    {
                        oDataRowContinousLateLeave["ComplinFreeInTime"] = objAttendanceLogs.ComplinFreeInTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeTotalDurationInHHMM"] = objAttendanceLogs.ComplinFreeTotalDurationInHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOutTime"] = objAttendanceLogs.ComplinFreeOutTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDuration"] = objAttendanceLogs.ComplinFreeDuration.ToString();
                        oDataRowContinousLateLeave["ComplinFreeLateBy"] = objAttendanceLogs.ComplinFreeLateBy.ToString();
                        oDataRowContinousLateLeave["ComplinFreeEarlyBy"] = objAttendanceLogs.ComplinFreeEarlyBy.ToString();
                        oDataRowContinousLateLeave["ComplinFreePunchDirections"] = objAttendanceLogs.ComplinFreePunchDirections.ToString();
                        oDataRowContinousLateLeave["ComplinFreePunchRecords"] = objAttendanceLogs.ComplinFreePunchRecords.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDetailedStatus"] = objAttendanceLogs.ComplinFreeDetailedStatus.ToString();
                        oDataRowContinousLateLeave["ComplinFreeStatus"] = objAttendanceLogs.ComplinFreeStatus.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDetailedStatusCode"] = objAttendanceLogs.ComplinFreeDetailedStatusCode.ToString();
                        oDataRowContinousLateLeave["ComplinFreeStatusCode"] = objAttendanceLogs.ComplinFreeStatusCode.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime"] = objAttendanceLogs.ComplinFreeOverTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime2"] = objAttendanceLogs.ComplinFreeOverTime2.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime"] = objAttendanceLogs.ComplinFreeOverTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeInTimeDateTime"] = objAttendanceLogs.ComplinFreeInTimeDateTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOutTimeDateTime"] = objAttendanceLogs.ComplinFreeOutTimeDateTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDurationHHMM"] = objAttendanceLogs.ComplinFreeDurationHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTimeHHMM"] = objAttendanceLogs.ComplinFreeOverTimeHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime3"] = objAttendanceLogs.ComplinFreeOverTime3.ToString();
                        oDataRowContinousLateLeave["ComplinLateGoingInHHMM"] = objAttendanceLogs.ComplinLateGoingInHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinEarlyComingInHHMM"] = objAttendanceLogs.ComplinEarlyComingInHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinReportPunchRecords"] = objAttendanceLogs.ComplinReportPunchRecords.ToString();
                    }
                    }
                    // Attaches the filled row to the continuous-late cache.
                    Employee_AttendanceLogsDetailsForContinuousLate.Rows.Add(oDataRowContinousLateLeave);
                }
                else
                {
                    // An existing row has the shared columns refreshed in place. LateBy, EarlyBy,
                    // EmployeeId and AttendanceDate are not rewritten on this path, so they keep
                    // whatever the row already held.
                    oDataRowContinousLateLeave["IsPartialDay"] = objAttendanceLogs.IsPartialDay;

                    oDataRowContinousLateLeave["Duration"] = objAttendanceLogs.WorkingHours;

                    oDataRowContinousLateLeave["TotalDuration"] = objAttendanceLogs.TotalDuration;


                    oDataRowContinousLateLeave["InTime"] = objAttendanceLogs.PunchInTime;
                    oDataRowContinousLateLeave["InTimeDateTime"] = objAttendanceLogs.InTimeDateTime;
                    oDataRowContinousLateLeave["LeaveTypeId"] = objAttendanceLogs.LeaveTypeId;
                    oDataRowContinousLateLeave["LeaveTypeId2"] = objAttendanceLogs.LeaveTypeId2;
                    oDataRowContinousLateLeave["Present"] = objAttendanceLogs.Present;
                    oDataRowContinousLateLeave["CompOff"] = objAttendanceLogs.CompOff;
                    oDataRowContinousLateLeave["LateByAdjustment"] = objAttendanceLogs.LateByAdjustment;
                    oDataRowContinousLateLeave["EarlyByAdjustment"] = objAttendanceLogs.EarlyByAdjustment;
                    oDataRowContinousLateLeave["Absent"] = objAttendanceLogs.Absent;
                    oDataRowContinousLateLeave["IsOnLeave"] = objAttendanceLogs.IsOnLeave;
                    oDataRowContinousLateLeave["OverTime"] = objAttendanceLogs.OverTime;
                    oDataRowContinousLateLeave["DetailedStatusCode"] = objAttendanceLogs.DetailedStatusCode;
                    oDataRowContinousLateLeave["WeeklyOff"] = objAttendanceLogs.WeeklyOff;
                    oDataRowContinousLateLeave["Holiday"] = objAttendanceLogs.Holiday;

                    oDataRowContinousLateLeave["OutTimeDateTime"] = objAttendanceLogs.OutTimeDateTime;
                    oDataRowContinousLateLeave["OutTime"] = objAttendanceLogs.PunchOutTime;
                    oDataRowContinousLateLeave["BeginTime"] = objAttendanceLogs.BeginTime;
                    oDataRowContinousLateLeave["EndTime"] = objAttendanceLogs.EndTime;
                    oDataRowContinousLateLeave["ShiftId"] = objAttendanceLogs.ShiftId;
                    oDataRowContinousLateLeave["StatusCode"] = objAttendanceLogs.StatusCode;
                    oDataRowContinousLateLeave["Remarks"] = objAttendanceLogs.Remarks;
                    oDataRowContinousLateLeave["IsonSpecialOff"] = objAttendanceLogs.IsonSpecialOff;
                    oDataRowContinousLateLeave["IsOnRestrictedHoliday"] = objAttendanceLogs.IsOnRestrictedHoliday;

                    // As on the add path, the ComplinFree columns are refreshed only under the
                    // compliance-free login flag.
                    if (App_IsCompianceFreeLoginAvailable)
                    {
                        oDataRowContinousLateLeave["ComplinFreeInTime"] = objAttendanceLogs.ComplinFreeInTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeTotalDurationInHHMM"] = objAttendanceLogs.ComplinFreeTotalDurationInHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOutTime"] = objAttendanceLogs.ComplinFreeOutTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDuration"] = objAttendanceLogs.ComplinFreeDuration.ToString();
                        oDataRowContinousLateLeave["ComplinFreeLateBy"] = objAttendanceLogs.ComplinFreeLateBy.ToString();
                        oDataRowContinousLateLeave["ComplinFreeEarlyBy"] = objAttendanceLogs.ComplinFreeEarlyBy.ToString();
                        oDataRowContinousLateLeave["ComplinFreePunchDirections"] = objAttendanceLogs.ComplinFreePunchDirections.ToString();
                        oDataRowContinousLateLeave["ComplinFreePunchRecords"] = objAttendanceLogs.ComplinFreePunchRecords.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDetailedStatus"] = objAttendanceLogs.ComplinFreeDetailedStatus.ToString();
                        oDataRowContinousLateLeave["ComplinFreeStatus"] = objAttendanceLogs.ComplinFreeStatus.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDetailedStatusCode"] = objAttendanceLogs.ComplinFreeDetailedStatusCode.ToString();
                        oDataRowContinousLateLeave["ComplinFreeStatusCode"] = objAttendanceLogs.ComplinFreeStatusCode.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime"] = objAttendanceLogs.ComplinFreeOverTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime2"] = objAttendanceLogs.ComplinFreeOverTime2.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime"] = objAttendanceLogs.ComplinFreeOverTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeInTimeDateTime"] = objAttendanceLogs.ComplinFreeInTimeDateTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOutTimeDateTime"] = objAttendanceLogs.ComplinFreeOutTimeDateTime.ToString();
                        oDataRowContinousLateLeave["ComplinFreeDurationHHMM"] = objAttendanceLogs.ComplinFreeDurationHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTimeHHMM"] = objAttendanceLogs.ComplinFreeOverTimeHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinFreeOverTime3"] = objAttendanceLogs.ComplinFreeOverTime3.ToString();
                        oDataRowContinousLateLeave["ComplinLateGoingInHHMM"] = objAttendanceLogs.ComplinLateGoingInHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinEarlyComingInHHMM"] = objAttendanceLogs.ComplinEarlyComingInHHMM.ToString();
                        oDataRowContinousLateLeave["ComplinReportPunchRecords"] = objAttendanceLogs.ComplinReportPunchRecords.ToString();
                    }
                    oDataRowContinousLateLeave.EndEdit();
                }
            }

            #endregion

            #region Export attendance  2018-09-21
            // For cloud setups without night shifts, the EmployeeAttendanceEntry row for this
            // employee and date is rewritten with IsRecalRequired set to 0.
            if (App_MasterSettings_IsCloudApp == 1)
            {
                if (!App_Master_IsNightShiftExists)
                {
                    // When the category uses any of the three options for marking weekly offs and
                    // holidays absent, a weekly-off or holiday day returns here. That return also
                    // skips the parallel export below, although the attendance log has already
                    // been saved.
                    if (App_Category_IsPrefixMarkWOAndHAbsent || App_Category_IsSuffixMarkWOAndHAbsent || App_Category_IsBothMarkWOAndHAbsent)
                    {
                        if (objAttendanceLogs.WeeklyOff > 0 || objAttendanceLogs.Holiday > 0)
                            return;
                    }

                    // Delete followed by insert keeps a single entry per employee and date.
                    // Neither call is inside a try, so a database error here reaches the caller
                    // after the attendance log has been written.
                    sSQL = "Delete from EmployeeAttendanceEntry where EmployeeId=" + objAttendanceLogs.EmployeeId.ToString() + " and AttendanceDate=#" + objAttendanceLogs.ProcessAttDate + "#";
                    eTime_ExecuteNonQuery(sSQL, "");
                    // (0).ToString() writes the literal 0 into IsRecalRequired.
                    sSQL = "Insert into EmployeeAttendanceEntry(EmployeeId,AttendanceDate,IsRecalRequired) values(" + objAttendanceLogs.EmployeeId.ToString() + ",#" + objAttendanceLogs.ProcessAttDate + "#," + (0).ToString() + ")";
                    eTime_ExecuteNonQuery(sSQL, "");

                }
            }
            #endregion

            #region Export attendance for Parallel DB 2018-09-21
            // When parallel export is on, the day is also sent to
            // InsertParallelDatabaseAttendanceLogs. Employee code, device code, name and shift
            // code come from class fields rather than the log object, so they must already hold
            // this employee's and shift's values.
            if (Convert.ToBoolean(objParallelAttExport.IsParallelAttExport))
            {
                AttendanceLogDAL objAttendanceLogDal= new AttendanceLogDAL();
                // The in and out strings are parsed with Convert.ToDateTime after the dot-to-colon
                // conversion above; a string that does not parse throws here, after all the writes
                // above.
                objAttendanceLogDal.InsertParallelDatabaseAttendanceLogs(
                                                                        objParallelAttExport
                                                                        , App_Employee_EmployeeCodeInDevice
                                                                        , App_Employee_EmployeeCode
                                                                        , objAttendanceLogs.ProcessAttDate
                                                                        , Convert.ToDateTime(objAttendanceLogs.InTimeDateTime)
                                                                        , Convert.ToDateTime(objAttendanceLogs.OutTimeDateTime)
                                                                        , objAttendanceLogs.LateAppearBy.ToString()
                                                                        , objAttendanceLogs.EarlyDepartureBy.ToString()
                                                                        , App_Shift_ShiftCode
                                                                        , App_Employee_EmployeeName
                                                                        , objAttendanceLogs.BeginTime
                                                                        , objAttendanceLogs.EndTime
                                                                        , objAttendanceLogs.TotalDuration.ToString()
                                                                        , objAttendanceLogs.OverTime.ToString()
                                                                        , objAttendanceLogs.StatusCode);

            }
            #endregion
        }

    #endregion
    }
}

/*
 * Builds a compliance-free copy of one processed attendance record, and repairs attendance tables
 * that lack expected columns. SetComplinFreeRecords works in place on a ProcessAttLogs object. It
 * mirrors the raw punch, duration, overtime and status fields. It then moves early in-times and
 * late out-times to within a few minutes of the shift bounds. Finally it recomputes late, early,
 * duration and overtime minutes, rebuilds their text forms and blanks weekly-off or holiday rows.
 * CheckMissingColumn takes a caught exception and a table name, looks for a quoted column name in
 * the message, and runs one ALTER TABLE in the dialect chosen by DatabaseType; both methods rely
 * on base-class state and return nothing.
 */
using System;
using System.Linq;
using System.Web;
using MySql.Data.MySqlClient;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, IDisposable
    {

        #region ProcessSetComplinMethodsNewClass

        /// <summary>
        /// Defaults to false. While false, SetComplinFreeRecords leaves every compliance-free field
        /// untouched.
        /// </summary>
        /// <summary>
        /// Fills the compliance-free fields of one attendance record. Every field is first copied
        /// from the raw record, so any step that is skipped or fails leaves the raw value in place.
        /// Nothing happens unless App_IsCompianceFreeLoginAvailable is true.
        /// </summary>
        void SetComplinFreeRecords(ClassObj.ProcessAttLogs objProcessAttLogs)
        {
            if (App_IsCompianceFreeLoginAvailable == true)
            {
                // Mirroring first means the status, punch and overtime fields keep their raw
                // values unless a later step overwrites them. Of the status fields, only the
                // status code can change, and only in the weekly-off or holiday branch at the end.
                objProcessAttLogs.ComplinFreeInTime = objProcessAttLogs.PunchInTime;
                objProcessAttLogs.ComplinFreeTotalDurationInHHMM = objProcessAttLogs.TotalDurationInHHMM;
                objProcessAttLogs.ComplinFreeOutTime = objProcessAttLogs.PunchOutTime;
                // The clamps below read the raw InTimeDateTime and OutTimeDateTime and overwrite
                // only these ComplinFree copies, so the raw record is never altered.
                objProcessAttLogs.ComplinFreeInTimeDateTime = objProcessAttLogs.InTimeDateTime;
                objProcessAttLogs.ComplinFreeOutTimeDateTime = objProcessAttLogs.OutTimeDateTime;
                // ComplinFreeDuration starts as WorkingHours. When the recompute below is skipped,
                // the clamp and the HHMM text work on that raw value.
                objProcessAttLogs.ComplinFreeDuration = objProcessAttLogs.WorkingHours;
                objProcessAttLogs.ComplinFreeLateBy = objProcessAttLogs.LateAppearBy;
                objProcessAttLogs.ComplinFreeEarlyBy = objProcessAttLogs.EarlyDepartureBy;
                objProcessAttLogs.ComplinFreeOverTime = objProcessAttLogs.OverTime;
                objProcessAttLogs.ComplinFreeOverTime1 = objProcessAttLogs.OverTime1;
                objProcessAttLogs.ComplinFreeOverTime2 = objProcessAttLogs.OverTime2;
                objProcessAttLogs.ComplinFreeOverTime3 = objProcessAttLogs.OverTime3;
                objProcessAttLogs.ComplinFreeDurationHHMM = objProcessAttLogs.DurationHHMM;
                objProcessAttLogs.ComplinFreeOverTimeHHMM = objProcessAttLogs.OverTimeHHMM;
                objProcessAttLogs.ComplinLateGoingInHHMM = objProcessAttLogs.LateGoingInHHMM;
                objProcessAttLogs.ComplinEarlyComingInHHMM = objProcessAttLogs.EarlyComingInHHMM;
                objProcessAttLogs.ComplinReportPunchRecords = objProcessAttLogs.ReportPunchRecords;
                objProcessAttLogs.ComplinFreePunchDirections = objProcessAttLogs.PunchDirections;
                objProcessAttLogs.ComplinFreePunchRecords = objProcessAttLogs.PunchRecords;
                objProcessAttLogs.ComplinFreeDetailedStatus = objProcessAttLogs.DetailedStatusCode;
                objProcessAttLogs.ComplinFreeStatus = objProcessAttLogs.Status;
                objProcessAttLogs.ComplinFreeDetailedStatusCode = objProcessAttLogs.DetailedStatusCode;
                objProcessAttLogs.ComplinFreeStatusCode = objProcessAttLogs.StatusCode;

                // Both clamps share one try with an empty catch. An unparsable date, a time
                // without a colon, or a minute part shorter than two characters throws, and
                // whatever was set before the throw stands. So a failed out-time step still keeps
                // an adjusted in-time.
                try
                {
                    // Added For Changed Actual In and Out Time To Begin time and End time Changes
                    if (Convert.ToDateTime(objProcessAttLogs.InTimeDateTime).Year != 1900)
                    {
                        // The shift start is rebuilt as the processing date plus BeginTime so it
                        // can be compared with the full in date-time; the joined text must be
                        // parsable by Convert.ToDateTime under the current culture.
                        string BeginDateTime = objProcessAttLogs.ProcessAttDate + " " + objProcessAttLogs.BeginTime;
                        // Only arrivals before the shift begin are moved; a late arrival keeps its
                        // raw time, so the late count below reflects the real punch.
                        if (Convert.ToDateTime(objProcessAttLogs.InTimeDateTime) < Convert.ToDateTime(BeginDateTime))
                        {
                            // The new in-time is the shift begin minus the second digit of the
                            // punch minute. With begin 09:00 and PunchInTime 08:47, Split gives
                            // "47" and Substring(1,1) gives "7", so the result is 08:53.
                            objProcessAttLogs.ComplinFreeInTimeDateTime = Convert.ToDateTime(BeginDateTime).AddMinutes(-Convert.ToInt16((objProcessAttLogs.PunchInTime.Split(':')[1]).Substring(1, 1))).ToString("yyyy-MM-dd HH:mm:ss");
                            // The HH:mm text is taken from the adjusted date-time so both in-time
                            // fields agree.
                            objProcessAttLogs.ComplinFreeInTime = Convert.ToDateTime(objProcessAttLogs.ComplinFreeInTimeDateTime).ToString("HH:mm");
                        }
                    }
                    // The out-time clamp is independent of the in-time clamp; each side is skipped
                    // when its own date-time has year 1900.
                    if (Convert.ToDateTime(objProcessAttLogs.OutTimeDateTime).Year != 1900)
                    {
                        string fEndDateTime = objProcessAttLogs.ProcessAttDate + " " + objProcessAttLogs.EndTime;
                        // When BeginTime is later than EndTime the shift crosses midnight, for
                        // example 22:00 to 06:00, so the end is moved to the next day. Both
                        // time-only strings parse to the same date, so this compares time of day
                        // only.
                        if (Convert.ToDateTime(objProcessAttLogs.BeginTime) > Convert.ToDateTime(objProcessAttLogs.EndTime))
                        {
                            fEndDateTime = Convert.ToDateTime(objProcessAttLogs.ProcessAttDate).AddDays(1).ToString("yyyy-MM-dd") + " " + objProcessAttLogs.EndTime;
                        }
                        // Only departures after the shift end are moved; an early departure keeps
                        // its raw time.
                        if (Convert.ToDateTime(objProcessAttLogs.OutTimeDateTime) > Convert.ToDateTime(fEndDateTime))
                        {
                            // The new out-time is the shift end plus the second digit of the punch
                            // minute, after removing an "(SE)" marker from the punch text. With
                            // end 18:00 and PunchOutTime 19:24, the minute part "24" yields "4",
                            // so the result is 18:04.
                            objProcessAttLogs.ComplinFreeOutTimeDateTime = Convert.ToDateTime(fEndDateTime).AddMinutes(Convert.ToInt16((objProcessAttLogs.PunchOutTime.Replace("(SE)", "").Split(':')[1]).Substring(1, 1))).ToString("yyyy-MM-dd HH:mm:ss");
                            objProcessAttLogs.ComplinFreeOutTime = Convert.ToDateTime(objProcessAttLogs.ComplinFreeOutTimeDateTime).ToString("HH:mm");
                        }
                    }
                }
                catch (Exception)
                {
                }

                // Late, early, duration and overtime are recomputed only when neither side has
                // year 1900; otherwise the raw values copied above are kept and then clamped
                // below.
                if (Convert.ToDateTime(objProcessAttLogs.OutTimeDateTime).Year != 1900)
                {
                    if (Convert.ToDateTime(objProcessAttLogs.InTimeDateTime).Year != 1900)
                    {
                        // Complin Late By and Early By 
                        objProcessAttLogs.ComplinFreeLateBy = Convert.ToInt16(CommonFunction.DateDiff(DateInterval.Minute, objProcessAttLogs.BeginTime, objProcessAttLogs.ComplinFreeInTime));
                        // Late minutes run from BeginTime to the adjusted in-time, and early
                        // minutes from the adjusted out-time to EndTime, using time-of-day
                        // strings. Convert.ToInt16 throws an OverflowException outside -32768 to
                        // 32767, and this part is not inside the try above.
                        objProcessAttLogs.ComplinFreeEarlyBy = Convert.ToInt16(CommonFunction.DateDiff(DateInterval.Minute, objProcessAttLogs.ComplinFreeOutTime, objProcessAttLogs.EndTime));
                        // Duration uses the full date-times rather than HH:mm strings, so a night
                        // shift whose out-time falls on the next day is measured across midnight.
                        objProcessAttLogs.ComplinFreeDuration = Convert.ToInt16(CommonFunction.DateDiff(DateInterval.Minute, objProcessAttLogs.ComplinFreeInTimeDateTime, objProcessAttLogs.ComplinFreeOutTimeDateTime));

                        // All four overtime fields get the same value: the duration beyond
                        // ShiftDuration. For example, 540 worked minutes on a 480-minute shift
                        // gives 60 in each; a shorter day gives a negative value that is cleared
                        // below.
                        objProcessAttLogs.ComplinFreeOverTime = objProcessAttLogs.ComplinFreeOverTime1 = objProcessAttLogs.ComplinFreeOverTime2 = objProcessAttLogs.ComplinFreeOverTime3 = objProcessAttLogs.ComplinFreeDuration - objProcessAttLogs.ShiftDuration;
                    }
                }
                // These clamps run on every path, including records that skipped the recompute, so
                // a negative raw value copied earlier also becomes zero.
                if (objProcessAttLogs.ComplinFreeLateBy < 0) { objProcessAttLogs.ComplinFreeLateBy = 0; }
                if (objProcessAttLogs.ComplinFreeEarlyBy < 0) { objProcessAttLogs.ComplinFreeEarlyBy = 0; }
                if (objProcessAttLogs.ComplinFreeDuration < 0) { objProcessAttLogs.ComplinFreeDuration = 0; }
                // A negative overtime zeroes all four overtime fields together, keeping them equal
                // as set above.
                if (objProcessAttLogs.ComplinFreeOverTime < 0) { objProcessAttLogs.ComplinFreeOverTime = objProcessAttLogs.ComplinFreeOverTime1 = objProcessAttLogs.ComplinFreeOverTime2 = objProcessAttLogs.ComplinFreeOverTime3 = 0; }

                // The text fields are rebuilt from the clamped minute counts so they match the
                // numeric fields; total duration and duration text share one result.
                objProcessAttLogs.ComplinFreeTotalDurationInHHMM = objProcessAttLogs.ComplinFreeDurationHHMM = ConvertMinuteToProperFormat(objProcessAttLogs.ComplinFreeDuration);
                objProcessAttLogs.ComplinFreeOverTimeHHMM = ConvertMinuteToProperFormat(objProcessAttLogs.ComplinFreeOverTime);
                objProcessAttLogs.ComplinLateGoingInHHMM = ConvertMinuteToProperFormat(objProcessAttLogs.ComplinFreeLateBy);
                objProcessAttLogs.ComplinEarlyComingInHHMM = ConvertMinuteToProperFormat(objProcessAttLogs.ComplinFreeEarlyBy);
                // The punch listing strings are cleared rather than kept from the raw record.
                objProcessAttLogs.ComplinReportPunchRecords = "";
                objProcessAttLogs.ComplinFreePunchDirections = "";
                objProcessAttLogs.ComplinFreePunchRecords = "";

                // Weekly-off and holiday rows with working hours above zero show no times. Their
                // text fields become "00:00" and late and early become zero, while the numeric
                // duration and overtime keep their values from above. A row with zero working
                // hours keeps everything computed so far.
                if (objProcessAttLogs.WeeklyOff == 1 || objProcessAttLogs.Holiday == 1)
                {
                    if (objProcessAttLogs.WorkingHours > 0)
                    {
                        objProcessAttLogs.ComplinFreeInTime = objProcessAttLogs.ComplinFreeOutTime = objProcessAttLogs.ComplinFreeTotalDurationInHHMM = objProcessAttLogs.ComplinFreeDurationHHMM = objProcessAttLogs.ComplinLateGoingInHHMM = objProcessAttLogs.ComplinFreeOverTimeHHMM = objProcessAttLogs.ComplinEarlyComingInHHMM = "00:00";
                        objProcessAttLogs.ComplinFreeLateBy = objProcessAttLogs.ComplinFreeEarlyBy = 0;

                        // A row flagged as both weekly off and holiday gets "WO", because this
                        // branch returns before the holiday check.
                        if (objProcessAttLogs.WeeklyOff == 1)
                        {
                            objProcessAttLogs.ComplinFreeStatusCode = "WO";
                            return;
                        }
                        // Reached only for a holiday row that is not a weekly off.
                        if (objProcessAttLogs.Holiday == 1)
                        {
                            objProcessAttLogs.ComplinFreeStatusCode = "HO";
                        }
                    }
                }
            }
        }

        #endregion

        #region ProcessSetComplinMethodsNewClass




        /// <summary>
        /// Turns a failed query into a schema change. It upper-cases the exception message and
        /// checks, in the order below, for one known column name wrapped in single quotes; only the
        /// first match acts. The quotes make the match exact, so a message naming
        /// 'TOTALDURATIONINHHMM' does not hit the 'TOTALDURATION' branch. The matched branch adds
        /// that column, sometimes with related ones, through one ALTER TABLE in the dialect of
        /// DatabaseType. A message with no known name, or any type other than the three listed,
        /// changes nothing, and the failed statement is not retried here.
        /// </summary>
        void CheckMissingColumn(Exception ex, string FromTable)
        {
            if (ex.Message.ToUpper().Contains("'TOTALDURATION'"))
            {
                string query = "";
                // Every branch follows the same pattern: Access and SQL Server use the table name
                // as given, while Oracle upper-cases it and wraps the column list in ADD ( ... ).
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add TotalDuration Long";
                    // This is the only statement here sent through
                    // eTime_ExecuteNonQueryWithTryCatch; every other one uses
                    // eTime_ExecuteNonQuery.
                    eTime_ExecuteNonQueryWithTryCatch(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add TotalDuration int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    // Oracle stores unquoted identifiers in upper case, so the table and column
                    // names are written that way.
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (TOTALDURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'DAILYLATELOP'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The LOP columns hold fractions: Number on Access, float on SQL Server and
                    // NUMBER(10,2) on Oracle. The whole-minute columns use int or NUMBER(10,0)
                    // instead.
                    query = "ALTER TABLE " + FromTable + " Add DailyLateLOP Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add DailyLateLOP float";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (DAILYLATELOP NUMBER(10,2))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'ISPREVERSEOVERTIMEOVERRIDE'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The override flag columns are int on both Access and SQL Server and
                    // NUMBER(10,0) on Oracle.
                    query = "ALTER TABLE " + FromTable + " Add IsPreverseOverTimeOverride int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add IsPreverseOverTimeOverride int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (ISPREVERSEOVERTIMEOVERRIDE NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'ISOVERTIMEOVERRIDE'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add IsOverTimeOverride int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add IsOverTimeOverride int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (ISOVERTIMEOVERRIDE NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'DAILYEARLYLOP'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add DailyEarlyLOP Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add DailyEarlyLOP float";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (DAILYEARLYLOP NUMBER(10,2))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'BEGINTIME'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // A missing BeginTime adds seven shift columns in one statement, so this
                    // branch expects none of them to exist yet. A lone missing ShiftDuration is
                    // handled by its own branch further down.
                    query = "ALTER TABLE " + FromTable + " Add BeginTime text(50),EndTime text(50),TotalDurationInHHMM  text(50),DeductedBreakDuration Number,LateGoingInHHMM  text(50),EarlyComingInHHMM  text(50),ShiftDuration Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add BeginTime varchar(50),EndTime varchar(50),TotalDurationInHHMM  varchar(50),DeductedBreakDuration int,LateGoingInHHMM  varchar(50),EarlyComingInHHMM  varchar(50),ShiftDuration int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (BEGINTIME VARCHAR2(50),ENDTIME VARCHAR2(50),TOTALDURATIONINHHMM  VARCHAR2(50),DEDUCTEDBREAKDURATION NUMBER(10,0),LATEGOINGINHHMM  VARCHAR2(50),EARLYCOMINGINHHMM  VARCHAR2(50),SHIFTDURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'OVERTIME1'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // Finding 'OVERTIME1' adds OverTime1 and OverTime2 together, while OverTime3
                    // has its own branch below.
                    query = "ALTER TABLE " + FromTable + " Add OverTime1 Number,OverTime2 Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add OverTime1 int,OverTime2 int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (OVERTIME1 NUMBER(10,0),OVERTIME2 NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'OVERTIME3'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add OverTime3 Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add OverTime3 int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (OVERTIME3 NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'PRODUCTIONINCENTIVE'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The incentive gets a numeric column and a 50-character HHMM text column, the
                    // same number-plus-text pairing used for durations elsewhere.
                    query = "ALTER TABLE " + FromTable + " Add ProductionIncentive Number,ProductionIncentiveHHMM text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add ProductionIncentive int,ProductionIncentiveHHMM varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (PRODUCTIONINCENTIVE NUMBER(10,0),PRODUCTIONINCENTIVEHHMM VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'SHIFTDURATION'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add ShiftDuration Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add ShiftDuration int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (SHIFTDURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'INTIMEDATETIME'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The in and out date-times are added as a pair: DATE on Oracle, DateTime on
                    // the other two.
                    query = "ALTER TABLE " + FromTable + " Add InTimeDateTime DateTime,OutTimeDateTime DateTime";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add InTimeDateTime DateTime,OutTimeDateTime DateTime";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (INTIMEDATETIME DATE,OUTTIMEDATETIME DATE)";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'PENALTY'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add Penalty Number";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add Penalty float";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    // Penalty is the only column here that uses a floating type on Oracle,
                    // FLOAT(126).
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (PENALTY FLOAT(126))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'DURATIONHHMM'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // This branch also adds OverTimeHHMM. A table that already has DurationHHMM
                    // but lacks OverTimeHHMM is caught by the next branch, which adds only that
                    // column.
                    query = "ALTER TABLE " + FromTable + " Add DurationHHMM text(50),OverTimeHHMM text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add DurationHHMM  varchar(50),OverTimeHHMM  varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (DURATIONHHMM  VARCHAR2(50),OVERTIMEHHMM  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'OVERTIMEHHMM'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add OverTimeHHMM text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add OverTimeHHMM  varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (OVERTIMEHHMM  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'ATTENDANCEDATESTR'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The attendance date is added as 50-character text, not as a date type.
                    query = "ALTER TABLE " + FromTable + " Add AttendanceDateStr text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add AttendanceDateStr  varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (ATTENDANCEDATESTR  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'BREAK1INTIME'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The break in and out times have separate branches, so either one can be
                    // added alone.
                    query = "ALTER TABLE " + FromTable + " Add Break1InTime text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add Break1InTime  varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (BREAK1INTIME  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'BREAK1OUTTIME'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    query = "ALTER TABLE " + FromTable + " Add Break1OutTime text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add Break1OutTime  varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (BREAK1OUTTIME  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'BREAKHOURDURATION'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // Break duration is int on Access as well as SQL Server, where most Access
                    // numeric columns here use Number.
                    query = "ALTER TABLE " + FromTable + " Add BreakHourDuration int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add BreakHourDuration  int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (BREAKHOURDURATION  NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'INTIMETEMPTATURE'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // Both temperature columns are added together as 50-character text.
                    query = "ALTER TABLE " + FromTable + " Add InTimeTemptature Text(50),OutTimeTemptature Text(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add InTimeTemptature varchar(50),OutTimeTemptature varchar(50)";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (INTIMETEMPTATURE VARCHAR2(50),OUTTIMETEMPTATURE VARCHAR2(50))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
            else if (ex.Message.ToUpper().Contains("'P1INTIME'"))
            {
                string query = "";
                if (DatabaseType == "MS Access")
                {
                    // The last branch adds two in/out/duration sets, P1 and P2, in one statement:
                    // times as 50-character text and durations as int or NUMBER(10,0).
                    query = "ALTER TABLE " + FromTable + " Add P1InTime Text(50),P1OutTime Text(50),P1Duration int,P2InTime Text(50),P2OutTime Text(50),P2Duration int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "SQL Server")
                {
                    query = "ALTER TABLE " + FromTable + " Add P1InTime varchar(50),P1OutTime varchar(50),P1Duration int,P2InTime varchar(50),P2OutTime varchar(50),P2Duration int";
                    eTime_ExecuteNonQuery(query, "");
                }
                else if (DatabaseType == "Oracle")
                {
                    query = "ALTER TABLE " + FromTable.ToUpper() + " ADD (P1INTIME VARCHAR2(50),P1OUTTIME VARCHAR2(50),P1DURATION NUMBER(10,0),P2INTIME VARCHAR2(50),P2OUTTIME VARCHAR2(50),P2DURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(query, "");
                }
            }
        }

        #endregion
    }
}

/*
 * Prepares processed attendance records for display and storage. SetValues normalizes working
 * hours, fills in date and shift time strings chosen by the partial-day and flexi-shift settings,
 * formats minute totals as HH:MM text, and replaces the stored status code with its mapped
 * counterpart. GetCustomizeStatusCode and GetMainStatusCode translate status codes in both
 * directions through objCustomizeStatusCodeDataTable. UpdateAttendanceLogs writes status fields
 * for one employee and date into either a month-year table or a single table.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {

        private void ExecuteQuery(string sqlQuery)
        {
            eTime_ExecuteNonQuery(sqlQuery, "");
        }

        /// <summary>
        /// Mutates the passed record in place. The order of the time assignments matters:
        /// partial-day times override the regular shift, and a flexi shift then overrides both with
        /// "00:00".
        /// </summary>
        private void SetValues(ProcessAttLogs objAttendanceLogs)
        {
            // Setting to Zero if the value is less than Zero
            if (objAttendanceLogs.WorkingHours < 0)
            {
                objAttendanceLogs.WorkingHours = 0;
            }

            objAttendanceLogs.AttendanceDateStr = System.Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("dd-MMM-yyyy");
            objAttendanceLogs.BeginTime = App_Shift_BeginTime.ToString("HH:mm");
            objAttendanceLogs.EndTime = App_Shift_EndTime.ToString("HH:mm");

            if (Convert.ToBoolean(objAttendanceLogs.IsPartialDay))
            {
                objAttendanceLogs.BeginTime = App_Shift_PartialDayBeginTime.ToString("HH:mm");
                objAttendanceLogs.EndTime = App_Shift_PartialDayEndTime.ToString("HH:mm");
            }

            if (App_Category_FlexiShiftId > 0)
            {
                objAttendanceLogs.BeginTime = "00:00";
                objAttendanceLogs.EndTime = "00:00";
            }
            
            if (App_Category_IsDeductBreakHourFromWorkDuration)
            {
                objAttendanceLogs.DeductedBreakDuration = objAttendanceLogs.BreakHourDuration;
            }
            
            double ShiftDuration = 0;
            // Uses the regular shift times even for partial-day or flexi records. Convert.ToInt16
            // throws OverflowException above 32767 minutes.
            ShiftDuration = CommonFunction.DateDiff(DateInterval.Minute, App_Shift_BeginTime, App_Shift_EndTime);
            objAttendanceLogs.ShiftDuration = System.Convert.ToInt16(ShiftDuration);
            objAttendanceLogs.TotalDurationInHHMM = ConvertMinuteToProperFormat(objAttendanceLogs.TotalDuration);
            objAttendanceLogs.LateGoingInHHMM = ConvertMinuteToProperFormat(objAttendanceLogs.LateAppearBy);
            objAttendanceLogs.EarlyComingInHHMM = ConvertMinuteToProperFormat(objAttendanceLogs.EarlyDepartureBy);
            objAttendanceLogs.DurationHHMM = ConvertMinuteToProperFormat(objAttendanceLogs.WorkingHours);
            objAttendanceLogs.OverTimeHHMM = ConvertMinuteToProperFormat(objAttendanceLogs.OverTime);
            objAttendanceLogs.ProductionIncentiveHHMM = ConvertMinuteToProperFormat(objAttendanceLogs.ProductionIncentive);

            string StatusCode = objAttendanceLogs.StatusCode;
            
            WriteLog("DBStatusCode- " + StatusCode + " EmployeeId-" + objAttendanceLogs.EmployeeId.ToString());
            // The mapped code is logged and then overwrites StatusCode, so the record leaves this
            // method carrying the mapped form.
            string CustomizeStatusCode = GetCustomizeStatusCode(StatusCode);

            WriteLog("StatusCode- " + CustomizeStatusCode + " EmployeeId-" + objAttendanceLogs.EmployeeId.ToString());


            objAttendanceLogs.StatusCode = CustomizeStatusCode;
        }

        /// <summary>
        /// Returns the custom code of the first row whose main code matches. The match ignores case
        /// and treats "1/2" as "½", so "1/2P" matches a row holding "½p". Unmatched input comes
        /// back unchanged, without case folding or "½" substitution.
        /// </summary>
        public string GetCustomizeStatusCode(string MainStatusCode)
        {
            foreach (DataRow dr in objCustomizeStatusCodeDataTable.Rows)
            {
                if (dr["MainStatusCode"].ToString().ToLower().Replace("1/2", "½") == MainStatusCode.ToLower().Replace("1/2", "½"))
                { return dr["CustomStatusCode"].ToString().Replace("1/2", "½"); }
            }

            return MainStatusCode;
        }

        /// <summary>
        /// Reverse of GetCustomizeStatusCode: matches on the custom column and returns the main
        /// code, with the same case and "½" rules.
        /// </summary>
        public string GetMainStatusCode(string MainStatusCode)
        {
            foreach (DataRow dr in objCustomizeStatusCodeDataTable.Rows)
            {

                if (dr["CustomStatusCode"].ToString().ToLower().Replace("1/2", "½") == MainStatusCode.ToLower().Replace("1/2", "½"))
                { return dr["MainStatusCode"].ToString().Replace("1/2", "½"); }
            }

            return MainStatusCode;
        }


        /// <summary>
        /// Rounds to whole minutes with Convert.ToInt64, which rounds halves to even. For example,
        /// 135.4 becomes 135, giving 2 hours and 15 left, so "02:15". Likewise 7 gives "00:07", 45
        /// gives "00:45", and 59.5 rounds to 60, giving "01:00". PadLeft never truncates, so 6000
        /// gives "100:00".
        /// </summary>
        public string ConvertMinuteToProperFormat(double minuteInDouble)
        {
            string returnString = "";

            long minuteInLongFormatWithDecimals = System.Convert.ToInt64(minuteInDouble);

            if (minuteInLongFormatWithDecimals >= 60)
            {
                returnString = ((minuteInLongFormatWithDecimals / 60).ToString()).PadLeft(2, '0') + ":" + ((minuteInLongFormatWithDecimals - ((minuteInLongFormatWithDecimals / 60)) * 60).ToString()).PadLeft(2, '0');
            }
            else if (minuteInLongFormatWithDecimals < 10)
            {
                returnString = "00:0" + minuteInLongFormatWithDecimals.ToString();
            }
            else
            {
                returnString = "00:" + minuteInLongFormatWithDecimals.ToString();
            }

            return returnString;
        }


        public void UpdateAttendanceLogs(string AttendanceDate, string EmployeeId, string DetailedStatus, string Status, string DetailedStatusCode, string StatusCode, string Absent)
        {

            // The month is not zero-padded, so a March date yields "AttendanceLogs_3_" followed by
            // the four-digit year.
            string AttendanceLogsMonthYearTable = "AttendanceLogs_" + System.Convert.ToDateTime(AttendanceDate).Month.ToString() + "_" + System.Convert.ToDateTime(AttendanceDate).Year.ToString();

            if (App_MasterSettings_IsSingleAttTable)
            {
                AttendanceLogsMonthYearTable = "AttendanceLogs";
            }

            long parsedEmployeeId;
            // A non-numeric id becomes the literal NULL. Comparing EmployeeId=NULL matches no
            // rows, so the update changes nothing.
            string safeEmployeeId = long.TryParse(EmployeeId, out parsedEmployeeId) ? parsedEmployeeId.ToString() : "NULL";

            // The #...# delimiters form an Access-style date literal. The invariant culture keeps
            // the date text independent of the server's regional settings.
            string attendanceDateLiteral = System.Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            string sqlQuery = "Update " + AttendanceLogsMonthYearTable + " Set DetailedStatus='" + EscapeSqlValue(DetailedStatus) + "',Status='" + EscapeSqlValue(Status) + "',DetailedStatusCode='" + EscapeSqlValue(DetailedStatusCode) + "',StatusCode='" + EscapeSqlValue(StatusCode) + "',Absent='" + EscapeSqlValue(Absent) + "'  where AttendanceDate=#" + attendanceDateLiteral + "# and EmployeeId=" + safeEmployeeId + "";

            try
            {
                eTime_ExecuteNonQuery(sqlQuery, "");
            }
            catch (Exception ex)
            {
                // The failure is not rethrown. The table name, the query and the exception are
                // handed to CheckExistenceOfTable instead.
                CheckExistenceOfTable(AttendanceLogsMonthYearTable, sqlQuery, ex);
            }

        }

    }
}

/*
 * Records out-of-office entries for employees and keeps the device punch table in step with them.
 * AssignEmployeeSpecialEntry is the single save path. It refuses locked attendance ranges and
 * replaces any entry that shares the dates and either the begin or the end time. For approved
 * entries it writes an in and an out punch under device 2 for each day of the range.
 * ImportEmployeeOutDoorEntries parses a CSV file into one Hashtable per row, feeds each through
 * that save path and counts the rows that return an empty result. DeleteEmployeeSpecialEntry
 * undoes the punches day by day before removing the row, and the remaining methods read single
 * entries or lists of entries still in the Applied status.
 */
using eTimeMate;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Collections;
using System.Security.Cryptography;

namespace ralroNor.Data_Access_Layler
{
  /// <summary>
  /// Data access for out-of-office entries. Every SQL string is built by concatenation, so text
  /// values go through EscapeSqlValue, dates through SqlDateTime and ids through numeric conversion
  /// before they are embedded.
  /// </summary>
  public class EmployeeSpecialEntryDAL : DatabaseGlobal
    {
        /// <summary>
        /// Shared by every method of this instance for the audit lines written after each save,
        /// import row and delete.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();

        /// <summary>
        /// Normalises a comma-separated id list before it is placed inside an SQL IN clause: each
        /// piece is trimmed, parsed as a long and printed back, so " 12, 7" becomes "12,7". Null or
        /// blank input is returned as it is, and any piece that is not a whole number, including an
        /// empty one, makes long.Parse throw a FormatException.
        /// </summary>
        private static string SqlIdList(string ids)
        {
            if (string.IsNullOrWhiteSpace(ids))
            {
                return ids;
            }
            return string.Join(",", ids.Split(',').Select(id => long.Parse(id.Trim()).ToString()));
        }

        /// <summary>
        /// Returns an empty string on success and the lock message when the range is locked. The
        /// Hashtable must carry EmployeeId, SpecialEntryDate, ToDate, BeginTime, EndTime and
        /// IsApproved, plus Duration and Remarks for the device-log step, and the whole table is
        /// handed to generateInsertCommand for the insert.
        /// </summary>
        public string AssignEmployeeSpecialEntry(System.Collections.Hashtable objHashtable, string FilterExpression)
        {
            AttMonthDAL objAttMonthDAO = new AttMonthDAL();
            // The lock check comes first, so a locked range returns before any row or punch is
            // touched.
            if (objAttMonthDAO.IsAttendanceLocked(objHashtable["SpecialEntryDate"].ToString(), objHashtable["ToDate"].ToString()))
            {
                return "Attendance has been locked for the given date range.";
            }

            AttendanceLogDAL objAttLog = new AttendanceLogDAL();
            // Runs after the lock check, so a locked range is left untouched.
            objAttLog.UpdateAttendanceEntryDateRange(objHashtable["EmployeeId"].ToString(), objHashtable["SpecialEntryDate"].ToString(), objHashtable["ToDate"].ToString());


            string strCommand = "";
            // Both IN values are given so a stored time with or without seconds matches: a
            // BeginTime of "09:30" matches both "09:30" and "09:30:00". This removes an earlier
            // entry for the same employee and exact date range starting at that time, so a
            // repeated save replaces the entry instead of duplicating it.
            strCommand = "Delete from EmployeeSpecialEntries where SpecialEntryDate=#" + SqlDateTime(objHashtable["SpecialEntryDate"]) + "# and ToDate=#" + SqlDateTime(objHashtable["ToDate"]) + "# and BeginTime in ('" + EscapeSqlValue(objHashtable["BeginTime"].ToString()) + "','" + EscapeSqlValue(objHashtable["BeginTime"].ToString()) + ":00') and EmployeeId=" + Convert.ToInt64(objHashtable["EmployeeId"].ToString());
            eTime_ExecuteNonQuery(strCommand);

            // The second delete catches an entry with the same dates that ends at the same time
            // even when its begin time differs.
            strCommand = "Delete from EmployeeSpecialEntries where SpecialEntryDate=#" + SqlDateTime(objHashtable["SpecialEntryDate"]) + "# and ToDate=#" + SqlDateTime(objHashtable["ToDate"]) + "# and EndTime in ('" + EscapeSqlValue(objHashtable["EndTime"].ToString()) + "','" + EscapeSqlValue(objHashtable["EndTime"].ToString()) + ":00') and EmployeeId=" + Convert.ToInt64(objHashtable["EmployeeId"].ToString());
            eTime_ExecuteNonQuery(strCommand);

            // Runs only after both deletes, so the new row is never removed by them.
            strCommand = generateInsertCommand("EmployeeSpecialEntries", objHashtable);
            eTime_ExecuteNonQuery(strCommand);

            // The log line calls ToString on IsApproved and the other keys, so each of them must
            // be present in the Hashtable.
            objLoggingManagement.InserLog("Added New  EmployeeSpecialEntries for  -" + objHashtable["EmployeeId"].ToString() + " and From Date-" + objHashtable["SpecialEntryDate"].ToString() + " and ToDate-" + objHashtable["ToDate"].ToString() + " and IsApproved-" + objHashtable["IsApproved"].ToString(), objHashtable["EmployeeId"].ToString(), "0");

            //insert device log
            if (objHashtable["EmployeeId"].ToString()!="0")
            {
                // The employee's device code links DeviceLogs rows to this employee; it is escaped
                // once here because it is embedded in every delete and insert below.
                string strCommand1 = "SELECT EmployeeCodeInDevice from Employees where EmployeeId=" + Convert.ToInt64(objHashtable["EmployeeId"].ToString());
                string CodeInDevice = EscapeSqlValue(eTime_ExecuteScalarStr(strCommand1));
                // A missing OutDoorType is treated as Official; the default is written back into
                // the Hashtable after the insert has already run, so here it only steers the check
                // below.
                if (objHashtable["OutDoorType"] == null)
                {
                    objHashtable["OutDoorType"] = "Official";
                }
                // Out of Station entries skip the device step entirely, so they leave existing
                // punches in place and create none.
                if (objHashtable["OutDoorType"].ToString() != "Out of Station")
                {
                    DateTime fromDate = Convert.ToDateTime(objHashtable["SpecialEntryDate"]);
                    DateTime toDate = Convert.ToDateTime(objHashtable["ToDate"]);

                    // Walks each calendar day from the start date to the end date inclusive, so
                    // equal dates give one pass; the same BeginTime and EndTime are applied to
                    // every day.
                    for (var date = fromDate; date <= toDate; date = date.AddDays(1)) //chk all dates
                    {
                        //delete past logs
                        string begintime = date.ToString("yyyy-MM-dd") + " " + objHashtable["BeginTime"].ToString();
                        string endtime = date.ToString("yyyy-MM-dd") + " " + objHashtable["EndTime"].ToString();
                        // An end earlier than the begin means the span crosses midnight: for a
                        // 22:00 begin and 06:00 end on day D, the end becomes 06:00 on day D+1, so
                        // the out punch lands after the in punch.
                        if (Convert.ToDateTime(begintime) > Convert.ToDateTime(endtime))
                        {
                            DateTime nextDay = Convert.ToDateTime(endtime);
                            nextDay = nextDay.AddDays(1);
                            endtime = nextDay.ToString("yyyy-MM-dd HH:mm");
                        }
                        begintime = SqlDateTime(begintime);
                        endtime = SqlDateTime(endtime);
                        // Clears any device-2 punch at exactly the begin or end timestamp for this
                        // device code, so a resave, or a change to unapproved, does not leave the
                        // old punches behind.
                        strCommand1 = "Delete from DeviceLogs where LogDate = #" + begintime + "#  and  UserId='" + CodeInDevice + "' and DeviceId=2";
                        eTime_ExecuteNonQuery(strCommand1);


                        strCommand1 = "Delete from DeviceLogs where LogDate = #" + endtime + "#  and  UserId='" + CodeInDevice + "' and DeviceId=2";
                        eTime_ExecuteNonQuery(strCommand1);

                        // IsApproved is compared as text, so both the integer 1 written by the
                        // import and the string "1" qualify; any other value only clears punches.
                        if (objHashtable["IsApproved"].ToString() == "1")
                        {
                            string strInsertDeviceLogs = string.Empty;

                            // Writes an in punch at the begin time and, below, an out punch at the
                            // end time, both stamped with today's date as DownloadDate and
                            // carrying the entry's Duration and Remarks.
                            strInsertDeviceLogs = "insert into DeviceLogs(DownloadDate,DeviceId,UserId,LogDate,AttDirection,Direction,Duration,Remarks) "
                            + " values(#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,'2','" + CodeInDevice + "',#" + begintime + "#,'in','in','" + EscapeSqlValue(objHashtable["Duration"].ToString()) + "','" + EscapeSqlValue(objHashtable["Remarks"].ToString()) + "')";
                            eTime_ExecuteNonQuery(strInsertDeviceLogs);

                            strInsertDeviceLogs = "insert into DeviceLogs(DownloadDate,DeviceId,UserId,LogDate,AttDirection,Direction,Duration,Remarks) "
                            + " values(#" + DateTime.Now.ToString("yyyy-MM-dd") + "#,'2','" + CodeInDevice + "',#" + endtime + "#,'out','out','" + EscapeSqlValue(objHashtable["Duration"].ToString()) + "','" + EscapeSqlValue(objHashtable["Remarks"].ToString()) + "')";


                            eTime_ExecuteNonQuery(strInsertDeviceLogs);
                        }

                    }
                }
            }
            // An empty string is the success value that callers test for.
            return "";
        }
        /// <summary>
        /// Imports a comma-separated file of out-door entries and returns a summary text with the
        /// success count, followed by per-row errors when any occurred. Format checks on the date
        /// and time columns run over the whole file first, and if either returns a message, that
        /// message is returned and no row is saved.
        /// </summary>
        public string ImportEmployeeOutDoorEntries(string path)
        {
            // Splitting on '\n' leaves a '\r' on each line of a CRLF file. The last column,
            // ApplicableSession, has that '\r' trimmed.
            string[] contents = File.ReadAllText(path).Split('\n');
            var clonedInfo = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            clonedInfo.DateTimeFormat.ShortDatePattern = "";
            StringBuilder stringBuilder = new StringBuilder();
            int SuccessCount = 0;
            // Columns 1 and 2 are checked as dates here and columns 3 and 4 as times further down;
            // the helpers' CRLF line breaks are turned into </br> so the message can be shown as
            // HTML.
            string strValidDate = CommonFunction.IsValidateDesiredDateFormatYYYYMMDD(contents, new int[] { 1, 2 });
            strValidDate = strValidDate.Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(strValidDate))
            {
                return strValidDate;
            }

            string strValidtime = CommonFunction.IsValidTimeFormatHH_DOT_MM_DOT_SS(contents, new int[] { 3, 4 });
            strValidtime = strValidtime.Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(strValidtime))
            {
                return strValidtime;
            }
             
            foreach (string str in contents)
            {
                // The header is recognised by containing "EmployeeCode," and blank lines are
                // skipped. Every other line must have at least ten comma-separated fields, or
                // indexing values throws.
                if (!str.Contains("EmployeeCode,") && str.Trim()!="")
                {
                    string[] values = str.Split(',');
                    string strFilterExpression = string.Empty;
                    Hashtable htContents = new Hashtable();
                    EmployeeDAL objDALEmp = new EmployeeDAL();
                    EmployeeSpecialEntryDAL objDALAttRule = new EmployeeSpecialEntryDAL();
                    // Every imported entry gets the fixed Duration "5", which
                    // AssignEmployeeSpecialEntry copies into any punches it writes.
                    string Duration = "5";
                    // An empty id means no employee has this code, so the row is reported and
                    // skipped.
                    string EmployeeId = objDALEmp.GetEmployeeIdByEmployeeCode(values[0].Trim());
                    if (EmployeeId == "")
                    {
                        stringBuilder.AppendLine("Employee " + Convert.ToString(values[0]) + " is not exists");
                    }
                    else
                    {
                        // The count goes up only after the save returns no lock message.
                        htContents.Add("EmployeeId", EmployeeId);
                        htContents.Add("SpecialEntryDate", Convert.ToDateTime(values[1]).ToString("yyyy-MM-dd"));
                        htContents.Add("ToDate", Convert.ToDateTime(values[2]).ToString("yyyy-MM-dd"));
                        // Times in the file use dots, which become colons here, so "09.30.00" is
                        // stored as "09:30:00".
                        htContents.Add("BeginTime", values[3].Replace(".", ":"));
                        htContents.Add("EndTime", values[4].Replace(".", ":"));
                        htContents.Add("Duration", Duration);
                        // Column 5 must parse as a boolean ("True" or "False", in any case) and is
                        // stored as 1 or 0. The same value picks an ODApplicationStatus of
                        // Approved or Applied below, so only unapproved rows appear in the Applied
                        // lists.
                        htContents.Add("IsApproved", Convert.ToInt32(Convert.ToBoolean(values[5])));
                        htContents.Add("ApprovedBy", values[6]);
                        htContents.Add("Remarks", values[7]);
                        htContents.Add("LastModifiedBy", values[8]);
                        htContents.Add("ApplicableSession", values[9].TrimEnd('\r'));
                        htContents.Add("OutDoorType", "Official");
                        if (Convert.ToBoolean(values[5]))
                        {
                            htContents.Add("ODApplicationStatus", "Approved");
                        }
                        else
                        {
                            htContents.Add("ODApplicationStatus", "Applied");
                        }

                        objLoggingManagement.InserLog("ImportEmployeeOutDoorEntries From Date-" + Convert.ToDateTime(values[1]).ToString("yyyy-MM-dd") + " and ToDate-" + Convert.ToDateTime(values[2]).ToString("yyyy-MM-dd") + " and IsApproved-" + Convert.ToInt32(Convert.ToBoolean(values[5])).ToString(), EmployeeId, "0");
                        // Each row goes through the full save path, so its own lock check,
                        // replacement deletes and punch writes apply; a lock message is collected
                        // under the employee code.
                        string strSaveResult = objDALAttRule.AssignEmployeeSpecialEntry(htContents, strFilterExpression);
                        if (strSaveResult == "")
                        {
                            SuccessCount = SuccessCount + 1;
                        }
                        else
                        {
                            stringBuilder.AppendLine("Employee " + Convert.ToString(values[0]) + ": " + strSaveResult);
                        }
                    }
                }
            }
            // The success count is reported in both branches; the error block is added only when
            // at least one row failed.
            if (stringBuilder.ToString().Trim() != "")
            {
                return "Total " + SuccessCount + " OutDoor Entries Imported Successfully and below error occured for the remaining OutDoor" + Environment.NewLine + Environment.NewLine + stringBuilder.ToString().Trim();
            }
            else
            {
                return "Total " + SuccessCount + " OutDoor Entries Imported Successfully.";
            }
        }
        /// <summary>
        /// Removes the device-2 punches for each day of the entry from both the live DeviceLogs
        /// table and the monthly archive, clears the monthly remarks, and then deletes the entry
        /// row. As in the save path, an end time earlier than the begin time is moved to the next day.
        /// </summary>
        public string DeleteEmployeeSpecialEntry(long SpecialEntryId, string SpecialEntryDate, string ToDate, string BeginTime, string EndTime, string EmployeeCodeInDevice, string EmployeeId)
        {
            string strCommand = "";

            // The dates are parsed before the lock check, so an unparseable date throws instead of
            // returning the lock message.
            DateTime FromDate = Convert.ToDateTime(SpecialEntryDate);
            DateTime ToDateValue = Convert.ToDateTime(ToDate);
            AttMonthDAL objAttMonthDAO = new AttMonthDAL();
            if (objAttMonthDAO.IsAttendanceLocked(SpecialEntryDate, ToDate))
            {
                return "Attendance has been locked for the given date range.";
            }
            AttendanceLogDAL objAttLog = new AttendanceLogDAL();
            // As in the save path, this update runs after the lock check.
            objAttLog.UpdateAttendanceEntryDateRangeByEmployeeCodeInDevice(EmployeeCodeInDevice, SpecialEntryDate, ToDate);
            // Escaped once and reused in all four deletes of each day.
            string CodeInDeviceSql = EscapeSqlValue(EmployeeCodeInDevice);
            while (FromDate <= ToDateValue)
            {
                string BeginLogDate = SqlDateTime(FromDate.ToString("yyyy-MM-dd") + " " + BeginTime);
                string EndLogDate = SqlDateTime(FromDate.ToString("yyyy-MM-dd") + " " + EndTime);
                if (Convert.ToDateTime(BeginLogDate) > Convert.ToDateTime(EndLogDate))
                {
                    EndLogDate = SqlDateTime(Convert.ToDateTime(EndLogDate).AddDays(1));
                }

                strCommand = "Delete from DeviceLogs where LogDate = #" + BeginLogDate + "#  and  UserId='" + CodeInDeviceSql + "' and DeviceId=2";
                eTime_ExecuteNonQuery(strCommand);


                strCommand = "Delete from DeviceLogs where LogDate = #" + EndLogDate + "#  and  UserId='" + CodeInDeviceSql + "' and DeviceId=2";
                eTime_ExecuteNonQuery(strCommand);

                 // The archive table is named from the month and four-digit year of the day
                 // without padding, so a day in the third month goes to DeviceLogs_3_ followed by
                 // the year. A range that crosses a month boundary therefore touches two tables.
                 string TableName = "DeviceLogs_" + FromDate.ToString("M_yyyy");

                 strCommand = "Delete from " + TableName + " where LogDate = #" + BeginLogDate + "#  and  UserId='" + CodeInDeviceSql + "' and DeviceId=2";
                // These deletes use the try-catch variant, so a missing monthly table does not
                // stop the loop.
                eTime_ExecuteNonQueryWithTryCatch(strCommand);


                strCommand = "Delete from " + TableName + " where LogDate = #" + EndLogDate + "#  and  UserId='" + CodeInDeviceSql + "' and DeviceId=2";
                eTime_ExecuteNonQueryWithTryCatch(strCommand);
                // Runs once per day, so a range within one month resets the same monthly table
                // several times.
                UpdateRemarksAttLogs(FromDate, EmployeeId);
                FromDate = FromDate.AddDays(1);
            }
            // The entry row is removed only after every day's punches are cleared.
            strCommand = "Delete from EmployeeSpecialEntries where EmployeeSpecialEntryId=" + SpecialEntryId.ToString();
            eTime_ExecuteNonQuery(strCommand);

            objLoggingManagement.InserLog(" EmployeeSpecialEntries Deleted SpecialEntryDate-" + SpecialEntryDate + " and ToDate-" + ToDate, "0", EmployeeCodeInDevice);
            return "";
        }
        /// <summary>
        /// Resets Remarks to a single space on every row of the employee in the monthly
        /// attendancelogs table for the given date's month, not just on the one day. A non-numeric
        /// EmployeeId returns without running anything, and errors from a missing monthly table are
        /// absorbed by the try-catch execution.
        /// </summary>
        void UpdateRemarksAttLogs(DateTime AttendanceDate, string EmployeeId)
        {
            long employeeIdValue;
            if (!long.TryParse(EmployeeId, out employeeIdValue))
            {
                return;
            }
            string strAttLogMonthlyTable = "attendancelogs_" + AttendanceDate.ToString("M_yyyy");
            string command = "Update " + strAttLogMonthlyTable + " set Remarks=' ' where EmployeeId=" + employeeIdValue;
            eTime_ExecuteNonQueryWithTryCatch(command);
        }
        /// <summary>
        /// Loads one entry joined with its employee's name and codes; because of the inner join, an
        /// entry without a matching employee row yields no row from the query.
        /// </summary>
        public EmployeeSpecialEntry GetEmployeeSpecialEntryDetails(long EmployeeSpecialEntryId)
        {
            EmployeeSpecialEntry employeeSpecialEntry = new EmployeeSpecialEntry();
            string strCommand = "SELECT EmployeeSpecialEntryId,EmployeeSpecialEntries.EmployeeId, Duration, SpecialEntryDate,ToDate,ManagerRemarks, BeginTime, EndTime,OutDoorType,ApplicableSession, IsApproved, ApprovedBy, EmployeeSpecialEntries.LastModifiedBy,EmployeeSpecialEntries.Remarks, EmployeeName, EmployeeCode,EmployeeCodeInDevice FROM EmployeeSpecialEntries INNER JOIN Employees ON EmployeeSpecialEntries.EmployeeId = Employees.EmployeeId where EmployeeSpecialEntryId=" + EmployeeSpecialEntryId.ToString();
            DataTable dtblEmpSpecialEntry = eTime_ReturnDataTable(strCommand);
            if (dtblEmpSpecialEntry.Rows.Count > 0)
            {
                employeeSpecialEntry.EmployeeId = Convert.ToInt32(dtblEmpSpecialEntry.Rows[0]["EmployeeId"].ToString());
            }
            employeeSpecialEntry.Duration = Convert.ToInt32(dtblEmpSpecialEntry.Rows[0]["Duration"].ToString());
            employeeSpecialEntry.IsApproved = Convert.ToInt32(dtblEmpSpecialEntry.Rows[0]["IsApproved"]);
            employeeSpecialEntry.SpecialEntryDate = dtblEmpSpecialEntry.Rows[0]["SpecialEntryDate"].ToString();
            employeeSpecialEntry.ToDate = dtblEmpSpecialEntry.Rows[0]["ToDate"].ToString();
            employeeSpecialEntry.BeginTime = dtblEmpSpecialEntry.Rows[0]["BeginTime"].ToString();
            employeeSpecialEntry.EndTime = dtblEmpSpecialEntry.Rows[0]["EndTime"].ToString();
            employeeSpecialEntry.ApprovedBy = dtblEmpSpecialEntry.Rows[0]["ApprovedBy"].ToString();
            employeeSpecialEntry.Remarks = dtblEmpSpecialEntry.Rows[0]["Remarks"].ToString();
            employeeSpecialEntry.LastModifiedBy = dtblEmpSpecialEntry.Rows[0]["LastModifiedBy"].ToString();
            employeeSpecialEntry.EmployeeCode = dtblEmpSpecialEntry.Rows[0]["EmployeeCode"].ToString();
            employeeSpecialEntry.EmployeeCodeInDevice = dtblEmpSpecialEntry.Rows[0]["EmployeeCodeInDevice"].ToString();
            employeeSpecialEntry.EmployeeName = dtblEmpSpecialEntry.Rows[0]["EmployeeName"].ToString();
            // Null columns get defaults: ApplicableSession becomes "All", OutDoorType becomes
            // "Official" and ManagerRemarks becomes empty.
            employeeSpecialEntry.ApplicableSession = dtblEmpSpecialEntry.Rows[0]["ApplicableSession"] == DBNull.Value ? "All" : dtblEmpSpecialEntry.Rows[0]["ApplicableSession"].ToString();
            employeeSpecialEntry.ApplicableSession = dtblEmpSpecialEntry.Rows[0]["ApplicableSession"] == DBNull.Value ? "All" : dtblEmpSpecialEntry.Rows[0]["ApplicableSession"].ToString();
            employeeSpecialEntry.OutDoorType = dtblEmpSpecialEntry.Rows[0]["OutDoorType"] == DBNull.Value ? "Official" : dtblEmpSpecialEntry.Rows[0]["OutDoorType"].ToString();
            employeeSpecialEntry.ManagerRemarks = dtblEmpSpecialEntry.Rows[0]["ManagerRemarks"] == DBNull.Value?"": dtblEmpSpecialEntry.Rows[0]["ManagerRemarks"].ToString();
            dtblEmpSpecialEntry.Dispose();
            return employeeSpecialEntry;
        }
        /// <summary>
        /// Returns the entry's Remarks. Every exception is caught, so it returns an empty string
        /// when the id does not convert or when the query or its conversion throws.
        /// </summary>
        public string getEmployeeRemarksByEmployeeSpecialEntryId(string EmployeeSpecialEntryId)
        {
            string strRemarks = "";
            try
            {
                string strCommand = "SELECT Remarks FROM EmployeeSpecialEntries where EmployeeSpecialEntryId=" + Convert.ToInt64(EmployeeSpecialEntryId);
                strRemarks = eTime_ExecuteScalar(strCommand).ToString();
            }
            catch (Exception)
            {

            }
            return strRemarks;
        }

        /// <summary>
        /// Lists entries whose ODApplicationStatus is Applied for the given employee ids, filled
        /// under the optional AccountName.
        /// </summary>
        public DataTable GetEmployeeAppliedODEntry(string EmployeeIds, string AccountName = "")
        {
            // A trailing comma would leave an empty piece that SqlIdList cannot parse, so a 0 is
            // appended: "3,5," becomes "3,5,0".
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                EmployeeIds = EmployeeIds + "0";
            }
            DataTable empODCount = new DataTable();
            string strCommand = "Select EmployeeSpecialEntries.*,EmployeeCode,EmployeeName from EmployeeSpecialEntries INNER JOIN Employees ON EmployeeSpecialEntries.EmployeeId = Employees.EmployeeId where Employees.EmployeeId in (" + SqlIdList(EmployeeIds) + ") and ODApplicationStatus='Applied'";
            eTime_FillDataTable(strCommand, "", empODCount, AccountName);
            return empODCount;
        }
        /// <summary>
        /// Works like the method above, but only for entries whose start date lies between FromDate
        /// and ToDate, newest first.
        /// </summary>
        public DataTable GetEmployeeAppliedODEntryBwFromDate(string EmployeeIds, string FromDate, string ToDate, string AccountName = "")
        {
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                EmployeeIds = EmployeeIds + "0";
            }
            DataTable empODCount = new DataTable();
            string strCommand = "Select EmployeeSpecialEntries.*,EmployeeCode,EmployeeName from EmployeeSpecialEntries INNER JOIN Employees ON EmployeeSpecialEntries.EmployeeId = Employees.EmployeeId where Employees.EmployeeId in (" + SqlIdList(EmployeeIds) + ") and ODApplicationStatus='Applied' and SpecialEntryDate between #" + SqlDateTime(FromDate) + "# and #" + SqlDateTime(ToDate) + "# order by SpecialEntryDate desc";
            // With no ids the employee filter is dropped, so Applied entries for all employees in
            // the date range are returned.
            if (string.IsNullOrWhiteSpace(EmployeeIds))
            {
                strCommand = "Select EmployeeSpecialEntries.*,EmployeeCode,EmployeeName from EmployeeSpecialEntries INNER JOIN Employees ON EmployeeSpecialEntries.EmployeeId = Employees.EmployeeId where  ODApplicationStatus='Applied' and SpecialEntryDate between #" + SqlDateTime(FromDate) + "# and #" + SqlDateTime(ToDate) + "# order by SpecialEntryDate desc";
            }
            eTime_FillDataTable(strCommand, "", empODCount, AccountName);
            return empODCount;
        }
    }
}

/*
 * Sends attendance SMS alerts for one day and records what happened. Each of the three per-day
 * routines loads that day's device logs and the working employees, and decides which punches, or
 * which missing punches, need a message. It calls SendSMS for each of them and collects the
 * returned text, gateway response and success value in an in-memory table. It then stores the run
 * time and bulk-inserts the collected rows. SendSMS fills the matching template, calls the gateway
 * URL once per comma-separated number, judges the response and marks the device log or no-punch
 * record, and the callers' SMSFlag checks read these marks. The routines share the class-level
 * log, the exclude-day lists and strCurrentAccountPath.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using log4net;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.ServiceProcess;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Sends at most one "LastOut" message per employee for FromDate, built from the latest
        /// punch of that day, and only if that punch is not yet flagged as sent. objMasterDetail
        /// and SendSMSForLastOutLastRun are taken but not read here.
        /// </summary>
        private void SendSMSAsPerDateForLastOut(DateTime FromDate, SMSSettings objSMSSettings, MasterDetail objMasterDetail, DateTime SendSMSForLastOutLastRun)
        {
            // The exclude list is matched as "yyyy-MM-dd" text, so the date must be in exactly
            // that form. An excluded day returns before any query, and the last-run setting is not
            // updated.
            if (LastOutExludeDays.Contains(FromDate.ToString("yyyy-MM-dd")))
            {
                return;
            }

            EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
            DataTable objDataGridRecords = new DataTable();
            DataGridDAL objDataGridDAL = new ralroNor.Data_Access_Layler.DataGridDAL();
            // The window runs from 00:00 to 23:59 of FromDate, and the same date is also passed as
            // both the from and the to argument of the query below.
            string Devicelogs_filterExpression = "LogDate>=#" + FromDate.ToString("yyyy-MM-dd") + " 00:00# and LogDate<=#" + FromDate.ToString("yyyy-MM-dd") + " 23:59#";
            string EmployeesFilterExpression = "Employees.RecordStatus=1 and Status='Working'";

            log.Info("{" + DateTime.Now.ToString() + "}Devicelogs_filterExpression - ." + Devicelogs_filterExpression);
            log.Info("{" + DateTime.Now.ToString() + "}EmployeesFilterExpression- ." + EmployeesFilterExpression);

            DataTable dtDeviceLogs = objDataGridDAL.getDataGridRecords("DeviceLog", Devicelogs_filterExpression, FromDate.ToString("yyyy-MM-dd"), FromDate.ToString("yyyy-MM-dd"), "");

            DataTable dtEmployee = objDataGridDAL.getDataGridRecords("Employee", EmployeesFilterExpression, "", "", "");

            log.Info("{" + DateTime.Now.ToString() + "}LastOut   Total EmployeeCount - ." + dtEmployee.Rows.Count.ToString());
            log.Info("{" + DateTime.Now.ToString() + "}LastOut   Total DeviceLogsCount - ." + dtDeviceLogs.Rows.Count.ToString());

            // These columns must stay in this order, because the Rows.Add calls below pass their
            // values by position: time added, code, message text, gateway response, success, punch
            // time and mobile number.
            DataTable objSMSLogsDataTable = new DataTable();
            objSMSLogsDataTable.Columns.Add("DownloadDate", typeof(DateTime));
            objSMSLogsDataTable.Columns.Add("EmployeeCode", typeof(string));
            objSMSLogsDataTable.Columns.Add("MessageText", typeof(string));
            objSMSLogsDataTable.Columns.Add("Status", typeof(string));
            objSMSLogsDataTable.Columns.Add("IsSuccess", typeof(int));
            objSMSLogsDataTable.Columns.Add("LogDate", typeof(string));
            objSMSLogsDataTable.Columns.Add("SMSLogMobileNumber", typeof(string));
            // Maps each column of the table above to a destination column of the same name for
            // BulkInsertMessageLogs. A column added above needs a matching entry here.
            System.Collections.Hashtable hashTableColumnMappings = new System.Collections.Hashtable();
            hashTableColumnMappings.Add("DownloadDate", "DownloadDate");
            hashTableColumnMappings.Add("EmployeeCode", "EmployeeCode");
            hashTableColumnMappings.Add("MessageText", "MessageText");
            hashTableColumnMappings.Add("Status", "Status");
            hashTableColumnMappings.Add("IsSuccess", "IsSuccess");
            hashTableColumnMappings.Add("LogDate", "LogDate");
            hashTableColumnMappings.Add("SMSLogMobileNumber", "SMSLogMobileNumber");

            foreach (DataRow item in dtEmployee.Rows)
            {
                // Sorting by LogDate descending puts the latest punch first. For punches at 09:00,
                // 13:00 and 18:05, firstRow is the 18:05 row. firstRow is null when the employee
                // has no logs, so the Length check must come before it is used.
                var selecteddtDeviceLogs = dtDeviceLogs.Select("EmployeeCode='" + item["EmployeeCode"].ToString() + "'", "LogDate desc");
                var firstRow = selecteddtDeviceLogs.FirstOrDefault();
                if (selecteddtDeviceLogs.Length > 0)
                {
                    // The punch is sent only when its flag is blank or converts to false. A later
                    // punch that arrives after an alert is a new, unflagged latest row, so a later
                    // run alerts again for it.
                    if ((firstRow["SMSFlag"].ToString() == "" || firstRow["SMSFlag"] == null || !Convert.ToBoolean(firstRow["SMSFlag"])))
                    {
                        log.Info("{" + DateTime.Now.ToString() + "}LastOut   entered LogDate and  - AttDirection and SMSFlag" + firstRow["LogDate"].ToString() + "," + firstRow["AttDirection"].ToString() + "," + firstRow["SMSFlag"].ToString());
                        // selecteddtDeviceLogs[0] is the same row as firstRow. The contact number
                        // can hold several numbers separated by commas, and SendSMS handles each
                        // one.
                        var strSMSContent = SendSMS("LastOut", objSMSSettings, firstRow["DeviceLogId"].ToString(), item["ContactNo"].ToString(), item["EmployeeId"].ToString(), item["EmployeeCode"].ToString(), item["EmployeeCodeInDevice"].ToString(), item["EmployeeName"].ToString(), firstRow["LogDate"].ToString(), firstRow["AttDirection"].ToString(), selecteddtDeviceLogs[0]["DeviceSName"].ToString(), selecteddtDeviceLogs[0]["LocationCode"].ToString());
                        // Item2 is the gateway response or the exception message. It is blank when
                        // the number or the template was blank, and those cases add no log row.
                        if (!string.IsNullOrWhiteSpace(strSMSContent.Item2))
                        {                            
                            objSMSLogsDataTable.Rows.Add(DateTime.Now, item["EmployeeCode"].ToString(), strSMSContent.Item1, strSMSContent.Item2, strSMSContent.Item3, firstRow["LogDate"].ToString(), item["ContactNo"].ToString());
                        }
                    }
                }
            }

            // The run time is saved before the message logs are inserted and whether or not
            // anything was sent. It uses minute precision, for example "18:05" with its date.
            SaveLastRunSettings("SendSMSForLastOutLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

            // The bulk insert is skipped when nothing was collected, so an empty table never
            // reaches SettingsDAL.
            if (objSMSLogsDataTable.Rows.Count > 0)
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                objSettingsDAL.BulkInsertMessageLogs(objSMSLogsDataTable, hashTableColumnMappings, strCurrentAccountPath, "");
            }
        }

        /// <summary>
        /// Sends an "AllInOut" message for every unflagged punch of FromDate, oldest first. Before
        /// sending, it rewrites AttDirection for punches on alternate in/out devices.
        /// objMasterDetail and SendSMSForAllInOutLastRun are not read here.
        /// </summary>
        private void SendSMSAsPerDateForAllInOut(DateTime FromDate, SMSSettings objSMSSettings, MasterDetail objMasterDetail, DateTime SendSMSForAllInOutLastRun)
        {
            if (AllInOutExludeDays.Contains(FromDate.ToString("yyyy-MM-dd")))
            {
                return;
            }

            EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
            DataTable objDataGridRecords = new DataTable();
            DataGridDAL objDataGridDAL = new ralroNor.Data_Access_Layler.DataGridDAL();
            string Devicelogs_filterExpression = "LogDate>=#" + FromDate.ToString("yyyy-MM-dd") + " 00:00# and LogDate<=#" + FromDate.ToString("yyyy-MM-dd") + " 23:59#";
            string EmployeesFilterExpression = "Employees.RecordStatus=1 and Status='Working'";

            log.Info("{" + DateTime.Now.ToString() + "}Devicelogs_filterExpression - ." + Devicelogs_filterExpression);
            log.Info("{" + DateTime.Now.ToString() + "}EmployeesFilterExpression- ." + EmployeesFilterExpression);

            DataTable dtDeviceLogs = objDataGridDAL.getDataGridRecords("DeviceLog", Devicelogs_filterExpression, FromDate.ToString("yyyy-MM-dd"), FromDate.ToString("yyyy-MM-dd"), "");
            DataTable dtEmployee = objDataGridDAL.getDataGridRecords("Employee", EmployeesFilterExpression, "", "", "");
            // The device table is loaded with no filter, because the alternation pass below has to
            // check the direction setting of every device.
            DataTable dtDevice = objDataGridDAL.getDataGridRecords("Device", "", "", "", "");
            log.Info("{" + DateTime.Now.ToString() + "}Devicelogs Records Count - " + dtDeviceLogs.Rows.Count + " and Employees Records Count -" + dtEmployee.Rows.Count + " and Device Records Count - " + dtDevice.Rows.Count);

            // Walks each day from FromDate up to today for every employee and device. Only rows
            // already loaded into dtDeviceLogs can match, because the day filter is applied to
            // that in-memory table.
            for (DateTime startDate = FromDate.Date; startDate <= DateTime.Now.Date; startDate = startDate.AddDays(1))
            {
                foreach (DataRow thirdLevelRow in dtEmployee.Rows)
                {
                    string strEmployeeId = thirdLevelRow["EmployeeId"].ToString();
                    foreach (DataRow secondLevelRow in dtDevice.Rows)
                    {
                        string strDeviceId = secondLevelRow["DeviceId"].ToString();
                        // The C# literal holds a single backslash, so the stored direction must
                        // read exactly "Alternate In\Out Device". Devices with any other value
                        // keep the AttDirection they already have.
                        if (secondLevelRow["DeviceDirection"].ToString() == "Alternate In\\Out Device")
                        {
                            // Selects this employee's punches on this device for the current day.
                            // With no sort argument, the rows come in the order Select returns
                            // them, and that order decides which punch counts as in or out.
                            DataRow[] firstLevelRows = dtDeviceLogs.Select("DeviceId=" + strDeviceId + " and EmployeeId=" + strEmployeeId + " and LogDate>='" + startDate.ToString("yyyy-MM-dd") + " 00:00:00' and LogDate<='" + startDate.ToString("yyyy-MM-dd") + " 23:59:59'");
                            int count = 0;
                            // count is the 1-based position of the punch within this device,
                            // employee and day. For three punches the directions become in, out
                            // and in.
                            foreach (var secondlevelRowItem in firstLevelRows)
                            {
                                count = count + 1;
                                string strDeviceLogId = secondlevelRowItem["DeviceLogId"].ToString();
                                // Looks the row up again by DeviceLogId in the same table, which
                                // yields the row just selected. The change is made on the
                                // in-memory row that the send loop below reads.
                                var commonDeviceLog = dtDeviceLogs.Select("DeviceLogId=" + strDeviceLogId).FirstOrDefault();
                                if (commonDeviceLog != null)
                                {
                                    if (count % 2 == 0)
                                    {
                                        commonDeviceLog["AttDirection"] = "out";
                                    }
                                    else
                                    {
                                        commonDeviceLog["AttDirection"] = "in";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Same layout and mapping as in the LastOut routine, and the Rows.Add calls below
            // depend on the same column order.
            DataTable objSMSLogsDataTable = new DataTable();
            objSMSLogsDataTable.Columns.Add("DownloadDate", typeof(DateTime));
            objSMSLogsDataTable.Columns.Add("EmployeeCode", typeof(string));
            objSMSLogsDataTable.Columns.Add("MessageText", typeof(string));
            objSMSLogsDataTable.Columns.Add("Status", typeof(string));
            objSMSLogsDataTable.Columns.Add("IsSuccess", typeof(int));
            objSMSLogsDataTable.Columns.Add("LogDate", typeof(string));
            objSMSLogsDataTable.Columns.Add("SMSLogMobileNumber", typeof(string));
            System.Collections.Hashtable hashTableColumnMappings = new System.Collections.Hashtable();
            hashTableColumnMappings.Add("DownloadDate", "DownloadDate");
            hashTableColumnMappings.Add("EmployeeCode", "EmployeeCode");
            hashTableColumnMappings.Add("MessageText", "MessageText");
            hashTableColumnMappings.Add("Status", "Status");
            hashTableColumnMappings.Add("IsSuccess", "IsSuccess");
            hashTableColumnMappings.Add("LogDate", "LogDate");
            hashTableColumnMappings.Add("SMSLogMobileNumber", "SMSLogMobileNumber");

            foreach (DataRow item in dtEmployee.Rows)
            {
                // Ascending order sends the messages in the order the punches happened, so an
                // 09:00 "in" goes out before a 13:00 "out".
                var selecteddtDeviceLogs = dtDeviceLogs.Select("EmployeeCode='" + item["EmployeeCode"].ToString() + "'", "LogDate asc");
                if (selecteddtDeviceLogs.Length > 0)
                {
                    foreach (DataRow firstLevelDataRow in selecteddtDeviceLogs)
                    {
                        // Each punch is judged on its own, so punches already flagged are skipped
                        // while newer ones on the same day are still sent.
                        if ((firstLevelDataRow["SMSFlag"].ToString() == "" || firstLevelDataRow["SMSFlag"] == null || !Convert.ToBoolean(firstLevelDataRow["SMSFlag"])))
                        {
                            // Here DeviceSName and LocationCode come from the punch row itself.
                            // AttDirection carries the in/out value set above for alternate
                            // devices.
                            var strSMSContent = SendSMS("AllInOut", objSMSSettings, firstLevelDataRow["DeviceLogId"].ToString(), item["ContactNo"].ToString(), item["EmployeeId"].ToString(), item["EmployeeCode"].ToString(), item["EmployeeCodeInDevice"].ToString(), item["EmployeeName"].ToString(), firstLevelDataRow["LogDate"].ToString(), firstLevelDataRow["AttDirection"].ToString(), firstLevelDataRow["DeviceSName"].ToString(), firstLevelDataRow["LocationCode"].ToString());
                            if (!string.IsNullOrWhiteSpace(strSMSContent.Item2))
                            {
                                objSMSLogsDataTable.Rows.Add(DateTime.Now, item["EmployeeCode"].ToString(), strSMSContent.Item1, strSMSContent.Item2, strSMSContent.Item3, firstLevelDataRow["LogDate"].ToString(), item["ContactNo"].ToString());
                            }
                        }
                    }
                }
            }

            // Saved before the bulk insert and whether or not any message was sent, like the other
            // routines.
            SaveLastRunSettings("SendSMSForAllInOutLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

            log.Info("{" + DateTime.Now.ToString() + "}objSMSLogsDataTable.Rows.Count - " + objSMSLogsDataTable.Rows.Count);
            if (objSMSLogsDataTable.Rows.Count > 0)
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                objSettingsDAL.BulkInsertMessageLogs(objSMSLogsDataTable, hashTableColumnMappings, strCurrentAccountPath, "");
            }
        }

        /// <summary>
        /// Sends a "NoPunches" message to each working employee with no punch on FromDate. A
        /// "EmployeeNoPunchSMSDetails" record of an earlier send stops a second message.
        /// objMasterDetail and SendSMSForNoPunchLastRun are not read here.
        /// </summary>
        private void SendSMSAsPerDateForNoPunch(DateTime FromDate, SMSSettings objSMSSettings, MasterDetail objMasterDetail, DateTime SendSMSForNoPunchLastRun)
        {
            if (NoPunchExludeDays.Contains(FromDate.ToString("yyyy-MM-dd")))
            {
                return;
            }

            EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
            DataTable objDataGridRecords = new DataTable();
            DataGridDAL objDataGridDAL = new ralroNor.Data_Access_Layler.DataGridDAL();
            string Devicelogs_filterExpression = "LogDate>=#" + FromDate.ToString("yyyy-MM-dd") + " 00:00# and LogDate<=#" + FromDate.ToString("yyyy-MM-dd") + " 23:59#";
            string EmployeesFilterExpression = "Employees.RecordStatus=1 and Status='Working'";

            log.Info("{" + DateTime.Now.ToString() + "}Devicelogs_filterExpression - ." + Devicelogs_filterExpression);
            log.Info("{" + DateTime.Now.ToString() + "}EmployeesFilterExpression- ." + EmployeesFilterExpression);

            DataTable dtDeviceLogs = objDataGridDAL.getDataGridRecords("DeviceLog", Devicelogs_filterExpression, FromDate.ToString("yyyy-MM-dd"), FromDate.ToString("yyyy-MM-dd"), "");
            // A date with no device logs for anyone sends no alerts, does not update the last-run
            // setting and writes no message logs.
            if (dtDeviceLogs.Rows.Count == 0)
            {
                log.Info("{" + DateTime.Now.ToString() + "}No Log Exists for Date- ." + FromDate.ToString("yyyy-MM-dd") + " So No SMS Trigger.");
                return;
            }

            DataTable dtEmployee = objDataGridDAL.getDataGridRecords("Employee", EmployeesFilterExpression, "", "", "");

            log.Info("{" + DateTime.Now.ToString() + "}Devicelogs Records Count - ." + dtDeviceLogs.Rows.Count.ToString());
            log.Info("{" + DateTime.Now.ToString() + "}Employees Records Count - ." + dtEmployee.Rows.Count.ToString());

            DataTable objSMSLogsDataTable = new DataTable();
            objSMSLogsDataTable.Columns.Add("DownloadDate", typeof(DateTime));
            objSMSLogsDataTable.Columns.Add("EmployeeCode", typeof(string));
            objSMSLogsDataTable.Columns.Add("MessageText", typeof(string));
            objSMSLogsDataTable.Columns.Add("Status", typeof(string));
            objSMSLogsDataTable.Columns.Add("IsSuccess", typeof(int));
            objSMSLogsDataTable.Columns.Add("LogDate", typeof(string));
            objSMSLogsDataTable.Columns.Add("SMSLogMobileNumber", typeof(string));
            System.Collections.Hashtable hashTableColumnMappings = new System.Collections.Hashtable();
            hashTableColumnMappings.Add("DownloadDate", "DownloadDate");
            hashTableColumnMappings.Add("EmployeeCode", "EmployeeCode");
            hashTableColumnMappings.Add("MessageText", "MessageText");
            hashTableColumnMappings.Add("Status", "Status");
            hashTableColumnMappings.Add("IsSuccess", "IsSuccess");
            hashTableColumnMappings.Add("LogDate", "LogDate");
            hashTableColumnMappings.Add("SMSLogMobileNumber", "SMSLogMobileNumber");

            foreach (DataRow item in dtEmployee.Rows)
            {
                // Only the row count of this result is used below, to decide whether the employee
                // punched at all.
                var selecteddtDeviceLogs = dtDeviceLogs.Select("EmployeeCode='" + item["EmployeeCode"].ToString() + "'", "LogDate asc");
                // Runs one query per employee, including employees who did punch, to fetch any
                // record of an earlier no-punch alert for this date.
                var NotifiedEmployeeDataTable = objDataGridDAL.getDataGridRecords("EmployeeNoPunchSMSDetails", "LogDate=#" + FromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + item["EmployeeId"].ToString(),"","","");
                if (selecteddtDeviceLogs.Length == 0)
                {
                    // A record exists, so a message is sent only if its flag is blank or false.
                    // Otherwise the employee was already notified and is skipped.
                    if (NotifiedEmployeeDataTable.Rows.Count > 0)
                    {
                        if (NotifiedEmployeeDataTable.Rows[0]["SMSFlag"].ToString() == "" || NotifiedEmployeeDataTable.Rows[0]["SMSFlag"] == null || !Convert.ToBoolean(NotifiedEmployeeDataTable.Rows[0]["SMSFlag"]))
                        {
                            // "0" stands in the DeviceLogId slot because no punch exists. The date
                            // string is passed as the log time, so the template's time
                            // placeholders are filled from midnight of that date.
                            var strSMSContent = SendSMS("NoPunches", objSMSSettings, "0", item["ContactNo"].ToString(), item["EmployeeId"].ToString(), item["EmployeeCode"].ToString(), item["EmployeeCodeInDevice"].ToString(), item["EmployeeName"].ToString(), FromDate.ToString("yyyy-MM-dd"), "", "", "");
                            if (!string.IsNullOrWhiteSpace(strSMSContent.Item2))
                            {
                                objSMSLogsDataTable.Rows.Add(DateTime.Now, item["EmployeeCode"].ToString(), strSMSContent.Item1, strSMSContent.Item2, strSMSContent.Item3, FromDate.ToString("yyyy-MM-dd"), item["ContactNo"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // No earlier record exists for this employee and date, so the message is
                        // sent. SendSMS then inserts the record that the check above reads on
                        // later runs.
                        var strSMSContent = SendSMS("NoPunches", objSMSSettings, "0", item["ContactNo"].ToString(), item["EmployeeId"].ToString(), item["EmployeeCode"].ToString(), item["EmployeeCodeInDevice"].ToString(), item["EmployeeName"].ToString(), FromDate.ToString("yyyy-MM-dd"), "", "", "");
                        if (!string.IsNullOrWhiteSpace(strSMSContent.Item2))
                        {
                            objSMSLogsDataTable.Rows.Add(DateTime.Now, item["EmployeeCode"].ToString(), strSMSContent.Item1, strSMSContent.Item2, strSMSContent.Item3, FromDate.ToString("yyyy-MM-dd"), item["ContactNo"].ToString());
                        }
                    }
                }
            }

            // Saved only when logs existed for the date, because of the early return above.
            SaveLastRunSettings("SendSMSForNoPunchLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

            if (objSMSLogsDataTable.Rows.Count > 0)
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                objSettingsDAL.BulkInsertMessageLogs(objSMSLogsDataTable, hashTableColumnMappings, strCurrentAccountPath, "");
            }
        }

        /// <summary>
        /// Returns three values: the filled message text, the last gateway response or error
        /// message, and "1" or "0" for success. With several numbers, the response and the success
        /// value are those of the last number tried. A blank number returns the text unchanged but
        /// a blank response, and a blank template returns three empty strings.
        /// </summary>
        public Tuple<string, string, string> SendSMS(string MessageType, SMSSettings objSMSSettings, string DeviceLogId, string MobileNumber, string EmployeeId, string EmployeeCode,
            string EmployeeDeviceCode, string EmployeeName, string LogDateTime, string AttDirection, string DeviceSName, string DeviceLocation)
        {
            // Keeps the time exactly as the caller passed it. LogDateTime is reformatted below,
            // and the flag update needs the unformatted value.
            string orignalLogDateTime = LogDateTime;
            objMessageLogManagement = new MessageLogDAL();
            string str = "";
            string strSMSContent = string.Empty; int isSuccess = 1;
            if (MobileNumber != "")
            {
                // Parsed once here and used for the log lines and for the date of the no-punch
                // record.
                DateTime dt = Convert.ToDateTime(LogDateTime);
                String strLogTime = "";
                String strLogDateCustom = "";
                String strLogDateTime12Hrs = "";
                // A punch at 18:05:00 gives a time of "18:05:00", a date in dd-MMM-yyyy form, the
                // same date followed by "18:05:00", and a 12-hour form ending "06:05:00 PM" under
                // a culture that uses AM/PM designators.
                if (LogDateTime != "")
                {
                    strLogTime = Convert.ToDateTime(LogDateTime).ToString("HH:mm:ss");
                    strLogDateCustom = Convert.ToDateTime(LogDateTime).ToString("dd-MMM-yyyy");
                    LogDateTime = Convert.ToDateTime(LogDateTime).ToString("dd-MMM-yyyy HH:mm:ss");
                    strLogDateTime12Hrs = Convert.ToDateTime(dt).ToString("dd-MMM-yyyy hh:mm:ss tt");
                }

                // The password is decrypted once per call and used only to build the gateway URL.
                string decryptedSMSPassword = ralroNor.CommonFunction.Decrypt(objSMSSettings.SMSPassword);
                // An unrecognized MessageType matches no branch and leaves strSMSContent empty, so
                // the blank-template check below returns early.
                if (MessageType == "FirstIn")
                {
                    // Every placeholder ends in "$$", so "$$LogDate$$" does not match inside
                    // "$$LogDateTime$$" or "$$LogDateTime12Hrs$$". The order of the Replace calls
                    // therefore does not change the result.
                    strSMSContent = objSMSSettings.FirstInText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName)
                        .Replace("$$LogDateTime12Hrs$$", strLogDateTime12Hrs).Replace("$$LogDate$$", strLogDateCustom).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime).Replace("$$DeviceLocation$$", DeviceLocation);
                }
                else if (MessageType == "LastOut")
                {
                    strSMSContent = objSMSSettings.LastOutText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName)
                       .Replace("$$LogDateTime12Hrs$$", strLogDateTime12Hrs).Replace("$$LogDate$$", strLogDateCustom).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime).Replace("$$DeviceLocation$$", DeviceLocation);
                }
                else if (MessageType == "AllInOut")
                {
                    strSMSContent = objSMSSettings.AllInOutText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName)
                        .Replace("$$LogDateTime12Hrs$$", strLogDateTime12Hrs).Replace("$$LogDateTime12Hrs$$", strLogDateTime12Hrs).Replace("$$LogDate$$", strLogDateCustom).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime).Replace("$$DeviceLocation$$", DeviceLocation);
                }
                else if (MessageType == "NoPunches")
                {
                    // The no-punch template receives blank device, direction and location values
                    // from its caller.
                    strSMSContent = objSMSSettings.NoPunchesText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName)
                       .Replace("$$LogDate$$", strLogDateCustom).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime).Replace("$$DeviceLocation$$", DeviceLocation);
                }

                // A setting that fills to an empty or whitespace text sends nothing and touches no
                // flags.
                if (string.IsNullOrWhiteSpace(strSMSContent))
                {
                    WindowsService1.Service1.log.Info(MessageType + " template is blank, For blank template meessage cannot be sent.");
                    return Tuple.Create("", "", "");
                }

                // Each comma-separated number gets its own request, response check and flag
                // update. For example, "A,B" makes two gateway calls.
                foreach (var obj in MobileNumber.Split(','))
                {
                    try
                    {
                        // "##" becomes "&" only after all values are put in, the message text
                        // escaped for the URL. Any "##" in the password is turned into "&" as well.
                        string strURL = objSMSSettings.SMSURL.Replace("$$UserName$$", objSMSSettings.UserName).Replace("$$Password$$", decryptedSMSPassword).Replace("$$SenderId$$", objSMSSettings.SenderId)
                            .Replace("$$MobileNumber$$", obj).Replace("$$MessageText$$", Uri.EscapeDataString(strSMSContent)).Replace("##", "&");

                        // Starts as sent. Only a response judged invalid below changes it to "0".
                        string updateDeviceLogIsSMSSend = "1";

                        using (WebClient wb = new WebClient())
                        {
                            WindowsService1.Service1.log.Info("{" + (DateTime.Now.ToString() + ("}" + String.Format("Before sending SMS - EmployeeCode-{0},LogDate-{1}", EmployeeCode, (dt).ToString("yyyy-MM-dd HH:mm:ss")))));
                            // Performs an HTTP GET and returns the response body. A network error
                            // or an HTTP error status throws, and control then goes to the catch
                            // block without updating the flag.
                            str = wb.DownloadString(strURL);
                            WindowsService1.Service1.log.Info("{" + (DateTime.Now.ToString() + ("}" + String.Format("after sending SMS - EmployeeCode-{0},LogDate-{1},Status-{2}", EmployeeCode, (dt).ToString("yyyy-MM-dd HH:mm:ss"), str))));

                            // Checked in this order: a case-insensitive "invalid" without
                            // "success" or "sent" counts as failure. Otherwise the configured
                            // success value, "Status=0,", "success" or "sent" counts as success. A
                            // response that matches none of these keeps the flag as "1" and leaves
                            // isSuccess at its earlier value, so "Message sent" gives 1 and
                            // "Invalid number" gives 0.
                            if (str.ToLower().Contains("invalid") && !str.ToLower().Contains("success") && !str.ToLower().Contains("sent"))
                            {
                                updateDeviceLogIsSMSSend = "0";
                                isSuccess = 0;
                            }
                            else if (str.Contains(objSMSSettings.SuccessStatusValue))
                            {
                                updateDeviceLogIsSMSSend = "1";
                                isSuccess = 1;
                            }
                            else if (str.Contains("Status=0,"))
                            {
                                updateDeviceLogIsSMSSend = "1";
                                isSuccess = 1;
                            }
                            else if (str.ToLower().Contains("success"))
                            {
                                updateDeviceLogIsSMSSend = "1";
                                isSuccess = 1;
                            }
                            else if (str.ToLower().Contains("sent"))
                            {
                                updateDeviceLogIsSMSSend = "1";
                                isSuccess = 1;
                            }

                            WindowsService1.Service1.log.Info(string.Format("EmployeeCode-{0},LogDate-{1},MessageText-{2},str-{3},IsSuccess-{4},IndividualMobileNumber-{5}", EmployeeCode, (dt).ToString("yyyy-MM-dd HH:mm:ss"), strSMSContent, str, isSuccess, obj));
                        }
                        // Runs after the response check, so a failed request still records the "0"
                        // mark. A thrown request skips this step.
                        DeviceDAL objDeviceDAL = new DeviceDAL();
                        // No-punch alerts are recorded per employee and date in their own table,
                        // while punch alerts mark the device log row that matches the employee's
                        // device code and the original log time.
                        if (MessageType == "NoPunches")
                        {
                            objDeviceDAL.InsertEmployeeNoPunchSMSDetails(EmployeeId, (dt).ToString("yyyy-MM-dd"), updateDeviceLogIsSMSSend, "");
                        }
                        else
                        {
                            objDeviceDAL.UpdateDeviceLogSMSFlag(EmployeeDeviceCode, orignalLogDateTime, updateDeviceLogIsSMSSend, "");
                        }

                        WindowsService1.Service1.log.Info("{" + (DateTime.Now.ToString() + ("}" + (MessageType + (" for Employee-" + (EmployeeCode + (" for LogDate-" + (LogDateTime + "."))))))));
                    }
                    catch (Exception ex)
                    {
                        // A failure on one number is logged and does not stop the loop, so the
                        // remaining numbers are still tried.
                        WindowsService1.Service1.log.Error("Error" + ("-{" + (DateTime.Now.ToString() + ("}" + (MessageType + (" for Employee-" + (EmployeeCode + (" for LogDate-" + (LogDateTime + (". Error-" + ex.Message))))))))));
                        isSuccess = 0;
                        try
                        {
                            // Storing the exception message makes Item2 non-blank, so the caller
                            // still adds a log row, marked with success 0.
                            str = ex.Message;
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            else
            {
                // A blank number sends nothing, and the caller adds no log row because the
                // response stays blank.
                WindowsService1.Service1.log.Info("Warn" + ("-{" + (DateTime.Now.ToString() + ("}" + (MessageType + (" for Employee-" + (EmployeeCode + (" for LogDate-" + (LogDateTime + " MobileNumber is Blank")))))))));
            }
            // Logged on every path that reaches this point, including a blank number and failed
            // requests.
            WindowsService1.Service1.log.Info("SMS Sent" + ("-{" + (DateTime.Now.ToString() + ("}" + (MessageType + (" for Employee-" + (EmployeeCode + (" for LogDate-" + (LogDateTime)))))))));

            // isSuccess is turned into the text "1" or "0", which the callers place in their int
            // IsSuccess column.
            return Tuple.Create(strSMSContent, str, isSuccess.ToString());
        }
    } 
}

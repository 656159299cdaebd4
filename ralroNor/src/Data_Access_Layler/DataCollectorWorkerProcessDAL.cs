using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using log4net;
using ralroNor;
using System.Text;
using ralroNor.ClassObj;
using System.Reflection;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Mvc;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// The base class supplies eTime_ExecuteNonQuery and eTime_ExecuteScalarStr, which are called
    /// below without qualification. An instance holds only the logging switch and the two HTML
    /// template fields. All per-account job state lives on the shared DataCollectorService objects,
    /// so several instances or background tasks working on the same account see and change the same
    /// flags and last-run values.
    /// </summary>
    public class DataCollectorWorkerProcessDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Gates WriteLogFile only. WriteLogFileDocumentExpiration and the direct log.Info call in
        /// SendAllEmployesMail write whatever this switch says, so turning it off does not silence
        /// every line this class logs.
        /// </summary>
        public bool IsShowDataCollectorServiceLogs = true;
        /// <summary>
        /// One log4net logger per class, named after the declaring type through reflection. It is
        /// static, so every instance and every background task started by the Run methods writes
        /// through the same logger.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds a file path, not markup: GeneratePgaeToHTML opens it with StreamReader and reads
        /// the template from that file. It must name a readable template file before
        /// SendOfflineDeviceMail finds any offline device; with the empty default, StreamReader
        /// throws ArgumentException as soon as the first mail body is built.
        /// </summary>
        public string strHTMLTemplateDeviceOffline = string.Empty;
        /// <summary>
        /// Holds the weekly mail markup itself, not a path: SendWeeklyMailToEmployees copies this
        /// text and replaces tokens such as $$FromDate$$, $$PresentDays$$ and $$AbsentDays$$ in it.
        /// It must be filled with template text before that job runs; left empty, every weekly mail
        /// would be queued with an empty body.
        /// </summary>
        public string strHTMLTemplateWeekly = string.Empty;

        /// <summary>
        /// Scheduler pass for the all-punches SMS job only, kept apart from
        /// RunDataCollectorService. For each recent account it starts SendSMSAsPerDateForAllInOut
        /// on a background task when that job is not already running, is enabled through
        /// SendSMSAllInOut, and its stored last-run time is not in the future.
        /// </summary>
        public void RunDataCollectorService_SendSMSAllInOut()
        {
            // Iterates the shared list directly while the started tasks also write into its
            // entries; the tasks never add or remove entries, so the enumeration itself is not
            // disturbed.
            foreach (DataCollectorService objDataCollectorService in eTimeMate.DatabaseGlobal.objListDataCollectorService)
            {
                // Accounts whose LastLogin plus one month is already past are skipped for every
                // job. For example, a LastLogin on the 10th of one month is skipped from the 11th
                // of the next month onward. Convert.ToDateTime throws on text it cannot parse, and
                // nothing here catches it, so the rest of the loop would not run.
                if ((Convert.ToDateTime(objDataCollectorService.LastLogin).AddMonths(1)) < DateTime.Now)
                {
                    continue;
                }
                // The time gate passes whenever SendSMSForAllInOutLastRun is not later than now.
                // The job writes the current time into that value when it finishes, so the next
                // pass after completion may start it again. Repeat messages are held back by the
                // per-log SMSFlag, which SendSMS sets for each log it processes.
                if (objDataCollectorService.IsSendAllInOutSMSRunning == false && Convert.ToBoolean(objDataCollectorService.SendSMSAllInOut) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendSMSForAllInOutLastRun))
                {

                    // Set before the task starts, so a pass that arrives while the task is still
                    // working sees true and skips this account. SendSMSAsPerDateForAllInOut clears
                    // the flag near its end.
                    objDataCollectorService.IsSendAllInOutSMSRunning = true;

                    // Caps how far back the stored last run goes: if it is more than seven days
                    // before today, it is moved to today minus seven. For example, a last run on
                    // day 1 with today being day 20 becomes day 13. The all-punches job itself
                    // always works on today's logs, so the value only affects the gate above.
                    if (Convert.ToDateTime(objDataCollectorService.SendSMSForAllInOutLastRun).AddDays(7).Date < DateTime.Now.Date)
                    {
                        objDataCollectorService.SendSMSForAllInOutLastRun = DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd");
                    }

                    // The task is neither awaited nor observed. The loop moves straight on to the
                    // next account, and exceptions thrown inside the task are not seen by this
                    // loop.
                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendSMSAllInOut Started", objDataCollectorService.CloudAccountName, "SendSMSAllInOut");
                            SendSMSAsPerDateForAllInOut(objDataCollectorService);
                        }
                        );

                }
            }
        }

        /// <summary>
        /// Sends one SMS per unsent device log of today for each working employee, using the
        /// AllInOut template. It then records the run and bulk-inserts a message-log row for every
        /// SMS whose gateway reply or error text was not blank. Before sending, it writes an
        /// alternating in/out AttDirection on logs from devices configured as alternating, because
        /// the message text reads that column.
        /// </summary>
        private void SendSMSAsPerDateForAllInOut(DataCollectorService objDataCollectorService)
        {
            // Only today is processed, whatever the stored last-run date says, so a log from an
            // earlier day that was never sent is not picked up by this job.
            DateTime fromDate = DateTime.Now.Date;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            DataTable dsEmployee = new DataTable();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            SettingsDAL objSettingsDAL = new SettingsDAL();

            #region send message for all emplyoyees

            // SMS gateway URL, credentials, success marker and message templates for the account.
            // The object is loaded once here and passed to SendSMS for every message of this run.
            SMSSettings objSMSSettings = objSettingsDAL.GetSMSSettingsDetails(objDataCollectorService.CloudAccountName);


            // DataTable-style filter with #-delimited dates covering today from 00:00 to 23:59.
            // The same day is also passed as the from and to arguments of getDataGridRecords.
            string Devicelogs_filterExpression = "LogDate>=#" + fromDate.ToString("yyyy-MM-dd") + " 00:00# and LogDate<=#" + fromDate.ToString("yyyy-MM-dd") + " 23:59#";
            // Limits employees to rows with RecordStatus 1 and Status 'Working'; employees outside
            // this set get no all-punches SMS even if they have logs today.
            string EmployeesFilterExpression = "Employees.RecordStatus=1 and Status='Working'";

            // Both filters are logged under the SendSMSAllInOut event name so one run can be
            // followed in the log.
            WriteLogFile("Devicelogs_filterExpression - ." + Devicelogs_filterExpression, objDataCollectorService.CloudAccountName, "SendSMSAllInOut");
            WriteLogFile("EmployeesFilterExpression - ." + EmployeesFilterExpression, objDataCollectorService.CloudAccountName, "SendSMSAllInOut");

            // All three tables are loaded once, and everything below filters them in memory with
            // DataTable.Select, so the loops make no further queries for logs, employees or
            // devices.
            DataTable dtDeviceLogs = objDataGridDAL.getDataGridRecords("DeviceLog", Devicelogs_filterExpression, fromDate.ToString("yyyy-MM-dd"), fromDate.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            DataTable dtEmployee = objDataGridDAL.getDataGridRecords("Employee", EmployeesFilterExpression, "", "", objDataCollectorService.CloudAccountName);

            // Device rows supply DeviceDirection, which decides whether that device's logs get
            // alternating directions below.
            DataTable dsDevices = objDataGridDAL.getDataGridRecords("Device", "", "", "", objDataCollectorService.CloudAccountName);

            // Logs the three row counts, which shows at a glance whether an account had no logs,
            // no working employees or no devices today.
            WriteLogFile("Devicelogs Records Count - " + dtDeviceLogs.Rows.Count + " and Employees Records Count -" + dtEmployee.Rows.Count + " and Device Records Count - " + dsDevices.Rows.Count, objDataCollectorService.CloudAccountName, "SendSMSAllInOut");
            // Get IN and OUT field for the Alernate IN Out Devices
            for (DateTime d = fromDate.Date; d <= DateTime.Now.Date; d = d.AddDays(1))
            {
                // Inside a day loop that normally makes a single pass, because it runs from today
                // to today, every working employee is paired with every device. The cost grows
                // with employees times devices, and each pair runs one Select over the loaded
                // logs.
                foreach (DataRow dre in dtEmployee.Rows)
                {
                    string emp = dre["EmployeeId"].ToString();
                    foreach (DataRow dr in dsDevices.Rows)
                    {
                        string DeviceId = dr["DeviceId"].ToString();
                        // Only devices whose DeviceDirection is exactly 'Alternate In\Out Device'
                        // are handled. Logs from other devices keep the AttDirection they were
                        // loaded with.
                        if (dr["DeviceDirection"].ToString() == "Alternate In\\Out Device")
                        {
                            // Selects this employee's logs on this device for day d. No sort is
                            // passed to Select, so the order of the returned rows decides which
                            // punch counts as in and which as out.
                            DataRow[] filteredDeviceLogs = dtDeviceLogs.Select("DeviceId=" + DeviceId + " and EmployeeId=" + emp + " and LogDate>='" + d.ToString("yyyy-MM-dd") + " 00:00:00' and LogDate<='" + d.ToString("yyyy-MM-dd") + " 23:59:59'");
                            // The counter restarts for each employee, device and day, so the first
                            // punch of a day on a given device always becomes 'in'.
                            int count = 0;
                            foreach (DataRow dr1 in filteredDeviceLogs)
                            {
                                count++;
                                string DeviceLogId = dr1["DeviceLogId"].ToString();

                                // Finds the same log again by DeviceLogId in dtDeviceLogs. The
                                // direction written into that row is what the SMS loop below reads
                                // from the same table.
                                DataRow dr2 = dtDeviceLogs.Select("DeviceLogId=" + DeviceLogId).FirstOrDefault();
                                if (dr2 != null)
                                {
                                    // Odd positions become 'in' and even positions 'out': punches
                                    // 1, 2 and 3 of a day on one device become in, out and in.
                                    if (count % 2 == 0)
                                    {
                                        dr2["AttDirection"] = "out";
                                    }
                                    else
                                    {
                                        dr2["AttDirection"] = "in";
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Rows collected here feed BulkInsertMessageLogs. Each column name must match a key of
            // the mapping built just below.
            DataTable dt = new DataTable();
            dt.Columns.Add("DownloadDate", typeof(DateTime));
            dt.Columns.Add("EmployeeCode", typeof(string));
            dt.Columns.Add("MessageText", typeof(string));
            dt.Columns.Add("Status", typeof(string));
            dt.Columns.Add("IsSuccess", typeof(int));
            dt.Columns.Add("LogDate", typeof(string));
            dt.Columns.Add("SMSLogMobileNumber", typeof(string));

            // Maps each source column to a destination column with the same name, for
            // BulkInsertMessageLogs.
            Hashtable htColumnMapping = new Hashtable();
            htColumnMapping.Add("DownloadDate", "DownloadDate");
            htColumnMapping.Add("EmployeeCode", "EmployeeCode");
            htColumnMapping.Add("MessageText", "MessageText");
            htColumnMapping.Add("Status", "Status");
            htColumnMapping.Add("IsSuccess", "IsSuccess");
            htColumnMapping.Add("LogDate", "LogDate");
            htColumnMapping.Add("SMSLogMobileNumber", "SMSLogMobileNumber");

            // Second pass over the employees, now sending messages. It reads the directions that
            // were written into dtDeviceLogs above.
            foreach (DataRow dr in dtEmployee.Rows)
            {
                // This employee's logs for today, matched on EmployeeCode and sorted oldest first,
                // so the messages go out in punch order.
                DataRow[] dre = dtDeviceLogs.Select("EmployeeCode='" + dr["EmployeeCode"].ToString() + "'", "LogDate asc");
                // An employee with no log today gets no SMS from this job.
                if (dre.Length > 0)
                {
                    foreach (DataRow drDeviceLogs in dre)
                    {
                        // Sends only logs that are not yet flagged. A DBNull flag turns into ''
                        // and counts as unsent, and a false flag also passes.
                        if (drDeviceLogs["SMSFlag"].ToString() == "" || drDeviceLogs["SMSFlag"] == null || Convert.ToBoolean(drDeviceLogs["SMSFlag"]) == false)
                        {
                            // Positional arguments: the DeviceLogId, the employee's ContactNo
                            // (which may hold several numbers separated by commas), the ids, the
                            // name, the log time, the direction set above, the device short name
                            // and the LocationCode. SendSMS updates the log's SMSFlag itself.
                            Tuple<string, string, string> stringAll = SendSMS("AllInOut", objSMSSettings, drDeviceLogs["DeviceLogId"].ToString(), dr["ContactNo"].ToString(), dr["EmployeeId"].ToString(), dr["EmployeeCode"].ToString(), dr["EmployeeCodeInDevice"].ToString(), dr["EmployeeName"].ToString(), drDeviceLogs["LogDate"].ToString(), drDeviceLogs["AttDirection"].ToString(), drDeviceLogs["DeviceSName"].ToString(), drDeviceLogs["LocationCode"].ToString(), objDataCollectorService.CloudAccountName);
                            // Item2 is the last gateway reply or exception text. It is blank when
                            // no number was given or the template came out empty, and such calls
                            // add no message-log row.
                            if (!string.IsNullOrWhiteSpace(stringAll.Item2))
                            {
                                // A row holds the time of sending, the filled message (Item1), the
                                // reply (Item2), the status '1' or '0' (Item3), the log time and
                                // every number that was targeted.
                                dt.Rows.Add(new object[] { DateTime.Now, dr["EmployeeCode"].ToString(), stringAll.Item1, stringAll.Item2, stringAll.Item3, drDeviceLogs["LogDate"].ToString(), dr["ContactNo"].ToString() });
                            }

                        }
                    }


                }
            }

            //Update Send
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendSMSForAllInOutLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            // Settings keep today's date as the last run, while the shared list entry gets the
            // full current time. FindLast matches the account name ignoring case and returns null
            // when no entry matches, and the assignment would then throw NullReferenceException.
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate(DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendSMSForAllInOutLastRun = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The running flag is cleared before the message logs are written, so a new pass may
            // start this job while the bulk insert below is still in progress.
            objDataCollectorService.IsSendAllInOutSMSRunning = false;
            // BulkInsertMessageLogs is called only when at least one row was collected; a run with
            // no replies writes nothing.
            if (dt.Rows.Count > 0)
            {
                SettingsDAL objSettingsDAL1 = new SettingsDAL();
                objSettingsDAL1.BulkInsertMessageLogs(dt, htColumnMapping, "", objDataCollectorService.CloudAccountName);
            }
            #endregion
        }

        /// <summary>
        /// Main scheduler pass. For each recent account it checks every job in turn and starts each
        /// job whose conditions hold on its own background task, so several jobs of one account can
        /// run at the same time. Each job has its own Is...Running flag, which is set here and
        /// cleared by the job method.
        /// </summary>
        public void RunDataCollectorService()
        {

            foreach (DataCollectorService objDataCollectorService in eTimeMate.DatabaseGlobal.objListDataCollectorService)
            {
                // Same one-month LastLogin cut-off as the SMS pass. A skipped account gets none of
                // the jobs below.
                if ((Convert.ToDateTime(objDataCollectorService.LastLogin).AddMonths(1)) < DateTime.Now)
                {
                    continue;
                }
                // Logged for every recent account on every pass, before any job condition is
                // checked.
                WriteLogFile("RunDataCollectorService Started", objDataCollectorService.CloudAccountName, "");
                // The all-employee mail starts when it is not already running, SendMailAll is
                // true, the current time has reached SendMailAllSchedule, and
                // CommonFunction.DateDiff gives a day gap above 1 since SendMailAllLastRun. A
                // schedule holding only a time, such as '18:30', converts to that time today, so
                // the job waits until then.
                if (objDataCollectorService.IsSendAllEmployeeMailRunning == false && Convert.ToBoolean(objDataCollectorService.SendMailAll) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendMailAllSchedule) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendMailAllLastRun, DateTime.Now) > 1)
                {

                    // Set before the task starts; SendAllEmployesMail clears it only on the path
                    // where its own re-check of the conditions passes.
                    objDataCollectorService.IsSendAllEmployeeMailRunning = true;


                    // Same seven-day cap. SendAllEmployesMail builds its date range from this
                    // value, so after a long pause at most about a week of past days is mailed.
                    // For example, a last run on day 1 with today being day 20 becomes day 13.
                    if (Convert.ToDateTime(objDataCollectorService.SendMailAllLastRun).AddDays(7).Date < DateTime.Now.Date)
                    {
                        objDataCollectorService.SendMailAllLastRun = DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd");
                    }

                    // SendAllEmployesMail checks the enable, schedule and gap conditions again
                    // before doing any work.
                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendAllEmployesMail Started", objDataCollectorService.CloudAccountName, "");
                            SendAllEmployesMail(objDataCollectorService);
                        }
                        );
                }

                // The offline-device mail has no schedule time. It needs only the
                // IsSendOfflineDeviceMail flag and a day gap above 1 since
                // SendOfflineDeviceMailLastRun, which is assigned DateTime values rather than
                // strings.
                if (objDataCollectorService.IsSendOfflineDeviceMailRunning == false && Convert.ToBoolean(objDataCollectorService.IsSendOfflineDeviceMail) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendOfflineDeviceMailLastRun, DateTime.Now) > 1)
                {

                    objDataCollectorService.IsSendOfflineDeviceMailRunning = true;


                    // Seven-day cap again, but here a DateTime is assigned, matching how
                    // SendOfflineDeviceMail stores this field.
                    if (Convert.ToDateTime(objDataCollectorService.SendOfflineDeviceMailLastRun).AddDays(7).Date < DateTime.Now.Date)
                    {
                        objDataCollectorService.SendOfflineDeviceMailLastRun = DateTime.Now.Date.AddDays(-7);
                    }

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendOfflineDeviceMail Started", objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");
                            // SendOfflineDeviceMail writes its log lines under the
                            // SendOfflineDeviceMail event name.
                            SendOfflineDeviceMail(objDataCollectorService);
                        }
                        );
                }

                // Late/early mail: enable flag SendMailLateEarly, schedule time
                // SendMailLateEarlySchTime, and a day gap above 1 since SendMailLateEarlyLastRun.
                if (objDataCollectorService.IsSendLateComingEarlyGoingMailRunning == false && Convert.ToBoolean(objDataCollectorService.SendMailLateEarly) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendMailLateEarlySchTime) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendMailLateEarlyLastRun, DateTime.Now) > 1)
                {
                    objDataCollectorService.IsSendLateComingEarlyGoingMailRunning = true;


                    // The capped value stays on this in-memory object.
                    // SendMailLateComingEarlyGoing takes its start date from the object returned
                    // by GetDataCollectorServiceDetails, not from this one.
                    if (Convert.ToDateTime(objDataCollectorService.SendMailLateEarlyLastRun).AddDays(7).Date < DateTime.Now.Date)
                    {
                        objDataCollectorService.SendMailLateEarlyLastRun = DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd");
                    }

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendMailLateEarly Started", objDataCollectorService.CloudAccountName, "SendLateComingEarlyGoingMail");
                            // SendMailLateComingEarlyGoing catches its own exceptions and clears
                            // the flag after the catch.
                            SendMailLateComingEarlyGoing(objDataCollectorService);
                        }
                        );
                }

                // Absence mail: the same pattern, using SendMailAbsent, SendMailAbsentSchTime and
                // SendMailAbsentLastRun.
                if (objDataCollectorService.IsSendAbsentNotificationRunningMailRunning == false && Convert.ToBoolean(objDataCollectorService.SendMailAbsent) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendMailAbsentSchTime) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendMailAbsentLastRun, DateTime.Now) > 1)
                {
                    objDataCollectorService.IsSendAbsentNotificationRunningMailRunning = true;


                    // As with the late/early mail, SendMailToAbsentees reads its start date from
                    // GetDataCollectorServiceDetails rather than from this object.
                    if (Convert.ToDateTime(objDataCollectorService.SendMailAbsentLastRun).AddDays(7).Date < DateTime.Now.Date)
                    {
                        objDataCollectorService.SendMailAbsentLastRun = DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd");

                    }

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendAbsentNotification Started", objDataCollectorService.CloudAccountName, "SendAbsentNotification");
                            SendMailToAbsentees(objDataCollectorService);
                        }
                        );

                }


                // The weekly mail needs a gap above 6 days since SendWeeklyMailLastRun and has no
                // schedule time. The job itself does any work only on the 8th, 15th and 22nd and
                // on the last day of a month.
                if (Convert.ToBoolean(objDataCollectorService.SendWeeklyMail) && objDataCollectorService.IsSendWeeklyNotificationRunningMailRunning == false && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendWeeklyMailLastRun, DateTime.Now) > 6)
                {
                    // SendWeeklyMailToEmployees clears this flag only inside its branch for those
                    // four days.
                    objDataCollectorService.IsSendWeeklyNotificationRunningMailRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendMailLateEarly Started", objDataCollectorService.CloudAccountName, "");
                            SendWeeklyMailToEmployees(objDataCollectorService);
                        }
                        );

                }

                // Birthday, probation, wedding-anniversary and work-anniversary mails all go
                // through SendNotificationMailToEmployees with a type name. Each uses its own flag
                // and last-run value, needs a gap of at least 1 day compared with today's date,
                // and has no schedule time.
                if (Convert.ToBoolean(objDataCollectorService.SendBirthdayMail) && objDataCollectorService.IsSendBirthdayNotificationRunningMailRunning == false && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendBirthdayMailLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsSendBirthdayNotificationRunningMailRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendNotificationMailToEmployees Started", objDataCollectorService.CloudAccountName, "");
                            // The type string selects the query, the template and the flag that
                            // the method's finally block clears. It must be exactly 'Birthday',
                            // 'Probation', 'Anniversary' or 'WeddingAnniversary'.
                            SendNotificationMailToEmployees(objDataCollectorService, "Birthday");
                        }
                        );


                }
                // Probation uses IsSendConfirmationNotificationRunningMailRunning as its running
                // flag and SendProbationMailLastRun as its last run.
                if (Convert.ToBoolean(objDataCollectorService.SendProbationMail) && objDataCollectorService.IsSendConfirmationNotificationRunningMailRunning == false && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendProbationMailLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsSendConfirmationNotificationRunningMailRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendProbationMail Started", objDataCollectorService.CloudAccountName, "");
                            SendNotificationMailToEmployees(objDataCollectorService, "Probation");
                        }
                        );

                }
                // Wedding anniversary uses IsSendWeddingAnniversaryMailRunning and
                // WeddingAnniversaryMailLastRun, whose names follow a different pattern from the
                // other three types.
                if (Convert.ToBoolean(objDataCollectorService.SendWeddingAnniversaryMail) && objDataCollectorService.IsSendWeddingAnniversaryMailRunning == false && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.WeddingAnniversaryMailLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsSendWeddingAnniversaryMailRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendWeddingAnniversaryMail Started", objDataCollectorService.CloudAccountName, "");
                            SendNotificationMailToEmployees(objDataCollectorService, "WeddingAnniversary");
                        }
                        );
                }
                // Work anniversary uses the SendAnnivarsaryMail flag and the
                // SendAnnivarsaryMailLastRun field.
                if (Convert.ToBoolean(objDataCollectorService.SendAnnivarsaryMail) && objDataCollectorService.IsSendWorkAnniversaryNotificationRunningMailRunning == false && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendAnnivarsaryMailLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsSendWorkAnniversaryNotificationRunningMailRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendAnnivarsaryMail Started", objDataCollectorService.CloudAccountName, "");
                            SendNotificationMailToEmployees(objDataCollectorService, "Anniversary");
                        }
                        );
                }


                // Ticket closing and escalation has no enable flag. It runs for every recent
                // account at most once per gap of at least 1 day since
                // CloseAndEscalateTicketLastRun.
                if (objDataCollectorService.IsCloseAndEscalateTicketRunning == false && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.CloseAndEscalateTicketLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsCloseAndEscalateTicketRunning = true;

                    Task.Factory.StartNew(() =>
                    {
                        // Unlike the other tasks, this one catches exceptions and logs them with
                        // the stack trace under the CloseAndEscalateTicket event name, instead of
                        // letting them escape the task.
                        try
                        {
                            WriteLogFile("IsCloseAndEscalateTicketRunning Started", objDataCollectorService.CloudAccountName, "");
                            CloseAndEscalateTicket(objDataCollectorService);
                        }
                        catch (Exception ex)
                        {
                            WriteLogFile("Error occured at CloseAndEscalateTicket-" + ex.Message + Environment.NewLine + ex.StackTrace, objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");
                        }
                    }
                    );
                }

                // Performance reminder: enable flag IsSendPerformenceReminderMail and a gap of at
                // least 1 day since SendPerformenceReminderLastRun.
                if (objDataCollectorService.IsSendPerformenceReminderRunning == false && Convert.ToBoolean(objDataCollectorService.IsSendPerformenceReminderMail) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendPerformenceReminderLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsSendPerformenceReminderRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("IsSendPerformenceReminderRunning Started", objDataCollectorService.CloudAccountName, "");
                            SendReminderForPerformceApprasail(objDataCollectorService);
                        }
                        );

                }

                // Reporting-manager reminder: enable flag IsSendReminderForReportingManager and a
                // gap of at least 1 day since SendReportingManagerReminderLastRun.
                if (objDataCollectorService.IsReportingManagerReminderRunning == false && Convert.ToBoolean(objDataCollectorService.IsSendReminderForReportingManager) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendReportingManagerReminderLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsReportingManagerReminderRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("IsReportingManagerReminderRunning Started", objDataCollectorService.CloudAccountName, "");
                            SendReminderForReportingManager(objDataCollectorService);
                        }
                        );
                }

                // Document expiry mail: enable flag IsSendDocumentExpirationMail and
                // DocumentExpirationMailLastRun, which the job assigns as a DateTime.
                if (objDataCollectorService.IsSendDocumentExpirationMailRunning == false && Convert.ToBoolean(objDataCollectorService.IsSendDocumentExpirationMail) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.DocumentExpirationMailLastRun, DateTime.Now.Date) >= 1)
                {
                    objDataCollectorService.IsSendDocumentExpirationMailRunning = true;

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("DocumentReminderExpirationMail Started", objDataCollectorService.CloudAccountName, "");
                            SendDocumentReminderExpirationMail(objDataCollectorService);
                        }
                        );
                }


                //Is No Punch
                #region No Punch SMS
                if (objDataCollectorService.IsSendSMSIsNoPunchesRunning == false && Convert.ToBoolean(objDataCollectorService.SendSMSIsNoPunches) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendSMSNoPunchScheduledTime) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendSMSForNoPunchLastRun, DateTime.Now) > 1)
                {
                    // No-punch SMS: enable flag SendSMSIsNoPunches, schedule time
                    // SendSMSNoPunchScheduledTime, and a day gap above 1 since
                    // SendSMSForNoPunchLastRun.
                    objDataCollectorService.IsSendSMSIsNoPunchesRunning = true;


                    // The seven-day cap matters here, because SendSMSAsPerDateForNoPunch loops
                    // from the day after this value up to today. After a long pause it covers at
                    // most seven days: a last run on day 1 with today being day 20 becomes day 13,
                    // so days 14 to 20 are sent.
                    if (Convert.ToDateTime(objDataCollectorService.SendSMSForNoPunchLastRun).AddDays(7).Date < DateTime.Now.Date)
                    {
                        objDataCollectorService.SendSMSForNoPunchLastRun = DateTime.Now.Date.AddDays(-7).ToString("yyyy-MM-dd");

                    }

                    Task.Factory.StartNew(() =>
                        {
                            WriteLogFile("SendSMSIsNoPunches Started", objDataCollectorService.CloudAccountName, "");
                            // The empty exclusion list means no day is skipped.
                            SendSMSAsPerDateForNoPunch("", objDataCollectorService);
                        }
                        );

                }
                #endregion
            }

        }

        /// <summary>
        /// For each day from the day after SendSMSForNoPunchLastRun up to today, sends a NoPunches
        /// SMS to every working employee with no device log that day. An employee is skipped when a
        /// record already shows a successful send for that employee and date. The last run is saved
        /// after every processed day together with that day's message-log rows, and the running
        /// flag is cleared after the last day.
        /// </summary>
        private void SendSMSAsPerDateForNoPunch(string NoPunchExludeDays, DataCollectorService objDataCollectorService)
        {

            // A single SettingsDAL serves the SMS settings, the per-day last-run updates and the
            // final flag handling.
            SettingsDAL objSettingsDAL = new SettingsDAL();

            SMSSettings objSMSSettings = objSettingsDAL.GetSMSSettingsDetails(objDataCollectorService.CloudAccountName);

            // Example: a last run on day 10 with today being day 13 gives d = 11, 12, 13. The
            // start is fixed when the loop begins, so updating the last-run value inside the loop
            // does not shorten the range.
            for (DateTime d = Convert.ToDateTime(objDataCollectorService.SendSMSForNoPunchLastRun).AddDays(1); d <= DateTime.Now.Date; d = d.AddDays(1))
            {

                // Any day whose yyyy-MM-dd text appears in NoPunchExludeDays ends the whole method
                // through return, leaving it before the running flag is cleared below. With the
                // empty string the scheduler passes, this never matches.
                if (NoPunchExludeDays.Contains(d.ToString("yyyy-MM-dd")))
                {
                    return;
                }


                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                DataTable dsEmployee = new DataTable();
                DataGridDAL objDataGridDAL = new DataGridDAL();

                #region send message for all emplyoyees

                // Filter for day d from 00:00 to 23:59, in the #date# form of DataTable
                // expressions.
                string Devicelogs_filterExpression = "LogDate>=#" + d.ToString("yyyy-MM-dd") + " 00:00# and LogDate<=#" + d.ToString("yyyy-MM-dd") + " 23:59#";
                string EmployeesFilterExpression = "Employees.RecordStatus=1 and Status='Working'";

                WriteLogFile("Devicelogs_filterExpression - ." + Devicelogs_filterExpression, objDataCollectorService.CloudAccountName, "");
                WriteLogFile("EmployeesFilterExpression- ." + EmployeesFilterExpression, objDataCollectorService.CloudAccountName, "");

                // Logs for one day only, so the no-punch decision below is made day by day.
                DataTable dtDeviceLogs = objDataGridDAL.getDataGridRecords("DeviceLog", Devicelogs_filterExpression, d.ToString("yyyy-MM-dd"), d.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                // On a day when the account has no device log at all, no no-punch SMS is sent, the
                // last run is not saved for that day, and the loop moves on to the next day.
                if (dtDeviceLogs.Rows.Count == 0)
                {
                    WriteLogFile("No Log Exists for Date- ." + d.ToString("yyyy-MM-dd") + " So No SMS Trigger.", objDataCollectorService.CloudAccountName, "");
                    continue;
                }
                // Employees are loaded again for every day in the range, after the empty-day check
                // so empty days cost no employee query.
                DataTable dtEmployee = objDataGridDAL.getDataGridRecords("Employee", EmployeesFilterExpression, "", "", objDataCollectorService.CloudAccountName);

                WriteLogFile("Devicelogs Records Count - ." + dtDeviceLogs.Rows.Count, objDataCollectorService.CloudAccountName, "");
                WriteLogFile("Employees Records Count - ." + dtEmployee.Rows.Count, objDataCollectorService.CloudAccountName, "");

                // A fresh message-log table for each day, written by the bulk insert at the end of
                // that day's pass.
                DataTable dt = new DataTable();
                dt.Columns.Add("DownloadDate", typeof(DateTime));
                dt.Columns.Add("EmployeeCode", typeof(string));
                dt.Columns.Add("MessageText", typeof(string));
                dt.Columns.Add("Status", typeof(string));
                dt.Columns.Add("IsSuccess", typeof(int));
                dt.Columns.Add("LogDate", typeof(string));
                dt.Columns.Add("SMSLogMobileNumber", typeof(string));

                // Same one-to-one column mapping as the all-punches job, rebuilt for each day.
                Hashtable htColumnMapping = new Hashtable();
                htColumnMapping.Add("DownloadDate", "DownloadDate");
                htColumnMapping.Add("EmployeeCode", "EmployeeCode");
                htColumnMapping.Add("MessageText", "MessageText");
                htColumnMapping.Add("Status", "Status");
                htColumnMapping.Add("IsSuccess", "IsSuccess");
                htColumnMapping.Add("LogDate", "LogDate");
                htColumnMapping.Add("SMSLogMobileNumber", "SMSLogMobileNumber");

                // Each working employee is checked against this day's logs and against earlier
                // no-punch records.
                foreach (DataRow drEmp in dtEmployee.Rows)
                {
                    // This employee's logs on day d, matched on EmployeeCode. An empty result
                    // marks a no-punch day.
                    DataRow[] dre = dtDeviceLogs.Select("EmployeeCode='" + drEmp["EmployeeCode"].ToString() + "'", "LogDate asc");
                    // Earlier no-punch SMS records for this employee and day. SendSMS adds one
                    // through InsertEmployeeNoPunchSMSDetails for every number it sends to, so
                    // this lookup is what prevents a repeat.
                    DataTable dti = objDataGridDAL.getDataGridRecords("EmployeeNoPunchSMSDetails", "LogDate=#" + d.ToString("yyyy-MM-dd") + "# and EmployeeId=" + drEmp["EmployeeId"].ToString() + "", "", "", objDataCollectorService.CloudAccountName);
                    // Only employees with no log that day receive an SMS.
                    if (dre.Length < 1)
                    {
                        // When a record exists, a new SMS goes out only if its SMSFlag is blank or
                        // false, so a day already sent successfully is not sent again. Only the
                        // first record is checked.
                        if (dti.Rows.Count > 0)
                        {
                            if (dti.Rows[0]["SMSFlag"].ToString() == "" || dti.Rows[0]["SMSFlag"] == null || Convert.ToBoolean(dti.Rows[0]["SMSFlag"]) == false)
                            {
                                // DeviceLogId '0' and an empty direction, device name and location
                                // are passed, with the date alone as LogDateTime. Time
                                // placeholders in the template therefore come out as 00:00:00.
                                Tuple<string, string, string> stringNo = SendSMS("NoPunches", objSMSSettings, "0", drEmp["ContactNo"].ToString(), drEmp["EmployeeId"].ToString(), drEmp["EmployeeCode"].ToString(), drEmp["EmployeeCodeInDevice"].ToString(), drEmp["EmployeeName"].ToString(), d.ToString("yyyy-MM-dd"), "", "", "", objDataCollectorService.CloudAccountName);
                                if (!string.IsNullOrWhiteSpace(stringNo.Item2))
                                {
                                    // The day's date rather than a log time goes into the LogDate
                                    // column, since there is no log.
                                    dt.Rows.Add(new object[] { DateTime.Now, drEmp["EmployeeCode"].ToString(), stringNo.Item1, stringNo.Item2, stringNo.Item3, d.ToString("yyyy-MM-dd"), drEmp["ContactNo"].ToString() });
                                }

                            }
                        }
                        else
                        {
                            // No record exists yet for this employee and day, so the SMS is sent
                            // straight away.
                            Tuple<string, string, string> stringNo = SendSMS("NoPunches", objSMSSettings, "0", drEmp["ContactNo"].ToString(), drEmp["EmployeeId"].ToString(), drEmp["EmployeeCode"].ToString(), drEmp["EmployeeCodeInDevice"].ToString(), drEmp["EmployeeName"].ToString(), d.ToString("yyyy-MM-dd"), "", "", "", objDataCollectorService.CloudAccountName);
                            if (!string.IsNullOrWhiteSpace(stringNo.Item2))
                            {
                                dt.Rows.Add(new object[] { DateTime.Now, drEmp["EmployeeCode"].ToString(), stringNo.Item1, stringNo.Item2, stringNo.Item3, d.ToString("yyyy-MM-dd"), drEmp["ContactNo"].ToString() });
                            }


                        }
                    }
                }

                //Update Send
                objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendSMSForNoPunchLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                // Settings get today's date after each processed day, while the shared list entry
                // gets the full current time.
                eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendSMSForNoPunchLastRun = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


                // This day's message logs are written only when at least one SMS returned a
                // non-blank reply.
                if (dt.Rows.Count > 0)
                {
                    SettingsDAL objSettingsDAL1 = new SettingsDAL();
                    objSettingsDAL1.BulkInsertMessageLogs(dt, htColumnMapping, "", objDataCollectorService.CloudAccountName);
                }


                #endregion
            }
            // Cleared only after the whole range has been processed.
            objDataCollectorService.IsSendSMSIsNoPunchesRunning = false;
        }

        /// <summary>
        /// Fills the template for MessageType ('FirstIn', 'LastOut', 'AllInOut' or 'NoPunches') and
        /// sends it to each comma-separated number by an HTTP GET of the account's SMS URL. It then
        /// marks the device log or the no-punch record with the outcome. It returns (message text,
        /// last reply or exception message, status '1' or '0'); an empty MobileNumber or an empty
        /// filled template returns before any request is made.
        /// </summary>
        public Tuple<string, string, string> SendSMS(string MessageType, SMSSettings objSMSSettings, string DeviceLogId, string MobileNumber, string EmployeeId, string EmployeeCode, string EmployeeDeviceCode, string EmployeeName, string LogDateTime, string AttDirection, string DeviceSName, string DeviceLocation, string CloudAccountName)
        {

            // Keeps the raw log time, because LogDateTime is reformatted below and
            // UpdateDeviceLogSMSFlag is given the value exactly as it came in.
            string LogDateTimeStart = LogDateTime;
            // MessageLogDAL is created but every write in this method goes through DeviceDAL.
            MessageLogDAL objMessageLogDAL = new MessageLogDAL();
            // Holds the reply of the most recent request, or its exception message. With several
            // numbers, only the last one is returned.
            string webResponseMessage = "";
            String strOutput = String.Empty;
            // Starts as success and switches to 0 only on an 'invalid' reply. With several
            // numbers, the returned value is whatever the last matching reply set.
            int SMSSentStatus = 1; // Sucessfully Sent SMS
            // An empty MobileNumber skips everything and returns ('', '', '1'), which callers
            // treat as nothing sent because Item2 is blank.
            if (MobileNumber != "")
            {
                // Converted before the empty check below, so an empty LogDateTime with a non-empty
                // number throws FormatException here. Every caller in this class passes a date.
                DateTime dtStarDate = Convert.ToDateTime(LogDateTime);


                string strLogTime, strLogdate, LogDateTimeInTwelveHourFormat = "";
                strLogTime = "";
                strLogdate = "";
                // Four renderings of the log time feed the placeholders. For a log at 14:05:09,
                // $$LogTime$$ becomes 14:05:09, $$LogDate$$ the dd-MMM-yyyy date, $$LogDateTime$$
                // both together, and $$LogDateTime12Hrs$$ the date with 02:05:09 PM.
                if (LogDateTime != "")
                {
                    strLogTime = Convert.ToDateTime(LogDateTime).ToString("HH:mm:ss");
                    strLogdate = Convert.ToDateTime(LogDateTime).ToString("dd-MMM-yyyy");
                    LogDateTime = Convert.ToDateTime(LogDateTime).ToString("dd-MMM-yyyy HH:mm:ss");
                    LogDateTimeInTwelveHourFormat = Convert.ToDateTime(dtStarDate).ToString("dd-MMM-yyyy hh:mm:ss tt");
                }

                // The stored password is decrypted once per call. It goes into the request URL and
                // is masked in the log line below.
                string SMSPassword = CommonFunction.Decrypt(objSMSSettings.SMSPassword);
                // Each message type has its own template in SMSSettings. An unknown type leaves
                // strOutput empty, so the method returns without sending.
                if (MessageType == "FirstIn")
                {
                    strOutput = objSMSSettings.FirstInText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName).Replace("$$LogDateTime12Hrs$$", LogDateTimeInTwelveHourFormat).Replace("$$LogDate$$", strLogdate).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime)
                        .Replace("$$DeviceLocation$$", DeviceLocation);


                }
                else if (MessageType == "LastOut")
                {
                    strOutput = objSMSSettings.LastOutText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName).Replace("$$LogDateTime12Hrs$$", LogDateTimeInTwelveHourFormat).Replace("$$LogDate$$", strLogdate).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime)
                        .Replace("$$DeviceLocation$$", DeviceLocation);
                }
                else if (MessageType == "AllInOut")
                {
                    // The AllInOut branch replaces the 12-hour token twice; the second replace
                    // finds nothing left to change.
                    strOutput = objSMSSettings.AllInOutText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName).Replace("$$LogDateTime12Hrs$$", LogDateTimeInTwelveHourFormat).Replace("$$LogDateTime12Hrs$$", LogDateTimeInTwelveHourFormat).Replace("$$LogDate$$", strLogdate).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime)
                        .Replace("$$DeviceLocation$$", DeviceLocation);
                }
                else if (MessageType == "NoPunches")
                {
                    // NoPunches does not substitute $$LogDateTime12Hrs$$, so that token, if
                    // present in NoPunchesText, is sent as written.
                    strOutput = objSMSSettings.NoPunchesText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$DeviceSName$$", DeviceSName).Replace("$$AttDirection$$", AttDirection).Replace("$$EmployeeName$$", EmployeeName).Replace("$$LogDate$$", strLogdate).Replace("$$LogTime$$", strLogTime).Replace("$$LogDateTime$$", LogDateTime)
                        .Replace("$$DeviceLocation$$", DeviceLocation);
                }

                // A blank result, from an empty template or an unknown type, returns three empty
                // strings, which callers treat as nothing sent.
                if (string.IsNullOrWhiteSpace(strOutput))
                {
                    return Tuple.Create("", "", "");
                }

                // Several numbers may be given separated by commas. Each gets its own request and
                // its own flag or record update.
                string[] allMobileNumbers = MobileNumber.Split(new char[] { ',' });
                foreach (string SingleMobileNumber in allMobileNumbers)
                {
                    // Each number has its own try, so a failed request for one number does not
                    // stop the others.
                    try
                    {
                        // The URL template's $$...$$ tokens take the account credentials, the
                        // sender id, one number and the message. Every '##' left in the URL
                        // becomes '&'.
                        var strMessageAddress = objSMSSettings.SMSURL.Replace("$$UserName$$", objSMSSettings.UserName).Replace("$$Password$$", SMSPassword).Replace("$$SenderId$$", objSMSSettings.SenderId).Replace("$$MobileNumber$$", SingleMobileNumber).Replace("$$MessageText$$", strOutput).Replace("##", "&");

                        // Per-number status passed to the flag update. It defaults to '1' and
                        // becomes '0' only on an 'invalid' reply.
                        string strSMSSentStatus = "1";
                        // The decrypted password is replaced with '****' in the logged URL
                        // whenever the password is not empty.
                        WriteLogFile("SendMessageAddress-->" + (string.IsNullOrEmpty(SMSPassword) ? strMessageAddress : strMessageAddress.Replace(SMSPassword, "****")), CloudAccountName, "");

                        // A new WebClient for each number, disposed after its single request.
                        using (WebClient client = new WebClient())
                        {
                            // HTTP GET whose reply body decides the status. A network or HTTP
                            // error throws and is caught below, so that number gets no flag or
                            // record update.
                            var webResponse = client.DownloadString(strMessageAddress);
                            webResponseMessage = webResponse;

                            // Replies are classified in this order. A reply containing 'invalid'
                            // in any case, but neither 'success' nor 'sent', is a failure.
                            // Otherwise SuccessStatusValue, 'Status=0,', 'success' or 'sent' mark
                            // success. A reply matching none of these leaves the per-number status
                            // at '1' and the returned status unchanged.
                            if (webResponse.ToLower().Contains("invalid") && !webResponse.ToLower().Contains("success") && !webResponse.ToLower().Contains("sent"))
                            {
                                strSMSSentStatus = "0";
                                SMSSentStatus = 0;
                            }
                            else if (webResponse.Contains(objSMSSettings.SuccessStatusValue))
                            {
                                strSMSSentStatus = "1";
                                SMSSentStatus = 1;
                            }
                            else if (webResponse.Contains("Status=0,"))
                            {
                                strSMSSentStatus = "1";
                                SMSSentStatus = 1;
                            }
                            else if (webResponse.ToLower().Contains("success"))
                            {
                                strSMSSentStatus = "1";
                                SMSSentStatus = 1;
                            }
                            else if (webResponse.ToLower().Contains("sent"))
                            {
                                strSMSSentStatus = "1";
                                SMSSentStatus = 1;
                            }
                        }

                        DeviceDAL objDeviceDAL = new DeviceDAL();
                        // No-punch messages record a row per employee and day. Other types update
                        // the SMSFlag on the device log found by EmployeeDeviceCode and the
                        // original log time, and that flag is what the all-punches job checks
                        // before sending again.
                        if (MessageType == "NoPunches")
                        {
                            objDeviceDAL.InsertEmployeeNoPunchSMSDetails(EmployeeId, dtStarDate.ToString("yyyy-MM-dd"), strSMSSentStatus, CloudAccountName);
                        }
                        else
                        {
                            objDeviceDAL.UpdateDeviceLogSMSFlag(EmployeeDeviceCode, LogDateTimeStart, strSMSSentStatus, CloudAccountName);
                        }

                    }
                    catch (Exception e)
                    {
                        try
                        {
                            // The exception text becomes the reply returned to the caller, so a
                            // failed request still yields a non-blank Item2 and therefore a
                            // message-log row. The status is not changed.
                            webResponseMessage = e.Message;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return Tuple.Create(strOutput, webResponseMessage, SMSSentStatus.ToString());
        }

        /// <summary>
        /// Queues performance reminders based on Perform_MasterSettings. There are up to four
        /// rounds, each enabled by a day count above zero: before and after the self-assessment end
        /// date, and before and after the manager-assessment end date. Only review rows whose
        /// LastUpdatedon is null are reminded. At the end it records the run and clears the running
        /// flag.
        /// </summary>
        public void SendReminderForPerformceApprasail(DataCollectorService objDataCollectorService)
        {
            string CompanyName = objDataCollectorService.CloudAccountName;
            // Settings query with no filter; every row of Perform_MasterSettings is read.
            string filterExp = "Select * from Perform_MasterSettings";
            DataTable dtsetting = new DataTable();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            dtsetting = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);
            int RemindBeforeEmployee = 0;
            int RemindAfterEmployee = 0;
            int RemindBeforeManager = 0;
            int RemindAfterManager = 0;

            SettingsDAL objSettingsDAL = new SettingsDAL();
            // SMTP settings are read once, and their host, port, SSL flag and credentials are
            // copied into every queued mail row.
            SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(CompanyName);
            // If the settings table has several rows, the last row's values win. With no rows, all
            // four counts stay 0 and no mail is sent. Values are read with Convert.ToInt16, so a
            // count above 32767 throws OverflowException.
            foreach (DataRow dr in dtsetting.Rows)
            {
                RemindBeforeEmployee = dr["RemindBeforeEmployee"] != System.DBNull.Value ? Convert.ToInt16(dr["RemindBeforeEmployee"]) : 0;
                RemindAfterEmployee = dr["RemindAfterEmployee"] != System.DBNull.Value ? Convert.ToInt16(dr["RemindAfterEmployee"]) : 0;
                RemindBeforeManager = dr["RemindBeforeManager"] != System.DBNull.Value ? Convert.ToInt16(dr["RemindBeforeManager"]) : 0;
                RemindAfterManager = dr["RemindAfterManager"] != System.DBNull.Value ? Convert.ToInt16(dr["RemindAfterManager"]) : 0;
            }
            DataTable dt = new DataTable();

            // Self reminder before the deadline covers rows where the days from today to
            // SelfAssesmentEndDate lie between 0 and RemindBeforeEmployee. With
            // RemindBeforeEmployee 3, end dates today or 1, 2 or 3 days ahead are included, and
            // DaysGap carries that count.
            if (RemindBeforeEmployee > 0)
            {
                // The count is inserted into the SQL text as an integer. The outer select drops
                // negative gaps, which are end dates already past.
                filterExp = "select * from (SELECT      distinct Perform_EmployeesPerformReview.EmployeeId,Perform_ReviewForm.ReviewFormId,ReviewFormName,SelfAssesmentEndDate,EmployeeName,Email,DateDiff(day,getdate(),Perform_ReviewForm.SelfAssesmentEndDate) as DaysGap FROM            Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId  where DateDiff(day,getdate(),SelfAssesmentEndDate)<=" + RemindBeforeEmployee.ToString() + " and ParticipantType='Self' and Perform_EmployeesPerformReview.LastUpdatedon is null) as a where   DaysGap>=0";
                DataTable employee = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);
                foreach (DataRow dr in employee.Rows)
                {
                    // The end date comes from the review form, so every participant of a form is
                    // reminded for the same date.
                    DateTime SelfAssesmentEndDate = Convert.ToDateTime(dr["SelfAssesmentEndDate"]);
                    string ReviewFormName = Convert.ToString(dr["ReviewFormName"]);
                    string EmployeeName = Convert.ToString(dr["EmployeeName"]);
                    string Email = Convert.ToString(dr["Email"]);
                    string DaysGap = Convert.ToString(dr["DaysGap"]);
                    // Subject shows the form name and the number of days left.
                    string subject = "Due days for Performence form " + ReviewFormName + " Due days -" + DaysGap;
                    // Plain-text body joined with Environment.NewLine, although it is queued with
                    // IsHTML 1.
                    string Body = "Hi " + EmployeeName + "," + Environment.NewLine + " This is a friendly reminder that your performance Self Assesment is due on " + SelfAssesmentEndDate.ToString("dd-MMM-yyyy") + ". if you have already completed your self assessment then please ignore this.";

                    // Every reminder goes through the mail queue with display name 'HR' and high
                    // priority 1. Addresses without '@' are dropped by InsertWeeklyMailEntries.
                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, Email, subject, Body, 1, 1, "", CompanyName, "");

                }
            }
            // Self reminder after the deadline counts the days since SelfAssesmentEndDate, from 0
            // up to RemindAfterEmployee. A deadline of today has a gap of 0, so it is matched by
            // both the before and the after round when both are enabled.
            if (RemindAfterEmployee > 0)
            {

                filterExp = "select * from (SELECT      distinct Perform_EmployeesPerformReview.EmployeeId,Perform_ReviewForm.ReviewFormId,ReviewFormName,SelfAssesmentEndDate,EmployeeName,Email,DateDiff(day,SelfAssesmentEndDate,getdate()) as DaysGap FROM            Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.EmployeeId = Employees.EmployeeId INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId  where DateDiff(day,SelfAssesmentEndDate,getdate())<=" + RemindAfterEmployee.ToString() + " and ParticipantType='Self' and Perform_EmployeesPerformReview.LastUpdatedon is null) as a where   DaysGap>=0";

                DataTable employee = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);
                foreach (DataRow dr in employee.Rows)
                {
                    DateTime SelfAssesmentEndDate = Convert.ToDateTime(dr["SelfAssesmentEndDate"]);
                    string ReviewFormName = Convert.ToString(dr["ReviewFormName"]);
                    string EmployeeName = Convert.ToString(dr["EmployeeName"]);
                    string Email = Convert.ToString(dr["Email"]);
                    string DaysGap = Convert.ToString(dr["DaysGap"]);
                    string subject = "over Due days for Performence form " + ReviewFormName + " over days -" + DaysGap;
                    // DaysGap here counts the days past the deadline and is placed after 'over due
                    // on' in the body.
                    string Body = "Hi " + EmployeeName + "," + Environment.NewLine + " This is a friendly reminder that your performance Self Assesment is over due on " + DaysGap + ". if you have already completed your self assessment then please ignore this.";

                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, Email, subject, Body, 1, 1, "", CompanyName, "");

                }

            }
            // Manager reminder before ManagerAssesmentEndDate, for participants other than 'Self'.
            // Employees is joined on ManagerId, so Email is the manager's address, while
            // Employees_1 supplies the reviewed employee's name. A manager with several pending
            // reviews gets one mail per review.
            if (RemindBeforeManager > 0)
            {
                filterExp = "select * from (SELECT DISTINCT Perform_EmployeesPerformReview.EmployeeId, Perform_EmployeesPerformReview.ManagerId, Perform_ReviewForm.ReviewFormId, Perform_ReviewForm.ReviewFormName, Perform_ReviewForm.ManagerAssesmentEndDate, Employees.Email, DATEDIFF(day, GETDATE(), Perform_ReviewForm.ManagerAssesmentEndDate) AS DaysGap, Employees_1.EmployeeName AS EmployeeName FROM            Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.ManagerId = Employees.EmployeeId INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN Employees AS Employees_1 ON Perform_EmployeesPerformReview.EmployeeId = Employees_1.EmployeeId WHERE        (DATEDIFF(day, GETDATE(), Perform_ReviewForm.ManagerAssesmentEndDate) <= " + RemindBeforeManager.ToString() + ") AND (Perform_EmployeesPerformReview.ParticipantType <> 'Self') AND (Perform_EmployeesPerformReview.LastUpdatedon IS NULL)) as a where   DaysGap>=0";

                DataTable employee = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);
                foreach (DataRow dr in employee.Rows)
                {
                    DateTime ManagerAssesmentEndDate = Convert.ToDateTime(dr["ManagerAssesmentEndDate"]);
                    string ReviewFormName = Convert.ToString(dr["ReviewFormName"]);
                    string EmployeeName = Convert.ToString(dr["EmployeeName"]);
                    string Email = Convert.ToString(dr["Email"]);
                    string DaysGap = Convert.ToString(dr["DaysGap"]);
                    string subject = "Due days for Performence form " + ReviewFormName + " Due days -" + DaysGap + " EmployeeName-" + EmployeeName;
                    // The manager body names the form and the reviewed employee and gives the days
                    // left.
                    string Body = "Hi," + Environment.NewLine + "The review form " + ReviewFormName + " for " + EmployeeName + " Manager Assesment is due with in " + DaysGap + " days. please make sure to provide your comments and rating";

                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, Email, subject, Body, 1, 1, "", CompanyName, "");

                }
            }

            // Manager reminder after the deadline, counting days past ManagerAssesmentEndDate up
            // to RemindAfterManager, with the same joins as the round before.
            if (RemindAfterManager > 0)
            {
                filterExp = "select * from (SELECT DISTINCT Perform_EmployeesPerformReview.EmployeeId, Perform_EmployeesPerformReview.ManagerId, Perform_ReviewForm.ReviewFormId, Perform_ReviewForm.ReviewFormName,Perform_ReviewForm.ManagerAssesmentEndDate, Employees.Email, DATEDIFF(day, Perform_ReviewForm.ManagerAssesmentEndDate, GETDATE()) AS DaysGap, Employees_1.EmployeeName AS EmployeeName FROM            Perform_EmployeesPerformReview INNER JOIN Employees ON Perform_EmployeesPerformReview.ManagerId = Employees.EmployeeId INNER JOIN Perform_ReviewForm ON Perform_EmployeesPerformReview.ReviewFormId = Perform_ReviewForm.ReviewFormId INNER JOIN Employees AS Employees_1 ON Perform_EmployeesPerformReview.EmployeeId = Employees_1.EmployeeId WHERE        (DATEDIFF(day, Perform_ReviewForm.ManagerAssesmentEndDate, GETDATE()) <= " + RemindAfterManager.ToString() + ") AND (Perform_EmployeesPerformReview.ParticipantType <> 'Self') AND (Perform_EmployeesPerformReview.LastUpdatedon IS NULL)) as a where   DaysGap>=0";
                DataTable employee = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);
                foreach (DataRow dr in employee.Rows)
                {
                    DateTime ManagerAssesmentEndDate = Convert.ToDateTime(dr["ManagerAssesmentEndDate"]);
                    string ReviewFormName = Convert.ToString(dr["ReviewFormName"]);
                    string EmployeeName = Convert.ToString(dr["EmployeeName"]);
                    string Email = Convert.ToString(dr["Email"]);
                    string DaysGap = Convert.ToString(dr["DaysGap"]);
                    string Body = "Hi," + Environment.NewLine + "The review form " + ReviewFormName + " for " + EmployeeName + " Manager Assesment is over due with in " + DaysGap + " days. please make sure to provide your comments and rating";
                    string subject = "over Due days for Performence form " + ReviewFormName + " over Due days -" + DaysGap + " EmployeeName-" + EmployeeName;


                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, Email, subject, Body, 1, 1, "", CompanyName, "");

                }

            }

            // Settings store today's date, and the shared list entry the full current time, before
            // the flag is cleared.
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendPerformenceReminderLastRun", DateTime.Now.ToString("yyyy-MM-dd"), CompanyName);
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendPerformenceReminderLastRun = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            objDataCollectorService.IsSendPerformenceReminderRunning = false;
        }

        /// <summary>
        /// For every working reporting manager, counts the reportees' leave, OD and
        /// attendance-regularization entries of the last two months, as returned by the leave,
        /// special-entry and device DALs. One reminder mail is queued when that total is above zero
        /// and the manager has an email. Each manager is handled in its own try/catch, so one
        /// failure does not stop the rest.
        /// </summary>
        public void SendReminderForReportingManager(DataCollectorService objDataCollectorService)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            EmployeeSpecialEntryDAL objEmployeeSpecialEntryDAL = new EmployeeSpecialEntryDAL();
            DeviceDAL objDeviceDAL = new DeviceDAL();



            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Subject, body and signature templates for the reminder. The subject takes the
            // manager's $$EmployeeCode$$ and $$EmployeeName$$.
            ManagerReminderDetails objManagerReminderDetails = objSettingsDAL.GetManagerReminderDetails(objDataCollectorService.CloudAccountName);

            WriteLogFile("Got Manager Reminder Details", objDataCollectorService.CloudAccountName, "");
            // SMTP settings are loaded once and used for every manager's mail.
            SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(objDataCollectorService.CloudAccountName);
            WriteLogFile("Got Mail Settings", objDataCollectorService.CloudAccountName, "");

            DataTable dt = new DataTable();

            // Distinct managers from EmployeeReportingManagers who are themselves working with
            // RecordStatus 1, together with their code, name and email.
            string Sqlstr = "SELECT distinct ReportingManagerId,EmployeeCode,EmployeeName,Email FROM EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.ReportingManagerId = Employees.EmployeeId where  Status='Working' and RecordStatus=1";
            objSettingsDAL.eTime_FillDataTable(Sqlstr, "", dt, objDataCollectorService.CloudAccountName);
            WriteLogFile("Reporting Manager Count - " + dt.Rows.Count, objDataCollectorService.CloudAccountName, "");
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    // Two comma lists of the manager's reportees: employee ids for the leave and
                    // OD lookups, and codes in device for the regularization lookup.
                    string AllEmployeeIdsByManagers = objEmployeeDAL.GetReportingEmployeesByManagerId(dr["ReportingManagerId"].ToString(), objDataCollectorService.CloudAccountName);
                    string AllEmployeeCodeInDeviceByManagers = objEmployeeDAL.GetReportingEmployeesByManagerId_EmployeeCodeInDevice(dr["ReportingManagerId"].ToString(), objDataCollectorService.CloudAccountName);

                    // A manager with no reportee ids is skipped without a mail.
                    if (!string.IsNullOrWhiteSpace(AllEmployeeIdsByManagers))
                    {

                        // A trailing comma is removed so the list can be passed on as is; for
                        // example, '12,15,' becomes '12,15'.
                        if (AllEmployeeIdsByManagers.EndsWith(","))
                        {
                            AllEmployeeIdsByManagers = AllEmployeeIdsByManagers.Remove(AllEmployeeIdsByManagers.LastIndexOf(","));
                        }
                        if (AllEmployeeCodeInDeviceByManagers.EndsWith(","))
                        {
                            AllEmployeeCodeInDeviceByManagers = AllEmployeeCodeInDeviceByManagers.Remove(AllEmployeeCodeInDeviceByManagers.LastIndexOf(","));
                        }


                        // The window runs from the same day two months ago up to today, and it is
                        // the same for all three lookups.
                        DataTable dtLeave = objEmployeeLeaveEntryDAL.GetEmployeeAppliedLeaveBwFromToDate(AllEmployeeIdsByManagers, DateTime.Now.AddMonths(-2).ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                        DataTable dtODEntry = objEmployeeSpecialEntryDAL.GetEmployeeAppliedODEntryBwFromDate(AllEmployeeIdsByManagers, DateTime.Now.AddMonths(-2).ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                        // The regularization lookup takes DateTime values and the device-code
                        // list, while the other two take yyyy-MM-dd text and employee ids.
                        DataTable dtAttendanceRegularization = objDeviceDAL.GetEmployeeAppliedAttRegularizeEntry(AllEmployeeCodeInDeviceByManagers, DateTime.Now.AddMonths(-2).Date, DateTime.Now.Date, objDataCollectorService.CloudAccountName);

                        // Example: 2 leave rows, 0 OD rows and 1 regularization row give 3, so a
                        // reminder is queued. The mail itself does not include the count.
                        int TotalCount = dtLeave.Rows.Count + dtODEntry.Rows.Count + dtAttendanceRegularization.Rows.Count;

                        WriteLogFile("Leave entries Pending approvals  Count - " + dtLeave.Rows.Count, objDataCollectorService.CloudAccountName, "");
                        WriteLogFile("OD entries Pending approvals  Count - " + dtODEntry.Rows.Count, objDataCollectorService.CloudAccountName, "");
                        WriteLogFile("Pending approvals  Count - " + TotalCount, objDataCollectorService.CloudAccountName, "");

                        if (TotalCount > 0)
                        {
                            try
                            {
                                // A DBNull email counts as blank.
                                string ToMailId = dr["Email"] == DBNull.Value ? "" : dr["Email"].ToString();

                                WriteLogFile("ToMailId - " + ToMailId, objDataCollectorService.CloudAccountName, "");
                                if (string.IsNullOrWhiteSpace(ToMailId))
                                {
                                    // This continue, inside the inner try, moves on to the next
                                    // manager.
                                    continue;
                                }
                                // A blank signature is set to '' so the Replace below cannot fail
                                // on null. The change stays on the settings object for the
                                // managers that follow.
                                if (string.IsNullOrWhiteSpace(objManagerReminderDetails.ManagerReminderSignature))
                                {
                                    objManagerReminderDetails.ManagerReminderSignature = "";
                                }
                                // Newlines become <br> because the mail is queued as HTML.
                                string strSignature = objManagerReminderDetails.ManagerReminderSignature.Replace("\n", "<br>");
                                WriteLogFile("Signature - " + strSignature, objDataCollectorService.CloudAccountName, "");

                                // The body is the configured text with <br> line breaks, two more
                                // breaks, and then the signature. It is the same for every
                                // manager.
                                string strBodyTemplate = objManagerReminderDetails.ManagerReminderBody.Replace("\n", "<br>") + "<br><br>" + strSignature;
                                WriteLogFile("BodyTemplate - " + strBodyTemplate, objDataCollectorService.CloudAccountName, "");

                                string subject = objManagerReminderDetails.ManagerReminderSubject.Replace("$$EmployeeCode$$", dr["EmployeeCode"].ToString()).Replace("$$EmployeeName$$", dr["EmployeeName"].ToString());
                                // A blank subject after replacement means no mail is queued for
                                // this manager.
                                if (!string.IsNullOrWhiteSpace(subject))
                                {
                                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ToMailId, subject,
                                 strBodyTemplate, 1, 1, "", objDataCollectorService.CloudAccountName, "");
                                }
                            }
                            catch (Exception exm)
                            {
                                WriteLogFile(exm.Message + Environment.NewLine + exm.StackTrace, objDataCollectorService.CloudAccountName, "");
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from the DAL lookups for one manager are logged, and the loop
                    // continues with the next manager.
                    WriteLogFile(ex.Message + Environment.NewLine + ex.StackTrace, objDataCollectorService.CloudAccountName, "");
                }
            }
            // The last run is recorded even when some managers failed.
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendReportingManagerReminderLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendReportingManagerReminderLastRun = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            objDataCollectorService.IsReportingManagerReminderRunning = false;
        }

        /// <summary>
        /// Queues an expiry alert for each employee document whose expiry date is today or within
        /// EmailAlertSentBeforeDays days. It goes to the employee, with the document type's
        /// EmailNotificationMailIds in copy. A mail is queued on each run while the document stays
        /// inside that window. Each row has its own try/catch.
        /// </summary>
        public void SendDocumentReminderExpirationMail(DataCollectorService objDataCollectorService)
        {
            // Logs through the method that ignores IsShowDataCollectorServiceLogs, so the start of
            // this job is always logged.
            WriteLogFileDocumentExpiration("SendDocumentReminderExpirationMail", objDataCollectorService.CloudAccountName);
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            SettingsDAL objSettingsDAL = new SettingsDAL();
            SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(objDataCollectorService.CloudAccountName);

            DataTable dt = new DataTable();
            // One row per employee document of working employees, joined to DocumentMaster for the
            // document name and the notification addresses.
            string Sqlstr = "SELECT EmployeeCode,EmployeeName,DocumentStartDate,EmailNotificationMailIds,EMail,EmailAlertSentBeforeDays,LastEmailAlertSentOn,DocumentExpiredOnDate,DocumentNumber,DocumentName FROM     EmployeeDocumentMaster INNER JOIN                   Employees ON EmployeeDocumentMaster.EmployeeId = Employees.EmployeeId INNER JOIN                   DocumentMaster ON EmployeeDocumentMaster.DocumentMasterId = DocumentMaster.DocumentMasterId  where Status='Working'  and RecordStatus=1";
            objSettingsDAL.eTime_FillDataTable(Sqlstr, "", dt, objDataCollectorService.CloudAccountName);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string EmployeeCode = dr["EmployeeCode"].ToString();
                    string EmployeeName = dr["EmployeeName"].ToString();
                    string ToMailId = dr["EMail"].ToString();
                    // A DBNull value makes Convert.ToInt16 throw InvalidCastException. The row's
                    // catch logs it, and the next document is tried.
                    int EmailAlertSentBeforeDays = Convert.ToInt16(dr["EmailAlertSentBeforeDays"]);
                    DateTime dLastEmailAlertSentDateTime = dr["LastEmailAlertSentOn"] != DBNull.Value ? Convert.ToDateTime(dr["LastEmailAlertSentOn"]) : Convert.ToDateTime("1900-01-01");
                    // A missing expiry date becomes the 1900 fallback, which lies before today, so
                    // no alert is sent for that document.
                    DateTime dDocumentExpiredDateTime = dr["DocumentExpiredOnDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["DocumentExpiredOnDate"]);

                    // A missing start date also falls back to 1900 and is shown as such in the
                    // mail.
                    DateTime dDocumentStartDate = dr["DocumentStartDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["DocumentStartDate"]);

                    string DocumentNumber = dr["DocumentNumber"].ToString();
                    string DocumentName = dr["DocumentName"].ToString();
                    // Copy addresses come from the document type, not the employee, so every
                    // employee with that document type shares them.
                    string ccMailId = dr["EmailNotificationMailIds"].ToString();


                    WriteLogFileDocumentExpiration("EmailAlertSentBeforeDays ->" + EmailAlertSentBeforeDays + " and DocumentExpiredOnDate ->" + dDocumentExpiredDateTime.Date.ToString("dd-MMM-yyyy HH:mm:ss") + " and EmailAlertSentBeforeDays ->" + EmailAlertSentBeforeDays, objDataCollectorService.CloudAccountName);
                    // Day gap from today to the expiry date as given by CommonFunction.DateDiff.
                    // If that gap is 5 and EmailAlertSentBeforeDays is 10, the alert is queued; a
                    // gap of 11 would not be.
                    double day = CommonFunction.DateDiff(DateInterval.Day, DateTime.Now.Date, dDocumentExpiredDateTime.Date);
                    // A zero or negative setting turns alerts off for that document.
                    if (EmailAlertSentBeforeDays > 0)
                    {
                        // The first check excludes documents that have already expired, so nothing
                        // is queued once the expiry date is past.
                        if (DateTime.Now.Date <= dDocumentExpiredDateTime.Date && day <= EmailAlertSentBeforeDays)
                        {

                            string subject1 = "Document Expiration Alert" + " - " + DocumentName + " Document Number - " + DocumentNumber;
                            string Body = "";


                            // The body is HTML built from fixed tables. Names and numbers go
                            // through WebUtility.HtmlEncode, so characters like < or & in them
                            // show as text.
                            Body = Body + "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Document Expiration Alert:</b> </td></tr></table>";

                            Body = Body + "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><hr /></td></tr><tr><td> Dear " + WebUtility.HtmlEncode(EmployeeName) + ",</td></tr><tr><td><br />Your " + WebUtility.HtmlEncode(DocumentName) + " is about to expire.  Details are as Below" + "<br /><br /></td></tr></table>";

                            Body = Body + "<table align='center'>";

                            Body = Body + "<tr><td> " + "DocumentNumber" + "</td><td>" + WebUtility.HtmlEncode(DocumentNumber) + "</td> </tr>";
                            Body = Body + "<tr><td> " + "DocumentName" + "</td><td>" + WebUtility.HtmlEncode(DocumentName) + "</td> </tr>";
                            // Dates are formatted without HTML encoding, since they contain only
                            // date characters.
                            Body = Body + "<tr><td>" + "StartDate:" + "</td><td>" + dDocumentStartDate.ToString("dd-MMM-yyyy") + "</td></tr>";
                            Body = Body + "<tr><td>" + "Expired On:" + "</td><td>" + dDocumentExpiredDateTime.ToString("dd-MMM-yyyy") + "</td></tr>";
                            Body = Body + "</table>";

                            Body = Body + " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply." + "</td></tr></table>";
                            // The two extra arguments fill ReplytoMailIds with '' and CMailIds
                            // with the document's notification addresses. The BCC slot gets ''.
                            InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ToMailId, subject1,
                            Body, 1, 1, "", objDataCollectorService.CloudAccountName, "", "",ccMailId);
                        }
                    }
                }
                catch (Exception exm)
                {
                    // Catches per-row failures, such as a DBNull or unparsable value, so the
                    // remaining documents are still checked.
                    WriteLogFile(exm.Message + Environment.NewLine + exm.StackTrace, objDataCollectorService.CloudAccountName, "");
                }

            }
            // DocumentExpirationMailLastRun is assigned a DateTime here, unlike most last-run
            // fields, which hold strings.
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "DocumentExpirationMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).DocumentExpirationMailLastRun = DateTime.Now;
            objDataCollectorService.IsSendDocumentExpirationMailRunning = false;
        }
        /// <summary>
        /// Walks every help-desk ticket not marked Resolved, newest first. A ticket at least
        /// AutoCloseAfterDays old is set to Resolved. Otherwise, a ticket at least its category's
        /// escalation days old that is not yet Escalated is set to Escalated and mailed to the
        /// category's escalation addresses, with its reviewers in copy. Each change also inserts an
        /// activity row. Tickets stay eligible every day until resolved, so an escalated ticket is
        /// later auto-closed once it reaches AutoCloseAfterDays.
        /// </summary>
        public void CloseAndEscalateTicket(DataCollectorService objDataCollectorService)
        {
            string CompanyName = objDataCollectorService.CloudAccountName;
            // EscalateTicket is selected here but only AutoCloseAfterDays is read from this
            // result.
            string filterExp = "Select AutoCloseAfterDays,EscalateTicket from Onboarding_HelpdeskMasterSetting";
            DataTable dtsetting = new DataTable();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            dtsetting = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);
            int AutoCloseAfterDays = 0;
            int EscalateAfterDays = 0;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // SMTP settings are loaded once and used for every escalation mail.
            SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(CompanyName);
            // Only the first settings row is read. With no row, AutoCloseAfterDays stays 0, which
            // turns auto-closing off.
            if(dtsetting!=null && dtsetting.Rows.Count > 0)
            {
                AutoCloseAfterDays = dtsetting.Rows[0]["AutoCloseAfterDays"] != System.DBNull.Value ? Convert.ToInt16(dtsetting.Rows[0]["AutoCloseAfterDays"]) : 0;
            }          

            // EscalateAfterDays is still 0 at this point; the real value is read per ticket below.
            WriteLogFile("AutoCloseAfterDays-" + AutoCloseAfterDays.ToString() + " and EscalateTicket-" + EscalateAfterDays.ToString(),objDataCollectorService.CloudAccountName,"CloseAndEscalateTicket");

            // Every non-resolved ticket is loaded, including ones already escalated, so they can
            // still be auto-closed.
            filterExp = "Select * from Onboarding_EmployeeHelpDeskTicket where TicketStatus!='Resolved' order by CreatedOn desc";
            DataTable dtTicket = new DataTable();
            dtTicket = objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName);

            WriteLogFile("Total Unsolved Ticket-" + dtTicket.Rows.Count, objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");
            CandidateDAL objCandidateDAL = new CandidateDAL();
            foreach (DataRow dr in dtTicket.Rows)
            {
                // Only the date part of CreatedOn is used for ageing, while the full time appears
                // in the mail.
                DateTime dCreatedOn = Convert.ToDateTime(dr["CreatedOn"]);
                int EmployeeHelpDeskTicketId = Convert.ToInt32(dr["EmployeeHelpDeskTicketId"]);
                string EmployeeId= Convert.ToString(dr["EmployeeId"]);
                // A new EmployeeDAL per ticket, also used later for the reviewer and escalation
                // lookups.
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                string EmployeeName = objEmployeeDAL.GetEmployeeNameByEmployeeId(EmployeeId, CompanyName);
                string IssueDescription = Convert.ToString(dr["IssueDescription"]);
                string TicketStatus = Convert.ToString(dr["TicketStatus"]);
                int HelpDeskCategoryId = Convert.ToInt32(dr["HelpDeskCategoryId"]);
                // Escalation days come from the ticket's help-desk category, so different
                // categories escalate at different ages.
                EscalateAfterDays = objCandidateDAL.GetEscalateAfterDays(HelpDeskCategoryId, objDataCollectorService.CloudAccountName);
                // Both dates are taken without their time part, so the time of creation does not
                // shift the count.
                int AgingDays = CommonFunction.DateDiff_int(DateInterval.Day, dCreatedOn.Date, DateTime.Now.Date);


                WriteLogFile("EmployeeHelpDeskTicketId-" + EmployeeHelpDeskTicketId.ToString() + " and AgingDays-"+ AgingDays.ToString(), objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");
                // Auto-close is checked first and wins. With AutoCloseAfterDays 10 and escalation
                // at 3, a ticket aged 4 days is escalated, and one aged 10 days is resolved even
                // if it was never escalated.
                if (AgingDays>= AutoCloseAfterDays && AutoCloseAfterDays>0)
                {
                    // The ticket id is an Int32 read from the row, so the UPDATE text holds only
                    // digits for it.
                    filterExp = "Update Onboarding_EmployeeHelpDeskTicket set TicketStatus='Resolved' where  EmployeeHelpDeskTicketId=" + EmployeeHelpDeskTicketId.ToString();
                    eTime_ExecuteNonQuery(filterExp, CompanyName);

                    WriteLogFile("EmployeeHelpDeskTicketId-" + EmployeeHelpDeskTicketId.ToString() + " has been auto close.", objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");

                    // The activity row records the closing with the ticket owner's EmployeeId and
                    // an empty EmployeeIds field.
                    filterExp = "Insert into Onboarding_EmpHelpDeskTicketActivity(EmployeeIds,EmployeeHelpDeskTicketId,Remarks,EmployeeId,UpdatedOn) values(''," + EmployeeHelpDeskTicketId.ToString() + ",'Ticket Is AutoResolved By System'," + EmployeeId + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
                    eTime_ExecuteNonQuery(filterExp, CompanyName);
                }
                else if (AgingDays >= EscalateAfterDays && EscalateAfterDays > 0 && TicketStatus!="Escalated")
                {
                    // Escalation also requires TicketStatus to differ from 'Escalated', so each
                    // ticket is escalated and mailed once.
                    WriteLogFile("EmployeeHelpDeskTicketId-" + EmployeeHelpDeskTicketId.ToString() + " Started for Escalation.", objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");

                    filterExp = "Update Onboarding_EmployeeHelpDeskTicket set TicketStatus='Escalated' where  EmployeeHelpDeskTicketId=" + EmployeeHelpDeskTicketId.ToString();
                    eTime_ExecuteNonQuery(filterExp, CompanyName);

                    filterExp = "Insert into Onboarding_EmpHelpDeskTicketActivity(EmployeeIds,EmployeeHelpDeskTicketId,Remarks,EmployeeId,UpdatedOn) values(''," + EmployeeHelpDeskTicketId.ToString() + ",'Ticket Is Auto Escalated By System'," + EmployeeId + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
                    eTime_ExecuteNonQuery(filterExp, CompanyName);


                    filterExp = "select EscalationMailIds from Onboarding_HelpdeskCategory where HelpDeskCategoryId="+ HelpDeskCategoryId.ToString();
                    // EscalationMailIds is the category's configured address text, used as the To
                    // value of the mail.
                    string EscalationMailIds = eTime_ExecuteScalarStr(filterExp, CompanyName);

                    WriteLogFile("EscalationMailIds-" + EscalationMailIds, objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");

                    filterExp = "SELECT       EmployeeCode,EmployeeName,HelpDeskCategoryName,EmployeeIds FROM            Onboarding_EmployeeHelpDeskTicket INNER JOIN Employees ON Onboarding_EmployeeHelpDeskTicket.EmployeeId = Employees.EmployeeId INNER JOIN  Onboarding_HelpdeskCategory ON Onboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId = Onboarding_HelpdeskCategory.HelpDeskCategoryId where EmployeeHelpDeskTicketId=" + EmployeeHelpDeskTicketId.ToString();
                    
                    // EmployeeIds on the ticket is a comma list of reviewer ids. Rows[0] expects
                    // the join to return the ticket, which needs the ticket's employee and
                    // category rows to exist.
                    string EmployeeIds =  objDataGridDAL.getDataGridRecordsWithSQL(filterExp, CompanyName).Rows[0]["EmployeeIds"].ToString();
                    string ReviewerNames = "";
                    string ReviewerMailIds = "";

                    // Blank entries from leading, trailing or doubled commas are skipped. Names
                    // and emails each keep a trailing comma, so two reviewers give 'A,B,'.
                    foreach (string Empid in EmployeeIds.Split(new[] { ',' }))
                    {
                        if(!string.IsNullOrWhiteSpace(Empid))
                        {
                            string EmployeeName1 = objEmployeeDAL.GetEmployeeNameByEmployeeId(Empid, CompanyName);
                            string Email = objEmployeeDAL.GetEmployeeEmailByEmployeeId(Empid, CompanyName);

                            ReviewerNames = ReviewerNames + EmployeeName1 + ",";
                            ReviewerMailIds = ReviewerMailIds + Email + ",";
                            
                        }
                    }

                    // Link to the ticket's activity page on the cloud host, with the ticket id and
                    // account name as query values.
                    string url = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/HelpdeskCategory/ReadActivityForWorkProcess?EmployeeHelpDeskTicketId=" + EmployeeHelpDeskTicketId.ToString() + "&CloudAccountName=" + CompanyName;
                    string subject = "Helpdesk ticket escalation";
                    string Body = "";

                    // The greeting name is looked up from the escalation address text.
                    string EscalationEmailName = objEmployeeDAL.GetEmployeeNameByEMail(EscalationMailIds, CompanyName);

                    WriteLogFile("ReviewerNames-" + ReviewerNames + " and ReviewerMailIds-" + ReviewerMailIds + " and EscalationEmpName " + EscalationEmailName + " and EscalationMailIds " + EscalationMailIds, objDataCollectorService.CloudAccountName, "CloseAndEscalateTicket");

                    // HTML body; the employee name, the issue text and the reviewer names are
                    // HTML-encoded before insertion.
                    Body = Body + "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Ticket Escalation:</b> </td></tr></table>";

                    // The body states the category's escalation days, so the mail shows the
                    // threshold that was crossed.
                    Body = Body + "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><hr /></td></tr><tr><td> Dear " + WebUtility.HtmlEncode(EscalationEmailName) + ",</td></tr><tr><td><br />Ticket has been Escalated, Since it is not resolved with the Escalation TimeFrame of " + EscalateAfterDays.ToString() + " Days. Details are as Below" + "<br /><br /></td></tr></table>";

                    Body = Body + "<table align='center'>";

                    Body = Body + "<tr><td> " + "Employee Name" + "</td><td>" + WebUtility.HtmlEncode(EmployeeName) + "</td> </tr>";
                    Body = Body + "<tr><td> " + "IssueDescription" + "</td><td>" + WebUtility.HtmlEncode(IssueDescription) + "</td> </tr>";
                    Body = Body + "<tr><td>" + "ReviewerNames:" + "</td><td>" + WebUtility.HtmlEncode(ReviewerNames) + "</td></tr>";
                    Body = Body + "<tr><td>" + "Raised On:" + "</td><td>" + dCreatedOn.ToString("dd-MMM-yyyy HH:mm") + "</td></tr>";
                    Body = Body + "<tr><td>" + "AgingDays:" + "</td><td>" + AgingDays.ToString() + "</td></tr>"; 
                    Body = Body + "<tr><td><a  target='_blank' href='" + url + "'>Click here for more Detail</a></td></tr>";
                    Body = Body + "</table>";

                    Body = Body + " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply." + "</td></tr></table>";


                    // The extra arguments put '' into ReplytoMailIds and the reviewers' addresses
                    // into CMailIds.
                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, EscalationMailIds, subject,
                       Body,1, 1, "",CompanyName, "","", ReviewerMailIds);



                }

            }
            // The last run and flag are updated only after every ticket has been processed.
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "CloseAndEscalateTicketLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).CloseAndEscalateTicketLastRun = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            objDataCollectorService.IsCloseAndEscalateTicketRunning = false;
        }

        /// <summary>
        /// Queues one mail per distinct device email address, listing that address's devices whose
        /// LastPing is more than 20 minutes old or missing. The enable flag and the day gap are
        /// checked again here.
        /// </summary>
        public void SendOfflineDeviceMail(DataCollectorService objDataCollectorService)
        {
            WriteLogFile(" Send Offline Device Mail", objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");
            string CompanyName = objDataCollectorService.CloudAccountName;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Re-check of the scheduler's conditions. When it fails, nothing below runs, including
            // the last-run update and the flag reset.
            if (Convert.ToBoolean(objDataCollectorService.IsSendOfflineDeviceMail) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendOfflineDeviceMailLastRun, DateTime.Now) > 1)
            {
                WriteLogFile(" IsSendOfflineDeviceMail - " + objDataCollectorService.IsSendOfflineDeviceMail, objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");


                string filterExp;

                // Offline means no ping in the last 20 minutes, or none at all: at 10:30 the
                // cut-off is 10:10:00.
                filterExp = "(LastPing<'" + DateTime.Now.AddMinutes(-20).ToString("yyyy-MM-dd HH:mm:ss") + "' or LastPing is null)";

                DataGridDAL objDataGridDAL = new DataGridDAL();
                DataTable objDeviceDataTable = objDataGridDAL.getDataGridRecords("Device", filterExp, "", "", CompanyName);

                // With no offline device, no mail is queued, but the last run is still recorded
                // below.
                if (objDeviceDataTable != null && objDeviceDataTable.Rows.Count > 0)
                {
                    WriteLogFile("SendOfflineDeviceMail objDeviceDataTable Count- " + objDeviceDataTable.Rows.Count, objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");

                    SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(CompanyName);
                    // Master settings are loaded here but the mail is built only from the device
                    // table and the template file.
                    MasterDetail objMasterDetail = objSettingsDAL.GetMasterSettingsDetails(CompanyName);

                    // Distinct values of the device 'email' column. Each address gets one mail
                    // covering all its offline devices.
                    foreach (DataRow drEmail in objDeviceDataTable.DefaultView.ToTable(true, new[] { "email" }).Rows)
                    {
                        string toMailId = drEmail["email"].ToString();
                        WriteLogFile("SendOfflineDeviceMail email - " + toMailId, objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");

                        // All offline devices for this address; their count goes into the subject
                        // and the template.
                        DataRow[] resultFilterByManager = objDeviceDataTable.Select("email= '" + toMailId + "' ");

                        int deviceCount = resultFilterByManager.Length;

                        DataTable dt = new DataTable();
                        dt.Columns.Add("DeviceFName");
                        dt.Columns.Add("SerialNumber");
                        dt.Columns.Add("LastPing");

                        foreach (DataRow row in resultFilterByManager)
                        {
                            DataRow NewRow = dt.NewRow();
                            NewRow["DeviceFName"] = Convert.ToString(row["DeviceFName"]);
                            NewRow["SerialNumber"] = Convert.ToString(row["SerialNumber"]);
                            // A missing LastPing is shown as the 1900 fallback text, so
                            // ConvertDataTableToHTML can still parse every LastPing value.
                            NewRow["LastPing"] = Convert.ToString(row["LastPing"])=="" ?"1900-01-01 00:00": Convert.ToDateTime(row["LastPing"]).ToString("yyyy-MM-dd HH:mm").ToString();
                            dt.Rows.Add(NewRow);
                        }
                        // Requires strHTMLTemplateDeviceOffline to point at the template file.
                        var tempdata = GeneratePgaeToHTML(dt, deviceCount);
                        WriteLogFile(" HtmlContent " + tempdata, objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");


                        // The subject reads 'We have detected your N device is Offline.', with N
                        // the device count.
                        InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMailId, "We have detected your " + deviceCount.ToString() + " device is Offline.", tempdata, 1, 1, "", CompanyName, "");

                        WriteLogFile(" after InsertWeeklyMailEntries ", objDataCollectorService.CloudAccountName, "SendOfflineDeviceMail");
                    }

                   
                }
                objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendOfflineDeviceMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), CompanyName);
                // Memory gets the current DateTime while settings get today's date text. Only this
                // object is updated, not the list entry found by account name.
                objDataCollectorService.SendOfflineDeviceMailLastRun = DateTime.Now;
                objDataCollectorService.IsSendOfflineDeviceMailRunning = false;

            }
        }


        /// <summary>
        /// Reads the whole offline-device template from the file named by
        /// strHTMLTemplateDeviceOffline, puts the count into $$DeviceCount$$ and the rendered table
        /// into $$table$$.
        /// </summary>
        public string GeneratePgaeToHTML(DataTable objDataTable, int DeviceCount)
        {

            var getHtml = new StreamReader(strHTMLTemplateDeviceOffline).ReadToEnd().Replace("$$DeviceCount$$", DeviceCount.ToString());

            var row = ConvertDataTableToHTML(objDataTable);
            return getHtml.Replace("$$table$$", row);
        }

        /// <summary>
        /// Renders a one-column HTML table with inline styles: a header cell 'Device', then per row
        /// the device name, the serial number in bold and LastPing as yyyy-MM-dd HH:mm. The table
        /// must have DeviceFName, SerialNumber and LastPing columns, and every LastPing must parse
        /// as a date.
        /// </summary>
        public string ConvertDataTableToHTML(DataTable dt)
        {
            string html = @"<table role='presentation' border='0' cellpadding='0' cellspacing='0' style='border-collapse: separate; mso-table-lspace: 0pt; mso-table-rspace: 0pt; min-width: 100%; width: 100%;' width='100%'>";
            html += "<tbody>";
            html += @"<tr><th style = 'border: 1px solid #ddd; padding: 8px; padding-top: 12px; padding-bottom: 12px; text-align: center; background-color: #04AA6D; color: white;' align = 'center' bgcolor = '#04AA6D'>Device</th></tr> ";

            foreach (DataRow item in dt.Rows)
            {
                html += "<tr style='background-color: #f2f2f2;' bgcolor='#f2f2f2'>";
                // Name and serial are HTML-encoded, while LastPing is parsed and formatted again.
                html += "<td style='font-family: sans-serif; font-size: 14px; vertical-align: top; border: 1px solid #ddd; padding: 8px;' valign='top'>" + WebUtility.HtmlEncode(item["DeviceFName"].ToString()) + "<p class='align-left' style='font-family: sans-serif; font-weight: normal; margin: 0; margin-bottom: 10px; text-align: left; font-size: 14px;'></p><p class='align-left' style='font-family: sans-serif; font-weight: normal; margin: 0; margin-bottom: 10px; text-align: left; font-size: 14px;'><strong>" + WebUtility.HtmlEncode(item["SerialNumber"].ToString()) + "</strong></p><p class='align-left' style='font-family: sans-serif; font-weight: normal; margin: 0; margin-bottom: 10px; text-align: left; font-size: 14px;'>" + Convert.ToDateTime(item["LastPing"]).ToString("yyyy-MM-dd HH:mm").ToString() + "</p></td>";
                html += "</tr>";
            }
            html += "</tbody>";
            html += "</table>";
            return html;
        }

        /// <summary>
        /// Mails each employee their attendance row for every day in a range that starts from the
        /// last run. When SendMailReportToAbsent is on, it also mails each reporting manager a CSV
        /// of their reportees' rows for that day. Columns come from the attendance send-in-mail
        /// settings, and rows come from AttendanceLogsCloudMailer.
        /// </summary>
        public void SendAllEmployesMail(DataCollectorService objDataCollectorService)
        {
            string CompanyName = objDataCollectorService.CloudAccountName;
            SettingsDAL objSettingsDAL = new SettingsDAL();

            // Repeats the scheduler's conditions. When they fail, no work is done and the running
            // flag keeps its value.
            if (Convert.ToBoolean(objDataCollectorService.SendMailAll) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendMailAllSchedule) && CommonFunction.DateDiff(DateInterval.Day, objDataCollectorService.SendMailAllLastRun, DateTime.Now) > 1)
            {


                // The stored last run may carry a 'Last Run at ' prefix, which is removed before
                // parsing.
                DateTime fromDate1 = Convert.ToDateTime(objDataCollectorService.SendMailAllLastRun.Replace("Last Run at ", ""));

                DateTime dtFromDate, dtToDate;

                dtToDate = DateTime.Now.Date;

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                SettingsDAL objSettingsDALAllEmployeesMail = new SettingsDAL();
                SettingsDAL objSettingsDAL_MailReport = new SettingsDAL();

                // IsIncludeLastRunAutoMailer decides whether the last-run day itself is mailed
                // again, and IsIncludeCurrentDayInMailer decides whether today is included.
                bool IsIncludeMaxDateInOuts = Convert.ToBoolean(objDataCollectorService.IsIncludeLastRunAutoMailer);
                bool IsIncludeCurrentDay = Convert.ToBoolean(objDataCollectorService.IsIncludeCurrentDayInMailer);

                string EmployeeIds = "", DepartmentIds = "", LocationIds = "";

                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                // Example: last run on day 10, today day 13, both flags false, gives a range from
                // day 11 to day 12. With both flags true, the range is day 10 to day 13.
                if (IsIncludeMaxDateInOuts == false)
                {
                    fromDate1 = Convert.ToDateTime(fromDate1);
                    fromDate1 = fromDate1.AddDays(1);
                }
                if (IsIncludeCurrentDay == false)
                {
                    dtToDate = Convert.ToDateTime(dtToDate);
                    dtToDate = dtToDate.AddDays(-1);
                }

                dtFromDate = Convert.ToDateTime(fromDate1);
                // dtLogFromDate and dtLogToDate are used only in the log line.
                DateTime dtLogFromDate = dtFromDate.AddDays(-1);
                DateTime dtLogToDate = DateTime.Now.Date;


                // Written through log4net directly, not through WriteLogFile, so it ignores
                // IsShowDataCollectorServiceLogs.
                log.Info("{" + DateTime.Now.ToString() + "} Sending mail for AllEmployees FromDate - " + dtLogFromDate.ToString("yyyy-MM-dd") + " and ToDate - " + dtLogToDate.ToString("yyyy-MM-dd"));

                objEmployeeDAL.GetEmployeeIdsDepartmentIds("", ref EmployeeIds, ref DepartmentIds, ref LocationIds, CompanyName);
                DataGridDAL objDataGridDAL = new DataGridDAL();

                // One load for the whole range; each day is then filtered out of drV in memory.
                string filterExp = "AttendanceDate between #" + fromDate1.ToString("yyyy-MM-dd") + " 00:00# and #" + dtToDate.ToString("yyyy-MM-dd") + " 23:59:59#";
                DataTable drV = objDataGridDAL.getDataGridRecords("AttendanceLogsCloudMailer", filterExp, fromDate1.ToString("yyyy-MM-dd"), dtToDate.ToString("yyyy-MM-dd"), CompanyName);


                DataTable dtMailSettings = objSettingsDAL_MailReport.GetAttendanceSendInMailDetails_DataTable(CompanyName);

                SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(CompanyName);
                // MemoAllEmpText, MemoAllEmpSubject and MemoAllEmpSignature from these master
                // settings form every employee mail.
                MasterDetail objMasterDetail = objSettingsDAL.GetMasterSettingsDetails(CompanyName);

                string strHeader = "<tr style='background-color:gray'>";
                string strRow = "<tr>";
                string strFields = "";
                string strFieldsOrder = "";

                WriteLogFile("Actual Content Header Started", CompanyName, "");

                // The photo column comes first in every mail table; its $$EmployeePhoto$$ token is
                // filled per employee.
                strHeader = strHeader + "<th style='border: 1px solid black;'>EmployeePhoto</th>";
                strRow = strRow + "<td style='border: 1px solid black;'><img src='$$EmployeePhoto$$' alt='Avatar' style='vertical-align: middle; width: 100px;  height: 100px;  border-radius: 50%;'></td>";

                foreach (DataRow dr in dtMailSettings.Rows)
                {
                    string AttSendInMailSettings_panelAttendance_FieldName = dr["Field"].ToString();

                    // Each settings Field value is split on '$': the part after the first '$' is
                    // the column name used as a $$token$$, and the part after the second is the
                    // header text. A value such as 'x$LateBy$Late By' gives the token $$LateBy$$
                    // and the header 'Late By'. A value with fewer than two '$' throws
                    // IndexOutOfRangeException.
                    string strGetField = AttSendInMailSettings_panelAttendance_FieldName.Split('$')[1].ToString();
                    string strFieldName = AttSendInMailSettings_panelAttendance_FieldName.Split('$')[2].ToString();

                    // strFields becomes the CSV header line and strFieldsOrder the CSV row
                    // pattern, both with a trailing comma; for example, 'Date,Late By,' and
                    // '$$AttendanceDate$$,$$LateBy$$,'.
                    strFields = strFields + strFieldName + ",";
                    strFieldsOrder = strFieldsOrder + "$$" + strGetField + "$$,";

                    strHeader = strHeader + "<th style='border: 1px solid black;'>" + strFieldName + "</th>";
                    strRow = strRow + "<td style='border: 1px solid black;'>$$" + strGetField + "$$</td>";


                }


                strHeader = strHeader + "</tr>";
                strRow = strRow + "</tr>";

                WriteLogFile("HTML Content", CompanyName, "");

                // Day loop. dtFromDate advances at the bottom, so a continue anywhere in this loop
                // body would skip that advance.
                while (dtFromDate <= dtToDate)
                {
                    // Rows of drV for the current day, matched on the AttendanceDate value.
                    DataRow[] resultFilterByManager = drV.Select("AttendanceDate='" + dtFromDate.ToString("yyyy-MM-dd ") + " 00:00'");
                    DataTable dt1 = new DataTable();
                    // CopyToDataTable throws on an empty array, so an empty day keeps a table with
                    // no columns, and the loops below do nothing for it.
                    if (resultFilterByManager.Length > 0)
                    { dt1 = resultFilterByManager.CopyToDataTable(); }


                    // Rebuilt each day: the company logo above a table of the header row and one
                    // templated data row.
                    string strMemoHTMLTemplateEmpList = @"<div><img src='$$CompanyLogo$$' /></div>" + "<div>" + "<table cellpadding='2' cellspacing='2'>" + strHeader + strRow + "</table></div>";

                    // Uses the account's PayslipLogo.jpg when that file exists under
                    // EmployeePhotoCloudPath, and otherwise the default logo. Either image is
                    // linked by URL on the cloud host.
                    if (File.Exists(eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Company Logos//" + CompanyName + "//PayslipLogo.jpg"))

                        strMemoHTMLTemplateEmpList = strMemoHTMLTemplateEmpList.Replace("$$CompanyLogo$$", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Company%20Logos/" + CompanyName + "/PayslipLogo.jpg");
                    else
                        strMemoHTMLTemplateEmpList = strMemoHTMLTemplateEmpList.Replace("$$CompanyLogo$$", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Images/logo-RGB.jpg");


                    foreach (DataRow row in dt1.Rows)
                    {
                        try
                        {
                            // A fresh copy of the day's template for each employee, so one
                            // employee's values never reach the next mail.
                            string strMemoHtmlContent = strMemoHTMLTemplateEmpList;

                            string EmployeeId = row["EmployeeId"].ToString();
                            string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                            string EmployeeName = Convert.ToString(row["EmployeeName"]);
                            string toMailId = row["Email"] == DBNull.Value ? "" : Convert.ToString(row["Email"]);
                            string strHTMLEmpPhoto = "";
                            // The photo file name is the EmployeeCode. Without that file, the
                            // shared no-photo image is linked.
                            if (File.Exists(eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Employee Photos//" + CompanyName + "//" + EmployeeCode + ".jpg"))
                                strHTMLEmpPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Employee%20Photos/" + CompanyName + "//" + EmployeeCode + ".jpg";
                            else
                                strHTMLEmpPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Employee%20Photos//noPhoto.jpg";

                            strMemoHtmlContent = strMemoHtmlContent.Replace("$$EmployeePhoto$$", strHTMLEmpPhoto);

                            // Employees without an email are skipped. The per-row catch below logs
                            // other failures, and the loop goes on.
                            if (string.IsNullOrWhiteSpace(toMailId))
                            {
                                continue;
                            }



                            // Replaces $$ColumnName$$ for every column of the row, not only the
                            // configured ones. Tokens for settings fields that are not columns
                            // stay in the text.
                            foreach (DataColumn dc in dt1.Columns)
                            {
                                // ½ is written as 1/2 in every value.
                                string strGetValue = row[dc.ColumnName].ToString().Replace("½", "1/2");
                                if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                {
                                    strGetValue = ConvertMinuteToProperFormat(Convert.ToDouble(strGetValue));
                                }
                                else if (dc.ColumnName == "AttendanceDate")
                                {
                                    strGetValue = Convert.ToDateTime(strGetValue).ToString("dd-MMM-yyyy");
                                }
                                else if (dc.ColumnName == "StatusCode")
                                {
                                    // StatusCode fractions ¾, ½ and ¼ become 3/4, 1/2 and 1/4.
                                    strGetValue = strGetValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                }
                                strMemoHtmlContent = strMemoHtmlContent.Replace("$$" + dc.ColumnName + "$$", strGetValue);

                            }
                            // The body is MemoAllEmpText, a newline, the filled table, a newline,
                            // and the signature with <br> line breaks.
                            string strMemoBodyText = objMasterDetail.MemoAllEmpText + Environment.NewLine + strMemoHtmlContent;
                            string sendMailSubject = objMasterDetail.MemoAllEmpSubject.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$", dtFromDate.ToString("dd-MMM-yyyy"));

                            // Fallback subject for when the configured subject is blank.
                            if (string.IsNullOrWhiteSpace(sendMailSubject))
                            {
                                sendMailSubject = "Employee Attendance Details Date-" + dtFromDate.ToString("dd-MMM-yyyy");
                            }

                            string strSignature = objMasterDetail.MemoAllEmpSignature.Replace("\n", "<br>");

                            strMemoBodyText = strMemoBodyText + Environment.NewLine + strSignature;


                            WriteLogFile("MemoAllEmpBodyText Started.", CompanyName, "");

                            // Queued with IsHighPriority 0, unlike most other mails in this class.
                            InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMailId, sendMailSubject, strMemoBodyText, 1, 0, "", CompanyName, "");

                            WriteLogFile(" EmployeeName - " + EmployeeName + " and Email " + toMailId, CompanyName, "");
                        }
                        catch (Exception exMail)
                        {
                            WriteLogFile(" strMessage Error Message-" + exMail.Message, CompanyName, "");
                        }
                    }

                    // Manager CSVs are sent only when the SendMailReportToAbsent setting is true
                    // and the day has rows. The setting is read again for every day.
                    if (Convert.ToBoolean(objSettingsDAL_MailReport.GetSettingsScalerBool("DataCollectorService", "SendMailReportToAbsent", CompanyName)) && dt1.Rows.Count > 0)
                    {
                        string strEmployeeIDs = "";

                        foreach (DataRow drEmployeeIds in dt1.Rows)
                        {
                            strEmployeeIDs = strEmployeeIDs + drEmployeeIds["EmployeeId"].ToString().Trim() + ",";
                        }


                        // Cannot be blank here, because each row appends at least a comma; taking
                        // this continue would skip the date advance at the bottom of the loop.
                        if (string.IsNullOrWhiteSpace(strEmployeeIDs))
                        {
                            continue;
                        }


                        if (strEmployeeIDs.EndsWith(","))
                        {
                            strEmployeeIDs = strEmployeeIDs.Remove(strEmployeeIDs.LastIndexOf(","));
                        }


                        // Distinct reporting managers of the day's employees.
                        DataTable dtReportingManager = objEmployeeDAL.GetDistinctReportToIdsEmailDataTable(strEmployeeIDs, CompanyName);


                        // CSV files are written under EmployeePhotoCloudPath in OutPutFile, which
                        // is created on first use.
                        string strPath = eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "OutPutFile";


                        if (!Directory.Exists(strPath))
                        {
                            Directory.CreateDirectory(strPath);
                        }



                        foreach (DataRow drR in dtReportingManager.Rows)
                        {
                            string strReportingManagerId = drR["ReportingManagerId"].ToString();
                            // All reportee ids of this manager; the Select keeps only those that
                            // appear in the day's rows.
                            string strEmployeeIdsByReportingManger = objEmployeeDAL.GetDistinctEmployeeidsByReportingManagerId(strReportingManagerId, CompanyName);

                            StringBuilder strReportlogsMail = new StringBuilder();

                            strReportlogsMail.AppendLine(strFields);

                            // Each reportee row fills the strFieldsOrder pattern with the same
                            // value conversions as the mail table and becomes one CSV line under
                            // the header line. Values are written unquoted.
                            foreach (DataRow dr in dt1.Select("EmployeeId in ("+ strEmployeeIdsByReportingManger + ")"))
                            {
                                string strRow1 = strFieldsOrder;
                                foreach (DataColumn dc in dt1.Columns)
                                {
                                    string strGetValue = dr[dc.ColumnName].ToString().Replace("½", "1/2");
                                    if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                    {
                                        strGetValue = ConvertMinuteToProperFormat(Convert.ToDouble(strGetValue));
                                    }
                                    else if (dc.ColumnName == "AttendanceDate")
                                    {
                                        strGetValue = Convert.ToDateTime(strGetValue).ToString("dd-MMM-yyyy");
                                    }
                                    else if (dc.ColumnName == "StatusCode")
                                    {
                                        strGetValue = strGetValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                    }

                                    strRow1 = strRow1.Replace("$$" + dc.ColumnName + "$$", strGetValue);

                                }
                                strReportlogsMail.AppendLine(strRow1);
                            }
                            try
                            {
                                // The name joins the account, '_AllEmployee_', a timestamp to
                                // hundredths of a second and the manager id, so files for
                                // different managers in the same moment get different names.
                                string filename1 = strPath + "\\" + objDataCollectorService.CloudAccountName + "_AllEmployee_" + DateTime.Now.ToString("yyyyMMddHHmmssff") + "_" + strReportingManagerId + ".csv";

                                string strManagerSignature = objMasterDetail.MemoAllEmpSignature.Replace("\n", "<br>");

                                // The file is written before the address lookup, so a CSV is kept
                                // even when the manager has no email.
                                File.WriteAllText(filename1, strReportlogsMail.ToString());

                                string ReportToMailId = objEmployeeDAL.GetEmployeeEmailByEmployeeId(strReportingManagerId, CompanyName);

                                string ManagerSubject = "Employee Attendance Summary-" + dtFromDate.ToString("dd-MMM-yyyy");
                                // The manager mail body is only the signature; the CSV is passed
                                // as the attachment path.
                                if (!string.IsNullOrWhiteSpace(ReportToMailId))
                                {
                                    InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ReportToMailId, ManagerSubject, strManagerSignature, 1, 0, filename1, CompanyName, "");
                                }
                            }
                            catch (Exception)
                            {
                            }


                        }
                    }

                    dtFromDate = dtFromDate.AddDays(1);
                }
                // Today's date goes into both settings and the list entry, and the next range
                // starts from it.
                objSettingsDALAllEmployeesMail.UpdateSettingsScaler("DataCollectorService", "SendMailAllLastRun", DateTime.Now.ToString("yyyy-MM-dd"), CompanyName);
                eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendMailAllLastRun = DateTime.Now.ToString("yyyy-MM-dd");
                objDataCollectorService.IsSendAllEmployeeMailRunning = false;
            }
        }

        /// <summary>
        /// The same pattern as SendAllEmployesMail, for late-coming or early-going days. Each
        /// employee with LateBy or EarlyBy above zero and Present above zero gets a mail per day,
        /// and when SendMailReportToLate is on, each reporting manager gets a CSV. Everything runs
        /// in one try, so an error ends the day loop, but the last run and flag are still updated
        /// after the catch.
        /// </summary>
        private void SendMailLateComingEarlyGoing(DataCollectorService objDataCollectorService)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            try
            {
                string CompanyName = objDataCollectorService.CloudAccountName;
                WriteLogFile("Sending Mail Started for LateComingEarlyGoing", objDataCollectorService.CloudAccountName, "");
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                // The start date comes from this freshly fetched settings object rather than the
                // scheduler's in-memory one.
                DataCollectorService objDataCollectorService1 = objSettingsDAL.GetDataCollectorServiceDetails(CompanyName);
                WriteLogFile("Fetch Details for GetDataCollectorServiceDetails", objDataCollectorService.CloudAccountName, "");
                string EmployeeIds = "", DepartmentIds = "", LocationIds = "";

                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();

                // The range runs from the last-run day itself to today, with no include or exclude
                // flags, so both the last-run day and today are mailed.
                DateTime dtFromDate = Convert.ToDateTime(objDataCollectorService1.SendMailLateEarlyLastRun.Replace("Last Run at ", ""));
                DateTime dtToDate = DateTime.Now.Date;

                DateTime dtLogFromDate = Convert.ToDateTime(dtFromDate);
                dtLogFromDate = dtLogFromDate.AddDays(-1);
                DateTime dtLogToDate = DateTime.Now.Date;

                WriteLogFile("Sending Mail for FromDate " + dtLogFromDate.ToString("yyyy-MM-dd") + " and toDate " + dtLogToDate.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName, "");
                objEmployeeDAL.GetEmployeeIdsDepartmentIds("", ref EmployeeIds, ref DepartmentIds, ref LocationIds, CompanyName);

                DataTable dsEmployee = new DataTable();
                SettingsDAL objSettingsDALLateComing = new SettingsDAL();
                SMTPMailSetting objSMTPMailSetting = objSettingsDALLateComing.GetMailSettingsDetails(CompanyName);
                MasterDetail objMasterDetailMailSettings = objSettingsDALLateComing.GetMasterSettingsDetails(CompanyName);
                DataGridDAL objDataGridDALLateComing = new DataGridDAL();

                // Late or early by more than zero while present; absent days are excluded.
                string filterExp = "AttendanceDate between #" + dtFromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + dtToDate.ToString("yyyy-MM-dd") + " 23:59:59# and (LateBy>0 or EarlyBy>0) and Present>0";

                DataTable LateComing = objDataGridDALLateComing.getDataGridRecords("AttendanceLogsCloudMailer", filterExp, dtFromDate.ToString("yyyy-MM-dd"), dtToDate.ToString("yyyy-MM-dd"), CompanyName);

                string Earlycomfilter = "AttendanceDate between #" + dtFromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + dtToDate.ToString("yyyy-MM-dd") + " 23:59:59# and (MissedOutPunch=1 or MissedInPunch=1) ";
                DataTable EarlyComing = objDataGridDALLateComing.getDataGridRecords("AttendanceLogsCloudMailer", filterExp, dtFromDate.ToString("yyyy-MM-dd"), dtToDate.ToString("yyyy-MM-dd"), CompanyName);


                // Read once before the day loop, unlike the all-employee job, which reads its
                // setting again every day.
                bool IsSendMailToReportingManager = Convert.ToBoolean(objSettingsDALLateComing.GetSettingsScalerBool("DataCollectorService", "SendMailReportToLate", CompanyName));
                // Columns come from the customize-report settings, not the send-in-mail settings
                // used for the all-employee mail.
                DataTable dtMailSettings = objSettingsDALLateComing.GetAttendanceCustomizeReportSettingsDetails_DataTable(CompanyName);
                string strHeader = "<tr style='background-color:gray'>";
                string strRow = "<tr>";

                strHeader = strHeader + "<th style='border: 1px solid black;'>EmployeePhoto</th>";
                strRow = strRow + "<td style='border: 1px solid black;'><img src='$$EmployeePhoto$$' alt='Avatar' style='vertical-align: middle; width: 100px;  height: 100px;  border-radius: 50%;'></td>";

                string strFields = "";
                string strFieldsOrder = "";

                foreach (DataRow dr in dtMailSettings.Rows)
                {
                    string AttSendInMailSettings_panelAttendance_FieldName = dr["Field"].ToString();

                    string strGetField = AttSendInMailSettings_panelAttendance_FieldName.Split('$')[1].ToString();
                    string strFieldName = AttSendInMailSettings_panelAttendance_FieldName.Split('$')[2].ToString();

                    strFields = strFields + strFieldName + ",";
                    strFieldsOrder = strFieldsOrder + "$$" + strGetField + "$$,";


                    strHeader = strHeader + "<th style='border: 1px solid black;'>" + strFieldName + "</th>";
                    strRow = strRow + "<td style='border: 1px solid black;'>$$" + strGetField + "$$</td>";


                }

                strHeader = strHeader + "</tr>";
                strRow = strRow + "</tr>";

                WriteLogFile(strHeader + strRow, objDataCollectorService.CloudAccountName, "");
                while (dtFromDate <= dtToDate)
                {
                    DataRow[] resultFilterByManager = LateComing.Select("AttendanceDate='" + dtFromDate.ToString("yyyy-MM-dd ") + " 00:00'");


                    DataTable dt1 = new DataTable();
                    // Same empty-day guard for CopyToDataTable as in the all-employee mail.
                    if (resultFilterByManager.Length > 0)
                    { dt1 = resultFilterByManager.CopyToDataTable(); }

                    WriteLogFile("{" + DateTime.Now.ToString() + "}total Late\\Early Mail count for Date " + dtFromDate.ToString("dd-MMM-yyyy") + ":" + dt1.Rows.Count, objDataCollectorService.CloudAccountName, "");

                    string getMemoHTMLTemplateLateEarly = @"<div><img src='$$CompanyLogo$$' /></div>" + "<div>" + "<table cellpadding='2' cellspacing='2'>" + strHeader + strRow + "</table></div>";

                    if (File.Exists(eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Company Logos//" + CompanyName + "//PayslipLogo.jpg"))

                        getMemoHTMLTemplateLateEarly = getMemoHTMLTemplateLateEarly.Replace("$$CompanyLogo$$", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Company%20Logos/" + CompanyName + "/PayslipLogo.jpg");
                    else
                        getMemoHTMLTemplateLateEarly = getMemoHTMLTemplateLateEarly.Replace("$$CompanyLogo$$", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Images/logo-RGB.jpg");


                    foreach (DataRow row in dt1.Rows)
                    {
                        // A fresh template copy for each employee, so values and photos do not
                        // carry over.
                        string getMemoHTMLTemplateLateEarly1 = getMemoHTMLTemplateLateEarly;

                        string EmployeeId = row["EmployeeId"].ToString();
                        string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                        string EmployeeName = Convert.ToString(row["EmployeeName"]);
                        string strHTMLEmpPhoto = "";
                        if (File.Exists(eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Employee Photos//" + CompanyName + "//" + EmployeeCode + ".jpg"))
                            strHTMLEmpPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Employee%20Photos/" + CompanyName + "//" + EmployeeCode + ".jpg";
                        else
                            strHTMLEmpPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Employee%20Photos//noPhoto.jpg";

                        getMemoHTMLTemplateLateEarly1 = getMemoHTMLTemplateLateEarly1.Replace("$$EmployeePhoto$$", strHTMLEmpPhoto);
                        WriteLogFile("{" + DateTime.Now.ToString() + "}Send Late\\Early for EmployeeCode-" + EmployeeCode + " FromDate " + dtFromDate.ToString() + " to ToDate " + dtToDate.ToString(), objDataCollectorService.CloudAccountName, "");

                        // The address is looked up per employee through
                        // GetEmployeeeMailByEmployeeId instead of being read from the row.
                        string toMailId = objEmployeeDAL.GetEmployeeeMailByEmployeeId(EmployeeId, CompanyName);

                        if (!string.IsNullOrWhiteSpace(toMailId))
                        {
                            string strMemoEmpBodyText = "";
                            foreach (DataColumn dc in dt1.Columns)
                            {
                                string strGetValue = row[dc.ColumnName].ToString();
                                if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                {
                                    strGetValue = ConvertMinuteToProperFormat(Convert.ToDouble(strGetValue));
                                }
                                else if (dc.ColumnName == "AttendanceDate")
                                {
                                    strGetValue = Convert.ToDateTime(strGetValue).ToString("dd-MMM-yyyy");
                                }
                                else if (dc.ColumnName == "StatusCode")
                                {
                                    strGetValue = strGetValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                }
                                getMemoHTMLTemplateLateEarly1 = getMemoHTMLTemplateLateEarly1.Replace("$$" + dc.ColumnName + "$$", strGetValue);

                            }
                            // The body is MemoLateEarlyText without token replacement, then the
                            // table and the all-employee signature.
                            strMemoEmpBodyText = objMasterDetailMailSettings.MemoLateEarlyText + Environment.NewLine + getMemoHTMLTemplateLateEarly1;
                            // Subject tokens take the code, the name and the day being mailed.
                            string sendMailSubject = objMasterDetailMailSettings.MemoLateEarlySubject.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$", dtFromDate.ToString("dd-MMM-yyyy"));

                            string strSignature = objMasterDetailMailSettings.MemoAllEmpSignature.Replace("\n", "<br>");
                            strMemoEmpBodyText = strMemoEmpBodyText + Environment.NewLine + strSignature;


                            InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMailId, sendMailSubject, strMemoEmpBodyText, 1, 1, "", CompanyName, "");
                            WriteLogFile("{" + DateTime.Now.ToString() + "}Send Mail To Email toMailId-" + toMailId, objDataCollectorService.CloudAccountName, "");

                        }

                    }
                    WriteLogFile("{" + DateTime.Now.ToString() + "}Send mail To Reporting Manager for Late Coming/ Early Going for Date " + dtFromDate.ToString("dd-MMM-yyyy") + " IsSendMailToReportingManager-" + IsSendMailToReportingManager + " and Employee Count-" + dt1.Rows.Count, objDataCollectorService.CloudAccountName, "");

                    // Manager CSVs need the setting and at least one row on this day.
                    if (IsSendMailToReportingManager == true && dt1.Rows.Count > 0)
                    {
                        string strEmployeeIDs = "";
                        WriteLogFile("{" + DateTime.Now.ToString() + "}Send mail To Reporting Manager for Late Coming/ Early Going for Date " + dtFromDate.ToString("dd-MMM-yyyy"), CompanyName, "");
                        foreach (DataRow drEmployeeIds in dt1.Rows)
                        {
                            strEmployeeIDs = strEmployeeIDs + drEmployeeIds["EmployeeId"].ToString().Trim() + ",";
                        }
                        // Cannot be blank here, since each row adds at least a comma; taking this
                        // continue would skip the date advance below.
                        if (string.IsNullOrWhiteSpace(strEmployeeIDs))
                        {
                            continue;
                        }

                        if (strEmployeeIDs.EndsWith(","))
                        {
                            strEmployeeIDs = strEmployeeIDs.Remove(strEmployeeIDs.LastIndexOf(","));
                        }



                        DataTable dtReportingManager = objEmployeeDAL.GetDistinctReportToIdsEmailDataTable(strEmployeeIDs, CompanyName);
                        WriteLogFile("{" + DateTime.Now.ToString() + "}Total Reporting Manager - " + dtReportingManager.Rows.Count, CompanyName, "");

                        string strPath = eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "OutPutFile";


                        if (!Directory.Exists(strPath))
                        {
                            Directory.CreateDirectory(strPath);
                        }
                        foreach (DataRow drR in dtReportingManager.Rows)
                        {
                            string strReportingManagerId = drR["ReportingManagerId"].ToString();


                            string strEmployeeIdsByReportingManger = objEmployeeDAL.GetDistinctEmployeeidsByReportingManagerId(strReportingManagerId, CompanyName);
                            // The reportee count in the log is the number of comma-separated parts
                            // of the id list.
                            WriteLogFile("{" + DateTime.Now.ToString() + "}ReportingManagerId - " + strReportingManagerId + " and TotalReporteeEmployee-" + strEmployeeIdsByReportingManger.Split(',').Length, objDataCollectorService.CloudAccountName, "");
                            StringBuilder strReportlogsMail = new StringBuilder();

                            strReportlogsMail.AppendLine(strFields);

                            foreach (DataRow dr in dt1.Select("EmployeeId in (" + strEmployeeIdsByReportingManger + ")"))
                            {
                                string strRow1 = strFieldsOrder;
                                foreach (DataColumn dc in dt1.Columns)
                                {
                                    string strGetValue = dr[dc.ColumnName].ToString();
                                    if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                    {
                                        strGetValue = ConvertMinuteToProperFormat(Convert.ToDouble(strGetValue));
                                    }
                                    else if (dc.ColumnName == "AttendanceDate")
                                    {
                                        strGetValue = Convert.ToDateTime(strGetValue).ToString("dd-MMM-yyyy");
                                    }
                                    else if (dc.ColumnName == "StatusCode")
                                    {
                                        strGetValue = strGetValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                    }

                                    strRow1 = strRow1.Replace("$$" + dc.ColumnName + "$$", strGetValue);

                                }
                                strReportlogsMail.AppendLine(strRow1);
                            }

                            // '_LateEarly_' marks these files; names differ by manager id.
                            string filename1 = strPath + "\\" + objDataCollectorService.CloudAccountName + "_LateEarly_" + DateTime.Now.ToString("yyyyMMddHHmmssff") + "_" + strReportingManagerId + ".csv";

                            string strManagerSignature = objMasterDetailMailSettings.MemoAllEmpSignature.Replace("\n", "<br>");
                            File.WriteAllText(filename1, strReportlogsMail.ToString());

                            string ReportToMailId = objEmployeeDAL.GetEmployeeEmailByEmployeeId(strReportingManagerId, CompanyName);
                            string ManagerSubject = "Employee Attendance Summary Late\\Early By-" + dtFromDate.ToString("dd-MMM-yyyy");
                            WriteLogFile("{" + DateTime.Now.ToString() + "}SendMail to Manager eMailId-" + ReportToMailId, objDataCollectorService.CloudAccountName, "");

                            if (!string.IsNullOrWhiteSpace(ReportToMailId))
                            {
                                // The manager mail carries the CSV as an attachment and the
                                // signature as body, at high priority 1.
                                InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ReportToMailId, ManagerSubject, strManagerSignature, 1, 1, filename1, CompanyName, "");
                            }


                        }
                    }

                    dtFromDate = dtFromDate.AddDays(1);
                }
            }

            catch (Exception ex)
            {
                WriteLogFile("Error Occured SendMailToLateEarly-->" + ex.Message + Environment.NewLine + ex.StackTrace, objDataCollectorService.CloudAccountName, "");
            }
            // Reached after the try/catch, so the last run and flag are set even when the run
            // failed part way.
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendMailLateEarlyLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendMailLateEarlyLastRun = DateTime.Now.ToString("yyyy-MM-dd");
            objDataCollectorService.IsSendLateComingEarlyGoingMailRunning = false;
            WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailLateComingEarlyGoing End", objDataCollectorService.CloudAccountName, "");

        }

        /// <summary>
        /// Absence variant. Each employee with Absent = 1 on a day in the range gets a mail, and
        /// when SendMailReportToAbsent is on, each reporting manager gets a CSV of absent reportees
        /// for each day.
        /// </summary>
        private void SendMailToAbsentees(DataCollectorService objDataCollectorService)
        {

            SettingsDAL objSettingsDAL = new SettingsDAL();
            try
            {
                WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees Started", objDataCollectorService.CloudAccountName, "");
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                DataCollectorService objDataCollectorService1 = objSettingsDAL.GetDataCollectorServiceDetails(objDataCollectorService.CloudAccountName);
                WriteLogFile("{" + DateTime.Now.ToString() + "}Fetch DataCollectorService Details", objDataCollectorService.CloudAccountName, "");

                // The same SendMailReportToAbsent setting also gates the manager CSVs of the
                // all-employee mail.
                bool IsSendMailReportToReportingManager = Convert.ToBoolean(objSettingsDAL.GetSettingsScalerBool("DataCollectorService", "SendMailReportToAbsent", objDataCollectorService.CloudAccountName));


                string EmployeeIds = "", DepartmentIds = "", LocationIds = "";

                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();

                // Start date from the freshly fetched settings, with 'Last Run at ' removed.
                DateTime dtFromDate = Convert.ToDateTime(objDataCollectorService1.SendMailAbsentLastRun.Replace("Last Run at ", ""));
                DateTime dtToDate = DateTime.Now.Date;

                DateTime dtLogFromDate = Convert.ToDateTime(dtFromDate);
                dtLogFromDate = dtLogFromDate.AddDays(-1);
                DateTime dtLogToDate = DateTime.Now.Date;

                SettingsDAL objSettingsDALMailReporting = new SettingsDAL();
                bool IsSendMailReportToAbsentees = false;

                bool IsIncludeMaxDateInOuts = Convert.ToBoolean(objDataCollectorService1.IsIncludeLastRunAutoMailer);
                // This variable holds IsIncludeCurrentDayInMailer: when it is false, today is
                // dropped from the range.
                IsSendMailReportToAbsentees = Convert.ToBoolean(objDataCollectorService1.IsIncludeCurrentDayInMailer);
                // Example: last run on day 10, today day 13, both flags false, mails days 11 and
                // 12.
                if (IsIncludeMaxDateInOuts == false)
                {
                    dtFromDate = Convert.ToDateTime(dtFromDate);
                    dtFromDate = dtFromDate.AddDays(1);
                }
                if (IsSendMailReportToAbsentees == false)
                {
                    dtToDate = dtToDate.AddDays(-1);
                }


                WriteLogFile("{" + DateTime.Now.ToString() + "} Sending mail for Absentees FromDate - " + dtLogFromDate.ToString("yyyy-MM-dd") + " and ToDate - " + dtLogToDate.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName, "");


                objEmployeeDAL.GetEmployeeIdsDepartmentIds("", ref EmployeeIds, ref DepartmentIds, ref LocationIds, objDataCollectorService.CloudAccountName);

                DataTable dsEmployee = new DataTable();

                SettingsDAL objSettingsDALMailSettings = new SettingsDAL();

                SMTPMailSetting objSMTPMailSetting = objSettingsDALMailSettings.GetMailSettingsDetails(objDataCollectorService.CloudAccountName);
                MasterDetail objMasterDetailMailSettings = objSettingsDALMailSettings.GetMasterSettingsDetails(objDataCollectorService.CloudAccountName);

                WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees Details Fetched.", objDataCollectorService.CloudAccountName, "");
                WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees Details Fetched. FromeDate-" + dtFromDate.ToString() + " and ToDate-" + dtToDate.ToString() + " and LastRun-" + objDataCollectorService1.SendMailAbsentLastRun.Replace("Last Run at ", ""), objDataCollectorService.CloudAccountName, "");
                DataGridDAL objDataGridDAL = new DataGridDAL();
                // Only rows with Absent = 1 in the range.
                string filterExp = "AttendanceDate between #" + dtFromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + dtToDate.ToString("yyyy-MM-dd") + " 23:59:59# and Absent=1 ";
                DataTable drV = objDataGridDAL.getDataGridRecords("AttendanceLogsCloudMailer", filterExp, dtFromDate.ToString("yyyy-MM-dd"), dtToDate.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);

                // The same customize-report column settings as the late/early mail.
                DataTable dtMailSettings = objSettingsDAL.GetAttendanceCustomizeReportSettingsDetails_DataTable(objDataCollectorService.CloudAccountName);

                string strHeader = "<tr style='background-color:gray'>";
                string strRow = "<tr>";

                strHeader = strHeader + "<th style='border: 1px solid black;'>EmployeePhoto</th>";
                strRow = strRow + "<td style='border: 1px solid black;'><img src='$$EmployeePhoto$$' alt='Avatar' style='vertical-align: middle; width: 100px;  height: 100px;  border-radius: 50%;'></td>";

                string strFields = "";
                string strFieldsOrder = "";

                foreach (DataRow dr in dtMailSettings.Rows)
                {
                    string AttSendInMailSettings_panelAttendance_FieldName = dr["Field"].ToString();
                    string strGetField = AttSendInMailSettings_panelAttendance_FieldName.Split('$')[1].ToString();
                    string strFieldName = AttSendInMailSettings_panelAttendance_FieldName.Split('$')[2].ToString();
                    strFields = strFields + strFieldName + ",";
                    strFieldsOrder = strFieldsOrder + "$$" + strGetField + "$$,";


                    strHeader = strHeader + "<th style='border: 1px solid black;'>" + strFieldName + "</th>";
                    strRow = strRow + "<td style='border: 1px solid black;'>$$" + strGetField + "$$</td>";


                }

                strHeader = strHeader + "</tr>";
                strRow = strRow + "</tr>";


                while (dtFromDate <= dtToDate)
                {
                    DataRow[] resultFilterByManager = drV.Select("AttendanceDate='" + dtFromDate.ToString("yyyy-MM-dd ") + " 00:00'");
                    DataTable dt1 = new DataTable();
                    // Same empty-day guard for CopyToDataTable.
                    if (resultFilterByManager.Length > 0)
                    { dt1 = resultFilterByManager.CopyToDataTable(); }
                    WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees total All  Employees Mail count for Date " + dtFromDate.ToString("dd-MMM-yyyy") + ":" + dt1.Rows.Count, objDataCollectorService.CloudAccountName, "");

                    var getMemoHTMLTemplateEmpList = @"<div><img src='$$CompanyLogo$$' /></div>" + "<div>" + "<table cellpadding='2' cellspacing='2'>" + strHeader + strRow + "</table></div>";

                    if (File.Exists(eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Company Logos//" + objDataCollectorService.CloudAccountName + "//PayslipLogo.jpg"))

                        getMemoHTMLTemplateEmpList = getMemoHTMLTemplateEmpList.Replace("$$CompanyLogo$$", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Company%20Logos/" + objDataCollectorService.CloudAccountName + "/PayslipLogo.jpg");
                    else
                        getMemoHTMLTemplateEmpList = getMemoHTMLTemplateEmpList.Replace("$$CompanyLogo$$", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Images/logo-RGB.jpg");

                    foreach (DataRow row in dt1.Rows)
                    {
                        string getMemoHTMLTemplateEmpList1 = getMemoHTMLTemplateEmpList;

                        string EmployeeId = row["EmployeeId"].ToString();
                        string EmployeeCode = Convert.ToString(row["EmployeeCode"]);
                        string EmployeeName = Convert.ToString(row["EmployeeName"]);

                        string strHTMLEmpPhoto = "";
                        if (File.Exists(eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Employee Photos//" + objDataCollectorService.CloudAccountName + "//" + EmployeeCode + ".jpg"))
                            strHTMLEmpPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Employee%20Photos/" + objDataCollectorService.CloudAccountName + "//" + EmployeeCode + ".jpg";
                        else
                            strHTMLEmpPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/SmartApp/Employee%20Photos//noPhoto.jpg";

                        getMemoHTMLTemplateEmpList1 = getMemoHTMLTemplateEmpList1.Replace("$$EmployeePhoto$$", strHTMLEmpPhoto);


                        WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees for EmployeeCode-" + EmployeeCode + " FromDate " + dtFromDate.ToString() + " to ToDate " + dtToDate.ToString(), objDataCollectorService.CloudAccountName, "");
                        // The address is looked up per employee, and a blank result skips that
                        // employee's mail.
                        string toMailId = objEmployeeDAL.GetEmployeeeMailByEmployeeId(EmployeeId, objDataCollectorService.CloudAccountName);

                        if (!string.IsNullOrWhiteSpace(toMailId))
                        {
                            string strMemoEmpBodyText = "";
                            foreach (DataColumn dc in dt1.Columns)
                            {
                                string strGetValue = row[dc.ColumnName].ToString();
                                if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                {
                                    strGetValue = ConvertMinuteToProperFormat(Convert.ToDouble(strGetValue));
                                }
                                else if (dc.ColumnName == "AttendanceDate")
                                {
                                    strGetValue = Convert.ToDateTime(strGetValue).ToString("dd-MMM-yyyy");
                                }
                                else if (dc.ColumnName == "StatusCode")
                                {
                                    strGetValue = strGetValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                }
                                getMemoHTMLTemplateEmpList1 = getMemoHTMLTemplateEmpList1.Replace("$$" + dc.ColumnName + "$$", strGetValue);

                            }
                            // Unlike the other memos, MemoAbsentText itself takes
                            // $$EmployeeCode$$, $$EmployeeName$$ and $$AttendanceDate$$.
                            strMemoEmpBodyText = objMasterDetailMailSettings.MemoAbsentText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$", dtFromDate.ToString("dd-MMM-yyyy")) + Environment.NewLine + getMemoHTMLTemplateEmpList1;
                            string sendMailSubject = objMasterDetailMailSettings.MemoAbsentSubject.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$", dtFromDate.ToString("dd-MMM-yyyy"));

                            string strSignature = objMasterDetailMailSettings.MemoAllEmpSignature.Replace("\n", "<br>");
                            strMemoEmpBodyText = strMemoEmpBodyText + Environment.NewLine + strSignature;

                            InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMailId, sendMailSubject, strMemoEmpBodyText, 1, 1, "", objDataCollectorService.CloudAccountName, "");
                            WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees Send Mail To Email toMailId-" + toMailId, objDataCollectorService.CloudAccountName, "");

                        }

                    }
                    if (IsSendMailReportToReportingManager == true && dt1.Rows.Count > 0)
                    {
                        string strEmployeeIDs = "";
                        WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees Send mail To Reporting Manager for All Details for Date " + dtFromDate.ToString("dd-MMM-yyyy"), objDataCollectorService.CloudAccountName, "");

                        foreach (DataRow drEmployeeIds in dt1.Rows)
                        {
                            strEmployeeIDs = strEmployeeIDs + drEmployeeIds["EmployeeId"].ToString().Trim() + ",";
                        }
                        // Cannot be blank here, since each row adds at least a comma; taking this
                        // continue would skip the date advance below.
                        if (string.IsNullOrWhiteSpace(strEmployeeIDs))
                        {
                            continue;
                        }

                        if (strEmployeeIDs.EndsWith(","))
                        {
                            strEmployeeIDs = strEmployeeIDs.Remove(strEmployeeIDs.LastIndexOf(","));
                        }


                        DataTable dtReportingManager = objEmployeeDAL.GetDistinctReportToIdsEmailDataTable(strEmployeeIDs, objDataCollectorService.CloudAccountName);
                        WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees Total Reporting Manager - " + dtReportingManager.Rows.Count, objDataCollectorService.CloudAccountName, "");


                        string strPath = eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "OutPutFile";


                        if (!Directory.Exists(strPath))
                        {
                            Directory.CreateDirectory(strPath);
                        }

                        foreach (DataRow drR in dtReportingManager.Rows)
                        {
                            string strReportingManagerId = drR["ReportingManagerId"].ToString();
                            string strEmployeeIdsByReportingManger = objEmployeeDAL.GetDistinctEmployeeidsByReportingManagerId(strReportingManagerId, objDataCollectorService.CloudAccountName);
                            WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees ReportingManagerId - " + strReportingManagerId + " and TotalReporteeEmployee-" + strEmployeeIdsByReportingManger.Split(',').Length, objDataCollectorService.CloudAccountName, "");

                            StringBuilder strReportlogsMail = new StringBuilder();

                            strReportlogsMail.AppendLine(strFields);
                            foreach (DataRow dr in dt1.Select("EmployeeId in (" + strEmployeeIdsByReportingManger + ")"))
                            {
                                string strRow1 = strFieldsOrder;
                                foreach (DataColumn dc in dt1.Columns)
                                {
                                    string strGetValue = dr[dc.ColumnName].ToString();
                                    if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                    {
                                        strGetValue = ConvertMinuteToProperFormat(Convert.ToDouble(strGetValue));
                                    }
                                    else if (dc.ColumnName == "AttendanceDate")
                                    {
                                        strGetValue = Convert.ToDateTime(strGetValue).ToString("dd-MMM-yyyy");
                                    }
                                    else if (dc.ColumnName == "StatusCode")
                                    {
                                        strGetValue = strGetValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                    }

                                    strRow1 = strRow1.Replace("$$" + dc.ColumnName + "$$", strGetValue);

                                }
                                strReportlogsMail.AppendLine(strRow1);
                            }


                            // '_AllEmployeeAbsent_' marks these files; names differ by manager id.
                            string filename1 = strPath + "\\" + objDataCollectorService.CloudAccountName + "_AllEmployeeAbsent_" + DateTime.Now.ToString("yyyyMMddHHmmssff") + "_" + strReportingManagerId + ".csv";


                            string strManagerSignature = objMasterDetailMailSettings.MemoAllEmpSignature.Replace("\n", "<br>");

                            File.WriteAllText(filename1, strReportlogsMail.ToString());

                            string ReportToMailId = objEmployeeDAL.GetEmployeeEmailByEmployeeId(strReportingManagerId, objDataCollectorService.CloudAccountName);

                            string ManagerSubject = "Employee Attendance Summary Absenteeism-" + dtFromDate.ToString("dd-MMM-yyyy");

                            WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees SendMail to Manager eMailId-" + ReportToMailId, objDataCollectorService.CloudAccountName, "");

                            if (!string.IsNullOrWhiteSpace(ReportToMailId))
                            {
                                // Sent only when the manager's address is not blank; the CSV stays
                                // on disk either way.
                                InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ReportToMailId, ManagerSubject, strManagerSignature, 1, 1, filename1, objDataCollectorService.CloudAccountName, "");

                            }


                        }
                    }

                    dtFromDate = dtFromDate.AddDays(1);
                }
            }
            catch (Exception ex)
            {
                WriteLogFile("Error Occured SendMailToAbsentees-->" + ex.Message + Environment.NewLine + ex.StackTrace, objDataCollectorService.CloudAccountName, "");

            }
            // Reached after the catch, so the last run and flag are updated even after a failure.
            objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendMailAbsentLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
            eTimeMate.DatabaseGlobal.objListDataCollectorService.FindLast(delegate (DataCollectorService objDataCollectorServiceMain) { return objDataCollectorServiceMain.CloudAccountName.ToLower().Equals(objDataCollectorService.CloudAccountName.ToLower()); }).SendMailAbsentLastRun = DateTime.Now.ToString("yyyy-MM-dd");
            objDataCollectorService.IsSendAbsentNotificationRunningMailRunning = false;
            WriteLogFile("{" + DateTime.Now.ToString() + "}SendMailToAbsentees SendMailToAbsentees End", objDataCollectorService.CloudAccountName, "");

        }

        /// <summary>
        /// On the 8th, 15th and 22nd and on the last day of a month, mails each employee with
        /// attendance rows a summary of the previous block of days, built from the
        /// strHTMLTemplateWeekly markup, and then records the run. On any other day it does
        /// nothing.
        /// </summary>
        public void SendWeeklyMailToEmployees(DataCollectorService objDataCollectorService)
        {

            int TodayDay = DateTime.Now.Day;

            string CompanyName = objDataCollectorService.CloudAccountName;
            int DaysInCurrentMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
            // Blocks: day 8 covers days 1 to 7, day 15 covers 8 to 14, day 22 covers 15 to 21, and
            // the last day covers 22 up to itself, for example 22 to 30 in a 30-day month. The
            // last day's block includes that day.
            if (TodayDay == 8 || TodayDay == 15 || TodayDay == 22 || TodayDay == DaysInCurrentMonth)
            {
                DateTime dftdate = DateTime.MinValue;
                DateTime dtToDate = DateTime.MinValue;
                if (TodayDay == 8)
                {
                    dftdate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-01");
                    dtToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-07");
                }
                else if (TodayDay == 15)
                {
                    dftdate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-08");
                    dtToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-14");
                }
                else if (TodayDay == 22)
                {
                    dftdate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-15");
                    dtToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-21");
                }
                else if (TodayDay == DaysInCurrentMonth)
                {
                    dftdate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-22");
                    dtToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-" + DaysInCurrentMonth.ToString());
                }
                string strdftdate = dftdate.ToString("dd-MMMM-yyyy");
                string strdtToDate = dtToDate.ToString("dd-MMMM-yyyy");

                SettingsDAL objSettingsDAL = new SettingsDAL();
                DataGridDAL objDataGridDAL = new DataGridDAL();
                string filterExp = "AttendanceDate between #" + dftdate.ToString("yyyy-MM-dd") + " 00:00# and #" + dtToDate.ToString("yyyy-MM-dd") + " 23:59:59#";
                // Reads AttendanceLogs, not the mailer view, for the whole block and all employees
                // at once.
                DataTable dt = objDataGridDAL.getDataGridRecords("AttendanceLogs", filterExp, dftdate.ToString("yyyy-MM-dd"), dtToDate.ToString("yyyy-MM-dd"), CompanyName);

                if (dt != null && dt.Rows.Count > 0)
                {
                    SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(CompanyName);


                    // Distinct EmployeeIds in the block; each gets at most one mail.
                    DataTable resultFilterByEmployeeIds = dt.DefaultView.ToTable(true, new[] { "EmployeeId" });

                    string FooterTemplateImg = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/smartapp/images/logo-RGB.jpg";
                    string FooterTemplateActualPhoto = FooterTemplateImg;
                    // Checks for the logo under the application base directory, while the other
                    // mails check EmployeePhotoCloudPath.
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Company Logos\\" + CompanyName + "\\" + "PayslipLogo.jpg"))
                    {
                        // The template's default logo URL is replaced with this one later.
                        FooterTemplateActualPhoto = "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/smartapp/Company%20Logos/" + CompanyName + "/PayslipLogo.jpg";

                    }
                    foreach (DataRow dr in resultFilterByEmployeeIds.Rows)
                    {

                        string EmployeeId = dr["EmployeeId"].ToString();

                        DataRow[] resultFilterByManager = dt.Select("EmployeeId=" + EmployeeId);
                        var getHtml = strHTMLTemplateWeekly;

                        double p = 0, A = 0, L = 0, ST = 0, LV = 0;
                        string ToEmail = "";
                        string compname = "";
                        string strLogMailerText = "";
                        string strLogMailerDetails = "";

                        // Totals over the employee's rows that have an email: Present, Absent and
                        // IsOnLeave are summed, while LateBy and EarlyBy above zero each add one
                        // day. A row with a blank email adds nothing.
                        foreach (DataRow drEmp in resultFilterByManager)
                        {
                            // ToEmail is overwritten by every row, so the last row's email decides
                            // below whether the mail is queued.
                            ToEmail = drEmp["Email"] == DBNull.Value ? "" : Convert.ToString(drEmp["Email"]);

                            if (!string.IsNullOrWhiteSpace(ToEmail))
                            {
                                compname = drEmp["CompanySName"] == DBNull.Value ? "" : Convert.ToString(drEmp["CompanySName"]);
                                DateTime LogDate = Convert.ToDateTime(drEmp["AttendanceDate"]);

                                string strLogDate = LogDate.ToString("dd-MMM-yyyy");
                                p = p + Convert.ToDouble(drEmp["Present"]);
                                A = A + Convert.ToDouble(drEmp["Absent"]);
                                L = (Convert.ToDouble(drEmp["LateBy"]) > 0 ? 1 : 0) + L;
                                ST = (Convert.ToDouble(drEmp["EarlyBy"]) > 0 ? 1 : 0) + ST;
                                LV = LV + Convert.ToDouble(drEmp["IsOnLeave"]);

                                string strLateGoing = Convert.ToString(drEmp["LateGoingInHHMM"]);
                                string strEarlyComing = Convert.ToString(drEmp["EarlyComingInHHMM"]);
                                string strTotalDuration = Convert.ToString(drEmp["TotalDurationInHHMM"]);
                                string strAttStatus = Convert.ToString(drEmp["AttStatus"]);


                                // One small two-column table per day, with date, weekday name,
                                // late, early, total duration and status, appended to
                                // strLogMailerDetails.
                                strLogMailerText = "<tr><td><table style='border: 1px solid black;border-collapse: collapse;'><tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>AttendanceDate</th><td style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + strLogDate +
          "</td></tr><tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>Day</th><td style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + LogDate.ToString("dddd") + "</td></tr>" +
             "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>LateBy</th><td style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + strLateGoing + "</td></tr><tr>" +
             "<th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>EarlyBy</th><td style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + strEarlyComing + "</td></tr><tr>" +
             "<th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>Total Duration</th><td style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + strTotalDuration + "</td></tr><tr>" +
             "<th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>AttStatus</th><td style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + strAttStatus + "</td></tr></table></td></tr>";

                                strLogMailerDetails = strLogMailerDetails + strLogMailerText;
                            }

                        }
                        if (!string.IsNullOrWhiteSpace(ToEmail))
                        {
                            // The token is replaced together with its leading space, so the
                            // template must contain ' $$DailySummaryTable$$' with that space.
                            // Totals print with default double formatting, so 4.5 present days
                            // show as 4.5.
                            getHtml = getHtml.Replace(" $$DailySummaryTable$$", strLogMailerDetails).Replace("$$CompanyName$$", compname).Replace("$$FromDate$$", strdftdate).Replace("$$ToDate$$", strdtToDate).Replace("$$PresentDays$$", p.ToString()).Replace("$$LeaveDays$$", LV.ToString()).Replace("$$LateDays$$", L.ToString()).Replace("$$AbsentDays$$", A.ToString()).Replace(FooterTemplateImg, FooterTemplateActualPhoto);

                            // The subject gives the block's dates in dd-MMMM-yyyy.
                            InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), "HR", objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ToEmail, "Weekly Attendance Summary From - " + strdftdate + " to - " + strdtToDate, getHtml, 1, 1, "", CompanyName, "");
                        }
                    }
                }
                // The last run and flag are set even when the block had no attendance rows.
                SettingsDAL objSettingsDALMail = new SettingsDAL();
                objSettingsDALMail.UpdateSettingsScaler("DataCollectorService", "SendWeeklyMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), CompanyName);
                objDataCollectorService.SendWeeklyMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
                objDataCollectorService.IsSendWeeklyNotificationRunningMailRunning = false;
            }
        }

        /// <summary>
        /// Returns a comma-joined list of working employees' emails to copy on a notification,
        /// chosen by the classification configured for that notification type: either all
        /// employees, or those sharing the recipient's company, department, location, designation,
        /// grade or team. 'None', an unknown type or an unknown classification returns ''.
        /// </summary>
        public string GetBCCMailIdByClassification(DataCollectorService objDataCollectorService, string NotificationType, string CompanyId, string DepartmentId, string Location, string Designation, string Grade, string Team)
        {
            string sql = "";
            string NotificationTypeBCC = "";
            // Each type reads its own classification field, and only the first matching type
            // branch applies.
            if(NotificationType == "Birthday" && objDataCollectorService.BirthdayMailBCCclassification!= "None")
            {
                NotificationTypeBCC = objDataCollectorService.BirthdayMailBCCclassification;
            }
            else if (NotificationType == "Probation" && objDataCollectorService.ProbationMailBCCclassification != "None")
            {
                NotificationTypeBCC = objDataCollectorService.ProbationMailBCCclassification;
            }
            else if (NotificationType == "Anniversary" && objDataCollectorService.AnnivarsaryMailBCCclassification != "None")
            {
                NotificationTypeBCC = objDataCollectorService.AnnivarsaryMailBCCclassification;
            }
            else if (NotificationType == "WeddingAnniversary" && objDataCollectorService.WeddingAnniversaryMailBCC != "None")
            {
                NotificationTypeBCC = objDataCollectorService.WeddingAnniversaryMailBCC;
            }

            if (NotificationTypeBCC == "All")
            {
                // STUFF(... FOR XML PATH('')) concatenates ',email' for every match and removes
                // the first comma, so addresses a and b come back as 'a,b'.
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>''          FOR XML PATH('')), 1, 1, '')";
            }
            else if (NotificationTypeBCC == "Company")
            {
                // CompanyId and DepartmentId are placed in the SQL without quotes. The text fields
                // below are quoted, with each single quote doubled.
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and CompanyId="+ CompanyId + "         FOR XML PATH('')), 1, 1, '')";
            }
            else if (NotificationTypeBCC == "Department")
            {
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and DepartmentId=" + DepartmentId + "         FOR XML PATH('')), 1, 1, '')";
            }
            else if (NotificationTypeBCC == "Location")
            {
                // Location, designation, grade and team are compared as quoted text, with null
                // treated as '' and each ' doubled to ''.
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where   status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Location='" + (Location ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
            }
            else if (NotificationTypeBCC == "Designation")
            {
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Designation='" + (Designation ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
            }
            else if (NotificationTypeBCC == "Grade")
            {
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Grade='" + (Grade ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
            }
            else if (NotificationTypeBCC == "Team")
            {
                sql = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Team='" + (Team ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
            }

            // A blank sql means no classification applied, and the method returns ''.
            if (!string.IsNullOrWhiteSpace(sql))
            {
               return eTime_ExecuteScalarStr(sql, objDataCollectorService.CloudAccountName);
            }

            return "";

        }

        /// <summary>
        /// Finds today's birthdays, probation confirmations, work anniversaries or wedding
        /// anniversaries. For each matching employee with an email, it fills the account's HR
        /// template file, queues the mail with the classification addresses as BCC, and writes a
        /// history row. It records the type's last run and, in finally, clears the type's running
        /// flag whatever happens.
        /// </summary>
        public void SendNotificationMailToEmployees(DataCollectorService objDataCollectorService, string NotificationType)
        {
            try
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                objSettingsDAL.GetCloudApp();
                SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails(objDataCollectorService.CloudAccountName);
                // When this setting is on, birthdays and work anniversaries use ActualDOB and
                // ActualDOJ instead of DOB and DOJ, and the years of service also come from
                // actualdoj.
                bool IsSendMailActualDOJ_ActualDOB = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSendMailActualDOJ_ActualDOB", objDataCollectorService.CloudAccountName);

                // Birthday, work anniversary and wedding anniversary match month and day only
                // (MM-dd), so the year of the stored date is ignored. FORMAT is a SQL Server
                // function.
                string strCurrentDate = DateTime.Now.ToString("MM-dd");
                string sql = "";
                if (NotificationType == "Birthday")
                {
                    // Rows holding the 1900 placeholder date are excluded.
                    sql = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (DOB, 'MM-dd') and DOB<>'1900-01-01'";

                    if (IsSendMailActualDOJ_ActualDOB)
                    {
                        sql = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (ActualDOB, 'MM-dd') and ActualDOB<>'1900-01-01'";

                    }
                    
                }
                else if (NotificationType == "Probation")  
                {
                    // Probation matches the full date, so DOC must be exactly today.
                    strCurrentDate = DateTime.Now.ToString("MM-dd-yyyy");
                    sql = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (DOC, 'MM-dd-yyyy') and DOC<>'1900-01-01'";
                }
                else if (NotificationType == "Anniversary")
                {
                    sql = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (DOJ, 'MM-dd') and DOJ<>'1900-01-01'";
                    if (IsSendMailActualDOJ_ActualDOB)
                    {
                        sql = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (ActualDOJ, 'MM-dd') and ActualDOJ<>'1900-01-01'";

                    }
                }
                else if (NotificationType == "WeddingAnniversary")
                {
                    // Wedding dates come from proll_EmployeeImportantDates. An employee with
                    // several matching rows there appears once per row.
                    sql = "SELECT Employees.* from Employees inner join proll_EmployeeImportantDates on Employees.EmployeeId=proll_EmployeeImportantDates.EmployeeId where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (MarriageAnniversary, 'MM-dd')";
                    
                }


                DataGridDAL objDataGridDAL = new DataGridDAL();

                DataTable objEmployeesDt = objDataGridDAL.getDataGridRecordsWithSQL(sql, objDataCollectorService.CloudAccountName);


                // DocumentName picks the template file and MailHeader is the subject template,
                // both chosen by the notification type. A blank DocumentName skips all mails, but
                // the last run is still recorded.
                string DocumentName = objSettingsDAL.GetDocumentNameByDocumentTemplateType(NotificationType, objDataCollectorService.CloudAccountName);
                string MailHeader = objSettingsDAL.GetDocumentTemplateMailHeaderByDocumentTemplateType(NotificationType, objDataCollectorService.CloudAccountName);

                if (!string.IsNullOrWhiteSpace(DocumentName))
                {
                    // Template path: root folder, account, HRReportTemplate, then
                    // DocumentName.txt. If the file is missing, no mail is sent and nothing is
                    // logged.
                    string BirthdayMailPhatFolder = objSettingsDAL.GetRootAllAccountAppFolder() + "\\" + objDataCollectorService.CloudAccountName + "\\HRReportTemplate\\" + DocumentName + ".txt";
                    if (File.Exists(BirthdayMailPhatFolder))
                    {
                        // Reads the whole template. Its relative editor image paths are then
                        // rewritten to absolute links on the cloud host, so the images load from
                        // outside the application.
                        string text = File.ReadAllText(BirthdayMailPhatFolder);

                        //Replace Radeditor Image Path
                        text = text.Replace("/SmartApp/ImageBrowser/Image?path=", "https://" + eTimeMate.DatabaseGlobal.CloudURL + "/smartapp/RadEditorImage/" + objDataCollectorService.CloudAccountName + "/");
                        

                        foreach (DataRow dr in objEmployeesDt.Rows)
                        {
                            string EmployeeId = dr["EmployeeId"].ToString();
                            string EmployeeCode = dr["EmployeeCode"].ToString();
                            string EmployeeName = dr["EmployeeName"].ToString();
                            string CompanyId = dr["CompanyId"].ToString();
                            string DepartmentId = dr["DepartmentId"].ToString();
                            string Location = dr["Location"].ToString();
                            string Designation = dr["Designation"].ToString();
                            string Grade = dr["Grade"].ToString();
                            string Team = dr["Team"].ToString();



                            // Date placeholders use yyyy-MM-dd. Missing dates become the 1900
                            // text, and a missing DOR becomes the year-3000 text.
                            string DOJ = dr["DOJ"] != DBNull.Value ? Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd") : "1900-01-01";
                            string DOC = dr["DOC"] != DBNull.Value ? Convert.ToDateTime(dr["DOC"]).ToString("yyyy-MM-dd") : "1900-01-01";
                            string DOB = dr["DOB"] != DBNull.Value ? Convert.ToDateTime(dr["DOB"]).ToString("yyyy-MM-dd") : "1900-01-01";
                            string DOR = dr["DOR"] != DBNull.Value ? Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd") : "3000-01-01";
                            int EmploymentCompletedInYears = 0;
                            if (IsSendMailActualDOJ_ActualDOB)
                            {
                                // When the current row's actualdoj is null, one UPDATE sets every
                                // null actualdoj in Employees to the 1900 placeholder. The row in
                                // hand still holds DBNull, so the next line falls back to the same
                                // placeholder.
                                if (dr["actualdoj"] == DBNull.Value)
                                {
                                    string strupdateactualdoj = "Update Employees set actualdoj='1900-01-01' where actualdoj is null ";
                                    eTime_ExecuteNonQuery(strupdateactualdoj, objDataCollectorService.CloudAccountName);
                                }
                                string actualdoj = dr["actualdoj"] != DBNull.Value ? Convert.ToDateTime(dr["actualdoj"]).ToString("yyyy-MM-dd") : "1900-01-01";
                                 // Years between the joining date and today, as computed by
                                 // CommonFunction.DateDiff_int.
                                 EmploymentCompletedInYears = CommonFunction.DateDiff_int(DateInterval.Year, actualdoj, DateTime.Now.Date.ToString("yyyy-MM-dd"));
                            }
                            else
                            {
                             EmploymentCompletedInYears = CommonFunction.DateDiff_int(DateInterval.Year, Convert.ToDateTime(DOJ).ToString("yyyy-MM-dd"), DateTime.Now.Date.ToString("yyyy-MM-dd"));
                            }
                            // Work-anniversary mails are skipped when the computed years are 0.
                            if (EmploymentCompletedInYears == 0 && NotificationType=="Anniversary")
                            {
                                continue;
                            }

                            string ToEmail = dr["EMail"] == DBNull.Value ? "" : dr["EMail"].ToString();
                            if (!string.IsNullOrWhiteSpace(ToEmail))
                            {
                                // Computed per employee, because the classification can depend on
                                // that employee's company, department, location, designation,
                                // grade or team.
                                string CCMailIds = GetBCCMailIdByClassification(objDataCollectorService, NotificationType , CompanyId, DepartmentId,Location,Designation,Grade,Team);

                                string strHTMLMailContent = text;
                                // Subject and body accept each placeholder in three forms: [Name],
                                // <Name> and $$Name$$. The subject takes only the name and the
                                // code.
                                string strMailSubject = MailHeader.Replace("[EmployeeName]", EmployeeName).Replace("<EmployeeName>", EmployeeName).Replace("$$EmployeeName$$", EmployeeName).Replace("[EmployeeCode]",EmployeeCode).Replace("<EmployeeCode>", EmployeeCode).Replace("$$EmployeeCode$$", EmployeeCode);

                                strHTMLMailContent = strHTMLMailContent.Replace("[EmployeeName]", EmployeeName).Replace("<EmployeeName>", EmployeeName).Replace("$$EmployeeName$$", EmployeeName);
                                strHTMLMailContent = strHTMLMailContent.Replace("[EmployeeCode]", EmployeeCode).Replace("<EmployeeCode>", EmployeeCode).Replace("$$EmployeeCode$$", EmployeeCode);
                                strHTMLMailContent = strHTMLMailContent.Replace("[DOJ]", DOJ).Replace("<DOJ>", DOJ).Replace("$$DOJ$$", DOJ);
                                strHTMLMailContent = strHTMLMailContent.Replace("[DOC]", DOC).Replace("<DOC>", DOC).Replace("$$DOC$$", DOC);
                                strHTMLMailContent = strHTMLMailContent.Replace("[DOB]", DOB).Replace("<DOB>", DOB).Replace("$$DOB$$", DOB);
                                strHTMLMailContent = strHTMLMailContent.Replace("[DOR]", DOR).Replace("<DOR>", DOR).Replace("$$DOR$$", DOR);
                                strHTMLMailContent = strHTMLMailContent.Replace("[Grade]", Grade).Replace("<Grade>", Grade).Replace("$$Grade$$", Grade);

                                // Both the EmploymentCompletedInYears and the EmploymentCompleted
                                // tokens get the same year count.
                                strHTMLMailContent = strHTMLMailContent.Replace("[EmploymentCompletedInYears]", EmploymentCompletedInYears.ToString()).Replace("<EmploymentCompletedInYears>", EmploymentCompletedInYears.ToString()).Replace("$$EmploymentCompletedInYears$$", EmploymentCompletedInYears.ToString());
                                strHTMLMailContent = strHTMLMailContent.Replace("[EmploymentCompleted]", EmploymentCompletedInYears.ToString()).Replace("<EmploymentCompleted>", EmploymentCompletedInYears.ToString()).Replace("$$EmploymentCompleted$$", EmploymentCompletedInYears.ToString());

                                // The display name comes from the SMTP settings here, and the
                                // classification addresses go into the BCC slot.
                                InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), objSMTPMailSetting.DisplayName, objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, ToEmail, strMailSubject, strHTMLMailContent, 1, 1, "", objDataCollectorService.CloudAccountName, CCMailIds);

                                WriteLogFile(" EmployeeName - " + EmployeeName + " and Email " + ToEmail, objDataCollectorService.CloudAccountName, "");

                                
                                // One history row per queued mail, with the type and the current
                                // time. EmployeeId and the type are placed in the SQL text
                                // directly.
                                string Sql="Insert into HRMS_DocumentTemplateMailHistory(EmployeeId,DocumentTemplateType,MailTriggerOn) select " + EmployeeId + ",'" + NotificationType + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                                eTime_ExecuteNonQuery(Sql, objDataCollectorService.CloudAccountName);
                            }
                        }

                    }
                }
                else
                {
                    WriteLogFile("Empty Document Name", objDataCollectorService.CloudAccountName, "");
                }


                
                // Each type stores its own last-run key, both in settings and on this object.
                if (NotificationType == "Birthday")
                {
                    objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendBirthdayMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                    objDataCollectorService.SendBirthdayMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");

                }
                else if (NotificationType == "Probation")
                {
                    objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendProbationMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                    objDataCollectorService.SendProbationMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
                }
                else if (NotificationType == "Anniversary")
                {
                    objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "SendAnnivarsaryMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                    objDataCollectorService.SendAnnivarsaryMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
                }
                else if (NotificationType == "WeddingAnniversary")
                {
                    objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "WeddingAnniversaryMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), objDataCollectorService.CloudAccountName);
                    objDataCollectorService.WeddingAnniversaryMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
                }


            }
            catch (Exception ex)
            {
                WriteLogFile(NotificationType+"---->" + ex.Message + Environment.NewLine + ex.StackTrace, objDataCollectorService.CloudAccountName, "");
            }
            finally
            {
                // finally clears the flag that matches the type even after an exception, so the
                // job can start again on a later pass.
                if (NotificationType == "Birthday") objDataCollectorService.IsSendBirthdayNotificationRunningMailRunning = false;
                else if (NotificationType == "Probation") objDataCollectorService.IsSendConfirmationNotificationRunningMailRunning = false;
                else if (NotificationType == "Anniversary") objDataCollectorService.IsSendWorkAnniversaryNotificationRunningMailRunning = false;
                else if (NotificationType == "WeddingAnniversary") objDataCollectorService.IsSendWeddingAnniversaryMailRunning = false;
            }

        }
        /// <summary>
        /// Turns minutes into hh:mm text: 125 gives 02:05, 600 gives 10:00, 45 gives 00:45 and 7
        /// gives 00:07. Hours are padded to at least two digits but not capped, so 6000 gives
        /// 100:00. Convert.ToInt64 rounds half to even, so 2.5 minutes becomes 00:02.
        /// </summary>
        public string ConvertMinuteToProperFormat(double minuteInDouble)
        {
            string timeValue;
            long minuteByLong = Convert.ToInt64(minuteInDouble);


            if (minuteByLong >= 60)
                timeValue = (minuteByLong / 60).ToString().PadLeft(2, '0') + ":" + (minuteByLong - ((minuteByLong / 60) * 60)).ToString().PadLeft(2, '0');
            else
            {
                if (minuteByLong < 10)
                    timeValue = "00:0" + minuteByLong.ToString();
                else
                    timeValue = "00:" + minuteByLong.ToString();
            }
            return timeValue;
        }

        /// <summary>
        /// Does not send mail. It stores one row in the WeeklyMails table of the
        /// MultiDomainConnectionString database, with IsMailSent 0 and the full SMTP settings.
        /// Arguments are positional across many callers: DisplayName comes before the SMTP
        /// credentials, BBCLassificationMailIds fills BCCMailIds, and the optional ReplytoMailIds
        /// and CMailIds come last.
        /// </summary>
        public void InsertWeeklyMailEntries(string FromMailId, string SMTPHost, string Port, int EnableSSL, string DisplayName, string SMTPUserName, string SMTPPassword, string toMailId, string Subject, string BodyContent, int IsHTML, int IsHighPriority, string FileNameWithFullPath, string CloudAccountName, string BBCLassificationMailIds,string ReplytoMailIds="",string CMailIds="")
        {


            string strsql = "";

            try
            {
                // A recipient that is blank or has no '@' is dropped without any log line.
                if (!string.IsNullOrWhiteSpace(toMailId) && toMailId.Contains("@"))
                {

                    using (SqlConnection objConnection = new SqlConnection(eTimeMate.DatabaseGlobal.MultiDomainConnectionString))
                    {
                        objConnection.Open();



                        // Each single quote in the body is stored as '$'.
                        BodyContent = BodyContent.Replace("'", "$");

                        // All values go in as parameters; IsMailSent is fixed at 0 and InsertedOn
                        // is passed as formatted text.
                        strsql = "Insert into WeeklyMails(FromMailId,SMTPHost,Port,EnableSSL,DisplayName,SMTPUserName,SMTPPassword,toMailId,Subject,BodyContent,IsHTML,IsHighPriority,FileNameWithFullPath,IsMailSent,CloudAccountName,BCCMailIds,InsertedOn,ReplytoMailIds,CMailIds) values(@FromMailId,@SMTPHost,@Port,@EnableSSL,@DisplayName,@SMTPUserName,@SMTPPassword,@toMailId,@Subject,@BodyContent,@IsHTML,@IsHighPriority,@FileNameWithFullPath,0,@CloudAccountName,@BCCMailIds,@InsertedOn,@ReplytoMailIds,@CMailIds)";
                        using (SqlCommand logBulkCopy = new SqlCommand(strsql, objConnection))
                        {
                            logBulkCopy.Parameters.AddWithValue("@FromMailId", FromMailId ?? "");
                            logBulkCopy.Parameters.AddWithValue("@SMTPHost", SMTPHost ?? "");
                            logBulkCopy.Parameters.AddWithValue("@Port", Port ?? "");
                            // Numeric flags are passed as their string forms.
                            logBulkCopy.Parameters.AddWithValue("@EnableSSL", EnableSSL.ToString());
                            logBulkCopy.Parameters.AddWithValue("@DisplayName", DisplayName ?? "");
                            logBulkCopy.Parameters.AddWithValue("@SMTPUserName", SMTPUserName ?? "");
                            logBulkCopy.Parameters.AddWithValue("@SMTPPassword", SMTPPassword ?? "");
                            logBulkCopy.Parameters.AddWithValue("@toMailId", toMailId);
                            logBulkCopy.Parameters.AddWithValue("@Subject", Subject ?? "");
                            logBulkCopy.Parameters.AddWithValue("@BodyContent", BodyContent);
                            logBulkCopy.Parameters.AddWithValue("@IsHTML", IsHTML.ToString());
                            logBulkCopy.Parameters.AddWithValue("@IsHighPriority", IsHighPriority.ToString());
                            logBulkCopy.Parameters.AddWithValue("@FileNameWithFullPath", FileNameWithFullPath ?? "");
                            logBulkCopy.Parameters.AddWithValue("@CloudAccountName", CloudAccountName ?? "");
                            logBulkCopy.Parameters.AddWithValue("@BCCMailIds", BBCLassificationMailIds ?? "");
                            logBulkCopy.Parameters.AddWithValue("@InsertedOn", DateTime.Now.ToString("yyyy-MM-d HH:mm:ss"));
                            logBulkCopy.Parameters.AddWithValue("@ReplytoMailIds", ReplytoMailIds ?? "");
                            logBulkCopy.Parameters.AddWithValue("@CMailIds", CMailIds ?? "");
                            logBulkCopy.ExecuteNonQuery();
                        }

                        objConnection.Close();

                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are appended, with the SQL text, to InsertWeeklyMailEntriesLog.txt in
                // the application base directory and are not rethrown, so a caller cannot tell
                // that a mail was not queued.
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "InsertWeeklyMailEntriesLog.txt", "{" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") + "}" + exc.Message + Environment.NewLine);
                File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "InsertWeeklyMailEntriesLog.txt", "{" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") + "}" + strsql + Environment.NewLine);
            }
        }

        /// <summary>
        /// Writes an info line with a timestamp, the account name and an event name, but only when
        /// IsShowDataCollectorServiceLogs is true.
        /// </summary>
        private void WriteLogFile(string strMessage, string CompanyName, string EventName="")
        {
            if (IsShowDataCollectorServiceLogs)
            { log.Info("{" + DateTime.Now.ToString() + "}" + strMessage + " and companyname-" + CompanyName + " and EventName="+ EventName); }
        }

        /// <summary>
        /// Same format without the event name, and written regardless of
        /// IsShowDataCollectorServiceLogs.
        /// </summary>
        private void WriteLogFileDocumentExpiration(string strMessage, string CompanyName)
        {
            log.Info("{" + DateTime.Now.ToString() + "}" + strMessage + " and companyname-" + CompanyName);
        }
    }
}

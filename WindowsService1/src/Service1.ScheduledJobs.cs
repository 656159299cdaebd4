/*
 * Runs the service's periodic jobs. Each scheduler pass runs under a lock and reads the loaded
 * settings object. It compares stored last-run stamps and schedule times with the current clock to
 * decide which jobs are due: device-log export, attendance upload, bio sync, reset, employee sync,
 * SMS and mail alerts, parallel import and notification mails. Nothing is queued between passes,
 * so the pass must be called again and again; the settings object and the in-memory running flags
 * carry state from one pass to the next. The weekly summary builds one HTML mail per employee from
 * the attendance rows of the week just ended, sends it and records it in a table, and creates that
 * table if the insert throws.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Mime;
using System.ServiceProcess;
using zkemkeeper;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Threading.Tasks;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Renci.SshNet;


namespace WindowsService1
{
    public partial class Service1 : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Holds thisLock for the whole pass, so overlapping calls run one after another, and does
        /// nothing while IsDownloadLogsRunning is set. The order is fixed: restart check, settings
        /// reload, backup, then the job checks. The log export, attendance-log and bio-sync checks
        /// form one else-if chain, so at most one of them fires per pass. The reset, employee sync,
        /// SMS, import and notification checks are independent and can all fire in the same pass.
        /// </summary>
        private void RunScheduler()
        {
            lock (thisLock)
            {
                try
                {
                    if (!IsDownloadLogsRunning)
                    {
                        #region Service restart at scheduled time
                        if (IsRestartTheService)
                        {
                            // Only hours and minutes are compared, as text, so any pass that falls
                            // inside the restart minute matches. Exit ends the process with code
                            // 1, and nothing after it in the pass runs.
                            if (DateTime.Now.ToString("HH:mm") == ServiceRestartTime)
                            {
                                Environment.Exit(1);
                            }
                        }
                        #endregion
                        // Settings are reloaded only while the collector object is null. If
                        // loading throws, all three settings objects are nulled, so the next pass
                        // retries from a clean state instead of using a partial load.
                        if (objDataCollectorService2 == null || objDataCollectorService2 == null)
                        {
                            #region Try Reload data collector settings and DB Settings
                            try
                            {
                                // Fills objDataCollectorService2 and the parallel export objects,
                                // which every check below reads.
                                LoadDataCollectorAndParallelDatabaseSettings();
                            }
                            catch (Exception ex)
                            {
                                WriteErrorlog(ex);
                                objDataCollectorService2 = null;
                                objParallelDatabaseExport = null;
                                objParallelAttExport = null;
                            }
                            #endregion
                        }

                        // Every job below depends on collector settings. If the reload failed,
                        // this pass ends here without error.
                        if (objDataCollectorService2 != null)
                        {
                            #region Take Backup
                            // Attempted on every pass that has settings, before any job check.
                            TakeDatabaseBackup();
                            #endregion

                            string HwDateLastRun = objDataCollectorService2.DeviceLogsLastRun;
                            // A fixed early fallback makes an empty last run look long overdue, so
                            // the day-interval test below passes.
                            if (string.IsNullOrWhiteSpace(HwDateLastRun))
                                HwDateLastRun = "2016-04-01";
                            string HwDateInterval = objDataCollectorService2.DeviceLogsInterval;
                            string HwDateSchTime = objDataCollectorService2.DeviceLogsScheduledTime;
                            // Rebuilds the last-run stamp as the date of the stored run plus the
                            // scheduled time, after stripping a "Last Run at " prefix. For
                            // example, a run stored at 14:37 on some day with schedule "09:00"
                            // becomes that day at 09:00. The minute gap below is therefore
                            // measured from the schedule slot last served, not from the actual run
                            // time.
                            string HwLogsLastRun = Convert.ToDateTime(Convert.ToDateTime(HwDateLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.DeviceLogsScheduledTime).ToString("yyyy-MM-dd HH:mm");
                            string SyncEmpLastRun = objDataCollectorService2.SyncEmpBioLastRun;
                            int SyncEmpInterval = objDataCollectorService2.SyncEmpInterval;
                            bool IsSyncEmpBioData = objDataCollectorService2.SyncEmployeeBio;
                            int SendAttLogInterval = objDataCollectorService2.SendAttendanceLogsInterval;
                            string SendAttLogLastRun = objDataCollectorService2.SendAttLogLastRun;
                            string SendAttLogSchTime = objDataCollectorService2.SendAttLogSchedule;
                            // Uses the same date-plus-schedule rebuild for attendance logs. No
                            // fallback is applied here, so an empty stored value makes the parse
                            // throw and the pass ends in the outer catch.
                            string SendAttLogLastRun2 = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendAttLogLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.SendAttLogSchedule).ToString("yyyy-MM-dd HH:mm");
                            // Uses the same rebuild for the reset command. It reads
                            // ResetCommandScheduleTime before the "00:00" default further down is
                            // applied.
                            string ResetCommnadLastRun = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.ResetCommandLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.ResetCommandScheduleTime).ToString("yyyy-MM-dd HH:mm");
                            // A stored 0 becomes 1. The value is compared below against a
                            // difference in minutes.
                            int DataCollectInterval = objDataCollectorService2.DataCollectionDaysInterval == 0 ? 1 : objDataCollectorService2.DataCollectionDaysInterval;

                            // The same fallback for the employee sync's last run.
                            if (string.IsNullOrWhiteSpace(SyncEmpLastRun))
                                SyncEmpLastRun = "2016-04-01";

                            // True when either device-log collection or log export is switched on;
                            // the schedule branch below uses it.
                            bool IsScheduledToRun = Convert.ToBoolean(objDataCollectorService2.IsCollectDeviceLogs) || Convert.ToBoolean(objDataCollectorService2.IsExportLogs);
                            // A time-only string such as "09:00" parses to today's date at that
                            // time, so this becomes true once today's clock reaches the schedule.
                            bool IsScheduleTimePassed = (DateTime.Now >= Convert.ToDateTime(HwDateSchTime));
                            // Minutes from the last served schedule slot to now.
                            double HwLogsHasToRun = CommonFunction.DateDiff(DateInterval.Minute, Convert.ToDateTime(HwLogsLastRun), DateTime.Now);

                            // This is the interval form of the device-log job. It needs collection
                            // or export on, an interval other than "0", and more days than the
                            // interval since the last run. For example, with interval "1", a gap
                            // of 2 days runs and a gap of 1 day does not. Convert.ToInt16 throws
                            // if the interval text isn't numeric.
                            if ((Convert.ToBoolean(objDataCollectorService2.IsCollectDeviceLogs) || Convert.ToBoolean(objDataCollectorService2.IsExportLogs)) && HwDateInterval != "0" && CommonFunction.DateDiff(DateInterval.Day, Convert.ToDateTime(HwDateLastRun), DateTime.Now) > Convert.ToInt16(HwDateInterval))
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}Logs Export Started with interval ");
                                string DeviceType = new SettingsDAL().GetDeviceType();
                                WriteDownalodLogs("Selected DeviceType - " + DeviceType);
                                // The device type from settings picks one of three export workers,
                                // and any type not listed uses the generic worker. The same
                                // three-way choice is repeated in the schedule branch below.
                                if (DeviceType == "Smart1" || DeviceType == "Smart4")
                                {
                                    backgroundWorker_ExportDeviceLogs_DoWork_Anviz();
                                }
                                else if (DeviceType == "Smart2")
                                {
                                    backgroundWorker_ExportDeviceLogs_DoWork_Hysoon();
                                }
                                else
                                {
                                    backgroundWorker_ExportDeviceLogs_DoWork();
                                }
                            }
                            else if (IsScheduledToRun && IsScheduleTimePassed && HwLogsHasToRun > DataCollectInterval)
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}Logs Export Started - ");
                                string DeviceType = new SettingsDAL().GetDeviceType();
                                WriteDownalodLogs("Selected DeviceType - " + DeviceType);
                                Writelog("Selected DeviceType - " + DeviceType);
                                if (DeviceType == "Smart1" || DeviceType == "Smart4")
                                {
                                    backgroundWorker_ExportDeviceLogs_DoWork_Anviz();
                                }
                                else if (DeviceType == "Smart2")
                                {
                                    backgroundWorker_ExportDeviceLogs_DoWork_Hysoon();
                                }
                                else
                                {
                                    backgroundWorker_ExportDeviceLogs_DoWork();
                                }
                            }
                            else if (Convert.ToBoolean(objDataCollectorService2.SendAttendanceLogs) && SendAttLogInterval == 0 && DateTime.Now >= Convert.ToDateTime(SendAttLogSchTime) && CommonFunction.DateDiff(DateInterval.Minute, Convert.ToDateTime(SendAttLogLastRun2), DateTime.Now) > 1)
                            {
                                backgroundWorker_AttendanceLogs_DoWork();
                            }
                            else if (Convert.ToBoolean(objDataCollectorService2.SendAttendanceLogs) && SendAttLogInterval != 0 && CommonFunction.DateDiff(DateInterval.Day, Convert.ToDateTime(SendAttLogLastRun2), DateTime.Now) > SendAttLogInterval)
                            {
                                backgroundWorker_AttendanceLogs_DoWork();
                            }
                            else if (Convert.ToBoolean(objDataCollectorService2.SyncEmployeeBio) && SyncEmpInterval != 0 && CommonFunction.DateDiff(DateInterval.Day, Convert.ToDateTime(SyncEmpLastRun), DateTime.Now) > SyncEmpInterval)
                            {
                                backgroundWorker_SyncEmployeeBio_DoWork();
                            }

                            // The default is written into the settings object, so it stays for
                            // later passes. It is applied before the parse in the next check,
                            // which would otherwise throw on an empty value.
                            if (string.IsNullOrWhiteSpace(objDataCollectorService2.ResetCommandScheduleTime))
                            {
                                objDataCollectorService2.ResetCommandScheduleTime = "00:00";
                            }
                            // Runs the reset once the schedule time has passed today and more than
                            // one minute has passed since the last served reset slot.
                            if (Convert.ToBoolean(objDataCollectorService2.IsResetCommand) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.ResetCommandScheduleTime) && CommonFunction.DateDiff(DateInterval.Minute, Convert.ToDateTime(ResetCommnadLastRun), DateTime.Now) > 1)
                            {
                                backgroundWorker_ResetTransStamp_DoWork();
                            }
                            #region Employee Sync
                            //Employee Master Sync
                            if (Convert.ToBoolean(objDataCollectorService2.IsEmployeeSync) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.EmployeeSyncScheduleAt) && CommonFunction.DateDiff(DateInterval.Minute, objDataCollectorService2.EmployeeSyncLastRun, DateTime.Now) > 1)
                                Process_EmployeeSynchronization();


                            #endregion
                            #region SMS Process
                            // IsSMSServiceRunning keeps this block from starting while it is
                            // already in progress. It is cleared after all the checks, or by the
                            // outer catch if a send throws.
                            if (!IsSMSServiceRunning)
                            {
                                IsSMSServiceRunning = true;
                                // Defaults are written into the settings object so the parses
                                // below don't fail on empty values.
                                if (string.IsNullOrWhiteSpace(objDataCollectorService2.SendSMSLateLastRun))
                                    objDataCollectorService2.SendSMSLateLastRun = "1900-01-01";
                                if (string.IsNullOrWhiteSpace(objDataCollectorService2.SendMailAllSchedule))
                                    objDataCollectorService2.SendMailAllSchedule = "00:00";
                                if (string.IsNullOrWhiteSpace(objDataCollectorService2.SendSMSEarlyByScheduledTime))
                                    objDataCollectorService2.SendSMSEarlyByScheduledTime = "00:00";

                                // The first-in, last-out and no-punch stamps use the same
                                // date-plus-schedule rebuild as above.
                                DateTime SendSMSForFirstInLastRun = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendSMSForFirstInLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.SendSMSFirstInScheduledTime);
                                DateTime SendSMSForLastOutLastRun = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendSMSForLastOutLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.SendSMSLastOutScheduledTime);
                                DateTime SendSMSForNoPunchLastRun = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendSMSForNoPunchLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.SendSMSNoPunchScheduledTime);

                                // The all-in-out stamp keeps the stored first-in last-run time as
                                // it is, with no schedule slot applied.
                                DateTime SendSMSForAllInOutLastRun = Convert.ToDateTime(objDataCollectorService2.SendSMSForFirstInLastRun.Replace("Last Run at ", ""));
                                // The schedule is parsed and re-formatted as HH:mm, so a stored
                                // time with seconds or another layout still joins cleanly to the
                                // date.
                                DateTime tempSendSMSLateLastRun = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendSMSLateLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(objDataCollectorService2.SendSMSLateByScheduledTime).ToString("HH:mm"));
                                DateTime SendSMSForEarlyBy = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendSMSEarlyLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(objDataCollectorService2.SendSMSEarlyByScheduledTime).ToString("HH:mm"));
                                DateTime SendMailLateEarlyLastRun = Convert.ToDateTime(objDataCollectorService2.SendMailLateEarlyLastRun.Replace("Last Run at ", ""));
                                DateTime SendmMailAbsentLastRun = Convert.ToDateTime(objDataCollectorService2.SendMailAbsentLastRun.Replace("Last Run at ", ""));
                                // The all-employee mail schedule gets the same HH:mm
                                // re-formatting, and is defaulted to "00:00" above.
                                DateTime tempSendSMSAllLastRun = Convert.ToDateTime(Convert.ToDateTime(objDataCollectorService2.SendMailAllLastRun.Replace("Last Run at ", "")).Date.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(objDataCollectorService2.SendMailAllSchedule).ToString("HH:mm"));

                                #region SMS
                                // The three daily SMS checks below each call SendDailySMS when
                                // their own schedule has passed and more than a minute has passed
                                // since their slot. Several can fire in one pass.
                                if (Convert.ToBoolean(objDataCollectorService2.SendSMSIsFirstIn) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendSMSFirstInScheduledTime) && CommonFunction.DateDiff(DateInterval.Minute, SendSMSForFirstInLastRun, DateTime.Now) > 1)
                                    SendDailySMS();

                                if (Convert.ToBoolean(objDataCollectorService2.SendSMSIsLastOut) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendSMSLastOutScheduledTime) && CommonFunction.DateDiff(DateInterval.Minute, SendSMSForLastOutLastRun, DateTime.Now) > 1)
                                    SendDailySMS();

                                if (Convert.ToBoolean(objDataCollectorService2.SendSMSIsNoPunches) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendSMSNoPunchScheduledTime) && CommonFunction.DateDiff(DateInterval.Minute, SendSMSForNoPunchLastRun, DateTime.Now) > 1)
                                    SendDailySMS();

                                // This check has no minute gap. It fires on every pass once now
                                // reaches the stored first-in last-run time.
                                if (Convert.ToBoolean(objDataCollectorService2.SendSMSAllInOut) && DateTime.Now >= SendSMSForAllInOutLastRun)
                                    SendDailySMS();
                                // The late-arrival SMS passes true, which selects the late case in
                                // SendSMSLateEarlyComing.
                                if (Convert.ToBoolean(objDataCollectorService2.SendSMSIsLateBy) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendSMSLateByScheduledTime) && CommonFunction.DateDiff(DateInterval.Minute, Convert.ToDateTime(tempSendSMSLateLastRun), DateTime.Now) > 1)
                                    SendSMSLateEarlyComing(true);

                                // The all-employee mail compares now with today's schedule time
                                // and with the slot rebuilt from its last run.
                                if (Convert.ToBoolean(objDataCollectorService2.SendMailAll) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendMailAllSchedule) && CommonFunction.DateDiff(DateInterval.Minute, Convert.ToDateTime(tempSendSMSAllLastRun), DateTime.Now) > 1)
                                    SendMailToAllEmployees();

                                // The late/early and absentee mail checks use the stored last-run
                                // time directly, not a rebuilt schedule slot.
                                if (Convert.ToBoolean(objDataCollectorService2.SendMailLateEarly) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendMailLateEarlySchTime) && CommonFunction.DateDiff(DateInterval.Minute, SendMailLateEarlyLastRun, DateTime.Now) > 1)
                                    SendMailLateComingEarlyGoing();

                                if (Convert.ToBoolean(objDataCollectorService2.SendMailAbsent) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService2.SendMailAbsentSchTime) && CommonFunction.DateDiff(DateInterval.Minute, SendmMailAbsentLastRun, DateTime.Now) > 1)
                                    SendMailToAbsentees();
                                // This is reached only when no send above threw; the outer catch
                                // covers the other case.
                                IsSMSServiceRunning = false;
                                #endregion
                            }
                            #endregion
                            #region Parallel Import Database

                            //Parallel Importing Database
                            if (Convert.ToBoolean(objDataCollectorService2.IsImportParallelLog) && objDataCollectorService2.ImportParallelLogInterval != 0 && CommonFunction.DateDiff(DateInterval.Day, Convert.ToDateTime(objDataCollectorService2.ImportParallelLogLastRun), DateTime.Now) > objDataCollectorService2.ImportParallelLogInterval)
                                Process_ParallelImportDatabase();
                            #endregion

                            #region Weekly Notification Mail

                            // The in-memory running flag is set before the send starts. It is
                            // cleared once the call returns or throws.
                            if (Convert.ToBoolean(objDataCollectorService2.SendWeeklyMail) && !objDataCollectorService2.IsSendWeeklyNotificationRunningMailRunning)
                            {
                                //Send Weekly Attendance Summary Mail
                                if (CommonFunction.DateDiff(DateInterval.Minute, objDataCollectorService2.SendWeeklyMailLastRun, DateTime.Now.Date) > 6)
                                {
                                    // The gap is measured to today's midnight, not to now, so the
                                    // result is the same for every pass within a day. A date-only
                                    // last run of yesterday gives 1440 minutes, which is more than
                                    // 6.
                                    objDataCollectorService2.IsSendWeeklyNotificationRunningMailRunning = true;
                                    WriteLogFile("SendMailLateEarly Started", objDataCollectorService2.CloudAccountName);
                                    try
                                    {
                                        SendWeeklyMailToEmployees(objDataCollectorService2);
                                    }
                                    finally
                                    {
                                        objDataCollectorService2.IsSendWeeklyNotificationRunningMailRunning = false;
                                    }
                                }
                            }
                            // The running flag is set before the send, so while it stays set later
                            // passes skip this alert.
                            if (Convert.ToBoolean(objDataCollectorService2.SendBirthdayMail) && !objDataCollectorService2.IsSendBirthdayNotificationRunningMailRunning)
                            {
                                //Send Birthday Mail Alert
                                if (CommonFunction.DateDiff(DateInterval.Minute, objDataCollectorService2.SendBirthdayMailLastRun, DateTime.Now.Date) >= 1)
                                {
                                    // The birthday, probation, wedding anniversary and work
                                    // anniversary checks all call SendNotificationMailToEmployees
                                    // and differ only in the type string passed.
                                    objDataCollectorService2.IsSendBirthdayNotificationRunningMailRunning = true;
                                    WriteLogFile("SendNotificationMailToEmployees Started", objDataCollectorService2.CloudAccountName);
                                    SendNotificationMailToEmployees(objDataCollectorService2, "Birthday");
                                }
                            }
                            if (Convert.ToBoolean(objDataCollectorService2.SendProbationMail) && !objDataCollectorService2.IsSendConfirmationNotificationRunningMailRunning)
                            {
                                //Send Probation Mail Alert
                                if (CommonFunction.DateDiff(DateInterval.Minute, objDataCollectorService2.SendProbationMailLastRun, DateTime.Now.Date) >= 1)
                                {
                                    // The probation alert uses the confirmation running flag as
                                    // its guard.
                                    objDataCollectorService2.IsSendConfirmationNotificationRunningMailRunning = true;
                                    WriteLogFile("SendProbationMail Started", objDataCollectorService2.CloudAccountName);
                                    SendNotificationMailToEmployees(objDataCollectorService2, "Probation");
                                }
                            }
                            if (Convert.ToBoolean(objDataCollectorService2.SendWeddingAnniversaryMail) && !objDataCollectorService2.IsSendWeddingAnniversaryMailRunning)
                            {
                                //Send WeddingAnniversary Mail Alert
                                if (CommonFunction.DateDiff(DateInterval.Minute, objDataCollectorService2.WeddingAnniversaryMailLastRun, DateTime.Now.Date) >= 1)
                                {
                                    // The wedding anniversary alert has its own running flag and
                                    // last-run field.
                                    objDataCollectorService2.IsSendWeddingAnniversaryMailRunning = true;
                                    WriteLogFile("SendWeddingAnniversaryMail Started", objDataCollectorService2.CloudAccountName);
                                    SendNotificationMailToEmployees(objDataCollectorService2, "WeddingAnniversary");
                                }
                            }

                            if (Convert.ToBoolean(objDataCollectorService2.SendAnnivarsaryMail) && !objDataCollectorService2.IsSendWorkAnniversaryNotificationRunningMailRunning)
                            {
                                //Send Work Anniversary Mail Alert
                                if (CommonFunction.DateDiff(DateInterval.Minute, objDataCollectorService2.SendAnnivarsaryMailLastRun, DateTime.Now.Date) >= 1)
                                {
                                    // The work anniversary alert passes "Anniversary" as its type.
                                    objDataCollectorService2.IsSendWorkAnniversaryNotificationRunningMailRunning = true;
                                    WriteLogFile("SendAnnivarsaryMail Started", objDataCollectorService2.CloudAccountName);
                                    SendNotificationMailToEmployees(objDataCollectorService2, "Anniversary");
                                }
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    string error = ex.Message + System.Environment.NewLine + ex.StackTrace;
                    // Clearing both running flags after the log keeps a failure in the middle of a
                    // job from blocking every later pass.
                    WriteErrorlog(ex);
                    IsDownloadLogsRunning = false;
                    IsSMSServiceRunning = false;
                }
            }
        }
        /// <summary>
        /// Writes one info line that carries the current time, the message and the company name.
        /// </summary>
        private void WriteLogFile(string strMessage, string CompanyName)
        {
            log.Info("{" + DateTime.Now.ToString() + "}" + strMessage + " and companyname-" + CompanyName);
        }
        #region SendWeeklyMailToEmployees
        /// <summary>
        /// Does work only on the 8th, 15th, 22nd and last day of the month. Each report covers the
        /// seven-day block just ended, or the 22nd to the month end. For each employee with
        /// attendance rows and an email, it fills the HTML template and passes the mail to
        /// InsertWeeklyMailEntries. After a report day it stores today as the last run and clears
        /// the running flag.
        /// </summary>
        public void SendWeeklyMailToEmployees(ralroNor.ClassObj.DataCollectorService objDataCollectorService)
        {
            SettingsDAL objSettingDAL = new SettingsDAL();
            // The application path from settings is the base for the template file.
            string AppPhysicalPath = objSettingDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "");
            string CloudURL = "";
            if (System.Configuration.ConfigurationManager.AppSettings["CloudURL"] != null)
            {
                CloudURL = System.Configuration.ConfigurationManager.AppSettings["CloudURL"].ToString();
            }
            int Date = DateTime.Now.Day;
            // The template is read before the day check, so a missing file throws on every call,
            // not only on report days.
            var sTemplatedata = System.IO.File.ReadAllText(AppPhysicalPath + @"/HTML Template//BootStrapTable.html");

            int CurrentYear = DateTime.Now.Year;
            int CurrentMonthLastDay = DateTime.DaysInMonth(CurrentYear, DateTime.Now.Month);
            // The 15th, for example, sets From to the 8th and To to the 14th. On the last day the
            // block runs from the 22nd through today, so the month-end report includes the current
            // day.
            if (Date == 8 || Date == 15 || Date == 22 || Date == CurrentMonthLastDay)
            {
                DateTime FromDate = DateTime.MinValue;
                DateTime ToDate = DateTime.MinValue;
                if (Date == 8)
                {
                    FromDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-01");
                    ToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-07");
                }
                else if (Date == 15)
                {
                    FromDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-08");
                    ToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-14");
                }
                else if (Date == 22)
                {
                    FromDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-15");
                    ToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-21");
                }
                else if (Date == CurrentMonthLastDay)
                {
                    FromDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-22");
                    // The month's real last day is used as the end, so this block is 7 to 10 days
                    // long, depending on month length.
                    ToDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM") + "-" + CurrentMonthLastDay);
                }

                string FromDateString = FromDate.ToString("dd-MMMM-yyyy");
                string ToDateString = ToDate.ToString("dd-MMMM-yyyy");
                DataGridDAL objDataGridDAL = new DataGridDAL();
                // The filter puts the dates in # delimiters and ends at 23:59:59 of ToDate, so
                // every time on the last day is included. The same dates are also passed
                // separately as text.
                string sqlWhereAll = "AttendanceDate between #" + FromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59:59#";
                var dtData = objDataGridDAL.getDataGridRecords("AttendanceLogs", sqlWhereAll, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "");
                if (dtData != null && dtData.Rows.Count > 0)
                {
                    var SMTPMailSetting = objSettingDAL.GetMailSettingsDetails();
                    // Makes a table of distinct EmployeeId values, giving one mail per employee.
                    var dt = dtData.DefaultView.ToTable(true, "EmployeeId");
                    // If a payslip logo file exists in the service directory, the template's
                    // default logo URL is swapped for the company logo URL.
                    string HrefLink = "https://" + CloudURL + "/smartapp/images/logo-RGB.jpg";
                    string ReplaceLink = HrefLink;
                    if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"Company Logos\\PayslipLogo.jpg"))
                    {
                        ReplaceLink = "https://" + CloudURL + "/smartapp/Company%20Logos//PayslipLogo.jpg";
                    }
                    foreach (DataRow rows in dt.Rows)
                    {
                        string EmployeeId = rows["EmployeeId"].ToString();
                        // The id text is put into the filter expression as it is, without quotes.
                        var Rows = dtData.Select("EmployeeId=" + EmployeeId);
                        var sTemplatedata1 = sTemplatedata;
                        double Present = 0;
                        double Absent = 0;
                        double LateTimes = 0;
                        double EarlyTimes = 0;
                        double LeaveDays = 0;
                        string Email = "";
                        string CompanySName = "";
                        string Subject = "Weekly Attendance Summary From - " + FromDateString + " to - " + ToDateString;
                        string DailySummaryTable = "";
                        // Rows without an email add nothing. Email is overwritten on each row, so
                        // the send check after the loop uses the value from this employee's last
                        // row.
                        foreach (DataRow row in Rows)
                        {
                            Email = row["Email"] == DBNull.Value ? "" : Convert.ToString(row["Email"]);
                            if (!string.IsNullOrWhiteSpace(Email))
                            {
                                CompanySName = row["CompanySName"] == DBNull.Value ? "" : Convert.ToString(row["CompanySName"]);
                                DateTime AttendanceDate = Convert.ToDateTime(row["AttendanceDate"]);
                                string AttendanceDateStr = AttendanceDate.ToString("dd-MMM-yyyy");
                                // Present, absent and leave values are added as numbers, so a
                                // value of 0.5 counts as half a day. Late and early count one per
                                // day with a positive value.
                                Present += Convert.ToDouble(row["Present"]);
                                Absent += Convert.ToDouble(row["Absent"]);
                                LateTimes += Convert.ToDouble(row["LateBy"]) > 0 ? 1 : 0;
                                EarlyTimes += Convert.ToDouble(row["EarlyBy"]) > 0 ? 1 : 0;
                                LeaveDays += Convert.ToDouble(row["IsOnLeave"]);
                                string LateBy = Convert.ToString(row["LateGoingInHHMM"]);
                                string EarlyBy = Convert.ToString(row["EarlyComingInHHMM"]);
                                string Duration = Convert.ToString(row["TotalDurationInHHMM"]);
                                string AttStatus = Convert.ToString(row["AttStatus"]);
                                // Each day becomes a small two-column table (date, weekday, late
                                // by, early by, duration, status) nested in a row of the outer
                                // table.
                                DailySummaryTable += "<tr><td><table style='border: 1px solid black;border-collapse: collapse;'>" +
                                    "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>AttendanceDate</th><td " +
                                    "style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + AttendanceDateStr + "</td></tr>" +
                                    "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>Day</th><td " +
                                    "style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + AttendanceDate.ToString("dddd") + "</td></tr>" +
                                    "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>LateBy</th><td " +
                                    "style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + LateBy + "</td></tr>" +
                                    "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>EarlyBy</th><td " +
                                    "style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + EarlyBy + "</td></tr>" +
                                    "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>Total Duration</th><td " +
                                    "style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + Duration + "</td></tr>" +
                                    "<tr><th style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px;background-color: #f2f2f2;'>AttStatus</th><td " +
                                    "style='border: 1px solid black;border-collapse: collapse;padding: 5px;text-align: left;font-size:15px'>" + AttStatus + "</td></tr>" +
                                    "</table></td></tr>";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(Email))
                        {
                            // The day-table placeholder is searched with a leading space, so it
                            // matches only where the template has a space before it. The last
                            // replace swaps the default logo URL set earlier.
                            sTemplatedata1 = sTemplatedata1.Replace(" $$DailySummaryTable$$", DailySummaryTable).Replace("$$CompanyName$$", CompanySName)
                                .Replace("$$FromDate$$", FromDateString).Replace("$$ToDate$$", ToDateString)
                                .Replace("$$PresentDays$$", Present.ToString())
                                .Replace("$$LeaveDays$$", LeaveDays.ToString())
                                .Replace("$$LateDays$$", LateTimes.ToString())
                                .Replace("$$AbsentDays$$", Absent.ToString())
                                .Replace(HrefLink, ReplaceLink);

                            // The mail is sent as HTML with high priority set, "HR" as the display
                            // name, and no attachment, cloud account or BCC.
                            InsertWeeklyMailEntries(SMTPMailSetting.SenderEmail, SMTPMailSetting.HostName, SMTPMailSetting.SMTPPort.ToString(),
                                Convert.ToInt16(SMTPMailSetting.EnableSSL), "HR", SMTPMailSetting.SenderEmailUserName, SMTPMailSetting.SenderEmailPassword, Email,
                                Subject, sTemplatedata1, 1, 1, "", "", "", "", "");
                        }
                    }
                }
                // The last run is stored as a date only, in both the database and the in-memory
                // object. The running flag is also cleared here.
                objSettingDAL.UpdateSettingsScaler("DataCollectorService", "SendWeeklyMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"), "");
                objDataCollectorService.SendWeeklyMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
                objDataCollectorService.IsSendWeeklyNotificationRunningMailRunning = false;
            }
        }
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. Null passes
        /// through, and string concatenation then renders it as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Sends the mail first and records it only after SendMail returns. If the insert throws,
        /// the table-creation statement runs instead, and no row for this mail is written in this
        /// call.
        /// </summary>
        public void InsertWeeklyMailEntries(string FromMailId, string SMTPHost, string Port, int EnableSSL, string DisplayName, string SMTPUserName,
            string SMTPPassword, string toMailId, string Subject, string BodyContent, int IsHTML, int IsHighPriority, string FileNameWithFullPath,
            string CloudAccountName, string BBCLassificationMailIds, string ReplytoMailIds = "", string CMailIds = "")
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            try
            {
                // Nothing is sent or stored unless the address is non-blank and contains "@".
                if (!string.IsNullOrWhiteSpace(toMailId) && toMailId.Contains("@"))
                {
                    CommonFunction.SendMail(FromMailId, SMTPHost, Port, Convert.ToBoolean(EnableSSL), SMTPUserName, SMTPPassword, toMailId, Subject, BodyContent, true);
                    // The apostrophe replacement happens after sending, so the mail goes out with
                    // its apostrophes and only the stored copy has "$".
                    BodyContent = BodyContent.Replace("'", "$");
                    try
                    {
                        // The row is stored with IsMailSent set to 0. InsertedOn uses a day
                        // without zero padding, for example the 5th prints as "5".
                        string InsertQuery = "Insert into WeeklyMails(" +
                            "FromMailId,SMTPHost,Port,EnableSSL,DisplayName,SMTPUserName,SMTPPassword,toMailId,Subject,BodyContent,IsHTML,IsHighPriority,FileNameWithFullPath,IsMailSent,CloudAccountName,BCCMailIds,InsertedOn,ReplytoMailIds,CMailIds)" +
                            " values('" + EscapeSql(FromMailId) + "','" + EscapeSql(SMTPHost) + "','" + EscapeSql(Port) + "','" + EnableSSL.ToString() + "','" + EscapeSql(DisplayName) + "','" + EscapeSql(SMTPUserName) + "','" + EscapeSql(SMTPPassword) + "','" + EscapeSql(toMailId) +
                            "','" + EscapeSql(Subject) + "',@p0,'" + IsHTML.ToString() + "','" + IsHighPriority.ToString() + "','" + EscapeSql(FileNameWithFullPath) + "',0,'" + EscapeSql(CloudAccountName) +
                            "','" + EscapeSql(BBCLassificationMailIds) + "','" + DateTime.Now.ToString("yyyy-MM-d HH:mm:ss") + "','" + EscapeSql(ReplytoMailIds) + "','" + EscapeSql(CMailIds) + "')";

                        // The body is passed as the value of @p0 instead of being built into the
                        // query text.
                        objSettingsDAL.eTime_ExecuteNonQueryWithParameters(InsertQuery, "", BodyContent);
                    }
                    catch (Exception)
                    {
                        // The table has every column the insert uses, plus identity, send-time,
                        // response and history columns that the insert leaves null.
                        string QueryTable = "CREATE TABLE [dbo].[WeeklyMails](" +
                            "[WeeklyMailsId] [int] IDENTITY(1,1) NOT NULL," +
                            "[FromMailId] [varchar](200) NULL," +
                            "[SMTPHost] [varchar](200) NULL," +
                            "[Port] [varchar](200) NULL," +
                            "[EnableSSL] [int] NULL," +
                            "[DisplayName] [varchar](200) NULL," +
                            "[SMTPUserName] [varchar](200) NULL," +
                            "[SMTPPassword] [varchar](200) NULL," +
                            "[toMailId] [varchar](200) NULL," +
                            "[Subject] [varchar](1000) NULL," +
                            "[BodyContent] [ntext] NULL," +
                            "[IsHTML] [int] NULL," +
                            "[IsHighPriority] [int] NULL," +
                            "[FileNameWithFullPath] [varchar](200) NULL," +
                            "[IsMailSent] [int] NULL," +
                            "[CloudAccountName] [varchar](200) NULL," +
                            "[BCCMailIds] [varchar](3900) NULL," +
                            "[InsertedOn] [datetime] NULL," +
                            "[ReplytoMailIds] [varchar](500) NULL," +
                            "[MailSentOn] [datetime] NULL," +
                            "[CMailIds] [varchar](400) NULL," +
                            "[ChecLater] [int] NULL," +
                            "[MailResponse] [varchar](800) NULL," +
                            "[DocumentTemplateMailHistoryId] [int] NULL" +
                            ") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]";
                        // Runs the statement through the DAL call that catches its own errors.
                        objSettingsDAL.ExecuteNonQueryTryCatch(QueryTable);
                    }
                }
            }
            catch (Exception ex)
            {
                // Send and insert failures are appended to a text file in the service directory
                // instead of being passed to the caller.
                System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "InsertWeeklyMailEntriesLog.txt", ex.Message + System.Environment.NewLine);
            }
        }
        #endregion
    }
}

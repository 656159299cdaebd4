/*
 * Runs the background jobs of a worker process on System.Timers timers. The jobs are: collecting
 * device push files from disk, database backup, transaction log shrink, archiving of device
 * commands, attendance recalculation, mailing device status, and queuing a get-all-users command
 * for devices. OnRestart reads the settings and stops, replaces and starts each timer. Every
 * Elapsed handler takes the same static lock, so the handlers never overlap and a slow job delays
 * the others. Each handler catches and logs its own exceptions and then forces a garbage
 * collection. Push collection scans the DeviceLogs and then the EmployeeBio folders every 10
 * seconds, parses file names and lines, writes the records through the DAL classes and deletes the
 * files it has handled.
 */
using eTimeMate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ralroNor;
using ralroNor.ClassObj;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// The base class supplies the helpers called here without qualification:
    /// eTime_ExecuteNonQuery, eTime_ExecuteScalarStr, eTime_ExecuteScalarInt and EscapeSqlValue.
    /// Every query in this class goes through them.
    /// </summary>
    public class PushDataCollector_Service : DatabaseGlobal
    {
        /// <summary>
        /// The timers are static, so every instance shares them. OnRestart stops the current timer
        /// and assigns a new one, and the handler it attaches belongs to the instance that called
        /// OnRestart.
        /// </summary>
        public static System.Timers.Timer objPushCollectorTimer = new System.Timers.Timer();
        public static System.Timers.Timer objDatabaseBackupTimer = new System.Timers.Timer();
        public static System.Timers.Timer ShrinkDatabaseTimer = new System.Timers.Timer();
        public static System.Timers.Timer MigrateDeviceCommandTimer = new System.Timers.Timer();
        public static System.Timers.Timer AutoRecalculateTimer = new System.Timers.Timer();
        public static System.Timers.Timer DeviceStatusTimer = new System.Timers.Timer();

        /// <summary>
        /// This timer is only replaced and started when IsTriggerGetAllUsersCommand is set; its
        /// handler does its own once-per-day check.
        /// </summary>
        public static System.Timers.Timer GetAllUsersComandTimer = new System.Timers.Timer();

        /// <summary>
        /// The single log4net logger that WriteLogs writes to, for both info and error lines.
        /// </summary>
        private static readonly log4net.ILog PushCollectorlog = log4net.LogManager.GetLogger("WorkerProcessLogger");

        /// <summary>
        /// Shared by every timer handler. System.Timers.Timer raises Elapsed on thread-pool
        /// threads, so ticks from different timers queue here instead of running side by side.
        /// </summary>
        private static readonly Object thisLock = new Object();
        /// <summary>
        /// Public and static, so it is visible outside this class. Within this class it is only set
        /// while a recalculation runs, and it is reset in the catch so a failed run does not block
        /// later ones.
        /// </summary>
        public static bool IsAttendanceCalculationRunning = false;

        /// <summary>
        /// Reads every schedule setting up front, then sets up each timer in turn. The push
        /// collector and auto-recalculate, device-status and get-all-users timers depend on flags.
        /// The backup timer depends on the master settings row. The shrink and command-migration
        /// timers always start.
        /// </summary>
        public void OnRestart()
        {
            try
            {
                SettingsDAL dbSettings = new SettingsDAL();
                // All of these reads happen before any timer is touched, so a settings read that
                // throws leaves every existing timer as it was.
                Boolean IsWorkerProcess = dbSettings.GetSettingsScalerBool("MasterSettings", "IsWorkerProcess", "");
                MasterDetail objGlobalMasterSettingsDetail = dbSettings.GetGlobalMasterSettingsDetails("");
                Boolean IsAutoRecalculateAttendance = dbSettings.GetSettingsScalerBool("MasterSettings", "IsAutoRecalculateAttendance", "");
                int AutoRecalculateAttendanceInterval = dbSettings.GetSettingsScalerInt("MasterSettings", "AutoRecalculateAttendanceInterval", "");
                Boolean IsSendDeviceStatusOnMail = dbSettings.GetSettingsScalerBool("MasterSettings", "IsSendDeviceStatusOnMail", "");
                int IntervalSendDeviceStatusOnMail = dbSettings.GetSettingsScalerInt("MasterSettings", "DeviceStatusOnMailInterval", "");
                Boolean IsTriggerGetAllUsersCommand = dbSettings.GetSettingsScalerBool("MasterSettings", "IsTriggerGetAllUsersCommand", "");

                // The push collector ticks every 10 000 ms (10 s) and calls timer1_Elapsed, which
                // scans the drop folders.
                if (IsWorkerProcess)
                {
                    // The old timer is stopped before it is replaced, so a repeated OnRestart does
                    // not leave two timers feeding the same handler.
                    objPushCollectorTimer.Stop();
                    objPushCollectorTimer = new System.Timers.Timer();
                    objPushCollectorTimer.Interval = 10000;
                    objPushCollectorTimer.Elapsed += this.timer1_Elapsed;
                    objPushCollectorTimer.Enabled = true;
                    WriteLogs("Service Started");
                }
                else
                {
                    WriteLogs("PushData Collector Service disabled");
                }

                // A null master settings row skips the backup block entirely, with no log line.
                if (objGlobalMasterSettingsDetail != null)
                {
                    WriteLogs("objGlobalMasterSettingsDetail - " + objGlobalMasterSettingsDetail.IsAutoBackUp.ToString());
                    if (Convert.ToBoolean(objGlobalMasterSettingsDetail.IsAutoBackUp))
                    {
                        objDatabaseBackupTimer.Stop();
                        objDatabaseBackupTimer = new System.Timers.Timer();
                        // 900 000 ms is 15 minutes between calls to
                        // SettingsDAL.TakeDatabaseBackup.
                        objDatabaseBackupTimer.Interval = 900000;
                        objDatabaseBackupTimer.Elapsed += this.timer2_Elapsed_DatabaseBackup;
                        objDatabaseBackupTimer.Enabled = true;
                        WriteLogs("IsAutoBackUp Service Started");
                    }
                    else
                    {
                        WriteLogs("Autobackup Service disabled");
                    }
                }

                // for Database Shrink
                ShrinkDatabaseTimer.Stop();
                // The shrink timer is always recreated, whatever the settings say.
                ShrinkDatabaseTimer = new System.Timers.Timer();
                // 27 000 000 ms is 7.5 hours between log shrinks.
                ShrinkDatabaseTimer.Interval = 27000000;

                // On the one named machine the interval drops to 120 000 ms (2 minutes) and the
                // get-all-users interval to 25 s.
                if (Environment.MachineName == "DEV-WORKSTATION-01")
                {
                    ShrinkDatabaseTimer.Interval = 120000;
                }
                ShrinkDatabaseTimer.Elapsed += this.timer3_Elapsed_ShrinkDatabase;
                ShrinkDatabaseTimer.Enabled = true;

                // for device command migration to backup and clear the device commands table
                MigrateDeviceCommandTimer.Stop();
                MigrateDeviceCommandTimer = new System.Timers.Timer();
                // MigrateDeviceCommand checks its own last-run setting, so the hourly tick only
                // decides how soon after the scheduled time the migration starts.
                MigrateDeviceCommandTimer.Interval = 3600000;  //1 hour
                MigrateDeviceCommandTimer.Elapsed += this.timer4_Elapsed_MigrateDeviceCommand;
                MigrateDeviceCommandTimer.Enabled = true;


                // for Auto Recalculate Attendance
                if (IsAutoRecalculateAttendance)
                {
                    AutoRecalculateTimer.Stop();
                    AutoRecalculateTimer = new System.Timers.Timer();
                    // The setting is in minutes: 30 gives 30 × 60 × 1000 = 1 800 000 ms. A value
                    // of 0 or less makes the Interval setter throw ArgumentException. The catch
                    // below then logs it, and the device-status and get-all-users timers are not
                    // set up on that call.
                    AutoRecalculateTimer.Interval = AutoRecalculateAttendanceInterval * 60 * 1000;
                    AutoRecalculateTimer.Elapsed += this.timer5_AutoRecalculateAttendance;
                    AutoRecalculateTimer.Enabled = true;
                }

                // for Mail Devices Status
                if (IsSendDeviceStatusOnMail)
                {
                    DeviceStatusTimer.Stop();
                    DeviceStatusTimer = new System.Timers.Timer();
                    // Same minutes-to-milliseconds conversion and the same failure on a value of 0
                    // or less. Only the get-all-users block comes after this one.
                    DeviceStatusTimer.Interval = IntervalSendDeviceStatusOnMail * 60 * 1000;
                    DeviceStatusTimer.Elapsed += this.timer5_SendDeviceStatus;
                    DeviceStatusTimer.Enabled = true;
                }


                // for Trigger GetAllUsersCommand
                if (IsTriggerGetAllUsersCommand)
                {
                    GetAllUsersComandTimer.Stop();
                    GetAllUsersComandTimer = new System.Timers.Timer();
                    // Hourly, but TriggerGetAllUsersCommand only acts when its stored last-run
                    // date is old enough.
                    GetAllUsersComandTimer.Interval = 3600000;

                    if (Environment.MachineName == "DEV-WORKSTATION-01")
                    {
                        GetAllUsersComandTimer.Interval = 25000;
                    }
                    GetAllUsersComandTimer.Elapsed += this.timer_GetAllUsersCommands;
                    GetAllUsersComandTimer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends setup at that point. Timers already replaced keep running,
                // and the ones after it keep whatever state they had.
                WriteLogs("OnRestart - " + ex.Message, true);
            }
        }

        public void timer2_Elapsed_DatabaseBackup(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs under the shared lock, so a backup never overlaps a shrink, a migration or file
            // collection.
            lock (thisLock)
            {
                try
                {
                    SettingsDAL objSettingsDAL = new SettingsDAL();
                    objSettingsDAL.TakeDatabaseBackup();
                }
                catch (Exception ex)
                {
                    WriteLogs("timer2_Elapsed_DatabaseBackup-->" + ex.Message, true);
                }
                // Runs after the try/catch, so a collection is forced whether or not the job
                // failed.
                GC.Collect();
            }
        }

        public void timer3_Elapsed_ShrinkDatabase(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                try
                {
                    WriteLogs("Database Shrink Started.");
                    // Any exception, including a short or missing settings file, skips the success
                    // line and is logged by the catch.
                    ShrinkDatabase();
                    WriteLogs("Database Shrink Successfully.");
                }
                catch (Exception ex)
                {
                    WriteLogs("timer3_Elapsed_ShrinkDatabase--->" + ex.Message, true);
                }
                GC.Collect();
            }
        }

        public void timer4_Elapsed_MigrateDeviceCommand(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                try
                {
                    WriteLogs("MigrateDeviceCommand Started");

                    // Logged before the call. MigrateDeviceCommand may still do nothing if its
                    // daily schedule has not come round.
                    MigrateDeviceCommand();
                }
                catch (Exception ex)
                {
                    WriteLogs("timer4_Elapsed_MigrateDeviceCommand-->" + ex.Message, true);
                }
                GC.Collect();
            }
        }

        public void timer5_AutoRecalculateAttendance(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                try
                {
                    // If the flag is already set, the tick does nothing, not even a log line.
                    if (!IsAttendanceCalculationRunning)
                    {
                        IsAttendanceCalculationRunning = true;

                        DateTime dtDateTime = DateTime.Now;
                        // Recalculation starts two days before now, so late punches for the last
                        // two days are picked up. CalculateAttendance may move this start later to
                        // the locked payroll begin date.
                        dtDateTime = dtDateTime.AddDays(-2);
                        this.CalculateAttendance(dtDateTime.ToString("yyyy-MM-dd"));
                        IsAttendanceCalculationRunning = false;
                    }
                }
                catch (Exception ex)
                {
                    IsAttendanceCalculationRunning = false;
                    WriteLogs("timer5_AutoRecalculateAttendance-->" + ex.Message, true);
                }
                GC.Collect();
            }
        }

        public void timer5_SendDeviceStatus(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                try
                {
                    // The mail job catches its own errors, so this catch only sees what escapes
                    // before or after its try.
                    AutoMailDeviceStatus();
                }
                catch (Exception ex)
                {
                    WriteLogs("timer5_SendDeviceStatus-->" + ex.Message, true);
                }
                GC.Collect();
            }
        }

        public void timer_GetAllUsersCommands(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                try
                {
                    // This catch also logs the stack trace, unlike the other handlers.
                    TriggerGetAllUsersCommand();
                }
                catch (Exception ex)
                {
                    WriteLogs("timer_GetAllUsersCommands-->" + ex.Message + Environment.NewLine + ex.StackTrace, true);
                }
                GC.Collect();
            }
        }

        #region attendance related code

        /// <summary>
        /// Works out the date range, then recalculates each employee one at a time over that whole
        /// range. The end is always today at 23:59. The start is the given date, or the payroll
        /// begin date of the locked month if that is later. A failure in one employee ends the loop
        /// for all who follow.
        /// </summary>
        public void CalculateAttendance(string FromDate)
        {
            WriteLogs("CalculateAttendance Process Started");
            AttMonthDAL objAttMonthDAL = new AttMonthDAL();
            // A year of 1900 is treated as "no locked month", and the start date is then left
            // alone.
            DateTime dtPayrollBegin = objAttMonthDAL.FetchPayrollBeginDateFromLockedMonth();

            // Example: with FromDate two days ago and a payroll begin of yesterday, the start
            // moves to yesterday. With a payroll begin a week ago, FromDate stays as it is.
            if (dtPayrollBegin.Year != 1900 && dtPayrollBegin > Convert.ToDateTime(FromDate))
            {
                // For four-digit years the "yyy" pattern prints the full year, so the string has
                // the same shape as the "yyyy-MM-dd" input.
                FromDate = dtPayrollBegin.ToString("yyy-MM-dd");
            }
            // Element 0 is the employee id list, 1 the department id list and 2 the staff
            // department list, all as produced by EmployeeDAL.
            string[] EmployeeIdsDepartmentIds = GetEmployeesIdsDepartmentIds();
            string EmployeeIds = EmployeeIdsDepartmentIds[0];
            string DepartmentIds = EmployeeIdsDepartmentIds[1];
            // The end includes 23:59, so punches through the end of today fall inside the range.
            string ToDate = DateTime.Now.ToString("yyyy-MM-dd") + " 23:59";
            try
            {
                WriteLogs("Started Attendance Calculation from Date - " + FromDate + " To Date - " + ToDate);
                // One calculator is built for the whole run with the full id lists, then called
                // once per employee below.
                CalculateAttendance objCalculateAttendance = new CalculateAttendance(FromDate, ToDate, DepartmentIds, EmployeeIds, EmployeeIdsDepartmentIds[2]);

                // The id list is comma separated. A leading, trailing or doubled comma gives an
                // empty entry, which the check below skips.
                foreach (string sEmployeeId in EmployeeIds.Split(new Char[] { ',' }))
                {
                    DateTime dtFrom = Convert.ToDateTime(FromDate);
                    DateTime dtTo = Convert.ToDateTime(ToDate);
                    if (sEmployeeId != "")
                    {
                        objCalculateAttendance.CalculateEmployeeAttendance(FromDate, ToDate, sEmployeeId, true);
                    }
                    dtFrom = dtFrom.AddDays(1);
                }
                WriteLogs("Attendance Calculation Successfully Done.");
            }
            catch (Exception ex)
            {
                WriteLogs("Attendance Calculation Error-->" + ex.Message, true);
            }
        }

        #endregion

        private void AutoMailDeviceStatus()
        {
            try
            {
                WriteLogs("AutoMailDeviceStatus");
                // Only devices with DeviceId above 5 are reported. Grouping by distinct email
                // sends each address one message covering all its devices.
                string sQuery = "Select distinct email from Devices where DeviceId>5";
                DataGridDAL objDataGridDAL = new DataGridDAL();

                foreach (DataRow dr in objDataGridDAL.getDataGridRecordsWithSQL(sQuery, "").Rows)
                {
                    string sOfflineDeviceStatus = "";
                    string sOnlineDeviceStatus = "";
                    string email = dr["email"].ToString();
                    WriteLogs("email - " + email);
                    // A blank or whitespace email is skipped, so its devices get no status mail.
                    if (!string.IsNullOrWhiteSpace(email))
                    {
                        sQuery = "Select * from Devices where DeviceId>5 and email='" + EscapeSqlValue(email) + "'";
                        foreach (DataRow dr2 in objDataGridDAL.getDataGridRecordsWithSQL(sQuery, "").Rows)
                        {
                            try
                            {
                                WriteLogs(dr2["TimeOut"].ToString() + " and LastPing " + dr2["LastPing"].ToString() + " and DeviceSName " + dr2["DeviceSName"].ToString());
                                // A missing TimeOut defaults to 30 minutes. A value outside the
                                // Int16 range throws, the inner catch logs it, and that device is
                                // left out of both lists.
                                int TimeOut = dr2["TimeOut"] != DBNull.Value ? Convert.ToInt16(dr2["TimeOut"]) : 30;
                                // A missing LastPing becomes year 1900, so that device always
                                // counts as offline.
                                DateTime LastPing = dr2["LastPing"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr2["LastPing"]);
                                // Example: LastPing 10:00, TimeOut 30, now 10:45. 10:30 is before
                                // 10:45, so the device is offline. At 10:20 it would be online.
                                if (LastPing.AddMinutes(TimeOut) < DateTime.Now)
                                {
                                    sOfflineDeviceStatus += dr2["DeviceSName"].ToString() + ",";
                                }
                                else
                                {
                                    sOnlineDeviceStatus += dr2["DeviceSName"].ToString() + ",";

                                }
                            }
                            catch (Exception ex)
                            {
                                // A bad row is logged and skipped, and the rest of that address's
                                // devices are still classified.
                                WriteLogs(ex.Message);
                            }
                        }
                        sQuery = "Select * from maildetails";
                        // Only the first row of maildetails is used, below, for sender and SMTP
                        // settings. An empty table makes Rows[0] throw when a mail is due, and the
                        // outer catch then ends the loop for all remaining addresses.
                        DataTable objDataTable = objDataGridDAL.getDataGridRecordsWithSQL(sQuery, "");
                        if (sOfflineDeviceStatus.Trim() != "")
                        {
                            // Each name was added with a trailing comma. This removes the last
                            // one, so "A,B," becomes "A,B".
                            sOfflineDeviceStatus = sOfflineDeviceStatus.Remove(sOfflineDeviceStatus.LastIndexOf(","));
                        }
                        if (sOnlineDeviceStatus.Trim() != "")
                        {
                            sOnlineDeviceStatus = sOnlineDeviceStatus.Remove(sOnlineDeviceStatus.LastIndexOf(","));
                        }
                        string message = "Offline Devices" + Environment.NewLine + sOfflineDeviceStatus + Environment.NewLine + Environment.NewLine +
                            " Online Devices " + Environment.NewLine + sOnlineDeviceStatus + Environment.NewLine;
                        WriteLogs(message);

                        string strMismatchLogs = "";

                        // A mail is sent only when at least one device is offline. The message
                        // still lists the online ones too.
                        if (sOfflineDeviceStatus.Trim() != "")
                        {
                            WriteLogs("Total Offline " + sOfflineDeviceStatus.Split(new Char[] { ',' }).Length + "  Devices");
                            // The SMTP password is stored encrypted and is decrypted with
                            // CommonFunction.Decrypt just for this call. The recipient is the
                            // device email from the outer loop.
                            CommonFunction.SendMail(objDataTable.Rows[0]["email"].ToString(), objDataTable.Rows[0]["SMTPHost"].ToString(), Convert.ToString(objDataTable.Rows[0]["Port"]),
                            Convert.ToBoolean(objDataTable.Rows[0]["EnableSSL"]), objDataTable.Rows[0]["SMTPUserName"].ToString(), CommonFunction.Decrypt(objDataTable.Rows[0]["SMTPPassword"].ToString()), email,
                           "Biometrics Devices Status", message, false);
                        }
                        WriteLogs(strMismatchLogs);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogs(ex.Message);
            }
        }


        private void TriggerGetAllUsersCommand()
        {
            WriteLogs("TriggerGetAllUsersCommand");
            SettingsDAL objDAL = new SettingsDAL();
            // Runs only when last run + 1 day is before today's midnight, meaning the last run was
            // before the start of yesterday. Example: a run two days ago at 09:00 gives yesterday
            // 09:00, which is before midnight, so it runs. A run yesterday at any time does not.
            if (objDAL.GetSettingsScalerDateTime("MasterSettings", "GetAllUsersCommandLastRun").AddDays(1) < DateTime.Now.Date)
            {
                string sQuery = "Select distinct SerialNumber from Devices where DeviceId>5";
                DataGridDAL objDataGridDAL = new DataGridDAL();
                DataTable objDataTable = objDataGridDAL.getDataGridRecordsWithSQL(sQuery, "");
                DeviceManagementOperationDAL objDeviceManagementOperationDAL = new DeviceManagementOperationDAL();
                string allDeviceSerialNumber = "";

                foreach (DataRow dr in objDataTable.Rows)
                {
                    // A null serial becomes an empty entry. Every serial, including the last, is
                    // followed by a comma.
                    string DeviceSerialNumber = dr["SerialNumber"] == DBNull.Value ? "" : dr["SerialNumber"].ToString();
                    allDeviceSerialNumber += DeviceSerialNumber + ",";
                }
                // One call gets the whole comma-joined list of serials rather than one call per
                // device.
                objDeviceManagementOperationDAL.GetAllUsers(allDeviceSerialNumber);

                // The last-run stamp is written only after GetAllUsers returns. If it throws, the
                // stamp stays old and the next hourly tick tries again.
                objDAL.UpdateSettingsScaler("MasterSettings", "GetAllUsersCommandLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "");
            }
        }

        /// <summary>
        /// Wraps the three ref outputs of EmployeeDAL.GetEmployeeIdsDepartmentIds in an array
        /// indexed 0, 1, 2 in that order. It is static, so it needs no instance or lock.
        /// </summary>
        public static string[] GetEmployeesIdsDepartmentIds()
        {
            string[] EmployeeIdsDepartmentIds = new string[3];
            string EmployeeIds = "";
            string DepartmentIds = "";
            string DepartmentIds_Staff = "";

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            objEmployeeDAL.GetEmployeeIdsDepartmentIds("", ref EmployeeIds, ref DepartmentIds, ref DepartmentIds_Staff, "");
            EmployeeIdsDepartmentIds[0] = EmployeeIds;
            EmployeeIdsDepartmentIds[1] = DepartmentIds;
            EmployeeIdsDepartmentIds[2] = DepartmentIds_Staff;
            return EmployeeIdsDepartmentIds;
        }

        private void MigrateDeviceCommand()
        {

            try
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                DeviceDAL objDeviceDAL = new DeviceDAL();
                DateTime DeviceCommandMigrationLastRun = objSettingsDAL.GetSettingsScalerDateTime("DataCollectorService", "DeviceCommandMigrationLastRun");

                // The scheduled time of day, such as "02:00", is kept as text and combined with
                // the date part of the last run.
                string strTime = objSettingsDAL.GetSettingsScalerStr("DataCollectorService", "DeviceCommandMigrationScheduleOn");

                // Example: last run on a given day at 14:37 with schedule "02:00" becomes that day
                // at 02:00. The test below then passes from 02:00 the next day onward.
                DeviceCommandMigrationLastRun = Convert.ToDateTime(DeviceCommandMigrationLastRun.ToString("yyyy-MM-dd") + " " + strTime);
                WriteLogs("DeviceCommandMigrationLastRun - " + DeviceCommandMigrationLastRun.ToString());

                // The hourly timer therefore migrates at most once per scheduled day, at the first
                // tick at or after the scheduled time.
                if (DeviceCommandMigrationLastRun.AddDays(1) <= DateTime.Now)
                {
                    // The stamp is written before the work starts. A failure part way through is
                    // logged, and the migration waits for the next day's schedule instead of
                    // retrying hourly.
                    objSettingsDAL.UpdateSettingsScaler("DataCollectorService", "DeviceCommandMigrationLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "");

                    DataTable dtObjCommandDataTablePush = new DataTable();
                    Hashtable htColumnMappingPush = new Hashtable();
                    DataTable dtObjCommandDataTableHold = new DataTable();
                    Hashtable htColumnMappingHold = new Hashtable();
                    DataTable objPendingDeviceCommandDataTable = new DataTable();

                    // Create DataTable columns
                    dtObjCommandDataTablePush.Columns.Add("Title", typeof(string));
                    dtObjCommandDataTablePush.Columns.Add("DeviceCommand", typeof(string));
                    dtObjCommandDataTablePush.Columns.Add("SerialNumber", typeof(string));
                    dtObjCommandDataTablePush.Columns.Add("Status", typeof(string));
                    dtObjCommandDataTablePush.Columns.Add("CreationDate", typeof(DateTime));
                    dtObjCommandDataTablePush.Columns.Add("ExecutionDate", typeof(DateTime));
                    dtObjCommandDataTablePush.Columns.Add("ReturnValue", typeof(string));

                    // Source and destination column names are identical. The pairs are handed to
                    // AddDeviceCommandBulkInsert as the column mapping for the archive copy.
                    htColumnMappingPush.Add("Title", "Title");
                    htColumnMappingPush.Add("DeviceCommand", "DeviceCommand");
                    htColumnMappingPush.Add("SerialNumber", "SerialNumber");
                    htColumnMappingPush.Add("Status", "Status");
                    htColumnMappingPush.Add("CreationDate", "CreationDate");
                    htColumnMappingPush.Add("ExecutionDate", "ExecutionDate");
                    htColumnMappingPush.Add("ReturnValue", "ReturnValue");

                    // Create DataTable columns
                    dtObjCommandDataTableHold.Columns.Add("Title", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("DeviceCommand", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("SerialNumber", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("Status", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CreationDate", typeof(DateTime));
                    dtObjCommandDataTableHold.Columns.Add("ExecutionDate", typeof(DateTime));
                    dtObjCommandDataTableHold.Columns.Add("ReturnValue", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("HDeviceCommand", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CommandFrom", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr1", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr2", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr3", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr4", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr5", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr6", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr7", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr8", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr9", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr10", typeof(string));
                    dtObjCommandDataTableHold.Columns.Add("CmdParmStr11", typeof(string));

                    // Mapping for putting the kept pending commands back into DeviceCommands,
                    // including the command parameter columns.
                    htColumnMappingHold.Add("Title", "Title");
                    htColumnMappingHold.Add("DeviceCommand", "DeviceCommand");
                    htColumnMappingHold.Add("SerialNumber", "SerialNumber");
                    htColumnMappingHold.Add("Status", "Status");
                    htColumnMappingHold.Add("CreationDate", "CreationDate");
                    htColumnMappingHold.Add("ExecutionDate", "ExecutionDate");
                    htColumnMappingHold.Add("ReturnValue", "ReturnValue");
                    htColumnMappingHold.Add("HDeviceCommand", "HDeviceCommand");
                    htColumnMappingHold.Add("CmdParmStr1", "CmdParmStr1");
                    htColumnMappingHold.Add("CmdParmStr2", "CmdParmStr2");
                    htColumnMappingHold.Add("CmdParmStr3", "CmdParmStr3");
                    htColumnMappingHold.Add("CmdParmStr4", "CmdParmStr4");
                    htColumnMappingHold.Add("CmdParmStr5", "CmdParmStr5");
                    htColumnMappingHold.Add("CmdParmStr6", "CmdParmStr6");
                    htColumnMappingHold.Add("CmdParmStr7", "CmdParmStr7");
                    htColumnMappingHold.Add("CmdParmStr8", "CmdParmStr8");
                    htColumnMappingHold.Add("CmdParmStr9", "CmdParmStr9");
                    htColumnMappingHold.Add("CmdParmStr10", "CmdParmStr10");
                    htColumnMappingHold.Add("CmdParmStr11", "CmdParmStr11");

                    WriteLogs("All Table Created");


                    DataGridDAL objDataGridDAL = new DataGridDAL();

                    // Commands kept in the live table are those still Pending on devices that
                    // pinged within the last 15 days. The cutoff is midnight 15 days ago.
                    objPendingDeviceCommandDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select DeviceCommands.* from DeviceCommands inner join Devices on DeviceCommands.SerialNumber=Devices.SerialNumber " +
                        " where Status='Pending' and LastPing>='" + DateTime.Now.AddDays(-15).ToString("yyyy-MM-dd") + "'", "");
                    WriteLogs("objPendingDeviceCommandDataTable Filled");

                    // Rows archived are the non-pending ones, plus any command on a device whose
                    // last ping is at or before that same midnight. Because of the inner join,
                    // rows whose SerialNumber has no Devices row fall in neither set, so the
                    // truncate below removes them without a copy.
                    DataTable dataTableHold = objDataGridDAL.getDataGridRecordsWithSQL("select Title,DeviceCommand,DeviceCommands.SerialNumber,Status,CreationDate,ExecutionDate,ReturnValue from DeviceCommands " +
                        "inner join Devices on DeviceCommands.SerialNumber=Devices.SerialNumber " +
                        " where Status<>'Pending' or LastPing<='" + DateTime.Now.AddDays(-15).ToString("yyyy-MM-dd") + "'", "");
                    WriteLogs("objNonPendingDeviceCommandDataTable Filled");

                    // The archive copy goes in before the truncate, so archived rows already exist
                    // in DeviceCommands_bck when the live table is emptied.
                    objDeviceDAL.AddDeviceCommandBulkInsert(dataTableHold, "DeviceCommands_bck", htColumnMappingPush);

                    WriteLogs("objNonPendingDeviceCommandDataTable BulkInsert Finished");


                    // Both result sets were read into memory before this point. The pending
                    // commands survive the truncate only through objPendingDeviceCommandDataTable.
                    string strtruncate = "truncate table DeviceCommands";
                    eTime_ExecuteNonQuery(strtruncate, "");
                    WriteLogs("DeviceCommands truncate Successfully.");

                    // Puts the kept pending commands back, which leaves DeviceCommands holding
                    // only those rows.
                    objDeviceDAL.AddDeviceCommandBulkInsert(objPendingDeviceCommandDataTable, "DeviceCommands", htColumnMappingHold);

                    WriteLogs("objPendingDeviceCommandDataTable BulkInsert Finished");
                }
            }

            catch (Exception ex)
            {
                WriteLogs(("Error Occured in  MigrateDeviceCommand ->" + ex.Message));
            }
        }

        #region database backup
        /// <summary>
        /// Connects to master with credentials read from DatabaseSettings.txt. It finds the logical
        /// name of the target database's log file, then shrinks that file. Recovery is switched to
        /// SIMPLE for the shrink and set back to FULL afterward, all in one batch.
        /// </summary>
        private void ShrinkDatabase()
        {
            // open connection to database
            string connectionString =
                "Data Source=$$DBServerName$$;Initial Catalog=Master;User id=$$DBUserId$$;Password=$$DBPassword$$;";

            // Zero-based indexes 2, 3, 5 and 6 hold the server, database name, user and password.
            // A file with fewer than seven lines throws IndexOutOfRangeException, which
            // timer3_Elapsed_ShrinkDatabase logs.
            string[] filelines = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt");

            string DBServerName = filelines[2];
            string DataBaseName = filelines[3];
            string DBUserId = filelines[5];
            string DBPassword = filelines[6];

            // The placeholders in the template are replaced with the file values. Only the
            // database name comes into play later, inside the shrink batch.
            using (SqlConnection con = new SqlConnection(connectionString.Replace("$$DBServerName$$", DBServerName).Replace("$$DBUserId$$", DBUserId).Replace("$$DBPassword$$", DBPassword)))
            {
                con.Open();
                // Looks up the database's LOG-type file in sys.master_files, because DBCC
                // SHRINKFILE needs the logical file name.
                string sql =
                           " select mf.name from sys.master_files mf INNER JOIN     sys.databases db ON db.database_id = mf.database_id " +
                           "\twhere db.name='" + EscapeSqlValue(DataBaseName) + "' and type_desc='LOG'";

                string LogFileName = DataBaseName + "_log";
                using (SqlCommand cmd1 = new SqlCommand(sql, con))
                {
                    WriteLogs(sql);

                    // ExecuteScalar returns null when no row matches. The name then stays at the
                    // "<database>_log" default set above.
                    var scalerResult = cmd1.ExecuteScalar();
                    if (scalerResult != null)
                    {
                        LogFileName = scalerResult.ToString();
                    }

                    WriteLogs("LogFileName ->" + LogFileName);
                }

                // "use" switches the connection to the target database so SHRINKFILE acts on its
                // file. The number 5 is the target size in megabytes.
                sql = "use $$DatabaseName$$;" +
               "ALTER DATABASE $$DatabaseName$$ SET RECOVERY SIMPLE;" +
               "DBCC SHRINKFILE (N'" + EscapeSqlValue(LogFileName) + "', 5);" +
               "ALTER DATABASE $$DatabaseName$$ SET RECOVERY FULL;";

                // The database name is put in square brackets with any "]" doubled, so names with
                // spaces or brackets still form one identifier.
                sql = sql.Replace("$$DatabaseName$$", "[" + DataBaseName.Replace("]", "]]") + "]");
                WriteLogs(sql);
                using (SqlCommand cmd = new SqlCommand(sql, con))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Push data collector
        /// <summary>
        /// Ticks every 10 seconds. Under the shared lock, a collection pass that runs long delays
        /// backups, shrinks and the other jobs too.
        /// </summary>
        public void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (thisLock)
            {
                try
                {
                    StartProcessingFiles();
                }
                catch (Exception ex)
                {
                    WriteLogs(ex.Message, true);
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// Device log files are handled before employee bio files on each pass. Both folders sit
        /// under the application base directory.
        /// </summary>
        private void StartProcessingFiles()
        {
            try
            {
                string strWebPath = AppDomain.CurrentDomain.BaseDirectory;

                Process_BiometricLogs(strWebPath);
                Process_EmployeeBios(strWebPath);
            }
            catch (Exception ex)
            {
                WriteLogs(ex.Message, true);
                WriteLogs(ex.StackTrace, true);
            }
        }

        private void Process_BiometricLogs(string strWebPath)
        {
            // GetFiles throws if the folder does not exist. StartProcessingFiles catches that, and
            // the EmployeeBio folder is then not scanned on that pass.
            DirectoryInfo dirInfo = new DirectoryInfo(strWebPath + "\\DeviceLogs");
            FileInfo[] Logfile = dirInfo.GetFiles();

            if (Logfile.Length != 0)
            {
                WriteLogs("Process Device Log files - " + Logfile.Length.ToString());
                SettingsDAL objSettingsDAL = new SettingsDAL();
                ParallelDatabaseExport objParallelDatabaseExport = objSettingsDAL.GetParallelDatabaseExportDetails();
                DeviceDAL objDeviceDAL = new DeviceDAL();
                foreach (FileInfo fileName in Logfile)
                {
                    try
                    {
                        string sFileName = fileName.Name;

                        // File names are "<DeviceId>_<DeviceCode>_<date time>". For
                        // "7_X1_yyyy-MM-dd 10-15-30" this gives DeviceId "7" and code "X1". A name
                        // with fewer parts throws and is caught per file.
                        string DeviceId = sFileName.Split(new Char[] { '_' })[0];
                        string sDeviceCode = sFileName.Split(new Char[] { '_' })[1];

                        string strQuery = "SELECT LocationCode FROM Devices INNER JOIN Locations ON Devices.Devicelocation = Locations.Locationid WHERE Deviceid='" + EscapeSqlValue(DeviceId) + "'";
                        eTime_ExecuteScalarStr(strQuery, "");

                        // The serial number for this device id is needed for the vendor check
                        // below.
                        strQuery = "SELECT SerialNumber FROM Devices WHERE DeviceId='" + EscapeSqlValue(DeviceId) + "'";
                        string sSerialNumber = eTime_ExecuteScalarStr(strQuery, "");

                        strQuery = "SELECT COUNT(*) FROM SMSDirection WHERE SerialNumber='" + EscapeSqlValue(sSerialNumber) + "'";
                        // A serial listed in SMSDirection is rejected. The file is not deleted, so
                        // it is found and rejected again on every pass.
                        if (eTime_ExecuteScalarInt(strQuery, "") > 0)
                        {
                            WriteLogs("{Error}-Unauthorize vendor SerialNumber-" + sSerialNumber);
                            continue;
                        }

                        // The copy is made only when backups are enabled and BackupFilePath is not
                        // an existing file; a directory path passes this check. The target name
                        // has minute precision, so two files copied within the same minute share a
                        // name, and the overwrite flag lets the later replace the earlier.
                        if (ConfigurationManager.AppSettings["IsBackupFile"] != null && Convert.ToBoolean(ConfigurationManager.AppSettings["IsBackupFile"])
                            && ConfigurationManager.AppSettings["BackupFilePath"] != null && !File.Exists(ConfigurationManager.AppSettings["BackupFilePath"]))
                        {
                            string DestFile = ConfigurationManager.AppSettings["BackupFilePath"].ToString() + @"\" + DateTime.Now.ToString("yyyyMMddHHmm");
                            fileName.CopyTo(DestFile, true);
                        }

                        string sLastMigratedOn = sFileName.Split(new Char[] { '_' })[2];

                        // Turns "yyyy-MM-dd 10-15-30" into "yyyy-MM-dd 10:15:30" by replacing the
                        // dashes only in the time half. A third part without a space throws and is
                        // caught per file.
                        sLastMigratedOn = sLastMigratedOn.Split(new Char[] { ' ' })[0] + " " + sLastMigratedOn.Split(new Char[] { ' ' })[1].Replace("-", ":");

                        StringBuilder message = new StringBuilder();
                        message.AppendLine(System.IO.File.ReadAllText(fileName.FullName));
                        WriteLogs("Start Processing File-" + fileName.Name);

                        // The device details are needed only for the parallel export. A
                        // non-numeric or out-of-range DeviceId throws here, and the file is kept
                        // for the next pass.
                        Biometric objDevice = objDeviceDAL.GetDeviceDetails(Convert.ToInt16(DeviceId));
                        // The file is deleted only when AddPushDeviceLogs reports success. A false
                        // result or an exception leaves it in place, and it is retried on the next
                        // pass.
                        if (objDeviceDAL.AddPushDeviceLogs(message, sLastMigratedOn, DeviceId, sDeviceCode))
                        {
                            fileName.Delete();
                            if (objParallelDatabaseExport.IsParallelDatabaseExport == 1)
                            {
                                // The text is split on '\n', which leaves a trailing '\r' on lines
                                // from CRLF files. Lines that are only "\r" or blank are skipped.
                                foreach (string sLog in message.ToString().Split(new Char[] { '\n' }))
                                {
                                    if (!sLog.Equals("\r") && !string.IsNullOrWhiteSpace(sLog))
                                    {
                                        string[] sLogParse = sLog.Split(new char[] { ',' });
                                        // Comma fields 2, 3, 4, 6 and 12 are exported with every
                                        // '?' removed. A line with fewer than 13 fields throws,
                                        // but the file is already deleted, so that line and the
                                        // rest of the file are not exported.
                                        objDeviceDAL.InsertParallelDatabaseLogs(objDevice, objParallelDatabaseExport, sLogParse[2].Replace("?", ""), sLogParse[3].Replace("?", ""), sLogParse[4].Replace("?", ""), sLogParse[6].Replace("?", ""), sLogParse[12].Replace("?", ""));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Per-file catch: one bad file is logged and the loop moves on to the next
                        // file.
                        WriteLogs(ex.Message, true);
                    }
                }
            }
        }

        /// <summary>
        /// To Process Employee bios
        /// </summary>
        /// <param name="strWebPath"></param>
        private void Process_EmployeeBios(string strWebPath)
        {
            // Bio files are parsed line by line. Each line is sent to a handler chosen by the
            // marker text it contains.
            DirectoryInfo dirInfo = new DirectoryInfo(strWebPath + "\\EmployeeBio");
            FileInfo[] Logfile = dirInfo.GetFiles();
            if (Logfile.Length != 0)
            {
                WriteLogs("Process Employee Bio files - " + Logfile.Length.ToString());
                foreach (FileInfo fileName in Logfile)
                {
                    try
                    {
                        string sFileName = fileName.Name;

                        // Here the device id is the second "_" part of the name, not the first as
                        // for device log files.
                        string DeviceId = Convert.ToString(fileName.Name.Split(new Char[] { '_' })[1]);

                        StringBuilder message = new StringBuilder();
                        message.AppendLine(System.IO.File.ReadAllText(fileName.FullName));

                        WriteLogs("fileName - " + sFileName);

                        // AppendLine adds a final newline, so the last split entry is blank. The
                        // Trim check below skips it.
                        foreach (string sLog in message.ToString().Split(new Char[] { '\n' }))
                        {
                            string sUserInfoReplacedWithTabCharacter = sLog;
                            // Putting a tab before ValidFromDate and ValidToDate makes them
                            // separate fields when the handlers split on tabs.
                            sUserInfoReplacedWithTabCharacter = sUserInfoReplacedWithTabCharacter.Replace(" ValidFromDate", "\tValidFromDate")
                                .Replace(" ValidToDate", "\tValidToDate");

                            if (sUserInfoReplacedWithTabCharacter.Trim() != "")
                            {
                                // The markers are tested in this order and the first match wins. A
                                // line containing none of them is ignored. FACE, BIODATA and FP
                                // lines all go to the same fingerprint handler.
                                if (sUserInfoReplacedWithTabCharacter.IndexOf("OPLOG", 0) >= 0)
                                {
                                    AddDeviceOperationLogs(sUserInfoReplacedWithTabCharacter, DeviceId);
                                }
                                else if (sUserInfoReplacedWithTabCharacter.IndexOf("USER PIN", 0) >= 0)
                                {
                                    AddEmployeeBasicInfo(sUserInfoReplacedWithTabCharacter, DeviceId);
                                }
                                else if (sUserInfoReplacedWithTabCharacter.IndexOf("FACE PIN", 0) >= 0)
                                {
                                    AddEmployeeFingerPrintInfo(sUserInfoReplacedWithTabCharacter, DeviceId);
                                }
                                else if (sUserInfoReplacedWithTabCharacter.IndexOf("BIODATA Pin", 0) >= 0)
                                {
                                    AddEmployeeFingerPrintInfo(sUserInfoReplacedWithTabCharacter, DeviceId);
                                }
                                else if (sUserInfoReplacedWithTabCharacter.IndexOf("FP PIN", 0) >= 0)
                                {
                                    AddEmployeeFingerPrintInfo(sUserInfoReplacedWithTabCharacter, DeviceId);
                                }
                            }
                        }
                        // The file is deleted only after every line is handled. An exception from
                        // a handler skips the delete, so the lines before it are processed again
                        // on the next pass.
                        fileName.Delete();
                    }
                    catch (Exception ex)
                    {
                        WriteLogs(ex.Message, true);
                    }
                }
            }
        }

        /// <summary>
        /// Turns one tab-separated USER PIN line into a Hashtable and saves it with
        /// DeviceDAL.AddEmployeeBio. Example: "USER PIN=15\tName=A1\tPri=14\tPasswd=0\tCard=123"
        /// gives code "15", name "A1", privilege "14", an empty password and card "123". Fields
        /// that are missing keep the defaults set below.
        /// </summary>
        private void AddEmployeeBasicInfo(String strUserInfo, String DeviceId)
        {
            string[] UserInfo = strUserInfo.Split('\t');
            String EmployeeCodeInDevice = "";
            String UserName = "";
            String Privilege = "0";
            String Password = "";
            String CardNumber = "";
            string ValidFromDate = "2010-01-01";
            string ValidToDate = "2030-01-01";

            // Matching uses Contains, so the order of the else-if tests decides which key a field
            // is read as.
            foreach (String Info in UserInfo)
            {
                if (Info.Contains("USER PIN="))
                {
                    EmployeeCodeInDevice = Info.Replace("USER PIN=", "").Trim();
                }
                else if (Info.Contains("Name="))
                {
                    UserName = Info.Replace("Name=", "").Trim();
                }
                else if (Info.Contains("Passwd="))
                {
                    Password = Info.Replace("Passwd=", "").Trim();
                    // A password of "0" is treated as no password.
                    if (!string.IsNullOrWhiteSpace(Password) && Password.Trim() == "0")
                    {
                        Password = "";
                    }
                }
                else if (Info.Contains("Card=") && !Info.Contains("ViceCard="))
                {
                    // The ViceCard exclusion in the test above keeps a "ViceCard=" field from
                    // being read as the main card number.
                    CardNumber = Info.Replace("Card=", "").Trim();
                }
                else if (Info.Contains("Pri="))
                {
                    Privilege = Info.Replace("Pri=", "").Trim();
                }
                else if (Info.Contains("ValidFromDate="))
                {
                    ValidFromDate = Info.Replace("ValidFromDate=", "").Trim();
                }
                else if (Info.Contains("ValidToDate="))
                {
                    ValidToDate = Info.Replace("ValidToDate=", "").Trim();
                }
                if (!Info.Contains("Grp="))
                {
                    string strQuery = "select IsUserBlock from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice)
                            + "' and DeviceId='" + EscapeSqlValue(DeviceId) + "'";

                    int IsUserBlock = eTime_ExecuteScalarInt(strQuery, "");
                }
            }
            // BioVersion, BioId and Bio are fixed values for this basic-info record. Fingerprint
            // data is stored separately by AddEmployeeFingerPrintInfo.
            Hashtable htEmployee = new Hashtable();
            htEmployee.Add("EmployeeCodeInDevice", EmployeeCodeInDevice);
            htEmployee.Add("EmployeeName", UserName);
            htEmployee.Add("Privilege", Privilege);
            htEmployee.Add("BioVersion", "9");
            htEmployee.Add("BioId", "0");
            htEmployee.Add("Bio", "");
            htEmployee.Add("BioPassword", Password);
            htEmployee.Add("CardNumber", CardNumber);
            htEmployee.Add("DeviceId", DeviceId);
            htEmployee.Add("ValidFromDate", ValidFromDate);
            htEmployee.Add("ValidToDate", ValidToDate);

            DeviceDAL bioDL = new DeviceDAL();
            bioDL.AddEmployeeBio(htEmployee);
        }

        /// <summary>
        /// Handles FP, FACE, PHOTO, PALM and BIODATA lines the same way: whichever PIN key appears
        /// sets the employee code, and the other keys fill the record. The record is stored with
        /// AddHysoonPushEmployeeBioFingerPrintInformation.
        /// </summary>
        private void AddEmployeeFingerPrintInfo(String strUserInfo, String DeviceId)
        {
            String[] UserInfo = strUserInfo.Split('\t');
            String EmployeeCode = "";
            String BioType = "0";
            String strFingerPrint = "";
            String FaceId = "0";
            string Size = "1648";
            // Contains is case-sensitive. In "FP PIN=15\tFID=6\tSize=1200\tTMP=abc", "Size=" does
            // not match "size=", so Size stays "1648", while FID becomes "6" and the template
            // "abc".
            foreach (String Info in UserInfo)
            {
                if (Info.Contains("FP PIN="))
                {
                    EmployeeCode = Info.Replace("FP PIN=", "").Trim();
                }
                else if (Info.Contains("FACE PIN="))
                {
                    EmployeeCode = Info.Replace("FACE PIN=", "").Trim();
                }
                else if (Info.Contains("PHOTO PIN="))
                {
                    EmployeeCode = Info.Replace("PHOTO PIN=", "").Trim();
                }
                else if (Info.Contains("PALM PIN="))
                {
                    EmployeeCode = Info.Replace("PALM PIN=", "").Trim();
                }
                else if (Info.Contains("BIODATA Pin="))
                {
                    EmployeeCode = Info.Replace("BIODATA Pin=", "").Trim();
                }
                else if (Info.Contains("FID="))
                {
                    BioType = string.IsNullOrWhiteSpace(Info.Replace("FID=", "")) ? "" : Info.Replace("FID=", "").Trim();
                }
                else if (Info.Contains("No="))
                {
                    BioType = string.IsNullOrWhiteSpace(Info.Replace("No=", "")) ? "" : Info.Replace("No=", "").Trim();
                }
                else if (Info.Contains("size="))
                {
                    // A present but blank size falls back to 1648. Blank FID, No, TMP and FACE ID
                    // values become empty strings instead.
                    Size = string.IsNullOrWhiteSpace(Info.Replace("size=", "")) ? "1648" : Info.Replace("size=", "").Trim();
                }
                else if (Info.Contains("TMP="))
                {
                    strFingerPrint = string.IsNullOrWhiteSpace(Info.Replace("TMP=", "")) ? "" : Info.Replace("TMP=", "").Trim();
                }
                else if (Info.Contains("FACE ID="))
                {
                    FaceId = string.IsNullOrWhiteSpace(Info.Replace("FACE ID=", "")) ? "" : Info.Replace("FACE ID=", "").Trim();
                }
            }

            // No record with the same key is checked for here; whether duplicates are handled is
            // up to the DAL call.
            Hashtable htEmployee = new Hashtable();
            htEmployee.Add("EmployeeCodeInDevice", EmployeeCode);
            htEmployee.Add("BioVersion", "9");
            htEmployee.Add("Size", Size);
            htEmployee.Add("FID", BioType.ToString());
            htEmployee.Add("FingerPrint", strFingerPrint);
            htEmployee.Add("FaceId", FaceId);
            htEmployee.Add("DeviceId", DeviceId);

            DeviceDAL bioDL = new DeviceDAL();
            bioDL.AddHysoonPushEmployeeBioFingerPrintInformation(htEmployee);
        }

        /// <summary>
        /// Stores OPLOG lines as rows in DeviceOperationLogs, keyed by device serial and execution
        /// time. A row already present for that pair is not inserted again.
        /// </summary>
        public void AddDeviceOperationLogs(string strdata, string DeviceId)
        {
            try
            {
                string DeviceSerialNumber = "";

                // The serial is looked up once and used for every line in strdata.
                string strQuery = "select SerialNumber from devices where DeviceId='" + EscapeSqlValue(DeviceId) + "'";
                DeviceSerialNumber = eTime_ExecuteScalarStr(strQuery, "");

                foreach (String sLog in strdata.Split(new Char[] { '\n' }))
                {
                    if (!string.IsNullOrWhiteSpace(sLog) && sLog.Contains("OPLOG"))
                    {
                        string[] message = sLog.Split(new char[] { '\t' });
                        // Example: a line "OPLOG 4\t0\tyyyy-MM-dd HH:mm:ss\t..." gives code 4 from
                        // field 0 and the execution time from field 2. A code outside the Int16
                        // range or an unreadable date throws into the catch below.
                        Int16 DeviceOperationLogCode = Convert.ToInt16(message[0].Replace("OPLOG ", ""));
                        DateTime DeviceOperationLogExecutedOn = Convert.ToDateTime(message[2]);

                        // The check matches to the second on the same serial, so a resent
                        // operation log is not stored twice.
                        strQuery = "Select 1 from DeviceOperationLogs where SerialNumber='" + EscapeSqlValue(DeviceSerialNumber) + "' and DeviceOperationLogExecutedOn='" + DeviceOperationLogExecutedOn.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                        // The insert happens only when the existence check yields 0.
                        if (eTime_ExecuteScalarInt(strQuery, "") == 0)
                        {
                            strQuery = "Insert into DeviceOperationLogs(DeviceOperationLogCode, DeviceOperationLogExecutedOn, SerialNumber) "
                                + "values(" + DeviceOperationLogCode + ",'" + DeviceOperationLogExecutedOn.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(DeviceSerialNumber) + "')";
                            eTime_ExecuteNonQuery(strQuery, "");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error whose message names the table is taken to mean the table is missing,
                // and the table is created for SQL Server or Oracle depending on DatabaseType. The
                // line that failed is not inserted on that call.
                if (ex.Message.ToUpper().Contains("DEVICEOPERATIONLOGS"))
                {
                    // create the missing operation log table
                    if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                    {
                        string strCreateTable = "CREATE TABLE dbo.DEVICEOPERATIONLOGS(DEVICEOPERATIONLOGSID   int, DEVICEOPERATIONLOGCODE int, DEVICEOPERATIONLOGEXECUTEDON DATETime , SERIALNUMBER VARCHAR(50))";
                        eTime_ExecuteNonQuery(strCreateTable, "");
                    }
                    if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
                    {
                        string strCreateTable = "CREATE TABLE DEVICEOPERATIONLOGS(DEVICEOPERATIONLOGSID   NUMBER(10,0), DEVICEOPERATIONLOGCODE NUMBER(10,0) NOT NULL, DEVICEOPERATIONLOGEXECUTEDON DATE NOT NULL, SERIALNUMBER VARCHAR2(50) NOT NULL)";
                        eTime_ExecuteNonQuery(strCreateTable, "");
                    }
                }
                else
                {
                    WriteLogs(ex.Message, true);
                }
            }
        }

        /// <summary>
        /// Deletes .txt files in the given folder that are at least 4 whole days old by creation
        /// time. Other files are left alone.
        /// </summary>
        public void DeleteOldErrorText(string DirPath)
        {
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(DirPath);
                FileInfo[] Logfile = dirInfo.GetFiles();
                foreach (FileInfo singleFile in Logfile)
                {
                    // Equals is case-sensitive, so a ".TXT" file is not deleted.
                    if (singleFile.Extension.Equals(".txt")) //It will only read the txt file in the directory
                    {
                        // Days counts whole days only: 4 days and 1 hour gives 4 and the file is
                        // deleted, while 3 days and 23 hours gives 3 and it is kept.
                        var numDays = (System.DateTime.Now - singleFile.CreationTime).Days;
                        if (numDays >= 4)
                        {
                            singleFile.Delete();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogs(ex.Message, true);
            }
        }

        #endregion

        #region Logger

        /// <summary>
        /// Both levels go to the logger's Info method. The level shows only as the ERROR or INFO
        /// tag after the timestamp in braces.
        /// </summary>
        private void WriteLogs(String strMessage, bool IsErrorLog = false)
        {
            if (IsErrorLog)
            {
                PushCollectorlog.Info("{" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") + "} ERROR - " + strMessage);
            }
            else
            {
                PushCollectorlog.Info("{" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") + "} INFO - " + strMessage);
            }
        }
        #endregion
    }
}

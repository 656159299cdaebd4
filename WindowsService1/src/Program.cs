/*
 * Pulls attendance records from two sources and stores each as a log row through
 * DeviceDAL.AddDeviceLogs. DownLoadLogs takes an already connected zkemkeeper device object, reads
 * its stored records, keeps those inside a date window, maps each record's in/out mode to a
 * direction and may clear the device afterwards, and it always disconnects the device at its
 * normal end. SetControllerSettings loads the controller settings into objFetchControllerLogs and
 * opens objControllerOleDbConnection. InsertControllerLogs uses that shared connection to query
 * recent rows from a configured table and store the ones that match a known device; it calls
 * SetControllerSettings again whenever the connection is missing, closed or broken.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.ServiceProcess;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Writes Content to Path as plain text, replacing any file already there.
        /// </summary>
        private void StringBuilderToXLS(String Path, String Content)
        {
            System.IO.File.WriteAllText(Path, Content);
        }
        /// <summary>
        /// Reads every record held on the device and stores the new ones; DeviceDirection can
        /// override the per-record direction, and LastLogDownloadDate is the lower bound for what
        /// counts as new.
        /// </summary>
        public void DownLoadLogs(int DeviceId, string DeviceName, string DeviceDirection, string LastLogDownloadDate, zkemkeeper.CZKEMClass ax_SmartOffice)
        {
            log.Info("{" + DateTime.Now.ToString() + "}" + "Entered DownLoadLogs CheckMisedLogsDays logInfo");
            WriteDownalodLogs("Entered DownLoadLogs CheckMisedLogsDays");
            // The setting is read as a whole number of days; when it is null the look-back stays 0
            // and the window starts exactly at LastLogDownloadDate.
            int CheckMisedLogsDays = 0;
            if (objDataCollectorService2.CheckMisedLogsDays != null)
                CheckMisedLogsDays = Convert.ToInt16(objDataCollectorService2.CheckMisedLogsDays);
            log.Info("{" + DateTime.Now.ToString() + "}" + "End DownLoadLogs CheckMisedLogsDays");
            // The incoming date string is parsed and rewritten as "yyyy-MM-dd HH:mm:ss", so every
            // later comparison parses the same format.
            LastLogDownloadDate = Convert.ToDateTime(LastLogDownloadDate).ToString("yyyy-MM-dd HH:mm:ss");
            if (CheckMisedLogsDays > 0)
            {
                // Moves the lower bound back to catch records missed earlier. For example, with a
                // look-back of 3, a last download at 10:00 on some day becomes 10:00 three days
                // before it, so those three days are read again. A zero or negative value leaves
                // the bound unchanged.
                LastLogDownloadDate = Convert.ToDateTime(LastLogDownloadDate).AddDays(-CheckMisedLogsDays).ToString("yyyy-MM-dd HH:mm:ss");
            }
            log.Info("{" + DateTime.Now.ToString() + "}" + "End DownLoadLogs CheckMisedLogsDays2");
            try
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                objSettingsDAL.GetSettingsScaler("MasterSettings", "CloudCompanyName", "");

                objSettingsDAL.GetSettingsScaler("MasterSettings", "CloudURL", "");
            }
            catch (Exception)
            {
            }
            WriteDownalodLogs("Entered DownLoadLogs");
            String sdwEnrollNumber = "0";
            string ZKFPVersion = "";
            int idwInOutMode = 0;
            int idwVerifyMode = 0;
            int idwYear = 0;
            int idwMonth = 0;
            int idwDay = 0;
            int idwHour = 0;
            int idwMinute = 0;
            int idwSecond = 0;
            int idwWorkCode = 0;
            int idwEnrollNumber = 0;
            int idwAttState = 0;
            long NewLogCount = 0;
            int dwErrorCode = 0;

            ax_SmartOffice.GetDeviceStatus(1, 6, ref dwErrorCode);
            // The device is turned off with EnableDevice(…, false) for the whole read, and it is
            // turned back on just before Disconnect at the end of the method.
            ax_SmartOffice.EnableDevice(1, false);
            WriteDownalodLogs("Enter EnableDevice");
            bool IsTFTMachine = false;
            // Decides which of the two read calls in the loop is used, and that choice also
            // decides which enrollment variable holds the user id.
            IsTFTMachine = ax_SmartOffice.IsTFTMachine(1);
            ax_SmartOffice.GetSysOption(1, "~ZKFPVersion", out ZKFPVersion);
            WriteDownalodLogs("Enter GetSysOption");
            string LogDate = "";
            bool IsAllStored = false;
            DeviceDAL objDeviceDAL = new DeviceDAL();
            // Loaded once per call and passed unchanged to the parallel export for every new
            // record.
            Biometric objBiometric = objDeviceDAL.GetDeviceDetails(DeviceId);
            log.Info("{" + DateTime.Now.ToString() + "}" + "Get Device Details from Database");
            if (ax_SmartOffice.ReadAllGLogData(1)) //read all the attendance records to the memory
            {

                bool IsElementNotEmpty = true;
                // Clearing the device is allowed only once this read has succeeded; any failed
                // insert later in the loop sets it back to false.
                IsAllStored = true;

                log.Info("{" + DateTime.Now.ToString() + "}" + "Entered ReadAllGLogData");

                // Each pass pulls the next record into the idw* variables and the loop ends when
                // the read call returns false.
                while (IsElementNotEmpty)
                {
                    if (IsTFTMachine)
                    {
                        IsElementNotEmpty = ax_SmartOffice.SSR_GetGeneralLogData(1, out sdwEnrollNumber, out idwVerifyMode, out idwInOutMode, //get records from the memory
                          out idwYear, out idwMonth, out idwDay, out idwHour, out idwMinute, out idwSecond, ref idwWorkCode);
                    }
                    else
                    {
                        // The non-TFT call fills the integer idwEnrollNumber and never changes
                        // sdwEnrollNumber, which keeps its initial "0"; the "0" test below uses
                        // that to choose the integer id.
                        IsElementNotEmpty = ax_SmartOffice.GetGeneralExtLogData(1, ref idwEnrollNumber, ref idwVerifyMode, ref idwInOutMode, //get records from the memory
                            ref idwYear, ref idwMonth, ref idwDay, ref idwHour, ref idwMinute, ref idwSecond, ref idwWorkCode, ref idwAttState);
                    }
                    if (!IsElementNotEmpty)
                        break;
                    // A record whose hour, minute and second are all zero is skipped without a log
                    // line, so a punch at exactly midnight is never stored.
                    if (idwHour != 0 || idwMinute != 0 || idwSecond != default(int))
                    {
                        try
                        {
                            // When year, month or day is zero, the record is skipped.
                            if (idwYear > 0 && idwMonth > 0 && idwDay > 0)
                            {
                                // Builds an unpadded date such as "Y-4-5 9:7:3" from the fields,
                                // and the next line normalises it to "Y-04-05 09:07:03". An
                                // impossible value, such as month 13, makes Convert.ToDateTime
                                // throw; the record is then logged and skipped.
                                LogDate = idwYear + "-" + idwMonth + "-" + idwDay + " " + idwHour + ":" + idwMinute + ":" + idwSecond;
                                LogDate = Convert.ToDateTime(LogDate).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteErrorlog(ex);
                            continue;
                        }

                        WriteDownalodLogs("Current Record LogDate" + LogDate + " and EnrollNumber-" + sdwEnrollNumber + " and idwEnrollNumber-" + idwEnrollNumber);//write in log file
                        WriteDownalodLogs("Current Device LastLogDownloadDate" + LastLogDownloadDate);
                        // A record dated one day or more after the current time is ignored, and so
                        // is a record older than the window start; only records in between are
                        // stored.
                        if (!(Convert.ToDateTime(LogDate) >= DateTime.Now.AddDays(1)))
                        {
                            if (Convert.ToDateTime(LogDate) >= Convert.ToDateTime(LastLogDownloadDate))
                            {
                                WriteDownalodLogs("New Log Found-" + LogDate);
                                String Direction = "";
                                // Maps in/out modes 0, 3 and 4 to "in" and modes 1, 2 and 5 to
                                // "out"; any other mode leaves Direction empty. The controller
                                // loop below uses the same table.
                                if (idwInOutMode.Equals(0))
                                {
                                    Direction = "in";
                                }
                                else if (idwInOutMode.Equals(1))
                                {
                                    Direction = "out";
                                }
                                else if (idwInOutMode.Equals(2))
                                {
                                    Direction = "out";
                                }
                                else if (idwInOutMode.Equals(3))
                                {
                                    Direction = "in";
                                }
                                else if (idwInOutMode.Equals(4))
                                {
                                    Direction = "in";
                                }
                                else if (idwInOutMode.Equals(5))
                                {
                                    Direction = "out";
                                }
                                WriteDownalodLogs("Fetch New Log Direction - " + Direction);

                                string AttDirection = Direction;

                                // The device's configured role overrides the record's own mode:
                                // fixed "in" or "out" devices force that value, and an alternating
                                // device gets an empty AttDirection. An unrecognised role keeps
                                // the record's Direction.
                                if (DeviceDirection == "In Device")
                                {
                                    AttDirection = "in";
                                }
                                else if (DeviceDirection == "Out Device")
                                {
                                    AttDirection = "out";
                                }
                                else if (DeviceDirection == "System Direction(In\\Out Device)")
                                {
                                    AttDirection = Direction;
                                }
                                else if (DeviceDirection == "Alternate In\\Out Device")
                                {
                                    AttDirection = "";
                                }
                                WriteDownalodLogs("Fetch New Log AttDirection - " + AttDirection);

                                BiometricLogs objBiometricLogs = new BiometricLogs();
                                Hashtable htlog = new Hashtable();

                                htlog.Add("DeviceId", DeviceId);
                                // Stamped with the current time to the minute, not with the
                                // record's time.
                                htlog.Add("DownloadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                // The TFT string id wins unless it is "0"; in that case the
                                // integer id from the non-TFT read is used.
                                htlog.Add("UserId", sdwEnrollNumber != "0" ? sdwEnrollNumber : idwEnrollNumber.ToString());
                                htlog.Add("LogDate", LogDate);
                                htlog.Add("Direction", Direction);
                                htlog.Add("AttDirection", AttDirection);
                                // WorkCode and StatusCode both carry the device work code, and the
                                // location fields are filled with a single space.
                                htlog.Add("WorkCode", idwWorkCode);
                                htlog.Add("StatusCode", idwWorkCode);
                                htlog.Add("LOGRECORDLOCATION", " ");
                                htlog.Add("Lattitude", " ");
                                htlog.Add("Longitude", " ");
                                htlog.Add("NetworkLattitude", " ");

                                WriteDownalodLogs("Hash table Created for New Log");
                                objDeviceDAL = new DeviceDAL();
                                // The device's last-ping update runs for each new record, before
                                // the insert is tried, so it happens even when that insert fails.
                                objDeviceDAL.UpdateDeviceLastPingByDeviceId(DeviceId.ToString());
                                // This counts new records found, and it goes up
                                // even when the insert below fails.
                                NewLogCount++;
                                try
                                {
                                    // A failure here clears IsAllStored, which keeps the device
                                    // log from being erased later; the loop still goes on with the
                                    // next record.
                                    objDeviceDAL.AddDeviceLogs(htlog, true, "");
                                    WriteDownalodLogs("Begin to Check DownloadLog on Cloud");

                                }
                                catch (Exception ex)
                                {
                                    IsAllStored = false;
                                    WriteErrorlog(ex);

                                }
                                try
                                {
                                    // The parallel export runs for each new record whether or not
                                    // the main insert succeeded. Its failures, including a setting
                                    // that cannot be read as a boolean, are logged without
                                    // touching IsAllStored.
                                    if (Convert.ToBoolean(objParallelDatabaseExport.IsParallelDatabaseExport))
                                    {
                                        objDeviceDAL.InsertParallelDatabaseLogs(objBiometric, objParallelDatabaseExport, sdwEnrollNumber != "0" ? sdwEnrollNumber : idwEnrollNumber.ToString(), LogDate, Direction, idwWorkCode.ToString(), "");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    WriteErrorlog(ex);
                                }
                            }

                        }
                    }
                }
                log.Info("{" + DateTime.Now.ToString() + "}" + "TotalNewDownloadCount -" + NewLogCount.ToString() + " downloaded successfully.");
            }
            // The device log is cleared only when this setting is on, ReadAllGLogData succeeded
            // and no insert threw.
            if (IsAllStored && Convert.ToBoolean(objDataCollectorService2.IsClearAfterDownload))
            {
                ax_SmartOffice.ClearGLog(1); // erase the attendance records from the device
            }
            // Runs whether or not the read succeeded, and hands the device back in its enabled
            // state before the connection is closed.
            ax_SmartOffice.EnableDevice(1, true);
            ax_SmartOffice.Disconnect();
        }

        /// <summary>
        /// Fills objFetchControllerLogs and, when fetching is switched on, replaces
        /// objControllerOleDbConnection with a newly opened connection. When fetching is off it
        /// returns first and leaves the old connection field as it was.
        /// </summary>
        private void SetControllerSettings()
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            objFetchControllerLogs = objSettingsDAL.GetFetchControllerLogs();

            if (!objFetchControllerLogs.IsFetchContLogs)
                return;

            string connString = string.Empty;

            // Only the "SQL Server" type builds a connection string; any other database type
            // leaves connString empty.
            if (objFetchControllerLogs.DatabaseType == "SQL Server")
            {
                // Windows authentication uses integrated SSPI security, and any other
                // authentication value puts the stored user name and password into the string.
                if (objFetchControllerLogs.Authentication == "Windows Authentication")
                    connString = "Provider=SQLOLEDB;" + "Data Source=" + objFetchControllerLogs.DatabaseServer + ";Initial Catalog=" + objFetchControllerLogs.DatabaseName + ";Integrated Security=SSPI;";
                else
                    connString = "Provider=SQLOLEDB;" + "Data Source=" + objFetchControllerLogs.DatabaseServer + ";Initial Catalog=" + objFetchControllerLogs.DatabaseName + ";User ID=" + objFetchControllerLogs.UserName + ";Password=" + objFetchControllerLogs.DatabasePassword + ";";
            }



            objControllerOleDbConnection = new OleDbConnection(connString);
            objControllerOleDbConnection.Open();
        }

        /// <summary>
        /// Copies recent controller events into the device log table. Any exception, including a
        /// failed connection open, is caught at the bottom and logged, so the caller never sees it.
        /// </summary>
        private void InsertControllerLogs()
        {
            try
            {
                // Loads the settings the first time. If fetching is disabled the connection stays
                // null, so the block below is skipped and the call does nothing.
                if (objControllerOleDbConnection == null)
                {
                    SetControllerSettings();
                }


                if (objControllerOleDbConnection != null)
                {

                    // A dropped connection is rebuilt from freshly loaded settings, which also
                    // picks up changed settings.
                    if (objControllerOleDbConnection.State == ConnectionState.Broken || objControllerOleDbConnection.State == ConnectionState.Closed)
                    {
                        SetControllerSettings();
                    }
                    log.Info("{" + DateTime.Now.ToString() + "}" + "InsertControllerLogs Started.");
                    // The flag is checked again because the reload above may have turned fetching
                    // off.
                    if (!objFetchControllerLogs.IsFetchContLogs)
                        return;
                    string sql;
                    // The table and column names come from settings. The window runs from midnight
                    // three days ago to the last second of today, so a call on the 10th reads from
                    // the 7th at 00:00:00 through the 10th at 23:59:59. The window is recomputed
                    // from the clock on every call, so a row is read again on later calls while it
                    // stays inside it.
                    sql = "Select * from " + objFetchControllerLogs.acc_monitor_log + " where " + objFetchControllerLogs.time + " between '" + DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd") + " 00:00:00' and '" + DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59'";
                    OleDbDataAdapter da = new OleDbDataAdapter(sql, objControllerOleDbConnection);
                    DataTable GetRootKindsResult = new DataTable();
                    da.Fill(GetRootKindsResult);
                    int recCount = GetRootKindsResult.Rows.Count;
                    int i = 0;
                    log.Info("{" + DateTime.Now.ToString() + "}" + "Fetch Controller Logs Started.");
                    foreach (System.Data.DataRow row in GetRootKindsResult.Rows)
                    {
                        i++;
                        string pin = "";
                        string LogDate = "";
                        int inout = 0;
                        string event_point_name = "";
                        string event_name = "";
                        // A null state column leaves inout at 0, which maps to "in" below.
                        if (row[objFetchControllerLogs.state] != DBNull.Value)
                            inout = Convert.ToInt16(row[objFetchControllerLogs.state]);

                        if (row[objFetchControllerLogs.event_point_name] != DBNull.Value)
                            event_point_name = row[objFetchControllerLogs.event_point_name].ToString();

                        if (row[objFetchControllerLogs.event_name] != DBNull.Value)
                            event_name = row[objFetchControllerLogs.event_name].ToString();

                        // A null time column leaves LogDate as an empty string, and the row is
                        // still processed.
                        if (row[objFetchControllerLogs.time] != DBNull.Value)
                        {
                            DateTime dtLogDate = Convert.ToDateTime(row[objFetchControllerLogs.time]);
                            LogDate = dtLogDate.ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        // A pin becomes the user id only when it is not blank and has no "-". A
                        // pin with a "-" still passes the next check, so that row is stored with
                        // an empty UserId.
                        if (!String.IsNullOrWhiteSpace(row[objFetchControllerLogs.pin].ToString()) && !row[objFetchControllerLogs.pin].ToString().Contains("-"))
                        {
                            pin = Convert.ToString(row[objFetchControllerLogs.pin]).ToString();
                        }

                        if (!String.IsNullOrWhiteSpace(row[objFetchControllerLogs.pin].ToString()))
                        {
                            // The test asks whether the excluded list contains the event name as a
                            // substring. With a list "Door Open,Alarm" and event "Alarm", the row
                            // is only logged. An empty event name is a substring of any non-blank
                            // list, so such rows are always skipped.
                            if (objFetchControllerLogs.event_nameExcluded.Trim() != "" && objFetchControllerLogs.event_nameExcluded.Trim().Contains(event_name))
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}" + "FetchConbtroller Service - event_nameExcluded--->" + objFetchControllerLogs.event_nameExcluded + "<--- and event_nameval-->" + event_name + "<---");
                            }
                            else
                            {
                                DeviceDAL objDeviceDAL = new DeviceDAL();
                                // The controller's event point name is matched to a device short
                                // name, and rows that match no device (BiometricId not above 0)
                                // are dropped without a log line.
                                Biometric objBiometric = objDeviceDAL.GetDeviceDetailsByDeviceSName(event_point_name);
                                if (objBiometric.BiometricId > 0)
                                {
                                    string Direction = "";
                                    if (inout.Equals(0))
                                        Direction = "in";
                                    else if (inout.Equals(1))
                                        Direction = "out";
                                    else if (inout.Equals(2))
                                        Direction = "out";
                                    else if (inout.Equals(3))
                                        Direction = "in";
                                    else if (inout.Equals(4))
                                        Direction = "in";
                                    else if (inout.Equals(5))
                                        Direction = "out";


                                    Hashtable htlog = new Hashtable();
                                    string AttDirection = Direction;
                                    // Same role override as in DownLoadLogs, but here the role
                                    // comes from the matched device record rather than from a
                                    // parameter.
                                    if (objBiometric.BiometricDirection == "In Device")
                                    {
                                        AttDirection = "in";
                                    }
                                    else if (objBiometric.BiometricDirection == "Out Device")
                                    {
                                        AttDirection = "out";
                                    }
                                    else if (objBiometric.BiometricDirection == "System Direction(In\\Out Device)")
                                    {
                                        AttDirection = Direction;
                                    }
                                    else if (objBiometric.BiometricDirection == "Alternate In\\Out Device")
                                    {
                                        AttDirection = "";
                                    }

                                    htlog.Add("DeviceId", objBiometric.BiometricId);
                                    htlog.Add("DownloadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                    htlog.Add("UserId", pin);
                                    htlog.Add("LogDate", LogDate);
                                    htlog.Add("Direction", Direction);
                                    htlog.Add("AttDirection", AttDirection);
                                    // Controller rows have no work code or verification mode, so
                                    // fixed "0" values are stored and each row is marked approved
                                    // with "1".
                                    htlog.Add("WorkCode", "0");
                                    htlog.Add("StatusCode", "0");
                                    htlog.Add("VerificationMode", "0");
                                    htlog.Add("IsApproved", "1");

                                    // A failed insert is logged without stopping the loop, so the
                                    // rows after it are still stored.
                                    try
                                    {
                                        objDeviceDAL.AddDeviceLogs(htlog, true, "");
                                    }
                                    catch (Exception ex)
                                    {
                                        WriteErrorlog(ex);
                                    }
                                }
                            }
                        }
                    }
                    // Disposed only after every row has been processed; the connection itself
                    // stays open in the field for the next call.
                    da.Dispose();

                }
            }
            catch (Exception ex)
            {
                // Catches failures from the settings load, the connection open and the query, so a
                // controller problem ends only this call.
                WriteErrorlog(ex);
            }
        }
    }
}

/*
 * Data-access methods for biometric devices: they queue, read and update device commands, record
 * device pings and offline gaps, and return lists of devices, user templates and pending
 * attendance entries. Each method builds a SQL string and passes it to the eTime_* helpers
 * inherited from DatabaseGlobal. DatabaseType switches the row-limiting syntax to Oracle where
 * needed. Most ping updates first call InsertDeviceOfflineLogs, so the stored LastPing can be
 * compared with now before it is overwritten. A command row starts as Pending and changes state
 * through the status-update methods. AddCommandInFiles mirrors an already-inserted pending row
 * into a text file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Configuration;
using Newtonsoft.Json;
using ralroNor.Data_Access_Layler;
using eTimeMate;
using System.IO;
using System.Web;
using System.Net.Http;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : DatabaseGlobal
    {
        /// <summary>
        /// Stamps the resigned employee targeted by a "delete user" command with the time the
        /// command was first triggered.
        /// </summary>
        private void UpdateLastDeleteCommandTriggerOn(string Title)
        {
            // The title is lowercased first so that Contains and Replace match any casing. The
            // extracted code is therefore lowercase too, e.g. "Delete User 1005" becomes "delete
            // user 1005" and then "1005".
            Title = Title.ToLower();
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            if (Title.ToLower().Contains("delete user"))
            {
                string strCode = Title.Replace("delete user", "").Trim();

                // Only resigned employees are stamped; for anyone else the title has no effect on
                // the Employees table.
                if (objEmployeeDAL.IsEmployeeResigned(strCode))
                {
                    // The "is null" condition keeps the first trigger time, so later delete
                    // commands for the same code do not move it. Only rows with an Active
                    // RecordStatus are touched.
                    string UpdateQry = "Update Employees set LastDeleteCommandTriggerOn='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'" +
                        " where EmployeeCodeInDevice='" + strCode + "' and RecordStatus=" + (((int)RecordStatus.Active)).ToString() + " and LastDeleteCommandTriggerOn is null";

                    eTime_ExecuteNonQuery(UpdateQry);
                }
            }
        }

        //Biometrics Multiple Commands Addition by App
        private void AddCommandInFiles(string Title, string DeviceCommand, string HDeviceCommand, string CmdParmStr, string SerialNumber)
        {
            // This runs before the file check, so the employee stamp is applied even when neither
            // cloud flag is set and no file is written.
            UpdateLastDeleteCommandTriggerOn(Title);

            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool bolIsFTPRequired = objSettingsDAL.GetCloudApp();
            bool bolGarveNixFTP = objSettingsDAL.GetBBSingleApp();//All client to one app

            string rootPath = objSettingsDAL.GetRootAllAccountAppFolder();

            // Files are written only when the cloud flag or the single-app flag is on; otherwise
            // the method only does the stamp above.
            if (bolIsFTPRequired || bolGarveNixFTP)
            {
                // Picks the newest Pending command with this serial and title, so the
                // DeviceCommands row must already be inserted before this method is called, or the
                // file gets the wrong id.
                string StrCommandId = "select top 1 DeviceCommandId from DeviceCommands where SerialNumber='" + SerialNumber + "' and Title='" + Title + "' and Status='Pending'" +
                    " order by DeviceCommandId desc";

                int iDeviceCommandId = eTime_ExecuteScalarInt(StrCommandId);

                //Create file in BiometricCommands folder
                //Filename should be start with SerialNumber_*.txt

                string FileName = SerialNumber + "_" + iDeviceCommandId.ToString() + ".txt";
                // The file body holds four parts joined by "$$": id, HDeviceCommand, DeviceCommand
                // and parameters. For example, id 42 on serial ABC gives file ABC_42.txt starting
                // with "42$$".
                string strCommand = iDeviceCommandId.ToString() + "$$" + HDeviceCommand + "$$" + DeviceCommand + "$$" + CmdParmStr;

                // The folder is the root path joined directly to the session's DBName with no
                // separator added, so rootPath must end with its own separator. This needs a live
                // HttpContext with a session.
                string AccountApp = rootPath + HttpContext.Current.Session["DBName"]?.ToString();

                if (bolGarveNixFTP) //All client to one app
                {
                    // In single-app mode every client shares the folder named by the BBAppName app
                    // setting instead of the per-database folder.
                    AccountApp = rootPath + ConfigurationManager.AppSettings["BBAppName"];
                }

                if (!Directory.Exists(AccountApp + "\\BiometricCommands"))
                {
                    Directory.CreateDirectory(AccountApp + "\\BiometricCommands");
                }

                // WriteAllText overwrites any existing file with the same serial and id, so
                // writing the same command again replaces it rather than duplicating it.
                File.WriteAllText(AccountApp + "\\BiometricCommands\\" + FileName, strCommand);
            }
        }

        /// <summary>
        /// Table version of the method above: for each row, it looks up the newest matching pending
        /// id and writes one SerialNumber_Id.txt file into the same folder.
        /// </summary>
        private void AddCommandInFiles(DataTable objDataTable)//Biometrics Multiple Commands Addition by App
        {
            // The whole table goes to the DataTable overload of UpdateLastDeleteCommandTriggerOn
            // before any file is written, whatever the cloud flags are.
            UpdateLastDeleteCommandTriggerOn(objDataTable);

            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool bolIsFTPRequired = objSettingsDAL.GetCloudApp();
            bool bolGarveNixFTP = objSettingsDAL.GetBBSingleApp();//All client to one app

            string rootPath = objSettingsDAL.GetRootAllAccountAppFolder();

            if (bolIsFTPRequired || bolGarveNixFTP)
            {
                // Each row needs SerialNumber, DeviceCommand, CmdParmStr and Title columns. A
                // missing column throws when it is read, and files written for earlier rows stay
                // on disk.
                foreach (DataRow dr in objDataTable.Rows)
                {
                    string SerialNumber = dr["SerialNumber"].ToString();
                    string DeviceCommand = dr["DeviceCommand"].ToString();
                    string HDeviceCommand = dr["DeviceCommand"].ToString();
                    string CmdParmStr = dr["CmdParmStr"].ToString();
                    string Title = dr["Title"].ToString();

                    string StrCommandId = "select top 1 DeviceCommandId from DeviceCommands where SerialNumber='" + SerialNumber + "'" +
                        " and Title='" + Title + "' and Status='Pending' order by DeviceCommandId desc";

                    int iDeviceCommandId = eTime_ExecuteScalarInt(StrCommandId);

                    //Create file in BiometricCommands folder
                    //Filename should be start with SerialNumber_*.txt
                    string FileName = SerialNumber + "_" + iDeviceCommandId.ToString() + ".txt";
                    string strCommand = iDeviceCommandId.ToString() + "$$" + HDeviceCommand + "$$" + DeviceCommand + "$$" + CmdParmStr;

                    // The folder is resolved again for every row, from the same session DBName or
                    // BBAppName as in the single-command version.
                    string AccountApp = rootPath + HttpContext.Current.Session["DBName"]?.ToString();

                    if (bolGarveNixFTP) //All client to one app
                    {
                        AccountApp = rootPath + ConfigurationManager.AppSettings["BBAppName"];
                    }

                    // CreateDirectory is skipped once the folder exists, so only the first row in
                    // a run normally creates it.
                    if (!Directory.Exists(AccountApp + "\\BiometricCommands"))
                    {
                        Directory.CreateDirectory(AccountApp + "\\BiometricCommands");
                    }

                    File.WriteAllText(AccountApp + "\\BiometricCommands\\" + FileName, strCommand);
                }
            }
        }

        /// <summary>
        /// Stores the list of users read live from a device. Oracle inserts row by row; other
        /// databases use one bulk insert.
        /// </summary>
        public string AddLiveDeviceUsersBulkInsert(DataTable objDataTable, string DBTableName, Hashtable objMappingHashTable, string DeviceId)
        {
            if (DatabaseType == "Oracle")
            {
                // The Oracle path writes a fixed set of eleven columns into LIVEUSERSINDEVICE.
                // DBTableName and the mapping table are not used there, so the source table must
                // carry exactly these column names.
                foreach (DataRow dr in objDataTable.Rows)
                {
                    Hashtable objInsertHashTable1 = new Hashtable();
                    objInsertHashTable1.Add("IDD", dr["IDD"].ToString());
                    objInsertHashTable1.Add("NAME", dr["NAME"].ToString());
                    objInsertHashTable1.Add("PASSD", dr["PASSD"].ToString());
                    objInsertHashTable1.Add("DEPTID", dr["DEPTID"].ToString());
                    objInsertHashTable1.Add("GROUP_ID", dr["GROUP_ID"].ToString());
                    objInsertHashTable1.Add("CARDID", dr["CARDID"].ToString());
                    objInsertHashTable1.Add("IS_ADMIN", dr["IS_ADMIN"].ToString());
                    objInsertHashTable1.Add("FINGERSIGN", dr["FINGERSIGN"].ToString());
                    objInsertHashTable1.Add("DEVICEID", dr["DEVICEID"].ToString());
                    objInsertHashTable1.Add("SERIALNUMBER", dr["SERIALNUMBER"].ToString());
                    objInsertHashTable1.Add("ISFACE", dr["ISFACE"].ToString());

                    String InsertCommand1 = generateInsertCommand("LIVEUSERSINDEVICE", objInsertHashTable1);
                    eTime_ExecuteNonQuery(InsertCommand1);
                }
            }
            else
            {
                // The bulk path maps source columns to DBTableName through objMappingHashTable.
                eTime_BulkInsert(objDataTable, DBTableName, objMappingHashTable);
            }

            // The same message is returned on both paths; a failure shows up as an exception from
            // the insert helpers, not as a different string.
            return "Device Command Added Successfully.";
        }

        /// <summary>
        /// All six values go into the SQL text as quoted literals, so the two dates must already be
        /// in a format the database accepts.
        /// </summary>
        public String InsertDeviceCommand(string Title, string DeviceCommand, string SerialNumber, string Status, string CreationDate, string ExecutionDate)
        {
            String InsertCommand = "";
            InsertCommand = "insert into DeviceCommands(Title,DeviceCommand,SerialNumber,Status,CreationDate,ExecutionDate)" +
                "values('" + Title + "','" + DeviceCommand + "','" + SerialNumber + "','" + Status + "','" + CreationDate + "','" + ExecutionDate + "')";

            eTime_ExecuteNonQuery(InsertCommand);

            return "Device Command Added Successfully.";
        }

        public String DeleteDeviceCommand(Int64 DeviceCommandId)
        {
            String DeleteCommand = "Delete from DeviceCommands where DeviceCommandId=" + DeviceCommandId;
            eTime_ExecuteNonQuery(DeleteCommand);

            return "Device Command Deleted Successfully.";
        }

        /// <summary>
        /// Removes a command by title, serial and creation date from the live table, then from
        /// DeviceCommands_bck.
        /// </summary>
        public String DeleteDeviceCommand(string Title, string SerialNumber, string CreationDate)
        {
            // CreationDate is placed between # delimiters, so the caller passes it as date text.
            // If this first delete fails, it throws and the backup delete never runs.
            String DeleteCommand = "Delete from DeviceCommands where Title='" + Title + "' and SerialNumber='" + SerialNumber + "' and CreationDate=#" + CreationDate + "#";
            eTime_ExecuteNonQuery(DeleteCommand);

            // Any failure while deleting from the backup table is swallowed, so the success
            // message is still returned.
            try
            {
                DeleteCommand = "Delete from DeviceCommands_bck where Title='" + Title + "' and SerialNumber='" + SerialNumber + "' and CreationDate=#" + CreationDate + "#";
                eTime_ExecuteNonQuery(DeleteCommand);
            }
            catch (Exception e)
            {
            }

            return "Device Command Deleted Successfully.";
        }

        public void UpdateDeviceModelById(string DeviceId, string DeviceModel)
        {
            // DeviceId is concatenated without quotes, so it must be numeric text.
            String DeleteCommand = "Update Devices set DeviceModel='" + DeviceModel + "' where DeviceId=" + DeviceId;
            eTime_ExecuteNonQuery(DeleteCommand);
        }

        //Biometrics Multiple Commands Addition by App
        public void UpdateDeviceModel_ServerURLById(string DeviceId, string DeviceModel, string ServerURL)
        {
            // Sets DeviceModel and ServerURL together for one DeviceId; like the method above,
            // DeviceId is unquoted.
            String DeleteCommand = "Update Devices set DeviceModel='" + DeviceModel + "',ServerURL='" + ServerURL + "' where DeviceId=" + DeviceId;
            eTime_ExecuteNonQuery(DeleteCommand);
        }

        /// <summary>
        /// Records a ping with the device model. The offline-gap check must run before the update,
        /// because it reads the LastPing value that this update replaces.
        /// </summary>
        public void UpdateDeviceLastPing(string SerialNumber, string DeviceModel)
        {
            // InsertDeviceOfflineLogs throws on a serial with special characters, which aborts
            // this update too.
            InsertDeviceOfflineLogs(SerialNumber);

            String UpdateCommand = "Update Devices  set LastPing=#" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,DeviceModel='" + DeviceModel + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Ping-only update: no offline-gap logging and no serial character check, unlike the
        /// overloads that take a model.
        /// </summary>
        public void UpdateDeviceLastPing(string SerialNumber)//without DeviceModel
        {
            DateTime dt = DateTime.Now;

            String UpdateCommand = "Update Devices  set LastPing=#" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "# where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        public string GetReasonForTriggerByErrorCode(string ErrorCode)
        {
            // Reads one reason text for a device error code from SpeedFaceErrorMessage.
            string GetStr = "Select top 1 ReasonForTrigger from SpeedFaceErrorMessage where ErrorCode='" + ErrorCode + "'";
            return eTime_ExecuteScalarStr(GetStr);
        }

        /// <summary>
        /// Same as the model overload but also stores ServerURL; offline logging happens first for
        /// the same reason.
        /// </summary>
        public void UpdateDeviceLastPingWithServerURL(string SerialNumber, string DeviceModel, string ServerURL)
        {
            InsertDeviceOfflineLogs(SerialNumber);

            String UpdateCommand = "Update Devices  set LastPing=#" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,DeviceModel='" + DeviceModel + "',ServerURL='" + ServerURL + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// A serial with special characters makes this return silently, with no update and no
        /// offline log. DeviceSeries defaults to empty text, which is written as is.
        /// </summary>
        public void UpdateDeviceLastPingWithSeries(string SerialNumber, string DeviceModel, string DeviceSeries = "")
        {
            if (CommonFunction.HasSpecialChars(SerialNumber))
                return;

            DateTime dt = DateTime.Now;
            String UpdateCommand = "Update Devices  set LastPing=#" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "#,DeviceModel='" + DeviceModel + "',DeviceSeries='" + DeviceSeries + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// LastPing is supplied by the caller as text and placed between # delimiters; no offline
        /// gap is logged here.
        /// </summary>
        public void UpdateDeviceLastPing(string SerialNumber, string DeviceModel, string LastPing)
        {
            if (CommonFunction.HasSpecialChars(SerialNumber))
                return;

            String UpdateCommand = "Update Devices  set LastPing=#" + LastPing + "#,DeviceModel='" + DeviceModel + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        private void UpdateLastPingAndDeviceInfo(string SerialNumber, string UserCount, string FPCount, string AttLogsCount, string DeviceModel, string ServerURL, string DeviceInfo)
        {
        }

        //Biometrics Multiple Commands Addition by App
        public void UpdateDeviceServerURL(string SerialNumber, string ServerURL)
        {
            // Stores a new ServerURL and also refreshes LastPing to now.
            String UpdateCommand = "Update Devices  set ServerURL='" + ServerURL + "',LastPing=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Sets only ServerURL; LastPing is left unchanged.
        /// </summary>
        public void UpdateDeviceLastPingServerURL(string SerialNumber, string ServerURL)
        {
            String UpdateCommand = "Update Devices  set ServerURL='" + ServerURL + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Logs any offline gap, then writes LastPing and DeviceInfo. The DeviceModel argument is
        /// not written by this update.
        /// </summary>
        public void UpdateDeviceLastPingAndDeviceInfo(string SerialNumber, string DeviceInfo, string DeviceModel)
        {
            InsertDeviceOfflineLogs(SerialNumber);

            String UpdateCommand = "Update Devices  set LastPing=#" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,DeviceInfo='" + DeviceInfo + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Adds a DeviceOfflineLogs row when the device's stored LastPing is at least 30 minutes
        /// old. Callers must run it before overwriting LastPing.
        /// </summary>
        private void InsertDeviceOfflineLogs(string SerialNumber)
        {
            // Unlike the silent returns in other methods, an invalid serial here throws, which
            // stops the calling update as well.
            if (CommonFunction.HasSpecialChars(SerialNumber))
                throw new Exception("SerialNumber Conatains Invalid Characters");

            string StrSql = "";

            // For one specific ClientName value, offline logging is skipped entirely.
            if (DatabaseGlobal.ClientName != "garvenix")
            {
                DateTime CurrentTime = DateTime.Now;
                double offlinemins = 30;

                StrSql = "SELECT LastPing FROM Devices WHERE SerialNumber='" + SerialNumber + "'";
                DateTime PreviousOnlineTime = eTime_ExecuteScalarDateTime(StrSql);

                // Example: stored LastPing 10:00 and now 10:45. Since 10:30 is not after 10:45, a
                // row with 45 offline minutes is written; at 10:20 nothing is written. A LastPing
                // whose year is 1900 never produces a row.
                if (PreviousOnlineTime.AddMinutes(offlinemins) <= CurrentTime && PreviousOnlineTime.Year != 1900)
                {
                    double Offlinemins = CommonFunction.DateDiff(DateInterval.Minute, PreviousOnlineTime, CurrentTime);
                    // The minute count comes from CommonFunction.DateDiff over the same two
                    // timestamps that are stored in the row.
                    StrSql = "INSERT INTO DeviceOfflineLogs(SerialNumber,PreviousOnline,CurrentOnline,OfflineMins) VALUES ('" + SerialNumber + "',#" + PreviousOnlineTime.ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + CurrentTime.ToString("yyyy-MM-dd HH:mm:ss") + "#," + Offlinemins.ToString() + ")";
                    eTime_ExecuteNonQuery(StrSql);
                }
            }
        }

        //last ping,userncount,fpcount,attlogscount,devicemodel User,FP,Attlog
        public void UpdateDeviceLastPingAndDeviceInfoAndOtheres(string SerialNumber, string DeviceInfo, string UserCount, string FPCount, string AttLogsCount, string DeviceModel)//without ServerURL
        {
            InsertDeviceOfflineLogs(SerialNumber);
            DateTime dt = DateTime.Now;

            String UpdateCommand = "Update Devices  set LastPing=#" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "#,DeviceInfo='" + DeviceInfo + "',UserCount='" + UserCount + "',DeviceModel='" +
                DeviceModel  + "',FPCount='" + FPCount + "',AttLogsCount='" + AttLogsCount + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        //last ping,userncount,fpcount,attlogscount,devicemodel User,FP,Attlog
        public void UpdateDeviceLastPingAndDeviceInfoAndOtheres(string SerialNumber, string DeviceInfo, string UserCount, string FPCount, string AttLogsCount, string LastPing, string DeviceModel)//without ServerURL
        {
            InsertDeviceOfflineLogs(SerialNumber);

            String UpdateCommand = "Update Devices  set LastPing=#" + LastPing + "#,DeviceInfo='" + DeviceInfo + "',UserCount='" + UserCount +
                                    "',FPCount='" + FPCount + "',AttLogsCount='" + AttLogsCount + "',DeviceModel='" + DeviceModel + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Logs any offline gap, then writes a caller-supplied LastPing, DeviceInfo and
        /// DeviceModel.
        /// </summary>
        public void UpdateDeviceLastPingAndDeviceInfo(string SerialNumber, string DeviceInfo, string LastPing, string DeviceModel)
        {
            InsertDeviceOfflineLogs(SerialNumber);
            String UpdateCommand = "Update Devices  set LastPing=#" + LastPing + "#,DeviceInfo='" + DeviceInfo + "',DeviceModel='" + DeviceModel + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Logs any offline gap, then writes LastPing as a quoted string rather than with #
        /// delimiters, together with DeviceInfo.
        /// </summary>
        public void UpdateDeviceInfoAndLastPing(string SerialNumber, string DeviceInfo)
        {
            InsertDeviceOfflineLogs(SerialNumber);

            String UpdateCommand = "Update Devices  set LastPing='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',DeviceInfo='" + DeviceInfo + "' where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        public string GetHDeviceCommand(string DeviceCommandId)
        {
            // DeviceCommandId is concatenated unquoted, so it must be numeric text.
            String Str = "select HDeviceCommand from DeviceCommands   where DeviceCommandId=" + DeviceCommandId;

            return eTime_ExecuteScalarStr(Str);
        }

        /// <summary>
        /// Returns the status of the newest ViewUsersInDevice command for the serial.
        /// </summary>
        public string GetDeviceCommandStatus(string SerialNumber)
        {
            //Biometrics Multiple Commands Addition by App
            String Str = "select top 1 Status from DeviceCommands   where SerialNumber='" + SerialNumber + "' and HDeviceCommand='ViewUsersInDevice' order by DeviceCommandId desc";

            if (DatabaseType == "Oracle")
            {
                // Oracle applies ROWNUM before ORDER BY, so the sort happens in a subquery and the
                // outer query keeps the first row of the sorted result.
                Str = "select Status from (select Status from DeviceCommands where SerialNumber='" + SerialNumber + "' and HDeviceCommand='ViewUsersInDevice' order by DeviceCommandId desc) where ROWNUM<=1";
            }
            return eTime_ExecuteScalarStr(Str);
        }

        /// <summary>
        /// Clears the stored live-user list for one device, typically before a fresh list is
        /// inserted through AddLiveDeviceUsersBulkInsert.
        /// </summary>
        public void DeleteLiveUsersByDeviceId(string DeviceId)
        {
            string DeleteCommand = "Delete from LiveUsersInDevice where DeviceId=" + DeviceId;
            eTime_ExecuteNonQuery(DeleteCommand);
        }

        public void DeleteLiveUsersBySerialNumber(string SerialNumber)
        {
            string DeleteCommand = "Delete from LiveUsersInDevice where SerialNumber='" + SerialNumber + "'";
            eTime_ExecuteNonQuery(DeleteCommand);
        }

        /// <summary>
        /// Marks a command finished with its return value and execution time. A serial with special
        /// characters makes it return without updating anything.
        /// </summary>
        public void UpdateDeviceCommandStatus(string DeviceCommandId, string Status, string SerialNumber, string ReturnValue)
        {
            if (CommonFunction.HasSpecialChars(SerialNumber))
                return;

            String UpdateCommand = "Update DeviceCommands  set Status='" + Status + "', ExecutionDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',ReturnValue='" + ReturnValue + "' where DeviceCommandId=" + DeviceCommandId;
            // Only the exact, case-sensitive status "Success" also blanks CmdParmStr to a single
            // space; any other status keeps the parameters.
            if (Status == "Success")
            {
                UpdateCommand = "Update DeviceCommands  set Status='" + Status + "',CmdParmStr = ' ', ExecutionDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',ReturnValue='" + ReturnValue + "' where DeviceCommandId=" + DeviceCommandId;
            }
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        /// <summary>
        /// Same update without the serial check and without clearing CmdParmStr, whatever the
        /// status.
        /// </summary>
        public void UpdateDeviceCommandStatusOnly(string DeviceCommandId, string Status, string SerialNumber, string ReturnValue)
        {
            String UpdateCommand = "Update DeviceCommands  set Status='" + Status + "', ExecutionDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',ReturnValue='" + ReturnValue + "' where DeviceCommandId=" + DeviceCommandId;
            eTime_ExecuteNonQuery(UpdateCommand);
        }

        //Biometrics Multiple Commands Addition by App
        public String GetDeviceCommand(string SerialNumber)
        {
            StringBuilder DeviceCommand = new StringBuilder();
            string StrSql = "";

            // This query returns a row whenever the serial has any pending command. If there are
            // none, the builder stays empty and an empty string is returned.
            string ClientCheck = "select  1 from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending'";

            if (eTime_ExecuteScalarInt(ClientCheck) > 0) //If Pending Command Exists then only compute newly
            {
                if (DatabaseType == "Oracle")
                {
                    StrSql = "select  DeviceCommandId,DeviceCommand from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' and  ROWNUM <= 200 ";
                }
                else
                {
                    // Up to 200 pending rows are read with no ORDER BY, so which rows come back
                    // and in what order is up to the database.
                    StrSql = "select top 200 DeviceCommandId,DeviceCommand from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' ";
                }

                DataTable dt = new DataTable();
                eTime_FillDataTable(StrSql, "", dt, "");

                foreach (DataRow dr in dt.Rows)
                {
                    // Each line has the form "C:<id>:<command>" followed by a newline. For
                    // example, pending ids 15 and 16 give "C:15:X\nC:16:Y\n".
                    DeviceCommand.Append("C:" + dr["DeviceCommandId"]?.ToString() + ":" + dr["DeviceCommand"]?.ToString() + "\n");
                }
            }
            return DeviceCommand.ToString();
        }

        /// <summary>
        /// Same 200-row pending selection as GetDeviceCommand, returned as a table with Title and
        /// Status added instead of formatted text.
        /// </summary>
        public DataTable GetDeviceCommandDataTable(string SerialNumber)
        {
            DataTable dt = new DataTable();
            string StrSql = "";
            if (DatabaseType == "Oracle")
            {
                StrSql = "select  DeviceCommandId,DeviceCommand,Title,Status from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' and  ROWNUM <= 200 ";
            }
            else
            {
                StrSql = "select top 200 DeviceCommandId,DeviceCommand,Title,Status from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' ";
            }
            eTime_FillDataTable(StrSql, "", dt, "");

            return dt;
        }

        /// <summary>
        /// Returns at most one pending command with all columns; with no ORDER BY, which pending
        /// row is chosen is not fixed.
        /// </summary>
        public DataTable GetHysoonDeviceCommandDataTable(string SerialNumber)
        {
            DataTable dt = new DataTable();
            string StrSql = "";
            if (DatabaseType == "Oracle")
            {
                StrSql = "select  * from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' and  ROWNUM <= 1 ";
            }
            else
            {
                StrSql = "select top 1 * from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' ";
            }
            eTime_FillDataTable(StrSql, "", dt, "");

            return dt;
        }

        /// <summary>
        /// Returns the id of one pending command rather than a count, so a positive value means at
        /// least one is pending.
        /// </summary>
        public int IsDeviceCommandsExists(string SerialNumber)
        {
            string StrSql = "";
            if (DatabaseType == "Oracle")
            {
                StrSql = "select  DeviceCommandId from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' and  ROWNUM <= 1 ";
            }
            else
            {
                StrSql = "select top 1 DeviceCommandId from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' ";
            }
            return eTime_ExecuteScalarInt(StrSql);
        }

        /// <summary>
        /// Finds a pending command for the serial by its HDeviceCommand code.
        /// </summary>
        public int GetHysoonDeviceCommandIdByCommandCode(string SerialNumber, string CommandCode)
        {
            string StrSql = "";
            StrSql = "select  DeviceCommandId from DeviceCommands where SerialNumber = '" + SerialNumber + "' and Status = 'Pending' and  HDeviceCommand = '" + CommandCode + "' ";

            return eTime_ExecuteScalarInt(StrSql);
        }

        public string GetHysoonDeviceCommandByDeviceCommandId(string DeviceCommandId)
        {
            string StrSql = "";
            // Unlike GetHDeviceCommand, the id is quoted here, so the database compares it against
            // a text literal.
            StrSql = "select  HDeviceCommand from DeviceCommands where DeviceCommandId = '" + DeviceCommandId + "'";

            return eTime_ExecuteScalarStr(StrSql);
        }

        public string GetDeviceCommandStrByDeviceCommandId(string DeviceCommandId)
        {
            string StrSql = "";
            StrSql = "select  CmdStr from DeviceCommands where DeviceCommandId = '" + DeviceCommandId + "'";

            return eTime_ExecuteScalarStr(StrSql);
        }

        public string GetHysoonDeviceCommandTitleByDeviceCommandId(string DeviceCommandId)
        {
            string StrSql = "";
            StrSql = "select  Title from DeviceCommands where DeviceCommandId = '" + DeviceCommandId + "'";

            return eTime_ExecuteScalarStr(StrSql);
        }

        public string GetDeviceCommandByDeviceCommandId(string DeviceCommandId)
        {
            string StrSql = "select DeviceCommand from DeviceCommands where DeviceCommandId = '" + DeviceCommandId + "'";

            return eTime_ExecuteScalarStr(StrSql);
        }

        public string GetCmdParmStrByDeviceCommandId(string DeviceCommandId)
        {
            string StrSql = "select CmdParmStr from DeviceCommands where DeviceCommandId = '" + DeviceCommandId + "'";

            return eTime_ExecuteScalarStr(StrSql);
        }

        /// <summary>
        /// True when at least one EmployeesBio row matches the user code on that device.
        /// </summary>
        public bool IsUserExistsInBios(string EmployeeCodeInDevice, string DeviceId)
        {
            string StrSql = "SELECT COUNT(*) FROM EmployeesBio WHERE EmployeeCodeInDevice='" + EmployeeCodeInDevice + "' AND DeviceId=" + DeviceId;
            if (eTime_ExecuteScalarInt(StrSql) > 0)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// True when UsersFP holds at least one row for this user, device and FaceId.
        /// </summary>
        public bool IsUserFaceExistsUSeries(string EmployeeCodeInDevice, string DeviceId, string FaceId)
        {
            string StrSql = "SELECT COUNT(*) FROM UsersFP WHERE EmployeeCodeInDevice='" + EmployeeCodeInDevice + "' AND DeviceId=" + DeviceId+ " AND FaceId='" + FaceId + "'" ;
            if (eTime_ExecuteScalarInt(StrSql) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns matching device ids as one comma-separated string with no trailing comma. For
        /// example, rows 3, 7 and 9 give "3,7,9"; no rows give an empty string.
        /// </summary>
        public string GetDeviceIdsByModel(string DeviceModel, string DeviceSeries = "")
        {
            string lStr = "";
            string StrSql = "select  DeviceId from Devices where DeviceModel = '" + DeviceModel + "'";
            // The series filter is added only when DeviceSeries has non-blank text; otherwise
            // every device of the model matches.
            if (!string.IsNullOrWhiteSpace(DeviceSeries))
            {
                StrSql = "select  DeviceId from Devices where DeviceModel = '" + DeviceModel + "' AND DeviceSeries='" + DeviceSeries + "'";
            }

            DataTable dt = new DataTable();
            eTime_FillDataTable(StrSql, "", dt, "");

            foreach (DataRow dr in dt.Rows)
            {
                lStr = lStr + dr["DeviceId"].ToString() + ",";
            }
            // Removes the single trailing comma left by the loop.
            if (lStr.EndsWith(","))
            {
                lStr = lStr.Remove(lStr.LastIndexOf(","));
            }
            return lStr;
        }

        //Mass Message Start
        public bool IsAIDevice(string SerialNumber)
        {
            string StrSql = "Select IsAIDevice from Devices where SerialNumber='" + SerialNumber + "'";
            return eTime_ExecuteScalarbool(StrSql);
        }


        /// <summary>
        /// Same comma-joined id list as GetDeviceIdsByModel, but selected by IsAIDevice = 1 instead
        /// of by model.
        /// </summary>
        public string GetDeviceIdsByModelForAI(string DeviceSeries = "")
        {
            string lStr = "";
            string StrSql = "select  DeviceId from Devices where IsAIDevice =1";
            if (!string.IsNullOrWhiteSpace(DeviceSeries))
            {
                StrSql = "select  DeviceId from Devices where IsAIDevice = 1 AND DeviceSeries='" + DeviceSeries + "'";
            }

            DataTable dt = new DataTable();
            eTime_FillDataTable(StrSql, "", dt, "");

            foreach (DataRow dr in dt.Rows)
            {
                lStr = lStr + dr["DeviceId"].ToString() + ",";
            }
            if (lStr.EndsWith(","))
            {
                lStr = lStr.Remove(lStr.LastIndexOf(","));
            }
            return lStr;
        }


        /// <summary>
        /// Turns a comma list of serials into device ids. Blank entries and serials whose id is not
        /// above zero are skipped. The result keeps a trailing comma, e.g. "A,B" gives "12,15,".
        /// </summary>
        public string GetDeviceIdsBySerialNumbers(string SerialNumbers)
        {
            string lStr = "";
            foreach (var SerialNumber in SerialNumbers.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(SerialNumber))
                {
                    string StrSql = "select  DeviceId from Devices where SerialNumber = '" + SerialNumber + "'";
                    int DeviceId = eTime_ExecuteScalarInt(StrSql);
                    if (DeviceId > 0)
                    {
                        lStr = lStr + DeviceId + ",";
                    }
                }
            }

            return lStr;
        }
        /// <summary>
        /// Reverse of GetDeviceIdsBySerialNumbers: ids to serials, skipping blanks and ids with no
        /// serial. The trailing comma is kept here as well.
        /// </summary>
        public string GetDeviceSerialNumbersByIds(string DeviceIds)
        {
            string lStr = "";
            foreach (var DeviceId in DeviceIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(DeviceId))
                {
                    string StrSql = "select  SerialNumber from Devices where DeviceId = '" + DeviceId + "'";
                     string SerialNumber = eTime_ExecuteScalarStr(StrSql);
                    if (!string.IsNullOrWhiteSpace(SerialNumber))
                    {
                        lStr = lStr + SerialNumber + ",";
                    }
                }
            }

            return lStr;
        }
        /// <summary>
        /// DeviceIds is inserted into an IN list as is, e.g. "3,7,9" from GetDeviceIdsByModel, so
        /// it must be non-empty for the SQL to parse. Only one fingerprint value is returned.
        /// </summary>
        public string GetHysoonUsersFP(string EmployeeCodeInDevice, string DeviceIds)
        {
            string StrSql = "";
            StrSql = "select  FingerPrint from usersfp where EmployeeCodeInDevice = '" + EmployeeCodeInDevice + "' and DeviceId in (" + DeviceIds + ")";

            return eTime_ExecuteScalarStr(StrSql);
        }

        /// <summary>
        /// Sets a command's status, return code and execution time; Status defaults to "Success".
        /// Unlike UpdateDeviceCommandStatus, it never clears CmdParmStr. It returns whatever the
        /// scalar helper yields for an update statement.
        /// </summary>
        public string UpdateHysoonDeviceCommandStatus(string DeviceCommandId, string asReturnCode, string Status = "Success")
        {
            string StrSql = "Update DeviceCommands set Status='" + Status + "',ReturnValue='" + asReturnCode + "',ExecutionDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where DeviceCommandId = '" + DeviceCommandId + "'";

            return eTime_ExecuteScalarStr(StrSql);
        }

        /// <summary>
        /// Runs caller-built SQL text as is through the non-query helper.
        /// </summary>
        public void ExcuteCommand(string str)
        {
            eTime_ExecuteNonQuery(str);
        }

        public int ExcuteSCommand(string str)
        {
            // The scalar result is narrowed with Convert.ToInt16, which throws OverflowException
            // for values outside -32768 to 32767.
            return Convert.ToInt16(eTime_ExecuteScalarInt(str));
        }

        /// <summary>
        /// Collects unapproved device punches for the given users across DeviceLogs and the
        /// per-month DeviceLogs_M_YYYY tables between the two dates.
        /// </summary>
        public DataTable GetEmployeeAppliedAttRegularizeEntry(string EmployeeCodes, DateTime FromDate, DateTime ToDate, string AccountName = "")
        {
            if (!string.IsNullOrWhiteSpace(EmployeeCodes))
            {
                // EmployeeCodes must already be quoted values. A trailing comma is closed with
                // '0', so "'E1','E2'," becomes "'E1','E2','0'" and the IN list stays valid.
                if (EmployeeCodes.EndsWith(","))
                {
                    EmployeeCodes = EmployeeCodes + "'0'";
                }
            }

            DataTable dtAll = new DataTable();
            DataTable dt = new DataTable();
            string TableName = "DeviceLogs";
            string StrSql = "Select " + TableName + ".*,EmployeeCode,EmployeeName,EmployeeId from " + TableName + " inner join Employees on " + TableName + ".UserId=Employees.EmployeeCodeInDevice where UserId in (" + EmployeeCodes + ")" +
            " and IsApproved=0 and LogDate between #" + FromDate.ToString("yyyy-MM-dd") + " 00:00 # and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59# order by LogDate desc";
            // Blank EmployeeCodes drops the user filter, so every employee's unapproved punches in
            // the range are returned.
            if (string.IsNullOrWhiteSpace(EmployeeCodes))
            {
                StrSql = "Select " + TableName + ".*,EmployeeCode,EmployeeName,EmployeeId from " + TableName + " inner join Employees on " + TableName + ".UserId=Employees.EmployeeCodeInDevice where  IsApproved=0 " +
           " and LogDate between #" + FromDate.ToString("yyyy-MM-dd") + " 00:00 # and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59# order by LogDate desc";
            }
            // The DeviceLogs rows land in dt and reach the result only through the Merge inside
            // the month loop.
            eTime_FillDataTable(StrSql, "", dt, AccountName);
            // Both loop bounds are moved to the first day of their month. For example, November of
            // one year to February of the next visits DeviceLogs_11_Y, DeviceLogs_12_Y,
            // DeviceLogs_1_Y+1 and DeviceLogs_2_Y+1, with months not zero-padded. If FromDate's
            // month is later than ToDate's, the loop never runs and the result is empty.
            DateTime startDateMonth = Convert.ToDateTime(FromDate.Year.ToString() + "-" + FromDate.Month.ToString() + "-01");
            DateTime endDateOfMonth = Convert.ToDateTime(ToDate.Year.ToString() + "-" + ToDate.Month.ToString() + "-01");
            while (startDateMonth <= endDateOfMonth)
            {
                TableName = "DeviceLogs_" + startDateMonth.Month.ToString() + "_" + startDateMonth.Year.ToString();
                StrSql = "Select " + TableName + ".*,EmployeeCode,EmployeeName,EmployeeId from " + TableName + " inner join Employees on " + TableName + ".UserId=Employees.EmployeeCodeInDevice where UserId in (" + EmployeeCodes + ")" +
                " and IsApproved=0 and LogDate between #" + FromDate.ToString("yyyy-MM-dd") + " 00:00 # and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59#";
                if (string.IsNullOrWhiteSpace(EmployeeCodes))
                {
                    StrSql = "Select " + TableName + ".*,EmployeeCode,EmployeeName,EmployeeId from " + TableName + " inner join Employees on " + TableName + ".UserId=Employees.EmployeeCodeInDevice where  IsApproved=0 " +
               " and LogDate between #" + FromDate.ToString("yyyy-MM-dd") + " 00:00 # and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59#";
                }
                // A month whose table query throws, for instance because that table does not
                // exist, is skipped silently and the loop moves to the next month.
                try
                {
                    eTime_FillDataTable(StrSql, "", dtAll, AccountName);
                    dtAll.Merge(dt);
                }
                catch (Exception e)
                {
                }
                startDateMonth = startDateMonth.AddMonths(1);
            }             
            return dtAll;
        }

        /// <summary>
        /// Lists attendance overrides with AppStatus 'Applied' whose AttendanceDate falls between
        /// the two dates, newest first.
        /// </summary>
        public DataTable GetEmployeeAppliedAttOverrideEntry(string EmployeeIds, DateTime FromDate, DateTime ToDate)
        {
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                // EmployeeIds are numeric, so a trailing comma is closed with 0. For example,
                // "4,9," becomes "4,9,0".
                if (EmployeeIds.EndsWith(","))
                {
                    EmployeeIds = EmployeeIds + "0";
                }
            }
            DataTable dtAll = new DataTable();
            string StrSql = "SELECT PreserveEmployeeAttendanceId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, PreserveEmployeeAttendance.AttendanceDate,PreserveEmployeeAttendance.ToDate, PreserveEmployeeAttendance.Remarks, PreserveEmployeeAttendance.AttStatus, PreserveEmployeeAttendance.AppStatus FROM PreserveEmployeeAttendance INNER JOIN Employees ON PreserveEmployeeAttendance.EmployeeId = Employees.EmployeeId where AttendanceDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ") and AppStatus='Applied' order by AttendanceDate desc";
            // Blank EmployeeIds drops the employee filter and returns applied overrides for
            // everyone in the date range.
            if (string.IsNullOrWhiteSpace(EmployeeIds))
            {
                StrSql = "SELECT PreserveEmployeeAttendanceId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, PreserveEmployeeAttendance.AttendanceDate,PreserveEmployeeAttendance.ToDate, PreserveEmployeeAttendance.Remarks, PreserveEmployeeAttendance.AttStatus, PreserveEmployeeAttendance.AppStatus FROM PreserveEmployeeAttendance INNER JOIN Employees ON PreserveEmployeeAttendance.EmployeeId = Employees.EmployeeId where AttendanceDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "#  and AppStatus='Applied' order by AttendanceDate desc";
            }
            eTime_FillDataTable(StrSql, "", dtAll, "");
            return dtAll;
        }

        //Mass Message End
    }
}

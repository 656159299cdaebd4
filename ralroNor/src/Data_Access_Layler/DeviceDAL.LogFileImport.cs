/*
 * Imports attendance punches from device export files and stores each one in a device log table
 * named for its month and year. ImportDeviceLogs picks a parser by device model. Each parser reads
 * the file line by line, turns a line into a Hashtable of column values, passes it to
 * AddDeviceLogs and, when parallel export is switched on, also sends it through
 * InsertParallelDatabaseLogs. AddDeviceLogs adds a placeholder employee for an unknown device code
 * and only inserts punches it has not already stored. When the database reports a known error, it
 * creates the month table or adds the missing columns and then runs the log again. Encrypted files
 * are first decoded into a fixed destination file by DecryptEncryptedFile and Decrypt.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using Microsoft.VisualBasic;
using System.IO;
using log4net;
using System.Reflection;
using System.Runtime.InteropServices;
using eTimeMate;
using MySql.Data.MySqlClient;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Class DeviceDAL.
    /// Implements the <see cref="eTimeMate.DatabaseGlobal" />
    /// </summary>
    /// <seealso cref="eTimeMate.DatabaseGlobal" />
    public partial class DeviceDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Method Save device data logs in database
        /// </summary>
        /// <param name="objHashtable">Hashtable</param>
        /// <param name="DownloadedLogCount">Total No of logs download from device</param>
        /// <exception cref="System.Exception"></exception>
        public void AddDeviceLogs(Hashtable objHashtable, int DownloadedLogCount)
        {
            // The outer catch rethrows any failure as a new Exception that carries only the
            // message text, so callers see the same text but not the original exception type.
            try
            {
                string Query = string.Empty, TableName = "";
                // UserCode is escaped once and reused in every query string below. The raw
                // objHashtable["UserId"] is still used for the code split and for the attendance
                // update.
                string UserCode = EscapeSqlValue(Convert.ToString(objHashtable["UserId"]));
                #region Create Missing Employee
                // Only employees with RecordStatus=1 are counted, so a device code that belongs
                // only to an inactive employee still leads to a new placeholder record.
                string empQuery = "Select count(*) from Employees where EmployeeCodeInDevice='" + UserCode + "' and RecordStatus=1";
                if (Convert.ToInt16(eTime_ExecuteScalar(empQuery)) == 0)
                {
                    string StringCode = string.Empty;
                    string NumericCode = "0";
                    // The device code is split into a text part and a numeric part through the ref
                    // arguments. NumericCode starts at "0", so it stays "0" if the helper does not
                    // assign it.
                    CommonFunction.BreakStringIntoStringandNumber(objHashtable["UserId"].ToString(), ref StringCode, ref NumericCode);

                    // These lookups supply the location, grade, team, designation and employment
                    // type ids that the placeholder employee is linked to.
                    int None_Location = GetNoneLocationId();
                    int None_GradeId = GetNoneGradeId();
                    int None_TeamId = GetNoneTeamId();
                    int None_DesignationId = GetNoneDesignationId();
                    int None_EmploymentTypeId = GetNoneEmploymentTypeId();
                    try
                    {
                        // The placeholder uses the device code as employee code, device code and
                        // employee name. It has department, company and category 1, status
                        // 'Working', 'Single Shift in a Day' and fixed dates written as #...#
                        // literals like the other queries in this method.
                        string Query1 = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,Location) " +
                                       "Values(''," + 1 + "," + 1 + "," + 1 + ",'Working','',#1900-01-01#,'','" + None_GradeId + "','" + UserCode + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + UserCode + "','','" + None_DesignationId + "',#1900-01-01#,'" + None_TeamId + "','" + UserCode + "','" + None_EmploymentTypeId + "','',0,0,-1,'','','Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "'," + None_Location + ")";
                        eTime_ExecuteNonQuery(Query1);
                        #region Create Summary
                        // The new row is read back by EmployeeCode to get its generated EmployeeId
                        // and the fields the leave summary needs. dt.Rows[0] throws if no row
                        // matches, and the empty catch below absorbs that.
                        empQuery = "Select CategoryId,EmployeeId,Gender,DOJ,DOC from Employees where EmployeeCode='" + UserCode + "'";
                        DataTable dt = eTime_ReturnDataTable(empQuery);
                        DataRow dr = dt.Rows[0];
                        // The leave summary is created from the stored row, so it uses the
                        // category, gender and dates exactly as the database holds them.
                        AddEmployeeLeaveSummary(dr["CategoryId"].ToString(), dr["EmployeeId"].ToString(), dr["Gender"].ToString(), dr["DOJ"].ToString(), dr["DOC"].ToString());
                        #endregion
                        #region Add Audit Log
                        // The audit row copies the insert with a few differences: grade, team and
                        // designation are blank, employment type is the literal 'Permanent', and
                        // LastUpdatedOn is stamped with the current time.
                        Query1 = "Insert into EmployeesAudit(EmployeeId,Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,LastUpdatedOn,EffectiveFrom) " +
                                        "Values(" + dr["EmployeeId"].ToString() + ",''," + 1 + "," + 1 + "," + 1 + ",'Working','',#1900-01-01#,'',''," + "'" + UserCode + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + UserCode + "','','" + string.Empty + "',#1900-01-01#,'','" + UserCode + "','Permanent','',0,0,-1,'','','Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#1900-01-01#)";
                        eTime_ExecuteNonQuery(Query1);
                        #endregion
                        // Any failure in the insert, read-back, summary or audit step is caught
                        // and ignored here, so a partly created employee does not stop the punch
                        // itself from being saved.
                        dt.Dispose();
                    }
                    catch (Exception)
                    {

                    }

                }
                #endregion
                string LogDate = string.Empty, DeviceId = string.Empty;
                try
                {
                    // LogDate is normalised to "yyyy-MM-dd HH:mm:ss" and DeviceId to an integer
                    // string, and both are written back into the Hashtable. The INSERT built from
                    // the table and every recursive retry then see the normalised values.
                    LogDate = Convert.ToDateTime(objHashtable["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                    DeviceId = Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                    objHashtable["LogDate"] = LogDate;
                    objHashtable["DeviceId"] = DeviceId;
                    if (DatabaseGlobal.DatabaseType == "SQL Server")
                    {
                        // The table name is built from the log's month and year with no zero
                        // padding, so month M of year Y gives DeviceLogs_M_Y. SQL Server gets a
                        // "dbo." prefix, which the error branches strip when they name constraints
                        // and indexes.
                        TableName = "dbo.DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                    }
                    else
                    {
                        TableName = "DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                    }


                    // A punch counts as a duplicate when the same UserId and the exact same
                    // LogDate already exist in that month's table. DeviceId is not part of the
                    // check. A missing table makes this query throw, which sends control to the
                    // table-creation branches of the catch.
                    Query = "Select count(*) from " + TableName + " where UserId='" + UserCode + "' and LogDate=#" + LogDate + "#";
                    Query = FilterCommand(Query);
                    short LogCount = Convert.ToInt16(eTime_ExecuteScalar(Query));

                    // LastPing is updated on every call, whether or not the punch is a duplicate,
                    // and before any insert.
                    Query = "Update Devices set LastPing=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where DeviceId=" + DeviceId;
                    eTime_ExecuteNonQuery(Query);
                    if (LogCount == 0)
                    {
                        AttendanceLogDAL objLogDAL = new AttendanceLogDAL();
                        // The attendance entry is updated before the log row is inserted. The
                        // final argument 1 is passed unchanged.
                        objLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);
                        #region Insert Command
                        Query = generateInsertCommand(TableName, objHashtable);
                        eTime_ExecuteNonQuery(Query);
                        #endregion
                    }
                    // LastLogDownloadDate is set to this punch's time, not the current time. After
                    // an import it holds the time of the last punch processed, not the latest one.
                    Query = "Update Devices set LastLogDownloadDate=#" + LogDate + "# where DeviceId=" + DeviceId;
                    eTime_ExecuteNonQuery(Query);
                }
                catch (Exception ex)
                {
                    // The branches match on the provider's error text, so their order matters.
                    // "NETWORKLATTITUDE" also contains "LATTITUDE", so the network-column branches
                    // must stay ahead of the plain latitude branches.
                    if (ex.Message.Contains("Invalid object name 'dbo.DeviceLogs_") && DatabaseType == "SQL Server")
                    {
                        // The SQL Server month table has an identity key DeviceLogId plus all log
                        // columns. Its clustered primary key is named after the table without the
                        // "dbo." prefix.
                        Query = "CREATE TABLE " + TableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,\t" +
                            "DownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL,Lattitude varchar(50),Longitude varchar(50),NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500),ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,IsFTPUpload int,IsSuccessAPI int,APIResponseText varchar(250) " +
                            "CONSTRAINT [PK_" + TableName.Replace("dbo.", "") + "] PRIMARY KEY CLUSTERED (\t[DeviceLogId] ASC))";
                        eTime_ExecuteNonQuery(Query);
                        // The nonclustered index leads with UserId and LogDate, which matches the
                        // duplicate-check filter. It covers AttDirection, the marking type and
                        // Temperature.
                        Query = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                        eTime_ExecuteNonQuery(Query);
                        // After creating the table, this branch repeats the attendance update,
                        // insert and download-date update directly instead of calling
                        // AddDeviceLogs again. For the punch that triggered creation, neither the
                        // duplicate check nor the LastPing update runs.
                        AttendanceLogDAL objLogDAL = new AttendanceLogDAL();
                        objLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);
                        #region Insert Command
                        Query = generateInsertCommand(TableName, objHashtable);
                        eTime_ExecuteNonQuery(Query);
                        #endregion

                        Query = "Update Devices set LastLogDownloadDate=#" + LogDate + "# where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(Query);
                    }
                    else if (ex.Message.ToUpper().Contains("LOGRECORDLOCATION") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        // Each column branch uppercases the table name, adds the missing column in
                        // the syntax of the active database and then calls AddDeviceLogs again
                        // with the same Hashtable. The whole sequence, including the employee
                        // check, therefore runs a second time.
                        TableName = TableName.ToUpper();
                        Query = "Alter TABLE " + TableName + " Add LOGRECORDLOCATION VARCHAR(200) NULL";
                        if (DatabaseType == "Oracle")
                        {
                            Query = "Alter TABLE " + TableName + " Add (LOGRECORDLOCATION VARCHAR2(200) NULL)";
                        }
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.ToUpper().Contains("NETWORKLATTITUDE") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        TableName = TableName.ToUpper();
                        // All three network columns are added in one statement. The Oracle form
                        // wraps the column list in parentheses and uses VARCHAR2.
                        Query = "Alter TABLE " + TableName + " Add NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500)";
                        if (DatabaseType == "Oracle")
                        {
                            Query = "Alter TABLE " + TableName + " Add (NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500))";
                        }
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.ToUpper().Contains("LATTITUDE") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        // This branch is reached only when the message mentions LATTITUDE without
                        // NETWORKLATTITUDE, because the earlier branch takes that case.
                        TableName = TableName.ToUpper();
                        Query = "Alter TABLE " + TableName + " Add Lattitude VARCHAR(200) NULL";
                        if (DatabaseType == "Oracle")
                        {
                            Query = "ALTER TABLE " + TableName + " ADD (LATTITUDE VARCHAR2(200) NULL)";
                        }
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.ToUpper().Contains("LONGITUDE") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        TableName = TableName.ToUpper();
                        Query = "Alter TABLE " + TableName + " Add Longitude VARCHAR(200) NULL";
                        if (DatabaseType == "Oracle")
                        {
                            Query = "ALTER TABLE " + TableName + " ADD (LONGITUDE VARCHAR2(200) NULL)";
                        }
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.Contains("cannot find the input table or query 'DeviceLogs_") && DatabaseType == "MS Access")
                    {
                        // The Access month table uses an AUTOINCREMENT key and a primary key
                        // constraint named after the table. Access tables have no "dbo." prefix,
                        // so TableName is used as it is.
                        Query = "CREATE TABLE " + TableName + " (DeviceLogId AUTOINCREMENT Not Null,AttenndanceMarkingType Text(50), DownloadDate Datetime, DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255),AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50),IsApproved Number,LogRecordLocation Text(200) NULL,ManagerRemarks Text(200) NULL,AttMarkAndroidIMEINo Text(50) NULL,Lattitude Text(50),Longitude Text(50),NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(200),IsFTPUpload int,ApprovedBy Text(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,Constraint " + TableName + "_PK Primary Key (DeviceLogId))";
                        eTime_ExecuteNonQuery(Query);
                        // The unique index on UserId, DeviceId, LogDate and IsApproved makes
                        // Access reject a second identical row. Unlike the SQL Server branch, this
                        // branch inserts without updating the attendance entry first.
                        Query = "CREATE UNIQUE INDEX UIX_UserIdLogDate ON " + TableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC)";
                        eTime_ExecuteNonQuery(Query);
                        #region Insert Command
                        Query = generateInsertCommand(TableName, objHashtable);
                        eTime_ExecuteNonQuery(Query);
                        #endregion

                        Query = "Update Devices set LastLogDownloadDate=#" + LogDate + "# where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(Query);
                    }
                    else if (ex.Message.ToUpper().Contains("NETWORKLATTITUDE") && DatabaseType == "MS Access")
                    {
                        // The Access network columns use Text types. NetworkLocation is created as
                        // Text(240) here, while the Access create statement uses Text(200).
                        TableName = TableName.ToUpper();
                        Query = "Alter TABLE " + TableName + " Add NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(240)";
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.ToUpper().Contains("LATTITUDE") && DatabaseType == "MS Access")
                    {
                        TableName = TableName.ToUpper();
                        Query = "Alter TABLE " + TableName + " Add Lattitude Text(200) NULL";
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.ToUpper().Contains("LONGITUDE") && DatabaseType == "MS Access")
                    {
                        TableName = TableName.ToUpper();
                        Query = "Alter TABLE " + TableName + " Add Longitude Text(200) NULL";
                        eTime_ExecuteNonQuery(Query);
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else if (ex.Message.ToLower().Contains("does not exist") && DatabaseType == "Oracle")
                    {
                        // The Oracle branch runs its statements directly on the shared
                        // OleDbConnection, reopening it first if its state is Closed or Broken.
                        if (DatabaseGlobal.objOleDbConnection.State == ConnectionState.Broken || DatabaseGlobal.objOleDbConnection.State == ConnectionState.Closed)
                        {
                            DatabaseGlobal.objOleDbConnection.Open();
                        }
                        TableName = TableName.ToUpper();
                        // The Oracle table has no identity column. DEVICELOGID is declared NOT
                        // NULL and is filled by the trigger created next.
                        OleDbCommand objCommand = new OleDbCommand("CREATE TABLE " + TableName + "(DEVICELOGID " +
                            "\t NUMBER(10,0) NOT NULL ENABLE," +
                            "ATTENNDANCEMARKINGTYPE VARCHAR2(50) NULL,\t" +
                            "DOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NULL,ATTDIRECTION VARCHAR2(10) NULL,ALTERNATEATTDIRECTION VARCHAR2(20) NULL,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,ISFTPUPLOAD  NUMBER(10,0)  NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,ISAPPROVED NUMBER(10,0)  NULL,LOGRECORDLOCATION VARCHAR2(200) NULL,MANAGERREMARKS VARCHAR2(200) NULL,ATTMARKANDROIDIMEINO VARCHAR2(50) NULL,LATTITUDE VARCHAR2(50),LONGITUDE VARCHAR2(50),NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500),APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE,CONSTRAINT " + TableName + "_PK PRIMARY KEY(DEVICELOGID))", DatabaseGlobal.objOleDbConnection);
                        objCommand.ExecuteNonQuery();
                        // The trigger gives an insert that leaves DEVICELOGID null the current
                        // maximum plus one. For example, a maximum of 41 gives 42, and on an empty
                        // table NVL turns the null maximum into 0, so the first row gets 1.
                        objCommand = new OleDbCommand("CREATE OR REPLACE TRIGGER  TGR_" + TableName + "  BEFORE insert on " + TableName + " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " + TableName + ") INTO :new.DEVICELOGID FROM   dual; end;", DatabaseGlobal.objOleDbConnection);
                        objCommand.ExecuteNonQuery();
                        objCommand = new OleDbCommand("ALTER TRIGGER TGR_" + TableName + " ENABLE", DatabaseGlobal.objOleDbConnection);
                        objCommand.ExecuteNonQuery();
                        // The unique index on USERID, LOGDATE, ISAPPROVED and DEVICEID stops
                        // duplicate punches at the database level.
                        objCommand = new OleDbCommand("create unique index UIDX_" + TableName + " ON " + TableName + "(USERID,LOGDATE,ISAPPROVED,DEVICEID)", DatabaseGlobal.objOleDbConnection);
                        objCommand.ExecuteNonQuery();
                        // Once the table exists, the method runs again from the start, so this
                        // punch goes through the normal employee check, duplicate check and
                        // insert.
                        AddDeviceLogs(objHashtable, DownloadedLogCount);
                    }
                    else
                    {
                        // Any unrecognised error is rethrown with its message, and the outer catch
                        // wraps it once more.
                        throw new Exception(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Writelogs the specified message text.
        /// </summary>
        /// <param name="MessageText">The message text.</param>
        private void writelogs(String MessageText)
        {

        }

        /// <summary>
        /// A DeviceId of "0" is rejected before any file is read. Models "Smart4" and "Smart1" use
        /// the space-separated parser and "Smart2" uses the tab-separated parser with header
        /// skipping. Every other model uses the exported-log parser, the only one that honours
        /// IsEncryptedFile. The returned string is a status message for the user.
        /// </summary>
        public string ImportDeviceLogs(string Path, string DeviceId, string DeviceModel, bool IsCreateEmployee, bool IsEncryptedFile)
        {
            if (DeviceId == "0")
            {
                return "Please select Device.";
            }
            if (DeviceModel == ("Smart4") || DeviceModel == ("Smart1"))
            {
                return ImportDeviceLogsAnviz(Path, DeviceId, DeviceModel, IsCreateEmployee);
            }
            else if (DeviceModel == ("Smart2"))
            {
                return ImportDeviceLogs_Hysoon(Path, DeviceId, DeviceModel, IsCreateEmployee);
            }
            return ImportEmployeeDeviceLogs(Path, DeviceId, DeviceModel, IsCreateEmployee, IsEncryptedFile);
        }

        /// <summary>
        /// Each data line is split on tabs: field 2 is the user code, field 5 is the device
        /// direction code and field 6 or 7 is the timestamp. The first failing line stops the
        /// import and its message is returned, while lines saved before it stay stored.
        /// </summary>
        public string ImportDeviceLogs_Hysoon(string Path, string DeviceId, string DeviceModel, bool IsCreateEmployee)
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            // The parallel-export settings are read once and apply to every line of this file.
            ralroNor.ClassObj.ParallelDatabaseExport parallelExport = settingsDAL.GetParallelDatabaseExportDetails();

            System.Collections.Hashtable objHashtable;
            DeviceDAL objDevice = new DeviceDAL();
            // The device's direction setting fixes AttDirection for all lines: "in" for "In
            // Device", "out" for "Out Device" and empty for any other setting. dir starts with the
            // matching code "0" or "1".
            ralroNor.ClassObj.Biometric objBiometric = objDevice.GetDeviceDetails(Convert.ToInt32(DeviceId));
            string AttDirection = "";
            string dir = "";
            if (objBiometric.BiometricDirection == "In Device")
            {
                AttDirection = "in";
                dir = "0";
            }
            else if (objBiometric.BiometricDirection == "Out Device")
            {
                AttDirection = "out";
                dir = "1";
            }
            // The whole file is split on '\n', so a Windows line ending leaves '\r' at the end of
            // each line. Each field strips it with Replace before use.
            string[] allLines = File.ReadAllText(Path).Split('\n');
            foreach (string s in allLines)
            {
                // Header lines containing "EnNo" or "UDISKLOG" and blank lines are skipped.
                if (!s.Contains("EnNo") && !s.Contains("UDISKLOG") && s.Trim() != "")
                {
                    string[] rawData = s.Split('\t');
                    objHashtable = new System.Collections.Hashtable();
                    try
                    {
                        string Direction = "";
                        // Device direction codes 0, 2 and 4 map to "in" and 1, 3 and 5 map to
                        // "out". Any other code leaves Direction empty.
                        string strDevDir = rawData[5].Replace("\r", "").Trim();
                        if (strDevDir.Equals("0"))
                        {
                            Direction = "in";
                        }
                        else if (strDevDir.Equals("1"))
                        {
                            Direction = "out";
                        }
                        else if (strDevDir.Equals("2"))
                        {
                            Direction = "in";
                        }
                        else if (strDevDir.Equals("3"))
                        {
                            Direction = "out";
                        }
                        else if (strDevDir.Equals("4"))
                        {
                            Direction = "in";
                        }
                        else if (strDevDir.Equals("5"))
                        {
                            Direction = "out";
                        }
                        string UserCode = rawData[2].Replace("\r", "").Trim();
                        string logDate = "";
                        // The timestamp column depends on how many tab fields the line has. With 8
                        // or more fields it is rawData[7], otherwise rawData[6].
                        if (rawData.Length > 7)
                        {
                            logDate = Convert.ToDateTime(rawData[7].Replace("\r", "").Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        else
                        {
                            logDate = Convert.ToDateTime(rawData[6].Replace("\r", "").Trim()).ToString("yyyy-MM-dd HH:mm:ss");
                        }
                        // Lines with a blank or "0" user code are skipped only after parsing, so
                        // an unparseable timestamp on such a line still ends the import with an
                        // error.
                        if (string.IsNullOrWhiteSpace(UserCode) || UserCode.Trim() == "0")
                        {
                            continue;
                        }
                        // These keys become the log row. WorkCode and StatusCode are fixed at "0",
                        // and IsApproved is "1".
                        objHashtable.Add("DeviceId", DeviceId.ToString());
                        objHashtable.Add("DownloadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        objHashtable.Add("UserId", UserCode);
                        objHashtable.Add("LogDate", logDate);
                        objHashtable.Add("Direction", Direction);
                        objHashtable.Add("AttDirection", AttDirection);
                        objHashtable.Add("WorkCode", "0");
                        objHashtable.Add("StatusCode", "0");
                        objHashtable.Add("IsApproved", "1");

                        DeviceDAL objData = new DeviceDAL();
                        // This call goes to the three-argument AddDeviceLogs overload, which
                        // receives the IsCreateEmployee flag.
                        objData.AddDeviceLogs(objHashtable, IsCreateEmployee, "");
                        objLoggingManagement.InserLog("ImportDeviceLogs LogDate-" + logDate, "0", UserCode);
                        // For the parallel copy, dir is "0" or "1" for fixed In or Out devices and
                        // the raw device code for the system or alternate direction settings. For
                        // any other setting it keeps its earlier value.
                        if (parallelExport != null && Convert.ToBoolean(parallelExport.IsParallelDatabaseExport))
                        {
                            if (objBiometric.BiometricDirection == "In Device")
                            {
                                dir = "0";
                            }
                            else if (objBiometric.BiometricDirection == "Out Device")
                            {
                                dir = "1";
                            }
                            else if (objBiometric.BiometricDirection == "System Direction(In\\Out Device)")
                            {
                                dir = strDevDir;
                            }
                            else if (objBiometric.BiometricDirection == "Alternate In\\Out Device")
                            {
                                dir = strDevDir;
                            }
                            if (Convert.ToBoolean(parallelExport.IsParallelDatabaseExport))
                            {
                                // The parallel copy gets the raw direction code from field 5, the
                                // device's BiometricId and its short name.
                                InsertParallelDatabaseLogs(UserCode, logDate, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), dir, rawData[5].Replace("\r", "").Trim(), objBiometric.BiometricId.ToString(), objBiometric.BiometricSName, parallelExport, "");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }
                }
            }
            // The reported total is allLines.Length, the number of '\n'-separated lines read,
            // including headers, blank lines and skipped lines.
            return "Total " + allLines.Length + " Logs Imported Successfully.";
        }

        /// <summary>
        /// Lines are split on spaces: field 0 is the user code, fields 1 and 2 are the date and
        /// time, field 3 is the direction code and field 5 goes to parallel export. There is no
        /// try/catch here, so a short or unparseable line throws to the caller and ends the import.
        /// </summary>
        private string ImportDeviceLogsAnviz(string Path, string DeviceId, string DeviceModel, bool IsCreateEmployee)
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            ralroNor.ClassObj.ParallelDatabaseExport parallelExport = settingsDAL.GetParallelDatabaseExportDetails();

            System.Collections.Hashtable objHashtable;

            DeviceDAL objDevice = new DeviceDAL();
            ralroNor.ClassObj.Biometric objBiometric = objDevice.GetDeviceDetails(Convert.ToInt32(DeviceId));
            string AttDirection = "";
            string dir = "";
            if (objBiometric.BiometricDirection == "In Device")
            {
                AttDirection = "in";
                dir = "0";
            }
            else if (objBiometric.BiometricDirection == "Out Device")
            {
                AttDirection = "out";
                dir = "1";
            }

            string[] allLines = File.ReadAllText(Path).Split('\n');
            foreach (string s in allLines)
            {
                if (!string.IsNullOrWhiteSpace(s))
                {
                    string[] rawData = s.Split(' ');
                    // Dropping empty pieces collapses runs of spaces. For example, "A   B" splits
                    // into five pieces, of which only "A" and "B" remain.
                    rawData = rawData.Where(x => !String.IsNullOrEmpty(x)).ToArray();
                    objHashtable = new System.Collections.Hashtable();
                    string Direction = "";
                    string strDevDir = rawData[3].Replace("\r", "").Trim();
                    if (strDevDir.Equals("0"))
                    {
                        Direction = "in";
                    }
                    else if (strDevDir.Equals("1"))
                    {
                        Direction = "out";
                    }
                    else if (strDevDir.Equals("2"))
                    {
                        Direction = "in";
                    }
                    else if (strDevDir.Equals("3"))
                    {
                        Direction = "out";
                    }
                    else if (strDevDir.Equals("4"))
                    {
                        Direction = "in";
                    }
                    else if (strDevDir.Equals("5"))
                    {
                        Direction = "out";
                    }
                    string userCode = rawData[0].Replace("\r", "").Trim();
                    // The date and time are joined with one space. The joined raw text is what
                    // gets logged and sent to parallel export, while the Hashtable receives the
                    // converted form.
                    string logDate = rawData[1].Replace("\r", "").Trim() + " " + rawData[2].Replace("\r", "").Trim();
                    if (!logDate.Contains("-"))
                    {
                        logDate = rawData[1].Replace("\r", "").Trim() + " " + rawData[2].Replace("\r", "").Trim();
                    }
                    objHashtable.Add("DeviceId", DeviceId);
                    objHashtable.Add("DownloadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    objHashtable.Add("UserId", userCode);
                    // Convert.ToDateTime uses the current culture to parse the joined text, and a
                    // failure here stops the import.
                    objHashtable.Add("LogDate", Convert.ToDateTime(logDate).ToString("yyyy-MM-dd HH:mm:ss"));
                    objHashtable.Add("Direction", Direction);
                    objHashtable.Add("AttDirection", AttDirection);
                    objHashtable.Add("WorkCode", "0");
                    objHashtable.Add("StatusCode", "0");
                    objHashtable.Add("IsApproved", "1");
                    DeviceDAL objData = new DeviceDAL();
                    objData.AddDeviceLogs(objHashtable, IsCreateEmployee, "");
                    objLoggingManagement.InserLog("ImportDeviceLogs LogDate-" + logDate, "0", userCode);
                    if (parallelExport != null && Convert.ToBoolean(parallelExport.IsParallelDatabaseExport))
                    {
                        if (objBiometric.BiometricDirection == "In Device")
                        {
                            dir = "0";
                        }
                        else if (objBiometric.BiometricDirection == "Out Device")
                        {
                            dir = "1";
                        }
                        else if (objBiometric.BiometricDirection == "System Direction(In\\Out Device)")
                        {
                            dir = strDevDir;
                        }
                        else if (objBiometric.BiometricDirection == "Alternate In\\Out Device")
                        {
                            dir = strDevDir;
                        }
                        if (Convert.ToBoolean(parallelExport.IsParallelDatabaseExport))
                        {
                            // Unlike the other parsers, the parallel copy here is given the
                            // DeviceId argument instead of BiometricId.
                            InsertParallelDatabaseLogs(rawData[0].Replace("\r", "").Trim(), logDate, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), dir, rawData[5].Replace("\r", "").Trim(), DeviceId, objBiometric.BiometricSName, parallelExport, "");
                        }
                    }
                }

            }
            return "Total " + allLines.Length + " Logs Imported Successfully.";
        }
        /// <summary>
        /// An encrypted file is decoded first, then each tab-separated line supplies the user code
        /// in field 0, the log date in field 1 as it stands, the direction code in field 3 and the
        /// work/status code in field 5. Only lines stored without an error are counted.
        /// </summary>
        private string ImportEmployeeDeviceLogs(string Path, string DeviceId, string DeviceModel, bool IsCreateEmployee, bool IsEncryptedFile)
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            ralroNor.ClassObj.ParallelDatabaseExport parallelExport = settingsDAL.GetParallelDatabaseExportDetails();

            System.Collections.Hashtable objHashtable;
            DeviceDAL objDevice = new DeviceDAL();
            ralroNor.ClassObj.Biometric objBiometric = objDevice.GetDeviceDetails(Convert.ToInt32(DeviceId));
            string AttDirection = "";
            string dir = "";
            if (objBiometric.BiometricDirection == "In Device")
            {
                AttDirection = "in";
                dir = "0";
            }
            else if (objBiometric.BiometricDirection == "Out Device")
            {
                AttDirection = "out";
                dir = "1";
            }

            // For encrypted files, Path becomes the decoded file's path, and the rest of the
            // method reads that file instead of the original.
            Path = DecryptEncryptedFile(Path, IsEncryptedFile);

            string[] allLines = File.ReadAllText(Path).Split('\n');

            // The settings are read again here, replacing the value loaded at the start of the
            // method.
            parallelExport = settingsDAL.GetParallelDatabaseExportDetails();
            long dblTotalLogsImported = 0;
            foreach (string s in allLines)
            {
                // The header line containing "EmployeeCodeInDevice," and blank lines are skipped.
                if (!s.Contains("EmployeeCodeInDevice,") && s.Trim() != "")
                {
                    string[] rawData = s.Split('\t');
                    objHashtable = new System.Collections.Hashtable();
                    string Direction = "";
                    string strDevDir = rawData[3].Replace("\r", "").Trim();
                    if (strDevDir.Equals("0"))
                    {
                        Direction = "in";
                    }
                    else if (strDevDir.Equals("1"))
                    {
                        Direction = "out";
                    }
                    else if (strDevDir.Equals("2"))
                    {
                        Direction = "in";
                    }
                    else if (strDevDir.Equals("3"))
                    {
                        Direction = "out";
                    }
                    else if (strDevDir.Equals("4"))
                    {
                        Direction = "in";
                    }
                    else if (strDevDir.Equals("5"))
                    {
                        Direction = "out";
                    }
                    objHashtable.Add("DeviceId", DeviceId);
                    // DownloadDate here is kept to the minute, while the other parsers include
                    // seconds.
                    objHashtable.Add("DownloadDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                    objHashtable.Add("UserId", rawData[0].Replace("\r", "").Trim());
                    objHashtable.Add("LogDate", rawData[1].Replace("\r", "").Trim());
                    objHashtable.Add("Direction", Direction);
                    objHashtable.Add("AttDirection", AttDirection);
                    // The same field 5 supplies both WorkCode and StatusCode.
                    objHashtable.Add("WorkCode", rawData[5].Replace("\r", "").Trim());
                    objHashtable.Add("StatusCode", rawData[5].Replace("\r", "").Trim());
                    objHashtable.Add("IsApproved", "1");
                    // AlternateAttDirection is set to a single space, a key the other parsers do
                    // not add.
                    objHashtable.Add("AlternateAttDirection", " ");
                    objDevice = new DeviceDAL();
                    try
                    {
                        // Convert.ToInt16 turns the flag into 1 or 0 and passes it as
                        // DownloadedLogCount. AddDeviceLogs only forwards that value to its own
                        // retries.
                        objDevice.AddDeviceLogs(objHashtable, Convert.ToInt16(IsCreateEmployee));
                        objLoggingManagement.InserLog("ImportDeviceLogs LogDate-" + rawData[1].Replace("\r", "").Trim(), "0", rawData[0].Replace("\r", "").Trim());
                        if (parallelExport != null && Convert.ToBoolean(parallelExport.IsParallelDatabaseExport))
                        {
                            if (objBiometric.BiometricDirection == "In Device")
                            {
                                dir = "0";
                            }
                            else if (objBiometric.BiometricDirection == "Out Device")
                            {
                                dir = "1";
                            }
                            else if (objBiometric.BiometricDirection == "System Direction(In\\Out Device)")
                            {
                                dir = strDevDir;
                            }
                            else if (objBiometric.BiometricDirection == "Alternate In\\Out Device")
                            {
                                dir = strDevDir;
                            }
                            InsertParallelDatabaseLogs(rawData[0].Replace("\r", "").Trim(), rawData[1].Replace("\r", "").Trim(), DateTime.Now.ToString("yyyy-MM-dd HH:mm"), dir, rawData[5].Replace("\r", "").Trim(), objBiometric.BiometricId.ToString(), objBiometric.BiometricSName, parallelExport, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The first failing line ends the import and returns its message. Earlier
                        // lines are already stored, and the running count is not reported.
                        return ex.Message;
                    }
                    // The count is only incremented after the log and its optional parallel copy
                    // have been written.
                    dblTotalLogsImported = dblTotalLogsImported + 1;
                }
            }
            return "Total " + dblTotalLogsImported + " Log Records Imported Successfully.";
        }

        /// <summary>
        /// Decodes the buffer in place, turning each pair of input bytes into one output byte. The
        /// first byte minus 120 and the second minus 122, each clamped at 0, become the high and
        /// low nibble. For example, 121 and 125 give 1 and 3, so (1&lt;&lt;4)+3 = 19. It returns
        /// the number of non-zero decoded bytes.
        /// </summary>
        private int Decrypt(byte[] pSrc)
        {
            byte bhigh;
            byte bLow;
            byte high;
            byte low;
            int srcLen;
            int i, index = 0, validLen = 0;

            srcLen = pSrc.Length;
            // An odd-length buffer returns -1 and is left unchanged.
            if ((srcLen % 2) > 0)
                return (-1);

            index = 0; validLen = 0;
            // The write position advances one step per pair, so it always trails the read position
            // and never overwrites a byte that has not been read yet.
            for (i = 0; i < srcLen; i += 2)
            {
                bhigh = pSrc[i];
                bLow = pSrc[i + 1];

                // Convert.ToByte throws OverflowException when the combined value passes 255. For
                // example, a first byte of 136 gives high 16, and 16<<4 is already 256.
                high = Convert.ToByte((bhigh - 120) > 0 ? (bhigh - 120) : 0);
                low = Convert.ToByte((bLow - 122) > 0 ? (bLow - 122) : 0);

                //bit move left
                pSrc[index] = Convert.ToByte((high << 4) + low);
                // validLen counts only non-zero decoded bytes, so a zero byte inside the data
                // still takes a slot but is not counted.
                if (pSrc[index] != 0) validLen++;
                index++;


            }

            // Byte 13, an ASCII carriage return, is stored at position validLen. With a 256-byte
            // buffer validLen is at most 128, so this index stays in range.
            pSrc[validLen] = 13;

            return validLen;

        }
        /// <summary>
        /// Encrypted input is read in 256-byte chunks. Each chunk is decoded in place by Decrypt
        /// and its decoded bytes are appended to a fixed destination file, whose path is returned.
        /// Unencrypted input returns the source path unchanged.
        /// </summary>
        private string DecryptEncryptedFile(string SourcePath, bool IsEncryptedFile)
        {
            int size = 256;

            if (IsEncryptedFile == true)
            {
                // The destination path is fixed, so each decryption overwrites the previous
                // output. It sits under the application base directory, or under
                // EmployeePhotoCloudPath for the cloud app. FileMode.Create does not create
                // folders, so the DecryptedAttFile folder must already exist.
                string DestinationPath = AppDomain.CurrentDomain.BaseDirectory + "DecryptedAttFile//Decrypted.dat";
                if (DatabaseGlobal.IsCloudApp == true)
                {
                    DestinationPath = DatabaseGlobal.EmployeePhotoCloudPath + "DecryptedAttFile//Decrypted.dat";
                }

                byte[] bTemp = new byte[size];

                FileStream fsSource = new FileStream(SourcePath, FileMode.Open);
                FileStream fsDestination = new FileStream(DestinationPath, FileMode.Create);

                fsSource.Seek(0, SeekOrigin.Begin);
                fsDestination.Seek(0, SeekOrigin.Begin);
                int encryptedLen;
                // bTemp is always 256 bytes, so Decrypt never sees an odd length here. After a
                // write the buffer is replaced with a zeroed array, and a short final chunk then
                // leaves zero bytes that decode to 0 and are not counted.
                while (fsSource.Read(bTemp, 0, size) > 0)
                {
                    encryptedLen = Decrypt(bTemp);
                    // A chunk is written when Decrypt reports at least one non-zero byte. Exactly
                    // encryptedLen bytes are written, which leaves out the carriage return Decrypt
                    // placed at that position.
                    if (encryptedLen >= 30 || encryptedLen >= 1)
                    {
                        fsDestination.Write(bTemp, 0, encryptedLen);
                        bTemp = new byte[256];
                    }

                }

                // Both streams are flushed and closed before the path is returned, so the caller's
                // File.ReadAllText sees the complete output.
                fsDestination.Flush();
                fsDestination.Close();
                fsSource.Flush();
                fsSource.Close();

                return DestinationPath;
            }
            else
                return SourcePath;
        }

    }
}

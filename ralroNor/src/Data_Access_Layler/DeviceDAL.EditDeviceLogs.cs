/*
 * Writes and maintains attendance punch records in per-month device log tables named
 * DeviceLogs_<month>_<year>. It also updates a base DeviceLogs table, SMS flags on attendance logs
 * and a no-punch SMS table. Insert and move operations compute the monthly table from the punch
 * time. When the database reports that table missing, they create it for the active engine (SQL
 * Server, Oracle, and MS Access in one method) and retry the insert. Before a punch is inserted or
 * moved, AttendanceLogDAL is called to flag the employee's attendance entry. CreateMissedColumn
 * serves older tables: it reads a database error message and adds whichever known columns that
 * message names.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Device Data Access Layer - Class - For Executing Query related to Devices and It will return the Data back to Device Management Class
    /// </summary>
    public partial class DeviceDAL : DatabaseGlobal
    {
        /// <summary>
        /// To Create Missed Column While Executing Using the Update Query.
        /// </summary>
        /// <param name="TableName">Table Name.</param>
        /// <param name="Message">Exception Message as the Column which is missing in the Table.</param>
        public void CreateMissedColumn(String TableName, string Message)
        {
            // Each column is found by searching the upper-cased error message for its name, so the
            // case the database used does not matter. Each ALTER is built for the engine in
            // DatabaseGlobal.DatabaseType: SQL Server uses the table name as given, and Oracle
            // uses it upper-cased with the parenthesised ADD syntax.
            if (Message.ToUpper().Contains("GEOFENCELOCATIONID") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Query = "alter TABLE " + TableName + " add GeoFenceLocationId int";
                eTime_ExecuteNonQueryWithTryCatch(Query, ""); 
            }
            else if (Message.ToUpper().Contains("GEOFENCELOCATIONID") && eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
            {
                string Query = "ALTER TABLE " + TableName.ToUpper() + " ADD (GEOFENCELOCATIONID Number(10,0))";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            // These checks are separate if statements rather than one chain, so a message naming
            // several columns triggers one ALTER per matching name in a single call.
            if (Message.ToUpper().Contains("APPROVEDBY") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                // The approval pair is added together, so a table lacking ApprovedBy gets both
                // columns from this one statement. The LogsApproveDeclineDateTime check further
                // down covers a table that has ApprovedBy but not the date.
                string Query = "alter TABLE " + TableName + " add ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            if (Message.ToUpper().Contains("TEMPERATURESTATE") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Query = "alter TABLE " + TableName + " add TemperatureState int";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            // TEMPERATURE is a substring of TEMPERATURESTATE, so without the second test a message
            // naming TemperatureState would also add Temperature. As written, a message naming
            // both adds only TemperatureState in this call.
            if (Message.ToUpper().Contains("TEMPERATURE") && !Message.ToUpper().Contains("TEMPERATURESTATE") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Query = "alter TABLE " + TableName + " add Temperature float";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            if (Message.ToUpper().Contains("LOGSAPPROVEDECLINEDATETIME") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Query = "alter TABLE " + TableName + " add LogsApproveDeclineDateTime DateTime";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            else if (Message.ToUpper().Contains("APPROVEDBY") && eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
            {
                // This Oracle branch is the else of the LogsApproveDeclineDateTime check, whose
                // SQL Server condition is false on Oracle, so it runs whenever an Oracle message
                // names APPROVEDBY. Like the SQL Server version, it adds both approval columns at
                // once.
                string Query = "ALTER TABLE " + TableName.ToUpper() + " ADD (APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE)";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            // ISSUCCESSAPI and APIRESPONSETEXT are handled for both engines, with Number(10,0) and
            // VARCHAR2(2000) on Oracle matching int and varchar(2000) on SQL Server.
            if (Message.ToUpper().Contains("ISSUCCESSAPI") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Query = "alter TABLE " + TableName + " add IsSuccessAPI int";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            else if (Message.ToUpper().Contains("ISSUCCESSAPI") && eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
            {
                string Query = "ALTER TABLE " + TableName.ToUpper() + " ADD (ISSUCCESSAPI Number(10,0))";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            if (Message.ToUpper().Contains("APIRESPONSETEXT") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Query = "alter TABLE " + TableName + " add APIResponseText varchar(2000)";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
            else if (Message.ToUpper().Contains("APIRESPONSETEXT") && eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
            {
                string Query = "ALTER TABLE " + TableName.ToUpper() + " ADD (APIRESPONSETEXT VARCHAR2(2000))";
                eTime_ExecuteNonQueryWithTryCatch(Query, "");
            }
        }

        /// <summary>
        /// To Add ESS Device Logs.
        /// </summary>
        /// <param name="objHashtable">Logs Details Table Value.</param>
        public void AddESSDeviceLogs(Hashtable objHashtable)
        {
            string Query = string.Empty;
            // Declared before the try so the catch block can create the same table whose absence
            // caused the failure.
            string TableName = "";
            try
            {
                if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // The month and year are not zero-padded, so month 3 gives DeviceLogs_3_ plus
                    // the four-digit year and month 11 gives DeviceLogs_11_ plus the year. SQL
                    // Server gets the dbo. prefix, and the catch block matches the error text
                    // against 'dbo.DeviceLogs_'.
                    TableName = "dbo.DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                }
                else
                {
                    TableName = "DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                }

                //To Avoid Data Duplication, here it will check the Device Logs, if there is already Clock In is there for the Employee for same time, it will not accept the punch..
                Query = "Select count(*) from " + TableName + " where UserId='" + EscapeSqlValue(objHashtable["UserId"].ToString()) + "' and LogDate=#" + SqlDateTime(objHashtable["LogDate"]) + "#";
                // The count query is passed through FilterCommand before it runs. A missing
                // monthly table surfaces here as an exception, which sends control to the catch
                // block before anything has been written.
                string MYSQLQuery = FilterCommand(Query);
                // Only a zero count leads to the writes below. An existing row for the same UserId
                // and LogDate makes the method return without any update, insert or log entry.
                if (Convert.ToInt16(eTime_ExecuteScalar(MYSQLQuery, "")) == 0)
                {
                    //First Update the Attendance Entry Table - IsAttendanceProcessed
                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                    // Runs before the insert, so if the insert then throws, this attendance update
                    // has already taken effect.
                    objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);

                    //Second Insert into Device Logs Table...
                    Query = generateInsertCommand(TableName, objHashtable);
                    // The catch block reuses the same Hashtable to retry this insert after
                    // creating the table.
                    eTime_ExecuteNonQuery(Query, "");

                    //Push Logs - Nothing.
                    objLoggingManagement.InserLog("AddESSDeviceLogs LogDate-" + objHashtable["LogDate"].ToString(), "0", objHashtable["UserId"].ToString());
                }
            }
            catch (Exception ex)
            {
                // Recovery is chosen by matching the error text together with the configured
                // engine. An exception that matches neither branch ends the method without being
                // rethrown.
                if (ex.Message.Contains("Invalid object name 'dbo.DeviceLogs_") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // The SQL Server table uses an IDENTITY primary key, so the database assigns
                    // DeviceLogId. The primary key constraint name strips dbo. so that it stays a
                    // plain identifier.
                    Query = "CREATE TABLE " + TableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,	DownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL,Lattitude varchar(50),Longitude varchar(50),NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500),ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,IsSuccessAPI int,APIResponseText varchar(250) CONSTRAINT [PK_" + TableName.Replace("dbo.", "") + "] PRIMARY KEY CLUSTERED (	[DeviceLogId] ASC))";
                    eTime_ExecuteNonQuery(Query, "");

                    // Index names embed the table name without dbo., which keeps them distinct for
                    // each monthly table.
                    Query = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                    eTime_ExecuteNonQuery(Query, "");
                    // With IGNORE_DUP_KEY = ON, SQL Server discards, with a warning instead of an
                    // error, any insert that repeats an existing UserId, DeviceId, LogDate and
                    // IsApproved combination. Duplicate punches into this table are dropped rather
                    // than failing the statement.
                    Query = "CREATE UNIQUE NONCLUSTERED INDEX IX_UserIdLogDate_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = ON, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)";
                    eTime_ExecuteNonQuery(Query, "");

                    //Add the required Details....
                    Query = generateInsertCommand(TableName, objHashtable);
                    // The insert that failed in the try block is retried once against the new
                    // table. An error here escapes the catch block to the caller.
                    eTime_ExecuteNonQuery(Query, "");
                }
                else if (ex.Message.ToLower().Contains("does not exist") && eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
                {
                    //Device Logs...
                    if (objOleDbConnection.State == System.Data.ConnectionState.Broken || objOleDbConnection.State == System.Data.ConnectionState.Closed)
                    {
                        // These DDL statements run directly on objOleDbConnection, so it is
                        // reopened first if it is closed or broken.
                        objOleDbConnection.Open();
                    }
                    // Oracle folds unquoted names to upper case. The upper-cased name is reused
                    // for the trigger, index and insert so that all names agree.
                    TableName = TableName.ToUpper();
                        new OleDbCommand("CREATE TABLE " + TableName + "(DEVICELOGID 	 NUMBER(10,0) NOT NULL ENABLE,ATTENNDANCEMARKINGTYPE VARCHAR2(50) NULL,	DOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NOT NULL ENABLE,ATTDIRECTION VARCHAR2(10) NOT NULL ENABLE,ALTERNATEATTDIRECTION VARCHAR2(20) NOT NULL ENABLE,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,ISAPPROVED NUMBER(10,0)  NULL,LOGRECORDLOCATION VARCHAR2(200) NULL,MANAGERREMARKS VARCHAR2(200) NULL,ATTMARKANDROIDIMEINO VARCHAR2(50) NULL,LATTITUDE VARCHAR2(50),LONGITUDE VARCHAR2(50),NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500),APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE,CONSTRAINT " + TableName + "_PK PRIMARY KEY(DEVICELOGID))", objOleDbConnection).ExecuteNonQuery();
                        // DEVICELOGID has no sequence. This trigger fills it only when the insert
                        // leaves it null, using the current maximum plus one: an empty table gets
                        // 1 from NVL(MAX,0)+1, and a table whose highest id is 41 gives the next
                        // row 42.
                        new OleDbCommand("CREATE OR REPLACE TRIGGER  TGR_" + TableName + "  BEFORE insert on " + TableName + " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " + TableName + ") INTO :new.DEVICELOGID FROM   dual; end;", objOleDbConnection).ExecuteNonQuery();
                        new OleDbCommand("ALTER TRIGGER TGR_" + TableName + " ENABLE", objOleDbConnection).ExecuteNonQuery();
                        // Unlike the SQL Server table, Oracle gets only a non-unique index on
                        // USERID, LOGDATE and ISAPPROVED.
                        new OleDbCommand("create index UIDX_" + TableName + " ON " + TableName + "(USERID,LOGDATE,ISAPPROVED)", objOleDbConnection).ExecuteNonQuery();

                        //Add the required Details....
                        Query = generateInsertCommand(TableName, objHashtable);
                        // The retried insert uses the upper-cased table name so that it matches
                        // the table just created.
                        eTime_ExecuteNonQuery(Query, "");
                }
            }
        }

        /// <summary>
        /// Update the Device Log.
        /// </summary>
        /// <param name="TableName">Table Name to Insert.</param>
        /// <param name="LogDate">Log DateTime.</param>
        /// <param name="UserId">UserId of the Employee.</param>
        /// <param name="Remarks">Remarks to Log</param>
        public void UpdateDeviceLogRemarks(string TableName, string LogDate, string UserId, string Remarks)
        {
            string Query = string.Empty;
            // The caller supplies the table name, so this works on whichever table it names. Every
            // row with this UserId and LogDate gets the new Remarks.
            Query = "Update " + TableName + " set Remarks='" + EscapeSqlValue(Remarks) + "' where UserId='" + EscapeSqlValue(UserId) + "' and LogDate=#" + SqlDateTime(LogDate) + "#";
            eTime_ExecuteNonQuery(Query, "");

            //Push Logs - Nothing.
            objLoggingManagement.InserLog("UpdateDeviceLogRemarks LogDate-" + LogDate, "0", UserId);
        }

        /// <summary>
        /// Update ESS Device Logs - IsActive as 2 - Only For ESS.
        /// </summary>
        /// <param name="UserId">Employee UserId.</param>
        /// <param name="LogDate">Logs DateTime.</param>
        /// <param name="IsApproved">Active Status to Update.</param>
        public void UpdateESSDeviceLogs(string UserId, string LogDate, string IsApproved)
        {
            string Query = string.Empty;
            // No dbo. prefix is added here on any engine, unlike the insert paths; the month and
            // year naming is the same.
            string TableName = "DeviceLogs_" + Convert.ToDateTime(LogDate).Month.ToString() + "_" + Convert.ToDateTime(LogDate).Year.ToString();

            // IsApproved goes through SqlNumber. It applies to every row for this user at this
            // exact LogDate in that month's table.
            Query = "Update " + TableName + " set IsApproved=" + SqlNumber(IsApproved) + " where UserId='" + EscapeSqlValue(UserId) + "' and LogDate=#" + SqlDateTime(LogDate) + "#";
            eTime_ExecuteNonQuery(Query, "");

            //Push Logs - Nothing.
            objLoggingManagement.InserLog("UpdateESSDeviceLogs LogDate-" + LogDate, "0", UserId);
        }

        /// <summary>
        /// Update Device Logs - From Data Collector, Device Management in HO
        /// </summary>
        /// <param name="objHashtable">Device Details</param>
        /// <param name="FilterExpression">Filter Expression Like DeviceLogId=XXX</param>
        /// <returns></returns>
        public string UpdateDeviceLogs(Hashtable objHashtable, string FilterExpression)
        {
            //Query....
            string Query = generateUpdateCommand("DeviceLogs", objHashtable, FilterExpression);
            // Targets the base DeviceLogs table, not a monthly one, and the WHERE clause is
            // whatever FilterExpression the caller passes. objHashtable must hold LogDate and
            // UserId for the log call: a Hashtable returns null for a missing key, so ToString
            // would throw after the update has already run.
            eTime_ExecuteNonQuery(Query, "");

            //Push Logs - Nothing.
            objLoggingManagement.InserLog("UpdateDeviceLogs LogDate-" + objHashtable["LogDate"].ToString(), "0", objHashtable["UserId"].ToString());
            // The same text is returned whenever no exception occurs; it does not report how many
            // rows matched.
            return "Device Logs Updated Successfully.";
        }

        /// <summary>
        /// Update Device Logs.
        /// </summary>
        /// <param name="objHashtable">Device Logs Hashtable</param>
        /// <param name="EmployeeCodeInDevice">Employee User Id.</param>
        /// <param name="NewLogDateTime">New Log DateTime.</param>
        /// <param name="OldLogDateTime">Existing Log DateTime</param>
        /// <returns></returns>
        public string UpdateDeviceLogs(Hashtable objHashtable, string EmployeeCodeInDevice, string NewLogDateTime, string OldLogDateTime)
        {
            // Declared outside the try so the catch block knows which monthly table was in use
            // when the failure happened.
            string TableName = "";
            string Query = string.Empty;
            try
            {
                // Update The Attendance Entry Table - IsAttendanceProcessed
                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                // Called first, for the employee as a whole rather than one date, so the flag is
                // set even if the delete or insert below fails.
                objAttendanceLogDAL.UpdateAttendanceEntryForMasterChangesByEmployeeCodeInDevice(EmployeeCodeInDevice);

                // Delete Existing Record...
                if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // The old row is removed from its old month's table and the new row goes into
                    // the new month's table, so a punch moved across a month boundary changes
                    // tables.
                    TableName = "dbo.DeviceLogs_" + Convert.ToDateTime(OldLogDateTime).Month.ToString() + "_" + Convert.ToDateTime(OldLogDateTime).Year.ToString();
                }
                else
                {
                    TableName = "DeviceLogs_" + Convert.ToDateTime(OldLogDateTime).Month.ToString() + "_" + Convert.ToDateTime(OldLogDateTime).Year.ToString();
                }
                // The old time is formatted directly as yyyy-MM-dd HH:mm:ss instead of going
                // through SqlDateTime. Every row for this user at that time is deleted.
                Query = "Delete from " + TableName + " where UserId='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and LogDate=#" + Convert.ToDateTime(OldLogDateTime).ToString("yyyy-MM-dd HH:mm:ss") + "#";
                eTime_ExecuteNonQuery(Query, "");

                // Insert Current Record..
                TableName = (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server" ? "dbo." : "") + "DeviceLogs_" + Convert.ToDateTime(NewLogDateTime).Month.ToString() + "_" + Convert.ToDateTime(NewLogDateTime).Year.ToString();
                // TableName now names the new-month table, so a missing-table failure on this
                // insert makes the catch block create that table. If the delete failed instead,
                // TableName still names the old-month table.
                Query = generateInsertCommand(TableName, objHashtable);
                eTime_ExecuteNonQuery(Query, "");

                //Push Logs - Nothing.
                objLoggingManagement.InserLog("UpdateDeviceLogs NewLogDateTime-" + NewLogDateTime + " and OldLogDateTime-" + OldLogDateTime, "0", EmployeeCodeInDevice);
            }
            catch (Exception ex)
            {
                // Only a missing-table error for the active engine is handled; anything else is
                // rethrown at the end.
                if (ex.Message.Contains("Invalid object name 'dbo.DeviceLogs_") && eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // Same SQL Server layout as in AddESSDeviceLogs, except that this table has no
                    // LogRecordLocation, ManagerRemarks or AttMarkAndroidIMEINo columns.
                    Query = "CREATE TABLE " + TableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,	DownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,Lattitude varchar(50),Longitude varchar(50),NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500),ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,IsSuccessAPI int,APIResponseText varchar(250) CONSTRAINT [PK_" + TableName.Replace("dbo.", "") + "] PRIMARY KEY CLUSTERED (	[DeviceLogId] ASC))";
                    eTime_ExecuteNonQuery(Query, "");

                    Query = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                    eTime_ExecuteNonQuery(Query, "");
                    // As in AddESSDeviceLogs, the unique index ignores duplicate keys instead of
                    // failing the insert.
                    Query = "CREATE UNIQUE NONCLUSTERED INDEX IX_UserIdLogDate_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = ON, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)";
                    eTime_ExecuteNonQuery(Query, "");

                    Query = generateInsertCommand(TableName, objHashtable);
                    eTime_ExecuteNonQuery(Query, "");
                }
                else if (ex.Message.Contains("cannot find the input table or query 'DeviceLogs_") && DatabaseGlobal.DatabaseType == "MS Access")
                {
                    // Of the methods here, only this one handles MS Access. AUTOINCREMENT numbers
                    // DeviceLogId, and the matched error text has no dbo. prefix because Access
                    // names carry none.
                    Query = "CREATE TABLE " + TableName + " (DeviceLogId AUTOINCREMENT Not Null,AttenndanceMarkingType Text(50), DownloadDate Datetime, DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255),AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50),IsApproved Number,Lattitude Text(50),Longitude Text(50),NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(200),ApprovedBy Text(50),LogsApproveDeclineDateTime DateTime,Constraint " + TableName + "_PK Primary Key (DeviceLogId))";
                    eTime_ExecuteNonQuery(Query, "");

                    // The Access index name UIX_UserIdLogDate is fixed rather than built from the
                    // table name.
                    Query = "CREATE UNIQUE INDEX UIX_UserIdLogDate ON " + TableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC)";
                    eTime_ExecuteNonQuery(Query, "");

                    Query = generateInsertCommand(TableName, objHashtable);
                    eTime_ExecuteNonQuery(Query, "");
                }
                else if (ex.Message.ToLower().Contains("does not exist") && DatabaseGlobal.DatabaseType == "Oracle")
                {
                    //Device Logs...
                    if (objOleDbConnection.State == System.Data.ConnectionState.Broken || objOleDbConnection.State == System.Data.ConnectionState.Closed)
                    {
                        // As in AddESSDeviceLogs, the shared OleDb connection is opened if needed
                        // before the DDL runs on it.
                        objOleDbConnection.Open();
                    }

                    TableName = TableName.ToUpper();
                    new OleDbCommand("CREATE TABLE " + TableName + "(DEVICELOGID 	 NUMBER(10,0) NOT NULL ENABLE,ATTENNDANCEMARKINGTYPE VARCHAR2(50) NULL,	DOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NOT NULL ENABLE,ATTDIRECTION VARCHAR2(10) NOT NULL ENABLE,ALTERNATEATTDIRECTION VARCHAR2(20) NOT NULL ENABLE,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,ISAPPROVED NUMBER(10,0)  NULL,LATTITUDE VARCHAR2(50),LONGITUDE VARCHAR2(50),NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500),APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE,CONSTRAINT " + TableName + "_PK PRIMARY KEY(DEVICELOGID))", objOleDbConnection).ExecuteNonQuery();
                    // Same max-plus-one trigger as in AddESSDeviceLogs, filling DEVICELOGID only
                    // when the insert leaves it null.
                    new OleDbCommand("CREATE OR REPLACE TRIGGER  TGR_" + TableName + "  BEFORE insert on " + TableName + " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " + TableName + ") INTO :new.DEVICELOGID FROM   dual; end;", objOleDbConnection).ExecuteNonQuery();
                    new OleDbCommand("ALTER TRIGGER TGR_" + TableName + " ENABLE", objOleDbConnection).ExecuteNonQuery();
                    new OleDbCommand("create index UIDX_" + TableName + " ON " + TableName + "(USERID,LOGDATE,ISAPPROVED)", objOleDbConnection).ExecuteNonQuery();

                    Query = generateInsertCommand(TableName, objHashtable);
                    eTime_ExecuteNonQuery(Query, "");
                }
                else
                {
                    // A bare throw rethrows the original exception with its stack trace. The
                    // success text below is returned only when the try block or one of the
                    // recovery branches completes.
                    throw;
                }
            }
            return "Device Logs Updated Successfully.";
        }

        /// <summary>
        /// Update Cloud Device Logs
        /// </summary>
        /// <param name="PunchAttDirection">PunchAttDirection</param>
        /// <param name="EmployeeCodeInDevice">UserId</param>
        /// <param name="LogDateTime">LogDate</param>
        /// <param name="BiometricLogId">BiometricLogId</param>
        /// <param name="IsApproved">IsApproved</param>
        /// <param name="WorkCode">WorkType</param>
        /// <returns></returns>
        public string UpdateCloudDeviceLogs(string PunchAttDirection, string EmployeeCodeInDevice, string LogDateTime, string BiometricLogId, int IsApproved, string WorkCode)
        {
            string TableName = "";
            try
            {
                //Update The Attendance Entry Table - IsAttendanceProcessed
                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                // Runs before the table update, so the attendance flag is set even if the update
                // later fails.
                objAttendanceLogDAL.UpdateAttendanceEntryForMasterChangesByEmployeeCodeInDevice(EmployeeCodeInDevice);

                if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // The monthly table comes from the new LogDateTime, so the row is found only
                    // if its DeviceLogId exists in that month's table.
                    TableName = "dbo.DeviceLogs_" + Convert.ToDateTime(LogDateTime).Month.ToString() + "_" + Convert.ToDateTime(LogDateTime).Year.ToString();
                }
                else
                {
                    TableName = "DeviceLogs_" + Convert.ToDateTime(LogDateTime).Month.ToString() + "_" + Convert.ToDateTime(LogDateTime).Year.ToString();
                }
                // Direction and AttDirection both receive PunchAttDirection. LogDate is written as
                // a quoted escaped string rather than through SqlDateTime, and IsApproved is
                // quoted too.
                string Query = "Update " + TableName + " set AttDirection='" + EscapeSqlValue(PunchAttDirection) + "',Direction='" + EscapeSqlValue(PunchAttDirection) + "',LogDate='" + EscapeSqlValue(LogDateTime) + "',UserId='" + EscapeSqlValue(EmployeeCodeInDevice) + "'" +
                        ",WorkCode='" + EscapeSqlValue(WorkCode) + "',IsApproved='"+IsApproved.ToString()+"' where DeviceLogId=" + SqlNumber(BiometricLogId);
                eTime_ExecuteNonQuery(Query, "");

                //Push Logs - Nothing.
                objLoggingManagement.InserLog("UpdateCloudDeviceLogs for PunchAttDirection-" + PunchAttDirection + " and LogDate-" + LogDateTime + " and IsApproved-" + IsApproved.ToString(), "0", EmployeeCodeInDevice);
            }
            catch (Exception) { }
            // Every exception in the try block is caught and discarded, so this same text comes
            // back whether or not the update ran.
            return "Device Logs Updated Successfully.";
        }

        /// <summary>
        /// Update DeviceLog SMS Flag.
        /// </summary>
        /// <param name="EmployeeCodeInDevice"></param>
        /// <param name="LogDateTime"></param>
        /// <param name="SMSFlag"></param>
        public void UpdateDeviceLogSMSFlag(string EmployeeCodeInDevice, String LogDateTime, string SMSFlag, string CloudAccountName = "")
        {
            // The date is normalised once up front; an unparseable LogDateTime throws
            // FormatException here, before any query runs.
            LogDateTime = Convert.ToDateTime(LogDateTime).ToString("yyyy-MM-dd HH:mm:ss");
            String Query = "Update DeviceLogs set SMSFlag=" + SqlNumber(SMSFlag) + " where UserId='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and LogDate=#" + LogDateTime + "#";
            // CloudAccountName, empty by default, is passed to the executor for both updates. This
            // base DeviceLogs update runs outside any try, so its errors reach the caller.
            eTime_ExecuteNonQuery(Query, CloudAccountName);

            //Update Monthly Device Log Table also for Reports..
            try
            {
                // The monthly table uses the same unpadded month_year naming. Failures here, such
                // as a missing monthly table, are ignored, so the base update stands on its own.
                String TableFixing = "DeviceLogs_" + Convert.ToDateTime(LogDateTime).Month.ToString() + "_" + Convert.ToDateTime(LogDateTime).Year.ToString();
                Query = "Update " + TableFixing + " set SMSFlag=" + SqlNumber(SMSFlag) + " where UserId='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and LogDate=#" + Convert.ToDateTime(LogDateTime).ToString("yyyy-MM-dd HH:mm:ss") + "#";
                eTime_ExecuteNonQuery(Query, CloudAccountName);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Update Attendance Log SMS Status
        /// </summary>
        /// <param name="AttendanceLogId"></param>
        /// <param name="SMSFlag"></param>
        public void UpdateAttendanceLogSMSFlag(string AttendanceLogId, string SMSFlag, string LogDate)
        {
            String Query;
            String TableName = "AttendanceLogs";
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // When the IsSingleAttTable master setting is true, every attendance log lives in
            // AttendanceLogs. Otherwise LogDate picks a monthly table, and it is parsed only in
            // that case.
            if (objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", ""))
            {
                //No Need to Do...As it is Single Table
            }
            else
            {
                // The M_yyyy format does not pad the month, so month 7 yields AttendanceLogs_7_
                // plus the four-digit year, matching the DeviceLogs_ naming above.
                TableName = "AttendanceLogs_" + Convert.ToDateTime(LogDate).ToString("M_yyyy");
            }
            // Only the row with this AttendanceLogId is changed.
            Query = "Update " + TableName + " set SMSFlag=" + SqlNumber(SMSFlag) + " where AttendanceLogId=" + SqlNumber(AttendanceLogId);
            eTime_ExecuteNonQuery(Query, "");
        }

        /// <summary>
        /// Insert Employee No Punch SMS Details..
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <param name="LogDate"></param>
        /// <param name="SMSFlag"></param>
        public void InsertEmployeeNoPunchSMSDetails(string EmployeeId, string LogDate, string SMSFlag, string CloudAccountName = "")
        {
            // Delete followed by insert makes this a replace, so repeated calls for the same
            // EmployeeId and LogDate leave a single row instead of adding more.
            String Query = "Delete From EmployeeNoPunchSMSDetails where EmployeeId=" + SqlNumber(EmployeeId) + " and LogDate =#" + SqlDateTime(LogDate) + "#";
            eTime_ExecuteNonQuery(Query, CloudAccountName);
            // The delete matches LogDate through SqlDateTime, while the insert writes it as a
            // quoted escaped string.
            Query = "insert into EmployeeNoPunchSMSDetails(EmployeeId,LogDate,SMSFlag) values(" + SqlNumber(EmployeeId) + ",'" + EscapeSqlValue(LogDate) + "'," + SqlNumber(SMSFlag) + ")";
            eTime_ExecuteNonQuery(Query, CloudAccountName);
        }
    }
}

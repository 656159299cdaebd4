/*
 * Repairs the attendance database when a query fails on a missing device-log table or column, and
 * builds the list of changed fields used to rewrite a stored attendance row.
 * CheckExistenceofDeviceLogsTable reads the text of the caught exception and the DatabaseType
 * setting, then creates the table, its index, or the missing column in the syntax of SQL Server,
 * MS Access or Oracle. IsRowEqual passes a stored DataRow and a freshly computed ProcessAttLogs
 * object to CheckRowCompare2, which emits "Column=value" pairs only for values that differ.
 * IsRowEqual then trims the trailing comma. The Dispose pair releases the class's cached master,
 * employee and punch data objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Web;
using eTimeMate;
using log4net.Appender;

// ReSharper disable once CheckNamespace
namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal, IDisposable
    {
        #region Attendance Fetch

        /// <summary>
        /// Chooses a repair from the exception message and DatabaseType. SQL Server "Invalid object
        /// name" errors create the whole table. An Access "cannot find the input table" error or an
        /// Oracle "does not exist" error does the same in that engine's syntax. A message quoting
        /// ATTENNDANCEMARKINGTYPE or TEMPERATURE adds just that column. TableName is the object the
        /// failed query used, and every DDL statement below is built from it.
        /// </summary>
        private void CheckExistenceofDeviceLogsTable(Exception ex, string TableName)
        {
            // Everything runs inside one try whose catch is empty. If any statement throws, the
            // remaining statements of that branch are skipped, the method returns normally, and
            // the caller gets no result telling it what was created.
            try
            {

                // This branch handles the schema-qualified form of the error. The primary-key
                // constraint name drops any "dbo." from TableName: for TableName "DeviceLogs_A"
                // the table becomes dbo.DeviceLogs_A with constraint PK_DeviceLogs_A. This
                // definition stops at AttMarkAndroidIMEINo.
                if (ex.Message.Contains(@"Invalid object name 'dbo.DeviceLogs_") && DatabaseType == "SQL Server")
                {
                    var sql =
                        "CREATE TABLE dbo." + TableName +
                        "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,	DownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL, CONSTRAINT [PK_" +
                        TableName.Replace("dbo.", "")
                        + "] PRIMARY KEY CLUSTERED (	[DeviceLogId] ASC))";
                    eTime_ExecuteNonQuery(sql, string.Empty);
                    // The first index attempt covers UserId, LogDate, IsApproved and DeviceId, and
                    // INCLUDEs Temperature. The table created just above defines no Temperature
                    // column. If that statement throws, the catch still builds an index on the
                    // same key columns.
                    try
                    {
                        sql =
                             "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                        eTime_ExecuteNonQuery(sql, string.Empty);
                    }
                    catch (Exception)
                    {
                        // This is the fallback: the same index name and key columns with no
                        // INCLUDE list. The lookup columns are therefore indexed even when
                        // Temperature cannot be included.
                        sql =
                             "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC)";
                        eTime_ExecuteNonQuery(sql, string.Empty);
                    }
                    




                }
                
                else if (ex.Message.Contains(@"Invalid object name 'DeviceLogs_") && DatabaseType == "SQL Server")
                {

                    // This handles the error reported without the dbo prefix. The table gets the
                    // same column list as the first branch, but no primary-key constraint.
                    var sql =
                            "CREATE TABLE dbo." + TableName +
                            "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,	DownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL)";
                    eTime_ExecuteNonQuery(sql, string.Empty);
                    // This definition ends at AttMarkAndroidIMEINo, and the full one below then finds the table already made, so
                    // the columns that the punch views read (Temperature, TemperatureState, ...) are added as the punch page adds them.
                    new DeviceDAL().CreateDeviceLogsMissingColumns(TableName);
                    // This is the same INCLUDE-then-plain index sequence as the first branch. It
                    // runs after CreateDeviceLogsMissingColumns, so Temperature may already exist
                    // when the INCLUDE form is tried.
                    try
                    {
                        sql =
                            "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                        eTime_ExecuteNonQuery(sql, string.Empty);
                    }
                    catch (Exception)
                    {
                        sql =
                            "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC)";
                        eTime_ExecuteNonQuery(sql, string.Empty);
                    }
                }
                // This is a plain if, not an else-if, so it starts a new chain. A message that
                // matched the branch above matches this test as well, and this CREATE runs right
                // after it. The Access, Oracle and column branches below hang off this if. So they
                // are tested even after the first branch has run.
                if (ex.Message.Contains(@"Invalid object name 'DeviceLogs_") && DatabaseType == "SQL Server")
                {

                    // Unlike the branches above, the name is used without a "dbo." prefix. The
                    // column list goes on past AttMarkAndroidIMEINo to Temperature,
                    // TemperatureState, GeoFenceLocationId, IsSuccessAPI and APIResponseText.
                    var sql =
                            "CREATE TABLE " + TableName +
                            "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,	DownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL,Temperature float,TemperatureState int,GeoFenceLocationId int,IsSuccessAPI int,APIResponseText varchar(250))";
                    eTime_ExecuteNonQuery(sql, string.Empty);
                    // The index here has the same name and key columns as above. Both the try and
                    // the catch send the INCLUDE form.
                    try
                    {
                        sql =
                            "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                        eTime_ExecuteNonQuery(sql, string.Empty);
                    }
                    catch (Exception)
                    {
                        sql =
                            "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + TableName.Replace("dbo.", "") + " ON " + TableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                        eTime_ExecuteNonQuery(sql, string.Empty);
                    }



                }
                else if (ex.Message.Contains(@"cannot find the input table or query 'DeviceLogs_") && DatabaseType == "MS Access")
                {
                    // Only the exact substring ".dbo" is removed. A name written "dbo.X" keeps its
                    // prefix here.
                    TableName = TableName.Replace(".dbo", "");

                    // Access has no IDENTITY, so DeviceLogId is an AUTOINCREMENT column made the
                    // primary key through a constraint named after the table. For example,
                    // DeviceLogs_A gets DeviceLogs_A_PK. The column list also carries location,
                    // approval and temperature fields not in the SQL Server definitions.
                    var sql =
                        "CREATE TABLE " + TableName +
                        " (DeviceLogId AUTOINCREMENT Not Null,AttenndanceMarkingType Text(50), DownloadDate Datetime, DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255),AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50),IsApproved Number,LogRecordLocation Text(200) NULL,ManagerRemarks Text(200) NULL,AttMarkAndroidIMEINo Text(50) NULL,Lattitude Text(50),Longitude Text(50),NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(200),IsFTPUpload int,ApprovedBy Text(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,Constraint " +
                        TableName + "_PK Primary Key (DeviceLogId))";
                    eTime_ExecuteNonQuery(sql, string.Empty);

                    // The index name UIX_UserIdLogDate is fixed and does not include the table
                    // name. The key order here is UserId, DeviceId, LogDate, IsApproved.
                    sql =
                          "CREATE INDEX UIX_UserIdLogDate ON " + TableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC) INCLUDE ([AttenndanceMarkingType],[AttDirection],[Temperature])";
                    eTime_ExecuteNonQuery(sql, string.Empty);


                }                

                else if (ex.Message.ToLower().Contains("does not exist") && DatabaseType == "Oracle")
                {
                    // The Oracle statements below go straight through OleDbCommand on
                    // objOleDbConnection rather than through eTime_ExecuteNonQuery. That is why
                    // the connection is reopened first when it is Closed or Broken.
                    TableName = TableName.Replace(".dbo", "");

                    if (objOleDbConnection.State == ConnectionState.Broken ||
                        objOleDbConnection.State == ConnectionState.Closed)
                        objOleDbConnection.Open();
                    // Upper-casing makes the table name match the uppercase column names used
                    // here. The constraint, trigger and index names are then built from the same
                    // uppercase text.
                    TableName = TableName.ToUpper();
                    // DEVICELOGID is a plain NOT NULL number with no identity or default. Rows
                    // inserted without an id depend on the trigger created next.
                    var DeviceLogsSS =
                        "CREATE TABLE " + TableName +
                        "(DEVICELOGID 	 NUMBER(10,0) NOT NULL ENABLE,ATTENNDANCEMARKINGTYPE VARCHAR2(50) Null,	DOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NULL,ATTDIRECTION VARCHAR2(10) NULL,ALTERNATEATTDIRECTION VARCHAR2(20) NULL,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,ISAPPROVED NUMBER(10,0)  NULL,LOGRECORDLOCATION VARCHAR2(200) NULL,MANAGERREMARKS VARCHAR2(200) NULL,ATTMARKANDROIDIMEINO VARCHAR2(50) NULL,CONSTRAINT " +
                        TableName + "_PK PRIMARY KEY(DEVICELOGID))";
                    (new OleDbCommand(DeviceLogsSS, objOleDbConnection)).ExecuteNonQuery();

                    // When an insert leaves DEVICELOGID null, the trigger sets it to the table's
                    // current maximum plus one, with NVL turning an empty table's null maximum
                    // into 0. An empty table gives id 1, and a table whose highest id is 41 gives
                    // 42. Rows that supply their own id are not touched.
                    DeviceLogsSS =
                     "CREATE OR REPLACE TRIGGER  TGR_" + TableName + "  BEFORE insert on " + TableName +
                     " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " +
                      TableName + ") INTO :new.DEVICELOGID FROM   dual; end;";
                    (new OleDbCommand(DeviceLogsSS, objOleDbConnection)).ExecuteNonQuery();
                    // After CREATE OR REPLACE, the trigger is explicitly enabled so that inserts
                    // fire it.
                    DeviceLogsSS =
                        "ALTER TRIGGER TGR_" + TableName + " ENABLE";
                    (new OleDbCommand(DeviceLogsSS, objOleDbConnection)).ExecuteNonQuery();
                    // The Oracle index covers only USERID and LOGDATE and is named UIDX_ followed
                    // by the uppercase table name.
                    DeviceLogsSS =
                        "create  index UIDX_" + TableName + " ON " + TableName + "(USERID,LOGDATE)";
                    (new OleDbCommand(DeviceLogsSS, objOleDbConnection)).ExecuteNonQuery();

                }

                else if (ex.Message.ToUpper().Contains("'ATTENNDANCEMARKINGTYPE'"))
                {
                    // The column name is matched in upper case with its quotes, so the test
                    // catches it however the engine cases the name in its message. Each engine
                    // then adds the column first to TableName and then to the base DeviceLogs
                    // table.
                    string SQl = "";
                    if (DatabaseType == "MS Access")
                    {

                        // The per-table ALTER and the base-table ALTER are separate calls through
                        // eTime_ExecuteNonQueryWithTryCatch, so the second is issued even if the
                        // first fails.
                        SQl = "ALTER TABLE " + TableName +
                              " Add AttenndanceMarkingType text(50)";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);

                        SQl = "ALTER TABLE DeviceLogs Add AttenndanceMarkingType text(50)";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                    }
                    else if (DatabaseType == "SQL Server")
                    {

                        SQl = "ALTER TABLE " + TableName +
                              " Add AttenndanceMarkingType  varchar(50)";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                        SQl = "ALTER TABLE DeviceLogs Add AttenndanceMarkingType varchar(50)";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);

                    }
                    else if (DatabaseType == "Oracle")
                    {
                        // Oracle needs the table name in upper case and the parenthesised ADD
                        // (...) form. The base table is named DEVICELOGS for the same reason.
                        SQl = "ALTER TABLE " + TableName.ToUpper() + " ADD (ATTENNDANCEMARKINGTYPE  VARCHAR2(50))";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                        SQl = "ALTER TABLE DEVICELOGS ADD (ATTENNDANCEMARKINGTYPE VARCHAR2(50))";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                    }
                }
                else if (ex.Message.ToUpper().Contains("'TEMPERATURE'"))
                {
                    // This works the same way as the AttenndanceMarkingType branch. It adds
                    // Temperature to TableName and then to DeviceLogs, with the column type chosen
                    // per engine.
                    string SQl = "";
                    if (DatabaseType == "MS Access")
                    {

                        // Access adds Temperature as int here, while SQL Server and Oracle add it
                        // as float.
                        SQl = "ALTER TABLE " + TableName +
                              " Add Temperature int";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);

                        SQl = "ALTER TABLE DeviceLogs Add Temperature int";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                    }
                    else if (DatabaseType == "SQL Server")
                    {

                        SQl = "ALTER TABLE " + TableName +
                              " Add Temperature  float";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                        SQl = "ALTER TABLE DeviceLogs Add Temperature float";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);

                    }
                    else if (DatabaseType == "Oracle")
                    {
                        SQl = "ALTER TABLE " + TableName.ToUpper() + " ADD (TEMPERATURE FLOAT)";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                        SQl = "ALTER TABLE DEVICELOGS ADD (TEMPERATURE FLOAT)";
                        eTime_ExecuteNonQueryWithTryCatch(SQl, string.Empty);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        #region IsRowEqual
        /// <summary>
        /// Returns the changed columns as one comma-separated "Column=value" list. An empty string
        /// means every compared field of the stored row matched the computed object. The list is
        /// CheckRowCompare2's output with its final comma removed.
        /// </summary>
        private string IsRowEqual(DataRow objNewDataRow, ClassObj.ProcessAttLogs objAttendanceLogs)
        {

            string Attributes = CheckRowCompare2(objNewDataRow, objAttendanceLogs);

            // CheckRowCompare2 ends every pair with a comma. LastIndexOf finds that final one, so
            // "Present=1,Absent=0," becomes "Present=1,Absent=0". An empty result is returned
            // unchanged.
            if (!string.IsNullOrWhiteSpace(Attributes) && Attributes.EndsWith(","))
                Attributes = Attributes.Remove(Attributes.LastIndexOf(","));
            return Attributes;

        }

        /// <summary>
        /// Compares each stored column of objNewDataRow with the matching computed property, in a
        /// fixed order, and appends an assignment for every mismatch. Some columns bring companion
        /// columns along, which are written only when the leading column differs. Text and time
        /// values are wrapped in single quotes, and numeric ones are not.
        /// </summary>
        private string CheckRowCompare2(DataRow objNewDataRow, ClassObj.ProcessAttLogs objAttendanceLogs)
        {
            // This accumulates every "Name=value," fragment. Each fragment, including the last,
            // ends in a comma.
            StringBuilder Attributes = new StringBuilder();

            #region ModelEqualCheck
            // Comparisons are made on ToString text. A value equal in meaning but printed
            // differently on each side counts as a change, and DBNull in the row prints as an
            // empty string. Reading a column name the row lacks throws from the DataRow indexer.
            if (objNewDataRow["IsPartialDay"].ToString() != objAttendanceLogs.IsPartialDay.ToString())
            {
                Attributes.Append("IsPartialDay=" + objAttendanceLogs.IsPartialDay + ",");
            }
            if (objNewDataRow["EarlyByAdjustment"].ToString() != objAttendanceLogs.EarlyByAdjustment.ToString())
            {
                Attributes.Append("EarlyByAdjustment=" + objAttendanceLogs.EarlyByAdjustment + ",");
            }
            if (objNewDataRow["LateByAdjustment"].ToString() != objAttendanceLogs.LateByAdjustment.ToString())
            {
                Attributes.Append("LateByAdjustment=" + objAttendanceLogs.LateByAdjustment + ",");
            }
            if (objNewDataRow["LateComEarlygoingAdjustment"].ToString() != objAttendanceLogs.LateComEarlygoingAdjustment.ToString())
            {
                Attributes.Append("LateComEarlygoingAdjustment=" + objAttendanceLogs.LateComEarlygoingAdjustment + ",");
            }
            // The row's Duration column is compared with WorkingHours. On a difference, the HH:MM
            // form DurationHHMM is written along with it, so the two stay in step.
            if (objNewDataRow["Duration"].ToString() != objAttendanceLogs.WorkingHours.ToString())
            {
                Attributes.Append("Duration=" + objAttendanceLogs.WorkingHours + ",DurationHHMM='" + objAttendanceLogs.DurationHHMM + "',");
            }
            if (objNewDataRow["TotalDuration"].ToString() != objAttendanceLogs.TotalDuration.ToString())
            {
                Attributes.Append("TotalDuration=" + objAttendanceLogs.TotalDuration + ",TotalDurationInHHMM='" + objAttendanceLogs.TotalDurationInHHMM + "',");
            }
            // InTime and OutTime are compared on the punch times alone. On a difference, the
            // matching InTimeDateTime or OutTimeDateTime is written too.
            if (objNewDataRow["InTime"].ToString() != objAttendanceLogs.PunchInTime.ToString())
            {
                Attributes.Append("InTime='" + objAttendanceLogs.PunchInTime + "',InTimeDateTime='" + objAttendanceLogs.InTimeDateTime + "',");
            }
            if (objNewDataRow["OutTime"].ToString() != objAttendanceLogs.PunchOutTime.ToString())
            {
                Attributes.Append("OutTime='" + objAttendanceLogs.PunchOutTime + "',OutTimeDateTime='" + objAttendanceLogs.OutTimeDateTime + "',");
            }
            if (objNewDataRow["BeginTime"].ToString() != objAttendanceLogs.BeginTime.ToString())
            {
                Attributes.Append("BeginTime='" + objAttendanceLogs.BeginTime + "',");
            }
            if (objNewDataRow["EndTime"].ToString() != objAttendanceLogs.EndTime.ToString())
            {
                Attributes.Append("EndTime='" + objAttendanceLogs.EndTime + "',");
            }
            if (objNewDataRow["IsonSpecialOff"].ToString() != objAttendanceLogs.IsonSpecialOff.ToString())
            {
                // Only the SpecialOffRemark text is passed through EscapeSqlValue in this block.
                Attributes.Append("IsonSpecialOff=" + objAttendanceLogs.IsonSpecialOff + ",SpecialOffRemark='" + EscapeSqlValue(objAttendanceLogs.SpecialOffRemark) + "',SpecialOffDuration=" + objAttendanceLogs.SpecialOffDuration + ",");
            }
            // Leave status is compared as booleans instead of text. A stored bit and a numeric or
            // bool IsOnLeave that mean the same thing therefore count as equal, for example stored
            // true against 1.
            if (Convert.ToBoolean(objNewDataRow["IsOnLeave"]) != Convert.ToBoolean(objAttendanceLogs.IsOnLeave))
            {
                Attributes.Append("IsOnLeave=" + objAttendanceLogs.IsOnLeave + ",");
            }
            if (objNewDataRow["LeaveTypeId"].ToString() != objAttendanceLogs.LeaveTypeId.ToString())
            {
                Attributes.Append("LeaveTypeId=" + objAttendanceLogs.LeaveTypeId + ",");
            }
            if (objNewDataRow["LeaveTypeId2"].ToString() != objAttendanceLogs.LeaveTypeId2.ToString())
            {
                Attributes.Append("LeaveTypeId2=" + objAttendanceLogs.LeaveTypeId2 + ",");
            }
            if (objNewDataRow["LeaveStatus"].ToString() != objAttendanceLogs.LeaveStatus.ToString())
            {
                Attributes.Append("LeaveStatus=" + objAttendanceLogs.LeaveStatus + ",");
            }
            if (objNewDataRow["LeaveStatus2"].ToString() != objAttendanceLogs.LeaveStatus2.ToString())
            {
                Attributes.Append("LeaveStatus2=" + objAttendanceLogs.LeaveStatus2 + ",");
            }
            if (objNewDataRow["CompOff"].ToString() != objAttendanceLogs.CompOff.ToString())
            {
                Attributes.Append("CompOff=" + objAttendanceLogs.CompOff + ",");
            }
            if (objNewDataRow["IsOnCompOff"].ToString() != objAttendanceLogs.IsOnCompOff.ToString())
            {
                Attributes.Append("IsOnCompOff=" + objAttendanceLogs.IsOnCompOff + ",");
            }


            if (objNewDataRow["IsOnRestrictedHoliday"].ToString() != objAttendanceLogs.IsOnRestrictedHoliday.ToString())
            {
                Attributes.Append("IsOnRestrictedHoliday=" + objAttendanceLogs.IsOnRestrictedHoliday + ",");
            }


            if (objNewDataRow["Present"].ToString() != objAttendanceLogs.Present.ToString())
            {
                Attributes.Append("Present=" + objAttendanceLogs.Present + ",");
            }
            // The row's EarlyBy column is compared with EarlyDepartureBy. A change also writes
            // DailyEarlyLOP and EarlyComingInHHMM. LateBy further down is handled the same way
            // with LateAppearBy, DailyLateLOP and LateGoingInHHMM.
            if (objNewDataRow["EarlyBy"].ToString() != objAttendanceLogs.EarlyDepartureBy.ToString())
            {
                Attributes.Append("EarlyBy=" + objAttendanceLogs.EarlyDepartureBy + ",DailyEarlyLOP=" + objAttendanceLogs.DailyEarlyLOP + ",EarlyComingInHHMM='" + objAttendanceLogs.EarlyComingInHHMM + "',");
            }
            // Overtime is rewritten as a group. A difference in either OverTime or OverTimeE
            // writes both, plus OverTime1, OverTime2, OverTime3 and OverTimeHHMM. A change only in
            // OverTime1 to OverTime3 writes nothing.
            if (objNewDataRow["OverTime"].ToString() != objAttendanceLogs.OverTime.ToString() ||
                objNewDataRow["OverTimeE"].ToString() != objAttendanceLogs.OverTimeE.ToString())
            {
                Attributes.Append("OverTime=" + objAttendanceLogs.OverTime + ",OverTimeE=" + objAttendanceLogs.OverTimeE + ",OverTime1=" + objAttendanceLogs.OverTime1 + ",OverTime2=" + objAttendanceLogs.OverTime2 + ",OverTime3=" + objAttendanceLogs.OverTime3 + ",OverTimeHHMM='" + objAttendanceLogs.OverTimeHHMM + "',");
            }
            if (objNewDataRow["Absent"].ToString() != objAttendanceLogs.Absent.ToString())
            {
                Attributes.Append("Absent=" + objAttendanceLogs.Absent + ",");
            }
            if (objNewDataRow["ShiftId"].ToString() != objAttendanceLogs.ShiftId.ToString())
            {
                Attributes.Append("ShiftId=" + objAttendanceLogs.ShiftId + ",");
            }
            if (objNewDataRow["Holiday"].ToString() != objAttendanceLogs.Holiday.ToString())
            {
                Attributes.Append("Holiday=" + objAttendanceLogs.Holiday + ",");
            }


            if (objNewDataRow["WeeklyOff"].ToString() != objAttendanceLogs.WeeklyOff.ToString())
            {
                Attributes.Append("WeeklyOff=" + objAttendanceLogs.WeeklyOff + ",");
            }




            if (objNewDataRow["MissedInPunch"].ToString() != objAttendanceLogs.MissedInPunch.ToString())
            {
                Attributes.Append("MissedInPunch=" + objAttendanceLogs.MissedInPunch + ",");
            }
            if (objNewDataRow["MissedOutPunch"].ToString() != objAttendanceLogs.MissedOutPunch.ToString())
            {
                Attributes.Append("MissedOutPunch=" + objAttendanceLogs.MissedOutPunch + ",");
            }
            if (objNewDataRow["DetailedStatus"].ToString() != objAttendanceLogs.DetailedStatus.ToString())
            {
                Attributes.Append("DetailedStatus='" + objAttendanceLogs.DetailedStatus + "',");
            }

            if (objNewDataRow["DetailedStatusCode"].ToString() != objAttendanceLogs.DetailedStatusCode.ToString())
            {
                Attributes.Append("DetailedStatusCode='" + objAttendanceLogs.DetailedStatusCode + "',");
            }

            if (objNewDataRow["StatusCode"].ToString() != objAttendanceLogs.StatusCode.ToString())
            {
                Attributes.Append("StatusCode='" + objAttendanceLogs.StatusCode + "',");
            }


            if (objNewDataRow["LateBy"].ToString() != objAttendanceLogs.LateAppearBy.ToString())
            {
                Attributes.Append("LateBy=" + objAttendanceLogs.LateAppearBy + ",DailyLateLOP=" + objAttendanceLogs.DailyLateLOP + ",LateGoingInHHMM='" + objAttendanceLogs.LateGoingInHHMM + "',");
            }
            if (objNewDataRow["ShiftDuration"].ToString() != objAttendanceLogs.ShiftDuration.ToString())
            {
                Attributes.Append("ShiftDuration=" + objAttendanceLogs.ShiftDuration + ",");
            }
            // ReportPunchRecords alone decides whether the punch group is rewritten. The group is
            // PunchRecords, the in and out device ids, PunchDirections, the escaped
            // PunchDevicesName and ReportPunchRecords itself.
            if (objNewDataRow["ReportPunchRecords"].ToString() != objAttendanceLogs.ReportPunchRecords.ToString())
            {
                Attributes.Append("PunchRecords='" + objAttendanceLogs.PunchRecords + "',InDeviceId=" + objAttendanceLogs.PunchInDeviceId + ",OutDeviceId=" + objAttendanceLogs.PunchOutDeviceId + ",PunchDirections='" + objAttendanceLogs.PunchDirections + "',PunchDevicesName='" + EscapeSqlValue(objAttendanceLogs.PunchDevicesName) + "',ReportPunchRecords='" + objAttendanceLogs.ReportPunchRecords + "',");
            }
            if (objNewDataRow["Status"].ToString() != objAttendanceLogs.Status.ToString())
            {
                Attributes.Append("Status='" + objAttendanceLogs.Status + "',");
            }


            // A change in DeductedBreakDuration also writes BreakHourDuration.
            // DeductedBreakDuration is sent quoted, and BreakHourDuration is not.
            if (objNewDataRow["DeductedBreakDuration"].ToString() != objAttendanceLogs.DeductedBreakDuration.ToString())
            {
                Attributes.Append("DeductedBreakDuration='" + objAttendanceLogs.DeductedBreakDuration + "',BreakHourDuration=" + objAttendanceLogs.BreakHourDuration + ",");
            }

            #endregion
            #region ComplianceEqualCheck

            // The ComplinFree columns are read only when App_IsCompianceFreeLoginAvailable is
            // true. With the flag off, the row does not need those columns, and no compliance-free
            // values appear in the result.
            if (App_IsCompianceFreeLoginAvailable)
            {
                if (objNewDataRow["ComplinFreeInTime"].ToString() != objAttendanceLogs.ComplinFreeInTime.ToString())
                {
                    Attributes.Append("ComplinFreeInTime='" + objAttendanceLogs.ComplinFreeInTime + "',");
                }
                if (objNewDataRow["ComplinFreeTotalDurationInHHMM"].ToString() != objAttendanceLogs.ComplinFreeTotalDurationInHHMM.ToString())
                {
                    Attributes.Append("ComplinFreeTotalDurationInHHMM='" + objAttendanceLogs.ComplinFreeTotalDurationInHHMM + "',");
                }
                if (objNewDataRow["ComplinFreeOutTime"].ToString() != objAttendanceLogs.ComplinFreeOutTime.ToString())
                {
                    Attributes.Append("ComplinFreeOutTime='" + objAttendanceLogs.ComplinFreeOutTime + "',");
                }
                if (objNewDataRow["ComplinFreeDuration"].ToString() != objAttendanceLogs.ComplinFreeDuration.ToString())
                {
                    Attributes.Append("ComplinFreeDuration='" + objAttendanceLogs.ComplinFreeDuration + "',");
                }
                if (objNewDataRow["ComplinFreeLateBy"].ToString() != objAttendanceLogs.ComplinFreeLateBy.ToString())
                {
                    Attributes.Append("ComplinFreeLateBy='" + objAttendanceLogs.ComplinFreeLateBy + "',");
                }
                if (objNewDataRow["ComplinFreeEarlyBy"].ToString() != objAttendanceLogs.ComplinFreeEarlyBy.ToString())
                {
                    Attributes.Append("ComplinFreeEarlyBy='" + objAttendanceLogs.ComplinFreeEarlyBy + "',");
                }
                if (objNewDataRow["ComplinFreePunchDirections"].ToString() != objAttendanceLogs.ComplinFreePunchDirections.ToString())
                {
                    Attributes.Append("ComplinFreePunchDirections='" + objAttendanceLogs.ComplinFreePunchDirections + "',");
                }
                if (objNewDataRow["ComplinFreePunchRecords"].ToString() != objAttendanceLogs.ComplinFreePunchRecords.ToString())
                {
                    Attributes.Append("ComplinFreePunchRecords='" + objAttendanceLogs.ComplinFreePunchRecords + "',");
                }
                if (objNewDataRow["ComplinFreeDetailedStatus"].ToString() != objAttendanceLogs.ComplinFreeDetailedStatus.ToString())
                {
                    Attributes.Append("ComplinFreeDetailedStatus='" + objAttendanceLogs.ComplinFreeDetailedStatus + "',");
                }
                if (objNewDataRow["ComplinFreeStatus"].ToString() != objAttendanceLogs.ComplinFreeStatus.ToString())
                {
                    Attributes.Append("ComplinFreeStatus='" + objAttendanceLogs.ComplinFreeStatus + "',");
                }
                if (objNewDataRow["ComplinFreeDetailedStatusCode"].ToString() != objAttendanceLogs.ComplinFreeDetailedStatusCode.ToString())
                {
                    Attributes.Append("ComplinFreeDetailedStatusCode='" + objAttendanceLogs.ComplinFreeDetailedStatusCode + "',");
                }
                if (objNewDataRow["ComplinFreeStatusCode"].ToString() != objAttendanceLogs.ComplinFreeStatusCode.ToString())
                {
                    Attributes.Append("ComplinFreeStatusCode='" + objAttendanceLogs.ComplinFreeStatusCode + "',");
                }
                if (objNewDataRow["ComplinFreeOverTime"].ToString() != objAttendanceLogs.ComplinFreeOverTime.ToString())
                {
                    Attributes.Append("ComplinFreeOverTime='" + objAttendanceLogs.ComplinFreeOverTime + "',");
                }
                if (objNewDataRow["ComplinFreeOverTime2"].ToString() != objAttendanceLogs.ComplinFreeOverTime2.ToString())
                {
                    Attributes.Append("ComplinFreeOverTime2='" + objAttendanceLogs.ComplinFreeOverTime2 + "',");
                }
                if (objNewDataRow["ComplinFreeOverTime1"].ToString() != objAttendanceLogs.ComplinFreeOverTime1.ToString())
                {
                    Attributes.Append("ComplinFreeOverTime1='" + objAttendanceLogs.ComplinFreeOverTime1 + "',");
                }
                if (objNewDataRow["ComplinFreeDurationHHMM"].ToString() != objAttendanceLogs.ComplinFreeDurationHHMM.ToString())
                {
                    Attributes.Append("ComplinFreeDurationHHMM='" + objAttendanceLogs.ComplinFreeDurationHHMM + "',");
                }
                if (objNewDataRow["ComplinFreeOverTimeHHMM"].ToString() != objAttendanceLogs.ComplinFreeOverTimeHHMM.ToString())
                {
                    Attributes.Append("ComplinFreeOverTimeHHMM='" + objAttendanceLogs.ComplinFreeOverTimeHHMM + "',");
                }
                if (objNewDataRow["ComplinFreeOverTime3"].ToString() != objAttendanceLogs.ComplinFreeOverTime3.ToString())
                {
                    Attributes.Append("ComplinFreeOverTime3='" + objAttendanceLogs.ComplinFreeOverTime3 + "',");
                }
                if (objNewDataRow["ComplinLateGoingInHHMM"].ToString() != objAttendanceLogs.ComplinLateGoingInHHMM.ToString())
                {
                    Attributes.Append("ComplinLateGoingInHHMM='" + objAttendanceLogs.ComplinLateGoingInHHMM + "',");
                }

                if (objNewDataRow["ComplinEarlyComingInHHMM"].ToString() != objAttendanceLogs.ComplinEarlyComingInHHMM.ToString())
                {
                    Attributes.Append("ComplinEarlyComingInHHMM='" + objAttendanceLogs.ComplinEarlyComingInHHMM + "',");
                }
                if (objNewDataRow["ComplinReportPunchRecords"].ToString() != objAttendanceLogs.ComplinReportPunchRecords.ToString())
                {
                    Attributes.Append("ComplinReportPunchRecords='" + objAttendanceLogs.ComplinReportPunchRecords + "',");
                }
            }


            #endregion
            // The text is returned with its trailing comma still in place. An empty StringBuilder
            // gives an empty string.
            return Attributes.ToString();
        }




        #endregion


        #endregion


        #region IDisposable Members

        /// <summary>
        /// Follows the standard dispose pattern. The cached data fields are released one after
        /// another with no null checks. So each must have been assigned by the time Dispose runs,
        /// or the first null one throws and the later ones stay undisposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing false, nothing is released. Only managed objects are held here, and
            // those are not touched from the finalizer path.
            if (disposing)
            {
                // Free managed resources           
                Master_CompanyDetails.Dispose();
                Master_CompanyDepartmentDetails.Dispose();
                Master_CategoryDetails.Dispose();
                Master_DepartmentShiftDetails.Dispose();
                Master_ShiftRosterDetails.Dispose();
                Master_DeviceDetails.Dispose();

                Master_HolidayDetails.Dispose();
                Master_LeaveTypeDetails.Dispose();
                Master_MasterSettingsDetails.Dispose();
                Master_ShiftDetails.Dispose();
                Master_FlexibleShiftDetails.Dispose();
                Master_ShiftGroupDetails.Dispose();
                Master_ShiftRotationMasterShiftDetails.Dispose();
                Master_DailyLOPSettings.Dispose();
                objCustomizeStatusCodeDataTable.Dispose();


                Employee_DailyLOPSettings.Dispose();
                Employee_EmployeeSpecialDetails.Dispose();
                Employee_EmployeeOverrideAttendance.Dispose();
                Employee_DeviceLogsDetails.Dispose();
                Employee_ActualHoursDeviceLogsDetails.Dispose();
                Employee_DepartmentShiftDetails.Dispose();
                Local_DeviceLogsDetails.Dispose();
                Employee_EmployeeShift.Dispose();
                Employee_EmployeeLeaveDetails.Dispose();

                Employee_AttendanceLogsDetails.Dispose();
                Employee_AttendanceLogsDetailsForContinuousLate.Dispose();

                Employee_HolidayDetails.Dispose();
                Employee_EmployeeCompOffRequest.Dispose();
                Employee_EmployeeCompOffAutoGrant.Dispose();

                objAttCalculationPunchDataView.Dispose();

                objAttCalculationPunchForFlexishift.Dispose();
            }

        }

        /// <summary>
        /// This is the public entry point. It releases the managed fields through the virtual
        /// overload, so a subclass that overrides Dispose(bool) is included.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already been done, so the runtime is told not to run a finalizer for
            // this instance.
            GC.SuppressFinalize(this);
        }



        #endregion



    }


}

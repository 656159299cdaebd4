/*
 * Stores biometric punch records in tables split by month and year, and looks up a device's
 * settings by its serial number. AddDeviceLogs can first create a placeholder employee for a
 * device user it doesn't know. It then names the monthly table from the punch's LogDate, skips the
 * punch if that table already has a row with the same UserId and LogDate, and otherwise inserts it
 * and moves the device's LastLogDownloadDate. If that path throws, the exception text is matched
 * per DatabaseType (SQL Server, MS Access, Oracle). The handler then creates the monthly table and
 * stores the punch, or adds a column and calls AddDeviceLogs again. AddDeviceLogsManualEantry
 * follows the same path without creating employees, and it returns a message string when
 * attendance is locked for the punch's date.
 */
using System;
using System.Data;
using eTimeMate;
using System.Collections;
using ralroNor.ClassObj;
using System.Data.OleDb;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : DatabaseGlobal
    {
        /// <summary>
        /// objHashtable must hold LogDate, DownloadDate, UserId and DeviceId, because ToString on a
        /// missing key throws. The table is changed in place, so the caller and any retry see the
        /// normalised LogDate and DownloadDate. IsCreateEmployee false skips creating an employee.
        /// AccountName is passed only to the employee queries; every log-table query uses ""
        /// instead.
        /// </summary>
        public void AddDeviceLogs(Hashtable objHashtable, bool IsCreateEmployee = true, string AccountName = "")
        {
            try
            {
                // Every dot becomes a colon, in the date part as well, so "09.05.00" becomes
                // "09:05:00". A second pass changes nothing, so the recursive retries below can
                // repeat this step without harm.
                objHashtable["LogDate"] = objHashtable["LogDate"].ToString().Replace(".", ":");
                objHashtable["DownloadDate"] = objHashtable["DownloadDate"].ToString().Replace(".", ":");
                string strSQL = string.Empty;
                string strLogsTableName = "";
                // Counts active employees (RecordStatus=1) whose device code equals the punch's
                // UserId.
                string strEmp = "Select count(*) from Employees where EmployeeCodeInDevice='"+EscapeSqlValue(objHashtable["UserId"])+"' and RecordStatus=1";
                // The single & does not short-circuit, so the count query runs even when
                // IsCreateEmployee is false. Convert.ToInt16 throws OverflowException if the count
                // is above 32767.
                if(Convert.ToInt16(eTime_ExecuteScalar(strEmp, AccountName)) == 0 & IsCreateEmployee == true)
                {
                    string strStringCode=string.Empty;
                    string strNumericCode = "0";
                    // Splits UserId into its text and numeric parts through the ref arguments.
                    // They start as "" and "0" before the call.
                    CommonFunction.BreakStringIntoStringandNumber(objHashtable["UserId"].ToString(),ref strStringCode,ref strNumericCode);
                    // These ids fill the Location, Grade, Team, Designation and EmploymentType
                    // columns of the new employee row.
                    int intLocation = GetNoneLocationId();

                    int intGrade = GetNoneGradeId();
                    int intTeam = GetNoneTeamId();
                    int intDesignation = GetNoneDesignationId();
                    int intEmplType = GetNoneEmploymentTypeId();

                    // Inserts a placeholder employee. UserId serves as device code, name and
                    // employee code. Department, company and category are 1; DOC, DOJ and DOB are
                    // #1900-01-01#, DOR is #3000-01-01#, and RecordStatus is '1'. That status lets
                    // the count query above find this employee on later punches, so one user is
                    // created only once.
                    string strInsertEmp = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,Location) Values('',"+ (1).ToString() + ","+(1).ToString()+ "," + (1).ToString() + ",'Working','',#1900-01-01#,'','" + intGrade.ToString() + "','" +EscapeSqlValue(objHashtable["UserId"]) + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + EscapeSqlValue(objHashtable["UserId"]) + "','','" + intDesignation.ToString() + "',#1900-01-01#,'" + intTeam.ToString() + "','" + EscapeSqlValue(objHashtable["UserId"])+ "','" + intEmplType.ToString() + "','',0,0,-1,'','','Single Shift in a Day','1','"+EscapeSqlValue(strStringCode)+"','"+EscapeSqlValue(strNumericCode)+"',"+intLocation.ToString()+")";

                    eTime_ExecuteNonQuery(strInsertEmp,AccountName);
                    // The row is read back by EmployeeCode, not EmployeeCodeInDevice, to obtain
                    // the generated EmployeeId. Rows[0] throws if nothing matches, and only the
                    // first row is used if several match.
                    strEmp = "Select CategoryId,EmployeeId,Gender,DOJ,DOC from Employees where EmployeeCode='" + EscapeSqlValue(objHashtable["UserId"]) + "'";
                    writelogs("strEmployee-" + strEmp);
                    DataTable dtEmp = eTime_ReturnDataTable(strEmp,AccountName);
                    DataRow drEmp = dtEmp.Rows[0];
                    try
                    {
                        // Any failure from the leave summary is caught and ignored, so creating
                        // the employee and storing the punch go on regardless.
                        AddEmployeeLeaveSummary(drEmp["CategoryId"].ToString(), drEmp["EmployeeId"].ToString(), drEmp["Gender"].ToString(), drEmp["DOJ"].ToString(), drEmp["DOC"].ToString());
                    }
                    catch (Exception)
                    {

                    }
                    // The audit row reuses the new EmployeeId. Unlike the main insert it leaves
                    // Grade, Designation and Team empty, sets EmployementType to 'Permanent' and
                    // has no Location column. LastUpdatedOn is the current local time as
                    // yyyy-MM-dd HH:mm:ss, and EffectiveFrom is #1900-01-01#.
                    strInsertEmp = "Insert into EmployeesAudit(EmployeeId,Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,LastUpdatedOn,EffectiveFrom) Values(" + drEmp["EmployeeId"].ToString() + ",'',"+ (1).ToString() + "," + (1).ToString() + "," + (1).ToString() + ",'Working','',#1900-01-01#,'','','" + EscapeSqlValue(objHashtable["UserId"]) + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + EscapeSqlValue(objHashtable["UserId"])+ "','','"+string.Empty+"',#1900-01-01#,'','" + EscapeSqlValue(objHashtable["UserId"]) + "','Permanent','',0,0,-1,'','','Single Shift in a Day','1','" + EscapeSqlValue(strStringCode) + "','" + EscapeSqlValue(strNumericCode) + "',#"+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"#,#1900-01-01#)";
                    writelogs("strInsertEmployee-" + strInsertEmp);
                    eTime_ExecuteNonQuery(strInsertEmp, AccountName);
                    dtEmp.Dispose();
                }

                // Any exception in this block goes to the message matching below, which can create
                // the monthly table or add a missing column.
                try
                {
                    if(DatabaseType=="SQL Server")
                    {
                        // Convert.ToDateTime parses LogDate with the current culture. The month
                        // has no leading zero, so month 3 of year Y gives dbo.DeviceLogs_3_Y. Each
                        // month therefore lands in its own table.
                        strLogsTableName = "dbo.DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                    }
                    else
                    {
                        // MS Access and Oracle use the bare name without the dbo schema prefix.
                        strLogsTableName = "DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();

                    }
                       
                    // The duplicate check matches only UserId and LogDate, not DeviceId. So the
                    // same user and second from two devices counts as one punch. LogDate is
                    // wrapped in # delimiters.
                    strSQL = "Select count(*) from " + strLogsTableName + " where UserId='" + EscapeSqlValue(objHashtable["UserId"]) + "' and LogDate=#" + objHashtable["LogDate"].ToString() + "#";
                    writelogs("strDuplicateSQL-" + strSQL);

                    // The text run is whatever FilterCommand returns for this statement, not
                    // strSQL itself.
                    string strSQL1=  FilterCommand(strSQL);

                    // Zero means no matching row. Any other count skips the insert and the device
                    // update, so downloading the same logs again adds nothing.
                    if (Convert.ToInt16(eTime_ExecuteScalar(strSQL1, "")) == 0)
                    {
                        AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                        // The attendance entry for this user and timestamp is updated before the
                        // raw log row is inserted, with a flag of 1.
                        objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);

                        // The INSERT text is built from the monthly table name and the whole
                        // hashtable.
                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);

                        writelogs("strSQL-" + strIns);
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        writelogs("string-" + strSQL);
                        // LastLogDownloadDate gets this punch's LogDate, not the time of download.
                        // If punches arrive out of order, it ends up holding the last inserted
                        // punch's time. Convert.ToInt32 throws if DeviceId is not numeric.
                        eTime_ExecuteNonQuery(strSQL, "");
                    }

                }
                catch (Exception ex)
                {
                    // Matches the SQL Server error for a missing monthly table. The table and
                    // index are created, then the steps of the try block are repeated. The
                    // duplicate check is not repeated, because a new table has no rows. If any
                    // step here throws, the exception goes to the outer catch.
                    if (ex.Message.Contains("Invalid object name 'dbo.DeviceLogs_") && DatabaseType=="SQL Server")
                    {
                                       
                        // Only the SQL Server schema adds Temperature, TemperatureState,
                        // GeoFenceLocationId, IsSuccessAPI and APIResponseText. The key constraint
                        // name drops "dbo.", so month 3 gives PK_DeviceLogs_3_Y.
                        strSQL = "CREATE TABLE " + strLogsTableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,\tDownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL,Lattitude varchar(50),Longitude varchar(50),NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500),ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,IsSuccessAPI int,APIResponseText varchar(250) CONSTRAINT [PK_" + strLogsTableName.Replace("dbo.", "") + "] PRIMARY KEY CLUSTERED (\t[DeviceLogId] ASC))";

                        eTime_ExecuteNonQuery(strSQL,"");

                        // The index name includes the table name so each monthly table gets its
                        // own index name. The included columns let lookups by user and date read
                        // direction, marking type and temperature from the index.
                        strSQL = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_"+ strLogsTableName.Replace("dbo.", "") + " ON " + strLogsTableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttenndanceMarkingType],[AttDirection],[Temperature])";
                       
                        eTime_ExecuteNonQuery(strSQL,"");

                        AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                        objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        eTime_ExecuteNonQuery(strSQL,"");
                    }
                    else if (ex.Message.ToUpper().Contains("LOGRECORDLOCATION") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        // Upper-casing gives DBO.DEVICELOGS_M_Y on SQL Server and DEVICELOGS_M_Y
                        // on Oracle.
                        strLogsTableName = strLogsTableName.ToUpper();

                        // Oracle needs the column list in parentheses and uses VARCHAR2, so the
                        // statement is replaced below for that database.
                        strSQL = "Alter TABLE " + strLogsTableName + " Add LOGRECORDLOCATION VARCHAR(200) NULL";
                        if (DatabaseType == "Oracle")
                        {
                            strSQL = "ALTER TABLE " + strLogsTableName + " Add (LOGRECORDLOCATION VARCHAR2(200) NULL)";
                        }

                        // After the column exists the whole method runs again. The employee now
                        // exists and the duplicate check still applies, so the retry neither
                        // creates a second employee nor inserts the punch twice.
                        eTime_ExecuteNonQuery(strSQL,"");
                        // The punch whose insert met the missing column is stored once the column is there.
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.ToUpper().Contains("NETWORKLATTITUDE") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        strLogsTableName = strLogsTableName.ToUpper();

                        // All three network columns are added in one ALTER, since a table that
                        // lacks one of them is treated as lacking all three.
                        strSQL = "Alter TABLE " + strLogsTableName + " Add NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500)";
                        if (DatabaseType == "Oracle")
                        {
                            strSQL = "ALTER TABLE " + strLogsTableName + " Add (NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500))";
                        }

                        eTime_ExecuteNonQuery(strSQL,"");
                        // Retries the whole store now that the network columns exist.
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.ToUpper().Contains("LATTITUDE") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        strLogsTableName = strLogsTableName.ToUpper();

                        // The column is added as 200 characters wide here, while every CREATE
                        // TABLE in this file declares Lattitude as 50.
                        strSQL = "Alter TABLE " + strLogsTableName + " Add Lattitude VARCHAR(200) NULL";
                        if (DatabaseType == "Oracle")
                        {
                            strSQL = "ALTER TABLE " + strLogsTableName + " ADD (LATTITUDE VARCHAR2(200) NULL)";
                        }

                        eTime_ExecuteNonQuery(strSQL,"");
                        // Retries the store once Lattitude exists.
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.ToUpper().Contains("LONGITUDE") && (DatabaseType == "SQL Server" || DatabaseType == "Oracle"))
                    {
                        strLogsTableName = strLogsTableName.ToUpper();

                        // Adds Longitude at 200 characters, as in the Lattitude branch.
                        strSQL = "Alter TABLE " + strLogsTableName + " Add Longitude VARCHAR(200) NULL";
                        if (DatabaseType == "Oracle")
                        {
                            strSQL = "ALTER TABLE " + strLogsTableName + " ADD (LONGITUDE VARCHAR2(200) NULL)";
                        }

                        eTime_ExecuteNonQuery(strSQL,"");
                        // Retries the store once Longitude exists.
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.Contains("cannot find the input table or query 'DeviceLogs_") && DatabaseType == "MS Access")
                    {
                        // Access schema: an AUTOINCREMENT key, Text(n) columns, and SMSFlag as
                        // YesNo. It has none of the temperature or API columns of the SQL Server
                        // schema.
                        strSQL = "CREATE TABLE " + strLogsTableName + " (DeviceLogId AUTOINCREMENT Not Null,AttenndanceMarkingType Text(50), DownloadDate Datetime, DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255),AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50),IsApproved Number,LogRecordLocation Text(200) NULL,ManagerRemarks Text(200) NULL,AttMarkAndroidIMEINo Text(50) NULL,Lattitude Text(50),Longitude Text(50),NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(200),ApprovedBy Text(50),LogsApproveDeclineDateTime DateTime,Constraint " + strLogsTableName + "_PK Primary Key (DeviceLogId))";
                        eTime_ExecuteNonQuery(strSQL,"");

                        // The index is unique over UserId, DeviceId, LogDate and IsApproved, so
                        // Access itself rejects a repeated punch with those values. This branch
                        // and the Oracle branch do not call
                        // UpdateAttendanceEntryByEmployeeCodeInDevice before inserting.
                        strSQL = "CREATE UNIQUE INDEX UIX_UserIdLogDate ON " + strLogsTableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC)";
                        eTime_ExecuteNonQuery(strSQL,"");

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        // Stores the punch in the newly created Access table.
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        eTime_ExecuteNonQuery(strSQL,"");
                    }

                    else if (ex.Message.ToUpper().Contains("NETWORKLATTITUDE") && DatabaseType == "MS Access")
                    {
                        // Access has its own column-adding branches because it takes Text(n) types
                        // and no parentheses around the column list.
                        strLogsTableName = strLogsTableName.ToUpper();

                        strSQL = "Alter TABLE " + strLogsTableName + " Add NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(240)";
                        eTime_ExecuteNonQuery(strSQL,"");
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.ToUpper().Contains("LATTITUDE") && DatabaseType == "MS Access")
                    {
                        strLogsTableName = strLogsTableName.ToUpper();

                        strSQL = "Alter TABLE " + strLogsTableName + " Add Lattitude Text(200) NULL";
                        eTime_ExecuteNonQuery(strSQL,"");
                        // Retries the store once Lattitude exists in the Access table.
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.ToUpper().Contains("LONGITUDE") && DatabaseType == "MS Access")
                    {
                        strLogsTableName = strLogsTableName.ToUpper();

                        strSQL = "Alter TABLE " + strLogsTableName + " Add Longitude Text(200) NULL";
                        eTime_ExecuteNonQuery(strSQL,"");
                        // Retries the store once Longitude exists in the Access table.
                        AddDeviceLogs(objHashtable, IsCreateEmployee, AccountName);
                    }
                    else if (ex.Message.ToLower().Contains("does not exist") && DatabaseType == "Oracle")
                    {
                        // The Oracle DDL runs directly on objOleDbConnection, so the connection is
                        // reopened first if it is closed or broken.
                        if (objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                        {
                            objOleDbConnection.Open();
                        }
                        // Upper case matches the way Oracle stores unquoted names, so the trigger
                        // and index names below line up with the table.
                        strLogsTableName = strLogsTableName.ToUpper();
                        OleDbCommand objOleDbCommand;
                        strSQL = "CREATE TABLE " + strLogsTableName + "(DEVICELOGID \t NUMBER(10,0) NOT NULL ENABLE,ATTENNDANCEMARKINGTYPE VARCHAR2(50) Null,\tDOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NULL,ATTDIRECTION VARCHAR2(10) NULL,ALTERNATEATTDIRECTION VARCHAR2(20) NULL,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,ISAPPROVED NUMBER(10,0)  NULL,LOGRECORDLOCATION VARCHAR2(200) NULL,MANAGERREMARKS VARCHAR2(200) NULL,ATTMARKANDROIDIMEINO VARCHAR2(50) NULL,LATTITUDE VARCHAR2(50),LONGITUDE VARCHAR2(50),NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500),APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE,CONSTRAINT " + strLogsTableName + "_PK PRIMARY KEY(DEVICELOGID))";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        // The Oracle table has no identity column, so this trigger fills
                        // DEVICELOGID only when an insert leaves it null. It uses the current
                        // maximum plus one: 41 becomes 42, and an empty table gives NVL(NULL,0)+1
                        // = 1.
                        strSQL = "CREATE OR REPLACE TRIGGER  TGR_" + strLogsTableName + "  BEFORE insert on " + strLogsTableName + " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " + strLogsTableName + ") INTO :new.DEVICELOGID FROM   dual; end;";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        // Makes sure the new trigger is enabled before the first insert relies on
                        // it.
                        strSQL = "ALTER TRIGGER TGR_" + strLogsTableName + " ENABLE";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        // A plain index, not a unique one, over user, date, approval flag and
                        // device.
                        strSQL = "create  index UIDX_" + strLogsTableName + " ON " + strLogsTableName + "(USERID,LOGDATE,ISAPPROVED,DEVICEID)";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        // The insert goes back through eTime_ExecuteNonQuery instead of the OleDb
                        // command used for the DDL above.
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        eTime_ExecuteNonQuery(strSQL,"");
                    }
                    else
                    {
                        // Only the message is carried on; the original exception type and stack
                        // trace are not. The outer catch then sees this new exception.
                        throw new Exception(ex.Message);
                    }
                }                
            }
            catch (Exception ex)
            {
                // The outer catch also gets errors from the employee-creation block. A message
                // mentioning IsProrated adds that column to LeaveTypes, and the method then
                // returns without trying the punch again.
                if (ex.Message.Contains("IsProrated"))
                {
                    string strSQL = "ALTER TABLE LeaveTypes ADD IsProrated Number";
                    eTime_ExecuteNonQuery(strSQL,"");
                }
                else
                {
                    // Any other error is rethrown with its message alone.
                    throw new Exception(ex.Message);
                }
            }
        }

        /// <summary>
        /// Looks up a device by serial number, doubling single quotes and treating a null serial as
        /// empty. With no match, it returns a new Biometric with no values assigned and
        /// BiometricSerialNumber left unset.
        /// </summary>
        public Biometric GetDeviceDetailsForHandler(string SerialNumber)
        {
            Biometric objBiometric = new Biometric();
            string strSQL;
            strSQL = "select DeviceDirection,DeviceId,MasterDeviceId,IsBListed from Devices where SerialNumber='" + (SerialNumber ?? string.Empty).Replace("'", "''") + "'";
            DataTable dt = eTime_ReturnDataTable(strSQL,"");
            if (dt.Rows.Count > 0)
            {
                // Only the first row is used if more than one device has the serial.
                DataRow dr = dt.Rows[0];
                objBiometric.BiometricDirection = dr["DeviceDirection"].ToString();
                // Convert.ToInt16 throws for a DeviceId above 32767 or a DBNull DeviceId.
                objBiometric.BiometricId = Convert.ToInt16(dr["DeviceId"]);
                // A null MasterDeviceId or IsBListed becomes 0 instead of throwing.
                objBiometric.MasterDeviceId = dr["MasterDeviceId"] != System.DBNull.Value ? Convert.ToInt16(dr["MasterDeviceId"]) : 0;
                objBiometric.IsBListed = dr["IsBListed"] != System.DBNull.Value ? Convert.ToInt16(dr["IsBListed"]) : 0;
                objBiometric.BiometricSerialNumber = SerialNumber;
            }
            dt.Dispose();
            return objBiometric;
        }


        /// <summary>
        /// Works like AddDeviceLogs but does not change LogDate's dots, never creates employees,
        /// and has no column-adding branches. It returns "" when the punch is stored or was a
        /// duplicate, and a message string when the date is locked.
        /// </summary>
        public string AddDeviceLogsManualEantry(Hashtable objHashtable)
        {
            try
            {
                string strSQL = string.Empty;
                string strLogsTableName = "";

                try
                {
                    if (DatabaseType == "SQL Server")
                    {
                        strLogsTableName = "dbo.DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                    }
                    else
                    {
                        strLogsTableName = "DeviceLogs_" + Convert.ToDateTime(objHashtable["LogDate"]).Month.ToString() + "_" + Convert.ToDateTime(objHashtable["LogDate"]).Year.ToString();
                    }

                    // The same duplicate rule as AddDeviceLogs: one row per UserId and LogDate in
                    // the month's table.
                    strSQL = "Select count(*) from " + strLogsTableName + " where UserId='" + EscapeSqlValue(objHashtable["UserId"]) + "' and LogDate=#" + objHashtable["LogDate"].ToString() + "#";
                    string strSQL1 = FilterCommand(strSQL);

                    if (Convert.ToInt16(eTime_ExecuteScalar(strSQL1, "")) == 0)
                    {
                        AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                        // This update runs before the lock check, so it has already happened when
                        // the method returns the locked message.
                        objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);

                        AttMonthDAL objAttMonthDAL = new AttMonthDAL();
                        // LogDate is passed as both the start and end of the range, so only that
                        // single day is checked.
                        if (objAttMonthDAL.IsAttendanceLocked(objHashtable["LogDate"].ToString(), objHashtable["LogDate"].ToString()))
                        {
                            // Returning here leaves the log table and the device's
                            // LastLogDownloadDate unchanged.
                            return "Attendance has been locked for the given date range.";
                        }

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        // LastLogDownloadDate again takes the punch's LogDate.
                        eTime_ExecuteNonQuery(strSQL,"");
                        // Records the manual entry with its LogDate, passing "0" and the UserId as
                        // the other arguments.
                        objLoggingManagement.InserLog("AddDeviceLogsManualEantry LogDate-" + objHashtable["LogDate"].ToString(), "0", objHashtable["UserId"].ToString());
          }

                }
                catch (Exception ex)
                {
                    // When the monthly table is missing, it is created and the punch stored. This
                    // path makes no lock check.
                    if (ex.Message.Contains("Invalid object name 'dbo.DeviceLogs_") && DatabaseType == "SQL Server")
                    {
                        strSQL = "CREATE TABLE " + strLogsTableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,\tDownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(200) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL,Lattitude varchar(50),Longitude varchar(50),NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500),ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,IsSuccessAPI int,APIResponseText varchar(250) CONSTRAINT [PK_" + strLogsTableName.Replace("dbo.", "") + "] PRIMARY KEY CLUSTERED (\t[DeviceLogId] ASC))";
                        eTime_ExecuteNonQuery(strSQL,"");

                        // The same index as in AddDeviceLogs, with the included columns listed in
                        // a different order.
                        strSQL = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + strLogsTableName.Replace("dbo.", "") + " ON " + strLogsTableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                        eTime_ExecuteNonQuery(strSQL,"");

                        AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                        objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(objHashtable["UserId"].ToString(), objHashtable["LogDate"].ToString(), 1);

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        eTime_ExecuteNonQuery(strSQL,"");
                    }
                    else if (ex.Message.Contains("cannot find the input table or query 'DeviceLogs_") && DatabaseType == "MS Access")
                    {
                        strSQL = "CREATE TABLE " + strLogsTableName + " (DeviceLogId AUTOINCREMENT Not Null,AttenndanceMarkingType Text(50), DownloadDate Datetime, DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255),AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50),IsApproved Number,LogRecordLocation Text(200) NULL,ManagerRemarks Text(200) NULL,AttMarkAndroidIMEINo Text(50) NULL,Lattitude Text(50),Longitude Text(50),NetworkLattitude Text(50),NetworkLongitude Text(50),NetworkLocation  Text(200),ApprovedBy Text(50),LogsApproveDeclineDateTime DateTime,Constraint " + strLogsTableName + "_PK Primary Key (DeviceLogId))";
                        eTime_ExecuteNonQuery(strSQL,"");

                        // Unlike the Access branch of AddDeviceLogs, this index is not unique.
                        strSQL = "CREATE  INDEX UIX_UserIdLogDate ON " + strLogsTableName + " (UserId ASC,DeviceId ASC,LogDate ASC,IsApproved ASC)";
                        eTime_ExecuteNonQuery(strSQL,"");

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        eTime_ExecuteNonQuery(strSQL,"");
                    }
                    else if (ex.Message.ToLower().Contains("does not exist") && DatabaseType == "Oracle")
                    {
                        // Same Oracle table, trigger and index setup as in AddDeviceLogs, run on
                        // objOleDbConnection after reopening it if needed.
                        if (objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                        {
                            objOleDbConnection.Open();
                        }
                        strLogsTableName = strLogsTableName.ToUpper();
                        OleDbCommand objOleDbCommand;
                        strSQL = "CREATE TABLE " + strLogsTableName + "(DEVICELOGID \t NUMBER(10,0) NOT NULL ENABLE,ATTENNDANCEMARKINGTYPE VARCHAR2(50) Null,\tDOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NULL,ATTDIRECTION VARCHAR2(10) NULL,ALTERNATEATTDIRECTION VARCHAR2(20) NULL,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,ISAPPROVED NUMBER(10,0)  NULL,LOGRECORDLOCATION VARCHAR2(200) NULL,MANAGERREMARKS VARCHAR2(200) NULL,ATTMARKANDROIDIMEINO VARCHAR2(50) NULL,LATTITUDE VARCHAR2(50),LONGITUDE VARCHAR2(50),NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500),APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE,CONSTRAINT " + strLogsTableName + "_PK PRIMARY KEY(DEVICELOGID))";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        // DEVICELOGID is filled as the current maximum plus one, as in
                        // AddDeviceLogs; an empty table starts at 1.
                        strSQL = "CREATE OR REPLACE TRIGGER  TGR_" + strLogsTableName + "  BEFORE insert on " + strLogsTableName + " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " + strLogsTableName + ") INTO :new.DEVICELOGID FROM   dual; end;";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        strSQL = "ALTER TRIGGER TGR_" + strLogsTableName + " ENABLE";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        strSQL = "create index UIDX_" + strLogsTableName + " ON " + strLogsTableName + "(USERID,LOGDATE,ISAPPROVED,DEVICEID)";
                        objOleDbCommand = new OleDbCommand(strSQL, objOleDbConnection);
                        objOleDbCommand.ExecuteNonQuery();

                        string strIns = generateInsertCommand(strLogsTableName, objHashtable);
                        eTime_ExecuteNonQuery(strIns,"");

                        //Update Last Log Download date
                        strSQL = "Update Devices set LastLogDownloadDate=#" + objHashtable["LogDate"].ToString() + "# where DeviceId=" + Convert.ToInt32(objHashtable["DeviceId"]).ToString();
                        eTime_ExecuteNonQuery(strSQL,"");
                    }
                    else
                    {
                        // Errors that match no branch are rethrown with their message only.
                        throw new Exception(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps the message once more, so callers get a plain Exception whatever the
                // original type was.
                throw new Exception(ex.Message);
            }

            // An empty string means the punch was stored or already present.
            return "";

        }
    }
}

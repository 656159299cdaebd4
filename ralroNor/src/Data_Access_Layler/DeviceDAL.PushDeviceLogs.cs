/*
 * Stores attendance punches pushed by devices and keeps the Devices table and related rows in step
 * with what the devices report. AddPushDeviceLogs is the main path. It splits a batch of
 * comma-separated punch lines, creates a placeholder employee when a device user code has no
 * active employee, and inserts each punch into a per-month DeviceLogs_M_YYYY table, building
 * separate SQL for SQL Server and for Oracle according to DatabaseType. When an insert fails
 * because the monthly table or one of its newer columns is missing, the catch blocks create or
 * alter the table and repeat the statement once. The other methods each build a few UPDATE, DELETE
 * or SELECT statements by string concatenation, passing text values through EscapeSqlValue and
 * numeric ids through SqlInteger, and run them through the eTime_Execute helpers.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Text;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using ralroNor;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL:eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Normalises a numeric id before it is pasted into SQL. The text is parsed as a 64-bit
        /// integer with invariant culture and written back out, so " 42 " becomes "42" and "+7"
        /// becomes "7". Input such as "4.2" or "7; x" throws FormatException, and anything outside
        /// the long range throws OverflowException, before any statement is built.
        /// </summary>
        private static string SqlInteger(string value)
        {
            return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Does the same for decimal values. NumberStyles.Float accepts a sign, a decimal point and
        /// an exponent but no thousands separator, so "36.5" stays "36.5" and "1e2" becomes "100".
        /// The "R" format writes a round-trippable form with a '.' decimal point whatever the
        /// machine culture is.
        /// </summary>
        private static string SqlNumber(string value)
        {
            double number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            // double.Parse accepts the invariant symbols for NaN and infinity, which would paste
            // into SQL as bare words, so they are refused here with a FormatException like any
            // other bad input.
            if (double.IsNaN(number) || double.IsInfinity(number))
            {
                throw new FormatException("Value is not a finite number.");
            }
            return number.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Expects one punch per line of objSQLStringBuilder. The comma-separated fields are read
        /// by position: 0 DeviceId, 1 DownloadDate, 2 UserId, 3 LogDate, 4 Direction, 5
        /// AttDirection, 6 WorkCode, 7 StatusCode, 8 VerificationMode, and optionally 12 and 13 as
        /// extra numeric values. Nothing here groups the statements into a transaction. An
        /// exception therefore stops the batch after earlier lines were already written and skips
        /// the device stamp update at the end. Returns true whenever it finishes; failures surface
        /// only as exceptions.
        /// </summary>
        public bool AddPushDeviceLogs(StringBuilder objSQLStringBuilder, string LastLogDownloadDate, string DeviceId, string TransactionStamp)
        {
            string strSQLString = "";

            // Splitting on '\n' alone leaves a trailing '\r' on each line of CRLF text. That is
            // why blank lines show up as "\r" below, why field 5 is trimmed, and why the last
            // field may still carry '\r'.
            string[] separatingStrings = objSQLStringBuilder.ToString().Split('\n');

            foreach (string SQLString in separatingStrings)
            {
                // Skips empty lines, including the lone "\r" left by a blank CRLF line and the
                // empty string after a final newline.
                if (!SQLString.Equals("\r") && !SQLString.Equals(""))
                {
                    // No field count check is made. A line with fewer than four fields throws
                    // IndexOutOfRangeException below. Convert.ToDateTime reads field 3 with the
                    // current culture and throws FormatException for a log date it cannot parse.
                    string[] SQLString1 = SQLString.Split(',');
                    string strTableName = "";
                    string strAttendanceMarkingType = "0", strTemperatureState = "0";
                    // Punches are partitioned by the month and year of the log date, without zero
                    // padding: month 3 of year Y goes to DeviceLogs_3_Y and month 11 to
                    // DeviceLogs_11_Y. SQL Server names get the dbo prefix, which the catch block
                    // relies on when matching the missing-table error and strips when naming the
                    // key and index.
                    if (DatabaseType == "SQL Server")
                    {
                        strTableName = "dbo.DeviceLogs_" + Convert.ToDateTime(SQLString1[3]).Month.ToString() + "_" + Convert.ToDateTime(SQLString1[3]).Year.ToString();
                    }
                    else
                    {
                        strTableName = "DeviceLogs_" + Convert.ToDateTime(SQLString1[3]).Month.ToString() + "_" + Convert.ToDateTime(SQLString1[3]).Year.ToString();
                    }

                    strSQLString = "";

                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();

                    // Runs for every non-empty line, before the employee lookup and the insert. It
                    // receives the raw user code, with question marks still present, and the log
                    // date text.
                    objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(SQLString1[2], SQLString1[3],1);

                    // Question marks are removed from the user code only for the employee lookup
                    // and the placeholder insert. The log row below still stores the code exactly
                    // as received in field 2.
                    string str1 = SQLString1[2].Replace("?", "");

                    string sqlString3 = "Select EmployeeId from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(str1) + "' and RecordStatus=1";
                    // Only a lookup result of "0" triggers creation of a placeholder employee, so
                    // an active employee with this device code is not added a second time.
                    if (eTime_ExecuteScalarStr(sqlString3, "") == "0")
                    {
                        string strEmployeeNumericCode = "";
                        string strEmployeeStringCode = "";
                        if (str1 != "")
                        {
                            // Splits the cleaned code into its text and numeric parts through the
                            // ref arguments. When no numeric part comes back it is set to "0"; for
                            // an empty code both parts stay empty.
                            CommonFunction.BreakStringIntoStringandNumber(str1, ref strEmployeeStringCode, ref strEmployeeNumericCode);
                            if (strEmployeeNumericCode == "")
                            {
                                strEmployeeNumericCode = "0";
                            }
                        }
                        // Each Get…Id result is written as the new employee's location, grade,
                        // team, designation and employment type.
                        int locationId = GetNoneLocationId();
                        int gradeId = GetNoneGradeId();
                        int teamId = GetNoneTeamId();
                        int designationId = GetNoneDesignationId();
                        int employmentTypeId = GetNoneEmploymentTypeId();
                        // The device code doubles as EmployeeName, EmployeeCode and
                        // EmployeeCodeInDevice. Department, company and category are fixed at 1,
                        // and status is 'Working'. RecordStatus is '1', so the lookup above finds
                        // this row for later punches. The dates are filler values wrapped in #
                        // delimiters.
                        string strSQlString1 = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,Location) Values('',"
                               + "" + 1.ToString() + ","
                               + "" + 1.ToString() + ","
                               + "" + 1.ToString() + ","
                               + "'Working','',#1900-01-01#,'','" + gradeId.ToString() + "','" + EscapeSqlValue(str1) + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + EscapeSqlValue(str1) + "','','" + designationId.ToString() + "',#1900-01-01#,'" + teamId.ToString() + "','" + EscapeSqlValue(str1) + "','" + employmentTypeId.ToString() + "','',0,0,-1,'','','Single Shift in a Day','1','" + EscapeSqlValue(strEmployeeStringCode) + "','" + EscapeSqlValue(strEmployeeNumericCode) + "'," + locationId.ToString() + ")";
                        eTime_ExecuteNonQuery(strSQlString1, "");


                        if (DatabaseType == "SQL Server")
                        {
                            strSQLString = strSQLString.Replace("#", "'");
                        }
                        else
                        {
                            strSQLString = strSQLString.Replace(",#", ",To_Date('");
                            strSQLString = strSQLString.Replace("#,", "', 'YYYY-MM-DD'),");
                        }
                        eTime_ExecuteNonQuery(strSQLString, "");


                    }

                    // Fields 12 and 13 are read only when the line has at least 14 fields;
                    // otherwise both values stay "0". Inside the branch a blank field 12 gives "0"
                    // and a blank field 13 gives "3". Non-blank values pass through SqlNumber, so
                    // "36.60" becomes "36.6" and a non-number throws FormatException.
                    if(SQLString1.Length>13)
                    {
                        strAttendanceMarkingType = string.IsNullOrWhiteSpace(SQLString1[12]) ? "0" : SqlNumber(SQLString1[12]);
                        strTemperatureState = string.IsNullOrWhiteSpace(SQLString1[13])? "3" : SqlNumber(SQLString1[13]);
                    }
                    if (DatabaseType == "SQL Server")
                    {

                        
                        try
                        {
                            // The "if not exists … begin … end" wrapper makes the insert
                            // idempotent on UserId and LogDate, so re-pushing the same punch adds
                            // no second row. Dates stay as string literals, leaving their parsing
                            // to SQL Server.
                            strSQLString = "if not exists(select 1 from " + strTableName + " where UserId='" + EscapeSqlValue(SQLString1[2]) + "' and LogDate='" + EscapeSqlValue(SQLString1[3]) + "') begin INSERT INTO " + strTableName + " (DeviceId, DownloadDate,UserId,LogDate,Direction,AttDirection,WorkCode,StatusCode,VerificationMode,IsApproved,Lattitude,LOGRECORDLOCATION,Longitude,NetworkLattitude,AttenndanceMarkingType,Temperature,TemperatureState)";
                            // Values map by position. Fields 0 to 8 fill DeviceId through
                            // VerificationMode in order, IsApproved is '1', and the four location
                            // columns get empty strings. AttenndanceMarkingType gets 'Biometric',
                            // and the two parsed values land in Temperature and TemperatureState.
                            strSQLString += " values( '" + EscapeSqlValue(SQLString1[0]) + "','" + EscapeSqlValue(SQLString1[1]) + "','" + EscapeSqlValue(SQLString1[2]) +
                                                  "','" + EscapeSqlValue(SQLString1[3]) + "','" + EscapeSqlValue(SQLString1[4]) + "','" + EscapeSqlValue(SQLString1[5].Trim()) + "','" + EscapeSqlValue(SQLString1[6]) +
                                                   "','" + EscapeSqlValue(SQLString1[7]) + "','" + EscapeSqlValue(SQLString1[8]) + "','1','','','','','Biometric'," + strAttendanceMarkingType + "," + strTemperatureState + "); end";

                            eTime_ExecuteNonQuery(strSQLString, "");
                        }
                        catch (Exception ex)
                        {
                            // Each recovery branch runs the needed DDL and then repeats the
                            // original statement once. That retry sits outside any try, so a
                            // second failure propagates. In the missing-table case the monthly
                            // table is created with an identity key, plus an index over UserId,
                            // LogDate, IsApproved and DeviceId, the columns the existence check
                            // and later lookups filter on.
                            if (ex.Message.Contains("Invalid object name 'dbo.DeviceLogs_")&& DatabaseType == "SQL Server")
                            {
                                string strSQLString2 = "CREATE TABLE " + strTableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL,AttenndanceMarkingType varchar(50) Null,"
                                + "\tDownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL,StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL,SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,LogRecordLocation varchar(500) NULL,ManagerRemarks varchar(200) NULL,AttMarkAndroidIMEINo varchar(50) NULL,Lattitude varchar(50) NULL,Longitude varchar(50) NULL,NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500),ApprovedBy varchar(50),LogsApproveDeclineDateTime DateTime,Temperature float,TemperatureState int,GeoFenceLocationId int,IsSuccessAPI int,APIResponseText varchar(250)"
                                + " CONSTRAINT [PK_" + strTableName.Replace("dbo.", "") + "] PRIMARY KEY CLUSTERED (\t[DeviceLogId] ASC))";
                                eTime_ExecuteNonQuery(strSQLString2, "");

                                strSQLString2 = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + strTableName.Replace("dbo.", "") + " ON " + strTableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("LOGRECORDLOCATION"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "Alter TABLE " + strTableName + " Add LOGRECORDLOCATION VARCHAR(200) NULL";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("NETWORKLATTITUDE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "Alter TABLE " + strTableName + " Add NetworkLattitude varchar(50),NetworkLongitude varchar(50),NetworkLocation  varchar(500)";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("LATTITUDE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "Alter TABLE " + strTableName + " Add Lattitude VARCHAR(200) NULL";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("LONGITUDE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "Alter TABLE " + strTableName + " Add Longitude VARCHAR(200) NULL";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.Contains("Invalid column name 'TemperatureState'") || ex.Message.Contains("Invalid column name 'Temperature'"))
                            {
                                string strSQLString2 = "ALTER TABLE " + strTableName + " ADD Temperature float,TemperatureState int";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else
                            {
                                // Any other error is rethrown as a plain Exception carrying only
                                // the message, which ends processing of the batch.
                                throw new Exception(ex.Message);
                            }

                        }
                    }
                    else
                    {
                        // The Oracle path checks for an existing row with a separate count query
                        // and inserts only when that count is zero. Log and download dates go
                        // through To_Date with a 'YYYY-MM-DD HH24:MI:SS' mask, so fields 1 and 3
                        // must be in that form.
                        try
                        {
                            strSQLString = "select count(*) from " + strTableName + " where userid='" + EscapeSqlValue(SQLString1[2]) + "' and logdate=To_Date('" + EscapeSqlValue(SQLString1[3]) + "', 'YYYY-MM-DD HH24:MI:SS')";
                            if (eTime_ExecuteScalarLong(strSQLString, "") == 0)
                            {
                                // Oracle stores an empty string as NULL, and Direction,
                                // AttDirection and AlternateAttDirection are NOT NULL in the table
                                // created below. Blanks are therefore replaced by a single space,
                                // and AlternateAttDirection is always ' '.
                                if (string.IsNullOrWhiteSpace(SQLString1[4]))
                                {
                                    SQLString1[4] = " ";
                                }
                                if (string.IsNullOrWhiteSpace(SQLString1[5]))
                                {
                                    SQLString1[5] = " ";
                                }
                                // Compared with the SQL Server insert, this one adds
                                // ALTERNATEATTDIRECTION and leaves out Temperature and
                                // TemperatureState, so the values from fields 12 and 13 are not
                                // stored on Oracle.
                                strSQLString = "INSERT INTO " + strTableName + "(DeviceId, DownloadDate,UserId,LogDate,Direction,AttDirection,ALTERNATEATTDIRECTION,WorkCode,StatusCode,VerificationMode,IsApproved,Lattitude,LOGRECORDLOCATION,Longitude,NetworkLattitude,AttenndanceMarkingType)";
                                strSQLString += "values( '" + EscapeSqlValue(SQLString1[0]) + "',To_Date('" + EscapeSqlValue(SQLString1[1]) + "', 'YYYY-MM-DD HH24:MI:SS'),'" + EscapeSqlValue(SQLString1[2]) +
                                    "',To_Date('" + EscapeSqlValue(SQLString1[3]) + "', 'YYYY-MM-DD HH24:MI:SS'),'" + EscapeSqlValue(SQLString1[4]) + "','" + EscapeSqlValue(SQLString1[5].Trim()) + "',' ','" + EscapeSqlValue(SQLString1[6]) +
                                     "','" + EscapeSqlValue(SQLString1[7]) + "','" + EscapeSqlValue(SQLString1[8]) + "','1','','','','','Biometric' )";
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteLogFile(ex.Message);
                            // Matches the text of Oracle's "table or view does not exist" error
                            // for a missing monthly table, and only when DatabaseType is Oracle.
                            if (ex.Message.Contains("does not exist") && DatabaseType == "Oracle")
                            {
                                // The shared objOleDbConnection is reopened when it is closed or
                                // broken, before the table is created.
                                if (objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                                {
                                    objOleDbConnection.Open();
                                }
                                strTableName = strTableName.ToUpper();
                                // The Oracle table has no identity column, so DEVICELOGID is
                                // filled by the trigger created next.
                                string strSQLString2 = "CREATE TABLE " + strTableName + "(DEVICELOGID \t NUMBER(10,0) NOT NULL ENABLE,"
                                + "ATTENNDANCEMARKINGTYPE VARCHAR2(50) NULL,"
                                + "\tDOWNLOADDATE DATE NOT NULL ENABLE,DEVICEID NUMBER(10,0) NOT NULL ENABLE,USERID VARCHAR2(50) NOT NULL ENABLE,LOGDATE DATE NOT NULL ENABLE,DIRECTION VARCHAR2(10) NOT NULL ENABLE,ATTDIRECTION VARCHAR2(10) NOT NULL ENABLE,ALTERNATEATTDIRECTION VARCHAR2(20) NOT NULL ENABLE,STATUSCODE VARCHAR2(10) NULL,WORKCODE VARCHAR2(10) NULL,DURATION NUMBER(10,0)  NULL,REMARKS VARCHAR2(500) NULL,SMSFLAG NUMBER(10,0)  NULL,VERIFICATIONMODE VARCHAR2(50) NULL,LOGRECORDLOCATION VARCHAR2(500) NULL,ISAPPROVED NUMBER(10,0)  NULL,MANAGERREMARKS VARCHAR2(200) NULL,ATTMARKANDROIDIMEINO VARCHAR2(50) NULL,LATTITUDE VARCHAR2(50) NULL,LONGITUDE VARCHAR2(50) NULL,NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500),APPROVEDBY VARCHAR2(50),LOGSAPPROVEDECLINEDATETIME DATE, TEMPERATURE FLOAT(7) , TEMPERATURESTATE NUMBER(10,0) ,"
                                + "CONSTRAINT " + strTableName + "_PK PRIMARY KEY(DEVICELOGID))";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                // The trigger assigns MAX(DEVICELOGID)+1 when an insert supplies
                                // no id, which starts at 1 for an empty table. The ALTER … ENABLE
                                // that follows makes sure the trigger is active.
                                strSQLString2 = "CREATE OR REPLACE TRIGGER  TGR_" + strTableName + "  BEFORE insert on " + strTableName
                                + " for each row  WHEN (new.DEVICELOGID IS NULL) begin SELECT (SELECT NVL(MAX(DEVICELOGID),0)+1  FROM " + strTableName + ") INTO :new.DEVICELOGID FROM   dual; end;";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                strSQLString2 = "ALTER TRIGGER TGR_" + strTableName + " ENABLE";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                strSQLString2 = "create  index UIDX_" + strTableName + " ON " + strTableName
                                + "(USERID,LOGDATE,ISAPPROVED,DEVICEID)";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                // strSQLString still holds the count query when that select raised
                                // the error, so it is re-run as the duplicate check before
                                // inserting into the new table. The insert here names only the
                                // original columns, strips a trailing '\r' from field 8, and
                                // writes IsApproved as the number 1.
                                if (eTime_ExecuteScalarLong(strSQLString, "") == 0)
                                {
                                    if (string.IsNullOrWhiteSpace(SQLString1[4]))
                                    {
                                        SQLString1[4] = " ";
                                    }
                                    if (string.IsNullOrWhiteSpace(SQLString1[5]))
                                    {
                                        SQLString1[5] = " ";
                                    }
                                    strSQLString = "INSERT INTO " + strTableName + " (DeviceId, DownloadDate,UserId,LogDate,Direction,AttDirection,alternateattdirection,WorkCode,StatusCode,VerificationMode,IsApproved)";
                                    strSQLString += " values( '" + EscapeSqlValue(SQLString1[0]) + "',To_Date('" + EscapeSqlValue(SQLString1[1]) + "', 'YYYY-MM-DD HH24:MI:SS'),'" + EscapeSqlValue(SQLString1[2]) +
                                        "',To_Date('" + EscapeSqlValue(SQLString1[3]) + "', 'YYYY-MM-DD HH24:MI:SS'),'" + EscapeSqlValue(SQLString1[4]) + "','" + EscapeSqlValue(SQLString1[5]) + "',' ','" + EscapeSqlValue(SQLString1[6]) +
                                        "','" + EscapeSqlValue(SQLString1[7]) + "','" + EscapeSqlValue(SQLString1[8].Replace("\r", "")) + "',1 )";
                                    eTime_ExecuteNonQuery(strSQLString, "");
                                }
                            }
                            else if (ex.Message.ToUpper().Contains("LOGRECORDLOCATION"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "Alter TABLE " + strTableName + " Add (LOGRECORDLOCATION VARCHAR2(200) NULL)";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("NETWORKLATTITUDE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "Alter TABLE " + strTableName + " Add (NETWORKLATTITUDE VARCHAR2(50),NETWORKLONGITUDE VARCHAR2(50),NETWORKLOCATION  VARCHAR2(500))";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("LATTITUDE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "ALTER TABLE " + strTableName + " ADD (LATTITUDE VARCHAR2(200) NULL)";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("LONGITUDE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "ALTER TABLE " + strTableName + " ADD (LONGITUDE VARCHAR2(200) NULL)";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else if (ex.Message.ToUpper().Contains("TEMPERATURE"))
                            {
                                strTableName = strTableName.ToUpper();
                                string strSQLString2 = "ALTER TABLE " + strTableName + " ADD (TEMPERATURE FLOAT(7), TEMPERATURESTATE NUMBER(10,0) )";
                                eTime_ExecuteNonQuery(strSQLString2, "");
                                eTime_ExecuteNonQuery(strSQLString, "");
                            }
                            else
                            {
                                throw new Exception(ex.Message);
                            }
                        }
                    }
                }
            }
            // Runs once after every line has been stored, recording the device's last download
            // time and transaction stamp. DeviceId goes through SqlInteger, so a non-integer id
            // throws here after the logs were already written. On Oracle, LastLogDownloadDate must
            // match 'YYYY-MM-DD HH24:MI:SS'.
            if (DatabaseType == "SQL Server")
            {
                strSQLString = "Update Devices set LastLogDownloadDate='" + EscapeSqlValue(LastLogDownloadDate) + "',TransactionStamp='" + EscapeSqlValue(TransactionStamp) + "' where DeviceId=" + SqlInteger(DeviceId);
            }
            else
            {
                strSQLString = "Update Devices set LastLogDownloadDate=To_Date('" + EscapeSqlValue(LastLogDownloadDate) + "', 'YYYY-MM-DD HH24:MI:SS'),TransactionStamp='" + EscapeSqlValue(TransactionStamp) + "' where DeviceId=" + SqlInteger(DeviceId);
            }
            eTime_ExecuteNonQuery(strSQLString, "");
            return true;

        }
        private void WriteLogFile(string strMessage)
        {
        }
        private void WriteLogFile2(string strMessage)
        {
        }
        /// <summary>
        /// Reads one status file per device from the account's BiometricInfo folder and copies its
        /// values to the Devices table. It does nothing unless the cloud or single-app setting is
        /// on. The folder is created when missing, so a new account gives an empty loop instead of
        /// DirectoryNotFoundException.
        /// </summary>
        public void UpdateDeviceInfoAndLastPint(string AccountName)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            if (objSettingsDAL.GetCloudApp() || objSettingsDAL.GetBBSingleApp())
            {
                string strRootPath = objSettingsDAL.GetRootAllAccountAppFolder() + "\\" + AccountName + "\\BiometricInfo";
                if (!(System.IO.Directory.Exists(strRootPath)))
                {
                    System.IO.Directory.CreateDirectory(strRootPath);
                }

                DirectoryInfo objDirectoryInfo = new DirectoryInfo(strRootPath);

                DeviceDAL objBA = new DeviceDAL();

                foreach (FileInfo fileInfo in objDirectoryInfo.GetFiles())
                {
                    // The file name minus ".txt" is taken as the serial number. Replace removes
                    // every ".txt" in the name, not only the extension.
                    string SerialNumber = (fileInfo.Name).Replace(".txt", "");
                    // Fields are tab-separated: 0 biometric type, 1 series, 2 firmware, 3 SSR
                    // type, 5 last online time, 6 algorithm info, and an optional 7 for series and
                    // model; field 4 is not read. A file with fewer than seven fields throws
                    // IndexOutOfRangeException and stops the loop for the remaining files.
                    string[] BiometricandLastOnline = File.ReadAllText(fileInfo.FullName).Split('\t');

                    string BiometricType = BiometricandLastOnline[0];
                    string DeviceSeries = BiometricandLastOnline[1];
                    string DeviceFirmwareVersion = BiometricandLastOnline[2];
                    string DeviceSSRType = BiometricandLastOnline[3];
                    string LastOnlineDateTime = BiometricandLastOnline[5];
                    string DeviceHaveAlgorithmInfo = BiometricandLastOnline[6];
                    string DeviceSeriesAndModel = "";
                    // Field 7 is optional. The IndexOutOfRangeException from a seven-field file is
                    // swallowed, and the empty default stays.
                    try
                    {
                        DeviceSeriesAndModel = BiometricandLastOnline[7];
                    }
                    catch (Exception)
                    {
                    }

                    // Picks the richest update the file supports, in this order: series-and-model
                    // text present; else a biometric type plus a series that is neither blank nor
                    // "0"; else a biometric type alone; else only the ping time and algorithm
                    // info. For example, type "FP" with series "0" falls to the third branch.
                    if (!string.IsNullOrWhiteSpace(DeviceSeriesAndModel))
                    {
                        // The algorithm-info field is passed in the DeviceModel position, so it is
                        // written to the DeviceModel column.
                        objBA.UpdateDeviceLastPingWithDeviceSeries(SerialNumber, DeviceHaveAlgorithmInfo, DeviceSeriesAndModel, LastOnlineDateTime);
                    }
                    else if (!string.IsNullOrWhiteSpace(BiometricType) && !string.IsNullOrWhiteSpace(DeviceSeries) && DeviceSeries.Trim() != "0")
                    {
                        objBA.UpdateDeviceLastPingAndDeviceInfoAndOtheres(SerialNumber, BiometricType, DeviceSeries, DeviceFirmwareVersion, DeviceSSRType, LastOnlineDateTime, DeviceHaveAlgorithmInfo);
                    }
                    else if (!string.IsNullOrWhiteSpace(BiometricType))
                    {
                        objBA.UpdateDeviceLastPingAndDeviceInfo(SerialNumber, BiometricType, LastOnlineDateTime, DeviceHaveAlgorithmInfo);
                    }
                    else
                    {
                        objBA.UpdateDeviceLastPing(SerialNumber, DeviceHaveAlgorithmInfo, LastOnlineDateTime);
                    }

                }//End of for loop
            }
        }
        /// <summary>
        /// LastPing is enclosed in # delimiters like the other date literals in this class. The row
        /// is matched by serial number, so an unknown serial updates nothing.
        /// </summary>
        public void UpdateDeviceLastPingWithDeviceSeries(string SerialNumber, string DeviceModel, string DeviceSeries, string LastPing)
        {
            string strSQLString = "Update Devices  set LastPing=#" + EscapeSqlValue(LastPing) + "#,DeviceModel='" + EscapeSqlValue(DeviceModel) + "',DeviceSeries='" + EscapeSqlValue(DeviceSeries) + "' where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }
        /// <summary>
        /// Gives every employee flagged EmployeeAddedFromService a leave summary with placeholder
        /// dates, then clears the flag so the next run skips them. The flag is cleared only after
        /// AddEmployeeLeaveSummary returns, so an employee whose summary throws is picked up again
        /// on the next run.
        /// </summary>
        public void AllotLeaveForEmployeeAddedFromService()
        {
            string strsqlstring = "Select EmployeeId,CategoryId,Gender from Employees where EmployeeAddedFromService=1";
            DataTable datatable1 = new DataTable();
            eTime_FillDataTable(strsqlstring, "",datatable1, "");
            foreach (DataRow dr in datatable1.Rows)
            {
                string strEmployeeId = dr["EmployeeId"].ToString();
                AddEmployeeLeaveSummary(dr["CategoryId"].ToString(), strEmployeeId, dr["Gender"].ToString(), "1900-01-01", "1900-01-01");
                strsqlstring = "Update Employees set  EmployeeAddedFromService=0 where EmployeeId=" + strEmployeeId;
                eTime_ExecuteNonQuery(strsqlstring, "");
            }
        }
        /// <summary>
        /// The four lookups differ only in the Devices column they match on. The two string
        /// versions convert the integer from eTime_ExecuteScalarInt to text.
        /// </summary>
        public string GetDeviceIdBySerialNumber(string SerialNumber)
        {
            string strSQLString = string.Empty;
            strSQLString = "select DeviceId from Devices where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            return eTime_ExecuteScalarInt(strSQLString,"").ToString();

        }
        public string GetDeviceIdByDeviceSName(string DeviceSName)
        {
            string strSQLString = string.Empty;
            int intReturnValue=0;
            strSQLString = "select DeviceId from Devices where DeviceSName='" + EscapeSqlValue(DeviceSName) + "'";
            intReturnValue = eTime_ExecuteScalarInt(strSQLString,"");
            return intReturnValue.ToString();
        }
        public int GetDeviceIdByMachineId(string MachineId)
        {
            string strSQLString = string.Empty;
            strSQLString = "select DeviceId from Devices where MachineId='" + EscapeSqlValue(MachineId) + "'";
            return eTime_ExecuteScalarInt(strSQLString,"");
        }
        public int GetDeviceIdByIPAddress(string IPAddress)
        {
            string strSQLString = string.Empty;
            strSQLString = "select DeviceId from Devices where IPAddress='" + EscapeSqlValue(IPAddress) + "'";
            return eTime_ExecuteScalarInt(strSQLString,"");
        }

        /// <summary>
        /// Removes one punch from both the combined DeviceLogs table and the monthly table for its
        /// date, so no copy remains in either. The attendance entry update runs first, with the
        /// date part only. The deletion is then recorded through objLoggingManagement under the
        /// user id.
        /// </summary>
        public void DeleteDeviceLogs(string UserId, DateTime LogDate)
        {
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();

            objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(UserId, LogDate.ToString("yyyy-MM-dd"),1);

            string strSQLString = "Delete from DeviceLogs where UserId='" + EscapeSqlValue(UserId) + "' and LogDate=#" + LogDate.ToString("yyyy-MM-dd HH:mm:ss") + "#";
            eTime_ExecuteNonQuery(strSQLString, "");

            // The monthly name is built without the dbo prefix used in AddPushDeviceLogs and with
            // the same unpadded month; for example, month 7 gives DeviceLogs_7_Y.
            string strTableName = "DeviceLogs_" + LogDate.Month.ToString() + "_" + LogDate.Year.ToString();

            strSQLString = "Delete from " + strTableName + " where UserId='" + EscapeSqlValue(UserId) + "' and LogDate=#" + LogDate.ToString("yyyy-MM-dd HH:mm:ss") + "#";
            eTime_ExecuteNonQuery(strSQLString, "");
            objLoggingManagement.InserLog(" Device Logs Deleted LogDate -" + LogDate.ToString()+" and UserId-" + UserId, "0", UserId);
        }

        /// <summary>
        /// Sets IsApproved to the given value in both the combined and the monthly table for one
        /// user and log time, after refreshing the attendance entry for that date. Unlike the
        /// delete, it writes no log entry.
        /// </summary>
        public void ApprovedDeclineDeviceLogs(string UserId, DateTime LogDate, int IsApproved)
        {
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();

            objAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(UserId, LogDate.ToString("yyyy-MM-dd"),1);

            string strSQLString = "Update DeviceLogs set IsApproved=" + IsApproved.ToString() + " where UserId='" + EscapeSqlValue(UserId) + "' and LogDate=#" + LogDate.ToString("yyyy-MM-dd HH:mm:ss") + "#";
            eTime_ExecuteNonQuery(strSQLString, "");

            string strTableName = "DeviceLogs_" + LogDate.Month.ToString() + "_" + LogDate.Year.ToString();

            strSQLString = "Update " + strTableName + " set IsApproved=" + IsApproved.ToString() + " where UserId='" + EscapeSqlValue(UserId) + "' and LogDate=#" + LogDate.ToString("yyyy-MM-dd HH:mm:ss") + "#";
            eTime_ExecuteNonQuery(strSQLString, "");

        }
        /// <summary>
        /// Removes a device user's stored biometric rows for one device. It then deletes the
        /// enrollment photo SerialNumber_UserId.jpg and the employee photo UserId.jpg under the
        /// configured application path. Each folder and file is checked first, so missing ones are
        /// skipped quietly. A non-integer DeviceId throws in SqlInteger before anything is deleted.
        /// </summary>
        public void DeleteUserFromDatabase(string SerialNumber, string DeviceId, string UserId)
        {
            string strSQLString = "Delete from employeesbio where DeviceId=" + SqlInteger(DeviceId) + " and EmployeeCodeInDevice='" + EscapeSqlValue(UserId) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");

            strSQLString = "Delete from Usersfp where DeviceId=" + SqlInteger(DeviceId) + " and EmployeeCodeInDevice='" + EscapeSqlValue(UserId) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");

            SettingsDAL objSettingsDAL = new SettingsDAL();
            string strAppPhysicalPath = objSettingsDAL.GetSettingsScalerStr("mastersettings", "AppPhysicalPath");
            if(!string.IsNullOrWhiteSpace(strAppPhysicalPath))
            {
                if (Directory.Exists(strAppPhysicalPath))
                {
                    string strDeviceEnrollphotoPath = strAppPhysicalPath + "\\" + "DeviceEnrollphoto";
                    string strEmployeePhotosPath = strAppPhysicalPath + "\\" + "Employee Photos";
                    if (Directory.Exists(strDeviceEnrollphotoPath))
                    {
                        string strFilePath = strDeviceEnrollphotoPath + "\\" + SerialNumber + "_" + UserId + ".jpg";
                        if (File.Exists(strFilePath))
                        {
                            File.Delete(strFilePath);
                        }
                    }
                    if(Directory.Exists(strEmployeePhotosPath))
                    {
                        // The employee photo is named by the device user code alone, so it is
                        // removed whichever device the user was deleted from.
                        string strFilePath = strEmployeePhotosPath + "\\" + UserId + ".jpg";
                        if (File.Exists(strFilePath))
                        {
                            File.Delete(strFilePath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the new transaction stamp and sets LastPing to the server's local time, matching
        /// the device by serial number.
        /// </summary>
        public void UpdatePushDeviceTransactionStamp(string SerialNumber, string TransactionStamp)
        {
            string strSQLString = "update Devices set TransactionStamp='" + EscapeSqlValue(TransactionStamp) + "',LastPing=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }


        /// <summary>
        /// Runs the same statement as UpdatePushDeviceStamp below: only the stamp changes, and
        /// LastPing is left alone.
        /// </summary>
        public void UpdatePushDeviceTransactionStampCommand(string SerialNumber, string TransactionStamp)
        {
            string strSQLString = "update Devices set TransactionStamp='" + EscapeSqlValue(TransactionStamp) + "' where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }

        public void UpdatePushDeviceStamp(string SerialNumber, string TransactionStamp)
        {
            string strSQLString = "update Devices set TransactionStamp='" + EscapeSqlValue(TransactionStamp) + "' where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }
        /// <summary>
        /// DeviceId passes through SqlInteger here and in the other DeviceId-keyed updates below,
        /// so a non-integer id throws FormatException before the update runs.
        /// </summary>
        public void UpdateDeviceIPAddress(string DeviceId, string IpAddress)
        {
            string strSQLString = "update Devices set IpAddress='" + EscapeSqlValue(IpAddress) + "' where DeviceId=" + SqlInteger(DeviceId);
            eTime_ExecuteNonQuery(strSQLString, "");
        }
        /// <summary>
        /// Updates the firmware of a registered device. For a serial not in Devices it records the
        /// version in VSeriesDeviceFirmware once, and later calls for that serial leave the first
        /// recorded version unchanged.
        /// </summary>
        public void UpdateDeviceFirmwareVersion(string SerialNumber, string FirmwareVersion)
        {
            string strSQLString = "select count(*) from Devices where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            if (eTime_ExecuteScalarInt(strSQLString, "") > 0)
            {
                strSQLString = "update Devices set FirmwareVersion='" + EscapeSqlValue(FirmwareVersion) + "' where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
                eTime_ExecuteNonQuery(strSQLString, "");
            }
            else
            {
                strSQLString = "select count(*) from VSeriesDeviceFirmware where DeviceSerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
                if (eTime_ExecuteScalarInt(strSQLString, "") == 0)
                {
                    strSQLString = "insert into VSeriesDeviceFirmware(DeviceSerialNumber,DeviceFirmwareVersion) values('" + EscapeSqlValue(SerialNumber) + "','" + EscapeSqlValue(FirmwareVersion) + "')";
                    eTime_ExecuteNonQuery(strSQLString, "");
                }
            }
        }

        /// <summary>
        /// Treats a firmware text as new when it has at least one dot and its leading part is 4 or
        /// more. "4.1.2" and "10.0" give true, "3.9" gives false, and "5" without a dot gives
        /// false. A non-numeric leading part such as "V4.1" makes Convert.ToInt16 throw
        /// FormatException.
        /// </summary>
        public bool IsDeviceNewFirmware(string SerialNumber)
        {
            string strSQLString = "select FirmwareVersion from Devices where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            string strFirmwareVersion = eTime_ExecuteScalarStr(strSQLString,"");
            if(!string.IsNullOrWhiteSpace(strFirmwareVersion))
            {
                if (strFirmwareVersion.Split('.').Length > 1)
                {
                    if (Convert.ToInt16(strFirmwareVersion.Split('.')[0]) >= 4)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Scans a fixed span of 13 months, both ends included, and returns true as soon as
        /// information_schema lists a DeviceLogs_M_YYYY table for one of them. The "M_yyyy" format
        /// gives an unpadded month, matching the names built when logs are stored.
        /// </summary>
        public bool IsOlderDeviceLogsExists()
        {
            DateTime dtFromDate = Convert.ToDateTime("2021-05-01");
            DateTime dtToDate = Convert.ToDateTime("2022-05-01");
            for (DateTime Date = dtFromDate; Date <= dtToDate; Date = Date.AddMonths(1))
            {
                string strTableName = "DeviceLogs_" + Date.ToString("M_yyyy");
                string strSQLString = "select count (*)   from information_schema.tables  where table_name = '" + strTableName + "'";
                if(eTime_ExecuteScalarInt(strSQLString,"")>0)
                {
                    return true;
                }
            }
            return false;
        }
        public void UpdateDeviceMachineId(string DeviceId, string MachineId)
        {
            string strSQLString = "update Devices set MachineId='" + EscapeSqlValue(MachineId) + "' where DeviceId=" + SqlInteger(DeviceId);
            eTime_ExecuteNonQuery(strSQLString, "");
        }
        public void UpdateDeviceSerialNumber(string DeviceId, string SerialNumber)
        {
            string strSQLString = "update Devices set SerialNumber='" + EscapeSqlValue(SerialNumber) + "' where DeviceId=" + SqlInteger(DeviceId);
            eTime_ExecuteNonQuery(strSQLString, "");
        }
        public void UpdateDeviceEmail(string DeviceId, string email)
        {
            string strSQLString = "update Devices set email='" + EscapeSqlValue(email) + "' where DeviceId=" + SqlInteger(DeviceId);
            eTime_ExecuteNonQuery(strSQLString, "");
        }

        /// <summary>
        /// Stores the OpStamp and refreshes LastPing to the server's local time. The
        /// DeviceManagement variant below changes only the stamp.
        /// </summary>
        public void UpdatePushDeviceOPStamp(string SerialNumber, string OPStamp)
        {
            string strSQLString = "update Devices set OpStamp='" + EscapeSqlValue(OPStamp) + "',LastPing=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }

        public void UpdatePushDeviceOPStampDeviceManagement(string SerialNumber, string OPStamp)
        {
            string strSQLString = "update Devices set OpStamp='" + EscapeSqlValue(OPStamp) + "' where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }
        /// <summary>
        /// Writes to operationStamp, a different column from the OpStamp updated by the two methods
        /// above.
        /// </summary>
        public void UpdatePushDeviceOPerationStampAndroidDevice(string SerialNumber, string OperationStamp)
        {
            string strSQLString = "update Devices set operationStamp='" + EscapeSqlValue(OperationStamp) + "' where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            eTime_ExecuteNonQuery(strSQLString, "");
        }

        /// <summary>
        /// FilterExpression is pasted in unchanged and immediately followed by "and", so the caller
        /// supplies the condition text together with its trailing space. The end date is extended
        /// to 23:59:59 so the whole last day is included.
        /// </summary>
        public void DeleteDeviceLogs(string FilterExpression, DateTime DateTimeFromDate, DateTime DateTimeToDate)
        {
            string strSQLString = "Delete from DeviceLogs where " + FilterExpression + "and LogDate between #" + DateTimeFromDate.ToString("yyyy-MM-dd") + "# and #" + DateTimeToDate.ToString("yyyy-MM-dd") + " 23:59:59#";
            eTime_ExecuteNonQuery(strSQLString, "");

            //Make sure all these records we added into attendance tables, otherwise it will be missed forever.
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryDateRange("", DateTimeFromDate.ToString("yyyy-MM-dd"), DateTimeToDate.ToString("yyyy-MM-dd"), "");

            // Both ends are snapped to the first of their month so the loop visits every monthly
            // table the range touches. For example, a range from the 28th of one month to the 3rd
            // of the month after next deletes from three monthly tables. The full date range is
            // applied in each table.
            DateTime StartDate = Convert.ToDateTime(DateTimeFromDate.ToString("yyyy-MM") + "-01"), EndDate = Convert.ToDateTime(DateTimeToDate.ToString("yyyy-MM") + "-01");

            while (StartDate <= EndDate)
            {
                string strTableName = "DeviceLogs_" + StartDate.ToString("M_yyyy");

                strSQLString = "Delete from " + strTableName + " where " + FilterExpression + "and LogDate between #" + DateTimeFromDate.ToString("yyyy-MM-dd") + "# and #" + DateTimeToDate.ToString("yyyy-MM-dd") + " 23:59:59#";
                eTime_ExecuteNonQuery(strSQLString, "");
                StartDate = StartDate.AddMonths(1);

            }

        }


    }
}

/*
 * Repairs the attendance log schema on demand after a statement against it fails. The method first
 * writes the error and the failing SQL to the log. It then matches the database's error text
 * against known cases for the active DatabaseType. A missing table is created with its indexes
 * (and, on Oracle, an id trigger), and the failed statement is run again. A missing column is
 * added together with the other columns of its group. A deadlock message is dropped without
 * action, and a message that matches no case is thrown again. Most DDL goes through
 * eTime_ExecuteNonQuery; Oracle table creation issues commands on objOleDbConnection directly.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data;
namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, IDisposable
    {
        #region CheckExistenceOfTable

        /// <summary>
        /// Takes the name of the table the failing statement used, that statement's text and the
        /// exception it raised. The branches are tested in order and only the first match runs, so
        /// a message naming two missing columns gets one of them repaired per call. Only the three
        /// table-creation branches rerun SQLQuery; after a column is added, the caller has to issue
        /// the statement again itself. Returning normally means the error was handled; an unmatched
        /// error leaves as a new Exception.
        /// </summary>
        private void CheckExistenceOfTable(string TableName,string SQLQuery,Exception ex)
        {
            // Logged before any matching, so every call is recorded, including ones that end in a
            // rethrow. This log line is also where the original stack trace is kept, since the
            // final throw carries the message alone.
            WriteLog2("Error Occured-->" + ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine + SQLQuery);
            // Kept because ex may be replaced below for Oracle. The rethrow at the end uses this
            // reference, so the caller sees the database's message unchanged rather than the
            // quote-swapped copy.
            Exception originalEx = ex;
            // Oracle wraps names in double quotes, so they are matched in the same form as the other databases.
            if (DatabaseType == "Oracle") ex = new Exception(ex.Message.Replace('"', '\''));
            //--------------Checking if table AttendanceLogs_0000 exist or not, If does not exist then create the table----------------
            if (ex.Message.Contains("Invalid object name 'AttendanceLogs_") && DatabaseType == "SQL Server")
            {
                // Reached only when the SQL Server message names an object starting with
                // AttendanceLogs_, and that test is case-sensitive. The table created is
                // TableName, not the name in the message, so the caller must pass the same name
                // the failing statement used. AttendanceLogId is IDENTITY(1,1): ids begin at 1,
                // rise by 1, and inserts must leave the column out. The NOT NULL columns must all
                // be given on insert. The list already holds every column the later ALTER branches
                // add for SQL Server.
                string SQLText = "CREATE TABLE dbo." + TableName +
"( AttendanceLogId int IDENTITY(1,1) NOT NULL,"
+"	AttendanceDate datetime NOT NULL,"
+"	EmployeeId int NOT NULL,"
+"	InTime nvarchar(255) NULL,"
+"	InDeviceId nvarchar(255) NULL,"
+"	OutTime nvarchar(255) NULL,"
+"	OutDeviceId nvarchar(255) NULL,"
+"	Duration float NOT NULL,"
+"	LateBy int NOT NULL,"
+"	EarlyBy int NOT NULL,"
+"	IsOnLeave int NOT NULL,"
+"	LeaveTypeId int NULL,"
+"	LeaveTypeId2 int NULL,"
+"	LeaveStatus2 float NULL,"
+"	LeaveType nvarchar(50) NULL,"
+"	LeaveDuration float NULL,"
+"	LeaveStatus float NULL,"
+"	LeaveRemarks nvarchar(4000) NULL,"
+"	IsonSpecialOff int NOT NULL,"
+"	SpecialOffType nvarchar(255) NULL,"
+"	SpecialOffRemark nvarchar(4000) NULL,"
+"	SpecialOffDuration int NULL,"
+"	WeeklyOff int NOT NULL,"
+"	Holiday int NOT NULL,"
+"	PunchRecords ntext NOT NULL,"
+"	PunchDirections ntext NULL,"
+"	PunchDevicesName ntext NULL,"
+"	ShiftId int NOT NULL,"
+"	Present float NOT NULL,"
+"	Absent float NOT NULL,"
+ "	DailyLateLOP float NOT NULL,"
+ "DailyEarlyLOP float NOT NULL,"
+"	DetailedStatus varchar(500) NULL,"
+"	Status varchar(255) NOT NULL,"
+"	DetailedStatusCode varchar(500) NULL,"
+"	StatusCode nvarchar(255) NOT NULL,"
+"	P1Status nvarchar(255) NULL,"
+"	P2Status nvarchar(255) NULL,"
+"	P3Status nvarchar(255) NULL,"
+"	OverTime int NOT NULL,"
+"	OverTimeE int NOT NULL,"
+"	MissedOutPunch int NOT NULL,"
+"	MissedInPunch int NULL,"
+"	Remarks nvarchar(4000) NULL,"
+"	IsOnRestrictedHoliday int NULL,"
+"	IsOnCompOff int NULL,"
+"	IsPartialDay int NULL,"
+"	ReportPunchRecords varchar(4000) NULL,"
+"	SMSFlag int NULL,"
+ "	CompOff float NULL,"
+ "	EarlyByAdjustment int NULL,"
+ "	LateByAdjustment int NULL,"
+ "	ApplicableSession varchar(50) NULL,"
+ "	LateComEarlygoingAdjustment int NULL,"
+ "IsOverTimeOverride int NULL,"
+ "IsPreverseOverTimeOverride int NULL,"
+ "TotalDuration int Null,"
+ "OverTime1 int Null,"
+ "OverTime2 int Null,"
+ "OverTime3 int Null,"
+ "ProductionIncentive int Null,"
+ "ProductionIncentiveHHMM varchar(50) Null," 
+ "BeginTime varchar(50),"
+ "EndTime varchar(50),"
+ "TotalDurationInHHMM  varchar(50),"
+ "DeductedBreakDuration int,"
+ "LateGoingInHHMM  varchar(50),"
+ "DurationHHMM  varchar(50),"
+ "AttendanceDateStr   varchar(50),"
+ "OverTimeHHMM  varchar(50),"
+ "EarlyComingInHHMM  varchar(50),"
+ "ShiftDuration int,"
+ "InTimeDateTime DateTime,"
+ "OutTimeDateTime DateTime,"
+ "Penalty float,"
+ "Break1InTime varchar(50),"
+ "Break1OutTime varchar(50),"
+ "InTimeTemptature varchar(50),"
+ "OutTimeTemptature varchar(50),"
+ "BreakHourDuration int,"
+ "P1InTime varchar(50),"
+ "P1OutTime varchar(50),"
+ "P1Duration int,"
+ "P2InTime varchar(50),"
+ "P2OutTime varchar(50),"
+ "P2Duration int,"
+ "ActualHourInTime varchar(50),ActualHourOutTime varchar(50),ActualHourWorked varchar(50),"

+"ComplinFreeInTime Varchar(50),"
+"ComplinFreeTotalDurationInHHMM Varchar(50)	,"
+"ComplinFreeOutTime	 Varchar(50),"
+"ComplinFreeDuration	int,"
+"ComplinFreeLateBy	int,"
+"ComplinFreeEarlyBy	int,"
+"ComplinFreePunchDirections	Varchar(3900),"
+"ComplinFreePunchRecords		Varchar(3900),"
+"ComplinFreeDetailedStatus		 Varchar(50),"
+"ComplinFreeStatus		 Varchar(50),"
+"ComplinFreeDetailedStatusCode		 Varchar(50),"
+"ComplinFreeStatusCode	 Varchar(50),"
+"ComplinFreeOverTime1	int,"
+"ComplinFreeOverTime2	int,"
+"ComplinFreeOverTime	int,"
+"ComplinFreeInTimeDateTime DateTime,"
+"ComplinFreeOutTimeDateTime	DateTime,"
+"ComplinFreeDurationHHMM		 Varchar(50),"
+"ComplinFreeOverTimeHHMM		 Varchar(50),"
+"ComplinFreeOverTime3 int,"
+"ComplinLateGoingInHHMM 	 Varchar(50),"
+"ComplinEarlyComingInHHMM 	 Varchar(50),"
+"ComplinReportPunchRecords		Varchar(3900))";
                // The table must exist before any of the index statements below, which all
                // reference it by name.
                eTime_ExecuteNonQuery(SQLText);
                // Each index is tried in its own try block, so a failure in one does not stop the
                // others from being attempted.
                try
                {
                    // Nonclustered index keyed on EmployeeId then AttendanceDate, with an INCLUDE
                    // list so lookups by employee and date can be served from the index. The ntext
                    // columns are not in the INCLUDE list. If this statement fails for any reason,
                    // the catch below creates the same-named index without INCLUDE.
                    SQLText = "CREATE  NONCLUSTERED INDEX IX_AttendanceDate_EmployeeId_" + TableName + " ON dbo." + TableName + " " +
                        "(EmployeeId ASC,AttendanceDate ASC) " +
                        "INCLUDE (AttendanceLogId, InTime, InDeviceId, OutTime, OutDeviceId, Duration, LateBy, EarlyBy, IsOnLeave, " +
                        "LeaveTypeId,LeaveTypeId2,LeaveStatus2, LeaveType, LeaveDuration,LeaveStatus, ShiftId, Present, Absent, " +
                        "DailyLateLOP, DailyEarlyLOP, DetailedStatus, Status, DetailedStatusCode, StatusCode, P1Status, P2Status, P3Status, OverTime, OverTimeE, " +
                        "MissedOutPunch, MissedInPunch, IsOnRestrictedHoliday, IsOnCompOff, IsPartialDay, " +
                        "SMSFlag, CompOff, EarlyByAdjustment, LateByAdjustment, ApplicableSession, LateComEarlygoingAdjustment, IsOverTimeOverride, IsPreverseOverTimeOverride, TotalDuration," +
                        "OverTime1, OverTime2,OverTime3,ProductionIncentive,ProductionIncentiveHHMM, " +
                        "BeginTime, EndTime, TotalDurationInHHMM, DeductedBreakDuration, LateGoingInHHMM, EarlyComingInHHMM, ShiftDuration," +
                        "IsonSpecialOff, SpecialOffType, WeeklyOff, Holiday, SpecialOffDuration,ReportPunchRecords," +
                        "SpecialOffRemark,LeaveRemarks,Remarks,InTimeDateTime,OutTimeDateTime,Penalty,DurationHHMM,OverTimeHHMM)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                catch (Exception)
                {
                    // The fallback keeps the same name and key order, so one index of that name
                    // exists whichever path succeeded. This statement is not guarded, so its own
                    // failure leaves the method before the remaining indexes and the retry.
                    SQLText = "CREATE  NONCLUSTERED INDEX IX_AttendanceDate_EmployeeId_" + TableName + " ON dbo." + TableName 
                        + " (EmployeeId ASC,AttendanceDate ASC)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                try
                {
                    // Clustered index on the identity column. Any failure here is ignored and the
                    // table stays usable, only without this index.
                    SQLText = "CREATE CLUSTERED INDEX IX_AttendanceLogId_" + TableName + " ON dbo." + TableName + " " +
                        "(AttendanceLogId ASC)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                catch (Exception) { }

                try
                {
                    // The index name has no TableName suffix. SQL Server scopes index names to
                    // their table, so each AttendanceLogs table can hold one of this name. The
                    // index is keyed on AttendanceDate and includes EmployeeId, IsonSpecialOff and
                    // StatusCode for scans by date.
                    SQLText = "CREATE NONCLUSTERED INDEX [IX_EmployeeId_IsonSpecialOff_StatusCode]" +
"ON [dbo].[" + TableName + "] ([AttendanceDate])" +
"INCLUDE ([EmployeeId],[IsonSpecialOff],[StatusCode])";
                    eTime_ExecuteNonQuery(SQLText);
                }
                catch (Exception) 
                {
                    // Same fallback pattern as the first index: the key is kept and the INCLUDE
                    // part is dropped. This statement is unguarded as well.
                    SQLText = "CREATE NONCLUSTERED INDEX [IX_EmployeeId_IsonSpecialOff_StatusCode]" +
"ON [dbo].[" + TableName + "] ([AttendanceDate])";
                    eTime_ExecuteNonQuery(SQLText);
                }

                // The failed statement is retried only after the table and its indexes exist. With
                // an empty or whitespace query, nothing is rerun.
                if (!string.IsNullOrWhiteSpace(SQLQuery))
                {
                    eTime_ExecuteNonQuery(SQLQuery);
                }
            }
            else if (ex.Message.Contains("cannot find the input table or query 'AttendanceLogs_") && DatabaseType == "MS Access")
            {
                // Access branch, entered only when the message names an input table starting with
                // AttendanceLogs_ (case-sensitive) and DatabaseType is MS Access. No schema prefix
                // is used. AUTOINCREMENT gives AttendanceLogId its values, and the trailing
                // constraint, named TableName plus _PK, makes it the primary key. Flag columns use
                // YesNo and long text fields use Memo.
                string SQLText = "CREATE TABLE " + TableName +
"( AttendanceLogId AUTOINCREMENT Not Null,"
+ "	AttendanceDate datetime,"
+ "	EmployeeId Long,"
+ "	InTime text(255),"
+ "	InDeviceId Long,"
+ "	OutTime text(255),"
+ "	OutDeviceId Long,"
+ "	Duration float,"
+ "	LateBy Long,"
+ "	EarlyBy Long,"
+ "	IsOnLeave YesNo,"
+ "	LeaveTypeId Long,"
+ "	LeaveTypeId2 Long,"
+ "	LeaveType text(50),"
+ "	LeaveDuration Number,"
+ "	LeaveStatus2 Number,"
+ "	LeaveStatus Number,"
+ "	LeaveRemarks Memo,"
+ "	IsonSpecialOff YesNo,"
+ "	SpecialOffType text(255),"
+ "	SpecialOffRemark Memo,"
+ "	SpecialOffDuration Long,"
+ "	WeeklyOff Long,"
+ "	Holiday Long,"
+ "	PunchRecords Memo,"
+ "	PunchDirections Memo,"
+ "	PunchDevicesName Memo,"
+ "	ShiftId Long,"
+ "	Present Number,"
+ "	Absent Number,"
+ "	DailyLateLOP Number,"
+"DailyEarlyLOP Number,"
+ "	DetailedStatus text(255),"
+ "	Status text(255),"
+ "	DetailedStatusCode text(255),"
+ "	StatusCode text(255),"
+ "	P1Status text(255),"
+ "	P2Status text(255),"
+ "	P3Status text(255),"
+ "	OverTime Long,"
+ "	OverTimeE Long,"
+ "	MissedOutPunch YesNo,"
+ "	MissedInPunch YesNo,"
+ "	Remarks Memo,"
+ "	IsOnRestrictedHoliday YesNo,"
+ "	IsOnCompOff YesNo,"
+ "	IsPartialDay YesNo,"
+ "	ReportPunchRecords Memo,"
+ "	SMSFlag YesNo,"
+"	CompOff Number,"
+"	EarlyByAdjustment Number,"
+"	LateByAdjustment Number,"
+ "	OverTime1 Number,"
+ "	OverTime2 Number,"
+ "	OverTime3 Number,"
+ "ProductionIncentive Number,"
+ "ProductionIncentiveHHMM text(50),"
+ "	ApplicableSession text(50),"
+ "	LateComEarlygoingAdjustment Number,"
+ "IsOverTimeOverride Number,"
+ "IsPreverseOverTimeOverride Number,"
+ "TotalDuration Long,"
+ "BeginTime text(50),"
+ "EndTime text(50),"
+ "TotalDurationInHHMM  text(50),"
+ "DeductedBreakDuration Number,"
+ "LateGoingInHHMM  text(50),"
+ "DurationHHMM  text(50),"
+ "AttendanceDateStr   text(50),"
+ "OverTimeHHMM  text(50),"
+ "EarlyComingInHHMM  text(50),"
+ "ShiftDuration Number,"
+ "InTimeDateTime DateTime,"
+ "OutTimeDateTime DateTime,"
+ "Penalty Number,"

+"ComplinFreeInTime Text(50),"
+"ComplinFreeTotalDurationInHHMM Text(50)	,"
+"ComplinFreeOutTime	 Text(50),"
+"ComplinFreeDuration	int,"
+"ComplinFreeLateBy	int,"
+"ComplinFreeEarlyBy	int,"
+"ComplinFreePunchDirections	Text,"
+"ComplinFreePunchRecords		Text,"
+"ComplinFreeDetailedStatus		 Text(50),"
+"ComplinFreeStatus		 Text(50),"
+"ComplinFreeDetailedStatusCode		 Text(50),"
+"ComplinFreeStatusCode	 Text(50),"
+"ComplinFreeOverTime1	int,"
+"ComplinFreeOverTime2	int,"
+"ComplinFreeOverTime	int,"
+"ComplinFreeInTimeDateTime DateTime,"
+"ComplinFreeOutTimeDateTime	DateTime,"
+"ComplinFreeDurationHHMM		 Text(50),"
+"ComplinFreeOverTimeHHMM		 Text(50),"
+"ComplinFreeOverTime3 int,"
+"ComplinLateGoingInHHMM 	 Text(50),"
+"ComplinEarlyComingInHHMM 	 Text(50),"
+"ComplinReportPunchRecords		Text,"

+"Constraint " + TableName + "_PK Primary Key (AttendanceLogId))";
                // A single statement creates the table and its key; this branch creates no further
                // index, unlike the SQL Server one.
                eTime_ExecuteNonQuery(SQLText);

                // Same retry as the SQL Server branch: the original statement runs against the new
                // table when one was given.
                if (!string.IsNullOrWhiteSpace(SQLQuery))
                {
                    eTime_ExecuteNonQuery(SQLQuery);
                }
            }
            else if (ex.Message.ToLower().Contains("does not exist") && DatabaseType == "Oracle")
            {
                // Oracle table creation uses objOleDbConnection directly instead of
                // eTime_ExecuteNonQuery, so the connection is opened here first when its state is
                // Broken or Closed. Any other state is left as is.
                if (objOleDbConnection.State == ConnectionState.Broken || objOleDbConnection.State == ConnectionState.Closed)
                { objOleDbConnection.Open(); }

                // Uppercased because Oracle stores unquoted names in upper case; the table,
                // trigger, constraint and index names built below all come from this value. The
                // test above matches any Oracle message containing "does not exist" in any case,
                // not only one naming an AttendanceLogs table.
                TableName = TableName.ToUpper();

                // Creates the table with ATTENDANCELOGID as a plain NUMBER(10,0) primary key. No
                // identity is declared, so the trigger below supplies the ids. The constraint is
                // named from the uppercased TableName plus _PK.
                new OleDbCommand(@"create TABLE " + TableName +
@"(ATTENDANCELOGID NUMBER(10,0) NOT NULL ENABLE,
ATTENDANCEDATE DATE NOT NULL ENABLE,
EMPLOYEEID NUMBER(10,0) NOT NULL ENABLE,
INTIME VARCHAR2(255),
INDEVICEID VARCHAR2(255),
OUTTIME VARCHAR2(255),
OUTDEVICEID VARCHAR2(255),
DURATION FLOAT(126) NOT NULL ENABLE,
LATEBY NUMBER(10,0) NOT NULL ENABLE,
	EARLYBY NUMBER(10,0) NOT NULL ENABLE,
ISONLEAVE NUMBER(10,0) NOT NULL ENABLE,
LEAVETYPEID2 NUMBER(10,0),
LEAVETYPEID NUMBER(10,0),
	LEAVETYPE VARCHAR2(50),
LEAVEDURATION FLOAT(126),
LEAVESTATUS2 NUMBER(18,0),
LEAVESTATUS NUMBER(18,0),
LEAVEREMARKS VARCHAR2(1000),
ISONSPECIALOFF NUMBER(10,0) NOT NULL ENABLE,
SPECIALOFFTYPE VARCHAR2(255),
SPECIALOFFREMARK VARCHAR2(1000),
SPECIALOFFDURATION NUMBER(10,0),
WEEKLYOFF NUMBER(10,0) NOT NULL ENABLE,
HOLIDAY NUMBER(10,0) NOT NULL ENABLE,
PUNCHRECORDS VARCHAR2(4000) NOT NULL ENABLE,
PUNCHDIRECTIONS VARCHAR2(500),
PUNCHDEVICESNAME VARCHAR2(500),
SHIFTID NUMBER(10,0) NOT NULL ENABLE,
PRESENT FLOAT(126) NOT NULL ENABLE,
ABSENT FLOAT(126) NOT NULL ENABLE,
DETAILEDSTATUS VARCHAR2(500),
STATUS VARCHAR2(255) NOT NULL ENABLE,
DETAILEDSTATUSCODE VARCHAR2(500),
STATUSCODE VARCHAR2(255) NOT NULL ENABLE,
P1STATUS VARCHAR2(255),
P2STATUS VARCHAR2(255),
P3STATUS VARCHAR2(255),
	OVERTIME NUMBER(10,0) NOT NULL ENABLE,
OVERTIMEE NUMBER(10,0) NOT NULL ENABLE,
MISSEDOUTPUNCH NUMBER(10,0) NOT NULL ENABLE,
MISSEDINPUNCH NUMBER(10,0),
REMARKS VARCHAR2(1000),
ISONRESTRICTEDHOLIDAY NUMBER(10,0),
ISONCOMPOFF NUMBER(10,0),
ISPARTIALDAY NUMBER(10,0),
REPORTPUNCHRECORDS VARCHAR2(500), 
	SMSFLAG NUMBER(10,0),
OVERTIME1 NUMBER(10,0),
OVERTIME2 NUMBER(10,0),
OVERTIME3 NUMBER(10,0),

PRODUCTIONINCENTIVE NUMBER(10,0),
PRODUCTIONINCENTIVEHHMM VARCHAR2(50),
ISOVERTIMEOVERRIDE NUMBER(10,0),
ISPREVERSEOVERTIMEOVERRIDE NUMBER(10,0),
 COMPOFF NUMBER(10,2),
APPLICABLESESSION VARCHAR2(50),
LATEBYADJUSTMENT NUMBER(10,0),
EARLYBYADJUSTMENT NUMBER(10,0),
LATECOMEARLYGOINGADJUSTMENT NUMBER(10,0),
DAILYLATELOP NUMBER(10,2),
DAILYEARLYLOP NUMBER(10,2),
TOTALDURATION NUMBER(10,0),
BEGINTIME VARCHAR2(50),
ENDTIME VARCHAR2(50),
TOTALDURATIONINHHMM  VARCHAR2(50),
DEDUCTEDBREAKDURATION NUMBER(10,0),
LATEGOINGINHHMM  VARCHAR2(50),
ATTENDANCEDATESTR   VARCHAR2(50),
DURATIONHHMM  VARCHAR2(50),
OVERTIMEHHMM  VARCHAR2(50),
EARLYCOMINGINHHMM  VARCHAR2(50),
SHIFTDURATION NUMBER(10,0),
INTIMEDATETIME DATE,
OUTTIMEDATETIME DATE,
PENALTY FLOAT(126),
BREAK1INTIME VARCHAR2(50),
INTIMETEMPTATURE VARCHAR2(50),
OUTTIMETEMPTATURE VARCHAR2(50),
BREAK1OUTTIME VARCHAR2(50),
BREAKHOURDURATION NUMBER(10,0),
P1INTIME VARCHAR2(50),
P1OUTTIME VARCHAR2(50),
P1DURATION NUMBER(10,0),
P2INTIME VARCHAR2(50),
P2OUTTIME VARCHAR2(50),
P2DURATION NUMBER(10,0),
COMPLINFREE NUMBER(10,0),
IME VARCHAR2(50)	,
COMPLINFREEOUTTIME	 VARCHAR2(50),
COMPLINFREEDURATION	NUMBER(10,0),
COMPLINFREELATEBY	NUMBER(10,0),
COMPLINFREEEARLYBY	NUMBER(10,0),
COMPLINFREEPUNCHDIRECTIONS	VARCHAR2(3900),
COMPLINFREEPUNCHRECORDS		VARCHAR2(3900),
COMPLINFREEDETAILEDSTATUS		 VARCHAR2(50),
COMPLINFREESTATUS		 VARCHAR2(50),
COMPLINFREEDETAILEDSTATUSCODE		 VARCHAR2(50),
COMPLINFREESTATUSCODE	 VARCHAR2(50),
COMPLINFREEOVERTIME1	NUMBER(10,0),
COMPLINFREEOVERTIME2	NUMBER(10,0),
COMPLINFREEOVERTIME	NUMBER(10,0),

	IMEDATE DATE,
COMPLINFREEOUTTIMEDATE	DATE,
COMPLINFREEDURATIONHHMM		 VARCHAR2(50),
COMPLINFREEOVERTIMEHHMM		 VARCHAR2(50),
COMPLINFREEOVERTIME3 NUMBER(10,0),
COMPLINLATEGOINGINHHMM 	 VARCHAR2(50),
COMPLINEARLYCOMINGINHHMM 	 VARCHAR2(50),
COMPLINREPORTPUNCHRECORDS		VARCHAR2(3900),
COMPLINFREEOUTTIMEDATETIME DATE,
COMPLINFREEINTIMEDATETIME DATE,
COMPLINFREETOTALDURATIONINHHMM VARCHAR2(50),
COMPLINFREEINTIME VARCHAR2(50),
CONSTRAINT " + TableName + "_PK PRIMARY KEY (ATTENDANCELOGID) ENABLE   )", objOleDbConnection).ExecuteNonQuery();

                // Before each insert that leaves ATTENDANCELOGID null, the trigger sets it to the
                // current maximum plus one, with NVL turning an empty table's null maximum into 0.
                // Example: on an empty table the first row gets NVL(NULL,0)+1 = 1; with a maximum
                // of 41, the next row gets 42. Rows inserted with an explicit id skip the trigger
                // because of the WHEN clause. CREATE OR REPLACE lets this run even if a trigger of
                // that name already exists.
                new OleDbCommand("CREATE OR REPLACE TRIGGER  TGR_" + TableName +
@"  BEFORE insert on " + TableName + @" for each row  WHEN (new.ATTENDANCELOGID IS NULL) begin SELECT (SELECT NVL(MAX(ATTENDANCELOGID),0)+1  FROM " + TableName + @") INTO :new.ATTENDANCELOGID FROM   dual; end;", objOleDbConnection).ExecuteNonQuery();

                // Enables the trigger just created, so id assignment is active before the failed
                // statement is retried below.
                new OleDbCommand(@"ALTER TRIGGER TGR_" + TableName +
@" ENABLE", objOleDbConnection).ExecuteNonQuery();

                // Plain, non-unique index on employee then date, so nothing in this branch stops
                // two rows for the same employee and date.
                new OleDbCommand("create index UIDX_" + TableName + " ON " + TableName + @"(EMPLOYEEID,ATTENDANCEDATE)", objOleDbConnection).ExecuteNonQuery();

                // The retry goes through eTime_ExecuteNonQuery, unlike the DDL above.
                if (!string.IsNullOrWhiteSpace(SQLQuery))
                {
                    eTime_ExecuteNonQuery(SQLQuery);
                }
            }
            else if (ex.Message.ToUpper().Contains("'TOTALDURATION'"))
            {
                // From here on, each branch handles one missing column or column group reported by
                // name. The test runs on the uppercased message and includes the surrounding
                // single quotes, so 'TOTALDURATION' matches a message naming TotalDuration but not
                // one naming TotalDurationInHHMM, where the closing quote comes later. On Oracle,
                // the quotes come from the swap at the top of the method. A DatabaseType other
                // than the three adds nothing and returns normally.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                
                    // Access type Long; SQL Server gets int and Oracle NUMBER(10,0), the same
                    // types the create-table statements above use for this column.
                    SQLText = "ALTER TABLE " + TableName + " Add TotalDuration Long";
                    eTime_ExecuteNonQuery(SQLText);
                
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add TotalDuration int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    // Oracle names are uppercased and the column list is wrapped in parentheses,
                    // the form Oracle's ADD clause takes for one or more columns.
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (TOTALDURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'DAILYLATELOP'"))
            {
                // DailyLateLOP holds fractional values: float on SQL Server, NUMBER(10,2) on
                // Oracle, Number on Access.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {

                    SQLText = "ALTER TABLE " + TableName + " Add DailyLateLOP Number";
                    eTime_ExecuteNonQuery(SQLText);

                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add DailyLateLOP float";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (DAILYLATELOP NUMBER(10,2))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'ISPREVERSEOVERTIMEOVERRIDE'"))
            {
                // Same int column on Access and SQL Server. The quoted pattern keeps this name and
                // 'ISOVERTIMEOVERRIDE' from matching each other, because the opening quote must
                // sit directly before the name.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {

                    SQLText = "ALTER TABLE " + TableName + " Add IsPreverseOverTimeOverride int";
                    eTime_ExecuteNonQuery(SQLText);

                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add IsPreverseOverTimeOverride int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (ISPREVERSEOVERTIMEOVERRIDE NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'ISOVERTIMEOVERRIDE'"))
            {
                // Adds IsOverTimeOverride alone, as an integer column on every database type.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {

                    SQLText = "ALTER TABLE " + TableName + " Add IsOverTimeOverride int";
                    eTime_ExecuteNonQuery(SQLText);

                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add IsOverTimeOverride int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (ISOVERTIMEOVERRIDE NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'DAILYEARLYLOP'"))
            {
                // Pairs with the DailyLateLOP branch and uses the same fractional types.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {

                    SQLText = "ALTER TABLE " + TableName + " Add DailyEarlyLOP Number";
                    eTime_ExecuteNonQuery(SQLText);

                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add DailyEarlyLOP float";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (DAILYEARLYLOP NUMBER(10,2))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'BEGINTIME'"))
            {
                // The message only has to name BeginTime, but seven columns are added in one
                // statement: BeginTime, EndTime, TotalDurationInHHMM, DeductedBreakDuration,
                // LateGoingInHHMM, EarlyComingInHHMM and ShiftDuration. The statement relies on
                // none of the seven being present yet. ShiftDuration also has its own branch
                // below.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add BeginTime text(50),EndTime text(50),TotalDurationInHHMM  text(50),DeductedBreakDuration Number,LateGoingInHHMM  text(50),EarlyComingInHHMM  text(50),ShiftDuration Number";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add BeginTime varchar(50),EndTime varchar(50),TotalDurationInHHMM  varchar(50),DeductedBreakDuration int,LateGoingInHHMM  varchar(50),EarlyComingInHHMM  varchar(50),ShiftDuration int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (BEGINTIME VARCHAR2(50),ENDTIME VARCHAR2(50),TOTALDURATIONINHHMM  VARCHAR2(50),DEDUCTEDBREAKDURATION NUMBER(10,0),LATEGOINGINHHMM  VARCHAR2(50),EARLYCOMINGINHHMM  VARCHAR2(50),SHIFTDURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'OVERTIME1'"))
            {
                // A message naming OverTime1 adds both OverTime1 and OverTime2. A message naming
                // only OverTime2 matches no branch and is rethrown.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add OverTime1 Number,OverTime2 Number";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add OverTime1 int,OverTime2 int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (OVERTIME1 NUMBER(10,0),OVERTIME2 NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'OVERTIME3'"))
            {
                // OverTime3 is handled on its own, apart from the OverTime1 and OverTime2 pair.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add OverTime3 Number";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add OverTime3 int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (OVERTIME3 NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'PRODUCTIONINCENTIVE'"))
            {
                // Adds ProductionIncentive with its HHMM text companion. A message naming only
                // ProductionIncentiveHHMM lacks the closing quote right after PRODUCTIONINCENTIVE,
                // so it falls through.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add ProductionIncentive Number,ProductionIncentiveHHMM text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ProductionIncentive int,ProductionIncentiveHHMM varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (PRODUCTIONINCENTIVE NUMBER(10,0),PRODUCTIONINCENTIVEHHMM VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'SHIFTDURATION'"))
            {
                // Adds ShiftDuration alone, for a table that is missing only this column and not
                // the rest of the BeginTime group.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add ShiftDuration Number";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ShiftDuration int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (SHIFTDURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'INTIMEDATETIME'"))
            {
                // The in and out timestamps are added together as date-time columns (DATE on
                // Oracle). A message naming only OutTimeDateTime is not matched.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add InTimeDateTime DateTime,OutTimeDateTime DateTime";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add InTimeDateTime DateTime,OutTimeDateTime DateTime";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (INTIMEDATETIME DATE,OUTTIMEDATETIME DATE)";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'PENALTY'"))
            {
                // Penalty is fractional: float on SQL Server, FLOAT(126) on Oracle, Number on
                // Access.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add Penalty Number";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add Penalty float";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (PENALTY FLOAT(126))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'DURATIONHHMM'"))
            {
                // Naming DurationHHMM adds it together with OverTimeHHMM. A table lacking only
                // OverTimeHHMM is handled by the next branch.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                { 
                    SQLText = "ALTER TABLE " + TableName + " Add DurationHHMM text(50),OverTimeHHMM text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add DurationHHMM  varchar(50),OverTimeHHMM  varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (DURATIONHHMM  VARCHAR2(50),OVERTIMEHHMM  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'OVERTIMEHHMM'"))
            {
                // Reached only when the message does not name 'DURATIONHHMM', so a message naming
                // both columns goes to the branch above.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add OverTimeHHMM text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add OverTimeHHMM  varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (OVERTIMEHHMM  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'ATTENDANCEDATESTR'"))
            {
                // Adds the text date column AttendanceDateStr, 50 characters on every database
                // type.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add AttendanceDateStr text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add AttendanceDateStr  varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (ATTENDANCEDATESTR  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'LEAVETYPEID2'"))
            {
                // Naming LeaveTypeId2 also adds LeaveStatus2; on Oracle both are NUMBER(10,0). A
                // message naming only LeaveStatus2 is not matched.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add LeaveTypeId2 Long,LeaveStatus2 Number";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add LeaveTypeId2  int,LeaveStatus2 float";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (LEAVETYPEID2  Number(10,0),LEAVESTATUS2  Number(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("COMMUNICATION BUFFER RESOURCES WITH ANOTHER PROCESS AND HAS BEEN CHOSEN AS THE DEADLOCK VICTIM"))
            { 
            }
            else if (ex.Message.ToUpper().Contains("'BREAK1INTIME'"))
            {
                // Tested only after the deadlock case above, whose empty body makes the method
                // return normally, so the caller goes on as if the error had been handled. This
                // branch adds Break1InTime alone as 50-character text.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add Break1InTime text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add Break1InTime  varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (BREAK1INTIME  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'BREAK1OUTTIME'"))
            {
                // Break1OutTime has its own branch and is not added along with Break1InTime.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add Break1OutTime text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add Break1OutTime  varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (BREAK1OUTTIME  VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'BREAKHOURDURATION'"))
            {
                // BreakHourDuration is an integer on every database type: int on Access and SQL
                // Server, NUMBER(10,0) on Oracle.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add BreakHourDuration int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add BreakHourDuration  int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (BREAKHOURDURATION  NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'P1INTIME'"))
            {
                // Naming P1InTime adds six columns at once: in, out and duration for both P1 and
                // P2. The statement relies on none of them existing, and a message naming only one
                // of the other five matches no branch.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add P1InTime Text(50),P1OutTime Text(50),P1Duration int,P2InTime Text(50),P2OutTime Text(50),P2Duration int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add P1InTime varchar(50),P1OutTime varchar(50),P1Duration int,P2InTime varchar(50),P2OutTime varchar(50),P2Duration int";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (P1INTIME VARCHAR2(50),P1OUTTIME VARCHAR2(50),P1DURATION NUMBER(10,0),P2INTIME VARCHAR2(50),P2OUTTIME VARCHAR2(50),P2DURATION NUMBER(10,0))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("ACTUALHOURINTIME") || ex.Message.ToUpper().Contains("ACTUALHOUROUTTIME") 
                || ex.Message.ToUpper().Contains("ACTUALHOURWORKED"))
            {
                // Unlike the other column tests, this one has no surrounding quotes and accepts
                // any of three names. A message that mentions ActualHourInTime, ActualHourOutTime
                // or ActualHourWorked anywhere adds all three text columns.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ActualHourInTime Text(50),ActualHourOutTime Text(50),ActualHourWorked Text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ActualHourInTime varchar(50),ActualHourOutTime varchar(50),ActualHourWorked varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (ACTUALHOURINTIME VARCHAR2(50),ACTUALHOUROUTTIME VARCHAR2(50),ACTUALHOURWORKED VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'COMPLINFREEINTIME'"))
            {
                // Naming ComplinFreeInTime adds the whole ComplinFree group in one statement. The
                // punch fields use unbounded Text on Access, Varchar(3900) on SQL Server and
                // VARCHAR2(3900) on Oracle. The group includes ComplinFreeInTimeDateTime, whose
                // quoted name does not match this test because of the quote placement.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ComplinFreeInTime Text(50),ComplinFreeTotalDurationInHHMM Text(50)	,ComplinFreeOutTime	 Text(50),ComplinFreeDuration	int,ComplinFreeLateBy	int,ComplinFreeEarlyBy	int,ComplinFreePunchDirections	Text,ComplinFreePunchRecords		Text,ComplinFreeDetailedStatus		 Text(50),ComplinFreeStatus		 Text(50),ComplinFreeDetailedStatusCode		 Text(50),ComplinFreeStatusCode	 Text(50),ComplinFreeOverTime1	int,ComplinFreeOverTime2	int,ComplinFreeOverTime	int,ComplinFreeInTimeDateTime DateTime,ComplinFreeOutTimeDateTime	DateTime,ComplinFreeDurationHHMM		 Text(50),ComplinFreeOverTimeHHMM		 Text(50),ComplinFreeOverTime3 int,ComplinLateGoingInHHMM 	 Text(50),ComplinEarlyComingInHHMM 	 Text(50),ComplinReportPunchRecords		Text";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ComplinFreeInTime Varchar(50),ComplinFreeTotalDurationInHHMM Varchar(50)	,ComplinFreeOutTime	 Varchar(50),ComplinFreeDuration	int,ComplinFreeLateBy	int,ComplinFreeEarlyBy	int,ComplinFreePunchDirections	Varchar(3900),ComplinFreePunchRecords		Varchar(3900),ComplinFreeDetailedStatus		 Varchar(50),ComplinFreeStatus		 Varchar(50),ComplinFreeDetailedStatusCode		 Varchar(50),ComplinFreeStatusCode	 Varchar(50),ComplinFreeOverTime1	int,ComplinFreeOverTime2	int,ComplinFreeOverTime	int,ComplinFreeInTimeDateTime DateTime,ComplinFreeOutTimeDateTime	DateTime,ComplinFreeDurationHHMM		 Varchar(50),ComplinFreeOverTimeHHMM		 Varchar(50),ComplinFreeOverTime3 int,ComplinLateGoingInHHMM 	 Varchar(50),ComplinEarlyComingInHHMM 	 Varchar(50),ComplinReportPunchRecords		Varchar(3900)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (COMPLINFREEINTIME VARCHAR2(50),COMPLINFREETOTALDURATIONINHHMM VARCHAR2(50)	,COMPLINFREEOUTTIME	 VARCHAR2(50),COMPLINFREEDURATION	NUMBER(10,0),COMPLINFREELATEBY	NUMBER(10,0),COMPLINFREEEARLYBY	NUMBER(10,0),COMPLINFREEPUNCHDIRECTIONS	VARCHAR2(3900),COMPLINFREEPUNCHRECORDS		VARCHAR2(3900),COMPLINFREEDETAILEDSTATUS		 VARCHAR2(50),COMPLINFREESTATUS		 VARCHAR2(50),COMPLINFREEDETAILEDSTATUSCODE		 VARCHAR2(50),COMPLINFREESTATUSCODE	 VARCHAR2(50),COMPLINFREEOVERTIME1	NUMBER(10,0),COMPLINFREEOVERTIME2	NUMBER(10,0),COMPLINFREEOVERTIME	NUMBER(10,0),COMPLINFREE NUMBER(10,0), IMEDATE DATE,COMPLINFREEOUTTIMEDATE	DATE,COMPLINFREEDURATIONHHMM		 VARCHAR2(50),COMPLINFREEOVERTIMEHHMM		 VARCHAR2(50),COMPLINFREEOVERTIME3 NUMBER(10,0),COMPLINLATEGOINGINHHMM 	 VARCHAR2(50),COMPLINEARLYCOMINGINHHMM 	 VARCHAR2(50),COMPLINREPORTPUNCHRECORDS		VARCHAR2(3900))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'COMPLINFREEOUTTIMEDATETIME'"))
            {
                // Reached when the message names ComplinFreeOutTimeDateTime. Both it and
                // ComplinFreeInTimeDateTime are added, so a message naming only the in column does
                // not reach this branch.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ComplinFreeOutTimeDateTime datetime,ComplinFreeInTimeDateTime datetime";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add ComplinFreeOutTimeDateTime datetime,ComplinFreeInTimeDateTime datetime";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (COMPLINFREEOUTTIMEDATETIME DATE,COMPLINFREEINTIMEDATETIME DATE)";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else if (ex.Message.ToUpper().Contains("'INTIMETEMPTATURE'"))
            {
                // InTimeTemptature and OutTimeTemptature are added together as 50-character text.
                // Only a message naming the in column reaches here; any other message falls to the
                // final rethrow.
                string SQLText = "";
                if (DatabaseType == "MS Access")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add InTimeTemptature Text(50),OutTimeTemptature Text(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "SQL Server")
                {
                    SQLText = "ALTER TABLE " + TableName + " Add InTimeTemptature varchar(50),OutTimeTemptature varchar(50)";
                    eTime_ExecuteNonQuery(SQLText);
                }
                else if (DatabaseType == "Oracle")
                {
                    SQLText = "ALTER TABLE " + TableName.ToUpper() + @" ADD (INTIMETEMPTATURE VARCHAR2(50),OUTTIMETEMPTATURE VARCHAR2(50))";
                    eTime_ExecuteNonQuery(SQLText);
                }
            }
            else
                throw new Exception(originalEx.Message);
        }

        #endregion CheckExistenceOfTable
    }
}

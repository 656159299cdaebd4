/*
 * Upgrades a database schema from Smart Office Suite 8.7 to 8.8 when the version on the passed-in
 * MasterDetail contains the 8.7 string. It adds columns and tables for comp-off, shift allowance,
 * payroll and manager reminder data, writing the SQL for whichever of MS Access, SQL Server or
 * Oracle DatabaseGlobal.DatabaseType names. It then adds three VisibleInvisibleOpESS screen rows,
 * only where each is missing. Last, it writes the 8.8 version to MasterSettings and to the ref
 * object, so later checks on that same object see 8.8 without rereading the database.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using ralroNor.ClassObj;
using System.Data.OracleClient;
using System.Security.Cryptography;


namespace ralroNor.Data_Access_Layler
{
   public partial class LoginDAL :eTimeMate.DatabaseGlobal
    {


       /// <summary>
       /// Does its work only through side effects on the database and on objMasterDetail, which is
       /// passed by ref so the new version is written back to the caller's object. The returned
       /// string is empty on every path.
       /// </summary>
       private string OfficueSuite87to88(ref ClassObj.MasterDetail objMasterDetail)
       {
           // One query variable is reused for every statement; each assignment replaces the
           // previous SQL before it is executed.
           string Squery = string.Empty;
           // Any version string that lacks this text skips the whole block, so the method changes
           // nothing and returns an empty string.
           if (objMasterDetail.Version.Contains("Smart Office Suite 8.7"))
           {

               // The Access branch uses Jet types: AUTOINCREMENT for keys, Text(n) for bounded
               // strings, Memo for long text and float for amounts.
               if (eTimeMate.DatabaseGlobal.DatabaseType == "MS Access")
               {
                   // Schema statements run through the TryCatch variant, while the seed inserts
                   // further down use plain eTime_ExecuteNonQuery.
                   Squery = "  Alter table categories Add IsCalHalfCompOffNormalOT int,IsCalNoCompOffNormalOT int,CalHalfCompOffNormalOTMins int,CalNoCompOffNormalOTMins int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "Alter table AttendanceLogs Add ApplicableSession Text(50)";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "  alter table PRoll_SalaryStructureHeads Add IsCalOnPayrollProcess int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "  Alter table categories Add IsAutoGrantCompOff int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // Access declares the key column as AUTOINCREMENT Not Null Primary key, while
                   // the SQL Server version only marks it IDENTITY(1,1).
                   Squery = "CREATE TABLE EmployeeCompOffAutoGrant(EmployeeCompOffAutoGrantId AUTOINCREMENT Not Null Primary key,  CompOffGrantDate DateTime,EmployeeId int,EligibleCompOff float)";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table PRoll_EmployeeArrearAmount Add ESIGrossAmount float,SuppEmployeeESIAmount float,SuppEmployerESIAmount float";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "  CREATE TABLE Proll_EmployeeShiftAllowance(EmployeeShiftAllowanceId AUTOINCREMENT Not Null Primary key,  AttendanceDate DateTime,EmployeeId int,ShiftId int,Present float,Remarks Text(200),ManagerRemarks Text(200),AppliedDate DateTime,IsApproved int,ApprovedDate DateTime,ApprovedBy Text(50))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table Proll_masterCompany Add FullPayMultiShiftId int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table Proll_journalvoucher  Add IsNetEarning int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table PRoll_ActualEmployeePF_ESI_PT_Deductions  Add CurrentMonthSurcharge float";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " Alter table PRoll_MasterCompany Add IsOTApprovalRequired int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // The table has only the three reminder text columns and no key column.
                   Squery = "CREATE TABLE ManagerReminderSettings(\tManagerReminderSubject Memo ,ManagerReminderBody Memo ,ManagerReminderSignature Memo)";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // Each seed row is guarded by an existence check: when eTime_ExecuteScalarInt
                   // gives 0, the row is inserted, and a row found on a second run is left alone.
                   // For example, if HideNotifier already exists, the select returns 1 and the
                   // insert is skipped, so no duplicate is added.
                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='HideNotifier'";
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       // Access and SQL Server insert from a select of constants; the Oracle
                       // branch uses VALUES instead, because Oracle does not allow a SELECT
                       // without a FROM clause.
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) select 'HideNotifier',1";
                       eTime_ExecuteNonQuery(Squery, "");
                   }

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='SendMailAllReportingManager'"; //JIRA TASK SO-7965 - ADD CC AS ALL REPORTING MANAGER=YES OR NO
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       // This row is seeded with IsVisible 0, while HideNotifier and
                       // HideOutdoorType are seeded with 1.
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) select 'SendMailAllReportingManager',0";
                       eTime_ExecuteNonQuery(Squery, "");

                   }

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='HideOutdoorType'";
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) select 'HideOutdoorType',1";
                       eTime_ExecuteNonQuery(Squery, "");
                   }
               }
               else if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
               {
                   // SQL Server gets the same column set as Access, with varchar in place of Text
                   // and Decimal(10,2) or Decimal(12,2) where Access uses float.
                   Squery = "  Alter table categories Add IsCalHalfCompOffNormalOT int,IsCalNoCompOffNormalOT int,CalHalfCompOffNormalOTMins int,CalNoCompOffNormalOTMins int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "Alter table AttendanceLogs Add ApplicableSession varchar(50)";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "  alter table PRoll_SalaryStructureHeads Add IsCalOnPayrollProcess int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "  Alter table categories Add IsAutoGrantCompOff int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // New SQL Server tables are created in the dbo schema with IDENTITY(1,1) keys.
                   Squery = "CREATE TABLE dbo.EmployeeCompOffAutoGrant(EmployeeCompOffAutoGrantId int IDENTITY(1,1),  CompOffGrantDate DateTime,EmployeeId int,EligibleCompOff Decimal(10,2))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table PRoll_EmployeeArrearAmount Add ESIGrossAmount Decimal(12,2),SuppEmployeeESIAmount Decimal(12,2),SuppEmployerESIAmount Decimal(12,2)";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table Proll_masterCompany Add FullPayMultiShiftId int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // Present is int here, while the Access table stores it as float, so fractional
                   // values only fit the Access column.
                   Squery = "CREATE TABLE dbo.Proll_EmployeeShiftAllowance(EmployeeShiftAllowanceId int  identity(1,1),  AttendanceDate DateTime,EmployeeId int,ShiftId int,Present int,Remarks varchar(200),ManagerRemarks varchar(200),AppliedDate DateTime,IsApproved int,ApprovedDate DateTime,ApprovedBy varchar(50))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table Proll_journalvoucher  Add IsNetEarning int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " alter table PRoll_ActualEmployeePF_ESI_PT_Deductions  Add CurrentMonthSurcharge Decimal(12,2)";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = " Alter table PRoll_MasterCompany Add IsOTApprovalRequired int";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // Reminder text is bounded at 2000 characters here and in Oracle, while Access
                   // uses unbounded Memo columns.
                   Squery = "CREATE TABLE dbo.ManagerReminderSettings(\tManagerReminderSubject varchar(2000),ManagerReminderBody varchar(2000),ManagerReminderSignature varchar(2000))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='HideNotifier'";
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) select 'HideNotifier',1";
                       eTime_ExecuteNonQuery(Squery, "");
                   }

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='SendMailAllReportingManager'"; //JIRA TASK SO-7965 - ADD CC AS ALL REPORTING MANAGER=YES OR NO
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) select 'SendMailAllReportingManager',0";
                       eTime_ExecuteNonQuery(Squery, "");

                   }

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='HideOutdoorType'";
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) select 'HideOutdoorType',1";
                       eTime_ExecuteNonQuery(Squery, "");
                   }
               }
               else if (eTimeMate.DatabaseGlobal.DatabaseType.ToLower() == "oracle")
               {
                   // Oracle needs a parenthesised ADD list, and names are written in uppercase;
                   // Oracle integers are NUMBER(10,0).
                   Squery = "  ALTER TABLE CATEGORIES ADD (ISCALHALFCOMPOFFNORMALOT NUMBER(10,0),ISCALNOCOMPOFFNORMALOT NUMBER(10,0),CALHALFCOMPOFFNORMALOTMINS NUMBER(10,0),CALNOCOMPOFFNORMALOTMINS NUMBER(10,0))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");
                   Squery = "ALTER TABLE ATTENDANCELOGS ADD(APPLICABLESESSION VARCHAR2(50))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "  ALTER TABLE CATEGORIES ADD (ISAUTOGRANTCOMPOFF NUMBER(10,0))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // These PartnerDetails columns are added only in the Oracle branch; the Access
                   // and SQL Server branches have no matching statement.
                   Squery = "  ALTER TABLE PARTNERDETAILS ADD (PINCODE VARCHAR2(50), CITY VARCHAR2(50),MOBILENUMBER VARCHAR2(50),LANDLINENO VARCHAR2(50),PARTNERCOMPANYNAME VARCHAR2(50))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   // The Oracle table has no identity key column, and EMPLOYEEID is declared
                   // NUMBER(10,2) rather than an integer type.
                   Squery = "CREATE TABLE EMPLOYEECOMPOFFAUTOGRANT (COMPOFFGRANTDATE DATE,EMPLOYEEID  NUMBER(10,2),ELIGIBLECOMPOFF NUMBER(10,2))";
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "CREATE TABLE MANAGERREMINDERSETTINGS(MANAGERREMINDERSUBJECT VARCHAR2(2000),MANAGERREMINDERBODY VARCHAR2(2000),MANAGERREMINDERSIGNATURE VARCHAR2(2000))";
                   // The Oracle branch has no statements for PRoll_SalaryStructureHeads,
                   // PRoll_EmployeeArrearAmount, Proll_masterCompany,
                   // Proll_EmployeeShiftAllowance, Proll_journalvoucher or
                   // PRoll_ActualEmployeePF_ESI_PT_Deductions.
                   eTime_ExecuteNonQueryWithTryCatch(Squery, "");

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='HideNotifier'";
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       // Oracle seeds use the VALUES form, with the same names and flags as the
                       // other two branches.
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) values('HideNotifier',1)";
                       eTime_ExecuteNonQuery(Squery, "");
                   }

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='SendMailAllReportingManager'"; //JIRA TASK SO-7965 - ADD CC AS ALL REPORTING MANAGER=YES OR NO
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) values('SendMailAllReportingManager',0)";
                       eTime_ExecuteNonQuery(Squery, "");

                   }

                   Squery = "select 1 from VisibleInvisibleOpESS where ScreenName='HideOutdoorType'";
                   if (eTime_ExecuteScalarInt(Squery, "") == 0)
                   {
                       Squery = "insert into VisibleInvisibleOpESS(ScreenName,IsVisible) values('HideOutdoorType',1)";
                       eTime_ExecuteNonQuery(Squery, "");
                   }
               }

               // With no WHERE clause, this sets Version on every MasterSettings row. It runs
               // after the dialect branch whatever that branch did.
               Squery = "Update MasterSettings set Version='Smart Office Suite 8.8'";
               eTime_ExecuteNonQuery(Squery, "");
               // Updating the ref object keeps the caller's in-memory version in step with the
               // database, so a further check against 8.7 on this object no longer matches.
               objMasterDetail.Version = "Smart Office Suite 8.8";
           }


           // The result is always empty, so callers cannot use it to tell whether the upgrade ran.
           return "";
       }




   }
}

/*
 * Steps a database schema forward one release at a time. Each upgrade method acts only when the
 * version string in objMasterDetail contains its starting release. It then runs the DDL and data
 * statements written for the configured engine (MS Access, SQL Server or Oracle), writes a version
 * string into MasterSettings and copies the same value into objMasterDetail. Because
 * objMasterDetail is passed by ref, a caller running these methods in sequence lets each one see
 * the version the previous one left behind without rereading the table. Some steps also copy
 * global MasterSettings values into new per-category columns, and insert a permission row only
 * when it is missing. A separate method hides self-service menu modules that a cloud installation
 * is not subscribed to.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Data.Common;

using log4net;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;




namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : DatabaseGlobal
    {



        /// <summary>
        /// Upgrades a database whose stored version contains the 20.37 string. It adds an initial
        /// column to employees and their audit table, device-status mail settings and a
        /// delete-on-command flag to MasterSettings, and two formula id columns to the company
        /// payroll table, each in the SQL dialect of the configured engine. On any other version it
        /// changes nothing. Every path returns an empty string.
        /// </summary>
        private string OfficueSuite2037to2038(ref ralroNor.ClassObj.MasterDetail objMasterDetail, bool IsCloudApp)
        {
            String StrSQL = string.Empty;

            // Contains is used rather than equality, so any stored value with this text inside it
            // qualifies, such as the 20.37 string followed by extra characters. A null Version
            // throws a NullReferenceException here, before any statement runs.
            if (objMasterDetail.Version.Contains("Smart Office Suite 20.37"))
            {
                // MS Access and SQL Server are matched by exact, case-sensitive comparison, and
                // Oracle case-insensitively through ToLower. If none matches, no branch runs but
                // the version update below still does. If DatabaseType is null, the first two
                // comparisons are false and the ToLower call in the Oracle test throws.
                if (DatabaseGlobal.DatabaseType == "MS Access")
                {
                    // Access DDL uses Text(n) where the SQL Server branch uses varchar(n). Each
                    // statement goes to the database in its own call, one ALTER or CREATE per
                    // call.
                    StrSQL = "alter table  EmployeesAudit Add EmployeeInitial Text(50)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = "alter table  Employees Add EmployeeInitial Text(50)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    // A single ALTER adds two int columns at once, separated by a comma.
                    StrSQL = "alter table  MasterSettings Add IsSendDeviceStatusOnMail int,DeviceStatusOnMailInterval int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = " alter table MasterSettings Add DelUserInfoOnDelCmd int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    // The Access branch lists AccumulatedBonusFormulaId first, and the SQL Server
                    // branch below lists the same two columns in the opposite order. That affects
                    // only column position, not names or types.
                    StrSQL = "alter table proll_mastercompany add AccumulatedBonusFormulaId int,AccumulatedGratuityFormulaId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                }
                else if (DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // SQL Server counterpart of the Access statements, with varchar(50) for the
                    // initial column on both employee tables.
                    StrSQL = "alter table  EmployeesAudit Add EmployeeInitial varchar(50)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = "alter table  Employees Add EmployeeInitial varchar(50)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = "alter table  MasterSettings Add IsSendDeviceStatusOnMail int,DeviceStatusOnMailInterval int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = " alter table MasterSettings Add DelUserInfoOnDelCmd int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    // Creates the policy-read table for SQL Server only. ComPolicyReadId is an
                    // Identity(1,1) column that starts at 1 and rises by 1 per inserted row, so
                    // inserts must leave it out. The Access and Oracle branches create no such
                    // table.
                    StrSQL = "CREATE TABLE dbo.PRoll_CompanyPolicyRead(ComPolicyReadId int Identity(1,1), CompanyPolicyId int, EmployeeId int, ReadOn DateTime)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = " alter table Proll_MasterCompany Add AccumulatedGratuityFormulaId int,AccumulatedBonusFormulaId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                }
                else if (DatabaseGlobal.DatabaseType.ToLower() == "oracle")
                {
                    // Oracle needs the added columns in parentheses, and uses VARCHAR2 and
                    // NUMBER(10,0) where the other engines use varchar or Text and int. Names are
                    // in upper case, which is how Oracle stores unquoted identifiers.
                    StrSQL = "ALTER TABLE  EMPLOYEESAUDIT ADD (EMPLOYEEINITIAL VARCHAR2(50))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = "ALTER TABLE  EMPLOYEES ADD (EMPLOYEEINITIAL VARCHAR2(50))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = "ALTER TABLE  MASTERSETTINGS ADD (ISSENDDEVICESTATUSONMAIL NUMBER(10,0),DEVICESTATUSONMAILINTERVAL NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    StrSQL = " ALTER TABLE MASTERSETTINGS ADD (DELUSERINFOONDELCMD NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                }
                // Runs after whichever engine branch was taken, and uses the plain execute call
                // rather than the try-catch helper used for the DDL. The UPDATE has no WHERE
                // clause, so every MasterSettings row gets the new version.
                StrSQL = "Update MasterSettings set Version='Smart Office Suite 20.38'";
                this.eTime_ExecuteNonQuery(StrSQL, "");
                // The next method checks objMasterDetail.Version, not the table. Keeping this ref
                // object in step with the database is what lets that method recognise 20.38 as its
                // starting point.
                objMasterDetail.Version = "Smart Office Suite 20.38";
            }
            // The result is always empty, so the upgrade's effect shows only in the database and
            // in objMasterDetail.Version.
            return "";

        }



        /// <summary>
        /// Moves a database containing the 20.38 string to 20.39. It creates the role and
        /// role-permission tables and adds role flag columns. For SQL Server it also adds the
        /// payroll formula columns and an insert date on survey answers. The Oracle branch only
        /// adds the employee-audit initial column.
        /// </summary>
        private string OfficueSuite2038to2039(ref ralroNor.ClassObj.MasterDetail objMasterDetail, bool IsCloudApp)
        {
            String StrSQL = string.Empty;

            if (objMasterDetail.Version.Contains("Smart Office Suite 20.38"))
            {
                if (DatabaseGlobal.DatabaseType == "MS Access")
                {
                    // Adds the same two formula columns that the previous step adds for Access, in
                    // the other order. On a database that went through that step, the columns may
                    // already exist when this runs.
                    StrSQL = " alter table Proll_MasterCompany Add AccumulatedGratuityFormulaId int,AccumulatedBonusFormulaId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // Access declares RoleId as AUTOINCREMENT Not Null Primary key, so Access
                    // assigns its values and rejects duplicates. Remarks is Text(240) here,
                    // against varchar(500) on SQL Server.
                    StrSQL = "CREATE TABLE Roles(RoleId AUTOINCREMENT Not Null Primary key,RoleName Text(50),Remarks Text(240))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "CREATE TABLE RolePermission(RolePermissionId AUTOINCREMENT Not Null Primary key,RoleId int,PermissionId int)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // Must come after the CREATE TABLE above because it alters Roles. It adds
                    // three int flag columns in one statement.
                    StrSQL = "alter table Roles add IsAdmin int,IsManager int,IsComplnFreeLogin int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                }
                else if (DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // On SQL Server, RoleId is an Identity(1,1) column, and this statement
                    // declares no primary key constraint for it.
                    StrSQL = "CREATE TABLE dbo.Roles(RoleId int Identity(1,1), RoleName varchar(50), Remarks varchar(500))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "CREATE TABLE dbo.RolePermission(RolePermissionId int Identity(1,1),RoleId int,PermissionId int)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // As in the Access branch, this ALTER depends on Roles having been created by
                    // the statement above.
                    StrSQL = "alter table Roles add IsAdmin int,IsManager int,IsComplnFreeLogin int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = " alter table Proll_MasterCompany Add AccumulatedGratuityFormulaId int,AccumulatedBonusFormulaId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // Adds a datetime INSERT_DATE to survey answers. The next step issues the same
                    // ALTER again for SQL Server.
                    StrSQL = "ALTER TABLE HRMS_EmployeeSurveryQuestionAnswer ADD INSERT_DATE datetime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                }
                else if (DatabaseGlobal.DatabaseType.ToLower() == "oracle")
                {
                    // For Oracle this step only repeats the EMPLOYEESAUDIT column added in the
                    // previous step. No role tables are created for this engine here.
                    StrSQL = "ALTER TABLE  EMPLOYEESAUDIT ADD (EMPLOYEEINITIAL VARCHAR2(50))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                }
                // Written to the table and mirrored into objMasterDetail, so the following
                // method's check for 20.39 passes.
                StrSQL = "Update MasterSettings set Version='Smart Office Suite 20.39'";
                this.eTime_ExecuteNonQuery(StrSQL, "");
                objMasterDetail.Version = "Smart Office Suite 20.39";
            }
            return "";

        }

        /// <summary>
        /// Moves a database containing the 20.39 string to 20.40. Besides plain column additions,
        /// the Access and SQL Server branches add per-category copies of global MasterSettings
        /// rules and fill every category row with the current global value. SQL Server also gets
        /// expense-advance tables, OT approval columns, an app-usage index, permission 422 and an
        /// overseas device limit.
        /// </summary>
        private string OfficueSuite2039to2040(ref ralroNor.ClassObj.MasterDetail objMasterDetail, bool IsCloudApp)
        {
            String StrSQL = string.Empty;

            if (objMasterDetail.Version.Contains("Smart Office Suite 20.39"))
            {
                if (DatabaseGlobal.DatabaseType == "MS Access")
                {
                    // Repeats for Access the Roles flag ALTER from the previous step.
                    StrSQL = "alter table Roles add IsAdmin int,IsManager int,IsComplnFreeLogin int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    // CompanyId is added to PRoll_PF_ESICRates for Access and SQL Server only, not
                    // Oracle.
                    StrSQL = "alter table PRoll_PF_ESICRates Add CompanyId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table categories Add IsDeductLeaveForZeroDuration int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table PRoll_EmployeeSelfOccupiedHouseProperty Add InterestPaidDuringPreConstruction float";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // IsRequestFromNewSOApp is added to Employees on all three engines in this
                    // step.
                    StrSQL = "alter table Employees Add IsRequestFromNewSOApp int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    #region Categories related to attendance regularization and leave

                    // Each new Categories column gets its own try block. The ALTER must run before
                    // the UPDATE that names the new column. If either statement throws, the rest
                    // of that block is skipped while later blocks still run, and the exception is
                    // discarded without logging.
                    try
                    {
                        StrSQL = "alter table Categories add MaxAloweAttRegularizeInMonth_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        // Reads one global value. The UPDATE below has no WHERE clause, so every
                        // category gets the same number. For example, an AllowedAttRegInMonth of 3
                        // sets MaxAloweAttRegularizeInMonth_Days to 3 on each Categories row.
                        StrSQL = "select AllowedAttRegInMonth from MasterSettings";
                        int iDays1 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        // The int is concatenated into the SQL text with ToString, so the
                        // statement carries a plain numeric literal.
                        StrSQL = "Update Categories set MaxAloweAttRegularizeInMonth_Days=" + iDays1.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PostOutDoorAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");


                        // PostOutDoorAppliedWithIn_Days is filled from the global
                        // ODAppliedBeforeDays setting.
                        StrSQL = "select ODAppliedBeforeDays from MasterSettings";
                        int iDays2 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set PostOutDoorAppliedWithIn_Days=" + iDays2.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PostAttRegularizeAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        // Post attendance-regularization days are filled from GPAttReg.
                        StrSQL = "select GPAttReg from MasterSettings";
                        int iDays3 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set PostAttRegularizeAppliedWithIn_Days=" + iDays3.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    // For Access the OT column is only added, and no value is copied into it. The
                    // SQL Server branch does copy one.
                    try
                    {
                        StrSQL = "alter table Categories add OTAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                        
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PreLeaveAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select AdvanceHoursLeave from MasterSettings";
                        int iDays3 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        // Integer division by 24 truncates toward zero. A stored value of 50 gives
                        // 2, and 23 gives 0. The result is then written to every category.
                        iDays3 = iDays3 / 24;
                        StrSQL = "Update Categories set PreLeaveAppliedWithIn_Days=" + iDays3.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PostLeaveAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select PostLeaveDays from MasterSettings";
                        int iDays4 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set PostLeaveAppliedWithIn_Days=" + iDays4.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    // This and the following blocks copy flag-style settings whose column names
                    // are the same in MasterSettings and Categories.
                    try
                    {
                        StrSQL = "alter table Categories add IsRejectBlankLocation int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsRejectBlankLocation from MasterSettings";
                        int iDays5 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsRejectBlankLocation=" + iDays5.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsValidateIMEI int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsValidateIMEI from MasterSettings";
                        int iDays6 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsValidateIMEI=" + iDays6.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsValidateGeoFencing int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsValidateGeoFencing from MasterSettings";
                        int iDays7 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsValidateGeoFencing=" + iDays7.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsRejectBlankSelfie int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsRejectBlankSelfie from MasterSettings";
                        int iDays8 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsRejectBlankSelfie=" + iDays8.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsAutoRejectLeave int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsAutoRejectLeave from MasterSettings";
                        int iDays9 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsAutoRejectLeave=" + iDays9.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    {}

                    try
                    {
                        StrSQL = "alter table Categories add IsClockInOutRemarksApplicable int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        // Here the names differ: IsClockInOutRemarksApplicable in Categories is
                        // filled from IsRemarksApplicable in MasterSettings.
                        StrSQL = "select IsRemarksApplicable from MasterSettings";
                        int iDays10 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsClockInOutRemarksApplicable=" + iDays10.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    #endregion
                }
                else if (DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    // The SQL Server branch runs plain column additions, new tables and an index
                    // first, then the permission row. After that come the category columns and the
                    // MasterSettings device limit, each of the latter in its own try block.
                    StrSQL = "ALTER TABLE HRMS_EmployeeSurveryQuestionAnswer ADD INSERT_DATE datetime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table PRoll_PF_ESICRates Add CompanyId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table categories Add IsDeductLeaveForZeroDuration int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // The interest column is Decimal(12,2) here, keeping two fractional digits,
                    // where Access uses float.
                    StrSQL = "alter table PRoll_EmployeeSelfOccupiedHouseProperty Add InterestPaidDuringPreConstruction Decimal(12,2)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // The index orders rows by EmployeeId ascending, then newest StartDate first,
                    // then AppName descending.
                    StrSQL = "CREATE NONCLUSTERED INDEX IX_EmployeeId_StartDate_AppName ON dbo.ScreenCapture_EmpAppUsage(EmployeeId ASC,StartDate desc,AppName desc)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                
                    StrSQL = "alter table Employees Add IsRequestFromNewSOApp int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // Both expense-advance tables use Identity(1,1) keys. The receipt table refers
                    // to an advance through EmployeeExpenseAdvanceId, with no foreign key
                    // declared. Amount columns are Decimal(10,0), so they keep no fractional
                    // digits.
                    StrSQL = "CREATE TABLE dbo.PRoll_EmployeeExpenseAdvance (EmployeeExpenseAdvanceId int Identity(1,1), EmployeeId int, AdvanceType Varchar(50),PayrollMonth DateTime,Amount Decimal(10,0),ModeOfPayment Varchar(50),EmployeeTravelRequestID int,PendingReceiptAmount Decimal(10,0),EmployeeRemarks varchar(50),ManagerRemarks  varchar(50),IsApproved int,AppliedOn DateTime,ApprovedOn DateTime,ApprovedBy varchar(50),RecoveredBalanceAmount Decimal(10,0),RecoveredBalanceAmountOn DateTime)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "CREATE TABLE dbo.PRoll_EmployeeExpenseAdvanceReceipt (EmployeeExpenseAdvanceReceiptId int Identity(1,1), EmployeeExpenseAdvanceId int, Amount Decimal(10,0),InvoiceDate DateTime,ReceiptFileName varchar(50))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // A single ALTER adds approval state, approver id, remarks and last-modified
                    // time to EmployeeOTApproved for each of four approver roles.
                    StrSQL = "alter table EmployeeOTApproved Add IsPrimaryManagerApproved int,IsSecondaryApproved int,IsCompanyHeadApproved int,IsDepartmentHeadApproved int,PrimaryManagerId int,SecondaryManagerId int,CompanyHeadId int,DepartmentHeadId int,PrimaryManagerRemarks varchar(250),SecondaryManagerRemarks varchar(250),CompanyHeadRemarks varchar(250),DepartmentHeadRemarks varchar(250),PrimaryManagerLastModified DateTime,SecondaryManagerLastModified DateTime,CompanyHeadLastModified DateTime,DepartmentHeadLastModified DateTime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    #region Adding new permission
                    // The count check runs the insert only when permission 422 is absent, so
                    // repeating this step does not add a duplicate row.
                    StrSQL = "Select count(*) from Permissions where PermissionId=422";
                    if (this.eTime_ExecuteScalarInt(StrSQL, "") == 0)
                    {
                        // This insert uses the plain execute call and sits outside any try block,
                        // unlike the category updates below.
                        StrSQL = "Insert into Permissions(PermissionId,Permission,ParentId) values(422,'ParallelDatabaseImport',0)";
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    #endregion

                    #region Categories related to attendance regularization and leave

                    try
                    {
                        StrSQL = "alter table Categories add MaxAloweAttRegularizeInMonth_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select AllowedAttRegInMonth from MasterSettings";
                        int iDays1 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set MaxAloweAttRegularizeInMonth_Days=" + iDays1.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PostOutDoorAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");


                        StrSQL = "select ODAppliedBeforeDays from MasterSettings";
                        int iDays2 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set PostOutDoorAppliedWithIn_Days=" + iDays2.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PostAttRegularizeAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select GPAttReg from MasterSettings";
                        int iDays3 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set PostAttRegularizeAppliedWithIn_Days=" + iDays3.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add OTAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        // Unlike the Access branch, the OT column is filled here, from
                        // ODAppliedBeforeDays, the same source used for
                        // PostOutDoorAppliedWithIn_Days above.
                        StrSQL = "select ODAppliedBeforeDays from MasterSettings";
                        int iDays4 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set OTAppliedWithIn_Days=" + iDays4.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PreLeaveAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select AdvanceHoursLeave from MasterSettings";
                        int iDays4 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        // The same truncating division by 24 as in the Access branch, so for
                        // example 47 becomes 1.
                        iDays4 = iDays4 / 24;
                        StrSQL = "Update Categories set PreLeaveAppliedWithIn_Days=" + iDays4.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add PostLeaveAppliedWithIn_Days int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select PostLeaveDays from MasterSettings";
                        int iDays5 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set PostLeaveAppliedWithIn_Days=" + iDays5.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsRejectBlankLocation int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsRejectBlankLocation from MasterSettings";
                        int iDays6 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsRejectBlankLocation=" + iDays6.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsValidateIMEI int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsValidateIMEI from MasterSettings";
                        int iDays7 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsValidateIMEI=" + iDays7.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsValidateGeoFencing int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsValidateGeoFencing from MasterSettings";
                        int iDays8 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsValidateGeoFencing=" + iDays8.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsRejectBlankSelfie int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsRejectBlankSelfie from MasterSettings";
                        int iDays9 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsRejectBlankSelfie=" + iDays9.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsAutoRejectLeave int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsAutoRejectLeave from MasterSettings";
                        int iDays10 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsAutoRejectLeave=" + iDays10.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }

                    try
                    {
                        StrSQL = "alter table Categories add IsClockInOutRemarksApplicable int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        StrSQL = "select IsRemarksApplicable from MasterSettings";
                        int iDays11 = this.eTime_ExecuteScalarInt(StrSQL, "");
                        StrSQL = "Update Categories set IsClockInOutRemarksApplicable=" + iDays11.ToString();
                        this.eTime_ExecuteNonQuery(StrSQL, "");
                    }
                    catch (Exception ex)
                    { }
                    #endregion

                    #region Add MaxAllowedOverseasDevice field to MasterSettings 
                    // The limit column is added, then set to 100 only when DeviceDAL reports at
                    // least one overseas device. With a count of zero, the new column is left as
                    // the ALTER created it. If the ALTER throws, the count and the update are both
                    // skipped.
                    try
                    {
                        StrSQL = "alter table MasterSettings Add MaxAllowedOverseasDevice int";
                        this.eTime_ExecuteNonQuery(StrSQL, "");

                        DeviceDAL dal = new DeviceDAL();
                        if (dal.GetOverSeaseDeviceCount() > 0)
                        {
                            StrSQL = "Update MasterSettings set MaxAllowedOverseasDevice=100";
                            this.eTime_ExecuteNonQuery(StrSQL, "");
                        }
                    }
                    catch (Exception ex)
                    { }
                    #endregion
                }
                else if (DatabaseGlobal.DatabaseType.ToLower() == "oracle")
                {
                    // The Oracle branch adds category columns named with APPROVALWITHIN, where the
                    // other branches use APPLIEDWITHIN names. It copies no global values into
                    // them.
                    StrSQL = "ALTER TABLE  EMPLOYEESAUDIT ADD (EMPLOYEEINITIAL VARCHAR2(50))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE  EMPLOYEES ADD (ISREQUESTFROMNEWSOAPP NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CATEGORIES ADD (OTAPPROVALWITHIN_DAYS NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CATEGORIES ADD (PRELEAVEAPPROVALWITHIN_DAYS NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CATEGORIES ADD (POSTLEAVEAPPROVALWITHIN_DAYS NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CATEGORIES ADD (POSTATTREGULARIZEAPPROVALWITHIN_DAYS NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CATEGORIES ADD (POSTOUTDOORAPPROVALWITHIN_DAYS NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CATEGORIES ADD (MAXALOWEATTREGULARIZEINMONTH_DAYS NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                }
                // Written only when the starting version matched, whichever engine branch ran or
                // none.
                StrSQL = "Update MasterSettings set Version='Smart Office Suite 20.40'";
                this.eTime_ExecuteNonQuery(StrSQL, "");
                objMasterDetail.Version = "Smart Office Suite 20.40";
            }
            return "";

        }



        /// <summary>
        /// Applies schema changes to a database containing the 20.40 string. It adds an export
        /// mapping column, an IsSingleDataFP flag and two earned-leave history columns on all three
        /// engines, redefines DeviceLocation on Access, and adds a production formula column on
        /// Access and SQL Server. SQL Server also gets receipt approval, ticket, onboarding and OKR
        /// columns, and the get-all-users command settings that Oracle also receives.
        /// </summary>
        private string OfficueSuite2040to2041(ref ralroNor.ClassObj.MasterDetail objMasterDetail, bool IsCloudApp)
        {
            String StrSQL = string.Empty;

            if (objMasterDetail.Version.Contains("Smart Office Suite 20.40"))
            {
                if (DatabaseGlobal.DatabaseType == "MS Access")
                {
                    StrSQL = "alter table ParallelDatabaseExportDetails add BranchNameMappedField Text(50)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table MasterSettings Add IsSingleDataFP int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // Dropping DeviceLocation and then adding it back as int changes its type, and
                    // any values it held are lost. The drop must come first, because Access does
                    // not allow two columns with the same name in one table.
                    StrSQL = "ALTER TABLE Devices DROP COLUMN DeviceLocation";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE Devices Add  DeviceLocation int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    // PayrollToMonth and MaxLeaveToBeCredited are DateTime and float on Access,
                    // DateTime and Decimal(10,0) on SQL Server, and DATE and NUMBER(10,0) on
                    // Oracle.
                    StrSQL = "ALTER TABLE CreditEarnedLeaveHistory Add  PayrollToMonth DateTime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CreditEarnedLeaveHistory Add  MaxLeaveToBeCredited float";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table proll_EarnedDayWiseProduction Add FinalDailyFormulaExpression Text(240)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                }
                else if (DatabaseGlobal.DatabaseType == "SQL Server")
                {
                    StrSQL = "alter table ParallelDatabaseExportDetails add BranchNameMappedField varchar(50)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table MasterSettings Add IsSingleDataFP int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    // These receipt approval columns rely on PRoll_EmployeeExpenseAdvanceReceipt,
                    // which the SQL Server branch of the previous step creates.
                    StrSQL = "alter table PRoll_EmployeeExpenseAdvanceReceipt add IsApproved int,ApprovedOrDeclineOn Datetime,ApproveOrDeclinedBy varchar(50),EmployeeRemarks varchar(500),ManagerRemarks varchar(500)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CreditEarnedLeaveHistory Add  PayrollToMonth DateTime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CreditEarnedLeaveHistory Add  MaxLeaveToBeCredited Decimal(10,0)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table Onboarding_EmployeeHelpDeskTicket add TicketNo varchar(100)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    // The SQL Server formula column holds up to 3500 characters, against Text(240)
                    // on Access. Oracle gets no such column.
                    StrSQL = "alter table proll_EarnedDayWiseProduction Add FinalDailyFormulaExpression varchar(3500)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    StrSQL = "alter table Onboarding_Candidate add WelcomeProfileId  int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table Onboarding_Candidate add ExpiryDate  datetime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "alter table  Onboarding_EmployeeAchivedObjective Add ObjectiveKeyResultStartEndDateId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    StrSQL = "alter table  Onboarding_EmployeeAchivedOKRDayWise Add ObjectiveKeyResultStartEndDateId int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    // IsTriggerGetAllUsersCommand and GetAllUsersCommandLastRun are added for SQL
                    // Server and Oracle, but not for Access.
                    StrSQL = "alter table MasterSettings Add IsTriggerGetAllUsersCommand int";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                    
                    StrSQL = "alter table MasterSettings Add GetAllUsersCommandLastRun DateTime";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                }
                else if (DatabaseGlobal.DatabaseType.ToLower() == "oracle")
                {
                    StrSQL = "ALTER TABLE  PARALLELDATABASEEXPORTDETAILS ADD (BRANCHNAMEMAPPEDFIELD VARCHAR2(50))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE MASTERSETTINGS ADD (ISSINGLEDATAFP NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CREDITEARNEDLEAVEHISTORY ADD  (PAYROLLTOMONTH DATE)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE CREDITEARNEDLEAVEHISTORY ADD (MAXLEAVETOBECREDITED NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE MASTERSETTINGS ADD (ISTRIGGERGETALLUSERSCOMMAND  NUMBER(10,0))";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");

                    StrSQL = "ALTER TABLE MASTERSETTINGS ADD (GETALLUSERSCOMMANDLASTRUN DATE)";
                    this.eTime_ExecuteNonQueryWithTryCatch(StrSQL, "");
                }
                // The value written to MasterSettings is copied into objMasterDetail.Version, so
                // both hold the same string after this step.
                StrSQL = "Update MasterSettings set Version='Smart Office Suite 20.40'";
                this.eTime_ExecuteNonQuery(StrSQL, "");
                objMasterDetail.Version = "Smart Office Suite 20.40";
            }

            return "";

        }





        /// <summary>
        /// On cloud installations, hides self-service menu modules. It reads four MasterSettings
        /// flags, and for each flag that is false it sets the visibility columns to '0' for a
        /// module in VisibleInvisibleOpESS and MobileMenu. It only ever hides entries: a true flag
        /// leaves visibility as it is, and nothing runs when GetCloudApp returns false.
        /// </summary>
        private void ChangeESSMenuOptionSetting()
        {
            SettingsDAL dal = new SettingsDAL();
            if (dal.GetCloudApp())
            {

                bool b1 = dal.GetSettingsScalerBool("MasterSettings", "IsSubscribeForSalesForce", "");
                bool b2 = dal.GetSettingsScalerBool("MasterSettings", "IsSubscribeForHRMS", "");
                bool b3 = dal.GetSettingsScalerBool("MasterSettings", "IsSubscribeForPayroll", "");
                bool b4 = dal.GetSettingsScalerBool("MasterSettings", "IsEnableEmployeeScreenCapture", "");
                string StrSQL = "";
                // Each hidden module gets two updates: web and mobile visibility in
                // VisibleInvisibleOpESS, and mobile visibility in MobileMenu. Visibility is
                // written as the string '0'.
                if (!b2)
                {
                    StrSQL = "update VisibleInvisibleOpESS set IsVisible='0',isVisibleMobile='0' where ModuleName='HRMS'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");

                    StrSQL = "update MobileMenu set isVisibleMobile = '0' where ModuleName = 'HRMS'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");
                }

                if (!b3)
                {
                    StrSQL = "update VisibleInvisibleOpESS set IsVisible='0',isVisibleMobile='0' where ModuleName='Payroll'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");

                    StrSQL = "update MobileMenu set isVisibleMobile = '0' where ModuleName = 'Payroll'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");
                }

                if (!b1)
                {
                    StrSQL = "update VisibleInvisibleOpESS set IsVisible='0',isVisibleMobile='0' where ModuleName='SalesForce'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");

                    StrSQL = "update MobileMenu set isVisibleMobile = '0' where ModuleName = 'SalesForce'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");
                }

                // A false b4 runs the same two statements as a false b1. That module is therefore
                // hidden when either flag is false.
                if (!b4)
                {
                    StrSQL = "update VisibleInvisibleOpESS set IsVisible='0',isVisibleMobile='0' where ModuleName='SalesForce'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");

                    StrSQL = "update MobileMenu set isVisibleMobile = '0' where ModuleName = 'SalesForce'";
                    this.eTime_ExecuteNonQuery(StrSQL, "");
                }
            }
        }



    }
}

/*
 * Reads and writes application settings, support tickets, payment records and device and license
 * details, and keeps process-wide flags in static DatabaseGlobal fields. Most per-account queries
 * go through the inherited eTime_* helpers with an account name, where an empty string is passed
 * for the current account. Queries that span domains open their own SqlClient connection to
 * DatabaseGlobal.MultiDomainConnectionString and dispose it through using blocks. The Set/Get
 * pairs only move values into and out of DatabaseGlobal, so every SettingsDAL instance sees the
 * same state, and a setter must run before its getter returns anything useful. UpdateMachineName
 * has to run before GetLiveEmployeeLocation, whose host checks compare against the upper-cased
 * name it stores.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using ralroNor.Data_Access_Layler;
using System.IO;
using System.Management;
using System.Web;
using System.Web.Configuration;

namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        /// <summary>
        /// Returns the employee's most recent watch location as "latitude,longitude", taken from
        /// the newest CaptureTimeStamp for the given account and employee, or an empty string when
        /// neither table has a row.
        /// </summary>
        public string GetLiveEmployeeLocation(string AccountName,int EmployeeId)
        {
            // Starts from the shared multi-domain connection string, which the host checks below
            // replace only on certain named development machines.
            string ConnectionString = DatabaseGlobal.MultiDomainConnectionString;
            if (DatabaseGlobal.MachineName == "DEVHOST1.EXAMPLE")
            {
                ConnectionString = @"Data Source=DEVHOST1.EXAMPLE\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password-1>;";
            }
            if (DatabaseGlobal.MachineName == "DEVHOST2.EXAMPLE")
            {
                ConnectionString = @"Data Source=DEVHOST2.EXAMPLE\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password-1>;";
            }
            else if (DatabaseGlobal.MachineName == "DEVHOST3.EXAMPLE")
            {
                ConnectionString = @"Data Source=DEVHOST4.EXAMPLE\SQLEXPRESS01;Initial Catalog=MultiDomain;User id=sa;Password=<password-2>;";
            }
            else if (DatabaseGlobal.MachineName == "PROGRAMMER")
            {
                ConnectionString = @"Data Source=PROGRAMMER\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password-2>;";
            }
            string strRetVal = "";
            using(System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(ConnectionString))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand("Select top 1 CONCAT(Lattitude, ',', Longitude) AS Location from EmployeeWatchGeoLocation where APIAccountName=@AccountName and EmployeeId=" + EmployeeId.ToString() + " order by CaptureTimeStamp desc", objSQLConnection))
                {
                    objSqlCommand.Parameters.AddWithValue("@AccountName", AccountName ?? "");
                    // ExecuteScalar returns null only when no row matches, and in that case the
                    // lookup moves on to the _bck table.
                    if (objSqlCommand.ExecuteScalar() != null)
                    {
                        strRetVal = Convert.ToString(objSqlCommand.ExecuteScalar());
                    }
                    else
                    {
                        // Same query against EmployeeWatchGeoLocation_bck, reusing the command and
                        // its @AccountName parameter, so only the table name changes.
                        string Commandstr = "Select top 1 CONCAT(Lattitude, ',', Longitude) AS Location from EmployeeWatchGeoLocation_bck where APIAccountName=@AccountName and EmployeeId=" + EmployeeId.ToString() + " order by CaptureTimeStamp desc";
                        objSqlCommand.CommandText = Commandstr;
                        if (objSqlCommand.ExecuteScalar() != null)
                        {
                            strRetVal = Convert.ToString(objSqlCommand.ExecuteScalar());
                        }
                    }
                }
                objSQLConnection.Close();
            }
            return strRetVal;
        }

        /// <summary>
        /// Reads OfficialEMail for the domain from domaindetails in the multi-domain database;
        /// Convert.ToString turns a null result (no such domain) into an empty string.
        /// </summary>
        public string GetDomainRegisteredMailId(string DomainName)
        {
            string strRetVal = "";
            using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand("select OfficialEMail from domaindetails where DomainName=@DomainName", objSQLConnection))
                {
                    objSqlCommand.Parameters.AddWithValue("@DomainName", DomainName ?? "");
                    strRetVal = Convert.ToString(objSqlCommand.ExecuteScalar());
                }
            }
            return strRetVal;
        }

        /// <summary>
        /// Looks up the payment log row for an order id; Convert.ToInt32 maps a null result (no
        /// matching row) to 0, so callers can test for 0.
        /// </summary>
        public int GetPaymentLogId(string razorpay_order_id)
        {
            int retval = 0;
            using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand("select PaymentLogId from PaymentLogs where razorpay_order_id=@razorpay_order_id", objSQLConnection))
                {
                    objSqlCommand.Parameters.AddWithValue("@razorpay_order_id", razorpay_order_id ?? "");
                    retval = Convert.ToInt32(objSqlCommand.ExecuteScalar());
                }
            }
            return retval;
        }

        /// <summary>
        /// Inserts the payment row, then moves the account's billing window forward by the
        /// subscription's billing period and sets the expiry 14 days after the new end.
        /// </summary>
        public string AddEditPaymentLogs(Hashtable objHashtable)
        {
            string cs = DatabaseGlobal.MultiDomainConnectionString;
            // generateInsertCommand builds the INSERT for PaymentLogs from the hashtable's
            // column/value pairs, and it runs on the multi-domain database.
            string Commandstr = generateInsertCommand("PaymentLogs", objHashtable);
            using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(cs))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand(Commandstr, objSQLConnection))
                {
                    objSqlCommand.ExecuteNonQuery();
                }
            }
            ralroNor.ClassObj.CloudSubscriptionDetails objCloudSubscriptionDetails = GetCloudSubscriptionDetails();
            string BillingPeriod = objCloudSubscriptionDetails.BillingPeriod.ToLower();
            int iBillingPeriod = 0;
            // Maps the billing period text, compared in lower case, to a month count; any other
            // text leaves 0, so the computed end date equals the start date.
            if (BillingPeriod == "yearly")
            {
                iBillingPeriod = 12;
            }
            else if (BillingPeriod == "half yearly")
            {
                iBillingPeriod = 6;
            }
            else if (BillingPeriod == "quarterly")
            {
                iBillingPeriod = 3;
            }
            else if (BillingPeriod == "monthly")
            {
                iBillingPeriod = 1;
            }
            // Example: an end date in month 3 plus one month gives month 4, so the start is the
            // first of month 4; quarterly adds 3 months, so the end is the first of month 7 and
            // the expiry is the 15th of month 7.
            DateTime dtBillingStartDate = Convert.ToDateTime(objCloudSubscriptionDetails.BillingEndDate);
            dtBillingStartDate = dtBillingStartDate.AddMonths(1);
            // Formatting as yyyy-MM and appending "-01" snaps the start to the first day of the
            // month after the previous end date.
            string strBillingStartDate = dtBillingStartDate.ToString("yyyy-MM") + "-01";
            dtBillingStartDate = Convert.ToDateTime(strBillingStartDate);
            dtBillingStartDate = dtBillingStartDate.AddMonths(iBillingPeriod);
            string strBillingEndDate = dtBillingStartDate.ToString("yyyy-MM-dd");

            dtBillingStartDate = Convert.ToDateTime(strBillingEndDate);
            dtBillingStartDate = dtBillingStartDate.AddDays(14);
            string strCloudAccountExpiredOn = dtBillingStartDate.ToString("yyyy-MM-dd");
            // The UPDATE has no WHERE clause, so it sets the three dates on every MasterSettings
            // row reached through eTime_ExecuteNonQuery with an empty account name.
            Commandstr = "Update MasterSettings set BillingStartDate='" + strBillingStartDate + "',BillingEndDate='" + strBillingEndDate + "',CloudAccountExpiredOn='" + strCloudAccountExpiredOn + "'";
            eTime_ExecuteNonQuery(Commandstr, "");
            return "Payment Done Successfully.";
        }

        /// <summary>
        /// Creates a support ticket in the multi-domain SupportLogs table, always unresolved
        /// (IsIssueResolved 0), with DOG set to the server's local time; null fields are stored as
        /// empty strings.
        /// </summary>
        public string AddSupportLogs(ClassObj.SupportLogs objSupportLogs)
        {

            using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand(@"INSERT INTO SupportLogs(Subject,AccountName,DOG,ContactNumber,EmailAddress,IssueContent,IsIssueResolved,AttachedFilename,IssueMailContent) values 
                        (@Subject,@AccountName,@DOG,@ContactNumber,@EmailAddress,@IssueContent,0,@AttachedFilename,@IssueMailContent)", objSQLConnection))
                {
                    objSqlCommand.Parameters.AddWithValue("@Subject", objSupportLogs.Subject ?? "");
                    objSqlCommand.Parameters.AddWithValue("@AccountName", objSupportLogs.AccountName ?? "");
                    objSqlCommand.Parameters.AddWithValue("@DOG", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    objSqlCommand.Parameters.AddWithValue("@ContactNumber", objSupportLogs.ContactNumber ?? "");
                    objSqlCommand.Parameters.AddWithValue("@EmailAddress", objSupportLogs.EmailAddress ?? "");
                    objSqlCommand.Parameters.AddWithValue("@IssueContent", objSupportLogs.IssueContent ?? "");
                    objSqlCommand.Parameters.AddWithValue("@AttachedFilename", objSupportLogs.AttachedFilename ?? "");
                    objSqlCommand.Parameters.AddWithValue("@IssueMailContent", objSupportLogs.IssueMailContent ?? "");
                    objSqlCommand.ExecuteNonQuery();
                }
                objSQLConnection.Close();
            }
            return "Ticket Created Successfully.";
        }
        /// <summary>
        /// Sets IsIssueResolved to 1 for the ticket; an id with no matching row updates nothing and
        /// raises no error.
        /// </summary>
        public void Ticket_MarkAsResolved(int SupportLogId)
        {
            using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand("Update SupportLogs set IsIssueResolved=1 where SupportLogId=" + SupportLogId.ToString(), objSQLConnection))
                {
                    objSqlCommand.ExecuteNonQuery();
                }
                objSQLConnection.Close();
            }
        }
        /// <summary>
        /// Loads one ticket; for an id of zero or less, or when no row is found, it returns a new
        /// SupportLogs with none of the fields below set.
        /// </summary>
        public ClassObj.SupportLogs GetSupportLogsContent(int SupportLogId)
        {
            ClassObj.SupportLogs objSupportLogs = new ClassObj.SupportLogs();
            if (SupportLogId > 0)
            {
                string cs = DatabaseGlobal.MultiDomainConnectionString;
                DataTable objDataTable = new DataTable();
                using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(cs))
                {
                    objSQLConnection.Open();
                    using (System.Data.SqlClient.SqlDataAdapter objSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter("select * from SupportLogs where SupportLogId=" + SupportLogId.ToString(), objSQLConnection))
                    {
                        objSqlDataAdapter.Fill(objDataTable);
                        if (objDataTable.Rows.Count > 0)
                        {
                            objSupportLogs.SupportLogId = SupportLogId;
                            // Each text column maps DBNull to an empty string; AccountName and
                            // IssueMailContent are not copied into the object.
                            objSupportLogs.Subject = objDataTable.Rows[0]["Subject"] == DBNull.Value ? "" : objDataTable.Rows[0]["Subject"].ToString();
                            objSupportLogs.ContactNumber = objDataTable.Rows[0]["ContactNumber"] == DBNull.Value ? "" : objDataTable.Rows[0]["ContactNumber"].ToString();
                            objSupportLogs.EmailAddress = objDataTable.Rows[0]["EmailAddress"] == DBNull.Value ? "" : objDataTable.Rows[0]["EmailAddress"].ToString();
                            objSupportLogs.IssueContent = objDataTable.Rows[0]["IssueContent"] == DBNull.Value ? "" : objDataTable.Rows[0]["IssueContent"].ToString();
                            objSupportLogs.AttachedFilename = objDataTable.Rows[0]["AttachedFilename"] == DBNull.Value ? "" : objDataTable.Rows[0]["AttachedFilename"].ToString();
                        }
                    }
                    objSQLConnection.Close();
                }
            }
            return objSupportLogs;
        }
        /// <summary>
        /// Returns dealer name, e-mail and mobile for the domain; the inner join means a domain
        /// whose DealerCode has no Dealers row yields an empty table.
        /// </summary>
        public DataTable GetDealerDetailsByDomainName(string DomainName)
        {
            string cs = DatabaseGlobal.MultiDomainConnectionString;
            DataTable objDataTable = new DataTable();            
            using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(cs))
            {
                objSQLConnection.Open();
                using (System.Data.SqlClient.SqlDataAdapter objSqlDataAdapter = new System.Data.SqlClient.SqlDataAdapter("select DealerName,DealerEMail,DealerMobileNumber from domaindetails inner join Dealers on domaindetails.DealerCode=Dealers.DealerCode where DomainName=@DomainName", objSQLConnection))
                {
                    objSqlDataAdapter.SelectCommand.Parameters.AddWithValue("@DomainName", DomainName ?? "");
                    objSqlDataAdapter.Fill(objDataTable);
                }
                objSQLConnection.Close();
            }
            return objDataTable;
        }

        /// <summary>
        /// Any exception from the query is swallowed and turns into an empty string, so callers
        /// cannot tell a failure from an unset URL.
        /// </summary>
        public string GetMailApprovalURL()
        {
            string qr = "Select top 1 MailApprovalURL from MasterSettings";
            try
            {
                return eTime_ExecuteScalarStr(qr, "");
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        /// <summary>
        /// The four template lookups below put their argument, passed through EscapeSqlValue,
        /// inside quotes and return the first matching column value as a string.
        /// </summary>
        public string GetDocumentTemplateType(string DocumentTemplateName)
        {
            string qr = "Select DocumentTemplateType from HRMS_DocumentTemplate where DocumentTemplateName='" + EscapeSqlValue(DocumentTemplateName) + "'";
            return eTime_ExecuteScalarStr(qr,"");
        }
        public string GetDocumentTemplateMailHeader(string DocumentTemplateName)
        {
            string qr = "Select DocumentTemplateMailHeader from HRMS_DocumentTemplate where DocumentTemplateName='" + EscapeSqlValue(DocumentTemplateName) + "'";
            return eTime_ExecuteScalarStr(qr, "");
        }
        public string GetDocumentNameByDocumentTemplateType(string DocumentTemplateType, string AccountName = "")
        {
            string qr = "Select DocumentTemplateName from HRMS_DocumentTemplate where DocumentTemplateType='" + EscapeSqlValue(DocumentTemplateType) + "'";
            return eTime_ExecuteScalarStr(qr, AccountName);
        }
        public string GetDocumentTemplateMailHeaderByDocumentTemplateType(string DocumentTemplateType, string AccountName = "")
        {
            string qr = "Select DocumentTemplateMailHeader from HRMS_DocumentTemplate where DocumentTemplateType='" + EscapeSqlValue(DocumentTemplateType) + "'";
            return eTime_ExecuteScalarStr(qr, AccountName);
        }
        public void DeleteDocumentTemplateType(string DocumentTemplateName)
        {
            string qr = "Delete from HRMS_DocumentTemplate where DocumentTemplateName='" + EscapeSqlValue(DocumentTemplateName) + "'";
            eTime_ExecuteNonQuery(qr,"");
        }
        /// <summary>
        /// Replaces a template by name: the delete runs first so the insert leaves a single row for
        /// that name; the two statements are separate calls.
        /// </summary>
        public void AddDocumentTemplate(string DocumentTemplateName, string DocumentTemplateType, string DocumentTemplateMailHeader)
        {
            string qr = "Delete from HRMS_DocumentTemplate where DocumentTemplateName='" + EscapeSqlValue(DocumentTemplateName) + "'";
            eTime_ExecuteNonQuery(qr,"");
            qr = "Insert into HRMS_DocumentTemplate(DocumentTemplateName,DocumentTemplateType,DocumentTemplateMailHeader) " +
                "select '" + EscapeSqlValue(DocumentTemplateName) + "','" + EscapeSqlValue(DocumentTemplateType) + "','" + EscapeSqlValue(DocumentTemplateMailHeader) + "'";
            eTime_ExecuteNonQuery(qr,"");
        }

        /// <summary>
        /// The id is compared as a quoted string after EscapeSqlValue, not parsed as a number.
        /// </summary>
        public string GetFileNameByDocumentTemplateId(string DocumentTemplateId)
        {
            string qr = "select DocumentTemplateName from HRMS_DocumentTemplate where DocumentTemplateId='" + EscapeSqlValue(DocumentTemplateId) + "'";
            return eTime_ExecuteScalarStr(qr,"");
        }
        /// <summary>
        /// Stores the upper-cased host name in DatabaseGlobal.MachineName, the form the host
        /// comparisons in GetLiveEmployeeLocation expect.
        /// </summary>
        public void UpdateMachineName()
        {
            DatabaseGlobal.MachineName = Environment.MachineName.ToString().ToUpper();
        }
        /// <summary>
        /// Inserts the settings when ParallelDatabaseExportDetails has no rows and otherwise
        /// updates with an empty filter; the row count is always taken from
        /// ParallelDatabaseExportDetails, whatever TableName is passed.
        /// </summary>
        public string UpdateParallelSettings(Hashtable objHashtable, string TableName)
        {
            string qr = "select count(*) from ParallelDatabaseExportDetails";
            string Commandstr;
            if(eTime_ExecuteScalarInt(qr,"") == 0)
            {
                Commandstr = generateInsertCommand(TableName, objHashtable);
            }
            else
            {
                Commandstr = generateUpdateCommand(TableName, objHashtable, "");
            }
            // UpdateAttendanceEntryForMasterChanges runs before the settings command is executed.
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();
            eTime_ExecuteNonQuery(Commandstr, "");
            return "Details Updated Successfully.";
        }
        public void UpdateLicenseKey(string LiecenceKey)
        {
            string Commandstr = "Update MasterSettings set LiecenceKey='" + EscapeSqlValue(LiecenceKey) + "'";
            eTime_ExecuteNonQuery(Commandstr, "");
        }
        /// <summary>
        /// Sums the overtime column over rows matching FilterExpression, a raw WHERE clause placed
        /// in the query as given, and divides by 60 in integer arithmetic, so a sum of 125 gives 2.
        /// </summary>
        public long GetMonthlyOverTime(string TableName, string FilterExpression)
        {
            try
            {
                string Qry = "select sum(overtime) from " + TableName + " where " + FilterExpression;
                return Convert.ToInt64(eTime_ExecuteScalarInt(Qry,"") / 60);
            }
            catch (Exception Ex)
            {
            }
            return 0;
        }

        /// <summary>
        /// Same pattern as GetMonthlyOverTime for LateBy: integer division by 60 and 0 on any
        /// error.
        /// </summary>
        public long GetMonthlyLateBy(string TableName, string FilterExpression)
        {
            try
            {
                string Qry = "select sum(LateBy) from " + TableName + " where " + FilterExpression;
                return Convert.ToInt64(eTime_ExecuteScalarInt(Qry,"") / 60);
            }
            catch (Exception Ex)
            {
            }
            return 0;
        }
        /// <summary>
        /// Same pattern for EarlyBy; a sum of 59 gives 0 after the integer division.
        /// </summary>
        public long GetMonthlyEarlyBy(string TableName, string FilterExpression)
        {
            try
            {
                string Qry = "select sum(EarlyBy) from " + TableName + " where " + FilterExpression;
                return Convert.ToInt64(eTime_ExecuteScalarInt(Qry,"") / 60);
            }
            catch (Exception Ex)
            {
            }
            return 0;
        }
        /// <summary>
        /// Opens a SqlClient connection for the account through ConnctToDBSQLClient, passing an
        /// empty string as the first argument; disposing it is left to the caller.
        /// </summary>
        public System.Data.SqlClient.SqlConnection GetSQLConnection(string AccountName)
        {
            return ConnctToDBSQLClient("", AccountName);
        }

        #region "Application Type Properties"
        /// <summary>
        /// The setters and getters in this region read and write static DatabaseGlobal fields, so a
        /// value set through one instance is seen by all.
        /// </summary>
        public void SetCloudApp(bool IsCloudApplication)
        {
            DatabaseGlobal.IsCloudApp = IsCloudApplication;
        }
        public void SetCloudURL(string strCloudURL)
        {
            DatabaseGlobal.CloudURL = strCloudURL;
        }
        public string GetCloudURL()
        {
            return DatabaseGlobal.CloudURL;
        }
        /// <summary>
        /// Uses the ApplicationDirectorPath appSetting when it is present, otherwise the
        /// application's base directory.
        /// </summary>
        public void SetEmployeePhotoCloudPath()
        {
            DatabaseGlobal.EmployeePhotoCloudPath = System.Web.Configuration.WebConfigurationManager.AppSettings["ApplicationDirectorPath"] == null ? AppDomain.CurrentDomain.BaseDirectory : System.Web.Configuration.WebConfigurationManager.AppSettings["ApplicationDirectorPath"].ToString();
        }
        public string GetEmployeePhotoCloudPath()
        {
            return DatabaseGlobal.EmployeePhotoCloudPath;
        }
        public void SetEnforceHttpsLogin(bool _IsEnforceHttpsLogin)
        {
            DatabaseGlobal.IsEnforceHttpsLogin = _IsEnforceHttpsLogin;
        }
        public bool GetEnforceHttpsLogin()
        {
            return DatabaseGlobal.IsEnforceHttpsLogin;
        }
        public void SetIsShowGeneralError(bool _IsShowGeneralError)
        {
            DatabaseGlobal.IsShowGeneralError = _IsShowGeneralError;
        }


        public void SetIsWebApplication()
        {
            DatabaseGlobal.IsWebApplication = true;
        }
        /// <summary>
        /// Reads DatabaseSettings.txt from the base directory line by line: the first ten lines
        /// must be present or an IndexOutOfRangeException is thrown, and the eleventh, the SQL
        /// client flag, is optional.
        /// </summary>
        public void SetWebAppSqlClientSetting()
        {
            string[] DatabaseSetting = System.IO.File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt");

            string DatabaseType = DatabaseSetting[0];
            string Authentication = DatabaseSetting[1];
            string DatabaseServer = DatabaseSetting[2];
            string DatabaseName = DatabaseSetting[3];
            string MultiDomainDatabaseName = DatabaseSetting[4];
            string UserName = DatabaseSetting[5];
            string Password = DatabaseSetting[6];
            string PortNumber = DatabaseSetting[7];
            string MaxPoolSize = DatabaseSetting[8];
            string MinPoolSize = DatabaseSetting[9];
            string IsSQLClientApp = "false";
            try
            {
                // A missing eleventh line raises an exception here that is swallowed, leaving the
                // "false" default.
                IsSQLClientApp = DatabaseSetting[10];
            }
            catch (Exception ex)
            {

            }
            // Convert.ToBoolean accepts only "true" or "false" in any case, so any other text on
            // the eleventh line throws FormatException.
            DatabaseGlobal.IsSQLClientApp = Convert.ToBoolean(IsSQLClientApp);
            // When the fifth line equals "Windows Authentication" the connection uses integrated
            // security; otherwise it takes the user name and password from the sixth and seventh
            // lines.
            if (DatabaseSetting[4] == "Windows Authentication")
                DatabaseGlobal.WebApp_ConnectionString_SQLClient = "Data Source=" + DatabaseServer + ";Initial Catalog=" + DatabaseName + ";Integrated Security=SSPI";
            else
                DatabaseGlobal.WebApp_ConnectionString_SQLClient = "Data Source=" + DatabaseServer + ";Initial Catalog=" + DatabaseName + ";UID=" + UserName + ";password=" + Password;
        }
        public bool GetCloudApp()
        {
            return DatabaseGlobal.IsCloudApp;
        }
        public bool GetIsUsePushDataCollectorService()
        {
            return DatabaseGlobal.IsPushDataCollectorServiceEnable;
        }
        public void SetIsUsePushDataCollectorService()
        {
            DatabaseGlobal.IsPushDataCollectorServiceEnable = true;
        }
        /// <summary>
        /// Caches the current account's MasterSettings row in DatabaseGlobal for later reads; it is
        /// not refreshed until this runs again.
        /// </summary>
        public void SetGlobalMasterDetails()
        {
            DatabaseGlobal.objMasterSettingsDetail = GetMasterSettingsDetails("");
        }
        public bool GetIsSaveAttendancePhoto()
        {
            return DatabaseGlobal.IsSaveAttendancePhoto;
        }
        /// <summary>
        /// Caches the MasterSettings flag in DatabaseGlobal; when the query fails the previous
        /// value is kept.
        /// </summary>
        public void SetIsSaveAttendancePhoto()
        {
            try
            {
                string qry = "select IsSaveAttendancePhoto from MasterSettings";
                DatabaseGlobal.IsSaveAttendancePhoto = eTime_ExecuteScalarbool(qry,"");
            }
            catch (Exception px)
            {

            }
        }
        public bool GetIsSaveUnauthorizeLogs()
        {
            return DatabaseGlobal.IsSaveUnauthorizeLogs;
        }
        /// <summary>
        /// Same caching pattern as SetIsSaveAttendancePhoto, for IsSaveUnauthorizeLogs.
        /// </summary>
        public void SetIIsSaveUnauthorizeLogs()
        {
            try
            {
                string qry = "select IsSaveUnauthorizeLogs from MasterSettings";
                DatabaseGlobal.IsSaveUnauthorizeLogs = eTime_ExecuteScalarbool(qry,"");
            }
            catch (Exception px)
            {

            }
        }

        public void SetClientName(string _ClientName)
        {
            DatabaseGlobal.ClientName = _ClientName;
        }
        public bool GetBBSingleApp()
        {
            return DatabaseGlobal.IsBBSingleApp;
        }
        /// <summary>
        /// Returns the value just assigned, so the result always equals the argument.
        /// </summary>
        public bool SetBBSingleApp(bool _IsBBSingleApp)
        {
            return DatabaseGlobal.IsBBSingleApp = _IsBBSingleApp;
        }
        public bool IsShowGeneralErrorPage()
        {
            return DatabaseGlobal.IsShowGeneralError;
        }
        public void SetIsShowPushDataCollectorLogs(bool _IsShowPushDataCollectorLogs)
        {
            DatabaseGlobal.IsShowPushDataCollectorLogs = _IsShowPushDataCollectorLogs;
        }
        public bool GetIsShowPushDataCollectorLogs()
        {
            return DatabaseGlobal.IsShowPushDataCollectorLogs;
        }
        public void SetRootAllAccountAppFolder(string strRootAllAccountAppFolder)
        {
            DatabaseGlobal.RootAllAccountAppFolder = strRootAllAccountAppFolder;
        }
        public string GetRootAllAccountAppFolder()
        {
            return DatabaseGlobal.RootAllAccountAppFolder;
        }
        public void SetIsShowLogs(bool _IsShowLogs)
        {
            DatabaseGlobal.IsShowLogs = _IsShowLogs;
        }
        public bool GetShowLogs()
        {
            return DatabaseGlobal.IsShowLogs;
        }

        #endregion

        #region "Multi Domain"

        /// <summary>
        /// True when at least one successful MessageLogs row has exactly this text: any nonzero
        /// count converts to true, so 2 gives true and 0 gives false.
        /// </summary>
        public bool isSMSEntryExistsInMessageLogs(string MessageText)
        {
            string qry = "Select Count(*) from MessageLogs where MessageText='" + EscapeSqlValue(MessageText) + "' and IsSuccess=1";
            return Convert.ToBoolean(eTime_ExecuteScalarInt(qry,""));
        }

        #endregion

        /// <summary>
        /// Reads IsAttLockByCompany from mastersettings through GetSettingsScalerBool on a new
        /// SettingsDAL instance, using the current account.
        /// </summary>
        public bool IsAttLockByCompanyMasterSettings()
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            return objSettingsDAL.GetSettingsScalerBool("mastersettings", "IsAttLockByCompany", "");
        }

     
        /// <summary>
        /// Builds an UPDATE with an empty filter and runs it through
        /// eTime_ExecuteNonQueryWithOutFilter, so it applies to every row of the table.
        /// </summary>
        public string UpdateSMSSettings(Hashtable objHashtable, string TableName)
        {
            string Commandstr = generateUpdateCommand(TableName, objHashtable, "");
            eTime_ExecuteNonQueryWithOutFilter(Commandstr,"");
            return "Details Updated Successfully.";
        }
        
        public string GetDatabaseServerName()
        {
            string qry = "Select @@ServerName";
            return eTime_ExecuteScalarStr(qry,"");
        }

        /// <summary>
        /// Reads the database name from the shared OleDb connection held in DatabaseGlobal, without
        /// running a query.
        /// </summary>
        public string GetDatabaseName()
        {
            return eTimeMate.DatabaseGlobal.objOleDbConnection.Database;
        }
        /// <summary>
        /// Returns the sixth line of DatabaseSettings.txt; the file must have at least six lines.
        /// </summary>
        public string GetDatabaseUserName()
        {
            string[] DatabaseSetting = System.IO.File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt");

            string DatabaseType = DatabaseSetting[0];
            string Authentication = DatabaseSetting[1];
            string DatabaseServer = DatabaseSetting[2];
            string DatabaseName = DatabaseSetting[3];
            string MultiDomainDatabaseName = DatabaseSetting[4];
            string UserName = DatabaseSetting[5];
            return UserName;
        }
        /// <summary>
        /// Returns the seventh line of DatabaseSettings.txt; the file must have at least seven
        /// lines.
        /// </summary>
        public string GetDatabasePassword()
        {
            string[] DatabaseSetting = File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt");

            string DatabaseType = DatabaseSetting[0];
            string Authentication = DatabaseSetting[1];
            string DatabaseServer = DatabaseSetting[2];
            string DatabaseName = DatabaseSetting[3];
            string MultiDomainDatabaseName = DatabaseSetting[4];
            string UserName = DatabaseSetting[5];
            string Password = DatabaseSetting[6];
            return Password;
        }

        /// <summary>
        /// For a non-cloud install it rebuilds a SQL login and database user named after the
        /// settings file's user name; for a cloud install it runs strsql against the database named
        /// in the session's DBName.
        /// </summary>
        public void CreateDBUSER(string strsql="")
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            if (objSettingsDAL.GetCloudApp() == false)//SingleUser
            {
                string UserName = GetDatabaseUserName();
                string Password = GetDatabasePassword();


                string SqlServer = "Data Source=dbserver.example;Initial Catalog=" + UserName + ";User ID=hr;Password=<hr-password>;";

                try
                {
                    // The script drops any existing login and user of that name, creates the login
                    // with password policy checks off, creates the user, grants EXECUTE and adds
                    // it to db_owner, all in one batch.
                    string Sql = "IF EXISTS (SELECT * FROM sys.server_principals WHERE name = N'" + UserName + "') begin   DROP LOGIN " + UserName + "  drop user " + UserName + ";   end;";
                    Sql += "Create login " + UserName + " with password='" + Password + "', DEFAULT_LANGUAGE = us_english, CHECK_POLICY= OFF;";
                    Sql += "Create user " + UserName + " for login " + UserName + ";";
                    Sql += "Grant Execute to " + UserName + ";";
                    Sql += "EXEC sp_addrolemember 'db_owner', '" + UserName + "'";
                    using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(SqlServer))
                    {
                        objSQLConnection.Open();
                        using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand(Sql, objSQLConnection))
                        {
                            // CommandTimeout 0 removes the time limit on the command.
                            objSqlCommand.CommandTimeout = 0;
                            objSqlCommand.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the non-cloud branch are only logged through WriteLog4, and the
                    // caller is not told.
                    WriteLog4("Error-" + ex.Message);
                }
            }
            else//Cloud App
            {
                // Needs an HTTP context with a DBName session value; the cloud branch has no
                // catch, so connection or script errors reach the caller.
                string SqlServer = "Data Source=dbserver.example;Initial Catalog=" + System.Web.HttpContext.Current.Session["DBName"].ToString() + ";User ID=hr;Password=<hr-password>;";
                if (Environment.MachineName.ToString().ToUpper() == "DEVHOST2.EXAMPLE")
                {
                    SqlServer = @"Data Source=DEVHOST2.EXAMPLE\SQLEXPRESS;Initial Catalog=" + System.Web.HttpContext.Current.Session["DBName"].ToString() + ";User ID=sa;Password=<password-1>;";
                }
                using (System.Data.SqlClient.SqlConnection objSQLConnection = new System.Data.SqlClient.SqlConnection(SqlServer))
                {
                    objSQLConnection.Open();
                    using (System.Data.SqlClient.SqlCommand objSqlCommand = new System.Data.SqlClient.SqlCommand(strsql, objSQLConnection))
                    {
                        objSqlCommand.CommandTimeout = 0;
                        objSqlCommand.ExecuteNonQuery();
                    }

                }
            }
        }

        /// <summary>
        /// Converts the integer flag to bool, so any nonzero value means leave is credited
        /// automatically.
        /// </summary>
        public bool IsAutoCreditLeave(string AccountName = "")
        {
            string Commandstr = "select IsAutoCreditLeave from MasterSettings";
            return Convert.ToBoolean(eTime_ExecuteScalarInt(Commandstr,AccountName));
        }

        /// <summary>
        /// Copies the first FetchControllerLogs row into the object and returns an empty object
        /// when the table has no rows; DBNull text columns become empty strings through ToString.
        /// </summary>
        public FetchControllerLogs GetFetchControllerLogs()
        {
            FetchControllerLogs objFetchControllerLogs = new FetchControllerLogs();
            string Commandstr = "select * from FetchControllerLogs";
            DataTable dt = eTime_ReturnDataTable(Commandstr,"");
            if (dt.Rows.Count > 0)
            {
                objFetchControllerLogs.DatabaseType = dt.Rows[0]["DatabaseType"].ToString();
                objFetchControllerLogs.Authentication = dt.Rows[0]["Authentication"].ToString();
                objFetchControllerLogs.DatabaseServer = dt.Rows[0]["DatabaseServer"].ToString();
                objFetchControllerLogs.DatabaseName = dt.Rows[0]["DatabaseName"].ToString();
                objFetchControllerLogs.UserName = dt.Rows[0]["UserName"].ToString();
                objFetchControllerLogs.DatabasePassword = dt.Rows[0]["DatabasePassword"].ToString();
                objFetchControllerLogs.PortNumber = dt.Rows[0]["PortNumber"].ToString();
                objFetchControllerLogs.acc_monitor_log = dt.Rows[0]["acc_monitor_log"].ToString();
                objFetchControllerLogs.time = dt.Rows[0]["time"].ToString();
                objFetchControllerLogs.state = dt.Rows[0]["state"].ToString();
                objFetchControllerLogs.event_point_name = dt.Rows[0]["event_point_name"].ToString();
                objFetchControllerLogs.event_name = dt.Rows[0]["event_name"].ToString();
                objFetchControllerLogs.event_nameExcluded = dt.Rows[0]["event_nameExcluded"].ToString();
                objFetchControllerLogs.pin = dt.Rows[0]["pin"].ToString();
                // Convert.ToBoolean expects a non-null IsFetchContLogs value here; a DBNull would
                // throw.
                objFetchControllerLogs.IsFetchContLogs = Convert.ToBoolean(dt.Rows[0]["IsFetchContLogs"]);
            }
            dt.Dispose();
            return objFetchControllerLogs;
        }

        /// <summary>
        /// Copies the license fields cached in DatabaseGlobal without reading the database, so it
        /// reflects the last UpdateLicenseMaster or other assignment.
        /// </summary>
        public LicenseMaster GetLicenseMaster()
        {
            LicenseMaster objLicenseMaster = new LicenseMaster();
            objLicenseMaster.LiecenceKey = DatabaseGlobal.LiecenceKey;
            objLicenseMaster.Version = DatabaseGlobal.Version;
            objLicenseMaster.Activationcode = DatabaseGlobal.Activationcode;
            objLicenseMaster.LicensedDeviceCount = DatabaseGlobal.LicensedDeviceCount;
            objLicenseMaster.LicensedEmployeeCount = DatabaseGlobal.LicensedEmployeeCount;
            objLicenseMaster.EncryptedLiecenceKey = DatabaseGlobal.EncryptedLiecenceKey;
            objLicenseMaster.OptionalHolidayType = DatabaseGlobal.OptionalHolidayType;
            objLicenseMaster.LicenseValidUpTo = DatabaseGlobal.LicenseValidUpTo;
            objLicenseMaster.LicensedESSEmployeeCount = DatabaseGlobal.LicensedESSUserCount;
            return objLicenseMaster;
        }
        /// <summary>
        /// Updates the license values held in DatabaseGlobal from the arguments and from the
        /// LiecenceKey read out of mastersettings; nothing is written back to the database.
        /// </summary>
        public void UpdateLicenseMaster(string _Version, string _Activationcode, string _LicensedDeviceCount, string _LicensedEmployeeCount, string _EncryptedLiecenceKey, string _LicensedESSUserCount)
        {
            string qry = "select LiecenceKey from mastersettings ";
            string _LiecenceKey = eTime_ExecuteScalarStr(qry,"");
            DatabaseGlobal.Version = _Version;
            DatabaseGlobal.Activationcode = _Activationcode;
            DatabaseGlobal.LicensedDeviceCount = _LicensedDeviceCount;
            DatabaseGlobal.LicensedEmployeeCount = _LicensedEmployeeCount;
            DatabaseGlobal.EncryptedLiecenceKey = _LiecenceKey;
            DatabaseGlobal.LicensedESSUserCount = _LicensedESSUserCount;
        }
        /// <summary>
        /// Fills DeviceSettings from the first DeviceSettings row; only IsParallelDatabaseDownload
        /// tolerates DBNull, mapped to 0, and the other numeric columns must be non-null.
        /// </summary>
        public DeviceSettings GetDeviceSettingsDetails()
        {
            DeviceSettings objDeviceSettings = new DeviceSettings();
            string Commandstr = "select * from DeviceSettings";

            DataTable dt = eTime_ReturnDataTable(Commandstr,"");

            if (dt.Rows.Count > 0)
            {
                objDeviceSettings.IsAutoDownLoading = Convert.ToInt16(dt.Rows[0]["IsAutoDownLoading"]);
                objDeviceSettings.IsAutoClearLogs = Convert.ToInt16(dt.Rows[0]["IsAutoClearLogs"]);
                objDeviceSettings.IsParallelDatabaseDownload = dt.Rows[0]["IsParallelDatabaseDownload"] == DBNull.Value ? 0 : Convert.ToInt16(dt.Rows[0]["IsParallelDatabaseDownload"]);
                objDeviceSettings.IsDownLoadingFromBegining = Convert.ToInt16(dt.Rows[0]["IsDownLoadingFromBegining"]);
                objDeviceSettings.DownloadInterval = Convert.ToInt16(dt.Rows[0]["DownloadInterval"]);

                objDeviceSettings.CheckedDeviceIds = dt.Rows[0]["CheckedDeviceIds"].ToString();
            }
            dt.Dispose();
            return objDeviceSettings;
        }

        /// <summary>
        /// Returns the AttendanceLockOn day, defaulting to 1 when the value is null or DBNull; a
        /// failed query keeps the initial 0.
        /// </summary>
        public int GetAttendanceLockOnDay()
        {
            string qry = "select AttendanceLockOn from MasterSettings";
            object currentvalue = 0;

            try
            {
                currentvalue = eTime_ExecuteScalar(qry,"");
                if (currentvalue == DBNull.Value)
                {
                    currentvalue = 1;
                }
                else if (currentvalue == null)
                {
                    currentvalue = 1;
                }
            }
            catch (Exception Ex)
            {

            }
            return Convert.ToInt16(currentvalue);
        }

        /// <summary>
        /// A null, empty or whitespace DeviceType falls back to "Smart3".
        /// </summary>
        public string GetDeviceType(string AccountName="")
        {
            string qry = "select DeviceType from MasterSettings";
            string DeviceType = "";
            DeviceType = eTime_ExecuteScalarStr(qry, AccountName);
            if (string.IsNullOrWhiteSpace(DeviceType))
            {
                DeviceType = "Smart3";
            }
            return DeviceType;
        }

        public string GetDeviceModelByDeviceId(string DeviceId)
        {
            // long.Parse throws FormatException for a non-numeric DeviceId before any query runs;
            // an unknown device or blank model gives "Smart3".
            string qry = "select DeviceModel from Devices where DeviceId=" + long.Parse(DeviceId).ToString();
            string DeviceModel = "";
            DeviceModel = eTime_ExecuteScalarStr(qry, "");
            if (string.IsNullOrWhiteSpace(DeviceModel))
            {
                DeviceModel = "Smart3";
            }
            return DeviceModel;
        }
        /// <summary>
        /// Same lookup by serial number, with the same "Smart3" fallback when no model is stored.
        /// </summary>
        public string GetDeviceModelBySerialNumber(string SerialNumber)
        {
            string qry = "select DeviceModel from Devices where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            string DeviceModel = "";
            DeviceModel = eTime_ExecuteScalarStr(qry, "");
            if (string.IsNullOrWhiteSpace(DeviceModel))
            {
                DeviceModel = "Smart3";
            }
            return DeviceModel;
        }


        /// <summary>
        /// Table and field names are placed in the query as given, so callers must pass real
        /// identifiers; the first value is returned as an int.
        /// </summary>
        public int GetSettingsScalerInt(string TableName, string FieldName,string AccountName="")
        {
            string qry = "Select " + FieldName + " from " + TableName;
            return eTime_ExecuteScalarInt(qry, AccountName);
        }

        public bool IsUseFpDataCovDLL()
        {
            string Commandstr = "select IsUseFpDataCovDLL from MasterSettings";
            return eTime_ExecuteScalarbool(Commandstr,"");
        }
        public bool IsUpdateUseVerifyType()
        {
            string qry = "select IsUpdateUseVerifyType from MasterSettings";
            return eTime_ExecuteScalarbool(qry,"");
        }

        /// <summary>
        /// This and the two flag readers below return false when the query throws, as well as when
        /// the stored value is false.
        /// </summary>
        public bool IsLockAttendance()
        {
            string qry = "select IsLockAttendance from MasterSettings";
            bool currentvalue = false;
            try
            {
                currentvalue = Convert.ToBoolean(eTime_ExecuteScalar(qry,""));
            }
            catch (Exception Ex)
            {
               
            }
            return currentvalue;
        }

        public bool IsUsePushDataCollectorService()
        {
            string qry = "select IsUsePushDataCollectorService from MasterSettings";
            bool currentvalue = false;
            try
            {
                currentvalue = Convert.ToBoolean(eTime_ExecuteScalar(qry,""));
            }
            catch (Exception Ex)
            {

            }
            return currentvalue;
        }

        public bool IsBackgroundLeaveRunning()
        {
            string qry = "select IsBackgroundLeaveRunning from MasterSettings";
            bool currentvalue = false;
            try
            {
                currentvalue = Convert.ToBoolean(eTime_ExecuteScalar(qry,""));
            }
            catch (Exception Ex)
            {

            }
            return currentvalue;
        }
    }
}

/*
 * Reads and writes application settings and logs across two databases. Settings, shifts, leave
 * limits, fake-GPS and employee lookups go through the inherited eTime_* helpers.
 * Push-notification logs, mail records, geolocation points and payment ids use the static
 * DatabaseGlobal.MultiDomainConnectionString. Many readers check a live table and a matching
 * "_bck" table, either merging both results or reading the archive only when the live table has
 * nothing. Static DatabaseGlobal state is shared by every caller: the connection string,
 * MachineName and the cached objMasterSettingsDetail that TakeDatabaseBackup reads and updates.
 * The route methods turn stored coordinates into ordered point lists, using GetDistance to drop
 * points within 50 metres of the last kept one.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        /// <summary>
        /// After selecting display settings,according to that it just update those values into the Display Settings Table
        /// </summary>
        public string UpdateSettings(Hashtable objHashtable, string TableName)
        {
            // The attendance update runs before any settings are written, whatever TableName is.
            // TakeDatabaseBackup also calls this method, so recording a backup date triggers it
            // too.
            AttendanceLogDAL objAttBLL = new AttendanceLogDAL();
            objAttBLL.UpdateAttendanceEntryForMasterChanges();

            // The UPDATE text comes from the inherited generateUpdateCommand, built from the
            // hashtable entries and the table name with an empty third argument, and is run before
            // the related tables below are touched.
            string sqlCmd = generateUpdateCommand(TableName, objHashtable, "");
            eTime_ExecuteNonQuery(sqlCmd);

            // A Hashtable indexer gives null for a missing key, so this branch runs only when the
            // caller supplies the limit. The value's ToString() text goes straight into the SET
            // clause, so it must be a numeric literal. The effective date is January 1 of the
            // server's current year. Only the LeaveTypes row with id 1 changes.
            if (objHashtable["RestrictedHolidayLimit"] != null)
            {
                string dtyearstart = DateTime.Now.Year.ToString() + "-01-01";
                sqlCmd = "Update LeaveTypes set YearlyLimit=" + objHashtable["RestrictedHolidayLimit"].ToString() + ",LeaveTypeEffFrom='" + dtyearstart + "' where LeaveTypeId=1";
                eTime_ExecuteNonQuery(sqlCmd);
            }
            #region Update Default Shift
            // The table-name match is case-sensitive. Both shift times must be present; if only
            // one is supplied, the Shifts row with id 2 stays as it is.
            if (TableName.Equals("MasterSettings"))
            {
                if (objHashtable["ShiftBeginTime"] != null && objHashtable["ShiftEndTime"] != null)
                {
                    sqlCmd = "Update Shifts set BeginTime='" + objHashtable["ShiftBeginTime"].ToString() + "',EndTime='" + objHashtable["ShiftEndTime"].ToString() + "' where ShiftId=2";
                    eTime_ExecuteNonQuery(sqlCmd);
                }
            }
            #endregion
            // The same message is returned whenever no statement throws; failures from the helpers
            // propagate to the caller rather than being reported here.
            return "Details Updated Successfully.";
        }

        /// <summary>
        /// Get Attendance Year Start On
        /// </summary>
        public string GetAttendanceYearStartOn()
        {
            // The query has no WHERE clause, so MasterSettings is read as a single-row table and
            // the scalar helper returns that row's value.
            string sqlCmd = "Select " +
                        " AttendanceYearStartOn " +
                        "from mastersettings";
            return eTime_ExecuteScalarStr(sqlCmd);
        }

        public void UpdateCategoriesClockInClockOutAutoApproved(int IsClockInClockOutAutoApproved)
        {
            // No WHERE clause, so the flag is set on every category row at once; the int is
            // written as given, for example 1 or 0.
            string sqlCmd = "Update  categories set IsClockInClockOutAutoApproved=" + IsClockInClockOutAutoApproved.ToString();
            eTime_ExecuteNonQuery(sqlCmd);
        }

        /// <summary>
        /// Get Master Setting Details API Call URL
        /// </summary>
        /// <returns>MasterDetail</returns>
        public MasterDetail GetMasterDetailsAPI()
        {
            DataTable dtAPI = new DataTable();
            MasterDetail objMasterDetail = new MasterDetail();
            // APIPrivateKey, DomainName and APIId are selected along with the other columns, but
            // only the fields assigned below are copied into the result.
            string sqlCmd = "Select APIURL,MethodType,BodyText,SuccessResponseCode,APIPrivateKey,DomainName,APIId,APIAuthorizationHeaderName,APIAuthorizationHeaderKey,BodyCustomText1Key,BodyCustomText1Value,BodyCustomText2Key,BodyCustomText2Value  from MasterSettings";
            eTime_FillDataTable(sqlCmd, "", dtAPI, "");

            // Rows[0] requires MasterSettings to hold at least one row; an empty table makes this
            // indexer throw. Each NULL column becomes an empty string.
            objMasterDetail.APIURL = dtAPI.Rows[0]["APIURL"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["APIURL"].ToString();
            // MethodType is the one column with a non-empty fallback: NULL becomes
            // "application/json".
            objMasterDetail.MethodType = dtAPI.Rows[0]["MethodType"] == System.DBNull.Value ? "application/json" : dtAPI.Rows[0]["MethodType"].ToString();
            // Every forward slash is removed from the stored body text, so "a/b/c" is returned as
            // "abc".
            objMasterDetail.BodyText = dtAPI.Rows[0]["BodyText"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["BodyText"].ToString().Replace("/","");
            objMasterDetail.SuccessResponseCode = dtAPI.Rows[0]["SuccessResponseCode"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["SuccessResponseCode"].ToString();
            objMasterDetail.APIAuthorizationHeaderName = dtAPI.Rows[0]["APIAuthorizationHeaderName"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["APIAuthorizationHeaderName"].ToString();
            objMasterDetail.APIAuthorizationHeaderKey = dtAPI.Rows[0]["APIAuthorizationHeaderKey"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["APIAuthorizationHeaderKey"].ToString();
            objMasterDetail.BodyCustomText1Key = dtAPI.Rows[0]["BodyCustomText1Key"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["BodyCustomText1Key"].ToString();
            objMasterDetail.BodyCustomText1Value = dtAPI.Rows[0]["BodyCustomText1Value"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["BodyCustomText1Value"].ToString();
            objMasterDetail.BodyCustomText2Key = dtAPI.Rows[0]["BodyCustomText2Key"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["BodyCustomText2Key"].ToString();
            objMasterDetail.BodyCustomText2Value = dtAPI.Rows[0]["BodyCustomText2Value"] == System.DBNull.Value ? "" : dtAPI.Rows[0]["BodyCustomText2Value"].ToString();

            return objMasterDetail;
        }

        /// <summary>
        /// Save Master Details API key
        /// </summary>
        public void SaveMasterDetailsAPI(MasterDetail objMasterDetail)
        {
            // Parameters are bound by position: @p0 to @p8 take the nine values that follow the
            // empty second argument, in this order, so the column list and the argument list must
            // be changed together. With no WHERE clause, every MasterSettings row receives the
            // values, and null fields are stored as empty strings.
            string sqlCmd = "Update MasterSettings set APIURL=@p0,BodyText=@p1,SuccessResponseCode=@p2,APIAuthorizationHeaderName=@p3,APIAuthorizationHeaderKey=@p4,BodyCustomText1Key=@p5,BodyCustomText1Value=@p6,BodyCustomText2Key=@p7,BodyCustomText2Value=@p8";
            eTime_ExecuteNonQueryWithParameters(sqlCmd, "", objMasterDetail.APIURL ?? "", objMasterDetail.BodyText ?? "", objMasterDetail.SuccessResponseCode ?? "", objMasterDetail.APIAuthorizationHeaderName ?? "", objMasterDetail.APIAuthorizationHeaderKey ?? "",
                objMasterDetail.BodyCustomText1Key ?? "", objMasterDetail.BodyCustomText1Value ?? "", objMasterDetail.BodyCustomText2Key ?? "", objMasterDetail.BodyCustomText2Value ?? "");
        }


        /// <summary>
        /// Update DomainLastLogin
        /// </summary>
        public void UpdateDomainLastLogin(string AccountName)
        {
            // The shared multi-domain connection string is used unless the process runs on one
            // specific machine name, which switches to a local SQL Express catalog.
            string DBName = DatabaseGlobal.MultiDomainConnectionString;
            if (DatabaseGlobal.MachineName == "PROGRAMMER")
            {
                DBName = "Data Source=PROGRAMMER\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            using (SqlConnection conn = new SqlConnection(DBName))
            {
                conn.Open();
                // The timestamp is the server's local time, formatted as text in "yyyy-MM-dd
                // HH:mm:ss" form inside the SQL. Only the domain name is a bound parameter, and a
                // null AccountName matches the empty name.
                using (SqlCommand cmd = new SqlCommand("Update domaindetails set LastLogin='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where DomainName=@DomainName", conn))
                {
                    cmd.Parameters.AddWithValue("@DomainName", (object)AccountName ?? "");
                    cmd.ExecuteNonQuery();
                }
                conn.Close();
            }
        }
        /// <summary>
        /// Replaces the static connection string used by every later multi-domain call in the
        /// process, including those on other SettingsDAL instances.
        /// </summary>
        public void UpdateMultiDomainConnectionString(string ConnectionString)
        {
            DatabaseGlobal.MultiDomainConnectionString = ConnectionString;
        }
        /// <summary>
        /// The argument is not used; the current static value is returned.
        /// </summary>
        public string GetMultiDomainConnectionString(string ConnectionString)
        {
            return DatabaseGlobal.MultiDomainConnectionString;
        }
        /// <summary>
        /// Runs a backup only when auto-backup is enabled and at least BackupDays whole days have
        /// passed since LastBackUpDate. An empty last date is seeded to seven days ago, so with
        /// BackupDays of 7 or fewer the first check already qualifies. For example, BackupDays 3
        /// and a last backup four days ago give DtDiff 4, and 4 &gt;= 3 starts the backup.
        /// </summary>
        public void TakeDatabaseBackup()
        {
            if (Convert.ToBoolean( DatabaseGlobal.objMasterSettingsDetail.IsAutoBackUp))
            {
                if (DatabaseGlobal.objMasterSettingsDetail.LastBackUpDate == "")
                {
                    DatabaseGlobal.objMasterSettingsDetail.LastBackUpDate = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                }
                int DtDiff = CommonFunction.DateDiff_int(DateInterval.Day, DatabaseGlobal.objMasterSettingsDetail.LastBackUpDate, DateTime.Now.ToString("yyyy-MMM-dd"));
                if (DtDiff >= Convert.ToInt16(DatabaseGlobal.objMasterSettingsDetail.BackupDays))
                {
                    DatabaseSettingsDAL objdal = new DatabaseSettingsDAL();
                    // Only a database type reported as "SQL Server" is backed up; for any other
                    // type nothing is written and LastBackUpDate is left unchanged.
                    if (objdal.GetDatabaseType() == "SQL Server")
                    {
                        // The file name is only the date, so a second backup on the same day
                        // targets the same .bak path inside AutoBackuppath.
                        var filepath = DatabaseGlobal.objMasterSettingsDetail.AutoBackuppath+"\\" + DateTime.Now.ToString("yyyyMMdd") + ".bak";
                        // The shrink runs before the backup. The date is stored only after
                        // BackupSQLServerDatabase returns, so a failing backup leaves the schedule
                        // due again.
                        objdal.ShrinkDatabase();
                        objdal.BackupSQLServerDatabase(filepath);
                        Hashtable htSettings = new Hashtable();
                        htSettings.Add("LastBackUpDate", DateTime.Now.ToString("yyyy-MMM-dd"));
                        // The cached settings object and the MasterSettings row are both updated,
                        // so later checks in this process and after a restart see the same date.
                        // The write goes through UpdateSettings, which also runs the attendance
                        // update first.
                        DatabaseGlobal.objMasterSettingsDetail.LastBackUpDate = DateTime.Now.ToString("yyyy-MMM-dd");
                        UpdateSettings(htSettings, "MasterSettings");
                    }
                }
            }
        }

        /// <summary>
        /// Records one push-notification attempt in the multi-domain database, tagged with the
        /// current session's DBName as the cloud account.
        /// </summary>
        public void InsertPushNotificationDetails(string EmployeeCode, string EmployeeName, string DeviceToken,string result,string body)
        {
            using (SqlConnection conn = new SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                conn.Open();
                // The result text is encoded before storage: each single quote becomes "$" and
                // each "http" becomes "httpp", so "https" is stored as "httpps". The mail body
                // readers below undo this same pattern.
                if (result != null)
                {
                    result = result.Replace("'", "$").Replace("http","httpp");
                }
                using (SqlCommand cmd = new SqlCommand("Insert into PushNotificationDetails(EmployeeCode,EmployeeName,DeviceToken,result,CloudAccountName,UpdatedOn,body) values(@EmployeeCode,@EmployeeName,@DeviceToken,@result,@CloudAccountName,@UpdatedOn,@body)", conn))
                {
                    cmd.Parameters.AddWithValue("@EmployeeCode", (object)EmployeeCode ?? "");
                    cmd.Parameters.AddWithValue("@EmployeeName", (object)EmployeeName ?? "");
                    cmd.Parameters.AddWithValue("@DeviceToken", (object)DeviceToken ?? "");
                    cmd.Parameters.AddWithValue("@result", (object)result ?? "");
                    // This requires an HTTP request with a session holding "DBName"; without one,
                    // this line throws before anything is inserted.
                    cmd.Parameters.AddWithValue("@CloudAccountName", System.Web.HttpContext.Current.Session["DBName"].ToString());
                    cmd.Parameters.AddWithValue("@UpdatedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    cmd.Parameters.AddWithValue("@body", (object)body ?? "");
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// FilterExpresssion is appended after WHERE as raw SQL, so it must be a complete
        /// condition; an empty string leaves a bare WHERE and the query fails.
        /// </summary>
        public DataTable GetPushNotificationDetails(string FilterExpresssion)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                conn.Open();
                using (SqlDataAdapter da = new SqlDataAdapter("Select * from PushNotificationDetails where "+FilterExpresssion, conn))
                {
                    da.Fill(dt);
                }
            }
            return dt;
        }

        /// <summary>
        /// Both the live table and its "_bck" archive are read on one open connection with the same
        /// raw filter. Fill sets no primary key, so Merge appends the archive rows after the live
        /// rows instead of matching them by id.
        /// </summary>
        public DataTable GetESSMailRecordsDetails(string FilterExpresssion)
        {
            DataTable dt = new DataTable();
            DataTable dtbck = new DataTable();
            using (SqlConnection conn = new SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                conn.Open();
                using (SqlDataAdapter da = new SqlDataAdapter("Select SendMailESSRecordsId,FileNameWithFullPath,FromMailId,toMailId,InsertedOn,Subject,IsMailSent,MailResponse from SendMailESSRecords where " + FilterExpresssion, conn))
                {
                    da.Fill(dt);
                }
                using (SqlDataAdapter da = new SqlDataAdapter("Select SendMailESSRecordsId,FileNameWithFullPath,FromMailId,toMailId,InsertedOn,Subject,IsMailSent,MailResponse from SendMailESSRecords_bck where " + FilterExpresssion, conn))
                {
                    da.Fill(dtbck);
                }
            }
            dt.Merge(dtbck);
            return dt;
        }
        public DataTable GetWeeklyMailRecordsDetails(string FilterExpresssion)
        {
            DataTable dt = new DataTable();
            DataTable dtbck = new DataTable();
            using (SqlConnection conn = new SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                conn.Open();
                // FileName is the full path with one fixed output-folder prefix removed by
                // REPLACE; paths stored under any other folder come back unchanged in both
                // columns.
                using (SqlDataAdapter da = new SqlDataAdapter("Select WeeklyMailsId,FileNameWithFullPath,FromMailId,toMailId,InsertedOn,REPLACE(FileNameWithFullPath, 'c:\\inetpub\\wwwroot\\SmartApp\\OutPutFile\\', '') as FileName,Subject,IsMailSent,MailResponse,BCCMailIds from WeeklyMails where " + FilterExpresssion, conn))
                {
                    da.Fill(dt);
                }
                using (SqlDataAdapter da = new SqlDataAdapter("Select WeeklyMailsId,FileNameWithFullPath,FromMailId,toMailId,InsertedOn,REPLACE(FileNameWithFullPath, 'c:\\inetpub\\wwwroot\\SmartApp\\OutPutFile\\', '') as FileName,Subject,IsMailSent,MailResponse,BCCMailIds from WeeklyMails_bck where " + FilterExpresssion, conn))
                {
                    da.Fill(dtbck);
                }
            }
            dt.Merge(dtbck);
            return dt;
        }

        /// <summary>
        /// Unlike the multi-domain version, this reads only the live WeeklyMails table, with no
        /// archive, through DataGridDAL's query helper. The filter is again raw SQL after WHERE.
        /// </summary>
        public DataTable GetWeeklyMailRecordsDetails_OnPremises(string FilterExpresssion)
        {
            DataTable dt = new DataTable();
            string sqlCmd = "Select WeeklyMailsId,FileNameWithFullPath,FromMailId,toMailId,InsertedOn,REPLACE(FileNameWithFullPath, 'c:\\inetpub\\wwwroot\\SmartApp\\OutPutFile\\', '') as FileName,Subject,IsMailSent,MailResponse,BCCMailIds from WeeklyMails where " + FilterExpresssion;
            DataGridDAL objBLL = new DataGridDAL();
            return objBLL.getDataGridRecordsWithSQL(sqlCmd);
        }
        public string GetWeeklyMailBodyRecordsDetails(string WeeklyMailsId)
        {
            DataTable dt = new DataTable();
            string dbString = DatabaseGlobal.MultiDomainConnectionString;
            string strContent = "";
            using (SqlConnection conn = new SqlConnection(dbString))
            {
                conn.Open();
                // The count decides which table holds the body: when no live row has this id, the
                // archive table is read instead.
                int Cnt = 0;
                string strSQLCmd = "Select Count(*) from WeeklyMails where WeeklyMailsId= @Id";
                using (SqlCommand cmdSelect = new SqlCommand(strSQLCmd, conn))
                {
                    cmdSelect.Parameters.AddWithValue("@Id", (object)WeeklyMailsId ?? "");
                    Cnt = Convert.ToInt32(cmdSelect.ExecuteScalar());
                }
                strSQLCmd = "Select BodyContent from WeeklyMails where WeeklyMailsId= @Id";
                if (Cnt == 0)
                {
                    strSQLCmd = "Select BodyContent from WeeklyMails_bck where WeeklyMailsId= @Id";
                }
                using (SqlCommand cmdSelect = new SqlCommand(strSQLCmd, conn))
                {
                    cmdSelect.Parameters.AddWithValue("@Id", (object)WeeklyMailsId ?? "");
                    // If the archive has no row either, ExecuteScalar returns null and this
                    // ToString() throws. A NULL BodyContent comes back as DBNull, which turns into
                    // an empty string.
                    strContent = cmdSelect.ExecuteScalar().ToString();
                }
            }
            // Decoding order matters: "$$" must become a space before single "$" turns into a
            // quote, or "a$$b" would come out as "a''b" instead of "a b".
            strContent =strContent.Replace("$$", " ");

            strContent = strContent.Replace("$", "'").Replace("httpp", "http");
            strContent = strContent.Replace("http://http//", "http://");
            return strContent;
        }
        /// <summary>
        /// Same lookup and decoding as GetWeeklyMailBodyRecordsDetails, applied to
        /// SendMailESSRecords and its "_bck" archive.
        /// </summary>
        public string GetESSMailBodyRecordsDetails(string SendMailESSRecordsId)
        {
            new DataTable();
            string dbString = DatabaseGlobal.MultiDomainConnectionString;
            string strContent = "";
            using (SqlConnection conn = new SqlConnection(dbString))
            {
                conn.Open();
                int Cnt = 0;
                string strSQLCmd = "Select Count(*) from SendMailESSRecords where SendMailESSRecordsId= @Id";
                using (SqlCommand cmdSelect = new SqlCommand(strSQLCmd, conn))
                {
                    cmdSelect.Parameters.AddWithValue("@Id", (object)SendMailESSRecordsId ?? "");
                    Cnt = Convert.ToInt32(cmdSelect.ExecuteScalar());
                }
                strSQLCmd = "Select BodyContent from SendMailESSRecords where SendMailESSRecordsId= @Id";
                if (Cnt == 0)
                {
                    strSQLCmd = "Select BodyContent from SendMailESSRecords_bck where SendMailESSRecordsId= @Id";
                }
                using (SqlCommand cmdSelect = new SqlCommand(strSQLCmd, conn))
                {
                    cmdSelect.Parameters.AddWithValue("@Id", (object)SendMailESSRecordsId ?? "");
                    strContent = cmdSelect.ExecuteScalar().ToString();
                }
            }
            strContent = strContent.Replace("$$", " ");

            strContent = strContent.Replace("$", "'").Replace("httpp", "http");
            strContent = strContent.Replace("http://http//", "http://");
            return strContent;
        }

        public List<FakeGPS> Get_FakeGPS()
        {
            DataTable dt = new DataTable();
            // Reads through the tenant helper, joining each fake-GPS row with its employee's name,
            // code and gender, and groups by employee with the newest DOC first.
            string sqlCmd = "SELECT FakeGPS.*, Employees.EmployeeName, Employees.EmployeeCode, Employees.Gender FROM FakeGPS INNER JOIN Employees ON FakeGPS.EmployeeId = Employees.EmployeeId group by Employees.EmployeeId order by DOC desc";
            eTime_FillDataTable(sqlCmd, "", dt, "");
            // ConvertDataTable turns each row into a FakeGPS object.
            return CommonFunction.ConvertDataTable<FakeGPS>(dt);
        }

        public List<EmployeeLocationData> Get_EmployeeLocationData(string AccountName , string filterExpression)
        {
            List<EmployeeLocationData> lstEmployeeLocationData = new List<EmployeeLocationData>();
            string dbString = DatabaseGlobal.MultiDomainConnectionString;
            DataTable dt = new DataTable();
            // These two columns are added before Fill, so the geolocation columns are appended
            // after them and the per-row lookups below have somewhere to write.
            dt.Columns.Add("EmployeeCode");
            dt.Columns.Add("EmployeeName");
            EmployeeDAL emp = new EmployeeDAL();
            using (SqlConnection conn = new SqlConnection(dbString))
            {
                conn.Open();
                // Live and archive rows are combined with UNION ALL. The account name is a bound
                // parameter, but filterExpression is inserted twice as raw SQL, so it must be
                // valid for both tables.
                SqlCommand cmdSelect = new SqlCommand("Select * from EmployeeWatchGeoLocation where APIAccountName=@AccountName and "+ filterExpression + " Union All Select * from EmployeeWatchGeoLocation_bck where APIAccountName=@AccountName and " + filterExpression, conn);
                cmdSelect.Parameters.AddWithValue("@AccountName", (object)AccountName ?? "");
                using (SqlDataAdapter da = new SqlDataAdapter(cmdSelect))
                {
                    da.Fill(dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row with a positive EmployeeId costs two extra scalar queries
                        // against the tenant database. The id must fit in a 16-bit integer, or
                        // Convert.ToInt16 throws. Rows with an id of zero or below keep whatever
                        // Fill put in the two name columns.
                        if (Convert.ToInt16(dr["EmployeeId"]) > 0)
                        {
                            dr["EmployeeCode"] = eTime_ExecuteScalarStr("select EmployeeCode from employees where EmployeeId=" + Convert.ToInt16(dr["EmployeeId"]).ToString());
                            dr["EmployeeName"] = eTime_ExecuteScalarStr("select EmployeeName from employees where EmployeeId=" + Convert.ToInt16(dr["EmployeeId"]).ToString());
                        }
                    }
                    lstEmployeeLocationData = CommonFunction.ConvertDataTable<EmployeeLocationData>(dt);
                }
                conn.Close();
            }
            return lstEmployeeLocationData;

        }

        /// <summary>
        /// Returns the route points for one employee on one day as objects. If both date strings
        /// are blank, FromDateStr defaults to today; if only one is blank, the other is used as
        /// given.
        /// </summary>
        public List<LiveEmployeeLocationData> GetTodaysRoutesEmployeeLocationV2(string AccountName, int EmployeeId, string FromDateStr = "", string ToDateStr = "", bool IsAllRoute = false)
        {
            if (string.IsNullOrWhiteSpace(FromDateStr) && string.IsNullOrWhiteSpace(ToDateStr))
            {
                FromDateStr = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00"; ;
                ToDateStr = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 12:59";
                int TrackingDuration = eTime_ExecuteScalarInt("select TrackingDuration from MasterSettings");
            }

            string attendanceStartTime = FromDateStr;
            // Both bounds of the query window come from FromDateStr's date: a From value of 14:30
            // on some day gives a window from 00:00 to 23:59 of that same day, whatever ToDateStr
            // holds.
            attendanceStartTime = Convert.ToDateTime(FromDateStr).ToString("yyyy-MM-dd") + " 00:00";

            string attendanceEndTime = ToDateStr;
            attendanceEndTime =  Convert.ToDateTime(FromDateStr).ToString("yyyy-MM-dd") + " 23:59";

            List<LiveEmployeeLocationData> lstLiveEmployeeLocationData = new List<LiveEmployeeLocationData>();

            var dbString = DatabaseGlobal.MultiDomainConnectionString;
            // The multi-domain string can be swapped for a local SQL Express catalog keyed on the
            // machine name. The first check is a separate if, and the rest form one else-if chain.
            if (DatabaseGlobal.MachineName == "DESKTOP-O77AS2J")
            {
                dbString = "Data Source=DESKTOP-O77AS2J\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            if (DatabaseGlobal.MachineName == "LAPTOP-ALBV8RHT")
            {
                dbString = "Data Source=LAPTOP-ALBV8RHT\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            else if (DatabaseGlobal.MachineName == "DESKTOP-2KM1JE9")
            {
                dbString = "Data Source=DESKTOP-B80BDEI\\SQLEXPRESS01;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            else if (DatabaseGlobal.MachineName == "DESKTOP-B80BDEI")
            {
                dbString = "Data Source=DESKTOP-B80BDEI\\SQLEXPRESS01;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            else if (DatabaseGlobal.MachineName == "PROGRAMMER")
            {
                dbString = "Data Source=PROGRAMMER\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }

            DataTable dt = new DataTable();
            // Rows come back in ascending capture time, which the distance filter below depends
            // on, since each point is compared only with the last point kept.
            string sqlCmd = "(Select * from EmployeeWatchGeoLocation where APIAccountName=@AccountName and LastUpdatedOn between @FromDate and @ToDate and EmployeeId=@EmployeeId union all Select * from EmployeeWatchGeoLocation where APIAccountName=@AccountName and LastUpdatedOn between @FromDate and @ToDate  and EmployeeId=@EmployeeId) order by CaptureTimeStamp asc";
            dt = GetRouteDataTable(sqlCmd, dbString, AccountName, attendanceStartTime, attendanceEndTime, EmployeeId);
            // The archive table is read only when the live table has no rows for this window; the
            // two are never combined here.
            if (dt.Rows.Count == 0)
            {
                sqlCmd = "(Select * from EmployeeWatchGeoLocation_bck where APIAccountName=@AccountName and LastUpdatedOn between @FromDate and @ToDate and EmployeeId=@EmployeeId union all Select * from EmployeeWatchGeoLocation_bck where APIAccountName=@AccountName and LastUpdatedOn between @FromDate and @ToDate  and EmployeeId=@EmployeeId) order by CaptureTimeStamp asc";
                dt = GetRouteDataTable(sqlCmd, dbString, AccountName, attendanceStartTime, attendanceEndTime, EmployeeId);
            }

            double prevLat = 0;
            double prevLong = 0;
            double currLat = 0;
            double currLong = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // A row is looked at only when both its latitude and its longitude differ from the
                // last kept point, so a point that shares either coordinate is skipped before any
                // distance check.
                if (prevLat != Convert.ToDouble(dr["Lattitude"]) && prevLong != Convert.ToDouble(dr["Longitude"]))
                {
                    currLat = Convert.ToDouble(dr["Lattitude"]);
                    currLong = Convert.ToDouble(dr["Longitude"]);
                    // Points are kept only if they lie more than 50 metres from the last kept
                    // point. For example, from (10.0, 20.0) to (10.0009, 20.0004) GetDistance
                    // gives about 109 metres, so the point is kept and becomes the new reference.
                    if (prevLat > 0 && prevLong > 0)
                    {

                        if (GetDistance(prevLong, prevLat, currLong, currLat) > 50)
                        {
                            LiveEmployeeLocationData data = new LiveEmployeeLocationData();
                            data.CaptureTimeStamp = Convert.ToDateTime(dr["CaptureTimeStamp"]);
                            data.lat = Convert.ToDecimal(dr["Lattitude"]);
                            data.lng = Convert.ToDecimal(dr["Longitude"]);
                            data.Speed= Convert.ToDecimal(dr["Speed"]);
                            data.ActivityType= Convert.ToString(dr["ActivityType"]);
                            data.IsBatteryCharging= Convert.ToInt16(dr["IsBatteryCharging"]);
                            data.BatteryLevel= Convert.ToString(dr["BatteryLevel"]);
                            data.is_moving= Convert.ToInt16(dr["is_moving"]);
                            data.ActionEvent = Convert.ToString(dr["ActionEvent"]);
                            data.odometer = Convert.ToString(dr["odometer"]);
                            prevLat = Convert.ToDouble(dr["Lattitude"]);
                            prevLong = Convert.ToDouble(dr["Longitude"]);
                            lstLiveEmployeeLocationData.Add(data);
                        }
                    }
                    else
                    {
                        LiveEmployeeLocationData data = new LiveEmployeeLocationData();
                        data.CaptureTimeStamp = Convert.ToDateTime(dr["CaptureTimeStamp"]);
                        data.lat = Convert.ToDecimal(dr["Lattitude"]);
                        data.lng = Convert.ToDecimal(dr["Longitude"]);
                        data.Speed = Convert.ToDecimal(dr["Speed"]);
                        data.ActivityType = Convert.ToString(dr["ActivityType"]);
                        data.IsBatteryCharging = Convert.ToInt16(dr["IsBatteryCharging"]);
                        data.BatteryLevel = Convert.ToString(dr["BatteryLevel"]);
                        data.is_moving = Convert.ToInt16(dr["is_moving"]);
                        data.ActionEvent = Convert.ToString(dr["ActionEvent"]);
                        data.odometer = Convert.ToString(dr["odometer"]);
                        lstLiveEmployeeLocationData.Add(data);
                        prevLat = Convert.ToDouble(dr["Lattitude"]);
                        prevLong = Convert.ToDouble(dr["Longitude"]);
                    }
                }
            }
            return lstLiveEmployeeLocationData;
        }

        /// <summary>
        /// Returns the route as "latitude,longitude,timestamp" strings built by CONCAT. Unlike the
        /// V2 method, it queries FromDateStr and ToDateStr exactly as given and never falls back to
        /// the archive table.
        /// </summary>
        public List<string> GetTodaysRoutesEmployeeLocation(string AccountName, int EmployeeId, string FromDateStr = "", string ToDateStr = "", bool IsAllRoute = false)
        {
            if (string.IsNullOrWhiteSpace(FromDateStr) && string.IsNullOrWhiteSpace(ToDateStr))
            {
                FromDateStr = DateTime.Now.ToString("yyyy-MM-dd") + " 00:00"; ;
                ToDateStr = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 12:59";
                int TrackingDuration = eTime_ExecuteScalarInt("select TrackingDuration from MasterSettings");
            }
            
            List<string> lstLocations = new List<string>();

            var dbString = DatabaseGlobal.MultiDomainConnectionString;
            if (DatabaseGlobal.MachineName == "DESKTOP-O77AS2J")
            {
                dbString = "Data Source=DESKTOP-O77AS2J\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            if (DatabaseGlobal.MachineName == "LAPTOP-ALBV8RHT")
            {
                dbString = "Data Source=LAPTOP-ALBV8RHT\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            else if (DatabaseGlobal.MachineName == "DESKTOP-2KM1JE9")
            {
                dbString = "Data Source=DESKTOP-B80BDEI\\SQLEXPRESS01;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            else if (DatabaseGlobal.MachineName == "PROGRAMMER")
            {
                dbString = "Data Source=PROGRAMMER\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            DataTable dt = new DataTable();
            string sqlCmd = "(Select CONCAT(Lattitude, ',', Longitude , ',' ,CaptureTimeStamp) AS Location,Lattitude,Longitude,CaptureTimeStamp from EmployeeWatchGeoLocation where APIAccountName=@AccountName and LastUpdatedOn between @FromDate and @ToDate and EmployeeId=@EmployeeId union all Select CONCAT(Lattitude, ',', Longitude , ',' ,CaptureTimeStamp) AS Location,Lattitude,Longitude,CaptureTimeStamp from EmployeeWatchGeoLocation where APIAccountName=@AccountName and LastUpdatedOn between @FromDate and @ToDate and EmployeeId=@EmployeeId) order by CaptureTimeStamp asc";
            dt = GetRouteDataTable(sqlCmd, dbString, AccountName, FromDateStr, ToDateStr, EmployeeId);

            DateTime TimeStamp = Convert.ToDateTime("3000-01-01");
            double prevLat = 0;
            double prevLong = 0;
            double currLat = 0;
            double currLong = 0;
            foreach (DataRow dr in dt.Rows)
            {
                // With IsAllRoute true, every row is added in time order with no filtering.
                // Otherwise a point is kept when it is more than 50 metres from the last kept
                // point, with no equal-coordinate pre-check.
                if (IsAllRoute == false)
                {
                    currLat = Convert.ToDouble(dr["Lattitude"]);
                    currLong = Convert.ToDouble(dr["Longitude"]);
                    if (prevLat > 0 && prevLong > 0)
                    {

                        if (GetDistance(prevLong, prevLat, currLong, currLat) > 50)
                        {
                            DateTime TimeStamp1 = Convert.ToDateTime(dr["CaptureTimeStamp"]);
                            lstLocations.Add(Convert.ToString(dr["Location"]));
                            prevLat = Convert.ToDouble(dr["Lattitude"]);
                            prevLong = Convert.ToDouble(dr["Longitude"]);
                        }
                    }
                    else
                    {
                        DateTime TimeStamp1 = Convert.ToDateTime(dr["CaptureTimeStamp"]);
                        lstLocations.Add(Convert.ToString(dr["Location"]));
                        prevLat = Convert.ToDouble(dr["Lattitude"]);
                        prevLong = Convert.ToDouble(dr["Longitude"]);
                    }
                }
                else
                {
                    DateTime TimeStamp1 = Convert.ToDateTime(dr["CaptureTimeStamp"]);
                    lstLocations.Add(Convert.ToString(dr["Location"]));
                }
            }
            return lstLocations;
        }

        /// <summary>
        /// Runs the query text unparameterized against the given connection string and returns
        /// whatever rows it yields.
        /// </summary>
        public DataTable GetDataTable(string query, string strConnectionString)
        {
            SqlConnection connection = new SqlConnection(strConnectionString);
            connection.Open();
            SqlCommand commandSelect = new SqlCommand(query, connection);
            DataTable dtResult = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(commandSelect))
            {
                adapter.Fill(dtResult);
            }
            return dtResult;
        }
        private DataTable GetRouteDataTable(string query, string strConnectionString, string AccountName, string FromDateStr, string ToDateStr, int EmployeeId)
        {
            DataTable dtResult = new DataTable();
            using (SqlConnection connection = new SqlConnection(strConnectionString))
            {
                connection.Open();
                using (SqlCommand commandSelect = new SqlCommand(query, connection))
                {
                    commandSelect.Parameters.AddWithValue("@AccountName", (object)AccountName ?? "");
                    commandSelect.Parameters.AddWithValue("@FromDate", (object)FromDateStr ?? "");
                    commandSelect.Parameters.AddWithValue("@ToDate", (object)ToDateStr ?? "");
                    commandSelect.Parameters.AddWithValue("@EmployeeId", EmployeeId);
                    using (SqlDataAdapter adapter = new SqlDataAdapter(commandSelect))
                    {
                        adapter.Fill(dtResult);
                    }
                }
            }
            return dtResult;
        }
        /// <summary>
        /// Haversine great-circle distance in metres on a sphere of radius 6,376,500 m. Note the
        /// argument order: longitude comes before latitude for each point. Two points at the same
        /// longitude 0.001° of latitude apart give about 111.3 m.
        /// </summary>
        public double GetDistance(double longitude, double latitude, double otherLongitude, double otherLatitude)
        {
            var d1 = latitude * (Math.PI / 180.0);
            var num1 = longitude * (Math.PI / 180.0);
            var d2 = otherLatitude * (Math.PI / 180.0);
            var num2 = otherLongitude * (Math.PI / 180.0) - num1;
            var d3 = Math.Pow(Math.Sin((d2 - d1) / 2.0), 2.0) + Math.Cos(d1) * Math.Cos(d2) * Math.Pow(Math.Sin(num2 / 2.0), 2.0);

            return 6376500.0 * (2.0 * Math.Atan2(Math.Sqrt(d3), Math.Sqrt(1.0 - d3)));
        }

        /// <summary>
        /// Returns 18 sorted random integers, each drawn by Random.Next(1, RoutesCount), whose
        /// upper bound is exclusive; duplicates are possible. With RoutesCount 5 the values range
        /// from 1 to 4, with RoutesCount 1 every value is 1, and a value below 1 makes Next throw.
        /// </summary>
        public int[] GetAllRandomeRoutesInOrder(int RoutesCount)
        {
            int[] myData = new int[18];
            Random rand = new Random();
           
            for (int i = 0; i < 18; i++)
            {
                myData[i] = rand.Next(1, RoutesCount);
            }
            Array.Sort(myData);
            return myData;
        }
        public int GetNextPaymentLogId()
        {
            int PaymentLogId = 0;
            using (SqlConnection conn = new SqlConnection(DatabaseGlobal.MultiDomainConnectionString))
            {
                conn.Open();
                // MAX + 1 is only read, not reserved, so another caller can get the same number
                // until a row with it is inserted. On an empty table the result is NULL, which
                // Convert.ToInt32 cannot convert, so this line throws.
                using (SqlCommand cmd = new SqlCommand("select max(PaymentLogId)+1 from PaymentLogs", conn))
                {
                    PaymentLogId = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            return PaymentLogId;
        }

    }
}

/*
 * Gathers per-account data-collector settings into a shared list, and writes and reads the
 * settings that drive scheduled device-log, SMS and mail jobs. SetAllDataCollectorServieInList
 * lists user databases on the multi-domain server and keeps those with a BiometricInfo folder
 * under the account root folder. It adds each one's last login from domaindetails and its
 * cloud-mail subscription flag, then puts subscribed accounts into
 * DatabaseGlobal.objListDataCollectorService. SaveDataCollectorServiceDetails fills empty last-run
 * and schedule values with defaults, makes sure a DataCollectorService row exists, and overwrites
 * it in one UPDATE; ChangeLastRunField later patches a single last-run column. The remaining
 * methods read SMSSettings and copy device logs in a date range to a parallel database when that
 * export is switched on.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        /// <summary>
        /// Rebuilds the shared list of subscribed accounts from scratch. Each user database counts
        /// as one account, and its lowercased database name serves as the account name in every
        /// later lookup.
        /// </summary>
        public void SetAllDataCollectorServieInList()
        {
            DataTable dt = new DataTable();
            // The shared list is replaced before the try block, so every call starts empty. If the
            // outer query fails, the list stays empty or holds only the accounts added before the
            // failure.
            DatabaseGlobal.objListDataCollectorService = new List<DataCollectorService>();
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // The root folder is resolved outside the try block, so an exception here reaches the
            // caller instead of being swallowed by the catch below.
            string path = objSettingsDAL.GetRootAllAccountAppFolder();
            try
            {
                string connectionString = DatabaseGlobal.MultiDomainConnectionString;
                // On one specific machine name the connection string is swapped for a local one;
                // everywhere else the shared MultiDomainConnectionString is used.
                if (DatabaseGlobal.MachineName == "PROGRAMMER")
                {
                    connectionString = "Data Source=PROGRAMMER\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
                }
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    con.Open();
                    // SQL Server gives its four system databases ids 1 to 4, so database_id>=5
                    // limits the list to the other databases, each treated as an account.
                    string _query = "select name from sys.Databases  where database_id>=5";
                    // For particular machine names the query is narrowed to a single database, by
                    // name or by id, so only that account is processed.
                    if (DatabaseGlobal.MachineName.ToString().ToUpper() == "DEV-LAPTOP.example")
                        _query = "select name from sys.Databases  where database_id>=5 and name='sampleaccount'";
                    else if (DatabaseGlobal.MachineName.ToString().ToUpper() == "PROGRAMMER")
                        _query = "select name from sys.Databases  where database_id=6";

                    using (SqlDataAdapter da = new SqlDataAdapter(_query, con))
                    {
                        da.Fill(dt);
                    }

                    // Each database is handled inside its own try block, so one failing account is
                    // logged and the loop moves on to the next.
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Declared before the try so the catch can pass it to the log; it stays
                        // empty if reading the name column throws.
                        string DomainName = "";
                        try
                        {
                            // Lowercasing keeps the folder path and the lookups below consistent
                            // regardless of how the database name is cased on the server.
                            DomainName = dr["name"].ToString().ToLower();
                            // Only accounts with a BiometricInfo folder are considered; for a
                            // database named sample the checked folder is the root path plus
                            // \sample\BiometricInfo.
                            if (System.IO.Directory.Exists(path + "\\" + DomainName + "\\BiometricInfo"))
                            {
                                // Settings are loaded from the account's own database, then
                                // overlaid with the account name, last login and subscription flag
                                // taken from the shared server.
                                DataCollectorService objDataCollectorService = GetDataCollectorServiceDetails(DomainName);
                                objDataCollectorService.CloudAccountName = DomainName;
                                DateTime LastLogin = GetLastLoginByDomainName(DomainName);
                                bool ISubscribeForCloudMailService = GetISubscribeForCloudMailService(DomainName);
                                objDataCollectorService.LastLogin = LastLogin;
                                objDataCollectorService.ISubscribeForCloudMailService = ISubscribeForCloudMailService;
                                // Accounts that are not subscribed to the cloud mail service are
                                // fully loaded but then dropped, so the shared list holds only
                                // subscribed accounts.
                                if (objDataCollectorService.ISubscribeForCloudMailService)
                                {
                                    DatabaseGlobal.objListDataCollectorService.Add(objDataCollectorService);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The log entry is written under the failing account's name, so errors
                            // land with the account they belong to.
                            WriteLogFile("Error Occured-->" + ex.Message + System.Environment.NewLine + ex.StackTrace, DomainName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns the LastLogin value stored in domaindetails for the given account. When no row
        /// matches or the column is null, it returns a fixed early date that callers can recognise
        /// as never.
        /// </summary>
        public DateTime GetLastLoginByDomainName(string AccountName)
        {
            string connectionString = DatabaseGlobal.MultiDomainConnectionString;
            if (DatabaseGlobal.MachineName == "PROGRAMMER")
            {
                connectionString = "Data Source=PROGRAMMER\\SQLEXPRESS;Initial Catalog=MultiDomain;User id=sa;Password=<password>;";
            }
            // Default result, kept whenever the query yields no row or a null value.
            DateTime objLastLogin = Convert.ToDateTime("1900-01-01");
            using (SqlConnection con = new SqlConnection(connectionString))
            {
                con.Open();
                using (SqlCommand cmd = new SqlCommand("Select  LastLogin from domaindetails  where DomainName=@DomainName", con))
                {
                    // A null account name is sent as DBNull; comparing a column to NULL with =
                    // matches no row, so the default date is returned.
                    cmd.Parameters.AddWithValue("@DomainName", (object)AccountName ?? DBNull.Value);
                    // ExecuteScalar returns the first column of the first row, or null when there
                    // are no rows; if several rows share the name, only the first is used.
                    object objValue = cmd.ExecuteScalar();
                    // Both null (no row) and DBNull (row with a null LastLogin) leave the default
                    // in place.
                    if (objValue != null && objValue != DBNull.Value)
                    {
                        objLastLogin = Convert.ToDateTime(objValue);
                    }
                }

                con.Close();
            }
            return objLastLogin;
        }

        /// <summary>
        /// Stores the whole settings object in the current account's DataCollectorService table.
        /// Empty last-run and schedule values are first filled with fixed defaults, so the UPDATE
        /// never writes blank values into those columns.
        /// </summary>
        public void SaveDataCollectorServiceDetails(DataCollectorService objDataCollectorService)
        {
            // These last-run strings use IsNullOrEmpty, so a value of only spaces is kept as is
            // and written into the query.
            if (string.IsNullOrEmpty(objDataCollectorService.DeviceLogsLastRun))
            {
                objDataCollectorService.DeviceLogsLastRun = "2017-02-10";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendSMSForFirstInLastRun))
            {
                objDataCollectorService.SendSMSForFirstInLastRun = "2017-02-10";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendSMSForLastOutLastRun))
            {
                objDataCollectorService.SendSMSForLastOutLastRun = "2017-02-10";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendSMSForNoPunchLastRun))
            {
                objDataCollectorService.SendSMSForNoPunchLastRun = "2017-02-10";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendSMSForAllInOutLastRun))
            {
                objDataCollectorService.SendSMSForAllInOutLastRun = "2017-02-10";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendMailLateEarlyLastRun))
            {
                objDataCollectorService.SendMailLateEarlyLastRun = "2017-02-10";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendMailAbsentLastRun))
            {
                objDataCollectorService.SendMailAbsentLastRun = "2017-02-10";
            }
            // The SMS late, SMS early and reset-command last-run values use a much earlier default
            // date than the last-run values above them.
            if (string.IsNullOrEmpty(objDataCollectorService.SendSMSLateLastRun))
            {
                objDataCollectorService.SendSMSLateLastRun = "1900-01-01";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.SendSMSEarlyLastRun))
            {
                objDataCollectorService.SendSMSEarlyLastRun = "1900-01-01";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.ResetCommandLastRun))
            {
                objDataCollectorService.ResetCommandLastRun = "1900-01-01";
            }
            if (string.IsNullOrEmpty(objDataCollectorService.EmployeeSyncScheduleAt))
            {
                // Defaults the employee-sync time of day to midnight when none is given.
                objDataCollectorService.EmployeeSyncScheduleAt = "00:00";
            }
            // An unset DateTime equals DateTime.MinValue; it is replaced by the early default date
            // before being formatted as yyyy-MM-dd below.
            if (objDataCollectorService.EmployeeSyncLastRun == DateTime.MinValue)
            {
                objDataCollectorService.EmployeeSyncLastRun = Convert.ToDateTime("1900-01-01");
            }
            if (objDataCollectorService.ImportParallelLogLastRun == DateTime.MinValue)
            {
                objDataCollectorService.ImportParallelLogLastRun = Convert.ToDateTime("1900-01-01");
            }
            // These mail last-run strings use IsNullOrWhiteSpace, so a value of only spaces is
            // also replaced by the default.
            if (string.IsNullOrWhiteSpace(objDataCollectorService.SendBirthdayMailLastRun))
            {
                objDataCollectorService.SendBirthdayMailLastRun = "1900-01-01";
            }
            if (string.IsNullOrWhiteSpace(objDataCollectorService.SendAnnivarsaryMailLastRun))
            {
                objDataCollectorService.SendAnnivarsaryMailLastRun = "1900-01-01";
            }
            if (string.IsNullOrWhiteSpace(objDataCollectorService.SendProbationMailLastRun))
            {
                objDataCollectorService.SendProbationMailLastRun = "1900-01-01";
            }
            if (string.IsNullOrWhiteSpace(objDataCollectorService.WeddingAnniversaryMailLastRun))
            {
                objDataCollectorService.WeddingAnniversaryMailLastRun = "1900-01-01";
            }
            if (string.IsNullOrWhiteSpace(objDataCollectorService.SendReportingManagerReminderLastRun))
            {
                objDataCollectorService.SendReportingManagerReminderLastRun = "1900-01-01";
            }
            if (objDataCollectorService.DocumentExpirationMailLastRun == DateTime.MinValue)
            {
                objDataCollectorService.DocumentExpirationMailLastRun = Convert.ToDateTime("1900-01-01");
            }

            if (objDataCollectorService.SendOfflineDeviceMailLastRun == DateTime.MinValue)
            {
                objDataCollectorService.SendOfflineDeviceMailLastRun = Convert.ToDateTime("1900-01-01");

            }
            // Neither UPDATE below has a WHERE clause, so each changes every row. Inserting one
            // row when the table is empty gives the UPDATE a row to change; without it the
            // settings would silently not be saved.
            string _query = "select count(*) from DataCollectorService";
            if (eTime_ExecuteScalarInt(_query, "") == 0)
            {
                _query = "insert into DataCollectorService(IsExportLogs) values( 0)";
                eTime_ExecuteNonQuery(_query, "");
            }
            // With no password supplied, the UPDATE leaves out the FTPPassword column so the
            // stored password is kept. This branch also leaves DataCollectionDaysInterval
            // unchanged.
            if (string.IsNullOrWhiteSpace(objDataCollectorService.FTPPassword))
            {
                // Text values go in as @p0 to @p35, while flags, numbers and last-run dates are
                // placed straight into the SQL text. The #...# wrapped dates use yyyy-MM-dd where
                // a DateTime is formatted here.
                _query = "Update DataCollectorService set IsExportLogs=" + objDataCollectorService.IsExportLogs + ",IsCollectDeviceLogs=" + objDataCollectorService.IsCollectDeviceLogs + ",IsFTPUpload=" + objDataCollectorService.IsFTPUpload + ",IsProxyEnable=" + objDataCollectorService.IsProxyEnable + ",IsPrefix=" + objDataCollectorService.IsPrefix + ",IsClearAfterDownload=" + objDataCollectorService.IsClearAfterDownload + ",CreateFileLastDownload=" + objDataCollectorService.CreateFileLastDownload + ",IsDownloadOnCloud=" + objDataCollectorService.IsDownloadOnCloud + ",IsCaptureLogs=" + objDataCollectorService.IsCaptureLogs + ",DeviceLogsScheduledTime=@p0,DeviceLogsLastRun=@p1,DeviceLogsInterval=@p2,ExportDevicelogsPath=@p3,FTPDeviceLogsPath=@p4,FTPAttendanceLogsPath=@p5,FTPProxyServer=@p6,FTPProxyPort=@p7,FTPUserName=@p8,FileNameFormat=@p9,PrefixText=@p10,FileExtension=@p11,FieldSeparator=@p12,CheckedDeviceIds=@p13,CheckMisedLogsDays=@p14,SendSMSIsFirstIn=" + objDataCollectorService.SendSMSIsFirstIn + ",SendSMSIsLastOut=" + objDataCollectorService.SendSMSIsLastOut + ",SendSMSIsNoPunches=" + objDataCollectorService.SendSMSIsNoPunches + ",SendSMSAllInOut=" + objDataCollectorService.SendSMSAllInOut + ",SendSMSIsLateBy=" + objDataCollectorService.SendSMSIsLateBy + ",SendSMSIsEarlyBy=" + objDataCollectorService.SendSMSIsEarlyBy + ",SendSMSInterval=" + objDataCollectorService.SendSMSInterval + ",SendSMSFirstInScheduledTime=@p15,SendSMSLateByScheduledTime=@p16,SendSMSEarlyByScheduledTime=@p17,SendSMSLastOutScheduledTime=@p18,SendSMSNoPunchScheduledTime=@p19,SendSMSForFirstInLastRun=#" + objDataCollectorService.SendSMSForFirstInLastRun + "#,SendSMSForLastOutLastRun=#" + objDataCollectorService.SendSMSForLastOutLastRun + "#,SendSMSForNoPunchLastRun=#" + objDataCollectorService.SendSMSForNoPunchLastRun + "#,SendSMSForAllInOutLastRun=#" + objDataCollectorService.SendSMSForAllInOutLastRun + "#,SendSMSLateLastRun=#" + objDataCollectorService.SendSMSLateLastRun + "#,SendSMSEarlyLastRun=#" + objDataCollectorService.SendSMSEarlyLastRun + "#,SendMailLateEarly=" + objDataCollectorService.SendMailLateEarly + ",SendMailAbsent=" + objDataCollectorService.SendMailAbsent + ",SendMailReportToLate=" + objDataCollectorService.SendMailReportToLate + ",SendMailReportToAbsent=" + objDataCollectorService.SendMailReportToAbsent + ",SendMailAll=" + objDataCollectorService.SendMailAll + ",SendMailAllSchedule=@p20,SendMailAllLastRun=#" + objDataCollectorService.SendMailAllLastRun + "#,IsResetCommand=" + objDataCollectorService.IsResetCommand + ",ResetCommandScheduleTime=@p21,ResetCommandLastRun=#" + objDataCollectorService.ResetCommandLastRun + "#,SendMailLateEarlySchTime=@p22,SendMailAbsentSchTime=@p23,SendMailLateEarlyLastRun=#" + objDataCollectorService.SendMailLateEarlyLastRun + "#,SendMailAbsentLastRun=#" + objDataCollectorService.SendMailAbsentLastRun + "#,SendAttendanceLogs=" + objDataCollectorService.SendAttendanceLogs + ",SendAttLogLastRun=#" + objDataCollectorService.SendAttLogLastRun + "#,SendAttLogSchedule=@p24,AttFieldSeparator=@p25,AttFileNameFormat=@p26,AttPrefixText=@p27,AttFileExtension=@p28,ExportAttlogsPath=@p29,StartFromLastRunForAttLogs='" + objDataCollectorService.StartFromLastRunForAttLogs + "',IsIncludeLastRunAutoMailer=" + objDataCollectorService.IsIncludeLastRunAutoMailer + ",IsIncludeCurrentDayInMailer=" + objDataCollectorService.IsIncludeCurrentDayInMailer + ",BackDaysRecalculation=" + objDataCollectorService.BackDaysRecalculation + ",AttIsPrefix='" + objDataCollectorService.AttIsPrefix + "',IsEmployeeSync=" + objDataCollectorService.IsEmployeeSync + ",EmployeeSyncScheduleAt=@p30,EmployeeSyncLastRun=#" + objDataCollectorService.EmployeeSyncLastRun.ToString("yyyy-MM-dd") + "#,IsImportParallelLog=" + objDataCollectorService.IsImportParallelLog + ",ImportParallelLogInterval=" + objDataCollectorService.ImportParallelLogInterval + ",ImportParallelBackDays=" + objDataCollectorService.ImportParallelBackDays + ",SendOfflineDeviceMailLastRun=#" + objDataCollectorService.SendOfflineDeviceMailLastRun.ToString("yyyy-MM-dd") + "#,IsSendOfflineDeviceMail=" + objDataCollectorService.IsSendOfflineDeviceMail + ",IsSetDirection=" + objDataCollectorService.IsSetDirection + ",IsMakeSinglefile=" + objDataCollectorService.IsMakeSinglefile + ",SendBirthdayMail=" + objDataCollectorService.SendBirthdayMail + ",SendBirthdayMailLastRun=#" + objDataCollectorService.SendBirthdayMailLastRun + "#,BirthdayMailBCCclassification=@p31,SendAnnivarsaryMail=" + objDataCollectorService.SendAnnivarsaryMail + ",SendAnnivarsaryMailLastRun=#" + objDataCollectorService.SendAnnivarsaryMailLastRun + "#,AnnivarsaryMailBCCclassification=@p32,SendWeddingAnniversaryMail=" + objDataCollectorService.SendWeddingAnniversaryMail + ",WeddingAnniversaryMailLastRun=#" + objDataCollectorService.WeddingAnniversaryMailLastRun + "#,WeddingAnniversaryMailBCC=@p33,SendProbationMail=" + objDataCollectorService.SendProbationMail + ",SendProbationMailLastRun=#" + objDataCollectorService.SendProbationMailLastRun + "#,IsSendReminderForReportingManager=" + objDataCollectorService.IsSendReminderForReportingManager + ",IsSendDocumentExpirationMail=" + objDataCollectorService.IsSendDocumentExpirationMail + ",DocumentExpirationMailLastRun=#" + objDataCollectorService.DocumentExpirationMailLastRun.ToString("yyyy-MM-dd") + "#,SendReportingManagerReminderLastRun=#" + objDataCollectorService.SendReportingManagerReminderLastRun + "#,ProbationMailBCCclassification=@p34,ImportParallelLogLastRun=#" + objDataCollectorService.ImportParallelLogLastRun.ToString("yyyy-MM-dd") + "#,IsSFTPUpload=" + objDataCollectorService.IsSFTPUpload + ",SSHHostName=@p35,SSHPort=" + objDataCollectorService.SSHPort + "";
                // Values bind by position: the nth value after the account argument fills @p(n-1),
                // so this list must follow the @p numbering in the query exactly. The ?? "" turns
                // null strings into empty text.
                eTime_ExecuteNonQueryWithParameters(_query, "",
                    objDataCollectorService.DeviceLogsScheduledTime ?? "", objDataCollectorService.DeviceLogsLastRun ?? "", objDataCollectorService.DeviceLogsInterval ?? "", objDataCollectorService.ExportDevicelogsPath ?? "",
                    objDataCollectorService.FTPDeviceLogsPath ?? "", objDataCollectorService.FTPAttendanceLogsPath ?? "", objDataCollectorService.FTPProxyServer ?? "", objDataCollectorService.FTPProxyPort ?? "",
                    objDataCollectorService.FTPUserName ?? "", objDataCollectorService.FileNameFormat ?? "", objDataCollectorService.PrefixText ?? "", objDataCollectorService.FileExtension ?? "",
                    objDataCollectorService.FieldSeparator ?? "", objDataCollectorService.CheckedDeviceIds ?? "", objDataCollectorService.CheckMisedLogsDays ?? "", objDataCollectorService.SendSMSFirstInScheduledTime ?? "",
                    objDataCollectorService.SendSMSLateByScheduledTime ?? "", objDataCollectorService.SendSMSEarlyByScheduledTime ?? "", objDataCollectorService.SendSMSLastOutScheduledTime ?? "", objDataCollectorService.SendSMSNoPunchScheduledTime ?? "",
                    objDataCollectorService.SendMailAllSchedule ?? "", objDataCollectorService.ResetCommandScheduleTime ?? "", objDataCollectorService.SendMailLateEarlySchTime ?? "", objDataCollectorService.SendMailAbsentSchTime ?? "",
                    objDataCollectorService.SendAttLogSchedule ?? "", objDataCollectorService.AttFieldSeparator ?? "", objDataCollectorService.AttFileNameFormat ?? "", objDataCollectorService.AttPrefixText ?? "",
                    objDataCollectorService.AttFileExtension ?? "", objDataCollectorService.ExportAttlogsPath ?? "", objDataCollectorService.EmployeeSyncScheduleAt ?? "", objDataCollectorService.BirthdayMailBCCclassification ?? "",
                    objDataCollectorService.AnnivarsaryMailBCCclassification ?? "", objDataCollectorService.WeddingAnniversaryMailBCC ?? "", objDataCollectorService.ProbationMailBCCclassification ?? "", objDataCollectorService.SSHHostName ?? "");
            }
            else
            {
                // Adds FTPPassword at @p9, which shifts the later text parameters up by one. For
                // example, FileNameFormat is @p9 in the other branch but @p10 here. Several mail
                // and reset fields become parameters @p36 to @p46, and DataCollectionDaysInterval
                // is written only in this branch.
                _query = "Update DataCollectorService set IsExportLogs=" + objDataCollectorService.IsExportLogs + ",IsCollectDeviceLogs=" + objDataCollectorService.IsCollectDeviceLogs + ",IsFTPUpload=" + objDataCollectorService.IsFTPUpload + ",IsProxyEnable=" + objDataCollectorService.IsProxyEnable + ",IsPrefix=" + objDataCollectorService.IsPrefix + ",DataCollectionDaysInterval=" + objDataCollectorService.DataCollectionDaysInterval + ",IsClearAfterDownload=" + objDataCollectorService.IsClearAfterDownload + ",CreateFileLastDownload=" + objDataCollectorService.CreateFileLastDownload + ",IsDownloadOnCloud=" + objDataCollectorService.IsDownloadOnCloud + ",IsCaptureLogs=" + objDataCollectorService.IsCaptureLogs + ",DeviceLogsScheduledTime=@p0,DeviceLogsLastRun=@p1,DeviceLogsInterval=@p2,ExportDevicelogsPath=@p3,FTPDeviceLogsPath=@p4,FTPAttendanceLogsPath=@p5,FTPProxyServer=@p6,FTPProxyPort=@p7,FTPUserName=@p8 ,FTPPassword=@p9,FileNameFormat=@p10,PrefixText=@p11,FileExtension=@p12,FieldSeparator=@p13,CheckedDeviceIds=@p14,CheckMisedLogsDays=@p15,SendSMSIsFirstIn=" + objDataCollectorService.SendSMSIsFirstIn + ",SendSMSIsLastOut=" + objDataCollectorService.SendSMSIsLastOut + ",SendSMSIsNoPunches=" + objDataCollectorService.SendSMSIsNoPunches + ",SendSMSAllInOut=" + objDataCollectorService.SendSMSAllInOut + ",SendSMSIsLateBy=" + objDataCollectorService.SendSMSIsLateBy + ",SendSMSIsEarlyBy=" + objDataCollectorService.SendSMSIsEarlyBy + ",SendSMSInterval=" + objDataCollectorService.SendSMSInterval + ",SendSMSFirstInScheduledTime=@p16,SendSMSLateByScheduledTime=@p17,SendSMSEarlyByScheduledTime=@p18,SendSMSLastOutScheduledTime=@p19,SendSMSNoPunchScheduledTime=@p20,SendSMSForFirstInLastRun=#" + objDataCollectorService.SendSMSForFirstInLastRun + "#,SendSMSForLastOutLastRun=#" + objDataCollectorService.SendSMSForLastOutLastRun + "#,SendSMSForNoPunchLastRun=#" + objDataCollectorService.SendSMSForNoPunchLastRun + "#,SendSMSForAllInOutLastRun=#" + objDataCollectorService.SendSMSForAllInOutLastRun + "#,SendSMSLateLastRun=#" + objDataCollectorService.SendSMSLateLastRun + "#,SendSMSEarlyLastRun=#" + objDataCollectorService.SendSMSEarlyLastRun + "#,SendMailLateEarly=" + objDataCollectorService.SendMailLateEarly + ",SendMailAbsent=" + objDataCollectorService.SendMailAbsent + ",SendMailReportToLate=@p36,SendMailReportToAbsent=@p37,SendMailAll=@p38,SendMailAllSchedule=@p39,SendMailAllLastRun=@p40,IsResetCommand=@p41,ResetCommandScheduleTime=@p42,ResetCommandLastRun=@p43,SendMailLateEarlySchTime=@p21,SendMailAbsentSchTime=@p22,SendMailLateEarlyLastRun=#" + objDataCollectorService.SendMailLateEarlyLastRun + "#,SendMailAbsentLastRun=#" + objDataCollectorService.SendMailAbsentLastRun + "#,SendAttendanceLogs=" + objDataCollectorService.SendAttendanceLogs + ",SendAttLogLastRun=#" + objDataCollectorService.SendAttLogLastRun + "#,SendAttLogSchedule=@p23,AttFieldSeparator=@p24,AttFileNameFormat=@p25,AttPrefixText=@p26,AttFileExtension=@p27,ExportAttlogsPath=@p28,StartFromLastRunForAttLogs='" + objDataCollectorService.StartFromLastRunForAttLogs + "',IsIncludeLastRunAutoMailer=" + objDataCollectorService.IsIncludeLastRunAutoMailer + ",IsIncludeCurrentDayInMailer=" + objDataCollectorService.IsIncludeCurrentDayInMailer + ",BackDaysRecalculation=" + objDataCollectorService.BackDaysRecalculation + ",AttIsPrefix='" + objDataCollectorService.AttIsPrefix + "',IsEmployeeSync=" + objDataCollectorService.IsEmployeeSync + ",EmployeeSyncScheduleAt=@p29,IsImportParallelLog=" + objDataCollectorService.IsImportParallelLog + ",ImportParallelLogInterval=" + objDataCollectorService.ImportParallelLogInterval + ",ImportParallelBackDays=" + objDataCollectorService.ImportParallelBackDays + ",SendBirthdayMail=" + objDataCollectorService.SendBirthdayMail + ",SendBirthdayMailLastRun=@p30,BirthdayMailBCCclassification=@p31,SendAnnivarsaryMail=" + objDataCollectorService.SendAnnivarsaryMail + ",SendAnnivarsaryMailLastRun=@p32,AnnivarsaryMailBCCclassification=@p33,SendWeddingAnniversaryMail=@p44,WeddingAnniversaryMailLastRun=@p45,WeddingAnniversaryMailBCC=@p46,SendProbationMail=" + objDataCollectorService.SendProbationMail + ",SendProbationMailLastRun=#" + objDataCollectorService.SendProbationMailLastRun + "#,IsSendReminderForReportingManager=" + objDataCollectorService.IsSendReminderForReportingManager + ",IsSendDocumentExpirationMail=" + objDataCollectorService.IsSendDocumentExpirationMail + ",SendReportingManagerReminderLastRun=#" + objDataCollectorService.SendReportingManagerReminderLastRun + "#,DocumentExpirationMailLastRun=#" + objDataCollectorService.DocumentExpirationMailLastRun + "#,SendOfflineDeviceMailLastRun=#" + objDataCollectorService.SendOfflineDeviceMailLastRun.ToString("yyyy-MM-dd") + "#,IsSendOfflineDeviceMail=" + objDataCollectorService.IsSendOfflineDeviceMail + ",IsSetDirection=" + objDataCollectorService.IsSetDirection + ",IsMakeSinglefile=" + objDataCollectorService.IsMakeSinglefile + ",ProbationMailBCCclassification=@p34,EmployeeSyncLastRun=#" + objDataCollectorService.EmployeeSyncLastRun.ToString("yyyy-MM-dd") + "#,IsSFTPUpload=" + objDataCollectorService.IsSFTPUpload + ",SSHHostName=@p35,SSHPort=" + objDataCollectorService.SSHPort + "";
                // The first 36 values follow @p0 to @p35 in order. The values for @p36 to @p46 are
                // appended after SSHHostName in the order report-to-late, report-to-absent,
                // send-all, its schedule and last run, reset flag, its schedule and last run, then
                // the three wedding-anniversary values.
                eTime_ExecuteNonQueryWithParameters(_query, "",
                    objDataCollectorService.DeviceLogsScheduledTime ?? "", objDataCollectorService.DeviceLogsLastRun ?? "", objDataCollectorService.DeviceLogsInterval ?? "", objDataCollectorService.ExportDevicelogsPath ?? "",
                    objDataCollectorService.FTPDeviceLogsPath ?? "", objDataCollectorService.FTPAttendanceLogsPath ?? "", objDataCollectorService.FTPProxyServer ?? "", objDataCollectorService.FTPProxyPort ?? "",
                    objDataCollectorService.FTPUserName ?? "", objDataCollectorService.FTPPassword ?? "", objDataCollectorService.FileNameFormat ?? "", objDataCollectorService.PrefixText ?? "",
                    objDataCollectorService.FileExtension ?? "", objDataCollectorService.FieldSeparator ?? "", objDataCollectorService.CheckedDeviceIds ?? "", objDataCollectorService.CheckMisedLogsDays ?? "",
                    objDataCollectorService.SendSMSFirstInScheduledTime ?? "", objDataCollectorService.SendSMSLateByScheduledTime ?? "", objDataCollectorService.SendSMSEarlyByScheduledTime ?? "", objDataCollectorService.SendSMSLastOutScheduledTime ?? "",
                    objDataCollectorService.SendSMSNoPunchScheduledTime ?? "", objDataCollectorService.SendMailLateEarlySchTime ?? "", objDataCollectorService.SendMailAbsentSchTime ?? "", objDataCollectorService.SendAttLogSchedule ?? "",
                    objDataCollectorService.AttFieldSeparator ?? "", objDataCollectorService.AttFileNameFormat ?? "", objDataCollectorService.AttPrefixText ?? "", objDataCollectorService.AttFileExtension ?? "",
                    objDataCollectorService.ExportAttlogsPath ?? "", objDataCollectorService.EmployeeSyncScheduleAt ?? "", objDataCollectorService.SendBirthdayMailLastRun ?? "", objDataCollectorService.BirthdayMailBCCclassification ?? "",
                    objDataCollectorService.SendAnnivarsaryMailLastRun ?? "", objDataCollectorService.AnnivarsaryMailBCCclassification ?? "", objDataCollectorService.ProbationMailBCCclassification ?? "", objDataCollectorService.SSHHostName ?? "",
                    objDataCollectorService.SendMailReportToLate, objDataCollectorService.SendMailReportToAbsent, objDataCollectorService.SendMailAll, objDataCollectorService.SendMailAllSchedule ?? "", objDataCollectorService.SendMailAllLastRun ?? "",
                    objDataCollectorService.IsResetCommand, objDataCollectorService.ResetCommandScheduleTime ?? "", objDataCollectorService.ResetCommandLastRun ?? "",
                    objDataCollectorService.SendWeddingAnniversaryMail, objDataCollectorService.WeddingAnniversaryMailLastRun ?? "", objDataCollectorService.WeddingAnniversaryMailBCC ?? "");
            }
        }
        /// <summary>
        /// Sets one last-run column on every DataCollectorService row. ColumnName is inserted as
        /// the column name and LastRunDate as text between # marks, so the caller must pass an
        /// existing column name and a date string in the form the save method writes.
        /// </summary>
        public void ChangeLastRunField(string ColumnName, string LastRunDate)
        {
            string _query = "Update DataCollectorService set " + ColumnName + "=#" + LastRunDate + "#";
            eTime_ExecuteNonQuery(_query, "");
        }

        /// <summary>
        /// Reads AppStatus from SMSSettings as text and falls back to "0" when the read fails.
        /// </summary>
        public string GetBlockAppStatus()
        {
            string AppStatus = "0";
            try
            {
                // Any exception, including ToString on a missing result, is swallowed, and the "0"
                // default is returned.
                AppStatus = eTime_ExecuteScalar("select AppStatus from SMSSettings", "").ToString();
            }
            catch (Exception ex)
            {
            }
            return AppStatus;
        }
        /// <summary>
        /// Builds an SMSSettings object from the first SMSSettings row of the given account. With
        /// no rows, it returns a new object with only its default values.
        /// </summary>
        public SMSSettings GetSMSSettingsDetails(string CloudAccountName = "")
        {
            SMSSettings objSMSSettings = new SMSSettings();
            string _query = "select * from SMSSettings";
            DataTable dtSMSsettings = eTime_ReturnDataTable(_query, CloudAccountName);
            // Only the first row is read, so any extra rows in SMSSettings are ignored.
            if (dtSMSsettings.Rows.Count > 0)
            {
                // Convert.ToInt16 throws on a null IsSMSRequired, and that exception reaches the
                // caller.
                objSMSSettings.IsSMSRequired = Convert.ToInt16(dtSMSsettings.Rows[0]["IsSMSRequired"]);
                // DBNull.ToString gives an empty string, so a null text column becomes "" in these
                // fields.
                objSMSSettings.SMSPassword = dtSMSsettings.Rows[0]["SMSPassword"].ToString();
                objSMSSettings.SenderId = dtSMSsettings.Rows[0]["SenderId"].ToString();
                objSMSSettings.UserName = dtSMSsettings.Rows[0]["UserName"].ToString();
                objSMSSettings.SMSURL = dtSMSsettings.Rows[0]["SMSURL"].ToString();
                objSMSSettings.FirstInText = dtSMSsettings.Rows[0]["FirstInText"].ToString();
                objSMSSettings.LastOutText = dtSMSsettings.Rows[0]["LastOutText"].ToString();
                objSMSSettings.AllInOutText = dtSMSsettings.Rows[0]["AllInOutText"].ToString();
                objSMSSettings.NoPunchesText = dtSMSsettings.Rows[0]["NoPunchesText"].ToString();
                objSMSSettings.PresentText = dtSMSsettings.Rows[0]["PresentText"].ToString();
                objSMSSettings.AbsentText = dtSMSsettings.Rows[0]["AbsentText"].ToString();
                objSMSSettings.LateByText = dtSMSsettings.Rows[0]["LateByText"].ToString();
                objSMSSettings.EarlyByText = dtSMSsettings.Rows[0]["EarlyByText"].ToString();
                // Checks explicitly for DBNull before converting and falls back to an empty
                // string.
                objSMSSettings.SuccessStatusValue = dtSMSsettings.Rows[0]["SuccessStatusValue"] == DBNull.Value ? "" : dtSMSsettings.Rows[0]["SuccessStatusValue"].ToString();
            }
            // The table is disposed as soon as its values are copied into the object.
            dtSMSsettings.Dispose();
            return objSMSSettings;
        }
        /// <summary>
        /// Copies device logs between FromDate and ToDate into the parallel database, but only when
        /// parallel export is switched on. Rows that fail are skipped, and a failure anywhere else
        /// ends the run without being reported.
        /// </summary>
        public void ExportParallelDBTaskScheduler(string FromDate, string ToDate)
        {
            try
            {
                // The export settings are read on every call, so a change to the switch or its
                // settings applies from the next run.
                ParallelDatabaseExport objParallelDatabaseExport = GetParallelDatabaseExportDetails();
                if (Convert.ToBoolean(objParallelDatabaseExport.IsParallelDatabaseExport))
                {
                    DataGridDAL objDataGridDAL = new DataGridDAL();
                    // The date range strings are passed through as given; the 0 argument and the
                    // empty strings are the row limit and filter values expected by that method.
                    DataTable dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("DeviceLog", "", 0, FromDate, ToDate, "");
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row has its own try block, so one bad row, such as a null LogDate,
                        // is skipped without stopping the rest.
                        try
                        {
                            // Dates are sent in 24-hour yyyy-MM-dd HH:mm:ss text, so a log taken
                            // at 3:05:07 PM arrives with the time 15:05:07. The trailing empty
                            // strings and "0" fill the remaining insert arguments.
                            InsertParallelDatabaseLogs(objParallelDatabaseExport, dr["EmployeeCode"].ToString(), Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(dr["DownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss"), dr["AttDirection"].ToString(), dr["WorkCode"].ToString(), dr["DeviceId"].ToString(), "", "", "", "0");
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                }

            }
            catch (Exception ex)
            {

            }
        }
    }

}

/*
 * Sends late-arrival and early-departure notices by mail and SMS from attendance logs. The mail
 * routine first recalculates attendance for the range since its last-run stamp, unless that range
 * is locked. It then builds an HTML template and a CSV row template from the report field
 * settings. Walking day by day, it mails each flagged employee, optionally mails each reporting
 * manager a CSV of their reportees, optionally mails missed-punch notices, and finally saves
 * today's date as its last-run stamp. The SMS routine handles either the late or the early case
 * with its own stamp, recalculates, and texts each working employee whose matching log row is not
 * flagged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using System.Configuration;
using log4net.Config;
using System.Net.Mail;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using MySql.Data.MySqlClient;
using zkemkeeper;




namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        #region Emial functions
        private void SendMailLateComingEarlyGoing()
        {
            // Runs the mail job end to end: it reads the last-run stamp, recalculates attendance,
            // loads the logs and settings once, and then sends mail one attendance day at a time.
            log.Info("Sending Mail Started for LateComingEarlyGoing");
            
            EmployeeDAL objeDAL = new EmployeeDAL();
            DataCollectorService objDataCollectorService = new SettingsDAL().GetDataCollectorServiceDetails("");
            log.Info("Fetch Details for GetDataCollectorServiceDetails");
            string strEmployeeIds = ""; string strDepartmentIds = ""; string strCompanyIds = "";
            DateTime ToDate = DateTime.Now.Date;
            AttendanceLogDAL attlogDAL = new AttendanceLogDAL();
            // The stored stamp may begin with the text "Last Run at ", which is removed before
            // parsing. Convert.ToDateTime throws if the rest is not a readable date, and that
            // aborts the whole run.
            DateTime startDate = Convert.ToDateTime(objDataCollectorService.SendMailLateEarlyLastRun.Replace("Last Run at ", ""));
            // A stamp in year 1900 or 3000 is not used as a start point. The run then starts five
            // days back from now, and the time of day is kept.
            if (startDate.Year == 1900 || startDate.Year == 3000)
            {
                startDate = DateTime.Now.AddDays(-5);
            }

            // Recalculation starts one day before the stamp. For example, if the stamp reads three
            // days ago, FromDate is four days ago and ToDate becomes today's midnight. The mailing
            // range further down starts at startDate, not at FromDate.
            ToDate = Convert.ToDateTime(startDate);
            DateTime FromDate = ToDate.AddDays(-1);           
            
            ToDate = DateTime.Now.Date;
            log.Info("Sending Mail for FromDate " + FromDate.ToString("yyyy-MM-dd") + " and toDate " + ToDate.ToString("yyyy-MM-dd"));
            // Fills the three comma-separated id lists by reference. The same lists scope the
            // recalculation that follows.
            objeDAL.GetEmployeeIdsDepartmentIds("", ref strEmployeeIds, ref strCompanyIds, ref strDepartmentIds, "");
            AttMonthDAL objAttMonthDAL = new AttMonthDAL();
            // When the range is locked, recalculation is skipped but mailing still goes ahead on
            // the logs as they stand.
            if (objAttMonthDAL.IsAttendanceLocked(FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")))
            {
                log.Info("{" + DateTime.Now.ToString() + "}Message - Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
            }
            else
            {
                log.Info("Calculating Atterndance");
                // If FromDate still falls in year 1900, recalculation starts one month back from
                // now instead.
                if (FromDate.Year.Equals(1900)) { FromDate = DateTime.Now.AddMonths(-1); }
                // The calculator is built over the whole range, from 00:00:01 on the first day to
                // 23:59:59 on the last. It is then run once per employee.
                CalculateAttendance objCalculateAttendance = new CalculateAttendance(FromDate.ToString("yyyy-MM-dd") + " 00:00:01", ToDate.ToString("yyyy-MM-dd") + " 23:59:59", strCompanyIds, strEmployeeIds, strDepartmentIds);

                foreach (string strEmployeeid in strEmployeeIds.Split(',').ToArray())
                {
                    // Splitting an id list that ends in a comma yields an empty last entry. This
                    // check skips it, along with any other blank entries.
                    if (strEmployeeid != "")
                    {
                        objCalculateAttendance.CalculateEmployeeAttendance(FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), strEmployeeid, false);
                    }
                }

                log.Info("{" + DateTime.Now.ToString() + "}Attendance Calculated Successfully.");

            }
            DataTable dt = new DataTable();



            SettingsDAL settingsDAL = new SettingsDAL();

            SMTPMailSetting objSMTPMailSetting = settingsDAL.GetMailSettingsDetails("");
            MasterDetail objSMTPMasterSetting = settingsDAL.GetMasterSettingsDetails("");

            DataGridDAL objetime = new DataGridDAL();
            // Both queries cover startDate through the end of today. The first keeps rows with any
            // late or early minutes; the second keeps rows with a missed in or out punch. They are
            // loaded once and filtered per day inside the loop.
            string condi = "AttendanceDate between #" + startDate.ToString("yyyy-MM-dd") + " 00:00# and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59:59# and (LateBy>0 or EarlyBy>0) ";
            DataTable dtAll = objetime.getDataGridRecords("AttendanceLogs", condi, startDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "");

            string condiMissedPunch = "AttendanceDate between #" + startDate.ToString("yyyy-MM-dd") + " 00:00# and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59:59# and (MissedOutPunch=1 or MissedInPunch=1) ";
            DataTable dtMissedPunch = objetime.getDataGridRecords("AttendanceLogs", condiMissedPunch, startDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "");
            #region Mail To Employee Fetch Attendee
            // Decides whether reporting managers also get a CSV summary for each day.
            bool IsSendMailReportToLate = Convert.ToBoolean(settingsDAL.GetSettingsScalerBool("DataCollectorService", "SendMailReportToLate", ""));

            DataTable dt2 = settingsDAL.GetAttendanceCustomizeReportSettingsDetails_DataTable("") ;
            string strHeader = "<tr style='background-color:gray'>";
            string strData = "<tr>";
            string strAttendReportFields = "";
            string strMatchColumns = "";
            // Each "Field" value is split on '$'. Part 1 is the log column name and part 2 is the
            // header text; a value with fewer than three parts throws. For example, "x$LateBy$Late
            // By" adds the header "Late By", the HTML cell "$$LateBy$$", the CSV header "Late By,"
            // and the CSV cell "$$LateBy$$,".
            foreach (DataRow item in dt2.Rows)
            {
                string field = item["Field"].ToString();
                string[] splittedfield = field.Split('$');
                string strColumnName = splittedfield[1].ToString();
                string strColumnalies = splittedfield[2].ToString();
                // strAttendReportFields becomes the CSV header line and strMatchColumns the CSV
                // row template. Both keep a trailing comma.
                strAttendReportFields += strColumnalies + ",";
                strMatchColumns += "$$" + strColumnName + "$$,";
                strHeader += "<th style='border: 1px solid black;'>" + strColumnalies + "</th>";
                strData += "<td style='border: 1px solid black;'>$$" + strColumnName + "$$</td>";
            }
            strHeader += "</tr>";
            strData += "</tr>";
            Writelog(strHeader + strData);
            #endregion

            #region Generate Bulk Data
            DesignationDAL objDesignationDAL = new DesignationDAL();
            DataTable dtDesignation = objDesignationDAL.GetDesignations();
            EmploymentTypeDAL objEmploymentTypeDAL = new EmploymentTypeDAL();
            DataTable dtEmployementType = objEmploymentTypeDAL.GetEmploymentType();
            GradeDAL objGradeDAL = new GradeDAL();
            DataTable dtGrade = objGradeDAL.GetGrade();


            // These columns hold display names for the designation, employment-type and grade ids.
            // Rows whose id has no match keep DBNull, which later prints as an empty string.
            dtAll.Columns.Add("DesignationsName", typeof(string));
            dtAll.Columns.Add("EmploymentTypeName", typeof(string));
            dtAll.Columns.Add("GradeName", typeof(string));

            foreach (DataRow dr in dtDesignation.Rows)
            {
                string DesignationId = dr["DesignationId"].ToString();
                string DesignationsName = dr["DesignationsName"].ToString();

                // For each lookup row, every log row is scanned and the name is set on rows whose
                // id matches. The cost grows with the number of lookup rows times the number of
                // log rows.
                dtAll.Select().Where(r => r["Designation"].ToString() == DesignationId).ToList()
                .ForEach(r => r.SetField("DesignationsName", DesignationsName));

            }

            foreach (DataRow dr in dtEmployementType.Rows)
            {
                string EmploymentTypeId = dr["EmploymentTypeId"].ToString();
                string EmploymentTypeName = dr["EmploymentTypeName"].ToString();

                dtAll.Select().Where(r => r["EmployementType"].ToString() == EmploymentTypeId).ToList()
                .ForEach(r => r.SetField("EmploymentTypeName", EmploymentTypeName));

            }
            foreach (DataRow dr in dtGrade.Rows)
            {
                string GradeId = dr["GradeId"].ToString();
                string GradeName = dr["GradeName"].ToString();

                dtAll.Select().Where(r => r["Grade"].ToString() == GradeId).ToList()
                .ForEach(r => r.SetField("GradeName", GradeName));

            }
            #endregion
            // Processes each day from startDate through today inclusive. startDate moves forward
            // one day at the end of each pass.
            while (startDate <= ToDate)
            {
                // Picks the late or early rows whose AttendanceDate matches the current day at
                // midnight.
                DataRow[] drNews = dtAll.Select("AttendanceDate='" + startDate.ToString("yyyy-MM-dd ") + " 00:00'");
               
                DataTable dt1 = new DataTable();
                // CopyToDataTable throws on an empty array, hence this guard. An empty dt1 has no
                // rows, so the employee and manager steps do nothing for that day.
                if (drNews.Length != 0)
                {
                    dt1 = drNews.CopyToDataTable();
                }

                log.Info("{" + DateTime.Now.ToString() + "}total Late\\Early Mail count for Date " + startDate.ToString("dd-MMM-yyyy") + ":" + dt1.Rows.Count);
                string strBindCondition = "<table cellpadding='2' cellspacing='2'>" + strHeader + strData + "</table>";

                foreach (DataRow dr in dt1.Rows)
                {
                    // Each employee gets a fresh copy of the template, so values filled in for one
                    // employee never carry over to the next.
                    string strBindCondition1 = strBindCondition;
                    string EmployeeId = dr["EmployeeId"].ToString();
                    string EmployeeCode = System.Convert.ToString(dr["EmployeeCode"]);
                    string EmployeeName= System.Convert.ToString(dr["EmployeeName"]);
                    log.Info("{" + DateTime.Now.ToString() + "}Send Late\\Early for EmployeeCode-" + EmployeeCode + " FromDate " + startDate + " to ToDate " + ToDate);


                    // Employees without a mail address are skipped silently.
                    string toEmailId = objeDAL.GetEmployeeeMailByEmployeeId(EmployeeId, "");
                    if (!string.IsNullOrWhiteSpace(toEmailId))
                    {
                        string messageBody = "";
                        // Every column of the row is tried as a $$name$$ placeholder. Columns that
                        // are not in the template leave it unchanged.
                        foreach (DataColumn dc in dt1.Columns)
                        {
                            string strValue = dr[dc.ColumnName].ToString();
                           if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                            {
                              strValue = ConvertMinuteToProperFormat(Convert.ToDouble(strValue));
                            }
                            else if (dc.ColumnName == "AttendanceDate")
                            {                                
                                strValue = Convert.ToDateTime(strValue).ToString("dd-MMM-yyyy");
                            }
                            else if (dc.ColumnName == "StatusCode")
                            {
                                // Fraction characters in the status code are spelled out as 3/4,
                                // 1/2 and 1/4.
                                strValue = strValue.Replace("¾", "3/4");
                                strValue = strValue.Replace("½", "1/2");
                                strValue = strValue.Replace("¼", "1/4");
                            }
                            else if (dc.ColumnName == "Designation")
                            {
                                // The id columns are replaced by the names filled in above, so the
                                // mail shows names rather than ids.
                                strValue = dr["DesignationsName"].ToString();
                            }
                            else if (dc.ColumnName == "EmployementType")
                            {
                                strValue = dr["EmploymentTypeName"].ToString();
                            }
                            else if (dc.ColumnName == "Grade")
                            {
                                strValue = dr["GradeName"].ToString();
                            }
                            strBindCondition1 = strBindCondition1.Replace("$$" + dc.ColumnName + "$$", strValue);
                        }
                        // The body is the configured memo text, then the filled HTML table, then
                        // the signature.
                        messageBody = objSMTPMasterSetting.MemoLateEarlyText + System.Environment.NewLine + strBindCondition1;

                        // The subject template can use $$EmployeeCode$$, $$EmployeeName$$ and
                        // $$AttendanceDate$$. The date is written as dd-MMM-yyyy.
                        string sub=objSMTPMasterSetting.MemoLateEarlySubject.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$",startDate.ToString("dd-MMM-yyyy"));
                        // The text used as the signature is read from MemoAllEmpSignature. Its
                        // newlines become <br> because the body is sent as HTML.
                        var MemoAllEmpSignatureString = objSMTPMasterSetting.MemoAllEmpSignature.Replace("\n", "<br>");
                        messageBody += System.Environment.NewLine + MemoAllEmpSignatureString;
                          // Sent as HTML; the returned status text is only logged and does not
                          // change the flow.
                          string strResult  = CommonFunction.SendmailString_Async(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, Convert.ToInt32(objSMTPMailSetting.SMTPPort), Convert.ToBoolean(objSMTPMailSetting.EnableSSL),
                                  objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toEmailId, sub, messageBody, true, false);
                        log.Info("{" + DateTime.Now.ToString() + "}Send Mail To Email toMailId-" + toEmailId + "---->" + strResult);
                      
                    }
                }
                
                log.Info("{" + DateTime.Now.ToString() + "}Send mail To Reporting Manager for Late Coming/ Early Going for Date " + startDate.ToString("dd-MMM-yyyy") + " IsSendMailToReportingManager-" + IsSendMailReportToLate + " and Employee Count-" + dt1.Rows.Count);
                if (IsSendMailReportToLate && dt1.Rows.Count > 0)
                {
                    string employeeids = "";
                    log.Info("{" + DateTime.Now.ToString() + "}Send mail To Reporting Manager for Late Coming/ Early Going for Date " + startDate.ToString("dd-MMM-yyyy") + "Started for account -" + strCurrentAccountPath);
                    // Builds a comma-separated list of the day's employee ids, which is used to
                    // find their distinct reporting managers.
                    foreach (DataRow drtemp in dt1.Rows)
                    {
                        employeeids += drtemp["EmployeeId"].ToString().Trim() + ",";
                    }
                    if (string.IsNullOrWhiteSpace(employeeids)) { break; }
                    // Drops the trailing comma so the list can be passed on as is.
                    if (employeeids.EndsWith(",")) { employeeids = employeeids.Remove(employeeids.LastIndexOf(",")); }
                    DataTable dtMan = objeDAL.GetDistinctReportToIdsEmailDataTable(employeeids, "");
                    log.Info("{" + DateTime.Now.ToString() + "}Total Reporting Manager - " + dtMan.Rows.Count);
                    foreach (DataRow drMan in dtMan.Rows)
                    {

                        string ReportingManagerId = drMan["ReportingManagerId"].ToString();
                        // The reportee ids feed an "in (...)" filter on dt1, so each manager's CSV
                        // lists only the reportees who were late or early that day. The filter
                        // needs at least one id to be a valid expression.
                        string EmployeeIds = objeDAL.GetDistinctEmployeeidsByReportingManagerId(ReportingManagerId, "");
                        log.Info("{" + DateTime.Now.ToString() + "}ReportingManagerId - " + ReportingManagerId + " and TotalReporteeEmployee-" + EmployeeIds.Split(',').Length);

                        StringBuilder stringBuilder = new StringBuilder();
                        stringBuilder.AppendLine(strAttendReportFields);
                        DataRow[] drManEmp = dt1.Select("EmployeeId in (" + EmployeeIds + ")");
                        foreach (DataRow drTemp in drManEmp)
                        {
                            // Each reportee row fills its own copy of the CSV row template. The
                            // same conversions as the HTML mail are applied.
                            string strBindConditionTemp = strMatchColumns;
                            foreach (DataColumn dcTemp in dt1.Columns)
                            {
                                string strValue = drTemp[dcTemp.ColumnName].ToString();
                                if (dcTemp.ColumnName == "TotalDuration" || dcTemp.ColumnName == "Duration")
                                {
                                    strValue = ConvertMinuteToProperFormat(Convert.ToDouble(strValue));
                                }
                                else if (dcTemp.ColumnName == "AttendanceDate")
                                {                                  
                                    strValue = Convert.ToDateTime(strValue).ToString("dd-MMM-yyyy");
                                }
                                else if (dcTemp.ColumnName == "StatusCode")
                                {
                                    strValue = strValue.Replace("¾", "3/4");
                                    strValue = strValue.Replace("½", "1/2");
                                    strValue = strValue.Replace("¼", "1/4");
                                }
                                else if (dcTemp.ColumnName == "Designation")
                                {
                                    strValue = drTemp["DesignationsName"].ToString();
                                }
                                else if (dcTemp.ColumnName == "EmployementType")
                                {
                                    strValue = drTemp["EmploymentTypeName"].ToString();
                                }
                                else if (dcTemp.ColumnName == "Grade")
                                {
                                    strValue = drTemp["GradeName"].ToString();
                                }
                                strBindConditionTemp = strBindConditionTemp.Replace("$$" + dcTemp.ColumnName + "$$", strValue);
                            }
                            stringBuilder.AppendLine(strBindConditionTemp);
                        }
                        // Files are written under the OutPutFile folder next to the service
                        // binaries.
                        string path1 = AppDomain.CurrentDomain.BaseDirectory + "OutPutFile";
                        // The file name has seconds precision and carries the manager id and the
                        // attendance date, for example 20xxMMddHHmmss_12_20xxMMdd.csv in the
                        // OutPutFile folder under the service directory, so each manager's file of
                        // each day is its own. That folder must already exist for the write to
                        // succeed.
                        string fileName = @"\" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + ReportingManagerId + "_" + startDate.ToString("yyyyMMdd") + ".csv";

                        string msg1 = path1 + fileName;

                        var MemoAllEmpSignature = objSMTPMasterSetting.MemoAllEmpSignature.Replace("\n", "<br>");
                        // An existing file with the same name is kept as it is, but it is still
                        // attached below.
                        if (!File.Exists(msg1))
                        {
                            File.WriteAllText(msg1, stringBuilder.ToString());
                        }
                        string toMail = objeDAL.GetEmployeeEmailByEmployeeId(ReportingManagerId, "");
                        string msg = "Employee Attendance Summary Late\\Early By-" + startDate.ToString("dd-MMM-yyyy");
                        log.Info("{" + DateTime.Now.ToString() + "}SendMail to Manager eMailId-" + toMail);
                        if (!string.IsNullOrWhiteSpace(toMail))
                        {
                            // The manager mail carries only the signature as its body, with the
                            // CSV file attached.
                            CommonFunction.SendmailWithAttachment(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, Convert.ToInt32(objSMTPMailSetting.SMTPPort), Convert.ToBoolean(objSMTPMailSetting.EnableSSL),
                               objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMail, msg, MemoAllEmpSignature, null, msg1, objSMTPMailSetting.DisplayName, false, false, "", "");
                        }
                    }

                }

                bool IsSendMailNotificationForMissedOutPunch = false;
                // A missing appSettings key leaves missed-punch mail off. A value that is not a
                // boolean makes Convert.ToBoolean throw.
                if (ConfigurationManager.AppSettings["IsSendMailNotificationForMissedOutPunch"] != null)
                {
                    IsSendMailNotificationForMissedOutPunch = Convert.ToBoolean(ConfigurationManager.AppSettings["IsSendMailNotificationForMissedOutPunch"]);
                }
                if (IsSendMailNotificationForMissedOutPunch)
                {
                    // Uses the same per-day filter as the late or early rows, applied to the
                    // missed-punch table.
                    DataRow[] drMissedPunch = dtMissedPunch.Select("AttendanceDate='" + startDate.ToString("yyyy-MM-dd ") + " 00:00'");
                    DataTable dtMissedPunchOfDate = new DataTable();
                    if (drMissedPunch.Length != 0)
                    {
                        dtMissedPunchOfDate = drMissedPunch.CopyToDataTable();
                    }
                    foreach (DataRow drMissed in dtMissedPunchOfDate.Rows)
                    {
                        string strMissedEmployeeId = drMissed["EmployeeId"].ToString();
                        string strMissedEmployeeCode = System.Convert.ToString(drMissed["EmployeeCode"]);
                        string strMissedEmployeeName = System.Convert.ToString(drMissed["EmployeeName"]);
                        string strCompanySName = System.Convert.ToString(drMissed["CompanySName"]);
                        string strDepartmentSName = System.Convert.ToString(drMissed["DepartmentSName"]);
                        string strCategorySName = System.Convert.ToString(drMissed["CategorySName"]);
                        string toMissedEmailId = objeDAL.GetEmployeeeMailByEmployeeId(strMissedEmployeeId, "");
                        // The body starts with the attendance date, followed by the missed-punch
                        // memo with the employee code and name filled in. It is sent as plain
                        // text.
                        string missedPunchBody = "Attendance Date:-" + startDate.ToString("dd-MMM-yyyy") + System.Environment.NewLine + objSMTPMasterSetting.MemoMissedPunchText.Replace("$$EmployeeCode$$", strMissedEmployeeCode).Replace("$$EmployeeName$$", strMissedEmployeeName);
                        CommonFunction.SendMail(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort, Convert.ToBoolean(objSMTPMailSetting.EnableSSL),
                            objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMissedEmailId, objSMTPMasterSetting.MemoMissedPunchSubject.Replace("$$EmployeeCode$$", strMissedEmployeeCode).Replace("$$EmployeeName$$", strMissedEmployeeName), missedPunchBody, false);
                    }
                }
                // Moves on to the next day. The loop ends after today has been processed.
                startDate = startDate.AddDays(1);

            }

            string configName1 = "SendMailLateEarlyLastRun";

            // Only the date is stored. The next run therefore starts from today, and today's late
            // or early records are mailed again.
            SaveLastRunSettings(configName1, DateTime.Now.ToString("yyyy-MM-dd"));
            log.Info("{" + DateTime.Now.ToString() + "}SendMailLateComingEarlyGoing End");

        }

        /// <summary>
        /// When IsLateBy is true, handles late arrivals from the SendSMSLateLastRun stamp;
        /// otherwise handles early departures from the SendSMSEarlyLastRun stamp. Both stamps are
        /// read and parsed on every call.
        /// </summary>
        private void SendSMSLateEarlyComing(bool IsLateBy)
        {
            log.Info("Sending SMS Started for SendSMSLateEarlyComing");
            EmployeeDAL objeDAL = new EmployeeDAL();
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DataCollectorService objDataCollectorService = objSettingsDAL.GetDataCollectorServiceDetails("");
            log.Info("Fetch Details for GetDataCollectorServiceDetails");
            SMSSettings objSMSSettings = objSettingsDAL.GetSMSSettingsDetails("");
            string strEmployeeIds = ""; string strDepartmentIds = ""; string strCompanyIds = "";
            DateTime ToDate = DateTime.Now.Date;
            DateTime FromDate = ToDate;
            AttendanceLogDAL attlogDAL = new AttendanceLogDAL();
            DateTime startDate = Convert.ToDateTime(objDataCollectorService.SendSMSLateLastRun.Replace("Last Run at ", ""));

            // Late path: recalculation and the query run from the day after the stamp through
            // today.
            FromDate = Convert.ToDateTime(startDate).AddDays(1);
            ToDate = DateTime.Now.Date;
           
            DateTime startLaterDate = Convert.ToDateTime(objDataCollectorService.SendSMSEarlyLastRun.Replace("Last Run at ", ""));

            DateTime FromLaterDate = DateTime.Now.Date;
            // Early path: ToLaterDate is the day after the early stamp, and only that single day
            // is recalculated.
            DateTime ToLaterDate = Convert.ToDateTime(startLaterDate);
            ToLaterDate = ToLaterDate.AddDays(1);
            FromLaterDate = DateTime.Now.Date;

            if (IsLateBy)
            {
                log.Info("Sending SMS for FromDate " + FromDate.ToString("yyyy-MM-dd") + " and toDate " + ToDate.ToString("yyyy-MM-dd"));
            }
            else
            {
                log.Info("Sending SMS for FromDate " + ToLaterDate.ToString("yyyy-MM-dd") + " and toDate " + ToLaterDate.ToString("yyyy-MM-dd"));
            }
            #region Get Mobile No
            // Loads working employees whose record status is 1. Their ContactNo is the SMS
            // destination.
            string strQuyEmployee = "Employees.RecordStatus=1 and Status='Working'";
            DataGridDAL objetime = new DataGridDAL();
            DataTable dtEmployee = objetime.getDataGridRecords("Employee", strQuyEmployee,"","","");

            #endregion

            objeDAL.GetEmployeeIdsDepartmentIds("", ref strEmployeeIds, ref strCompanyIds, ref strDepartmentIds, "");
            log.Info("Calculating Atterndance");
            if (IsLateBy)
            {
                AttMonthDAL objAttMonthDAL = new AttMonthDAL();
                if (objAttMonthDAL.IsAttendanceLocked(FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd")))
                {
                    log.Info("{" + DateTime.Now.ToString() + "}Message - Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
                }
                else
                {
                    if (FromDate.Year.Equals(1900)) { FromDate = DateTime.Now.AddMonths(-1); }
                    CalculateAttendance objCalculateAttendance = new CalculateAttendance(FromDate.ToString("yyyy-MM-dd") + " 00:00:01", ToDate.ToString("yyyy-MM-dd") + " 23:59:59", strCompanyIds, strEmployeeIds, strDepartmentIds);

                    foreach (string strEmployeeid in strEmployeeIds.Split(',').ToArray())
                    {
                        if (strEmployeeid != "")
                        {
                            objCalculateAttendance.CalculateEmployeeAttendance(FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), strEmployeeid, false);
                        }
                    }
                }
            }
            else
            {
                AttMonthDAL objAttMonthDAL = new AttMonthDAL();
                // The lock check covers only the single early day, ToLaterDate.
                if (objAttMonthDAL.IsAttendanceLocked(ToLaterDate.ToString("yyyy-MM-dd"), ToLaterDate.ToString("yyyy-MM-dd")))
                {
                    log.Info("{" + DateTime.Now.ToString() + "}Message - Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
                }
                else
                {
                    if (FromDate.Year.Equals(1900)) { FromDate = DateTime.Now.AddMonths(-1); }
                    CalculateAttendance objCalculateAttendance = new CalculateAttendance(ToLaterDate.ToString("yyyy-MM-dd") + " 00:00:01", ToLaterDate.ToString("yyyy-MM-dd") + " 23:59:59", strCompanyIds, strEmployeeIds, strDepartmentIds);

                    foreach (string strEmployeeid in strEmployeeIds.Split(',').ToArray())
                    {
                        if (strEmployeeid != "")
                        {
                            objCalculateAttendance.CalculateEmployeeAttendance(ToLaterDate.ToString("yyyy-MM-dd"), ToLaterDate.ToString("yyyy-MM-dd"), strEmployeeid, false);
                        }
                    }
                }
            }
            log.Info("{" + DateTime.Now.ToString() + "}Attendance Calculated Successfully.");

            #region Send SMS

            string strQueLate = "AttendanceDate between #" + FromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + ToDate.ToString("yyyy-MM-dd") + " 23:59:59# and LateBy>0 ";
            if (IsLateBy == false)
            {
                // The early query reads only the stamp's own day, while the early recalculation
                // above covered the day after it.
                strQueLate = "AttendanceDate between #" + startLaterDate.ToString("yyyy-MM-dd") + " 00:00# and #" + startLaterDate.ToString("yyyy-MM-dd") + " 23:59:59# and EarlyBy>0 ";
            }
      
            DataTable dtEmployeeOnLate = new DataTable();
            if (IsLateBy)
            {
                dtEmployeeOnLate = objetime.getDataGridRecords("AttendanceLogs", strQueLate, startDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "");
            }
            else
            {
                dtEmployeeOnLate = objetime.getDataGridRecords("AttendanceLogs", strQueLate, startLaterDate.ToString("yyyy-MM-dd"), FromLaterDate.ToString("yyyy-MM-dd"), "");

            }


            // Each employee is matched by code, and FirstOrDefault takes only the first matching
            // log row. Over a range of several days, each employee therefore gets at most one SMS
            // per run.
            foreach (DataRow dr in dtEmployee.Rows)
            {

                DataRow fEmployee = dtEmployeeOnLate.Select("EmployeeCode='" + dr["EmployeeCode"].ToString() + "'").FirstOrDefault();
              
                if (fEmployee != null)
                {
                    // A row is texted only when its SMSFlag is empty or false. A DBNull flag turns
                    // into an empty string here and so counts as not sent.
                    if ((fEmployee["SMSFlag"].ToString() == "" || fEmployee["SMSFlag"] == null || Convert.ToBoolean(fEmployee["SMSFlag"]) == false))
                    {
                        
                        if (IsLateBy)
                        {
                            //Send SMS Late
                            SendSMSAttendanceLog("LateBy", objSMSSettings, fEmployee["AttendanceLogId"].ToString(), dr["ContactNo"].ToString(), dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(),
                                fEmployee["AttendanceDate"].ToString(), fEmployee["BeginTime"].ToString(), fEmployee["EndTime"].ToString(), fEmployee["ShiftCode"].ToString(), fEmployee["InDeviceLocation"].ToString(), fEmployee["OutDeviceLocation"].ToString(), Convert.ToDateTime(fEmployee["AttendanceDate"]).ToString("dd-MMM-yyyy"));

                        }
                        else
                        {
                            SendSMSAttendanceLog("EarlyBy", objSMSSettings, fEmployee["AttendanceLogId"].ToString(), dr["ContactNo"].ToString(), dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(),
                                        fEmployee["AttendanceDate"].ToString(), fEmployee["BeginTime"].ToString(), fEmployee["EndTime"].ToString(), fEmployee["ShiftCode"].ToString(), fEmployee["InDeviceLocation"].ToString(), fEmployee["OutDeviceLocation"].ToString(), Convert.ToDateTime(fEmployee["AttendanceDate"]).ToString("dd-MMM-yyyy"));

                        }       
                    }
                }

                // The stamp is saved inside the employee loop, with minutes, so it is rewritten
                // once per employee. If no working employees are loaded, the stamp is not updated
                // at all.
                if (IsLateBy)
                {
                    string configName = "SendSMSLateLastRun";
                    SaveLastRunSettings(configName, DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                }
                else
                {
                    string configName = "SendSMSEarlyLastRun";
                    SaveLastRunSettings(configName, DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                }
            }
            #endregion
            log.Info("{" + DateTime.Now.ToString() + "}SendSMSLateComing End");
        }
        #endregion
    }
}

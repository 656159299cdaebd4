/*
 * Sends occasion e-mails (birthday, probation, work anniversary, wedding anniversary) and
 * attendance SMS messages for the service. SendNotificationMailToEmployees selects working
 * employees whose chosen date falls on today's month and day. It fills a text template with each
 * one's details and passes the mail to InsertWeeklyMailEntries, with a BCC list from
 * GetBCCMailIdByClassification. It then stores the last-run date and clears the running flag on
 * the shared DataCollectorService object. SendDailySMS walks day by day from each stored last run
 * to today for every enabled SMS kind, skipping excluded days, and hands each day to a per-kind
 * sender such as SendSMSAsPerDateForFirstIn.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Linq;
using System.Configuration;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using eTimeMate;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.IO;
using System.Security.Cryptography;
using Renci.SshNet;
using Newtonsoft.Json;
using zkemkeeper;

namespace WindowsService1
{
  public partial class Service1 : ServiceBase
  {
    /// <summary>
    /// NotificationType is matched by exact, case-sensitive comparison against "Birthday",
    /// "Probation", "Anniversary" and "WeddingAnniversary". Any other value builds no query and
    /// updates no last-run setting at the end. The same type string selects the template, the
    /// subject header, the BCC rule and the history row.
    /// </summary>
    public void SendNotificationMailToEmployees(DataCollectorService objDataCollectorService, string NotificationType)
    {
      try
      {
        string CloudURL = "";
        // CloudURL stays empty when the app setting is absent; it is used only to rewrite image
        // links in the template below.
        if (System.Configuration.ConfigurationManager.AppSettings["CloudURL"] != null)
        {
          CloudURL = ConfigurationManager.AppSettings["CloudURL"].ToString();
        }

        SettingsDAL objSDAL = new SettingsDAL();
        objSDAL.GetCloudApp();
        SMTPMailSetting objSMTPMailSetting = objSDAL.GetMailSettingsDetails("");
        // When this flag is set, birthday and anniversary matching use the ActualDOB and ActualDOJ
        // columns, and completed years are counted from actualdoj instead of DOJ.
        bool IsSendMailActualDOJ_ActualDOB = objSDAL.GetSettingsScalerBool("MasterSettings", "IsSendMailActualDOJ_ActualDOB", "");
        string strAppPhysicalPath = objSDAL.GetSettingsScaler("MasterSettings", "AppPhysicalPath", "");

        // Only month and day are compared, so the year is ignored. On 14 March the value is
        // "03-14", which matches DOB values 1990-03-14 and 2001-03-14 alike. Rows holding the
        // 1900-01-01 placeholder are excluded, which only matters when today is 01-01.
        string strCurrentDate = DateTime.Now.ToString("MM-dd");
        string sqlQuery = "";
        if (NotificationType == "Birthday")
        {
          sqlQuery = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (DOB, 'MM-dd') and DOB<>'1900-01-01'";
          if (IsSendMailActualDOJ_ActualDOB)
          {
            sqlQuery = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (ActualDOB, 'MM-dd') and ActualDOB<>'1900-01-01'";
          }
        }
        else if (NotificationType == "Probation")
        {
          sqlQuery = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (DOC, 'MM-dd') and DOC<>'1900-01-01'";
        }
        else if (NotificationType == "Anniversary")
        {
          sqlQuery = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (DOJ, 'MM-dd') and DOJ<>'1900-01-01'";
          if (IsSendMailActualDOJ_ActualDOB)
          {
            sqlQuery = "SELECT * from Employees where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (ActualDOJ, 'MM-dd') and ActualDOJ<>'1900-01-01'";
          }
        }
        else if (NotificationType == "WeddingAnniversary")
        {
          // Wedding anniversaries come from the joined important-dates table, with no placeholder
          // exclusion. Selecting Employees.* keeps the same columns that the loop below reads.
          sqlQuery = "SELECT Employees.* from Employees inner join proll_EmployeeImportantDates on Employees.EmployeeId=proll_EmployeeImportantDates.EmployeeId where Status='Working' and RecordStatus=1 and '" + strCurrentDate + "'=FORMAT (MarriageAnniversary, 'MM-dd')";
        }

        DataTable dt = (new DataGridDAL()).getDataGridRecordsWithSQL(sqlQuery, "");

        // The template file name and mail subject are both looked up by notification type. An
        // empty document name sends no mail and only writes a log line, but the last-run update
        // further down still happens.
        string DocumentName = objSDAL.GetDocumentNameByDocumentTemplateType(NotificationType, "");
        string MailHeader = objSDAL.GetDocumentTemplateMailHeaderByDocumentTemplateType(NotificationType, "");

        if (!string.IsNullOrWhiteSpace(DocumentName))
        {
          // For example, an AppPhysicalPath of C:\App and a document name T give
          // C:\App\HRReportTemplate\T.txt. A missing file sends nothing and writes no log, yet the
          // last run is still recorded.
          string FileName = strAppPhysicalPath + "\\HRReportTemplate\\" + DocumentName + ".txt";
          if (File.Exists(FileName))
          {
            string strHTML = File.ReadAllText(FileName);

            strHTML = strHTML.Replace("/SmartApp/ImageBrowser/Image?path=", "https://" + CloudURL + "/smartapp/RadEditorImage/" + objDataCollectorService.CloudAccountName + "/");
            foreach (DataRow dr in dt.Rows)
            {
              string EmployeeId = dr["EmployeeId"].ToString();
              string EmployeeCode = dr["EmployeeCode"].ToString();
              string EmployeeName = dr["EmployeeName"].ToString();
              string CompanyId = dr["CompanyId"].ToString();
              string DepartmentId = dr["DepartmentId"].ToString();
              string Location = dr["Location"].ToString();
              string Designation = dr["Designation"].ToString();
              string Grade = dr["Grade"].ToString();
              string Team = dr["Team"].ToString();

              // Null dates become placeholder strings so template replacement never gets a null:
              // 1900-01-01 for joining, confirmation and birth, and the far-future 3000-01-01 for
              // DOR.
              string DOJ = dr["DOJ"] != System.DBNull.Value ? Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd") : "1900-01-01";
              string DOC = dr["DOC"] != System.DBNull.Value ? Convert.ToDateTime(dr["DOC"]).ToString("yyyy-MM-dd") : "1900-01-01";
              string DOB = dr["DOB"] != System.DBNull.Value ? Convert.ToDateTime(dr["DOB"]).ToString("yyyy-MM-dd") : "1900-01-01";
              string DOR = dr["DOR"] != System.DBNull.Value ? Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd") : "3000-01-01";
              int EmploymentCompleted = 0;
              // Completed years come from CommonFunction.DateDiff_int in years, between the
              // joining date and today, both formatted as yyyy-MM-dd.
              if (IsSendMailActualDOJ_ActualDOB)
              {
                string acrualDOJ = "";
                // A null actualdoj triggers a table-wide update that sets every null actualdoj to
                // 1900-01-01. The in-memory row still holds null, so the next line falls back to
                // the same placeholder for this employee.
                if (dr["actualdoj"] == System.DBNull.Value)
                {
                  string sq = "Update Employees set actualdoj='1900-01-01' where actualdoj is null ";
                  objSDAL.eTime_ExecuteNonQuery(sq);
                }
                acrualDOJ = dr["actualdoj"] != System.DBNull.Value ? Convert.ToDateTime(dr["actualdoj"]).ToString("yyyy-MM-dd") : "1900-01-01";
                EmploymentCompleted = CommonFunction.DateDiff_int(DateInterval.Year, acrualDOJ, DateTime.Now.Date.ToString("yyyy-MM-dd"));
              }
              else
              {
                EmploymentCompleted = CommonFunction.DateDiff_int(DateInterval.Year, Convert.ToDateTime(DOJ).ToString("yyyy-MM-dd"), DateTime.Now.Date.ToString("yyyy-MM-dd"));
              }
              // A work anniversary with zero completed years is skipped, so no mail goes out in
              // the employee's first year. Birthday, probation and wedding mails still carry the
              // computed value.
              if (EmploymentCompleted == 0 && NotificationType == "Anniversary")
              {
                continue;
              }
              
              // An employee with no e-mail address gets no mail and no history row.
              string To = dr["EMail"] == System.DBNull.Value ? "" : dr["EMail"].ToString();
              if (!string.IsNullOrWhiteSpace(To))
              {
                // The BCC list is computed per employee because the Company, Department, Location
                // and other classifications filter on this employee's own attributes.
                string BCC = GetBCCMailIdByClassification(objDataCollectorService, NotificationType, CompanyId, DepartmentId, Location, Designation, Grade, Team);
                // Both strings restart from the unfilled template and header on every iteration,
                // so one employee's values never leak into the next employee's mail.
                string MailBody = strHTML;
                string Subject = MailHeader;



                // Each placeholder is accepted in three spellings: [X], <X> and $$X$$. The subject
                // only substitutes name and code.
                Subject = Subject.Replace("[EmployeeName]", EmployeeName).Replace("<EmployeeName>", EmployeeName).Replace("$$EmployeeName$$", EmployeeName);
                Subject = Subject.Replace("[EmployeeCode]", EmployeeCode).Replace("<EmployeeCode>", EmployeeCode).Replace("$$EmployeeCode$$", EmployeeCode);





                MailBody = MailBody.Replace("[EmployeeName]", EmployeeName).Replace("<EmployeeName>", EmployeeName).Replace("$$EmployeeName$$", EmployeeName);
                MailBody = MailBody.Replace("[EmployeeCode]", EmployeeCode).Replace("<EmployeeCode>", EmployeeCode).Replace("$$EmployeeCode$$", EmployeeCode);


                // Dates are substituted as yyyy-MM-dd strings, or as the placeholders chosen above
                // when the column is null.
                MailBody = MailBody.Replace("[DOJ]", DOJ).Replace("<DOJ>", DOJ).Replace("$$DOJ$$", DOJ);
                MailBody = MailBody.Replace("[DOC]", DOC).Replace("<DOC>", DOC).Replace("$$DOC$$", DOC);
                MailBody = MailBody.Replace("[DOB]", DOB).Replace("<DOB>", DOB).Replace("$$DOB$$", DOB);
                MailBody = MailBody.Replace("[DOR]", DOR).Replace("<DOR>", DOR).Replace("$$DOR$$", DOR);
                MailBody = MailBody.Replace("[Grade]", Grade).Replace("<Grade>", Grade).Replace("$$Grade$$", Grade);
                // The same year count fills two placeholder names, EmploymentCompletedInYears and
                // EmploymentCompleted.
                MailBody = MailBody.Replace("[EmploymentCompletedInYears]", EmploymentCompleted.ToString()).Replace("<EmploymentCompletedInYears>", EmploymentCompleted.ToString()).Replace("$$EmploymentCompletedInYears$$", EmploymentCompleted.ToString());
                MailBody = MailBody.Replace("[EmploymentCompleted]", EmploymentCompleted.ToString()).Replace("<EmploymentCompleted>", EmploymentCompleted.ToString()).Replace("$$EmploymentCompleted$$", EmploymentCompleted.ToString());

                // Sender, host, port, SSL flag, display name and credentials all come from the
                // mail settings read once at the start. The SSL flag is converted to a 16-bit
                // integer for this call.
                InsertWeeklyMailEntries(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, objSMTPMailSetting.SMTPPort.ToString(), Convert.ToInt16(objSMTPMailSetting.EnableSSL), objSMTPMailSetting.DisplayName, objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, To, Subject, MailBody, 1, 1, "", "", BCC, "", "");
                WriteLogFile(" EmployeeName - " + EmployeeName + " and Email " + To, objDataCollectorService.CloudAccountName);
                // One history row is written per mailed employee, holding the type and the trigger
                // time to the second.
                string sq = "Insert into HRMS_DocumentTemplateMailHistory(EmployeeId,DocumentTemplateType,MailTriggerOn) select " + EmployeeId + ",'" + NotificationType + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                objSDAL.eTime_ExecuteNonQuery(sq);
              }
            }
          }
        }
        else
        {
          WriteLogFile("Empty Document Name", objDataCollectorService.CloudAccountName);
        }

        // The last-run date is persisted in settings and mirrored on the shared object, and that
        // type's running flag is cleared. Both happen only when no exception was thrown earlier,
        // because the catch block only logs.
        if (NotificationType == "Birthday")
        {
          objSDAL.UpdateSettingsScaler("DataCollectorService", "SendBirthdayMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"));
          objDataCollectorService.SendBirthdayMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
          objDataCollectorService.IsSendBirthdayNotificationRunningMailRunning = false;
        }
        else if (NotificationType == "Probation")
        {
          objSDAL.UpdateSettingsScaler("DataCollectorService", "SendProbationMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"));
          objDataCollectorService.SendProbationMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
          objDataCollectorService.IsSendConfirmationNotificationRunningMailRunning = false;
        }
        else if (NotificationType == "Anniversary")
        {
          objSDAL.UpdateSettingsScaler("DataCollectorService", "SendAnnivarsaryMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"));
          objDataCollectorService.SendAnnivarsaryMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
          objDataCollectorService.IsSendWorkAnniversaryNotificationRunningMailRunning = false;
        }
        else if (NotificationType == "WeddingAnniversary")
        {
          objSDAL.UpdateSettingsScaler("DataCollectorService", "WeddingAnniversaryMailLastRun", DateTime.Now.ToString("yyyy-MM-dd"));
          objDataCollectorService.WeddingAnniversaryMailLastRun = DateTime.Now.ToString("yyyy-MM-dd");
          objDataCollectorService.IsSendWeddingAnniversaryMailRunning = false;
        }
      }
      catch (Exception ex)
      {
        // The log line is prefixed with the notification type. After an exception the running flag
        // and last-run date are left as they were.
        WriteLogFile(NotificationType + "---->" + ex.Message + Environment.NewLine + ex.StackTrace, objDataCollectorService.CloudAccountName);
      }
    }

    /// <summary>
    /// Returns a comma-separated address list for BCC, or "" when the type's classification is
    /// "None", empty or unrecognised. Each query gathers the addresses of working, active employees
    /// that share the chosen attribute with the recipient, including the recipient. FOR XML
    /// PATH('') concatenates ",a@x,b@y", and STUFF removes the first character to give "a@x,b@y".
    /// </summary>
    public string GetBCCMailIdByClassification(DataCollectorService objDataCollectorService, string NotificationType, string CompanyId, string DepartmentId, string Location, string Designation, string Grade, string Team)
    {
      SettingsDAL objSDAL = new SettingsDAL();
      string MailQuery = "";
      string BCCClassification = "";
      if (NotificationType == "Birthday" && objDataCollectorService.BirthdayMailBCCclassification != "None")
      {
        BCCClassification = objDataCollectorService.BirthdayMailBCCclassification;
      }
      else if (NotificationType == "Probation" && objDataCollectorService.ProbationMailBCCclassification != "None")
      {
        BCCClassification = objDataCollectorService.ProbationMailBCCclassification;
      }
      else if (NotificationType == "Anniversary" && objDataCollectorService.AnnivarsaryMailBCCclassification != "None")
      {
        BCCClassification = objDataCollectorService.AnnivarsaryMailBCCclassification;
      }
      else if (NotificationType == "WeddingAnniversary" && objDataCollectorService.WeddingAnniversaryMailBCC != "None")
      {
        BCCClassification = objDataCollectorService.WeddingAnniversaryMailBCC;
      }

      if (BCCClassification == "All")
      {
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>''          FOR XML PATH('')), 1, 1, '')";
      }
      else if (BCCClassification == "Company")
      {
        // An empty CompanyId becomes "CompanyId=NULL". Under standard NULL comparison that matches
        // no rows, so the BCC list comes back empty rather than covering everyone. DepartmentId is
        // handled the same way.
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and CompanyId=" + (string.IsNullOrEmpty(CompanyId) ? "NULL" : CompanyId) + "         FOR XML PATH('')), 1, 1, '')";
      }
      else if (BCCClassification == "Department")
      {
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and DepartmentId=" + (string.IsNullOrEmpty(DepartmentId) ? "NULL" : DepartmentId) + "         FOR XML PATH('')), 1, 1, '')";
      }
      else if (BCCClassification == "Location")
      {
        // Single quotes in the value are doubled so that a name containing ' stays inside the SQL
        // literal. The company and department ids above are inserted unquoted, as NULL when empty.
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where   status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Location='" + (Location ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
      }
      else if (BCCClassification == "Designation")
      {
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Designation='" + (Designation ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
      }
      else if (BCCClassification == "Grade")
      {
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Grade='" + (Grade ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
      }
      else if (BCCClassification == "Team")
      {
        MailQuery = "SELECT  STUFF((SELECT  ',' + EMail             FROM Employees where  status='Working' and recordstatus=1 and EMail is not null and Email<>'' and Team='" + (Team ?? "").Replace("'", "''") + "'         FOR XML PATH('')), 1, 1, '')";
      }

      // The query is only run when a classification produced one; otherwise no database call is
      // made.
      if (!string.IsNullOrWhiteSpace(MailQuery))
      {
        return objSDAL.eTime_ExecuteScalarStr(MailQuery);
      }

      return "";
    }

    /// <summary>
    /// Formats a minute count as hours and minutes. Convert.ToInt64 rounds to the nearest whole
    /// number first, with halves going to the even neighbour. For example, 125.4 becomes 125 and
    /// then "02:05", 7 gives "00:07" and 45 gives "00:45". Hours are padded to at least two digits,
    /// so 6000 gives "100:00".
    /// </summary>
    public string ConvertMinuteToProperFormat(double minuteInDouble)
    {
      string str;
      Int64 minutein = Convert.ToInt64(minuteInDouble);
      if (minutein >= 60)
      {
        str = ((minutein / 60)).ToString().PadLeft(2, '0') + ":" + ((minutein - ((minutein / 60)) * 60)).ToString().PadLeft(2, '0');
      }
      else if (minutein < 10)
      {
        str = "00:0" + (minutein).ToString();
      }
      else
      {
        str = "00:" + (minutein).ToString();
      }
      return str;
    }









    /// <summary>
    /// Each last-run value is stored as text with a "Last Run at " prefix, which is stripped before
    /// parsing. The first-in, last-out and no-punch values are then rebuilt as that date at the
    /// kind's scheduled time of day. The all-in-out value keeps its full timestamp.
    /// </summary>
    private void SendDailySMS()
    {
      DataCollectorService objDataCollectorService = new SettingsDAL().GetDataCollectorServiceDetails("");
      DateTime SendSMSForFirstInLastRun = Convert.ToDateTime(objDataCollectorService.SendSMSForFirstInLastRun.Replace("Last Run at ", "")).Date;
      SendSMSForFirstInLastRun = Convert.ToDateTime(SendSMSForFirstInLastRun.ToString("yyyy-MM-dd") + " " + objDataCollectorService.SendSMSFirstInScheduledTime);

      DateTime SendSMSForLastOutLastRun = Convert.ToDateTime(objDataCollectorService.SendSMSForLastOutLastRun.Replace("Last Run at ", "")).Date;
      SendSMSForLastOutLastRun = Convert.ToDateTime(SendSMSForLastOutLastRun.ToString("yyyy-MM-dd") + " " + objDataCollectorService.SendSMSLastOutScheduledTime);


      DateTime SendSMSForNoPunchLastRun = Convert.ToDateTime(objDataCollectorService.SendSMSForNoPunchLastRun.Replace("Last Run at ", "")).Date;
      SendSMSForNoPunchLastRun = Convert.ToDateTime(SendSMSForNoPunchLastRun.ToString("yyyy-MM-dd") + " " + objDataCollectorService.SendSMSNoPunchScheduledTime);

      DateTime SendSMSForAllInOutLastRun = Convert.ToDateTime(objDataCollectorService.SendSMSForAllInOutLastRun.Replace("Last Run at ", ""));

      log.Info("SendSMSForFirstInLastRun - " + SendSMSForFirstInLastRun.ToString());
      log.Info("SendSMSForLastOutLastRun - " + SendSMSForLastOutLastRun.ToString());
      log.Info("SendSMSForNoPunchLastRun - " + SendSMSForNoPunchLastRun.ToString());
      log.Info("SendSMSForAllInOutLastRun - " + SendSMSForAllInOutLastRun.ToString());

      SettingsDAL objSDAL = new SettingsDAL();
      SMSSettings objSMSSettings = objSDAL.GetSMSSettingsDetails("");
      MasterDetail objMasterDetail = objSDAL.GetMasterSettingsDetails("");

      DateTime TodaysDate = DateTime.Now.Date;
      // This fills the four exclude-day fields read by every loop below, so it must run before
      // them.
      SetValueForExcludeDays();

      // First-in runs only when enabled, when the current time is past today's scheduled time, and
      // when CommonFunction.DateDiff reports more than one day since the rebuilt last run. A
      // time-only string passed to Convert.ToDateTime is read as that time on the current date.
      if (Convert.ToBoolean(objDataCollectorService.SendSMSIsFirstIn) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendSMSFirstInScheduledTime) && (CommonFunction.DateDiff(DateInterval.Day, SendSMSForFirstInLastRun, DateTime.Now) > 1))
      {
        log.Info("{" + DateTime.Now.ToString() + "}FirstIn  Started.");
        DateTime FromDateFirstIn = SendSMSForFirstInLastRun.Date;
        CommonFunction.DateDiff(DateInterval.Day, FromDateFirstIn, TodaysDate);
        log.Info("FirstInExludeDays-" + FirstInExludeDays);
        // Days run from the last-run date through today inclusive. Each date listed in the exclude
        // days is stepped over without sending.
        while (FromDateFirstIn <= TodaysDate)
        {
          if (FirstInExludeDays.Contains(FromDateFirstIn.ToString("yyyy-MM-dd")))
          {
            FromDateFirstIn = FromDateFirstIn.AddDays(1);
            continue;
          }
          SendSMSAsPerDateForFirstIn(FromDateFirstIn, objSMSSettings, objMasterDetail, SendSMSForFirstInLastRun);
          FromDateFirstIn = FromDateFirstIn.AddDays(1);
        }
        log.Info("{" + DateTime.Now.ToString() + "}FirstIn  Ended.");
      }


      log.Info("LastOutExludeDays-" + LastOutExludeDays);
      // Last-out follows the same gating and day walk as first-in, using its own scheduled time,
      // last run and exclude list.
      if (Convert.ToBoolean(objDataCollectorService.SendSMSIsLastOut) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendSMSLastOutScheduledTime) && (CommonFunction.DateDiff(DateInterval.Day, SendSMSForLastOutLastRun, DateTime.Now) > 1))
      {
        log.Info("{" + DateTime.Now.ToString() + "}LastOut  Started.");
        DateTime FromDateFirstIn = SendSMSForLastOutLastRun.Date;
        CommonFunction.DateDiff(DateInterval.Day, FromDateFirstIn, TodaysDate);

        while (FromDateFirstIn <= TodaysDate)
        {
          if (LastOutExludeDays.Contains(FromDateFirstIn.ToString("yyyy-MM-dd")))
          {
            FromDateFirstIn = FromDateFirstIn.AddDays(1);
            continue;
          }
          log.Info("{" + DateTime.Now.ToString() + "}LastOut  Started for Date - ." + FromDateFirstIn.ToString());
          SendSMSAsPerDateForLastOut(FromDateFirstIn, objSMSSettings, objMasterDetail, SendSMSForLastOutLastRun);
          FromDateFirstIn = FromDateFirstIn.AddDays(1);
        }
        log.Info("{" + DateTime.Now.ToString() + "}LastOut  Ended.");
      }

      log.Info("AllInOutExludeDays-" + AllInOutExludeDays);
      // All-in-out is gated only by the current time being past the stored last-run timestamp. It
      // uses no scheduled time and no minimum day gap.
      if (Convert.ToBoolean(objDataCollectorService.SendSMSAllInOut) && DateTime.Now >= SendSMSForAllInOutLastRun)
      {
        log.Info("{" + DateTime.Now.ToString() + "}AllInOut  Started.");
        DateTime FromDateFirstIn = SendSMSForAllInOutLastRun.Date;
        CommonFunction.DateDiff(DateInterval.Day, FromDateFirstIn, TodaysDate);
        while (FromDateFirstIn <= TodaysDate)
        {
          if (AllInOutExludeDays.Contains(FromDateFirstIn.ToString("yyyy-MM-dd")))
          {
            FromDateFirstIn = FromDateFirstIn.AddDays(1);
            continue;
          }
          SendSMSAsPerDateForAllInOut(FromDateFirstIn, objSMSSettings, objMasterDetail, SendSMSForAllInOutLastRun);
          FromDateFirstIn = FromDateFirstIn.AddDays(1);
        }
        log.Info("{" + DateTime.Now.ToString() + "}AllInOut  Ended.");
      }
      log.Info("NoPunchExludeDays-" + NoPunchExludeDays);
      log.Info("NoPunchesText-" + objSMSSettings.NoPunchesText);
      log.Info("NoPunchesText-" + SendSMSForNoPunchLastRun.ToString());
      if (Convert.ToBoolean(objDataCollectorService.SendSMSIsNoPunches) && DateTime.Now >= Convert.ToDateTime(objDataCollectorService.SendSMSNoPunchScheduledTime) && (CommonFunction.DateDiff(DateInterval.Day, SendSMSForNoPunchLastRun, DateTime.Now) > 1))
      {
        log.Info("{" + DateTime.Now.ToString() + "}NoPunch  Started.");
        // The no-punch walk starts at today, so at most one day, today, is processed per call.
        DateTime FromDateFirstIn = DateTime.Now.Date;
        while (FromDateFirstIn <= TodaysDate)
        {
          if (NoPunchExludeDays.Contains(FromDateFirstIn.ToString("yyyy-MM-dd")))
          {
            FromDateFirstIn = FromDateFirstIn.AddDays(1);
            continue;
          }
          SendSMSAsPerDateForNoPunch(FromDateFirstIn, objSMSSettings, objMasterDetail, SendSMSForNoPunchLastRun);
          FromDateFirstIn = FromDateFirstIn.AddDays(1);
        }
        log.Info("{" + DateTime.Now.ToString() + "}NoPunch  Ended.");
      }
    }

    /// <summary>
    /// The exclude check is repeated here so a direct call also honours it. The method loads that
    /// day's device logs and all working active employees, and takes each employee's earliest
    /// punch. It sends a first-in SMS when that punch is not yet flagged, then saves the last run
    /// and bulk-inserts the collected message logs.
    /// </summary>
    private void SendSMSAsPerDateForFirstIn(DateTime FromDate, SMSSettings objSMSSettings, MasterDetail objMasterDetail, DateTime SendSMSForFirstInLastRun)
    {
      if (FirstInExludeDays.Contains(FromDate.ToString("yyyy-MM-dd")))
      {
        return;
      }
      log.Info("{" + DateTime.Now.ToString() + "}Entered in SendSMSAsPerDateForFirstIn.");
      EmployeeDAL objEmployeeDAL = new EmployeeDAL();
      DataTable dt = new DataTable();
      DataGridDAL objDataGridDAL = new DataGridDAL();
      // This is a DataTable-style filter with #-delimited date literals that covers 00:00 to 23:59
      // of the given day.
      string Devicelogs_filterExpression = "LogDate>=#" + FromDate.ToString("yyyy-MM-dd") + " 00:00# and LogDate<=#" + FromDate.ToString("yyyy-MM-dd") + " 23:59#";
      string EmployeesFilterExpression = "Employees.RecordStatus=1 and Status='Working'";
      log.Info("{" + DateTime.Now.ToString() + "}Devicelogs_filterExpression - ." + Devicelogs_filterExpression);
      log.Info("{" + DateTime.Now.ToString() + "}EmployeesFilterExpression - ." + EmployeesFilterExpression);
      DataTable dt1 = objDataGridDAL.getDataGridRecords("DeviceLog", Devicelogs_filterExpression, FromDate.ToString("yyyy-MM-dd"), FromDate.ToString("yyyy-MM-dd"));

      DataTable dtEmployees = objDataGridDAL.getDataGridRecords("Employee", EmployeesFilterExpression);
      log.Info("{" + DateTime.Now.ToString() + "}Devicelogs Records Count - ." + dt1.Rows.Count.ToString());
      log.Info("{" + DateTime.Now.ToString() + "}Employees Records Count - ." + dtEmployees.Rows.Count.ToString());
      DataTable dt2 = new DataTable();
      dt2.Columns.Add("DownloadDate", typeof(DateTime));
      dt2.Columns.Add("EmployeeCode", typeof(string));
      dt2.Columns.Add("MessageText", typeof(string));
      dt2.Columns.Add("Status", typeof(string));
      dt2.Columns.Add("IsSuccess", typeof(int));
      dt2.Columns.Add("LogDate", typeof(string));
      dt2.Columns.Add("SMSLogMobileNumber", typeof(string));

      // Each log column maps to a destination column of the same name for the bulk insert of dt2.
      Hashtable htCheckIsSuccessfulBulkInsertMessageLogs1 = new Hashtable();
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("DownloadDate", "DownloadDate");
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("EmployeeCode", "EmployeeCode");
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("MessageText", "MessageText");
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("Status", "Status");
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("IsSuccess", "IsSuccess");
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("LogDate", "LogDate");
      htCheckIsSuccessfulBulkInsertMessageLogs1.Add("SMSLogMobileNumber", "SMSLogMobileNumber");

      foreach (DataRow drEmployees in dtEmployees.Rows)
      {
        // Sorting by LogDate ascending makes dr1[0] the employee's first punch of the day.
        // Employees with no punch that day are skipped.
        DataRow[] dr1 = dt1.Select("EmployeeCode='" + drEmployees["EmployeeCode"].ToString() + "'", "LogDate asc");
        if (dr1.Length != 0)
        {

          // An empty or false SMSFlag on the first punch means no first-in SMS has been recorded
          // for it yet.
          if (dr1[0]["SMSFlag"].ToString() == "" || dr1[0]["SMSFlag"] == null || Convert.ToBoolean(dr1[0]["SMSFlag"]) == false)
          {
            Tuple<string, string, string> t1 = SendSMS("FirstIn", objSMSSettings, dr1[0]["DeviceLogId"].ToString(), drEmployees["ContactNo"].ToString(), drEmployees["EmployeeId"].ToString(), drEmployees["EmployeeCode"].ToString(), drEmployees["EmployeeCodeInDevice"].ToString(), drEmployees["EmployeeName"].ToString(), dr1[0]["LogDate"].ToString(), dr1[0]["AttDirection"].ToString(), dr1[0]["DeviceSName"].ToString(), dr1[0]["LocationCode"].ToString());
            // Only results with a non-empty status are logged. Item1, Item2 and Item3 go into the
            // MessageText, Status and IsSuccess columns.
            if (!string.IsNullOrWhiteSpace(t1.Item2))
            {
              dt2.Rows.Add(DateTime.Now, drEmployees["EmployeeCode"].ToString(), t1.Item1, t1.Item2, t1.Item3, dr1[0]["LogDate"].ToString(), drEmployees["ContactNo"].ToString());
            }
          }
        }
      }
      // The last run is saved after all employees are processed and before the log insert, whether
      // or not any SMS was sent.
      SaveLastRunSettings("SendSMSForFirstInLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

      if (dt2.Rows.Count > 0)
      {
        new SettingsDAL().BulkInsertMessageLogs(dt2, htCheckIsSuccessfulBulkInsertMessageLogs1, strCurrentAccountPath, "");
      }
    }



  }
}

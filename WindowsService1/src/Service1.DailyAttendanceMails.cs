/*
 * Recalculates attendance for a window that starts one day before the last mailer run. It then
 * emails each employee an HTML attendance row for each day. When a setting is on, it also emails
 * each reporting manager a CSV of their reportees for that day. The column layout comes from a
 * settings table: each field gives a header cell and a $$Column$$ placeholder that is later filled
 * from attendance rows. Designation, employment type and grade names are merged into the rows
 * before the day loop. The method relies on the partial class's shared log, WriteErrorlog,
 * strCurrentAccountPath, SaveLastRunSettings and ConvertMinuteToProperFormat, and saves the
 * last-run date at the end, which sets where the next run starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.IO;
using MySql.Data.MySqlClient;
using ralroNor.Data_Access_Layler;
using ralroNor;
using ralroNor.ClassObj;
using zkemkeeper;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;
using Renci.SshNet;
using log4net;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        #region SendMailToAllEmployees
        /// <summary>
        /// Results are recalculated attendance, sent mails, CSV files in OutPutFile and a new
        /// SendMailAllLastRun value; the saved date only advances if the call reaches its end.
        /// </summary>
        private void SendMailToAllEmployees()
        {
            log.Info("{" + DateTime.Now.ToString() + "}SendMailToAllEmployees Started");

            ralroNor.Data_Access_Layler.EmployeeDAL dalEmployee = new ralroNor.Data_Access_Layler.EmployeeDAL();
            SettingsDAL dalSettings = new SettingsDAL();
            // Both mailer flags and the last-run text are read once here, so changes to those
            // settings take effect on the next call.
            DataCollectorService objDCService = dalSettings.GetDataCollectorServiceDetails("");

            bool isIncludeLastRunAutoMailer = Convert.ToBoolean(objDCService.IsIncludeLastRunAutoMailer);
            bool isIncludeCurrentDayInMailer = Convert.ToBoolean(objDCService.IsIncludeCurrentDayInMailer);

            string sEmpids = "";
            string sEmpCode = "";
            string sDepartmentids = "";

            // A "Last Run at " prefix is stripped before parsing with the current culture; text
            // without the prefix parses unchanged, and text that cannot be parsed throws before
            // any work is done.
            DateTime fromdate = Convert.ToDateTime(objDCService.SendMailAllLastRun.Replace("Last Run at ", ""));
            DateTime tomdate = DateTime.Now.Date;

            // A parsed year of 1900 or 3000 makes the run fall back to five days before now, time
            // of day included.
            if (fromdate.Year == 1900 || fromdate.Year == 3000)
            {
                fromdate = DateTime.Now.AddDays(-5);
            }

            // Recalculation starts one day before the mail start, e.g. last run on the 10th gives
            // calcFromDate the 9th and calcToDate today.
            DateTime calcFromDate = Convert.ToDateTime(fromdate);
            calcFromDate = calcFromDate.AddDays(-1);
            DateTime calcToDate = DateTime.Now.Date;

            log.Info("{" + DateTime.Now.ToString() + "} Sending mail for AllEmployees FromDate - " + calcFromDate.ToString("yyyy-MM-dd") + " and ToDate - " + calcToDate.ToString("yyyy-MM-dd"));

            // Fills the three strings by reference with comma-separated employee ids, department
            // ids and employee codes; they bound the recalculation below.
            dalEmployee.GetEmployeeIdsDepartmentIds("", ref sEmpids, ref sDepartmentids, ref sEmpCode, "");

            ralroNor.Data_Access_Layler.AttMonthDAL dalAttmonth = new ralroNor.Data_Access_Layler.AttMonthDAL();
            // The lock test uses the range as computed above, before the 1900 substitution below;
            // a locked range skips recalculation only, and mails are still built from the stored
            // attendance.
            bool locked = dalAttmonth.IsAttendanceLocked(calcFromDate.ToString("yyyy-MM-dd"), calcToDate.ToString("yyyy-MM-dd"));
            if (locked)
            {
                log.Info("{" + DateTime.Now.ToString() + "}Message - Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
            }
            else
            {
                //--Code for handle min date
                if (calcFromDate.Year.Equals(1900))
                {
                    // A start year of 1900 is replaced by one month before now, time of day
                    // included.
                    calcFromDate = DateTime.Now.AddMonths(-1);
                }
                log.Info("{" + DateTime.Now.ToString() + "} Start Calculating Attendance");

                // The calculator gets the full window, from one second past midnight on the first
                // day to 23:59:59 on the last, plus all selected departments, employees and codes.
                ralroNor.Data_Access_Layler.CalculateAttendance dalCalculateAttendance = new ralroNor.Data_Access_Layler.CalculateAttendance(calcFromDate.ToString("yyyy-MM-dd") + " 00:00:01", calcToDate.ToString("yyyy-MM-dd") + " 23:59:59", sDepartmentids, sEmpids, sEmpCode);

                // A list ending in a comma splits into an empty last entry; empty entries are
                // skipped so no calculation runs for a blank id, and each employee is recalculated
                // over the same dates.
                string[] arrSEmpid = sEmpids.Split(',');

                foreach (string s in arrSEmpid)
                {
                    if (s != "")
                    {
                        dalCalculateAttendance.CalculateEmployeeAttendance(calcFromDate.ToString("yyyy-MM-dd"), calcToDate.ToString("yyyy-MM-dd"), s, false);
                    }
                }
                log.Info("{" + DateTime.Now.ToString() + "} End Calculating Attendance");
            }

            DataTable dtMailEmpList = new DataTable();
            ralroNor.Data_Access_Layler.SettingsDAL dalMailSettings = new SettingsDAL();
            // Mail server settings and the memo subject, text and signature are loaded once and
            // reused for every mail on every day of the loop.
            SMTPMailSetting objMailSettings = dalMailSettings.GetMailSettingsDetails("");
            ralroNor.ClassObj.MasterDetail objMasterDetail = dalMailSettings.GetMasterSettingsDetails("");

            log.Info("{" + DateTime.Now.ToString() + "}SendMailToAllEmployees Details Fetched.");

            // The mail window differs from the recalculation window. With the last run on day D
            // and today T, attendance is recalculated for D-1 to T, but with both flags off mail
            // covers D+1 to T-1. If that leaves fromdate after tomdate, no mail goes out, and the
            // last mailed day is saved again.
            if (!isIncludeLastRunAutoMailer)
            {
                fromdate = Convert.ToDateTime(fromdate);
                fromdate = fromdate.AddDays(1);
            }
            if (!isIncludeCurrentDayInMailer)
            {
                tomdate = Convert.ToDateTime(tomdate);
                tomdate = tomdate.AddDays(-1);

            }

            DataGridDAL dalDataGrid = new DataGridDAL();
            // Date literals sit between # signs, and the range runs from midnight of fromdate to
            // 23:59:59 of tomdate, so it covers whole days of the mail window.
            string sFilterClause = "AttendanceDate between #" + fromdate.ToString("yyyy-MM-dd") + " 00:00# and #" + tomdate.ToString("yyyy-MM-dd") + " 23:59:59#";

            log.Info("{" + DateTime.Now.ToString() + "}" + sFilterClause);
            // One query loads the attendance rows for the whole mail window; the day loop then
            // picks each date's rows from this table.
            dtMailEmpList = dalDataGrid.getDataGridRecords("AttendanceLogs", sFilterClause, fromdate.ToString("yyyy-MM-dd"), tomdate.ToString("yyyy-MM-dd"), "");

            DataTable dtSendInMail = dalMailSettings.GetAttendanceSendInMailDetails_DataTable();

            string sHeader = "<tr style='background-color:gray'>";
            string sTd = "<tr>";
            string sFields = "";
            string sDataColumnNames = "";

            // Each Field value is split on '$': part 1 is the column name, part 2 the display
            // name, so at least two '$' signs are needed or indexing throws. Example:
            // 'a$StatusCode$Status' adds header 'Status', cell '$$StatusCode$$', CSV header
            // 'Status,' and CSV template '$$StatusCode$$,'.
            foreach (DataRow dr in dtSendInMail.Rows)
            {
                string sField = dr["Field"].ToString();
                string dataColum_Name = sField.Split('$')[1].ToString();
                string dataColumn_DisplayName = sField.Split('$')[2].ToString();
                sFields = sFields + dataColumn_DisplayName + ",";
                sDataColumnNames = sDataColumnNames + "$$" + dataColum_Name + "$$,";

                sHeader = sHeader + "<th style='border: 1px solid black;'>" + dataColumn_DisplayName + "</th>";
                sTd = sTd + "<td style='border: 1px solid black;'>$$" + dataColum_Name + "$$</td>";
            }
            // sHeader and sTd now hold one header row and one template row for the HTML mail,
            // while sFields and sDataColumnNames hold the same layout for the manager CSV, each
            // with a trailing comma.
            sHeader = sHeader + "</tr>";
            sTd = sTd + "</tr>";

            ralroNor.Data_Access_Layler.DesignationDAL dalDesig = new ralroNor.Data_Access_Layler.DesignationDAL();
            DataTable dtDesign = dalDesig.GetDesignations();

            ralroNor.Data_Access_Layler.EmploymentTypeDAL dalEmpType = new ralroNor.Data_Access_Layler.EmploymentTypeDAL();
            DataTable dtEmpType = dalEmpType.GetEmploymentType();

            ralroNor.Data_Access_Layler.GradeDAL dalGrade = new ralroNor.Data_Access_Layler.GradeDAL();
            DataTable dtGrade = dalGrade.GetGrade();

            // These columns receive names for the id columns Designation, EmployementType and
            // Grade; rows with no matching id keep DBNull, which later prints as an empty string.
            dtMailEmpList.Columns.Add("DesignationsName", typeof(System.String));
            dtMailEmpList.Columns.Add("EmploymentTypeName", typeof(System.String));
            dtMailEmpList.Columns.Add("GradeName", typeof(System.String));

            foreach (DataRow dr in dtDesign.Rows)
            {
                string DesignationId = dr["DesignationId"].ToString();
                string DesignationsName = dr["DesignationsName"].ToString();

                // Ids are compared as strings, and every attendance row with that id gets the
                // name; each lookup row scans the whole attendance table.
                dtMailEmpList.Rows.Cast<DataRow>().Where(r => r["Designation"].ToString() == DesignationId).ToList().ForEach(r => r.SetField("DesignationsName", DesignationsName));
            }
            foreach (DataRow dr in dtEmpType.Rows)
            {
                string EmploymentTypeId = dr["EmploymentTypeId"].ToString();
                string EmploymentTypeName = dr["EmploymentTypeName"].ToString();

                dtMailEmpList.Rows.Cast<DataRow>().Where(r => r["EmployementType"].ToString() == EmploymentTypeId).ToList().ForEach(r => r.SetField("EmploymentTypeName", EmploymentTypeName));
            }
            foreach (DataRow dr in dtGrade.Rows)
            {
                string GradeId = dr["GradeId"].ToString();
                string GradeName = dr["GradeName"].ToString();

                dtMailEmpList.Rows.Cast<DataRow>().Where(r => r["Grade"].ToString() == GradeId).ToList().ForEach(r => r.SetField("GradeName", GradeName));
            }

            //--Send Mail To Employee
            while (fromdate <= tomdate)
            {
                // Selects the rows stored for midnight of the current day; all later work for the
                // day uses only these rows.
                DataRow[] dr = dtMailEmpList.Select("AttendanceDate='" + fromdate.ToString("yyyy-MM-dd ") + " 00:00'");
                log.Info("{" + DateTime.Now.ToString() + "}total All  Employees Mail count for Date " + fromdate.ToString("dd-MMM-yyyy") + ":" + dr.Length);

                DataTable dtMailEmpListForDate = new DataTable();
                // CopyToDataTable throws on an empty array, so with no rows the empty table is
                // kept and both mail sections do nothing for that day.
                if (dr.Length > 0)
                {
                    dtMailEmpListForDate = dr.CopyToDataTable();
                }
                log.Info("{" + DateTime.Now.ToString() + "}total All  Employees Mail count for Date " + fromdate.ToString("dd-MMM-yyyy") + ":" + dtMailEmpListForDate.Rows.Count);

                // The same header and template serve every employee of the day; each employee
                // works on a fresh copy, so one employee's values never reach another's mail.
                string sMessageTable = "<table cellpadding='2' cellspacing='2'>" + sHeader + sTd + "</table>";

                #region Send Mail To Employee
                foreach (DataRow drRow in dtMailEmpListForDate.Rows)
                {
                    try
                    {
                        string sMessageTableRow = sMessageTable;

                        string sEmployeeId = drRow["EmployeeId"].ToString();
                        string sEmployeeCode = Convert.ToString(drRow["EmployeeCode"]);
                        string sEmployeeName = Convert.ToString(drRow["EmployeeName"]);

                        log.Info("{" + DateTime.Now.ToString() + "}SendMailToAllEmployee for EmployeeCode-" + sEmployeeCode + " FromDate " + fromdate.ToString() + " to ToDate " + tomdate.ToString());

                        // An employee with no mail address is skipped without a log line.
                        string sToMailId = dalEmployee.GetEmployeeeMailByEmployeeId(sEmployeeId, "");

                        #region Check Employee MailId
                        if (string.IsNullOrWhiteSpace(sToMailId))
                        {
                            continue;
                        }
                        #endregion

                        #region Replace String

                        string sMail = "";
                        // Every column of the day's table is tried against the template, but only
                        // placeholders present in it change; a placeholder with no matching column
                        // stays as literal $$Name$$ text in the mail.
                        foreach (DataColumn dc in dtMailEmpListForDate.Columns)
                        {
                            string sValue = drRow[dc.ColumnName].ToString();
                            if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                            {
                                // Duration columns are passed through ConvertMinuteToProperFormat;
                                // a value that is not a number throws, the catch below logs it,
                                // and that employee gets no mail.
                                sValue = ConvertMinuteToProperFormat(Convert.ToDouble(sValue));
                            }
                            else if (dc.ColumnName == "AttendanceDate")
                            {
                                DateTime dt = Convert.ToDateTime(sValue);
                                sValue = dt.ToString("dd-MMM-yyyy");
                            }
                            else if (dc.ColumnName == "StatusCode")
                            {
                                // Fraction glyphs in status codes become plain text, e.g. '½P'
                                // becomes '1/2P'.
                                sValue = sValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                            }
                            else if (dc.ColumnName == "Designation")
                            {
                                // Id columns show the names merged in before the loop, not the raw
                                // ids.
                                sValue = drRow["DesignationsName"].ToString();
                            }
                            else if (dc.ColumnName == "EmployementType")
                            {
                                sValue = drRow["EmploymentTypeName"].ToString();
                            }
                            else if (dc.ColumnName == "Grade")
                            {
                                sValue = drRow["GradeName"].ToString();
                            }
                            sMessageTableRow = sMessageTableRow.Replace("$$" + dc.ColumnName + "$$", sValue);
                        }
                        #endregion


                        // Body is memo text, the filled table and the signature with newlines
                        // turned into <br> tags; the subject fills employee code, name and the
                        // current loop date, not the end of the window.
                        sMail = objMasterDetail.MemoAllEmpText + Environment.NewLine + sMessageTableRow;
                        string sSubject = objMasterDetail.MemoAllEmpSubject.Replace("$$EmployeeCode$$", sEmployeeCode).Replace("$$EmployeeName$$", sEmployeeName).Replace("$$AttendanceDate$$", fromdate.ToString("dd-MMM-yyyy"));
                        string sSignature = objMasterDetail.MemoAllEmpSignature.Replace("\n", "<br>");
                        sMail = sMail + Environment.NewLine + sSignature;

                        string sResult = CommonFunction.SendmailString_Async(objMailSettings.SenderEmail, objMailSettings.HostName, Convert.ToInt32(objMailSettings.SMTPPort), Convert.ToBoolean(objMailSettings.EnableSSL), objMailSettings.SenderEmailUserName, objMailSettings.SenderEmailPassword, sToMailId, sSubject, sMail, true, false);

                        // The send result string is logged; a thrown error goes to WriteErrorlog
                        // and the loop moves on to the next employee.
                        log.Info("{" + DateTime.Now.ToString() + "}Send Mail To Email toMailId-" + sToMailId + "---->" + sResult);
                    }
                    catch (Exception ex)
                    {
                        WriteErrorlog(ex);
                    }
                }
                #endregion

                #region Send Mail To Manager
                // This setting is read again from storage for each day of the window.
                bool IsRepoteeAttendanceSendInManager = Convert.ToBoolean(dalSettings.GetSettingsScalerBool("DataCollectorService", "SendMailReportToAbsent", ""));
                if (IsRepoteeAttendanceSendInManager && dtMailEmpListForDate.Rows.Count > 0)
                {
                    string sEmployeeids = "";
                    log.Info("{" + DateTime.Now.ToString() + "}Send mail To Reporting Manager for absenteeism for Date " + fromdate.ToString("dd-MMM-yyyy") + "Started for account -" + strCurrentAccountPath);
                    foreach (DataRow drEmpId in dtMailEmpListForDate.Rows)
                    {
                        // Builds a comma list of the day's employee ids; the trailing comma is
                        // removed below, e.g. '12,15,' becomes '12,15'.
                        sEmployeeids = sEmployeeids + drEmpId["EmployeeId"].ToString().Trim() + ",";
                    }

                    if (string.IsNullOrWhiteSpace(sEmployeeids))
                    {
                        continue;
                    }
                    if (sEmployeeids.EndsWith(","))
                    {
                        sEmployeeids = sEmployeeids.Remove(sEmployeeids.LastIndexOf(","));
                    }
                    // One row per distinct reporting manager of those employees; each manager gets
                    // one CSV for the day.
                    DataTable dtReportingEmpId = dalEmployee.GetDistinctReportToIdsEmailDataTable(sEmployeeids, "");
                    log.Info("{" + DateTime.Now.ToString() + "}Total Reporting Manager - " + dtReportingEmpId.Rows.Count);
                    #region Send Mail To Manager
                    foreach (DataRow drReportingEmpId in dtReportingEmpId.Rows)
                    {
                        string sReportingManagerId = drReportingEmpId["ReportingManagerId"].ToString();
                        //Get Distinct Employeeids By ReportingManagerId
                        string sReportingEmpids = dalEmployee.GetDistinctEmployeeidsByReportingManagerId(sReportingManagerId, "");
                        // The reportee list is used inside an IN (...) filter; it may name
                        // employees with no row that day, but only rows in the day's table are
                        // written.
                        log.Info("{" + DateTime.Now.ToString() + "}ReportingManagerId - " + sReportingManagerId + " and TotalReporteeEmployee-" + sReportingEmpids.Split(',').Length);
                        StringBuilder sb = new StringBuilder();
                        // The CSV starts with the display-name line; each reportee row then fills
                        // the sDataColumnNames template, e.g. '$$EmployeeCode$$,$$StatusCode$$,'
                        // becoming 'E01,1/2P,'.
                        sb.AppendLine(sFields);

                        foreach (DataRow drRow in dtMailEmpListForDate.Select("EmployeeId in (" + sReportingEmpids + ")"))
                        {
                            string sMessageTableRow = sDataColumnNames;
                            #region Replace String
                            // Formatting matches the employee mail loop, so CSV values read the
                            // same as the cells in employee mails.
                            foreach (DataColumn dc in dtMailEmpListForDate.Columns)
                            {
                                string sValue = drRow[dc.ColumnName].ToString();
                                if (dc.ColumnName == "TotalDuration" || dc.ColumnName == "Duration")
                                {
                                    sValue = ConvertMinuteToProperFormat(Convert.ToDouble(sValue));
                                }
                                else if (dc.ColumnName == "AttendanceDate")
                                {
                                    DateTime dt = Convert.ToDateTime(sValue);
                                    sValue = dt.ToString("dd-MMM-yyyy");
                                }
                                else if (dc.ColumnName == "StatusCode")
                                {
                                    sValue = sValue.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                }
                                else if (dc.ColumnName == "Designation")
                                {
                                    sValue = drRow["DesignationsName"].ToString();
                                }
                                else if (dc.ColumnName == "EmployementType")
                                {
                                    sValue = drRow["EmploymentTypeName"].ToString();
                                }
                                else if (dc.ColumnName == "Grade")
                                {
                                    sValue = drRow["GradeName"].ToString();
                                }
                                sMessageTableRow = sMessageTableRow.Replace("$$" + dc.ColumnName + "$$", sValue);
                            }
                            #endregion
                            sb.AppendLine(sMessageTableRow);
                        }


                        try
                        {
                            string filepath = System.AppDomain.CurrentDomain.BaseDirectory + "OutPutFile";
                            // The file name is unique per manager, attendance date and second. If
                            // the file already exists it is not rewritten, and the existing file is
                            // attached. File.WriteAllText does not create the OutPutFile folder; if
                            // the folder is missing, the error is logged and that manager gets no
                            // mail.
                            string sFilePath = filepath + "\\" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + sReportingManagerId + "_" + fromdate.ToString("yyyyMMdd") + ".csv";

                            // The manager mail body is only the signature; the data travels in the
                            // attached CSV.
                            string sSignature = objMasterDetail.MemoAllEmpSignature.Replace("\n", "<br>");

                            log.Info("{" + DateTime.Now.ToString() + "} Start Writing Data to File");
                            // The CSV is written even when the manager has no mail address, so a
                            // file is left for every manager handled.
                            if (!File.Exists(sFilePath))
                            {
                                File.WriteAllText(sFilePath, sb.ToString());
                            }
                            log.Info("{" + DateTime.Now.ToString() + "} End Writing Data to File");

                            string sToMail = dalEmployee.GetEmployeeEmailByEmployeeId(sReportingManagerId, "");
                            string sTitle = "Employee Attendance Summary-" + fromdate.ToString("dd-MMM-yyyy");
                            log.Info("{" + DateTime.Now.ToString() + "}SendMail to Manager eMailId-" + sToMail);
                            if (!string.IsNullOrWhiteSpace(sToMail))
                            {
                                // Uses the display name from mail settings; an error here or in
                                // writing the file is logged, and the next manager is handled.
                                CommonFunction.SendmailWithAttachment(objMailSettings.SenderEmail, objMailSettings.HostName, Convert.ToInt32(objMailSettings.SMTPPort), Convert.ToBoolean(objMailSettings.EnableSSL), objMailSettings.SenderEmailUserName, objMailSettings.SenderEmailPassword, sToMail, sTitle, sSignature, null, sFilePath, objMailSettings.DisplayName, false, false, "", "");
                            }
                        }
                        catch (Exception ex)
                        {
                            WriteErrorlog(ex);
                        }
                    }
                    #endregion
                }
                #endregion
                // This is the only place fromdate changes inside the loop.
                fromdate = fromdate.AddDays(1);
            }
            // With isIncludeLastRunAutoMailer on, today's date is saved, and because that flag
            // keeps the start day, the next run mails it again. With it off, tomdate is saved and
            // the next run starts the day after. Example, both flags off: a run on the 15th mails
            // up to the 14th and saves the 14th, and a run on the 16th mails the 15th.
            SaveLastRunSettings("SendMailAllLastRun", (isIncludeLastRunAutoMailer ? DateTime.Now : tomdate).ToString("yyyy-MM-dd"));

            log.Info("{" + DateTime.Now.ToString() + "}SendMailToAllEmployee End");
        }
        #endregion
    }
}

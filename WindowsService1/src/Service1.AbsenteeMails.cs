/*
 * Sends per-day absentee memos by mail and, when enabled, per-manager CSV summaries for the window
 * between the stored last run and today. Settings objects supply the last-run text, the window
 * flags, the SMTP details and the memo texts. The customize-report settings define one column
 * list. That list becomes both an HTML table template and a CSV line template, each holding
 * $$column$$ placeholders. Absent rows for the whole window are fetched once, given designation,
 * employment type and grade names in memory, then split by day. The date saved at the end becomes
 * the start point of the next run's window.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Newtonsoft.Json;
using Renci.SshNet;
using System.ServiceProcess;
using System.Timers;
using ralroNor.Data_Access_Layler;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        #region Ready to push Live

        /// <summary>
        /// Recalculates attendance for the window (unless that month is locked), mails each
        /// absentee a memo for every day in the mailing window, optionally sends each reporting
        /// manager a CSV of absent reportees per day, and then stores the last mailed day (today
        /// when the last run is included again) as the last run.
        /// </summary>
        private void SendMailToAbsentees()
        {
            log.Info("{" + DateTime.Now.ToString() + "}" + "SendMailToAbsentees Started");
            EmployeeDAL objEmployee = new EmployeeDAL();
            ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL1 = new ralroNor.Data_Access_Layler.SettingsDAL();
            // The collector-service settings supply the last-run text and the two window flags
            // that are read after recalculation.
            ralroNor.ClassObj.DataCollectorService objDataCollectorService = objSettingsDAL1.GetDataCollectorServiceDetails("");

            log.Info("{" + DateTime.Now.ToString() + "}" + "Fetch DataCollectorService Details");
            // This flag only controls the per-manager CSV section inside the day loop. Absentee
            // memos to employees go out either way.
            bool IseTimeTrack = Convert.ToBoolean(objSettingsDAL1.GetSettingsScalerBool("DataCollectorService", "SendMailReportToAbsent", ""));
            string selecteddpts = "";
            string selecteddesgs = "";
            string selectedlocs = "";
            AttendanceLogDAL objAttendanceLogDAL = new ralroNor.Data_Access_Layler.AttendanceLogDAL();
            // The stored value may carry a "Last Run at " prefix, which is stripped before
            // parsing; SaveLastRunSettings at the end writes a bare yyyy-MM-dd date. Text that
            // still doesn't parse makes Convert.ToDateTime throw a FormatException.
            DateTime fromDate = Convert.ToDateTime(objDataCollectorService.SendMailAbsentLastRun.Replace("Last Run at ", ""));
            DateTime toDate = DateTime.Now.Date;
            // A stored year of 1900 or 3000 is treated as unset, and the start falls back to five
            // days before now, keeping the current time of day.
            if (fromDate.Year == 1900 || fromDate.Year == 3000)
            {
                fromDate = DateTime.Now.AddDays(-5);
            }
            fromDate = Convert.ToDateTime(fromDate);
            // Recalculation starts one day before the last-run date and ends today, so it spans
            // more than the mailing window set later. Example: last run on day D and today T give
            // a recalculation range of D-1 through T.
            DateTime dateFrom = fromDate.AddDays(-1);
            DateTime dateTo = DateTime.Now.Date;
            ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL=new ralroNor.Data_Access_Layler.SettingsDAL();

            bool IsIncludeCurrentDayInMailer = false;
            
            log.Info("{" + DateTime.Now.ToString() + "}" + " Sending mail for Absentees FromDate - " + dateFrom.ToString("yyyy-MM-dd") + " and ToDate - " + dateTo.ToString("yyyy-MM-dd"));
            

            // Fills the three comma-separated id lists by reference. Only selecteddpts is iterated
            // below, each entry being passed as an employee id; the others go to the
            // CalculateAttendance constructor.
            objEmployee.GetEmployeeIdsDepartmentIds("", ref selecteddpts, ref selecteddesgs, ref selectedlocs, "");
            // The lock check uses the recalculation window. When it is locked, recalculation is
            // skipped but mailing still runs on the attendance already stored.
            if (new AttMonthDAL().IsAttendanceLocked(dateFrom.ToString("yyyy-MM-dd"), dateTo.ToString("yyyy-MM-dd")))
            {
                log.Info("{" + DateTime.Now.ToString() + "}" + "Message - Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
            }
            else
            {
                // If the window start lands in year 1900, recalculation starts one month before
                // now instead.
                if (dateFrom.Year.Equals(1900))
                {
                    dateFrom = DateTime.Now.AddMonths(-1);
                }
                log.Info("{" + DateTime.Now.ToString() + "}" + " Start Calculating Attendance");
                // The 00:00:01 and 23:59:59 bounds make the constructor's range cover whole days;
                // the per-employee calls below pass dates only.
                ralroNor.Data_Access_Layler.CalculateAttendance objCalAttendance = new ralroNor.Data_Access_Layler.CalculateAttendance(dateFrom.ToString("yyyy-MM-dd") + " 00:00:01", dateTo.ToString("yyyy-MM-dd") + " 23:59:59", selecteddesgs, selecteddpts, selectedlocs);
                foreach (string empid in selecteddpts.Split(','))
                {
                    // Empty entries, such as the one after a trailing comma, are skipped.
                    if (empid != "")
                    {
                        objCalAttendance.CalculateEmployeeAttendance(dateFrom.ToString("yyyy-MM-dd"), dateTo.ToString("yyyy-MM-dd"), empid, false);
                    }
                }
                log.Info("{" + DateTime.Now.ToString() + "}" + " End Calculating Attendance");
            }
            DataTable dt = new DataTable();
            objSettingsDAL = new ralroNor.Data_Access_Layler.SettingsDAL();
            ralroNor.ClassObj.SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails("");
            ralroNor.ClassObj.MasterDetail objMasterDetail = objSettingsDAL.GetMasterSettingsDetails("");

            log.Info("{" + DateTime.Now.ToString() + "}" + "SendMailToAbsentees Details Fetched.");

            // Checking Include Current Date
            bool IsIncludeLastRun = Convert.ToBoolean(objDataCollectorService.IsIncludeLastRunAutoMailer);
            IsIncludeCurrentDayInMailer = Convert.ToBoolean(objDataCollectorService.IsIncludeCurrentDayInMailer);
            // The mailing window is set separately from the recalculation window. With last run on
            // day D and both flags off, mails cover D+1 through yesterday. If D was yesterday, the
            // loop body never runs and only the last mailed day is saved again.
            if (!IsIncludeLastRun)
            {
                fromDate = Convert.ToDateTime(fromDate).AddDays(1);
            }
            if (!IsIncludeCurrentDayInMailer)
            {
                toDate = toDate.AddDays(-1);
            }

            log.Info("{" + DateTime.Now.ToString() + "}" + "SendMailToAbsentees Details Fetched. FromeDate-" + fromDate.ToString() + " and ToDate-" + toDate.ToString() + " and LastRun-" + objDataCollectorService.SendMailAbsentLastRun.Replace("Last Run at ", ""));

            DataGridDAL objDataGrid = new DataGridDAL();
            // The filter uses # date literals and keeps only rows flagged Absent=1 across the
            // whole mailing window; the loop does the per-day split.
            string filter = "AttendanceDate between #" + fromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + toDate.ToString("yyyy-MM-dd") + " 23:59:59# and Absent=1 ";
            DataTable dtAttendanceLog = objDataGrid.getDataGridRecords("AttendanceLogs", filter, fromDate.ToString("yyyy-MM-dd"), toDate.ToString("yyyy-MM-dd"), "");
            DataTable customizeDT = objSettingsDAL.GetAttendanceCustomizeReportSettingsDetails_DataTable("");
            string header = "<tr style='background-color:gray'>";
            string content = "<tr>";
            string headerColumnNos = "";
            string contentColumnName = "";
            // Each customize row's Field is split on '$': part 1 names an attendance column and
            // part 2 is its display header, and fewer than three parts throws
            // IndexOutOfRangeException. Example: 'x$EmployeeCode$Code' and 'x$Location$Site' give
            // headerColumnNos 'Code,Site,', contentColumnName '$$EmployeeCode$$,$$Location$$,' and
            // an HTML row with those two placeholder cells.
            foreach (var dr in customizeDT.Rows)
            {
                string field = ((DataRow)dr)["Field"].ToString();
                string contentname = field.Split('$')[1].ToString();
                string headername = field.Split('$')[2].ToString();
                headerColumnNos = headerColumnNos + headername + ",";
                contentColumnName = contentColumnName + "$$" + contentname + "$$" + ",";
                header = header + "<th style='border: 1px solid black;'>" + headername + "</th>";
                content = content + "<td style='border: 1px solid black;'>$$" + contentname + "$$</td>";
            }
            header += "</tr>";
            content += "</tr>";


            DesignationDAL designationDAL = new DesignationDAL();
            DataTable dtDesgination= designationDAL.GetDesignations();

            EmploymentTypeDAL employmentTypeDAL = new EmploymentTypeDAL();
            DataTable dtEmploymentType = employmentTypeDAL.GetEmploymentType();

            GradeDAL gradeDAL = new GradeDAL();
            DataTable dtGrade = gradeDAL.GetGrade();

            // The three name columns let the id columns Designation, EmployementType and Grade
            // show as names. Rows with no matching id keep DBNull, which renders as an empty
            // string.
            dtAttendanceLog.Columns.Add("DesignationsName", typeof(string));
            dtAttendanceLog.Columns.Add("EmploymentTypeName", typeof(string));
            dtAttendanceLog.Columns.Add("GradeName", typeof(string));
            foreach (DataRow item in dtDesgination.Rows)
            {
                var DesignationId = item["DesignationId"].ToString();
                var DesignationsName = item["DesignationsName"].ToString();
                // Ids are compared as strings, so each lookup row labels every log row whose id
                // text matches exactly; the whole log is scanned once per lookup row.
                dtAttendanceLog.Rows.Cast<DataRow>().Where(r => r["Designation"].ToString() == DesignationId).ToList().ForEach(r =>
                {
                    r.SetField("DesignationsName", DesignationsName);
                }
                );
            }
            foreach (DataRow item in dtEmploymentType.Rows)
            {
                var EmploymentTypeId = item["EmploymentTypeId"].ToString();
                var EmploymentTypeName = item["EmploymentTypeName"].ToString();
                dtAttendanceLog.Rows.Cast<DataRow>().Where(r => r["EmployementType"].ToString() == EmploymentTypeId).ToList().ForEach(r =>
                {
                    r.SetField("EmploymentTypeName", EmploymentTypeName);
                }
                );
            }
            foreach (DataRow item in dtGrade.Rows)
            {
                var GradeId = item["GradeId"].ToString();
                var GradeName = item["GradeName"].ToString();
                dtAttendanceLog.Rows.Cast<DataRow>().Where(r => r["Grade"].ToString() == GradeId).ToList().ForEach(r =>
                {
                    r.SetField("GradeName", GradeName);
                }
                );
            }
            // Makes one pass per calendar day of the mailing window; fromDate advances a day at
            // the bottom of each pass.
            while (fromDate <= toDate)
            {
                string sortExpression = "Location asc"; 

                // Filter the rows based on the AttendanceDate
                var filteredRows = dtAttendanceLog.Select($"AttendanceDate='{fromDate.ToString("yyyy-MM-dd ") + " 00:00"}'" ,sortExpression);

                // Create a new DataTable from the filtered rows
                DataTable filteredDataTable = new DataTable();
                // CopyToDataTable throws on an empty sequence. An empty day therefore keeps the
                // new column-less table, and both sending sections do nothing.
                if (filteredRows.Length > 0)
                {
                    filteredDataTable = filteredRows.CopyToDataTable();
                }

                log.Info("{" + DateTime.Now.ToString() + "}" + "total All  Employees Mail count for Date " + fromDate.ToString("dd-MMM-yyyy") + ":" + filteredDataTable.Rows.Count);

                string attachmentData = "<table cellpadding='2' cellspacing='2'>" + header + content + "</table>";

                foreach (DataRow dataRow in filteredDataTable.Rows)
                {
                    // Each employee starts from a fresh copy of the unfilled HTML table, since
                    // Replace returns new strings.
                    var dataResult = attachmentData;
                    var EmployeeId = dataRow["EmployeeId"].ToString();
                    var EmployeeCode = Convert.ToString(dataRow["EmployeeCode"]);
                    var EmployeeName = Convert.ToString(dataRow["EmployeeName"]);
                    log.Info("{" + DateTime.Now.ToString() + "}" + "SendMailToAbsentees for EmployeeCode-" + EmployeeCode + " FromDate " + fromDate.ToString() + " to ToDate " + toDate.ToString());
                    // An employee without an email address gets no memo but still appears in the
                    // manager's CSV.
                    string toMailId = objEmployee.GetEmployeeeMailByEmployeeId(EmployeeId, "");
                    if (!string.IsNullOrWhiteSpace(toMailId))
                    {
                        string result = "";
                        // Every column of the row is tried as a $$name$$ placeholder. Columns
                        // missing from the template change nothing, and template placeholders with
                        // no matching column stay in the text.
                        foreach (DataColumn dataColumn in filteredDataTable.Columns)
                        {
                            var Field = dataRow[dataColumn.ColumnName].ToString();
                            if (dataColumn.ColumnName == "TotalDuration" || dataColumn.ColumnName == "Duration")
                            {
                                Field = ConvertMinuteToProperFormat(Convert.ToDouble(Field));
                            }
                            else if (dataColumn.ColumnName == "AttendanceDate")
                            {
                                Field = Convert.ToDateTime(Field).ToString("dd-MMM-yyyy");
                            }
                            else if (dataColumn.ColumnName == "StatusCode")
                            {
                                // Fraction glyphs in the status code become ASCII text, so '½'
                                // becomes '1/2'.
                                Field = Field.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                            }
                            else if (dataColumn.ColumnName == "Designation")
                            {
                                // The id column's placeholder gets the name looked up earlier, so
                                // the Designation header shows a name rather than an id.
                                Field = dataRow["DesignationsName"].ToString();
                            }
                            else if (dataColumn.ColumnName == "EmployementType")
                            {
                                Field = dataRow["EmploymentTypeName"].ToString();
                            }
                            else if (dataColumn.ColumnName == "Grade")
                            {
                                Field = dataRow["GradeName"].ToString();
                            }
                            dataResult = dataResult.Replace("$$" + dataColumn.ColumnName + "$$", Field);
                        }
                        // The body is the memo text with its three placeholders filled, then the
                        // filled table, then the signature. The memo date comes from the loop day.
                        result = objMasterDetail.MemoAbsentText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$", fromDate.ToString("dd-MMM-yyyy")) + Environment.NewLine + dataResult;
                        string subject = objMasterDetail.MemoAbsentSubject.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$AttendanceDate$$", fromDate.ToString("dd-MMM-yyyy"));
                        // Line feeds in the signature become <br> tags for the HTML body.
                        string memoAllEmpSubject = objMasterDetail.MemoAllEmpSignature.Replace("\n", "<br>");
                        result = result + Environment.NewLine + memoAllEmpSubject;

                        // The returned status string is only logged; nothing in this method checks
                        // it.
                        string mailStatus = ralroNor.CommonFunction.SendmailString_Async(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, Convert.ToInt32(objSMTPMailSetting.SMTPPort), Convert.ToBoolean(objSMTPMailSetting.EnableSSL), objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMailId, subject, result, true, false);
                        log.Info("{" + DateTime.Now.ToString() + "}" + "Send Mail To Email toMailId-" + toMailId + "---->" + mailStatus);

                    }

                }

                #region Report Manager
                // Manager summaries are built only when the SendMailReportToAbsent setting is on
                // and the day has absentees.
                if (IseTimeTrack && filteredDataTable.Rows.Count > 0)
                {
                    string newEmpCode = "";
                    log.Info("{" + DateTime.Now.ToString() + "}" + "Send mail To Reporting Manager for All Details for Date " + fromDate.ToString("dd-MMM-yyyy") + "Started for account -" + strCurrentAccountPath);
                    foreach (DataRow dr in filteredDataTable.Rows)
                    {
                        // Builds a comma list of the day's absentee ids. For example, ids 12 and
                        // 15 give '12,15,', which is trimmed to '12,15' below.
                        newEmpCode += dr["EmployeeId"].ToString().Trim() + ",";
                    }
                    if (string.IsNullOrWhiteSpace(newEmpCode))
                    {
                        continue;
                    }
                    if (newEmpCode.EndsWith(","))
                    {
                        newEmpCode = newEmpCode.Remove(newEmpCode.LastIndexOf(","));
                    }
                    // Returns one row per distinct reporting manager of those absentees, each
                    // carrying ReportingManagerId.
                    DataTable dtReportManagerTo = objEmployee.GetDistinctReportToIdsEmailDataTable(newEmpCode, "");

                    log.Info("{" + DateTime.Now.ToString() + "}" + "Total Reporting Manager - " + dtReportManagerTo.Rows.Count);
                    foreach (DataRow dr in dtReportManagerTo.Rows)
                    {
                        var ReportingManagerId = ((DataRow)dr)["ReportingManagerId"].ToString();
                        // The reportee ids come back as a comma list and are spliced into an IN
                        // clause of a DataTable Select, so they must be valid in that expression.
                        string dtReportManager2 = objEmployee.GetDistinctEmployeeidsByReportingManagerId(ReportingManagerId, "");
                        log.Info("{" + DateTime.Now.ToString() + "}" + "ReportingManagerId - " + ReportingManagerId + " and TotalReporteeEmployee-" + dtReportManager2.Split(',').Length);
                        //Fetching the rows based on Reporting Id
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        sb.AppendLine(headerColumnNos);
                        // Only this day's absentees who report to this manager are written, one
                        // CSV line each after the header line. Reportees who were present are not
                        // in the table at all.
                        foreach (var dataRow in filteredDataTable.Select($"EmployeeId in ({dtReportManager2})", sortExpression))
                        {
                            // Values replace the placeholders as they are, without quoting, and
                            // each line keeps the template's trailing comma.
                            string result = contentColumnName;
                            foreach (DataColumn dataColumn in filteredDataTable.Columns)
                            {
                                var Field = dataRow[dataColumn.ColumnName].ToString();
                                if (dataColumn.ColumnName == "TotalDuration" || dataColumn.ColumnName == "Duration")
                                {
                                    Field = ConvertMinuteToProperFormat(Convert.ToDouble(Field));
                                }
                                else if (dataColumn.ColumnName == "AttendanceDate")
                                {
                                    Field = Convert.ToDateTime(Field).ToString("dd-MMM-yyyy");
                                }
                                else if (dataColumn.ColumnName == "StatusCode")
                                {
                                    Field = Field.Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4");
                                }

                                else if (dataColumn.ColumnName == "Designation")
                                {
                                    Field = dataRow["DesignationsName"].ToString();
                                }
                                else if (dataColumn.ColumnName == "EmployementType")
                                {
                                    Field = dataRow["EmploymentTypeName"].ToString();
                                }
                                else if (dataColumn.ColumnName == "Grade")
                                {
                                    Field = dataRow["GradeName"].ToString();
                                }
                                result = result.Replace("$$" + dataColumn.ColumnName + "$$", Field);
                            }
                            sb.AppendLine(result);
                        }


                        // The file name combines the current second with the manager id and the
                        // attendance date. The OutPutFile folder must already exist, or WriteAllText
                        // throws DirectoryNotFoundException.
                        string AttachmentPath = System.AppDomain.CurrentDomain.BaseDirectory + "OutPutFile" + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + ReportingManagerId + "_" + fromDate.ToString("yyyyMMdd") + ".csv";
                        string memoAllEmpSignature = objMasterDetail.MemoAllEmpSignature.Replace("\n", "<br>");

                        // A file with the same name, written in the same second for the same
                        // manager and day, is kept and attached instead of being overwritten.
                        if (!File.Exists(AttachmentPath))
                        {
                            File.WriteAllText(AttachmentPath, sb.ToString());
                        }
                        // A manager without an email address still has the CSV file written but
                        // gets no mail.
                        string toMailId = objEmployee.GetEmployeeEmailByEmployeeId(ReportingManagerId, "");

                        string subject = "Employee Attendance Summary Absenteeism-" + fromDate.ToString("dd-MMM-yyyy");

                        log.Info("{" + DateTime.Now.ToString() + "}" + "SendMail to Manager eMailId-" + toMailId);


                        if (!string.IsNullOrWhiteSpace(toMailId))
                        {
                            // The mail body is only the signature; the absentee details travel
                            // only in the CSV attachment.
                            ralroNor.CommonFunction.SendmailWithAttachment(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, Convert.ToInt32(objSMTPMailSetting.SMTPPort), Convert.ToBoolean(objSMTPMailSetting.EnableSSL), objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, toMailId, subject, memoAllEmpSignature, null, AttachmentPath, objSMTPMailSetting.DisplayName, false, false, "", "");
                        }

                    }
                #endregion
                }
                fromDate = fromDate.AddDays(1);
            }

            // With IsIncludeLastRun on, today's date is saved; otherwise the window's last day is
            // saved. Example: last run D, both flags off, today T: mails cover D+1 through T-1,
            // T-1 is saved, and the next run's window starts at T.
            SaveLastRunSettings("SendMailAbsentLastRun", (IsIncludeLastRun ? DateTime.Now : toDate).ToString("yyyy-MM-dd"));
            log.Info("{" + DateTime.Now.ToString() + "}" + "SendMailToAbsentees End");
        }

        #endregion
    }
}

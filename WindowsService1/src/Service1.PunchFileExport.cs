/*
 * Exports stored punch logs into text files, one day at a time, in a column layout defined by
 * report settings, and can copy those files to several folders and upload them.
 * SaveDownloadLogsFile reads the data-collector and report settings once, works out a start day
 * from the saved last-run value, then for each day queries the logs, may rewrite in/out directions
 * in the in-memory table, and formats each row through nine configurable slots. In per-day mode
 * the text is written and uploaded inside the loop. In single-file mode one StringBuilder collects
 * every day and is written once after the loop. Last, it clears the shared IsDownloadLogsRunning
 * flag and saves the run time under the name DeviceLogsLastRun, the same name as the setting this
 * method starts from.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Timers;
using ralroNor;
using ralroNor.ClassObj;
using Data_Access_Layler = ralroNor.Data_Access_Layler;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Exports punches day by day, from the stored DeviceLogsLastRun date (moved back
        /// DaysBeforeExportFile days) through today, in the custom column layout. Files are written
        /// only when IsExportLogs and IsThirdPartyFormat are both true. The last-run value at the
        /// end is saved in every case that reaches it, including when nothing was exported.
        /// </summary>
        private void SaveDownloadLogsFile()
        {
            Data_Access_Layler.SettingsDAL objSettingsDAL = new Data_Access_Layler.SettingsDAL();
            // All data-collector settings used below come from this one object, read once per
            // call, so edits saved while the export runs take effect only on the next call. Its
            // ExportDevicelogsPath is changed in place on the next line before it is copied into a
            // local, so every later use of the export path sees the substituted folder.
            DataCollectorService objDataCollectorService = objSettingsDAL.GetDataCollectorServiceDetails("");
            // The {CurrentDay} token becomes the run date as eight digits, year then month then
            // day, not the day being exported. Every day in the loop, including earlier days that
            // are being caught up, is therefore written under the folder named for the day the
            // service ran. A path without the token is left as it is.
            objDataCollectorService.ExportDevicelogsPath = objDataCollectorService.ExportDevicelogsPath.Replace("{CurrentDay}", DateTime.Now.ToString("yyyyMMdd"));
            string fieldseparator = objDataCollectorService.FieldSeparator;
            // This name format comes from the data-collector settings and is read only later, to
            // choose the append-style write branch. The file names, the query window test and the
            // multi-file decision all use the report settings' FileNameFormat instead, so the two
            // formats are independent and each must be set for the step it drives.
            string filenameformat = objDataCollectorService.FileNameFormat;
            int ispreffix = objDataCollectorService.IsPrefix; ispreffix.ToString();
            string preffixtext = objDataCollectorService.PrefixText;
            string fileextension = objDataCollectorService.FileExtension;
            string exportdevicelogspath = objDataCollectorService.ExportDevicelogsPath;
            // Export happens only when this flag and the report's IsThirdPartyFormat are both
            // true. If the stored value is text, Convert.ToBoolean accepts only True or False in
            // any letter case, and any other text throws here, before any export and before the
            // last-run value is saved.
            bool isexportlogs = Convert.ToBoolean(objDataCollectorService.IsExportLogs);
            // This is the raw saved value. The end of this method stores it as date plus time, but
            // only the date survives the step below, so the time at which a previous run finished
            // never narrows the first day's window.
            string devicelogslastrun = objDataCollectorService.DeviceLogsLastRun;
            // This drops the time of day as well as moving the date back, so dtstartDate always
            // starts at midnight. Example: last run three days ago with DaysBeforeExportFile = 1
            // starts four days back, and the loop covers five days including today. A blank value
            // skips this step, so the default start date below is used. A string
            // that is not a date throws FormatException.
            if (!string.IsNullOrWhiteSpace(devicelogslastrun))
            {
                // DaysBeforeExportFile sets how far each run overlaps the previous one. With 0 the
                // loop begins on the last-run day itself, so a second run on the same day exports
                // only that day again. With 2 it also goes over the two days before, so punches
                // stored for those days after an earlier run are picked up.
                devicelogslastrun= Convert.ToDateTime(devicelogslastrun).AddDays(-objDataCollectorService.DaysBeforeExportFile).ToString("yyyy-MM-dd");
            }
            string devicelogsinterval = Convert.ToString(objDataCollectorService.DeviceLogsInterval);
            string devicelogsscheduledtime = objDataCollectorService.DeviceLogsScheduledTime;
            if (string.IsNullOrWhiteSpace(devicelogslastrun))
            {
                // A blank last-run value, as on a first run, falls back to the fixed start in this
                // literal. The loop then walks every day from there up to today, one query per
                // day. Days with no rows cost only that query and produce no file.
                devicelogslastrun = "2016-04-01";
            }
            // IsDownloadFromLastRun only chooses which window branch builds the query text. The
            // cursor sits at midnight on every pass, so that window covers the same hours as the
            // whole-day window, and switching the flag does not change which rows are exported.
            bool DownloadFromLastRunTime = Convert.ToBoolean(objDataCollectorService.IsDownloadFromLastRun);
            // dtstartDate is the loop cursor. On every path through a pass, whether the day has
            // rows, has none or fails, it moves forward by exactly one day, so the loop always
            // ends once the cursor passes the end time.
            DateTime dtstartDate = Convert.ToDateTime(devicelogslastrun);
            // Today is always included, because the start is midnight and this value carries the
            // current time.
            DateTime dtendDate = DateTime.Now;
            // The report settings supply the separator, header texts, the nine slot definitions,
            // file name pieces and the in/out texts. They are read once here and reused for every
            // day and row, so a change saved during a long run is seen only on the next call.
            CustomizeFormatSettingsReport objCustomizeFormatSettingsReport = objSettingsDAL.GetCustomizeFormatSettingsReportDetails();
            // Single-file mode changes three things below: the row builder is not cleared between
            // days, every per-day write and per-day upload is skipped, and the one write happens
            // after the loop. Folder creation for ';' paths still happens inside the loop.
            bool ismakesinglefile = objDataCollectorService.IsMakeSinglefile;
            // When this name is not blank it replaces the dated name in the loop's file path, and
            // in single-file mode it is also the file name written into each ';' folder. Its
            // extension always comes from the report settings.
            string singlefiledevicelogs_filename = objDataCollectorService.SinglefileDeviceLogs_FileName;
            // When true, the day query gets an extra filter on IsFTPUpload, and each row written
            // into the text is passed to UpdateFTPExport with its punch time and device code.
            bool isvalidatesapduplicate = objDataCollectorService.IsValidateSAPDuplicate;
            // The setting is optional. Only its presence with a parseable value changes the device
            // filter at 176.
            bool isexportmeentry = false;
            if (System.Configuration.ConfigurationManager.AppSettings["IsExportMEEntry"] != null)
            {
                isexportmeentry = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsExportMEEntry"]);
            }
            Data_Access_Layler.DeviceDAL objDeviceDAL = new Data_Access_Layler.DeviceDAL();
            // This call runs on every call of this method, before the export gate below, so it
            // runs even when export is switched off, and it runs before any day is queried.
            objDeviceDAL.UpdateNullMachinId();
            // IsThirdPartyFormat is also converted with Convert.ToBoolean. If either flag is
            // false, nothing in this block runs: no day is queried, no file is written, no upload
            // happens and the employee-code mail is not sent.
            if (isexportlogs == true && Convert.ToBoolean(objCustomizeFormatSettingsReport.IsThirdPartyFormat) == true)
            {
                log.Info("{" + DateTime.Now.ToString() + "}ExportDeviceLogs started for CustomizeFormat.");
                // Only "Comma", "Tab" and "Space" are recognised. Any other value leaves the
                // separator empty, so fields are written back to back.
                string feildSeparator = "";
                if (objCustomizeFormatSettingsReport.FieldSeparator == "Comma")
                {
                    feildSeparator = ",";
                }
                else if (objCustomizeFormatSettingsReport.FieldSeparator == "Tab")
                {
                    feildSeparator = "\t";
                }
                else if (objCustomizeFormatSettingsReport.FieldSeparator == "Space")
                {
                    feildSeparator = " ";
                }
                string reportHeader = "";
                // The header lists the header text of each slot not set to "None", in slot order.
                // Example: "Code" and "Date" with Comma give "Code,Date," before the trim below.
                if (objCustomizeFormatSettingsReport.DataField1 != "None")
                {
                    // A slot's header is added whenever the slot is anything but "None". In the
                    // rows, slots 1 to 5 set to "None" with prefix text still write a field that
                    // has no header, and a slot whose value matches no named case and whose Format
                    // is empty writes nothing. Header and row columns line up only when neither of
                    // these setups is used.
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField1Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField2 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField2Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField3 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField3Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField4 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField4Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField5 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField5Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField6 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField6Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField7 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField7Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField8 != "None")
                {
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField8Header + feildSeparator;
                }
                if (objCustomizeFormatSettingsReport.DataField9 != "None")
                {
                    // The ninth slot is the last. Adding a slot means extending this header chain
                    // and the row chain below in the same order, with matching DataField, Header,
                    // Format and PrefixText settings.
                    reportHeader = reportHeader + objCustomizeFormatSettingsReport.DataField9Header + feildSeparator;
                }
                // The empty-separator guard matters for the same reason as at 1060. EndsWith
                // ensures the last occurrence found is the trailing one.
                if (reportHeader.EndsWith(feildSeparator) && feildSeparator != "")
                {
                    reportHeader = reportHeader.Remove(reportHeader.LastIndexOf(feildSeparator));
                }
                // The line break is added after the trailing separator has been trimmed. Example:
                // headers "Code" and "Time" with Tab give "Code", a tab, "Time", then the break,
                // and the rows follow directly below.
                reportHeader = reportHeader + Environment.NewLine;
                // With ShowHeader off the header becomes empty. It is still placed in front of the
                // text at 1077 and 1155, but adds nothing.
                if (!Convert.ToBoolean(objCustomizeFormatSettingsReport.ShowHeader))
                {
                    reportHeader = "";
                }
                bool ExportMultipleFile = false;
                // This result chooses how each day's text is written at 1078: per-folder dated
                // files versus the other two branches. It also stops the upload after the loop at
                // 1180.
                ExportMultipleFile = CommonFunction.IsValidDateTimeFormat(objCustomizeFormatSettingsReport.FileNameFormat);
                // Uploads are switched on by the data-collector settings, not the report settings.
                // The flag is checked in two places: inside the loop for per-day mode, and after
                // the loop unless the multi-file result is true.
                bool isexportftplogs = Convert.ToBoolean(objDataCollectorService.IsFTPUpload);
                // Because FilePath lives outside the loop, every pass overwrites it, and the code
                // after the loop reuses whatever value the last pass or the single-file block left
                // in it for the final write and upload.
                string FilePath = "";
                bool singlefilecreated = false;
                Data_Access_Layler.DataGridDAL objDataGridDAL = new Data_Access_Layler.DataGridDAL();
                DataTable objDevicesDataTable = new DataTable();
                // Both tables are filled by reference with fixed queries and are only read inside
                // the loop, so every day sees the same device and employee lists, even if those
                // records change during the run.
                DataTable objEmployeesDataTable = new DataTable();
                // Devices and active working employees are loaded once and reused for every day in
                // the loop.
                objDataGridDAL.getDataGridRecordsWithSQL("select * from Devices", ref objDevicesDataTable, "");
                // Only EmployeeId and EmployeeCode are loaded. These codes feed the length mail
                // and the direction loop, while the code written into each line comes from the log
                // row itself.
                objDataGridDAL.getDataGridRecordsWithSQL("select EmployeeId,EmployeeCode from Employees where RecordStatus=1 and Status='Working'", ref objEmployeesDataTable, "");
                // Mail settings are loaded on every run, whether or not a mail is sent below.
                SMTPMailSetting objSMTPMailSetting = objSettingsDAL.GetMailSettingsDetails("");
                // Validation needs IsValidateEmployeeCode to be exactly 1 and a maximum above 0.
                // Any other flag value, or a maximum of 0, switches off this mail, the skip in the
                // direction loop and the row skip alike, since all three test the same condition.
                if (objDataCollectorService.IsValidateEmployeeCode == 1 && objDataCollectorService.MaxEmployeeCodeLength > 0)
                {
                    // Len is a DataTable expression function. Example: MaxEmployeeCodeLength 8
                    // builds "Len(EmployeeCode)>8", which selects codes of 9 or more characters.
                    // The mail is sent once per run, before the day loop, and only if
                    // NotifiedEmailIds is not blank.
                    DataRow[] dtsemployeelen = objEmployeesDataTable.Select("Len(EmployeeCode)>" + objDataCollectorService.MaxEmployeeCodeLength);
                    if (dtsemployeelen.Length > 0)
                    {
                        string bodymessage = "";
                        // Example: with a maximum of 8, codes "ABCDEFGHI" and "1234567890" both
                        // match and give a two-line body.
                        foreach (DataRow dtrow in dtsemployeelen)
                        {
                            // The mail body has one line per over-long code.
                            bodymessage = bodymessage + " Employee Code - " + dtrow["EmployeeCode"].ToString() + Environment.NewLine;
                        }
                        if (!string.IsNullOrWhiteSpace(objDataCollectorService.NotifiedEmailIds))
                        {
                            // The port and SSL values are converted here. A port that is not a
                            // number throws before the mail is attempted. The returned status text
                            // is only logged.
                            string isstatus = CommonFunction.SendmailString(objSMTPMailSetting.SenderEmail, objSMTPMailSetting.HostName, Convert.ToInt32(objSMTPMailSetting.SMTPPort), Convert.ToBoolean(objSMTPMailSetting.EnableSSL), objSMTPMailSetting.SenderEmailUserName, objSMTPMailSetting.SenderEmailPassword, objDataCollectorService.NotifiedEmailIds, "Employee Code Length Exceeded Length From " + objDataCollectorService.MaxEmployeeCodeLength + " Characters", bodymessage, "", true, false);
                            log.Info("Mail status - " + isstatus);
                        }
                    }
                }
                log.Info("ReportHeader-" + reportHeader);
                // The builder lives outside the day loop so that single-file mode can keep
                // appending to it across days. In per-day mode a new builder replaces it before
                // each day that has rows.
                StringBuilder objStringBuilder = new StringBuilder();
                // This fresh DeviceDAL instance is the one used to mark written rows when
                // duplicate validation is on.
                objDeviceDAL = new Data_Access_Layler.DeviceDAL();
                // dtendDate was taken once before the loop, so a run that goes past midnight does
                // not pick up the new day, which is left to the next call. Example: a start at
                // midnight today and an end at the current time give exactly one pass. A start
                // later than the end, such as a last-run value in the future, skips the loop
                // entirely.
                while (dtstartDate <= dtendDate)
                {
                    // This outer try covers the whole day: the query, the direction pass, the file
                    // writes and the per-day upload. Row formatting has its own inner try, so a
                    // formatting error still lets the day's partial text be written, while an
                    // error anywhere else jumps to the outer catch and nothing more is done for
                    // that day.
                    try
                    {
                        log.Info("{" + DateTime.Now.ToString() + "}ExportDeviceLogs started for Date-." + dtstartDate.ToString());
                        // dataLine holds the current row's text and allLines the text written for
                        // the day. Both are reset at the start of each day.
                        string dataLine = "";
                        string allLines = "";
                        // The processed day is joined with the current clock time, so HH and mm in
                        // FileNameFormat show the run time while the date parts show the day.
                        // Example: prefix "ATT", format "ddHHmm", extension "txt", run at 14:30
                        // for the 5th gives "ATT051430.txt".
                        FilePath = exportdevicelogspath + "\\" + (Convert.ToBoolean(objCustomizeFormatSettingsReport.IsPrefix) ? objCustomizeFormatSettingsReport.PrefixText : "") + Convert.ToDateTime(dtstartDate.Date.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm")).ToString(objCustomizeFormatSettingsReport.FileNameFormat) + "." + objCustomizeFormatSettingsReport.FileExtension;
                        // A configured single-file name replaces the dated name for every day,
                        // even when ismakesinglefile is false. In that case each day's write
                        // targets the same path.
                        if (!string.IsNullOrWhiteSpace(singlefiledevicelogs_filename))
                        {
                            FilePath = exportdevicelogspath + "\\" + singlefiledevicelogs_filename + "." + objCustomizeFormatSettingsReport.FileExtension;
                        }
                        string searchcondition = "";
                        // The match is case-insensitive and needs a space between the two parts.
                        // "HH mm" and "hh mm" match; "HHmm" does not. This branch and the
                        // DownloadFromLastRunTime branch build the same window from dtstartDate's
                        // time, and that time is midnight (see 33).
                        if (objCustomizeFormatSettingsReport.FileNameFormat.ToLower().Contains("hh mm"))
                        {
                            searchcondition = "LogDate between #" + dtstartDate.ToString("yyyy-MM-dd HH:mm:ss") + "# and #" + dtstartDate.ToString("yyyy-MM-dd") + " 23:59:59# ";
                        }
                        else if (DownloadFromLastRunTime == true)
                        {
                            searchcondition = "LogDate between #" + dtstartDate.ToString("yyyy-MM-dd HH:mm:ss") + "# and #" + dtstartDate.ToString("yyyy-MM-dd") + " 23:59:59# ";
                        }
                        else
                        {
                            // The whole-day window runs from 00:00 to 23:59:59 of the processed
                            // day. The same day is also passed as both date arguments below.
                            searchcondition = "LogDate between #" + dtstartDate.ToString("yyyy-MM-dd") + " 00:00# and #" + dtstartDate.ToString("yyyy-MM-dd") + " 23:59:59# ";
                        }
                        if (isvalidatesapduplicate == true)
                        {
                            // Together with the call at 1067, which is given each written row's
                            // punch time and device code, this filter decides which rows a later
                            // run selects again. Keep the filter and that call in step.
                            searchcondition = searchcondition + " and IsFTPUpload is null";
                        }
                        // Unless IsExportMEEntry is true in appSettings, rows with DeviceId 1 to 5
                        // are left out. A missing key counts as false. A value other than "true"
                        // or "false" makes Convert.ToBoolean throw FormatException before any
                        // export starts.
                        if (!isexportmeentry) { searchcondition = searchcondition + " and DeviceId>5"; }
                        // The ordering clause must stay the last thing appended. Any condition
                        // added after it would end up behind "order by".
                        searchcondition = searchcondition + " order by LogDate";
                        log.Info("{" + DateTime.Now.ToString() + "}got FilterExpression " + searchcondition);
                        // The returned table must carry every column read below: DeviceLogId,
                        // EmployeeId, EmployeeCode, EmployeeCodeInDevice, DeviceId, LogDate and
                        // AttDirection, plus any column a slot names. A missing column makes the
                        // step that reads it throw, and which try catches it depends on whether
                        // that step is the direction pass or the formatting.
                        DataTable objDataTable = GetDeviceLogsDataTable(dtstartDate.ToString("yyyy-MM-dd"), dtstartDate.ToString("yyyy-MM-dd"), searchcondition);
                        log.Info("{" + DateTime.Now.ToString() + "}Log Count - " + objDataTable.Rows.Count.ToString());
                        if (objDataTable.Rows.Count == 0)
                        {
                            // A day with no rows writes no file and uploads nothing. FilePath has
                            // still been set for it, so after the loop FilePath can name the last
                            // day even if no file was written for that day. In single-file mode
                            // the shared builder is left unchanged.
                            dtstartDate = dtstartDate.AddDays(1);
                            continue;
                        }
                        // A failure to set the key, for example a missing DeviceLogId column or
                        // duplicate ids, is ignored, and the export goes on without a key.
                        try
                        {
                            objDataTable.PrimaryKey = new DataColumn[] { objDataTable.Columns["DeviceLogId"] };
                        }
                        catch (Exception ex)
                        {

                        }
                        log.Info("{" + DateTime.Now.ToString() + "}Total Data For Date-" + dtstartDate.ToString("yyyy-MM-dd") + " - " + objDataTable.Rows.Count.ToString());
                        log.Info("{" + DateTime.Now.ToString() + "}Total Employeecount For Date-" + dtstartDate.ToString("yyyy-MM-dd") + " - " + objEmployeesDataTable.Rows.Count.ToString());

                        log.Info("{" + DateTime.Now.ToString() + "}Total Device For Date-" + dtstartDate.ToString("yyyy-MM-dd") + " - " + objDevicesDataTable.Rows.Count.ToString());

                        // In per-day mode each day starts with an empty builder. In single-file
                        // mode lines keep accumulating across days, so the per-day allLines at
                        // 1077 also holds the earlier days.
                        if (ismakesinglefile == false)
                        {
                            objStringBuilder = new StringBuilder();
                        }
                        log.Info("{" + DateTime.Now.ToString() + "}IsMakeSinglefile Date-" + dtstartDate.ToString("yyyy-MM-dd") + " - " + ismakesinglefile.ToString() + " and single file name - " + singlefiledevicelogs_filename);
                        // Direction setting comes from the data-collector settings. When it is
                        // off, each row keeps the AttDirection returned by the query, and a
                        // Direction slot writes InText only where that value is exactly "in".
                        bool isSetDirection = objDataCollectorService.IsSetDirection;
                        log.Info("{" + DateTime.Now.ToString() + "}IsSetDirection Date-" + dtstartDate.ToString("yyyy-MM-dd") + " - " + isSetDirection.ToString());
                        // This block runs outside the inner formatting try. An exception here, for
                        // example from a filter expression built with an empty EmployeeId, reaches
                        // the outer catch, so the day gets no file and no upload, and the loop
                        // moves on to the next day.
                        if (isSetDirection)
                        {
                            // Work grows with employees times log rows. For each listed employee
                            // the code runs a Select over the day's logs, and in first/last mode
                            // one more Select for each matching row.
                            foreach (DataRow drow in objEmployeesDataTable.Rows)
                            {
                                string EmployeeId = drow["EmployeeId"].ToString();
                                string EmployeeCode = drow["EmployeeCode"].ToString();
                                // This skips direction setting for over-long codes taken from the
                                // Employees table. Their rows are dropped again at 284, using the
                                // code carried on each log row. Employees missing from this table
                                // (not active, or not 'Working') get no direction set here, but
                                // their rows are still exported.
                                if (objDataCollectorService.IsValidateEmployeeCode == 1 && objDataCollectorService.MaxEmployeeCodeLength > 0 && EmployeeCode.Length > objDataCollectorService.MaxEmployeeCodeLength)
                                {
                                    continue;
                                }
                                WriteCompleteLogs(" objEmployeesDataTable Loop");
                                string alldatarows = "";
                                // This device list does not depend on the employee, so it is the
                                // same on every pass of the outer loop. The C# "\\" puts a single
                                // backslash into the compared text.
                                foreach (DataRow nrow in objDevicesDataTable.Select("DeviceDirection ='Alternate In\\Out Device'"))
                                {
                                    alldatarows = alldatarows + nrow["DeviceId"] + ",";
                                }
                                if (!string.IsNullOrWhiteSpace(alldatarows))
                                {
                                    // The trailing "0" closes the comma list. Example: devices 3
                                    // and 7 give "3,7,0", which is used as "DeviceId in (3,7,0)".
                                    // With no such devices the string stays empty, and the check
                                    // below skips the Select, so an empty "in ()" is never built.
                                    alldatarows = alldatarows + "0";
                                }
                                if (!string.IsNullOrWhiteSpace(alldatarows))
                                {
                                    // EmployeeId goes into the expression unquoted, so it must be
                                    // numeric text. Select returns the table's own rows, so the
                                    // directions set below change objDataTable itself.
                                    DataRow[] alldatarowsz = objDataTable.Select("DeviceId in (" + alldatarows + ") and EmployeeId=" + EmployeeId, "LogDate Asc");
                                    // jj starts again at 0 for each employee, so positions count
                                    // only that employee's punches on the alternate devices, never
                                    // another employee's.
                                    int jj = 0;
                                    foreach (DataRow nrow in alldatarowsz)
                                    {
                                        jj++;
                                        // Directions alternate by position in time order. Example:
                                        // 3 punches give in, out, in. Only punches on the
                                        // alternate devices count toward the position.
                                        if (jj % 2 == 0)
                                        {
                                            // continue skips the "in" assignment below, so each
                                            // punch receives exactly one direction.
                                            nrow["AttDirection"] = "out";
                                            continue;
                                        }
                                        nrow["AttDirection"] = "in";
                                    }
                                }
                                // First/last mode keeps only an employee's first and last rows of
                                // the day, across all devices. Example: 4 rows give k=0 "in", k=1
                                // and k=2 deleted, k=3 "out". With 1 row only the k==0 branch
                                // runs, so that single punch is "in". With 2 rows the result is
                                // "in" then "out". This runs after the alternate pass above, so it
                                // overrides the direction on the rows it keeps.
                                if (Convert.ToBoolean(objCustomizeFormatSettingsReport.IsCoFirstLatPunch))
                                {
                                    // The array is taken before any deletion. The indices k
                                    // therefore stay fixed while rows are deleted, and rowscount
                                    // stays the original count.
                                    DataRow[] alldatarowsx = objDataTable.Select(" EmployeeId=" + EmployeeId);
                                    int rowscount = alldatarowsx.Length;
                                    // A Select with only a filter returns rows in primary-key
                                    // order when a key exists. Here, first and last therefore
                                    // follow ascending DeviceLogId when the key was set earlier;
                                    // if setting it failed, they follow the day query's LogDate
                                    // order.
                                    for (int k=0;k< rowscount; k++)
                                    {
                                        // DeviceLogId goes unquoted into the next expression, so
                                        // it must be numeric text. Each index is visited once, so
                                        // no row is read after it has been deleted.
                                        string deviceLogId = alldatarowsx[k]["DeviceLogId"].ToString();
                                        // Each kept row is found again by DeviceLogId before it is
                                        // changed. A row that cannot be found is left untouched.
                                        DataRow logrow = objDataTable.Select("DeviceLogId=" + deviceLogId).FirstOrDefault();
                                        if (logrow != null)
                                        {
                                            if (k > 0 && k < (rowscount - 1))
                                            {
                                                // DefaultView shows only current rows by default.
                                                // Rows deleted here therefore drop out of
                                                // view.ToTable() below and are not exported.
                                                logrow.Delete();
                                            }
                                            else if (k == 0)
                                            {
                                                // The array element and logrow are the same DataRow,
                                                // so writing through either one changes
                                                // objDataTable.
                                                alldatarowsx[k]["AttDirection"] = "in";
                                            }
                                            else if ((rowscount-1)==k)
                                            {
                                                alldatarowsx[k]["AttDirection"] = "out";
                                            }
                                        }
                                    }

                                }
                                WriteCompleteLogs("  end set Alternate inout Logs for Alternate inout Device");
                            }
                        }
                        log.Info("{" + DateTime.Now.ToString() + "}End Checking DeviceDirection and Employee Code Length.");
                        // Errors raised while lines are built are logged by WriteErrorlog and stop
                        // only the rest of this day's rows. Lines already appended stay in the
                        // builder and, when duplicate validation is on, rows already marked stay
                        // marked.
                        try
                        {
                            // Setting Sort here changes the table's default view. ToTable then
                            // copies the rows in EmployeeCodeInDevice order, so the output is
                            // grouped by device code, not by LogDate.
                            DataView view = objDataTable.DefaultView;
                            view.Sort = "EmployeeCodeInDevice asc";
                            // ToTable returns a copy, so reading dtarow never changes
                            // objDataTable. The direction values seen here are the ones set in the
                            // pass above.
                            foreach (DataRow dtarow in view.ToTable().Rows)
                            {
                                // Each row starts a new line, so no field carries over from one
                                // row to the next.
                                dataLine = "";
                                // The device code is kept before the blank check so it can be
                                // passed with the punch time when the row is marked after it is
                                // written.
                                string empcodeinDevice = dtarow["EmployeeCodeInDevice"].ToString();
                                // LogDate is converted before the blank-code check, so a row with
                                // a null LogDate throws even if it would have been skipped, and
                                // the inner catch then ends that day's remaining rows.
                                DateTime punchdate = Convert.ToDateTime(dtarow["LogDate"]);
                                // A null DeviceId is treated as device 1 when looking up the
                                // device row below.
                                int deviceId = dtarow["DeviceId"] == DBNull.Value ? 1 : Convert.ToInt32(dtarow["DeviceId"]);
                                // Rows with a blank device code produce no line and are not passed
                                // to 1067.
                                if (!string.IsNullOrWhiteSpace(dtarow["EmployeeCodeInDevice"].ToString()))
                                {
                                    // This length rule uses the EmployeeCode carried on the log
                                    // row, so it also applies to employees who are missing from
                                    // the active employee table.
                                    string employeecode = dtarow["EmployeeCode"].ToString();
                                    // Same length rule as 129 and 212. Change all three together,
                                    // or employees named in the warning mail will still show up in
                                    // the file.
                                    if (objDataCollectorService.IsValidateEmployeeCode == 1 && objDataCollectorService.MaxEmployeeCodeLength > 0 && employeecode.Length > objDataCollectorService.MaxEmployeeCodeLength)
                                    {
                                        continue;
                                    }
                                    // deviceId is an int, so the expression is a plain numeric
                                    // comparison on every row.
                                    DataRow drowdevice = objDevicesDataTable.Select("DeviceId=" + deviceId).FirstOrDefault();
                                    // Rows whose DeviceId is not in the Devices table (loaded
                                    // once, before the loop) produce no line.
                                    if (drowdevice != null)
                                    {
                                        string devicedirection = drowdevice["DeviceDirection"].ToString();
                                        // Rules for every slot. LogDate and DownloadDate use the
                                        // Format value as a date pattern, and a null value throws.
                                        // DeviceLogId and ReservedField1 use Format as a width,
                                        // where "6" pads 42 to "000042" and a non-number throws.
                                        // Padding never cuts off a longer value. Location, IP,
                                        // company, department, grade, team, work-code and
                                        // direction values are written without the prefix text.
                                        if (objCustomizeFormatSettingsReport.DataField1 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField1");
                                            if (objCustomizeFormatSettingsReport.DataField1 == "LogDate")
                                            {
                                                // Example: a punch at 08:05 with Format "HHmm" and
                                                // prefix "T" gives "T0805". An empty Format gives
                                                // the current culture's default date and time text.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField1Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "DownloadDate")
                                            {
                                                // A null DownloadDate throws here, and the inner
                                                // catch then ends that day's remaining rows, not
                                                // just this one.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField1Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "MachineId")
                                            {
                                                // Convert.ToString turns a DBNull value into an
                                                // empty string, so a missing MachineId gives an
                                                // empty field, not an exception.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "DeviceSName")
                                            {
                                                // DeviceSName is written after its prefix, like
                                                // MachineId, so a null value leaves only the prefix.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "DeviceLogId")
                                            {
                                                // Example: prefix "L", Format "6" and id 42 give
                                                // "L000042". An empty Format cannot be read as a
                                                // width, so it throws.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField1Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "DeviceLocation")
                                            {
                                                // The row's DeviceLocation is passed to the lookup
                                                // as text. A null value is passed as an empty
                                                // string, because DBNull turns into "" with
                                                // ToString.
                                                string DeviceLocation1 = dtarow["DeviceLocation"].ToString();
                                                // This runs one location lookup per exported row for
                                                // every slot that uses DeviceLocation.
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation1 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation1);
                                                dataLine = dataLine + DeviceLocation1 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "IpAddress")
                                            {
                                                // IpAddress and the columns after it, through
                                                // WorkCodeName, turn a null into an empty field.
                                                // Each one still adds its separator, so later fields
                                                // keep their positions.
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "Direction")
                                            {
                                                string Finalattdirection = dtarow["AttDirection"].ToString();
                                                // Only the exact text "in" gives InText. Anything
                                                // else, including an empty value when no direction
                                                // was set, gives OutText.
                                                dataLine = dataLine + ((Finalattdirection == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1 == "ReservedField1")
                                            {
                                                // This slot pads the prefix text itself, not a
                                                // column value. Example: prefix "7" with Format "3"
                                                // gives "007".
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField1PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField1Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField1Format != "")
                                            {
                                                // The prefix is written first, and padding applies
                                                // only to the column value that follows it. The
                                                // slot's value is used as the column name, so it
                                                // must name a column in the day's table or the
                                                // lookup throws.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField1 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    // Convert.ToChar needs exactly one character, so a
                                                    // longer suffix text throws. Example: "A12" with
                                                    // Format "6" and suffix "*" gives "A12***".
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField1].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField1Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField1 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    // Example: device code "15" with Format "5" and
                                                    // suffix "#" gives "15###". As with the
                                                    // employee-code suffix, the suffix text must be
                                                    // exactly one character.
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField1].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField1Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    // Other columns are padded on the left with zeros to
                                                    // the Format width. Example: "57" with Format "4"
                                                    // gives "0057".
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField1].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField1Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        else if (objCustomizeFormatSettingsReport.DataField1 == "None" && objCustomizeFormatSettingsReport.DataField1PrefixText != "")
                                        {
                                            // A "None" slot with prefix text writes that text as a
                                            // fixed field on every row. Example: prefix "01" with
                                            // Comma gives the field "01," in each line, while the
                                            // header has no entry for it.
                                            dataLine = dataLine + objCustomizeFormatSettingsReport.DataField1PrefixText + feildSeparator;
                                        }
                                        // Slot 2 follows the same rules as slot 1, read from the
                                        // DataField2 settings.
                                        if (objCustomizeFormatSettingsReport.DataField2 != "None")
                                        {
                                            // Within a slot the cases are tested in a fixed order
                                            // and only the first match writes. A value that
                                            // matches no named case and has an empty Format writes
                                            // nothing for this slot, not even a separator.
                                            WriteCompleteLogs("  checking DataField2");
                                            if (objCustomizeFormatSettingsReport.DataField2 == "LogDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField2Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField2Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "DeviceLogId")
                                            {
                                                // Example for this slot: id 7 with Format "3" and no
                                                // prefix gives "007"; id 12345 with the same Format
                                                // stays "12345".
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField2Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "DeviceLocation")
                                            {
                                                string DeviceLocation2 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation2 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation2);
                                                dataLine = dataLine + DeviceLocation2 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "Direction")
                                            {
                                                // The comparison is exact and case-sensitive, so
                                                // "In" or "IN" in AttDirection also gives OutText.
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2 == "ReservedField1")
                                            {
                                                // Example: prefix "12" with Format "5" gives
                                                // "00012". This slot writes no row data, only the
                                                // padded constant, so the value is the same on every
                                                // line.
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField2PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField2Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField2Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField2 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    // Example: code "E7" with Format "4" and suffix "0"
                                                    // gives "E700". A code already four or more
                                                    // characters long is written unchanged.
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField2].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField2Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField2 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField2].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField2Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    // Any other named column, including EmployeeCode
                                                    // when no suffix is set, is padded with zeros on the
                                                    // left. Example: "E7" with Format "4" gives "00E7".
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField2].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField2Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        else if (objCustomizeFormatSettingsReport.DataField2 == "None" && objCustomizeFormatSettingsReport.DataField2PrefixText != "")
                                        {
                                            dataLine = dataLine + objCustomizeFormatSettingsReport.DataField2PrefixText + feildSeparator;
                                        }
                                        // Slot 3 follows the same rules as slot 1, read from the
                                        // DataField3 settings.
                                        if (objCustomizeFormatSettingsReport.DataField3 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField3");
                                            if (objCustomizeFormatSettingsReport.DataField3 == "LogDate")
                                            {
                                                // In a custom date format, ':' and '/' are replaced
                                                // by the current culture's separators. Example:
                                                // Format "HH:mm:ss" with a punch at 17:30 gives
                                                // "17:30:00" under a culture whose time separator is
                                                // a colon.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField3Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField3Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField3Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "DeviceLocation")
                                            {
                                                string DeviceLocation3 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation3 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation3);
                                                dataLine = dataLine + DeviceLocation3 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3 == "ReservedField1")
                                            {
                                                // A prefix longer than the Format width is written
                                                // whole. Example: "12345" with Format "3" stays
                                                // "12345".
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField3PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField3Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField3Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField3 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField3].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField3Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField3 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField3].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField3Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField3].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField3Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        else if (objCustomizeFormatSettingsReport.DataField3 == "None" && objCustomizeFormatSettingsReport.DataField3PrefixText != "")
                                        {
                                            dataLine = dataLine + objCustomizeFormatSettingsReport.DataField3PrefixText + feildSeparator;
                                        }
                                        // Slot 4 follows the same rules as slot 1, read from the
                                        // DataField4 settings.
                                        if (objCustomizeFormatSettingsReport.DataField4 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField4");
                                            if (objCustomizeFormatSettingsReport.DataField4 == "LogDate")
                                            {
                                                // Two slots may name the same column, and each
                                                // writes its own copy with its own Format. Example:
                                                // LogDate in one slot with "yyyyMMdd" and in this
                                                // slot with "HHmm" gives the date and the time as
                                                // separate fields.
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField4Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField4Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField4Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "DeviceLocation")
                                            {
                                                string DeviceLocation4 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation4 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation4);
                                                dataLine = dataLine + DeviceLocation4 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4 == "ReservedField1")
                                            {
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField4PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField4Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField4Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField4 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField4].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField4Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField4 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField4].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField4Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField4].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField4Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        else if (objCustomizeFormatSettingsReport.DataField4 == "None" && objCustomizeFormatSettingsReport.DataField4PrefixText != "")
                                        {
                                            dataLine = dataLine + objCustomizeFormatSettingsReport.DataField4PrefixText + feildSeparator;
                                        }
                                        // Slot 5 follows the same rules as slot 1, read from the
                                        // DataField5 settings.
                                        if (objCustomizeFormatSettingsReport.DataField5 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField5");
                                            if (objCustomizeFormatSettingsReport.DataField5 == "LogDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField5Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField5Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField5Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "DeviceLocation")
                                            {
                                                string DeviceLocation5 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation5 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation5);
                                                dataLine = dataLine + DeviceLocation5 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5 == "ReservedField1")
                                            {
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField5PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField5Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField5Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField5 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField5].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField5Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField5 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField5].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField5Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField5].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField5Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        else if (objCustomizeFormatSettingsReport.DataField5 == "None" && objCustomizeFormatSettingsReport.DataField5PrefixText != "")
                                        {
                                            dataLine = dataLine + objCustomizeFormatSettingsReport.DataField5PrefixText + feildSeparator;
                                        }
                                        // Slots 6 to 9 have no "None"-with-prefix branch, so a
                                        // "None" slot from here on adds nothing to the line.
                                        if (objCustomizeFormatSettingsReport.DataField6 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField6");
                                            if (objCustomizeFormatSettingsReport.DataField6 == "LogDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField6PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField6Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField6PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField6Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField6PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField6PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField6PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField6Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "DeviceLocation")
                                            {
                                                string DeviceLocation6 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation6 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation6);
                                                dataLine = dataLine + DeviceLocation6 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6 == "ReservedField1")
                                            {
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField6PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField6Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField6Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField6PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField6 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField6].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField6Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField6 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField6].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField6Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField6].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField6Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        // Slot 7 follows slot 1's rules but has no constant-prefix
                                        // branch when set to "None".
                                        if (objCustomizeFormatSettingsReport.DataField7 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField7");
                                            if (objCustomizeFormatSettingsReport.DataField7 == "LogDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField7PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField7Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField7PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField7Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField7PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField7PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField7PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField7Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "DeviceLocation")
                                            {
                                                string DeviceLocation7 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation7 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation7);
                                                dataLine = dataLine + DeviceLocation7 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7 == "ReservedField1")
                                            {
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField7PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField7Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField7Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField7PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField7 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField7].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField7Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField7 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField7].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField7Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField7].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField7Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        // Slot 8 follows slot 1's rules but has no constant-prefix
                                        // branch when set to "None".
                                        if (objCustomizeFormatSettingsReport.DataField8 != "None")
                                        {
                                            WriteCompleteLogs("  checking DataField8");
                                            if (objCustomizeFormatSettingsReport.DataField8 == "LogDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField8PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField8Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField8PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField8Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField8PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField8PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField8PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField8Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "DeviceLocation")
                                            {
                                                string DeviceLocation8 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation8 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation8);
                                                dataLine = dataLine + DeviceLocation8 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8 == "ReservedField1")
                                            {
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField8PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField8Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField8Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField8PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField8 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField8].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField8Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField8 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField8].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField8Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField8].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField8Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        // Slot 9 follows slot 1's rules but has no constant-prefix
                                        // branch when set to "None".
                                        if (objCustomizeFormatSettingsReport.DataField9 != "None")
                                        {
                                            // Unlike slots 1 to 8, slot 9 writes its trace through
                                            // log.Info directly, so this per-row message goes to
                                            // the main log rather than through WriteCompleteLogs.
                                            log.Info("{" + DateTime.Now.ToString() + "}  checking DataField9");
                                            if (objCustomizeFormatSettingsReport.DataField9 == "LogDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField9PrefixText + Convert.ToDateTime(dtarow["LogDate"]).ToString(objCustomizeFormatSettingsReport.DataField9Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "DownloadDate")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField9PrefixText + Convert.ToDateTime(dtarow["DownloadDate"]).ToString(objCustomizeFormatSettingsReport.DataField9Format) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "MachineId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField9PrefixText + Convert.ToString(dtarow["MachineId"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "DeviceSName")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField9PrefixText + Convert.ToString(dtarow["DeviceSName"]) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "DeviceLogId")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField9PrefixText + dtarow["DeviceLogId"].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField9Format), '0') + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "DeviceLocation")
                                            {
                                                string DeviceLocation9 = dtarow["DeviceLocation"].ToString();
                                                Data_Access_Layler.EmployeeDAL objEmployeeDAL = new Data_Access_Layler.EmployeeDAL();
                                                DeviceLocation9 = objEmployeeDAL.GetLocationByLocationId(DeviceLocation9);
                                                dataLine = dataLine + DeviceLocation9 + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "IpAddress")
                                            {
                                                dataLine = dataLine + (dtarow["IpAddress"] == DBNull.Value ? "" : dtarow["IpAddress"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "CompanySName")
                                            {
                                                dataLine = dataLine + (dtarow["CompanySName"] == DBNull.Value ? "" : dtarow["CompanySName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "DepartmentSName")
                                            {
                                                dataLine = dataLine + (dtarow["DepartmentSName"] == DBNull.Value ? "" : dtarow["DepartmentSName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "Grade")
                                            {
                                                dataLine = dataLine + (dtarow["Grade"] == DBNull.Value ? "" : dtarow["Grade"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "Team")
                                            {
                                                dataLine = dataLine + (dtarow["Team"] == DBNull.Value ? "" : dtarow["Team"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "WorkCode")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCode"] == DBNull.Value ? "" : dtarow["WorkCode"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "WorkCodeName")
                                            {
                                                dataLine = dataLine + (dtarow["WorkCodeName"] == DBNull.Value ? "" : dtarow["WorkCodeName"].ToString()) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "Direction")
                                            {
                                                dataLine = dataLine + ((dtarow["AttDirection"].ToString() == "in") ? objCustomizeFormatSettingsReport.InText : objCustomizeFormatSettingsReport.OutText) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9 == "ReservedField1")
                                            {
                                                dataLine = dataLine + (objCustomizeFormatSettingsReport.DataField9PrefixText.PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField9Format), '0')) + feildSeparator;
                                            }
                                            else if (objCustomizeFormatSettingsReport.DataField9Format != "")
                                            {
                                                dataLine = dataLine + objCustomizeFormatSettingsReport.DataField9PrefixText;
                                                if (objCustomizeFormatSettingsReport.DataField9 == "EmployeeCode" && objCustomizeFormatSettingsReport.EmpCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField9].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField9Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpCodeSuffixText)) + feildSeparator;
                                                }
                                                else if (objCustomizeFormatSettingsReport.DataField9 == "EmployeeCodeInDevice" && objCustomizeFormatSettingsReport.EmpDCodeSuffixText != "")
                                                {
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField9].ToString().PadRight(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField9Format), Convert.ToChar(objCustomizeFormatSettingsReport.EmpDCodeSuffixText)) + feildSeparator;
                                                }
                                                else
                                                {
                                                    // The width must fit Convert.ToInt16. A Format such
                                                    // as "40000" throws OverflowException instead of
                                                    // padding, and the inner catch ends the day's
                                                    // remaining rows.
                                                    dataLine = dataLine + dtarow[objCustomizeFormatSettingsReport.DataField9].ToString().PadLeft(Convert.ToInt16(objCustomizeFormatSettingsReport.DataField9Format), '0') + feildSeparator;
                                                }
                                            }
                                        }
                                        // Only the final separator is removed. The empty-separator
                                        // guard is needed because every string ends with "", and
                                        // removing at its index would cut real text.
                                        if (feildSeparator != "" && dataLine.EndsWith(feildSeparator))
                                        {
                                            dataLine = dataLine.Remove(dataLine.LastIndexOf(feildSeparator));
                                        }
                                        // The line is appended even when no slot produced
                                        // anything, which gives a blank line.
                                        objStringBuilder.AppendLine(dataLine);
                                        if (isvalidatesapduplicate == true)
                                        {
                                            // This runs only after the line has been appended.
                                            // Rows skipped earlier (blank device code, over-long
                                            // employee code, unknown device) are never passed
                                            // here.
                                            objDeviceDAL.UpdateFTPExport(punchdate, empcodeinDevice);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // After WriteErrorlog the day goes on: the builder's current content
                            // is written and uploaded as usual and the cursor advances. A day with
                            // one bad row therefore yields a file holding only the rows sorted
                            // before it.
                            WriteErrorlog(ex);
                        }
                        // The header, which is empty when ShowHeader is off, is placed in front of
                        // each day's text in per-day mode.
                        allLines = reportHeader + objStringBuilder.ToString();
                        // When ExportMultipleFile is true, ';' in the export path means "write a
                        // copy into each folder". Example: "C:\A;D:\B" writes the same day's text
                        // into both folders, and missing folders are created. Empty segments, such
                        // as the one after a trailing ';', are skipped.
                        if (ExportMultipleFile)
                        {
                            if (exportdevicelogspath.Contains(";"))
                            {
                                string[] splitexportdevicelogspath = exportdevicelogspath.Split(';');
                                foreach (string splitpath in splitexportdevicelogspath)
                                {
                                    if (!string.IsNullOrWhiteSpace(splitpath))
                                    {
                                        string directoryFullPath = splitpath;
                                        if (!Directory.Exists(directoryFullPath))
                                        {
                                            // Folders are also created in single-file mode,
                                            // although nothing is written to them until the block
                                            // after the loop.
                                            Directory.CreateDirectory(directoryFullPath);
                                        }
                                        // Each folder gets the dated name rebuilt from prefix and
                                        // format. The single-file name chosen at 157 is not used
                                        // here. After the loop FilePath names the last folder's
                                        // file, and that is the path uploaded at 1143.
                                        FilePath = directoryFullPath + "\\" + (Convert.ToBoolean(objCustomizeFormatSettingsReport.IsPrefix) ? objCustomizeFormatSettingsReport.PrefixText : "") + Convert.ToDateTime(dtstartDate.Date.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm")).ToString(objCustomizeFormatSettingsReport.FileNameFormat) + "." + objCustomizeFormatSettingsReport.FileExtension;
                                        if (ismakesinglefile == false)
                                        {
                                            // In per-day mode each folder receives the day's full
                                            // text, with the header in front of it.
                                            WiriteAllFileToTargetPath(FilePath, allLines);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without ';' the path from 154/157 is used as it is. That path
                                // already contains the whole configured folder.
                                if (ismakesinglefile == false)
                                {
                                    WiriteAllFileToTargetPath(FilePath, allLines);
                                }
                            }
                        }
                        else if (filenameformat.ToLower().Contains("hh mm"))
                        {
                            // Both branches append to the file, and File.AppendAllText creates it
                            // if it is absent. singlefilecreated only records that a file has been
                            // started. In single-file mode nothing is appended here, as the text
                            // holds the earlier days too, and the combined file is written once
                            // after the loop.
                            if (singlefilecreated)
                            {
                                // The {CurrentDateTime} token can only come from the configured
                                // path pieces, such as the export path, prefix text, single-file
                                // name or extension, because the dated part has already been
                                // formatted. Example: format "HHmm" at 14:30 turns the token into
                                // "1430". A path without the token is left as it is.
                                FilePath = FilePath.Replace("{CurrentDateTime}", DateTime.Now.ToString(objCustomizeFormatSettingsReport.FileNameFormat));
                                if (ismakesinglefile == false)
                                {
                                    // AppendAllText adds to any existing file. When a day is
                                    // exported again, for example through DaysBeforeExportFile
                                    // overlap, and the path comes out the same, that day's lines
                                    // are added to the file a second time.
                                    File.AppendAllText(FilePath, allLines);
                                }
                            }
                            else
                            {
                                FilePath = FilePath.Replace("{CurrentDateTime}", DateTime.Now.ToString(objCustomizeFormatSettingsReport.FileNameFormat));
                                if (ismakesinglefile == false)
                                {
                                    File.AppendAllText(FilePath, allLines);
                                }
                                // The flag is set after the first pass through this branch, and in
                                // single-file mode it is set even though nothing was written.
                                singlefilecreated = true;
                            }
                        }
                        else
                        {
                            // Both branches behave the same way apart from setting the flag. In
                            // single-file mode nothing is written here, and the combined file is
                            // written once after the loop.
                            if (singlefilecreated)
                            {
                                if (ismakesinglefile == false)
                                {
                                    WiriteAllFileToTargetPath(FilePath, allLines);
                                }
                            }
                            else
                            {
                                if (ismakesinglefile == false)
                                {
                                    WiriteAllFileToTargetPath(FilePath, allLines);
                                }
                                singlefilecreated = true;
                            }
                        }
                        log.Info("{" + DateTime.Now.ToString() + "}  End Exported Local");
                        // Uploads run per day only in per-day mode. In single-file mode the one
                        // upload happens after the loop.
                        if (isexportftplogs && ismakesinglefile == false)
                        {
                            // This upload runs whatever the multi-file result is, unlike the
                            // upload after the loop, and it runs once for each day that gets this
                            // far.
                            UploadLogsFileToFTP(FilePath, "FTPDeviceLogsPath");
                        }
                        log.Info("{" + DateTime.Now.ToString() + "}ExportDeviceLogs End for Date-." + dtstartDate.ToString());
                        // .Date keeps every later day on a midnight boundary. The empty-day branch
                        // can use plain AddDays(1) only because the start is already midnight.
                        dtstartDate = dtstartDate.Date.AddDays(1);
                    }
                    catch (Exception ex)
                    {
                        log.Info("{" + DateTime.Now.ToString() + "}exception ExportDeviceLogs-." + ex.Message);
                        // Only the message is logged here, not the stack. Advancing in the catch
                        // as well keeps a failing day from being retried without end, because the
                        // loop condition depends only on the cursor.
                        dtstartDate = dtstartDate.Date.AddDays(1);
                    }
                }
                // In single-file mode the builder was never reset, so it holds every day's lines
                // and the header appears once at the top. Without ';' this writes to FilePath as
                // last set: the single-file name if one is configured, otherwise the last day's
                // dated name.
                if (ismakesinglefile == true)
                {
                    string allLines = reportHeader + objStringBuilder.ToString();
                    log.Info("{" + DateTime.Now.ToString() + "} IsMakeSinglefile Final-." + ismakesinglefile.ToString());
                    if (exportdevicelogspath.Contains(";"))
                    {
                        log.Info("{" + DateTime.Now.ToString() + "} ExportDevicelogsPath-." + exportdevicelogspath);
                        string[] splitexportdevicelogspath = exportdevicelogspath.Split(';');
                        foreach (string splitpath in splitexportdevicelogspath)
                        {
                            if (!string.IsNullOrWhiteSpace(splitpath))
                            {
                                string directoryFullPath = splitpath;
                                if (!Directory.Exists(directoryFullPath))
                                {
                                    Directory.CreateDirectory(directoryFullPath);
                                }
                                // Each ';' folder receives the same combined text under the
                                // configured single-file name.
                                FilePath = directoryFullPath + "\\" + singlefiledevicelogs_filename + "." + objCustomizeFormatSettingsReport.FileExtension;
                                // With a blank single-file name, each file here is named only by
                                // its extension, such as ".txt".
                                WiriteAllFileToTargetPath(FilePath, allLines);
                            }
                        }
                    }
                    else
                    {
                        WiriteAllFileToTargetPath(FilePath, allLines);
                    }
                }
                // FilePath here is whatever was set last: the single-file path from the block
                // above, or the last day processed by the loop (see the note on empty days). In
                // per-day mode without ExportMultipleFile, the last day's path has already been
                // uploaded once at 1143.
                if (isexportftplogs && ExportMultipleFile == false)
                {
                    UploadLogsFileToFTP(FilePath, "FTPDeviceLogsPath");
                }
                log.Info("{" + DateTime.Now.ToString() + "}ExportDeviceLogs End for CustomizeFormat.");
            }
            // This point is reached only if nothing threw outside the per-day try, for example
            // while loading settings or tables. Otherwise neither this flag nor the last-run value
            // below is updated.
            IsDownloadLogsRunning = false;
            // The saved text uses the same yyyy-MM-dd HH:mm:ss layout that the start of this
            // method reads back with Convert.ToDateTime. In the interval test below, a non-numeric
            // interval is never converted because of the &&, but a numeric interval beyond the
            // Int16 range throws OverflowException, and then the last-run value is not saved.
            string currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // For intervals above 100, the saved time is set to five past the current hour.
            // Example: a run at 14:37 with interval 120 stores 14:05:00. In this method only the
            // date part of the saved value is read back (see 33).
            if (CommonFunction.IsValidNumeric(objDataCollectorService.DeviceLogsInterval) && Convert.ToInt16(objDataCollectorService.DeviceLogsInterval) > 100)
            {
                currentTime = DateTime.Now.ToString("yyyy-MM-dd HH") + ":05:00";
            }
            // The run time is saved even when the export branch was skipped. The next run then
            // starts from this date, moved back DaysBeforeExportFile days.
            SaveLastRunSettings("DeviceLogsLastRun", currentTime);
        }

    }
}

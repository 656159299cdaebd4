/*
 * Recalculates attendance over a date window derived from the stored last-run time, then exports
 * the calculated day rows. The rows go either one by one into a parallel store through
 * InsertParallelDatabaseAttLogs, or into one delimited or spreadsheet file per day, with an
 * optional combined file and an FTP upload. The window starts at the last run date moved back by
 * BackDaysRecalculation and ends today or yesterday. Recalculation runs first, unless the
 * attendance month is locked, so the export reads freshly calculated rows. File columns come from
 * up to 34 customizable report fields, parsed once into a header line, a field-name list and a raw
 * header list that the per-row loop indexes in step. The method shares objParallelAttExport,
 * objDataCollectorService2 and IsDownloadLogsRunning with the rest of Service1, and ends by
 * clearing that flag and saving the current time as SendAttLogLastRun, which the next run reads as
 * its starting point.
 */
using log4net;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Install;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.IO.Ports;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using MySql.Data.MySqlClient;
using zkemkeeper;
using System.Data.OleDb;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Renci.SshNet;
using ralroNor;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Runs straight through with no outer try. An exception thrown outside the per-day try
        /// block leaves IsDownloadLogsRunning set and SendAttLogLastRun unsaved, because both are
        /// updated only at the very end.
        /// </summary>
        private void backgroundWorker_AttendanceLogs_DoWork()
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            // Loads the collector settings; the empty string argument is passed as is. The window,
            // formats, path and FTP choices below all come from this object, but the single-file
            // options are read from objDataCollectorService2 instead.
            DataCollectorService objDataCollectorService = settingsDAL.GetDataCollectorServiceDetails("");
            // The stored last-run text may carry a "Last Run at " prefix, which is stripped so
            // Convert.ToDateTime can parse the rest with the current culture. Text that still
            // fails to parse throws out of the method.
            string date = objDataCollectorService.SendAttLogLastRun.Replace("Last Run at ", "");
            DateTime Fromdate = Convert.ToDateTime(date);
            var Todate = Fromdate.Date;
            log.Info("{" + DateTime.Now.ToString() + "}Collect and Export Attendance Logs Started");
            Fromdate = Convert.ToDateTime(date);
            // Only the calendar date of the last run is kept. A run that ended mid-afternoon
            // therefore restarts from the beginning of that day, and that whole day is
            // recalculated and exported again.
            Fromdate = Fromdate.Date;
            log.Info("{" + DateTime.Now.ToString() + "}CBackDaysRecalculation-" + objDataCollectorService.BackDaysRecalculation);
            if (objDataCollectorService.BackDaysRecalculation > 0)
            {
                // Widens the window backwards. Example: a last run on day D with
                // BackDaysRecalculation 3 gives a start of D-3, so D-3 through the end day are
                // recalculated and exported. Zero or negative values leave the start at D.
                Fromdate = Fromdate.AddDays(-objDataCollectorService.BackDaysRecalculation);
            }
            // The window ends today. With StartFromLastRunForAttLogs true it ends yesterday
            // instead, so the current, still running day is left out. Example: run on day T with
            // start D gives D..T, or D..T-1 with the flag.
            Todate = DateTime.Now.Date;
            if (Convert.ToBoolean(objDataCollectorService.StartFromLastRunForAttLogs))
            {
                Todate = Todate.AddDays(-1);
            }
            // A start in year 1900 or 3000 is replaced by a date one month ahead. That date is
            // later than either possible end day, so the day-by-day export loop below runs zero
            // times. Recalculation and the parallel copy are still called with that future start.
            if (Fromdate.Year == 1900 || Fromdate.Year == 3000)
            {
                Fromdate = DateTime.Now.AddMonths(1);
            }

            // Recalculation bounds as text: the start day gets 00:00:01 and the end day 23:59:59,
            // so whole days are covered. Example: start D and end T become "D 00:00:01" and "T
            // 23:59:59" in yyyy-MM-dd form.
            date = Fromdate.ToString("yyyy-MM-dd") + " 00:00:01";
            string ToDate = Todate.ToString("yyyy-MM-dd") + " 23:59:59";
            // Raw separator setting. It is compared further down against the names Comma, Tab,
            // Space and None, and only the file-export branch turns it into an actual character.
            string attFieldSeparator = objDataCollectorService.AttFieldSeparator;
            string attFileNameFormat = objDataCollectorService.AttFileNameFormat;
            // AttIsPrefix equal to 1 puts AttPrefixText in front of each day's file name; any
            // other value adds nothing.
            int attIsPrefix = objDataCollectorService.AttIsPrefix;
            string attPrefixText = objDataCollectorService.AttPrefixText;
            // The extension picks the writer: any extension containing xls goes through
            // StringBuilderToXLS, and every other one is written as plain text.
            string attFileExtension = objDataCollectorService.AttFileExtension;
            string oExportAttlogsPath = objDataCollectorService.ExportAttlogsPath;
            int isAttShowHeader = 0;
            // Header-line switch from MasterSettings. A value of 0 leaves the column header line
            // out of every file, and any other value keeps it, through the Convert.ToBoolean test
            // further down.
            isAttShowHeader = settingsDAL.GetSettingsScalerInt("MasterSettings", "IsAttShowHeader", "");
            EmployeeDAL employeeDAL = new EmployeeDAL();
            string EmpIds = "", DeptIds = "", CatIds = "";
            // Fills the employee, department and category id lists by ref. They are handed to
            // CalculateAttendance to scope the recalculation.
            employeeDAL.GetEmployeeIdsDepartmentIds("", ref EmpIds, ref DeptIds, ref CatIds, "");
            AttMonthDAL attMonthDAL = new AttMonthDAL();
            // The lock check receives the recalculation start string as both arguments. When it
            // reports locked, recalculation is skipped and only logged, but the export below still
            // runs over the rows already stored.
            bool isAttLocked = attMonthDAL.IsAttendanceLocked(date, date);
            if (isAttLocked)
            {
                log.Info("{" + DateTime.Now.ToString() + "}Message - Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
            }
            else
            {
                var dtime = Convert.ToDateTime(date);
                var dyear = dtime.Year;
                if (dyear.Equals(1900))
                {
                    dtime = DateTime.Now;
                    dtime = dtime.AddMonths(-1);
                    date = dtime.ToString("yyyy-MM-dd");
                }
                log.Info("{" + DateTime.Now.ToString() + "}FromDate-" + date + " and ToDate-" + ToDate);
                // One CalculateAttendance object serves the whole window. The loop below
                // recalculates each employee over the same from/to strings, passing false as the
                // last argument every time.
                CalculateAttendance attendance = new CalculateAttendance(date, ToDate, DeptIds, EmpIds, CatIds);
                log.Info("{" + DateTime.Now.ToString() + "}Calculate Attedance Started");
                List<string> EmployeeErrorList = new List<string>();

                // Empty codes returned by GetDistinctEmployeeIds are skipped; every other code is
                // recalculated in turn before any export starts.
                foreach (string employeeCode in employeeDAL.GetDistinctEmployeeIds())
                {
                    if (employeeCode != "")
                        attendance.CalculateEmployeeAttendance(date, ToDate, employeeCode, false);
                }
                log.Info("{" + DateTime.Now.ToString() + "}Calculate Attedance Ended");

            }
            bool isExportAttendanceLogs = true;
            // objParallelAttExport is a field kept across runs and created on first use. Its
            // IsParallelAttExport value chooses between copying rows to the parallel store and
            // writing files.
            if (objParallelAttExport == null)
            {
                objParallelAttExport = new ParallelAttExport();
            }
            // Parallel mode replaces file export entirely: this branch writes no file and makes no
            // FTP upload.
            if (Convert.ToBoolean(objParallelAttExport.IsParallelAttExport) == true)
            {
                log.Info("{" + DateTime.Now.ToString() + "}parallel Export Att Logs Started");
                DataGridDAL dataGridDAL = new DataGridDAL();
                // The filter and both date arguments name only the start day. Parallel mode
                // therefore copies that single day's calculated rows, not the whole window.
                string filterString = "AttendanceDate between #" + Fromdate.ToString("yyyy-MM-dd") + " 00:00# and #" + Fromdate.ToString("yyyy-MM-dd") + " 23:59:59#";
                DataTable dtCalculateAttList = dataGridDAL.getDataGridRecords("AttendanceLogs", filterString, Fromdate.ToString("yyyy-MM-dd"), Fromdate.ToString("yyyy-MM-dd"), "");
                foreach (DataRow dataTableRow in dtCalculateAttList.Rows)
                {
                    // Each row is passed column by column as strings. A result lacking any of
                    // these columns makes the indexer throw, and since this loop has no try, the
                    // exception ends the whole method.
                    InsertParallelDatabaseAttLogs(dataTableRow["AttendanceDate"].ToString(), dataTableRow["EmployeeCode"].ToString(), dataTableRow["ShiftCode"].ToString(), dataTableRow["BeginTime"].ToString(), dataTableRow["EndTime"].ToString(), dataTableRow["InTime"].ToString(), dataTableRow["OutTime"].ToString(), dataTableRow["LateBy"].ToString(), dataTableRow["EarlyBy"].ToString(), dataTableRow["TotalDuration"].ToString(), dataTableRow["Duration"].ToString(), dataTableRow["OverTime"].ToString(), dataTableRow["StatusCode"].ToString(), dataTableRow["AttStatus"].ToString(), dataTableRow["EmployeeName"].ToString(), dataTableRow["DepartmentSName"].ToString(), dataTableRow["Location"].ToString(), dataTableRow["PunchDirections"].ToString());
                }
                log.Info("{" + DateTime.Now.ToString() + "}parallel Export Att Logs End");


            }
            else
            {
                // File export needs a non-empty ExportAttlogsPath. With an empty path nothing is
                // exported, and the method goes straight to clearing the flag and saving the last
                // run.
                if (isExportAttendanceLogs == true && oExportAttlogsPath != "")
                {
                    log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs started");

                    // Maps the separator name to the character written between values. Any other
                    // value, None included, is kept as literal text and handled when the file text
                    // is finished, where None becomes an empty separator.
                    if (objDataCollectorService.AttFieldSeparator == "Comma")
                    {
                        attFieldSeparator = ",";
                    }
                    else if (objDataCollectorService.AttFieldSeparator == "Tab")
                    {
                        attFieldSeparator = "	";
                    }
                    else if (objDataCollectorService.AttFieldSeparator == "Space")
                    {
                        attFieldSeparator = " ";
                    }
                    // Three strings are built in step from the enabled report fields.
                    // AttIncludeHeaders is the visible header line, AttIncludeHeadersField is the
                    // list of column names that drives each data row, and CSVHeaders keeps the raw
                    // header text so reserved fields can recover their fixed value.
                    string AttIncludeHeaders = "";
                    string AttIncludeHeadersField = "";
                    string AttHeadersField = "";
                    string attNoRecord = "";
                    string CSVHeaders = "";
                    // Report layout settings. Field1 to Field34 describe the candidate columns in
                    // output order; the other members hold the serial start, the date formats and
                    // the replacement texts for empty durations and times.
                    ExcelAttendanceLogs_Report AttLogsCustomizeReport = settingsDAL.GetAttendanceCustomizeReportSettingsDetails();
                    // A field is enabled when its text contains "true$", ignoring case. The text
                    // is read as flag$column$header, so Split('$')[1] is the column and [2] the
                    // header. Example: "True$ReservedField1$Plant^P01" gives column ReservedField1
                    // and header Plant^P01. An enabled field with fewer than three $ parts makes
                    // the [2] index throw.
                    if (AttLogsCustomizeReport.Field1.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field1.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field1.Split('$')[1].ToString();
                        // Reserved fields are not table columns, and their header has the form
                        // label^value. Only the label goes into the visible header line, while
                        // CSVHeaders keeps the whole text so each row can output the value. With
                        // the example above, the header shows Plant and every row gets P01.
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        // CSVHeaders gains exactly one entry per enabled field, as
                        // AttIncludeHeadersField does, which lets the row loop use one index into
                        // both lists. The pairing holds only while header texts contain no commas.
                        CSVHeaders += Header + ",";
                    }
                    // Field2 to Field34 repeat the same parse. The field number fixes the column
                    // position, so disabling a field moves every later column one place left.
                    if (AttLogsCustomizeReport.Field2.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field2.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field2.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field3.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field3.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field3.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field4.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field4.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field4.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field5.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field5.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field5.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field6.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field6.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field6.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field7.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field7.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field7.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field8.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field8.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field8.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field9.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field9.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field9.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field10.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field10.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field10.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field11.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field11.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field11.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field12.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field12.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field12.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field13.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field13.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field13.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field14.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field14.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field14.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field15.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field15.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field15.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field16.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field16.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field16.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field17.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field17.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field17.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field18.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field18.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field18.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field19.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field19.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field19.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field20.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field20.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field20.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field21.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field21.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field21.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field22.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field22.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field22.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field23.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field23.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field23.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field24.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field24.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field24.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field25.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field25.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field25.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field26.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field26.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field26.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }

                    if (AttLogsCustomizeReport.Field27.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field27.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field27.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field28.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field28.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field28.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field29.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field29.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field29.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field30.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field30.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field30.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field31.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field31.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field31.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field32.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field32.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field32.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field33.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field33.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field33.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    if (AttLogsCustomizeReport.Field34.ToLower().Contains("true$"))
                    {
                        string Header = AttLogsCustomizeReport.Field34.Split('$')[2].ToString();
                        string CFHeaders = AttLogsCustomizeReport.Field34.Split('$')[1].ToString();
                        if (CFHeaders.Contains("ReservedField") == false)
                        {
                            AttIncludeHeaders += Header + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }
                        else
                        {
                            AttIncludeHeaders += Header.Split('^')[0] + ",";
                            AttIncludeHeadersField += CFHeaders + ",";
                        }

                        CSVHeaders += Header + ",";
                    }
                    // Drops the comma left after the last enabled header, then ends the line with
                    // a newline so data rows start on the next line. With no field enabled, the
                    // header is just a newline.
                    if (AttIncludeHeaders.EndsWith(","))
                    {
                        AttIncludeHeaders = AttIncludeHeaders.Remove(AttIncludeHeaders.LastIndexOf(","));
                    }

                    AttIncludeHeaders += Environment.NewLine;

                    // The field-name list is trimmed the same way. CSVHeaders keeps its trailing
                    // comma and so an empty last entry, which the row loop never reaches because
                    // the field-name list has one entry fewer.
                    if (AttIncludeHeadersField.EndsWith(","))
                    {
                        AttIncludeHeadersField = AttIncludeHeadersField.Remove(AttIncludeHeadersField.LastIndexOf(","));
                    }
                    string CSVSlNoHeaders = "Date" + attFieldSeparator + "Employee Code" + attFieldSeparator + "Employee Name" + attFieldSeparator + "Company" + attFieldSeparator + "Department" + attFieldSeparator + "Category" + attFieldSeparator + "Degination" + attFieldSeparator + "Grade" + attFieldSeparator + "Team" + attFieldSeparator + "Shift" + attFieldSeparator + "In Time" + attFieldSeparator + "Out Time" + attFieldSeparator + "Duration" + attFieldSeparator + "Late By" + attFieldSeparator + "Early By" + attFieldSeparator + "Status" + attFieldSeparator + "Punch Records" + attFieldSeparator + "Overtime";
                    DataGridDAL dataGridDAL = new DataGridDAL();
                    // Both bounds become midnight here. This also drops the time part carried by a
                    // start pushed a month ahead, so the loop compares whole days.
                    Fromdate = Fromdate.Date;
                    Todate = Todate.Date;
                    log.Info("{" + DateTime.Now.ToString() + "}DateTimeFromDate-" + Fromdate.ToString() + " and DateTimeToDate-" + Todate.ToString());
                    // The single-file options come from the objDataCollectorService2 field, not
                    // from the settings object loaded at the top of this method.
                    bool isMakeSinglefileAttLogs = objDataCollectorService2.IsMakeSinglefileAttLogs;
                    string SinglefileAttLogs_FileName = objDataCollectorService2.SinglefileAttLogs_FileName;
                    StringBuilder AttLogs_csvAttendanceData = new StringBuilder();
                    // Collects every written row of every day for the optional combined file.
                    // Unlike the per-day buffer, it is never reset.
                    StringBuilder AttLogs_allAttendanceData = new StringBuilder();
                    // One iteration per day, with both ends included. Example: start D-2 and end D
                    // give three day files. A failure on one day is logged, and the loop moves on
                    // to the next day.
                    while (Fromdate <= Todate)
                    {
                        string CSVSlNoAttendanceData = "";
                        string AttLogs_csvAttendanceDatapart1 = "";
                        // The day buffer is reset every day. Rows from all days also keep adding
                        // to one buffer, which is written after the loop in single-file mode.
                        AttLogs_csvAttendanceData = new StringBuilder();
                        log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs started for date-" + Fromdate.ToString());
                        // Serial numbers restart at SlNoStartFrom for each day and are incremented
                        // before use, so a start of 0 numbers the rows 1, 2, 3. The combined file
                        // therefore also restarts numbering at each day.
                        int SLValue = Convert.ToInt32(AttLogsCustomizeReport.SlNoStartFrom);
                        // Stays empty if the try fails before the name is built, and that empty
                        // path is then what the FTP step below receives.
                        string attFilenameAndPath = "";
                        try
                        {
                            // Name parts: export folder, the optional prefix, the exported day
                            // joined to the current clock time and formatted with
                            // AttFileNameFormat, then the extension. The date in the name is the
                            // day being exported, not today. A format without hours and minutes
                            // gives a rerun the same name as the earlier file.
                            attFilenameAndPath = oExportAttlogsPath + @"\" + (attIsPrefix == 1 ? attPrefixText : "") + Convert.ToDateTime(Fromdate.Date.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm")).ToString(attFileNameFormat) + "." + attFileExtension;
                            string filterString = "AttendanceDate between #" + Fromdate.ToString("yyyy-MM-dd") + " 00:00# and #" + Fromdate.ToString("yyyy-MM-dd") + " 23:59:59#";
                            // Reads the calculated rows for this one day. The columns used below
                            // (BeginTime, EndTime, InTimeDateTime, OutTimeDateTime, the HHMM
                            // durations and whatever the report fields name) must exist in the
                            // result.
                            DataTable dtCalculateAttList = dataGridDAL.getDataGridRecords("AttendanceLogs", filterString, Fromdate.ToString("yyyy-MM-dd"), Fromdate.ToString("yyyy-MM-dd"), "");
                            DesignationDAL objDesignationDAL = new DesignationDAL();
                            objDesignationDAL.GetDesignations();
                            EmploymentTypeDAL objEmploymentTypeDAL = new EmploymentTypeDAL();
                            objEmploymentTypeDAL.GetEmploymentType();
                            GradeDAL objGradeDAL = new GradeDAL();
                            objGradeDAL.GetGrade();
                            TeamDAL objTeamDAL = new TeamDAL();
                            objTeamDAL.GetTeam();

                            log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs Reports Columns are-" + AttIncludeHeadersField);
                            string InTimeDateTime = "";
                            string OutTimeDateTime = "";
                            // Builds one output line per row by walking the enabled field names in
                            // order and appending each value followed by a comma. The commas
                            // become the chosen separator only once the whole day's text is
                            // finished.
                            foreach (DataRow dataTableRow in dtCalculateAttList.Rows)
                            {
                                CSVSlNoAttendanceData = "";
                                SLValue = SLValue + 1;
                                // i counts positions in the field-name list, blank ones included,
                                // so it always equals the matching index in CSVHeaders.
                                int i = 0;
                                DateTime AttendanceDate = Convert.ToDateTime(dataTableRow["AttendanceDate"]);
                                string AttDate = AttendanceDate.ToString("yyyy-MM-dd");
                                // Shift begin and end are stored as times of day. Joining them to
                                // the attendance date gives full date-times that can be compared
                                // and measured.
                                DateTime ShiftBeginTime = Convert.ToDateTime(AttDate + " " + dataTableRow["BeginTime"].ToString());
                                DateTime ShiftEndTime = Convert.ToDateTime(AttDate + " " + dataTableRow["EndTime"].ToString());
                                // A missing in or out time becomes a 1900-01-01 marker, which the
                                // discard check below recognises by its year.
                                DateTime AttInTime = Convert.ToDateTime(dataTableRow["InTimeDateTime"] == DBNull.Value ? "1900-01-01" : dataTableRow["InTimeDateTime"].ToString());
                                DateTime AttOutTime = Convert.ToDateTime(dataTableRow["OutTimeDateTime"] == DBNull.Value ? "1900-01-01" : dataTableRow["OutTimeDateTime"].ToString());
                                // A shift whose begin is later than its end crosses midnight, so
                                // its end is moved to the next day. Example: begin 22:00 and end
                                // 06:00 give an in of 22:00 on the attendance day and an out of
                                // 06:00 the following day, eight hours apart for ShiftHours.
                                if (ShiftBeginTime > ShiftEndTime)
                                {
                                    InTimeDateTime = ShiftBeginTime.ToString("dd-MMM-yyyy HH:mm");
                                    OutTimeDateTime = ShiftEndTime.AddDays(1).ToString("dd-MMM-yyyy HH:mm");
                                }
                                else
                                {
                                    InTimeDateTime = ShiftBeginTime.ToString("dd-MMM-yyyy HH:mm");
                                    OutTimeDateTime = ShiftEndTime.ToString("dd-MMM-yyyy HH:mm");
                                }

                                // When the IsDiscardAttLog app setting is present and true, a row
                                // missing its in or out time is left out of both the day file and
                                // the combined file. The serial number was already advanced, so a
                                // dropped row leaves a gap in the numbering. A setting value that
                                // is not a boolean makes Convert.ToBoolean throw.
                                if (!(ConfigurationManager.AppSettings["IsDiscardAttLog"] != null && Convert.ToBoolean(ConfigurationManager.AppSettings["IsDiscardAttLog"]) && (AttInTime.Year == 1900 || AttOutTime.Year == 1900)))
                                {

                                    foreach (string headerFieldName in AttIncludeHeadersField.Split(','))
                                    {
                                        // Blank names add nothing to the line but still advance i,
                                        // which keeps the reserved-field lookup aligned.
                                        if (!String.IsNullOrWhiteSpace(headerFieldName))
                                        {
                                            // SerialNumber is not a table column; it writes the
                                            // day's running counter.
                                            if (headerFieldName == "SerialNumber")
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + SLValue.ToString() + ",";
                                            else if (headerFieldName == "Duration")
                                            {
                                                // A stored duration of "0" is replaced by the
                                                // configured WorkDurationNullValue text. Any other
                                                // value is converted to a number and formatted by
                                                // ConvertMinuteToProperFormat. LateBy and EarlyBy
                                                // below follow the same rule with their own
                                                // replacement texts.
                                                if (dataTableRow["Duration"].ToString() == "0")
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + AttLogsCustomizeReport.WorkDurationNullValue + ",";
                                                }
                                                else
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + ConvertMinuteToProperFormat(Convert.ToDouble(dataTableRow["Duration"])) + ",";
                                                }
                                            }
                                            else if (headerFieldName == "LateBy")
                                            {
                                                if (dataTableRow["LateBy"].ToString() == "0")
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + AttLogsCustomizeReport.LateByNullValue + ",";
                                                }
                                                else
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + ConvertMinuteToProperFormat(Convert.ToDouble(dataTableRow["LateBy"])) + ",";
                                                }

                                            }
                                            else if (headerFieldName == "EarlyBy")
                                            {
                                                if (dataTableRow["EarlyBy"].ToString() == "0")
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + AttLogsCustomizeReport.EarlyByNullValue + ",";
                                                }
                                                else
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + ConvertMinuteToProperFormat(Convert.ToDouble(dataTableRow["EarlyBy"])) + ",";
                                                }

                                            }
                                            else if (headerFieldName == "AttendanceDate")
                                            {
                                                // The attendance date uses the report's own
                                                // AttDateFormat, independent of the file-name
                                                // format.
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + Convert.ToDateTime(dataTableRow["AttendanceDate"]).ToString(AttLogsCustomizeReport.AttDateFormat) + ",";
                                            }
                                            else if (headerFieldName == "StatusCode")
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["StatusCode"].ToString().Replace("¾", "3/4").Replace("½", "1/2").Replace("¼", "1/4") + ",";
                                            else if (headerFieldName == "CardNumber")
                                            {
                                                // Card numbers are looked up through employeeDAL by
                                                // EmployeeCodeInDevice, which makes one
                                                // GetRFIDByEmployeeCodeInDevice call for each
                                                // exported row.
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + employeeDAL.GetRFIDByEmployeeCodeInDevice(dataTableRow["EmployeeCodeInDevice"].ToString()) + ",";
                                            }
                                            else if (headerFieldName == "ShiftHours")
                                            {

                                                // Uses the shift span prepared above, in hours, so
                                                // an overnight shift is measured forward across
                                                // midnight.
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + CommonFunction.DateDiff(ralroNor.DateInterval.Hour, InTimeDateTime, OutTimeDateTime) + ",";
                                               
                                            }
                                            else if (headerFieldName == "InTimeDateTime")
                                            {
                                                // An InTime text of "00:00" counts as no in punch
                                                // and gets AttInTimeNullValue. Otherwise the full in
                                                // date and time is printed with InDateTimeFormat.
                                                // The out branch below mirrors this with its own
                                                // format and replacement text.
                                                if (dataTableRow["InTime"].ToString() == "00:00")
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + AttLogsCustomizeReport.AttInTimeNullValue + ",";
                                                }
                                                else
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + Convert.ToDateTime(dataTableRow["InTimeDateTime"]).ToString(AttLogsCustomizeReport.InDateTimeFormat) + ",";
                                                }
                                            }
                                            else if (headerFieldName == "OutTimeDateTime")
                                            {
                                                if (dataTableRow["OutTime"].ToString() == "00:00")
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + AttLogsCustomizeReport.AttOutTimeNullValue + ",";
                                                }
                                                else
                                                {
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + Convert.ToDateTime(dataTableRow["OutTimeDateTime"]).ToString(AttLogsCustomizeReport.OutDateTimeFormat) + ",";
                                                }
                                            }
                                            else if (headerFieldName == "InTime")
                                            {
                                                // The plain InTime column keeps its stored text,
                                                // with "00:00" swapped for AttInTimeFieldNullValue,
                                                // a setting separate from the one used for the
                                                // date-time column.
                                                string InTimeFieldValue = dataTableRow["InTime"].ToString();
                                                if (InTimeFieldValue == "00:00")
                                                { InTimeFieldValue = AttLogsCustomizeReport.AttInTimeFieldNullValue; }
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + InTimeFieldValue + ",";
                                            }
                                            else if (headerFieldName.Equals("OutTime"))
                                            {
                                                string OutTimeFieldValue = dataTableRow["OutTime"].ToString();
                                                if (OutTimeFieldValue == "00:00")
                                                { OutTimeFieldValue = AttLogsCustomizeReport.AttOutTimeFieldNullValue; }
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + OutTimeFieldValue + ",";
                                            }
                                            else if (headerFieldName == "EarlyIN")
                                            {
                                                // Minutes between InTime and BeginTime as computed
                                                // by CommonFunction.DateDiff. Only a positive result
                                                // is formatted with ConvertMinuteToProperFormat;
                                                // zero or a negative result prints "00:00".
                                                double EarlyIN = CommonFunction.DateDiff(ralroNor.DateInterval.Minute, dataTableRow["InTime"].ToString(), dataTableRow["BeginTime"].ToString()); ;
                                                string OutTimeFieldValue = ConvertMinuteToProperFormat(EarlyIN);
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + (EarlyIN > 0 ? OutTimeFieldValue.ToString() : "00:00") + ",";
                                            }
                                            else if (headerFieldName == "TotalDuration")
                                            {
                                                // TotalDuration is read from the preformatted
                                                // TotalDurationInHHMM column rather than from the
                                                // column the field names.
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["TotalDurationInHHMM"].ToString() + ",";
                                            }
                                            else if (headerFieldName == "Duration")
                                            {
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["DurationHHMM"].ToString() + ",";
                                            }
                                            else if (headerFieldName == "PunchRecords")
                                            {
                                                // Punch lists can hold commas, which are turned into
                                                // semicolons so the lists do not split into extra
                                                // columns when commas become the separator. The
                                                // three list columns below do the same.
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["PunchRecords"].ToString().Replace(",", ";") + ",";
                                            }
                                            else if (headerFieldName == "PunchDirections")
                                            {
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["PunchDirections"].ToString().Replace(",", ";") + ",";
                                            }
                                            else if (headerFieldName == "PunchDevicesName")
                                            {
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["PunchDevicesName"].ToString().Replace(",", ";") + ",";
                                            }
                                            else if (headerFieldName == "ReportPunchRecords")
                                            {
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow["ReportPunchRecords"].ToString().Replace(",", ";") + ",";
                                            }
                                            else if (headerFieldName.Contains("ReservedField") == true)
                                            {
                                                // Takes the raw header at the same position i and
                                                // prints the part after '^'. Example: a raw header
                                                // Plant^P01 gives P01 on every row. A raw header
                                                // with no '^' makes [1] throw, and the catch below
                                                // then logs the error and that day's file is not
                                                // written.
                                                string CSVHeader = CSVHeaders.Split(',')[i];
                                                if (String.IsNullOrWhiteSpace(CSVHeader))
                                                { }
                                                else
                                                {
                                                    string hearderString = CSVHeader.Split('^')[0];
                                                    string objValue = CSVHeader.Split('^')[1];
                                                    CSVSlNoAttendanceData = CSVSlNoAttendanceData + objValue + ",";
                                                }


                                            }
                                            else
                                            {
                                                // Any other field name is read directly as a column
                                                // of the row, with quotes and commas stripped so the
                                                // value cannot break the delimited line. A name that
                                                // is not a column makes the indexer throw, and that
                                                // day's file is not written.
                                                CSVSlNoAttendanceData = CSVSlNoAttendanceData + dataTableRow[headerFieldName].ToString().Trim().Replace("\"", "").Replace(",", "") + ",";
                                            }

                                        }
                                        i++;
                                    }
                                    // Removes the comma after the last value. The finished line
                                    // then goes to both the day buffer and the combined buffer.
                                    if (CSVSlNoAttendanceData.EndsWith(","))
                                    {
                                        CSVSlNoAttendanceData = CSVSlNoAttendanceData.Remove(CSVSlNoAttendanceData.LastIndexOf(","));
                                    }
                                    AttLogs_csvAttendanceData.AppendLine(CSVSlNoAttendanceData);
                                    AttLogs_allAttendanceData.AppendLine(CSVSlNoAttendanceData);
                                }

                            }
                            // With headers switched off, the header text is cleared for good.
                            // Later days and the combined file are therefore also written without
                            // it.
                            if (Convert.ToBoolean(isAttShowHeader) == false)
                            {
                                AttIncludeHeaders = "";
                            }
                            AttLogs_csvAttendanceDatapart1 = AttIncludeHeaders + AttLogs_csvAttendanceData.ToString();
                            // None means values are joined with nothing between them. The variable
                            // is changed in place and stays empty for the following days and the
                            // combined file.
                            if (attFieldSeparator == "None")
                            {
                                attFieldSeparator = "";
                            }
                            // Every comma in the header and data becomes the chosen separator,
                            // which is why values had their commas removed or replaced. Example:
                            // with Tab, "E01,A,08:55" becomes three tab-separated values. Comma
                            // leaves the text unchanged, and any separator name not mapped above
                            // is inserted literally.
                            AttLogs_csvAttendanceDatapart1 = AttLogs_csvAttendanceDatapart1.Replace(",", attFieldSeparator);
                            // Contains("xls") also matches "xlsx", so both extensions take this
                            // first branch to StringBuilderToXLS. Any other extension is written
                            // as plain text by File.WriteAllText, which replaces a file of the
                            // same name.
                            if (attFileExtension.ToLower().Contains("xls"))
                            {
                                StringBuilderToXLS(attFilenameAndPath, AttLogs_csvAttendanceDatapart1);
                            }
                            else if (attFileExtension.ToLower().Contains("xlsx"))
                            {
                                StringBuilderToXLS(attFilenameAndPath, AttLogs_csvAttendanceDatapart1);
                            }
                            else
                            {
                                File.WriteAllText(attFilenameAndPath, AttLogs_csvAttendanceDatapart1);
                            }
                            log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs end for date-" + Fromdate.ToString());
                        }
                        catch (Exception ex)
                        {
                            // An error on one day is logged, and the loop continues with the next
                            // day. Rows already appended to the combined buffer for that day stay
                            // there.
                            WriteErrorlog(ex);
                        }
                        // The FTP upload sits outside the try, so it is attempted for every day
                        // whether or not the file was written, using whatever path was built for
                        // that day.
                        if (Convert.ToBoolean(objDataCollectorService.IsFTPUpload))
                        {
                            log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs Upload to FTP started for date-" + Fromdate.ToString());
                            UploadLogsFileToFTP(attFilenameAndPath, "FTPAttendanceLogsPath");
                            log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs Upload to FTP end for date-" + Fromdate.ToString());
                        }
                        Fromdate = Fromdate.AddDays(1);
                    }
                    // The combined file holds every kept row of the window under one header line.
                    // Serial numbers restart with each day, as in the day files.
                    if (isMakeSinglefileAttLogs)
                    {
                        // Starts with the header line as the day loop left it, so it is empty when
                        // headers are switched off.
                        string AttLogs_csvAttendanceData2 = AttIncludeHeaders + AttLogs_allAttendanceData.ToString();
                        if (attFieldSeparator == "None")
                        {
                            attFieldSeparator = "";
                        }
                        AttLogs_csvAttendanceData2 = AttLogs_csvAttendanceData2.Replace(",", attFieldSeparator);
                        // The combined file name carries no date. Any existing file is deleted
                        // first, so after each run the file holds only the current window.
                        string singleAttFilenameAndPath = oExportAttlogsPath + @"\" + SinglefileAttLogs_FileName + "." + attFileExtension;
                        if (File.Exists(singleAttFilenameAndPath))
                        {
                            File.Delete(singleAttFilenameAndPath);
                        }
                        // Same extension handling as the day files: anything containing xls goes
                        // to StringBuilderToXLS, everything else is written as text.
                        if (attFileExtension.ToLower().Contains("xls"))
                        {
                            StringBuilderToXLS(singleAttFilenameAndPath, AttLogs_csvAttendanceData2);
                        }
                        else if (attFileExtension.ToLower().Contains("xlsx"))
                        {
                            StringBuilderToXLS(singleAttFilenameAndPath, AttLogs_csvAttendanceData2);
                        }
                        else
                        {
                            File.WriteAllText(singleAttFilenameAndPath, AttLogs_csvAttendanceData2);
                        }
                        log.Info("{" + DateTime.Now.ToString() + "}Export to Excel AttendanceLogs end for Single File");

                    }
                }

            }
            // Clears the shared IsDownloadLogsRunning flag. There is no finally, so this line is
            // reached only when nothing above threw.
            IsDownloadLogsRunning = false;
            // Stores the current time as the new last run. The next call parses it at the top and
            // keeps only its date, so the next window starts on this run's day, minus any back
            // days.
            SaveLastRunSettings("SendAttLogLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            log.Info("{" + DateTime.Now.ToString() + "}Collect and Export Attendance Logs End");



        }


    }


}

/*
 * Web page for a monthly shift register, where the user picks a month and year and can download a
 * blank CSV template, export the shift codes already assigned, or upload a filled CSV to assign
 * them. The template and the export share one header layout: three employee columns, then one "dd
 * ddd" column per day of the chosen month. On import, the header line is parsed into a list of
 * column titles, and each later data cell is matched to its day by column position. The signed-in
 * user is read from Session["objSystemUser"]. Export and template hand their file to
 * Reports/ExcelExportReport.aspx through Session["objGlobalReportViewerClass"] and a client-side
 * redirect.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections;

using Telerik.Web.UI;

public partial class ImportEmployeeShiftMonthWise : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The dropdowns are filled and set to the current month only on the first request, so a
        // postback keeps the month and year the user picked.
        if (!IsPostBack)
        {
            CommonFunction.LoadMonth(ref drp_Month);
            CommonFunction.LoadYear(ref drp_Year);

            // The month is set as a two-digit value such as "03". The export and import join
            // SelectedValue straight into "yyyy-MM-dd" strings, so they rely on this form.
            drp_Month.SelectedValue = DateTime.Now.ToString("MM");
            drp_Year.SelectedValue = DateTime.Now.ToString("yyyy");
        }
    }

    private void WriteLog(string Message)
    {
    }

    protected void btn_Import_OnClick(Object sender, EventArgs e)
    {
        try
        {
            // Any exception ends the import and shows its message. Rows saved before the failure
            // stay saved.
            ImportEmployeesShiftDetails();
        }
        catch (Exception ex1)
        {
            WriteLog(ex1.Message);
            WriteLog(ex1.StackTrace);
            MessageBox(ex1.Message);
        }
    }

    /// <summary>
    /// Returns a comma-joined list of EmployeeIds, such as "12,15,40", for working employees linked
    /// to the user in EmployeeReportingManagers. If the user has none, it falls back to every
    /// employee with Status 'Working'. If both queries return no rows, it returns an empty string.
    /// </summary>
    private string GetEmployeeIds(int UserId)
    {
        string EmployeeIds = "";

        DataGridDAL objDataGridDAL = new DataGridDAL();

        string sqlString = "select Employees.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where Status='Working' and userid=" + UserId;

        DataTable DT = new DataTable();

        DT = objDataGridDAL.getDataGridRecordsWithSQL(sqlString, "");

        if (DT.Rows.Count == 0)
        {
            DT = objDataGridDAL.getDataGridRecordsWithMaxRecords("Employee", "Status='Working'", 0, "", "", "");
        }

        StringBuilder SBEmployees = new StringBuilder();

        foreach (DataRow DR in DT.Rows)
        {
            SBEmployees.Append(DR["EmployeeId"].ToString() + ",");
        }

        EmployeeIds = SBEmployees.ToString();

        // The loop leaves a comma after every id, so the last one is cut off here: "12,15,"
        // becomes "12,15".
        if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
        {
            EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));
        }

        return EmployeeIds;
    }

    /// <summary>
    /// Builds the CSV header for the selected month, with the same text as the template in
    /// lnk_FileFormat_Click. For example, March 2024 gives "EmployeeCode,EmployeeName,Location,01
    /// Fri,...,31 Sun,". The day names come from "ddd" in the current culture, and the line ends
    /// with a comma.
    /// </summary>
    private string GetHeaderString()
    {
        string Header = "EmployeeCode,EmployeeName,Location,";

        DateTime OrgStartDate = new DateTime(Convert.ToInt32(drp_Year.SelectedValue), Convert.ToInt32(drp_Month.SelectedValue), 1);

        // Moving to the first of the next month and back one day gives the last day of the month,
        // whatever its length, so February of a leap year ends on the 29th.
        DateTime OrgEndDate = OrgStartDate.AddMonths(1).AddDays(-1);

        for (DateTime date = OrgStartDate; date <= OrgEndDate; date = date.AddDays(1))
        {
            DateTime dt = Convert.ToDateTime(date);

            string FirstDate = dt.ToString("dd ") + Convert.ToDateTime(date).ToString("ddd");

            Header = Header + FirstDate + ",";
        }
        return Header;
    }

    /// <summary>
    /// Writes one CSV line per distinct employee in the user's list: code, name and location, then
    /// one cell per day holding the ShiftCode in force that day, or an empty cell if there is none.
    /// </summary>
    protected void btn_Export_OnClick(Object sender, EventArgs e)
    {
        SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;

        DataGridDAL objDataGridDAL = new DataGridDAL();

        string strStartDate = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + "01";
        // DaysInMonth supplies the last day, so strEndDate is, for example, "2024-02-29" in a leap
        // year.
        string strEndDate = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + System.DateTime.DaysInMonth(Convert.ToInt32(drp_Year.Text), Convert.ToInt32(drp_Month.SelectedValue.ToString()));

        string EmployeeIds = "";

        EmployeeIds = GetEmployeeIds(objSystemUser.UserId);

        if (EmployeeIds.EndsWith(","))
        {
            EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));
        }

        string strWhrcls = "EmployeeId in (" + EmployeeIds + ")";

        DataTable objEmployeeDataTable = objDataGridDAL.getDataGridRecords("Employee", strWhrcls, "", "", "");

        // ToTable(true, ...) keeps one row per EmployeeId, so an employee is written once even if
        // the Employee query returns several rows for them.
        DataTable dtdept = objEmployeeDataTable.DefaultView.ToTable(true, new string[]  {"EmployeeId"});

        StringBuilder SB = new StringBuilder();

        string head = GetHeaderString();

        SB.AppendLine(head);

        foreach (DataRow dr in dtdept.Rows)
        {
            string DepEmployeeId = dr["EmployeeId"].ToString();

            string TempStr = "";

            DataRow[] objEmployeeRowArray = objEmployeeDataTable.Select("EmployeeId=" + DepEmployeeId);

            // Only the first row matching the id supplies code, name and location.
            DataRow objEmployeeDataRow = objEmployeeRowArray[0];

            TempStr = TempStr + objEmployeeDataRow["EmployeeCode"].ToString() + "," + objEmployeeDataRow["EmployeeName"].ToString() + "," + objEmployeeDataRow["LocationCode"].ToString() + ",";

            DateTime SDate = Convert.ToDateTime(strStartDate);

            DateTime EDate = Convert.ToDateTime(strEndDate);

            DataTable objEmployeeShiftDataTable = new DataTable();

            // The query takes shifts that start or end inside the month, or span the whole month,
            // so ranges that run across the month boundary are still found.
            string sqlString = @"Select EmployeeShift.*,ShiftCode  from EmployeeShift  inner join Shifts on EmployeeShift.ShiftId=Shifts.ShiftId where EmployeeId=" + DepEmployeeId + " and (ShiftDate between #" + SDate.ToString("yyyy-MM-dd") + " 00:00:00# and #" + EDate.ToString("yyyy-MM-dd") + " 23:59:59# or ToDate between #" + SDate.ToString("yyyy-MM-dd") + " 00:0:00# and #" + EDate.ToString("yyyy-MM-dd") + " 23:59:59# or (ShiftDate < #" + SDate.ToString("yyyy-MM-dd") + " 00:00:00# and ToDate > #" + EDate.ToString("yyyy-MM-dd") + " 23:59:59#))";

            DataGridDAL obj = new DataGridDAL();

            objEmployeeShiftDataTable = obj.getDataGridRecordsWithSQL(sqlString, "");

            for (; SDate <= EDate; )
            {
                if (DepEmployeeId != "")
                {
                    // For each day it takes the first fetched shift whose range covers that day.
                    // If several ranges overlap, which one wins depends on the row order of the
                    // query result.
                    DataRow dEmployeeShiftDataRow = objEmployeeShiftDataTable.Select("ShiftDate<='" + Convert.ToDateTime(SDate).ToString("yyyy-MM-dd") + "' and ToDate>='" + Convert.ToDateTime(SDate).ToString("yyyy-MM-dd") + "' and EmployeeId=" + DepEmployeeId + "").FirstOrDefault();

                    if (dEmployeeShiftDataRow != null)
                    {
                        TempStr = TempStr + dEmployeeShiftDataRow["ShiftCode"] + ",";
                    }
                    else
                    {
                        TempStr = TempStr + ",";
                    }

                    SDate = SDate.AddDays(1);
                }
            }

            SB.AppendLine(TempStr);
        }

        // The timestamp, down to the second, keeps each export under its own name. An existing
        // file with the same name is deleted before writing.
        string strFileNameXLS = "EmployeeShiftRegister_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";

        if (System.IO.File.Exists(Server.MapPath("FileUpload_PostedFile//") + strFileNameXLS))
        {
            System.IO.File.Delete(Server.MapPath("FileUpload_PostedFile//") + strFileNameXLS);
        }

        System.IO.File.WriteAllText(Server.MapPath("FileUpload_PostedFile//") + strFileNameXLS, SB.ToString());

        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();

        objGlobalReportViewerClass.ExcelFilePath = "~/FileUpload_PostedFile/" + strFileNameXLS;

        objGlobalReportViewerClass.ExcelFileName = strFileNameXLS;

        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;

        // The browser is sent to the report page, which reads the file details from the session
        // object set just above.
        RadAjaxPanel1.ResponseScripts.Add("window.location.href = 'Reports/ExcelExportReport.aspx'");
    }

    /// <summary>
    /// Saves the upload under a GUID name and splits it on '\n', so each line may still end in
    /// '\r'. Cells are trimmed before use. A line containing "EmployeeCode," or "Employee Code," is
    /// a header and fills SBRowHeader; every other non-blank line is an employee row. Only column
    /// positions below SBRowHeader.Count are read. A row that comes before any header therefore
    /// assigns no shifts, but it still adds to TotalRows.
    /// </summary>
    private void ImportEmployeesShiftDetails()
    {
        SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;

        if (fleup_Path.UploadedFiles.Count > 0)
        {
            UploadedFile objUploadedFile = fleup_Path.UploadedFiles[0];

            string strImportFileName = "ImportEmployeeShift_" + Guid.NewGuid().ToString("N") + ".csv";

            string strImportFilePath = Server.MapPath("FileUpload_PostedFile//" + strImportFileName);

            objUploadedFile.SaveAs(strImportFilePath, true);

            String csvData = System.IO.File.ReadAllText(strImportFilePath);

            var lines = csvData.Split('\n');

            int TotalRows = 0;

            // "$$DayPart" is replaced for each cell by the two-digit day from the header. With
            // year 2024, month "03" and the header "05 Tue", this gives "2024-03-05".
            string DateRange = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + "$$DayPart";

            DataGridDAL obj = new DataGridDAL();

            DataTable objEmployeeDataTable = obj.getDataGridRecords("Employee", "", "", "", "");

            WriteLog("Get objApplicableEmployeeDataTable");

            // The primary key and the sort on EmployeeId let objEmployeeDataView.Find look up
            // employees by id. An id resolved from the CSV that is missing from this table is
            // skipped without an error line and is not counted.
            objEmployeeDataTable.PrimaryKey = new DataColumn[] { objEmployeeDataTable.Columns["EmployeeId"] };

            DataView objEmployeeDataView = new DataView(objEmployeeDataTable);

            objEmployeeDataView.Sort = "EmployeeId";

            StringBuilder sb = new StringBuilder();
            ArrayList SBRowHeader = new ArrayList();

            WriteLog("Get before loop");

            foreach (string eachLine in lines)
            {
                if (!eachLine.Contains("EmployeeCode,") && !eachLine.Contains("Employee Code,") && eachLine.Trim() != "")
                {
                    var SplitCSValue = eachLine.Split(',');

                    bool Contins = CommonFunction.IsContainsSpecialCharacter(eachLine.ToLower());

                    // One row with a special character stops the whole import with a message. Rows
                    // before it are already saved, and no summary is shown.
                    if (Contins)
                    {
                        MessageBox("Employee Code - " + SplitCSValue[0].ToString() + " Contains Special character. Special characters are not allowed due to security reason.");
                        return;
                    }

                    string EmployeeCode = SplitCSValue[0].ToString();
                    string EmployeeLocation = SplitCSValue[2].ToString();

                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    int EmployeeId;

                    // Column 0 (code) and column 2 (location) together pick the employee. Column
                    // 1, the name, is not read.
                    EmployeeId = objEmployeeDAL.GetEmployeeIdByEmployeeCodeLocation(EmployeeCode, EmployeeLocation);

                    if (EmployeeId == 0)
                    {
                        // Unknown codes are collected and reported after the loop, and the rest of
                        // the file is still processed.
                        sb.AppendLine("EmployeeCode - " + EmployeeCode + " is not exists");
                    }
                    else
                    {
                        int index = objEmployeeDataView.Find(EmployeeId);

                        if (index != -1)
                        {
                            WriteLog("after indi loop");

                            EmployeeShiftDAL objEmployeeShiftDAL;

                            // Data cells start at column 3, after code, name and location, and
                            // line up with the header titles at the same index.
                            for (int i = 3; i < SBRowHeader.Count; i++)
                            {
                                string Shift = SplitCSValue[i].ToString().Trim();

                                if (!string.IsNullOrWhiteSpace(Shift))
                                {
                                    ShiftDAL objShiftDAL = new ShiftDAL();

                                    objEmployeeShiftDAL = new EmployeeShiftDAL();

                                    string Shifrtid = objShiftDAL.GetShiftIdByShiftCode(Shift);

                                    // The part after the last space (the weekday) is cut off, so
                                    // "05 Tue" gives "05".
                                    string DayPart = SBRowHeader[i].ToString().Remove(SBRowHeader[i].ToString().LastIndexOf(" "));

                                    if (DayPart.Contains("-"))
                                    {
                                        DayPart = SBRowHeader[i].ToString().Remove(SBRowHeader[i].ToString().LastIndexOf("-"));
                                    }

                                    string ShiftDate = DateRange.Replace("$$DayPart", DayPart);
                                    // ShiftDate and DateTo are the same, so every cell assigns a
                                    // shift for exactly one day.
                                    string DateTo = DateRange.Replace("$$DayPart", DayPart);

                                    // "none", in any case, clears the day: the shift id becomes
                                    // "0", the existing shift for that date is deleted further
                                    // down, and a record with ShiftId 0 is then assigned. Any
                                    // other code that resolves to "0" is skipped without a
                                    // message.
                                    if (Shift.ToLower() == "none")
                                    {
                                        Shifrtid = "0";
                                    }
                                    else if (Shifrtid == "0")
                                    {
                                        continue;
                                    }

                                    AttMonthDAL objAttMonthDAL = new AttMonthDAL();

                                    // Locks are checked per cell, before any "none" delete. A
                                    // locked day ends the whole import, and rows already saved
                                    // stay saved.
                                    bool Lock = objAttMonthDAL.IsAttendanceLocked(ShiftDate, DateTo, EmployeeId.ToString());

                                    if (Lock)
                                    {
                                        MessageBox("Attendance has been locked for the given date range");
                                        return;
                                    }

                                    bool ShiftLock = objAttMonthDAL.IsShiftRegisterLocked(ShiftDate, DateTo, EmployeeId.ToString());

                                    if (ShiftLock)
                                    {
                                        MessageBox("Shift/WO has been locked for the given date range");
                                        return;
                                    }

                                    if (Shift.ToLower() == "none")
                                    {
                                        objEmployeeShiftDAL.DeleteEmployeeShiftByDateEmployeeId(EmployeeId.ToString(), ShiftDate);
                                    }

                                    EmployeeShift objEmployeeShift = new EmployeeShift();

                                    ArrayList EmpArrayList = new ArrayList();

                                    EmpArrayList.Add(EmployeeId.ToString());

                                    objEmployeeShift.EmployeeIds = EmpArrayList;
                                    objEmployeeShift.EmployeeShiftId = 0;
                                    objEmployeeShift.LastModifiedBy = objSystemUser.LoginName;
                                    objEmployeeShift.Shiftdate = ShiftDate.Trim();
                                    objEmployeeShift.ToDate = DateTo.Trim();
                                    objEmployeeShift.ShiftId = Convert.ToInt16(Shifrtid);
                                    objEmployeeShift.ShiftType = "Shift";
                                    objEmployeeShift.LastModifiedDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                                    objEmployeeShiftDAL.AssignEmployeeShift(objEmployeeShift, "");

                                    WriteLog("after indi loop AssignEmployeeShift");
                                }
                            }

                            // TotalRows counts employee rows that matched, not the cells saved. A
                            // matched row whose cells are all empty or unknown still counts.
                            TotalRows++;
                        }
                    }
                }
                else
                {
                    var SplitCSValue = eachLine.Split(',');

                    foreach (string SplStr in SplitCSValue)
                    {
                        SBRowHeader.Add(SplStr.Split('-')[0]);
                    }
                }
            }

            // AppendLine ends each error with "\r\n", which becomes "</br>" so that each missing
            // code shows on its own line in the alert.
            string ErrorMsg = sb.ToString().Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(ErrorMsg))
            {
                MessageBox("Total " + TotalRows.ToString() + " Records Imported Successfully and below error occured for other entries </br> - " + ErrorMsg);
                return;
            }
            else
            {
                MessageBox("Total " + TotalRows.ToString() + " Employees Records Imported Successfully.");
            }
        }
    }

    private void MessageBox(string str)
    {
        // Commas, colons, apostrophes and semicolons are stripped from every message, so error
        // text and employee codes appear without them.
        str = str.Replace(",", "").Replace(":", "").Replace("'", "").Replace(";", "").Replace(",", "");

        RadWindowManager1.RadAlert(str, 400, 40, "Import Employee Shift", "");
    }

    protected void btn_Close_OnClick(Object sender, EventArgs e)
    {
        // The startup script closes ImportDialog on the next client load and then removes its own
        // handler, so it runs only once.
        string script = "function f(){$find(\"" + ImportDialog.ClientID + "\").close(); Sys.Application.remove_load(f);} Sys.Application.add_load(f);";
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", script, true);
    }

    /// <summary>
    /// Writes only the header line for the selected month, under a fixed file name that replaces
    /// the previous one, and sends the browser to the report page to download it. The header text
    /// matches GetHeaderString.
    /// </summary>
    protected void lnk_FileFormat_Click(object sender, EventArgs e)
    {
        string Header = "EmployeeCode,EmployeeName,Location,";

        DateTime OrgStartDate = new DateTime(Convert.ToInt32(drp_Year.SelectedValue), Convert.ToInt32(drp_Month.SelectedValue), 1);

        DateTime OrgEndDate = OrgStartDate.AddMonths(1).AddDays(-1);

        for (DateTime date = OrgStartDate; date <= OrgEndDate; date = date.AddDays(1))
        {
            DateTime dt = Convert.ToDateTime(date);

            string FirstDate = dt.ToString("dd ") + Convert.ToDateTime(date).ToString("ddd");

            Header = Header + FirstDate + ",";
        }

        if (System.IO.File.Exists(Server.MapPath("FileUpload_PostedFile//") + "ImportEmployeeShiftMonthWise.csv"))
        {
            System.IO.File.Delete(Server.MapPath("FileUpload_PostedFile//") + "ImportEmployeeShiftMonthWise.csv");
        }

        System.IO.File.WriteAllText(Server.MapPath("FileUpload_PostedFile//") + "ImportEmployeeShiftMonthWise.csv", Header);

        string FileName = "ImportEmployeeShiftMonthWise.csv";

        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();

        objGlobalReportViewerClass.ExcelFilePath = "~/FileUpload_PostedFile/" + FileName;

        objGlobalReportViewerClass.ExcelFileName = FileName;

        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;

        RadAjaxPanel1.ResponseScripts.Add("window.location.href = 'Reports/ExcelExportReport.aspx'");
    }
}

/*
 * Builds canteen punch-count reports from device logs so they can be shown in a separate report
 * viewer page. On first load the page fills its filter lists and sets both dates to today; each
 * report button then calls one of three generators. Each generator first resolves the filtered
 * employee ids through GetEmployeesIdsDepartmentIds, checks the date range, and reads log rows
 * limited to canteen devices. It then counts punches into a typed Attendance table, stores a
 * GlobalReportViewerClass in Session["objGlobalReportViewerClass"] and opens ReportViewer.aspx
 * through OpenWindow. Every path reads Session["objSystemUser"], so that entry must be set before
 * this page runs.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Microsoft.Reporting.WebForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Data;
using System.Configuration;
using Telerik.Web.UI;
using System.Xml.Linq;

public partial class Reports_WorkCodeReportCount : System.Web.UI.Page
{
    /// <summary>
    /// Only the first GET fills the lists and resets the dates. Postbacks skip this block so that
    /// the user's filter choices are not overwritten by rebinding or by setting the dates back to
    /// today.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SetLableText();
            LoadCompany();
            LoadDepartment();
            LoadCategory();
            LoadEmploymentType();
            LoadDesignation();
            LoadEmployeeLocation();
            // Today for both dates passes every later date check, because from equals to and to is
            // not after the current date.
            dtp_FromDate.SelectedDate = DateTime.Now.Date;
            dtp_ToDate.SelectedDate = DateTime.Now.Date;
            // GroupBy is filled last. Its item order matters because GenerateCanteenTimingReport
            // picks the report by SelectedIndex, not by value.
            LoadGroupBy();
        }
    }
    /// <summary>
    /// Label captions come from appSettings keys. The category and designation captions join two
    /// keys with a space, so if one key is missing the caption still shows the other one.
    /// </summary>
    private void SetLableText()
    {
        lbl_EmployeeCode.Text = ConfigurationManager.AppSettings["EmployeeCodeCustomText"];
        lbl_EmployeeName.Text = ConfigurationManager.AppSettings["EmployeeNameCustomText"];
        lbl_EmployeeCategory.Text = ConfigurationManager.AppSettings["EmployeeCustomText"] + " " + ConfigurationManager.AppSettings["CategoryCustomText"];
        lbl_EmployeeDesignation.Text = ConfigurationManager.AppSettings["EmployeeCustomText"] + " " + ConfigurationManager.AppSettings["DesignationCustomText"];
        lbl_EmploymentType.Text = ConfigurationManager.AppSettings["EmploymentTypeCustomText"];
    }
    /// <summary>
    /// Lists only the companies in the session user's strCompanyIds. The first column of the
    /// returned table becomes each item's value and the second its text, so the DAL's column order
    /// decides which is which. A missing session user gives a null cast and a
    /// NullReferenceException when strCompanyIds is read.
    /// </summary>
    private void LoadCompany()
    {
        ListDAL objKeyVal = new ListDAL();
        DataTable objTable = objKeyVal.GetItems_ListBox_DataTable("Company", false, ((SystemUser)Session["objSystemUser"]).strCompanyIds, "", "");
        lst_company.DataSource = objTable;
        lst_company.DataValueField = objTable.Columns[0].ToString();
        lst_company.DataTextField = objTable.Columns[1].ToString();
        lst_company.DataBind();
    }
    /// <summary>
    /// Same pattern as LoadCompany. The checked items here are read back as integer DepartmentIds
    /// by GetEmployeesIdsDepartmentIds when the custom filter is on.
    /// </summary>
    private void LoadDepartment()
    {
        ListDAL objKeyVal = new ListDAL();
        DataTable objTable = objKeyVal.GetItems_ListBox_DataTable("Department", false, ((SystemUser)Session["objSystemUser"]).strCompanyIds, "", "");
        lst_Department.DataSource = objTable;
        lst_Department.DataValueField = objTable.Columns[0].ToString();
        lst_Department.DataTextField = objTable.Columns[1].ToString();
        lst_Department.DataBind();
    }
    /// <summary>
    /// ListDAL binds the combo directly. GetEmployeesIdsDepartmentIds treats a selected value of
    /// "0" as "no category filter", and it converts this value with Convert.ToInt32, so it must be
    /// numeric.
    /// </summary>
    private void LoadCategory()
    {
        ListDAL objKey = new ListDAL();
        objKey.GetItems_ComboBox("Category", drp_Category, "", true, ((SystemUser)Session["objSystemUser"]).strCompanyIds, false, false);
    }
    private void LoadEmploymentType()
    {
        ListDAL objKey = new ListDAL();
        objKey.GetItems_ComboBox("EmploymentType", drp_EmploymentType, "", true, ((SystemUser)Session["objSystemUser"]).strCompanyIds, false, false);
    }
    private void LoadDesignation()
    {
        ListDAL objKey = new ListDAL();
        objKey.GetItems_ComboBox("Designation", drp_Designation, "", true, ((SystemUser)Session["objSystemUser"]).strCompanyIds, false, false);
    }
    /// <summary>
    /// The selected value of this combo is put into the employee filter as a quoted Location
    /// string. The value "0" means no location was chosen, which lets the non-admin location
    /// restriction apply.
    /// </summary>
    private void LoadEmployeeLocation()
    {
        ListDAL objKey = new ListDAL();
        objKey.GetItems_ComboBox("Location", drp_Location, "", true, ((SystemUser)Session["objSystemUser"]).strCompanyIds, false, false);
    }
    /// <summary>
    /// The three canteen-timing buttons differ only in their flags: monthly is (false, false),
    /// company-wise monthly is (false, true) and daily is (true, false).
    /// </summary>
    protected void btn_CanteenMonthlyTiming_Click(object sender, EventArgs e)
    {
        GenerateCanteenTimingReport(false, false);
    }
    /// <summary>
    /// Produces one row per employee, per day and per canteen timing slot, with a punch count and
    /// contribution amounts. Only employees that have at least one canteen log in the range get
    /// rows, and zero counts are still written for the slots they missed. For example, 2 employees
    /// with logs, 3 days and 4 slots give 24 rows. The flags only choose the report name.
    /// </summary>
    private void GenerateCanteenTimingReport(bool IsDailyReport, bool IsCompanyWiseMonthly)
    {
        SystemUser objSysUser = ((SystemUser)Session["objSystemUser"]);
        // The employee list is resolved before any date check, so the employee query runs even
        // when the dates are later rejected. It also uses dtp_ToDate when that date is set.
        string strEmployeeIds = GetEmployeesIdsDepartmentIds()[0];
        // Drops one trailing comma so the list can go straight into IN (...) and into Split(',')
        // without an empty last id.
        if (strEmployeeIds.EndsWith(",")) strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(','));

        DataGridDAL objDB = new DataGridDAL();
        DeviceDAL objDeviceDAL;
        string strSqlCondition;
        DataGridDAL objGridDAL;
        DataTable objDTLogData, dtCanteenTimingSetting;
        Attendance.CanteenTimingMasterDataTable objCanteenTiming;

        // Checks run in this order and stop at the first failure: from date present, to date
        // present, from not after to, to not after today, at least one employee, span within 31
        // days. Each failure only writes lbl_Message and opens no popup.
        if (!dtp_FromDate.SelectedDate.HasValue)
        {
            MessageBox("Please Select FromDate.");
            return;
        }
        if (!dtp_ToDate.SelectedDate.HasValue)
        {
            MessageBox("Please select ToDate.");
            return;
        }
        if (dtp_FromDate.SelectedDate > dtp_ToDate.SelectedDate)
        {
            MessageBox("From Date should not be greater than To Date.");
            return;
        }
        if (dtp_ToDate.SelectedDate > DateTime.Now.Date)
        {
            MessageBox("To Date should not be greater than Current Date.");
            return;
        }
        if (strEmployeeIds == "")
        {
            MessageBox("No employee exists.");
            return;
        }
        // The span is measured by CommonFunction.DateDiff in days. A result of exactly 31 passes,
        // and anything above it is rejected.
        if (CommonFunction.DateDiff(DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) > 31)
        {
            MessageBox("This report can be generated for maximum 31 days.");
            return;
        }
        objDeviceDAL = new DeviceDAL();
        // GetCanteenDeviceIds returns the canteen device ids as text, and this text is placed
        // inside an IN list. An empty or whitespace result stops the report.
        string CanteenDeviceIds = objDeviceDAL.GetCanteenDeviceIds();
        if(string.IsNullOrWhiteSpace(CanteenDeviceIds))
        {
            MessageBox("No Device is selected as Canteen.");
            return;
        }
        CanteenDeviceIds = "Devices.DeviceId in (" + CanteenDeviceIds + ")";
        DateTime dtFromattendancedate = Convert.ToDateTime(dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
        DateTime dttoattendancedate = Convert.ToDateTime(dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));

        // The filter covers midnight of the from date through 23:59 of the to date, and only
        // canteen devices. The ordering by StringCode, NumericCode and LogDate keeps each
        // employee's punches in time order.
        strSqlCondition = "Employees.EmployeeId in(" + strEmployeeIds + ") and LogDate between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 00:00# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 23:59# and " + CanteenDeviceIds + "  order by StringCode,NumericCode,LogDate"; // WITH MAX RECORD
        objGridDAL = new DataGridDAL();
        // All canteen punches for every selected employee are fetched in this single query. The
        // loop below then splits them per employee in memory.
        objDTLogData = objDB.getDataGridRecordsWithMaxRecords("DeviceLog", strSqlCondition, 0, dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");

        if (objDTLogData.Rows.Count == 0)
        {
            MessageBox("No data Exits.");
            return;
        }

        //Get CanteenTiming Setting.
        dtCanteenTimingSetting = objGridDAL.getDataGridRecords("CanteenTiming", "", "", "", "");

        objCanteenTiming = new Attendance.CanteenTimingMasterDataTable();
        // Each id comes from the comma list that was already trimmed above. A numeric id fits the
        // unquoted EmployeeId= filter on the next line.
        foreach (string EmployeeId in strEmployeeIds.Split(','))
        {
            DataRow[] dataRowEmpLog = objDTLogData.Select("EmployeeId=" + EmployeeId);
            if (dataRowEmpLog.Length > 0)
            {
                // Copying this employee's rows into a table of their own lets the slot windows
                // below be filtered with DataTable.Select without touching other employees'
                // punches.
                DataTable objEmpLogDataRow = dataRowEmpLog.CopyToDataTable();
                // The bounds are rebuilt from yyyy-MM-dd strings so the time part is dropped, and
                // the loop includes both end days.
                for (DateTime AttendanceDate = Convert.ToDateTime(dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd")); AttendanceDate <= Convert.ToDateTime(dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd")); AttendanceDate = AttendanceDate.AddDays(1))
                {
                    foreach (DataRow drCanteenTiming in dtCanteenTimingSetting.Rows)
                    {
                        var objCanteenTimingRow = objCanteenTiming.NewCanteenTimingMasterRow();
                        // The employee's descriptive fields are taken from their first log row and
                        // repeated on every day and slot row.
                        objCanteenTimingRow.EmployeeCode = objEmpLogDataRow.Rows[0]["EmployeeCode"].ToString();
                        objCanteenTimingRow.EmployeeName = objEmpLogDataRow.Rows[0]["EmployeeName"].ToString();
                        objCanteenTimingRow.Department = objEmpLogDataRow.Rows[0]["DepartmentSName"].ToString();
                        objCanteenTimingRow.Company = objEmpLogDataRow.Rows[0]["CompanySName"].ToString();
                        objCanteenTimingRow.Location = objEmpLogDataRow.Rows[0]["LocationCode"].ToString();
                        objCanteenTimingRow.CanteenTimingMatserName = drCanteenTiming["CanteenMenuCode"].ToString();
                        objCanteenTimingRow.FromDate = Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd");
                        objCanteenTimingRow.ToDate = Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd");
                        objCanteenTimingRow.AttendanceDate = AttendanceDate;

                        // The window is the day plus the slot's stored time text. For example,
                        // BeginTime 12:00 and EndTime 14:00 give a window from "day 12:00" to "day
                        // 14:00", inclusive at both ends. A slot whose EndTime is earlier than its
                        // BeginTime matches no punches.
                        string fromLogDateTime = AttendanceDate.ToString("yyyy-MM-dd") + " " + drCanteenTiming["BeginTime"].ToString();
                        string toLogDateTime = AttendanceDate.ToString("yyyy-MM-dd") + " " + drCanteenTiming["EndTime"].ToString();
                        // Every punch inside the window counts, including repeats. Three punches
                        // between 12:00 and 14:00 give a count of 3 for that slot and day.
                        int countData = objEmpLogDataRow.Select("LogDate >='" + fromLogDateTime + "' and LogDate<='" + toLogDateTime + "'").Length;
                        objCanteenTimingRow.CanteenTimingMastercount = countData;
                        decimal decEmpContri, decEmpprContri;
                        // A DBNull rate is read as 0, so that slot still reports a count but
                        // contributes nothing.
                        decEmpContri = drCanteenTiming["EmpContri"] == DBNull.Value ? 0 : Convert.ToDecimal(drCanteenTiming["EmpContri"]);
                        decEmpprContri = drCanteenTiming["EmprContri"] == DBNull.Value ? 0 : Convert.ToDecimal(drCanteenTiming["EmprContri"]);

                        // Amounts scale with the punch count. Two punches with an EmpContri of 25
                        // give an EmpContri of 50.
                        objCanteenTimingRow.EmpContri = countData * decEmpContri;
                        objCanteenTimingRow.EmprContri = countData * decEmpprContri;
                        objCanteenTiming.AddCanteenTimingMasterRow(objCanteenTimingRow);
                    }
                }
            }
        }
        // This can be zero even when logs exist, for example when the CanteenTiming table has no
        // rows.
        if (objCanteenTiming.Rows.Count == 0)
        {
            MessageBox("No data Exits.");
            return;
        }

        GlobalReportViewerClass objReportViewerClass = new GlobalReportViewerClass();
        // The daily and monthly reports choose a location variant only when GroupBy index 1 is
        // selected. Index 0 picks the plain variant.
        if (IsDailyReport)
        {
            if (drp_GroupBy.SelectedIndex == 0)
            {
                objReportViewerClass.ReportName = "Canteen Timing wise Count";
            }
            else if (drp_GroupBy.SelectedIndex == 1)
            { objReportViewerClass.ReportName = "Canteen Timing wise Count for Location"; }
        }
        else if (IsCompanyWiseMonthly)
        {
            objReportViewerClass.ReportName = "Canteen Monthly Company Wise Report";
        }
        else
        {
            if (drp_GroupBy.SelectedIndex == 0)
            {
                objReportViewerClass.ReportName = "Canteen Timing Wise Monthly Count";
            }
            else if (drp_GroupBy.SelectedIndex == 1)
            { objReportViewerClass.ReportName = "Canteen Timing Wise Monthly Count for Location"; }
        }
        // The name given to ReportDataSource must match the dataset name that the chosen report
        // definition expects.
        objReportViewerClass.ReportDataSource1 = new ReportDataSource("CanteenTimingMaster", objCanteenTiming);
        objReportViewerClass.objReportParameterList = null;
        // Disposing a DataTable does not clear its rows, so the table held by the data source
        // still carries the data into the viewer.
        objDTLogData.Dispose();
        objCanteenTiming.Dispose();

        // The report object must be in Session before the popup is opened, because
        // ReportViewer.aspx is opened by this page's client script.
        Session["objGlobalReportViewerClass"] = objReportViewerClass;
        OpenWindow();
    }
    protected void btn_CanteenCompanyWiseMonthly_Click(object sender, EventArgs e)
    {
        GenerateCanteenTimingReport(false, true);
    }
    protected void btn_CanteenTiming_Click(object sender, EventArgs e)
    {
        GenerateCanteenTimingReport(true, false);
    }
    protected void btn_Generate_Click(object sender, EventArgs e)
    {
        CanteenDailyWorkWise(true);
    }
    /// <summary>
    /// Produces one row per employee with logs, per canteen timing row. Each row counts all of that
    /// employee's canteen punches over the whole range whose WorkCode equals the slot's WorkCode,
    /// with no split by day. IsDailyReport only chooses the report name, and btn_Generate always
    /// passes true.
    /// </summary>
    private void CanteenDailyWorkWise(bool IsDailyReport)
    {
        SystemUser objSysUser = (SystemUser)Session["objSystemUser"];
        // As in the other generators, employees are resolved before the dates are checked.
        string strEmployeeIds = GetEmployeesIdsDepartmentIds()[0];
        if (strEmployeeIds.EndsWith(",")) strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(','));

        DataGridDAL objDB = new DataGridDAL();
        DeviceDAL objDeviceDAL;
        string strSqlCondition;
        DataGridDAL objGridDAL;
        DataTable objDTLogData, dtCanteenTimingSetting;
        Attendance.WorkCodeReportDataTable objCanteenTiming; 

        if (!dtp_FromDate.SelectedDate.HasValue)
        {
            MessageBox("Please Select FromDate.");
            return;
        }
        if (!dtp_ToDate.SelectedDate.HasValue)
        {
            MessageBox("Please select ToDate.");
            return;
        }
        if (dtp_FromDate.SelectedDate > dtp_ToDate.SelectedDate)
        {
            MessageBox("From Date should not be greater than To Date.");
            return;
        }
        if (dtp_ToDate.SelectedDate > DateTime.Now.Date)
        {
            MessageBox("To Date should not be greater than Current Date.");
            return;
        }
        if (strEmployeeIds == "")
        {
            MessageBox("No employee exists.");
            return;
        }
        if (CommonFunction.DateDiff(DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) > 31)
        {
            MessageBox("This report can be generated for maximum 31 days.");
            return;
        }

        DateTime dtFromattendancedate = Convert.ToDateTime(dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
        DateTime dttoattendancedate = Convert.ToDateTime(dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));


        objDeviceDAL = new DeviceDAL();
        string CanteenDeviceIds = objDeviceDAL.GetCanteenDeviceIds();
        if (string.IsNullOrWhiteSpace(CanteenDeviceIds))
        {
            MessageBox("No Device is selected as Canteen.");
            return;
        }
        CanteenDeviceIds = "Devices.DeviceId in (" + CanteenDeviceIds + ")";
        // Uses the same log filter as GenerateCanteenTimingReport, but the rows are fetched here
        // through getDataGridRecords rather than the max-records call.
        strSqlCondition = "Employees.EmployeeId in(" + strEmployeeIds + ") and LogDate between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 00:00# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 23:59#  and " + CanteenDeviceIds + " order by StringCode,NumericCode,LogDate";

        objGridDAL = new DataGridDAL();
        objDTLogData = objGridDAL.getDataGridRecords("DeviceLog", strSqlCondition, dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");

        if (objDTLogData.Rows.Count == 0)
        {
            MessageBox("No data Exits.");
            return;
        }

        //Get CanteenTiming Setting.
        dtCanteenTimingSetting = objGridDAL.getDataGridRecords("CanteenTiming", "", "", "", "");

        // Every timing row produces an output row for each employee who has logs, even when the
        // count is "0".
        objCanteenTiming = new Attendance.WorkCodeReportDataTable();
        foreach (string EmployeeId in strEmployeeIds.Split(','))
        {
            DataRow[] dataRowEmpLog = objDTLogData.Select("EmployeeId=" + EmployeeId);
            if (dataRowEmpLog.Length > 0)
            {
                foreach (DataRow drCanteenTiming in dtCanteenTimingSetting.Rows)
                {
                    var objCanteenTimingRow = objCanteenTiming.NewWorkCodeReportRow();
                    // The employee's descriptive fields come from their first log row.
                    objCanteenTimingRow.EmployeeCode = dataRowEmpLog[0]["EmployeeCode"].ToString();
                    objCanteenTimingRow.EmployeeName = dataRowEmpLog[0]["EmployeeName"].ToString();
                    objCanteenTimingRow.CompanySName = dataRowEmpLog[0]["CompanySName"].ToString();
                    objCanteenTimingRow.DepartmentSName = dataRowEmpLog[0]["DepartmentSName"].ToString();
                    objCanteenTimingRow.CategorySName = dataRowEmpLog[0]["CategorySName"].ToString();
                    string WorkCode = drCanteenTiming["WorkCode"].ToString();
                    string CanteenMenuName = drCanteenTiming["CanteenMenuName"].ToString();
                    // The employee's log rows are copied into a table so Select can filter them by
                    // WorkCode. The copy is made again for each slot.
                    DataTable EmployeeLogData = dataRowEmpLog.CopyToDataTable();
                    // WorkCode is compared as quoted text. If five of the employee's punches carry
                    // the slot's WorkCode, then TypeValue is "5".
                    var countEmployeeLogData = EmployeeLogData.Select("WorkCode='" + WorkCode + "'");
                    string countData = countEmployeeLogData.Length.ToString();
                    objCanteenTimingRow.TypeCode = CanteenMenuName;
                    objCanteenTimingRow.TypeValue = countData;
                    objCanteenTiming.AddWorkCodeReportRow(objCanteenTimingRow);
                    
                }
            }
        }
        if (objCanteenTiming.Rows.Count == 0)
        {
            MessageBox("No data Exits.");
            return;
        }
        // A single header row carries the report title, both dates in dd-MMM-yyyy form and the
        // login name of the session user.
        Attendance.ReportHeaderFooterDataTable dtHeaderFooter = new Attendance.ReportHeaderFooterDataTable();
        var drHeader = dtHeaderFooter.NewReportHeaderFooterRow();
        drHeader.ReportName = "Work Code Count Report";
        drHeader.ReportFromDate = dtp_FromDate.SelectedDate.Value.ToString("dd-MMM-yyyy");
        drHeader.ReportToDate = dtp_ToDate.SelectedDate.Value.ToString("dd-MMM-yyyy");
        drHeader.LoginName = objSysUser.LoginName;
        dtHeaderFooter.AddReportHeaderFooterRow(drHeader);

        GlobalReportViewerClass objReportViewerClass = new GlobalReportViewerClass();
        if (IsDailyReport)
        {
            objReportViewerClass.ReportName = "Canteen Daily Report";
        }
        else
        {

            objReportViewerClass.ReportName = "Canteen Monthly Report";
        }
        // Two datasets feed this report: the counts and the header row. Both names must match the
        // dataset names in the report definition.
        objReportViewerClass.ReportDataSource1 = new ReportDataSource("WorkCodeReport", objCanteenTiming);
        objReportViewerClass.ReportDataSource2 = new ReportDataSource("ReportHeaderFooter", dtHeaderFooter);
        objReportViewerClass.objReportParameterList = null;

        // Column header captions are passed as report parameters from appSettings. A missing key
        // gives that parameter a null value.
        ReportParameter RpEmployeeHeaderText = new ReportParameter("RpEmployeeHeaderText", ConfigurationManager.AppSettings["EmployeeCustomText"]);
        objReportViewerClass.RpEmployeeHeaderText = RpEmployeeHeaderText;
        ReportParameter RpEmpCodeHeaderText = new ReportParameter("RpEmpCodeHeaderText", ConfigurationManager.AppSettings["EmployeeCodeCustomText"]);
        objReportViewerClass.RpEmpCodeHeaderText = RpEmpCodeHeaderText;

        ReportParameter RpEmpNameHeaderText = new ReportParameter("RpEmpNameHeaderText", ConfigurationManager.AppSettings["EmployeeNameCustomText"]);
        objReportViewerClass.RpEmpNameHeaderText = RpEmpNameHeaderText;

        ReportParameter RpCompanyHeaderText = new ReportParameter("RpCompanyHeaderText", ConfigurationManager.AppSettings["CompanyCustomText"]);
        objReportViewerClass.RpCompanyHeaderText = RpCompanyHeaderText;

        ReportParameter RpDepartmentHeaderText = new ReportParameter("RpDepartmentHeaderText", ConfigurationManager.AppSettings["DepartmentCustomText"]);
        objReportViewerClass.RpDepartmentHeaderText = RpDepartmentHeaderText;

        ReportParameter RpCategoryHeaderText = new ReportParameter("RpCategoryHeaderText", ConfigurationManager.AppSettings["CategoryCustomText"]);
        objReportViewerClass.RpCategoryHeaderText = RpCategoryHeaderText;

        ReportParameter RpGradeHeaderText = new ReportParameter("RpGradeHeaderText", ConfigurationManager.AppSettings["GradeCustomText"]);
        objReportViewerClass.RpGradeHeaderText = RpGradeHeaderText;

        ReportParameter RpTeamHeaderText = new ReportParameter("RpTeamHeaderText", ConfigurationManager.AppSettings["TeamCustomText"]);
        objReportViewerClass.RpTeamHeaderText = RpTeamHeaderText;

        ReportParameter RpEmploymentTypeHeaderText = new ReportParameter("RpEmploymentTypeHeaderText", ConfigurationManager.AppSettings["EmploymentTypeCustomText"]);
        objReportViewerClass.RpEmploymentTypeHeaderText = RpEmploymentTypeHeaderText;

        ReportParameter RpDesignationHeaderText = new ReportParameter("RpDesignationHeaderText", ConfigurationManager.AppSettings["DesignationCustomText"]);
        objReportViewerClass.RpDesignationHeaderText = RpDesignationHeaderText;

        // The log table is disposed before the viewer opens. The count table is still referenced
        // by ReportDataSource1.
        objDTLogData.Dispose();
        objCanteenTiming.Dispose();

        Session["objGlobalReportViewerClass"] = objReportViewerClass;
        OpenWindow();
    }
    /// <summary>
    /// Opens the viewer in a browser window named popup_window, so that a second report reuses the
    /// same window instead of opening another one. The relative URL resolves against this page's
    /// folder. The fixed key "script" means only one such script is emitted per response.
    /// </summary>
    private void OpenWindow()
    {
        string strPageURL = "ReportViewer.aspx";
        string scriptText = "window.open('" + strPageURL + "', 'popup_window');";
        ClientScript.RegisterStartupScript(this.GetType(), "script", scriptText, true);
    }
    /// <summary>
    /// Closes the LogRecordDialog window on the client once the ASP.NET AJAX application has
    /// loaded. The function removes itself from the load event, so later partial postbacks do not
    /// close the window again. ScriptManager is used here so the script is also sent on partial
    /// postbacks.
    /// </summary>
    protected void btn_Close_Click(object sender, EventArgs e)
    {
        string strScript = "function f(){$find(\"" + LogRecordDialog.ClientID + "\").close(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "CloseRadWindow", strScript, true);
    }
    /// <summary>
    /// Only sets lbl_Message; no dialog is shown, and the text stays visible until another message
    /// replaces it.
    /// </summary>
    private void MessageBox(string str)
    {
        lbl_Message.Text = str;
    }
    /// <summary>
    /// Turns the page filters into a condition fragment for employees, and has EmployeeDAL turn it
    /// into comma lists of employee and department ids. Index 0 holds the employee ids, index 1 the
    /// department ids, and index 2 is left null. Both lists are returned without a trailing comma,
    /// and an empty filter gives an empty fragment.
    /// </summary>
    public string[] GetEmployeesIdsDepartmentIds()
    {
        EmployeeDAL objDB = new EmployeeDAL();
        objDB.IsSpecialCharacterExists_Reports(txt_EmployeeCode.Text.Trim(), txt_EmployeeName.Text.Trim(), drp_Category.SelectedValue.ToString(), drp_Designation.SelectedValue.ToString(), drp_Location.SelectedValue.ToString(), drp_EmploymentType.SelectedValue.ToString());
        string[] str = new string[3];
        string strEmployee = "";
        string strEmployeeIds = "";
        string strDepartmentIds = "";
        // The employee filters are grouped in parentheses. Every clause ends in " and ", and the
        // group is closed with EmployeeId>0 so that it never ends in a dangling and. For example,
        // exact code E1 with category 3 gives "( EmployeeCode='E1' and CategoryId=3 and
        // EmployeeId>0) and ".
        if (chk_FilterEmployee.Checked == true)
        {
            strEmployee = "(";
            if (txt_EmployeeCode.Text.Trim() != "")
            {
                if (chk_IsExcat.Checked == true)
                {
                    // Single quotes are doubled so that the typed text stays inside the string
                    // literal. Exact mode compares with =, otherwise the code is matched anywhere
                    // with like '%...%'.
                    strEmployee = strEmployee + " EmployeeCode='" + txt_EmployeeCode.Text.Trim().Replace("'", "''") + "' and ";
                }
                else
                {
                    strEmployee = strEmployee + " EmployeeCode like '%" + txt_EmployeeCode.Text.Trim().Replace("'", "''") + "%' and ";
                }
            }
            if (txt_EmployeeName.Text.Trim() != "")
            {
                strEmployee = strEmployee + " EmployeeName like '%" + txt_EmployeeName.Text.Trim().Replace("'", "''") + "%' and ";
            }
            // Category must be numeric here, because an empty or non-numeric value makes
            // Convert.ToInt32 throw. Zero means no category filter.
            if (Convert.ToInt32(drp_Category.SelectedValue) != 0)
            {
                strEmployee = strEmployee + " CategoryId=" + drp_Category.SelectedValue.ToString() + " and ";
            }
            if (drp_Designation.SelectedValue != "0")
            {
                // Designation and employment type are matched by the combo's displayed Text, while
                // location is matched by its SelectedValue.
                strEmployee = strEmployee + " Designation='" + drp_Designation.Text.Replace("'", "''") + "' and ";
            }
            if (drp_Location.SelectedValue.ToString() != "0")
            {
                strEmployee = strEmployee + " Location='" + drp_Location.SelectedValue.Replace("'", "''") + "' and ";
            }
            if (drp_EmploymentType.SelectedValue != "0")
            {
                strEmployee = strEmployee + " EmployementType='" + drp_EmploymentType.Text.Replace("'", "''") + "' and ";
            }
            strEmployee = strEmployee + " EmployeeId>0) and ";
        }

        // This condition is added whenever a to date is set, even when the employee filter box is
        // unchecked. It keeps only employees whose DOR is on or after that date.
        if (dtp_ToDate.SelectedDate.HasValue)
            strEmployee = strEmployee + " DOR>=#" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and ";
        SystemUser objSysUser = (SystemUser)HttpContext.Current.Session["objSystemUser"];
        // With the custom filter on, the checked departments become an IN list that ends with 0 to
        // absorb the last comma. For example, checking 4 and 7 gives " DepartmentId in (4,7,0) and
        // ". If nothing is checked, departments are not restricted at all, not even by the user's
        // own DepartmentIds.
        if (chk_IsCustomFilter.Checked == true)
        {
            var selectedCompanyIds = "";
            var checkedCompanyItems = lst_Department.Items.ToList()
                                                            .Where(checkedItem => checkedItem.Checked)
                                                            .Select(checkedItem => Convert.ToInt32(checkedItem.Value))
                                                            .ToList<int>();
            foreach (var str0 in checkedCompanyItems)
            {
                selectedCompanyIds += str0.ToString() + ",";
            }
            if (!string.IsNullOrWhiteSpace(selectedCompanyIds))
            {
                strEmployee += " DepartmentId in (";
                strEmployee += selectedCompanyIds;
                strEmployee += "0) and ";
            }
        }//Department Custom Filter Else Condition.
        else if (!Convert.ToBoolean(objSysUser.IsAdmin) && !string.IsNullOrWhiteSpace(objSysUser.DepartmentIds))
        {
            // Without the custom filter, a non-admin user who has DepartmentIds set is limited to
            // those departments.
            strEmployee = strEmployee + " (Employees.DepartmentId in (" + objSysUser.DepartmentIds + ")) and ";
        }//Department Custom Filter Else Condition.
        // The company filter follows the same rule as the department filter: checked companies
        // when the custom filter is on, otherwise the user's strCompanyIds for non-admins.
        if (chk_IsCustomFilter.Checked == true)
        {
            var strCheckedCompanyIds = "";
            var checkedItems = lst_company.Items.ToList()
                                                            .Where(checkedItem => checkedItem.Checked)
                                                            .Select(checkedItem => Convert.ToInt32(checkedItem.Value))
                                                            .ToList<int>();
            foreach (var str0 in checkedItems)
            {
                strCheckedCompanyIds += str0.ToString() + ",";
            }
            if (!string.IsNullOrWhiteSpace(strCheckedCompanyIds))
            {
                strEmployee += " CompanyId in (";
                strEmployee += strCheckedCompanyIds;
                strEmployee += "0) and ";
            }
        } //Company Custom Filter is Checked or not.
        else if (!Convert.ToBoolean(objSysUser.IsAdmin) && objSysUser.strCompanyIds != "")
        {
            strEmployee = strEmployee + " (CompanyId in (" + objSysUser.strCompanyIds + ")) and ";
        } //Company is Checked or not.
        // The user's own locations apply only to non-admins, and only when no specific location
        // was picked in the combo.
        if (drp_Location.SelectedValue == "0" && !Convert.ToBoolean(objSysUser.IsAdmin) && !string.IsNullOrWhiteSpace(objSysUser.LocationIds))
        {
            strEmployee = strEmployee + " (Employees.Location in (" + objSysUser.LocationIds + ")) and ";
        }
        // Cuts everything from the last "and" to the end. For example, "( EmployeeId>0) and "
        // becomes "( EmployeeId>0) ".
        if ((strEmployee != "") && (strEmployee.EndsWith("and ")))
            strEmployee = strEmployee.Remove(strEmployee.LastIndexOf("and"));
        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        // The DAL writes both id lists through the ref parameters, and either list may come back
        // with a trailing comma.
        objEmployeeDAL.GetEmployeeIdsDepartmentIds(strEmployee, ref strEmployeeIds, ref strDepartmentIds, 0);
        if ((strDepartmentIds != "") && (strDepartmentIds.EndsWith(",")))
            strDepartmentIds = strDepartmentIds.Remove(strDepartmentIds.LastIndexOf(","));

        if ((strEmployeeIds != "") && (strEmployeeIds.EndsWith(",")))
            strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(","));
        str[0] = strEmployeeIds;
        str[1] = strDepartmentIds;
        return str;
    }
    /// <summary>
    /// The values stay fixed while the texts use custom captions. Callers read SelectedIndex, so
    /// department must stay first and location second.
    /// </summary>
    public void LoadGroupBy()
    {
        drp_GroupBy.Items.Clear();
        drp_GroupBy.Items.Add(new System.Web.UI.WebControls.ListItem(ConfigurationManager.AppSettings["DepartmentCustomText"] + " Wise", "Department Wise"));
        drp_GroupBy.Items.Add(new System.Web.UI.WebControls.ListItem("Location Wise", "Location Wise"));
        drp_GroupBy.Items.Add(new System.Web.UI.WebControls.ListItem(ConfigurationManager.AppSettings["CategoryCustomText"] + " Wise", "Category Wise"));
    }
    protected void btn_CanteenGroupReport_Click(object sender, EventArgs e)
    {
        CanteenGroupWiseReport(false);
    }
    protected void btn_CanteenGroupReport_Monthly_Click(object sender, EventArgs e)
    {
        CanteenGroupWiseReport(true);
    }
    /// <summary>
    /// Produces one row per employee, per day and per canteen device group, holding the punch count
    /// and the list of punch times. Logs are read with one query per employee and limited to
    /// canteen devices inside canteen device groups. The monthly flag only changes the report name,
    /// and unlike the other reports there is no early "No data" check before the loop.
    /// </summary>
    private void CanteenGroupWiseReport(bool IsMonthlyReport)
    {

        SystemUser objSysUser = (SystemUser)Session["objSystemUser"];
        string strEmployeeIds = GetEmployeesIdsDepartmentIds()[0];
        if (strEmployeeIds.EndsWith(",")) strEmployeeIds = strEmployeeIds.Remove(strEmployeeIds.LastIndexOf(','));

        DataGridDAL objDB = new DataGridDAL();
        DeviceDAL objDeviceDAL;
        string CanteenDeviceIds, CanteenDeviceGroupIds, strSqlCondition;
        DataGridDAL objGridDAL;
        DesignationDAL objDesDAL;
        EmploymentTypeDAL objEmpTypeDAL;
        DataTable objDTLogData, dtCanteenTimingSetting;
        Attendance.CanteenDeviceGroupWiseDataTable objCanteenTiming;
        if (!dtp_FromDate.SelectedDate.HasValue)
        {
            MessageBox("Please Select FromDate.");
            return;
        }
        if (!dtp_ToDate.SelectedDate.HasValue)
        {
            MessageBox("Please select ToDate.");
            return;
        }
        if (dtp_FromDate.SelectedDate > dtp_ToDate.SelectedDate)
        {
            MessageBox("From Date should not be greater than To Date.");
            return;
        }
        if (dtp_ToDate.SelectedDate > DateTime.Now.Date)
        {
            MessageBox("To Date should not be greater than Current Date.");
            return;
        }
        if (strEmployeeIds == "")
        {
            MessageBox("No employee exists.");
            return;
        }
        if (CommonFunction.DateDiff(DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) > 31)
        {
            MessageBox("This report can be generated for maximum 31 days.");
            return;
        }

        objDeviceDAL = new DeviceDAL();
        CanteenDeviceIds = objDeviceDAL.GetCanteenDeviceIds();
        if (string.IsNullOrWhiteSpace(CanteenDeviceIds))
        {
            MessageBox("No Device is selected as Canteen.");
            return;
        }
        // Group ids are read from the canteen devices. If none are returned, the report stops.
        CanteenDeviceGroupIds = objDeviceDAL.GetDistinctDeviceGroupIdByCanteenDeviceIds();
        if (string.IsNullOrWhiteSpace(CanteenDeviceGroupIds))
        {
            MessageBox("No DeviceGroup is selected for Canteen.");
            return;
        }


        // Punches must come from a canteen device and also from one of the canteen device groups.
        CanteenDeviceIds = "Devices.DeviceId in (" + CanteenDeviceIds + ") AND Devices.DeviceGroupId in (" + CanteenDeviceGroupIds + ")";
        DateTime dtFromattendancedate = Convert.ToDateTime(dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
        DateTime dttoattendancedate = Convert.ToDateTime(dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));

        objGridDAL = new DataGridDAL();
        objDesDAL = new DesignationDAL();
        objEmpTypeDAL = new EmploymentTypeDAL();

        //Get CanteenTiming Setting.
        dtCanteenTimingSetting = objGridDAL.getDataGridRecords("CanteenTiming", "", "", "", "");

        objCanteenTiming = new Attendance.CanteenDeviceGroupWiseDataTable();
        foreach (string EmployeeId in strEmployeeIds.Split(','))
        {
            // Blank entries from Split are skipped, so a stray comma in the list does not produce
            // an empty IN ().
            if(!string.IsNullOrWhiteSpace(EmployeeId))
            {
                // A separate query runs for each employee, so 50 employees mean 50 round trips.
                strSqlCondition = "Employees.EmployeeId in(" + EmployeeId + ") and LogDate between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 00:00# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 23:59# and " + CanteenDeviceIds + "  order by StringCode,NumericCode,LogDate"; // WITH MAX RECORD
                objDTLogData = objDB.getDataGridRecordsWithMaxRecords("DeviceLog", strSqlCondition, 0, dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");

                if (objDTLogData.Rows.Count > 0)
                {
                    // Each iteration gets a new log table, so adding these two name columns never
                    // collides with an earlier pass.
                    objDTLogData.Columns.Add("DesignationsName", typeof(string));
                    objDTLogData.Columns.Add("EmploymentTypeName", typeof(string));
                    DataRow[] objEmpLogDataRow = objDTLogData.Select("EmployeeId=" + EmployeeId);

                    // The display names are resolved through the DALs from the first row's
                    // Designation and EmployementType values.
                    var DesignationsName = objDesDAL.GetDesignationByName(objEmpLogDataRow[0]["Designation"].ToString());
                    var EmploymentTypeName = objEmpTypeDAL.GetEmploymentTypeByName(objEmpLogDataRow[0]["EmployementType"].ToString());

                    // Every row whose designation equals the first row's gets the resolved name.
                    // The query was for one employee, so this normally covers the whole table.
                    // Employment type is handled the same way just below.
                    var userRows = from r in objDTLogData.Rows.Cast<DataRow>()
                                   where r["Designation"].ToString() == objEmpLogDataRow[0]["Designation"].ToString()
                                   select r;

                    userRows.ToList().ForEach(r => r.SetField<String>("DesignationsName", DesignationsName));
                    var userRows1 = from r in objDTLogData.Rows.Cast<DataRow>()
                                    where r["EmployementType"].ToString() == objEmpLogDataRow[0]["EmployementType"].ToString()
                                    select r;
                     
                    userRows1.ToList().ForEach(r => r.SetField<String>("EmploymentTypeName", EmploymentTypeName));
                    // The copy is taken after the names are filled in, so the first row read below
                    // carries DesignationsName and EmploymentTypeName.
                    DataTable objEmpLogDataRow0 = objEmpLogDataRow.CopyToDataTable();
                    for (DateTime AttendanceDate = Convert.ToDateTime(dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd")); AttendanceDate <= Convert.ToDateTime(dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd")); AttendanceDate = AttendanceDate.AddDays(1))
                    {
                        // A row is written for every day and device group even when there are no
                        // punches. In that case PunchCount is 0 and PunchTime is empty. For
                        // example, 3 days and 2 groups give 6 rows per employee.
                        foreach (string commDeviceGroupId in CanteenDeviceGroupIds.Split(','))
                        {
                            // Group details are looked up again for each day. Each id must fit in
                            // a short for Convert.ToInt16.
                            DeviceDetailsGroup objDeviceGroup = objDeviceDAL.GetDeviceGroupDetails(Convert.ToInt16(commDeviceGroupId));

                            string fromLogDateTime = AttendanceDate.ToString("yyyy-MM-dd") + " 00:00";
                            string toLogDateTime = AttendanceDate.ToString("yyyy-MM-dd") + " 23:59";
                            // A day runs from 00:00 to 23:59 and is filtered to this device group.
                            var dataRow = objEmpLogDataRow0.Select("LogDate >='" + fromLogDateTime + "' and LogDate<='" + toLogDateTime + "' AND DeviceGroupId=" + commDeviceGroupId);
                            var countData = dataRow.Length;
                            var PunchTime = "";
                            // Times are joined as "HH:mm ,". For example, two punches give "08:05
                            // ,12:30 ," and then, after the last comma is removed, "08:05 ,12:30
                            // ".
                            foreach (var dr in dataRow)
                            {
                                PunchTime += Convert.ToDateTime(dr["LogDate"]).ToString("HH:mm") + " ,";
                            }
                            if (PunchTime.EndsWith(","))
                                PunchTime = PunchTime.Remove(PunchTime.LastIndexOf(","));
                            var objCanteenTimingRow = objCanteenTiming.NewCanteenDeviceGroupWiseRow();
                            objCanteenTimingRow.EmployeeCode = objEmpLogDataRow0.Rows[0]["EmployeeCode"].ToString();
                            objCanteenTimingRow.EmployeeName = objEmpLogDataRow0.Rows[0]["EmployeeName"].ToString();
                            objCanteenTimingRow.Designation = objEmpLogDataRow0.Rows[0]["DesignationsName"].ToString();
                            objCanteenTimingRow.EmploymentType = objEmpLogDataRow0.Rows[0]["EmploymentTypeName"].ToString();
                            objCanteenTimingRow.Company = objEmpLogDataRow0.Rows[0]["CompanySName"].ToString();
                            objCanteenTimingRow.Location = objEmpLogDataRow0.Rows[0]["LocationCode"].ToString();
                            objCanteenTimingRow.DeviceGroup = objDeviceGroup.DeviceGroupName;
                            objCanteenTimingRow.AttendanceDate = AttendanceDate.ToString("dd-MMM-yyyy");
                            objCanteenTimingRow.FromDate = Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("dd-MMM-yyyy");
                            objCanteenTimingRow.ToDate = Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("dd-MMM-yyyy");

                            objCanteenTimingRow.PunchTime = PunchTime;
                            objCanteenTimingRow.PunchCount = countData;
                            objCanteenTiming.AddCanteenDeviceGroupWiseRow(objCanteenTimingRow);
                        }
                    }
                }
            }
           
        }
        if (objCanteenTiming.Rows.Count == 0)
        {
            MessageBox("No data Exits.");
            return;
        }
        GlobalReportViewerClass objReportViewerClass = new GlobalReportViewerClass();
        // The daily name is the default, and the monthly flag replaces it.
        objReportViewerClass.ReportName = "Canteen Device Group Wise";
        if (IsMonthlyReport == true)
        {
            objReportViewerClass.ReportName = "Canteen Device Group Wise Monthly";
        }
        // The dataset name must match the one the device group report definition expects.
        objReportViewerClass.ReportDataSource1 = new ReportDataSource("CanteenDeviceGroupWise", objCanteenTiming);
        objReportViewerClass.objReportParameterList = null;
        objCanteenTiming.Dispose();

        Session["objGlobalReportViewerClass"] = objReportViewerClass;
        OpenWindow();
    }
}

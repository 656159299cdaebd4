/*
 * Shows one month of biometric device punches in a RadGrid, where the user can filter, page,
 * delete and export them as CSV. The month, year and verify-mode dropdowns and the grid's own
 * column filters are turned into SQL text. The normal path queries the monthly table
 * DeviceLogs_<month>_<year> with joins and a row cap; the IsShowME query-string mode loads
 * employees, devices and logs separately and joins them in memory. NeedDataSource calls
 * PopulateDataGrid, which picks a loader and then applies permission rules, while PreRender and
 * SetCustomText change column visibility and labels from appSettings. The SystemUser stored in
 * Session decides admin, company and permission handling throughout.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using System.IO;
using System.Collections.Generic;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Text;

using log4net;
using log4net.Config; 

public class EmployeesDeviceLogs : System.Web.UI.Page
{
    protected HtmlHead Head1;
    protected RadScriptManager RadScriptManager1;
    protected RadCodeBlock RadCodeBlock1;
    protected RadAjaxManager RadAjaxManager1;
    protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    protected DropDownList drp_Month;
    protected DropDownList drp_Year;
    protected DropDownList drp_VerifyMode;
    protected RadButton btn_Go;
    /// <summary>
    /// Holds the IsAllowUpdateDeviceLogs master setting as lower-case "true" or "false" text, so
    /// the rendered page can read it without another server call.
    /// </summary>
    protected HiddenField hdn_IsAllowUpdateDeviceLogs;
    /// <summary>
    /// The grid is the hub of the page: its filters, page index and page size feed the queries, and
    /// its columns are shown or hidden by several methods below.
    /// </summary>
    protected RadGrid Grid_EmployeeDeviceLogs;
    protected RadWindow AssignEmployeesDeviceLogs;
    protected RadWindow UserListDialog;
    protected RadWindowManager RadWindowManager1;
    protected HtmlForm form1;

    // ! define a instance of the log4net.ILog interface
    private static readonly ILog log = LogManager.GetLogger("SOApplicationLogs");

    /// <summary>
    /// Casts the context profile to the typed default profile class so page code can reach profile
    /// properties directly.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }

    /// <summary>
    /// Casts the running application object to the site's global application class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    /// <summary>
    /// Sets up the dropdowns and the hidden setting only on the first GET, so later postbacks keep
    /// the user's chosen month, year and verify mode. It needs a SystemUser under "objSystemUser"
    /// in Session; if that is missing, reading IsAdmin throws.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SystemUser objSystemUser = (SystemUser)Session["objSystemUser"];
            var IsAdmin = objSystemUser.IsAdmin;

            CommonFunction.LoadMonth(ref drp_Month);
            CommonFunction.LoadYear(ref drp_Year);
            // Pads the current month to two digits, so month 6 becomes "06". It has to match an
            // item value that LoadMonth put in the list. The year list keeps whatever selection
            // LoadYear made.
            drp_Month.SelectedValue = DateTime.Now.Month.ToString().PadLeft(2, '0');


            SettingsDAL objSettingsDAL = new SettingsDAL();
            // The setting is read once here and then carried across postbacks in the hidden
            // field's view state.
            var IsAllowUpdateDeviceLogs = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsAllowUpdateDeviceLogs", "");
            hdn_IsAllowUpdateDeviceLogs.Value = IsAllowUpdateDeviceLogs.ToString().ToLower();
        }

    }

    #region DropDown

    /// <summary>
    /// Fills the verify-mode dropdown from the "VerifyMode" list through ListDAL, passing fixed
    /// flags for the other options.
    /// </summary>
    private void LoadVerifyMode()
    {

        ListDAL objListDAL = new ListDAL();
        objListDAL.GetItems_ComboBox("VerifyMode", drp_VerifyMode, "", false, "", false, false);
    }

    #endregion

    /// <summary>
    /// Runs after the event handlers, just before render, so its visibility and text changes
    /// override anything the handlers set earlier. Any exception, such as a missing command item or
    /// column, is caught and ignored so the page still renders.
    /// </summary>
    protected void Page_PreRender(object sender, EventArgs e)
    {
        try
        {
            //LinkButton Add

            var btnInitInsert = Grid_EmployeeDeviceLogs.MasterTableView.GetItems(GridItemType.CommandItem)[0].FindControl("btnInitInsert") as LinkButton;
            // Both buttons come from the first command item; GetItems returns an empty collection
            // when the command bar is not created, and the [0] index then throws into the catch
            // below.
            var Refresh = Grid_EmployeeDeviceLogs.MasterTableView.GetItems(GridItemType.CommandItem)[0].FindControl("lnk_Refresh") as LinkButton;
            // In IsShowME mode the add and refresh buttons and the edit column are hidden, so that
            // view is read-only apart from the other columns.
            if (Request.QueryString["IsShowME"] != null)
            {
                btnInitInsert.Visible = false;
                Refresh.Visible = false;
                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("EditColumn").Visible = false;
            }

            var Employee = System.Configuration.ConfigurationManager.AppSettings["EmployeeCustomText"];
            // Replaces the word "Employee" in the button caption with the configured label; with
            // EmployeeCustomText set to "Staff", "Add Employee" becomes "Add Staff".
            btnInitInsert.Text = btnInitInsert.Text.Replace("Employee", Employee);


            //API
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // This is checked on every request, so turning the setting off hides the two API
            // result columns on the next render.
            var IsOptionEnabled = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsShowRestAPIColumn", "");

            if (!IsOptionEnabled)
            {
                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("IsSuccessAPI").Visible = false;
                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("APIResponseText").Visible = false;

            }
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Fires whenever the grid needs rows: on first bind, after Rebind, and on paging, sorting or
    /// filtering. It loads the data first and then relabels the headers.
    /// </summary>
    protected void Grid_EmployeeDeviceLogs_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        PopulateDataGrid();

        SetCustomText();
    }
    /// <summary>
    /// Applies button and column rights for non-admin users outside IsShowME mode. Admins and
    /// IsShowME requests keep the grid exactly as it is.
    /// </summary>
    private void CheckLoginUserPermission()
    {
        var objSystemUser = (SystemUser)Session["objSystemUser"];

        if (Request.QueryString["IsShowME"] == null)
        {
            // A non-admin starts with no command bar and no edit or delete columns. The permission
            // loop below can then switch them back on.
            if (!Convert.ToBoolean(objSystemUser.IsAdmin))
            {
                Grid_EmployeeDeviceLogs.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.None;

                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("EditColumn").Visible = false;
                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("DeleteColumn").Visible = false;

                // Each matching permission sets the full state, so the last one in the list wins.
                // The list [198,197] ends hidden, [197,198] ends shown, and a list with neither
                // keeps the hidden state set above.
                foreach (short PermissionId in objSystemUser.PermissionIds)
                {
                    if (PermissionId == 197)
                    {
                        Grid_EmployeeDeviceLogs.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.None;

                        Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("EditColumn").Visible = false;
                        Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("DeleteColumn").Visible = false;

                    }
                    if (PermissionId == 198)
                    {
                        Grid_EmployeeDeviceLogs.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.Top;

                        Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("EditColumn").Visible = true;
                        Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("DeleteColumn").Visible = true;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Relabels the edit window title and every column header with text from appSettings. A missing
    /// key returns null, and string.Replace with a null replacement simply removes the matched
    /// words.
    /// </summary>
    private void SetCustomText()
    {
        var Employee = System.Configuration.ConfigurationManager.AppSettings["EmployeeCustomText"];
        AssignEmployeesDeviceLogs.Title = AssignEmployeesDeviceLogs.Title.Replace("Employee", Employee);

        foreach (GridColumn item in Grid_EmployeeDeviceLogs.Columns)
        {
            // "Employee Code" and "Employee Name" are replaced as whole phrases, so a header such
            // as "Employee Code" becomes the configured code label, for example "Staff No", in one
            // step.
            item.HeaderText = item.HeaderText.Replace("Employee Code", System.Configuration.ConfigurationManager.AppSettings["EmployeeCodeCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Employee Name", System.Configuration.ConfigurationManager.AppSettings["EmployeeNameCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Company", System.Configuration.ConfigurationManager.AppSettings["CompanyCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Department", System.Configuration.ConfigurationManager.AppSettings["DepartmentCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Category", System.Configuration.ConfigurationManager.AppSettings["CategoryCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Designation", System.Configuration.ConfigurationManager.AppSettings["DesignationCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Employment Type", System.Configuration.ConfigurationManager.AppSettings["EmploymentTypeCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Grade", System.Configuration.ConfigurationManager.AppSettings["GradeCustomText"]);
            item.HeaderText = item.HeaderText.Replace("Team", System.Configuration.ConfigurationManager.AppSettings["TeamCustomText"]);
        }
    }

    /// <summary>
    /// Only the "ExportToExcel" command is handled here. The edit and delete columns are hidden
    /// first, and then the CSV file is built and streamed.
    /// </summary>
    protected void Grid_EmployeeDeviceLogs_OnItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
    {
        if (e.CommandName == "ExportToExcel")
        {
            HideColumnwhileExport();
            ExportDeviceLogs();
        }
    }
    /// <summary>
    /// Builds the CSV from GetDeviceLogs(true), which uses the raised row cap, even in IsShowME
    /// mode. It writes the file under ~/FileUpload_PostedFile and then streams it back as an
    /// attachment.
    /// </summary>
    public void ExportDeviceLogs()
    {
        var lstDevicsLogs = GetDeviceLogs(true);
        // In IsShowME mode each row's ManagerId is filled with the reporting manager's employee
        // code before export, the same way PopulateDataGrid does it for the grid.
        if (Request.QueryString["IsShowME"] != null)
        {
            if (lstDevicsLogs.LongCount() > 0)
            {

                var EmployeeIds = "";
                foreach (var emp in lstDevicsLogs)
                {
                    EmployeeIds = EmployeeIds + emp.StaffId + ",";
                }

                if (!string.IsNullOrWhiteSpace(EmployeeIds))
                {
                    // Adds a 0 to close the trailing comma, so ids 12 and 15 give "12,15,0" and
                    // the IN list stays valid.
                    EmployeeIds = EmployeeIds + "0"; // sms id is 0
                }
                var strEmployeeReportingManagerssql = "select EmployeeCode,EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.ReportingManagerId=Employees.EmployeeId " +
                    " where EmployeeReportingManagers.EmployeeId in    (" + EmployeeIds + ")";

                var objDataGridDAL = new DataGridDAL();
                var dtEmployeeReportingManagers = objDataGridDAL.getDataGridRecordsWithSQL(strEmployeeReportingManagerssql, "");


                foreach (var emp in lstDevicsLogs)
                {
                    var StaffId = emp.StaffId.ToString();
                    // DataTable.Select filters the manager table in memory; staff id 42 gives
                    // "EmployeeId=42", and the first matching manager row is used if there are
                    // several.
                    var dr = dtEmployeeReportingManagers.Select("EmployeeId=" + StaffId).FirstOrDefault();
                    if (dr != null)
                    {
                        emp.ManagerId = dr["EmployeeCode"].ToString();
                    }
                }
            }
        }


        // An empty result shows an alert and stops before any file is written or any response
        // header is changed.
        if (lstDevicsLogs.Count == 0)
        {
            MessageBox("No Device logs exists", "Failure");
            return;
        }
        var csv = new StringBuilder();
        csv.AppendLine("LogDateTime,UserId,EmployeeCode,EmployeeName,DeviceSName,SerialNumber,SupervisorId,Remarks,AppliedBy,ApprovedBy,Temperature,TemperatureState,LogsApproveDeclineDateTime");

        foreach (var item in lstDevicsLogs)
        {
            // Commas and newlines in Remarks become spaces so one remark cannot split into extra
            // CSV columns or rows. The other text fields are written as they are.
            item.Remarks = (item.Remarks ?? "").Replace(",", " ").Replace("\n", " ");
            // Empty optional fields are written as a single space. The swipe time uses a day,
            // abbreviated month, four-digit year and 24-hour time format.
            csv.AppendLine(item.SwipeDateTime.ToString("dd-MMM-yyyy HH:mm:ss") + "," +
                item.EmployeeCodeInDevice.ToString() + "," +
                                     item.EmployeeCode.ToString() + "," +
                                     item.EmployeeName.ToString() + "," +
                                    item.DeviceSName.ToString() + "," +
                                    item.SerialNumber.ToString() + "," +
                (string.IsNullOrWhiteSpace(item.ManagerId) ? " " : item.ManagerId.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.Remarks) ? " " : item.Remarks.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.ManagerRemarks) ? " " : item.ManagerRemarks.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.ApprovedBy) ? " " : item.ApprovedBy.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.ApprovedBy) ? " " : item.ApprovedBy.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.Temperature) ? " " : item.Temperature.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.TemperatureState) ? " " : item.TemperatureState.ToString()) + "," +
                (string.IsNullOrWhiteSpace(item.LogsApproveDeclineDateTime.ToString()) ? " " : item.LogsApproveDeclineDateTime.ToString())
                );

        }
        // Rebuilds the first day of the selected month from the dropdowns. The "M_yyyy" format
        // drops the month's leading zero, so month "06" gives a name ending in "_6_" plus the
        // four-digit year and ".csv".
        var FilterExpression = drp_Year.SelectedValue + "-" + drp_Month.SelectedValue + "-" + "01";
        var FileName = "EmployeeDeviceLogs" + "_" + Convert.ToDateTime(FilterExpression).ToString("M_yyyy") + ".csv";
        // Any earlier export for the same month is removed first, so each month has one export
        // file on the server that the latest request replaces.
        if (File.Exists(Server.MapPath("~/FileUpload_PostedFile//") + FileName))
        {
            File.Delete(Server.MapPath("~/FileUpload_PostedFile//") + FileName);
        }

        File.WriteAllText(Server.MapPath("~/FileUpload_PostedFile//") + FileName, csv.ToString());

        
        // Clears anything already buffered so the download holds only the CSV. Response.End then
        // stops page processing once the file is written.
        Response.Clear();
        Response.ContentType = "application/CSV";
        Response.AddHeader("content-disposition", string.Format("attachment; filename=\"{0}\"", FileName));
        Response.WriteFile(Server.MapPath("~/FileUpload_PostedFile//") + FileName);
        Response.End();
        MessageBox("Employee Attendance Regularize Exported Successfully.","Failure");
    }
    /// <summary>
    /// Hides the edit and delete columns when they exist; GetColumn returns null for an unknown
    /// unique name, which the checks guard against.
    /// </summary>
    private void HideColumnwhileExport()
    {
        if (Grid_EmployeeDeviceLogs.MasterTableView.GetColumn("EditColumn") != null)
        {
            Grid_EmployeeDeviceLogs.MasterTableView.GetColumn("EditColumn").Visible = false;
        }

        if (Grid_EmployeeDeviceLogs.MasterTableView.GetColumn("DeleteColumn") != null)
        {
            Grid_EmployeeDeviceLogs.MasterTableView.GetColumn("DeleteColumn").Visible = false;
        }


    }

    /// <summary>
    /// Builds one SQL query against the selected month's log table, along with a matching count
    /// query for the pager. It returns the rows as BiometricLogs, newest first. With IsExcelExport
    /// the row cap is raised so the whole month can be read.
    /// </summary>
    private List<BiometricLogs> GetDeviceLogs(bool IsExcelExport = false)
    {
        SettingsDAL objSettingsDAL = new SettingsDAL();
        // This setting decides below whether logs with UserId '0' are excluded.
        var IsSaveUnauthorizeLogs = objSettingsDAL.GetIsSaveUnauthorizeLogs();

        DataGridDAL objDataGridDAL = new DataGridDAL();

        var pagenumValue = Grid_EmployeeDeviceLogs.CurrentPageIndex;
        var CurrentPageSize = Grid_EmployeeDeviceLogs.PageSize;
        var PageOffSet = Grid_EmployeeDeviceLogs.PageSize;

        // The cap covers every row up to the end of the current page; page index 2 with page size
        // 50 gives TOP 150.
        var TotalRows = (Grid_EmployeeDeviceLogs.CurrentPageIndex + 1) * Grid_EmployeeDeviceLogs.PageSize;

        if (IsExcelExport)
        {
            // Export replaces the page-based cap with the fixed value 490000.
            TotalRows = 490000;
        }

        // Start of the selected month as "yyyy-MM-01 00:00" text. It is used both for the table
        // name and for the DOR comparison below.
        var FilterExpression = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + "01 00:00";

        var RangeForFilteration = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + DateTime.DaysInMonth(
            Convert.ToInt16(drp_Year.Text), Convert.ToInt16(drp_Month.SelectedValue.ToString())) + " 23:59";



        // Going through DateTime drops the leading zero, so month "06" maps to table
        // DeviceLogs_6_<year>. Each month has its own table.
        string strDeviceLogsTableName = "DeviceLogs_" + Convert.ToDateTime(FilterExpression).Month + "_" + Convert.ToDateTime(FilterExpression).Year;

        // The inner joins drop logs with no matching device or no employee whose
        // EmployeeCodeInDevice equals UserId. Only employees with RecordStatus=1 are kept. The
        // left joins keep logs that have no geofence location or verify-mode text.
        string strDeviceLogsFilterExp = "SELECT TOP " + TotalRows + " BiometricVerifyMode.VerifyModeText,DeviceLogs_6_2021.DownloadDate,DeviceLogs_6_2021.DeviceId as BiometricId, DeviceLogs_6_2021.attdirection as PunchAttDirection, DeviceLogs_6_2021.LogDate as SwipeDateTime, Devices.SerialNumber, Devices.DeviceSName,DeviceLogs_6_2021.UserId,DeviceLogs_6_2021.LogRecordLocation,DeviceLogs_6_2021.IsApproved,DeviceLogs_6_2021.Remarks,DeviceLogs_6_2021.ManagerRemarks,DeviceLogs_6_2021.ApprovedBy,DeviceLogs_6_2021.LogsApproveDeclineDateTime,DeviceLogs_6_2021.Temperature,DeviceLogs_6_2021.TemperatureState,DeviceLogs_6_2021.Lattitude,DeviceLogs_6_2021.Longitude,DeviceLogs_6_2021.IsSuccessAPI,DeviceLogs_6_2021.APIResponseText, Devices.DeviceDirection, Devices.SerialNumber, Employees.EmployeeName, Employees.EmployeeCode, Employees.EmployeeCodeInDevice, Locations.LocationName as GeoFenceLocationName " +
                                " FROM DeviceLogs_6_2021 INNER JOIN " +
                                    " Devices ON DeviceLogs_6_2021.DeviceId = Devices.DeviceId INNER JOIN " +
                                    " Employees ON DeviceLogs_6_2021.UserId = Employees.EmployeeCodeInDevice LEFT OUTER JOIN " +
                                    " Locations ON DeviceLogs_6_2021.GeoFenceLocationId = Locations.LocationId LEFT OUTER JOIN " +
                                    " BiometricVerifyMode ON DeviceLogs_6_2021.VerificationMode = BiometricVerifyMode.VerifyModeValue " +
                                    " where Employees.RecordStatus=1";

        // The Oracle branch caps rows with ROWNUM instead of TOP and has no BiometricVerifyMode
        // join, so VerifyModeText is absent from those rows.
        if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
        {
            strDeviceLogsFilterExp = "SELECT DeviceLogs_6_2021.DownloadDate,DeviceLogs_6_2021.DeviceId as BiometricId, DeviceLogs_6_2021.attdirection as PunchAttDirection, DeviceLogs_6_2021.LogDate as SwipeDateTime, Devices.SerialNumber, Devices.DeviceSName,DeviceLogs_6_2021.UserId,DeviceLogs_6_2021.LogRecordLocation,DeviceLogs_6_2021.IsApproved,DeviceLogs_6_2021.Remarks,DeviceLogs_6_2021.ManagerRemarks,DeviceLogs_6_2021.ApprovedBy,DeviceLogs_6_2021.LogsApproveDeclineDateTime,DeviceLogs_6_2021.Temperature,DeviceLogs_6_2021.TemperatureState,DeviceLogs_6_2021.Lattitude,DeviceLogs_6_2021.Longitude,DeviceLogs_6_2021.IsSuccessAPI,DeviceLogs_6_2021.APIResponseText, Devices.DeviceDirection, Devices.SerialNumber, Employees.EmployeeName, Employees.EmployeeCode, Employees.EmployeeCodeInDevice, Locations.LocationName as GeoFenceLocationName " +
                                " FROM DeviceLogs_6_2021 INNER JOIN " +
                                    " Devices ON DeviceLogs_6_2021.DeviceId = Devices.DeviceId INNER JOIN " +
                                    " Employees ON DeviceLogs_6_2021.UserId = Employees.EmployeeCodeInDevice LEFT OUTER JOIN " +
                                    " Locations ON DeviceLogs_6_2021.GeoFenceLocationId = Locations.LocationId " +
                                    " where Employees.RecordStatus=1" +
                                    " and ROWNUM<=" + TotalRows;
        }

        // Rewrites every occurrence of the fixed monthly table name in the query text to the
        // selected month's table.
        strDeviceLogsFilterExp = strDeviceLogsFilterExp.Replace("DeviceLogs_6_2021", strDeviceLogsTableName);
        var objSystemUser = (SystemUser)Session["objSystemUser"];
        var IsAdmin = Convert.ToBoolean(objSystemUser.IsAdmin);
        // Builds the company restriction from the user's company ids; ids 3 and 7 give
        // "Employees.CompanyId in (3,7,0)", and an empty list gives "in (0)".
        var strCompanyIds = "Employees.CompanyId in (";
        foreach (var item in objSystemUser.CompanyIds)
        {
            strCompanyIds = strCompanyIds + item.ToString() + ",";
        }
        strCompanyIds = strCompanyIds + "0)";


        if (!IsAdmin)
        {
            // For non-admins the company clause, and the location clause when LocationIds is set,
            // are added with trailing " and " text. Those doubled "and  and" joins are merged by
            // the Replace after the filter groups are added.
            strDeviceLogsFilterExp = strDeviceLogsFilterExp + " and " + strCompanyIds + " and ";
            if (!string.IsNullOrWhiteSpace(objSystemUser.LocationIds))
            {
                strDeviceLogsFilterExp = strDeviceLogsFilterExp + " and Employees.Location in (" + objSystemUser.LocationIds + ") and ";
            }
        }

        // The employee clause group starts with a DOR comparison against the first of the month.
        // Since it is only ever added to, this group is never empty.
        var strEmployeeTableFilterExpression = "DOR>=#" + FilterExpression + "# and ";
        var strEmployeeDeviceLogsTableFilterExpression = "";
        var strDevicesTableFilterExpression = "";
        // Each grid column with an active filter becomes "UniqueName operator 'value'". Single
        // quotes in the value are doubled, so O'Neil becomes O''Neil. A Contains filter on
        // EmployeeName with "ann" gives "EmployeeName  like '%ann%' ".
        foreach (GridColumn item in Grid_EmployeeDeviceLogs.MasterTableView.Columns)
        {
            var CurrentFilterFunction = Grid_EmployeeDeviceLogs.MasterTableView.GetColumn(item.UniqueName).CurrentFilterFunction.ToString();
            if (!CurrentFilterFunction.Equals("NoFilter"))
            {
                var SearchValue = (Grid_EmployeeDeviceLogs.MasterTableView.GetColumn(item.UniqueName).CurrentFilterValue ?? "").Replace("'", "''");
                var strExpression = item.UniqueName + " ";

                if (CurrentFilterFunction == "EqualTo")
                {
                    strExpression = strExpression + "='" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "Contains")
                {
                    strExpression = strExpression + " like '%" + SearchValue + "%' ";
                }
                else if (CurrentFilterFunction == "Does Not Contains")
                {
                    strExpression = strExpression + " Not like '%" + SearchValue + "%' ";
                }
                else if (CurrentFilterFunction == "GreaterThan")
                {
                    strExpression = strExpression + " > '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "LessThan")
                {
                    strExpression = strExpression + " < '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "GreaterThanOrEqualTo")
                {
                    strExpression = strExpression + " >= '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "LessThanOrEqualTo")
                {
                    strExpression = strExpression + " <= '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "EndsWith")
                {
                    strExpression = strExpression + " like '%" + SearchValue + "' ";
                }
                else
                {
                    strExpression = strExpression + " like '%" + SearchValue + "%' ";
                }
                // Each expression goes to one of three clause groups by column: device-log fields,
                // employee fields, or device fields. Filters on any other column are built but not
                // added.
                if (!string.IsNullOrWhiteSpace(strExpression))
                {
                    if (item.UniqueName.Equals("LogDate"))
                    {
                        strEmployeeDeviceLogsTableFilterExpression = strEmployeeDeviceLogsTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("SerialNumber"))
                    {
                        strDevicesTableFilterExpression = strDevicesTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("DeviceSName"))
                    {
                        strDevicesTableFilterExpression = strDevicesTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("AttDirection"))
                    {
                        strEmployeeDeviceLogsTableFilterExpression = strEmployeeDeviceLogsTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("UserId"))
                    {
                        strEmployeeDeviceLogsTableFilterExpression = strEmployeeDeviceLogsTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("EmployeeCode"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("EmployeeName"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("CompanySName"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("DepartmentSName"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                }
            }
        }

        // Any verify mode other than the value "1000" adds an exact VerificationMode match.
        if (drp_VerifyMode.SelectedValue != "1000")
        {
            strEmployeeDeviceLogsTableFilterExpression = strEmployeeDeviceLogsTableFilterExpression + " VerificationMode='" + drp_VerifyMode.SelectedValue + "' and ";
        }
        if (IsSaveUnauthorizeLogs == false)
        {
            strEmployeeDeviceLogsTableFilterExpression += "  UserId<>'0'";
        }
        // The device group always ends with DeviceId>0, so it is never empty when it is joined
        // below.
        strDevicesTableFilterExpression += "  Devices.DeviceId>0";

        // Removing text from the last "and " on trims the dangling connector; "A and B and "
        // becomes "A and B ".
        if (strEmployeeTableFilterExpression.EndsWith("and "))
        {
            strEmployeeTableFilterExpression = strEmployeeTableFilterExpression.Remove(strEmployeeTableFilterExpression.LastIndexOf("and "));
        }
        if (strEmployeeDeviceLogsTableFilterExpression.EndsWith("and "))
        {
            strEmployeeDeviceLogsTableFilterExpression = strEmployeeDeviceLogsTableFilterExpression.Remove(strEmployeeDeviceLogsTableFilterExpression.LastIndexOf("and "));
        }

        if (strDevicesTableFilterExpression.EndsWith("and "))
        {
            strDevicesTableFilterExpression = strDevicesTableFilterExpression.Remove(strDevicesTableFilterExpression.LastIndexOf("and "));
        }
        // The three groups are joined with " and ". An empty device-log group leaves "and  and",
        // which the next Replace merges into one " and ".
        strDeviceLogsFilterExp = strDeviceLogsFilterExp + " and " + strEmployeeDeviceLogsTableFilterExpression + " and " + strEmployeeTableFilterExpression + " and " + strDevicesTableFilterExpression;

        strDeviceLogsFilterExp = strDeviceLogsFilterExp.Replace("and  and", " and ");

        // An empty device-log group would leave the count query with "where  and"; this harmless
        // clause keeps that query valid.
        if (string.IsNullOrWhiteSpace(strEmployeeDeviceLogsTableFilterExpression))
        {
            strEmployeeDeviceLogsTableFilterExpression = " Devices.DeviceId>0";
        }

        //Record Count
        var strFilterExpressionRecordCount = "SELECT Count(*) FROM(" + strDeviceLogsTableName +
                                    " INNER JOIN Employees ON " + strDeviceLogsTableName + ".UserId = Employees.EmployeeCodeInDevice) INNER JOIN " +
                                    " Devices ON " + strDeviceLogsTableName + ".DeviceId = Devices.DeviceId " +
                                    " where " + strEmployeeDeviceLogsTableFilterExpression + " and " + strEmployeeTableFilterExpression + " and " + strDevicesTableFilterExpression;

        if (!IsAdmin)
        {
            strFilterExpressionRecordCount = "SELECT Count(*) FROM(" + strDeviceLogsTableName +
                            " INNER JOIN Employees ON " + strDeviceLogsTableName + ".UserId = Employees.EmployeeCodeInDevice) INNER JOIN " +
                            " Devices ON " + strDeviceLogsTableName + ".DeviceId = Devices.DeviceId " +
                            " where " + strEmployeeDeviceLogsTableFilterExpression + " and " + strEmployeeTableFilterExpression + " and " + strDevicesTableFilterExpression + " and " + strCompanyIds;

        }
        var objSettingsDAL1 = new SettingsDAL();
        var CountValue = objSettingsDAL1.GetScalerValueWithTryCatch(strFilterExpressionRecordCount);

        // A blank count result is treated as 0. VirtualItemCount then tells the grid how many rows
        // exist in total, for its pager.
        if (string.IsNullOrWhiteSpace(CountValue)) { CountValue = "0"; }

        Grid_EmployeeDeviceLogs.VirtualItemCount = Convert.ToInt32(CountValue);


        // In IsShowME mode the location and edit columns are hidden and ManagerId is shown. The
        // query text always contains "where" here, so the DeviceId=5 condition is added with
        // "and".
        if (Request.QueryString["IsShowME"] != null)
        {

            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("LogRecordLocation").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("EditColumn").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("ManagerId").Display = true;

            if (strDeviceLogsFilterExp.Contains("where"))
            {
                strDeviceLogsFilterExp = strDeviceLogsFilterExp + " and DeviceId=5 ";
            }
            else
            {
                strDeviceLogsFilterExp = strDeviceLogsFilterExp + " where DeviceId=5 ";
            }
        }
        else
        {
            // Outside IsShowME mode the approval, remarks and approver columns are hidden with
            // Display, which hides them in the page while they stay in the grid's column set.
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("IsApproved").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("IsApprovedGridFormat").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("Remarks").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("ManagerRemarks").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("ApprovedBy").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("LogsApproveDeclineDateTime").Display = false;
        }

        DataTable dtFilteredDeviceLogs = new DataTable();

        var objDeviceDAL = new DeviceDAL();
        try
        {
            // The order clause goes last, after the TOP or ROWNUM cap, so the cap keeps the newest
            // rows.
            strDeviceLogsFilterExp = strDeviceLogsFilterExp + " order by logdate desc";
            log.Info("strDeviceLogsFilterExp  -  " + strDeviceLogsFilterExp);
            objDataGridDAL.getDataGridRecordsWithSQL(strDeviceLogsFilterExp, ref dtFilteredDeviceLogs, "");
        }
        catch (Exception ex)
        {
            log.Info("Error Message  -  " + ex.Message);
            objDeviceDAL.CreateMissedColumn(strDeviceLogsTableName, ex.Message);
            objDeviceDAL.CreateDeviceLogsMissingColumns(strDeviceLogsTableName);
            objDataGridDAL.getDataGridRecordsWithSQL("select * from DeviceLogs where DeviceLogId=0", ref dtFilteredDeviceLogs, "");
        }
        // Converts the loaded rows to BiometricLogs, which both the grid and the export use.
        var lstBiometricLogs = CommonFunction.ConvertDataTable<BiometricLogs>(dtFilteredDeviceLogs);





        return lstBiometricLogs;
    }

    /// <summary>
    /// The IsShowME loader reads employees, all devices and the filtered month logs as three
    /// separate tables and joins them in memory. It has no row cap or company restriction. The grid
    /// then pages the full list itself.
    /// </summary>
    private List<BiometricLogs> GetDeviceLogs_IsShowME()
    {
        DataGridDAL objDataGridDAL = new DataGridDAL();


        var FilterExpression = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + "01 00:00";

        var RangeForFilteration = drp_Year.Text + "-" + drp_Month.SelectedValue.ToString() + "-" + DateTime.DaysInMonth(
            Convert.ToInt16(drp_Year.Text), Convert.ToInt16(drp_Month.SelectedValue.ToString())) + " 23:59";



        string strDeviceLogsTableName = "DeviceLogs_" + Convert.ToDateTime(FilterExpression).Month + "_" + Convert.ToDateTime(FilterExpression).Year;


        //---insert missing columns
        var objDeviceDAL = new DeviceDAL();
        // Each load changes the month table first: DeviceDAL deletes junk rows and adds any
        // missing columns before the logs are read.
        objDeviceDAL.DeleteJunkDeviceLogs(strDeviceLogsTableName);
        objDeviceDAL.CreateDeviceLogsMissingColumns(strDeviceLogsTableName);


        var objSettingsDAL = new DeviceDAL();

        DataTable dtEmployees = new DataTable("EmployeeDevice");
        DataTable dtFilteredDeviceLogs = new DataTable();
        DataTable dtAllDevices = new DataTable();
        DataTable dtDevicesSingle = new DataTable();


        string strEmployeeTableFilterExpression = "";
        string strDeviceLogsTableFilterExpression = "";
        string strDevicesTableFilterExpression = "";


        // Uses the same filter-to-clause rules as GetDeviceLogs. Here there is no DOR clause, and
        // DeviceSName filters are not added to any group.
        foreach (GridColumn item in Grid_EmployeeDeviceLogs.MasterTableView.Columns)
        {
            var CurrentFilterFunction = Grid_EmployeeDeviceLogs.MasterTableView.GetColumn(item.UniqueName).CurrentFilterFunction.ToString();
            if (!CurrentFilterFunction.Equals("NoFilter"))
            {
                var SearchValue = (Grid_EmployeeDeviceLogs.MasterTableView.GetColumn(item.UniqueName).CurrentFilterValue ?? "").Replace("'", "''");
                var strExpression = item.UniqueName + " ";

                if (CurrentFilterFunction == "EqualTo")
                {
                    strExpression = strExpression + "='" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "Contains")
                {
                    strExpression = strExpression + " like '%" + SearchValue + "%' ";
                }
                else if (CurrentFilterFunction == "Does Not Contains")
                {
                    strExpression = strExpression + " Not like '%" + SearchValue + "%' ";
                }
                else if (CurrentFilterFunction == "GreaterThan")
                {
                    strExpression = strExpression + " > '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "LessThan")
                {
                    strExpression = strExpression + " < '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "GreaterThanOrEqualTo")
                {
                    strExpression = strExpression + " >= '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "LessThanOrEqualTo")
                {
                    strExpression = strExpression + " <= '" + SearchValue + "' ";
                }
                else if (CurrentFilterFunction == "EndsWith")
                {
                    strExpression = strExpression + " like '%" + SearchValue + "' ";
                }
                else
                {
                    strExpression = strExpression + " like '%" + SearchValue + "%' ";
                }
                if (!string.IsNullOrWhiteSpace(strExpression))
                {
                    if (item.UniqueName.Equals("LogDate"))
                    {
                        strDeviceLogsTableFilterExpression = strDeviceLogsTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("SerialNumber"))
                    {
                        strDevicesTableFilterExpression = strDevicesTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("AttDirection"))
                    {
                        strDeviceLogsTableFilterExpression = strDeviceLogsTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("UserId"))
                    {
                        strDeviceLogsTableFilterExpression = strDeviceLogsTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("EmployeeCode"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("EmployeeName"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("CompanySName"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                    if (item.UniqueName.Equals("DepartmentSName"))
                    {
                        strEmployeeTableFilterExpression = strEmployeeTableFilterExpression + strExpression + " and ";
                    }
                }
            }
        }

        if (drp_VerifyMode.SelectedValue != "1000")
        {
            strDeviceLogsTableFilterExpression = strDeviceLogsTableFilterExpression + " VerificationMode='" + drp_VerifyMode.SelectedValue + "' and ";
        }

        // Unlike GetDeviceLogs, logs with UserId '0' are always excluded here, whatever the
        // unauthorised-logs setting says.
        strDeviceLogsTableFilterExpression += "  UserId<>'0'";


        if (strEmployeeTableFilterExpression.EndsWith("and "))
        {
            strEmployeeTableFilterExpression = strEmployeeTableFilterExpression.Remove(strEmployeeTableFilterExpression.LastIndexOf("and "));
        }
        if (strDeviceLogsTableFilterExpression.EndsWith("and "))
        {
            strDeviceLogsTableFilterExpression = strDeviceLogsTableFilterExpression.Remove(strDeviceLogsTableFilterExpression.LastIndexOf("and "));
        }

        if (strDevicesTableFilterExpression.EndsWith("and "))
        {
            strDevicesTableFilterExpression = strDevicesTableFilterExpression.Remove(strDevicesTableFilterExpression.LastIndexOf("and "));
        }

        log.Info("EmployeeTableFilterExpression -  " + strEmployeeTableFilterExpression);
        log.Info("EmployeeDeviceLogsTableFilterExpression -  " + strDeviceLogsTableFilterExpression);
        log.Info("DevicesTableFilterExpression -  " + strDevicesTableFilterExpression);
        // Loads the employee rows that match the employee clause group. An empty group passes an
        // empty filter to DataGridDAL.
        objDataGridDAL.getDataGridRecords("Employee", strEmployeeTableFilterExpression, ref dtEmployees, "", 0);
        log.Info("Total Employee Count -  " + dtEmployees.Rows.Count);






        string strDevicesFilterExp = "select * from Devices";
        if (!string.IsNullOrWhiteSpace(strDevicesTableFilterExpression))
        {
            strDevicesFilterExp = strDevicesFilterExp + " where " + strDevicesTableFilterExpression;
        }


        // Only the listed log columns are read; the mapping below uses these names, so each new
        // field it reads must be added here too.
        string strDeviceLogsFilterExp = "select DeviceLogId,DeviceId,LogDate,AttDirection,UserId,LogRecordLocation,IsApproved,Remarks,ManagerRemarks,ApprovedBy,LogsApproveDeclineDateTime,Temperature,TemperatureState from " + strDeviceLogsTableName;
        if (!string.IsNullOrWhiteSpace(strDeviceLogsTableFilterExpression))
        {
            strDeviceLogsFilterExp = strDeviceLogsFilterExp + " where " + strDeviceLogsTableFilterExpression;
        }
        // The log clause group always holds at least UserId<>'0', so the query always has a
        // "where" and DeviceId=5 is added with "and".
        if (Request.QueryString["IsShowME"] != null)
        {

            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("LogRecordLocation").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("EditColumn").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("ManagerId").Display = true;
            if (strDeviceLogsFilterExp.Contains("where"))
            {
                strDeviceLogsFilterExp = strDeviceLogsFilterExp + " and DeviceId=5 ";
            }
            else
            {
                strDeviceLogsFilterExp = strDeviceLogsFilterExp + " where DeviceId=5 ";
            }

        }
        else
        {
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("IsApproved").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("IsApprovedGridFormat").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("Remarks").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("ManagerRemarks").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("ApprovedBy").Display = false;
            Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("LogsApproveDeclineDateTime").Display = false;
        }

        // All devices are loaded so the in-memory join can look up every DeviceId found in the
        // logs.
        objDataGridDAL.getDataGridRecordsWithSQL("select * from Devices", ref dtAllDevices, "");
        log.Info("Total Device Count -  " + dtAllDevices.Rows.Count);

        log.Info("strDeviceLogsFilterExp -  " + strDeviceLogsFilterExp);

        try
        {
            objDataGridDAL.getDataGridRecordsWithSQL(strDeviceLogsFilterExp, ref dtFilteredDeviceLogs, "");
        }
        catch (Exception ex)
        {
            log.Info("Error Message  -  " + ex.Message);
            objDeviceDAL.CreateMissedColumn(strDeviceLogsTableName, ex.Message);
            objDataGridDAL.getDataGridRecordsWithSQL("select * from DeviceLogs where DeviceLogId=0", ref dtFilteredDeviceLogs, "");
        }


        log.Info("strDeviceLogsFilterExp -  " + strDeviceLogsFilterExp);
        log.Info("Total Employee DeviceLogs Count -  " + dtFilteredDeviceLogs.Rows.Count);
        // Employees join logs on device user code and UserId, compared as lower-case text so "e01"
        // matches "E01". Devices join on DeviceId as boxed objects, whose Equals needs both
        // columns to have the same CLR type.
        var lstBiometricLogs = (from table2 in dtEmployees.AsEnumerable()
                                join table1 in dtFilteredDeviceLogs.AsEnumerable()
                                on table2["EmployeeCodeInDevice"].ToString().ToLower() equals table1["UserId"].ToString().ToLower()
                                join table5 in dtAllDevices.AsEnumerable()
                                on table1["DeviceId"] equals table5["DeviceId"]
                                orderby Grid_EmployeeDeviceLogs.MasterTableView.SortExpressions.GetSortString()

                                select new BiometricLogs()
                                {
                                    // Null approval fields get defaults: IsApproved 1, empty
                                    // remarks and approver text, and a fixed early date for the
                                    // decision time. That lets the rows convert without DBNull
                                    // errors.
                                    BiometricLogId = Convert.ToInt32(table1["DeviceLogId"]),
                                    BiometricId = Convert.ToInt16(table5["DeviceId"]),
                                    StaffId = Convert.ToInt32(table2["EmployeeId"]),

                                    SwipeDateTime = Convert.ToDateTime(table1["LogDate"]),
                                    LogRecordLocation = table1["LogRecordLocation"].ToString(),
                                    DeviceSName = table5["DeviceSName"].ToString(),
                                    SerialNumber = table5["SerialNumber"].ToString(),
                                    PunchAttDirection = table1["AttDirection"].ToString(),
                                    EmployeeCodeInDevice = table1["UserId"].ToString(),
                                    EmployeeCode = table2["EmployeeCode"].ToString(),
                                    Company = table2["CompanySName"].ToString(),
                                    Department = table2["DepartmentSName"].ToString(),
                                    EmployeeName = table2["EmployeeName"].ToString(),
                                    IsApproved = table1["IsApproved"] != null && table1["IsApproved"] != DBNull.Value ? Convert.ToInt16(table1["IsApproved"]) : 1,
                                    Remarks = table1["Remarks"] == null || table1["Remarks"] == DBNull.Value ? "" : Convert.ToString(table1["Remarks"]),
                                    ManagerRemarks = table1["ManagerRemarks"] == null || table1["ManagerRemarks"] == DBNull.Value ? "" : Convert.ToString(table1["ManagerRemarks"]),
                                    ApprovedBy = table1["ApprovedBy"] == null || table1["ApprovedBy"] == DBNull.Value ? "" : Convert.ToString(table1["ApprovedBy"]),
                                    LogsApproveDeclineDateTime = table1["LogsApproveDeclineDateTime"] == null || table1["LogsApproveDeclineDateTime"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(table1["LogsApproveDeclineDateTime"])
                                }).ToList();


        // ToList has already copied every row into BiometricLogs, so the source tables can be
        // disposed before returning.
        dtAllDevices.Dispose();
        dtEmployees.Dispose();
        dtFilteredDeviceLogs.Dispose();
        dtDevicesSingle.Dispose();


        return lstBiometricLogs;
    }


    /// <summary>
    /// Chooses the loader by the IsShowME query key and sets the grid's data source. It then
    /// applies the permission rules after the data source is set.
    /// </summary>
    public void PopulateDataGrid()
    {
        List<BiometricLogs> lstBiometricLogs = new List<BiometricLogs>();

        if (Request.QueryString["IsShowME"] != null)
        {
            lstBiometricLogs = GetDeviceLogs_IsShowME();
        }
        else
        {
            lstBiometricLogs = GetDeviceLogs();
        }
        if (Request.QueryString["IsShowME"] != null)
        {
            // In IsShowME mode with rows present, custom paging is turned off so the grid pages
            // the whole in-memory list. The device columns are hidden and each row gets its
            // reporting manager's employee code.
            if (lstBiometricLogs.LongCount() > 0)
            {
                Grid_EmployeeDeviceLogs.AllowCustomPaging = false;
                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("DeviceSName").Display = false;
                Grid_EmployeeDeviceLogs.Columns.FindByUniqueName("SerialNumber").Display = false;

                var EmployeeIds = "";
                foreach (var emp in lstBiometricLogs)
                {
                    EmployeeIds = EmployeeIds + emp.StaffId + ",";
                }

                if (!string.IsNullOrWhiteSpace(EmployeeIds))
                {
                    // Closes the trailing comma, so staff ids 8 and 9 give "8,9,0".
                    EmployeeIds = EmployeeIds + "0"; // sms id is 0
                }
                var strEmployeeReportingManagerssql = "select EmployeeCode,EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.ReportingManagerId=Employees.EmployeeId " +
                    " where EmployeeReportingManagers.EmployeeId in    (" + EmployeeIds + ")";

                var objDataGridDAL = new DataGridDAL();
                var dtEmployeeReportingManagers = objDataGridDAL.getDataGridRecordsWithSQL(strEmployeeReportingManagerssql, "");


                foreach (var emp in lstBiometricLogs)
                {
                    var StaffId = emp.StaffId.ToString();
                    // Looks up the manager row for this staff id in memory; id 8 gives
                    // "EmployeeId=8". Rows with no manager keep their existing ManagerId.
                    var dr = dtEmployeeReportingManagers.Select("EmployeeId=" + StaffId).FirstOrDefault();
                    if (dr != null)
                    {
                        emp.ManagerId = dr["EmployeeCode"].ToString();
                    }
                }
            }
        }

        Grid_EmployeeDeviceLogs.DataSource = lstBiometricLogs;
        CheckLoginUserPermission();
    }

    /// <summary>
    /// Cancelling the event stops the grid's own delete handling; the row is removed here through
    /// DeviceDAL, and the grid is then rebound. The cells are read from the row that holds the
    /// clicked image button.
    /// </summary>
    protected void Grid_EmployeeDeviceLogs_OnDeleteCommand(object source, GridCommandEventArgs e)
    {
        e.Canceled = true;
        e.Item.Selected = true;

        GridDataItem dataItem = ((ImageButton)e.CommandSource).NamingContainer as GridDataItem;

        var DeviceLogsID = ((GridDataItem)dataItem)["DeviceLogId"].Text;
        var BiometricId = ((GridDataItem)dataItem)["BiometricId"].Text;
        var AttenndanceMarkingType = ((GridDataItem)dataItem)["AttenndanceMarkingType"].Text;
        var UserId = ((GridDataItem)dataItem)["UserId"].Text;
        // The log time is parsed from the cell's display text with the current culture, so the
        // cell format has to round-trip through Convert.ToDateTime.
        var AddedDateTime = Convert.ToDateTime(((GridDataItem)dataItem)["LogDate"].Text);


        SettingsDAL objSettingsDAL = new SettingsDAL();
        var IsAllowUpdateDeviceLogs = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsAllowUpdateDeviceLogs", "");
        // When the IsAllowUpdateDeviceLogs setting is off, only rows whose BiometricId text is "5"
        // can be deleted. Rows of marking type "Andriod" are refused in every case.
        if (BiometricId != "5" && !IsAllowUpdateDeviceLogs)
        {
            MessageBox("Only Manual Entry can be get deleted.","Failure");
            return;
        }
        else if (AttenndanceMarkingType == "Andriod")
        {
            MessageBox("Mobile log Entries cannot be deleted", "Failure");
            return;
        }
        var objDeviceDAL = new DeviceDAL();
        // The delete uses the user id and the parsed log time, not the DeviceLogId cell.
        objDeviceDAL.DeleteDeviceLogs(UserId, AddedDateTime);
        // The text contains "Success", so MessageBox shows the success icon even though "Failure"
        // is passed.
        MessageBox("Employee Manual Entry Deleted Successfully.", "Failure");

        Grid_EmployeeDeviceLogs.Rebind();
    }



    /// <summary>
    /// Rebind raises NeedDataSource, which reloads the grid with the newly chosen month, year and
    /// verify mode.
    /// </summary>
    protected void btn_Go_OnClick(object sender, EventArgs e)
    {
        Grid_EmployeeDeviceLogs.Rebind();
    }

    #region Logic

    /// <summary>
    /// Shows a RadAlert, 400 by 40, with "Employee" replaced by the configured label in both the
    /// message and the title. Any message containing "Success" switches to the success icon and
    /// image, whatever icon argument is passed.
    /// </summary>
    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        var Employee = System.Configuration.ConfigurationManager.AppSettings["EmployeeCustomText"];

        if (str.Contains("Success"))
        {
            InformationIcon = "Success";
        }
        if (InformationIcon == "Failure")
        {
            RadWindowManager1.RadAlert(str.Replace("Employee", Employee), 400, 40, "Employee Manual Entry".Replace("Employee", Employee), "");
        }
        else
        {

            RadWindowManager1.RadAlert(str.Replace("Employee", Employee), 400, 40, "Employee Manual Entry".Replace("Employee", Employee), "", "Images//success.png");
        }
    }
    #endregion

    # region Page Size Settings 
    /// <summary>
    /// For the pager, this rebuilds the page-size list from fixed values each time the item is
    /// created. For data rows, it wires the edit link to a client-side edit form.
    /// </summary>
    protected void RadGrid_ItemCreated(object sender, GridItemEventArgs e)
    {
        if (e.Item is GridPagerItem)
        {
            RadComboBox PageSizeComboBox = (RadComboBox)e.Item.FindControl("PageSizeComboBox");
            var totalItems = ((GridPagerItem)e.Item).Paging.DataSourceCount;
            var pageSizes = new Dictionary<string, string>() {
                { "10","10" },
                { "50","50" },
                { "100","100" },
                { "500","500" },
                { "5000","5000" },
                { "15000","15000" },
                { "25000","25000" },
                { "30000","30000" },
            };
            // The list is cleared first so the combo never shows entries twice. Each entry carries
            // the owning table view's client id for client-side use.
            PageSizeComboBox.Items.Clear();
            foreach (var pageSize in pageSizes)
            {
                var item = new RadComboBoxItem();
                item.Text = pageSize.Key;
                item.Value = pageSize.Value;
                item.Attributes.Add("ownerTableViewId", e.Item.OwnerTableView.ClientID);
                PageSizeComboBox.Items.Add(item);
            }

            // FindItemByValue returns null when the grid's current page size is not in the list
            // above, and setting Selected then throws. Page sizes must therefore come from this
            // list.
            PageSizeComboBox.FindItemByValue(e.Item.OwnerTableView.PageSize.ToString()).Selected = true;
        }

        if (e.Item is GridDataItem)
        {
            // The link does nothing by itself; its click runs ShowEditForm with the row's data
            // keys as quoted strings and the item index as a bare number. Row 3, for example,
            // passes 3 as the last argument. These keys must be declared as grid data keys.
            HyperLink editLink = (HyperLink)e.Item.FindControl("EditLink");
            editLink.Attributes["href"] = "javascript:void(0);";
            editLink.Attributes["onclick"] = String.Format("return ShowEditForm('{0}','{1}','{2}','{3}',{4});",
                (e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex] as Hashtable)["EmployeeCodeInDevice"],
                (e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex] as Hashtable)["SwipeDateTime"],
                (e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex] as Hashtable)["BiometricId"],
                (e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex] as Hashtable)["AttenndanceMarkingType"],
                e.Item.ItemIndex);
        }
    }

    #endregion

}

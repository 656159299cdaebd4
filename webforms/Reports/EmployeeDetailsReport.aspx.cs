/*
 * Builds an employee details report and a CSV employee export from one set of filter controls. On
 * the first request, Page_Load fills labels from app settings and fills the list and combo
 * controls using the company ids of the session user, so Session["objSystemUser"] must already be
 * set. btn_Generate_OnClick turns the filters into a condition string through GetFilterExpression,
 * loads employee rows and fills in lookup names. For the head count variant it also keeps only
 * employees with an unmatched 'in' punch. It then fills typed report rows, stores a
 * GlobalReportViewerClass in session and opens ReportViewer.aspx in a popup.
 * btn_GenerateExcel_OnClick uses the same filter but adds shift, rest day and leave balance
 * columns, writes a CSV file and streams it back.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using static Attendance;
using Microsoft.Reporting.WebForms;
using Telerik.Web.UI;
using System.Configuration;
using System.IO;
using System.Linq;
using ralroNor.Data_Access_Layler;

public partial class Reports_EmployeeDetailsReport : System.Web.UI.Page
{
    /// <summary>
    /// Controls are filled only on the first request; on postbacks they keep their view state, so
    /// the user's filter choices survive a Generate click.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Labels come first because they only need app settings. The loaders after it each
            // read the session user and throw a NullReferenceException if Session["objSystemUser"]
            // is missing.
            SetLableText();
            LoadCompany();
            LoadDepartment();
            LoadCategory();
            LoadEmploymentType();
            LoadDesignation();
            LoadEmployeeLocation();
            // A Status value in the query string preselects the status combo; GetFilterExpression
            // later reads drp_Status to build the Status condition.
            if (Request.QueryString["Status"] != null)
            {
                drp_Status.Text = Request.QueryString["Status"].ToString();
            }
            // A disabled button does not post back, so the postback reference is added after the
            // disable step. The click still reaches btn_Generate_OnClick, and a second click
            // cannot start another submit while the first is running.
            btn_Generate.Attributes.Add("onclick",
                " this.disabled = true; " + ClientScript.GetPostBackEventReference(btn_Generate, null) + ";");
        }
    }

    /// <summary>
    /// Labels are built from configurable words, such as the employee word plus the category word.
    /// The dialog title and the fieldset legend replace the literal "Employee" in their markup text
    /// with the configured word.
    /// </summary>
    private void SetLableText()
    {
        lbl_EmployeeCode.Text = ConfigurationManager.AppSettings["EmployeeCodeCustomText"];
        lbl_EmployeeName.Text = ConfigurationManager.AppSettings["EmployeeNameCustomText"];
        lbl_EmployeeCategory.Text = ConfigurationManager.AppSettings["EmployeeCustomText"] + " " +
                                    ConfigurationManager.AppSettings["CategoryCustomText"];
        lbl_EmployeeDesignation.Text = ConfigurationManager.AppSettings["EmployeeCustomText"] + " " +
                                       ConfigurationManager.AppSettings["DesignationCustomText"];
        lbl_EmploymentType.Text = ConfigurationManager.AppSettings["EmploymentTypeCustomText"];

        chk_FilterEmployee.Text = "Filter " + ConfigurationManager.AppSettings["EmployeeCustomText"];
        EmployeeDetailDialog.Title = EmployeeDetailDialog.Title.Replace("Employee",
            ConfigurationManager.AppSettings["EmployeeCustomText"]);
        legend_EmpDetails.InnerText = legend_EmpDetails.InnerText.Replace("Employee",
            ConfigurationManager.AppSettings["EmployeeCustomText"]);
    }

    /// <summary>
    /// The DAL table is bound by column position: column 0 is the value and column 1 is the text. A
    /// query that changes column order would swap ids and names in lst_company.
    /// </summary>
    private void LoadCompany()
    {
        ralroNor.Data_Access_Layler.ListDAL objListDAL =
            new ralroNor.Data_Access_Layler.ListDAL();
        // Only companies in the session user's strCompanyIds are listed, so the company filter
        // cannot reach beyond them.
        DataTable drpData =
            objListDAL.GetItems_ListBox_DataTable("Company", false,
                (Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).strCompanyIds,"","");
        lst_company.DataSource = drpData;
        lst_company.DataValueField = drpData.Columns[0].ToString();
        lst_company.DataTextField = drpData.Columns[1].ToString();
        lst_company.DataBind();
    }

    /// <summary>
    /// Same positional binding as LoadCompany, also limited to the user's company ids; checked
    /// items are read back as integer ids in GetFilterExpression.
    /// </summary>
    private void LoadDepartment()
    {
        ralroNor.Data_Access_Layler.ListDAL objListDAL = new ralroNor.Data_Access_Layler.ListDAL();
        DataTable drpData =
            objListDAL.GetItems_ListBox_DataTable("Department", false,
                (Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).strCompanyIds,"","");
        lst_Department.DataSource = drpData;
        lst_Department.DataValueField = drpData.Columns[0].ToString();
        lst_Department.DataTextField = drpData.Columns[1].ToString();
        lst_Department.DataBind();
    }

    /// <summary>
    /// GetItems_ComboBox fills the combo directly. GetFilterExpression treats a SelectedValue of 0
    /// as "no category filter", so the combo must carry numeric values.
    /// </summary>
    private void LoadCategory()
    {
        ralroNor.Data_Access_Layler.ListDAL objListDAL = new ralroNor.Data_Access_Layler.ListDAL();
        objListDAL.GetItems_ComboBox("Category", drp_Category, "", true,
            (Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).strCompanyIds,false,false);
    }

    /// <summary>
    /// Fills drp_EmploymentType; an item whose text is "All" is what GetFilterExpression treats as
    /// no employment type filter.
    /// </summary>
    private void LoadEmploymentType()
    {
        ralroNor.Data_Access_Layler.ListDAL objListDAL = new ralroNor.Data_Access_Layler.ListDAL();
        objListDAL.GetItems_ComboBox("EmploymentType", drp_EmploymentType, "", true,
            (Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).strCompanyIds, false, false);
    }

    /// <summary>
    /// Fills drp_Designation; as with the other combos, selected text "All" skips the designation
    /// condition.
    /// </summary>
    private void LoadDesignation()
    {
        ralroNor.Data_Access_Layler.ListDAL objListDAL = new ralroNor.Data_Access_Layler.ListDAL();
        objListDAL.GetItems_ComboBox("Designation", drp_Designation, "", true,
            (Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).strCompanyIds, false, false);
    }

    /// <summary>
    /// Fills drp_Location; unlike designation, the filter uses this combo's SelectedValue rather
    /// than its text.
    /// </summary>
    private void LoadEmployeeLocation()
    {
        ralroNor.Data_Access_Layler.ListDAL objListDAL = new ralroNor.Data_Access_Layler.ListDAL();
        objListDAL.GetItems_ComboBox("Location", drp_Location, "", true,
            (Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).strCompanyIds, false, false);
    }

    /// <summary>
    /// Builds the report data and hands it to the viewer through session. It loads filtered
    /// employees, fills lookup names, optionally narrows to the head count set, maps each row into
    /// EmployeeDetailsDataTable and sets report parameters from app settings.
    /// </summary>
    protected void btn_Generate_OnClick(object sender, EventArgs e)
    {
        ralroNor.ClassObj.SystemUser objSystemUser =
            Session["objSystemUser"] as ralroNor.ClassObj.SystemUser;
        ralroNor.Data_Access_Layler.DataGridDAL objDataGrid =
            new ralroNor.Data_Access_Layler.DataGridDAL();
        EmployeeDetailsDataTable dtEmployeeDetails = new EmployeeDetailsDataTable();
        string strFilter = GetFilterExpression();
        // The ORDER BY is appended to the condition text, so the DAL receives it as part of the
        // same fragment passed for "Employees_Report".
        strFilter += "  order by EmployeeName";
        DataTable dtItems = new DataTable();
        dtItems = objDataGrid.getDataGridRecords("Employees_Report", strFilter, "", "", "");
        // With no matching employees only the message label is set; no session object is stored
        // and no popup opens.
        if (dtItems.Rows.Count == 0)
        {
            MessageBox("No Employee exists");
            return;
        }

        DataTable dtDeviceLogAllUsers = new DataTable();

        // The head count variant is selected by the exact ReportType query string value; the same
        // test is repeated at the row loop and at the report name.
        if (Request.QueryString["ReportType"] != null &&
            System.Convert.ToString(Request.QueryString["ReportType"]).Equals("Employee Head Count Report"))
        {
            // Device logs live in one table per month, named with format M_yyyy (month without
            // leading zero). On the first day of a month, yesterday falls in the previous month's
            // table, so both tables are unioned into derived table t to cover the whole window.
            string strLogSource = "DeviceLogs_" + DateTime.Now.ToString("M_yyyy");
            if (DateTime.Now.AddDays(-1).Month != DateTime.Now.Month)
            {
                strLogSource = "(select userid,LogDate,AttDirection from DeviceLogs_" + DateTime.Now.AddDays(-1).ToString("M_yyyy") +
                               " union all select userid,LogDate,AttDirection from DeviceLogs_" + DateTime.Now.ToString("M_yyyy") + ") t";
            }

            // The window runs from yesterday 00:00:00 to today 23:59:00. ROW_NUMBER numbers each
            // user's 'out' punches newest first, so rn=1 is each user's latest out punch.
            string strDeviceLog = "select userid,LogDate,ROW_NUMBER() OVER (PARTITION BY userid  ORDER BY LogDate DESC) AS rn from " +
                                  strLogSource +
                                  "  where AttDirection='out' and LogDate between '" +
                                  DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00' and '" +
                                  DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:00' ";

            DataTable dtDeviceLog = new DataTable();
            objDataGrid.getDataGridRecordsWithSQL(strDeviceLog, ref dtDeviceLog, "");
            // CopyToDataTable throws on an empty row set, hence the length check; when there are
            // no rows, dtDeviceLog keeps the empty query result.
            DataRow[] filteredRows = dtDeviceLog.Select("rn=1");
            if (filteredRows.Length > 0)
            {
                dtDeviceLog = filteredRows.CopyToDataTable();
            }


            // Same query for 'in' punches, giving each user's latest in punch after the rn=1
            // filter.
            strDeviceLog = "select userid,LogDate,ROW_NUMBER() OVER (PARTITION BY userid  ORDER BY LogDate DESC) AS rn from " +
                           strLogSource +
                           "  where AttDirection='in' and LogDate between '" +
                           DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + " 00:00:00' and '" +
                           DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:00' ";

            DataTable dtDeviceLogIn = new DataTable();
            objDataGrid.getDataGridRecordsWithSQL(strDeviceLog, ref dtDeviceLogIn, "");
            DataRow[] filteredRowsIn = dtDeviceLogIn.Select("rn=1");
            if (filteredRowsIn.Length > 0)
            {
                dtDeviceLogIn = filteredRowsIn.CopyToDataTable();
            }

            // A user is collected when an out punch exists later than their latest in punch. For
            // example, in at 08:00 and out at 17:00 collects the user; in at 08:00 with no later
            // out leaves them out of the list.
            string userIds = "";
            foreach (DataRow row in dtDeviceLogIn.Rows)
            {
                DateTime dt = Convert.ToDateTime(row["LogDate"]);
                string userId = Convert.ToString(row["userid"]);
                // dtDeviceLog holds at most one row per user after the rn=1 filter, so
                // FirstOrDefault sees that user's latest out punch or nothing.
                DataRow findedOut =
                    dtDeviceLog.Select("UserId='" + userId + "' and LogDate>'" + dt + "'")
                        .FirstOrDefault();
                if (findedOut != null)
                {
                    userIds += "'" + userId + "',";
                }
            }


            //Remove userid of users available for both in and out punched users
            if (userIds.EndsWith(","))
            {
                // Drops the trailing comma so the list is valid inside Not In, e.g. "'12','15',"
                // becomes "'12','15'".
                userIds = userIds.Remove(userIds.LastIndexOf(","));
            }

            if (string.IsNullOrWhiteSpace(userIds))
            {
                // An empty Not In () list is not a valid DataTable filter, so "0" stands in to
                // keep the expression parseable.
                userIds = "0";
            }

            // What remains are users whose latest in punch has no later out punch in the window.
            DataRow[] filteredRowsInNotInOut = dtDeviceLogIn.Select("UserId Not In(" + userIds + ")");
            if (filteredRowsInNotInOut.Length > 0)
            {
                dtDeviceLogIn = filteredRowsInNotInOut.CopyToDataTable();
            }
            else
            {
                // Clone keeps the schema with no rows, so the later Select on UserId still has the
                // column and simply finds nothing.
                dtDeviceLogIn = dtDeviceLogIn.Clone();
            }

            DataView view = dtDeviceLogIn.DefaultView;
            bool distinct = true;
            // Distinct UserId values form the set used in the row loop; each employee is matched
            // against it by EmployeeCodeInDevice.
            dtDeviceLogAllUsers = view.ToTable(distinct, "UserId");
        }

        DesignationDAL objDesignationDAL = new DesignationDAL();
        var dtDesignatiosn = objDesignationDAL.GetDesignations();
        EmploymentTypeDAL objEmploymentType = new EmploymentTypeDAL();
        var dtEmploymentType = objEmploymentType.GetEmploymentType();

        GradeDAL objGrade = new GradeDAL();
        var dtGrade = objGrade.GetGrade();
        TeamDAL objTeam = new TeamDAL();
        var dtTeam = objTeam.GetTeam();

        // The name columns must exist before the lookups call SetField, which throws on an unknown
        // column.
        dtItems.Columns.Add("LocationName", typeof(string));
        dtItems.Columns.Add("DesignationsName", typeof(string));
        dtItems.Columns.Add("EmploymentTypeName", typeof(string));
        dtItems.Columns.Add("GradeName", typeof(string));
        dtItems.Columns.Add("TeamName", typeof(string));

        SetDesignationAndEmploymentTypeNames(dtItems, dtDesignatiosn, dtEmploymentType);

        // Each grade scans all employee rows, comparing the Grade id as text; rows matching no
        // grade keep DBNull, which ToString later turns into an empty string.
        foreach (DataRow drGrade in dtGrade.Rows)
        {
            var GradeId = drGrade["GradeId"].ToString();
            var GradeName = drGrade["GradeName"].ToString();
            var foundRows = dtItems.Rows.Cast<DataRow>()
                .Where(r => r["Grade"].ToString() == GradeId);
            foundRows.ToList().ForEach(r => r.SetField("GradeName", GradeName));
        }

        foreach (DataRow drGrade in dtGrade.Rows)
        {
            var GradeId = drGrade["GradeId"].ToString();
            var GradeName = drGrade["GradeName"].ToString();
            var foundRows = dtItems.Rows.Cast<DataRow>()
                .Where(r => r["Grade"].ToString() == GradeId);
            foundRows.ToList().ForEach(r => r.SetField("GradeName", GradeName));
        }

        // Team names are filled the same way, matching the Team column against TeamId as text.
        foreach (DataRow drTeam in dtTeam.Rows)
        {
            var TeamId = drTeam["TeamId"].ToString();
            var TeamName = drTeam["TeamName"].ToString();
            var foundRows = dtItems.Rows.Cast<DataRow>()
                .Where(r => r["Team"].ToString() == TeamId);
            foundRows.ToList().ForEach(r => r.SetField("TeamName", TeamName));
        }

        foreach (DataRow dr in dtItems.Rows)
        {
            // In head count mode, employees whose device code is not in dtDeviceLogAllUsers are
            // skipped and never reach the report.
            if (Request.QueryString["ReportType"] != null &&
                System.Convert.ToString(Request.QueryString["ReportType"]).Equals("Employee Head Count Report"))
            {
                var dtDevicefilteredRows =
                    dtDeviceLogAllUsers.Select("UserId='" + dr["EmployeeCodeInDevice"].ToString() + "'")
                        .FirstOrDefault();
                if (dtDevicefilteredRows == null)
                {
                    continue;
                }
            }

            var row = dtEmployeeDetails.NewEmployeeDetailsRow();
            row.EmployeeCode = dr["EmployeeCode"].ToString();
            row.StringCode = dr["StringCode"].ToString();
            // Any NumericCode that Convert.ToInt64 cannot handle, such as DBNull or non-numeric
            // text, becomes 0 so the row is still added.
            try
            {
                row.NumericCode = Convert.ToInt64(dr["NumericCode"]);
            }
            catch (Exception)
            {
                row.NumericCode = 0;
            }

            row.EmployeeName = dr["EmployeeName"].ToString();
            row.Designation = dr["DesignationsName"].ToString();
            row.Location = dr["Location"].ToString();
            row.Grade = dr["GradeName"].ToString();
            row.Team = dr["TeamName"].ToString();
            row.CategorySName = dr["CategorySName"].ToString();
            row.CompanyFName = dr["CompanyFName"].ToString();
            row.CompanySName = dr["CompanySName"].ToString();
            row.DepartmentSName = dr["DepartmentSName"].ToString();
            // The company logo is looked up as "<CompanySName>.jpg" under "Company Logos" in the
            // application base directory, with NoLogo.jpg as fallback. The value is written with a
            // File:\\ prefix as a file path for the report image.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"Company Logos\" + dr["CompanySName"].ToString() +
                            ".jpg"))
            {
                row.CompanyLogo = @"File:\\" + AppDomain.CurrentDomain.BaseDirectory + @"Company Logos\" +
                                  dr["CompanySName"].ToString() + ".jpg";
            }
            else
            {
                row.CompanyLogo = @"File:\\" + AppDomain.CurrentDomain.BaseDirectory + @"Company Logos\NoLogo.jpg";
            }

            //get employee photo path
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" +
                            dr["EmployeeCode"].ToString() + ".jpg"))
            {
                // The photo is found by EmployeeCode in "Employee Photos", falling back to
                // noPhoto.jpg, with the same File:\\ prefix.
                row.EmployeePhoto = @"File:\\" + AppDomain.CurrentDomain.BaseDirectory + @"Employee Photos\" +
                                    dr["EmployeeCode"].ToString() + ".jpg";
            }
            else
            {
                row.EmployeePhoto = @"File:\\" + AppDomain.CurrentDomain.BaseDirectory +
                                    @"Employee Photos\noPhoto.jpg";
            }


            row.BloodGroup = dr["BloodGroup"].ToString();
            row.FatherName = dr["FatherName"].ToString();
            row.MotherName = dr["MotherName"].ToString();
            // Null dates become empty text; other dates are formatted as day, abbreviated month
            // and four-digit year under the current culture.
            row.DOB = dr["DOB"] == DBNull.Value ? "" : Convert.ToDateTime(dr["DOB"]).ToString("dd-MMM-yyyy");
            row.DOJ = dr["DOJ"] == DBNull.Value ? "" : Convert.ToDateTime(dr["DOJ"]).ToString("dd-MMM-yyyy");
            row.DOC = dr["DOC"] == DBNull.Value ? "" : Convert.ToDateTime(dr["DOC"]).ToString("dd-MMM-yyyy");
            row.DOR = dr["DOR"] == DBNull.Value ? "" : Convert.ToDateTime(dr["DOR"]).ToString("dd-MMM-yyyy");
            row.Email = dr["Email"].ToString();
            row.ContactNo = dr["ContactNo"].ToString();
            row.Gender = dr["Gender"].ToString();
            row.EmployementType = dr["EmploymentTypeName"].ToString();
            row.ResidentialAddress = dr["ResidentialAddress"].ToString();
            row.PermanentAddress = dr["PermanentAddress"].ToString();
            row.PlaceOfBirth = dr["PlaceOfBirth"].ToString();
            dtEmployeeDetails.AddEmployeeDetailsRow(row);
        }

        // The drp_Status text becomes part of the report title; the head count variant replaces
        // the whole title.
        string strReportName = "Employee Details Report(" + drp_Status.Text + ")";
        if (Request.QueryString["ReportType"] != null &&
            System.Convert.ToString(Request.QueryString["ReportType"]).Equals("Employee Head Count Report"))
        {
            strReportName = "Employee Head Count Report";
        }

        // The header/footer source always has exactly one row, carrying the report name and the
        // session user's login name.
        ReportHeaderFooterDataTable dtReportHeaderFooter = new ReportHeaderFooterDataTable();
        ReportHeaderFooterRow drReportHeaderFooter = dtReportHeaderFooter.NewReportHeaderFooterRow();
        drReportHeaderFooter.ReportName = strReportName;
        drReportHeaderFooter.LoginName = objSystemUser.LoginName;
        dtReportHeaderFooter.AddReportHeaderFooterRow(drReportHeaderFooter);

        // Sorting by StringCode and then NumericCode orders numbers numerically within the same
        // StringCode, e.g. NumericCode 2 comes before 10, where sorting the codes as text would
        // not.
        System.Data.DataView dataView = new System.Data.DataView(dtEmployeeDetails, "",
            "StringCode,NumericCode", System.Data.DataViewRowState.CurrentRows);

        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();
        objGlobalReportViewerClass.ReportName = strReportName;
        // The names "EmployeeDetails" and "ReportHeaderFooter" must match the dataset names in the
        // report definition, or the report viewer cannot bind the data.
        objGlobalReportViewerClass.ReportDataSource1 = new ReportDataSource("EmployeeDetails", dataView);
        objGlobalReportViewerClass.ReportDataSource2 = new ReportDataSource("ReportHeaderFooter", dtReportHeaderFooter);
        objGlobalReportViewerClass.ReportFormat = rbtn_ReportFormat.SelectedValue;
        objGlobalReportViewerClass.objReportParameter = null;
        // Each header parameter carries a configurable column caption, so the rendered report uses
        // the same wording as this page's labels.
        ReportParameter RpEmployeeHeaderText = new ReportParameter("RpEmployeeHeaderText",
            ConfigurationManager.AppSettings["EmployeeCustomText"]);

        objGlobalReportViewerClass.RpEmployeeHeaderText = RpEmployeeHeaderText;
        ReportParameter RpEmpCodeHeaderText = new ReportParameter("RpEmpCodeHeaderText",
            ConfigurationManager.AppSettings["EmployeeCodeCustomText"]);

        objGlobalReportViewerClass.RpEmpCodeHeaderText = RpEmpCodeHeaderText;
        ReportParameter RpEmpNameHeaderText = new ReportParameter("RpEmpNameHeaderText",
            ConfigurationManager.AppSettings["EmployeeNameCustomText"]);

        objGlobalReportViewerClass.RpEmpNameHeaderText = RpEmpNameHeaderText;
        ReportParameter RpCompanyHeaderText = new ReportParameter("RpCompanyHeaderText",
            ConfigurationManager.AppSettings["CompanyCustomText"]);

        objGlobalReportViewerClass.RpCompanyHeaderText = RpCompanyHeaderText;
        ReportParameter RpDepartmentHeaderText = new ReportParameter("RpDepartmentHeaderText",
            ConfigurationManager.AppSettings["DepartmentCustomText"]);

        objGlobalReportViewerClass.RpDepartmentHeaderText = RpDepartmentHeaderText;
        ReportParameter RpCategoryHeaderText = new ReportParameter("RpCategoryHeaderText",
            ConfigurationManager.AppSettings["CategoryCustomText"]);

        objGlobalReportViewerClass.RpCategoryHeaderText = RpCategoryHeaderText;
        ReportParameter RpGradeHeaderText = new ReportParameter("RpGradeHeaderText",
            ConfigurationManager.AppSettings["GradeCustomText"]);

        objGlobalReportViewerClass.RpGradeHeaderText = RpGradeHeaderText;
        ReportParameter RpTeamHeaderText = new ReportParameter("RpTeamHeaderText",
            ConfigurationManager.AppSettings["TeamCustomText"]);

        objGlobalReportViewerClass.RpTeamHeaderText = RpTeamHeaderText;
        ReportParameter RpEmploymentTypeHeaderText = new ReportParameter("RpEmploymentTypeHeaderText",
            ConfigurationManager.AppSettings["EmploymentTypeCustomText"]);

        objGlobalReportViewerClass.RpEmploymentTypeHeaderText = RpEmploymentTypeHeaderText;
        ReportParameter RpDesignationHeaderText = new ReportParameter("RpDesignationHeaderText",
            ConfigurationManager.AppSettings["DesignationCustomText"]);

        objGlobalReportViewerClass.RpDesignationHeaderText = RpDesignationHeaderText;
        // Session is the handoff to the popup, which runs as a separate request; the object must
        // be stored before OpenWindow registers the script.
        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;
        OpenWindow();
    }

    /// <summary>
    /// Exports the filtered employees as CSV. There are 23 fixed columns, then one leave balance
    /// column per leave type, with shift timings, working days and leave balances looked up per
    /// employee.
    /// </summary>
    protected void btn_GenerateExcel_OnClick(object sender, EventArgs e)
    {
        ralroNor.ClassObj.SystemUser objSystemUser =
            Session["objSystemUser"] as ralroNor.ClassObj.SystemUser;
        ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL = new ralroNor.Data_Access_Layler.SettingsDAL();
        // The attendance year start setting must parse as a date, or Convert.ToDateTime throws
        // before any export work. Only its month is used later.
        DateTime dtFinyearStart = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn",""));

        ralroNor.Data_Access_Layler.DataGridDAL objDataGrid =
            new ralroNor.Data_Access_Layler.DataGridDAL();
        EmployeeDetailsDataTable dtEmployeeDetails = new EmployeeDetailsDataTable();
        string strFilter = GetFilterExpression();
        strFilter += "  order by EmployeeName";
        DataTable dtItems = new DataTable();
        dtItems = objDataGrid.getDataGridRecords("Employees_Report", strFilter, "", "", "");
        if (dtItems.Rows.Count == 0)
        {
            MessageBox("No Employee exists");
            return;
        }

        // Only designation and employment type names are needed here; grade and team are not part
        // of the CSV.
        DesignationDAL objDesignationDAL = new DesignationDAL();
        var dtDesignatiosn = objDesignationDAL.GetDesignations();
        EmploymentTypeDAL objEmploymentType = new EmploymentTypeDAL();
        var dtEmploymentType = objEmploymentType.GetEmploymentType();
        dtItems.Columns.Add("DesignationsName", typeof(string));
        dtItems.Columns.Add("EmploymentTypeName", typeof(string));

        SetDesignationAndEmploymentTypeNames(dtItems, dtDesignatiosn, dtEmploymentType);

        LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
        // Each entry is split on '$': index 1 supplies the header caption and index 0 the leave
        // code, so an entry without '$' throws.
        List<string> lstleave = objLeaveTypeDAL.GetLeaveTypeswithLeaveTypecodes("");
        // Column order here must match the order in which each data row is appended below: 17
        // employee fields, 4 shift fields, then working days and rest day.
        string Header =
            "Company Name,Employee Code,Employee Name,Gender,Email address,Nationality,Employment type (Part time/Full Time),Job Title,Duties and Responsibilties,Employee NRIC/FIN number,NRICExpireOn,Employee Passport Number,Passport Expire On,Duration of Employment (for contract employees)       From date  - To date         Date Format DD/MM/YYYY,Place of work,Employment Start Date (DD/MM/YYYY),Employment End date (DD/MM/YYYY),Work timing from,Work timing to,Break hours in a day,Total working hours in a day (this should exclude break hours),Number of Working Days per week,Rest Day per week";

        foreach (string l in lstleave)
        {
            Header += "," + l.Split('$')[1].ToString();
        }

        String data = "";
        foreach (DataRow dr in dtItems.Rows)
        {
            String DOEStart = "";
            String DOEEnd = "";
            String passport = "";
            String DOJ = "";
            String DOR = "";
            String FRIN = "";
            // An empty value, or one whose text contains "1900", leaves the duration blank;
            // otherwise it is written as "<from> to <to>".
            if (dr["DurationOfEmpFromDate"].ToString() == "" ||
                dr["DurationOfEmpFromDate"].ToString().Contains("1900"))
            {
                DOEStart = "";
            }
            else
            {
                DOEStart = Convert.ToDateTime(dr["DurationOfEmpFromDate"]).ToString("dd-MMM-yyyy") + " to " +
                           Convert.ToDateTime(dr["DurationOfEmpToDate"]).ToString("dd-MMM-yyyy");
            }

            // PassportExpireOn, DOJ and FRINExpireOn treat DBNull or text containing "1900" as
            // blank; DOR instead checks for "3000".
            if (dr["PassportExpireOn"] == DBNull.Value || dr["PassportExpireOn"].ToString().Contains("1900"))
            {
                passport = "";
            }
            else
            {
                passport = Convert.ToDateTime(dr["PassportExpireOn"]).ToString("dd-MMM-yyyy");
            }

            if (dr["DOJ"] == DBNull.Value || dr["DOJ"].ToString().Contains("1900"))
            {
                DOJ = "";
            }
            else
            {
                DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("dd-MMM-yyyy");
            }

            if (dr["DOR"] == DBNull.Value || dr["DOR"].ToString().Contains("3000"))
            {
                DOR = "";
            }
            else
            {
                DOR = Convert.ToDateTime(dr["DOR"]).ToString("dd-MMM-yyyy");
            }

            if (dr["FRINExpireOn"].ToString() == "" || dr["FRINExpireOn"].ToString().Contains("1900"))
            {
                FRIN = "";
            }
            else
            {
                FRIN = Convert.ToDateTime(dr["FRINExpireOn"]).ToString("dd-MMM-yyyy");
            }

            // Free-text fields go through CsvField; the formatted dates are added as they are,
            // since the dd-MMM-yyyy format contains no commas.
            data += CsvField(dr["CompanySName"]) + "," + CsvField(dr["EmployeeCode"]) + "," +
                    CsvField(dr["EmployeeName"]) + "," + CsvField(dr["Gender"]) + "," + CsvField(dr["Email"]) + "," + CsvField(dr["Nationality"]) + "," +
                    CsvField(dr["EmploymentTypeName"]) + "," +
                    CsvField(dr["DesignationsName"]) + "," + CsvField(dr["DutiesAndResponsibilities"]) + "," +
                    CsvField(dr["PANNo"]) + "," + FRIN + "," + CsvField(dr["VoterIdNo"]) + "," +
                    passport + "," + DOEStart + "," +
                    CsvField(dr["Location"]) + "," +
                    DOJ + "," +
                    DOR;

            EmployeeShiftDAL objshift = new EmployeeShiftDAL();

            // Each row does its own shift lookup. Shift ids of 4 or less are replaced with 5
            // before the shift details are loaded.
            int EmployeeShiftId = objshift.GetEmployeeShiftDetailsByEmployeeId(Convert.ToInt64(dr["EmployeeId"])).ShiftId;
            ShiftDAL objShifts = new ShiftDAL();
            ralroNor.ClassObj.Shift objshiftdetails = objShifts.GetShiftDetails(EmployeeShiftId > 4 ? EmployeeShiftId : 5);
            // Only the text before the first colon is kept, so a time like "09:30" is exported as
            // "09".
            String WorkingTimingFrom = objshiftdetails.BeginTime.Split(':')[0];
            String WorkTimingTo = objshiftdetails.EndTime.Split(':')[0];

            // Break hours are the minutes between the first break's start and end divided by 60.
            // For example, 12:00 to 13:00 gives 60 / 60 = 1. Total hours are shift minutes / 60
            // minus that, e.g. 09:00 to 18:00 gives 9 - 1 = 8.
            double BreakHours = (ralroNor.CommonFunction.DateDiff(
                ralroNor.DateInterval.Minute, objshiftdetails.Break1BeginTime,
                objshiftdetails.Break1EndTime)) / 60.0;
            string Breakhrs = BreakHours.ToString();
            double TotalhrsPerday =
                ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Minute,
                    objshiftdetails.BeginTime, objshiftdetails.EndTime)) / 60.0 - System.Convert.ToDouble(Breakhrs));
            String Totalhrs = TotalhrsPerday.ToString();
            data += "," + WorkingTimingFrom + "," + WorkTimingTo + "," + Breakhrs + "," + Totalhrs;
            // Working days start at 7 and drop by one for each weekly off flag. Both flags set
            // gives 5. Only WO1Day is written as the rest day.
            CategoryDAL objCategory = new CategoryDAL();
            ralroNor.ClassObj.AttSettings objSetting =
                objCategory.GetCategoryDetails(System.Convert.ToInt16(dr["CategoryId"]));

            int noofworkingdays = 7;
            string restdays = "";
            if (Convert.ToBoolean(objSetting.IsWO1))
            {
                noofworkingdays = noofworkingdays - 1;
                restdays = objSetting.WO1Day;
            }

            if (Convert.ToBoolean(objSetting.IsWO2))
            {
                noofworkingdays = noofworkingdays - 1;
            }

            data += "," + noofworkingdays + "," + restdays;
            String LeaveByLeaveCode = "";
            foreach (string l in lstleave)
            {
                string str_LeaveCode = l.Split('$')[0].ToString();
                string balance = "";

                EmployeeLeaveEntryDAL objLeaveEntry = new EmployeeLeaveEntryDAL();
                // If the attendance year starts in January, the balance is for the current
                // calendar year. Otherwise the current and previous year balances are summed, e.g.
                // 4 and 2.5 give 6.5. Both balance strings must parse as numbers.
                if (dtFinyearStart.Month == 1)
                {
                    objLeaveEntry.GetEmployeeLeaveEntryCountByYear(Convert.ToString(dr["EmployeeId"]),
                        str_LeaveCode, DateTime.Now.Year.ToString());
                    balance = objLeaveEntry.getemployeeLeaveBalanceByLeaveTypeId(dr["EmployeeCode"].ToString(),
                        str_LeaveCode, DateTime.Now.Year.ToString());
                }
                else
                {
                    objLeaveEntry.GetEmployeeLeaveEntryCountByFinancialYear(
                        Convert.ToString(dr["EmployeeId"]), str_LeaveCode, DateTime.Now.Year.ToString());
                    balance = objLeaveEntry.getemployeeLeaveBalanceByLeaveTypeId(dr["EmployeeCode"].ToString(),
                        str_LeaveCode, DateTime.Now.Year.ToString());
                    string balanceprev = objLeaveEntry.getemployeeLeaveBalanceByLeaveTypeId(
                        dr["EmployeeCode"].ToString(), str_LeaveCode, (DateTime.Now.Year - 1).ToString());
                    double totbalance =
                        Convert.ToDouble(balance) + Convert.ToDouble(balanceprev);
                    balance = totbalance.ToString();
                }

                objLeaveEntry.GetEmployeeLeaveCreditedByYear(
                    Convert.ToString(dr["EmployeeId"]), str_LeaveCode, DateTime.Now.Year.ToString());
                // Each balance is followed by a comma, so every data row ends with a trailing
                // comma before the line break.
                LeaveByLeaveCode += balance + ",";
            }

            data += "," + LeaveByLeaveCode + Environment.NewLine;
        }

        // The header line goes first, followed by all data rows built in the loop.
        data = Header + Environment.NewLine + data;

        // The timestamp plus a 32-character GUID makes a clash between concurrent exports
        // unlikely; any file with the same name is deleted before writing.
        String filename = "EmployeeDetails_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + ".csv";

        if (File.Exists(Server.MapPath("~/FileUpload_PostedFile//") + filename))
        {
            File.Delete(Server.MapPath("~/FileUpload_PostedFile//") + filename);
        }

        // The file is written to disk and then streamed as an attachment; Response.End stops the
        // rest of the page from rendering into the download.
        File.WriteAllText(Server.MapPath("~/FileUpload_PostedFile//") + filename, data);
        Response.Clear();
        Response.ContentType = "application/CSV";
        Response.AddHeader("content-disposition", "attachment; filename=\"" + filename + "\"");
        Response.WriteFile(Server.MapPath("~/FileUpload_PostedFile//") + filename);
        Response.End();
    }

    /// <summary>Fills each employee row's DesignationsName and EmploymentTypeName from the ids it holds.</summary>
    private static void SetDesignationAndEmploymentTypeNames(DataTable dtItems, DataTable dtDesignatiosn, DataTable dtEmploymentType)
    {
        // Ids are compared as text against the employee row's Designation and EmployementType
        // columns. Rows with no match keep DBNull, and dtItems must already have both name
        // columns.
        foreach (DataRow drDesignation in dtDesignatiosn.Rows)
        {
            var DesignationId = drDesignation["DesignationId"].ToString();
            var DesignationsName = drDesignation["DesignationsName"].ToString();
            var foundRows = dtItems.Rows.Cast<DataRow>()
                .Where(r => r["Designation"].ToString() == DesignationId);
            foundRows.ToList().ForEach(r => r.SetField("DesignationsName", DesignationsName));
        }

        foreach (DataRow drEmploymentType in dtEmploymentType.Rows)
        {
            var EmploymentTypeId = drEmploymentType["EmploymentTypeId"].ToString();
            var EmploymentTypeName = drEmploymentType["EmploymentTypeName"].ToString();
            var foundRows = dtItems.Rows.Cast<DataRow>()
                .Where(r => r["EmployementType"].ToString() == EmploymentTypeId);
            foundRows.ToList().ForEach(r => r.SetField("EmploymentTypeName", EmploymentTypeName));
        }
    }

    /// <summary>
    /// The fixed window name 'popup_window' makes repeated clicks reuse the same browser window
    /// rather than open new ones.
    /// </summary>
    private void OpenWindow()
    {
        String url = "ReportViewer.aspx";
        String script = "window.open('" + url + "', 'popup_window');";
        ClientScript.RegisterStartupScript(GetType(), "script", script, true);
    }

    /// <summary>
    /// Builds a SQL condition joined with "and". The optional employee block is wrapped in
    /// parentheses and closed with "EmployeeId&gt;0)" to absorb its trailing "and". For example, an
    /// exact code E1 with status Active gives "( EmployeeCode='E1' and  EmployeeId&gt;0) and
    /// Status='Active' and  EmployeeId&gt;0".
    /// </summary>
    public string GetFilterExpression()
    {
        string filterExp = "";
        if (chk_FilterEmployee.Checked)
        {
            filterExp = "(";
            if (txt_EmployeeCode.Text.Trim() != "")
            {
                if (chk_IsExcat.Checked)
                {
                    // Single quotes in typed text are doubled so they stay inside the SQL string
                    // literal.
                    filterExp += " EmployeeCode='" + txt_EmployeeCode.Text.Trim().Replace("'", "''") + "' and ";
                }
                else
                {
                    filterExp += " EmployeeCode like '%" + txt_EmployeeCode.Text.Trim().Replace("'", "''") + "%' and ";
                }
            }

            if (txt_EmployeeName.Text.Trim() != "")
            {
                filterExp += " EmployeeName like '%" + txt_EmployeeName.Text.Trim().Replace("'", "''") + "%' and ";
            }

            // A category of 0 means no category condition; SelectedValue must be numeric or
            // Convert.ToInt32 throws.
            if (System.Convert.ToInt32(drp_Category.SelectedValue) != 0)
            {
                filterExp += " Categories.CategoryId=" + drp_Category.SelectedValue.ToString() + " and ";
            }

            // Designation and employment type compare against the combo's Text, while location
            // uses SelectedValue.
            if (drp_Designation.SelectedItem.Text != "All")
            {
                filterExp += " Designation='" + drp_Designation.Text.Replace("'", "''") + "' and ";
            }

            if (drp_Location.SelectedItem.Text != "All")
            {
                filterExp += " Location='" + drp_Location.SelectedValue.Replace("'", "''") + "' and ";
            }

            if (drp_EmploymentType.SelectedItem.Text != "All")
            {
                filterExp += " EmployementType='" + drp_EmploymentType.Text.Replace("'", "''") + "' and ";
            }

            filterExp += " EmployeeId>0) and ";
        }

        // The status condition is always added, whatever filter checkboxes are set.
        filterExp += " Status='" + drp_Status.SelectedItem.Text.Replace("'", "''") + "' and ";

        if (chk_IsCustomFilter.Checked)
        {
            string filterDepartmentIds = "";
            // Checked departments are joined with commas, and the closing "0)" absorbs the last
            // comma. For example, ids 3 and 7 give "Departments.DepartmentId in (3,7,0)".
            List<int> selectedDepartments = lst_Department.Items.ToList()
                .Where(checkedItem => checkedItem.Checked)
                .Select(checkedItem => Convert.ToInt32(checkedItem.Value))
                .ToList();
            foreach (int c in selectedDepartments)
            {
                filterDepartmentIds += c.ToString() + ",";
            }

            if (!string.IsNullOrWhiteSpace(filterDepartmentIds))
            {
                filterExp += "Departments.DepartmentId in (";
                filterExp += filterDepartmentIds;
                filterExp += "0) and ";
            }
        }

        if (chk_IsCustomFilter.Checked)
        {
            string filterCompanyIds = "";
            // The company list is handled the same way as departments, and both apply only when
            // the custom filter checkbox is ticked.
            List<int> selectedCompanies = lst_company.Items.ToList()
                .Where(checkedItem => checkedItem.Checked)
                .Select(checkedItem => Convert.ToInt32(checkedItem.Value))
                .ToList();
            foreach (int c in selectedCompanies)
            {
                filterCompanyIds += c.ToString() + ",";
            }

            if (!string.IsNullOrWhiteSpace(filterCompanyIds))
            {
                filterExp += "Companies.CompanyId in (";
                filterExp += filterCompanyIds;
                filterExp += "0) and ";
            }
        }

        // The final "EmployeeId>0" takes the last "and" left by the preceding parts, so the string
        // never ends in a dangling operator.
        filterExp += " EmployeeId>0";
        return filterExp;
    }

    /// <summary>
    /// Messages appear only in lbl_Message on the page; no client alert is raised.
    /// </summary>
    private void MessageBox(string str)
    {
        lbl_Message.Text = str;
    }

    private static string CsvField(object value)
    {
        // Convert.ToString turns null and DBNull into an empty string before the shared CsvValue
        // helper formats the field.
        return ralroNor.CommonFunction.CsvValue(Convert.ToString(value));
    }

    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        // The script runs on client load, closes the dialog found by its ClientID, then removes
        // its own handler so later partial postbacks do not close it again.
        string Script = "function f(){$find(\"" + EmployeeDetailDialog.ClientID +
                        "\").close(); Sys.Application.remove_load(f);}" +
                        "Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(),
            "ShowRadWindow", Script, true);
    }
}

/*
 * Builds monthly attendance reports and CSV exports for a set of employees chosen through filters
 * on the page, over a date range of at most 31 days. A click on Generate first resolves the
 * filters into employee ids and a SQL filter on Employees, and stores them in page fields that the
 * later SQL and CSV builders read. It can then recalculate attendance, and it reads attendance
 * rows for the range. Those rows are folded per employee either into one wide row with day columns
 * or into a long list of label and count rows for the matrix layout. The result, header data and
 * caption parameters go into a viewer object in the session, and a pop-up window is opened to show
 * them. The two CSV branches write a file under FileUpload_PostedFile and point a second viewer
 * page at it.
 */
using eTimeMate;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ClassObj = ralroNor.ClassObj;
using Telerik.Web.UI;
using WorkDurationDataTable = Attendance.WorkDurationDataTable;
using WorkDurationRow = Attendance.WorkDurationRow;
using MonthlySummaryReportDataTable = Attendance.MonthlySummaryReportDataTable;
using MonthlySummaryReportRow = Attendance.MonthlySummaryReportRow;
using ReportHeaderFooterDataTable = Attendance.ReportHeaderFooterDataTable;
using ReportHeaderFooterRow = Attendance.ReportHeaderFooterRow;
using Microsoft.Reporting.WebForms;
using System.Text;
using MoreLinq;
public partial class Reports_MonthlyAttendanceReport : System.Web.UI.Page
{
    /// <summary>
    /// Progress context taken when the page object is created. The report builders update its
    /// secondary percent and operation text while they loop over employees, so the progress area on
    /// the page can show how far a long generation has gone.
    /// </summary>
    RadProgressContext progress = RadProgressContext.Current;
    /// <summary>
    /// SQL condition on the Employees table, built by GetEmployeesIdsDepartmentIds. The
    /// single-table attendance query, the CSV export query and the deactivation report all read it,
    /// so it must be filled before any of them run. The page object is created again on every
    /// request, so the value does not carry over between postbacks.
    /// </summary>
    string EmployeeFilterExpression = "";
    /// <summary>
    /// Comma-separated employee ids with the trailing comma removed, filled by
    /// GetEmployeesIdsDepartmentIds. ExportToExcel reads this field directly rather than taking a
    /// parameter, so it depends on the click handler having resolved the employees earlier in the
    /// same request.
    /// </summary>
    string EmployeeIds = "";
    /// <summary>
    /// Comma-separated department ids for the matched employees, filled by reference by the data
    /// access call and trimmed of a trailing comma. It is passed on to the attendance
    /// recalculation.
    /// </summary>
    string DepartmentIds = "";
    /// <summary>
    /// Device-side employee codes for the matched employees, filled by reference together with the
    /// ids. They travel as the third array entry into the recalculation constructor.
    /// </summary>
    string EmployeeCodeInDevices = "";

    #region Page Load
    /// <summary>
    /// Runs on every request but does its setup only on the first one. It fills every filter list,
    /// sets the dialog title from the query string, sets the recalculation default from the
    /// settings, and sets the default date range. The Generate button is also wired here to disable
    /// itself in the browser.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Lists and defaults are only set on the first load, so the user's choices survive
        // postbacks.
        if (!IsPostBack)
        {
            // The ReportName query value is a first title. It is replaced a few lines below
            // whenever a ReportType query value is present.
            MonthlyDialog.Title = Request.QueryString["ReportName"];
            legend_MonthlyDialog.InnerText = Request.QueryString["ReportName"];

            LoadCompany();
            LoadDepartment();
            LoadCategory();
            LoadEmploymentType();
            LoadDesignation();
            LoadEmployeeLocation();
            LoadGroupBy();
            LoadZones();
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // The recalculation box starts ticked when the IsKeepCheckRecalculation master setting
            // is on. After that, the user's choice is kept across postbacks through view state.
            bool isRecalculate = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsKeepCheckRecalculation", "");
            chk_IsRecalculateAttendance.Checked = isRecalculate;

            // ReportType decides which report the page produces. Its text ends up in
            // drp_ReportType, and btn_Generate_OnClick compares that text against fixed report
            // names.
            if (Request.QueryString["ReportType"] != null)
            {
                // All three variables start with the same query value. Only reportTitle may be
                // swapped for a display name, so reportQueryValue still holds the raw key for the
                // settings lookup.
                string quertystringvalue = Request.QueryString["ReportType"].ToString();
                string reportQueryValue = Request.QueryString["ReportType"].ToString();
                string reportTitle = Request.QueryString["ReportType"].ToString();

                // Customized report keys in the query string are replaced with their display name
                // from the settings, while the raw key is still used later to choose the report.
                if (quertystringvalue.Contains("Report1Name") || quertystringvalue.Contains("Report2Name") ||
                    quertystringvalue.Contains("Report3Name") || quertystringvalue.Contains("Report3Name") ||
                    quertystringvalue.Contains("Report4Name") || quertystringvalue.Contains("Report5Name"))
                {
                    reportTitle = objSettingsDAL.GetSettingsScaler("MasterSettings", reportQueryValue, "");
                }

                MonthlyDialog.Title = reportTitle;
                legend_MonthlyDialog.InnerText = reportTitle;
                // For a customized report this text is the display name from the settings, not the
                // raw key. It therefore matches none of the fixed names in the click handler, and
                // the report name is instead taken from the query string further down.
                drp_ReportType.Text = reportTitle;
            }

            // The default range runs from the first day of the current month to today.
            dtp_FromDate.SelectedDate = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-01");
            dtp_ToDate.SelectedDate = DateTime.Now.Date;

            // Captions are set after the lists are loaded. They depend only on application
            // settings, not on the data.
            SetLableText();
            // The button is disabled in the browser as soon as it is clicked, so a second click
            // cannot start another long generation while the first is running.
            btn_Generate.Attributes.Add("onclick", " this.disabled = true; " + ClientScript.GetPostBackEventReference(btn_Generate, null) + ";");
            // The page relies on a SystemUser object stored in the session under objSystemUser.
            // Its IsAdmin flag and PermissionIds list decide whether the recalculation option
            // stays visible.
            ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
            // The recalculation option is hidden unless the user is an admin or holds the
            // attendance-lock permission.
            if (!Convert.ToBoolean(objSystemUser.IsAdmin) && objSystemUser.PermissionIds.IndexOf((short)EmployeeRoleManagment.IsAttendanceLock) < 0)
            {
                chk_IsRecalculateAttendance.Visible = false;
            }
        }
    }

    /// <summary>
    /// Label captions come from appSettings so the words used for employee, category, designation
    /// and employment type can be configured. The same settings are passed as header-text
    /// parameters to the report, so the screen and the printed report use the same wording.
    /// </summary>
    private void SetLableText()
    {
        lbl_EmployeeCode.Text = ConfigurationManager.AppSettings["EmployeeCodeCustomText"];
        lbl_EmployeeName.Text = ConfigurationManager.AppSettings["EmployeeNameCustomText"];
        lbl_EmployeeCategory.Text = ConfigurationManager.AppSettings["EmployeeCustomText"] + " " + ConfigurationManager.AppSettings["CategoryCustomText"];
        lbl_EmployeeDesignation.Text = ConfigurationManager.AppSettings["EmployeeCustomText"] + " " + ConfigurationManager.AppSettings["DesignationCustomText"];
        lbl_EmploymentType.Text = ConfigurationManager.AppSettings["EmploymentTypeCustomText"];
        chk_FilterEmployee.Text = "Filter " + ConfigurationManager.AppSettings["EmployeeCustomText"];
    }
    #endregion Page Load

    #region Load Methods
    /// <summary>
    /// The zone list is limited to the user's company ids. The lookup table is bound by column
    /// position: the first column is the value and the second is the text.
    /// GetEmployeesIdsDepartmentIds later reads the checked items and parses each value as an
    /// integer.
    /// </summary>
    public void LoadZones()
    {
        ListDAL objDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        DataTable objDataTable = objDAL.GetItems_ListBox_DataTable("Zone", false, objSystemUser.strCompanyIds, "", "");
        lst_Zone.DataSource = objDataTable;
        lst_Zone.DataValueField = (objDataTable.Columns[0]).ToString();
        lst_Zone.DataTextField = (objDataTable.Columns[1]).ToString();
        lst_Zone.DataBind();
    }
    /// <summary>
    /// The visible text uses the configured wording, but each value is a fixed English string. The
    /// value is passed to the report as RpGroupType, so the report definitions compare against
    /// these fixed values and they must not change with the settings.
    /// </summary>
    public void LoadGroupBy()
    {
        drp_GroupBy.Items.Clear();
        drp_GroupBy.Items.Add(new ListItem(ConfigurationManager.AppSettings["EmployeeCustomText"] + " Wise", "Employee Wise"));
        drp_GroupBy.Items.Add(new ListItem(ConfigurationManager.AppSettings["DepartmentCustomText"] + " Wise", "Department Wise"));
        drp_GroupBy.Items.Add(new ListItem("Location Wise", "Location Wise"));
        drp_GroupBy.Items.Add(new ListItem(ConfigurationManager.AppSettings["GradeCustomText"] + " Wise", "Grade Wise"));
        drp_GroupBy.Items.Add(new ListItem("Designation Wise", "Designation Wise"));
        drp_GroupBy.Items.Add(new ListItem("Employment Wise", "Employment Wise"));
    }
    #endregion Load Methods

    #region Events
    /// <summary>
    /// Runs the whole generation pipeline for one click. It resolves the employees, validates the
    /// dates, optionally recalculates attendance, and sends the two CSV report types to their own
    /// writers. For viewer reports it then reads the attendance rows, builds the aggregated table
    /// for the chosen layout, picks the report name, builds the header row and caption parameters,
    /// stores everything in the session and opens the viewer pop-up. Each failed check only sets
    /// the message label and returns.
    /// </summary>
    protected void btn_Generate_OnClick(object sender, EventArgs e)
    {
        DataGridDAL objDataGridDAL = new DataGridDAL();
        WorkDurationDataTable objWorkDurationDataTable = new WorkDurationDataTable();
        DataTable objAttendanceLogsDataTable = new DataTable();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;

        // Entry 0 of the returned array holds employee ids, entry 1 department ids and entry 2
        // device codes. The same call also fills EmployeeFilterExpression, which the SQL below
        // places inside CTE2.
        string[] array_EmployeesIdsDepartmentIds = GetEmployeesIdsDepartmentIds();
        EmployeeIds = array_EmployeesIdsDepartmentIds[0];

        DatabaseSettingsDAL objDatabaseSettingsDAL = new DatabaseSettingsDAL();
        // The database type picks between a hand-built SQL statement that reads a single
        // attendance table and the generic data access method.
        string DatabaseType = objDatabaseSettingsDAL.GetDatabaseType();
        SettingsDAL objSettingsDAL = new SettingsDAL();
        // Read as a string and compared with "1" below. Any other value selects the month-by-month
        // table names.
        string IsSingleAttTable = objSettingsDAL.GetSettingsScaler("MasterSettings", "IsSingleAttTable", "");

        // These checks run after GetEmployeesIdsDepartmentIds, which already reads the From date.
        // Do not assume the order of the checks protects that call.
        if (dtp_FromDate.SelectedDate == null)
        {
            // MessageBox only writes to the message label. The return is what stops the
            // generation.
            MessageBox("Please Select FromDate.");
            return;
        }
        else if (dtp_ToDate.SelectedDate == null)
        {
            MessageBox("Please select ToDate.");
            return;
        }
        else if ((EmployeeIds == "") || (EmployeeIds == null))
        {
            // An empty id list means the filters matched no active employee, so there is nothing
            // to report on.
            MessageBox("No Employee exists.");
            return;
        }
        else if (dtp_FromDate.SelectedDate.Value.Date > dtp_ToDate.SelectedDate.Value.Date)
        {
            MessageBox("From Date should not be greater than To Date.");
            return;
        }
        else if (dtp_ToDate.SelectedDate.Value.Date > DateTime.Now.Date)
        {
            MessageBox("To Date should not be greater than Current Date.");
            return;
        }

        // DateDiff counts day boundaries, so a difference above 30 means more than 31 calendar
        // days. For example, 1st to 1st of the next month gives 31 and is rejected. DayCount below
        // adds 1 to count both ends.
        if (ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) > 30)
        {
            MessageBox("This report can be generated for maximum 31 days.");
            return;
        }

        //Check Prefix
        if ((drp_ReportType.Text == "CSV Export") && (txt_Prefix.Text.Trim().Length > 1))
        {
            MessageBox("Prefix text cannot be more than 1 character long.");
            return;
        }

        // Counts both end dates: 1 to 31 March gives 30 + 1 = 31 days.
        double DayCount = ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) + 1;


        // When the lock is not set per company, one lock check covers the whole date range. A
        // locked range stops the request before anything is recalculated. When it is set per
        // company, the check happens per employee inside CalculateAttendance.
        if (chk_IsRecalculateAttendance.Checked)
        {
            SettingsDAL objSettingsDAL1 = new SettingsDAL();
            // True means the lock is recorded per company. Then the range-wide check below is
            // skipped and each employee is checked inside CalculateAttendance instead.
            bool IsMonthLock = objSettingsDAL1.IsAttLockByCompanyMasterSettings();

            if (!IsMonthLock)
            {
                var objAttMonthDAL = new AttMonthDAL();
                // Both ends are passed as yyyy-MM-dd text. If any part of the range is locked, the
                // click stops here, before any recalculation starts.
                if (objAttMonthDAL.IsAttendanceLocked(dtp_FromDate.SelectedDate.Value.Date.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.Date.ToString("yyyy-MM-dd")))
                {
                    MessageBox("Recalculation cannot occured. Since,Attendance month is locked for the selected date range");
                    return;
                }
            }
            // Recalculation must happen before the logs are read below, so every report type,
            // including the CSV exports, reflects the recalculated data.
            CalculateAttendance(array_EmployeesIdsDepartmentIds);
        }

        // The CSV export returns before the attendance read below, because ExportToExcel runs its
        // own query and its own totals. It uses the EmployeeIds field that was filled above.
        if (drp_ReportType.Text.Equals("CSV Export"))
        {
            ExportToExcel();
            return;
        }

        // This report lists employees by their join and leave dates using only
        // EmployeeFilterExpression. It never reads attendance rows.
        if (drp_ReportType.Text.Equals("Employee Activation Deactivation Status Report"))
        {
            EmployeeDeactivationReport();
            return;
        }

        // The same filter text serves both read paths. The generic data access call receives it
        // with the EmployeeId column name qualified.
        string FilterExpression = "EmployeeId in(" + EmployeeIds + ") and AttendanceDate between '" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "'";
        // On SQL Server, a range within one month reads a single table with one SQL statement.
        // Ranges that cross months, and other database types, use the generic data access method.
        if (DatabaseType == "SQL Server")
        {
            // Formatting both ends as M_yyyy tests for the same month and year. For example, a
            // range from the 1st to the 20th of one month gives equal strings, while a range that
            // ends in the next month does not.
            if (dtp_FromDate.SelectedDate.Value.ToString("M_yyyy") == dtp_ToDate.SelectedDate.Value.ToString("M_yyyy"))
            {
                // Unless single-table mode is on, attendance is stored in monthly tables named
                // like AttendanceLogs_3_2024, with no leading zero on the month.
                string TableName = ((IsSingleAttTable == "1") ? "AttendanceLogs" : "AttendanceLogs_" + dtp_FromDate.SelectedDate.Value.ToString("M_yyyy"));
                // An admin with no filters ticked gets every employee, so only the date condition
                // is applied to the attendance table. The employee limits still come from CTE2.
                if (!chk_CustomFilter.Checked && !chk_FilterEmployee.Checked && objSystemUser.IsAdmin == 1)
                {
                    FilterExpression = " AttendanceDate between '" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "'";
                }
                // CTE1 limits attendance rows and CTE2 limits active employees (RecordStatus=1) by
                // the built filter. All the joins are inner joins, so a row is dropped if its
                // category, company, department, in-device, out-device, shift, zone or location is
                // missing.
                string SQL = @"WITH    CTE1   AS (  select * from " + TableName + @" where " + FilterExpression + "), "
                         + @"CTE2 as (Select * from Employees where RecordStatus=1 and " + EmployeeFilterExpression + @")  SELECT AttendanceLogId, AttendanceDate,CTE2.EmployeeId,EmployeeName,CTE2.FatherName,CompanyAddress,BankAccountNumber,ESINo,PFNo,PANNo,CTE2.Email as Email,SalaryStructureId, EmployeeCode,StringCode,ReportTo,NumericCode,Designation,EmployementType,LocationCode as Location,Grade,Team,UIDNo,InTimeDateTime,OutTimeDateTime,PANNo,UANNo,VoterIdNo,CategorySName,CategoryName,TotalDurationFormula,TotalDuration,ActualHourInTime,ActualHourOutTime,ActualHourWorked, InTime, OutTime,CTE1.ShiftDuration,IsPartialDay, Duration, LateBy, EarlyBy, IsOnLeave,IsOnCompOff,IsOnRestrictedHoliday,LeaveTypeId, LeaveType, LeaveDuration, LeaveRemarks,LeaveStatus, IsonSpecialOff,IsOnRestrictedHoliday, SpecialOffType, SpecialOffRemark, WeeklyOff, Holiday,CompOff, PunchRecords,ReportPunchRecords,CompOff, PunchDirections,PunchDevicesName,Present, Absent,DailyLateLOP,DailyEarlyLOP, CTE1.Status as AttStatus, StatusCode,DetailedStatusCode,DetailedStatus, P1Status, P2Status, P3Status, OverTime, OverTimeE, MissedOutPunch, MissedInPunch,LateByAdjustment,LateComEarlygoingAdjustment,OverTime1,LeaveTypeId2,LeaveStatus2,OverTime2,OverTime3,TotalDurationInHHMM,DeductedBreakDuration,LateGoingInHHMM,EarlyComingInHHMM,EarlyByAdjustment, CTE1.Remarks as AttRemarks,SMSFlag, Companies.CompanyId,CompanyFName, CompanySName, CTE2.DepartmentId, DepartmentSName, Categories.CategoryId, Categories.IsShow_WOP_HOPInPayDays, CategorySName,IsDeductBreakHourFromD, Devices.DeviceId as InDeviceId, Devices.DeviceSName as InDeviceName,Devices.DeviceLocation as InDeviceLocation, Devices_1.DeviceId as OutDeviceId, Devices_1.DeviceSName as OutDeviceName,Devices_1.DeviceLocation as OutDeviceLocation, Shifts.ShiftId,ShiftName,FlexiShiftDuration, ShiftCode,Shifts.BeginTime,Shifts.EndTime,PartialDayBeginTime,PartialDayEndTime,Break1,Break2,Break1BeginTime,Break2BeginTime,Break1EndTime,Break2EndTime, Gender, Designation, DOJ, DOR, DOC, EmployeeCodeInDevice, EmployementType, CTE2.Status, DOB, CTE2.RecordStatus, Location, Grade, Team,Break1InTime,Break1OutTime,BreakHourDuration,PermanentAddress,ResidentialAddress,DurationHHMM,OverTimeHHMM,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration FROM ((((((((CTE1 INNER JOIN CTE2 ON CTE1.EmployeeId = CTE2.EmployeeId) INNER JOIN Categories ON CTE2.CategoryId = Categories.CategoryId) INNER JOIN Companies ON CTE2.CompanyId = Companies.CompanyId) INNER JOIN Departments ON CTE2.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON CTE1.InDeviceId = Devices.DeviceId) INNER JOIN Devices Devices_1 ON CTE1.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON CTE1.ShiftId = Shifts.ShiftId) INNER JOIN Zones ON Companies.ZoneId = Zones.ZoneId) INNER JOIN Locations ON CTE2.Location = Locations.LocationId  order by CTE1.EmployeeId,AttendanceDate";

                // The filter text may contain true or false literals. These are rewritten as 1 and
                // 0 for SQL Server.
                SQL = SQL.Replace("=true ", "=1 ").Replace("= true ", "= 1 ");
                SQL = SQL.Replace("=false", "=0 ").Replace("=false", "=0 ");

                DataGridDAL objDatabaseLayler = new DataGridDAL();
                // The table created at the top of the method is passed in to be filled. The return
                // value of the call is not used.
                objDatabaseLayler.eTime_FillDataTable(SQL, "", objAttendanceLogsDataTable, "");
            }
            else
            {
                // The column name is qualified because the generic query joins Employees, where
                // EmployeeId would otherwise be ambiguous.
                objAttendanceLogsDataTable = objDataGridDAL.getDataGridRecords("AttendanceLogs", FilterExpression.Replace("EmployeeId in", "Employees.EmployeeId in"), dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");
            }
        }
        else
        {
            // Every database type other than SQL Server goes through the generic method, whatever
            // the range.
            objAttendanceLogsDataTable = objDataGridDAL.getDataGridRecords("AttendanceLogs", FilterExpression.Replace("EmployeeId in", "Employees.EmployeeId in"), dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");
        }
        // Select returns a new array and does not change the table's order. Ordering comes from
        // the DataView sort below.
        objAttendanceLogsDataTable.Select("", "EmployeeName");
        // An empty result ends the request with a message. Nothing is stored in the session, so no
        // viewer opens.
        if (objAttendanceLogsDataTable.Rows.Count == 0)
        {
            MessageBox("No Attendance logs exists.");

            return;
        }

        // The table is created empty even when it will not be filled. The DataView built on it
        // further down then always has a table underneath.
        MonthlySummaryReportDataTable objMonthlySummaryReportDataTable = new MonthlySummaryReportDataTable();
        // The matrix report uses the long-form MonthlySummaryReport table. Every other report type
        // uses the wide WorkDuration table with one row per employee. Only one of the two is
        // filled, and the other stays empty.
        if (drp_ReportType.Text.Trim() == "Monthly Matrix Report")
        {
            // DayCount is passed as the total number of days in the range, and the matrix pay-day
            // figure is derived from it.
            objMonthlySummaryReportDataTable = GetMonthlySummaryReportDataTable(DayCount, EmployeeIds, objAttendanceLogsDataTable);
        }
        else
        {
            objWorkDurationDataTable = GetWorkDurationDataTableDataTable(DayCount, EmployeeIds, objAttendanceLogsDataTable);
        }

        // StringCode then NumericCode orders codes such as A2 before A10 when the numeric part is
        // stored separately.
        string Sortby = "StringCode,NumericCode";
        // Any sort choice other than the two names checked here keeps the code order set above.
        if (drp_SortBy.SelectedValue == "Employee Code")
        {
            Sortby = "StringCode,NumericCode";
        }
        else if (drp_SortBy.SelectedValue == "Employee Name")
        {
            Sortby = "EmployeeName";
        }

        // The sort is applied through the DataView, so the order of the rows stored in the table
        // does not matter. Both views use the same sort columns, and only the one that matches the
        // report type is handed to the viewer.
        DataView dataView = new DataView(objWorkDurationDataTable, "", Sortby, DataViewRowState.CurrentRows);
        DataView objMonthlySummaryDataView = new DataView(objMonthlySummaryReportDataTable, "", Sortby, DataViewRowState.CurrentRows);

        // The progress area is marked complete before the report is named and stored. Everything
        // after this point only assembles objects in memory.
        progress.CurrentOperationText = "Generating Report…Please Wait….";
        Telerik.Web.UI.RadProgressContext.Current.OperationComplete = true;

        // An empty name remains if the report type text matches none of the fixed names and no
        // customized key is in the query string. For example, "Basic Report" maps to "Monthly
        // Basic Attendance Report", which the viewer uses to find the report definition.
        string ReportName = "";
        if (drp_ReportType.Text.Trim() == "Basic Report")
        {
            ReportName = "Monthly Basic Attendance Report";
        }
        else if (drp_ReportType.Text.Trim() == "Detailed Report")
        {
            ReportName = "Monthly Detailed Attendance Report";
        }
        else if (drp_ReportType.Text.Trim() == "Summary Report")
        {
            ReportName = "Monthly Summary Report";
        }
        else if (drp_ReportType.Text.Trim() == "Monthly Matrix Report")
        {
            ReportName = "Monthly Matrix Report";
        }
        else if (drp_ReportType.Text.Trim() == "Work Duration Report")
        {
            ReportName = "Monthly WorkDuration Report";
        }
        else if (drp_ReportType.Text.Trim() == "Period Wise Report")
        {
            ReportName = "Monthly Period Wise Report";
        }
        else if (drp_ReportType.Text.Trim() == "Monthly InOut Report")
        {
            ReportName = "Monthly InOut Report";
        }
        else if (drp_ReportType.Text.Trim() == "Period Wise Detailed Report")
        {
            ReportName = "Monthly Period Wise Detailed Report";
        }
        else if (drp_ReportType.Text.Trim() == "OT Summary Report")
        {
            ReportName = "OT Summary Report";
        }
        else if (drp_ReportType.Text.Trim() == "Monthly Shift Register")
        {
            ReportName = "Monthly Shift Register";
        }
        else if (drp_ReportType.Text.Trim() == "OT1 OT2 Summary Report")
        {
            ReportName = "OT1 OT2 Summary Report";
        }
        else if (drp_ReportType.Text.Trim() == "Form J Report")
        {
            ReportName = "Form J Report";
        }
        else if (drp_ReportType.Text.Trim() == "Muster Roll Report")
        {
            ReportName = "Muster Roll Report";
        }
        else if (drp_ReportType.Text.Trim() == "MonthlyCustomizeReport1Name")
        {
            ReportName = "MonthlyCustomizeReport1Name";
        }

        // A customized report requested through the query string overrides the name chosen from
        // the report type text. This lets the report viewer load that report's definition.
        if (Request.QueryString["ReportType"] == "MonthlyCustomizeReport1Name")
        {
            ReportName = "MonthlyCustomizeReport1Name";
        }
        else if (Request.QueryString["ReportType"] == "MonthlyCustomizeReport2Name")
        {
            ReportName = "MonthlyCustomizeReport2Name";
        }
        else if (Request.QueryString["ReportType"] == "MonthlyCustomizeReport3Name")
        {
            ReportName = "MonthlyCustomizeReport3Name";
        }
        else if (Request.QueryString["ReportType"] == "MonthlyCustomizeReport4Name")
        {
            ReportName = "MonthlyCustomizeReport4Name";
        }
        else if (Request.QueryString["ReportType"] == "MonthlyCustomizeReport5Name")
        {
            ReportName = "MonthlyCustomizeReport5Name";
        }

        // The header and footer source has exactly one row. It holds the report name, both dates
        // in dd-MMM-yyyy form and the login name, so every page of the report can show them.
        ReportHeaderFooterDataTable objHeaderFooterDataTable = new ReportHeaderFooterDataTable();
        ReportHeaderFooterRow objHeaderFooterRow = objHeaderFooterDataTable.NewReportHeaderFooterRow();
        objHeaderFooterRow.ReportName = ReportName;
        objHeaderFooterRow.ReportFromDate = dtp_FromDate.SelectedDate.Value.ToString("dd-MMM-yyyy");
        objHeaderFooterRow.ReportToDate = dtp_ToDate.SelectedDate.Value.ToString("dd-MMM-yyyy");
        objHeaderFooterRow.LoginName = objSystemUser.LoginName;
        objHeaderFooterDataTable.AddReportHeaderFooterRow(objHeaderFooterRow);

        // This object carries everything the viewer page needs: the report name, the data sources,
        // the parameters and the output format.
        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();

        objGlobalReportViewerClass.ReportName = ReportName;
        // The name given to each ReportDataSource must match the dataset name in the report
        // definition. That is why the matrix report gets MonthlySummaryReport and every other
        // report gets WorkDuration.
        if (drp_ReportType.Text.Trim() == "Monthly Matrix Report")
        {
            objGlobalReportViewerClass.ReportDataSource1 = new ReportDataSource("MonthlySummaryReport", objMonthlySummaryDataView);
        }
        else
        {
            objGlobalReportViewerClass.ReportDataSource1 = new ReportDataSource("WorkDuration", dataView);
        }

        objGlobalReportViewerClass.ReportDataSource2 = new ReportDataSource("ReportHeaderFooter", objHeaderFooterDataTable);
        // RpGroupType receives the fixed value from LoadGroupBy, not the configured display text.
        ReportParameter GroupBy = new ReportParameter("RpGroupType", drp_GroupBy.SelectedValue.ToString());
        objGlobalReportViewerClass.objReportParameter = GroupBy;

        // Each header-text parameter repeats an appSettings caption, so the column headings in the
        // report follow the same configurable wording as the filter labels.
        ReportParameter RpEmployeeHeaderText = new ReportParameter("RpEmployeeHeaderText", ConfigurationManager.AppSettings["EmployeeCustomText"]);
        objGlobalReportViewerClass.RpEmployeeHeaderText = RpEmployeeHeaderText;

        ReportParameter RpEmpCodeHeaderText = new ReportParameter("RpEmpCodeHeaderText", ConfigurationManager.AppSettings["EmployeeCodeCustomText"]);
        objGlobalReportViewerClass.RpEmpCodeHeaderText = RpEmpCodeHeaderText;

        ReportParameter RpEmpNameHeaderText = new ReportParameter("RpEmpNameHeaderText", ConfigurationManager.AppSettings["EmployeeNameCustomText"]);
        objGlobalReportViewerClass.RpEmpNameHeaderText = RpEmpNameHeaderText;

        ReportParameter RpCompanyHeaderText = new ReportParameter("RpCompanyHeaderText", ConfigurationManager.AppSettings["CompanyCustomText"]);
        objGlobalReportViewerClass.RpCompanyHeaderText = RpCompanyHeaderText;

        ReportParameter RpDepartmentHeaderText = new ReportParameter("RpDepartmentHeaderText", ConfigurationManager.AppSettings["DepartmentCustomText"]);
        objGlobalReportViewerClass.RpDepartmentHeaderText = RpDepartmentHeaderText;

        ReportParameter RpCategoryHeaderText = new ReportParameter("RpCategoryHeaderText", ConfigurationManager.AppSettings["CategoryCustomText"]);
        objGlobalReportViewerClass.RpCategoryHeaderText = RpCategoryHeaderText;

        ReportParameter RpGradeHeaderText = new ReportParameter("RpGradeHeaderText", ConfigurationManager.AppSettings["GradeCustomText"]);
        objGlobalReportViewerClass.RpGradeHeaderText = RpGradeHeaderText;

        ReportParameter RpTeamHeaderText = new ReportParameter("RpTeamHeaderText", ConfigurationManager.AppSettings["TeamCustomText"]);
        objGlobalReportViewerClass.RpTeamHeaderText = RpTeamHeaderText;

        ReportParameter RpEmploymentTypeHeaderText = new ReportParameter("RpEmploymentTypeHeaderText", ConfigurationManager.AppSettings["EmploymentTypeCustomText"]);
        objGlobalReportViewerClass.RpEmploymentTypeHeaderText = RpEmploymentTypeHeaderText;

        ReportParameter RpDesignationHeaderText = new ReportParameter("RpDesignationHeaderText", ConfigurationManager.AppSettings["DesignationCustomText"]);
        objGlobalReportViewerClass.RpDesignationHeaderText = RpDesignationHeaderText;

        // The selected radio button value decides the output format that the viewer is asked to
        // produce.
        objGlobalReportViewerClass.ReportFormat = rbtn_ReportFormat.SelectedValue;
        // The report viewer page reads this object from the session, so it must be stored before
        // the pop-up window is opened.
        objGlobalReportViewerClass.objReportParameterList = null;

        // Disposing here is safe for the DataViews above only because the report data sources keep
        // their own references. The tables are not cleared.
        objWorkDurationDataTable.Dispose();
        objAttendanceLogsDataTable.Dispose();

        // The object has to be in the session before the startup script opens the pop-up, because
        // the viewer page reads it from there when it loads.
        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;
        OpenWindow();
    }

    /// <summary>
    /// Builds a flattened attendance table in memory by joining the attendance table with the
    /// master tables. All the joins compare values as strings and are inner joins, so an attendance
    /// row is dropped if any lookup fails. The dates are placed inside # delimiters.
    /// </summary>
    public DataTable GetAttendanceLogsDataTable(string EmployeeIds, string FromDate, string ToDate)
    {
        DataTable objAttendanceLogsDataTable = new DataTable();
        // The name is built in two steps. The month suffix is appended next and may then be
        // replaced entirely in single-table mode.
        string AttTableName = "AttendanceLogs_";
        // The table name defaults to the monthly table of the From date's month. A range that
        // crosses months only reads the first month unless single-table mode is on.
        AttTableName = AttTableName + Convert.ToDateTime(FromDate).ToString("M_yyyy");
        SettingsDAL objSettingsDAL = new SettingsDAL();
        bool IsSingleAttTable = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
        if (IsSingleAttTable)
        {
            AttTableName = "AttendanceLogs";
        }

        DataGridDAL objDataGridDAL = new DataGridDAL();
        // Only attendance rows are limited by employee and date. The lookup tables are read in
        // full, and the join below links them to the attendance rows in memory.
        DataTable objTmpAttendanceLogsDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from " + AttTableName + " where EmployeeId in (" + EmployeeIds + ") and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#", "");
        DataTable objTmpEmployeeDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Employees where EmployeeId in (" + EmployeeIds + ")", "");
        DataTable objTmpCompanyDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Companies", "");
        DataTable objTmpDepartmentDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Departments", "");
        DataTable objTmpCategoryDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Categories", "");
        DataTable objTmpShiftDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Shifts", "");
        DataTable objTmpEmploymentTypeDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from EmploymentType", "");
        DataTable objTmpDesignationDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Designations", "");
        DataTable objTmpLocationDataTable = objDataGridDAL.getDataGridRecordsWithSQL("select * from Locations", "");

        // Each join key is turned into a string on both sides, so an integer id in one table and a
        // differently typed id in another still match. table3 and table5 both join Companies on
        // the same key, and only table5 supplies fields.
        var joined = from table1 in objTmpAttendanceLogsDataTable.AsEnumerable()
                     join table2 in objTmpEmployeeDataTable.AsEnumerable() on table1["EmployeeId"].ToString() equals table2["EmployeeId"].ToString()
                     join table3 in objTmpCompanyDataTable.AsEnumerable() on table2["CompanyId"].ToString() equals table3["CompanyId"].ToString()
                     join table4 in objTmpDepartmentDataTable.AsEnumerable() on table2["DepartmentId"].ToString() equals table4["DepartmentId"].ToString()
                     join table5 in objTmpCompanyDataTable.AsEnumerable() on table2["CompanyId"].ToString() equals table5["CompanyId"].ToString()
                     join table6 in objTmpCategoryDataTable.AsEnumerable() on table2["CategoryId"].ToString() equals table6["CategoryId"].ToString()
                     join table7 in objTmpEmploymentTypeDataTable.AsEnumerable() on table2["EmployementType"].ToString() equals table7["EmploymentTypeId"].ToString()
                     join table8 in objTmpDesignationDataTable.AsEnumerable() on table2["Designation"].ToString() equals table8["DesignationId"].ToString()
                     join table9 in objTmpLocationDataTable.AsEnumerable() on table2["Location"].ToString() equals table9["LocationId"].ToString()
                     join table10 in objTmpShiftDataTable.AsEnumerable() on table1["ShiftId"].ToString() equals table10["ShiftId"].ToString()
                     select new
                     {
                         // Fields converted without a DBNull check must hold values in the source
                         // rows, because Convert cannot turn DBNull into a number. Only the P1 and
                         // P2 times and durations fall back, to "00:00" and 0. The fields ending
                         // in 2 repeat other columns under second names, so the output table
                         // contains both copies.
                         AttendanceDate = Convert.ToDateTime(table1["AttendanceDate"]),
                         EmployeeId = Convert.ToInt32(table2["EmployeeId"]),
                         EmployeeCode = Convert.ToString(table2["EmployeeCode"]),
                         Gender = Convert.ToString(table2["Gender"]),
                         FatherName = Convert.ToString(table2["FatherName"]),
                         DOB = Convert.ToString(table2["DOB"]),
                         PermanentAddress = Convert.ToString(table2["PermanentAddress"]),
                         ResidentialAddress = Convert.ToString(table2["ResidentialAddress"]),
                         EmployeeCodeInDevice = Convert.ToString(table2["EmployeeCodeInDevice"]),
                         StringCode = Convert.ToString(table2["StringCode"]),
                         NumericCode = table2["NumericCode"].ToString(),
                         EmployeeName = table2["EmployeeName"].ToString(),
                         Designation = table8["DesignationsName"].ToString(),
                         EmployementType = table7["EmploymentTypeName"].ToString(),
                         Location = table9["LocationName"].ToString(),
                         Grade = table2["Grade"].ToString(),
                         UIDNo = table2["UIDNo"].ToString(),
                         PANNo = table2["PANNo"].ToString(),
                         VoterIdNo = table2["VoterIdNo"].ToString(),
                         DOJ = table2["DOJ"].ToString(),
                         DOR = table2["DOR"].ToString(),
                         IsonSpecialOff = Convert.ToInt16(table1["IsonSpecialOff"]),
                         LeaveStatus = Convert.ToString(table1["LeaveStatus"]),
                         LeaveType = Convert.ToString(table1["LeaveType"]),
                         LeaveRemarks = Convert.ToString(table1["LeaveRemarks"]),
                         Team = Convert.ToString(table2["Team"]),
                         IsOnLeave = Convert.ToInt16(table1["IsOnLeave"]),
                         LeaveTypeId = Convert.ToInt16(table1["LeaveTypeId"]),
                         TotalDurationInHHMM = Convert.ToString(table1["TotalDurationInHHMM"]),
                         DurationHHMM = Convert.ToString(table1["DurationHHMM"]),
                         LateGoingInHHMM = Convert.ToString(table1["LateGoingInHHMM"]),
                         EarlyComingInHHMM = Convert.ToString(table1["EarlyComingInHHMM"]),
                         OverTimeHHMM = Convert.ToString(table1["OverTimeHHMM"]),
                         P1InTime = (table1["P1InTime"] == DBNull.Value) ? "00:00" : Convert.ToString(table1["P1InTime"]),
                         P1OutTime = (table1["P1OutTime"] == DBNull.Value) ? "00:00" : Convert.ToString(table1["P1OutTime"]),
                         P1Duration = (table1["P1Duration"] != DBNull.Value) ? Convert.ToInt16(table1["P1Duration"]) : 0,
                         P2InTime = (table1["P2InTime"] == DBNull.Value) ? "00:00" : Convert.ToString(table1["P2InTime"]),
                         P2OutTime = (table1["P2OutTime"] == DBNull.Value) ? "00:00" : Convert.ToString(table1["P2OutTime"]),
                         P2Duration = (table1["P2Duration"] != DBNull.Value) ? Convert.ToInt16(table1["P2Duration"]) : 0,
                         LeaveTypeId2 = Convert.ToInt16(table1["LeaveTypeId2"]),
                         LeaveStatus2 = Convert.ToDouble(table1["LeaveStatus2"]),
                         IsOnCompOff = Convert.ToInt16(table1["IsOnCompOff"]),
                         IsOnRestrictedHoliday = Convert.ToInt16(table1["IsOnRestrictedHoliday"]),
                         CategorySName = Convert.ToString(table6["CategorySName"]),
                         CategoryFName = Convert.ToString(table6["CategoryName"]),
                         CompanyFName = Convert.ToString(table5["CompanyFName"]),
                         CompanySName = Convert.ToString(table5["CompanySName"]),
                         DepartmentSName = Convert.ToString(table4["DepartmentSName"]),
                         InTime = Convert.ToString(table1["InTime"]),
                         OutTime = Convert.ToString(table1["OutTime"]),
                         Duration = Convert.ToInt16(table1["Duration"]),
                         TotalDuration = Convert.ToInt16(table1["TotalDuration"]),
                         ShiftName = Convert.ToString(table10["ShiftName"]),
                         LateBy = Convert.ToInt16(table1["LateBy"]),
                         EarlyBy = Convert.ToInt16(table1["EarlyBy"]),
                         PunchRecords = Convert.ToString(table1["PunchRecords"]),
                         ReportPunchRecords = Convert.ToString(table1["ReportPunchRecords"]),
                         ShiftCode = Convert.ToString(table10["ShiftCode"]),
                         BeginTime = Convert.ToString(table1["BeginTime"]),
                         EndTime = Convert.ToString(table1["EndTime"]),
                         Status = Convert.ToString(table1["Status"]),
                         P1Status = Convert.ToString(table1["P1Status"]),
                         DetailedStatus = Convert.ToString(table1["DetailedStatus"]),
                         StatusCode = Convert.ToString(table1["StatusCode"]),
                         DetailedStatusCode = Convert.ToString(table1["DetailedStatusCode"]),
                         P2Status = Convert.ToString(table1["P2Status"]),
                         P3Status = Convert.ToString(table1["P3Status"]),
                         OverTime = Convert.ToString(table1["OverTime"]),
                         OverTimeE = Convert.ToString(table1["OverTimeE"]),
                         Remarks = Convert.ToString(table1["Remarks"]),
                         StatusCode2 = Convert.ToString(table1["StatusCode"]),
                         Remarks2 = Convert.ToString(table1["Remarks"]),
                         DeductedBreakDuration = Convert.ToInt16(table1["DeductedBreakDuration"]),
                         Present = Convert.ToDouble(table1["Present"]),
                         Absent = Convert.ToDouble(table1["Absent"]),
                         Duration2 = Convert.ToInt16(table1["Duration"]),
                         TotalDuration2 = Convert.ToInt16(table1["TotalDuration"]),
                         OverTime2 = Convert.ToInt16(table1["OverTime"]),
                         ShiftDuration = Convert.ToInt16(table1["ShiftDuration"]),
                         WeeklyOff = Convert.ToInt16(table1["WeeklyOff"]),
                         Holiday = Convert.ToInt16(table1["Holiday"]),
                         LateBy2 = Convert.ToInt16(table1["LateBy"]),
                         EarlyBy2 = Convert.ToInt16(table1["EarlyBy"]),
                         InTimeDateTime = Convert.ToString(table1["InTimeDateTime"]),
                         OutTimeDateTime = Convert.ToString(table1["OutTimeDateTime"]),
                         OverTime1 = Convert.ToInt16(table1["OverTime1"]),
                         OverTime22 = Convert.ToInt16(table1["OverTime2"]),
                         OverTime3 = Convert.ToInt16(table1["OverTime3"]),
                     };

        // ToDataTable is the MoreLINQ extension. It creates one column for each property of the
        // anonymous type, in the order they are declared.
        objAttendanceLogsDataTable = joined.ToDataTable();

        // The temporary source tables are disposed once ToDataTable has copied the values into the
        // new table. The returned table does not depend on them.
        objTmpAttendanceLogsDataTable.Dispose();
        objTmpEmployeeDataTable.Dispose();
        objTmpCompanyDataTable.Dispose();
        objTmpDepartmentDataTable.Dispose();
        objTmpCategoryDataTable.Dispose();
        objTmpShiftDataTable.Dispose();
        objTmpEmploymentTypeDataTable.Dispose();
        objTmpDesignationDataTable.Dispose();
        objTmpLocationDataTable.Dispose();

        return objAttendanceLogsDataTable;
    }



    /// <summary>
    /// Builds the long-form matrix table. For each employee it adds one row per attendance day
    /// (TypeName is a "dd-Ddd" day label), one row per leave type found anywhere in the result, and
    /// then fixed total rows. The report groups on TypeName, so these labels are part of the report
    /// layout.
    /// </summary>
    private MonthlySummaryReportDataTable GetMonthlySummaryReportDataTable(double TotalDays, string EmployeesIds, DataTable objAttendanceLogsDataTable)
    {
        // The default view of the whole result is used only to collect the distinct leave types.
        // The per-employee work below selects from the table itself.
        DataView dv = objAttendanceLogsDataTable.DefaultView;
        bool distinct = true;
        // Collects every distinct leave type in the whole result set, not per employee. Each
        // employee therefore gets a row for each type, and the count is 0 where that employee has
        // none.
        DataTable dt = dv.ToTable(distinct, "LeaveType");

        MonthlySummaryReportDataTable objMonthlySummaryReportDataTable = new MonthlySummaryReportDataTable();
        // The id string comes from the data access layer, so each entry is expected to be numeric.
        // It is placed straight into the Select expression.
        foreach (string EmployeeId in EmployeesIds.Split(','))
        {
            if (EmployeeId != "")
            {
                // Rows are filtered by numeric EmployeeId. The ids come from the data access layer
                // split by commas, and empty entries from a trailing comma are skipped.
                DataRow[] drs = objAttendanceLogsDataTable.Select("EmployeeId=" + EmployeeId);
                // CopyToDataTable throws when the sequence is empty, so the row count is checked
                // before the copy.
                if (drs.Count() > 0)
                {
                    DataTable objEmpTable = drs.CopyToDataTable();
                    if (objEmpTable.Rows.Count > 0)
                    {
                        double PresentDays = 0;
                        double AbsentDays = 0;
                        double HolidayDays = 0;
                        double SpecialOffDays = 0;
                        double HolidayPresentDays = 0;
                        double WeeklyOffDays = 0;
                        double WeeklyPresentDays = 0;
                        double LWPDays = 0;
                        double RealLeaveLavedTaken = 0;
                        double TotalDuration = 0;
                        double TotalOT = 0;
                        double TotalLate = 0;
                        double TotalLateDays = 0;
                        double TotalEarly = 0;
                        double TotalEarlyDays = 0;
                        double TotalDurationWithOT = 0;
                        // The employee's descriptive fields are read from the first matching row.
                        // Every row of one employee carries the same employee columns, so any row
                        // would give the same values.
                        string EmployeeCode = objEmpTable.Rows[0]["EmployeeCode"].ToString();
                        string StringCode = objEmpTable.Rows[0]["StringCode"].ToString();
                        try
                        {
                            Int64 NumericCode = Convert.ToInt64(objEmpTable.Rows[0]["NumericCode"]);
                        }
                        catch (Exception)
                        {

                        }

                        string EmployeeName = objEmpTable.Rows[0]["EmployeeName"].ToString();
                        string Designation = objEmpTable.Rows[0]["Designation"].ToString();
                        string EmployementType = objEmpTable.Rows[0]["EmployementType"].ToString();
                        string Location = objEmpTable.Rows[0]["Location"].ToString();
                        string Grade = objEmpTable.Rows[0]["Grade"].ToString();
                        string Team = objEmpTable.Rows[0]["Team"].ToString();
                        string CategorySName = objEmpTable.Rows[0]["CategorySName"].ToString();
                        string CompanyFName = objEmpTable.Rows[0]["CompanyFName"].ToString();
                        string CompanySName = objEmpTable.Rows[0]["CompanySName"].ToString();
                        string DepartmentSName = objEmpTable.Rows[0]["DepartmentSName"].ToString();
                        // DBNull ids become empty strings, so the report shows blanks rather than
                        // a null marker.
                        string VoterIdNo = ""; if (objEmpTable.Rows[0]["VoterIdNo"] != DBNull.Value) VoterIdNo = objEmpTable.Rows[0]["VoterIdNo"].ToString();
                        string PANNo = ""; if (objEmpTable.Rows[0]["PANNo"] != DBNull.Value) PANNo = objEmpTable.Rows[0]["PANNo"].ToString();
                        string UIDNo = ""; if (objEmpTable.Rows[0]["UIDNo"] != DBNull.Value) UIDNo = objEmpTable.Rows[0]["UIDNo"].ToString();

                        // The date loop follows the selected range, so a day with no attendance
                        // row adds nothing and gets no day row.
                        for (DateTime dtDate = dtp_FromDate.SelectedDate.Value.Date; dtDate <= dtp_ToDate.SelectedDate.Value.Date; dtDate = dtDate.AddDays(1))
                        {
                            // Rows are selected one date at a time, so the day rows are added in
                            // date order even if the source table is ordered differently.
                            DataRow[] objAttendenceDataRows = objEmpTable.Select(" AttendanceDate='" + dtDate.ToString("yyyy-MM-dd") + "'");
                            foreach (DataRow drTModified in objAttendenceDataRows)
                            {
                                // Present and Absent are added for every row before the status
                                // checks. The holiday and weekly-off presence collected below is
                                // subtracted afterwards.
                                PresentDays += Convert.ToDouble(drTModified["Present"]);
                                AbsentDays += Convert.ToDouble(drTModified["Absent"]);
                                string TmpAttStatusCode = drTModified["StatusCode"].ToString();
                                // HO and WO status codes are counted as non-working days. Flagged
                                // holidays and weekly offs that carry other codes add their
                                // Present value to the holiday-present or weekly-off-present
                                // totals, which are removed from PresentDays below.
                                if (TmpAttStatusCode.Equals("HO"))
                                {
                                    HolidayDays++;
                                }
                                else if (TmpAttStatusCode.Equals("WO"))
                                {
                                    WeeklyOffDays++;
                                }
                                else if (Convert.ToBoolean(drTModified["IsonSpecialOff"]))
                                {
                                    SpecialOffDays++;
                                }
                                else if (Convert.ToBoolean(drTModified["Holiday"]))
                                {
                                    HolidayPresentDays += Convert.ToDouble(drTModified["Present"]);
                                }
                                else if (Convert.ToBoolean(drTModified["WeeklyOff"]))
                                {
                                    WeeklyPresentDays += Convert.ToDouble(drTModified["Present"]);
                                }

                                // Duration and OverTime are minute counts. They are summed here
                                // and formatted as hours and minutes only after the loop.
                                TotalDuration += Convert.ToInt32(drTModified["Duration"]);
                                TotalOT += Convert.ToInt32(drTModified["OverTime"]);
                                int LateBy = Convert.ToInt32(drTModified["LateBy"]);
                                int EarlyBy = Convert.ToInt32(drTModified["EarlyBy"]);

                                // LeaveStatus is the fraction of the day spent on leave, so a
                                // half-day leave adds 0.5 to the leave total.
                                if (Convert.ToBoolean(drTModified["IsOnLeave"]))
                                {
                                    RealLeaveLavedTaken += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                TotalLate += (LateBy);
                                TotalEarly += (EarlyBy);
                                // The day counters grow by one for each row with any positive late
                                // or early minutes. For example, 5, 0 and 12 late minutes give a
                                // total of 17 minutes over 2 days.
                                if (LateBy > 0) TotalLateDays++;
                                if (EarlyBy > 0) TotalEarlyDays++;

                                string FormulaString = drTModified["TotalDurationFormula"].ToString();

                                // A DBNull total counts as zero minutes. This value is used only
                                // by the "OutTime- InTime" branch below.
                                int CalculatedTime = (drTModified["TotalDuration"] != DBNull.Value) ? Convert.ToInt16(drTModified["TotalDuration"]) : 0;
                                // The duration total depends on the category formula.
                                // "WorkDuration+OT" adds duration and OT. "OutTime- InTime" uses
                                // the stored total only when an out punch exists. Any other
                                // formula adds nothing.
                                if (FormulaString == "WorkDuration+OT")
                                {
                                    TotalDurationWithOT = TotalDurationWithOT + Convert.ToInt32(drTModified["OverTime"]) + Convert.ToInt32(drTModified["Duration"]);
                                }
                                else if (FormulaString == "OutTime- InTime" && (drTModified["OutTime"].ToString() != "00:00"))
                                {
                                    TotalDurationWithOT += CalculatedTime;
                                }

                                // Each attendance row becomes one cell of the matrix. TypeName is
                                // the day label and TypeCount is that day's status code.
                                MonthlySummaryReportRow objReportRow = objMonthlySummaryReportDataTable.NewMonthlySummaryReportRow();
                                objReportRow.EmployeeCode = EmployeeCode;
                                objReportRow.StringCode = StringCode;
                                objReportRow.Designation = Designation;
                                objReportRow.EmployementType = EmployementType;
                                objReportRow.Location = Location;
                                objReportRow.Grade = Grade;
                                objReportRow.Team = Team;
                                objReportRow.CategorySName = CategorySName;
                                objReportRow.EmployeeName = EmployeeName;
                                objReportRow.CategorySName = CategorySName;
                                objReportRow.CompanyFName = CompanyFName;
                                objReportRow.CompanySName = CompanySName;
                                objReportRow.DepartmentSName = DepartmentSName;
                                // The weekday name is cut to three letters. Day 05 falling on a
                                // Tuesday gives "05-Tue".
                                objReportRow.TypeName = dtDate.ToString("dd") + "-" + dtDate.DayOfWeek.ToString().Substring(0, 3);
                                objReportRow.TypeCount = drTModified["StatusCode"].ToString();
                                objMonthlySummaryReportDataTable.AddMonthlySummaryReportRow(objReportRow);

                            }
                        }
                        // Presence on holidays and weekly offs is removed so the Present total
                        // only counts working days. For example, 22 present with 1 on a holiday
                        // and 2 on weekly offs gives 19.
                        PresentDays = PresentDays - HolidayPresentDays - WeeklyPresentDays;
                        // Pay days are the total days minus absences. For 31 days with 3 absent,
                        // that gives 28.
                        double PayDays = TotalDays - AbsentDays - LWPDays;
                        // The totals are formatted once here. They are written into the fixed
                        // total rows further down.
                        string TotalMinutes = ConvertMinuteToProperFormat(TotalDuration);
                        string TotalOTInMinP = ConvertMinuteToProperFormat(TotalOT);
                        string TotalLateInMin = ConvertMinuteToProperFormat(TotalLate);
                        string TotalEarlyInMin = ConvertMinuteToProperFormat(TotalEarly);
                        string TotalDurationWithOTInMin = ConvertMinuteToProperFormat(TotalDurationWithOT);

                        // A leave-type row is added for every non-blank type in the distinct list,
                        // even when this employee never took that type. The count for such a row
                        // is 0.
                        foreach (DataRow dr in dt.Rows)
                        {

                            string LeaveType = dr["LeaveType"].ToString();
                            if (!string.IsNullOrWhiteSpace(LeaveType))
                            {
                                MonthlySummaryReportRow objReportRow = objMonthlySummaryReportDataTable.NewMonthlySummaryReportRow();
                                objReportRow.EmployeeCode = EmployeeCode;
                                objReportRow.StringCode = StringCode;
                                objReportRow.Designation = Designation;
                                objReportRow.EmployementType = EmployementType;
                                objReportRow.Location = Location;
                                objReportRow.Grade = Grade;
                                objReportRow.Team = Team;
                                objReportRow.CategorySName = CategorySName;
                                objReportRow.EmployeeName = EmployeeName;
                                objReportRow.CategorySName = CategorySName;
                                objReportRow.CompanyFName = CompanyFName;
                                objReportRow.CompanySName = CompanySName;
                                objReportRow.DepartmentSName = DepartmentSName;
                                string LeaveExpression = "IsOnLeave=1";

                                // Comp-off rows are marked by IsOnCompOff instead of IsOnLeave, so
                                // the COFF type uses a different flag.
                                if (LeaveType == "COFF")
                                {
                                    LeaveExpression = "IsOnCompOff=1";
                                }

                                // The select runs on the full attendance table but includes the
                                // employee id, so only this employee's rows are counted.
                                DataRow[] drTModifiedfinal = objAttendanceLogsDataTable.Select("EmployeeId=" + EmployeeId + " and LeaveType='" + LeaveType + "' and " + LeaveExpression);
                                double count = 0;
                                foreach (var drTModified in drTModifiedfinal)
                                {
                                    
                                    // Leave fractions are summed, so two half-day leaves of one
                                    // type give a count of 1.
                                    count += Convert.ToDouble(drTModified["LeaveStatus"]);

                                }
                                objReportRow.TypeName = LeaveType;
                                objReportRow.TypeCount = count.ToString();
                                objMonthlySummaryReportDataTable.AddMonthlySummaryReportRow(objReportRow);
                            }
                        }


                        // Only i = 1, 2, 3, 5 and 7 add rows. The other values skip, so the totals
                        // appear in a fixed order: Present, Absent, Holiday, Weekly Off,
                        // Travelling.
                        for (int i = 1; i <= 7; i++)
                        {
                            // Every total row repeats the employee fields because the matrix
                            // report groups on them. A row with blank fields would land in a
                            // different group.
                            MonthlySummaryReportRow objReportRow = objMonthlySummaryReportDataTable.NewMonthlySummaryReportRow();
                            objReportRow.EmployeeCode = EmployeeCode;
                            objReportRow.StringCode = StringCode;
                            objReportRow.Designation = Designation;
                            objReportRow.EmployementType = EmployementType;
                            objReportRow.Location = Location;
                            objReportRow.Grade = Grade;
                            objReportRow.Team = Team;
                            objReportRow.CategorySName = CategorySName;
                            objReportRow.EmployeeName = EmployeeName;
                            objReportRow.CategorySName = CategorySName;
                            objReportRow.CompanyFName = CompanyFName;
                            objReportRow.CompanySName = CompanySName;
                            objReportRow.DepartmentSName = DepartmentSName;

                            if (i == 1)
                            {
                                objReportRow.TypeName = "Present";
                                objReportRow.TypeCount = Convert.ToString(PresentDays);
                            }
                            else if (i == 2)
                            {
                                objReportRow.TypeName = "Absent";
                                objReportRow.TypeCount = Convert.ToString(AbsentDays);
                            }
                            else if (i == 3)
                            {
                                objReportRow.TypeName = "Holiday";
                                objReportRow.TypeCount = Convert.ToString(HolidayDays);
                            }
                            else if (i == 5)
                            {
                                objReportRow.TypeName = "Weekly Off";
                                objReportRow.TypeCount = Convert.ToString(WeeklyOffDays);
                            }
                            else if (i == 7)
                            {
                                objReportRow.TypeName = "Travelling";
                                objReportRow.TypeCount = Convert.ToString(SpecialOffDays);
                            }
                            else
                            {
                                continue;
                            }
                            objMonthlySummaryReportDataTable.AddMonthlySummaryReportRow(objReportRow);
                        }

                        // Only i = 1 to 5 and 7 add rows. The value 6 is skipped, which leaves the
                        // order OT, Duration, EarlyBy, LateBy, T. Leave, PayDys.
                        for (int i = 1; i <= 7; i++)
                        {
                            MonthlySummaryReportRow objReportRow = objMonthlySummaryReportDataTable.NewMonthlySummaryReportRow();
                            objReportRow.EmployeeCode = EmployeeCode;
                            objReportRow.StringCode = StringCode;
                            objReportRow.Designation = Designation;
                            objReportRow.EmployementType = EmployementType;
                            objReportRow.Location = Location;
                            objReportRow.Grade = Grade;
                            objReportRow.Team = Team;
                            objReportRow.CategorySName = CategorySName;
                            objReportRow.EmployeeName = EmployeeName;
                            objReportRow.CategorySName = CategorySName;
                            objReportRow.CompanyFName = CompanyFName;
                            objReportRow.CompanySName = CompanySName;
                            objReportRow.DepartmentSName = DepartmentSName;

                            if (i == 1)
                            {
                                objReportRow.TypeName = "OT";
                                objReportRow.TypeCount = TotalOTInMinP;
                            }
                            else if(i == 2)
                            {
                                objReportRow.TypeName = "Duration";
                                objReportRow.TypeCount = TotalDurationWithOTInMin;
                            }
                            else if (i == 3)
                            {
                                objReportRow.TypeName = "EarlyBy";
                                objReportRow.TypeCount = TotalEarlyInMin;
                            }
                            else if (i == 4)
                            {
                                objReportRow.TypeName = "LateBy";
                                objReportRow.TypeCount = TotalLateInMin;
                            }
                            else if (i == 5)
                            {
                                objReportRow.TypeName = "T. Leave";
                                objReportRow.TypeCount = Convert.ToString(RealLeaveLavedTaken);
                            }
                            else
                            if (i == 7)
                            {
                                objReportRow.TypeName = "PayDys";
                                objReportRow.TypeCount = Convert.ToString(PayDays);
                            }
                            else
                            {
                                continue;
                            }
                            objMonthlySummaryReportDataTable.AddMonthlySummaryReportRow(objReportRow);
                        }
                    }
                }
            }
        }
        // Each employee in the returned table contributes day rows first, then leave-type rows,
        // then the five status totals and the six time and leave totals. The DataView in the
        // caller only sorts them by employee.
        return objMonthlySummaryReportDataTable;
    }



    /// <summary>
    /// Builds one wide WorkDuration row per employee, with day columns and totals. How presence,
    /// absence and pay days are counted depends on these settings: whether weekly-off absences
    /// count as absent, whether weekly-off presence counts as present, and whether the category
    /// adds weekly-off and holiday presence to pay days.
    /// </summary>
    private WorkDurationDataTable GetWorkDurationDataTableDataTable(double TotalDays, string EmployeesIds, DataTable objTmpAttendanceLogsDataTable)
    {
        ShiftDAL ObjShiftDAL = new ShiftDAL();
        // This one shift record, fetched by the id from ShiftList.NoShift_DBNullValue, supplies
        // the shift and break times that are copied to every employee row below.
        ClassObj.Shift objShifts = ObjShiftDAL.GetShiftDetails((Int32)ShiftList.NoShift_DBNullValue);

        LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
        // The result is tested with Contains against an id wrapped in commas, so it is expected to
        // list the loss-of-pay ids in the form ",7,9,".
        string LOPLeaveTypeId = objLeaveTypeDAL.GetLOPLeaveTypeDetails();

        SettingsDAL objSettingsDAL = new SettingsDAL();
        // This flag decides whether absence on weekly offs and holidays counts as absent. It also
        // changes how the holiday and weekly-off day counters below treat absent rows.
        bool WOAinAbsentDays = objSettingsDAL.IsIncludeWOAInAbsent();
        // When this setting is on, two extra database calls run for every employee to fill the
        // leave-taken and leave-encashed columns.
        bool IsShowLeaveEncashSumryReport = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsShowLeaveEncashSumryReport", "");

        bool IsKeepWOPCountInPresentCount = objSettingsDAL.IsKeepWOPCountInPresentCount();

        WorkDurationDataTable objWorkDurationDataTable = new WorkDurationDataTable();
        // This counter drives the progress percent. It grows for every non-empty id, whether or
        // not that id has attendance rows.
        double dblWorkDurationRowCount = 0;
        progress.SecondaryPercent = 0;
        RadProgressArea1.HeaderText = "Collecting.... Report Data";

        // These three lookups turn the designation, employment type and grade ids stored on each
        // attendance row into display names.
        DesignationDAL objTmpDesignationDAL = new DesignationDAL();
        DataTable objDesignationDataTable = objTmpDesignationDAL.GetDesignations();

        EmploymentTypeDAL objTmpEmploymentTypeDAL = new EmploymentTypeDAL();
        DataTable objEmployementTypeDataTable = objTmpEmploymentTypeDAL.GetEmploymentType();

        GradeDAL objTmpGradeDAL = new GradeDAL();
        DataTable objTmpGradeDataTable = objTmpGradeDAL.GetGrade();

        Int32 RestrictedHoliday_LeaveTypeId = 0, LossOfPay_LeaveTypeId = 0, CompOff_LeaveTypeId = 0;

        // The first three leave types with an id above 5 are taken, in the order the query returns
        // them, for restricted holiday, loss of pay and comp-off. The query has no ORDER BY, so
        // that order decides which type ends up in which slot.
        string SQL = "Select * from LeaveTypes where LeaveTypeId>5 and recordstatus=1";
        DataGridDAL objTmpDataGridDAL = new DataGridDAL();
        DataTable objTmpLeaveTypes = objTmpDataGridDAL.getDataGridRecordsWithSQL(SQL, "");
        if (objTmpLeaveTypes.Rows.Count >= 1)
        {
            RestrictedHoliday_LeaveTypeId = Convert.ToInt16(objTmpLeaveTypes.Rows[0]["LeaveTypeId"]);
            if (objTmpLeaveTypes.Rows.Count >= 2)
            {
                LossOfPay_LeaveTypeId = Convert.ToInt16(objTmpLeaveTypes.Rows[1]["LeaveTypeId"]);
                if (objTmpLeaveTypes.Rows.Count >= 3)
                {
                    CompOff_LeaveTypeId = Convert.ToInt16(objTmpLeaveTypes.Rows[2]["LeaveTypeId"]);
                }
            }
        }

        // Columns are added to the caller's table so that ids can be replaced with display names.
        // The caller's table is changed by this step.
        objTmpAttendanceLogsDataTable.Columns.Add("DesignationsName", typeof(string));
        objTmpAttendanceLogsDataTable.Columns.Add("EmploymentTypeName", typeof(string));
        objTmpAttendanceLogsDataTable.Columns.Add("GradeName", typeof(string));

        // Each lookup scans every attendance row, so the cost grows with the number of lookup
        // entries times the number of attendance rows.
        foreach (DataRow drEmployee in objDesignationDataTable.Rows)
        {
            string DesignationId = drEmployee["DesignationId"].ToString();
            string DesignationsName = drEmployee["DesignationsName"].ToString();
            // The query is turned into a list before ForEach runs, because ForEach is a method of
            // List. It fills the new name column on every row whose id matches.
            var task = from row in objTmpAttendanceLogsDataTable.Rows.Cast<DataRow>()
                       where row["Designation"].ToString() == DesignationId
                       select row;

            task.ToList<DataRow>().ForEach(r => r.SetField<string>("DesignationsName", DesignationsName));
        }

        foreach (DataRow drEmployee in objEmployementTypeDataTable.Rows)
        {
            string EmploymentTypeId = drEmployee["EmploymentTypeId"].ToString();
            string EmploymentTypeName = drEmployee["EmploymentTypeName"].ToString();
            var task = from row in objTmpAttendanceLogsDataTable.Rows.Cast<DataRow>()
                       where row["EmployementType"].ToString() == EmploymentTypeId
                       select row;

            task.ToList<DataRow>().ForEach(r => r.SetField<string>("EmploymentTypeName", EmploymentTypeName));
        }

        foreach (DataRow drEmployee in objTmpGradeDataTable.Rows)
        {
            string GradeId = drEmployee["GradeId"].ToString();
            string GradeName = drEmployee["GradeName"].ToString();
            var task = from row in objTmpAttendanceLogsDataTable.Rows.Cast<DataRow>()
                       where row["Grade"].ToString() == GradeId
                       select row;

            task.ToList<DataRow>().ForEach(r => r.SetField<string>("GradeName", GradeName));
        }

        // A WorkDuration row is produced only for ids that have at least one attendance row. The
        // progress counter still counts every non-empty id.
        foreach (string EmployeeId in EmployeesIds.Split(','))
        {
            if (EmployeeId != "")
            {
                // A new row is created for every employee id, but it is only added when that
                // employee has attendance rows.
                WorkDurationRow objWorkDurationRow = objWorkDurationDataTable.NewWorkDurationRow();
                DataRow[] drs = objTmpAttendanceLogsDataTable.Select("EmployeeId=" + EmployeeId);

                if (drs.Count() > 0)
                {
                    // Copying the rows gives each per-date Select a small table that holds only
                    // this employee's rows. The copy keeps the name columns added above.
                    DataTable objEmpTable = drs.CopyToDataTable();
                    if (objEmpTable.Rows.Count > 0)
                    {
                        double PresentDays = 0;
                        double WorkingDays = 0;
                        double AbsentDays = 0;
                        double HolidayDays = 0;
                        double TravellingDays = 0;
                        double HolidayPresentDays = 0;
                        double WeeklyOffDays = 0;
                        double WeeklyPresentDays = 0;
                        double LWPDays = 0;
                        double PLLeaveCount = 0;
                        double CLLeaveCount = 0;
                        double SLLeaveCount = 0;
                        double OtherLeaveCount = 0;
                        double OtherLeaveCount1 = 0;
                        double OtherLeaveCount2 = 0;
                        double OtherLeaveCount3 = 0;
                        double CoffCount = 0;
                        double RHOCount = 0;
                        double LateComingCount = 0;
                        double EarlyGoingCount = 0;
                        double PresentCountME = 0;
                        double WeeklyOffCountME = 0;
                        double HolidayPresentCountME = 0;
                        
                        objWorkDurationRow.EmployeeCode = objEmpTable.Rows[0]["EmployeeCode"].ToString();
                        objWorkDurationRow.StringCode = objEmpTable.Rows[0]["StringCode"].ToString();
                        objWorkDurationRow.Gender = objEmpTable.Rows[0]["Gender"].ToString();
                        objWorkDurationRow.FatherName = objEmpTable.Rows[0]["FatherName"].ToString();
                        // 1900-01-01 is used when a date is null or cannot be parsed.
                        DateTime DOB = Convert.ToDateTime("1900-01-01");
                        DateTime DOJ = Convert.ToDateTime("1900-01-01");
                        DateTime DOR = Convert.ToDateTime("1900-01-01");
                        try
                        {
                            DOB = Convert.ToDateTime(objEmpTable.Rows[0]["DOB"]);

                        }
                        catch (Exception)
                        {

                        }
                        try
                        {
                            DOJ = Convert.ToDateTime(objEmpTable.Rows[0]["DOJ"]);

                        }
                        catch (Exception)
                        {

                        }
                        try
                        {
                            DOR = Convert.ToDateTime(objEmpTable.Rows[0]["DOR"]);
                        }
                        catch (Exception)
                        {

                        }

                        // This value holds the days after the leaving date and is subtracted from
                        // pay days below. It stays 0 when the leaving date is on or after the To
                        // date.
                        int CalculatedWorkingDays = 0;
                        // Days after the leaving date are deducted from pay days. For example, a
                        // DOR on the 25th with a To date on the 31st deducts 6 days.
                        if (DOR < dtp_ToDate.SelectedDate)
                        {
                            CalculatedWorkingDays = CalculatedWorkingDays + ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOR.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
                        }

                        int CalculatedWorkingDays1 = 0;
                        // Counts days from joining up to the To date, inclusive, and keeps the
                        // smaller of that value and TotalDays. For example, joining on the 10th
                        // with a To date on the 31st gives 22.
                        CalculatedWorkingDays1 = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOJ.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd")) + 1;
                        if (CalculatedWorkingDays1 < TotalDays)
                        {
                            WorkingDays = CalculatedWorkingDays1;
                        }
                        else { WorkingDays = TotalDays; }

                        // Age uses the raw DOB value rather than the parsed one above, measured
                        // against today's date rather than the report range.
                        int Age = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Year, objEmpTable.Rows[0]["DOB"].ToString(), DateTime.Now.ToString("yyyy-MM-dd"));

                        objWorkDurationRow.Age = Age.ToString();

                        // The leave-taken and leave-encashed figures come from the data access
                        // layer for the selected range, not from the attendance rows.
                        if (IsShowLeaveEncashSumryReport)
                        {
                            EmployeeLeaveEntryDAL objDAL = new EmployeeLeaveEntryDAL();
                            double LeaveTaken = objDAL.GetEmployeeAvailedLeaveCountByDate(objEmpTable.Rows[0]["EmployeeId"].ToString(), dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
                            objWorkDurationRow.LeaveTaken = LeaveTaken.ToString();

                            double LeaveEncashed = objDAL.GetEmployeeLeaveEncashCountByDate(objEmpTable.Rows[0]["EmployeeId"].ToString(), dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
                            objWorkDurationRow.LeaveEncashCount = LeaveEncashed.ToString();
                        }
                        // A code that cannot be read as a number becomes 0. Sorting on StringCode
                        // then NumericCode then puts such employees first within their string
                        // prefix.
                        try
                        {
                            objWorkDurationRow.NumericCode = Convert.ToInt64(objEmpTable.Rows[0]["NumericCode"]);
                        }
                        catch (Exception)
                        {
                            objWorkDurationRow.NumericCode = 0;
                        }

                        objWorkDurationRow.ShiftBeginTime = objShifts.BeginTime;
                        objWorkDurationRow.ShiftEndTime = objShifts.EndTime;
                        objWorkDurationRow.BreakBeginTime = objShifts.Break1BeginTime;
                        objWorkDurationRow.BreakEndTime = objShifts.Break1EndTime;
                        // Dates that fell back to the default are shown as 01-Jan-1900. A leaving
                        // date is blanked just below.
                        objWorkDurationRow.DOJ = DOJ.ToString("dd-MMM-yyyy");
                        objWorkDurationRow.DOR = DOR.ToString("dd-MMM-yyyy");
                        objWorkDurationRow.DOB = DOB.ToString("dd-MMM-yyyy");
                        // A DOR in year 3000 means there is no leaving date, so it is shown as
                        // blank.
                        if (DOR.Year == 3000)
                        {
                            objWorkDurationRow.DOR = "";
                        }

                        objWorkDurationRow.EmployeeName = objEmpTable.Rows[0]["EmployeeName"].ToString();
                        // These columns were added to the copied table by the lookup loops. A row
                        // whose id matched no lookup entry holds DBNull, and ToString turns it
                        // into an empty string.
                        objWorkDurationRow.Designation = objEmpTable.Rows[0]["DesignationsName"].ToString();
                        objWorkDurationRow.EmployementType = objEmpTable.Rows[0]["EmploymentTypeName"].ToString();
                        objWorkDurationRow.Grade = objEmpTable.Rows[0]["GradeName"].ToString();
                        // A DBNull flag counts as false, so the pay-day formula without weekly-off
                        // and holiday presence is used.
                        bool IsShow_WOP_HOPInPayDays = objEmpTable.Rows[0]["IsShow_WOP_HOPInPayDays"] != DBNull.Value && Convert.ToBoolean(objEmpTable.Rows[0]["IsShow_WOP_HOPInPayDays"]);
                        objWorkDurationRow.Location = objEmpTable.Rows[0]["Location"].ToString();
                        objWorkDurationRow.Team = objEmpTable.Rows[0]["Team"].ToString();
                        objWorkDurationRow.CategorySName = objEmpTable.Rows[0]["CategorySName"].ToString();
                        objWorkDurationRow.CategoryFName = objEmpTable.Rows[0]["CategoryName"].ToString();
                        objWorkDurationRow.CompanyFName = objEmpTable.Rows[0]["CompanyFName"].ToString();
                        objWorkDurationRow.CompanySName = objEmpTable.Rows[0]["CompanySName"].ToString();
                        objWorkDurationRow.DepartmentSName = objEmpTable.Rows[0]["DepartmentSName"].ToString();
                        objWorkDurationRow.VoterIdNo = objEmpTable.Rows[0]["VoterIdNo"] == DBNull.Value ? "" : objEmpTable.Rows[0]["VoterIdNo"].ToString();
                        objWorkDurationRow.PANNo = objEmpTable.Rows[0]["PANNo"] == DBNull.Value ? "" : objEmpTable.Rows[0]["PANNo"].ToString();
                        objWorkDurationRow.UIDNo = objEmpTable.Rows[0]["UIDNo"] == DBNull.Value ? "" : objEmpTable.Rows[0]["UIDNo"].ToString();
                        objWorkDurationRow.PermanentAddress = objEmpTable.Rows[0]["PermanentAddress"] == DBNull.Value ? "" : objEmpTable.Rows[0]["PermanentAddress"].ToString();
                        objWorkDurationRow.ResidentialAddress = objEmpTable.Rows[0]["ResidentialAddress"] == DBNull.Value ? "" : objEmpTable.Rows[0]["ResidentialAddress"].ToString();
                        // Every employee row points to the same head-office logo file under the
                        // application folder.
                        objWorkDurationRow.CompanyLogo = "File:\\\\" + AppDomain.CurrentDomain.BaseDirectory + "Company Logos\\HeadOffice.jpg";
                        // A photo is looked up by employee code under "Employee Photos", and a
                        // placeholder image is used when the file is missing.
                        if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "Employee Photos/" + objEmpTable.Rows[0]["EmployeeCode"].ToString() + ".jpg"))
                        {
                            objWorkDurationRow.EmployeePhoto = "file:///" + AppDomain.CurrentDomain.BaseDirectory + "Employee Photos/noPhoto.jpg";
                        }
                        else
                        {
                            objWorkDurationRow.EmployeePhoto = "file:///" + AppDomain.CurrentDomain.BaseDirectory + "Employee Photos/" + objEmpTable.Rows[0]["EmployeeCode"].ToString() + ".jpg";
                        }

                        // Every total is in minutes and is formatted as hours and minutes only
                        // when written to the row. TotalRecords is the sum of Duration.
                        double TotalRecords = 0;
                        double TotalOTMin = 0;
                        double TotalOT1 = 0;
                        double TotalOT2 = 0;
                        double TotalOT3 = 0;
                        double TotalLateByInMin = 0;
                        double TotalEarlyByInMin = 0;
                        double TotalDurationWithOTInMinutes = 0;
                        double TotalBreakHours = 0;

                        DateTime StartDateTime = dtp_FromDate.SelectedDate.Value.Date;
                        DateTime EndDateTime = dtp_ToDate.SelectedDate.Value.Date;
                        // DayCount counts dates, not rows. It grows once per date in the outer
                        // loop, so it always matches the DayN column for that date.
                        Int32 DayCount = 1;

                        for (; StartDateTime <= EndDateTime; StartDateTime = StartDateTime.AddDays(1))
                        {
                            // The day loop runs over every date so the day labels are written even
                            // when a day has no attendance row. The day columns only get values
                            // from ArrangeWorkduration when a row exists.
                            foreach (DataRow drTModified in objEmpTable.Select(" AttendanceDate='" + StartDateTime.ToString("yyyy-MM-dd") + "'"))
                            {

                                #region Present
                                // A full-day leave (LeaveStatus = 1) and a holiday never count as
                                // present. Weekly-off presence counts only when the setting keeps
                                // it in the present total.
                                if (!IsKeepWOPCountInPresentCount)
                                { if (Convert.ToDouble(drTModified["Present"]) > 0 && Convert.ToDouble(drTModified["LeaveStatus"]) != 1 && Convert.ToDouble(drTModified["WeeklyOff"]) != 1 && Convert.ToDouble(drTModified["Holiday"]) != 1) { PresentDays += Convert.ToDouble(drTModified["Present"]); } }

                                // With the setting on, only a full-day leave or a holiday stops a
                                // present value from counting. For example, Present 1 on a weekly
                                // off adds 1 here but nothing in the branch above.
                                if (IsKeepWOPCountInPresentCount)
                                { if (Convert.ToDouble(drTModified["Present"]) > 0 && Convert.ToDouble(drTModified["LeaveStatus"]) != 1 && Convert.ToDouble(drTModified["Holiday"]) != 1) { PresentDays += Convert.ToDouble(drTModified["Present"]); } }
                                #endregion Present

                                #region Absent
                                // Absence on a weekly off or a holiday counts only when the
                                // setting includes it. On ordinary days, absence counts unless a
                                // full-day leave or a weekly off applies.
                                if (Convert.ToDouble(drTModified["WeeklyOff"]) == 1 && Convert.ToDouble(drTModified["Absent"]) > 0) { if (WOAinAbsentDays) { AbsentDays += Convert.ToDouble(drTModified["Absent"]); } }
                                // The else-if belongs to this holiday check. For example, a
                                // holiday with Absent 1 and the setting off adds nothing, while an
                                // ordinary day with Absent 0.5 and LeaveStatus 0.5 adds 0.5.
                                if (Convert.ToDouble(drTModified["Holiday"]) == 1 && Convert.ToDouble(drTModified["Absent"]) > 0) { if (WOAinAbsentDays == true) { AbsentDays += Convert.ToDouble(drTModified["Absent"]); } }
                                else if (!(Convert.ToDouble(drTModified["LeaveStatus"]) == 1) && !(Convert.ToDouble(drTModified["WeeklyOff"]) == 1))
                                { AbsentDays += Convert.ToDouble(drTModified["Absent"]); }
                                #endregion

                                #region Leaves
                                string LeaveStatusCOde = drTModified["StatusCode"].ToString();
                                // Leave type ids 3, 4 and 5 go to the CL, PL and SL totals. Id 2
                                // with the comp-off flag and id 1 with the restricted-holiday flag
                                // go to their own totals. Any other leave is "other", and it also
                                // adds to loss-of-pay days if its id is in the comma-wrapped list.
                                if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == "4")
                                {
                                    PLLeaveCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == "3")
                                {
                                    CLLeaveCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == "5")
                                {
                                    SLLeaveCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else if (Convert.ToBoolean(drTModified["IsOnCompOff"]) && drTModified["LeaveTypeId"].ToString() == "2")
                                {
                                    CoffCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else if (Convert.ToBoolean(drTModified["IsOnRestrictedHoliday"]) && drTModified["LeaveTypeId"].ToString() == "1")
                                {
                                    RHOCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else if (Convert.ToBoolean(drTModified["IsOnLeave"]))
                                {
                                    OtherLeaveCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                                    // The id is wrapped in commas so that, for example, 1 does not
                                    // match inside ",11,".
                                    string LeaveTypeId = "," + drTModified["LeaveTypeId"].ToString() + ",";
                                    if (LOPLeaveTypeId.Contains(LeaveTypeId))
                                    {
                                        LWPDays += Convert.ToDouble(drTModified["LeaveStatus"]);
                                    }
                                }
                                else if ((Convert.ToBoolean(drTModified["Holiday"])) && (Convert.ToDouble(drTModified["Present"]) != 1) && (Convert.ToDecimal(drTModified["Absent"]) >= 0) && (!Convert.ToBoolean(drTModified["IsOnLeave"])))
                                {
                                    if (!WOAinAbsentDays && Convert.ToDecimal(drTModified["Absent"]) > 0)
                                    {
                                        HolidayDays++;
                                    }
                                    else if (Convert.ToDecimal(drTModified["Absent"]) == 0)
                                    {
                                        HolidayDays++;
                                    }
                                }
                                else
                                    if ((Convert.ToBoolean(drTModified["WeeklyOff"])) && (Convert.ToDouble(drTModified["Present"]) == 0.5) && (Convert.ToDecimal(drTModified["Absent"]) >= 0) && (!Convert.ToBoolean(drTModified["IsOnLeave"])) && WOAinAbsentDays == true)
                                {
                                    WeeklyPresentDays += Convert.ToDouble(drTModified["Present"]);
                                }
                                else
                                        if ((Convert.ToBoolean(drTModified["WeeklyOff"])) && (Convert.ToDouble(drTModified["Present"]) != 1) && (Convert.ToDecimal(drTModified["Absent"]) >= 0) && (!Convert.ToBoolean(drTModified["IsOnLeave"])))
                                {
                                    if ((!WOAinAbsentDays) && (Convert.ToDecimal(drTModified["Absent"]) > 0))
                                    { WeeklyOffDays++; }
                                    else if (Convert.ToDecimal(drTModified["Absent"]) == 0)
                                    { WeeklyOffDays++; }
                                }
                                else if ((Convert.ToBoolean(drTModified["Holiday"])))
                                {
                                    HolidayPresentDays += Convert.ToDouble(drTModified["Present"]);
                                }
                                else if ((Convert.ToBoolean(drTModified["WeeklyOff"])))
                                {
                                    WeeklyPresentDays += Convert.ToDouble(drTModified["Present"]);
                                }
                                else if ((Convert.ToBoolean(drTModified["IsonSpecialOff"])))
                                {
                                    TravellingDays += Convert.ToDouble(drTModified["IsonSpecialOff"]);
                                }
                                #endregion

                                #region OtherLeave
                                // A day can carry a second leave type with its own fraction in
                                // LeaveStatus2. That second leave is added to the same totals
                                // again.
                                if (drTModified["LeaveTypeId2"] != DBNull.Value && Convert.ToInt16(drTModified["LeaveTypeId2"]) > 0)
                                {

                                    if ((Convert.ToBoolean(drTModified["IsOnLeave"])) && drTModified["LeaveTypeId2"].ToString() == "4")
                                    {
                                        PLLeaveCount += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                    }
                                    else if ((Convert.ToBoolean(drTModified["IsOnLeave"])) && drTModified["LeaveTypeId2"].ToString() == "3")
                                    {
                                        CLLeaveCount += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                    }
                                    else if ((Convert.ToBoolean(drTModified["IsOnLeave"])) && drTModified["LeaveTypeId2"].ToString() == "5")
                                    {
                                        SLLeaveCount += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                    }
                                    else if (Convert.ToBoolean(drTModified["IsOnCompOff"]) && drTModified["LeaveTypeId2"].ToString() == "2")
                                    {
                                        CoffCount += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                    }
                                    else if (Convert.ToBoolean(drTModified["IsOnRestrictedHoliday"]) && drTModified["LeaveTypeId2"].ToString() == "1")
                                    {
                                        RHOCount += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                    }
                                    else if (Convert.ToBoolean(drTModified["IsOnLeave"]))
                                    {
                                        OtherLeaveCount += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                        string LeaveTypeId = "," + drTModified["LeaveTypeId2"].ToString() + ",";
                                        if (LOPLeaveTypeId.Contains(LeaveTypeId))
                                        {
                                            LWPDays += Convert.ToDouble(drTModified["LeaveStatus2"]);
                                        }
                                    }
                                }
                                #endregion OtherLeave

                                #region LeaveTypeHeader
                                // These totals use the types found from the LeaveTypes query
                                // above. A slot with no type found stays 0 and matches leave type
                                // id 0.
                                if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == RestrictedHoliday_LeaveTypeId.ToString())
                                {
                                    OtherLeaveCount1 += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else
                                    if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == LossOfPay_LeaveTypeId.ToString())
                                {
                                    OtherLeaveCount2 += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                else
                                        if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == CompOff_LeaveTypeId.ToString())
                                {
                                    OtherLeaveCount3 += Convert.ToDouble(drTModified["LeaveStatus"]);
                                }
                                #endregion LeaveTypeHeader

                                // Duration, LateBy and EarlyBy are converted without a DBNull
                                // check, so they must hold values. The OverTime columns and the
                                // break duration count as 0 when null.
                                TotalRecords += Convert.ToInt32(drTModified["Duration"]);
                                TotalOTMin += ((drTModified["OverTime"] != DBNull.Value) ? Convert.ToInt32(drTModified["OverTime"]) : 0);
                                TotalOT1 += ((drTModified["OverTime1"] != DBNull.Value) ? Convert.ToInt32(drTModified["OverTime1"]) : 0);
                                TotalOT2 += ((drTModified["OverTime2"] != DBNull.Value) ? Convert.ToInt32(drTModified["OverTime2"]) : 0);
                                TotalOT3 += ((drTModified["OverTime3"] != DBNull.Value) ? Convert.ToInt32(drTModified["OverTime3"]) : 0);
                                TotalBreakHours += ((drTModified["BreakHourDuration"] != DBNull.Value) ? Convert.ToInt32(drTModified["BreakHourDuration"]) : 0);
                                int LateByLossInMinutes = Convert.ToInt32(drTModified["LateBy"]);
                                int EarlyByLossInMinutes = Convert.ToInt32(drTModified["EarlyBy"]);
                                TotalLateByInMin += (LateByLossInMinutes);
                                TotalEarlyByInMin += (EarlyByLossInMinutes);
                                if (LateByLossInMinutes > 0) { LateComingCount++; }
                                if (EarlyByLossInMinutes > 0) { EarlyGoingCount++; }
                                // TotalDuration is read as a 16-bit value, so a single row can
                                // hold at most 32767 minutes.
                                int CalculatedTime = (drTModified["TotalDuration"] != DBNull.Value) ? Convert.ToInt16(drTModified["TotalDuration"]) : 0;

                                TotalDurationWithOTInMinutes += CalculatedTime;

                                // The day columns are filled from the current row. If two rows
                                // share a date, the later row overwrites the earlier one's values.
                                ArrangeWorkduration(DayCount.ToString(), StartDateTime.Date, drTModified, objWorkDurationRow);

                                // Punch records containing "ME" are counted separately for holiday
                                // and weekly-off presence. On ordinary days, records containing
                                // "ME" or "AttRegularize" are counted too, so the Basic report can
                                // remove them below.
                                if (!string.IsNullOrWhiteSpace(drTModified["ReportPunchRecords"].ToString()) && (drTModified["ReportPunchRecords"].ToString().Contains("ME") && Convert.ToBoolean(drTModified["Holiday"]) && Convert.ToDouble(drTModified["Present"]) > 0))
                                { HolidayPresentCountME++; }
                                else if (!string.IsNullOrWhiteSpace(drTModified["ReportPunchRecords"].ToString()) && (drTModified["ReportPunchRecords"].ToString().Contains("ME") && Convert.ToBoolean(drTModified["WeeklyOff"]) && Convert.ToDouble(drTModified["Present"]) > 0))
                                { WeeklyOffCountME++; }
                                else
                                    if (!string.IsNullOrWhiteSpace(drTModified["ReportPunchRecords"].ToString()))
                                {
                                    if (drTModified["ReportPunchRecords"].ToString().Contains("ME") || drTModified["ReportPunchRecords"].ToString().Contains("AttRegularize"))
                                    {
                                        if (Convert.ToDouble(drTModified["Present"]) > 0 && Convert.ToDouble(drTModified["LeaveStatus"]) != 1)
                                        {
                                            PresentCountME += Convert.ToDouble(drTModified["Present"]);
                                        }
                                    }
                                }

                            }
                            // Day columns are numbered by position in the range, not by day of the
                            // month, so Day1 is always the From date.
                            objWorkDurationRow["Day" + DayCount + ""] = StartDateTime.ToString("dd-MMM");
                            // The second label has no leading zero: day 5 on a Tuesday gives
                            // "5-Tue", while the first label gives "05" followed by the short
                            // month name.
                            objWorkDurationRow["Day" + DayCount + "Name"] = StartDateTime.ToString("d-ddd");
                            DayCount++;
                        }

                        // Only the Basic report removes presence counted from "ME" or regularized
                        // records.
                        if (drp_ReportType.Text == "Basic Report")
                        {
                            PresentDays = PresentDays - PresentCountME;
                            HolidayPresentDays = HolidayPresentDays - HolidayPresentCountME;
                            WeeklyPresentDays = WeeklyPresentDays - WeeklyOffCountME;
                        }

                        objWorkDurationRow.PresentCount = PresentDays.ToString();
                        objWorkDurationRow.AbsentCount = AbsentDays.ToString();
                        objWorkDurationRow.HolidayCount = HolidayDays.ToString();
                        objWorkDurationRow.HolidayPresentCount = HolidayPresentDays.ToString();
                        objWorkDurationRow.WeeklyOffCount = WeeklyOffDays.ToString();
                        objWorkDurationRow.WeeklyOffPresentCount = WeeklyPresentDays.ToString();
                        objWorkDurationRow.PLLeaveCount = PLLeaveCount.ToString();
                        objWorkDurationRow.CLLeaveCount = CLLeaveCount.ToString();
                        objWorkDurationRow.SLLeaveCount = SLLeaveCount.ToString();
                        objWorkDurationRow.OtherLeaveCount = OtherLeaveCount.ToString();
                        objWorkDurationRow.OtherLeave1Count = OtherLeaveCount1.ToString();
                        objWorkDurationRow.OtherLeave2Count = OtherLeaveCount2.ToString();
                        objWorkDurationRow.OtherLeave3Count = OtherLeaveCount3.ToString();
                        objWorkDurationRow.CoffCount = CoffCount.ToString();
                        objWorkDurationRow.RHOCount = RHOCount.ToString();
                        objWorkDurationRow.LateComingCount = LateComingCount.ToString();
                        objWorkDurationRow.EarlyGoingCount = EarlyGoingCount.ToString();
                        // Each total appears twice: as raw minutes for calculations in the report
                        // and as formatted hours and minutes for display.
                        objWorkDurationRow.TotalOTHours = ConvertMinuteToProperFormat(TotalOTMin);
                        objWorkDurationRow.TotalOTMins = TotalOTMin.ToString();
                        objWorkDurationRow.TotalLateByMins = TotalLateByInMin.ToString();
                        objWorkDurationRow.TotalEarlyByMins = TotalEarlyByInMin.ToString();
                        objWorkDurationRow.DurationInMins = TotalRecords.ToString();
                        objWorkDurationRow.TotalWorkDuration = ConvertMinuteToProperFormat(TotalRecords);
                        objWorkDurationRow.TotalDurationWithOTInMins = TotalDurationWithOTInMinutes.ToString();
                        objWorkDurationRow.TotalDurationWithOT = ConvertMinuteToProperFormat(TotalDurationWithOTInMinutes);
                        objWorkDurationRow.TotalOT1Hours = ConvertMinuteToProperFormat(TotalOT1);
                        objWorkDurationRow.TotalOT2Hours = ConvertMinuteToProperFormat(TotalOT2);
                        objWorkDurationRow.TotalOT3Hours = ConvertMinuteToProperFormat(TotalOT3);
                        // Total loss of pay counts absences and loss-of-pay leave together. For
                        // example, 2 absent days and 1 loss-of-pay day give 3.
                        objWorkDurationRow.TotalLOPDays = (AbsentDays + LWPDays).ToString();
                        objWorkDurationRow.LoseOfPayCount = LWPDays.ToString();
                        objWorkDurationRow.PresentCountME = PresentCountME.ToString();
                        objWorkDurationRow.HolidayCountME = HolidayPresentCountME.ToString();
                        objWorkDurationRow.WeeklyOffCountME = WeeklyOffCountME.ToString();
                        // Pay days are the counted working days minus absences, loss-of-pay days
                        // and days after leaving. For example, 31 - 2 - 1 - 0 = 28. When the
                        // category flag is on, presence on weekly offs and holidays is added back.
                        objWorkDurationRow.PayDays = (WorkingDays - AbsentDays - LWPDays - CalculatedWorkingDays).ToString();
                        // With the category flag on, the earlier example becomes 31 - 2 - 1 - 0 +
                        // 2 weekly-off present + 1 holiday present = 31.
                        if (IsShow_WOP_HOPInPayDays) objWorkDurationRow.PayDays = (WorkingDays - AbsentDays - LWPDays - CalculatedWorkingDays + WeeklyPresentDays + HolidayPresentDays).ToString();
                        // The total adds PL, CL, SL, other leave and comp-off. Restricted-holiday
                        // days and the three slot totals are not added, and the slot totals are
                        // already part of other leave.
                        objWorkDurationRow.TotalLeaveCount = (PLLeaveCount + CLLeaveCount + SLLeaveCount + OtherLeaveCount + CoffCount).ToString();

                        // Regular OT is total OT minus the early-leaving minutes. For example, 300
                        // - 45 gives 255 minutes, which shows as "04:15".
                        double CalculatedOT = TotalOTMin - TotalEarlyByInMin;
                        objWorkDurationRow.RegularOT = " Total Regular OT - " + ConvertMinuteToProperFormat(CalculatedOT) + " (Hrs.)";

                        // The description string repeats the main totals in one sentence so that a
                        // report layout can show them as a single text box.
                        objWorkDurationRow.Descriptions = "Total Present - " + PresentDays.ToString() + " Total Absent - " + AbsentDays.ToString() + " Total Leave Taken - " + objWorkDurationRow.TotalLeaveCount + " Total Weekly Off Present - " + WeeklyPresentDays.ToString() + " Total Duration - " + ConvertMinuteToProperFormat(TotalRecords) + " Total T.Duration - " + ConvertMinuteToProperFormat(TotalDurationWithOTInMinutes) + " Total Over Time - " + ConvertMinuteToProperFormat(TotalOTMin) + " Total LateBy - " + ConvertMinuteToProperFormat(TotalLateByInMin) + " (Hrs.) Total EarlyBy - " + ConvertMinuteToProperFormat(TotalEarlyByInMin) + " (Hrs.) Total Break Duration - " + ConvertMinuteToProperFormat(TotalBreakHours) + " (Hrs.)";
                        // Convert.ToInt32 rounds to the nearest even whole number on a tie, so 2.5
                        // travelling days are stored as 2.
                        objWorkDurationRow.TotalODCount = Convert.ToInt32(TravellingDays);
                        objWorkDurationDataTable.AddWorkDurationRow(objWorkDurationRow);
                    }
                }
                // The counter grows for every non-empty id, including ids with no rows, so the
                // percentage tracks the position in the id list.
                dblWorkDurationRowCount++;
                // Progress is based on the number of split entries, including any empty trailing
                // one.
                Int32 Percentagedone = (Int32)((dblWorkDurationRowCount / EmployeesIds.Split(',').Length) * 100);
                progress.SecondaryPercent = Percentagedone;
                progress.CurrentOperationText = "Collecting Report Data.." + Percentagedone + " %";
                progress.TimeEstimated = (100 - Percentagedone) * 100;
            }
        }
        return objWorkDurationDataTable;
    }

    /// <summary>
    /// Moves to the employee picker on the server side, passing this report's name and the current
    /// ReportType. The ReportType query value must be present, because ToString is called on it
    /// directly.
    /// </summary>
    protected void lnk_SelectMultipleEmployee_OnClick(object sender, EventArgs e)
    {
        Server.Transfer("FilterEmployees.aspx?Report=MonthlyAttendanceReport&ReportType=" + Request.QueryString["ReportType"].ToString());
    }
    /// <summary>
    /// Formats a minute total as hours and minutes, with each part padded to at least two digits.
    /// Hours are not wrapped at 24, so 1505 minutes gives "25:05" and 6000 gives "100:00". The
    /// input is rounded to a whole minute first: 59.6 becomes 60 and gives "01:00". A negative
    /// total gives "00:" followed by the signed number, for example "00:-5".
    /// </summary>
    public string ConvertMinuteToProperFormat(double minuteInDouble)
    {
        string Result;
        // Convert.ToInt64 rounds a tie to the nearest even number, so 2.5 becomes 2 and 3.5
        // becomes 4 before formatting.
        Int64 minInt64 = Convert.ToInt64(minuteInDouble);
        if (minInt64 >= 60)
        {
            // Integer division drops the remainder. For example, 125 minutes gives hour 2.
            var hour = minInt64 / 60;

            // The minute part is the remainder after removing whole hours. For 125 minutes the
            // hour is 2 and the minute is 125 - 120 = 5, so the result is "02:05".
            Result = hour.ToString().PadLeft(2, '0') + ":" + (minInt64 - (minInt64 / 60 * 60)).ToString().PadLeft(2, '0');
        }
        else
        {
            // Below 60 minutes, a single digit gets an extra zero, so 7 gives "00:07" and 42 gives
            // "00:42".
            if (minInt64 < 10)
                Result = "00:0" + minInt64.ToString();
            else
                Result = "00:" + minInt64.ToString();
        }
        return Result;
    }

    /// <summary>
    /// The report viewer opens in a pop-up window named popup_window and reads its data from the
    /// session. Both openers register under the same script key, so only one of them can run per
    /// response.
    /// </summary>
    private void OpenWindow()
    {
        string url = "ReportViewer.aspx";
        string s = "window.open('" + url + "', 'popup_window');";
        ClientScript.RegisterStartupScript(this.GetType(), "script", s, true);
    }

    /// <summary>
    /// Opens the CSV download page under the same window name as the report viewer. An open report
    /// pop-up is therefore reused instead of a second window being opened. The download page finds
    /// the file through the session object stored just before.
    /// </summary>
    private void OpenNewWindow()
    {
        string url = "ExcelExportReport.aspx";
        string s = "window.open('" + url + "', 'popup_window');";
        ClientScript.RegisterStartupScript(this.GetType(), "script", s, true);
    }


    /// <summary>
    /// Writes a CSV with one line per employee to a file whose name is unique for each export.
    /// </summary>
    public void ExportToExcel()
    {
        // The session user decides whether an admin with no filters ticked gets the date-only
        // attendance condition in the single-table query.
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        SettingsDAL objSettingsDAL = new SettingsDAL();
        string IsSingleAttTable = objSettingsDAL.GetSettingsScaler("MasterSettings", "IsSingleAttTable", "");

        DatabaseSettingsDAL objDatabaseSettingsDAL = new DatabaseSettingsDAL();
        string DatabaseType = objDatabaseSettingsDAL.GetDatabaseType();
        DataTable objAttendanceLogsDataTable = new DataTable();
        DataGridDAL objDataGridDAL = new DataGridDAL();

        WorkDurationDataTable objWorkDurationDataTable = new WorkDurationDataTable();

        // The click handler has already made both checks before calling this method, so they only
        // take effect if ExportToExcel is called from elsewhere.
        if (dtp_FromDate.SelectedDate.Value.Date > dtp_ToDate.SelectedDate.Value.Date)
        {
            MessageBox("From Date should not be greater than To Date.");
            return;
        }

        if (ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) > 31)
        {
            MessageBox("This report can be generated for maximum 31 days.");
            return;
        }

        // Both end dates are counted. This count caps the working days for employees who joined
        // before the range.
        double DayCount = ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value) + 1;

        // The ORDER BY is part of the filter string for the generic path. In the single-table SQL
        // path this variable is replaced before use.
        string FilterExpression = "AttendanceLogs.EmployeeId in(" + EmployeeIds + ") and AttendanceDate between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " # order by AttendanceLogs.EmployeeId,AttendanceDate";
        if (DatabaseType == "SQL Server")
        {
            if (dtp_FromDate.SelectedDate.Value.ToString("M_yyyy") == dtp_ToDate.SelectedDate.Value.ToString("M_yyyy"))
            {
                string TableName = ((IsSingleAttTable == "1") ? "AttendanceLogs" : "AttendanceLogs_" + dtp_FromDate.SelectedDate.Value.ToString("M_yyyy"));

                // This replaces the generic filter, which carries its own ORDER BY, with a plain
                // condition. The single-table SQL adds its own ordering at the end.
                FilterExpression = "EmployeeId in(" + EmployeeIds + ") and AttendanceDate between '" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "'";

                if (!chk_CustomFilter.Checked && !chk_FilterEmployee.Checked && objSystemUser.IsAdmin == 1)
                {
                    FilterExpression = " AttendanceDate between '" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "'";
                }
                string SQL = @"WITH    CTE1   AS (  select * from " + TableName + @" where " + FilterExpression + "), "
                         + @"CTE2 as (Select * from Employees where RecordStatus=1 and " + EmployeeFilterExpression + @")  SELECT AttendanceLogId, AttendanceDate,CTE2.EmployeeId,EmployeeName,CTE2.FatherName,CompanyAddress,BankAccountNumber,ESINo,PFNo,PANNo,CTE2.Email as Email,SalaryStructureId, EmployeeCode,StringCode,ReportTo,NumericCode,Designation,EmployementType,LocationCode as Location,Grade,Team,UIDNo,InTimeDateTime,OutTimeDateTime,PANNo,UANNo,VoterIdNo,CategorySName,CategoryName,TotalDurationFormula,TotalDuration,ActualHourInTime,ActualHourOutTime,ActualHourWorked, InTime, OutTime,CTE1.ShiftDuration,IsPartialDay, Duration, LateBy, EarlyBy, IsOnLeave,IsOnCompOff,IsOnRestrictedHoliday,LeaveTypeId, LeaveType, LeaveDuration, LeaveRemarks,LeaveStatus, IsonSpecialOff,IsOnRestrictedHoliday, SpecialOffType, SpecialOffRemark, WeeklyOff, Holiday,CompOff, PunchRecords,ReportPunchRecords,CompOff, PunchDirections,PunchDevicesName,Present, Absent,DailyLateLOP,DailyEarlyLOP, CTE1.Status as AttStatus, StatusCode,DetailedStatusCode,DetailedStatus, P1Status, P2Status, P3Status, OverTime, OverTimeE, MissedOutPunch, MissedInPunch,LateByAdjustment,LateComEarlygoingAdjustment,OverTime1,LeaveTypeId2,LeaveStatus2,OverTime2,OverTime3,TotalDurationInHHMM,DeductedBreakDuration,LateGoingInHHMM,EarlyComingInHHMM,EarlyByAdjustment, CTE1.Remarks as AttRemarks,SMSFlag, Companies.CompanyId,CompanyFName, CompanySName, CTE2.DepartmentId, DepartmentSName, Categories.CategoryId, Categories.IsShow_WOP_HOPInPayDays, CategorySName,IsDeductBreakHourFromD, Devices.DeviceId as InDeviceId, Devices.DeviceSName as InDeviceName,Devices.DeviceLocation as InDeviceLocation, Devices_1.DeviceId as OutDeviceId, Devices_1.DeviceSName as OutDeviceName,Devices_1.DeviceLocation as OutDeviceLocation, Shifts.ShiftId,ShiftName,FlexiShiftDuration, ShiftCode,Shifts.BeginTime,Shifts.EndTime,PartialDayBeginTime,PartialDayEndTime,Break1,Break2,Break1BeginTime,Break2BeginTime,Break1EndTime,Break2EndTime, Gender, Designation, DOJ, DOR, DOC, EmployeeCodeInDevice, EmployementType, CTE2.Status, DOB, CTE2.RecordStatus, Location, Grade, Team,Break1InTime,Break1OutTime,BreakHourDuration,PermanentAddress,ResidentialAddress,DurationHHMM,OverTimeHHMM,P1InTime,P1OutTime,P1Duration,P2InTime,P2OutTime,P2Duration FROM ((((((((CTE1 INNER JOIN CTE2 ON CTE1.EmployeeId = CTE2.EmployeeId) INNER JOIN Categories ON CTE2.CategoryId = Categories.CategoryId) INNER JOIN Companies ON CTE2.CompanyId = Companies.CompanyId) INNER JOIN Departments ON CTE2.DepartmentId = Departments.DepartmentId) INNER JOIN Devices ON CTE1.InDeviceId = Devices.DeviceId) INNER JOIN Devices Devices_1 ON CTE1.OutDeviceId = Devices_1.DeviceId) INNER JOIN Shifts ON CTE1.ShiftId = Shifts.ShiftId) INNER JOIN Zones ON Companies.ZoneId = Zones.ZoneId) INNER JOIN Locations ON CTE2.Location = Locations.LocationId  order by CTE1.EmployeeId,AttendanceDate";
                SQL = SQL.Replace("=true ", "=1 ").Replace("= true ", "= 1 ");
                SQL = SQL.Replace("=false", "=0 ").Replace("=false", "=0 ");
                DataGridDAL objDatabaseLayler = new DataGridDAL();
                objDatabaseLayler.eTime_FillDataTable(SQL, "", objAttendanceLogsDataTable, "");
            }
            else
                objAttendanceLogsDataTable = objDataGridDAL.getDataGridRecords("AttendanceLogs", FilterExpression, dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");
        }
        else
        {
            objAttendanceLogsDataTable = objDataGridDAL.getDataGridRecords("AttendanceLogs", FilterExpression, dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");
        }

        StringBuilder sb = new StringBuilder();

        if (objAttendanceLogsDataTable.Rows.Count == 0)
        {
            MessageBox("No Attendance logs exists.");
            return;
        }

        string FileHeader = "";
        // Replace changes every occurrence of "Employee", so both "Employee Code" and "Employee
        // Name" take the configured word. With "Staff" they become "Staff Code" and "Staff Name".
        // The header ends with a comma, matching the data lines.
        FileHeader = "Employee Code,Employee Name,Present Days,Absent Days,PayDays,Normal Working Hours,OT Hours,CL,PL,SL,Other Leave,CompOff,RestrictedHoliday,Total Leave,Late Coming Days,Late Coming Hours,Early Going Days,Early Going Hours,Weekly Off,Weekly Off Present,Holiday,Holiday Present,".Replace("Employee", ConfigurationManager.AppSettings["EmployeeCustomText"]);

        sb.AppendLine(FileHeader);
        // RowCount is reset for each employee and counts that employee's rows. It does not affect
        // the CSV content.
        Int64 RowCount = 1;
        double TotalRecordCount = 0;
        progress.SecondaryPercent = 0;
        RadProgressArea1.HeaderText = "Collecting.... Report Data";
        // The same split array drives both the loop and the progress total, so empty entries are
        // counted in the total as well.
        string[] EmployeesIdArray = EmployeeIds.Split(',');
        foreach (string EmployeeId in EmployeesIdArray)
        {
            if (EmployeeId != "")
            {
                RowCount = 1;

                WorkDurationRow objWorkDurationRow = objWorkDurationDataTable.NewWorkDurationRow();

                // The rows keep the order of the query, which sorts by employee and date, so the
                // first row supplies the employee's code, name and dates.
                DataRow[] drs = objAttendanceLogsDataTable.Select("EmployeeId=" + EmployeeId);
                if (drs.Length > 0)
                {
                    double PresentDays = 0;
                    double AbsentDays = 0;
                    double HolidayDays = 0;
                    double HolidayPresentDays = 0;
                    double WeeklyOffDays = 0;
                    double WeeklyPresentDays = 0;

                    double AnnualLeave = 0;
                    double CLLeave = 0;
                    double SLLeave = 0;
                    double CompOff = 0;
                    double Restricted = 0;
                    double OtherLeave = 0;

                    double TotalDuration = 0;
                    double OT = 0;
                    double LateBy = 0;
                    double EarlyBy = 0;
                    double totalLatebyMinutes = 0;
                    double totalEarlybyMinutes = 0;

                    // A missing DOR or DOJ is treated as 3000-01-01. A missing DOJ then makes the
                    // days-since-joining count negative, which becomes the working-day count.
                    string DOR = (drs[0]["DOR"] == DBNull.Value) ? "3000-01-01" : Convert.ToDateTime(drs[0]["DOR"]).ToString("yyyy-MM-dd");
                    string DOJ = (drs[0]["DOJ"] == DBNull.Value) ? "3000-01-01" : Convert.ToDateTime(drs[0]["DOJ"]).ToString("yyyy-MM-dd");
                    double CalculatedWorkingDays = 0;
                    int CalculatedWorkingDays1 = 0;
                    // For example, joining on the 10th with a To date on the 31st gives 22, which
                    // is below 31 and so becomes the working-day count. Joining before the range
                    // gives the full DayCount.
                    CalculatedWorkingDays1 = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOJ, dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd")) + 1;
                    if (CalculatedWorkingDays1 < DayCount)
                    {
                        CalculatedWorkingDays = CalculatedWorkingDays1;
                    }
                    else { CalculatedWorkingDays = DayCount; }

                    int CalculatedWorkingDays2 = 0;

                    // This is the same leaving-date deduction as in the report builder. A leaving
                    // date on the 25th with a To date on the 31st deducts 6 days.
                    if (Convert.ToDateTime(DOR) < dtp_ToDate.SelectedDate)
                    {
                        CalculatedWorkingDays2 = CalculatedWorkingDays2 + ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOR, dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
                    }

                    FileHeader = "";
                    if (txt_Prefix.Text.Trim().Length > 0)
                    {
                        // The employee code is padded on the left with the prefix character up to
                        // the selected width. For example, width 6 with "0" turns "123" into
                        // "000123".
                        FileHeader = FileHeader + drs[0]["EmployeeCode"].ToString().PadLeft(Convert.ToInt32(drp_Prefix.Text), Convert.ToChar(txt_Prefix.Text)) + ",";
                    }
                    else
                    {
                        FileHeader = FileHeader + drs[0]["EmployeeCode"].ToString() + ",";
                    }
                    // Commas and quotes are removed from names so that a name cannot add or break
                    // CSV columns.
                    FileHeader = FileHeader + drs[0]["EmployeeName"].ToString().Replace(",", "").Replace("'", "") + ",";


                    double LostPayDayCount = 0;

                    // Each row is read once, in query order, with no per-date loop. Rows are not
                    // matched to dates here because no day columns are written.
                    foreach (DataRow drTModified in drs)
                    {
                        string TmpAttStatusCode = drTModified["StatusCode"].ToString();
                        PresentDays += Convert.ToDouble(drTModified["Present"]);
                        AbsentDays += Convert.ToDouble(drTModified["Absent"]);

                        // The leave chain here checks the general leave flag before comp-off and
                        // restricted holiday. A comp-off row whose IsOnLeave flag is also set is
                        // therefore counted as other leave in this export.
                        if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == "4")
                        {
                            AnnualLeave += Convert.ToDouble(drTModified["LeaveStatus"]);
                        }
                        else if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == "3")
                        {
                            CLLeave += Convert.ToDouble(drTModified["LeaveStatus"]);
                        }
                        else if (Convert.ToBoolean(drTModified["IsOnLeave"]) && drTModified["LeaveTypeId"].ToString() == "5")
                        {
                            SLLeave += Convert.ToDouble(drTModified["LeaveStatus"]);
                        }
                        else if (Convert.ToBoolean(drTModified["IsOnLeave"]))
                        {
                            OtherLeave += Convert.ToDouble(drTModified["LeaveStatus"]);
                            string LTypeID = drTModified["LeaveTypeId"].ToString();
                            // The leave type is looked up once per leave row to decide whether it
                            // is loss of pay.
                            LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
                            ClassObj.LeaveType objLeaveType = objLeaveTypeDAL.GetLeaveTypeDetails(Convert.ToInt16(LTypeID), "");

                            // Loss of pay is decided from the leave type's own IsLossOfPay flag,
                            // not from a list of ids as in the report builder.
                            if (Convert.ToBoolean(objLeaveType.IsLossOfPay))
                            {
                                LostPayDayCount += Convert.ToDouble(drTModified["LeaveStatus"]);
                            }
                        }
                        else if (Convert.ToBoolean(drTModified["IsOnCompOff"]) && drTModified["LeaveTypeId"].ToString() == "2")
                        {
                            CompOff += Convert.ToDouble(drTModified["LeaveStatus"]);
                        }
                        else if (Convert.ToBoolean(drTModified["IsOnRestrictedHoliday"]) && drTModified["LeaveTypeId"].ToString() == "1")
                        {
                            Restricted += Convert.ToDouble(drTModified["LeaveStatus"]);
                        }
                        else if (TmpAttStatusCode.Equals("H"))
                        {
                            HolidayDays++;
                        }
                        else if (TmpAttStatusCode.Equals("HO"))
                        {
                            HolidayDays++;
                        }
                        else if (TmpAttStatusCode.Equals("WO"))
                        {
                            WeeklyOffDays++;
                        }
                        else if (Convert.ToBoolean(drTModified["Holiday"]))
                        {
                            HolidayPresentDays += Convert.ToDouble(drTModified["Present"]);
                        }
                        else if (Convert.ToBoolean(drTModified["WeeklyOff"]))
                        {
                            WeeklyPresentDays += Convert.ToDouble(drTModified["Present"]);
                        }

                        TotalDuration += Convert.ToInt32(drTModified["Duration"]);
                        OT += Convert.ToInt32(drTModified["OverTime"]);
                        int LateByMinutes = Convert.ToInt32(drTModified["LateBy"]);
                        int EarlyByMinutes = Convert.ToInt32(drTModified["EarlyBy"]);
                        // A late or early day adds to both the day count and the minute total only
                        // when its minutes are positive.
                        if (LateByMinutes > 0) { LateBy++; totalLatebyMinutes += (LateByMinutes); }
                        if (EarlyByMinutes > 0) { EarlyBy++; totalEarlybyMinutes += (EarlyByMinutes); }

                        RowCount++;
                    }

                    // Presence on holidays and weekly offs is removed so the Present column counts
                    // working days only. For example, 22 present with 1 on a holiday gives 21.
                    PresentDays = PresentDays - HolidayPresentDays - WeeklyPresentDays;
                    // For example, 31 working days, 2 absent, 1 loss-of-pay day and 0 days after
                    // leaving give 28 pay days.
                    double PayDays =CalculatedWorkingDays- AbsentDays - LostPayDayCount- CalculatedWorkingDays2;

                    // The total leave column adds annual, CL, SL and other leave. Comp-off and
                    // restricted-holiday days have their own columns and are not included.
                    string LeaveCount = (AnnualLeave + CLLeave + SLLeave + OtherLeave).ToString();

                    // The values are written in the same order as the header, with CL before PL.
                    // Each line ends in a comma, matching the header.
                    FileHeader = FileHeader + PresentDays.ToString() + ",";
                    FileHeader = FileHeader + AbsentDays.ToString() + ",";
                    FileHeader = FileHeader + PayDays.ToString() + ",";
                    FileHeader = FileHeader + ConvertMinuteToProperFormat(TotalDuration) + ",";
                    FileHeader = FileHeader + ConvertMinuteToProperFormat(OT) + ",";
                    FileHeader = FileHeader + CLLeave.ToString() + ",";
                    FileHeader = FileHeader + AnnualLeave.ToString() + ",";
                    FileHeader = FileHeader + SLLeave.ToString() + ",";
                    FileHeader = FileHeader + OtherLeave.ToString() + ",";
                    FileHeader = FileHeader + CompOff.ToString() + ",";
                    FileHeader = FileHeader + Restricted.ToString() + ",";
                    FileHeader = FileHeader + LeaveCount + ",";
                    FileHeader = FileHeader + LateBy.ToString() + ",";
                    FileHeader = FileHeader + ConvertMinuteToProperFormat(totalLatebyMinutes) + ",";
                    FileHeader = FileHeader + EarlyBy.ToString() + ",";
                    FileHeader = FileHeader + ConvertMinuteToProperFormat(totalEarlybyMinutes) + ",";
                    FileHeader = FileHeader + WeeklyOffDays.ToString() + ",";
                    FileHeader = FileHeader + WeeklyPresentDays.ToString() + ",";
                    FileHeader = FileHeader + HolidayDays.ToString() + ",";
                    FileHeader = FileHeader + HolidayPresentDays.ToString() + ",";

                    // Colons are replaced with dots, so "08:30" is written as "08.30". This turns
                    // hour values into dotted numbers. Any colon in a name changes in the same
                    // way.
                    sb.AppendLine(FileHeader.Replace(":", "."));
                }
            }
            // The counter grows for every entry in the array, empty ones included, so the last
            // entry brings the percentage to 100. With 4 entries, the first gives 25.
            TotalRecordCount++;
            Int32 Percentagedone = (Int32)((TotalRecordCount / (EmployeesIdArray.Length)) * 100);
            progress.SecondaryPercent = Percentagedone;
            progress.CurrentOperationText = "Collecting Report Data.." + Percentagedone + " %";
            progress.TimeEstimated = (100 - Percentagedone) * 100;
        }

        // The name joins a timestamp to the seconds with a 32-digit GUID, so two exports in the
        // same second still get different files.
        string CsvFileName = "MonthlyAttendance_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Guid.NewGuid().ToString("N") + ".csv";
        if (File.Exists(Server.MapPath("~/FileUpload_PostedFile/" + CsvFileName)))
        {
            File.Delete(Server.MapPath("~/FileUpload_PostedFile/" + CsvFileName));
        }
        File.WriteAllText(Server.MapPath("~/FileUpload_PostedFile/" + CsvFileName), sb.ToString());
        // The button was disabled in the browser on click. Enabling it on the server keeps it
        // usable after the postback returns.
        btn_Generate.Enabled = true;

        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();
        objGlobalReportViewerClass.ExcelFilePath = "~/FileUpload_PostedFile/" + CsvFileName;
        objGlobalReportViewerClass.ExcelFileName = CsvFileName;
        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;
        OpenNewWindow();
    }

    /// <summary>
    /// Returns the earliest punch from devices with an id above 5, for the given user code, in the
    /// DOJ month's log table. If nothing is found there, it tries the next month. A year of 1900
    /// means no punch was found in either table.
    /// </summary>
    public DateTime FirstPunchCameForEmployee(string UserId, DateTime DOJ)
    {
        // The table name follows the monthly pattern, such as DeviceLogs_3_2024, taken from the
        // joining date's month.
        string DeviceLogsDetailsTableName = "DeviceLogs_" + DOJ.ToString("M_yyyy");
        // Quotes in the user id are doubled because the value is placed inside a quoted SQL
        // literal.
        string SafeUserId = (UserId ?? "").Replace("'", "''");
        string SQL = "";
        SettingsDAL objSettingsDAL = new SettingsDAL();
        SQL = "Select top 1 logdate from " + DeviceLogsDetailsTableName + " where UserId='" + SafeUserId + "' and DeviceId>5 order by logdate";
        // The 1900 check below depends on this call returning a 1900 date when the query finds
        // nothing or fails.
        DateTime FirstPunch = objSettingsDAL.eTime_ExecuteScalarDateTimeWithTryCatch(SQL, "");
        if (FirstPunch.Year == 1900)
        {
           // AddMonths carries into the next year, so a joining date in month 12 reads the table
           // for month 1 of the following year.
           string DeviceLogsAfterDeactivationTableName = "DeviceLogs_" + DOJ.AddMonths(1).ToString("M_yyyy");
            SQL = "Select top 1 logdate from " + DeviceLogsAfterDeactivationTableName + " where UserId='" + SafeUserId + "' and DeviceId>5 order by logdate";
            FirstPunch = objSettingsDAL.eTime_ExecuteScalarDateTimeWithTryCatch(SQL, "");
        }
        return FirstPunch;
    }

    /// <summary>
    /// Lists employees who joined or left within the range. It pairs the join date with the first
    /// device punch, and the leaving date with the time the last delete command was sent. Each file
    /// gets a timestamped name, so earlier exports are not overwritten.
    /// </summary>
    public void EmployeeDeactivationReport()
    {
        StringBuilder sb = new StringBuilder();
        DataGridDAL objDataGridDAL = new DataGridDAL();
        string sql = "Select DeviceId from Devices   where DeviceType='Attendance' and DeviceId>5";
        DataTable objAttDeviceDataTabl = objDataGridDAL.getDataGridRecordsWithSQL(sql, "");
        string AttDeviceList = "";
        foreach (DataRow dr in objAttDeviceDataTabl.Rows)
        {
            AttDeviceList = AttDeviceList + dr["DeviceId"].ToString() + ","; 
        }
        AttDeviceList = AttDeviceList + "0";
       

        // The header has ten columns, and each data line below writes ten values in the same
        // order.
        string FileHeader = "Employee Code,Employee Name,Region,LocationName,DOJ,FingerprintActivated,Fingerprint Activation Days Gap,DOR,FingerprintDeactivated,Fingerprint Deactivation Days Gap";
        sb.AppendLine(FileHeader);
        // The query picks active employees whose leaving or joining date falls in the range, with
        // times from 00:00 to 23:59 so whole days are included, most recently updated first.
        // EmployeeFilterExpression already holds the DOR-from-date clause added by the filter
        // builder.
        sql = "SELECT        Employees.EmployeeId,Employees.EmployeeCode,Employees.EmployeeCodeInDevice, Employees.EmployeeName, Companies.CompanySName, Employees.DOR,DOJ,LastDeleteCommandTriggerOn, Locations.LocationName,LastUpdatedOn FROM            Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1 and "+ EmployeeFilterExpression +
            " and (DOR between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 00:00# and #" 
            + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 23:59# or DOJ between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") 
            + " 00:00# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") 
            + " 23:59#) order by LastUpdatedOn desc";

        DataTable objEmployeeDataTable = objDataGridDAL.getDataGridRecordsWithSQL(sql, "");
        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        SettingsDAL ObjSettingsDAL = new SettingsDAL();
        foreach (DataRow dr in objEmployeeDataTable.Rows)
        {
            FileHeader = "";
            
                string EmployeeCode = dr["EmployeeCode"].ToString();     
            string EmployeeId = dr["EmployeeId"].ToString();
            // A missing leaving date becomes 3000-01-01 so that it can still be parsed and printed
            // as a date below.
            string DOR = "";
            if (dr["DOR"] != DBNull.Value)
            {
                DateTime dt=Convert.ToDateTime(dr["DOR"]);
                DOR = dt.ToString("yyyy-MM-dd");
            }
            else DOR = "3000-01-01";
            string DOJ = "";
            if (dr["DOJ"] != DBNull.Value)
            {
                DateTime dt = Convert.ToDateTime(dr["DOJ"]);
                DOJ = dt.ToString("yyyy-MM-dd");
            }
            else DOJ = "3000-01-01";
            // 1900-01-01 marks that no delete command was recorded. It is checked for by year
            // below.
            string FingerPrintDeactivated = "";
            if (dr["LastDeleteCommandTriggerOn"] != DBNull.Value)
            {
                DateTime dt = Convert.ToDateTime(dr["LastDeleteCommandTriggerOn"]);
                FingerPrintDeactivated = dt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
                FingerPrintDeactivated = "1900-01-01";
            // The employee code is used as the device user id when searching for the first punch.
            DateTime dtFirstPunch = FirstPunchCameForEmployee(EmployeeCode, Convert.ToDateTime(DOJ));
            // An employee is left out when there is neither a first punch nor a delete command to
            // report.
            if (dtFirstPunch.Year == 1900 && Convert.ToDateTime(FingerPrintDeactivated).Year == 1900)
                continue;
            // When no first punch was found, this column shows 01-Jan-1900.
            string FingerprintActivated = dtFirstPunch.ToString("dd-MMM-yyyy");
            int FingerActivationDaysGAP = 0;
            int FingerDeactivationDaysGAP = 0;
            // FingerActivationDaysGAP holds the days from leaving to the delete command and is
            // written to the last column. FingerDeactivationDaysGAP holds the days from joining to
            // the first punch and is written after the activation date.
            if (Convert.ToDateTime(FingerPrintDeactivated).Year != 1900)
            {
                // Both gaps are counted in days and negative results are clamped to 0. For
                // example, DOJ on the 3rd with a first punch on the 5th gives 2.
                FingerActivationDaysGAP = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOR, Convert.ToDateTime(FingerPrintDeactivated).ToString("yyyy-MM-dd"));
            }
            if (Convert.ToDateTime(dtFirstPunch).Year != 1900)
            {
                FingerDeactivationDaysGAP = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOJ, dtFirstPunch.ToString("yyyy-MM-dd"));
            }
            // A gap becomes negative when the event came before the reference date. It is shown as
            // 0.
            if (FingerActivationDaysGAP < 0) FingerActivationDaysGAP = 0;
            if (FingerDeactivationDaysGAP < 0) FingerDeactivationDaysGAP = 0;
            FileHeader = FileHeader + EmployeeCode + ",";
            // Commas are removed from the name so it cannot split the CSV line.
            FileHeader = FileHeader + dr["EmployeeName"].ToString().Replace(",", "") + ",";
            FileHeader = FileHeader + dr["CompanySName"].ToString() + ",";
            FileHeader = FileHeader + dr["LocationName"].ToString() + ",";
            FileHeader = FileHeader + Convert.ToDateTime(DOJ).ToString("dd-MMM-yyyy") + ",";
            FileHeader = FileHeader + FingerprintActivated+",";
            FileHeader = FileHeader + FingerDeactivationDaysGAP.ToString()+",";
            FileHeader = FileHeader + Convert.ToDateTime(DOR).ToString("dd-MMM-yyyy") + ",";
            // When no delete command was recorded, this column shows 01-Jan-1900.
            FileHeader = FileHeader + Convert.ToDateTime(FingerPrintDeactivated).ToString("dd-MMM-yyyy") + ",";
            FileHeader = FileHeader + FingerActivationDaysGAP.ToString();

            sb.AppendLine(FileHeader);
        }

        string FileName = "EmployeeDeactivationReport_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
        string FilePath = "~/FileUpload_PostedFile/" + FileName;
        // The file is written through the application base folder, while the viewer object keeps
        // the ~/ path for the download page.
        File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "FileUpload_PostedFile\\" + FileName, sb.ToString());
        btn_Generate.Enabled = true;
        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();
        objGlobalReportViewerClass.ExcelFilePath = FilePath;
        objGlobalReportViewerClass.ExcelFileName = FileName;
        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;
        OpenNewWindow();
    }

    /// <summary>
    /// Fills the Day{n} columns of one employee's report row from one attendance row. RowCount is
    /// the 1-based position of the date within the selected range, not the day of the month. The
    /// typed WorkDuration table must have columns up to Day31 for a 31-day range.
    /// </summary>
    public void ArrangeWorkduration(string RowCount, DateTime AttendanceDate, DataRow objAttendanceLogsDataRow, WorkDurationRow objWorkDurationRow)
    {
        // A null row writes nothing, and the day's columns keep whatever the typed row already
        // held.
        if (objAttendanceLogsDataRow != null)
        {
            // Days on special off are marked by adding "(OD)" after the status code, so "P"
            // becomes "P(OD)".
            string StatusCode = Convert.ToBoolean(objAttendanceLogsDataRow["IsonSpecialOff"]) ? objAttendanceLogsDataRow["StatusCode"].ToString() + "(OD)" : objAttendanceLogsDataRow["StatusCode"].ToString();

            // Column names are built from the position and a suffix. For example, position 3 gives
            // Day3Status, Day3InTime and so on.
            objWorkDurationRow["Day" + RowCount.ToString() + "Status"] = StatusCode;
            objWorkDurationRow["Day" + RowCount.ToString() + "InTime"] = objAttendanceLogsDataRow["InTime"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "OutTime"] = objAttendanceLogsDataRow["OutTime"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "TotalDuration"] = objAttendanceLogsDataRow["TotalDurationInHHMM"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "Duration"] = objAttendanceLogsDataRow["DurationHHMM"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "LateBy"] = objAttendanceLogsDataRow["LateGoingInHHMM"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "EarlyBy"] = objAttendanceLogsDataRow["EarlyComingInHHMM"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "OT"] = objAttendanceLogsDataRow["OverTimeHHMM"].ToString();
            // Overtime minutes are turned into decimal hours rounded to two places. For example,
            // 90 gives 1.5 and 100 gives 1.67.
            objWorkDurationRow["Day" + RowCount.ToString() + "OTHrs"] = Math.Round(Convert.ToDouble(Convert.ToInt32(objAttendanceLogsDataRow["OverTime"])) / 60, 2).ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "Shift"] = objAttendanceLogsDataRow["ShiftCode"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P1Status"] = objAttendanceLogsDataRow["P1Status"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P2Status"] = objAttendanceLogsDataRow["P2Status"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P3Status"] = objAttendanceLogsDataRow["P3Status"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P1InTime"] = objAttendanceLogsDataRow["P1InTime"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P1OutTime"] = objAttendanceLogsDataRow["P1OutTime"].ToString();
            // A null period duration is written as "00:00" instead of being left empty.
            objWorkDurationRow["Day" + RowCount.ToString() + "P1Duration"] = ConvertMinuteToProperFormat(((objAttendanceLogsDataRow["P1Duration"] == DBNull.Value ? 0 : Convert.ToDouble(objAttendanceLogsDataRow["P1Duration"]))));
            objWorkDurationRow["Day" + RowCount.ToString() + "P2InTime"] = objAttendanceLogsDataRow["P2InTime"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P2OutTime"] = objAttendanceLogsDataRow["P2OutTime"].ToString();
            objWorkDurationRow["Day" + RowCount.ToString() + "P2Duration"] = ConvertMinuteToProperFormat(((objAttendanceLogsDataRow["P2Duration"] == DBNull.Value ? 0 : Convert.ToDouble(objAttendanceLogsDataRow["P2Duration"]))));
            objWorkDurationRow["Day" + RowCount.ToString() + "PunchRecords"] = objAttendanceLogsDataRow["ReportPunchRecords"].ToString();
            // These columns are set to "00:00" first, so a day with no worked duration still shows
            // a value. They are only overwritten when Duration is positive.
            objWorkDurationRow["Day" + RowCount.ToString() + "EarlyComingBy"] = ("00:00");
            objWorkDurationRow["Day" + RowCount.ToString() + "LateGoingBy"] = ("00:00");
            // Present and Absent are stored as numbers, not formatted text, so the report can add
            // them up.
            objWorkDurationRow["Day" + RowCount.ToString() + "Present"] = Convert.ToDouble(objAttendanceLogsDataRow["Present"]);
            objWorkDurationRow["Day" + RowCount.ToString() + "Absent"] = Convert.ToDouble(objAttendanceLogsDataRow["Absent"]);
            // OverTime1 and OverTime2 are converted without a DBNull check, so they must hold
            // values.
            objWorkDurationRow["Day" + RowCount.ToString() + "OT1"] = ConvertMinuteToProperFormat(Convert.ToInt32(objAttendanceLogsDataRow["OverTime1"]));
            objWorkDurationRow["Day" + RowCount.ToString() + "OT2"] = ConvertMinuteToProperFormat(Convert.ToInt32(objAttendanceLogsDataRow["OverTime2"]));
            objWorkDurationRow["Day" + RowCount.ToString() + "BreakDuration"] = ConvertMinuteToProperFormat(((objAttendanceLogsDataRow["BreakHourDuration"] == DBNull.Value ? 0 : Convert.ToInt32(objAttendanceLogsDataRow["BreakHourDuration"]))));

            // Early coming is measured from punch-in to shift begin, and late going from shift end
            // to punch-out. Any "(SE)" marker is removed from the punch times before the
            // difference is taken. A negative difference means the opposite case and is shown as
            // zero. For example, in at 08:45 with a 09:00 begin gives 15, which shows as "00:15".
            if (Convert.ToInt32(objAttendanceLogsDataRow["Duration"]) > 0)
            {
                int EarlyComing = 0, LateGoing = 0;

                EarlyComing = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Minute, objAttendanceLogsDataRow["InTime"].ToString().Replace("(SE)", ""), objAttendanceLogsDataRow["BeginTime"].ToString());
                // Late going works the same way from the other end. A shift end of 18:00 with an
                // out punch at 18:20 gives 20, which shows as "00:20".
                LateGoing = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Minute, objAttendanceLogsDataRow["EndTime"].ToString(), objAttendanceLogsDataRow["OutTime"].ToString().Replace("(SE)", ""));

                if (EarlyComing < 0) { EarlyComing = 0; }
                if (LateGoing < 0) { LateGoing = 0; }

                objWorkDurationRow["Day" + RowCount.ToString() + "EarlyComingBy"] = (ConvertMinuteToProperFormat(EarlyComing));
                objWorkDurationRow["Day" + RowCount.ToString() + "LateGoingBy"] = (ConvertMinuteToProperFormat(LateGoing));
            }
        }
    }

    /// <summary>
    /// Builds EmployeeFilterExpression and resolves the matching employees. It returns three
    /// entries: comma-separated employee ids, department ids, and device employee codes. Every
    /// added clause ends in "and ", and the last one is trimmed afterwards, so new clauses must
    /// follow the same pattern.
    /// </summary>
    public string[] GetEmployeesIdsDepartmentIds()
    {
        // The user is read through HttpContext, which returns the same session object as the
        // page's Session property.
        ClassObj.SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as ClassObj.SystemUser;
        EmployeeDAL objDal = new EmployeeDAL();
        
        bool IsValidSpecialCharacter = objDal.IsSpecialCharacterExists_Reports(txt_EmployeeCode.Text.Trim(), txt_EmployeeName.Text.Trim(), drp_Category.SelectedValue.ToString(), drp_Designation.SelectedValue.ToString(), drp_Location.SelectedValue.ToString(), drp_EmploymentType.SelectedValue.ToString());
        // The array always has three entries. Entries that the data access call leaves empty stay
        // as empty strings.
        string[] array_EmployeesIdsDepartmentIds = new string[3];
        // When employee ids come from the query string, the id list replaces every form filter and
        // every per-user restriction.
        if ((Request.QueryString["EmployeeIds"] == null) || (Request.QueryString["EmployeeIds"] == ""))
        {
            if (chk_FilterEmployee.Checked)
            {
                // The employee filter block opens with "(" and always closes with "EmployeeId>0)".
                // Because of that, an empty filter still forms a valid group.
                EmployeeFilterExpression = "(";
                // The code filter is added only when text is entered. Exact mode compares for
                // equality, and the other mode matches the text anywhere in the code.
                if ((txt_EmployeeCode.Text.Trim() != ""))
                {
                    if (chk_IsExcat.Checked)
                    {
                        // Single quotes are doubled before the text is placed inside quoted
                        // literals. This keeps a name such as O'Neil from ending the literal too
                        // early.
                        EmployeeFilterExpression = EmployeeFilterExpression + " EmployeeCode='" + txt_EmployeeCode.Text.Trim().Replace("'", "''") + "' and ";
                    }
                    else
                    {
                        EmployeeFilterExpression = EmployeeFilterExpression + " EmployeeCode like '%" + txt_EmployeeCode.Text.Trim().Replace("'", "''") + "%' and ";
                    }
                
                }
                if (txt_EmployeeName.Text.Trim() != "")
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " EmployeeName like '%" + txt_EmployeeName.Text.Trim().Replace("'", "''") + "%' and ";
                }
                // The category value is parsed as an integer, and 0 means all categories, so no
                // clause is added.
                if (Convert.ToInt32(drp_Category.SelectedValue) != 0)
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " CategoryId=" + drp_Category.SelectedValue.ToString() + " and ";
                }
                // Designation and location are skipped when the selected item's text is "All".
                // Otherwise the selected value is quoted as text.
                if (drp_Designation.SelectedItem.Text != "All")
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " Designation='" + drp_Designation.SelectedValue.ToString().Replace("'", "''") + "' and ";
                }
                
                if (drp_Location.SelectedItem.Text != "All")
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " Location='" + drp_Location.SelectedValue.Replace("'", "''") + "' and ";
                }
                string employementType = "";
                // Every checked employment type is parsed as an integer before it is placed in the
                // IN list.
                var checkedItems = drp_EmploymentType
                    .Items.ToList()
                    .Where(checkedItem => checkedItem.Checked)
                    .Select(checkedItem => Convert.ToInt32(checkedItem.Value))
                    .ToList();
                foreach (int i in checkedItems)
                {
                    employementType += i.ToString() + ",";
                }
                if (!string.IsNullOrWhiteSpace(employementType))
                {
                    // The checked ids end with a trailing comma, so a closing "0" is added to
                    // complete the list. For example, checking 2 and 5 gives "EmployementType in
                    // (2,5,0)". Id 0 is assumed not to match a real row.
                    EmployeeFilterExpression += "EmployementType in (";
                    EmployeeFilterExpression += employementType;
                    EmployeeFilterExpression += "0) and ";
                }


                // For example, exact code A1 with category 3 gives "( EmployeeCode='A1' and
                // CategoryId=3 and  EmployeeId>0) and ".
                EmployeeFilterExpression += " EmployeeId>0) and ";
            }
            


            // Only users who tick the custom filter can choose departments, zones or companies.
            // Otherwise, non-admin users are held to the department, company and location ids
            // stored on their session.
            if (chk_CustomFilter.Checked)
            {
                string strDepartmentIDList = "";

                // Department ids come from the checked items of the list box and are parsed as
                // integers. An empty selection adds no clause.
                var checkedItems = lst_Department.Items.ToList().Where(checkedItem => checkedItem.Checked).Select(checkedItem => Convert.ToInt32(checkedItem.Value)).ToList();

                foreach (int i in checkedItems)
                {
                    strDepartmentIDList = strDepartmentIDList + i.ToString() + ",";
                }

                // Like the employment-type list, the ids end with a comma and are closed with 0.
                // Checking 4 and 9 gives "Employees.DepartmentId in (4,9,0)".
                if (!string.IsNullOrWhiteSpace(strDepartmentIDList))
                {
                    EmployeeFilterExpression += "Employees.DepartmentId in (";
                    EmployeeFilterExpression += strDepartmentIDList;
                    EmployeeFilterExpression += "0) and ";
                }
            }
            else if (!Convert.ToBoolean(objSystemUser.IsAdmin))
            {
                // A non-admin without the custom filter gets a department clause only when their
                // session holds department ids. With no ids, they are not limited by department.
                if (!string.IsNullOrWhiteSpace(objSystemUser.DepartmentIds))
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " (Employees.DepartmentId in (" + objSystemUser.DepartmentIds + ")) and ";
                }
            }

            if (chk_CustomFilter.Checked)
            {
                string strZoneIDList = "";

                // Zone ids follow the same checked-items pattern. The clause is added only when at
                // least one zone is checked.
                var checkedItems = lst_Zone.Items.ToList().Where(checkedItem => checkedItem.Checked).Select(checkedItem => Convert.ToInt32(checkedItem.Value)).ToList();

                foreach (int i in checkedItems)
                {
                    strZoneIDList = strZoneIDList + i.ToString() + ",";
                }

                if (!string.IsNullOrWhiteSpace(strZoneIDList))
                {
                    EmployeeFilterExpression += "Zones.ZoneId in (";
                    EmployeeFilterExpression += strZoneIDList;
                    EmployeeFilterExpression += "0) and ";
                }
            }

            if (chk_CustomFilter.Checked)
            {
                string strCompanyIDList = "";

                var checkedItems = lst_company.Items.ToList().Where(checkedItem => checkedItem.Checked).Select(checkedItem => Convert.ToInt32(checkedItem.Value)).ToList();

                foreach (int i in checkedItems)
                {
                    strCompanyIDList = strCompanyIDList + i.ToString() + ",";
                }

                if (!string.IsNullOrWhiteSpace(strCompanyIDList))
                {
                    EmployeeFilterExpression += "Employees.CompanyId in (";
                    EmployeeFilterExpression += strCompanyIDList;
                    EmployeeFilterExpression += "0) and ";
                }
            }
            else if (!Convert.ToBoolean(objSystemUser.IsAdmin))
            {
                // This is the same rule as departments, applied to company ids, except that the
                // test here is for an empty string only.
                if (objSystemUser.strCompanyIds != "")
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " (Employees.CompanyId in (" + objSystemUser.strCompanyIds + ")) and ";
                }
            }
            // The location restriction for non-admins applies only when no single location is
            // picked in the drop-down.
            if (drp_Location.SelectedValue == "0" && !Convert.ToBoolean(objSystemUser.IsAdmin))
            {
                if (!string.IsNullOrWhiteSpace(objSystemUser.LocationIds))
                {
                    EmployeeFilterExpression = EmployeeFilterExpression + " (Employees.Location in (" + objSystemUser.LocationIds + ")) and ";
                }
            }
            // Employees whose DOR falls before the start date are left out. This clause is added
            // last, so the trimming below always finds a trailing "and ".
            EmployeeFilterExpression = EmployeeFilterExpression + " DOR>=#" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + "# and ";
            // LastIndexOf finds the final "and", and Remove cuts from there. For example, "...
            // DOR>=#2024-03-01# and " ends as "... DOR>=#2024-03-01# ".
            if ((EmployeeFilterExpression != "") && (EmployeeFilterExpression.EndsWith("and ")))
            {
                // Removes the last "and" and everything after it, so the expression does not end
                // with a dangling conjunction.
                EmployeeFilterExpression = EmployeeFilterExpression.Remove(EmployeeFilterExpression.LastIndexOf("and"));
            }
        }
        else
        {
            // Only entries made entirely of digits are kept from the query-string ids, after
            // trimming spaces. For example, " 12, ab,7 " becomes "12,7". If nothing remains, "0"
            // is used so the IN list is still valid.
            string QueryEmployeeIds = string.Join(",", Request.QueryString["EmployeeIds"].Split(',').Select(id => id.Trim()).Where(id => id.Length > 0 && id.All(char.IsDigit)));
            // An empty list would make the IN clause invalid, so it is replaced with "0".
            if (QueryEmployeeIds == "") QueryEmployeeIds = "0";
            // This expression replaces all the form filters, including the leaving-date clause
            // added in the other branch.
            EmployeeFilterExpression = "EmployeeId in(" + QueryEmployeeIds + ")";
        }

        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        // The data access call fills EmployeeIds, DepartmentIds and EmployeeCodeInDevices by
        // reference, and may leave a trailing comma, which is removed below.
        objEmployeeDAL.GetEmployeeIdsDepartmentIdsForZone(EmployeeFilterExpression, ref EmployeeIds, ref DepartmentIds, ref EmployeeCodeInDevices);
        // Only one trailing comma is removed from each list. The device-code list is returned as
        // it came from the call.
        if (DepartmentIds != "" && (DepartmentIds.EndsWith(",")))
        {
            DepartmentIds = DepartmentIds.Remove(DepartmentIds.LastIndexOf(","));
        }
        if (EmployeeIds != "" && (EmployeeIds.EndsWith(",")))
        {
            EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));
        }

        // The caller reads entry 0 as employee ids. CalculateAttendance reads entry 1 for
        // department ids and entry 2 for device codes.
        array_EmployeesIdsDepartmentIds[0] = EmployeeIds;
        array_EmployeesIdsDepartmentIds[1] = DepartmentIds;
        array_EmployeesIdsDepartmentIds[2] = EmployeeCodeInDevices;
        return array_EmployeesIdsDepartmentIds;
    }

    /// <summary>
    /// Recalculates attendance one employee at a time for the whole selected range, from 00:00 on
    /// the first day to 23:59 on the last. When the lock is set per company, an employee whose
    /// month is locked is skipped rather than stopping the whole run.
    /// </summary>
    public void CalculateAttendance(string[] array_EmployeesIdsDepartmentIds)
    {
        SettingsDAL objSettingsDAL = new SettingsDAL();
        // Read again here because the caller's range-wide lock check ran only when the lock is not
        // set per company.
        bool IsMonthLock = objSettingsDAL.IsAttLockByCompanyMasterSettings();

        string EmployeesIds = array_EmployeesIdsDepartmentIds[0];
        string DepartmentIds = array_EmployeesIdsDepartmentIds[1];

        // Both bounds cover whole days. For example, a range from the 1st to the 31st runs from
        // "...-01 00:00" to "...-31 23:59".
        string FromDate = dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 00:00";
        string ToDate = dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 23:59";


        // The calculator is built once with the full lists and the range. It is then called for
        // each employee in turn.
        ralroNor.Data_Access_Layler.CalculateAttendance clsCalculateAtt = new ralroNor.Data_Access_Layler.CalculateAttendance(FromDate, ToDate, DepartmentIds, EmployeesIds, array_EmployeesIdsDepartmentIds[2]);
        RadProgressContext objRadProgressContext = RadProgressContext.Current;
        // The primary bar is set to complete at once. The secondary values below track progress
        // through the employees.
        objRadProgressContext.PrimaryTotal = 1;
        objRadProgressContext.PrimaryValue = 1;
        objRadProgressContext.PrimaryPercent = 100;
        double dblEmployeeCount = 0;
        foreach (string EmployeeId in EmployeesIds.Split(','))
        {
            DateTime TmpFromDate = Convert.ToDateTime(FromDate);
            DateTime TmpTodate = Convert.ToDateTime(ToDate);
            if (EmployeeId != "")
            {
                // If the browser has disconnected, the response is ended and the remaining
                // employees are not recalculated.
                if (!Response.IsClientConnected)
                {
                    Response.End();
                    break;
                }
                // With per-company locking, each employee is checked for the range. A locked
                // employee is skipped, and the run moves to the next one.
                if (IsMonthLock)
                {
                    var objAttMonthDAL = new AttMonthDAL();
                    if (objAttMonthDAL.IsAttendanceLocked(dtp_FromDate.SelectedDate.Value.Date.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.Date.ToString("yyyy-MM-dd"), EmployeeId))
                    {
                        continue;
                    }
                }
                // Each call recalculates one employee over the full range, using the same bounds
                // passed to the constructor.
                clsCalculateAtt.CalculateEmployeeAttendance(FromDate, ToDate, EmployeeId, false);
            }
          TmpFromDate = TmpFromDate.AddDays(1);
        dblEmployeeCount++;
        // Progress is based on the number of entries after splitting, so a trailing empty entry
        // still counts toward the total.
        Int32 Percentagedone = (Int32)((dblEmployeeCount / EmployeesIds.Split(',').Length) * 100);
        objRadProgressContext.SecondaryValue = Percentagedone;
        objRadProgressContext.SecondaryPercent = Percentagedone;
        objRadProgressContext.CurrentOperationText = Percentagedone + " %";
        objRadProgressContext.TimeEstimated = (100 - Percentagedone) * 100;
        }
        // Marking the operation complete tells the progress area to close once all employees have
        // been processed.
        objRadProgressContext.OperationComplete = true;
    }

    /// <summary>
    /// The company list is limited to the user's company ids and bound by column position, first
    /// column as value and second as text. The checked values are parsed as integers by
    /// GetEmployeesIdsDepartmentIds.
    /// </summary>
    private void LoadCompany()
    {
        ListDAL objListDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        DataTable objDataTable = objListDAL.GetItems_ListBox_DataTable("Company", false, objSystemUser.strCompanyIds, "", "");
        lst_company.DataSource = objDataTable;
        lst_company.DataValueField = (objDataTable.Columns[0]).ToString();
        lst_company.DataTextField = (objDataTable.Columns[1]).ToString();
        lst_company.DataBind();
    }

    /// <summary>
    /// Departments use the same company limit and the same binding by column position.
    /// </summary>
    private void LoadDepartment()
    {
        ListDAL objListDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        DataTable objDataTable = objListDAL.GetItems_ListBox_DataTable("Department", false, objSystemUser.strCompanyIds, "", "");
        lst_Department.DataSource = objDataTable;
        lst_Department.DataValueField = (objDataTable.Columns[0]).ToString();
        lst_Department.DataTextField = (objDataTable.Columns[1]).ToString();
        lst_Department.DataBind();
    }

    /// <summary>
    /// The category combo is filled by the list helper. Its selected value is read as an integer,
    /// and 0 means all categories.
    /// </summary>
    private void LoadCategory()
    {
        ListDAL objListDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        objListDAL.GetItems_ComboBox("Category", drp_Category, "", true, objSystemUser.strCompanyIds, false, false);
    }

    /// <summary>
    /// The employment-type control is bound like the list boxes. Its checked items become the
    /// EmploymentType IN clause.
    /// </summary>
    private void LoadEmploymentType()
    {
        ListDAL objListDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        DataTable objDataTable = objListDAL.GetItems_ListBox_DataTable("EmploymentType", false, objSystemUser.strCompanyIds, "", "");
        drp_EmploymentType.DataSource = objDataTable;
        drp_EmploymentType.DataValueField = (objDataTable.Columns[0]).ToString();
        drp_EmploymentType.DataTextField = (objDataTable.Columns[1]).ToString();
        drp_EmploymentType.DataBind();
    }

    /// <summary>
    /// The designation combo is filled by the list helper. The filter builder treats the item with
    /// text "All" as no filter.
    /// </summary>
    private void LoadDesignation()
    {
        ListDAL objListDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        objListDAL.GetItems_ComboBox("EmployeeDesignation", drp_Designation, "", true, objSystemUser.strCompanyIds, false, false);
    }

    /// <summary>
    /// The location combo is filled the same way. A selected value of "0" also turns on the
    /// session's location limit for non-admins.
    /// </summary>
    private void LoadEmployeeLocation()
    {
        ListDAL objListDAL = new ListDAL();
        ClassObj.SystemUser objSystemUser = Session["objSystemUser"] as ClassObj.SystemUser;
        objListDAL.GetItems_ComboBox("EmployeeLocation", drp_Location, "", true, objSystemUser.strCompanyIds, false, false);
    }

    /// <summary>
    /// The message is only shown in a label on the page. No script alert is raised, and callers
    /// must return themselves to stop.
    /// </summary>
    private void MessageBox(string str)
    {
        lbl_Message.Text = str;
    }

    #endregion Events
    /// <summary>
    /// The script waits for the client application to load, finds the dialog by its ClientID,
    /// closes it, then removes its own load handler so it runs only once.
    /// </summary>
    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        string jsStr = "function f(){$find(\"" + MonthlyDialog.ClientID + "\").close(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", jsStr, true);
    }
}

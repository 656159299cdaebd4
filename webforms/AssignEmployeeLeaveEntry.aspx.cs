/*
 * Serves a web page that assigns one leave entry to many employees at once: the user picks a leave
 * type, a date range and a day type, selects rows in a paged employee grid, and submits. The grid
 * is filled on demand by fetching rows up to the end of the current page from the data layer,
 * keeping only that page in memory, and running a separate count query for the pager. On submit,
 * date and attendance-lock checks run first. Then each selected row is checked against the leave
 * type's gender, availability, monthly and yearly limits and existing leave days. Only when every
 * check passes does a second pass over the selection build one EmployeeLeaveEntry, which is handed
 * to the data layer, and the returned text is shown in a popup.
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
using System.Xml.Linq;
using System.Collections.Generic;

using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Telerik.Web.UI;

public class AssignEmployeeLeaveEntry : System.Web.UI.Page
{
    /// <summary>
    /// These protected fields are bound by ID to the controls declared in the page markup, so
    /// renaming one requires renaming the matching control.
    /// </summary>
    protected RadScriptManager RadScriptManager1;
    protected RadWindowManager RadWindowManager1;
    protected RadAjaxManager RadAjaxManager1;
    protected RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    protected RadioButtonList rbtnlist_DayType;
    protected RadDatePicker dtp_FromDate;
    protected RadDatePicker dtp_ToDate;
    protected DropDownList drp_LeaveType;
    protected CheckBox chk_IsApproved;
    protected TextBox txt_ApprovedBy;
    protected TextBox txt_Remarks;
    protected DropDownList drp_Session;
    protected RadGrid Grid_Employee;
    protected RadButton btn_AssignLeaveEntryEntry;
    protected RadCodeBlock RadCodeBlock1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Defaults are set only on the first request; on postbacks the controls keep the user's
        // choices from view state, and re-running this would overwrite them.
        if (!IsPostBack)
        {
            LoadLeaveType();

            drp_Session.SelectedIndex = 0;

            // Requires a SystemUser stored in session under objSystemUser; its login name becomes
            // the default approver.
            txt_ApprovedBy.Text = (this.Session["objSystemUser"] as SystemUser).LoginName;
            dtp_FromDate.SelectedDate = System.DateTime.Now.Date;
            dtp_ToDate.SelectedDate = System.DateTime.Now.Date;
        }
    }

    private void LoadLeaveType()
    {
        ListDAL listHP = new ListDAL();
        // The selected value of this list is later parsed with Convert.ToInt16, so its item values
        // must be numeric leave type ids.
        listHP.GetItems_ComboBox("LeaveType", drp_LeaveType, "", false, "", false, false);
    }

    protected void Grid_Employee_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {

        // Default filter and order. PopulateDataGrid cuts everything from the last "order by " for
        // its count query, so any filter passed in must contain that phrase.
        PopulateDataGrid("EmployeeId>0 order by StringCode asc, NumericCode asc");
    }

    /// <summary>
    /// Pages manually: fetches the first (page+1)*size matching rows, then keeps only the current
    /// page. Example: page index 2 with page size 10 gives iSkip 20, iTake 10 and iMaxRecords 30,
    /// so rows 21 to 30 are bound.
    /// </summary>
    public void PopulateDataGrid(string FilterExpression)
    {
        int iSkip = this.Grid_Employee.CurrentPageIndex * this.Grid_Employee.PageSize;
        int iTake = this.Grid_Employee.PageSize;
        int iMaxRecords = (this.Grid_Employee.CurrentPageIndex + 1) * this.Grid_Employee.PageSize;
        string currentGridFilterExpression = this.Grid_Employee.MasterTableView.FilterExpression;
        // A filter typed into the grid's own filter UI is joined in front with "and", so it sits
        // ahead of the caller's condition and order clause. For example, grid filter X plus
        // "EmployeeId>0 order by ..." becomes "X and EmployeeId>0 order by ...".
        if (currentGridFilterExpression != null && currentGridFilterExpression != "")
        {
            if (FilterExpression != "")
                FilterExpression = currentGridFilterExpression + " and " + FilterExpression;
            else
                FilterExpression = currentGridFilterExpression;
        }
        DataGridDAL objDataGridClass = new DataGridDAL();
        DataTable dtEmployees
               = objDataGridClass.getDataGridRecordsWithMaxRecords("Employee", FilterExpression, iMaxRecords, "", "", "");

        // CopyToDataTable throws on an empty sequence, so the slice is skipped when nothing came
        // back.
        if (dtEmployees != null && dtEmployees.Rows.Count > 0)
        {
            dtEmployees = dtEmployees
                            .AsEnumerable()
                            .Skip(iSkip)
                            .Take(iTake).CopyToDataTable<DataRow>();
        }
        // The count uses the same filter with its order clause removed. VirtualItemCount lets the
        // pager show every page even though only one page of rows is bound.
        DataTable dt = objDataGridClass.getDataGridRecordsWithMaxRecords("EmployeeCount", FilterExpression.Remove(FilterExpression.LastIndexOf("order by ")), 0, "", "", "");

        Grid_Employee.VirtualItemCount = Convert.ToInt32(dt.Rows[0][0]);
        Grid_Employee.DataSource = dtEmployees;
        // Headers and the button caption are rewritten on every bind.
        SetCustomText();
    }
    /// <summary>
    /// Replaces default wording in the button caption and column headers with labels from
    /// appSettings. Each header goes through every replacement in order, so "Employee Code" and
    /// "Employee Name" are matched as whole phrases. If a key is missing, AppSettings returns null,
    /// and String.Replace with a null new value removes the matched text.
    /// </summary>
    private void SetCustomText()
    {
        string strEmployeeCustomText = System.Configuration.ConfigurationManager.AppSettings["EmployeeCustomText"];
        this.btn_AssignLeaveEntryEntry.Text = this.btn_AssignLeaveEntryEntry.Text.Replace("Employee", strEmployeeCustomText);

        foreach (GridColumn column in Grid_Employee.Columns)
        {
            column.HeaderText = column.HeaderText.Replace("Employee Code", ConfigurationManager.AppSettings["EmployeeCodeCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Employee Name", ConfigurationManager.AppSettings["EmployeeNameCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Company", ConfigurationManager.AppSettings["CompanyCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Department", ConfigurationManager.AppSettings["DepartmentCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Category", ConfigurationManager.AppSettings["CategoryCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Designation", ConfigurationManager.AppSettings["DesignationCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Employment Type", ConfigurationManager.AppSettings["EmploymentTypeCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Grade", ConfigurationManager.AppSettings["GradeCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Team", ConfigurationManager.AppSettings["TeamCustomText"]);

        }
    }

    /// <summary>
    /// Builds an order clause from the clicked column and sort direction, then rebinds the grid
    /// through PopulateDataGrid, keeping the EmployeeId&gt;0 condition.
    /// </summary>
    protected void Grid_Employee_SortCommand(object source, GridSortCommandEventArgs e)
    {

        string SortExpression = "";
        // NoSort leaves SortExpression empty, which skips the employee-code branch below.
        switch (e.NewSortOrder)
        {
            case GridSortOrder.Ascending:
                SortExpression = "StringCode asc , NumericCode asc";
                break;
            case GridSortOrder.Descending:
                SortExpression = "StringCode desc , NumericCode desc";
                break;
            default:
                break;
        }
        // The employee-code column is ordered by StringCode and then NumericCode rather than by
        // the displayed code.
        if (e.CommandArgument == "EmployeeCode")
            if (SortExpression != "")
            {
                string FilterExpression = "EmployeeId>0 order by " + SortExpression;
                PopulateDataGrid(FilterExpression);
                return;
            }

        // For any other column, its name goes into the order clause only if it equals a rendered
        // column's SortExpression; otherwise nothing is rebound.
        if (e.NewSortOrder.ToString() != "" && IsGridSortExpression(Convert.ToString(e.CommandArgument)))
        {
            string strAscDesc = "asc";
            if (e.NewSortOrder == GridSortOrder.Ascending)
                strAscDesc = " asc";
            else
                strAscDesc = " desc";
            string FilterExpression = "EmployeeId>0 order by " + e.CommandArgument + strAscDesc;
            PopulateDataGrid(FilterExpression);
        }
    }

    /// <summary>
    /// Returns true when some rendered column declares exactly this sort expression. Columns with
    /// an empty sort expression never match.
    /// </summary>
    private bool IsGridSortExpression(string sortExpression)
    {
        foreach (GridColumn column in Grid_Employee.MasterTableView.RenderColumns)
        {
            if (!string.IsNullOrEmpty(column.SortExpression) && column.SortExpression == sortExpression)
                return true;
        }
        return false;
    }




    /// <summary>
    /// Validates the form and the grid selection, then saves one leave entry for all selected
    /// employees in a single data-layer call. Each early return shows a popup and saves nothing.
    /// </summary>
    protected void btn_AssignLeaveEntry_OnClick(object sender, EventArgs e)
    {
        // The session user is used only at the end, as LastModifiedBy.
        SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;

        EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
        EmployeeLeaveEntry objEmployeeLeaveEntry = new EmployeeLeaveEntry();

        // These three lists are filled in parallel in the second loop: index i in each refers to
        // the same selected employee.
        objEmployeeLeaveEntry.EmployeeCodes = new ArrayList();
        objEmployeeLeaveEntry.EmployeeIds = new ArrayList();


        objEmployeeLeaveEntry.BetweenDaysCountArray = new ArrayList();
        string EmployeeCode = "";

        // The dates are checked first because every later step reads SelectedDate and its Value.
        if (dtp_FromDate.SelectedDate == null)
        {
            MessageBox("Please select From Date", "Failure");
            return;
        }
        if (dtp_ToDate.SelectedDate == null)
        {
            MessageBox("Please select To Date", "Failure");
            return;
        }

        if (dtp_FromDate.SelectedDate > dtp_ToDate.SelectedDate)
        {
            MessageBox("From Date cannot be greater than ToDate", "Failure");
            return;
        }

        SettingsDAL SettingsDAL = new SettingsDAL();
        int AttendanceLock = SettingsDAL.GetAttendanceLockOnDay();
        bool IsLockAttendance = SettingsDAL.IsLockAttendance();

        string AttendanceYearStartOn = SettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", "");
        // Only the month of this setting is used later, to find the first day of each leave year.
        DateTime dtAttendanceYearStartOn = Convert.ToDateTime(AttendanceYearStartOn);

        if (IsLockAttendance)
        {
            DateTime dtAttendanceLockDate = System.DateTime.MinValue;
            // Example with lock day 5: on the 12th the lock date is the 5th of the current month,
            // and on the 3rd it is the 5th of the previous month. The previous-month branch clamps
            // the day, so lock day 31 checked on 3 May gives 30 April.
            if (DateTime.Now.Day >= AttendanceLock)
            {
                dtAttendanceLockDate = Convert.ToDateTime("" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + AttendanceLock);
            }
            else
            {
                DateTime PreviousMonth = DateTime.Now.AddMonths(-1);
                dtAttendanceLockDate = new DateTime(PreviousMonth.Year, PreviousMonth.Month, Math.Min(AttendanceLock, DateTime.DaysInMonth(PreviousMonth.Year, PreviousMonth.Month)));
            }
            // A range starting on or before the lock date is refused for everyone.
            if (dtp_FromDate.SelectedDate <= dtAttendanceLockDate)
            {
                MessageBox("Attendance has been locked for this Month.", "Failure");
                return;
            }

        }

        // The day-type value is also used as a day weight. It is parsed as a number to multiply
        // day counts, compared with 1 for the duplicate check, and compared with the text "1.00"
        // for the session field.
        objEmployeeLeaveEntry.LeaveStatus = rbtnlist_DayType.SelectedValue;
        objEmployeeLeaveEntry.LeaveDuration = 0;


        LeaveTypeDAL leaveTypeDAL = new LeaveTypeDAL();
        var LeaveType = leaveTypeDAL.GetLeaveTypeDetails(Convert.ToInt16(drp_LeaveType.SelectedValue), "");

        string ValidationMessage = "";

        EmployeeDAL objEmployeeDAL = new EmployeeDAL();

        // First pass. Gender, availability and duplicate-day problems are added to
        // ValidationMessage and the loop moves on, so every such problem is reported together. A
        // monthly or yearly limit breach instead ends the click at once with a single-employee
        // message.
        foreach (GridDataItem dataItem in Grid_Employee.SelectedItems)
        {
            // Values are read from the grid cells of each selected row, so the grid needs columns
            // with the unique names Gender, DOJ, DOC, EmployeeCode and EmployeeId.
            string Gender = ((GridEditableItem)dataItem)["Gender"].Text;

            // "All" accepts any gender; otherwise the cell text must equal the leave type's gender
            // exactly.
            if (LeaveType.Gender != "All" && LeaveType.Gender != Gender)
            {
                ValidationMessage = ValidationMessage + LeaveType.FullLeaveName + " Leave Type is applicable for " + LeaveType.Gender + " Employees only. So please select " + LeaveType.Gender + " Employees only.</br>";
                continue;
            }


            DateTime DOJ = Convert.ToDateTime(((GridEditableItem)dataItem)["DOJ"].Text);
            DateTime DOC = Convert.ToDateTime(((GridEditableItem)dataItem)["DOC"].Text);

            EmployeeCode = ((GridEditableItem)dataItem)["EmployeeCode"].Text;
            int EmployeeId = Convert.ToInt32(((GridEditableItem)dataItem)["EmployeeId"].Text);
            int EmployeeID = Convert.ToInt32(((GridEditableItem)dataItem)["EmployeeId"].Text);

            #region CTakeUnlimitedLeave
            bool CTakeUnlimitedLe = false;
            // When this returns true, the monthly and yearly limit checks below are skipped for
            // this employee.
            CTakeUnlimitedLe = objEmployeeDAL.IsCTakeUnlimitedLe(EmployeeID.ToString());
            #endregion


            #region AvailFrom
            // For joining and confirmation dates, both ends of the range must fall on or after
            // that date.
            if (LeaveType.AvailFrom == "JoiningDate")
            {
                if (dtp_FromDate.SelectedDate < DOJ || dtp_ToDate.SelectedDate < DOJ)
                {
                    ValidationMessage = ValidationMessage + "Employee Code " + EmployeeCode + " cannot avail this leave type due to AvailFrom 'After Date Of Joining'. Please unselect the Employee " + EmployeeCode + ".</br>";
                    continue;
                }
            }
            else if (LeaveType.AvailFrom == "ConfirmationDate")
            {
                if (dtp_FromDate.SelectedDate < DOC || dtp_ToDate.SelectedDate < DOC)
                {
                    ValidationMessage = ValidationMessage + "Employee Code " + EmployeeCode + " cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'. Please unselect the Employee " + EmployeeCode + ".</br>";
                    continue;
                }
            }
            else if (LeaveType.AvailFrom == "AfterEmploymentCompleted")
            {
                // Joining dates on or before 1900-01-01 are replaced with 1980-01-01. Employment
                // days are counted from joining to today, not to the leave dates.
                if (DOJ <= Convert.ToDateTime("1900-01-01"))
                    DOJ = Convert.ToDateTime("1980-01-01");
                int EmploymentDays = ralroNor.CommonFunction.DateDiff_int(ralroNor.DateInterval.Day, DOJ.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM-dd"));
                if (EmploymentDays < LeaveType.AvailAfterDaysEmployment)
                {
                    ValidationMessage = ValidationMessage + "Employee Code " + EmployeeCode + " cannot avail this leave type due to AvailFrom 'After Employment Completion'. Please unselect the Employee " + EmployeeCode + ".</br>";
                    continue;
                }
            }

            #endregion

            #region MaxTakePerMonth
            // Checks the month of the from date, then the month of the to date. Each total is the
            // leave already booked in that month plus the requested days that fall in it (DateDiff
            // by day plus one), times the day weight. Example: 28 Jan to 3 Feb at weight 0.5 gives
            // January 4*0.5=2 and February 3*0.5=1.5.
            if (LeaveType.MaxTakePerMonth > 0 && !CTakeUnlimitedLe)
            {
                //First Month
                DateTime FromDateObj = System.Convert.ToDateTime(dtp_FromDate.SelectedDate);
                string StartDate = FromDateObj.Year + "-" + FromDateObj.Month + "-01";
                string EndDate = FromDateObj.Year + "-" + FromDateObj.Month + "-" + System.DateTime.DaysInMonth(FromDateObj.Year, FromDateObj.Month);
                double LeaveCountExist = objEmployeeLeaveEntryDAL.GetEmployeeLeaveCountByDate(EmployeeId.ToString(), LeaveType.LeaveTypeId.ToString(), StartDate, EndDate);


                // When both dates share a month and year, the whole range counts toward that
                // month.
                if (System.Convert.ToDateTime(dtp_FromDate.SelectedDate).Month == System.Convert.ToDateTime(dtp_ToDate.SelectedDate).Month && System.Convert.ToDateTime(dtp_FromDate.SelectedDate).Year == System.Convert.ToDateTime(dtp_ToDate.SelectedDate).Year)
                {
                    LeaveCountExist = LeaveCountExist + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, System.Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd"), System.Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd"))) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                else
                {
                    LeaveCountExist = LeaveCountExist + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, System.Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd"), EndDate)) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                if (LeaveCountExist > LeaveType.MaxTakePerMonth)
                {
                    MessageBox("Employee Code " + EmployeeCode + " cannot avail this leave type due to max take Limit. Please unselect the Employee " + EmployeeCode + ".", "Failure");
                    return;
                }


                //Second Month
                DateTime ToDateObj = System.Convert.ToDateTime(dtp_ToDate.SelectedDate);
                StartDate = ToDateObj.Year + "-" + ToDateObj.Month + "-01";
                EndDate = ToDateObj.Year + "-" + ToDateObj.Month + "-" + System.DateTime.DaysInMonth(ToDateObj.Year, ToDateObj.Month);
                double LeaveCountExist2 = objEmployeeLeaveEntryDAL.GetEmployeeLeaveCountByDate(EmployeeId.ToString(), LeaveType.LeaveTypeId.ToString(), StartDate, EndDate);


                if (System.Convert.ToDateTime(dtp_FromDate.SelectedDate).Month == System.Convert.ToDateTime(dtp_ToDate.SelectedDate).Month && System.Convert.ToDateTime(dtp_FromDate.SelectedDate).Year == System.Convert.ToDateTime(dtp_ToDate.SelectedDate).Year)
                {
                    LeaveCountExist2 = LeaveCountExist2 + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, System.Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd"), System.Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd"))) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                else
                {
                    LeaveCountExist2 = LeaveCountExist2 + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, StartDate, System.Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd"))) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                if (LeaveCountExist2 > LeaveType.MaxTakePerMonth)
                {
                    MessageBox("Employee Code " + EmployeeCode + " cannot avail this leave type due to max take Limit. Please unselect the Employee " + EmployeeCode + ".", "Failure");
                    return;
                }
                
            }

            #endregion

            #region MaxAllowInstYear
            // Leave years start on day 1 of the configured month. Example: start month 4 and a
            // from date of 15 Feb 2024: 4 > 2, so the year is 2023, and the leave year runs from
            // 2023-4-01 to 2024-03-31. A start month of 1 always uses the calendar year.
            if (LeaveType.MaxAllowInstYear > 0 && !CTakeUnlimitedLe)
            {

                //First Year
                DateTime FromDateObj = System.Convert.ToDateTime(dtp_FromDate.SelectedDate);
                int FromDateObjYear = FromDateObj.Year;
                if (dtAttendanceYearStartOn.Month > 1 && dtAttendanceYearStartOn.Month > FromDateObj.Month)
                {
                    FromDateObjYear = FromDateObjYear - 1;
                }
                string FYStartDate = FromDateObjYear + "-" + dtAttendanceYearStartOn.Month + "-01";
                DateTime FYEndDate = System.Convert.ToDateTime(FYStartDate);
                FYEndDate = FYEndDate.AddYears(1);
                FYEndDate = FYEndDate.AddDays(-1);
                string FYEndDateStr = FYEndDate.ToString("yyyy-MM-dd");

                double LeaveCountExist = objEmployeeLeaveEntryDAL.GetEmployeeLeaveCountByDate(EmployeeId.ToString(), LeaveType.LeaveTypeId.ToString(), FYStartDate, FYEndDateStr);

                // In the first year, the requested days are counted only up to that year's end
                // when the range runs past it.
                if (System.Convert.ToDateTime(dtp_ToDate.SelectedDate) <= FYEndDate)
                {
                    LeaveCountExist = LeaveCountExist + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, System.Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd"), System.Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd"))) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                else
                {
                    LeaveCountExist = LeaveCountExist + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, System.Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd"), FYEndDateStr)) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                if (LeaveCountExist > LeaveType.MaxAllowInstYear)
                {
                    MessageBox("Employee Code " + EmployeeCode + " cannot avail this leave type due to max yearly take Limit. Please unselect the Employee " + EmployeeCode + ".", "Failure");
                    return;
                }


                //Second Year
                DateTime ToDateObj = System.Convert.ToDateTime(dtp_ToDate.SelectedDate);
                int ToDateObjYear = ToDateObj.Year;
                if (dtAttendanceYearStartOn.Month > 1 && dtAttendanceYearStartOn.Month > ToDateObj.Month)
                {
                    ToDateObjYear = ToDateObjYear - 1;
                }
                FYStartDate = ToDateObjYear + "-" + dtAttendanceYearStartOn.Month + "-01";
                FYEndDateStr = System.Convert.ToDateTime(FYStartDate).AddYears(1).AddDays(-1).ToString("yyyy-MM-dd");

                double LeaveCountExist2 = objEmployeeLeaveEntryDAL.GetEmployeeLeaveCountByDate(EmployeeId.ToString(), LeaveType.LeaveTypeId.ToString(), FYStartDate, FYEndDateStr);

                // In the second year, counting starts at that year's start when the from date lies
                // before it. If both dates fall in the same year, the whole range counts again.
                if (System.Convert.ToDateTime(dtp_FromDate.SelectedDate) >= System.Convert.ToDateTime(FYStartDate))
                {
                    LeaveCountExist2 = LeaveCountExist2 + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, System.Convert.ToDateTime(dtp_FromDate.SelectedDate).ToString("yyyy-MM-dd"), System.Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd"))) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }
                else
                {
                    LeaveCountExist2 = LeaveCountExist2 + ((ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Day, FYStartDate, System.Convert.ToDateTime(dtp_ToDate.SelectedDate).ToString("yyyy-MM-dd"))) + 1) * System.Convert.ToDouble(rbtnlist_DayType.SelectedValue);
                }


                if (LeaveCountExist2 > LeaveType.MaxAllowInstYear)
                {
                    MessageBox("Employee Code " + EmployeeCode + " cannot avail this leave type due to max yearly take Limit. Please unselect the Employee " + EmployeeCode + ".", "Failure");
                    return;
                }

            }

            #endregion


            DateTime LeaveFromDate = System.Convert.ToDateTime(dtp_FromDate.SelectedDate.Value);
            DateTime LeaveToDate = System.Convert.ToDateTime(dtp_ToDate.SelectedDate.Value);
            #region
            //Duplicacy Check-
            if (Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus) == 1)//Full Day Check
            {

                // Only full-day requests (weight exactly 1) are checked day by day. Every clashing
                // date adds its own line, and the loop continues so that all clashes are listed.
                while (LeaveFromDate <= LeaveToDate)
                {
                    bool IsEmployeeLeaveExists = objEmployeeLeaveEntryDAL.IsEmployeeLeaveExistsBetweenDate(EmployeeID.ToString(), LeaveFromDate.ToString("yyyy-MM-dd"));
                    if (IsEmployeeLeaveExists)
                    {
                        ValidationMessage = ValidationMessage + "Leave " + LeaveFromDate.ToString("yyyy-MM-dd") + " is already exists for EmployeeCode-" + EmployeeCode + ".</br>";
                    }
                    LeaveFromDate = LeaveFromDate.AddDays(1);
                }
            }
            #endregion
        }
        // Any collected problem blocks the save. The messages are joined with </br> tags and shown
        // in one popup.
        if (!string.IsNullOrWhiteSpace(ValidationMessage))
        {
            MessageBox(ValidationMessage, "Failure");
            return;
        }

        int SelectedEmpCount = 0;
        // Second pass, reached only after every selected row passed validation. It fills the
        // parallel lists that the data layer receives.
        foreach (GridDataItem dataItem in Grid_Employee.SelectedItems)
        {
            int EmployeeId = Convert.ToInt32(((GridEditableItem)dataItem)["EmployeeId"].Text);
            EmployeeCode = Convert.ToString(((GridEditableItem)dataItem)["EmployeeCode"].Text);

            // The returned number is stored as text at the same index as this employee's id and
            // code.
            double HolidayWeekOffExistsBetweenFindDays = objEmployeeLeaveEntryDAL.IsHolidayWeekOffExistsBetweenFindDays(Convert.ToInt32(EmployeeId), dtp_FromDate.SelectedDate.Value, dtp_ToDate.SelectedDate.Value, Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus));

            objEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeCode);
            objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
            objEmployeeLeaveEntry.BetweenDaysCountArray.Add(HolidayWeekOffExistsBetweenFindDays.ToString());

            SelectedEmpCount = SelectedEmpCount + 1;
        }

        // With no selection, the first loop does nothing, so this message is what the user sees.
        if (SelectedEmpCount == 0)
        {
            MessageBox("Please select at least one Employee.", "Failure");
            return;
        }

        objEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(drp_LeaveType.SelectedValue);
        objEmployeeLeaveEntry.LeaveDate = dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd");
        objEmployeeLeaveEntry.ToDate = dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd");

        // The checkbox state becomes 1 or 0, and an approver name is stored only when the entry is
        // approved.
        objEmployeeLeaveEntry.IsApproved = Convert.ToInt16(chk_IsApproved.Checked);
        objEmployeeLeaveEntry.ApprovedBy = chk_IsApproved.Checked ? txt_ApprovedBy.Text.Trim() : "";
        objEmployeeLeaveEntry.Remarks = txt_Remarks.Text;
        objEmployeeLeaveEntry.LastModifiedBy = objSystemUser.LoginName;

        objEmployeeLeaveEntry.Reason = txt_Remarks.Text;

        // A full day ("1.00") applies to all sessions; otherwise the chosen session's value is
        // stored.
        objEmployeeLeaveEntry.ApplicableSession = rbtnlist_DayType.SelectedValue == "1.00" ? "All" : drp_Session.SelectedItem.Value;

        objEmployeeLeaveEntry.LastModifiedDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");

        if (chk_IsApproved.Checked)
            objEmployeeLeaveEntry.LeaveApplicationStatus = "Approved";
        else
            objEmployeeLeaveEntry.LeaveApplicationStatus = "Applied";

        // The returned text has its line breaks turned into ".</br>" before display. MessageBox
        // switches to the success icon when the text contains "Success", so "Failure" here is only
        // the default.
        string Validate = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
        Validate = Validate.Replace(Environment.NewLine, ".</br>");

        MessageBox(Validate, "Failure");
    }

    /// <summary>
    /// Shows a 500x40 RadAlert titled with the configured employee label. The message has
    /// "Employee" replaced with that label and single quotes removed. A message containing
    /// "Success" always gets the success image, whatever icon the caller passed.
    /// </summary>
    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        string strEmployeeCustomText = System.Configuration.ConfigurationManager.AppSettings["EmployeeCustomText"];
        str = str.Replace("Employee", strEmployeeCustomText);
        str = str.Replace("'", "");


        if (str.Contains("Success"))
            InformationIcon = "Success";
        if (InformationIcon == "Failure")
            RadWindowManager1.RadAlert(str.Replace("Employee", strEmployeeCustomText), 500, 40, "Assign Employee Leave Entry".Replace("Employee", strEmployeeCustomText), "");
        else
            RadWindowManager1.RadAlert(str.Replace("Employee", strEmployeeCustomText), 500, 40, "Assign Employee Leave Entry".Replace("Employee", strEmployeeCustomText), "", "Images//success.png");

    }
}

/*
 * Records a one-day comp-off leave for an employee against one of that employee's approved, unused
 * worked dates. On first load the date picker is set to today and the employee combo is filled.
 * Choosing an employee fills the worked-day list and the balance box. The apply button checks the
 * entry against the rules of leave type 2 and the employee record, saves it, then marks the worked
 * date as used. The session value "objSystemUser" is read by both the loading and the saving
 * paths, and every outcome is shown through MessageBox.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class ApplyEmployeeCompOffEntry : Page, IRequiresSessionState
{
    protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected Telerik.Web.UI.RadComboBox drp_Employee;
    protected DropDownList drp_PresentDay;
    protected TextBox txt_Balance;
    protected DropDownList drp_LeaveStatus;
    protected Telerik.Web.UI.RadDatePicker dtp_FromDate;
    protected TextBox txt_Remarks;
    protected Button btn_ApplyCompOff;
    protected HtmlForm form1;

    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)Context.ApplicationInstance; }
    }

    /// <summary>
    /// Filling the controls only on the first request keeps the user's choices across postbacks,
    /// including the one raised by the employee combo.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            dtp_FromDate.SelectedDate = DateTime.Now;
            LoadEmployees();
        }
    }

    private void LoadEmployees()
    {
        // If there is no session user, the combo stays empty and no error is shown.
        var objSystemUser = Session["objSystemUser"] as SystemUser;
        if (objSystemUser != null)
        {
            var objListDAL = new ListDAL();
            string whereCondition = " RecordStatus=1 and Status='Working'";
            // Admins see every working employee. Other users are limited to their companies, and
            // to their departments only when DepartmentIds is non-blank, so a blank value allows
            // every department in those companies.
            if (!Convert.ToBoolean(objSystemUser.IsAdmin))
            {
                whereCondition += " and CompanyId in(" + objSystemUser.strLogedInUserCompanyIds + ") ";
                if (!string.IsNullOrWhiteSpace(objSystemUser.DepartmentIds))
                {
                    whereCondition += " and DepartmentId in(" + objSystemUser.DepartmentIds + ")";
                }
            }
            var itemsDataTable = objListDAL.GetItems_ListBox_DataTable("EmployeeCompOff", false, "", "", whereCondition);
            drp_Employee.DataSource = itemsDataTable;
            // The mapping depends on the result's column order: the first column is the value (the
            // employee id read later) and the second is the display text.
            drp_Employee.DataValueField = itemsDataTable.Columns[0].ColumnName;
            drp_Employee.DataTextField = itemsDataTable.Columns[1].ColumnName;
            drp_Employee.DataBind();
        }
    }

    /// <summary>
    /// Lists the worked dates that can still be spent. A date qualifies when it is approved and not
    /// lapsed, taken or applied, and the list is ordered newest first.
    /// </summary>
    private void LoadPresentDays(string EmployeeId)
    {
        var objListDAL = new ListDAL();
        var objSettingsDAL = new SettingsDAL();
        int LapseCompOffDays = objSettingsDAL.GetSettingsScalerInt("MasterSettings", "LapseCompOffDays", "");
        // The cutoff is today minus the setting; for example, a setting of 30 keeps only dates
        // from the last 30 days. Convert.ToInt16 throws if the setting is above 32767.
        DateTime LapseDate = DateTime.Now.AddDays(-Convert.ToInt16(LapseCompOffDays));

        long employeeIdValue;
        // A non-numeric id returns early and leaves the previous list bound.
        if (!long.TryParse(EmployeeId, out employeeIdValue))
        {
            return;
        }
        string availableCompOffCondition = " EmployeeId=" + employeeIdValue + " and (IsLapse=0 or IsLapse is null) and (IsLeaveTaken=0 or IsLeaveTaken is null) and (IsApplied=0 or IsApplied is null) and IsApproved=1 order by WOP_HPDate desc";
        // The age limit applies only when the setting is positive, so zero or a negative value
        // keeps all ages. The date test is prepended because the condition already ends with an
        // order by clause.
        if (LapseCompOffDays > 0)
        {
            availableCompOffCondition = "WOP_HPDate>=#" + LapseDate.ToString("yyyy-MM-dd") + "# and " + availableCompOffCondition;
        }

        var itemsDataTable = objListDAL.GetItems_ListBox_DataTable("AvailableCompOffDate", false, "", "", availableCompOffCondition);
        drp_PresentDay.DataSource = itemsDataTable;
        drp_PresentDay.DataValueField = itemsDataTable.Columns[0].ColumnName;
        drp_PresentDay.DataTextField = itemsDataTable.Columns[1].ColumnName;
        drp_PresentDay.DataBind();
    }

    /// <summary>
    /// Shows the balance for leave type id "2" in the leave year that contains the picker date. It
    /// is computed only on employee selection, so changing the date later does not refresh it.
    /// SelectedDate.Value throws if the picker is empty.
    /// </summary>
    private void LoadLeaveBalance(string EmployeeId)
    {
        var objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
        int CurrentLeaveYear = objEmployeeLeaveEntryDAL.GetLeaveYearByDate(Convert.ToDateTime(dtp_FromDate.SelectedDate.Value));
        txt_Balance.Text = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(EmployeeId, "2", CurrentLeaveYear.ToString()).ToString();
    }

    /// <summary>
    /// Each check below shows a message and returns before anything is written, so the order of the
    /// checks only decides which message the user sees first.
    /// </summary>
    protected void btn_ApplyCompOff_Click(object sender, EventArgs e)
    {
        try
        {
            var objSystemUser = Session["objSystemUser"] as SystemUser;
            string EmployeeId = drp_Employee.SelectedValue;
            string FromDate = dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd");
            // From and to are the same day, so the entry always covers a single date.
            string ToDate = dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd");
            // A blank balance counts as 0, which passes the negative-balance test.
            string Balance = string.IsNullOrWhiteSpace(txt_Balance.Text) ? "0" : txt_Balance.Text;
            string Remarks = txt_Remarks.Text;

            var objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            var objEmployeeDAL = new EmployeeDAL();
            var objSettingsDAL = new SettingsDAL();
            var objLeaveTypeDAL = new LeaveTypeDAL();
            var objLeaveType = objLeaveTypeDAL.GetLeaveTypeDetails(Convert.ToInt16(2), "");
            var objStaff = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(EmployeeId));
            // A negative balance is rejected only when the leave type does not allow negative
            // balances.
            if (Convert.ToDouble(Balance) < 0)
            {
                if (!Convert.ToBoolean(objLeaveType.IsNegativeBalanceApplicable))
                {
                    MessageBox("You do not have  balance for this leave type.");
                    return;
                }
            }
            if (string.IsNullOrWhiteSpace(Remarks))
            {
                MessageBox("Please enter Remark.");
                return;
            }
            string employeeGender = objStaff.Gender;
            // "All" skips the gender test; any other value must equal the employee's gender
            // exactly.
            if (objLeaveType.Gender != "All")
            {
                if (objLeaveType.Gender != employeeGender)
                {
                    MessageBox(" Leave Type is applicable for " + objLeaveType.Gender + " Employees only. So please select " + objLeaveType.Gender + " Employees only.");
                    return;
                }
            }
            DateTime DOJ = Convert.ToDateTime(objStaff.DOJ);
            DateTime DOC = Convert.ToDateTime(objStaff.DOC);

            // AvailFrom values other than these three skip the date rules. JoiningDate and
            // ConfirmationDate compare the leave date with DOJ or DOC.
            if (objLeaveType.AvailFrom == "JoiningDate")
            {
                if (Convert.ToDateTime(FromDate) < DOJ)
                {
                    MessageBox("You cannot avail this leave type due to AvailFrom 'After Date Of Joining'.");
                    return;
                }
            }
            else if (objLeaveType.AvailFrom == "ConfirmationDate")
            {
                if (Convert.ToDateTime(FromDate) < DOC)
                {
                    MessageBox("You cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'.");
                    return;
                }
            }
            else if (objLeaveType.AvailFrom == "AfterEmploymentCompleted")
            {
                // This counts days from joining to today, not to the leave date. For example, an
                // employee who joined 100 days ago is rejected when AvailAfterDaysEmployment is
                // 180.
                int totalDays = CommonFunction.DateDiff_int(DateInterval.Day, DOJ.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
                if (totalDays < objLeaveType.AvailAfterDaysEmployment)
                {
                    MessageBox("You cannot avail this leave type due to AvailFrom 'After Employment Completion'.");
                    return;
                }
            }
            // The id of any entry already on this date is passed to the overlap check together
            // with the staff id.
            string LeaveEntryId = objEmployeeLeaveEntryDAL.GetEmployeeLeaveEntryIdByDateEmployeeId(objStaff.StaffId.ToString(), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            bool IsLeaveExists = objEmployeeLeaveEntryDAL.IsLeaveExistsBetweenFromDateToDate(LeaveEntryId, objStaff.StaffId.ToString(), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            if (IsLeaveExists)
            {
                MessageBox("Leave Entry is already exists between given FromDate and ToDate.");
                return;
            }
            // The selected worked date is normalised to yyyy-MM-dd; if nothing is selected it
            // becomes an empty string.
            string PresentDay = string.IsNullOrWhiteSpace(drp_PresentDay.SelectedValue) ? "" : Convert.ToDateTime(drp_PresentDay.SelectedValue).ToString("yyyy-MM-dd");

            string LeaveStatus = drp_LeaveStatus.SelectedValue;
            string RetVal = "";
            var objEmployeeLeaveEntry = new EmployeeLeaveEntry();
            objEmployeeLeaveEntry.EmployeeCodes = new ArrayList();
            objEmployeeLeaveEntry.EmployeeIds = new ArrayList();
            objEmployeeLeaveEntry.LeaveStatus = LeaveStatus;
            objEmployeeLeaveEntry.LeaveDuration = 0;
            objEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeId.ToString());
            objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());

            objEmployeeLeaveEntry.LeaveTypeId = 2;
            objEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
            objEmployeeLeaveEntry.ToDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
            // The entry is stored as already approved, with the approver set to the logged-in
            // user. LastModifiedBy is the employee's own login name.
            objEmployeeLeaveEntry.IsApproved = 1;
            objEmployeeLeaveEntry.ApprovedBy = objSystemUser.LoginName;
            objEmployeeLeaveEntry.Remarks = Remarks;
            objEmployeeLeaveEntry.Reason = Remarks;
            objEmployeeLeaveEntry.ContactNumber = "";
            objEmployeeLeaveEntry.LastModifiedBy = objStaff.LoginName;
            objEmployeeLeaveEntry.IsApplyingLeave = true;
            objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            objEmployeeLeaveEntry.LeaveApplicationStatus = "Applied";
            objEmployeeLeaveEntry.AppliedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            objEmployeeLeaveEntry.WOP_HPDate = PresentDay;
            // This check runs after the object is built but before the save, so a missing worked
            // date writes nothing.
            if (string.IsNullOrWhiteSpace(PresentDay))
            {
                MessageBox("Present Date not Selected/ No Compoff exists");
                return;
            }
            RetVal = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");

            // A blank result still goes on to the worked-date update; any other text without
            // "Success" is treated as a failure and stops here.
            if (!string.IsNullOrWhiteSpace(RetVal) && !RetVal.Contains("Success"))
            {
                MessageBox(RetVal);
                return;
            }
            if (!string.IsNullOrWhiteSpace(PresentDay))
            {
                // Links the worked date to the leave date for this employee, and runs only after
                // the save has returned.
                objEmployeeLeaveEntryDAL.UpdateEmployeeCompOffRequestEntriesWithHOP(Convert.ToDateTime(PresentDay).ToString("yyyy-MM-dd"), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), 0, 1, EmployeeId.ToString());
            }
            MessageBox(RetVal);
        }
        catch (Exception ex)
        {
            // Any exception, such as a non-numeric employee id or a missing session user, is shown
            // as its message instead of failing the page.
            MessageBox(ex.Message);
        }
    }

    /// <summary>
    /// A null selection leaves both the worked-day list and the balance unchanged.
    /// </summary>
    protected void drp_Employee_SelectedIndexChanged(object sender, Telerik.Web.UI.RadComboBoxSelectedIndexChangedEventArgs e)
    {
        if (drp_Employee.SelectedItem != null)
        {
            string EmployeeId = drp_Employee.SelectedItem.Value;
            LoadPresentDays(EmployeeId);
            LoadLeaveBalance(EmployeeId);
        }

    }

    /// <summary>
    /// Every "Employee" in the text and the title is replaced with the configured word; if the
    /// setting is missing, Replace with null removes the word. Any message containing "Success"
    /// switches to the success title and image, whatever icon the caller passed.
    /// </summary>
    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        string EmployeeCustomText = ConfigurationManager.AppSettings["EmployeeCustomText"];
        str= str.Replace("Employee", EmployeeCustomText);
        if (str.Contains("Success"))
        {
            InformationIcon = "Success";
        }
        if (InformationIcon == "Failure")
            RadWindowManager1.RadAlert(str.Replace("Employee", EmployeeCustomText), 500, 40, "Assign Employee Comp Off".Replace("Employee", EmployeeCustomText), "");
        else
            RadWindowManager1.RadAlert(str.Replace("Employee", EmployeeCustomText), 500, 40, "Assign Employee Comp Off Entry".Replace("Employee", EmployeeCustomText), "", "Images//success.png");
    }
}

/*
 * An ASP.NET Web Forms page for editing a single employee leave entry. Its id comes from the
 * EmployeeLeaveEntryId query string. On the first request, Page_Load fills the leave-type list and
 * then copies the stored entry into the controls. On save, the postback handler validates the
 * dates and checks them against the attendance lock and any overlapping leave. It then deletes the
 * stored entry and recreates it through the data layer, keeping the original applied date, and
 * closes the window through a client script when the result reports success.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Telerik.Web.UI;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

public class EditEmployeeLeaveEntry : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected RadScriptManager RadScriptManager1;
    protected RadWindowManager RadWindowManager1;
    protected TextBox txt_EmployeeName;
    protected Label lbl_EmployeeId;
    protected DropDownList drp_LeaveType;
    protected Label lbl_LeaveAppliedBy;
    protected RadioButtonList rbtnlist_DayType;
    protected DropDownList drp_Session;
    protected RadDatePicker DTP_FromDate;
    protected RadDatePicker DTP_ToDate;
    protected CheckBox chk_IsApproved;
    protected TextBox txt_ApprovedBy;
    protected TextBox txt_Remarks;
    protected RadButton btn_Update;
    protected HtmlForm form1;

    static MasterDetail objMasterSettingsDetail;
    static string oldFromDate;
    static string oldToDate;
    private string PreviousEmployeeCodeInDevive = "";
   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // An id of "0" leaves the form empty, and the leave-type list is not filled either.
            if (!Request.QueryString["EmployeeLeaveEntryId"].Equals("0"))   
            {
                // The list must be filled first so that the stored LeaveTypeId can be selected in
                // drp_LeaveType during the detail load.
                LoadLeaveType();
                LoadEmployeeLeaveentryDetails(Request.QueryString["EmployeeLeaveEntryId"].ToString());

            }
           
        }
    }

    /// <summary>
    /// Validates the form, rebuilds the leave entry from the controls and replaces the stored row.
    /// Every failed check shows an alert and returns before anything is written.
    /// </summary>
    private void SaveEmployeeLeaveEntryDetails(int EmployeeLeaveEntryId)
    {
        ralroNor.ClassObj.SystemUser _ObjSystemUser = Session["objSystemUser"] as ralroNor.ClassObj.SystemUser;
        SettingsDAL _objSettingsDAL = new SettingsDAL();
        EmployeeLeaveEntryDAL _objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
        if (DTP_FromDate.SelectedDate == null)
        {
            MessageBox("Please select From Date"); return;
        }

        if (DTP_ToDate.SelectedDate == null)
        {
            MessageBox("Please select To Date"); return;
        }

        // Both dates are known to be set here, so this compares actual values.
        if (DTP_FromDate.SelectedDate > DTP_ToDate.SelectedDate)
        {
            MessageBox("From Date cannot be greater than ToDate"); return;
        }
        int AttendanceLockOnDay = _objSettingsDAL.GetAttendanceLockOnDay();
        bool IsLockAttendance = _objSettingsDAL.IsLockAttendance();
        string AttendanceYearStartsOn = _objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", "");
        DateTime AttendanceYearStartsOnDate = Convert.ToDateTime(AttendanceYearStartsOn);


        

        if (IsLockAttendance)
        {
            DateTime LockDateTime = DateTime.MinValue;
            
            // The lock date is the lock day of this month once that day has been reached,
            // otherwise the lock day of the previous month, clamped to that month's length.
            // Example with lock day 5: on 12 March it is 5 March, on 3 March it is 5 February. Any
            // From Date on or before it is rejected.
            if (DateTime.Now.Day >= AttendanceLockOnDay)
                LockDateTime = Convert.ToDateTime(DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + AttendanceLockOnDay);
            else
            {
                DateTime PreviousMonth = DateTime.Now.AddMonths(-1);
                LockDateTime = new DateTime(PreviousMonth.Year, PreviousMonth.Month, Math.Min(AttendanceLockOnDay, DateTime.DaysInMonth(PreviousMonth.Year, PreviousMonth.Month)));
            }
            if (DTP_FromDate.SelectedDate <= LockDateTime)
            {
                MessageBox("Attendance has been locked for this Month.");
                return;
            }
        }

        // Dates are passed as yyyy-MM-dd strings together with the entry's own id and the employee
        // id.
        if (_objEmployeeLeaveEntryDAL.IsLeaveExistsBetweenFromDateToDate(Request.QueryString["EmployeeLeaveEntryId"].ToString(), lbl_EmployeeId.Text, DTP_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), DTP_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd")))
        {
            MessageBox("Leave Entry is already exists between given FromDate and ToDate.");
            return;
        }

        EmployeeLeaveEntry _objEmployeeLeaveEntry = new EmployeeLeaveEntry();
        // The data layer takes parallel lists, so this single edit fills each list with exactly
        // one element.
        _objEmployeeLeaveEntry.EmployeeCodes = new System.Collections.ArrayList();
        _objEmployeeLeaveEntry.EmployeeIds = new System.Collections.ArrayList();
        _objEmployeeLeaveEntry.BetweenDaysCountArray = new System.Collections.ArrayList();
        _objEmployeeLeaveEntry.LeaveStatus = rbtnlist_DayType.SelectedValue;
        _objEmployeeLeaveEntry.LeaveDuration = 0;
        string EmployeeId = lbl_EmployeeId.Text;
        // Relies on the "Name(Code)" text written by LoadEmployeeLeaveentryDetails, for example
        // "Asha(E042)" splits to "E042)" and becomes "E042".
        string EmployeeCode = txt_EmployeeName.Text.Split('(')[1].Replace(")", "");
        _objEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeCode);
        _objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
        // The day-type value, such as "1.00", is parsed as a double and passed with the date
        // range. The returned count is stored as text in BetweenDaysCountArray.
        double BetweenDaysLeaveCount = _objEmployeeLeaveEntryDAL.IsHolidayWeekOffExistsBetweenFindDays(Convert.ToInt32(EmployeeId), (DateTime)DTP_FromDate.SelectedDate, (DateTime)DTP_ToDate.SelectedDate, Convert.ToDouble(_objEmployeeLeaveEntry.LeaveStatus));
        _objEmployeeLeaveEntry.BetweenDaysCountArray.Add(BetweenDaysLeaveCount.ToString());
        _objEmployeeLeaveEntry.LeaveAppliedBy = lbl_LeaveAppliedBy.Text;
        _objEmployeeLeaveEntry.LeaveTypeId = (int)Convert.ToInt16(drp_LeaveType.SelectedValue);
        _objEmployeeLeaveEntry.LeaveDate = DTP_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd");
        _objEmployeeLeaveEntry.ToDate = DTP_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd");
        _objEmployeeLeaveEntry.EmployeeLeaveEntryId = EmployeeLeaveEntryId;
        // Convert.ToInt16 on a bool gives 1 for checked and 0 for unchecked.
        _objEmployeeLeaveEntry.IsApproved = (int)Convert.ToInt16(chk_IsApproved.Checked);
        // The approver is the current login only when the box is checked, otherwise it is empty.
        _objEmployeeLeaveEntry.ApprovedBy = chk_IsApproved.Checked ? _ObjSystemUser.LoginName : "";
        _objEmployeeLeaveEntry.Remarks = txt_Remarks.Text;
        _objEmployeeLeaveEntry.LastModifiedBy = _ObjSystemUser.LoginName;
        _objEmployeeLeaveEntry.Reason = txt_Remarks.Text;
        // A day type of "1.00" covers every session, any other value takes the session chosen in
        // the dropdown.
        _objEmployeeLeaveEntry.ApplicableSession = rbtnlist_DayType.SelectedValue == "1.00" ? "All" : drp_Session.SelectedItem.Value;
        _objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        // The applied date is read before the delete below, so the recreated entry keeps its
        // original applied date.
        string ActualAppliedDate = _objEmployeeLeaveEntryDAL.GetLeaveAppliedDateById(EmployeeLeaveEntryId);
        _objEmployeeLeaveEntry.ActualAppliedDate = ActualAppliedDate;
        // An edit is a delete followed by a fresh assignment, not an in-place update.
        _objEmployeeLeaveEntryDAL.DeleteEmployeeLeaveEntry(EmployeeLeaveEntryId,true,true);
        string retvVal = "";
        retvVal = _objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(_objEmployeeLeaveEntry, "");
        // Newlines become HTML breaks so that multi-line messages show correctly in the alert.
        retvVal = retvVal.Replace(Environment.NewLine, ".</br>");
        // Success is detected by a case-insensitive "success" substring, and any other text is
        // shown to the user.
        if (!retvVal.ToLower().Contains("success"))
        {
            MessageBox(retvVal);
            return;
        }
        // Runs the client-side CloseAndRebind function once the postback response loads.
        ClientScript.RegisterStartupScript(this.GetType(), "script", "CloseAndRebind();", true);
    }

   

    private void LoadEmployeeLeaveentryDetails(string EmployeeLeaveEntryId)
    {
        EmployeeLeaveEntryDAL _objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
        EmployeeLeaveEntry _objEmployeeLeaveEntry = _objEmployeeLeaveEntryDAL.GetEmployeeLeaveEntryDetails(Convert.ToInt32(EmployeeLeaveEntryId));
        // This "Name(Code)" format is parsed back into the employee code on save.
        txt_EmployeeName.Text = _objEmployeeLeaveEntry.EmployeeName + "(" + _objEmployeeLeaveEntry.EmployeeCode + ")";
        DTP_FromDate.SelectedDate = Convert.ToDateTime(_objEmployeeLeaveEntry.LeaveDate);
        DTP_ToDate.SelectedDate = Convert.ToDateTime(_objEmployeeLeaveEntry.ToDate);
        drp_LeaveType.SelectedValue = _objEmployeeLeaveEntry.LeaveTypeId.ToString();
        chk_IsApproved.Checked = Convert.ToBoolean(_objEmployeeLeaveEntry.IsApproved);
        txt_ApprovedBy.Text = _objEmployeeLeaveEntry.ApprovedBy;
        rbtnlist_DayType.SelectedValue = _objEmployeeLeaveEntry.LeaveStatus;
        lbl_EmployeeId.Text = _objEmployeeLeaveEntry.EmployeeId.ToString();
        txt_Remarks.Text = _objEmployeeLeaveEntry.Remarks;
        drp_Session.SelectedValue = _objEmployeeLeaveEntry.ApplicableSession.ToString();
        lbl_LeaveAppliedBy.Text = _objEmployeeLeaveEntry.LeaveAppliedBy.ToString();
        ralroNor.ClassObj.SystemUser _ObjSystemUser = Session["objSystemUser"] as ralroNor.ClassObj.SystemUser;

        // When the entry is not yet approved, the box shows the current user as the prospective
        // approver. On save, the approver is taken from the session login, not from this box.
        if (!chk_IsApproved.Checked)
        {
            txt_ApprovedBy.Text = _ObjSystemUser.LoginName;
        }

        // Entries marked as auto-deducted load read-only because the update button is disabled.
        if (_objEmployeeLeaveEntry.IsAutoDeduct == 1)
        {
            btn_Update.Enabled = false;
        }
    }

    private void LoadLeaveType()
    {
        ListDAL _objListDAL = new ListDAL();
        // Fills drp_LeaveType from the "LeaveType" list through the shared combo-box loader.
        _objListDAL.GetItems_ComboBox("LeaveType", drp_LeaveType, "", false, "", false, false);
    }

    private void MessageBox(string str)
    {
        // Shows the text in a 400 by 40 Telerik alert window.
        RadWindowManager1.RadAlert(str, 400, 40, "Save Employee OD Details", "");
    }
    
    protected void btn_Save_OnClick(object sender, EventArgs e)
    {
        // The entry id comes from the query string again, the same id that the overlap check uses.
        SaveEmployeeLeaveEntryDetails(Convert.ToInt32(Request.QueryString["EmployeeLeaveEntryId"]));
    }
}

using System;
using System.Collections;
using System.Data;
using System.Text;
using Telerik.Web.UI;
using ralroNor;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using System.Linq;
using static ralroNor.CommonFunction;

public partial class PendingApproval : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            dtp_FromDate.SelectedDate = Convert.ToDateTime("01-" + DateTime.Now.ToString("MMM-yyyy"));
            dtp_ToDate.SelectedDate = Convert.ToDateTime(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month) + "-" + DateTime.Now.ToString("MMM-yyyy"));
        }
    }
private void PopulateDataGrid()
    {
        DataTable DataGridRecords = objGetAllRecords();
        Grid_PendingApproval.DataSource = DataGridRecords;
    }
    private void WriteLog(string Message)
    {
    }
    private DataTable objGetAllRecords()
    {
        

        SystemUser objSystemUser = (this.Session["objSystemUser"] as SystemUser);
        DataTable dtblAll = new DataTable();

        dtblAll.Columns.Add("Id");
        dtblAll.Columns.Add("ApplicationType");
        dtblAll.Columns.Add("EmployeeId");
        dtblAll.Columns.Add("EmployeeCode");
        dtblAll.Columns.Add("EmployeeName");
        dtblAll.Columns.Add("StrFromDate");
        dtblAll.Columns.Add("StrToDate");
        dtblAll.Columns.Add("StrControllerFromDate");
        dtblAll.Columns.Add("StrControllerToDate");
        dtblAll.Columns.Add("LeaveTypeName");
        dtblAll.Columns.Add("LeaveStatus");
        dtblAll.Columns.Add("Begintime");
        dtblAll.Columns.Add("EndTime");
        dtblAll.Columns.Add("Remarks");
        dtblAll.Columns.Add("ApplicableSession");
        dtblAll.Columns.Add("AppliedDate");
        dtblAll.Columns.Add("OutDoorType");
        dtblAll.Columns.Add("LeaveTypeId");
        dtblAll.Columns.Add("LeaveType");
        dtblAll.Columns.Add("FromDate", typeof(DateTime));
        dtblAll.Columns.Add("LeaveAppliedBy");
        dtblAll.Columns.Add("ManagerId");
        dtblAll.Columns.Add("TotalLeaveDay");

        SettingsDAL objSettings = new SettingsDAL();
        var LockDay = objSettings.GetAttendanceLockOnDay();
        DateTime FromDate = Convert.ToDateTime(dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
        DateTime ToDate = Convert.ToDateTime(dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"));
        string IdsToFilter = "";
        string EmployeeCodeInDevice = "";
        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        DataGridDAL objDataGridDAL = new DataGridDAL();
        DataTable dtblEmployees = new DataTable();
        string strSql = "";
        if (Convert.ToBoolean(objSystemUser.IsManager))
        {
             strSql = "select Employees.EmployeeId,Employees.EmployeeCodeInDevice from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where userid=" + objSystemUser.UserId;
            dtblEmployees = objDataGridDAL.getDataGridRecordsWithSQL(strSql, "");
        }
        else
        {
            dtblEmployees = objDataGridDAL.getDataGridRecordsWithMaxRecords("Employee", "", 0, "", "", "");
        }
        StringBuilder objStringBuilder = new StringBuilder();
        StringBuilder objStringBuilderCode = new StringBuilder();
        foreach (DataRow dr in dtblEmployees.Rows)
        {
            objStringBuilder.Append(dr["EmployeeId"].ToString() + ",");
            objStringBuilderCode.Append("'" + dr["EmployeeCodeInDevice"].ToString() + "',");
        }
        IdsToFilter = objStringBuilder.ToString();
        EmployeeCodeInDevice = objStringBuilderCode.ToString();

        if (!string.IsNullOrWhiteSpace(IdsToFilter)&& IdsToFilter.EndsWith(","))
                IdsToFilter = IdsToFilter.Remove(IdsToFilter.LastIndexOf(","));
        WriteLog(EmployeeCodeInDevice);
        WriteLog(IdsToFilter);
        if (Convert.ToBoolean(objSystemUser.IsAdmin))
        {
            IdsToFilter = "";
            EmployeeCodeInDevice ="";
        }
        
        try
        {
            EmployeeLeaveEntryDAL objEmployeeDAL_EmpLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            EmployeeSpecialEntryDAL objEmployeeDAL_ODEntryDAL = new EmployeeSpecialEntryDAL();
            DeviceDAL objLoginDAL = new DeviceDAL();

            DataTable dtblEmployeeLeaveEntry = new DataTable();
            DataTable dtblEmployeeODEntry = new DataTable();
            DataTable dtblAttendanceRegularize = new DataTable();
            DataTable dtblAttendanceOverride = new DataTable();


            

            dtblEmployeeLeaveEntry = objEmployeeDAL_EmpLeaveEntryDAL.GetEmployeeAppliedLeaveBwFromToDate(IdsToFilter, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "");
            dtblEmployeeODEntry = objEmployeeDAL_ODEntryDAL.GetEmployeeAppliedODEntryBwFromDate(IdsToFilter, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"), "");
            dtblAttendanceRegularize = objLoginDAL.GetEmployeeAppliedAttRegularizeEntry(EmployeeCodeInDevice, FromDate, ToDate, "");
            dtblAttendanceOverride = objLoginDAL.GetEmployeeAppliedAttOverrideEntry(IdsToFilter, FromDate, ToDate);
            #region Add Leaves/OD  to dtblAll

            foreach (DataRow dr in dtblEmployeeLeaveEntry.Rows)
            {
                double multiplyingFactor = Convert.ToDouble(dr["LeaveStatus"]);
                DateTime dtFromDate = Convert.ToDateTime(dr["LeaveDate"]).Date;
                DateTime dtToDate = Convert.ToDateTime(dr["ToDate"]).Date;
                double BetweenDaysCount = ExcatDateDiff(DateInterval.Day, dtFromDate, dtToDate) * multiplyingFactor;
                if (dr["LeaveTypeId"].ToString() == "2")//Compoff
                {
                    dtblAll.Rows.Add(dr["EmployeeLeaveEntryId"], "CompOff Regularize", dr["EmployeeId"], dr["EmployeeCode"], dr["EmployeeName"], 
                        Convert.ToDateTime(dr["LeaveDate"]).ToString("dd-MMM-yyyy"), 
                        Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                        Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"),
                        Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                        "", dr["LeaveStatus"], "", "", dr["Remarks"], dr["ApplicableSession"], dr["AppliedDate"],
                        "", dr["LeaveTypeId"], dr["LeaveTypeCode"], Convert.ToDateTime(dr["LeaveDate"]), dr["LeaveAppliedBy"], "", BetweenDaysCount);
                }
                else
                {
                    dtblAll.Rows.Add(dr["EmployeeLeaveEntryId"], "Leave Regularize", dr["EmployeeId"], dr["EmployeeCode"], dr["EmployeeName"], 
                        Convert.ToDateTime(dr["LeaveDate"]).ToString("dd-MMM-yyyy"), 
                        Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"), 
                        Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"),
                        Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                        "", dr["LeaveStatus"], "", "", dr["Remarks"], dr["ApplicableSession"], dr["AppliedDate"],
                        "", dr["LeaveTypeId"], dr["LeaveTypeCode"], Convert.ToDateTime(dr["LeaveDate"]), dr["LeaveAppliedBy"], "", BetweenDaysCount);
                }
            }

            foreach (DataRow dr in dtblEmployeeODEntry.Rows)
            {
                dtblAll.Rows.Add(dr["EmployeeSpecialEntryId"], "OutDoor  Regularize", dr["EmployeeId"], dr["EmployeeCode"], dr["EmployeeName"], 
                    Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("dd-MMM-yyyy"), 
                    Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"), 
                    Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("yyyy-MM-dd"),
                    Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                    "", "", dr["BeginTime"], dr["EndTime"], dr["Remarks"], "", dr["AppliedDate"],
                    dr["OutDoorType"], '0', "", Convert.ToDateTime(dr["SpecialEntryDate"]), "", "", 0);
            }
            #endregion
            #region AttendanceRegularize 

            foreach (DataRow dr in dtblAttendanceRegularize.Rows)
            {
                string EmployeeName = dr["EmployeeName"].ToString();
                string EmployeeId = dr["EmployeeId"].ToString();
                dtblAll.Rows.Add(dr["DeviceLogId"], "Attendance Regularize", Convert.ToInt32(EmployeeId), dr["UserId"], EmployeeName,
                   Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss"),
                    Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss"),
                    Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                    Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                    dr["AttDirection"].ToString(), "", "", "", dr["Remarks"] + "---" + dr["LogRecordLocation"], "", "1900-01-01",
                    "", '0', "", Convert.ToDateTime(dr["LogDate"]), "", "", 0);
            }
            #endregion
            #region Attendance Override
            foreach (DataRow dr in dtblAttendanceOverride.Rows)
            {                
                dtblAll.Rows.Add(dr["PreserveEmployeeAttendanceId"], "Att Override", dr["EmployeeId"], dr["EmployeeCode"], dr["EmployeeName"],
                    Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                    Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                    Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                    Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                    "", dr["AttStatus"], "", "", dr["Remarks"], "", "",dr["AttStatus"],'0',"",Convert.ToDateTime(dr["AttendanceDate"]), "", "", 0);
            }
            #endregion
            DataView dataView = dtblAll.DefaultView;
            DataTable LeaveManagers = dataView.ToTable(true, "EmployeeId");
            string EmployeeIds = "";
            foreach (DataRow dr in LeaveManagers.Rows)
            {
                EmployeeIds = EmployeeIds + dr["EmployeeId"].ToString() + ",";
            }
            if(!string.IsNullOrWhiteSpace(EmployeeIds))
            EmployeeIds = EmployeeIds + "0";
            if(string.IsNullOrWhiteSpace(EmployeeIds))
            EmployeeIds = "0";
            strSql = "select LoginName,EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join SystemUsers on EmployeeReportingManagers.UserId=SystemUsers.UserId  where EmployeeReportingManagers.EmployeeId in    (" + EmployeeIds + ")";
            DataGridDAL objDataGridDALManager = new DataGridDAL();
            DataTable dtblManager = objDataGridDALManager.getDataGridRecordsWithSQL(strSql,"");
            
            foreach (DataRow dr in dtblAll.Rows)
            {
                string EmployeeID = dr["EmployeeId"].ToString();
                var res=dtblManager.Select("EmployeeId=" + EmployeeID).FirstOrDefault();
                if(res!=null)
                {
                    string UserName=res["LoginName"].ToString();
                    dr["ManagerId"] = UserName;
                }
            }
            if (dtblEmployeeLeaveEntry != null)
                dtblEmployeeLeaveEntry.Dispose();
            if (dtblEmployeeODEntry != null)
                dtblEmployeeODEntry.Dispose();
            if (dtblAttendanceRegularize != null)
                dtblAttendanceRegularize.Dispose();
            if (dtblAttendanceOverride != null)
                dtblAttendanceOverride.Dispose();
        }
        catch (Exception e)
        {
            WriteLog(e.Message);
            WriteLog(e.StackTrace);
        }
        return dtblAll;


    }

    protected void Grid_PendingApproval_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        PopulateDataGrid();
    }

    protected void btn_Filter_Click(object sender, EventArgs e)
    {
        PopulateDataGrid();
        Grid_PendingApproval.DataBind();
    }
    
    protected void btn_Approve_Click(object sender, EventArgs e)
    {
        ApproveDeclineStatus(1);
    }
    
    private void ApproveDeclineStatus(int IsApproved)
    {
        string strerr = "";
        string strerr_Final = "";
        SettingsDAL objSettings = new SettingsDAL();
        foreach (GridDataItem item in Grid_PendingApproval.SelectedItems)
        {
            string ApplicationType = item["ApplicationType"].Text.ToString();
            int Id = Convert.ToInt32(item["Id"].Text);
            string EmployeeId = item["EmployeeId"].Text.ToString();
            string StrFromDate = item["StrFromDate"].Text.ToString();
            string StrToDate = item["StrToDate"].Text.ToString();
            string LeaveStatus = item["LeaveStatus"].Text.ToString();
            string Begintime = item["Begintime"].Text.ToString();
            string Endtime = item["EndTime"].Text.ToString();
            string ApplicableSession = item["ApplicableSession"].Text.ToString();
            string OutDoorType = item["OutDoorType"].Text.ToString();
            string LeaveTypeId = item["LeaveTypeId"].Text.ToString();
            string Remarks = item["Remarks"].Text.ToString();
            string AppliedDate = item["AppliedDate"].Text.ToString();
            string LeaveAppliedBy = item["LeaveAppliedBy"].Text.ToString();
            string EmployeeCode = item["EmployeeCode"].Text.ToString();
            string EmployeeName = item["EmployeeName"].Text.ToString();
            AttMonthDAL objAttMonthDAL = new AttMonthDAL();
            var fromDate = Convert.ToDateTime(StrFromDate).ToString("yyyy-MM-dd");
            var toDate = Convert.ToDateTime(StrToDate).ToString("yyyy-MM-dd");
            bool IsAttendanceLocked = objAttMonthDAL.IsAttendanceLocked(fromDate, toDate, EmployeeId);
            if (IsAttendanceLocked)
            {
                strerr= "Attendance has been locked for the given date range " + "FromDate - " + fromDate + " and ToDate - " + toDate;
                MessageBox(strerr);
                return;
            }
            if (ApplicationType == "Att Override")
            {
                strerr = AttendanceOverride(EmployeeId, StrFromDate, StrToDate, LeaveStatus, IsApproved);
            }
            else if (ApplicationType == "Leave Regularize" || ApplicationType == "CompOff Regularize")
            {
                strerr = EmployeeLeaveEntry(Id, AppliedDate, EmployeeCode, LeaveAppliedBy, Convert.ToInt32(EmployeeId), StrFromDate, StrToDate, LeaveTypeId, LeaveStatus, ApplicableSession, Remarks,"", Convert.ToBoolean(IsApproved));
            }
            else if (ApplicationType == "OutDoor  Regularize")
            {
                strerr = OutDoorEntry(Convert.ToInt32(EmployeeId), StrFromDate, StrToDate, AppliedDate, Begintime, Endtime, OutDoorType, Convert.ToBoolean(IsApproved),Remarks,"");
            }
            else if (ApplicationType == "Attendance Regularize")
            {
                strerr = ApproveDeclineAttRegularize(StrFromDate, Id, Remarks, IsApproved, EmployeeCode, EmployeeName);
            }
            strerr_Final = strerr_Final + strerr + Environment.NewLine;
        }
        strerr_Final = strerr_Final.Replace(Environment.NewLine, "</br>");
        MessageBox(strerr_Final);
    }
    public string AttendanceOverride(string EmployeeId, string AttendanceDate, string ToDate, string AttStatus,int IsApproved)
    {
        DateTime dtAttendanceDate = Convert.ToDateTime(AttendanceDate);
        string strWhere = " AttendanceDate between #" + dtAttendanceDate.ToString("yyyy-MM-dd") + " 00:00:00# and #" + dtAttendanceDate.ToString("yyyy-MM-dd") + " 23:59:59# and Employees.EmployeeId=" + EmployeeId + "  order by AttendanceLogs.EmployeeId,AttendanceDate";
        DataGridDAL objDataGridDAL = new DataGridDAL();
        SettingsDAL objSettings = new SettingsDAL();
        bool IsSingleAttTable = objSettings.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
        string strRecords = "0";
        DataTable dtblEmployeeStatus = new DataTable();
        if (!IsSingleAttTable)
        {
            dtblEmployeeStatus = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(strRecords), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"), 
                Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"),"");
        }
        else
        {
            dtblEmployeeStatus = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", strWhere, Convert.ToInt16(strRecords),"","","");
        }
        if (dtblEmployeeStatus.Rows.Count == 0)
            return "Attendance is not yet Calculated for the selected Date.";
        double Status = 0;
        if (AttStatus == "Present")
        {
            Status = 1;
        }
        else
        {
            Status = 0.5;
        }
        
        string AttendanceDayStatus = "";
        string StatusCode = "";
        double Present = 0;
        double Abscent = 0;
        if (Status == 1)
        {
            Present = 1;
            Abscent = 0;
            AttendanceDayStatus = "Present";
            StatusCode = "P";
        }
        else if (Status == 0.5)
        {
            Present = 0.5;
            Abscent = 0.5;
            AttendanceDayStatus = "½P";
            StatusCode = "½P";
        }
       
        string appStatus = "";
        if (Convert.ToBoolean(IsApproved))
        {
            appStatus = "Approved";
        }
        else
        {
            appStatus = "Declined";
        }
        ProcessAttLogs objProcessAttLogs = new ProcessAttLogs()
        {
            ProcessAttDate = AttendanceDate,
            ToDate = ToDate,
            EmployeeId = Convert.ToInt32(EmployeeId),
            CategoryId = Convert.ToInt32(dtblEmployeeStatus.Rows[0]["CategoryId"]),
            Status = AttendanceDayStatus,
            AttStatus = AttendanceDayStatus,
            StatusCode = StatusCode,
            Present = Present,
            Absent = Abscent,
            IsPreserveAttendance = 1,
            IsApproved = IsApproved,
            AppStatus = appStatus
        };
        AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
        objAttendanceLogDAL.SaveOverrideEmployeeAttendance(objProcessAttLogs);
        return "Attendance Reguralize " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully.";

    }
    public string ApproveDeclineAttRegularize(string LogDate, int DeviceLogId, string Remarks, int IsApproved,string EmployeeCode,string EmployeeName)
    {
        if ((this.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser) == null)
        {
            Response.Redirect("LogOff.aspx");
            return "";
        }
        string loginEmpId = (this.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).EmployeeId.ToString();
        SystemUser objSystemUser = (this.Session["objSystemUser"] as SystemUser);

        if (!Convert.ToBoolean(IsApproved))
        {
            IsApproved = 2;
        }
        if (Remarks.Length > 500)
        {
            Remarks = Remarks.Remove(490);
        }
        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        

        DeviceDAL objLoginDAL = new DeviceDAL();
        BiometricLogs objBiometricLogs = objLoginDAL.GetDeviceLogsDetailsByDeviceLogId(LogDate,DeviceLogId.ToString());
        Staff objStaff = objEmployeeDAL.GetEmployeeDetailsByEmployeeCodeInDevice(objBiometricLogs.EmployeeCodeInDevice);
        string StrError = objLoginDAL.ApproveDeclineAttRegularization(LogDate, DeviceLogId, IsApproved, objSystemUser.LoginName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), objStaff.StaffId.ToString());

        return StrError + " for Employee " + EmployeeCode;

    }
    public string EmployeeLeaveEntry(int EmployeeLeaveEntryId, string AppliedDate, string EmployeeCode, string LeaveAppliedBy, int EmployeeId, string FromDate, string ToDate,
        string LeaveTypeId, string LeaveStatus, string ApplicableSession, string Remarks,string ManagerRemarks, bool IsApproved = true)
    {
        if ((this.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser) == null)
        {
            Response.Redirect("LogOff.aspx");
            return "";
        }
        if (string.IsNullOrWhiteSpace(LeaveAppliedBy))
        {
            AppliedDate = "1900-01-01";
        }
        string loginEmpId = (this.Session["objSystemUser"] as SystemUser).EmployeeId.ToString();
        SystemUser objSystemUser = (this.Session["objSystemUser"] as SystemUser);

        
        EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        Staff em = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
        Staff empLogin = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(loginEmpId));

        DateTime dtFromDate = Convert.ToDateTime(FromDate);
        DateTime dtToDate = Convert.ToDateTime(ToDate);
        SettingsDAL sett = new SettingsDAL();
        var StartMonth = sett.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", "");
        Convert.ToDateTime(StartMonth);
        if (Convert.ToDateTime(dtFromDate).Date > Convert.ToDateTime(dtToDate).Date)
        {
            return "From Date should not be greater than To Date.";
        }
        if (string.IsNullOrWhiteSpace(Remarks))
        {
            Remarks = ManagerRemarks;
        }
        LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
        LeaveType objLeaveType = objLeaveTypeDAL.GetLeaveTypeDetails(Convert.ToInt16(LeaveTypeId), "");
        string EmpGender = em.Gender;
        if (objLeaveType.Gender != "All" && objLeaveType.Gender != EmpGender)
        {
            return " Leave Type is applicable for " + objLeaveType.Gender + " Employees only. So please select " + objLeaveType.Gender + " Employees only.";
        }

        DateTime dtJoining = Convert.ToDateTime(em.DOJ);
        DateTime dtConfirmation = Convert.ToDateTime(em.DOC);

        if (objLeaveType.AvailFrom == "JoiningDate")
        {
            if (Convert.ToDateTime(FromDate) < dtJoining || Convert.ToDateTime(ToDate) < dtJoining)
            {
                return "You cannot avail this leave type due to AvailFrom 'After Date Of Joining'.";
            }
        }
        else if (objLeaveType.AvailFrom == "ConfirmationDate")
        {
            if (Convert.ToDateTime(FromDate) < dtConfirmation || Convert.ToDateTime(ToDate) < dtConfirmation)
            {
                return "You cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'.";
            }
        }
        else if (objLeaveType.AvailFrom == "AfterEmploymentCompleted")
        {
            int iDays = CommonFunction.DateDiff_int(DateInterval.Day, dtJoining.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
            if (iDays < objLeaveType.AvailAfterDaysEmployment)
            {
                return "You cannot avail this leave type due to AvailFrom 'After Employment Completion'.";
            }

        }
        if (!Convert.ToBoolean(objSystemUser.IsAdmin))
        {
            if (dtFromDate.Date > DateTime.Now.Date)
            {
                int count = CommonFunction.DateDiff_int(DateInterval.Day, DateTime.Now.Date.ToString("yyyy-MM-dd"), dtFromDate.Date.ToString("yyyy-MM-dd"));
                if (count < 1)
                    return "This leave cannot be approved.";
            }
            else if (DateTime.Now.Date > dtFromDate.Date)
            {
                DateTime dtApplied = Convert.ToDateTime(AppliedDate);
                int count = CommonFunction.DateDiff_int(DateInterval.Day, dtApplied.ToString("yyyy-MM-dd"), DateTime.Now.Date.ToString("yyyy-MM-dd"));
                if (count > 1)
                    return "This leave cannot be approved.";
            }
        }

        string filterExpression = string.Empty;

        Hashtable objHashTable = new Hashtable();
        EmployeeLeaveEntry objEmployeeLeaveEntry = new EmployeeLeaveEntry()
        {
            EmployeeCodes = new System.Collections.ArrayList(),
            EmployeeIds = new System.Collections.ArrayList(),
            LeaveStatus = LeaveStatus,
            LeaveDuration = 0
        };
        objEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeCode);
        objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
        objEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(LeaveTypeId);
        objEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
        objEmployeeLeaveEntry.ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
        objEmployeeLeaveEntry.IsApproved = Convert.ToInt16(IsApproved);
        objEmployeeLeaveEntry.ApprovedBy = empLogin.LoginName;
        objEmployeeLeaveEntry.Remarks = Remarks;
        objEmployeeLeaveEntry.Reason = Remarks;
        objEmployeeLeaveEntry.ManagerRemarks = ManagerRemarks;
        objEmployeeLeaveEntry.ContactNumber = "";
        objEmployeeLeaveEntry.LastModifiedBy = empLogin.LoginName;
        objEmployeeLeaveEntry.ApplicableSession = ApplicableSession;
        objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        objEmployeeLeaveEntry.LeaveApplicationStatus = IsApproved ? "Approved" : "Declined";
        objEmployeeLeaveEntry.ApprovedDeclinedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        objEmployeeLeaveEntry.EmployeeLeaveEntryId = EmployeeLeaveEntryId;
        objEmployeeLeaveEntry.LeaveAppliedBy = LeaveAppliedBy;
        objEmployeeLeaveEntry.IsApplyingLeave = false;
        if(LeaveTypeId=="2")
        {
            DateTime dtSelectedCompOff=objEmployeeLeaveEntryDAL.GetCompOffWOPHOPDate_PendingApproval(EmployeeId.ToString(), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"));
            if(dtSelectedCompOff.Year==1900)
            {
                return "please select Compoff Present Day.";
            }
            objEmployeeLeaveEntry.WOP_HPDate = dtSelectedCompOff.ToString("yyyy-MM-dd");
        }
        var TodaysDate = objEmployeeLeaveEntryDAL.GetLeaveAppliedDateById(EmployeeLeaveEntryId);
        objEmployeeLeaveEntry.AppliedDate = TodaysDate;
        var daysCount = objEmployeeLeaveEntryDAL.GetBetweenDaysCount(EmployeeId.ToString(), objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, objEmployeeLeaveEntry.LeaveTypeId.ToString());
        objEmployeeLeaveEntry.BetweenDaysCount = daysCount;
        objEmployeeLeaveEntryDAL.DeleteEmployeeLeaveEntry(EmployeeLeaveEntryId, false,false);
        if (objEmployeeLeaveEntry.IsApproved == 1)
            objEmployeeLeaveEntryDAL.UpdateEmployeeCompOffRequestEntries(Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), 1, 1, EmployeeId.ToString());
        else
            objEmployeeLeaveEntryDAL.UpdateDeclineEmployeeCompOffRequestEntries(Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), objEmployeeLeaveEntry.EmployeeId.ToString());

        string StrMsg = "";
        StrMsg = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
        if (string.IsNullOrWhiteSpace(StrMsg))
        {
            return "Employee Leave Updated Updated Successfully.";
        }
        return StrMsg;
        

    }
    public string OutDoorEntry(int EmployeeId, string strFromDate, string strtoDate, string AppliedDate, string Begintime, string Endtime, string OutDoorType,bool IsApproved,string Remarks,string ManagerRemarks)
    {
        if ((this.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser) == null)
        {
            Response.Redirect("LogOff.aspx");
            return "";
        }
        string loginEmpId = (this.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser).EmployeeId.ToString();
        SystemUser objSystemUser = (this.Session["objSystemUser"] as SystemUser);



        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
        Staff em = objEmployeeDAL.GetEmployeeDetails(EmployeeId);
        Staff empLogin = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(loginEmpId));

        DateTime dtFromDate = Convert.ToDateTime(strFromDate);
        DateTime dtToDate = Convert.ToDateTime(strtoDate);
        if (Convert.ToDateTime(dtFromDate).Date > Convert.ToDateTime(dtToDate).Date)
        {
            return "From Date should not be greater than To Date.";
        }
        if (string.IsNullOrWhiteSpace(Remarks))
        {
            Remarks = ManagerRemarks;
        }
        double ActualHours = CommonFunction.DateDiff(DateInterval.Hour, Begintime, Endtime);
        if (ActualHours == 0)
            return "Duration between BeginTime and EndTime should not be 0.";
        string filterExpression = string.Empty;

        Hashtable objHashTable = new Hashtable();

        if (!CommonFunction.IsValidDateTime(AppliedDate))
            AppliedDate = "1900-01-01";
        objHashTable = new Hashtable();
        objHashTable.Add("EmployeeId", EmployeeId);
        objHashTable.Add("Duration", ActualHours);
        objHashTable.Add("SpecialEntryDate", dtFromDate.ToString("yyyy-MM-dd"));
        objHashTable.Add("ToDate", dtToDate.ToString("yyyy-MM-dd"));
        objHashTable.Add("BeginTime", Begintime);
        objHashTable.Add("EndTime", Endtime);
        objHashTable.Add("IsApproved", IsApproved?1:0);
        objHashTable.Add("ApprovedBy", objSystemUser.LoginName);
        objHashTable.Add("Remarks", Remarks);
        objHashTable.Add("LastModifiedBy", objSystemUser.LoginName);
        objHashTable.Add("ApplicableSession", "All");
        objHashTable.Add("LastModifiedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
        objHashTable.Add("ODApplicationStatus", IsApproved ? "Approved" : "Declined");
        objHashTable.Add("OutDoorType", OutDoorType);
        objHashTable.Add("AppliedDate", Convert.ToDateTime(AppliedDate).ToString("yyyy-MM-dd"));
        objHashTable.Add("ApprovedDeclinedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        objHashTable.Add("ManagerRemarks", ManagerRemarks);

        EmployeeSpecialEntryDAL objEmployeeSpecialEntryDAL = new EmployeeSpecialEntryDAL();
        string StrMsg = "";

        objEmployeeSpecialEntryDAL.AssignEmployeeSpecialEntry(objHashTable, StrMsg);
        return "OutDoor Updated Successfully.";
    }
    protected void btn_Decline_Click(object sender, EventArgs e)
    {
        ApproveDeclineStatus(0);
    }
    private void MessageBox(string strMessage)
    {
        RadWindowManager1.RadAlert(strMessage, 450, 120, "Message", "");
    }

    protected void btn_ExportToExcel_Click(object sender, EventArgs e)
    {
        DataTable DataGridRecords = objGetAllRecords();
        string FileName = "PendingApprovals_" + DateTime.Now.ToString("yyMMddHHmmss") + ".csv";
        string Path = Server.MapPath("~/FileUpload_PostedFile//") + FileName;

        DataGridRecords.Columns.Remove("Id");
        DataGridRecords.Columns.Remove("EmployeeId");
        DataGridRecords.Columns.Remove("StrControllerFromDate");
        DataGridRecords.Columns.Remove("StrControllerToDate");        
        DataGridRecords.Columns.Remove("LeaveTypeId");
        DataGridRecords.Columns.Remove("Begintime");
        DataGridRecords.Columns.Remove("EndTime");
        DataGridRecords.Columns.Remove("ApplicableSession");
        DataGridRecords.Columns.Remove("AppliedDate");
        DataGridRecords.Columns.Remove("OutDoorType");
        DataGridRecords.Columns.Remove("FromDate");
        DataGridRecords.Columns.Remove("TotalLeaveDay");
        
        
        CommonFunction.WriteToCsvFile(DataGridRecords, Path);
        DataGridRecords.Dispose();
        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();
        objGlobalReportViewerClass.ExcelFilePath = "~/FileUpload_PostedFile/" + FileName;
        objGlobalReportViewerClass.ExcelFileName = FileName;
        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;
        OpenNewWindow();
    }
    private void OpenNewWindow()
    {
        string strExportReportpath = "Reports/ExcelExportReport.aspx";
        string callScript = "window.open('" + strExportReportpath + "', 'popup_window');";
        ClientScript.RegisterStartupScript(this.GetType(), "script", callScript, true);
    }
}

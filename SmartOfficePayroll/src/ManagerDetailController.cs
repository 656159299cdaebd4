/*
 * Serves a manager's self-service pages for reviewing subordinates' attendance overrides, shift
 * allowances, out-door entries and leave entries. Almost every action first checks that the
 * session holds an ESSEmployee and otherwise redirects to the session-expired page. The grid
 * actions build a date-bounded filter string for DataGridDAL and restrict it to the manager's
 * reporting employees, or to the approval-workflow list when one exists. They then add approver
 * status to the rows and return Kendo data-source JSON. The approval actions hand the decision to
 * the matching DAL and answer with an IsSuccess/Message object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ralroNor.ClassObj;
using ralroNor;
using ralroNor.Data_Access_Layler;
using System.Configuration;
using System.IO;

namespace SmartOfficePayroll.Controllers
{
    public partial class ManagerDetailController : Controller
    {
        #region Attendance Maintenance

        /// <summary>
        /// Records a manager's approve or decline of one shift allowance. IsApproved arrives as an
        /// int and reaches the DAL through Convert.ToBoolean, so any non-zero value is stored as
        /// approved.
        /// </summary>
        public ActionResult ApproveDeclineEnployeeShiftAllowance(int EmployeeShiftAllowanceId, string ManagerRemarks, int IsApproved)
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");

            var msg = new AttendanceLogDAL().ApproveDeclinedEmployeeShiftAllowance(EmployeeShiftAllowanceId.ToString(), ManagerRemarks, Convert.ToBoolean(IsApproved));
            // Success is recognised only by this exact phrase inside the DAL's reply. Any other
            // text, including a reworded success message, goes back to the client as a failure
            // message.
            if(msg.Contains("Entry Updated Successfully.")) return Json(new { IsSuccess = true, Message = "Shift Allowance " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully." });

            return Json(new { IsSuccess = false, Message = msg });
        }
        /// <summary>
        /// Overrides one employee's attendance for a single date as a full or half day present and
        /// records the manager's decision. The already calculated AttendanceLogs row supplies the
        /// CategoryId, so the override is refused when no row exists for that date.
        /// </summary>
        [HttpPost]
        public ActionResult ApproveDeclineAttendanceOverride(string EmployeeId, string AttendanceDate, string ToDate, string AttStatus, int IsApproved)
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");
            var dt = Convert.ToDateTime(AttendanceDate);
            // The same date is used for both bounds, so the filter selects only that employee's
            // rows for the one AttendanceDate. ToDate is not part of the filter; it is only copied
            // onto the override object.
            var WhereCondition = " AttendanceDate between #" + dt.ToString("yyyy-MM-dd") + "# and #" + dt.ToString("yyyy-MM-dd") + "# and Employees.EmployeeId=" +
            Convert.ToInt32(EmployeeId) + "  order by AttendanceLogs.EmployeeId,AttendanceDate";
            DataGridDAL dalGrid = new DataGridDAL();
            string maxRec = "0";
            DataTable dt1 = new DataTable();

            // Convert.ToBoolean turns a missing setting into false, which selects the second call.
            // When the setting is true, the DAL also receives the attendance date as both the from
            // and the to value.
            if (Convert.ToBoolean(ConfigurationManager.AppSettings["IsMultiTableAttendanceLogs"])) dt1 = dalGrid.getDataGridRecordsWithMaxRecords("AttendanceLogs", WhereCondition, Convert.ToInt16(maxRec), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"));
            else dt1 = dalGrid.getDataGridRecordsWithMaxRecords("AttendanceLogs", WhereCondition, Convert.ToInt16(maxRec), "", "");

            if (dt1.Rows.Count == 0)
                return Json(new { IsSuccess = false, Message = "Attendance is not yet Calculated for the selected Date." });
            
            double present = 0;
            // Only the exact text "Present" gives a full day. Any other status, including
            // "Absent", is treated as half present.
            if (AttStatus == "Present") present = 1;
            else present = 0.5;
            string AttStatusExt = ""; //Present / Absent
           
            string StatusCode = ""; //P/A
            double present_day = 0, absent_day = 0;
            // present can only be 1 or 0.5 here, so one of these branches always runs. For
            // example, 1 gives Present=1, Absent=0 and code "P", while 0.5 gives 0.5 and 0.5 with
            // "½P" as both the text and the code.
            if (present == 1) { present_day = 1;absent_day  = 0;AttStatusExt = "Present";StatusCode  = "P"; }
            else if (present == 0.5) { present_day = 0.5;absent_day = 0.5;AttStatusExt = "½P";StatusCode  = "½P";}

            var s = "";
            if (Convert.ToBoolean(IsApproved)) s = "Approved";
            else s = "Declined";

            // Status and AttStatus both take the extended text. AppStatus carries the word
            // matching IsApproved, and IsApproved itself is passed through unchanged as the int.
            ProcessAttLogs obj = new ProcessAttLogs
            {
                ProcessAttDate = AttendanceDate,
                ToDate = ToDate,
                EmployeeId = Convert.ToInt32(EmployeeId),
                CategoryId = Convert.ToInt32(dt1.Rows[0]["CategoryId"]),
                Status  = AttStatusExt,
                AttStatus = AttStatusExt,
               
                StatusCode = StatusCode,
                Present = present_day,
                Absent = absent_day,
                IsPreserveAttendance = 1,
                IsApproved= IsApproved,
                AppStatus = s
            };
            new AttendanceLogDAL().SaveOverrideEmployeeAttendance(obj);
            GC.Collect(); GC.SuppressFinalize(this);
            return Json(new { IsSuccess = true, Message = "Attendance Reguralize " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully." });
        }
        #endregion

        #region OutDoor Approval
        /// <summary>
        /// Opens the out-door approval page with a default filter window running from the
        /// attendance lock day of the current attendance month to the same day one month later.
        /// </summary>
        public ActionResult EmployeeODEntryDetailsIndex()
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");

            int AttendanceLockOnDay = new SettingsDAL().GetAttendanceLockOnDay();
            DateTime FilterFromDate;
            DateTime FilterToDate;
            if (DateTime.Now.Day >= AttendanceLockOnDay)
            {
                // Today's day is at least the lock day, so the lock day exists in the current
                // month. For example, with lock day 21 on 25 March the window is 21 March to 21
                // April.
                FilterFromDate = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + AttendanceLockOnDay.ToString());
                FilterToDate = FilterFromDate.AddMonths(1);
            }
            else
            {
                // Before the lock day the window starts in the previous month. January wraps to
                // December of the prior year. Other months clamp the day to that month's length:
                // lock day 31 on 10 March gives 28 February (non-leap year), and AddMonths then
                // gives 28 March.
                if (DateTime.Now.Month == 1) FilterFromDate = Convert.ToDateTime((DateTime.Now.Year - 1).ToString() + "-" + 12.ToString() + "-" + AttendanceLockOnDay.ToString());
                else FilterFromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month - 1, Math.Min(AttendanceLockOnDay, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month - 1)));
                FilterToDate = FilterFromDate.AddMonths(1);
            }
            ViewBag.FilterFromDate = FilterFromDate;
            ViewBag.FilterToDate = FilterToDate;

            GC.Collect();GC.SuppressFinalize(this);
            return PartialView();
        }
        /// <summary>
        /// Supplies the out-door grid with the special entries of the manager's employees between
        /// the two dates, newest first.
        /// </summary>
        public ActionResult EmployeeODEntryDetailsIndexAsyc([DataSourceRequest]DataSourceRequest objRequest, string strFromDate, string strToDate)
        {

            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");

            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            string str_DateFrom = Convert.ToDateTime(strFromDate).ToString("yyyy-MM-dd");
            string str_DateTo = Convert.ToDateTime(strToDate).ToString("yyyy-MM-dd");

            string str_EmployeeIds = "";
            // Builds a comma-separated id list such as "12,15,". The trailing comma is stripped
            // further down.
            foreach (string EmpId in objESSEmployee.ReportingEmployees) 
            str_EmployeeIds += EmpId + ",";

            var objEmployDAL = new EmployeeDAL();
            var Ids = objEmployDAL.GetEmployeeIds_ApprovalWorkFlow(objESSEmployee.EmployeeId, "OutDoor");
            // A non-empty approval-workflow list for "OutDoor" replaces the reporting-employee
            // list entirely rather than being added to it.
            if (Ids.Count > 0)
            {
                str_EmployeeIds = "";
                foreach (string _Id in Ids)str_EmployeeIds += _Id + ",";
            }

              if (str_EmployeeIds.EndsWith(",")) str_EmployeeIds = str_EmployeeIds.Remove(str_EmployeeIds.LastIndexOf(","));

            string WhereClause = "Employees.EmployeeId in(" + str_EmployeeIds + ")  and" +
                "    SpecialEntryDate between #" + str_DateFrom + "# and #" + str_DateTo + "# order by SpecialEntryDate desc";

             DataGridDAL dalGrid = new DataGridDAL();
             string maxRec = "0";
             var dt = dalGrid.getDataGridRecordsWithMaxRecords("EmployeeSpecialEntry", WhereClause, Convert.ToInt16(maxRec), "", "", "");

             //Update approver name and status etc
             dt = objEmployDAL.GetOutDoorEntityApproverStatus(dt, objESSEmployee.EmployeeId, false);
            
              // ConvertDataTable maps each row onto an EmployeeSpecialEntry. The display strings
              // are then rebuilt from the DateTime properties in dd-MMM-yyyy form.
              var result = CommonFunction.ConvertDataTable<EmployeeSpecialEntry>(dt);
              foreach (var entry in result)
              {
                  entry.SpecialEntryDate = entry.SpecialEntryDateDateTime.ToString("dd-MMM-yyyy");
                  entry.ToDate = entry.ToDateDateTime.ToString("dd-MMM-yyyy");
                  // An IsApproved value of 1 shows as "Yes"; every other value shows as "No".
                  entry.IsApprovedStr = entry.IsApproved==1?"Yes":"No";
                 
              }
              dt.Dispose();
              GC.Collect(); GC.SuppressFinalize(this);
              // ToDataSourceResult applies the grid's paging, sorting and filtering from
              // objRequest to the complete in-memory list. AllowGet permits the grid to read by
              // GET.
              return Json(result.AsQueryable().ToDataSourceResult(objRequest), JsonRequestBehavior.AllowGet);
               

        }
        /// <summary>
        /// Returns the details of one out-door entry. Any exception from the DAL is reported as
        /// IsSuccess false with the exception message.
        /// </summary>
        [HttpPost]
        public ActionResult ReadEmployeeODEntry(int EmployeeSpecialEntryId = 0)
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");
            try
            {
                var rec = new EmployeeSpecialEntryDAL().GetEmployeeSpecialEntryDetails(EmployeeSpecialEntryId);
                return Json(new { IsSuccess = true, Details = rec });
            }
            catch (Exception ex) { return Json(new { IsSuccess = false, Message = ex.Message }); }
        }

        /// <summary>
        /// Saves the manager's approve or decline of an out-door entry for EmployeeId and, only
        /// when the save succeeds, sends the notification mail.
        /// </summary>
        [HttpPost]
        public ActionResult OutDoorEntry_Click(int EmployeeId,
            string strFromDate, string strtoDate, 
            string AppliedDate, string Begintime, string Endtime, string OutDoorType, 
            bool IsApproved, string Remarks, string ManagerRemarks)
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var EmployeeDetail = new EmployeeDAL().GetEmployeeDetails(EmployeeId);

            DateTime tmpFromDate, tmpToDate;

            tmpFromDate = Convert.ToDateTime(strFromDate);
            tmpToDate = Convert.ToDateTime(strtoDate);
            // Only the date parts are compared, so times entered with the dates cannot trigger
            // this check.
            if (tmpFromDate.Date > tmpToDate.Date)
                return Json(new { IsSuccess = false, Message = "From Date should not be greater than To Date." });

            // When the employee remark is blank, the manager's remark is stored in both fields.
            if (string.IsNullOrWhiteSpace(Remarks)) Remarks = ManagerRemarks;

            // The duration is in hours as computed by CommonFunction.DateDiff. A zero result is
            // refused before anything is saved.
            double OutDoorDurationBetweenTimes = CommonFunction.DateDiff(DateInterval.Hour, Begintime, Endtime);
            if (OutDoorDurationBetweenTimes == 0)
                return Json(new { IsSuccess = false, Message = "Duration between BeginTime and EndTime should not be 0." });


            String StrWhereClause = string.Empty;

            Hashtable ht = new Hashtable();

            // Replacing an invalid applied date with a fixed value keeps the Convert.ToDateTime
            // call further down from throwing.
            if (!CommonFunction.IsValidDateTime(AppliedDate)) AppliedDate = "1900-01-01";

            // Hashtable.Add throws on a duplicate key, so each key may be added only once in this
            // list.
            ht = new Hashtable();
            ht.Add("EmployeeId", EmployeeId);
            ht.Add("Duration", OutDoorDurationBetweenTimes);
            ht.Add("SpecialEntryDate", tmpFromDate.ToString("yyyy-MM-dd"));
            ht.Add("ToDate", tmpToDate.ToString("yyyy-MM-dd"));
            ht.Add("BeginTime", Begintime);
            ht.Add("EndTime", Endtime);
            ht.Add("IsApproved", IsApproved ? 1 : 0);
            // The approver's code and login name come from the session, not from the request.
            ht.Add("ApprovedBy", objESSEmployee.EmployeeCode);
            ht.Add("Remarks", Remarks);
            ht.Add("LastModifiedBy", objESSEmployee.LoginName);
            ht.Add("ApplicableSession", "All");
            ht.Add("LastModifiedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));

            ht.Add("ODApplicationStatus", IsApproved ? "Approved" : "Declined");
            ht.Add("OutDoorType", OutDoorType);
            ht.Add("AppliedDate", Convert.ToDateTime(AppliedDate).ToString("yyyy-MM-dd"));
            ht.Add("ApprovedDeclinedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ht.Add("ManagerRemarks", ManagerRemarks);

            string strUser = objESSEmployee.EmployeeId.ToString();

            string msg = new EmployeeSpecialEntryDAL().AssignEmployeeSpecialEntry(ht, StrWhereClause);
            // An empty reply from AssignEmployeeSpecialEntry means success. Any text is returned
            // to the client as the failure message and no mail is sent.
            if (string.IsNullOrWhiteSpace(msg))
            {
                // *** Code for sendign Email Notification ***
                new ComposeAndSendMail().SendMailOutDoor_Employee(objESSEmployee.EmployeeId.ToString(), EmployeeId.ToString(),
                  tmpFromDate, tmpToDate, Begintime, Endtime, IsApproved, OutDoorDurationBetweenTimes.ToString(), ManagerRemarks, true);
                GC.Collect(); GC.SuppressFinalize(this);
                return Json(new { IsSuccess = true, Message = "OutDoor Updated Successfully." });
            }
            else
                return Json(new { IsSuccess = false, Message = msg });
        }
        #endregion
        #region Leave Approval

        /// <summary>
        /// Opens the leave approval page with the same lock-day filter window as the out-door page,
        /// plus two leave-type lists. The two lists differ only in the third argument of
        /// GetItems_SelectListItem.
        /// </summary>
        public ActionResult EmployeeLeaveEntryDetailsIndex()
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");
            
            int AttendanceLockOnDay = new SettingsDAL().GetAttendanceLockOnDay();
            DateTime FilterFromDate;
            DateTime FilterToDate;
            if (DateTime.Now.Day >= AttendanceLockOnDay)
            {
                FilterFromDate = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + AttendanceLockOnDay.ToString());
                FilterToDate = FilterFromDate.AddMonths(1);
            }
            else
            {
                if (DateTime.Now.Month == 1) FilterFromDate = Convert.ToDateTime((DateTime.Now.Year - 1).ToString() + "-" + 12.ToString() + "-" + AttendanceLockOnDay.ToString());
                else FilterFromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month - 1, Math.Min(AttendanceLockOnDay, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month - 1)));
                FilterToDate = FilterFromDate.AddMonths(1);
            }
            ViewBag.FilterFromDate = FilterFromDate;
            ViewBag.FilterToDate = FilterToDate;

            var objConditionalList = new ListDAL();
            ViewBag.LeaveTypeList = objConditionalList.GetItems_SelectListItem("ESS_ExtendedLeaveType", "", false,"",false,false);
            ViewBag.FilterLeaveTypeList = objConditionalList.GetItems_SelectListItem("ESS_ExtendedLeaveType", "", true,"",false,false);
            
            GC.Collect(); GC.SuppressFinalize(this);
            return PartialView();
        }
        /// <summary>
        /// Supplies the leave grid with the manager's employees' leave entries between the two
        /// dates, newest first, optionally limited to one leave type.
        /// </summary>
        public ActionResult EmployeeLeaveEntryDetailsAsyc([DataSourceRequest]DataSourceRequest objRequest, string LeaveTypeId, string strFromDate, string strToDate)
        {

            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");

            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            string str_DateFrom =Convert.ToDateTime(strFromDate).ToString("yyyy-MM-dd");
            string str_DateTo = Convert.ToDateTime(strToDate).ToString("yyyy-MM-dd");

            string str_EmployeeIds = "";
            // The same id-list rules as the out-door grid apply here, but the workflow list is
            // looked up for "Leave".
            foreach (string EmpId in objESSEmployee.ReportingEmployees) str_EmployeeIds += EmpId + ",";

            var objEmployDAL = new EmployeeDAL();
            var Ids = objEmployDAL.GetEmployeeIds_ApprovalWorkFlow(objESSEmployee.EmployeeId, "Leave");
            if (Ids.Count > 0)
            {
                str_EmployeeIds = "";
                foreach (string _Id in Ids)str_EmployeeIds += _Id + ",";
            }

            if (str_EmployeeIds.EndsWith(",")) str_EmployeeIds = str_EmployeeIds.Remove(str_EmployeeIds.LastIndexOf(","));

            int LeaveTypeIdValue;
            // TryParse leaves 0 in LeaveTypeIdValue when the text is not a number.
            int.TryParse(LeaveTypeId, out LeaveTypeIdValue);

            var WhereClause = "";
            // The test compares the raw string. For example, "3" filters on LeaveTypeId=3, while
            // "0" switches to all active types with an id above 1. A non-numeric value takes the
            // first branch and filters on id 0.
            if (LeaveTypeId != "0") WhereClause = "Employees.EmployeeId in(" + str_EmployeeIds + ")  and LeaveTypes.RecordStatus=1 and" +
                " LeaveDate between #" + str_DateFrom + "# and #" + str_DateTo + "# and LeaveTypes.LeaveTypeId=" + LeaveTypeIdValue + "  order by LeaveDate desc";
            else WhereClause = "LeaveDate between #" + str_DateFrom + "# and #" + str_DateTo + "# and LeaveTypes.RecordStatus=1 and Employees.EmployeeId in(" +
                str_EmployeeIds + ") and LeaveTypes.LeaveTypeId>1  order by LeaveDate desc";

            DataGridDAL dalGrid = new DataGridDAL();
            string maxRec = "0";
            var dt = dalGrid.getDataGridRecordsWithMaxRecords("EmployeeLeaveEntry", WhereClause, Convert.ToInt16(maxRec), "", "", "");

            //Update approver name and status etc
            dt = objEmployDAL.GetLeaveEntityApproverStatus(dt,objESSEmployee.EmployeeId.ToString(), false);
            // Dates and the Yes/No flag are reformatted for display in the same way as in the
            // out-door grid.
            var result = CommonFunction.ConvertDataTable<EmployeeLeaveEntry>(dt);
            foreach (var entry in result)
            {
                entry.LeaveDate = entry.LeaveDateDateTime.ToString("dd-MMM-yyyy");
                entry.ToDate = entry.ToDateDateTime.ToString("dd-MMM-yyyy");
                entry.IsApprovedStr = entry.IsApproved==1?"Yes":"No";

            }
            dt.Dispose();
            GC.Collect(); GC.SuppressFinalize(this);
            return Json(result.AsQueryable().ToDataSourceResult(objRequest), JsonRequestBehavior.AllowGet);


        }
         /// <summary>
         /// Streams a stored leave attachment by file name, or returns a JSON text when the name is
         /// rejected or the file is absent.
         /// </summary>
         [HttpGet]
        public ActionResult DownloadAttachment(string AttchedFileName)
        {
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");
            // Any name that differs from its own Path.GetFileName part is refused. This rejects
            // names with a directory component, such as "sub\x.pdf".
            if (string.IsNullOrWhiteSpace(AttchedFileName) || AttchedFileName != Path.GetFileName(AttchedFileName))
                return Json("No attachment Exists.", JsonRequestBehavior.AllowGet);

            string strFilepath = AppDomain.CurrentDomain.BaseDirectory + "EmployeeLeaveAttachment\\" + AttchedFileName;

            var objSettingsDAL = new SettingsDAL();
            // For a cloud app the file lives under the shared root folder in a subfolder named by
            // the session's DBName, so each account reads only its own attachments folder.
            if (objSettingsDAL.GetIsCloudApp())
            {
                strFilepath = objSettingsDAL.GetRootAllAccountAppFolder() + Session["DBName"].ToString() + "\\EmployeeLeaveAttachment\\" + AttchedFileName;
            }

            if (!System.IO.File.Exists(strFilepath))
                return Json("No attachment Exists.", JsonRequestBehavior.AllowGet);
            // The response is always labelled application/pdf whatever the file's extension, and
            // the download keeps the requested name.
            return File(strFilepath, "application/pdf", AttchedFileName);
            
           

        }
        /// <summary>
        /// Returns the details of one leave entry without a session check. Exceptions are reported
        /// as IsSuccess false with the exception message.
        /// </summary>
        public JsonResult ReadEmployeeLeaveEntry(long EmployeeLeaveEntryId = 0)
        {
            try
            {
                var rec = new EmployeeLeaveEntryDAL().GetEmployeeLeaveEntryDetails(EmployeeLeaveEntryId);
                return Json(new { IsSuccess = true, Details = rec });
            }
            catch (Exception ex) { return Json(new { IsSuccess = false, Message = ex.Message }); }
        }



        #endregion
    }
}

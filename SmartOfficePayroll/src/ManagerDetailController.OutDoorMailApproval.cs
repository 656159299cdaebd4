/*
 * Handles two approval actions. OutDoorApprovedDeclined signs in through the shared MailLinkLogin
 * and finds the applied out-door entry matching the link's dates and begin time. It refuses a
 * locked range, saves the entry again from a Hashtable carrying the decision and mails the
 * employee; each return after sign-in goes through EndMailLink.
 * ApproveDeclineEnployeeLeaveEncashment instead uses the manager already in the session. It checks
 * that the request exists, belongs to a reporting employee and is undecided, then answers with
 * IsSuccess and Message as JSON.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public partial class ManagerDetailController : Controller
    {
        /// <summary>
        /// Approve or decline an out-door request from the links of the manager's out-door mail
        /// (ComposeAndSendMail.SendMailToManager_OutDoor: eMail, Duration, Remarks, BeginTime, EndTime, LoginName, LoginPassword,
        /// EmployeeId, FromDate, ToDate, Status=Approved/Declined, ApplicableSession, OutDoorType, ManagerId, APIAccoutName).
        /// The manager signs in with the link's login name and password. The applied entry is saved again with the
        /// manager's decision, as the pending-approval page does, and the employee is told by mail.
        /// </summary>
        public ActionResult OutDoorApprovedDeclined(string eMail, string Duration, string Remarks, string BeginTime, string EndTime, int EmployeeId, string FromDate, string ToDate, string Status, string ApplicableSession, string OutDoorType, int ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
        {
            SettingsDAL objSettings;
            ESSEmployee objesslogin;
            // A non-null result ends the request; otherwise the session and the signed-in manager
            // are set.
            ActionResult objResult = MailLinkLogin(LoginName, LoginPassword, APIAccoutName, out objSettings, out objesslogin);
            if (objResult != null) return objResult;

            DateTime tmpFromDate = Convert.ToDateTime(FromDate);
            DateTime tmpToDate = Convert.ToDateTime(ToDate);
            // FromDate is passed as both bounds, and the row must also fall on ToDate's day and
            // start at BeginTime's time of day. BeginTime is parsed per row, so a bad value throws
            // only when rows came back.
            DataRow drOutDoor = new EmployeeSpecialEntryDAL().GetEmployeeAppliedODEntryBwFromDate(EmployeeId.ToString(), tmpFromDate.ToString("yyyy-MM-dd"), tmpFromDate.ToString("yyyy-MM-dd")).Rows.Cast<DataRow>()
                .FirstOrDefault(dr => Convert.ToDateTime(dr["ToDate"]).Date == tmpToDate.Date && Convert.ToDateTime(BeginTime).TimeOfDay == Convert.ToDateTime(dr["BeginTime"]).TimeOfDay);
            // A missing entry and one already decided get the same answer.
            if (drOutDoor == null)
                return EndMailLink(objSettings, "OutDoor request does not exist or has already been Approved/Declined.");
            if (new AttMonthDAL().IsAttendanceLocked(tmpFromDate.ToString("yyyy-MM-dd"), tmpToDate.ToString("yyyy-MM-dd"), EmployeeId.ToString()))
                return EndMailLink(objSettings, "Attendance has been locked for the given date range");

            // Only the exact text "Approved" approves.
            bool IsApproved = Status == "Approved";
            Hashtable ht = new Hashtable();
            ht.Add("EmployeeId", EmployeeId);
            // Duration, BeginTime, EndTime and Remarks come from the stored row, so the saved
            // entry keeps what the employee applied for.
            ht.Add("Duration", drOutDoor["Duration"]);
            ht.Add("SpecialEntryDate", tmpFromDate.ToString("yyyy-MM-dd"));
            ht.Add("ToDate", tmpToDate.ToString("yyyy-MM-dd"));
            ht.Add("BeginTime", Convert.ToString(drOutDoor["BeginTime"]));
            ht.Add("EndTime", Convert.ToString(drOutDoor["EndTime"]));
            ht.Add("IsApproved", IsApproved ? 1 : 0);
            // ApprovedBy is the manager's EmployeeCode, while LastModifiedBy is the login name.
            ht.Add("ApprovedBy", objesslogin.EmployeeCode);
            ht.Add("Remarks", Convert.ToString(drOutDoor["Remarks"]));
            ht.Add("LastModifiedBy", objesslogin.LoginName);
            // A blank session is saved as "All".
            ht.Add("ApplicableSession", string.IsNullOrWhiteSpace(ApplicableSession) ? "All" : ApplicableSession);
            ht.Add("LastModifiedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            ht.Add("ODApplicationStatus", IsApproved ? "Approved" : "Declined");
            // The link's OutDoorType is used only when the stored one is DBNull.
            ht.Add("OutDoorType", drOutDoor["OutDoorType"] == DBNull.Value ? OutDoorType : Convert.ToString(drOutDoor["OutDoorType"]));
            // A DBNull applied date is saved as 1900-01-01.
            ht.Add("AppliedDate", drOutDoor["AppliedDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(drOutDoor["AppliedDate"]).ToString("yyyy-MM-dd"));
            ht.Add("ApprovedDeclinedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ht.Add("ManagerRemarks", "");

            string msg = new EmployeeSpecialEntryDAL().AssignEmployeeSpecialEntry(ht, "");
            // Here any non-blank result is an error message, and an empty one means success.
            if (!string.IsNullOrWhiteSpace(msg))
                return EndMailLink(objSettings, msg);

            // The employee is mailed only after the save, with the stored times and duration.
            new ComposeAndSendMail().SendMailOutDoor_Employee(ManagerId.ToString(), EmployeeId.ToString(), tmpFromDate, tmpToDate,
                Convert.ToString(drOutDoor["BeginTime"]), Convert.ToString(drOutDoor["EndTime"]), IsApproved, Convert.ToString(drOutDoor["Duration"]), "", true);

            return EndMailLink(objSettings, "OutDoor " + (IsApproved ? "Approved" : "Declined") + " Successfully.");
        }

        /// <summary>
        /// Approve or decline a leave encashment request from the links of the manager's mail
        /// (ComposeAndSendMail.SendMailEmployeeLeaveEncash_Manager: EmpLeaveEncashRequestId, ManagerRemarks, IsApproved=1/0).
        /// The link carries no login, so the manager answers signed in to the portal, for an employee reporting to them.
        /// </summary>
        public ActionResult ApproveDeclineEnployeeLeaveEncashment(int EmpLeaveEncashRequestId, string ManagerRemarks, int IsApproved)
        {
            // Without an ESSEmployee in the session, the browser is redirected to the
            // session-expired page rather than answered with JSON.
            if (!(Session["objESSEmployee"] is ESSEmployee)) return RedirectToAction("SessionExpired", "MainPage");
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            DataTable dtRequest = objEmployeeLeaveEntryDAL.GetEmployeeLeaveEncashRequest(EmpLeaveEncashRequestId);
            if (dtRequest.Rows.Count == 0)
                return Json(new { IsSuccess = false, Message = "Leave Encashment request does not exist." }, JsonRequestBehavior.AllowGet);
            // EmployeeId is compared as text: an id of 42 must be in ReportingEmployees as "42".
            if (!objESSEmployee.ReportingEmployees.Contains(Convert.ToString(dtRequest.Rows[0]["EmployeeId"])))
                return Json(new { IsSuccess = false, Message = "The employee does not report to you." }, JsonRequestBehavior.AllowGet);
            string ApplicationStatus = Convert.ToString(dtRequest.Rows[0]["ApplicationStatus"]);
            // A request already decided is not changed again.
            if (ApplicationStatus == "Approved" || ApplicationStatus == "Declined")
                return Json(new { IsSuccess = false, Message = "Leave Encashment has already been " + ApplicationStatus + "." }, JsonRequestBehavior.AllowGet);

            // Convert.ToBoolean of an int is true for any nonzero value. The manager's EmployeeId
            // is passed as the one who decided.
            var msg = objEmployeeLeaveEntryDAL.ApproveDeclineEmployeeLeaveEncashRequest(EmpLeaveEncashRequestId, ManagerRemarks, Convert.ToBoolean(IsApproved), objESSEmployee.EmployeeId.ToString());
            // This is a success only when the DAL text contains "Entry Updated Successfully."; any
            // other text is sent back with IsSuccess false.
            if (msg.Contains("Entry Updated Successfully.")) return Json(new { IsSuccess = true, Message = "Leave Encashment " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully." }, JsonRequestBehavior.AllowGet);

            return Json(new { IsSuccess = false, Message = msg }, JsonRequestBehavior.AllowGet);
        }
    }
}

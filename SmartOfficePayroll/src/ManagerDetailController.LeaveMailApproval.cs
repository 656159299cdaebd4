/*
 * Handles the leave links in the manager's mail and holds the two helpers that the out-door link
 * also uses. MailLinkLogin checks the config switch, opens a login session for the link's account
 * and signs the manager in. EndMailLink removes that session and answers with the message as JSON.
 * LeaveApproveDeclined signs in first, then finds the stored leave and refuses one already decided
 * or in a locked range. It then deletes the leave, saves it again with the decision and mails the
 * employee. Every return after sign-in goes through EndMailLink.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections;
using System.Data;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public partial class ManagerDetailController : Controller
    {
        /// <summary>
        /// Approve or decline a leave request from the links of the manager's leave mail
        /// (ComposeAndSendMail: LeaveTypeId, eMail, LeaveStatus, Reason, ContactNumber, LoginName, LoginPassword,
        /// EmployeeId, FromDate, ToDate, Status=Approved/Declined, ApplicableSession, ManagerId, APIAccoutName).
        /// The manager signs in with the link's login name and password. The leave is saved again with the manager's decision,
        /// as the pending-approval page does, and the employee is told by mail.
        /// </summary>
        public ActionResult LeaveApproveDeclined(int LeaveTypeId, string eMail, string LeaveStatus, string Reason, string ContactNumber, int EmployeeId, string FromDate, string ToDate, string Status, string ApplicableSession, int ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
        {
            SettingsDAL objSettings;
            ESSEmployee objesslogin;
            // A non-null result means the switch is off or sign-in failed, and it is sent back as
            // is. Otherwise objSettings holds the session to close and objesslogin holds the
            // signed-in manager.
            ActionResult objResult = MailLinkLogin(LoginName, LoginPassword, APIAccoutName, out objSettings, out objesslogin);
            if (objResult != null) return objResult;

            // Only the exact text "Approved" approves. Any other Status, including null or
            // "approved", is saved as a decline.
            bool IsApproved = Status == "Approved";
            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            // The dates are parsed with the server's current culture, and only the first matching
            // row is used.
            DataTable dtLeave = objEmployeeLeaveEntryDAL.GetEmployeeLeaveEntryByDates(EmployeeId, LeaveTypeId, Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate));
            if (dtLeave.Rows.Count == 0)
                return EndMailLink(objSettings, "Leave request does not exist.");
            DataRow drLeave = dtLeave.Rows[0];
            string LeaveApplicationStatus = Convert.ToString(drLeave["LeaveApplicationStatus"]);
            // An entry already Approved or Declined is left unchanged; any other status goes on.
            if (LeaveApplicationStatus == "Approved" || LeaveApplicationStatus == "Declined")
                return EndMailLink(objSettings, "Leave has already been " + LeaveApplicationStatus + ".");
            if (new AttMonthDAL().IsAttendanceLocked(Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"), EmployeeId.ToString()))
                return EndMailLink(objSettings, "Attendance has been locked for the given date range");

            long EmployeeLeaveEntryId = Convert.ToInt64(drLeave["EmployeeLeaveEntryId"]);
            EmployeeLeaveEntry objEmployeeLeaveEntry = new EmployeeLeaveEntry()
            {
                EmployeeCodes = new ArrayList(),
                EmployeeIds = new ArrayList(),
                LeaveStatus = LeaveStatus,
                LeaveDuration = 0
            };
            // Each list gets exactly one element, this employee, because the save takes lists.
            objEmployeeLeaveEntry.EmployeeCodes.Add(Convert.ToString(drLeave["EmployeeCode"]));
            objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
            objEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(LeaveTypeId);
            objEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
            objEmployeeLeaveEntry.ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
            // Convert.ToInt16 of a bool gives 1 when approved and 0 when declined.
            objEmployeeLeaveEntry.IsApproved = Convert.ToInt16(IsApproved);
            // The approver is the login name that signed in through the link, not ManagerId.
            objEmployeeLeaveEntry.ApprovedBy = objesslogin.LoginName;
            // A null Reason becomes an empty string in both Remarks and Reason.
            objEmployeeLeaveEntry.Remarks = Reason ?? "";
            objEmployeeLeaveEntry.Reason = Reason ?? "";
            objEmployeeLeaveEntry.ManagerRemarks = "";
            objEmployeeLeaveEntry.ContactNumber = ContactNumber ?? "";
            objEmployeeLeaveEntry.LastModifiedBy = objesslogin.LoginName;
            objEmployeeLeaveEntry.ApplicableSession = ApplicableSession;
            objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            objEmployeeLeaveEntry.LeaveApplicationStatus = IsApproved ? "Approved" : "Declined";
            // Both times are server local time: LastModifiedDate to the minute, this one to the
            // second.
            objEmployeeLeaveEntry.ApprovedDeclinedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            objEmployeeLeaveEntry.EmployeeLeaveEntryId = Convert.ToInt32(EmployeeLeaveEntryId);
            objEmployeeLeaveEntry.LeaveSubCategory = Convert.ToString(drLeave["LeaveSubCategory"]);
            // The sub-category, between-days count and applied date are copied from the stored
            // entry so the new save keeps them. A DBNull count becomes 0.
            objEmployeeLeaveEntry.BetweenDaysCount = drLeave["BetweenDaysCount"] == DBNull.Value ? 0 : Convert.ToDouble(drLeave["BetweenDaysCount"]);
            objEmployeeLeaveEntry.AppliedDate = objEmployeeLeaveEntryDAL.GetLeaveAppliedDateById(EmployeeLeaveEntryId);
            objEmployeeLeaveEntry.IsApplyingLeave = false;

            // The stored row is removed before the rebuilt entry is saved; that entry carries the
            // old id and the copied fields.
            objEmployeeLeaveEntryDAL.DeleteEmployeeLeaveEntry(EmployeeLeaveEntryId, false, false);
            string strResult = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
            // An empty result counts as success, as does one containing "Success". Any other text
            // ends the link with that text as the answer.
            if (!string.IsNullOrWhiteSpace(strResult) && !strResult.Contains("Success"))
                return EndMailLink(objSettings, strResult);

            // The employee is mailed only after the save has passed, using the link's ManagerId.
            new ComposeAndSendMail().SendLeaveMailToEmployee(objEmployeeLeaveEntry, EmployeeId.ToString(), ManagerId.ToString(), false);

            return EndMailLink(objSettings, "Leave " + objEmployeeLeaveEntry.LeaveApplicationStatus + " Successfully.");
        }

        /// <summary>
        /// Signs the manager in with the login name and password of a mail link, for the account the link names, when
        /// approval through mail is on. Gives the answer to send back when the link can go no further, else null.
        /// </summary>
        private ActionResult MailLinkLogin(string LoginName, string LoginPassword, string APIAccoutName, out SettingsDAL objSettings, out ESSEmployee objesslogin)
        {
            objSettings = null;
            objesslogin = null;
            // With no IsAppDeThroughMail setting, mail approval goes ahead. Convert.ToBoolean
            // throws FormatException for a value other than true or false.
            if (System.Configuration.ConfigurationManager.AppSettings.Get("IsAppDeThroughMail") != null)
            {
                if (!Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get("IsAppDeThroughMail")))
                {
                    // This returns before any session is opened, so EndMailLink is not needed
                    // here.
                    return Json("Mail aproval is not Set in Config file.", JsonRequestBehavior.AllowGet);
                }
            }

            objSettings = new SettingsDAL();
            // Any existing login session is cleared before one is created for APIAccoutName, so
            // the sign-in below uses that account.
            objSettings.RemoveLoginWindowSession();
            objSettings.CreateLoginSession(APIAccoutName);

            string Password = CommonFunction.Encrypt(LoginPassword);
            LoginDAL objLogin = new LoginDAL();
            objLogin.ESSEmployeeLogin(LoginName, Password, out objesslogin, false);
            // A null objesslogin means the sign-in failed, and the session just opened is closed.
            if (objesslogin == null)
                return EndMailLink(objSettings, "Invalid Details");
            // Null tells the caller to go on, with objSettings and objesslogin set.
            return null;
        }

        /// <summary>Closes the session a mail link opened and gives its answer.</summary>
        private ActionResult EndMailLink(SettingsDAL objSettings, string strMessage)
        {
            objSettings.RemoveSession();
            return Json(strMessage, JsonRequestBehavior.AllowGet);
        }
    }
}

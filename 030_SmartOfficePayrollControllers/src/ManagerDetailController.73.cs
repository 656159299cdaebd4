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
            if (System.Configuration.ConfigurationManager.AppSettings.Get("IsAppDeThroughMail") != null)
            {
                if (!Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get("IsAppDeThroughMail")))
                {
                    return Json("Mail aproval is not Set in Config file.", JsonRequestBehavior.AllowGet);
                }
            }

            SettingsDAL objSettings = new SettingsDAL();
            objSettings.RemoveLoginWindowSession();
            objSettings.CreateLoginSession(APIAccoutName);

            string Password = CommonFunction.Encrypt(LoginPassword);
            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            objLogin.ESSEmployeeLogin(LoginName, Password, out objesslogin, false);
            if (objesslogin == null)
            {
                objSettings.RemoveSession();
                return Json("Invalid Details", JsonRequestBehavior.AllowGet);
            }

            bool IsApproved = Status == "Approved";
            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            DataTable dtLeave = objEmployeeLeaveEntryDAL.GetEmployeeLeaveEntryByDates(EmployeeId, LeaveTypeId, Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate));
            if (dtLeave.Rows.Count == 0)
            {
                objSettings.RemoveSession();
                return Json("Leave request does not exist.", JsonRequestBehavior.AllowGet);
            }
            DataRow drLeave = dtLeave.Rows[0];
            string LeaveApplicationStatus = Convert.ToString(drLeave["LeaveApplicationStatus"]);
            if (LeaveApplicationStatus == "Approved" || LeaveApplicationStatus == "Declined")
            {
                objSettings.RemoveSession();
                return Json("Leave has already been " + LeaveApplicationStatus + ".", JsonRequestBehavior.AllowGet);
            }
            if (new AttMonthDAL().IsAttendanceLocked(Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"), EmployeeId.ToString()))
            {
                objSettings.RemoveSession();
                return Json("Attendance has been locked for the given date range", JsonRequestBehavior.AllowGet);
            }

            long EmployeeLeaveEntryId = Convert.ToInt64(drLeave["EmployeeLeaveEntryId"]);
            EmployeeLeaveEntry objEmployeeLeaveEntry = new EmployeeLeaveEntry()
            {
                EmployeeCodes = new ArrayList(),
                EmployeeIds = new ArrayList(),
                LeaveStatus = LeaveStatus,
                LeaveDuration = 0
            };
            objEmployeeLeaveEntry.EmployeeCodes.Add(Convert.ToString(drLeave["EmployeeCode"]));
            objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
            objEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(LeaveTypeId);
            objEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
            objEmployeeLeaveEntry.ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
            objEmployeeLeaveEntry.IsApproved = Convert.ToInt16(IsApproved);
            objEmployeeLeaveEntry.ApprovedBy = objesslogin.LoginName;
            objEmployeeLeaveEntry.Remarks = Reason ?? "";
            objEmployeeLeaveEntry.Reason = Reason ?? "";
            objEmployeeLeaveEntry.ManagerRemarks = "";
            objEmployeeLeaveEntry.ContactNumber = ContactNumber ?? "";
            objEmployeeLeaveEntry.LastModifiedBy = objesslogin.LoginName;
            objEmployeeLeaveEntry.ApplicableSession = ApplicableSession;
            objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            objEmployeeLeaveEntry.LeaveApplicationStatus = IsApproved ? "Approved" : "Declined";
            objEmployeeLeaveEntry.ApprovedDeclinedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            objEmployeeLeaveEntry.EmployeeLeaveEntryId = Convert.ToInt32(EmployeeLeaveEntryId);
            objEmployeeLeaveEntry.LeaveSubCategory = Convert.ToString(drLeave["LeaveSubCategory"]);
            objEmployeeLeaveEntry.BetweenDaysCount = drLeave["BetweenDaysCount"] == DBNull.Value ? 0 : Convert.ToDouble(drLeave["BetweenDaysCount"]);
            objEmployeeLeaveEntry.AppliedDate = objEmployeeLeaveEntryDAL.GetLeaveAppliedDateById(EmployeeLeaveEntryId);
            objEmployeeLeaveEntry.IsApplyingLeave = false;

            objEmployeeLeaveEntryDAL.DeleteEmployeeLeaveEntry(EmployeeLeaveEntryId, false, false);
            string strResult = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
            if (!string.IsNullOrWhiteSpace(strResult) && !strResult.Contains("Success"))
            {
                objSettings.RemoveSession();
                return Json(strResult, JsonRequestBehavior.AllowGet);
            }

            new ComposeAndSendMail().SendLeaveMailToEmployee(objEmployeeLeaveEntry, EmployeeId.ToString(), ManagerId.ToString(), false);

            objSettings.RemoveSession();
            return Json("Leave " + objEmployeeLeaveEntry.LeaveApplicationStatus + " Successfully.", JsonRequestBehavior.AllowGet);
        }
    }
}

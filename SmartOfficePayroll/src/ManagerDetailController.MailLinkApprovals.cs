/*
 * Handles manager approve or decline decisions that arrive as a direct request carrying a login
 * name, password and account name, for comp-off, attendance regularization, expense claims, travel
 * requests, attendance overrides and training requests. Each action first checks the
 * IsAppDeThroughMail setting. It then resets the login session and recreates it for the given
 * account, and runs the employee login with the encrypted password. Next it writes the decision
 * through a data-access class and notifies the employee by mail. Except in attendance
 * regularization, a null login result skips the write. Replies are JSON strings, except for the
 * attendance override, which renders a view with ViewBag.Message.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web.Mvc;


namespace SmartOfficePayroll.Controllers
{
    public partial class ManagerDetailController : Controller
    {
        /// <summary>
        /// Manages approve or decline employee CompOff
        /// </summary>
        public ActionResult EmployeeCompOffAccrualApprovedDeclined(int EmployeeId, string WOP_HPDate, bool IsApproved, string LeaveStatus, int ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
        {

            // The setting is optional: when it is missing the method carries on, and only a value
            // that parses as false stops it. Convert.ToBoolean throws FormatException on any text
            // other than true or false, so a malformed setting fails the request.
            if (System.Configuration.ConfigurationManager.AppSettings.Get("IsAppDeThroughMail") != null)
            {
                if (!Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get("IsAppDeThroughMail")))
                {
                    return Json("Mail aproval is not Set in Config file.", JsonRequestBehavior.AllowGet);
                }
            }


            SettingsDAL objSettings = new SettingsDAL();


            objSettings.RemoveLoginWindowSession();
            // The session is recreated for the given account name on every request, before the
            // login check and before any data call below.
            objSettings.CreateLoginSession(APIAccoutName);

            string EmployeeCode = LoginName;
            // ESSEmployeeLogin receives the encrypted form of the password, not the plain text
            // that came in the request.
            string Password = CommonFunction.Encrypt(LoginPassword);

            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            // The new ESSEmployee above is replaced through the out parameter, so the later null
            // check depends only on what ESSEmployeeLogin assigns.
            objLogin.ESSEmployeeLogin(EmployeeCode, Password, out objesslogin, false);



            // Mail settings are read before the login outcome is known. They supply the sender,
            // SMTP host, port, SSL flag and credentials for the mail sent later.
            Maildetail objMaildetails = new SettingsDAL().GetMailSettingsDetails();

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(EmployeeId);
            string strAction = string.Empty;
            // strAction feeds the mail subject, the mail body and the JSON reply. For example,
            // IsApproved false gives the subject "CompOff Grant Application-Declined".
            strAction = "Approved";

            if (IsApproved != true)
            {
                strAction = "Declined";
            }

            string MailBody = string.Format("Your CompOff Request for the date {0} has been {1}",WOP_HPDate,strAction);

            if (objesslogin != null)
            {
                // Hashtable.Add throws on a duplicate key, so each key is added exactly once, with
                // IsApproved and ApprovedBy set in only one of the two branches.
                Hashtable hstbl = new Hashtable();
                hstbl.Add("LeaveTypeId", "2");
                hstbl.Add("LeaveStatus", LeaveStatus);
                hstbl.Add("LeaveDuration", "0");
                hstbl.Add("EmployeeId", EmployeeId);
                // WOP_HPDate is parsed with the server culture and rewritten as yyyy-MM-dd. An
                // unparseable string throws here, after the session has already been created.
                hstbl.Add("WOP_HPDate", Convert.ToDateTime(WOP_HPDate).ToString("yyyy-MM-dd"));
                if (IsApproved)
                {
                    // Convert.ToInt16(true) gives 1 and false gives 0. ApprovedBy carries the
                    // logged-in name only on approval.
                    hstbl.Add("IsApproved", Convert.ToInt16(true));
                    hstbl.Add("ApprovedBy", objesslogin.EmployeeName);
                }
                else
                {
                    hstbl.Add("IsApproved", Convert.ToInt16(false));
                    hstbl.Add("ApprovedBy", "");
                }
                hstbl.Add("Remarks", "");
                // LastModifiedBy is the employee code returned by the login, not the LoginName as
                // it was passed in.
                hstbl.Add("LastModifiedBy",objesslogin.EmployeeCode);
                hstbl.Add("Reason", "");
                EmployeeLeaveEntryDAL EmployeeLeaveEntry = new EmployeeLeaveEntryDAL();
               

                EmployeeLeaveEntry.AssignEmployeeCompOffRequest(hstbl, "");

                // The mail goes to the employee loaded from EmployeeId. Port goes through
                // Convert.ToInt16 and EnableSSL through Convert.ToBoolean, so malformed mail
                // settings throw before the JSON reply is sent.
                CommonFunction.SendmailString_Async(objMaildetails.email, objMaildetails.SMTPHost, Convert.ToInt16(objMaildetails.Port), Convert.ToBoolean(objMaildetails.EnableSSL), objMaildetails.DisplayName, objMaildetails.SMTPUserName, objMaildetails.SMTPPassword, objEmployee.Email, "CompOff Grant Application-" + strAction, MailBody, true, false, "");


                return Json("CompOff Grant has been "+ strAction+ ".", JsonRequestBehavior.AllowGet);

            }
            else
            {
                objSettings.RemoveSession();
                return Json("Invalid Details", JsonRequestBehavior.AllowGet);

            }
        }

       public ActionResult EmployeeAttRegularizeApprovedDeclined(int EmployeeId, string FromDate, string ToDate, string Time, string Direction, int IsApproved, int ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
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

            // Both dates are parsed before the login result is checked. If ToDate is earlier than
            // FromDate, the loops below run zero times, retmessage stays empty and no mail is
            // sent.
            DateTime FromDateArg = Convert.ToDateTime(FromDate);
            DateTime ToDateArg = Convert.ToDateTime(ToDate);
            string EmployeeCode = LoginName;
            string Password = CommonFunction.Encrypt(LoginPassword);

            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            objLogin.ESSEmployeeLogin(EmployeeCode, Password, out objesslogin, false);

            Maildetail objMaildetails = new SettingsDAL().GetMailSettingsDetails();

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(EmployeeId);
            string strAction = string.Empty;
            strAction = "Approved";

            // IsApproved is an int, and Convert.ToBoolean treats any nonzero value as true, so 1
            // reads as approval and 0 as decline.
            if (Convert.ToBoolean(IsApproved) != true)
            {
                strAction = "Declined";
            }


            // A decline is recoded from 0 to 2 before the data calls. The mail flag further down
            // tests IsApproved == 1 for approval.
            if (Convert.ToBoolean(IsApproved) == false)
            {
                IsApproved = 2;
            }

            string MailBody = string.Format("Your Att Regularize Request for the date {0} to {1} has been {2}", FromDate, ToDate, strAction);



            string retmessage = "";
            string Attendanceindatetime = "";
            if (objesslogin != null)
            {

                // Every day in the range gets its own device log lookup and approve or decline
                // call at the same Time. For example, FromDate D, ToDate D+2 and Time "09:30" make
                // three calls, for D, D+1 and D+2, each as "yyyy-MM-dd 09:30".
                while (FromDateArg <= ToDateArg)
                {
                    DeviceDAL objdevices = new DeviceDAL();

                    Attendanceindatetime = FromDateArg.ToString("yyyy-MM-dd") + " " + Time;
                    long deviceLogId = objdevices.GetDeviceLogIdByDate(objEmployee.EmployeeCodeInDevice, Attendanceindatetime);
                    // retmessage is overwritten on each pass, so only the last day's result
                    // decides the reply and whether the mail is sent.
                    retmessage = objdevices.ApproveDeclineAttRegularization(Attendanceindatetime, deviceLogId, IsApproved, LoginName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EmployeeId.ToString());

                    FromDateArg = FromDateArg.AddDays(1);
                }

                // This is an exact, case-sensitive match on the message text returned by
                // ApproveDeclineAttRegularization.
                if (retmessage == "AttRegularization updated successfully.")
                {
                    ComposeAndSendMail objMail = new ComposeAndSendMail();
                    DeviceDAL objdevice = new DeviceDAL();

                    // Attendanceindatetime still holds the last day processed, so the mail's from
                    // and to dates are both that day, and its time is sent as HH:mm.
                    objMail.SendAttRegularizeMailToEmployee(ManagerId.ToString(), EmployeeId.ToString(), Convert.ToDateTime(Attendanceindatetime).Date, Convert.ToDateTime(Attendanceindatetime).Date, Convert.ToDateTime(Attendanceindatetime).ToString("HH:mm"), "", "", "", IsApproved == 1, true);

                }


                objSettings.RemoveSession();


                return Json(retmessage, JsonRequestBehavior.AllowGet);

            }
            else
            {
                // When the login result is null, this branch performs the same per-day updates,
                // mail and session removal as the branch above, with LoginName as passed.
                while (FromDateArg <= ToDateArg)
                {

                    DeviceDAL objdevices = new DeviceDAL();
                    Attendanceindatetime = FromDateArg.ToString("yyyy-MM-dd") + " " + Time;
                    long deviceLogId = objdevices.GetDeviceLogIdByDate(objEmployee.EmployeeCodeInDevice, Attendanceindatetime);
                    retmessage = objdevices.ApproveDeclineAttRegularization(Attendanceindatetime, deviceLogId, IsApproved, LoginName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), EmployeeId.ToString());

                    FromDateArg = FromDateArg.AddDays(1);

                }

                if (retmessage == "AttRegularization updated successfully.")
                {
                    ComposeAndSendMail objMail = new ComposeAndSendMail();
                    DeviceDAL objdevice = new DeviceDAL();

                    objMail.SendAttRegularizeMailToEmployee(ManagerId.ToString(), EmployeeId.ToString(), Convert.ToDateTime(Attendanceindatetime).Date, Convert.ToDateTime(Attendanceindatetime).Date, Convert.ToDateTime(Attendanceindatetime).ToString("HH:mm"), "", "", "", IsApproved == 1, true);
                }

                objSettings.RemoveSession();


                return Json(retmessage, JsonRequestBehavior.AllowGet);

            }

        }


        public ActionResult EmployeeExpenseClaimApprovedDeclined(string EmployeeExpenseClaimId, int EmployeeId, string InvoiceNumber, int InvoiceAmount, int IsApproved, string PayrollMonth, string ManagerRemarks, string ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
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

            string EmployeeCode = LoginName;
            string Password = CommonFunction.Encrypt(LoginPassword);
            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            objLogin.ESSEmployeeLogin(EmployeeCode, Password, out objesslogin, false);

            Maildetail objMaildetails = new SettingsDAL().GetMailSettingsDetails();

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(EmployeeId);
            ComposeAndSendMail objMail = new ComposeAndSendMail();

            string action = "Approved";
            if (Convert.ToBoolean(IsApproved) != true)
            {
                action = "Declined";
            }

            
            string returnMessage = string.Empty;

            if (objesslogin != null)
            {
                TorroTec.Models.EmployeeExpenseClaim anEmployeeExpenseClaim = new TorroTec.Models.EmployeeExpenseClaim();
                // EmployeeExpenseClaimId arrives as a string and goes through Convert.ToInt32.
                // PayrollMonth is parsed as a date for the model, but the mail below receives the
                // original string.
                anEmployeeExpenseClaim.EmployeeExpenseClaimId = Convert.ToInt32(EmployeeExpenseClaimId);

                anEmployeeExpenseClaim.PayrollMonth = Convert.ToDateTime(PayrollMonth);
                anEmployeeExpenseClaim.IsApproved = Convert.ToBoolean(IsApproved);
                anEmployeeExpenseClaim.EmployeeClaimStatus = action;
                // On decline, ApprovedOn gets a fixed constant date instead of the current time.
                // AdminModifiedDate gets that same constant in both cases.
                if (anEmployeeExpenseClaim.IsApproved == true)
                {
                    anEmployeeExpenseClaim.ApprovedOn = DateTime.Now;
                }
                else
                {
                    anEmployeeExpenseClaim.ApprovedOn = Convert.ToDateTime("1900-01-01");
                }
                anEmployeeExpenseClaim.AdminModifiedDate = Convert.ToDateTime("1900-01-01");
                anEmployeeExpenseClaim.ApprovedBy = LoginName;



                try
                {
                    // ManagerId is a string in this action and is stored unchanged as
                    // LastModifiedBy_EmployeeId.
                    anEmployeeExpenseClaim.LastModifiedBy_EmployeeId = ManagerId;
                    returnMessage = new EmployeeExpenseClaimManagement().UpdateEmployeeExpenseClaimByManager(anEmployeeExpenseClaim, false);
                }
                catch (Exception ex)
                {
                    // An exception from the update is logged through writeLog, and its message and
                    // stack trace become the reply. The mail step then runs only if that text
                    // happens to contain "success".
                    writeLog("ApproveDeclineManagerExpenseClaim Error->" + ex.Message + Environment.NewLine + ex.StackTrace, false);
                    returnMessage = ex.Message + Environment.NewLine + ex.StackTrace;
                }

                // The reply is lower-cased and searched for a substring, so a reply such as
                // "Updated Successfully" triggers the mail.
                if (returnMessage.ToLower().Contains("success"))
                {
                    objMail.SendExpenseClaimMailToEmployee(ManagerId.ToString(), EmployeeId.ToString(), InvoiceNumber, InvoiceAmount, PayrollMonth, Convert.ToBoolean(IsApproved));
                }


                objSettings.RemoveSession();


                return Json(returnMessage, JsonRequestBehavior.AllowGet);

            }

            // A null login result skips the update and the mail and returns this reply.
            return Json("Invalid Details", JsonRequestBehavior.AllowGet);
        }

        public ActionResult EmployeeTravelRequestApprovedDeclined(int EmployeeTravelRequestID,string TripName, int EmployeeId, string FromDate, string ToDate, int IsApproved, int ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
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

            string EmployeeCode = LoginName;
            string Password = CommonFunction.Encrypt(LoginPassword);

            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            objLogin.ESSEmployeeLogin(EmployeeCode, Password, out objesslogin, false);

            Maildetail objMaildetails = new SettingsDAL().GetMailSettingsDetails();

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(EmployeeId);
            string MailBody;
            ComposeAndSendMail objMail = new ComposeAndSendMail();
            string strAction = string.Empty;
            strAction = "Approved";

            if (Convert.ToBoolean(IsApproved) != true)
            {
                strAction = "Declined";
            }

            // The same recode as in the regularization action applies: 0 becomes 2, so the stored
            // value is 2 for a decline.
            if (Convert.ToBoolean(IsApproved) == false)
            {
                IsApproved = 2;
            }
            string returnMessage = string.Empty;
            MailBody = string.Format("Your Travel Request Request for the date {0} to {1} has been {2}", FromDate, ToDate, strAction);

            if (objesslogin != null)
            {
                TorroTec.Models.EmployeeTravelRequest anEmployeeTravelRequest = new TorroTec.Models.EmployeeTravelRequest();

                anEmployeeTravelRequest.EmployeeTravelRequestID = Convert.ToInt32(EmployeeTravelRequestID);
                anEmployeeTravelRequest.IsApproved = IsApproved;
                anEmployeeTravelRequest.ApprovedBy = LoginName;
                anEmployeeTravelRequest.ApprovedDeclineOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                try
                {
                    returnMessage = new EmployeeTravelRequestManagement().UpdateEmployeeTravelRequest(anEmployeeTravelRequest);
                }
                catch (Exception ex)
                {
                    // An exception returns its message at once, skipping both the mail and
                    // RemoveSession.
                    return Json(ex.Message, JsonRequestBehavior.AllowGet);
                }
                // Unlike the expense and regularization actions, this mail is sent whatever
                // returnMessage says. The approval flag is true only when IsApproved is exactly 1.
                objMail.SendTravelRequestMailToEmployee(ManagerId.ToString(), EmployeeId.ToString(), TripName, FromDate, ToDate, IsApproved == 1);


                objSettings.RemoveSession();


                return Json(returnMessage, JsonRequestBehavior.AllowGet);

            }

            return Json("Invalid Details", JsonRequestBehavior.AllowGet);


        }


        public ActionResult AttOverrideApprovedDeclined(string EmployeeId, string AttendanceDate, string AttStatus, int IsApproved, int ManagerId, string LoginName, string LoginPassword,string APIAccountName)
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
            objSettings.CreateLoginSession(APIAccountName);

            string EmployeeCode = LoginName;
            string Password = CommonFunction.Encrypt(LoginPassword);

            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            objLogin.ESSEmployeeLogin(EmployeeCode, Password, out objesslogin, false);

            Maildetail objMaildetails = new SettingsDAL().GetMailSettingsDetails();

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            DateTime curdate = Convert.ToDateTime(AttendanceDate);
            // Both ends of the between are the same day, so the filter selects one employee's rows
            // for a single date. EmployeeId goes through Convert.ToInt32 before it enters the
            // text, so a non-numeric id throws here.
            string strwhere = " AttendanceDate between #" + curdate.ToString("yyyy-MM-dd") + "# and #" + curdate.ToString("yyyy-MM-dd") + "# and Employees.EmployeeId=" + Convert.ToInt32(EmployeeId) + "  order by AttendanceLogs.EmployeeId,AttendanceDate";

            DataGridDAL objDataGrid = new DataGridDAL();

            string maxrecords = "0";
            DataTable dtrec = new DataTable();
            // When IsMultiTableAttendanceLogs is true, the date is also passed as the from and to
            // range. A missing setting gives null, and Convert.ToBoolean turns null into false,
            // which selects the single-table call.
            if (Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsMultiTableAttendanceLogs"]))
            {
                dtrec = objDataGrid.getDataGridRecordsWithMaxRecords("AttendanceLogs", strwhere, Convert.ToInt16(maxrecords), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"), "");
            }
            else
            {
                dtrec = objDataGrid.getDataGridRecordsWithMaxRecords("AttendanceLogs", strwhere, Convert.ToInt16(maxrecords), "", "", "");
            }
            // If no attendance row exists for the day, the view is returned with this message
            // before any login check.
            if (dtrec.Rows.Count == 0)
            {
                ViewBag.Message = "Attendance is not yet Calculated for the selected Date.";
                return View();
            }

            // AttStatus "1" maps to Present 1, Absent 0 and code P. AttStatus "0.5" maps to 0.5
            // present and 0.5 absent with ½P. Any other value leaves status and code empty and
            // both counts at 0.
            double AttendanceStatus = Convert.ToDouble(AttStatus);
            string strStatus = "";
            string strCode = "";
            double Present = 0.0;
            double Absent = 0.0;
            int Holiday = 0;
            int WeeklyOff = 0;
            if (AttendanceStatus == 1)
            {
                Present = 1;
                Absent = 0;
                Holiday = 0;
                WeeklyOff = 0;
                strStatus = "Present";
                strCode = "P";
            }
            else if (AttendanceStatus == 0.5)
            {
                Present = 0.5;
                Absent = 0.5;
                Holiday = 0;
                WeeklyOff = 0;
                strStatus = "½P";
                strCode = "½P";
            }

            string Action = "";
            if (Convert.ToBoolean(IsApproved) == true)
            {
                Action = "Approved";
            }
            else
            {
                Action = "Declined";
            }

            // IsApproved is passed as received, without recoding to 2, so a decline arrives as 0.
            // IsPreserveAttendance is set to 1 in every case.
            ProcessAttLogs anAttendanceLogs = new ProcessAttLogs()
            {
                ProcessAttDate = AttendanceDate,
                ToDate = AttendanceDate,
                EmployeeId = Convert.ToInt32(EmployeeId),
                Status = strStatus,
                AttStatus = strStatus,
                StatusCode = strCode,
                Present = Present,
                Absent = Absent,
                Holiday = Holiday,
                WeeklyOff = WeeklyOff,
                IsPreserveAttendance = 1,
                IsApproved = IsApproved,
                AppStatus = Action

            };

            string MailBody = string.Format("Your Attendance Override Request for the date {0} has been {1}", Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy"), Action);

            if (objesslogin != null)
            {
                AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                // The override is saved only when the login result is non-null.
                objAttendanceLogDAL.SaveOverrideEmployeeAttendance(anAttendanceLogs);

                CommonFunction.SendmailString_Async(objMaildetails.email, objMaildetails.SMTPHost, Convert.ToInt16(objMaildetails.Port), Convert.ToBoolean(objMaildetails.EnableSSL), objMaildetails.DisplayName, objMaildetails.SMTPUserName, objMaildetails.SMTPPassword, objEmployee.Email, "Attendance Override Application-" + Action, MailBody, true, false, "");

                // The view message says Approved only for IsApproved == 1. Action in the mail
                // treats any nonzero value as approved.
                ViewBag.Message = "Attendance Override " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully.";

                objSettings.RemoveSession();

                return View();
            }
            else
            {
                // With a null login result and ManagerId above 0, the view shows the invalid
                // credentials message and nothing is saved.
                if (ManagerId > 0)
                {
                    EmployeeSpecialEntryDAL objEmployeeSpecialEntryDAL = new EmployeeSpecialEntryDAL();
                    Employee objEmployee1 = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(ManagerId));

                    ViewBag.Message = "Invalid UserName and Password.";
                    objSettings.RemoveSession();
                    return View();
                }
            }
            // This line is reached only when the login result is null and ManagerId is zero or
            // negative. No override is saved and no mail is sent on this path.
            ViewBag.Message = "Attendance Override " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully.";

            objSettings.RemoveSession();


            return View();
        }

        public ActionResult EmployeeTrainingRequestApprovedDeclined(int EmployeeTrainingId, int IsApproved, int ManagerId, string LoginName, string LoginPassword, string APIAccoutName)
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

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // The training record is loaded by EmployeeTrainingId before the login check. Its
            // details are handed to the training mail below.
            HRMS_Training_EmployeeTraining objHRMS_Training_EmployeeTraining = objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(EmployeeTrainingId);

            string EmployeeCode = LoginName;
            string Password = CommonFunction.Encrypt(LoginPassword);

            LoginDAL objLogin = new LoginDAL();
            ESSEmployee objesslogin = new ESSEmployee();
            objLogin.ESSEmployeeLogin(EmployeeCode, Password, out objesslogin, false);

           new SettingsDAL().GetMailSettingsDetails();

            new EmployeeDAL().GetEmployeeDetails(objHRMS_Training_EmployeeTraining.EmployeeId);

            // A decline is recoded from 0 to 2, so Approve receives 2 for a decline. The mail flag
            // tests IsApproved == 1.
            if (Convert.ToBoolean(IsApproved) == false)
            {
                IsApproved = 2;
            }
            string returnMessage = string.Empty;

            if (objesslogin != null)
            {
                        objEmployeeDAL.Approve(EmployeeTrainingId, IsApproved);
                        new ComposeAndSendMail().SendTrainingMailToEmployee(objHRMS_Training_EmployeeTraining, IsApproved == 1);

                        objSettings.RemoveSession();

                        // returnMessage is never assigned in this action, so a successful call
                        // replies with an empty JSON string.
                        return Json(returnMessage, JsonRequestBehavior.AllowGet);
            }
                return Json("Invalid Details", JsonRequestBehavior.AllowGet);
        }
    }
}

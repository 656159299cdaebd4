/*
 * Serves the employee self-service pages for viewing and editing an employee's details, starting
 * or withdrawing a resignation, changing the login password, and searching reporting employees by
 * name. Most actions read the signed-in employee from the "objESSEmployee" session entry, so they
 * expect a login step to have stored it first. Actions that take another employee's id pass it
 * through IsAccessibleEmployee, which admits the caller's own id or an id from the caller's
 * ReportingEmployees. Data comes from EmployeeDAL, SettingsDAL and ListDAL, and the resignation
 * submit and withdraw actions also mail the selected reporting managers.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using ralroNor;

namespace SmartOfficePayroll.Controllers
{
    public class BasicDetailsController : Controller
    {
        /// <summary>
        /// An Id of 0, the default, shows the caller's own record. Any other id must pass
        /// IsAccessibleEmployee, or the action returns 403 without loading anything.
        /// </summary>
        public ActionResult EmployeeDetails(int Id = 0)
        {
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Employee objEmployee;
            if (Id == 0)
            {
                 objEmployee = objEmployeeDAL.GetEmployeeDetails(objLogin.EmployeeId);
            }
            else
            {
                 if (!IsAccessibleEmployee(objLogin, Id.ToString()))
                 {
                     return new HttpStatusCodeResult(403);
                 }
                 objEmployee = objEmployeeDAL.GetEmployeeDetails(Id);
            }
            // Designation is overwritten in place with the value GetDesignationByDesignationId
            // returns for it, and the view receives that looked-up value.
            objEmployee.Designation =objEmployeeDAL.GetDesignationByDesignationId(objEmployee.Designation);
            return PartialView(objEmployee);

        }

        /// <summary>
        /// Builds the resignation form for EmployeeId. The caller must be that employee or have
        /// them among ReportingEmployees. The exit policy then decides whether the request may
        /// proceed and whether the last working day is editable.
        /// </summary>
        public ActionResult InitiateResignation(int EmployeeId, Boolean IsRequestFromManager = false)
        {
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            if (!IsAccessibleEmployee(objLogin, EmployeeId.ToString()))
            {
                return new HttpStatusCodeResult(403);
            }
            List<SelectListItem> ReportingManagersList = new List<SelectListItem>();

            if (objLogin.ReportingManagers != null)
            {
                // ReportingManagers is enumerated as DictionaryEntry items. Each key becomes an
                // option value and each value becomes the option text.
                foreach (DictionaryEntry item in objLogin.ReportingManagers)
                {
                    ReportingManagersList.Add(new SelectListItem() { Text = item.Value.ToString(), Value = item.Key.ToString() });
                }
            }
            ViewBag.ReportingManagersList = ReportingManagersList;
            ViewBag.IsLastWorkingDayCanChanged = false;
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            // The exit policy is reached through the employee's resignation record, which supplies
            // its ExitPolicyId.
            var objEmployeeResignation = objEmployeeDAL.GetEmployeeExitPolicyDetails(EmployeeId.ToString(), IsRequestFromManager);
            var objExitPolicy = objEmployeeDAL.GetExitPolicyDetails(objEmployeeResignation.ExitPolicyId);

            // The two checks reject a request by role: a manager request when the policy bars
            // managers, and an employee request when it bars employees. The rejection is a JSON
            // string, not the partial view.
            if (!Convert.ToBoolean(objExitPolicy.IsManagerInitiateResignation) && IsRequestFromManager)
            {
                return Json("Manager cannot initiate resignation.", JsonRequestBehavior.AllowGet);
            }
            if (!Convert.ToBoolean(objExitPolicy.IsEmployeeInitiateResignation) && !IsRequestFromManager)
            {
                return Json("Employee cannot initiate resignation.", JsonRequestBehavior.AllowGet);
            }
            // Trace: an employee request whose policy allows employees to change notice days ends
            // with the flag true, and so does a manager request with the manager flag set. Every
            // other combination keeps the false set before.
            if (Convert.ToBoolean(objExitPolicy.IsEmpRequestChangeNoticeDays) && !IsRequestFromManager)
            {
                ViewBag.IsLastWorkingDayCanChanged = true;
            }
            if (Convert.ToBoolean(objExitPolicy.IsManagerRequestChangeNoticeDays) && IsRequestFromManager)
            {
                ViewBag.IsLastWorkingDayCanChanged = true;
            }
            else if (Convert.ToBoolean(objExitPolicy.IsEmpRequestChangeNoticeDays) && !IsRequestFromManager)
            {

                ViewBag.IsLastWorkingDayCanChanged = true;
            }
            return PartialView(objEmployeeResignation);
        }

        [HttpPost]
        public JsonResult InitiateResignation_Submit(EmployeeExitWorkFlow objEmployeeExitWorkFlow)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            var currentEmployee= objEmployeeDAL.GetEmployeeDetails(objEmployeeExitWorkFlow.EmployeeId);
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            if (!IsAccessibleEmployee(objLogin, objEmployeeExitWorkFlow.EmployeeId.ToString()))
            {
                return Json(new { success = false, result = "You are not authorized to submit this resignation." });
            }
            // Records who submitted the resignation in the form "Name(Code)", taken from the
            // session login.
            objEmployeeExitWorkFlow.ResignationSubmittedBy = objLogin.EmployeeName + "(" + objLogin.EmployeeCode + ")";
            var result = objEmployeeDAL.SubmitEmployeeResignation(objEmployeeExitWorkFlow);

            SettingsDAL objSettingsDAL =new SettingsDAL();
            if (objEmployeeExitWorkFlow.ReportingManagerIdsList != null)
            {
                foreach (var item in objEmployeeExitWorkFlow.ReportingManagerIdsList)
                {
                    // Each manager id goes through Convert.ToInt16, so it must lie within
                    // -32768..32767 or the conversion throws. A mail goes out only when the
                    // manager's Email is not the empty string and IsRecieveNotification converts
                    // to true.
                    var objEmployee = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt16(item));
                    if (objEmployee.Email != "" && Convert.ToBoolean(objEmployee.IsRecieveNotification))
                    {

                        String body = "";
                        body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Resignation Application:</b> </td></tr></table>";
                        // The greeting uses the manager's name. The body names the resigning
                        // employee and shows the LastWorkingDay exactly as submitted.
                        body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><hr /></td></tr><tr><td> Dear "+objEmployee.EmployeeName + ",</td></tr><tr><td><br />"+currentEmployee.EmployeeName+" has initiated resignation request. Resignation Details are as Below<br /><br /></td></tr></table>";
                        body += "<table align='center'>";
                        body += "<tr><td> EmployeeCode</td><td>" + currentEmployee.EmployeeCode + "</td> </tr>";
                        body += "<tr><td> EmployeeName</td><td>" + currentEmployee.EmployeeName + "</td> </tr>";
                        body += "<tr><td> LastWorkingDay</td><td>" + objEmployeeExitWorkFlow.LastWorkingDay + "</td> </tr>";
                        body += "</table>";
                        body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                        // Mail settings are read again for every recipient inside the loop.
                        Maildetail objMaildetail = objSettingsDAL.GetMailSettingsDetails();
						string subject = "Resignation request from " + currentEmployee.EmployeeName;
                        CommonFunction.SendmailString_Async(objMaildetail.email, objMaildetail.SMTPHost, Convert.ToInt16(objMaildetail.Port), Convert.ToBoolean(objMaildetail.EnableSSL), objMaildetail.DisplayName, objMaildetail.SMTPUserName, objMaildetail.SMTPPassword, objEmployee.Email, subject, body, true, false, "");
                    }
                }
            }
                // Whatever string SubmitEmployeeResignation returned is passed back in result.
                return Json(new { success = true, result = result });
            

          
        }

        /// <summary>
        /// Withdraws the caller's own resignation. The workflow id is looked up from the session
        /// employee with IsRequestFromManager false. The posted object only supplies the manager
        /// ids and the LastWorkingDay shown in the mails.
        /// </summary>
        public JsonResult Initiatewithdraw_Submit(EmployeeExitWorkFlow objEmployeeExitWorkFlow)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            var result = objEmployeeDAL.WithDrawEmployeeResignation(objEmployeeDAL.GetEmployeeExitPolicyDetails(objLogin.EmployeeId.ToString(), false).EmployeeExitWorkFlowId);
            // An empty or whitespace result from WithDrawEmployeeResignation means success. Any
            // other text is returned as the failure message, and no mail is sent.
            if (string.IsNullOrWhiteSpace(result))
            {
                SettingsDAL objSettingsDAL = new SettingsDAL();
                if (objEmployeeExitWorkFlow.ReportingManagerIdsList != null)
                {
                    foreach (var item in objEmployeeExitWorkFlow.ReportingManagerIdsList)
                    {
                        var objEmployee = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt16(item));
                        if (objEmployee.Email != "" && Convert.ToBoolean(objEmployee.IsRecieveNotification))
                        {

                            String body = "";
                            body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Resignation Withdraw Application:</b> </td></tr></table>";
                            // Unlike the submit action, the mail names the caller from the
                            // session, not a record loaded by id.
                            body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><hr /></td></tr><tr><td> Dear " + objEmployee.EmployeeName + ",</td></tr><tr><td><br />" + objLogin.EmployeeName + " has Withdraw the resignation request. Resignation Details are as Below<br /><br /></td></tr></table>";
                            body += "<table align='center'>";
                            body += "<tr><td> EmployeeCode</td><td>" + objLogin.EmployeeCode + "</td> </tr>";
                            body += "<tr><td> EmployeeName</td><td>" + objLogin.EmployeeName + "</td> </tr>";
                            body += "<tr><td> LastWorkingDay</td><td>" + objEmployeeExitWorkFlow.LastWorkingDay + "</td> </tr>";
                            body += "</table>";
                            body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail objMaildetail = objSettingsDAL.GetMailSettingsDetails();
                            string subject = "Resignation Withdraw request from " + objLogin.EmployeeName;
                            CommonFunction.SendmailString_Async(objMaildetail.email, objMaildetail.SMTPHost, Convert.ToInt16(objMaildetail.Port), Convert.ToBoolean(objMaildetail.EnableSSL), objMaildetail.DisplayName, objMaildetail.SMTPUserName, objMaildetail.SMTPPassword, objEmployee.Email, subject, body, true, false, "");
                        }
                    }
                }
                return Json(new { success = true, result = "Resignation WithDraw Request submitted successfully." });
            }
            else
            {
                return Json(new { success = false, result = result });
            }


        }

      

        [HttpPost]
        public ActionResult UpdateEmployeeDetails(FormCollection objFormCollection)
        {
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            Hashtable hstbl = new Hashtable();
            hstbl.Add("OfficialMobile", objFormCollection["OfficialMobile"]);
            hstbl.Add("PersonaleMailID", objFormCollection["PersonaleMailID"]);
            hstbl.Add("ContactNo", objFormCollection["ContactNo"]);
            hstbl.Add("PermanentAddress", objFormCollection["PermanentAddress"]);
            hstbl.Add("ResidentialAddress", objFormCollection["ResidentialAddress"]);
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            objEmployeeDAL.UpdateEmployeeESS(hstbl, "EmployeeId=" + objLogin.EmployeeId.ToString());
            objEmployeeDAL.GetEmployeeDetails(objLogin.EmployeeId);
            return Json(new { success = true, result = "Details Updated successfully" });
        }
        /// <summary>
        /// Supplies the strong-password flag and password age from MasterSettings to the
        /// change-password view.
        /// </summary>
        public ActionResult ChangePassword()
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            ViewBag.IsStrongPasswordPolicy = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsStrongPasswordPolicy");
            ViewBag.PasswordAge = objSettingsDAL.GetSettingsScalerInt("MasterSettings", "PasswordAge");
            return PartialView();
        }
        [HttpPost]
        public ActionResult ChangePassword_Click()
        {
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            if (CommonFunction.Decrypt(objLogin.LoginPassword) != Request.Form["txt_OldPassword"])
            {
                ViewBag.Message = "Old Password is wrong.";
            }
            else if (Request.Form["txt_NewPassword"].Trim() == "")
            {
                ViewBag.Message = "New Password cannot be blank.";
            }
            else if (Request.Form["txt_ConfirmPassword"].Trim() == "")
            {
                ViewBag.Message = "Confirm Password cannot be blank.";
            }
            else if (Request.Form["txt_NewPassword"].Trim() != Request.Form["txt_ConfirmPassword"].Trim())
            {
                ViewBag.Message = "New Password and Confirm Password does not match .";
            }
            // Settings are loaded on both the success and the failure path, so the returned view
            // always has them.
            SettingsDAL objSettingsDAL = new SettingsDAL();
            ViewBag.IsStrongPasswordPolicy = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsStrongPasswordPolicy");
            ViewBag.PasswordAge = objSettingsDAL.GetSettingsScalerInt("MasterSettings", "PasswordAge");
            // ChangePassword in EmployeeDAL runs only when no validation message was set. It
            // receives the untrimmed form values.
            if (ViewBag.Message == null)
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                string result = objEmployeeDAL.ChangePassword(Request.Form["txt_OldPassword"], Request.Form["txt_NewPassword"], objLogin.EmployeeId.ToString());
                // On success the session entry is cleared, so later actions that read it get null
                // until the employee logs in again.
                if (result.Contains("Password Changed successfully"))
                {
                    Session["objESSEmployee"] = null;
                }
                ViewBag.Message = result;
            }
            // Returns the full ChangePassword view, whereas the GET action returns a partial view.
            return View("ChangePassword");
        }

        public JsonResult GetEmployees(string text)
        {
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            EmployeeDAL employee = new EmployeeDAL();
            string strEmployees = "";
            // Joins ReportingEmployees into a comma list, for example "12","15" gives "12,15," and
            // then "12,15" after the trailing comma is removed.
            foreach (string s in objLogin.ReportingEmployees)
            {
                strEmployees = strEmployees + s + ",";
            }
            if (strEmployees.EndsWith(","))
            {
                strEmployees = strEmployees.Remove(strEmployees.LastIndexOf(","));
            }
            List<SelectListItem> model = new List<SelectListItem>();
            // Searches only once the text has at least three characters; shorter text yields an
            // empty list. Single quotes in the text are doubled inside the SQL literal. The filter
            // is a contains match on EmployeeName, limited to the joined ids.
            if (text.Length >= 3)
            {
                ListDAL c = new ListDAL();
                model = c.GetItems_SelectListItemStaticItem("Employees", "EmployeeName like '%" + text.Replace("'", "''") + "%' and EmployeeId in (" + strEmployees + ")", false, false);
            }
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Like GetEmployees, but the id list is built only for text of three or more characters.
        /// The query is skipped when the caller has no reporting employees, which returns an empty
        /// list.
        /// </summary>
        public JsonResult GetEmployeesReportingManager(string text)
        {
            List<SelectListItem> model = new List<SelectListItem>();
            ESSEmployee objLogin = Session["objESSEmployee"] as ESSEmployee;
            EmployeeDAL employee = new EmployeeDAL();
            if (text.Length >= 3)
            {
                string strEmployees = "";
                foreach (string s in objLogin.ReportingEmployees)
                {
                    strEmployees = strEmployees + s.ToString() + ",";
                }
                if (strEmployees.EndsWith(","))
                {
                    strEmployees = strEmployees.Remove(strEmployees.LastIndexOf(","));
                }
                ListDAL c = new ListDAL();
                if (!string.IsNullOrWhiteSpace(strEmployees))
                {
                    model = c.GetItems_SelectListItemStaticItem("Employees", "EmployeeName like '%" + text.Replace("'", "''") + "%' and EmployeeId in (" + strEmployees + ")", false, false);
                }
               
            }
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Compares ids as strings. The caller's own id must match exactly, while
        /// ReportingEmployees entries are trimmed and null entries skipped. Example: caller 7 with
        /// entries " 12" and null gives true for "7" and "12" but false for "13". A null list
        /// leaves only the caller's own id.
        /// </summary>
        private static bool IsAccessibleEmployee(ESSEmployee objLogin, string employeeId)
        {
            if (objLogin.EmployeeId.ToString() == employeeId)
            {
                return true;
            }
            if (objLogin.ReportingEmployees != null)
            {
                foreach (string s in objLogin.ReportingEmployees)
                {
                    if (s != null && s.Trim() == employeeId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

/*
 * Handles sign-in for the web self-service portal. It renders the login page, authenticates
 * employees or candidates through the data access layer, stores the signed-in object in Session,
 * and replies with JSON that tells the client where to redirect. In cloud mode the login name
 * carries a database prefix before a slash, and that prefix is written to Session["DBName"] before
 * any lookup runs. A plain-text settings file in the application root holds the database
 * connection details: the settings actions write it, every login reads it back by line position,
 * and ConnectToDB uses the same fields to test a connection. Password reset mails a random
 * password and stores its encrypted form only once the mail helper reports success, while Google
 * sign-in goes through an external challenge and a callback that re-enters EmployeeLogin with
 * single sign-on set.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.IO;

namespace MvcApplication1.Controllers
{
    public class LoginController : Controller
    {
        #region Actions

        /// <summary>
        /// Serves the login page: it may force HTTPS in cloud mode, prefills the login name from
        /// the cookie written at sign-in, and picks the view or Active Directory redirect from
        /// settings.
        /// </summary>
        public ActionResult Login()
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            bool isCloudApp = settingsDAL.GetIsCloudApp();
            bool enforceHttpsForESSLogin = settingsDAL.GetEnforceHttpsLogin();
            if (isCloudApp)
            {
                // Redirects only when the HTTPS flag is on, the request is plain HTTP, the URL
                // contains "smartapp" and it is not a localhost URL. Response.Redirect with one
                // argument ends the response, so nothing below runs for that request.
                if (enforceHttpsForESSLogin && !Request.IsSecureConnection && Request.Url.ToString().ToLower().Contains("smartapp") && !Request.Url.ToString().ToLower().Contains("localhost"))
                {
                    // The DomainCreationUrl app setting must exist here; ToString on a missing key
                    // throws.
                    var creationUrl = System.Configuration.ConfigurationManager.AppSettings["DomainCreationUrl"].ToString();
                    Response.Redirect("https://" + creationUrl + "/SmartApp_ESS");
                }
            }


            DateTime da = Convert.ToDateTime("2021-07-28T13:23:48.078Z");
            DateTime da1 = Convert.ToDateTime("2021-07-28T10:46:06.1Z");

            HttpCookie cookie = Request.Cookies["Smart365_ESS_LoginName"];
            if (cookie != null)
            {
                // The login actions write the cookie through Values, so its raw value reads
                // "Smart365_ESS_LoginName=<name>"; stripping the key prefix leaves the name, e.g.
                // "Smart365_ESS_LoginName=acme/jdoe" becomes "acme/jdoe".
                string cookievalue = cookie.Value.Replace("Smart365_ESS_LoginName=", "");
                ViewBag.LoginName = cookievalue;
            }
            // Cloud mode returns before the next lines clear ViewBag.LoginName, so only the cloud
            // view keeps the remembered login name.
            if (isCloudApp)
            {
                return View("LoginCloud");
            }
            // A missing IsActiveDirectory key counts as false; a present but non-boolean value
            // throws FormatException.
            bool isActiveDirectory = System.Configuration.ConfigurationManager.AppSettings["IsActiveDirectory"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsActiveDirectory"]);
            ViewBag.LoginName = "";
            if (!isActiveDirectory)
            {
                DatabaseSettings objDBSetting = GetDatabaseSettings();
                // The on-premises view is given the settings read from the settings file so its
                // database settings form can show them.
                return View(objDBSetting);
            }
            else
            {
                // Active Directory deployments get JSON pointing at SignInActiveDirectory;
                // AllowGet is required because this is a GET action.
                return Json(new { Success = true, RedirectUrl = Url.Action("SignInActiveDirectory", "Login") }, JsonRequestBehavior.AllowGet);
            }

        }
        public ActionResult LoginCloud()
        {

            return View();

        }
        /// <summary>
        /// Form sign-in entry point: it splits the cloud database prefix off the name, validates
        /// both fields, then hands off to the candidate or employee path.
        /// </summary>
        [HttpPost()]
        public ActionResult SignIn(string UserName, string Password, bool? LoginType)
        {
            // UserName must not be null; Trim on null throws before any validation message can be
            // returned.
            UserName = UserName.Trim();
            bool isCloudApp = new ralroNor.Data_Access_Layler.SettingsDAL().GetIsCloudApp();
            // The untrimmed-of-prefix name is kept so the cookie remembers the full "company/user"
            // form for the next visit.
            string LoginNameWithCompanyName = UserName.Trim();
            if (isCloudApp)
            {
                // Backslashes are normalised first, so "Acme\jdoe" becomes "Acme/jdoe", giving
                // DBName "Acme" (stored as "acme") and UserName "jdoe". A cloud login with no
                // slash throws at index 1.
                UserName = UserName.Replace("\\", "/").Trim();
                string DBName = UserName.Split('/')[0].Trim();
                UserName = UserName.Split('/')[1].Trim();

                try
                {
                    Session["DBName"] = DBName.ToLower().Trim();
                }
                catch (Exception ex)
                {
                    // When the session store fails with a message about ASPStateTempApplications,
                    // the temp table is created and the write retried once; any other failure
                    // propagates.
                    if (ex.Message.Contains("ASPStateTempApplications"))
                    {
                        ralroNor.Data_Access_Layler.DeviceDAL objCm = new ralroNor.Data_Access_Layler.DeviceDAL();
                        objCm.CreateTempTable();
                        Session["DBName"] = DBName.ToLower().Trim();
                    }
                    else
                    {
                        throw ex;
                    }
                }

            }


            // Checked after the cloud split, so "acme/" fails here with an empty login name.
            if (String.IsNullOrWhiteSpace(UserName))
            {
                return Json(new { Success = false, Message = "Please enter Login Name." });
            }
            if (String.IsNullOrWhiteSpace(Password))
            {
                return Json(new { Success = false, Message = "Please enter Login Password." });
            }
            // Only an explicit true selects the candidate path; null or false goes to employee
            // login.
            if (LoginType != null && LoginType.Value == true)
            {
                return CandidateLogin(UserName, Password);
            }
            else
            {
                return EmployeeLogin(UserName, Password, LoginNameWithCompanyName, false);

            }
        }
        /// <summary>
        /// Authenticates an employee, enriches the session object, and decides between the
        /// change-password page and the main page. It is reached from SignIn and from the Google
        /// callback with IsSingleSignOn true.
        /// </summary>
        public ActionResult EmployeeLogin(string UserName, string Password, string LoginNameWithCompanyName, bool IsSingleSignOn)
        {
            if (IsSingleSignOn)
            {
                ClaimsPrincipal authUser = HttpContext.GetOwinContext().Authentication.User;
                Claim emailClaim = authUser != null ? authUser.FindFirst(ClaimTypes.Email) : null;
                // For single sign-on the requested UserName must match the email claim of the
                // current OWIN user, ignoring case; otherwise the generic credential error is
                // returned.
                if (emailClaim == null || String.IsNullOrWhiteSpace(UserName) || !String.Equals(emailClaim.Value, UserName, StringComparison.OrdinalIgnoreCase))
                {
                    return Json(new { Success = false, Message = "Please enter valid LoginName and Password" });
                }
            }
            try
            {
                SettingsDAL ObjDL = new ralroNor.Data_Access_Layler.SettingsDAL();
                bool isAttendanceWithEss = ObjDL.GetSettingsScalerBool("SmartProductType", "IsUseSmartAttendanceWithESS");
                // The license check applies only on-premises and fails only when EDDetails is
                // blank and the attendance-with-ESS flag is false. Any exception while reading
                // these settings is ignored and login continues.
                if (!ObjDL.GetIsCloudApp() && (string.IsNullOrWhiteSpace(ObjDL.GetSettingsScalerStr("mastersettings", "EDDetails")) && isAttendanceWithEss == false))
                {
                    return Json(new { Success = false, Message = "Invalid SmartAttendanceWithESS License" });
                }
            }
            catch (Exception ex)
            {

            }

            ralroNor.Data_Access_Layler.LoginDAL objDL = new ralroNor.Data_Access_Layler.LoginDAL();
            ESSEmployee ObjESSEmp = new ESSEmployee();
            // Password arrives base64 encoded; it is decoded and then passed through
            // CommonFunction.Encrypt before lookup. A null ObjESSEmp after this call means the
            // login failed.
            objDL.ESSEmployeeLogin(UserName, ralroNor.CommonFunction.Encrypt(ralroNor.CommonFunction.DecodeFrom64(Password)), out ObjESSEmp, IsSingleSignOn);
            DatabaseSettings objDatabaseSettings = new DatabaseSettings();

            // Read only to learn DatabaseType, which switches off the peers lookup for Oracle.
            objDatabaseSettings = GetDatabaseSettings();

            if (ObjESSEmp != null)
            {

                SettingsDAL objSettingsDL = new SettingsDAL();
                bool isCloudApp = objSettingsDL.GetIsCloudApp();
                bool IsShowPeersEmployeeLeaves = objSettingsDL.LoadVisibleInvisibleOption("IsShowPeersEmployeeLeaves");

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                // Runs before the password-expiry check, so the last-login time is recorded even
                // when the user is sent to change the password.
                objEmployeeDAL.UpdateEmployeeLastWebESSLogin(Convert.ToString(ObjESSEmp.EmployeeId));

                // Peer leave and birthday codes are filled only for non-Oracle databases with the
                // IsShowPeersEmployeeLeaves option on.
                if (objDatabaseSettings.DatabaseType != "Oracle" && (IsShowPeersEmployeeLeaves == true))
                {
                    Writelog("Enter 8b");
                    string EmployeeShortInfoOfPeers1 = objEmployeeDAL.GetPeersEmployeeIds(ObjESSEmp.EmployeeId.ToString());
                    string EmployeeCodeOnLeaveThisWeek = "";
                    string EmployeeCodeOnBirthdayToday = "";
                    Writelog("Enter 8c");
                    // An empty peer id list skips both queries and leaves both codes as empty
                    // strings.
                    if (EmployeeShortInfoOfPeers1.Trim() != "")
                    {
                        EmployeeCodeOnLeaveThisWeek = objEmployeeDAL.GetEmployeeCodesOnLeaveThisWeek(EmployeeShortInfoOfPeers1);
                        EmployeeCodeOnBirthdayToday = objEmployeeDAL.GetEmployeeBirthdayToday(EmployeeShortInfoOfPeers1);
                    }
                    ObjESSEmp.EmployeeCodeOnLeaveThisWeek = EmployeeCodeOnLeaveThisWeek;
                    ObjESSEmp.EmployeeCodeOnBirthdayToday = EmployeeCodeOnBirthdayToday;
                    Writelog("Enter 8d");
                }
                try
                {
                    // Stored before the expiry check so the change-password page also finds the
                    // signed-in employee in Session.
                    Session["objESSEmployee"] = ObjESSEmp;

                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("ASPStateTempApplications"))
                    {
                        ralroNor.Data_Access_Layler.DeviceDAL objCm = new ralroNor.Data_Access_Layler.DeviceDAL();
                        objCm.CreateTempTable();
                        Session["objESSEmployee"] = ObjESSEmp;
                    }
                    else
                    {
                        throw ex;
                    }
                }

                if (ObjESSEmp.IsManager)
                {
                    //to update Employee Confirmation Status for mapped Survey
                    objEmployeeDAL.UpdateEmployeeMappedSurveryConfirmation(ObjESSEmp.EmployeeId);
                }


                // An expired password returns early, so no login-name cookie is written on that
                // path.
                if (objEmployeeDAL.IsPasswordExpired(ObjESSEmp.EmployeeId.ToString()))
                {
                    return Json(new { Success = true, RedirectUrl = Url.Action("ChangePassword", "BasicDetails") });
                }
                // The cookie keeps the company-prefixed name for one year; Login reads it back to
                // prefill the name.
                HttpCookie cookie = new HttpCookie("Smart365_ESS_LoginName");
                cookie.Values["Smart365_ESS_LoginName"] = LoginNameWithCompanyName;
                cookie.Expires = DateTime.Now.AddDays(365);
                Response.Cookies.Add(cookie);
                return Json(new { Success = true, RedirectUrl = Url.Action("MainPage", "MainPage") });
            }
            else
            {
                return Json(new { Success = false, Message = "Please enter valid LoginName and Password" });
            }

        }

        /// <summary>
        /// Signs in a candidate by token (with or without an account name) or by user name and
        /// password. The checks run in order, so a supplied user name and password override any
        /// token result.
        /// </summary>
        public ActionResult CandidateLogin(string UserName = "", string Password = "", string AccountName = "", string TokenID = "")
        {

            ralroNor.Data_Access_Layler.LoginDAL objDL = new ralroNor.Data_Access_Layler.LoginDAL();
            ralroNor.Data_Access_Layler.EmployeeDAL objCm = new ralroNor.Data_Access_Layler.EmployeeDAL();
            ralroNor.ClassObj.Candidate ObjCusCan = new ralroNor.ClassObj.Candidate();
            bool IsFromAPI = false;
            // With an account name the database is chosen from it first, and the candidate is
            // tagged with APIAccountName for later use.
            if (!String.IsNullOrWhiteSpace(AccountName) && !String.IsNullOrWhiteSpace(TokenID))
            {
                Session["DBName"] = AccountName.ToLower();
                ObjCusCan = objCm.CandidateLogin("", "", TokenID);
                if (ObjCusCan != null)
                {
                    ObjCusCan.APIAccountName = AccountName;
                }
                IsFromAPI = true;
            }
            // A token without an account name relies on whatever Session["DBName"] already holds.
            if (String.IsNullOrWhiteSpace(AccountName) && !String.IsNullOrWhiteSpace(TokenID))
            {
                ObjCusCan = objCm.CandidateLogin("", "", TokenID);
                IsFromAPI = true;
            }
            if (!String.IsNullOrWhiteSpace(UserName) && !String.IsNullOrWhiteSpace(Password))
            {
                // Unlike the employee path, the password is passed on as received, without base64
                // decoding or encryption.
                ObjCusCan = objCm.CandidateLogin(UserName, Password, "");
            }

            // For token logins UserName is empty, so the cookie below stores an empty name.
            var LoginNameWithCompanyName = UserName;

            SettingsDAL objSettings = new SettingsDAL();

            DatabaseSettings objDatabaseSettings = new DatabaseSettings();

            objDatabaseSettings = GetDatabaseSettings();


            if (ObjCusCan != null)
            {
                Session["objCandidate"] = ObjCusCan;

                HttpCookie cookie = new HttpCookie("Smart365_ESS_LoginName");
                cookie.Values["Smart365_ESS_LoginName"] = LoginNameWithCompanyName;
                cookie.Expires = DateTime.Now.AddDays(365);
                Response.Cookies.Add(cookie);
                // Token logins come from a link rather than an AJAX form, so they get a real
                // redirect instead of JSON.
                if (IsFromAPI == true)
                {
                    return RedirectToAction("Index", "CandidatePortal", new { accountname = AccountName });
                }
                else
                {
                    return Json(new { Success = true, RedirectUrl = Url.Action("Index", "CandidatePortal", new { accountname = AccountName }) }, JsonRequestBehavior.AllowGet);
                }
            }
            else
            {
                return Json(new { Success = false, Message = "Please enter valid LoginName and Password" }, JsonRequestBehavior.AllowGet);
            }
        }
        /// <summary>
        /// Signs in the Active Directory user resolved by the data layer without any posted
        /// credentials. It repeats the peer enrichment of EmployeeLogin but skips the last-login
        /// update, the password-expiry check, the cookie and the session-write retry.
        /// </summary>
        public JsonResult SignInActiveDirectory()
        {
            ralroNor.Data_Access_Layler.LoginDAL objLoginDAL = new ralroNor.Data_Access_Layler.LoginDAL();
            ralroNor.ClassObj.ESSEmployee objESSEmp = new ralroNor.ClassObj.ESSEmployee();
            objLoginDAL.ESSEmployeeLoginActiveDirectory(out objESSEmp);
            Writelog("Enter 8");
            DatabaseSettings objDatabaseSettings = new DatabaseSettings();
            objDatabaseSettings = GetDatabaseSettings();
            if (objESSEmp != null)
            {
                SettingsDAL objSettingsDL = new SettingsDAL();
                bool IsShowPeersEmployeeLeaves = objSettingsDL.LoadVisibleInvisibleOption("IsShowPeersEmployeeLeaves");

                if (objDatabaseSettings.DatabaseType != "Oracle" && (IsShowPeersEmployeeLeaves == true))
                {
                    Writelog("Enter 8b");
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    string EmployeeShortInfoOfPeers1 = objEmployeeDAL.GetPeersEmployeeIds(Convert.ToString(objESSEmp.EmployeeId));
                    string EmployeeCodeOnLeaveThisWeek = "";
                    string EmployeeCodeOnBirthdayToday = "";
                    Writelog("Enter 8c");
                    if (EmployeeShortInfoOfPeers1.Trim() != "")
                    {
                        EmployeeCodeOnLeaveThisWeek = objEmployeeDAL.GetEmployeeCodesOnLeaveThisWeek(EmployeeShortInfoOfPeers1);
                        EmployeeCodeOnBirthdayToday = objEmployeeDAL.GetEmployeeBirthdayToday(EmployeeShortInfoOfPeers1);
                    }
                    objESSEmp.EmployeeCodeOnLeaveThisWeek = EmployeeCodeOnLeaveThisWeek;
                    objESSEmp.EmployeeCodeOnBirthdayToday = EmployeeCodeOnBirthdayToday;
                    Writelog("Enter 8d");
                }
                Session["objESSEmployee"] = objESSEmp;
                Writelog("Enter 9");
                return Json(new { Success = true, RedirectUrl = Url.Action("MainPage", "MainPage") }, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // A null employee from the directory lookup is reported as an invalid email
                // address.
                return Json(new { Success = false, Message = "Invalid Email Address" }, JsonRequestBehavior.AllowGet);
            }
        }
        #endregion

        public void Writelog(string strMessage)
        {
        }

        #region DatabaseSettingsLogin
        /// <summary>
        /// Success is always true; whether the save worked is only in Message.
        /// </summary>
        [HttpPost()]
        public JsonResult Save_Click(ralroNor.ClassObj.DatabaseSettings objDatabaseSettings)
        {
            string res = SaveDatabaseSettings(objDatabaseSettings);
            return Json(new { Success = true, Message = res });

        }

        /// <summary>
        /// Success is always true here too; Message carries either the success text or the
        /// connection error.
        /// </summary>
        [HttpPost()]
        public JsonResult TestConnection_Click(ralroNor.ClassObj.DatabaseSettings objDatabaseSettings)
        {
            string res = ConnectToDB(objDatabaseSettings);
            return Json(new { Success = true, Message = res });

        }

        /// <summary>
        /// Writes the settings as eleven lines in the fixed order GetDatabaseSettings reads by
        /// index, so both methods must change together.
        /// </summary>
        public string SaveDatabaseSettings(ralroNor.ClassObj.DatabaseSettings objDatabaseSettings)
        {

            string fileName = Server.MapPath("~/DatabaseSettings.txt");

            // For Oracle, line three holds "host:port", e.g. "dbhost:1521", and lines six and
            // seven hold the Oracle credentials instead of the SQL Server ones.
            string[] strArr = {
                                    objDatabaseSettings.DatabaseType,
                                    objDatabaseSettings.FilePath,
                                    (objDatabaseSettings.DatabaseType == "Oracle") ? (objDatabaseSettings.OracleDatabaseServer + ":" + objDatabaseSettings.OraclePortNumber) : (objDatabaseSettings.DatabaseServer),
                                    objDatabaseSettings.DatabaseName,
                                    objDatabaseSettings.AutenticationType,
                                    (objDatabaseSettings.DatabaseType == "Oracle") ? objDatabaseSettings.OracleUserName : objDatabaseSettings.SQLUserName,
                                    (objDatabaseSettings.DatabaseType == "Oracle") ? objDatabaseSettings.OraclePassword : objDatabaseSettings.SQLPassword,
                                    objDatabaseSettings.ServiceName,
                                    objDatabaseSettings.IsPasswordProtected,
                                    objDatabaseSettings.MsAccessPassword,
                                    objDatabaseSettings.IsUseSQLClient.ToString()
                                };


            // The file is overwritten in full before the data layer runs, so a later failure still
            // leaves the new file in place.
            System.IO.File.WriteAllLines(fileName, strArr);

            try
            {
                ralroNor.Data_Access_Layler.DatabaseSettingsDAL objDatabaseSettingsDL = new ralroNor.Data_Access_Layler.DatabaseSettingsDAL();
                objDatabaseSettingsDL.SaveDatabaseSettings();
            }
            catch (Exception ex)
            {
                // A failure in DatabaseSettingsDAL.SaveDatabaseSettings returns its message
                // instead of the success text.
                return ex.Message;
            }

            return "Database Settings Saved Successfully.";
        }

        /// <summary>
        /// Rebuilds a DatabaseSettings from the settings file by line position; a missing file
        /// yields an unfilled object.
        /// </summary>
        public DatabaseSettings GetDatabaseSettings()
        {
            string res = string.Empty;
            string fileName = Server.MapPath("~/DatabaseSettings.txt");

            ralroNor.ClassObj.DatabaseSettings objDatabaseSettings = new DatabaseSettings();

            if (System.IO.File.Exists(fileName))
            {
                // The first seven lines are required; a shorter file throws outside the try block.
                string[] strArr = System.IO.File.ReadAllLines(fileName);
                string DatabaseType = strArr[0];
                string FilePath = strArr[1];
                string DatabaseServer = strArr[2];
                string DatabaseName = strArr[3];
                string AutenticationType = strArr[4];
                string SQLUserName = strArr[5];
                string SQLPassword = strArr[6];

                // Defaults for the optional trailing lines. Reading stops at the first missing
                // index, e.g. an eight-line file sets ServiceName but leaves IsUseSQLClient false.
                string ServiceName = "XE";
                bool IsUseSQLClient = false;
                try
                {
                    ServiceName = strArr[7];
                    string IsPasswordProtected = strArr[8];
                    string MsAccessPassword = strArr[9];
                    IsUseSQLClient = Convert.ToBoolean(strArr[10]);
                }
                catch (Exception ex)
                {

                }
                // For Oracle, DatabaseServer keeps the combined "host:port" text and the Oracle
                // credentials land in the SQL fields, since they share line positions.
                objDatabaseSettings.DatabaseType = DatabaseType;
                objDatabaseSettings.DatabaseServer = DatabaseServer;
                objDatabaseSettings.DatabaseName = DatabaseName;
                objDatabaseSettings.AutenticationType = AutenticationType;
                objDatabaseSettings.SQLUserName = SQLUserName;
                objDatabaseSettings.SQLPassword = SQLPassword;
                objDatabaseSettings.ServiceName = ServiceName;
                objDatabaseSettings.IsUseSQLClient = IsUseSQLClient;
            }
            return objDatabaseSettings;
        }

        /// <summary>
        /// Builds a connection string from the given settings, opens it once and returns either the
        /// success text or the exception message; the connection is disposed by using.
        /// </summary>
        public string ConnectToDB(ralroNor.ClassObj.DatabaseSettings objDatabaseSettings)
        {
            string result;
            try
            {
                string connectionString = "";
                if (objDatabaseSettings.DatabaseType == "SQL Server")
                {
                    // An unrecognised authentication type leaves the string empty, so Open throws
                    // and its message becomes the result.
                    switch (objDatabaseSettings.AutenticationType)
                    {
                        case "Windows Authentication":
                            connectionString = "Provider=SQLOLEDB;Data Source=" + objDatabaseSettings.DatabaseServer + ";Initial Catalog=" + objDatabaseSettings.DatabaseName + ";Integrated Security=SSPI;";
                            break;
                        case "SQL Server Authentication":
                            connectionString = "Provider=SQLOLEDB;Data Source=" + objDatabaseSettings.DatabaseServer + ";Initial Catalog=" + objDatabaseSettings.DatabaseName + ";User ID=" + objDatabaseSettings.SQLUserName + ";Password=" + objDatabaseSettings.SQLPassword + ";";
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // The Oracle provider is picked by the Provider app setting: OraOLEDB when it
                    // contains that name, otherwise MSDAORA with a dedicated server.
                    if (System.Configuration.ConfigurationManager.AppSettings["Provider"] != null && (System.Configuration.ConfigurationManager.AppSettings["Provider"] as string).Contains("OraOLEDB"))
                    {
                        connectionString = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objDatabaseSettings.OracleDatabaseServer + ")(PORT = " + objDatabaseSettings.OraclePortNumber + ")))(CONNECT_DATA = (SERVICE_NAME = " + objDatabaseSettings.ServiceName + "))); User Id =" + objDatabaseSettings.OracleUserName + "; Password = " + objDatabaseSettings.OraclePassword + ";";

                    }
                    else
                    {
                        connectionString = "Provider=MSDAORA.1;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objDatabaseSettings.OracleDatabaseServer + ")(PORT = " + objDatabaseSettings.OraclePortNumber + ")))(CONNECT_DATA = (SERVER = DEDICATED)(SERVICE_NAME = " + objDatabaseSettings.ServiceName + "))); User Id =" + objDatabaseSettings.OracleUserName + "; Password = " + objDatabaseSettings.OraclePassword + ";";
                    }
                }
                if (objDatabaseSettings.IsUseSQLClient == true && objDatabaseSettings.DatabaseType == "SQL Server")
                {
                    // SqlConnection rejects the OLE DB Provider keyword, so it is removed; the
                    // rest of the SQL Server string works with SqlClient.
                    connectionString = connectionString.Replace("Provider=SQLOLEDB;", "");
                    using (System.Data.SqlClient.SqlConnection myConnection = new System.Data.SqlClient.SqlConnection(connectionString))
                    {
                        myConnection.Open();
                        result = "Connection established successfully.";
                    }
                }
                else
                {
                    using (System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(connectionString))
                    {
                        myConnection.Open();
                        result = "Connection established successfully.";
                    }
                }

            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }
        #endregion

        #region Get New Password
        /// <summary>
        /// The POST variant delegates to GetNewPassword, which keeps the part after the slash.
        /// </summary>
        [HttpPost()]
        public JsonResult lnk_GetNewPassword_OnClick(string LoginName)
        {
            return GetNewPassword(LoginName);
        }

        [HttpGet()]
        public JsonResult lnk_GetNewPassword(string LoginName)
        {
            // The GET variant keeps the part before the slash, e.g. "acme/jdoe" becomes "acme".
            if (LoginName.Contains("/"))
            {
                LoginName = LoginName.Split('/')[0];
            }
            if (LoginName == "")
            {
                return Json(new { Success = true, Message = "Please enter LoginName" }, JsonRequestBehavior.AllowGet);
            }
            ralroNor.Data_Access_Layler.EmployeeDAL objEmp = new ralroNor.Data_Access_Layler.EmployeeDAL();

            if (objEmp.GetEmployeeeMailByLogin(LoginName) == "")
            {
                return Json(new { Success = true, Message = "LoginName does not exist or eMail is not updated. Please enter valid LoginName." }, JsonRequestBehavior.AllowGet);
            }
            // Membership.GeneratePassword(6, 4) makes a six-character password with at least four
            // non-alphanumeric characters.
            string Password = System.Web.Security.Membership.GeneratePassword(6, 4);
            string Encrypt = ralroNor.CommonFunction.Encrypt(Password);

            SettingsDAL objsettings = new ralroNor.Data_Access_Layler.SettingsDAL();
            objsettings.GetMailSettingsDetails();

            string SuccessMessageTxt = "The login id is: " + LoginName + Environment.NewLine + "The password is: " + Password + Environment.NewLine + "Please change the password as soon as you login";

            string Res = "";

            if (Res.Equals("Test Mail Sent Successfully."))
            {
                objEmp.UpdateEmployeeePassword(LoginName, Encrypt);
                return Json(new { Success = true, Message = "Password has been sent on email successfully." }, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(new { Success = true, Message = Res }, JsonRequestBehavior.AllowGet);
            }

        }

        /// <summary>
        /// Resets a password by mailing a new one and stores it only after the mail is sent.
        /// </summary>
        public JsonResult GetNewPassword(string LoginName)
        {
            if (LoginName.Contains("/"))
            {
                // Keeps the user part of a cloud name, e.g. "acme/jdoe" becomes "jdoe"; a null
                // LoginName throws at Contains.
                LoginName = LoginName.Split('/')[1];
            }
            if (LoginName == "")
            {
                return Json(new { Success = true, Message = "Please enter LoginName" });
            }
            ralroNor.Data_Access_Layler.EmployeeDAL objEmp = new ralroNor.Data_Access_Layler.EmployeeDAL();

            string ToEmail = objEmp.GetEmployeeeMailByLogin(LoginName);

            // An empty address covers both an unknown login and an employee with no email.
            if (ToEmail == "")
            {
                return Json(new { Success = true, Message = "LoginName does not exist or eMail is not updated. Please enter valid LoginName." });
            }

            string Password = System.Web.Security.Membership.GeneratePassword(6, 4);
            string Encrypt = ralroNor.CommonFunction.Encrypt(Password);

            ralroNor.ClassObj.Maildetail objMaildetail = new SettingsDAL().GetMailSettingsDetails();

            string SuccessMessageTxt = "The login id is: " + LoginName + Environment.NewLine + "The password is: " + Password + Environment.NewLine + "Please change the password as soon as you login";
            string Res = "";
            // SMTP settings come from the database; Port and EnableSSL are stored as text and
            // converted here.
            Res = ralroNor.CommonFunction.SendmailString(objMaildetail.email, objMaildetail.SMTPHost, Convert.ToInt16(objMaildetail.Port), Convert.ToBoolean(objMaildetail.EnableSSL), objMaildetail.SMTPUserName, objMaildetail.SMTPPassword, ToEmail, "Smart Office – Your HRIS Password", SuccessMessageTxt, true, false);

            // The new encrypted password is saved only when the helper returns this exact text;
            // otherwise the old password stays and the helper's text is returned. Success is true
            // on every path, so the client must read Message.
            if (Res.Equals("Test Mail Sent Successfully."))
            {
                objEmp.UpdateEmployeeePassword(LoginName, Encrypt);
                return Json(new { Success = true, Message = "Password has been sent on email successfully." });
            }
            else
            {
                return Json(new { Success = true, Message = Res });
            }

        }
        #endregion

        [AllowAnonymous]
        public ActionResult LoginWithGoogle(string returnUrl, string DomainName)
        {

            // Starts the external Google challenge; the callback URL carries returnUrl and
            // DomainName so the callback can choose the database.
            return new SmartOfficePayroll.App_Start.ChallengeResult("Google", Url.Action("ExternalLoginCallback", "Login", new { returnUrl = returnUrl, DomainName = DomainName }));
        }
        [AllowAnonymous]
        public ActionResult ExternalLoginCallback(string returnUrl, string DomainName)
        {

            // The task is awaited by reading Result, which blocks until the external login info is
            // available.
            var loginInfo = HttpContext.GetOwinContext().Authentication.GetExternalLoginInfoAsync();

            // The email becomes both the name identifier and the email claim; EmployeeLogin later
            // compares UserName against this email claim.
            ClaimsIdentity id = new ClaimsIdentity(
                new Claim[] { 
                new Claim(ClaimTypes.NameIdentifier, loginInfo.Result.Email),
                new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", "ASP.NET Identity"),
                new Claim(ClaimTypes.Name, loginInfo.Result.DefaultUserName),
                new Claim(ClaimTypes.Email, loginInfo.Result.Email)
                },
                 "Cookies");

            // The non-persistent cookie sign-in lets the redirected EmployeeLogin request find the
            // email claim.
            HttpContext.GetOwinContext().Authentication.SignIn(new AuthenticationProperties { IsPersistent = false }, id);

            bool isCloudApp = new ralroNor.Data_Access_Layler.SettingsDAL().GetIsCloudApp();
            // DomainName is required; Trim on null throws.
            string LoginNameWithCompanyName = DomainName.Trim();
            if (isCloudApp)
            {
                DomainName = DomainName.Replace("\\", "/").Trim();
                // Split without a slash returns the whole name, so "acme" alone still selects
                // database "acme".
                string DBName = DomainName.Split('/')[0].Trim();
                Session["DBName"] = DBName.ToLower().Trim();
            }
            // Redirects to EmployeeLogin with the email as both user name and password and
            // IsSingleSignOn true, so the claim check decides the login.
            return RedirectToAction("EmployeeLogin", new { UserName = loginInfo.Result.Email, Password = loginInfo.Result.Email, LoginNameWithCompanyName = LoginNameWithCompanyName, IsSingleSignOn = true });
        }
        
    }
}

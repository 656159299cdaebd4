/*
 * Login page for a licensed web application. On the first GET, Page_Load optionally redirects
 * plain HTTP to HTTPS, shows or hides the database-settings link and the captcha, and fills
 * partner and license fields. btn_Login_Click validates the input and decrypts the
 * browser-encrypted password. It re-encrypts that password for LoginDAL.UserLogin, which fills the
 * user and master-settings objects by ref. A fixed chain of license checks follows; the first that
 * fails opens the license dialog and stops. If every check passes, the user goes into Session,
 * license and URL settings are saved, the leave cycle runs and the browser is sent to Main.aspx.
 */
using System;
using System.Collections;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Security.Cryptography;
using System.IO;

public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Runs on every request, postbacks included, so the activation code box is reloaded from the
    /// license master each time; everything inside the IsPostBack test runs only on the first GET.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        SettingsDAL objSettingsDAL = new SettingsDAL();
        LicenseMaster objLicenseMaster = objSettingsDAL.GetLicenseMaster();
        txt_ActivationCode.Text = objLicenseMaster.Activationcode;

        if (!IsPostBack)
        {
            // ToString on a missing key throws, so HideDatabaseSettings must exist in appSettings
            // and hold "true" or "false" for the Convert.ToBoolean below; IsEnforceHttps and
            // IsIncludeCaptcha instead default to false when absent.
            string strHideDatabaseSettings = System.Web.Configuration.WebConfigurationManager.AppSettings["HideDatabaseSettings"].ToString();
            bool IsEnforceHttps = System.Web.Configuration.WebConfigurationManager.AppSettings["IsEnforceHttps"] != null && Convert.ToBoolean(System.Web.Configuration.WebConfigurationManager.AppSettings["IsEnforceHttps"]);
            // The URL is lowercased first, so any host containing "localhost" in any case is never
            // redirected.
            if (IsEnforceHttps == true && Request.IsSecureConnection == false && Request.Url.ToString().ToLower().Contains("localhost") == false)
            {
                // Only the lowercase "default.aspx" is removed, which matches because the URL was
                // lowercased first.
                string StrDirectURL = Request.Url.ToString().ToLower().Replace("default.aspx", "");

                string strDirectoryAll = StrDirectURL.Split('/')[StrDirectURL.Split('/').Length - 1];
                if (string.IsNullOrWhiteSpace(strDirectoryAll))
                    strDirectoryAll = StrDirectURL.Split('/')[StrDirectURL.Split('/').Length - 2];

                // Response.Redirect ends the response here, so none of the setup below runs for a
                // redirected request.
                Response.Redirect("https://portal.example/" + strDirectoryAll + "/Default.aspx");
            }

            if (Convert.ToBoolean(strHideDatabaseSettings) == true)
                lnk_DatabaseSettings.Visible = false;
            else
                lnk_DatabaseSettings.Visible = true;

            bool IsIncludeCaptcha = System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"]);
            // The chained assignment gives the captcha control, its label and its text box the
            // same visibility.
            WebFormsCaptcha1.Visible = lbl_EnterCaptcha.Visible = txt_CaptchaCode.Visible = IsIncludeCaptcha;

            // A failed partner lookup is swallowed, which leaves the partner fields blank rather
            // than stopping the page.
            try
            {

                PartnerDAL Partner = new PartnerDAL();
                Partner Partner1 = Partner.GetPartnerDetails();

                txt_PartnerName.Text = Partner1.PartnerName;
                txt_PartnerEmailId.Text = Partner1.PartnerEmailId;
                txt_PartnerAddress.Text = Partner1.PartnerAddress;
                txt_PartnerCompanyName.Text = Partner1.PartnerCompanyName;
                txt_MobileNumber.Text = Partner1.MobileNumber;
            }
            catch (Exception ex)
            {

            }

            // Runs last and swallows its own errors, so a failure there cannot undo the setup
            // above.
            UpdateLicenseDetails();
        }
    }

    /// <summary>
    /// Returns the message for the first empty field, checked in the order name, email, address,
    /// company, mobile. It returns an empty string only after UpdatePartner has saved the values,
    /// so callers treat a blank result as success. The unused UpdatePartner parameters are passed
    /// as empty strings.
    /// </summary>
    private string SavePartnerDetails()
    {
        if (string.IsNullOrWhiteSpace(txt_PartnerName.Text))
        {
            return "Please enter PartnerName";
        }
        if (string.IsNullOrWhiteSpace(txt_PartnerEmailId.Text))
        {
            return "Please enter PartnerEmailId";
        }
        if (string.IsNullOrWhiteSpace(txt_PartnerAddress.Text))
        {
            return "Please enter PartnerAddress";
        }
        if (string.IsNullOrWhiteSpace(txt_PartnerCompanyName.Text))
        {
            return "Please enter PartnerCompanyName";
        }
        if (string.IsNullOrWhiteSpace(txt_MobileNumber.Text))
        {
            return "Please enter Partner MobileNumber";
        }

        PartnerDAL Partner = new PartnerDAL();
        Partner.UpdatePartner(txt_PartnerName.Text, txt_PartnerEmailId.Text, txt_PartnerAddress.Text, "", txt_PartnerCompanyName.Text, txt_MobileNumber.Text, "", "", "");
        return "";
    }
    /// <summary>
    /// Expects base64 text from the browser. The key and the IV are both the UTF-8 bytes of one
    /// literal, so the client must encrypt with those same bytes. Invalid base64 throws here,
    /// outside the inner try, so the exception reaches the caller.
    /// </summary>
    public static string DecryptStringAES(string cipherText)
    {
        var keybytes = Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");
        var iv = Encoding.UTF8.GetBytes("YOUR_AES_KEY_16B");

        var encrypted = Convert.FromBase64String(cipherText);
        var decriptedFromJavascript = DecryptStringFromBytes(encrypted, keybytes, iv);
        return decriptedFromJavascript;

    }
    /// <summary>
    /// Any failure while reading the cipher stream, such as a wrong key or bad padding, is caught,
    /// and the method returns the literal "keyError" as if it were the plaintext. Callers get a
    /// string back, not an exception.
    /// </summary>
    private static string DecryptStringFromBytes(byte[] cipherText, byte[] key, byte[] iv)
    {
        // Check arguments. 
        if (cipherText == null || cipherText.Length <= 0)
            throw new ArgumentNullException("cipherText");
        if (key == null || key.Length <= 0)
            throw new ArgumentNullException("key");
        if (iv == null || iv.Length <= 0)
            throw new ArgumentNullException("key");

        // Declare the string used to hold 
        // the decrypted text. 
        string plaintext = null;

        // Create an RijndaelManaged object 
        // with the specified key and IV. 
        using (var rijAlg = new RijndaelManaged())
        {
            rijAlg.Mode = CipherMode.CBC;
            rijAlg.Padding = PaddingMode.PKCS7;
            rijAlg.FeedbackSize = 128;

            rijAlg.Key = key;
            rijAlg.IV = iv;

            // Create a decrytor to perform the stream transform.
            var decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for decryption. 
            try
            {
                // The bytes flow from the MemoryStream through the CryptoStream, which decrypts as
                // it is read, to the StreamReader, which decodes them as text; ReadToEnd pulls the
                // final block, where the PKCS7 padding is checked.
                using (var msDecrypt = new MemoryStream(cipherText))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {
                        using (var srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream 
                            // and place them in a string.

                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            catch
            {
                plaintext = "keyError";
            }
        }

        return plaintext;

    }

    /// <summary>
    /// Every early exit shows an alert and returns. Any exception, including one from
    /// DecryptStringAES on bad base64, falls to the outer catch, which shows a generic error.
    /// </summary>
    protected void btn_Login_Click(object sender, EventArgs e)
    {
        try
        {

            SettingsDAL objSettingsDAL1 = new SettingsDAL();

            if (string.IsNullOrWhiteSpace(txt_Login.Text))
            {
                MessageBox("Please enter Login Name.");
                txt_Login.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(txt_Password.Text))
            {
                MessageBox("Please enter Login Password.");
                txt_Password.Focus();
                return;
            }
            // Rejects login names containing "--", "delete from" or "update " in any case; for
            // example "Jane--x" or "Update Me" stop here with the generic message.
            if (txt_Login.Text.Contains("--") || txt_Login.Text.ToLower().Contains("delete from") || txt_Login.Text.ToLower().Contains("update "))
            {
                MessageBox("Please enter valid LoginName and Password.");
                return;
            }

            bool IsIncludeCaptcha = System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"]);
            if (IsIncludeCaptcha)
            {
                // Validated only when the captcha is enabled, using the same setting that controls
                // its visibility.
                bool isHuman = WebFormsCaptcha1.Validate();
                if (!isHuman)
                {
                    MessageBox("Invalid Captcha..!!");
                    txt_CaptchaCode.Text = "";
                    return;
                }
            }

            writeMessage("Get all the data.");

            LoginDAL objLoginDAL = new LoginDAL();
            SystemUser objSystemUser = new SystemUser();
            MasterDetail objMasterSettings = new MasterDetail();
            objSystemUser.LoginName = txt_Login.Text;

            // The password box holds AES ciphertext from the browser. It is decrypted here and
            // then re-encrypted with CommonFunction.Encrypt before UserLogin receives it.
            string strPassword = DecryptStringAES(txt_Password.Text);

            objSystemUser.LoginPassword = CommonFunction.Encrypt(strPassword);

            writeMessage("Get the Encrypt password.");

            String StrClientName = "";
            // If the client name cannot be read, it stays empty and the flag passed to UserLogin
            // is false.
            try { StrClientName = objSettingsDAL1.GetSettingsScalerStr("mastersettings", "ClientName"); }
            catch (Exception ex) { }
            bool IsgarvenixClient = StrClientName == "garvenix";

            // UserLogin fills objSystemUser and objMasterSettings through ref. A non-empty result
            // is an error message that is shown as is.
            string strResult = objLoginDAL.UserLogin(ref objSystemUser, ref objMasterSettings, true, IsgarvenixClient);

            writeMessage("after UserLogin.");

            if (strResult != "")
            {
                MessageBox(strResult);
                return;
            }
            if (objSystemUser != null)
            {
                // The Version rewrite and the licence key read here feed the license text box and
                // UpdateLicenseMaster below. An exception is only logged, so login continues with
                // whatever values UserLogin left.
                try
                {
                    DownloadUpdate.WebService1 objUpdate = new DownloadUpdate.WebService1();
                    objUpdate.Timeout = 7000;
                    objMasterSettings.Version = objMasterSettings.Version.Replace("Pelvalio", "SmartOffice");
                    objUpdate.Url = "http://portal.example/elicense/webservice1.asmx";

                    LicenseDAL objLicenseDAL = new LicenseDAL();
                    ClientBiometricInfo objClientBiometricInfo = objLicenseDAL.GetClientBiometricInfoDetails();
                    TimeZoneInfo Tzone = TimeZoneInfo.Local;
                    string strTimeZone = Tzone.DisplayName;
                    objMasterSettings.LiecenceKey = objSettingsDAL1.GetSettingsScalerStr("mastersettings", "LiecenceKey");
                }
                catch (Exception ex)
                {
                    writeMessage(ex.Message);
                }

                writeMessage("after checking block status.");

                SettingsDAL objSettingsDAL = new SettingsDAL();
                string strStatus = objSettingsDAL.GetBlockAppStatus();
                // A status of "1" stops login: the codes are shown in the license dialog and the
                // edit button is hidden, so the key cannot be changed from this screen.
                if (strStatus == "1")
                {
                    txt_ActivationCode.Text = objMasterSettings.Activationcode;
                    txt_LicenseKey.Text = objMasterSettings.LiecenceKey;
                    btn_EditLicenseKey.Visible = false;
                    MessageBox("The ActivationCode has been blocked.");
                    LicenseDialog.VisibleOnPageLoad = true;
                    return;
                }

                writeMessage("after checking block status in database.");
                txt_ActivationCode.Text = objMasterSettings.Activationcode;
                txt_LicenseKey.Text = objMasterSettings.LiecenceKey;
                
                objSystemUser.strLogedInUserCompanyIds = "";
                // Application state is shared by every session of the site, so these flags affect
                // all users, not just this login.
                Application["IsValidLicenseKey"] = objMasterSettings.IsValidLicenseKey;
                Application["IsTrialVersion"] = objMasterSettings.IsTrialVersion;
                // A trial forces all four validity flags on, so only the trial-period check below
                // can stop a trial login.
                if (objMasterSettings.IsTrialVersion == true)
                {
                    objMasterSettings.IsValidLicenseKey = true;
                    objMasterSettings.IsValidEmployeeCount = true;
                    objMasterSettings.IsValidESSEmployeeCount = true;
                    objMasterSettings.IsValidDeviceCount = true;
                }

                int IntDaysElapsed = 0;
                // The absolute day difference between now and the trial start date. An unparsable
                // start date throws and falls to the outer catch.
                IntDaysElapsed = Math.Abs(Convert.ToInt32(CommonFunction.DateDiff(DateInterval.Day, System.DateTime.Now, Convert.ToDateTime(objMasterSettings.TrialStartDate))));
                if (objMasterSettings.IsTrialVersion == true)
                {

                    // Only differences of 1 to 14 pass: 10 continues, while 0 or 15 sets the flag
                    // and opens the license dialog.
                    if ((IntDaysElapsed <= 0 || IntDaysElapsed > 14))
                    {
                        Application["IsTriledVersion"] = true;
                        MessageBox("You are using trial version. Please update the license key.");
                        LicenseDialog.VisibleOnPageLoad = true;
                        return;
                    }
                }



                // These checks run in a fixed order and the first false flag wins. Each one except
                // expiry also writes false into Application state; nothing in this handler sets
                // those later flags back to true.
                if (objMasterSettings.IsValidLicenseKey == false)
                {
                    Application["IsValidLicenseKey"] = false;
                    MessageBox("License key is not valid. Please update the genuine license key.");
                    LicenseDialog.VisibleOnPageLoad = true;
                    return;
                }

                if (objMasterSettings.IsValidEmployeeCount == false)
                {
                    Application["IsValidEmployeeCount"] = false;
                    MessageBox("Employee count is exceeding then number of licensed employee.");
                    LicenseDialog.VisibleOnPageLoad = true;
                    return;
                }

                if (objMasterSettings.IsValidESSEmployeeCount == false)
                {
                    Application["IsValidESSEmployeeCount"] = false;
                    MessageBox("ESS Employee count is exceeding then number of licensed employee Licensed ESS Employee-->." + objMasterSettings.LicensedESSUserCount + " and Total ESS Count-->" + objMasterSettings.TotalESSEmployeeCount);
                    LicenseDialog.VisibleOnPageLoad = true;
                    return;
                }

                if (objMasterSettings.IsValidDeviceCount == false)
                {
                    Application["IsValidDeviceCount"] = false;
                    MessageBox("Device count is exceeding then number of licensed employee.");
                    LicenseDialog.VisibleOnPageLoad = true;

                    return;
                }

                if (objMasterSettings.IsAttendanceLicenseExpired == true)
                {
                    MessageBox("Your License has been expired. Please renew it.");
                    LicenseDialog.VisibleOnPageLoad = true;
                    return;
                }


                // Non-admins are scoped to their own company ids. Admins keep the empty string set
                // earlier.
                if (System.Convert.ToBoolean(objSystemUser.IsAdmin) == false)
                {
                    if (objSystemUser.strCompanyIds != "")
                    {
                        objSystemUser.strLogedInUserCompanyIds = objSystemUser.strCompanyIds;
                    }

                }

                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                SettingsDAL objSettingsDAL11 = new SettingsDAL();

                // The user is stored before the password-expiry test so that ChangePassword.aspx
                // can read it after the redirect.
                Session["objSystemUser"] = objSystemUser;

                bool IsPasswordExpired = objEmployeeDAL.IsPasswordExpired(objSystemUser.UserId.ToString());
                if (IsPasswordExpired)
                {
                    // The redirect ends the request, so the license, URL, leave-cycle and
                    // last-login updates below are skipped for an expired password.
                    Response.Redirect("ChangePassword.aspx");
                }


                // added for updation of OptionalHoliday type 
                objMasterSettings.OptionalHolidayType = objLoginDAL.GetOptionalHolidayType();
                writeMessage("Begin checking  Leave Run .");

                // Saves the license values gathered during this login, including the Version
                // rewritten earlier.
                objSettingsDAL11.UpdateLicenseMaster(objMasterSettings.Version, objMasterSettings.Activationcode, objMasterSettings.LicensedDeviceCount.ToString(), objMasterSettings.LicensedEmployeeCount.ToString(), objMasterSettings.EncryptedLiecenceKey, objMasterSettings.LicensedESSUserCount.ToString());

                objSettingsDAL.UpdateSettingsScaler("MasterSettings", "WEBURL", System.Web.HttpContext.Current.Request.Url.AbsoluteUri.ToString().Replace("Default.aspx", ""), "");

                // A failure in the leave cycle is logged and does not block the login.
                try
                {
                    EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                    objEmployeeLeaveEntryDAL.RunEmployeeLeaveCycle();
                }
                catch (Exception ex)
                {
                    writeMessage(ex.Message);
                }

                writeMessage("after checking  Leave Run .");

                UserDAL objUserDAL = new UserDAL();
                // The last-login time is passed as text in a 12-hour format with AM/PM.
                objUserDAL.UpdateUserLastLogin(DateTime.Now.ToString("dd-MMM-yyyy hh:mm:ss tt"), objSystemUser.UserId.ToString());

                writeMessage("after UpdateUserLastLogin.");

                // Set as WEBAPPLICATION
                objSettingsDAL.SetIsWebApplication(true);
                Response.Redirect("Main.aspx");
            }
            else
            {
                MessageBox("Please enter valid LoginName and Password"); ;
                return;
            }
        }
        catch (Exception ex)
        {
            // Shows the captcha again and a fixed error label; the exception details go only to
            // the log, and only when logging is enabled.
            bool IsIncludeCaptcha = System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"]);
            WebFormsCaptcha1.Visible = lbl_EnterCaptcha.Visible = txt_CaptchaCode.Visible = IsIncludeCaptcha;
            lbl_error2.Text = "Unable to login. Please try again.";
            writeMessage(ex.Message + Environment.NewLine + ex.StackTrace);
        }
    }

    /// <summary>
    /// Backs up only when auto-backup is on, the database type is SQL Server, and the day count
    /// since the last backup reaches BackupDays. It shrinks the database, then writes a .bak file
    /// named after today's date under AutoBackuppath, and records today as LastBackUpDate.
    /// </summary>
    private void TakeDatabaseBackup()
    {
        SettingsDAL objSettingsDAL = new SettingsDAL();
        MasterDetail objmasterSettings = objSettingsDAL.GetMasterSettingsDetails("");

        if (Convert.ToBoolean(objmasterSettings.IsAutoBackUp) == true)
        {
            if (objmasterSettings.LastBackUpDate == "")
            {
                // An empty last-backup date is treated as one week ago, so the first run compares
                // against seven days.
                objmasterSettings.LastBackUpDate = System.DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
            }

            // The saved date uses the "yyyy-MMM-dd" format, while the default above uses
            // "yyyy-MM-dd"; DateDiff_int receives whichever form is present.
            if (CommonFunction.DateDiff_int(DateInterval.Day, objmasterSettings.LastBackUpDate, System.DateTime.Now.ToString("yyyy-MMM-dd")) >= Convert.ToInt16(objmasterSettings.BackupDays))
            {
                DatabaseSettingsDAL objdatabasesettings = new DatabaseSettingsDAL();

                if (objdatabasesettings.GetDatabaseType() == "SQL Server")
                {

                    string strPath = objmasterSettings.AutoBackuppath + "\\" + System.DateTime.Now.ToString("yyyyMMdd") + ".bak";
                    objdatabasesettings.ShrinkDatabase();
                    objdatabasesettings.BackupSQLServerDatabase(strPath);
                    Hashtable ht = new Hashtable();
                    ht.Add("LastBackUpDate", System.DateTime.Now.ToString("yyyy-MMM-dd"));
                    objSettingsDAL.UpdateSettings(ht, "MasterSettings");
                }
            }
        }

    }

    /// <summary>
    /// Does nothing unless IsEnableLoggingAtLogin is "true". Each message is appended to Log.txt in
    /// the application root, prefixed with a 24-hour timestamp in braces; AppendAllText creates the
    /// file if it is missing.
    /// </summary>
    private void writeMessage(string strmsg)
    {
        bool IsEnableLogging = false;
        if (System.Configuration.ConfigurationManager.AppSettings["IsEnableLoggingAtLogin"] != null)
        {
            IsEnableLogging = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsEnableLoggingAtLogin"]);
        }
        if (IsEnableLogging == true)
        {
            String filePath = Server.MapPath("~") + "\\" + "Log.txt";
            File.AppendAllText(filePath, "{" + DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss") + "}-" + strmsg + Environment.NewLine);
        }
    }

    /// <summary>
    /// Partner details must validate and save first. The key is then checked in decrypted form, but
    /// the text exactly as typed is what gets saved; an invalid key saves nothing. Results appear
    /// in the license dialog, not as an alert.
    /// </summary>
    protected void btn_EditLicenseKey_OnClick(object sender, EventArgs e)
    {
        string strPartner = SavePartnerDetails();
        if (!string.IsNullOrWhiteSpace(strPartner))
        {
            MessageBox(strPartner);
            return;
        }


        Hashtable htItems = new Hashtable();
        String strEncyText, strActualKey;

        // strActualKey keeps the typed text for saving, and strEncyText is immediately replaced by
        // its decrypted form for ValidateLicenseKey.
        strActualKey = strEncyText = txt_LicenseKey.Text;
        strEncyText = CommonFunction.Decrypt(txt_LicenseKey.Text);
        htItems.Add("LiecenceKey", strActualKey);

        LicenseDAL objLicenseDAL = new LicenseDAL();
        if (!objLicenseDAL.ValidateLicenseKey(strEncyText))
        {
            LicenseMessageBox("License Key is not valid.");
            return;
        }

        SettingsDAL objSettingsDAL = new SettingsDAL();
        objSettingsDAL.UpdateSettings(htItems, "MasterSettings");
        LicenseMessageBox("License Key Updated Successfully.");
    }

    protected void btn_DropBox_OnClick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Copies device counts, serial numbers, the activation code, the encrypted key and the server
    /// URL into hidden fields so they are rendered into the page. Null strings become empty. Any
    /// exception is swallowed, which leaves the fields as they were.
    /// </summary>
    private void UpdateLicenseDetails()
    {
        try
        {
            LicenseDAL objLicenseDAL = new LicenseDAL();
            SettingsDAL objSettingsDAL = new SettingsDAL();

            ClientBiometricInfo objClientBiometricInfo = objLicenseDAL.GetClientBiometricInfoDetails();


            LicenseMaster objLicenseInfo = objSettingsDAL.GetLicenseMaster();

            hdn_BMXDeviceCount.Value = objClientBiometricInfo.BMXDeviceCount.ToString();
            hdn_SSLDevCount.Value = objClientBiometricInfo.SSLDevCount.ToString();
            hdn_GKTechDevCount.Value = objClientBiometricInfo.GKTechDevCount.ToString();

            hdn_AllSerialNumber.Value = (objClientBiometricInfo.AllSerialNumber == null) ? "" : objClientBiometricInfo.AllSerialNumber.ToString();
            hdn_BMXDeviceSerialNumber.Value = (objClientBiometricInfo.BMXDeviceSerialNumber == null) ? "" : objClientBiometricInfo.BMXDeviceSerialNumber.ToString();
            hdn_SSLSerialNumber.Value = (objClientBiometricInfo.SSLSerialNumber == null) ? "" : objClientBiometricInfo.SSLSerialNumber.ToString();
            hdn_GKTechSerialNumber.Value = (objClientBiometricInfo.GKTechSerialNumber == null) ? "" : objClientBiometricInfo.GKTechSerialNumber.ToString();

            hdn_Activationcode.Value = (objLicenseInfo.Activationcode == null) ? "" : objLicenseInfo.Activationcode.ToString();
            hdn_LiecenceKey.Value = (objLicenseInfo.EncryptedLiecenceKey == null) ? "" : objLicenseInfo.EncryptedLiecenceKey.ToString();

            hdn_ServerURL.Value = (objClientBiometricInfo.ServerURL == null) ? "" : objClientBiometricInfo.ServerURL.ToString();
        }
        catch (Exception ex)
        {

        }
    }

    private void MessageBox(string str)
    {
        // Replaces each run of non-alphanumeric characters with one space so the text fits inside
        // the single-quoted script literal: "Invalid Captcha..!!" becomes "Invalid Captcha ".
        str = System.Text.RegularExpressions.Regex.Replace(str, "[^0-9a-zA-Z]+", " ");
        string script = "alert('" + str + "')";
        // Registered under the fixed key "Login", so within one request only the first message is
        // emitted.
        ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "Login", script, true);
        // Captcha visibility is set again on every message, with the same rule Page_Load uses.
        bool IsIncludeCaptcha = System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"] != null && Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsIncludeCaptcha"]);
        WebFormsCaptcha1.Visible = lbl_EnterCaptcha.Visible = txt_CaptchaCode.Visible = IsIncludeCaptcha;
    }

    /// <summary>
    /// Shows the text in the license dialog's label instead of a script alert, and opens the dialog
    /// on the next render.
    /// </summary>
    private void LicenseMessageBox(string str)
    {
        LicenseDialog.VisibleOnPageLoad = true;
        lbl_LicenseMessage.Text = str;

        return;
    }

    
}

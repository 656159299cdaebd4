/*
 * Shows the stored license activation code and key, a device-count summary and the partner contact
 * details, and lets the user save edited partner details and a new license key. The fields are
 * filled from three data-access objects only on the first request, so postbacks keep what the user
 * typed. Saving checks and updates the partner details first, and only if that returns no message
 * does it decrypt and validate the key and then store it in its entered, encrypted form. Every
 * message goes through one RadWindowManager alert helper.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ralroNor.ClassObj;
using ralroNor;
using ralroNor.Data_Access_Layler;
using Telerik.Web.UI;

public class EditLicenseKey : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected RadWindowManager RadWindowManager1;
    protected TextBox txt_ActivationCode;
    protected TextBox txt_LicenseKey;
    protected Label lbl_VendorDeviceCount;
    protected TextBox txt_PartnerName;
    protected TextBox txt_PartnerEmailId;
    protected TextBox txt_PartnerAddress;
    protected TextBox txt_PartnerCompanyName;
    protected TextBox txt_MobileNumber;
    protected RadButton btn_Save;
    protected RadButton btn_Close;
    protected UpdatePanel UpdatePanel1;
    protected RadWindow EditLicenseDialog;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Page_Load runs before the click handlers, so without this guard each postback would
        // overwrite the user's edits with the stored values before they are read.
        if (!IsPostBack)
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            LicenseMaster objLicenseMaster = settingsDAL.GetLicenseMaster();
            txt_ActivationCode.Text = objLicenseMaster.Activationcode;
            txt_LicenseKey.Text = objLicenseMaster.EncryptedLiecenceKey;


            LicenseDAL objLicense = new LicenseDAL();
            ClientBiometricInfo objBiometric = objLicense.GetClientBiometricInfoDetails();
            int BMXDevices = objBiometric.BMXDeviceCount;
            // The other-vendor count is derived as total minus BMX. For example, a total of 10
            // with 6 BMX devices gives 4.
            int OtherVendor = objBiometric.TotalDeviceCount - BMXDevices;
            lbl_VendorDeviceCount.Text = "RDY Device-" + objBiometric.BMXDeviceCount + " Other Vendor-" + OtherVendor + " Total Device-" + objBiometric.TotalDeviceCount;


            PartnerDAL partnerDAL = new PartnerDAL();
            Partner partner = partnerDAL.GetPartnerDetails();
            txt_PartnerName.Text = partner.PartnerName;
            txt_PartnerEmailId.Text = partner.PartnerEmailId;
            txt_PartnerAddress.Text = partner.PartnerAddress;
            txt_PartnerCompanyName.Text = partner.PartnerCompanyName;
            txt_MobileNumber.Text = partner.MobileNumber;

        }

    }
    protected void btn_Save_OnClick(object sender, EventArgs e)
    {
        // An empty result means every partner field was filled and the update was made. Any other
        // text is a validation message, and in that case the license key is not touched.
        string PartnerMsg = SavePartnerDetails();
        if (!string.IsNullOrWhiteSpace(PartnerMsg))
        {
            MessageBox(PartnerMsg);
            return;
        }
        SaveSettings();

    }
    private string SavePartnerDetails()
    {
        // The checks stop at the first empty or whitespace-only field, so only one message shows
        // at a time. Partner data is written only when all five fields are filled.
        if (string.IsNullOrWhiteSpace(txt_PartnerName.Text))
        {
            return "Please enter PartnerName";
        }
        else if (string.IsNullOrWhiteSpace(txt_PartnerEmailId.Text))
        {
            return "Please enter PartnerEmailId";
        }
        else if (string.IsNullOrWhiteSpace(txt_PartnerAddress.Text))
        {
            return "Please enter PartnerAddress";
        }
        else if (string.IsNullOrWhiteSpace(txt_PartnerCompanyName.Text))
        {
            return "Please enter PartnerCompanyName";
        }
        else if (string.IsNullOrWhiteSpace(txt_MobileNumber.Text))
        {
            return "Please enter Partner MobileNumber";
        }
        PartnerDAL partnerDAL = new PartnerDAL();
        // Empty strings are passed for the UpdatePartner parameters that this form has no field
        // for.
        partnerDAL.UpdatePartner(txt_PartnerName.Text, txt_PartnerEmailId.Text, txt_PartnerAddress.Text, "", txt_PartnerCompanyName.Text, txt_MobileNumber.Text, "", "", "");
        return "";
    }
    private void SaveSettings()
    {
        Hashtable htSettings = new Hashtable();
        String EnryptedKey = string.Empty, decrypytedKey = string.Empty;
        // The key is kept exactly as entered for storage. Only the decrypted copy is validated.
        EnryptedKey = decrypytedKey = txt_LicenseKey.Text;

        //Decrypt LicenseKey
        decrypytedKey = CommonFunction.Decrypt(txt_LicenseKey.Text);

        //save encrypted Key.
        htSettings.Add("LiecenceKey", EnryptedKey);

        LicenseDAL objLicenseDAL = new LicenseDAL();
        // An invalid key returns before UpdateSettings, so the stored key stays unchanged. The
        // partner details saved just before this are not rolled back.
        if (!objLicenseDAL.ValidateLicenseKey(decrypytedKey))
        {
            MessageBox("License Key is not valid.");
            return;
        }

        SettingsDAL settingsDAL = new SettingsDAL();
        settingsDAL.UpdateSettings(htSettings, "MasterSettings");
        MessageBox("License Key Updated Successfully.");
    }


    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        // The script runs once the client application has loaded, closes the dialog found by its
        // ClientID, and then removes itself so later partial-page loads do not run it again.
        string script = "function f(){$find(\"" + EditLicenseDialog.ClientID + "\").close(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", script, true);
    }

    private void MessageBox(string str)
    {
        // Any message containing "Success" gets the success image, and all other messages show a
        // plain alert of the same size.
        if(!str.Contains("Success"))
            RadWindowManager1.RadAlert(str, 400, 40, "Edit License Key", "");
        else
            RadWindowManager1.RadAlert(str, 400, 40, "Edit License Key", "", "Images//success.png");
    }


}

public partial class _Default
{
    protected global::System.Web.UI.WebControls.Label lbl_error2;
    protected global::System.Web.UI.WebControls.TextBox txt_Login;
    protected global::System.Web.UI.WebControls.TextBox txt_Password;
    protected global::System.Web.UI.WebControls.Label lbl_EnterCaptcha;
    protected global::BotDetect.Web.UI.WebFormsCaptcha WebFormsCaptcha1;
    protected global::System.Web.UI.WebControls.TextBox txt_CaptchaCode;
    protected global::System.Web.UI.WebControls.Button btn_Login;
    protected global::System.Web.UI.WebControls.HyperLink lnk_DatabaseSettings;
    protected global::System.Web.UI.WebControls.HiddenField hdn_BMXDeviceCount;
    protected global::System.Web.UI.WebControls.HiddenField hdn_SSLDevCount;
    protected global::System.Web.UI.WebControls.HiddenField hdn_GKTechDevCount;
    protected global::System.Web.UI.WebControls.HiddenField hdn_AllSerialNumber;
    protected global::System.Web.UI.WebControls.HiddenField hdn_BMXDeviceSerialNumber;
    protected global::System.Web.UI.WebControls.HiddenField hdn_SSLSerialNumber;
    protected global::System.Web.UI.WebControls.HiddenField hdn_GKTechSerialNumber;
    protected global::System.Web.UI.WebControls.HiddenField hdn_Activationcode;
    protected global::System.Web.UI.WebControls.HiddenField hdn_LiecenceKey;
    protected global::System.Web.UI.WebControls.HiddenField hdn_ServerURL;
    protected global::Telerik.Web.UI.RadWindow LicenseDialog;
    protected global::System.Web.UI.WebControls.TextBox txt_ActivationCode;
    protected global::System.Web.UI.WebControls.TextBox txt_LicenseKey;
    protected global::System.Web.UI.WebControls.TextBox txt_PartnerName;
    protected global::System.Web.UI.WebControls.TextBox txt_PartnerEmailId;
    protected global::System.Web.UI.WebControls.TextBox txt_PartnerAddress;
    protected global::System.Web.UI.WebControls.TextBox txt_PartnerCompanyName;
    protected global::System.Web.UI.WebControls.TextBox txt_MobileNumber;
    protected global::System.Web.UI.WebControls.Button btn_EditLicenseKey;
    protected global::System.Web.UI.WebControls.Label lbl_LicenseMessage;
    protected global::System.Web.UI.ScriptManager ScriptManager1;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

public partial class Devices
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadMenu RadMenu1;
    protected global::System.Web.UI.WebControls.TextBox txt_SelectDevices;
    protected global::System.Web.UI.WebControls.HiddenField hdn_AllDevicesSerialNumber;
    protected global::System.Web.UI.WebControls.HiddenField hdn_ActionName;
    protected global::System.Web.UI.WebControls.Button HiddenButton;
    protected global::System.Web.UI.WebControls.Button btn_DevicePushDetails;
    protected global::Telerik.Web.UI.RadGrid Grid_Device;
    protected global::Telerik.Web.UI.RadWindow Wnd_DeviceSetOption;
    protected global::System.Web.UI.WebControls.TextBox txt_Value;
    protected global::System.Web.UI.WebControls.Button btn_ChangeValue;
    protected global::Telerik.Web.UI.RadWindow DevicePushDialog;
    protected global::System.Web.UI.WebControls.CheckBox chk_AttLog;
    protected global::System.Web.UI.WebControls.CheckBox chk_OpLog;
    protected global::System.Web.UI.WebControls.CheckBox chk_AttPhoto;
    protected global::System.Web.UI.WebControls.CheckBox chk_EnrollUser;
    protected global::System.Web.UI.WebControls.CheckBox chk_ChgUser;
    protected global::System.Web.UI.WebControls.CheckBox chk_EnrollFP;
    protected global::System.Web.UI.WebControls.CheckBox chk_ChgFP;
    protected global::System.Web.UI.WebControls.CheckBox chk_FPImag;
    protected global::System.Web.UI.WebControls.CheckBox chk_FACE;
    protected global::System.Web.UI.WebControls.CheckBox chk_UserPic;
    protected global::System.Web.UI.WebControls.CheckBox chk_IsRealTime;
    protected global::System.Web.UI.WebControls.TextBox txt_TransTimes;
    protected global::System.Web.UI.WebControls.TextBox txt_TimeZone;
    protected global::System.Web.UI.WebControls.TextBox txt_TransInterval;
    protected global::System.Web.UI.WebControls.Button btn_Save;
    protected global::System.Web.UI.WebControls.Button btn_Close;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

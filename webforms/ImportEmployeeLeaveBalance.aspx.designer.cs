public partial class ImportEmployeeLeaveBalance
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
    protected global::System.Web.UI.WebControls.DropDownList drp_Year;
    protected global::Telerik.Web.UI.RadAsyncUpload fleup_Path;
    protected global::System.Web.UI.WebControls.CheckBox chk_IsOverride;
    protected global::System.Web.UI.WebControls.CheckBox chk_IsUploadFull;
    protected global::System.Web.UI.WebControls.Button btn_Import;
    protected global::System.Web.UI.WebControls.Button btn_Export;
    protected global::System.Web.UI.WebControls.Button btn_Close;
    protected global::System.Web.UI.WebControls.Label lbl_msg;
    protected global::Telerik.Web.UI.RadWindow RadWindow_ImportLeaves;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

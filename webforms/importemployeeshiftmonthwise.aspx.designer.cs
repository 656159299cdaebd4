public partial class ImportEmployeeShiftMonthWise
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
    protected global::System.Web.UI.WebControls.DropDownList drp_Month;
    protected global::System.Web.UI.WebControls.DropDownList drp_Year;
    protected global::System.Web.UI.WebControls.Button btn_Export;
    protected global::Telerik.Web.UI.RadAsyncUpload fleup_Path;
    protected global::System.Web.UI.WebControls.LinkButton lnk_FileFormat;
    protected global::System.Web.UI.WebControls.Button btn_Import;
    protected global::System.Web.UI.WebControls.Button btn_Close;
    protected global::Telerik.Web.UI.RadWindow ImportDialog;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

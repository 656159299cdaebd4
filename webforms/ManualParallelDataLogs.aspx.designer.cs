public partial class ManualParallelDataLogs
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
    protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected global::Telerik.Web.UI.RadDatePicker dtp_FromDate;
    protected global::Telerik.Web.UI.RadDatePicker dtp_ToDate;
    protected global::System.Web.UI.WebControls.Label lbl_Message;
    protected global::System.Web.UI.WebControls.Button btn_ExportToDB;
    protected global::Telerik.Web.UI.RadButton btn_Close;
    protected global::System.Web.UI.WebControls.Panel Panel1;
    protected global::Telerik.Web.UI.RadWindow DailyDialog;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

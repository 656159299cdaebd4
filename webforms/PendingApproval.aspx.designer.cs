public partial class PendingApproval
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadDatePicker dtp_FromDate;
    protected global::Telerik.Web.UI.RadDatePicker dtp_ToDate;
    protected global::System.Web.UI.WebControls.Button btn_Filter;
    protected global::System.Web.UI.WebControls.Button btn_Approve;
    protected global::System.Web.UI.WebControls.Button btn_Decline;
    protected global::System.Web.UI.WebControls.Button btn_ExportToExcel;
    protected global::Telerik.Web.UI.RadGrid Grid_PendingApproval;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

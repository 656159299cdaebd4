public partial class EmployeeTransferDetails
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadGrid Grid_EmployeeTransfer;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

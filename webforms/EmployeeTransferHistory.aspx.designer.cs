public partial class EmployeeTransferHistory
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::System.Web.UI.WebControls.Button btn_Filter;
    protected global::Telerik.Web.UI.RadGrid Grid_EmployeeCompOffEarned;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

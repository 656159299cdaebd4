public partial class ESSOptionSettings
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadGrid dg_CustomHeaderText;
    protected global::System.Web.UI.WebControls.Button btn_Save;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

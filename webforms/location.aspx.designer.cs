public partial class Location
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadGrid Grid_LocationsName;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

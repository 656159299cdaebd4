public partial class HRMS_EmployeeTimeSheets
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadGrid Grid_EmployeeTimeSheet;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

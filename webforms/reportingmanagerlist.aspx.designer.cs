public partial class ReportingManagerList
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::System.Web.UI.WebControls.Label lbl_Employeecods;
    protected global::System.Web.UI.WebControls.Button btn_DeleteAllSelected;
    protected global::Telerik.Web.UI.RadGrid Grid_Employee;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

public partial class HRMS_ManageTrainingParticipant
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::Telerik.Web.UI.RadGrid Grid_EmployeeTraining;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

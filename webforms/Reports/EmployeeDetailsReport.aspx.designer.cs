public partial class Reports_EmployeeDetailsReport
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl legend_EmpDetails;
    protected global::System.Web.UI.WebControls.CheckBox chk_FilterEmployee;
    protected global::System.Web.UI.WebControls.Label lbl_EmployeeCode;
    protected global::System.Web.UI.WebControls.TextBox txt_EmployeeCode;
    protected global::System.Web.UI.WebControls.CheckBox chk_IsExcat;
    protected global::System.Web.UI.WebControls.Label lbl_EmployeeName;
    protected global::System.Web.UI.WebControls.TextBox txt_EmployeeName;
    protected global::System.Web.UI.WebControls.Label lbl_EmployeeCategory;
    protected global::System.Web.UI.WebControls.DropDownList drp_Category;
    protected global::System.Web.UI.WebControls.Label lbl_EmployeeDesignation;
    protected global::System.Web.UI.WebControls.DropDownList drp_Designation;
    protected global::System.Web.UI.WebControls.DropDownList drp_Location;
    protected global::System.Web.UI.WebControls.Label lbl_EmploymentType;
    protected global::System.Web.UI.WebControls.DropDownList drp_EmploymentType;
    protected global::System.Web.UI.WebControls.DropDownList drp_Status;
    protected global::System.Web.UI.WebControls.CheckBox chk_IsCustomFilter;
    protected global::Telerik.Web.UI.RadComboBox lst_company;
    protected global::Telerik.Web.UI.RadComboBox lst_Department;
    protected global::System.Web.UI.WebControls.RadioButtonList rbtn_ReportFormat;
    protected global::System.Web.UI.WebControls.Button btn_Generate;
    protected global::System.Web.UI.WebControls.Button btn_GenerateExcel;
    protected global::System.Web.UI.WebControls.Button btn_Close;
    protected global::System.Web.UI.WebControls.Label lbl_Message;
    protected global::Telerik.Web.UI.RadWindow EmployeeDetailDialog;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

public partial class Reports_WorkCodeReportCount
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadDatePicker dtp_FromDate;
    protected global::Telerik.Web.UI.RadDatePicker dtp_ToDate;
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
    protected global::System.Web.UI.WebControls.CheckBox chk_IsCustomFilter;
    protected global::Telerik.Web.UI.RadComboBox lst_company;
    protected global::Telerik.Web.UI.RadComboBox lst_Department;
    protected global::System.Web.UI.WebControls.DropDownList drp_GroupBy;
    protected global::System.Web.UI.WebControls.Button btn_Generate;
    protected global::System.Web.UI.WebControls.Button btn_CanteenTiming;
    protected global::System.Web.UI.WebControls.Button btn_CanteenMonthlyTiming;
    protected global::System.Web.UI.WebControls.Button btn_CanteenCompanyWiseMonthly;
    protected global::System.Web.UI.WebControls.Button btn_CanteenGroupReport;
    protected global::System.Web.UI.WebControls.Button btn_CanteenGroupReport_Monthly;
    protected global::System.Web.UI.WebControls.Button btn_Close;
    protected global::System.Web.UI.WebControls.Label lbl_Message;
    protected global::Telerik.Web.UI.RadWindow LogRecordDialog;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

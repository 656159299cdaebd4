public partial class SeprateEmployeeCode {

    protected global::System.Web.UI.WebControls.Button btn_SeprateStringCodeNumericCode;

    protected global::System.Web.UI.WebControls.Button btn_MigrateMasterValue;

    protected global::System.Web.UI.WebControls.Label lbl_Message;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}

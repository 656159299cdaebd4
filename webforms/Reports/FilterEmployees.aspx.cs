using System;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using ralroNor.Data_Access_Layler;

/// <summary>
/// Lists the working employees with a check box each. The button opens the report named in the query string
/// (Report, with its ReportType) for the ticked employees, as its EmployeeIds.
/// </summary>
public partial class Reports_FilterEmployees : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected CheckBoxList chk_Employees;
    protected Button btn_Ok;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            ListDAL objListDAL = new ListDAL();
            DataTable objDataTable = objListDAL.GetItems_ListBox_DataTable("EmployeeCompOff", false, "", "", objListDAL.GetEmployeeAccessFilterExpression());
            chk_Employees.DataSource = objDataTable;
            chk_Employees.DataValueField = (objDataTable.Columns[0]).ToString();
            chk_Employees.DataTextField = (objDataTable.Columns[1]).ToString();
            chk_Employees.DataBind();
        }
    }

    protected void btn_Ok_OnClick(object sender, EventArgs e)
    {
        string EmployeeIds = string.Join(",", chk_Employees.Items.Cast<ListItem>().Where(item => item.Selected).Select(item => item.Value));
        Response.Redirect(Request.QueryString["Report"] + ".aspx?ReportType=" + Server.UrlEncode(Request.QueryString["ReportType"]) + "&EmployeeIds=" + EmployeeIds);
    }
}

/*
 * Shows the reporting managers of one employee, picked by the EmployeeId query-string value, in a
 * Telerik grid, and deletes them singly or in bulk. The grid asks for rows through NeedDataSource,
 * which calls PopulateDataGrid. Each delete handler removes rows through EmployeeDAL, then calls
 * Rebind so that NeedDataSource reloads the grid, and then shows a popup through MessageBox.
 */
using System;
using System.Reflection;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Telerik.Web.UI;
using ralroNor.Data_Access_Layler;
using log4net;

public partial class ReportingManagerList : System.Web.UI.Page
{
	private static readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
	protected void Page_Load( object sender, EventArgs e )
	{
		if (!IsPostBack)
		{
			// The name is HTML-encoded before it goes into the label, and it is set only on the
			// first load.
			lbl_Employeecods.Text="Reporting Managers for Employee - "+HttpUtility.HtmlEncode(Request.QueryString["EmployeeName"]);
		}
	}

	protected void Grid_Employee_NeedDataSource( object sender, GridNeedDataSourceEventArgs e )
	{
		PopulateDataGrid();
	}

	public void PopulateDataGrid()
	{
		DataGridDAL objdataDAL= new DataGridDAL();
		string intRecordCount="0";
		long employeeId;
		// A missing or non-numeric EmployeeId leaves employeeId at 0, so the filter becomes
		// "EmployeeReportingManagers.EmployeeId= 0"; only a parsed number enters the where clause.
		long.TryParse(Request.QueryString["EmployeeId"], out employeeId);
		string strwhere="EmployeeReportingManagers.EmployeeId= "+employeeId.ToString();

		DataTable objDT=objdataDAL.getDataGridRecordsWithMaxRecords("EmployeeReportingManager", strwhere, Convert.ToInt32(intRecordCount), "", "","");
		Grid_Employee.DataSource=objDT;
	}

	protected void Grid_Employee_OnDeleteCommand( object source, GridCommandEventArgs e )
	{
		e.Item.Selected=true;
		// The row comes from the clicked ImageButton's naming container, so the command must come
		// from an ImageButton inside a data row.
		GridDataItem gridTemplateItem=((e.CommandSource as ImageButton).NamingContainer as GridDataItem);
		string strReportingManagerId =gridTemplateItem["ReportingManagerId"].Text;

		EmployeeDAL objEmp=new EmployeeDAL();
		objEmp.DeleteEmployeeReportingManager(Request.QueryString["EmployeeId"], strReportingManagerId);
		Grid_Employee.Rebind();
		MessageBox("Employee Reporting Manager deleted successfully.","Failure");
	}

	private void MessageBox( string str, string InformationIcon="Failure" )
	{
		// A message containing "success" (case-sensitive) gets the success icon even when
		// "Failure" is passed, as both delete handlers do.
		if(str.Contains("success"))
			InformationIcon="success";

		if(InformationIcon=="Failure")
			RadWindowManager1.RadAlert(str, 400, 40, "Reporting Manager List", "");
		else
			RadWindowManager1.RadAlert(str, 400, 40, "Reporting Manager List", "", "Images//success.png");
	}

	protected void btn_DeleteAllSelected_Click( object sender, EventArgs e )
	{
		// Rows are deleted one by one, and the grid is rebound once after the loop.
		foreach (GridDataItem item in Grid_Employee.SelectedItems)
		{
			string strReportingManagerId =item["ReportingManagerId"].Text;
			EmployeeDAL objEmp= new EmployeeDAL();
			objEmp.DeleteEmployeeReportingManager(Request.QueryString["EmployeeId"], strReportingManagerId);
		}

		Grid_Employee.Rebind();
		MessageBox("Employee Reporting Manager deleted successfully.","Failure");
	}
}

/*
 * Fills the Telerik grid Grid_EmployeeTimeSheet by loading "EmployeesTimeSheet" records through
 * DataGridDAL whenever the grid asks for data, keeping the table in dt.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;

public partial class HRMS_EmployeeTimeSheets : System.Web.UI.Page
{
    public System.Data.DataTable dt;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void Grid_EmployeeTimeSheet_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        // No DataBind call follows, because RadGrid binds on its own after NeedDataSource.
        PopulateDataGrid();
    }

    private void PopulateDataGrid()
    {
        ralroNor.Data_Access_Layler.DataGridDAL objDataGrid = new ralroNor.Data_Access_Layler.DataGridDAL();
        string s_Max_Records = "0";
        // The record limit is parsed from the string "0" and passed as 0.
        dt = objDataGrid.getDataGridRecordsWithMaxRecords("EmployeesTimeSheet", "", Convert.ToInt32(s_Max_Records), "", "", "");
        Grid_EmployeeTimeSheet.DataSource = dt;


    }


}

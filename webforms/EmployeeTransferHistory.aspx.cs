/*
 * Shows employee transfer history records in a Telerik grid. The rows come from a data-access
 * helper whenever the grid asks for data. Clicking the filter button makes the grid reload, and an
 * export command sends every row to Excel.
 */
using System;
using System.Web.UI;
using System.Data;
using System.Web;
using Telerik.Web.UI;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using ralroNor.Data_Access_Layler;
using System.Web.UI.HtmlControls;

public partial class EmployeeTransferHistory : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
       

    }

    /// <summary>
    /// The grid raises this event on its first render and after each Rebind, so every reload passes
    /// through PopulateDataGrid.
    /// </summary>
    protected void Grid_EmployeeCompOffEarned_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
    {
        PopulateDataGrid();
    }

    public void PopulateDataGrid()
    {
        DataGridDAL dgDAL = new DataGridDAL();
        DataTable dt =dgDAL.getDataGridRecordsWithMaxRecords("EmployeeTransferHistory", "", 0, "", "", "");
        Grid_EmployeeCompOffEarned.DataSource = dt;

    }

    protected void Grid_EmployeeCompOffEntries_OnItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
    {
        if (e.CommandName == "ExportToExcel")
        {
            // IgnorePaging makes the export include all rows, not just the page on screen.
            Grid_EmployeeCompOffEarned.ExportSettings.IgnorePaging = true;
            Grid_EmployeeCompOffEarned.ExportSettings.ExportOnlyData = true;
            Grid_EmployeeCompOffEarned.ExportSettings.OpenInNewWindow = true;

            Grid_EmployeeCompOffEarned.MasterTableView.ExportToExcel();
        }
    }

    protected void btn_Filter_Click(object sender, EventArgs e)
    {
        // Rebind raises NeedDataSource, which calls PopulateDataGrid again.
        Grid_EmployeeCompOffEarned.Rebind();
    }
}

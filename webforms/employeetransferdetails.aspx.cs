/*
 * Fills the Telerik employee transfer grid whenever it asks for data, by loading
 * "EmployeeTransfer" records through DataGridDAL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using ralroNor.Data_Access_Layler;



public partial class EmployeeTransferDetails : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// RadGrid raises this event when it needs data, such as on first bind, paging or sorting, so
    /// the query runs again each time.
    /// </summary>
    protected void Grid_EmployeeTransfer_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        DataGridDAL dataGridObj = new DataGridDAL();
        // "0" converts to the integer 0, which is passed as the row limit.
        string _maximumRows = "0";
        DataTable dt = dataGridObj.getDataGridRecordsWithMaxRecords("EmployeeTransfer", "", Convert.ToInt32(_maximumRows), "", "", "");
        Grid_EmployeeTransfer.DataSource = dt;
    }
}

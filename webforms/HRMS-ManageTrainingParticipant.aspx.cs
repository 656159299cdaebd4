/*
 * Lists employee training records in a Telerik grid and deletes one on request. The grid's
 * NeedDataSource event loads the rows through the generic grid data layer; the delete command
 * reads the row's TrainingId, deletes it through the training data layer, shows the returned text
 * in an alert and rebinds the grid.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ralroNor.Data_Access_Layler;

public partial class HRMS_ManageTrainingParticipant : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void Grid_EmployeeTraining_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        PopulateDataGrid();
    }
    public void PopulateDataGrid()
    {
        DataGridDAL gridDAL = new DataGridDAL();
        string maxRecords = "0";
        string whereClause = "";
        DataTable dt = gridDAL.getDataGridRecordsWithMaxRecords("EmployeeTraining", whereClause, Convert.ToInt32(maxRecords), "", "", "");
        // No DataBind call is made here, because the grid binds this source itself once
        // NeedDataSource returns.
        Grid_EmployeeTraining.DataSource = dt;

    }
    protected void Grid_EmployeeTraining_OnDeleteCommand(object source, Telerik.Web.UI.GridCommandEventArgs e)
    {
        //Cancel the default operation
        e.Canceled = true;

        e.Item.Selected = true;
        // The row is found through the clicked button's naming container, so this handler expects
        // the command to come from an ImageButton inside a data row.
        Telerik.Web.UI.GridDataItem dataItem = (e.CommandSource as ImageButton).NamingContainer as Telerik.Web.UI.GridDataItem;

        string trId = ((Telerik.Web.UI.GridEditableItem)(dataItem))["TrainingId"].Text;
        TrainingDAL objTraining = new TrainingDAL();

        // Convert.ToInt32 throws if the TrainingId cell text is not a whole number.
        string result = objTraining.DeleteTraining(Convert.ToInt32(trId));
        MessageBox(result);
        // Rebind raises NeedDataSource again, so the grid reloads without the deleted row.
        Grid_EmployeeTraining.Rebind();
    }
    private void MessageBox(string str)
    {
        this.RadWindowManager1.RadAlert(str, 400, 40, "Training", "");
    }
}

/*
 * Shows the device serial number from the query string and fills the grid with "UserInDevice"
 * records filtered on the query's DeviceId, which the grid requests through its NeedDataSource
 * event.
 */
using ralroNor.Data_Access_Layler;
using System;
using System.Data;
using System.Web.UI;

public partial class DeviceUsersWithAttPhoto : System.Web.UI.Page
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::System.Web.UI.WebControls.Label lbl_SerialNumber;
    protected global::Telerik.Web.UI.RadGrid Grid_UserInDevice;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        lbl_SerialNumber.Text = Server.HtmlEncode(Request.QueryString["SerialNumber"]);
    }

    protected void Grid_UserInDevice_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        int DeviceId;
        // A missing or non-numeric DeviceId leaves it 0, giving the filter
        // "EmployeesBio.DeviceId=0"; parsing to int keeps the filter text to digits.
        int.TryParse(Request.QueryString["DeviceId"], out DeviceId);

        DataGridDAL objDataGridDAL = new DataGridDAL();
        DataTable dt = objDataGridDAL.getDataGridRecords("UserInDevice", "EmployeesBio.DeviceId=" + DeviceId);

        Grid_UserInDevice.DataSource = dt;
    }
}

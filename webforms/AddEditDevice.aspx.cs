/*
 * Loads one device into a form on first load, choosing it by the DeviceId in the query string. On
 * save, it sends the edited fields to DeviceDAL.AddorEditDevice along with the device's direction
 * as stored before the edit, then shows the returned text in an alert. The row is read again on
 * save, so the old direction is the one in the database at that moment, not the one shown when the
 * page opened.
 */
using ralroNor.Data_Access_Layler;
using System;
using System.Collections;
using System.Data;
using System.Web.UI;

public partial class AddEditDevice : System.Web.UI.Page
{
    protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected global::Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected global::System.Web.UI.WebControls.TextBox txt_DeviceSName;
    protected global::System.Web.UI.WebControls.TextBox txt_DeviceFName;
    protected global::System.Web.UI.WebControls.TextBox txt_SerialNumber;
    protected global::System.Web.UI.WebControls.DropDownList drp_ConnectionType;
    protected global::System.Web.UI.WebControls.TextBox txt_IpAddress;
    protected global::System.Web.UI.WebControls.DropDownList drp_DeviceDirection;
    protected global::System.Web.UI.WebControls.Button btn_Save;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // The form is filled only on first load, so the user's edits survive the postback that
        // runs before the save handler; refilling it then would overwrite them with the stored
        // values.
        if (!IsPostBack)
        {
            DataRow dr = GetDeviceRow();
            txt_DeviceSName.Text = dr["DeviceSName"].ToString();
            txt_DeviceFName.Text = dr["DeviceFName"].ToString();
            txt_SerialNumber.Text = dr["SerialNumber"].ToString();
            txt_IpAddress.Text = dr["IpAddress"].ToString();
            SetDropDownValue(drp_ConnectionType, dr["ConnectionType"].ToString());
            SetDropDownValue(drp_DeviceDirection, dr["DeviceDirection"].ToString());
        }
    }

    private int GetDeviceId()
    {
        int DeviceId;
        // A missing or non-numeric DeviceId leaves 0.
        int.TryParse(Request.QueryString["DeviceId"], out DeviceId);
        return DeviceId;
    }

    private DataRow GetDeviceRow()
    {
        DataGridDAL objDataGridDAL = new DataGridDAL();
        DataTable dt = objDataGridDAL.getDataGridRecords("Device", "Devices.DeviceId=" + GetDeviceId());
        return dt.Rows[0];
    }

    /// <summary>
    /// A stored value that is not among the list's items is added first, because setting
    /// SelectedValue to a value the list lacks throws.
    /// </summary>
    private void SetDropDownValue(System.Web.UI.WebControls.DropDownList drp, string Value)
    {
        if (drp.Items.FindByValue(Value) == null)
            drp.Items.Add(Value);
        drp.SelectedValue = Value;
    }

    protected void btn_Save_OnClick(object sender, EventArgs e)
    {
        // This is read before saving because the DAL takes the old direction as well as the new
        // one.
        string OldDeviceDirection = GetDeviceRow()["DeviceDirection"].ToString();

        Hashtable HashTable_Param = new Hashtable();
        HashTable_Param.Add("DeviceId", GetDeviceId());
        HashTable_Param.Add("DeviceSName", txt_DeviceSName.Text.Trim());
        HashTable_Param.Add("DeviceFName", txt_DeviceFName.Text.Trim());
        HashTable_Param.Add("SerialNumber", txt_SerialNumber.Text.Trim());
        HashTable_Param.Add("ConnectionType", drp_ConnectionType.SelectedValue);
        HashTable_Param.Add("IpAddress", txt_IpAddress.Text.Trim());
        HashTable_Param.Add("DeviceDirection", drp_DeviceDirection.SelectedValue);

        DeviceDAL obj_DeviceDAL = new DeviceDAL();
        MessageBox(obj_DeviceDAL.AddorEditDevice(HashTable_Param, OldDeviceDirection, "DeviceId=" + GetDeviceId()));
    }

    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        // Any answer containing "Success" gets the success icon and any other shows as a failure;
        // the check is case-sensitive, so "success" in lower case alone counts as failure.
        if (str.Contains("Success"))
        {
            InformationIcon = "Success";
        }

        if (InformationIcon == "Failure")
            RadWindowManager1.RadAlert(str, 400, 40, "Device", "");
        else
            RadWindowManager1.RadAlert(str, 400, 40, "Device", "", "Images//success.png");
    }
}

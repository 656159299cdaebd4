/*
 * Lists devices in a Telerik grid and queues commands for them through the device data-access
 * classes. On a first request it either queues "Get All LogRecords" for the serial numbers in the
 * query string and stops, or stores every serial number in a hidden field. Grid data arrives
 * through NeedDataSource, which also adds a derived manufacturer column, applies the user's
 * permissions and swaps header words. Menu clicks collect serial numbers from the text box or the
 * selected rows and send them to TriggerCommand. The option-change items also record the action in
 * hdn_ActionName for btn_ChangeValue_OnClick to read on a later postback. A delete blocked by
 * existing logs puts the DeviceId in Session, and HiddenButton_Click reads and clears it.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Telerik.Web.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public partial class Devices : System.Web.UI.Page
{
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

    private string OldDeviceDirection = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // A SerialNumber query string makes this request command-only: the comma-separated
            // serials are queued for "Get All LogRecords", and the method returns before the
            // hidden serial list is filled.
            if (Request.QueryString["SerialNumber"] != null)
            {
                var SerialNumber = Request.QueryString["SerialNumber"].ToString();

                List<string> objDeviceSerialNumberList = new List<string>();

                if (!string.IsNullOrWhiteSpace(SerialNumber))
                {
                    foreach (string item in SerialNumber.Split(','))
                    {
                        // Entries are kept untrimmed, and only empty or whitespace-only parts are
                        // dropped, so "A1,,B2" yields the two entries A1 and B2.
                        if (!string.IsNullOrWhiteSpace(item))
                            objDeviceSerialNumberList.Add(item);
                    }

                    TriggerCommand(objDeviceSerialNumberList, "Get All LogRecords");
                }

                // Returns even when the parameter is blank, so an empty SerialNumber queues
                // nothing and also leaves hdn_AllDevicesSerialNumber unset.
                return;
            }

            SetAllDevicesSerialNunber();
        }
    }

    private void SetAllDevicesSerialNunber()
    {
        DeviceDAL obj = new DeviceDAL();
        hdn_AllDevicesSerialNumber.Value = obj.GetAllSerialNumberToCheckBlackListed();
        // Every single quote in the value from the data layer becomes '$', so script reading this
        // hidden field sees '$' wherever that value had a quote.
        hdn_AllDevicesSerialNumber.Value = hdn_AllDevicesSerialNumber.Value.Replace("'", "$");
    }

    protected void Grid_Device_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
    {
        // Telerik raises this event whenever the grid needs rows, including after Rebind, so the
        // rebinds in the delete handlers reload data through PopulateDataGrid.
        PopulateDataGrid();
    }

    /// <summary>
    /// Fetch data records
    /// </summary>
    public void PopulateDataGrid()
    {
        SettingsDAL objSettingsDAL = new SettingsDAL();
        DataGridDAL objDataGridDAL = new DataGridDAL();

        string MaxRecords = "0";

        // The returned table must carry DeviceSeries and DeviceModel columns, because the loop
        // below reads both from every row.
        DataTable dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("Device", "", Convert.ToInt32(MaxRecords), "", "", "");

        // The added column is filled row by row from model and series. Rows that match no branch
        // keep DBNull. For example, Smart2 with series V536 gives "Indigo Face", Smart2 with an
        // empty series gives "N Series", and Smart2 with any other series, such as "X1", stays
        // empty.
        dt.Columns.Add("DeviceManufacturer", typeof(string));
        foreach (DataRow dr in dt.Rows)
        {
            var DeviceSeries = dr["DeviceSeries"] == DBNull.Value ? "" : dr["DeviceSeries"].ToString();
            var DeviceModel = dr["DeviceModel"] == DBNull.Value ? "" : dr["DeviceModel"].ToString();

            if (DeviceModel == "Smart1")
                dr["DeviceManufacturer"] = "V Series";
            else if (DeviceModel == "Smart2" && string.IsNullOrWhiteSpace(DeviceSeries))
                dr["DeviceManufacturer"] = "N Series";
            else if (DeviceModel == "Smart2" && DeviceSeries == "V536")
                dr["DeviceManufacturer"] = "Indigo Face";
            else if (DeviceModel == "Smart3")
                dr["DeviceManufacturer"] = "K Series";
            else if (DeviceModel == "U Series")
                dr["DeviceManufacturer"] = "Speed Face";
        }

        // Only DataSource is assigned here. Inside a NeedDataSource handler the grid performs the
        // binding itself.
        Grid_Device.DataSource = dt;

        // Permissions and header text are reapplied on every data fetch, so they still hold after
        // each rebind.
        CheckLoginUserPermission();
        SetCustomText();
    }

    private void SetCustomText()
    {
        var EmployeeCustomText = ConfigurationManager.AppSettings["EmployeeCustomText"];
        foreach (GridColumn column in Grid_Device.Columns)
        {
            // Each header goes through all nine replacements in order, so a custom text containing
            // a later key word, such as one containing "Team", is replaced again. An app setting
            // that is missing passes null, and String.Replace then removes the word from the
            // header.
            column.HeaderText = column.HeaderText.Replace("Employee Code", ConfigurationManager.AppSettings["EmployeeCodeCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Employee Name", ConfigurationManager.AppSettings["EmployeeNameCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Company", ConfigurationManager.AppSettings["CompanyCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Department", ConfigurationManager.AppSettings["DepartmentCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Category", ConfigurationManager.AppSettings["CategoryCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Designation", ConfigurationManager.AppSettings["DesignationCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Employment Type", ConfigurationManager.AppSettings["EmploymentTypeCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Grade", ConfigurationManager.AppSettings["GradeCustomText"]);
            column.HeaderText = column.HeaderText.Replace("Team", ConfigurationManager.AppSettings["TeamCustomText"]);
        }
    }

    protected void Grid_Device_ItemCreated(object sender, Telerik.Web.UI.GridItemEventArgs e)
    {
        if (e.Item is GridDataItem)
        {
            GridDataItem item = (GridDataItem)e.Item;

            // The ViewUsersInDevice column's first control must be a HyperLink. Each of the four
            // data keys read below must be non-null for the row, because ToString is called on
            // each.
            HyperLink ImgUpdateMachine = (HyperLink)item["ViewUsersInDevice"].Controls[0];

            var DeviceId = item.GetDataKeyValue("DeviceId").ToString();
            var SerialNumber = item.GetDataKeyValue("SerialNumber").ToString();
            var DeviceModel = item.GetDataKeyValue("DeviceModel").ToString();
            var DeviceSeries = item.GetDataKeyValue("DeviceSeries").ToString();

            // The four row values are passed as query parameters to DeviceUsersWithAttPhoto.aspx,
            // in the order DeviceId, SerialNumber, DeviceModel, DeviceSeries.
            ImgUpdateMachine.NavigateUrl = "DeviceUsersWithAttPhoto.aspx?DeviceId=" + DeviceId + "&SerialNumber=" + SerialNumber + "&DeviceModel=" + DeviceModel + "&DeviceSeries=" + DeviceSeries;

            HyperLink EditLink = (HyperLink)e.Item.FindControl("EditLink");
            EditLink.Attributes["href"] = "javascript:void(0);";
            // The href is a no-op. A click runs the client function ShowEditForm with the row's
            // DeviceId and item index, and its return value decides whether the default action
            // proceeds.
            EditLink.Attributes["onclick"] = string.Format("return ShowEditForm('{0}','{1}');", e.Item.OwnerTableView.DataKeyValues[e.Item.ItemIndex]["DeviceId"], e.Item.ItemIndex);
        }
    }

    private void CheckLoginUserPermission()
    {
        // A SystemUser must be in Session under "objSystemUser". Admins return at once and keep
        // the grid as declared in markup.
        SystemUser obj_SystemUser = (SystemUser)(Session["objSystemUser"] as SystemUser);
        if (Convert.ToBoolean(obj_SystemUser.IsAdmin) == true)
            return;

        // Non-admins start with the command bar and the edit and delete columns hidden. The
        // ViewUsersInDevice column and RadMenu1 keep their markup visibility unless one of the
        // permissions below changes them.
        Grid_Device.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.None;
        Grid_Device.Columns.FindByUniqueName("EditColumn").Visible = false;
        Grid_Device.Columns.FindByUniqueName("DeleteColumn").Visible = false;

        // Permissions are applied in list order, and a later one overrides an earlier one. With
        // 196 followed by 195, everything ends hidden, the menu included. With 195 followed by
        // 412, the command bar, the ViewUsersInDevice column and the menu show, but edit and
        // delete stay hidden.
        foreach (short PermissionId in obj_SystemUser.PermissionIds)
        {
            if (PermissionId == 195) // View Device
            {
                Grid_Device.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.None;
                Grid_Device.Columns.FindByUniqueName("EditColumn").Visible = false;
                Grid_Device.Columns.FindByUniqueName("DeleteColumn").Visible = false;
                Grid_Device.Columns.FindByUniqueName("ViewUsersInDevice").Visible = false;

                RadMenu1.Visible = false;
            }
            if (PermissionId == 196) // Manage Device
            {
                Grid_Device.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.Top;
                Grid_Device.Columns.FindByUniqueName("EditColumn").Visible = true;
                Grid_Device.Columns.FindByUniqueName("DeleteColumn").Visible = true;
                Grid_Device.Columns.FindByUniqueName("ViewUsersInDevice").Visible = false;

                RadMenu1.Visible = true;
            }
            if (PermissionId == 412) // View Device Details
            {
                Grid_Device.MasterTableView.CommandItemDisplay = GridCommandItemDisplay.Top;
                Grid_Device.Columns.FindByUniqueName("ViewUsersInDevice").Visible = true;

                RadMenu1.Visible = true;
            }
        }
    }

    protected void Grid_Device_OnDeleteCommand(object source, GridCommandEventArgs e)
    {
        // Cancelling stops the grid's built-in delete handling, so the device is removed only
        // through DeviceDAL below.
        e.Canceled = true;
        e.Item.Selected = true;

        GridDataItem item = (GridDataItem)((e.CommandSource as ImageButton).NamingContainer);

        // The id is taken from the displayed text of the DeviceId cell, so that column must be
        // present in the row and hold an integer for Convert.ToInt32.
        String deviceId = item["DeviceId"].Text;

        DeviceDAL obj_DeviceDAL = new DeviceDAL();
        String status = obj_DeviceDAL.DeleteDevice(Convert.ToInt32(deviceId));

        // The rebind runs before any message, so the grid already reflects a successful delete
        // when the alert appears.
        Grid_Device.Rebind();
       
        // Only this exact status string leads to the confirm dialog. The DeviceId is kept in
        // Session so HiddenButton_Click can delete the device with its logs.
        if (status == "Device Logs exists for this device, You can not delete")
        {
            Session["DeviceId"] = deviceId;
            RadWindowManager1.RadConfirm("Device Logs exists for this device. Delete the device together with its logs?", "DeleteDeviceWithLogs", 400, 100, null, "Device");
            return;
        }
        // Every other status is shown as is. MessageBox picks the success icon only if the text
        // contains "Success".
        MessageBox(status);
    }


    protected void RadMenu1_ItemClick(object sender, RadMenuEventArgs e)
    {
        List<string> objDeviceSerialNumberList = new List<string>();
        // Typed serial numbers take precedence over the grid selection. Lines are split on '\n'
        // and trimmed, which also strips the '\r' of Windows line endings, so "A1\r\nB2\r\n"
        // yields A1 and B2.
        if (!string.IsNullOrWhiteSpace(txt_SelectDevices.Text))
        {
            var DeviceIdAndSerialNo = txt_SelectDevices.Text;

            foreach (string item in DeviceIdAndSerialNo.Split('\n'))
            {
                if (!string.IsNullOrWhiteSpace(item))
                    objDeviceSerialNumberList.Add(item.Trim());

            }
        }
        else
        {
            foreach (GridDataItem item in Grid_Device.SelectedItems)
            {
                var SerialNumber = item["SerialNumber"].Text;
                if (!string.IsNullOrWhiteSpace(SerialNumber))
                    objDeviceSerialNumberList.Add(SerialNumber);
            }
        }


        // The menu text is passed unchanged. Texts that TriggerCommand does not list, such as the
        // five Change items, queue nothing there.
        TriggerCommand(objDeviceSerialNumberList, e.Item.Text);


        var MenuText = e.Item.Text;
        switch (MenuText)
        {
            // Each Change item stores its name in hdn_ActionName for btn_ChangeValue_OnClick and
            // opens Wnd_DeviceSetOption. The startup script removes itself from the load event, so
            // the window opens once on that load.
            case "Change GateWay":
                hdn_ActionName.Value = "Change GateWay";
                Wnd_DeviceSetOption.Title = "Change GateWay";
                var js = "function f(){$find(\"" + Wnd_DeviceSetOption.ClientID + "\").show(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", js, true);
                return;
            case "Change IpAddress":
                hdn_ActionName.Value = "Change IpAddress";
                Wnd_DeviceSetOption.Title = "Change IpAddress";
                js = "function f(){$find(\"" + Wnd_DeviceSetOption.ClientID + "\").show(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", js, true);
                return;
            case "Change SubNetMask":
                hdn_ActionName.Value = "Change SubNetMask";
                Wnd_DeviceSetOption.Title = "Change SubNetMask";
                js = "function f(){$find(\"" + Wnd_DeviceSetOption.ClientID + "\").show(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", js, true);
                return;
            case "Change WebServerIP":
                hdn_ActionName.Value = "Change WebServerIP";
                Wnd_DeviceSetOption.Title = "Change WebServerIP";
                js = "function f(){$find(\"" + Wnd_DeviceSetOption.ClientID + "\").show(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", js, true);
                return;
            case "Change WebServerPort":
                hdn_ActionName.Value = "Change WebServerPort";
                Wnd_DeviceSetOption.Title = "Change WebServerPort";
                js = "function f(){$find(\"" + Wnd_DeviceSetOption.ClientID + "\").show(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", js, true);
                return;
            default:
                // This message is shown for every other item, whether or not TriggerCommand
                // matched it.
                MessageBox("Command Submitted for Execution Successfully.");
                break;     
        }
        
        int idx = Convert.ToInt32(Request.Form["radGridClickedRowIndex"]);
    }

    private void TriggerCommand(List<string> objDeviceSerialNumberList, string MenuText)
    {
        // All serials are joined into one comma-separated string, so each data-layer call receives
        // every device at once. An empty list passes an empty string.
        var SerialNumber = string.Join(",", objDeviceSerialNumberList);

        SettingsDAL objSettingsDAL = new SettingsDAL();
        var TimeZoneId = objSettingsDAL.GetSettingsScalerInt("MasterSettings", "ClutureTimeZoneId", "");

        DeviceManagementOperationDAL obj_DeviceManagementOperationDAL = new DeviceManagementOperationDAL();
        // Menu texts must match exactly, including the two spaces in "Reboot  Device". Any other
        // text falls through and queues nothing.
        switch (MenuText)
        {
            case "Reboot  Device":
                obj_DeviceManagementOperationDAL.RebootMachine(SerialNumber);
                break;
            case "Set EncryptionKey":
                obj_DeviceManagementOperationDAL.SetConfigParameterinSpeedFace(SerialNumber);
                break;
            case "Set Offline Enable":
                obj_DeviceManagementOperationDAL.SetOfflineDataSpeedFace(SerialNumber);
                break;
            case "Get All Users":
                obj_DeviceManagementOperationDAL.GetAllUsers(SerialNumber);
                break;
            case "Get Users":
                obj_DeviceManagementOperationDAL.GetUsers(SerialNumber);
                break;
            case "Get All LogRecords":
                obj_DeviceManagementOperationDAL.GetAllLogRecords(SerialNumber);
                break;
            case "Sync Time with Server":
                obj_DeviceManagementOperationDAL.SyncTimeWithServer(SerialNumber);
                break;
            case "Unlock Door":
                obj_DeviceManagementOperationDAL.UnlockDoor(SerialNumber);
                break;
            case "GET All Operation Log":
                obj_DeviceManagementOperationDAL.GetAllOperationLog(SerialNumber);
                break;
            case "Clear Admin Privilege":
                obj_DeviceManagementOperationDAL.ClearAdminPrivilege(SerialNumber);
                break;
            case "CLEAR Att LOG":
                obj_DeviceManagementOperationDAL.CLEARAttLOG(SerialNumber);
                break;
            default:
                break;
        }
    }

    private void GetAllMissedDeviceLogsImages(string DeviceId, string SerialNumber)
    {
        DateTime today = DateTime.Now;
        DateTime oneMonthAgo = today.AddDays(-30);

        string from = oneMonthAgo.ToString("yyyy-MM-dd") + " 00:00";
        DateTime now = DateTime.Now;
        DateTime endDate = now.AddDays(1);
        string to = endDate.ToString("yyyy-MM-dd") + " 00:00";


        // The "M" format has no leading zero, so the third month gives "DeviceLogs_3_" followed by
        // the four-digit year. The previous-month table is named the same way from AddMonths(-1).
        var DeviceLogsCurrentMonth = "DeviceLogs_" + DateTime.Now.ToString("M_yyyy");
        var DeviceLogsPreviousMonth = "DeviceLogs_" + DateTime.Now.AddMonths(-1).ToString("M_yyyy");

        int parsedDeviceId;
        // A DeviceId that is not numeric returns before any query. Only the parsed integer is
        // placed into the SQL text.
        if (!int.TryParse(DeviceId, out parsedDeviceId))
            return;

        var CurrentMonthQry = "Select UserId,LogDate from " + DeviceLogsCurrentMonth + " where DeviceId=" + parsedDeviceId;
        var PreviousMonthQry = "Select UserId,LogDate from " + DeviceLogsPreviousMonth + " where DeviceId=" + parsedDeviceId;

        DataGridDAL Obj_DataGridDAL = new DataGridDAL();
        DataTable dtLogs = new DataTable();
        DataTable dtLogsPrev = new DataTable();

        dtLogs = Obj_DataGridDAL.getDataGridRecordsWithSQLWithTryCatch(CurrentMonthQry);
        dtLogsPrev = Obj_DataGridDAL.getDataGridRecordsWithSQLWithTryCatch(PreviousMonthQry);

        // Merge appends the previous month's rows, so the loop below checks both monthly tables.
        dtLogs.Merge(dtLogsPrev);

        foreach (DataRow dr_DeviceLog in dtLogs.Rows)
        {
            var UserId = dr_DeviceLog["UserId"].ToString();
            var LogDate = Convert.ToDateTime(dr_DeviceLog["LogDate"]).ToString("yyyyMMddHHmmss");

            // The expected photo name is the log time as yyyyMMddHHmmss, a dash and the user id. A
            // log at 08:30:00 for user 17 looks for a file ending in "083000-17.jpg" under
            // EmployeeAttendancePhoto in the application base directory.
            var FileNameAndPath = LogDate + "-" + UserId;
            var FilePath = AppDomain.CurrentDomain.BaseDirectory + @"EmployeeAttendancePhoto\" + FileNameAndPath + ".jpg";

            // A GET_LOG_IMAGE command is queued only for logs whose photo file is missing, one
            // command per such row, with user_id and log_time packed into the parameter buffer.
            if (!File.Exists(FilePath))
            {
                var log_time = CommonFunction.GetFKTimeString14(Convert.ToDateTime(dr_DeviceLog["LogDate"]));

                JObject json = new JObject();
                json.Add("user_id", UserId);
                json.Add("log_time", log_time);

                string RawCommand = json.ToString(Formatting.None);

                byte[] buffer = new byte[0];
                CommonFunction.CreateBSCommBufferFromString(RawCommand, out buffer);

                DeviceDAL objDeviceDAL = new DeviceDAL();
                string CmdParmStr = CommonFunction.ConvertBytesToString(buffer);
                string Title = "GET_LOG_IMAGE " + UserId;
                string DeviceCommand = "GET_LOG_IMAGE";
                string HDeviceCommand = "GET_LOG_IMAGE";

                // The converted buffer is passed as both the third and the last argument. The
                // status is "Pending", and the execution date is the fixed 1900-01-01 value.
                objDeviceDAL.AddDeviceCommandHysoon(Title, DeviceCommand, CmdParmStr, HDeviceCommand, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", CmdParmStr);
            }
        }

    }

    /// <summary>
    /// Queues an "UnlockDoor" command for the given serial with the JSON {"door_status":"open"},
    /// packed the same way as the log-image requests.
    /// </summary>
    private void UnlockDoor(string SerialNumber)
    {
        JObject json = new JObject();
        json.Add("door_status", "open");
        string RawCommand = json.ToString(Formatting.None);

        byte[] buffer = new byte[0];
        CommonFunction.CreateBSCommBufferFromString(RawCommand, out buffer);

        DeviceDAL objDeviceDAL = new DeviceDAL();
        string CmdParmStr = CommonFunction.ConvertBytesToString(buffer);
        string Title = "UnlockDoor ";
        string DeviceCommand = "UnlockDoor";
        objDeviceDAL.AddDeviceCommandHysoon(Title, DeviceCommand, CmdParmStr, DeviceCommand, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", CmdParmStr);
    }

    /// <summary>
    /// Builds the parameter table for DeviceDAL.AddDeviceCommand with status "Pending", the current
    /// time as the creation date and "1900-01-01" as the execution date. The empty second argument
    /// is passed as is.
    /// </summary>
    private void InsertCommandInDB(string Title, string DeviceCommand, string HDeviceCommand, string SerialNumber, string CmdParmStr)
    {
        Hashtable HashTable_Param = new Hashtable();
        HashTable_Param.Add("Title", Title);
        HashTable_Param.Add("DeviceCommand", DeviceCommand);
        HashTable_Param.Add("HDeviceCommand", HDeviceCommand);
        HashTable_Param.Add("SerialNumber", SerialNumber);
        HashTable_Param.Add("Status", "Pending");
        HashTable_Param.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        HashTable_Param.Add("ExecutionDate", "1900-01-01");
        HashTable_Param.Add("CmdParmStr", CmdParmStr);

        DeviceDAL obj_DeviceDAL = new DeviceDAL();
        obj_DeviceDAL.AddDeviceCommand(HashTable_Param, "");
    }

    protected void btn_DevicePushDetails_OnClick(object sender, EventArgs e)
    {
        var DeviceId = "";
        // The id list is built only to test whether any row is selected. The dialog itself reads
        // nothing from it.
        foreach (GridDataItem item in Grid_Device.SelectedItems)
        {
            DeviceId += item["DeviceId"].Text + ",";
        }

        if (DeviceId == "")
        {
            MessageBox("Please select atleast one device.");
            return;
        }

        var js = "function f(){$find(\"" + DevicePushDialog.ClientID + "\").show(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", js, true);

    }

    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        // The script uses the key "CloseRadWindow", so it does not clash with the "ShowRadWindow"
        // script that opens dialogs.
        var js = "function f(){$find(\"" + DevicePushDialog.ClientID + "\").close(); Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "CloseRadWindow", js, true);
    }

    protected void btn_Save_OnClick(object sender, EventArgs e)
    {
        UpdateDevicePushDetails();
    }

    protected void btn_ChangeValue_OnClick(object sender, EventArgs e)
    {
        // One trimmed value is applied to every selected row, whichever option is being changed.
        var ip = txt_Value.Text.Trim();
        if (ip == "")
        {
            MessageBox("Value cannot be blank.");
            return;
        }

        DeviceDAL obj_DeviceDAL;
        foreach (GridDataItem item in Grid_Device.SelectedItems)
        {
            var DeviceId = item["DeviceId"].Text;
            var DeviceSName = item["DeviceSName"].Text;
            var SerialNumber = item["SerialNumber"].Text;

            var ActionName = hdn_ActionName.Value;

            var Title = "";
            var DeviceCommand = "";
            if (ActionName == "Change GateWay")
            {
                Title = "Change GateWay" + " for Device-" + DeviceSName;
                DeviceCommand = "SET OPTION GATEIPAddress=" + ip;
            }
            else if (ActionName == "Change IpAddress")
            {
                Title = "Change IpAddress" + " for Device-" + DeviceSName;
                DeviceCommand = "SET OPTION IPAddress=" + ip;
            }
            else if (ActionName == "Change SubNetMask")
            {
                Title = "Change SubNetMask" + " for Device-" + DeviceSName;
                DeviceCommand = "SET OPTION NetMask=" + ip;
            }
            else if (ActionName == "Change WebServerIP")
            {
                Title = "Change WebServerIP" + " for Device-" + DeviceSName;
                DeviceCommand = "SET OPTION WebServerIP=" + ip;
            }
            else if (ActionName == "Change WebServerPort")
            {
                Title = "Change WebServerPort" + " for Device-" + DeviceSName;
                DeviceCommand = "SET OPTION WebServerPort=" + ip;
            }

            Hashtable HashTable_Param = new Hashtable();
            HashTable_Param.Add("Title", Title);
            HashTable_Param.Add("DeviceCommand", DeviceCommand);
            HashTable_Param.Add("SerialNumber", SerialNumber);
            HashTable_Param.Add("Status", "Pending");
            HashTable_Param.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            HashTable_Param.Add("ExecutionDate", "1900-01-01");

            obj_DeviceDAL = new DeviceDAL();
            obj_DeviceDAL.AddDeviceCommand(HashTable_Param, "");

        }
        // This message appears even when no rows are selected and nothing was queued.
        MessageBox("Command Submitted for Execution Successfully.");

    }

    protected void Grid_Device_OnItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
    {
        if (e.CommandName == "ExportToExcel")
        {
            HideColumnwhileExport();

            // The export takes every page of the grid, writes data only and opens in a new window.
            // The edit and delete columns are hidden first.
            Grid_Device.ExportSettings.IgnorePaging = true;
            Grid_Device.ExportSettings.ExportOnlyData = true;
            Grid_Device.ExportSettings.OpenInNewWindow = true;
            Grid_Device.MasterTableView.ExportToExcel();
        }



    }

    private void HideColumnwhileExport()
    {
        // Each column is checked before hiding, so a grid without it does not throw here.
        if (Grid_Device.MasterTableView.GetColumn("EditColumn") != null)
        {
            Grid_Device.MasterTableView.GetColumn("EditColumn").Visible = false;
        }
        if (Grid_Device.MasterTableView.GetColumn("DeleteColumn") != null)
        {
            Grid_Device.MasterTableView.GetColumn("DeleteColumn").Visible = false;
        }
    }

    private void UpdateDevicePushDetails()
    {
        var DeviceId = "";
        foreach (GridDataItem item in Grid_Device.SelectedItems)
        {
            int parsedDeviceId;
            // Only cell texts that parse as integers enter the id list, so the IN clause below
            // holds only numbers and commas.
            if (int.TryParse(item["DeviceId"].Text, out parsedDeviceId))
                DeviceId += parsedDeviceId + ",";
        }


        string IsRealTime = chk_IsRealTime.Checked == true ? "1" : "0";
        string TransTimes = txt_TransTimes.Text.Trim();
        string TimeZone = txt_TimeZone.Text.Trim();
        string TransInterval = txt_TransInterval.Text.Trim();


        if (DeviceId != "")
        {
            // Removes the trailing comma, so "3,5," becomes "3,5".
            DeviceId = DeviceId.Remove(DeviceId.LastIndexOf(','));

            // TransFlag is ten characters of 0 or 1 in this fixed checkbox order. With only AttLog
            // and AttPhoto checked it is "1010000000".
            var TransFlag = "";
            TransFlag += chk_AttLog.Checked == true ? "1" : "0";
            TransFlag += chk_OpLog.Checked == true ? "1" : "0";
            TransFlag += chk_AttPhoto.Checked == true ? "1" : "0";
            TransFlag += chk_EnrollFP.Checked == true ? "1" : "0";
            TransFlag += chk_EnrollUser.Checked == true ? "1" : "0";
            TransFlag += chk_FPImag.Checked == true ? "1" : "0";
            TransFlag += chk_ChgUser.Checked == true ? "1" : "0";
            TransFlag += chk_ChgFP.Checked == true ? "1" : "0";
            TransFlag += chk_FACE.Checked == true ? "1" : "0";
            TransFlag += chk_UserPic.Checked == true ? "1" : "0";

            // Single quotes in the three text fields are doubled before they go into the SQL
            // string. The same values are written to every selected device.
            var Qry = "Update Devices set TransFlag='" + TransFlag
                + "',IsRealTime='" + IsRealTime
                + "',TransTimes='" + TransTimes.Replace("'", "''")
                + "',Timezone='" + TimeZone.Replace("'", "''")
                + "',TransInterval='" + TransInterval.Replace("'", "''")
                + "' where DeviceId in (" + DeviceId + ")";

            DeviceDAL obj_DeviceDAL = new DeviceDAL();
            obj_DeviceDAL.UpdateDevicePushDetails(Qry);
            // The success message appears only when at least one numeric id was selected.
            // Otherwise the method does nothing, and the user sees no message.
            MessageBox("Device Push Details Updated Successfully.");
        }
    }


    public string ParseLastPing(string LastCheckDate)
    {
        // An empty string gives "". Any date before 1910-01-01, such as the 1900 placeholder, also
        // gives "". Other dates are formatted as dd-MMM-yyyy HH:mm. A non-empty string that is not
        // a date makes Convert.ToDateTime throw.
        if (LastCheckDate != "")
        {
            if (Convert.ToDateTime(LastCheckDate) < Convert.ToDateTime("1910-01-01"))
            {
                return "";
            }
            return Convert.ToDateTime(LastCheckDate).ToString("dd-MMM-yyyy HH:mm");
        }

        return "";
    }

    public string DeviceStatus(string LastCheckDate, string TimeOut, string IsBListed)
    {
        WriteLog("LastCheckDate - " + LastCheckDate);
        WriteLog("TimeOut - " + TimeOut);

        // An empty last-check date becomes 1900-01-01, which is always past the timeout, so the
        // device reports "offline".
        if (LastCheckDate == "")
            LastCheckDate = "1900-01-01";
        if (TimeOut == "")
            TimeOut = "600";
        // The timeout is in seconds and defaults to 600. A device last seen 700 seconds ago is
        // offline. Because this check comes first, a blacklisted device that has gone silent shows
        // "offline", not "Suspended".
        if (ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Second, LastCheckDate, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) > Convert.ToInt32(TimeOut))
        {
            return "offline";
        }

        if (IsBListed == "1")
        {
            return "Suspended";
        }

        return "online";
    }

    public Color ChangeColorOnDeviceStatusCheck(string LastCheckDate, string TimeOut, string IsBListed)
    {
        try
        {
            // The default timeout here is 300 seconds. The colour order is red when past the
            // timeout, then dark gray for IsBListed "1", then green.
            if (string.IsNullOrEmpty(TimeOut))
                TimeOut = "300";

            if (ralroNor.CommonFunction.DateDiff(ralroNor.DateInterval.Second, Convert.ToDateTime(LastCheckDate).ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("dd-MMM-yyyy HH:mm:ss")) > Convert.ToInt32(TimeOut))
            {
                return Color.Red;
            }
            else if (IsBListed == "1")
                return Color.DarkGray;
            else
                return Color.Green;
        }
        catch (Exception ex)
        {
            // Any failure, including an empty or unparseable LastCheckDate, gives red.
            WriteLog("Error - " + ex.Message);
            return Color.Red;
        }

    }

    private void WriteLog(string strMessage)
    {
    }

    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        // The check is case-sensitive. Any text containing "Success", such as "Command Submitted
        // for Execution Successfully.", gets the success image whatever icon was passed.
        if (str.Contains("Success"))
        {
            InformationIcon = "Success";
        }

        if (InformationIcon == "Failure")
            RadWindowManager1.RadAlert(str, 400, 40, "Device", "");
        else
            RadWindowManager1.RadAlert(str, 400, 40, "Device", "", "Images//success.png");
    }

    protected void HiddenButton_Click(object sender, System.EventArgs e)
    {
        string Result = "";

        // Without a DeviceId in Session, which the delete handler stores, nothing happens. The
        // value is cleared after use, so a repeated click does not delete again.
        if (Session["DeviceId"] != null)
        {
            string DeviceId = Convert.ToString(Session["DeviceId"]);

            DeviceDAL obj_DeviceDAL = new DeviceDAL();
            Result = obj_DeviceDAL.DeleteDeviceWithLogs(Convert.ToInt32(DeviceId));
            Session["DeviceId"] = null;

            Grid_Device.Rebind();
            MessageBox(Result);
        }
    }

    private void SetOfflineDataSpeedFace(string SerialNumber)
    {
        string Title = "setHttpUpload Download Offline Data";
        string DeviceCommand = "device/setHttpUpload";
        string HDeviceCommand = "device/setHttpUpload";

        JObject json = new JObject();
        json.Add("pass", "0");
        json.Add("offlineDataUploadEnable", "2");
        json.Add("packEnable", "2");
        // taskNo holds the literal token "$$DeviceCommandId$$", which is stored unchanged in the
        // command parameters.
        json.Add("taskNo", "$$DeviceCommandId$$");
        json.Add("interfaceName", "device/setHttpUpload");
        json.Add("result", true);

        DeviceDAL objDeviceDAL = new DeviceDAL();
        string rawString = json.ToString(Formatting.None);
        // This command is encoded as ASCII and then Base64, not through
        // CreateBSCommBufferFromString like the others. DeviceCommand is also passed as the third
        // argument.
        byte[] buffer = System.Text.Encoding.ASCII.GetBytes(rawString);
        var CmdParmStr = System.Convert.ToBase64String(buffer);

        objDeviceDAL.AddDeviceCommandHysoon(Title, DeviceCommand, DeviceCommand, HDeviceCommand, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", CmdParmStr);
    }
}

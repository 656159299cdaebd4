/*
 * Shows and saves the biometric device details of one employee on an ASP.NET Web Forms page. On
 * the first request, the page takes EmployeeCodeInDevice from the query string. It builds filter
 * strings for DataGridDAL queries and fills the form controls from the matching bio rows. The Save
 * button sends the same query-string code, with the edited password, card number and issue time,
 * to DeviceDAL. It then writes a message into lbl_Error.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using System.Web.Security;
using ASP;
using ralroNor.Data_Access_Layler;
using Telerik.Web.UI;

public class EmployeeBioDetails : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected Telerik.Web.UI.RadFormDecorator RadFormDecorator1;
    protected System.Web.UI.WebControls.TextBox txt_EmployeeCodeInDevice;
    protected System.Web.UI.WebControls.Label lbl_SeriaNumber;
    protected System.Web.UI.WebControls.TextBox txt_EmployeeDeviceName;
    protected System.Web.UI.WebControls.TextBox txt_Name;
    protected System.Web.UI.WebControls.DropDownList drp_Privilege;
    protected System.Web.UI.WebControls.TextBox txt_Password;
    protected System.Web.UI.WebControls.DropDownList drp_IssueTime;
    protected System.Web.UI.WebControls.TextBox txt_CardNumber;
    protected System.Web.UI.WebControls.TextBox txt_QRCode;
    protected System.Web.UI.WebControls.Button btn_Save;
    protected System.Web.UI.WebControls.Label lbl_Error;
    protected Telerik.Web.UI.RadWindow ImportDialog;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected new DefaultProfile Profile
    {
        get
        {
            return ((DefaultProfile)(this.Context.Profile));
        }
    }

    protected global_asax ApplicationInstance
    {
        get
        {
            return ((global_asax)(this.Context.ApplicationInstance));
        }
    }

    protected void Page_Load(object sender, EventArgs e) 
    {
 
        // This runs only on the first request. On a postback the controls keep the user's edits,
        // and reloading here would overwrite them before the Save handler reads them.
        if (!IsPostBack)
        {
           
            LoadDetails();
        }

    }
    private void LoadDetails()
    { 

        string EmployeeId = Request.QueryString["EmployeeId"];
        string EmployeeCode = Request.QueryString["EmployeeCode"];
        string EmployeeCodeInDevice = Request.QueryString["EmployeeCodeInDevice"];
        // Each single quote is doubled so the code can sit inside the quoted literals of the
        // filter strings below, and a missing parameter becomes an empty string.
        string SafeEmployeeCodeInDevice = (EmployeeCodeInDevice ?? "").Replace("'", "''");

        DataGridDAL dg_DAL = new DataGridDAL();
        // Device Filter
        System.Data.DataTable DeviceTable = dg_DAL.getDataGridRecords("Device", "MasterDeviceId=0 and DeviceId>5", "", "", ""); 
        // This collects the DeviceId of each returned device as a comma-separated list.
        string Filter = "";
        string Filter1 = "EmployeesBio.EmployeeCodeInDevice='"+ SafeEmployeeCodeInDevice + "'";
        foreach (System.Data.DataRow dr in DeviceTable.Rows)
        {
            Filter = Filter + dr["DeviceId"].ToString() +",";
        }

        if(Filter!="")
        {
            // The trailing comma is dropped and device 1 is always added. For example, devices 6
            // and 7 give "6,7," then "DeviceId in (1,6,7)". With no devices, Filter1 limits rows
            // by employee code only.
            Filter = Filter.Remove(Filter.LastIndexOf(","));
            Filter = "DeviceId in (1," + Filter + ")";
            Filter1 = Filter1 + " and " + Filter;
        }
       

        System.Data.DataTable ds = dg_DAL.getDataGridRecords("EmployeesPushDeviceBio", Filter1, "", "", "");
        System.Data.DataTable ds_FingerPrint = dg_DAL.getDataGridRecords("EmployeesPushUsersFP", "UsersFP.EmployeeCodeInDevice='" + SafeEmployeeCodeInDevice + "'", "", "", "");
        System.Data.DataTable ds1 = dg_DAL.getDataGridRecords("Employees", "EmployeeCodeInDevice='" + SafeEmployeeCodeInDevice + "'", "", "", "");

        // Every bio row with a non-blank card number overwrites the same controls, so the last
        // such row wins. If no row qualifies, the controls stay as the markup left them.
        foreach (System.Data.DataRow dr in ds.Rows)
        {
            string CardNumber = dr["CardNumber"] == DBNull.Value ? "" : dr["CardNumber"].ToString() ;
          
            if (!string.IsNullOrWhiteSpace(CardNumber))
             {
                string EmployeeDeviceName = dr["EmployeeDeviceName"] == DBNull.Value ? "" : dr["EmployeeDeviceName"].ToString();
                string Privilege = dr["Privilege"] == DBNull.Value ? "" : dr["Privilege"].ToString();
                string Bio_password = dr["BioPassword"] == DBNull.Value ? "" : dr["BioPassword"].ToString();
                string QRCode = dr["QRCode"] == DBNull.Value ? "" : dr["QRCode"].ToString();
                string Bio_CardNumber = CardNumber;
                var password = Bio_password != "" ? true : false;

                // Codes 3 and 14 both map to "Super Administrator". Any other code leaves the text
                // empty.
                string drp_PrivilegeText = "";
                if (Privilege == "0")
                {
                    drp_PrivilegeText = "Common User";
                }
                else if (Privilege == "1")
                {
                    drp_PrivilegeText = "Administrator";
                }
                else if (Privilege == "2")
                {
                    drp_PrivilegeText = "Enroller";
                }
                else if (Privilege == "3")
                {
                    drp_PrivilegeText = "Super Administrator";
                }
                else if (Privilege == "14")
                {
                    drp_PrivilegeText = "Super Administrator";
                }
                // This shows the raw query-string value, not the quote-escaped copy used in the
                // filters.
                txt_EmployeeCodeInDevice.Text = EmployeeCodeInDevice;
                txt_EmployeeDeviceName.Text = EmployeeDeviceName;
                // The name comes from the first Employees row, and only when such a row exists.
                if (ds1.Rows.Count>0)
                {
                     txt_Name.Text = ds1.Rows[0]["EmployeeName"].ToString();
                }
                // Setting Text on a DropDownList selects the item whose value equals this string.
                drp_Privilege.Text = drp_PrivilegeText;
                txt_CardNumber.Text = Bio_CardNumber;
                txt_Password.Text = Bio_password;
                txt_QRCode.Text = QRCode;
            }
        }
       
    }
    protected void btn_Save_OnClick(object sender, EventArgs e)
    {
        DeviceDAL device_DAL = new DeviceDAL();
        // The employee is identified by the query string, so changes typed into
        // txt_EmployeeCodeInDevice or txt_QRCode are not sent. The privilege choice is not sent
        // either.
        device_DAL.AddEmployeeBioPasswordandCardDetails(Request.QueryString["EmployeeCodeInDevice"], txt_Password.Text,txt_CardNumber.Text,drp_IssueTime.Text,"");
        MessageBox("Employee Biometrics Details Saved Successfully.", "Failure");

    }
    /// <summary>
    /// The message appears only through lbl_Error's text. It stays on the label until a later
    /// request changes it.
    /// </summary>
    private void MessageBox(string str, string InformationIcon = "Failure")
    {
        this.lbl_Error.Text = str;

    }
}

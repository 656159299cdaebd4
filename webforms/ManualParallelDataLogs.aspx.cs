/*
 * Copies device attendance logs for a chosen date range into a parallel export database. The
 * export button reads DeviceLog rows between the two picked dates and loads the parallel export
 * settings. It appends the row count to a text file, then inserts each row through the settings
 * data layer before showing a success message.
 */
using System;
using System.Data;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using log4net;
using ralroNor;
using ralroNor.Data_Access_Layler;

public partial class ManualParallelDataLogs : System.Web.UI.Page
{
    #region Page Variables

    private string MainConnectionString;
    private string DatabaseType;
    private string FileDirectory = "";
    private ralroNor.ClassObj.ParallelDatabaseExport objParallelDatabaseExport;
    private System.Data.DataTable objEmployeeBioDatatable;
    private System.Data.DataTable objDevicesDatatable;
    private bool IsNewUserInDefaultBool = true;
    private bool IsUseOraOledb = true;
    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private static object thisLock = new Object();
    #endregion

    #region Page Properties
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void btn_ExportToDB_Click(object sender, EventArgs e)
    {
        ralroNor.Data_Access_Layler.DataGridDAL objDataGridDAL = new ralroNor.Data_Access_Layler.DataGridDAL();
        // The filter wraps dates in # marks and runs from 00:00 on the start date to 23:59 on the
        // end date, so the same date in both pickers covers that whole day. Reading
        // SelectedDate.Value throws if a picker has no date.
        DataTable dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("DeviceLog", "LogDate between #" + dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 00:00# and #" + dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd") + " 23:59#", 0, dtp_FromDate.SelectedDate.Value.ToString("yyyy-MM-dd"), dtp_ToDate.SelectedDate.Value.ToString("yyyy-MM-dd"), "");

        ralroNor.Data_Access_Layler.SettingsDAL objSettingsDAL = new ralroNor.Data_Access_Layler.SettingsDAL();
        // The settings are read once per click and passed unchanged to every insert below.
        objParallelDatabaseExport = objSettingsDAL.GetParallelDatabaseExportDetails();

        // AppendAllText creates Log2.txt in the application base directory if it is missing, and
        // adds one line per click.
        System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "Log2.txt", " Total DeviceLog Count - " + dt.Rows.Count + Environment.NewLine);

        foreach (DataRow dr in dt.Rows)
        {
            // Log and download times are reformatted as yyyy-MM-dd HH:mm:ss text before insertion.
            objSettingsDAL.InsertParallelDatabaseLogs(objParallelDatabaseExport, dr["EmployeeCode"].ToString(), Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"), Convert.ToDateTime(dr["DownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss"), dr["AttDirection"].ToString(), dr["WorkCode"].ToString(), dr["DeviceId"].ToString(), dr["DeviceSName"].ToString(), dr["SerialNumber"].ToString(), dr["DeviceId"].ToString(), dr["Temperature"].ToString());
        }
        // This message is set once the loop ends, including when zero rows were found.
        lbl_Message.Text = "Data uploaded successfully.";
    }
}

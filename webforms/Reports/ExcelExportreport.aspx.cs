/*
 * Sends a file produced earlier back to the browser as a CSV download, taking its path and
 * download name from a report object kept in session.
 */
using System;

public class Reports_ReportViewer : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// Page Load Event.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        GlobalReportViewerClass objGlobalReportClass = Session["objGlobalReportViewerClass"] as GlobalReportViewerClass;
        // Expired or missing session data yields a text message instead of a file.
        if (objGlobalReportClass == null)
        {
            Response.Write("The report is no longer available. Please run the report again.");
            return;
        }

        var userDefineFileName = objGlobalReportClass.ExcelFilePath;
        var ExcelFileName = objGlobalReportClass.ExcelFileName;


        // Clearing buffered output keeps page markup out of the download.
        Response.Clear();
        Response.ContentType = "application/CSV";
        Response.AddHeader("content-disposition",
            "attachment; filename=\"" + ExcelFileName + "\"");
        // The stored path is mapped as a virtual path to a physical file.
        Response.WriteFile(this.Server.MapPath(userDefineFileName));
        Response.End();

    }
}

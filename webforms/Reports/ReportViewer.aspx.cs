using System;
using System.Collections.Generic;
using Microsoft.Reporting.WebForms;

/// <summary>
/// Shows the report that a report page (monthly attendance, canteen, employee details) put into
/// Session["objGlobalReportViewerClass"]: its data sources and parameters go to the local report, which is then
/// sent as a PDF or an Excel file, as the report page's format choice says, or shown in the viewer.
/// </summary>
public partial class Reports_ReportViewerPage : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected System.Web.UI.WebControls.Label lbl_Message;
    protected ReportViewer ReportViewer1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (IsPostBack)
        {
            return;
        }
        GlobalReportViewerClass objGlobalReportViewerClass = Session["objGlobalReportViewerClass"] as GlobalReportViewerClass;
        if (objGlobalReportViewerClass == null || objGlobalReportViewerClass.ReportDataSource1 == null)
        {
            lbl_Message.Text = "There is no report to show. Generate the report again.";
            ReportViewer1.Visible = false;
            return;
        }

        // Each report page names its report; the layout of that name sits in the Reports folder.
        ReportViewer1.LocalReport.ReportPath = Server.MapPath("~/Reports/" + objGlobalReportViewerClass.ReportName + ".rdlc");
        ReportViewer1.LocalReport.EnableExternalImages = true;
        ReportViewer1.LocalReport.DataSources.Clear();
        ReportViewer1.LocalReport.DataSources.Add(objGlobalReportViewerClass.ReportDataSource1);
        if (objGlobalReportViewerClass.ReportDataSource2 != null)
        {
            ReportViewer1.LocalReport.DataSources.Add(objGlobalReportViewerClass.ReportDataSource2);
        }

        List<ReportParameter> lstReportParameter = new List<ReportParameter>();
        if (objGlobalReportViewerClass.objReportParameterList != null)
        {
            lstReportParameter.AddRange(objGlobalReportViewerClass.objReportParameterList);
        }
        lstReportParameter.AddRange(new ReportParameter[]
        {
            objGlobalReportViewerClass.objReportParameter, objGlobalReportViewerClass.RpEmployeeHeaderText,
            objGlobalReportViewerClass.RpEmpCodeHeaderText, objGlobalReportViewerClass.RpEmpNameHeaderText,
            objGlobalReportViewerClass.RpCompanyHeaderText, objGlobalReportViewerClass.RpDepartmentHeaderText,
            objGlobalReportViewerClass.RpCategoryHeaderText, objGlobalReportViewerClass.RpGradeHeaderText,
            objGlobalReportViewerClass.RpTeamHeaderText, objGlobalReportViewerClass.RpEmploymentTypeHeaderText,
            objGlobalReportViewerClass.RpDesignationHeaderText
        });
        // SetParameters skips the ones a report page did not set.
        ReportViewer1.LocalReport.SetParameters(lstReportParameter);

        if (objGlobalReportViewerClass.ReportFormat == "PDF" || objGlobalReportViewerClass.ReportFormat == "Excel")
        {
            ExportReport(objGlobalReportViewerClass.ReportFormat, objGlobalReportViewerClass.ReportName);
        }
    }

    /// <summary>
    /// Renders the report in the given format and writes it as the whole response: a PDF opens in the window, an
    /// Excel file is downloaded. The content type is the one Render gives.
    /// </summary>
    private void ExportReport(string strFormat, string strReportName)
    {
        Warning[] warnings;
        string[] streamids;
        string mimeType;
        string encoding;
        string filenameExtension;
        byte[] bytes = ReportViewer1.LocalReport.Render(strFormat, null, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);

        string strFileName = (strReportName ?? "Report").Replace(" ", "") + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "." + filenameExtension;
        Response.Buffer = true;
        Response.Clear();
        Response.ContentType = mimeType;
        Response.AddHeader("content-disposition", (strFormat == "Excel" ? "attachment" : "inline") + "; filename=\"" + strFileName + "\"");
        Response.OutputStream.Write(bytes, 0, bytes.Length);
        Response.Flush();
        Response.End();
    }
}

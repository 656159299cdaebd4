// Plain stand-in for the ReportViewer web forms control (Microsoft.Reporting.WebForms), written from its callers:
// the control shows its local report as the same plain data rendering that LocalReport.Render gives for HTML.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        private readonly LocalReport localReport = new LocalReport();

        public LocalReport LocalReport
        {
            get { return localReport; }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            localReport.WriteHtml(writer, false);
        }
    }
}

namespace IndigoFaceCollector
{
    public partial class AIData
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}

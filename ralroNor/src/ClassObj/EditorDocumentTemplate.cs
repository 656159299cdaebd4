namespace ralroNor.ClassObj
{
    /// <summary>
    /// A document template (HRMS_DocumentTemplate) with its HTML text, which is kept in the
    /// HRReportTemplate folder as &lt;DocumentTemplateName&gt;.txt.
    /// </summary>
    public class EditorDocumentTemplate
    {
        public int DocumentTemplateId { get; set; }
        public string DocumentTemplateName { get; set; }
        public string DocumentTemplateType { get; set; }
        public string DocumentTemplateMailHeader { get; set; }
        public string DocumentTemplateText { get; set; }
    }
}

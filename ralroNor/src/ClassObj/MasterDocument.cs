/*
 * Describes one master document record: an int id beside a name, a document type, remarks and an
 * upload file name, all strings.
 */
namespace ralroNor.ClassObj
{
    public class MasterDocument
    {
        public string DocumentType { get; set; }
        public int MasterDocumentId { get; set; }
        public string MasterDocumentName { get; set; }
        public string Remarks { get; set; }
        public string UploadFileName { get; set; }
    }
}

/*
 * Links a candidate to an uploaded document, holding both ids, the file, the document name and its
 * category name.
 */
namespace ralroNor.ClassObj
{
    public class CandidateUploadDocument
    {
        public int CandidateId { get; set; }
        public int CandidateUploadDocumentId { get; set; }
        public int UploadDocumentId { get; set; }
        public string UploadDocumentFile { get; set; }
        public string UploadDocumentName { get; set; }
        public string CategoryName { get; set; }
    }
}

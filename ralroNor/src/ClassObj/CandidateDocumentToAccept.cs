using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A document for a candidate to read and accept (proll_CandidateDocumentToAccept):
    /// UploadFileName is the document HR gave, UploadFileName1 the copy the candidate uploaded
    /// back as accepted.
    /// </summary>
    public class CandidateDocumentToAccept
    {
        public int CandidateDocumentToAcceptId { get; set; }
        public int CandidateId { get; set; }
        public string DocumentName { get; set; }
        public string UploadFileName { get; set; }
        public string UploadFileName1 { get; set; }
        public DateTime UploadedOn { get; set; }
    }
}

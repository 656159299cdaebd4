namespace ralroNor.ClassObj
{
    public class CandidateUploadDocument
    {
        public string CandidateId { get; set; }
        public int CandidateUploadDocumentId { get; set; }
    }
}

using ralroNor.ClassObj;

namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// Everything the candidate's onboarding page shows at once: the candidate and the address, professional,
    /// bank and document-upload records read for them (each as the DAL returns it).
    /// </summary>
    public class SingleCandidateModel
    {
        public Candidate Candidate { get; set; }
        public object CandidateAddress { get; set; }
        public object CandidateProfessional { get; set; }
        public object Candidatebanking { get; set; }
        public object DocumentUpload { get; set; }
    }
}

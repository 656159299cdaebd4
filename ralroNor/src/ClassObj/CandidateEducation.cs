namespace ralroNor.ClassObj
{
    /// <summary>
    /// One qualification a candidate enters in the onboarding portal (proll_CandidateEducation);
    /// UploadFileName1 is the attached certificate in the employee document folder.
    /// </summary>
    public class CandidateEducation
    {
        public int CandidateEducationId { get; set; }
        public int CandidateId { get; set; }
        public string Qualification { get; set; }
        public string Specialization { get; set; }
        public string Institute { get; set; }
        public string University { get; set; }
        public int YearOfPassing { get; set; }
        public decimal Percentage { get; set; }
        public string UploadFileName1 { get; set; }
    }
}

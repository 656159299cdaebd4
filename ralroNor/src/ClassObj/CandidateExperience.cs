using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// One earlier employment a candidate enters in the onboarding portal
    /// (proll_CandidateExperience); UploadFileName1 is the attached letter.
    /// </summary>
    public class CandidateExperience
    {
        public int CandidateExperienceId { get; set; }
        public int CandidateId { get; set; }
        public string CompanyName { get; set; }
        public string Designation { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public decimal LastCTC { get; set; }
        public string ReasonForLeaving { get; set; }
        public string UploadFileName1 { get; set; }
    }
}

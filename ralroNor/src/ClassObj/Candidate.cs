using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A candidate who signs in to the onboarding portal (Onboarding_Candidate). The Is* section
    /// switches say which onboarding sections HR opened for the candidate; DTR/DTA are the
    /// documents to read and the documents to accept.
    /// </summary>
    public class Candidate
    {
        public int CandidateId { get; set; }
        public string Firstname { get; set; }
        public string LastName { get; set; }
        public string EmailID { get; set; }
        public string Mobile { get; set; }
        public string PANCardNumber { get; set; }
        public string UserName { get; set; }
        public int CompanyId { get; set; }
        public int DepartmentId { get; set; }
        public int CategoryId { get; set; }
        public int DesignationId { get; set; }
        public int LocationId { get; set; }
        public int TeamId { get; set; }
        public DateTime DOJ { get; set; }
        public int WelcomeProfileId { get; set; }
        public DateTime ExpiryDate { get; set; }
        public bool IsAddress { get; set; }
        public bool IsProfessional { get; set; }
        public bool IsEducation { get; set; }
        public bool IsExperience { get; set; }
        public bool IsDTR { get; set; }
        public bool IsDTA { get; set; }
        public bool IsCandidateEducationCompleted { get; set; }
        public bool Is_CandidateExperienceCompleted { get; set; }
        public bool IsCandidateDocumentToAcceptCompleted { get; set; }

        // Cloud account the candidate came from (set at sign-in, not stored).
        public string APIAccountName { get; set; }
    }
}

using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The position offered to a candidate: company, department, designation, location, category
    /// and joining date of the Onboarding_Candidate row, with their names.
    /// </summary>
    public class CandidateProfessional
    {
        public int CandidateId { get; set; }
        public int CompanyId { get; set; }
        public string CompanySName { get; set; }
        public int DepartmentId { get; set; }
        public string DepartmentSName { get; set; }
        public int DesignationId { get; set; }
        public string DesignationsName { get; set; }
        public int LocationId { get; set; }
        public string LocationName { get; set; }
        public int CategoryId { get; set; }
        public string CategorySName { get; set; }
        public DateTime DOJ { get; set; }
    }
}

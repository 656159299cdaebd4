/*
 * Groups one participant's side of an employee review: a participant type, tab header text, the
 * list of rated questions and the decimal list OverallCompetencyWeightage. Neither list is created
 * here, so both stay null until assigned.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class Perform_ParticipantType
    {
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public List<Perform_EmployeesPerformReview> objListPerform_EmployeesPerformReview { get; set; }
        public List<decimal> OverallCompetencyWeightage { get; set; }
        public string ParticipantType { get; set; }
        public string TabHeaderDescription { get; set; }
    }
}

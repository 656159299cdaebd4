using System.Collections.Generic;
using ralroNor.ClassObj;

namespace SmartOfficePayroll.Models
{
    /// <summary>
    /// The final result page of a performance review: the competency names and the ratings per participant type.
    /// </summary>
    public class Perform_EmployeeReviewFinalResult
    {
        public List<string> ComptencyRepositoryArray { get; set; }
        public List<Perform_ParticipantType> objListPerform_ParticipantType { get; set; }
    }
}

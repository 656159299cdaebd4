/*
 * Holds the review-form assignment of one employee: the form and its review structure, who reviews
 * the employee, and which of those reviews are done.
 */
namespace ralroNor.ClassObj
{
    public class EmployeesPerformenceReviewForm
    {
        /// <summary>
        /// Reportees and peers each come as a pair of strings, one for names and one for ids, and
        /// each string holds the whole list.
        /// </summary>
        public string DirectReportees { get; set; }
        public string DirectReporteesIds { get; set; }
        public string EmployeeCode { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// There are six done flags, one per reviewer role: direct reportee, other manager, peer,
        /// primary manager, secondary manager and self.
        /// </summary>
        public bool IsDirectReporteeReviewDone { get; set; }
        public bool IsOtherManagerReviewDone { get; set; }
        public bool IsPeerEmployeeReviewDone { get; set; }
        public bool IsPrimaryManagerReviewDone { get; set; }
        public bool IsSecondaryManagerReviewDone { get; set; }
        public bool IsSelfReviewDone { get; set; }
        public string PeerEmployees { get; set; }
        public string PeerEmployeesIds { get; set; }
        /// <summary>
        /// PrimaryManager and SecondaryManager are strings with no matching id field here.
        /// </summary>
        public string PrimaryManager { get; set; }
        public int ReviewFormId { get; set; }
        public string ReviewFormName { get; set; }
        public int ReviewStructureId { get; set; }
        public string ReviewStructureName { get; set; }
        public string SecondaryManager { get; set; }
    }
}

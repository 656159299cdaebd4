/*
 * One question of a review form. It holds its text, title and description; its section, competency
 * and rating scale ids; a decimal weightage; and int flags for whom the question belongs to and
 * whose rating counts toward the final total.
 */
namespace ralroNor.ClassObj
{
    public class Perform_ReviewFormQuestionaire
    {
        public int CompetencyRepositaryId { get; set; }
        /// <summary>
        /// The IsBelongTo... and IsConsider... flags are ints rather than bools and are stored
        /// independently of one another.
        /// </summary>
        public int IsBelongToDirectReportee { get; set; }
        public int IsBelongtoManager { get; set; }
        public int IsBelongToPeerEmployee { get; set; }
        public int IsBelongToSelf { get; set; }
        public int IsBelongToTotalRating { get; set; }
        public int IsConsiderDirectReporteeRatingInFinalTotal { get; set; }
        public int IsConsiderEmployeeRatingInFinalTotal { get; set; }
        public int IsConsiderPeerEmployeeRatingInFinalTotal { get; set; }
        public int IsConsiderPrimaryManagerRatingInFinalTotal { get; set; }
        public int IsConsiderSecondaryManagerRatingInFinalTotal { get; set; }
        public string Question { get; set; }
        public string QuestionDescription { get; set; }
        public string QuestionTitle { get; set; }
        public int RatingScaleId { get; set; }
        public int ReviewFormId { get; set; }
        public int ReviewFormQuestionaireId { get; set; }
        public int SectionId { get; set; }
        /// <summary>
        /// Weightage is a decimal, so a fractional weight such as 12.5 keeps its exact value.
        /// </summary>
        public decimal Weightage { get; set; }
    }
}

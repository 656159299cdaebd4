/*
 * Describes a review form and the questions it holds. Scoping ids for company, category,
 * department, designation and location, and an applicable year, sit beside string begin and end
 * dates for goal setting, self assessment and manager assessment. Review period months, the review
 * structure id and SetParametersInQuestion complete the form. The questions live in
 * objPerform_ReviewFormQuestionaireList, which is not created here and stays null until set.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class Perform_ReviewForm
    {
        public int ApplicableYear { get; set; }
        public int CategoryId { get; set; }
        public int CompanyId { get; set; }
        /// <summary>
        /// Each Default... int has a counterpart on Perform_ReviewFormQuestionaire. Nothing in this
        /// class copies the defaults onto the questions.
        /// </summary>
        public int DefaultCompetencyRepositaryId { get; set; }
        public int DefaultIsBelongToDirectReportee { get; set; }
        public int DefaultIsBelongtoManager { get; set; }
        public int DefaultIsBelongToPeerEmployee { get; set; }
        public int DefaultIsBelongToSelf { get; set; }
        public int DefaultIsBelongToTotalRating { get; set; }
        public int DefaultIsConsiderDirectReporteeInFinalTotal { get; set; }
        public int DefaultIsConsiderEmployeeRatingInFinalTotal { get; set; }
        public int DefaultIsConsiderPeerEmployeeRatingInFinalTotal { get; set; }
        public int DefaultIsConsiderPrimaryManagerRatingInFinalTotal { get; set; }
        public int DefaultIsConsiderSecondaryManagerRatingInFinalTotal { get; set; }
        public int DefaultRatingScaleId { get; set; }
        public int DepartmentId { get; set; }
        public int DesignationId { get; set; }
        /// <summary>
        /// The goal-setting, self-assessment and manager-assessment windows are string pairs, so
        /// their date format is fixed by whoever fills them and is not enforced by this type.
        /// </summary>
        public string GoalSettingsBeginDate { get; set; }
        public string GoalSettingsEndDate { get; set; }
        public int LocationId { get; set; }
        public string ManagerAssesmentBeginDate { get; set; }
        public string ManagerAssesmentEndDate { get; set; }
        public List<Perform_ReviewFormQuestionaire> objPerform_ReviewFormQuestionaireList { get; set; }
        public int ReviewFormId { get; set; }
        public string ReviewFormName { get; set; }
        /// <summary>
        /// The review period is kept as begin and end month strings, unlike the int ApplicableYear.
        /// </summary>
        public string ReviewPeriodBeginMonth { get; set; }
        public string ReviewPeriodEndMonth { get; set; }
        public int ReviewStructureId { get; set; }
        public string SelfAssesmentBeginDate { get; set; }
        public string SelfAssesmentEndDate { get; set; }
        public int SetParametersInQuestion { get; set; }
    }
}

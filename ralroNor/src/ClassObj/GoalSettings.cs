/*
 * Holds one goal of a review form: its section, details, decimal weightage and competency
 * repository id.
 */
namespace ralroNor.ClassObj
{
    public class GoalSettings
    {
        public int CompetencyRepositaryId { get; set; }
        public string GoalDetails { get; set; }
        public string GoalSection { get; set; }
        public int ReviewFormQuestionaireId { get; set; }
        public decimal weightage { get; set; }
    }
}

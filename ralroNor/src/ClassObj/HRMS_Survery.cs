namespace ralroNor.ClassObj
{
    /// <summary>
    /// A survey (HRMS_Survery): who may see and answer it, and its scores when it is score based.
    /// SurveryTriggerOn says when it is handed out (e.g. OnConfirmation).
    /// </summary>
    public class HRMS_Survery
    {
        public int SurveryId { get; set; }
        public string SurveryName { get; set; }
        public string Description { get; set; }
        public string SurveryTriggerOn { get; set; }
        public bool IsScoreBasedSurvery { get; set; }
        public decimal TotalScore { get; set; }
        public decimal TotalPassingScore { get; set; }
        public bool CanEmployeeViewSurvey { get; set; }
        public bool CanManagerViewSurvery { get; set; }
        public bool CanManagerViewEmployeeSurveryDetails { get; set; }
        public bool CanEmployeeGiveAnswer { get; set; }
        public bool CanManagerGiveanswer { get; set; }
    }
}

using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A survey handed to an employee (HRMS_EmployeeMappedSurvery). The question list of a survey
    /// uses the same class: one item per question and option (HRMS_SurveryQuestion,
    /// HRMS_SurveryQuestionOption) with the answer already given (HRMS_EmployeeSurveryQuestionAnswer).
    /// </summary>
    public class HRMS_EmployeeMappedSurvery
    {
        public int EmployeeMappedSurveryId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public int SurveryId { get; set; }
        public string SurveryName { get; set; }
        public string SurveryTriggerOn { get; set; }
        public bool IsScoreBasedSurvery { get; set; }
        public bool CanManagerViewEmployeeSurveryDetails { get; set; }
        public DateTime MappedOn { get; set; }
        public decimal SurveryScore { get; set; }
        public bool IsConfirm { get; set; }
        public bool IsextendedbyMonth { get; set; }
        public int ExtendedMonth { get; set; }
        public DateTime DOC { get; set; }

        public int QuestionId { get; set; }
        public string Question { get; set; }
        public string QuestionType { get; set; }
        public int Score { get; set; }
        public int MaximumStarRating { get; set; }
        public int QuestionOptionId { get; set; }
        public string OptionName { get; set; }

        public int ManagerId { get; set; }
        public string EmployeeSelectedOption { get; set; }
        public string EmployeeEnterRemarks { get; set; }
        public int StarAchivedScore { get; set; }
        public decimal AchivedScore { get; set; }
        public string EachQuestionComments { get; set; }
    }
}

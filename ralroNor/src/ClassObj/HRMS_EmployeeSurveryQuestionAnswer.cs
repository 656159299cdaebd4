namespace ralroNor.ClassObj
{
    /// <summary>
    /// The answer to one survey question (HRMS_EmployeeSurveryQuestionAnswer); ManagerId is the
    /// manager who answered for the employee (0 when the employee answered).
    /// </summary>
    public class HRMS_EmployeeSurveryQuestionAnswer
    {
        public int EmployeeSurveryQuestionAnswerId { get; set; }
        public int EmployeeId { get; set; }
        public int SurveryId { get; set; }
        public int QuestionId { get; set; }
        public string EmployeeSelectedOption { get; set; }
        public string EmployeeEnterRemarks { get; set; }
        public int StarAchivedScore { get; set; }
        public decimal AchivedScore { get; set; }
        public int ManagerId { get; set; }
        public string EachQuestionComments { get; set; }
    }
}

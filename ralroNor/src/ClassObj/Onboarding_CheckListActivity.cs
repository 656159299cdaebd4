namespace ralroNor.ClassObj
{
    /// <summary>
    /// An activity of an onboarding checklist (Onboarding_CheckListActivity) together with what
    /// one employee has done about it (Onboarding_EmployeeCheckListActivity; EmployeeCheckListActivityId
    /// is 0 while nothing is recorded).
    /// </summary>
    public class Onboarding_CheckListActivity
    {
        public int CheckListActivityId { get; set; }
        public int CheckListId { get; set; }
        public string CheckListName { get; set; }
        public string ActivityName { get; set; }
        public string Description { get; set; }
        public bool IsAttachmentRequired { get; set; }
        public int SequenceNo { get; set; }
        public int EmployeeCheckListActivityId { get; set; }
        public int EmployeeId { get; set; }
        public bool IsCompleted { get; set; }
        public string Remarks { get; set; }
        public string UploadFileName { get; set; }
        public string CompletedOn { get; set; }
    }
}

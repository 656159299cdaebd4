namespace ralroNor.ClassObj
{
    /// <summary>
    /// What an employee recorded for one onboarding checklist activity
    /// (Onboarding_EmployeeCheckListActivity); UploadFileName is the attachment in the employee
    /// document folder.
    /// </summary>
    public class Onboarding_EmployeeCheckListActivity
    {
        public int EmployeeCheckListActivityId { get; set; }
        public int EmployeeId { get; set; }
        public int CheckListId { get; set; }
        public int CheckListActivityId { get; set; }
        public bool IsCompleted { get; set; }
        public string Remarks { get; set; }
        public string UploadFileName { get; set; }
    }
}

/*
 * Holds an exit policy: its notice period in days, question lists for employee and manager, which
 * roles may start a resignation or ask to change notice days, and which approvals are required.
 */
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    public class ExitPolicy
    {
        public int ExitPolicyId { get; set; }
        public string ExitPolicyName { get; set; }
        public List<string> ExitQuestionList { get; set; }
        public List<string> ExitQuestionList_Manager { get; set; }
        /// <summary>
        /// All the Is... settings are int flags, not bools.
        /// </summary>
        public int IsEmployeeInitiateResignation { get; set; }
        public int IsEmpRequestChangeNoticeDays { get; set; }
        public int IsFinanceManagerApprovalRequired { get; set; }
        public int IsHRManagerApprovalRequired { get; set; }
        public int IsManagerInitiateResignation { get; set; }
        public int IsManagerRequestChangeNoticeDays { get; set; }
        public int IsOperationManagerApprovalRequired { get; set; }
        public int NoticePeriodDays { get; set; }
    }
}

using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A message or status entry on a helpdesk ticket (Onboarding_EmpHelpDeskTicketActivity).
    /// EmployeeIds is "sender,receiver" for a chat message and empty for a status entry.
    /// </summary>
    public class Onboarding_EmpHelpDeskTicketActivity
    {
        public int EmpHelpDeskTicketActivityId { get; set; }
        public int EmployeeHelpDeskTicketId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeIds { get; set; }

        /// <summary>The employee a new message goes to (posted by the chat form; stored in EmployeeIds).</summary>
        public int RecivEmployeeId { get; set; }

        public string Remarks { get; set; }

        /// <summary>File name of an attachment saved by HelpDesk/SaveAttachment, as HelpDesk/download takes it.</summary>
        public string DownlaodPath { get; set; }

        public DateTime? UpdatedOn { get; set; }
    }
}

using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// A helpdesk ticket an employee raises in a helpdesk category (Onboarding_EmployeeHelpDeskTicket).
    /// The agents are the category's EmployeeIds; the data-collector service closes or escalates
    /// open tickets by their age (CreatedOn).
    /// </summary>
    public class Onboarding_EmployeeHelpDeskTicket
    {
        public int EmployeeHelpDeskTicketId { get; set; }
        public string TicketNo { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public int HelpDeskCategoryId { get; set; }
        public string HelpDeskCategoryName { get; set; }
        public string IssueDescription { get; set; }
        public string TicketStatus { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}

/*
 * Records one document held by an employee: which DocumentMaster it is, its number, issuing city
 * and company, issue, start and expiry dates, a value, and e-mail alert settings with the times
 * the last alert and notification went out. DocumentName, EmployeeCode, EmployeeName and FileName
 * carry no attributes and sit beside the ids.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ralroNor.ClassObj
{
    public class EmployeeDocumentMaster
    {
        #region Properties

        [Display(Name = "EmployeeDocumentMasterId")]
        public int EmployeeDocumentMasterId { get; set; }

        [Display(Name = "EmployeeId")]
        public int EmployeeId { get; set; }

        [Display(Name = "Document")]
        public int DocumentMasterId { get; set; }

        [Display(Name = "DocumentNumber")]
        public string DocumentNumber { get; set; }

        [Display(Name = "DocumentIssueCity")]
        public string DocumentIssueCity { get; set; }

        [Display(Name = "DocumentIssuerCompany")]
        public string DocumentIssuerCompany { get; set; }

        /// <summary>
        /// The dates are non-nullable DateTime, so one that was never set reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        [Display(Name = "DocumentIssueDate")]
        public DateTime DocumentIssueDate { get; set; }

        [Display(Name = "DocumentStartDate")]
        public DateTime DocumentStartDate { get; set; }

        [Display(Name = "DocumentExpiredOnDate")]
        public DateTime DocumentExpiredOnDate { get; set; }

        [Display(Name = "DocumentValue")]
        public int DocumentValue { get; set; }



        /// <summary>
        /// IsEmailAlert is an int rather than a bool; EmailAlertSentBeforeDays is a day count with
        /// no range attribute, so zero or negative values pass.
        /// </summary>
        [Display(Name = "IsEmail Alert")]
        public int IsEmailAlert { get; set; }

        [Display(Name = "Email Alert SentBefore Days")]
        public int EmailAlertSentBeforeDays { get; set; }

        [Display(Name = "Last Email Alert Sent On")]
        public DateTime LastEmailAlertSentOn { get; set; }




        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Email Notification MailIds")]
        public string EmailNotificationMailIds { get; set; }

        [Display(Name = "Last Email Notification Sent On")]
        public DateTime LastEmailNotificationSentOn { get; set; }


        public string DocumentName { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string FileName { get; set; }

        #endregion
    }
}

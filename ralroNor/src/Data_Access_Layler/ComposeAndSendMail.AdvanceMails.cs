/*
 * Sends the mails and push notifications for expense advances and expense advance receipts. The
 * two manager methods build label and value pairs and pass them to SendRequestMailToApprovers.
 * That method picks recipients from the multi-level approval workflow or from the given reporting
 * managers, adds any notifiers, and calls SendDetailsMail once per recipient.
 * SendAdvanceReceiptClaimMailToEmployee tells the employee of a decision by calling
 * SendDetailsMail directly. SendDetailsMail builds the HTML body, reads the mail settings, sends
 * the mail and then the push notification.
 */
using System;
using System.Collections.Generic;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class ComposeAndSendMail : eTimeMate.DatabaseGlobal
    {
        #region Expense advance and salary advance mails

        public void SendMailEmployeeAdvanceExpenseMail_Manager(string EmployeeExpenseAdvanceId, string TripName, int EmployeeId, string ReportingManagersMailIds, string EmployeeRemarks, int Amount, string PayrollMonth, string AdvanceType)
        {
            List<KeyValuePair<string, string>> lstDetails = new List<KeyValuePair<string, string>>();
            lstDetails.Add(new KeyValuePair<string, string>("Trip Name:", TripName));
            lstDetails.Add(new KeyValuePair<string, string>("Advance Type:", AdvanceType));
            lstDetails.Add(new KeyValuePair<string, string>("Amount:", Amount.ToString()));
            lstDetails.Add(new KeyValuePair<string, string>("Payroll Month:", FormatMonth(PayrollMonth)));
            lstDetails.Add(new KeyValuePair<string, string>("Remarks:", EmployeeRemarks));
            // AdvanceExpenseClaim is the workflow entity type whose approvers are looked up. The
            // push text gets the employee's name in front, so a 500 request pushes the name
            // followed by "has applied for the Expense Advance of 500".
            SendRequestMailToApprovers("AdvanceExpenseClaim", EmployeeId, ReportingManagersMailIds, "Expense Advance Application", "Expense Advance", lstDetails,
                "Expense Advance Application - " + TripName, "has applied for the Expense Advance of " + Amount.ToString());
        }

        public void SendMailEmployeeExpenseAdvanceReceiptMail_Manager(string EmployeeExpenseAdvanceReceiptId, int EmployeeId, string ReportingManagersMailIds, string EmployeeRemarks, int Amount)
        {
            List<KeyValuePair<string, string>> lstDetails = new List<KeyValuePair<string, string>>();
            lstDetails.Add(new KeyValuePair<string, string>("Amount:", Amount.ToString()));
            lstDetails.Add(new KeyValuePair<string, string>("Remarks:", EmployeeRemarks));
            // Same path as the advance mail, but under the AdvanceExpenseClaimReceipt entity type
            // and with only amount and remarks as details.
            SendRequestMailToApprovers("AdvanceExpenseClaimReceipt", EmployeeId, ReportingManagersMailIds, "Expense Advance Receipt Application", "Expense Advance Receipt", lstDetails,
                "Expense Advance Receipt Application - Amount " + Amount.ToString(), "has submitted an Expense Advance Receipt of " + Amount.ToString());
        }

        /// <summary>
        /// Mails the approvers of a request (the multi-level approvers of EntityType when a
        /// workflow is set, else the reporting managers given, comma separated employee ids), as
        /// the other manager mails do, with a push notification. ApprovalManagerId is the approver
        /// who has just decided ("0" for a new request), so the next level is mailed; the employees
        /// in NotifierMailIds (comma separated ids) are told as well.
        /// </summary>
        public void SendRequestMailToApprovers(string EntityType, int EmployeeId, string ReportingManagersMailIds, string Heading, string RequestName, List<KeyValuePair<string, string>> lstDetails, string Subject, string PushText, string NotifierMailIds = "", string ApprovalManagerId = "0")
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            // A blank ApprovalManagerId is read as "0", so the lookup is made as for a new
            // request.
            string MultiApproverIds = GetReportingManagerIds_MultiApproval(EmployeeId.ToString(), string.IsNullOrWhiteSpace(ApprovalManagerId) ? "0" : ApprovalManagerId, EntityType);

            // If the employee falls under a workflow for this entity type but no approver is left,
            // nobody is mailed, not even the notifiers.
            if (IsMultiApproverExists(EntityType, EmployeeId.ToString()) && string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                //No Approvers Found
                return;
            }
            // Ids from the workflow replace the reporting managers passed in rather than being
            // added to them.
            if (!string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                ReportingManagersMailIds = MultiApproverIds;
            }

            if (!string.IsNullOrWhiteSpace(NotifierMailIds))
            {
                // With no managers the list starts with a comma, and the empty entry this makes is
                // skipped in the loop below. Ids are not de-duplicated, so someone who is both
                // approver and notifier gets two mails.
                ReportingManagersMailIds = (ReportingManagersMailIds ?? "") + "," + NotifierMailIds;
            }
            if (string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                return;
            }
            // The detail rows are built once and reused for every recipient; keys and values go
            // into the HTML as given.
            string DetailRows = "";
            foreach (KeyValuePair<string, string> objDetail in lstDetails)
            {
                DetailRows += "<tr><td>" + objDetail.Key + "</td><td>" + objDetail.Value + "</td></tr>";
            }
            foreach (string EmpId in ReportingManagersMailIds.Split(','))
            {
                int intManagerId;
                // Blank or non-numeric entries are skipped instead of failing the whole send.
                if (string.IsNullOrWhiteSpace(EmpId) || !int.TryParse(EmpId.Trim(), out intManagerId))
                {
                    continue;
                }
                Employee objEmployee1 = new Employee();
                objEmployee1 = objDal.GetEmployeeDetails(intManagerId);

                // Only recipients with a non-empty Email and IsRecieveNotification set get
                // anything. The push notification is also sent from SendDetailsMail, so it is
                // skipped for everyone else as well.
                if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                {
                    // For an advance the message reads as the employee's name followed by "has
                    // applied for Expense Advance. Expense Advance", and SendDetailsMail then adds
                    // " Details are as Below".
                    SendDetailsMail(objSetting, objEmployee1, Heading, objEmployee.EmployeeName + " has applied for " + RequestName + ". " + RequestName, DetailRows, true, Subject, objEmployee.EmployeeName + " " + PushText);
                }
            }
        }

        public void SendAdvanceReceiptClaimMailToEmployee(string ManagerId, string EmployeeId, decimal Amount, Boolean IsApproved, string ManagerRemarks)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // The manager is loaded only to show the approver name in the details; the mail goes
            // to the employee.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            // "0.00" gives two decimals, so 1500 shows as 1500.00.
            string DetailRows = "<tr><td> Amount </td><td>" + Amount.ToString("0.00") + "</td> </tr>";
            DetailRows += "<tr><td> Remarks </td><td>" + ManagerRemarks + "</td> </tr>";
            DetailRows += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";

            // Unlike the approver mails, this sends without checking the employee's Email or
            // IsRecieveNotification, and without the login link.
            SendDetailsMail(objSetting, objEmployee1, "Expense Advance Receipt Application", "Your Expense Advance Receipt has been " + (IsApproved ? "Approved" : "Declined") + ".", DetailRows, false,
                "Your Expense Advance Receipt has been - " + (IsApproved ? "Approved" : "Declined"), "Your Expense Advance Receipt of " + Amount.ToString("0.00") + " has been " + (IsApproved ? "Approved" : "Declined"));
        }

        /// <summary>
        /// Mails one employee the details of a request (DetailRows, rows of a table) under Heading
        /// and Message, with the portal's login link when IsLoginLink, and sends the push notification.
        /// </summary>
        private void SendDetailsMail(SettingsDAL objSetting, Employee objEmployee1, string Heading, string Message, string DetailRows, bool IsLoginLink, string Subject, string PushText)
        {
            #region Send Mail

            string Body = "";
            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>" + Heading + ":</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />" + Message + " Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>" + DetailRows + "</table>";

            if (IsLoginLink)
            {
                string url = objSetting.GetApplicationURL();
                // For a cloud app, MainApplicationWebUrl replaces the configured application URL.
                // If the result is blank, no link is added.
                if (objSetting.GetIsCloudApp()) { url = MainApplicationWebUrl; }
                if (!string.IsNullOrWhiteSpace(url))
                {
                    Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                    Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                }
            }

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            // The mail settings are read again on every call, which means once per recipient.
            mailDetail = objSetting.GetMailSettingsDetails();

            // The port goes through Convert.ToInt16, so a stored value above 32767 throws before
            // anything is sent.
            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);

            #region Sensd Push Notifiations

            // The push goes to the recipient's own device token, after the mail call.
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, PushText);

            #endregion

            #endregion
        }

        private static string FormatMonth(string Month)
        {
            DateTime dtMonth;
            // On success the month is shown abbreviated with a four-digit year in the current
            // culture; text that cannot be parsed is returned unchanged.
            return DateTime.TryParse(Month, out dtMonth) ? dtMonth.ToString("MMM-yyyy") : Month;
        }
        #endregion
    }
}

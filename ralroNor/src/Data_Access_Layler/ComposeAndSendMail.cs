/*
 * Builds and sends HR workflow notices as HTML mail, push messages and SMS, covering leave,
 * outdoor duty, attendance, overtime, shifts, comp-off, expenses, travel, tickets, holidays and
 * training. Approver notices announce an application, often with Approve and Decline links;
 * employee notices report the decision. Most methods look people up through EmployeeDAL, read
 * settings through SettingsDAL, concatenate an HTML body, queue it with
 * CommonFunction.SendmailString_Async and push a short text through SendPushNotification. For
 * multi-level approval, a decision notice with its check on forwards to the approver notice. That
 * notice asks GetReportingManagerIds_MultiApproval for the next level and calls the decision
 * notice back with the check off when no level remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using ralroNor.ClassObj;
using System.IO;
using System.Net;
using System.Web.Security;
using eTimeMate;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public partial class ComposeAndSendMail : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Class-wide logger, named after the declaring type found by reflection when the type is
        /// initialized. In this class only writeLog writes to it, and only when the ShowLogs
        /// setting is on.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sends one push message to a device and records the attempt. It returns the OneSignal
        /// response text after a send, or "err" if sending or recording throws. It returns "Blank
        /// Device Token" both when regID is null, empty or whitespace and when GetIsCloudApp is
        /// false, so the return value cannot tell those two cases apart. Every caller in this class
        /// discards the return value, so a failed push never stops a mail flow.
        /// </summary>
        public string SendPushNotification(ralroNor.ClassObj.Employee objEmployee, string regID, string body)
        {
            if (!string.IsNullOrWhiteSpace(regID))
            {
                // A new SettingsDAL is created per call. It supplies both the cloud flag checked
                // next and the insert that logs the push.
                SettingsDAL dal = new SettingsDAL();
                // Pushes are attempted only when the settings report a cloud app. Otherwise
                // control falls through to the same return used for a blank token, and no log row
                // is written.
                if (dal.GetIsCloudApp())
                {
                    try
                    {
                        string result = "";
                        // SendNotify_OneSignal catches WebException itself and returns its
                        // message. An HTTP failure therefore still reaches the insert below as the
                        // stored result, rather than landing in the catch block.
                        result = SendNotify_OneSignal(regID, body);

                        // The log row is written after the send, with the employee's code and
                        // name, the token, the response text and the message body. A null
                        // objEmployee throws here and ends in the "err" return.
                        dal.InsertPushNotificationDetails(objEmployee.EmployeeCode, objEmployee.EmployeeName, regID, result, body);

                        return result;
                    }
                    catch (Exception ex)
                    {
                        // Failures in this method are written to the console, not through
                        // writeLog.
                        System.Console.WriteLine(ex.ToString());
                        return "err";
                    }

                }
            }
            // Reached for a blank token or a non-cloud deployment. Nothing is sent and nothing is
            // recorded.
            return "Blank Device Token";
        }

        /// <summary>
        /// Posts one notification to the FCM legacy HTTP send endpoint and returns the raw response
        /// body. Nothing is caught here: a connection failure or a non-success status makes
        /// GetRequestStream or GetResponse throw WebException to the caller. Unlike
        /// SendNotify_OneSignal, the JSON is built by string concatenation.
        /// </summary>
        public string  SendNotify(string  regID, string body)
        {
            var SERVER_API_KEY = "<FCM_SERVER_KEY>";

            string response = "-1";
            // The legacy endpoint takes the server key in an Authorization header of the form
            // key=value. Headers.Add with one "name:value" string splits it into header name and
            // value.
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(@"https://fcm.googleapis.com/fcm/send");
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Headers.Add("Authorization:key=" + SERVER_API_KEY);
            httpWebRequest.Method = "POST";
            // The body must be written and the stream closed before GetResponse is called. The
            // using block's dispose completes the request body.
            using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
            {
                // For regID "abc" and body "Hi", the payload is {"to": "abc","notification": {...,
                // "body": "Hi", "sound": "default"},"priority":"high"}. Both values are spliced
                // into the text exactly as given.
                string json = "{\"to\": \"" + regID + "\",\"notification\": {\"title\": \"SmartOffice\",\"body\": \"" + body + "\",\"sound\": \"default\"},\"priority\":\"high\"}";
                
                streamWriter.Write(json);
                streamWriter.Flush();
            }

            // HttpWebRequest.GetResponse throws WebException for 4xx and 5xx statuses, so reaching
            // the reader means the server accepted the call.
            var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                response = streamReader.ReadToEnd();
            }
            return response;
        }

        /// <summary>
        /// Posts one notification addressed to a single OneSignal player id and returns the
        /// response body. If the request fails with a WebException, it returns that exception's
        /// message instead. The payload is built from an anonymous object and serialized by
        /// JavaScriptSerializer, so quotes or backslashes in body and regID are escaped into valid
        /// JSON.
        /// </summary>
        public string SendNotify_OneSignal(string regID, string body)
        {
            var SERVER_API_KEY = "<ONESIGNAL_APP_ID>";

            var httpWebRequest = WebRequest.Create("https://onesignal.com/api/v1/notifications") as HttpWebRequest;

            // ServicePointManager settings are process-wide. Assigning Tls12 here replaces the
            // protocol choice for every outgoing HTTPS connection the application opens
            // afterwards, not just this one.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Keep-alive lets later notifications to the same host reuse the open connection.
            httpWebRequest.KeepAlive = true;
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/json; charset=utf-8";
            httpWebRequest.Headers.Add("authorization", "Basic <ONESIGNAL_REST_API_KEY>");

            // JavaScriptSerializer comes from System.Web.Extensions. It turns the anonymous
            // object's property names directly into JSON keys.
            System.Web.Script.Serialization.JavaScriptSerializer serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            // Serializes to {"app_id":...,"contents":{"en":body},"include_player_ids":[regID]}.
            // For body "Leave approved" and regID "abc", contents.en is "Leave approved" and the
            // id array holds the single entry "abc".
            var obj = new
            {
                app_id = SERVER_API_KEY,
                contents = new
                {
                    en = body
                },
                include_player_ids = new string[] { regID }
            };

            var jSerialize = serializer.Serialize(obj);

            // The UTF-8 bytes match the charset declared in ContentType. Non-ASCII names in body
            // therefore arrive unchanged.
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(jSerialize);
            string response = null;
            // Only WebException is handled here. Anything else, such as a serializer or stream
            // exception, propagates to SendPushNotification, which turns it into "err".
            try
            {
                // The request body has to be written and its stream closed before GetResponse, or
                // the request never completes.
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(byteArray, 0, byteArray.Length);
                }

                // Disposing the response and its reader releases the connection back to the
                // keep-alive pool.
                using (var response1 = httpWebRequest.GetResponse() as HttpWebResponse)
                {
                    using (var reader = new StreamReader(response1.GetResponseStream()))
                    {
                        response = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                // On failure, the exception's message text becomes the return value, not the
                // server's error body. SendPushNotification stores that message as the result.
                response = ex.Message;
            }
            // Either the response text or the exception message is returned. Other exceptions
            // leave the method before this line.
            return response;
        }

        /// <summary>
        /// Tells an employee that a restricted-holiday request was approved or declined, by mail
        /// and push. ManagerId and EmployeeId must parse as Int32; otherwise Convert.ToInt32 throws
        /// FormatException before anything is sent. There is no multi-approver check here, unlike
        /// the leave, outdoor and regularization notices.
        /// </summary>
        public void SendRestrictedHolidayMailToEmployee(string ManagerId, string EmployeeId, string Remarks, Boolean IsApproved, DateTime FromDate)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // objEmployee is the approving manager and objEmployee1 the applicant. Most employee
            // notices in this class keep that pairing; SendMailOutDoor_Employee reverses it.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            string Body = "";


            // The body is a run of centered HTML tables: a bold heading, a greeting with the
            // decision word, a label/value detail table and a no-reply footer.
            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Restricted Holiday Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Leave Request has been " + (IsApproved ? "Approved" : "Declined") + ". Restricted Holiday Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";

            // The dd-MMM-yyyy format uses the current culture's abbreviated month names, so the
            // month text depends on the server's culture.
            Body += "<tr><td> Leave Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";

            Body += "<tr><td>Remarks:</td><td>" + Remarks + "</td></tr>";

            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            // GetMailSettingsDetails supplies the sender address, SMTP host, port, SSL flag,
            // display name and SMTP credentials used by the send call below.
            mailDetail = objSetting.GetMailSettingsDetails();

            #region Send Mail

             // Port must fit in Int16 (at most 32767), and EnableSSL must convert to bool.
             // Otherwise Convert throws and no mail is queued. The mail goes to the applicant's
             // Email with a subject ending in Approved or Declined.
             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, "Leave Application-" + (IsApproved ? "Approved" : "Declined"), Body, true);

            // FromDate is the only date available, so it fills both ends of the push text.
            string pushtext = "Your leave request from " + FromDate.ToString("dd-MMM-yyyy") + " to " + FromDate.ToString("dd-MMM-yyyy") + " has been " + (IsApproved ? "Approved" : "Declined");
            // The push targets the applicant's stored device token. A blank token or a non-cloud
            // setup makes SendPushNotification skip it without error.
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

            #endregion
        }

        /// <summary>
        /// Tells an employee the outcome of an attendance regularization. If
        /// IsValidateMultiApprover is true and an AttRegularize workflow applies, the employee is
        /// not mailed yet; the decision goes to SendMailToManager_AttRegularize with ManagerId as
        /// the approver, and that method mails the next level. When no level remains, it calls back
        /// here with the flag false, which ends the forwarding.
        /// </summary>
        public void SendAttRegularizeMailToEmployee(string ManagerId, string EmployeeId, DateTime FromDate, DateTime ToDate, string BeginTime, string Direction, string EmployeeRemarks, string ManagerRemarks, Boolean IsApproved,Boolean IsValidateMultiApprover=true)
        {

            if (IsValidateMultiApprover)
            {
                // Example: manager 12 approves and a workflow exists.
                // SendMailToManager_AttRegularize asks for the level above 12; if that yields
                // "20,", employee 20 gets the request. If it yields nothing, this method runs
                // again with ManagerId "0" and validation off, and mails the employee.
                if (IsMultiApproverExists("AttRegularize", EmployeeId))
                {
                    // An empty list is passed because the approver ids come from the workflow
                    // query. EmployeeRemarks travels as Remarks, and ManagerId becomes
                    // ApprovalManagerId.
                    SendMailToManager_AttRegularize("", EmployeeId, FromDate, ToDate, BeginTime, Direction, EmployeeRemarks, IsApproved, ManagerId);
                    return;
                }
            }
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // On the callback path ManagerId is "0". The approver row then shows whatever
            // GetEmployeeDetails returns for id 0.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            string Body = "";

            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Att Regularize Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Att Regularize Request has been " + (IsApproved ? "Approved" : "Declined") + ". Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";
            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";

            Body += "<tr><td>BeginTime:</td><td>" + BeginTime + "</td></tr>";
            Body += "<tr><td>Direction:</td><td>" + Direction + "</td></tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

            #region Send Mail

             // The subject ends in Approved or Declined from IsApproved. The mail goes to the
             // applicant's address.
             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, "Att Regularize Application-" + (IsApproved ? "Approved" : "Declined"), Body, true);

            // Both dates are formatted the same way as in the mail body.
            string pushtext = "Your Att Regularize request from " + FromDate.ToString("dd-MMM-yyyy") + " to " + ToDate.ToString("dd-MMM-yyyy") + " has been " + (IsApproved ? "Approved" : "Declined");
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);


            #endregion
        }

        /// <summary>
        /// Tells the applicant whether a travel request was approved or declined, by mail and push.
        /// Trip dates arrive as strings and are printed exactly as given, not reformatted like the
        /// DateTime-based notices. No multi-approver check is made here.
        /// </summary>
        public void SendTravelRequestMailToEmployee(string ManagerId, string EmployeeId, string TripName, string TripFromDate, string TripToDate, Boolean IsApproved)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            string Body = "";

            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Travel Request Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Travel Request has been " + (IsApproved ? "Approved" : "Declined") + ". Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";
            Body += "<tr><td> TripName </td><td>" + TripName + "</td> </tr>";
            // TripFromDate and TripToDate are not parsed, so any text the caller passes appears
            // verbatim in both the mail and the push.
            Body += "<tr><td> From Date </td><td>" + TripFromDate + "</td> </tr>";
            Body += "<tr><td> To Date</td><td>" + TripToDate + "</td> </tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

            #region Send Mail
          
            // Sent to the applicant (objEmployee1). The approver (objEmployee) appears only as the
            // Approver Name row.
            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, "Travel Request Application-" + (IsApproved ? "Approved" : "Declined"), Body, true);

            #region Sensd Push Notifiations

            // The push is built from the raw trip date strings and the decision word.
            string pushtext = "Your Travel Request request from " + TripFromDate + " to " + TripToDate + " has been " + (IsApproved ? "Approved" : "Declined");
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

            #endregion

            #endregion

        }

        #region Expense claim


        /// <summary>
        /// Tells the applicant the outcome of an expense claim, by mail and push. InvoiceAmount is
        /// an int printed with ToString, so 1500 shows as "1500" with no separators or currency. No
        /// multi-approver check is done here.
        /// </summary>
        public void SendExpenseClaimMailToEmployee(string ManagerId, string EmployeeId, string InvoiceNumber, int InvoiceAmount, string PayrollMonth, Boolean IsApproved)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            string Body = "";

            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Expense Claim Request Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Expense Claim Request has been " + (IsApproved ? "Approved" : "Declined") + ". Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";
            Body += "<tr><td> InvoiceNumber </td><td>" + InvoiceNumber + "</td> </tr>";
            // An int's ToString never shows decimals, so amounts with fractions must be rounded by
            // the caller before reaching this method.
            Body += "<tr><td> InvoiceAmount </td><td>" + InvoiceAmount.ToString() + "</td> </tr>";
            Body += "<tr><td> PayrollMonth</td><td>" + PayrollMonth + "</td> </tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

            #region Send Mail
         
            // This subject reads as a sentence ("Your Expense Claim Request has been - Approved"),
            // unlike the "Application-" subjects of the sibling notices.
            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, "Your Expense Claim Request has been - " + (IsApproved ? "Approved" : "Declined"), Body, true);

            #region Sensd Push Notifiations

            // The push names the invoice number, not the amount or the month.
            string pushtext = "Your Expense Claim for invoice number " + InvoiceNumber + " has been " + (IsApproved ? "Approved" : "Declined");
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

            #endregion

            #endregion

        }

        #endregion

        /// <summary>
        /// Tells an employee the outcome of a leave request, by mail, optional SMS and push. If
        /// IsCheckMultiApprover is true and a Leave workflow applies, it forwards to
        /// SendLeaveMailToManager with ManagerId as the approver. That method calls back with the
        /// flag false and ManagerId "0" when no level is left. The workflow check reads the id from
        /// objEmployeeLeaveEntry; the lookups below use the EmployeeId and ManagerId parameters.
        /// </summary>
        public void SendLeaveMailToEmployee(EmployeeLeaveEntry objEmployeeLeaveEntry, string EmployeeId,string ManagerId,Boolean IsCheckMultiApprover=true)
        {
            if(IsCheckMultiApprover)
            {
                if (IsMultiApproverExists("Leave", objEmployeeLeaveEntry.EmployeeId.ToString()))
                {
                    // Blank manager and notifier lists, balance and attachment are passed, so the
                    // recipients come from GetReportingManagerIds_MultiApproval for this approver.
                    SendLeaveMailToManager("", "", objEmployeeLeaveEntry, "", "",ManagerId);
                    return;
                }
            }
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();
            // LeaveTypeDAL is needed for the leave type code shown in the body and in the SMS.
            LeaveTypeDAL objLeaveType = new LeaveTypeDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            LeaveType objLeaveTypeDetail = new LeaveType();
            // LeaveTypeId must convert to Int32, or the method throws before any mail is sent.
            objLeaveTypeDetail = objLeaveType.GetLeaveTypeDetails(Convert.ToInt32(objEmployeeLeaveEntry.LeaveTypeId));

            string Body = "";

            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Leave Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Leave Request has been " + (objEmployeeLeaveEntry.IsApproved == 1 ? "Approved" : "Declined") + ". Leave Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";
            Body += "<tr><td> Leave Type</td><td>" + objLeaveTypeDetail.LeaveTypeCode + "</td> </tr>";
            // LeaveDate and ToDate must be convertible by Convert.ToDateTime. A string is parsed
            // with the current culture, and unreadable text throws FormatException.
            Body += "<tr><td> From Date</td><td>" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> To Date</td><td>" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";

            Body += "<tr><td>Remarks:</td><td>" + objEmployeeLeaveEntry.Remarks + "</td></tr>";

            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

            #region Send Mail

             // The mail is queued before the SMS setting is read, so a failure in the SMS step
             // does not prevent the mail.
             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, "Leave Application-" + (objEmployeeLeaveEntry.IsApproved == 1 ? "Approved" : "Declined"), Body, true);


            #region Send Push Notification
           
            Boolean IsSMSAlert = false;
            try
            {
                // Reads the IsSendSMSforLeave flag from MasterSettings. A missing setting or a
                // read error is treated as off rather than stopping the notice.
                IsSMSAlert = objSetting.GetSettingsScalerBool("MasterSettings", "IsSendSMSforLeave");
            }
            catch (Exception)
            {
                IsSMSAlert = false;
            }

            // An SMS is sent only when the flag is on and the leave type id is not 2. Type 2 is
            // excluded by id, whatever its code is.
            if (IsSMSAlert && objEmployeeLeaveEntry.LeaveTypeId != 2)
            {
                // The SMS wording uses the entry's LeaveApplicationStatus text and the approver's
                // name, rather than the IsApproved flag the mail uses.
                var message = objLeaveTypeDetail.LeaveTypeCode + " Leave from " + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).ToString("dd-MMM-yyyy") + " to " + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).ToString("dd-MMM-yyyy") + " has been " + objEmployeeLeaveEntry.LeaveApplicationStatus + " by " + objEmployee.EmployeeName;

                // The SMS goes to the applicant's ContactNo, with their employee code passed along
                // to CommonFunction.SendSMS_Async.
                CommonFunction.SendSMS_Async(objEmployee1.ContactNo, message, objEmployee1.EmployeeCode);
            }


            // Unlike the mail, the push prints LeaveDate and ToDate in their raw form and chooses
            // the decision word through Convert.ToBoolean instead of the == 1 test.
            string pushtext = "Your Leave request from " + objEmployeeLeaveEntry.LeaveDate + " to " + objEmployeeLeaveEntry.ToDate + " has been " + (Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved) ? "Approved" : "Declined");
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);
            #endregion

            #endregion

        }

        /// <summary>
        /// Tells an employee the outcome of an outdoor request, by mail and push. Here objEmployee
        /// is the applicant (EmployeeId) and objEmployee1 the approver (ManagerId), the reverse of
        /// the sibling notices. The greeting, recipient and push target all use objEmployee.
        /// Multi-approver forwarding works as in SendAttRegularizeMailToEmployee, but through
        /// SendMailToManager_OutDoor.
        /// </summary>
        public void SendMailOutDoor_Employee(string ManagerId, string EmployeeId, DateTime FromDate, DateTime ToDate, string Begintime, string Endtime, Boolean IsApproved, string Duration, string ManagerRemarks, Boolean IsValidateMultiApprover = true)
        {

            if (IsValidateMultiApprover)
            {
                // Forwarding happens only when an OutDoor workflow row exists for category 0 or
                // the employee's category.
                if (IsMultiApproverExists("OutDoor", EmployeeId))
                {
                    // Arguments map by position: blank list, dates and times, EmployeeId, blank
                    // OutDoorType, Duration, ManagerRemarks as Remarks, ManagerId as
                    // ApprovalManagerId, no notifiers and IsApproved. Because OutDoorType is
                    // blank, the approver mail shows no type row.
                    SendMailToManager_OutDoor("", FromDate, ToDate, Begintime, Endtime, EmployeeId, "", Duration, ManagerRemarks, ManagerId, "", IsApproved);
                    return;
                }
            }
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // The applicant's record supplies the greeting, the recipient address and the device
            // token.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            Employee objEmployee1 = new Employee();
            // The manager's record is used only for the Approver Name row.
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            string Body = "";

            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>OutDoor Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your OutDoor Request has been " + (IsApproved ? "Approved" : "Declined") + ". OutDoor Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";
            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";

            Body += "<tr><td> BeginTime</td><td>" + Begintime + "</td> </tr>";
            Body += "<tr><td> EndTime</td><td>" + Endtime + "</td> </tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee1.EmployeeName + "</td> </tr>";
            Body += "<tr><td> Manager Remarks</td><td>" + ManagerRemarks + "</td> </tr>";
            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

            #region Send Mail

             // Sent to objEmployee, the applicant, which matches the reversed naming in this
             // method.
             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee.Email, "OutDoor Application-" + (IsApproved ? "Approved" : "Declined"), Body, true);

            #region Sensd Push Notifiations

            string pushtext = "Your Out Door request from " + FromDate.ToString("dd-MMM-yyyy") + " to " + ToDate.ToString("dd-MMM-yyyy") + " has been " + (IsApproved ? "Approved" : "Declined");
            // The push goes to the applicant's device token.
            SendPushNotification(objEmployee, objEmployee.EmployeeDeviceToken, pushtext);

            #endregion

            #endregion

        }

        /// <summary>
        /// Mails each listed approver that an employee applied for a shift allowance.
        /// ReportingManagersMailIds is a comma-separated list of employee ids, not addresses. Each
        /// id is looked up for its email and notification flag. Only a portal login button is
        /// added; there are no approve links and no push.
        /// </summary>
        public void SendMailShiftAllowance_Manager(string ReportingManagersMailIds, string EmployeeId, string AttendanceDate, string Present,string Remarks)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // The applicant is looked up once, before the loop. Each recipient is looked up inside
            // it.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));


            // A null or empty list sends nothing, and the method returns silently.
            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                // Blank entries, such as the one after a trailing comma in "12,15,", are skipped
                // by the Trim test. A non-numeric entry throws FormatException and stops the
                // remaining sends.
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                        // Recipients with an empty Email, or whose IsRecieveNotification converts
                        // to false, get no mail.
                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Shift Allowance Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Shift Allowance. Shift Allowance Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";

                            Body += "<tr><td> Attendance Date</td><td>" + Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> Present</td><td>" + Present + "</td> </tr>";
                            Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";
                            Body += "</table>";
                            // Only the portal URL is used here. Cloud mode does not swap it the
                            // way the approval-link methods do.
                            string url = objSetting.GetApplicationURL();
                            if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            // Mail settings are read again for every recipient inside the loop.
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // AttendanceDate is a string parsed with Convert.ToDateTime for both
                            // the subject and the body row.
                            string Subject = "Shift Allowance Date " + Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy");

                             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);


                            #endregion
                        }
                    }
                }
            }


        }



        /// <summary>
        /// Mails each reviewer id in ReviewerIds that an employee raised a helpdesk request,
        /// showing the description and status. The skip rules match the other list methods: blank
        /// ids, empty emails and recipients with notifications off are passed over. No links or
        /// push are sent.
        /// </summary>
        public void SendTicketToReviewer_Manager(string ReviewerIds, string EmployeeId, string TicketDescription,string TicketStatus)
        {



            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));


            // Nothing is sent for a null or empty reviewer list.
            if (!string.IsNullOrEmpty(ReviewerIds))
            {
                foreach (string EmpId in ReviewerIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                        // The same recipient filter as the other list methods: a non-empty email
                        // and notifications enabled.
                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Helpdesk Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has raised the request. Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";

                            // TicketDescription is shown under the label Remarks.
                            Body += "<tr><td> Remarks - </td><td>" + TicketDescription + "</td> </tr>";
                            Body += "<tr><td> TicketStatus - </td><td>" + TicketStatus + "</td> </tr>";
                            Body += "</table>";

                        
                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The subject is fixed, so separate tickets cannot be told apart by
                            // subject alone.
                            string Subject = "Helpdesk Ticket Raised ";

                           CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);


                            #endregion
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Mails each listed approver a leave encashment request with the employee's code and name,
        /// the leave type name, the days and the remarks. When an approval URL is known, the mail
        /// carries Approve and Decline links. Otherwise it gets a portal login button, and with
        /// neither URL there is no link. No push is sent.
        /// </summary>
        public void SendMailEmployeeLeaveEncash_Manager(string ReportingManagersMailIds, string EmployeeId, string LeaveTypeId, string  EncashLeaveBalance,string EmployeeRemarks,int EmpLeaveEncashRequestId)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();
            LeaveTypeDAL objLeaveType = new LeaveTypeDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            LeaveType objLeaveTypeDetail = new LeaveType();
            // The leave type is read once, before the loop, using its full name (LeaveTypeName)
            // rather than its code.
            objLeaveTypeDetail = objLeaveType.GetLeaveTypeDetails(Convert.ToInt32(LeaveTypeId));

            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));

                        

                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";
                         

                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Leave Encashment Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Leave Encashment.  Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";
                            
                            Body += "<tr><td> EmployeeCode</td><td>" + objEmployee.EmployeeCode + "</td> </tr>";
                            Body += "<tr><td> EmployeeName</td><td>" + objEmployee.EmployeeName + "</td> </tr>";

                            Body += "<tr><td> LeaveType</td><td>" + objLeaveTypeDetail.LeaveTypeName + "</td> </tr>";
                            Body += "<tr><td> Number of days</td><td>" + EncashLeaveBalance + "</td> </tr>";
                            Body += "<tr><td> Remarks</td><td>" + EmployeeRemarks + "</td> </tr>";


                            Body += "</table>";

                            // Both URLs come from settings first. An empty approval URL is what
                            // makes the login-button branch below run.
                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            // In cloud mode both values are replaced by ESSWebUrl and
                            // MainApplicationWebUrl whatever the settings hold. The
                            // Approve/Decline branch is then chosen whenever ESSWebUrl is
                            // non-blank.
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                // For request id 42, the approve link ends in
                                // ?EmpLeaveEncashRequestId=42&ManagerRemarks=&IsApproved=1, and
                                // the decline link differs only in IsApproved=0. ManagerRemarks is
                                // always sent empty from here.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/ApproveDeclineEnployeeLeaveEncashment?EmpLeaveEncashRequestId=" + EmpLeaveEncashRequestId.ToString() + "&ManagerRemarks=&IsApproved=1";
                                string DeclineURL = ApprovalURL + "/ManagerDetail/ApproveDeclineEnployeeLeaveEncashment?EmpLeaveEncashRequestId=" + EmpLeaveEncashRequestId.ToString() + "&ManagerRemarks=&IsApproved=0";


                                if (objSetting.GetIsCloudApp())
                                {
                                    // Cloud links append the session's DBName as APIAccoutName.
                                    // This needs HttpContext.Current with a DBName entry;
                                    // otherwise the ToString call throws NullReferenceException
                                    // and no mail goes to this or any later recipient.
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }

                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                // Fallback when no approval URL exists: a plain login button to
                                // the portal.
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            string Subject = "Leave  Encashment";

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);
                            

                            #endregion
                        }
                    }
                }
            }
        }





        //Restricted holiday
        public void SendMailResitrictedHoliday_Manager(string ReportingManagersMailIds, string EmployeeId,string RestrcitedHoliday,DateTime FromDate, string  Remarks)
        {
            // Notifies each listed approver of a restricted-holiday application by mail and push,
            // with no approve links. Entries are tested with IsNullOrWhiteSpace, which skips the
            // same blank items as the Trim test used elsewhere.
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            

            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    // Whitespace-only entries are skipped. Any other entry must parse as Int32.
                    if (!string.IsNullOrWhiteSpace(EmpId))
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));

                     

                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Restricted Holiday Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Restricted Holiday. Restricted Holiday Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";

                            // Only the text before the first '(' is shown, so "Name (extra)"
                            // displays as "Name ". A value without '(' is shown whole, because
                            // Split returns it as the only element. The subject below uses the
                            // full string.
                            Body += "<tr><td>Restricted Holiday:</td><td>" + RestrcitedHoliday.Split('(')[0] + "</td></tr>";
                            Body += "<tr><td>Restricted Holiday Date:</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td></tr>";

                            Body += "<tr><td>Remarks:</td><td>" + Remarks + "</td></tr>";
                     


                            Body += "</table>";
                           

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The subject keeps the unsplit holiday text, including any bracketed
                            // part.
                            string Subject = "Restricted Holiday - " + RestrcitedHoliday;

                           CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                            #region Sensd Push Notifiations

                            string pushtext = objEmployee.EmployeeName + " has applied for the Restricted Holiday Date-" + FromDate.ToString("dd-MMM-yyyy");
                            // The push names the applicant and the holiday date, and goes to each
                            // approver's device.
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion

                            #endregion
                        }
                    }
                }
            }
        }


        //cancel leave start
        public void SendMailCancelEmployeeLeave_Manager(string ReportingManagersMailIds, string EmployeeId, string AppliedDate ,string Remarks,int EmployeeLeaveEntryId)
        {
            // Notifies each listed approver that an employee asked to cancel a leave entry, by
            // mail and push. The remarks table appears only when Remarks has text. Approve and
            // Decline links target EmployeeLeaveCalcelationApproveDecline for the entry id. This
            // body ends without the no-reply footer.
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));


            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(EmpId))
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));



                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Cancel Leave Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />"+ objEmployee.EmployeeName + " has applied cancel leave Request for " + AppliedDate + ".</td></tr></table>";
                            // Empty or whitespace Remarks leave the details table out completely.
                            if(!string.IsNullOrWhiteSpace(Remarks))
                            {
                                Body += "<table align='center'>";
                                Body += "<tr><td>Remarks:</td><td>" + Remarks + "</td></tr>";
                                Body += "</table>";
                            }
                            // URL selection, cloud override and the login fallback work as in the
                            // encashment notice.
                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the OutDoor Request.</td></tr></table>";
                              
                                // The approve link carries the entry id, the applicant's
                                // EmployeeId, IsApproved=1 and the recipient's login fields.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeLeaveCalcelationApproveDecline?EmployeeLeaveEntryId=" + EmployeeLeaveEntryId.ToString() +
                               "&EmployeeId=" + EmployeeId + "&IsApproved=1&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                                // The decline link carries only the entry id, an empty
                                // ManagerRemarks and IsApproved=0.
                                string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeLeaveCalcelationApproveDecline?EmployeeLeaveEntryId=" + EmployeeLeaveEntryId.ToString() +
                              "&ManagerRemarks=&IsApproved=0";

                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }
                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The subject names the applicant, so each recipient sees who is
                            // cancelling.
                            string Subject = objEmployee.EmployeeName + " wants to cancel their leave entry !";

                          CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                            #region Sensd Push Notifiations

                            string pushtext = objEmployee.EmployeeName + "has applied cancel leave Request for " + AppliedDate + " .";
                            // The push text uses the AppliedDate string as passed.
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion

                            #endregion
                        }
                    }
                }
            }
        }
        //cancel leave end


        #region Employee Expense Main

        public void SendMailEmployeeExpenseMail_Manager(string EmployeeExpenseClaimId, int EmployeeId, string ReportingManagersMailIds, string EmployeeRemarks, string ExpenseSubCategory, int Amount, DateTime InvoiceDate, string InvoiceNumber,string PayrollMonth)
        {
            // Notifies approvers of a new expense claim. It first asks
            // GetReportingManagerIds_MultiApproval for the first-level approvers. If an
            // ExpenseClaim workflow applies but yields no ids, it returns without sending
            // anything. If ids come back, they replace the caller's list. Each recipient gets the
            // details, Approve/Decline links or a login button, and a push.
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            
            // ManagerId "0" means nobody has approved yet, which selects the lowest enabled
            // workflow level.
            string MultiApproverIds = GetReportingManagerIds_MultiApproval(EmployeeId.ToString(), "0", "ExpenseClaim");

            // Example: the workflow enables Primary, but employee 7 has no primary manager rows.
            // The id list is empty, so this method notifies nobody, not even the caller's listed
            // managers.
            if(IsMultiApproverExists("ExpenseClaim",EmployeeId.ToString()) && string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                //No Approvers Found
                return;
            }
            // Example: the workflow returns "12,15,", so the caller's list is ignored and only 12
            // and 15 are mailed.
            if(!string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                ReportingManagersMailIds = MultiApproverIds;
            }

            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(EmpId))
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));



                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Expense Claim Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for Expense Claim. Expense Claim Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";

                            
                            Body += "<tr><td>ExpenseSubCategory:</td><td>" + ExpenseSubCategory + "</td></tr>";
                            Body += "<tr><td>Amount:</td><td>" + Amount.ToString() + "</td></tr>";
                          
                            Body += "<tr><td>InvoiceDate:</td><td>" + InvoiceDate.ToString("dd-MMM-yyyy") + "</td></tr>";
                           
                            Body += "<tr><td>Remarks:</td><td>" + EmployeeRemarks + "</td></tr>";
                            Body += "</table>";

                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the OutDoor Request.</td></tr></table>";
                                // Both links carry the claim id, employee id, invoice number,
                                // amount, payroll month, the recipient's id as ManagerId and the
                                // recipient's login fields. They differ only in IsApproved.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeExpenseClaimApprovedDeclined?EmployeeExpenseClaimId=" + EmployeeExpenseClaimId +
                              "&EmployeeId=" + EmployeeId.ToString() + "&InvoiceNumber=" + InvoiceNumber + "&InvoiceAmount=" + Amount.ToString() + "&PayrollMonth=" + PayrollMonth + "&IsApproved=1&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                                string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeExpenseClaimApprovedDeclined?EmployeeExpenseClaimId=" + EmployeeExpenseClaimId +
                              "&EmployeeId=" + EmployeeId.ToString() + "&InvoiceNumber=" + InvoiceNumber + "&InvoiceAmount=" + Amount.ToString() + "&PayrollMonth=" + PayrollMonth + "&IsApproved=0&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;


                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }

                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            string Subject = "Expense Claim Application InvoiceNumber - " + InvoiceNumber;

                            // One mail per recipient, with the invoice number in the subject.
                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                            #region Sensd Push Notifiations

                            // The push shows the invoice date, not the amount.
                            string pushtext = objEmployee.EmployeeName + " has applied for the Expense Claim Date-" + InvoiceDate.ToString("dd-MMM-yyyy");
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion

                            #endregion
                        }
                    }
                }
            }
        }




        #endregion

        /// <summary>
        /// Notifies approvers of a travel request by mail and push. The applicant's name comes from
        /// the EmployeeName parameter, not from a lookup. Approve and Decline links call
        /// EmployeeTravelRequestApprovedDeclined with the request id, trip name, employee id,
        /// dates, the recipient's id and login fields. No multi-approver lookup is made.
        /// </summary>
        public void SendMailEmployeeTravelRequest_Manager(string EmployeeTravelRequestID, string EmployeeId, string FromDate, string ToDate, string EmployeeName, string EmployeeCode, string ReportingManagersMailIds, string TripName, string TripFromDate, string TripToDate, string TripDescription, string Amount)
        {
            SettingsDAL objSetting = new SettingsDAL();
            EmployeeDAL objDal = new EmployeeDAL();

            // Nothing is sent for a null or empty list.
            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(EmpId))
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));



                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Travel Request Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + EmployeeName + " has applied for Travel Request. Travel Request Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";

                            Body += "<tr><td>TripName:</td><td>" + TripName + "</td></tr>";
                            Body += "<tr><td>TripFromDate:</td><td>" + TripFromDate + "</td></tr>";

                            Body += "<tr><td>TripToDate:</td><td>" + TripToDate + "</td></tr>";

                            Body += "<tr><td>TripDescription:</td><td>" + TripDescription + "</td></tr>";
                            Body += "<tr><td>Amount:</td><td>" + Amount + "</td></tr>";
                            
                            Body += "</table>";

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";

                            // URL selection, the cloud override and the session DBName suffix
                            // follow the same pattern as the other approver notices.
                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the OutDoor Request.</td></tr></table>";

                                // FromDate and ToDate go into the links as given. The mail body
                                // shows TripFromDate and TripToDate instead.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeTravelRequestApprovedDeclined?EmployeeTravelRequestID=" + EmployeeTravelRequestID +
                               "&TripName=" + TripName + "&EmployeeId=" + EmployeeId + "&FromDate=" + FromDate + "&ToDate=" + ToDate + "&IsApproved=1&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                                string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeTravelRequestApprovedDeclined?EmployeeTravelRequestID=" + EmployeeTravelRequestID +
                               "&TripName=" + TripName + "&EmployeeId=" + EmployeeId + "&FromDate=" + FromDate + "&ToDate=" + ToDate + "&IsApproved=0&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;

                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }
                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The trip name in the subject distinguishes concurrent requests.
                            string Subject = "Travel Request Application TripName - " + TripName;

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                            #region Sensd Push Notifiations

                            // The push is built from the passed name and the raw trip date
                            // strings.
                            string pushtext = EmployeeName + " has applied for the Travel Request-" + TripName + " from " + TripFromDate + " to " + TripToDate;
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion

                            #endregion
                        }
                    }
                }
            }


        }




        

        /// <summary>
        /// Mails one approver about an attendance override, with Approve/Decline links or a login
        /// button. The whole ReportingManagersMailIds string goes to Convert.ToInt32, so it must
        /// hold exactly one id; "12,15" throws FormatException. No push is sent.
        /// </summary>
        public void SendMailToManager_AttendanceOverride(string ReportingManagersMailIds, string EmployeeId, DateTime AttendanceDateTime, string AttStatus, string Remarks)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));


            // An empty string skips everything. A null value is not equal to "", so it continues,
            // and Convert.ToInt32(null) returns 0, looking up employee id 0.
            if (ReportingManagersMailIds != "")
            {




                Employee objEmployee1 = new Employee();
                // This is the single recipient; there is no loop in this method.
                objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(ReportingManagersMailIds));


                if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                {
                    #region Send Mail

                    string Body = "";


                    Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Attendance Regularization Application:</b> </td></tr></table>";
                    Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                            "<tr><td><hr /></td></tr>" +
                            "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                           "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Attendance Regularization. Attendance Regularization Details are as Below<br /><br /></td></tr></table>";
                    Body += "<table align='center'>";
                    Body += "<tr><td> EmployeeCode </td><td>" + objEmployee.EmployeeCode + "</td></tr>";
                    Body += "<tr><td> EmployeeName</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
                    // The body shows the date as dd-MMM-yyyy. The links below use the numeric
                    // yyyy-MM-dd form.
                    Body += "<tr><td> Attendance Date</td><td>" + AttendanceDateTime.ToString("dd-MMM-yyyy") + "</td> </tr>";
                    Body += "<tr><td> Status</td><td>" + AttStatus + "</td> </tr>";
                    Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";

                    Body += "</table>";

                    string ApprovalURL = objSetting.GetMailApprovalURL();
                    string url = objSetting.GetApplicationURL();
                    if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                    if (!string.IsNullOrWhiteSpace(ApprovalURL))
                    {
                        // The links carry the applicant id, the numeric date, AttStatus, the
                        // recipient id as ManagerId and login fields. They differ only in
                        // IsApproved.
                        string ApproveURL = ApprovalURL + "/ManagerDetail/AttOverrideApprovedDeclined?EmployeeId=" + objEmployee.EmployeeId + "&AttendanceDate=" + AttendanceDateTime.ToString("yyyy-MM-dd") + "&AttStatus=" + AttStatus + "&IsApproved=1&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                        string DeclineURL = ApprovalURL + "/ManagerDetail/AttOverrideApprovedDeclined?EmployeeId=" + objEmployee.EmployeeId + "&AttendanceDate=" + AttendanceDateTime.ToString("yyyy-MM-dd") + "&AttStatus=" + AttStatus + "&IsApproved=0&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;

                        if (objSetting.GetIsCloudApp())
                        {
                            ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                            DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                        }

                        Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                    }
                    else if (!string.IsNullOrWhiteSpace(url))
                    {
                        Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                        Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                    }

                    Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                    Maildetail mailDetail = new Maildetail();
                    mailDetail = objSetting.GetMailSettingsDetails();
                    // The subject shows the attendance date in the readable format.
                    string Subject = "Attendance Override For " + AttendanceDateTime.ToString("dd-MMM-yyyy");

                    CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                    #endregion
                }
            }
        }





        /// <summary>
        /// Notifies approvers of an attendance regularization and runs its multi-level escalation.
        /// ApprovalManagerId "0" (the default) means a fresh request; any other value is the
        /// manager who just approved, and the next level above them is looked up. If a workflow
        /// applies but no level is found, only the employee notice is sent. Notifiers get the same
        /// mail, links included, after the approvers.
        /// </summary>
        public void SendMailToManager_AttRegularize(string ReportingManagersMailIds, string EmployeeId, DateTime FromDate, DateTime ToDate, string BeginTime, string Direction, string Remarks, Boolean IsApproved, string ApprovalManagerId = "0", string NotifierMailIds = "")
        {


            // Every "$$" in Remarks becomes a space before use, so both the approver and notifier
            // mails show the replaced text.
            if (!string.IsNullOrWhiteSpace(Remarks)) { Remarks = Remarks.Replace("$$", " "); }

            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // The applicant is looked up once and used in every recipient's body and links.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            /* Condition to check multi approver existence Start */

            string MultiApproverIds = GetReportingManagerIds_MultiApproval(EmployeeId.ToString(), ApprovalManagerId, "AttRegularize");

            // This covers both a fresh request with no configured approvers and an approval by the
            // top level. Either way the employee notice is sent with IsApproved as passed.
            if (IsMultiApproverExists("AttRegularize", EmployeeId.ToString()) && string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                // ManagerId "0" and empty ManagerRemarks go to the employee notice. The false flag
                // stops it from forwarding back here.
                SendAttRegularizeMailToEmployee("0", EmployeeId, FromDate, ToDate, BeginTime, Direction, Remarks, "", IsApproved, false);
                return;
            }
            // Workflow ids replace the caller's list. Without a workflow, the caller's list is
            // used as given.
            if (!string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                ReportingManagersMailIds = MultiApproverIds;
            }
            /* Condition to check multi approver existence End */


            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                // Each non-blank id is looked up, then filtered by email and notification flag.
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Attendance Regularization Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Attendance Regularization. Attendance Regularization Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";
                            Body += "<tr><td> EmployeeCode </td><td>" + objEmployee.EmployeeCode + "</td></tr>";
                            Body += "<tr><td> EmployeeName</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
                            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";

                            Body += "<tr><td> Begin Time</td><td>" + BeginTime + "</td> </tr>";
                            Body += "<tr><td> Direction</td><td>" + Direction + "</td> </tr>";

                            Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";


                            Body += "</table>";

                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the OutDoor Request.</td></tr></table>";
                                // For employee 7, BeginTime "09:30" and Direction "In", the
                                // approve link carries EmployeeId=7, both dates in yyyy-MM-dd
                                // form, Time=09:30, Direction=In, IsApproved=1, the recipient's id
                                // as ManagerId and the recipient's login fields.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeAttRegularizeApprovedDeclined?EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + FromDate.ToString("yyyy-MM-dd") + "&ToDate=" + ToDate.ToString("yyyy-MM-dd") +
                               "&Time=" + BeginTime + "&Direction=" + Direction + "&IsApproved=1&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                                string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeAttRegularizeApprovedDeclined?EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + FromDate.ToString("yyyy-MM-dd") + "&ToDate=" + ToDate.ToString("yyyy-MM-dd") +
                              "&Time=" + BeginTime + "&Direction=" + Direction + "&IsApproved=0&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;


                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }
                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The subject gives the date range in the readable format.
                            string Subject = "Attendance Regularization From " + FromDate.ToString("dd-MMM-yyyy") + " To " + ToDate.ToString("dd-MMM-yyyy");

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                            #region Sensd Push Notifiations

                            string pushtext = objEmployee.EmployeeName + " has applied for the Attendance Regularize Date-" + FromDate.ToString("dd-MMM-yyyy");
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion

                            #endregion
                        }
                    }
                }
            }

            //Send Mail To Notifer Email Ids
            if (!string.IsNullOrEmpty(NotifierMailIds))
            {
                // Notifiers are looked up by id and get the same mail as approvers. Their links
                // carry their own id and login fields. No push is sent to them.
                foreach (string EmpId in NotifierMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        // A non-numeric notifier id throws here, after the approver mails were
                        // already queued.
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";

                            #region Mail Body
                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Attendance Regularization Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Attendance Regularization. Attendance Regularization Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";
                            Body += "<tr><td> EmployeeCode </td><td>" + objEmployee.EmployeeCode + "</td></tr>";
                            Body += "<tr><td> EmployeeName</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
                            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";

                            Body += "<tr><td> Begin Time</td><td>" + BeginTime + "</td> </tr>";
                            Body += "<tr><td> Direction</td><td>" + Direction + "</td> </tr>";

                            Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";


                            Body += "</table>";

                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the OutDoor Request.</td></tr></table>";
                                // The links are identical in form to the approver links above,
                                // built for the notifier's record.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeAttRegularizeApprovedDeclined?EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + FromDate.ToString("yyyy-MM-dd") + "&ToDate=" + ToDate.ToString("yyyy-MM-dd") +
                               "&Time=" + BeginTime + "&Direction=" + Direction + "&IsApproved=1&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                                string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeAttRegularizeApprovedDeclined?EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + FromDate.ToString("yyyy-MM-dd") + "&ToDate=" + ToDate.ToString("yyyy-MM-dd") +
                              "&Time=" + BeginTime + "&Direction=" + Direction + "&IsApproved=0&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;


                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }
                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            #endregion

                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            string Subject = "Attendance Regularization From " + FromDate.ToString("dd-MMM-yyyy") + " To " + ToDate.ToString("dd-MMM-yyyy");

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);
                            #endregion
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mails each approver id in the list about an overtime claim, showing actual and applied
        /// OT, with a portal login button. There are no approve links and no push. The list must
        /// not be null, because foreach over null throws NullReferenceException.
        /// </summary>
        public void SendMailToManager_OTClaim(List<string> ReportingManagersMailIds, string EmployeeId, string AttendanceDate, string ActualOT, string AppliedOT, string Remarks)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));


            // Items are taken from a List rather than a split string, but blank items are still
            // skipped by the Trim test.
            foreach (string EmpId in ReportingManagersMailIds)
            {
                if (EmpId.Trim() != "")
                {
                    Employee objEmployee1 = new Employee();
                    objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                    if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                    {
                        #region Send Mail

                        string Body = "";


                        Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>OT Claim Application:</b> </td></tr></table>";
                        Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                "<tr><td><hr /></td></tr>" +
                                "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                               "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the OutDoor. OutDoor Details are as Below<br /><br /></td></tr></table>";
                        Body += "<table align='center'>";

                        // AttendanceDate is a string that Convert.ToDateTime must be able to
                        // parse.
                        Body += "<tr><td> Attendance Date</td><td>" + Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                        Body += "<tr><td> ActualOT</td><td>" + ActualOT + "</td> </tr>";
                        Body += "<tr><td> AppliedOT</td><td>" + AppliedOT + "</td> </tr>";
                        Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";

                        Body += "</table>";



                        // Only the portal URL is used, and there is no cloud override.
                        string url = objSetting.GetApplicationURL();

                        if (!string.IsNullOrWhiteSpace(url))
                        {
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                            Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                        }

                        Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                        Maildetail mailDetail = new Maildetail();
                        mailDetail = objSetting.GetMailSettingsDetails();
                        string Subject = "OT Claim Date " + Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy");

                       CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);


                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Notifies approvers of an outdoor request and runs its multi-level escalation, as
        /// SendMailToManager_AttRegularize does for regularizations. IsApproved is used only when
        /// the request falls back to the employee notice. The HideOutdoorType option controls
        /// whether the type row appears. Notifiers get details without links, footer or push.
        /// </summary>
        public void SendMailToManager_OutDoor(string ReportingManagersMailIds, DateTime FromDate, DateTime ToDate, string Begintime, string Endtime, string EmployeeId, string OutDoorType, string Duration, string Remarks, string ApprovalManagerId = "0", string NotifierMailIds = "", Boolean IsApproved = true)
        {
            // Every "$$" in Remarks becomes a space before the body and the links are built.
            if (!string.IsNullOrWhiteSpace(Remarks)) { Remarks = Remarks.Replace("$$", " "); }
            EmployeeDAL objDal = new EmployeeDAL();
            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            SettingsDAL objSetting = new SettingsDAL();

            /* Hide OutdoorType Start */

            Boolean IsHideOutdoorType = Convert.ToBoolean(objSetting.LoadVisibleInvisibleOption("HideOutdoorType"));

            /* Hide OutdoorType End */

            /* Condition to check multi approver existence Start */
            string MultiApproverIds = GetReportingManagerIds_MultiApproval(EmployeeId.ToString(), ApprovalManagerId, "OutDoor");


            // With a workflow and no further approvers, only the employee notice is sent and this
            // method stops.
            if (IsMultiApproverExists("OutDoor", EmployeeId) && string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                // The fallback passes ManagerId "0", Duration "0" and Remarks as ManagerRemarks.
                // The false flag stops SendMailOutDoor_Employee from forwarding back here.
                SendMailOutDoor_Employee("0", EmployeeId, FromDate, ToDate, Begintime, Endtime, IsApproved, "0", Remarks, false);
                return;
            }
            // Workflow ids replace the caller's list.
            if (!string.IsNullOrWhiteSpace(MultiApproverIds))
            {
                ReportingManagersMailIds = MultiApproverIds;
            }
            /* Condition to check multi approver existence End */

            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));

                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>OutDoor Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the OutDoor. OutDoor Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";
                            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";

                            Body += "<tr><td> BeginTime</td><td>" + Begintime + "</td> </tr>";
                            Body += "<tr><td> EndTime</td><td>" + Endtime + "</td> </tr>";

                            // The OutDoorType row appears only when the HideOutdoorType option is
                            // off and a type was given. The Remarks row appears only when remarks
                            // exist.
                            if (!IsHideOutdoorType && !string.IsNullOrWhiteSpace(OutDoorType))
                            {
                                Body += "<tr><td> OutDoorType</td><td>" + OutDoorType + "</td> </tr>";
                            }

                            if (!string.IsNullOrWhiteSpace(Remarks))
                            {
                                Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";
                            }

                            Body += "</table>";

                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            // In cloud mode ESSWebUrl and MainApplicationWebUrl replace the
                            // configured URLs.
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the OutDoor Request.</td></tr></table>";
                                // Each free-text value here goes through HttpUtility.UrlEncode, so
                                // Remarks "late & early" becomes late+%26+early and stays one
                                // parameter. Both links set ApplicableSession=All and differ only
                                // in Status.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/OutDoorApprovedDeclined?eMail=" + HttpUtility.UrlEncode(objEmployee.Email) +
                                "&Duration=" + HttpUtility.UrlEncode(Duration) + "&Remarks=" + HttpUtility.UrlEncode(Remarks) + "&BeginTime=" + HttpUtility.UrlEncode(Begintime) + "&EndTime=" + HttpUtility.UrlEncode(Endtime) + "&LoginName=" + HttpUtility.UrlEncode(objEmployee1.LoginName) + "&LoginPassword=" + HttpUtility.UrlEncode(objEmployee1.LoginPassword) + "&EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + FromDate.ToString("yyyy-MM-dd") + "&ToDate=" + ToDate.ToString("yyyy-MM-dd") + "&Status=Approved&ApplicableSession=All&OutDoorType=" + HttpUtility.UrlEncode(OutDoorType) + "&ManagerId=" + objEmployee1.EmployeeId;
                                string DeclineURL = ApprovalURL + "/ManagerDetail/OutDoorApprovedDeclined?eMail=" + HttpUtility.UrlEncode(objEmployee.Email) +
                                "&Duration=" + HttpUtility.UrlEncode(Duration) + "&Remarks=" + HttpUtility.UrlEncode(Remarks) + "&BeginTime=" + HttpUtility.UrlEncode(Begintime) + "&EndTime=" + HttpUtility.UrlEncode(Endtime) + "&LoginName=" + HttpUtility.UrlEncode(objEmployee1.LoginName) + "&LoginPassword=" + HttpUtility.UrlEncode(objEmployee1.LoginPassword) + "&EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + FromDate.ToString("yyyy-MM-dd") + "&ToDate=" + ToDate.ToString("yyyy-MM-dd") + "&Status=Declined&ApplicableSession=All&OutDoorType=" + HttpUtility.UrlEncode(OutDoorType) + "&ManagerId=" + objEmployee1.EmployeeId;


                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }

                                // These buttons are labelled Approved and Declined rather than
                                // Approve and Decline.
                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approved</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Declined</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            string Subject = "OutDoor Plan From " + FromDate.ToString("dd-MMM-yyyy") + " To " + ToDate.ToString("dd-MMM-yyyy");

                            #region Send Mail

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);

                            #endregion

                            #region Sensd Push Notifiations

                            string pushtext = objEmployee.EmployeeName + " has applied for the OutDoor request from-" + FromDate.ToString("dd-MMM-yyyy") + " to-" + ToDate.ToString("dd-MMM-yyyy");
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion
                            #endregion
                        }
                    }
                }
            }

            /* To Send Mail To Notifier Email Ids Start*/

            if (!string.IsNullOrEmpty(NotifierMailIds))
            {
                // Notifier ids are looked up and filtered like approvers, but their mail has only
                // the detail table.
                foreach (string EmpId in NotifierMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));

                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";
                            #region Mail Body
                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>OutDoor Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the OutDoor. OutDoor Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";
                            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";

                            Body += "<tr><td> BeginTime</td><td>" + Begintime + "</td> </tr>";
                            Body += "<tr><td> EndTime</td><td>" + Endtime + "</td> </tr>";
                            // The type and remarks rows follow the same conditions as in the
                            // approver mail.
                            if (!IsHideOutdoorType && !string.IsNullOrWhiteSpace(OutDoorType))
                            {
                                Body += "<tr><td> OutDoorType</td><td>" + OutDoorType + "</td> </tr>";
                            }
                            if (!string.IsNullOrWhiteSpace(Remarks))
                            {
                                Body += "<tr><td> Remarks</td><td>" + Remarks + "</td> </tr>";
                            }

                            Body += "</table>";
                            // The notifier body ends after the detail table, with no link section
                            // and no footer.
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            string Subject = "OutDoor Plan From " + FromDate.ToString("dd-MMM-yyyy") + " To " + ToDate.ToString("dd-MMM-yyyy");



                            #endregion
                            #region Send Mail

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body,true);

                            #endregion

                            #endregion
                        }
                    }
                }
            }

            /* To Send Mail To Notifier Email Ids End*/
        }

        /// <summary>
        /// Mails each listed approver a comp-off grant request with the employee code, name, date
        /// range, total and reason, plus Approve/Decline links or a login button, and a push. No
        /// multi-approver lookup is done, and the body has no greeting line.
        /// </summary>
        public void SendCompOffGrantMailToManager(string ReportingManagersMailIds, string NotifierMailIds, string EmployeeId, DateTime MainFromDate, DateTime MainToDate, string Remarks, String TotalCompOff)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            SettingsDAL objSetting = new SettingsDAL();





            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                        // The recipient filter is the same as elsewhere: a non-empty email and
                        // notifications enabled.
                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            // The heading table is followed directly by the detail table. There is
                            // no "Dear" greeting in this mail.
                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Comp Off Grant Application:</b> </td></tr></table>";
                            Body += " <table align='center'  border='0' cellspacing='0' cellpadding='0'>";
                            Body += "<tr><td> Leave Type</td><td>Comp Off</td></tr>";
                            Body += "<tr><td> EmployeeCode</td><td>" + objEmployee.EmployeeCode + "</td> </tr>";
                            Body += "<tr><td> EmployeeName</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
                            Body += "<tr><td> From Date</td><td>" + MainFromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date</td><td>" + MainToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> Total CompOff</td><td>" + TotalCompOff + "</td> </tr>";
                            Body += "<tr><td> Reason </td><td>" + Remarks + "</td> </tr>";
                            Body += "</table>";

                            string ApprovalURL = objSetting.GetMailApprovalURL();
                            string url = objSetting.GetApplicationURL();
                            if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                            if (!string.IsNullOrWhiteSpace(ApprovalURL))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the Comp Off Grant Application.</td></tr></table>";
                                // The links send MainFromDate as WOP_HPDate and TotalCompOff as
                                // LeaveStatus, with IsApproved as true or false. MainToDate is not
                                // included.
                                string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeCompOffAccrualApprovedDeclined?EmployeeId=" + EmployeeId + "&WOP_HPDate=" + MainFromDate.ToString("yyyy-MM-dd") + "&IsApproved=true&LeaveStatus=" + TotalCompOff + "&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;
                                string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeCompOffAccrualApprovedDeclined?EmployeeId=" + EmployeeId + "&WOP_HPDate=" + MainFromDate.ToString("yyyy-MM-dd") + "&IsApproved=false&LeaveStatus=" + TotalCompOff + "&ManagerId=" + objEmployee1.EmployeeId + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword;


                                if (objSetting.GetIsCloudApp())
                                {
                                    ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                }

                                Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approve</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Decline</a></td></tr></table>";
                            }
                            else if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The subject gives the full range from MainFromDate to MainToDate.
                            string Subject = "CompOff Accrual Request From " + MainFromDate.ToString("dd-MMM-yyyy") + " To " + MainToDate.ToString("dd-MMM-yyyy");

                            #region Send Mail

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);

                            #endregion

                            #region Sensd Push Notifiations

                            string pushtext = objEmployee.EmployeeName + " has applied for the CompOff Grant request from-" + MainFromDate.ToString("dd-MMM-yyyy") + " to-" + MainToDate.ToString("dd-MMM-yyyy");
                            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                            #endregion

                            #endregion
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Notifies approvers of a leave application, runs the multi-level escalation, mails
        /// notifiers and optionally texts approvers. Everything runs inside one try. Any exception,
        /// such as a bad id or date, is reduced to its message and passed to writeLog, which logs
        /// only when ShowLogs is on. Recipients after the failing one get nothing.
        /// </summary>
        public void SendLeaveMailToManager(string ReportingManagersMailIds, string NotifierMailIds, EmployeeLeaveEntry objEmployeeLeaveEntry, string ActualLeaveBalance, string FileNamewithAttachment, string ApprovalManagerId = "0")
        {
            // The try wraps every step, so this method never throws to its caller.
            try
            {

                // Every "$$" in Reason becomes a space.
                if (!string.IsNullOrWhiteSpace(objEmployeeLeaveEntry.Reason)) { objEmployeeLeaveEntry.Reason = objEmployeeLeaveEntry.Reason.Replace("$$", " "); }
                // When Remarks has text, Reason is overwritten with Remarks after the same
                // replacement, so Remarks takes precedence over Reason.
                if (!string.IsNullOrWhiteSpace(objEmployeeLeaveEntry.Remarks)) { objEmployeeLeaveEntry.Reason = objEmployeeLeaveEntry.Remarks.Replace("$$", " "); }

                EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();

                // LeaveStatus, which the SMS step reads as the day fraction ("1", "0.5", "0.25"),
                // is passed in along with the range.
                double HolidayWeekOffCount = objEmployeeLeaveEntryDAL.IsHolidayWeekOffExistsBetweenFindDays(Convert.ToInt32(objEmployeeLeaveEntry.EmployeeId), Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate), Convert.ToDateTime(objEmployeeLeaveEntry.ToDate), Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus));

                // Example: if DateDiff_int gives 4 days between LeaveDate and ToDate and
                // LeaveStatus is "0.5", this is (4 + 1) * 0.5 = 2.5. After subtracting a
                // HolidayWeekOffCount of 1, the body shows 1.5.
                double CalculatedLeaveCount = (CommonFunction.DateDiff_int(DateInterval.Day, objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate) + 1) * Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus);
                // The result is a double and can be fractional or, if the subtracted count is
                // large, zero or negative.
                CalculatedLeaveCount = CalculatedLeaveCount - HolidayWeekOffCount;

                SettingsDAL objSetting = new SettingsDAL();
                EmployeeDAL objDal = new EmployeeDAL();
                LeaveTypeDAL objLeaveType = new LeaveTypeDAL();

                LeaveType objLeaveTypeDetail = new LeaveType();
                // The leave type is read once. Its full name appears in the mails and its code in
                // the SMS.
                objLeaveTypeDetail = objLeaveType.GetLeaveTypeDetails(Convert.ToInt32(objEmployeeLeaveEntry.LeaveTypeId));

                /* To Send emails to all reporting managers of the employee */

                Boolean SendMailAllReportingManager = Convert.ToBoolean(objSetting.LoadVisibleInvisibleOption("SendMailAllReportingManager"));

                // The applicant comes from the entry's EmployeeId, which must convert to Int32.
                Employee objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(objEmployeeLeaveEntry.EmployeeId));

                // When SendMailAllReportingManager is set and no list was given, every reporting
                // manager of the employee is used.
                if (SendMailAllReportingManager && string.IsNullOrWhiteSpace(ReportingManagersMailIds))
                {
                    List<ManagerDetails> lstReportingManagers = objDal.LoadReportingManagerByEmployeeId(objEmployee.EmployeeId);

                    foreach (ManagerDetails objReportingManager in lstReportingManagers)
                    {

                        // This builds a trailing-comma list such as "12,15,". The empty last item
                        // is skipped by the loop's Trim test.
                        ReportingManagersMailIds = ReportingManagersMailIds + objReportingManager.EmployeeId + ",";
                    }
                }

                /* Condition to check multi approver existence Start */
                string MultiApproverIds = GetReportingManagerIds_MultiApproval(objEmployeeLeaveEntry.EmployeeId.ToString(), ApprovalManagerId, "Leave");


                // With a Leave workflow and no approver left, the employee notice is sent instead,
                // with ManagerId "0" and the check off. Nothing else is sent here.
                if (IsMultiApproverExists("Leave", objEmployeeLeaveEntry.EmployeeId.ToString()) && string.IsNullOrWhiteSpace(MultiApproverIds))
                {
                    //No Approvers For The Leave Category
                    SendLeaveMailToEmployee(objEmployeeLeaveEntry, objEmployeeLeaveEntry.EmployeeId.ToString(), "0",false);
                    return;
                }
                // Workflow ids replace both the caller's list and any list built from all
                // reporting managers.
                if (!string.IsNullOrWhiteSpace(MultiApproverIds))
                {
                    ReportingManagersMailIds = MultiApproverIds;
                }

                /* Condition to check multi approver existence End */





                if (!string.IsNullOrEmpty(ReportingManagersMailIds))
                {
                    // Ids are looked up one by one. The same list is reused for the SMS step
                    // below.
                    foreach (string EmpId in ReportingManagersMailIds.Split(','))
                    {
                        if (EmpId.Trim() != "")
                        {

                            Employee objEmployee1 = new Employee();
                            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                            if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                            {
                                #region Send Mail

                                string Body = "";


                                Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Leave Application:</b> </td></tr></table>";
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                        "<tr><td><hr /></td></tr>" +
                                        "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                       "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Leave. Leave Details are as Below<br /><br /></td></tr></table>";
                                Body += "<table align='center'>";
                                Body += "<tr><td> LeaveType</td><td>" + objLeaveTypeDetail.LeaveTypeName + "</td> </tr>";
                                // The Leave Balance row appears only when a balance string was
                                // passed.
                                if (!string.IsNullOrWhiteSpace(ActualLeaveBalance))
                                {
                                    Body += "<tr><td> Leave Balance</td><td>" + ActualLeaveBalance + "</td> </tr>";
                                }
                                Body += "<tr><td> From Date</td><td>" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                Body += "<tr><td> To Date</td><td>" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";


                                // Shows the computed count from above, such as 1.5, using the
                                // double's default string form.
                                Body += "<tr><td> Number of days</td><td>" + CalculatedLeaveCount.ToString() + "</td> </tr>";

                                // ApplicableSession is printed as stored on the entry.
                                Body += "<tr><td> Session</td><td>" + objEmployeeLeaveEntry.ApplicableSession + "</td> </tr>";

                                Body += "<tr><td> Remarks</td><td>" + objEmployeeLeaveEntry.Remarks + "</td> </tr>";

                                Body += "</table>";

                                string ApprovalURL = objSetting.GetMailApprovalURL();
                                string url = objSetting.GetApplicationURL();
                                if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                                // URL selection and the cloud override follow the pattern of the
                                // other approver notices.
                                if (!string.IsNullOrWhiteSpace(ApprovalURL))
                                {
                                    Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the Leave Request.</td></tr></table>";
                                    // The links carry LeaveTypeId, the applicant's email,
                                    // LeaveStatus, Remarks under the name Reason, the contact
                                    // number, the recipient's login fields, the applicant id, the
                                    // raw LeaveDate and ToDate, Status, the session and the
                                    // recipient id as ManagerId. Only Remarks is URL-encoded.
                                    string ApproveURL = ApprovalURL + "/ManagerDetail/LeaveApproveDeclined?LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + "&eMail=" + objEmployee.Email +
                                    "&LeaveStatus=" + objEmployeeLeaveEntry.LeaveStatus + "&Reason=" + HttpUtility.UrlEncode(objEmployeeLeaveEntry.Remarks) + "&ContactNumber=" + objEmployeeLeaveEntry.ContactNumber + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword + "&EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + objEmployeeLeaveEntry.LeaveDate + "&ToDate=" + objEmployeeLeaveEntry.ToDate + "&Status=Approved&ApplicableSession=" + objEmployeeLeaveEntry.ApplicableSession + "&ManagerId=" + objEmployee1.EmployeeId;
                                    string DeclineURL = ApprovalURL + "/ManagerDetail/LeaveApproveDeclined?LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + "&eMail=" + objEmployee.Email +
                                    "&LeaveStatus=" + objEmployeeLeaveEntry.LeaveStatus + "&Reason=" + HttpUtility.UrlEncode(objEmployeeLeaveEntry.Remarks) + "&ContactNumber=" + objEmployeeLeaveEntry.ContactNumber + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword + "&EmployeeId=" + objEmployee.EmployeeId + "&FromDate=" + objEmployeeLeaveEntry.LeaveDate + "&ToDate=" + objEmployeeLeaveEntry.ToDate + "&Status=Declined&ApplicableSession=" + objEmployeeLeaveEntry.ApplicableSession + "&ManagerId=" + objEmployee1.EmployeeId;

                                    if (objSetting.GetIsCloudApp())
                                    {
                                        ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                        DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    }


                                    if (!string.IsNullOrWhiteSpace(ApprovalURL))
                                    {
                                        Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approved</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Declined</a></td></tr></table>";
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(url))
                                {
                                    Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                    Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                                }

                                Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                                Maildetail mailDetail = new Maildetail();
                                mailDetail = objSetting.GetMailSettingsDetails();
                                string Subject = "Vacation Plan From " + objEmployeeLeaveEntry.LeaveDate + " To " + objEmployeeLeaveEntry.ToDate;

                                // This call passes two extra arguments, false and
                                // FileNamewithAttachment, so approvers receive the attachment. The
                                // notifier mails below are sent without it.
                                CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true, false, FileNamewithAttachment);


                                #region Sensd Push Notifiations

                                // The push formats both dates as dd-MMM-yyyy. The subject above
                                // uses their raw form.
                                string pushtext = objEmployee.EmployeeName + " has applied for the Leave request from-" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).ToString("dd-MMM-yyyy") + " to-" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).ToString("dd-MMM-yyyy");
                                SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                                #endregion

                                #endregion
                            }

                        }
                    }
                }

                /* To Send Mail To NotifierEmailIds Start*/

                if (!string.IsNullOrEmpty(NotifierMailIds))
                {
                    // Each notifier entry is used directly as the recipient address, not looked up
                    // as an employee id. The greeting is fixed, and the mail has no balance,
                    // session or links.
                    foreach (string EmpId in NotifierMailIds.Split(','))
                    {
                        if (EmpId.Trim() != "")
                        {
                            #region Send Mail

                            string Body = "";
                            #region Mail Body

                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Leave Application:</b> </td></tr></table>";
                            // This greeting is fixed text and does not use a looked-up name.
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear Sir,</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Leave. Leave Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";
                            Body += "<tr><td> LeaveType</td><td>" + objLeaveTypeDetail.LeaveTypeName + "</td> </tr>";
                            Body += "<tr><td> From Date</td><td>" + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date</td><td>" + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";


                            Body += "<tr><td> Number of days</td><td>" + CalculatedLeaveCount.ToString() + "</td> </tr>";


                            Body += "<tr><td> Remarks</td><td>" + objEmployeeLeaveEntry.Remarks + "</td> </tr>";

                            Body += "</table>";

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            string Subject = "Vacation Plan From " + objEmployeeLeaveEntry.LeaveDate + " To " + objEmployeeLeaveEntry.ToDate;



                            #endregion
                            #region Send Mail

                            // The recipient is EmpId itself, the trimmed-or-not list item, with no
                            // notification-flag check.
                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, EmpId, Subject, Body,true);

                            #endregion

                            #endregion
                        }
                    }
                }
                /* To Send Mail To NotifierEmailIds  End*/
                /* To send sms to reporting managers start*/

                Boolean IsSMSAlert = false;
                try
                {
                    // Reads the same IsSendSMSforLeave flag as SendLeaveMailToEmployee. A read
                    // error means no SMS.
                    IsSMSAlert = objSetting.GetSettingsScalerBool("MasterSettings", "IsSendSMSforLeave");
                }
                catch (Exception)
                {
                    IsSMSAlert = false;
                }
              
                // SMS recipients are the ids in ReportingManagersMailIds after any workflow
                // override, so they match the mailed approvers.
                if (IsSMSAlert)
                {
                    if (!string.IsNullOrEmpty(ReportingManagersMailIds))
                    {
                        foreach (string EmpId in ReportingManagersMailIds.Split(','))
                        {
                            if (EmpId.Trim() != "")
                            {
                                Employee objEmployee1 = new Employee();
                                objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                                string LeaveStatus = "";
                                // LeaveStatus "1", "0.5" and "0.25" map to Full Day, Half Day and
                                // the third label as written. Any other string, such as "1.0",
                                // leaves the label empty, and the SMS then reads "leave for
                                // from".
                                if (objEmployeeLeaveEntry.LeaveStatus == "1")
                                {
                                    LeaveStatus = "Full Day";
                                }
                                else if (objEmployeeLeaveEntry.LeaveStatus == "0.5")
                                {
                                    LeaveStatus = "Half Day";
                                }
                                else if (objEmployeeLeaveEntry.LeaveStatus == "0.25")
                                {
                                    LeaveStatus = "Quater Day";
                                }

                                // The text names the applicant, the leave type code, the day label
                                // and both formatted dates.
                                var message = objEmployee.EmployeeName + " has applied  " + objLeaveTypeDetail.LeaveTypeCode + " leave for " + LeaveStatus + " from " + Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).ToString("dd-MMM-yyyy") + " to " + Convert.ToDateTime(objEmployeeLeaveEntry.ToDate).ToString("dd-MMM-yyyy") + ".  You may confirm or decline the request through mail/Portal";
                                // Each recipient is looked up again for ContactNo. Unlike the mail
                                // loop, there is no email or notification-flag filter before
                                // texting.
                                CommonFunction.SendSMS(objEmployee1.ContactNo, message, objEmployee1.EmployeeCode);

                            }
                        }
                    }
                }
                /* To send sms to reporting managers end*/
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace, and only when ShowLogs is
                // enabled.
                writeLog(ex.Message, true);

            }
        }

        /* To send Nomination training mail to Employees start*/

        public void SendNominateTraininbgMailtoemployees(string EmployeesIds, string TrainingStartDate, string TrainingEndDate, string ManagerRemarks, int TrainingScheduleSlotId, int TrainingId)
        {
            // Mails and pushes each nominated employee the training name, dates, timing and
            // manager remarks. TrainingStartDate and TrainingEndDate are parsed for the body but
            // put raw into the subject, which also serves as the push text. An exception is logged
            // through writeLog and ends the loop early.
            try
            {
                EmployeeDAL objDal = new EmployeeDAL();

                // Name and timing are looked up once from TrainingScheduleSlotId, before the loop,
                // and shared by every recipient.
                string TrainingName = objDal.GetTrainingNameByTrainingScheduleSlotId(TrainingScheduleSlotId);
                string TrainingTiming = objDal.GetTrainingScheduleSlotByTrainingScheduleSlotId(TrainingScheduleSlotId);
                SettingsDAL objSetting = new SettingsDAL();



                if (!string.IsNullOrEmpty(EmployeesIds))
                {
                    foreach (string EmpId in EmployeesIds.Split(','))
                    {
                        if (EmpId.Trim() != "")
                        {
                            Employee objEmployee1 = new Employee();
                            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                            if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                            {
                                #region Send Mail

                                string Body = "";


                                Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Training Application:</b> </td></tr></table>";
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                        "<tr><td><hr /></td></tr>" +
                                        "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                       "<tr><td><br /> you have been nominated for the below training<br /><br /></td></tr></table>";
                                Body += "<table align='center'>";
                                Body += "<tr><td> TrainingName</td><td>" + TrainingName + "</td> </tr>";
                                // Convert.ToDateTime must be able to parse these strings, or the
                                // whole method stops at the first recipient.
                                Body += "<tr><td> TrainingStartDate</td><td>" + Convert.ToDateTime(TrainingStartDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                Body += "<tr><td> TrainingEndDate</td><td>" + Convert.ToDateTime(TrainingEndDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                Body += "<tr><td> TrainingTiming</td><td>" + TrainingTiming + "</td> </tr>";
                                Body += "<tr><td> ManagerRemarks</td><td>" + ManagerRemarks + "</td> </tr>";

                                Body += "</table>";

                                Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                                Maildetail mailDetail = new Maildetail();
                                mailDetail = objSetting.GetMailSettingsDetails();

                                // The subject uses the date strings exactly as passed.
                                string Subject = "Training Nominated From " + TrainingStartDate + " To " + TrainingEndDate + " and Training Name-" + TrainingName;

                               CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);

                                // The push text is the subject line.
                                string pushtext = Subject;
                                SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                                #endregion
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged by message only. Employees later in the list are not
                // notified.
                writeLog(ex.Message, true);

            }
        }




        /// <summary>
        /// Notifies approvers that an employee applied for a training, with Approve/Decline links
        /// or a login button, and a push. When no list is given and SendMailAllReportingManager is
        /// set, every reporting manager is used. No multi-approver lookup is made here, and
        /// exceptions are logged through writeLog.
        /// </summary>
        public void SendAppliedTrainingMailToManager(int EmployeeId, HRMS_Training_EmployeeTraining objHRMS_Training_EmployeeTraining, string ReportingManagersMailIds = "")
        {
            try
            {
                SettingsDAL objSetting = new SettingsDAL();
                EmployeeDAL objDal = new EmployeeDAL();
                Employee objEmployee = new Employee();
                objEmployee = objDal.GetEmployeeDetails(EmployeeId);

                /* To Send emails to all reporting managers of the employee */

                Boolean SendMailAllReportingManager = Convert.ToBoolean(objSetting.LoadVisibleInvisibleOption("SendMailAllReportingManager"));


                // The list is built as a trailing-comma string, whose empty last item the loop
                // skips.
                if (SendMailAllReportingManager && string.IsNullOrWhiteSpace(ReportingManagersMailIds))
                {
                    List<ManagerDetails> lstReportingManagers = objDal.LoadReportingManagerByEmployeeId(EmployeeId);

                    foreach (ManagerDetails objReportingManager in lstReportingManagers)
                    {

                        ReportingManagersMailIds = ReportingManagersMailIds + objReportingManager.EmployeeId + ",";
                    }
                }





                // A null or empty list after the optional fill means nobody is notified.
                if (!string.IsNullOrEmpty(ReportingManagersMailIds))
                {
                    foreach (string EmpId in ReportingManagersMailIds.Split(','))
                    {
                        if (EmpId.Trim() != "")
                        {
                            Employee objEmployee1 = new Employee();
                            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                            if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                            {
                                #region Send Mail

                                string Body = "";


                                Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Training:</b> </td></tr></table>";
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                        "<tr><td><hr /></td></tr>" +
                                        "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                       "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Training. Training Details are as Below<br /><br /></td></tr></table>";
                                Body += "<table align='center'>";

                                Body += "<tr><td> Training Name</td><td>" + objHRMS_Training_EmployeeTraining.TrainingName + "</td> </tr>";
                                Body += "<tr><td> From Date</td><td>" + Convert.ToDateTime(objHRMS_Training_EmployeeTraining.FromDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                Body += "<tr><td> To Date</td><td>" + Convert.ToDateTime(objHRMS_Training_EmployeeTraining.ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                                Body += "<tr><td>Remarks</td><td>" + objHRMS_Training_EmployeeTraining.EmployeeRemarks + "</td> </tr>";

                                Body += "</table>";

                                string ApprovalURL = objSetting.GetMailApprovalURL();
                                string url = objSetting.GetApplicationURL();
                                // The cloud override and the session DBName suffix follow the
                                // pattern of the other approver notices.
                                if (objSetting.GetIsCloudApp()) { ApprovalURL = ESSWebUrl; url = MainApplicationWebUrl; }
                                if (!string.IsNullOrWhiteSpace(ApprovalURL))
                                {
                                    Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to approve or declined the Training Request.</td></tr></table>";
                                    // The links carry the EmployeeTrainingId, the recipient's
                                    // login fields, Status and IsApproved, and the recipient id as
                                    // ManagerId.
                                    string ApproveURL = ApprovalURL + "/ManagerDetail/EmployeeTrainingRequestApprovedDeclined?EmployeeTrainingId=" + objHRMS_Training_EmployeeTraining.EmployeeTrainingId.ToString() + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword +
                                   "&Status=Approved&IsApproved=1&ManagerId=" + objEmployee1.EmployeeId;
                                    string DeclineURL = ApprovalURL + "/ManagerDetail/EmployeeTrainingRequestApprovedDeclined?EmployeeTrainingId=" + objHRMS_Training_EmployeeTraining.EmployeeTrainingId.ToString() + "&LoginName=" + objEmployee1.LoginName + "&LoginPassword=" + objEmployee1.LoginPassword +
                                  "&Status=Declined&IsApproved=0&ManagerId=" + objEmployee1.EmployeeId;


                                    if (objSetting.GetIsCloudApp())
                                    {
                                        ApproveURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                        DeclineURL += "&APIAccoutName=" + HttpContext.Current.Session["DBName"].ToString();
                                    }


                                    if (!string.IsNullOrWhiteSpace(ApprovalURL))
                                    {
                                        Body += "<table align='center'><tr><td><a href='" + ApproveURL + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Approved</a></td>&nbsp;&nbsp;&nbsp;&nbsp;<td><a href='" + DeclineURL + "' shape='poly'    target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Declined</a></td></tr></table>";
                                    }
                                }
                                else if (!string.IsNullOrWhiteSpace(url))
                                {
                                    Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                    Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                                }



                                Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                                Maildetail mailDetail = new Maildetail();
                                mailDetail = objSetting.GetMailSettingsDetails();
                                // The subject carries the training name.
                                string Subject = "Applied " + objHRMS_Training_EmployeeTraining.TrainingName + " Training";

                               CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);



                                

                                #region Sensd Push Notifiations

                                string pushtext = objEmployee.EmployeeName + " has applied for the " + objHRMS_Training_EmployeeTraining.TrainingName;
                                SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);

                                #endregion

                                #endregion
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and only when ShowLogs is on.
                writeLog(ex.Message, true);

            }
        }





        /// <summary>
        /// Tells an employee the outcome of a training request, by mail and push. The employee
        /// comes from the training record's EmployeeId. No approver name is shown, and no
        /// multi-approver check is made.
        /// </summary>
        public void SendTrainingMailToEmployee(HRMS_Training_EmployeeTraining objHRMS_Training_EmployeeTraining, Boolean IsApproved)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            // EmployeeId must convert to Int32.
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(objHRMS_Training_EmployeeTraining.EmployeeId));

            string Body = "";


            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Training Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Training Request has been " + (IsApproved ? "Approved" : "Declined") + ". Training  Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";

            Body += "<tr><td> Training Name</td><td>" + objHRMS_Training_EmployeeTraining.TrainingName + "</td> </tr>";
            Body += "<tr><td> From Date</td><td>" + Convert.ToDateTime(objHRMS_Training_EmployeeTraining.FromDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> To Date</td><td>" + Convert.ToDateTime(objHRMS_Training_EmployeeTraining.ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td>Remarks</td><td>" + objHRMS_Training_EmployeeTraining.EmployeeRemarks + "</td> </tr>";

            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

             // The mail goes to the applicant, with a subject ending in Approved or Declined.
             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee.Email, "Training Application-" + (IsApproved ? "Approved" : "Declined"), Body, true);



            // FromDate and ToDate must be convertible by Convert.ToDateTime. They are formatted
            // dd-MMM-yyyy in the push text.
            string pushtext = "Your Training request from " + Convert.ToDateTime(objHRMS_Training_EmployeeTraining.FromDate).ToString("dd-MMM-yyyy") + " to " + Convert.ToDateTime(objHRMS_Training_EmployeeTraining.ToDate).ToString("dd-MMM-yyyy") + " has been " + (IsApproved ? "Approved" : "Declined");
            SendPushNotification(objEmployee, objEmployee.EmployeeDeviceToken, pushtext);

        }


        /// <summary>
        /// Returns true when ApprovalWorkFlow holds at least one row of EntityType for category 0
        /// or for the employee's own category. The callers in this class pass Leave, OutDoor,
        /// AttRegularize or ExpenseClaim.
        /// </summary>
        public Boolean IsMultiApproverExists(string EntityType, string EmployeeId)
        {
            // ToSqlNumber keeps a numeric id and turns anything else into NULL. In SQL,
            // EmployeeId=NULL matches no row.
            string CommandText = "select CategoryId from Employees where EmployeeId=" + ToSqlNumber(EmployeeId);
            // The employee's category decides which workflow rows apply.
            int CompCatId = eTime_ExecuteScalarInt(CommandText);

            // EntityType passes through EscapeSqlValue before being quoted. Rows with CategoryId 0
            // count for every employee.
            CommandText = "select count(*) from ApprovalWorkFlow where WorkFlowType='" + EscapeSqlValue(EntityType) + "' and CategoryId in (0," + CompCatId.ToString() + ")";
            // Any positive count means a workflow exists. The number of rows does not matter.
            if (eTime_ExecuteScalarInt(CommandText) > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a string into SQL number text. "12" gives "12", while "abc", "" or null give
        /// "NULL", because int.TryParse fails on them.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            int number;
            // A leading sign or surrounding spaces are accepted by int.TryParse. The output is the
            // normalized number, so " 12" becomes "12".
            return int.TryParse(value, out number) ? number.ToString() : "NULL";
        }

        /// <summary>
        /// Returns a comma-terminated list of the employee ids who should approve next, or "" if
        /// there are none. It reads which levels the EntityType workflow enables (primary,
        /// secondary, department head, company head) and which level ManagerId holds. ManagerId "0"
        /// gets the lowest enabled level; any other id gets the next enabled level above the
        /// approver's own level.
        /// </summary>
        public string GetReportingManagerIds_MultiApproval(string EmployeeId, string ManagerId, string EntityType)
        {
            string ManagerIds = "";
            // Both ids become SQL number text. A non-numeric ManagerId becomes NULL, which matches
            // no row in the level checks below.
            string SqlEmployeeId = ToSqlNumber(EmployeeId);
            string SqlManagerId = ToSqlNumber(ManagerId);
            string SqlEntityType = EscapeSqlValue(EntityType);


            // The category read here limits the existence check to workflow rows for category 0 or
            // the employee's own category.
            string CommandText = "select CategoryId from Employees where EmployeeId=" + SqlEmployeeId;
            int CompCatId = eTime_ExecuteScalarInt(CommandText);

            // Only when a workflow row exists are the level flags and the approver's position
            // examined. Otherwise the method returns "".
            CommandText = "select count(*) from ApprovalWorkFlow where WorkFlowType='" + SqlEntityType + "' and CategoryId in (null,0," + CompCatId.ToString() + ")";
            if (eTime_ExecuteScalarInt(CommandText) > 0)
            {
                // These four probes read the level switches from any workflow row of this type,
                // not only from the row for the employee's category.
                CommandText = "select  1 from ApprovalWorkFlow where WorkFlowType='" + SqlEntityType + "' and IsPrimaryManager=1";
                Boolean IsPrimary = eTime_ExecuteScalarbool(CommandText);

                CommandText = "select  1 from ApprovalWorkFlow where WorkFlowType='" + SqlEntityType + "' and IsSecondaryManager=1";
                Boolean IsSecondary = eTime_ExecuteScalarbool(CommandText);

                CommandText = "select  1 from ApprovalWorkFlow where WorkFlowType='" + SqlEntityType + "' and IsCompanyHead=1";
                Boolean IsCompanyHead = eTime_ExecuteScalarbool(CommandText);

                CommandText = "select  1 from ApprovalWorkFlow where WorkFlowType='" + SqlEntityType + "' and IsDepartmentHead=1";
                Boolean IsDepartmentHead = eTime_ExecuteScalarbool(CommandText);


                // These four checks place ManagerId as company head, department head, or primary
                // or secondary manager of this employee. The head checks use Employees; the
                // manager checks use EmployeeReportingManagers.
                CommandText = "select count(*) from Employees where EmployeeId=" + SqlManagerId + " and IsCompnayHead=1";
                Boolean IsApprovarCompanyHead = eTime_ExecuteScalarbool(CommandText);

                CommandText = "select count(*) from Employees where EmployeeId=" + SqlManagerId + " and IsDepartmentHead=1";
                Boolean IsApprovarDeptHead = eTime_ExecuteScalarbool(CommandText);

                // Primary and secondary status is tied to this employee: a manager who is primary
                // for someone else does not count here.
                CommandText = "select count(*) from EmployeeReportingManagers where ReportingManagerId=" + SqlManagerId + " and EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Primary'";
                Boolean IsApprovarPrimary = eTime_ExecuteScalarbool(CommandText);


                CommandText = "select count(*) from EmployeeReportingManagers where ReportingManagerId=" + SqlManagerId + " and EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Secondary'";
                Boolean IsApprovarSecondary = eTime_ExecuteScalarbool(CommandText);



                // The literal "0" marks a fresh request with no approval yet. Any other string,
                // including a non-numeric one, takes the escalation branch.
                if (ManagerId == "0")
                {
                    // Example: the workflow enables Primary and Secondary, and employee 7 has
                    // primary managers 12 and 15, so the result is "12,15,". The order follows the
                    // distinct query, which has no ORDER BY.
                    if (IsPrimary)
                    {
                        // Only the first enabled level is used, in the order Primary, Secondary,
                        // Department, Company.
                        CommandText = "select distinct ReportingManagerId from EmployeeReportingManagers where  EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Primary'";
                        foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                        {
                            ManagerIds = ManagerIds + dr["ReportingManagerId"].ToString() + ",";
                        }
                    }
                    else if (IsSecondary)
                    {
                        // Secondary is chosen only if Primary is not enabled.
                        CommandText = "select distinct ReportingManagerId from EmployeeReportingManagers where  EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Secondary'";
                        foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                        {
                            ManagerIds = ManagerIds + dr["ReportingManagerId"].ToString() + ",";
                        }
                    }
                    else if (IsDepartmentHead)
                    {
                        // On a fresh request, department approvers come from
                        // EmployeeReportingManagers rows at the Department level. The escalation
                        // branch below takes them from the department head flag in Employees
                        // instead.
                        CommandText = "select distinct ReportingManagerId from EmployeeReportingManagers where  EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Department'";
                        foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                        {
                            ManagerIds = ManagerIds + dr["ReportingManagerId"].ToString() + ",";
                        }
                    }
                    else if (IsCompanyHead)
                    {
                        // Likewise, company approvers on a fresh request come from
                        // EmployeeReportingManagers rows at the Company level.
                        CommandText = "select distinct ReportingManagerId from EmployeeReportingManagers where  EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Company'";
                        foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                        {
                            ManagerIds = ManagerIds + dr["ReportingManagerId"].ToString() + ",";
                        }
                    }

                }
                else
                {
                    // After a primary approver, the next enabled level among Secondary, Department
                    // head and Company head is returned. Example: manager 12 is primary for
                    // employee 7, the workflow enables Secondary, and secondary manager 20 exists,
                    // so the result is "20,". If none of those levels is enabled, "" comes back
                    // and callers treat the chain as finished.
                    if (IsApprovarPrimary)
                    {


                        // The primary test is made first. A manager who is both primary for this
                        // employee and a department head is treated as primary.
                        if (IsSecondary)
                        {
                            CommandText = "select distinct ReportingManagerId from EmployeeReportingManagers where  EmployeeId=" + SqlEmployeeId + " and ManagerLevel='Secondary'";
                            foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                            {
                                ManagerIds = ManagerIds + dr["ReportingManagerId"].ToString() + ",";
                            }
                            return ManagerIds;
                        }
                        else if (IsDepartmentHead)
                        {
                            // The employee's department decides which department heads approve
                            // next.
                            CommandText = "Select DepartmentId from Employees where EmployeeId=" + SqlEmployeeId;
                            int DepartmentId = eTime_ExecuteScalarInt(CommandText);

                            // Only active, working employees flagged as department head in that
                            // department are returned. There may be several, or none.
                            CommandText = "select EmployeeId from Employees where  DepartmentId=" + DepartmentId.ToString() + " and IsDepartmentHead=1 and RecordStatus=1 and Status='Working'";
                            foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                            {
                                ManagerIds = ManagerIds + dr["EmployeeId"].ToString() + ",";
                            }
                            return ManagerIds;
                        }
                        else if (IsCompanyHead)
                        {
                            // The employee's company decides which company heads approve next.
                            CommandText = "Select CompanyId from Employees where EmployeeId=" + SqlEmployeeId;
                            int CompanyId = eTime_ExecuteScalarInt(CommandText);

                            CommandText = "select EmployeeId from Employees where  CompanyId=" + CompanyId.ToString() + " and IsCompnayHead=1 and RecordStatus=1 and Status='Working'";
                            foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                            {
                                ManagerIds = ManagerIds + dr["EmployeeId"].ToString() + ",";
                            }
                            return ManagerIds;
                        }
                    }
                    else if (IsApprovarSecondary)
                    {


                        // Department head escalation uses the same Employees query as the branch
                        // after a primary approver.
                        if (IsDepartmentHead)
                        {
                            CommandText = "Select DepartmentId from Employees where EmployeeId=" + SqlEmployeeId;
                            int DepartmentId = eTime_ExecuteScalarInt(CommandText);

                            CommandText = "select EmployeeId from Employees where  DepartmentId=" + DepartmentId.ToString() + " and IsDepartmentHead=1 and RecordStatus=1 and Status='Working'";
                            foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                            {
                                ManagerIds = ManagerIds + dr["EmployeeId"].ToString() + ",";
                            }
                            return ManagerIds;
                        }
                        else if (IsCompanyHead)
                        {
                            CommandText = "Select CompanyId from Employees where EmployeeId=" + SqlEmployeeId;
                            int CompanyId = eTime_ExecuteScalarInt(CommandText);

                            CommandText = "select EmployeeId from Employees where  CompanyId=" + CompanyId.ToString() + " and IsCompnayHead=1 and RecordStatus=1 and Status='Working'";
                            foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                            {
                                ManagerIds = ManagerIds + dr["EmployeeId"].ToString() + ",";
                            }
                            return ManagerIds;
                        }
                    }
                    else if (IsApprovarDeptHead)
                    {


                        // After a department head, only the company head level can follow. An
                        // approver who is only a company head matches no branch, so the result is
                        // "".
                        if (IsCompanyHead)
                        {
                            CommandText = "Select CompanyId from Employees where EmployeeId=" + SqlEmployeeId;
                            int CompanyId = eTime_ExecuteScalarInt(CommandText);

                            CommandText = "select EmployeeId from Employees where  CompanyId=" + CompanyId.ToString() + " and IsCompnayHead=1 and RecordStatus=1 and Status='Working'";
                            foreach (DataRow dr in eTime_ReturnDataTable(CommandText).Rows)
                            {
                                ManagerIds = ManagerIds + dr["EmployeeId"].ToString() + ",";
                            }
                            return ManagerIds;
                        }
                    }

                }


            }
            // Returns the ids gathered by the fresh-request branch, or "" when no workflow applies
            // or no higher level exists.
            return ManagerIds;
        }

        /// <summary>
        /// Mails each listed approver that an employee asked for a shift allotment, showing the
        /// dates and the shift code with a portal login button. No links or push are sent. ShiftId
        /// is converted to Int16 here, so a value above 32767 throws OverflowException.
        /// </summary>
        public void SendMailShiftAllot_Manager(string ReportingManagersMailIds, string EmployeeId, string FromDate, string ToDate, string ShiftId)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();
            ShiftDAL objShiftDAL = new ShiftDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            Shift objShift = new Shift();
            // The shift is read once, before the loop, for its code.
            objShift = objShiftDAL.GetShiftDetails(Convert.ToInt16(ShiftId));

            if (!string.IsNullOrEmpty(ReportingManagersMailIds))
            {
                foreach (string EmpId in ReportingManagersMailIds.Split(','))
                {
                    if (EmpId.Trim() != "")
                    {
                        Employee objEmployee1 = new Employee();
                        objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmpId));


                        if (objEmployee1.Email != "" && Convert.ToBoolean(objEmployee1.IsRecieveNotification))
                        {
                            #region Send Mail

                            string Body = "";


                            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Shift Allot Application:</b> </td></tr></table>";
                            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                                    "<tr><td><hr /></td></tr>" +
                                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                                   "<tr><td><br />" + objEmployee.EmployeeName + " has applied for the Shift Request. Shift Request Details are as Below<br /><br /></td></tr></table>";
                            Body += "<table align='center'>";

                            // Both dates are strings that Convert.ToDateTime must be able to
                            // parse.
                            Body += "<tr><td> From Date Date</td><td>" + Convert.ToDateTime(FromDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> To Date Date</td><td>" + Convert.ToDateTime(ToDate).ToString("dd-MMM-yyyy") + "</td> </tr>";
                            Body += "<tr><td> Shift</td><td>" + objShift.ShiftCode + "</td> </tr>";


                            Body += "</table>";

                            string url = objSetting.GetApplicationURL();
                            if (!string.IsNullOrWhiteSpace(url))
                            {
                                Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />You Can also use the below link to Login to Portal.</td></tr></table>";
                                Body += "<table align='center'><tr><td><a href='" + url + "' shape='poly' target='_blank' style='display: block;width: 100px;height: 30px;border-radius: 25px;background-color: #0000ff; font-family: Arial, Helvetica, sans-serif; font-size: 15px; color: #FFFFFF; text-align: center;vertical-align:middle;'>Login</a></td></tr></table>";
                            }

                            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
                            Maildetail mailDetail = new Maildetail();
                            mailDetail = objSetting.GetMailSettingsDetails();
                            // The subject shows only the start date.
                            string Subject = "Shift Allot Date " + Convert.ToDateTime(FromDate).ToString("dd-MMM-yyyy");

                            CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, Subject, Body, true);


                            #endregion
                        }
                    }
                }
            }


        }

        #region ShiftAllot Start

        /// <summary>
        /// Tells the employee whether a shift allotment was approved or declined, by mail and push.
        /// ShiftId is converted to Int32 here, unlike the Int16 conversion in
        /// SendMailShiftAllot_Manager. No multi-approver check is made.
        /// </summary>
        public void SendShiftAllotMailToEmployee(string ManagerId, string EmployeeId, DateTime FromDate, DateTime ToDate, string ShiftId, string ManagerRemarks, Boolean IsApproved)
        {
            EmployeeDAL objDal = new EmployeeDAL();
            SettingsDAL objSetting = new SettingsDAL();

            Employee objEmployee = new Employee();
            objEmployee = objDal.GetEmployeeDetails(Convert.ToInt32(ManagerId));

            Employee objEmployee1 = new Employee();
            objEmployee1 = objDal.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

            string Body = "";

            ShiftDAL objShiftDAL = new ShiftDAL();

            Shift objShift = new Shift();
            // The shift code is shown in the body. The push does not name the shift.
            objShift = objShiftDAL.GetShiftDetails(Convert.ToInt32(ShiftId));

            Body += "<table border='0' cellspacing='0' cellpadding='0' align='center'><tr><td style='font-size:15px;'><b>Shift Allot Application:</b> </td></tr></table>";
            Body += "<table align='center' border='0' cellspacing='0' cellpadding='0'>" +
                    "<tr><td><hr /></td></tr>" +
                    "<tr><td> Dear " + objEmployee1.EmployeeName + ",</td></tr>" +
                   "<tr><td><br />Your Shift Request has been " + (IsApproved ? "Approved" : "Declined") + ". Details are as Below<br /><br /></td></tr></table>";
            Body += "<table align='center'>";

            Body += "<tr><td> From Date</td><td>" + FromDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
            Body += "<tr><td> To Date</td><td>" + ToDate.ToString("dd-MMM-yyyy") + "</td> </tr>";
          
            Body += "<tr><td> Shift</td><td>" + objShift.ShiftCode + "</td></tr>";
            Body += "<tr><td> Approver Name</td><td>" + objEmployee.EmployeeName + "</td> </tr>";
            Body += "</table>";

            Body += " <table align='center' border='0' cellspacing='0' cellpadding='0'><tr><td><br />Note: This is an auto-generated mail do not reply.</td></tr></table>";
            Maildetail mailDetail = new Maildetail();
            mailDetail = objSetting.GetMailSettingsDetails();

             // The mail goes to the applicant, with the decision in the subject.
             CommonFunction.SendmailString_Async(mailDetail.email, mailDetail.SMTPHost, Convert.ToInt16(mailDetail.Port), Convert.ToBoolean(mailDetail.EnableSSL), mailDetail.DisplayName, mailDetail.SMTPUserName, mailDetail.SMTPPassword, objEmployee1.Email, "Shift Allot Application-" + (IsApproved ? "Approved" : "Declined"), Body, true);



            // The push shows both dates formatted dd-MMM-yyyy.
            string pushtext = "Your Shift Allot request from " + FromDate.ToString("dd-MMM-yyyy") + " to " + ToDate.ToString("dd-MMM-yyyy") + " has been " + (IsApproved ? "Approved" : "Declined");
            SendPushNotification(objEmployee1, objEmployee1.EmployeeDeviceToken, pushtext);


        }

        #endregion ShiftAllot End

        /// <summary>
        /// Logs through log4net only when GetShowLogs is true, creating a SettingsDAL per call.
        /// Entries carry a timestamp from DateTime.Now. Errors are marked with an "Error-" prefix
        /// but are still written at Info level.
        /// </summary>
        private void writeLog(string Message, bool IsError = false)
        {
            SettingsDAL objSetting = new SettingsDAL();
            // With ShowLogs off, messages, including caught exceptions, are discarded.
            if (objSetting.GetShowLogs())
            {
                if (!IsError)
                {
                    log.Info("{" + DateTime.Now.ToString() + "}" + Message);
                    return;
                }
                // Error entries differ from normal ones only in the prefix, so filtering by log
                // level won't separate them.
                log.Info("Error-{" + DateTime.Now.ToString() + "}" + Message);
            }
        }
    }
}

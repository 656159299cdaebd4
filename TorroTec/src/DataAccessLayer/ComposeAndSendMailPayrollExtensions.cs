using System;
using System.Collections.Generic;
using ralroNor.Data_Access_Layler;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// The salary-advance mail of the attendance library's ComposeAndSendMail. It lives here
    /// because the advance (TorroTec.Models.EmployeeAdvance) belongs to the payroll library, which
    /// the attendance library does not reference.
    /// </summary>
    public static class ComposeAndSendMailPayrollExtensions
    {
        /// <summary>
        /// Mails the approvers of a salary advance (the multi-level SalaryAdvance approvers, else
        /// the reporting managers given as comma separated employee ids).
        /// </summary>
        public static void SendMailEmployeeSalaryAdvance_Manager(this ComposeAndSendMail objComposeAndSendMail, EmployeeAdvance objEmployeeAdvance, string ReportingManagersMailIds, string NotifierMailIds, string ApprovalManagerId)
        {
            string strAdvanceName = objEmployeeAdvance.AdvanceName;
            if (string.IsNullOrWhiteSpace(strAdvanceName))
            {
                // The posted advance carries only its id: the name comes from PRoll_Advance.
                strAdvanceName = objComposeAndSendMail.eTime_ExecuteScalarStrWithParameters("select AdvanceName from PRoll_Advance where AdvanceId=@p0", "", objEmployeeAdvance.AdvanceId);
            }
            List<KeyValuePair<string, string>> lstDetails = new List<KeyValuePair<string, string>>();
            lstDetails.Add(new KeyValuePair<string, string>("Advance:", strAdvanceName));
            lstDetails.Add(new KeyValuePair<string, string>("Issue Date:", objEmployeeAdvance.IssueDate.ToString("dd-MMM-yyyy")));
            lstDetails.Add(new KeyValuePair<string, string>("Amount:", objEmployeeAdvance.PrincipalAmount.ToString("0.00")));
            lstDetails.Add(new KeyValuePair<string, string>("Recover From:", objEmployeeAdvance.RecoverFrom.ToString("MMM-yyyy")));
            lstDetails.Add(new KeyValuePair<string, string>("No Of Installments:", objEmployeeAdvance.NoOfInstallement.ToString()));
            lstDetails.Add(new KeyValuePair<string, string>("Remarks:", objEmployeeAdvance.Remarks));
            objComposeAndSendMail.SendRequestMailToApprovers("SalaryAdvance", objEmployeeAdvance.EmployeeId, ReportingManagersMailIds, "Salary Advance Application", "Salary Advance", lstDetails,
                "Salary Advance Application - " + objEmployeeAdvance.PrincipalAmount.ToString("0.00"), "has applied for the Salary Advance of " + objEmployeeAdvance.PrincipalAmount.ToString("0.00"), NotifierMailIds, ApprovalManagerId);
        }

    }
}

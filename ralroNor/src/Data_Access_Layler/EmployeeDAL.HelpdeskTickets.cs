using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Self-service portal: helpdesk tickets. An employee raises a ticket in a helpdesk category
    /// (Onboarding_EmployeeHelpDeskTicket); the agents are the category's EmployeeIds
    /// (Onboarding_HelpdeskCategory); the owner and the agents chat on the ticket and status changes
    /// are logged (Onboarding_EmpHelpDeskTicketActivity). The data-collector service auto-resolves or
    /// escalates open tickets (DataCollectorWorkerProcessDAL.CloseAndEscalateTicket).
    /// Also: deleting a candidate's onboarding rows.
    /// </summary>
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        const string HelpDeskTicketSelect = "SELECT Onboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId, Onboarding_EmployeeHelpDeskTicket.TicketNo, Onboarding_EmployeeHelpDeskTicket.EmployeeId, " +
            "Employees.EmployeeCode, Employees.EmployeeName, Onboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId, Onboarding_HelpdeskCategory.HelpDeskCategoryName, " +
            "Onboarding_EmployeeHelpDeskTicket.IssueDescription, Onboarding_EmployeeHelpDeskTicket.TicketStatus, Onboarding_EmployeeHelpDeskTicket.CreatedOn " +
            "FROM Onboarding_EmployeeHelpDeskTicket " +
            "INNER JOIN Employees ON Onboarding_EmployeeHelpDeskTicket.EmployeeId = Employees.EmployeeId " +
            "LEFT JOIN Onboarding_HelpdeskCategory ON Onboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId = Onboarding_HelpdeskCategory.HelpDeskCategoryId ";

        /// <summary>
        /// The tickets the employee raised, latest first.
        /// </summary>
        public List<Onboarding_EmployeeHelpDeskTicket> Get_Onboarding_EmployeeHelpDeskTicket(int EmployeeId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters(HelpDeskTicketSelect + "where Onboarding_EmployeeHelpDeskTicket.EmployeeId=@p0 order by Onboarding_EmployeeHelpDeskTicket.CreatedOn desc", "", EmployeeId);
            return CommonFunction.ConvertDataTable<Onboarding_EmployeeHelpDeskTicket>(dt);
        }

        /// <summary>
        /// The tickets raised to the employee as an agent: those of the helpdesk categories whose
        /// EmployeeIds hold the employee, latest first.
        /// </summary>
        public List<Onboarding_EmployeeHelpDeskTicket> Get_Onboarding_EmployeeHelpDeskRaisedTicket(int EmployeeId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters(HelpDeskTicketSelect + "where ','+Onboarding_HelpdeskCategory.EmployeeIds+',' like @p0 order by Onboarding_EmployeeHelpDeskTicket.CreatedOn desc", "", "%," + EmployeeId.ToString() + ",%");
            return CommonFunction.ConvertDataTable<Onboarding_EmployeeHelpDeskTicket>(dt);
        }

        /// <summary>
        /// One ticket; for an id that is not found a new one (id 0, status Open).
        /// </summary>
        public Onboarding_EmployeeHelpDeskTicket Get_Onboarding_EmployeeHelpDeskTicketDetails(int EmployeeHelpDeskTicketId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters(HelpDeskTicketSelect + "where Onboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId=@p0", "", EmployeeHelpDeskTicketId);
            return CommonFunction.ConvertDataTable<Onboarding_EmployeeHelpDeskTicket>(dt).FirstOrDefault() ?? new Onboarding_EmployeeHelpDeskTicket { TicketStatus = "Open", CreatedOn = DateTime.Now };
        }

        /// <summary>
        /// Raises a ticket (status Open when none is given) and returns its id.
        /// </summary>
        public int Add_Onboarding_EmployeeHelpDeskTicket(Onboarding_EmployeeHelpDeskTicket objOnboarding_EmployeeHelpDeskTicket)
        {
            if (string.IsNullOrWhiteSpace(objOnboarding_EmployeeHelpDeskTicket.TicketStatus))
            {
                objOnboarding_EmployeeHelpDeskTicket.TicketStatus = "Open";
            }
            if (objOnboarding_EmployeeHelpDeskTicket.CreatedOn == DateTime.MinValue)
            {
                objOnboarding_EmployeeHelpDeskTicket.CreatedOn = DateTime.Now;
            }
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeId", objOnboarding_EmployeeHelpDeskTicket.EmployeeId);
            objHashtable.Add("HelpDeskCategoryId", objOnboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId);
            objHashtable.Add("IssueDescription", objOnboarding_EmployeeHelpDeskTicket.IssueDescription ?? "");
            objHashtable.Add("TicketStatus", objOnboarding_EmployeeHelpDeskTicket.TicketStatus);
            objHashtable.Add("CreatedOn", objOnboarding_EmployeeHelpDeskTicket.CreatedOn);
            objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId = InsertOnboardingRowReturnIdentity("Onboarding_EmployeeHelpDeskTicket", objHashtable);
            return objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId;
        }

        /// <summary>
        /// Changes a ticket's status, category and description; the owner and the raising time
        /// (which the auto-close and escalation count from) stay.
        /// </summary>
        public void Update_Onboarding_EmployeeHelpDeskTicket(Onboarding_EmployeeHelpDeskTicket objOnboarding_EmployeeHelpDeskTicket)
        {
            Hashtable objHashtable = new Hashtable();
            if (!string.IsNullOrWhiteSpace(objOnboarding_EmployeeHelpDeskTicket.TicketStatus))
            {
                objHashtable.Add("TicketStatus", objOnboarding_EmployeeHelpDeskTicket.TicketStatus);
            }
            if (objOnboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId > 0)
            {
                objHashtable.Add("HelpDeskCategoryId", objOnboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId);
            }
            objHashtable.Add("IssueDescription", objOnboarding_EmployeeHelpDeskTicket.IssueDescription ?? "");
            eTime_UpdateWithParameters("Onboarding_EmployeeHelpDeskTicket", objHashtable, "EmployeeHelpDeskTicketId", objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId);
        }

        /// <summary>
        /// Deletes a ticket with its activity; returns the message the page shows.
        /// </summary>
        public string DeleteOnboarding_EmployeeHelpDeskTicket(int EmployeeHelpDeskTicketId)
        {
            eTime_ExecuteNonQueryWithParameters("Delete from Onboarding_EmpHelpDeskTicketActivity where EmployeeHelpDeskTicketId=@p0", "", EmployeeHelpDeskTicketId);
            int intRows = eTime_ExecuteNonQueryWithParameters("Delete from Onboarding_EmployeeHelpDeskTicket where EmployeeHelpDeskTicketId=@p0", "", EmployeeHelpDeskTicketId);
            return intRows > 0 ? "Ticket Deleted Successfully." : "Ticket not found.";
        }

        /// <summary>
        /// The agents of a helpdesk category: comma-separated EmployeeIds ("" when none).
        /// </summary>
        public string GetHelpdeskCategoryEmployeeIdsByHelpDeskCategoryId(int HelpDeskCategoryId)
        {
            return eTime_ExecuteScalarStrWithParameters("SELECT EmployeeIds FROM Onboarding_HelpdeskCategory where HelpDeskCategoryId=@p0", "", HelpDeskCategoryId);
        }

        /// <summary>
        /// The description a ticket was raised with.
        /// </summary>
        public string GetHelpdeskIssueDescription(int EmployeeHelpDeskTicketId)
        {
            return eTime_ExecuteScalarStrWithParameters("SELECT IssueDescription FROM Onboarding_EmployeeHelpDeskTicket where EmployeeHelpDeskTicketId=@p0", "", EmployeeHelpDeskTicketId);
        }

        /// <summary>
        /// Whom an agent chats with on a ticket: the employee who raised it.
        /// </summary>
        public List<HelpdeskEmployeeList> GetHelpdeskEmployeeList(int EmployeeHelpDeskTicketId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName FROM Onboarding_EmployeeHelpDeskTicket " +
                "INNER JOIN Employees ON Onboarding_EmployeeHelpDeskTicket.EmployeeId = Employees.EmployeeId where Onboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId=@p0", "", EmployeeHelpDeskTicketId);
            return CommonFunction.ConvertDataTable<HelpdeskEmployeeList>(dt);
        }

        /// <summary>
        /// Whom the owner of a ticket chats with: the agents of the ticket's category, the owner
        /// (EmployeeId) left out.
        /// </summary>
        public List<HelpdeskEmployeeList> GetHelpdeskOwnerEmployeeList(int EmployeeHelpDeskTicketId, int EmployeeId)
        {
            string strEmployeeIds = eTime_ExecuteScalarStrWithParameters("SELECT Onboarding_HelpdeskCategory.EmployeeIds FROM Onboarding_EmployeeHelpDeskTicket " +
                "INNER JOIN Onboarding_HelpdeskCategory ON Onboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId = Onboarding_HelpdeskCategory.HelpDeskCategoryId where Onboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId=@p0", "", EmployeeHelpDeskTicketId);
            List<object> lstValues = new List<object>();
            string strIdList = ParameterList(strEmployeeIds, lstValues);
            if (strIdList == "")
            {
                return new List<HelpdeskEmployeeList>();
            }
            lstValues.Add(EmployeeId);
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT EmployeeId, EmployeeCode, EmployeeName FROM Employees where EmployeeId in(" + strIdList + ") and EmployeeId<>@p" + (lstValues.Count - 1).ToString() + " order by EmployeeName", "", lstValues.ToArray());
            return CommonFunction.ConvertDataTable<HelpdeskEmployeeList>(dt);
        }

        /// <summary>
        /// The activity of a ticket in time order: its status entries (empty EmployeeIds) and the
        /// chat. The owner (IsCreater "TicketOwner") sees the messages between the owner and the
        /// chosen agent (RecivEmployeeId); an agent ("TicketAgents") sees every message to or from
        /// the owner (RecivEmployeeId), so all agents of the category follow one conversation.
        /// </summary>
        public List<Onboarding_EmpHelpDeskTicketActivity> Get_Onboarding_EmpHelpDeskTicketActivity(int EmployeeId, int RecivEmployeeId, int EmployeeHelpDeskTicketId, string IsCreater)
        {
            string strSQL = "SELECT Onboarding_EmpHelpDeskTicketActivity.*, Employees.EmployeeName FROM Onboarding_EmpHelpDeskTicketActivity " +
                "LEFT JOIN Employees ON Onboarding_EmpHelpDeskTicketActivity.EmployeeId = Employees.EmployeeId " +
                "where Onboarding_EmpHelpDeskTicketActivity.EmployeeHelpDeskTicketId=@p0 and (ISNULL(Onboarding_EmpHelpDeskTicketActivity.EmployeeIds,'')='' or ";
            DataTable dt;
            if (IsCreater == "TicketAgents")
            {
                dt = eTime_ReturnDataTableWithParameters(strSQL + "','+Onboarding_EmpHelpDeskTicketActivity.EmployeeIds+',' like @p1) order by Onboarding_EmpHelpDeskTicketActivity.UpdatedOn, Onboarding_EmpHelpDeskTicketActivity.EmpHelpDeskTicketActivityId", "",
                    EmployeeHelpDeskTicketId, "%," + RecivEmployeeId.ToString() + ",%");
            }
            else
            {
                dt = eTime_ReturnDataTableWithParameters(strSQL + "Onboarding_EmpHelpDeskTicketActivity.EmployeeIds=@p1 or Onboarding_EmpHelpDeskTicketActivity.EmployeeIds=@p2) order by Onboarding_EmpHelpDeskTicketActivity.UpdatedOn, Onboarding_EmpHelpDeskTicketActivity.EmpHelpDeskTicketActivityId", "",
                    EmployeeHelpDeskTicketId, EmployeeId.ToString() + "," + RecivEmployeeId.ToString(), RecivEmployeeId.ToString() + "," + EmployeeId.ToString());
            }
            List<Onboarding_EmpHelpDeskTicketActivity> lstActivity = CommonFunction.ConvertDataTable<Onboarding_EmpHelpDeskTicketActivity>(dt);
            foreach (Onboarding_EmpHelpDeskTicketActivity objActivity in lstActivity)
            {
                // A message's receiver is the one of "sender,receiver" who is not the sender.
                string[] strIds = (objActivity.EmployeeIds ?? "").Split(',');
                int intReceiver;
                if (strIds.Length == 2 && int.TryParse(strIds[1], out intReceiver))
                {
                    objActivity.RecivEmployeeId = intReceiver;
                }
            }
            return lstActivity;
        }

        /// <summary>
        /// Adds a message or status entry to a ticket, stamped now.
        /// </summary>
        public int Add_Onboarding_EmpHelpDeskTicketActivity(Onboarding_EmpHelpDeskTicketActivity objOnboarding_EmpHelpDeskTicketActivity)
        {
            objOnboarding_EmpHelpDeskTicketActivity.UpdatedOn = DateTime.Now;
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeIds", objOnboarding_EmpHelpDeskTicketActivity.EmployeeIds ?? "");
            objHashtable.Add("EmployeeHelpDeskTicketId", objOnboarding_EmpHelpDeskTicketActivity.EmployeeHelpDeskTicketId);
            objHashtable.Add("Remarks", objOnboarding_EmpHelpDeskTicketActivity.Remarks ?? "");
            objHashtable.Add("EmployeeId", objOnboarding_EmpHelpDeskTicketActivity.EmployeeId);
            objHashtable.Add("DownlaodPath", objOnboarding_EmpHelpDeskTicketActivity.DownlaodPath);
            objHashtable.Add("UpdatedOn", objOnboarding_EmpHelpDeskTicketActivity.UpdatedOn);
            objOnboarding_EmpHelpDeskTicketActivity.EmpHelpDeskTicketActivityId = InsertOnboardingRowReturnIdentity("Onboarding_EmpHelpDeskTicketActivity", objHashtable);
            return objOnboarding_EmpHelpDeskTicketActivity.EmpHelpDeskTicketActivityId;
        }

        /// <summary>
        /// Changes the text (and attachment, when given) of a message.
        /// </summary>
        public void Update_Onboarding_EmpHelpDeskTicketActivity(Onboarding_EmpHelpDeskTicketActivity objOnboarding_EmpHelpDeskTicketActivity)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("Remarks", objOnboarding_EmpHelpDeskTicketActivity.Remarks ?? "");
            objHashtable.Add("DownlaodPath", objOnboarding_EmpHelpDeskTicketActivity.DownlaodPath);
            objHashtable.Add("UpdatedOn", DateTime.Now);
            eTime_UpdateWithParameters("Onboarding_EmpHelpDeskTicketActivity", objHashtable, "EmpHelpDeskTicketActivityId", objOnboarding_EmpHelpDeskTicketActivity.EmpHelpDeskTicketActivityId);
        }

        /// <summary>
        /// Deletes a candidate's onboarding row (education, experience, documents ...): the rows of
        /// table ModelName whose column Identity equals ColValue. The names come from the candidate
        /// portal's request, so only plain names of candidate tables are taken; the value goes as a
        /// parameter.
        /// </summary>
        public void DeleteOnboardingData(string ModelName, string Identity, string ColValue)
        {
            if (!IsSqlName(ModelName) || !IsSqlName(Identity) || ModelName.IndexOf("Candidate", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new ArgumentException("Invalid onboarding data: " + ModelName + "." + Identity);
            }
            // The model names its payroll table without the prefix (CandidateEducation for proll_CandidateEducation).
            if (!ModelName.Contains("_") && ModelName != "CandidateUploadDocument")
            {
                ModelName = "proll_" + ModelName;
            }
            eTime_ExecuteNonQueryWithParameters("Delete from " + ModelName + " where " + Identity + "=@p0", "", ColValue ?? "");
        }
    }
}

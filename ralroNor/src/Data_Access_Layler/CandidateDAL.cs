using System;
using System.Data;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public class CandidateDAL : DatabaseGlobal
    {
        /// <summary>
        /// Gives the employee his bank: the bank (PRoll_FinancialInstitution) with this name and
        /// branch is taken, or added when it is not there yet, and set on the employee together
        /// with his IFSC code.
        /// </summary>
        public void Addproll_EmployeeBanking(EmployeeBanking objEmployeeBanking)
        {
            string strBankName = (objEmployeeBanking.BankName ?? "").Trim();
            string strBranch = (objEmployeeBanking.Branch ?? "").Trim();
            string strIFSC = (objEmployeeBanking.IFSC ?? "").Trim();

            string strSQL = "SELECT FinancialInstitutionId FROM PRoll_FinancialInstitution WHERE FinancialInstitutionName=@p0 AND Branch=@p1";
            int intFinancialInstitutionId = eTime_ExecuteScalarIntWithParameters(strSQL, "", strBankName, strBranch);
            if (intFinancialInstitutionId == 0)
            {
                eTime_ExecuteNonQueryWithParameters("INSERT INTO PRoll_FinancialInstitution(FinancialInstitutionName,Branch,IFSCCode) VALUES(@p0,@p1,@p2)", "", strBankName, strBranch, strIFSC);
                intFinancialInstitutionId = eTime_ExecuteScalarIntWithParameters(strSQL, "", strBankName, strBranch);
            }
            eTime_ExecuteNonQueryWithParameters("UPDATE Employees SET FinancialInstitutionId=@p0, IFSCCode=@p1 WHERE EmployeeId=@p2", "",
                intFinancialInstitutionId, strIFSC, Convert.ToInt64(objEmployeeBanking.EmployeeId));
        }

        /// <summary>
        /// Days after which an open help-desk ticket of this category is escalated (0 when not
        /// set).
        /// </summary>
        public int GetEscalateAfterDays(int HelpDeskCategoryId, string AccountName)
        {
            return eTime_ExecuteScalarIntWithParameters("SELECT EscalateAfterDays FROM Onboarding_HelpdeskCategory WHERE HelpDeskCategoryId=@p0", AccountName, HelpDeskCategoryId);
        }
    }
}

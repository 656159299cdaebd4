/*
 * Reads payroll bank records from PRoll_FinancialInstitution: a full record by numeric id, an id
 * by name, and the name or branch by an id given as text. Each query passes its single value as
 * @p0 to the DatabaseGlobal helpers. Only the full-record read opens and closes the connection
 * around its query; the three scalar lookups call the helpers directly.
 */
using TorroTec.Models;
using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Banks and financial institutions (PRoll_FinancialInstitution) that employees are paid
    /// through.
    /// </summary>
    public class FinancialInstitutionManagement : DatabaseGlobal
    {
        public FinancialInstitution GetFinancialInstitutionDetails(int FinancialInstitutionId)
        {
            // Id 0 marks "not found": with no matching row the caller gets this object with
            // FinancialInstitutionId 0 and every other field at its default.
            FinancialInstitution objFinancialInstitution = new FinancialInstitution { FinancialInstitutionId = 0 };
            try
            {
                OpenConnection();
                string Query = "SELECT FinancialInstitutionId, FinancialInstitutionName, FinancialInstitutionAddress, ContactNumber, eMail, Branch, PinCode, IFSCCode " +
                               " FROM PRoll_FinancialInstitution WHERE FinancialInstitutionId=@p0";
                DataTable dt = SmartOfficePayroll_FillDataTableWithParameters(Query, "", FinancialInstitutionId);
                // Only the first returned row is read.
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    objFinancialInstitution.FinancialInstitutionId = Convert.ToInt32(dr["FinancialInstitutionId"]);
                    // Convert.ToString turns a NULL column (DBNull) into an empty string, so NULL
                    // text columns come back as "".
                    objFinancialInstitution.FinancialInstitutionName = Convert.ToString(dr["FinancialInstitutionName"]);
                    objFinancialInstitution.FinancialInstitutionAddress = Convert.ToString(dr["FinancialInstitutionAddress"]);
                    objFinancialInstitution.ContactNumber = Convert.ToString(dr["ContactNumber"]);
                    objFinancialInstitution.eMail = Convert.ToString(dr["eMail"]);
                    objFinancialInstitution.Branch = Convert.ToString(dr["Branch"]);
                    objFinancialInstitution.PinCode = Convert.ToString(dr["PinCode"]);
                    objFinancialInstitution.IFSCCode = Convert.ToString(dr["IFSCCode"]);
                }
            }
            finally
            {
                // Runs even when the query throws, so the connection is never left open by this
                // method.
                CloseConnection();
            }
            return objFinancialInstitution;
        }

        /// <summary>
        /// Id of the institution with this name (as typed in an employee import), 0 when none.
        /// </summary>
        public int GetFinancialInstitutionIdByName(string FinancialInstitutionName)
        {
            string Query = "SELECT top 1 FinancialInstitutionId FROM PRoll_FinancialInstitution WHERE FinancialInstitutionName=@p0";
            // A null name is searched as ""; leading and trailing spaces are trimmed before
            // matching, and top 1 picks one row when several share the name.
            return SmartOfficePayroll_ExecuteScalarIntWithParameters(Query, "", (FinancialInstitutionName ?? "").Trim());
        }

        public string GetFinancialInstitutionNameById(string FinancialInstitutionId)
        {
            int iFinancialInstitutionId;
            // On text that is not a whole number, or on null, TryParse sets the id to 0, so the
            // query then looks up id 0.
            int.TryParse(FinancialInstitutionId, out iFinancialInstitutionId);
            string Query = "SELECT FinancialInstitutionName FROM PRoll_FinancialInstitution WHERE FinancialInstitutionId=@p0";
            return SmartOfficePayroll_ExecuteScalarStringWithParameters(Query, "", iFinancialInstitutionId);
        }

        public string GetFinancialInstitutionBranchById(string FinancialInstitutionId)
        {
            int iFinancialInstitutionId;
            // Same parsing as the name lookup: unparsable text becomes id 0 before the Branch
            // query.
            int.TryParse(FinancialInstitutionId, out iFinancialInstitutionId);
            string Query = "SELECT Branch FROM PRoll_FinancialInstitution WHERE FinancialInstitutionId=@p0";
            return SmartOfficePayroll_ExecuteScalarStringWithParameters(Query, "", iFinancialInstitutionId);
        }
    }
}

/*
 * Supports create, edit, delete and lookup for designation records and approval workflow records,
 * using the query helpers inherited from DatabaseGlobal. Each save method validates a Hashtable of
 * column values first and returns the first validation message if there is one. If validation
 * passes, the record id key decides between update and insert, and that key is removed before the
 * command is generated. Designation changes are logged through a shared LoggingDAL instance, while
 * approval workflow changes are not logged. A designation is deleted only when no employee with
 * RecordStatus=1 refers to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using eTimeMate;



namespace ralroNor.Data_Access_Layler
{
    public class DesignationDAL : DatabaseGlobal
    {
        /// <summary>
        /// One logger per DAL instance, shared by the save and delete methods for their audit
        /// entries.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();

        /// <summary>
        /// Returns the validation message unchanged, or a success text once the command has run.
        /// The Hashtable is changed in place because the id key is removed, so the caller's table
        /// no longer holds DesignationId afterwards. FilterExpression is used only on the update
        /// path.
        /// </summary>
        public string AddorEditDesignation(Hashtable objHashtable, string FilterExpression)
        {
            // Validation must run while DesignationId is still in the table, because the
            // duplicate-code query uses it to exclude the record being edited.
            string RetValue = validateDesignation(objHashtable);
            string strCmd = "";
            if (RetValue == "")
            {
                // A missing or null DesignationId converts to 0 and takes the insert path. For
                // example, 7 updates and 0 inserts.
                if (Convert.ToInt32(objHashtable["DesignationId"]) > 0)
                {
                    // The id is removed so that it is not written as a column, which leaves the
                    // row to update chosen only by FilterExpression.
                    objHashtable.Remove("DesignationId");
                    strCmd = generateUpdateCommand("Designations", objHashtable, FilterExpression);
                     eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" Designation Updated -" + objHashtable["DesignationsName"].ToString(), "0", "0");
                     return  "Designation Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("DesignationId");
                    strCmd = generateInsertCommand("Designations", objHashtable);
                   eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" Designation Inserted -" + objHashtable["DesignationsName"].ToString(), "0", "0");
                    return "Designation Saved Successfully.";
                }
            }
            else
            {
                return RetValue;
            }
        }

        /// <summary>
        /// Works like AddorEditDesignation, but without a uniqueness check or a log entry, and both
        /// branches return the same message.
        /// </summary>
        public string AddorEditApprovalWorkFlow(Hashtable objHashtable, string FilterExpression)
        {
            string RetValue = validateApprovalWorkFlow(objHashtable);
            string strCmd = "";
            if (RetValue == "")
            {
                if (Convert.ToInt32(objHashtable["ApprovalWorkFlowID"]) > 0)
                {
                    // The key is removed before the command is built, so the caller's Hashtable
                    // loses ApprovalWorkFlowID.
                    objHashtable.Remove("ApprovalWorkFlowID");
                    strCmd = generateUpdateCommand("ApprovalWorkFlow", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strCmd, "");
                        return "ApprovalWorkFlow Saved Successfully.";
                }
                else
                {
                    objHashtable.Remove("ApprovalWorkFlowID");
                   strCmd = generateInsertCommand("ApprovalWorkFlow", objHashtable);
                    eTime_ExecuteNonQuery(strCmd, "");
                        return "ApprovalWorkFlow Saved Successfully.";
                }
            }
            else
            {
                return RetValue;
            }
        }

        /// <summary>
        /// Checks run in order and the first failure wins. Every key read here must be present,
        /// because a missing entry is null and ToString throws NullReferenceException.
        /// </summary>
        public string validateDesignation(System.Collections.Hashtable objHashtable)
        {
            if (objHashtable["DesignationsName"].ToString().Trim() == "")
            {
                return "Please enter the Designation Name.";
            }
            if (objHashtable["DesignationCode"].ToString().Trim() == "")
            {
                return "Please enter the Designation Code.";
            }
                // Doubling single quotes keeps a code such as O'K inside the SQL literal as
                // 'O''K'. The DesignationId<> clause skips the row being edited. For example,
                // editing id 5 with code MGR counts only other rows that have MGR, and an insert
                // (id 0) counts every matching row.
                string strSQL = "SELECT Count(*) from Designations where DesignationCode='" + objHashtable["DesignationCode"].ToString().Replace("'", "''") + "' and DesignationId<>" + Convert.ToInt32(objHashtable["DesignationId"]);
                if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
                {
                    return "Designation Code is already exists";

                }

            return "";

        }
        /// <summary>
        /// Only checks that the name and type are not blank and does not look for duplicates.
        /// </summary>
        public string validateApprovalWorkFlow(System.Collections.Hashtable objHashtable)
        {
            if (objHashtable["WorkFlowName"].ToString().Trim() == "")
            {
                return "Please enter the WorkFlowName.";
            }
            if (objHashtable["WorkFlowType"].ToString().Trim() == "")
            {
                return "Please enter the WorkFlowType.";
            }
            return "";

        }

        /// <summary>
        /// Deletes without checking whether anything uses the workflow, and it reports success
        /// whatever the number of rows affected.
        /// </summary>
        public string DeleteApprovalWorkFlow(int ApprovalWorkFlowID)
        {
            string strSQL = "Delete from ApprovalWorkFlow where ApprovalWorkFlowID=" + ApprovalWorkFlowID;
            eTime_ExecuteNonQuery(strSQL, "");
            return "ApprovalWorkFlow Deleted Successfully.";
        }

        /// <summary>
        /// A designation is removed only when no employee with RecordStatus=1 has it. Employees
        /// with any other status do not block the delete.
        /// </summary>
        public string DeleteDesignation(int DesignationId)
        {
            string retValue = string.Empty;
            // The id is compared as a quoted text value against Employees.Designation.
            string strSQl = "SELECT Count(*) from Employees where Designation='" + DesignationId + "' and RecordStatus=1";
            if (this.eTime_ExecuteScalarInt(strSQl, "") == 0)
            {
                string strCmd = "Delete from Designations where DesignationId=" + DesignationId;
                eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" Designation Deleted", "0", "0");
                    retValue = "Designations Deleted Successfully.";
            }
            else
            {
                retValue = "Deleted Failed.";
            }
            return retValue;
        }

        /// <summary>
        /// When no row matches, the newly constructed Designation is returned with none of its
        /// fields set from the table.
        /// </summary>
        public ClassObj.Designation GetstrSQLDesignationDetails(int DesignationId)
        {
            ClassObj.Designation objDesignation = new ClassObj.Designation();
            string strSQL = "select * from Designations where DesignationId=" + DesignationId;

            var dt = eTime_ReturnDataTable(strSQL, "");

            if (dt.Rows.Count > 0)
            {
                objDesignation.DesignationId = Convert.ToInt32(dt.Rows[0]["DesignationId"].ToString());
                objDesignation.DesignationCode = dt.Rows[0]["DesignationCode"].ToString();
                objDesignation.DesignationsName = dt.Rows[0]["DesignationsName"].ToString();
            }

            dt.Dispose();

            return objDesignation;
        }
        /// <summary>
        /// Maps one workflow row onto ClassObj.ApprovalWorkFlow. When no row matches, the newly
        /// constructed object is returned unchanged.
        /// </summary>
        public ClassObj.ApprovalWorkFlow GetApprovalWorkFlowDetails(int ApprovalWorkFlowID)
        {
            ClassObj.ApprovalWorkFlow objDesignation = new ClassObj.ApprovalWorkFlow();
            string strSQL = "select * from ApprovalWorkFlow where ApprovalWorkFlowID=" + ApprovalWorkFlowID;

            var dt = eTime_ReturnDataTable(strSQL, "");

            if (dt.Rows.Count > 0)
            {
                objDesignation.WorkFlowName = dt.Rows[0]["WorkFlowName"].ToString();
                objDesignation.WorkFlowDescription = dt.Rows[0]["WorkFlowDescription"].ToString();
                objDesignation.WorkFlowType = dt.Rows[0]["WorkFlowType"].ToString();
                // These four flags are converted without a DBNull check, so a NULL in any of them
                // makes Convert.ToBoolean throw InvalidCastException.
                objDesignation.IsPrimaryManager = Convert.ToBoolean(dt.Rows[0]["IsPrimaryManager"]);
                objDesignation.IsSecondaryManager = Convert.ToBoolean(dt.Rows[0]["IsSecondaryManager"]);
                objDesignation.IsCompanyHead = Convert.ToBoolean(dt.Rows[0]["IsCompanyHead"]);
                objDesignation.IsDepartmentHead = Convert.ToBoolean(dt.Rows[0]["IsDepartmentHead"]);
                // The && short-circuits, so a NULL column yields false instead of being converted.
                objDesignation.IsLevelBasedWorkFlow = dt.Rows[0]["IsLevelBasedWorkFlow"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["IsLevelBasedWorkFlow"]);

                // A NULL CategoryId becomes 0.
                objDesignation.CategoryId = dt.Rows[0]["CategoryId"] !=  DBNull.Value ? Convert.ToInt16(dt.Rows[0]["CategoryId"])  : 0;
                objDesignation.IsFullTrustFlow = dt.Rows[0]["IsFullTrustFlow"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["IsFullTrustFlow"]);
            }

            dt.Dispose();

            return objDesignation;
        }
        /// <summary>
        /// Takes the id as text and returns that designation's DesignationCode. Blank or whitespace
        /// input returns "" without a query, and non-numeric text makes Convert.ToInt32 throw
        /// FormatException.
        /// </summary>
        public string GetDesignationByName(string  DesignationId)
        {
            if (!string.IsNullOrWhiteSpace(DesignationId))
            {
                string strSQL = "SELECT DesignationCode from Designations where DesignationId=" + Convert.ToInt32(DesignationId);
                return eTime_ExecuteScalarStr(strSQL, "");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The reverse of GetDesignationByName: a null code is treated as "" and quotes are doubled
        /// before the exact-match lookup.
        /// </summary>
        public int GetDesignationIdByDesignationCode(string DesignationCode)
        {
            string strSQL = "SELECT DesignationId from Designations where DesignationCode='" + (DesignationCode ?? "").Replace("'", "''") + "'";
            return eTime_ExecuteScalarInt(strSQL, "");
        }

        /// <summary>
        /// Returns every row and column of Designations in a new DataTable that the caller owns.
        /// </summary>
        public DataTable GetDesignations()
        {
            DataTable dtDesignations =new DataTable();
            string strSQL = "SELECT * from Designations";
            eTime_FillDataTable(strSQL, "", dtDesignations, "");
            return dtDesignations;
        }
    }

}

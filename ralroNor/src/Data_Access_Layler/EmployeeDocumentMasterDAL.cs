/*
 * Validates, saves, deletes and loads rows of the EmployeeDocumentMaster table by building SQL
 * text and running it through the execute helpers inherited from DatabaseGlobal. A save goes
 * through validateEmployeeDocumentMaster first, and only an empty-string result lets it continue
 * to an update or insert followed by a log entry through LoggingDAL. Every public method returns a
 * user-facing message string, except the loader, which copies the first matching row into an
 * EmployeeDocumentMaster object. Nullable numeric columns become 0 there, and nullable timestamps
 * are simply left unset.
 */
using System;
using System.Data;
using eTimeMate;
using ralroNor.ClassObj;
namespace ralroNor.Data_Access_Layler
{
    public class EmployeeDocumentMasterDAL : DatabaseGlobal
    {

        # region AddorEdit EmployeeDocumentMaster


        /// <summary>
        /// The caller's hashtable is changed: its EmployeeDocumentMasterId key is removed on both
        /// branches, so it cannot be reused for another save without putting the key back.
        /// DocumentNumber must be present, because a missing key yields null and calling ToString
        /// on it throws.
        /// </summary>
        public string AddorEditEmployeeDocumentMaster(System.Collections.Hashtable objHashtable, string FilterExpression)
        {
            LoggingDAL objLoggingDAL = new LoggingDAL();
            string ValidateResponse = validateEmployeeDocumentMaster(objHashtable);
            string sqlString = "";
            if (ValidateResponse == "")
            {
                // Convert.ToInt32 turns a missing key into 0, so an id of 0 or less, or no id at
                // all, inserts a new row, while an id such as 7 updates.
                if (Convert.ToInt32(objHashtable["EmployeeDocumentMasterId"]) > 0)
                {
                    objHashtable.Remove("EmployeeDocumentMasterId");//Primary key should be removed bcoz updation not require for this 
                    // Which rows change is decided by FilterExpression alone, because the id has
                    // already been removed from the column values.
                    sqlString = generateUpdateCommand("EmployeeDocumentMaster", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(sqlString, "");
                    objLoggingDAL.InserLog(" EmployeeDocumentMaster  updated  - " + objHashtable["DocumentNumber"].ToString().Trim(), "0", "0");
                    return "EmployeeDocumentMaster Saved Successfully.";
                }
                else
                {
                    objHashtable.Remove("EmployeeDocumentMasterId");//Primary key should be removed bcoz updation not require for this 
                    sqlString = generateInsertCommand("EmployeeDocumentMaster", objHashtable);
                    eTime_ExecuteNonQuery(sqlString, "");
                    objLoggingDAL.InserLog(" EmployeeDocumentMaster  Added  - " + objHashtable["DocumentNumber"].ToString().Trim(), "0", "0");
                    return "EmployeeDocumentMaster Saved Successfully.";
                }
            }
            // A non-empty validation message comes back unchanged and nothing is written or
            // logged.
            return ValidateResponse;
        }

        public string validateEmployeeDocumentMaster(System.Collections.Hashtable objHashtable)
        {
            // A blank or whitespace-only number is rejected before any query runs.
            if (objHashtable["DocumentNumber"].ToString().Trim() == "")
                return "Please enter the Document Number.";
            // Doubles backslashes and single quotes so the value can sit inside the quoted SQL
            // literal, e.g. O'Neil becomes O''Neil.
            string documentNumber = objHashtable["DocumentNumber"].ToString().Replace("\\", "\\\\").Replace("'", "''");
            // Duplicates are counted only for the same employee, and the row's own id is excluded
            // so that re-saving an edited record keeps its number; a new record uses id 0.
            string sqlString = "SELECT Count(*) from EmployeeDocumentMaster where DocumentNumber='" + documentNumber + "' and EmployeeId=" + Convert.ToInt32(objHashtable["EmployeeId"]).ToString() + " and EmployeeDocumentMasterId<>" + Convert.ToInt32(objHashtable["EmployeeDocumentMasterId"]).ToString();
            // Any count above zero blocks the save.
            if (Convert.ToInt32(eTime_ExecuteScalar(sqlString, "")) > 0)
                return "DocumentNumber is already exists";
            return "";
        }
        #endregion

        #region Delete EmployeeDocumentMaster     
        public string DeleteEmployeeDocumentMaster(int EmployeeDocumentMasterId)
        {
            LoggingDAL objLoggingDAL = new LoggingDAL();
            string sqlString = "";
            // There is no existence check, so an unknown id deletes nothing yet is still logged
            // and reported as deleted.
            sqlString = "DELETE FROM EmployeeDocumentMaster WHERE EmployeeDocumentMasterId=" + EmployeeDocumentMasterId.ToString();
            eTime_ExecuteNonQuery(sqlString, "");
            objLoggingDAL.InserLog(" EmployeeDocumentMaster  Deleted  - " + EmployeeDocumentMasterId.ToString(), "0", "0");
            return "EmployeeDocumentMaster Deleted Successfully.";
        }
        #endregion

        #region Get EmployeeDocumentMaster Mater Details
        public EmployeeDocumentMaster GetEmployeeDocumentMasterDetails(int EmployeeDocumentMasterId)
        {
            // When no row matches, this object is returned with its default values.
            EmployeeDocumentMaster objClassObjEmployeeDocumentMaster = new EmployeeDocumentMaster();
            string sqlString = "SELECT * FROM EmployeeDocumentMaster WHERE EmployeeDocumentMasterId=" + EmployeeDocumentMasterId.ToString();
            DataTable tblMasterDetails = eTime_ReturnDataTable(sqlString, "");
            if (tblMasterDetails.Rows.Count > 0)
            {
                objClassObjEmployeeDocumentMaster.EmployeeDocumentMasterId = Convert.ToInt32(tblMasterDetails.Rows[0]["EmployeeDocumentMasterId"]);
                objClassObjEmployeeDocumentMaster.EmployeeId = Convert.ToInt32(tblMasterDetails.Rows[0]["EmployeeId"]);
                objClassObjEmployeeDocumentMaster.DocumentMasterId = Convert.ToInt32(tblMasterDetails.Rows[0]["DocumentMasterId"]);
                objClassObjEmployeeDocumentMaster.DocumentNumber = tblMasterDetails.Rows[0]["DocumentNumber"].ToString();
                objClassObjEmployeeDocumentMaster.DocumentIssueCity = tblMasterDetails.Rows[0]["DocumentIssueCity"].ToString();
                objClassObjEmployeeDocumentMaster.DocumentIssuerCompany = tblMasterDetails.Rows[0]["DocumentIssuerCompany"].ToString();
                // These three date columns are converted directly and expect non-null values.
                objClassObjEmployeeDocumentMaster.DocumentIssueDate = Convert.ToDateTime(tblMasterDetails.Rows[0]["DocumentIssueDate"]);
                objClassObjEmployeeDocumentMaster.DocumentStartDate = Convert.ToDateTime(tblMasterDetails.Rows[0]["DocumentStartDate"]);
                objClassObjEmployeeDocumentMaster.DocumentExpiredOnDate = Convert.ToDateTime(tblMasterDetails.Rows[0]["DocumentExpiredOnDate"]);
                // DBNull in DocumentValue, IsEmailAlert or EmailAlertSentBeforeDays maps to 0.
                objClassObjEmployeeDocumentMaster.DocumentValue = tblMasterDetails.Rows[0]["DocumentValue"] == DBNull.Value ? 0 : Convert.ToInt32(tblMasterDetails.Rows[0]["DocumentValue"]);
                objClassObjEmployeeDocumentMaster.IsEmailAlert = tblMasterDetails.Rows[0]["IsEmailAlert"] == DBNull.Value ? 0 : Convert.ToInt32(tblMasterDetails.Rows[0]["IsEmailAlert"]);
                objClassObjEmployeeDocumentMaster.EmailAlertSentBeforeDays = tblMasterDetails.Rows[0]["EmailAlertSentBeforeDays"] == DBNull.Value ? 0 : Convert.ToInt32(tblMasterDetails.Rows[0]["EmailAlertSentBeforeDays"]);
                // A null timestamp leaves the property at whatever default the object has.
                if (tblMasterDetails.Rows[0]["LastEmailAlertSentOn"] != DBNull.Value)
                    objClassObjEmployeeDocumentMaster.LastEmailAlertSentOn = Convert.ToDateTime(tblMasterDetails.Rows[0]["LastEmailAlertSentOn"]);
                objClassObjEmployeeDocumentMaster.Description = tblMasterDetails.Rows[0]["Description"].ToString();
                objClassObjEmployeeDocumentMaster.EmailNotificationMailIds = tblMasterDetails.Rows[0]["EmailNotificationMailIds"].ToString();
                if (tblMasterDetails.Rows[0]["LastEmailNotificationSentOn"] != DBNull.Value)
                    objClassObjEmployeeDocumentMaster.LastEmailNotificationSentOn = Convert.ToDateTime(tblMasterDetails.Rows[0]["LastEmailNotificationSentOn"]);
            }
            // The table is released only after all values have been copied out.
            tblMasterDetails.Dispose();
            return objClassObjEmployeeDocumentMaster;

        }
      #endregion
    }
}

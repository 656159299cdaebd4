using System;
using System.Collections;
using System.Data;
using ralroNor.ClassObj;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// HRMS_ClientDAL deals with CRD operation of Client Master
    /// </summary>
    public class HRMS_ClientDAL : DatabaseGlobal
    {
        /// <summary>
        /// AddorEditClient function is used to Add/Edit the details of Client in the database 
        /// </summary>
        /// <param name="objHashtable">object hashtable to hold the details of object</param>
        /// <param name="FilterExpression">filterexpression to hold the condition of update statemnet</param>
        /// <returns>string value with message</returns>
        public string AddorEditClient(Hashtable objHashtable, string FilterExpression)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            // Validation runs before any write. A non-empty message means nothing is written and
            // that message is returned to the caller unchanged.
            string strMessage = validateClient(objHashtable), strSQLQuery = "";

            if (strMessage == "")
            {
                // A ClientId above zero selects an update. Zero, a negative id, or a null value
                // (which Convert.ToInt32 reads as 0) selects an insert.
                if (Convert.ToInt32(objHashtable["ClientId"]) > 0)
                {
                    // ClientId is removed from the caller's hashtable before the command is built,
                    // so the key column is never written. The row to update is chosen only by
                    // FilterExpression.
                    objHashtable.Remove("ClientId");
                    strSQLQuery = generateUpdateCommand("HRMS_Client", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    // ClientCode is still in the hashtable here, and validateClient has already
                    // required it to be non-empty.
                    objLoggingManagement.InserLog(" Client  updated  - " + objHashtable["ClientCode"].ToString().Trim(), "0", "0");
                    return "Client Saved Successfully.";
                }
                else
                {
                    objHashtable.Remove("ClientId");
                    strSQLQuery = generateInsertCommand("HRMS_Client", objHashtable);
                    eTime_ExecuteNonQuery(strSQLQuery);
                    objLoggingManagement.InserLog(" Client  Added  - " + objHashtable["ClientCode"].ToString().Trim(), "0", "0");
                    return "Client Saved Successfully.";
                }
            }
            else
            {
                return strMessage;
            }
        }

        /// <summary>
        /// validateClient function is used to validate the details of Client in the database 
        /// </summary>
        /// <param name="objHashtable">object hashtable to hold the details of object</param>
        /// <returns>string value with message</returns>
        public string validateClient(Hashtable objHashtable)
        {
            // Each field is read with ToString, so ClientName and ClientCode must be present and
            // non-null. A missing key gives null from the Hashtable indexer and throws instead of
            // returning a message.
            if (objHashtable["ClientName"].ToString().Trim() == "")
            {
                return "Please enter the Client name.";
            }
            if (objHashtable["ClientCode"].ToString().Trim() == "")
            {
                return "Please enter the Client Code.";
            }
            // The check excludes the row's own ClientId, so re-saving a client with an unchanged
            // code passes. Single quotes are doubled to keep the code inside the literal, so AB'C
            // is compared as AB''C.
            string strSQLQuery = "SELECT Count(*) from HRMS_Client where ClientCode='" + objHashtable["ClientCode"].ToString().Replace("'", "''") + "' and ClientId<>" + Convert.ToInt32(objHashtable["ClientId"]).ToString();
            if (Convert.ToInt32(eTime_ExecuteScalar(strSQLQuery)) > 0)
            {
                return "Client Name is already exists";
            }
            return "";
        }

        /// <summary>
        /// DeleteClient function is used to Delete the details of Client in the database 
        /// </summary>
        /// <param name="ClientId">ID of the Client</param>
        /// <returns>string value with message</returns>
        public string DeleteClient(int ClientId)
        {
            LoggingDAL objLoggingManagement = new LoggingDAL();
            // The success message is returned whether or not any row matched the id.
            string strSQLQuery = "Delete from HRMS_Client Where ClientId=" + ClientId.ToString();
            eTime_ExecuteNonQuery(strSQLQuery);
            objLoggingManagement.InserLog(" Client  Deleted  - " + ClientId.ToString(), "0", "0");
            return "Client Deleted Successfully.";
        }

        /// <summary>
        /// GetClientDetails function is used to get Client Details
        /// </summary>
        /// <param name="ClientId">ID of the Client</param>
        /// <returns>HRMS_Client object with data</returns>
        public HRMS_Client GetClientDetails(int ClientId)
        {
            HRMS_Client objClient = new HRMS_Client();
            string strSQLQuery = "select * from HRMS_Client where ClientId=" + ClientId.ToString();
            DataTable dtTable = eTime_ReturnDataTable(strSQLQuery);
            // When no row matches, a new HRMS_Client with its default values is returned rather
            // than null.
            if (dtTable.Rows.Count > 0)
            {
                objClient.ClientId = Convert.ToInt32(dtTable.Rows[0]["ClientId"]);
                // A DBNull text column becomes "" and a null ReposiblePersonId becomes 0, so
                // callers never receive DBNull.
                objClient.ClientCode = (dtTable.Rows[0]["ClientCode"] == DBNull.Value) ? "" : dtTable.Rows[0]["ClientCode"].ToString();
                objClient.ClientName = (dtTable.Rows[0]["ClientName"] == DBNull.Value) ? "" : dtTable.Rows[0]["ClientName"].ToString();
                objClient.ClientContactEmail = (dtTable.Rows[0]["ClientContactEmail"] == DBNull.Value) ? "" : dtTable.Rows[0]["ClientContactEmail"].ToString();
                objClient.ClientContactName = (dtTable.Rows[0]["ClientContactName"] == DBNull.Value) ? "" : dtTable.Rows[0]["ClientContactName"].ToString();
                objClient.ClientDescrption = (dtTable.Rows[0]["ClientDescrption"] == DBNull.Value) ? "" : dtTable.Rows[0]["ClientDescrption"].ToString();
                objClient.ReposiblePersonId = (dtTable.Rows[0]["ReposiblePersonId"] == DBNull.Value) ? 0 : Convert.ToInt32(dtTable.Rows[0]["ReposiblePersonId"]);
            }
            dtTable.Dispose();
            return objClient;
        }
    }
}

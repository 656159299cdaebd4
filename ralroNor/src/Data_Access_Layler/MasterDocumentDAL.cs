using System;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// MasterDocumentDAL deals with CRD operation of MasterDocument
    /// </summary>
    public class MasterDocumentDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// AddorEditMasterDocument function is used to Add/Edit the details of MasterDocument in the database 
        /// </summary>
        /// <param name="objMasterDocument">MasterDocument object with the details to save</param>
        /// <returns>string value with message</returns>
        public string AddorEditMasterDocument(MasterDocument objMasterDocument)
        {
            // All four text fields are required and whitespace-only counts as blank. The first
            // blank field in this order returns its message and nothing is written.
            if (string.IsNullOrWhiteSpace(objMasterDocument.MasterDocumentName))
            {
                return "please enter MasterDocumentName";
            }
            if (string.IsNullOrWhiteSpace(objMasterDocument.DocumentType))
            {
                return "please enter DocumentType";
            }
            if (string.IsNullOrWhiteSpace(objMasterDocument.Remarks))
            {
                return "please enter Remarks";
            }
            if (string.IsNullOrWhiteSpace(objMasterDocument.UploadFileName))
            {
                return "pleaseupload file";
            }
            // A positive MasterDocumentId updates that row directly by id. Otherwise a new row is
            // inserted, and this method does not set MasterDocumentId on the object.
            if (objMasterDocument.MasterDocumentId > 0)
            {
                // Every value has its single quotes doubled, so a name such as Bob's file is
                // stored as entered.
                string strSQLQuery = "Update MasterDocument set MasterDocumentName='" + objMasterDocument.MasterDocumentName.Replace("'", "''") + "',Remarks='" + objMasterDocument.Remarks.Replace("'", "''") + "',DocumentType='" + objMasterDocument.DocumentType.Replace("'", "''") + "',UploadFileName='" + objMasterDocument.UploadFileName.Replace("'", "''") + "' where MasterDocumentId=" + objMasterDocument.MasterDocumentId.ToString();
                eTime_ExecuteNonQuery(strSQLQuery);

            }
            else
            {
                string strSQLQuery = "insert into MasterDocument(MasterDocumentName,Remarks,DocumentType,UploadFileName) values('" + objMasterDocument.MasterDocumentName.Replace("'", "''") + "','" + objMasterDocument.Remarks.Replace("'", "''") + "','" + objMasterDocument.DocumentType.Replace("'", "''") + "','" + objMasterDocument.UploadFileName.Replace("'", "''") + "')";
                eTime_ExecuteNonQuery(strSQLQuery);
            }
            return "MasterDocument Saved Successfully.";
        }

        /// <summary>
        /// DeleteMasterDocument function is used to Delete the details of MasterDocument in the database 
        /// </summary>
        /// <param name="MasterDocumentId">ID of the MasterDocument</param>
        /// <returns>string value with message</returns>
        public string DeleteMasterDocument(int MasterDocumentId)
        {
            // The success message is returned whether or not a row matched the id.
            string strSQLQuery = "Delete from MasterDocument Where MasterDocumentId=" + MasterDocumentId.ToString();
            eTime_ExecuteNonQuery(strSQLQuery);
            return "MasterDocument Deleted Successfully.";
        }

        /// <summary>
        /// GetMasterDocumentDetails function is used to get MasterDocument Details
        /// </summary>
        /// <param name="MasterDocumentId">ID of the MasterDocument</param>
        /// <returns>MasterDocument object with data</returns>
        public MasterDocument GetMasterDocumentDetails(int MasterDocumentId)
        {
            MasterDocument objMasterDocument = new MasterDocument();
            string strSQLQuery = "select * from MasterDocument where MasterDocumentId=" + MasterDocumentId.ToString();
            DataTable dtTable = eTime_ReturnDataTable(strSQLQuery);
            // When no row matches, a default MasterDocument is returned rather than null.
            if (dtTable.Rows.Count > 0)
            {
                objMasterDocument.MasterDocumentId = Convert.ToInt32(dtTable.Rows[0]["MasterDocumentId"]);
                // ToString turns a DBNull column into an empty string.
                objMasterDocument.MasterDocumentName = dtTable.Rows[0]["MasterDocumentName"].ToString();
                objMasterDocument.Remarks = dtTable.Rows[0]["Remarks"].ToString();
                objMasterDocument.DocumentType = dtTable.Rows[0]["DocumentType"].ToString();
                objMasterDocument.UploadFileName = dtTable.Rows[0]["UploadFileName"].ToString();

            }
            dtTable.Dispose();
            return objMasterDocument;
        }
    }
}

/*
 * Stores, lists and deletes KYC document numbers per employee in PRoll_EmployeeKYCDocumentDetails.
 * Each method opens the shared connection, runs one SQL statement built as text, and closes the
 * connection in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{ 
    public class EmployeeKYCDocumentDetailsManagement : DatabaseGlobal 
	{
        public void AddEmployeeKYCDocumentDetails(EmployeeKYCDocumentDetails objEmployeeKYCDocumentDetails)
        {
            try
            {
                OpenConnection();

                // A null DocumentNumber is stored as an empty string. Each single quote is doubled
                // so the value stays inside its quoted literal; for example, AB'12 is written as
                // 'AB''12'.
                string SQL = "INSERT INTO PRoll_EmployeeKYCDocumentDetails (EmployeeId, DocumentTypeId, DocumentNumber) " +
                            "Values (" + objEmployeeKYCDocumentDetails.EmployeeId.ToString() + ", " +
                            objEmployeeKYCDocumentDetails.DocumentTypeId.ToString() + ", '" +
                            (objEmployeeKYCDocumentDetails.DocumentNumber ?? "").Replace("'", "''") + "')";

                SmartOfficePayroll_ExecuteNonQuery(SQL);
            }
            finally { CloseConnection(); }
        }

        /// <summary>
        /// Returns every document row for the employee, mapped to objects by
        /// CommonFunction.ConvertDataTable.
        /// </summary>
        public List<EmployeeKYCDocumentDetails> GetEmployeeKYCDocumentDetails(int EmployeeId)
        {
            DataSet ds = new DataSet();
            List<EmployeeKYCDocumentDetails> lstEmployeeKYCDocumentDetails = new List<EmployeeKYCDocumentDetails>();
            try
            {
                OpenConnection();

                string SQL =
                    "SELECT     * " +
                    "FROM       PRoll_EmployeeKYCDocumentDetails   " +
                    "WHERE     EmployeeId =" + EmployeeId.ToString();

                SmartOfficePayroll_FillDataset(SQL, "", ds);

                lstEmployeeKYCDocumentDetails = CommonFunction.ConvertDataTable<EmployeeKYCDocumentDetails>(ds.Tables[0]);

            }
            finally { ds.Dispose(); CloseConnection(); }

            return lstEmployeeKYCDocumentDetails;
        }

        /// <summary>
        /// Runs the same query as GetEmployeeKYCDocumentDetails, returned as the raw first table.
        /// </summary>
        public DataTable GetEmployeeKYCDocumentDetailsDataTable(int EmployeeId)
        {

            DataSet ds = new DataSet();
            List<EmployeeKYCDocumentDetails> lstEmployeeKYCDocumentDetails = new List<EmployeeKYCDocumentDetails>();
            try
            {
                OpenConnection();

                string SQL =
                    "SELECT     * " +
                    "FROM       PRoll_EmployeeKYCDocumentDetails   " +
                    "WHERE     EmployeeId =" + EmployeeId.ToString();

                SmartOfficePayroll_FillDataset(SQL, "", ds);

            }
            finally { ds.Dispose(); CloseConnection(); }

            return ds.Tables[0];
        }


        /// <summary>
        /// Matches rows on EmployeePFKYCDetailsId, not on EmployeeId, so it removes a single
        /// document entry rather than all of an employee's documents.
        /// </summary>
        public void DeleteEmployeeKYCDocumentDetails(int EmployeePFKYCDetailsId)
        {
            try
            {
                OpenConnection();

                string SQL =
                    "DELETE  " +
                    "FROM   PRoll_EmployeeKYCDocumentDetails   " +
                    "WHERE  EmployeePFKYCDetailsId =" + EmployeePFKYCDetailsId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(SQL);
            }
            finally { CloseConnection(); }
        }

    }

}

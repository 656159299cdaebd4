/*
 * Maintains loan types in PRoll_Loan: add, update, read and delete. Add and update throw before
 * writing when another loan already uses the name, and text values are passed through
 * EscapeSqlValue. Reads return either a single Loan model, a list mapped by
 * CommonFunction.ConvertDataTable, or the raw table. Each method opens the inherited connection
 * and closes it in finally.
 */
using ralroNor.ClassObj;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    public class LoanManagement : DatabaseGlobal
    {
        /// <summary>
        /// "select 1" returns a value when any loan has this name, so Exists greater than 0 marks a
        /// duplicate and the insert is skipped by the thrown exception.
        /// </summary>
        public void AddLoan(Loan objLoan )
        {
            
            
            try
            {
                OpenConnection();

                string CheckExistsQuery = "select 1 from PRoll_Loan where LoanName='" + EscapeSqlValue(objLoan.LoanName) + "'";
                int  Exists= SmartOfficePayroll_ExecuteScalarInt(CheckExistsQuery);

                if (Exists>0)
                {
                    throw new Exception("Loan is already exists., 18, 0");

                }

                string query = @" INSERT INTO PRoll_Loan (LoanName, Description) Values ('" + EscapeSqlValue(objLoan.LoanName) + "','"
                    + EscapeSqlValue(objLoan.Description) + "')";


                SmartOfficePayroll_ExecuteNonQuery(query);

            }
            finally
            {
                CloseConnection();
            }
        }
        public void UpdateLoan(Loan objLoan)
        {
          
                 

            try
            {
                OpenConnection();

                // The LoanId exclusion ignores the loan's own row, so saving a loan under its
                // unchanged name passes the check.
                string CheckExistsQuery = "select 1 from PRoll_Loan where LoanName='" + EscapeSqlValue(objLoan.LoanName) + "' and LoanId<>'" + objLoan.LoanId.ToString() + "'";
                int Exists = SmartOfficePayroll_ExecuteScalarInt(CheckExistsQuery);

                if (Exists>0)
                {
                    throw new Exception("Loan is already exists., 18, 0");

                }


                // Only the name and description change; LoanId picks the row.
                string query = "UPDATE PRoll_Loan  SET LoanName = '" + EscapeSqlValue(objLoan.LoanName) + "', Description = '"
                    + EscapeSqlValue(objLoan.Description)  + "'  WHERE  LoanId = " + objLoan.LoanId.ToString();


                SmartOfficePayroll_ExecuteNonQuery(query);
            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Returns a Loan whose LoanId stays 0 when no row matches, which lets callers tell a
        /// missing loan apart.
        /// </summary>
        public Loan GetLoanDetails(int LoanId)
        {
            DataSet dsLoan = new DataSet();
            Loan objLoan = new Loan();
            objLoan.LoanId = 0;

            try
            {
                OpenConnection();

                string query = "SELECT *" +
                                " FROM   PRoll_Loan" +
                                " WHERE LoanId = '" + LoanId.ToString() + "' OR '" + LoanId.ToString() + "' IS NULL";

                SmartOfficePayroll_FillDataset(query, "", dsLoan);
                // The rows are already in the DataSet, so the mapping below does not need the
                // connection.
                CloseConnection();

                if (dsLoan.Tables[0].Rows.Count > 0)
                {
                    // Only the first matching row is mapped into the returned object.
                    objLoan.LoanId = Convert.ToInt16(dsLoan.Tables[0].Rows[0]["LoanId"]);



                    objLoan.LoanName = Convert.ToString(dsLoan.Tables[0].Rows[0]["LoanName"]);


                    objLoan.Description = Convert.ToString(dsLoan.Tables[0].Rows[0]["Description"]);
                }




            }
            finally
            {
                dsLoan.Dispose();
                CloseConnection();
            }
            return objLoan;
        }
        /// <summary>
        /// Reads every loan and converts the table into a list of Loan models.
        /// </summary>
        public List<Models.Loan> GetLoans()
        {
            DataSet dsLoan = new DataSet();
            List<TorroTec.Models.Loan> objLoanList = new List <Loan>();

            try
            {
                OpenConnection();

                string query = "SELECT * FROM PRoll_Loan";

                SmartOfficePayroll_FillDataset(query, "", dsLoan);

                objLoanList = CommonFunction.ConvertDataTable<TorroTec.Models.Loan>(dsLoan.Tables[0]);
            }
            finally
            {
                dsLoan.Dispose();

                CloseConnection();
            }
            return objLoanList;
        }

        /// <summary>
        /// Runs the same query as GetLoans but hands back the table without mapping it.
        /// </summary>
        public DataTable GetLoansDataTable()
        {
            DataSet dsLoan = new DataSet();
            List<TorroTec.Models.Loan> objLoanList = new List<Loan>();

            try
            {
                OpenConnection();

                string query = "SELECT * FROM PRoll_Loan";

                SmartOfficePayroll_FillDataset(query, "", dsLoan);
            }
            finally
            {
                dsLoan.Dispose();

                CloseConnection();
            }
            return dsLoan.Tables[0];
        }

        /// <summary>
        /// Deletes by id; an id with no row simply affects nothing.
        /// </summary>
        public void DeleteLoan(int LoanId)
        {
            try
            {
                OpenConnection();

                string query = "DELETE FROM  PRoll_Loan WHERE  LoanId = " + LoanId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(query);
            }
            finally
            {
                CloseConnection();
            }
        }


    }
}

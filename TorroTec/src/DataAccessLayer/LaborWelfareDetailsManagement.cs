/*
 * Manages labour welfare rules in PRoll_LaborWelfareDetails. Each rule is tied to a state and
 * holds an effective date, three contribution-period dates, employee and employer contribution
 * amounts, a description and two integer formula values. Add, update and delete each build one
 * concatenated statement and run it with SmartOfficePayroll_ExecuteNonQuery; the readers fill a
 * DataSet and either map one row by hand or pass the table to CommonFunction.ConvertDataTable.
 * Every method opens the inherited connection first and closes it in a finally block. The list
 * readers inner-join PRoll_States to add StateName, so a rule whose StateId has no state is left
 * out of lists but is still returned by id.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class LaborWelfareDetailsManagement : DatabaseGlobal
    {


        #region "LaborWelfareDetails"


        /// <summary>
        /// Inserts one rule, writing all four dates in yyyy-MM-dd form.
        /// </summary>
        public void AddLaborWelfareDetails(LaborWelfareDetails objLaborWelfareDetails)
        {



            try
            {
                OpenConnection();

                // The column order here must match the value order below; in both lists
                // EmployeeContriFormula comes before EmployerContriFormula. The two formula values
                // go in unquoted as integers, while the amounts and dates are quoted. A null name
                // or description becomes empty text with single quotes doubled.
                string sSql = "INSERT INTO PRoll_LaborWelfareDetails " +
                    " (EffectiveFrom, StateId, LaborWelfareName, ContributionPeroid1, ContributionPeroid2, ContributionPeroid3, " +
              " EmployeeContribution, EmployerContribution, Description,EmployeeContriFormula,EmployerContriFormula) " +
                    " Values " +
                    " ('" + objLaborWelfareDetails.EffectiveFrom.ToString("yyyy-MM-dd") + "', '" + objLaborWelfareDetails.StateId.ToString() + "', '" +
                      (objLaborWelfareDetails.LaborWelfareName ?? "").Replace("'", "''") + "', '" + objLaborWelfareDetails.ContributionPeroid1.ToString("yyyy-MM-dd") + "', '" +
                      objLaborWelfareDetails.ContributionPeroid2.ToString("yyyy-MM-dd") + "', '" + objLaborWelfareDetails.ContributionPeroid3.ToString("yyyy-MM-dd") +
              "', '" + objLaborWelfareDetails.EmployeeContribution.ToString() + "', '" + objLaborWelfareDetails.EmployerContribution.ToString() +
                      "', '" + (objLaborWelfareDetails.Description ?? "").Replace("'", "''") + "' ," + objLaborWelfareDetails.EmployeeContriFormula.ToString() + "," +
                      objLaborWelfareDetails.EmployerContriFormula.ToString() + " )";

                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
            finally
            {
                CloseConnection();
            }


        }

        /// <summary>
        /// Overwrites the rule whose LaborWelfareId matches. StateId, both contribution amounts and
        /// both formula values are written without quotes; the name, description and
        /// contribution-period dates are quoted text.
        /// </summary>
        public void UpdateLaborWelfareDetails(LaborWelfareDetails objLaborWelfareDetails)
        {

            try
            {
                OpenConnection();
                // The formula columns are set in the reverse order from the insert. SET names each
                // column, so the order does not change the result.
                string sSql = " UPDATE PRoll_LaborWelfareDetails " +
                    " SET " +
                    "   EffectiveFrom = #" + objLaborWelfareDetails.EffectiveFrom.ToString("yyyy-MM-dd") + "#, StateId = " + objLaborWelfareDetails.StateId.ToString() + "," +
                    " LaborWelfareName = '" + (objLaborWelfareDetails.LaborWelfareName ?? "").Replace("'", "''") + "', ContributionPeroid1 = '" +
                    objLaborWelfareDetails.ContributionPeroid1.ToString("yyyy-MM-dd") + "', ContributionPeroid2 = '" +
                    objLaborWelfareDetails.ContributionPeroid2.ToString("yyyy-MM-dd") + "', ContributionPeroid3 = '" +
                    objLaborWelfareDetails.ContributionPeroid3.ToString("yyyy-MM-dd") + "', EmployeeContribution = " +
                    objLaborWelfareDetails.EmployeeContribution.ToString() + ", EmployerContribution = " +
                    objLaborWelfareDetails.EmployerContribution.ToString() + ", Description = '" + (objLaborWelfareDetails.Description ?? "").Replace("'", "''") +
                    "',EmployerContriFormula=" + objLaborWelfareDetails.EmployerContriFormula.ToString() + ",EmployeeContriFormula=" +
                    objLaborWelfareDetails.EmployeeContriFormula.ToString()+
                    
              "   WHERE  LaborWelfareId = " + objLaborWelfareDetails.LaborWelfareId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
            finally
            {
                CloseConnection();
            }


        }

        /// <summary>
        /// Returns the rule with this id, or an object whose LaborWelfareId is 0 when it is absent.
        /// The query reads the table alone, without the state join, so no state name is loaded
        /// here.
        /// </summary>
        public Models.LaborWelfareDetails GetLaborWelfareDetailsDetails(int LaborWelfareDetailsId)
        {
            DataSet ds = new DataSet();
            Models.LaborWelfareDetails objLaborWelfareDetails = new LaborWelfareDetails { LaborWelfareId = 0 };
            try
            {
                OpenConnection();
                string sSql = " SELECT *  FROM   PRoll_LaborWelfareDetails  WHERE LaborWelfareId = " + LaborWelfareDetailsId.ToString();

                SmartOfficePayroll_FillDataset(sSql, "", ds);
                // The rows are already in the DataSet, so the connection is closed before mapping.
                // The finally block calls CloseConnection again.
                CloseConnection();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt16 throws OverflowException for an id or StateId above 32767.
                    objLaborWelfareDetails.LaborWelfareId =  Convert.ToInt16(ds.Tables[0].Rows[0]["LaborWelfareId"]);
                    objLaborWelfareDetails.StateId = Convert.ToInt16(ds.Tables[0].Rows[0]["StateId"]);
                    objLaborWelfareDetails.LaborWelfareName = Convert.ToString(ds.Tables[0].Rows[0]["LaborWelfareName"]);
                    objLaborWelfareDetails.Description =  Convert.ToString(ds.Tables[0].Rows[0]["Description"]);
                    // The amount and date columns are converted without a DBNull check, so a null
                    // in any of them throws InvalidCastException.
                    objLaborWelfareDetails.EmployeeContribution = Convert.ToDecimal(ds.Tables[0].Rows[0]["EmployeeContribution"]);
                    objLaborWelfareDetails.EmployerContribution = Convert.ToDecimal(ds.Tables[0].Rows[0]["EmployerContribution"]);
                    objLaborWelfareDetails.EffectiveFrom = Convert.ToDateTime(ds.Tables[0].Rows[0]["EffectiveFrom"]);
                    objLaborWelfareDetails.ContributionPeroid1 = Convert.ToDateTime(ds.Tables[0].Rows[0]["ContributionPeroid1"]);
                    objLaborWelfareDetails.ContributionPeroid2 = Convert.ToDateTime(ds.Tables[0].Rows[0]["ContributionPeroid2"]);
                    objLaborWelfareDetails.ContributionPeroid3 = Convert.ToDateTime(ds.Tables[0].Rows[0]["ContributionPeroid3"]);
                    // Only the two formula columns tolerate DBNull, which they read as 0. For
                    // example, a row with no EmployeeContriFormula gives EmployeeContriFormula = 0
                    // instead of throwing.
                    objLaborWelfareDetails.EmployeeContriFormula = ds.Tables[0].Rows[0]["EmployeeContriFormula"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["EmployeeContriFormula"]);
                    objLaborWelfareDetails.EmployerContriFormula = ds.Tables[0].Rows[0]["EmployerContriFormula"] == DBNull.Value ? 0 : Convert.ToInt32(ds.Tables[0].Rows[0]["EmployerContriFormula"]);

                }
                             

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objLaborWelfareDetails;
        }

        /// <summary>
        /// Returns every rule that has a matching state and passes the joined table, including
        /// StateName, to CommonFunction.ConvertDataTable for mapping.
        /// </summary>
        public List<LaborWelfareDetails> GetLaborWelfareDetailss()
        {
            DataSet ds = new DataSet();
            List<LaborWelfareDetails> objLaborWelfareDetailss = new List<LaborWelfareDetails>();
            try
            {
                OpenConnection();
                string sSql = "SELECT PRoll_LaborWelfareDetails.*,StateName " +
                              " FROM   PRoll_LaborWelfareDetails inner join PRoll_States " +
                              " on PRoll_LaborWelfareDetails.StateId=PRoll_States.StateId";
                SmartOfficePayroll_FillDataset(sSql, "", ds);

               objLaborWelfareDetailss =CommonFunction.ConvertDataTable<LaborWelfareDetails>(ds.Tables[0]);

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objLaborWelfareDetailss;
        }

        /// <summary>
        /// Runs the same joined query as GetLaborWelfareDetailss and returns the raw first table,
        /// which has StateName as an extra column after the rule's own columns.
        /// </summary>
        public DataTable GetLaborWelfareDetailssDataTable()
        {
            DataSet ds = new DataSet();
            List<LaborWelfareDetails> objLaborWelfareDetailss = new List<LaborWelfareDetails>();
            try
            {
                OpenConnection();
                string sSql = "SELECT PRoll_LaborWelfareDetails.*,StateName " +
                              " FROM   PRoll_LaborWelfareDetails inner join PRoll_States " +
                              " on PRoll_LaborWelfareDetails.StateId=PRoll_States.StateId";
                SmartOfficePayroll_FillDataset(sSql, "", ds);

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// Deletes the rule with this id; an unknown id removes nothing.
        /// </summary>
        public void DeleteLaborWelfareDetails(int LaborWelfareId)
        {

            try
            {
                OpenConnection();
                string sSql = "DELETE  FROM   PRoll_LaborWelfareDetails  WHERE  LaborWelfareId = " + LaborWelfareId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
            finally
            {
                CloseConnection();
            }


        }

        #endregion


    }
}

/*
 * Stores and reads incentive definitions in PRoll_Incentive. Each holds a name, flags for
 * IsVolPFDependOn, IsPFDependOn, IsESICDependOn and IsPTDependOn, PF and ESIC percentages, a
 * taxable flag and a description. Every method opens the inherited connection, runs one
 * concatenated SQL statement through a SmartOfficePayroll_ helper, and closes the connection in
 * finally. Unlike the tax-slab manager, adding makes no duplicate check, so a repeated name is
 * inserted as a separate row.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class IncentiveManagement : DatabaseGlobal
    {


        #region "Incentive"


        /// <summary>
        /// Inserts one incentive. The column list leaves out IncentiveId, so its value comes from
        /// the table definition rather than from the object.
        /// </summary>
        public void AddIncentive(Incentive objIncentive)
        {

            try
            {
                OpenConnection();

                // Each boolean goes in as bool.ToString(), that is the quoted text "True" or
                // "False", and each percentage as the float's default string form. In the two text
                // fields, null becomes empty text and single quotes are doubled.
                string sSql = "INSERT INTO PRoll_Incentive " +
                    " (IncentiveName, IsVolPFDependOn, IsPFDependOn, PFPercentage, IsESICDependOn, ESICPercentage, IsPTDependOn, IsTaxable, Description) " +
                    " Values " +
                    " ('" + (objIncentive.IncentiveName ?? "").Replace("'", "''") + "', '" + objIncentive.IsVolPFDependOn.ToString() + "', '" + objIncentive.IsPFDependOn.ToString() + "', '" +
                    objIncentive.PFPercentage.ToString() + "', '" + objIncentive.IsESICDependOn.ToString() + "', '" + objIncentive.ESICPercentage.ToString() +
                    "', '" + objIncentive.IsPTDependOn.ToString() + "', '" + objIncentive.IsTaxable.ToString() + "', '" + (objIncentive.Description ?? "").Replace("'", "''") + "' ) ";

                SmartOfficePayroll_ExecuteNonQuery(sSql);


            }
            finally
            {
                CloseConnection();
            }


        }

        /// <summary>
        /// Overwrites all editable columns of the row matching IncentiveId. The name and
        /// description are escaped the same way as in AddIncentive, and the id in the WHERE clause
        /// goes in unquoted.
        /// </summary>
        public void UpdateIncentive(Incentive objIncentive)
        {

            try
            {
                OpenConnection();
                string sSql = " UPDATE PRoll_Incentive " +
                    " SET " +
                    "   IncentiveName = '" + (objIncentive.IncentiveName ?? "").Replace("'", "''") + "', IsVolPFDependOn = '" + objIncentive.IsVolPFDependOn.ToString() + "', IsPFDependOn = '" +
                    objIncentive.IsPFDependOn.ToString() + "', PFPercentage = '" + objIncentive.PFPercentage.ToString() +
                    "', IsESICDependOn = '" + objIncentive.IsESICDependOn.ToString() + "', ESICPercentage =  '" + objIncentive.ESICPercentage.ToString() +
                    "', IsPTDependOn = '" + objIncentive.IsPTDependOn.ToString() + "', IsTaxable =  '" + objIncentive.IsTaxable.ToString() +
                    "', Description =  '" + (objIncentive.Description ?? "").Replace("'", "''") + "' WHERE  IncentiveId = " + objIncentive.IncentiveId.ToString() + " ";

                SmartOfficePayroll_ExecuteNonQuery(sSql);

            }
            finally
            {
                CloseConnection();
            }


        }

        /// <summary>
        /// Maps the first returned row field by field. When nothing matches, it returns an object
        /// whose IncentiveId is still 0.
        /// </summary>
        public Models.Incentive GetIncentiveDetails(int IncentiveId)
        {
            DataSet ds = new DataSet();
            Models.Incentive objIncentive = new Incentive { IncentiveId = 0 };
            try
            {
                OpenConnection();
                string sSql = "SELECT IncentiveId, IncentiveName, IsVolPFDependOn, IsPFDependOn, PFPercentage, " +
                    " IsESICDependOn, ESICPercentage, IsPTDependOn, IsTaxable, Description FROM   PRoll_Incentive " +
                " WHERE IncentiveId = " + IncentiveId.ToString() + " OR " + IncentiveId.ToString() + " IS NULL";
                SmartOfficePayroll_FillDataset(sSql, "", ds);
                // The DataSet already holds the rows, so the connection is closed before mapping.
                // The finally block calls CloseConnection again.
                CloseConnection();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    objIncentive.IncentiveId = Convert.ToInt16(ds.Tables[0].Rows[0]["IncentiveId"]);
                    objIncentive.IncentiveName = Convert.ToString(ds.Tables[0].Rows[0]["IncentiveName"]);
                    // Convert.ToBoolean accepts a bit value or "True"/"False" text, which matches
                    // what AddIncentive writes. A DBNull in any of these columns throws
                    // InvalidCastException.
                    objIncentive.IsVolPFDependOn = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsVolPFDependOn"]);
                    objIncentive.IsPFDependOn = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsPFDependOn"]);
                    objIncentive.IsESICDependOn = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsESICDependOn"]);
                    objIncentive.IsPTDependOn = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsPTDependOn"]);
                    objIncentive.IsTaxable = Convert.ToBoolean(ds.Tables[0].Rows[0]["IsTaxable"]);
                    // Both percentages are read back as Single. Convert.ToSingle also throws on
                    // DBNull, so every column mapped here must hold a value.
                    objIncentive.PFPercentage = Convert.ToSingle(ds.Tables[0].Rows[0]["PFPercentage"]);
                    objIncentive.ESICPercentage = Convert.ToSingle(ds.Tables[0].Rows[0]["ESICPercentage"]);
                    objIncentive.Description = Convert.ToString(ds.Tables[0].Rows[0]["Description"]);
                }

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objIncentive;
        }

        /// <summary>
        /// Returns every incentive; CommonFunction.ConvertDataTable maps the rows to objects.
        /// </summary>
        public List<Incentive> GetIncentives()
        {
            DataSet ds = new DataSet();
            List<Models.Incentive> objIncentives = new List<Incentive>();
            try
            {
                OpenConnection();
                string sSql = "SELECT *  FROM   PRoll_Incentive   ";
                SmartOfficePayroll_FillDataset(sSql, "", ds);
                objIncentives = CommonFunction.ConvertDataTable<Incentive>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objIncentives;
        }
        
/// <summary>
/// Runs the same query as GetIncentives but returns the raw first table, keeping the database
/// column names.
/// </summary>
public DataTable GetIncentivesDataTable()
        {
            
            DataSet ds = new DataSet();
            List<Models.Incentive> objIncentives = new List<Incentive>();
            try
            {
                OpenConnection();
                string sSql = "SELECT *  FROM   PRoll_Incentive   ";
                SmartOfficePayroll_FillDataset(sSql, "", ds);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
       return  ds.Tables[0];


        }

        /// <summary>
        /// Deletes the incentive with this id. The method makes no check for rows elsewhere that
        /// refer to it, and an unknown id removes nothing.
        /// </summary>
        public void DeleteIncentive(int IncentiveId)
        {

            try
            {
                OpenConnection();
                string sSql = "DELETE FROM  PRoll_Incentive WHERE IncentiveId = " + IncentiveId.ToString();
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

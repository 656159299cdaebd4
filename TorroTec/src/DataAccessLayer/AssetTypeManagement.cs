/*
 * Reads and writes rows of the PRoll_AssetType table for AssetType objects by building SQL text
 * and running it through helpers inherited from DatabaseGlobal. Every method opens the connection
 * with OpenConnection first and closes it in a finally block, so a failed query still closes it
 * while the exception passes on to the caller. Text values are embedded inside single quotes with
 * any quote doubled, and numeric ids are embedded with ToString.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace TorroTec.DataAccessLayer
{
    public class AssetTypeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Inserts a row without an AssetTypeId, so that value is left to the database. A null
        /// AssetTypeName or Remarks makes the null-conditional Replace yield null, which string
        /// concatenation treats as empty, so the column receives an empty quoted string.
        /// </summary>
        public void AddAssetType(AssetType objAssetType)
        {
            try
            {
                OpenConnection();
                string Query = "INSERT INTO PRoll_AssetType (AssetGroupId, AssetTypeName, Remarks) " +
                               " Values (" + objAssetType.AssetGroupId.ToString() + " , '" + objAssetType.AssetTypeName?.Replace("'", "''") + "', '" + objAssetType.Remarks?.Replace("'", "''") + "' ) ";
                SmartOfficePayroll_ExecuteNonQuery(Query);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Overwrites all three columns of the row whose AssetTypeId matches, with the same quoting
        /// as AddAssetType.
        /// </summary>
        public void UpdateAssetType(AssetType objAssetType)
        {
            try
            {
                OpenConnection();
                string Query = "UPDATE PRoll_AssetType SET AssetGroupId = " + objAssetType.AssetGroupId.ToString() + ", AssetTypeName = '" + objAssetType.AssetTypeName?.Replace("'", "''") + "', Remarks = '" + objAssetType.Remarks?.Replace("'", "''") + "' " +
                               "WHERE  AssetTypeId = " + objAssetType.AssetTypeId.ToString() + " ";
                SmartOfficePayroll_ExecuteNonQuery(Query);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// When no row is found, the method returns a new AssetType whose AssetTypeId is 0, so
        /// callers test for 0 rather than for null.
        /// </summary>
        public AssetType GetAssetTypeDetails(int AssetTypeId)
        {
            DataSet ds = new DataSet();
            AssetType objAssetType = new AssetType { AssetTypeId = 0 };
            try
            {
                OpenConnection();
                // The id is inserted as a number literal, so the IS NULL test compares a number
                // with NULL and matches nothing; rows are selected by the equality alone.
                string Query = "SELECT AssetTypeId, AssetGroupId, AssetTypeName, Remarks " +
                               " FROM PRoll_AssetType WHERE  (AssetTypeId = " + AssetTypeId.ToString() + " OR " + AssetTypeId.ToString() + " IS NULL)";
                SmartOfficePayroll_FillDataset(Query, "", ds);
                CloseConnection();

                // Only the first row is mapped. Convert.ToInt16 throws OverflowException for ids
                // above 32767, and Convert.ToString turns a NULL column into an empty string.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    objAssetType.AssetTypeId = Convert.ToInt16(ds.Tables[0].Rows[0]["AssetTypeId"]);
                    objAssetType.AssetGroupId = Convert.ToInt16(ds.Tables[0].Rows[0]["AssetGroupId"]);
                    objAssetType.AssetTypeName = Convert.ToString(ds.Tables[0].Rows[0]["AssetTypeName"]);
                    objAssetType.Remarks = Convert.ToString(ds.Tables[0].Rows[0]["Remarks"]);
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objAssetType;
        }
        /// <summary>
        /// Returns every row of the table, mapped to AssetType by CommonFunction.ConvertDataTable
        /// from the first result table.
        /// </summary>
        public List<AssetType> GetAssetTypes()
        {
            DataSet ds = new DataSet();
            List<AssetType> objAssetType = new List<AssetType>();
            try
            {
                OpenConnection();
                string Query = " SELECT * FROM PRoll_AssetType";
                SmartOfficePayroll_FillDataset(Query, "", ds);
                objAssetType = CommonFunction.ConvertDataTable<AssetType>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objAssetType;
        }
        /// <summary>
        /// Runs the same query as GetAssetTypes but hands back the first DataTable itself instead
        /// of mapped objects.
        /// </summary>
        public DataTable GetAssetTypesDataTable()
        {
            DataSet ds = new DataSet();
            List<AssetType> objAssetType = new List<AssetType>();
            try
            {
                OpenConnection();
                string Query = " SELECT * FROM PRoll_AssetType";
                SmartOfficePayroll_FillDataset(Query, "", ds);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }
        /// <summary>
        /// Deletes by AssetTypeId only; an id with no row leaves the table unchanged.
        /// </summary>
        public void DeleteAssetType(int AssetTypeId)
        {
            try
            {
                OpenConnection();
                string Query = "DELETE FROM PRoll_AssetType " +
                               "WHERE  AssetTypeId = " + AssetTypeId.ToString() + " ";
                SmartOfficePayroll_ExecuteNonQuery(Query);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}

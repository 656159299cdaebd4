/*
 * Creates, edits, reads and deletes PF groups in PRoll_PFGroup. Each group is a named record
 * holding a PF number, a DBF file code, an extension and a department address. Every text value
 * passes through EscapeSqlValue before it is quoted into SQL. Add and update refuse a PFGroupName
 * that another group already uses. Delete refuses a group that a company or a PF group rate still
 * points to. Each method opens and closes its own connection in try/finally. The lookup returns a
 * default group with id 0 and an empty name when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using TorroTec.Models; 
namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Uses the connection and query helpers inherited from DatabaseGlobal.
    /// </summary>
    public class PFGroupManagement : DatabaseGlobal
    {
        #region Methods
        /// <summary>
        /// Inserting PF Group
        /// </summary>
        /// <param name="objPFGroup"></param>
        public void AddPFGroup(PFGroup objPFGroup)
        {
            try
            {
                OpenConnection();
                // The name is compared exactly as escaped. Any existing row with this name blocks
                // the insert.
                string strCheckDuplicateRecord = "select 1 from PRoll_PFGroup where PFGroupName='" + EscapeSqlValue(objPFGroup.PFGroupName) + "'";
                int intCheck=SmartOfficePayroll_ExecuteScalarInt(strCheckDuplicateRecord);
                if (intCheck > 0)
                {
                    throw new Exception("PFGroupName is already exists., 18, 0");
                }
                string strQuery = "INSERT INTO PRoll_PFGroup (PFGroupName, PFNumber, PFDBFFilecode, PFExtension, PFDepartmentAddress) Values ('" + EscapeSqlValue(objPFGroup.PFGroupName) + "', '" + EscapeSqlValue(objPFGroup.PFNumber) + "', '" + EscapeSqlValue(objPFGroup.PFDBFFilecode) + "', '" + EscapeSqlValue(objPFGroup.PFExtension) + "', '" + EscapeSqlValue(objPFGroup.PFDepartmentAddress) + "')";
                SmartOfficePayroll_ExecuteNonQuery(strQuery);

            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Updating PF Group
        /// </summary>
        /// <param name="objPFGroup"></param>
        public void UpdatePFGroup(PFGroup objPFGroup)
        {
            try
            {
                OpenConnection();
                // The group being edited is left out by PFGroupId, so keeping a group's own name
                // passes. Taking another group's name throws.
                string strCheckDuplicateRecord = "select 1 from PRoll_PFGroup where PFGroupName='" + EscapeSqlValue(objPFGroup.PFGroupName) + "' and PFGroupId<>" + objPFGroup.PFGroupId;
                int intCheck = SmartOfficePayroll_ExecuteScalarInt(strCheckDuplicateRecord);
                if (intCheck > 0)
                {
                    throw new Exception("PFGroupName is already exists., 18, 0");
                }
               // Rewrites all five text columns of the group chosen by PFGroupId.
               string strQuery = "UPDATE PRoll_PFGroup " +
                       "SET    PFGroupName = '" + EscapeSqlValue(objPFGroup.PFGroupName) + "', PFNumber = '" + EscapeSqlValue(objPFGroup.PFNumber) + "', PFDBFFilecode = '" + EscapeSqlValue(objPFGroup.PFDBFFilecode) + "', PFExtension = '" + EscapeSqlValue(objPFGroup.PFExtension) + "', "
                    + "PFDepartmentAddress =  '" + EscapeSqlValue(objPFGroup.PFDepartmentAddress) + "' " +
                        "WHERE  PFGroupId = " + objPFGroup.PFGroupId;

 SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Getting PF Group Details
        /// </summary>
        /// <param name="PFGroupId"></param>
        /// <returns></returns>
        public PFGroup GetPFGroupDetails(int PFGroupId)
        {
            DataSet dsTemp = new DataSet();
            PFGroup objPFGroup = new PFGroup();
            // These defaults, id 0 and an empty name, are returned when no group has the requested
            // id.
            objPFGroup.PFGroupId = 0;
            objPFGroup.PFGroupName = "";
            try
            {
                OpenConnection();
                string strQuery = " SELECT * FROM   PRoll_PFGroup " +
                                   "WHERE PFGroupId = " + PFGroupId;
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");
                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    // ToString on a DBNull value gives an empty string, so null text columns come
                    // back as "".
                    objPFGroup.PFDBFFilecode = dsTemp.Tables[0].Rows[0]["PFDBFFilecode"].ToString();
                    objPFGroup.PFDepartmentAddress = dsTemp.Tables[0].Rows[0]["PFDepartmentAddress"].ToString();
                    objPFGroup.PFExtension = dsTemp.Tables[0].Rows[0]["PFExtension"].ToString();
                    // The id is narrowed to short, so an id above 32767 throws OverflowException.
                    objPFGroup.PFGroupId = Convert.ToInt16(dsTemp.Tables[0].Rows[0]["PFGroupId"]);
                    objPFGroup.PFGroupName = dsTemp.Tables[0].Rows[0]["PFGroupName"].ToString();
                    objPFGroup.PFNumber = dsTemp.Tables[0].Rows[0]["PFNumber"].ToString();

                }
            }
            finally
            {
                dsTemp.Dispose();
                CloseConnection();
            }
            return objPFGroup;
        }

        /// <summary>
        /// To Delete PF Group
        /// </summary>
        /// <param name="PFGroupId"></param>
        public void DeletePFGroup(int PFGroupId)
        {
            try
            {
                OpenConnection();             
                // The company reference is checked first, so a group used by both a company and a
                // rate reports the company message.
                string strICompany = "select 1 from Companies where PFGroupId=" + PFGroupId;
                int intCount = SmartOfficePayroll_ExecuteScalarInt(strICompany);
                if (intCount > 0)
                {
                    throw new Exception("PF Group cannot be deleted; it is used in companies., 18, 0");
                }
                // Rates in PRoll_PFGroupRates point to a group by PFGroupId. A group with any rate
                // row is kept.
                string strPFGroupRate = "select 1 from PRoll_PFGroupRates where PFGroupId=" + PFGroupId;
                int intPFGroupRate = SmartOfficePayroll_ExecuteScalarInt(strPFGroupRate);
                if (intPFGroupRate > 0)
                {
                    throw new Exception("PF Group cannot be deleted; it is used in PFGroupRate., 18, 0");
                }
                // Reached only when neither check found a reference.
                string strQuery = " DELETE  " +
                           "FROM   PRoll_PFGroup " +
                           "WHERE PFGroupId = " + PFGroupId;
                SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Getting PF Group Names
        /// </summary>
        /// <returns></returns>
        public List<PFGroup> GetPFGroupes()
        {
            DataSet dsTemp = new DataSet();
            List<PFGroup> objPFGroupes = new List<PFGroup>();
           
            try
            {
                OpenConnection();
                string strQuery = "SELECT PFGroupId, PFGroupName, PFNumber, PFDBFFilecode, " +
                        "PFExtension, PFDepartmentAddress FROM   PRoll_PFGroup  ";
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");
                // Maps each result row to a PFGroup and returns an empty list when the table is
                // empty.
                objPFGroupes = CommonFunction.ConvertDataTable<PFGroup>(dsTemp.Tables[0]); 
            }
            finally
            {
                dsTemp.Dispose();
                CloseConnection();
            }
            return objPFGroupes;
        }

        /// <summary>
        /// Runs the same query as GetPFGroupes but returns the raw table instead of mapped objects.
        /// </summary>
        public DataTable GetPFGroupesDataTable()
        {
            DataSet dsTemp = new DataSet();
            List<PFGroup> objPFGroupes = new List<PFGroup>();
            try
            {
                OpenConnection();
                string strQuery = "SELECT PFGroupId, PFGroupName, PFNumber, PFDBFFilecode, " +
                        "PFExtension, PFDepartmentAddress FROM   PRoll_PFGroup  ";
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");

            }
            finally
            {
                dsTemp.Dispose();
                CloseConnection();
            }
            return dsTemp.Tables[0];
        }

        #endregion
    }

}

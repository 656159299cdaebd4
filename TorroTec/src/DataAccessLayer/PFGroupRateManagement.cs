/*
 * Stores and reads per-group rates in PRoll_PFGroupRates. Each row gives, for one PF group, three
 * account-number percentages that apply from an EffectiveFrom date. Dates are written as
 * yyyy-MM-dd HH:mm:ss between # delimiters, and percentages are formatted with the invariant
 * culture, so 0.5 is always written as 0.5 whatever the machine's culture. Add and update write
 * directly, with no duplicate-date check. Delete first calls udf_IsAnyMonthIsLocked, which opens
 * no connection of its own; DeletePFGroupRate calls it between its own OpenConnection and
 * CloseConnection.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using System.Globalization;
using TorroTec.Models; 
namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Uses the connection and query helpers inherited from DatabaseGlobal.
    /// </summary>
    public class PFGroupRateManagement : DatabaseGlobal
    {
        #region Methods
        /// <summary>
        /// Inserting PFGroup Rates
        /// </summary>
        /// <param name="objPFGroupRate"></param>
        public void AddPFGroupRate(PFGroupRate objPFGroupRate)
        {
            try
            {
                OpenConnection();                
              // PFGroupId goes in as a quoted value, and the three percentages go in unquoted as
              // invariant-culture numbers. The time part of EffectiveFrom is kept, so 1 April 2024
              // at midnight is written as #2024-04-01 00:00:00#.
              string  strQuery =   "INSERT INTO PRoll_PFGroupRates (PFGroupId, EffectiveFrom, AccNumber2Percentage, AccNumber21Percentage, "
                +"AccNumber22Percentage)Values ('" + objPFGroupRate.PFGroupId + "', #" + string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}", objPFGroupRate.EffectiveFrom) + "#, " + Convert.ToString(objPFGroupRate.AccNumber2Percentage, CultureInfo.InvariantCulture) + ", " + Convert.ToString(objPFGroupRate.AccNumber21Percentage, CultureInfo.InvariantCulture)
                      + ", " + Convert.ToString(objPFGroupRate.AccNumber22Percentage, CultureInfo.InvariantCulture) + "  )";
                SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Updating PF Group Rate
        /// </summary>
        public void UpdatePFGroupRate(PFGroupRate objPFGroupRate)
        {
            try
            {
                OpenConnection();
                // Rewrites the group, date and three percentages of the row whose PFGroupRateId
                // matches. The id is quoted in the same way as PFGroupId.
                string strQuery = "UPDATE PRoll_PFGroupRates " +
                        "SET PFGroupId = '" + objPFGroupRate.PFGroupId + "', EffectiveFrom = #" + string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}", objPFGroupRate.EffectiveFrom) + "#, AccNumber2Percentage = " + Convert.ToString(objPFGroupRate.AccNumber2Percentage, CultureInfo.InvariantCulture) + ", AccNumber21Percentage = " + Convert.ToString(objPFGroupRate.AccNumber21Percentage, CultureInfo.InvariantCulture) + ", AccNumber22Percentage = " + Convert.ToString(objPFGroupRate.AccNumber22Percentage, CultureInfo.InvariantCulture) + "  " +
                            "WHERE  PFGroupRateId = '" + objPFGroupRate.PFGroupRateId + "'";
             

                SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Getting PF Group Rate
        /// </summary>
        /// <param name="PFGroupRateId"></param>
        /// <returns></returns>
        public DataTable GetPFGroupRateDetails(int PFGroupRateId)
        {
            DataSet dsTemp = new DataSet();
            try
            {
                OpenConnection();
                // Returns the raw result table; it has no rows when the id is not found.
                string strQuery = "SELECT PFGroupRateId, PFGroupId, EffectiveFrom, AccNumber2Percentage, " +
                           "AccNumber21Percentage, AccNumber22Percentage FROM   PRoll_PFGroupRates   " +
                              "WHERE  PFGroupRateId = " + PFGroupRateId;
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");
            }
            finally
            {
                CloseConnection();
            }
            return dsTemp.Tables[0];
        }

        /// <summary>
        /// to check, is any month has been locked from given effective from date
        /// </summary>
        /// <param name="PayrollMonth"></param>
        /// <returns></returns>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth)
        {
            bool blnResult = false;
            // Counts locked payroll months on or after the given date, with no upper bound. Full
            // dates are compared, so for a rate from 2024-04-15 a month row dated 2024-04-01 falls
            // outside the range.
            string strCheckLockedMonth = "select COUNT(*) from PRoll_Month where " +
                                            "PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd")
                                + "# and IsAttendanceLocked=true";
            int intResult = SmartOfficePayroll_ExecuteScalarInt(strCheckLockedMonth);
            // Any count above zero means at least one locked month, and the method returns true.
            if (intResult > 0)
            {
                blnResult = true;
            }
            return blnResult;
        }
        /// <summary>
        /// Deleting PF Group Rate
        /// </summary>
        /// <param name="PFGroupRateId"></param>
        public void DeletePFGroupRate(int PFGroupRateId)
        {
            try
            {
                OpenConnection();
                bool blnResult = false;
                 // The rate's own start date is the point from which locked months are looked for.
                 string strFromDate = "select EffectiveFrom from PRoll_PFGroupRates WHERE  PFGroupRateId = "+PFGroupRateId;
                        DateTime dtFromDate=Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(strFromDate));
                // Runs on the connection this method opened, because udf_IsAnyMonthIsLocked does
                // not open one.
                blnResult = udf_IsAnyMonthIsLocked(dtFromDate);
                if (blnResult)
                {
                    throw new Exception("payroll has been locked from EffectiveFrom Month., 18, 0");
                }
                // The row is deleted only when no month from its start date onward is locked.
                string strQuery = " DELETE FROM   PRoll_PFGroupRates "
                               + "WHERE PFGroupRateId = " + PFGroupRateId;
                SmartOfficePayroll_ExecuteNonQuery(strQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Getting Pf GroupRates
        /// </summary>
        /// <returns></returns>
        public DataTable GetPFGroupRates()
        {
            DataSet dsTemp = new DataSet();
            try
            {
                OpenConnection();
                // Reads every group rate with no filter or ordering and returns the raw table.
                string strQuery = "SELECT PFGroupRateId, PFGroupId, EffectiveFrom, AccNumber2Percentage, " +
                            "AccNumber21Percentage, AccNumber22Percentage FROM" +
                             "   PRoll_PFGroupRates ";
                SmartOfficePayroll_FillDataset(strQuery, "", dsTemp, "");
            }
            finally
            {
                CloseConnection();
            }
            return dsTemp.Tables[0];

        }
        #endregion
    }
}

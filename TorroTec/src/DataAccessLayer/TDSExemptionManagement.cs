/*
 * Maintains the PRoll_TDSExemption table and answers Sec 10 exemption lookups for payroll tax
 * handling. It also accumulates an employee's PF amount from salary heads. Each method opens the
 * inherited DatabaseGlobal connection first, then runs its SQL through a SmartOfficePayroll
 * helper, and closes the connection in finally. Text values are inserted through EscapeSqlValue.
 * Ids that arrive as strings are normalised by ToSqlNumber. List results are mapped to model
 * objects by CommonFunction.ConvertDataTable, and the DataTable variants return the same query
 * unmapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorroTec.Models;
using System.Data;


namespace TorroTec.DataAccessLayer
{
    public class TDSExemptionManagement : DatabaseGlobal
    {

        #region AddTDSExemption Function

        /// <summary>
        /// Inserts one row. Name and category pass through EscapeSqlValue, and MaxExemptionLimit is
        /// written inside quotes using its decimal ToString text.
        /// </summary>
        public void AddTDSExemption(TDSExemption objTDSExemption)
        {
            try
            {
                OpenConnection();
                string strSQL = " INSERT INTO PRoll_TDSExemption (ExemptionName, ExemptionCategory, MaxExemptionLimit)" +
               " Values ('" + EscapeSqlValue(objTDSExemption.ExemptionName) + "', '" + EscapeSqlValue(objTDSExemption.ExemptionCategory) + "', '" + objTDSExemption.MaxExemptionLimit.ToString() + "')";

                SmartOfficePayroll_ExecuteNonQuery(strSQL);
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion

        #region Get TDS Exemption Limit By Reference Id For Sec 10 Exemption
        /// <summary>
        /// Returns the Sec 10 exemption limit stored for a TDS reference in the financial year that
        /// contains ValidFrom. ValidFrom must be a string that Convert.ToDateTime can parse under
        /// the current culture; otherwise a FormatException is raised before the query runs, and
        /// finally still closes the connection.
        /// </summary>
        public int GetExemptionLimitByTDSRefIdForSec10Exemption(string TDSRefId, string ValidFrom)
        {
            int iNoOfPolicy = 0;
            try
            {
                OpenConnection();

                DateTime dtValidFrom = Convert.ToDateTime(ValidFrom);
                // Financial year is keyed by its starting calendar year: January to March
                // belong to the previous year, April onward to the current one. Example:
                // 2024-03-15 gives 2023, 2024-04-01 gives 2024.
                int iFinancialYear = CommonFunction.GetFinancialYearByPayrollMonth(dtValidFrom);

                // TDSRefId goes through ToSqlNumber, so a non-numeric id is queried as TDSRefId=0
                // rather than breaking the statement.
                string strSQL = "select ExemptionLimit from PRoll_Sec10ExemptionLimit where TDSRefId=" + ToSqlNumber(TDSRefId) + " and FinancialYear=" + iFinancialYear;
                iNoOfPolicy = SmartOfficePayroll_ExecuteScalarInt(strSQL);
            }
            finally
            {
                CloseConnection();
            }
            return iNoOfPolicy;
        }
        #endregion

        #region Get Enable of TDS Reference Id For Sec10 Exemption
        /// <summary>
        /// Reads the IsDisplayInFormSec10Exemption flag stored for one TDS reference. The id is
        /// normalised by ToSqlNumber in the same way as in the limit lookup.
        /// </summary>
        public bool IsEnableTDSRefIdForSec10Exemption(string TDSRefId)
        {
            Boolean IsPolicy = false;
            try
            {
                OpenConnection();
                string strSQL = "select IsDisplayInFormSec10Exemption from PRoll_TDSRef where TDSRefId=" + ToSqlNumber(TDSRefId);
                IsPolicy = SmartOfficePayroll_ExecuteScalarBool(strSQL);
            }
            finally
            {
                CloseConnection();
            }
            return IsPolicy;
        }
        #endregion

        #region UpdateTDSExemption Function

        /// <summary>
        /// Overwrites the name, category and limit of the row whose TDSExemptionId matches. If no
        /// row has that id, the statement changes nothing.
        /// </summary>
        public void UpdateTDSExemption(TDSExemption objTDSExemption)
        {
            try
            {
                OpenConnection();
                string strSQL = "UPDATE PRoll_TDSExemption " +
                  "  SET    ExemptionName = '" + EscapeSqlValue(objTDSExemption.ExemptionName) + "', ExemptionCategory = '" + EscapeSqlValue(objTDSExemption.ExemptionCategory) + "', MaxExemptionLimit = '" + objTDSExemption.MaxExemptionLimit.ToString() + "' " +
                  "  WHERE  TDSExemptionId = '" + objTDSExemption.TDSExemptionId.ToString() + "'  ";

                SmartOfficePayroll_ExecuteNonQuery(strSQL);
            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion

        #region Get TDS Exemption Details Function

        /// <summary>
        /// Returns a TDSExemption whose TDSExemptionId stays 0 when no row matches, so callers can
        /// test that field to detect a missing id. Only the first returned row is read into the
        /// object.
        /// </summary>
        public TDSExemption GetTDSExemptionDetails(int TDSExemptionId)
        {
            DataSet oDataSetExemption = new DataSet();
            TDSExemption objTDSExemption = new TDSExemption
            {
                TDSExemptionId = 0
            };
            try
            {
                OpenConnection();
                string strSQL = " SELECT TDSExemptionId, ExemptionName, ExemptionCategory, MaxExemptionLimit " +
                                        "FROM   PRoll_TDSExemption " +
                                        " WHERE  TDSExemptionId = '" + TDSExemptionId.ToString() + "' ";

                SmartOfficePayroll_FillDataset(strSQL, "", oDataSetExemption);

                CloseConnection();
                if (oDataSetExemption.Tables[0].Rows.Count > 0)
                {
                    objTDSExemption.TDSExemptionId = Convert.ToInt16(oDataSetExemption.Tables[0].Rows[0]["TDSExemptionId"]);
                    objTDSExemption.ExemptionName = Convert.ToString(oDataSetExemption.Tables[0].Rows[0]["ExemptionName"]);
                    objTDSExemption.ExemptionCategory = Convert.ToString(oDataSetExemption.Tables[0].Rows[0]["ExemptionCategory"]);
                    objTDSExemption.MaxExemptionLimit = Convert.ToDecimal(oDataSetExemption.Tables[0].Rows[0]["MaxExemptionLimit"]);
                }
            }
            finally
            {
                oDataSetExemption.Dispose();
                CloseConnection();
            }

            return objTDSExemption;
        }
        #endregion

        #region GetTDSExemptions Function

        /// <summary>
        /// Loads every column of every PRoll_TDSExemption row and maps the table onto TDSExemption
        /// objects through CommonFunction.ConvertDataTable.
        /// </summary>
        public List<TDSExemption> GetTDSExemptions()
        {
            DataSet oDataSetExemption = new DataSet();
            List<TDSExemption> lstTDSExemptions = new List<TDSExemption>();
            try
            {
                OpenConnection();
                string strSQL = " SELECT * FROM  PRoll_TDSExemption ";

                SmartOfficePayroll_FillDataset(strSQL, "", oDataSetExemption);

                lstTDSExemptions = CommonFunction.ConvertDataTable<TDSExemption>(oDataSetExemption.Tables[0]);
            }
            finally
            {
                oDataSetExemption.Dispose();
                CloseConnection();
            }

            return lstTDSExemptions;
        }
        #endregion

        #region GetTDSExemptionsDataTable
        /// <summary>
        /// Runs the same query as GetTDSExemptions but returns the unmapped table.
        /// </summary>
        public DataTable GetTDSExemptionsDataTable()
        {
            DataSet oDataSetExemption = new DataSet();
            try
            {
                OpenConnection();
                string strSQL = " SELECT * FROM  PRoll_TDSExemption ";
                SmartOfficePayroll_FillDataset(strSQL, "", oDataSetExemption);
            }
            finally
            {
                oDataSetExemption.Dispose();
                CloseConnection();
            }

            return oDataSetExemption.Tables[0];
        }
        #endregion

        #region GetTExemtipnCateGrorywithMaxValues
        /// <summary>
        /// Produces one row per ExemptionCategory carrying the highest MaxExemptionLimit in that
        /// category. For example, limits of 50000 and 150000 in one category give a single row with
        /// 150000.
        /// </summary>
        public List<TDSExemptionWithMaxValue> GetTExemtipnCateGrorywithMaxValues()
        {
            DataSet oDataSetExemption = new DataSet();
            List<TDSExemptionWithMaxValue> lstTDSExemptions = new List<TDSExemptionWithMaxValue>();
            try
            {
                OpenConnection();
                string strSQL = "SELECT ExemptionCategory,max(MaxExemptionLimit) as MaxExemptionLimit FROM   PRoll_TDSExemption group by ExemptionCategory ";

                SmartOfficePayroll_FillDataset(strSQL, "", oDataSetExemption);

                lstTDSExemptions = CommonFunction.ConvertDataTable<TDSExemptionWithMaxValue>(oDataSetExemption.Tables[0]);
            }
            finally
            {
                oDataSetExemption.Dispose();
                CloseConnection();
            }

            return lstTDSExemptions;
        }

        #endregion


        #region GetTExemtipnCateGrorywithMaxValuesDataTable
        /// <summary>
        /// Uses the same grouping as GetTExemtipnCateGrorywithMaxValues, returned as a DataTable
        /// instead of mapped objects.
        /// </summary>
        public DataTable GetTExemtipnCateGrorywithMaxValuesDataTable()
        {
            DataSet oDataSetExemption = new DataSet();
            try
            {
                OpenConnection();
                string strSQL = "SELECT ExemptionCategory,max(MaxExemptionLimit) as MaxExemptionLimit " +
                                        " FROM   PRoll_TDSExemption " +
                                        " group by ExemptionCategory ";

                SmartOfficePayroll_FillDataset(strSQL, "", oDataSetExemption);

            }
            finally
            {
                oDataSetExemption.Dispose();
                CloseConnection();
            }

            return oDataSetExemption.Tables[0];
        }
        #endregion

        #region DeleteTDSExemption Function

        /// <summary>
        /// Deletes the row with the given id. An id that matches no row simply affects nothing.
        /// </summary>
        public void DeleteTDSExemption(int TDSExemptionId)
        {
            try
            {
                OpenConnection();
                string strSQL = " DELETE FROM   PRoll_TDSExemption WHERE  TDSExemptionId = '" + TDSExemptionId.ToString() + "'";

                SmartOfficePayroll_ExecuteNonQuery(strSQL);
            }
            finally
            {
                CloseConnection();
            }
        }


        #endregion


        #region Calculation

        /// <summary>
        /// Loads the employee, the salary structure heads in effect on EffectiveFrom, and the
        /// employee's theoretical fixed earning rates for that month. It then accumulates a PF
        /// amount over the heads flagged IsPFDependOn and reads the PF/ESIC rate row in force on
        /// that date, including its employee cut-off.
        /// </summary>
        public void CalculateEmployeePFTDSExemption(int EmployeeId, DateTime EffectiveFrom)
        {

            try
            {
                OpenConnection();

                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(EmployeeId);
                DataTable dtSalaryHeads = objEmployeeManagement.GetSalaryStructureHeadsDataTable(objEmployee.SalaryStructureId, EffectiveFrom.ToString("yyyy-MM-dd"), true);

                // Only rows whose SalaryMonthYear equals EffectiveFrom exactly are loaded. The
                // date is written with the current culture's DateTime.ToString and wrapped in #
                // delimiters.
                string SqlQuery = "select * from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails" +
                           "     where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + EffectiveFrom.ToString() + "#";

                DataTable dtSalaryStructureDetails = new DataTable();
                SmartOfficePayroll_FillDataTable(SqlQuery, "", dtSalaryStructureDetails);


                DataTable dtIsPFDependOntrue = new DataTable();
                // Heads are filtered on the text 'true' in IsPFDependOn. CopyToDataTable is called
                // only when at least one row matched, because it throws on an empty sequence. With
                // no matches, dtIsPFDependOntrue stays an empty table and the loop adds nothing.
                DataRow[] drsPFDependOn = dtSalaryHeads.Select("IsPFDependOn='true'");
                decimal PFAmount = 0;
                if (drsPFDependOn.Length > 0)
                    dtIsPFDependOntrue = drsPFDependOn.CopyToDataTable();

                foreach (DataRow dr in dtIsPFDependOntrue.Rows)
                {
                    // Each PF-dependent head that has a rate row contributes SalaryHeadAmount
                    // times PFPercentage/100. For example, 10000 at 12 adds 1200. Heads with no
                    // matching rate row are skipped.
                    DataRow row = dtSalaryStructureDetails.Select("SalaryHeadId=" + dr["SalaryHeadId"])?.FirstOrDefault();
                    if (row != null)
                        PFAmount = PFAmount + Convert.ToDecimal(row["SalaryHeadAmount"]) * (Convert.ToDecimal(dr["PFPercentage"]) / 100);
                }


                // Picks the latest PF/ESIC rate row whose EffectiveFrom is on or before the given
                // date. At least one such row must exist, because Rows[0] is read directly below.
                SqlQuery = "select top 1 *  from PRoll_PF_ESICRates where #" + EffectiveFrom.ToString() + "#>=EffectiveFrom order by EffectiveFrom desc";
                DataTable dtCommonRates = new DataTable();
                SmartOfficePayroll_FillDataTable(SqlQuery, "", dtCommonRates);

                decimal EmployeePFAmount = 0, EmployeePFAmounttemp = 0;
                EmployeePFAmount = 0;
                EmployeePFAmounttemp = 0;
                decimal EmployeePFMaxCutOff = 0;
                EmployeePFMaxCutOff = Convert.ToDecimal(dtCommonRates.Rows[0]["EmployeeCutOff"]);
                if (dtCommonRates.Select("IsRestrictEmployeeShare='true'").Length > 0)
                {
                }

                if (EmployeePFAmounttemp > EmployeePFMaxCutOff)
                    EmployeePFAmounttemp = EmployeePFMaxCutOff;

            }
            finally
            {
                CloseConnection();
            }
        }
        #endregion

        /// <summary>
        /// Turns a numeric string into canonical int text. int.TryParse accepts surrounding
        /// whitespace and leaves 0 on null, blank or non-numeric input, so " 42" becomes "42" and
        /// "abc" becomes "0".
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            int iValue;
            int.TryParse(value, out iValue);
            return iValue.ToString();
        }

    }
}

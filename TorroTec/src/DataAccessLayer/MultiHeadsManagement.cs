/*
 * Reads payroll data for one employee and returns it as DataTables. Each public method follows the
 * same pattern. It opens the connection inherited from DatabaseGlobal, builds a SQL string and
 * fills a DataSet through SmartOfficePayroll_FillDataset. It then closes the connection in finally
 * and returns the first table. Integer ids are put into the SQL with int.ToString. The
 * comma-separated head list given to GetMultiHeadsDetails is first reduced to integers by
 * SanitizeIdList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Holds no state of its own and relies on DatabaseGlobal for the connection and the fill
    /// helper, so OpenConnection must run before each fill.
    /// </summary>
    public class MultiHeadsManagement : DatabaseGlobal
    {

        #region GetDataTable
        /// <summary>
        /// This is to retrieve MultiHeadsDataTable
        /// </summary>
        /// <returns></returns>
        public DataTable GetMultiHeadsDataTable(int EmpID, int SalaryStructureId)
        {
            DataSet MultiHeadsDataset = new DataSet();
            try
            {
                OpenConnection();

                // Yields one row per SalaryMonthYear recorded in PRoll_EmployeeActualPresentDays
                // for the employee, with pay days and present days. Both filters must match, so if
                // the employee's current SalaryStructureId differs from the argument, the table
                // has no rows.
                string strSQL = "SELECT PRoll_EmployeeActualPresentDays.SalaryMonthYear, PRoll_EmployeeActualPresentDays.SalaryPayDays, PRoll_EmployeeActualPresentDays.PresentDays, PRoll_SalaryStructure.SalaryStructureId " +
                                "FROM (Employees INNER JOIN PRoll_EmployeeActualPresentDays ON Employees.EmployeeId = PRoll_EmployeeActualPresentDays.EmployeeId) " +
                                "INNER JOIN PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId " +
                                "where Employees.EmployeeId =" + EmpID.ToString() + " and Employees.SalaryStructureId = " + SalaryStructureId.ToString();

                SmartOfficePayroll_FillDataset(strSQL, "", MultiHeadsDataset);
            }
            finally
            {
                MultiHeadsDataset.Dispose();
                CloseConnection();

            }
            return MultiHeadsDataset.Tables[0];
        }
        #endregion

        #region GetDataSalaryHead
        /// <summary>
        /// This is to retrieve Salary Heads
        /// </summary>
        /// <returns></returns>
        public DataTable GetSalaryHeads()
        {
            DataSet SalaryHeadsDataSet = new DataSet();
            try
            {
                OpenConnection();
                // Ordering by IsEarning first keeps heads of the same kind together, sorted by
                // name within each group.
                string strSQL = "SELECT SalaryHeadId , SalaryHeadName from PRoll_SalaryHeads order by IsEarning,SalaryHeadName";
                SmartOfficePayroll_FillDataset(strSQL, "", SalaryHeadsDataSet);
            }
            finally
            {
                SalaryHeadsDataSet.Dispose();
                CloseConnection();
            }
            return SalaryHeadsDataSet.Tables[0];
        }
        #endregion

        #region GetDataMultiHeadsDetails

        /// <summary>
        /// Returns one row per selected salary head per month. The month's present days and its PF,
        /// ESI, PT and tax deduction figures repeat on every head row of that month. Because the
        /// joins on SalaryMonthYear are inner joins, a month appears only if earnings, present days
        /// and deductions all exist for it.
        /// </summary>
        public DataTable GetMultiHeadsDetails(string SalaryHeadIds, int EmpID, int SalaryStructureId)
        {
            DataSet MultiHeadsDetailsDataset = new DataSet();
            try
            {
                OpenConnection();

                // SalaryHeadIds is a comma-separated list such as "3,7,12". It is placed inside
                // the IN clause only after SanitizeIdList has reduced it to integer text.
                string strSQL = "SELECT PRoll_EmployeeActualPresentDays.SalaryPayDays, PRoll_EmployeeActualPresentDays.PresentDays, PRoll_EmployeeActualPresentDays.SalaryMonthYear, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeActualEarningSalaryHeads.EmployeeId, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PF_EmployeePFAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeESIAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.TotalTaxDeducted " +
                                "FROM ((PRoll_SalaryStructure INNER JOIN (PRoll_SalaryHeads INNER JOIN (PRoll_EmployeeActualEarningSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualEarningSalaryHeads.EmployeeId = Employees.EmployeeId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId) ON PRoll_SalaryStructure.SalaryStructureId = Employees.SalaryStructureId) INNER JOIN PRoll_EmployeeActualPresentDays ON (PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear = PRoll_EmployeeActualPresentDays.SalaryMonthYear) AND (Employees.EmployeeId = PRoll_EmployeeActualPresentDays.EmployeeId)) INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON (PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear = PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear) AND (Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) " +
                                " where Employees.EmployeeId = " + EmpID.ToString() + " and PRoll_SalaryHeads.SalaryHeadId in (" + SanitizeIdList(SalaryHeadIds) + ") and PRoll_SalaryStructure.SalaryStructureId =  " + SalaryStructureId.ToString();

                SmartOfficePayroll_FillDataset(strSQL, "", MultiHeadsDetailsDataset);
            }
            finally
            {
                MultiHeadsDetailsDataset.Dispose();
                CloseConnection();

            }
            return MultiHeadsDetailsDataset.Tables[0];
        }


        #endregion

        /// <summary>
        /// Keeps only the entries that int.TryParse accepts after trimming, and rewrites each one
        /// with int.ToString. For example, " 3, x,07" becomes "3,7". Null or empty input is
        /// returned unchanged.
        /// </summary>
        private static string SanitizeIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
                return ids;
            List<string> lstIds = new List<string>();
            foreach (string id in ids.Split(','))
            {
                int iId;
                if (int.TryParse(id.Trim(), out iId))
                    lstIds.Add(iId.ToString());
            }
            return string.Join(",", lstIds);
        }

    }
}

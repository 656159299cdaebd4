/*
 * Builds a month-over-month payroll comparison between the month passed in and the month before
 * it. One query loads net-earnings rows for both months, limited to active employees who have a
 * department and a company row. The comparison itself is then done in memory on the loaded rows.
 * Each employee found in the earlier month gets three result rows, for GrossTotal, TotalDeduction
 * and NetEarning, each holding the earlier value, the later value and their difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using TorroTec;
using TorroTec.DataAccessLayer;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
   public class PayrollDiffrenceManagement : DatabaseGlobal
    {
        #region PayrollDiffrenceManagement

        /// <summary>
        /// Month1 holds the earlier month's value, Month2 the value for PayrollMonth1, and
        /// Difference is Month2 minus Month1; for example, gross 50000 then 52000 gives 50000,
        /// 52000 and 2000. If the employee has no row for PayrollMonth1, Month2 and Difference stay
        /// 0, and employees found only in PayrollMonth1 are not listed.
        /// </summary>
        public DataTable GetEmployeeNetEarningsDataTable(DateTime PayrollMonth1)
        {
            DataSet ds_VPFCal = new DataSet();
            List<EmployeeNetEarning> objEmployeeNetEarnings = new List<EmployeeNetEarning>();
            DataTable dtResult, dtPayoutSummary1;
            DataRow[] drs;
            try
            {
                OpenConnection();
                // The date range runs from exactly one month before PayrollMonth1 up to
                // PayrollMonth1, so rows dated in between are loaded too, but only the two end
                // dates are used below.
                string qry = "SELECT PRoll_EmployeeNetEarnings.PayrollMonth, " +
                                  "PRoll_EmployeeNetEarnings.NetEarning, " +
                                  "PRoll_EmployeeNetEarnings.GrossTotal, " +
                                  "PRoll_EmployeeNetEarnings.TotalDeduction, " +

                                  "Companies.CompanyId, " +
                                  "Departments.DepartmentId, " +
                                  "Employees.EmployeeId, " +
                                  "PRoll_EmployeeNetEarnings.EmployeeNetEarningId, " +
                                  "Employees.EmployeeName, " +
                                  "Employees.EmployeeCode " +

                               "FROM((Departments INNER JOIN Employees ON Departments.DepartmentId = Employees.DepartmentId) INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId where PayrollMonth>=#" + PayrollMonth1.AddMonths(-1).ToString("yyyy-MM-dd") + "# and PayrollMonth<=#" + PayrollMonth1.ToString("yyyy-MM-dd") + "# and Employees.RecordStatus=1";
                SmartOfficePayroll_FillDataset(qry, "", ds_VPFCal, "");
            }
            finally
            {
                ds_VPFCal.Dispose();
                CloseConnection();
            }


            // Columns are added without a type, so they default to string and the decimals are
            // stored as text.
            dtResult = new DataTable();
            dtResult.Columns.Add("EmployeeCode");
            dtResult.Columns.Add("EmployeeName");
            dtResult.Columns.Add("Component");
            dtResult.Columns.Add("Month1");
            dtResult.Columns.Add("Month2");
            dtResult.Columns.Add("Difference");

            dtPayoutSummary1 = ds_VPFCal.Tables[0];
            // Only rows dated exactly one month before PayrollMonth1 drive the loop.
            drs = dtPayoutSummary1.Select("PayrollMonth='" + PayrollMonth1.AddMonths(-1).ToString("yyyy-MM-dd") + "'");
            foreach (DataRow dr in drs)
            {
                String EmployeeCode = dr["EmployeeCode"].ToString();

                decimal PreviousMonthGrosstotal = 0; decimal PreviousMonthTotalDeduction = 0; decimal PreviousMonthNetEarning = 0;
                decimal GrossTotalDiff = 0; decimal TotalDeductionDiff = 0; decimal NetEarningDiff = 0;

                // Apostrophes in the code are doubled so they stay inside the quoted Select
                // expression. If an employee has more than one row that month, FirstOrDefault
                // takes the first match.
                DataRow dr2 = (dtPayoutSummary1.Select("Employeecode='" + EmployeeCode.Replace("'", "''") + "' and PayrollMonth='" + PayrollMonth1.ToString("yyyy-MM-dd") + "'")).FirstOrDefault();
                if (dr2 != null)
                {
                    // The Previous... variables hold the PayrollMonth1 row's values, so each
                    // difference is that later value minus the earlier month's.
                    PreviousMonthGrosstotal = Convert.ToDecimal(dr2["GrossTotal"]);
                    PreviousMonthTotalDeduction = Convert.ToDecimal(dr2["TotalDeduction"]);
                    PreviousMonthNetEarning = Convert.ToDecimal(dr2["NetEarning"]);

                    GrossTotalDiff = PreviousMonthGrosstotal - Convert.ToDecimal(dr["GrossTotal"]);
                    TotalDeductionDiff = PreviousMonthTotalDeduction - Convert.ToDecimal(dr["TotalDeduction"]);
                    NetEarningDiff = PreviousMonthNetEarning - Convert.ToDecimal(dr["NetEarning"]);

                }

                dtResult.Rows.Add(new object[] { dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(), "GrossTotal", Convert.ToDecimal(dr["GrossTotal"]), PreviousMonthGrosstotal, GrossTotalDiff });
                dtResult.Rows.Add(new object[] { dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(), "TotalDeduction", Convert.ToDecimal(dr["TotalDeduction"]), PreviousMonthTotalDeduction, TotalDeductionDiff });
                dtResult.Rows.Add(new object[] { dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(), "NetEarning", Convert.ToDecimal(dr["NetEarning"]), PreviousMonthNetEarning, NetEarningDiff });



            }


            return dtResult;



        }
        #endregion
    }
}

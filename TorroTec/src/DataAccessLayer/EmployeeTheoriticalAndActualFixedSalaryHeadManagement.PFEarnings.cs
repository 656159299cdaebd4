/*
 * Builds an employee's provident fund earnings for one financial year from the stored monthly
 * deduction rows. It returns unrounded yearly totals together with a per-month list whose amounts
 * are rounded to whole numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.ComponentModel.DataAnnotations;
using TorroTec.Models;
using ralroNor;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns the month-wise and total PF earnings of an employee for a financial year
        /// </summary>
        public EmployeePFEarning GetEmployeePFEarning(int FinancialYear, int EmployeeId)
        {
            EmployeePFEarning objEmployeePFEarning = new EmployeePFEarning();
            List<EmployeePFEarningMonthWise> EmployeePFEarningMonthWiseList = new List<EmployeePFEarningMonthWise>();
            // The year bounds come back as strings and are wrapped in # below as date literals;
            // BETWEEN includes both end months.
            string FyBeginDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
            string FyEndDate = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);
            string SQLQuery = "Select SalaryMonthYear,PF_EmployeeVolPFAmount,PF_EmployeePFAmount,PFEmployeerPensionFundAmount,EmprPFContri,EPF_EPS_DiffContri from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FyBeginDate + "# and #" + FyEndDate + "# order by SalaryMonthYear";
            DataTable dtPFAmount = new DataTable();
            // If no rows match, the loop is skipped, so every total stays zero and the month-wise
            // list is empty.
            SmartOfficePayroll_FillDataTable(SQLQuery, "", dtPFAmount, "");
            decimal EmployeePFAmount;
            EmployeePFAmount = 0;
            decimal EmployerPFAmount;
            EmployerPFAmount = 0;
            decimal EmployerPensionFundAmount;
            EmployerPensionFundAmount = 0;
            decimal PFSaving;
            PFSaving = 0;
            foreach (DataRow dr in dtPFAmount.Rows)
            {
                // A DBNull in any amount column counts as zero, so a partly filled month still
                // adds to the totals.
                decimal pfAmount = dr["PF_EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PF_EmployeePFAmount"]);
                decimal pfVolAmount = dr["PF_EmployeeVolPFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PF_EmployeeVolPFAmount"]);
                decimal pfPensionFundAmount = dr["PFEmployeerPensionFundAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PFEmployeerPensionFundAmount"]);
                decimal pfEmployerAmount = dr["EmprPFContri"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["EmprPFContri"]);
                decimal pfEPSEmployeerAmount = dr["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["EPF_EPS_DiffContri"]);
                // The month label is a three-letter month name and four-digit year, formatted with
                // the current culture.
                string SalMonYr = Convert.ToDateTime(dr["SalaryMonthYear"]).ToString("MMM-yyyy");
                // Employee share is the compulsory plus voluntary amounts; employer share is its
                // contribution plus the EPF/EPS difference, while the pension fund amount is kept
                // apart.
                EmployeePFAmount = EmployeePFAmount + pfAmount + pfVolAmount;
                EmployerPFAmount = EmployerPFAmount + pfEmployerAmount + pfEPSEmployeerAmount;
                EmployerPensionFundAmount = EmployerPensionFundAmount + pfPensionFundAmount;
                // PFSaving adds all five amounts, so it equals the employee, employer and pension
                // totals combined.
                PFSaving += pfVolAmount + pfAmount + pfPensionFundAmount + pfEmployerAmount + pfEPSEmployeerAmount;
                // Monthly figures go through Convert.ToInt32, which rounds half to even (1250.50
                // gives 1250, 1251.50 gives 1252) and throws beyond the Int32 range. Summed
                // monthly rows can therefore differ from the totals.
                EmployeePFEarningMonthWiseList.Add(new EmployeePFEarningMonthWise()
                {
                    SalaryMonthYear = SalMonYr,
                    EmployeePFAmount = (decimal)Convert.ToInt32(pfAmount + pfVolAmount),
                    EmployerPFAmount = (decimal)Convert.ToInt32(pfEmployerAmount + pfEPSEmployeerAmount),
                    EmployerPensionFundAmount = (decimal)Convert.ToInt32(pfPensionFundAmount),
                    PFSaving = (decimal)Convert.ToInt32(pfAmount + pfPensionFundAmount + pfEmployerAmount + pfEPSEmployeerAmount + pfVolAmount)
                });
            }
            // Totals keep full decimal precision, unlike the rounded monthly entries.
            objEmployeePFEarning.TotalEmployeePFAmount = EmployeePFAmount;
            objEmployeePFEarning.TotalEmployerPFAmount = EmployerPFAmount;
            objEmployeePFEarning.TotalEmployerPensionFundAmount = EmployerPensionFundAmount;
            objEmployeePFEarning.TotalPFSaving = PFSaving;
            objEmployeePFEarning.objEmployeePFEarningMonthWise = EmployeePFEarningMonthWiseList;
            return objEmployeePFEarning;
        }
    }
}

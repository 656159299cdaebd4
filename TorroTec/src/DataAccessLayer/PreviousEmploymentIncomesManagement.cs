using TorroTec.Models;
using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Income and tax of a previous employer in the same financial year
    /// (PRoll_PreviousEmploymentIncomes), one row per employee and year. The income-tax
    /// calculation adds IncomeAfterExemption to the year's income and counts the tax, PF and
    /// professional tax already paid.
    /// </summary>
    public class PreviousEmploymentIncomesManagement : DatabaseGlobal
    {
        /// <summary>
        /// The stored row of the employee and year; a row of zeros when none is stored yet.
        /// </summary>
        public PreviousEmploymentIncomes GetPreviousEmploymentIncomesDetails(int EmployeeId, int FinancialYear)
        {
            PreviousEmploymentIncomes objPreviousEmploymentIncomes = new PreviousEmploymentIncomes { EmployeeId = EmployeeId, FinancialYear = FinancialYear };
            DataRow dr = new EmployeeOtherIncomeManagement().GetYearRow("PRoll_PreviousEmploymentIncomes", EmployeeId, FinancialYear);
            if (dr != null)
            {
                if (dr.Table.Columns.Contains("PreviousEmploymentIncomeId") && dr["PreviousEmploymentIncomeId"] != DBNull.Value)
                    objPreviousEmploymentIncomes.PreviousEmploymentIncomeId = Convert.ToInt32(dr["PreviousEmploymentIncomeId"]);
                objPreviousEmploymentIncomes.IncomeAfterExemption = Amount(dr, "IncomeAfterExemption");
                objPreviousEmploymentIncomes.ProfessionalTax = Amount(dr, "ProfessionalTax");
                objPreviousEmploymentIncomes.ProvidentFund = Amount(dr, "ProvidentFund");
                objPreviousEmploymentIncomes.RawTax = Amount(dr, "RawTax");
                objPreviousEmploymentIncomes.SurCharge = Amount(dr, "SurCharge");
                // The cess is stored as EducationCess, the name the tax calculation reads.
                objPreviousEmploymentIncomes.Cess = Amount(dr, "EducationCess");
                objPreviousEmploymentIncomes.IncomeTax = Amount(dr, "IncomeTax");
            }
            return objPreviousEmploymentIncomes;
        }

        private static decimal Amount(DataRow dr, string Column)
        {
            return dr[Column] == DBNull.Value ? 0 : Convert.ToDecimal(dr[Column]);
        }

        /// <summary>
        /// Replaces the employee's row for the year with the given figures.
        /// </summary>
        public void UpdatePreviousEmploymentIncomes(PreviousEmploymentIncomes objPreviousEmploymentIncomes)
        {
            try
            {
                OpenConnection();
                SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from PRoll_PreviousEmploymentIncomes where EmployeeId=@p0 and FinancialYear=@p1", "",
                    objPreviousEmploymentIncomes.EmployeeId, objPreviousEmploymentIncomes.FinancialYear);
                string Query = "INSERT INTO PRoll_PreviousEmploymentIncomes (EmployeeId, FinancialYear, IncomeAfterExemption, ProfessionalTax, ProvidentFund, RawTax, SurCharge, EducationCess, IncomeTax) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)";
                SmartOfficePayroll_ExecuteNonQueryWithParameters(Query, "", objPreviousEmploymentIncomes.EmployeeId, objPreviousEmploymentIncomes.FinancialYear,
                    objPreviousEmploymentIncomes.IncomeAfterExemption, objPreviousEmploymentIncomes.ProfessionalTax, objPreviousEmploymentIncomes.ProvidentFund,
                    objPreviousEmploymentIncomes.RawTax, objPreviousEmploymentIncomes.SurCharge, objPreviousEmploymentIncomes.Cess, objPreviousEmploymentIncomes.IncomeTax);
            }
            finally
            {
                CloseConnection();
            }
        }
    }
}

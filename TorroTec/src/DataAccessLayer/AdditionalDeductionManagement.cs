using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Additional deductions as made by the payroll run (PRoll_ActualEmployeeAdditionalDeduction).
    /// </summary>
    public class AdditionalDeductionManagement : DatabaseGlobal
    {
        /// <summary>
        /// Total additional deductions made from all employees in the payroll month (yyyy-MM-dd).
        /// </summary>
        public decimal GetTotalAdditionalDeductionByMonth(string PayrollMonth)
        {
            string Query = "select sum(Amount) from PRoll_ActualEmployeeAdditionalDeduction where SalaryMonthYear=@p0";
            return SmartOfficePayroll_ExecuteScalarDecimalWithParameters(Query, "", Convert.ToDateTime(PayrollMonth));
        }
    }
}

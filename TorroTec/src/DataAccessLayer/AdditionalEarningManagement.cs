using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Additional earnings as paid by the payroll run (PRoll_ActualEmployeeAdditionalEarning).
    /// </summary>
    public class AdditionalEarningManagement : DatabaseGlobal
    {
        /// <summary>
        /// Total additional earnings paid to all employees in the payroll month (yyyy-MM-dd).
        /// </summary>
        public decimal GetTotalAdditionalEarningByMonth(string PayrollMonth)
        {
            string Query = "select sum(Amount) from PRoll_ActualEmployeeAdditionalEarning where SalaryMonthYear=@p0";
            return SmartOfficePayroll_ExecuteScalarDecimalWithParameters(Query, "", Convert.ToDateTime(PayrollMonth));
        }
    }
}

using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Advances as recovered by the payroll run (PRoll_ActualEmployeeAdvancePaymentDetails).
    /// </summary>
    public class AdvanceManagement : DatabaseGlobal
    {
        /// <summary>
        /// Total advance amount recovered from all employees in the payroll month (yyyy-MM-dd).
        /// </summary>
        public decimal GetTotalAdvanceRecoveredByMonth(string PayrollMonth)
        {
            string Query = "select sum(AmountRecovered) from PRoll_ActualEmployeeAdvancePaymentDetails where RecoverMontYear=@p0";
            return SmartOfficePayroll_ExecuteScalarDecimalWithParameters(Query, "", Convert.ToDateTime(PayrollMonth));
        }
    }
}

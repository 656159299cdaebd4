using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// The employee's theoretical (fixed-rate) amount of a deduction head for the salary
        /// month, from PRoll_EmployeeTheoriticalFixedDeductionRates; 0 when the head has no
        /// amount that month (or SalaryHeadId is 0).
        /// </summary>
        public decimal GetEmployeeTheoriticalDeductionByEmployeeId(int EmployeeId, DateTime SalaryMonthYear, int SalaryHeadId)
        {
            decimal SalaryHeadAmount = 0;
            try
            {
                OpenConnection();
                string sql = "select sum(SalaryHeadAmount) from PRoll_EmployeeTheoriticalFixedDeductionRates where EmployeeId=@p0 and SalaryMonthYear=@p1 and SalaryHeadId=@p2";
                SalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimalWithParameters(sql, "", EmployeeId, SalaryMonthYear.Date, SalaryHeadId);
            }
            finally
            {
                CloseConnection();
            }
            return SalaryHeadAmount;
        }
    }
}

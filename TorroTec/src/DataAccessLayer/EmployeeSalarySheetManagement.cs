using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Figures of the employee salary sheet that are read per employee and month.
    /// </summary>
    public class EmployeeSalarySheetManagement : DatabaseGlobal
    {
        /// <summary>
        /// The arrear (LOP reversal) days paid to the employee in the payroll month, from
        /// PRoll_EmployeeArrear.ArrearPartialDays.
        /// </summary>
        public decimal GetArrearDaysByEmployeeId(string SalaryMonthYear, string EmployeeId)
        {
            long iEmployeeId;
            long.TryParse(EmployeeId, out iEmployeeId);
            string Query = "select sum(ArrearPartialDays) from PRoll_EmployeeArrear where PayrollMonth=@p0 and EmployeeId=@p1";
            return SmartOfficePayroll_ExecuteScalarDecimalWithParameters(Query, "", Convert.ToDateTime(SalaryMonthYear), iEmployeeId);
        }
    }
}

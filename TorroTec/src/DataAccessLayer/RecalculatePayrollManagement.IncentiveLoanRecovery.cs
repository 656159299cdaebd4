using System;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Posts the salary month's incentives and loan instalments for one employee, as
        /// CalculateAdditionalEarning and CalculateAdditionalDeduction post theirs: the month's rows of
        /// PRoll_ActualEmployeeIncentive and PRoll_ActualEmployeeLoanPaymentDetails are built again
        /// from the employee's incentives (PRoll_EmployeeIncentives, each paid its Amount in every
        /// month from PayFromMonth to PayToMonth) and loan schedule (PRoll_EmployeeLoanPaymentDetails,
        /// the instalment whose LoanRecoverMontYear is the month). The PF, ESI and PT steps read the
        /// incentives and the net pay reads the recovered instalments afterwards.
        /// </summary>
        private void CalculateIncentiveAndLoanRecovery(string SalaryMonth, string EmployeeId)
        {
            string strSalaryMonth = Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd");
            int intEmployeeId = Convert.ToInt32(EmployeeId);

            SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from PRoll_ActualEmployeeIncentive where EmployeeId=@p0 and SalaryMonthYear=@p1", "", intEmployeeId, strSalaryMonth);
            DataTable objIncentives = SmartOfficePayroll_FillDataTableWithParameters("select IncentiveId, Amount from PRoll_EmployeeIncentives where EmployeeId=@p0 and PayFromMonth<=@p1 and PayToMonth>=@p1", "", intEmployeeId, strSalaryMonth);
            foreach (DataRow dr in objIncentives.Rows)
            {
                decimal Amount = dr["Amount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["Amount"]);
                if (Amount <= 0) continue;
                SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into PRoll_ActualEmployeeIncentive(IncentiveId, EmployeeId, SalaryMonthYear, Amount) values(@p0, @p1, @p2, @p3)", "",
                    Convert.ToInt32(dr["IncentiveId"]), intEmployeeId, strSalaryMonth, Amount);
                writelog("Incentive " + dr["IncentiveId"].ToString() + " of " + Amount.ToString() + " posted");
            }

            // A rerun of the month first gives back what an earlier run recovered.
            SmartOfficePayroll_ExecuteNonQueryWithParameters("delete from PRoll_ActualEmployeeLoanPaymentDetails where EmployeeId=@p0 and RecoverMontYear=@p1", "", intEmployeeId, strSalaryMonth);
            SmartOfficePayroll_ExecuteNonQueryWithParameters("update PRoll_EmployeeLoanPaymentDetails set IsRecovered=0 where EmployeeId=@p0 and LoanRecoverMontYear=@p1", "", intEmployeeId, strSalaryMonth);
            DataTable objInstalments = SmartOfficePayroll_FillDataTableWithParameters("select LoanId, LoanAmountToRecover from PRoll_EmployeeLoanPaymentDetails where EmployeeId=@p0 and LoanRecoverMontYear=@p1", "", intEmployeeId, strSalaryMonth);
            foreach (DataRow dr in objInstalments.Rows)
            {
                decimal Amount = dr["LoanAmountToRecover"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["LoanAmountToRecover"]);
                if (Amount <= 0) continue;
                SmartOfficePayroll_ExecuteNonQueryWithParameters("insert into PRoll_ActualEmployeeLoanPaymentDetails(EmployeeId, LoanId, RecoverMontYear, AmountRecovered) values(@p0, @p1, @p2, @p3)", "",
                    intEmployeeId, Convert.ToInt32(dr["LoanId"]), strSalaryMonth, Amount);
                writelog("Loan " + dr["LoanId"].ToString() + " instalment of " + Amount.ToString() + " recovered");
            }
            SmartOfficePayroll_ExecuteNonQueryWithParameters("update PRoll_EmployeeLoanPaymentDetails set IsRecovered=1, LastModifiedDate=@p2 where EmployeeId=@p0 and LoanRecoverMontYear=@p1 and LoanAmountToRecover>0", "",
                intEmployeeId, strSalaryMonth, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}

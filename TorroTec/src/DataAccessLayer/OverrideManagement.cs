/*
 * Writes and removes manual pay-day overrides for one employee and payroll month.
 * AddOverridePayDays replaces the employee's override row for the month. It then rebuilds that
 * month's row in PRoll_EmployeeActualPresentDays from the given counts and flags it as an
 * override. AddLOPDays turns a loss-of-pay day count into pay days and hands them to
 * AddOverridePayDays. Each method opens the inherited connection and closes it in a finally block,
 * so a failing query still closes it.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using TorroTec;
using TorroTec.DataAccessLayer;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class OverrideManagement : DatabaseGlobal
    {
        

        #region OverrideManagement
        /// <summary>
        /// Only PayDays is required and every other count defaults to 0, which is how AddLOPDays
        /// calls it. The month is matched on SalaryMonthYear formatted as yyyy-MM-dd, so callers
        /// must pass the same day of the month the stored rows and the PRoll_Month row use, or the
        /// deletes and the lookup match nothing.
        /// </summary>
        public void AddOverridePayDays( int EmployeeId,DateTime SalaryMonthYear,decimal PayDays,decimal PresentDays=0,decimal AbsentDay=0,decimal WeekOffCount=0,decimal  PaidHolidayCount=0,decimal SLCount=0,decimal PLCount=0,decimal CLCount=0,decimal OtherLeaveCount=0)
        {

            try
            {
                
                decimal TotalLOPLeaveCount;
                TotalLOPLeaveCount = 0;
                // The SL, PL and CL counts are summed and OtherLeaveCount is left out; for example
                // SL 1, PL 2 and CL 0.5 give 3.5, which the insert below writes to
                // TotalPaidLeaveTaken.
                TotalLOPLeaveCount = SLCount + PLCount + CLCount;
                OpenConnection();
                // Deleting this month's override row first means a repeat call replaces it rather
                // than adding a second one.
                string qry = "delete from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(qry);



                 qry = " INSERT INTO PRoll_EmployeeOverridePayDays (EmployeeId, SalaryMonthYear, PayDays,PresentDays,AbsentDay,WeekOffCount,PaidHolidayCount,SLCount,PLCount,OtherLeaveCount,CLCount) "+
                       "  Values (" + EmployeeId.ToString() + ", '" + SalaryMonthYear.ToString("yyyy-MM-dd") + "','" + PayDays.ToString() + "','" + PresentDays.ToString() + "','" + AbsentDay.ToString() + "','" + WeekOffCount.ToString() + "','" + PaidHolidayCount.ToString() + "','" + SLCount.ToString() + "','" + PLCount.ToString() + "','" + OtherLeaveCount.ToString() + "', '" + CLCount.ToString() + "'  )";

                SmartOfficePayroll_ExecuteNonQuery(qry);



                // This is the last day of the salary month as text: a 30-day month gives
                // yyyy-MM-30, and February in a leap year gives yyyy-02-29.
                string dtEnd = SalaryMonthYear.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(SalaryMonthYear.Year, SalaryMonthYear.Month).ToString();
                // Removes the employee's attendance rows dated from SalaryMonthYear through month
                // end, so the insert below does not sit beside an existing row in that range.
                qry = "delete from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between  #" + SalaryMonthYear.ToString("yyyy-MM-dd") + "# and #" + dtEnd + "#";
                SmartOfficePayroll_ExecuteNonQuery(qry);
                qry = "select SalaryCalendayDays from PRoll_Month where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                decimal SalaryCalendarDays = SmartOfficePayroll_ExecuteScalarDecimal(qry);


                 // IsOverrideValue is written as 1 and the TotalLOPLeaveCount column as 0, while
                 // the SL+PL+CL sum goes to TotalPaidLeaveTaken. WeekOffCount fills
                 // TotalWeekOffWithoutPresentCount, and PaidHolidayCount fills both
                 // TotalPaidHolidaysCount and TotalPaidHolidaysWithoutPresentCount. The minute,
                 // penalty and with-present columns get 0, and OtherLeaveCount is kept only in the
                 // override row.
                 qry = " Insert into  PRoll_EmployeeActualPresentDays(EmployeeId,SalaryMonthYear,SalaryPayDays,PresentDays,SalaryCalendarDays,AbsentDays,IsOverrideValue,TotalLOPLeaveCount," +
                       "HourMins,TotalPaidLeaveTaken,TotalLateByMins,TotalEarlyByMins,TotalNonPayDays,PenaltyDays,TotalPaidHolidaysCount,TotalWeekOffPresentCount,"+
                       "TotalWeekOffWithoutPresentCount,TotalPaidHolidaysWithPresentCount,TotalPaidHolidaysWithoutPresentCount,CLCount,SLCount,PLCount)" +

                       "values(" + EmployeeId.ToString() + ",#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#," + Convert.ToDecimal(PayDays).ToString() + "," + Convert.ToDecimal(PresentDays).ToString() + "," + Convert.ToDecimal(SalaryCalendarDays).ToString()  + "," + Convert.ToDecimal(AbsentDay).ToString() + "," + (1).ToString() + "," + (0).ToString() + ",'" + (0).ToString() + "','" + TotalLOPLeaveCount.ToString() + "','" + (0).ToString() + "','" + (0).ToString() + "','" + (0).ToString() + "','" + (0).ToString() + "','" + PaidHolidayCount.ToString() + "','" + 0.ToString() + "','" + WeekOffCount.ToString() + "','" + 0.ToString() + "','" + PaidHolidayCount.ToString() + "','" + CLCount.ToString() + "','" + SLCount.ToString() + "','" + PLCount.ToString() + "')";


                SmartOfficePayroll_ExecuteNonQuery(qry);


            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Removes only the override row; the PRoll_EmployeeActualPresentDays row written by
        /// AddOverridePayDays is left as it is.
        /// </summary>
        public void DeleteOverridePayDays(int EmployeeId, DateTime SalaryMonthYear)
        {

            try
            {
                OpenConnection();

                string qry = "delete from PRoll_EmployeeOverridePayDays where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(qry);

            }
            finally
            {
                CloseConnection();
            }
        }
        public void AddLOPDays(int EmployeeId, DateTime SalaryMonthYear, decimal LOPDays)
        {

            try
            {
                OpenConnection();
                string qry = "select SalaryCalendayDays from proll_month where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";                

                decimal SalaryCalendarDays = SmartOfficePayroll_ExecuteScalarDecimal(qry);
                // Pay days are the month's SalaryCalendayDays minus LOPDays, for example 31 - 2.5
                // = 28.5. If LOPDays is larger than the calendar days, the result is negative and
                // is passed on as is.
                decimal lntPayDays = SalaryCalendarDays - LOPDays;
                // AddOverridePayDays opens and closes the connection itself, so its
                // CloseConnection has already run by the time the finally below runs.
                AddOverridePayDays(EmployeeId, SalaryMonthYear, lntPayDays);


            }
            finally
            {
                CloseConnection();


            }
        }
        #endregion
    }
}

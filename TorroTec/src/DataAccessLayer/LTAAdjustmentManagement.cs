/*
 * Reads and writes per-employee carry-over records in PRoll_EmployeeLTAAdjustment and gathers the
 * payroll tables needed to work them out. AddLTAAdjustment replaces any existing row for the same
 * employee and year pair by deleting before inserting. GetLTAAdjustment and
 * GetLTAAdjustmentBreakups return DataSets whose tables sit in a fixed order, so callers reach
 * them by index. DeleteLTAAdjustment reads an adjustment first, then removes the earned and
 * actual-earning rows of the exemption head for its payroll month, and finally the adjustment
 * itself. Every method opens the inherited connection and closes it in a finally block.
 */
using ralroNor.ClassObj;
using TorroTec.Models;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Derives from DatabaseGlobal, which supplies OpenConnection, CloseConnection and the
    /// SmartOfficePayroll_ query helpers used by every method here.
    /// </summary>
    public class LTAAdjustmentManagement : DatabaseGlobal
    {

        /// <summary>
        /// Saves one adjustment, identified by the combination of EmployeeId, FromFinancialYear and
        /// ToFinancialYear.
        /// </summary>
        public void AddLTAAdjustment(LTAAdjustment objLTAAdjustment)
        {

            try
            {
                OpenConnection();


                // Deleting first means a repeated save for the same employee and years replaces
                // the earlier row instead of adding a second one.
                string query = " delete from PRoll_EmployeeLTAAdjustment where EmployeeId=" + objLTAAdjustment.EmployeeId.ToString()
                    + " and FromFinancialYear=" + objLTAAdjustment.FromFinancialYear.ToString() + " and ToFinancialYear="
                    + objLTAAdjustment.ToFinancialYear.ToString();



                SmartOfficePayroll_ExecuteNonQuery(query);

                // PayrollMonth is written as yyyy-MM-dd, and the numeric values are written as
                // their ToString() text inside quotes.
                query = @"INSERT INTO PRoll_EmployeeLTAAdjustment (EmployeeId, CarryOverAmount, FromFinancialYear, ToFinancialYear, PayrollMonth,BalanceAmount) Values ('" 
                    + objLTAAdjustment.EmployeeId.ToString() + "', '" + objLTAAdjustment.CarryOverAmount.ToString() + "', '" 
                    + objLTAAdjustment.FromFinancialYear.ToString() + "', '" + objLTAAdjustment.ToFinancialYear.ToString() 
                    + "', '" + objLTAAdjustment.PayrollMonth.ToString("yyyy-MM-dd")+ "','" + objLTAAdjustment.BalanceAmount.ToString() +"')";

          

                SmartOfficePayroll_ExecuteNonQuery(query);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Collects seven tables for the financial year that starts in FinancialYear, in this index
        /// order: 0 employees, 1 monthly earned FBP, 2 approved submissions, 3 adjustments carried
        /// into this year, 4 salary structure heads, 5 yearly FBP, 6 actual earnings.
        /// </summary>
        public DataSet GetLTAAdjustment(int FinancialYear)
        {
         
            DataSet salaryStructureHeadDs = new DataSet();
           

            try
            {

                OpenConnection();


                // The financial year runs April to March, so a year value Y gives the range
                // Y-04-01 to (Y+1)-03-31.
                string fromDate = Convert.ToString(FinancialYear) + "-04-01";
                string toDate = Convert.ToString(FinancialYear+1) + "-03-31";


                // Selects active, working employees whose salary structure has heads and who have
                // no adjustment starting in this year yet.
                string query = "select * from  Employees where EmployeeId not in(select EmployeeId from "+
                " PRoll_EmployeeLTAAdjustment where FromFinancialYear="+ FinancialYear.ToString()+ ") and SalaryStructureId in(select "+
                " SalaryStructureId from PRoll_SalaryStructureHeads) and RecordStatus=1 and Status='Working'";

                DataTable dtEmployees = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtEmployees);

                // Monthly earned rows inside the year, limited to heads whose
                // TDSExemptionReferenceId is 15; the same head filter is used by the queries
                // below.
                query = "select * from  PRoll_EmployeeEarnedFBPMonthWise where SalaryMonthYear between #"+ fromDate +"# and #"+ toDate + "#  and SalaryHeadId in(select SalaryHeadId"+
                " from PRoll_SalaryStructureHeads where TDSExemptionReferenceId=15) ";

                DataTable dtEarned = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtEarned);

                // Only approved submissions whose PaidInMonth falls inside the year are included.
                query = "select * from  PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth between #" + fromDate + "# and #" + toDate + "# and IsApproved=1"+ 
              " and SalaryHeadId in(select SalaryHeadId from PRoll_SalaryStructureHeads where TDSExemptionReferenceId=15)";

                DataTable dtSubmission = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtSubmission);


                // Matching on ToFinancialYear returns adjustments that were carried from an
                // earlier year into this one.
                query = "select * from  PRoll_EmployeeLTAAdjustment where ToFinancialYear=" + FinancialYear.ToString() + "  ";

                DataTable dtLTAAdjusted = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtLTAAdjusted);


                // Keeps heads whose ValidFrom–ValidTo window contains the last day of the year.
                query = "select * from PRoll_SalaryStructureHeads where #" + toDate + "#  between ValidFrom and ValidTo";

                DataTable dtSalaryStructureHeads = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "",dtSalaryStructureHeads);


                query = "select * from PRoll_EmployeeFBPYearly where FinancialYear=" + FinancialYear.ToString() +" ";

                DataTable dtTaxBenefit= new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtTaxBenefit);


                query = "select * from  PRoll_EmployeeActualEarningSalaryHeads where SalaryMonthYear between #" + fromDate + "# and #" + toDate + "# and SalaryHeadId in"+
                "(select SalaryHeadId from PRoll_SalaryStructureHeads where TDSExemptionReferenceId=15)";

                DataTable dtActualEarning = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtActualEarning);

                // The order of these Add calls sets the table indexes callers depend on;
                // reordering them shifts every later index.
                salaryStructureHeadDs.Tables.Add( dtEmployees);
                salaryStructureHeadDs.Tables.Add( dtEarned);
                salaryStructureHeadDs.Tables.Add( dtSubmission);
                salaryStructureHeadDs.Tables.Add( dtLTAAdjusted);
                salaryStructureHeadDs.Tables.Add( dtSalaryStructureHeads);
                salaryStructureHeadDs.Tables.Add( dtTaxBenefit);
                salaryStructureHeadDs.Tables.Add( dtActualEarning);

                }
            finally
            {
                CloseConnection();
            }

            return salaryStructureHeadDs;
        }

        /// <summary>
        /// Same approach as GetLTAAdjustment but across a span of years, from April 1 of
        /// FromFinancialYear to March 31 after ToFinancialYear, returning four tables in the order
        /// employees, earned, submissions, adjustments.
        /// </summary>
        public DataSet GetLTAAdjustmentBreakups(int FromFinancialYear, int ToFinancialYear)
        {

            DataSet dsBreakups = new DataSet();


            try
            {

                OpenConnection();


                string fromDate = Convert.ToString(FromFinancialYear) + "-04-01";
                string toDate = Convert.ToString(ToFinancialYear + 1) + "-03-31";


                // Unlike GetLTAAdjustment, employees are not filtered by working status or
                // existing adjustments, so every active record is available for lookups.
                string query = "select * from  Employees where RecordStatus=1";
                                

                DataTable dtEmployees = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtEmployees);

                query = "select * from  PRoll_EmployeeEarnedFBPMonthWise where SalaryMonthYear between #" + fromDate + "# and #" + toDate + "#  and SalaryHeadId in(select SalaryHeadId" +
                " from PRoll_SalaryStructureHeads where TDSExemptionReferenceId=15) ";

                DataTable dtEarned = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtEarned);

                query = "select * from  PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth between #" + fromDate + "# and #" + toDate + "# and IsApproved=1" +
              " and SalaryHeadId in(select SalaryHeadId from PRoll_SalaryStructureHeads where TDSExemptionReferenceId=15)";

                DataTable dtSubmission = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtSubmission);


                // Both bounds of the BETWEEN are inclusive, so adjustments starting in the first
                // or the last year are included.
                query = "select * from  PRoll_EmployeeLTAAdjustment where FromFinancialYear between " + FromFinancialYear.ToString() + " and " + ToFinancialYear.ToString();

                DataTable dtLTAAdjusted = new DataTable();
                SmartOfficePayroll_FillDataTable(query, "", dtLTAAdjusted);



                dsBreakups.Tables.Add(dtEmployees);
                dsBreakups.Tables.Add(dtEarned);
                dsBreakups.Tables.Add(dtSubmission);
                dsBreakups.Tables.Add(dtLTAAdjusted);
     

            }
            finally
            {
                CloseConnection();
            }

            return dsBreakups;
        }
        /// <summary>
        /// Lists adjustments starting in FinancialYear with the employee's name and code; the inner
        /// join leaves out any adjustment whose employee row is absent.
        /// </summary>
        public DataTable  GetLTAAdjustmentDone(int FinancialYear)
        {

            DataSet dsLTA= new DataSet();
            try
            {
                OpenConnection();


                string query = " SELECT PRoll_EmployeeLTAAdjustment.LTAAdjustmentId, PRoll_EmployeeLTAAdjustment.EmployeeId, " +
                " PRoll_EmployeeLTAAdjustment.CarryOverAmount,PRoll_EmployeeLTAAdjustment.BalanceAmount,PRoll_EmployeeLTAAdjustment.FromFinancialYear, PRoll_EmployeeLTAAdjustment.ToFinancialYear," +
                " PRoll_EmployeeLTAAdjustment.PayrollMonth,Employees.EmployeeName, Employees.EmployeeCode FROM PRoll_EmployeeLTAAdjustment INNER JOIN Employees " +
                " ON PRoll_EmployeeLTAAdjustment.EmployeeId = Employees.EmployeeId where FromFinancialYear= " + FinancialYear.ToString() +"  ";
                SmartOfficePayroll_FillDataset(query, "", dsLTA);
            }
            finally
            {
                CloseConnection();
            }
            // The single query fills one table, returned as Tables[0].
            return dsLTA.Tables[0];

        }
        /// <summary>
        /// Removes one adjustment together with the exemption-head rows recorded in its payroll
        /// month.
        /// </summary>
        public void DeleteLTAAdjustment(int LTAAdjustmentId)
        {
            try
            {
                OpenConnection();

                // These defaults stay in place when no row matches LTAAdjustmentId, and the
                // deletes below then use them.
                int EmployeeId = 0;
                string PayrollMonth = "1900-01-01";

                string query = " Select *   from PRoll_EmployeeLTAAdjustment WHERE  LTAAdjustmentId = " + LTAAdjustmentId.ToString();

                DataTable dtLTAAdjustment = new DataTable();

                SmartOfficePayroll_FillDataTable(query, "", dtLTAAdjustment);

                if (dtLTAAdjustment.Rows.Count>0)
                {
                    EmployeeId = Convert.ToInt32( dtLTAAdjustment.Rows[0]["EmployeeId"]);
                    PayrollMonth = Convert.ToDateTime( dtLTAAdjustment.Rows[0]["PayrollMonth"]).ToString("yyyy-MM-dd");
                }
                DateTime Month = Convert.ToDateTime(PayrollMonth);
                // Builds the last day of PayrollMonth's month; for February of a leap year
                // DaysInMonth returns 29, giving a date ending in -02-29.
                string  ToDate= Month.ToString("yyyy-MM")+"-" + DateTime.DaysInMonth(Month.Year,Month.Month).ToString();

                int SalaryHeadId = 0;

                // Picks the exemption head with the latest ValidFrom, regardless of the employee's
                // own salary structure.
                query = "Select top 1 SalaryHeadId from proll_salarystructureheads where TDSExemptionReferenceId=15 order by ValidFrom desc";
                SalaryHeadId = SmartOfficePayroll_ExecuteScalarInt(query);

                // This delete matches PayrollMonth exactly, while the next one covers the whole
                // month up to ToDate.
                query = "Delete from PRoll_EmployeeEarnedFBPMonthWise where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + PayrollMonth + "# and SalaryHeadId=" + SalaryHeadId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(query);

                // Clears the exemption head's actual earnings for the whole payroll month.
                query = " delete from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId.ToString() +
                        " and  SalaryMonthYear between #" + PayrollMonth + "# and #"+ToDate+"# and SalaryHeadId=" + SalaryHeadId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(query);

                
                // The adjustment row is removed last because its EmployeeId and PayrollMonth had
                // to be read before the dependent rows could be found.
                query = " DELETE FROM   PRoll_EmployeeLTAAdjustment WHERE  LTAAdjustmentId = " + LTAAdjustmentId.ToString();

  
                SmartOfficePayroll_ExecuteNonQuery(query);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Returns the SalaryHeadId of the head with TDSExemptionReferenceId 15 within the given
        /// salary structure, as reported by SmartOfficePayroll_ExecuteScalarInt.
        /// </summary>
        public int GetLTASalaryHeadIdBySalaryStructureId(int SalaryStructureId)
        {
            int SalaryHeadId = 0;

            try
            {
                OpenConnection();

                string query = "select SalaryHeadId from PRoll_SalaryStructureHeads where SalaryStructureId=" + SalaryStructureId.ToString() + 
                               " and TDSExemptionReferenceId=15";

                SalaryHeadId = SmartOfficePayroll_ExecuteScalarInt(query);

  
            }
            finally
            {
                CloseConnection();
            }

            return SalaryHeadId;
        }

    }
}

/*
 * Reads and writes salary increment records in PRoll_EmployeeIncrement. Each SQL statement is
 * built as text from the passed values and run through the DatabaseGlobal helpers. Every public
 * method except udf_IsAnyMonthIsLocked opens the shared connection first and closes it in a
 * finally block, so the connection is released even when a query throws. DeleteEmployeeIncrement
 * calls udf_IsAnyMonthIsLocked while its own connection is still open, and refuses the delete when
 * a payroll month at or after the increment's effective date is attendance-locked. The two list
 * queries return increments whose EffectiveFrom falls inside one financial year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{ 
    public class EmployeeIncrementManagement : DatabaseGlobal 
	{
        /// <summary>
        /// Inserts one increment row. EmployeeIncrementId is not in the column list, and the nine
        /// given values are concatenated as unquoted literals in the listed column order.
        /// </summary>
        public void AddEmployeeIncrement(EmployeeIncrement objEmployeeIncrement)
        {
            try
            {
                OpenConnection();

                // The effective date is written as yyyy-MM-dd between # marks, the form the query
                // text uses for date literals, so the time of day is dropped.
                string SQL = " INSERT INTO PRoll_EmployeeIncrement (EmployeeId, SalaryHeadId, " +
                            "EffectiveFrom, IncrementByAmount, IncrementByPercentage, " +
                                " OldGross,OldCTC,NewGross,NewCTC) " +
                    "    Values ( "
                                + objEmployeeIncrement.EmployeeId.ToString() + ", "
                                + objEmployeeIncrement.SalaryHeadId.ToString() + ", #"
                                + objEmployeeIncrement.EffectiveFrom.ToString("yyyy-MM-dd") + "#, "
                                + objEmployeeIncrement.IncrementByAmount.ToString() + ", "
                                + objEmployeeIncrement.IncrementByPercentage.ToString() + "," 
                                + objEmployeeIncrement.OldGross.ToString() + ","
                                + objEmployeeIncrement.OldCTC.ToString() + ","
                                + objEmployeeIncrement.NewGross.ToString() + ","
                                + objEmployeeIncrement.NewCTC.ToString() 
                            + " ) ";

                SmartOfficePayroll_ExecuteNonQuery(SQL);
            }
            finally { CloseConnection(); }
        }
       
        /// <summary>
        /// Overwrites the employee, salary head, effective date and the two increment values of the
        /// row matched by EmployeeIncrementId. OldGross, OldCTC, NewGross, NewCTC and IsRejected
        /// are not in this statement and keep their stored values.
        /// </summary>
        public void UpdateEmployeeIncrement(EmployeeIncrement objEmployeeIncrement)
        {
            try
            {
                OpenConnection();

                string SQL = " UPDATE PRoll_EmployeeIncrement SET EmployeeId = " + objEmployeeIncrement.EmployeeId.ToString()
                             + ", SalaryHeadId = " + objEmployeeIncrement.SalaryHeadId.ToString()
                              + ", EffectiveFrom = #" + objEmployeeIncrement.EffectiveFrom.ToString("yyyy-MM-dd") + "#"
                             + ", IncrementByAmount = " + objEmployeeIncrement.IncrementByAmount.ToString()
                             + ", IncrementByPercentage = " + objEmployeeIncrement.IncrementByPercentage.ToString() 
                             + "   WHERE  EmployeeIncrementId = " + objEmployeeIncrement.EmployeeIncrementId.ToString() + " ";

                SmartOfficePayroll_ExecuteNonQuery(SQL);
            }
            finally { CloseConnection(); }
        }

        /// <summary>
        /// Sets only the rejection flag of one row. The bool is written as its ToString text, True
        /// or False, directly into the statement.
        /// </summary>
        public void UpdateEmployeeIncrement(int EmployeeIncrementId,bool IsRejected)
        {
            try
            {
                OpenConnection();

                string SQL = "update PRoll_EmployeeIncrement  set IsRejected=" + IsRejected.ToString()  + " where EmployeeIncrementId=" +EmployeeIncrementId.ToString();
                

                SmartOfficePayroll_ExecuteNonQuery(SQL);
            }
            finally { CloseConnection(); }
        }



        /// <summary>
        /// Returns an object whose EmployeeIncrementId stays 0 when no row matches, so callers test
        /// for an id of 0 rather than for null.
        /// </summary>
        public EmployeeIncrement GetEmployeeIncrementDetails(int EmployeeIncrementId)
        {
            DataSet ds = new DataSet();
            EmployeeIncrement objEmployeeIncrement = new EmployeeIncrement { EmployeeIncrementId = 0 };
            try
            {
                OpenConnection();


                string SQL = "SELECT *" +

                             "   FROM  PRoll_EmployeeIncrement  WHERE EmployeeIncrementId = " + EmployeeIncrementId.ToString();

                SmartOfficePayroll_FillDataset(SQL, "", ds);

                // The connection is closed as soon as the DataSet is filled, because the row is
                // then read from memory and needs no open connection.
                CloseConnection();

                if (ds.Tables[0].Rows.Count > 0)
                {
                    objEmployeeIncrement.EmployeeIncrementId = Convert.ToInt32(ds.Tables[0].Rows[0]["EmployeeIncrementId"]);
                    objEmployeeIncrement.EmployeeId = Convert.ToInt32(ds.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeeIncrement.SalaryHeadId = Convert.ToInt32(ds.Tables[0].Rows[0]["SalaryHeadId"]);
                    objEmployeeIncrement.EffectiveFrom = Convert.ToDateTime(ds.Tables[0].Rows[0]["EffectiveFrom"]);
                    objEmployeeIncrement.IncrementByAmount = Convert.ToDecimal(ds.Tables[0].Rows[0]["IncrementByAmount"]);
                    objEmployeeIncrement.IncrementByPercentage = Convert.ToDecimal(ds.Tables[0].Rows[0]["IncrementByPercentage"]);
                    // The four salary totals may be null in the table; each is read as 0 in that
                    // case. The other columns are converted with no null check.
                    objEmployeeIncrement.OldGross = ds.Tables[0].Rows[0]["OldGross"] == System.DBNull.Value ? 0 : Convert.ToDecimal(ds.Tables[0].Rows[0]["OldGross"]);
                    objEmployeeIncrement.OldCTC = ds.Tables[0].Rows[0]["OldCTC"] == System.DBNull.Value ? 0 : Convert.ToDecimal(ds.Tables[0].Rows[0]["OldCTC"]);
                    objEmployeeIncrement.NewGross = ds.Tables[0].Rows[0]["NewGross"] == System.DBNull.Value ? 0 : Convert.ToDecimal(ds.Tables[0].Rows[0]["NewGross"]);
                    objEmployeeIncrement.NewCTC = ds.Tables[0].Rows[0]["NewCTC"] == System.DBNull.Value ? 0 :  Convert.ToDecimal(ds.Tables[0].Rows[0]["NewCTC"]);
                }



            }
            finally { ds.Dispose(); CloseConnection(); }


            return objEmployeeIncrement;
        }

        /// <summary>
        /// Lists the increments effective within one financial year, with employee and salary head
        /// details joined in, mapped to EmployeeIncrement objects.
        /// </summary>
        public List<EmployeeIncrement> GetEmployeeIncrements(string FinancialYear)
        {
            DataSet ds = new DataSet();
            List<EmployeeIncrement> lstEmployeeIncrement = new List<EmployeeIncrement>();
            try
            {
                OpenConnection();



                // The year string is turned into the first and last dates of that financial year.
                // BETWEEN includes both ends, so an increment effective on either boundary date is
                // listed.
                var financialyearbegindate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);


                var  financialyearnextyear = System.Convert.ToInt16(FinancialYear) + 1;



                var financialyearenddate = CommonFunction.GetFinancialYearEndYearDateByYear(FinancialYear);



                // The inner joins keep only increments whose employee, salary head and the
                // employee's department all have matching rows. OldCTC and NewCTC are not in the
                // select list, while EmployeeName, EmployeeCode, Status, CompanyId and
                // SalaryHeadName are added from the joined tables.
                string SQL =

                    "SELECT PRoll_EmployeeIncrement.EmployeeIncrementId, PRoll_EmployeeIncrement.EmployeeId, PRoll_EmployeeIncrement.SalaryHeadId, "+
"PRoll_EmployeeIncrement.EffectiveFrom, PRoll_EmployeeIncrement.IncrementByAmount, PRoll_EmployeeIncrement.IncrementByPercentage, "+
"PRoll_EmployeeIncrement.OldGross, PRoll_EmployeeIncrement.IsRejected, PRoll_EmployeeIncrement.NewGross, Employees.EmployeeName, Employees.EmployeeCode, "+
"Employees.Status, PRoll_SalaryHeads.SalaryHeadName, Employees.CompanyId, PRoll_EmployeeIncrement.EmployeeId FROM "+
"((PRoll_EmployeeIncrement INNER JOIN Employees ON (PRoll_EmployeeIncrement.EmployeeId = Employees.EmployeeId) AND "+
"(PRoll_EmployeeIncrement.EmployeeId = Employees.EmployeeId)) INNER JOIN PRoll_SalaryHeads ON "+
"PRoll_EmployeeIncrement.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Departments ON "+
"Employees.DepartmentId = Departments.DepartmentId where PRoll_EmployeeIncrement.EffectiveFrom between #" + financialyearbegindate + "# and  #" + financialyearenddate + "#   ";
    


                SmartOfficePayroll_FillDataset(SQL, "", ds);

              // CommonFunction.ConvertDataTable turns the rows of the first result table into
              // EmployeeIncrement objects.
              lstEmployeeIncrement  = CommonFunction.ConvertDataTable<EmployeeIncrement>(ds.Tables[0]);

            }
            finally { ds.Dispose(); CloseConnection(); }

            return lstEmployeeIncrement;
        }


        /// <summary>
        /// Runs the same query and date range as GetEmployeeIncrements, but returns the filled
        /// table itself rather than mapped objects.
        /// </summary>
        public DataTable GetEmployeeIncrementsDataTable(string FinancialYear)
        {

            DataSet ds = new DataSet();
            List<EmployeeIncrement> lstEmployeeIncrement = new List<EmployeeIncrement>();
            try
            {
                OpenConnection();



                var financialyearbegindate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);


                var financialyearnextyear = System.Convert.ToInt16(FinancialYear) + 1;


                var financialyearenddate = CommonFunction.GetFinancialYearEndYearDateByYear(FinancialYear);


                string SQL =

                    "SELECT PRoll_EmployeeIncrement.EmployeeIncrementId, PRoll_EmployeeIncrement.EmployeeId, PRoll_EmployeeIncrement.SalaryHeadId, " +
"PRoll_EmployeeIncrement.EffectiveFrom, PRoll_EmployeeIncrement.IncrementByAmount, PRoll_EmployeeIncrement.IncrementByPercentage, " +
"PRoll_EmployeeIncrement.OldGross, PRoll_EmployeeIncrement.IsRejected, PRoll_EmployeeIncrement.NewGross, Employees.EmployeeName, Employees.EmployeeCode, " +
"Employees.Status, PRoll_SalaryHeads.SalaryHeadName, Employees.CompanyId, PRoll_EmployeeIncrement.EmployeeId FROM " +
"((PRoll_EmployeeIncrement INNER JOIN Employees ON (PRoll_EmployeeIncrement.EmployeeId = Employees.EmployeeId) AND " +
"(PRoll_EmployeeIncrement.EmployeeId = Employees.EmployeeId)) INNER JOIN PRoll_SalaryHeads ON " +
"PRoll_EmployeeIncrement.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN Departments ON " +
"Employees.DepartmentId = Departments.DepartmentId where PRoll_EmployeeIncrement.EffectiveFrom between #" + financialyearbegindate + "# and  #" + financialyearenddate + "#   ";



                SmartOfficePayroll_FillDataset(SQL, "", ds);

            }
            finally { ds.Dispose(); CloseConnection(); }

            return ds.Tables[0];
        }




        /// <summary>
        /// Returns true when any PRoll_Month row dated on or after PayrollMonth has
        /// IsAttendanceLocked set. For an increment effective in a given month, a lock on that
        /// month or on any later month counts. The method opens no connection itself;
        /// DeleteEmployeeIncrement calls it while its own connection is open.
        /// </summary>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth)
        {
            bool result = false;

            string SQL = "select COUNT(*) from PRoll_Month where PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";

            // A count of 1 or more turns the result to true; a count of 0 leaves it false.
            int Cnt = SmartOfficePayroll_ExecuteScalarInt(SQL);

            if (Cnt > 0)
            {
                result = true;
            }

            return result;


        }

        /// <summary>
        /// Deletes one increment only if payroll is still unlocked for its effective month and for
        /// every later month.
        /// </summary>
        public void DeleteEmployeeIncrement(int EmployeeIncrementId)
        {
            try
            {
                OpenConnection();


                // The effective date is read first because the lock check is keyed on it. If no
                // row has this id, Rows[0] throws and nothing is deleted.
                string SQL = " select EffectiveFrom from PRoll_EmployeeIncrement WHERE EmployeeIncrementId = " + EmployeeIncrementId.ToString();


                System.Data.DataTable dt = new System.Data.DataTable();
                
                SmartOfficePayroll_FillDataTable(SQL, "", dt);

                DateTime effectfrmdt = System.Convert.ToDateTime(dt.Rows[0]["EffectiveFrom"]);

                bool HasLocked=    udf_IsAnyMonthIsLocked(effectfrmdt);

                // Throwing here skips the DELETE below, and the finally block still closes the
                // connection.
                if (HasLocked) throw new Exception ("payroll has been locked for this Month., 18, 0");

                 // The same SQL variable is reused for the delete, which matches the same
                 // EmployeeIncrementId that was checked.
                 SQL = "DELETE FROM PRoll_EmployeeIncrement WHERE EmployeeIncrementId = " + EmployeeIncrementId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(SQL);
            }
            finally { CloseConnection(); }
        }

    }

}

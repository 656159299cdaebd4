/*
 * Adds, edits, reads, lists and deletes incentive grants for employees. Each grant ties an
 * employee to an incentive type, a range of pay months, an issue date and an amount. Every public
 * method opens the connection, runs its SQL and closes in a finally block. The add method can fan
 * one grant out to several employees from a comma-separated id list. The listing queries keep rows
 * whose PayFromMonth–PayToMonth range contains a given month, written as a #-delimited date
 * literal. Deletion reads the row's issue date and refuses when udf_IsAnyMonthIsLocked finds a
 * locked payroll month on or after it.
 */
using System;
using System.Collections.Generic;
using TorroTec.Models;
using TorroTec;
using System.Data;
using System.Globalization;

namespace TorroTec.DataAccessLayer
{
    public class EmployeeIncentiveManagement : DatabaseGlobal
    {
        /// <summary>
        /// Inserts one row per employee id in EmployeeIds, all with the same IncentiveId, months,
        /// issue date and amount. The single EmployeeId property is not used here.
        /// </summary>
        public void AddEmployeeIncentives(EmployeeIncentive objEmployeeIncentives)
        {


            try
            {

                OpenConnection();


                // Split on commas: for "3,,7," the empty entries are skipped and rows go in for 3
                // and 7. int.Parse accepts surrounding spaces, as in " 7", but throws
                // FormatException on any other non-numeric entry and stops the loop at that point.
                foreach (string empId in objEmployeeIncentives.EmployeeIds.Split(',')) {
                  
                    if (!string.IsNullOrWhiteSpace(empId))
                    {
                        string strQuery;

                        // Amount is quoted and formatted with the current culture, while the
                        // update writes it unquoted with the invariant culture.
                        strQuery = "INSERT INTO PRoll_EmployeeIncentives " +
                                    	"(EmployeeId, IncentiveId, PayFromMonth, PayToMonth, IssueDate, Amount) " +
	                                    "values ( " +
		                                " " + int.Parse(empId).ToString() + ", " +
                                                " " + objEmployeeIncentives.IncentiveId.ToString() + ", " +
                                                " '" + objEmployeeIncentives.PayFromMonth.ToString("yyyy-MM-dd") + "', " +
                                                " '" + objEmployeeIncentives.PayToMonth.ToString("yyyy-MM-dd") + "', " +
		                                " '" + objEmployeeIncentives.IssueDate.ToString("yyyy-MM-dd") + "', " +
		                                "'" + objEmployeeIncentives.Amount.ToString() + "' )";
                       
                      
                            // One statement per employee, each run on its own call on the same
                            // open connection.
                            SmartOfficePayroll_ExecuteNonQuery(strQuery);

                    }
                }

               
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Amount is written without quotes here, unlike in the insert, and is formatted with the
        /// invariant culture.
        /// </summary>
        public void UpdateEmployeeIncentives(EmployeeIncentive objEmployeeIncentives)
        {
            try
            {
                OpenConnection();


                string strQuery;

                // Updates the single row matched by EmployeeIncentiveId and takes EmployeeId from
                // the object's single EmployeeId, not from EmployeeIds. Every column is rewritten.
                strQuery = "UPDATE PRoll_EmployeeIncentives " +
		                        " SET EmployeeId = " + objEmployeeIncentives.EmployeeId.ToString() + ", " +
		                        "IncentiveId = " + objEmployeeIncentives.IncentiveId.ToString() + ", " +
		                        "PayFromMonth = '" + objEmployeeIncentives.PayFromMonth.ToString("yyyy-MM-dd") + "', " +
                            "PayToMonth =' " + objEmployeeIncentives.PayToMonth.ToString("yyyy-MM-dd") + "', " +
		                        "IssueDate = '" + objEmployeeIncentives.IssueDate.ToString("yyyy-MM-dd") + "', " +
		                        "Amount = " + objEmployeeIncentives.Amount.ToString(CultureInfo.InvariantCulture) + " " +
		                        "WHERE  EmployeeIncentiveId = " + objEmployeeIncentives.EmployeeIncentiveId.ToString() + " ";
                  SmartOfficePayroll_ExecuteNonQuery(strQuery);

            }
            finally
            {
                CloseConnection();
            }

        }

        /// <summary>
        /// Returns an object with EmployeeIncentiveId 0 when no row matches.
        /// </summary>
        public EmployeeIncentive GetEmployeeIncentivesDetails(int EmployeeIncentiveId)
        {
            DataSet dsEmployeeIncentive = new DataSet();
            EmployeeIncentive objEmployeeIncentive;
            objEmployeeIncentive = new EmployeeIncentive()
            {
                EmployeeIncentiveId = 0,
            };

            try
            {
                OpenConnection();

                string strQuery;
                strQuery = "SELECT * FROM  PRoll_EmployeeIncentives WHERE EmployeeIncentiveId = " + EmployeeIncentiveId.ToString();


                SmartOfficePayroll_FillDataset(strQuery, "", dsEmployeeIncentive);
                // The mapping below works only on the filled dataset, so the connection is closed
                // before it; the finally block closes again.
                CloseConnection();

                if (dsEmployeeIncentive.Tables[0].Rows.Count > 0)
                {
                    objEmployeeIncentive.EmployeeIncentiveId = Convert.ToInt32(dsEmployeeIncentive.Tables[0].Rows[0]["EmployeeIncentiveId"]);
                    // EmployeeId and IncentiveId are narrowed to Int16, so stored values above
                    // 32767 throw OverflowException.
                    objEmployeeIncentive.EmployeeId = Convert.ToInt16(dsEmployeeIncentive.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeeIncentive.IncentiveId = Convert.ToInt16(dsEmployeeIncentive.Tables[0].Rows[0]["IncentiveId"]);
                    objEmployeeIncentive.PayFromMonth = Convert.ToDateTime(dsEmployeeIncentive.Tables[0].Rows[0]["PayFromMonth"]);
                    objEmployeeIncentive.PayToMonth = Convert.ToDateTime(dsEmployeeIncentive.Tables[0].Rows[0]["PayToMonth"]);
                    // The display fields are read again from the row and hold month and year only
                    // (MMM-yyyy) for the pay range.
                    objEmployeeIncentive.FormattedPayFromMonth = Convert.ToDateTime(dsEmployeeIncentive.Tables[0].Rows[0]["PayFromMonth"]).ToString("MMM-yyyy");
                    objEmployeeIncentive.FormattedPayToMonth = Convert.ToDateTime(dsEmployeeIncentive.Tables[0].Rows[0]["PayToMonth"]).ToString("MMM-yyyy");
                    objEmployeeIncentive.Amount = Convert.ToDecimal(dsEmployeeIncentive.Tables[0].Rows[0]["Amount"]);

                }

            }
            finally
            {
                dsEmployeeIncentive.Dispose();
                CloseConnection();
            }

            return objEmployeeIncentive;

        }
        /// <summary>
        /// Lists incentives for active employees whose pay range includes PayMonth. The #...#
        /// literal is written in the invariant yyyy-MM-dd HH:mm:ss form.
        /// </summary>
        public List<EmployeeIncentive> GetEmployeeIncentives(DateTime PayMonth)
        {
            DataSet dsEmployeeIncentive = new DataSet();
            List<EmployeeIncentive> lstEmployeeIncentives = new List<EmployeeIncentive>();
            try
            {
                OpenConnection();

                string strQuery;
                // The inner joins drop any incentive whose employee, company, department or
                // incentive type row is missing. BETWEEN is inclusive, so a PayMonth equal to
                // PayFromMonth or PayToMonth is matched.
                strQuery = "SELECT     EmployeeCode, EmployeeName, CompanySName, DepartmentSName,Employees.CompanyId, " +
                            " EmployeeIncentiveId, PRoll_EmployeeIncentives.EmployeeId, PRoll_EmployeeIncentives.IncentiveId, PayFromMonth, PayToMonth, IssueDate, Amount, " +
                            	"PRoll_Incentive.IncentiveName " +
                                " FROM         (((PRoll_EmployeeIncentives INNER JOIN " +
                            	" Employees ON PRoll_EmployeeIncentives.EmployeeId = Employees.EmployeeId) INNER JOIN " +
                            	" Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN " +
                            	" Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN " +
                            	" PRoll_Incentive ON PRoll_EmployeeIncentives.IncentiveId = PRoll_Incentive.IncentiveId" +
                                " WHERE  Employees.RecordStatus=1 and  "+
                                " #" + PayMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "# between PayFromMonth and PayToMonth";



                SmartOfficePayroll_FillDataset(strQuery, "", dsEmployeeIncentive);
                // CommonFunction.ConvertDataTable turns the joined rows, including the names from
                // the other tables, into EmployeeIncentive objects.
                lstEmployeeIncentives = CommonFunction.ConvertDataTable<EmployeeIncentive>(dsEmployeeIncentive.Tables[0]);

            }
            finally
            {
                dsEmployeeIncentive.Dispose();
                CloseConnection();
            }

            return lstEmployeeIncentives;
        }
        /// <summary>
        /// Runs the same joins and month test as GetEmployeeIncentives but without the RecordStatus
        /// filter, so inactive employees are included. It returns the raw table.
        /// </summary>
        public DataTable GetEmployeeIncentivesDataTable(DateTime PayMonth)
        {
            DataSet dsEmployeeIncentive = new DataSet();
            try
            {
                OpenConnection();

                string strQuery;
                strQuery = "SELECT     EmployeeCode, EmployeeName, CompanySName, DepartmentSName,Employees.CompanyId, " +
                            "              EmployeeIncentiveId, PRoll_EmployeeIncentives.EmployeeId, PRoll_EmployeeIncentives.IncentiveId, " +
                            "              PayFromMonth, PayToMonth, IssueDate, Amount, " +
                            "              PRoll_Incentive.IncentiveName   " +
                            "	  FROM         (((PRoll_EmployeeIncentives INNER JOIN  " +
                            "              Employees ON PRoll_EmployeeIncentives.EmployeeId = Employees.EmployeeId) INNER JOIN  " +
                            "              Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN  " +
                            "              Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN  " +
                            "              PRoll_Incentive ON PRoll_EmployeeIncentives.IncentiveId = PRoll_Incentive.IncentiveId WHERE  " +
                            " #" + PayMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "# between PayFromMonth and PayToMonth"; 



                SmartOfficePayroll_FillDataset(strQuery, "", dsEmployeeIncentive);
                

            }
            finally
            {
                dsEmployeeIncentive.Dispose();
                CloseConnection();
            }

            return dsEmployeeIncentive.Tables[0];
        }

        /// <summary>
        /// Counts PRoll_Month rows from PayrollMonth onward whose attendance is locked; any count
        /// above zero gives true. A lock on a later month also counts, so a grant issued in one
        /// month is blocked once any later month is locked. The yyyy-MM-dd format drops the time
        /// part. The method does not open a connection itself, so it relies on one being open, as
        /// in DeleteEmployeeIncentives.
        /// </summary>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth) {
            bool locked = false;
            string strQuery;
            strQuery = "select COUNT(*) from PRoll_Month where PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";
            int result = SmartOfficePayroll_ExecuteScalarInt(strQuery);
            if (result > 0) {
                locked = true;
            }
           
            return locked;
        } 
        /// <summary>
        /// Deletes one incentive row after a lock check on its issue date. Reading the date,
        /// checking the lock and deleting all run on one open connection.
        /// </summary>
        public void DeleteEmployeeIncentives(int EmployeeIncentivesId)
        {


            try
            {
                OpenConnection();
                string strQuery;
                strQuery = " select IssueDate from PRoll_EmployeeIncentives WHERE EmployeeIncentiveId = " + EmployeeIncentivesId.ToString();
                
                DataTable dtbl = new DataTable();
                SmartOfficePayroll_FillDataTable(strQuery, "", dtbl);

                // If no row has this id, Rows[0] throws IndexOutOfRangeException and nothing is
                // deleted. A DBNull IssueDate makes Convert.ToDateTime throw InvalidCastException.
                DateTime issueDate = Convert.ToDateTime(dtbl.Rows[0]["IssueDate"]);
                bool isLocked = udf_IsAnyMonthIsLocked(issueDate);
                // Throwing here skips the DELETE below; the finally block still closes the
                // connection.
                if (isLocked) throw new Exception("payroll has been locked for this Month., 18, 0");

                strQuery = "DELETE FROM PRoll_EmployeeIncentives WHERE EmployeeIncentiveId = " + EmployeeIncentivesId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(strQuery);


            }
            


            finally
            {
                CloseConnection();
            }
        }
    }
}

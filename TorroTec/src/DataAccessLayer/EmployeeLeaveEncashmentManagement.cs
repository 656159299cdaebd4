/*
 * Stores, edits, reads and deletes employee leave-encashment records, and keeps each employee's
 * leave balance in step with the days encashed. Adding a record checks the amounts and the
 * available balance, inserts the row and deducts the days. Updating first credits the stored days
 * back, checks the new request, then rewrites the row and deducts the new days. Deleting refuses
 * when the record's pay month or any later month is attendance-locked, and otherwise credits the
 * days back before removing the row. Each write method opens the shared connection at its start
 * and closes it in a finally block, so a failed step still releases the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using TorroTec.Models;
namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Calls the connection and query helpers (OpenConnection, CloseConnection and the
    /// SmartOfficePayroll_ methods) without a qualifier, reaching them through DatabaseGlobal.
    /// Every query string is built by concatenating values.
    /// </summary>
    public class EmployeeLeaveEncashmentManagement : DatabaseGlobal
    {
        /// <summary>
        /// Add a new Employee Leave Encashment to Employee Leave Encashments Table
        /// </summary>
      
        public void AddEmployeeLeaveEncashment(EmployeeLeaveEncashment objEmployeeLeaveEncashment)
        {
            // All checks run before any SQL is executed, so a rejected request leaves both tables
            // unchanged.
            try
            {
                OpenConnection();
                EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                // Reads the balance through the LeaveEncashment variant of the lookup, keyed by
                // employee, leave type and LeaveYear. The value comes back as a double and is
                // converted to decimal for each comparison.
                double NoofLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeId_LeaveEncashment(objEmployeeLeaveEncashment.EmployeeId.ToString(), objEmployeeLeaveEncashment.LeaveTypeId.ToString(), objEmployeeLeaveEncashment.LeaveYear.ToString());

                // Decimal equality is exact. For example, 1000 = 600 taxable + 400 exempted
                // passes, but 1000 against 600 + 399.99 throws.
                if (objEmployeeLeaveEncashment.EncashmentAmount != objEmployeeLeaveEncashment.TaxableAmount + objEmployeeLeaveEncashment.ExemptedAmount)
                {
                    throw new Exception("EncashmentAmount Should be equal to TaxableAmount and ExemptedAmount.");
                }
                // With a balance of 10, a request for 12 days stops here, before the leave type is
                // loaded.
                if (objEmployeeLeaveEncashment.NoOfEncashLeave > Convert.ToDecimal(NoofLeaveBalance))
                {
                    throw new Exception("NoOfEncashLeave should not be greater than LeaveBalance");
                }
                LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
                // Loads the leave type only for its LeaveEncashmentMinBalance, which is used in
                // the check below.
                LeaveType leavetype = objLeaveTypeDAL.GetLeaveTypeDetails(objEmployeeLeaveEncashment.LeaveTypeId, "");
                // Gives the balance left after encashment. For example, a balance of 10 and a
                // request of 4 leaves 6.
                decimal noofleavebalancetoencash = Convert.ToDecimal(NoofLeaveBalance) - objEmployeeLeaveEncashment.NoOfEncashLeave;
                // Compares the whole LeaveYear number with the calendar year of PayMonth. A 2024
                // leave year paid in a 2023 month is rejected.
                if (objEmployeeLeaveEncashment.LeaveYear > objEmployeeLeaveEncashment.PayMonth.Year)
                {
                    throw new Exception("LeaveYear cannot be greater than PayMonth. OR LeaveMinBalance cannot be greater than LeaveBalance.");
                }
                // Here the minimum is the smallest number of days that may be encashed at once. If
                // the minimum is 5, a request for 3 days throws.
                if (Convert.ToDouble(objEmployeeLeaveEncashment.NoOfEncashLeave) < leavetype.LeaveEncashmentMinBalance)
                {
                    throw new Exception("LeaveMinBalance cannot be greater than LeaveBalance.");
                }
                if (noofleavebalancetoencash < 0)
                {
                    throw new Exception("Leave cannot be encash more than his balance.");
                }
                
                // PaymentMode and ChequeDDNo have single quotes doubled and nulls turned into
                // empty text. ChequeDDDate and PayMonth are written as yyyy-MM-dd, while
                // DateOfPayment uses the default DateTime text of the current culture.
                string commandText = "INSERT INTO PRoll_EmployeeLeaveEncashment " +
                                     "(EmployeeId, LeaveTypeId, MaxAmount, MaxLeaveToEncash," +
                                     "NoOfEncashLeave, PaymentMode, DateOfPayment, ChequeDDNo, EncashmentAmount, " +
                                     "ExemptedAmount,TaxableAmount, ChequeDDDate, PayMonth,FormulaId,LeaveYear)" +
                                     "Values ( '" + objEmployeeLeaveEncashment.EmployeeId.ToString() + "', '" +
                                                     objEmployeeLeaveEncashment.LeaveTypeId.ToString() + "', '" +
                                                     objEmployeeLeaveEncashment.MaxAmount.ToString() + "', '" +
                                                     objEmployeeLeaveEncashment.MaxLeaveToEncash.ToString() + "', '" +
                                                     objEmployeeLeaveEncashment.NoOfEncashLeave.ToString() + "', '" +
                                                     (objEmployeeLeaveEncashment.PaymentMode ?? "").Replace("'", "''") + "', '" +
                                                     objEmployeeLeaveEncashment.DateOfPayment.ToString() + "', '" +
                                                     (objEmployeeLeaveEncashment.ChequeDDNo ?? "").Replace("'", "''") + "', '" +
                                                     objEmployeeLeaveEncashment.EncashmentAmount.ToString() + "','" +
                                                     objEmployeeLeaveEncashment.ExemptedAmount.ToString() + "', '" +
                                                     objEmployeeLeaveEncashment.TaxableAmount.ToString() + "', '" +
                                                    objEmployeeLeaveEncashment.ChequeDDDate.ToString("yyyy-MM-dd") + "', '" +
                                                    objEmployeeLeaveEncashment.PayMonth.ToString("yyyy-MM-dd") + "','" +
                                                    objEmployeeLeaveEncashment.FormulaId.ToString() + "','" +
                                                    objEmployeeLeaveEncashment.LeaveYear.ToString() + "' )";

                // The insert runs before the balance deduction. The two statements are separate
                // calls with no transaction in this code, so a failure in the second leaves the
                // row inserted.
                SmartOfficePayroll_ExecuteNonQuery(commandText,"");

                // The deduction uses the day count rounded to two places with .NET's default
                // banker's rounding, so 2.345 becomes 2.34. The inserted row keeps the unrounded
                // value.
                string strsql = "update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" +System.Math.Round(objEmployeeLeaveEncashment.NoOfEncashLeave,2).ToString() + " where EmployeeId=" + objEmployeeLeaveEncashment.EmployeeId.ToString() + " and  LeaveTypeId =" + objEmployeeLeaveEncashment.LeaveTypeId.ToString() + "  and LeaveYear=" + objEmployeeLeaveEncashment.LeaveYear.ToString() + "";
                SmartOfficePayroll_ExecuteNonQuery(strsql,"");
              
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Update the Employee Leave Encashment Detail
        /// </summary>

        public void UpdateEmployeeLeaveEncashment(EmployeeLeaveEncashment objEmployeeLeaveEncashment)
        {
            // Runs in order: read the stored row, credit its days back, validate the new values,
            // then rewrite the row and deduct the new days. For example, 4 stored days and a
            // balance of 6 give 10 after the credit, and a new request of 7 leaves 3.
            try
            {
                OpenConnection();
                // These start at zero and the new key values, so if no row matches the id, the
                // credit-back below adds 0 to the new balance row.
                decimal oldleaveforcredit=0;
                string oldemployeeid = objEmployeeLeaveEncashment.EmployeeId.ToString();
                string oldleavetypeid = objEmployeeLeaveEncashment.LeaveTypeId.ToString();
                string oldleaveyear = objEmployeeLeaveEncashment.LeaveYear.ToString();
                // Read the stored day count and key before anything changes, so the old
                // deduction can be given back first.
                string strselect = "select NoOfEncashLeave,EmployeeId,LeaveTypeId,LeaveYear from PRoll_EmployeeLeaveEncashment where EmployeeLeaveEncashmentId=" + objEmployeeLeaveEncashment.EmployeeLeaveEncashmentId.ToString() + " ";       
                DataTable dt = new DataTable();
                // The id is the key, so at most one row is expected. If several rows came back,
                // the last one's values would be used.
                SmartOfficePayroll_FillDataTable(strselect,"",dt,"");
                foreach (DataRow dr in dt.Rows)
                {
                    oldleaveforcredit= Convert.ToDecimal(dr["NoOfEncashLeave"]);
                    oldemployeeid = dr["EmployeeId"].ToString();
                    oldleavetypeid = dr["LeaveTypeId"].ToString();
                    oldleaveyear = dr["LeaveYear"].ToString();
                }
                // The old days are credited to the stored employee, leave type and LeaveYear.
                // The new days are deducted by LeaveYear further down.
                string strsql1 = " update EmployeesLeavesBalance set LeaveBalance = LeaveBalance + " +  oldleaveforcredit.ToString() + " where LeaveYear=" + oldleaveyear + " and EmployeeId=" + oldemployeeid + " and LeaveTypeId=" + oldleavetypeid + "";

                // The credit runs before the balance lookup below, so the lookup is made after the
                // old days have been added back.
                SmartOfficePayroll_ExecuteNonQuery(strsql1,"");
                // The balance lookup and every check sit inside this try, so any failure among
                // them, including in the lookup, reaches the catch that reverses the credit.
                try
                {
                EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                // This uses the plain balance lookup, not the _LeaveEncashment variant that
                // AddEmployeeLeaveEncashment calls.
                double NoofLeaveBalance = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(objEmployeeLeaveEncashment.EmployeeId.ToString(), objEmployeeLeaveEncashment.LeaveTypeId.ToString(), objEmployeeLeaveEncashment.LeaveYear.ToString());

                decimal noofleavebalancetoencash = Convert.ToDecimal(NoofLeaveBalance) - objEmployeeLeaveEncashment.NoOfEncashLeave;

                // Unlike AddEmployeeLeaveEncashment, this path checks EncashmentAmount against
                // MaxAmount. It does not check the taxable and exempted split or the leave type's
                // minimum. A MaxAmount breach and a day count above the balance both raise the
                // same message.
                if (objEmployeeLeaveEncashment.EncashmentAmount>objEmployeeLeaveEncashment.MaxAmount || objEmployeeLeaveEncashment.NoOfEncashLeave > Convert.ToDecimal(NoofLeaveBalance))
                   
                {
                    
                    throw new Exception("EncashmentAmount should not be greater than MaxAmount., 18, 0");

                }
                if (objEmployeeLeaveEncashment.LeaveYear > objEmployeeLeaveEncashment.PayMonth.Year)
                {
                    throw new Exception("LeaveYear cannot be greater than PayMonth.");
                }
                if (noofleavebalancetoencash < 0)
                {
                    throw new Exception("Leave cannot be encash more than his balance.");
                }
                }
                catch
                {
                    // Subtracts the same days under the same stored key that was credited above,
                    // so the balance returns to its earlier value before the exception is
                    // rethrown. For example, a credit of 4 that took the balance from 6 to 10 is
                    // undone back to 6, and a request of 12 is refused.
                    SmartOfficePayroll_ExecuteNonQuery(" update EmployeesLeavesBalance set LeaveBalance = LeaveBalance - " + oldleaveforcredit.ToString() + " where LeaveYear=" + oldleaveyear + " and EmployeeId=" + oldemployeeid + " and LeaveTypeId=" + oldleavetypeid + "", "");
                    throw;
                }
                #region Update Employee Leave Encashment Detail

                // Numeric ids and FormulaId are written unquoted, while the amounts and LeaveYear
                // are quoted. The text fields follow the same quote-doubling and null handling as
                // the insert.
                string commandText = "UPDATE PRoll_EmployeeLeaveEncashment SET " + 
                                                                               "EmployeeId = " + objEmployeeLeaveEncashment.EmployeeId.ToString() +", "+
                                                                               "LeaveTypeId = " + objEmployeeLeaveEncashment.LeaveTypeId.ToString() + ", " +
                                                                                "MaxAmount = '" + objEmployeeLeaveEncashment.MaxAmount.ToString() + "', " +
                                                                                "MaxLeaveToEncash = '" + objEmployeeLeaveEncashment.MaxLeaveToEncash.ToString() + "'," +
                                                                               "NoOfEncashLeave = '" + objEmployeeLeaveEncashment.NoOfEncashLeave.ToString() + "', " +
                                                                               "PaymentMode =  '" + (objEmployeeLeaveEncashment.PaymentMode ?? "").Replace("'", "''") + "', " +
                                                                               "DateOfPayment = '" + objEmployeeLeaveEncashment.DateOfPayment.ToString() + "', " +
                                                                               "ChequeDDNo = '" + (objEmployeeLeaveEncashment.ChequeDDNo ?? "").Replace("'", "''") + "'," +
                                                                               "EncashmentAmount = '" + objEmployeeLeaveEncashment.EncashmentAmount.ToString() + "', " +
                                                                               "ExemptedAmount =  '" + objEmployeeLeaveEncashment.ExemptedAmount.ToString() + "', " +
                                                                               "TaxableAmount = '" + objEmployeeLeaveEncashment.TaxableAmount.ToString() + "'," +
                                                                               "ChequeDDDate = '" + objEmployeeLeaveEncashment.ChequeDDDate.ToString("yyyy-MM-dd") + "', " +
                                                                               "PayMonth = '" + objEmployeeLeaveEncashment.PayMonth.ToString("yyyy-MM-dd") + "'," +
                                                                                "FormulaId=" + objEmployeeLeaveEncashment.FormulaId.ToString() + "," +
                                                                                "LeaveYear='" + objEmployeeLeaveEncashment.LeaveYear.ToString() + "' " +
                                   "WHERE  EmployeeLeaveEncashmentId = " + objEmployeeLeaveEncashment.EmployeeLeaveEncashmentId.ToString() + "  ";
                SmartOfficePayroll_ExecuteNonQuery(commandText,"");
                // Deducts the full new day count, unrounded, from the new employee, leave type and
                // LeaveYear row. If the key changed, the old row keeps its credit and the new row
                // takes the deduction.
                string strsql = "update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + objEmployeeLeaveEncashment.NoOfEncashLeave .ToString() + " where EmployeeId=" + objEmployeeLeaveEncashment.EmployeeId.ToString() + " and LeaveYear=" + objEmployeeLeaveEncashment.LeaveYear.ToString() + " and LeaveTypeId=" + objEmployeeLeaveEncashment.LeaveTypeId.ToString() + "";
                SmartOfficePayroll_ExecuteNonQuery(strsql,"");
                #endregion

               
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Get a Employee Leave Encashment Details from Employee Leave Encashments Table
        /// </summary>
        public EmployeeLeaveEncashment GetEmployeeLeaveEncashmentDetails(int EmployeeLeaveEncashmentId)
        {

            // EmployeeLeaveEncashmentId starts at 0 and is only overwritten when a row is found,
            // so a return value with id 0 means no matching record.
            DataSet dataset = new DataSet();
            EmployeeLeaveEncashment EmployeeLeaveEncashment = new EmployeeLeaveEncashment();
            EmployeeLeaveEncashment.EmployeeLeaveEncashmentId = 0;
            try
            {
                OpenConnection();

                // The inner join with Employees means an encashment whose employee row is missing
                // is also reported as not found. DOJ and DOR come from Employees.
                string commandText = "SELECT PRoll_EmployeeLeaveEncashment.*,DOJ,DOR FROM " +
                      "  PRoll_EmployeeLeaveEncashment  inner join Employees on PRoll_EmployeeLeaveEncashment.EmployeeId=Employees.EmployeeId " +
                      "WHERE  EmployeeLeaveEncashmentId =" + EmployeeLeaveEncashmentId.ToString();
                SmartOfficePayroll_FillDataset(commandText, "", dataset, "");

                // The connection is closed as soon as the fill completes, since the mapping below
                // works only on the in-memory dataset. The finally block calls CloseConnection
                // again.
                CloseConnection();
                if (dataset.Tables[0].Rows.Count > 0)
                {
                    // Convert.ToInt16 limits these ids to 32767. A larger stored value throws
                    // OverflowException.
                    EmployeeLeaveEncashment.EmployeeLeaveEncashmentId = Convert.ToInt16(dataset.Tables[0].Rows[0]["EmployeeLeaveEncashmentId"]);
                    EmployeeLeaveEncashment.EmployeeId = Convert.ToInt16(dataset.Tables[0].Rows[0]["EmployeeId"]);
                    EmployeeLeaveEncashment.LeaveTypeId = Convert.ToInt16(dataset.Tables[0].Rows[0]["LeaveTypeId"]);
                    // FormulaId is the only column here with a DBNull check, and a null becomes 0.
                    // The other Convert calls throw on DBNull, including DOJ and DOR.
                    EmployeeLeaveEncashment.FormulaId = dataset.Tables[0].Rows[0]["FormulaId"] == DBNull.Value ? 0 : Convert.ToInt16(dataset.Tables[0].Rows[0]["FormulaId"]);
                    EmployeeLeaveEncashment.MaxAmount = Convert.ToDecimal(dataset.Tables[0].Rows[0]["MaxAmount"]);
                    // The value passes through Int16 first, so any fraction is rounded to a whole
                    // number before it becomes a decimal again. For example, 2.5 becomes 2.
                    EmployeeLeaveEncashment.MaxLeaveToEncash = Convert.ToDecimal(Convert.ToInt16(dataset.Tables[0].Rows[0]["MaxLeaveToEncash"]));
                    EmployeeLeaveEncashment.NoOfEncashLeave = Convert.ToDecimal(dataset.Tables[0].Rows[0]["NoOfEncashLeave"]);
                    EmployeeLeaveEncashment.PaymentMode = Convert.ToString(dataset.Tables[0].Rows[0]["PaymentMode"]);
                    EmployeeLeaveEncashment.DateOfPayment = Convert.ToDateTime(dataset.Tables[0].Rows[0]["DateOfPayment"]);
                    // Display strings are built from the parsed dates: dd-MMM-yyyy for the payment
                    // and cheque dates, and MMM-yyyy for PayMonth.
                    EmployeeLeaveEncashment.DateOfPaymentStr = EmployeeLeaveEncashment.DateOfPayment.ToString("dd-MMM-yyyy");
                    EmployeeLeaveEncashment.ChequeDDNo = Convert.ToString(dataset.Tables[0].Rows[0]["ChequeDDNo"]);
                    EmployeeLeaveEncashment.EncashmentAmount = Convert.ToDecimal(dataset.Tables[0].Rows[0]["EncashmentAmount"]);
                    EmployeeLeaveEncashment.ExemptedAmount = Convert.ToDecimal(dataset.Tables[0].Rows[0]["ExemptedAmount"]);
                    EmployeeLeaveEncashment.TaxableAmount = Convert.ToDecimal(dataset.Tables[0].Rows[0]["TaxableAmount"]);
                    EmployeeLeaveEncashment.ChequeDDDate = Convert.ToDateTime(dataset.Tables[0].Rows[0]["ChequeDDDate"]);
                    EmployeeLeaveEncashment.ChequeDDDateStr = EmployeeLeaveEncashment.ChequeDDDate.ToString("dd-MMM-yyyy");
                    EmployeeLeaveEncashment.PayMonth = Convert.ToDateTime(dataset.Tables[0].Rows[0]["PayMonth"]);
                    EmployeeLeaveEncashment.DOJ = Convert.ToDateTime(dataset.Tables[0].Rows[0]["DOJ"]);
                    EmployeeLeaveEncashment.DOR = Convert.ToDateTime(dataset.Tables[0].Rows[0]["DOR"]);
                    EmployeeLeaveEncashment.PayMonth = Convert.ToDateTime(dataset.Tables[0].Rows[0]["PayMonth"]);
                    EmployeeLeaveEncashment.LeaveYear = Convert.ToInt16(dataset.Tables[0].Rows[0]["LeaveYear"]);
                    EmployeeLeaveEncashment.PayMonthStr = EmployeeLeaveEncashment.PayMonth.ToString("MMM-yyyy");
                }

            }
            finally
            {
                dataset.Dispose();
                CloseConnection();
            }

            return EmployeeLeaveEncashment;
            }

        /// <summary>
        /// Get a list of Employee Leave Encashment from Employee Leave Encashments Table
        /// </summary>
        public List<EmployeeLeaveEncashment> GetEmployeeLeaveEncashments( )
        {
            DataSet dataset = new DataSet();
            List<EmployeeLeaveEncashment> EmployeeLeaveEncashment= new List<EmployeeLeaveEncashment>();
            try
            {
                OpenConnection();

                // The parentheses around the first join are the nesting that the Jet/ACE OleDb
                // provider needs for more than one join. Only encashments of employees with
                // RecordStatus 1 are listed.
                string commandText = "SELECT PRoll_EmployeeLeaveEncashment.*,EmployeeCode,EmployeeName,LeaveTypeCode,CompanyId FROM ( " +
                                       "PRoll_EmployeeLeaveEncashment  inner join Employees on PRoll_EmployeeLeaveEncashment.EmployeeId=Employees.EmployeeId ) " +
                                       "inner join LeaveTypes ON PRoll_EmployeeLeaveEncashment.LeaveTypeId = LeaveTypes.LeaveTypeId where Employees.RecordStatus=1";

                SmartOfficePayroll_FillDataset(commandText,"",dataset,"");

                // Maps the columns of the first table onto EmployeeLeaveEncashment objects through
                // CommonFunction.ConvertDataTable.
                EmployeeLeaveEncashment = CommonFunction.ConvertDataTable<EmployeeLeaveEncashment>(dataset.Tables[0]);
            }
            finally
            {
                dataset.Dispose();
                CloseConnection();
            }
            return EmployeeLeaveEncashment;
        }

        /// <summary>
        /// Runs the same joined query as GetEmployeeLeaveEncashments but without the RecordStatus
        /// filter, and returns the raw table. The list declared below is never filled.
        /// </summary>
        public DataTable GetEmployeeLeaveEncashmentsDataTable()
        {
            DataSet dataset = new DataSet();
            List<EmployeeLeaveEncashment> EmployeeLeaveEncashment = new List<EmployeeLeaveEncashment>();
            try
            {
                OpenConnection();

                string commandText = "SELECT PRoll_EmployeeLeaveEncashment.*,EmployeeCode,EmployeeName,LeaveTypeCode,CompanyId FROM ( " +
                                       "PRoll_EmployeeLeaveEncashment  inner join Employees on PRoll_EmployeeLeaveEncashment.EmployeeId=Employees.EmployeeId ) " +
                                       "inner join LeaveTypes ON PRoll_EmployeeLeaveEncashment.LeaveTypeId = LeaveTypes.LeaveTypeId";

                SmartOfficePayroll_FillDataset(commandText,"",dataset,"");

                // The return value is set before the finally block disposes the dataset and closes
                // the connection.
                return dataset.Tables[0];
            }
            finally
            {
                dataset.Dispose();
                CloseConnection();
            }
        }

        /// <summary>
        /// Opens no connection of its own. DeleteEmployeeLeaveEncashment calls it while its
        /// connection is already open.
        /// </summary>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth) {
            bool IsPaysliplocked = false;
            // The #...# date literal is Access/Jet syntax. The count covers the given month and
            // every later month, so one locked later month is enough to return true.
            string commandText = "select COUNT(*) from PRoll_Month where PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";
            int cnt = SmartOfficePayroll_ExecuteScalarInt(commandText,"");
            if (cnt > 0)
            {
                IsPaysliplocked = true;
            }
            return IsPaysliplocked;
        }

        /// <summary>
        /// Delete a Employee Leave Encashment From Employee Leave Encashments Table
        /// </summary>
        
        public void DeleteEmployeeLeaveEncashment(int EmployeeLeaveEncashmentId)
        {

            // The lock check comes before any change, so a locked month leaves both the balance
            // and the record unchanged.
            try
            {
                OpenConnection();
                String commandText1 = " select PayMonth from PRoll_EmployeeLeaveEncashment WHERE EmployeeLeaveEncashmentId = " + EmployeeLeaveEncashmentId.ToString();
               
                DataTable dt = new DataTable();
                SmartOfficePayroll_FillDataTable(commandText1,"",dt,"");
                // Reads Rows[0] without a count check, so an unknown id throws here, before the
                // credit or delete runs.
                DateTime PayMonth = Convert.ToDateTime(dt.Rows[0]["PayMonth"]);
                // Passes the record's stored PayMonth to the lock query, which covers that month
                // and every later one.
                bool Ispayrolllocked = udf_IsAnyMonthIsLocked(PayMonth);
                if (Ispayrolllocked) throw new Exception("payroll has been locked for this Month., 18, 0");
                #region Delete Employee Leave Encashment Detail
                commandText1 = "Select * FROM PRoll_EmployeeLeaveEncashment WHERE EmployeeLeaveEncashmentId = " + EmployeeLeaveEncashmentId.ToString() ;
                DataTable dt1 = new DataTable();
                SmartOfficePayroll_FillDataTable(commandText1,"",dt1,"");
                // The balance credit runs only when the record is found, and it uses the stored
                // employee, leave type, LeaveYear and day count.
                if (dt1.Rows.Count > 0)
                {
                    string empid = dt1.Rows[0]["EmployeeId"].ToString();
                    string leaveid = dt1.Rows[0]["LeaveTypeId"].ToString();
                    string leaveyear= dt1.Rows[0]["LeaveYear"].ToString();
                    string noofleave = dt1.Rows[0]["NoOfEncashLeave"].ToString();

                    // The credit comes before the delete, because after the delete the day count
                    // and key could no longer be read.
                    commandText1 = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + noofleave + " where EmployeeId=" + empid + " and LeaveTypeId=" + leaveid + " and LeaveYear=" + leaveyear + "";
                    SmartOfficePayroll_ExecuteNonQuery(commandText1,"");
                }

                // The delete is a separate statement after the credit, with no transaction in this
                // code.
                commandText1 = "DELETE FROM PRoll_EmployeeLeaveEncashment WHERE EmployeeLeaveEncashmentId = " + EmployeeLeaveEncashmentId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(commandText1,"");
                
                #endregion

                

            }
            finally
            {
                CloseConnection();
            }
        }
    }

}

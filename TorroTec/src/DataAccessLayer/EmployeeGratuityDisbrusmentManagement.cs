/*
 * Saves, reads, lists and deletes gratuity disbursement rows for employees, joining to Employees
 * to bring in joining and retirement dates, codes, names and company ids. Each public method opens
 * the connection, builds one or two SQL strings, runs them through the SmartOfficePayroll_ helpers
 * and closes the connection in a finally block. No connection is held between calls, so the
 * methods can be called in any order. Insert and update write the same column set and share the
 * rule that unset cheque and payment dates are replaced before saving. Deletion first reads the
 * row's pay month and refuses when attendance for that month is locked. A separate method reads
 * the yearly exemption limits for gratuity and leave encashment through a parameterised query.
 */
using System;
using System.Collections.Generic;
using TorroTec.Models;
using TorroTec;
using System.Data;

namespace TorroTec.DataAccessLayer
{

    public class EmployeeGratuityDisbrusmentManagement : DatabaseGlobal
    {
        /// <summary>
        /// Inserts one disbursement row. EmployeeId and FormulaId go in as bare numbers and every
        /// other value inside quotes. The text fields pass through EscapeSqlValue, and dates are
        /// written as yyyy-MM-dd. The caller's object is changed in place: its unset dates are
        /// replaced before the insert, and the caller sees that change afterwards.
        /// </summary>
        public void AddEmployeeGratuityDisbrusment(EmployeeGratuityDisbrusment objEmployeeGratuityDisbrusment)
        {
            try
            {
                OpenConnection();

                // DateTime.MinValue is the default of an unset DateTime, and it is swapped for a
                // fixed early date parsed from the literal. PayMonth gets no such swap, so an
                // unset PayMonth is written with year 0001.
                if (objEmployeeGratuityDisbrusment.ChequeDDDate == DateTime.MinValue) objEmployeeGratuityDisbrusment.ChequeDDDate = Convert.ToDateTime("1900-01-01");
                if (objEmployeeGratuityDisbrusment.DateOfPayment == DateTime.MinValue) objEmployeeGratuityDisbrusment.DateOfPayment = Convert.ToDateTime("1900-01-01");


                string strQuery;

                // The column list and the value list must stay in the same order. MaxAmount,
                // NoOfYears, Salary and the three amount fields are quoted and use the current
                // culture's default ToString.
                strQuery = " INSERT INTO PRoll_EmployeeGratuityDisbrusment " +
                            	"(EmployeeId, SalaryConsidered, PaymentMode,DateOfPayment, ChequeDDNo, MaxAmount, NoOfYears, Salary, GratuityAmount, ExemptedAmount, TaxableAmount, ChequeDDDate,PayMonth,FormulaId) " +
	                            "Values ( " +
		                        objEmployeeGratuityDisbrusment.EmployeeId.ToString() + ", " +
		                        "'" + EscapeSqlValue(objEmployeeGratuityDisbrusment.SalaryConsidered) + "', '" +
		                        EscapeSqlValue(objEmployeeGratuityDisbrusment.PaymentMode) + "', '" +
                                        objEmployeeGratuityDisbrusment.DateOfPayment.ToString("yyyy-MM-dd") + "', '" +
		                        EscapeSqlValue(objEmployeeGratuityDisbrusment.ChequeDDNo) + "', '" +
		                        objEmployeeGratuityDisbrusment.MaxAmount.ToString() + "', '" +
		                        objEmployeeGratuityDisbrusment.NoOfYears.ToString() + "','" +
                                        objEmployeeGratuityDisbrusment.Salary.ToString() + "', '" +
		                        objEmployeeGratuityDisbrusment.GratuityAmount.ToString() + "', '" +
		                        objEmployeeGratuityDisbrusment.ExemptedAmount.ToString() + "', '" +
                                        objEmployeeGratuityDisbrusment.TaxableAmount.ToString() + "','" +
		                        objEmployeeGratuityDisbrusment.ChequeDDDate.ToString("yyyy-MM-dd") + "','" +
                                            objEmployeeGratuityDisbrusment.PayMonth.ToString("yyyy-MM-dd") + "'," +
                                            objEmployeeGratuityDisbrusment.FormulaId.ToString() +
		                       		" )";
                SmartOfficePayroll_ExecuteNonQuery(strQuery);


            }
            finally
            {
                // Runs whether or not the insert throws; any exception still reaches the caller
                // after the connection is closed.
                CloseConnection();
            }
        }

        /// <summary>
        /// Overwrites every column, EmployeeId included, of the row whose
        /// EmployeeGratuityDisbrusmentId matches. The method does not check how many rows changed,
        /// so an id with no row passes silently.
        /// </summary>
        public void UpdateEmployeeGratuityDisbrusment(EmployeeGratuityDisbrusment objEmployeeGratuityDisbrusment)
        {
            try
            {
                OpenConnection();


                // The same replacement as in the insert, so both paths store the same value for an
                // unset cheque or payment date.
                if (objEmployeeGratuityDisbrusment.ChequeDDDate == DateTime.MinValue) objEmployeeGratuityDisbrusment.ChequeDDDate = Convert.ToDateTime("1900-01-01");
                if (objEmployeeGratuityDisbrusment.DateOfPayment == DateTime.MinValue) objEmployeeGratuityDisbrusment.DateOfPayment = Convert.ToDateTime("1900-01-01");

                string strQuery;

                strQuery = "UPDATE PRoll_EmployeeGratuityDisbrusment SET " +
		                        " EmployeeId = " + objEmployeeGratuityDisbrusment.EmployeeId.ToString() + ", " +
		                        "SalaryConsidered = '" + EscapeSqlValue(objEmployeeGratuityDisbrusment.SalaryConsidered) + "', " +
		                        "PaymentMode = '" + EscapeSqlValue(objEmployeeGratuityDisbrusment.PaymentMode) + "', " +
                                            "DateOfPayment = '" + objEmployeeGratuityDisbrusment.DateOfPayment.ToString("yyyy-MM-dd") + "', " +
		                        "ChequeDDNo = '" + EscapeSqlValue(objEmployeeGratuityDisbrusment.ChequeDDNo) + "', " +
		                        "MaxAmount = '" + objEmployeeGratuityDisbrusment.MaxAmount.ToString() + "', " +
		                        "NoOfYears = '" + objEmployeeGratuityDisbrusment.NoOfYears.ToString() + "', " +
		                        "Salary = '" + objEmployeeGratuityDisbrusment.Salary.ToString() + "', " +
		                        "GratuityAmount = '" + objEmployeeGratuityDisbrusment.GratuityAmount.ToString() + "', " +
                                    "ExemptedAmount = '" + objEmployeeGratuityDisbrusment.ExemptedAmount.ToString() + "'," +
		                        "TaxableAmount = '" + objEmployeeGratuityDisbrusment.TaxableAmount.ToString() + "', " +
		                        "ChequeDDDate = '" + objEmployeeGratuityDisbrusment.ChequeDDDate.ToString("yyyy-MM-dd") + "'," +
                                  "PayMonth='" + objEmployeeGratuityDisbrusment.PayMonth.ToString("yyyy-MM-dd") + "'," +
                                          "FormulaId=" + objEmployeeGratuityDisbrusment.FormulaId.ToString() +
		                        " WHERE  EmployeeGratuityDisbrusmentId = " + objEmployeeGratuityDisbrusment.EmployeeGratuityDisbrusmentId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(strQuery);



            }
            finally
            {
                CloseConnection();
            }
        }


        /// <summary>
        /// Returns a new object in every case. When no row matches, EmployeeGratuityDisbrusmentId
        /// stays 0 and the other fields keep their defaults, so callers can test the id for 0.
        /// Because of the inner join, a disbursement whose EmployeeId has no Employees row is also
        /// reported as not found.
        /// </summary>
        public EmployeeGratuityDisbrusment GetEmployeeGratuityDisbrusmentDetails(int EmployeeGratuityDisbrusmentId)
        {
            DataSet dsEmployeeGratuityDisbrusment = new DataSet();
            EmployeeGratuityDisbrusment objEmployeeGratuityDisbrusment;
            objEmployeeGratuityDisbrusment = new EmployeeGratuityDisbrusment()
            {
                EmployeeGratuityDisbrusmentId = 0,
            };


            try
            {
                OpenConnection();

                string strQuery;
                strQuery = "SELECT EmployeeGratuityDisbrusmentId, PRoll_EmployeeGratuityDisbrusment.EmployeeId, SalaryConsidered,FormulaId,PaymentMode, DateOfPayment, ChequeDDNo, MaxAmount, NoOfYears, Salary, GratuityAmount, ExemptedAmount, TaxableAmount, ChequeDDDate,DOJ,DOR,PayMonth FROM   PRoll_EmployeeGratuityDisbrusment  inner join Employees on  PRoll_EmployeeGratuityDisbrusment.EmployeeId=Employees.EmployeeId WHERE  EmployeeGratuityDisbrusmentId = " + EmployeeGratuityDisbrusmentId.ToString();


                SmartOfficePayroll_FillDataset(strQuery, "", dsEmployeeGratuityDisbrusment);

                // Only the first row is read; the WHERE clause filters on the row's id.
                if (dsEmployeeGratuityDisbrusment.Tables[0].Rows.Count > 0)
                {
                    // The id is read as a 32-bit value, matching the int parameter.
                    objEmployeeGratuityDisbrusment.EmployeeGratuityDisbrusmentId = Convert.ToInt32(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["EmployeeGratuityDisbrusmentId"]);
                    // EmployeeId, FormulaId and NoOfYears are narrowed to Int16. A stored value
                    // above 32767, such as 40000, makes Convert.ToInt16 throw OverflowException,
                    // and no object is returned.
                    objEmployeeGratuityDisbrusment.EmployeeId = Convert.ToInt16(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeeGratuityDisbrusment.FormulaId = Convert.ToInt16(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["FormulaId"]);
                    objEmployeeGratuityDisbrusment.SalaryConsidered = Convert.ToString(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["SalaryConsidered"]);
                    objEmployeeGratuityDisbrusment.PaymentMode = Convert.ToString(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["PaymentMode"]);
                    objEmployeeGratuityDisbrusment.DateOfPayment = Convert.ToDateTime(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["DateOfPayment"]);
                    // The *Str fields are display copies in dd-MMM-yyyy form, with the month
                    // abbreviation taken from the current culture.
                    objEmployeeGratuityDisbrusment.DateOfPaymentStr = objEmployeeGratuityDisbrusment.DateOfPayment.ToString("dd-MMM-yyyy");
                    objEmployeeGratuityDisbrusment.ChequeDDNo = Convert.ToString(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["ChequeDDNo"]);
                    objEmployeeGratuityDisbrusment.MaxAmount = Convert.ToDecimal(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["MaxAmount"]);
                    objEmployeeGratuityDisbrusment.NoOfYears = Convert.ToInt16(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["NoOfYears"]);
                    objEmployeeGratuityDisbrusment.Salary = Convert.ToDecimal(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["Salary"]);
                    objEmployeeGratuityDisbrusment.GratuityAmount = Convert.ToDecimal(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["GratuityAmount"]);
                    objEmployeeGratuityDisbrusment.ExemptedAmount = Convert.ToDecimal(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["ExemptedAmount"]);
                    objEmployeeGratuityDisbrusment.TaxableAmount = Convert.ToDecimal(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["TaxableAmount"]);
                    objEmployeeGratuityDisbrusment.ChequeDDDate = Convert.ToDateTime(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["ChequeDDDate"]);
                    objEmployeeGratuityDisbrusment.ChequeDDDateStr = objEmployeeGratuityDisbrusment.ChequeDDDate.ToString("dd-MMM-yyyy");
                    // DOJ and DOR come from the joined Employees row and are kept only as
                    // formatted strings. A DBNull in either column makes Convert.ToDateTime throw
                    // InvalidCastException.
                    objEmployeeGratuityDisbrusment.DOJ = Convert.ToDateTime(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["DOJ"]).ToString("dd-MMM-yyyy");
                    objEmployeeGratuityDisbrusment.DOR = Convert.ToDateTime(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["DOR"]).ToString("dd-MMM-yyyy");
                    objEmployeeGratuityDisbrusment.PayMonth = Convert.ToDateTime(dsEmployeeGratuityDisbrusment.Tables[0].Rows[0]["PayMonth"]);
                    objEmployeeGratuityDisbrusment.DateOfPaymentStr = objEmployeeGratuityDisbrusment.DateOfPayment.ToString("dd-MMM-yyyy");
                    objEmployeeGratuityDisbrusment.ChequeDDDateStr = objEmployeeGratuityDisbrusment.ChequeDDDate.ToString("dd-MMM-yyyy");
                    // PayMonthStr keeps only the month and year (MMM-yyyy), because a pay month is
                    // treated as a whole month here.
                    objEmployeeGratuityDisbrusment.PayMonthStr = objEmployeeGratuityDisbrusment.PayMonth.ToString("MMM-yyyy");
                }


            }
            finally
            {
                // All values have already been copied into the object, so the dataset can be
                // released before returning.
                dsEmployeeGratuityDisbrusment.Dispose();
                CloseConnection();
            }

            return objEmployeeGratuityDisbrusment;

        }
        /// <summary>
        /// Lists disbursements of active employees only (Employees.RecordStatus=1). The extra
        /// EmployeeCode, EmployeeName and CompanyId columns come from the join.
        /// CommonFunction.ConvertDataTable turns the first table into the list.
        /// </summary>
        public List<EmployeeGratuityDisbrusment> GetEmployeeGratuityDisbrusments()
        {
           DataSet dsEmployeeGratuityDisbrusment = new DataSet();
            List<EmployeeGratuityDisbrusment> lstEmployeeGratuityDisbrusment = new List<EmployeeGratuityDisbrusment>();
            try
            {
                OpenConnection();

                string strQuery;
                strQuery = "SELECT PRoll_EmployeeGratuityDisbrusment.*,EmployeeCode,EmployeeName,Employees.CompanyId FROM   PRoll_EmployeeGratuityDisbrusment inner join Employees on    PRoll_EmployeeGratuityDisbrusment.EmployeeId=Employees.EmployeeId  where Employees.RecordStatus=1";



                SmartOfficePayroll_FillDataset(strQuery, "", dsEmployeeGratuityDisbrusment);
                lstEmployeeGratuityDisbrusment = CommonFunction.ConvertDataTable<EmployeeGratuityDisbrusment>(dsEmployeeGratuityDisbrusment.Tables[0]);
            }
            finally
            {
                dsEmployeeGratuityDisbrusment.Dispose();
                CloseConnection();
            }

            return lstEmployeeGratuityDisbrusment;
        }
        /// <summary>
        /// Runs the same join without the RecordStatus filter, so disbursements of inactive
        /// employees are included, and returns the raw table instead of mapped objects.
        /// </summary>
        public DataTable GetEmployeeGratuityDisbrusmentsDataTable()
        {
            DataSet dsEmployeeGratuityDisbrusment = new DataSet();
            List<EmployeeGratuityDisbrusment> lstEmployeeGratuityDisbrusment = new List<EmployeeGratuityDisbrusment>();
            try
            {
                OpenConnection();

                string strQuery;
                strQuery = "SELECT PRoll_EmployeeGratuityDisbrusment.*,EmployeeCode,EmployeeName,Employees.CompanyId FROM   PRoll_EmployeeGratuityDisbrusment inner join Employees on    PRoll_EmployeeGratuityDisbrusment.EmployeeId=Employees.EmployeeId  "; 



                SmartOfficePayroll_FillDataset(strQuery, "", dsEmployeeGratuityDisbrusment);
               
            }
            finally
            {
                dsEmployeeGratuityDisbrusment.Dispose();
                CloseConnection();
            }

            return dsEmployeeGratuityDisbrusment.Tables[0];
        }


        /// <summary>
        /// The limits of the given financial year; zero limits when the year has no row.
        /// </summary>
        public GratuityLeaveMaxAmountDetails GetGratuityLeaveMaxAmountDetails(int FinancialYear)
        {
           GratuityLeaveMaxAmountDetails objGratuityLeaveMaxAmountDetails = new GratuityLeaveMaxAmountDetails();

            try
            {
                OpenConnection();

                string strQuery;

                // FinancialYear is bound as parameter @p0 instead of being concatenated into the
                // text like the other queries here.
                strQuery = " SELECT * FROM PRoll_GratuityLeaveMaxAmountDetails where FinancialYear=@p0";

                DataTable dtblGratuityLeaveMaxAmountDetails = SmartOfficePayroll_FillDataTableWithParameters(strQuery, "", FinancialYear);

                // When the year has no row, the returned object keeps its default values, which are
                // zero limits.
                if (dtblGratuityLeaveMaxAmountDetails.Rows.Count > 0)
                {
                    // Only the first matching row is used, and FinancialYear is narrowed to Int16.
                    objGratuityLeaveMaxAmountDetails.FinancialYear = Convert.ToInt16(dtblGratuityLeaveMaxAmountDetails.Rows[0]["FinancialYear"]);
                    objGratuityLeaveMaxAmountDetails.MaxLeaveEncashmentExemptedAmount = Convert.ToDecimal(dtblGratuityLeaveMaxAmountDetails.Rows[0]["MaxLeaveEncashmentExemptedAmount"]);
                    objGratuityLeaveMaxAmountDetails.MaxGratuityExemptedAmount = Convert.ToDecimal(dtblGratuityLeaveMaxAmountDetails.Rows[0]["MaxGratuityExemptedAmount"]);

                }
            }
            finally
            {
                CloseConnection();
            }
            return objGratuityLeaveMaxAmountDetails;
        }

        /// <summary>
        /// Deletes one disbursement unless payroll attendance is locked for its pay month. The lock
        /// test and the delete run on the same open connection, one after the other.
        /// </summary>
        public void DeleteEmployeeGratuityDisbrusment(int EmployeeGratuityDisbrusmentId)
        {

            try
            {
                OpenConnection();
                string strQuery;

                   strQuery = "select PayMonth   FROM   PRoll_EmployeeGratuityDisbrusment  WHERE  EmployeeGratuityDisbrusmentId = " + EmployeeGratuityDisbrusmentId.ToString();
                    // The row's PayMonth decides which payroll month's lock applies; other months
                    // are not consulted, unlike the incentive delete, which looks at every later
                    // month.
                    DateTime dtAttendanceDate = SmartOfficePayroll_ExecuteScalarDateTime(strQuery);

                    PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                    // The month is passed as a yyyy-MM-dd string, the same form in which PayMonth
                    // was written on insert and update.
                    bool isLocked = objPRoll_MonthManagement.IsAttendanceLocked(dtAttendanceDate.ToString("yyyy-MM-dd"));
                    // Throwing here skips the DELETE below; the finally block still closes the
                    // connection, and the message reaches the caller.
                    if (isLocked) throw new Exception("payroll has been locked for the selected RecoverMontYear., 18, 0");



                // Reached only when the month is not locked.
                strQuery = "DELETE  FROM  PRoll_EmployeeGratuityDisbrusment WHERE EmployeeGratuityDisbrusmentId  = " + EmployeeGratuityDisbrusmentId.ToString();
                 SmartOfficePayroll_ExecuteNonQuery(strQuery);

            }
            finally
            {
                CloseConnection();
            }
        }

    }
}

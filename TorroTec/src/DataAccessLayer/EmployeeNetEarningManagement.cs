/*
 * Reads and updates payroll net-earning records by building SQL text and running it through the
 * data helpers inherited from DatabaseGlobal. Every public method follows the same sequence:
 * OpenConnection, build a query string, then fill a DataSet or DataTable or run a scalar or
 * non-query call. CloseConnection then runs in a finally block, so the connection is released even
 * when the query throws. Caller values are spliced straight into the SQL text. ToIdList cuts ID
 * lists down to integers, and ToDateLiteral strips '#' and quote characters from a month string.
 * Dates are written between '#' delimiters in yyyy-MM-dd form.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Each method opens and closes its own connection through the inherited helpers, so no
    /// connection state is carried from one call to the next.
    /// </summary>
    public class EmployeeNetEarningManagement:DatabaseGlobal
    {
        /// <summary>
        /// Overwrites the payout flags and cheque number of a single net-earning row, located by
        /// its EmployeeNetEarningId key.
        /// </summary>
        public void UpdateEmployeeNetEarning(EmployeeNetEarning objEmployeeNetEarning)
        {
            try
            {
                OpenConnection();
                // Doubling each single quote keeps the value inside its SQL string literal, so
                // "12'3" becomes "12''3". A null cheque number stays null here, and C#
                // concatenation turns it into an empty string, so the column is set to ''.
                string chequeNumber = objEmployeeNetEarning.ChequeNumber == null ? null : objEmployeeNetEarning.ChequeNumber.Replace("'", "''");
                // bool.ToString() writes the four flags as the text 'True' or 'False'. The WHERE
                // clause compares the integer key without quotes.
                string sql = "UPDATE PRoll_EmployeeNetEarnings SET " +
                    "IsPayOut = '" + objEmployeeNetEarning.IsPayOut.ToString() + "', " +
                    "IsPaidByCash = '" + objEmployeeNetEarning.IsPaidByCash.ToString() + "', " +
                    "IsPaidByBankTransfer = '" + objEmployeeNetEarning.IsPaidByBankTransfer.ToString() + "', " +
                    "IsPaidByCheque = '" + objEmployeeNetEarning.IsPaidByCheque.ToString() + "',     " +
                    "ChequeNumber='"+chequeNumber+"' WHERE " +
                    " EmployeeNetEarningId = " + objEmployeeNetEarning.EmployeeNetEarningId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(sql);                
            }
            finally
            {
                // Runs whether or not the update succeeded, so a failed statement still releases
                // the connection.
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds a seven-table DataSet for report output. Only the employee table and the
        /// open-component rows are limited to the requested employee IDs, and only the
        /// open-component rows are limited to the month.
        /// </summary>
        public DataSet ReportWriter(String EmployeeIds, String PayrollMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();

                // A comma-separated string such as "3, x,12" becomes "3,12". If no entry parses as
                // an integer, the result is an empty string, and the IN list is then empty.
                string employeeIdList = ToIdList(EmployeeIds);
                // Removes '#' and single quotes, since the value is placed between '#' delimiters
                // further down.
                string payrollMonthLiteral = ToDateLiteral(PayrollMonth);

                DataTable dtPresentDays = new DataTable();
                DataTable dtActualNetEarning = new DataTable();
                DataTable dtEmployee = new DataTable();
                DataTable dtActualEarningSalaryHead = new DataTable();
                DataTable dtPRoll_ActualEmployeePF_ESI_PT_Deductions = new DataTable();
                DataTable dtPRoll_EmployeeActualDeductionSalaryHeads = new DataTable();



                // Restricts to employees with Status 'working', RecordStatus 1 and an ID in the
                // list. An employee is also dropped if the category, company, department or salary
                // structure join has no match.
                string sqlEmployee = "SELECT Employees.*, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, PRoll_SalaryStructure.SalaryStructureName FROM (((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId where Status='working' and Employees.RecordStatus=1 and EmployeeId in (" + employeeIdList + ")";
                SmartOfficePayroll_FillDataTable(sqlEmployee, "", dtEmployee);

                // This query and the loads that follow have no ID or month filter. They return
                // every row that joins to some employee.
                string sqlPRoll_EmployeeNetEarnings = "select PRoll_EmployeeNetEarnings.* from PRoll_EmployeeNetEarnings inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId=Employees.EmployeeId";
                SmartOfficePayroll_FillDataTable(sqlPRoll_EmployeeNetEarnings, "", dtActualNetEarning);



                string sqlPResentDays = "select PRoll_EmployeeActualPresentDays.* from PRoll_EmployeeActualPresentDays inner join Employees on PRoll_EmployeeActualPresentDays.EmployeeId=Employees.EmployeeId ";
                SmartOfficePayroll_FillDataTable(sqlPResentDays, "", dtPresentDays);
                
               
                // Column order here (EmployeeId, SalaryHeadId, SalaryHeadAmount, EmployeeCode,
                // SalaryMonthYear) sets the schema of dtActualEarningSalaryHead. The
                // open-component rows are later appended into it by position.
                string sqlPRoll_EmployeeActualEarningSalaryHeads = "SELECT Employees.EmployeeId, SalaryHeadId, SalaryHeadAmount,EmployeeCode,SalaryMonthYear FROM Employees INNER JOIN PRoll_EmployeeActualEarningSalaryHeads ON Employees.EmployeeId = PRoll_EmployeeActualEarningSalaryHeads.EmployeeId";
                SmartOfficePayroll_FillDataTable(sqlPRoll_EmployeeActualEarningSalaryHeads, "", dtActualEarningSalaryHead);

                string sqlPRoll_ActualEmployeePF_ESI_PT_Deductions = "SELECT EmployeeCode,PRoll_ActualEmployeePF_ESI_PT_Deductions.* FROM  Employees INNER JOIN  PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId";
                SmartOfficePayroll_FillDataTable(sqlPRoll_ActualEmployeePF_ESI_PT_Deductions, "", dtPRoll_ActualEmployeePF_ESI_PT_Deductions);

                string sqlPRoll_EmployeeActualDeductionSalaryHeads = "SELECT Employees.EmployeeId, SalaryHeadId, SalaryHeadAmount,EmployeeCode,SalaryMonthYear FROM Employees INNER JOIN PRoll_EmployeeActualDeductionSalaryHeads ON Employees.EmployeeId = PRoll_EmployeeActualDeductionSalaryHeads.EmployeeId";
                SmartOfficePayroll_FillDataTable(sqlPRoll_EmployeeActualDeductionSalaryHeads, "", dtPRoll_EmployeeActualDeductionSalaryHeads);

                DataTable dtSalaryHeads = new DataTable();
                string sqlPRoll_SalaryHeads = " select * from PRoll_SalaryHeads";
                SmartOfficePayroll_FillDataTable(sqlPRoll_SalaryHeads, "", dtSalaryHeads);



                DataTable dtOpenComponentSalaryHeads = new DataTable();
                // Reuses the variable for a different query. PayrollMonth is aliased to
                // SalaryMonthYear and the columns follow the same order as the earning-heads
                // query, so the rows fit that table's schema.
                sqlPRoll_EmployeeActualEarningSalaryHeads = "SELECT Employees.EmployeeId, SalaryHeadId, SalaryHeadAmount,EmployeeCode,PayrollMonth as SalaryMonthYear FROM Employees INNER JOIN proll_EmployeeOpenComponentSalaryHeads ON Employees.EmployeeId = proll_EmployeeOpenComponentSalaryHeads.EmployeeId  where PayrollMonth=#"+ payrollMonthLiteral+"# and proll_EmployeeOpenComponentSalaryHeads.EmployeeId in (" + employeeIdList + ")";
               
                SmartOfficePayroll_FillDataTable(sqlPRoll_EmployeeActualEarningSalaryHeads, "", dtOpenComponentSalaryHeads);
                foreach (DataRow dr in dtOpenComponentSalaryHeads.Rows)
                {
                    // Rows.Add maps values by position, not by name. A DBNull in any column makes
                    // the Convert call throw, which aborts the whole report, although the finally
                    // block still closes the connection.
                    dtActualEarningSalaryHead.Rows.Add(Convert.ToInt32(dr["EmployeeId"]), Convert.ToInt32(dr["SalaryHeadId"]), Convert.ToDecimal(dr["SalaryHeadAmount"]), Convert.ToString(dr["EmployeeCode"]), Convert.ToDateTime(dr["SalaryMonthYear"]));
                }



                // Tables are added in a fixed order, so their indexes are: 0 employees, 1 net
                // earnings, 2 present days, 3 earning heads plus open components, 4 PF/ESI/PT
                // deductions, 5 deduction heads, 6 salary heads.
                ds.Tables.Add(dtEmployee);
                ds.Tables.Add(dtActualNetEarning);
                ds.Tables.Add(dtPresentDays);
                ds.Tables.Add(dtActualEarningSalaryHead);
                ds.Tables.Add(dtPRoll_ActualEmployeePF_ESI_PT_Deductions);
                ds.Tables.Add(dtPRoll_EmployeeActualDeductionSalaryHeads);
                ds.Tables.Add(dtSalaryHeads);


            }
            finally
            {
                CloseConnection();
            }
            return ds;



        }



        /// <summary>
        /// Returns one month's net earnings joined with employee, company and department names.
        /// CommonFunction.ConvertDataTable maps the first result table to model objects, and an
        /// empty list comes back when no rows match.
        /// </summary>
        public List<EmployeeNetEarning> GetEmployeeNetEarnings(DateTime PayrollMonth)
        {

            DataSet ds=new DataSet();
            List<EmployeeNetEarning> lstEmployeeNetEarning = new List<EmployeeNetEarning>();
            try
            {
                OpenConnection();


                string sql = "SELECT EmployeeNetEarningId, PRoll_EmployeeNetEarnings.EmployeeId, PayrollMonth,NetEarning,GrossTotal,TotalDeduction,IsPayOut, IsPaidByCash,IsPaidByBankTransfer, IsPaidByCheque,EmployeeName, EmployeeCode,CompanySName, DepartmentSName FROM PRoll_EmployeeNetEarnings INNER JOIN Employees ON PRoll_EmployeeNetEarnings.EmployeeId = Employees.EmployeeId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId  where PayrollMonth=#"+PayrollMonth.ToString("yyyy-MM-dd")+"#";
                SmartOfficePayroll_FillDataset(sql, "", ds);

                lstEmployeeNetEarning = CommonFunction.ConvertDataTable<EmployeeNetEarning>(ds.Tables[0]);


            }
            finally {
                ds.Dispose();
                CloseConnection();
            }

            return lstEmployeeNetEarning;
        }


        /// <summary>
        /// Same query as GetEmployeeNetEarnings, but it returns the first table as raw rows instead
        /// of mapping it to model objects.
        /// </summary>
        public DataTable GetEmployeeNetEarningsDataTable(DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            try
            {
                OpenConnection();


                string sql = "SELECT EmployeeNetEarningId, PRoll_EmployeeNetEarnings.EmployeeId, PayrollMonth,NetEarning,GrossTotal,TotalDeduction,IsPayOut, IsPaidByCash,IsPaidByBankTransfer, IsPaidByCheque,EmployeeName, EmployeeCode,CompanySName, DepartmentSName FROM PRoll_EmployeeNetEarnings INNER JOIN Employees ON PRoll_EmployeeNetEarnings.EmployeeId = Employees.EmployeeId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId  where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(sql, "", ds);




            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }

            return ds.Tables[0];
        }



        /// <summary>
        /// Differs from GetEmployeeNetEarnings in two ways: it adds ChequeNumber and ModeOfPayment
        /// to the columns, and it keeps only rows whose ModeOfPayment is exactly 'Cash' or
        /// 'Cheque'. GrossTotal and TotalDeduction are not selected.
        /// </summary>
        public List<EmployeeNetEarning> GetEmployeeNetEarningsWithChequeAndCashPayment(DateTime PayrollMonth)
        {

            DataSet ds = new DataSet();
            List<EmployeeNetEarning> lstEmployeeNetEarning = new List<EmployeeNetEarning>();
            try
            {
                OpenConnection();


                string sql = " SELECT EmployeeNetEarningId, PRoll_EmployeeNetEarnings.EmployeeId, PayrollMonth,NetEarning, "+
                            " IsPayOut, IsPaidByCash,IsPaidByBankTransfer, IsPaidByCheque,ChequeNumber,EmployeeName, EmployeeCode,"+
                            "CompanySName, DepartmentSName,ModeOfPayment FROM PRoll_EmployeeNetEarnings INNER JOIN "+
                            "Employees ON PRoll_EmployeeNetEarnings.EmployeeId = Employees.EmployeeId INNER JOIN Companies ON "+
                            "Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON "+
                            "Employees.DepartmentId = Departments.DepartmentId where ModeOfPayment in ('Cash','Cheque')  and "+
                            "PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(sql, "", ds);

                
                lstEmployeeNetEarning = CommonFunction.ConvertDataTable<EmployeeNetEarning>(ds.Tables[0]);


            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }

            return lstEmployeeNetEarning;
        }


        /// <summary>
        /// Same cash and cheque query as the list version, but it returns the first table directly.
        /// </summary>
        public DataTable GetEmployeeNetEarningsWithChequeAndCashPaymentDataTable(DateTime PayrollMonth)
        {

            DataSet ds = new DataSet();
            try
            {
                OpenConnection();


                string sql = " SELECT EmployeeNetEarningId, PRoll_EmployeeNetEarnings.EmployeeId, PayrollMonth,NetEarning, " +
                            " IsPayOut, IsPaidByCash,IsPaidByBankTransfer, IsPaidByCheque,ChequeNumber,EmployeeName, EmployeeCode," +
                            "CompanySName, DepartmentSName,ModeOfPayment FROM PRoll_EmployeeNetEarnings INNER JOIN " +
                            "Employees ON PRoll_EmployeeNetEarnings.EmployeeId = Employees.EmployeeId INNER JOIN Companies ON " +
                            "Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON " +
                            "Employees.DepartmentId = Departments.DepartmentId where ModeOfPayment in ('Cash','Cheque')  and " +
                            "PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(sql, "", ds);



                
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }

            return ds.Tables[0];
        }



        /// <summary>
        /// Returns the stored net earning for a single employee and month, or 0 when the scalar
        /// comes back as DBNull.
        /// </summary>
        public decimal GetEmployeeNetEarningsByEmployeeId(DateTime PayrollMonth,int EmployeeId)
        {
            

            try
            {
                OpenConnection();


                string sql = "select NetEarning from PRoll_EmployeeNetEarnings where  EmployeeId="+EmployeeId.ToString()+" and PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "#"; 
                
                object objNetEarning=SmartOfficePayroll_ExecuteScalar(sql, "");

                // A null scalar also ends up as 0, because Convert.ToDecimal(null) returns 0. If
                // more than one row matches, the scalar takes the first row's value.
                if (objNetEarning != DBNull.Value)
                    return Convert.ToDecimal(objNetEarning);
            }
            finally
            {
                CloseConnection();
            }

            return 0;
        }


        /// <summary>
        /// Pairs each month's present-day record with the net-earning row for the same employee and
        /// month. Only months flagged IsSalaryOnStop='true' are kept, which gives the withheld
        /// months for a full and final settlement.
        /// </summary>
        public DataTable GetEmployeeNetEarningsFullAndFinalSettlementDataTable(int EmployeeId)
        {

            DataSet ds = new DataSet();
            
            try
            {
                OpenConnection();

                string sql = "SELECT PayrollMonth, NetEarning, SalaryPayDays,PresentDays FROM PRoll_EmployeeActualPresentDays INNER JOIN " +
                            "PRoll_EmployeeNetEarnings ON PRoll_EmployeeActualPresentDays.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId AND " +
                            "PRoll_EmployeeActualPresentDays.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth  where " +
                            "PRoll_EmployeeActualPresentDays.EmployeeId=" + EmployeeId.ToString() + " and IsSalaryOnStop='true' and IsSalaryOnStop is not null";

                SmartOfficePayroll_FillDataset(sql, "", ds);





            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }

            return ds.Tables[0];
        }

        /// <summary>
        /// Returns the employee's leave-encashment rows marked 'Include in FFS', with the leave
        /// type code added. A leave type with no match in LeaveTypes drops its row because of the
        /// inner join.
        /// </summary>
        public DataTable GetEmployeeLeaveEncashmentFullAndFinalSettlementDataTable(int EmployeeId)
        {

            DataSet ds = new DataSet();

            try
            {
                OpenConnection();

               

                string sql = " SELECT PRoll_EmployeeLeaveEncashment.*,LeaveTypeCode FROM PRoll_EmployeeLeaveEncashment "+
                            "inner join LeaveTypes on PRoll_EmployeeLeaveEncashment.LeaveTypeId=LeaveTypes.LeaveTypeId where "+
                            "EmployeeId="+ EmployeeId.ToString() + " " +
                            "and PaymentMode='Include in FFS' ";

                SmartOfficePayroll_FillDataset(sql, "", ds);





            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }

            return ds.Tables[0];
        }


        /// <summary>
        /// Returns every gratuity-disbursement column for the employee, limited to rows whose
        /// PaymentMode is 'Include in FFS'.
        /// </summary>
        public DataTable GetEmployeeGratuityDisbrusmentFullAndFinalSettlementDataTable(int EmployeeId)
        {

            DataSet ds = new DataSet();

            try
            {
                OpenConnection();

                string sql = "SELECT * FROM PRoll_EmployeeGratuityDisbrusment where "+
                "EmployeeId="+ EmployeeId.ToString() + " and PaymentMode='Include in FFS'  ";

                SmartOfficePayroll_FillDataset(sql, "", ds);





            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }

            return ds.Tables[0];
        }




        /// <summary>
        /// Sums the approved expense claims marked 'Include in FFS' for a single employee. The
        /// result depends on how SmartOfficePayroll_ExecuteScalarDecimal handles a SUM over no
        /// rows.
        /// </summary>
        public decimal GetExpenseClaimFullAndFinalSettlement(String EmployeeId)
        {
            
                decimal objCount=0;
           
            try
            {
                OpenConnection();


                // The comparison is '=' rather than IN, so ToIdList is expected to yield a single
                // integer here. For example, " 42 " becomes "42".
                string sql = "select sum(Amount) from PRoll_EmployeeExpenseClaim where " +
                    "  IsApproved='true'  and ModeOfPayment='Include in FFS'  " +
                    " and EmployeeId="+ ToIdList(EmployeeId);


                objCount = SmartOfficePayroll_ExecuteScalarDecimal(sql);

                




            }
            finally
            {
                CloseConnection();
            }

            return objCount;
        }


        /// <summary>
        /// Splits on commas, trims each part, keeps only parts that int.TryParse accepts and
        /// rejoins them with commas. Null or empty input is returned unchanged.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
                return ids;

            List<string> validIds = new List<string>();
            foreach (string id in ids.Split(','))
            {
                int value;
                // Re-emitting value.ToString() normalises each entry, so "007" becomes "7", and
                // text or spaces around numbers never reach the SQL.
                if (int.TryParse(id.Trim(), out value))
                    validIds.Add(value.ToString());
            }
            return string.Join(",", validIds);
        }

        /// <summary>
        /// Null passes through as null. Otherwise '#' and single quotes are removed, so the value
        /// cannot end the '#...#' date delimiter early.
        /// </summary>
        private static string ToDateLiteral(string value)
        {
            if (value == null)
                return null;

            return value.Replace("#", "").Replace("'", "");
        }


    }
}

/*
 * Reads salary-structure heads and writes per-employee payroll rows using SQL text built inline
 * and run through inherited SmartOfficePayroll_* helpers. The three structure-head readers turn
 * caller date strings into query dates with ToQueryDate and keep heads whose ValidFrom..ValidTo
 * range covers the requested dates. The two DataTable readers also reduce the result to one row
 * per salary head. EvalueFormula fills a formula's placeholders with employee, CTC, calendar-day
 * and earning values and evaluates it with NCalc. The writers open a connection, delete any row
 * with the same key, insert the new values and close the connection in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using TorroTec.Models;
using TorroTec;

namespace TorroTec.DataAccessLayer {
    public partial class EmployeeManagement : DatabaseGlobal {

        /// <summary>
        /// Parses the text with the invariant culture. Any value DateTime.Parse rejects (including
        /// null) throws here, before any SQL is built. A value at exactly midnight is formatted as
        /// yyyy-MM-dd only. Any other time of day adds HH:mm:ss, so the time is kept in the date
        /// literal that callers wrap in # delimiters.
        /// </summary>
        private static string ToQueryDate(string value) {
            DateTime date = DateTime.Parse(value, CultureInfo.InvariantCulture);
            return date.TimeOfDay == TimeSpan.Zero
                ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Selects every head of the structure whose validity range contains the given month,
        /// joined to its salary head, its structure and (optionally, via left join) its formula.
        /// SalaryHeadAmount is returned as an empty string column for callers to fill. Rows come
        /// back ordered by ValidFrom descending. They are then copied into a table with the same
        /// schema, one row per SalaryHeadId, so a head with overlapping validity ranges appears
        /// once.
        /// </summary>
        public DataTable GetSalaryStructureHeadsDataTable(int SalaryStructureId, string SalarymonthYear, bool IsShowCalOnPayrollProcess = true) {
            SalarymonthYear = ToQueryDate(SalarymonthYear);
            var Dt = new DataTable();
            string qry = "SELECT     SalaryStructureHeadsId, PRoll_SalaryStructureHeads.SalaryHeadId,NonTaxableUpperLimit," +
                "IsPayRemainingAmountTaxableAtEnd,IsCarryForwardValueNextMonth,IsIncludeInCTCOnly,IsOnetimeTax,IsVolPFDependOn,NonTaxableUpperLimitYearly,IsFullyExempted,IsPayInSalaryPayslip,IsShowInNetEarningOnly,IsShowInTotalDeduction," +
                " PRoll_SalaryStructureHeads.SalaryStructureId,IsOpenComponent, " +
                "ValidFrom, ValidTo, CalcBasis, CalcType,IsConsiderFutureTaxProjection, " +
                " PRoll_SalaryStructureHeads.FormulaId, LumpSum, PFPercentage, ESICPercentage, PRoll_SalaryStructureHeads.TDSExemptionReferenceId,IsPFDependOn,PFPercentage,IsESICDependOn,ESICPercentage,IsPTDependOn,IsGratuityDependOn,GratuityPercentage," +
                " FormulaName,Component,Expression, " +
                "SalaryStructureName, SalaryHeadName,SalaryHeadPrintName,SubCategory,DisplayOrderId,IsEarning,IsStatuory,IsCalcField,IsVariable,IsFBP,CalcType,'' as SalaryHeadAmount ," +
                "IsCalOnPayrollProcess,CalcWhilePayrollProcessOrder,IsCalculateBasicDaily,IsCalculateDAOnSlab,IsCalculateShiftAllowance,IsCalculateOTCalculation " +
                "FROM         ((PRoll_SalaryStructureHeads left JOIN PRoll_Formula ON PRoll_SalaryStructureHeads.FormulaId = PRoll_Formula.FormulaId) INNER JOIN " +
                "PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN " +
                "PRoll_SalaryStructure ON PRoll_SalaryStructureHeads.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId WHERE PRoll_SalaryStructureHeads.SalaryStructureId=" + SalaryStructureId.ToString() +
                " and #" + SalarymonthYear + "# between ValidFrom and ValidTo order by ValidFrom desc";
            // The Replace only works because the query text ends with exactly " order by ValidFrom
            // desc". It inserts the extra condition before the ordering. That condition drops
            // heads flagged IsCalOnPayrollProcess, and a null flag counts the same as 0.
            if (!IsShowCalOnPayrollProcess)
                qry = qry.Replace(" order by ValidFrom desc", " and (IsCalOnPayrollProcess=0 or IsCalOnPayrollProcess is null) order by ValidFrom desc");
            SmartOfficePayroll_FillDataTable(qry, "", Dt, "");
            var view = new DataView(Dt);
            // ToTable with distinct=true yields each SalaryHeadId once, which drives the loop
            // below.
            DataTable distantstValues = view.ToTable(true, "SalaryHeadId");
            var nDt = new DataTable();
            // Clone copies only the columns, so nDt starts empty but accepts ItemArray values from
            // Dt rows in the same column order.
            nDt = Dt.Clone();
            foreach (var drr in distantstValues.Rows) {
                int salHeadsId = Convert.ToInt16(((DataRow)drr)["SalaryHeadId"]);
                // Takes the first row Select returns for this head. Any further rows for the same
                // head are not copied.
                DataRow dr = Dt.Select("SalaryHeadId=" + salHeadsId.ToString()).FirstOrDefault();
                nDt.Rows.Add(dr.ItemArray);
            }
            return nDt;
        }
        /// <summary>
        /// Same columns and one-row-per-head reduction as the single-month reader, plus the
        /// IsLWFDependOn and IsValidateTheoriticalPayrollProcess columns. A head qualifies if any
        /// of the three dates (financial-year date, end month or payroll month) falls inside its
        /// validity range. For example, a head whose range ends before the payroll month is still
        /// returned when the financial-year date lies within that range.
        /// </summary>
        public DataTable GetSalaryStructureHeadsBetweenMonthDataTable(int SalaryStructureId, string PayrollMonth, string FinancialYear_SalarymonthYear, string EndMonthYear, bool IsShowCalOnPayrollProcess = true) {
            PayrollMonth = ToQueryDate(PayrollMonth);
            FinancialYear_SalarymonthYear = ToQueryDate(FinancialYear_SalarymonthYear);
            EndMonthYear = ToQueryDate(EndMonthYear);
            var Dt = new DataTable();
            string qry = "SELECT     SalaryStructureHeadsId, PRoll_SalaryStructureHeads.SalaryHeadId,NonTaxableUpperLimit," +
                "IsPayRemainingAmountTaxableAtEnd,IsCarryForwardValueNextMonth,IsIncludeInCTCOnly,IsOnetimeTax,IsVolPFDependOn,NonTaxableUpperLimitYearly,IsFullyExempted,IsLWFDependOn,IsPayInSalaryPayslip,IsShowInNetEarningOnly,IsShowInTotalDeduction," +
                " PRoll_SalaryStructureHeads.SalaryStructureId,IsOpenComponent, " +
                "ValidFrom, ValidTo, CalcBasis, CalcType,IsConsiderFutureTaxProjection, " +
                " PRoll_SalaryStructureHeads.FormulaId, LumpSum, PFPercentage, ESICPercentage, PRoll_SalaryStructureHeads.TDSExemptionReferenceId,IsPFDependOn,PFPercentage,IsESICDependOn,ESICPercentage,IsPTDependOn,IsGratuityDependOn,GratuityPercentage," +
                " FormulaName,Component,Expression, " +
                "SalaryStructureName, SalaryHeadName,SalaryHeadPrintName,SubCategory,DisplayOrderId,IsEarning,IsStatuory,IsCalcField,IsVariable,IsFBP,CalcType,'' as SalaryHeadAmount ," +
                "IsCalOnPayrollProcess,CalcWhilePayrollProcessOrder,IsCalculateBasicDaily,IsValidateTheoriticalPayrollProcess,IsCalculateDAOnSlab,IsCalculateShiftAllowance,IsCalculateOTCalculation " +
                "FROM         ((PRoll_SalaryStructureHeads left JOIN PRoll_Formula ON PRoll_SalaryStructureHeads.FormulaId = PRoll_Formula.FormulaId) INNER JOIN " +
                "PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN " +
                "PRoll_SalaryStructure ON PRoll_SalaryStructureHeads.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId WHERE PRoll_SalaryStructureHeads.SalaryStructureId=" + SalaryStructureId.ToString() +
                " and (#" + FinancialYear_SalarymonthYear + "# between ValidFrom and ValidTo or #" + EndMonthYear + "# between ValidFrom and ValidTo or #" + PayrollMonth + "# between ValidFrom and ValidTo) order by ValidFrom desc";
            // Same splice as in the single-month reader. It relies on the query ending with "
            // order by ValidFrom desc".
            if (!IsShowCalOnPayrollProcess)
                qry = qry.Replace(" order by ValidFrom desc", " and (IsCalOnPayrollProcess=0 or IsCalOnPayrollProcess is null) order by ValidFrom desc");
            SmartOfficePayroll_FillDataTable(qry, "", Dt, "");
            var view = new DataView(Dt);
            DataTable distantstValues = view.ToTable(true, "SalaryHeadId");
            var nDt = new DataTable();
            nDt = Dt.Clone();
            foreach (var drr in distantstValues.Rows) {
                int salHeadsId = Convert.ToInt16(((DataRow)drr)["SalaryHeadId"]);
                DataRow dr = Dt.Select("SalaryHeadId=" + salHeadsId.ToString()).FirstOrDefault();
                nDt.Rows.Add(dr.ItemArray);
            }
            return nDt;
        }
        /// <summary>
        /// Returns the raw query result in a DataSet, with a smaller column set and without the
        /// one-row-per-head reduction. A head with several matching validity ranges can therefore
        /// appear more than once. SalaryHeadAmount is returned as the numeric literal -1.01 rather
        /// than an empty string.
        /// </summary>
        public DataSet GetSalaryStructureHeadsDataSet(int SalaryStructureId, string SalarymonthYear, bool IsShowCalOnPayrollProcess = true) {
            SalarymonthYear = ToQueryDate(SalarymonthYear);
            var Dt = new DataSet();
            string qry = "SELECT     SalaryStructureHeadsId, PRoll_SalaryStructureHeads.SalaryHeadId,IsCarryForwardValueNextMonth, PRoll_SalaryStructureHeads.SalaryStructureId, " +
                "ValidFrom, ValidTo, CalcBasis, CalcType,  PRoll_SalaryStructureHeads.FormulaId, LumpSum, PFPercentage, ESICPercentage, PRoll_SalaryStructureHeads.TDSExemptionReferenceId, FormulaName,Component,Expression, " +
                "SalaryStructureName, SalaryHeadName,SalaryHeadPrintName,SubCategory,IsEarning,IsStatuory,IsCalcField,IsVariable,IsFBP,CalcType,-1.01 as SalaryHeadAmount FROM" +
                "         ((PRoll_SalaryStructureHeads left JOIN" +
                " PRoll_Formula ON PRoll_SalaryStructureHeads.FormulaId = PRoll_Formula.FormulaId) INNER JOIN " +
                "PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_SalaryStructure ON PRoll_SalaryStructureHeads.SalaryStructureId =" +
                " PRoll_SalaryStructure.SalaryStructureId WHERE PRoll_SalaryStructureHeads.SalaryStructureId=" + SalaryStructureId.ToString() + " and " +
                "#" + SalarymonthYear + "# between ValidFrom and ValidTo  order by ValidFrom desc";
            if (!IsShowCalOnPayrollProcess)
                qry = qry.Replace(" order by ValidFrom desc", " and (IsCalOnPayrollProcess=0 or IsCalOnPayrollProcess is null) order by ValidFrom desc");
            SmartOfficePayroll_FillDataset(qry, "", Dt, "");
            return Dt;
        }
        /// <summary>
        /// Evaluates a formula for an employee. The payroll month comes from the latest
        /// SalaryMonthYear in the employee's PF/ESI/PT deduction rows, not from a caller argument.
        /// That month selects the theoretical earning rates, the CTC row and the salary calendar
        /// days. Each placeholder is replaced by plain text substitution, and the resulting string
        /// is parsed by NCalc. A non-numeric EmployeeId throws in Convert.ToInt32.
        /// </summary>
        public decimal EvalueFormula(string EmployeeId, string Expression, decimal ShortFallDays = 0) {
            decimal functionReturnValue = 0;
            var EmpDetails = GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            var gmg = new ralroNor.Data_Access_Layler.GradeDAL();
            // Grade, team, designation and employment type are each replaced by the value their
            // lookup returns, and those values are what the formula text later receives.
            EmpDetails.Grade = gmg.GetGradeCodeById(EmpDetails.Grade);
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            string selectSql = "select top 1 SalaryMonthYear from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " order by SalaryMonthYear desc";
            DateTime SalaryMonthYear = SmartOfficePayroll_ExecuteScalarDateTime(selectSql);
            // Reused in the earnings and CTC queries below and passed to the calendar-day lookup,
            // so all three use the same month.
            string strsMY = SalaryMonthYear.ToString("yyyy-MM-dd");
            var tdalTeam = new ralroNor.Data_Access_Layler.TeamDAL();
            EmpDetails.Team = tdalTeam.GetTeamByName(EmpDetails.Team);
            var dal = new ralroNor.Data_Access_Layler.DesignationDAL();
            EmpDetails.Designation = dal.GetDesignationByName(EmpDetails.Designation);
            var empt = new ralroNor.Data_Access_Layler.EmploymentTypeDAL();
            EmpDetails.EmployementType = empt.GetEmploymentTypeByName(EmpDetails.EmployementType);
            selectSql = "select * from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join proll_SalaryHeads on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=proll_SalaryHeads.SalaryHeadId   where  EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + strsMY + "#";
            var dtEarning = SmartOfficePayroll_FillDataTable(selectSql);
            // Takes the most recent CTC row effective on or before that month. If none exists, CTC
            // and GrossSalary stay 0 and the formula sees 0 for both.
            selectSql = "select top 1 * from EmployeesGrossCTC where EmployeeId=" + EmployeeId + " and #" + strsMY + "#>=EffectiveFrom order by EffectiveFrom desc";
            var dtCTC = SmartOfficePayroll_FillDataTable(selectSql);
            decimal CTC = 0;
            decimal GrossSalary = 0;
            if (dtCTC.Rows.Count > 0) {
                CTC = Convert.ToDecimal(dtCTC.Rows[0]["CTC"]);
                GrossSalary = Convert.ToDecimal(dtCTC.Rows[0]["GrossSalary"]);
            }
            var objMonth = new PRoll_MonthManagement();
            decimal MonthDays = objMonth.GetSalaryCalendayDaysByPayrollmonth(strsMY);

            // Numeric placeholders are replaced with bare numbers. Text placeholders (grade, team,
            // designation, employment type) are wrapped in single quotes so that NCalc reads them
            // as string literals. {DayName} becomes an empty string literal.
            Expression = Expression.Replace("{Salary Calendar Days}", MonthDays.ToString());
            Expression = Expression.Replace("EmpDetails{IsMetro}", (EmpDetails.IsMetro ? 1 : 0).ToString()).Replace("{DayName}", "''");
            Expression = Expression.Replace("EmpDetails{Grade}", "'" + EmpDetails.Grade + "'");
            Expression = Expression.Replace("EmpDetails{Team}", "'" + EmpDetails.Team + "'");
            Expression = Expression.Replace("EmpDetails{Designation}", "'" + EmpDetails.Designation + "'");
            Expression = Expression.Replace("EmpDetails{EmployementType}", "'" + EmpDetails.EmployementType + "'");
            // NCalc treats [name] as a parameter reference. Turning both brackets into single
            // quotes makes any bracketed text a string literal instead. This runs after the
            // employee values are inserted, so brackets inside those values are converted too.
            Expression = Expression.Replace("[", "'").Replace("]", "'");
            Expression = Expression.Replace("{CTC}", CTC.ToString()).Replace("{Gross Salary}", GrossSalary.ToString());
            Expression = Expression.Replace("{ShortFallDays}", ShortFallDays.ToString());
            Expression = Expression.Replace("{ShortFallDays}", ShortFallDays.ToString());
            // Each earning head's amount for the month replaces its Component{SalaryHeadName}
            // token. A token naming a head with no earning row that month stays in the text
            // unchanged.
            foreach (DataRow drR in dtEarning.Rows)
                Expression = Expression.Replace("Component{" + drR["SalaryHeadName"].ToString() + "}", drR["SalaryHeadAmount"].ToString());
            var function = new NCalc.Expression(Expression);
            // Evaluate returns an object whose type depends on the expression. Convert.ToDecimal
            // turns a numeric result into decimal, and a boolean result into 1 or 0.
            object val = function.Evaluate();
            decimal OutPut = Convert.ToDecimal(val);
            //Return the evaluated formula output
            functionReturnValue = OutPut;
            return functionReturnValue;
        }
        /// <summary>
        /// SalaryHeadIds and SalaryHeadAmounts are parallel comma-separated lists matched by
        /// position. For each id, any existing deduction rate for the employee, head and month is
        /// deleted and one new row is inserted. Amounts are rounded to two decimals. For example,
        /// ids "3,,5" with amounts "100,0,250.456" store 100 for head 3 and 250.46 for head 5. An
        /// amounts list shorter than the ids list throws IndexOutOfRangeException partway through,
        /// after earlier heads have already been written.
        /// </summary>
        public void AllotDeductionAmountToSalaryHeadsByEmployeeIdSalarySheet(string EmployeeId, DateTime EffectiveFrom, string SalaryHeadIds, string SalaryHeadAmounts) {
            try {
                OpenConnection();
                // Parsing to int and back makes the id plain integer text for the SQL. Non-numeric
                // input throws before anything is written.
                EmployeeId = Convert.ToInt32(EmployeeId).ToString();
                int i = 0;
                string SqlStr = "";
                foreach (var a in SalaryHeadIds.Split(',')) {
                    if (!string.IsNullOrWhiteSpace(a)) {
                        // Each id is parsed the same way, so a non-numeric entry throws at that
                        // position.
                        string salaryHeadId = Convert.ToInt32(a).ToString();
                        decimal SalaryHeadAmount = Math.Round(Convert.ToDecimal(SalaryHeadAmounts.Split(',')[i]), 2);
                        SqlStr = " delete from PRoll_EmployeeTheoriticalFixedDeductionRates where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + salaryHeadId + " and SalaryMonthYear=#" + EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                        SmartOfficePayroll_ExecuteNonQuery(SqlStr);
                        SqlStr = " INSERT INTO PRoll_EmployeeTheoriticalFixedDeductionRates (EmployeeId, SalaryMonthYear, SalaryHeadId, SalaryHeadAmount)" +
                        "values(" + EmployeeId + ",'" + EffectiveFrom.ToString("yyyy-MM-dd") + "'," + salaryHeadId + "," + SalaryHeadAmount.ToString() + ")";
                        SmartOfficePayroll_ExecuteNonQuery(SqlStr);
                    }
                    // The index advances for blank ids as well, keeping every amount aligned with
                    // its id position.
                    i += 1;
                }
            } finally {
                CloseConnection();
            }
        }
        #region OTAndLOPReversal
        /// <summary>
        /// Stores the overtime hours and rate together with up to two LOP reversals for an
        /// employee's pay month. Each reversal names a reference month and a day count. Both day
        /// counts are checked against the AbsentDays recorded for their reference months before
        /// anything is changed. If either check fails, the exception leaves the existing row for
        /// the pay month untouched. For example, 2 recorded absent days with LOPReversal1Days of 3
        /// throws with the employee code. On success, the pay month's row is deleted and replaced,
        /// so each employee keeps one row per pay month.
        /// </summary>
        public void AllotDeductionAmountToLOPReversal(string EmployeeId, DateTime SalaryMonthYear, double TotalOTHours, double OTRatePerHour, decimal LOPReversal1Days, DateTime LOPReversalRefer1Month, decimal LOPReversal2Days, DateTime LOPReversalRefer2Month) {
            try {
                OpenConnection();
                // A separate EmployeeManagement instance loads the employee, whose EmployeeCode is
                // used only in the exception messages.
                EmployeeManagement _objEmployeeManagement = new EmployeeManagement();
                ralroNor.ClassObj.Employee objEmployees = _objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
                EmployeeId = Convert.ToInt32(EmployeeId).ToString();
                decimal absentDays = 0;
                string SqlString = "select top 1 AbsentDays from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + LOPReversalRefer1Month.ToString("yyyy-MM-dd") + "#";
                absentDays = SmartOfficePayroll_ExecuteScalarDecimal(SqlString);
                decimal absentDays1 = 0;
                SqlString = "select top 1 AbsentDays from PRoll_EmployeeActualPresentDays where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + LOPReversalRefer2Month.ToString("yyyy-MM-dd") + "#";
                absentDays1 = SmartOfficePayroll_ExecuteScalarDecimal(SqlString);
                // Equal values pass the check; only reversal days strictly greater than the
                // recorded absent days throw.
                if (absentDays < LOPReversal1Days) {
                    string ms = "LOP Reversal 1 days are more than actual absent days for EmployeeCode-" + objEmployees.EmployeeCode;
                    throw (new Exception(ms));
                }
                if (absentDays1 < LOPReversal2Days) {
                    string ms = "LOP Reversal 2 days are more than actual absent days for EmployeeCode-" + objEmployees.EmployeeCode;
                    throw (new Exception(ms));
                }
                SqlString = "delete from PRoll_EmployeeOTAndLOPReversalDetails where EmployeeId=" + EmployeeId + " and PayMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(SqlString);
                // TotalOTHours and OTRatePerHour are written as quoted text from
                // double.ToString(), while the day counts and employee id are written unquoted.
                SqlString = "insert into PRoll_EmployeeOTAndLOPReversalDetails(LOPReversal1Days, LOPReversalRefer1Month, LOPReversal2Days, LOPReversalRefer2Month" +
                ",TotalOTHours, OTRatePerHour, EmployeeId, PayMonth)values(" + LOPReversal1Days.ToString() + ",'" + LOPReversalRefer1Month.ToString("yyyy-MM-dd") + "'," + LOPReversal2Days.ToString() +
                ",'" + LOPReversalRefer2Month.ToString("yyyy-MM-dd") + "','" + TotalOTHours.ToString() + "','" + OTRatePerHour.ToString() + "'," + EmployeeId + ",'" + SalaryMonthYear.ToString("yyyy-MM-dd") + "')";
                SmartOfficePayroll_ExecuteNonQuery(SqlString);
            } finally {
                CloseConnection();
            }
        }
        /// <summary>
        /// Deletes one OT/LOP reversal row by its own id, regardless of employee or pay month.
        /// </summary>
        public void DeleteDeductionAmountToLOPReversal(int EmployeeOTAndLOPReversalId) {
            try {
                this.OpenConnection();
                string SqlString = " delete from PRoll_EmployeeOTAndLOPReversalDetails where EmployeeOTAndLOPReversalId=" + EmployeeOTAndLOPReversalId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(SqlString);
            } finally {
                CloseConnection();
            }
        }
        /// <summary>
        /// Lists every stored OT/LOP reversal row with the employee's name, code and company. The
        /// inner join leaves out rows whose EmployeeId has no match in Employees. The first table
        /// of the result is mapped to EmployeeOTAndLOPReversalDetails objects by
        /// CommonFunction.ConvertDataTable.
        /// </summary>
        public List<EmployeeOTAndLOPReversalDetails> GetEmployeesEmployeeOTAndLOPReversalDetails() {
            DataSet Ds = new DataSet();
            List<EmployeeOTAndLOPReversalDetails> dr = new List<EmployeeOTAndLOPReversalDetails>();
            try {
                this.OpenConnection();
                string SQLString = @"SELECT     EmployeeName, EmployeeCode, EmployeeOTAndLOPReversalId, LOPReversal1Days, LOPReversalRefer1Month, 
                                         LOPReversal2Days, LOPReversalRefer2Month, TotalOTHours, OTRatePerHour,Employees.CompanyId, PayMonth 
                                        FROM         PRoll_EmployeeOTAndLOPReversalDetails INNER JOIN 
                                                     Employees ON PRoll_EmployeeOTAndLOPReversalDetails.EmployeeId = Employees.EmployeeId ";
                SmartOfficePayroll_FillDataset(SQLString, "", Ds, "");
                dr = CommonFunction.ConvertDataTable<EmployeeOTAndLOPReversalDetails>(Ds.Tables[0]);
            } finally {
                Ds.Dispose();
                CloseConnection();
            }
            return dr;
        }
        /// <summary>
        /// Runs the same query as the list version but returns the first table of the DataSet
        /// instead of mapped objects.
        /// </summary>
        public DataTable GetEmployeesEmployeeOTAndLOPReversalDetailsDataTable() {
            DataSet Ds = new DataSet();
            List<EmployeeOTAndLOPReversalDetails> dr = new List<EmployeeOTAndLOPReversalDetails>();
            try {
                this.OpenConnection();
                string SQLString = @"SELECT     EmployeeName, EmployeeCode, EmployeeOTAndLOPReversalId, LOPReversal1Days, LOPReversalRefer1Month, 
                                         LOPReversal2Days, LOPReversalRefer2Month, TotalOTHours, OTRatePerHour,Employees.CompanyId, PayMonth 
                                        FROM         PRoll_EmployeeOTAndLOPReversalDetails INNER JOIN 
                                                     Employees ON PRoll_EmployeeOTAndLOPReversalDetails.EmployeeId = Employees.EmployeeId ";
                SmartOfficePayroll_FillDataset(SQLString, "", Ds, "");
            } finally {
                Ds.Dispose();
                CloseConnection();
            }
            return Ds.Tables[0];
        }


        /// <summary>
        /// Writes the earning amounts for the month through the insert helper while the connection
        /// is open. It then closes the connection and calls AllotAmountToSalaryHeadsByEmployeeId
        /// with EffectiveFrom as both dates, two zero amounts and three false flags.
        /// </summary>
        public void AllotEarningAmountToSalaryHeadsByEmployeeIdSalarySheet(string EmployeeId, DateTime EffectiveFrom, string ScreenName,
            string SalaryHeadIds, string SalaryHeadAmounts) {
            try {
                this.OpenConnection();
                // The effective date is passed as yyyy-MM-dd text. The id and amount lists are
                // passed through unchanged.
                PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsAssignSalaryHeadsCurrentMonthInsert(EmployeeId, EffectiveFrom.ToString("yyyy-MM-dd"),
                    SalaryHeadIds, SalaryHeadAmounts);
            } finally {
                this.CloseConnection();
            }
            // This call runs only if the insert returned normally, because an exception there
            // leaves the method from the finally block. A non-numeric EmployeeId makes
            // Convert.ToInt32 throw only here, after the insert has already run.
            AllotAmountToSalaryHeadsByEmployeeId(Convert.ToInt32(EmployeeId), EffectiveFrom, EffectiveFrom, ScreenName, decimal.Zero, decimal.Zero, false, false, false);
        }
        #endregion
    }
}

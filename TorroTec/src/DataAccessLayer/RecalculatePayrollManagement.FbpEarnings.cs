/*
 * Works out the FBP amounts an employee earns in a salary month, records how much of them is paid,
 * adds the taxable share of each head's earnings to a running annual income, and counts holidays
 * in a date range. CheckAndCalculateFBP reads class-level tables and settings (theoretical rates,
 * actual earning heads, FBP structure heads, PayDays, SalaryCalendayDays). For each FBP head it
 * inserts one month-wise earned row, then either appends a payslip row or inserts paid-proof rows.
 * CalculateEarnedAmountTotalAnnualIncome reads those earned FBP rows back, and it adds into the
 * shared GrossSalaryAandC and TotalannualIncomeas fields without resetting them. The two holiday
 * counters differ only in the DOR cutoff.
 */
using ralroNor;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Recalculate Payroll Management Class
    /// </summary>
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// For each structure head flagged FBP, stores the month's earned amount in
        /// PRoll_EmployeeEarnedFBPMonthWise. Heads that need no proof are then added to the
        /// earnings-without-FBP table for payment, with approved proofs for the month copied as
        /// paid. Heads that need proof get a paid-proof row for the smaller of the unpaid proof and
        /// the unpaid earnings, year to date.
        /// </summary>
        private void CheckAndCalculateFBP(string EmployeeId, string SalaryMonth)
        {
            // Assigns the reference only, so both field names refer to the same DataTable instance
            // from here on.
            objtmpTheoriticalSalaryCurrentMonthWithAllSalaryHeadsIncludingFBP = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable;
            // If no row has IsFBP=0, nothing is copied and the WithoutFBP table keeps whatever it
            // already held.
            DataRow[] rows = tmpPRoll_EmployeeActualEarningSalaryHeadsWithAllComponent.Select("IsFBP=0");
            if (rows.Length > 0)
                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP = rows.CopyToDataTable<DataRow>();
            // Dropping IsFBP from a copied table leaves six columns, which matches the six values
            // passed to Rows.Add further down.
            if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Count > 0)
                objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Remove("IsFBP");
            foreach (DataRow row1 in objtmpPRoll_SalaryStructureHeadsForFBP.Rows)
            {
                // Convert.ToInt16 throws OverflowException for values outside the Int16 range, so
                // ids above 32767 stop the whole method.
                int SalaryStructureHeadsId = Convert.ToInt16(row1["SalaryStructureHeadsId"]);
                int SalaryHeadId = Convert.ToInt16(row1["SalaryHeadId"]);
                string SalaryHeadName = Convert.ToString(row1["SalaryHeadName"]);
                string CalcBasis = Convert.ToString(row1["CalcBasis"]);
                string ValidFrom = Convert.ToString(row1["ValidFrom"]);
                string ValidTo = Convert.ToString(row1["ValidTo"]);
                int TDSExemptionReferenceId = Convert.ToInt16(row1["TDSExemptionReferenceId"]);
                bool IsConsiderFutureTaxProjection = Convert.ToBoolean(row1["IsConsiderFutureTaxProjection"]);
                decimal NonTaxableUpperLimit = Convert.ToInt32(row1["NonTaxableUpperLimit"]);
                bool IsFullyExempted = Convert.ToBoolean(row1["IsFullyExempted"]);
                bool IsCalOnPayrollProcess = row1["IsCalOnPayrollProcess"] != DBNull.Value && Convert.ToBoolean(row1["IsCalOnPayrollProcess"]);
                // A head goes on only when this lookup is nonzero, meaning the head master marks
                // it IsFBP='true'.
                int FBPHeadCount = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_SalaryHeads where SalaryHeadId=" + SalaryHeadId + " and IsFBP='true'", "");
                if (FBPHeadCount == 0)
                    continue;
                // This class-level flag skips every head, so when it is set the loop inserts
                // nothing at all.
                if (IsZeroSection10Exemption)
                    continue;
                // Heads marked IsCalOnPayrollProcess are left out of this method entirely; a null
                // value counts as false.
                if (IsCalOnPayrollProcess)
                    continue;
                decimal TheoriticalAmount = decimal.Zero;
                decimal EarnedAmount = decimal.Zero;
                bool IsProfSubmissionRequired = false;
                bool IsAcceptDeclaration = false;
                // A fresh table for each head keeps the previous head's flags from carrying over;
                // if no master row is found, both flags stay false.
                objFBPSalaryHeadDataTable = new DataTable();
                string FBPHeadSqlString = "select IsProfSubmissionRequired,IsAcceptDeclaration  from PRoll_SalaryHeads where SalaryHeadId=" + SalaryHeadId;
                SmartOfficePayroll_FillDataTable(FBPHeadSqlString, "", objFBPSalaryHeadDataTable, "");
                if (objFBPSalaryHeadDataTable.Rows.Count > 0)
                {
                    IsProfSubmissionRequired = objFBPSalaryHeadDataTable.Rows[0]["IsProfSubmissionRequired"] != DBNull.Value &&
                        Convert.ToBoolean(objFBPSalaryHeadDataTable.Rows[0]["IsProfSubmissionRequired"]);
                    IsAcceptDeclaration = objFBPSalaryHeadDataTable.Rows[0]["IsAcceptDeclaration"] != DBNull.Value &&
                        Convert.ToBoolean(objFBPSalaryHeadDataTable.Rows[0]["IsAcceptDeclaration"]);
                }
                // This month-wise FBP amount is only a fallback; it is replaced whenever the
                // theoretical rate table holds a row for the head.
                TheoriticalAmount = SmartOfficePayroll_ExecuteScalarDecimal("select FBPAmount from PRoll_EmployeeFBPMonthWise where SalaryHeadId=" + SalaryHeadId + " and EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "#", "");
                EarnedAmount = TheoriticalAmount;
                decimal TheoriticalFBPAmount = TheoriticalAmount;
                DataRow rowTheoriticalFBP = objtmpTheoriticalSalaryCurrentMonthWithAllSalaryHeadsIncludingFBP.Select("SalaryHeadId=" + SalaryHeadId).FirstOrDefault();
                if (rowTheoriticalFBP != null)
                    TheoriticalFBPAmount = Convert.ToDecimal(rowTheoriticalFBP["SalaryHeadAmount"]);
                // The payable amount starts from the head's theoretical monthly amount before any
                // proration.
                EarnedAmount = TheoriticalFBPAmount;
                // Prorates by attendance, for example 3000 / 30 calendar days * 27 pay days =
                // 2700. A zero SalaryCalendayDays makes the decimal division throw
                // DivideByZeroException.
                if (CalcBasis == "PayDays") EarnedAmount = (EarnedAmount / SalaryCalendayDays) * PayDays;
                // Convert.ToInt64 rounds to the nearest whole number, with halves going to the
                // even neighbour (2700.5 becomes 2700). The stored earned figure is therefore
                // always whole, and the year-to-date sums below include this row.
                string strSQL = "Insert into PRoll_EmployeeEarnedFBPMonthWise(EmployeeId,SalaryHeadId,SalaryMonthYear,FBPAmount) select " + EmployeeId + "," + SalaryHeadId + ",'" + SalaryMonth + "'," + Convert.ToInt64(EarnedAmount);
                SmartOfficePayroll_ExecuteNonQuery(strSQL, "");
                // Heads that need no proof are paid directly through the payslip; heads that need
                // proof go to the else branch for matching against proofs.
                if (!IsProfSubmissionRequired)
                {
                    // Runs only when the table has no schema at all, meaning no non-FBP rows were
                    // ever copied in. It builds seven columns; the six values added below leave
                    // IsFBP as DBNull.
                    if (objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Count == 0)
                    {
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("EmployeeId", typeof(int));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryMonthYear", typeof(DateTime));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("SalaryHeadId", typeof(int));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("ActualEarningAmount", typeof(decimal));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsPayInSalaryPayslip", typeof(bool));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsShowInNetEarningOnly", typeof(bool));
                        objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Columns.Add("IsFBP", typeof(bool));
                    }
                    // With round-figure earnings, the amount is first rounded to two decimals and
                    // then to a whole number, for example 2699.675 becomes 2699.68 and then 2700.
                    // Both branches flag the row as paid on the payslip and not shown in net
                    // earnings only.
                    if (IsRoundFigureAmount_Earned) objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(EmployeeId, SalaryMonth, SalaryHeadId, Convert.ToInt64(Math.Round(EarnedAmount, 2)), true, false);
                    else objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP.Rows.Add(EmployeeId, SalaryMonth, SalaryHeadId, Convert.ToDecimal(EarnedAmount), true, false);
                    // Approved proofs marked as paid in this month are copied into the paid-proof
                    // table, one insert per proof row.
                    DataTable dtAutotDraggedFBPHeadInvoice = SmartOfficePayroll_ReturnDataTable("select  *  from PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth = #" + SalaryMonth + "# and IsApproved=1 and EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId, "");
                    if (dtAutotDraggedFBPHeadInvoice.Rows.Count > 0)
                    {
                        foreach (DataRow rowAutotDraggedFBPHeadInvoice in dtAutotDraggedFBPHeadInvoice.Rows)
                        {
                            string InvoiceNumber = rowAutotDraggedFBPHeadInvoice["InvoiceNumber"] == DBNull.Value ? "" : rowAutotDraggedFBPHeadInvoice["InvoiceNumber"].ToString();
                            // A missing invoice date becomes 1900-01-01 so the date literal in the
                            // insert still parses.
                            string InvoiceDate = rowAutotDraggedFBPHeadInvoice["InvoiceDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(rowAutotDraggedFBPHeadInvoice["InvoiceDate"]).ToString("yyyy-MM-dd");
                            string SubmittedProffAmount = rowAutotDraggedFBPHeadInvoice["SubmittedProffAmount"] == DBNull.Value ? "0" : rowAutotDraggedFBPHeadInvoice["SubmittedProffAmount"].ToString();
                            // The modified date is taken from InvoiceDate, with the same
                            // 1900-01-01 default.
                            string LastModifiedDate = rowAutotDraggedFBPHeadInvoice["InvoiceDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(rowAutotDraggedFBPHeadInvoice["InvoiceDate"]).ToString("yyyy-MM-dd");
                            string LastModifiedBy = rowAutotDraggedFBPHeadInvoice["LastModifiedBy"] == DBNull.Value ? "" : rowAutotDraggedFBPHeadInvoice["LastModifiedBy"].ToString();
                            string Remarks = rowAutotDraggedFBPHeadInvoice["Remarks"] == DBNull.Value ? "" : rowAutotDraggedFBPHeadInvoice["Remarks"].ToString();
                            // The three text values are bound positionally: @p0 is LastModifiedBy,
                            // @p1 is Remarks and @p2 is InvoiceNumber, in the order passed to the
                            // call below.
                            strSQL = "Insert into PRoll_FBPMonthlyPaidProofDetails(EmployeeId,SalaryHeadId,PaidInMonth,SubmittedProffAmount,IsApproved,LastModifiedDate,LastModifiedBy,Remarks,InvoiceNumber,InvoiceDate) select " + EmployeeId + "," + SalaryHeadId + ",'" + SalaryMonth + "'," + SubmittedProffAmount + ",1,#" + LastModifiedDate + "#,@p0,@p1,@p2,'" + InvoiceDate + "'";
                            SmartOfficePayroll_ExecuteNonQueryWithParameters(strSQL, "", LastModifiedBy, Remarks, InvoiceNumber);
                        }
                    }
                }
                else
                {
                    // These three sums run from FinalcialYearBeginMonth up to and including
                    // SalaryMonth, so the earned total includes the row inserted above for this
                    // month.
                    decimal TotalFBPEarnedTillNow = SmartOfficePayroll_ExecuteScalarDecimal("select sum(FBPAmount) from PRoll_EmployeeEarnedFBPMonthWise where SalaryHeadId=" + SalaryHeadId + " and EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinalcialYearBeginMonth + "# and #" + SalaryMonth + "#", "");
                    decimal TotalProofSubmitedTillNow = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(SubmittedProffAmount)  from PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth between #" + FinalcialYearBeginMonth + "#  and #" + SalaryMonth + "# and IsApproved=1 and EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId, "");
                    decimal TotalFBPPaidTillNow = SmartOfficePayroll_ExecuteScalarDecimal("select sum(SubmittedProffAmount) from PRoll_FBPMonthlyPaidProofDetails where SalaryHeadId=" + SalaryHeadId + " and EmployeeId=" + EmployeeId + " and PaidInMonth between #" + FinalcialYearBeginMonth + "# and #" + SalaryMonth + "# and SubmittedProffAmount>0", "");
                    // Approved proof that has not yet been paid out.
                    decimal BalanceFBPAmount = TotalProofSubmitedTillNow - TotalFBPPaidTillNow;
                    // Earned FBP that has not yet been paid out.
                    decimal TotalBalanceFBPToBePaid = TotalFBPEarnedTillNow - TotalFBPPaidTillNow;
                    writelog("@FBPSalaryHeadName-->" + SalaryHeadName + " and TotalFBPEarnedTillNow--->" + TotalFBPEarnedTillNow + " and TotalProofSubmitedTillNow--->" + TotalProofSubmitedTillNow + " and TotalFBPPaidTillNow-->" + TotalFBPPaidTillNow + " and BalanceFBPAmount-->" + BalanceFBPAmount + " and TotalBalanceFBPToBePaid-->" + TotalBalanceFBPToBePaid);
                    // Pays the smaller of the two balances. For example, earned 12000, proofs 9000
                    // and paid 6000 gives balances of 3000 and 6000, so 3000 is inserted. With
                    // proofs of 15000 the balances are 9000 and 6000, so 6000 is inserted.
                    if (TotalProofSubmitedTillNow > decimal.Zero && BalanceFBPAmount > decimal.Zero)
                    {
                        DataTable dtInvoices = SmartOfficePayroll_ReturnDataTable("select top 1 InvoiceNumber,InvoiceDate  from PRoll_FBPEmployeeProfSubmissionDetails where PaidInMonth between #" + FinalcialYearBeginMonth + "#  and #" + SalaryMonth + "# and IsApproved=1 and EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " order by PaidInMonth desc", "");
                        // Auto-allotted rows carry a fixed invoice number and use the salary month
                        // as the invoice date.
                        string InvoiceNumber = "PayrollAutoAssign";
                        string InvoiceDate = SalaryMonth;
                        if (BalanceFBPAmount > TotalBalanceFBPToBePaid)
                        {
                            // Nothing is inserted when earnings are already fully paid, even
                            // though proof remains unpaid.
                            if (TotalBalanceFBPToBePaid > decimal.Zero)
                            {
                                strSQL = "Insert into PRoll_FBPMonthlyPaidProofDetails(EmployeeId,SalaryHeadId,PaidInMonth,SubmittedProffAmount,IsApproved,LastModifiedDate,LastModifiedBy,Remarks,InvoiceNumber,InvoiceDate) select " + EmployeeId + "," + SalaryHeadId + ",'" + SalaryMonth + "'," + Convert.ToInt64(TotalBalanceFBPToBePaid) + ",1,#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,'Admin','AutoAllotPayrollCalculate','" + InvoiceNumber + "','" + InvoiceDate + "'";
                                SmartOfficePayroll_ExecuteNonQuery(strSQL, "");
                            }
                        }
                        else
                        {
                            strSQL = "Insert into PRoll_FBPMonthlyPaidProofDetails(EmployeeId,SalaryHeadId,PaidInMonth,SubmittedProffAmount,IsApproved,LastModifiedDate,LastModifiedBy,Remarks,InvoiceNumber,InvoiceDate) select " + EmployeeId + "," + SalaryHeadId + ",'" + SalaryMonth + "'," + Convert.ToInt64(BalanceFBPAmount) + ",1,#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,'Admin','AutoAllotPayrollCalculate','" + InvoiceNumber + "','" + InvoiceDate + "'";
                            SmartOfficePayroll_ExecuteNonQuery(strSQL, "");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds each structure head's year-to-date taxable earnings into TotalannualIncomeas and
        /// gross earnings into GrossSalaryAandC. Heads with an FBP declaration are taxed on
        /// projected annual earnings above the declared amount. The method sets several class
        /// fields per head, so after the loop they hold the last head's values.
        /// </summary>
        private void CalculateEarnedAmountTotalAnnualIncome(string SalaryMonth, string EmployeeId, DataTable tmpPRoll_SalaryStructureHeads2)
        {
            foreach (DataRow row1 in tmpPRoll_SalaryStructureHeads2.Rows)
            {
                SalaryHeadIdForAnnualIncome = Convert.ToInt16(row1["SalaryHeadId"]);
                TDSExemptionReferenceId = Convert.ToInt16(row1["TDSExemptionReferenceId"]);
                string SalaryHeadName = row1["SalaryHeadName"].ToString();
                IsOnetimeTax = row1["IsOnetimeTax"] != DBNull.Value && Convert.ToBoolean(row1["IsOnetimeTax"]);
                IsFullyExempted = row1["IsFullyExempted"] != DBNull.Value && Convert.ToBoolean(row1["IsFullyExempted"]);
                SalaryStructureHeadsId = Convert.ToInt16(row1["SalaryStructureHeadsId"]);
                NonTaxableUpperLimit = Convert.ToDecimal(row1["NonTaxableUpperLimit"]);
                bool IsFBP = row1["IsFBP"] != DBNull.Value && Convert.ToBoolean(row1["IsFBP"]);
                IsTaxable = SmartOfficePayroll_ExecuteScalarBool("select IsTaxable from PRoll_TDSRef where TDSRefId= " + TDSExemptionReferenceId + "", "");
                bool IsAcceptDeclaration = false;
                IsAcceptDeclaration = SmartOfficePayroll_ExecuteScalarBool("select IsAcceptDeclaration from proll_Salaryheads where SalaryHeadId=" + SalaryHeadIdForAnnualIncome, "");
                // The trailing literal comparison becomes "0=1" when the head does not accept
                // declarations, so the query then matches no row and the head is treated as
                // undeclared.
                int IsFBPHeadDeclared = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeFBPMonthly where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + " and " + (IsAcceptDeclaration == true ? 1 : 0) + "=1", "");
                if (IsFBPHeadDeclared != 1)
                {
                    // Only heads whose TDS reference id is above 1 count here, and head 15 is
                    // excluded; the non-zero test is already covered by the first condition.
                    if (TDSExemptionReferenceId > 1 && TDSExemptionReferenceId != 0 && (SalaryHeadIdForAnnualIncome != 15))
                    {
                        // The literal filter turns into "1=0" for one-time-tax heads, so those
                        // heads add nothing to gross.
                        GrossSalaryAandC = GrossSalaryAandC + SmartOfficePayroll_ExecuteScalarDecimal("select SUM(SalaryHeadAmount) from PRoll_EmployeeActualEarningSalaryHeads  where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginMonthCheck + "# and #" + SalaryMonth + "# and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + " and " + (IsOnetimeTax == true ? 1 : 0) + "=0", "");
                        if (IsTaxable == true)
                        {
                            decimal EarnedAmount = default(decimal), ArrearAmount = default(decimal), EarnedIncrementAmount = default(decimal), TotalAmount = default(decimal);
                            // Here IsTaxable is true, so each sum is empty when the head is fully
                            // exempted or one-time-tax, because the literal filters then compare
                            // unequal.
                            EarnedAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(SalaryHeadAmount) from PRoll_EmployeeActualEarningSalaryHeads  where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginMonthCheck + "# and #" + SalaryMonth + "#   and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + " and " + (IsTaxable == true ? 1 : 0) + "=1 and " + (IsFullyExempted == true ? 1 : 0) + "=0 and " + (IsOnetimeTax == true ? 1 : 0) + "=0", "");
                            ArrearAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(ArrearAmount) from PRoll_EmployeeArrearAmount  where EmployeeId=" + EmployeeId + " and ArrearEarnedMonth between #" + FinancialYearBeginMonthCheck + "# and #" + SalaryMonth + "#   and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + " and " + (IsTaxable == true ? 1 : 0) + "=1 and " + (IsFullyExempted == true ? 1 : 0) + "=0 and " + (IsOnetimeTax == true ? 1 : 0) + "=0", "");
                            EarnedIncrementAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(SalaryHeadAmount) from proll_EmployeeOpenComponentSalaryHeads   where IsPrerequisiteHead=1 and EmployeeId=" + EmployeeId + " and PayrollMonth between #" + FinancialYearBeginMonthCheck + "# and #" + SalaryMonth + "#   and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + " and " + (IsTaxable == true ? 1 : 0) + "=1 and " + (IsFullyExempted == true ? 1 : 0) + "=0 and " + (IsOnetimeTax == true ? 1 : 0) + "=0", "");
                            // Year-to-date taxable income for the head is its earned, arrear and
                            // prerequisite open-component amounts added together.
                            TotalAmount = ArrearAmount + EarnedAmount + EarnedIncrementAmount;
                            TotalannualIncomeas = TotalannualIncomeas + TotalAmount;
                            writelog("@@EarnedAmount from earned for Salary Head " + SalaryHeadName + " Amount is " + EarnedAmount + " and Arrear Amount is " + ArrearAmount + " and Total Amount is -" + TotalAmount);
                        }
                        else if ((NonTaxableUpperLimit > decimal.Zero && !IsFullyExempted) && IsFBP == true && (!FBPCheckMonth.Contains(SalaryMonthVarchar) && (DOR.Month != SalaryMonthDateTime.Month || !(DOR.Year == SalaryMonthDateTime.Year))))
                        {
                            // Reached for non-taxable FBP heads with a positive limit that are not
                            // fully exempted. It also requires that SalaryMonthVarchar is not in
                            // FBPCheckMonth and that the salary month is not DOR's month and year.
                            // Each month's earned FBP is tested on its own against the limit.
                            objPRoll_EmployeeActualEarningSalaryHeads2 = new DataTable();
                            // IsFullyExempted is false on this path, so the literal filter is
                            // always "0=0" and has no effect.
                            string SqlString = "select * from PRoll_EmployeeEarnedFBPMonthWise  where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginMonthCheck + "# and #" + SalaryMonth + "# and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + "  and " + (IsFullyExempted == true ? 1 : 0) + "=0";
                            SmartOfficePayroll_FillDataTable(SqlString, "", objPRoll_EmployeeActualEarningSalaryHeads2, "");
                            foreach (DataRow row2 in objPRoll_EmployeeActualEarningSalaryHeads2.Rows)
                            {
                                decimal TaxableAmount = default(decimal);
                                decimal EarnedAmount = Convert.ToDecimal(row2["FBPAmount"]);
                                decimal TotalEarnedAmount = EarnedAmount;
                                // Matches the arrear by exact day and head; only the first
                                // matching row is used.
                                DataRow rowArrearRow = objtmpPRoll_EmployeeArrearEarningSalaryAsOf.Select("ArrearEarnedMonth = '" + Convert.ToDateTime(row2["SalaryMonthYear"]).ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + Convert.ToString(row2["SalaryHeadId"])).FirstOrDefault();
                                decimal ArrearAmount = default(decimal);
                                if (rowArrearRow != null)
                                {
                                    ArrearAmount = Convert.ToDecimal(rowArrearRow["ArrearAmount"]);
                                    TotalEarnedAmount = TotalEarnedAmount + ArrearAmount;
                                }
                                // Only the excess over the monthly limit is taxable. For example,
                                // FBP 2000 plus arrear 500 gives 2500; with a limit of 2200, 300
                                // is added.
                                if (TotalEarnedAmount > NonTaxableUpperLimit) TaxableAmount = TotalEarnedAmount - NonTaxableUpperLimit;
                                writelog("SalaryHead - " + SalaryHeadName + " Earned Amount is " + EarnedAmount + " and Arrear Amount is - " + ArrearAmount + " and Totalamount Amount is - " + TotalEarnedAmount + " and NonTaxable Upper Limit is " + NonTaxableUpperLimit + " and Taxable Earned Amount is " + TaxableAmount);
                                if (TaxableAmount > decimal.Zero)
                                    TotalannualIncomeas = TotalannualIncomeas + TaxableAmount;
                            }
                        }
                    }
                }
                // Declared heads never take the path above, because it requires IsFBPHeadDeclared
                // != 1. The same FBPCheckMonth and DOR month test applies here.
                if (IsFBPHeadDeclared == 1 && (!FBPCheckMonth.Contains(SalaryMonthVarchar) && (DOR.Month != SalaryMonthDateTime.Month || !(DOR.Year == SalaryMonthDateTime.Year))))
                {
                    decimal TotalTheoriticalAmount = default(decimal), EarnedAmount = default(decimal), arrearAmount = default(decimal), TheoriticalAmountForTheRestOfMonths = default(decimal), FBPDeclaredAmount = default(decimal), TaxableFBPAmount = default(decimal);
                    EarnedAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(FBPAmount)  from PRoll_EmployeeEarnedFBPMonthWise  where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginMonthCheck + "#   and #" + SalaryMonth + "# and SalaryHeadId=" + SalaryHeadIdForAnnualIncome, "");
                    TotalTheoriticalAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(SalaryHeadAmount)  from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and SalaryHeadId=" + SalaryHeadIdForAnnualIncome, "");
                    arrearAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(ArrearAmount) from PRoll_EmployeeArrearAmount  where EmployeeId=" + EmployeeId + " and ArrearEarnedMonth between #" + FinancialYearBeginMonthCheck + "# and #" + SalaryMonth + "#   and SalaryHeadId=" + SalaryHeadIdForAnnualIncome, "");
                    // Projects the rest of the year from this month's theoretical rate, for
                    // example 1000 * 6 remaining months = 6000.
                    TheoriticalAmountForTheRestOfMonths = TotalTheoriticalAmount * RemainingMonth;
                    EarnedAmount = EarnedAmount + arrearAmount + TheoriticalAmountForTheRestOfMonths;
                    FBPDeclaredAmount = SmartOfficePayroll_ExecuteScalarDecimal("select FBPDeclaredAmount from PRoll_EmployeeFBPMonthly  where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " and SalaryHeadId=" + SalaryHeadIdForAnnualIncome + "", "");
                    // Continuing the example: earned 8000, no arrears and 6000 projected gives
                    // 14000; with 12000 declared, 2000 is taxable.
                    TaxableFBPAmount = EarnedAmount - FBPDeclaredAmount;
                    // If the declaration exceeds the projection, the negative result is clamped to
                    // zero so income is never reduced.
                    if (TaxableFBPAmount < default(decimal)) TaxableFBPAmount = default(decimal);
                    TotalannualIncomeas = TotalannualIncomeas + TaxableFBPAmount;
                    writelog("SalaryHeadName - " + SalaryHeadName + " FBP Declaration Amount is " + FBPDeclaredAmount + " and FBP Total Annual(Earned+Theoritical amount is) " + EarnedAmount + " Taxable FBP Amount is " + TaxableFBPAmount);
                }
            }
        }
        /// <summary>
        /// Counts active holidays between FromDate and ToDate, up to the end of DOR's day, for the
        /// CompanyId 0 or HolidayGroupId 1 rows. Dates rostered with ShiftId 1 under the given
        /// rotation are excluded.
        /// </summary>
        public int GetAssignedHolidaysBetweenDate(string EmployeeId, string FromDate, string ToDate, int ShiftRotationMasterId)
        {
            string SqlString = "select HolidayGroup from Employees  where EmployeeId=" + EmployeeId;
            int EmployeeHolidayGroup = SmartOfficePayroll_ExecuteScalarInt(SqlString, "");
            int HolidaysAssigned = 0;
            // An employee with a holiday group of zero or less gets 0 without the holiday query
            // being run.
            if (EmployeeHolidayGroup > 0)
            {
                // The " 23:59" suffix keeps a holiday that falls on DOR itself in the count.
                SqlString = @"select Count(*) from holidays where (CompanyId=0 or HolidayGroupId=1) "
                           + "and HolidayDate Between #" + FromDate + "# and #" + ToDate + "# and HolidayDate<=#" + DOR.ToString("yyyy-MM-dd") + " 23:59# and holidays.RecordStatus=1  and HolidayDate not in (select ShiftDate from ShiftRosterShifts "
                           + "  where ShiftId=1 and ShiftDate between #" + FromDate + "# and #" + ToDate + "# and ShiftRotationMasterId=" + ShiftRotationMasterId + ")";
                HolidaysAssigned = SmartOfficePayroll_ExecuteScalarInt(SqlString, "");
            }
            return HolidaysAssigned;
        }
        /// <summary>
        /// Same count as GetAssignedHolidaysBetweenDate, but without the DOR cutoff, so holidays
        /// after DOR within the range are counted too.
        /// </summary>
        public int GetSalaryCalendayDaysAssignedHolidaysBetweenDate(string EmployeeId, string FromDate, string ToDate, int ShiftRotationMasterId)
        {
            string SqlString = "select HolidayGroup from Employees  where EmployeeId=" + EmployeeId;
            int EmployeeHolidayGroup = SmartOfficePayroll_ExecuteScalarInt(SqlString, "");
            int HolidaysAssigned = 0;
            // As above, a non-positive holiday group returns 0 without querying.
            if (EmployeeHolidayGroup > 0)
            {
                SqlString = @"select Count(*) from holidays where (CompanyId=0 or HolidayGroupId=1) "
                           + "and HolidayDate Between #" + FromDate + "# and #" + ToDate + "#  and holidays.RecordStatus=1  and HolidayDate not in (select ShiftDate from ShiftRosterShifts  "
                           + " where ShiftId=1 and ShiftDate between #" + FromDate + "# and #" + ToDate + "# and ShiftRotationMasterId=" + ShiftRotationMasterId + ")";
                HolidaysAssigned = SmartOfficePayroll_ExecuteScalarInt(SqlString, "");
            }
            return HolidaysAssigned;
        }
    }
}

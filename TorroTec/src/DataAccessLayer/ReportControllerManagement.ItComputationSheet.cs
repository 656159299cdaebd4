/*
 * Builds the set of typed report tables for one employee's income-tax computation sheet. It reads
 * a 23-table DataSet, calls other management classes and runs direct SQL queries. Leaving and
 * retirement dates are first moved to the first of their month, and EndMonth is cut back to the
 * leaving month (or to the last processed payroll month if that is later). Earnings, additional
 * earnings, deductions and exemptions are then built by walking month by month from BeginMonth to
 * EndMonth and writing into columns named after each month. The declaration, HRA and TDS sections
 * copy input rows across. The result is a list of twelve tables in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorroTec.DataAccessLayer;
using System.Data;
using TorroTec.Models;
using System.Web.Mvc;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {

        /// <summary>
        /// Turns the DataSet into report tables for the months BeginMonth to EndMonth. When
        /// CheckProofSubmission is true, FBP-style heads are valued from approved proof amounts,
        /// not from paid or projected amounts. TaxableYear is the starting year of the financial
        /// year, as used in the exemption section.
        /// </summary>
        public List<DataTable> EmployeeITcomputation_Click(DataSet objDataSet, DateTime BeginMonth, DateTime EndMonth, Employee objEmployee, bool CheckProofSubmission, string TaxableYear)
        {
            // For a resigned employee the resignation date replaces the tentative leaving date, so
            // the EndMonth cut-off below uses the date the employee actually left.
            if (objEmployee.Status == "Resigned")
                objEmployee.TentativeLeavingDate = objEmployee.DOR;

            List<DataTable> FinalDataTable = new List<DataTable>();
            // Holds the DateDiff_int result from DOB to today, using interval value 5. It is only
            // passed on to CalculatePFAndVolPF.
            int difference;
            int YearDiff = 5;
            CompanyManagement objCompany = new CompanyManagement();
            // Company details supply the PF, PT and ESI group ids that the deduction projection
            // needs.
            Company objCimpanyDetails = objCompany.GetCompanyDetails(objEmployee.CompanyId);

            difference = CommonFunction.DateDiff_int((DateInterval)YearDiff, Convert.ToDateTime(objEmployee.DOB).ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));
            // Both dates are reduced to the first of their month, because every month lookup below
            // matches exact yyyy-MM-01 strings. TentativeLeavingDate must have a value at this
            // point, or .Value throws InvalidOperationException.
            objEmployee.TentativeLeavingDate = Convert.ToDateTime(objEmployee.TentativeLeavingDate.Value.ToString("yyyy-MM") + "-01");
            objEmployee.DOR = Convert.ToDateTime(objEmployee.DOR.ToString("yyyy-MM") + "-01");

            // Fetches the latest payroll month that already has a stored tax computation for this
            // employee. Throughout the method, months after this one are treated as not yet
            // processed.
            string commandText = "select top 1 payrollMonth from PRoll_EmployeeTaxComputation where employeeid=" + objEmployee.EmployeeId.ToString() + " order by payrollmonth desc";
            DateTime LastProcessedMonth = SmartOfficePayroll_ExecuteScalarDateTime(commandText);
            // Example: with BeginMonth 01-Apr-2023, EndMonth 01-Mar-2024 and a leaving date of
            // 15-Sep-2023 (normalized to 01-Sep-2023), EndMonth becomes 01-Sep-2023. If
            // LastProcessedMonth is 01-Nov-2023, EndMonth is pushed out to 01-Nov-2023 so that
            // processed months stay in the range.
            if (EndMonth >= objEmployee.TentativeLeavingDate && BeginMonth <= objEmployee.TentativeLeavingDate)
            {
                EndMonth = objEmployee.TentativeLeavingDate.Value;
                if (LastProcessedMonth > EndMonth)
                    EndMonth = Convert.ToDateTime(LastProcessedMonth.ToString("yyyy-MM") + "-01");
            }
            else if (EndMonth >= objEmployee.DOR && BeginMonth <= objEmployee.DOR)
            {
                EndMonth = objEmployee.DOR;
                if (LastProcessedMonth > EndMonth)
                    EndMonth = Convert.ToDateTime(LastProcessedMonth.ToString("yyyy-MM") + "-01");
            }
            // The tables are taken by position, so the DataSet must hold at least 23 tables in
            // exactly this order. A missing index throws IndexOutOfRangeException.
            DataTable dtEmployee = objDataSet.Tables[0];
            DataTable dtIncome_From_Other_Source = objDataSet.Tables[1];
            DataTable dtMonthWiseIncome = objDataSet.Tables[2];
            DataTable dtAllCompanyFixedIncome = objDataSet.Tables[3];
            DataTable dtEmployeeMonthlyIncomeTaxSummary = objDataSet.Tables[4];
            DataTable dtEmployeeEarnedSalaryRate = objDataSet.Tables[5];
            DataTable dtMonthlyExcessBonus = objDataSet.Tables[6];
            DataTable dtEmployeeMonthlyITComputationSummaryData = objDataSet.Tables[7];
            DataTable dtMonthlyITDeclaration = objDataSet.Tables[8];
            DataTable dtMonthlyITDeclarationSection24 = objDataSet.Tables[9];
            DataTable dtMonthlyRCMFDetails = objDataSet.Tables[10];
            DataTable dtAllSalaryHeads = objDataSet.Tables[11];
            DataTable dtSignleColumAmount = objDataSet.Tables[12];
            DataTable dtMonthlyProofAmt = objDataSet.Tables[13];
            DataTable dtExcessMConv = objDataSet.Tables[14];
            DataTable dtAdditionalEarningHeads = objDataSet.Tables[15];
            DataTable dtAdditionalEarning = objDataSet.Tables[16];
            DataTable dtOtherSettings = objDataSet.Tables[17];
            DataTable dtMonthlySalaryHeadAmount = objDataSet.Tables[18];
            DataTable dtFBP_Arrear = objDataSet.Tables[19];
            DataTable dtFBP_PayOut = objDataSet.Tables[20];
            DataTable dtHRAEligibleExemption = objDataSet.Tables[21];
            DataTable dtEmployeeTDSCalculation = objDataSet.Tables[22];
            EmployeeManagement objEmp = new EmployeeManagement();
            // Salary-structure heads for the range. Its distinct SalaryHeadId values decide which
            // earning rows are built.
            DataTable dt_ss_ano = objEmp.GetSalaryStructureHeadsBetweenMonthDataTable(objEmployee.SalaryStructureId, BeginMonth.ToString("yyyy-MM-dd"), BeginMonth.ToString("yyyy-MM-dd"), EndMonth.ToString("yyyy-MM-dd"), true);
            string otherNonTaxExemptionMonth = dtOtherSettings.Rows[0]["FBPCheckMonth"] == DBNull.Value ? "3" : dtOtherSettings.Rows[0]["FBPCheckMonth"].ToString();
            // Receives the Section 80D total from the employee row. If dtEmployee has several
            // rows, the last row's value is kept. It is later copied onto every Chapter VI-A
            // declaration row.
            decimal price = 0;

            #region Employee Basic Details
            Payroll.EmployeeITcomputationsheetDataTable dataTable1 = new Payroll.EmployeeITcomputationsheetDataTable();
            // One sheet row is built per employee row. Columns read with Convert and no DBNull
            // check must be non-null, because Convert.ToDecimal and Convert.ToDateTime throw
            // InvalidCastException on DBNull.
            foreach (System.Data.DataRow dr1 in dtEmployee.Rows)
            {
                Payroll.EmployeeITcomputationsheetRow Trow1 = dataTable1.NewEmployeeITcomputationsheetRow();
                Trow1.EmployeeId = Convert.ToString(dr1["EmployeeId"]);
                Trow1.EmployeeCode = Convert.ToString(dr1["EmployeeCode"]);
                Trow1.EmployeeName = Convert.ToString(dr1["EmployeeName"]);
                Trow1.Designation = Convert.ToString(dr1["Designation"]);
                Trow1.PANNo = Convert.ToString(dr1["PANNo"]);
                Trow1.Gender = Convert.ToString(dr1["Gender"]);
                // Dates are shown as dd-MMM-yyyy, for example 05-Jan-1990. The month text depends
                // on the current culture.
                Trow1.DOJ = Convert.ToDateTime(dr1["DOJ"]).ToString("dd-MMM-yyyy");
                Trow1.DOC = Convert.ToDateTime(dr1["DOC"]).ToString("dd-MMM-yyyy");
                Trow1.DOB = Convert.ToDateTime(dr1["DOB"]).ToString("dd-MMM-yyyy");
                Trow1.Location = Convert.ToString(dr1["Location"]);
                Trow1.TotalEmploymentTax = Convert.ToDecimal(dr1["TotalPTDeduction"]);
                Trow1.TaxableIncome = Convert.ToDecimal(dr1["TaxableIncome"]);
                Trow1.TotalTaxRefundableAmount = dr1["TotalTaxRefundableAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TotalTaxRefundableAmount"]);
                Trow1.CalculatedRawTax = Convert.ToDecimal(dr1["CalculatedRawTax"]);
                Trow1.RebateAmount = Convert.ToDecimal(dr1["RebateAmount"]);
                Trow1.TaxToBePaid = Convert.ToDecimal(dr1["TaxToBePaid"]);
                Trow1.TaxToBePaidRawTax = Convert.ToDecimal(dr1["TaxToBePaidRawTax"]);
                Trow1.TaxToBePaidSurcharge = Convert.ToDecimal(dr1["TaxToBePaidSurcharge"]);
                Trow1.TaxToBePaidEduCess = Convert.ToDecimal(dr1["TaxToBePaidEduCess"]);
                Trow1.TaxPaidTillDateRawTax = Convert.ToDecimal(dr1["TaxPaidTillDateRawTax"]);
                Trow1.StanderedDeductionAmount = dr1["StanderedDeductionAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["StanderedDeductionAmount"]);
                price = dr1["Section80DTotalDeducitibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["Section80DTotalDeducitibleAmount"]);
                Trow1.TaxPaidTillDateSurCharge = dr1["TaxPaidTillDateSurCharge"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TaxPaidTillDateSurCharge"]);
                Trow1.TaxPaidTillDateEduCess = Convert.ToDecimal(dr1["TaxPaidTillDateEduCess"]);
                Trow1.TaxPaidTillDateRawTaxPreviousEmployment = Convert.ToDecimal(dr1["TaxPaidTillDateRawTaxPreviousEmployment"]);
                Trow1.TaxPaidTillDateEduCessPreEmployment = Convert.ToDecimal(dr1["TaxPaidTillDateEducationCessPreEmployment"]);
                Trow1.TaxPaidTillDateSurChargePreEmployment = Convert.ToDecimal(dr1["TaxPaidTillDateSurChargePreEmployment"]);
                Trow1.BalancePayableRawTax = Convert.ToDecimal(dr1["BalancePayableRawTax"]);
                Trow1.GrossSalaryAandC = Convert.ToDecimal(dr1["GrossSalaryAandC"]);
                Trow1.IncomeAfterExemptionDLessEPlusF = Convert.ToDecimal(dr1["IncomeAfterExemptionDLessEPlusF"]);
                Trow1.IncomeAfterGLessH = Convert.ToDecimal(dr1["IncomeAfterGLessH"]);
                Trow1.IncomeAfterIPlusJ = Convert.ToDecimal(dr1["IncomeAfterIPlusJ"]);
                Trow1.OtherIncomeTotal = Convert.ToDecimal(dr1["OtherIncomeTotal"]);
                Trow1.TotalIncomePreviousEmployment = dr1["TotalIncomePreviousEmployment"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TotalIncomePreviousEmployment"]);
                Trow1.TotalPFPreviousEmployment = dr1["TotalPFPreviousEmployment"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TotalPFPreviousEmployment"]);
                Trow1.TotalPTPreviousEmployment = dr1["TotalPTPreviousEmployment"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TotalPTPreviousEmployment"]);
                dataTable1.AddEmployeeITcomputationsheetRow(Trow1);
            }
            #endregion
            #region Income From Other Source
            Payroll.EmployeeITcomputationOtherIncomeDataTable dataTable7 = new Payroll.EmployeeITcomputationOtherIncomeDataTable();
            int counter = 0;
            // Each source row is split into two other-income rows: one for the first name and
            // amount pair and one for the second. The amounts must be non-null.
            foreach (System.Data.DataRow dr6 in dtIncome_From_Other_Source.Rows)
            {
                #region Taxable Income
                counter++;
                Payroll.EmployeeITcomputationOtherIncomeRow monthlyTax = dataTable7.NewEmployeeITcomputationOtherIncomeRow();
                monthlyTax.OtherIncomeName = Convert.ToString(dr6["OtherIncome1Name"]);
                monthlyTax.OtherIncomeAmount = Convert.ToDecimal(dr6["OtherIncome1"]);
                dataTable7.AddEmployeeITcomputationOtherIncomeRow(monthlyTax);

                Payroll.EmployeeITcomputationOtherIncomeRow monthlyTax1 = dataTable7.NewEmployeeITcomputationOtherIncomeRow();
                monthlyTax1.OtherIncomeName = Convert.ToString(dr6["OtherIncome2Name"]);
                monthlyTax1.OtherIncomeAmount = Convert.ToDecimal(dr6["OtherIncome2"]);
                dataTable7.AddEmployeeITcomputationOtherIncomeRow(monthlyTax1);
                #endregion
            }
            #endregion
            #region Earnings
            Payroll.EmployeeITComputationEarningListDataTable dataTable2 = new Payroll.EmployeeITComputationEarningListDataTable();
            // Takes the distinct head ids from the structure. Heads 14 and the gratuity head are
            // then appended if absent, so that they get an earning row even when the structure
            // lacks them.
            DataTable dt_SS_HeadsId = dt_ss_ano.DefaultView.ToTable(true, new string[] { "SalaryHeadId" });
            if (dt_SS_HeadsId.Select("SalaryHeadId=14").Count() == 0)// Leave Encashment
                dt_SS_HeadsId.Rows.Add(14);

            MasterCompanyManagement objMasterManagement = new MasterCompanyManagement();
            MasterCompany objMasterCOmanyDetails = objMasterManagement.GetMasterCompanyDetails();
            // A value of zero or less means no gratuity head is configured, and nothing is
            // appended.
            int GratuitySalaryHeadId = objMasterCOmanyDetails.GratuitySalaryHeadId;

            if (GratuitySalaryHeadId > 0 && dt_SS_HeadsId.Select("SalaryHeadId=" + GratuitySalaryHeadId.ToString()).Count() == 0) //Gratuity
                dt_SS_HeadsId.Rows.Add(GratuitySalaryHeadId);

            DataTable dt_ss_heads = dtAdditionalEarningHeads.DefaultView.ToTable(true, new string[] { "AdditionalEarningId" });

            // Builds one earning row per head. The row's month columns are filled by the inner
            // month loop, either from actual payroll data or from a projection.
            foreach (System.Data.DataRow dr1 in dt_SS_HeadsId.Rows)
            {
                DateTime TaxMonth;
                DateTime FinalMonth;
                TaxMonth = BeginMonth;
                FinalMonth = EndMonth;
                // Convert.ToInt16 throws OverflowException for ids above 32767.
                int start = Convert.ToInt16(dr1["SalaryHeadId"]);
                // Heads 15 and 0 never get an earning row.
                if (start == 15 || start == 0)
                    continue;
                AssignSalaryHeadsManagement objSalaryHeadAssign = new AssignSalaryHeadsManagement();
                // A head flagged as TDS-ref-none in BeginMonth is skipped for the whole range. The
                // check is not repeated for later months.
                bool IsTDSRefNone = objSalaryHeadAssign.IsTDSRefNone(BeginMonth.ToString("yyyy-MM-dd"), start, objEmployee.SalaryStructureId);
                if (IsTDSRefNone)//TDSRefNone
                    continue;
                bool IncludeIntotal = objSalaryHeadAssign.IsIncludeInCTCOnlyComponent(start);
                if (IncludeIntotal)
                    continue;
                Payroll.EmployeeITComputationEarningListRow monthly = dataTable2.NewEmployeeITComputationEarningListRow();
                // The head must exist in dtAllSalaryHeads, or indexing the empty Select result
                // throws IndexOutOfRangeException.
                DataRow dr_head = dtAllSalaryHeads.Select("SalaryHeadId=" + start.ToString())[0];
                monthly.PayItems = dr_head["SalaryHeadPrintName"].ToString();
                bool IsFBP = Convert.ToBoolean(dr_head["IsFBP"]);
                string strsalaryHeadValue = Convert.ToString(dr_head["SalaryHeadName"]);
                // A DBNull in any of these flag columns is read as false.
                bool IsProfSubmissionRequired = dr_head["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(dr_head["IsProfSubmissionRequired"]);
                bool IsPayRemainingAmountTaxableAtEnd = dr_head["IsPayRemainingAmountTaxableAtEnd"] != DBNull.Value && Convert.ToBoolean(dr_head["IsPayRemainingAmountTaxableAtEnd"]);
                bool IsAcceptDeclaration = dr_head["IsAcceptDeclaration"] != DBNull.Value && Convert.ToBoolean(dr_head["IsAcceptDeclaration"]);
                decimal MonthTotalAmount = 0;
                MonthTotalAmount = 0;
                DateTime LastDate;
                LastDate = TaxMonth;
                // Walks the months inclusively, one AddMonths(1) at a time. Every path through the
                // body advances TaxMonth, either before a continue or at the bottom, so the loop
                // always ends.
                while (TaxMonth <= FinalMonth)
                {
                    // The TDS reference is looked up per month, so a head can be skipped in some
                    // months and included in others. Months with reference 1 are skipped.
                    int TDSRef = objSalaryHeadAssign.GetTDSRef(TaxMonth.ToString("yyyy-MM-dd"), objEmployee.SalaryStructureId, start);
                    bool IsPrecondition = objSalaryHeadAssign.IsPreRequisiteComponent(TDSRef);
                    if (TDSRef == 1)
                    {
                        TaxMonth = TaxMonth.AddMonths(1);
                        continue;
                    }
                    // This cap is reset every month. It is only replaced when the head accepts
                    // declarations and dtExcessMConv has a declared amount for it. It limits
                    // approved proof amounts below.
                    decimal UpperLimitIfApproved = 150000000;

                    bool ConsiderManual = objSalaryHeadAssign.IsManulAndNotCarryForward(TaxMonth.ToString("yyyy-MM-dd"), start, objEmployee.SalaryStructureId);
                    bool IsVaildSS = objSalaryHeadAssign.IsSalaryHeadValid(TaxMonth.ToString("yyyy-MM-dd"), start, objEmployee.SalaryStructureId);
                    // A head that is not valid in the structure for this month is skipped. Heads
                    // 14 and the gratuity head are exempt from this check.
                    if (!IsVaildSS && start != 14 && start != GratuitySalaryHeadId)
                    {
                        TaxMonth = TaxMonth.AddMonths(1);
                        continue;
                    }
                    if (IsAcceptDeclaration)
                    {
                        DataRow[] dr_declara = dtExcessMConv.Select("SalaryHeadId='" + start.ToString() + "'");
                        DataRow dr_decla = dr_declara.FirstOrDefault();
                        if (dr_decla != null)
                            UpperLimitIfApproved = Convert.ToDecimal(dr_decla["SalaryHeadAmount"]);

                    }
                    // A month before SalaryCalculateFrom or after DOR is skipped only when it is
                    // also after LastProcessedMonth. Months already processed keep their actual
                    // figures even outside those dates.
                    if (TaxMonth < objEmployee.SalaryCalculateFrom || TaxMonth > objEmployee.DOR)
                    {
                        if (TaxMonth > LastProcessedMonth)
                        {
                            TaxMonth = TaxMonth.AddMonths(1);
                            continue;
                        }
                    }
                    // Three sources describe the actual amount for the month: a positive
                    // month-wise salary row, an FBP arrear row and an FBP payout row. If any one
                    // exists, the month counts as actual data.
                    DataRow dr2 = dtMonthWiseIncome.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadAmount>0 and  SalaryHeadId=" + start.ToString()).FirstOrDefault();
                    DataRow dr32 = dtFBP_Arrear.Select("ArrearEarnedMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + start.ToString()).FirstOrDefault();
                    DataRow dr3 = dtFBP_PayOut.Select("PayrollMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + start.ToString()).FirstOrDefault();
                    if (dr2 != null || dr32 != null || dr3 != null)
                    {
                        // LastDate remembers the latest month with actual data. Projections later
                        // take their fixed amount from that month.
                        LastDate = TaxMonth;
                        // A payout row takes precedence over the other two sources.
                        // Convert.ToInt64 rounds to the nearest whole number with ties to even, so
                        // 1234.5 becomes 1234 and 1235.5 becomes 1236.
                        if (dr3 != null)
                            MonthTotalAmount = Convert.ToInt64(Convert.ToDecimal(dr3["SalaryHeadAmount"]));
                        else
                        {
                            if (dr2 != null)
                                MonthTotalAmount = Convert.ToDecimal(dr2["SalaryHeadAmount"]);
                            // The arrear is added to the month-wise amount before rounding. For
                            // example, 1500.40 plus 99.30 gives 1599.70, which rounds to 1600.
                            if (dr32 != null)
                                MonthTotalAmount = Convert.ToInt64(MonthTotalAmount + Convert.ToDecimal(dr32["ArrearAmount"]));
                        }
                        // All approved proofs paid in this month are summed and capped at
                        // UpperLimitIfApproved. For example, proofs of 800 and 700 with a cap of
                        // 1200 add 1200.
                        DataRow[] dr = dtMonthlyProofAmt.Select("SalaryHeadId='" + start.ToString() + "' and PaidInMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "' and IsApproved=1");
                        decimal proofamt = 0;
                        foreach (DataRow R1 in dr)
                        {
                            proofamt += Convert.ToDecimal(R1["SubmittedProffAmount"]);
                        }
                        if (proofamt > UpperLimitIfApproved)
                            proofamt = UpperLimitIfApproved;
                        MonthTotalAmount = MonthTotalAmount + proofamt;
                        monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = MonthTotalAmount;
                    }
                    else
                    {
                        // With no actual data, heads 2, 14, 15 and 22 and prerequisite components
                        // get no projected value for the month.
                        if (start == 2 || start == 14 || start == 15 || start == 22 || IsPrecondition)
                        {
                            TaxMonth = TaxMonth.AddMonths(1);
                            continue;
                        }
                        // Manual heads that are not carried forward, and not flagged
                        // pay-remaining-at-end, project the fixed amount recorded for LastDate.
                        // This happens only for months after LastProcessedMonth and only outside
                        // proof mode.
                        if (!IsPayRemainingAmountTaxableAtEnd && ConsiderManual)
                        {
                            DataRow ds14 = dtAllCompanyFixedIncome.Select("SalaryMonthYear='" + LastDate.ToString("yyyy-MM-dd") + "' and " + "SalaryHeadId=" + start.ToString()).FirstOrDefault();
                            if (ds14 != null && !CheckProofSubmission)
                            {
                                if (TaxMonth > LastProcessedMonth)
                                {
                                    MonthTotalAmount = Convert.ToDecimal(ds14["SalaryHeadAmount"]);
                                    monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = MonthTotalAmount;
                                }
                            }
                        }
                        else
                        {
                            // Outside proof mode, a projection is chosen in this order: approved
                            // proofs for FBP pay-remaining heads, then the RCMF amount for the
                            // month, then the single-column FBP amount for the month, then the
                            // latest single-column FBP amount anywhere in the range.
                            if (!CheckProofSubmission)
                            {
                                DataRow ds11 = dtMonthlyRCMFDetails.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and " + "SalaryHeadName='" + strsalaryHeadValue + "'").FirstOrDefault();
                                DataRow ds13 = dtSignleColumAmount.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + strsalaryHeadValue + "'").FirstOrDefault();
                                // Sorting SalaryMonthYear descending makes FirstOrDefault return
                                // the latest month in BeginMonth to EndMonth for this head name.
                                DataRow ds15 = dtSignleColumAmount.Select("SalaryMonthYear>='" + BeginMonth.ToString("yyyy-MM-dd") + "' and SalaryMonthYear<='" + EndMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + strsalaryHeadValue + "'", "SalaryMonthYear Desc").FirstOrDefault();
                                DataRow[] dr_reim = dtMonthlyProofAmt.Select("SalaryHeadId='" + start.ToString() + "' and PaidInMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "' and IsApproved=1");
                                // FBP heads that pay the remaining amount at the end show only
                                // their approved, capped proofs for the month, which is zero when
                                // there are none.
                                if (IsFBP && IsPayRemainingAmountTaxableAtEnd)
                                {
                                    decimal proofamt = 0;
                                    foreach (DataRow R1 in dr_reim)
                                    {
                                        proofamt += Convert.ToDecimal(R1["SubmittedProffAmount"]);
                                    }
                                    if (proofamt > UpperLimitIfApproved)
                                        proofamt = UpperLimitIfApproved;
                                    monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = proofamt;
                                }
                                else if (ds11 != null)
                                {
                                    decimal Amount = Convert.ToDecimal(ds11["SalaryHeadAmount"]);
                                    MonthTotalAmount = MonthTotalAmount + Amount;
                                    // The arrear is added into the running amount, but only the
                                    // RCMF amount itself is written into the month column.
                                    if (dr32 != null)
                                        MonthTotalAmount = Convert.ToInt64(MonthTotalAmount + Convert.ToDecimal(dr32["ArrearAmount"]));
                                    monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = Amount;
                                }
                                else if (ds13 != null)
                                {
                                    decimal Amount = Convert.ToDecimal(ds13["FBPAmount"]);
                                    MonthTotalAmount = MonthTotalAmount + Amount;
                                    monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = Amount;
                                }
                                else if (ds15 != null)
                                {
                                    decimal Amount = Convert.ToDecimal(ds15["FBPAmount"]);
                                    MonthTotalAmount = MonthTotalAmount + Amount;
                                    monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = Amount;
                                }
                            }
                            else
                            {
                                // In proof mode the projected month shows only that month's
                                // approved proofs, capped, and zero when none exist.
                                DataRow[] dr_pro1 = dtMonthlyProofAmt.Select("SalaryHeadId='" + start.ToString() + "' and PaidInMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "' and IsApproved=1");
                                decimal proofamt = 0;
                                foreach (DataRow R1 in dr_pro1)
                                {
                                    proofamt += Convert.ToDecimal(R1["SubmittedProffAmount"]);
                                }
                                if (proofamt > UpperLimitIfApproved)
                                    proofamt = UpperLimitIfApproved;
                                monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = proofamt;
                            }
                        }
                    }
                    TaxMonth = TaxMonth.AddMonths(1);
                }
                // Total is stored as text, using the current culture's number formatting.
                monthly.Total = MonthTotalAmount.ToString();
                dataTable2.Rows.Add(monthly);
            }
            #endregion
            #region Additional Earnings

            // Builds one row per distinct additional earning id. The row is added only for taxable
            // or one-time-taxable earnings. Rows for other earnings are created and then
            // discarded.
            foreach (System.Data.DataRow dr1 in dt_ss_heads.Rows)
            {
                DateTime TaxMonth;
                DateTime FinalMonth;
                TaxMonth = BeginMonth;
                FinalMonth = EndMonth;
                int start = Convert.ToInt16(dr1["AdditionalEarningId"]);
                Payroll.EmployeeITComputationEarningListRow monthly = dataTable2.NewEmployeeITComputationEarningListRow();
                // The id must exist in dtAdditionalEarning, or indexing the empty Select result
                // throws.
                DataRow dr_head = dtAdditionalEarning.Select("AdditionalEarningId=" + start.ToString())[0];
                monthly.PayItems = dr_head["AdditionalEarningName"].ToString();
                bool IsTaxable = dr_head["IsTaxable"] != DBNull.Value && Convert.ToBoolean(dr_head["IsTaxable"]);
                bool IsOneTimeTaxable = dr_head["IsOneTimeTaxable"] != DBNull.Value && Convert.ToBoolean(dr_head["IsOneTimeTaxable"]);
                decimal AddEarning = 0;
                AddEarning = 0;
                if (IsTaxable || IsOneTimeTaxable)
                {
                    while (TaxMonth <= FinalMonth)
                    {
                        if (TaxMonth < objEmployee.SalaryCalculateFrom || TaxMonth > objEmployee.DOR)
                        {
                            if (TaxMonth > LastProcessedMonth)
                            {
                                TaxMonth = TaxMonth.AddMonths(1);
                                continue;
                            }
                        }
                        // Only actual recorded amounts count here, with no projection. Total is
                        // their sum: 5000 in Jun plus 3000 in Dec gives "8000".
                        DataRow dr2 = dtAdditionalEarningHeads.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and AdditionalEarningId=" + start.ToString()).FirstOrDefault();
                        if (dr2 != null)
                        {
                            decimal Amount = Convert.ToDecimal(dr2["Amount"]);
                            AddEarning += Amount;
                            monthly[TaxMonth.ToString("MMM") + "MonthEarnings"] = Amount;
                        }

                        TaxMonth = TaxMonth.AddMonths(1);
                    }
                    monthly.Total = AddEarning.ToString();
                    dataTable2.Rows.Add(monthly);
                }

            }
            #endregion
            #region Monthly Deductions
            Payroll.EmployeeITcomputationDeductionListDataTable dataTable3 = new Payroll.EmployeeITcomputationDeductionListDataTable();
            // Builds one deduction row for each of the five summary fields, in order: PF,
            // voluntary PF, ESI, PT and tax deducted. PayItems stays unset when no month yields a
            // value.
            for (int deduction = 1; deduction <= 5; deduction++)
            {
                string fieldName = "";
                if (deduction == 1)
                    fieldName = "EmployeePFAmount";
                else if (deduction == 2)
                    fieldName = "EmployeeVolPFAmount";
                else if (deduction == 3)
                    fieldName = "EmpESIAmount";
                else if (deduction == 4)
                    fieldName = "PTAmount";
                else if (deduction == 5)
                    fieldName = "TotTaxDeducted";
                DateTime TaxMonth;
                DateTime FinalMonth;
                TaxMonth = BeginMonth;
                FinalMonth = EndMonth;
                Payroll.EmployeeITcomputationDeductionListRow monthly6 = dataTable3.NewEmployeeITcomputationDeductionListRow();
                decimal TotalAmount;
                TotalAmount = 0;
                DateTime LastDate;
                LastDate = TaxMonth;

                while (TaxMonth <= FinalMonth)
                {
                    if (TaxMonth < objEmployee.SalaryCalculateFrom || TaxMonth > objEmployee.DOR)
                    {
                        if (TaxMonth > LastProcessedMonth)
                        {
                            TaxMonth = TaxMonth.AddMonths(1);
                            continue;
                        }
                    }
                    // An income-tax summary row for the month supplies the actual deduction. A
                    // DBNull field counts as 0.
                    DataRow dr_pro = dtEmployeeMonthlyIncomeTaxSummary.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                    DataRow dr32 = dtFBP_Arrear.Select("ArrearEarnedMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "'").FirstOrDefault();

                    if (dr_pro != null)
                    {
                        LastDate = TaxMonth;
                        TotalAmount = dr_pro[fieldName] == DBNull.Value ? 0 : Convert.ToDecimal(dr_pro[fieldName]);
                        monthly6[TaxMonth.ToString("MMM") + "MonthDeduction"] = TotalAmount;
                        monthly6.PayItems = fieldName;
                    }
                    else
                    {

                        // A month with no summary row but with an FBP arrear row is left blank,
                        // not projected.
                        if (dr32 != null)
                        {
                            TaxMonth = TaxMonth.AddMonths(1);
                            continue;
                        }
                        // Loads the employee's theoretical fixed earning rates for the range,
                        // excluding head 22, newest month first. Dates are delimited with # as the
                        // query dialect expects.
                        string str_MonthList = "SELECT PRoll_SalaryStructureHeads.SalaryHeadId,SalaryHeadName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryStructureHeads.PFPercentage, PRoll_SalaryStructureHeads.IsPFDependOn, PRoll_SalaryStructureHeads.IsESICDependOn, PRoll_SalaryStructureHeads.ESICPercentage, PRoll_SalaryStructureHeads.IsPTDependOn,PRoll_SalaryStructureHeads.IsVolPFDependOn, PRoll_SalaryStructureHeads.CalcType, PRoll_SalaryStructureHeads.FormulaId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear,TDSExemptionReferenceId FROM PRoll_SalaryHeads INNER JOIN (PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId " +
                            " where EmployeeId = " + objEmployee.EmployeeId.ToString() + " and SalaryMonthYear between  #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "# and SalaryStructureId=" + objEmployee.SalaryStructureId.ToString() + "  and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in (22) order by SalaryMonthYear desc";
                        DataTable dt_MonthList = new DataTable();
                        SmartOfficePayroll_FillDataTable(str_MonthList, "", dt_MonthList);
                        DataTable dtSap = new DataTable();
                        // Because the rows are ordered newest first, the first month that
                        // IsMonthExists accepts is the latest such month. All of that month's rows
                        // become the fallback structure dtSap, and the loop stops there.
                        foreach (DataRow dr in dt_MonthList.Rows)  // Get Actual Salary structure 
                        {
                            string SalMonth = Convert.ToDateTime(dr["SalaryMonthYear"]).ToString("yyyy-MM-dd");
                            PRoll_MonthManagement objProrollMonth = new PRoll_MonthManagement();
                            bool iscl = objProrollMonth.IsMonthExists(SalMonth);
                            if (!iscl)
                                continue;
                            DataRow[] dr1 = dt_MonthList.Select("SalaryMonthYear='" + SalMonth + "'");
                            if (dr1.Length > 0)
                                dtSap = dr1.CopyToDataTable();
                            break;
                        }
                        DataTable dt_sp = new DataTable();
                        // Rates for the month itself are preferred. Only when the month has none
                        // does the latest valid month's structure stand in.
                        DataRow[] dr13 = dt_MonthList.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "'");
                        if (dr13.Length > 0)
                            dt_sp = dr13.CopyToDataTable();
                        if (dt_sp.Rows.Count == 0)
                        {
                            dt_sp = new DataTable();
                            dt_sp = dtSap;
                        }

                        // TotTaxDeducted is never projected, so unprocessed months stay empty for
                        // that row.
                        if (dt_sp.Rows.Count > 0 && fieldName != "TotTaxDeducted")
                        {
                            RepotManagement objRM = new RepotManagement();
                            // Of the four returned values, only Item1 (PF) and Item4 (voluntary
                            // PF) are used. PT and ESI are computed on every pass, but each is
                            // written only into its own row.
                            Tuple<decimal, decimal, decimal, decimal> pfamt = objRM.CalculatePFAndVolPF(TaxMonth.ToString("yyyy-MM-dd"), objEmployee.EmployeeId.ToString(), dt_sp, objCimpanyDetails.PFGroupId, objEmployee.IsZeroPension, difference, objEmployee.ISPFNo);
                            decimal PF = pfamt.Item1;
                            decimal VPF = pfamt.Item4;
                            decimal PT = objRM.CalculatePT(TaxMonth.ToString("yyyy-MM-dd"), objEmployee.EmployeeId.ToString(), dt_sp, objEmployee.IsZeroPension, objCimpanyDetails.PTGroupId, objEmployee.Gender);
                            Tuple<decimal, decimal> employeeESI = objRM.CalculateESI(Convert.ToDateTime(TaxMonth).ToString("yyyy-MM-dd"), objEmployee.EmployeeId.ToString(), dt_sp, objCimpanyDetails.ESIGroupId);
                            if (fieldName == "EmployeePFAmount")
                                monthly6[TaxMonth.ToString("MMM") + "MonthDeduction"] = PF;
                            if (fieldName == "EmployeeVolPFAmount")
                                monthly6[TaxMonth.ToString("MMM") + "MonthDeduction"] = VPF;
                            else if (fieldName == "EmpESIAmount")
                                monthly6[TaxMonth.ToString("MMM") + "MonthDeduction"] = employeeESI.Item1;
                            else if (fieldName == "PTAmount")
                                monthly6[TaxMonth.ToString("MMM") + "MonthDeduction"] = PT;
                            monthly6.PayItems = fieldName;
                        }
                    }
                    TaxMonth = TaxMonth.AddMonths(1);
                }
                monthly6.Total = TotalAmount.ToString();
                dataTable3.Rows.Add(monthly6);
            }
            #endregion
            #region Exemptions
            // Builds one exemption row per distinct salary head name in the RCMF details. The head
            // id is resolved from the name.
            Payroll.EmployeeITComputationExemptionDataTable dataTable4 = new Payroll.EmployeeITComputationExemptionDataTable();
            DataTable dtStrcture = dtMonthlyRCMFDetails.DefaultView.ToTable(true, new string[] { "SalaryHeadName" });
            int SalaryStructureId = 0;
            int EmployeeID = objEmployee.EmployeeId;
            foreach (System.Data.DataRow dr1 in dtStrcture.Rows)
            {
                decimal TotalAmount = 0;
                DateTime TaxMonth;
                DateTime FinalMonth;
                TaxMonth = BeginMonth;
                FinalMonth = EndMonth;
                DateTime LastDate = TaxMonth;
                SalaryHeadManagement salhead = new SalaryHeadManagement();
                string salheadname = dr1["SalaryHeadName"].ToString();
                int SalaryHeadId = salhead.GetSalaryHeadIdBySalaryHeadName(salheadname);
                SalaryHead md = salhead.GetSalaryHeadDetails(SalaryHeadId);
                bool IsProfSubmissionRequired = false;
                bool IsAcceptDeclaration = false;
                // The structure id is fetched by employee id for the per-month head lookup.
                // ConsiderManual below still uses objEmployee.SalaryStructureId.
                SalaryStructureId = objEmp.GetSalaryStructureIdByEmployeeId(EmployeeID);
                // TempAmount sums capped amounts in proof mode. TempTotalAmount sums paid FBP
                // amounts with arrears. Temp sums paid amounts for FBP pay-remaining heads. Each
                // is used to bound or replace the exemption after the loop.
                decimal TempAmount = 0;
                decimal TempTotalAmount = 0;
                decimal Temp = 0;
                while (TaxMonth <= FinalMonth)
                {
                    if (TaxMonth < objEmployee.SalaryCalculateFrom || TaxMonth > objEmployee.DOR)
                    {
                        if (TaxMonth > LastProcessedMonth)
                        {
                            TaxMonth = TaxMonth.AddMonths(1);
                            continue;
                        }
                    }
                    DataTable dt_ss = objEmp.GetSalaryStructureHeadsDataTable(SalaryStructureId, TaxMonth.ToString("yyyy-MM-dd"), true);
                    decimal UpperLimit = 0;
                    // UpperLimit is the head's non-taxable limit in this month's structure. It
                    // stays 0 when the head is not in the structure, and 0 disables the capping
                    // below.
                    DataRow dr_ss = dt_ss.Select("SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                    if (dr_ss != null)
                    {
                        UpperLimit = Convert.ToDecimal(dr_ss["NonTaxableUpperLimit"]);
                    }
                    DataRow dr2 = dtMonthlyRCMFDetails.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                    DataRow dr32 = dtFBP_Arrear.Select("ArrearEarnedMonth='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                    // When no RCMF row exists for the month, the monthly salary head amount is
                    // used as the paid amount.
                    if (dr2 == null)
                        dr2 = dtMonthlySalaryHeadAmount.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                    decimal Amount = 0;
                    decimal Amt = 0;
                    // Example: 1800 paid plus a 200 arrear gives 2000. With an UpperLimit of 1600,
                    // Amt becomes 1600.
                    if (dr2 != null && UpperLimit > 0)
                    {
                        Amount = Convert.ToDecimal(dr2["SalaryHeadAmount"]);
                        decimal FBP_Arrear = 0;
                        if (dr32 != null)
                            FBP_Arrear = Convert.ToDecimal(dr32["ArrearAmount"]);
                        Amount = Convert.ToInt64(Amount + FBP_Arrear);
                        Amt = Amount > UpperLimit ? UpperLimit : Amount;
                    }

                    DataRow dr_pro1 = dtSignleColumAmount.Select("SalaryMonthYear='" + TaxMonth.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                    DataRow dr_ss_head = dtAllSalaryHeads.Select("SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                    if (dr_ss_head != null)
                    {
                        IsProfSubmissionRequired = dr_ss_head["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(dr_ss_head["IsProfSubmissionRequired"]);
                        IsAcceptDeclaration = dr_ss_head["IsAcceptDeclaration"] != DBNull.Value && Convert.ToBoolean(dr_ss_head["IsAcceptDeclaration"]);
                        // Proof and declaration rules apply only to FBP heads. For any other head
                        // both flags are forced to false.
                        if (!Convert.ToBoolean(dr_ss_head["IsFBP"]))
                        {
                            IsProfSubmissionRequired = false;
                            IsAcceptDeclaration = false;
                        }

                    }
                    decimal AmPro = 0;
                    if (dr_pro1 != null)
                        AmPro = Convert.ToDecimal(dr_pro1["FBPAmount"]);
                    AssignSalaryHeadsManagement objSalaryHeadAssign = new AssignSalaryHeadsManagement();
                    bool ConsiderManual = objSalaryHeadAssign.IsManulAndNotCarryForward(TaxMonth.ToString("yyyy-MM-dd"), SalaryHeadId, objEmployee.SalaryStructureId);
                    // A paid amount exists for the month, so it counts toward the exemption,
                    // either as a capped amount in proof mode or as a running total otherwise.
                    if (dr2 != null)
                    {
                        decimal FBP_Arrear = 0;
                        decimal FbpAmount = Convert.ToDecimal(dr2["SalaryHeadAmount"]);
                        if (dr32 != null)
                            FBP_Arrear = Convert.ToDecimal(dr32["ArrearAmount"]);
                        FbpAmount = Convert.ToInt64(FbpAmount + FBP_Arrear);
                        AmPro = AmPro + FBP_Arrear;
                        TempTotalAmount = TempTotalAmount + FbpAmount;
                        if (CheckProofSubmission && IsProfSubmissionRequired)
                        {
                            // The financial year runs from 01-Apr of TaxableYear to 31-Mar of the
                            // next year, compared as yyyy-MM-dd strings. TaxableYear must be a
                            // year number, or Convert.ToInt16 throws.
                            int YearName = Convert.ToInt16(TaxableYear);
                            string FinalStart = YearName.ToString() + "-04-01";
                            string FinalEnd = (YearName + 1).ToString() + "-03-31";
                            DataRow[] dr_pro = dtMonthlyProofAmt.Select("SalaryHeadName='" + salheadname + "' and InvoiceDate>='" + FinalStart + "' and InvoiceDate<='" + FinalEnd + "' and IsApproved=1");
                            if (dr_pro.Length > 0)
                            {
                                FbpAmount = Convert.ToDecimal(dr_pro.CopyToDataTable().Compute("SUM(SubmittedProffAmount)", string.Empty));
                            }
                            if (Amt != 0)
                                TempAmount += Amt;
                        }
                        else
                        {
                            // The paid amount is limited to the single-column FBP amount when that
                            // amount is positive. The capped Amt is used when nonzero. Example:
                            // FbpAmount 2000, AmPro 1500, Amt 0 adds 1500.
                            if (FbpAmount > AmPro && AmPro > 0)
                                FbpAmount = AmPro;

                            if (Amt != 0)
                                TotalAmount += Amt;
                            else
                                TotalAmount += FbpAmount;

                            // LastDate moves only on months with paid data outside proof mode.
                            // Later projected months read their FBP amount from this month.
                            LastDate = TaxMonth;
                        }
                    }
                    else
                    {
                        // Unpaid months are projected, except in proof mode for heads that need
                        // proof.
                        if (!CheckProofSubmission || !IsProfSubmissionRequired)
                        {
                            decimal FbpAmount = 0;
                            // The projection first reads the FBP month-wise amount stored for
                            // LastDate. If that is 0, it falls back to the fixed company income
                            // for LastDate, and only for manual, non-carry-forward heads.
                            string strFBPMonthWise = "select FBPAmount from PRoll_EmployeeFBPMonthWise where EmployeeId=" + EmployeeID.ToString() + " and SalaryMonthYear=#" + LastDate.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + SalaryHeadId.ToString();
                            FbpAmount = SmartOfficePayroll_ExecuteScalarDecimal(strFBPMonthWise);
                            if (FbpAmount == 0)
                            {
                                DataRow dr_sal = dtAllSalaryHeads.Select("SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                                if (dr_sal != null)
                                {
                                    string str_SalaryHead = dr_sal["SalaryHeadId"].ToString();
                                    DataRow dr_fixed = dtAllCompanyFixedIncome.Select("SalaryMonthYear='" + LastDate.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + str_SalaryHead).FirstOrDefault();
                                    if (dr_fixed != null && ConsiderManual)
                                        FbpAmount = Convert.ToDecimal(dr_fixed["SalaryHeadAmount"]);
                                }

                            }

                            // The projection is capped at UpperLimit only when a positive limit
                            // exists.
                            if (FbpAmount > UpperLimit && UpperLimit > 0)
                                FbpAmount = UpperLimit;
                            TotalAmount += FbpAmount;
                        }
                    }

                    SalaryHead ByPassCal = salhead.GetSalaryHeadDetails(SalaryHeadId);
                    // FBP pay-remaining heads also total their paid amounts plus arrears into
                    // Temp. Temp becomes the exemption in proof mode.
                    if (ByPassCal.IsPayRemainingAmountTaxableAtEnd && ByPassCal.IsFBP)
                    {
                        decimal FBP_Arrear = 0;
                        if (dr32 != null)
                            FBP_Arrear = Convert.ToDecimal(dr32["ArrearAmount"]);
                        if (dr2 != null)
                            Temp = Convert.ToInt64(Temp + Convert.ToDecimal(dr2["SalaryHeadAmount"]) + FBP_Arrear);
                    }
                    TaxMonth = TaxMonth.AddMonths(1);
                }
                Payroll.EmployeeITComputationExemptionRow ref1 = dataTable4.NewEmployeeITComputationExemptionRow();
                ref1.ExemptionName = salheadname;

                // Head 14 and the gratuity head are shown under fixed section names, not the head
                // name.
                if (SalaryHeadId == 14)
                    ref1.ExemptionName = "Section 10 (10AA) – Earned leave encashment on retirement";

                if (SalaryHeadId == GratuitySalaryHeadId)
                    ref1.ExemptionName = "Section 10 (10) – Death-cum-retirement gratuity received.";

                // Outside proof mode, FBP pay-remaining heads are exempted by the sum of approved
                // proofs with invoice dates in the financial year. For example, TaxableYear "2023"
                // covers 2023-04-01 to 2024-03-31.
                if (!CheckProofSubmission && md.IsPayRemainingAmountTaxableAtEnd && md.IsFBP)
                {
                    int YearName = Convert.ToInt16(TaxableYear);
                    string FinalStart = YearName.ToString() + "-04-01";
                    string FinalEnd = (YearName + 1).ToString() + "-03-31";
                    DataRow[] dr_pro1 = dtMonthlyProofAmt.Select("SalaryHeadName='" + salheadname + "' and InvoiceDate>='" + FinalStart + "' and InvoiceDate<='" + FinalEnd + "' and IsApproved=1");

                    decimal TotalPaid = 0;
                    foreach (DataRow R1 in dr_pro1)
                    {
                        TotalPaid += Convert.ToDecimal(R1["SubmittedProffAmount"]);
                    }

                    ref1.ExemptionAmount = TotalPaid;
                }
                else if (TempAmount != 0)
                {
                    if (TotalAmount > TempAmount)
                        ref1.ExemptionAmount = TempAmount;
                    else
                        ref1.ExemptionAmount = TotalAmount;
                }
                else
                {
                    // In proof mode with proof required, the exemption cannot exceed the amount
                    // actually paid over the range.
                    if (CheckProofSubmission && IsProfSubmissionRequired && TotalAmount > TempTotalAmount)
                        TotalAmount = TempTotalAmount;
                    ref1.ExemptionAmount = TotalAmount;
                }

                // For heads other than 14 and gratuity, a declared amount overrides the exemption
                // when the head accepts declarations. The result is the smaller of the declared
                // amount and TotalAmount.
                if (SalaryHeadId != 14 && SalaryHeadId != GratuitySalaryHeadId)
                {
                    DataRow dr_l = dtExcessMConv.Select("SalaryHeadName='" + salheadname + "'").FirstOrDefault();
                    if (dr_l != null && IsAcceptDeclaration)
                    {
                        ref1.ExemptionName = salheadname;
                        ref1.ExemptionAmount = Convert.ToDecimal(dr_l["SalaryHeadAmount"]);
                        decimal Lamt = Convert.ToDecimal(dr_l["SalaryHeadAmount"]);
                        if (Lamt > TotalAmount)
                            ref1.ExemptionAmount = TotalAmount;
                        // In proof mode the declared value is replaced by the year's approved
                        // proofs. These are capped first at the declared amount and then at
                        // TempTotalAmount. The result is 0 when there are no proofs.
                        if (CheckProofSubmission && IsProfSubmissionRequired)
                        {
                            // The year range here comes from TaxMonth, which is one month past
                            // EndMonth after the loop, and not from TaxableYear. For example, an
                            // EndMonth of 01-Mar-2024 gives 01-Apr-2023 to 31-Mar-2024.
                            string FinalStart = (TaxMonth.Year - 1).ToString() + "-04-01";
                            string FinalEnd = TaxMonth.Year.ToString() + "-03-31";
                            ref1.ExemptionAmount = 0;
                            DataRow[] dr = dtMonthlyProofAmt.Select("SalaryHeadName='" + salheadname + "' and InvoiceDate>='" + FinalStart + "' and InvoiceDate<='" + FinalEnd + "' and IsApproved=1");
                            if (dr.Length > 0)
                            {
                                decimal ConveyanceAmt = Convert.ToDecimal(dr.CopyToDataTable().Compute("SUM(SubmittedProffAmount)", string.Empty));
                                if (ConveyanceAmt > Lamt)
                                    ConveyanceAmt = Lamt;
                                ref1.ExemptionAmount = ConveyanceAmt;
                                if (CheckProofSubmission && IsProfSubmissionRequired && ConveyanceAmt > TempTotalAmount)
                                    ref1.ExemptionAmount = TempTotalAmount;
                            }
                        }
                    }

                    // This block runs last, so in proof mode it overrides everything above. The
                    // exemption becomes Temp or, when Temp is 0, the yearly actual amount stored
                    // for the financial year. It is 0 if neither exists.
                    if (CheckProofSubmission && IsProfSubmissionRequired)
                    {
                        if (Temp > 0)
                            ref1.ExemptionAmount = Temp;
                        else
                        {
                            int FinancialYear;
                            // If TaxableYear does not parse, TryParse leaves FinancialYear at 0,
                            // and the query looks up financial year 0.
                            int.TryParse(TaxableYear, out FinancialYear);
                            decimal Amt_SubmissionA = SmartOfficePayroll_ExecuteScalarDecimal("select YearlyActualAmount from PRoll_EmployeeFBPMonthly where EmployeeId=" + EmployeeID.ToString() + "  and SalaryHeadId=" + SalaryHeadId.ToString() + " and FinancialYear=" + FinancialYear.ToString());
                            if (Amt_SubmissionA > 0)
                                Temp = Amt_SubmissionA;
                        }
                        ref1.ExemptionAmount = Temp;
                    }
                }
                dataTable4.AddEmployeeITComputationExemptionRow(ref1);
            }

            #endregion
            #region Other Calcualtion
            Payroll.EmployeeITcomputationIncomeFromPreviousEmployerDataTable dataTablePreviousIncome = new Payroll.EmployeeITcomputationIncomeFromPreviousEmployerDataTable();
            Payroll.EmployeeITcomputationDeclarationDataTable dataTabledeclaration = new Payroll.EmployeeITcomputationDeclarationDataTable();
            decimal TotalExemptedAmount = 0;
            // The total exempted amount comes from the first employee row and is copied onto every
            // declaration row. It is 0 when there are no employee rows or the value is null.
            if (dtEmployee.Rows.Count > 0)
                TotalExemptedAmount = dtEmployee.Rows[0]["TotalExemptedAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dtEmployee.Rows[0]["TotalExemptedAmount"]);
            foreach (DataRow dr1 in dtMonthlyITDeclaration.Rows)
            {
                // Only declarations with a positive amount are listed. DeclaredAmount must be
                // non-null here, since Convert.ToDecimal throws on DBNull.
                if (Convert.ToDecimal(dr1["DeclaredAmount"]) > 0)
                {
                    Payroll.EmployeeITcomputationDeclarationRow invest = dataTabledeclaration.NewEmployeeITcomputationDeclarationRow();
                    invest.InvestmentName = dr1["ExemptionName"].ToString();
                    invest.Section = dr1["ExemptionCategory"].ToString();
                    invest.DeclaredAmount = dr1["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeclaredAmount"]);
                    invest.QualifyingAmount = dr1["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["ActualAmount"]);
                    invest.DeductibleAmount = dr1["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeductibleAmount"]);
                    invest.TotalExemptedAmount = TotalExemptedAmount;
                    invest.MaxSectionExemptedAmount = dr1["MaxExemptionLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["MaxExemptionLimit"]);
                    invest.Section80DTotalDeducitibleAmount = price;
                    dataTabledeclaration.AddEmployeeITcomputationDeclarationRow(invest);
                }
            }
            Payroll.EmployeeITcomputationDeclarationSection24DataTable dataTabledeclaration24 = new Payroll.EmployeeITcomputationDeclarationSection24DataTable();
            foreach (DataRow dr1 in dtMonthlyITDeclarationSection24.Rows)
            {
                // Section 24 keeps any nonzero amount, negative values included, unlike the
                // Chapter VI-A filter above.
                if (Convert.ToDecimal(dr1["DeclaredAmount"]) != 0)
                {
                    Payroll.EmployeeITcomputationDeclarationSection24Row investment24 = dataTabledeclaration24.NewEmployeeITcomputationDeclarationSection24Row();
                    investment24.InvestmentName = dr1["ExemptionName"].ToString();
                    investment24.Section = dr1["ExemptionCategory"].ToString();
                    investment24.DeclaredAmount = dr1["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeclaredAmount"]);
                    investment24.QualifyingAmount = dr1["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["ActualAmount"]);
                    investment24.DeductibleAmount = dr1["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeductibleAmount"]);
                    dataTabledeclaration24.AddEmployeeITcomputationDeclarationSection24Row(investment24);
                }
            }
            Payroll.EmployeeMonthlyHRACalculationDataTable dataTableHRA = new Payroll.EmployeeMonthlyHRACalculationDataTable();
            // HRA rows are copied one-for-one with DBNull amounts as 0. PayrollMonth must be
            // non-null.
            foreach (DataRow dr1 in dtHRAEligibleExemption.Rows)
            {
                Payroll.EmployeeMonthlyHRACalculationRow AddHRAExcemption = dataTableHRA.NewEmployeeMonthlyHRACalculationRow();
                AddHRAExcemption.PayrollMonth = Convert.ToDateTime(dr1["PayrollMonth"]);
                AddHRAExcemption.ActualHRAReceived = dr1["ActualHRAReceived"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["ActualHRAReceived"]);
                AddHRAExcemption.RentPaidAmount = dr1["RentPaidAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["RentPaidAmount"]);
                AddHRAExcemption.BasicAmount = dr1["BasicAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["BasicAmount"]);
                AddHRAExcemption.RentPaidLess10Basic = dr1["RentPaidLess10Basic"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["RentPaidLess10Basic"]);
                AddHRAExcemption.Basic40Per = dr1["Basic40Per"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["Basic40Per"]);
                AddHRAExcemption.EligibleHRAExemption = dr1["EligibleHRAExemption"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["EligibleHRAExemption"]);
                dataTableHRA.AddEmployeeMonthlyHRACalculationRow(AddHRAExcemption);
            }
            Payroll.EmployeeTDSCalculationDataTable dataTableTDSCal = new Payroll.EmployeeTDSCalculationDataTable();
            foreach (DataRow dr1 in dtEmployeeTDSCalculation.Rows)
            {
                Payroll.EmployeeTDSCalculationRow AddTDSValues = dataTableTDSCal.NewEmployeeTDSCalculationRow();
                // The TDS slab values are stored as text, with DBNull written as "0".
                AddTDSValues.EmployeeId = (dr1["EmployeeId"] == DBNull.Value ? 0 : Convert.ToInt32(dr1["EmployeeId"])).ToString();
                AddTDSValues.FinancialYear = (dr1["FinancialYear"] == DBNull.Value ? 0 : Convert.ToInt32(dr1["FinancialYear"])).ToString();
                AddTDSValues.Amount_Minium = (dr1["Amount_Minium"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["Amount_Minium"])).ToString();
                AddTDSValues.Amount_Maxium = (dr1["Amount_Maxium"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["Amount_Maxium"])).ToString();
                AddTDSValues.DeductionPercentage = (dr1["DeductionPercentage"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeductionPercentage"])).ToString();
                AddTDSValues.AmountOnTaxCalculated = (dr1["AmountOnTaxCalculated"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["AmountOnTaxCalculated"])).ToString();
                AddTDSValues.TotalTDSCalculated = (dr1["TotalTDSCalculated"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TotalTDSCalculated"])).ToString();
                dataTableTDSCal.AddEmployeeTDSCalculationRow(AddTDSValues);
            }

            #endregion
            #region Perquisites computation
            Payroll.EmployeeITComputationPerquisiteDataTable dataTablePerquisiteRpt = new Payroll.EmployeeITComputationPerquisiteDataTable();
            Payroll.EmployeeITComputationPerquisiteRow dataTablePerquisitesRow = dataTablePerquisiteRpt.NewEmployeeITComputationPerquisiteRow();

            Payroll.EmployeeITcomputationHRADataTable dataTableITHRAReport = new Payroll.EmployeeITcomputationHRADataTable();
            Payroll.EmployeeITcomputationHRARow dataTableITHRARow = dataTableITHRAReport.NewEmployeeITcomputationHRARow();
            // HRA summary fields come from the first summary row. TotalRentPaid is read from the
            // ReantPaid column.
            if (dtEmployeeMonthlyITComputationSummaryData.Rows.Count > 0)
            {
                DataRow dr = dtEmployeeMonthlyITComputationSummaryData.Rows[0];
                dataTableITHRARow.EmployeeId = dr["EmployeeId"].ToString();
                dataTableITHRARow.HRAExemption = dr["HRAExemption"].ToString();
                dataTableITHRARow.TotalRentPaid = dr["ReantPaid"].ToString();
                dataTableITHRARow.TotalHRAReceived = dr["ActualHRAReceived"].ToString();
                dataTableITHRARow.Basic40Per = dr["Basic40Per"].ToString();
                dataTableITHRARow.RentPaidLess10Basic = dr["RentPaidLess10Basic"].ToString();
            }
            // The HRA row is added even when there is no summary data, in which case its fields
            // are left unset.
            dataTableITHRAReport.AddEmployeeITcomputationHRARow(dataTableITHRARow);
            #endregion
            // The list order is fixed, so each table's position identifies it: details, earnings,
            // deductions, exemptions, previous employment, Chapter VI-A, perquisites, HRA summary,
            // other income, Section 24, monthly HRA, TDS.
            FinalDataTable.Add(dataTable1);// Get Employee Details
            FinalDataTable.Add(dataTable2);// Get Earnings
            FinalDataTable.Add(dataTable3);// Deductions mobthwise
            FinalDataTable.Add(dataTable4);// Get Exemptions
            FinalDataTable.Add(dataTablePreviousIncome);// Get Income from previous employone
            FinalDataTable.Add(dataTabledeclaration);// Chapter VIA declaration Amount
            FinalDataTable.Add(dataTablePerquisiteRpt);
            FinalDataTable.Add(dataTableITHRAReport);
            FinalDataTable.Add(dataTable7);// Get income from other source
            FinalDataTable.Add(dataTabledeclaration24);// Section 24 declarations
            FinalDataTable.Add(dataTableHRA);//HRA related calculations 
            FinalDataTable.Add(dataTableTDSCal);//TDS related calculations
            return FinalDataTable;
        }
    }
}

/*
 * Builds a per-employee tax breakup for one taxable year and returns it as a DataSet of four
 * tables: one Summary row per employee, plus detail rows for Section80C, Chapter6A and Section10
 * items. TDSBreakUpReport first loads the precomputed tax figures from
 * RepotManagement.EmployeeITcomputationReport. For each distinct employee in that result it then
 * adds direct payroll queries: PT month by month, auto-earning and additional-earning amounts,
 * other and previous-employer income, house property, rent and landlord data, and exemption caps.
 * Each running total feeds the next, so gross income has to be complete before the PT, standard
 * deduction, section 10 and house property amounts are subtracted from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Mvc;
using System.Linq;
using System.Web;
using TorroTec.Models;
using System.Data.OleDb;


namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// This class are used to maintain report Controller Management,
    /// This class are used to handle report from Database, 
    /// Please refer this class for future reference.
    /// </summary>
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        /// <summary>
        /// EmployeeIds is passed unchanged to EmployeeITcomputationReport. The method's
        /// SalaryStructureId serves that call and the per-month head lookup in the 20A block. Head
        /// validity checks use each employee's own objEmployee.SalaryStructureId instead.
        /// </summary>
        public DataSet TDSBreakUpReport(string EmployeeIds, int SalaryStructureId, int drpTaxableYear)
        {
            DataSet MainObjDataSet = new DataSet();


            // Summary columns are added without a type, so DataTable makes them string columns.
            // Every decimal, int or DateTime assigned to them later is stored in its string form.
            DataTable DataTableSummary = new DataTable("Summary");
            DataTableSummary.Columns.Add("SerialNumber");

            DataTableSummary.Columns.Add("EmployeCode"); ;
            DataTableSummary.Columns.Add("EmployeeName"); ;
            DataTableSummary.Columns.Add("PANNo"); ;
            DataTableSummary.Columns.Add("PANStatus"); ;
            DataTableSummary.Columns.Add("Gender"); ;
            DataTableSummary.Columns.Add("Status"); ;
            DataTableSummary.Columns.Add("DOR"); ;
            DataTableSummary.Columns.Add("EmploymentFromDate");
            DataTableSummary.Columns.Add("EmploymentToDate");
            DataTableSummary.Columns.Add("TotalGrossIncome");
            DataTableSummary.Columns.Add("CurrentEmployerPT");
            DataTableSummary.Columns.Add("PreviousEmployerPTDeduction");
            DataTableSummary.Columns.Add("GrossAfterPTDeduction");
            DataTableSummary.Columns.Add("GrossAfterPTDeductionPlusLossOnHouseProperty");
            DataTableSummary.Columns.Add("HRAExemption");
            DataTableSummary.Columns.Add("Section10And17Exemption");
            DataTableSummary.Columns.Add("GrossAfterSec10Exemption");
            DataTableSummary.Columns.Add("AccommodationAndCarPerquisites");
            DataTableSummary.Columns.Add("IncomeChargableUnderHeadSalary");
            DataTableSummary.Columns.Add("IncomeChargableUnderHouseProperty");
            DataTableSummary.Columns.Add("GrossTotalAfterHouseLoss");
            DataTableSummary.Columns.Add("Chapter6A");
            DataTableSummary.Columns.Add("Section80C");
            DataTableSummary.Columns.Add("OtherIncomeTotal");
            DataTableSummary.Columns.Add("NetTaxableIncome");
            DataTableSummary.Columns.Add("RawTax");
            DataTableSummary.Columns.Add("RebateAmount");
            DataTableSummary.Columns.Add("RawTaxAfterRebateAmount");
            DataTableSummary.Columns.Add("EducationCess");
            DataTableSummary.Columns.Add("TotalTaxDeductedAsOf");
            DataTableSummary.Columns.Add("TotalIncomeTaxSubmittedToTraces");
            DataTableSummary.Columns.Add("PreviousEmployerTaxableAmount");
            DataTableSummary.Columns.Add("PreviousEmployerTaxDeducted");
            DataTableSummary.Columns.Add("AnnualTaxBalance");
            DataTableSummary.Columns.Add("MonthsRemaining");
            DataTableSummary.Columns.Add("TaxPerMonth");
            DataTableSummary.Columns.Add("TotalTaxRefundableAmount");
            DataTableSummary.Columns.Add("TotalRentPaidAmount");
            DataTableSummary.Columns.Add("IsPaidRentMoreThanoneLakh");
            DataTableSummary.Columns.Add("CountOfPANLandLord");
            DataTableSummary.Columns.Add("LandLord1PANNo");
            DataTableSummary.Columns.Add("LandLord1Name");
            DataTableSummary.Columns.Add("LandLord2PANNo");
            DataTableSummary.Columns.Add("LandLord2Name");
            DataTableSummary.Columns.Add("LandLord3PANNo");
            DataTableSummary.Columns.Add("LandLord3Name");
            DataTableSummary.Columns.Add("LandLord4PANNo");
            DataTableSummary.Columns.Add("LandLord4Name");
            DataTableSummary.Columns.Add("IsInterestPaidUnderHouse");
            DataTableSummary.Columns.Add("CountOfPANLender");
            DataTableSummary.Columns.Add("Lender1PANNo");
            DataTableSummary.Columns.Add("Lender1Name");
            DataTableSummary.Columns.Add("Lender2PANNo");
            DataTableSummary.Columns.Add("Lender2Name");
            DataTableSummary.Columns.Add("Lender3PANNo");
            DataTableSummary.Columns.Add("Lender3Name");
            DataTableSummary.Columns.Add("Lender4PANNo");
            DataTableSummary.Columns.Add("Lender4Name");
            DataTableSummary.Columns.Add("SurCharge");
            DataTableSummary.Columns.Add("TDSStanderedDeductionAmount");
            DataTableSummary.Columns.Add("GrossAfterPTAndStanderedDeductionDeduction");


            // The three detail tables are typed, with a decimal amount column. Each gets one row
            // per employee and item, and only when the item's amount is positive.
            DataTable DataTableSection80C = new DataTable("Section80C");
            DataTableSection80C.Columns.Add("EmployeCode", typeof(string));
            DataTableSection80C.Columns.Add("EmployeeName", typeof(string));
            DataTableSection80C.Columns.Add("SectionName", typeof(string));
            DataTableSection80C.Columns.Add("DeducitibleAmount", typeof(decimal));

            DataTable DataTableChapter6A = new DataTable("Chapter6A");
            DataTableChapter6A.Columns.Add("EmployeCode", typeof(string));
            DataTableChapter6A.Columns.Add("EmployeeName", typeof(string));
            DataTableChapter6A.Columns.Add("SectionName", typeof(string));
            DataTableChapter6A.Columns.Add("DeducitibleAmount", typeof(decimal));
            DataTableChapter6A.Columns.Add("ExemptionName", typeof(string));

            DataTable DataTableSection10 = new DataTable("Section10");
            DataTableSection10.Columns.Add("EmployeCode", typeof(string));
            DataTableSection10.Columns.Add("EmployeeName", typeof(string));
            DataTableSection10.Columns.Add("SectionName", typeof(string));
            DataTableSection10.Columns.Add("DeducitibleAmount", typeof(decimal));

            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            // The year is narrowed through Convert.ToInt16, so a value above 32767 throws
            // OverflowException. The begin and end dates that bound every month loop and query
            // below come from CommonFunction for this year.
            int TaxableYear = Convert.ToInt16(drpTaxableYear);
            DateTime FinancialYearBeginDate = Convert.ToDateTime(CommonFunction.GetFinancialYearBeginDateByYear(TaxableYear));
            DateTime FinancialYearEndDate = Convert.ToDateTime(CommonFunction.GetFinancialYearEndDateByYear(TaxableYear));

            int RemainingMonthsCount = 0;
            // Year 3000 acts as a sentinel meaning that no auto-earning row was found. The
            // remaining-months step checks for it and swaps in the financial year end date.
            DateTime TempDOR = Convert.ToDateTime("3000-01-01");
            CompanyManagement objCompanyManagement = new CompanyManagement();
            RepotManagement objReportManagement = new RepotManagement();
            // The table indexes below depend on the order of result sets returned by
            // EmployeeITcomputationReport. If that order changes, each lookup reads the wrong data
            // without any error.
            DataSet dsEmployee = objReportManagement.EmployeeITcomputationReport(EmployeeIds, SalaryStructureId, FinancialYearBeginDate, FinancialYearEndDate, TaxableYear, false);
            DataTable dtEarningHeads = dsEmployee.Tables[0];
            DataTable dtArrearAmount = dsEmployee.Tables[2];
            DataTable dtAutoEarningPaidNonPaybleHeads = dsEmployee.Tables[3];
            DataTable dtTDSStanderedDeduction = dsEmployee.Tables[7];
            DataTable dtTaxableExemptions = dsEmployee.Tables[8];
            DataTable dtSelfOccupiedHouseProperty12BA = dsEmployee.Tables[9];
            DataTable dtEmployeeEarningHeads = dsEmployee.Tables[10];
            DataTable dtEarningSalaryHeads = dsEmployee.Tables[11];
            DataTable dtEmployeeFBPAmount = dsEmployee.Tables[12];
            DataTable dtEmployeeFBP = dsEmployee.Tables[13];
            DataTable dtEmployeeHeadEarningTaxableExemptions = dsEmployee.Tables[14];
            DataTable dtAdditionalEarningSalaryHeads = dsEmployee.Tables[15];
            DataTable dtAdditionalEarningTaxableHeads = dsEmployee.Tables[16];
            DataTable dtEmployeeFinancialYearSalaryStructure = dsEmployee.Tables[17];
            DataTable dtArrearAmountByHeadName = dsEmployee.Tables[18];
            DataTable dtLoopSalaryHeads = dsEmployee.Tables[19];
            string FBPCheckMonth = dtEmployeeFinancialYearSalaryStructure.Rows[0]["FBPCheckMonth"] == DBNull.Value ? "3" : dtEmployeeFinancialYearSalaryStructure.Rows[0]["FBPCheckMonth"].ToString();

            // Summary rows are built only for employees that have a row in the first result table.
            // An id in EmployeeIds that has no such row produces no output.
            DataTable DataTableEmployeeIds = dtEarningHeads.DefaultView.ToTable(true, "EmployeeId");

            bool IsFinancialYearFlow = false;
            // TempCounter1 numbers the Summary rows 1, 2, 3 in the order the employees are
            // processed.
            int TempCounter1 = 0;

            foreach (DataRow objDataRowMainEmployeeId in DataTableEmployeeIds.Rows)
            {
                string EmployeeId = Convert.ToString(objDataRowMainEmployeeId["EmployeeId"]);
                // The sentinel is reset for every employee so that a month found for the previous
                // employee does not carry over into this one's remaining-months count.
                TempDOR = Convert.ToDateTime("3000-01-01");

                Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

                DataRow objDataRow = dtEarningHeads.Select("EmployeeId=" + EmployeeId).FirstOrDefault();

                // PTGroupId comes from the employee's company. It is needed only when PT for
                // months without actual deductions is projected through CalculatePT.
                int PTGroupId = objCompanyManagement.GetCompanyDetails(objEmployee.CompanyId).PTGroupId;

                // DOJ and DOR are clamped to the financial year for the EmploymentFromDate and
                // EmploymentToDate columns. For example, a DOJ two years before the year starts
                // becomes FinancialYearBeginDate. The objEmployee values themselves are not
                // changed.
                DateTime DOJ = objEmployee.DOJ;
                DateTime DOR = objEmployee.DOR;
                if (DOJ < FinancialYearBeginDate) DOJ = FinancialYearBeginDate;
                if (DOR > FinancialYearEndDate) DOR = FinancialYearEndDate;

                decimal TotalCurrentOragnizationPT = 0;
                decimal TaxableIncome = 0;
                decimal GrossIncomeTax = 0;
                decimal PTDeductionAmount = 0;
                decimal CurrentEmployeeCalculatedTax = 0;
                decimal TotalIncomeTax = 0;

                decimal RebateAmount = 0;
                decimal SubTotalofTaxDeducted = 0;

                decimal TotalDeductible80CCAmount = 0;

                decimal TotalDeductibleChapter6AAmount = 0;
                decimal TotalIncomeDeductionIn2BA = 0;

                decimal GrossIncomeTaxAfterPTAndStanderdDeduction = 0;
                decimal ActualArrearPaidTaxable = 0;

                decimal ActualSelfOccupiedHousePropertyDeductionAmount = 0;
                decimal ActualLetOutHousePropertyDeductionAmount = 0;
                decimal IncomeChargableUnderHeadSalary = 0;

                decimal TotalArrearFBPAndLHA = 0;

                decimal GrossIncomeTaxAfterCurrentTax = 0;

                decimal totalHRA = 0;
                decimal totalsec10 = 0;
                decimal actualPropertyLossAmount = 0;

                decimal subTotalTax2 = 0;
                decimal subTotalEduCess2 = 0;
                decimal subTotalTax5 = 0;

                string IsPaidRentMoreThanoneLakh = "N";
                string IsInterestPaidUnderHouse = "N";
                decimal TotalRentPaidAmount = 0;

                int CountOfPANLandLord = 0;

                string LandLord1PANNo = "";
                string LandLord1Name = "";

                string LandLord2PANNo = "";
                string LandLord2Name = "";

                string LandLord3PANNo = "";
                string LandLord3Name = "";

                string LandLord4PANNo = "";
                string LandLord4Name = "";

                int CountOfPANLender = 0;

                string Lender1PANNo = "";
                string Lender1Name = "";

                string Lender2PANNo = "";
                string Lender2Name = "";

                string Lender3PANNo = "";
                string Lender3Name = "";

                string Lender4PANNo = "";
                string Lender4Name = "";

                // The local code starts as "G". It becomes "W" for a married female and "S" for
                // any age from 60 to 80 inclusive. The age check comes second, so it overrides
                // "W".
                string Gender = "G";

                if (objEmployee.Gender.ToLower() == "female" && objEmployee.MaritialStatus != null && objEmployee.MaritialStatus.ToLower() == "married")
                    Gender = "W";
                if ((objEmployee.Age >= 60) && (objEmployee.Age <= 80))
                    Gender = "S";
                decimal ActualGrossIncomeTaxAfterBreakup = 0;
                // When the employee has no row in the first result table, the tax, rebate, cess
                // and refundable figures all stay at zero.
                if (objDataRow != null)
                {
                    TaxableIncome = Convert.ToDecimal(objDataRow["TaxableIncome"]);

                    PTDeductionAmount = Convert.ToDecimal(objDataRow["TotalPTDeduction"]);

                    RebateAmount = Convert.ToDecimal(objDataRow["RebateAmount"]);

                    GrossIncomeTax = Convert.ToDecimal(objDataRow["CalculatedRawTax"]);
                    SubTotalofTaxDeducted = Convert.ToDecimal(objDataRow["TaxPaidTillDateRawTax"]);

                    subTotalTax2 = Convert.ToDecimal(objDataRow["TaxPaidTillDateEduCess"]);
                    CurrentEmployeeCalculatedTax = Convert.ToDecimal(objDataRow["TaxToBePaid"]);
                    subTotalEduCess2 = Convert.ToDecimal(objDataRow["TaxToBePaidEduCess"]);

                    // GrossIncomeTaxAfterCurrentTax is the raw tax minus the rebate. For example,
                    // 12500 raw tax with a 12500 rebate gives 0 in RawTaxAfterRebateAmount.
                    GrossIncomeTaxAfterCurrentTax = GrossIncomeTax - RebateAmount;


                    // A DBNull refundable amount is read as 0, not passed to Convert.ToDecimal.
                    TotalIncomeTax = objDataRow["TotalTaxRefundableAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataRow["TotalTaxRefundableAmount"]);


                }




                // This replaces the value read from TaxPaidTillDateEduCess above with the sum of
                // TotalTaxDeducted over the whole year. Times of 00:00 and 23:59 are added to the
                // bounds so that rows on the first and last days fall inside. Date literals are
                // delimited with # as the query dialect requires.
                string query = "Select sum(TotalTaxDeducted) from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginDate.ToString("yyyy-MM-dd") + " 00:00# and #" + FinancialYearEndDate.ToString("yyyy-MM-dd") + " 23:59#";
                subTotalTax2 = SmartOfficePayroll_ExecuteScalarDecimal(query, "");

                query = "Select sum(PTAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginDate.ToString("yyyy-MM-dd") + " 00:00# and #" + FinancialYearEndDate.ToString("yyyy-MM-dd") + " 23:59#";
                TotalCurrentOragnizationPT = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                TotalCurrentOragnizationPT = 0;

                // LastOrderOfRule is the latest month within the year that has actual earning rows
                // for this employee. LastMonth is the latest payroll month in proll_Month within
                // the year, with no employee filter.
                DateTime LastOrderOfRule = SmartOfficePayroll_ExecuteScalarDateTime("select Top 1 SalaryMonthYear   from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + FinancialYearBeginDate.ToString("yyyy-MM-dd") + "# and #" + FinancialYearEndDate.ToString("yyyy-MM-dd") + "# order by SalaryMonthYear desc", "");
                DateTime LastMonth = SmartOfficePayroll_ExecuteScalarDateTime("select Top 1 PayrollMonth   from proll_Month where  PayrollMonth between #" + FinancialYearBeginDate.ToString("yyyy-MM-dd") + "# and #" + FinancialYearEndDate.ToString("yyyy-MM-dd") + "#  order by PayrollMonth desc", "");

                // Recomputes current-employer PT one month at a time from the financial year
                // start, using actual deductions where they exist and projections after that.
                for(DateTime Monthdate=FinancialYearBeginDate;Monthdate<=FinancialYearEndDate;)
                {

                    // A month is skipped when it is before SalaryCalculateFrom or after the DOR
                    // month. DOR is reduced to "yyyy-MM" and parsed back, which gives the first
                    // day of that month, so the resignation month itself is still counted.
                    if(objEmployee.SalaryCalculateFrom > Monthdate || Monthdate> Convert.ToDateTime(objEmployee.DOR.ToString("yyyy-MM")))
                    {
                        Monthdate=Monthdate.AddMonths(1);
                        continue;
                    }

                    // Months up to the last month with actual earnings use the stored PT deduction
                    // for that exact month. For example, if actuals run to November, April through
                    // November come from PRoll_ActualEmployeePF_ESI_PT_Deductions.
                    if (Monthdate <= LastOrderOfRule)
                    {
                        query = "Select PTAmount from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear = #" + Monthdate.ToString("yyyy-MM-dd") + "#";
                        decimal ActualEmployeePtAmount = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                        TotalCurrentOragnizationPT += ActualEmployeePtAmount;
                        
                    }
                    else
                    {
                        // Months after the last actual month are projected. The theoretical fixed
                        // earning rates for LastMonth are loaded and passed to CalculatePT. Every
                        // projected month therefore uses the same LastMonth rates and adds the
                        // same PT amount.
                        DataTable Dtab = new DataTable();
                        query = @"SELECT PRoll_SalaryStructureHeads.SalaryHeadId,SalaryHeadName, 
                                PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, 
                                PRoll_SalaryHeads.SalaryHeadName as SalaryHeadName,
                                PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, 
                                PRoll_SalaryStructureHeads.PFPercentage, 
                                PRoll_SalaryStructureHeads.IsPFDependOn, 
                                PRoll_SalaryStructureHeads.IsESICDependOn,
                                PRoll_SalaryStructureHeads.IsVolPFDependOn, 
                                PRoll_SalaryStructureHeads.ESICPercentage, 
                                PRoll_SalaryStructureHeads.IsPTDependOn, 
                                PRoll_SalaryStructureHeads.CalcType, 
                                PRoll_SalaryStructureHeads.FormulaId, 
                                PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear,TDSExemptionReferenceId 
                                FROM PRoll_SalaryHeads INNER JOIN (PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails 
                                INNER JOIN PRoll_SalaryStructureHeads 
                                ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) 
                                ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId 
                                where EmployeeId = " + EmployeeId + " and SalaryMonthYear =  #" + LastMonth.ToString("yyyy-MM-dd") + "#" + " order by SalaryMonthYear desc";

                        SmartOfficePayroll_FillDataTable(query, "", Dtab, "");
                        decimal PTAmount = objReportManagement.CalculatePT(LastMonth.ToString("yyyy-MM-dd"), EmployeeId, Dtab, objEmployee.IsZeroPension, PTGroupId, objEmployee.Gender);
                        TotalCurrentOragnizationPT = TotalCurrentOragnizationPT + PTAmount;

                    }

                    Monthdate=Monthdate.AddMonths(1);
                }

                // Adds each distinct auto-earning head, month by month, into the running gross
                // TotalArrearFBPAndLHA, together with approved proof amounts and arrears.
                foreach (DataRow Datarow in dtAutoEarningPaidNonPaybleHeads.DefaultView.ToTable(true, "SalaryHeadId").Rows)
                {

                    DateTime MonthDateStart = FinancialYearBeginDate;
                    DateTime MonthDateEnd = FinancialYearEndDate;
                    DateTime CalculatedMaxDate = MonthDateStart;
                    int SalaryHeadId = Convert.ToInt16(Datarow["SalaryHeadId"]);

                    AssignSalaryHeadsManagement objAssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                    // Indexing the Select result with [0] requires the head to exist in
                    // dtEarningSalaryHeads. A missing head leaves an empty array and throws
                    // IndexOutOfRangeException.
                    DataRow objDRSalaryHead = dtEarningSalaryHeads.Select("SalaryHeadId=" + SalaryHeadId.ToString())[0];
                    bool IsFBP = Convert.ToBoolean(objDRSalaryHead["IsFBP"]);
                    bool IsProofSubmissionRequired = (objDRSalaryHead["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(objDRSalaryHead["IsProfSubmissionRequired"]));
                    bool IsPayRemainingAmountTaxableAtEnd = (objDRSalaryHead["IsPayRemainingAmountTaxableAtEnd"] != DBNull.Value && Convert.ToBoolean(objDRSalaryHead["IsPayRemainingAmountTaxableAtEnd"]));
                    bool IsAcceptDeclaration = objDRSalaryHead["IsAcceptDeclaration"] != DBNull.Value && Convert.ToBoolean(objDRSalaryHead["IsAcceptDeclaration"]);
                    
                    decimal EachMonthSalaryHeadAmount = 0;

                    // The validity check runs before the employment-window check. A head that is
                    // not valid in the employee's structure for a month therefore adds nothing for
                    // that month, even inside the window.
                    while (MonthDateStart <= MonthDateEnd)
                    {
                        bool IsValidSalaryHead = objAssignSalaryHeadsManagement.IsSalaryHeadValid(MonthDateStart.ToString("yyyy-MM-dd"), SalaryHeadId, objEmployee.SalaryStructureId);
                        if (!IsValidSalaryHead)
                        {
                            MonthDateStart = MonthDateStart.AddMonths(1);
                            continue;
                        }


                        // SalaryHeadLimit caps the approved proof total for the month. It starts
                        // at a fixed 150000000 and is replaced by the employee's declared
                        // SalaryHeadAmount when the head accepts declarations and a matching
                        // exemption row exists.
                        decimal SalaryHeadLimit = new decimal(150000000);

                        bool IsProofAcceptLimitCarryForward = objAssignSalaryHeadsManagement.IsManulAndNotCarryForward(MonthDateStart.ToString("yyyy-MM-dd"), SalaryHeadId, objEmployee.SalaryStructureId);
                        if (IsAcceptDeclaration)
                        {
                            var ObjdtRow = dtEmployeeHeadEarningTaxableExemptions.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId='" + SalaryHeadId.ToString()+"'").FirstOrDefault();
                            if(ObjdtRow!=null)
                            SalaryHeadLimit = Convert.ToDecimal(ObjdtRow["SalaryHeadAmount"]);
                        }

                        // This window uses the full DOR date, unlike the PT loop, which compares
                        // against the first day of the DOR month.
                        if (MonthDateStart < objEmployee.SalaryCalculateFrom || MonthDateStart > objEmployee.DOR)
                        {
                            MonthDateStart = MonthDateStart.AddMonths(1);
                            continue;
                        }

                        DataRow dRow = dtArrearAmount.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                        // Arrears earned in this month for this head come from dtLoopSalaryHeads
                        // and are added whether or not a regular amount exists for the month. A
                        // DBNull arrear is read as 0.
                        DataRow objDataRowArrearON = dtLoopSalaryHeads.Select("EmployeeId=" + EmployeeId + " and ArrearEarnedMonth='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                        if (objDataRowArrearON != null)
                        {
                            decimal ArrearAmount = objDataRowArrearON["ArrearAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataRowArrearON["ArrearAmount"]);
                            TotalArrearFBPAndLHA += ArrearAmount;
                        }

                        // When a regular amount exists, this month becomes CalculatedMaxDate for
                        // later carry-forward, and TempDOR for the remaining-months count. TempDOR
                        // is overwritten head by head, so it ends at the latest matched month of
                        // the last head that had any match.
                        if (dRow != null)
                        {
                            CalculatedMaxDate = MonthDateStart;
                            TempDOR = MonthDateStart;
                            EachMonthSalaryHeadAmount = Convert.ToDecimal(dRow["SalaryHeadAmount"]);

                            DataRow[] totalSubmittedDetail = dtEmployeeFBP.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId='" + SalaryHeadId.ToString() + "' and PaidInMonth='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and IsApproved=1");
                            decimal totalSubmittedAmount = 0;
                            foreach (DataRow item in totalSubmittedDetail)
                            {
                                totalSubmittedAmount += Convert.ToDecimal(item["SubmittedProffAmount"]);
                            }
                            // Approved proofs paid in this month are summed and capped at the
                            // limit before being added to the month's amount. For example, proofs
                            // of 8000 and 4000 against a limit of 10000 add 10000.
                            if (totalSubmittedAmount > SalaryHeadLimit)
                                totalSubmittedAmount = SalaryHeadLimit;

                            EachMonthSalaryHeadAmount = EachMonthSalaryHeadAmount + totalSubmittedAmount;

                            TotalArrearFBPAndLHA += EachMonthSalaryHeadAmount;

                        }
                        else
                        {
                            // With no regular row this month, a head that is not taxed at the end
                            // and passes IsManulAndNotCarryForward repeats the amount recorded at
                            // CalculatedMaxDate. That is the last month with a row, or the
                            // financial year start if there has been none.
                            if (!IsPayRemainingAmountTaxableAtEnd && IsProofAcceptLimitCarryForward)
                            {
                                DataRow dRow3 = dtAutoEarningPaidNonPaybleHeads.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + CalculatedMaxDate.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + SalaryHeadId.ToString()).FirstOrDefault();
                                if (dRow3 != null)
                                {
                                    EachMonthSalaryHeadAmount = Convert.ToDecimal(dRow3["SalaryHeadAmount"]);

                                    TotalArrearFBPAndLHA += EachMonthSalaryHeadAmount;
                                }
                            }
                            else
                            {
                                // Otherwise only approved proofs paid in this month are added,
                                // capped at SalaryHeadLimit in the same way as above.
                                DataRow[] totalSubmittedDetail = dtEmployeeFBP.Select("EmployeeId=" + EmployeeId + " and SalaryHeadId='" + SalaryHeadId.ToString() + "' and PaidInMonth='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and IsApproved=1");
                                decimal totalSubmittedAmount = 0;
                                foreach (DataRow item in totalSubmittedDetail)
                                {
                                    totalSubmittedAmount += Convert.ToDecimal(item["SubmittedProffAmount"]);
                                }
                                if (totalSubmittedAmount > SalaryHeadLimit)
                                    totalSubmittedAmount = SalaryHeadLimit;
                                TotalArrearFBPAndLHA += totalSubmittedAmount;
                            }
                        }

                        MonthDateStart = MonthDateStart.AddMonths(1);
                        continue;
                    }

                }

                // The two other-income fields for the year go into gross income and also into the
                // OtherIncomeTotal column.
                decimal OtherIncomeAmount = SmartOfficePayroll_ExecuteScalarDecimal("select OtherIncome1+OtherIncome2 from PRoll_EmployeeOtherIncome where FinancialYear=" + drpTaxableYear.ToString() + " and EmployeeId=" + EmployeeId, "");
                TotalArrearFBPAndLHA += OtherIncomeAmount;

                DataTable DataTablePreviousEmployment = new DataTable();
                query = "select    IncomeAfterExemption,RawTax, EducationCess,  SurCharge,    ProvidentFund, ProfessionalTax,IncomeTax  from PRoll_PreviousEmploymentIncomes where EmployeeId=" + EmployeeId + " and FinancialYear=" + drpTaxableYear.ToString();
                SmartOfficePayroll_FillDataTable(query, "", DataTablePreviousEmployment, "");

                decimal PreviousEmployerRawTax = 0;
                decimal PreviousEmployerEducationCess = 0;
                decimal PreviousEmployerSurCharge = 0;
                decimal PreviousEmployerProvidentFund = 0;
                decimal PreviousEmployerPT = 0;
                decimal PreviousEmployerTaxDeducted = 0;
                decimal PreviousEmployerIncome = 0;

                // Each previous-employment row overwrites these values instead of adding to them.
                // With several rows for the year, only the last row's figures remain. A DBNull
                // IncomeAfterExemption counts as 0, but the other columns are converted directly.
                foreach (DataRow objDataRowPrevious in DataTablePreviousEmployment.Rows)
                {
                    PreviousEmployerRawTax = Convert.ToDecimal(objDataRowPrevious["RawTax"]);
                    PreviousEmployerEducationCess = Convert.ToDecimal(objDataRowPrevious["EducationCess"]);
                    PreviousEmployerSurCharge = Convert.ToDecimal(objDataRowPrevious["SurCharge"]);
                    PreviousEmployerProvidentFund = Convert.ToDecimal(objDataRowPrevious["ProvidentFund"]);
                    PreviousEmployerPT = Convert.ToDecimal(objDataRowPrevious["ProfessionalTax"]);
                    // PreviousEmployerTaxDeducted is the previous employer's raw tax plus cess
                    // plus surcharge. For example, 20000 + 800 + 0 gives 20800.
                    PreviousEmployerTaxDeducted = PreviousEmployerRawTax + PreviousEmployerEducationCess + PreviousEmployerSurCharge;
                    PreviousEmployerIncome = objDataRowPrevious["IncomeAfterExemption"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataRowPrevious["IncomeAfterExemption"]);
                }

                // The PT read from the first result table is replaced here by this year's
                // current-employer PT plus the previous employer's PT. Previous-employer income is
                // then added to gross.
                PTDeductionAmount = TotalCurrentOragnizationPT + PreviousEmployerPT;
                TotalArrearFBPAndLHA += PreviousEmployerIncome;

                // Additional earnings are added to gross only when their taxable-head row marks
                // them IsTaxable or IsOneTimeTaxable. Ids with no such row are skipped entirely.
                foreach (DataRow objDataRow1 in dtAdditionalEarningSalaryHeads.DefaultView.ToTable(true, "AdditionalEarningId").Rows)
                {
                    DateTime MonthDateStart = FinancialYearBeginDate;
                    DateTime MonthDateEnd = FinancialYearEndDate;


                    int AdditionalEarningId = Convert.ToInt16(objDataRow1["AdditionalEarningId"]);

                    DataRow dRow1 = dtAdditionalEarningTaxableHeads.Select(" AdditionalEarningId=" + AdditionalEarningId.ToString()).FirstOrDefault();

                    if (dRow1 == null) continue;
                    bool IsTaxableEarning = (dRow1["IsTaxable"] != DBNull.Value && Convert.ToBoolean(dRow1["IsTaxable"]));
                    bool IsOneTimeTaxable = (dRow1["IsOneTimeTaxable"] != DBNull.Value && Convert.ToBoolean(dRow1["IsOneTimeTaxable"]));
                    decimal OneTimeTaxableActualAmount = 0;

                    if (IsTaxableEarning || IsOneTimeTaxable)
                    {
                        while (MonthDateStart <= MonthDateEnd)
                        {
                            if (MonthDateStart < objEmployee.SalaryCalculateFrom || MonthDateStart > objEmployee.DOR)
                            {
                                MonthDateStart = MonthDateStart.AddMonths(1);
                                continue;
                            }

                            // Each month inside the employment window adds that month's Amount for
                            // this additional earning, when a row exists.
                            DataRow dRow = dtAdditionalEarningSalaryHeads.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and AdditionalEarningId=" + AdditionalEarningId.ToString()).FirstOrDefault();

                            if (dRow != null)
                            {
                                decimal EachMonthAdditionalEarningAmount = Convert.ToDecimal(dRow["Amount"]);
                                OneTimeTaxableActualAmount += EachMonthAdditionalEarningAmount;
                                TotalArrearFBPAndLHA += EachMonthAdditionalEarningAmount;
                            }
                            MonthDateStart = MonthDateStart.AddMonths(1);
                            continue;
                        }
                    }



                }

                int FYear = drpTaxableYear;

                bool IszeroITDeduction = objEmployeeManagement.IsZeroITDeduction(EmployeeId);

                decimal Tempmaxded = 0;

                // For employees flagged by IsZeroITDeduction this whole block is skipped. The
                // standard deduction, section 10, HRA, house property, rent, landlord, lender, 80C
                // and Chapter6A values then stay at zero, empty or "N", and only gross income and
                // PT are reported.
                if (!IszeroITDeduction)
                {
                    // The standard deduction is one amount per effective financial year from
                    // PRoll_TDSStanderedDeduction, with no employee filter.
                    string QueryEmployeeMonthlyTaxDetails = "Select  DeductionAmount from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=" + FYear.ToString();
                    Tempmaxded = SmartOfficePayroll_ExecuteScalarDecimal(QueryEmployeeMonthlyTaxDetails, "");

                    // Worked example: gross 900000 minus PT 2500 gives 897500 for
                    // GrossAfterPTDeduction. Taking away a standard deduction of 50000 then gives
                    // 847500 for GrossAfterPTAndStanderedDeductionDeduction.
                    ActualArrearPaidTaxable = TotalArrearFBPAndLHA - PTDeductionAmount;

                    GrossIncomeTaxAfterPTAndStanderdDeduction = ActualArrearPaidTaxable - Tempmaxded;

                    DataTable DataTableHouseRentPaid = new DataTable();

                    // Only house property rows with a non-zero TotalEligibleDeduction are read, so
                    // properties without an eligible deduction add no lender details.
                    string QueryEmployeeHousePropertyDeductionDetails = "SELECT     Lender1PANNo,Lender2PANNo,Lender3PANNo,Lender1Name,Lender2Name,Lender3Name"
                          + " from PRoll_EmployeeSelfOccupiedHouseProperty "
                          + " where EmployeeId in(" + EmployeeId + ") and FinancialYear=" + drpTaxableYear.ToString()
                          + "    and TotalEligibleDeduction<>0  ";

                    SmartOfficePayroll_FillDataTable(QueryEmployeeHousePropertyDeductionDetails, "", DataTableHouseRentPaid, "");

                    DataTable DataTableLetOutHouseProperty = new DataTable();

                    QueryEmployeeHousePropertyDeductionDetails = "SELECT     Lender1PANNo,Lender2PANNo,Lender3PANNo,Lender1Name,Lender2Name,Lender3Name"
                       + " from PRoll_EmployeeLetOutHouseProperty "
                       + " where EmployeeId in(" + EmployeeId + ") and FinancialYear=" + drpTaxableYear.ToString()
                       + "    and TotalEligibleDeduction<>0  ";

                    SmartOfficePayroll_FillDataTable(QueryEmployeeHousePropertyDeductionDetails, "", DataTableLetOutHouseProperty, "");


                    // Self-occupied rows fill only Lender1, and a later row with a PAN replaces an
                    // earlier one. The let-out loop below then adds Lender1 only if it is still
                    // empty.
                    foreach (DataRow ObjDataRow in DataTableHouseRentPaid.Rows)
                    {


                        if (ObjDataRow["Lender1PANNo"] != DBNull.Value)
                        {
                            if (!string.IsNullOrWhiteSpace(ObjDataRow["Lender1PANNo"].ToString()))
                            {
                                IsInterestPaidUnderHouse = "Y";
                                Lender1PANNo = ObjDataRow["Lender1PANNo"].ToString();
                                Lender1Name = ObjDataRow["Lender1Name"].ToString();
                            }
                        }
                    }

                    // Let-out rows fill Lender1 only while it is still empty. Lender2 and Lender3
                    // are overwritten by each later row, and every PAN found adds to the count.
                    foreach (DataRow ObjDataRow in DataTableLetOutHouseProperty.Rows)
                    {
                        if (string.IsNullOrWhiteSpace(Lender1PANNo))
                        {
                            if (ObjDataRow["Lender1PANNo"] != DBNull.Value)
                            {
                                if (!string.IsNullOrWhiteSpace(ObjDataRow["Lender1PANNo"].ToString()))
                                {
                                    CountOfPANLender += 1;
                                    IsInterestPaidUnderHouse = "Y";
                                    Lender1PANNo = ObjDataRow["Lender1PANNo"].ToString();
                                    Lender1Name = ObjDataRow["Lender1Name"].ToString();
                                }
                            }

                        }

                        if (ObjDataRow["Lender2PANNo"] != DBNull.Value)
                        {
                            if (!string.IsNullOrWhiteSpace(ObjDataRow["Lender2PANNo"].ToString()))
                            {
                                CountOfPANLender += 1;
                                IsInterestPaidUnderHouse = "Y";
                                Lender2PANNo = ObjDataRow["Lender2PANNo"].ToString();
                                Lender2Name = ObjDataRow["Lender2Name"].ToString();
                            }
                        }

                        if (ObjDataRow["Lender3PANNo"] != DBNull.Value)
                        {
                            if (!string.IsNullOrWhiteSpace(ObjDataRow["Lender3PANNo"].ToString()))
                            {
                                CountOfPANLender += 1;
                                IsInterestPaidUnderHouse = "Y";
                                Lender3PANNo = ObjDataRow["Lender3PANNo"].ToString();
                                Lender3Name = ObjDataRow["Lender3Name"].ToString();
                            }
                        }
                    }







                    DataTable DataTableEmployeeHouseRent = new DataTable();

                    string sqlEmployeeHouseRent = "SELECT     *"
                          + " from Proll_EmployeeMonthlyRentPaid "
                          + " where EmployeeId in(" + EmployeeId + ") and RentPaidMonth between #" + FinancialYearBeginDate.Date.ToString("yyyy-MM-dd") + "# and #" + FinancialYearEndDate.Date.ToString("yyyy-MM-dd") + "# "
                          + " and RentPaidAmount>0  ";

                    SmartOfficePayroll_FillDataTable(sqlEmployeeHouseRent, "", DataTableEmployeeHouseRent, "");


                    List<LandLordDetails> objList = new List<LandLordDetails>();

                    // Every month's rent is totalled, including months without a landlord PAN.
                    // Each landlord PAN is added to the list only once.
                    foreach (DataRow objDataRow1 in DataTableEmployeeHouseRent.Rows)
                    {
                        // DBNull rent counts as 0. The query already excludes rows whose
                        // RentPaidAmount is not above zero.
                        TotalRentPaidAmount += objDataRow1["RentPaidAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(objDataRow1["RentPaidAmount"]);
                        if (objDataRow1["LanlordPANNumber"] != DBNull.Value)
                        {
                            if (!string.IsNullOrWhiteSpace(objDataRow1["LanlordPANNumber"].ToString()))
                            {
                                // Landlords are matched by exact PAN text. A second row with the
                                // same PAN keeps the name taken from the first row.
                                bool IsLOandLordExists = objList.Any(objDetails => objDetails.LandLordPANNo == objDataRow1["LanlordPANNumber"].ToString());
                                if (!IsLOandLordExists)
                                objList.Add(new LandLordDetails()
                                {
                                    LandLordName = objDataRow1["LanlordName"].ToString(),
                                    LandLordPANNo = objDataRow1["LanlordPANNumber"].ToString()
                                });
                            }
                        }
                    }
                    // The first four distinct landlords in row order fill slots 1 to 4, and each
                    // adds one to CountOfPANLandLord. Any fifth or later landlord is dropped, so
                    // the count never exceeds 4.
                    int Counter = 1;

                    foreach (LandLordDetails objDataRow1 in objList)
                    {
                        if (Counter == 1)
                        {
                            CountOfPANLandLord += 1;
                            LandLord1PANNo = objDataRow1.LandLordPANNo;
                            LandLord1Name = objDataRow1.LandLordName;
                        }

                        if (Counter == 2)
                        {
                            CountOfPANLandLord += 1;
                            LandLord2PANNo = objDataRow1.LandLordPANNo;
                            LandLord2Name = objDataRow1.LandLordName;
                        }

                        if (Counter == 3)
                        {
                            CountOfPANLandLord += 1;
                            LandLord3PANNo = objDataRow1.LandLordPANNo;
                            LandLord3Name = objDataRow1.LandLordName;
                        }

                        if (Counter == 4)
                        {
                            CountOfPANLandLord += 1;
                            LandLord4PANNo = objDataRow1.LandLordPANNo;
                            LandLord4Name = objDataRow1.LandLordName;
                        }
                        Counter += 1;

                    }

                    // The flag is set only when total rent is strictly greater than 100000.
                    // Exactly 100000 leaves it "N".
                    if (TotalRentPaidAmount > new decimal(100000))
                    {
                        IsPaidRentMoreThanoneLakh = "Y";
                    }


                    // The 2BA deduction is taken from the first matching row, and only when its
                    // DeclaredAmount is non-zero. A DBNull DeductibleAmount then counts as 0.
                    DataRow ObjDataRowSec80C = dtSelfOccupiedHouseProperty12BA.Select("EmployeeId=" + EmployeeId).FirstOrDefault();

                    if (ObjDataRowSec80C != null)
                    {
                        if (Convert.ToDecimal(ObjDataRowSec80C["DeclaredAmount"]) != 0)
                            TotalIncomeDeductionIn2BA = ObjDataRowSec80C["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(ObjDataRowSec80C["DeductibleAmount"]);
                    }

                    // GrossAfterPTDeductionPlusLossOnHouseProperty subtracts the 2BA deduction
                    // from the after-PT gross, not from the after-standard-deduction value. For
                    // example, 897500 minus 200000 gives 697500.
                    ActualSelfOccupiedHousePropertyDeductionAmount = ActualArrearPaidTaxable - TotalIncomeDeductionIn2BA;



                    //------------------20A--------------

                    DataTable dtEarningHeadsIn20A = dtEmployeeEarningHeads.DefaultView.ToTable(true, new string[] { "SalaryHeadName" });

                    // Works out a section 10 deductible amount for each distinct salary head name
                    // found in dtEmployeeEarningHeads, month by month within the employment
                    // window, then applies caps.
                    foreach (DataRow objDataRow80C in dtEarningHeadsIn20A.Rows)
                    {
                        decimal deductibleAmount = 0;
                        DateTime MonthDateStart = FinancialYearBeginDate;
                        DateTime MonthDateEnd = FinancialYearEndDate;
                        DateTime calMaxDate = MonthDateStart;

                        string SalaryHead = objDataRow80C["SalaryHeadName"].ToString();
                        SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();

                        // The head id is found by name. It drives the IsManulAndNotCarryForward
                        // check and the PRoll_EmployeeFBPMonthly lookup further down.
                        int id = objSalaryHeadManagement.GetSalaryHeadIdBySalaryHeadName(SalaryHead);
                        bool isSalaryHeadFBP = false;
                        bool IsAcceptDeclaration = false;
                        decimal totalProofAmount = 0;
                        decimal totalActual = 0;

                        DataRow objDataRow20AIn = dtEarningSalaryHeads.Select("SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();

                        // The proof and declaration flags count only for heads marked IsFBP. A
                        // head without IsFBP has both flags forced false, and a head missing from
                        // dtEarningSalaryHeads keeps both false.
                        if (objDataRow20AIn != null)
                        {
                            isSalaryHeadFBP = objDataRow20AIn["IsProfSubmissionRequired"] != DBNull.Value && Convert.ToBoolean(objDataRow20AIn["IsProfSubmissionRequired"]);
                            IsAcceptDeclaration = objDataRow20AIn["IsAcceptDeclaration"] != DBNull.Value && Convert.ToBoolean(objDataRow20AIn["IsAcceptDeclaration"]);
                         
                            if (Convert.ToBoolean(objDataRow20AIn["IsFBP"]) == false)
                            {
                                    isSalaryHeadFBP = false;
                                    IsAcceptDeclaration = false;
                            }
                        }

                        while (MonthDateStart <= MonthDateEnd)
                        {
                            if (MonthDateStart < objEmployee.SalaryCalculateFrom || MonthDateStart > objEmployee.DOR)
                            {
                                MonthDateStart = MonthDateStart.AddMonths(1);
                                continue;
                            }
                            // Structure heads are fetched once per month for this head, so that a
                            // change of NonTaxableUpperLimit partway through the year is applied
                            // from its effective month.
                            DataTable dtSalaryStructureHeads = objEmployeeManagement.GetSalaryStructureHeadsDataTable(SalaryStructureId, MonthDateStart.ToString("yyyy-MM-dd"), true);
                            decimal Allowablelimit = 0;
                            DataRow objdr = dtSalaryStructureHeads.Select("SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();

                            if (objdr != null)
                            {
                                Allowablelimit = Convert.ToDecimal(objdr["NonTaxableUpperLimit"]);
                            }
                            // When the employee has no earning row for the month, an arrear row
                            // for the same month and head name is used instead.
                            DataRow objDataRowEarning = dtEmployeeEarningHeads.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();
                            if (objDataRowEarning == null)
                            {
                                objDataRowEarning = dtArrearAmountByHeadName.Select("SalaryMonthYear='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();
                            }
                            decimal actualAmount = 0;
                            decimal totalproof = 0;
                            // totalproof is the month's amount capped at the non-taxable upper
                            // limit, and only when that limit is positive. For example, 3000
                            // against a limit of 2000 gives 2000. A limit of 0 leaves totalproof
                            // at 0.
                            if (objDataRowEarning != null && Allowablelimit > 0)
                            {
                                actualAmount = Convert.ToDecimal(objDataRowEarning["SalaryHeadAmount"]);
                                totalproof = actualAmount > Allowablelimit ? Allowablelimit : actualAmount;
                            }

                            DataRow objDataRow1 = dtEmployeeFBPAmount.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + MonthDateStart.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();
                            decimal totalFBPAmount = 0;
                            if (objDataRow1 != null)
                            {
                                totalFBPAmount = Convert.ToDecimal(objDataRow1["FBPAmount"]);
                            }
                            AssignSalaryHeadsManagement objAssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();

                            bool islt = objAssignSalaryHeadsManagement.IsManulAndNotCarryForward(MonthDateStart.ToString("yyyy-MM-dd"), id, objEmployee.SalaryStructureId);

                            if (objDataRowEarning != null)
                            {
                                decimal EachMonthSalaryHeadAmount = Convert.ToDecimal(objDataRowEarning["SalaryHeadAmount"]);
                                totalActual += EachMonthSalaryHeadAmount;


                                if (IsFinancialYearFlow && isSalaryHeadFBP)
                                {
                                    int FinancialYear = Convert.ToInt16(TaxableYear);
                                    string strFinancialYearStartDate = FinancialYear.ToString() + "-04-01";
                                    string strFinancialYearEndDate = (FinancialYear + 1).ToString() + "-03-30";
                                    DataRow[] totalSubmittedDetail = dtEmployeeFBP.Select("EmployeeId=" + EmployeeId + " and SalaryHeadName='" + SalaryHead + "' and InvoiceDate>='" + strFinancialYearStartDate + "' and InvoiceDate<='" + strFinancialYearEndDate + "' and IsApproved=1");
                                    if (totalSubmittedDetail.Count() > 0)
                                        EachMonthSalaryHeadAmount = Convert.ToDecimal(totalSubmittedDetail.CopyToDataTable().Compute("SUM(SubmittedProffAmount)", string.Empty));

                                    if (totalproof != 0)
                                        totalProofAmount += totalproof;
                                }
                                else
                                {
                                    // In the monthly path the earning is first capped at the FBP
                                    // amount when one is set. Then the capped limit value is added
                                    // if it is non-zero, and otherwise the earning itself. For
                                    // example, earning 3000, FBP 1500 and limit 0 add 1500.
                                    if (EachMonthSalaryHeadAmount > totalFBPAmount && totalFBPAmount > 0)
                                        EachMonthSalaryHeadAmount = totalFBPAmount;
                                    if (totalproof == 0)
                                        deductibleAmount += EachMonthSalaryHeadAmount;
                                    else
                                        deductibleAmount += totalproof;

                                    // calMaxDate records the last month that had an earning, for
                                    // the no-earning branch below.
                                    calMaxDate = MonthDateStart;
                                }
                            }
                            else
                            {
                                // In a month with no earning row, the FBP amount recorded at
                                // calMaxDate is added. If that is zero, the auto-earning amount at
                                // calMaxDate is used instead, but only when
                                // IsManulAndNotCarryForward holds for this month.
                                if ((!IsFinancialYearFlow || !isSalaryHeadFBP))
                                {
                                    totalFBPAmount = 0;
                                    DataRow objDataRowFBP = dtEmployeeFBPAmount.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + calMaxDate.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();

                                    if (objDataRowFBP != null)
                                        totalFBPAmount = Convert.ToDecimal(objDataRowFBP["FBPAmount"]);

                                    if (totalFBPAmount == 0)
                                    {
                                        string shID = dtEarningSalaryHeads.Select("SalaryHeadName='" + SalaryHead + "'")[0]["SalaryHeadId"].ToString();
                                        DataRow objDataRowActual = dtAutoEarningPaidNonPaybleHeads.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + calMaxDate.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + shID).FirstOrDefault();
                                        if (objDataRowActual != null && islt)
                                            totalFBPAmount = Convert.ToDecimal(objDataRowActual["SalaryHeadAmount"]);
                                    }
                                    deductibleAmount += totalFBPAmount;
                                }
                            }
                            MonthDateStart = MonthDateStart.AddMonths(1);
                            continue;

                        }

                        if (totalProofAmount != 0)
                        {
                            if (deductibleAmount > totalProofAmount)
                                deductibleAmount = totalProofAmount;
                        }
                        else
                        {
                            if (IsFinancialYearFlow && isSalaryHeadFBP)
                            {
                                if (deductibleAmount > totalActual)
                                    deductibleAmount = totalActual;
                            }
                        }

                        DataRow objFBPAccepDeclaration = dtEmployeeHeadEarningTaxableExemptions.Select("EmployeeId=" + EmployeeId + " and SalaryHeadName='" + SalaryHead + "'").FirstOrDefault();

                        if (objFBPAccepDeclaration != null && IsAcceptDeclaration == true)
                        {
                            decimal SalaryHeadAmount = Convert.ToDecimal(objFBPAccepDeclaration["SalaryHeadAmount"]);
                            if (SalaryHeadAmount < deductibleAmount)
                                deductibleAmount = SalaryHeadAmount;

                            if (IsFinancialYearFlow && isSalaryHeadFBP)
                            {
                                string strFinancialYearStartDate = (MonthDateStart.Year - 1) + "-04-01";
                                string strFinancialYearEndDate = (MonthDateStart.Year) + "-03-30";
                                deductibleAmount = 0;
                                DataRow[] totalSubmittedDetail = dtEmployeeFBP.Select("EmployeeId=" + EmployeeId + " and SalaryHeadName='" + SalaryHead + "' and InvoiceDate>='" + strFinancialYearStartDate + "' and InvoiceDate<='" + strFinancialYearEndDate + "' and IsApproved=1");
                                if (totalSubmittedDetail.Count() > 0)
                                {
                                    decimal totalSubmittedAmount = Convert.ToDecimal(totalSubmittedDetail.CopyToDataTable().Compute("SUM(SubmittedProffAmount)", string.Empty));
                                    if (totalSubmittedAmount > SalaryHeadAmount)
                                        totalSubmittedAmount = SalaryHeadAmount;

                                    deductibleAmount = totalSubmittedAmount;

                                    if (IsFinancialYearFlow && isSalaryHeadFBP && totalSubmittedAmount > totalActual) deductibleAmount = totalActual;
                                }
                            }
                        }


                        // For heads that accept declarations, the yearly actual amount stored in
                        // PRoll_EmployeeFBPMonthly replaces the value from every earlier step in
                        // this loop.
                        if (IsAcceptDeclaration) deductibleAmount = SmartOfficePayroll_ExecuteScalarDecimal("select YearlyActualAmount from PRoll_EmployeeFBPMonthly where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + id.ToString() + " and FinancialYear= " + drpTaxableYear.ToString(), "");

                        // Only positive amounts get a Section10 detail row, but every amount,
                        // including zero or negative, is added to totalsec10.
                        if (deductibleAmount > 0) DataTableSection10.Rows.Add(objEmployee.EmployeeCode, objEmployee.EmployeeName, SalaryHead, deductibleAmount);
                        totalsec10 += deductibleAmount;
                    }

                    // HRA exemption is added to totalsec10 after the Section10 detail rows are
                    // written. It therefore appears in the summary's Section10And17Exemption and
                    // HRAExemption columns, but not as a detail row.
                    DataRow dr = dtTDSStanderedDeduction.Select("EmployeeId=" + EmployeeId).FirstOrDefault();

                    if (dr != null)
                        totalHRA = Convert.ToDecimal(dr["HRAExemption"]);

                    totalsec10 += totalHRA;

                    // Worked example: gross 900000 minus section 10 of 100000 (40000 plus HRA
                    // 60000), PT 2500 and standard deduction 50000 gives 747500. This is written
                    // to GrossAfterSec10Exemption and IncomeChargableUnderHeadSalary. Subtracting
                    // a 2BA deduction of 200000 then gives 587500 for GrossTotalAfterHouseLoss.
                    ActualLetOutHousePropertyDeductionAmount = TotalArrearFBPAndLHA - totalsec10 - PTDeductionAmount - Tempmaxded;

                    IncomeChargableUnderHeadSalary = ActualLetOutHousePropertyDeductionAmount;

                    actualPropertyLossAmount = IncomeChargableUnderHeadSalary - TotalIncomeDeductionIn2BA;



                    // The 80C group is the rows whose ExemptionName starts with "80C - ", plus the
                    // PF Deduction and 80CCC rows. The Chapter6A query below takes everything
                    // outside this group.
                    DataRow[] dsec80CEmpTaxableExemptions = dtTaxableExemptions.Select("EmployeeId=" + EmployeeId + " and (ExemptionName like '80C - %' or ExemptionName='PF Deduction' or ExemptionName='80CCC - Contribution to Pension Fund')");
                    decimal d80CMaxExemptionLimit = 0;

                    // The 80C cap is taken from the first of this employee's 80C rows. With no
                    // such rows the cap is 0.
                    if (dsec80CEmpTaxableExemptions.Length > 0)
                        d80CMaxExemptionLimit = Convert.ToDecimal(dsec80CEmpTaxableExemptions[0]["MaxExemptionLimit"]);


                    foreach (DataRow ObjActualDataRow in dsec80CEmpTaxableExemptions)
                    {
                        decimal DeductibleAmount = ObjActualDataRow["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(ObjActualDataRow["DeductibleAmount"]);
                        decimal ActualAmount = ObjActualDataRow["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(ObjActualDataRow["ActualAmount"]);

                        if (DeductibleAmount == 0) DeductibleAmount = ActualAmount;
                        TotalDeductible80CCAmount += DeductibleAmount;
                        if (DeductibleAmount > 0) DataTableSection80C.Rows.Add(objEmployee.EmployeeCode, objEmployee.EmployeeName, ObjActualDataRow["ExemptionName"].ToString(), DeductibleAmount);
                    }

                    // For example, 100000 from 80C rows plus 80000 PF against a cap of 150000
                    // reports 150000. With no 80C rows the total and the cap are both 0.
                    if (TotalDeductible80CCAmount > d80CMaxExemptionLimit)
                        TotalDeductible80CCAmount = d80CMaxExemptionLimit;



                    // The LIKE patterns here use wildcards on both sides, so names that merely
                    // contain these texts are also left out of Chapter6A.
                    DataRow[] dsChapter6AEmpTaxableExemptions = dtTaxableExemptions.Select("EmployeeId=" + EmployeeId + " and ExemptionName not like '%80C -%' and ExemptionName not like '%PF Deduction%' and ExemptionName not like '%80CCC - Contribution to Pension Fund%'");

                    if (dsChapter6AEmpTaxableExemptions.Length != 0)
                    {
                        DataTable dt = dsChapter6AEmpTaxableExemptions.CopyToDataTable();
                        DataView view = new DataView(dt);
                        DataTable distinctValues = view.ToTable(true, "ExemptionCategory");

                        // Chapter6A is capped per ExemptionCategory. Each category's cap comes
                        // from the MaxExemptionLimit of its first row, and the capped category
                        // totals are then added together.
                        foreach (DataRow item in distinctValues.Rows)
                        {
                            decimal totalDeductible = 0;

                            string sectionName = item["ExemptionCategory"].ToString();
                            DataRow[] objDataOfGroAmount = dt.Select("ExemptionCategory='" + sectionName + "'");
                            decimal DeductibleAmount = 0;

                            if (objDataOfGroAmount.Length != 0)
                                DeductibleAmount = Convert.ToDecimal(objDataOfGroAmount[0]["MaxExemptionLimit"]);

                            foreach (DataRow item1 in objDataOfGroAmount)
                            {
                                decimal ActualAmount = item1["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(item1["DeductibleAmount"]);
                                string ExemptionName = item1["ExemptionName"].ToString();
                                totalDeductible += ActualAmount;
                                // Each positive row is recorded with its exemption name in both
                                // the SectionName and the ExemptionName columns.
                                if ((ActualAmount) > 0) DataTableChapter6A.Rows.Add(objEmployee.EmployeeCode, objEmployee.EmployeeName, item1["ExemptionName"].ToString(), ActualAmount,ExemptionName);
                            }



                            // For example, a category with rows of 30000 and 25000 and a cap of
                            // 50000 contributes 50000. A DBNull DeductibleAmount counts as 0.
                            if (totalDeductible > DeductibleAmount)
                                totalDeductible = DeductibleAmount;

                            
                            TotalDeductibleChapter6AAmount += totalDeductible;
                        }

                    }
                }
                
                // TempDOR still holds the sentinel when no auto-earning row was found, and then
                // falls back to the financial year end. The month difference from CommonFunction
                // is capped at 12.
                if (TempDOR.Year == 3000) TempDOR = FinancialYearEndDate;
                RemainingMonthsCount = CommonFunction.DateDiff_int(DateInterval.Month, TempDOR, FinancialYearEndDate);
                if (RemainingMonthsCount > 12) RemainingMonthsCount = 12;

                DataRow newrow = DataTableSummary.NewRow();

                // For Resigned employees, NetTaxableIncome is recomputed here and floored at 0.
                // For example, 900000 minus (2500 + 100000 + 200000 + 50000 + 150000 + 50000)
                // gives 347500. Other employees keep the TaxableIncome from the first result
                // table.
                if (objEmployee.Status == "Resigned")
                {
                    TaxableIncome = TotalArrearFBPAndLHA - (PTDeductionAmount + totalsec10 + TotalIncomeDeductionIn2BA + TotalDeductibleChapter6AAmount + TotalDeductible80CCAmount + Tempmaxded);
                    if (TaxableIncome < 0) TaxableIncome = 0;
                }
                newrow["EmployeCode"] = objEmployee.EmployeeCode;
                newrow["EmployeeName"] = objEmployee.EmployeeName;
                newrow["PANNo"] = objEmployee.PANNo;
                newrow["PANStatus"] = objEmployee.PanStatus;
                newrow["Gender"] = objEmployee.Gender;
                newrow["Status"] = objEmployee.Status;
                // DOR is written as the employee's unclamped date. EmploymentFromDate and
                // EmploymentToDate use the clamped values formatted as ddMMyyyy.
                newrow["DOR"] = objEmployee.DOR;

                TempCounter1++;
                newrow["SerialNumber"] = TempCounter1;
                newrow["EmploymentFromDate"] = DOJ.ToString("ddMMyyyy");
                newrow["EmploymentToDate"] = DOR.ToString("ddMMyyyy");
                newrow["TotalGrossIncome"] = TotalArrearFBPAndLHA;
                newrow["OtherIncomeTotal"] = OtherIncomeAmount;
                newrow["CurrentEmployerPT"] = TotalCurrentOragnizationPT;
                newrow["PreviousEmployerPTDeduction"] = PreviousEmployerPT;
                newrow["TDSStanderedDeductionAmount"] = Tempmaxded;
                newrow["GrossAfterPTAndStanderedDeductionDeduction"] = GrossIncomeTaxAfterPTAndStanderdDeduction;
                newrow["GrossAfterPTDeduction"] = ActualArrearPaidTaxable;
                newrow["GrossAfterPTDeductionPlusLossOnHouseProperty"] = ActualSelfOccupiedHousePropertyDeductionAmount;


                newrow["HRAExemption"] = totalHRA;
                newrow["Section10And17Exemption"] = totalsec10;
                decimal accCar = 0;
                newrow["GrossAfterSec10Exemption"] = ActualLetOutHousePropertyDeductionAmount;
                newrow["AccommodationAndCarPerquisites"] = accCar;
                newrow["IncomeChargableUnderHeadSalary"] = IncomeChargableUnderHeadSalary;
                newrow["IncomeChargableUnderHouseProperty"] = TotalIncomeDeductionIn2BA;
                newrow["GrossTotalAfterHouseLoss"] = actualPropertyLossAmount;

                newrow["Chapter6A"] = TotalDeductibleChapter6AAmount;
                newrow["Section80C"] = TotalDeductible80CCAmount;
                newrow["NetTaxableIncome"] = TaxableIncome;
                newrow["RawTax"] = GrossIncomeTax;

                // TaxPerMonth divides the annual balance by the remaining months and rounds to the
                // nearest whole number. For example, 25000 over 3 months gives 8333. Zero or
                // negative months give 0 and avoid a division by zero.
                newrow["TaxPerMonth"] = RemainingMonthsCount < 1 ? 0 : Convert.ToInt64((Convert.ToDouble(CurrentEmployeeCalculatedTax) / Convert.ToDouble(RemainingMonthsCount)));
                newrow["RebateAmount"] = RebateAmount;
                newrow["RawTaxAfterRebateAmount"] = GrossIncomeTaxAfterCurrentTax;
                newrow["EducationCess"] = subTotalEduCess2;
                // TotalTaxDeductedAsOf carries the yearly sum of TotalTaxDeducted queried earlier,
                // not the TaxPaidTillDateEduCess value first read into the same variable.
                newrow["TotalTaxDeductedAsOf"] = subTotalTax2;
                newrow["TotalIncomeTaxSubmittedToTraces"] = ActualGrossIncomeTaxAfterBreakup;
                // PreviousEmployerTaxableAmount subtracts the previous employer's PT from its
                // income. For example, 300000 minus 2500 gives 297500.
                newrow["PreviousEmployerTaxableAmount"] = PreviousEmployerIncome - PreviousEmployerPT;
                newrow["PreviousEmployerTaxDeducted"] = PreviousEmployerTaxDeducted;
                newrow["AnnualTaxBalance"] = CurrentEmployeeCalculatedTax;
                newrow["MonthsRemaining"] = RemainingMonthsCount;
                newrow["TotalTaxRefundableAmount"] = TotalIncomeTax;
                newrow["SurCharge"] = subTotalTax5;
                newrow["IsPaidRentMoreThanoneLakh"] = IsPaidRentMoreThanoneLakh;
                newrow["TotalRentPaidAmount"] = TotalRentPaidAmount;
                newrow["CountOfPANLandLord"] = CountOfPANLandLord;
                newrow["LandLord1PANNo"] = LandLord1PANNo;
                newrow["LandLord1Name"] = LandLord1Name;
                newrow["LandLord2PANNo"] = LandLord2PANNo;
                newrow["LandLord2Name"] = LandLord2Name;
                newrow["LandLord3PANNo"] = LandLord3PANNo;
                newrow["LandLord3Name"] = LandLord3Name;
                newrow["LandLord4PANNo"] = LandLord4PANNo;
                newrow["LandLord4Name"] = LandLord4Name;
                newrow["IsInterestPaidUnderHouse"] = IsInterestPaidUnderHouse;
                newrow["CountOfPANLender"] = CountOfPANLender;
                newrow["Lender1PANNo"] = Lender1PANNo;
                newrow["Lender1Name"] = Lender1Name;
                newrow["Lender2PANNo"] = Lender2PANNo;
                newrow["Lender2Name"] = Lender2Name;
                newrow["Lender3PANNo"] = Lender3PANNo;
                newrow["Lender3Name"] = Lender3Name;
                newrow["Lender4PANNo"] = Lender4PANNo;
                newrow["Lender4Name"] = Lender4Name;
                DataTableSummary.Rows.Add(newrow);
            }

            // Tables are added in the order Summary, Section80C, Chapter6A, Section10, so their
            // positions in the DataSet follow that order. Each one can also be found by its
            // DataTable name.
            MainObjDataSet.Tables.Add(DataTableSummary);
            MainObjDataSet.Tables.Add(DataTableSection80C);
            MainObjDataSet.Tables.Add(DataTableChapter6A);
            MainObjDataSet.Tables.Add(DataTableSection10);
            return MainObjDataSet;

        }
    }
}

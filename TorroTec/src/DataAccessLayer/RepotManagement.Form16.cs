/*
 * Builds the data for one employee's Form 16 annual tax statement for a financial year that starts
 * on 1 April, and returns it as a DataSet of two tables. The method first reads employer and
 * employee details. It then walks the year month by month through the employee's salary structure
 * heads to total gross salary and to collect per-head Section 10 exemptions from the earnings,
 * FBP, arrear, proof and declaration tables. Next it pulls previous-employment income,
 * professional tax, the stored tax computation row, house property amounts and the section-wise
 * deduction rows (80C, 80D and so on). All totals become one text-valued row through a literal
 * SELECT, and the connection is closed in a finally block.
 */
using System;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    using System;
    using System.Data;
    using System.Linq;
    using TorroTec.Models;



    public partial class RepotManagement : DatabaseGlobal
    {
       
        /// <summary>
        /// FinancialYear is the calendar year in which the financial year starts, so 2023 means 1
        /// April 2023 to 31 March 2024. Table 0 of the result lists the exempted amount for each
        /// salary head, plus a fixed HRA row. Table 1 is a single row holding every report field as
        /// text.
        /// </summary>
        public DataSet Form16Report(int EmployeeId,int FinancialYear,string ResponsiblePersonName
            ,string ResponsiblePersonFatherName,string ResponsiblePersonDesignation, string Place)
        {
            // Tables are attached only near the end, so when a step throws, the caller gets the
            // exception rather than a partly filled DataSet.
            DataSet ds = new DataSet();

            // There is no catch block: an exception from any query or conversion reaches the
            // caller once the finally block has closed the connection.
            try
            {
                // Opened before the first query and paired with CloseConnection in the finally
                // block.
                OpenConnection();
                string EmployeePAN = "";
                string EmployeeCode = "";
                string EmployeeName = "";
                string Status = "";
                string CompanyAddress = "";
                string CompanyName = "";
                string CompanyPAN = "";
                string CompanyTAN = "";
                // DateTime.MinValue stands for "no date". It remains when the employee row is
                // missing or the column is null, and the DOR test further down checks for it
                // explicitly.
                DateTime DOJ = DateTime.MinValue;
                DateTime DOR = DateTime.MinValue;
                string WorkedAt = "";
                Int32 SalaryStructureId = 0;
                DataTable dt = new DataTable();
                string ComapnyNameWithBranchAddress = "";
                string MasterCompanyName = "";
                string MasterCompanyAddress = "";
                MasterCompanyManagement MasterCompanyManagementObj = new MasterCompanyManagement();
                // Employer name, PAN, TAN and address come from the master company record, not
                // from the Companies row joined to the employee. The TAN is read from the
                // TANStatus property.
                MasterCompany MasterCompanyObj1 = MasterCompanyManagementObj.GetMasterCompanyDetails();
                MasterCompanyName = MasterCompanyObj1.MasterCompanyName;
                CompanyPAN = MasterCompanyObj1.Panno;
                CompanyTAN = MasterCompanyObj1.TANStatus;
                MasterCompanyAddress = MasterCompanyObj1.MasterCompanyAddress;
               



                // The inner joins to Companies and Departments mean that an employee whose company
                // or department row is missing returns no row, so every employee field keeps its
                // default.
                string QryStr = @"SELECT Employees.*, Companies.CompanySName, Companies.CompanyAddress, Departments.DepartmentSName FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where EmployeeId=" + EmployeeId.ToString();

                SmartOfficePayroll_FillDataTable(QryStr, "", dt, "");
                // Only the first row is read. With no row, name, code and PAN stay empty and DOJ
                // and DOR stay MinValue, so the displayed period falls back to the full financial
                // year.
                if (dt.Rows.Count > 0)
                {
                    EmployeePAN = Convert.ToString(dt.Rows[0]["PANNo"]);
                    EmployeeCode = Convert.ToString(dt.Rows[0]["EmployeeCode"]);
                    EmployeeName = Convert.ToString(dt.Rows[0]["EmployeeName"]); ;
                    Status = Convert.ToString(dt.Rows[0]["Status"]);
                    // A null structure id becomes 0, and the month loop replaces it whenever a
                    // month yields a positive id. Convert.ToInt16 throws on values above 32767.
                    SalaryStructureId = dt.Rows[0]["SalaryStructureId"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["SalaryStructureId"]) : 0;
                    CompanyAddress = Convert.ToString(dt.Rows[0]["CompanyAddress"]);

                    // Dates are converted through their string form, and a null column keeps the
                    // MinValue sentinel.
                    DOJ = dt.Rows[0]["DOJ"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dt.Rows[0]["DOJ"].ToString());
                    DOR = dt.Rows[0]["DOR"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dt.Rows[0]["DOR"].ToString());

                    // This residential address is what the report row later shows as
                    // EmployeeAddress.
                    WorkedAt = dt.Rows[0]["ResidentialAddress"]==DBNull.Value?"": Convert.ToString(dt.Rows[0]["ResidentialAddress"]);
                }
                Int32 FinalYear2;
                FinalYear2 = Convert.ToInt16(DOJ.Year);
                DateTime PeriodOfEmploymentFrom = DateTime.MinValue;
                DateTime PeriodOfEmploymentTo = DateTime.MinValue;
                // These are the fixed financial-year bounds: FinancialYear 2023 gives 01-04-2023
                // to 31-03-2024. The same two dates also bound the tax computation query further
                // down.
                PeriodOfEmploymentFrom = Convert.ToDateTime(FinancialYear.ToString() + "-04-01");
                PeriodOfEmploymentTo = Convert.ToDateTime((FinancialYear + 1).ToString() + "-03-31");
                string PeriodOfEmploymentYearFrom = PeriodOfEmploymentFrom.ToString("dd-MM-yyyy");
                string PeriodOfEmploymentYearTo = PeriodOfEmploymentTo.ToString("dd-MM-yyyy");
                // The displayed period is clipped to the employment dates. A DOJ of 15-06-2023 in
                // FinancialYear 2023 shows 15-06-2023 as the start, while a DOJ of 10-01-2019 lies
                // before 01-04-2023, so the start stays 01-04-2023.
                if (DOJ >= PeriodOfEmploymentFrom)
                    PeriodOfEmploymentYearFrom = DOJ.ToString("dd-MM-yyyy");
                // DOR shortens the end only when it is set and falls on or before 31 March. A DOR
                // of 20-11-2023 shows 20-11-2023, and a MinValue DOR leaves 31-03-2024.
                if (DOR != DateTime.MinValue && DOR <= PeriodOfEmploymentTo)
                    PeriodOfEmploymentYearTo = DOR.ToString("dd-MM-yyyy");

                // The assessment year is the year after the financial year: a period ending in
                // 2024 gives "2024 - 2025".
                string AssesmentYear = Convert.ToString(PeriodOfEmploymentTo.Year)+ " - " + Convert.ToString(PeriodOfEmploymentTo.Year+1);
                ComapnyNameWithBranchAddress = CompanyName  + " & " + CompanyAddress;
                decimal GrossSalarySection17 = 0;
                decimal GrossSalarySection17_2 = 0;
                decimal GrossSalarySection17_3 = 0;
                decimal TotalGrossSalary = 0;
                decimal AllowenceExemptedHRA = 0;
                decimal AllowenceExemptedLTA = 0;
                decimal AllowenceExemptedConveyance = 0;
                decimal AllowenceExemptedMedical = 0;
                decimal DeductionUnderEntertainmentAllowence = 0;
                decimal DeductionUnderProfessionalTax = 0;
                decimal TotalDeduction = 0;
                decimal IncomeAfterTotalDeduction = 0;
                decimal IncomeUnderHousing = 0;
                decimal GrossTotalAfterTotalIncome = 0;
                decimal TaxOnTotalIncome = 0;
                decimal TaxAfterRebate = 0;
                decimal IncomeEducationCess = 0;
                decimal TotalTaxPayable = 0;
                // Stays empty when no tax computation row exists; otherwise it holds TaxToBePaid
                // as text.
                string TaxPayableInVerification = "";

                // Each Section* string below grows by one '$'-terminated value per matching
                // exemption row. For example, declared amounts 50000 and 20000 give
                // "50000$20000$", and an empty string means no row matched.
                string Section80CName = "";
                string Section80CGrossAmount = "";
                string Section80CQualifyingAmount = "";
                string Section80CDeductibleAmount = "";

                string Section80CCCName = "";
                string Section80CCCGrossAmount = "";
                string Section80CCCQualifyingAmount = "";
                string Section80CCCDeductibleAmount = "";

                string Section80CCGName = "";
                string Section80CCGGrossAmount = "";
                string Section80CCGQualifyingAmount = "";
                string Section80CCGDeductibleAmount = "";

                string Section80DName = "";
                string Section80DGrossAmount = "";
                string Section80DQualifyingAmount = "";
                string Section80DDeductibleAmount = "";

                string Section80EName = "";
                string Section80EGrossAmount = "";
                string Section80EQualifyingAmount = "";
                string Section80EDeductibleAmount = "";

                string Section80EEGrossAmount = "";
                string Section80EEQualifyingAmount = "";
                string Section80EEDeductibleAmount = "";

                string Section80DDName = "";
                string Section80DDGrossAmount = "";
                string Section80DDQualifyingAmount = "";
                string Section80DDDeductibleAmount = "";

                string Section80GName = "";
                string Section80GGrossAmount = "";
                string Section80GQualifyingAmount = "";
                string Section80GDeductibleAmount = "";

                string Section80GGCName = "";
                string Section80GGCGrossAmount = "";
                string Section80GGCQualifyingAmount = "";
                string Section80GGCDeductibleAmount = "";

                string Section80UName = "";
                string Section80UGrossAmount = "";
                string Section80UQualifyingAmount = "";
                string Section80UDeductibleAmount = "";

                string Section80DDBName = "";
                string Section80DDBGrossAmount = "";
                string Section80DDBQualifyingAmount = "";
                string Section80DDBDeductibleAmount = "";
                decimal DeductibleAmountUnderChapterV1A = 0;
                decimal TotalIncomeAfterDeductibleAmountUnderChapterV1A = 0;
                decimal TaxPayableFinalAmount = 0;
                decimal ReliefUnderSection89 = 0;
                // These per-section numeric totals are summed from the same rows as the strings
                // and go into the report row as separate columns.
                decimal Section80CTotalGrossAmount = 0;
                decimal Section80CTotalQualifyingAmount = 0;
                decimal Section80CTotalDeductibleAmount = 0;

                decimal Section80CCCTotalQualifiedAmount = 0;
                decimal Section80CCCTotalGrossAmount = 0;
                decimal Section80CCCTotalDeductibleAmount = 0;
                decimal Section80CCGTotalQualifiedAmount = 0;
                decimal Section80CCGTotalGrossAmount = 0;
                decimal Section80CCGTotalDeductibleAmount = 0;

                decimal Section80DTotalQualifiedAmount = 0;
                decimal Section80DTotalGrossAmount = 0;
                decimal Section80DTotalDeductibleAmount = 0;
                decimal Section80ETotalQualifiedAmount = 0;
                decimal Section80ETotalGrossAmount = 0;
                decimal Section80ETotalDeductibleAmount = 0;
                decimal Section80EETotalQualifiedAmount = 0;
                decimal Section80EETotalGrossAmount = 0;
                decimal Section80EETotalDeductibleAmount = 0;
                decimal Section80DDTotalQualifiedAmount = 0;
                decimal Section80DDTotalGrossAmount = 0;
                decimal Section80DDTotalDeductibleAmount = 0;
                decimal Section80GTotalQualifiedAmount = 0;
                decimal Section80GTotalGrossAmount = 0;
                decimal Section80GTotalDeductibleAmount = 0;
                decimal Section80GGCTotalQualifiedAmount = 0;
                decimal Section80GGCTotalGrossAmount = 0;
                decimal Section80GGCTotalDeductibleAmount = 0;
                decimal Section80UTotalQualifiedAmount = 0;
                decimal Section80UTotalGrossAmount = 0;
                decimal Section80UTotalDeductibleAmount = 0;
                decimal Section80DDBTotalQualifiedAmount = 0;
                decimal Section80DDBTotalGrossAmount = 0;
                decimal Section80DDBTotalDeductibleAmount = 0;

                // House property figures come from their own tables further down and are reset to
                // 0 again just before those reads.
                decimal DeductionUnderSection24SelfOccupied = 0;
                decimal DeductionUnderSection24LetOut = 0;
                decimal TotalIncomeofSelfOccupiedAndLetOut = 0;

                #region "from here GrossSalary Section"

                // Becomes table 0 of the result: one row per exempted salary head plus a fixed HRA
                // row, summed later to reduce gross salary.
                DataTable SalaryHeadsAmounts = new DataTable();
                SalaryHeadsAmounts.Columns.Add("SalaryHeadId", typeof(Int32));
                SalaryHeadsAmounts.Columns.Add("AllowanceName", typeof(String));
                SalaryHeadsAmounts.Columns.Add("ExemptedAmount", typeof(Decimal));

                // The string forms of the window are spliced into the #-delimited date literals of
                // the queries, while the month loop uses the parsed DateTime forms. The query
                // window ends on 30 March.
                String SalaryMonthYearStartDate1 = FinancialYear.ToString() + "-04-01";

                String SalaryMonthYearlastDate12 = (FinancialYear+1).ToString() + "-03-30";
                DateTime SalaryMonthYearStartDate = Convert.ToDateTime(SalaryMonthYearStartDate1);
                DateTime SalaryMonthYearlastDate = Convert.ToDateTime(SalaryMonthYearlastDate12);


                QryStr = "select top 1 SalaryMonthYear from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId.ToString() + " order by SalaryMonthYear desc";

                DateTime LastExecutedMonthesallaryMonth = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(QryStr, ""));
                // All earning rows for the window are loaded once, so each month and head only
                // needs an in-memory DataTable.Select rather than another query.
                QryStr = "SELECT  PRoll_EmployeeActualEarningSalaryHeads.*,PRoll_SalaryHeads.SalaryHeadName FROM PRoll_EmployeeActualEarningSalaryHeads INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#";

                DataTable EmployeeActualEarningSalaryHeads = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", EmployeeActualEarningSalaryHeads, "");
                // Arrear rows are matched later by ArrearEarnedMonth, using the same
                // first-of-month dates as the earnings.
                String QryArrear = "SELECT  PRoll_EmployeeArrearAmount.*,PRoll_SalaryHeads.SalaryHeadName FROM PRoll_EmployeeArrearAmount INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeArrearAmount.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId.ToString() + " and ArrearEarnedMonth between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#";

                DataTable EmployeeArrears = new DataTable();
                SmartOfficePayroll_FillDataTable(QryArrear, "", EmployeeArrears, "");
                // Deduction heads and PF/ESI/PT rows for the same window go into their own tables.
                // The professional tax total is taken by a separate sum query further down.
                String QryEmployeeActualDeductionSalaryHead = "select  PRoll_EmployeeActualDeductionSalaryHeads.*,PRoll_SalaryHeads.SalaryHeadName  FROM PRoll_EmployeeActualDeductionSalaryHeads INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#";

                DataTable EmployeeActualDeductionSalaryHead = new DataTable();
                SmartOfficePayroll_FillDataTable(QryEmployeeActualDeductionSalaryHead, "", EmployeeActualDeductionSalaryHead, "");

                string QryActualEmployeePF_ESI_PT_Deductions = "select *  from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#";


                DataTable EmployeeActualPFESIPT = new DataTable();
                SmartOfficePayroll_FillDataTable(QryActualEmployeePF_ESI_PT_Deductions, "", EmployeeActualPFESIPT, "");

               

                DataTable FBPMonthWise = new DataTable();

                // FBPAmount is aliased as SalaryHeadAmount so that FBP rows can be summed by the
                // same code that reads actual earnings.
                QryStr = " select FBPAmount as SalaryHeadAmount,SalaryMonthYear,SalaryHeadName,Proll_SalaryHeads.SalaryHeadId from PRoll_EmployeeEarnedFBPMonthWise inner join Proll_SalaryHeads on PRoll_EmployeeEarnedFBPMonthWise.SalaryHeadId=Proll_SalaryHeads.SalaryHeadId   where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#  order by SalaryMonthYear asc";
                
                SmartOfficePayroll_FillDataTable(QryStr, "", FBPMonthWise, "");

                #endregion

                DataTable SalaryStructureHeadData;

                EmployeeManagement EmployeeManagementObj = new EmployeeManagement();

                // Collects one row per head per month that qualifies as a Section 10 exemption;
                // rows for the same head are merged after the loop.
                DataTable SectionID10Exemptions = new DataTable();
               
                SectionID10Exemptions.Columns.Add("SalaryHeadId", typeof(Int32));
                SectionID10Exemptions.Columns.Add("AllowanceName", typeof(String));
                SectionID10Exemptions.Columns.Add("ExemptedAmount", typeof(Decimal));
               
                // Walks the year one month at a time from 1 April, so the date is always the 1st
                // of a month. For FinancialYear 2023 it runs from 2023-04-01 through 2024-03-01,
                // which is twelve passes, and stops at 2024-04-01 because that is after
                // 2024-03-30.
                while (SalaryMonthYearStartDate <= SalaryMonthYearlastDate)
                {

                    Int32 SalaryStructureId1 = 0;
                    // The structure valid for this month replaces the running id only when it is
                    // positive. A month with no assignment therefore keeps the previous month's
                    // structure, or the employee record's structure for the first months.
                    SalaryStructureId1 = EmployeeManagementObj.GetSalaryStructureIdByPayrollProcessMonth(EmployeeId, SalaryMonthYearStartDate.ToString("yyyy-MM-dd"));
                    if (SalaryStructureId1 > 0)
                     SalaryStructureId = SalaryStructureId1;
                    // Returns the heads of the chosen structure as of this month; each row carries
                    // the TDS reference id, the non-taxable cap and the FBP flags read below.
                    SalaryStructureHeadData = EmployeeManagementObj.GetSalaryStructureHeadsDataTable(SalaryStructureId, SalaryMonthYearStartDate.ToString("yyyy-MM-dd"),true);

                    foreach (DataRow dR in SalaryStructureHeadData.Rows)
                    {
                        Int32 SalaryStructureHeadsId = 0;
                        Int32 SalaryHeadId = 0;
                        Int32 TDSExemptionReferenceId = 0;
                        Int32 NonTaxableUpperLimit = 0;

                        // These columns are converted without a DBNull check, so a null in any of
                        // them throws. Only IsPayRemainingAmountTaxableAtEnd treats null as false.
                        SalaryStructureHeadsId = Convert.ToInt16(dR["SalaryStructureHeadsId"]);
                        SalaryHeadId = Convert.ToInt16(dR["SalaryHeadId"]);
                        TDSExemptionReferenceId = Convert.ToInt16(dR["TDSExemptionReferenceId"]);
                        NonTaxableUpperLimit = Convert.ToInt32(dR["NonTaxableUpperLimit"]);
                        Boolean IsFBP = Convert.ToBoolean(dR["IsFBP"]);

                        Boolean IsPayRemainingAmountTaxableAtEnd = dR["IsPayRemainingAmountTaxableAtEnd"] == DBNull.Value ? false : Convert.ToBoolean(dR["IsPayRemainingAmountTaxableAtEnd"]);


                        DataTable dt_IsDisplayInForm16Gross = new DataTable();
                        // Two lookups against PRoll_TDSRef run for every head in every month. This
                        // first one decides whether the head counts toward gross salary, and only
                        // a result of 1 includes it.
                        QryStr = "select 1 from PRoll_TDSRef where IsDisplayInForm16Gross=1 and TDSRefId=" + TDSExemptionReferenceId.ToString();

                        Int32 ChkForIsDisplayInForm16Gross = SmartOfficePayroll_ExecuteScalarInt(QryStr, "");

                        if (ChkForIsDisplayInForm16Gross == 1)
                        {
                            // Head 15 is left out of gross. Because continue jumps to the next
                            // head, it also skips the Section 10 check below for that head in
                            // every month.
                            if (SalaryHeadId==15)
                            {
                                continue;
                            }
                            DataRow[] SalaryHeadsDR;
                            // Heads paid as FBP whose remaining amount is taxable at year end take
                            // the month's amount from the FBP table; every other head takes it
                            // from actual earnings. Both filters match SalaryMonthYear to the
                            // first of the month, so rows stored with any other day do not match.
                            if (IsFBP && IsPayRemainingAmountTaxableAtEnd)
                                SalaryHeadsDR = FBPMonthWise.Select("SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear='" + SalaryMonthYearStartDate.ToString("yyyy-MM-dd") + "'");
                            else
                                SalaryHeadsDR = EmployeeActualEarningSalaryHeads.Select("SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear='" + SalaryMonthYearStartDate.ToString("yyyy-MM-dd") + "'");
                            // Arrears earned in this month for the same head are added to gross on
                            // top of the regular amount.
                            DataRow[] SalaryHeadsDRArrear = EmployeeArrears.Select("SalaryHeadId=" + SalaryHeadId.ToString() + " and ArrearEarnedMonth='" + SalaryMonthYearStartDate.ToString("yyyy-MM-dd") + "'");
                            foreach (DataRow dRActualEarningSalaryHeads in SalaryHeadsDR)
                            {
                                GrossSalarySection17 += Convert.ToDecimal(dRActualEarningSalaryHeads["SalaryHeadAmount"]);
                            }

                            foreach (DataRow dRActualEarningSalaryHeads in SalaryHeadsDRArrear)
                            {
                                GrossSalarySection17 += Convert.ToDecimal(dRActualEarningSalaryHeads["ArrearAmount"]);
                            }
                        }

                        string ExemptedAmount = "";
                        decimal ExemptedAmount1 = 0;

                        // This check is independent of the gross check, so one head can add to
                        // gross and also yield a Section 10 exemption.
                        QryStr = "select 1 from PRoll_TDSRef where IsDisplayInFormSec10Exemption=1 and TDSRefId=" + TDSExemptionReferenceId.ToString();

                        Int32 ChkForIsDisplayInFormSec10Exemption = SmartOfficePayroll_ExecuteScalarInt(QryStr, "");
                        if (ChkForIsDisplayInFormSec10Exemption == 1)
                        {
                            // Section 10 amounts always come from actual earnings, even for FBP
                            // heads whose gross amount was read from the FBP table.
                            DataRow[] SalaryHeadsDR = EmployeeActualEarningSalaryHeads.Select("SalaryHeadId=" + SalaryHeadId.ToString() + " and SalaryMonthYear='" + SalaryMonthYearStartDate.ToString("yyyy-MM-dd") + "'");
                            String SalaryHeadName = "";
                            decimal SumOfAmounts = 0;
                            foreach (DataRow dRActualEarningSalaryHeads in SalaryHeadsDR)
                            {
                                // A positive NonTaxableUpperLimit caps each month's amount: with a
                                // cap of 1600, an amount of 2000 adds 1600 and an amount of 1200
                                // adds 1200. A cap of 0 or less means no cap.
                                if(NonTaxableUpperLimit>0)
                                {
                                    decimal SalHeadAmount = Convert.ToDecimal(dRActualEarningSalaryHeads["SalaryHeadAmount"]);
                                            SumOfAmounts =SumOfAmounts+( SalHeadAmount>= NonTaxableUpperLimit? NonTaxableUpperLimit:SalHeadAmount);
                                }
                                else
                                    SumOfAmounts =SumOfAmounts+Convert.ToDecimal(dRActualEarningSalaryHeads["SalaryHeadAmount"]);
                                SalaryHeadName = Convert.ToString(dRActualEarningSalaryHeads["SalaryHeadName"]);
                            }
                            // The name is set only when at least one earning row matched, so a
                            // month with no earnings for the head adds no row.
                            if (!string.IsNullOrWhiteSpace(SalaryHeadName))
                                SectionID10Exemptions.Rows.Add(SalaryHeadId, SalaryHeadName,SumOfAmounts);
                        }
                    }


                    // AddMonths keeps the day at 1, so every pass looks for first-of-month rows.
                    SalaryMonthYearStartDate = SalaryMonthYearStartDate.AddMonths(1);

                }
                DataTable dt_SelectEarnedSalaryHeadsExemptions = new DataTable();
                dt_SelectEarnedSalaryHeadsExemptions.Columns.Add("SalaryHeadId", typeof(Int32));
                dt_SelectEarnedSalaryHeadsExemptions.Columns.Add("AllowanceName", typeof(String));
                dt_SelectEarnedSalaryHeadsExemptions.Columns.Add("ExemptedAmount", typeof(Decimal));
                // ToTable with distinct set to true yields each SalaryHeadId once, so the loop
                // below builds a single yearly row per head.
                DataTable empActSalHdGrps = SectionID10Exemptions.DefaultView.ToTable(true, "SalaryHeadId");
                foreach (DataRow dRActERSalHds in empActSalHdGrps.Rows)
                {
                    string PRoll_SalaryHeadsId = dRActERSalHds["SalaryHeadId"].ToString();
                    if (!string.IsNullOrWhiteSpace(PRoll_SalaryHeadsId))
                    {
                        // Sums all monthly rows for this head; twelve capped months of 1600 give
                        // 19200.
                        DataRow[] SalaryHeadsDR = SectionID10Exemptions.Select("SalaryHeadId=" + PRoll_SalaryHeadsId);

                        Decimal SumOfAmounts = 0; 
                        string SalaryHeadName = "";
                        foreach (DataRow dRActualEarningSalaryHeads in SalaryHeadsDR)
                        {

                            SalaryHeadName = dRActualEarningSalaryHeads["AllowanceName"].ToString();
                          
                            SumOfAmounts += Convert.ToDecimal( dRActualEarningSalaryHeads["ExemptedAmount"]);
                        }

                        // For Declared Amounts
                        string strhYarlyAmounts = "select  YearlyTotalAmount from PRoll_EmployeeFBPMonthly  where EmployeeId=" + EmployeeId.ToString() + " and FinancialYear=" + FinancialYear.ToString() + " and SalaryHeadId=" + PRoll_SalaryHeadsId;

                        // A positive declared yearly amount replaces the earned sum, so 19200
                        // earned with 15000 declared yields 15000. A result of 0 keeps the earned
                        // sum.
                        Decimal YearlyTotalAmount = SmartOfficePayroll_ExecuteScalarDecimal(strhYarlyAmounts, "");
                        if (YearlyTotalAmount > 0)
                            SumOfAmounts = YearlyTotalAmount;

                        // The id goes back from its string form into the Int32 column.
                        dt_SelectEarnedSalaryHeadsExemptions.Rows.Add(PRoll_SalaryHeadsId, SalaryHeadName, SumOfAmounts); 
                    }
                }

                // Taxable additional earnings
                string QrygetAdditionalEarnings = @"select SUM (Amount) from PRoll_EmployeeAdditionalEarnings inner join proll_AdditionalEarning on PRoll_EmployeeAdditionalEarnings.AdditionalEarningId=proll_AdditionalEarning.AdditionalEarningId where IsTaxable=true and EmployeeId=" + EmployeeId.ToString() + " and PayMonth between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#";

                // Only additional earnings flagged as taxable with a PayMonth in the window are
                // added, and they are added after the month loop has finished.
                Decimal AdditionalEarnings = SmartOfficePayroll_ExecuteScalarDecimal(QrygetAdditionalEarnings, "");
                GrossSalarySection17 = GrossSalarySection17+ AdditionalEarnings;

               
                // Turns each yearly head total into the exemption actually granted and adds one
                // row per head to table 0.
                foreach (DataRow dR in dt_SelectEarnedSalaryHeadsExemptions.Rows)
                {
                    Int32 SalaryHeadId = Convert.ToInt16(dR["SalaryHeadId"]);
                    decimal ExemptedAmount = Convert.ToDecimal(dR["ExemptedAmount"]);
                    string AllowanceName = Convert.ToString(dR["AllowanceName"]);

                   

                    // Heads that require proof are capped by their approved proofs; all other
                    // heads keep their yearly total unchanged.
                    string QryFBPSalaryHead = "select 1 from PRoll_SalaryHeads where SalaryHeadId=" + SalaryHeadId.ToString() + " and IsProfSubmissionRequired='true'";

                    Int32 ChkForIsProfSubmissionRequired = SmartOfficePayroll_ExecuteScalarInt(QryFBPSalaryHead, "");

                    if (ChkForIsProfSubmissionRequired == 1)
                    {
                        decimal ExemExpiredAmount = 0;

                        string QryFBPMonthlyProofRegId = "select sum(SubmittedProffAmount) from PRoll_FBPEmployeeProfSubmissionDetails  where EmployeeId=" + EmployeeId.ToString() + " and InvoiceDate between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "# and IsApproved='true' and SalaryHeadId=" + SalaryHeadId.ToString();

                        // The Replace swaps the table name, so the sum comes from
                        // PRoll_FBPMonthlyPaidProofDetails with the same employee, InvoiceDate
                        // window, approval and head filters.
                        ExemExpiredAmount = SmartOfficePayroll_ExecuteScalarDecimal(QryFBPMonthlyProofRegId.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "");

                        string QryFBPAccepDeclaration = "select 1 from PRoll_SalaryHeads where SalaryHeadId=" + SalaryHeadId.ToString() + " and IsAcceptDeclaration='true'";

                        Int32 ChkForIsAcceptDeclaration = SmartOfficePayroll_ExecuteScalarInt(QryFBPAccepDeclaration, "");

                        // When the head accepts declarations, the starting value is the declared
                        // yearly amount rather than the earned total, and it is still capped by
                        // the proof sum below.
                        if(ChkForIsAcceptDeclaration==1)
                        {
                            decimal YearlyTotalAmount = SmartOfficePayroll_ExecuteScalarDecimal("select  YearlyTotalAmount from PRoll_EmployeeFBPMonthly  where EmployeeId=" + EmployeeId.ToString() + " and FinancialYear=" + FinancialYear.ToString() + " and SalaryHeadId=" + SalaryHeadId.ToString(), "");
                            ExemptedAmount = YearlyTotalAmount;
                        }
                        // The exemption never exceeds the approved proofs: 15000 claimed with
                        // 12000 proven gives 12000, and a proof sum of 0 brings any positive claim
                        // down to 0.
                        if (ExemptedAmount > ExemExpiredAmount)
                            ExemptedAmount = ExemExpiredAmount;
                    }
                    SalaryHeadsAmounts.Rows.Add(SalaryHeadId, AllowanceName, ExemptedAmount);
                }

                // The HRA exemption is stored per employee and year, and it is added as a row with
                // id 1000 and the name "HRA Exemption" even when it is 0.
                QryStr = @"select HRAExemption from PRoll_EmployeeHRATaxComputation where EmployeeId=" + EmployeeId.ToString()+ " and FinancialYear=" + FinancialYear.ToString();
                Decimal Amount11 = SmartOfficePayroll_ExecuteScalarDecimal(QryStr, "");
                SalaryHeadsAmounts.Rows.Add(1000, "HRA Exemption", Amount11);
                // Total Required Exemption Amount
                decimal TotalSectionID10Exemptions = Convert.ToDecimal( SalaryHeadsAmounts.Compute("sum(ExemptedAmount)", ""));

                // Because the HRA row is always present, the sum over ExemptedAmount always has at
                // least one row to add. Gross of 600000 with exemptions of 40000 gives 560000,
                // before previous-employment income is added.
                TotalGrossSalary = GrossSalarySection17 - TotalSectionID10Exemptions;

                DataTable ITPreviousEmploymentIncome = new DataTable();

                decimal IncomeAfterExemption = 0;
                decimal ProvidentFund = 0;
                decimal ProfessionalTax = 0;
                 // Previous-employer figures for the same year: income after exemption is added to
                 // the gross balance, and professional tax is added to the PT deduction.
                 QryStr = @"select IncomeAfterExemption,ProvidentFund,ProfessionalTax from PRoll_PreviousEmploymentIncomes where EmployeeId=" + EmployeeId.ToString() + " and FinancialYear=" + FinancialYear.ToString();
              
                SmartOfficePayroll_FillDataTable(QryStr, "", ITPreviousEmploymentIncome, "");

                // Values are assigned rather than added, so with several rows the last one read is
                // used. With no row, all three stay 0.
                foreach (DataRow DR in ITPreviousEmploymentIncome.Rows)
                {
                    IncomeAfterExemption = Convert.ToDecimal(DR["IncomeAfterExemption"]);
                    ProvidentFund = Convert.ToDecimal(DR["ProvidentFund"]);
                    ProfessionalTax = Convert.ToDecimal(DR["ProfessionalTax"]);
                }

                // The balance reported as BalanceGrossLessAllowence includes previous-employer
                // income. The Section 10 table is attached as table 0 right after this.
                TotalGrossSalary += IncomeAfterExemption;

                //Exemption of Income under various section of Income tax Act
                ds.Tables.Add(SalaryHeadsAmounts);
              

                #region "TDS Calculation"

                // The range runs over the full financial year through 31 March and also takes rows
                // with a null PayrollMonth. After the descending sort, only row 0 is read.
                QryStr = "select *  from PRoll_EmployeeTaxComputation where EmployeeId=" + EmployeeId.ToString() + "  and (PayrollMonth between #" + PeriodOfEmploymentFrom.ToString("yyyy-MM-dd") + "# and #" + PeriodOfEmploymentTo.ToString("yyyy-MM-dd") + "# or PayrollMonth is null) order by PayrollMonth desc";

                DataTable EmployeeTDSCal = new DataTable();

                SmartOfficePayroll_FillDataTable(QryStr, "", EmployeeTDSCal, "");
                Decimal CalculatedRawTax = 0;
                Decimal RebateAmountSRTax = 0;
                Decimal TaxToBePaidRawTax = 0;
                Decimal TaxToBePaidEduCess = 0;
                Decimal TaxToBePaid = 0;
                Decimal TotalExemptedAmount = 0;
                decimal StanderedDeductionAmount = 0; decimal OtherRebateAmount = 0;
                // With no tax computation row, every tax figure stays 0 and
                // TaxPayableInVerification stays empty.
                if (EmployeeTDSCal.Rows.Count > 0)
                {
                    // CalculatedRawTax, TaxToBePaidRawTax, TaxToBePaidEduCess and TaxToBePaid are
                    // converted without a DBNull check, so a null in any of them throws. The other
                    // columns fall back to 0.
                    CalculatedRawTax = Convert.ToDecimal(EmployeeTDSCal.Rows[0]["CalculatedRawTax"]);
                    // The same RebateAmount column feeds both ReliefUnderSection89 and the
                    // RebateAmount output. Both treat DBNull as 0.
                    RebateAmountSRTax = EmployeeTDSCal.Rows[0]["RebateAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(EmployeeTDSCal.Rows[0]["RebateAmount"]);
                    TaxToBePaidRawTax = Convert.ToDecimal(EmployeeTDSCal.Rows[0]["TaxToBePaidRawTax"]);
                    TaxToBePaidEduCess = Convert.ToDecimal(EmployeeTDSCal.Rows[0]["TaxToBePaidEduCess"]);
                    TaxToBePaid = Convert.ToDecimal(EmployeeTDSCal.Rows[0]["TaxToBePaid"]);
                    TotalExemptedAmount = EmployeeTDSCal.Rows[0]["TotalExemptedAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(EmployeeTDSCal.Rows[0]["TotalExemptedAmount"]);
                    // The verification text keeps TaxToBePaid unrounded, while the TotalTaxPayable
                    // copy is rounded further down.
                    TaxPayableInVerification = Convert.ToDecimal(EmployeeTDSCal.Rows[0]["TaxToBePaid"]).ToString();
                    // The standard deduction from this row is what enters TotalDeduction below.
                    StanderedDeductionAmount = EmployeeTDSCal.Rows[0]["StanderedDeductionAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(EmployeeTDSCal.Rows[0]["StanderedDeductionAmount"]);
                    OtherRebateAmount = EmployeeTDSCal.Rows[0]["RebateAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(EmployeeTDSCal.Rows[0]["RebateAmount"]);

                }
                #endregion  

                // Professional tax is summed over the same 1 April to 30 March window as the
                // earnings, and then the previous employer's PT is added.
                QryStr = "select sum(PTAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + SalaryMonthYearStartDate1 + "# and #" + SalaryMonthYearlastDate12 + "#";
               
                DeductionUnderProfessionalTax = SmartOfficePayroll_ExecuteScalarDecimal(QryStr, "");

                DeductionUnderProfessionalTax = DeductionUnderProfessionalTax + ProfessionalTax;

                // PT of 2400 plus a standard deduction of 50000 gives 52400, so a balance of
                // 560000 leaves 507600 as IncomeAfterTotalDeduction.
                TotalDeduction = DeductionUnderEntertainmentAllowence + DeductionUnderProfessionalTax + StanderedDeductionAmount;

                IncomeAfterTotalDeduction = TotalGrossSalary - TotalDeduction;

                decimal IncomeFromOtherEmloyment = 0;

                // Other Incomes
                QryStr = @"select (OtherIncome1+OtherIncome2) from PRoll_EmployeeOtherIncome  where FinancialYear=" + FinancialYear.ToString() + " and EmployeeId=" + EmployeeId.ToString();  

                IncomeFromOtherEmloyment = SmartOfficePayroll_ExecuteScalarDecimal(QryStr, "");

                // Deductions under chapter VIA
                DeductibleAmountUnderChapterV1A = 0;

                // 80C rows match the text '80C -' anywhere in the exemption name, or the exact
                // name 'PF Deduction'. The space and dash after 80C keep '80CCC -' and '80CCG -'
                // names out, since in those names another letter follows 80C.
                QryStr = @"select ExemptionName,DeclaredAmount,ActualAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName ALIKE '%80C -%' or ExemptionName='PF Deduction')";

                DataTable TdsExemptions80C = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80C, "");

                foreach (DataRow dR in TdsExemptions80C.Rows)
                {
                    // Only this block also builds a name list. Its qualifying and deductible
                    // strings both repeat ActualAmount. The numeric totals put ActualAmount into
                    // Section80CTotalDeductibleAmount and DeductibleAmount into
                    // Section80CTotalQualifyingAmount, and the latter is emitted under the column
                    // name Section80CTotalDeductibleAmount.
                    Section80CName = Section80CName + dR["ExemptionName"] + "$";
                    Section80CGrossAmount = Section80CGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80CQualifyingAmount = Section80CQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80CDeductibleAmount = Section80CDeductibleAmount + dR["ActualAmount"] + "$";

                    // Here and in every block below, ActualAmount is converted without a DBNull
                    // check, so a null actual amount throws. A null DeclaredAmount counts as 0
                    // only in this block.
                    Section80CTotalDeductibleAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80CTotalGrossAmount += dR["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeclaredAmount"]);
                    Section80CTotalQualifyingAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                // 80CCC rows get no name list, only the three amount strings and their totals.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName ALIKE '%80CCC -%')";

                DataTable dt80CCC = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", dt80CCC, "");

                foreach (DataRow dR in dt80CCC.Rows)
                {
                    Section80CCCGrossAmount = Section80CCCGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80CCCQualifyingAmount = Section80CCCQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80CCCDeductibleAmount = Section80CCCDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80CCCTotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80CCCTotalGrossAmount += Convert.ToDecimal(dR["DeclaredAmount"]);
                    Section80CCCTotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);


                }


                // 80CCG follows the same layout as 80CCC: declared, actual and deductible strings
                // plus three totals.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80CCG -%')";


                DataTable dt80CCG = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", dt80CCG, "");

                foreach (DataRow dR in dt80CCG.Rows)
                {
                    Section80CCGGrossAmount = Section80CCGGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80CCGQualifyingAmount = Section80CCGQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80CCGDeductibleAmount = Section80CCGDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80CCGTotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80CCGTotalGrossAmount += Convert.ToDecimal(dR["DeclaredAmount"]);
                    Section80CCGTotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                // '%80D -%' needs a space and dash right after 80D, so '80DD -' and '80DDB -'
                // names are left to their own blocks.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80D -%')";

                DataTable TdsExemptions80D = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80D, "");

                foreach (DataRow dR in TdsExemptions80D.Rows)
                {
                    Section80DGrossAmount = Section80DGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80DQualifyingAmount = Section80DQualifyingAmount + dR["ActualAmount"] + "$";
                    // This appends to the 80D deductible string, one entry per row.
                    Section80DDeductibleAmount = Section80DDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80DTotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80DTotalGrossAmount = Section80DTotalGrossAmount + Convert.ToDecimal(dR["DeclaredAmount"]);
                    Section80DTotalDeductibleAmount = Section80DTotalDeductibleAmount + (dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]));
                }

                // '%80E -%' does not match '80EE -' names, which the next block reads.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80E -%')";

                DataTable TdsExemptions80E = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80E, "");

                foreach (DataRow dR in TdsExemptions80E.Rows)
                {
                    Section80EGrossAmount = Section80EGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80EQualifyingAmount = Section80EQualifyingAmount + dR["ActualAmount"] + "$";
                    // Unlike most blocks, 80E and 80EE write a null DeductibleAmount into the
                    // string as 0; elsewhere a null adds an empty entry before the '$'.
                    Section80EDeductibleAmount = Section80EDeductibleAmount + (dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"])) + "$";

                    Section80ETotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80ETotalGrossAmount += Convert.ToDecimal(dR["DeclaredAmount"]);
                    Section80ETotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80EE -%')";

                DataTable TdsExemptions80EE = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80EE, "");

                foreach (DataRow dR in TdsExemptions80EE.Rows)
                {

                    Section80EEGrossAmount = Section80EEGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80EEQualifyingAmount = Section80EEQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80EEDeductibleAmount = Section80EEDeductibleAmount + (dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"])) + "$";

                    Section80EETotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80EETotalGrossAmount += Convert.ToDecimal(dR["DeclaredAmount"]);
                    Section80EETotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                // This pattern has no space before the dash, '80G-', and it still leaves out
                // '80GGC-' names because a G follows 80G there.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName ALIKE '%80G-%')";

                DataTable TdsExemptions80G = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80G, "");

                foreach (DataRow dR in TdsExemptions80G.Rows)
                {
                    Section80GGrossAmount = Section80GGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80GQualifyingAmount = Section80GQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80GDeductibleAmount = Section80GDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80GTotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80GTotalGrossAmount = Section80GTotalGrossAmount + Convert.ToDecimal(dR["DeclaredAmount"]);
                    // A null DeductibleAmount is skipped, which has the same effect on the total
                    // as adding 0.
                    if (dR["DeductibleAmount"] != DBNull.Value)
                        Section80GTotalDeductibleAmount += Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName ALIKE '%80GGC-%')";

                DataTable TdsExemptions80GGC = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80GGC, "");

                foreach (DataRow dR in TdsExemptions80GGC.Rows)
                {
                    Section80GGCGrossAmount = Section80GGCGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80GGCQualifyingAmount = Section80GGCQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80GGCDeductibleAmount = Section80GGCDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80GGCTotalQualifiedAmount = Section80GGCTotalQualifiedAmount + Convert.ToDecimal(dR["ActualAmount"]);
                    // For 80GGC, and likewise for 80U, 80DD and 80DDB, the gross total is summed
                    // from ActualAmount, while the gross string lists DeclaredAmount.
                    Section80GGCTotalGrossAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80GGCTotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                // The 80U pattern has no dash, so any exemption name that contains 80U matches.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80U%')";

                DataTable TdsExemptions80U = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80U, "");

                foreach (DataRow dR in TdsExemptions80U.Rows)
                {
                    Section80UGrossAmount = Section80UGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80UQualifyingAmount = Section80UQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80UDeductibleAmount = Section80UDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80UTotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80UTotalGrossAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80UTotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }

                // 80DD and 80DDB use the same layout, and '80DD -' does not match '80DDB -' names
                // because a B follows 80DD there.
                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80DD -%')";

                DataTable TdsExemptions80DD = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80DD, "");

                foreach (DataRow dR in TdsExemptions80DD.Rows)
                {
                    Section80DDGrossAmount = Section80DDGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80DDQualifyingAmount = Section80DDQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80DDDeductibleAmount = Section80DDDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80DDTotalGrossAmount = Section80DDTotalGrossAmount + Convert.ToDecimal(dR["ActualAmount"]);
                    Section80DDTotalQualifiedAmount = Section80DDTotalQualifiedAmount + Convert.ToDecimal(dR["ActualAmount"]);
                    Section80DDTotalDeductibleAmount = Section80DDTotalDeductibleAmount + (dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]));
                }


                QryStr = @"select ActualAmount,DeclaredAmount,DeductibleAmount FROM  PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId  where EmployeeId=" + EmployeeId.ToString() + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear.ToString() + " and   (ExemptionName like '%80DDB -%')";

                DataTable TdsExemptions80DDB = new DataTable();
                SmartOfficePayroll_FillDataTable(QryStr, "", TdsExemptions80DDB, "");

                foreach (DataRow dR in TdsExemptions80DDB.Rows)
                {
                    Section80DDBGrossAmount = Section80DDBGrossAmount + dR["DeclaredAmount"] + "$";
                    Section80DDBQualifyingAmount = Section80DDBQualifyingAmount + dR["ActualAmount"] + "$";
                    Section80DDBDeductibleAmount = Section80DDBDeductibleAmount + dR["DeductibleAmount"] + "$";

                    Section80DDBTotalQualifiedAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80DDBTotalGrossAmount += Convert.ToDecimal(dR["ActualAmount"]);
                    Section80DDBTotalDeductibleAmount += dR["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dR["DeductibleAmount"]);
                }


                // Reset right before the reads, so the house property totals come only from the
                // two queries below.
                DeductionUnderSection24SelfOccupied = 0;
                DeductionUnderSection24LetOut = 0;
                TotalIncomeofSelfOccupiedAndLetOut = 0;

                // The let-out property deduction and the self-occupied eligible deduction for the
                // year are each read as a single scalar.
                QryStr = @"select ITDeductionAmount from PRoll_EmployeeLetOutHouseProperty where EmployeeId=" + EmployeeId.ToString()+ " and FinancialYear=" + FinancialYear.ToString();
                DeductionUnderSection24LetOut = SmartOfficePayroll_ExecuteScalarDecimal(QryStr, "");

                QryStr = @"select TotalEligibleDeduction from PRoll_EmployeeSelfOccupiedHouseProperty where EmployeeId=" + EmployeeId.ToString() + " and FinancialYear=" + FinancialYear.ToString();
                DeductionUnderSection24SelfOccupied = SmartOfficePayroll_ExecuteScalarDecimal(QryStr, "");


                // The sum of both other-income columns across the employee's rows for the year.
                QryStr = @"select sum(OtherIncome1)+sum(OtherIncome2) from PRoll_EmployeeOtherIncome where EmployeeId=" + EmployeeId.ToString()+ " and FinancialYear=" + FinancialYear.ToString();
                IncomeUnderHousing = SmartOfficePayroll_ExecuteScalarDecimal(QryStr, "");

                // Other income plus the let-out amount minus the self-occupied deduction: 10000 +
                // 0 - 200000 gives -190000, which is reported as OtherIncomedByEmployee.
                TotalIncomeofSelfOccupiedAndLetOut = IncomeUnderHousing + DeductionUnderSection24LetOut - DeductionUnderSection24SelfOccupied;


                // Continuing the example, 507600 + (-190000) gives 317600.
                GrossTotalAfterTotalIncome = IncomeAfterTotalDeduction + TotalIncomeofSelfOccupiedAndLetOut;

                // The deduction total is taken from the stored computation's TotalExemptedAmount,
                // not from the section totals above, and rounded to a whole number.
                // Convert.ToInt64 rounds halves to even, so 150000.5 gives 150000 and 150001.5
                // gives 150002.
                DeductibleAmountUnderChapterV1A = Convert.ToDecimal(Convert.ToInt64(TotalExemptedAmount));

                // Taxable income is rounded the same way after the subtraction: 317600 - 150000
                // gives 167600.
                TotalIncomeAfterDeductibleAmountUnderChapterV1A = GrossTotalAfterTotalIncome - DeductibleAmountUnderChapterV1A ;
                TotalIncomeAfterDeductibleAmountUnderChapterV1A = Convert.ToDecimal(Convert.ToInt64(TotalIncomeAfterDeductibleAmountUnderChapterV1A));

                // The tax figures are copied from the computation row. All of them except
                // TaxAfterRebate are then rounded to whole numbers with the same half-to-even
                // rule.
                TaxOnTotalIncome= CalculatedRawTax;
                TaxAfterRebate = TaxToBePaidRawTax;
                IncomeEducationCess = TaxToBePaidEduCess;
                TotalTaxPayable = TaxToBePaid;
                ReliefUnderSection89 = RebateAmountSRTax;
                TaxOnTotalIncome = Convert.ToDecimal(Convert.ToInt64(TaxOnTotalIncome));
                ReliefUnderSection89 = Convert.ToDecimal(Convert.ToInt64(ReliefUnderSection89));
                IncomeEducationCess = Convert.ToDecimal(Convert.ToInt64(IncomeEducationCess));
                TotalTaxPayable = Convert.ToDecimal(Convert.ToInt64(TotalTaxPayable));

                // Builds a one-row SELECT with no FROM clause in which every column is a quoted
                // literal, so every field arrives as text. Free-text values pass through
                // Form16SqlText, while numbers and '$' lists are spliced in unchanged. The
                // TotalGrossSalary column carries GrossSalarySection17, and
                // BalanceGrossLessAllowence carries the TotalGrossSalary variable.
                string QryStr9 = "select   '" + EmployeeId.ToString() + "' as EmployeeId,'" + Form16SqlText(MasterCompanyName) + "' as MasterCompanyName, '" + PeriodOfEmploymentYearFrom + "' as PeriodOfEmploymentYearFrom, '" + PeriodOfEmploymentYearTo  + "' as PeriodOfEmploymentYearTo, '" + Form16SqlText(WorkedAt) + "' as EmployeeAddress, '" + Form16SqlText(MasterCompanyAddress) + "' as MasterCompanyAddress, '" + Form16SqlText(CompanyPAN) + "' as CompanyPanno , '" + Form16SqlText(CompanyTAN) + "' as CompanyTanno , '" + Form16SqlText(ComapnyNameWithBranchAddress) + "' as ComapnyNameWithBranchAddress , '" + AssesmentYear + "' as AssessmentYear , '' as Periodwiththeemployer ,  '" + Form16SqlText(EmployeeCode) + "' as EmployeeCode,'" + Form16SqlText(EmployeeName) + "' as EmployeeName,'" + Form16SqlText(EmployeePAN) + "' as PANNo,'" + GrossSalarySection17 + "' as GrossSalarySection17,'" + GrossSalarySection17_2 + "' as GrossSalarySection17_2,'" + GrossSalarySection17_3 + "' as GrossSalarySection17_3,'" + GrossSalarySection17 + "' as TotalGrossSalary,'" + AllowenceExemptedHRA + "' as AllowenceExemptedHRA,'" + AllowenceExemptedLTA + "' as AllowenceExemptedLTA,'" + AllowenceExemptedConveyance + "' as AllowenceExemptedConveyance,'" + AllowenceExemptedMedical + "' as AllowenceExemptedMedical,'" + TotalGrossSalary + "' as BalanceGrossLessAllowence,'" + IncomeAfterExemption + "' as TotalIncomePreviousEmployment,'" + DeductionUnderEntertainmentAllowence + "' as DeductionUnderEntertainmentAllowence,'" + DeductionUnderProfessionalTax + "' as DeductionUnderProfessionalTax,'" + TotalDeduction + "' as TotalDeduction,'" + IncomeAfterTotalDeduction + "' as IncomeAfterTotalDeduction,'" + TotalIncomeofSelfOccupiedAndLetOut + "' as OtherIncomedByEmployee,'" + GrossTotalAfterTotalIncome + "' as GrossTotalAfterTotalIncome,'" + TaxPayableInVerification + "' as TaxPayableInVerification,'" + Section80CCCName + "' as Section80CCCName,'" + Section80CCCGrossAmount + "' as Section80CCCGrossAmount,'" + Section80CCCQualifyingAmount + "' as Section80CCCQualifyingAmount ,'" + Section80CCCDeductibleAmount + "' as Section80CCCDeductibleAmount ,'" + Section80CCGName + "' as Section80CCGName ,'" + Section80CCGGrossAmount + "' as Section80CCGGrossAmount ,'" + Section80CCGQualifyingAmount + "' as Section80CCGQualifyingAmount ,'" + Section80CCGDeductibleAmount + "' as Section80CCGDeductibleAmount ,'" + Section80DName + "' as Section80DName ,'" + Section80DGrossAmount + "' as Section80DGrossAmount ,'" + Section80DQualifyingAmount + "' as Section80DQualifyingAmount ,'" + Section80DDeductibleAmount + "' as Section80DDeductibleAmount ,'" + Section80EName + "' as Section80EName,'" + Section80EGrossAmount + "' as Section80EGrossAmount ,'" + Section80EQualifyingAmount + "' as Section80EQualifyingAmount ,'" + Section80EDeductibleAmount + "' as Section80EDeductibleAmount ,'" + Section80DDName + "' as Section80DDName,'" + Section80DDGrossAmount + "' as Section80DDGrossAmount ,'" + Section80DDQualifyingAmount + "' as Section80DDQualifyingAmount ,'" + Section80DDDeductibleAmount + "' as Section80DDDeductibleAmount ,'" + Section80GName + "' as Section80GName,'" + Section80GGrossAmount + "' as Section80GGrossAmount ,'" + Section80GQualifyingAmount + "' as Section80GQualifyingAmount ,'" + Section80GDeductibleAmount + "' as Section80GDeductibleAmount ,'" + Section80GGCName + "' as Section80GGCName,'" + Section80GGCGrossAmount + "' as Section80GGCGrossAmount ,'" + Section80GGCQualifyingAmount + "' as Section80GGCQualifyingAmount ,'" + Section80GGCDeductibleAmount + "' as Section80GGCDeductibleAmount ,'" + Section80UName + "' as Section80UName,'" + Section80UGrossAmount + "' as Section80UGrossAmount ,'" + Section80UQualifyingAmount + "' as Section80UQualifyingAmount ,'" + Section80UDeductibleAmount + "' as Section80UDeductibleAmount ,'" + Section80DDBName + "' as Section80DDBName,'" + Section80DDBGrossAmount + "' as Section80DDBGrossAmount ,'" + Section80DDBQualifyingAmount + "' as Section80DDBQualifyingAmount ,'" + Section80DDBDeductibleAmount + "' as Section80DDBDeductibleAmount ,'" + DeductibleAmountUnderChapterV1A + "' as TotalDeductibleAmountUnderChapterV1A ,'" + TotalIncomeAfterDeductibleAmountUnderChapterV1A + "' as TotalIncomeAfterDeductibleAmountUnderChapterV1A ,'" + TaxOnTotalIncome + "' as TaxOnTotalIncome,'" + TaxAfterRebate + "' as TaxAfterRebate,'" + IncomeEducationCess + "' as EducationCessAmount,'" + TotalTaxPayable + "' as TotalTaxPayable ,'" + TaxPayableFinalAmount + "' as TaxPayableFinalAmount ,'" + ReliefUnderSection89 + "' as ReliefUnderSection89,'" + Section80CTotalGrossAmount + "' as Section80CTotalGrossAmount,'" + Section80CTotalQualifyingAmount + "' as Section80CTotalDeductibleAmount,'" + Section80CCCTotalQualifiedAmount + "' as Section80CCCTotalQualifiedAmount,'" + Section80CCCTotalGrossAmount + "' as Section80CCCTotalGrossdAmount,'" + Section80CCCTotalDeductibleAmount + "' as Section80CCCTotalDeducitibleAmount,'" + Section80CCGTotalQualifiedAmount + "' as Section80CCGTotalQualifiedAmount,'" + Section80CCGTotalGrossAmount + "' as Section80CCGTotalGrossdAmount,'" + Section80CCGTotalDeductibleAmount + "' as Section80CCGTotalDeductibleAmount,'" + Section80DTotalQualifiedAmount + "' as Section80DTotalQualifiedAmount,'" + Section80DTotalGrossAmount + "' as Section80DTotalGrossAmount ,'" + Section80DTotalDeductibleAmount + "' as Section80DTotalDeductibleAmount,'" + Section80ETotalQualifiedAmount + "' as Section80ETotalQualifiedAmount,'" + Section80ETotalGrossAmount + "' as Section80ETotalGrossAmount,'" + Section80ETotalDeductibleAmount + "' as Section80ETotalDeductibleAmount,'" + Section80EETotalQualifiedAmount + "' as Section80EETotalQualifiedAmount,'" + Section80EETotalGrossAmount + "' as Section80EETotalGrossAmount,'" + Section80EETotalDeductibleAmount + "' as Section80EETotalDeductibleAmount,'" + Section80DDTotalQualifiedAmount + "' as Section80DDTotalQualifiedAmount,'" + Section80DDTotalGrossAmount + "' as Section80DDTotalGrossAmount,'" + Section80DDTotalDeductibleAmount + "' as Section80DDTotalDeductibleAmount,'" + Section80GTotalQualifiedAmount + "' as Section80GTotalQualifiedAmount,'" + Section80GTotalGrossAmount + "' as Section80GTotalGrossAmount,'" + Section80GTotalDeductibleAmount + "' as Section80GTotalDeductibleAmount,'" + Section80GGCTotalQualifiedAmount + "' as Section80GGCTotalQualifiedAmount,'" + Section80GGCTotalGrossAmount + "' as Section80GGCTotalGrossAmount,'" + Section80GGCTotalDeductibleAmount + "' as Section80GGCTotalDeductibleAmount,'" + Section80UTotalQualifiedAmount + "' as Section80UTotalQualifiedAmount,'" + Section80UTotalGrossAmount + "' as Section80UTotalGrossAmount,'" + Section80UTotalDeductibleAmount + "' as Section80UTotalDeductibleAmount ,'" + Section80DDBTotalQualifiedAmount + "' as Section80DDBTotalQualifiedAmount,'" + DeductionUnderSection24SelfOccupied + "' as DeductionUnderSection24SelfOccupied,'" + Section80DDBTotalGrossAmount + "' as Section80DDBTotalGrossAmount,'" + OtherRebateAmount + "' as RebateAmount,'" + Section80DDBTotalDeductibleAmount + "' as Section80DDBTotalDeductibleAmount";
              
                DataTable EmployeeActualSalaryHeads117=new DataTable();

                // Running the literal SELECT through the same fill helper yields a DataTable with
                // one row that holds every report field.
                SmartOfficePayroll_FillDataTable(QryStr9, "", EmployeeActualSalaryHeads117, "");


                
                // The 80C name and amount lists are added afterwards as extra columns and written
                // into row 0. Writing to Rows[0] throws if the fill returned no row.
                EmployeeActualSalaryHeads117.Columns.Add("Section80CName");
                EmployeeActualSalaryHeads117.Columns.Add("Section80CGrossAmount");
                EmployeeActualSalaryHeads117.Columns.Add("Section80CQualifyingAmount");
                EmployeeActualSalaryHeads117.Columns.Add("Section80CDeductibleAmount");

                EmployeeActualSalaryHeads117.Rows[0]["Section80CName"] = Section80CName;
                EmployeeActualSalaryHeads117.Rows[0]["Section80CGrossAmount"] = Section80CGrossAmount;
                EmployeeActualSalaryHeads117.Rows[0]["Section80CQualifyingAmount"] = Section80CQualifyingAmount;
                EmployeeActualSalaryHeads117.Rows[0]["Section80CDeductibleAmount"] = Section80CDeductibleAmount;

                // The report row becomes table 1, after the Section 10 exemption table.
                ds.Tables.Add(EmployeeActualSalaryHeads117);


            }

            finally
            {
                // Runs after success or after any exception, so the connection opened at the start
                // is closed on every path.
                CloseConnection();
            }
            // Reached only when no exception occurred, and the DataSet then holds both tables.
            return ds;
        }

        /// <summary>
        /// Prepares text for a single-quoted SQL literal by doubling each single quote, and turns
        /// null into an empty string. For example, Men's Wear becomes Men''s Wear.
        /// </summary>
        private static string Form16SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}

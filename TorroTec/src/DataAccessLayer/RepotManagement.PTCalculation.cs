/*
 * Computes professional tax (PT) amounts and a month-by-month house rent allowance (HRA) exemption
 * projection, and builds the data sets behind the ESI, LWF and PT monthly reports. Both PT
 * calculators first total the caller's salary-structure rows flagged as PT-dependent. They then
 * look up a slab rate in PRoll_PTGroupRate by group, effective date, gross and gender, apply a
 * per-month override, and apply half-yearly handling for September and March. The HRA method walks
 * the months in a range, adds the lowest of three figures for each month and returns the totals as
 * a tuple. The report methods run OpenConnection, fill several DataTables through the base-class
 * helpers, add them to a DataSet in a fixed order and close the connection in a finally block.
 */
using MoreLinq;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {
           /// <summary>
           /// Returns the PT for one salary month. The result is zero when IsZeroPT is true or
           /// PTGroupId is zero or negative, because neither branch changes the initial 0.
           /// SalaryMonth must parse with Convert.ToDateTime. objSalaryStructureHeadsDataTable must
           /// have IsPTDependOn, SalaryHeadId and SalaryHeadAmount columns. EmployeeId is used only
           /// by the half-yearly cumulative lookups.
           /// </summary>
           public decimal CalculatePT(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable, bool IsZeroPT, int PTGroupId, string Gender)
        {
            decimal GrossAmount = 0;
            decimal PTAmount = 0;
            if (IsZeroPT)
            {
                PTAmount = 0;
                GrossAmount = 0;
            }
            else
            if (!IsZeroPT && PTGroupId > 0)
            {
                // Doubling single quotes lets the gender text sit inside the quoted SQL literal
                // below. A null gender becomes an empty string, so only rate rows with an empty
                // Gender can match it.
                Gender = (Gender ?? "").Replace("'", "''");
                // Rewriting the month as yyyy-MM-dd makes it fit the #...# date delimiters in the
                // queries below. The same text is parsed back with Convert.ToDateTime wherever the
                // month or year is needed.
                SalaryMonth = Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd");
                // Each flagged row is looked up again by its SalaryHeadId, and the first row with
                // that id supplies the amount. If two flagged rows share a head id, the first
                // row's amount is added twice.
                DataRow[] PTIsDependOn = objSalaryStructureHeadsDataTable.Select("IsPTDependOn=1");
                foreach (DataRow obj in PTIsDependOn)
                {
                    DataRow objRow = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + obj["SalaryHeadId"])?.FirstOrDefault();
                    if (objRow != null)
                        GrossAmount += Convert.ToDecimal(objRow["SalaryHeadAmount"]);
                }
                string ReturnPeriod = "";
                // Only the exact text "Half Yearly" switches on the half-yearly handling further
                // down. Any other value, including an empty result, keeps the monthly slab rate.
                ReturnPeriod = SmartOfficePayroll_ExecuteScalarString("select ReturnPeriod from PRoll_PTGroup where PTGroupId=" + PTGroupId, "");
                // Takes the newest rate row whose EffectiveFrom is on or before the salary month
                // and whose slab contains the gross, with both ends inclusive because of BETWEEN.
                // Example: a gross of 12000 against a slab of 10001 to 15000 with PTRate 150 gives
                // 150.
                PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                // This query and the three lookups after it use the same filter and ordering as
                // the PTRate query, so all of them read from the same top rate row.
                int PTGroupRateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupRateId from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                int lastmonth = 0;
                decimal lastMonthAmount = 0;
                int LastMonthRateId = 0;
                lastmonth = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonth from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                lastMonthAmount = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonthAmount from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                LastMonthRateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupRateId from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                // A nonzero LastMonth on the matched row names a calendar month that uses
                // LastMonthAmount instead of PTRate. Example: LastMonth 2 with a February salary
                // month returns LastMonthAmount; any other month keeps PTRate.
                if (lastmonth > 0)
                {
                    if (Convert.ToDateTime(SalaryMonth).Month == lastmonth)
                    {
                        PTAmount = lastMonthAmount;
                        PTGroupRateId = LastMonthRateId;
                    }
                }
                string startDate = "";
                string endDate = "";
                int Month = 0;
                int Year = 0;
                decimal PTMonthlyAmount = 0;
                Month = Convert.ToDateTime(SalaryMonth).Month;
                Year = Convert.ToDateTime(SalaryMonth).Year;
                int FinYear = 0;
                // Under half-yearly returns the PT is cleared for every month. It is set again
                // only in September and March, where the rate is chosen by the half-year's
                // cumulative gross rather than by one month's gross.
                if (ReturnPeriod == "Half Yearly")
                {
                    PTAmount = 0;
                    // September covers April to September of the same year. FinYear resolves to
                    // the salary month's own year here, because Month is 9.
                    if (Convert.ToDateTime(SalaryMonth).Month == 9)
                    {
                        if (Month <= 3)
                            FinYear = Year - 1;
                        else
                            FinYear = Year;
                        startDate = FinYear + "-04-01";
                        endDate = FinYear + "-08-01";
                        // Adds up the PTGrossAmount already recorded from April 1 to August 1.
                        // Example: for 2023-09-01 it sums 2023-04-01 to 2023-08-01, adds
                        // September's gross, and looks up the slab for that six-month total.
                        PTMonthlyAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(PTGrossAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId=" + ToIdList(EmployeeId) + " and SalaryMonthYear between #" + startDate + "# and #" + endDate + "#", "");
                        PTMonthlyAmount += GrossAmount;
                        PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and  #" + SalaryMonth + "#>=EffectiveFrom and " + PTMonthlyAmount + " between MiniumSlab and MaxiumSlab  and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                    }
                    else if (Convert.ToDateTime(SalaryMonth).Month == 3)
                    {
                        // March covers October of the previous year through March. Example: for
                        // 2024-03-01 it sums the PTGrossAmount recorded from 2023-10-01 to
                        // 2024-02-01 and adds March's gross.
                        string startDate1 = "";
                        string endDate1 = "";
                        FinYear = Year;
                        startDate1 = (FinYear - 1) + "-10-01";
                        endDate1 = FinYear + "-02-01";
                        PTMonthlyAmount = SmartOfficePayroll_ExecuteScalarDecimal("select SUM(PTGrossAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId=" + ToIdList(EmployeeId) + " and SalaryMonthYear between #" + startDate1 + "# and #" + endDate1 + "#", "");
                        PTMonthlyAmount += GrossAmount;
                        // The six-month total is compared against the same MiniumSlab and
                        // MaxiumSlab columns as a single month's gross, so half-yearly groups need
                        // slabs sized for six-month amounts.
                        PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and  #" + SalaryMonth + "#>=EffectiveFrom and " + PTMonthlyAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                    }

                }
            }
            // Any months that matched the LastMonth override are overwritten by the half-yearly
            // logic when the group's return period is half-yearly.
            return PTAmount;
        }
        /// <summary>
        /// Projects the HRA exemption for one employee over BeginMonth to EndMonth. The tuple
        /// holds, in order: rent paid, the exemption, HRA received, rent minus ten percent of
        /// Basic+DA, and the 40/50 percent figure. The input table must carry SalaryMonthYear,
        /// SalaryHeadId and SalaryHeadAmount columns plus the reference column each branch filters
        /// on.
        /// </summary>
        public Tuple<decimal, decimal, decimal, decimal, decimal> EmployeeHRAForProjection(int EmployeeId, DateTime BeginMonth, DateTime EndMonth, int FinancialYear, DataTable objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable)
        {
            string strIsZeroHRA = "select top 1 IsZeroHRA from Employees where EmployeeId=" + EmployeeId;
            // IsZeroHRA is read once at the start and applied only at the end of the
            // month-by-month branch.
            bool IsZeroHRA = SmartOfficePayroll_ExecuteScalarBool(strIsZeroHRA, "");
            bool IsMetro = true;
            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            ralroNor.ClassObj.Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(EmployeeId);
            CompanyManagement objCompanyManagement = new CompanyManagement();
            ralroNor.ClassObj.Company objCompany = objCompanyManagement.GetCompanyDetails(objEmployee.CompanyId);
            // A joining date whose year is 1900 is treated as absent in the day counts below.
            DateTime DOJ = objEmployee.DOJ;
            DateTime DOR = objEmployee.DOR;
            int MetroIdd = 1;
            decimal HRAExemption = 0;
            StringBuilder strRent = new StringBuilder();
            if (!IsMetro)
            {
                DateTime BeginMonth1 = BeginMonth;
                DateTime EndMonth1 = EndMonth;
                decimal ActualHRAReceivedTheoritical = 0;

                // Adds up every row tagged TDSExemptionReferenceId 3 across the whole table, with
                // no month filter.
                DataRow[] objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_NRows = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Select("TDSExemptionReferenceId=3  ");
                foreach (DataRow Row in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_NRows)
                    ActualHRAReceivedTheoritical += Convert.ToDecimal(Row["SalaryHeadAmount"]);


                decimal RentPaid = 0;
                decimal BasicDA = 0;
                decimal TenPercentOfBasicDA = 0;
                int attendanceyear = 0;
                // sumdate is March 31 of the following calendar year. Example: FinancialYear 2023
                // gives 2024-03-31.
                DateTime sumdate = Convert.ToDateTime((FinancialYear + 1) + "-03-31");
                if (DOJ.Year != 1900)
                    attendanceyear = Math.Abs(CommonFunction.DateDiff_int(DateInterval.Day, DOJ, sumdate));


                // When the relieving date falls before that year end, the day count runs from
                // joining to relieving instead.
                if (DOR < sumdate)
                {
                    if (DOJ.Year != 1900)
                        attendanceyear = Math.Abs(CommonFunction.DateDiff_int(DateInterval.Day, DOJ, DOR));
                }

                // The rent figure is the declared amount for exemption id 1 in the given financial
                // year.
                string strApprovedDeclaredAmount = "Select Top 1 DeclaredAmount from proll_EmployeeTDSExemption where FinancialYear=" + FinancialYear + " and TDSExemptionId=1 and EmployeeId=" + EmployeeId;
                RentPaid = SmartOfficePayroll_ExecuteScalarDecimal(strApprovedDeclaredAmount, "");

                // Basic and DA rows are those tagged 2 or 12 whose SalaryMonthYear lies between
                // the two months. The range test compares against yyyy-MM-dd text.
                DataRow[] objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_BasicDABasic = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Select("TDSExemptionReferenceId in(2,12) and SalaryMonthYear >= '" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryMonthYear<='" + EndMonth1.ToString("yyyy-MM-dd") + "'");
                foreach (DataRow Row in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_BasicDABasic)
                    BasicDA += Convert.ToDecimal(Row["SalaryHeadAmount"]);
                TenPercentOfBasicDA = ((BasicDA) * Convert.ToDecimal(.10));
                decimal RentMinus10PerOfBasic = ((RentPaid - TenPercentOfBasicDA));
                decimal FourtyPercentOfBDWithOutMetro = 0;
                // MetroIdd is set to 1 above, so the 50 percent rate applies in this branch.
                if (MetroIdd == 0)
                    FourtyPercentOfBDWithOutMetro = ((BasicDA) * Convert.ToDecimal(.40));
                else
                    FourtyPercentOfBDWithOutMetro = ((BasicDA) * Convert.ToDecimal(.50));

                decimal abc = 0;
                decimal xyz = 0;
                // The two comparisons pick the smallest of HRA received, rent minus ten percent,
                // and the percentage of Basic+DA. Example: HRA 120000, rent 150000 and Basic+DA
                // 400000 give 110000 against 200000, so the exemption is 110000.
                if (ActualHRAReceivedTheoritical > RentMinus10PerOfBasic)
                    abc = RentMinus10PerOfBasic;
                else
                    abc = ActualHRAReceivedTheoritical;
                if (abc > FourtyPercentOfBDWithOutMetro)
                    xyz = FourtyPercentOfBDWithOutMetro;
                else
                    xyz = abc;
                HRAExemption = xyz;
                // Rent below ten percent of Basic+DA makes the difference negative. It is clamped
                // to 0 so that no negative exemption is returned.
                if (HRAExemption < 0)
                    HRAExemption = 0;
                return Tuple.Create(RentPaid, HRAExemption, ActualHRAReceivedTheoritical, RentMinus10PerOfBasic, FourtyPercentOfBDWithOutMetro);
            }
            else
            {
                DateTime BeginMonth1 = BeginMonth;
                DateTime EndMonth1 = EndMonth;
                bool IsMetroIdd = false;
                // The metro flag is read for the first month here and read again for each month
                // inside the loop.
                IsMetroIdd = SmartOfficePayroll_ExecuteScalarBool("select IsMetro from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId, "");
                decimal ActualHRAReceivedTheoritical = 0;
                decimal ActualHRAReceivedTheoriticalTotal = 0;
                decimal RentPaid = 0;
                decimal RentPaid1 = 0;
                decimal RentMinus10PerOfBasicDATotal = 0;
                decimal FourtyPercentOfBDWithOutMetroTotal = 0;

                // Steps one calendar month at a time from BeginMonth to EndMonth inclusive. The
                // filters below match SalaryMonthYear and RentPaidMonth exactly, so BeginMonth
                // must fall on the same day of the month as the stored dates. If BeginMonth is
                // after EndMonth, the loop does not run and every total stays zero.
                for (; BeginMonth1 <= EndMonth1; BeginMonth1 = BeginMonth1.AddMonths(1))
                {
                    IsMetroIdd = SmartOfficePayroll_ExecuteScalarBool("select IsMetro from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId, "");

                    decimal ActualHRAReceivedTheoriticalSUM = 0;
                    // For a month with HRA rows, the table amounts plus any arrears for the same
                    // head and month make up the month's figure. ActualHRAReceivedTheoritical
                    // keeps only the database amount of the last head read. A month with no rows
                    // reuses that carried value without arrears. Example: April has 10000 plus a
                    // 500 arrear, giving 10500, and a May with no rows takes 10000.
                    DataRow[] objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_HRA = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Select("TDSRefId=3 and SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "'");
                    if (objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_HRA.Length != 0)
                    {
                        ActualHRAReceivedTheoritical = 0;
                        foreach (DataRow Row in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_HRA)
                        {
                            ActualHRAReceivedTheoriticalSUM += Convert.ToDecimal(Row["SalaryHeadAmount"]);
                            string SalaryHeadId = Row["SalaryHeadId"].ToString();
                            string strSalaryHeadAmount = "select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where employeeid=" + EmployeeId + " and SalaryMonthYear=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + SalaryHeadId;
                            ActualHRAReceivedTheoritical = SmartOfficePayroll_ExecuteScalarDecimal(strSalaryHeadAmount, "");
                            /// Arrear Amount Added
                            string strArrersSalaryHeadAmount = "select ArrearAmount from PRoll_EmployeeArrearAmount where employeeid=" + EmployeeId + " and ArrearEarnedMonth=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + SalaryHeadId;
                            decimal ArrersSalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(strArrersSalaryHeadAmount, "");
                            ActualHRAReceivedTheoriticalSUM += ArrersSalaryHeadAmount;                            
                        }                          
                    }
                    else
                        ActualHRAReceivedTheoriticalSUM += ActualHRAReceivedTheoritical;
                    // strRent collects per-month text lines for each intermediate figure.
                    strRent.AppendLine("ActualHRAReceivedTheoritical - " + ActualHRAReceivedTheoriticalSUM + " Month - " + BeginMonth1.ToString("dd-MMM-yyyy"));
                    ActualHRAReceivedTheoriticalTotal += ActualHRAReceivedTheoriticalSUM;
                    decimal MonthlyRentPaid = 0;
                    decimal RentPaidSUM = 0;
                    // The rent actually paid for the month comes from the monthly rent table,
                    // independent of the salary heads.
                    MonthlyRentPaid = SmartOfficePayroll_ExecuteScalarDecimal("select RentPaidAmount from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId, "");
                    // Despite the variable name, RentPaidSUM collects Basic+DA for the month: the
                    // rows tagged 2 or 12 plus their arrears. RentPaid tracks the database amounts
                    // of those heads and is carried into months that have no such rows, the same
                    // way HRA is carried above.
                    DataRow[] objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_RentPaid = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable.Select("TDSRefId in (2,12) and SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "'");
                    if (objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_RentPaid.Length != 0)
                    {
                        RentPaid = 0;
                        foreach (DataRow Row in objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails_RentPaid)
                        {
                            RentPaidSUM += Convert.ToDecimal(Row["SalaryHeadAmount"]);
                            string SalaryHeadId = Row["SalaryHeadId"].ToString();
                            string strSalaryHeadAmount = "select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where employeeid=" + EmployeeId + " and SalaryMonthYear=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + SalaryHeadId;
                            RentPaid += SmartOfficePayroll_ExecuteScalarDecimal(strSalaryHeadAmount, "");
                            /// Arrear Amount 
                            string strArrersSalaryHeadAmount = "select ArrearAmount from PRoll_EmployeeArrearAmount where employeeid=" + EmployeeId + " and ArrearEarnedMonth=#" + BeginMonth1.ToString("yyyy-MM-dd") + "# and SalaryHeadId=" + SalaryHeadId;
                            decimal ArrersSalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(strArrersSalaryHeadAmount, "");
                            RentPaidSUM += ArrersSalaryHeadAmount;
                        }                       
                    }
                    else
                        RentPaidSUM += RentPaid;
                    // RentPaid1 totals the declared monthly rent and becomes the first tuple item.
                    RentPaid1 += MonthlyRentPaid;
                    decimal RentMinus10PerOfBasicDAAA = 0;
                    // Example: rent 15000 and Basic+DA 40000 give 15000 - 4000 = 11000. A negative
                    // result is clamped to 0 before it is added to the total.
                    RentMinus10PerOfBasicDAAA = ((MonthlyRentPaid - RentPaidSUM * Convert.ToDecimal(.10)));
                    strRent.AppendLine("RentPaid-10%(Basic+DA - " + RentMinus10PerOfBasicDAAA + " Month - " + BeginMonth1.ToString("dd-MMM-yyyy"));
                    if (RentMinus10PerOfBasicDAAA < 0)
                        RentMinus10PerOfBasicDAAA = 0;
                    RentMinus10PerOfBasicDATotal += RentMinus10PerOfBasicDAAA;
                    decimal FourtyPercentOfBDWithOutMetro = 0;
                    // Months not marked metro use 40 percent of Basic+DA and metro months use 50
                    // percent. Example: 40000 gives 16000 or 20000.
                    if (IsMetroIdd == false)
                        FourtyPercentOfBDWithOutMetro = ((RentPaidSUM) * Convert.ToDecimal(.40));
                    else
                        FourtyPercentOfBDWithOutMetro = ((RentPaidSUM) * Convert.ToDecimal(.50));
                    strRent.AppendLine("40% Basic+DA  - " + FourtyPercentOfBDWithOutMetro + " Month - " + BeginMonth1.ToString("dd-MMM-yyyy"));
                    FourtyPercentOfBDWithOutMetroTotal += FourtyPercentOfBDWithOutMetro;

                    // The month's exemption is the smallest of the three figures, floored at zero.
                    // Example: HRA 12000, rent difference 11000 and percentage 20000 add 11000 to
                    // the running exemption.
                    decimal[] tehri = new decimal[] { ActualHRAReceivedTheoriticalSUM, RentMinus10PerOfBasicDAAA, FourtyPercentOfBDWithOutMetro };

                    if (HRAExemption < 0)
                        HRAExemption = 0;

                    decimal Lowest = tehri.Min();
                    if (Lowest < 0)
                        Lowest = 0;

                    strRent.AppendLine("LowestOfThree  - " + Lowest + " Month - " + BeginMonth1.ToString("dd-MMM-yyyy"));
                    HRAExemption += Lowest;
                }
                if (HRAExemption < 0)
                    HRAExemption = 0;
                // When the employee is marked IsZeroHRA, rent paid, the exemption and both limit
                // totals are returned as zero. The HRA-received total is still returned as
                // computed.
                if (IsZeroHRA == true)
                {
                    FourtyPercentOfBDWithOutMetroTotal = 0;
                    RentMinus10PerOfBasicDATotal = FourtyPercentOfBDWithOutMetroTotal;
                    HRAExemption = FourtyPercentOfBDWithOutMetroTotal;
                    RentPaid1 = FourtyPercentOfBDWithOutMetroTotal;
                    return Tuple.Create(RentPaid1, HRAExemption, ActualHRAReceivedTheoriticalTotal, RentMinus10PerOfBasicDATotal, FourtyPercentOfBDWithOutMetroTotal);
                }
                else
                    return Tuple.Create(RentPaid1, HRAExemption, ActualHRAReceivedTheoriticalTotal, RentMinus10PerOfBasicDATotal, FourtyPercentOfBDWithOutMetroTotal);
            }
        }
         /// <summary>
         /// Uses the same gross and slab lookup as CalculatePT and multiplies the monthly PT by a
         /// month count for an income-tax projection. In half-yearly September and March the rate
         /// is looked up by that month's gross alone, not by a cumulative total. The count is
         /// DateDiff_int in months from the first salary month stored within BeginMonth to
         /// EndMonth, up to March 1 of FinancialYears + 1. Example: a first stored month of June
         /// 2023 with FinancialYears 2023 measures June 2023 to March 2024.
         /// </summary>
         public decimal CalculatePTForITProj(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable, bool IsZeroPT, int PTGroupId, string Gender, int FinancialYears, DateTime BeginMonth, DateTime EndMonth)
        {
            decimal GrossAmount = 0;
            decimal PTAmount = 0;
            if (IsZeroPT)
            {
                PTAmount = 0;
                GrossAmount = 0;
            }
            else
            if (!IsZeroPT && PTGroupId > 0)
            {
                // Quotes are doubled and the month is normalised for the same reasons as in
                // CalculatePT.
                Gender = (Gender ?? "").Replace("'", "''");
                SalaryMonth = Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd");
                DataRow[] PTIsDependOn = objSalaryStructureHeadsDataTable.Select("IsPTDependOn=1");
                foreach (DataRow obj in PTIsDependOn)
                {
                    DataRow objRow = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + obj["SalaryHeadId"])?.FirstOrDefault();
                    if (objRow != null)
                        GrossAmount += Convert.ToDecimal(objRow["SalaryHeadAmount"]);
                }
                string ReturnPeriod = "";
                ReturnPeriod = SmartOfficePayroll_ExecuteScalarString("select ReturnPeriod from PRoll_PTGroup where PTGroupId=" + PTGroupId, "");
                PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                int PTGroupRateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupRateId from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                int lastmonth = 0;
                decimal lastMonthAmount = 0;
                int LastMonthRateId = 0;
                lastmonth = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonth from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                lastMonthAmount = SmartOfficePayroll_ExecuteScalarInt("select top 1 LastMonthAmount from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                LastMonthRateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupRateId from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and #" + SalaryMonth + "#>=EffectiveFrom  and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                if (lastmonth > 0)
                {
                    if (Convert.ToDateTime(SalaryMonth).Month == lastmonth)
                    {
                        PTAmount = lastMonthAmount;
                        PTGroupRateId = LastMonthRateId;
                    }
                }
                string startDate = "";
                string endDate = "";
                int Month = 0;
                int Year = 0;
                Month = Convert.ToDateTime(SalaryMonth).Month;
                Year = Convert.ToDateTime(SalaryMonth).Year;
                int FinYear = 0;
                // As in CalculatePT, half-yearly groups yield zero outside September and March
                // before the multiplication below.
                if (ReturnPeriod == "Half Yearly")
                {
                    PTAmount = 0;
                    if (Convert.ToDateTime(SalaryMonth).Month == 9)
                    {
                        if (Month <= 3)
                            FinYear = Year - 1;
                        else
                            FinYear = Year;
                        startDate = FinYear + "-04-01";
                        endDate = FinYear + "-08-01";
                        // The slab is matched against the current month's GrossAmount only, so the
                        // projected PT rests on one month's gross.
                        PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and  #" + SalaryMonth + "#>=EffectiveFrom and " + GrossAmount + " between MiniumSlab and MaxiumSlab  and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                    }
                    else if (Convert.ToDateTime(SalaryMonth).Month == 3)
                    {
                        string startDate1 = "";
                        string endDate1 = "";
                        startDate1 = (FinYear - 1) + "-10-01";
                        endDate1 = FinYear + "-02-01";
                        PTAmount = SmartOfficePayroll_ExecuteScalarDecimal("select top 1 PTRate from PRoll_PTGroupRate where PTGroupId=" + PTGroupId + " and  #" + SalaryMonth + "#>=EffectiveFrom and " + GrossAmount + " between MiniumSlab and MaxiumSlab and Gender='" + Gender + "' order by EffectiveFrom desc", "");
                    }

                }
            }
            // The earliest SalaryMonthYear stored for the employee within the projection window is
            // the starting point of the month count.
            DateTime frstMonth = SmartOfficePayroll_ExecuteScalarDateTime("Select Top 1 SalaryMonthYear from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId = " + ToIdList(EmployeeId) + " and SalaryMonthYear between #" + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd") + "#  order by SalaryMonthYear asc", "");
            int diffMonth = CommonFunction.DateDiff_int(DateInterval.Month, frstMonth, Convert.ToDateTime((FinancialYears + 1) + "-03-01"));
            // The multiplication also runs when IsZeroPT is set, which leaves the result at zero.
            PTAmount = PTAmount * diffMonth;
            return PTAmount;
        }
           /// <summary>
           /// Builds four tables for the ESI report, in this order: master company details,
           /// per-employee ESI deduction rows, pay and present days, and companies with their ESI
           /// group number. Callers read the tables by position. The finally block closes the
           /// connection whether or not a fill throws, and exceptions still propagate to the
           /// caller.
           /// </summary>
           public DataSet ESIMonthlyReport(string EmployeeIds, string SalaryMonth)
        {
            DataSet dsReport = new DataSet();
            // ToIdList turns the caller's id text into the list spliced into the IN clauses below.
            EmployeeIds = ToIdList(EmployeeIds);
            try
            {
                OpenConnection();
                string strMasterCompany = "select ResponsiblePerosnName,MasterCompanyAddress,MasterCompanyName,MasterCompanyCode,MasterCompanyGroupCode from PRoll_MasterCompany";
                DataTable objMasterCompanyDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strMasterCompany, "", objMasterCompanyDataTable, "");
                 // The inner joins keep only employees that have a deduction row for the month, a
                 // company and an ESI group for that company. The IsESINo=1 filter narrows the
                 // rows further. A missing ESIGrossAmount becomes 0 through isnull.
                 string strReportQuery = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.ESINo, Employees.ESIDispensary, Employees.CompanyId, PRoll_ESIGroup.ESINumber as CompanyESINumber, isnull(PRoll_ActualEmployeePF_ESI_PT_Deductions.ESIGrossAmount , 0) as ESIGrossAmount  , PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeESIAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployerESIAmount, Companies.CompanySName, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear as SalaryMonth FROM ((Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN PRoll_ESIGroup ON Companies.ESIGroupId = PRoll_ESIGroup.ESIGroupId " +
                "where PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId in (" + EmployeeIds + ") and PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") +
                "# and IsESINo=1";
                DataTable objReportDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objReportDataTable, "");


                // Pay days and present days for the same employees and month are returned as a
                // separate table, to be matched on EmployeeId.
                strReportQuery = "SELECT PRoll_EmployeeActualPresentDays.SalaryPayDays as PayDays, PRoll_EmployeeActualPresentDays.PresentDays as PresentCount, PRoll_EmployeeActualPresentDays.EmployeeId FROM PRoll_EmployeeActualPresentDays INNER JOIN Employees ON PRoll_EmployeeActualPresentDays.EmployeeId = Employees.EmployeeId where PRoll_EmployeeActualPresentDays.EmployeeId in (" +
                    EmployeeIds + ") and PRoll_EmployeeActualPresentDays.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";
                DataTable objPresentDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objPresentDataTable, "");


                // The company table is not filtered by the selected employees, so it lists every
                // company that has an ESI group.
                strReportQuery = "select Companies.*,ESINumber from Companies inner join PRoll_ESIGroup on Companies.ESIGroupId=PRoll_ESIGroup.ESIGroupId";
                DataTable objCompanyDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objCompanyDataTable, "");

                dsReport.Tables.Add(objMasterCompanyDataTable);
                dsReport.Tables.Add(objReportDataTable);
                dsReport.Tables.Add(objPresentDataTable);
                dsReport.Tables.Add(objCompanyDataTable);

            }
            finally
            {
                CloseConnection();
            }
            return dsReport;
        }

        /// <summary>
        /// Builds three tables for the LWF report, in this order: master company details,
        /// per-employee LWF contribution rows, and pay and present days. The finally block closes
        /// the connection even when a fill throws.
        /// </summary>
        public DataSet LWFMonthlyReport(string EmployeeIds, string SalaryMonth)
        {
            DataSet dsReport = new DataSet();
            EmployeeIds = ToIdList(EmployeeIds);
            try
            {
                OpenConnection();
                string strMasterCompany = "select ResponsiblePerosnName,MasterCompanyAddress,MasterCompanyName,MasterCompanyCode,MasterCompanyGroupCode from PRoll_MasterCompany";
                DataTable objMasterCompanyDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strMasterCompany, "", objMasterCompanyDataTable, "");
                // The join to PRoll_ESIGroup still applies, so employees whose company has no ESI
                // group are left out. Unlike the ESI report, this query has no IsESINo filter.
                string strReportQuery = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName,Grade,Team,Designation,  Employees.CompanyId,  ESIGrossAmount , LWFEmployeeContri, LWFEmployerContri, Companies.CompanySName, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear as SalaryMonth FROM ((Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN PRoll_ESIGroup ON Companies.ESIGroupId = PRoll_ESIGroup.ESIGroupId " +
                "where PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId in (" + EmployeeIds + ") and PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#" ;
                DataTable objReportDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objReportDataTable, "");

                strReportQuery = "SELECT PRoll_EmployeeActualPresentDays.SalaryPayDays as PayDays, PRoll_EmployeeActualPresentDays.PresentDays as PresentCount, PRoll_EmployeeActualPresentDays.EmployeeId FROM PRoll_EmployeeActualPresentDays INNER JOIN Employees ON PRoll_EmployeeActualPresentDays.EmployeeId = Employees.EmployeeId where PRoll_EmployeeActualPresentDays.EmployeeId in (" +
                    EmployeeIds + ") and PRoll_EmployeeActualPresentDays.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#";
                DataTable objPresentDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objPresentDataTable, "");

                dsReport.Tables.Add(objMasterCompanyDataTable);
                dsReport.Tables.Add(objReportDataTable);
                dsReport.Tables.Add(objPresentDataTable);

            }
            finally
            {
                CloseConnection();
            }

            return dsReport;
        }

        /// <summary>
        /// Builds four tables for the PT report, in this order: master company details,
        /// per-employee PT gross and amount, companies with their PT certificate number, and
        /// per-employee slab and state details. The finally block closes the connection even when a
        /// fill throws.
        /// </summary>
        public DataSet PTMonthlyReport(string EmployeeIds, string SalaryMonthYear)
        {
            DataSet dsReport = new DataSet();
            EmployeeIds = ToIdList(EmployeeIds);
            try
            {
                OpenConnection();
                string strMasterCompany = "select ResponsiblePerosnName,MasterCompanyAddress,MasterCompanyName,MasterCompanyCode,MasterCompanyGroupCode from PRoll_MasterCompany";
                DataTable objMasterCompanyDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strMasterCompany, "", objMasterCompanyDataTable, "");

                string strReportQuery = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.CompanyId, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGrossAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear FROM Employees INNER JOIN PRoll_ActualEmployeePF_ESI_PT_Deductions ON Employees.EmployeeId = PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId " +
                    "where PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId in (" + EmployeeIds + ") and PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
                DataTable objReportDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objReportDataTable, "");

                // Every company that is linked to a PT group is returned here, not only the
                // selected employees' companies.
                strReportQuery = "select Companies.*,CertificateNo from Companies inner join PRoll_PTGroup on Companies.PTGroupId=PRoll_PTGroup.PTGroupId";
                DataTable objCompanyDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objCompanyDataTable, "");


                // Joins each deduction row to the rate row stored in PTGroupRateId, then to the
                // employee's company and its state. A deduction whose PTGroupRateId matches no
                // rate row drops out of this table while staying in the second one.
                strReportQuery = "SELECT PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGroupRateId, PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGrossAmount, PRoll_ActualEmployeePF_ESI_PT_Deductions.PTAmount, PRoll_PTGroupRate.MiniumSlab, PRoll_PTGroupRate.MaxiumSlab, PRoll_PTGroupRate.PTRate, PRoll_PTGroupRate.Gender, PRoll_States.StateId, PRoll_States.StateName FROM (((PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN PRoll_PTGroupRate ON PRoll_ActualEmployeePF_ESI_PT_Deductions.PTGroupRateId = PRoll_PTGroupRate.PTGroupRateId) INNER JOIN Employees ON (PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId) AND (PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId)) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN PRoll_States ON Companies.StateId = PRoll_States.StateId " +
                    " where PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId in (" + EmployeeIds + ") and PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
                DataTable objPTGroupDataTable = new DataTable();
                SmartOfficePayroll_FillDataTable(strReportQuery, "", objPTGroupDataTable, "");

                // Callers read the tables by position, so this add order is fixed.
                dsReport.Tables.Add(objMasterCompanyDataTable);
                dsReport.Tables.Add(objReportDataTable);
                dsReport.Tables.Add(objCompanyDataTable);
                dsReport.Tables.Add(objPTGroupDataTable);
            }
            finally
            {
                CloseConnection();
            }


            return dsReport;
        }
    }
}

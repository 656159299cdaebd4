/*
 * Prepares and starts a payroll recalculation for one employee and one salary month.
 * RecalculatePayroll opens the database connection, then ResetAllDataTable replaces every
 * DataTable field with a new empty table and sets each scalar amount, date, flag and text it
 * assigns back to a fixed starting value. Only then are the employee id, month and log flag handed
 * to ProcessEmployeePayroll, whose string is returned unchanged. The fields here and the other
 * members the reset assigns carry state between processing steps on the same instance, so each run
 * has to begin with the reset or it would read values left by an earlier employee or month.
 */
#region "Imports"
using ralroNor;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
#endregion


namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        #region "Variable & Object Declaration"
        /// <summary>
        /// Working tables shared by the payroll steps of one run. Apart from the two declared with
        /// an initializer, these stay null until ResetAllDataTable assigns them, so any use before
        /// the reset would throw a NullReferenceException.
        /// </summary>
        System.Data.DataTable objPRoll_MonthDataTable;
        System.Data.DataTable objEmployeeDataTable;
        System.Data.DataTable objPRoll_SalaryStructureDataTable;
        /// <summary>
        /// Built at construction as well as in the reset, so these two are non-null even on a fresh
        /// instance. Each run still receives new tables, so rows from an earlier run never carry
        /// over.
        /// </summary>
        System.Data.DataTable Local_AttendanceLogsDetails = new System.Data.DataTable();
        System.Data.DataTable Local_NoPayDaysDetails = new System.Data.DataTable();
        System.Data.DataTable tmpPRoll_EmployeeActualEarningSalaryHeadsWithAllComponent;
        System.Data.DataTable objtmpPRoll_SalaryStructureHeadsForFBP;
        System.Data.DataTable objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable;
        System.Data.DataTable objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable;
        System.Data.DataTable objPRoll_EmployeeEarnedGrossTheoriticalDataTable;
        System.Data.DataTable objtmpTheoriticalSalaryCurrentMonthWithAllSalaryHeadsIncludingFBP;
        System.Data.DataTable objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP;
        System.Data.DataTable objFBPSalaryHeadDataTable;
        System.Data.DataTable objPRoll_EmployeeFBPYearlyDataTable;  
        System.Data.DataTable objtmpPRoll_EmployeeActualDeductionSalaryHeads;
        System.Data.DataTable objPRoll_EmployeeLoanPaymentDetailsDataTable;
        System.Data.DataTable objcte_PRoll_EmployeeTheoriticalFixedDeductionRates;
        System.Data.DataTable objPRoll_PF_ESICRatesDataTable;
        System.Data.DataTable objtmpPRoll_EmployeesVolPF;
        System.Data.DataTable objVolPFGrossDataTable;
        System.Data.DataTable objtmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails1DataTable;
        System.Data.DataTable cte_ESIDependedSalaryHeads1DataTable;
        System.Data.DataTable objtmpPRoll_SalaryStructureHeadsDataTable;
        System.Data.DataTable cte_ESIDependedSalaryHeadsDataTable;
        System.Data.DataTable objPRoll_EmployeeESIApplicabilityDataTable;
        System.Data.DataTable cte_GratuityDependedSalaryHeadsDataTable;
        System.Data.DataTable cte_PTDependedSalaryHeadsDataTable;
        System.Data.DataTable objPRoll_EmployeeArrearDataTable;
        System.Data.DataTable objPRoll_EmployeeActualPresentDaysDataTable;
        System.Data.DataTable PRoll_EmployeesVolPFDataTable;
        System.Data.DataTable objBonusDataTable;
        System.Data.DataTable objEmployeesGrossCTCDataTable;
        System.Data.DataTable objPRoll_EmployeeOTAndLOPReversalDetailsDataTable;
        System.Data.DataTable objtmpPRoll_SalaryStructureHeadsLOP;
        System.Data.DataTable objtmpPRoll_SalaryStructureHeadsLOP2;
        System.Data.DataTable objtmpPRoll_EmployeeActualEarningSalaryAsOf;
        System.Data.DataTable objtmpPRoll_EmployeeArrearEarningSalaryAsOf;
        System.Data.DataTable tmpPRoll_SalaryStructureHeads2;
        System.Data.DataTable objPRoll_EmployeeActualEarningSalaryHeads2;
        System.Data.DataTable objtmpPRoll_SalaryHeads;
        System.Data.DataTable objPRoll_EmployeeActualEarningSalaryHeadsDataTable3;
        System.Data.DataTable objPRoll_EmployeeActualEarningSalaryHeadsDataTable4;
        System.Data.DataTable objtmpPRoll_LTASalaryHeadsDataTable;
        System.Data.DataTable objPRoll_PreviousEmploymentIncomes;
        System.Data.DataTable objPRoll_TDSExemption;
        System.Data.DataTable objtmpEmployeeTDSExemptionDataTable;
        System.Data.DataTable objPreviousEmploymentDataTable;
        System.Data.DataTable objPRoll_TDSExemptionDataTable;
        System.Data.DataTable objPRoll_ITSlab;
        System.Data.DataTable objPRoll_TaxRebate;
        System.Data.DataTable objtmpIndependentEmployeeAdditionalEarnings;
        System.Data.DataTable objtmpIndependentSalaryHeads;
        System.Data.DataTable objtmpPRoll_FBPEmployeeProfSubmissionDetails;
        /// <summary>
        /// Holds the amount computed for each processed salary head. ResetAllDataTable gives it its
        /// two columns; any other table here starts with no columns at all.
        /// </summary>
        System.Data.DataTable objProcessedCalOnPayrollProcess;


        /// <summary>
        /// Declared here with the other per-run state and cleared again in ResetAllDataTable, so a
        /// settlement result from one employee does not leak into the next call.
        /// </summary>
        Boolean IsFinalSettlementDone = false;
        #endregion

        #region "Recalculate Payroll"
        /// <summary>
        /// Entry point for recalculating one employee's pay for one month. EmployeeId and
        /// SalaryMonth are passed through as strings without any parsing or checks here, and
        /// IsShowLogPrint defaults to 0 when the caller leaves it out.
        /// </summary>
        public string RecalculatePayroll(String EmployeeId, String SalaryMonth, Int32 IsShowLogPrint = 0)
        {
            // The connection is opened before any state is cleared or any processing starts,
            // because the steps that follow are run through this class and its DatabaseGlobal
            // base.
            OpenConnection();
            // Must come before ProcessEmployeePayroll: it creates the working tables and restores
            // every default, so a second call on the same instance starts from the same state as
            // the first.
            ResetAllDataTable();

            // Copied into the shared member so that processing steps can read the log setting
            // without it being passed around. The same value is also passed explicitly on the next
            // line.
            IsShowPrint = IsShowLogPrint;
            return ProcessEmployeePayroll(EmployeeId, SalaryMonth, IsShowPrint);
        }

        /// <summary>
        /// Restores the instance to the state a payroll run expects: new empty DataTables, zeroed
        /// amounts and counters, cleared strings and fixed starting dates and flags. Assigning new
        /// tables instead of clearing the old ones means any reference still held to a previous
        /// table keeps its old rows and does not see the new run.
        /// </summary>
        void ResetAllDataTable()
        {
            // Replaces all 54 DataTable fields, one per line, in declaration order, with a
            // separate new table each.
            objPRoll_MonthDataTable = new System.Data.DataTable();
            objEmployeeDataTable = new System.Data.DataTable();
            objPRoll_SalaryStructureDataTable = new System.Data.DataTable();
            Local_AttendanceLogsDetails = new System.Data.DataTable();
            Local_NoPayDaysDetails = new System.Data.DataTable();
            tmpPRoll_EmployeeActualEarningSalaryHeadsWithAllComponent = new System.Data.DataTable();
            objtmpPRoll_SalaryStructureHeadsForFBP = new System.Data.DataTable();
            objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsDataTable = new System.Data.DataTable();
            objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable = new System.Data.DataTable();
            objPRoll_EmployeeEarnedGrossTheoriticalDataTable = new System.Data.DataTable();
            objtmpTheoriticalSalaryCurrentMonthWithAllSalaryHeadsIncludingFBP = new System.Data.DataTable();
            objtmpPRoll_EmployeeActualEarningSalaryHeadsWithoutFBP = new System.Data.DataTable();
            objFBPSalaryHeadDataTable = new System.Data.DataTable();
            objPRoll_EmployeeFBPYearlyDataTable = new System.Data.DataTable();
            objtmpPRoll_EmployeeActualDeductionSalaryHeads = new System.Data.DataTable();
            objPRoll_EmployeeLoanPaymentDetailsDataTable = new System.Data.DataTable();
            objcte_PRoll_EmployeeTheoriticalFixedDeductionRates = new System.Data.DataTable();
            objPRoll_PF_ESICRatesDataTable = new System.Data.DataTable();
            objtmpPRoll_EmployeesVolPF = new System.Data.DataTable();
            objVolPFGrossDataTable = new System.Data.DataTable();
            objtmpPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails1DataTable = new System.Data.DataTable();
            cte_ESIDependedSalaryHeads1DataTable = new System.Data.DataTable();
            objtmpPRoll_SalaryStructureHeadsDataTable = new System.Data.DataTable();
            cte_ESIDependedSalaryHeadsDataTable = new System.Data.DataTable();
            objPRoll_EmployeeESIApplicabilityDataTable = new System.Data.DataTable();
            cte_GratuityDependedSalaryHeadsDataTable = new System.Data.DataTable();
            cte_PTDependedSalaryHeadsDataTable = new System.Data.DataTable();
            objPRoll_EmployeeArrearDataTable = new System.Data.DataTable();
            objPRoll_EmployeeActualPresentDaysDataTable = new System.Data.DataTable();
            PRoll_EmployeesVolPFDataTable = new System.Data.DataTable();
            objBonusDataTable = new System.Data.DataTable();
            objEmployeesGrossCTCDataTable = new System.Data.DataTable();
            objPRoll_EmployeeOTAndLOPReversalDetailsDataTable = new System.Data.DataTable();
            objtmpPRoll_SalaryStructureHeadsLOP = new System.Data.DataTable();
            objtmpPRoll_SalaryStructureHeadsLOP2 = new System.Data.DataTable();
            objtmpPRoll_EmployeeActualEarningSalaryAsOf = new System.Data.DataTable();
            objtmpPRoll_EmployeeArrearEarningSalaryAsOf = new System.Data.DataTable();
            tmpPRoll_SalaryStructureHeads2 = new System.Data.DataTable();
            objPRoll_EmployeeActualEarningSalaryHeads2 = new System.Data.DataTable();
            objtmpPRoll_SalaryHeads = new System.Data.DataTable();
            objPRoll_EmployeeActualEarningSalaryHeadsDataTable3 = new System.Data.DataTable();
            objPRoll_EmployeeActualEarningSalaryHeadsDataTable4 = new System.Data.DataTable();
            objtmpPRoll_LTASalaryHeadsDataTable = new System.Data.DataTable();
            objPRoll_PreviousEmploymentIncomes = new System.Data.DataTable();
            objPRoll_TDSExemption = new System.Data.DataTable();
            objtmpEmployeeTDSExemptionDataTable = new System.Data.DataTable();
            objPreviousEmploymentDataTable = new System.Data.DataTable();
            objPRoll_TDSExemptionDataTable = new System.Data.DataTable();
            objPRoll_ITSlab = new System.Data.DataTable();
            objPRoll_TaxRebate = new System.Data.DataTable();
            objtmpIndependentEmployeeAdditionalEarnings = new System.Data.DataTable();
            objtmpIndependentSalaryHeads = new System.Data.DataTable();
            objtmpPRoll_FBPEmployeeProfSubmissionDetails = new System.Data.DataTable();
            // Initialize Global Data Table For Payroll Proccessed Salary Heads To hold their calculated amounts
            objProcessedCalOnPayrollProcess = new System.Data.DataTable();
            // Keyed by salary head id held as text. The amount column is a 64-bit integer, so the
            // stored amounts carry no fractional part.
            objProcessedCalOnPayrollProcess.Columns.Add("SalaryHeadId", typeof(System.String));
            objProcessedCalOnPayrollProcess.Columns.Add("SalaryHeadAmount", typeof(System.Int64));

            // Running gross figures for PF, voluntary PF, ESI and PT start at zero for each run.
            PFGross = 0.00M;
            VolPFGross = 0.00M;
            ESIGross = 0.00M;
            PTGross = 0.00M;

            EmployeeAge = 0;
            dbl_EmployeeAge = 0.00;

            // Contribution and challan amounts are zeroed so that earlier results cannot be added
            // into the next employee's totals.
            PFEmployeerPensionFundAmount = 0;
            PF_EmployeePFAmount = 0;
            PF_EmployeeVolPFAmount = 0;
            PFEmployeerPFAmount = 0;
            AccNo2Amount = 0;
            AccNo21EDLIAmount = 0;
            GrossSalaryChallan = 0;
            EmprPFContri = 0;
            EPF_EPS_DiffContri = 0;
            AccNo22Amount = 0;

            EmployeeESIAmount = 0;
            EmployerESIAmount = 0;
            PTAmount = 0;
            PTGroupRateId = 0;

            SalaryStructureId = 0;
            PayDays = 0.00M;
            DBPayDays = 0.00M;
            TheoriticalPTAmount = 0;

            IsDayWiseIncrementExists = false;
            FullPayMultiShiftId = 0;

            EmployeePFGross = 0.00M;
            EmployerPFGross = 0.00M;
            EmployerAcc1PFGrossAmount = 0.00M;

            IsPFApplicable = false;
            PF_EmployeeCutOff = 0.00M;
            PF_EmployeePercentage = 0.00M;
            IsRestrictEmployeerShare = false;
            PF_Employeer_PensionfundPercentage = 0.00M;
            PF_Employeer_RemainingPercentage = 0.00M;
            EDLIPercentage = 0.00M;

            ESIC_CutOff = 0.00M;
            ESIC_EmployeePercentage = 0.00M;
            ESIC_EmployeerPercentage = 0.00M;

            Gratuity_CutOff = 0.00M;
            GratuityPercentage = 0.00M;

            VolPFPercentage = 0.00M;
            // Unlike the other amounts here, this resets to 1250 rather than to zero.
            MaxEPSContri = 1250;
            IsRestrictEmployeePFContri_EmployeeWindow = false;
            IsOverridePFSetting = false;
            IsRestrictEmployerPFContri_EmployeeWindow = false;
            IsZeroPension = false;
            IsZeroLWF = false;
            IsZeroPT = false;
            IsPFNo = false;
            IsESINo = false;
            ISGratuity = false;

            IsZeroITDeduction = false;
            // The group ids and shift rotation id go back to 0; the text settings that follow get
            // non-empty defaults instead of blanks.
            IsMetro = 0;
            ESIGroupId = 0;
            ShiftRotationMasterId = 0;
            PFGroupId = 0;
            PTGroupId = 0;
            // Fixed defaults for gender, shift type, salary calculation mode and PF percentage
            // (12), which apply until the run loads the employee's own values.
            Gender = "Male";
            ShiftType = "Single Shift in a Day";
            ModeOfSalaryCalculation = "Monthly";
            PFPercentage = 12;

            OverrideCurentMonthRawTax = 0;
            OverrideCurentMonthEducationCess = 0;
            OverrideCurrentMonthSurcharge = 0;
            OverrideTotalTaxDeducted = 0;
            IsOverrideTDS = false;
            FinancialYear = 0;
            SalaryCalculateMonth = 0;
            SalaryCalculateYear = 0;
            // SalaryMonthDateTime is reset to DateTime.MinValue here; the end-of-month string
            // below is built from it, so this line must stay before that one.
            SalaryMonthDateTime = DateTime.MinValue;

            PTGrossHalfYearly = 0;
            GratuityGross = 0;
            GratuityDeducted = 0;

            EmployeeContribution = 0.00M;
            EmployerContribution = 0.00M;
            // The contribution period dates start at 1900-01-01, far earlier than any real payroll
            // period.
            ContributionPeroid1 = Convert.ToDateTime("1900-01-01");
            ContributionPeroid2 = Convert.ToDateTime("1900-01-01");
            ContributionPeroid3 = Convert.ToDateTime("1900-01-01"); ;

            CutrentMonthAdditionalEarning = 0.00M;
            StateId = 0;

            SupplementaryEmployeePF = 0.00M;
            SupplementaryEmployerPF = 0.00M;
            SupplementaryEmployerPensionFundPFAmount = 0.00M;
            SupplementaryVOLPF = 0.00M;
            SupplementaryEmployeeESI = 0.00M;
            SupplementaryEmployerESI = 0.00M;
            TotalArrearAmount = 0.00M;
            // Arrear gross totals across all months start at zero for the run.
            TotalArrearPFGrossAmountForAllmonth = 0;
            TotalArrearESIGrossAmountForAllmonth = 0;


            // The day-count mode flags are all cleared, so no mode for counting days in the month
            // is selected until the run sets one.
            IsActualDaysPerMonth = false;
            IsOnlyWorkingDays = false;
            IsFixed30DaysInMonth = false;
            IsEditableDaysInMonth = false;
            IsMidOfMonth = false;

            IsOverrideValue = false;
            SalaryCalendarDaysEditableDaysInMonth = 0.00M;
            DaysInMonth = 0.00M;
            IsArrearApplicable = false;
            IsGratuityApplicable = false;
            IsLOPReversal1Applicable = false;
            IsLOPReversal2Applicable = false;
            IsLeaveEncashmentApplicable = false;
            IsOTApplicable = false;
            IsLateApplicable = false;
            IsEarlyApplicable = false;
            IsFullPresentBonusApplicable = false; 

            IsZeroSection10Exemption = false;
            SalaryCalendayDays = 0.00M;
            // Payroll and calculation range dates start at 1900-01-01, the same early date used
            // for the contribution periods.
            PayrollMonthFrom = Convert.ToDateTime("1900-01-01");
            SalaryCalculateFrom = Convert.ToDateTime("1900-01-01");
            SalaryCalculateTo = Convert.ToDateTime("1900-01-01");
            DailyHours = 0.00M;
            // Leaving dates start at 3000-01-01, a date later than any salary month, unlike the
            // 1900 dates used for period starts.
            DOR = Convert.ToDateTime("3000-01-01");
            TentativeLeavingDate = Convert.ToDateTime("3000-01-01");

            // A new builder for each run, so text from an earlier income tax calculation is not
            // appended to.
            ITCalculationStringBuilder = new StringBuilder();


            // The hour and minute values are held as text and reset to "0", not to an empty
            // string.
            HourMins = "0";
            HourMinsOT1 = "0";
            HourMinsOT2 = "0";
            HourMinsOT3 = "0";

            // Builds "yyyy-MM-" followed by the number of days in that month. With
            // SalaryMonthDateTime at DateTime.MinValue (year 1, January) this gives "0001-01-31";
            // for a month such as February 2024 the same expression would give "2024-02-29".
            SalaryMonthEndDay = SalaryMonthDateTime.ToString("yyyy-MM") +
                        "-" +
                        System.DateTime.DaysInMonth(SalaryMonthDateTime.Year, SalaryMonthDateTime.Month).ToString();

            // Joining, birth, resignation and salary hold dates also reset to 3000-01-01.
            DOJ = Convert.ToDateTime("3000-01-01");
            DOB = Convert.ToDateTime("3000-01-01");
            ResignationSubmittedOn = Convert.ToDateTime("3000-01-01");
            FinalSettlementSalaryHoldFrom = Convert.ToDateTime("3000-01-01");

            IsAttendanceLocked = false;
            RoundLength = 0;


            FullPresentBonusSalaryHeadId = 0;
            StanderedDeductionAmount = 0;
            Section80DTotalDeducitibleAmount = 0;
            LTAId = 0;
            // Employee identity fields are emptied and Status returns to "Working", so the next
            // employee's details must be loaded by the run.
            EmployeeCode = "";
            EmployeeName = "";
            PANNo = "";
            CategoryId = 0;
            EmployeeCompanyId = 0;
            Status = "Working";
            IsFinalSettlementDone = false;
            CheckPANForITCalculation = false;
            FromDate = "";
            ToDate = "";
            TotalBonusAmount = 0;
            BonusId = 0;
            IsBonusTaxable = false;
            IsPTApplicableOnBonus = false;
            TotalBonusTaxableAmount = 0;
            // Resets to 1 rather than 0, while the flag that applies it is cleared just below.
            BonusPercentage = 1;
            IsBonusPercentageApplicable = false;

            TotalOTRate = 0.00M;
            TotalOTHours = 0;

            // Rounding flags do not all default to off: ESI round-up, PF round-up and the round
            // figure flag for earned amounts start on, while ESI round-off starts off.
            IsCalculateESIRoundUp = true;
            IsCalculateESIRoundOff = false;
            IsCalculatePFRoundUp = true;
            IsRoundFigureAmount_Earned = true;

            FormulaId = 0;
            Expression = "";

            Grade = "";
            Team = "";
            Designation = "";
            EmployementType = "";

            // Attendance, penalty, absence, LOP and overtime counters all start from zero.
            TotalPresentCount = 0;
            TotalPenaltyCount = 0;
            TotalAbsentCount = 0;
            TotalLOPLeaveCount = 0;

            TotalOTCount = 0;
            TotalOT1Count = 0;
            TotalOT2Count = 0;
            TotalOT3Count = 0;


            // The taxable FBP figures are cleared before any FBP processing runs.
            TaxableFBPAmountAtEnd = 0;
            TaxableFBPEntitlement = 0;
            TaxableFBPProffSubmission = 0;


            // A comma-enclosed list of month numbers that holds only month 3 after the reset.
            FBPCheckMonth = ",3,";


            SalaryMonthVarchar = "";
            FinalcialYearBeginMonth = "";
            FinalcialYearEndMonth = "";

            // Income tax working values, from annual income down to tax already deducted, are
            // zeroed so each run computes tax from a clean start.
            TotalannualIncomeas = 0.00M;
            TotalTaxableIncome = 0.00M;
            RemainingMonth = 0;
            EligibleHRAExemption = 0.00M;
            AllchapterITExemptionExceptHRA = 0.00M;
            TDS = 0.00M;
            TotalTaxDeductedAsofITComputation = 0.00M;
            TotalTaxDeductedAsof = 0.00M;
            TotalTaxRefundableAmount = 0.00M;
            TotalRawTaxDeductedAsof = 0.00M;
            TotalEducationCessDeductedAsof = 0.00M;
            TaxToBePaidRawTax = 0.00M;
            TaxToBeDeducted = 0.00m;
            RawTaxToBeDeducted = 0.00M;
            EducationCessTaxToBeDeducted = 0.00M;
            RebateAmount = 0.00M;
            RebateMinTaxableAmount = 0.00M;
            RebateMaxTaxableAmount = 0.00M;
            EducationCessPercentage = 0.00M;
            // Unlike the other tax flags, PAN availability defaults to true.
            IsPanAvailable = true;
            EducationCessAmount = 0.00M;
            CurrentMonthTax = 0.00M;
            CurrentMonthRawTax = 0.00M;
            CurrentMonthEducationCess = 0.00M;
            CurrentMonthSurcharge = 0.00M;
            CalculatedRawTax = 0.00M;
            OneTimeTax = 0.00M;
            PreviousEmploymentRawTax = 0.00M;
            PreviousEmploymentEducationCess = 0.00M;
            PreviousEmploymentSurCharge = 0.00M;
            PreviousIncomeTax = 0.00M;

            RawTax = 0.00M;
            EducationCess = 0.00M;
            SurCharge = 0.00M;
            ProvidentFund = 0.00M;
            ProfessionalTax = 0.00M;
            GrossSalaryAandC = 0.00M;

            // Tax treatment flags for a salary head start cleared, along with the limits and ids
            // that go with them.
            IsTaxable = false;
            IsOnetimeTax = false;
            IsFullyExempted = false;
            NonTaxableUpperLimit = 0.00M;
            SalaryStructureHeadsId = 0;
            SalaryHeadIdForAnnualIncome = 0;
            TDSExemptionReferenceId = 0;
            OneTimeTaxableAmount = 0.00M;
            NonTaxableUpperLimitYearly = false;
            IsCalculateTax = false;
            IncomeAfterGLessH = 0.00M;
            IncomeAfterIPlusJ = 0.00M;
            PFWithVOLPFAmountDeductedAsOf = 0.00M;
            VolPFGrossAmountForFuture = 0.00M;
            OtherIncomeTotal = 0.00M;
            IncomeAfterExemptionDLessEPlusF = 0.00M;
            TotalPTDeduction = 0.00M;
            TotalIncomePreviousEmployment = 0.00M;
            TotalPFPreviousEmployment = 0.00M;
            TotalPTPreviousEmployment = 0.00M;
            TotalExemptedAmount = 0.00M;

            // HRA is set to be calculated monthly by default, and the PT additional deduction id
            // is cleared.
            IsCalculateHRAMonthly = true;
            PT_AdditionalDeductionId = 0;

            FinancialYearBeginMonthCheck = "";
            FinancialYearEndMonthCheck = "";
            // The message text starts empty for each run, as do the financial year month checks
            // above it.
            ReturnMessage = "";
        }
        #endregion
    }
}

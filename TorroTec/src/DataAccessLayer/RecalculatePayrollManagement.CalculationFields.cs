/*
 * Holds the per-employee payroll calculation state as instance fields shared by the methods of
 * this partial class, and computes the earned LTA (FBP) amount for one employee and month.
 * CalculateEarnedLTAAmount first rejects a non-numeric employee id or a month string containing
 * '#' or a single quote, then calls CalculatePayDays before it reads the PayDays and
 * SalaryCalendayDays fields. It looks up the LTA salary head (TDSExemptionReferenceId 15, latest
 * ValidFrom) and that head's theoretical monthly amount. It prorates the amount by pay days or
 * keeps it whole, then deletes and re-inserts the employee's earned row for that month and head.
 * Because fields persist on the instance, a value left by an earlier call is still present when a
 * later calculation reads it.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using ralroNor;
using NCalc;
using System.Text;

namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        //********** DAL 
        #region "Declaration"
        decimal PFGross = 0;
        /// <summary>
        /// Per-instance working values: each starts at zero, false or a fixed default, and keeps
        /// whatever a method last assigned for as long as the instance lives.
        /// </summary>
        decimal VolPFGross = 0;
        decimal ESIGross = 0;
        decimal PTGross = 0;
        decimal LWFGross = 0;
        int EmployeeAge = 0;
        /// <summary>
        /// A double copy kept next to the int EmployeeAge, so code can use whichever type its
        /// arithmetic needs.
        /// </summary>
        double dbl_EmployeeAge = 0;
        decimal PFEmployeerPensionFundAmount = 0;
        decimal PF_EmployeePFAmount = 0;
        decimal PF_EmployeeVolPFAmount = 0;
        decimal PFEmployeerPFAmount = 0;
        decimal AccNo2Amount = 0;
        decimal AccNo21EDLIAmount = 0;
        decimal EPSWage = 0;
        decimal GrossSalaryChallan = 0;
        decimal EmprPFContri = 0;
        decimal EPF_EPS_DiffContri = 0;
        decimal AccNo22Amount = 0;
        decimal EmployeeESIAmount = 0;
        decimal EmployerESIAmount = 0;
        decimal PTAmount = 0;
        decimal TheoriticalPTAmount = 0;
        bool IsShowZeroTheoriticalInPayslip = false;
        int PTGroupRateId = 0;
        int SalaryStructureId = 0;
        decimal PayDays = 0;
        decimal DBPayDays = 0;
        bool IsDayWiseIncrementExists = false;
        int FullPayMultiShiftId = 0;
        decimal TotalDurationWorkedHours = 0;
        decimal EmployeePFGross = 0;
        decimal EmployerPFGross = 0;
        decimal EmployerAcc1PFGrossAmount = 0;
        bool IsPFApplicable = false;
        decimal PF_EmployeeCutOff = 0;
        bool IsRestrictEmployeeShare = false;
        decimal PF_EmployeePercentage = 0;
        bool IsRestrictEmployeerShare = false;
        decimal PF_Employeer_PensionfundPercentage = 0;
        decimal PF_Employeer_RemainingPercentage = 0;
        decimal EDLIPercentage = 0;
        decimal ESIC_CutOff = 0;
        decimal ESIC_EmployeePercentage = 0;
        decimal ESIC_EmployeerPercentage = 0;
        decimal Gratuity_CutOff = 0;
        decimal GratuityPercentage = 0;
        decimal VolPFPercentage = 0;
        decimal TotalExemptedAmount = 0;
        string HourMins = "0";
        string HourMinsOT1 = "0";
        string HourMinsOT2 = "0";
        string HourMinsOT3 = "0";
        /// <summary>
        /// Fixed amounts set at construction; nothing in this file changes them, so any ceiling
        /// logic that reads them sees these same numbers every time.
        /// </summary>
        decimal MaxEPSContri = 1250;
        decimal MaxEPSContriWage = 15000;
        decimal MaxEDLIContri = 100000;
        decimal MaxLossOnPropertyAmount = 200000;
        decimal Max80EEAmount = 50000;
        decimal StanderedDeductionAmount = 0;
        decimal Section80DTotalDeducitibleAmount = 0;
        bool IsRestrictEmployeePFContri_EmployeeWindow = false;
        bool IsRestrictEmployerPFContri_EmployeeWindow = false;
        bool IsInternationalWorker = false;
        bool IsOverridePFSetting = false;
        decimal OverrideCurentMonthRawTax = 0;
        decimal OverrideCurentMonthEducationCess = 0;
        decimal OverrideCurrentMonthSurcharge = 0;
        decimal OverrideTotalTaxDeducted = 0;
        bool IsOverrideTDS = false;
        bool IsZeroPension = false;
        bool IsZeroPT = false;
        bool IsZeroLWF = false;
        bool IsEmpMetro = false;
        bool IsPFNo = false;
        bool IsESINo = false;
        bool ISGratuity = false;
        bool IsZeroITDeduction = false;
        int IsMetro = 0;
        int ESIGroupId = 0;
        int ShiftRosterWeeklyOff = 0;
        int ShiftRotationMasterId = 0;
        int ShiftRosterWeeklyOffSalaryCalendayDays = 0;
        int PFGroupId = 0;
        int PTGroupId = 0;
        string Gender = "Male";
        string ShiftType = "Single Shift in a Day";
        string ModeOfSalaryCalculation = "Monthly";
        int MonthlyGraceTime = 0;
        /// <summary>
        /// Starts at 12, unlike the zero defaults of the neighbouring percentage fields.
        /// </summary>
        decimal PFPercentage = 12;
        int FinancialYear = 0;
        int SalaryCalculateMonth = 0;
        int SalaryCalculateYear = 0;
        int FullPresentBonusSalaryHeadId = 0;
        /// <summary>
        /// DateTime.MinValue marks "no salary month set yet" until a method assigns a real date.
        /// </summary>
        DateTime SalaryMonthDateTime = DateTime.MinValue;
        decimal PTGrossHalfYearly = 0;
        decimal TheoriticalPTGross = 0;
        decimal GratuityGross = 0;
        decimal GratuityDeducted = 0;
        decimal EmployeeContribution = 0;
        decimal EmployerContribution = 0;
        int EmployeeContriFormula = 0;
        int EmployerContriFormula = 0;
        /// <summary>
        /// Convert.ToDateTime parses these strings with the current culture when the instance is
        /// built, and 1900-01-01 acts as an early placeholder date.
        /// </summary>
        DateTime ContributionPeroid1 = Convert.ToDateTime("1900-01-01");
        DateTime ContributionPeroid2 = Convert.ToDateTime("1900-01-01");
        DateTime ContributionPeroid3 = Convert.ToDateTime("1900-01-01");
        int StateId = 0;
        decimal SupplementaryEmployeePF = 0;
        decimal SupplementaryEmployerPF = 0;
        decimal SupplementaryEmployerPensionFundPFAmount = 0;
        decimal SupplementaryVOLPF = 0;
        decimal SupplementaryEmployeeESI = 0;
        decimal SupplementaryEmployerESI = 0;
        decimal TotalArrearAmount = 0;
        decimal TotalArrearPFGrossAmountForAllmonth = 0;
        decimal TotalArrearESIGrossAmountForAllmonth = 0;
        int IsShowPrint = 0;
        string Grade = "";
        string Team = "";
        string Designation = "";
        string EmployementType = "";
        bool IsActualDaysPerMonth = false;
        bool IsOnlyWorkingDays = false;
        bool IsFixed30DaysInMonth = false;
        bool IsEditableDaysInMonth = false;
        bool IsMidOfMonth = false;
        bool IsOverrideValue = false;
        decimal SalaryCalendarDaysEditableDaysInMonth = 0;
        decimal DaysInMonth = 0;
        int SalaryStructure_FormulaId = 0;
        int SalaryStructure_SalaryCalendarFormulaId = 0;
        bool IsArrearApplicable = false;
        bool IsGratuityApplicable = false;
        bool IsLOPReversal1Applicable = false;
        bool IsLOPReversal2Applicable = false;
        bool IsLeaveEncashmentApplicable = false;
        bool IsOTApplicable = false;
        bool IsLateApplicable = false;
        bool IsEarlyApplicable = false;
        bool IsFullPresentBonusApplicable = false;
        /// <summary>
        /// Unlike most flags here it starts true, so monthly HRA calculation is the default unless
        /// a method clears it.
        /// </summary>
        bool IsCalculateHRAMonthly = true;
        int PT_AdditionalDeductionId = 0;
        bool IsZeroSection10Exemption = false;
        decimal SalaryCalendayDays = 0;
        DateTime PayrollMonthFrom = Convert.ToDateTime("1900-01-01");
        DateTime SalaryCalculateFrom = Convert.ToDateTime("1900-01-01");
        DateTime SalaryCalculateTo = Convert.ToDateTime("1900-01-01");
        decimal DailyHours = 0;
        /// <summary>
        /// Far-future placeholders (3000-01-01): comparisons such as "date on or before the salary
        /// month" stay false until a real date is loaded.
        /// </summary>
        DateTime DOR = Convert.ToDateTime("3000-01-01");
        DateTime TentativeLeavingDate = Convert.ToDateTime("3000-01-01");
        /// <summary>
        /// A single builder per instance, so text appended to it accumulates across calls on the
        /// same object unless it is cleared.
        /// </summary>
        System.Text.StringBuilder ITCalculationStringBuilder = new System.Text.StringBuilder();
        string SalaryMonthEndDay = "";
        DateTime DOJ = Convert.ToDateTime("3000-01-01");
        DateTime DOB = Convert.ToDateTime("3000-01-01");
        DateTime ResignationSubmittedOn = Convert.ToDateTime("3000-01-01");
        DateTime FinalSettlementSalaryHoldFrom = Convert.ToDateTime("3000-01-01");
        bool IsAttendanceLocked = false;
        int RoundLength = 0;
        int LTAId = 0;
        string EmployeeCode = "";
        string EmployeeName = "";
        string PANNo = "";
        int CategoryId = 0;
        int EmployeeCompanyId = 0;
        string Status = "Working";
        bool CheckPANForITCalculation = false;

        string FromDate = "";
        string ToDate = "";
        decimal TotalBonusAmount = 0;
        int BonusId = 0;
        bool IsBonusTaxable = false;
        decimal TotalBonusTaxableAmount = 0;
        /// <summary>
        /// Starts at 1 rather than 0, so multiplying by it leaves an amount unchanged when no
        /// percentage has been loaded.
        /// </summary>
        decimal BonusPercentage = 1;
        bool IsBonusPercentageApplicable = false;
        bool IsPTApplicableOnBonus = false;
        decimal TotalOTRate = 0;
        int TotalOTHours = 0;
        int FormulaId = 0;
        string Expression = "";
        decimal TotalPresentCount = 0;
        decimal TotalPenaltyCount = 0;
        decimal TotalAbsentCount = 0;
        decimal TotalLOPLeaveCount = 0;
        decimal TotalLeaveCount = 0;
        int TotalLateCountAfterGraceTime = 0;
        int TotalLateByMins = 0;
        int TotalEarlyByMins = 0;
        int TotalMissedPunchCount = 0;
        int TotalOTCount = 0;
        int TotalOT1Count = 0;
        int TotalOT2Count = 0;
        int TotalOT3Count = 0;
        decimal TotalPayLeaveWeekOffHoliday = 0;
        decimal TotalWeekOffCount = 0;
        decimal TotalPaidHolidaysCount = 0;
        decimal PLCount = 0;
        decimal CLCount = 0;
        decimal SLCount = 0;
        decimal OtherLeaveCount = 0;
        decimal TotalWeekOffwithoutPaidLeaveCount = 0;
        decimal TotalHolidayWithoutPaidLeaveCount = 0;
        double TotalWeekOffPresentCount = 0;
        double TotalWeekOffWithoutPresentCount = 0;
        double TotalPresentWithoutWOPCount = 0;
        double TotalPaidHolidaysWithPresentCount = 0;
        double TotalPaidHolidaysWithoutPresentCount = 0;
        int TaxableFBPAmountAtEnd = 0;
        int TaxableFBPEntitlement = 0;
        int TaxableFBPProffSubmission = 0;
        /// <summary>
        /// The month number is wrapped in commas on both sides, so it can be matched as a delimited
        /// token inside a longer comma-separated string.
        /// </summary>
        string FBPCheckMonth = ",3,";
        string SalaryMonthVarchar = "";
        string FinalcialYearBeginMonth = "";
        string FinalcialYearEndMonth = "";
        decimal TotalannualIncomeas = 0;
        decimal TotalTaxableIncome = 0;
        int RemainingMonth = 0;
        decimal EligibleHRAExemption = 0;
        decimal AllchapterITExemptionExceptHRA = 0;
        decimal TDS = 0;
        decimal TotalTaxDeductedAsofITComputation = 0;
        decimal TotalTaxDeductedAsof = 0;
        decimal TotalTaxRefundableAmount = 0;
        decimal TotalRawTaxDeductedAsof = 0;
        decimal TotalEducationCessDeductedAsof = 0;
        decimal TaxToBePaidRawTax = 0;
        decimal TaxToBeDeducted = 0;
        decimal RawTaxToBeDeducted = 0;
        decimal EducationCessTaxToBeDeducted = 0;
        decimal SurChargeToBeDeducted = 0;
        decimal RebateAmount = 0;
        decimal RebateMinTaxableAmount = 0;
        decimal RebateMaxTaxableAmount = 0;
        decimal EducationCessPercentage = 0;
        bool IsPanAvailable = true;
        decimal EducationCessAmount = 0;
        decimal TaxToBePaidSurcharge = 0;
        decimal CurrentMonthTax = 0;
        decimal CurrentMonthRawTax = 0;
        decimal CurrentMonthEducationCess = 0;
        decimal CurrentMonthSurcharge = 0;
        decimal CalculatedRawTax = 0;
        decimal OneTimeTax = 0;
        decimal PreviousEmploymentRawTax = 0;
        decimal PreviousEmploymentEducationCess = 0;
        decimal PreviousEmploymentSurCharge = 0;
        decimal RawTax = 0;
        decimal EducationCess = 0;
        decimal SurCharge = 0;
        decimal ProvidentFund = 0;
        decimal ProfessionalTax = 0;
        decimal PreviousIncomeTax = 0;
        decimal GrossSalaryAandC = 0;
        bool IsTaxable = false;
        bool IsOnetimeTax = false;
        bool IsFullyExempted = false;
        decimal NonTaxableUpperLimit = 0;
        int SalaryStructureHeadsId = 0;
        int SalaryHeadIdForAnnualIncome = 0;
        int TDSExemptionReferenceId = 0;
        decimal OneTimeTaxableAmount = 0;
        bool NonTaxableUpperLimitYearly = false;
        bool IsCalculateTax = false;
        decimal IncomeAfterGLessH = 0;
        decimal IncomeAfterIPlusJ = 0;
        decimal PFWithVOLPFAmountDeductedAsOf = 0;
        decimal VolPFGrossAmountForFuture = 0;
        decimal OtherIncomeTotal = 0;
        decimal IncomeAfterExemptionDLessEPlusF = 0;
        decimal TotalPTDeduction = 0;
        decimal TotalIncomePreviousEmployment = 0;
        decimal TotalPFPreviousEmployment = 0;
        decimal TotalPTPreviousEmployment = 0;
        /// <summary>
        /// These rounding switches all default to true and stay that way unless a method turns them
        /// off.
        /// </summary>
        bool IsCalculateESIRoundUp = true;
        bool IsCalculateESIRoundOff = true;
        bool IsCalculatePFRoundUp = true;
        bool IsRoundFigureAmount_Earned = true;
        string FinancialYearBeginMonthCheck = "";
        string FinancialYearEndMonthCheck = "";
        decimal CutrentMonthAdditionalEarning = 0;
        string ReturnMessage = "";
        int TotalHolidayGroupHolidayCount = 0;
        int TotalHolidayGroupHolidayCountSalaryCalendar = 0;
        bool IsIncludeWOAInAbsent = false;
        #endregion

        /// <summary>
        /// This function will calculate the Earned LTA amount or FBP amount.
        /// </summary>
        public void CalculateEarnedLTAAmount(string EmployeeId, string SalaryMonthYear)
        {
            // Returns silently, with no database call, when EmployeeId is not a whole number (for
            // example "12a"), when SalaryMonthYear is null, or when it contains '#' or a single
            // quote, because both characters delimit the month value in the SQL text built below.
            long employeeIdValue;
            if (!long.TryParse(EmployeeId, out employeeIdValue) || SalaryMonthYear == null || SalaryMonthYear.IndexOfAny(new[] { '#', '\'' }) >= 0)
                return;
            // Runs before PayDays and SalaryCalendayDays are read in the proration below, so
            // whatever values it leaves in those fields drive the earned amount. The third
            // argument is passed as 0.
            CalculatePayDays(EmployeeId, SalaryMonthYear, 0);
            int SalaryHeadIdLTA = 0;
            // Picks the salary head tied to exemption reference 15 whose ValidFrom is the latest,
            // so only the most recent LTA head definition is used.
            string SQLQry_SalaryHead = "Select top 1 SalaryHeadId from proll_salarystructureheads where TDSExemptionReferenceId=15 order by ValidFrom desc";
            SalaryHeadIdLTA = SmartOfficePayroll_ExecuteScalarInt(SQLQry_SalaryHead, "");
            // The month goes between '#' delimiters as a date literal, which is why '#' and single
            // quotes are rejected at the top of the method.
            string SQLQry_LTA = "Select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryHeadId =" + SalaryHeadIdLTA + " and SalaryMonthYear=#" + SalaryMonthYear + "#";
            // This is the theoretical fixed monthly amount for the LTA head in the requested
            // month, before any proration.
            decimal LTAAmount = SmartOfficePayroll_ExecuteScalarDecimal(SQLQry_LTA, "");
            // Set below: prorated for CalcBasis "PayDays", otherwise the full monthly amount.
            decimal EarnedLTAAmount = 0;
            // Overwritten by the query below, so the empty initial value matters only if that
            // query yields an empty string.
            string CalcBasis = "";
            // Reuses the same filter and ordering as the head-id query, so the calculation basis
            // is read from the same most recent LTA head.
            SQLQry_SalaryHead = "Select top 1 CalcBasis from proll_salarystructureheads where TDSExemptionReferenceId=15 order by ValidFrom desc";
            CalcBasis = SmartOfficePayroll_ExecuteScalarString(SQLQry_SalaryHead, "");
            // The comparison is exact and case-sensitive: only "PayDays" prorates, and any other
            // basis, including an empty one, takes the full amount.
            if (CalcBasis == "PayDays")
                EarnedLTAAmount = (LTAAmount / SalaryCalendayDays * PayDays);
            else
            {
                // With any basis other than "PayDays", the earned amount is the full monthly LTA
                // amount, whatever the pay days.
                EarnedLTAAmount = LTAAmount;
            }
            // Removes any earlier row for this employee, month and head first, so running the
            // calculation again for the same month replaces the stored amount instead of adding a
            // duplicate.
            string SQLQry_LTAEarned = "Delete from PRoll_EmployeeEarnedFBPMonthWise where EmployeeId=" + employeeIdValue + " and SalaryMonthYear=#" + SalaryMonthYear + "# and SalaryHeadId=" + SalaryHeadIdLTA;
            SmartOfficePayroll_ExecuteNonQuery(SQLQry_LTAEarned, "");
            // The validated numeric employee id is written here, not the raw string. The month is
            // quoted as a string instead of '#'-delimited, and the earned amount goes into the SQL
            // text with its full decimal precision.
            SQLQry_LTAEarned = "Insert into PRoll_EmployeeEarnedFBPMonthWise(EmployeeId,SalaryMonthYear,SalaryHeadId,FBPAmount) values(" + employeeIdValue + ",'" + SalaryMonthYear + "'," + SalaryHeadIdLTA + "," + EarnedLTAAmount + ")";
            SmartOfficePayroll_ExecuteNonQuery(SQLQry_LTAEarned, "");
        }
    }
}

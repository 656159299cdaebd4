/*
 * Holds employee salary, loan, tax-declaration and payslip records as plain classes made only of
 * auto-implemented get/set properties, with no constructors, methods or validation. A new instance
 * therefore has zero in every number, false in every bool, DateTime.MinValue in every DateTime and
 * null in every string, list and nested object until a caller fills it. Many types carry an
 * employee's code, name and short-name text beside the numeric ids, so one object holds both the
 * keys and the text to show. Only two types refer to others: Payout_EmployeePayslip groups lists
 * of EmployeePayslip, and EmployeeTDSExemption embeds one EmployeeMonthlyRentPaid. Money is
 * decimal in most types but double in some, so moving values between them needs an explicit cast.
 */
namespace TorroTec.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;
   
    
    /// <summary>
    /// Stores the amount and percentage of an increment beside both the old and new Gross and CTC
    /// values, but nothing here derives one from another. A caller that changes IncrementByAmount
    /// must also set IncrementByPercentage, NewGross and NewCTC itself, or the record will hold
    /// values that disagree. Status and IsRejected are also independent of each other.
    /// </summary>
    public class EmployeeIncrement
    {
        public int EmployeeIncrementId { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentSName { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset date reads as DateTime.MinValue rather than null;
        /// code that checks for a missing date must compare against that value.
        /// </summary>
        public System.DateTime EffectiveFrom { get; set; }
        public decimal IncrementByAmount { get; set; }
        public decimal IncrementByPercentage { get; set; }
        public decimal OldGross { get; set; }
        public decimal OldCTC { get; set; }
        public decimal NewGross { get; set; }
        public decimal NewCTC { get; set; }
        public bool IsRejected { get; set; }
    }
    
    /// <summary>
    /// The key property is EmployeePFKYCDetailsId, which does not follow the class name, so any
    /// name-based mapping must use that spelling exactly as it stands.
    /// </summary>
    public class EmployeeKYCDocumentDetails
    {
        public int EmployeePFKYCDetailsId { get; set; }
        public int EmployeeId { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentNumber { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
    }
    
    /// <summary>
    /// Every amount here is stored as given: NetAnnualValue and IncomeFromHP are not computed from
    /// GrossAnnualValue, MuncipalTaxPaid or the other fields. Property names such as
    /// MuncipalTaxPaid and RepairMaintainceCharge are what any name-based serializer or binder
    /// sees, so renaming one changes that contract.
    /// </summary>
    public class EmployeeLetOutHouseProperty
    {
        public int EmployeeLetOutHousePropertyId { get; set; }
        public int EmployeeId { get; set; }
        /// <summary>
        /// FinancialYear is a plain int with no range check, so any integer, including zero for an
        /// unset record, is accepted.
        /// </summary>
        public int FinancialYear { get; set; }
        public string Address { get; set; }
        public decimal GrossAnnualValue { get; set; }
        public bool IsLetOut { get; set; }
        public decimal MuncipalTaxPaid { get; set; }
        public decimal LetOutInterest { get; set; }
        public decimal NetAnnualValue { get; set; }
        public decimal IncomeFromHP { get; set; }
        public decimal ITDeductionAmount { get; set; }
        public decimal RepairMaintainceCharge { get; set; }
    }
    
    /// <summary>
    /// Carries both EmployeeIds as a string and EmployeeId as an int, and nothing links the two.
    /// InterestRate sits beside InterestAmount, and LumpSumAmount beside NoOfInstallement; each
    /// value is stored on its own and none is derived from the others.
    /// </summary>
    public class EmployeeLoan
    {
        public int EmployeeLoanId { get; set; }
		/// <summary>
		/// Free text with no format enforced here. It is kept apart from the single EmployeeId
		/// below.
		/// </summary>
		public string EmployeeIds { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public int LoanId { get; set; }
        public int FinancialInstitutionId { get; set; }
        public string LoanAccountNo { get; set; }
        public System.DateTime LoanIssueDate { get; set; }
        public decimal LoanAmount { get; set; }
        public decimal InterestRate { get; set; }
        public decimal InterestAmount { get; set; }
        public System.DateTime RecoverFrom { get; set; }
        public bool IsRecoverable { get; set; }
        public decimal LumpSumAmount { get; set; }
        public int NoOfInstallement { get; set; }
        public string Remarks { get; set; }
        public string EmployeeCode { get; set; }
        public string LoanName { get; set; }
        public string EmployeeName { get; set; }
    }  
    
    /// <summary>
    /// Describes one recovery entry of a loan. It links to the loan by both LoanId and
    /// EmployeeLoanId.
    /// </summary>
    public class EmployeeLoanPaymentDetails
    {
        public int EmployeeLoanPaymentDetailId { get; set; }
        public int EmployeeId { get; set; }
        public int LoanId { get; set; }
        public int EmployeeLoanId { get; set; }
        public System.DateTime LoanRecoverMontYear { get; set; }
        /// <summary>
        /// A text copy of LoanRecoverMontYear that is not kept in step with it; after changing the
        /// DateTime, a caller must also reset this string or the two will show different months.
        /// </summary>
        public string FormattedLoanRecoverMontYear { get; set; }
        public decimal LoanAmountToRecover { get; set; }
        public bool IsRecovered { get; set; }
        public System.DateTime LastModifiedDate { get; set; }
        public string LoanName { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// The three IsAdjust flags are separate bools, so the type allows any mix of them,
        /// including all true or all false. ExistingAdjustedMonth stays DateTime.MinValue unless a
        /// caller sets it.
        /// </summary>
        public bool IsAdjustInNewMonth { get; set; }
        public bool IsAdjustInAllFutureMonth { get; set; }
        public bool IsAdjustInExistingMonth { get; set; }
        public System.DateTime ExistingAdjustedMonth { get; set; }
        public string Remarks { get; set; }    
    }
    
    /// <summary>
    /// Lays out one financial year month by month, from April through March, with three properties
    /// per month: declared amount, actual amount and a metro flag. That makes 36 monthly properties
    /// plus EmployeeId, FinancialYear and two yearly totals, 40 in all. Adding or removing a
    /// per-month attribute means changing twelve properties.
    /// </summary>
    public class EmployeeMonthlyRentPaid
    {
        public int EmployeeId { get; set; }
        public int FinancialYear { get; set; }
        /// <summary>
        /// The amounts are double, which is binary floating point: 0.1 + 0.2 gives
        /// 0.30000000000000004, not 0.3, so summing many monthly rents can leave small residues.
        /// Decimal fields elsewhere avoid this, and assigning a double to one of them needs an
        /// explicit (decimal) cast.
        /// </summary>
        public double AprMonthRentPaidDeclaredAmount { get; set; }
        public double AprMonthRentPaidActualAmount { get; set; }
        public bool AprMonthIsMetro { get; set; }
        public double MayMonthRentPaidDeclaredAmount { get; set; }
        public double MayMonthRentPaidActualAmount { get; set; }
        public bool MayMonthIsMetro { get; set; }
        public double JunMonthRentPaidDeclaredAmount { get; set; }
        public double JunMonthRentPaidActualAmount { get; set; }
        public bool JunMonthIsMetro { get; set; }
        public double JulMonthRentPaidDeclaredAmount { get; set; }
        public double JulMonthRentPaidActualAmount { get; set; }
        public bool JulMonthIsMetro { get; set; }
        public double AugMonthRentPaidDeclaredAmount { get; set; }
        public double AugMonthRentPaidActualAmount { get; set; }
        public bool AugMonthIsMetro { get; set; }
        public double SepMonthRentPaidDeclaredAmount { get; set; }
        public double SepMonthRentPaidActualAmount { get; set; }
        public bool SepMonthIsMetro { get; set; }
        public double OctMonthRentPaidDeclaredAmount { get; set; }
        public double OctMonthRentPaidActualAmount { get; set; }
        public bool OctMonthIsMetro { get; set; }
        public double NovMonthRentPaidDeclaredAmount { get; set; }
        public double NovMonthRentPaidActualAmount { get; set; }
        public bool NovMonthIsMetro { get; set; }
        public double DecMonthRentPaidDeclaredAmount { get; set; }
        public double DecMonthRentPaidActualAmount { get; set; }
        public bool DecMonthIsMetro { get; set; }
        public double JanMonthRentPaidDeclaredAmount { get; set; }
        public double JanMonthRentPaidActualAmount { get; set; }
        public bool JanMonthIsMetro { get; set; }
        public double FebMonthRentPaidDeclaredAmount { get; set; }
        public double FebMonthRentPaidActualAmount { get; set; }
        public bool FebMonthIsMetro { get; set; }
        public double MarMonthRentPaidDeclaredAmount { get; set; }
        public double MarMonthRentPaidActualAmount { get; set; }
        public bool MarMonthIsMetro { get; set; }
        /// <summary>
        /// The yearly totals are stored, not computed. Declaring 10000 in each of the twelve months
        /// still leaves YearlyRentPaidDeclaredAmount at 0 unless a caller writes 120000 into it.
        /// </summary>
        public double YearlyRentPaidDeclaredAmount { get; set; }
        public double YearlyRentPaidActualAmount { get; set; }
    }
    
    /// <summary>
    /// Records one net payment. It has a ModeOfPayment string and three IsPaidBy flags, and nothing
    /// makes them agree or allows only one flag to be true.
    /// </summary>
    public class EmployeeNetEarning
    {
        public int EmployeeNetEarningId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string DepartmentSName { get; set; }
        public string CompanySName { get; set; }
        public string ChequeNumber { get; set; }
        public string ModeOfPayment { get; set; }
        /// <summary>
        /// A DateTime here, while EmployeePayslip keeps its PayrollMonth as a string, so moving a
        /// month between the two types needs formatting or parsing.
        /// </summary>
        public System.DateTime PayrollMonth { get; set;}
        public decimal NetEarning { get; set; }
        public bool IsPayOut { get; set; }
        public bool IsPaidByCash { get; set; }
        public bool IsPaidByBankTransfer { get; set; }
        public bool IsPaidByCheque { get; set; }
    }
    
    /// <summary>
    /// Holds two reversal slots, each made of a day count and a reference month, plus a PayMonth
    /// and overtime values. The day counts are decimal but TotalOTHours and OTRatePerHour are
    /// double, so any arithmetic that mixes them needs an explicit cast.
    /// </summary>
    public class EmployeeOTAndLOPReversalDetails
    {
        public int EmployeeOTAndLOPReversalId { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public decimal LOPReversal1Days { get; set; }
        public decimal LOPReversal2Days { get; set; }
        /// <summary>
        /// A string kept beside the int EmployeeId, as in EmployeeLoan and EmployeesVolPF; this
        /// type does not relate the two.
        /// </summary>
        public string EmployeeIds { get; set; }
        public System.DateTime LOPReversalRefer2Month { get; set; }
        public System.DateTime LOPReversalRefer1Month { get; set; }
        public System.DateTime PayMonth { get; set; }
        public double TotalOTHours { get; set; }
        public double OTRatePerHour { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
    }
    
    /// <summary>
    /// Provides exactly two generic income slots, each a name paired with an amount. A third source
    /// of income has no slot without new properties.
    /// </summary>
    public class EmployeeOtherIncome
    {
        public int OtherIncomeId { get; set; }
        public int FinancialYear { get; set; }
        public int EmployeeId { get; set; }
        public decimal OtherIncome1 { get; set; }
        public decimal OtherIncome2 { get; set; }
        public string OtherIncome1Name { get; set; }
        public string OtherIncome2Name { get; set; }
        public decimal IncomeFromHouseProperty { get; set; }
        public decimal InterestOnHousingLoan { get; set; }
    }

    /// <summary>
    /// Groups payslips into four lists, all null on a new instance. Iterating one that was never
    /// assigned, for example with foreach, throws NullReferenceException, so callers must assign
    /// each list or check it first.
    /// </summary>
    public class Payout_EmployeePayslip
    {
        /// <summary>
        /// Which list a payslip goes into is not tied to its own Is...Payslip flags, so a caller
        /// must keep list membership and the flags consistent.
        /// </summary>
        public List<EmployeePayslip> objEmployeePayslip_SalaryPayslip { get; set; }
        public List<EmployeePayslip> objEmployeePayslip_FinalSettlement { get; set; }
        public List<EmployeePayslip> objEmployeePayslip_ExpenseClaim { get; set; }
        public List<EmployeePayslip> objEmployeePayslip_ReimbrusmentPayslip { get; set; }
    }

    /// <summary>
    /// Describes one payslip together with the employee details shown on it. PayrollMonth and
    /// IsSigned are strings rather than a DateTime and a bool, so callers compare them as text.
    /// </summary>
    public class EmployeePayslip
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public string DownloadPath { get; set; }
        public string PANNo { get; set; }
        public string PayrollMonth { get; set; }
        /// <summary>
        /// The four type flags are independent bools, so the class does not stop several of them
        /// being true at once or all being false.
        /// </summary>
        public bool IsReimbrusmentPayslip { get; set; }
        public bool IsFinalSettlementPayslip { get; set; }
        public bool IsSalaryPayslip { get; set; }
        public bool IsExpenseClaimPayslip { get; set; }
        public int FinancialYear { get; set; }
        public string Location { get; set; }
        public string CategorySName { get; set; }
        public string Designation { get; set; }
        public string Status { get; set; }
        public string EmployementType { get; set; }
        public string EMail { get; set; }
        public string IsSigned { get; set; }
    }
    
    /// <summary>
    /// Stores two dates both as DateTime values and as strings, and the Str copies are not kept in
    /// step with the dates. The joint-loan fields stay at their defaults unless a caller sets them;
    /// IsJointLoan does not clear or require them.
    /// </summary>
    public class EmployeeSelfOccupiedHouseProperty
    {
        public int EmployeeSelfOccupiedHousePropertyId { get; set; }
        public int EmployeeId { get; set; }
        public int FinancialYear { get; set; }
        public bool IsLoanSanctionBefore2016 { get; set; }
        public string PropertyAddress { get; set; }
        public decimal LoanSanctionAmount { get; set; }
        public decimal InterestPaidDuringYear { get; set; }
        public decimal InterestPaidDuringYearJointApplicant { get; set; }
        public decimal PropertyValueAmount { get; set; }
        /// <summary>
        /// TotalEligibleDeduction and EightyEEExemptedAmount are stored values and are not computed
        /// from the interest or loan amounts above.
        /// </summary>
        public decimal TotalEligibleDeduction { get; set; }
        public decimal EightyEEExemptedAmount { get; set; }
        public DateTime ConstructionCompletionDate { get; set; }
        public DateTime PosessionDate { get; set; }
        public string ConstructionCompletionDateStr { get; set; }
        public string PosessionDateStr { get; set; }
		public bool IsJointLoan { get; set; }
		/// <summary>
		/// A decimal with no range check, so any value, including a negative one, is accepted.
		/// </summary>
		public decimal ContributionPer { get; set; }
		public string JointOwnerName { get; set; }
		public string JointOwnerRelationShip { get; set; }
    }

    /// <summary>
    /// Records one CTC and gross figure from a given EffectiveFrom date, along with who last
    /// changed it and when. The theoretical contribution amounts are stored values, not derived
    /// from CTC or GrossSalary in this class.
    /// </summary>
    public class EmployeeGrossCTC
    {
        public int EmployeeCTCId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public decimal CTC { get; set; }
        public decimal GrossSalary { get; set; }
        public System.DateTime EffectiveFrom { get; set; }
        public decimal DerivableTotal { get; set; }
        public DateTime LastModifiedDate { get; set; }
        public string LastModifiedBy { get; set; }
        public decimal PfEmperTheoriticalamount { get; set; }
        public decimal PfEmpeeTheoriticalamount { get; set; }
        public decimal ESIEmperTheoriticalAmount { get; set; }
        public decimal ESIEmpeeTheoriticalAmount { get; set; }
        public decimal PTTheoriticalAmount { get; set; }
    }
    
    /// <summary>
    /// Keeps both PFVolPercent and PFVolAmount, with IsPFVolPercent to tell them apart; both values
    /// stay stored whatever the flag says. EffectiveTo defaults to DateTime.MinValue, which is
    /// earlier than any real EffectiveFrom.
    /// </summary>
    public class EmployeesVolPF
    {
        public int EmployeeVolPFId { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public string EmployeeIds { get; set; }
        public System.DateTime EffectiveFrom { get; set; }
        public System.DateTime EffectiveTo { get; set; }
        public bool IsPFVolPercent { get; set; }
        public double PFVolPercent { get; set; }
        public double PFVolAmount { get; set; }
        /// <summary>
        /// An int with no named values in this type, so its meaning rests entirely on the code that
        /// reads and writes it.
        /// </summary>
        public int RecordStatus { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
    }

    /// <summary>
    /// Holds one exemption line with its category and limit fields, its declared and actual
    /// amounts, and landlord details. It also holds the month-by-month rent record for the same
    /// employee.
    /// </summary>
    public class EmployeeTDSExemption
    {
        public int EmployeeTDSExemptionId { get; set; }
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public int CompanyId { get; set; }
        public int FinancialYear { get; set; }
        public int TDSExemptionId { get; set; }
        public string ExemptionName { get; set; }
        public string ExemptionCategory { get; set; }
        public string OtherIncome1Name { get; set; }
        public string OtherIncome2Name { get; set; }
        public string Description { get; set; }
        public string DescriptionHeader { get; set; }
        /// <summary>
        /// MaxExemptionLimit, ExemptionSubCategoryMaxLimit and SeprateExemptionLimit are plain
        /// values; nothing here caps DeclaredAmount or ActualAmount against them.
        /// </summary>
        public decimal MaxExemptionLimit { get; set; }
        public decimal DeclaredAmount { get; set; }
        public decimal ActualAmount { get; set; }
        public bool IsProofSubmitted { get; set; }
        public string LanlordName { get; set; }
        public string LanlordAddress { get; set; }
        public string LanlordPANNumber { get; set; }
        public string ExemptionSubCategory { get; set; }
        public decimal ExemptionSubCategoryMaxLimit { get; set; }
        public decimal SeprateExemptionLimit { get; set; }
        /// <summary>
        /// The property shares its type's name, which C# allows. It is null on a new instance, so
        /// reading a member such as AprMonthIsMetro through it throws until a caller assigns an
        /// object. Its double amounts need a (decimal) cast before they can go into DeclaredAmount
        /// or ActualAmount.
        /// </summary>
        public EmployeeMonthlyRentPaid EmployeeMonthlyRentPaid { get; set; }
    }

    /// <summary>
    /// Has the same members, in the same order and with the same types, as
    /// EmployeeTheoriticalEarningSalaryRates: one instance per salary head and month. A change to
    /// one class usually needs the same change in the other to keep them interchangeable.
    /// </summary>
    public class EmployeeTheoriticalDeductionSalaryRates
    {
        public int EmployeeFixedEarningSalaryRateDetailsId { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public int DepartmentId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public System.DateTime DOJ { get; set; }
        public System.DateTime SalaryMonthYear { get; set; }
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; }
        /// <summary>
        /// One head's amount per row. EmployeeTheoriticalFixedSalaryRateDetails instead spreads up
        /// to fifteen heads across numbered columns, and converting between the two shapes is left
        /// to callers.
        /// </summary>
        public decimal SalaryHeadAmount { get; set; }
    }

    /// <summary>
    /// Mirrors the deduction class above field for field, with one row per salary head and month.
    /// </summary>
    public class EmployeeTheoriticalEarningSalaryRates
    {
        public int EmployeeFixedEarningSalaryRateDetailsId { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public int DepartmentId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public System.DateTime DOJ { get; set; }
        public System.DateTime SalaryMonthYear { get; set; }
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; }
        public decimal SalaryHeadAmount { get; set; }
    }

    /// <summary>
    /// Flattens one employee-month into fixed numbered slots, fifteen for earnings and fifteen for
    /// deductions, each spread across parallel Id, Name and Amount properties. Slot n of one group
    /// lines up with slot n of its other groups only by number, so the same index must be used for
    /// all of them. A sixteenth head has no slot and would need a new property in every group.
    /// </summary>
    public class EmployeeTheoriticalFixedSalaryRateDetails
    {
        public int EmployeeFixedSalaryRateDetailsId { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public int DepartmentId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string CompanySName { get; set; }
        public string DepartmentSName { get; set; }
        public System.DateTime DOJ { get; set; }
        public System.DateTime SalaryMonthYear { get; set; }
        public int SalaryHeadId1 { get; set; }
        public int SalaryHeadId2 { get; set; }
        public int SalaryHeadId3 { get; set; }
        public int SalaryHeadId4 { get; set; }
        public int SalaryHeadId5 { get; set; }
        public int SalaryHeadId6 { get; set; }
        public int SalaryHeadId7 { get; set; }
        public int SalaryHeadId8 { get; set; }
        public int SalaryHeadId9 { get; set; }
        public int SalaryHeadId10 { get; set; }
        public int SalaryHeadId11 { get; set; }
        public int SalaryHeadId12 { get; set; }
        public int SalaryHeadId13 { get; set; }
        public int SalaryHeadId14 { get; set; }
        public int SalaryHeadId15 { get; set; }
        public string SalaryHeadName1 { get; set; }
        public string SalaryHeadName2 { get; set; }
        public string SalaryHeadName3 { get; set; }
        public string SalaryHeadName4 { get; set; }
        public string SalaryHeadName5 { get; set; }
        public string SalaryHeadName6 { get; set; }
        public string SalaryHeadName7 { get; set; }
        public string SalaryHeadName8 { get; set; }
        public string SalaryHeadName9 { get; set; }
        public string SalaryHeadName10 { get; set; }
        public string SalaryHeadName11 { get; set; }
        public string SalaryHeadName12 { get; set; }
        public string SalaryHeadName13 { get; set; }
        public string SalaryHeadName14 { get; set; }
        public string SalaryHeadName15 { get; set; }
        public decimal SalaryHeadId1Amount { get; set; }
        public decimal SalaryHeadId2Amount { get; set; }
        public decimal SalaryHeadId3Amount { get; set; }
        public decimal SalaryHeadId4Amount { get; set; }
        public decimal SalaryHeadId5Amount { get; set; }
        public decimal SalaryHeadId6Amount { get; set; }
        public decimal SalaryHeadId7Amount { get; set; }
        public decimal SalaryHeadId8Amount { get; set; }
        public decimal SalaryHeadId9Amount { get; set; }
        public decimal SalaryHeadId10Amount { get; set; }
        public decimal SalaryHeadId11Amount { get; set; }
        public decimal SalaryHeadId12Amount { get; set; }
        public decimal SalaryHeadId13Amount { get; set; }
        public decimal SalaryHeadId14Amount { get; set; }
        public decimal SalaryHeadId15Amount { get; set; }
        /// <summary>
        /// Earning slots have both LumpSum and Manual flags; deduction slots have only LumpSum
        /// flags, which are named IsSalaryHeadDeductionIdIdNLumpSum with the doubled Id as it
        /// stands.
        /// </summary>
        public bool IsSalaryHeadId1LumpSum { get; set; }
        public bool IsSalaryHeadId2LumpSum { get; set; }
        public bool IsSalaryHeadId3LumpSum { get; set; }
        public bool IsSalaryHeadId4LumpSum { get; set; }
        public bool IsSalaryHeadId5LumpSum { get; set; }
        public bool IsSalaryHeadId6LumpSum { get; set; }
        public bool IsSalaryHeadId7LumpSum { get; set; }
        public bool IsSalaryHeadId8LumpSum { get; set; }
        public bool IsSalaryHeadId9LumpSum { get; set; }
        public bool IsSalaryHeadId10LumpSum { get; set; }
        public bool IsSalaryHeadId11LumpSum { get; set; }
        public bool IsSalaryHeadId12LumpSum { get; set; }
        public bool IsSalaryHeadId13LumpSum { get; set; }
        public bool IsSalaryHeadId14LumpSum { get; set; }
        public bool IsSalaryHeadId15LumpSum { get; set; }
        public bool IsSalaryHeadId1Manual { get; set; }
        public bool IsSalaryHeadId2Manual { get; set; }
        public bool IsSalaryHeadId3Manual { get; set; }
        public bool IsSalaryHeadId4Manual { get; set; }
        public bool IsSalaryHeadId5Manual { get; set; }
        public bool IsSalaryHeadId6Manual { get; set; }
        public bool IsSalaryHeadId7Manual { get; set; }
        public bool IsSalaryHeadId8Manual { get; set; }
        public bool IsSalaryHeadId9Manual { get; set; }
        public bool IsSalaryHeadId10Manual { get; set; }
        public bool IsSalaryHeadId11Manual { get; set; }
        public bool IsSalaryHeadId12Manual { get; set; }
        public bool IsSalaryHeadId13Manual { get; set; }
        public bool IsSalaryHeadId14Manual { get; set; }
        public bool IsSalaryHeadId15Manual { get; set; }
        /// <summary>
        /// The deduction slot groups are numbered from 1 to 15, like the earning groups, and the
        /// same number ties each Id to its Name, Amount and LumpSum flag.
        /// </summary>
        public int SalaryHeadDeductionId1 { get; set; }
        public int SalaryHeadDeductionId2 { get; set; }
        public int SalaryHeadDeductionId3 { get; set; }
        public int SalaryHeadDeductionId4 { get; set; }
        public int SalaryHeadDeductionId5 { get; set; }
        public int SalaryHeadDeductionId6 { get; set; }
        public int SalaryHeadDeductionId7 { get; set; }
        public int SalaryHeadDeductionId8 { get; set; }
        public int SalaryHeadDeductionId9 { get; set; }
        public int SalaryHeadDeductionId10 { get; set; }
        public int SalaryHeadDeductionId11 { get; set; }
        public int SalaryHeadDeductionId12 { get; set; }
        public int SalaryHeadDeductionId13 { get; set; }
        public int SalaryHeadDeductionId14 { get; set; }
        public int SalaryHeadDeductionId15 { get; set; }
        public string SalaryHeadDeductionName1 { get; set; }
        public string SalaryHeadDeductionName2 { get; set; }
        public string SalaryHeadDeductionName3 { get; set; }
        public string SalaryHeadDeductionName4 { get; set; }
        public string SalaryHeadDeductionName5 { get; set; }
        public string SalaryHeadDeductionName6 { get; set; }
        public string SalaryHeadDeductionName7 { get; set; }
        public string SalaryHeadDeductionName8 { get; set; }
        public string SalaryHeadDeductionName9 { get; set; }
        public string SalaryHeadDeductionName10 { get; set; }
        public string SalaryHeadDeductionName11 { get; set; }
        public string SalaryHeadDeductionName12 { get; set; }
        public string SalaryHeadDeductionName13 { get; set; }
        public string SalaryHeadDeductionName14 { get; set; }
        public string SalaryHeadDeductionName15 { get; set; }
        public decimal SalaryHeadDeductionId1Amount { get; set; }
        public decimal SalaryHeadDeductionId2Amount { get; set; }
        public decimal SalaryHeadDeductionId3Amount { get; set; }
        public decimal SalaryHeadDeductionId4Amount { get; set; }
        public decimal SalaryHeadDeductionId5Amount { get; set; }
        public decimal SalaryHeadDeductionId6Amount { get; set; }
        public decimal SalaryHeadDeductionId7Amount { get; set; }
        public decimal SalaryHeadDeductionId8Amount { get; set; }
        public decimal SalaryHeadDeductionId9Amount { get; set; }
        public decimal SalaryHeadDeductionId10Amount { get; set; }
        public decimal SalaryHeadDeductionId11Amount { get; set; }
        public decimal SalaryHeadDeductionId12Amount { get; set; }
        public decimal SalaryHeadDeductionId13Amount { get; set; }
        public decimal SalaryHeadDeductionId14Amount { get; set; }
        public decimal SalaryHeadDeductionId15Amount { get; set; }
        public bool IsSalaryHeadDeductionIdId1LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId2LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId3LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId4LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId5LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId6LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId7LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId8LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId9LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId10LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId11LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId12LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId13LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId14LumpSum { get; set; }
        public bool IsSalaryHeadDeductionIdId15LumpSum { get; set; }
        /// <summary>
        /// The totals are stored separately and never summed from the slots. With 10000 in
        /// SalaryHeadId1Amount and 5000 in SalaryHeadId2Amount, EarningTheoriticalTotal stays 0
        /// unless a caller sets it to 15000. GrossTotal and NetTotal behave the same way.
        /// </summary>
        public decimal EarningTheoriticalTotal { get; set; }
        public decimal DeductionTheoriticalTotal { get; set; }
        public decimal GrosstTotal { get; set; }
        public decimal NetTotal { get; set; }
        public string Remarks { get; set; }
    }
}

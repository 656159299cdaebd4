-- Payroll: the PRoll_* tables the payroll engine (RecalculatePayrollManagement, EmployeePayRollProcessManagement,
-- RecalculateDailyWagesPayrollManagement), the statutory and settlement classes and the reports (ReportControllerManagement,
-- RepotManagement) read and write, with the columns their SQL names; columns of other modules' tables they use.

CREATE TABLE PRoll_ActualEmployeeAdditionalDeduction (
    ActualEmployeeAdditionalDeductionId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalDeductionId int,
    Amount decimal(18,2),
    EmployeeId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_ActualEmployeeAdditionalEarning (
    ActualEmployeeAdditionalEarningId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalEarningId int,
    Amount decimal(18,2),
    EmployeeId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_ActualEmployeeAdvancePaymentDetails (
    ActualEmployeeAdvancePaymentId int IDENTITY(1,1) PRIMARY KEY,
    AdvanceId int,
    AmountRecovered decimal(18,2),
    EmployeeId int,
    IsRecoveredInFullSettlement bit,
    LastModifiedDate datetime,
    RecoverMontYear datetime
);
CREATE TABLE PRoll_ActualEmployeeIncentive (
    IncentiveId int,
    EmployeeId int,
    SalaryMonthYear datetime,
    Amount decimal(18,2)
);
CREATE TABLE PRoll_ActualEmployeeLoanPaymentDetails (
    ActualEmployeeLoanPaymentId int IDENTITY(1,1) PRIMARY KEY,
    AmountRecovered decimal(18,2),
    EmployeeId int,
    LoanId int,
    RecoverMontYear datetime
);
CREATE TABLE PRoll_ActualEmployeePF_ESI_PT_Deductions (
    AccNo21Amount decimal(18,2),
    AccNo22Amount decimal(18,2),
    AccNo2Amount decimal(18,2),
    ArrearESIGrossAmount decimal(18,2),
    ArrearPFGrossAmount decimal(18,2),
    CurentMonthEducationCess decimal(18,2),
    CurentMonthRawTax decimal(18,2),
    CurrentMonthSurcharge decimal(18,2),
    EPF_EPS_DiffContri decimal(18,2),
    EPSWage decimal(18,2),
    ESIGrossAmount decimal(18,2),
    EducationCessAmount decimal(18,2),
    EmployeeESIAmount decimal(18,2),
    EmployeeId int,
    EmployerAcc1PFGrossAmount decimal(18,2),
    EmployerESIAmount decimal(18,2),
    EmployerPFGross decimal(18,2),
    EmprPFContri decimal(18,2),
    GratuityDeducted decimal(18,2),
    GratuityGross decimal(18,2),
    GrossSalaryChallan decimal(18,2),
    IsOverrideTDS bit,
    LWFEmployeeContri decimal(18,2),
    LWFEmployerContri decimal(18,2),
    LastPayrollProcessDate datetime,
    OneTimeTax decimal(18,2),
    OneTimeTaxableAmount decimal(18,2),
    PFEmployeerPFAmount decimal(18,2),
    PFEmployeerPensionFundAmount decimal(18,2),
    PFGrossAmount decimal(18,2),
    PF_EmployeePFAmount decimal(18,2),
    PF_EmployeeVolPFAmount decimal(18,2),
    PT decimal(18,2),
    PTAmount decimal(18,2),
    PTGrossAmount decimal(18,2),
    PTGrossHalfYearly decimal(18,2),
    PTGroupRateId int,
    RebateAmount decimal(18,2),
    SalaryMonthYear datetime,
    SupplementaryEmployeeESIAmount decimal(18,2),
    SupplementaryEmployeePFAmount decimal(18,2),
    SupplementaryEmployerESIAmount decimal(18,2),
    SupplementaryEmployerPFAmount decimal(18,2),
    SupplementaryEmployerPensionFundPFAmount decimal(18,2),
    SupplementaryVOLPF decimal(18,2),
    TaxableAmount decimal(18,2),
    TotalTaxDeducted decimal(18,2),
    VolPFGrossAmount decimal(18,2),
    VolPFPercentage decimal(18,2)
);
CREATE TABLE PRoll_AdditionalDeductions (
    AdditionalDeductionId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalDeductionName nvarchar(255),
    Description nvarchar(255),
    IsFine bit,
    JVID int
);
CREATE TABLE PRoll_AdditionalEarning (
    AdditionalEarningId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalEarningName nvarchar(255),
    IsOneTimeTaxable bit,
    IsPaidInSalary bit,
    IsTaxable bit,
    ModeOfPayment nvarchar(255),
    PFPercentage decimal(18,2),
    IsPFDependOn bit,
    IsVolPFDependOn bit,
    IsESICDependOn bit,
    ESICPercentage decimal(18,2),
    IsPTDependOn bit,
    IsLWFDependOn bit
);
CREATE TABLE PRoll_Arrear (
    ArrearId int IDENTITY(1,1) PRIMARY KEY,
    IsESICDependOn bit,
    IsPFDependOn bit,
    IsPTDependOn bit,
    IsVolPFDependOn bit
);
CREATE TABLE PRoll_BankTransferDetails (
    BankTransferId int IDENTITY(1,1) PRIMARY KEY,
    DebitAccountNumber nvarchar(255),
    EmployeeIds nvarchar(max),
    FileNameStart nvarchar(255),
    IsVoidTransfer bit,
    Naration nvarchar(255),
    NetEarning decimal(18,2),
    PayrollMonth datetime,
    TotalEmployeesIncluded int,
    ValueDate nvarchar(255)
);
CREATE TABLE PRoll_CompanyDepartmentDailyWage (
    Amount decimal(18,2),
    CompanyId int,
    DepartmentId int,
    EffectiveFrom datetime,
    SalaryHeadId int
);
CREATE TABLE PRoll_CompanyPTGroup (
    CompanyId int,
    PTGroupId int
);
CREATE TABLE PRoll_CustomizePayrollReport (
    CustomizePayrollReportId int IDENTITY(1,1) PRIMARY KEY,
    CustomizeFormatName nvarchar(255),
    FieldHaderName nvarchar(255),
    FieldName nvarchar(255)
);
CREATE TABLE Proll_DayWiseProductionUnit (
    AttendanceDate datetime,
    CompanyId int,
    DepartmentId int,
    EmployeeId int,
    ProducedUnit decimal(18,2)
);
CREATE TABLE Proll_DeptWiseSalaryHeadRate (
    Amount decimal(18,2),
    DepartmentId int
);
CREATE TABLE proll_EarnedDayWiseProduction (
    Amount decimal(18,2),
    AttendanceDate datetime,
    CompanyId int,
    DepartmentId int,
    EmployeeId int,
    FinalDailyFormulaExpression nvarchar(255),
    PayrollMonth datetime,
    PresentDay decimal(18,2),
    ProducedUnit decimal(18,2),
    SalaryHeadId int
);
CREATE TABLE Proll_EmpActualDailyTheoriticalDeduction (
    AttendanceDate datetime,
    EmployeeId int,
    PayrollMonth datetime,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int
);
CREATE TABLE Proll_EmpDeptWorkedDayWise (
    EmpDeptWorkedDayWiseId int IDENTITY(1,1) PRIMARY KEY,
    AttendanceDate datetime,
    DepartmentId int,
    EmployeeId int,
    IsOverride bit
);
CREATE TABLE PRoll_EmployeeActualDeductionSalaryHeads (
    ActualDeductionSalaryHeadId int IDENTITY(1,1) PRIMARY KEY,
    ActualDeductionAmount decimal(18,2),
    EmployeeId int,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_EmployeeActualEarningSalaryHeads (
    ActualEarningSalaryHeadId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_EmployeeActualPresentDays (
    AbsentDays decimal(18,2),
    CLCount int,
    EmployeeId int,
    HourMins nvarchar(255),
    IsOverrideValue bit,
    OtherLeaveCount int,
    PLCount int,
    PenaltyDays decimal(18,2),
    PresentDays decimal(18,2),
    SLCount int,
    SalaryCalendarDays decimal(18,2),
    SalaryMonthYear datetime,
    SalaryPayDays decimal(18,2),
    TotalEarlyByMins decimal(18,2),
    TotalLOPLeaveCount int,
    TotalLateByMins decimal(18,2),
    TotalNonPayDays decimal(18,2),
    TotalPaidHolidaysCount int,
    TotalPaidHolidaysWithPresentCount int,
    TotalPaidHolidaysWithoutPresentCount int,
    TotalPaidLeaveTaken decimal(18,2),
    TotalWeekOffPresentCount int,
    TotalWeekOffWithoutPresentCount int
);
CREATE TABLE PRoll_EmployeeAdditionalDeductions (
    EmployeeAdditionalDeductionId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalDeductionId int,
    Amount decimal(18,2),
    EmployeeId int,
    FormulaId int,
    FromMonth datetime,
    IsIncludeInFFS bit,
    IsTaxable bit,
    PayMonth datetime,
    ToMonth datetime
);
CREATE TABLE PRoll_EmployeeAdditionalEarnings (
    EmployeeAdditionalEarningId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalEarningId int,
    Amount decimal(18,2),
    EmployeeId int,
    FormulaId int,
    FromMonth datetime,
    PayMonth datetime,
    ToMonth datetime
);
CREATE TABLE PRoll_EmployeeAdvance (
    EmployeeAdvanceId int IDENTITY(1,1) PRIMARY KEY,
    AdvanceId int,
    EmployeeId int,
    IsNoToRecover bit,
    IssueDate datetime,
    LastModifiedBy nvarchar(255),
    LastModifiedOn datetime,
    LumpSum decimal(18,2),
    NoOfInstallement int,
    PrincipalAmount decimal(18,2),
    RateOfInterest decimal(18,2),
    RecoverFrom datetime,
    Remarks nvarchar(255)
);
CREATE TABLE PRoll_EmployeeAdvancePaymentDetails (
    AdvanceId int,
    AmountToRecover decimal(18,2),
    EmployeeId int,
    IsRecovered bit,
    IsRecoveredInFullSettlement bit,
    RecoverMontYear datetime
);
CREATE TABLE proll_EmployeeArrear (
    ArrearId int,
    ArrearPartialDays decimal(18,2),
    EmployeeId int,
    PayrollMonth datetime
);
CREATE TABLE PRoll_EmployeeArrearAmount (
    ArrearAmount decimal(18,2),
    ArrearEarnedMonth datetime,
    ArrearMonthEarnedAmount decimal(18,2),
    ArrearMonthPayDays decimal(18,2),
    ArrearRefMonth datetime,
    ESIGrossAmount decimal(18,2),
    EmployeeId int,
    EmployeePFAmount decimal(18,2),
    EmployeePFGrossAmount decimal(18,2),
    EmployerPFAmount decimal(18,2),
    EmployerPFGrossAmount decimal(18,2),
    EmployerPensionFundAmount decimal(18,2),
    PayrollMonth datetime,
    ReferMonthActualAmount decimal(18,2),
    ReferMonthTheoActualAmount decimal(18,2),
    SalaryHeadId int,
    SuppEmployeeESIAmount decimal(18,2),
    SuppEmployerESIAmount decimal(18,2)
);
CREATE TABLE PRoll_EmployeeDailyActualPresentDays (
    AbsentDays decimal(18,2),
    AttendanceDate datetime,
    EmployeeId int,
    NetEarning decimal(18,2),
    PayrollMonth datetime,
    PresentDays decimal(18,2)
);
CREATE TABLE Proll_EmployeeDailyEarnedSalary (
    AttendanceDate datetime,
    EmployeeId int,
    PayrollMonth datetime,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int
);
CREATE TABLE Proll_EmployeeDailyStatuory (
    AttendanceDate datetime,
    ESIGrossAmount decimal(18,2),
    EmployeeESIAmount decimal(18,2),
    EmployeeId int,
    EmployerESI decimal(18,2),
    GrossSalaryChallan decimal(18,2),
    PFEmployeeAmount decimal(18,2),
    PFEmployerAmount decimal(18,2),
    PFGrossAmount decimal(18,2),
    PFPensionFundAmount decimal(18,2),
    PayrollMonth datetime
);
CREATE TABLE PRoll_EmployeeEarnedFBPMonthWise (
    EmployeeId int,
    FBPAmount decimal(18,2),
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_EmployeeESIApplicability (
    EmployeeId int
);
CREATE TABLE PRoll_EmployeeExpenseClaim (
    EmployeeExpenseClaimId int IDENTITY(1,1) PRIMARY KEY,
    Amount decimal(18,2),
    EmployeeId int,
    ExpenseSubCategoryId int,
    IsApproved bit,
    ModeOfPayment nvarchar(255),
    PayrollMonth datetime
);
CREATE TABLE PRoll_EmployeeFBPDeclaration (
    AnnualDeclared decimal(18,2),
    AnnualEntitlement decimal(18,2),
    SalaryHeadId int
);
CREATE TABLE PRoll_EmployeeFBPMonthly (
    EmployeeId int,
    FBPDeclaredAmount decimal(18,2),
    FinancialYear int,
    Remarks nvarchar(255),
    SalaryHeadId int,
    YearlyActualAmount decimal(18,2),
    YearlyTotalAmount decimal(18,2),
    YearlyTotalEntitlement decimal(18,2)
);
CREATE TABLE PRoll_EmployeeFBPMonthWise (
    EmployeeFBPMonthWiseId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    FBPAmount decimal(18,2),
    LTABlockId int,
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_EmployeeFBPYearly (
    EmployeeId int,
    FinancialYear int,
    SalaryHeadId int,
    YearlyTotalAmount decimal(18,2),
    YearlyTotalEntitlement decimal(18,2)
);
CREATE TABLE PRoll_EmployeeFinalSettlementDetails (
    EmployeeFinalSettlementDetailsId int IDENTITY(1,1) PRIMARY KEY,
    AdditionalDeduction1Amount decimal(18,2),
    AdditionalDeduction1Id int,
    AdditionalDeduction1Name nvarchar(255),
    AdditionalDeduction2Amount decimal(18,2),
    AdditionalDeduction2Id int,
    AdditionalDeduction2Name nvarchar(255),
    AdditionalDeduction3Amount decimal(18,2),
    AdditionalDeduction3Id int,
    AdditionalDeduction3Name nvarchar(255),
    DateOfLeaving datetime,
    EarningType1 nvarchar(255),
    EarningType2 nvarchar(255),
    EarningType3 nvarchar(255),
    EmployeeId int,
    EncachLeaveTypeId1 nvarchar(255),
    EncachLeaveTypeId2 nvarchar(255),
    EncachLeaveTypeId3 nvarchar(255),
    EncachLeaveTypeId4 nvarchar(255),
    EncachLeaveTypeId5 nvarchar(255),
    EncachLeaveTypeId6 nvarchar(255),
    EncachLeaveTypeName1 nvarchar(255),
    EncachLeaveTypeName2 nvarchar(255),
    EncachLeaveTypeName3 nvarchar(255),
    EncachLeaveTypeName4 nvarchar(255),
    EncachLeaveTypeName5 nvarchar(255),
    EncachLeaveTypeName6 nvarchar(255),
    ExpenseClaimAmount decimal(18,2),
    GratuityAmount decimal(18,2),
    LeaveType1EncashBalance decimal(18,2),
    LeaveType1EncashLeaved decimal(18,2),
    LeaveType2EncashBalance decimal(18,2),
    LeaveType2EncashLeaved decimal(18,2),
    LeaveType3EncashBalance decimal(18,2),
    LeaveType3EncashLeaved decimal(18,2),
    LeaveType4EncashBalance decimal(18,2),
    LeaveType4EncashLeaved decimal(18,2),
    LeaveType5EncashBalance decimal(18,2),
    LeaveType5EncashLeaved decimal(18,2),
    LeaveType6EncashBalance decimal(18,2),
    LeaveType6EncashLeaved decimal(18,2),
    NoOfYears decimal(18,2),
    NoticePeriodDaysServed decimal(18,2),
    PaymentMode nvarchar(255),
    PayrollMonth1 datetime,
    PayrollMonth1Amount decimal(18,2),
    PayrollMonth1DaysWorked decimal(18,2),
    PayrollMonth2 datetime,
    PayrollMonth2Amount decimal(18,2),
    PayrollMonth2DaysWorked decimal(18,2),
    PayrollMonth3 datetime,
    PayrollMonth3Amount decimal(18,2),
    PayrollMonth3DaysWorked decimal(18,2),
    PendingAdvance1Amount decimal(18,2),
    PendingAdvance1Id int,
    PendingAdvance2Amount decimal(18,2),
    PendingAdvance2Id int,
    PendingAdvance3Amount decimal(18,2),
    PendingAdvance3Id int,
    PendingAdvanceName1 nvarchar(255),
    PendingAdvanceName2 nvarchar(255),
    PendingAdvanceName3 nvarchar(255),
    PendingLoan1Amount decimal(18,2),
    PendingLoan1Id int,
    PendingLoan2Amount decimal(18,2),
    PendingLoan2Id int,
    PendingLoan3Amount decimal(18,2),
    PendingLoan3Id int,
    PendingLoanName1 nvarchar(255),
    PendingLoanName2 nvarchar(255),
    PendingLoanName3 nvarchar(255),
    ReasonForLeaving nvarchar(255),
    ResginationSubmittedOn datetime,
    SettlementDoneOn datetime,
    ShortFallAmount decimal(18,2),
    ShortFallNotice decimal(18,2),
    TotalNoticePeriodDays decimal(18,2)
);
CREATE TABLE PRoll_EmployeeGratuityDisbrusment (
    EmployeeGratuityDisbrusmentId int IDENTITY(1,1) PRIMARY KEY,
    ChequeDDDate datetime,
    ChequeDDNo nvarchar(255),
    DateOfPayment datetime,
    EmployeeId int,
    ExemptedAmount decimal(18,2),
    FormulaId int,
    GratuityAmount decimal(18,2),
    MaxAmount decimal(18,2),
    NoOfYears decimal(18,2),
    PayMonth datetime,
    PaymentMode nvarchar(255),
    Salary decimal(18,2),
    SalaryConsidered decimal(18,2),
    TaxableAmount decimal(18,2)
);
CREATE TABLE PRoll_EmployeeHRATaxComputation (
    ActualHRAReceived decimal(18,2),
    Basic40Per decimal(18,2),
    EmployeeId int,
    FinancialYear int,
    HRAExemption decimal(18,2),
    ReantPaid int,
    RentPaidLess10Basic decimal(18,2)
);
CREATE TABLE PRoll_EmployeeIncentives (
    EmployeeIncentiveId int IDENTITY(1,1) PRIMARY KEY,
    Amount decimal(18,2),
    EmployeeId int,
    IncentiveId int,
    IssueDate datetime,
    PayFromMonth datetime,
    PayToMonth datetime
);
CREATE TABLE PRoll_EmployeeIncrement (
    EmployeeIncrementId int IDENTITY(1,1) PRIMARY KEY,
    EffectiveFrom datetime,
    EmployeeId int,
    IncrementByAmount decimal(18,2),
    IncrementByPercentage decimal(18,2),
    IsRejected bit,
    NewCTC decimal(18,2),
    NewGross decimal(18,2),
    OldCTC decimal(18,2),
    OldGross decimal(18,2),
    SalaryHeadId int
);
CREATE TABLE Proll_EmployeeIndependentEarnings (
    Amount decimal(18,2),
    EmployeeId int,
    IndependentId int,
    IndependentType nvarchar(255),
    ModeOfPayment nvarchar(255),
    PayrollMonth datetime
);
CREATE TABLE PRoll_EmployeeITComputation (
    Description nvarchar(255),
    EmployeeId int,
    PayrollMonth datetime
);
CREATE TABLE PRoll_EmployeeITDeclarationChanges (
    EmployeeId int,
    LastModifiedDate datetime
);
CREATE TABLE PRoll_EmployeeITSummary (
    EmployeeITSummaryId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    FinancialYear int,
    TotalPayableTax decimal(18,2),
    TotalTaxDeductedAsof decimal(18,2),
    TotalTaxableIncome decimal(18,2)
);
CREATE TABLE PRoll_EmployeeLeaveEncashment (
    EmployeeLeaveEncashmentId int IDENTITY(1,1) PRIMARY KEY,
    ChequeDDDate datetime,
    ChequeDDNo nvarchar(255),
    DateOfPayment datetime,
    EmployeeId int,
    EncashmentAmount decimal(18,2),
    ExemptedAmount decimal(18,2),
    FormulaId int,
    LeaveTypeId int,
    LeaveYear int,
    MaxAmount decimal(18,2),
    MaxLeaveToEncash decimal(18,2),
    NoOfEncashLeave decimal(18,2),
    PayMonth datetime,
    PaymentMode nvarchar(255),
    TaxableAmount decimal(18,2)
);
CREATE TABLE PRoll_EmployeeLetOutHouseProperty (
    EmployeeId int,
    FinancialYear int,
    ITDeductionAmount decimal(18,2),
    Lender1Name nvarchar(255),
    Lender1PANNo nvarchar(255),
    Lender2Name nvarchar(255),
    Lender2PANNo nvarchar(255),
    Lender3Name nvarchar(255),
    Lender3PANNo nvarchar(255),
    TotalEligibleDeduction decimal(18,2)
);
CREATE TABLE PRoll_EmployeeLoan (
    EmployeeLoanId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    InterestRate decimal(18,2),
    IsRecoverable bit,
    LoanAccountNo nvarchar(255),
    LoanAmount decimal(18,2),
    LoanId int,
    LoanIssueDate datetime,
    LumpSumAmount decimal(18,2),
    NoOfInstallement int,
    RecoverFrom decimal(18,2),
    Remarks nvarchar(255)
);
CREATE TABLE PRoll_EmployeeLoanPaymentDetails (
    EmployeeId int,
    IsRecovered bit,
    LoanAmountToRecover decimal(18,2),
    LoanId int
);
CREATE TABLE PRoll_EmployeeLOPReversalAmount (
    EmployeeId int,
    LOPReversalAmount decimal(18,2),
    LOPReversalRefMonth datetime,
    SalaryHeadId int
);
CREATE TABLE PRoll_EmployeeLTAAdjustment (
    LTAAdjustmentId int IDENTITY(1,1) PRIMARY KEY,
    BalanceAmount decimal(18,2),
    CarryOverAmount decimal(18,2),
    EmployeeId int,
    FromFinancialYear int,
    PayrollMonth datetime,
    ToFinancialYear int
);
CREATE TABLE Proll_EmployeeMonthlyRentPaid (
    DeclaredAmount decimal(18,2),
    EmployeeId int,
    IsMetro bit,
    RentPaidAmount decimal(18,2),
    RentPaidMonth datetime
);
CREATE TABLE Proll_EmployeeNegativeSalary (
    AdvancePremiumamount decimal(18,2),
    EmployeeEarningAmount decimal(18,2),
    EmployeeId int,
    PayrollMonth datetime
);
CREATE TABLE PRoll_EmployeeNetEarnings (
    EmployeeNetEarningId int IDENTITY(1,1) PRIMARY KEY,
    ChequeNumber nvarchar(255),
    DOR datetime,
    EmployeeId int,
    GrossTotal decimal(18,2),
    IndependentGrossTotalAdditionalEarning decimal(18,2),
    IndependentGrossTotalSalaryHead decimal(18,2),
    IsHoldSalary bit,
    IsPaidByBankTransfer bit,
    IsPaidByCash bit,
    IsPaidByCheque bit,
    IsPayOut bit,
    IsSalaryOnStop bit,
    LastModifiedDate datetime,
    NetEarning decimal(18,2),
    PayrollMonth datetime,
    SalaryStructureId int,
    TotalDeduction decimal(18,2)
);
CREATE TABLE proll_EmployeeOpenComponentSalaryHeads (
    EmployeeOpenComponentSalaryHeadsId int IDENTITY(1,1) PRIMARY KEY,
    ActualDeductionAmount decimal(18,2),
    EmployeeId int,
    IsPrerequisiteHead bit,
    PayrollMonth datetime,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int
);
CREATE TABLE PRoll_EmployeeOTAndLOPReversalDetails (
    EmployeeOTAndLOPReversalId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    LOPReversal1Days decimal(18,2),
    LOPReversal2Days decimal(18,2),
    LOPReversalRefer1Month datetime,
    LOPReversalRefer2Month datetime,
    OTRatePerHour decimal(18,2),
    PayMonth datetime,
    TotalOTHours decimal(18,2)
);
CREATE TABLE PRoll_EmployeeOtherIncome (
    EmployeeId int,
    FinancialYear int,
    OtherIncome1 decimal(18,2),
    OtherIncome2 decimal(18,2)
);
CREATE TABLE PRoll_EmployeeOverridePayDays (
    AbsentDay decimal(18,2),
    CLCount int,
    EmployeeId int,
    OtherLeaveCount int,
    PLCount int,
    PaidHolidayCount int,
    PayDays decimal(18,2),
    PresentDays decimal(18,2),
    SLCount int,
    SalaryMonthYear datetime,
    WeekOffCount int
);
CREATE TABLE Proll_EmployeePayslips (
    EmployeeId int,
    PayrollMonth datetime,
    Payslip nvarchar(255)
);
CREATE TABLE PRoll_EmployeePOIOtherIncome (
    OtherIncomeId int IDENTITY(1,1) PRIMARY KEY,
    Approved bit,
    Approved1 bit,
    EmployeeId int,
    FinancialYear int,
    IncomeFromHouseProperty decimal(18,2),
    InterestOnHousingLoan decimal(18,2),
    IsProofSubmitted bit,
    IsProofSubmitted1 bit,
    NoDocument nvarchar(255),
    NoDocument1 nvarchar(255),
    OtherIncome1 decimal(18,2),
    OtherIncome1Name nvarchar(255),
    OtherIncome2 decimal(18,2),
    OtherIncome2Name nvarchar(255),
    Remarks nvarchar(255),
    Remarks1 nvarchar(255),
    Status nvarchar(255),
    Status1 nvarchar(255)
);
CREATE TABLE proll_EmployeeProofOfDeclaration (
    DocumentfileName nvarchar(255),
    EmployeeId int,
    FinancialYear int,
    TDSExemptionId int
);
CREATE TABLE PRoll_EmployeeProofofInvestment (
    Approved bit,
    DeclaredAmount decimal(18,2),
    EmployeeId int,
    EmployeeTDSExemptionId int,
    FinancialYear int,
    IsProofSubmitted bit,
    NoDocument nvarchar(255),
    Remarks nvarchar(255),
    Status nvarchar(255),
    TDSExemptionId int
);
CREATE TABLE proll_EmployeeSalaryChangeAudit (
    EmployeeId int,
    LastModifiedDate datetime,
    PayrollMonth datetime,
    ScreenName nvarchar(255)
);
CREATE TABLE PRoll_EmployeesEarnedGrossCTC (
    EmployeeId int,
    GrossSalary decimal(18,2),
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_EmployeeSelfOccupiedHouseProperty (
    EmployeeId int,
    FinancialYear int,
    InterestPaidDuringYear decimal(18,2),
    Lender1Name nvarchar(255),
    Lender1PANNo nvarchar(255),
    Lender2Name nvarchar(255),
    Lender2PANNo nvarchar(255),
    Lender3Name nvarchar(255),
    Lender3PANNo nvarchar(255),
    TotalEligibleDeduction decimal(18,2)
);
CREATE TABLE PRoll_EmployeesVolPF (
    EffectiveFrom datetime,
    EffectiveTo datetime,
    EmployeeId int,
    EmployeeVolPFId int,
    IsPFVolPercent bit,
    PFVolAmount decimal(18,2),
    PFVolPercent decimal(18,2),
    RecordStatus nvarchar(255)
);
CREATE TABLE Proll_EmployeesZeroPayDaysESIReason (
    EmployeeId int,
    PayrollMonth datetime,
    ReasonCode nvarchar(255)
);
CREATE TABLE PRoll_EmployeeTaxComputation (
    BalancePayableRawTax decimal(18,2),
    CalculatedRawTax decimal(18,2),
    Calculation nvarchar(255),
    EmployeeId int,
    GrossSalaryAandC decimal(18,2),
    IncomeAfterExemptionDLessEPlusF decimal(18,2),
    IncomeAfterGLessH decimal(18,2),
    IncomeAfterIPlusJ decimal(18,2),
    OtherIncomeTotal decimal(18,2),
    PayrollMonth datetime,
    PreviousEmploymentEducationCess decimal(18,2),
    PreviousEmploymentIncomeTax decimal(18,2),
    PreviousEmploymentRawTax decimal(18,2),
    RebateAmount decimal(18,2),
    Section80DTotalDeducitibleAmount decimal(18,2),
    StanderedDeductionAmount decimal(18,2),
    TDS decimal(18,2),
    TaxPaidTillDateEduCess datetime,
    TaxPaidTillDateEducationCessPreEmployment datetime,
    TaxPaidTillDateRawTax datetime,
    TaxPaidTillDateRawTaxPreviousEmployment datetime,
    TaxPaidTillDateSurCharge datetime,
    TaxPaidTillDateSurChargePreEmployment datetime,
    TaxToBePaid int,
    TaxToBePaidEduCess decimal(18,2),
    TaxToBePaidRawTax decimal(18,2),
    TaxToBePaidSurcharge decimal(18,2),
    TaxableIncome decimal(18,2),
    TotalEmploymentTaxDeductedAsOf decimal(18,2),
    TotalExemptedAmount decimal(18,2),
    TotalIncomePreviousEmployment decimal(18,2),
    TotalPFPreviousEmployment decimal(18,2),
    TotalPTDeduction decimal(18,2),
    TotalPTPreviousEmployment decimal(18,2),
    TotalTaxRefundableAmount decimal(18,2)
);
CREATE TABLE Proll_EmployeeTDSCalculation (
    AmountOnTaxCalculated decimal(18,2),
    Amount_Maxium decimal(18,2),
    Amount_Minium decimal(18,2),
    DeductionPercentage decimal(18,2),
    EmployeeId int,
    FinancialYear int,
    TotalTDSCalculated decimal(18,2)
);
CREATE TABLE PRoll_EmployeeTDSExemption (
    EmployeeTDSExemptionId int IDENTITY(1,1) PRIMARY KEY,
    ActualAmount decimal(18,2),
    DeclaredAmount decimal(18,2),
    DeductibleAmount decimal(18,2),
    EmployeeId int,
    FinancialYear int,
    IsProofSubmitted bit,
    LanlordAddress nvarchar(255),
    LanlordName nvarchar(255),
    LanlordPANNumber nvarchar(255),
    TDSExemptionId int
);
CREATE TABLE PRoll_EmployeeTheoriticalFixedDeductionRates (
    EmployeeFixedDeductionRateId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails (
    EmployeeFixedEarningSalaryRateDetailsId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    IsEarning bit,
    SalaryHeadAmount decimal(18,2),
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_ESIGroup (
    ESIGroupId int IDENTITY(1,1) PRIMARY KEY,
    ESINumber nvarchar(255),
    LimitESIGross bit,
    ESIGroupName nvarchar(255)
);
CREATE TABLE PRoll_ExpenseSubCategory (
    ExpenseSubCategoryId int IDENTITY(1,1) PRIMARY KEY,
    ExpenseSubCategory nvarchar(255),
    IsPaidInSalary bit
);
CREATE TABLE PRoll_FBPEmployeeProfSubmissionDetails (
    FBPEmployeeProfSubmissionId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    InvoiceDate datetime,
    InvoiceNumber nvarchar(255),
    IsApproved bit,
    PaidInMonth datetime,
    SalaryHeadId int,
    SubmittedProffAmount decimal(18,2)
);
CREATE TABLE PRoll_FBPMonthlyPaidProofDetails (
    EmployeeId int,
    InvoiceDate datetime,
    InvoiceNumber nvarchar(255),
    IsApproved bit,
    LastModifiedBy nvarchar(255),
    LastModifiedDate datetime,
    PaidInMonth datetime,
    Remarks nvarchar(255),
    SalaryHeadId int,
    SubmittedProffAmount decimal(18,2)
);
CREATE TABLE Proll_Form24QChallanDetails (
    Form24QChallanDetailsId int IDENTITY(1,1) PRIMARY KEY,
    ACKNo nvarchar(255),
    AmountDeposited decimal(18,2),
    AmtwithInterestPenaltityOther decimal(18,2),
    BSRCode nvarchar(255),
    BankDetails nvarchar(255),
    BranchCode nvarchar(255),
    ChequeOrDDNo nvarchar(255),
    DeductionDate datetime,
    EducationCess decimal(18,2),
    Interest decimal(18,2),
    LatePayFee decimal(18,2),
    MinorHeadCode nvarchar(255),
    Others decimal(18,2),
    PaymentDate datetime,
    PayrollMonth datetime,
    Surcharge decimal(18,2),
    TDS decimal(18,2),
    VoucherDate datetime,
    VoucherNo nvarchar(255)
);
CREATE TABLE Proll_Form24QChallanEmployees (
    Form24QChallanEmployeeId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    Form24QChallanDetailsId int,
    PayrollMonth datetime
);
CREATE TABLE Proll_Form24QChallanSettings (
    Form24QChallanSettingId int IDENTITY(1,1) PRIMARY KEY,
    Building nvarchar(255),
    City nvarchar(255),
    Deductor nvarchar(255),
    DeductorName nvarchar(255),
    Division nvarchar(255),
    Email nvarchar(255),
    FinancialYearList nvarchar(255),
    FlatNo nvarchar(255),
    IsExcludeEmployeesWithoutPANandZeroITineTds bit,
    IsForm24Q bit,
    IsForm24QAnnexure1 bit,
    IsForm24QAnnexure2 bit,
    IsForm27A bit,
    IsIncludeZeroITineTds bit,
    IsSuppressAddressinAnnexureII bit,
    IsSuppressZeroGrossIncome bit,
    IsSuppressZeroITinAnnexureI bit,
    IsSuppressZeroITinAnnexureII bit,
    LastReturn nvarchar(255),
    Location nvarchar(255),
    Name nvarchar(255),
    PINCode nvarchar(255),
    PersonBuilding nvarchar(255),
    PersonCity nvarchar(255),
    PersonDesignation nvarchar(255),
    PersonEmail nvarchar(255),
    PersonFlatNo nvarchar(255),
    PersonLastReturn nvarchar(255),
    PersonLocation nvarchar(255),
    PersonMobileNo nvarchar(255),
    PersonPANNo nvarchar(255),
    PersonPINCode nvarchar(255),
    PersonSTDCode nvarchar(255),
    PersonState nvarchar(255),
    PersonStreet nvarchar(255),
    PersonTelephoneNo nvarchar(255),
    STDCode nvarchar(255),
    SectionCode nvarchar(255),
    State nvarchar(255),
    Street nvarchar(255),
    TelephoneNo nvarchar(255)
);
CREATE TABLE proll_Form24Qreturns (
    Form24QReturnId int IDENTITY(1,1) PRIMARY KEY,
    AckNo nvarchar(255),
    FinancialYear int,
    Quarter nvarchar(255),
    ReceiptNo nvarchar(255),
    SubmittedDate datetime
);
CREATE TABLE PRoll_Formula (
    FormulaId int IDENTITY(1,1) PRIMARY KEY,
    FormulaName nvarchar(255),
    Expression nvarchar(4000),
    Component nvarchar(4000)
);
CREATE TABLE PRoll_HoldEmployeesSalary (
    EmployeeId int,
    HoldPayrollMonth datetime,
    ReleaseMode nvarchar(255),
    ReleasePayrollMonth datetime
);
CREATE TABLE PRoll_ImportExcelLogs (
    ExcelFormatName nvarchar(255),
    ModifiedBy nvarchar(255),
    ModifiedDateTime datetime,
    PayrollMonth datetime
);
CREATE TABLE PRoll_Incentive (
    IncentiveId int IDENTITY(1,1) PRIMARY KEY,
    Description nvarchar(255),
    ESICPercentage decimal(18,2),
    IncentiveName nvarchar(255),
    IsESICDependOn bit,
    IsPFDependOn bit,
    IsPTDependOn bit,
    IsTaxable bit,
    IsVolPFDependOn bit,
    PFPercentage decimal(18,2)
);
CREATE TABLE Proll_ITDeclarationIsRelesedLock (
    EmployeeId int,
    FinancialYear int,
    IsRelesedLock bit
);
CREATE TABLE PRoll_ITSlab (
    ITSlabId int IDENTITY(1,1) PRIMARY KEY,
    Amount_Maxium decimal(18,2),
    Amount_Minium decimal(18,2),
    DeductionPercentage decimal(18,2),
    EffectiveFromFinancialYear datetime,
    Gender nvarchar(255),
    MaxAge int,
    MinAge int
);
CREATE TABLE PRoll_LaborWelfareDetails (
    LaborWelfareId int IDENTITY(1,1) PRIMARY KEY,
    ContributionPeroid1 datetime,
    ContributionPeroid2 datetime,
    ContributionPeroid3 datetime,
    Description nvarchar(255),
    EffectiveFrom datetime,
    EmployeeContriFormula nvarchar(255),
    EmployeeContribution decimal(18,2),
    EmployerContriFormula nvarchar(255),
    EmployerContribution decimal(18,2),
    LaborWelfareName nvarchar(255),
    StateId int,
    yyyy int
);
CREATE TABLE PRoll_Loan (
    LoanId int IDENTITY(1,1) PRIMARY KEY,
    Description nvarchar(255),
    LoanName nvarchar(255)
);
CREATE TABLE PRoll_LTABlockYears (
    LTABlockId int IDENTITY(1,1) PRIMARY KEY,
    BlockFromYear int,
    BlockToYear int
);
CREATE TABLE PRoll_MasterCompany (
    MasterCompanyId int IDENTITY(1,1) PRIMARY KEY,
    AccountNo nvarchar(255),
    AccumulatedBonusFormulaId int,
    AccumulatedGratuityFormulaId int,
    BonusDedutionSalaryHeadId int,
    BonusSalaryHeadId int,
    DBFFilecode nvarchar(255),
    DSCPIN nvarchar(255),
    ESILocalOffice nvarchar(255),
    ESILoginName nvarchar(255),
    ESIPassword nvarchar(255),
    Email nvarchar(255),
    Exten nvarchar(255),
    FBPCheckMonth nvarchar(255),
    FBPType nvarchar(255),
    FinalSettlementRunOn int,
    Form16RDLCName nvarchar(255),
    FullPayMultiShiftId int,
    GratuityDedutionSalaryHeadId int,
    GratuitySalaryHeadId int,
    IndividuallyCaluculateESI decimal(18,2),
    IsBonusApplicable bit,
    IsCalculateESIRoundOff bit,
    IsCalculateEarnedGross bit,
    IsCalculateHRAMonthly bit,
    IsCarryForwardLastYearSettings bit,
    IsCheckerMaker bit,
    IsESIApplicable bit,
    IsGratuity bit,
    IsITRApplicable bit,
    IsIndiCompanyForm16 bit,
    IsMultipleGroup bit,
    IsOTApprovalRequired bit,
    IsOneTimeTaxapplicable bit,
    IsPFApplicable bit,
    IsPFVol bit,
    IsPTApplicable bit,
    IsSUPSalary bit,
    IsShiftAllowanceApprovalRequired bit,
    IsShowHindi bit,
    IsShowZeroTheoriticalInPayslip bit,
    IsSpinningMillClient bit,
    IsTDSApplicable bit,
    IsValidateMonthEmployee bit,
    IsValidateMonthManager bit,
    LimitESIGross bit,
    MasterCompanyAddress nvarchar(255),
    MasterCompanyCode nvarchar(255),
    MasterCompanyESINo nvarchar(255),
    MasterCompanyGroupCode nvarchar(255),
    MasterCompanyName nvarchar(255),
    MasterCompanyPFNo nvarchar(255),
    MasterCompanyPhoneNo nvarchar(255),
    MasterCompanyType nvarchar(255),
    Max80EEAmount decimal(18,2),
    MaxLossOnPropertyAmount decimal(18,2),
    MultipleGroup nvarchar(255),
    OverTimeSalaryHeadId int,
    PFLoginName nvarchar(255),
    PFPassword nvarchar(255),
    PT_AdditionalDeductionId int,
    Panno nvarchar(255),
    PayslipName nvarchar(255),
    PictureId int,
    PictureName nvarchar(255),
    PictureUrl nvarchar(255),
    Place nvarchar(255),
    ResPersonDesignation nvarchar(255),
    ResPersonFatherName nvarchar(255),
    ResPersonName nvarchar(255),
    ResponsiblePerosnName nvarchar(255),
    Status nvarchar(255),
    TANStatus nvarchar(255),
    TaxCalculationMonth nvarchar(255),
    TracesLoginName nvarchar(255),
    TracesPassword nvarchar(255),
    isConsiderasmastercoinpayslip nvarchar(255),
    ResPersonAddress nvarchar(255),
    ResPersonEmail nvarchar(255),
    ResPersonMobileNumber nvarchar(255),
    ManagerName nvarchar(255),
    ManagerDesignation nvarchar(255),
    ManagerAddress nvarchar(255),
    ManagerEmail nvarchar(255),
    ManagerMobileNumber nvarchar(255)
);
CREATE TABLE Proll_CheckBoxList (
    CheckBoxListID int IDENTITY(1,1) PRIMARY KEY,
    IsCarryForward bit
);
CREATE TABLE Proll_MonthCheckBoxList (
    CheckBoxListID int,
    IsCarryForward bit,
    PayrollMonth datetime
);
CREATE TABLE Proll_MonthlyHRACalculation (
    ActualHRAReceived decimal(18,2),
    Basic40Per decimal(18,2),
    BasicAmount decimal(18,2),
    EligibleHRAExemption decimal(18,2),
    EmployeeId int,
    PayrollMonth datetime,
    RentPaidAmount decimal(18,2),
    RentPaidLess10Basic decimal(18,2)
);
CREATE TABLE PRoll_PayrollMonthLockUnlock (
    ActivityName nvarchar(255),
    ModifiedBy nvarchar(255),
    ModifiedDateTime datetime,
    PayrollMonth datetime
);
CREATE TABLE PRoll_PayrollProcessLogs (
    EmployeeCode nvarchar(255),
    EmployeeName nvarchar(255),
    FilterBranch nvarchar(255),
    FilterDepartment nvarchar(255),
    FilterLocation nvarchar(255),
    ModifiedBy nvarchar(255),
    ModifiedDateTime datetime,
    PayrollMonth datetime
);
CREATE TABLE PRoll_PF_ESICRates (
    PF_ESICRateId int IDENTITY(1,1) PRIMARY KEY,
    AccNo21MinCharges decimal(18,2),
    AccNo21Percentage decimal(18,2),
    AccNo22MinCharges decimal(18,2),
    AccNo22Percentage decimal(18,2),
    AccNo2MinCharges decimal(18,2),
    AccNo2Percentage decimal(18,2),
    ESIC_CutOff decimal(18,2),
    ESIC_EmployeePercentage decimal(18,2),
    ESIC_EmployeerPercentage decimal(18,2),
    EffectiveFrom datetime,
    GratuityDisbursementFormulaId int,
    GratuityMinServiceCompleted int,
    GratuityPercentage decimal(18,2),
    IsApplySpecialCutOff bit,
    IsRestrictEmployeeShare bit,
    IsRestrictEmployeerShare bit,
    PF_EmployeeCutOff decimal(18,2),
    PF_EmployeePercentage decimal(18,2),
    PF_Employeer_PensionfundPercentage decimal(18,2),
    PF_Employeer_RemainingPercentage decimal(18,2),
    SpecialCutOff decimal(18,2),
    Gratuity_CutOff decimal(18,2)
);
CREATE TABLE PRoll_PFGroup (
    PFGroupId int IDENTITY(1,1) PRIMARY KEY,
    PFDBFFilecode nvarchar(255),
    PFDepartmentAddress nvarchar(255),
    PFExtension nvarchar(255),
    PFGroupName nvarchar(255),
    PFNumber nvarchar(255)
);
CREATE TABLE PRoll_PFGroupRates (
    PFGroupRateId int IDENTITY(1,1) PRIMARY KEY,
    AccNumber21Percentage decimal(18,2),
    AccNumber22Percentage decimal(18,2),
    AccNumber2Percentage decimal(18,2),
    EffectiveFrom datetime,
    PFGroupId int
);
CREATE TABLE PRoll_PFZeroPensionSetting (
    EffectiveFrom datetime,
    ZeroPensionAge int
);
CREATE TABLE PRoll_PreviousEmploymentIncomes (
    EducationCess decimal(18,2),
    EmployeeId int,
    FinancialYear int,
    IncomeAfterExemption decimal(18,2),
    IncomeTax decimal(18,2),
    ProfessionalTax decimal(18,2),
    ProvidentFund decimal(18,2),
    RawTax decimal(18,2),
    SurCharge decimal(18,2)
);
CREATE TABLE PRoll_PTGroup (
    PTGroupId int IDENTITY(1,1) PRIMARY KEY,
    ReturnPeriod nvarchar(255),
    PTGroupName nvarchar(255),
    CertificateNo nvarchar(255),
    StateId int
);
CREATE TABLE PRoll_PTGroupRate (
    PTGroupRateId int IDENTITY(1,1) PRIMARY KEY,
    EffectiveFrom datetime,
    FormulaFromMonth nvarchar(255),
    FormulaToMonth nvarchar(255),
    Gender nvarchar(255),
    LastMonth int,
    LastMonthAmount decimal(18,2),
    LastMonthPTFormulaId int,
    MaxiumSlab decimal(18,2),
    MiniumSlab decimal(18,2),
    PTGroupId int,
    PTRate decimal(18,2)
);
CREATE TABLE PRoll_SalaryHeads (
    SalaryHeadId int IDENTITY(1,1) PRIMARY KEY,
    SalaryHeadName nvarchar(255),
    SalaryHeadPrintName nvarchar(255),
    ITComputationPrintName nvarchar(255),
    FBPType nvarchar(255),
    SubCategory nvarchar(255),
    DisplayOrderId int,
    ApplicableDesignation nvarchar(255),
    ModeOfPayment nvarchar(255),
    JVID int,
    IsEarning bit,
    IsStatuory bit,
    IsCalcField bit,
    IsVariable bit,
    IsFBP bit,
    IsShownInPayslip bit,
    IsShowInNetEarningOnly bit,
    IsAllowNegativeValue bit,
    IsIncludeInCTCEarningB int,
    IsPayInSalaryPayslip bit,
    IsShowInTotalDeduction bit,
    IsOneTimeTaxapplicable bit,
    IsPayInReimbrusmentPayslip bit,
    IsProfSubmissionRequired bit,
    IsPayRemainingAmountTaxableAtEnd bit,
    IsAcceptDeclaration bit,
    IsShowInGrossRate bit,
    IsIncludeInCTCOnly bit,
    IsShowInAnnualEarningOnly bit,
    IsShowZeroValueInPayslip bit,
    IsPaidInSalary bit
);
CREATE TABLE PRoll_SalaryInncDay (
    SalaryInncDayId int IDENTITY(1,1) PRIMARY KEY,
    CTCAmount decimal(18,2),
    EmployeeId int,
    FromDate datetime,
    GrossAmount decimal(18,2)
);
CREATE TABLE PRoll_SalaryStructure (
    SalaryStructureId int IDENTITY(1,1) PRIMARY KEY,
    SalaryStructureName nvarchar(255),
    Remarks nvarchar(255),
    IsSalaryRateDefinedOnGross bit,
    IsActualDaysPerMonth bit,
    IsOnlyWorkingDays bit,
    IsFixed30DaysInMonth bit,
    IsEditableDaysInMonth bit,
    SalaryCalendarDays decimal(18,2),
    IsMidOfMonth bit,
    FormulaId int,
    SalaryCalendarFormulaId int
);
CREATE TABLE PRoll_SalaryStructureHeads (
    SalaryStructureHeadsId int IDENTITY(1,1) PRIMARY KEY,
    SalaryStructureId int,
    SalaryHeadId int,
    EffectivefromFinalcialYear int,
    ValidFrom datetime,
    ValidTo datetime,
    CalcBasis nvarchar(255),
    CalcType nvarchar(255),
    FormulaId int,
    LumpSum decimal(18,2),
    IsManual bit,
    CalcWhilePayrollProcessOrder int,
    PFPercentage decimal(18,2),
    ESICPercentage decimal(18,2),
    TDSExemptionReferenceId int,
    IsFullyExempted bit,
    NonTaxableUpperLimit decimal(18,2),
    NonTaxableUpperLimitYearly bit,
    IsArrearsApplicable bit,
    IsOnetimeTax bit,
    IsConsiderFutureTaxProjection bit,
    IsCarryForwardValueNextMonth bit,
    IsVolPFDependOn bit,
    IsPFDependOn bit,
    IsESICDependOn bit,
    IsPTDependOn bit,
    IsLWFDependOn bit,
    IsGratuityDependOn bit,
    GratuityPercentage decimal(18,2),
    IsCalOnPayrollProcess bit,
    IsOpenComponent bit,
    IsValidateTheoriticalPayrollProcess bit,
    IsCalculateBasicDaily bit,
    IsCalculateDAOnSlab bit,
    IsCalculateShiftAllowance bit,
    IsCalculateOTCalculation bit,
    IsconsiderForOTCalc bit,
    IsBonus bit,
    IsExGratia bit
);
CREATE TABLE PRoll_Sec10ExemptionLimit (
    ExemptionLimit decimal(18,2),
    FinancialYear int,
    TDSRefId int
);
CREATE TABLE PRoll_States (
    StateId int IDENTITY(1,1) PRIMARY KEY,
    StateName nvarchar(255)
);
CREATE TABLE PRoll_StopEmployeeSalary (
    StopEmployeeSalaryId int IDENTITY(1,1) PRIMARY KEY,
    EmployeeId int,
    LastModifiedBy nvarchar(255),
    LastModifiedDate datetime,
    PayrollMonth datetime
);
CREATE TABLE Proll_TaxableFBP (
    EmployeeId int,
    SalaryHeadId int,
    SalaryMonthYear datetime
);
CREATE TABLE PRoll_TaxRebate (
    EducationCessPercentage decimal(18,2),
    FinancialYear int,
    OlRegimeFinancialYear nvarchar(255),
    RebateAmount decimal(18,2),
    RebateMaxTaxableAmount decimal(18,2),
    RebateMinTaxableAmount decimal(18,2),
    SurchargePercentage decimal(18,2)
);
CREATE TABLE PRoll_TDSRef (
    TDSRefId int IDENTITY(1,1) PRIMARY KEY,
    IsDisplayInForm16Gross bit,
    IsDisplayInFormSec10Exemption bit,
    IsTaxable bit,
    TDSRef nvarchar(255)
);
CREATE TABLE PRoll_TDSStanderedDeduction (
    DeductionAmount decimal(18,2),
    EffectiveFinancialYear int
);
CREATE TABLE Proll_ZeroPayDaysESIReasonCodes (
    Reason nvarchar(255),
    ReasonCode nvarchar(255)
);
ALTER TABLE PRoll_Advance ADD AdvanceCode nvarchar(255);
ALTER TABLE PRoll_Month ADD LastPayrollProcessOn datetime;
ALTER TABLE PRoll_TDSExemption ADD DeductionPercentage decimal(18,2);
ALTER TABLE PRoll_TDSExemption ADD Description nvarchar(255);
ALTER TABLE PRoll_TDSExemption ADD MaxExemptionOfGross decimal(18,2);
ALTER TABLE PRoll_TDSExemption ADD ExemptionSubCategory nvarchar(255);
ALTER TABLE PRoll_TDSExemption ADD ExemptionSubCategoryMaxLimit decimal(18,2);

-- Tables of the payroll library that carry no PRoll_ prefix.
CREATE TABLE DASlabsRates (
    DASlabRateId int IDENTITY(1,1) PRIMARY KEY,
    BasicEnd decimal(18,2),
    BasicMultiplication decimal(18,2),
    BasicStart decimal(18,2),
    PayrollMonth datetime
);
CREATE TABLE DepartmentWiseBasicRate (
    DepartmentWiseBasicRateId int IDENTITY(1,1) PRIMARY KEY,
    DepartmentId int,
    NewEmployeeBasicRate decimal(18,2),
    OldEmployeeBasisRate nvarchar(255)
);
CREATE TABLE EmployeeNoWorkDates (
    EmployeeNoWorkDateId int IDENTITY(1,1) PRIMARY KEY,
    AttendanceDate datetime,
    EmployeeId int
);
CREATE TABLE EmployeesGrossCTC (
    EmployeeCTCId int IDENTITY(1,1) PRIMARY KEY,
    CTC decimal(18,2),
    DerivableTotal decimal(18,2),
    ESIEmpeeTheoriticalAmount decimal(18,2),
    ESIEmperTheoriticalAmount decimal(18,2),
    EffectiveFrom datetime,
    EmployeeId int,
    GrossSalary decimal(18,2),
    LastModifiedBy nvarchar(255),
    LastModifiedDate datetime,
    PTTheoriticalAmount decimal(18,2),
    PfEmpeeTheoriticalamount decimal(18,2),
    PfEmperTheoriticalamount decimal(18,2)
);
CREATE TABLE MonthlyPF_PT_ESI_ITChallanDetails (
    MonthlyPF_PT_ESI_ITChallanId int IDENTITY(1,1) PRIMARY KEY,
    ESIAmountDeposited decimal(18,2),
    ESIChallanNo nvarchar(255),
    ESIDepositedChequeNumber nvarchar(255),
    ESIDepositedDate datetime,
    ITAmountDeposited decimal(18,2),
    ITChallanNo nvarchar(255),
    ITDepositedChequeNumber nvarchar(255),
    ITDepositedDate datetime,
    PFAmountDeposited decimal(18,2),
    PFChallanNo nvarchar(255),
    PFDepositedChequeNumber nvarchar(255),
    PFDepositedDate datetime,
    PayrollMonth datetime
);
CREATE TABLE PayrollCustomizeReport_Header (
    CustomizePayrollReportId int,
    CellFontSize int,
    CellHeight int,
    CellMergeColumns int,
    CellNumber int,
    CellTextAlign nvarchar(255),
    CellValue nvarchar(255),
    HeaderType nvarchar(255),
    IsShowBorder bit,
    background nvarchar(255),
    bold bit,
    color nvarchar(255),
    fontName nvarchar(255),
    hAlign nvarchar(255),
    italic bit,
    vAlign nvarchar(255)
);
CREATE TABLE ReplacementDepartment (
    ReplacementDepartmentId int IDENTITY(1,1) PRIMARY KEY,
    AttendanceDate datetime,
    DepartmentId int,
    EmployeeId int
);
CREATE TABLE ShiftAllowanceRates (
    ShiftAllowanceRateId int IDENTITY(1,1) PRIMARY KEY,
    Days decimal(18,2),
    DepartmentId int,
    ShiftAllowanceRate decimal(18,2),
    ShiftId int
);
CREATE TABLE SurchargeRates (
    EffectiveFrom datetime,
    MaxAmount decimal(18,2),
    MinAmount decimal(18,2),
    SurchargeRate decimal(18,2)
);
ALTER TABLE Categories ADD IsRoundFigureAmount_Earned bit;
ALTER TABLE Categories ADD MonthlyGraceTime int;
ALTER TABLE Companies ADD IsMetro bit;
ALTER TABLE Companies ADD StateId int;

-- The single payroll company row the run reads its settings from (it stops when the table is empty).
INSERT INTO PRoll_MasterCompany (MasterCompanyName, IsCalculateHRAMonthly, IsShowZeroTheoriticalInPayslip, TaxCalculationMonth) VALUES ('Company', 1, 0, '');

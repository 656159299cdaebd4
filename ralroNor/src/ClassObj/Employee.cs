/*
 * Holds one employee record, covering personal, device, job, statutory and payroll settings, as
 * auto-properties plus the computed Age. Only EmployeeCode, EmployeeName and EmployeeCodeInDevice
 * carry Required, so validation that honours the attributes rejects a record missing any of those
 * three and accepts every other member empty. Dates come in pairs of DateTime and string forms,
 * such as DOJ and DOJStr, that are set separately; nothing here converts one to the other.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace ralroNor.ClassObj
{
    /// <summary>
    /// Non-nullable DateTime members default to DateTime.MinValue on a new instance, and Age uses
    /// that value as its not-set test. The nullable ones, such as ResignationSubmittedOn, start as
    /// null instead.
    /// </summary>
    public class Employee
    {
        /// <summary>
        /// mandatory for employee
        /// </summary>
        [Required]
        public string EmployeeCode { get; set; }
        [Required]
        public string EmployeeName { get; set; }
        //
        // Extra Properties to Display Data not used in DB
        //
        public string CompanySName { get; set; }
        public string CategorySName { get; set; }
        public string DepartmentSName { get; set; }
        public string LocationName { get; set; }
        public string StringCode { get; set; }
        public string Designation { get; set; }
        /// <summary>
        /// UserId in Devices in case of Flexible Device id setting true
        /// <para>
        /// Employee code is UserId but its considered as UserId
        /// </para>
        /// </summary>
        [Required]
        public string EmployeeCodeInDevice { get; set; }
        /// <summary>
        /// EmployeeRFIDNumber, EmployeeDevicePassword and EmployeeDeviceToken are plain strings
        /// with no attributes, so nothing here enforces a format or length.
        /// </summary>
        public string EmployeeRFIDNumber { get; set; }
        public string EmployementType { get; set; }
        public string Status { get; set; }
        public string EmployeeDevicePassword { get; set; }
        /// <summary>
        /// Employee_Group UniqueID in Device
        /// </summary>
        public string EmployeeDeviceGroup { get; set; }
        public string FatherName { get; set; }
        public string MotherName { get; set; }
        public string ResidentialAddress { get; set; }
        public string PermanentAddress { get; set; }
        public string ContactNo { get; set; }
        public string EmployeeDeviceToken { get; set; }
        public string Email { get; set; }
        public string PlaceOfBirth { get; set; }
        public string EmployeePhotoUrl { get; set; }
        public string Nomenee1 { get; set; }
        public string Nomenee2 { get; set; }
        public string Remarks { get; set; }
        public string UANNo { get; set; }
        /// <summary>
        /// Location is an int id, while LocationName and WorkPlace are separate strings; changing
        /// Location does not update them.
        /// </summary>
        public int Location { get; set; }
        public string WorkPlace { get; set; }
        public string ExtensionNo { get; set; }
        public string LoginName { get; set; }
        public string LoginPassword { get; set; }

        public string Grade { get; set; }
        public string Team { get; set; }
        public string LastModifiedBy { get; set; }
        public string ReportTo { get; set; }
        public string ShiftType { get; set; }
        public string OfficialPhone { get; set; }
        public string OfficialMobile { get; set; }
        public string PersonaleMailID { get; set; }
        public string UIDNo { get; set; }
        public string PANNo { get; set; }
        public string VoterIdNo { get; set; }
        public string BankAccountNumber { get; set; }
        public string ModeOfPayment { get; set; }
        public string ESINo { get; set; }
        public bool ESIApplicabilityFirstHalf { get; set; }
        public bool ESIApplicabilitySecondHalf { get; set; }
        public string ESIDispensary { get; set; }
        public string PFNo { get; set; }
        public string PFNoDeptFile { get; set; }
        public string WardCircle { get; set; }
        public string Gender { get; set; }
        public string SalaryStructureName { get; set; }
        public DateTime DOB { get; set; }
        public DateTime DOJ { get; set; }
        public DateTime DOR { get; set; }
        public string DOJStr { get; set; }
        public string DORStr { get; set; }
        public string DOCStr { get; set; }
        public string DOBStr { get; set; }
        public DateTime DOC { get; set; }
        public DateTime SalaryCalculateFrom { get; set; }
        public DateTime OldSalaryCalculateFrom { get; set; }
        public DateTime EffectiveFrom { get; set; }
        public DateTime? ResignationSubmittedOn { get; set; }
        public DateTime? TentativeLeavingDate { get; set; }
        public DateTime? ExitInterviewDate { get; set; }
        public DateTime? DateOfJoiningPF { get; set; }
        public DateTime? DateOfExitPF { get; set; }
        public string ExitInterviewRemarks { get; set; }
        /// <summary>
        /// The IsZero... and IsRestrict... flags are bools that default to false, while the
        /// matching ...EffectiveFrom dates are nullable and start null. A flag can therefore be
        /// true with no date, so readers must check both.
        /// </summary>
        public bool IsRestrictPFcontri { get; set; }
        public bool IsZeroPension { get; set; }
        public bool IsZeroLWF { get; set; }
        public bool IsZeroPT { get; set; }
        public bool IsTDSApplicable { get; set; }
        public bool ISPFNo { get; set; }
        public bool ISESINo { get; set; }
        public DateTime? RestrictEmployeePFEffectiveFrom { get; set; }
        public DateTime? PFApplicabilityEffectiveFrom { get; set; }
        public DateTime? RestrictEmployerPFEffectiveFrom { get; set; }
        public DateTime? ESIApplicabilityEffectiveFrom { get; set; }
        public DateTime? ZeroPensionApplicabilityEffectiveFrom { get; set; }
        public DateTime? ZeroPTApplicabilityFrom { get; set; }
        public int ShiftRotationMasterId { get; set; }
        public int IsRecieveNotification { get; set; }
        public int HolidayGroup { get; set; }
        public int ShiftGroupId { get; set; }
        public int EmployeeId { get; set; }
        public long NumericCode { get; set; }
        public int CompanyId { get; set; }
        public int DepartmentId { get; set; }
        public int RecordStatus { get; set; }
        public int CategoryId { get; set; }
        public int SalaryStructureId { get; set; }
        public int FinancialInstitutionId { get; set; }
        public int OldSalaryStructureId { get; set; }
        public int NoOfYearsServicecompleted { get; set; }
        public double LeaveEncashmentBalance { get; set; }
        public int MultiShiftGroupId { get; set; }
        public bool IsEmployerPFRestrict { get; set; }

        public bool IsMetro { get; set; }
        public bool IsContractEmployee { get; set; }
        public bool ISGratuity { get; set; }
        public string ResignationCode { get; set; }
        public string ReasonForLeaving { get; set; }
        public DateTime SalaryHoldFrom { get; set; }
        /// <summary>
        /// CTC, NetEarning and BasicRateDaily are decimal, while the DailyWage members and
        /// LeaveEncashmentBalance are double, so arithmetic that mixes them needs an explicit
        /// conversion.
        /// </summary>
        public decimal CTC { get; set; }
        public decimal NetEarning { get; set; }
        public DateTime FinalSettlementSalaryHoldFrom { get; set; }
        public int NoticePeriodDays { get; set; }
        public int ShortFallInNotice { get; set; }
        public string SpouseName { get; set; }
        public string ExitRemarks { get; set; }
        public string DrivingLicenseNo { get; set; }
        public string AadharCardNo { get; set; }
        public string RationCardNo { get; set; }
        public string PassportNo { get; set; }
        public string BloodGroup { get; set; }
        /// <summary>
        /// EmployeeImageBase64, EmployeePhoto and EmployeePhotoUrl are three separate strings;
        /// nothing here keeps them in step.
        /// </summary>
        public string EmployeeImageBase64 { get; set; }
        public string EmployeePhoto { get; set; }
        public string WebTokenId { get; set; }
        public string AccomodationType { get; set; }
        public string StayingWith { get; set; }
        public string EmergencyContact1Name { get; set; }
        public string EmergencyContact1Number { get; set; }
        public string EmergencyContact1Relation { get; set; }
        public string EmergencyContact2Name { get; set; }
        public string EmergencyContact2Number { get; set; }
        public string EmergencyContact2Relation { get; set; }
        public string MaritialStatus { get; set; }
        public bool IsCompnayHead { get; set; }
        public bool IsDepartmentHead { get; set; }
        public bool IsHRManager { get; set; }
        public bool IsFinanceManager { get; set; }
        public bool IsAdminManager { get; set; }
        public bool IsOperationManager { get; set; }
        public int ExitPolicyId { get; set; }
        public DateTime LastLocationSyncOn { get; set; }
        public string LastBatteryLevel { get; set; }
        //
        // Payroll details
        //
        public string BLOODGROUP { get; set; }
        public string NameAsPerAadhar { get; set; }
        public string AccountHolder { get; set; }
        public string IFSCCode { get; set; }
        public string PanStatus { get; set; }
        /// <summary>
        /// Monthly or Daily; Monthly when the column is empty.
        /// </summary>
        public string ModeOfSalaryCalculation { get; set; }
        /// <summary>
        /// Display only: salary head names with their amounts for one pay month.
        /// </summary>
        public string SalaryHeadDescription { get; set; }
        /// <summary>
        /// The payroll switches from IsConfirm to IsZeroSection10Exemption are bools defaulting to
        /// false, so a new record has each of them off until set.
        /// </summary>
        public bool IsConfirm { get; set; }
        public bool IsTDSNotApplicable { get; set; }
        public bool IsInternationalWorker { get; set; }
        public bool IsExcludePayroll { get; set; }
        public bool IsOldEmployee { get; set; }
        public bool IsOverridePFSetting { get; set; }
        public bool IsZeroHRA { get; set; }
        public bool IsZeroPTDeduction { get; set; }
        public bool IsZeroITDeduction { get; set; }
        public bool IsZeroSection10Exemption { get; set; }
        public int ApplicableFinancialYearSetting { get; set; }
        public int ExpensePolicyId { get; set; }
        public decimal BasicRateDaily { get; set; }
        public double DailyWage1 { get; set; }
        public double DailyWage2 { get; set; }
        public double DailyWage3 { get; set; }
        public double DailyWage4 { get; set; }
        public double DailyWage5 { get; set; }
        public double DailyWage6 { get; set; }
        /// <summary>
        /// SettlementDate, like SalaryHoldFrom and FinalSettlementSalaryHoldFrom, is a non-nullable
        /// DateTime, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime SettlementDate { get; set; }
        /// <summary>
        /// Completed years from DOB to today; 0 when DOB is not set.
        /// </summary>
        public int Age
        {
            // Counts whole years by taking the year difference, then subtracting one if the
            // birthday has not yet come this year. For example, with DOB on 15 June and today on 1
            // March twenty-four calendar years later, age starts at 24. Today moved back 24 years
            // is 1 March of the birth year, 15 June is later than that, so the result is 23.
            // DOB.Date drops any time of day before the comparison.
            get
            {
                // DateTime.MinValue is the default of a non-nullable DateTime, so a record whose
                // DOB was never set returns 0 here instead of a very large year count.
                if (DOB == DateTime.MinValue)
                    return 0;
                int age = DateTime.Today.Year - DOB.Year;
                // For a 29 February birth, AddYears on a non-leap 28 February lands on 28 February
                // of the birth year, which is earlier than the birthday, so age drops by one. On 1
                // March it does not drop, so the birthday counts as reached on 1 March in non-leap
                // years.
                if (DOB.Date > DateTime.Today.AddYears(-age))
                    age--;
                return age;
            }
        }
    }
}

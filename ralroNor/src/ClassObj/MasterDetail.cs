/*
 * Holds one large settings snapshot as plain auto-properties with no behaviour: license state and
 * counts, attendance and shift defaults, memo texts, backup and repository paths, and a long set
 * of feature switches grouped under regions. Values are only stored here; nothing in the class
 * computes, validates or cross-checks them, so each flag or count is only as current as the code
 * that last assigned it. Switches are a mix of int and bool, and many times and numbers are kept
 * as strings, so readers must convert as they go. Unset members read as 0, false,
 * DateTime.MinValue or null.
 */
using System;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// With [Serializable], serializers that honour the attribute write every instance field,
    /// including the hidden backing field of each auto-property, so a newly added property is
    /// included without further changes.
    /// </summary>
    [Serializable]
    public class MasterDetail
    {
        /// <summary>
        /// This switch is a string while most neighbours are ints or bools; no conversion is done
        /// here, so each reader decides what text counts as on.
        /// </summary>
        public string IsAlphaNumericEmployeeCode { get; set; }
        /// <summary>
        /// IsFixedShift and IsFixedShiftBool further down are independent properties, as are
        /// IsDeviceCodeSame and IsDeviceCodeSameBool; setting one of a pair leaves the other
        /// unchanged, so writers must set both forms if readers use both.
        /// </summary>
        public int IsFixedShift { get; set; }
        public int RestrictedHolidayLimit { get; set; }
        /// <summary>
        /// Shift begin and end times are strings; any time arithmetic needs a parse first, and a
        /// null or malformed value is not caught here.
        /// </summary>
        public string ShiftBeginTime { get; set; }
        public string ShiftEndTime { get; set; }
        public int IsDeviceCodeSame { get; set; }
        public string AttendanceYearStartOn { get; set; }
        public string ExtraHourShiftExpires { get; set; }
        /// <summary>
        /// PunchBeginDuration is a string here but an int on Shift, so copying a value between the
        /// two classes needs an explicit conversion.
        /// </summary>
        public string PunchBeginDuration { get; set; }
        public string TrialStartDate { get; set; }
        public string CustomerId { get; set; }
        /// <summary>
        /// Key, code and URL values are plain strings; the class applies no encoding, trimming or
        /// format checks.
        /// </summary>
        public string APIKey { get; set; }
        public string MailApprovalURL { get; set; }
        public int IsShowPayroll { get; set; }
        public int LapseCompOffDays { get; set; }
        public string HeadCompanyName { get; set; }
        /// <summary>
        /// These validity and expiry flags are stored results, not derived: nothing here compares
        /// the Licensed and Total counts or the expiry dates, so they stay false until a caller
        /// assigns them.
        /// </summary>
        public bool IsTrialVersion { get; set; }
        public bool IsValidLicenseKey { get; set; }
        public bool IsValidPayrollLicenseKey { get; set; }
        /// <summary>
        /// LicenseValidUpTo is text, while ExpiredOnDateTime and ExpiredDate are two separate
        /// DateTime values that are never synchronised with it or with each other.
        /// </summary>
        public string LicenseValidUpTo { get; set; }
        public DateTime ExpiredOnDateTime { get; set; }
        public bool IsValidEmployeeCount { get; set; }
        public bool IsValidESSEmployeeCount { get; set; }
        public bool IsValidDeviceCount { get; set; }
        public bool IsValidPayrollEmployeeCount { get; set; }
        public bool IsValidPayrollDeviceCount { get; set; }
        public bool IsAttendanceLicenseExpired { get; set; }
        public bool IsPayrollLicenseExpired { get; set; }
        public bool IsRemarksApplicable { get; set; }
        public DateTime ExpiredDate { get; set; }
        public bool IsUsePushDataCollectorService { get; set; }
        public bool IsCustomerAutoApproval { get; set; }
        public bool IsAutoGenerateEmpCode { get; set; }

        /// <summary>
        /// LiecenceKey and EncryptedLiecenceKey are separate strings; neither is derived from the
        /// other inside the class.
        /// </summary>
        public string LiecenceKey { get; set; }
        public string EncryptedLiecenceKey { get; set; }
        public string EmpCodePrefix { get; set; }
        public string PyrollLicenseKey { get; set; }

        /// <summary>
        /// Three daily and five monthly name slots; they line up with the IsShow flags below only
        /// by their numbers, and the class does not link a name to its flag.
        /// </summary>
        public string DailyCustomizeReport1Name { get; set; }
        public string DailyCustomizeReport2Name { get; set; }
        public string DailyCustomizeReport3Name { get; set; }
        public string MonthlyCustomizeReport1Name { get; set; }
        public string MonthlyCustomizeReport2Name { get; set; }
        public string MonthlyCustomizeReport3Name { get; set; }
        public string MonthlyCustomizeReport4Name { get; set; }
        public string MonthlyCustomizeReport5Name { get; set; }

        public string Prefix { get; set; }
        /// <summary>
        /// Length is a string, so a numeric length must be parsed; Prefix and EmpCodePrefix are
        /// distinct properties that are not kept equal.
        /// </summary>
        public string Length { get; set; }

        /// <summary>
        /// Display switches are ints, so an unset slot reads 0 even when its report name is filled
        /// in.
        /// </summary>
        public int IsShowDailyCustomReport1 { get; set; }
        public int IsShowDailyCustomReport2 { get; set; }
        public int IsShowDailyCustomReport3 { get; set; }
        public int IsShowMonthlyCustomReport1 { get; set; }
        public int IsShowMonthlyCustomReport2 { get; set; }
        public int IsShowMonthlyCustomReport3 { get; set; }
        public int IsShowMonthlyCustomReport4 { get; set; }
        public int IsShowMonthlyCustomReport5 { get; set; }

        public int IsCreditLeaveAtLogin { get; set; }
        public int IsAutoRejectLeave { get; set; }
        public int IsSingleDataFP { get; set; }
        public int IsSetStatusAsP1P2 { get; set; }
        /// <summary>
        /// A bool placed among int switches; unset it reads false.
        /// </summary>
        public bool IsIncludeWOAInAbsent { get; set; }
        public int IsNotCreateDefaultEmployee { get; set; }
        public string Activationcode { get; set; }
        public string PayrollActivationcode { get; set; }
        public string Version { get; set; }
        public bool IsLastMonthPaymentDone { get; set; }
        public string CalcAutoShiftAsPer { get; set; }

        public string CloudCompanyName { get; set; }
        public string CloudURL { get; set; }

        /// <summary>
        /// IsAutoBackUp is an int, while BackupDays, LastBackUpDate and MinDiffBetweenTwoPunch are
        /// strings that must be parsed before any numeric or date use.
        /// </summary>
        public int IsAutoBackUp { get; set; }
        public string AutoBackuppath { get; set; }
        public string BackupDays { get; set; }
        public string LastBackUpDate { get; set; }
        public string MinDiffBetweenTwoPunch { get; set; }

        public int IsAutoShift { get; set; }
        /// <summary>
        /// Each memo kind keeps its own subject and text strings; MemoSignature is the only
        /// signature outside the AllEmp group, which has its own MemoAllEmpSignature.
        /// </summary>
        public string MemoAbsentSubject { get; set; }
        public string MemoLateEarlySubject { get; set; }
        public string MemoMissedPunchSubject { get; set; }
        public string MemoSignature { get; set; }
        public string MemoAbsentText { get; set; }
        public string MemoLateEarlyText { get; set; }
        public string MemoMissedPunchText { get; set; }
        public string EmployeePhotoPath { get; set; }
        public string MemoHalfDayForLateEarlySubject { get; set; }
        public string MemoHalfDayForLateEarlyText { get; set; }
        public string EmployeePhotoRepository { get; set; }
        public string EmployeeDocumentRepository { get; set; }
        public string DeviceType { get; set; }
        public string EmployeePhotoRepositoryESS { get; set; }
        public string MemoAllEmpSubject { get; set; }
        public string MemoAllEmpText { get; set; }
        public string MemoAllEmpSignature { get; set; }

        /// <summary>
        /// Counts are long, so they hold values past int range; the IsValid count flags above are
        /// not computed from them.
        /// </summary>
        public long LicensedDeviceCount { get; set; }
        public long LicensedEmployeeCount { get; set; }
        public long LicensedESSUserCount { get; set; }
        public bool IsEnterpriseLicense { get; set; }
        public long PayrollLicensedDeviceCount { get; set; }
        public long PayrollLicensedEmployeeCount { get; set; }
        public long TotalEmployeeCount { get; set; }
        public long TotalDeviceCount { get; set; }
        public long TotalESSEmployeeCount { get; set; }
        /// <summary>
        /// Plain ints with no range checks; zero is the default when a value is never assigned.
        /// </summary>
        public int ODAppliedBeforeDays { get; set; }
        public int AttendanceLockOn { get; set; }
        public int QuarterDayLeaveDuration { get; set; }
        public string OptionalHolidayType{ get; set; }
        public string AppPhysicalPath { get; set; }
        #region Feature settings

        #region Varibales for payroll Object
        /// <summary>
        /// Feature switches in this region all read false unless assigned, so a freshly constructed
        /// object shows every listed feature as off.
        /// </summary>
        public bool SMSprovision { get; set; }
        public bool RestrictedHolidayprovision { get; set; }
        public bool CompOffprovision { get; set; }
        public bool LabourWelfarFundProvision { get; set; }
        public bool EmployeeLoan { get; set; }
        public bool EmployeeAdvance { get; set; }
        public bool EmployeeBonus { get; set; }
        public bool EmployeeVOLPF { get; set; }
        public bool EmployeeReimbrusment { get; set; }
        public bool EmployeeArrear { get; set; }
        public bool EmployeeLeaveEncashment { get; set; }
        public bool EmployeeGratuity { get; set; }
        public bool ProfessionalTax { get; set; }
        #endregion

        #region Variables for Admin Object
        public bool MultiShift { get; set; }
        public bool ShiftRoster { get; set; }
        public bool IsDeluserMaAsDeorResi { get; set; }
        /// <summary>
        /// Each interval is stored apart from its switch; nothing here requires a positive interval
        /// when the switch is on, so 0 is accepted.
        /// </summary>
        public bool IsAutoRecalculateAttendance { get; set; }
        public int AutoRecalculateAttendanceInterval { get; set; }
        public bool IsSendDeviceStatusOnMail { get; set; }
        public int DeviceStatusOnMailInterval { get; set; }
        public bool IsNewUserInDefault { get; set; }
        public bool IsAddUserInDevice { get; set; }
        public bool IsResignEmpNotPFor { get; set; }
        public bool DeleteFromAllMachine { get; set; }
        public int NotPresentDays { get; set; }
        public bool IsIncludeManagerInCC { get; set; }
        /// <summary>
        /// CCMailId holds all copy addresses in one string; any splitting into separate addresses
        /// is left to its readers.
        /// </summary>
        public string CCMailId { get; set; }
        public int LeaveCreditDay { get; set; }
        public int IsGenerateCompanyWise { get; set; }
        public int IsAttRegulFutureDays { get; set; }
        /// <summary>
        /// PasswordAge is an int held alongside the bool switch and is not tied to it here.
        /// </summary>
        public bool IsStrongPasswordPolicy { get; set; }
        public int PasswordAge { get; set; }
        public bool IsSaveAttendancePhoto { get; set; }
        public bool IsSaveUnauthorizeLogs { get; set; }
        public int PostLeaveDays { get; set; }
        #endregion

        #region Variable for report object
        /// <summary>
        /// Report switches; each is an independent bool with no relation enforced between them.
        /// </summary>
        public bool WeeklyAttendance { get; set; }
        public bool YearlySummaryReport { get; set; }
        public bool RestrictedHolidayReport { get; set; }
        public bool LeaveEntryReport { get; set; }
        public bool CompOffEntryReport { get; set; }
        public bool WeeklyOffHolidayPresentReport { get; set; }
        public bool OutDoorEntryReport { get; set; }
        public bool LeaveSummaryReport { get; set; }
        public bool GenerateMemo { get; set; }
        public bool RandomCheckReport { get; set; }
        public bool FlatFileFormat { get; set; }
        public bool AbnormalityReport { get; set; }
        public bool EmployeeDetailsReport { get; set; }
        public bool CustomizeReport { get; set; }
        public bool ExportToExcel { get; set; }
        #endregion

        #region Variable for setup object
        /// <summary>
        /// Setup switches, independent bools defaulting to false.
        /// </summary>
        public bool AdvanceCategory { get; set; }
        public bool WorkCode { get; set; }
        public bool HolidayGroup { get; set; }
        public bool EmployeeLeaveManualEntry { get; set; }
        public bool CarryForwardEmployeeLeave { get; set; }
        public bool DeviceLogsWithAttPhoto { get; set; }
        public bool EmployeeAnnualLeaveAccrual { get; set; }
        public bool OverrideLeaveBalance { get; set; }
        #endregion

        #region Variable for report setting
        /// <summary>
        /// Report setting switches, independent bools defaulting to false.
        /// </summary>
        public bool CustomHeaderText { get; set; }
        public bool GraphicReport { get; set; }
        public bool DeviceLogReportMatrix { get; set; }
        public bool ReminderForReportingManager { get; set; }
        public bool ClassifiedAggreate { get; set; }
        public bool DailyCustomize { get; set; }
        #endregion

        #region Variable for employee setting
        /// <summary>
        /// Employee-side feature switches; ApplyLeave and ApplyEmployeeLeave are two separate
        /// properties, and setting one leaves the other unchanged.
        /// </summary>
        public bool ApplyLeave { get; set; }
        public bool ApplyCompOffGrant { get; set; }
        public bool ApplyCompOff { get; set; }
        public bool EmployeeLeaveEntries { get; set; }
        public bool EmployeeLeaveCreditHistory { get; set; }
        public bool CancelEmployeeLeaveEntries { get; set; }
        public bool EmployeeDocumentManager { get; set; }
        public bool ApplyEmployeeLeave { get; set; }
        public bool ApplyOutDoor { get; set; }
        public bool EmployeeOutDoorEntries { get; set; }
        public bool CancelEmployeeOutDoorEntries { get; set; }
        public bool PublicHolidayList { get; set; }
        public bool ApplyAttendanceRegularization { get; set; }
        public bool AttendanceInfo { get; set; }
        public bool SwipeDetails { get; set; }
        public bool AssignDelegate { get; set; }
        #endregion

        #region Variable for Employee Manager Details
        /// <summary>
        /// Manager-side switches, independent bools defaulting to false.
        /// </summary>
        public bool ManagerDetailsEmployeeAttendanceDetails { get; set; }
        public bool ManagerDetailsEmployeeWeeklyAttendance { get; set; }
        public bool ManagerDetailsEmployeeDeviceLogs { get; set; }
        public bool ManagerDetailsEmployeeOutDoorEntries { get; set; }
        public bool ManagerDetailsEmployeeLeaveEntries { get; set; }
        public bool ManagerDetailsEmployeeCompOffAccrual { get; set; }
        public bool ManagerDetailsPendingApprovals { get; set; }
        #endregion

        #region Variables for the mobile application

        /// <summary>
        /// Bool status of the flag to check if the user in the cloud
        /// should be pushed to the device or depending on the employee location
        /// </summary>
        public bool IsAddUserInDeviceByLocation { get; set; }
        /// <summary>
        /// Is auto approved bool status
        /// If true then the clock in clock out punch will be auto approved
        /// </summary>
        public bool IsClockInClockOutAutoApproved { get; set; }
        /// <summary>
        /// Bool status of the featre of rejecting punches which are taken
        /// without agreeing to the wifi strength and the GPS coordinates
        /// </summary>
        public bool IsRejectBlankLocation { get; set; }
        /// <summary>
        /// Is the IMEI validated
        /// </summary>
        public bool IsValidateIMEI { get; set; }
        /// <summary>
        /// Is the Logn name validated
        /// </summary>
        public bool IsValidateLoginName { get; set; }
        
        #endregion
        public bool IsMasterClient { get; set; }
        
        // BG Variables starts
        public bool IsSyncBWDeviceGrpBy { get; set; }        
        /// <summary>
        /// This group mixes bools and ints; the int switches from IsValidateUIDNo onward read 0
        /// rather than false when unset.
        /// </summary>
        public bool IsSDNameInPRecords { get; set; }
        public bool IsUploadDBFrmCmd { get; set; }
        public bool IsValidateWoHoExists { get; set; }
        public bool IsShowSupervisor { get; set; }
        public bool IsShowBckandClrLogRecord { get; set; }
        public bool IsShowRestoreLogRecords { get; set; }
        public bool IsAutoCreditLeave { get; set; }
        public bool IsValidateGeoFencing { get; set; }
        public int IsValidateUIDNo { get; set; }
        public int IsValidatePANNo { get; set; }
        public int IsCheckDBLicenseOnly { get; set; }
        public int IsCheckTransferPromotion { get; set; }
        public int IsConvertToHex { get; set; }
        public int IsShowRestAPIColumn { get; set; }
        public int IsWorkerProcess { get; set; }
        /// <summary>
        /// ClutureTimeZoneId is a plain int; no lookup or range check happens here.
        /// </summary>
        public int ClutureTimeZoneId { get; set; }
        public bool IsDeviceCodeSameBool { get; set; }
        public bool IsFixedShiftBool { get; set; }
        // BG Variables end

        // LD Variables starts
        public string OnBoardingTemplate { get; set; }
        /// <summary>
        /// Independent bools; unset they read false.
        /// </summary>
        public bool IsRejectBlankSelfie { get; set; }
        public bool IsEnableEmployeeScreenCapture { get; set; }
        // LD Variables ends

        // AM Common Variables Starts
        public int AdvanceHoursLeave { get; set; }
        /// <summary>
        /// Counts and durations as ints with no bounds; 0 is the unset value.
        /// </summary>
        public int AllowedAttRegInMonth { get; set; }
        public int GPAttReg { get; set; }
        public int TrackingDuration { get; set; }
        public bool IsSaveLivePunchOnly { get; set; }
        public bool IsSaveAntiPassLog { get; set; }
        // AM Common Variables Ends

        // Send Device Punches through API Starts
        public string APIURL { get; set; }
        /// <summary>
        /// Request settings are all strings, including SuccessResponseCode, so comparing with a
        /// numeric status code needs a conversion; the two BodyCustomText key and value pairs are
        /// separate properties, not a collection.
        /// </summary>
        public string MethodType { get; set; }
        public string BodyText { get; set; }
        public string SuccessResponseCode { get; set; }
        public string SpeedFaceComKey { get; set; }
        public string APIAuthorizationHeaderName { get; set; }
        public string APIAuthorizationHeaderKey { get; set; }
        public string BodyCustomText1Key { get; set; }
        public string BodyCustomText1Value { get; set; }
        public string BodyCustomText2Key { get; set; }
        public string BodyCustomText2Value { get; set; }
        // Send Device Punches through API Ends
        



        #endregion
    }
}

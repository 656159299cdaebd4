/*
 * Updates one employee row and provides small lookups for the payroll data layer. UpdateEmployee
 * trims the identity numbers, has validateEmployee reject duplicates and wrong lengths, reads the
 * old record, runs a single UPDATE and then writes an audit entry comparing old and new values.
 * The id and date helpers check caller-supplied text before the lookup queries splice it in. Three
 * methods check whether a salary structure uses a PF/ESI, PT-gross or arrear formula that is
 * calculated during the payroll process. GetMaxPFNo first rewrites PFNoDeptFile from each active
 * employee's PFNo, then returns the next number after the highest one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using ralroNor.Data_Access_Layler;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {
        #region Update Employees
        /// <summary>
        /// The method returns an empty string on success and reports every failure by throwing.
        /// Validation errors, lookup errors and database errors all propagate to the caller. The
        /// connection is closed in the finally block on every path.
        /// </summary>
        public string UpdateEmployee(ralroNor.ClassObj.Employee objEmployee)
        {
            // The connection is opened before the try, so CloseConnection only runs once opening
            // has succeeded.
            OpenConnection();
            try
            {
            // Trimming comes before validateEmployee, so the duplicate lookups and the length
            // rules see the stored form. For example, a ContactNo of " 9876543210 " is 12
            // characters before trimming and would fail the 10-character rule, but it passes
            // after. AadharCardNo, OfficialMobile and OfficialPhone are trimmed here but are not
            // checked by validateEmployee.
            if (objEmployee.PANNo != null)
                objEmployee.PANNo = objEmployee.PANNo.Trim();
            if (objEmployee.PFNo != null)
                objEmployee.PFNo = objEmployee.PFNo.Trim();
            if (objEmployee.ESINo != null)
                objEmployee.ESINo = objEmployee.ESINo.Trim();
            if (objEmployee.AadharCardNo != null)
                objEmployee.AadharCardNo = objEmployee.AadharCardNo.Trim();
            if (objEmployee.UANNo != null)
                objEmployee.UANNo = objEmployee.UANNo.Trim();
            if (objEmployee.UIDNo != null)
                objEmployee.UIDNo = objEmployee.UIDNo.Trim();
            if (objEmployee.OfficialMobile != null)
                objEmployee.OfficialMobile = objEmployee.OfficialMobile.Trim();
            if (objEmployee.OfficialPhone != null)
                objEmployee.OfficialPhone = objEmployee.OfficialPhone.Trim();
            if (objEmployee.ContactNo != null)
                objEmployee.ContactNo = objEmployee.ContactNo.Trim();

            // validateEmployee throws on the first broken rule, so neither the UPDATE nor the
            // audit entry happens for invalid input.
            validateEmployee(objEmployee);

            // The previous state must be read before the UPDATE runs. The audit entry needs the
            // old values, and reading after the UPDATE would return the new ones.
            ralroNor.ClassObj.Employee objOldEmployee2 = GetEmployeeDetails(objEmployee.EmployeeId);

            // Text fields go through EscapeSqlValue inside quotes. Numbers and booleans use
            // ToString, and dates use the yyyy-MM-dd format. Quoted booleans are written as True
            // or False. The unquoted tail from IsZeroHRA onward is inserted as bare values, and
            // IsConfirm is turned into 1 or 0 through Convert.ToInt16. The three
            // Convert.ToDateTime((DateTime?)...) calls box the value, so a null becomes
            // DateTime.MinValue and is written as 0001-01-01. Every column listed is overwritten,
            // so callers must pass a fully loaded employee, not only the changed fields.
            string StrEmployeeUpdate = "UPDATE Employees SET    EmployeeName ='" + EscapeSqlValue(objEmployee.EmployeeName) + "', IsZeroLWF = '" + objEmployee.IsZeroLWF.ToString() +
                "' ,  EmployeeCode ='" + EscapeSqlValue(objEmployee.EmployeeCode) + "', StringCode ='" + EscapeSqlValue(objEmployee.StringCode) +
                "', NumericCode ='" + objEmployee.NumericCode.ToString() + "', Gender ='" + EscapeSqlValue(objEmployee.Gender) +
                "',CompanyId ='" + objEmployee.CompanyId.ToString() + "', DepartmentId ='" + objEmployee.DepartmentId.ToString() +
                "', Designation ='" + EscapeSqlValue(objEmployee.Designation) + "', CategoryId ='" + objEmployee.CategoryId.ToString() +
                "', MultiShiftGroupId ='" + objEmployee.MultiShiftGroupId.ToString() + "', DOJ ='" + objEmployee.DOJ.ToString("yyyy-MM-dd") +
                "', DOR ='" + objEmployee.DOR.ToString("yyyy-MM-dd") + "', DOC ='" + objEmployee.DOC.ToString("yyyy-MM-dd") +
                "', EmployeeCodeInDevice ='" + EscapeSqlValue(objEmployee.EmployeeCodeInDevice) + "',EmployeeRFIDNumber ='" + EscapeSqlValue(objEmployee.EmployeeRFIDNumber) +
                "', EmployementType ='" + EscapeSqlValue(objEmployee.EmployementType) + "', Status ='" + EscapeSqlValue(objEmployee.Status) +
                "', EmployeeDevicePassword ='" + EscapeSqlValue(objEmployee.EmployeeDevicePassword) + "', EmployeeDeviceGroup ='" + EscapeSqlValue(objEmployee.EmployeeDeviceGroup) +
                "', FatherName ='" + EscapeSqlValue(objEmployee.FatherName) + "', MotherName ='" + EscapeSqlValue(objEmployee.MotherName) +
                "', ResidentialAddress ='" + EscapeSqlValue(objEmployee.ResidentialAddress) + "', PermanentAddress ='" + EscapeSqlValue(objEmployee.PermanentAddress) +
                "', ContactNo ='" + EscapeSqlValue(objEmployee.ContactNo) + "', Email ='" + EscapeSqlValue(objEmployee.Email) +
                "', DOB ='" + objEmployee.DOB.ToString("yyyy-MM-dd") + "', PlaceOfBirth ='" + EscapeSqlValue(objEmployee.PlaceOfBirth) +
                "', Nomenee1 ='" + EscapeSqlValue(objEmployee.Nomenee1) + "', Nomenee2 ='" + EscapeSqlValue(objEmployee.Nomenee2) +
                "', Remarks ='" + EscapeSqlValue(objEmployee.Remarks) + "', RecordStatus ='" + objEmployee.RecordStatus.ToString() +
                "', Location ='" + objEmployee.Location.ToString() + "', BLOODGROUP ='" + EscapeSqlValue(objEmployee.BLOODGROUP) +
                "', WorkPlace ='" + EscapeSqlValue(objEmployee.WorkPlace) + "', ExtensionNo ='" + EscapeSqlValue(objEmployee.ExtensionNo) +
                "', LoginName ='" + EscapeSqlValue(objEmployee.LoginName) + "', LoginPassword ='" + EscapeSqlValue(objEmployee.LoginPassword) +
                "', Grade ='" + EscapeSqlValue(objEmployee.Grade) + "', Team ='" + EscapeSqlValue(objEmployee.Team) +
                "', IsRecieveNotification ='" + objEmployee.IsRecieveNotification.ToString() + "', HolidayGroup ='" + objEmployee.HolidayGroup.ToString() +
                "', ShiftGroupId ='" + objEmployee.ShiftGroupId.ToString() + "', LastModifiedBy ='" + EscapeSqlValue(objEmployee.LastModifiedBy) +
                "', ShiftRotationMasterId ='" + objEmployee.ShiftRotationMasterId.ToString() + "', ReportTo ='" + EscapeSqlValue(objEmployee.ReportTo) +
                "', ShiftType ='" + EscapeSqlValue(objEmployee.ShiftType) + "', OfficialPhone ='" + EscapeSqlValue(objEmployee.OfficialPhone) +
                "', OfficialMobile ='" + EscapeSqlValue(objEmployee.OfficialMobile) + "', PersonaleMailID ='" + EscapeSqlValue(objEmployee.PersonaleMailID) +
                "', UIDNo ='" + EscapeSqlValue(objEmployee.UIDNo) + "', PANNo ='" + EscapeSqlValue(objEmployee.PANNo) +
                "', VoterIdNo ='" + EscapeSqlValue(objEmployee.VoterIdNo) + "', BankAccountNumber ='" + EscapeSqlValue(objEmployee.BankAccountNumber) +
                "', ModeOfPayment ='" + EscapeSqlValue(objEmployee.ModeOfPayment) +
                "', SalaryCalculateFrom ='" + objEmployee.SalaryCalculateFrom.ToString("yyyy-MM-dd") + "', ISESINo ='" + objEmployee.ISESINo.ToString() +
                "', ESINo ='" + EscapeSqlValue(objEmployee.ESINo) + "', ESIDispensary ='" + EscapeSqlValue(objEmployee.ESIDispensary) +
                "', ISPFNo ='" + objEmployee.ISPFNo.ToString() + "', PFNo ='" + EscapeSqlValue(objEmployee.PFNo) +
                "', PFNoDeptFile ='" + EscapeSqlValue(objEmployee.PFNoDeptFile) + "', IsRestrictPFcontri ='" + objEmployee.IsRestrictPFcontri.ToString() +
                "', IsZeroPension ='" + objEmployee.IsZeroPension.ToString() + "', IsZeroPT ='" + objEmployee.IsZeroPT.ToString() +
                "', IsTDSNotApplicable ='" + objEmployee.IsTDSNotApplicable.ToString() + "', WardCircle ='" + EscapeSqlValue(objEmployee.WardCircle) +
                "', SalaryStructureId ='" + objEmployee.SalaryStructureId.ToString() +
                "',IsMetro='" + objEmployee.IsMetro.ToString() + "',IsInternationalWorker='" + objEmployee.IsInternationalWorker.ToString() +
                "',IsEmployerPFRestrict='" + objEmployee.IsEmployerPFRestrict.ToString() +
                "',IsContractEmployee='" + objEmployee.IsContractEmployee.ToString() + "',ISGratuity='" + objEmployee.ISGratuity.ToString() +
                "',ResignationCode='" + EscapeSqlValue(objEmployee.ResignationCode) +
                "',ReasonForLeaving='" + EscapeSqlValue(objEmployee.ReasonForLeaving) +
                "',FinalSettlementSalaryHoldFrom='" + objEmployee.FinalSettlementSalaryHoldFrom.ToString("yyyy-MM-dd") +
                "',NoticePeriodDays='" + objEmployee.NoticePeriodDays.ToString() +
                "',ShortFallInNotice='" + objEmployee.ShortFallInNotice.ToString() +
                "',ExitInterviewRemarks='" + EscapeSqlValue(objEmployee.ExitInterviewRemarks) +
                "',ExitRemarks='" + EscapeSqlValue(objEmployee.ExitRemarks) +
                "',SpouseName='" + EscapeSqlValue(objEmployee.SpouseName) +
                "',ExitInterviewDate='" + ((DateTime)objEmployee.ExitInterviewDate).ToString("yyyy-MM-dd") +
                "',ResignationSubmittedOn='" + ((DateTime)objEmployee.ResignationSubmittedOn).ToString("yyyy-MM-dd") +
                "',TentativeLeavingDate='" + Convert.ToDateTime((DateTime?)objEmployee.TentativeLeavingDate).ToString("yyyy-MM-dd") +
                "',DateOfJoiningPF='" + Convert.ToDateTime((DateTime?)objEmployee.DateOfJoiningPF).ToString("yyyy-MM-dd") +
                "',DateOfExitPF='" + Convert.ToDateTime((DateTime?)objEmployee.DateOfExitPF).ToString("yyyy-MM-dd") +
                "',FinancialInstitutionId='" + objEmployee.FinancialInstitutionId.ToString() +
                "',DrivingLicenseNo='" + EscapeSqlValue(objEmployee.DrivingLicenseNo) + "',AadharCardNo='" + EscapeSqlValue(objEmployee.AadharCardNo) +
                "',RationCardNo='" + EscapeSqlValue(objEmployee.RationCardNo) + "',PassportNo='" + EscapeSqlValue(objEmployee.PassportNo) +
                "',ModeOfSalaryCalculation='" + EscapeSqlValue(objEmployee.ModeOfSalaryCalculation) + "',UANNo='" + EscapeSqlValue(objEmployee.UANNo) +
                "' ,  AccountHolder = '" + EscapeSqlValue(objEmployee.AccountHolder) +
                "' ,IFSCCode = '" + EscapeSqlValue(objEmployee.IFSCCode) +
                "',IsExcludePayroll='" + objEmployee.IsExcludePayroll.ToString() + "',IsOldEmployee='" + objEmployee.IsOldEmployee.ToString() +
                "',IsOverridePFSetting='" + objEmployee.IsOverridePFSetting.ToString() + "',BasicRateDaily='" + objEmployee.BasicRateDaily.ToString() +
                "',DailyWage1='" + objEmployee.DailyWage1.ToString() + "',DailyWage2='" + objEmployee.DailyWage2.ToString() +
                "',DailyWage3='" + objEmployee.DailyWage3.ToString() + "',DailyWage4='" + objEmployee.DailyWage4.ToString() +
                "',DailyWage5='" + objEmployee.DailyWage5.ToString() + "',DailyWage6='" + objEmployee.DailyWage6.ToString() +
                "',NameAsPerAadhar='" + EscapeSqlValue(objEmployee.NameAsPerAadhar) + "',IsZeroHRA=" + objEmployee.IsZeroHRA.ToString() +
                ",IsZeroPTDeduction=" + objEmployee.IsZeroPTDeduction.ToString() + ",IsZeroITDeduction=" + objEmployee.IsZeroITDeduction.ToString() +
                ",IsZeroSection10Exemption=" + objEmployee.IsZeroSection10Exemption.ToString() +
                ",ApplicableFinancialYearSetting=" + objEmployee.ApplicableFinancialYearSetting.ToString() +
                ",ExpensePolicyId=" + objEmployee.ExpensePolicyId.ToString() + ",IsConfirm=" + Convert.ToInt16(objEmployee.IsConfirm).ToString() +
                "   WHERE  EmployeeId =" + objEmployee.EmployeeId.ToString();

            // The UPDATE runs before the audit entry, so an entry is only added when the execution
            // call returned without throwing.
            SmartOfficePayroll_ExecuteNonQuery(StrEmployeeUpdate, "");

            //Add audit log entry
            AuditLogManagement AM = new AuditLogManagement();
            // The audit call receives the new object, the old object, the name, the code, the
            // exact SQL text and 0. EmployeeName and EmployeeCode must be non-null here because
            // ToString is called on them, and by this point the UPDATE has already executed.
            AM.AddAuditLogEntry(objEmployee, objOldEmployee2, objEmployee.EmployeeName.ToString(),
                objEmployee.EmployeeCode.ToString(), StrEmployeeUpdate, 0);


            // The empty string is the only value this method returns.
            return "";
            }
            finally
            {
                // The finally block also runs when validateEmployee throws, so a rejected update
                // still releases the connection.
                CloseConnection();
            }
        }

        /// <summary>
        /// Duplicate checks run first, in this order: EmployeeCode, EmployeeCodeInDevice, PFNo,
        /// ESINo, UANNo, PANNo, UIDNo. Each check ignores blank values and the employee's own row
        /// (EmployeeId&lt;&gt;), and counts only rows with RecordStatus=1, so an inactive record
        /// holding the same number does not block the update. After that come pure length checks:
        /// PANNo 10, ContactNo 10, UANNo 12, UIDNo 12, ESINo 10. Only the character count is
        /// tested, not the content, so "ABCD" as a PAN fails while any 10 characters pass. Callers
        /// that skip UpdateEmployee get no trimming first.
        /// </summary>
        public void validateEmployee(ralroNor.ClassObj.Employee objEmployee)
        {
            // QueryCode and RecordCount are reused by each check in turn; each check overwrites
            // both.
            string QueryCode = "";
            int RecordCount = 0;

            //Check for Duplicate EmployeeCode

            if (!string.IsNullOrWhiteSpace(objEmployee.EmployeeCode))
            {
                // This counts the matching active employees, so the two code checks only know that
                // a clash exists, not which employee holds it.
                QueryCode = "SELECT Count(*) from Employees where EmployeeCode='" +
                            EscapeSqlValue(objEmployee.EmployeeCode) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                // Any count above zero means another active employee already uses this code.
                RecordCount = Convert.ToInt16(SmartOfficePayroll_ExecuteScalarInt(QueryCode, ""));

                if (RecordCount > 0)
                {
                    // A plain Exception carries the message, so callers can only tell the rules
                    // apart by its text.
                    throw new Exception("EmployeeCode is already exists");
                }
            }

            //Check for Duplicate EmployeeCodeInDevice
            if (!string.IsNullOrWhiteSpace(objEmployee.EmployeeCodeInDevice))
            {
                // Same pattern as the EmployeeCode check, applied to the code stored in the
                // device.
                QueryCode = "SELECT Count(*) from Employees where EmployeeCodeInDevice='" +
                           EscapeSqlValue(objEmployee.EmployeeCodeInDevice) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                RecordCount = Convert.ToInt16(SmartOfficePayroll_ExecuteScalarInt(QueryCode, ""));

                if (RecordCount > 0)
                {
                    throw new Exception("EmployeeCodeInDevice is already exists");
                }
            }


            //Check for Duplicate PFNo
            if (!string.IsNullOrWhiteSpace(objEmployee.PFNo))
            {
                // The number checks select the conflicting EmployeeCode instead of a count, so the
                // error message can name who already holds the number.
                QueryCode = "SELECT EmployeeCode from Employees where PFNo='" +
                EscapeSqlValue(objEmployee.PFNo) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                // A blank result or "0" counts as no conflict. As a result, an active employee
                // whose EmployeeCode is literally 0 would not be reported.
                string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(QueryCode, "");

                // Both conditions must hold before this counts as a real conflicting employee
                // code.
                if (!string.IsNullOrWhiteSpace(EmployeeCode) && EmployeeCode != "0")
                {
                    // The message appends the other employee's code, for example "PFNo is already
                    // exists for EmployeeCode - E12".
                    throw new Exception("PFNo is already exists for EmployeeCode - " + EmployeeCode);
                }
            }


            //Check for Duplicate ESINo
            if (!string.IsNullOrWhiteSpace(objEmployee.ESINo))
            {
                // This is the same lookup as for PFNo, keyed on ESINo.
                QueryCode = "SELECT EmployeeCode from Employees where ESINo='" +
                EscapeSqlValue(objEmployee.ESINo) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                // A blank result or "0" again means no other active employee holds the number.
                string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(QueryCode, "");

                if (!string.IsNullOrWhiteSpace(EmployeeCode) && EmployeeCode != "0")
                {
                    throw new Exception("ESINo is already exists for EmployeeCode - " + EmployeeCode);
                }
            }

            //Check for Duplicate UANNo
            if (!string.IsNullOrWhiteSpace(objEmployee.UANNo))
            {
                // This is the same lookup keyed on UANNo. The 12-character length rule for it is
                // only checked after all duplicate checks have passed.
                QueryCode = "SELECT EmployeeCode from Employees where UANNo='" +
                EscapeSqlValue(objEmployee.UANNo) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                // The returned code, when present, identifies the other employee in the error
                // text.
                string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(QueryCode, "");

                if (!string.IsNullOrWhiteSpace(EmployeeCode) && EmployeeCode != "0")
                {
                    throw new Exception("UANNo is already exists for EmployeeCode - " + EmployeeCode);
                }
            }

            //Check for Duplicate PANNo
            if (!string.IsNullOrWhiteSpace(objEmployee.PANNo))
            {
                // This is the PANNo duplicate lookup. A 9-character PAN that is also a duplicate
                // reports the duplicate message first, because the length checks come later.
                QueryCode = "SELECT EmployeeCode from Employees where PANNo='" +
                EscapeSqlValue(objEmployee.PANNo) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                // A blank result or "0" means no clash.
                string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(QueryCode, "");

                if (!string.IsNullOrWhiteSpace(EmployeeCode) && EmployeeCode != "0")
                {
                    throw new Exception("PANNo is already exists for EmployeeCode - " + EmployeeCode);
                }
            }

            //Check for Duplicate UIDNo
            if (!string.IsNullOrWhiteSpace(objEmployee.UIDNo))
            {
                // This is the UIDNo duplicate lookup. Its length rule (12 characters) is labelled
                // as the Aadhar check in the messages.
                QueryCode = "SELECT EmployeeCode from Employees where UIDNo='" +
                EscapeSqlValue(objEmployee.UIDNo) + "' and EmployeeId<>" + objEmployee.EmployeeId.ToString() + " and RecordStatus=1";

                // A blank result or "0" means no clash.
                string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(QueryCode, "");

                if (!string.IsNullOrWhiteSpace(EmployeeCode) && EmployeeCode != "0")
                {
                    throw new Exception("UIDNo is already exists for EmployeeCode - " + EmployeeCode);
                }
            }

            //Check PAN No must be of 10 characters
            if (!string.IsNullOrWhiteSpace(objEmployee.PANNo) && objEmployee.PANNo.Length != 10)
                throw new Exception("please Enter Valid PAN No.");
            //Check Mobile No must be of 10 characters
            if (!string.IsNullOrWhiteSpace(objEmployee.ContactNo) && objEmployee.ContactNo.Length != 10)
                throw new Exception("please Enter Valid Mobile No.");
            //UANNO
            if (!string.IsNullOrWhiteSpace(objEmployee.UANNo) && objEmployee.UANNo.Length != 12)
                throw new Exception("please Enter Valid UANNumber.");

            //AadharNo
            if (!string.IsNullOrWhiteSpace(objEmployee.UIDNo) && objEmployee.UIDNo.Length != 12)
                throw new Exception("please Enter Valid AadharNumber.");

            //ESINo
            if (!string.IsNullOrWhiteSpace(objEmployee.ESINo) && objEmployee.ESINo.Length != 10)
                throw new Exception("please Enter Valid ESINo.");
        }

        /// <summary>
        /// The value is trimmed, parsed as a 64-bit integer with the invariant culture, then
        /// formatted again. The result is always digits with an optional leading minus, so callers
        /// can splice it into queries unquoted. For example, " 0042 " becomes "42" and "-7" stays
        /// "-7". Null, "12abc" or a value beyond the long range throws ArgumentException before any
        /// query is built.
        /// </summary>
        private static string SqlInteger(string value)
        {
            // number holds the parsed value that gets formatted again.
            long number;
            // NumberStyles.Integer allows surrounding whitespace and a leading sign, but no
            // thousands separators or decimals, so "1,000" and "1.0" are rejected.
            if (value == null || !long.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                throw new ArgumentException("Invalid numeric identifier.");
            // Formatting with the invariant culture keeps the output free of culture-specific
            // characters.
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value is returned unchanged unless it contains '#', which is the delimiter the
        /// earning queries place around SalaryMonthYear. A value such as "4#1" is rejected. Null
        /// passes through and ends up as an empty "##" literal in the query.
        /// </summary>
        private static string SqlDateText(string value)
        {
            // One '#' anywhere in the value is enough to reject it.
            if (value != null && value.IndexOf('#') >= 0)
                throw new ArgumentException("Invalid date value.");
            // Apart from the '#' rule, no date format is checked here.
            return value;
        }

        #endregion Update Employees

        /// <summary>
        /// The PF numbers are re-derived first, so the maximum reflects the current PFNo values and
        /// not stale PFNoDeptFile contents.
        /// </summary>
        public int GetMaxPFNo()
        {
            // This runs one UPDATE per active employee before the read below.
            SegregateEmployeePF();

            // No RecordStatus filter is applied here, so inactive employees' PFNoDeptFile values
            // also count toward the maximum, even though SegregateEmployeePF only refreshes active
            // rows.
            string Query = "Select PFNoDeptFile from Employees";

            DataTable PFNoTable = new DataTable();
            // The table is filled in place by the data call.
            SmartOfficePayroll_FillDataTable(Query, "", PFNoTable, "");
            // Only entries that pass the numeric check are collected here.
            List<int> PFnumbers = new List<int>();

            // Each row is tested on its own, so one non-numeric entry does not stop the scan.
            foreach (DataRow dr in PFNoTable.Rows)
            {

                // Values rejected by CommonFunction.IsValidNumeric are skipped. For example, for
                // the values 12, 0, 7 and an unparseable segment, the maximum is 12 and the method
                // returns 13.
                if (CommonFunction.IsValidNumeric(dr["PFNoDeptFile"].ToString()))
                    PFnumbers.Add(Convert.ToInt32(dr["PFNoDeptFile"]));
            }
            // With no numeric values at all the maximum stays 0, so the first number handed out is
            // 1.
            int MaxPFNumber = 0;
            if (PFnumbers.Count() > 0)
                MaxPFNumber = PFnumbers.Max();
            // The result is always one above the largest stored number, never a reuse of a gap.
            MaxPFNumber++;
            return MaxPFNumber;
        }

        /// <summary>
        /// SqlInteger makes a non-numeric EmployeeId throw before the query runs. The daily basic
        /// rate is returned exactly as the decimal scalar call yields it.
        /// </summary>
        public decimal GetEmployeeBasicSalary(string EmployeeId)
        {
            string Query = "Select BasicRateDaily from Employees where EmployeeId=" + SqlInteger(EmployeeId);
            decimal BasicRateDaily = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");
            return BasicRateDaily;
        }
        /// <summary>
        /// Formula expressions are searched for four tokens in a fixed priority:
        /// Component{EmployerPF}, then Component{EmployeePF}, then Component{EmployerESIC}, then
        /// Component{ESI}. Only the first token that finds a formula is checked against the salary
        /// structure. For example, if an EmployerPF formula with id 5 exists but the structure only
        /// uses an EmployeePF formula with id 9, the method tests only id 5 and returns false.
        /// </summary>
        public bool IsEmployerPFESIExistsInCalculateWhilePayrollProcess(string SalaryStructureId)
        {
            // A FormulaId of 0 is used as "no formula found" throughout this method.
            int FormulaId = 0;
            // LIKE with leading and trailing % matches the token anywhere in the expression.
            string Query = "select FormulaId from PRoll_Formula where Expression like '%Component{EmployerPF}%'";
            // Only the single value returned by the scalar call is used, even if several formulas
            // contain the token.
            FormulaId = SmartOfficePayroll_ExecuteScalarInt(Query, "");
            // The next token is only tried when the previous search found nothing.
            if (FormulaId == 0)
            {
                // This is the second priority, tried only when no EmployerPF formula exists.
                Query = "select FormulaId from PRoll_Formula where Expression like '%Component{EmployeePF}%'";
                FormulaId = SmartOfficePayroll_ExecuteScalarInt(Query, "");
                // The check falls through to ESIC only when neither PF token matched.
                if (FormulaId == 0)
                {
                    // This is the third priority.
                    Query = "select FormulaId from PRoll_Formula where Expression like '%Component{EmployerESIC}%'";
                    FormulaId = SmartOfficePayroll_ExecuteScalarInt(Query, "");
                    // The last fallback follows when none of the first three tokens matched.
                    if (FormulaId == 0)
                    {
                        // This is the fourth and final priority.
                        Query = "select FormulaId from PRoll_Formula where Expression like '%Component{ESI}%'";
                        FormulaId = SmartOfficePayroll_ExecuteScalarInt(Query, "");
                    }
                }
            }

            // This returns before SqlInteger is reached, so an invalid SalaryStructureId only
            // throws when a formula was found.
            if (FormulaId == 0)
                return false;

            // The structure must contain the formula as a head flagged IsCalOnPayrollProcess=1.
            // Any returned row makes the result true.
            Query = "Select 1 from PRoll_SalaryStructureHeads where SalaryStructureId=" + SqlInteger(SalaryStructureId) +
                " and FormulaId=" + FormulaId.ToString() + " and IsCalOnPayrollProcess=1";

            // The Boolean result of the scalar call is returned as is.
            Boolean Calculate = SmartOfficePayroll_ExecuteScalarBool(Query, "");

            // True means the chosen formula is calculated during the payroll process for this
            // structure.
            return Calculate;
        }


        /// <summary>
        /// This is the same two-step check as the PF/ESI method, but with one token. "{PTGross}"
        /// matches with or without a Component prefix.
        /// </summary>
        public bool IsPTGrossInCalculateWhilePayrollProcess(string SalaryStructureId)
        {
            // FormulaId stays 0 when no expression contains the token.
            int FormulaId = 0;
            string Query = "select FormulaId from PRoll_Formula where Expression like '%{PTGross}%'";
            // Only the single FormulaId returned by the scalar call is checked.
            FormulaId = SmartOfficePayroll_ExecuteScalarInt(Query, "");
            
            // With no PTGross formula the answer is false, and SalaryStructureId is never
            // validated.
            if (FormulaId == 0)
                return false;

            // The formula must sit in this structure with IsCalOnPayrollProcess=1.
            Query = "Select 1 from PRoll_SalaryStructureHeads where SalaryStructureId=" + SqlInteger(SalaryStructureId) +
                " and FormulaId=" + FormulaId.ToString() + " and IsCalOnPayrollProcess=1";

            // The Boolean result of the scalar call is returned as is.
            Boolean Calculate = SmartOfficePayroll_ExecuteScalarBool(Query, "");

            // True means the PT gross formula is calculated during payroll processing for this
            // structure.
            return Calculate;
        }

        /// <summary>
        /// Unlike the other checks, every formula containing {Arrear} is tested, with one query per
        /// formula. The first one flagged in the structure returns true, and no formulas or no
        /// flagged match returns false.
        /// </summary>
        public bool IsArrearExistsInCalculateWhilePayrollProcess(string SalaryStructureId)
        {
            // The query finds every formula whose expression contains the {Arrear} token.
            string Query = "select FormulaId from PRoll_Formula where Expression like '%{Arrear}%'";
            // All matching formulas are loaded, not just one.
            DataTable ArrearFormula = SmartOfficePayroll_ReturnDataTable(Query, "");

            // The loop stops at the first formula that qualifies.
            foreach (DataRow dr in ArrearFormula.Rows)
            {
                // SqlInteger is evaluated inside the loop, so an invalid SalaryStructureId throws
                // only when at least one arrear formula exists.
                Query = "Select 1 from PRoll_SalaryStructureHeads where SalaryStructureId=" + SqlInteger(SalaryStructureId) +
               " and FormulaId=" + dr["FormulaId"].ToString() + " and IsCalOnPayrollProcess=1";

                // One scalar query runs per formula until a match is found.
                Boolean Calculate = SmartOfficePayroll_ExecuteScalarBool(Query, "");

                // Remaining formulas are not queried once one qualifies.
                if (Calculate)
                    return true;
            }
            // This is reached when no arrear formula is flagged for payroll-process calculation in
            // the structure.
            return false;
        }

        /// <summary>
        /// The flag chooses which rate column is read for the department. The column names
        /// OldEmployeeBasisRate and NewEmployeeBasicRate are used as they stand in the table.
        /// </summary>
        public decimal GetEmployeeBasicSalaryByDepartment(string DepartmentId, Boolean IsOldEmployee)
        {
            // Query is always reassigned by one of the two branches below.
            string Query = "";
            // Old employees read OldEmployeeBasisRate; all others read NewEmployeeBasicRate.
            if (IsOldEmployee)
                Query = "Select OldEmployeeBasisRate from DepartmentWiseBasicRate where DepartmentId=" + SqlInteger(DepartmentId);
            else
                Query = "Select NewEmployeeBasicRate from DepartmentWiseBasicRate where DepartmentId=" + SqlInteger(DepartmentId);

            // The decimal scalar result is returned unchanged.
            decimal BasicRateDaily = SmartOfficePayroll_ExecuteScalarDecimal(Query, "");
            // The returned value is the daily basic rate for the department and employee type.
            return BasicRateDaily;
        }

        /// <summary>
        /// The code is returned as the string scalar call yields it. A non-numeric id throws
        /// ArgumentException from SqlInteger.
        /// </summary>
        public string GetEmployeeCodeById(string EmployeeId)
        {
            // SqlInteger normalizes the id before it is spliced into the query.
            string Query = "Select EmployeeCode from Employees where EmployeeId=" + SqlInteger(EmployeeId);
            string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // Whatever the string scalar call yields for a missing row is passed straight to the
            // caller.
            return EmployeeCode;
        }

        /// <summary>
        /// Code and name are concatenated by the database with '$' between them, so one scalar
        /// carries both. For example, code E01 and name Ravi give "E01$Ravi".
        /// </summary>
        public string GetEmployeeCodeWithNameById(string EmployeeId)
        {
            // The query concatenates EmployeeCode, a '$' and EmployeeName into a single column.
            string Query = "Select EmployeeCode+'$'+EmployeeName from Employees where EmployeeId=" + SqlInteger(EmployeeId);
            string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The variable is named EmployeeCode but holds the combined code-and-name text.
            return EmployeeCode;
        }


        /// <summary>
        /// DepartmentId is returned as text, not as a number.
        /// </summary>
        public string GetDepartmentIdById(string EmployeeId)
        {
            // SqlInteger normalizes the employee id first.
            string Query = "Select DepartmentId from Employees where EmployeeId=" + SqlInteger(EmployeeId);
            string DepartmentId = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The caller gets whatever text the scalar call returns for the department id.
            return DepartmentId;
        }

        /// <summary>
        /// Deduction rows and earning rows for one employee and payroll month are read separately,
        /// each joined to the salary heads for the head name. The deductions are then merged into
        /// the earnings table. Both queries select the same five columns, so Merge lines them up by
        /// column name.
        /// </summary>
        public DataTable GetTheoriticalEarning(string EmployeeId, string PayrollMonth)
        {
            // PayrollMonth is wrapped in '#' delimiters, which is why SqlDateText rejects a value
            // that already contains '#'.
            string Query = "select EmployeeId,SalaryMonthYear,SalaryHeadAmount,SalaryHeadName,proll_salaryheads.SalaryHeadId from PRoll_EmployeeTheoriticalFixedDeductionRates"
                           + " inner join proll_salaryheads on PRoll_EmployeeTheoriticalFixedDeductionRates.salaryheadid=proll_salaryheads.salaryheadid where EmployeeId=" + SqlInteger(EmployeeId) + " and SalaryMonthYear=#" + SqlDateText(PayrollMonth) + "#";
            // The deduction rows are kept aside until the merge.
            DataTable DeductionTable = SmartOfficePayroll_FillDataTable(Query, "");

            // This is the same shape of query against the earning-rate table, so the columns match
            // the deduction table.
            Query = "select EmployeeId,SalaryMonthYear,SalaryHeadAmount,SalaryHeadName,proll_salaryheads.SalaryHeadId from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails"
                + " inner join proll_salaryheads on PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.salaryheadid=proll_salaryheads.salaryheadid where EmployeeId=" + SqlInteger(EmployeeId) + " and SalaryMonthYear=#" + SqlDateText(PayrollMonth) + "#";
            // The earning rows become the table that is returned.
            DataTable EarningTable = SmartOfficePayroll_FillDataTable(Query, "");
            // Deduction rows end up in the earnings table, and the result carries no column that
            // marks which kind a row is.
            EarningTable.Merge(DeductionTable);
            // The merged table holds both earning and deduction rows.
            return EarningTable;
        }


        /// <summary>
        /// Only earning rows are read here. Each head is joined to its salary-structure entry, so
        /// the PF/ESIC/PT dependency flags, the percentages, CalcType, FormulaId and
        /// TDSExemptionReferenceId come back for the requested structure and month.
        /// </summary>
        public DataTable GetTheoriticalEarningBySalaryStructure(string EmployeeId, string PayrollMonth, int SalaryStructureId)
        {
              // SalaryStructureId is already an int, so it is appended directly. The employee id
              // goes through SqlInteger and the month through SqlDateText.
              string Query = "SELECT PRoll_SalaryStructureHeads.SalaryHeadId,SalaryHeadName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, PRoll_SalaryHeads.SalaryHeadName as SalaryHeadName,"
+ " PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryStructureHeads.PFPercentage, PRoll_SalaryStructureHeads.IsPFDependOn, PRoll_SalaryStructureHeads.IsESICDependOn,"
+ " PRoll_SalaryStructureHeads.IsVolPFDependOn, PRoll_SalaryStructureHeads.ESICPercentage, PRoll_SalaryStructureHeads.IsPTDependOn, PRoll_SalaryStructureHeads.CalcType, "
+ " PRoll_SalaryStructureHeads.FormulaId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear,TDSExemptionReferenceId FROM PRoll_SalaryHeads INNER JOIN(PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails"
+ " INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) "
+ " ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId  where EmployeeId = " + SqlInteger(EmployeeId) + " and SalaryMonthYear =  #" + SqlDateText(PayrollMonth) + "# and SalaryStructureId=" + SalaryStructureId.ToString();
            // The filled table is returned without further processing.
            DataTable TheortiticalTable = SmartOfficePayroll_FillDataTable(Query, "");
            // The caller receives one row per earning head found in the structure for that month.
            return TheortiticalTable;
        }

        /// <summary>
        /// The method returns the DesignationCode column, not a separate name column.
        /// </summary>
        public string GetDesignationById(string DesignationId)
        {
            // SqlInteger normalizes the designation id before it is spliced in.
            string Query = "Select DesignationCode from Designations where DesignationId=" + SqlInteger(DesignationId);
            string DesignationName = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The variable is named DesignationName but holds DesignationCode.
            return DesignationName;
        }

        /// <summary>
        /// The parameter holds a location id; the method looks up and returns its LocationName.
        /// </summary>
        public string GetLocationById(string Location)
        {
            // SqlInteger normalizes the location id before it is spliced in.
            string Query = "Select LocationName from Locations where LocationId=" + SqlInteger(Location);
            string LocationName = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The location name is returned as the scalar call yields it.
            return LocationName;
        }

        /// <summary>
        /// EmploymentTypeName is looked up by id, and the id is checked by SqlInteger.
        /// </summary>
        public string GetEmploymentTypeById(string EmploymentTypeId)
        {
            // The query selects the type name for that id.
            string Query = "Select EmploymentTypeName from EmploymentType where EmploymentTypeId=" + SqlInteger(EmploymentTypeId);
            string EmploymentTypeName = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The name is returned as the scalar call yields it.
            return EmploymentTypeName;
        }
        /// <summary>
        /// GradeName is looked up by id, and the id is checked by SqlInteger.
        /// </summary>
        public string GetGradeById(string GradeId)
        {
            // The query selects the grade name for that id.
            string Query = "Select GradeName from Grade where GradeId=" + SqlInteger(GradeId);
            string GradeName = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The grade name is returned as the scalar call yields it.
            return GradeName;
        }
        /// <summary>
        /// TeamName is returned even though the local variable is called GradeName.
        /// </summary>
        public string GetTeamById(string TeamId)
        {
            // SqlInteger normalizes the team id before it is spliced in.
            string Query = "Select TeamName from Team where TeamId=" + SqlInteger(TeamId);
            string GradeName = SmartOfficePayroll_ExecuteScalarString(Query, "");
            // The variable is named GradeName but holds TeamName.
            return GradeName;
        }

        /// <summary>
        /// The stored IsOldEmployee flag is read as the Boolean scalar result for the given
        /// employee.
        /// </summary>
        public bool IsOldEmployee(string EmployeeId)
        {
            // SqlInteger normalizes the employee id before it is spliced in.
            string Query = "Select IsOldEmployee from Employees where EmployeeId=" + SqlInteger(EmployeeId);
            Boolean IsOldEmployee = SmartOfficePayroll_ExecuteScalarBool(Query, "");

            // The flag is returned exactly as the scalar call reads it.
            return IsOldEmployee;
        }

        //Segregate as per new Formula

        public void SegregateEmployeePF()
        {
            // For each active employee, the trailing segment of PFNo is written into PFNoDeptFile.
            // Separators are tried in priority order: backslash, then slash, then hyphen; with
            // none present, the whole code is used. For example, "AB/CDE/123/45" gives "45", and
            // "AB-12/7" gives "7" because slash wins over hyphen. A blank PFNo is stored as "0".
            string Query = "Select EmployeeId,PFNo from Employees where RecordStatus=1";
            // The active rows are read through DataGridDAL, which fills EmpTable by reference.
            DataGridDAL db = new DataGridDAL();
            DataTable EmpTable = new DataTable();
            // EmpTable must be filled before the loop below can run.
            db.getDataGridRecordsWithSQL(Query, ref EmpTable, "");

            // Rows are handled one at a time, with one UPDATE each.
            foreach (DataRow dr in EmpTable.Rows)
            {
                // Each row has its own try/catch, so an exception on one row skips only that row.
                // For example, an id that SqlInteger rejects does not stop the loop.
                try
                {
                    // A null PFNo in the database converts to an empty string here.
                    string PFCode = dr["PFNo"].ToString();
                    string EmployeeId = dr["EmployeeId"].ToString();
                    string PFCodeSegment = "";
                    // Splitting only happens for non-blank codes; blank ones keep the empty
                    // segment.
                    if (!string.IsNullOrWhiteSpace(PFCode))
                    {
                        char[] separators = { '\\' };
                        char[] separators2 = { '-' };
                        char[] separators3 = { '/' };

                        // All three splits are computed, but the if-chain below picks by separator
                        // priority, not by which separator appears first.
                        string[] PfSegments = PFCode.Split(separators);
                        string[] PfSegments2 = PFCode.Split(separators2);
                        string[] PfSegments3 = PFCode.Split(separators3);
                        // A backslash anywhere takes precedence, so "PF\1-2" gives "1-2", which
                        // GetMaxPFNo later drops if it is not numeric.
                        if (PfSegments.Length > 1)
                            PFCodeSegment = PfSegments[PfSegments.Length - 1];
                        else if (PfSegments3.Length > 1)
                            PFCodeSegment = PfSegments3[PfSegments3.Length - 1];
                        else if (PfSegments2.Length > 1)
                            PFCodeSegment = PfSegments2[PfSegments2.Length - 1];
                        else
                            PFCodeSegment = PFCode;
                    }
                    // A trailing separator leaves an empty last segment. For example, "12/" splits
                    // into "12" and "", so "0" is stored.
                    if (string.IsNullOrWhiteSpace(PFCodeSegment))
                        PFCodeSegment = "0";

                    // Even an unchanged value is written back, so this runs one UPDATE per active
                    // employee on every call.
                    string Q = "Update Employees set  PFNoDeptFile='" + EscapeSqlValue(PFCodeSegment) + "' where EmployeeId=" + SqlInteger(EmployeeId);
                    // Each row's UPDATE runs on its own, inside that row's try block.
                    SmartOfficePayroll_ExecuteNonQuery(Q, "");
                }
                catch (Exception)
                {
                }
            }
        }
    }
}

/*
 * Reads and writes rows of the Employees table by employee code, and builds the list of $$-wrapped
 * macros that document templates can use. The SQL is built as strings, with text values passed
 * through EscapeSqlValue, and run through the SmartOfficePayroll_ helpers inherited from
 * DatabaseGlobal. The detail reader maps one row onto an Employee and gives each null column a
 * fixed default, which differs by field. The payroll updater trims and validates the object, finds
 * or creates the salary structure named on it, and writes back only the payroll columns. The
 * template builder joins a fixed macro list with two macros for every salary head that
 * SalaryHeadManagement returns.
 */
using TorroTec.Models;
using System;
using System.Data;
using System.Data.SqlClient;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// To get particular employee's detail based on EmployeeCode
        /// </summary>
        public Employee GetEmployeeDetailsByEmployeeCode(string EmployeeCode)
        {
            // The inherited connection is opened before the fill call. Nothing in this method
            // closes it, so whatever closes it lives outside this method.
            OpenConnection();
            DataSet dsRecords = new DataSet();
            // A new Employee is always returned, never null. When no row matches the code, the
            // caller gets this object with only the defaults set below, and every other field
            // keeps its Employee default.
            Employee ObjEmployee = new Employee();

            // These six dates and Designation are preset before the query, so the no-match result
            // carries 3000-01-01 and an empty designation. When a row is found, the same dates are
            // set again from the row, and a null column gives the same 3000-01-01.
            ObjEmployee.ExitInterviewDate = Convert.ToDateTime("3000-01-01");
            ObjEmployee.TentativeLeavingDate = Convert.ToDateTime("3000-01-01");
            ObjEmployee.DOR = Convert.ToDateTime("3000-01-01");
            ObjEmployee.ResignationSubmittedOn = Convert.ToDateTime("3000-01-01");
            ObjEmployee.DateOfJoiningPF = Convert.ToDateTime("3000-01-01");
            ObjEmployee.DateOfExitPF = Convert.ToDateTime("3000-01-01");
            ObjEmployee.Designation = "";
            // The code is matched exactly as passed, with no Trim, unlike
            // GetEmployeeIdByEmployeeCode. A code with a trailing space, such as "E001 ", matches
            // no row here, but it would match "E001" there.
            string strSql = " SELECT *"
                          + "   FROM   Employees "
                          + "   WHERE  EmployeeCode =" + "'" + EscapeSqlValue(EmployeeCode) + "'";
            // The fill puts the result into dsRecords, and the next line reads Tables[0] without
            // checking that a table was added.
            SmartOfficePayroll_FillDataset(strSql, "", dsRecords, "");
            // Only Rows[0] is read. If several employees share the code, the rest are ignored, and
            // which row comes first depends on the database, because the SELECT has no ORDER BY.
            if (dsRecords.Tables[0].Rows.Count > 0)
            {
                // Plain ToString on a DBNull cell returns an empty string, so every string column
                // mapped this way becomes "" rather than null when the column is empty.
                ObjEmployee.BankAccountNumber = dsRecords.Tables[0].Rows[0]["BankAccountNumber"].ToString();
                ObjEmployee.EmployeeName = dsRecords.Tables[0].Rows[0]["EmployeeName"].ToString();
                ObjEmployee.EmployeeCode = dsRecords.Tables[0].Rows[0]["EmployeeCode"].ToString();
                ObjEmployee.StringCode = dsRecords.Tables[0].Rows[0]["StringCode"].ToString();
                ObjEmployee.Designation = dsRecords.Tables[0].Rows[0]["Designation"].ToString();
                ObjEmployee.EmployeeCodeInDevice = dsRecords.Tables[0].Rows[0]["EmployeeCodeInDevice"].ToString();
                ObjEmployee.EmployeeRFIDNumber = dsRecords.Tables[0].Rows[0]["EmployeeRFIDNumber"].ToString();
                ObjEmployee.EmployementType = dsRecords.Tables[0].Rows[0]["EmployementType"].ToString();
                ObjEmployee.Status = dsRecords.Tables[0].Rows[0]["Status"].ToString();
                ObjEmployee.EmployeeDevicePassword = dsRecords.Tables[0].Rows[0]["EmployeeDevicePassword"].ToString();
                ObjEmployee.EmployeeDeviceGroup = dsRecords.Tables[0].Rows[0]["EmployeeDeviceGroup"].ToString();
                ObjEmployee.FatherName = dsRecords.Tables[0].Rows[0]["FatherName"].ToString();
                ObjEmployee.MotherName = dsRecords.Tables[0].Rows[0]["MotherName"].ToString();
                ObjEmployee.ResidentialAddress = dsRecords.Tables[0].Rows[0]["ResidentialAddress"].ToString();
                ObjEmployee.PermanentAddress = dsRecords.Tables[0].Rows[0]["PermanentAddress"].ToString();
                ObjEmployee.ContactNo = dsRecords.Tables[0].Rows[0]["ContactNo"].ToString();
                ObjEmployee.Email = dsRecords.Tables[0].Rows[0]["Email"].ToString();
                ObjEmployee.PlaceOfBirth = dsRecords.Tables[0].Rows[0]["PlaceOfBirth"].ToString();
                ObjEmployee.BankAccountNumber = dsRecords.Tables[0].Rows[0]["BankAccountNumber"].ToString();
                ObjEmployee.Nomenee1 = dsRecords.Tables[0].Rows[0]["Nomenee1"].ToString();
                ObjEmployee.Nomenee2 = dsRecords.Tables[0].Rows[0]["Nomenee2"].ToString();
                ObjEmployee.Remarks = dsRecords.Tables[0].Rows[0]["Remarks"].ToString();
                // Location is the one integer here that falls back to 1 on null. Every other
                // integer column in this method falls back to 0.
                ObjEmployee.Location = dsRecords.Tables[0].Rows[0]["Location"] == DBNull.Value ? 1 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["Location"]);
                ObjEmployee.BLOODGROUP = dsRecords.Tables[0].Rows[0]["BLOODGROUP"].ToString();
                ObjEmployee.WorkPlace = dsRecords.Tables[0].Rows[0]["WorkPlace"].ToString();
                ObjEmployee.ExtensionNo = dsRecords.Tables[0].Rows[0]["ExtensionNo"].ToString();
                ObjEmployee.LoginName = dsRecords.Tables[0].Rows[0]["LoginName"].ToString();
                // The stored LoginPassword is passed through CommonFunction.Decrypt before it is
                // put on the object. A null column reaches Decrypt as an empty string.
                ObjEmployee.LoginPassword = CommonFunction.Decrypt(dsRecords.Tables[0].Rows[0]["LoginPassword"].ToString());
                ObjEmployee.WorkPlace = dsRecords.Tables[0].Rows[0]["WorkPlace"].ToString();
                ObjEmployee.Grade = dsRecords.Tables[0].Rows[0]["Grade"].ToString();
                ObjEmployee.Team = dsRecords.Tables[0].Rows[0]["Team"].ToString();
                ObjEmployee.LastModifiedBy = dsRecords.Tables[0].Rows[0]["LastModifiedBy"].ToString();
                ObjEmployee.ReportTo = dsRecords.Tables[0].Rows[0]["ReportTo"].ToString();
                ObjEmployee.ShiftType = dsRecords.Tables[0].Rows[0]["ShiftType"].ToString();
                ObjEmployee.OfficialPhone = dsRecords.Tables[0].Rows[0]["OfficialPhone"].ToString();
                ObjEmployee.OfficialMobile = dsRecords.Tables[0].Rows[0]["OfficialMobile"].ToString();
                ObjEmployee.PersonaleMailID = dsRecords.Tables[0].Rows[0]["PersonaleMailID"].ToString();
                ObjEmployee.UIDNo = dsRecords.Tables[0].Rows[0]["UIDNo"].ToString();
                ObjEmployee.PANNo = dsRecords.Tables[0].Rows[0]["PANNo"].ToString();
                ObjEmployee.VoterIdNo = dsRecords.Tables[0].Rows[0]["VoterIdNo"].ToString();
                ObjEmployee.BankAccountNumber = dsRecords.Tables[0].Rows[0]["BankAccountNumber"].ToString();
                ObjEmployee.ModeOfPayment = dsRecords.Tables[0].Rows[0]["ModeOfPayment"].ToString();
                ObjEmployee.ESINo = dsRecords.Tables[0].Rows[0]["ESINo"].ToString();
                ObjEmployee.ESIDispensary = dsRecords.Tables[0].Rows[0]["ESIDispensary"].ToString();
                ObjEmployee.PFNo = dsRecords.Tables[0].Rows[0]["PFNo"].ToString();
                ObjEmployee.PFNoDeptFile = dsRecords.Tables[0].Rows[0]["PFNoDeptFile"].ToString();
                ObjEmployee.WardCircle = dsRecords.Tables[0].Rows[0]["WardCircle"].ToString();
                ObjEmployee.Gender = dsRecords.Tables[0].Rows[0]["Gender"].ToString();

                // Integer columns map a null to 0. A non-null value goes through Convert.ToInt32,
                // which throws if the value is not numeric or does not fit in an int.
                ObjEmployee.ShiftRotationMasterId = dsRecords.Tables[0].Rows[0]["ShiftRotationMasterId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["ShiftRotationMasterId"]);
                ObjEmployee.IsRecieveNotification = dsRecords.Tables[0].Rows[0]["IsRecieveNotification"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["IsRecieveNotification"]);
                ObjEmployee.HolidayGroup = dsRecords.Tables[0].Rows[0]["HolidayGroup"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["HolidayGroup"]);
                ObjEmployee.ShiftGroupId = dsRecords.Tables[0].Rows[0]["ShiftGroupId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["ShiftGroupId"]);
                ObjEmployee.EmployeeId = dsRecords.Tables[0].Rows[0]["EmployeeId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["EmployeeId"]);
                ObjEmployee.NumericCode = dsRecords.Tables[0].Rows[0]["NumericCode"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["NumericCode"]);
                ObjEmployee.CompanyId = dsRecords.Tables[0].Rows[0]["CompanyId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["CompanyId"]);
                ObjEmployee.DepartmentId = dsRecords.Tables[0].Rows[0]["DepartmentId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["DepartmentId"]);
                ObjEmployee.RecordStatus = dsRecords.Tables[0].Rows[0]["RecordStatus"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["RecordStatus"]);
                ObjEmployee.CategoryId = dsRecords.Tables[0].Rows[0]["CategoryId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["CategoryId"]);
                ObjEmployee.FinancialInstitutionId = dsRecords.Tables[0].Rows[0]["FinancialInstitutionId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["FinancialInstitutionId"]);
                // Flag columns map a null to false. A non-null value goes through
                // Convert.ToBoolean, which takes a bit/bool value, the strings "True"/"False", or
                // a number where nonzero is true.
                ObjEmployee.IsRestrictPFcontri = dsRecords.Tables[0].Rows[0]["IsRestrictPFcontri"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsRestrictPFcontri"]);
                ObjEmployee.IsZeroPension = dsRecords.Tables[0].Rows[0]["IsZeroPension"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsZeroPension"]);
                ObjEmployee.IsZeroPT = dsRecords.Tables[0].Rows[0]["IsZeroPT"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsZeroPT"]);
                ObjEmployee.IsTDSNotApplicable = dsRecords.Tables[0].Rows[0]["IsTDSNotApplicable"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsTDSNotApplicable"]);
                ObjEmployee.ISPFNo = dsRecords.Tables[0].Rows[0]["ISPFNo"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["ISPFNo"]);
                ObjEmployee.ISESINo = dsRecords.Tables[0].Rows[0]["ISESINo"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["ISESINo"]);
                ObjEmployee.IsZeroLWF = dsRecords.Tables[0].Rows[0]["IsZeroLWF"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsZeroLWF"]);
                // DOB, DOJ, DOC, SalaryCalculateFrom and SalaryHoldFrom default to 1900-01-01 when
                // null. The exit-related dates below use 3000-01-01, and the applicability dates
                // use DateTime.MinValue, so each group has its own default.
                ObjEmployee.DOB = dsRecords.Tables[0].Rows[0]["DOB"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["DOB"]);
                ObjEmployee.DOJ = dsRecords.Tables[0].Rows[0]["DOJ"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["DOJ"]);
                ObjEmployee.DOC = dsRecords.Tables[0].Rows[0]["DOC"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["DOC"]);
                ObjEmployee.SalaryCalculateFrom = dsRecords.Tables[0].Rows[0]["SalaryCalculateFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["SalaryCalculateFrom"]);
                ObjEmployee.IsMetro = dsRecords.Tables[0].Rows[0]["IsMetro"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsMetro"]);
                ObjEmployee.IsEmployerPFRestrict = dsRecords.Tables[0].Rows[0]["IsEmployerPFRestrict"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsEmployerPFRestrict"]);
                ObjEmployee.IsContractEmployee = dsRecords.Tables[0].Rows[0]["IsContractEmployee"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsContractEmployee"]);
                ObjEmployee.IsInternationalWorker = dsRecords.Tables[0].Rows[0]["IsInternationalWorker"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["IsInternationalWorker"]);
                ObjEmployee.ISGratuity = dsRecords.Tables[0].Rows[0]["ISGratuity"] == DBNull.Value ? false : Convert.ToBoolean(dsRecords.Tables[0].Rows[0]["ISGratuity"]);
                // ReasonForLeaving and ResignationCode are checked for null explicitly, but the
                // result is the same "" that plain ToString would give.
                ObjEmployee.ReasonForLeaving = dsRecords.Tables[0].Rows[0]["ReasonForLeaving"] == DBNull.Value ? "" : Convert.ToString(dsRecords.Tables[0].Rows[0]["ReasonForLeaving"]); ;
                ObjEmployee.ResignationCode = dsRecords.Tables[0].Rows[0]["ResignationCode"] == DBNull.Value ? "" : Convert.ToString(dsRecords.Tables[0].Rows[0]["ResignationCode"]);
                ObjEmployee.SalaryHoldFrom = dsRecords.Tables[0].Rows[0]["SalaryHoldFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["SalaryHoldFrom"]);
                ObjEmployee.SalaryStructureId = dsRecords.Tables[0].Rows[0]["SalaryStructureId"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["SalaryStructureId"]);

                // These copy the values that were just loaded. The Old fields keep the database
                // values even if SalaryCalculateFrom or SalaryStructureId are later changed on the
                // object.
                ObjEmployee.OldSalaryCalculateFrom = ObjEmployee.SalaryCalculateFrom;
                ObjEmployee.OldSalaryStructureId = ObjEmployee.SalaryStructureId;
                // A null in the six effective-from columns gives new DateTime(), which is
                // DateTime.MinValue (0001-01-01), not the 1900 or 3000 default used elsewhere.
                ObjEmployee.PFApplicabilityEffectiveFrom = dsRecords.Tables[0].Rows[0]["PFApplicabilityEffectiveFrom"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["PFApplicabilityEffectiveFrom"]);
                ObjEmployee.RestrictEmployeePFEffectiveFrom = dsRecords.Tables[0].Rows[0]["RestrictEmployeePFEffectiveFrom"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["RestrictEmployeePFEffectiveFrom"]);
                ObjEmployee.ZeroPensionApplicabilityEffectiveFrom = dsRecords.Tables[0].Rows[0]["ZeroPensionApplicabilityEffectiveFrom"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["ZeroPensionApplicabilityEffectiveFrom"]);
                ObjEmployee.ZeroPTApplicabilityFrom = dsRecords.Tables[0].Rows[0]["ZeroPTApplicabilityFrom"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["ZeroPTApplicabilityFrom"]);
                ObjEmployee.ESIApplicabilityEffectiveFrom = dsRecords.Tables[0].Rows[0]["ESIApplicabilityEffectiveFrom"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["ESIApplicabilityEffectiveFrom"]);
                ObjEmployee.RestrictEmployerPFEffectiveFrom = dsRecords.Tables[0].Rows[0]["RestrictEmployerPFEffectiveFrom"] == DBNull.Value ? new DateTime() : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["RestrictEmployerPFEffectiveFrom"]);

                ObjEmployee.NoticePeriodDays = dsRecords.Tables[0].Rows[0]["NoticePeriodDays"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["NoticePeriodDays"]);
                ObjEmployee.ShortFallInNotice = dsRecords.Tables[0].Rows[0]["ShortFallInNotice"] == DBNull.Value ? 0 : Convert.ToInt32(dsRecords.Tables[0].Rows[0]["ShortFallInNotice"]);
                ObjEmployee.ExitInterviewRemarks = dsRecords.Tables[0].Rows[0]["ExitInterviewRemarks"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["ExitInterviewRemarks"].ToString();
                ObjEmployee.ExitRemarks = dsRecords.Tables[0].Rows[0]["ExitRemarks"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["ExitRemarks"].ToString();
                ObjEmployee.SpouseName = dsRecords.Tables[0].Rows[0]["SpouseName"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["SpouseName"].ToString();
                ObjEmployee.AccountHolder = dsRecords.Tables[0].Rows[0]["AccountHolder"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["AccountHolder"].ToString();
                ObjEmployee.IFSCCode = dsRecords.Tables[0].Rows[0]["IFSCCode"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["IFSCCode"].ToString();
                // FinalSettlementSalaryHoldFrom has no preset value before the query. On the
                // no-match path it keeps whatever default Employee gives it, while the six dates
                // preset at the top get 3000-01-01.
                ObjEmployee.FinalSettlementSalaryHoldFrom = dsRecords.Tables[0].Rows[0]["FinalSettlementSalaryHoldFrom"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["FinalSettlementSalaryHoldFrom"]);
                ObjEmployee.ExitInterviewDate = dsRecords.Tables[0].Rows[0]["ExitInterviewDate"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["ExitInterviewDate"]);
                ObjEmployee.ResignationSubmittedOn = dsRecords.Tables[0].Rows[0]["ResignationSubmittedOn"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["ResignationSubmittedOn"]);
                ObjEmployee.TentativeLeavingDate = dsRecords.Tables[0].Rows[0]["TentativeLeavingDate"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["TentativeLeavingDate"]);
                ObjEmployee.DateOfJoiningPF = dsRecords.Tables[0].Rows[0]["DateOfJoiningPF"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["DateOfJoiningPF"]);
                ObjEmployee.DateOfExitPF = dsRecords.Tables[0].Rows[0]["DateOfExitPF"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["DateOfExitPF"]);

                ObjEmployee.DOR = dsRecords.Tables[0].Rows[0]["DOR"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dsRecords.Tables[0].Rows[0]["DOR"]);
                // VoterIdNo was already set above by plain ToString. This line sets it again with
                // the same result, so the value does not depend on which of the two lines runs
                // last.
                ObjEmployee.VoterIdNo = dsRecords.Tables[0].Rows[0]["VoterIdNo"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["VoterIdNo"].ToString();
                ObjEmployee.DrivingLicenseNo = dsRecords.Tables[0].Rows[0]["DrivingLicenseNo"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["DrivingLicenseNo"].ToString();
                ObjEmployee.AadharCardNo = dsRecords.Tables[0].Rows[0]["AadharCardNo"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["AadharCardNo"].ToString();
                ObjEmployee.RationCardNo = dsRecords.Tables[0].Rows[0]["RationCardNo"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["RationCardNo"].ToString();
                ObjEmployee.PassportNo = dsRecords.Tables[0].Rows[0]["PassportNo"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["PassportNo"].ToString();
                ObjEmployee.UANNo = dsRecords.Tables[0].Rows[0]["UANNo"] == DBNull.Value ? "" : dsRecords.Tables[0].Rows[0]["UANNo"].ToString();
                // When ModeOfSalaryCalculation is null the default is the text "Monthly", not an
                // empty string. On the no-match path the field is not set here at all.
                ObjEmployee.ModeOfSalaryCalculation = dsRecords.Tables[0].Rows[0]["ModeOfSalaryCalculation"] == DBNull.Value ? "Monthly" : dsRecords.Tables[0].Rows[0]["ModeOfSalaryCalculation"].ToString();
            }

            // One object is returned in both cases, filled from the row or holding only defaults.
            // Callers cannot tell an unknown code from a real employee except by checking fields
            // such as EmployeeCode, which stays unset when no row matched.
            return ObjEmployee;
        }

        /// <summary>
        /// Builds a two-column table that pairs each variable name with its macro token, the name
        /// wrapped in "$$" on both sides. The fixed rows come first, then two rows for each salary
        /// head. This method does not call OpenConnection itself.
        /// </summary>
        public DataTable GetDocumentTemplateTable()
        {
            // The table has no primary key or unique constraint, so rows with the same
            // VariableName can sit side by side. A salary head named like a fixed variable, such
            // as "CTC", adds a second "CTC" row.
            DataTable DtblDocument = new DataTable();

            DtblDocument.Columns.Add("VariableName", typeof(string));
            DtblDocument.Columns.Add("MacroName", typeof(string));

            DtblDocument.Rows.Add("EmployeeInitial", "$$EmployeeInitial$$");
            DtblDocument.Rows.Add("EmployeeName", "$$EmployeeName$$");
            DtblDocument.Rows.Add("EmployeeCode", "$$EmployeeCode$$");
            DtblDocument.Rows.Add("Designation", "$$Designation$$");
            DtblDocument.Rows.Add("DOJ", "$$DOJ$$");
            DtblDocument.Rows.Add("DOC", "$$DOC$$");
            DtblDocument.Rows.Add("DOB", "$$DOB$$");
            DtblDocument.Rows.Add("DOR", "$$DOR$$");
            DtblDocument.Rows.Add("Location", "$$Location$$");
            DtblDocument.Rows.Add("Department", "$$Department$$");
            DtblDocument.Rows.Add("EmploymentCompleted", "$$EmploymentCompleted$$");
            DtblDocument.Rows.Add("CompanyNamewithAddress", "$$CompanyNamewithAddress$$");
            DtblDocument.Rows.Add("CompanyName", "$$CompanyName$$");
            DtblDocument.Rows.Add("FatherName", "$$FatherName$$");
            DtblDocument.Rows.Add("CompanyName", "$$CompanyName$$");
            DtblDocument.Rows.Add("CompanyAddress", "$$CompanyAddress$$");
            DtblDocument.Rows.Add("EmploymentCompletedInYears", "$$EmploymentCompletedInYears$$");
            DtblDocument.Rows.Add("PANNo", "$$PANNo$$");
            DtblDocument.Rows.Add("GrossSalary", "$$GrossSalary$$");
            DtblDocument.Rows.Add("CTC", "$$CTC$$");
            DtblDocument.Rows.Add("AnnualGrossSalary", "$$AnnualGrossSalary$$");
            DtblDocument.Rows.Add("AnnualCTC", "$$AnnualCTC$$");
            DtblDocument.Rows.Add("TotalEmpoyeePFPTESIDeduction", "$$TotalEmpoyeePFPTESIDeduction$$");
            DtblDocument.Rows.Add("AnnualTotalEmpoyeePFPTESIDeduction", "$$AnnualTotalEmpoyeePFPTESIDeduction$$");
            DtblDocument.Rows.Add("TotalEmpoyerPFPTESIDeduction", "$$TotalEmpoyerPFPTESIDeduction$$");
            DtblDocument.Rows.Add("AnnualTotalEmpoyerPFPTESIDeduction", "$$AnnualTotalEmpoyerPFPTESIDeduction$$");

            DtblDocument.Rows.Add("ResidentialAddress", "$$ResidentialAddress$$");
            DtblDocument.Rows.Add("PermanentAddress", "$$PermanentAddress$$");
            DtblDocument.Rows.Add("ReportingManager", "$$ReportingManager$$");
            DtblDocument.Rows.Add("NetTotal", "$$NetTotal$$");
            DtblDocument.Rows.Add("AnnualNetTotal", "$$AnnualNetTotal$$");
            DtblDocument.Rows.Add("TotalEarningA", "$$TotalEarningA$$");
            DtblDocument.Rows.Add("AnnualTotalEarningA", "$$AnnualTotalEarningA$$");
            DtblDocument.Rows.Add("TotalEarningB", "$$TotalEarningB$$");
            DtblDocument.Rows.Add("AnnualTotalEarningB", "$$AnnualTotalEarningB$$");
            DtblDocument.Rows.Add("TotalEarning(A+B)", "$$TotalEarning(A+B)$$");
            DtblDocument.Rows.Add("AnnualTotalEarning(A+B)", "$$AnnualTotalEarning(A+B)$$");
            DtblDocument.Rows.Add("ContactNo", "$$ContactNo$$");
            DtblDocument.Rows.Add("Email", "$$Email$$");

            // SalaryHeadManagement is created fresh here. Only its SalaryHeadName column is read
            // from the table that GetSalaryHeadsForUpdate returns.
            SalaryHeadManagement objSalaryHead = new SalaryHeadManagement();
            DataTable dtblSalaryHead = new DataTable();
            dtblSalaryHead = objSalaryHead.GetSalaryHeadsForUpdate();
            // For each head the annual macro is added before the plain one. A head named "Basic"
            // adds ("AnnualBasic", "$$AnnualBasic$$") and then ("Basic", "$$Basic$$"). No heads
            // means only the fixed rows are returned.
            foreach (DataRow drwSalaryHead in dtblSalaryHead.Rows)
            {
                string strSalaryHeadNameKey = drwSalaryHead["SalaryHeadName"].ToString();
                // The head name is used as it is, with no trimming or escaping, so spaces or
                // symbols in a head name become part of the macro token.
                string strSalaryHeadNameValue = "$$" + drwSalaryHead["SalaryHeadName"].ToString() + "$$";
                string strSalaryHeadNameKeyAnnual = "Annual" + drwSalaryHead["SalaryHeadName"].ToString();
                string strSalaryHeadNameValueAnnual = "$$Annual" + drwSalaryHead["SalaryHeadName"].ToString() + "$$";

                DtblDocument.Rows.Add(strSalaryHeadNameKeyAnnual, strSalaryHeadNameValueAnnual);
                DtblDocument.Rows.Add(strSalaryHeadNameKey, strSalaryHeadNameValue);
            }
            return DtblDocument;
        }
        /// <summary>
        /// Changes the caller's Employee in place by trimming fields and setting SalaryStructureId.
        /// It then overwrites the payroll columns of every Employees row whose code matches
        /// objEmployee.EmployeeCode.
        /// </summary>
        public string UpdateEmployeePayrollDetails(Employee objEmployee)
        {
            OpenConnection();
            // Each of these nine fields is trimmed only when it is non-null, so null values stay
            // null. Trimming happens before validation and before the SQL is built, so both see
            // the same trimmed values.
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
            // validateEmployee runs after trimming and before any database change. No salary
            // structure is created and no row is updated until it returns.
            validateEmployee(objEmployee);
            int intSalaryStructureId = 0;
            // The structure is looked up by its exact name, and the code treats a result of 0 as
            // "no such structure".
            intSalaryStructureId = SmartOfficePayroll_ExecuteScalarInt("select SalaryStructureId from PRoll_SalaryStructure where SalaryStructureName='" + EscapeSqlValue(objEmployee.SalaryStructureName) + "'", "");
            if (intSalaryStructureId == 0)
            {
                // When no structure matches, a new one is created with these defaults: actual days
                // per month, rates defined on gross, a 30-day salary calendar, and the other
                // day-count flags off.
                SalaryStructureManagement obj = new SalaryStructureManagement();
                SalaryStructure Objs = new SalaryStructure();
                Objs.IsActualDaysPerMonth = true;
                Objs.IsEditableDaysInMonth = false;
                Objs.IsFixed30DaysInMonth = false;
                Objs.IsMidOfMonth = false;
                Objs.IsOnlyWorkingDays = false;
                Objs.IsSalaryRateDefinedOnGross = true;
                Objs.Remarks = "";
                Objs.SalaryCalendarDays = 30;
                // SalaryStructureId is set to 0 on the new structure, and its real id is not taken
                // from AddSalaryStructure. The id is found by running the same name lookup again.
                Objs.SalaryStructureId = 0;
                Objs.SalaryStructureName = objEmployee.SalaryStructureName;
                obj.AddSalaryStructure(Objs);
                // If this second lookup still returns 0, the 0 is written as SalaryStructureId
                // below; nothing in this method stops that.
                intSalaryStructureId = SmartOfficePayroll_ExecuteScalarInt("select SalaryStructureId from PRoll_SalaryStructure where SalaryStructureName='" + EscapeSqlValue(objEmployee.SalaryStructureName) + "'", "");
            }
            // The resolved id is written onto the caller's object before it goes into the SQL, so
            // the caller sees the id that was saved.
            objEmployee.SalaryStructureId = intSalaryStructureId;
            // Only payroll columns are set here; name, contact and personal columns are left
            // alone. Flags are written as the quoted strings "True" or "False", numbers as quoted
            // integers, and SalaryCalculateFrom as a quoted yyyy-MM-dd date.
            string strSql = "UPDATE Employees "
                        + " SET    BankAccountNumber = '" + EscapeSqlValue(objEmployee.BankAccountNumber) + "', ModeOfPayment = '" + EscapeSqlValue(objEmployee.ModeOfPayment) + "', SalaryCalculateFrom = '" + objEmployee.SalaryCalculateFrom.ToString("yyyy-MM-dd") + "',"
                        + "ISESINo = '" + objEmployee.ISESINo.ToString() + "', ESINo = '" + EscapeSqlValue(objEmployee.ESINo) + "', IFSCCode = '" + EscapeSqlValue(objEmployee.IFSCCode) + "', ESIDispensary = '" + EscapeSqlValue(objEmployee.ESIDispensary) + "', ISPFNo = '" + objEmployee.ISPFNo.ToString() + "', PFNo = '" + EscapeSqlValue(objEmployee.PFNo) + "', PFNoDeptFile= '" + EscapeSqlValue(objEmployee.PFNoDeptFile) + "', "
                        + "IsRestrictPFcontri = '" + objEmployee.IsRestrictPFcontri.ToString() + "', IsZeroPension = '" + objEmployee.IsZeroPension.ToString() + "', IsZeroPT = '" + objEmployee.IsZeroPT.ToString() + "',IsTDSNotApplicable = '" + objEmployee.IsTDSNotApplicable.ToString() + "', "
                        + "WardCircle = '" + EscapeSqlValue(objEmployee.WardCircle) + "', SalaryStructureId = '" + objEmployee.SalaryStructureId.ToString() + "',IsMetro='" + objEmployee.IsMetro.ToString() + "',IsEmployerPFRestrict='" + objEmployee.IsEmployerPFRestrict.ToString() + "',IsInternationalWorker='" + objEmployee.IsInternationalWorker.ToString() + "',IsContractEmployee='" + objEmployee.IsContractEmployee.ToString() + "',ISGratuity='" + objEmployee.ISGratuity.ToString() + "',UANNo='" + EscapeSqlValue(objEmployee.UANNo) + "',FinancialInstitutionId='" + objEmployee.FinancialInstitutionId.ToString() + "',PANNo='" + EscapeSqlValue(objEmployee.PANNo) + "'"
                        + " WHERE  EmployeeCode = '" + EscapeSqlValue(objEmployee.EmployeeCode) + "'";
            // Nothing here checks how many rows were affected. An EmployeeCode that matches no row
            // updates nothing, and the method still returns as normal.
            SmartOfficePayroll_ExecuteNonQuery(strSql, "");
            // The return value is "" whenever the method finishes. Any failure can only reach the
            // caller as an exception from the methods it calls.
            return "";
        }

        /// <summary>
        /// Trims the code before the lookup, so "E001 " finds the row for "E001". A null
        /// EmployeeCode throws NullReferenceException at Trim. This method does not call
        /// OpenConnection first.
        /// </summary>
        public int GetEmployeeIdByEmployeeCode(string EmployeeCode)
        {
            // The result is whatever SmartOfficePayroll_ExecuteScalarInt returns for the first
            // EmployeeId of the matching rows. Elsewhere in this class the code treats 0 from this
            // helper as no match.
            int intEmployeeId = SmartOfficePayroll_ExecuteScalarInt("Select EmployeeId from employees where EmployeeCode='" + EscapeSqlValue(EmployeeCode.Trim()) + "'", "");
            return intEmployeeId;
        }

    }
}

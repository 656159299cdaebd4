/*
 * Loads one employee record, picked by numeric id, from the Employees table into a
 * ralroNor.ClassObj.Employee object. GetEmployeeDetails calls the base class's OpenConnection,
 * fills a fresh DataSet through SmartOfficePayroll_FillDataset, and then copies columns one at a
 * time from the first row of the first table. Null columns get fixed fallbacks instead: empty
 * strings, zero, false, or a sentinel date. The sentinel date varies by field: 1900-01-01,
 * 3000-01-01 or DateTime.MinValue. If no row matches, the caller still gets an object, with only a
 * few fields set by this method.
 */
#region USING DIRECTIVES

using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Net.NetworkInformation;

using System.Security.Cryptography;
using System.Data.OleDb;

using System.Web.Mvc;

using System.Security.AccessControl;
using System.Security.Principal;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;

using OE = TorroTec.Models;

using OM = TorroTec.Models;
using OD = TorroTec.DataAccessLayer;

#endregion


namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {

        #region GET : Employee Details

        /// <summary>
        /// Returns a new Employee on every call, never null, so callers cannot test for null to
        /// find a missing employee. Instead they can check a field this method fills only when a
        /// row is found, such as EmployeeId or EmployeeName.
        /// </summary>
        public ralroNor.ClassObj.Employee GetEmployeeDetails(int EmployeeId)
        {
            // Runs the base class's connection step before the fill that follows. Nothing in this
            // method closes the connection afterwards.
            OpenConnection();

            // A new DataSet on each call means results from earlier lookups cannot leak into this
            // one. Only its first table is read below.
            System.Data.DataSet ds = new DataSet();

            // Fields this method never assigns keep whatever the Employee type initializes them
            // to, both when a row is found and when none is.
            ralroNor.ClassObj.Employee obj = new ralroNor.ClassObj.Employee();

            // These sentinels are set before the query so they survive when no row matches. When a
            // row is found, the same fields are assigned again further down, with the same
            // 3000-01-01 fallback for nulls, so the end result is the same either way.
            obj.ExitInterviewDate = Convert.ToDateTime("3000-01-01");
            obj.TentativeLeavingDate = Convert.ToDateTime("3000-01-01");
            obj.DOR = Convert.ToDateTime("3000-01-01");
            obj.ResignationSubmittedOn = Convert.ToDateTime("3000-01-01");
            obj.DateOfJoiningPF = Convert.ToDateTime("3000-01-01");
            obj.DateOfExitPF = Convert.ToDateTime("3000-01-01");
            // Designation starts empty so the no-row case gives an empty string instead of the
            // type's default. When a row exists, it is overwritten with the column text.
            obj.Designation = "";

            // The integer id is turned into text and appended to the SQL. For example, id 42 gives
            // "... WHERE  EmployeeId =42". SELECT * must return every column read below by name:
            // the DataRow indexer throws ArgumentException for a name that is not in the table.
            var SQLSelect = " SELECT *" +
                            "   FROM   Employees " +
                            "    WHERE  EmployeeId =" + EmployeeId.ToString()+ "";

            // The empty-string arguments are passed as they stand. The method then expects the
            // fill to have added at least one table, because ds.Tables[0] throws if the DataSet
            // has no tables.
            SmartOfficePayroll_FillDataset(SQLSelect, "", ds, "");

            // Only row 0 is read. If more than one row came back for the id, the later rows are
            // ignored. With zero rows, the object keeps the sentinels set above.
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Calling ToString on a DataRow value turns DBNull into an empty string, so plain
                // string fields like these are never null. A null column and an empty one both end
                // up as "".
                obj.BankAccountNumber = ds.Tables[0].Rows[0]["BankAccountNumber"].ToString();
                obj.EmployeeName = ds.Tables[0].Rows[0]["EmployeeName"].ToString();
                obj.EmployeeCode = ds.Tables[0].Rows[0]["EmployeeCode"].ToString();
                obj.StringCode = ds.Tables[0].Rows[0]["StringCode"].ToString();
                obj.Designation = ds.Tables[0].Rows[0]["Designation"].ToString();
                obj.EmployeeCodeInDevice = ds.Tables[0].Rows[0]["EmployeeCodeInDevice"].ToString();
                obj.EmployeeRFIDNumber = ds.Tables[0].Rows[0]["EmployeeRFIDNumber"].ToString();
                obj.EmployementType = ds.Tables[0].Rows[0]["EmployementType"].ToString();
                obj.Status = ds.Tables[0].Rows[0]["Status"].ToString();
                obj.EmployeeDevicePassword = ds.Tables[0].Rows[0]["EmployeeDevicePassword"].ToString();
                obj.EmployeeDeviceGroup = ds.Tables[0].Rows[0]["EmployeeDeviceGroup"].ToString();
                obj.FatherName = ds.Tables[0].Rows[0]["FatherName"].ToString();
                obj.MotherName = ds.Tables[0].Rows[0]["MotherName"].ToString();
                obj.ResidentialAddress = ds.Tables[0].Rows[0]["ResidentialAddress"].ToString();
                obj.PermanentAddress = ds.Tables[0].Rows[0]["PermanentAddress"].ToString();
                obj.ContactNo = ds.Tables[0].Rows[0]["ContactNo"].ToString();
                obj.Email = ds.Tables[0].Rows[0]["Email"].ToString();
                obj.PlaceOfBirth = ds.Tables[0].Rows[0]["PlaceOfBirth"].ToString();
                obj.BankAccountNumber = ds.Tables[0].Rows[0]["BankAccountNumber"].ToString();
                obj.Nomenee1 = ds.Tables[0].Rows[0]["Nomenee1"].ToString();
                obj.Nomenee2 = ds.Tables[0].Rows[0]["Nomenee2"].ToString();
                obj.Remarks = ds.Tables[0].Rows[0]["Remarks"].ToString();

                // SettlementDate falls back to 1900-01-01, while the exit-related dates further
                // down fall back to 3000-01-01. A caller checking for "not set" must compare
                // against the sentinel that belongs to that particular field.
                obj.SettlementDate = ds.Tables[0].Rows[0]["SettlementDate"] == DBNull.Value
         ? Convert.ToDateTime("1900-01-01")
         : Convert.ToDateTime(ds.Tables[0].Rows[0]["SettlementDate"]);

                // Location falls back to 1, not 0 like the other id columns. A null Location is
                // therefore indistinguishable from a stored value of 1.
                obj.Location = ds.Tables[0].Rows[0]["Location"] == DBNull.Value
         ? 1
         : Convert.ToInt32(ds.Tables[0].Rows[0]["Location"]);

                obj.BLOODGROUP = ds.Tables[0].Rows[0]["BLOODGROUP"].ToString();
                obj.WorkPlace = ds.Tables[0].Rows[0]["WorkPlace"].ToString();
                obj.ExtensionNo = ds.Tables[0].Rows[0]["ExtensionNo"].ToString();
                obj.LoginName = ds.Tables[0].Rows[0]["LoginName"].ToString();
                // The LoginPassword column text goes through CommonFunction.Decrypt, so the object
                // holds the output of that call, not the stored column text. A null column reaches
                // Decrypt as "".
                obj.LoginPassword = CommonFunction.Decrypt(ds.Tables[0].Rows[0]["LoginPassword"].ToString());
                obj.WorkPlace = ds.Tables[0].Rows[0]["WorkPlace"].ToString();
                obj.Grade = ds.Tables[0].Rows[0]["Grade"].ToString();
                obj.Team = ds.Tables[0].Rows[0]["Team"].ToString();
                obj.LastModifiedBy = ds.Tables[0].Rows[0]["LastModifiedBy"].ToString();
                obj.ReportTo = ds.Tables[0].Rows[0]["ReportTo"].ToString();
                obj.ShiftType = ds.Tables[0].Rows[0]["ShiftType"].ToString();
                obj.OfficialPhone = ds.Tables[0].Rows[0]["OfficialPhone"].ToString();
                obj.OfficialMobile = ds.Tables[0].Rows[0]["OfficialMobile"].ToString();
                obj.PersonaleMailID = ds.Tables[0].Rows[0]["PersonaleMailID"].ToString();
                obj.UIDNo = ds.Tables[0].Rows[0]["UIDNo"].ToString();
                obj.PANNo = ds.Tables[0].Rows[0]["PANNo"].ToString();
                obj.VoterIdNo = ds.Tables[0].Rows[0]["VoterIdNo"].ToString();
                obj.BankAccountNumber = ds.Tables[0].Rows[0]["BankAccountNumber"].ToString();
                obj.ModeOfPayment = ds.Tables[0].Rows[0]["ModeOfPayment"].ToString();
                obj.ESINo = ds.Tables[0].Rows[0]["ESINo"].ToString();
                obj.ESIDispensary = ds.Tables[0].Rows[0]["ESIDispensary"].ToString();
                obj.PFNo = ds.Tables[0].Rows[0]["PFNo"].ToString();
                obj.PFNoDeptFile = ds.Tables[0].Rows[0]["PFNoDeptFile"].ToString();
                obj.WardCircle = ds.Tables[0].Rows[0]["WardCircle"].ToString();
                obj.Gender = ds.Tables[0].Rows[0]["Gender"].ToString();

                // Nullable integer columns fall back to 0. A non-null value must fit in Int32, or
                // Convert.ToInt32 throws OverflowException. Fractional numeric values are rounded
                // to the nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
                obj.ShiftRotationMasterId = ds.Tables[0].Rows[0]["ShiftRotationMasterId"] == DBNull.Value ? 0
       : Convert.ToInt32(ds.Tables[0].Rows[0]["ShiftRotationMasterId"]);
                obj.IsRecieveNotification = ds.Tables[0].Rows[0]["IsRecieveNotification"] == DBNull.Value ? 0
      : Convert.ToInt32(ds.Tables[0].Rows[0]["IsRecieveNotification"]);
                obj.HolidayGroup = ds.Tables[0].Rows[0]["HolidayGroup"] == DBNull.Value ? 0
       : Convert.ToInt32(ds.Tables[0].Rows[0]["HolidayGroup"]);
                obj.ShiftGroupId = ds.Tables[0].Rows[0]["ShiftGroupId"] == DBNull.Value ? 0
      : Convert.ToInt32(ds.Tables[0].Rows[0]["ShiftGroupId"]);
                // EmployeeId is read back from the row rather than copied from the parameter. When
                // a row matches, the two are equal. When none matches, this field is left unset.
                obj.EmployeeId = ds.Tables[0].Rows[0]["EmployeeId"] == DBNull.Value ? 0
      : Convert.ToInt32(ds.Tables[0].Rows[0]["EmployeeId"]);
                // NumericCode is read as Int64, so values above 2,147,483,647 are kept instead of
                // overflowing the way the Int32 columns would.
                obj.NumericCode = ds.Tables[0].Rows[0]["NumericCode"] == DBNull.Value ? 0
     : Convert.ToInt64(ds.Tables[0].Rows[0]["NumericCode"]);
                obj.CompanyId = ds.Tables[0].Rows[0]["CompanyId"] == DBNull.Value ? 0
       : Convert.ToInt32(ds.Tables[0].Rows[0]["CompanyId"]);
                obj.DepartmentId = ds.Tables[0].Rows[0]["DepartmentId"] == DBNull.Value ? 0
      : Convert.ToInt32(ds.Tables[0].Rows[0]["DepartmentId"]);
                obj.RecordStatus = ds.Tables[0].Rows[0]["RecordStatus"] == DBNull.Value ? 0
     : Convert.ToInt32(ds.Tables[0].Rows[0]["RecordStatus"]);
                obj.CategoryId = ds.Tables[0].Rows[0]["CategoryId"] == DBNull.Value ? 0
       : Convert.ToInt32(ds.Tables[0].Rows[0]["CategoryId"]);
                obj.FinancialInstitutionId = ds.Tables[0].Rows[0]["FinancialInstitutionId"] == DBNull.Value ? 0
     : Convert.ToInt32(ds.Tables[0].Rows[0]["FinancialInstitutionId"]);
                // Flag columns fall back to false. Convert.ToBoolean accepts a bit or boolean
                // value directly. A numeric value converts as nonzero meaning true, and a string
                // converts only if it is "True" or "False".
                obj.IsRestrictPFcontri = ds.Tables[0].Rows[0]["IsRestrictPFcontri"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsRestrictPFcontri"]);
                obj.IsZeroPension = ds.Tables[0].Rows[0]["IsZeroPension"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroPension"]);
                obj.IsZeroPT = ds.Tables[0].Rows[0]["IsZeroPT"] == DBNull.Value ? false
        : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroPT"]);
                // This flag goes through Convert.ToInt16 first, so a numeric column works whether
                // it holds 0, 1 or 2: 0 gives false and any other value gives true. A numeric
                // string such as "1" also parses, which direct Convert.ToBoolean would reject.
                obj.IsTDSNotApplicable = ds.Tables[0].Rows[0]["IsTDSNotApplicable"] == DBNull.Value ? false
      : Convert.ToBoolean(Convert.ToInt16(ds.Tables[0].Rows[0]["IsTDSNotApplicable"]));
                obj.ISPFNo = ds.Tables[0].Rows[0]["ISPFNo"] == DBNull.Value ? false
      : Convert.ToBoolean(ds.Tables[0].Rows[0]["ISPFNo"]);
                obj.ISESINo = ds.Tables[0].Rows[0]["ISESINo"] == DBNull.Value ? false
       : Convert.ToBoolean(ds.Tables[0].Rows[0]["ISESINo"]);
                obj.IsZeroLWF = ds.Tables[0].Rows[0]["IsZeroLWF"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroLWF"]);
                obj.IsConfirm = ds.Tables[0].Rows[0]["IsConfirm"] == DBNull.Value ? false
      : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsConfirm"]);

                // DOB, DOJ, DOC and SalaryCalculateFrom all use 1900-01-01 for null. The fallback
                // is a parsed literal, so every missing date in this group compares equal to that
                // value.
                obj.DOB = ds.Tables[0].Rows[0]["DOB"] == DBNull.Value
         ? Convert.ToDateTime("1900-01-01")
         : Convert.ToDateTime(ds.Tables[0].Rows[0]["DOB"]);

                obj.DOJ = ds.Tables[0].Rows[0]["DOJ"] == DBNull.Value
         ? Convert.ToDateTime("1900-01-01")
         : Convert.ToDateTime(ds.Tables[0].Rows[0]["DOJ"]);

                obj.DOC = ds.Tables[0].Rows[0]["DOC"] == DBNull.Value
         ? Convert.ToDateTime("1900-01-01")
         : Convert.ToDateTime(ds.Tables[0].Rows[0]["DOC"]);

                obj.SalaryCalculateFrom = ds.Tables[0].Rows[0]["SalaryCalculateFrom"] == DBNull.Value
         ? Convert.ToDateTime("1900-01-01")
         : Convert.ToDateTime(ds.Tables[0].Rows[0]["SalaryCalculateFrom"]);

                obj.IsMetro = ds.Tables[0].Rows[0]["IsMetro"] == DBNull.Value
     ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsMetro"]);

                obj.IsEmployerPFRestrict = ds.Tables[0].Rows[0]["IsEmployerPFRestrict"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsEmployerPFRestrict"]);



                obj.IsInternationalWorker = ds.Tables[0].Rows[0]["IsInternationalWorker"] == DBNull.Value ? false
      : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsInternationalWorker"]);
                obj.IsContractEmployee = ds.Tables[0].Rows[0]["IsContractEmployee"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsContractEmployee"]);
                obj.IsExcludePayroll = ds.Tables[0].Rows[0]["IsExcludePayroll"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsExcludePayroll"]);
                obj.ISGratuity = ds.Tables[0].Rows[0]["ISGratuity"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["ISGratuity"]);


                obj.ReasonForLeaving = ds.Tables[0].Rows[0]["ReasonForLeaving"] == DBNull.Value ? ""
     : Convert.ToString(ds.Tables[0].Rows[0]["ReasonForLeaving"]);

                obj.ResignationCode = ds.Tables[0].Rows[0]["ResignationCode"] == DBNull.Value ? ""
     : Convert.ToString(ds.Tables[0].Rows[0]["ResignationCode"]);

                // SalaryHoldFrom uses the 1900-01-01 fallback. FinalSettlementSalaryHoldFrom
                // further down uses 3000-01-01 instead, so the two hold dates cannot be compared
                // against a single sentinel.
                obj.SalaryHoldFrom = ds.Tables[0].Rows[0]["SalaryHoldFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01")
      : Convert.ToDateTime(ds.Tables[0].Rows[0]["SalaryHoldFrom"]);



                // SalaryStructureId must be assigned before the Old copy below is taken. Otherwise
                // the copy would hold the type default instead of the loaded value.
                obj.SalaryStructureId = ds.Tables[0].Rows[0]["SalaryStructureId"] == DBNull.Value ? 0
    : Convert.ToInt32(ds.Tables[0].Rows[0]["SalaryStructureId"]);

                // for Temp.
                obj.OldSalaryCalculateFrom = obj.SalaryCalculateFrom;
                // Both Old fields are copied after their current fields have been loaded, so on
                // return each pair holds the same value. Any difference found later comes from
                // changes made after this call. Moving these two lines above their source
                // assignments would break that.
                obj.OldSalaryStructureId = obj.SalaryStructureId;

                // The effective-from dates in this group fall back to default(DateTime), which is
                // DateTime.MinValue (0001-01-01). That is a third sentinel, separate from the 1900
                // and 3000 ones used elsewhere.
                obj.PFApplicabilityEffectiveFrom = ds.Tables[0].Rows[0]["PFApplicabilityEffectiveFrom"] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(ds.Tables[0].Rows[0]["PFApplicabilityEffectiveFrom"]);

                obj.RestrictEmployeePFEffectiveFrom = ds.Tables[0].Rows[0]["RestrictEmployeePFEffectiveFrom"] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(ds.Tables[0].Rows[0]["RestrictEmployeePFEffectiveFrom"]);
                
                
                obj.ZeroPensionApplicabilityEffectiveFrom = ds.Tables[0].Rows[0]["ZeroPensionApplicabilityEffectiveFrom"] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(ds.Tables[0].Rows[0]["ZeroPensionApplicabilityEffectiveFrom"]);

                obj.ZeroPTApplicabilityFrom = ds.Tables[0].Rows[0]["ZeroPTApplicabilityFrom"] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(ds.Tables[0].Rows[0]["ZeroPTApplicabilityFrom"]);
                
                obj.ESIApplicabilityEffectiveFrom = ds.Tables[0].Rows[0]["ESIApplicabilityEffectiveFrom"] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(ds.Tables[0].Rows[0]["ESIApplicabilityEffectiveFrom"]);

                obj.RestrictEmployerPFEffectiveFrom = ds.Tables[0].Rows[0]["RestrictEmployerPFEffectiveFrom"] == DBNull.Value ? default(DateTime) : Convert.ToDateTime(ds.Tables[0].Rows[0]["RestrictEmployerPFEffectiveFrom"]);


                // NoticePeriodDays and ShortFallInNotice fall back to 0. A missing value therefore
                // reads the same as a stored zero.
                obj.NoticePeriodDays = ds.Tables[0].Rows[0]["NoticePeriodDays"] == DBNull.Value ? 0
    : Convert.ToInt32(ds.Tables[0].Rows[0]["NoticePeriodDays"]);
                obj.ShortFallInNotice = ds.Tables[0].Rows[0]["ShortFallInNotice"] == DBNull.Value ? 0
    : Convert.ToInt32(ds.Tables[0].Rows[0]["ShortFallInNotice"]);

                // These string columns check for DBNull explicitly. The result matches plain
                // ToString, because DBNull also yields "", so no field here can be null.
                obj.ExitInterviewRemarks = ds.Tables[0].Rows[0]["ExitInterviewRemarks"] == DBNull.Value ? ""
     : ds.Tables[0].Rows[0]["ExitInterviewRemarks"].ToString();
                obj.ExitRemarks = ds.Tables[0].Rows[0]["ExitRemarks"] == DBNull.Value ? ""
   : ds.Tables[0].Rows[0]["ExitRemarks"].ToString();
                obj.SpouseName = ds.Tables[0].Rows[0]["SpouseName"] == DBNull.Value ? ""
    : ds.Tables[0].Rows[0]["SpouseName"].ToString();
                obj.AccountHolder = ds.Tables[0].Rows[0]["AccountHolder"] == DBNull.Value ? ""
     : ds.Tables[0].Rows[0]["AccountHolder"].ToString();
                obj.IFSCCode = ds.Tables[0].Rows[0]["IFSCCode"] == DBNull.Value ? ""
      : ds.Tables[0].Rows[0]["IFSCCode"].ToString();

                // FinalSettlementSalaryHoldFrom is not pre-set at the top of the method. When no
                // row matches, it keeps the type default rather than the 3000-01-01 sentinel.
                obj.FinalSettlementSalaryHoldFrom = ds.Tables[0].Rows[0]["FinalSettlementSalaryHoldFrom"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
        : Convert.ToDateTime(ds.Tables[0].Rows[0]["FinalSettlementSalaryHoldFrom"]);
                // This and the date assignments that follow re-apply the 3000-01-01 sentinel for
                // nulls. The result matches the values set before the query, so a row with null
                // dates looks the same as no row for these fields.
                obj.ExitInterviewDate = ds.Tables[0].Rows[0]["ExitInterviewDate"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
      : Convert.ToDateTime(ds.Tables[0].Rows[0]["ExitInterviewDate"]);
                obj.ResignationSubmittedOn = ds.Tables[0].Rows[0]["ResignationSubmittedOn"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
    : Convert.ToDateTime(ds.Tables[0].Rows[0]["ResignationSubmittedOn"]);
                obj.TentativeLeavingDate = ds.Tables[0].Rows[0]["TentativeLeavingDate"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
     : Convert.ToDateTime(ds.Tables[0].Rows[0]["TentativeLeavingDate"]);
                obj.DateOfJoiningPF = ds.Tables[0].Rows[0]["DateOfJoiningPF"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
     : Convert.ToDateTime(ds.Tables[0].Rows[0]["DateOfJoiningPF"]);
                obj.DateOfExitPF = ds.Tables[0].Rows[0]["DateOfExitPF"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
      : Convert.ToDateTime(ds.Tables[0].Rows[0]["DateOfExitPF"]);
                obj.DOR = ds.Tables[0].Rows[0]["DOR"] == DBNull.Value ? Convert.ToDateTime("3000-01-01")
         : Convert.ToDateTime(ds.Tables[0].Rows[0]["DOR"]);
                // VoterIdNo is assigned again here from the same column. Because DBNull becomes ""
                // on both paths, the final value matches the earlier assignment.
                obj.VoterIdNo = ds.Tables[0].Rows[0]["VoterIdNo"] == DBNull.Value ? ""
    : ds.Tables[0].Rows[0]["VoterIdNo"].ToString();
                obj.DrivingLicenseNo = ds.Tables[0].Rows[0]["DrivingLicenseNo"] == DBNull.Value ? ""
    : ds.Tables[0].Rows[0]["DrivingLicenseNo"].ToString();
                obj.AadharCardNo = ds.Tables[0].Rows[0]["AadharCardNo"] == DBNull.Value ? ""
     : ds.Tables[0].Rows[0]["AadharCardNo"].ToString();
                obj.RationCardNo = ds.Tables[0].Rows[0]["RationCardNo"] == DBNull.Value ? ""
     : ds.Tables[0].Rows[0]["RationCardNo"].ToString();
                obj.PassportNo = ds.Tables[0].Rows[0]["PassportNo"] == DBNull.Value ? ""
      : ds.Tables[0].Rows[0]["PassportNo"].ToString();
                obj.UANNo = ds.Tables[0].Rows[0]["UANNo"] == DBNull.Value ? ""
        : ds.Tables[0].Rows[0]["UANNo"].ToString();
                // A null ModeOfSalaryCalculation becomes "Monthly" instead of an empty string.
                // Code reading this field never sees "" for a missing value, only for a stored
                // empty string.
                obj.ModeOfSalaryCalculation = ds.Tables[0].Rows[0]["ModeOfSalaryCalculation"] == DBNull.Value ? "Monthly"
     : ds.Tables[0].Rows[0]["ModeOfSalaryCalculation"].ToString();
                obj.IsOldEmployee = ds.Tables[0].Rows[0]["IsOldEmployee"] == DBNull.Value ? false
    : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsOldEmployee"]);

                // BasicRateDaily is read as decimal, so a stored 123.45 stays exact. The DailyWage
                // columns below are read as double and may carry binary rounding.
                obj.BasicRateDaily = ds.Tables[0].Rows[0]["BasicRateDaily"] == DBNull.Value ? 0
    : Convert.ToDecimal(ds.Tables[0].Rows[0]["BasicRateDaily"]);
                obj.IsOverridePFSetting = ds.Tables[0].Rows[0]["IsOverridePFSetting"] == DBNull.Value ? false
    : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsOverridePFSetting"]);
                obj.PanStatus = ds.Tables[0].Rows[0]["PanStatus"] == DBNull.Value ? ""
     : ds.Tables[0].Rows[0]["PanStatus"].ToString();
                // The six DailyWage columns each fall back to 0 independently. A row can therefore
                // mix stored wages with zeros for whichever columns are null.
                obj.DailyWage1 = ds.Tables[0].Rows[0]["DailyWage1"] == DBNull.Value ? 0
     : Convert.ToDouble(ds.Tables[0].Rows[0]["DailyWage1"]);
                obj.DailyWage2 = ds.Tables[0].Rows[0]["DailyWage2"] == DBNull.Value ? 0
     : Convert.ToDouble(ds.Tables[0].Rows[0]["DailyWage2"]);
                obj.DailyWage3 = ds.Tables[0].Rows[0]["DailyWage3"] == DBNull.Value ? 0
     : Convert.ToDouble(ds.Tables[0].Rows[0]["DailyWage3"]);
                obj.DailyWage4 = ds.Tables[0].Rows[0]["DailyWage4"] == DBNull.Value ? 0
    : Convert.ToDouble(ds.Tables[0].Rows[0]["DailyWage4"]);
                obj.DailyWage5 = ds.Tables[0].Rows[0]["DailyWage5"] == DBNull.Value ? 0
    : Convert.ToDouble(ds.Tables[0].Rows[0]["DailyWage5"]);
                obj.DailyWage6 = ds.Tables[0].Rows[0]["DailyWage6"] == DBNull.Value ? 0
     : Convert.ToDouble(ds.Tables[0].Rows[0]["DailyWage6"]);
                obj.NameAsPerAadhar = ds.Tables[0].Rows[0]["NameAsPerAadhar"] == DBNull.Value ? ""
     : Convert.ToString(ds.Tables[0].Rows[0]["NameAsPerAadhar"]);

                obj.IsZeroHRA = ds.Tables[0].Rows[0]["IsZeroHRA"] == DBNull.Value ? false
    : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroHRA"]);



                // ApplicableFinancialYearSetting is read as Int16, so a stored value outside
                // -32768 to 32767 throws OverflowException instead of being cut down.
                obj.ApplicableFinancialYearSetting = ds.Tables[0].Rows[0]["ApplicableFinancialYearSetting"] == DBNull.Value ? 0
       : Convert.ToInt16(ds.Tables[0].Rows[0]["ApplicableFinancialYearSetting"]);

                obj.IsZeroPTDeduction = ds.Tables[0].Rows[0]["IsZeroPTDeduction"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroPTDeduction"]);
                obj.IsZeroITDeduction = ds.Tables[0].Rows[0]["IsZeroITDeduction"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroITDeduction"]);
                obj.IsZeroSection10Exemption = ds.Tables[0].Rows[0]["IsZeroSection10Exemption"] == DBNull.Value ? false
     : Convert.ToBoolean(ds.Tables[0].Rows[0]["IsZeroSection10Exemption"]);
                // ExpensePolicyId and ExitPolicyId fall back to 0. A caller cannot tell a null
                // policy from a stored id of 0.
                obj.ExpensePolicyId = ds.Tables[0].Rows[0]["ExpensePolicyId"] == DBNull.Value ? 0
     : Convert.ToInt32(ds.Tables[0].Rows[0]["ExpensePolicyId"]);
                obj.ExitPolicyId = ds.Tables[0].Rows[0]["ExitPolicyId"] == DBNull.Value ? 0
      : Convert.ToInt32(ds.Tables[0].Rows[0]["ExitPolicyId"]);

            }
            // Reached both with and without a matching row. In the no-row case, the object carries
            // only the pre-set sentinel dates and the empty Designation from this method.
            return obj;

        }

        #endregion
    }
}

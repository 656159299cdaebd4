/*
 * Reads employee records from the Employees table and turns them into Staff objects or short
 * display strings. Each method builds SQL text with the lookup value embedded and runs it through
 * the base class helpers eTime_ReturnDataTable or eTime_ExecuteScalarStr. The two Staff loaders
 * copy the first returned row column by column into a fresh Staff, replacing database nulls with
 * fixed defaults. When no row comes back, they return that Staff unfilled. The string lookups
 * return either a name and code formatted in C# or a single value joined by the query itself.
 */
using System;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {

        /// <summary>
        /// Gets the employee details.
        /// </summary>
        /// <param name="EmployeeId">The employee identifier.</param>
        public Staff GetEmployeeDetails(long EmployeeId)
        {
            // A new Staff is returned even when nothing matches, so callers never get null and
            // cannot use a null result to detect a missing employee.
            Staff _staff = new Staff();
            string strSql = string.Empty;
            // Only rows with RecordStatus equal to 1 are read, so an employee with any other
            // status gives the unfilled Staff. The long id is formatted with ToString, so the SQL
            // text carries only digits and an optional minus sign.
            strSql = "select * from Employees where RecordStatus=1 and EmployeeId=" + EmployeeId.ToString();
            // eTime_ReturnDataTable comes from the DatabaseGlobal base class; every helper call in
            // this file passes an empty string as its second argument.
            DataTable dtDetails = eTime_ReturnDataTable(strSql, "");
            if (dtDetails.Rows.Count > 0)
            {
                // Only the first row is used; any further matching rows are ignored.
                DataRow dr = dtDetails.Rows[0];

                // EmployeeInitial is read with plain ToString, so a null column becomes an empty
                // string rather than throwing.
                _staff.EmployeeInitial = dr["EmployeeInitial"].ToString();

                _staff.BloodGroup = dr["BloodGroup"] == DBNull.Value ? "" : dr["BloodGroup"].ToString();

                // Column and property names differ here: CategoryId fills AttSettingId, CompanyId
                // fills BranchId, and below DepartmentId fills DivisionId. These three have no
                // null check, so a null makes Convert.ToInt16 throw, and any value outside -32768
                // to 32767 throws OverflowException.
                _staff.AttSettingId = Convert.ToInt16(dr["CategoryId"]);
                _staff.BranchId = Convert.ToInt16(dr["CompanyId"]);
                // Nullable id columns such as ShiftRotationMasterId become 0 when null, so a
                // stored 0 and a null look the same in the Staff.
                _staff.ShiftRotationMasterId = dr["ShiftRotationMasterId"] != DBNull.Value ? Convert.ToInt16(dr["ShiftRotationMasterId"]) : 0;

                _staff.ContactNo = dr["ContactNo"] == DBNull.Value ? "" : dr["ContactNo"].ToString();

                _staff.DivisionId = Convert.ToInt16(dr["DepartmentId"]);
                _staff.ShiftGroupId = dr["ShiftGroupId"] != DBNull.Value ? Convert.ToInt16(dr["ShiftGroupId"]) : 0;
                _staff.MultiShiftGroupId = dr["MultiShiftGroupId"] != DBNull.Value ? Convert.ToInt16(dr["MultiShiftGroupId"]) : 0;

                _staff.IsRecieveNotification = dr["IsRecieveNotification"] != DBNull.Value ? Convert.ToInt16(dr["IsRecieveNotification"]) : 0;
                // A null ReportTo becomes the literal ",0," rather than an empty string.
                _staff.ReportTo = dr["ReportTo"] == DBNull.Value ? ",0," : Convert.ToString(dr["ReportTo"]);
                _staff.Designation = dr["Designation"] == DBNull.Value ? "" : dr["Designation"].ToString();
                // Dates are kept as yyyy-MM-dd strings. For example, a DOB of 5 March 2020 becomes
                // "2020-03-05". A null DOB, DOC or DOJ becomes 1900-01-01, while a null
                // LeaveCreditFromDate or DOR below becomes 3000-01-01.
                _staff.DOB = dr["DOB"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["DOB"]).ToString("yyyy-MM-dd");
                _staff.DOC = dr["DOC"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["DOC"]).ToString("yyyy-MM-dd");
                _staff.DOJ = dr["DOJ"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd");
                // EffectiveFrom falls back to the DOJ string set on the line above, so DOJ must be
                // assigned first. With both columns null, EffectiveFrom ends up as 1900-01-01.
                _staff.EffectiveFrom = dr["EffectiveFrom"] == DBNull.Value ? _staff.DOJ : Convert.ToDateTime(dr["EffectiveFrom"]).ToString("yyyy-MM-dd");
                _staff.LeaveCreditFromDate = dr["LeaveCreditFromDate"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(dr["LeaveCreditFromDate"]).ToString("yyyy-MM-dd");
                _staff.DOR = dr["DOR"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd");
                _staff.Email = dr["Email"] == DBNull.Value ? "" : dr["Email"].ToString();

                _staff.StaffCode = dr["EmployeeCode"].ToString();
                // A null LoginName becomes a single space, not an empty string.
                _staff.LoginName = dr["LoginName"] == DBNull.Value ? " " : dr["LoginName"].ToString();

                // The stored password goes through CommonFunction.Decrypt unless the column text
                // is exactly one space, in which case an empty string is stored. A null column
                // reads as an empty string here, which is not a single space, so it still goes to
                // Decrypt.
                _staff.LoginPassword = dr["LoginPassword"].ToString() != " " ? CommonFunction.Decrypt(dr["LoginPassword"].ToString()) : "";

                // These device fields use plain ToString, so a null column becomes an empty
                // string.
                _staff.EmployeeCodeInDevice = dr["EmployeeCodeInDevice"].ToString();
                _staff.EmployeeDeviceGroup = dr["EmployeeDeviceGroup"].ToString();
                _staff.EmployeeDevicePassword = dr["EmployeeDevicePassword"].ToString();
                // EmployeeId is narrowed to int here; a stored id above 2147483647 throws
                // OverflowException.
                _staff.StaffId = Convert.ToInt32(dr["EmployeeId"]);
                _staff.StaffName = dr["EmployeeName"].ToString();
                _staff.EmployeeRFIDNumber = dr["EmployeeRFIDNumber"] == DBNull.Value ? "" : dr["EmployeeRFIDNumber"].ToString();
                _staff.EmployementType = dr["EmployementType"] == DBNull.Value ? "" : dr["EmployementType"].ToString();
                _staff.FatherName = dr["FatherName"] == DBNull.Value ? "" : dr["FatherName"].ToString();
                // A null Gender defaults to "Male" rather than an empty string.
                _staff.Gender = dr["Gender"] == DBNull.Value ? "Male" : dr["Gender"].ToString();
                _staff.MotherName = dr["MotherName"] == DBNull.Value ? "" : dr["MotherName"].ToString();
                _staff.Nomenee1 = dr["Nomenee1"] == DBNull.Value ? "" : dr["Nomenee1"].ToString();
                _staff.Nomenee2 = dr["Nomenee2"] == DBNull.Value ? "" : dr["Nomenee2"].ToString();
                _staff.PermanentAddress = dr["PermanentAddress"] == DBNull.Value ? "" : dr["PermanentAddress"].ToString();
                _staff.PlaceOfBirth = dr["PlaceOfBirth"] == DBNull.Value ? "" : dr["PlaceOfBirth"].ToString();
                _staff.Remarks = dr["Remarks"] == DBNull.Value ? "" : dr["Remarks"].ToString();
                _staff.ResidentialAddress = dr["ResidentialAddress"] == DBNull.Value ? "" : dr["ResidentialAddress"].ToString();
                _staff.Status = dr["Status"] == DBNull.Value ? "" : dr["Status"].ToString();
                _staff.Team = dr["Team"] == DBNull.Value ? "" : dr["Team"].ToString();
                _staff.Grade = dr["Grade"] == DBNull.Value ? "" : dr["Grade"].ToString();



                _staff.Location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                _staff.WorkPlace = dr["WorkPlace"] == DBNull.Value ? "" : dr["WorkPlace"].ToString();
                _staff.ShiftType = dr["ShiftType"] == DBNull.Value ? "": (dr["ShiftType"] == DBNull.Value ? "Single Shift in a Day" : dr["ShiftType"].ToString());

                _staff.OfficialPhone = dr["OfficialPhone"] == DBNull.Value ? "" : dr["OfficialPhone"].ToString();
                _staff.ExtensionNo = dr["ExtensionNo"] == DBNull.Value ? "" : dr["ExtensionNo"].ToString();
                _staff.OfficialMobile = dr["OfficialMobile"] == DBNull.Value ? "" : dr["OfficialMobile"].ToString();
                _staff.PersonaleMailID = dr["PersonaleMailID"] == DBNull.Value ? "" : dr["PersonaleMailID"].ToString();
                _staff.ShiftGroupId = dr["ShiftGroupId"] != DBNull.Value ? Convert.ToInt16(dr["ShiftGroupId"]) : 0;



                // Identity-number columns map to differently named properties: UIDNo fills
                // AadharNumber, PANNo fills PANNumber and VoterIdNo fills VoterIdCardNo.
                _staff.AadharNumber = dr["UIDNo"] == DBNull.Value ? "" : dr["UIDNo"].ToString();
                _staff.PANNumber = dr["PANNo"] == DBNull.Value ? "" : dr["PANNo"].ToString();
                _staff.VoterIdCardNo = dr["VoterIdNo"] == DBNull.Value ? "" : dr["VoterIdNo"].ToString();
                _staff.HolidayGroup = dr["HolidayGroup"] != DBNull.Value ? Convert.ToInt16(dr["HolidayGroup"]) : 0;
                // Flags stored as small integers keep the raw number, with 0 for null, instead of
                // being turned into a bool.
                _staff.IsMarkAndroidWebAttendance = dr["IsMarkAndroidWebAttendance"] != DBNull.Value ? Convert.ToInt16(dr["IsMarkAndroidWebAttendance"]) : 0;
                _staff.AndroidDeviceIMEINo = dr["AndroidDeviceIMEINo"] == DBNull.Value ? "" : dr["AndroidDeviceIMEINo"].ToString();
                _staff.IsSendApproveDeclineSMS = dr["IsSendApproveDeclineSMS"] != DBNull.Value ? Convert.ToInt16(dr["IsSendApproveDeclineSMS"]) : 0;
                _staff.CTakeUnlimitedLe = dr["CTakeUnlimitedLe"] != DBNull.Value ? Convert.ToInt16(dr["CTakeUnlimitedLe"]) : 0;

                // When null, DurationOfEmpFromDate and DurationOfEmpToDate keep the value the
                // freshly created Staff already holds, so their default comes from the Staff type,
                // not from this method.
                _staff.DurationOfEmpFromDate = dr["DurationOfEmpFromDate"] == DBNull.Value ? _staff.DurationOfEmpFromDate : Convert.ToDateTime(dr["DurationOfEmpFromDate"]).ToString("yyyy-MM-dd");
                _staff.DurationOfEmpToDate = dr["DurationOfEmpToDate"] == DBNull.Value ? _staff.DurationOfEmpToDate : Convert.ToDateTime(dr["DurationOfEmpToDate"]).ToString("yyyy-MM-dd");
                _staff.IsContractEmployeeAtt = dr["IsContractEmployeeAtt"] != DBNull.Value ? Convert.ToInt16(dr["IsContractEmployeeAtt"]) : 0;
                _staff.DutiesAndResponsibilities = dr["DutiesAndResponsibilities"] == DBNull.Value ? "" : Convert.ToString(dr["DutiesAndResponsibilities"]);
                _staff.Nationality = dr["Nationality"] == DBNull.Value ? "" : Convert.ToString(dr["Nationality"]);
                _staff.IsNavigateGMap = dr["IsNavigateGMap"] != DBNull.Value ? Convert.ToInt16(dr["IsNavigateGMap"]) : 0;
                _staff.MobilePunchTimeZoneId = dr["MobilePunchTimeZoneId"] != DBNull.Value ? Convert.ToInt16(dr["MobilePunchTimeZoneId"]) : 0;

                // PassportExpireOn and FRINExpireOn follow the same rule and keep the Staff
                // defaults when the column is null.
                _staff.PassportExpireOn = dr["PassportExpireOn"] == DBNull.Value ? _staff.PassportExpireOn : Convert.ToDateTime(dr["PassportExpireOn"]).ToString("yyyy-MM-dd");
                _staff.FRINExpireOn = dr["FRINExpireOn"] == DBNull.Value ? _staff.FRINExpireOn : Convert.ToDateTime(dr["FRINExpireOn"]).ToString("yyyy-MM-dd");

                // The && short-circuits, so Convert.ToBoolean never sees a null column and null
                // reads as false. A non-null value must be convertible to bool, for example a bit
                // or a number, where nonzero gives true.
                _staff.IsIgnoreIMEIValidation = dr["IsIgnoreIMEIValidation"] != DBNull.Value && Convert.ToBoolean(dr["IsIgnoreIMEIValidation"]);

                // The head and manager role flags below follow the same null-as-false rule.
                _staff.IsCompnayHead = dr["IsCompnayHead"] != DBNull.Value && Convert.ToBoolean(dr["IsCompnayHead"]);
                _staff.IsDepartmentHead = dr["IsDepartmentHead"] != DBNull.Value && Convert.ToBoolean(dr["IsDepartmentHead"]);

                _staff.IsHRManager = dr["IsHRManager"] != DBNull.Value && Convert.ToBoolean(dr["IsHRManager"]);
                _staff.IsFinanceManager = dr["IsFinanceManager"] != DBNull.Value && Convert.ToBoolean(dr["IsFinanceManager"]);
                _staff.IsAdminManager = dr["IsAdminManager"] != DBNull.Value && Convert.ToBoolean(dr["IsAdminManager"]);
                _staff.IsOperationManager = dr["IsOperationManager"] != DBNull.Value && Convert.ToBoolean(dr["IsOperationManager"]);

                _staff.ExitPolicyId = dr["ExitPolicyId"] != DBNull.Value ? Convert.ToInt16(dr["ExitPolicyId"]) : 0;
                _staff.HelpDeskReviewDepartmentId = dr["HelpDeskReviewDepartmentId"] != DBNull.Value ? Convert.ToInt16(dr["HelpDeskReviewDepartmentId"]) : 0;


                _staff.IsEnableBG_GeoLocation = dr["IsEnableBG_GeoLocation"] != DBNull.Value && Convert.ToBoolean(dr["IsEnableBG_GeoLocation"]);
                _staff.IsEnableAutoGeoFence = dr["IsEnableAutoGeoFence"] != DBNull.Value && Convert.ToBoolean(dr["IsEnableAutoGeoFence"]);
                _staff.IsEnableAutoLocationFetch = dr["IsEnableAutoLocationFetch"] != DBNull.Value && Convert.ToBoolean(dr["IsEnableAutoLocationFetch"]);
                _staff.LocationGroupId = dr["LocationGroupId"] != DBNull.Value ? Convert.ToInt16(dr["LocationGroupId"]) : 0;
                _staff.ResignationReasonId = dr["ResignationReasonId"] != DBNull.Value ? Convert.ToInt16(dr["ResignationReasonId"]) : 0;
                // This is the last field copied; every Staff property not assigned in this block
                // keeps its default.
                _staff.EmployeeDeviceToken = dr["EmployeeDeviceToken"] == DBNull.Value ? "" : Convert.ToString(dr["EmployeeDeviceToken"]);

            }
            // The DataTable is disposed once its values are copied, since the returned Staff keeps
            // only strings, numbers and bools taken from the row.
            dtDetails.Dispose();
            return _staff;
        }

        /// <summary>
        /// Gets the employee details together with company, department and location names.
        /// </summary>
        /// <param name="EmployeeId">The employee identifier.</param>
        public Staff GetEmployeeDetailsWtiInnerJoin(long EmployeeId)
        {
            // Works like GetEmployeeDetails plus three joined name columns, so a change to one
            // loader's column handling likely needs the same change in the other.
            Staff _staff = new Staff();
            string strSql = string.Empty;
            // Each INNER JOIN drops the employee when its CompanyId, DepartmentId or
            // EmployementType has no match in Companies, Departments or Locations. An employee
            // found by GetEmployeeDetails can therefore give an unfilled Staff here. Locations is
            // matched by comparing EmployementType with LocationId.
            strSql = "SELECT Employees.*,CompanySName,DepartmentSName,LocationName FROM Employees INNER JOIN" +
                     " Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN"+
                     "   Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN"+
                     "  Locations ON Employees.EmployementType = Locations.LocationId where Employees.RecordStatus=1 and EmployeeId=" + EmployeeId.ToString();
            DataTable dtDetails = eTime_ReturnDataTable(strSql, "");
            if (dtDetails.Rows.Count > 0)
            {
                DataRow dr = dtDetails.Rows[0];

                // Unlike GetEmployeeDetails, this block does not copy EmployeeInitial,
                // LocationGroupId, ResignationReasonId or EmployeeDeviceToken, so those keep the
                // Staff defaults.
                _staff.BloodGroup = dr["BloodGroup"] == DBNull.Value ? "" : dr["BloodGroup"].ToString();

                _staff.AttSettingId = Convert.ToInt16(dr["CategoryId"]);
                _staff.BranchId = Convert.ToInt16(dr["CompanyId"]);
                _staff.ShiftRotationMasterId = dr["ShiftRotationMasterId"] != DBNull.Value ? Convert.ToInt16(dr["ShiftRotationMasterId"]) : 0;

                _staff.ContactNo = dr["ContactNo"] == DBNull.Value ? "" : dr["ContactNo"].ToString();

                _staff.DivisionId = Convert.ToInt16(dr["DepartmentId"]);
                _staff.ShiftGroupId = dr["ShiftGroupId"] != DBNull.Value ? Convert.ToInt16(dr["ShiftGroupId"]) : 0;
                _staff.MultiShiftGroupId = dr["MultiShiftGroupId"] != DBNull.Value ? Convert.ToInt16(dr["MultiShiftGroupId"]) : 0;

                _staff.IsRecieveNotification = dr["IsRecieveNotification"] != DBNull.Value ? Convert.ToInt16(dr["IsRecieveNotification"]) : 0;
                _staff.ReportTo = dr["ReportTo"] == DBNull.Value ? ",0," : Convert.ToString(dr["ReportTo"]);
                _staff.Designation = dr["Designation"] == DBNull.Value ? "" : dr["Designation"].ToString();
                _staff.DOB = dr["DOB"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["DOB"]).ToString("yyyy-MM-dd");
                _staff.DOC = dr["DOC"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["DOC"]).ToString("yyyy-MM-dd");
                _staff.DOJ = dr["DOJ"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd");
                // As above, EffectiveFrom relies on DOJ having been set on the previous line.
                _staff.EffectiveFrom = dr["EffectiveFrom"] == DBNull.Value ? _staff.DOJ : Convert.ToDateTime(dr["EffectiveFrom"]).ToString("yyyy-MM-dd");
                _staff.LeaveCreditFromDate = dr["LeaveCreditFromDate"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(dr["LeaveCreditFromDate"]).ToString("yyyy-MM-dd");
                _staff.DOR = dr["DOR"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd");
                _staff.Email = dr["Email"] == DBNull.Value ? "" : dr["Email"].ToString();

                _staff.StaffCode = dr["EmployeeCode"].ToString();
                _staff.LoginName = dr["LoginName"] == DBNull.Value ? " " : dr["LoginName"].ToString();

                // Same rule as in GetEmployeeDetails: only a value of exactly one space skips
                // Decrypt.
                _staff.LoginPassword = dr["LoginPassword"].ToString() != " " ? CommonFunction.Decrypt(dr["LoginPassword"].ToString()) : "";

                _staff.EmployeeCodeInDevice = dr["EmployeeCodeInDevice"].ToString();
                _staff.EmployeeDeviceGroup = dr["EmployeeDeviceGroup"].ToString();
                _staff.EmployeeDevicePassword = dr["EmployeeDevicePassword"].ToString();
                _staff.StaffId = Convert.ToInt32(dr["EmployeeId"]);
                _staff.StaffName = dr["EmployeeName"].ToString();
                _staff.EmployeeRFIDNumber = dr["EmployeeRFIDNumber"] == DBNull.Value ? "" : dr["EmployeeRFIDNumber"].ToString();
                _staff.EmployementType = dr["EmployementType"] == DBNull.Value ? "" : dr["EmployementType"].ToString();
                _staff.FatherName = dr["FatherName"] == DBNull.Value ? "" : dr["FatherName"].ToString();
                _staff.Gender = dr["Gender"] == DBNull.Value ? "Male" : dr["Gender"].ToString();
                _staff.MotherName = dr["MotherName"] == DBNull.Value ? "" : dr["MotherName"].ToString();
                _staff.Nomenee1 = dr["Nomenee1"] == DBNull.Value ? "" : dr["Nomenee1"].ToString();
                _staff.Nomenee2 = dr["Nomenee2"] == DBNull.Value ? "" : dr["Nomenee2"].ToString();
                _staff.PermanentAddress = dr["PermanentAddress"] == DBNull.Value ? "" : dr["PermanentAddress"].ToString();
                _staff.PlaceOfBirth = dr["PlaceOfBirth"] == DBNull.Value ? "" : dr["PlaceOfBirth"].ToString();
                _staff.Remarks = dr["Remarks"] == DBNull.Value ? "" : dr["Remarks"].ToString();
                _staff.ResidentialAddress = dr["ResidentialAddress"] == DBNull.Value ? "" : dr["ResidentialAddress"].ToString();
                _staff.Status = dr["Status"] == DBNull.Value ? "" : dr["Status"].ToString();
                _staff.Team = dr["Team"] == DBNull.Value ? "" : dr["Team"].ToString();
                _staff.Grade = dr["Grade"] == DBNull.Value ? "" : dr["Grade"].ToString();



                _staff.Location = dr["Location"] == DBNull.Value ? "" : dr["Location"].ToString();
                _staff.WorkPlace = dr["WorkPlace"] == DBNull.Value ? "" : dr["WorkPlace"].ToString();
                _staff.ShiftType = dr["ShiftType"] == DBNull.Value ? "" : (dr["ShiftType"] == DBNull.Value ? "Single Shift in a Day" : dr["ShiftType"].ToString());

                _staff.OfficialPhone = dr["OfficialPhone"] == DBNull.Value ? "" : dr["OfficialPhone"].ToString();
                _staff.ExtensionNo = dr["ExtensionNo"] == DBNull.Value ? "" : dr["ExtensionNo"].ToString();
                _staff.OfficialMobile = dr["OfficialMobile"] == DBNull.Value ? "" : dr["OfficialMobile"].ToString();
                _staff.PersonaleMailID = dr["PersonaleMailID"] == DBNull.Value ? "" : dr["PersonaleMailID"].ToString();
                _staff.ShiftGroupId = dr["ShiftGroupId"] != DBNull.Value ? Convert.ToInt16(dr["ShiftGroupId"]) : 0;



                _staff.AadharNumber = dr["UIDNo"] == DBNull.Value ? "" : dr["UIDNo"].ToString();
                _staff.PANNumber = dr["PANNo"] == DBNull.Value ? "" : dr["PANNo"].ToString();
                _staff.VoterIdCardNo = dr["VoterIdNo"] == DBNull.Value ? "" : dr["VoterIdNo"].ToString();
                _staff.HolidayGroup = dr["HolidayGroup"] != DBNull.Value ? Convert.ToInt16(dr["HolidayGroup"]) : 0;
                _staff.IsMarkAndroidWebAttendance = dr["IsMarkAndroidWebAttendance"] != DBNull.Value ? Convert.ToInt16(dr["IsMarkAndroidWebAttendance"]) : 0;
                _staff.AndroidDeviceIMEINo = dr["AndroidDeviceIMEINo"] == DBNull.Value ? "" : dr["AndroidDeviceIMEINo"].ToString();
                _staff.IsSendApproveDeclineSMS = dr["IsSendApproveDeclineSMS"] != DBNull.Value ? Convert.ToInt16(dr["IsSendApproveDeclineSMS"]) : 0;
                _staff.CTakeUnlimitedLe = dr["CTakeUnlimitedLe"] != DBNull.Value ? Convert.ToInt16(dr["CTakeUnlimitedLe"]) : 0;

                _staff.DurationOfEmpFromDate = dr["DurationOfEmpFromDate"] == DBNull.Value ? _staff.DurationOfEmpFromDate : Convert.ToDateTime(dr["DurationOfEmpFromDate"]).ToString("yyyy-MM-dd");
                _staff.DurationOfEmpToDate = dr["DurationOfEmpToDate"] == DBNull.Value ? _staff.DurationOfEmpToDate : Convert.ToDateTime(dr["DurationOfEmpToDate"]).ToString("yyyy-MM-dd");
                _staff.IsContractEmployeeAtt = dr["IsContractEmployeeAtt"] != DBNull.Value ? Convert.ToInt16(dr["IsContractEmployeeAtt"]) : 0;
                _staff.DutiesAndResponsibilities = dr["DutiesAndResponsibilities"] == DBNull.Value ? "" : Convert.ToString(dr["DutiesAndResponsibilities"]);
                _staff.Nationality = dr["Nationality"] == DBNull.Value ? "" : Convert.ToString(dr["Nationality"]);
                _staff.IsNavigateGMap = dr["IsNavigateGMap"] != DBNull.Value ? Convert.ToInt16(dr["IsNavigateGMap"]) : 0;
                _staff.MobilePunchTimeZoneId = dr["MobilePunchTimeZoneId"] != DBNull.Value ? Convert.ToInt16(dr["MobilePunchTimeZoneId"]) : 0;

                _staff.PassportExpireOn = dr["PassportExpireOn"] == DBNull.Value ? _staff.PassportExpireOn : Convert.ToDateTime(dr["PassportExpireOn"]).ToString("yyyy-MM-dd");
                _staff.FRINExpireOn = dr["FRINExpireOn"] == DBNull.Value ? _staff.FRINExpireOn : Convert.ToDateTime(dr["FRINExpireOn"]).ToString("yyyy-MM-dd");

                _staff.IsIgnoreIMEIValidation = dr["IsIgnoreIMEIValidation"] != DBNull.Value && Convert.ToBoolean(dr["IsIgnoreIMEIValidation"]);

                _staff.IsCompnayHead = dr["IsCompnayHead"] != DBNull.Value && Convert.ToBoolean(dr["IsCompnayHead"]);
                _staff.IsDepartmentHead = dr["IsDepartmentHead"] != DBNull.Value && Convert.ToBoolean(dr["IsDepartmentHead"]);

                _staff.IsHRManager = dr["IsHRManager"] != DBNull.Value && Convert.ToBoolean(dr["IsHRManager"]);
                _staff.IsFinanceManager = dr["IsFinanceManager"] != DBNull.Value && Convert.ToBoolean(dr["IsFinanceManager"]);
                _staff.IsAdminManager = dr["IsAdminManager"] != DBNull.Value && Convert.ToBoolean(dr["IsAdminManager"]);
                _staff.IsOperationManager = dr["IsOperationManager"] != DBNull.Value && Convert.ToBoolean(dr["IsOperationManager"]);

                _staff.ExitPolicyId = dr["ExitPolicyId"] != DBNull.Value ? Convert.ToInt16(dr["ExitPolicyId"]) : 0;
                _staff.HelpDeskReviewDepartmentId = dr["HelpDeskReviewDepartmentId"] != DBNull.Value ? Convert.ToInt16(dr["HelpDeskReviewDepartmentId"]) : 0;


                _staff.IsEnableBG_GeoLocation = dr["IsEnableBG_GeoLocation"] != DBNull.Value && Convert.ToBoolean(dr["IsEnableBG_GeoLocation"]);
                _staff.IsEnableAutoGeoFence = dr["IsEnableAutoGeoFence"] != DBNull.Value && Convert.ToBoolean(dr["IsEnableAutoGeoFence"]);
                _staff.IsEnableAutoLocationFetch = dr["IsEnableAutoLocationFetch"] != DBNull.Value && Convert.ToBoolean(dr["IsEnableAutoLocationFetch"]);
                // These three names come from the joined tables. A row exists only when all three
                // joins matched, but the name columns can still be null and then become empty
                // strings.
                _staff.CompanySName = dr["CompanySName"] == DBNull.Value ? "" : Convert.ToString(dr["CompanySName"]);
                _staff.DepartmentSName = dr["DepartmentSName"] == DBNull.Value ? "" : Convert.ToString(dr["DepartmentSName"]);
                _staff.LocationName = dr["LocationName"] == DBNull.Value ? "" : Convert.ToString(dr["LocationName"]);

            }
            dtDetails.Dispose();
            return _staff;
        }

        /// <summary>
        /// Gets the employee code with employee name by employee identifier.
        /// </summary>
        /// <param name="EmployeeId">The employee identifier.</param>
        public string GetEmployeeCodeWithEmployeeNameByEmployeeId(string EmployeeId)
        {
            // Stays empty when no employee matches, so the caller gets an empty string rather than
            // null.
            string rtnvalue = "";
            string strSql = string.Empty;
            long employeeIdValue;
            // If parsing fails or overflows, employeeIdValue stays 0 and the query looks up
            // EmployeeId=0. Parsing to long also means only digits and a sign reach the SQL text.
            long.TryParse(EmployeeId, out employeeIdValue);
            // Unlike the Staff loaders, this query has no RecordStatus filter, so records with any
            // status are found.
            strSql = "select EmployeeCode,EmployeeName from Employees where EmployeeId=" + employeeIdValue.ToString();
            DataTable dtDetails = eTime_ReturnDataTable(strSql, "");
            if (dtDetails.Rows.Count > 0)
            {
                DataRow dr = dtDetails.Rows[0];

                // The indexer returns DBNull rather than null for a null column, so ?. does not
                // short-circuit and DBNull formats as empty. An employee named X with code E1
                // yields "X(E1)", and a null code yields "X()".
                rtnvalue = dr["EmployeeName"]?.ToString() + "(" + dr["EmployeeCode"]?.ToString() + ")";

            }
            dtDetails.Dispose();

            return rtnvalue;
        }

        /// <summary>
        /// Gets the employee code with employee name dolor by employee identifier.
        /// </summary>
        /// <param name="EmployeeId">The employee identifier.</param>
        public string GetEmployeeCodeWithEmployeeNameDolorByEmployeeId(string EmployeeId)
        {
            long employeeIdValue;
            long.TryParse(EmployeeId, out employeeIdValue);
            // The database joins code and name with a dollar sign, so code E1 and name X give
            // "E1$X". A failed parse looks up EmployeeId 0, as in the method above.
            string strSql = "select EmployeeCode+'$'+EmployeeName from Employees where EmployeeId=" + employeeIdValue.ToString();
            // Whatever eTime_ExecuteScalarStr produces when no row matches is returned unchanged.
            return eTime_ExecuteScalarStr(strSql, "");
        }

        /// <summary>
        /// Gets the employee code with employee name dolor by employee code in device.
        /// </summary>
        /// <param name="EmployeeCodeInDevice">The employee code in device.</param>
        public string GetEmployeeCodeWithEmployeeNameDolorByEmployeeCodeInDevice(string EmployeeCodeInDevice)
        {
            // Looks up by the code held on the device instead of the id. Single quotes in the
            // input are doubled so the value stays inside the SQL string literal; for example, A'1
            // becomes 'A''1'. A null argument throws NullReferenceException at ToString before any
            // query runs.
            string strSql = "select EmployeeCode+'$'+EmployeeName from Employees where EmployeeCodeInDevice='" + EmployeeCodeInDevice.ToString().Replace("'", "''") + "'";
            return eTime_ExecuteScalarStr(strSql, "");

        }


    }
}

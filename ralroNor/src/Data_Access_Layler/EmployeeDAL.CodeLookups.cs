/*
 * Reads and updates employee, location and biometric records by building SQL text and passing it
 * to the inherited eTime_ helpers, which return a DataTable, a scalar or nothing. String arguments
 * go through EscapeSqlValue before being placed between quotes, comma-separated id lists go
 * through SqlTextList, and integer arguments are appended with ToString. Detail loaders fill a new
 * Staff, Location, EmployeeAllDetails or EmployeeBioDetails from the first matching row and return
 * the object as constructed when nothing matches. Scalar lookups either return the helper's result
 * directly or map null and DBNull to an empty string, zero or false themselves. Many employee
 * queries add RecordStatus=1, and ResignedEmployee chains an update with two further member calls
 * in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Loads code, name, company and department short names, location, team and designation for
        /// one employee id. Because both joins are INNER, an employee with no matching Companies or
        /// Departments row yields no row, and the Staff comes back with only its constructor
        /// defaults. This query has no RecordStatus filter.
        /// </summary>
        public Staff GetEmployeeDetailWithCompanyDepartment(int EmployeeId)
        {
            Staff St = new Staff();
            string qry = string.Empty;

            qry = "select EmployeeCode,EmployeeName,CompanySName,DepartmentSName,Location,Team,Designation FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId =";
            // The int id is appended directly, so no quoting or escaping is applied; for id 42 the
            // clause reads "Employees.EmployeeId=42".
            qry += " Departments.DepartmentId where Employees.EmployeeId=" + EmployeeId.ToString();
            DataTable BTab = eTime_ReturnDataTable(qry);
            // Only the first row is read; any further rows are ignored.
            if (BTab.Rows.Count > 0)
            {
                DataRow dr = BTab.Rows[0];
                St.CompanySName = dr["CompanySName"].ToString();
                St.DepartmentSName = dr["DepartmentSName"].ToString();
                St.StaffCode = dr["EmployeeCode"].ToString();
                St.StaffName = dr["EmployeeName"].ToString();
                St.Location = dr["Location"].ToString();
                St.Team = dr["Team"].ToString();
                St.Designation = dr["Designation"].ToString();
            }
            BTab.Dispose();
            return St;
        }
        /// <summary>
        /// Has no RecordStatus filter, so inactive rows can match. The id is compared as quoted
        /// text, and the result is whatever eTime_ExecuteScalarStr returns for the DepartmentId
        /// column.
        /// </summary>
        public string GetEmployeeDepartmentId(string EmployeeId)
        {
            string qry = "select DepartmentId from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        /// <summary>
        /// True when at least one active (RecordStatus=1) row has this exact code; inactive rows
        /// with the same code do not count. The table is disposed before the result is returned.
        /// </summary>
        public bool IsEmployeeCodeExists(string EmployeeCode)
        {
            string qry = string.Empty;
            qry = "select 1 from Employees where EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "' and RecordStatus=1";
            DataTable BTab = eTime_ReturnDataTable(qry);
            bool b = BTab.Rows.Count > 0;
            BTab.Dispose();
            return b;

        }
        
        /// <summary>
        /// The Status text is compared in C# with ==, which is ordinal and case-sensitive, so only
        /// an exact "Resigned" returns true. Any other status, or whatever the helper returns when
        /// no active row matches, gives false.
        /// </summary>
        public bool IsEmployeeResigned(string EmployeeCodeInDevice)
        {
            string qry = string.Empty;
            qry = "select Status from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and RecordStatus=1";
            if(eTime_ExecuteScalarStr(qry) == "Resigned")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// eTime_ExecuteScalar returning null means no active row matched, and DBNull means the
        /// column is NULL; both give false. Any other value goes through Convert.ToBoolean, which
        /// would throw on DBNull, so the two checks must stay before the conversion.
        /// </summary>
        public bool IsCTakeUnlimitedLe(string EmployeeId)
        {
            string qry = string.Empty;
            qry = "select CTakeUnlimitedLe from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "' and RecordStatus=1";
            object oj = eTime_ExecuteScalar(qry);
            if(oj==DBNull.Value)
            {
                return false;
            }
            if(oj==null)
            {
                return false;
            }
            return Convert.ToBoolean(oj);

        }
        /// <summary>
        /// Writes three repository paths into MasterSettings in one UPDATE. There is no WHERE
        /// clause, so every row of that table is changed.
        /// </summary>
        public void UpdatePhotoAndDocRepositary()
        {
            // The path is derived from the application base directory. If BaseDirectory is
            // "D:\Apps\Web\", LastIndexOf finds the trailing backslash, Remove drops it to give
            // "D:\Apps\Web", and appending gives "D:\Apps\Web_ESS\EmployeePhotos", a sibling
            // folder. If the directory contains no backslash, LastIndexOf returns -1 and Remove
            // throws ArgumentOutOfRangeException.
            string EmpPhotoPath = AppDomain.CurrentDomain.BaseDirectory.Remove(AppDomain.CurrentDomain.BaseDirectory.LastIndexOf(@"\")) + @"_ESS\EmployeePhotos";
            // This path and the document path are appended straight after BaseDirectory, so they
            // depend on it ending with a separator, for example "D:\Apps\Web\Employee Photos\".
            string qry = "Update MasterSettings Set EmployeePhotoRepository='" + EscapeSqlValue(AppDomain.CurrentDomain.BaseDirectory) + @"Employee Photos\',";
            qry += "EmployeePhotoRepositoryESS='" + EscapeSqlValue(EmpPhotoPath) + "',";
            qry += "EmployeeDocumentRepository='" + EscapeSqlValue(AppDomain.CurrentDomain.BaseDirectory) + @"EmployeesDocuments'";
            eTime_ExecuteNonQuery(qry);
        }
        /// <summary>
        /// Recomputes only the ESS photo path, exactly as in UpdatePhotoAndDocRepositary, and again
        /// updates every MasterSettings row.
        /// </summary>
        public void UpdatePhoto_ESS()
        {
            string EmpPhotoPath = AppDomain.CurrentDomain.BaseDirectory.Remove(AppDomain.CurrentDomain.BaseDirectory.LastIndexOf(@"\")) + @"_ESS\EmployeePhotos";
            string qry = "Update MasterSettings Set EmployeePhotoRepositoryESS='" + EscapeSqlValue(EmpPhotoPath) + "'";
            eTime_ExecuteNonQuery(qry);
        }
        
        /// <summary>
        /// Maps the first active row with this EmployeeCode onto a Staff; with no match the Staff
        /// is returned unfilled. CategoryId, CompanyId and DepartmentId become AttSettingId,
        /// BranchId and DivisionId through Convert.ToInt16. These columns and the four dates below
        /// must be non-null, because Convert throws InvalidCastException on DBNull, and values
        /// outside the Int16 range throw OverflowException.
        /// </summary>
        public Staff GetEmployeeDetailsByEmployeeCode(string EmployeeCode)
        {
            Staff St = new Staff();
            string qry = string.Empty;
            qry = "select * from Employees where EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "' and RecordStatus=1";
            DataTable BTab = eTime_ReturnDataTable(qry);
            if (BTab.Rows.Count > 0)
            {
                DataRow dr = BTab.Rows[0];
                St.BloodGroup = dr["BloodGroup"].ToString();
                St.AttSettingId = Convert.ToInt16(dr["CategoryId"]);
                St.BranchId = Convert.ToInt16(dr["CompanyId"]);
                // Nullable integer columns fall back to 0 here and for IsRecieveNotification and
                // ShiftGroupId.
                St.ShiftRotationMasterId = (dr["ShiftRotationMasterId"] != DBNull.Value) ? Convert.ToInt16(dr["ShiftRotationMasterId"]) : 0;
                St.ContactNo = dr["ContactNo"].ToString();
                St.DivisionId = Convert.ToInt16(dr["DepartmentId"]);
                St.IsRecieveNotification = (dr["IsRecieveNotification"] != DBNull.Value) ? Convert.ToInt16(dr["IsRecieveNotification"]) : 0;
                // A NULL ReportTo becomes ",0," so callers always get a comma-wrapped list shape,
                // never an empty string.
                St.ReportTo = dr["ReportTo"] == DBNull.Value ? ",0," : Convert.ToString(dr["ReportTo"]);
                St.Designation = dr["Designation"].ToString();
                // Dates are normalised to "yyyy-MM-dd" text, so a stored 5 March 1990 becomes
                // "1990-03-05".
                St.DOB = Convert.ToDateTime(dr["DOB"]).ToString("yyyy-MM-dd");
                St.DOC = Convert.ToDateTime(dr["DOC"]).ToString("yyyy-MM-dd");
                St.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd");
                St.DOR = Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd");
                St.Email = dr["Email"].ToString();
                St.StaffCode = dr["EmployeeCode"].ToString();
                St.LoginName = dr["LoginName"].ToString();
                // The stored password is passed to CommonFunction.Decrypt only when its text is
                // non-empty; a NULL column also yields "" through ToString and skips decryption.
                St.LoginPassword = dr["LoginPassword"].ToString()!=""?CommonFunction.Decrypt(dr["LoginPassword"].ToString()):"";
                St.EmployeeCodeInDevice = dr["EmployeeCodeInDevice"].ToString();
                St.EmployeeDeviceGroup = dr["EmployeeDeviceGroup"].ToString();
                St.EmployeeDevicePassword = dr["EmployeeDevicePassword"].ToString();
                St.StaffId = Convert.ToInt32(dr["EmployeeId"]);
                St.StaffName = dr["EmployeeName"].ToString();
                St.EmployeeRFIDNumber = dr["EmployeeRFIDNumber"].ToString();
                St.EmployementType = dr["EmployementType"].ToString();
                St.FatherName = dr["FatherName"].ToString();
                St.Gender = dr["Gender"].ToString();
                St.MotherName = dr["MotherName"].ToString();
                St.Nomenee1 = dr["Nomenee1"].ToString();
                St.Nomenee2 = dr["Nomenee2"].ToString();
                St.PermanentAddress = dr["PermanentAddress"].ToString();
                St.PlaceOfBirth = dr["PlaceOfBirth"].ToString();
                St.Remarks = dr["Remarks"].ToString();
                St.ResidentialAddress = dr["ResidentialAddress"].ToString();
                St.Status = dr["Status"].ToString();
                St.Team = dr["Team"].ToString();
                St.Grade = dr["Grade"].ToString();
                St.WorkPlace = dr["WorkPlace"].ToString();
                // A NULL ShiftType defaults to the literal "Single Shift in a Day" rather than an
                // empty string.
                St.ShiftType = dr["ShiftType"]==DBNull.Value?"Single Shift in a Day": dr["ShiftType"].ToString();
                St.OfficialPhone = dr["OfficialPhone"]==DBNull.Value?"":dr["OfficialPhone"].ToString();
                St.ExtensionNo = dr["ExtensionNo"]==DBNull.Value?"":dr["ExtensionNo"].ToString();
                St.OfficialMobile = dr["OfficialMobile"]==DBNull.Value?"":dr["OfficialMobile"].ToString();
                St.PersonaleMailID = dr["PersonaleMailID"]==DBNull.Value?"":dr["PersonaleMailID"].ToString();
                St.ShiftGroupId = (dr["ShiftGroupId"] != DBNull.Value) ? Convert.ToInt16(dr["ShiftGroupId"]) : 0;
                // The UIDNo, PANNo and VoterIdNo columns are mapped onto properties with different
                // names.
                St.AadharNumber = dr["UIDNo"]==DBNull.Value?"":dr["UIDNo"].ToString();
                St.PANNumber = dr["PANNo"]==DBNull.Value?"":dr["PANNo"].ToString();
                St.VoterIdCardNo = dr["VoterIdNo"]==DBNull.Value?"":dr["VoterIdNo"].ToString();
                // A NULL LeaveCreditFromDate becomes the fixed text "1900-01-01"; otherwise it is
                // formatted like the other dates.
                St.LeaveCreditFromDate = dr["LeaveCreditFromDate"]==DBNull.Value?"1900-01-01":Convert.ToDateTime(dr["LeaveCreditFromDate"]).ToString("yyyy-MM-dd");
            }
            BTab.Dispose();
            return St;
        }
        /// <summary>
        /// Loads one Locations row by its id compared as quoted text, with no RecordStatus filter.
        /// LocationId is read through Convert.ToInt16, and every other column falls back to "" on
        /// NULL except Radius, which falls back to "0".
        /// </summary>
        public Location GetLocationDetailsByLocationId(string LocationId)
        {
            Location Loc = new Location();
            string qry = "";
            qry = "select * from Locations where LocationId='" + EscapeSqlValue(LocationId) + "'";
            DataTable BTab = eTime_ReturnDataTable(qry);
            if (BTab.Rows.Count > 0)
            {
                DataRow dr = BTab.Rows[0];
                Loc.LocationId = Convert.ToInt16(dr["LocationId"]);
                Loc.LocationName = dr["LocationName"] == DBNull.Value ? "" : Convert.ToString(dr["LocationName"]);
                Loc.LocationCode = dr["LocationCode"] == DBNull.Value ? "" : Convert.ToString(dr["LocationCode"]);
                Loc.LocationLattitude = dr["LocationLattitude"] == DBNull.Value ? "" : Convert.ToString(dr["LocationLattitude"]);
                Loc.LocationLongitude = dr["LocationLongitude"] == DBNull.Value ? "" : Convert.ToString(dr["LocationLongitude"]);
                Loc.Radius = dr["Radius"] == DBNull.Value ? "0" : Convert.ToString(dr["Radius"]);
                Loc.eMail = dr["eMail"] == DBNull.Value ? "" : Convert.ToString(dr["eMail"]);
                Loc.LocationFullAddress = dr["LocationFullAddress"] == DBNull.Value ? "" : Convert.ToString(dr["LocationFullAddress"]);
            }
            BTab.Dispose();
            return Loc;
        }
        /// <summary>
        /// Same mapping as GetEmployeeDetailsByEmployeeCode, but keyed on EmployeeCodeInDevice. The
        /// differences are NULL defaults of "Male" for Gender and "0" for EmployeeDeviceGroup, and
        /// LeaveCreditFromDate is not read, so it keeps the Staff default. The id columns and the
        /// four dates still must be non-null.
        /// </summary>
        public Staff GetEmployeeDetailsByEmployeeCodeInDevice(string EmployeeCodeInDevice)
        {
            Staff St = new Staff();
            string qry = string.Empty;
            qry = "select * from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and RecordStatus=1";
            DataTable BTab = eTime_ReturnDataTable(qry);
            if (BTab.Rows.Count > 0)
            {
                DataRow dr = BTab.Rows[0];
                St.BloodGroup = dr["BloodGroup"] == DBNull.Value ? "" : dr["BloodGroup"].ToString();
                St.AttSettingId = Convert.ToInt16(dr["CategoryId"]);
                St.BranchId = Convert.ToInt16(dr["CompanyId"]);
                St.ShiftRotationMasterId = (dr["ShiftRotationMasterId"] != DBNull.Value) ? Convert.ToInt16(dr["ShiftRotationMasterId"]) : 0;
                St.ContactNo = dr["ContactNo"] == DBNull.Value ? "" : dr["ContactNo"].ToString();
                St.DivisionId = Convert.ToInt16(dr["DepartmentId"]);
                St.IsRecieveNotification = (dr["IsRecieveNotification"] != DBNull.Value) ? Convert.ToInt16(dr["IsRecieveNotification"]) : 0;
                St.ReportTo = dr["ReportTo"] == DBNull.Value ? ",0," : Convert.ToString(dr["ReportTo"]);
                St.Designation = dr["Designation"].ToString();
                St.DOB = Convert.ToDateTime(dr["DOB"]).ToString("yyyy-MM-dd");
                St.DOC = Convert.ToDateTime(dr["DOC"]).ToString("yyyy-MM-dd");
                St.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd");
                St.DOR = Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd");
                St.Email = dr["Email"] == DBNull.Value ? "" : dr["Email"].ToString();
                St.StaffCode = dr["EmployeeCode"] == DBNull.Value ? "" : dr["EmployeeCode"].ToString();
                St.LoginName = dr["LoginName"] == DBNull.Value ? "" : dr["LoginName"].ToString();
                St.LoginPassword = dr["LoginPassword"].ToString() != "" ? CommonFunction.Decrypt(dr["LoginPassword"].ToString()) : "";
                St.EmployeeCodeInDevice = dr["EmployeeCodeInDevice"] == DBNull.Value ? "" : dr["EmployeeCodeInDevice"].ToString();
                St.EmployeeDeviceGroup = dr["EmployeeDeviceGroup"] == DBNull.Value ? "0" : dr["EmployeeDeviceGroup"].ToString();
                St.EmployeeDevicePassword = dr["EmployeeDevicePassword"].ToString();
                St.StaffId = Convert.ToInt32(dr["EmployeeId"]);
                St.StaffName = dr["EmployeeName"] == DBNull.Value ? "" : dr["EmployeeName"].ToString();
                St.EmployeeRFIDNumber = dr["EmployeeRFIDNumber"] == DBNull.Value ? "" : dr["EmployeeRFIDNumber"].ToString();
                St.EmployementType = dr["EmployementType"].ToString();
                St.FatherName = dr["FatherName"] == DBNull.Value ? "" : dr["FatherName"].ToString();
                St.Gender = dr["Gender"] == DBNull.Value ? "Male" : dr["Gender"].ToString();
                St.MotherName = dr["MotherName"] == DBNull.Value ? "" : dr["MotherName"].ToString();
                St.Nomenee1 = dr["Nomenee1"] == DBNull.Value ? "" : dr["Nomenee1"].ToString();
                St.Nomenee2 = dr["Nomenee2"] == DBNull.Value ? "" : dr["Nomenee2"].ToString();
                St.PermanentAddress = dr["PermanentAddress"] == DBNull.Value ? "" : dr["PermanentAddress"].ToString();
                St.PlaceOfBirth = dr["PlaceOfBirth"] == DBNull.Value ? "" : dr["PlaceOfBirth"].ToString();
                St.Remarks = dr["Remarks"] == DBNull.Value ? "" : dr["Remarks"].ToString();
                St.ResidentialAddress = dr["ResidentialAddress"] == DBNull.Value ? "" : dr["ResidentialAddress"].ToString();
                St.Status = dr["Status"].ToString();
                St.Team = dr["Team"].ToString();
                St.Grade = dr["Grade"].ToString();
                St.WorkPlace = dr["WorkPlace"] == DBNull.Value ? "" : dr["WorkPlace"].ToString();
                St.ShiftType = dr["ShiftType"] == DBNull.Value ? "Single Shift in a Day" : dr["ShiftType"].ToString();
                St.OfficialPhone = dr["OfficialPhone"] == DBNull.Value ? "" : dr["OfficialPhone"].ToString();
                St.ExtensionNo = dr["ExtensionNo"] == DBNull.Value ? "" : dr["ExtensionNo"].ToString();
                St.OfficialMobile = dr["OfficialMobile"] == DBNull.Value ? "" : dr["OfficialMobile"].ToString();
                St.PersonaleMailID = dr["PersonaleMailID"] == DBNull.Value ? "" : dr["PersonaleMailID"].ToString();
                St.ShiftGroupId = (dr["ShiftGroupId"] != DBNull.Value) ? Convert.ToInt16(dr["ShiftGroupId"]) : 0;
                St.AadharNumber = dr["UIDNo"] == DBNull.Value ? "" : dr["UIDNo"].ToString();
                St.PANNumber = dr["PANNo"] == DBNull.Value ? "" : dr["PANNo"].ToString();
                St.VoterIdCardNo = dr["VoterIdNo"] == DBNull.Value ? "" : dr["VoterIdNo"].ToString();
            }
            BTab.Dispose();
            return St;
        }
        /// <summary>
        /// Aggregates every EmployeesBio row for a device code into one object, with no
        /// RecordStatus filter. Password, CardNumber, Privilege and QRCode are overwritten only by
        /// non-blank values, so the last non-blank value in row order wins. RFIDIssuedNoOfTimes is
        /// overwritten by every row, taking 1 when NULL.
        /// </summary>
        public EmployeeBioDetails GetEmployeeBioDetailsByEmployeeId(string EmployeeCodeInDevice)
        {
            EmployeeBioDetails Ebdt = new EmployeeBioDetails();
            string qry = string.Empty;
            qry = "select * from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            DataTable BTab = eTime_ReturnDataTable(qry);
            // Counts rows whose BioId is not "-1", so the IsFP flags record how many such rows
            // exist, not which row or finger each came from.
            int i = 0;
            foreach (DataRow dr in BTab.Rows)
            {
                if (dr["BioPassword"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["BioPassword"].ToString()))
                {
                    Ebdt.Password = dr["BioPassword"].ToString();
                }
                if (dr["CardNumber"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["CardNumber"].ToString()))
                {
                    Ebdt.CardNumber = dr["CardNumber"].ToString();
                }
                Ebdt.RFIDIssuedNoOfTimes = (dr["RFIDIssuedNoOfTimes"] != DBNull.Value) ? Convert.ToInt16(dr["RFIDIssuedNoOfTimes"]) : 1;
                if (dr["Privilege"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["Privilege"].ToString()))
                {
                    // The DBNull test inside the ternary repeats the enclosing if, so this branch
                    // always takes Convert.ToInt16.
                    Ebdt.Privilege = (dr["Privilege"] != DBNull.Value) ? Convert.ToInt16(dr["Privilege"]) : 0;
                }
                if (dr["QRCode"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["QRCode"].ToString()))
                {
                    Ebdt.QRCode = dr["QRCode"] == DBNull.Value ? "" : dr["QRCode"].ToString();
                }
                // Example: rows with BioId 5, -1 and 7 set IsFP1 for the first row, skip the
                // second, and set IsFP2 for the third. Once more than ten qualifying rows exist, i
                // keeps rising but no further flag is set.
                if (dr["BioId"].ToString() != "-1")
                {
                    i = i + 1;
                    if (i == 1)
                    {
                        Ebdt.IsFP1 = true;
                    }
                    if (i == 2)
                    {
                        Ebdt.IsFP2 = true;
                    }
                    if (i == 3)
                    {
                        Ebdt.IsFP3 = true;
                    }
                    if (i == 4)
                    {
                        Ebdt.IsFP4 = true;
                    }
                    if (i == 5)
                    {
                        Ebdt.IsFP5 = true;
                    }
                    if (i == 6)
                    {
                        Ebdt.IsFP6 = true;
                    }
                    if (i == 7)
                    {
                        Ebdt.IsFP7 = true;
                    }
                    if (i == 8)
                    {
                        Ebdt.IsFP8 = true;
                    }
                    if (i == 9)
                    {
                        Ebdt.IsFP9 = true;
                    }
                    if (i == 10)
                    {
                        Ebdt.IsFP10 = true;
                    }
                }
            }
            BTab.Dispose();
            return Ebdt;
        }
        /// <summary>
        /// Returns the first CardNumber, in table order, that is non-blank and not "0" after
        /// trimming. The value is returned untrimmed, and "" is returned when no row qualifies.
        /// </summary>
        public string GetRFIDByEmployeeCodeInDevice(string EmployeeCodeInDevice)
        {
            string qry = "Select CardNumber from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and CardNumber is not null";
            DataTable Btab = new DataTable();
            eTime_FillDataTable(qry, "", Btab, "");
            foreach (DataRow dr in Btab.Rows)
            {
                if (dr["CardNumber"] != DBNull.Value && !string.IsNullOrWhiteSpace(dr["CardNumber"].ToString()) && dr["CardNumber"].ToString().Trim() != "0")
                {
                    return dr["CardNumber"].ToString();
                }
            }
            return "";
        }
        /// <summary>
        /// Filters by both device code and DeviceId and returns whatever eTime_ExecuteScalarStr
        /// yields for the first column of the first row.
        /// </summary>
        public string GetRFIDByEmployeeCodeInDeviceByDeviceId(string EmployeeCodeInDevice, string DeviceId)
        {
            string qry = "Select CardNumber from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and DeviceId='" + EscapeSqlValue(DeviceId) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        public string GetBioPasswordByEmployeeCodeInDeviceByDeviceId(string EmployeeCodeInDevice, string DeviceId)
        {
            string qry = "Select BioPassword from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and DeviceId='" + EscapeSqlValue(DeviceId) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        /// <summary>
        /// Runs two independent TOP 1 queries, so the card number and the password can come from
        /// different EmployeesBio rows. Neither query has ORDER BY, so which qualifying row SQL
        /// Server returns is not fixed. Empty-string and NULL values are excluded in SQL.
        /// </summary>
        public void GetCardNumberAndBioPasswordByEmployeeCodeInDevicestring(string EmployeeCodeInDevice, ref string CardNumber, ref string BioPassword)
        {
            string qry = "SELECT TOP 1 CardNumber FROM EmployeesBio WHERE EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and (CardNumber<>'' and CardNumber is not null)";
            CardNumber = eTime_ExecuteScalarStr(qry);
            qry = "SELECT TOP 1 BioPassword FROM EmployeesBio WHERE EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and (BioPassword<>'' and BioPassword is not null)";
            BioPassword = eTime_ExecuteScalarStr(qry);
        }
        /// <summary>
        /// Wraps the query text held in vw_Employees as a derived table named a and filters it by
        /// the integer id. Only the first row is read, and the id columns and DOJ/DOR must be
        /// non-null for the conversions to succeed.
        /// </summary>
        public EmployeeAllDetails GetEmployeeInnerJoinDetailsByEmployeeId(int EmployeeId)
        {
            EmployeeAllDetails EAD = new EmployeeAllDetails();
            string qry = string.Empty;
            qry = "select * from (" + vw_Employees + ") a where EmployeeId=" + EmployeeId.ToString();
            DataTable BTab = eTime_ReturnDataTable(qry);
            if (BTab.Rows.Count > 0)
            {
                DataRow dr = BTab.Rows[0];
                EAD.CategoryId = Convert.ToInt16(dr["CategoryId"]);
                EAD.CompanyId = Convert.ToInt16(dr["CompanyId"]);
                EAD.DepartmentId = Convert.ToInt16(dr["DepartmentId"]);
                EAD.Designation = dr["Designation"].ToString();
                EAD.EmployeeCode = dr["EmployeeCode"].ToString();
                EAD.EmployeeCodeInDevice = dr["EmployeeCodeInDevice"].ToString();
                EAD.EmployeeId = Convert.ToInt32(dr["EmployeeId"]);
                EAD.EmployeeName = dr["EmployeeName"].ToString();
                EAD.EmployementType = dr["EmployementType"].ToString();
                EAD.Gender = dr["Gender"].ToString();
                EAD.Status = dr["Status"].ToString();
                EAD.Team = dr["Team"].ToString();
                EAD.Grade = dr["Grade"].ToString();
                EAD.CategorySName = dr["CategorySName"].ToString();
                EAD.CompanyFName = dr["CompanyFName"].ToString();
                EAD.CompanySName = dr["CompanySName"].ToString();
                EAD.DepartmentSName = dr["DepartmentSName"].ToString();
                EAD.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("yyyy-MM-dd");
                EAD.DOR = Convert.ToDateTime(dr["DOR"]).ToString("yyyy-MM-dd");
            }
            BTab.Dispose();
            return EAD;
        }
        public string GetEmployeeCodeByEmployeeId(string EmployeeId)
        {
            string qry = "select EmployeeCode from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        public string GetEmployeeCodeByEmployeeCodeInDevice(string EmployeeCodeInDevice)
        {
            string qry = "select EmployeeCode from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        /// <summary>
        /// Returns "Name(Code)", for example "N(E01)". Under SQL Server's default NULL handling, a
        /// NULL name or code makes the whole expression NULL.
        /// </summary>
        public string GetEmployeeCodeWithNameByEmployeeId(string EmployeeId)
        {
            string qry = "select EmployeeName+'('+EmployeeCode+')' from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        public string GetEmployeeCodeInDeviceByEmployeeId(string EmployeeId)
        {
            string qry = "select EmployeeCodeInDevice from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            return eTime_ExecuteScalarStr(qry);
        }
        /// <summary>
        /// The id is compared as quoted text, and the integer conversion is left to
        /// eTime_ExecuteScalarInt.
        /// </summary>
        public int GetCompanyIdByEmployeeId(string EmployeeId)
        {
            string qry = "select CompanyId from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            return eTime_ExecuteScalarInt(qry);
        }
        /// <summary>
        /// Returns "Name-Code", unlike the parenthesised form above. CloudAccountName is forwarded
        /// unchanged to the scalar helper.
        /// </summary>
        public string GetEmployeeNameByEmployeeId(string EmployeeId, string CloudAccountName = "")
        {
            string qry = "select EmployeeName+'-'+EmployeeCode from Employees where EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            return eTime_ExecuteScalarStr(qry, CloudAccountName);
        }
        public string GetEmployeeNameByEMail(string EMail, string CloudAccountName = "")
        {
            string qry = "select EmployeeName from Employees where EMail='" + EscapeSqlValue(EMail) + "'";
            return eTime_ExecuteScalarStr(qry, CloudAccountName);
        }
        /// <summary>
        /// Turns a comma-separated id list into a quoted, comma-terminated code list. For input
        /// "3,7" the query uses IN ('3','7'), and the result looks like "'E03','E07',", including
        /// the trailing comma. Row order is whatever the query returns, and an empty result gives
        /// "".
        /// </summary>
        public string GetEmployeeCodesByEmployeeIds(string ReportingEmployeesIds)
        {
            string qry = "";
            DataTable bt = new DataTable();
            string strSql = "select EmployeeCode from Employees where EmployeeId in (" + SqlTextList(ReportingEmployeesIds) + ")";
            eTime_FillDataTable(strSql, "", bt, "");
            foreach (DataRow dr in bt.Rows)
            {
                qry = qry + "'" + dr["EmployeeCode"].ToString() + "',";
            }
            return qry;
        }
        /// <summary>
        /// Same as GetEmployeeCodesByEmployeeIds, but without quotes around each code, for example
        /// "E03,E07,".
        /// </summary>
        public string GetEmployeeCodesByEmployeeIdsWithoutQuotes(string ReportingEmployeesIds)
        {
            string qry = "";
            DataTable bt = new DataTable();
            string strSql = "select EmployeeCode from Employees where EmployeeId in (" + SqlTextList(ReportingEmployeesIds) + ")";
            eTime_FillDataTable(strSql, "", bt, "");
            foreach (DataRow dr in bt.Rows)
            {
                qry = qry + dr["EmployeeCode"].ToString() + ",";
            }
            return qry;
        }
        /// <summary>
        /// Appends to the caller's existing EmployeeIds value rather than replacing it, adding each
        /// active id followed by a comma. A non-empty filterExpression is inserted as raw SQL after
        /// "and", so it must be a complete boolean expression over Employees columns.
        /// </summary>
        public void GetEmployeeIds(string filterExpression, ref string EmployeeIds)
        {
            string qry = string.Empty;
            if (filterExpression != "")
            {
                qry = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and " + filterExpression;
            }
            else
            {
                qry = "select EmployeeId,DepartmentId from Employees where RecordStatus=1";
            }
            DataTable BTab = eTime_ReturnDataTable(qry);
            foreach (DataRow dr in BTab.Rows)
            {
                EmployeeIds = EmployeeIds + dr["EmployeeId"].ToString() + ",";
            }
            BTab.Dispose();
        }
        /// <summary>
        /// Trims the code before the lookup, so a null argument throws NullReferenceException. The
        /// integer from eTime_ExecuteScalarInt is returned as its string form.
        /// </summary>
        public string GetEmployeeIdByEmployeeCode(string EmployeeCode)
        {
            EmployeeCode = EmployeeCode.Trim();
            string qry = string.Empty;
            qry = "select EmployeeId from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            return eTime_ExecuteScalarInt(qry).ToString();
        }
        public string GetEmployeeIdByPANNo(string PANNo)
        {
            PANNo = PANNo.Trim();
            string qry = string.Empty;
            // CHARINDEX(PANNo, input) > 0 matches rows whose stored PANNo occurs anywhere inside
            // the supplied text. For example, a stored ten-character value matches an input that
            // contains it with extra text around it. The len(PANNo)=10 test keeps short stored
            // values from matching as fragments.
            qry = "SELECT EmployeeId FROM Employees WHERE CHARINDEX( PANNo,'"+EscapeSqlValue(PANNo)+"') > 0 and len(PANNo)=10 and RecordStatus=1";
            return eTime_ExecuteScalarInt(qry).ToString();
        }
        /// <summary>
        /// Order matters: the active row is first marked Resigned with its DOR and reason, then a
        /// transfer log is added only when ResignationReasonId is 1, and finally
        /// DeleteEmployeeFromDevice is called with the code and true. The reason id is inserted as
        /// an integer.
        /// </summary>
        public void ResignedEmployee(string EmployeeCode, string EmployeeId, string DOR, int ResignationReasonId, string TransferDate)
        {
            string qry = string.Empty;
            qry = "Update Employees set Status='Resigned',DOR='" + EscapeSqlValue(DOR) + "',ResignationReasonId="+ResignationReasonId.ToString()+" where RecordStatus=1 and EmployeeId='" + EscapeSqlValue(EmployeeId) + "'";
            eTime_ExecuteNonQuery(qry);
            if (ResignationReasonId == 1)
            {
                AddEntityTransferLog(EmployeeCode, TransferDate);
            }
            DeleteEmployeeFromDevice(EmployeeCode, true);
        }
        /// <summary>
        /// When the IsValidateEmpcodeByLocation setting is true, the location code is first
        /// resolved to a LocationId. Employees.Location is then compared with that number, so the
        /// code must exist at that location. When the setting is false, location is ignored.
        /// </summary>
        public int GetEmployeeIdByEmployeeCodeLocation(string EmployeeCode, string Location)
        {
            string qry = string.Empty;
            int LocationId = 0;
            SettingsDAL sDal = new SettingsDAL();
            if (sDal.GetSettingsScalerBool("mastersettings", "IsValidateEmpcodeByLocation"))
            {
                qry = "select LocationId from Locations where LocationCode='" + EscapeSqlValue(Location) + "'";
                LocationId = eTime_ExecuteScalarInt(qry);
                qry = "select EmployeeId from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "' and Location=" + LocationId.ToString();
            }
            else
            {
                qry = "select EmployeeId from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            }
            return eTime_ExecuteScalarInt(qry);
        }
        /// <summary>
        /// AccountName is forwarded to eTime_ExecuteScalarInt, and the integer result is returned
        /// as a string.
        /// </summary>
        public string GetEmployeeIdByEmployeeCodeInDevice(string EmployeeCodeInDevice, string AccountName = "")
        {
            string qry = string.Empty;
            qry = "select EmployeeId from Employees where RecordStatus=1 and EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            return eTime_ExecuteScalarInt(qry, AccountName).ToString();
        }
        public string GetEmployeeNameByEmployeeCode(string EmployeeCode, string AccountName = "")
        {
            string qry = string.Empty;
            qry = "select EmployeeName from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            return eTime_ExecuteScalarStr(qry, AccountName);
        }
        /// <summary>
        /// Returns the Location column of the active employee as text. It is compared with a
        /// numeric LocationId in GetEmployeeIdByEmployeeCodeLocation, so this is the id and not the
        /// code; GetLocationCodeByLocationId converts it.
        /// </summary>
        public string GetLocationByEmployeeCode(string EmployeeCode, string AccountName = "")
        {
            string qry = string.Empty;
            qry = "select Location from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            return eTime_ExecuteScalarStr(qry, AccountName);
        }
        public string GetLocationCodeByLocationId(string LocationId, string AccountName = "")
        {
            string qry = string.Empty;
            qry = "select LocationCode from Locations where LocationId='" + EscapeSqlValue(LocationId) + "'";
            return eTime_ExecuteScalarStr(qry, AccountName);
        }
        /// <summary>
        /// Handles the no-match and NULL cases here rather than in the helper: both null (no row)
        /// and DBNull give "".
        /// </summary>
        public string GetEmployeeNameByEmployeeCodeInDevice(string EmployeeCodeInDevice)
        {
            string qry = string.Empty;
            string EName = "";
            qry = "select EmployeeName from Employees where RecordStatus=1 and EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            object oj = eTime_ExecuteScalar(qry);
            if (oj == null || oj == DBNull.Value)
            {
                EName = "";
            }
            else
            {
                EName = Convert.ToString(oj);
            }
            return EName;
        }
        /// <summary>
        /// Returns 0 when no active row matches or the id is NULL; otherwise the id is converted
        /// with Convert.ToInt32.
        /// </summary>
        public int GetEmployeeIdByEmployeeCodeReportingManager(string EmployeeCode)
        {
            string qry = string.Empty;
            int MangerId = 0;
            qry = "select EmployeeId from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            object oj = eTime_ExecuteScalar(qry);
            if (oj == null || oj == DBNull.Value)
            {
                MangerId = 0;
            }
            else
            {
                MangerId = Convert.ToInt32(oj);
            }
            return MangerId;
        }
        /// <summary>
        /// Maps no row and NULL to "" in the same way as GetEmployeeNameByEmployeeCodeInDevice.
        /// </summary>
        public string GetEmployeeCodeInDeviceByEmployeeCode(string EmployeeCode)
        {
            string qry = string.Empty;
            string EmployeeCodeInDevice = "";
            qry = "select EmployeeCodeInDevice from Employees where RecordStatus=1 and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            object oj = eTime_ExecuteScalar(qry);
            if (oj == null || oj == DBNull.Value)
            {
                EmployeeCodeInDevice = "";
            }
            else
            {
                EmployeeCodeInDevice = Convert.ToString(oj);
            }
            return EmployeeCodeInDevice;
        }
        /// <summary>
        /// Converts "3,7" into "'3','7'" by splitting on commas and escaping and quoting each
        /// piece. No trimming is done, so "3, 7" gives "'3',' 7'", and a trailing comma adds an
        /// empty "''" item. A null input returns null.
        /// </summary>
        private static string SqlTextList(string values)
        {
            if (values == null)
            {
                return null;
            }
            return string.Join(",", values.Split(',').Select(v => "'" + EscapeSqlValue(v) + "'"));
        }

    }
}

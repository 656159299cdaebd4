/*
 * Copies employee records from an external database named in the employee-sync settings into the
 * local employee tables, and creates any missing companies, departments, locations and
 * designations on the way. The method loads the settings and stops if sync is disabled. A MySQL
 * source is handed off to a separate method. For SQL Server it reads the mapped employee table,
 * plus any optional lookup tables, into memory over OLE DB. It then loads the local master tables
 * as caches and adds or updates one employee per source row. Last, it stamps the last-run time in
 * both the database and the in-memory service settings, and it raises IsDownloadLogsRunning while
 * it works.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using eTimeMate;
using ralroNor;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using System.Windows.Forms;
using System.Net.Mail;
using Renci.SshNet;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        #region OtherMethods

        /// <summary>
        /// Runs one sync pass. A failure in most steps is logged, not thrown, and the last-run
        /// stamp is still written afterwards.
        /// </summary>
        private void Process_EmployeeSynchronization()
        {
            Writelog("Process_EmployeeSynchronization Started" + Environment.NewLine);
            // Raised for the length of the run and lowered at the end of the method, so other code
            // that reads this flag can see a sync is in progress.
            IsDownloadLogsRunning = true;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            EmployeeSynchronization objEmployeeSynchronization = objSettingsDAL.LoadEmployeeSynchronization();
            // When sync is disabled, nothing is read or written except the running flag.
            if (objEmployeeSynchronization.IsEmployeeSyncEnabled)
            {
                string ConnectionString = "";
                // The server type and authentication type are matched as exact strings. For any
                // other value the connection string stays empty, so opening the connection fails
                // and the outer catch logs it.
                if (objEmployeeSynchronization.ServerType == "SQL Server")
                {
                    switch (objEmployeeSynchronization.AuthenTicationType)
                    {
                        case "Windows Authentication":
                            // Connect Timeout=0 asks the provider to wait with no time limit
                            // instead of failing after a set time.
                            ConnectionString = "Provider=SQLOLEDB;Data Source=" + objEmployeeSynchronization.DatabaseServer + ";Initial Catalog=" + objEmployeeSynchronization.DatabaseName + ";Integrated Security=SSPI;Connect Timeout=0;Max Pool Size=1000;";
                            break;
                        case "SQL Server Authentication":
                            ConnectionString = "Provider=SQLOLEDB;Data Source=" + objEmployeeSynchronization.DatabaseServer + ";Initial Catalog=" + objEmployeeSynchronization.DatabaseName + ";User ID=" + objEmployeeSynchronization.SQLUserName + ";Password=" + objEmployeeSynchronization.SQLPassword + ";Connect Timeout=0;Max Pool Size=1000;";
                            break;
                    }
                }
                else if (objEmployeeSynchronization.ServerType == "MY SQL")
                {
                    // The MySQL path does the whole sync itself. The early return skips the
                    // connection logging and the last-run update below.
                    Process_EmployeeSynchronization_MySQL();
                    return;
                }
                // The check for an empty password is needed because string.Replace throws when the
                // old value is empty. Otherwise every copy of the password in the logged string
                // becomes asterisks.
                var connectionStringForLog = string.IsNullOrEmpty(objEmployeeSynchronization.SQLPassword) ? ConnectionString : ConnectionString.Replace(objEmployeeSynchronization.SQLPassword, "*****");
                Writelog("ConnectionString-->" + connectionStringForLog + Environment.NewLine);

                string strSql = string.Empty;
                try
                {
                    // With no mapped employee table, no rows are read. Control falls through to
                    // the last-run update, so an empty run is still stamped as done.
                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedEmployeeTableName))
                    {
                        // The connection is used only to read the source tables. It is closed
                        // before any local lookups or writes begin.
                        using (System.Data.OleDb.OleDbConnection OleConnection = new System.Data.OleDb.OleDbConnection(ConnectionString))
                        {
                            OleConnection.Open();

                            DataTable dt = new DataTable();
                            strSql = "SELECT * FROM " + objEmployeeSynchronization.MappedEmployeeTableName;
                            System.Data.OleDb.OleDbCommand oleCommand = new System.Data.OleDb.OleDbCommand(strSql, OleConnection);
                            // A CommandTimeout of 0 lets the query run with no time limit, so
                            // large source tables are not cut short.
                            oleCommand.CommandTimeout = 0;
                            System.Data.OleDb.OleDbDataAdapter oleAdapter = new System.Data.OleDb.OleDbDataAdapter(oleCommand);
                            oleAdapter.Fill(dt);

                            DataTable dtCompanies = new DataTable();
                            var isCompanyCodeUsed = false;
                            // Each lookup table is optional. Its flag records whether the employee
                            // column holds an id that must be translated into a code through that
                            // table, or holds the code itself.
                            if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedCompanyTableName))
                            {
                                isCompanyCodeUsed = true;
                                strSql = "SELECT * FROM " + objEmployeeSynchronization.MappedCompanyTableName;
                                oleCommand = new System.Data.OleDb.OleDbCommand(strSql, OleConnection);
                                oleCommand.CommandTimeout = 0;
                                oleAdapter = new System.Data.OleDb.OleDbDataAdapter(oleCommand);
                                oleAdapter.Fill(dtCompanies);
                            }

                            DataTable dtDepartments = new DataTable();
                            var isDepartmentCodeUsed = false;
                            if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDepartmentTableName))
                            {
                                isDepartmentCodeUsed = true;
                                strSql = "SELECT * FROM " + objEmployeeSynchronization.MappedDepartmentTableName;
                                oleCommand = new System.Data.OleDb.OleDbCommand(strSql, OleConnection);
                                oleCommand.CommandTimeout = 0;
                                oleAdapter = new System.Data.OleDb.OleDbDataAdapter(oleCommand);
                                oleAdapter.Fill(dtDepartments);
                            }

                            DataTable dtLocations = new DataTable();
                            var isLocationCodeUsed = false;
                            if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedLocationTableName))
                            {
                                isLocationCodeUsed = true;
                                strSql = "SELECT * FROM " + objEmployeeSynchronization.MappedLocationTableName;
                                oleCommand = new System.Data.OleDb.OleDbCommand(strSql, OleConnection);
                                oleCommand.CommandTimeout = 0;
                                oleAdapter = new System.Data.OleDb.OleDbDataAdapter(oleCommand);
                                oleAdapter.Fill(dtLocations);
                            }

                            // The employee and lookup data are now fully in memory, so the source
                            // connection can close before the slower per-employee work starts.
                            oleAdapter.Dispose();
                            oleCommand.Dispose();
                            OleConnection.Close();

                            // These local master tables act as in-memory caches for the loop. When
                            // the loop inserts a new company, department, location or designation,
                            // it also appends a row here, so later employees with the same code
                            // find it without another insert.
                            DataTable dtAvailableCompanies = new DataTable();
                            strSql = "SELECT * FROM Companies";
                            objSettingsDAL.eTime_FillDataTable(strSql, "", dtAvailableCompanies, "");

                            DataTable dtAvailableDepartments = new DataTable();
                            strSql = "SELECT * FROM Departments";
                            objSettingsDAL.eTime_FillDataTable(strSql, "", dtAvailableDepartments, "");

                            DataTable dtAvailableLocations = new DataTable();
                            strSql = "SELECT * FROM Locations";
                            objSettingsDAL.eTime_FillDataTable(strSql, "", dtAvailableLocations, "");

                            DataTable dtAvailableDesignations = new DataTable();
                            strSql = "SELECT * FROM Designations";
                            objSettingsDAL.eTime_FillDataTable(strSql, "", dtAvailableDesignations, "");

                            Writelog("Total Staff in MapedTable -" + dt.Rows.Count.ToString());

                            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                            // Each source row is handled on its own. A failure inside the
                            // add-or-edit call is logged and the loop goes on, but an exception
                            // earlier in the row ends the loop through the outer catch.
                            foreach (DataRow dr in dt.Rows)
                            {
                                // A null or blank employee code skips the whole row, because the
                                // code is the key used to find an existing employee.
                                var eCode = dr[objEmployeeSynchronization.MappedEmployeeCode] == DBNull.Value ? "" : dr[objEmployeeSynchronization.MappedEmployeeCode].ToString().Trim();
                                Writelog("Started to Check EmployeeCode-->" + eCode);
                                if (!string.IsNullOrWhiteSpace(eCode))
                                {
                                    var eName = "";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedEmployeeName))
                                    {
                                        eName = dr[objEmployeeSynchronization.MappedEmployeeName] == DBNull.Value ? "" : dr[objEmployeeSynchronization.MappedEmployeeName].ToString().Trim();
                                    }
                                    // These fallback values stand in for a missing joining or
                                    // resignation date. The far-future resignation default keeps
                                    // the employee's status at Working.
                                    var DOJ = "1900-01-01";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDOJ))
                                    {
                                        DOJ = dr[objEmployeeSynchronization.MappedDOJ] == DBNull.Value ? "1900-01-01" : dr[objEmployeeSynchronization.MappedDOJ].ToString().Trim();
                                    }
                                    // If the resignation column is not mapped, or is null, the
                                    // far-future default applies.
                                    var DOR = "3000-01-01";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDOR))
                                    {
                                        DOR = dr[objEmployeeSynchronization.MappedDOR] == DBNull.Value ? "3000-01-01" : dr[objEmployeeSynchronization.MappedDOR].ToString().Trim();
                                    }
                                    var companyScode = "";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedCompanyCode))
                                    {
                                        // A null company value falls back to the code "1". If a
                                        // company lookup table is mapped, the value is treated as
                                        // an id and replaced by that company's code. For example,
                                        // a value of 5 that matches a lookup row with code HO
                                        // becomes HO. If no lookup row matches, the raw value is
                                        // kept as the code.
                                        companyScode = dr[objEmployeeSynchronization.MappedCompanyCode] == DBNull.Value ? "1" : dr[objEmployeeSynchronization.MappedCompanyCode].ToString().Trim();
                                        if (isCompanyCodeUsed)
                                        {
                                            // DataTable.Select takes a filter expression, with the
                                            // value in single quotes. FirstOrDefault returns null
                                            // when no row matches, so the untranslated value stays
                                            // in place.
                                            var drs = dtCompanies.Select(objEmployeeSynchronization.MappedCompanyCompanyId + "='" + EscapeSqlValue(companyScode) + "'").FirstOrDefault();
                                            if (drs != null)
                                            {
                                                companyScode = drs[objEmployeeSynchronization.MappedCompanyCompanyCode].ToString().Trim();
                                            }
                                        }
                                    }
                                    var deptScode = "";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDeptCode))
                                    {
                                        // Uses the same rule as company: a null value becomes "1",
                                        // and the department lookup table, when mapped, turns an
                                        // id into a code.
                                        deptScode = dr[objEmployeeSynchronization.MappedDeptCode] == DBNull.Value ? "1" : dr[objEmployeeSynchronization.MappedDeptCode].ToString().Trim();
                                        if (isDepartmentCodeUsed)
                                        {
                                            var drs = dtDepartments.Select(objEmployeeSynchronization.MappedDepartmentDeptId + "='" + EscapeSqlValue(deptScode) + "'").FirstOrDefault();
                                            if (drs != null)
                                            {
                                                deptScode = drs[objEmployeeSynchronization.MappedDepartmentDeptCode].ToString().Trim();
                                            }
                                        }
                                    }
                                    var locationScode = "";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedLocation))
                                    {
                                        // Location follows the company and department rule, except
                                        // the translated value comes from the mapped location
                                        // column of the lookup table.
                                        locationScode = dr[objEmployeeSynchronization.MappedLocation] == DBNull.Value ? "1" : dr[objEmployeeSynchronization.MappedLocation].ToString().Trim();
                                        if (isLocationCodeUsed)
                                        {
                                            var drs = dtLocations.Select(objEmployeeSynchronization.MappedLocationLocationId + "='" + EscapeSqlValue(locationScode) + "'").FirstOrDefault();
                                            if (drs != null)
                                            {
                                                locationScode = drs[objEmployeeSynchronization.MappedLocationLocation].ToString().Trim();
                                            }
                                        }
                                    }
                                    var designationScode = "";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDesignation))
                                    {
                                        // Designation has no lookup table, and a null value gives
                                        // an empty code, which later keeps the designation id at
                                        // 1.
                                        designationScode = dr[objEmployeeSynchronization.MappedDesignation] == DBNull.Value ? "" : dr[objEmployeeSynchronization.MappedDesignation].ToString().Trim();
                                    }

                                    // When gender is unmapped or null, the value stays Male. The
                                    // raw value is reduced to Male or Female when the field record
                                    // is built.
                                    var sexS = "Male";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedGender))
                                    {
                                        sexS = dr[objEmployeeSynchronization.MappedGender] == DBNull.Value ? "Male" : dr[objEmployeeSynchronization.MappedGender].ToString().Trim();
                                    }
                                    // Id 1 is used when no company code is present. Otherwise the
                                    // cache is checked first, then the database, and only then is
                                    // a new company inserted.
                                    var companyId = 1;
                                    if (!string.IsNullOrWhiteSpace(companyScode))
                                    {
                                        // Single quotes are doubled. The same escaped value goes
                                        // into both the DataTable filter and the SQL literals, and
                                        // both use '' for a quote inside a string.
                                        var companyScodeSql = companyScode.Replace("'", "''");
                                        var drs = dtAvailableCompanies.Select("CompanySName='" + companyScodeSql + "'").FirstOrDefault();
                                        if (drs == null)
                                        {
                                            // The database is queried when the cache misses. If
                                            // the query finds the company, its id is used, but the
                                            // cache is not updated.
                                            strSql = "SELECT CompanyId FROM Companies WHERE CompanySName='" + companyScodeSql + "'";
                                            companyId = objSettingsDAL.eTime_ExecuteScalarInt(strSql, "");
                                            // A scalar result of 0 is taken to mean no such
                                            // company. The code becomes both the full and short
                                            // name of a new company, and the new row's id is read
                                            // back with a second query.
                                            if (companyId == 0)
                                            {
                                                strSql = "INSERT INTO Companies( CompanyFName, CompanySName,RecordStatus,CompanyAddress,CompanyeMail,CompanyWebsite,ZoneId) VALUES ('" + companyScodeSql + "','" + companyScodeSql + "',1,'','','',1)";
                                                Writelog("Company Not Exists sql--->" + strSql + Environment.NewLine);
                                                objSettingsDAL.eTime_ExecuteNonQuery(strSql, "");
                                                strSql = "SELECT CompanyId FROM Companies WHERE CompanySName='" + companyScodeSql + "'";
                                                Writelog("Get Company Id SQL sql--->" + strSql + Environment.NewLine);
                                                companyId = objSettingsDAL.eTime_ExecuteScalarInt(strSql, "");

                                                // The cache row keeps the unescaped code, because
                                                // the filter above escapes the value again at lookup
                                                // time.
                                                var newDr = dtAvailableCompanies.NewRow();
                                                newDr["CompanyId"] = companyId;
                                                newDr["CompanySName"] = companyScode;
                                                dtAvailableCompanies.Rows.Add(newDr);
                                            }
                                        }
                                        else
                                        {
                                            companyId = Convert.ToInt16(drs["CompanyId"]);
                                        }
                                    }

                                    // Departments follow the same cache, then query, then insert
                                    // order as companies, keyed by DepartmentSName, with id 1 when
                                    // no code is present.
                                    var deptId = 1;
                                    if (!string.IsNullOrWhiteSpace(deptScode))
                                    {
                                        var deptScodeSql = deptScode.Replace("'", "''");
                                        var drs = dtAvailableDepartments.Select("DepartmentSName='" + deptScodeSql + "'").FirstOrDefault();
                                        if (drs == null)
                                        {
                                            strSql = "SELECT DepartmentId FROM Departments WHERE DepartmentSName='" + deptScodeSql + "'";
                                            deptId = objSettingsDAL.eTime_ExecuteScalarInt(strSql, "");
                                            if (deptId == 0)
                                            {
                                                strSql = "INSERT INTO Departments( DepartmentFName, DepartmentSName,RecordStatus,Description) VALUES ('" + deptScodeSql + "','" + deptScodeSql + "',1,'')";
                                                Writelog("Department SQL 1--->" + strSql + Environment.NewLine);
                                                objSettingsDAL.eTime_ExecuteNonQuery(strSql, "");
                                                strSql = "SELECT DepartmentId FROM Departments WHERE DepartmentSName='" + deptScodeSql + "'";
                                                Writelog("Department SQL 2--->" + strSql + Environment.NewLine);
                                                deptId = objSettingsDAL.eTime_ExecuteScalarInt(strSql, "");

                                                var newDr = dtAvailableDepartments.NewRow();
                                                newDr["DepartmentId"] = deptId;
                                                newDr["DepartmentSName"] = deptScode;
                                                dtAvailableDepartments.Rows.Add(newDr);
                                            }
                                        }
                                        else
                                        {
                                            deptId = Convert.ToInt16(drs["DepartmentId"]);
                                        }
                                    }

                                    // Locations use id 1 when no code is present, and are keyed by
                                    // LocationCode.
                                    var locationId = 1;
                                    if (!string.IsNullOrWhiteSpace(locationScode))
                                    {
                                        var locationScodeSql = locationScode.Replace("'", "''");
                                        // Unlike companies and departments, a cache miss here goes
                                        // straight to an insert, with no database check first. The
                                        // code is used as both the location name and the location
                                        // code.
                                        var drs = dtAvailableLocations.Select("LocationCode='" + locationScodeSql + "'").FirstOrDefault();
                                        if (drs == null)
                                        {
                                            strSql = "INSERT INTO Locations( LocationName,LocationCode) VALUES ('" + locationScodeSql + "','" + locationScodeSql + "')";
                                            Writelog("Location SQL 1--->" + strSql + Environment.NewLine);
                                            objSettingsDAL.eTime_ExecuteNonQuery(strSql, "");
                                            strSql = "SELECT LocationId FROM Locations WHERE LocationCode='" + locationScodeSql + "'";
                                            Writelog("Location SQL 2--->" + strSql + Environment.NewLine);
                                            locationId = objSettingsDAL.eTime_ExecuteScalarInt(strSql, "");

                                            var newDr = dtAvailableLocations.NewRow();
                                            newDr["LocationId"] = locationId;
                                            newDr["LocationCode"] = locationScode;
                                            dtAvailableLocations.Rows.Add(newDr);
                                        }
                                        else
                                        {
                                            locationId = Convert.ToInt16(drs["LocationId"]);
                                        }
                                    }

                                    // Designations follow the location pattern. They are keyed by
                                    // DesignationCode, and a cache miss inserts the row directly
                                    // and then reads back its id.
                                    var designationId = 1;
                                    if (!string.IsNullOrWhiteSpace(designationScode))
                                    {
                                        var designationScodeSql = designationScode.Replace("'", "''");
                                        var drs = dtAvailableDesignations.Select("DesignationCode='" + designationScodeSql + "'").FirstOrDefault();
                                        if (drs == null)
                                        {
                                            strSql = "INSERT INTO Designations( DesignationsName,DesignationCode) VALUES ('" + designationScodeSql + "','" + designationScodeSql + "')";
                                            Writelog("Designation SQL 1--->" + strSql + Environment.NewLine);
                                            objSettingsDAL.eTime_ExecuteNonQuery(strSql, "");
                                            strSql = "SELECT DesignationId FROM Designations WHERE DesignationCode='" + designationScodeSql + "'";
                                            Writelog("Designation SQL 2--->" + strSql + Environment.NewLine);
                                            designationId = objSettingsDAL.eTime_ExecuteScalarInt(strSql, "");
                                            var newDr = dtAvailableDesignations.NewRow();
                                            newDr["DesignationId"] = designationId;
                                            newDr["DesignationCode"] = designationScode;
                                            dtAvailableDesignations.Rows.Add(newDr);
                                        }
                                        else
                                        {
                                            designationId = Convert.ToInt16(drs["DesignationId"]);
                                        }
                                    }

                                    // The returned id is a string, and "0" is taken to mean no
                                    // employee has this code yet, which chooses insert over update
                                    // below.
                                    var employeeId = objEmployeeDAL.GetEmployeeIdByEmployeeCode(eCode);

                                    // Status is set before the date defaults are applied. A
                                    // resignation date that fails to parse is swallowed here and
                                    // leaves the status at Working.
                                    var Status = "Working";
                                    try
                                    {
                                        if (!string.IsNullOrWhiteSpace(DOR))
                                        {
                                            // Only the date parts are compared, so a resignation
                                            // dated today still counts as Working and one dated
                                            // yesterday counts as Resigned.
                                            if (Convert.ToDateTime(DOR).Date < DateTime.Now.Date)
                                            {
                                                Status = "Resigned";
                                            }
                                        }
                                    }
                                    catch (Exception) { }

                                    // Blank or invalid dates are replaced with the defaults, so
                                    // the Convert.ToDateTime calls below get a value in a known
                                    // format.
                                    if (string.IsNullOrWhiteSpace(DOR) || CommonFunction.IsValidDateTime(DOR) == false)
                                    {
                                        DOR = "3000-01-01";
                                    }
                                    if (string.IsNullOrWhiteSpace(DOJ) || CommonFunction.IsValidDateTime(DOJ) == false)
                                    {
                                        DOJ = "1900-01-01";
                                    }

                                    // Hashtable.Add throws on a duplicate key, so each field is
                                    // added once. EmployeeId is added only inside the insert or
                                    // update branch.
                                    Hashtable RefInfo = new Hashtable();
                                    RefInfo.Add("BloodGroup", "");
                                    RefInfo.Add("CategoryId", 1);
                                    RefInfo.Add("ContactNo", "");
                                    RefInfo.Add("CompanyId", companyId);
                                    RefInfo.Add("DepartmentId", deptId);
                                    RefInfo.Add("Designation", designationId);
                                    RefInfo.Add("DOB", "1900-01-01");
                                    // DOC is given the joining date. All three dates are written
                                    // in year-month-day form.
                                    RefInfo.Add("DOC", Convert.ToDateTime(DOJ).ToString("yyyy-MM-dd"));
                                    RefInfo.Add("DOJ", Convert.ToDateTime(DOJ).ToString("yyyy-MM-dd"));
                                    RefInfo.Add("DOR", Convert.ToDateTime(DOR).ToString("yyyy-MM-dd"));
                                    RefInfo.Add("LeaveCreditFromDate", "3000-01-01");
                                    RefInfo.Add("Email", "");
                                    RefInfo.Add("LoginName", "");
                                    RefInfo.Add("LoginPassword", "");
                                    RefInfo.Add("IsRecieveNotification", 0);
                                    RefInfo.Add("IsMarkAndroidWebAttendance", 0);
                                    // Single quotes are removed from the stored code and name. The
                                    // employee lookup above and the add-or-edit call below still
                                    // receive the untrimmed eCode.
                                    RefInfo.Add("EmployeeCode", eCode.Replace("'", ""));
                                    RefInfo.Add("EmployeeCodeInDevice", eCode.Replace("'", ""));
                                    RefInfo.Add("EmployementType", "");
                                    RefInfo.Add("FatherName", "");
                                    RefInfo.Add("Nomenee1", "");
                                    RefInfo.Add("Nomenee2", "");
                                    RefInfo.Add("OfficialPhone", "");
                                    RefInfo.Add("OfficialMobile", "");
                                    RefInfo.Add("PersonaleMailID", "");
                                    RefInfo.Add("ExtensionNo", "");
                                    RefInfo.Add("PlaceOfBirth", "");
                                    RefInfo.Add("PermanentAddress", "");
                                    RefInfo.Add("ResidentialAddress", "");
                                    RefInfo.Add("Status", Status);
                                    RefInfo.Add("Team", "");
                                    RefInfo.Add("Grade", "");
                                    RefInfo.Add("Location", locationId);
                                    RefInfo.Add("EmployeeName", eName.Replace("'", ""));
                                    RefInfo.Add("ShiftRotationMasterId", 0);
                                    RefInfo.Add("ShiftGroupId", 0);
                                    RefInfo.Add("MultiShiftGroupId", 0);
                                    RefInfo.Add("ShiftType", "Single Shift in a Day");
                                    RefInfo.Add("RecordStatus", "1");
                                    RefInfo.Add("HolidayGroup", 1);
                                    RefInfo.Add("UIDNo", "");
                                    RefInfo.Add("PANNo", "");
                                    RefInfo.Add("VoterIdNo", "");
                                    RefInfo.Add("AndroidDeviceIMEINo", "");
                                    RefInfo.Add("IsSendApproveDeclineSMS", 0);
                                    RefInfo.Add("CTakeUnlimitedLe", 0);
                                    // The comparison ignores case and looks only at the first
                                    // letter. For example, "male" or "M" gives Male, while "F",
                                    // "other" or an empty mapped value gives Female.
                                    RefInfo.Add("Gender", sexS.ToUpper().StartsWith("M") ? "Male" : "Female");
                                    string StringCode = "";
                                    string NumericCode = "";
                                    // The employee code is split into a text part and a numeric
                                    // part, which are stored separately. If no numeric part is
                                    // found, 0 is stored.
                                    CommonFunction.BreakStringIntoStringandNumber(eCode, ref StringCode, ref NumericCode);
                                    if (string.IsNullOrWhiteSpace(NumericCode))
                                        NumericCode = "0";
                                    RefInfo.Add("NumericCode", NumericCode);
                                    RefInfo.Add("StringCode", StringCode);
                                    try
                                    {
                                        // A new employee is saved with EmployeeId "0" and an empty
                                        // filter. An existing one is saved with a filter on its
                                        // id, so the same call adds or updates.
                                        if (employeeId == "0")
                                        {
                                            RefInfo.Add("EmployeeId", "0");
                                            var str2 = objEmployeeDAL.AddorEditEmployee(RefInfo, "", eCode);
                                            Writelog("Employee " + eCode + " --->" + str2);
                                        }
                                        else
                                        {
                                            RefInfo.Add("EmployeeId", employeeId);
                                            // The filter is built from the id found by employee
                                            // code, so only that employee record is targeted.
                                            var str2 = objEmployeeDAL.AddorEditEmployee(RefInfo, "EmployeeId=" + employeeId, eCode);
                                            Writelog("Employee " + eCode + " --->" + str2);
                                        }
                                    }
                                    catch (Exception exa)
                                    {
                                        Writelog("Employee Level - " + exa.Message);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catches errors from the connection, the source reads, the master-table loads
                    // and the per-row lookups. It logs them and lets the method go on to the
                    // last-run update.
                    WriteErrorlog(ex);
                }
                // The last-run value is today's date joined to the configured schedule time, not
                // the moment the run finished. For example, a schedule time of 09:30 stamps today
                // at 09:30 even if the run ends later.
                var scheduleAt = DateTime.Now.ToString("yyyy-MM-dd") + " " + this.objDataCollectorService2.EmployeeSyncScheduleAt;
                // The timestamp is written as a literal between # delimiters, into the single
                // settings row that this statement updates without a filter.
                strSql = "Update DataCollectorService Set EmployeeSyncLastRun=#" + scheduleAt + "#";
                objSettingsDAL.eTime_ExecuteNonQuery(strSql, "");

                // Keeps the in-memory service settings in step with the value just written to the
                // database.
                this.objDataCollectorService2.EmployeeSyncLastRun = Convert.ToDateTime(scheduleAt);
            }
            IsDownloadLogsRunning = false;
        }

        #endregion
    }
}

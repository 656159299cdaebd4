/*
 * Copies employee records and attendance punches from an external database into the local store,
 * and backs up the local database on a day interval. The employee sync reads a mapped employee
 * table and optional company, department and location tables, then closes that connection. For
 * each row it resolves local company, department and location ids, creating missing masters, and
 * adds or edits the employee. The parallel import pulls punch rows day by day, registers unknown
 * devices, stores each punch and can report it to a URL. Both set the last-run fields on
 * objDataCollectorService2, and InitializeComponent wires the timer that drives the service.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.ServiceProcess;
using System.Threading;
using eTimeMate;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using MySql.Data.MySqlClient;
using zkemkeeper;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted literal, either in SQL
        /// text or in a DataTable.Select filter, which uses the same rule; for example a'b becomes
        /// a''b. A null input gives an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs one employee sync pass when the stored settings enable it. The source tables are
        /// all read into memory first and the connection is closed; then each employee row is
        /// mapped to local ids and saved. Local master tables act as caches, and new masters are
        /// added to them so later rows reuse the new ids.
        /// </summary>
        private void Process_EmployeeSynchronization_MySQL()
        {
            Writelog("Process_EmployeeSynchronization Started" + Environment.NewLine);
            // Marks a pass as running; it is set back to false only at the end of the enabled
            // branch below.
            this.IsDownloadLogsRunning = true;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            EmployeeSynchronization objEmployeeSynchronization = objSettingsDAL.LoadEmployeeSynchronization();
            if (objEmployeeSynchronization.IsEmployeeSyncEnabled)
            {
                // Stays empty if the server type or authentication type matches none of the cases
                // below.
                string ConnectionString = "";
                // The server type and authentication type are compared by exact string, so text
                // that differs in case or spacing matches no branch.
                if (objEmployeeSynchronization.ServerType == "SQL Server")
                {
                    switch (objEmployeeSynchronization.AuthenTicationType)
                    {
                        case "Windows Authentication":
                            ConnectionString = "Provider=SQLMySql;Data Source=" + objEmployeeSynchronization.DatabaseServer + ";Initial Catalog=" + objEmployeeSynchronization.DatabaseName + ";Integrated Security=SSPI;Connect Timeout=0;Max Pool Size=1000;";
                            break;
                        case "SQL Server Authentication":
                            ConnectionString = "Provider=SQLMySql;Data Source=" + objEmployeeSynchronization.DatabaseServer + ";Initial Catalog=" + objEmployeeSynchronization.DatabaseName + ";User ID=" + objEmployeeSynchronization.SQLUserName + ";Password=" + objEmployeeSynchronization.SQLPassword + ";Connect Timeout=0;Max Pool Size=1000;";
                            break;
                    }
                }
                // For the "MY SQL" type the string uses the MySql.Data keyword form, with port and
                // credentials taken from the stored settings.
                if (objEmployeeSynchronization.ServerType == "MY SQL")
                {
                    ConnectionString="datasource="+objEmployeeSynchronization.DatabaseServer+";port="+objEmployeeSynchronization.Port+";username="+objEmployeeSynchronization.SQLUserName+";password="+objEmployeeSynchronization.SQLPassword+";database="+objEmployeeSynchronization.DatabaseName;
                }
                // Logs only the server and database name, so the user name and password stay out
                // of the log.
                Writelog("ConnectionString-->" + objEmployeeSynchronization.DatabaseServer + ";" + objEmployeeSynchronization.DatabaseName + Environment.NewLine);
                string sSQL = string.Empty;
                try
                {
                    // With no mapped employee table the pass does nothing except the last-run
                    // update after the try block.
                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedEmployeeTableName)) 
                    {
                        using (var con = new MySqlConnection(ConnectionString))
                        {
                            con.Open();
                            // Holds every row of the mapped employee table; each row becomes at
                            // most one local employee.
                            DataTable dt = new DataTable();
                            sSQL = "SELECT * FROM " + objEmployeeSynchronization.MappedEmployeeTableName;
                            MySqlCommand cmd = new MySqlCommand(sSQL, con);
                            cmd.CommandTimeout = 0;
                            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                            da.Fill(dt);
                            DataTable dtCompany = new DataTable();
                            // Each of the three lookup flags is true only when its table name is
                            // configured. When a flag is false, the raw code read from the
                            // employee row is used directly as the short name.
                            bool IsCompanyTableMapped = false;
                            if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedCompanyTableName))
                            {
                                IsCompanyTableMapped = true;
                                sSQL = "SELECT * FROM " + objEmployeeSynchronization.MappedCompanyTableName;
                                cmd = new MySqlCommand(sSQL, con);
                                cmd.CommandTimeout = 0;
                                da = new MySqlDataAdapter(cmd);
                                da.Fill(dtCompany);
                            }
                            DataTable dtDepartment = new DataTable();
                            bool IsDepartmentTableMapped = false;
                            if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDepartmentTableName))
                            {
                                IsDepartmentTableMapped = true;
                                sSQL = "SELECT * FROM " + objEmployeeSynchronization.MappedDepartmentTableName;
                                cmd = new MySqlCommand(sSQL, con);
                                cmd.CommandTimeout = 0;
                                da = new MySqlDataAdapter(cmd);
                                da.Fill(dtDepartment);
                            }
                            DataTable dtLocation = new DataTable();
                            bool IsLocationTableMapped = false;
                            if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedLocationTableName))
                            {
                                IsLocationTableMapped = true;
                                sSQL = "SELECT * FROM " + objEmployeeSynchronization.MappedLocationTableName;
                                cmd = new MySqlCommand(sSQL, con);
                                cmd.CommandTimeout = 0;
                                da = new MySqlDataAdapter(cmd);
                                da.Fill(dtLocation);
                            }
                            
                            // Only the last command and adapter are disposed here. The source
                            // connection closes before the per-row loop, so the loop works only
                            // from the filled tables and the local store.
                            da.Dispose();
                            cmd.Dispose();
                            con.Close();
                            
                            // Loads the local company, department and location masters once.
                            // Lookups below search these tables in memory before going to the
                            // database.
                            DataTable dtCompanyMaster = new DataTable();
                            sSQL = "SELECT * FROM Companies";
                            objSettingsDAL.eTime_FillDataTable(sSQL, "", dtCompanyMaster, "");

                            DataTable dtDeptMaster = new DataTable();
                            sSQL = "SELECT * FROM Departments";
                            objSettingsDAL.eTime_FillDataTable(sSQL, "", dtDeptMaster, "");

                            DataTable dtLocationMaster = new DataTable();
                            sSQL = "SELECT * FROM Locations";
                            objSettingsDAL.eTime_FillDataTable(sSQL, "", dtLocationMaster, "");

                            // Logs the source row count, including rows that are later skipped for
                            // an empty code.
                            Writelog("Total Staff in MapedTable -" + dt.Rows.Count);
                            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                            // Rows are processed one at a time with no per-row catch. An exception
                            // on any row, such as a mapped column name that is not in the table,
                            // leaves the loop through the outer catch and skips the remaining
                            // rows.
                            foreach (DataRow dr in dt.Rows)
                            {
                                // DBNull and blank codes give an empty string, and such rows are
                                // skipped entirely.
                                string EmployeeCode = dr[objEmployeeSynchronization.MappedEmployeeCode] == System.DBNull.Value ? "" :  dr[objEmployeeSynchronization.MappedEmployeeCode].ToString().Trim();
                                if (!string.IsNullOrWhiteSpace(EmployeeCode))
                                {
                                    String EmployeeName = "";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedEmployeeName))
                                    {
                                        EmployeeName = dr[objEmployeeSynchronization.MappedEmployeeName] == System.DBNull.Value ? "" : dr[objEmployeeSynchronization.MappedEmployeeName].ToString().Trim();
                                    }
                                    // The date fields start from fixed placeholder values: a low
                                    // date for joining and a far-future date for resignation. They
                                    // are overwritten only when the matching column is mapped and
                                    // the cell is not DBNull.
                                    string DOJ="1900-01-01";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDOJ))
                                    {
                                        DOJ = dr[objEmployeeSynchronization.MappedDOJ] == System.DBNull.Value ? "1900-01-01" : dr[objEmployeeSynchronization.MappedDOJ].ToString().Trim();
                                    }
                                    string DOR="3000-01-01";
                                    if (!string.IsNullOrWhiteSpace(objEmployeeSynchronization.MappedDOR))
                                    {
                                        DOR = dr[objEmployeeSynchronization.MappedDOR] == System.DBNull.Value ? "3000-01-01" : dr[objEmployeeSynchronization.MappedDOR].ToString().Trim();
                                    }
                                    // The company code column is read without checking whether a
                                    // mapping is set. DBNull falls back to "1", and the department
                                    // and location codes follow the same rule.
                                    string CompanyCode= dr[objEmployeeSynchronization.MappedCompanyCode] == System.DBNull.Value ? "1" :  dr[objEmployeeSynchronization.MappedCompanyCode].ToString().Trim();
                                    if (IsCompanyTableMapped)
                                    {
                                        // The code is placed in the filter quoted, so a text id
                                        // matches as well as a number. When no row matches, the
                                        // value read from the employee table is kept as the code.
                                        DataRow drCompany = dtCompany.Select(objEmployeeSynchronization.MappedCompanyCompanyId + "='" + EscapeSqlValue(CompanyCode) + "'").FirstOrDefault();
                                        // On a match the mapped company-code column of the company
                                        // row replaces the id read from the employee row.
                                        if (drCompany != null)
                                        {
                                            CompanyCode = drCompany[objEmployeeSynchronization.MappedCompanyCompanyCode].ToString().Trim();
                                        }
                                    }
                                    string DepartmentCode = dr[objEmployeeSynchronization.MappedDeptCode] == System.DBNull.Value ? "1" : dr[objEmployeeSynchronization.MappedDeptCode].ToString().Trim();
                                    if (IsDepartmentTableMapped)
                                    {
                                        // Same quoted lookup as the company step, translating a
                                        // department id into the department table's code column.
                                        DataRow drDepartment = dtDepartment.Select(objEmployeeSynchronization.MappedDepartmentDeptId + "='" + EscapeSqlValue(DepartmentCode) + "'").FirstOrDefault();
                                        if (drDepartment != null)
                                        {
                                            DepartmentCode = drDepartment[objEmployeeSynchronization.MappedDepartmentDeptCode].ToString().Trim();
                                        }
                                    }
                                    string LocationCode = dr[objEmployeeSynchronization.MappedLocation] == System.DBNull.Value ? "1" : dr[objEmployeeSynchronization.MappedLocation].ToString().Trim();
                                    if (IsLocationTableMapped)
                                    {
                                        // Same quoted lookup again, translating the location id
                                        // into the location table's location column.
                                        DataRow drLocation = dtLocation.Select(objEmployeeSynchronization.MappedLocationLocationId + "='" + EscapeSqlValue(LocationCode) + "'").FirstOrDefault();
                                        if (drLocation != null)
                                        {
                                            LocationCode = drLocation[objEmployeeSynchronization.MappedLocationLocation].ToString().Trim();
                                        }
                                    }

                                    // Resolves the company short name to a local id in three
                                    // tiers: the cached master table, then a direct query, then an
                                    // insert followed by a re-query. Only the insert tier adds the
                                    // new row to the cache.
                                    int CompanyId = 1;
                                    DataRow drComp=dtCompanyMaster.Select("CompanySName='" + EscapeSqlValue(CompanyCode) + "'").FirstOrDefault();
                                    if (drComp == null)
                                    {
                                        sSQL = "SELECT CompanyId FROM Companies WHERE CompanySName='" + EscapeSqlValue(CompanyCode) + "'";
                                        // A zero result is taken to mean that no such company
                                        // exists yet.
                                        CompanyId = objSettingsDAL.eTime_ExecuteScalarInt(sSQL, "");
                                        if (CompanyId == 0)
                                        {
                                            sSQL = "INSERT INTO Companies( CompanyFName, CompanySName,RecordStatus,CompanyAddress,CompanyeMail,CompanyWebsite,ZoneId) VALUES ('" + EscapeSqlValue(CompanyCode) + "','" + EscapeSqlValue(CompanyCode) + "',1,'','','',1)";
                    Writelog("Company Not Exists sql--->" + sSQL + Environment.NewLine);
                                            objSettingsDAL.eTime_ExecuteNonQuery(sSQL, "");
                                            sSQL = "SELECT CompanyId FROM Companies WHERE CompanySName='" + EscapeSqlValue(CompanyCode) + "'";
                                            Writelog("Get Company Id SQL sql--->" + sSQL + Environment.NewLine);
                                            CompanyId = objSettingsDAL.eTime_ExecuteScalarInt(sSQL, "");
                                            // Caching the new company means later employees with
                                            // the same short name find it in memory and do not
                                            // insert a duplicate.
                                            DataRow drNew = dtCompanyMaster.NewRow();
                                            drNew["CompanyId"] = CompanyId;
                                            drNew["CompanySName"] = CompanyCode;
                                            dtCompanyMaster.Rows.Add(drNew);
                                        }
                                    }
                                    else
                                    {
                                        // The cached id is read through Convert.ToInt16, so it
                                        // must fit in a 16-bit signed range (up to 32767). A
                                        // larger id throws and ends the pass through the outer
                                        // catch.
                                        CompanyId = Convert.ToInt16(drComp["CompanyId"]);
                                    }

                                    // Department resolution follows the same three tiers as the
                                    // company step, with the same cache update after an insert.
                                    int DepartmentId = 1;
                                    DataRow drDept = dtDeptMaster.Select("DepartmentSName='" + EscapeSqlValue(DepartmentCode) + "'").FirstOrDefault();
                                    if (drDept == null)
                                    {
                                        sSQL = "SELECT DepartmentId FROM Departments WHERE DepartmentSName='" + EscapeSqlValue(DepartmentCode) + "'";
                                        DepartmentId = objSettingsDAL.eTime_ExecuteScalarInt(sSQL, "");
                                        if (DepartmentId == 0)
                                        {
                                            sSQL = "INSERT INTO Departments( DepartmentFName, DepartmentSName,RecordStatus,Description) VALUES ('" + EscapeSqlValue(DepartmentCode) + "','" + EscapeSqlValue(DepartmentCode) + "',1,'')";
                        Writelog("Department SQL 1--->" + sSQL + Environment.NewLine);
                                            objSettingsDAL.eTime_ExecuteNonQuery(sSQL, "");
                                            sSQL = "SELECT DepartmentId FROM Departments WHERE DepartmentSName='" + EscapeSqlValue(DepartmentCode) + "'";
                        Writelog("Department SQL 2--->" + sSQL + Environment.NewLine);
                                            DepartmentId = objSettingsDAL.eTime_ExecuteScalarInt(sSQL, "");
                                            DataRow drNew = dtDeptMaster.NewRow();
                                            drNew["DepartmentId"] = DepartmentId;
                                            drNew["DepartmentSName"] = DepartmentCode;
                                            dtDeptMaster.Rows.Add(drNew);
                                        }
                                    }
                                    else
                                    {
                                        DepartmentId = Convert.ToInt16(drDept["DepartmentId"]);
                                    }
                                    
                                    // Location has only two tiers. A short name missing from the
                                    // cached master is inserted at once, without a database query
                                    // first, and the new id is read back by LocationCode.
                                    int LocationId = 1;
                                    DataRow drLoc = dtLocationMaster.Select("LocationCode='" + EscapeSqlValue(LocationCode) + "'").FirstOrDefault();
                                    if (drLoc == null)
                                    {
                                        sSQL = "INSERT INTO Locations( LocationName,LocationCode) VALUES ('" + EscapeSqlValue(LocationCode) + "','" + EscapeSqlValue(LocationCode) + "')";
                        Writelog("Location SQL 1--->" + sSQL + Environment.NewLine);
                                            objSettingsDAL.eTime_ExecuteNonQuery(sSQL, "");
                                            sSQL = "SELECT LocationId FROM Locations WHERE LocationCode='" + EscapeSqlValue(LocationCode) + "'";
                        Writelog("Location SQL 2--->" + sSQL + Environment.NewLine);
                                            LocationId = objSettingsDAL.eTime_ExecuteScalarInt(sSQL, "");
                                            DataRow drNew = dtLocationMaster.NewRow();
                                            drNew["LocationId"] = LocationId;
                                            drNew["LocationCode"] = LocationCode;
                                            dtLocationMaster.Rows.Add(drNew);
                                    }
                                    else
                                    {
                                        LocationId = Convert.ToInt16(drLoc["LocationId"]);
                                    }

                                    // A result of "0" marks an employee code with no local record,
                                    // and that case is handled as an add further down.
                                    string EmpId=objEmployeeDAL.GetEmployeeIdByEmployeeCode(EmployeeCode);
                                    // Status is derived only from the resignation date. A date
                                    // strictly before today gives "Resigned", and the far-future
                                    // default keeps "Working".
                                    string EmployeeStatus = "Working";
                                    try
                                    {
                                        if (!string.IsNullOrWhiteSpace(DOR))
                                        {
                                            // Example: a resignation date of yesterday gives
                                            // "Resigned", while today's date stays "Working"
                                            // because the comparison is strict. Text that cannot
                                            // be parsed throws here, is logged, and leaves the
                                            // status as "Working".
                                            if (Convert.ToDateTime(DOR).Date < DateTime.Now.Date)
                                            {
                                                EmployeeStatus = "Resigned";
                                            }
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        Writelog("DOR ERROR - " + Ex.Message);
                                    }
                                    
                                    // Runs after the status check, so an unparsable resignation
                                    // date still ends up "Working" and is stored as the far-future
                                    // default.
                                    if (string.IsNullOrWhiteSpace(DOR) || !CommonFunction.IsValidDateTime(DOR))
                                    {
                                        DOR = "3000-01-01";
                                    }
                                    if (string.IsNullOrWhiteSpace(DOJ) || !CommonFunction.IsValidDateTime(DOJ))
                                    {
                                        DOJ = "1900-01-01";
                                    }
                                    // Most fields get fixed defaults. Only the code, name, dates,
                                    // status and the three resolved ids come from the source.
                                    // Hashtable.Add throws on a duplicate key, so each key may
                                    // appear only once.
                                    Hashtable objFieldValues = new Hashtable();
                                    objFieldValues.Add("BloodGroup", "");
                                    objFieldValues.Add("CategoryId", 1);
                                    objFieldValues.Add("ContactNo", "");
                                    objFieldValues.Add("CompanyId", CompanyId);
                                    objFieldValues.Add("DepartmentId", DepartmentId);
                                    objFieldValues.Add("Designation", "1");
                                    objFieldValues.Add("DOB", "1900-01-01");
                                    objFieldValues.Add("DOC", DOJ);
                                    objFieldValues.Add("DOJ", DOJ);
                                    objFieldValues.Add("DOR", DOR);
                                    objFieldValues.Add("LeaveCreditFromDate", "3000-01-01");
                                    objFieldValues.Add("Email", "");
                                    objFieldValues.Add("LoginName", "");
                                    objFieldValues.Add("LoginPassword", "");
                                    objFieldValues.Add("IsRecieveNotification", 0);
                                    objFieldValues.Add("IsMarkAndroidWebAttendance", 0);
                                    objFieldValues.Add("EmployeeCode", EmployeeCode);
                                    // The device user id is set to the same value as the employee
                                    // code.
                                    objFieldValues.Add("EmployeeCodeInDevice", EmployeeCode);
                                    objFieldValues.Add("EmployementType", "");
                                    objFieldValues.Add("FatherName", "");
                                    objFieldValues.Add("Nomenee1", "");
                                    objFieldValues.Add("Nomenee2", "");
                                    objFieldValues.Add("OfficialPhone", "");
                                    objFieldValues.Add("OfficialMobile", "");
                                    objFieldValues.Add("PersonaleMailID", "");
                                    objFieldValues.Add("ExtensionNo", "");
                                    objFieldValues.Add("PlaceOfBirth", "");
                                    objFieldValues.Add("PermanentAddress", "");
                                    objFieldValues.Add("ResidentialAddress", "");
                                    objFieldValues.Add("Status", EmployeeStatus);
                                    objFieldValues.Add("Team", "");
                                    objFieldValues.Add("Grade", "");
                                    // The Location field carries the resolved numeric LocationId,
                                    // not the location code.
                                    objFieldValues.Add("Location", LocationId);
                                    objFieldValues.Add("EmployeeName", EmployeeName);
                                    objFieldValues.Add("ShiftRotationMasterId", 0);
                                    objFieldValues.Add("ShiftGroupId", 0);
                                    objFieldValues.Add("MultiShiftGroupId", 0);
                                    objFieldValues.Add("ShiftType", "Single Shift in a Day");
                                    objFieldValues.Add("RecordStatus", "1");
                                    objFieldValues.Add("HolidayGroup", 1);
                                    objFieldValues.Add("UIDNo", "");
                                    objFieldValues.Add("PANNo", "");
                                    objFieldValues.Add("VoterIdNo", "");
                                    objFieldValues.Add("AndroidDeviceIMEINo", "");
                                    objFieldValues.Add("IsSendApproveDeclineSMS", 0);
                                    objFieldValues.Add("CTakeUnlimitedLe", 0);
                                    objFieldValues.Add("Gender", "Male");
                                    string strPrefix = "";
                                    string strSufix = "";
                                    // Splits the employee code into the two ref strings, which are
                                    // stored as StringCode and NumericCode. An empty numeric part
                                    // is stored as "0".
                                    CommonFunction.BreakStringIntoStringandNumber(EmployeeCode, ref strPrefix, ref strSufix);
                                    if (string.IsNullOrWhiteSpace(strSufix))
                                    {
                                        strSufix = "0";
                                    }
                                    objFieldValues.Add("NumericCode", strSufix);
                                    objFieldValues.Add("StringCode", strPrefix);
                                    // EmployeeId is added last in each branch so it is never added
                                    // twice. A new employee is sent with "0" and an empty
                                    // condition; an existing one is sent with its id and an
                                    // "EmployeeId=" condition.
                                    if (EmpId == "0")
                                    {
                                        objFieldValues.Add("EmployeeId", "0");
                                        string strRetunMsg = objEmployeeDAL.AddorEditEmployee(objFieldValues, "",EmployeeCode);
                                        Writelog("Employee "+EmployeeCode+" --->" + strRetunMsg + Environment.NewLine);
                                    }
                                    else
                                    {
                                        objFieldValues.Add("EmployeeId", EmpId);
                                        string strRetunMsg = objEmployeeDAL.AddorEditEmployee(objFieldValues, "EmployeeId=" + EmpId,EmployeeCode);
                                        Writelog("Employee " + EmployeeCode + " --->" + strRetunMsg + Environment.NewLine);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    // Errors are logged and not rethrown, so the last-run update below still runs
                    // after a failed pass.
                    WriteErrorlog(Ex);
                }

                // The stamp uses today's date with the scheduled sync time, not the actual finish
                // time. For example, a schedule of 10:30 stores today at 10:30.
                string sLastDownloadDate = System.DateTime.Now.ToString("yyyy-MM-dd") + " " + objDataCollectorService2.EmployeeSyncScheduleAt;
                // The timestamp is wrapped in # delimiters inside the SQL text.
                sSQL = "Update DataCollectorService Set EmployeeSyncLastRun=#" + sLastDownloadDate + "#";
                objSettingsDAL.eTime_ExecuteNonQuery(sSQL, "");
                objDataCollectorService2.EmployeeSyncLastRun =Convert.ToDateTime(sLastDownloadDate);
                // Clears the running flag set at the start of the pass.
                this.IsDownloadLogsRunning = false;
            }
        }
        /// <summary>
        /// Imports attendance punches from an external database for each day from a computed start
        /// date up to now. Each punch is linked to a local device, inserting the device when its
        /// serial number is unknown, and is then stored as a device log. A punch may also be
        /// reported to a configured URL. Any exception ends the whole run and skips the last-run
        /// update, so the next run reads the same window again.
        /// </summary>
        private void Process_ParallelImportDatabase()
        {
            try
            {
                 SettingsDAL objSettingsDAL = new SettingsDAL();
                 ParallelDatabaseImport objParallelDatabaseImport = objSettingsDAL.GetParallelDatabaseImportDetails();
                 string ConnectionString = string.Empty;
                 string sSQL = string.Empty;
                        #region "---Connection String--"
                        // MySQL uses its own client. The SQL Server, MS Access and Oracle types
                        // all share the OLE DB path, each with its own provider string. An
                        // unmatched type leaves the string empty, so the first OLE DB open fails
                        // and control goes to the outer catch.
                        if (objParallelDatabaseImport.DatabaseType == "SQL Server")
                        {
                            if (objParallelDatabaseImport.Authentication == "Windows Authentication")
                            {
                                ConnectionString = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseImport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseImport.DatabaseName + ";Integrated Security=SSPI;";
                            }
                            else
                            {
                                ConnectionString = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseImport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseImport.DatabaseName + ";User ID=" + objParallelDatabaseImport.UserName + ";Password=" + objParallelDatabaseImport.DatabasePassword + ";";  
                            }
                        }
                        else if (objParallelDatabaseImport.DatabaseType == "MY SQL")
                        {
                            ConnectionString = "datasource=" + objParallelDatabaseImport.DatabaseServer + ";port=" + objParallelDatabaseImport.PortNumber + ";username=" + objParallelDatabaseImport.UserName + ";password=" + objParallelDatabaseImport.DatabasePassword + ";database=" + objParallelDatabaseImport.DatabaseName+";Convert Zero Datetime=true;SslMode=None;Max Pool Size=10000";
                            // With a blank password, the password key is left out of the string
                            // entirely instead of being sent empty.
                            if (string.IsNullOrWhiteSpace(objParallelDatabaseImport.DatabasePassword))
                            {
                                ConnectionString = "datasource=" + objParallelDatabaseImport.DatabaseServer + ";port=" + objParallelDatabaseImport.PortNumber + ";username=" + objParallelDatabaseImport.UserName + ";database=" + objParallelDatabaseImport.DatabaseName+";Convert Zero Datetime=true;SslMode=None;Max Pool Size=10000";
                            }
                        }
                        else if (objParallelDatabaseImport.DatabaseType == "MS Access")
                        {
                            ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + objParallelDatabaseImport.FilePath;
                        }
                        else if (objParallelDatabaseImport.DatabaseType == "Oracle")
                        {
                            ConnectionString = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objParallelDatabaseImport.DatabaseServer + ")(PORT = " + objParallelDatabaseImport.PortNumber + ")))(CONNECT_DATA = (SERVICE_NAME = " + objParallelDatabaseImport.ServiceName + "))); User Id =" + objParallelDatabaseImport.UserName + "; Password = " + objParallelDatabaseImport.DatabasePassword + ";";
                        }
                        
                        #endregion

                        #region "Get Mapped UserIds Data"
                    // Holds the optional device mapping table, which links an id found in punch
                    // rows to a serial number and device code. It stays empty when no table is
                    // mapped.
                    DataTable dtBiometrics = new DataTable();
                        if(!string.IsNullOrWhiteSpace(objParallelDatabaseImport.MappedBiometricTableName))
                        {
                            sSQL = "SELECT * FROM " + objParallelDatabaseImport.MappedBiometricTableName;
                            if (objParallelDatabaseImport.DatabaseType == "MY SQL")
                            {
                                using (var con = new MySqlConnection(ConnectionString))
                                {
                                    con.Open();
                                    using (var cmd = new MySqlCommand(sSQL, con))
                                    {
                                        using (var da = new MySqlDataAdapter(cmd))
                                        {
                                            da.Fill(dtBiometrics);
                                        } 
                                    }
                                }
                            }
                            else
                            {
                                using (var con = new System.Data.OleDb.OleDbConnection(ConnectionString))
                                {
                                    con.Open();
                                    using (var cmd = new System.Data.OleDb.OleDbCommand(sSQL, con))
                                    {
                                        using (var da = new System.Data.OleDb.OleDbDataAdapter(cmd))
                                        {
                                            da.Fill(dtBiometrics);
                                        } 
                                    }
                                }
                            }
                        }

                    Writelog("Mapped Biometrics " + dtBiometrics.Rows.Count + Environment.NewLine);
                    #endregion
                    DeviceDAL objDeviceDAL = new DeviceDAL();
                    // Cache of local devices that is searched by SerialNumber. Devices inserted
                    // below are appended to it.
                    DataTable dtDeviceMasterData = new DataGridDAL().getDataGridRecords("Device", "", "", "", "");

                        // Example: a last run two days ago with three back days starts the loop
                        // five days ago, at the same time of day as the last run.
                        DateTime StartDate = objDataCollectorService2.ImportParallelLogLastRun.AddDays(-objDataCollectorService2.ImportParallelBackDays);

                        // A last run still at the low placeholder date means no import has run
                        // yet. In that case the window starts one month back.
                        if (objDataCollectorService2.ImportParallelLogLastRun.ToString("yyyy-MM-dd").Equals("1900-01-01"))
                        {
                            StartDate = System.DateTime.Now.AddMonths(-1);
                        }
                        // The date keeps the time of day from StartDate, and the loop runs while
                        // it is at or before now. If that time is later than the current time,
                        // today's pass is not reached; for example, a 14:00 start run at 09:00
                        // stops at yesterday.
                        for (DateTime date = StartDate, EndDate = System.DateTime.Now; date <= EndDate; date = date.AddDays(1))
                        {
                            string sdate = date.ToString("yyyy-MM-dd");
                            // Limits the query to the calendar day: from 00:00 up to 23:59 of
                            // sdate, written as text literals in the mapped date column's
                            // comparison.
                            string datecondition = objParallelDatabaseImport.LogDateTimeMappedField + ">='" + sdate + " 00:00' AND " + objParallelDatabaseImport.LogDateTimeMappedField + "<='" + sdate + " 23:59'";
                            sSQL = "SELECT * FROM " + objParallelDatabaseImport.TableNameMappedField + " WHERE " + datecondition;
                            Writelog("strSQL " + sSQL + Environment.NewLine);
                            // A new connection is opened for each day, and the day's rows are
                            // fully read before any are processed.
                            DataTable dtLogs = new DataTable();
                            if (objParallelDatabaseImport.DatabaseType == "MY SQL")
                            {
                                using (var con = new MySqlConnection(ConnectionString))
                                {
                                    con.Open();
                                    using (var cmd = new MySqlCommand(sSQL, con))
                                    {
                                        using (var da = new MySqlDataAdapter(cmd))
                                        {
                                            da.Fill(dtLogs);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                using (var con = new System.Data.OleDb.OleDbConnection(ConnectionString))
                                {
                                    con.Open();
                                    using (var cmd = new System.Data.OleDb.OleDbCommand(sSQL, con))
                                    {
                                        using (var da = new System.Data.OleDb.OleDbDataAdapter(cmd))
                                        {
                                            da.Fill(dtLogs);
                                        }
                                    }
                                }
                            }
                            Writelog("From Date "+sdate + Environment.NewLine);
                            Writelog("Logs Count " + dtLogs.Rows.Count + Environment.NewLine);
                            foreach (DataRow drLogs in dtLogs.Rows)
                            {
                                string DateTimeString = drLogs[objParallelDatabaseImport.LogDateTimeMappedField].ToString();
                                string SerialNumber = drLogs[objParallelDatabaseImport.SerialNumberMappedField].ToString();
                                string EmpCodeInDevice = drLogs[objParallelDatabaseImport.EmpCodeInDeviceMappedField].ToString();
                                string xInOut = drLogs[objParallelDatabaseImport.PunchDirectionMappedField].ToString();
                                // Only an exact match with the configured "in" value gives "in".
                                // Any other value, including an empty one, is taken as "out".
                                if (xInOut.Equals(objParallelDatabaseImport.PunchDirectionInName))
                                {
                                    xInOut = "in";
                                }
                                else
                                {
                                    xInOut = "out";
                                }
                                // The raw value from the serial column is used as the serial, the
                                // device code and the fallback device id until the mapping and
                                // device lookups below replace it.
                                string DeviceDBId = SerialNumber;
                                string DeviceCode = SerialNumber;
                                if (!string.IsNullOrWhiteSpace(objParallelDatabaseImport.MappedBiometricTableName))
                                {
                                    // The raw value goes into the filter without quotes, so it is
                                    // read as a numeric literal in the expression. On a match, the
                                    // mapped serial replaces SerialNumber, and the mapped code
                                    // replaces DeviceCode if a code column is configured.
                                    DataRow drBio = dtBiometrics.Select(objParallelDatabaseImport.MappedBiometricBiometricId + "=" + SerialNumber).FirstOrDefault();
                                    if (drBio != null)
                                    {
                                        SerialNumber = drBio[objParallelDatabaseImport.MappedBiometricSerialNumber].ToString();
                                        if (!string.IsNullOrWhiteSpace(objParallelDatabaseImport.MappedBiometricBiometricCode))
                                        {
                                            DeviceCode = drBio[objParallelDatabaseImport.MappedBiometricBiometricCode].ToString();
                                        }
                                    }
                                }
                                DataRow drDevice = dtDeviceMasterData.Select("SerialNumber='" + EscapeSqlValue(SerialNumber) + "'").FirstOrDefault();
                                // An unknown serial is inserted with fixed defaults and read back
                                // for its id. The new row is added to the cache so later punches
                                // from the same device skip the insert.
                                if (drDevice == null)
                                {
                                    sSQL = "INSERT INTO Devices(SerialNumber,DeviceSName,DeviceFName,ConnectionType,DeviceDirection,CompanyId,DepartmentId,DeviceGroupId,CategoryId,LastLogDownloadDate) VALUES";
                                    sSQL += "('" + EscapeSqlValue(SerialNumber) + "','" + EscapeSqlValue(DeviceCode) + "','" + EscapeSqlValue(DeviceCode) + "','Tcp\\IP','Alternate In\\Out Device',1,1,1,1,'1900-01-01 00:00')";
                                    objSettingsDAL.eTime_ExecuteNonQuery(sSQL, "");
                                    Biometric bm= objDeviceDAL.GetDeviceDetailsbySerialNumber(SerialNumber);
                                    DataRow drDF = dtDeviceMasterData.NewRow();
                                    drDF["DeviceId"] = bm.BiometricId;
                                    DeviceDBId = bm.BiometricId.ToString();
                                    drDF["SerialNumber"] = SerialNumber;
                                    drDF["DeviceSName"] = DeviceCode;
                                    drDF["DeviceFName"] = DeviceCode;
                                    dtDeviceMasterData.Rows.Add(drDF);
                                }
                                else
                                {
                                    // A known device supplies its local id, replacing the raw
                                    // serial-column value.
                                    DeviceDBId = drDevice["DeviceId"].ToString();
                                }
                                Hashtable objFieldValues = new Hashtable();
                                objFieldValues.Add("DeviceId", DeviceDBId);
                                // DownloadDate records when the import ran, not when the punch
                                // happened.
                                objFieldValues.Add("DownloadDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                                objFieldValues.Add("UserId", EmpCodeInDevice);
                                // The punch time is normalized through Convert.ToDateTime. Text
                                // that does not parse throws, ending the run without updating the
                                // last-run stamp.
                                objFieldValues.Add("LogDate", Convert.ToDateTime(DateTimeString).ToString("yyyy-MM-dd HH:mm:ss"));
                                objFieldValues.Add("Direction", xInOut);
                                objFieldValues.Add("AttDirection", xInOut);
                                objFieldValues.Add("WorkCode", "");
                                objFieldValues.Add("StatusCode", "");
                                objFieldValues.Add("VerificationMode", "");
                                objFieldValues.Add("IsApproved", "1");
                                objFieldValues.Add("LOGRECORDLOCATION", " ");
                                objFieldValues.Add("Lattitude", " ");
                                objFieldValues.Add("Longitude", " ");
                                objFieldValues.Add("NetworkLattitude", " ");
                                objDeviceDAL.AddDeviceLogs(objFieldValues, 0);

                                // The URL is called only for punches not already marked exported.
                                // A punch is marked only when the response contains "Success", so
                                // a failed call is tried again on a later run.
                                bool IsExported = objDeviceDAL.IsFTPExport(Convert.ToDateTime(DateTimeString), EmpCodeInDevice);
                                if (!string.IsNullOrWhiteSpace(objParallelDatabaseImport.APIURl) && IsExported ==false)
                                {
                                    string APIURl= objParallelDatabaseImport.APIURl;
                                    // Fills the $$UserId$$, $$LogDateTime$$ and $$PunchDirection$$
                                    // placeholders in the configured URL with the punch's user,
                                    // time and direction.
                                    APIURl = APIURl.Replace("$$UserId$$", EmpCodeInDevice).Replace("$$LogDateTime$$", (Convert.ToDateTime(DateTimeString)).ToString("yyyy-MM-dd HH:mm:ss")).Replace("$$PunchDirection$$",xInOut);
                                    Writelog(APIURl);
                                    using (WebClient wc = new WebClient())
                                    {
                                        wc.Headers["Content-type"] = "application/json";
                                        wc.Headers["MediaType"] = "application/json";
                                        string result = "";
                                        // A failed request is logged and the loop goes on to the
                                        // next punch, so one failing call does not end the import.
                                        try
                                        {
                                            result = wc.DownloadString(APIURl);
                                            if(result.Contains("Success"))
                                            {
                                                objDeviceDAL.UpdateFTPExport(Convert.ToDateTime(DateTimeString), EmpCodeInDevice);
                                            }
                                        }
                                        catch(Exception Ex)
                                        {
                                            WriteErrorlog(Ex);
                                        }
                                        Writelog(result + Environment.NewLine);
                                    }
                                }
                            }
                        }
                        // Stamps the actual finish time. It is reached only when every day and
                        // punch above succeeded.
                        string sLastDownloadDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        sSQL = "Update DataCollectorService Set ImportParallelLogLastRun=#" + sLastDownloadDate + "#";
                        objSettingsDAL.eTime_ExecuteNonQuery(sSQL, "");
                        objDataCollectorService2.ImportParallelLogLastRun = Convert.ToDateTime(sLastDownloadDate);
            }
            catch (Exception Ex)
            {
                WriteErrorlog(Ex);
            }
       }

        /// <summary>
        /// Takes an automatic backup when it is enabled and at least BackupDays days have passed
        /// since the last backup date. Only the "SQL Server" database type is backed up; for other
        /// types the completion message is still logged, but the last backup date is not changed.
        /// </summary>
        private void TakeDatabaseBackup()
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            MasterDetail objMasterDetail = objSettingsDAL.GetMasterSettingsDetails("");
            if (Convert.ToBoolean(objMasterDetail.IsAutoBackUp))
            {
                Writelog("Entered TakeDatabaseBackup");
                // An empty last backup date is treated as seven days ago, so a BackupDays setting
                // of seven or less qualifies for a backup on the first check.
                if (objMasterDetail.LastBackUpDate == "") objMasterDetail.LastBackUpDate = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd");
                if (CommonFunction.DateDiff_int(DateInterval.Day, objMasterDetail.LastBackUpDate, DateTime.Now.ToString("yyyy-MMM-dd")) >= Convert.ToInt16(objMasterDetail.BackupDays))
                {
                    Writelog("Executing AutoBackup");
                    DatabaseSettingsDAL objSqlDAL = new DatabaseSettingsDAL();
                    if (objSqlDAL.GetDatabaseType() == "SQL Server")
                    {
                        string FolderName = objMasterDetail.AutoBackuppath;
                        // The backup file is named by today's date inside the configured folder,
                        // for example a folder path followed by a yyyyMMdd name and ".bak".
                        string BackUpFileName = FolderName + @"\" +  DateTime.Now.ToString("yyyyMMdd") + ".bak"; ;
                        // The database is shrunk first and then backed up to the file.
                        objSqlDAL.ShrinkDatabase();
                        objSqlDAL.BackupSQLServerDatabase(BackUpFileName);
                        Hashtable HT = new Hashtable();
                        // The new date is stored only after the backup call returns, so an
                        // exception there leaves the old date in place and the backup is attempted
                        // again on the next call.
                        HT.Add("LastBackUpDate", DateTime.Now.ToString("yyyy-MMM-dd"));
                        objSettingsDAL.UpdateSettings(HT, "MasterSettings");
                    }
                    Writelog("Completed AutoBackup");
                }
            }
           
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and only when it was created, and
            // the base class is disposed in every case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
           
            this.timer1.Enabled = true;
            this.timer1.Interval = 10000;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // Service1
            // 
            this.ServiceName = "Service1";
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();

        }

        #endregion
    }
}

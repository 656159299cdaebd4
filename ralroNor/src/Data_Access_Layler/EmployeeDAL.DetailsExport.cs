/*
 * Moves employee data between the database and spreadsheet or CSV text. The import path opens an
 * .xls workbook through OLE DB and reads the EmployeeInfo sheet. It resolves each row's
 * EmployeeCode to an id, then writes every other non-null cell as a one-column update through
 * UpdateEmployeeSelectedDetails, which turns lookup codes into ids first. The export methods build
 * a row filter from the session user's company and location scope or the global company list, fill
 * a DataTable from a view, resolve lookup ids to names from tables loaded once, and emit one
 * comma-separated line per employee. The login export also narrows the rows to a manager's
 * reporting employees and decrypts stored passwords.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using eTimeMate;
using System.Collections;
using ralroNor.ClassObj;


namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Shared logger instance; in the code shown it is called only from
        /// ImportEmployeeOtherDetails after a successful update.
        /// </summary>
        private LoggingDAL objLoggingManagement = new LoggingDAL();
        // Employee Details Import & Export
        public string ImportEmployeeSelectedDetails(string fileLocation, string FileName)
        {

            // The comparison is exact and case-sensitive, so a path ending in ".XLS" or ".xlsx" is
            // rejected with this message. The method returns a message string when validation
            // fails, null when no sheet schema can be read, and otherwise logDetails, which
            // nothing here changes from empty.
            if (System.IO.Path.GetExtension(fileLocation) != ".xls")
            {
                return "Please select xls file format.";
            }
            DataSet ds = new DataSet();
            string logDetails = "";

            // HDR=Yes makes the first sheet row supply the column names, so the DataTable columns
            // carry the header cells, such as EmployeeCode or DOB, that later act as Employees
            // column names.
            string cnnString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + fileLocation + ";Extended Properties=\"Excel 8.0;HDR=Yes;IMEX=2\"";

            SettingsDAL objSettings = new SettingsDAL();
            // When the IsCloudApp master setting is true, the ACE 12.0 provider replaces the Jet
            // 4.0 string before the first open attempt.
            if (objSettings.GetSettingsScalerBool("MasterSettings", "IsCloudApp", ""))
            {
                cnnString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileLocation + ";Extended Properties=Excel 12.0;";
            }

            System.Data.OleDb.OleDbConnection objXLSConnection = new System.Data.OleDb.OleDbConnection(cnnString);
            // If the first open throws, for example because that provider is not available, the
            // code retries once with ACE 12.0. A second failure propagates to the caller before
            // the try/finally below is entered.
            try
            {
                objXLSConnection.Open();
            }
            catch (Exception)
            {
                objXLSConnection = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileLocation + ";Extended Properties=Excel 12.0;");
                objXLSConnection.Open();
            }
            try
            {
                DataTable worksheets;
                // The Tables schema lists each worksheet as a table whose name ends in "$".
                worksheets = objXLSConnection.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);
                if (worksheets == null)
                {
                    return null;
                }
                // The sheet must be named exactly EmployeeInfo; any other sheet name returns the
                // message below.
                DataRow drSheet1 = worksheets.Select("TABLE_NAME='EmployeeInfo$'").FirstOrDefault();
                if (drSheet1 == null)
                {
                    return "Sheet EmployeeInfo not found in the selected file.";
                }
                String strSheet1Name = drSheet1["TABLE_NAME"].ToString();
                using (var adapter = new System.Data.OleDb.OleDbDataAdapter("Select * from [" + strSheet1Name + "]", objXLSConnection))
                {
                    // The sheet's rows land in ds.Tables[0], which both loops below read.
                    adapter.Fill(ds);
                }
                // A separate EmployeeDAL instance performs the code-to-id lookups.
                EmployeeDAL objEmpList = new EmployeeDAL();

                foreach (DataRow objDataRow in ds.Tables[0].Rows)
                {
                    // Rows with a blank EmployeeCode, such as trailing empty spreadsheet rows, are
                    // skipped.
                    if (objDataRow["EmployeeCode"].ToString().Trim() != "")
                    {
                        string strEmployeecode = objDataRow["EmployeeCode"].ToString().Trim();
                        string strEmpId = objEmpList.GetEmployeeIdByEmployeeCode(strEmployeecode);

                        // A code that resolves to an empty string or "0" matches no employee, so
                        // that row is skipped without any message.
                        if (!string.IsNullOrWhiteSpace(strEmpId) && strEmpId != ("0"))
                        {
                            // Every column other than EmployeeCode is treated as an Employees
                            // column name, so the header text must match the database column
                            // names.
                            foreach (DataColumn objDataCol in ds.Tables[0].Columns)
                            {
                                if (objDataCol.ColumnName != "EmployeeCode")
                                {
                                    string ColumnValue = "";
                                    // DBNull cells are skipped, so an empty spreadsheet cell never
                                    // clears a stored value.
                                    if (objDataRow[objDataCol.ColumnName] != System.DBNull.Value)
                                    {
                                        ColumnValue = Convert.ToString(objDataRow[objDataCol.ColumnName]);
                                        string ColumnName = objDataCol.ColumnName.Trim();
                                        // These five columns are dates. The spreadsheet must hold
                                        // them as dd.MM.yyyy, and they are rewritten as yyyy-MM-dd
                                        // before the update.
                                        if (ColumnName.Equals("DOB") || ColumnName.Equals("DOJ") || ColumnName.Equals("DOC") || ColumnName.Equals("DOR") || ColumnName.Equals("SalaryCalculateFrom"))
                                        {
                                            if (!CommonFunction.IsCorrectddMMyyyFormat(ColumnValue))
                                            {
                                                // The first bad date ends the whole import with this
                                                // message. Updates already written for earlier cells
                                                // and rows stay in place.
                                                return ("Correct Date Format is dd.MM.yyyy");
                                            }
                                            string[] parts = ColumnValue.Split('.');

                                            // For example, "25.12.1990" splits into
                                            // ["25","12","1990"] and becomes "1990-12-25".
                                            string colValue = parts[2] + '-' + parts[1] + '-' + parts[0];
                                            UpdateEmployeeSelectedDetails(Convert.ToInt32(strEmpId), ColumnName, colValue);
                                        }
                                        else if (ColumnName.Equals("LoginPassword"))
                                        {
                                            // Passwords are stored through CommonFunction.Encrypt.
                                            // ExportEmployeeLoginDetails applies the matching
                                            // Decrypt when it reads them back.
                                            UpdateEmployeeSelectedDetails(Convert.ToInt32(strEmpId), ColumnName, CommonFunction.Encrypt(ColumnValue));
                                        }
                                        else
                                        {
                                            UpdateEmployeeSelectedDetails(Convert.ToInt32(strEmpId), ColumnName, ColumnValue);
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                objXLSConnection.Close();
            }
            finally
            {
                // The finally block also runs on the early returns above, so the workbook
                // connection is closed and disposed on every path after a successful open.
                objXLSConnection.Close();
                objXLSConnection.Dispose();
            }
            return logDetails;
        }
        /// <summary>
        /// Writes one column of one Employees row. It returns "" in every case, and a null, empty
        /// or whitespace value writes nothing.
        /// </summary>
        public string UpdateEmployeeSelectedDetails(int EmployeeId, string ColumnName, string ColumnValue)
        {
            if (!string.IsNullOrWhiteSpace(ColumnValue))
            {
                // The column name must start with a letter or underscore and contain only letters,
                // digits and underscores. "DOB" passes, while "Date Of Birth" fails and returns
                // without any update.
                if (!System.Text.RegularExpressions.Regex.IsMatch(ColumnName ?? "", "^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    return "";
                }
                // Single quotes are dropped from the value, so "O'Neil" is stored as "ONeil".
                ColumnValue = ColumnValue.Replace("'", "");

                EmployeeDAL objEmpList = new EmployeeDAL();
                // These five columns hold codes in the spreadsheet. Each is replaced by the result
                // of the matching lookup before it is written, so the stored value is whatever
                // that lookup returns.
                if (ColumnName == "Location")
                {
                    ColumnValue = objEmpList.GetLocationIdByLocationCode(ColumnValue);
                }
                else if (ColumnName == "Designation")
                {
                    ColumnValue = objEmpList.GetDesignationIdByDesignationCode(ColumnValue);
                }
                else if (ColumnName == "Grade")
                {
                    ColumnValue = objEmpList.GetGradeIdByGradeCode(ColumnValue);
                }
                else if (ColumnName == "Team")
                {
                    ColumnValue = objEmpList.GetTeamIdByTeamCode(ColumnValue);
                }
                else if (ColumnName == "EmploymentType")
                {
                    ColumnValue = objEmpList.GetEmploymentTypeByEmploymentType(ColumnValue);
                }

                // The value table maps the single column to its new value, and the filter table
                // limits the update to the row whose EmployeeId matches.
                Hashtable objValueHashtable = new Hashtable();
                objValueHashtable.Add(ColumnName, ColumnValue);
                Hashtable objFilterHashtable = new Hashtable();
                objFilterHashtable.Add("EmployeeId", EmployeeId.ToString());
                ExecuteUpdateParametrizeCommand("Employees", objValueHashtable, objFilterHashtable);
            }
            return "";
        }
        private void writlog(string strmessage)
        {

        }
        /// <summary>
        /// Expects a hashtable keyed by Employees column names that includes EmployeeCode. It
        /// returns false when no id is found for that code, and otherwise updates every hashtable
        /// entry on that employee and returns true.
        /// </summary>
        public bool ImportEmployeeOtherDetails(Hashtable objHashtable)
        {
            object objEmployeeId = 0;
            // Single quotes in the code are doubled for the SQL literal, so A'1 is queried as
            // 'A''1'.
            string qrySelectEmployeeId = "Select EmployeeId from Employees where EmployeeCode='" + objHashtable["EmployeeCode"]?.ToString().Replace("'", "''") + "'";
            objEmployeeId = eTime_ExecuteScalar(qrySelectEmployeeId);
            // A null scalar means no employee has this code, so nothing is updated and false is
            // returned.
            if (objEmployeeId != null)
            {
                string strFilter = " EmployeeId=" + objEmployeeId;
                // generateUpdateCommand receives the whole hashtable, EmployeeCode included, so
                // that column is set again to the value it was matched on.
                string sqlCommand = generateUpdateCommand("Employees", objHashtable, strFilter);
                eTime_ExecuteNonQuery(sqlCommand);
                objLoggingManagement.InserLog("Import Employee Other Details for" + objEmployeeId, objEmployeeId.ToString(), "0");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Finds the employee the same way, but sends the hashtable to
        /// ExecuteUpdateParametrizeCommand with an EmployeeId filter instead of a generated command
        /// string, and writes no log entry.
        /// </summary>
        public bool ImportEmployeeOtherDetails_SpecialCharacter(Hashtable objHashtable)
        {
            object objEmployeeId = 0;
            string qrySelectEmployeeId = "Select EmployeeId from Employees where EmployeeCode='" + objHashtable["EmployeeCode"]?.ToString().Replace("'", "''") + "'";
            objEmployeeId = eTime_ExecuteScalar(qrySelectEmployeeId);
            if (objEmployeeId != null)
            {
                Hashtable objFilterHashtable = new Hashtable();
                objFilterHashtable.Add("EmployeeId", objEmployeeId.ToString());
                ExecuteUpdateParametrizeCommand("Employees", objHashtable, objFilterHashtable);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Builds CSV text of basic employee details, limited to the caller's company and location
        /// scope, with one header line and one line per employee row.
        /// </summary>
        public string ExportEmployeeDetails()
        {
            DataTable dtEmployees = new DataTable();

            SettingsDAL objSettings = new SettingsDAL();

            // When IsNotExportRFID is true, the RFID column is written empty and getRFID is never
            // called.
            bool strNotRFIDEnable = objSettings.GetSettingsScalerBool("MasterSettings", "IsNotExportRFID", "");


            string companyIds = "";
            string locationIds = "";
            string strFilter = "";
            // Session scope applies only in the web application with a user in session. Non-admin
            // users contribute their company ids and location ids, while admins contribute
            // neither.
            if (eTimeMate.DatabaseGlobal.IsWebApplication && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                if (!Convert.ToBoolean(objSystemUser.IsAdmin) && objSystemUser.CompanyIds.Count > 0)
                {
                    foreach (var id in objSystemUser.CompanyIds)
                    {
                        // Ids 3 and 7 build "3,7,", and the appended "0" closes the list as
                        // "3,7,0".
                        companyIds = companyIds + id + ",";
                    }
                    companyIds = companyIds + "0";
                }
                // LocationIds is already a string and goes into the IN list exactly as stored.
                if (!Convert.ToBoolean(objSystemUser.IsAdmin) && !string.IsNullOrWhiteSpace(objSystemUser.LocationIds))
                {
                    locationIds = objSystemUser.LocationIds;
                }
            }


            // A non-empty global company list takes precedence over the session user's company
            // ids.
            if (DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                strFilter = " Companies.CompanyId in (" + DatabaseGlobal.strLogedInUserCompanyIds + ") and";
            }
            else if (companyIds != "")
            {
                strFilter = " Companies.CompanyId in (" + companyIds + ") and";
            }
            if (!string.IsNullOrWhiteSpace(locationIds))
            {
                strFilter += " Locations.LocationId in (" + locationIds + ") and";
            }

            // Strips the trailing "and", so " Companies.CompanyId in (3,7,0) and
            // Locations.LocationId in (2) and" ends after "(2) ". With no scope the filter stays
            // empty.
            if (strFilter.EndsWith("and"))
            {
                strFilter = strFilter.Remove(strFilter.LastIndexOf("and"));
            }


            // The lookup tables are loaded once before the loop, so each row resolves its
            // designation, employment type, grade and team names in memory.
            eTime_FillDataTable(vw_Employees, strFilter, dtEmployees);
            DesignationDAL objDesignationDAL = new DesignationDAL();
            DataTable dtDesignation = objDesignationDAL.GetDesignations();
            EmploymentTypeDAL objEmploymentTypeDAL = new EmploymentTypeDAL();
            DataTable dtEmploymentType = objEmploymentTypeDAL.GetEmploymentType();
            GradeDAL objGradeDAL = new GradeDAL();
            DataTable dtGrade = objGradeDAL.GetGrade();
            TeamDAL objTeamDAL = new TeamDAL();
            DataTable dtTeam = objTeamDAL.GetTeam();

            StringBuilder strBuilder = new StringBuilder();

            HolidayGroupDAL objHolidayGroupDAL = new HolidayGroupDAL();
            ShiftGroupDAL objShiftGroupDAL = new ShiftGroupDAL();
            // 23 header columns. Each data line appends its fields in exactly this order, so
            // adding a column means changing both places together.
            string employeeTitle = "EmployeeCode,EmployeeName,DeviceCode,Company,Department,Location,Designation,Grade,Team,Category,EmploymentType,Gender,DOJ,DOC,DOB,RFID,UIDNo,PANNo,VoterIdNo,Status,DOR,HolidayGroup,ShiftGroupCode";
            strBuilder.AppendLine(employeeTitle);
            foreach (DataRow objDataRow in dtEmployees.Rows)
            {
                // Any exception while building a row is logged to Error.txt and only that row is
                // left out; the loop continues.
                try
                {
                    string designation = "";
                    string employmentType = "";
                    string gradeName = "";
                    string teamName = "";

                    // A blank Designation skips the lookup. Otherwise a value such as 5 selects
                    // "DesignationId=5", and the first match supplies the name.
                    DataRow[] drDesignation = string.IsNullOrWhiteSpace(objDataRow["Designation"].ToString()) ? new DataRow[0] : dtDesignation.Select("DesignationId=" + objDataRow["Designation"].ToString());
                    if (drDesignation.FirstOrDefault() != null)
                    {
                        designation = drDesignation.FirstOrDefault()["DesignationsName"].ToString();
                    }
                    // Failures in the employment type, grade or team lookups, for example a blank
                    // Grade producing the filter "GradeId=", are swallowed. Lookups after the
                    // failing one leave their names empty, and the row is still written.
                    try
                    {
                        DataRow[] drEmploymentType = string.IsNullOrWhiteSpace(objDataRow["EmployementType"].ToString()) ? new DataRow[0] : dtEmploymentType.Select("EmploymentTypeId=" + objDataRow["EmployementType"].ToString());
                        if (drEmploymentType.FirstOrDefault() != null)
                        {
                            employmentType = drEmploymentType.FirstOrDefault()["EmploymentTypeName"].ToString();
                        }
                        DataRow[] drGrade = dtGrade.Select("GradeId=" + objDataRow["Grade"].ToString());
                        if (drGrade.FirstOrDefault() != null)
                        {
                            gradeName = drGrade.FirstOrDefault()["GradeName"].ToString();
                        }
                        DataRow[] drTeam = dtTeam.Select("TeamId=" + objDataRow["Team"].ToString());
                        if (drTeam.FirstOrDefault() != null)
                        {
                            teamName = drTeam.FirstOrDefault()["TeamName"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }
                    string strLine = "";
                    // Each text field becomes empty for DBNull, or is trimmed with double quotes
                    // and commas removed, so "Smith, John" is written as "Smith John" and cannot
                    // split into two columns.
                    strLine = strLine + (objDataRow["EmployeeCode"] == System.DBNull.Value ? "" : objDataRow["EmployeeCode"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["EmployeeName"] == System.DBNull.Value ? "" : objDataRow["EmployeeName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["EmployeeCodeInDevice"] == System.DBNull.Value ? "" : objDataRow["EmployeeCodeInDevice"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["CompanySName"] == System.DBNull.Value ? "" : objDataRow["CompanySName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["DepartmentSName"] == System.DBNull.Value ? "" : objDataRow["DepartmentSName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["LocationCode"] == System.DBNull.Value ? "" : objDataRow["LocationCode"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + designation.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + gradeName.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + teamName.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + (objDataRow["CategorySName"] == System.DBNull.Value ? "" : objDataRow["CategorySName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + employmentType.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + (objDataRow["Gender"] == System.DBNull.Value ? "" : objDataRow["Gender"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    // Dates are written as yyyy-MM-dd, unlike the dd.MM.yyyy form the import
                    // expects.
                    strLine = strLine + (objDataRow["DOJ"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOJ"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    strLine = strLine + (objDataRow["DOC"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOC"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    strLine = strLine + (objDataRow["DOB"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOB"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    if (strNotRFIDEnable)
                    {
                        strLine = strLine + "" + ",";
                    }
                    else
                    {
                        // The RFID is looked up by the device code and cleaned the same way as the
                        // text fields.
                        strLine = strLine + getRFID(objDataRow["EmployeeCodeInDevice"].ToString()).Trim().Replace("\"", "").Replace(",", "") + ",";
                    }
                    strLine = strLine + (objDataRow["UIDNo"] == System.DBNull.Value ? "" : objDataRow["UIDNo"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["PANNo"] == System.DBNull.Value ? "" : objDataRow["PANNo"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["VoterIdNo"] == System.DBNull.Value ? "" : objDataRow["VoterIdNo"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["Status"] == System.DBNull.Value ? "" : objDataRow["Status"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["DOR"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOR"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    int intHolidayGroupId = 0;
                    int intShiftGroupId = 0;
                    // Convert.ToInt16 throws OverflowException above 32767; the row-level catch
                    // then drops the row.
                    int HolidayGroup = !string.IsNullOrWhiteSpace(objDataRow["HolidayGroup"].ToString()) ? Convert.ToInt16(objDataRow["HolidayGroup"]) : 0;
                    intHolidayGroupId = HolidayGroup;
                    int ShiftGroupId = !string.IsNullOrWhiteSpace(objDataRow["ShiftGroupId"].ToString()) ? Convert.ToInt16(objDataRow["ShiftGroupId"]) : 0;
                    intShiftGroupId = ShiftGroupId;
                    // An id of 0 means no group and writes an empty field. Any other id costs one
                    // detail lookup per row, and single quotes, commas and double quotes are
                    // removed from the code.
                    strLine = strLine + (intHolidayGroupId != 0 ? objHolidayGroupDAL.GetHolidayGroupDetails(intHolidayGroupId).HolidayGroupCode.Replace("'", "").Replace(",", "") : "").Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + (intShiftGroupId != 0 ? objShiftGroupDAL.GetShiftGroupDetails(intShiftGroupId).ShiftGroupCode.Replace("'", "").Replace(",", "") : "") + ",";
                    // Adds one more empty field after ShiftGroupCode, so each data line ends in
                    // two commas.
                    strLine = strLine + ",";
                    strBuilder.AppendLine(strLine);
                }
                catch (Exception e)
                {
                    writeErrorLogFile(e.Message);
                }
            }
            return (strBuilder.ToString());
        }
        /// <summary>
        /// Same scoping and field order as ExportEmployeeDetails, extended with personal and
        /// contact fields read from vw_EmployeesCDetails. It returns the StringBuilder itself
        /// rather than a string.
        /// </summary>
        public StringBuilder ExportEmployeeCompleteDetails()
        {
            DataTable dtEmployees = new DataTable();

            SettingsDAL objSettings = new SettingsDAL();

            bool strNotRFIDEnable = objSettings.GetSettingsScalerBool("MasterSettings", "IsNotExportRFID", "");


            string companyIds = "";
            string locationIds = "";
            string strFilter = "";
            if (eTimeMate.DatabaseGlobal.IsWebApplication && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                if (!Convert.ToBoolean(objSystemUser.IsAdmin) && objSystemUser.CompanyIds.Count > 0)
                {
                    foreach (var id in objSystemUser.CompanyIds)
                    {
                        companyIds = companyIds + id + ",";
                    }
                    companyIds = companyIds + "0";
                }
                if (!Convert.ToBoolean(objSystemUser.IsAdmin) && !string.IsNullOrWhiteSpace(objSystemUser.LocationIds))
                {
                    locationIds = objSystemUser.LocationIds;
                }
            }
            if (DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                strFilter = " Companies.CompanyId in (" + DatabaseGlobal.strLogedInUserCompanyIds + ") and";
            }
            else if (companyIds != "")
            {
                strFilter = " Companies.CompanyId in (" + companyIds + ") and";
            }
            if (!string.IsNullOrWhiteSpace(locationIds))
            {
                strFilter += " Locations.LocationId in (" + locationIds + ") and";
            }

            if (strFilter.EndsWith("and"))
            {
                strFilter = strFilter.Remove(strFilter.LastIndexOf("and"));
            }

            eTime_FillDataTable(vw_EmployeesCDetails, strFilter, dtEmployees);
            DesignationDAL objDesignationDAL = new DesignationDAL();
            DataTable dtDesignation = objDesignationDAL.GetDesignations();
            EmploymentTypeDAL objEmploymentTypeDAL = new EmploymentTypeDAL();
            DataTable dtEmploymentType = objEmploymentTypeDAL.GetEmploymentType();
            GradeDAL objGradeDAL = new GradeDAL();
            DataTable dtGrade = objGradeDAL.GetGrade();
            TeamDAL objTeamDAL = new TeamDAL();
            DataTable dtTeam = objTeamDAL.GetTeam();

            StringBuilder strBuilder = new StringBuilder();

            HolidayGroupDAL objHolidayGroupDAL = new HolidayGroupDAL();
            ShiftGroupDAL objShiftGroupDAL = new ShiftGroupDAL();
            // 34 header columns: the 23 of the basic export plus 11 more.
            string employeeTitle = "EmployeeCode,EmployeeName,DeviceCode,Company,Department,Location,Designation,Grade,Team,Category,EmploymentType,Gender,DOJ,DOC,DOB,RFID,UIDNo,PANNo,VoterIdNo,Status,DOR,HolidayGroup,ShiftGroupCode,ReportingManagerList,MotherName,ResidentialAddress,PermanentAddress,ContactNo,Email,PlaceOfBirth,Nominee1,Nominee2,Remarks,BloodGroup";
            strBuilder.AppendLine(employeeTitle);
            foreach (DataRow objDataRow in dtEmployees.Rows)
            {
                try
                {
                    string designation = "";
                    // These lookups have no blank-value guard or inner catch. A blank id produces
                    // an invalid filter, and the whole row is dropped by the row-level catch
                    // instead of being written with empty names.
                    DataRow[] drDesignation = dtDesignation.Select("DesignationId=" + objDataRow["Designation"].ToString());
                    if (drDesignation.FirstOrDefault() != null)
                    {
                        designation = drDesignation.FirstOrDefault()["DesignationsName"].ToString();
                    }
                    string employmentType = "";
                    DataRow[] drEmploymentType = dtEmploymentType.Select("EmploymentTypeId=" + objDataRow["EmployementType"].ToString());
                    if (drEmploymentType.FirstOrDefault() != null)
                    {
                        employmentType = drEmploymentType.FirstOrDefault()["EmploymentTypeName"].ToString();
                    }
                    string gradeName = "";
                    DataRow[] drGrade = dtGrade.Select("GradeId=" + objDataRow["Grade"].ToString());
                    if (drGrade.FirstOrDefault() != null)
                    {
                        gradeName = drGrade.FirstOrDefault()["GradeName"].ToString();
                    }
                    string teamName = "";
                    DataRow[] drTeam = dtTeam.Select("TeamId=" + objDataRow["Team"].ToString());
                    if (drTeam.FirstOrDefault() != null)
                    {
                        teamName = drTeam.FirstOrDefault()["TeamName"].ToString();
                    }
                    string strLine = "";
                    strLine = strLine + (objDataRow["EmployeeCode"] == System.DBNull.Value ? "" : objDataRow["EmployeeCode"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["EmployeeName"] == System.DBNull.Value ? "" : objDataRow["EmployeeName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["EmployeeCodeInDevice"] == System.DBNull.Value ? "" : objDataRow["EmployeeCodeInDevice"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["CompanySName"] == System.DBNull.Value ? "" : objDataRow["CompanySName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["DepartmentSName"] == System.DBNull.Value ? "" : objDataRow["DepartmentSName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["LocationCode"] == System.DBNull.Value ? "" : objDataRow["LocationCode"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + designation.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + gradeName.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + teamName.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + (objDataRow["CategorySName"] == System.DBNull.Value ? "" : objDataRow["CategorySName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + employmentType.Trim().Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + (objDataRow["Gender"] == System.DBNull.Value ? "" : objDataRow["Gender"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["DOJ"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOJ"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    strLine = strLine + (objDataRow["DOC"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOC"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    strLine = strLine + (objDataRow["DOB"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOB"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    if (strNotRFIDEnable)
                    {
                        strLine = strLine + "" + ",";
                    }
                    else
                    {
                        strLine = strLine + getRFID(objDataRow["EmployeeCodeInDevice"].ToString()).Trim().Replace("\"", "").Replace(",", "") + ",";
                    }
                    strLine = strLine + (objDataRow["UIDNo"] == System.DBNull.Value ? "" : objDataRow["UIDNo"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["PANNo"] == System.DBNull.Value ? "" : objDataRow["PANNo"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["VoterIdNo"] == System.DBNull.Value ? "" : objDataRow["VoterIdNo"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["Status"] == System.DBNull.Value ? "" : objDataRow["Status"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    strLine = strLine + (objDataRow["DOR"] == System.DBNull.Value ? "" : Convert.ToDateTime(objDataRow["DOR"]).ToString("yyyy-MM-dd").Trim()) + ",";
                    int intHolidayGroupId = 0;
                    int intShiftGroupId = 0;
                    int HolidayGroup = !string.IsNullOrWhiteSpace(objDataRow["HolidayGroup"].ToString()) ? Convert.ToInt16(objDataRow["HolidayGroup"]) : 0;
                    intHolidayGroupId = HolidayGroup;
                    int ShiftGroupId = !string.IsNullOrWhiteSpace(objDataRow["ShiftGroupId"].ToString()) ? Convert.ToInt16(objDataRow["ShiftGroupId"]) : 0;
                    intShiftGroupId = ShiftGroupId;
                    strLine = strLine + (intHolidayGroupId != 0 ? objHolidayGroupDAL.GetHolidayGroupDetails(intHolidayGroupId).HolidayGroupCode.Replace("'", "").Replace(",", "") : "").Replace("\"", "").Replace(",", "") + ",";
                    strLine = strLine + (intShiftGroupId != 0 ? objShiftGroupDAL.GetShiftGroupDetails(intShiftGroupId).ShiftGroupCode.Replace("'", "").Replace(",", "") : "") + ",";
                    // ReportingManagerList is always written as an empty field.
                    strLine = strLine + "";
                    strLine = strLine + "" + ",";

                    strLine = strLine + (objDataRow["MotherName"] == System.DBNull.Value ? "" : objDataRow["MotherName"].ToString().Trim().Replace("\"", "").Replace(",", "")) + ",";
                    // Free-text fields are kept on a single CSV line. "\r\n" is removed outright
                    // and any remaining "\n" becomes a space, so "12 Main St\r\nTown" is written
                    // as "12 Main StTown" and "A\nB" as "A B".
                    strLine = strLine + (objDataRow["ResidentialAddress"] == System.DBNull.Value ? "" : objDataRow["ResidentialAddress"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    strLine = strLine + (objDataRow["PermanentAddress"] == System.DBNull.Value ? "" : objDataRow["PermanentAddress"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    strLine = strLine + (objDataRow["ContactNo"] == System.DBNull.Value ? "" : objDataRow["ContactNo"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    strLine = strLine + (objDataRow["Email"] == System.DBNull.Value ? "" : objDataRow["Email"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    strLine = strLine + (objDataRow["PlaceOfBirth"] == System.DBNull.Value ? "" : objDataRow["PlaceOfBirth"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    // The view columns are read as Nomenee1 and Nomenee2 but appear under the
                    // Nominee1 and Nominee2 headers.
                    strLine = strLine + (objDataRow["Nomenee1"] == System.DBNull.Value ? "" : objDataRow["Nomenee1"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    strLine = strLine + (objDataRow["Nomenee2"] == System.DBNull.Value ? "" : objDataRow["Nomenee2"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    strLine = strLine + (objDataRow["Remarks"] == System.DBNull.Value ? "" : objDataRow["Remarks"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ") + ",";
                    // The last field has no trailing comma, so this line has exactly as many
                    // fields as the header.
                    strLine = strLine + (objDataRow["BloodGroup"] == System.DBNull.Value ? "" : objDataRow["BloodGroup"].ToString().Trim().Replace("\"", "").Replace(",", "").Replace("\r\n", "")).Replace(",", " ").Replace("\n", " ");
                    strBuilder.AppendLine(strLine);
                }
                catch (Exception e)
                {
                    writeErrorLogFile(e.Message);
                }
            }
            return (strBuilder);
        }
        private void writeErrorLogFile(string strMessage)
        {
            // Appends one "yyyy-MM-dd HH:mm:ss-message" line to Error.txt in the application base
            // directory; File.AppendAllText creates the file if it does not exist.
            System.IO.File.AppendAllText(AppDomain.CurrentDomain.BaseDirectory + "Error.txt", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "-" + strMessage + Environment.NewLine);
        }
        /// <summary>
        /// Builds CSV text of login credentials for working employees, scoped by admin status,
        /// company ids and, for managers, their reporting employees.
        /// </summary>
        public string ExportEmployeeLoginDetails()
        {
            DataTable dtEmployees = new DataTable();
            string companyIds = "";
            string strFilter = "";
            string UserId = "0";
            // Both flags default to true. Outside the web application, or with no session user,
            // the filter becomes Status='Working' and the manager branch runs with UserId "0".
            bool IsAdmin = true;
            bool IsManager = true;
            if (eTimeMate.DatabaseGlobal.IsWebApplication && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
            {
                SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;

                int userId = objSystemUser.UserId;
                UserId = userId.ToString();
                IsAdmin = Convert.ToBoolean(objSystemUser.IsAdmin);
                IsManager = Convert.ToBoolean(objSystemUser.IsManager);
                if (!Convert.ToBoolean(objSystemUser.IsAdmin) && objSystemUser.CompanyIds.Count > 0)
                {
                    foreach (var id in objSystemUser.CompanyIds)
                    {
                        companyIds = companyIds + id + ",";
                    }
                    companyIds = companyIds + "0";
                }
            }
            // Admins get only the Working filter, whatever company lists exist.
            if (IsAdmin)
            {
                strFilter = "  Status='Working' ";
            }
            else if (DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                strFilter = " CompanyId in (" + DatabaseGlobal.strLogedInUserCompanyIds + ") and  Status='Working'";
            }
            else if (companyIds != "")
            {
                strFilter = " CompanyId in (" + companyIds + ") and  Status='Working'";
            }
            // For managers, the employees reporting to the user are listed. When there are none,
            // the EmployeeId values from getDataGridRecordsWithMaxRecords("Employee", "", 0) are
            // used instead.
            if (IsManager)
            {
                DataGridDAL objDataGridDAL = new DataGridDAL();
                string strSql = "select EmployeeId from EmployeeReportingManagers  where userid="+UserId;
                DataTable dtReportingManagerEmployeeDetails = new DataTable();
                dtReportingManagerEmployeeDetails = objDataGridDAL.getDataGridRecordsWithSQL(strSql);
                if (dtReportingManagerEmployeeDetails.Rows.Count == 0)
                {
                    dtReportingManagerEmployeeDetails = objDataGridDAL.getDataGridRecordsWithMaxRecords("Employee", "", 0);
                }
                StringBuilder strEmployeesers = new StringBuilder();
                StringBuilder strEmployeesers2 = new StringBuilder();
                foreach (DataRow item in dtReportingManagerEmployeeDetails.Rows)
                {
                    strEmployeesers.Append(item["EmployeeId"].ToString() + ",");
                }
                // The trailing "0" closes the id list, so ids 4 and 9 build "4,9,0", and an empty
                // result still gives the valid list "0".
                strEmployeesers.Append("0");
                if (!string.IsNullOrWhiteSpace(strFilter))
                {
                    // When a filter already exists, the Working condition appears in it twice.
                    strFilter = strFilter + " and EmployeeId in (" + strEmployeesers.ToString() + ") and  Status='Working'";
                }
                else
                {
                    strFilter = " EmployeeId in (" + strEmployeesers.ToString() + ") and  Status='Working'";
                }
            }

            eTime_FillDataTable(vw_EmployeeBasicDetails, strFilter, dtEmployees);

            StringBuilder strBuilder = new StringBuilder();

            HolidayGroupDAL objHolidayGroupDAL = new HolidayGroupDAL();
            ShiftGroupDAL objShiftGroupDAL = new ShiftGroupDAL();

            // Five columns, matching the five values joined for each row below.
            string strHeader = "EmployeeCode,EmployeeName,Location,LoginName,LoginPassword";
            strBuilder.AppendLine(strHeader);

            foreach (DataRow objDataRow in dtEmployees.Rows)
            {
                string strEmployeeId = objDataRow["EmployeeId"].ToString();
                string strCompanyId = objDataRow["CompanyId"].ToString();
                string strEmployeeName = objDataRow["EmployeeName"].ToString();
                string strEmployeeCode = objDataRow["EmployeeCode"].ToString();
                string strLoginName = objDataRow["LoginName"].ToString();
                string strLoginPassword = objDataRow["LoginPassword"].ToString();
                string strLocationCode = objDataRow["LocationCode"].ToString();
                if (!string.IsNullOrWhiteSpace(strLoginPassword))
                {
                    // Stored passwords are reversed with CommonFunction.Decrypt, the counterpart
                    // of the Encrypt used on import; blank passwords stay blank.
                    strLoginPassword = CommonFunction.Decrypt(strLoginPassword);
                }
                string strBodyContent = "";
                // Values are joined as read, without the quote and comma stripping used by the
                // other exports.
                strBodyContent = strEmployeeCode + "," + strEmployeeName + "," + strLocationCode + "," + strLoginName + "," + strLoginPassword;
                strBuilder.AppendLine(strBodyContent);
            }
            return (strBuilder.ToString());
        }
    }
}

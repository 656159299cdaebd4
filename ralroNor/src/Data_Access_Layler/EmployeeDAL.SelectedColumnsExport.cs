/*
 * Reads employee records and related lookup tables to build CSV exports, and records location
 * distances, entity transfer logs and document entries imported from CSV. It also returns
 * comma-joined employee id lists, organisation chart rows, reporting managers and survey answer
 * status. The export loads every lookup table once before its row loop, so only the
 * financial-institution and important-date columns query the database once per employee row. Every
 * method builds its SQL text and runs it through the eTime_ helpers inherited from the base class.
 * The import method hands each validated line to the document DAL classes and gathers per-line
 * error messages into one summary string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ralroNor.ClassObj;
using MySql.Data.MySqlClient;
using System.IO;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        #region "Export Functions"

        /// <summary>
        /// Builds a CSV text with one line per active employee. Each line has the employee code,
        /// the name and then one value per entry in Columns, in that order. Headers is written
        /// unchanged as the first line, so the caller must list the headers in the same order.
        /// </summary>
        public StringBuilder ExportEmployeeSelectedDetails(List<string> Columns, string Headers, string Status)
        {
            DataGridDAL dal = new DataGridDAL();
            // A Status of "0" means no status filter is applied. Any other value narrows the
            // export to that Status, with single quotes doubled before they go into the SQL text.
            string sql = "select * FROM Employees WHERE RecordStatus=1";
            if (Status != "0")
            { sql = "select * FROM Employees WHERE RecordStatus=1 and Status='" + (Status ?? "").Replace("'", "''") + "'"; }
            DataTable EmployeeTemp = dal.getDataGridRecordsWithSQL(sql, "");
            // Each lookup table is loaded once here and searched in memory for every employee, so
            // the row loop does not query once per lookup column.
            DataTable dtCompanies = dal.getDataGridRecordsWithSQL("select CompanyId,CompanySName from Companies where CompanySName is not null and RecordStatus=1", "");
            DataTable dtDepartment = dal.getDataGridRecordsWithSQL("select DepartmentId,DepartmentSName from Departments where DepartmentSName is not null and RecordStatus=1", "");
            DataTable dtLocation = dal.getDataGridRecordsWithSQL("select LocationId,LocationCode from Locations where LocationCode is not null", "");
            DataTable dtDesignation = dal.getDataGridRecordsWithSQL("select DesignationId,DesignationCode from Designations where DesignationCode is not null", "");
            DataTable dtGrade = dal.getDataGridRecordsWithSQL("select GradeId,GradeCode from Grade where GradeCode is not null", "");
            DataTable dtTeam = dal.getDataGridRecordsWithSQL("select TeamId,TeamCode from Team where  TeamCode is not null", "");
            DataTable dtCategory = dal.getDataGridRecordsWithSQL("select CategoryId,CategorySName from Categories where  CategorySName is not null and recordstatus=1", "");
            DataTable dtEmploymentType = dal.getDataGridRecordsWithSQL("select EmploymentTypeId,EmploymentTypeCode from EmploymentType where  EmploymentTypeCode is not null", "");
            DataTable dtSalaryStructure = dal.getDataGridRecordsWithSQL("select SalaryStructureId,SalaryStructureName from PRoll_SalaryStructure where  SalaryStructureName is not null", "");
            DataTable dtExpensePolicy = dal.getDataGridRecordsWithSQL("select ExpensePolicyId,ExpensePolicyName from Proll_ExpensePolicy where  ExpensePolicyName is not null", "");
            DataTable dtShiftGroups = dal.getDataGridRecordsWithSQL("select ShiftGroupId,ShiftGroupCode from ShiftGroups where  ShiftGroupCode is not null", "");
            // A row with id 0 and the code "None" is put at the top of this table. An employee
            // whose group id is empty is first mapped to "0", so it resolves to this row and shows
            // as "None".
            DataRow dr = dtShiftGroups.NewRow();
            dr[0] = "0";
            dr[1] = "None";
            dtShiftGroups.Rows.InsertAt(dr, 0);
            DataTable dtHolidayGroups = dal.getDataGridRecordsWithSQL("select HolidayGroupId,HolidayGroupCode from HolidayGroups where  HolidayGroupCode is not null", "");
            DataRow rw = dtHolidayGroups.NewRow();
            rw[0] = "0";
            rw[1] = "None";
            dtHolidayGroups.Rows.InsertAt(rw, 0);
            DataTable dtMultiShiftGroup = dal.getDataGridRecordsWithSQL("select MultiShiftGroupId,MultiShiftGroupSName from MultiShiftGroups where  MultiShiftGroupSName is not null", "");
            DataRow mshGroup = dtMultiShiftGroup.NewRow();
            mshGroup[0] = "0";
            mshGroup[1] = "None";
            dtMultiShiftGroup.Rows.InsertAt(mshGroup, 0);
            DataTable dtShiftRotationMaster = dal.getDataGridRecordsWithSQL("select ShiftRotationMasterId,ShiftRotationMasterName from ShiftRoster where  ShiftRotationMasterName is not null", "");
            DataRow shrGroup = dtShiftRotationMaster.NewRow();
            shrGroup[0] = "0";
            shrGroup[1] = "None";
            dtShiftRotationMaster.Rows.InsertAt(shrGroup, 0);
            // The builder collects the whole export in memory and is returned to the caller
            // without being written anywhere.
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(Headers);
            foreach (DataRow rows in EmployeeTemp.Rows)
            {
                // Commas in the name are turned into semicolons so the name stays a single CSV
                // field.
                string Rowstr = rows["EmployeeCode"]?.ToString() + "," + rows["EmployeeName"]?.ToString().Replace(",", ";") + ",";
                foreach (string column in Columns)
                {
                    // Each lookup column follows the same pattern: the employee's id is used as a
                    // DataTable.Select filter such as "CompanyId=3". When no row matches, the
                    // field is written as "None".
                    if (column == "Company")
                    { string searchVal = rows["CompanyId"].ToString(); DataRow item = dtCompanies.Select("CompanyId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["CompanySName"].ToString() + ","; } }
                    else if (column == "Department")
                    { string searchVal = rows["DepartmentId"].ToString(); DataRow item = dtDepartment.Select("DepartmentId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["DepartmentSName"].ToString() + ","; } }
                    else if (column == "FinancialInstitution")
                    { string FinancialInstitutionId = (rows["FinancialInstitutionId"].Equals(DBNull.Value)) ? "0" : rows["FinancialInstitutionId"].ToString(); string select = "select FinancialInstitutionName from proll_FinancialInstitution where FinancialInstitutionId="+ FinancialInstitutionId; string Rslt = eTime_ExecuteScalarStr(select, ""); Rowstr += Rslt + ","; }
                    else if (column == "BankBranch")
                    { string FinancialInstitutionId = (rows["FinancialInstitutionId"].Equals(DBNull.Value)) ? "0" : rows["FinancialInstitutionId"].ToString(); string select = "select Branch from proll_FinancialInstitution where FinancialInstitutionId=" + FinancialInstitutionId; string Rslt = eTime_ExecuteScalarStr(select, ""); Rowstr += Rslt + ","; }
                    else if (column == "Category")
                    {
                        // Category is looked up by CategoryId, and the short name is written to
                        // the export.
                        string searchVal = rows["CategoryId"].ToString(); DataRow item = dtCategory.Select("CategoryId=" + searchVal).FirstOrDefault();
                        if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["CategorySName"].ToString() + ","; }
                    }
                    else if (column == "Location")
                    {
                        // The employee's Location column holds a LocationId, and the LocationCode
                        // is what gets exported.
                        string searchVal = rows["Location"].ToString(); DataRow item = dtLocation.Select("LocationId=" + searchVal).FirstOrDefault();
                        if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["LocationCode"].ToString() + ","; }
                    }
                    else if (column == "EmployementType")
                    { string searchVal = rows["EmployementType"].ToString(); DataRow item = dtEmploymentType.Select("EmploymentTypeId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["EmploymentTypeCode"].ToString() + ","; } }
                    else if (column == "Designation")
                    { string searchVal = rows["Designation"].ToString(); DataRow item = dtDesignation.Select("DesignationId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["DesignationCode"].ToString() + ","; } }
                    else if (column == "Grade")
                    { string searchVal = rows["Grade"].ToString(); DataRow item = dtGrade.Select("GradeId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["GradeCode"].ToString() + ","; } }
                    else if (column == "Team")
                    { string searchVal = rows["Team"].ToString(); DataRow item = dtTeam.Select("TeamId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["TeamCode"].ToString() + ","; } }
                    else if (column == "HolidayGroup")
                    { string searchVal = rows["HolidayGroup"] == null ? "0" : rows["HolidayGroup"].ToString(); if (string.IsNullOrWhiteSpace(searchVal)) { searchVal = "0"; } DataRow item = dtHolidayGroups.Select("HolidayGroupId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["HolidayGroupCode"].ToString() + ","; } }
                    else if (column == "ShiftGroup")
                    { string searchVal = rows["ShiftGroupId"] == null ? "0" : rows["ShiftGroupId"].ToString(); if (string.IsNullOrWhiteSpace(searchVal)) { searchVal = "0"; } DataRow item = dtShiftGroups.Select("ShiftGroupId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["ShiftGroupCode"].ToString() + ","; } }
                    else if (column == "ShiftRotationMaster")
                    { string searchVal = rows["ShiftRotationMasterId"] == null ? "0" : rows["ShiftRotationMasterId"].ToString(); if (string.IsNullOrWhiteSpace(searchVal)) { searchVal = "0"; } DataRow item = dtShiftRotationMaster.Select("ShiftRotationMasterId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["ShiftRotationMasterName"].ToString() + ","; } }
                    else if (column == "MultiShiftGroup")
                    { string searchVal = rows["MultiShiftGroupId"] == null ? "0" : rows["MultiShiftGroupId"].ToString(); if (string.IsNullOrWhiteSpace(searchVal)) { searchVal = "0"; } DataRow item = dtMultiShiftGroup.Select("MultiShiftGroupId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["MultiShiftGroupSName"].ToString() + ","; } }
                    else if (column == "SalaryStructure")
                    { string searchVal = rows["SalaryStructureId"] == System.DBNull.Value ? "0" : rows["SalaryStructureId"].ToString(); DataRow item = dtSalaryStructure.Select("SalaryStructureId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["SalaryStructureName"].ToString() + ","; } }
                    else if (column == "ExpensePolicy")
                    { string searchVal = rows["ExpensePolicyId"] == System.DBNull.Value ? "0" : rows["ExpensePolicyId"].ToString(); DataRow item = dtExpensePolicy.Select("ExpensePolicyId=" + searchVal).FirstOrDefault(); if (item == null) { Rowstr += "None" + ","; } else { Rowstr += item["ExpensePolicyName"].ToString() + ","; } }
                    else if (column == "PartnerDOB")
                    {
                        // Both important-date columns query proll_EmployeeImportantDates once per
                        // employee row, keyed by EmployeeId.
                        string EmployeeId = rows["EmployeeId"].ToString();
                        string select = "Select PartnerDOB from proll_EmployeeImportantDates where EmployeeId=" + EmployeeId;
                        // The date is written in dd-MMM-yyyy format, for example 05-Mar-1990,
                        // using whatever DateTime the helper returns.
                        string Rslt = eTime_ExecuteScalarDateTime(select, "").ToString("dd-MMM-yyyy"); Rowstr += Rslt + ",";
                    }
                    else if (column == "MarriageAnniversary")
                    {
                        string EmployeeId = rows["EmployeeId"].ToString();
                        string select = "Select MarriageAnniversary from proll_EmployeeImportantDates where EmployeeId=" + EmployeeId;
                        string Rslt = eTime_ExecuteScalarDateTime(select, "").ToString("dd-MMM-yyyy"); Rowstr += Rslt + ",";
                    }
                    else if (column == "ResidentialAddress" || column== "PermanentAddress")
                    { string Rslt = rows[column].ToString(); Rslt = Rslt.Replace("\"", "") .Replace(",", "").Replace("\r\n", "").Replace(",", " ").Replace("\n", " "); Rowstr += Rslt + ","; }
                    else if (column=="IsRecieveNotification" || column== "IsMarkAndroidWebAttendance" || column== "ISESINo" || column== "ISPFNo" || column== "IsRestrictPFcontri" || column== "IsZeroPension" || column== "IsZeroPT" || column== "IsTDSApplicable" || column== "IsMetro" || column== "IsInternationalWorker" || column== "IsEmployerPFRestrict" || column== "IsContractEmployee" || column== "ISGratuity" || column== "IsFinalSettlementDone" || column== "IsIgnoreIMEIValidation" || column== "IsTDSNotApplicable" || column== "IsZeroSection10Exemption" || column== "IsCompnayHead" || column== "IsDepartmentHead" || column== "IsHRManager" || column== "IsFinanceManager" || column== "IsAdminManager" || column== "IsOperationManager" || column== "IsConfirm")
                    { Rowstr += rows[column].ToString().Replace("-1", "FALSE").Replace("1","TRUE").Replace("0", "FALSE") + ","; }
                    else
                    { Rowstr += rows[column].ToString().Replace(",", ";") + ","; }
                }
                // The last column leaves a trailing comma, which is dropped before the line is
                // added. A line with no selected columns still ends with "code,name,", and this
                // trims it to "code,name".
                if (Rowstr.EndsWith(","))
                { Rowstr = Rowstr.Remove(Rowstr.LastIndexOf(",")); }
                builder.AppendLine(Rowstr).ToString();
            }
            return builder;
        }

        #endregion

        #region "Add EmployeeLocationLog"
        /// <summary>
        /// Stores one row in EmployeeTempLocation. UpdateDate is kept to the minute in yyyy-MM-dd
        /// HH:mm format, and single quotes in both addresses are doubled. A null address is stored
        /// as an empty string.
        /// </summary>
        public void Add_EmployeeTempLocation(EmployeeTempLocation objEmployeeTempLocation)
        {
            string sql = "Insert into EmployeeTempLocation(EmployeeId,UpdateDate,Distance,Duration,originAddress,destinationAddress) Values('" + objEmployeeTempLocation.EmployeeId.ToString() + "','" + objEmployeeTempLocation.UpdateDate.ToString("yyyy-MM-dd HH:mm") + "','" + objEmployeeTempLocation.Distance.ToString() + "','" + objEmployeeTempLocation.Duration.ToString() + "','" + (objEmployeeTempLocation.originAddress ?? "").Replace("'", "''") + "','" + (objEmployeeTempLocation.destinationAddress ?? "").Replace("'", "''") +"')";
            // The insert is sent through the scalar helper, and its return value is ignored.
            eTime_ExecuteScalarStr(sql,"");
        }

        /// <summary>
        /// Returns the Distance stored for this exact origin and destination address pair, using
        /// the same quote doubling as the insert so the text matches. Whatever the double helper
        /// yields for no rows is passed straight back to the caller.
        /// </summary>
        public double GetDistance(string originAddress, string destinationAddress)
        {
            return eTime_ExecuteScalarDouble("Select Distance from EmployeeTempLocation where originAddress = '" + (originAddress ?? "").Replace("'", "''") + "' and destinationAddress = '" + (destinationAddress ?? "").Replace("'", "''") + "' ", "");
        }
        #endregion

        #region "Get Geo Fencing Emp Ids Details"
        /// <summary>
        /// Returns the ids of active employees on 'Single Shift in a Day' in the given company as
        /// one comma-separated string. For example, ids 5 and 9 come back as "5,9", and no rows
        /// give "".
        /// </summary>
        public string GetEmployeeIdsByCompanyId(string CompanyId)
        {
            StringBuilder sb = new StringBuilder();
            int companyId;
            // When CompanyId is not a number, TryParse leaves companyId at 0, and the query runs
            // with 0.
            int.TryParse(CompanyId, out companyId);
            string sqlText = "select EmployeeId from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' AND CompanyId=" + companyId;
            DataTable dt = eTime_ReturnDataTable(sqlText, "");
            foreach (DataRow dr in dt.Rows)
            {
                sb.AppendLine(dr["EmployeeId"].ToString());
            }
            // AppendLine ends each id with Environment.NewLine. Replacing "\r\n" with commas
            // therefore gives the list only where the newline is CRLF, turning "5\r\n9\r\n" into
            // "5,9,".
            string EmpIds = sb.ToString().Replace("\r\n", ",");
            // The comma left after the last id is removed here.
            if (EmpIds.EndsWith(","))
            { EmpIds = EmpIds.Remove(EmpIds.LastIndexOf(",")); }
            return EmpIds;
        }
        /// <summary>
        /// Same as the company version, but filtered on DepartmentId. A department id that is not
        /// numeric becomes 0.
        /// </summary>
        public string GetEmployeeIdsByDepartmentId(string DepartmentId)
        {
            StringBuilder sb = new StringBuilder();
            int departmentId;
            int.TryParse(DepartmentId, out departmentId);
            string sqlText = "select EmployeeId from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' AND DepartmentId=" + departmentId;
            DataTable dt = eTime_ReturnDataTable(sqlText, "");
            foreach (DataRow dr in dt.Rows)
            {
                sb.AppendLine(dr["EmployeeId"].ToString());
            }
            string EmpIds = sb.ToString().Replace("\r\n", ",");
            if (EmpIds.EndsWith(","))
            { EmpIds = EmpIds.Remove(EmpIds.LastIndexOf(",")); }
            return EmpIds;

        }
        /// <summary>
        /// Same as the company version, but filtered on the employee's Location column, which holds
        /// a LocationId.
        /// </summary>
        public string GetEmployeeIdsByLocationId(string LocationId)
        {
            StringBuilder sb = new StringBuilder();
            int locationId;
            int.TryParse(LocationId, out locationId);
            string sqlText = "select EmployeeId from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' AND Location=" + locationId;
            DataTable dt = eTime_ReturnDataTable(sqlText, "");
            foreach (DataRow dr in dt.Rows)
            {
                sb.AppendLine(dr["EmployeeId"].ToString());
            }
            string EmpIds = sb.ToString().Replace("\r\n", ",");
            if (EmpIds.EndsWith(","))
            { EmpIds = EmpIds.Remove(EmpIds.LastIndexOf(",")); }
            return EmpIds;
        }
        #endregion

        #region "Add EmployeeFlow Transfer Log"
        /// <summary>
        /// Adds an EmpEntityTransfer row for the employee with this code on this date, unless a row
        /// already exists. Nothing is written when the code matches no employee, because the id is
        /// then not above 0.
        /// </summary>
        public void AddEntityTransferLog(string EmployeeCode, string TransferDate)
        {
            string sqlText = "SELECT EmployeeId FROM Employees WHERE EmployeeCode='" + (EmployeeCode ?? "").Replace("'", "''") + "'";
            int EmployeeId = eTime_ExecuteScalarInt(sqlText, "");
            if (EmployeeId > 0)
            {
                // The date is wrapped in # delimiters, and any # in the input is stripped first so
                // it cannot close the literal early.
                sqlText = string.Format("SELECT EmpEntityTransferId FROM EmpEntityTransfer WHERE EmployeeId={0} AND TransferDate=#{1}#", EmployeeId, (TransferDate ?? "").Replace("#", ""));
                // A result of 0 means no transfer is logged yet for this employee and date, so
                // repeated calls for the same pair insert only once.
                if (eTime_ExecuteScalarInt(sqlText, "") == 0)
                {
                    System.Collections.Hashtable ht = new System.Collections.Hashtable();
                    ht.Add("EmployeeId", EmployeeId);
                    ht.Add("TransferDate", TransferDate);
                    // UpdatedOn records the local server time when the log row was written.
                    ht.Add("UpdatedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // generateInsertCommand builds the INSERT text from the hashtable's column
                    // names and values.
                    sqlText = generateInsertCommand("EmpEntityTransfer", ht);
                    eTime_ExecuteNonQuery(sqlText, "");
                }
            }
        }
        #endregion

        #region "Import Employee Document Entries by Excel"
        /// <summary>
        /// Imports employee document rows from a comma-separated text file and returns a summary.
        /// The summary gives the count of saved rows and, when there are failures, one message per
        /// failed line joined with &lt;/br&gt;.
        /// </summary>
        public string ImportEmployeeDocumentMasterEntries(string path)
        {
            // Lines are split on '\n' only, so a CRLF file leaves a trailing '\r' on each line.
            // The Trim calls on each field remove it.
            string[] lines = System.IO.File.ReadAllText(path).Split('\n');
            int success = 0;
            StringBuilder sb = new StringBuilder();
            DocumentMasterDAL dal = new DocumentMasterDAL();
            foreach (String CSVrows in lines)
            {
                // Any line containing "EmployeeCode," is treated as a header and skipped, and
                // blank lines are skipped as well.
                if (!CSVrows.Contains("EmployeeCode,") && CSVrows.Trim() != "")
                {
                    // Each data line needs at least 14 comma-separated fields, or the indexing
                    // below throws. A comma inside a value shifts every later field.
                    string[] fields = CSVrows.Split(',');
                    string EmployeeCode = fields[0].Trim();
                    string employeeName = fields[1].Trim();
                    string DocumentNumber = fields[2].Trim();
                    string DocumentName = fields[3].Replace("'", "").Trim();
                    string DocumentIssueCity = fields[4].Replace("'", "").Trim();
                    string DocumentIssuerCompany = fields[5].Replace("'", "").Trim();
                    string DocumentIssueDate = fields[6].Replace("'", "").Trim();
                    string DocumentStartDate = fields[7].Replace("'", "").Trim();
                    string DocumentExpiredOnDate = fields[8].Replace("'", "").Trim();
                    string DocumentValue = fields[9].Replace("'", "").Trim();
                    // The description comes from the last field, index 13, while the email alert
                    // settings sit in fields 10 to 12.
                    string DocumentDescription = fields[13].Replace("'", "").Trim();
                    string IsSendEmailAlert = fields[10].Replace("'", "").Trim();
                    string EmailAlertSendBeforeDays = fields[11].Replace("'", "").Trim();
                    string NotificationEmailIDs = fields[12].Replace("'", "").Trim();

                    string EmployeeId = GetEmployeeIdByEmployeeCode(EmployeeCode);
                    string DocumentMasterId = dal.GetDocumentMasterIdByDocumentName(DocumentName);

                    string result = "";
                    // Later checks overwrite earlier messages. If both the employee and the
                    // document name are missing, the line reports "Document Name not exists", and
                    // a bad date overrides both.
                    if (EmployeeId == "0") { result = "Employee not exists"; }
                    if (DocumentMasterId == "0") { result = "Document Name not exists"; }
                    DateTime dtIssueDate, dtStartDate = DateTime.MinValue, dtExpiredOnDate = DateTime.MinValue;
                    // The || short-circuits, so once the issue date fails to parse, the start and
                    // expiry dates are not parsed at all.
                    if (!DateTime.TryParse(DocumentIssueDate, out dtIssueDate) || !DateTime.TryParse(DocumentStartDate, out dtStartDate) || !DateTime.TryParse(DocumentExpiredOnDate, out dtExpiredOnDate)) { result = "Invalid document date for employee " + EmployeeCode; }
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        Hashtable ht = new Hashtable();
                        string SqlStr = "";
                        // An EmployeeDocumentMasterId of 0 is passed to the add-or-edit call along
                        // with an empty SqlStr.
                        ht.Add("EmployeeDocumentMasterId", 0);
                        ht.Add("DocumentMasterId", DocumentMasterId);
                        ht.Add("EmployeeId", EmployeeId);
                        ht.Add("DocumentNumber", DocumentNumber);
                        ht.Add("DocumentIssueCity", DocumentIssueCity);
                        ht.Add("DocumentIssuerCompany", DocumentIssuerCompany);
                        ht.Add("DocumentIssueDate", dtIssueDate.ToString("yyyy-MM-dd"));
                        ht.Add("DocumentStartDate", dtStartDate.ToString("yyyy-MM-dd"));
                        ht.Add("DocumentExpiredOnDate", dtExpiredOnDate.ToString("yyyy-MM-dd"));
                        ht.Add("DocumentValue", DocumentValue);
                        ht.Add("Description", DocumentDescription);
                        ht.Add("IsEmailAlert", IsSendEmailAlert);
                        ht.Add("EmailAlertSentBeforeDays", EmailAlertSendBeforeDays);
                        ht.Add("EmailNotificationMailIds", NotificationEmailIDs);
                        // Both last-sent dates start at 1900-01-01, which marks that no alert or
                        // notification has been sent yet.
                        ht.Add("LastEmailAlertSentOn", "1900-01-01");
                        ht.Add("LastEmailNotificationSentOn", "1900-01-01");
                        EmployeeDocumentMasterDAL EmployeeDocumentMasterdal = new EmployeeDocumentMasterDAL();
                        result = EmployeeDocumentMasterdal.AddorEditEmployeeDocumentMaster(ht, SqlStr);
                    }
                    // A line counts as a success when its result is empty or contains "Saved
                    // Successfully". Any other text is kept as that line's error message.
                    if (!string.IsNullOrWhiteSpace(result) && !result.Contains("Saved Successfully")) { sb.AppendLine(result); } else { success++; }
                }
            }
            // The error lines, joined by CRLF from AppendLine, are turned into HTML line breaks
            // for display.
            string errorList = sb.ToString().Replace("\r\n", "</br>");
            if (!string.IsNullOrWhiteSpace(errorList))
            {
                return "Total " + success.ToString() + " Records Imported Successfully and below error occured for other entries </br> - " + errorList;
            }
            else { return "Total " + success.ToString() + " Records Imported Successfully."; }
        }
        #endregion

        /// <summary>
        /// Returns the working, active employees with their department, company, location and
        /// designation names. Because every join is an inner join, an employee missing any of those
        /// four links is left out of the chart.
        /// </summary>
        public List<EmployeeDirectoryModel> GetOrganizationCharList()
        {
            string selSql = "SELECT Employees.EmployeeId,Employees.EmployeeCode,Employees.Gender, Employees.EmployeeName, Departments.DepartmentSName, Companies.CompanySName, Locations.LocationName, Designations.DesignationsName FROM     Employees INNER JOIN   Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN   Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN   Locations ON Employees.Location = Locations.LocationId INNER JOIN   Designations ON Employees.Designation = Designations.DesignationId where Employees.RecordStatus=1 and Employees.Status='Working'";
            DataTable dt= eTime_ReturnDataTable(selSql, "");
            // Rows are mapped onto EmployeeDirectoryModel objects by
            // CommonFunction.ConvertDataTable, and the table is disposed once the list is built.
            List <EmployeeDirectoryModel>  lstEmployeeDirectoryModel = CommonFunction.ConvertDataTable<EmployeeDirectoryModel>(dt);
            dt.Dispose();
            return lstEmployeeDirectoryModel;
        }

        /// <summary>
        /// Returns one reporting manager of the employee, chosen from those managers whose own
        /// employee record is active and has Status 'Working'. The query has no ORDER BY, so when
        /// there are several such managers, the one returned is not fixed.
        /// </summary>
        public int GetReportToId(int EmployeeId)
        {
            string sqlText = "Select top 1 ReportingManagerId from EmployeeReportingManagers inner join Employees on EmployeeReportingManagers.ReportingManagerId=Employees.EmployeeId  where RecordStatus=1 and Status='Working'  and EmployeeReportingManagers.EmployeeId=" + EmployeeId; 
            return eTime_ExecuteScalarInt(sqlText,"");
        }

        /// <summary>
        /// Selects the constant 1 when the employee has any answer row for this survey, and lets
        /// the bool helper turn that scalar into the result.
        /// </summary>
        public bool IsAlreadyAnswerGiven(int EmployeeId, int SurveryId)
        {
            string Sql = "select 1 from HRMS_EmployeeSurveryQuestionAnswer where employeeid=" + EmployeeId + " and SurveryId=" + SurveryId;
            return this.eTime_ExecuteScalarbool(Sql,"");
        }

        /// <summary>
        /// Returns the INSERT_DATE of one answer row for this employee and survey. With no ORDER
        /// BY, this is whichever row the query meets first, not necessarily the earliest or latest.
        /// </summary>
        public DateTime GetSurveySubmittedOn(int EmployeeId, int SurveryId)
        {
            string Sql = "select top 1 INSERT_DATE from HRMS_EmployeeSurveryQuestionAnswer where employeeid=" + EmployeeId + " and SurveryId=" + SurveryId;
            return this.eTime_ExecuteScalarDateTime(Sql, "");
        }
    }
}

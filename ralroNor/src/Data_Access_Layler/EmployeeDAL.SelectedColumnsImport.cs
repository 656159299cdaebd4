/*
 * Looks up master-data ids by code, reads document and identity lists, applies small direct
 * updates to employee and survey rows, and bulk-updates existing employees from a comma-separated
 * file. Each query is an inline SQL string run through the inherited eTime_ helpers. String
 * arguments and file values placed directly into a query have their single quotes doubled. The
 * import pairs each data line's fields by position with the caller's Columns list and turns names
 * into foreign-key ids. It collects those changes in a Hashtable that becomes one UPDATE of
 * Employees per row, while a few columns write to other tables or trigger leave and device work as
 * they are met. Problems are gathered into a text report instead of stopping the import.
 */
using ralroNor.ClassObj;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Web.Security;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Resolves a designation code to its id, returned as text. A lookup that yields 0 falls
        /// back to the row whose code is 'None', so callers get the placeholder designation's id
        /// instead of an unknown code's 0.
        /// </summary>
        public string GetDesignationIdByDesignationCode(string DesignationCode)
        {
            // Doubling single quotes keeps the code inside the SQL literal, so a code O'Neil is
            // sent as 'O''Neil'. A null code is treated as an empty string.
            string spname = "SELECT DesignationId FROM Designations WHERE DesignationCode='" + (DesignationCode ?? "").Replace("'", "''") + "'";
            int DesignationId = eTime_ExecuteScalarInt(spname);
            // Zero is taken as "not found". The second query reads the 'None' row, and if that is
            // also absent the returned text is whatever that query yields.
            if (DesignationId == 0)
            {
                spname = "SELECT DesignationId FROM Designations WHERE DesignationCode='None'";
                DesignationId = eTime_ExecuteScalarInt(spname);
            }
            return (DesignationId.ToString());
        }
        /// <summary>
        /// Same pattern as the designation lookup, for the Grade table: the id for the code, or the
        /// id of the 'None' grade when the first query gives 0.
        /// </summary>
        public string GetGradeIdByGradeCode(string GradeCode)
        {
            string spname = "SELECT GradeId FROM Grade WHERE GradeCode='" + (GradeCode ?? "").Replace("'", "''") + "'";
            int GradeId = eTime_ExecuteScalarInt(spname);
            if (GradeId == 0)
            {
                spname = "SELECT GradeId FROM Grade WHERE GradeCode='None'";
                GradeId = eTime_ExecuteScalarInt(spname);
            }
            return (GradeId.ToString());
        }

        /// <summary>
        /// Reverse lookup from a team id to its TeamCode. There is no 'None' fallback here, and the
        /// id is quoted as a string literal in the WHERE clause.
        /// </summary>
        public string GetTeamByTeamId(string TeamId)
        {
            string spname = "SELECT TeamCode FROM Team WHERE TeamId='" + (TeamId ?? "").Replace("'", "''") + "'";
            return eTime_ExecuteScalarStr(spname).ToString();
        }
        /// <summary>
        /// Counts only employees with RecordStatus 1 and status 'working', so resigned or inactive
        /// rows are excluded from the total.
        /// </summary>
        public long GetTotalEmployeeCount()
        {

            string spname = "Select count(*) from employees where RecordStatus=1 and status='working'";
            return (eTime_ExecuteScalarLong(spname));

        }
        /// <summary>
        /// Team id for a team code, falling back to the 'None' team when the first query gives 0,
        /// and returned as text like the other lookups.
        /// </summary>
        public string GetTeamIdByTeamCode(string TeamCode)
        {
            string spname = "SELECT TeamId FROM Team WHERE TeamCode='" + (TeamCode ?? "").Replace("'", "''") + "'";
            int TeamId = eTime_ExecuteScalarInt(spname);
            if (TeamId == 0)
            {
                spname = "SELECT TeamId FROM Team WHERE TeamCode='None'";
                TeamId = eTime_ExecuteScalarInt(spname);
            }
            return (TeamId.ToString());
        }
        /// <summary>
        /// Returns the EmploymentTypeId (not a name) for the given EmploymentTypeCode, using the
        /// same 'None' fallback when the first query gives 0.
        /// </summary>
        public string GetEmploymentTypeByEmploymentType(string EmploymentTypeCode)
        {
            string spname = "SELECT EmploymentTypeId FROM EmploymentType WHERE EmploymentTypeCode='" + (EmploymentTypeCode ?? "").Replace("'", "''") + "'";
            int EmploymentTypeId = eTime_ExecuteScalarInt(spname);
            if (EmploymentTypeId == 0)
            {
                spname = "SELECT EmploymentTypeId FROM EmploymentType WHERE EmploymentTypeCode='None'";
                EmploymentTypeId = eTime_ExecuteScalarInt(spname);
            }
            return (EmploymentTypeId.ToString());
        }

        //Candidate Upload Document
        public List<CandidateUploadDocument> Get_CandidateUploadDocument(int CandidateId)
        {
            DataTable dt = new DataTable();
            // The inner join drops any candidate document whose UploadDocumentId has no
            // UploadDocument row. The left join keeps documents whose type has no category,
            // leaving CategoryName null.
            string spname = "SELECT CandidateUploadDocument.CandidateUploadDocumentId, CandidateUploadDocument.CandidateId, " +
                        "CandidateUploadDocument.UploadDocumentId, CandidateUploadDocument.UploadDocumentFile, UploadDocument.UploadDocumentName, Categories.CategoryName " +
                        "FROM CandidateUploadDocument " +
                        "INNER JOIN UploadDocument ON CandidateUploadDocument.UploadDocumentId = UploadDocument.UploadDocumentId " +
                        "left JOIN Categories ON UploadDocument.CategoryId = Categories.CategoryId " +
            "where CandidateId = '" + CandidateId + "'";
            // Rows are filled into the DataTable and then mapped by
            // CommonFunction.ConvertDataTable into CandidateUploadDocument objects, one per row.
            eTime_FillDataTable(spname, "", dt, "");
            return CommonFunction.ConvertDataTable<CandidateUploadDocument>(dt);
        }

        public List<EmployeeUploadDocument> Get_EmployeeUploadDocument(int EmployeeId)
        {
            DataTable dt = new DataTable();
            // Categories is right-joined to Employees so employees without a category still
            // appear, with a null CategoryName. The two inner joins keep only employees that have
            // upload documents whose type exists. Expr1 repeats the UploadDocumentId under a
            // second name.
            string spname = "SELECT Categories.CategoryName, Employees.EmployeeName, Employees.EmployeeCode, EmployeeUploadDocument.EmployeeUploadDocumentId, EmployeeUploadDocument.EmployeeId, EmployeeUploadDocument.UploadDocumentId,  " +
                       "EmployeeUploadDocument.UploadDocumentFile, UploadDocument.UploadDocumentName, UploadDocument.UploadDocumentId AS Expr1  " +
         "FROM Categories RIGHT JOIN " +
         "Employees ON Categories.CategoryId = Employees.CategoryId INNER JOIN " +
         "EmployeeUploadDocument ON Employees.EmployeeId = EmployeeUploadDocument.EmployeeId INNER JOIN " +
         "UploadDocument ON EmployeeUploadDocument.UploadDocumentId = UploadDocument.UploadDocumentId " +
            "where EmployeeUploadDocument.EmployeeId = '" + EmployeeId + "'";
            eTime_FillDataTable(spname, "", dt, "");
            return CommonFunction.ConvertDataTable<EmployeeUploadDocument>(dt);
        }


        public List<Identity> Get_EmployeeIdentityDocument(int EmployeeId)
        {
            DataTable dt = new DataTable();
            // Unlike the upload-document query, Categories is inner-joined here. An employee whose
            // CategoryId has no Categories row therefore returns no identity rows.
            // proll_Identity.* brings every identity column for mapping into Identity objects.
            string spname = "SELECT Categories.CategoryName, Employees.EmployeeName, Employees.EmployeeCode, proll_Identity.* " +
                        "FROM Categories INNER JOIN " +
                        "Employees ON Categories.CategoryId = Employees.CategoryId INNER JOIN " +
                        "proll_Identity ON Employees.EmployeeId = proll_Identity.EmployeeId " +
           "where proll_Identity.EmployeeId = '" + EmployeeId + "'";
            eTime_FillDataTable(spname, "", dt, "");
            return CommonFunction.ConvertDataTable<Identity>(dt);
        }

        //End

        //Employee Survery

        public void UpdateEmployeeMappedSurvery(bool IsConfirm, bool IsextendedbyMonth, int ExtendedMonth, int EmployeeId, int SurveryId, string LastUpdatedby)
        {
            // Booleans are written as 0 or 1 through Convert.ToInt16. LastUpdatedOn gets today's
            // date in yyyy-MM-dd without a time part. Only the row matching both EmployeeId and
            // SurveryId is updated.
            string spname = "update HRMS_EmployeeMappedSurvery set " +
                            "IsConfirm = " + Convert.ToInt16(IsConfirm) + " ," +
                            "IsextendedbyMonth = " + Convert.ToInt16(IsextendedbyMonth) + "," +
                            "ExtendedMonth = " + ExtendedMonth + " , " +
                            "LastUpdatedOn = '" + DateTime.Now.ToString("yyyy-MM-dd") + "' , " +
                            "LastUpdatedby= '" + (LastUpdatedby ?? "").Replace("'", "''") + "' " +
                            "where EmployeeId = " + EmployeeId + " and SurveryId=" + SurveryId + " ";
            eTime_ExecuteNonQuery(spname);
        }

        //End

        //Employee Confirmation

        public void UpdateEmployeesDOC(int EmployeeId, int ExtendedMonth)
        {
            // The month shift is done by SQL dateadd on the stored DOC, so a negative
            // ExtendedMonth moves the date earlier. In SQL Server an end-of-January DOC plus one
            // month lands on the last day of February.
            string spname = "update Employees set DOC = dateadd(month, " + ExtendedMonth + " , DOC) " +
                            " where EmployeeId = " + EmployeeId + " ";
            eTime_ExecuteNonQuery(spname);
        }

        public void UpdateEmployeesConfirmation(int EmployeeId)
        {
            // Marks the employee as confirmed. Nothing else on the row, such as DOC, is changed.
            string spname = "update Employees set IsConfirm = 1 where EmployeeId = " + EmployeeId + " ";
            eTime_ExecuteNonQuery(spname);
        }

        public void UpdateEmployeesResignation(int EmployeeId)
        {
            // Resignation date is set to today's date (yyyy-MM-dd) and Status to 'Resigned' in one
            // statement for the given employee.
            string spname = "update Employees set DOR = '" + DateTime.Now.ToString("yyyy-MM-dd") + "',Status='Resigned' where EmployeeId = " + EmployeeId + " ";
            eTime_ExecuteNonQuery(spname);
        }
        /// <summary>
        /// Updates existing employees from a CSV whose field order matches Columns: field i holds
        /// the value for Columns[i]. Columns must not name more fields than a row has, or values[i]
        /// runs past the array. Each column name should appear once, because Hashtable.Add throws
        /// on a key already present. Returns a success count only when no row produced an error.
        /// Otherwise it returns just the accumulated error text, even though valid rows were still
        /// updated.
        /// </summary>
        public string ImportEmployeeSelectedDetails(string path, string LoginName, List<string> Columns)
        {
            // The whole file is read at once and split on '\n'. A trailing '\r' from Windows line
            // endings is stripped later, per row.
            string[] str = System.IO.File.ReadAllText(path).Split('\n');
            int totalrecords = 0;
            StringBuilder error = new StringBuilder();
            // A separate EmployeeDAL instance is used for the code-existence check, id lookup and
            // staff details. The other database calls go through this instance.
            EmployeeDAL helper = new EmployeeDAL();

            // Starts at 1 and is incremented before each processed line, so the first data line
            // after the header is reported as row 2, as in a spreadsheet.
            int RowNumber = 1;
            foreach (string s in str)
            {
                // Blank lines are skipped, as is any line containing the text EmployeeCode. This
                // is how the header line is dropped, and a data line containing that text would be
                // dropped too.
                if (!(string.IsNullOrWhiteSpace(s) || s.Contains("EmployeeCode")))
                {
                    RowNumber++;
                    Hashtable hash = new Hashtable();
                    // A plain comma split with no quote handling: a value that itself contains a
                    // comma shifts every later field one position to the right.
                    string[] values = s.Trim().Replace("\r", "").Split(',');
                    int i = 0;
                    string sqlquery;
                    // The first field is always treated as the employee code, whatever Columns
                    // says about position 0.
                    string EmployeeCode = values[0];
                    // The special-character check runs on the whole lower-cased line. A failing
                    // row gets an error entry and is skipped entirely, with no update and no
                    // count.
                    if (CommonFunction.IsContainsSpecialCharacter(s.ToLower())) { error.AppendLine("Row Number - " + RowNumber + " Contains Special character. Special characters are not allowed due to security reason."); continue; }
                    // Rows whose code is not already in Employees are rejected. This import only
                    // updates existing employees and never inserts new ones.
                    if (!(helper.IsEmployeeCodeExists(EmployeeCode)))
                    {
                        error.AppendLine("invalid Employeecode-" + EmployeeCode);
                        continue;
                    }
                    else
                    {
                        // The employee id is needed for writes outside the Employees UPDATE:
                        // banking rows and the important-dates table.
                        string EmployeeId = helper.GetEmployeeIdByEmployeeCode(EmployeeCode);
                        // IFSCCode and Branch are remembered as their columns pass, for use by the
                        // FinancialInstitution column. Both must come before FinancialInstitution
                        // in Columns, or they are still empty when the bank row is built.
                        string IFSCCode = "";
                        string Branch = "";
                        foreach (string column in Columns)
                        {
                            // Blank, EmployeeCode and EmployeeName columns consume a field
                            // position but write nothing. The code stays the row key and the name
                            // is left unchanged.
                            if (string.IsNullOrWhiteSpace(column) || column == "EmployeeCode" || column == "EmployeeName") { i++; continue; }
                            string columnvalue = values[i];
                            // This check sits outside the else-if chain below. An IFSCCode value
                            // is therefore both remembered here and, by reaching the final else,
                            // written to the Employees column of the same name.
                            if (column == "IFSCCode")
                            {
                                IFSCCode = columnvalue;
                            }
                            else if (column == "Branch" || column == "BankBranch")
                                Branch = columnvalue;
                            // Name-to-id columns such as this one look up the id and store it in
                            // the hash. A name that does not resolve adds an error line but leaves
                            // the rest of the row to be processed and saved.
                            if (column == "Company" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT CompanyId FROM Companies WHERE CompanySName='" + columnvalue.Replace("'", "''") + "'";
                                int CompanyId = eTime_ExecuteScalarInt(sqlquery);
                                if (CompanyId > 0)
                                {
                                    hash.Add("CompanyId", CompanyId);
                                }
                                else
                                { error.AppendLine("Company is not exists Employeecode-" + values[0]); }
                            }
                            else if (column == "Department" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT DepartmentId FROM Departments WHERE DepartmentSName='" + columnvalue.Replace("'", "''") + "'";
                                int DepartmentId = eTime_ExecuteScalarInt(sqlquery);
                                if (DepartmentId > 0)
                                {
                                    hash.Add("DepartmentId", DepartmentId);
                                }
                                else
                                {
                                    error.AppendLine("Department is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if ((column == "DOJ" || column == "DOC" || column == "DOR" || column == "DOB" || column == "ActualDOJ" || column == "ActualDOB" || column == "LeaveCreditFromDate") && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                try
                                {
                                    // Dates must pass the yyyy-MM-dd check before conversion. A
                                    // failing value adds an error, is not stored, and the other
                                    // columns continue.
                                    if (!(CommonFunction.IsValidDate_yyyy_MM_dd_Format(columnvalue)))
                                        error.AppendLine("Column " + column + " is not a valid date, it should be yyyy-MM-dd format-" + values[0]);
                                    else
                                    {
                                        // Re-formatting after parsing normalises the stored text
                                        // to yyyy-MM-dd, whatever the parsed value looked like.
                                        columnvalue = Convert.ToDateTime(columnvalue).ToString("yyyy-MM-dd");

                                        // A changed leave-credit start date recalculates the leave
                                        // summary at once, from the employee's current DOJ and
                                        // DOC. This only happens when the employee resolves to a
                                        // StaffId above 0 and the new date differs from the stored
                                        // one.
                                        if (column == "LeaveCreditFromDate")
                                        {
                                            Staff staff = helper.GetEmployeeDetailsByEmployeeCode(EmployeeCode);
                                            if (Convert.ToDateTime(staff.LeaveCreditFromDate).Date != Convert.ToDateTime(columnvalue).Date && staff.StaffId > 0)
                                            {
                                                UpdateEmployeeLeaveSummary(staff.AttSettingId.ToString(), staff.StaffId.ToString(), staff.Gender.ToString(), staff.DOJ, Convert.ToDateTime(staff.DOJ), Convert.ToDateTime(staff.DOC), Convert.ToDateTime(columnvalue), "LeaveDate");
                                            }
                                        }
                                        else if (column == "DOR")
                                        {
                                            // The device code is looked up for this employee so
                                            // they can be removed from attendance devices when the
                                            // resignation date has arrived.
                                            DateTime dt = Convert.ToDateTime(columnvalue);
                                            string EmployeeCodeInDevice = GetEmployeeCodeInDeviceByEmployeeCode(EmployeeCode);
                                            // A DOR of today or earlier deletes the employee from
                                            // the device and sets Status to Resigned. A future DOR
                                            // is only stored, with no device or status change.
                                            if (dt.Date <= DateTime.Now.Date)
                                            {
                                                DeleteEmployeeFromDevice(EmployeeCodeInDevice, true);
                                                // The try discards the exception Hashtable.Add
                                                // raises if a Status key is already in the hash, for
                                                // example from a Status column processed earlier.
                                                try
                                                {
                                                    hash.Add("Status", "Resigned");
                                                }
                                                catch (Exception) { }
                                            }
                                        }
                                        // Every valid date column, DOR and LeaveCreditFromDate
                                        // included, is also written under its own name to
                                        // Employees.
                                        hash.Add(column, columnvalue);
                                    }

                                }
                                catch (Exception)
                                {
                                    // Any exception in this block, including one raised by the
                                    // leave-summary or device calls, is reported with this same
                                    // date-format message.
                                    error.AppendLine("Column " + column + " is not a valid date, it should be yyyy-MM-dd format-" + values[0]);
                                }
                                // The date branch advances the field index itself and skips the
                                // shared increment at the end of the loop body.
                                i++; continue;
                            }
                            else if (column == "Category" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT CategoryId FROM Categories WHERE CategorySName='" + columnvalue.Replace("'", "''") + "'";
                                int CategoryId = eTime_ExecuteScalarInt(sqlquery);
                                if (CategoryId > 0)
                                {
                                    hash.Add("CategoryId", CategoryId);
                                }
                                else
                                {
                                    error.AppendLine("Category is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "FinancialInstitution")
                            {
                                if (!(string.IsNullOrWhiteSpace(columnvalue)))
                                {
                                    // A bank row is built from this value plus the remembered
                                    // Branch and IFSCCode. PinCode is always blank. The data goes
                                    // to the banking table, not to the Employees update.
                                    EmployeeBanking emp = new EmployeeBanking();
                                    emp.BankName = columnvalue;
                                    emp.Branch = Branch;
                                    emp.PinCode = "";
                                    emp.IFSC = IFSCCode;
                                    emp.EmployeeId = Convert.ToInt32(EmployeeId);
                                    // Both branch and IFSC are required. Without either one, no
                                    // banking record is added and the error names the employee
                                    // code.
                                    if (string.IsNullOrWhiteSpace(Branch) || string.IsNullOrWhiteSpace(IFSCCode))
                                    {
                                        error.AppendLine("BankBranch and  IFSCCode cannot be blank Employeecode-" + values[0]);
                                        i++; continue;
                                    }
                                    // The banking insert goes through CandidateDAL and is written
                                    // immediately, before this row's Employees UPDATE runs.
                                    CandidateDAL candidate = new CandidateDAL();
                                    candidate.Addproll_EmployeeBanking(emp);
                                    i++; continue;
                                }
                                i++; continue;
                            }
                            else if (column == "Branch" || column == "BankBranch")
                            {
                                // Branch and BankBranch values were already captured above for the
                                // banking record, so they are not written to Employees.
                                i++; continue;
                            }
                            else if (column == "SalaryStructure" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT SalaryStructureId FROM PRoll_SalaryStructure WHERE SalaryStructureName='" + columnvalue.Replace("'", "''") + "'";
                                int SalaryStructureId = eTime_ExecuteScalarInt(sqlquery);
                                if (SalaryStructureId > 0)
                                {
                                    hash.Add("SalaryStructureId", SalaryStructureId);
                                }
                                else
                                {
                                    error.AppendLine("SalaryStructure is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "ExpensePolicy" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT ExpensePolicyId FROM Proll_ExpensePolicy WHERE ExpensePolicyName='" + columnvalue.Replace("'", "''") + "'";
                                int ExpensePolicyId = eTime_ExecuteScalarInt(sqlquery);
                                if (ExpensePolicyId > 0)
                                {
                                    hash.Add("ExpensePolicyId", ExpensePolicyId);
                                }
                                else
                                {
                                    error.AppendLine("ExpensePolicy is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "Location" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT LocationId FROM Locations WHERE LocationCode='" + columnvalue.Replace("'", "''") + "'";
                                int LocationId = eTime_ExecuteScalarInt(sqlquery);
                                if (LocationId > 0)
                                {
                                    // The Location, EmployementType, Designation, Grade, Team,
                                    // HolidayGroup and MultiShiftGroup ids are stored under the
                                    // plain column name rather than an Id-suffixed key. The
                                    // Employees columns with these names receive the numeric id.
                                    hash.Add("Location", LocationId);
                                }
                                else
                                {
                                    error.AppendLine("Location is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "EmployementType" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT EmploymentTypeId FROM EmploymentType WHERE EmploymentTypeCode='" + columnvalue.Replace("'", "''") + "'";
                                int EmploymentTypeId = eTime_ExecuteScalarInt(sqlquery);
                                if (EmploymentTypeId > 0)
                                {
                                    hash.Add("EmployementType", EmploymentTypeId);
                                }
                                else
                                {
                                    error.AppendLine("EmployementType is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "Designation" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT DesignationId FROM Designations WHERE DesignationCode='" + columnvalue.Replace("'", "''") + "'";
                                int DesignationId = eTime_ExecuteScalarInt(sqlquery);
                                if (DesignationId > 0)
                                {
                                    hash.Add("Designation", DesignationId);
                                }
                                else
                                {
                                    error.AppendLine("Designation is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "Grade" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT GradeId FROM Grade WHERE GradeCode='" + columnvalue.Replace("'", "''") + "'";
                                int GradeId = eTime_ExecuteScalarInt(sqlquery);
                                if (GradeId > 0)
                                {
                                    hash.Add("Grade", GradeId);
                                }
                                else
                                {
                                    error.AppendLine("Grade is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "Team" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT TeamId FROM Team WHERE TeamCode='" + columnvalue.Replace("'", "''") + "'";
                                int TeamId = eTime_ExecuteScalarInt(sqlquery);
                                if (TeamId > 0)
                                {
                                    hash.Add("Team", TeamId);
                                }
                                else
                                {
                                    error.AppendLine("Team is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "HolidayGroup" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT HolidayGroupId FROM HolidayGroups WHERE HolidayGroupCode='" + columnvalue.Replace("'", "''") + "'";
                                int HolidayGroupId = eTime_ExecuteScalarInt(sqlquery);
                                if (HolidayGroupId > 0)
                                {
                                    hash.Add("HolidayGroup", HolidayGroupId);
                                }
                                else
                                {
                                    error.AppendLine("HolidayGroup is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "ShiftGroup" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT ShiftGroupId FROM ShiftGroups WHERE ShiftGroupCode='" + columnvalue.Replace("'", "''") + "'";
                                int ShiftGroupId = eTime_ExecuteScalarInt(sqlquery);
                                if (ShiftGroupId > 0)
                                {
                                    hash.Add("ShiftGroupId", ShiftGroupId);
                                }
                                else
                                {
                                    error.AppendLine("ShiftGroup is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "ShiftRotationMaster" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT ShiftRotationMasterId FROM ShiftRoster WHERE ShiftRotationMasterName='" + columnvalue.Replace("'", "''") + "'";
                                int ShiftRotationMasterId = eTime_ExecuteScalarInt(sqlquery);
                                if (ShiftRotationMasterId > 0)
                                {
                                    hash.Add("ShiftRotationMasterId", ShiftRotationMasterId);
                                }
                                else
                                {
                                    error.AppendLine("ShiftRotationMaster is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "MarriageAnniversary" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                // The important-dates table has at most the one row this code
                                // targets per employee. It checks for an existing row and then
                                // updates it or inserts a new one immediately, outside the
                                // Employees UPDATE. The value is written as given, without the
                                // yyyy-MM-dd check used for other dates.
                                sqlquery = "SELECT 1 FROM proll_EmployeeImportantDates WHERE EmployeeId='" + EmployeeId + "'";
                                if (eTime_ExecuteScalarInt(sqlquery) > 0)
                                {
                                    sqlquery = "Update proll_EmployeeImportantDates set MarriageAnniversary='" + columnvalue.Replace("'", "''") + "' where EmployeeId=" + EmployeeId + "";
                                    eTime_ExecuteNonQuery(sqlquery);
                                }
                                else
                                {
                                    sqlquery = "Insert into proll_EmployeeImportantDates(EmployeeId,MarriageAnniversary) values('" + EmployeeId + "','" + columnvalue.Replace("'", "''") + "')";
                                    eTime_ExecuteNonQuery(sqlquery);
                                }
                            }
                            else if (column == "PartnerDOB" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                // Same check-then-update-or-insert on proll_EmployeeImportantDates
                                // as for MarriageAnniversary, for the partner's date of birth.
                                sqlquery = "SELECT 1 FROM proll_EmployeeImportantDates WHERE EmployeeId='" + EmployeeId + "'";
                                if (eTime_ExecuteScalarInt(sqlquery) > 0)
                                {
                                    sqlquery = "Update proll_EmployeeImportantDates set PartnerDOB='" + columnvalue.Replace("'", "''") + "' where EmployeeId=" + EmployeeId + "";
                                    eTime_ExecuteNonQuery(sqlquery);
                                }
                                else
                                {
                                    sqlquery = "Insert into proll_EmployeeImportantDates(EmployeeId,PartnerDOB) values('" + EmployeeId + "','" + columnvalue.Replace("'", "''") + "')";
                                    eTime_ExecuteNonQuery(sqlquery);
                                }
                            }
                            else if (column == "MultiShiftGroup" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT MultiShiftGroupId FROM MultiShiftGroups WHERE MultiShiftGroupSName='" + columnvalue.Replace("'", "''") + "'";
                                int MultiShiftGroupId = eTime_ExecuteScalarInt(sqlquery);
                                if (MultiShiftGroupId > 0)
                                {
                                    hash.Add("MultiShiftGroup", MultiShiftGroupId);
                                }
                                else
                                {
                                    error.AppendLine("MultiShiftGroup is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "SalaryStructure" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                sqlquery = "SELECT SalaryStructureId FROM PRoll_SalaryStructure WHERE SalaryStructureName='" + columnvalue.Replace("'", "''") + "'";
                                int SalaryPolicyId = eTime_ExecuteScalarInt(sqlquery);
                                if (SalaryPolicyId > 0)
                                {
                                    hash.Add("SalaryStructureId", SalaryPolicyId);
                                }
                                else
                                {
                                    error.AppendLine("SalaryStructure is not exists Employeecode-" + values[0]);
                                }
                            }
                            else if (column == "LoginPassword" && !(string.IsNullOrWhiteSpace(columnvalue)))
                            {
                                // Passwords are stored only in the form returned by
                                // CommonFunction.Encrypt. The plain text from the file is never
                                // put in the hash.
                                columnvalue = CommonFunction.Encrypt(columnvalue);
                                hash.Add(column, columnvalue);
                            }
                            else
                            {
                                // Any other column is copied to Employees under its own name, so
                                // each such name in Columns must be a real column of that table.
                                string strvalue = columnvalue;
                                // Matching is case-insensitive and by substring. TRUE becomes 1
                                // and False becomes 0, and any value merely containing these words
                                // is rewritten in place too, so Falsetto becomes 0tto.
                                if (columnvalue.ToLower().Contains("true") || columnvalue.ToLower().Contains("false"))
                                {
                                    strvalue = columnvalue.ToLower().Replace("true", "1").Replace("false", "0");
                                }
                                hash.Add(column, strvalue);
                            }
                            i++;
                        }
                        // Rows are matched by the code from the file, quotes doubled, not by the
                        // EmployeeId looked up earlier.
                        string WhereCondition = " EmployeeCode='" + values[0].Replace("'", "''") + "'";
                        // When no column added anything to the hash, no UPDATE is issued. The
                        // row's direct writes, such as banking or important dates, have already
                        // happened.
                        if (hash.Count > 0)
                        {
                            sqlquery = generateUpdateCommand("Employees", hash, WhereCondition);
                            eTime_ExecuteNonQuery(sqlquery);
                        }
                        // Counts every existing-code row that reaches this point, including rows
                        // with lookup errors or nothing to update.
                        totalrecords++;
                    }
                }
            }
            // Any error line replaces the success message entirely, so callers see no count
            // whenever at least one row had a problem.
            if (string.IsNullOrWhiteSpace(error.ToString()))
                return ("Total " + totalrecords +
                    " Employees Updated Successfully.");
            else return error.ToString();
        }
        //End
    }
}

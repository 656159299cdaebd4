/*
 * Reads and writes an employee's self-service profile sections, customer visits, tax-regime flag
 * and resignation records in the payroll and HRMS tables. Most profile sections share four generic
 * helpers. GetProfileRows and GetProfileRow select rows by EmployeeId or by key and map them onto
 * a class through CommonFunction.ConvertDataTable. AddProfileRow and UpdateProfileRow turn an
 * object's public scalar properties into a column Hashtable through GetProfileColumns for the
 * inherited insert and update calls. Values travel as @p0, @p1 parameters, while table and column
 * names are joined into the SQL text; DeleteData checks such names with IsSqlName first. Several
 * writes also add a line through objLoggingManagement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        #region Employee profile (portal): address, contact, dependents, medical, skills, languages, past experience, education, important dates, banking

        // The profile sections are kept in the payroll tables proll_<Section>, keyed by <Section>Id
        // and joined to the employee by EmployeeId (the same tables GetEmployeeAddressList and its
        // neighbours read).

        public List<EmployeeAddress> GetEmployeeAddress(int EmployeeId) { return GetProfileRows<EmployeeAddress>("proll_EmployeeAddress", EmployeeId); }
        /// <summary>
        /// GetProfileRow returns a newly constructed object rather than null when no row has this
        /// key, so callers must tell "not found" apart by the object's default values.
        /// </summary>
        public EmployeeAddress GetEmployeeAddressData(int EmployeeAddressId) { return GetProfileRow<EmployeeAddress>("proll_EmployeeAddress", "EmployeeAddressId", EmployeeAddressId); }
        /// <summary>
        /// The key column is left out of the inserted columns, so the database supplies the new
        /// EmployeeAddressId and any id already on the object is ignored.
        /// </summary>
        public void Addproll_EmployeeAddress(EmployeeAddress objEmployeeAddress) { AddProfileRow("proll_EmployeeAddress", "EmployeeAddressId", objEmployeeAddress); }
        /// <summary>
        /// The update matches on the object's own key and sets every other public scalar property,
        /// so properties the caller left unset overwrite the stored values with their defaults.
        /// </summary>
        public void Updateproll_EmployeeAddress(EmployeeAddress objEmployeeAddress) { UpdateProfileRow("proll_EmployeeAddress", "EmployeeAddressId", objEmployeeAddress.EmployeeAddressId, objEmployeeAddress); }

        public List<EmployeeContact> GetEmployeeContact(int EmployeeId) { return GetProfileRows<EmployeeContact>("proll_EmployeeContact", EmployeeId); }
        public EmployeeContact GetEmployeeContactData(int EmployeeContactId) { return GetProfileRow<EmployeeContact>("proll_EmployeeContact", "EmployeeContactId", EmployeeContactId); }
        public void Addproll_EmployeeContact(EmployeeContact objEmployeeContact) { AddProfileRow("proll_EmployeeContact", "EmployeeContactId", objEmployeeContact); }
        public void Updateproll_EmployeeContact(EmployeeContact objEmployeeContact) { UpdateProfileRow("proll_EmployeeContact", "EmployeeContactId", objEmployeeContact.EmployeeContactId, objEmployeeContact); }

        public List<EmployeeDependents> GetEmployeeDependents(int EmployeeId) { return GetProfileRows<EmployeeDependents>("proll_EmployeeDependents", EmployeeId); }
        public EmployeeDependents GetEmployeeDependentsData(int EmployeeDependentsId) { return GetProfileRow<EmployeeDependents>("proll_EmployeeDependents", "EmployeeDependentsId", EmployeeDependentsId); }
        public void Addproll_EmployeeDependents(EmployeeDependents objEmployeeDependents) { AddProfileRow("proll_EmployeeDependents", "EmployeeDependentsId", objEmployeeDependents); }
        public void Updateproll_EmployeeDependents(EmployeeDependents objEmployeeDependents) { UpdateProfileRow("proll_EmployeeDependents", "EmployeeDependentsId", objEmployeeDependents.EmployeeDependentsId, objEmployeeDependents); }

        public List<EmployeeMedical> GetEmployeeMedical(int EmployeeId) { return GetProfileRows<EmployeeMedical>("proll_EmployeeMedical", EmployeeId); }
        public EmployeeMedical GetEmployeeMedicalData(int EmployeeMedicalId) { return GetProfileRow<EmployeeMedical>("proll_EmployeeMedical", "EmployeeMedicalId", EmployeeMedicalId); }
        public void Addproll_EmployeeMedical(EmployeeMedical objEmployeeMedical) { AddProfileRow("proll_EmployeeMedical", "EmployeeMedicalId", objEmployeeMedical); }
        public void Updateproll_EmployeeMedical(EmployeeMedical objEmployeeMedical) { UpdateProfileRow("proll_EmployeeMedical", "EmployeeMedicalId", objEmployeeMedical.EmployeeMedicalId, objEmployeeMedical); }

        public List<EmployeeSkills> GetEmployeeSkills(int EmployeeId) { return GetProfileRows<EmployeeSkills>("proll_EmployeeSkills", EmployeeId); }
        public EmployeeSkills GetEmployeeSkillsData(int EmployeeSkillsId) { return GetProfileRow<EmployeeSkills>("proll_EmployeeSkills", "EmployeeSkillsId", EmployeeSkillsId); }
        public void Addproll_EmployeeSkills(EmployeeSkills objEmployeeSkills) { AddProfileRow("proll_EmployeeSkills", "EmployeeSkillsId", objEmployeeSkills); }
        public void Updateproll_EmployeeSkills(EmployeeSkills objEmployeeSkills) { UpdateProfileRow("proll_EmployeeSkills", "EmployeeSkillsId", objEmployeeSkills.EmployeeSkillsId, objEmployeeSkills); }

        public List<EmployeeLangugae> GetEmployeeLangugae(int EmployeeId) { return GetProfileRows<EmployeeLangugae>("proll_EmployeeLangugae", EmployeeId); }
        public EmployeeLangugae GetEmployeeLangugaeData(int EmployeeLangugaeId) { return GetProfileRow<EmployeeLangugae>("proll_EmployeeLangugae", "EmployeeLangugaeId", EmployeeLangugaeId); }
        public void Addproll_EmployeeLangugae(EmployeeLangugae objEmployeeLangugae) { AddProfileRow("proll_EmployeeLangugae", "EmployeeLangugaeId", objEmployeeLangugae); }
        public void Updateproll_EmployeeLangugae(EmployeeLangugae objEmployeeLangugae) { UpdateProfileRow("proll_EmployeeLangugae", "EmployeeLangugaeId", objEmployeeLangugae.EmployeeLangugaeId, objEmployeeLangugae); }

        public List<EmployeePastExperience> GetEmployeePastExperience(int EmployeeId) { return GetProfileRows<EmployeePastExperience>("proll_EmployeePastExperience", EmployeeId); }
        public EmployeePastExperience GetEmployeePastExperienceData(int EmployeePastExperienceId) { return GetProfileRow<EmployeePastExperience>("proll_EmployeePastExperience", "EmployeePastExperienceId", EmployeePastExperienceId); }
        public void Addproll_EmployeePastExperience(EmployeePastExperience objEmployeePastExperience) { AddProfileRow("proll_EmployeePastExperience", "EmployeePastExperienceId", objEmployeePastExperience); }
        public void Updateproll_EmployeePastExperience(EmployeePastExperience objEmployeePastExperience) { UpdateProfileRow("proll_EmployeePastExperience", "EmployeePastExperienceId", objEmployeePastExperience.EmployeePastExperienceId, objEmployeePastExperience); }

        public List<EmployeeEducation> GetEmployeeEducation(int EmployeeId) { return GetProfileRows<EmployeeEducation>("proll_EmployeeEducation", EmployeeId); }
        public EmployeeEducation GetEmployeeEducationData(int EmployeeEducationId) { return GetProfileRow<EmployeeEducation>("proll_EmployeeEducation", "EmployeeEducationId", EmployeeEducationId); }
        public void Addproll_EmployeeEducation(EmployeeEducation objEmployeeEducation) { AddProfileRow("proll_EmployeeEducation", "EmployeeEducationId", objEmployeeEducation); }
        public void Updateproll_EmployeeEducation(EmployeeEducation objEmployeeEducation) { UpdateProfileRow("proll_EmployeeEducation", "EmployeeEducationId", objEmployeeEducation.EmployeeEducationId, objEmployeeEducation); }

        /// <summary>
        /// The employee's important dates (one row per employee); a new object for the employee
        /// when none are stored yet.
        /// </summary>
        public EmployeeImportantDates GetEmployeeImportantDates(int EmployeeId)
        {
            // The query has no order by, so if more than one row exists for the employee, which
            // one comes first is up to the database.
            List<EmployeeImportantDates> objList = GetProfileRows<EmployeeImportantDates>("proll_EmployeeImportantDates", EmployeeId);
            if (objList.Count > 0)
            {
                return objList[0];
            }
            // With no stored row, the caller gets an object carrying only EmployeeId, ready to be
            // filled in and passed to Addproll_EmployeeImportantDates.
            return new EmployeeImportantDates() { EmployeeId = EmployeeId };
        }
        public void Addproll_EmployeeImportantDates(EmployeeImportantDates objEmployeeImportantDates) { AddProfileRow("proll_EmployeeImportantDates", "EmployeeImportantDatesId", objEmployeeImportantDates); }
        public void Updateproll_EmployeeImportantDates(EmployeeImportantDates objEmployeeImportantDates) { UpdateProfileRow("proll_EmployeeImportantDates", "EmployeeImportantDatesId", objEmployeeImportantDates.EmployeeImportantDatesId, objEmployeeImportantDates); }

        /// <summary>
        /// The employee's bank as set on the employee (Employees.FinancialInstitutionId and
        /// IFSCCode, the bank in PRoll_FinancialInstitution).
        /// </summary>
        public EmployeeBanking GetEmployeeBanking(int EmployeeId)
        {
            EmployeeBanking objEmployeeBanking = new EmployeeBanking() { EmployeeId = EmployeeId };
            // The left outer join keeps the employee when FinancialInstitutionId is null or
            // matches no bank; the bank name and branch then come back as DBNull, which
            // Convert.ToString turns into empty strings.
            DataTable objData = eTime_ReturnDataTableWithParameters("select PRoll_FinancialInstitution.FinancialInstitutionName, PRoll_FinancialInstitution.Branch, Employees.IFSCCode from Employees left outer join PRoll_FinancialInstitution on Employees.FinancialInstitutionId=PRoll_FinancialInstitution.FinancialInstitutionId where Employees.EmployeeId=@p0", "", EmployeeId);
            // For an unknown EmployeeId no row is returned, and the object keeps only EmployeeId
            // with the other fields as constructed.
            if (objData.Rows.Count > 0)
            {
                objEmployeeBanking.BankName = Convert.ToString(objData.Rows[0]["FinancialInstitutionName"]);
                objEmployeeBanking.Branch = Convert.ToString(objData.Rows[0]["Branch"]);
                objEmployeeBanking.IFSC = Convert.ToString(objData.Rows[0]["IFSCCode"]);
            }
            objData.Dispose();
            return objEmployeeBanking;
        }

        /// <summary>
        /// Sets the employee's bank, the same way the candidate's banking is taken over on joining.
        /// </summary>
        public void Addproll_EmployeeBanking(EmployeeBanking objEmployeeBanking)
        {
            // All of the work, including any logging, is left to CandidateDAL; this method adds
            // nothing of its own.
            new CandidateDAL().Addproll_EmployeeBanking(objEmployeeBanking);
        }

        /// <summary>
        /// Deletes the rows of TableName whose ColumnName equals ColumnValue. The profile sections
        /// name their table without the payroll prefix (EmployeeAddress for
        /// proll_EmployeeAddress); names with a module prefix (Onboarding_..., HRMS_...) are used
        /// as given.
        /// </summary>
        public void DeleteData(string TableName, string ColumnName, string ColumnValue)
        {
            // The names are checked before the prefix is added, because they go into the SQL text
            // itself; only identifier-shaped names pass, and anything else stops the call before
            // any SQL runs.
            if (!IsSqlName(TableName) || !IsSqlName(ColumnName))
            {
                throw new ArgumentException("Invalid table or column name.");
            }
            // The underscore test decides the prefix: "EmployeeAddress" becomes
            // "proll_EmployeeAddress", while "HRMS_Customers" and "proll_EmployeeAddress" already
            // contain one and are left as they are.
            if (!TableName.Contains("_"))
            {
                TableName = "proll_" + TableName;
            }
            // ColumnValue is bound as the @p0 parameter. Every matching row is deleted, and a
            // value that matches nothing deletes nothing without raising an error.
            eTime_ExecuteNonQueryWithParameters("delete from " + TableName + " where " + ColumnName + "=@p0", "", ColumnValue);
            // The log line is written after the delete whether or not any row was removed.
            objLoggingManagement.InserLog(TableName + " deleted - " + ColumnName + "=" + ColumnValue, "0", "0");
        }

        private static bool IsSqlName(string Name)
        {
            // A name must start with a letter or underscore and continue with letters, digits or
            // underscores only. For example, "EmployeeId" passes, while "dbo.Employees", a name
            // containing a space and an empty string all fail.
            return !string.IsNullOrWhiteSpace(Name) && System.Text.RegularExpressions.Regex.IsMatch(Name, "^[A-Za-z_][A-Za-z0-9_]*$");
        }

        private List<T> GetProfileRows<T>(string TableName, int EmployeeId) where T : new()
        {
            // TableName always comes from the constant names in the wrappers above, so the
            // concatenated text takes no caller input; the employee id is bound as @p0.
            DataTable objData = eTime_ReturnDataTableWithParameters("select * from " + TableName + " where EmployeeId=@p0", "", EmployeeId);
            List<T> objList = CommonFunction.ConvertDataTable<T>(objData);
            objData.Dispose();
            return objList;
        }

        private T GetProfileRow<T>(string TableName, string KeyColumn, int KeyValue) where T : new()
        {
            // KeyColumn and TableName are likewise constants from the callers; only KeyValue is
            // bound as a parameter.
            DataTable objData = eTime_ReturnDataTableWithParameters("select * from " + TableName + " where " + KeyColumn + "=@p0", "", KeyValue);
            List<T> objList = CommonFunction.ConvertDataTable<T>(objData);
            objData.Dispose();
            // A missing row yields new T(), and if several rows share the key, the first one
            // returned is used.
            return objList.Count > 0 ? objList[0] : new T();
        }

        // The columns of a profile row are the public properties of its class (the key column is
        // generated by the database and left out).
        private static Hashtable GetProfileColumns(object objRow, string KeyColumn)
        {
            // Property names become column names exactly as they stand, so each included property
            // is written to the column of the same name.
            Hashtable objHashtable = new Hashtable();
            foreach (PropertyInfo objProperty in objRow.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // The key is skipped so the database can generate it on insert and so an update
                // never rewrites it; write-only properties and indexers are skipped because
                // GetValue cannot read them without an index.
                if (objProperty.Name == KeyColumn || !objProperty.CanRead || objProperty.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                // Nullable wrappers are unwrapped, so an int? or DateTime? property is treated
                // like int or DateTime and kept.
                Type objType = Nullable.GetUnderlyingType(objProperty.PropertyType) ?? objProperty.PropertyType;
                // Properties of class type, such as lists or nested objects, are not columns and
                // are skipped; string is the one reference type kept.
                if (objType != typeof(string) && !objType.IsValueType)
                {
                    continue;
                }
                // A null string or an empty nullable is added to the table as null.
                object objValue = objProperty.GetValue(objRow, null);
                if (objValue is DateTime)
                {
                    // DateTime values are sent as "yyyy-MM-dd HH:mm:ss" text on a 24-hour clock,
                    // so fractions of a second are dropped.
                    objValue = ((DateTime)objValue).ToString("yyyy-MM-dd HH:mm:ss");
                }
                else if (objValue is bool)
                {
                    // Booleans are stored as numbers, so true becomes 1 and false becomes 0.
                    objValue = (bool)objValue ? 1 : 0;
                }
                objHashtable.Add(objProperty.Name, objValue);
            }
            return objHashtable;
        }

        private void AddProfileRow(string TableName, string KeyColumn, object objRow)
        {
            // The insert uses the column table without the key; see GetProfileColumns for how
            // values are converted.
            eTime_InsertWithParameters(TableName, GetProfileColumns(objRow, KeyColumn));
        }

        private void UpdateProfileRow(string TableName, string KeyColumn, int KeyValue, object objRow)
        {
            // The key column is absent from the set list and is used only to pick the row, with
            // KeyValue as the value to match.
            eTime_UpdateWithParameters(TableName, GetProfileColumns(objRow, KeyColumn), KeyColumn, KeyValue);
        }
        #endregion

        #region Customer visits (HRMS_EmployeeVisit, HRMS_Customers, HRMS_Purpose)

        /// <summary>
        /// The employee's visits planned to begin between FromDate and ToDate (whole days), with
        /// customer and purpose names.
        /// </summary>
        public List<HRMS_EmployeeVisit> GetHRMSEmployeeVisit(int EmployeeId, DateTime FromDate, DateTime ToDate)
        {
            // The inner join drops visits whose employee row is missing. The left joins keep
            // visits with no matching customer or purpose, whose names then come back as null. The
            // newest planned start comes first.
            string strSQL = "select HRMS_EmployeeVisit.*, Employees.EmployeeCode, Employees.EmployeeName, HRMS_Customers.CustomerName, HRMS_Purpose.PurposeName from HRMS_EmployeeVisit inner join Employees on HRMS_EmployeeVisit.EmployeeId=Employees.EmployeeId " +
                "left outer join HRMS_Customers on HRMS_EmployeeVisit.CustomerId=HRMS_Customers.CustomerId left outer join HRMS_Purpose on HRMS_EmployeeVisit.PurposeId=HRMS_Purpose.PurposeId " +
                "where HRMS_EmployeeVisit.EmployeeId=@p0 and HRMS_EmployeeVisit.VisitBeginTime>=@p1 and HRMS_EmployeeVisit.VisitBeginTime<@p2 order by HRMS_EmployeeVisit.VisitBeginTime desc";
            // The range is half-open over whole days. Given FromDate on the 10th at 15:30 and
            // ToDate on the 12th at 09:00, the bounds become the 10th at 00:00:00 inclusive and
            // the 13th at 00:00:00 exclusive, so all of the 12th is included.
            DataTable objData = eTime_ReturnDataTableWithParameters(strSQL, "", EmployeeId, FromDate.Date.ToString("yyyy-MM-dd HH:mm:ss"), ToDate.Date.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));
            List<HRMS_EmployeeVisit> objList = CommonFunction.ConvertDataTable<HRMS_EmployeeVisit>(objData);
            objData.Dispose();
            return objList;
        }

        public string Add_HRMS_EmployeeVisit(HRMS_EmployeeVisit objHRMS_EmployeeVisit)
        {
            // The insert writes all ten visit columns, including IsApproved and the actual times
            // as the object holds them.
            eTime_InsertWithParameters("HRMS_EmployeeVisit", GetEmployeeVisitColumns(objHRMS_EmployeeVisit));
            objLoggingManagement.InserLog(" Employee Visit Added - EmployeeId " + objHRMS_EmployeeVisit.EmployeeId.ToString(), "0", "0");
            // The text returned is a fixed message shown to the user, not an id for the new row.
            return "Visit Saved Successfully.";
        }

        public string Update_HRMS_EmployeeVisit(HRMS_EmployeeVisit objHRMS_EmployeeVisit)
        {
            Hashtable objHashtable = GetEmployeeVisitColumns(objHRMS_EmployeeVisit);
            // The visit keeps its employee, its approval and the actual times recorded on the visit.
            objHashtable.Remove("EmployeeId");
            // Removing these keys leaves the stored approval and actual times untouched, whatever
            // values the edited object carries.
            objHashtable.Remove("IsApproved");
            objHashtable.Remove("ActualVisitBeginTime");
            objHashtable.Remove("ActualVisitEndTime");
            // The row is matched on EmployeeVisitId, which GetEmployeeVisitColumns never includes,
            // so the id itself is not rewritten.
            eTime_UpdateWithParameters("HRMS_EmployeeVisit", objHashtable, "EmployeeVisitId", objHRMS_EmployeeVisit.EmployeeVisitId);
            objLoggingManagement.InserLog(" Employee Visit Updated - EmployeeVisitId " + objHRMS_EmployeeVisit.EmployeeVisitId.ToString(), "0", "0");
            return "Visit Updated Successfully.";
        }

        private static Hashtable GetEmployeeVisitColumns(HRMS_EmployeeVisit objHRMS_EmployeeVisit)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeId", objHRMS_EmployeeVisit.EmployeeId);
            objHashtable.Add("CustomerId", objHRMS_EmployeeVisit.CustomerId);
            objHashtable.Add("PurposeId", objHRMS_EmployeeVisit.PurposeId);
            // These DateTime properties are always formatted, so an unset one is written as the
            // text of DateTime.MinValue.
            objHashtable.Add("VisitBeginTime", objHRMS_EmployeeVisit.VisitBeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
            objHashtable.Add("VisitEndTime", objHRMS_EmployeeVisit.VisitEndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            objHashtable.Add("ActualVisitBeginTime", objHRMS_EmployeeVisit.ActualVisitBeginTime.ToString("yyyy-MM-dd HH:mm:ss"));
            objHashtable.Add("ActualVisitEndTime", objHRMS_EmployeeVisit.ActualVisitEndTime.ToString("yyyy-MM-dd HH:mm:ss"));
            // A null remark is stored as an empty string.
            objHashtable.Add("Remarks", objHRMS_EmployeeVisit.Remarks ?? "");
            objHashtable.Add("IsApproved", objHRMS_EmployeeVisit.IsApproved ? 1 : 0);
            // A visit with no status is saved as "Pending".
            objHashtable.Add("VisitStatus", objHRMS_EmployeeVisit.VisitStatus ?? "Pending");
            return objHashtable;
        }

        public HRMS_Customers Get_HRMS_CustomersDetails(int CustomerId)
        {
            // The customers table goes through the same generic reader as the profile sections, so
            // an unknown CustomerId yields an empty HRMS_Customers.
            return GetProfileRow<HRMS_Customers>("HRMS_Customers", "CustomerId", CustomerId);
        }

        public string Add_HRMS_Customers(HRMS_Customers objHRMS_Customers)
        {
            // The insert and the message returned both come from HRMSManagement.
            return new HRMSManagement().Add_HRMS_Customers(objHRMS_Customers);
        }

        public string Update_HRMS_Customers(HRMS_Customers objHRMS_Customers)
        {
            // Every public scalar property except CustomerId is written, so fields the caller left
            // unset replace the stored values with their defaults.
            eTime_UpdateWithParameters("HRMS_Customers", GetProfileColumns(objHRMS_Customers, "CustomerId"), "CustomerId", objHRMS_Customers.CustomerId);
            objLoggingManagement.InserLog(" HRMS Customer Updated -" + objHRMS_Customers.CustomerName, "0", "0");
            // Updates return the same "Saved" text as adds.
            return "Customer Saved Successfully.";
        }

        public HRMS_Purpose Get_HRMS_PurposeDetails(int PurposeId)
        {
            return GetProfileRow<HRMS_Purpose>("HRMS_Purpose", "PurposeId", PurposeId);
        }

        public string Add_HRMS_Purpose(HRMS_Purpose objHRMS_Purpose)
        {
            // PurposeId is left out so the database assigns it; every other scalar property of
            // HRMS_Purpose becomes a column.
            eTime_InsertWithParameters("HRMS_Purpose", GetProfileColumns(objHRMS_Purpose, "PurposeId"));
            objLoggingManagement.InserLog(" HRMS Purpose Inserted -" + objHRMS_Purpose.PurposeName, "0", "0");
            return "Purpose Saved Successfully.";
        }

        public string Update_HRMS_Purpose(HRMS_Purpose objHRMS_Purpose)
        {
            eTime_UpdateWithParameters("HRMS_Purpose", GetProfileColumns(objHRMS_Purpose, "PurposeId"), "PurposeId", objHRMS_Purpose.PurposeId);
            objLoggingManagement.InserLog(" HRMS Purpose Updated -" + objHRMS_Purpose.PurposeName, "0", "0");
            return "Purpose Saved Successfully.";
        }
        #endregion

        #region Income tax declaration

        /// <summary>
        /// Whether the employee has opted for the new tax regime (Employees.IsNewTaxRegime).
        /// </summary>
        public bool IsNewTaxRegime(int EmployeeId)
        {
            // Only a stored value of 1 counts as the new regime; any other result reads as the old
            // regime.
            return eTime_ExecuteScalarIntWithParameters("select IsNewTaxRegime from Employees where EmployeeId=@p0", "", EmployeeId) == 1;
        }

        public void UpdateNewTaxRegime(int EmployeeId, int IsNewTaxRegime)
        {
            // The value is stored exactly as passed and is not restricted to 0 or 1; the log line
            // shows "New" only for 1.
            eTime_ExecuteNonQueryWithParameters("update Employees set IsNewTaxRegime=@p0 where EmployeeId=@p1", "", IsNewTaxRegime, EmployeeId);
            objLoggingManagement.InserLog("Tax regime updated for EmployeeId " + EmployeeId.ToString() + " - " + (IsNewTaxRegime == 1 ? "New" : "Old"), "0", "0");
        }

        /// <summary>
        /// A senior citizen for income tax: 60 years old or more by the end of the current
        /// financial year (31 March). An employee without a date of birth is not.
        /// </summary>
        public bool IsEmployeeSeniorSetizen(int EmployeeId)
        {
            object objDOB = eTime_ExecuteScalarWithParameters("select DOB from Employees where EmployeeId=@p0", "", EmployeeId);
            DateTime dtDOB;
            // A missing date of birth, text that does not parse, or a year of 1901 or earlier is
            // all treated as having no date of birth, so the employee is not a senior citizen.
            if (objDOB == null || objDOB == DBNull.Value || !DateTime.TryParse(objDOB.ToString(), out dtDOB) || dtDOB.Year <= 1901)
            {
                return false;
            }
            // January to March belong to the financial year that began the previous April. In
            // February of year Y the year is Y-1 and it ends on 31 March of Y; in May of Y it ends
            // on 31 March of Y+1.
            int intFinancialYear = DateTime.Now.Month <= 3 ? DateTime.Now.Year - 1 : DateTime.Now.Year;
            DateTime dtFinancialYearEnd = new DateTime(intFinancialYear + 1, 3, 31);
            // Turning 60 on the closing day itself counts: a birth date of 31 March, 60 years
            // before the year end, gives an equal date and so returns true.
            return dtDOB.AddYears(60) <= dtFinancialYearEnd;
        }

        public string GetExemptionNameByTDSExemptionId(string TDSExemptionId)
        {
            int intTDSExemptionId;
            // An id that does not parse becomes 0, and the query then looks for exemption 0.
            int.TryParse(TDSExemptionId, out intTDSExemptionId);
            return eTime_ExecuteScalarStrWithParameters("select ExemptionName from PRoll_TDSExemption where TDSExemptionId=@p0", "", intTDSExemptionId);
        }

        /// <summary>
        /// Mail addresses (comma separated) of the working finance managers of the employee's
        /// company, who are told about uploaded declaration proofs.
        /// </summary>
        public string GetFinanceManagerMailId(string EmployeeId)
        {
            int intEmployeeId;
            // As above, an unparseable id becomes 0, which normally matches no company, so the
            // result is empty.
            int.TryParse(EmployeeId, out intEmployeeId);
            // The subquery finds the employee's company. Only active (RecordStatus=1) working
            // finance managers of that company are chosen, which includes the employee if they are
            // one.
            DataTable objData = eTime_ReturnDataTableWithParameters("select Email from Employees where IsFinanceManager=1 and RecordStatus=1 and Status='Working' and CompanyId in (select CompanyId from Employees where EmployeeId=@p0)", "", intEmployeeId);
            List<string> lstMailIds = new List<string>();
            foreach (DataRow dr in objData.Rows)
            {
                string strEmail = Convert.ToString(dr["Email"]).Trim();
                // Blank addresses and exact repeats are dropped. The comparison is case-sensitive,
                // so two addresses that differ only in letter case are both kept.
                if (strEmail != "" && !lstMailIds.Contains(strEmail))
                {
                    lstMailIds.Add(strEmail);
                }
            }
            objData.Dispose();
            // When no manager qualifies, the result is an empty string.
            return string.Join(",", lstMailIds);
        }
        #endregion

        #region Resignation

        /// <summary>
        /// The employee's open resignation (not withdrawn) or, when there is none, a new one
        /// under the employee's exit policy with the last working day at the end of the policy's
        /// notice period.
        /// </summary>
        public EmployeeExitWorkFlow GetEmployeeExitPolicyDetails(string EmployeeId, bool IsRequestFromManager)
        {
            // Convert.ToInt32 throws on non-numeric text, unlike the TryParse calls above, and
            // turns a null string into 0.
            int intEmployeeId = Convert.ToInt32(EmployeeId);
            EmployeeExitWorkFlow objEmployeeExitWorkFlow = new EmployeeExitWorkFlow();
            // The left join returns the employee even without an exit policy; ExitPolicyId and
            // NoticePeriodDays then read as 0, and the proposed last working day is today.
            DataTable objData = eTime_ReturnDataTableWithParameters("select Employees.EmployeeId, Employees.EmployeeCode, Employees.Gender, Employees.ExitPolicyId, ExitPolicy.NoticePeriodDays from Employees left outer join ExitPolicy on Employees.ExitPolicyId=ExitPolicy.ExitPolicyId where Employees.EmployeeId=@p0", "", intEmployeeId);
            if (objData.Rows.Count > 0)
            {
                DataRow dr = objData.Rows[0];
                objEmployeeExitWorkFlow.EmployeeId = intEmployeeId;
                objEmployeeExitWorkFlow.EmployeeCode = Convert.ToString(dr["EmployeeCode"]);
                objEmployeeExitWorkFlow.Gender = Convert.ToString(dr["Gender"]);
                objEmployeeExitWorkFlow.ExitPolicyId = dr["ExitPolicyId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["ExitPolicyId"]);
                int intNoticePeriodDays = dr["NoticePeriodDays"] == DBNull.Value ? 0 : Convert.ToInt32(dr["NoticePeriodDays"]);
                // The proposal is today plus the notice days as text; for example, 30 notice days
                // gives the date 30 days from now in dd-MMM-yyyy form.
                objEmployeeExitWorkFlow.LastWorkingDay = DateTime.Now.AddDays(intNoticePeriodDays).ToString("dd-MMM-yyyy");
            }
            objData.Dispose();

            // The open-resignation test matches SubmitEmployeeResignation, with null or 0 meaning
            // not withdrawn, so this view and the submit check agree; the newest open row wins.
            DataTable objOpen = eTime_ReturnDataTableWithParameters("select EmployeeExitWorkFlowId, LastWorkingDay from EmployeeExitWorkFlow where EmployeeId=@p0 and (IsResignationWithDraw is null or IsResignationWithDraw=0) order by EmployeeExitWorkFlowId desc", "", intEmployeeId);
            if (objOpen.Rows.Count > 0)
            {
                objEmployeeExitWorkFlow.EmployeeExitWorkFlowId = Convert.ToInt32(objOpen.Rows[0]["EmployeeExitWorkFlowId"]);
                // A stored last working day replaces the policy-based proposal; if it is null, the
                // proposal from the first query is kept.
                if (objOpen.Rows[0]["LastWorkingDay"] != DBNull.Value)
                {
                    objEmployeeExitWorkFlow.LastWorkingDay = Convert.ToDateTime(objOpen.Rows[0]["LastWorkingDay"]).ToString("dd-MMM-yyyy");
                }
            }
            objOpen.Dispose();
            return objEmployeeExitWorkFlow;
        }

        public ExitPolicy GetExitPolicyDetails(int ExitPolicyId)
        {
            return new ExitPolicyDAL().GetExitPolicyDetails(ExitPolicyId);
        }

        /// <summary>
        /// Records the resignation (EmployeeExitWorkFlow) for the approvers of the exit workflow.
        /// An employee with an open resignation cannot resign again.
        /// </summary>
        public string SubmitEmployeeResignation(EmployeeExitWorkFlow objEmployeeExitWorkFlow)
        {
            // Counting with the same open condition as GetEmployeeExitPolicyDetails stops a second
            // open resignation; a withdrawn one does not block a new submission.
            int intOpen = eTime_ExecuteScalarIntWithParameters("select count(*) from EmployeeExitWorkFlow where EmployeeId=@p0 and (IsResignationWithDraw is null or IsResignationWithDraw=0)", "", objEmployeeExitWorkFlow.EmployeeId);
            if (intOpen > 0)
            {
                return "Resignation has already been submitted.";
            }
            DateTime dtLastWorkingDay;
            // The text is parsed with the current culture, so the dd-MMM-yyyy value produced by
            // GetEmployeeExitPolicyDetails is accepted back.
            if (!DateTime.TryParse(objEmployeeExitWorkFlow.LastWorkingDay, out dtLastWorkingDay))
            {
                return "Please enter a valid Last Working Day.";
            }
            int intExitPolicyId = objEmployeeExitWorkFlow.ExitPolicyId;
            // An object without a policy, such as one built when the employee had none, falls back
            // to the policy currently set on the employee.
            if (intExitPolicyId == 0)
            {
                intExitPolicyId = eTime_ExecuteScalarIntWithParameters("select ExitPolicyId from Employees where EmployeeId=@p0", "", objEmployeeExitWorkFlow.EmployeeId);
            }
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeId", objEmployeeExitWorkFlow.EmployeeId);
            objHashtable.Add("ExitPolicyId", intExitPolicyId);
            // Only the date part of the last working day is stored.
            objHashtable.Add("LastWorkingDay", dtLastWorkingDay.ToString("yyyy-MM-dd"));
            objHashtable.Add("ResignationSubmittedBy", objEmployeeExitWorkFlow.ResignationSubmittedBy ?? "");
            // The submission time comes from this server's clock, not from the caller.
            objHashtable.Add("ResignationSubmittedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // The flag is set to 0 explicitly, so the new row counts as open for the check at the
            // top of this method.
            objHashtable.Add("IsResignationWithDraw", 0);
            eTime_InsertWithParameters("EmployeeExitWorkFlow", objHashtable);
            objLoggingManagement.InserLog("Resignation submitted for EmployeeId " + objEmployeeExitWorkFlow.EmployeeId.ToString() + " by " + objEmployeeExitWorkFlow.ResignationSubmittedBy, "0", "0");
            return "Resignation Submitted Successfully.";
        }
        #endregion
    }
}

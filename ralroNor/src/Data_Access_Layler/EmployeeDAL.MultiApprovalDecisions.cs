/*
 * Partial EmployeeDAL methods that each build one or more SQL strings by concatenation and run
 * them through the inherited eTime_ExecuteNonQuery, eTime_FillDataTable and eTime_ExecuteScalarInt
 * helpers or through DataGridDAL. Numeric inputs are first re-parsed by SqlInteger or
 * SqlIntegerList, and free text goes through EscapeSqlValue, before being placed in the SQL. The
 * code covers one-off data maintenance (year backfill, null zones, turning text locations into
 * location ids) and reporting-manager import. It also reads biometric templates, whose rows are
 * flattened into delimiter-joined strings that are appended to caller-supplied ref parameters.
 * Approval workflow rows are stored in EntriesWorkFlow, and the multi-approval methods first
 * record a manager's decision and then count approvals per approver group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using eTimeMate;
using ralroNor.Data_Access_Layler;
using Newtonsoft.Json.Linq;
using System.Text;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        #region Methods

        /// <summary>
        /// Turns a numeric string into the plain digits of a long, read with the invariant culture,
        /// so only a whole number can reach the SQL text. For example " 042 " becomes "42".
        /// Non-numeric text throws FormatException, a value outside the long range throws
        /// OverflowException, and null fails at Trim before any SQL is built.
        /// </summary>
        private static string SqlInteger(string value)
        {
            return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Splits on commas, drops blank or whitespace-only entries and normalises each remaining
        /// one with SqlInteger. For example "3, 7,,12" becomes "3,7,12". If no entries remain the
        /// result is an empty string, and one bad entry throws for the whole list.
        /// </summary>
        private static string SqlIntegerList(string values)
        {
            return string.Join(",", values.Split(',').Where(v => !string.IsNullOrWhiteSpace(v)).Select(SqlInteger));
        }

        /// <summary>
        /// Fills missing allotment-year columns in three leave history tables for the current and
        /// the previous attendance year. Any exception is caught and ignored, so updates that ran
        /// before a failure stay applied and the caller gets no signal.
        /// </summary>
        public void UpdateYearNullValue()
        {
            try
            {
                SettingsDAL objsetting = new SettingsDAL();
                // Only the month of this setting is used. The day and year are replaced below, so
                // the attendance year always starts on the first of that month.
                System.DateTime StartMonthDate = System.Convert.ToDateTime(objsetting.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn",""));
                //current year Update
                string strYear;
                string strDatetimeFrom;
                string strDatetimeTo;
                string strSql;
                strYear = System.DateTime.Now.Year.ToString();
                // The month is not zero-padded here, so April in 2024 gives "2024-4-01". After the
                // round trip through ToDateTime the end becomes "2025-04-01".
                strDatetimeFrom = strYear + "-" + StartMonthDate.Month.ToString() + "-01";
                strDatetimeTo = System.Convert.ToDateTime(strDatetimeFrom).AddYears(1).ToString("yyyy-MM-dd");

                // The range is inclusive at both ends, so a row dated exactly on the boundary
                // falls in both the current-year and previous-year windows. The current year runs
                // first and only null rows are updated, so such a row ends up with the current
                // year.
                strSql = "update EmployeeLeaveCreditHistory  set LeaveAllotYear=" + strYear + " where LeaveAllotYear is null and CreditedCycle between #" + strDatetimeFrom + "# and #" + strDatetimeTo + "#";
                 eTime_ExecuteNonQuery(strSql);

                strSql = "update EmpAutoLeaveAllotHistory  set LeaveAutoAllotYear=" + strYear + " where LeaveAutoAllotYear is null and AutoAllotedOn between #" + strDatetimeFrom + "# and #" + strDatetimeTo + "#";
                 eTime_ExecuteNonQuery(strSql);

                strSql = "update EmployeeLeaveManualEntry  set LeaveManualYear=" + strYear + " where LeaveManualYear is null and CreditedCycle between #" + strDatetimeFrom + "# and #" + strDatetimeTo + "#";
                 eTime_ExecuteNonQuery(strSql);

                //previous Year Update
                strYear = (System.DateTime.Now.Year-1).ToString();
                // Same window shifted back one year. With the start month 4 in 2024 this gives
                // 2023-4-01 to 2024-04-01.
                strDatetimeFrom = strYear + "-" + StartMonthDate.Month.ToString() + "-01";
                strDatetimeTo = System.Convert.ToDateTime(strDatetimeFrom).AddYears(1).ToString("yyyy-MM-dd");

                strSql = "update EmployeeLeaveCreditHistory  set LeaveAllotYear=" + strYear + " where LeaveAllotYear is null and CreditedCycle between #" + strDatetimeFrom + "# and #" + strDatetimeTo + "#";
                 eTime_ExecuteNonQuery(strSql);

                strSql = "update EmpAutoLeaveAllotHistory  set LeaveAutoAllotYear=" + strYear + " where LeaveAutoAllotYear is null and AutoAllotedOn between #" + strDatetimeFrom + "# and #" + strDatetimeTo + "#";
                 eTime_ExecuteNonQuery(strSql);

                strSql = "update EmployeeLeaveManualEntry  set LeaveManualYear=" + strYear + " where LeaveManualYear is null and CreditedCycle between #" + strDatetimeFrom + "# and #" + strDatetimeTo + "#";
                 eTime_ExecuteNonQuery(strSql);

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Backfills two defaults: companies with no zone get zone 1, and employees whose
        /// designation text is 'None' get the id of the 'None' designation.
        /// </summary>
        public void UpdateClassifiedNullValues()
        {
            //Null value handling in Company should be updated to zone 1
            string strSql = "update Companies  set ZoneId=1 where ZoneId is null";
             eTime_ExecuteNonQuery(strSql);

            //Handling Employees without designation and category

            strSql = "select  DesignationId from designations where designationcode='None'";
            // Looks up the id of the 'None' designation. The update below runs only when this
            // returns a positive id, so nothing changes if that designation row does not exist.
            int Designationid = (int) eTime_ExecuteScalarInt(strSql);
            if (Designationid > 0)
            {
                // The id is written as a quoted string into the designation column. Only rows
                // still holding the literal text 'None' are touched.
                strSql = "Update Employees set designation='" + Designationid + "' where designation='None'";
                 eTime_ExecuteNonQuery(strSql);
            }
        }

        /// <summary>
        /// Replaces an employee's reporting managers with the semicolon-separated employee codes in
        /// ReportTo. It returns an empty string on success or when EmployeeCode is blank, and
        /// otherwise returns a message naming the missing manager login, supervisor or employee.
        /// </summary>
        public string ImportReportingManager(string EmployeeCode, string ReportTo,string LoginName,string Location,string ManagerLevel)
        {
            if (!string.IsNullOrWhiteSpace(EmployeeCode))
            {
                SettingsDAL objsaettings = new SettingsDAL();
                // When this setting is on, LoginName must belong to a system user flagged as
                // manager. That user's id is passed on as the assigning manager; otherwise
                // ManagerId stays 0.
                bool IsValidateLoginName = objsaettings.GetSettingsScalerBool("MasterSettings", "IsValidateLoginName", "");

                EmployeeCode = EmployeeCode.Trim();
                ReportTo = ReportTo.Trim();

                int ManagerId = 0;
                string strSql = "";

                if (IsValidateLoginName)
                {

                    strSql = "Select UserId from SystemUsers where LoginName='" + EscapeSqlValue(LoginName.Trim()) + "' and IsManager=1";
                    ManagerId = (int)eTime_ExecuteScalarInt(strSql);
                    if (ManagerId == 0)
                    {
                        return " ManagerId - " + LoginName + " is not exists";
                    }
                }

                   
                // Supervisors are resolved through the same code-to-id lookup as the employee.
                int intEmployeeId = GetEmployeeIdByEmployeeCodeReportingManager(EmployeeCode);
                if (intEmployeeId > 0)
                {
                    // Existing links are deleted before any supervisor is checked. If a later
                    // supervisor is not found, the method returns with the old rows gone and only
                    // the supervisors before it saved.
                    strSql = "Delete from EmployeeReportingManagers where EmployeeId=" + intEmployeeId;
                     eTime_ExecuteNonQuery(strSql);
		            // Index into ManagerLevel, kept in step with the non-blank supervisors only.
		            var i = 0;
                    var Reporting = ReportTo.Split(';');
                    foreach (var supervisor in Reporting)
                    {
                        if (!string.IsNullOrWhiteSpace(supervisor))
                        {
                            int ReportingManagerId = 0;
                            ReportingManagerId = GetEmployeeIdByEmployeeCodeReportingManager(supervisor);
                            // Each supervisor defaults to "Primary" when ManagerLevel is blank.
                            string TempManagerLEvel="Primary";
                            if(!(string.IsNullOrWhiteSpace(ManagerLevel)))
                            {
                               // Levels are matched by position. For "A;B" with
                               // "Primary;Secondary", A gets Primary and B gets Secondary. Blank
                               // entries such as in "A;;B" do not advance i, so B still takes
                               // index 1. ManagerLevel needs at least as many entries as there are
                               // non-blank supervisors, or this indexer throws.
                               TempManagerLEvel=ManagerLevel.Split(';')[i].ToString();
                            }

                            if (ReportingManagerId == 0)
                            {
                                return " supervisor - " + supervisor + " is not exists";
                            }
                            i++;
                            UpdateEmployeeReportingManager(intEmployeeId.ToString(), ReportingManagerId.ToString(), true, ManagerId.ToString(),TempManagerLEvel);
                            
                        }
                    }

                    // The log entry is written only on full success, with the employee code as the
                    // final argument.
                    objLoggingManagement.InserLog("imported Employee Reporting Manager -" + EmployeeCode + " ReportingTo  -" + ReportTo, "0", EmployeeCode);
                    return "";
                }

                return " Employee - " + EmployeeCode + " is not exists";
            }
            return "";
        }

        /// <summary>
        /// The id is checked by SqlInteger before the SQL is built, so a non-numeric id throws and
        /// nothing is deleted or logged.
        /// </summary>
        public void DeleteDocument(string EmployeeDocumentId)
        {
            string strSql = "Delete from EmployeeDocuments where EmployeeDocumentId=" + SqlInteger(EmployeeDocumentId);
             eTime_ExecuteNonQuery(strSql);
            objLoggingManagement.InserLog("Delete Employee Documents  -" + EmployeeDocumentId, "0", "0");
        }

        /// <summary>
        /// Runs the given statement exactly as passed, with no checking or escaping.
        /// </summary>
        public void ExecuteSQL(string strSQL)
        {
             eTime_ExecuteNonQuery(strSQL);
        }

        /// <summary>
        /// Gathers an employee's templates from the given devices. BioIds and FPs receive
        /// per-template data, and the two version strings receive each device's fingerprint and
        /// face algorithm versions. All are joined with Delimiter and appended to the ref values
        /// the caller passes in. Without IsGetAllTemplate only FP rows and rows with no BioType are
        /// read; with it, Photo and Face rows are included too.
        /// </summary>
        public void GetEmployeeTemplates_AllModel(string EmployeeCodeInDevice, ref string BioIds, ref string FPs, ref string FPAlogVersions, ref string FaceAlogVersions, string DeviceIds, string Delimiter = "$", bool IsGetAllTemplate = false)
        {
            List<int> Biolist = new List<int>();
            string strSql = string.Empty;
            // Every device id is normalised to an integer before it goes into the IN list. An
            // empty DeviceIds yields an empty list here.
            DeviceIds = SqlIntegerList(DeviceIds);
            strSql = "select * from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and (BioType='FP'  or BioType is null) and DeviceId in ("+ DeviceIds +")";

            if (IsGetAllTemplate)
            {
                 strSql = "select * from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and (BioType='FP' or BioType='Photo' or BioType='Face' or BioType is null) and DeviceId in ("+ DeviceIds +")";
            }


            DataTable dtEmpFP = new DataTable();
             eTime_FillDataTable(strSql, "", dtEmpFP);
            StringBuilder objSB = new StringBuilder();
            foreach (DataRow dr in dtEmpFP.Rows)
            {
                // A null FID is treated as 0, so only the first row with no FID is kept by the
                // duplicate check below. Convert.ToInt16 throws for FID values above 32767.
                int inFID = dr["FID"] != DBNull.Value ?Convert.ToInt16(dr["FID"]) : 0;
                int DeviceId = Convert.ToInt16(dr["DeviceId"]);

                //Get Algo Version of the Device
                DeviceDAL objDAL = new DeviceDAL();
                // Device info is fetched for every row, including rows later skipped as
                // duplicates. A new DeviceDAL is created each time.
                string deviceInfo = objDAL.GetDeviceInfobyDeviceId(DeviceId.ToString());
                // Versions are read only when the device info is non-empty and mentions
                // fp_data_ver. A missing face_data_ver key counts as 0.
                if (!string.IsNullOrWhiteSpace(deviceInfo) && deviceInfo.Contains("fp_data_ver"))
                {
                    JObject jo = JObject.Parse(deviceInfo);
                    int FPVersion = 0;
                    if (jo["fp_data_ver"] != null)
                    {
                        FPVersion = Convert.ToInt32(jo["fp_data_ver"].ToString());
                    }
                    int FaceVersion = 0;
                    if (jo["face_data_ver"] != null)
                    {
                        FaceVersion = Convert.ToInt32(jo["face_data_ver"].ToString());
                    }
                    // Versions are appended before the duplicate-FID check and only for devices
                    // with fp_data_ver. So the version strings can have more or fewer entries than
                    // FPs and BioIds and need not line up with them by position.
                    FPAlogVersions=FPAlogVersions+FPVersion + Delimiter;
                    FaceAlogVersions=FaceAlogVersions+FaceVersion + Delimiter;
                }

                // Only the first row for each FID contributes a template and an id.
                if (Biolist.IndexOf(inFID) < 0)
                {
                    Biolist.Add(inFID);
                    // On Oracle the template comes from the single FingerPrint column when it is
                    // set, otherwise from the concatenation of FingerPrint1 to FingerPrint21 in
                    // order, with null parts skipped.
                    if (DatabaseType == "Oracle")
                    {
                        string FingerPrintfull = (dr["FingerPrint"] == DBNull.Value ? "" : dr["FingerPrint"].ToString());
                        string FingerPrint = "";
                        if (string.IsNullOrWhiteSpace(FingerPrintfull))
                        {
                            FingerPrint = (dr["FingerPrint1"] == DBNull.Value ? "" : dr["FingerPrint1"].ToString()) +
                                      (dr["FingerPrint2"] == DBNull.Value ? "" : dr["FingerPrint2"].ToString()) +
                                      (dr["FingerPrint3"] == DBNull.Value ? "" : dr["FingerPrint3"].ToString()) +
                                      (dr["FingerPrint4"] == DBNull.Value ? "" : dr["FingerPrint4"].ToString()) +
                                      (dr["FingerPrint5"] == DBNull.Value ? "" : dr["FingerPrint5"].ToString()) +
                                      (dr["FingerPrint6"] == DBNull.Value ? "" : dr["FingerPrint6"].ToString()) +
                                      (dr["FingerPrint7"] == DBNull.Value ? "" : dr["FingerPrint7"].ToString()) +
                                      (dr["FingerPrint8"] == DBNull.Value ? "" : dr["FingerPrint8"].ToString()) +
                                      (dr["FingerPrint9"] == DBNull.Value ? "" : dr["FingerPrint9"].ToString()) +
                                      (dr["FingerPrint10"] == DBNull.Value ? "" : dr["FingerPrint10"].ToString()) +
                                       (dr["FingerPrint11"] == DBNull.Value ? "" : dr["FingerPrint11"].ToString()) +
                                      (dr["FingerPrint12"] == DBNull.Value ? "" : dr["FingerPrint12"].ToString()) +
                                       (dr["FingerPrint13"] == DBNull.Value ? "" : dr["FingerPrint13"].ToString()) +
                                      (dr["FingerPrint14"] == DBNull.Value ? "" : dr["FingerPrint14"].ToString()) +
                                       (dr["FingerPrint15"] == DBNull.Value ? "" : dr["FingerPrint15"].ToString()) +
                                      (dr["FingerPrint16"] == DBNull.Value ? "" : dr["FingerPrint16"].ToString()) +
                                       (dr["FingerPrint17"] == DBNull.Value ? "" : dr["FingerPrint17"].ToString()) +
                                      (dr["FingerPrint18"] == DBNull.Value ? "" : dr["FingerPrint18"].ToString()) +
                                       (dr["FingerPrint19"] == DBNull.Value ? "" : dr["FingerPrint19"].ToString()) +
                                      (dr["FingerPrint20"] == DBNull.Value ? "" : dr["FingerPrint20"].ToString()) +
                                       (dr["FingerPrint21"] == DBNull.Value ? "" : dr["FingerPrint21"].ToString());
                        }
                        else
                        {
                            FingerPrint = FingerPrintfull;
                        }
                        // Unlike the other branch, the Oracle branch appends even an empty
                        // template, so each kept row adds one delimiter entry. AppendLine also
                        // puts a line break after every delimiter.
                        objSB.AppendLine(FingerPrint.Trim() + Delimiter);
                    }
                    else
                    {
                        // Outside Oracle, rows with an empty FingerPrint add nothing to FPs, but
                        // their FID is still added to BioIds below.
                        if (dr["FingerPrint"].ToString() != "")
                        objSB.AppendLine(dr["FingerPrint"] + Delimiter);
                    }
                    if (dr["FID"].ToString() != "")
                        BioIds = BioIds + dr["FID"] + Delimiter;
                }
            }
            FPs = objSB.ToString();
        }

        /// <summary>
        /// Marks the exit workflow row as withdrawn and stamps it with the local server time. It
        /// always returns an empty string.
        /// </summary>
        public string WithDrawEmployeeResignation(int EmployeeExitWorkFlowId)
        {
            string strSql = "Update EmployeeExitWorkFlow set IsResignationWithDraw=1,ResignationWithDrawalOn='" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where EmployeeExitWorkFlowId=" + EmployeeExitWorkFlowId;
             eTime_ExecuteNonQuery(strSql);
            return "";
        }

        /// <summary>
        /// Same flattening as GetEmployeeTemplates_AllModel for FP and untyped rows across all
        /// devices, with a fixed "$" delimiter and no version lookup.
        /// </summary>
        public void GetEmployeeTemplates(string EmployeeCodeInDevice, ref string BioIds, ref string FPs)
        {
            List<int> Biolist = new List<int>();
            
            string strSql = string.Empty;
            strSql = "select * from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and (BioType='FP' or BioType is null)";
            DataTable dtEmpFP = new DataTable();
             eTime_FillDataTable(strSql, "", dtEmpFP);
            StringBuilder objSB = new StringBuilder();
            foreach (DataRow dr in dtEmpFP.Rows)
            {
                int inFID = dr["FID"] != DBNull.Value ? Convert.ToInt16(dr["FID"]) : 0;
                if (Biolist.IndexOf(inFID) < 0)
                {
                    Biolist.Add(inFID);
                    if (dr["FingerPrint"].ToString() != "")
                        objSB.AppendLine(dr["FingerPrint"] + "$");
                    if (dr["FID"].ToString() != "")
                        BioIds = BioIds + dr["FID"] + "$";
                }
            }
            FPs = objSB.ToString();
        }

        #endregion Methods

        #region ApprovedEntries

        /// <summary>
        /// Returns every EntriesWorkFlow row plus three display columns: company short name,
        /// department short name, and a list of employee names.
        /// </summary>
        public DataTable GetWorkFlowEntities()
        {
            CompanyDAL objCompanyDAL = new CompanyDAL();
            DepartmentManagement objDepartmentManagement = new DepartmentManagement();

            DataTable dtEntities = new DataTable();
            string strSQL = "Select * from EntriesWorkFlow";
             eTime_FillDataTable(strSQL, "", dtEntities);

            dtEntities.Columns.Add("CompanySName", typeof(string));
            dtEntities.Columns.Add("DepartmentSName", typeof(string));
            dtEntities.Columns.Add("Employees", typeof(string));

            foreach (DataRow dr in dtEntities.Rows)
            {
                string strCompanyId = dr["CompanyId"].ToString();
                string strDepartmentId = dr["DepartmentId"].ToString();
                string strLocation = dr["Location"].ToString();
                string strEmployeeIds = dr["EmployeeIds"].ToString();

                // An id of "0" is stored to mean every company, and is shown as "All". The same
                // rule applies to departments below.
                if (strCompanyId != "0")
                {
                    String strSname = objCompanyDAL.getCompanySNameByCompanyId(strCompanyId);
                    dr["CompanySName"] = strSname;
                }
                else
                {
                    dr["CompanySName"] = "All";
                }

                if (strDepartmentId != "0")
                {
                    String strSname = objDepartmentManagement.getDepartmentSNameByDepartmentId(strDepartmentId);
                    dr["DepartmentSName"] = strSname;
                }
                else
                {
                    dr["DepartmentSName"] = "All";
                }
                

                // EmployeeIds is comma-separated and may have leading or trailing commas. Blank
                // pieces are skipped, so ",5,9," becomes the names of 5 and 9 followed by a
                // trailing comma.
                var EmployeeIds = strEmployeeIds.Split(',');
                var Emps = "";
                foreach (string employeeId in EmployeeIds)
                {
                    if (!string.IsNullOrWhiteSpace(employeeId))
                    {
                        EmployeeDAL objEmployeeManagement = new EmployeeDAL();
                        string EmployeeName = objEmployeeManagement.GetEmployeeNameByEmployeeId(employeeId);
                        
                        Emps = Emps + EmployeeName + ",";
                    }
                }
                dr["Employees"] = Emps;
            }

            return dtEntities;
        }

        /// <summary>
        /// Each call inserts a new workflow row, and no existing row is changed. All six values are
        /// stored as quoted text. The approval methods match a manager only as ",id,", so
        /// EmployeeIds needs a comma on both sides of every id for that manager to count.
        /// </summary>
        public void UpdateApprovedEntries(string WorkFlowName, string DepartmentId, string CompanyId, string Location, string EntityType, string EmployeeIds)
        {
            string strSql = "insert into EntriesWorkFlow(WorkFlowName,DepartmentId,CompanyId,Location,EntityType,EmployeeIds) values('" + EscapeSqlValue(WorkFlowName) + "','" + EscapeSqlValue(DepartmentId) + "','" + EscapeSqlValue(CompanyId) + "','" + EscapeSqlValue(Location) + "','" + EscapeSqlValue(EntityType) + "','" + EscapeSqlValue(EmployeeIds) + "')";
             eTime_ExecuteNonQuery(strSql);
        }

        /// <summary>
        /// Deletes a workflow row by id and logs the deletion.
        /// </summary>
        public void DeleteApprovedEntries(long EntriesWorkFlowId)
        {
            string strSql = "Delete from EntriesWorkFlow where EntriesWorkFlowId=" + EntriesWorkFlowId;
             eTime_ExecuteNonQuery(strSql);
            objLoggingManagement.InserLog("EntriesWorkFlow Entry delete for the Id -" + EntriesWorkFlowId, "0", "0");
        }

        #endregion ApprovedEntries

        #region Multi Level Approval


        /// <summary>
        /// Reads every Face template of the employee across all devices. Each first-seen FID
        /// appends its template, id and size to FPs, BioIds and TempSizes with a "$" delimiter.
        /// </summary>
        public void GetEmployeeTemplatesFace(string EmployeeCodeInDevice, ref string BioIds, ref string FPs, ref string TempSizes)
        {
            List<int> Biolist = new List<int>();
            string strSql = string.Empty;
            strSql = "select * from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and BioType='Face'";
            DataTable dtEmpFP = new DataTable();
             eTime_FillDataTable(strSql, "", dtEmpFP);
            StringBuilder objSB = new StringBuilder();
            foreach (DataRow dr in dtEmpFP.Rows)
            {
                int inFID = dr["FID"] != DBNull.Value ? Convert.ToInt16(dr["FID"]) : 0;
                if (Biolist.IndexOf(inFID) < 0)
                {
                    Biolist.Add(inFID);
                    if (dr["FingerPrint"].ToString() != "")
                        objSB.AppendLine(dr["FingerPrint"] + "$");
                    if (dr["FID"].ToString() != "")
                        BioIds = BioIds + dr["FID"] + "$";
                    if (dr["Size"].ToString() != "")
                        TempSizes = TempSizes + dr["Size"] + "$";
                }
            }
            FPs = objSB.ToString();
        }

        /// <summary>
        /// Face templates limited to the given devices, also collecting template version numbers.
        /// </summary>
        public void GetEmployeeTemplatesFace(string EmployeeCodeInDevice, string DeviceIds, ref string BioIds, ref string FPs, ref string TempSizes, ref string strMajorVer, ref string strMinorVer)
        {
            List<int> Biolist = new List<int>();
            if (string.IsNullOrWhiteSpace(DeviceIds))
            {
                // A blank device list becomes "0" so the IN clause is never empty.
                DeviceIds = "0";
            }
            string strSql = string.Empty;
            strSql = "select * from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and DeviceId in (" + SqlIntegerList(DeviceIds) + ") and BioType='Face'";
            DataTable dtEmpFP = new DataTable();
             eTime_FillDataTable(strSql, "", dtEmpFP);
            StringBuilder objSB = new StringBuilder();
            foreach (DataRow dr in dtEmpFP.Rows)
            {
                int inFID = dr["FID"] != DBNull.Value ? Convert.ToInt16(dr["FID"]) : 0;

                // Null versions become "0" and are then left out of the version strings below. So
                // the version strings can be shorter than BioIds and not aligned with it by
                // position.
                string MajorVer = dr["MajorVer"] == DBNull.Value ? "0" : Convert.ToString(dr["MajorVer"]);
                string MinorVer = dr["MinorVer"] == DBNull.Value ? "0" : Convert.ToString(dr["MinorVer"]);
                if (Biolist.IndexOf(inFID) < 0)
                {
                    Biolist.Add(inFID);
                    if (dr["FingerPrint"].ToString() != "")
                        objSB.AppendLine(dr["FingerPrint"] + "$");
                    if (dr["FID"].ToString() != "")
                        BioIds = BioIds + dr["FID"] + "$";

                    if (dr["Size"].ToString() != "")
                        TempSizes = TempSizes + dr["Size"] + "$";

                    if (MajorVer != "0")
                        strMajorVer = strMajorVer + MajorVer + "$";

                    if (MinorVer != "0")
                        strMinorVer = strMinorVer + MinorVer + "$";
                }
            }
            FPs = objSB.ToString();
        }


        /// <summary>
        /// Palm templates across all devices, collected in the same way as the face overload that
        /// takes versions.
        /// </summary>
        public void GetEmployeeTemplatesPalm(string EmployeeCodeInDevice, ref string BioIds, ref string FPs, ref string TempSizes, ref string strMajorVer, ref string strMinorVer)
        {
            List<int> Biolist = new List<int>();
            string strSql = string.Empty;
            strSql = "select * from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and BioType='Palm'";
            DataTable dtEmpFP = new DataTable();
             eTime_FillDataTable(strSql, "", dtEmpFP);
            StringBuilder objSB = new StringBuilder();
            foreach (DataRow dr in dtEmpFP.Rows)
            {
                int inFID = dr["FID"] != DBNull.Value ? Convert.ToInt16(dr["FID"]) : 0;
                string MajorVer = dr["MajorVer"] == DBNull.Value ? "0" : Convert.ToString(dr["MajorVer"]);
                string MinorVer = dr["MinorVer"] == DBNull.Value ? "0" : Convert.ToString(dr["MinorVer"]);
                if (Biolist.IndexOf(inFID) < 0)
                {
                    Biolist.Add(inFID);
                    if (dr["FingerPrint"].ToString() != "")
                        objSB.AppendLine(dr["FingerPrint"] + "$");
                    if (dr["FID"].ToString() != "")
                        BioIds = BioIds + dr["FID"] + "$";

                    if (dr["Size"].ToString() != "")
                        TempSizes = TempSizes + dr["Size"] + "$";

                    if (MajorVer != "0")
                        strMajorVer = strMajorVer + MajorVer + "$";

                    // Unlike MajorVer, the minor version is appended for every kept row, including
                    // "0" for nulls.
                    strMinorVer = strMinorVer + MinorVer + "$";
                }
            }
            FPs = objSB.ToString();
        }

        /// <summary>
        /// Records one manager's decision on an attendance regularisation and returns true when the
        /// entry counts as fully approved. Every approver group that matches the employee's
        /// department, company and location, plus the employee's own reporting managers, must have
        /// approved. Groups match on the exact id or on the wildcard 0. The decision row is
        /// inserted before anything is checked, so every call leaves a record whatever it returns.
        /// </summary>
        public bool ApproveMultiApprovalAttRegularize(string EmployeeId, string UserId, string DepartmentId, string CompanyId, string Location, string LogDate, string Direction, string ManagerId, int IsApproved, string ManagerRemarks)
        {
            string strSql;
            string StrTableName;
            DataGridDAL getrecord;
            DataTable dtEntries;
            // LogDate is parsed with the current culture and rewritten in a fixed format. The
            // monthly log table name comes from it, so 2024-03-05 08:00 maps to DeviceLogs_3_2024.
            DateTime TempDatetime = Convert.ToDateTime(LogDate);
            LogDate = TempDatetime.ToString("yyyy-MM-dd HH:mm:ss");
            StrTableName = "DeviceLogs_" + Convert.ToDateTime(LogDate).ToString("M_yyyy");
            EmployeeId = SqlInteger(EmployeeId);
            ManagerId = SqlInteger(ManagerId);
            DepartmentId = SqlInteger(DepartmentId);
            CompanyId = SqlInteger(CompanyId);
            strSql = "";
            getrecord = new DataGridDAL();

            strSql = "insert into EmpAttRegularizeApprovers (EmployeeId,LogDateTime,Direction,IsApproved,ManagerId,LastModifiedDate,Remarks) values(" +
                     EmployeeId + ",'" + LogDate + "','" + EscapeSqlValue(Direction) + "'," + IsApproved + "," + ManagerId + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','"+EscapeSqlValue(ManagerRemarks)+"')";
             eTime_ExecuteNonQuery(strSql);

            //Get Approvers List

            strSql = "select EmployeeIds from EntriesWorkFlow where DepartmentId in (0," + DepartmentId + ") and CompanyId in (0," + CompanyId + ") and Location in ('0','" + EscapeSqlValue(Location) + "')";
            dtEntries = new DataTable();
            dtEntries = getrecord.getDataGridRecordsWithSQL(strSql);
            // With no approver groups configured, any single decision is treated as final.
            if (dtEntries.Rows.Count == 0)
            {
                dtEntries.Dispose();
                return true;
            }
            int ApprovedCount = 0;
            strSql = " SELECT  EmployeeReportingManagers.ReportingManagerId FROM EmployeeReportingManagers  where EmployeeReportingManagers.EmployeeId=" + EmployeeId + " ";
            DataTable dtReportincManagers = new DataTable();
            dtReportincManagers = getrecord.getDataGridRecordsWithSQL(strSql);
            string strReportingManagerIds = "";

            //If there is no ApprovalLevels,Reporting Managers to be approved
            foreach (DataRow dr in dtReportincManagers.Rows)
            {
                strReportingManagerIds = strReportingManagerIds + dr["ReportingManagerId"] + ",";
            }
            if (!string.IsNullOrWhiteSpace(strReportingManagerIds))
            {
                bool blnYes = true;
                // The reporting managers become ",r1,r2," so the string matches the ",id," form
                // that the group check expects.
                strReportingManagerIds = "," + strReportingManagerIds;
                foreach(DataRow dr in dtEntries.Rows)
                {
                    // This is a plain substring test on the whole list. A group is treated as
                    // already covering the reporting managers only if its text contains the full
                    // ",r1,r2," sequence in that order.
                    if(dr["EmployeeIds"].ToString().Contains(strReportingManagerIds))
                    {
                        blnYes = false;
                    }
                }

                if (blnYes)
                {
                    // When no group contains that sequence, the reporting managers are added as
                    // one more group that must approve. The row is added to the in-memory table
                    // only.
                    dtEntries.Rows.Add(strReportingManagerIds);
                }
            }

            foreach (DataRow dr in dtEntries.Rows)
            {
                string EmployeeIds = dr["EmployeeIds"].ToString();
                // The same decisions are fetched again for every group, newest first. The decision
                // just inserted carries the current time, so it is normally the newest one.
                strSql = "select  * from EmpAttRegularizeApprovers where EmployeeId=" + EmployeeId + " and LogDateTime=#" + LogDate + "#  order by LastModifiedDate desc";
                DataTable dtApprovals = new DataTable();
                dtApprovals = getrecord.getDataGridRecordsWithSQL(strSql);
                //Check against all the Approvals
                foreach (DataRow drApproval in dtApprovals.Rows)
                {
                    string ActMngId = drApproval["ManagerId"].ToString();
                    // The newest decision by any member of this group settles the group. The group
                    // counts only if that decision is 1. For example, with groups ",4,7," and
                    // ",9,", where 9 approved most recently and 4 rejected most recently, the
                    // count is 1 of 2.
                    if (EmployeeIds.Contains("," + ActMngId + ","))
                    {
                        if (Convert.ToInt16(drApproval["IsApproved"]) == 1)
                        {
                            ApprovedCount++;
                        }
                        dtApprovals.Dispose();
                        break;
                    }
                }
                dtApprovals.Dispose();

            }
            dtEntries.Dispose();
            dtReportincManagers.Dispose();

            // For a rejection (0) or the value 2, if the log row for this device user at this time
            // is already approved, the method returns true regardless of the count.
            if (IsApproved == 0 || IsApproved == 2)
            {
                strSql = "Select 1 from " + StrTableName + " where userid='" + EscapeSqlValue(UserId) + "'  and LogDate=#" + LogDate + "# and IsApproved=1";
                if (eTime_ExecuteScalarInt(strSql) == 1)
                {
                    return true;
                }
            }

            // Dispose does not clear a DataTable's rows, so this count still includes the added
            // reporting-manager group.
            if (ApprovedCount != dtEntries.Rows.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Leave version of the same approval flow. Decisions are keyed by employee, leave type and
        /// the From and To dates, with the time part dropped.
        /// </summary>
        public bool ApproveMultiApprovalEmployeeLeaveEntry(string EmployeeId, string DepartmentId, string CompanyId, string Location, string FromDate, string ToDate, string ManagerId, string LeaveTypeId, int IsApproved, string ManagerRemarks)
        {
            string strSql;
            DataGridDAL getrecord;
            DataTable dtEntries;

            // Both dates are reduced to yyyy-MM-dd, so decisions for the same leave range match
            // here regardless of time of day.
            FromDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
            ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
            EmployeeId = SqlInteger(EmployeeId);
            ManagerId = SqlInteger(ManagerId);
            LeaveTypeId = SqlInteger(LeaveTypeId);
            DepartmentId = SqlInteger(DepartmentId);
            CompanyId = SqlInteger(CompanyId);
            strSql = "";
            getrecord = new DataGridDAL();

            strSql = "insert into EmployeeLeaveApprovers (EmployeeId,LeaveTypeId,FromDate,ToDate,IsApproved,ManagerId,LastModifiedDate,Remarks) values(" +
                     EmployeeId + "," + LeaveTypeId + ",'" + FromDate + "','" + ToDate + "'," + IsApproved + "," + ManagerId + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(ManagerRemarks) + "')";

             eTime_ExecuteNonQuery(strSql);

            //Get Approvers List

            strSql = "select EmployeeIds from EntriesWorkFlow where DepartmentId in (0," + DepartmentId + ") and CompanyId in (0," + CompanyId + ") and Location in ('0','" + EscapeSqlValue(Location) + "')";
            dtEntries = new DataTable();
            dtEntries = getrecord.getDataGridRecordsWithSQL(strSql);
            if (dtEntries.Rows.Count == 0)
            {
                dtEntries.Dispose();
                return true;
            }
            int ApprovedCount = 0;
            strSql = " SELECT  EmployeeReportingManagers.ReportingManagerId FROM EmployeeReportingManagers  where EmployeeReportingManagers.EmployeeId=" + EmployeeId + " ";
            DataTable dtReportincManagers = new DataTable();
            dtReportincManagers = getrecord.getDataGridRecordsWithSQL(strSql);
            string strReportingManagerIds = "";
            //If there is no ApprovalLevels,Reporting Managers to be approved
            foreach (DataRow dr in dtReportincManagers.Rows)
            {
                strReportingManagerIds = strReportingManagerIds + dr["ReportingManagerId"] + ",";
            }

            if (!string.IsNullOrWhiteSpace(strReportingManagerIds))
            {
                bool blnYes = true;
                strReportingManagerIds = "," + strReportingManagerIds;
                foreach (DataRow dr in dtEntries.Rows)
                {
                    if (dr["EmployeeIds"].ToString().Contains(strReportingManagerIds))
                    {
                        blnYes = false;
                    }
                }

                if (blnYes)
                {
                    // The reporting managers become an extra required group when no configured
                    // group already contains their ",r1,r2," sequence.
                    dtEntries.Rows.Add(strReportingManagerIds);
                }
            }

            foreach (DataRow dr in dtEntries.Rows)
            {
                string strEmployeeIds = dr["EmployeeIds"].ToString();
                strSql = "select  * from EmployeeLeaveApprovers where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and FromDate=#" + FromDate + "# and ToDate=#" + ToDate + "# order by LastModifiedDate desc";
                DataTable dtApprovals = new DataTable();
                dtApprovals = getrecord.getDataGridRecordsWithSQL(strSql);
                //Check against all the Approvals
                foreach (DataRow drApproval in dtApprovals.Rows)
                {
                    string ActMngId = drApproval["ManagerId"].ToString();
                    // The newest decision from a member of this group settles it, and it counts
                    // only when IsApproved is 1.
                    if (strEmployeeIds.Contains("," + ActMngId + ","))
                    {
                        if (Convert.ToInt16(drApproval["IsApproved"]) == 1)
                        {
                            ApprovedCount++;
                        }
                        dtApprovals.Dispose();
                        break;
                    }
                }
                dtApprovals.Dispose();
            }
            dtEntries.Dispose();
            dtReportincManagers.Dispose();

            // Only a plain rejection (0) is checked against an existing approved leave entry. The
            // value 2 is not treated specially here, unlike in the attendance method.
            if (IsApproved == 0)
            {
                strSql = "Select 1 from EmployeeLeaveEntries where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveDate=#" + FromDate + "# and ToDate=#" + ToDate + "# and IsApproved=1";
                if (eTime_ExecuteScalarInt(strSql) == 1)
                {
                    return true;
                }
            }

            if (ApprovedCount != dtEntries.Rows.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts Employees.Location from text to an integer id. It drops and re-adds the column
        /// for the detected database type, then creates missing Locations rows and writes each
        /// employee's id back. It changes the schema, so it is written to run once on data that
        /// still holds text locations.
        /// </summary>
        public void MigrateLocationNametoLocationId()
        {
            string strSql = "SELECT Location,EmployeeId from Employees Where Location is not null and Location<>''";
            DataGridDAL getrecord = new DataGridDAL();
            // The text values are copied into memory first, because the column is dropped just
            // below and its contents are lost.
            DataTable dt = getrecord.getDataGridRecordsWithSQL(strSql);
            string strNonQry = "";
            if (DatabaseType =="SQL Server")
            {
                strNonQry = " DROP INDEX Employees.IX_EmployeeRecordStatus";
                 eTime_ExecuteNonQueryWithTryCatch(strNonQry);

                strNonQry = "CREATE NONCLUSTERED INDEX IX_EmployeeRecordStatus ON Employees (RecordStatus ASC)";
                 eTime_ExecuteNonQueryWithTryCatch(strNonQry);

                strNonQry = "ALTER TABLE Employees DROP COLUMN Location";
                 eTime_ExecuteNonQuery(strNonQry);
                strNonQry = "ALTER TABLE Employees ADD Location int";
                 eTime_ExecuteNonQuery(strNonQry);
            }
            else if (DatabaseType == "Oracle")
            {
                strNonQry = "ALTER TABLE Employees DROP COLUMN Location";
                 eTime_ExecuteNonQuery(strNonQry);

                strNonQry = "ALTER TABLE EMPLOYEES ADD( LOCATION NUMBER(10,0))";
                 eTime_ExecuteNonQuery(strNonQry);
            }
            else
            {
                strNonQry = "ALTER TABLE Employees DROP COLUMN Location";
                 eTime_ExecuteNonQuery(strNonQry);
                strNonQry = "ALTER TABLE Employees ADD  Location int";
                 eTime_ExecuteNonQuery(strNonQry);
            }
         
         
            // Distinct location names from the saved copy. If no employee had a location, a
            // 'Default' location is inserted.
            DataTable dtLocations = dt.DefaultView.ToTable(true, "Location");
            if (dtLocations.Rows.Count == 0)
            {
                 strSql = " Insert into Locations (LocationCode,LocationName) VAlues ('Default','Default')";
                 eTime_ExecuteNonQuery(strSql);
            }
            
            // A 'None' location is made sure to exist, and its id is kept for employees left
            // without a location.
            strSql = "Select LocationId from Locations Where LocationCode='None'";
            int NoneId = eTime_ExecuteScalarInt(strSql);
            if (NoneId == 0)
            {
                string strNew = "INSERT INTO Locations( LocationName, LocationCode,IsActive) VALUES ('None','None',1)";
                eTime_ExecuteNonQuery(strNew);
                strSql = "Select LocationId from Locations Where LocationCode='None'";
                NoneId = eTime_ExecuteScalarInt(strSql);
            }
            foreach (DataRow drLocation in dtLocations.Rows)
            {
                // Single quotes are removed before the name is used as the location code. A
                // location is created with the same name and code when no row with that code
                // exists yet.
                strSql = "Select LocationId from Locations Where LocationCode='" + drLocation["Location"].ToString().Replace("'", "") + "'";
                int LocationId = eTime_ExecuteScalarInt(strSql);
                if (LocationId == 0)
                {
                    string strNew = "INSERT INTO Locations( LocationName, LocationCode,IsActive) VALUES ('" + drLocation["Location"].ToString().Replace("'", "") + "','" + drLocation["Location"].ToString().Replace("'", "") + "',1)";
                    eTime_ExecuteNonQuery(strNew);
                    strSql = "Select LocationId from Locations Where LocationCode='" + drLocation["Location"].ToString().Replace("'", "") + "'";
                    LocationId = eTime_ExecuteScalarInt(strSql);
                }
                //update the Employee record with LocationId
                foreach (DataRow drEmp in dt.Select("Location='" + drLocation["Location"].ToString().Replace("'", "") + "'"))
                {
                    string strUpdate = "UPDATE Employees SET Location=" + LocationId + " WHERE EmployeeId='" + drEmp["EmployeeId"].ToString() + "'";
                     eTime_ExecuteNonQuery(strUpdate);
                }
            }
            // Any employee still without an id after the loop, including those whose old location
            // was empty, gets the 'None' id.
            strSql = "UPDATE Employees SET Location=" + NoneId + " WHERE Location=0  OR Location='' OR Location is null";
             eTime_ExecuteNonQuery(strSql);
        }

        /// <summary>
        /// Returns the id for a location code as a string, falling back to the 'None' location. It
        /// returns "0" if neither row exists.
        /// </summary>
        public string GetLocationIdByLocationCode(string LocationCode)
        {
            string strSql = "SELECT LocationId FROM Locations WHERE LocationCode='" + EscapeSqlValue(LocationCode) + "'";
            int LocationId = eTime_ExecuteScalarInt(strSql);
            if (LocationId == 0)
            {
                strSql = "SELECT LocationId FROM Locations WHERE LocationCode='None'";
                LocationId = eTime_ExecuteScalarInt(strSql);
            }
            return LocationId.ToString();
        }

        /// <summary>
        /// Same lookup without the 'None' fallback, so an unknown code returns 0.
        /// </summary>
        public int GetLocationIdByLocationCodeAPI(string LocationCode)
        {
            string strSql = "SELECT LocationId FROM Locations WHERE LocationCode='" + EscapeSqlValue(LocationCode) + "'";
            int LocationId = eTime_ExecuteScalarInt(strSql);
            return LocationId;
        }

        #endregion

     

     
    }

}

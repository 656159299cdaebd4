/*
 * Maintains employee master data and queues user-upload commands for attendance devices, using SQL
 * strings built here and run through the inherited eTime_ helpers. Several routines are one-off
 * repairs that replace nulls, zeros or free-text values with fixed defaults or with ids from
 * master tables. SegregateEmployeeCodeWithStringCode splits each employee code into StringCode and
 * NumericCode, and GenerateNewCode later takes the maximum NumericCode to produce the next code.
 * AddEmployeeInDevice loads the employee and bio details, picks devices by company or by location,
 * builds a payload for each device model and hands a Hashtable row to DeviceDAL for queuing.
 * UpdateEmployeeDeviceCode renames a device code in the bio table, the fingerprint table and the
 * recent monthly log tables.
 */
#define LOG_ERROR
#define LOG_DEBUG
#define LOG_TRACE
#define LOG_INFO
#define LOG_WARN

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Text;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        #region
        /// <summary>
        /// Returns the employee's placement as of a date, taken from the newest EmployeeTransfer
        /// row whose EffectiveFrom is on or before that date. If no row matches, an empty Staff
        /// object comes back rather than null.
        /// </summary>
        public ClassObj.Staff GetTransferedEmployeeByEmployeeCode(string EmployeeCode, object EffectiveFrom)
        {
            // Stays blank unless a transfer row is found, so callers get default field values when
            // there is no match.
            ClassObj.Staff objClassObjStaff = new ClassObj.Staff();

            // A null EffectiveFrom converts to DateTime.MinValue, which gives 0001-01-01, so the
            // query then finds no rows. A value that is not a date throws before any query runs.
            string EffectiveFrom1 = Convert.ToDateTime(EffectiveFrom).ToString("yyyy-MM-dd");
            // The # delimiters are the Jet/Access date-literal syntax. Top 1 combined with ORDER
            // BY EffectiveFrom desc selects the latest transfer that is not after the date. The
            // code is quoted by doubling any apostrophes, and a null code becomes ''.
            string strSQL = "SELECT Top 1 Employees.EmployeeName, Employees.EmployeeCode, EmployeeTransfer.Location, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, EmployeeTransfer.Designation, EmployeeTransfer.EffectiveFrom,EmployeeTransfer.CompanyId,EmployeeTransfer.DepartmentId,EmployeeTransfer.CategoryId FROM (((EmployeeTransfer INNER JOIN Employees ON EmployeeTransfer.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON EmployeeTransfer.CategoryId = Categories.CategoryId) INNER JOIN Companies ON EmployeeTransfer.CompanyId = Companies.CompanyId) INNER JOIN Departments ON EmployeeTransfer.DepartmentId = Departments.DepartmentId where EmployeeTransfer.EffectiveFrom<=#" + EffectiveFrom1 + "# and Employees.EmployeeCode='" + (EmployeeCode ?? "").Replace("'", "''") + "' order by EmployeeTransfer.EffectiveFrom desc";
            DataTable dtTransferedEmployee = new DataTable();
            eTime_FillDataTable(strSQL, string.Empty, dtTransferedEmployee);
            // All four inner joins must match. A transfer whose category, company or department
            // row is missing is therefore invisible here.
            if (dtTransferedEmployee.Rows.Count > 0)
            {
                objClassObjStaff.StaffCode = Convert.ToString(dtTransferedEmployee.Rows[0]["EmployeeCode"]);
                objClassObjStaff.StaffName = Convert.ToString(dtTransferedEmployee.Rows[0]["EmployeeName"]);
                objClassObjStaff.Location = Convert.ToString(dtTransferedEmployee.Rows[0]["Location"]);
                objClassObjStaff.CategorySName = Convert.ToString(dtTransferedEmployee.Rows[0]["CategorySName"]);
                objClassObjStaff.CompanySName = Convert.ToString(dtTransferedEmployee.Rows[0]["CompanySName"]);
                objClassObjStaff.Designation = Convert.ToString(dtTransferedEmployee.Rows[0]["Designation"]);
                objClassObjStaff.DepartmentSName = Convert.ToString(dtTransferedEmployee.Rows[0]["DepartmentSName"]);
                // The transfer's CompanyId, DepartmentId and CategoryId are stored into BranchId,
                // DivisionId and AttSettingId. Each one must fit in Int16, or Convert.ToInt16
                // throws an OverflowException.
                objClassObjStaff.BranchId = Convert.ToInt16(dtTransferedEmployee.Rows[0]["CompanyId"]);
                objClassObjStaff.DivisionId = Convert.ToInt16(dtTransferedEmployee.Rows[0]["DepartmentId"]);
                objClassObjStaff.AttSettingId = Convert.ToInt16(dtTransferedEmployee.Rows[0]["CategoryId"]);
            }

            return objClassObjStaff;
        }

        /// <summary>
        /// Removes EmployeeId from the caller's Hashtable before the update is generated, so the
        /// key column is never part of the SET list. The caller's table is changed by this call.
        /// </summary>
        public void UpdateEmployeeOtherDetails(Hashtable objHashtable, string FilterExpression)
        {
            objHashtable.Remove("EmployeeId");
            string strSQL = generateUpdateCommand("Employees", objHashtable, FilterExpression);
            eTime_ExecuteNonQuery(strSQL);
        }
        /// <summary>
        /// Returns the weekly-off settings of the category that the employee belongs to, found by a
        /// subquery on Employees.
        /// </summary>
        public DataTable WeeklyOff1AndWeeklyOff2Day(string EmployeeId)
        {
         // Convert.ToInt64 both checks and normalises the id: a non-numeric EmployeeId throws a
         // FormatException before the SQL is built. If the employee does not exist, the subquery
         // yields nothing and the table comes back empty.
         string   SQLEmployeeId = "Select IsWeeklyOff1,WeeklyOff1Day,\tIsWeeklyOff2,\tWeeklyOff2Day,\tWeeklyOff2days from categories where CategoryId=(select  CategoryId from Employees where EmployeeId=" + Convert.ToInt64(EmployeeId).ToString() + ")";
            DataTable dtWoff = new DataTable();
            eTime_FillDataTable(SQLEmployeeId, string.Empty, dtWoff);
           
            return dtWoff;
        }
        public void SegregateEmployeeCode()
        {
            SettingsDAL oSettingsDAL = new SettingsDAL();
            bool IsAutoGenerateEmpCode = oSettingsDAL.GetMasterSettingsDetails().IsAutoGenerateEmpCode;
            if (IsAutoGenerateEmpCode)
            {
                SegregateEmployeeCodeWithStringCode();

            }
        }
        /// <summary>
        /// Turns free-text Designation, EmploymentType, Grade and Team values stored on Employees
        /// into ids from their master tables. Each distinct value is inserted into its master table
        /// if it is missing, and then every employee holding that text is updated to the new id as
        /// a string.
        /// </summary>
        public void MigRateMatserValuesAfterUpdate()
        {
            DataTable dtDesignation = new DataTable();
            DataTable dtGrade = new DataTable();
            DataTable dtTeam = new DataTable();
            DataTable dtEmploymentType = new DataTable();
            DataTable dtDeviceLocation = new DataTable();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            string strsql = "select  distinct Designation from employees";
            dtDesignation = objDataGridDAL.getDataGridRecordsWithSQL(strsql);
            strsql = "select distinct Grade from employees";
            dtGrade = objDataGridDAL.getDataGridRecordsWithSQL(strsql);
            strsql = "select distinct Team from employees";
            dtTeam = objDataGridDAL.getDataGridRecordsWithSQL(strsql);
            strsql = "select distinct EmployementType from employees";
            dtEmploymentType = objDataGridDAL.getDataGridRecordsWithSQL(strsql);
            strsql = "select distinct DeviceLocation from Devices where DeviceId>5";
            // The DeviceId > 5 filter matches the filter used for device commands below, so the
            // low ids are left out of location migration as well.
            dtDeviceLocation = objDataGridDAL.getDataGridRecordsWithSQL(strsql);
            #region Desg Working
            // Each designation loop runs three steps: ensure a master row exists, read back its
            // id, then update the employees. Values that are already numeric are treated as
            // migrated ids and skipped, which makes it safe to run this method again.
            foreach (var item in dtDesignation.Rows)
            {

                string DesignationsName = ((DataRow)item)["Designation"].ToString();
                if (string.IsNullOrWhiteSpace(DesignationsName))
                {
                    // Blank designations are looked up and inserted under the name "None", so
                    // every blank value maps to one shared master row.
                    DesignationsName = "None";

                }
                if (!CommonFunction.IsValidNumeric(DesignationsName))
                {
                    if (DesignationsName.Length > 45)
                    {
                        // Cuts names down to 45 characters before the lookup and insert. For
                        // example, a 50-character name is stored as its first 45 characters in
                        // both DesignationsName and DesignationCode.
                        DesignationsName = DesignationsName.Remove(45);
                    }
                    string DesignationsNameSql = DesignationsName.Replace("'", "''");
                    strsql = "select count(*) from Designations where  DesignationCode='" + DesignationsNameSql + "'";
                    if (eTime_ExecuteScalarInt(strsql) == 0)
                    {
                        // The text goes into both the name and the code. The later lookup matches
                        // on code, so the id read back belongs to this row, or to an existing row
                        // with the same code.
                        strsql = "insert into Designations(DesignationsName,DesignationCode,NormalNoticePeriodRequired,ProbationNoticePeriodRequired) values('" + DesignationsNameSql + "','" + DesignationsNameSql + "',0,0)";
                        eTime_ExecuteNonQuery(strsql);
                    }
                    // Found by code, the same column checked above.
                    strsql = "select  DesignationId from Designations where DesignationCode='" + DesignationsNameSql + "'";
                    var r = eTime_ExecuteScalarInt(strsql);


                    // A failed employee update is caught and ignored, so one bad value does not
                    // stop the remaining designations from migrating.
                    try
                    {
                        strsql = "update Employees set Designation='" + r.ToString() + "' where Designation='" + DesignationsNameSql + "'";
                        eTime_ExecuteNonQueryWithOutFilter(strsql);
                    }
                    catch (Exception ex)
                    { }
                }
            }
            #endregion

            #region Emptype
            foreach (var item in dtEmploymentType.Rows)
            {

                string EmployementType = ((DataRow)item)["EmployementType"].ToString();

                // Unlike designations, a blank employment type is not replaced with "None". An
                // empty string is looked up and inserted as it is.
                if (!CommonFunction.IsValidNumeric(EmployementType))
                {
                    if (EmployementType.Length > 45)
                    {
                        EmployementType = EmployementType.Remove(45);
                    }
                    string EmployementTypeSql = EmployementType.Replace("'", "''");
                    strsql = "select count(*) from EMPLOYMENTTYPE where  EMPLOYMENTTYPECODE='" + EmployementTypeSql + "'";
                    if (eTime_ExecuteScalarInt(strsql) == 0)
                    {
                        strsql = "Insert into EMPLOYMENTTYPE (EMPLOYMENTTYPENAME,EMPLOYMENTTYPECODE) values ('" + EmployementTypeSql + "','" + EmployementTypeSql + "')";
                        // The insert runs through the try/catch helper together with a resource
                        // entry. The update that follows still runs if the insert fails, using
                        // whatever id the lookup then returns.
                        eTime_ExecuteNonQueryWithTryCatch(strsql, Resources_eTimeMate.EmpTypeUDF);
                    }
                    strsql = "select  EmploymentTypeId from EMPLOYMENTTYPE where EMPLOYMENTTYPECODE='" + EmployementTypeSql + "'";
                    var et = eTime_ExecuteScalarInt(strsql);
                    strsql = "update Employees set EmployementType='" + et.ToString() + "' where EmployementType='" + EmployementTypeSql + "'";
                    eTime_ExecuteNonQueryWithOutFilter(strsql);




                }
            }

            #endregion

            #region Grade
            foreach (var item in dtGrade.Rows)
            {

                string Grade = ((DataRow)item)["Grade"].ToString();

                // This is the same check, insert, read-id and update sequence as employment type,
                // applied to the Grade master table and the Employees.Grade column.
                if (!CommonFunction.IsValidNumeric(Grade))
                {
                    if (Grade.Length > 45)
                    {
                        Grade = Grade.Remove(45);
                    }
                    string GradeSql = Grade.Replace("'", "''");
                    strsql = "select count(*) from Grade where  GradeCode='" + GradeSql + "'";
                    if (eTime_ExecuteScalarInt(strsql) == 0)
                    {
                        strsql = "Insert into Grade (GradeName,GradeCode) values ('" + GradeSql + "','" + GradeSql + "')";
                        eTime_ExecuteNonQueryWithTryCatch(strsql, Resources_eTimeMate.GradeUDF);
                    }
                    strsql = "select  GradeId from Grade where GradeCode='" + GradeSql + "'";
                    var et = eTime_ExecuteScalarInt(strsql);
                    strsql = "update Employees set Grade='" + et.ToString() + "' where Grade='" + GradeSql + "'";
                    eTime_ExecuteNonQueryWithOutFilter(strsql);




                }
            }

            #endregion
            #region Team
            foreach (var item in dtTeam.Rows)
            {

                string Team = ((DataRow)item)["Team"].ToString();

                // This is the same sequence again, applied to the Team master table and the
                // Employees.Team column.
                if (!CommonFunction.IsValidNumeric(Team))
                {
                    if (Team.Length > 45)
                    {
                        Team = Team.Remove(45);
                    }
                    string TeamSql = Team.Replace("'", "''");
                    strsql = "select count(*) from Team where  TeamCode='" + TeamSql + "'";
                    if (eTime_ExecuteScalarInt(strsql) == 0)
                    {
                        strsql = "Insert into Team (TeamName,TeamCode) values ('" + TeamSql + "','" + TeamSql + "')";
                        eTime_ExecuteNonQueryWithTryCatch(strsql, Resources_eTimeMate.TeamUDF);
                    }
                    strsql = "select  TeamId from Team where TeamCode='" + TeamSql + "'";
                    var et = eTime_ExecuteScalarInt(strsql);
                    strsql = "update Employees set Team='" + et.ToString() + "' where Team='" + TeamSql + "'";
                    eTime_ExecuteNonQueryWithOutFilter(strsql);




                }
            }
            #endregion
            #region Location
            foreach (DataRow item in dtDeviceLocation.Rows)
            {

                // A null DeviceLocation is tested as "0" and so counts as numeric, which means it
                // does not trigger migration.
                bool LocationId = CommonFunction.IsValidNumeric(item["DeviceLocation"] == DBNull.Value ? "0" : item["DeviceLocation"].ToString());
                if (!LocationId)
                {
                    DeviceDAL oDeviceDAL = new DeviceDAL();
                    // The migration call takes no arguments, so it runs once for each device row
                    // whose location is still text, not once per location.
                    oDeviceDAL.MigrateLocationNametoLocationIdDevice();



                }
            }
            #endregion
        }
        /// <summary>
        /// For each active employee, the code is split into its text and number parts and the two
        /// parts are stored in StringCode and NumericCode. GenerateNewCode later takes the maximum
        /// of NumericCode.
        /// </summary>
        public void SegregateEmployeeCodeWithStringCode()
        {
            string strSQlEmp = "Select EmployeeId,EmployeeCode from Employees where RecordStatus=1";
            DataGridDAL objDataGridDAL = new DataGridDAL();
            DataTable dtEmp = new DataTable();
            objDataGridDAL.getDataGridRecordsWithSQL(strSQlEmp, ref dtEmp);

            foreach (DataRow item in dtEmp.Rows)
            {
                try
                {
                    string EmployeeCode = item["EmployeeCode"].ToString();
                 
                string EmployeeId= item["EmployeeId"].ToString();
                    string StringChar = "";
                    string NumericChar = "";
                    // The split into the two ref outputs is done by CommonFunction. Both outputs
                    // are checked for null and have apostrophes doubled before being embedded in
                    // the SQL.
                    CommonFunction.BreakStringIntoStringandNumber(EmployeeCode, ref StringChar, ref NumericChar);
               string     sqlupdate = "Update Employees set  StringCode='"+ (StringChar ?? "").Replace("'", "''")+"',NumericCode='"+ (NumericChar ?? "").Replace("'", "''") +"' where EmployeeId=" + Convert.ToInt64(EmployeeId).ToString();
                     // Each row is updated on its own inside a try, so a failure on one employee
                     // is ignored and the loop goes on.
                     eTime_ExecuteNonQuery(sqlupdate);
                }
                catch (Exception ex)
                { }
            }
        }

        /// <summary>
        /// Gives companies that have no zone the ZoneId 1.
        /// </summary>
        public void UpdateNullZone()
        {
            string sqlupdate = "update Companies set ZoneId=1 where ZoneId is null";
            eTime_ExecuteNonQuery(sqlupdate);
        }
        /// <summary>
        /// Stores 3000-01-01 in date columns that are unset. For working employees, DOR values on
        /// or before 1901-01-01 are also set to 3000-01-01.
        /// </summary>
        public void UpdateEmployeeDOR()
        {
            string sqlupdate = "Update Employees set DOR='3000-01-01' where status='working' and DOR<=#1901-01-01#";
            // This first update runs outside the try, so its failure reaches the caller. The
            // null-date updates below share one try, and an error in any of them skips the ones
            // after it.
            eTime_ExecuteNonQuery(sqlupdate);
            try
            {
                sqlupdate = "update Employees set ExitInterviewDate='3000-01-01' where ExitInterviewDate is null";
                eTime_ExecuteNonQuery(sqlupdate);
                sqlupdate = "update Employees set ResignationSubmittedOn='3000-01-01' where ResignationSubmittedOn is null";
                eTime_ExecuteNonQuery(sqlupdate);
                sqlupdate = "update Employees set TentativeLeavingDate='3000-01-01' where TentativeLeavingDate is null";
                eTime_ExecuteNonQuery(sqlupdate);
                sqlupdate = "update Employees set DateOfJoiningPF='3000-01-01' where DateOfJoiningPF is null";
                eTime_ExecuteNonQuery(sqlupdate);
                sqlupdate = "update Employees set DateOfExitPF='3000-01-01' where DateOfExitPF is null";
                eTime_ExecuteNonQuery(sqlupdate);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Reads the comma-separated ReportTo text of every active employee and records each listed
        /// manager through UpdateEmployeeReportingManager.
        /// </summary>
        public void MigrateReportingManagerToNewTable()
        {
            string sqlupdate = "Select * from Employees where RecordStatus=1";
            DataTable dtEmp = new DataTable();
            eTime_FillDataTable(sqlupdate, string.Empty, dtEmp);
            foreach (DataRow dr in dtEmp.Rows)
            {
                string ReportTo = dr["ReportTo"] == DBNull.Value ? "" : Convert.ToString(dr["ReportTo"]);
                string EmpID = Convert.ToString(dr["EmployeeId"]);
                // Pieces are not trimmed. For example, "12,,15" splits into "12", "" and "15"; the
                // empty piece is skipped, so two calls are made.
                foreach (var item in ReportTo.Split(','))
                {
                    if (!string.IsNullOrWhiteSpace(item))
                    {
                        // Each call is wrapped in its own try, so a failing manager entry is
                        // ignored and the rest are still processed.
                        EmployeeDAL objemployeedal = new EmployeeDAL();
                        try
                        {
                            objemployeedal.UpdateEmployeeReportingManager(EmpID, item, false, "0", "Primary");
                        }
                        catch(Exception ex) { }

                    }

                }

            }
        }
        /// <summary>
        /// Sets four payroll deduction columns to 0 where they are null. The updates run in order,
        /// and an error stops the ones that remain.
        /// </summary>
        public void ConvertNullToZeroForPayroll()
        {
            try
            {
                string SQLUpdate = " update PRoll_ActualEmployeePF_ESI_PT_Deductions set SupplementaryEmployeePFAmount=0 where SupplementaryEmployeePFAmount is null";
                eTime_ExecuteNonQuery(SQLUpdate);
                SQLUpdate = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set SupplementaryVOLPF=0 where SupplementaryVOLPF is null";
                eTime_ExecuteNonQuery(SQLUpdate);
                SQLUpdate = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set SupplementaryEmployeeESIAmount=0 where SupplementaryEmployeeESIAmount is null";
                eTime_ExecuteNonQuery(SQLUpdate);
                SQLUpdate = "update PRoll_ActualEmployeePF_ESI_PT_Deductions set OneTimeTax=0 where OneTimeTax is null";
                eTime_ExecuteNonQuery(SQLUpdate);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Fills Employees.location and Devices.Devicelocation where they are null or 0, using the
        /// id of the location coded 'None'. If no such location exists, the first location returned
        /// is used instead.
        /// </summary>
        public void UpdateLocations()
        {
            try
            {
                string SQLLocationId = "select LocationId from Locations where LocationCode='None'";

                int Noneconut = eTime_ExecuteScalarInt(SQLLocationId);

                // A result of 0 is taken to mean there is no 'None' location. Any location is then
                // used, so rows still receive a non-zero id whenever at least one location exists.
                if (Noneconut == 0)
                { SQLLocationId = "select top 1 LocationId from Locations"; Noneconut = eTime_ExecuteScalarInt(SQLLocationId); }
                // The same id goes to both employees and devices, which keeps the two tables
                // consistent for the location-based device upload further down.
                string sqlupdate = "Update Employees set location=" + Noneconut.ToString() + " where location is null or location=0";
                eTime_ExecuteNonQuery(sqlupdate);
                sqlupdate = "Update Devices set Devicelocation=" + Noneconut.ToString() + " where Devicelocation is null or Devicelocation=0";
                eTime_ExecuteNonQuery(sqlupdate);
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Moves employees with CompanyId 0 to company 1.
        /// </summary>
        public void UpdateZeroCompanyIdValues()
        {
            string sqlupdate = "Update employees set CompanyId=1 where companyid=0";
            eTime_ExecuteNonQuery(sqlupdate);
        }
        /// <summary>
        /// For active working employees with no leave-credit start date, sets that date to the
        /// joining month combined with the configured LeaveCreditDay. Nothing is done unless some
        /// leave type is allotted from a leave day.
        /// </summary>
        public void SetEmployeeLeaveDay()
        {
            LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
            if (!objLeaveTypeDAL.IsAnyLeaveAllotFromLeaveDay())
            {
                return;
            }
            SettingsDAL objSettings = new SettingsDAL();
            ClassObj.MasterDetail oMasterDetail = objSettings.GetMasterSettingsDetails();
            string sqlupdate = "Select EmployeeId,LeaveCreditFromDate,DOJ from Employees where RecordStatus=1 and Status='Working'";
            DataGridDAL objDataGridDAL = new DataGridDAL();
            DataTable empact = new DataTable();
            objDataGridDAL.getDataGridRecordsWithSQL(sqlupdate, ref empact);

            foreach (DataRow item in empact.Rows)
            {
                try
                {
                    // A null LeaveCreditFromDate becomes the text 3000-01-01. The test below then
                    // treats any date containing "3000" as not yet set.
                    string LeaveCreditFromDate = item["LeaveCreditFromDate"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(item["LeaveCreditFromDate"]).ToString("yyyy-MM-dd");
                    string DOJ = item["DOJ"] == DBNull.Value ? "3000-01-01" : Convert.ToDateTime(item["DOJ"]).ToString("yyyy-MM-dd");
                    string EmployeeId = item["EmployeeId"].ToString();
                    // A joining date in 1900, or a missing one, becomes 3000-01-01, so the credit
                    // date is built in year 3000 instead.
                    if (DOJ.Contains("1900"))
                    {
                        DOJ = "3000-01-01";
                    }
                    if (LeaveCreditFromDate.Contains("3000"))
                    {
                        string CreationDate = "";
                        // The day is appended without padding. For example, a joining date in
                        // March with LeaveCreditDay 5 gives "yyyy-03-5" for that year, and a
                        // missing joining date gives "3000-01-5".
                        CreationDate = Convert.ToDateTime(DOJ).ToString("yyyy-MM") + "-" + oMasterDetail.LeaveCreditDay.ToString();
                        string strsql = "Update Employees set  LeaveCreditFromDate='" + CreationDate + "' where EmployeeId=" + EmployeeId;
                        eTime_ExecuteNonQuery(strsql);
                    }
                }
                catch (Exception ex) { }
            }

        }
    

        /// <summary>
        /// Builds the next employee code as EmpCodePrefix followed by the highest NumericCode plus
        /// one, padded with the Prefix character up to Length. When auto-generation is off, the
        /// company branch is used instead.
        /// </summary>
        public string GenerateNewCode(int CompanyId=0)
        {
            bool IsAutoGenerateEmpCode = false;
            string sqlmasterSettings = "Select * from MasterSettings";

            // Only the first MasterSettings row is read. An empty table throws here.
            DataRow drSettingsmaster = eTime_ReturnDataTable(sqlmasterSettings, string.Empty).Rows[0];
            IsAutoGenerateEmpCode = drSettingsmaster["IsAutoGenerateEmpCode"] != DBNull.Value && Convert.ToBoolean(drSettingsmaster["IsAutoGenerateEmpCode"]);
            string nullReturn = "";
            string EmpCodePrefix = drSettingsmaster["EmpCodePrefix"] == DBNull.Value ? "" : Convert.ToString(drSettingsmaster["EmpCodePrefix"]);
            string Prefix = drSettingsmaster["Prefix"] == DBNull.Value ? "" : Convert.ToString(drSettingsmaster["Prefix"]);
            // Length falls back to "0" when EmpCodePrefix or Length is null.
            string Length = drSettingsmaster["EmpCodePrefix"] == DBNull.Value || drSettingsmaster["Length"] == DBNull.Value ? "0" : Convert.ToString(drSettingsmaster["Length"]);
            if (IsAutoGenerateEmpCode)
            {
                // Only active employees count, and NumericCode comes from
                // SegregateEmployeeCodeWithStringCode, so codes that were never split are not
                // considered.
                string SQLS = "Select Max(NumericCode) From Employees where RecordStatus=1";
                var Count = eTime_ExecuteScalar(SQLS);
                if (Count == null)
                {

                    // When no maximum exists, padding is applied to the prefix together with "1".
                    // For example, EmpCodePrefix "E", Prefix "0" and Length 5 give
                    // "E1".PadLeft(5,'0') = "000E1".
                    return (EmpCodePrefix + "1").PadLeft(Convert.ToInt16(Length), Convert.ToChar(Prefix));
                }
                else
                {
                    if (!string.IsNullOrEmpty(Prefix))
                    {
                        // Padding is applied to the number only. For example, a maximum of 41 with
                        // EmpCodePrefix "E", Prefix "0" and Length 5 gives "E" +
                        // "42".PadLeft(5,'0') = "E00042".
                        return EmpCodePrefix + ((Convert.ToInt64(Count)) + 1).ToString().PadLeft(Convert.ToInt16(Length), Convert.ToChar(Prefix));
                    }
                    else
                    {
                        // With no padding character, the number is appended as it is. For example,
                        // a maximum of 41 with prefix "E" gives "E42".
                        return EmpCodePrefix + (Convert.ToInt64(Count) + 1).ToString();
                    }
                }
            }
            else
            {
                string sqlcompany = "Select * from Companies where CompanyId=" + CompanyId.ToString();
                if (eTime_ReturnDataTable(sqlcompany, string.Empty).Rows.Count > 0)
                {
                    IsAutoGenerateEmpCode = drSettingsmaster["IsAutoGenerateEmpCode"] != DBNull.Value && Convert.ToBoolean(drSettingsmaster["IsAutoGenerateEmpCode"]);
                }
                nullReturn = "";
                EmpCodePrefix = drSettingsmaster["EmpCodePrefix"] == DBNull.Value ? "" : Convert.ToString(drSettingsmaster["EmpCodePrefix"]);
                Prefix = drSettingsmaster["Prefix"] == DBNull.Value ? "" : Convert.ToString(drSettingsmaster["Prefix"]);
                Length = drSettingsmaster["EmpCodePrefix"] == DBNull.Value ? "0" : Convert.ToString(drSettingsmaster["Length"]);
                if (IsAutoGenerateEmpCode)
                {
                    // Same numbering as above, except that the maximum NumericCode is taken only
                    // from active employees of the given company.
                    string SQLS = "Select Max(NumericCode) From Employees where RecordStatus=1 and CompanyId="+CompanyId.ToString();
                    var Count = eTime_ExecuteScalar(SQLS);
                    if (Count == null)
                    {

                        return (EmpCodePrefix + "1").PadLeft(Convert.ToInt16(Length), Convert.ToChar(Prefix));
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(Prefix))
                        {
                            return EmpCodePrefix + ((Convert.ToInt64(Count)) + 1).ToString().PadLeft(Convert.ToInt16(Length), Convert.ToChar(Prefix));
                        }
                        else
                        {
                            return EmpCodePrefix + (Convert.ToInt64(Count) + 1).ToString();
                        }
                    }
                }
                else
                {
                    return nullReturn;
                }
            }
            
            
        }
        /// <summary>
        /// Queues an upload command for each eligible device so the employee is added to it.
        /// Devices are chosen by the employee's company when IsAddUserInDevice is set, and by the
        /// employee's location when IsAddUserInDeviceByLocation is set. When both flags are on,
        /// both paths run.
        /// </summary>
        public void AddEmployeeInDevice(int EmployeeId)
        {
            #region To Add In Device
            SettingsDAL objSettingsDAL = new SettingsDAL();

            bool IsAddUserInDevice = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsAddUserInDevice");
            bool IsAddUserInDeviceByLocation = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsAddUserInDeviceByLocation");

            if (IsAddUserInDevice)
            {
                string Sqlcmd = "";

                string SQLEmpCount = "Select CompanyId from Employees where EmployeeId=" + EmployeeId.ToString();
                {
                    // Employee details are read once, before the devices are listed. An employee
                    // without StaffId or without a device code gets no commands on this path.
                    ClassObj.Staff oStaff = GetEmployeeDetails(EmployeeId);

                    if (oStaff.StaffId > 0 && (!string.IsNullOrWhiteSpace(oStaff.EmployeeCodeInDevice)))
                    {
                        ClassObj.EmployeeBioDetails oEmployeeBioDetails = GetEmployeeBioDetailsByEmployeeId(oStaff.EmployeeCodeInDevice);

                        // The scalar query returns the employee's CompanyId. It goes to company 1
                        // when it is 0, which agrees with UpdateZeroCompanyIdValues.
                        int CompanyId = eTime_ExecuteScalarInt(SQLEmpCount, string.Empty);
                        if (CompanyId == 0)
                        {
                            CompanyId = 1; // If not assigned then assign to first Company
                        }
                        DataGridDAL objDataGridDAL = new DataGridDAL();
                        DataTable dtLocDevice = new DataTable();
                        // Devices with CompanyId 0 are included for every employee, in addition to
                        // the devices of the employee's own company.
                        string SQLDevice = "Select * from Devices where CompanyId=" + CompanyId.ToString() + " or CompanyId=0";
                        objDataGridDAL.getDataGridRecordsWithSQL(SQLDevice, ref dtLocDevice);
                        foreach (DataRow drDevice in dtLocDevice.Rows)
                        {
                            string SerialNumber = drDevice["SerialNumber"].ToString();
                            // A device with no model is handled as Smart3.
                            string DeviceModel = drDevice["DeviceModel"] == DBNull.Value ? "Smart3" : drDevice["DeviceModel"].ToString();

                        // Excluded Web Based Device.
                        if (Convert.ToInt16(drDevice["DeviceId"].ToString()) > 5 )
                        {
                            string DeviceCommand = "";
                            string HdeviceCommand = "";
                            string CmdParm = "";
                            Hashtable deviceCommand = new Hashtable();
                            // The title is made from StaffCode. It is also the key for the
                            // duplicate check below, so uploading the same employee twice to one
                            // serial number queues a single command.
                            string Title = "Upload User " + oStaff.StaffCode;
                           
                            if (DeviceModel == "Smart3")
                            {
                                    // The card number is included only when it is not blank and is
                                    // not "0"; otherwise the line carries only PIN and Name. The
                                    // fields are separated by tabs.
                                    if (!string.IsNullOrWhiteSpace(oEmployeeBioDetails.CardNumber) && (oEmployeeBioDetails.CardNumber.Trim() != "0"))
                                    {
                                        Sqlcmd = "DATA UPDATE USERINFO PIN=" + oStaff.EmployeeCodeInDevice + "\tName=" + oStaff.StaffName + "\tCard=" + oEmployeeBioDetails.CardNumber;
                                    }

                                    else

                                    {

                                        Sqlcmd = "DATA UPDATE USERINFO PIN=" + oStaff.EmployeeCodeInDevice + "\tName=" + oStaff.StaffName;
                                    }
                               
                               

                                DeviceCommand = Sqlcmd;

                                HdeviceCommand = Sqlcmd;


                            }
                            else if (DeviceModel == "Smart1")
                            {
                                Sqlcmd = "2102";
                                // This command carries its payload in CmdParm, built from the
                                // employee dictionary by CommonFunction, while DeviceCommand holds
                                // only the command text.
                                CmdParm = CommonFunction.ConvertBytesToString(CommonFunction.setEmployee(new System.Collections.Generic.Dictionary<string, string> {
                                    { "idd", oStaff.EmployeeCodeInDevice }, { "name", oStaff.StaffName }, { "identity_type", "6" }
                                }));

                                DeviceCommand = Sqlcmd;


                                HdeviceCommand = Sqlcmd;

                            }
                            else if (DeviceModel == "Smart2")
                            {

                                Sqlcmd = "SET_USER_INFO";

                                JObject jobj = new JObject();
                                jobj.Add("user_id", oStaff.EmployeeCodeInDevice);
                                jobj.Add("user_name", oStaff.StaffName);
                                string strJsonEmp = jobj.ToString();
                                byte[] pbuffer;

                                // The user JSON is wrapped by CreateBSCommBufferFromString into a
                                // length-prefixed, zero-terminated buffer, and that buffer is then
                                // turned into a string for storage.
                                CreateBSCommBufferFromString(strJsonEmp, out pbuffer);
                                CmdParm = CommonFunction.ConvertBytesToString(pbuffer);
                                DeviceCommand = Sqlcmd;


                                HdeviceCommand = Sqlcmd;
                            }
                            else if (DeviceModel == "U Series")
                            {
                                // Builds the person record for this model. idcardNum falls back to
                                // an empty string under the same card rule used for Smart3.
                                JObject jntemp = new JObject();
                                jntemp.Add("id", oStaff.EmployeeCodeInDevice);
                                jntemp.Add("name", oStaff.StaffName);
                                if (!string.IsNullOrWhiteSpace(oEmployeeBioDetails.CardNumber) && (oEmployeeBioDetails.CardNumber.Trim() != "0"))
                                {
                                    jntemp.Add("idcardNum", oEmployeeBioDetails.CardNumber);
                                }
                                else
                                 {
                                    jntemp.Add("idcardNum", "");
                                }
                                jntemp.Add("iDNumber", "");
                                jntemp.Add("facePermission", 2);
                                jntemp.Add("idCardPermission", 2);
                                jntemp.Add("faceAndCardPermission", 1);
                                jntemp.Add("iDPermission", 2);
                                jntemp.Add("tag", "");
                                jntemp.Add("phone", "");
                                jntemp.Add("role", 0);
                                jntemp.Add("type", 1);

                                DeviceCommand = "person/create";
                                HdeviceCommand = "person/create";

                                JObject joCmdParam = new JObject();
                                joCmdParam.Add("person", jntemp);
                                // taskNo is left as the literal token $$DeviceCommandId$$ at this
                                // point. The payload is serialised without indentation and then
                                // stored as Base64 of its UTF-8 bytes.
                                joCmdParam.Add("taskNo", "$$DeviceCommandId$$");
                                joCmdParam.Add("interfaceName", "person/create");
                                joCmdParam.Add("result", true);
                                string cmdParmStr = joCmdParam.ToString(Formatting.None);
                                CmdParm = (Convert.ToBase64String(Encoding.UTF8.GetBytes(cmdParmStr)));

                            }

                            // For a model not listed above, DeviceCommand stays empty and nothing
                            // is queued for that device.
                            if (!string.IsNullOrWhiteSpace(DeviceCommand))
                            {
                                // These keys are the fields of the queued command row handed to
                                // AddDeviceCommand, with Status set to Pending and ExecutionDate
                                // set to 1900-01-01.
                                deviceCommand.Add("Title", Title);
                                deviceCommand.Add("DeviceCommand", DeviceCommand);
                                deviceCommand.Add("SerialNumber", SerialNumber);
                                deviceCommand.Add("Status", "Pending");
                                deviceCommand.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                deviceCommand.Add("ExecutionDate", "1900-01-01");
                                deviceCommand.Add("HDeviceCommand", HdeviceCommand);
                                deviceCommand.Add("CmdParmStr", CmdParm);
                                DeviceDAL objDeviceDAL = new DeviceDAL();
                                // Check Is Same Command Exists
                                if (!objDeviceDAL.IsDeviceCommandExists(SerialNumber, Title))
                                {
                                    objDeviceDAL.AddDeviceCommand(deviceCommand, "");
                                }
                            }
                        }
                            }
                    }
                }
            }
            // This path selects devices whose DeviceLocation equals the employee's Location text.
            // It does not check StaffId or the device code first.
            if (IsAddUserInDeviceByLocation)
            {
                string Sqlcmd = "";

                ClassObj.Staff oStaff = GetEmployeeDetails(EmployeeId);

                ClassObj.EmployeeBioDetails oEmployeeBioDetails = GetEmployeeBioDetailsByEmployeeId(oStaff.EmployeeCodeInDevice);

                DataGridDAL objDataGridDAL = new DataGridDAL();
              
                DataTable dtLocDevice = new DataTable();

                // The location is quoted by doubling any apostrophes, and a null location becomes
                // an empty string.
                string SQLDevice = "Select * from Devices where DeviceLocation='" + (oStaff.Location ?? "").Replace("'", "''") + "'";

                objDataGridDAL.getDataGridRecordsWithSQL(SQLDevice, ref dtLocDevice);
                foreach (DataRow drDevice in dtLocDevice.Rows)
                {
                    string SerialNumber = drDevice["SerialNumber"].ToString();
                    string DeviceModel = drDevice["DeviceModel"] == DBNull.Value ? "Smart3" : drDevice["DeviceModel"].ToString();
                    // Excluded Web Based Device.
                    if (Convert.ToInt16(drDevice["DeviceId"].ToString()) > 5)
                    {
                        string DeviceCommand = "";
                        string HdeviceCommand = "";
                        string CmdParm = "";
                        // Here the title is made from StaffName rather than StaffCode, so its
                        // commands never match those of the company path in a duplicate check.
                        string Title = "Upload User " + oStaff.StaffName;
                        Hashtable deviceCommand = new Hashtable();
                        if (DeviceModel == "Smart3")
                        {
                            if (!string.IsNullOrWhiteSpace(oEmployeeBioDetails.CardNumber) && (oEmployeeBioDetails.CardNumber.Trim() != "0"))
                            {
                                Sqlcmd = "DATA UPDATE USERINFO PIN=" + oStaff.EmployeeCodeInDevice + "\tName=" + oStaff.StaffName + "\tCard=" + oEmployeeBioDetails.CardNumber;
                            }

                            else

                            {

                                Sqlcmd = "DATA UPDATE USERINFO PIN=" + oStaff.EmployeeCodeInDevice + "\tName=" + oStaff.StaffName;
                            }

                            DeviceCommand = Sqlcmd;

                            HdeviceCommand = Sqlcmd;

                        }
                        else if (DeviceModel == "Smart1")
                        {
                            Sqlcmd = "2102";
                            CmdParm = CommonFunction.ConvertBytesToString(CommonFunction.setEmployee(new System.Collections.Generic.Dictionary<string, string> {
                                    { "idd", oStaff.EmployeeCodeInDevice }, { "name", oStaff.StaffName }, { "identity_type", "6" }
                                }));

                            DeviceCommand = Sqlcmd;


                            HdeviceCommand = Sqlcmd;

                        }
                        else if (DeviceModel == "Smart2")
                        {

                            Sqlcmd = "SET_USER_INFO";

                            JObject jobj = new JObject();
                            jobj.Add("user_id", oStaff.EmployeeCodeInDevice);
                            jobj.Add("user_name", oStaff.StaffName);
                            string strJsonEmp = jobj.ToString();
                            byte[] pbuffer;

                            CreateBSCommBufferFromString(strJsonEmp, out pbuffer);
                            CmdParm = CommonFunction.ConvertBytesToString(pbuffer);
                            DeviceCommand = Sqlcmd;


                            HdeviceCommand = Sqlcmd;
                        }
                        else if (DeviceModel == "U Series")
                        {
                            JObject jntemp = new JObject();
                            jntemp.Add("id", oStaff.EmployeeCodeInDevice);
                            jntemp.Add("name", oStaff.StaffName);
                            if (!string.IsNullOrWhiteSpace(oEmployeeBioDetails.CardNumber) && (oEmployeeBioDetails.CardNumber.Trim() != "0"))
                            {
                                jntemp.Add("idcardNum", oEmployeeBioDetails.CardNumber);
                            }
                            else
                            {
                                jntemp.Add("idcardNum", "");
                            }
                            jntemp.Add("iDNumber", "");
                            jntemp.Add("facePermission", 2);
                            jntemp.Add("idCardPermission", 2);
                            jntemp.Add("faceAndCardPermission", 1);
                            jntemp.Add("iDPermission", 2);
                            jntemp.Add("tag", "");
                            jntemp.Add("phone", "");
                            jntemp.Add("role", 0);
                            jntemp.Add("type", 1);

                            DeviceCommand = "person/create";
                            HdeviceCommand = "person/create";

                            JObject joCmdParam = new JObject();
                            joCmdParam.Add("person", jntemp);
                            joCmdParam.Add("taskNo", "$$DeviceCommandId$$");
                            joCmdParam.Add("interfaceName", "person/create");
                            joCmdParam.Add("result", true);
                            string cmdParmStr = joCmdParam.ToString(Formatting.None);
                            CmdParm = (Convert.ToBase64String(Encoding.UTF8.GetBytes(cmdParmStr)));

                        }
                        // Unlike the company path, this one adds a row for every matching device,
                        // with no duplicate check and no test that DeviceCommand was set.
                        deviceCommand.Add("Title", Title);
                        deviceCommand.Add("DeviceCommand", DeviceCommand);
                        deviceCommand.Add("SerialNumber", SerialNumber);
                        deviceCommand.Add("Status", "Pending");
                        deviceCommand.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        deviceCommand.Add("ExecutionDate", "1900-01-01");
                        deviceCommand.Add("HDeviceCommand", HdeviceCommand);
                        deviceCommand.Add("CmdParmStr", CmdParm);
                        DeviceDAL objDeviceDAL = new DeviceDAL();
                        objDeviceDAL.AddDeviceCommand(deviceCommand, "");
                    }
                }

            }
            #endregion
        }

        /// <summary>
        /// Packs text into a 4-byte length prefix, followed by the UTF-8 bytes and a terminating 0
        /// byte. The length counts the terminator. For example, "ab" gives 7 bytes: a length of 3
        /// stored by BitConverter in machine byte order, then 'a', 'b' and 0.
        /// </summary>
        public bool CreateBSCommBufferFromString(string asCmdParamText, out byte[] abytBuffer)
        {
            abytBuffer = new byte[0];

            try

            {

                // Empty text returns true with a zero-length buffer and no length prefix.
                if (asCmdParamText.Length == 0)
                    return true;


                // 将json文本str转换为UTF8格式字节数组

                byte[] byt = System.Text.Encoding.UTF8.GetBytes(asCmdParamText);

                // 获取字节数组长度

                byte[] byteSize = BitConverter.GetBytes(Convert.ToUInt32(byt.Length + 1));

                // The buffer size is 4 bytes for the length, plus the text bytes, plus 1 for the
                // terminator.
                abytBuffer = new byte[4 + byt.Length + 1];

                // 将长度转换为字节数组

                byteSize.CopyTo(abytBuffer, 0);

                // 将json文本转换后的UTF8格式字节数组复制到abytBuffer中

                byt.CopyTo(abytBuffer, 4);

                // abytBuffe的最后一个字节赋值为0

                abytBuffer[4 + byt.Length] = 0;

                return true;

            }

            catch

            {

                // On any exception, including a null input, the buffer is reset to empty and false
                // is returned.
                abytBuffer = new byte[0];

                return false;

            }

        }

        /// <summary>
        /// Renames a device user code in EmployeesBio, in UsersFP and in the monthly DeviceLogs
        /// tables, logging each of the first two updates.
        /// </summary>
        public void UpdateEmployeeDeviceCode(string OldDeviceCode, string NewDeviceCode)
        {
            string strSQL = "Update EmployeesBio set EmployeeCodeInDevice='" + (NewDeviceCode ?? "").Replace("'", "''") + "' where EmployeeCodeInDevice='" + (OldDeviceCode ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strSQL);
            objLoggingManagement.InserLog(" Update EmployeesBio From EmployeeCodeInDevice -" + OldDeviceCode + " To  EmployeeCodeInDevice " + NewDeviceCode, "0", NewDeviceCode);

            strSQL = "Update UsersFP set EmployeeCodeInDevice='" + (NewDeviceCode ?? "").Replace("'", "''") + "' where EmployeeCodeInDevice='" + (OldDeviceCode ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strSQL);
            objLoggingManagement.InserLog(" Update UsersFP From  OldEmployeeCodeInDevice -" + OldDeviceCode + " To  NewEmployeeCodeInDevice " + NewDeviceCode, "0", NewDeviceCode);
            // Covers the tables from six months back through the current month, which is normally
            // seven tables.
            for (DateTime dtStart = DateTime.Now.AddMonths(-6); dtStart <= DateTime.Now; dtStart = dtStart.AddMonths(1))
            {
                // Table names use the month without padding. For example, month 3 of a year gives
                // "DeviceLogs_3_" followed by the four-digit year.
                string TableName = "DeviceLogs_" + dtStart.ToString("M_yyyy");
                strSQL = "Update " + TableName + " set UserId='" + (NewDeviceCode ?? "").Replace("'", "''") + "' where UserId='" + (OldDeviceCode ?? "").Replace("'", "''") + "'";
                // A month whose table is missing, or whose update fails, is caught and skipped so
                // the remaining months are still updated.
                try
                {
                    eTime_ExecuteNonQuery(strSQL);
                }
                catch (Exception ex)
                { }
               
            }

        }
        #endregion
    }
}

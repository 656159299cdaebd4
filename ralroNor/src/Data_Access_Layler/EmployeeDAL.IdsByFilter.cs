/*
 * Builds SQL text against the Employees, Locations, Designations, Devices and related tables and
 * runs it through the inherited eTime_* helpers. Most readers take a caller-supplied filter
 * fragment and append it verbatim after a fixed WHERE prefix. They then flatten the result rows
 * into lists, objects or comma-joined strings. The writers add, rename or delete designations and
 * locations, and each deletion is refused while employees or devices still refer to the value.
 * GetSystemUserfilterExpression widens a filter with the web session user's company, department
 * and location limits, producing "Employees."-qualified conditions of the same kind these queries
 * accept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Linq;
using System.Text;
using ralroNor.ClassObj;
using System.Linq.Expressions;
using System.Data.OleDb;
using System.Collections.Concurrent;


namespace ralroNor.Data_Access_Layler
{

    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {

        /// <summary>
        /// Returns the EmployeeId of every active record (RecordStatus=1) whose Status is
        /// 'Working', as text, in the order the database returns the rows.
        /// </summary>
        public List<string> GetDistinctEmployeewithFilterIds(string strFilterExpression)
        {
            List<string> lstEmployees = new List<string>();
            string strcommand = string.Empty;

            // Only the empty string means no extra condition; any other value is glued after " and
            // " as raw SQL, so it must be a complete condition over Employees columns, e.g.
            // "DepartmentId=3".
            if (strFilterExpression != "")
            {
                strcommand = "select EmployeeId from Employees where RecordStatus=1 and Status='Working' and " + strFilterExpression;
            }
            else
            {
                strcommand = "select EmployeeId from Employees where RecordStatus=1 and Status='Working'";
            }

            // The returned table is read once and then disposed, so callers only ever see the
            // copied strings.
            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                lstEmployees.Add(drEmployee["EmployeeId"].ToString());
            }

            dtEmployees.Dispose();
            return lstEmployees;
        }
        /// <summary>
        /// Same selection as GetDistinctEmployeewithFilterIds, but it collects EmployeeCodeInDevice
        /// instead of EmployeeId.
        /// </summary>
        public List<string> GetDistinctEmployeeCodeInDeviceswithFilterIds(string strFilterExpression)
        {
            List<string> lstEmployees = new List<string>();
            string strcommand = string.Empty;

            if (strFilterExpression != "")
            {
                strcommand = "select EmployeeCodeInDevice from Employees where RecordStatus=1 and Status='Working' and " + strFilterExpression;
            }
            else
            {
                strcommand = "select EmployeeCodeInDevice from Employees where RecordStatus=1 and Status='Working' ";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                lstEmployees.Add(drEmployee["EmployeeCodeInDevice"].ToString());
            }

            dtEmployees.Dispose();
            return lstEmployees;
        }

        /// <summary>
        /// Unlike GetDistinctWorkingEmployeeCodes, this keeps every active record whatever its
        /// Status, so it also yields codes of employees who are not 'Working'.
        /// </summary>
        public List<string> GetDistinctEmployeeCodes()
        {
            List<string> lstEmployees = new List<string>();
            string strcommand = string.Empty;

            strcommand = "select EmployeeCode from Employees where RecordStatus=1";
            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                lstEmployees.Add(drEmployee["EmployeeCode"].ToString());
            }

            dtEmployees.Dispose();
            return lstEmployees;
        }

        /// <summary>
        /// Lists the devices an employee's device code is mapped to by joining employeesbio to
        /// Devices on DeviceId, giving one BiometricAPI per mapping row.
        /// </summary>
        public List<BiometricAPI> GetMappedDevicesByUser(string EmployeeCodeInDevice)
        {
            List<BiometricAPI> objBioAPIs = new List<BiometricAPI>();
            string strcommand = string.Empty;

            strcommand = "select DeviceSName,SerialNumber from employeesbio inner join Devices on employeesbio.DeviceId=Devices.DeviceId where employeesbio.EmployeeCodeinDevice='$$EmployeeCodeinDevice$$'";
            // The code is substituted into the quoted placeholder with single quotes doubled, and
            // null becomes an empty string, so a null code matches only rows whose code is ''.
            strcommand = strcommand.Replace("$$EmployeeCodeinDevice$$", (EmployeeCodeInDevice ?? "").Replace("'", "''"));
            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                objBioAPIs.Add(new BiometricAPI()
                {
                    BiometricSName = drEmployee["DeviceSName"].ToString(),
                    BiometricSerialNumber = drEmployee["SerialNumber"].ToString()
                });
            }

            dtEmployees.Dispose();
            return objBioAPIs;
        }

        /// <summary>
        /// Active and 'Working' employee codes only; the unfiltered counterpart of
        /// GetDistinctEmployeeCodes.
        /// </summary>
        public List<string> GetDistinctWorkingEmployeeCodes()
        {
            List<string> lstEmployees = new List<string>();
            string strcommand = string.Empty;

            strcommand = "select EmployeeCode from Employees where RecordStatus=1 and Status='Working'";

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                lstEmployees.Add(drEmployee["EmployeeCode"].ToString());
            }

            dtEmployees.Dispose();
            return lstEmployees;
        }

        /// <summary>
        /// Collects ids for active 'Single Shift in a Day' employees as two parallel comma-joined
        /// strings, with the n-th department id belonging to the n-th employee id.
        /// </summary>
        public void GetEmployeeIdsDepartmentIds(string filterExpression, ref string EmployeeIds, ref string DepartmentIds, int TotalTopRecords = 0)
        {
            string strcommand = string.Empty;
            StringBuilder sbEmployeeIds = new StringBuilder();
            StringBuilder sbDepartmentIds = new StringBuilder();

            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' and " + filterExpression;
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day'";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            // A TotalTopRecords of zero or below means no limit, and the table is cut only when it
            // holds more rows than the limit.
            if(TotalTopRecords>0)
            {
                if (dtEmployees.Rows.Count > TotalTopRecords)
                {
                    // Keeps the first TotalTopRecords rows in table order; with 10 rows and a
                    // limit of 4, rows 1 to 4 survive. The variable now refers to the copied
                    // table.
                    dtEmployees = dtEmployees.Select().Take(TotalTopRecords).CopyToDataTable();
                }
            }

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                sbEmployeeIds.AppendLine(drEmployee["EmployeeId"].ToString());
                sbDepartmentIds.AppendLine(drEmployee["DepartmentId"].ToString());
            }

            // Each value was written with a trailing newline, so replacing newlines with commas
            // leaves a trailing comma: rows 5 and 7 give "5,7,", and no rows give "".
            EmployeeIds = sbEmployeeIds.ToString().Replace(Environment.NewLine, ",");
            DepartmentIds = sbDepartmentIds.ToString().Replace(Environment.NewLine, ",");
            dtEmployees.Dispose();
        }
        /// <summary>
        /// Uses exactly the same WHERE clause as GetEmployeeIdsDepartmentIds, so it counts the rows
        /// that method would return before any TotalTopRecords cut.
        /// </summary>
        public int GetEmployeeIdsDepartmentIds_Count(string filterExpression)
        {
            string strcommand = string.Empty;
            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select Count(*) from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' and " + filterExpression;
            }
            else
            {
                strcommand = "select Count(*) from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day'";
            }
           return eTime_ExecuteScalarInt(strcommand, "");
        }
        /// <summary>
        /// Same output format as GetEmployeeIdsDepartmentIds, but with no ShiftType condition, so
        /// multi-shift employees are included as well.
        /// </summary>
        public void GetEmployeeIdsDepartmentIdsForLeave(string filterExpression, ref string EmployeeIds, ref string DepartmentIds)
        {
            string strcommand = string.Empty;
            DataTable dtEmployees;
            StringBuilder sbEmployeeIds = new StringBuilder();
            StringBuilder sbDepartmentIds = new StringBuilder();

            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and " + filterExpression;
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1";
            }

             dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                sbEmployeeIds.AppendLine(drEmployee["EmployeeId"].ToString());
                sbDepartmentIds.AppendLine(drEmployee["DepartmentId"].ToString());
            }

            EmployeeIds = sbEmployeeIds.ToString().Replace(Environment.NewLine, ",");
            DepartmentIds = sbDepartmentIds.ToString().Replace(Environment.NewLine, ",");

            dtEmployees.Dispose();
        }
        /// <summary>
        /// Saves a designation by deleting the row under the old name, carrying employees over to
        /// the new name, and then inserting a fresh row with the new values.
        /// </summary>
        public void AddDesignation(string DesignationsName, string DesignationCode, int NormalNoticePeriodRequired, int ProbationNoticePeriodRequired, string OldDesignationsName)
        {
            // The literal "&nbsp;" is treated as no old name.
            if (OldDesignationsName == "&nbsp;")
            {
                OldDesignationsName = "";
            }

            // The delete runs first even for a brand-new designation; in that case it targets
            // DesignationsName='' only.
            string strcommand = "Delete from Designations where DesignationsName='" + (OldDesignationsName ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strcommand, "");

            // Employees are renamed only when an old name was given, so an add never touches
            // Employees.
            if (OldDesignationsName != "")
            {
                strcommand = "Update Employees set Designation='" + (DesignationsName ?? "").Replace("'", "''") + "' where Designation='" + (OldDesignationsName ?? "").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(strcommand, "");
            }

            // The notice periods are written as unquoted integers, and the two text values have
            // their single quotes doubled.
            strcommand = "Insert into Designations(DesignationsName,DesignationCode,NormalNoticePeriodRequired,ProbationNoticePeriodRequired)values('" + (DesignationsName ?? "").Replace("'", "''") + "','" + (DesignationCode ?? "").Replace("'", "''") + "'," + NormalNoticePeriodRequired.ToString() + "," + ProbationNoticePeriodRequired.ToString() + ")";
            eTime_ExecuteNonQuery(strcommand, "");
            objLoggingManagement.InserLog("Added Designation -" + DesignationsName, "0", "0");
        }
        /// <summary>
        /// Returns a user-facing message instead of throwing, and removes the designation only when
        /// no employee row of any RecordStatus still carries that name.
        /// </summary>
        public string DeleteDesignation(string DesignationsName)
        {
            if (DesignationsName == "&nbsp;")
            {
                DesignationsName = "";
            }

            //First Check if any Employees exists with that designation
            string strcommand = "Select Count(*) from Employees where Designation='" + (DesignationsName ?? "").Replace("'", "''") + "'";
            // Any count above zero stops the method before the delete, so the designation row
            // stays in place.
            if (Convert.ToInt64(eTime_ExecuteScalar(strcommand, "")) > 0)
            {
                return "Employee is already exists with that Designation, you cannot delete it.";
            }

            strcommand = "Delete from Designations where DesignationsName='" + (DesignationsName ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strcommand, "");
            objLoggingManagement.InserLog("Deleted Designation -" + DesignationsName, "0", "0");
            return "Designation Deleted Successfully.";
        }
        /// <summary>
        /// Name-based save: it deletes the Locations row under the old name, repoints
        /// Employees.Location from the old name to the new one, and inserts the new row as active
        /// (IsActive=1).
        /// </summary>
        public void AddLocation(int LocationId, string LocationName, string LocationCode, string OldLocationsName)
        {
            if (OldLocationsName == "&nbsp;")
            {
                OldLocationsName = "";
            }

            // As in AddDesignation, "&nbsp;" counts as no old name, and the delete then targets
            // LocationName=''.
            string strcommand = "Delete from Locations where LocationName='" + (OldLocationsName ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strcommand, "");

            if (OldLocationsName != "")
            {
                strcommand = "Update Employees set Location='" + (LocationName ?? "").Replace("'", "''") + "' where Location='" + (OldLocationsName ?? "").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(strcommand, "");
            }

            strcommand = "Insert into Locations(LocationName,LocationCode,IsActive)values('" + (LocationName ?? "").Replace("'", "''") + "','" + (LocationCode ?? "").Replace("'", "''") + "',1)";
            eTime_ExecuteNonQuery(strcommand, "");
            objLoggingManagement.InserLog("Added Location -" + LocationName, "0", "0");
        }
        /// <summary>
        /// Full location save: it inserts when LocationId is 0 or below and updates that row
        /// otherwise, returning a message either way.
        /// </summary>
        public string AddLocation(int LocationId, string LocationName, string LocationCode, string LocationLattitude, string LocationLongitude, string Radius, string eMail, string LocationFullAddress, int IsActive)
        {
            // Uniqueness check on LocationCode that ignores the row being edited; for a new
            // location the id is 0, so every existing row is compared.
            string strcommand = "Select Count(*) from Locations where LocationCode='" + (LocationCode ?? "").Replace("'", "''") + "' and LocationId<>" + LocationId.ToString();
            if (eTime_ExecuteScalarInt(strcommand, "") > 0)
            {
                return "Location Code already exits.";
            }

            // Latitude, longitude and radius are stored as quoted text, not numbers, in both the
            // update and the insert.
            if (LocationId > 0)
            {
                strcommand = "Update Locations set LocationName='" + (LocationName ?? "").Replace("'", "''") + "',LocationCode='" + (LocationCode ?? "").Replace("'", "''") + "',LocationLattitude='" + (LocationLattitude ?? "").Replace("'", "''") + "',LocationLongitude='" + (LocationLongitude ?? "").Replace("'", "''") + "',Radius='" + (Radius ?? "").Replace("'", "''") + "',eMail='" + (eMail ?? "").Replace("'", "''") + "',LocationFullAddress='" + (LocationFullAddress ?? "").Replace("'", "''") + "',IsActive=" + IsActive.ToString() + " where LocationId=" + LocationId.ToString();
            }
            else
            {
                strcommand = "Insert into Locations(LocationName,LocationCode,LocationLattitude,LocationLongitude,Radius,eMail,LocationFullAddress,IsActive)values('" + (LocationName ?? "").Replace("'", "''") + "','" + (LocationCode ?? "").Replace("'", "''") + "','" + (LocationLattitude ?? "").Replace("'", "''") + "','" + (LocationLongitude ?? "").Replace("'", "''") + "','" + (Radius ?? "").Replace("'", "''") + "','" + (eMail ?? "").Replace("'", "''") + "','" + (LocationFullAddress ?? "").Replace("'", "''") + "'," + IsActive.ToString() + ")";
            }
            eTime_ExecuteNonQuery(strcommand, "");
            objLoggingManagement.InserLog(" Added New  Locations " + LocationName, "0", "0");
            return "Location Saved Successfully.";
        }
        /// <summary>
        /// Marks every location whose IsActive is NULL as active.
        /// </summary>
        public void UpdateNullLocationIsActive()
        {
            string strcommand = "Update Locations set IsActive=1 where IsActive is null";
            eTime_ExecuteNonQuery(strcommand, "");
        }

        /// <summary>
        /// Deletes a location by id, but only after checking active employees and then devices; the
        /// first check that finds a reference returns its message.
        /// </summary>
        public string DeleteLocationByLocationId(string LocationId)
        {
            string strcommand = "Select Count(*) from Employees where Location='" + (LocationId ?? "").Replace("'", "''") + "' and RecordStatus=1";
            // Employees.Location is compared with the id text, so this check expects employees to
            // hold the location id in that column.
            if (Convert.ToInt64(eTime_ExecuteScalar(strcommand, "")) > 0)
            {
                return "Employee is already exists with that Location, you cannot delete it.";
            }


            // Devices are counted regardless of any status column.
            strcommand = "Select Count(*) from Devices where DeviceLocation='" + (LocationId ?? "").Replace("'", "''") + "'";
            if (Convert.ToInt64(eTime_ExecuteScalar(strcommand, "")) > 0)
            {
                return "Devices is already exists with that Location, you cannot delete it.";
            }


            strcommand = "Delete from Locations where LocationId='" + (LocationId ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strcommand, "");
            objLoggingManagement.InserLog("Delete Location -" + LocationId, "0", "0");
            return "Location Deleted Successfully.";

        }
        /// <summary>
        /// Apart from the "&amp;nbsp;" handling, this runs the same three statements as
        /// DeleteLocationByLocationId, with the given value substituted into each of them.
        /// </summary>
        public string DeleteLocation(string LocationsName)
        {
            if (LocationsName == "&nbsp;")
            {
                LocationsName = "";
            }

            string strcommand = "Select Count(*) from Employees where Location='" + (LocationsName ?? "").Replace("'", "''") + "' and RecordStatus=1";
            if (Convert.ToInt64(eTime_ExecuteScalar(strcommand, "")) > 0)
            {
                return "Employee is already exists with that Location, you cannot delete it.";
            }


            strcommand = "Select Count(*) from Devices where DeviceLocation='" + (LocationsName ?? "").Replace("'", "''") + "'";
            if (Convert.ToInt64(eTime_ExecuteScalar(strcommand, "")) > 0)
            {
                return "Devices is already exists with that Location, you cannot delete it.";
            }
            

            strcommand = "Delete from Locations where LocationId='" + (LocationsName ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(strcommand, "");
            objLoggingManagement.InserLog("Delete Location -" + LocationsName, "0", "0");
            return "Location Deleted Successfully.";
            
        }
        /// <summary>
        /// A value that CommonFunction.IsValidNumeric rejects comes back unchanged, so a location
        /// name passed in is returned as is; a numeric id is looked up as a LocationName.
        /// </summary>
        public string GetLocationByLocationId(string LocationId)
        {
            if (!CommonFunction.IsValidNumeric(LocationId))
            {
                return LocationId;
            }
            // Reached only by values IsValidNumeric accepted; a blank one yields "" without a
            // query.
            if (!string.IsNullOrWhiteSpace(LocationId))
            {
                string strcommand = "select LocationName from locations where LocationId=" + LocationId;
                return eTime_ExecuteScalarStr(strcommand, "");
            }
            return "";
        }
        public string GetDesignationnByDesignationId(string DesignationId)
        {
            long lngDesignationId;
            // Only text that parses as a long is queried, and the parsed number, not the raw text,
            // goes into the SQL, so " 12 " becomes 12. Anything else returns "".
            if (!string.IsNullOrWhiteSpace(DesignationId) && long.TryParse(DesignationId.Trim(), out lngDesignationId))
            {
                string strcommand = "select DesignationsName from Designations where DesignationId=" + lngDesignationId.ToString();
                return eTime_ExecuteScalarStr(strcommand, "");
            }
            return "";
        }
        /// <summary>
        /// Returns the GradeCode, not a name, for a numeric grade id, using the same
        /// parse-then-query pattern.
        /// </summary>
        public string GetGradeByGradeId(string GradeId)
        {
            long lngGradeId;
            if (!string.IsNullOrWhiteSpace(GradeId) && long.TryParse(GradeId.Trim(), out lngGradeId))
            {
                string strcommand = "select GradeCode from Grade where GradeId=" + lngGradeId.ToString();
                return eTime_ExecuteScalarStr(strcommand, "");
            }
            return "";
        }

        /// <summary>
        /// Same parse-then-query pattern, returning EmploymentTypeName for a numeric id.
        /// </summary>
        public string GetEmploymentTypeByEmploymentTypeId(string EmploymentTypeId)
        {
            long lngEmploymentTypeId;
            if (!string.IsNullOrWhiteSpace(EmploymentTypeId) && long.TryParse(EmploymentTypeId.Trim(), out lngEmploymentTypeId))
            {
                string strcommand = "select EmploymentTypeName from EmploymentType where EmploymentTypeId=" + lngEmploymentTypeId.ToString();
                return eTime_ExecuteScalarStr(strcommand, "");
            }
            return "";
        }

        /// <summary>
        /// Reverse lookup that returns the DesignationId for a designation name as a string; blank
        /// input returns "" without a query.
        /// </summary>
        public string GetDesignationnIdByDesignationName(string DesignationsName)
        {
            if (!string.IsNullOrWhiteSpace(DesignationsName))
            {
                string strcommand = "select DesignationId from Designations where DesignationsName='" + DesignationsName.Replace("'", "''") + "'";
                return eTime_ExecuteScalarStr(strcommand, "");
            }
            return "";
        }

        /// <summary>
        /// Looks up the EmploymentTypeId for a given EmploymentTypeName, which is what the
        /// parameter actually receives.
        /// </summary>
        public string GetEmploymentTypeNameByEmploymentTypeId(string EmploymentTypeName)
        {
            if (!string.IsNullOrWhiteSpace(EmploymentTypeName))
            {
                string strcommand = "select EmploymentTypeId from EmploymentType where EmploymentTypeName='" + EmploymentTypeName.Replace("'", "''") + "'";
                return eTime_ExecuteScalarStr(strcommand, "");
            }
            return "";
        }


        /// <summary>
        /// Convert.ToString turns a null or DBNull result into "", so an unknown location name
        /// yields an empty string.
        /// </summary>
        public string GetOdApprovalWorkFlowId(string LocationsName)
        {
            string strcommand = "Select OdApprovalWorkFlowId from Locations where LocationName='" + (LocationsName ?? "").Replace("'", "''") + "'";
            return Convert.ToString(eTime_ExecuteScalar(strcommand, ""));

        }
        public string GetAttRegularizeApprovalWorkFlowId(string LocationsName)
        {
            string strcommand = "Select AttRegAppWorkFlowId from Locations where LocationName='" + (LocationsName ?? "").Replace("'", "''") + "'";
            return Convert.ToString(eTime_ExecuteScalar(strcommand, ""));

        }
        /// <summary>
        /// Returns full Employees rows for the listed ids, limited to active 'Working' records.
        /// </summary>
        public DataTable GetEmployeeDetailsByEmpIds(string EmployeeIds)
        {
            DataTable dtReportingEmp = new DataTable();
            string strcommand = "Select * from Employees where EmployeeId in (" + ToNumericIdList(EmployeeIds) + ") and RecordStatus=1 and Status='Working'";
            eTime_FillDataTable(strcommand, "", dtReportingEmp);

            return dtReportingEmp;
        }

        /// <summary>
        /// Rebuilds a comma list as canonical integers: " 4, ,07" becomes "4,7". Blank entries are
        /// skipped and any non-numeric entry throws ArgumentException.
        /// </summary>
        private static string ToNumericIdList(string ids)
        {
            List<string> lstIds = new List<string>();
            foreach (string item in (ids ?? "").Split(','))
            {
                string strId = item.Trim();
                if (strId == "")
                {
                    continue;
                }
                long lngId;
                if (!long.TryParse(strId, out lngId))
                {
                    throw new ArgumentException("Invalid Id list.", "ids");
                }
                lstIds.Add(lngId.ToString());
            }
            // An empty or null list becomes "0", so the IN (...) clause stays syntactically valid
            // and can match only an id of 0.
            return lstIds.Count > 0 ? string.Join(",", lstIds) : "0";
        }

        /// <summary>
        /// Formats active 'Working' employees as "Name(Code);" pairs, e.g. "A(E01);B(E02);". Blank
        /// input skips the query, and a non-numeric entry throws through ToNumericIdList.
        /// </summary>
        public string GetEmployeeCodeNameDetailsByEmpIds(string EmployeeIds)
        {
            string strEmployees = "";
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                DataTable dtReportingEmp = new DataTable();
                string strcommand = "Select * from Employees where EmployeeId in (" + ToNumericIdList(EmployeeIds) + ") and RecordStatus=1 and Status='Working'";
                eTime_FillDataTable(strcommand, "", dtReportingEmp);

                foreach (DataRow dr in dtReportingEmp.Rows)
                {
                    strEmployees = strEmployees + dr["EmployeeName"]?.ToString() + "(" + dr["EmployeeCode"]?.ToString() + ");"; 
                }
            }
            return strEmployees;
        }

        /// <summary>
        /// Defaults to "0" only when the scalar result is null; a DBNull value becomes "" through
        /// ToString.
        /// </summary>
        public string GetLeaveApprovalWorkFlowId(string LocationsName)
        {
            string LeaveApprovalWorkFlowId = "0";
            string strcommand = "Select LeaveApprovalWorkFlowId from Locations where LocationName='" + (LocationsName ?? "").Replace("'", "''") + "'";
            object obj = eTime_ExecuteScalar(strcommand, "");
            if (obj !=null)
            {
                LeaveApprovalWorkFlowId = obj.ToString();
            }
            return LeaveApprovalWorkFlowId;

        }
        /// <summary>
        /// Variant of GetEmployeeIdsDepartmentIds that also returns device codes as a third
        /// parallel list and passes AccountName through to eTime_ReturnDataTable in place of "".
        /// </summary>
        public void GetEmployeeIdsDepartmentIds(string filterExpression, ref string EmployeeIds, ref string DepartmentIds, ref string EmployeeCodeInDevices, string AccountName="")
        {
            string strcommand = string.Empty;
            StringBuilder sbEmployeeIds = new StringBuilder();
            StringBuilder sbDepartmentIds = new StringBuilder();
            StringBuilder sbEmployeeCodeInDevices = new StringBuilder();

            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                // Removing "Departments." lets a filter written against a Departments join run on
                // Employees alone: "Departments.DepartmentId in (3)" becomes "DepartmentId in
                // (3)".
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' and " + filterExpression.Replace("Departments.","");
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day'";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, AccountName);

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {

                sbEmployeeIds.AppendLine(drEmployee["EmployeeId"].ToString());
                sbDepartmentIds.AppendLine(drEmployee["DepartmentId"].ToString());
                sbEmployeeCodeInDevices.AppendLine(drEmployee["EmployeeCodeInDevice"].ToString());
            }
            dtEmployees.Dispose();
            
            // Same trailing-comma format as above; rows (5,2,"A1") and (7,3,"B2") give "5,7,",
            // "2,3," and "A1,B2,".
            EmployeeIds = sbEmployeeIds.ToString().Replace(Environment.NewLine, ",");
            DepartmentIds = sbDepartmentIds.ToString().Replace(Environment.NewLine, ",");
            EmployeeCodeInDevices = sbEmployeeCodeInDevices.ToString().Replace(Environment.NewLine, ",");

        }

        /// <summary>
        /// Same rows and "Departments." stripping as the AccountName overload, but returned as
        /// ReportEmployee objects instead of comma-joined strings.
        /// </summary>
        public List<ReportEmployee> GetEmployeeIdsDepartmentIds_List(string filterExpression)
        {
            List<ReportEmployee> lstEmployees = new List<ReportEmployee>();

            string strcommand = string.Empty;

            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day' and " + filterExpression.Replace("Departments.", "");
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where RecordStatus=1 and ShiftType ='Single Shift in a Day'";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                ReportEmployee objEmp = new ReportEmployee()
                {
                    EmployeeId= drEmployee["EmployeeId"].ToString(),
                    DepartmentId= drEmployee["DepartmentId"].ToString(),
                    EmployeeCodeInDevice = drEmployee["EmployeeCodeInDevice"].ToString()
                };
                lstEmployees.Add(objEmp);
            }
            dtEmployees.Dispose();

            return lstEmployees;
        }

        public void GetEmployeeIdsDepartmentIdsForZone(string filterExpression, ref string EmployeeIds, ref string DepartmentIds, ref string EmployeeCodeInDevices)
        {
            string strcommand = string.Empty;
            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                // The selected columns are qualified with "Employees.", and the filter is appended
                // without stripping "Departments.", so it must name only columns of Employees
                // itself.
                strcommand = "SELECT Employees.EmployeeId, Employees.DepartmentId, Employees.EmployeeCodeInDevice From Employees where Employees.RecordStatus=1 and ShiftType ='Single Shift in a Day' and " + filterExpression;
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where Employees.RecordStatus=1 and ShiftType ='Single Shift in a Day'";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");
            StringBuilder sbEmployeeIds = new StringBuilder();
            StringBuilder sbDepartmentIds = new StringBuilder();
            StringBuilder sbEmployeeCodeInDevices = new StringBuilder();

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                sbEmployeeIds.AppendLine(drEmployee["EmployeeId"].ToString());
                sbDepartmentIds.AppendLine(drEmployee["DepartmentId"].ToString());
                sbEmployeeCodeInDevices.AppendLine(drEmployee["EmployeeCodeInDevice"].ToString());
            }
            EmployeeIds = sbEmployeeIds.ToString().Replace(Environment.NewLine, ",");
            DepartmentIds = sbDepartmentIds.ToString().Replace(Environment.NewLine, ",");
            EmployeeCodeInDevices = sbEmployeeCodeInDevices.ToString().Replace(Environment.NewLine, ",");
            dtEmployees.Dispose();

        }
        /// <summary>
        /// Gathers EmployeeTransfer rows for each day from FromDate to ToDate inclusive; if
        /// FromDate is later than ToDate, the loop never runs and all three outputs are "".
        /// </summary>
        public void GetEmployeeIdsDepartmentIdsForZoneForEmployeeTransfer(string filterExpression, ref string EmployeeIds, ref string DepartmentIds, ref string EmployeeCodeInDevices, DateTime FromDate, DateTime ToDate)
        {
            string strcommand = "";

            // Starts with only an int EmployeeId column; Merge adds DepartmentId and
            // EmployeeCodeInDevice from the first result it receives.
            DataTable dtTemp = new DataTable();
            dtTemp.Columns.Add("EmployeeId", typeof(int));
            
            //Get all EmployeeIds and DepartmentIds with in zones
            for (var varDate = FromDate;varDate <= ToDate;varDate = varDate.AddDays(1))
            {

                // Each pass selects transfers with EffectiveFrom on or before that day, written as
                // a 'yyyy-MM-dd' literal, and reads the device code from Employees through a
                // correlated subquery.
                if (filterExpression != "")
                {
                    strcommand = "SELECT EmployeeId, DepartmentId, (select EmployeeCodeInDevice from Employees where Employees.EmployeeId=EmployeeTransfer.EmployeeId) as EmployeeCodeInDevice from EmployeeTransfer where EffectiveFrom<='" + varDate.ToString("yyyy-MM-dd") + "' and " + filterExpression;
                }
                else
                {
                    strcommand = "SELECT EmployeeId, DepartmentId, (select EmployeeCodeInDevice from Employees where Employees.EmployeeId=EmployeeTransfer.EmployeeId) as EmployeeCodeInDevice from EmployeeTransfer where EffectiveFrom<='" + varDate.ToString("yyyy-MM-dd") + "'";
                }

                DataTable dtTempTemp = eTime_ReturnDataTable(strcommand, "");

                // dtTemp has no primary key, so Merge appends rather than matches rows. A transfer
                // effective before FromDate therefore appears once per day: a 3-day range lists it
                // 3 times.
                dtTemp.Merge(dtTempTemp);
            }

            StringBuilder sbEmployeeIds = new StringBuilder();
            StringBuilder sbDepartmentIds = new StringBuilder();
            StringBuilder sbEmployeeCodeInDevices = new StringBuilder();


            // Rows are flattened in merge order into the same trailing-comma strings as the other
            // overloads.
            foreach (DataRow drEmployee in dtTemp.Rows)
            {
                sbEmployeeIds.AppendLine(drEmployee["EmployeeId"].ToString());
                sbDepartmentIds.AppendLine(drEmployee["DepartmentId"].ToString());
                sbEmployeeCodeInDevices.AppendLine(drEmployee["EmployeeCodeInDevice"].ToString());
            }
            EmployeeIds = sbEmployeeIds.ToString().Replace(Environment.NewLine, ",");
            DepartmentIds = sbDepartmentIds.ToString().Replace(Environment.NewLine, ",");
            EmployeeCodeInDevices = sbEmployeeCodeInDevices.ToString().Replace(Environment.NewLine, ",");

        }
        /// <summary>
        /// Unlike the StringBuilder variants, this appends to whatever the ref strings already
        /// hold, so callers must pass them in empty or get the new ids added after the old ones.
        /// </summary>
        public void GetEmployeeIdsDepartmentIds_ForAll(string filterExpression, ref string EmployeeIds, ref string DepartmentIds, ref string EmployeeCodeInDevices)
        {
            string strcommand = string.Empty;
            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where RecordStatus=1  and " + filterExpression.Replace("Departments.", "");
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId,EmployeeCodeInDevice from Employees where RecordStatus=1 ";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                // Each value is followed by a comma, so ids 3 and 9 give "3,9,", while device
                // codes are also wrapped in quotes, "'A1','B2',", ready for use inside an IN list.
                EmployeeIds = EmployeeIds + drEmployee["EmployeeId"].ToString() + ",";
                EmployeeCodeInDevices = EmployeeCodeInDevices + "'" + drEmployee["EmployeeCodeInDevice"].ToString() + "',";
                DepartmentIds = DepartmentIds + drEmployee["DepartmentId"].ToString() + ",";
            }

            dtEmployees.Dispose();
        }
        /// <summary>
        /// Adds the session user's company, department and location limits to a filter; an admin, a
        /// user with no companies, a missing session user or a non-web run gets the filter back
        /// unchanged.
        /// </summary>
        public string GetSystemUserfilterExpression(string FilterExpression)
        {
            string strExpression = "";
            if (eTimeMate.DatabaseGlobal.IsWebApplication)
            {
                if (System.Web.HttpContext.Current.Session != null && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser objSysUser = (System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser);
                    // The department and location limits sit inside this block too, so they apply
                    // only to non-admin users who have at least one company.
                    if (!Convert.ToBoolean(objSysUser.IsAdmin) && objSysUser.CompanyIds.Count>0)
                    {
                        strExpression = "Employees.CompanyId in (";
                        foreach (var item in objSysUser.CompanyIds)
                        {
                            strExpression = strExpression + item.ToString() + ",";
                        }
                        // The appended 0 closes the trailing comma: companies 1 and 4 give
                        // "Employees.CompanyId in (1,4,0)".
                        strExpression = strExpression + "0)";

                        // When the filter has an ORDER BY, conditions are inserted just before it:
                        // "Status='Working' order by EmployeeName" becomes "Status='Working' and
                        // Employees.CompanyId in (1,4,0) order by EmployeeName".
                        if (FilterExpression.ToLower().IndexOf(" order by") >= 0)
                        {
                            int intpos = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(intpos, " and " + strExpression);
                            // This branch handles a filter that was only an ORDER BY, where the
                            // insert left a leading " and "; String.Replace removes every
                            // occurrence of " and ", not just the first.
                            if (FilterExpression.StartsWith(" and "))
                            {
                                FilterExpression = FilterExpression.Replace(" and ", "");
                            }
                        }
                        else if (FilterExpression != "")
                        {
                            FilterExpression = FilterExpression + " and " + strExpression;
                        }
                        else
                        {
                            FilterExpression = strExpression;
                        }

                        // Department ids are split on commas with blanks dropped, giving
                        // "Employees.DepartmentId in (2,5,0)". By this point the filter already
                        // holds the company clause, so it is never empty here.
                        if(!string.IsNullOrWhiteSpace(objSysUser.DepartmentIds))
                        {
                            string strDept = "";
                            foreach (string item in objSysUser.DepartmentIds.Split(','))
                            {
                                if (!string.IsNullOrWhiteSpace(item))
                                {
                                    strDept = strDept + item + ",";
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(strDept))
                            {
                                strDept = "Employees.DepartmentId in ("+ strDept + "0)";
                            }

                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(strDept))
                            {
                                int intpos = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(intpos, " and " + strDept);
                            }
                            else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(strDept))
                            {
                                FilterExpression = FilterExpression + " and " + strDept;
                            }
                        }

                        // The location ids string is placed inside IN (...) exactly as stored,
                        // without splitting or a closing 0, so it must already be a valid comma
                        // list.
                        if (!string.IsNullOrWhiteSpace(objSysUser.LocationIds))
                        {
                            string strLoc = objSysUser.LocationIds;
                            
                            if (!string.IsNullOrWhiteSpace(strLoc))
                            {
                                strLoc = "Employees.Location in (" + strLoc + ")";
                            }

                            if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(strLoc))
                            {
                                int intpos = FilterExpression.ToLower().IndexOf(" order by");
                                FilterExpression = FilterExpression.Insert(intpos, " and " + strLoc);
                            }
                            else if (FilterExpression != "" && !string.IsNullOrWhiteSpace(strLoc))
                            {
                                FilterExpression = FilterExpression + " and " + strLoc;
                            }
                        }
                    }
                }
            }

            return FilterExpression;
        }
        /// <summary>
        /// Two-output form of the appending pattern above: ids are added after whatever the ref
        /// strings already hold, each followed by a comma, with no ShiftType condition.
        /// </summary>
        public void GetEmployeeIdsDepartmentIds_ForAll(string filterExpression, ref string EmployeeIds, ref string DepartmentIds)
        {
            string strcommand = string.Empty;
            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1  and " + filterExpression;
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                EmployeeIds = EmployeeIds + drEmployee["EmployeeId"].ToString() + ",";
                DepartmentIds = DepartmentIds + drEmployee["DepartmentId"].ToString() + ",";
            }

            dtEmployees.Dispose();
        }
        /// <summary>
        /// Reads Team from every matching Employees row with no RecordStatus condition and no
        /// DISTINCT, so a team shared by several rows is listed once per row.
        /// </summary>
        public string GetDistinctTeamId(string filterExpression)
        {
            string strcommand = "select Team from Employees" + (!string.IsNullOrWhiteSpace(filterExpression) ? " where  " + filterExpression : "");

            DataTable dtDistinctTeam = new DataTable();
            eTime_FillDataTable(strcommand, "", dtDistinctTeam);

            string strTeamId = "";
            foreach (DataRow dr in dtDistinctTeam.Rows)
            {
                // A NULL team is written as "0".
                string TeamId = dr["Team"] == DBNull.Value ? "0" : dr["Team"].ToString();
                strTeamId = strTeamId + TeamId + ",";
            }
            // The final "0" means the result is never empty: teams 2 and NULL give "2,0,0", and no
            // rows give "0".
            strTeamId = strTeamId + "0";
            return strTeamId;
        }
        /// <summary>
        /// Same appending pattern and selection as the two-output
        /// GetEmployeeIdsDepartmentIds_ForAll.
        /// </summary>
        public void GetEmployeeIdsDepartmentIds_EmployeeLeaveSummary(string filterExpression, ref string EmployeeIds, ref string DepartmentIds)
        {
            string strcommand = string.Empty;
            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and " + filterExpression;
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                EmployeeIds = EmployeeIds + drEmployee["EmployeeId"].ToString() + ",";
                DepartmentIds = DepartmentIds + drEmployee["DepartmentId"].ToString() + ",";
            }
            dtEmployees.Dispose();
        }
        /// <summary>
        /// Appending counterpart for 'Multiple Shifts in a Day' employees, which the single-shift
        /// readers leave out.
        /// </summary>
        public void GetEmployeeIdsDepartmentIds_MultiShift(string filterExpression, ref string EmployeeIds, ref string DepartmentIds)
        {
            string strcommand = string.Empty;
            //Get all EmployeeIds and DepartmentIds with in zones
            if (filterExpression != "")
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and ShiftType ='Multiple Shifts in a Day' and " + filterExpression;
            }
            else
            {
                strcommand = "select EmployeeId,DepartmentId from Employees where RecordStatus=1 and ShiftType ='Multiple Shifts in a Day'";
            }

            DataTable dtEmployees = eTime_ReturnDataTable(strcommand, "");

            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                EmployeeIds = EmployeeIds + drEmployee["EmployeeId"].ToString() + ",";
                DepartmentIds = DepartmentIds + drEmployee["DepartmentId"].ToString() + ",";
            }
            dtEmployees.Dispose();
        }

        /// <summary>
        /// Returns "" for a blank or non-numeric id without querying; otherwise the lookup runs
        /// under the given AccountName.
        /// </summary>
        public string GetEmployeeeMailByEmployeeId(string EmployeeId,string AccountName= "")
        {
            Staff objStaff = new Staff();
            string strcommand = string.Empty;
            long lngEmployeeId;
            if (string.IsNullOrWhiteSpace(EmployeeId) || !long.TryParse(EmployeeId.Trim(), out lngEmployeeId))
            {
                return "";
            }
            strcommand = "select Email from Employees where EmployeeId=" + lngEmployeeId.ToString();

            return eTime_ExecuteScalarStr(strcommand, AccountName);
           
        }
        /// <summary>
        /// Inserts an EmployeeDocuments row built from the hashtable and returns the new
        /// EmployeeDocumentId. The hashtable must hold EmployeeId and UploadedDate, or the ToString
        /// calls throw.
        /// </summary>
        public string AddEditDocument(Hashtable objHashtable)
        {
            string strCommand = generateInsertCommand("EmployeeDocuments", objHashtable);
            eTime_ExecuteNonQuery(strCommand, "");
            objLoggingManagement.InserLog("Added Employee Documents for -" + objHashtable["EmployeeId"].ToString(), objHashtable["EmployeeId"].ToString(), "0");

            // The new row is found by UploadedDate alone, written between # delimiters as an
            // Access-style date literal, so that value must tell this upload apart from every
            // other.
            strCommand = "select EmployeeDocumentId from EmployeeDocuments where UploadedDate=#" + objHashtable["UploadedDate"].ToString() + "#;";
            return eTime_ExecuteScalar(strCommand,"").ToString();
        }

        /// <summary>
        /// Trims leading and trailing spaces from panno on every employee row.
        /// </summary>
        public void RemoveSpaceFromPanNo()
        {
            string strcommand = "update employees set panno=ltrim(rtrim(panno))";
            eTime_ExecuteNonQuery(strcommand, "");
        }

        /// <summary>
        /// Sets the login name and encrypted password for the active employee with the given code.
        /// It returns "" on success and a message naming the code otherwise.
        /// </summary>
        public string UpdateEmployeeLoginDetails(string EmployeeCode, string LoginName, string LoginPassword, string Location, bool IsValidateEmpcodeByLocation)
        {
            string strcommand = "";

            int EmpId = 0;
            // When checking by location, the LocationCode is first resolved to its LocationId, and
            // that id is compared as text with Employees.Location.
            if (IsValidateEmpcodeByLocation)
            {
                //Get Location Id
                strcommand = "Select LocationId from Locations where LocationCode='" + (Location ?? "").Replace("'", "''") + "'";
                int locId = eTime_ExecuteScalarInt(strcommand,"");

                strcommand = "Select EmployeeId from employees where EmployeeCode='" + EmployeeCode.Trim().Replace("'", "''") + "' and Location='" + locId.ToString() + "' and recordstatus=1";
            }
            else
            {
                strcommand = "Select EmployeeId from employees where EmployeeCode='" + EmployeeCode.Trim().Replace("'", "''") + "' and recordstatus=1";
            }

            EmpId = eTime_ExecuteScalarInt(strcommand,"");
            // A missing employee (id 0) and a blank password both end in the "is not exists"
            // message.
            if (EmpId > 0 && !string.IsNullOrWhiteSpace(LoginPassword))
            {
                // The login name must not belong to any other active employee; reusing the
                // employee's own current name passes this check.
                strcommand = "Select COUNT(*) from Employees where Loginname='" + (LoginName ?? "").Replace("'", "''") + "' and EmployeeId <>" + EmpId.ToString() + "   and recordstatus=1";
                if (eTime_ExecuteScalarInt(strcommand,"") == 0)
                {
                    //Encrptyed password should be updated
                    LoginPassword = CommonFunction.Encrypt(LoginPassword.Trim());
                    // Both values are trimmed, and the stored password is the
                    // CommonFunction.Encrypt result, never the plain text.
                    strcommand = "Update Employees set LoginName='" + LoginName.Trim().Replace("'", "''") + "', LoginPassword='" + LoginPassword.Trim().Replace("'", "''") + "' where EmployeeId=" + EmpId.ToString();
                    eTime_ExecuteNonQuery(strcommand, "");
                }
                else
                {
                    return "EmployeeCode - " + EmployeeCode + " (Loginname already exists for another employee)" ;
                }
                return "";
            }
            else
            {
                return "EmployeeCode - " + EmployeeCode + " is not exists";
            }
            
        }

        public void FlushSharedingValues()
        {
           
        }

    }



}

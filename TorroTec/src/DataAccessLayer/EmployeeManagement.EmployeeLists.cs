/*
 * Reads payroll employee data through query helpers inherited from DatabaseGlobal. Each method
 * builds SQL text by joining filter strings and returns comma-separated id lists, raw DataTables,
 * or Employee lists made by CommonFunction.ConvertDataTable. For a non-admin user held in session
 * under "objSystemUser", results are narrowed to that user's companies, and in
 * GetEmployeeAccessWiseFilterExpression also to their departments and locations. The four ESI
 * applicability readers share GetEmployeeIdsESIApplicabilityChange, which returns an id list
 * ending in "0"; callers drop that list into an "in (...)" filter over the loaded Employees rows.
 * Most public readers wrap OpenConnection and CloseConnection in try/finally, so the connection is
 * closed even when a query throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.Data.OleDb;
using MoreLinq;
using System.Security.Claims;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Appends the EmployeeId and DepartmentId of each matching active single-shift employee to
        /// the two ref strings, each id followed by a comma. Whatever the refs already hold is
        /// kept, so two calls keep growing the same lists, for example "5,9," then "5,9,12,". Ids
        /// come out in NumericCode, stringCode order. This method does not call OpenConnection or
        /// CloseConnection itself.
        /// </summary>
        public void GetEmployeeIdsDepartmentIds(string filterExpression,ref string EmployeeIds,ref string DepartmentIds)
        {
            string sqlCommandText = string.Empty;

            // With no request context or no session user, the caller's filter is used as passed.
            // With a session user, RecordStatus=1 is always added, and non-admins are also limited
            // to their companies. The extra clause is joined to a non-blank caller filter with "
            // and ".
            if (HttpContext.Current!=null && HttpContext.Current.Session["objSystemUser"] != null)
            {
                ralroNor.ClassObj.SystemUser objuser = HttpContext.Current.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser;
                string empFilterExpression = "Employees.RecordStatus=1";
                // strLogedInUserCompanyIds is placed inside the parentheses exactly as stored, so
                // it must already be a comma-separated list of ids.
                if (!Convert.ToBoolean(objuser.IsAdmin))
                    empFilterExpression = empFilterExpression + " and Employees.CompanyId in(" + objuser.strLogedInUserCompanyIds + ")";
                if (!string.IsNullOrWhiteSpace(filterExpression))
                    filterExpression = filterExpression + " and " + empFilterExpression;
                else
                {
                    filterExpression = empFilterExpression;
                }
            }


            // The two queries differ only by the appended " and " clause. Both keep RecordStatus=1
            // and ShiftType 'Single Shift in a Day'. The INNER JOIN drops employees whose
            // CompanyId has no Companies row, and the outer RIGHT JOIN keeps each remaining row
            // even when the company has no PF group.
            if (filterExpression != "")
            {
                sqlCommandText = "SELECT Employees.EmployeeId, Employees.CompanyId, Employees.DepartmentId, PRoll_PTGroup.PTGroupId, PRoll_ESIGroup.ESIGroupId, PRoll_PFGroup.PFGroupId FROM PRoll_PFGroup RIGHT JOIN (((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) LEFT JOIN PRoll_PTGroup ON Companies.PTGroupId = PRoll_PTGroup.PTGroupId) LEFT JOIN PRoll_ESIGroup ON Companies.ESIGroupId = PRoll_ESIGroup.ESIGroupId) ON PRoll_PFGroup.PFGroupId = Companies.PFGroupId where Employees.RecordStatus=1 and ShiftType ='Single Shift in a Day' and " + filterExpression + " order by NumericCode,stringCode";
            }
            else
            {
                sqlCommandText = "SELECT Employees.EmployeeId, Employees.CompanyId, Employees.DepartmentId, PRoll_PTGroup.PTGroupId, PRoll_ESIGroup.ESIGroupId, PRoll_PFGroup.PFGroupId FROM PRoll_PFGroup RIGHT JOIN (((Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) LEFT JOIN PRoll_PTGroup ON Companies.PTGroupId = PRoll_PTGroup.PTGroupId) LEFT JOIN PRoll_ESIGroup ON Companies.ESIGroupId = PRoll_ESIGroup.ESIGroupId) ON PRoll_PFGroup.PFGroupId = Companies.PFGroupId where Employees.RecordStatus=1 and ShiftType ='Single Shift in a Day' order by NumericCode,stringCode";
            }
            DataTable dtGroup=SmartOfficePayroll_ReturnDataTable(sqlCommandText, "");
            foreach (DataRow dr in dtGroup.Rows)
            {
                EmployeeIds = EmployeeIds + dr["EmployeeId"].ToString() + ",";
                DepartmentIds = DepartmentIds + dr["DepartmentId"].ToString() + ",";
            }
            // The table is only read here, so it is disposed once both id strings are built.
            dtGroup.Dispose();
        }      
        /// <summary>
        /// This and the next three Update methods run the caller's complete SQL statement
        /// unchanged. The caller owns the statement text and its correctness.
        /// </summary>
        public void UpdateFinancialInstitution(string StrSQL)
        {
            SmartOfficePayroll_ExecuteNonQuery(StrSQL, "");
        }
        public void UpdateSalaryStructure(string StrSQL)
        {
            SmartOfficePayroll_ExecuteNonQuery(StrSQL, "");
        }

        public void UpdateSalaryCalculateFrom(string StrSQL)
        {
            SmartOfficePayroll_ExecuteNonQuery(StrSQL, "");
        }

        public void UpdatemodeOfPayment(string StrSQL)
        {
            SmartOfficePayroll_ExecuteNonQuery(StrSQL, "");
        }
        /// <summary>
        /// Works like GetEmployeeIdsDepartmentIds, but with no session-based company restriction,
        /// no RecordStatus condition and no ORDER BY. Rows that match only the filter and the
        /// single-shift rule are appended, inactive records included. isnull turns a missing PF,
        /// ESI or PT group into 0 in the result columns.
        /// </summary>
        public void GetEmployeeIdsDepartmentIdsAll(string filterExpression, ref string EmployeeIds, ref string DepartmentIds)
        {
            string sqlCommandText = string.Empty;           
            if (filterExpression != "")
            {
                sqlCommandText = "SELECT     Employees.EmployeeId, Employees.DepartmentId,Employees.CompanyId, isnull(PRoll_PFGroup.PFGroupId,0) as PFGroupId, isnull(PRoll_ESIGroup.ESIGroupId,0) as ESIGroupId, isnull(PRoll_PTGroup.PTGroupId,0) as PTGroupId FROM   Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId LEFT OUTER JOIN PRoll_PTGroup ON Companies.PTGroupId = PRoll_PTGroup.PTGroupId LEFT OUTER JOIN PRoll_PFGroup ON Companies.PFGroupId = PRoll_PFGroup.PFGroupId LEFT OUTER JOIN PRoll_ESIGroup ON Companies.ESIGroupId = PRoll_ESIGroup.ESIGroupId where  ShiftType ='Single Shift in a Day' and " + filterExpression;
            }
            else
            {
                sqlCommandText = "SELECT     Employees.EmployeeId, Employees.DepartmentId,Employees.CompanyId, isnull(PRoll_PFGroup.PFGroupId,0) as PFGroupId, isnull(PRoll_ESIGroup.ESIGroupId,0) as ESIGroupId, isnull(PRoll_PTGroup.PTGroupId,0) as PTGroupId FROM   Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId LEFT OUTER JOIN PRoll_PTGroup ON Companies.PTGroupId = PRoll_PTGroup.PTGroupId LEFT OUTER JOIN PRoll_PFGroup ON Companies.PFGroupId = PRoll_PFGroup.PFGroupId LEFT OUTER JOIN PRoll_ESIGroup ON Companies.ESIGroupId = PRoll_ESIGroup.ESIGroupId where  ShiftType ='Single Shift in a Day'";
            }

            DataTable dtGroup = SmartOfficePayroll_ReturnDataTable(sqlCommandText, "");

            foreach (DataRow dr in dtGroup.Rows)
            {
                EmployeeIds = EmployeeIds + dr["EmployeeId"].ToString() + ",";
                DepartmentIds = DepartmentIds + dr["DepartmentId"].ToString() + ",";
            }
            dtGroup.Dispose();
        }

        /// <summary>
        /// Reads one scalar from Employees for the given id. The finally block closes the
        /// connection even if the scalar helper throws.
        /// </summary>
        public int GetSalaryStructureIdByEmployeeId(int EmployeeId)
        {
            int SalaryStructureId = 0;
            try
            {
                OpenConnection();

                string sqlCommandText = "Select SalaryStructureId    from employees where EmployeeId=" + EmployeeId.ToString();
                SalaryStructureId = SmartOfficePayroll_ExecuteScalarInt(sqlCommandText, "");
            }
            finally
            {
                CloseConnection();
            }

            return SalaryStructureId;
        }

        /// <summary>
        /// Returns active employees with category, department, company and location joined, always
        /// ordered by NumericCode, StringCode. The INNER JOINs drop any employee missing one of
        /// those links. The LEFT JOIN plus ISNULL turns a missing salary structure into an empty
        /// SalaryStructureName.
        /// </summary>
        public List<Employee> GetEmployees(string FilterExpression, string SortExpression)
        {
            DataSet objEmployeeSet = new DataSet();
            List<Employee> objEmployeeList = new List<Employee>();

            try
            {
                OpenConnection();


                // The access filter is applied before the blank check below. For a restricted
                // user, the filtered query is chosen even when the caller passed an empty filter.
                FilterExpression = GetEmployeeAccessWiseFilterExpression(FilterExpression);

                string sqlCommandText = "SELECT     Employees.EmployeeId,Employees.Email, Employees.EmployeeCode,Employees.Grade,Employees.Team,Employees.ISPFNo,Employees.ISESINo,Employees.Designation, Employees.SalaryStructureId, Employees.EmployeeName,LocationCode, Employees.Status, Categories.CategorySName, Departments.DepartmentSName,Companies.CompanyId, Companies.CompanySName,ISNULL(PRoll_SalaryStructure.SalaryStructureName,'') as SalaryStructureName FROM   ((((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) LEFT JOIN PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId) INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1  order by NumericCode,StringCode";

                if (!string.IsNullOrWhiteSpace(FilterExpression))
                    sqlCommandText = "SELECT     Employees.EmployeeId, Employees.Email, Employees.EmployeeCode,Employees.Grade,Employees.Team,Employees.ISPFNo,Employees.ISESINo,Employees.Designation, Employees.SalaryStructureId, Employees.EmployeeName,LocationCode, Employees.Status, Categories.CategorySName, Departments.DepartmentSName,Companies.CompanyId, Companies.CompanySName,ISNULL(PRoll_SalaryStructure.SalaryStructureName,'') as SalaryStructureName FROM    ((((Employees INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) LEFT JOIN PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId) INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1 and " + FilterExpression + " order by NumericCode,StringCode";

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");

                // Only the first table of the filled DataSet is converted. The list is complete
                // before the finally block disposes the DataSet.
                objEmployeeList = CommonFunction.ConvertDataTable<Employee>(objEmployeeSet.Tables[0]);
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objEmployeeList;
        }


        /// <summary>
        /// Adds session-based restrictions to a filter and returns it. Nothing changes for admins,
        /// for users with no companies, when there is no session, or when IsWebApplication is
        /// false. Each clause is inserted just before the first " order by", found
        /// case-insensitively, or appended with " and ". Example: filter "Status='Working' order by
        /// EmployeeName" with companies {3,7} becomes "Status='Working' and Employees.CompanyId in
        /// (3,7,0) order by EmployeeName".
        /// </summary>
        public string GetEmployeeAccessWiseFilterExpression(string FilterExpression, string AccountName = "")
        {
            string FS = "";
            // Every guard is needed because Session and the stored user can be missing outside a
            // web request. Casting a different object type with "as" would give null.
            if (DatabaseGlobal.IsWebApplication && HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["objSystemUser"] != null)
            {

                ralroNor.ClassObj.SystemUser objuser = HttpContext.Current.Session["objSystemUser"] as ralroNor.ClassObj.SystemUser;

                // The department and location clauses sit inside this block too. A non-admin with
                // zero CompanyIds therefore gets no department or location restriction either.
                if (!Convert.ToBoolean(objuser.IsAdmin) && objuser.CompanyIds.Count > 0)
                {
                    FS = "Employees.CompanyId in (";
                    foreach (object objCompanyId in objuser.CompanyIds)
                    {
                        FS = FS + objCompanyId.ToString() + ",";
                    }
                    FS = FS + "0)";

                    string strFilter = "";
                    // Each id gets a trailing comma and "0" closes the list, so {3,7} gives
                    // "3,7,0". Because CompanyIds has at least one item here, strFilter is never
                    // blank at this point.
                    foreach (object objCompanyId in objuser.CompanyIds)
                    {
                        strFilter = strFilter + objCompanyId.ToString() + ",";
                    }
                    if (!string.IsNullOrWhiteSpace(strFilter))
                        strFilter = "Employees.CompanyId in (" + strFilter + "0)";

                    // The lowered copy is used only to find the position; the clause is inserted
                    // into the original text. The leading space means an expression that starts
                    // with "order by" is not matched and gets the clause appended after it.
                    if (FilterExpression.ToLower().IndexOf(" order by")>=0 && !string.IsNullOrWhiteSpace(strFilter))
                    {
                        int i = FilterExpression.ToLower().IndexOf(" order by");
                        FilterExpression = FilterExpression.Insert(i, " and " + strFilter);
                    }
                    else if (!string.IsNullOrWhiteSpace(strFilter))
                        FilterExpression = FilterExpression != "" ? FilterExpression + " and " + strFilter : strFilter;




                    // DepartmentIds is a comma-separated string and blank entries are skipped, so
                    // "4,,9" becomes "Employees.DepartmentId in (4,9,0)". If every entry is blank,
                    // no department clause is added.
                    if (!string.IsNullOrWhiteSpace(objuser.DepartmentIds))
                    {
                        string strFilterDepartment = "";
                        foreach (string objDepartmenId in objuser.DepartmentIds.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(objDepartmenId))
                                strFilterDepartment = strFilterDepartment + objDepartmenId + ",";
                        }
                        if (!string.IsNullOrWhiteSpace(strFilterDepartment))
                            strFilterDepartment = "Employees.DepartmentId in (" + strFilterDepartment + "0)";

                        if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(strFilterDepartment))
                        {
                            int i = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(i, " and " + strFilterDepartment);
                        }
                        else if (!string.IsNullOrWhiteSpace(strFilterDepartment))
                            FilterExpression = FilterExpression != "" ? FilterExpression + " and " + strFilterDepartment : strFilterDepartment;
                    }


                    // Unlike the company and department lists, LocationIds is used verbatim with
                    // no trailing "0". It must already be a valid comma-separated list.
                    if (!string.IsNullOrWhiteSpace(objuser.LocationIds))
                    {

                        string strFilterLocation = objuser.LocationIds;
                        if (!string.IsNullOrWhiteSpace(strFilterLocation))
                            strFilterLocation = "Employees.Location in (" + strFilterLocation + ")";

                        if (FilterExpression.ToLower().IndexOf(" order by") >= 0 && !string.IsNullOrWhiteSpace(strFilterLocation))
                        {
                            int i = FilterExpression.ToLower().IndexOf(" order by");
                            FilterExpression = FilterExpression.Insert(i, " and " + strFilterLocation);
                        }
                        else if (!string.IsNullOrWhiteSpace(strFilterLocation))
                            FilterExpression = FilterExpression != "" ? FilterExpression + " and " + strFilterLocation : strFilterLocation;
                    }



                }
            }
            return FilterExpression;
        }
        
        /// <summary>
        /// Returns every Employees column plus category, department, company and salary structure
        /// names. Only rows with Status 'Working' and RecordStatus=1 are included. No access filter
        /// is applied here, and unlike GetEmployees there is no Locations join, so employees
        /// without a location are kept.
        /// </summary>
        public DataTable GetEmployeesDataTable(string FilterExpression, string SortExpression)
        {
            DataSet objEmployeeSet = new DataSet();
            List<Employee> objEmployeeList = new List<Employee>();

            try
            {
                OpenConnection();

                string sqlCommandText = "SELECT Employees.*, Categories.CategorySName, Departments.DepartmentSName, Companies.CompanySName,isnull(SalaryStructureName,'') as SalaryStructureName FROM         (((Employees INNER JOIN  Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId)  INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId)   LEFT JOIN PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId where Status = 'Working'  and Employees.RecordStatus=1  order by NumericCode,StringCode";
                
                if (!string.IsNullOrWhiteSpace(FilterExpression)) 
                    sqlCommandText = "SELECT Employees.*, Categories.CategorySName, Departments.DepartmentSName, Companies.CompanySName,isnull(SalaryStructureName,'') as SalaryStructureName FROM         (((Employees INNER JOIN  Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN  Companies ON Employees.CompanyId = Companies.CompanyId)  INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId)   LEFT JOIN PRoll_SalaryStructure ON Employees.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId where Status = 'Working'  and Employees.RecordStatus=1 and " + FilterExpression + "  order by NumericCode,StringCode";

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");



                
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objEmployeeSet.Tables[0];
        }

        /// <summary>
        /// Loads all ESI applicability rows for one employee and maps them to
        /// EmployeeESIApplicability objects. No rows gives an empty list.
        /// </summary>
        public List<EmployeeESIApplicability> GetEmployeeESIApplicabilityDetails(int EmployeeId)
        {
            DataSet objEmployeeSet = new DataSet();
            List<EmployeeESIApplicability> objList = new List<EmployeeESIApplicability>();

            try
            {
                OpenConnection();

                string sqlCommandText = "select * from PRoll_EmployeeESIApplicability where EmployeeId=" + EmployeeId.ToString();

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");

                objList = CommonFunction.ConvertDataTable<EmployeeESIApplicability>(objEmployeeSet.Tables[0]);
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objList;
        }

        /// <summary>
        /// Same query as GetEmployeeESIApplicabilityDetails, returned as the raw first table of the
        /// DataSet.
        /// </summary>
        public DataTable GetEmployeeESIApplicabilityDetailsDataTable(int EmployeeId)
        {
            DataSet objEmployeeSet = new DataSet();
            List<EmployeeESIApplicability> objList = new List<EmployeeESIApplicability>();

            try
            {
                OpenConnection();

                string sqlCommandText = "select * from PRoll_EmployeeESIApplicability where EmployeeId=" + EmployeeId.ToString();

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");

                
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objEmployeeSet.Tables[0];
        }

        /// <summary>
        /// Returns the ids of employees whose ESIC-dependent pay for the month crosses the current
        /// cut-off, as "12,45,0", or just "0" when none qualify. IsLessThan picks the direction.
        /// The trailing "0" keeps an "in (...)" filter valid when the list is empty.
        /// SalaryMonthYear must be a date string usable both inside #...# SQL literals and in
        /// DataTable.Select comparisons.
        /// </summary>
        private string GetEmployeeIdsESIApplicabilityChange(string SalaryMonthYear, bool IsLessThan)
        {
            string ids = "";
            string sqlCommandText = "";

            // The cut-off comes from the newest rate row whose EffectiveFrom is on or before the
            // salary month.
            sqlCommandText = "select top 1 ESIC_CutOff   from PRoll_PF_ESICRates where #" + SalaryMonthYear + "#>=EffectiveFrom order by EffectiveFrom desc";
            decimal ESICCutOff = SmartOfficePayroll_ExecuteScalarDecimal(sqlCommandText, "");

            // All salary structure heads are loaded once. The loop below removes them structure by
            // structure as each is processed.
            sqlCommandText = "select *  from PRoll_SalaryStructureHeads";
            DataTable dtSalaryHeads = new DataTable();
            SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtSalaryHeads,"");

            // Each pass works on the structure of the current first row, because row 0 is read
            // again after the deletions below. Example: heads for structures 2,2,5 mean pass one
            // handles structure 2 and deletes both of its rows, pass two handles 5, and the loop
            // ends when the table is empty.
            for (int i = 0; i < dtSalaryHeads.Rows.Count; i++)
            {
                DataRow ro = dtSalaryHeads.Rows[i];
                // The id is read as Int16, so SalaryStructureId values must fit that range.
                int SalaryStructureId = Convert.ToInt16(ro["SalaryStructureId"]);
                // Keeps heads of this structure that are valid for the month and flagged
                // IsESICDependOn=1. DataTable.Select runs this in memory against the
                // already-loaded table.
                string filter = "'" + SalaryMonthYear + "' >=  ValidFrom and '" + SalaryMonthYear + "' <=ValidTo and SalaryStructureId=" + SalaryStructureId.ToString() + " and IsESICDependOn=1";
                DataRow[] selectedSalaryHeads = dtSalaryHeads.Select(filter);

                // Takes every employee on this structure with DOR on or after the month.
                // RecordStatus is not checked here, but the public callers later intersect the ids
                // with active employees.
                sqlCommandText = "select * from Employees where SalaryStructureId=" + SalaryStructureId.ToString() + " and DOR>=#" + SalaryMonthYear + "#";
                DataTable dtEmployee = new DataTable();
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtEmployee, "");

                foreach (DataRow drEmployee in dtEmployee.Rows)
                {
                    // IsESIUN is true only when ISESINo is present and true. A null counts as
                    // false.
                    bool IsESIUN = (drEmployee["ISESINo"] != DBNull.Value && Convert.ToBoolean(drEmployee["ISESINo"]));

                    sqlCommandText = "SELECT     *  FROM    PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails   where EmployeeId=" + drEmployee["EmployeeId"].ToString() + " and SalaryMonthYear=#" + SalaryMonthYear + "#";
                    DataTable dtSalary = new DataTable();

                    SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtSalary,"");

                    // The total adds percentage/100 times the employee's amount for each selected
                    // head that has a salary row; heads without a row add nothing. Example: 100%
                    // of 10000 plus 50% of 2000 gives 11000.
                    decimal EO_ESIC_TotalAmountToapply = 0;
                    foreach (DataRow ro1 in selectedSalaryHeads)
                    {
                        decimal ESICPercentage = Convert.ToDecimal(ro1["ESICPercentage"]);

                        DataRow r = dtSalary.Select("SalaryHeadId=" + ro1["SalaryHeadId"].ToString()).FirstOrDefault();
                        if (r != null)
                        {
                            decimal EO_ESIAmount = (ESICPercentage / 100) * Convert.ToDecimal(r["SalaryHeadAmount"]);
                            EO_ESIC_TotalAmountToapply = EO_ESIC_TotalAmountToapply + EO_ESIAmount;
                        }
                    }

                    // With IsLessThan true, a positive total at or below the cut-off is listed
                    // only if ISESINo is not set. With IsLessThan false, a positive total at or
                    // above the cut-off is listed only if it is set. Example with cut-off 15000: a
                    // total of 11000 with ISESINo false is listed only in the first mode.
                    if ((EO_ESIC_TotalAmountToapply > 0 && EO_ESIC_TotalAmountToapply <= ESICCutOff) && IsLessThan && !IsESIUN)
                        ids = ids + drEmployee["EmployeeId"]?.ToString() + ",";
                    else if ((EO_ESIC_TotalAmountToapply > 0 && EO_ESIC_TotalAmountToapply >= ESICCutOff) && !IsLessThan && IsESIUN)
                        ids = ids + drEmployee["EmployeeId"]?.ToString() + ",";
                }
                // AcceptChanges physically removes the deleted rows. i-- then cancels the loop
                // increment, so the next pass reads the new row 0.
                dtSalaryHeads.AsEnumerable().Where(objRow=>objRow["SalaryStructureId"].ToString()==SalaryStructureId.ToString()).ToList().ForEach(r=>r.Delete());
                dtSalaryHeads.AcceptChanges();
                i--;
            }

            ids = ids + "0";
            return ids;
        }



        /// <summary>
        /// Lists active employees with DOR on or after the month who have ISESINo set and a
        /// positive ESIC-dependent total at or above the cut-off (the IsLessThan=false mode).
        /// </summary>
        public List<Employee> GetEmployeesESIapplicabilityTochange(DateTime SalaryMonthYear)
        {
            DataTable dtEmployee = new DataTable();
            List<Employee> objEmployeeList = new List<Employee>();
            try
            {
                OpenConnection();

                
                string sqlCommandText = "";
                string SelectedEmployeeIds;

                // The helper receives a "yyyy-MM-dd" string. The query below instead formats the
                // date with the current culture's default ToString.
                SelectedEmployeeIds = GetEmployeeIdsESIApplicabilityChange(SalaryMonthYear.ToString("yyyy-MM-dd"),false);

                sqlCommandText = "Select * from Employees where RecordStatus=1  and DOR>=#" + SalaryMonthYear.ToString() + "#";

                DataTable dtAllEmployees = new DataTable();
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtAllEmployees, "");

                // The "0" ending the id list keeps this Select valid even when no ids qualify. The
                // Length check is needed because CopyToDataTable throws on an empty row set.
                DataRow[] selectedAllEmployees = dtAllEmployees.Select("EmployeeId in (" + SelectedEmployeeIds + ")");
                if (selectedAllEmployees.Length > 0)
                    dtEmployee = selectedAllEmployees.CopyToDataTable();

                // When nothing matched, dtEmployee is still the column-less table created above,
                // and the conversion receives an empty table.
                objEmployeeList = CommonFunction.ConvertDataTable<Employee>(dtEmployee);

            }
            finally
            {

                dtEmployee.Dispose();
                CloseConnection();
            }

            return objEmployeeList; ;
        }

        /// <summary>
        /// DataTable form of GetEmployeesESIapplicabilityTochange, with the same selection and the
        /// same date formatting.
        /// </summary>
        public DataTable GetEmployeesESIapplicabilityTochangeDataTable(DateTime SalaryMonthYear)
        {
            DataTable dtEmployee = new DataTable();
            try
            {
                OpenConnection();


                string sqlCommandText = "";
                string SelectedEmployeeIds;

                SelectedEmployeeIds = GetEmployeeIdsESIApplicabilityChange(SalaryMonthYear.ToString("yyyy-MM-dd"), false);

                sqlCommandText = "Select * from Employees where RecordStatus=1  and DOR>=#" + SalaryMonthYear.ToString() + "#";

                DataTable dtAllEmployees = new DataTable();
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtAllEmployees, "");

                DataRow[] selectedAllEmployees = dtAllEmployees.Select("EmployeeId in (" + SelectedEmployeeIds + ")");
                if (selectedAllEmployees.Length > 0)
                    dtEmployee = selectedAllEmployees.CopyToDataTable();

              
            }
            finally
            {
                dtEmployee.Dispose();
                CloseConnection();
            }

            return dtEmployee; ;
        }

        /// <summary>
        /// Lists active employees with DOR on or after the month who do not have ISESINo set and
        /// whose positive ESIC-dependent total is at or below the cut-off (the IsLessThan=true
        /// mode).
        /// </summary>
        public List<Employee> GetEmployeesESIapplicabilityTochangeGrossLess(DateTime SalaryMonthYear)
        {
            DataTable dtEmployee = new DataTable();
            List<Employee> objEmployeeList=new List<Employee>();
            try
            {
                OpenConnection();


                string sqlCommandText = "";
                string SelectedEmployeeIds;

                SelectedEmployeeIds = GetEmployeeIdsESIApplicabilityChange(SalaryMonthYear.ToString("yyyy-MM-dd"), true);

                sqlCommandText = "Select * from Employees where RecordStatus=1  and DOR>=#" + SalaryMonthYear.ToString() + "#";

                DataTable dtAllEmployees = new DataTable();
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtAllEmployees, "");

                DataRow[] dr = dtAllEmployees.Select("EmployeeId in (" + SelectedEmployeeIds + ")");
                if (dr.Length > 0)
                    dtEmployee = dr.CopyToDataTable();

                // dtEmployee is replaced only when rows matched. Otherwise an empty list comes
                // back.
                objEmployeeList = CommonFunction.ConvertDataTable<Employee>(dtEmployee); 
            }
            finally
            {

                dtEmployee.Dispose();
                CloseConnection();
            }

            return objEmployeeList;
        }

        /// <summary>
        /// DataTable form of GetEmployeesESIapplicabilityTochangeGrossLess. When nothing matched,
        /// it returns the empty, column-less table created at the start.
        /// </summary>
        public DataTable GetEmployeesESIapplicabilityTochangeGrossLessDataTable(DateTime SalaryMonthYear)
        {
            DataTable dtEmployee = new DataTable();
            try
            {
                OpenConnection();


                string sqlCommandText = "";
                string SelectedEmployeeIds;

                SelectedEmployeeIds = GetEmployeeIdsESIApplicabilityChange(SalaryMonthYear.ToString("yyyy-MM-dd"), true);

                sqlCommandText = "Select * from Employees where RecordStatus=1  and DOR>=#" + SalaryMonthYear.ToString() + "#";

                DataTable dtAllEmployees = new DataTable();
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtAllEmployees, "");

                DataRow[] dr = dtAllEmployees.Select("EmployeeId in (" + SelectedEmployeeIds + ")");
                if (dr.Length > 0)
                    dtEmployee = dr.CopyToDataTable();
            }
            finally
            {
                CloseConnection();
            }

            return dtEmployee;
        }

        /// <summary>
        /// Lists working, active employees whose PANNo is null or empty, with their department and
        /// company short names. Employees lacking a matching department or company row are dropped
        /// by the INNER JOINs.
        /// </summary>
        public List<Employee> GetEmployeesWithoutPANNo()
        {
            DataSet objEmployeeSet = new DataSet();
            List<Employee> objEmployeeList = new List<Employee>();

            try
            {
                OpenConnection();

                string sqlCommandText = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId) inner join Companies on  Employees.CompanyId=Companies.CompanyId where (PANNo is null or  PANNo='') and Status='working' and Employees.RecordStatus=1";

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");

                objEmployeeList = CommonFunction.ConvertDataTable<Employee>(objEmployeeSet.Tables[0]);
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objEmployeeList;
        }

        /// <summary>
        /// DataTable form of GetEmployeesWithoutPANNo, built with the same query.
        /// </summary>
        public DataTable GetEmployeesWithoutPANNoDataTable()
        {
            DataSet objEmployeeSet = new DataSet();
            
            try
            {
                OpenConnection();

                string sqlCommandText = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId) inner join Companies on  Employees.CompanyId=Companies.CompanyId where (PANNo is null or  PANNo='') and Status='working' and Employees.RecordStatus=1";

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");
                
            }
            finally
            {
                CloseConnection();
            }

            return objEmployeeSet.Tables[0];
        }

        /// <summary>
        /// Lists working, active employees with no salary structure (null or 0) and DOR on or after
        /// the given month. The month string is parsed with Convert.ToDateTime under the current
        /// culture, which throws FormatException if it cannot be parsed.
        /// </summary>
        public List<Employee> GetEmployeesWithoutSalaryStructure(string SalaryMonthYear)
        {
            DataSet objEmployeeSet = new DataSet();
            List<Employee> objEmployeeList = new List<Employee>();

            try
            {
                OpenConnection();



                string sqlCommandText = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId) inner join Companies on  Employees.CompanyId=Companies.CompanyId where (SalaryStructureId is null or  SalaryStructureId=0) and Status='working' and Employees.RecordStatus=1  and DOR>=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd")+"#";

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");

                objEmployeeList = CommonFunction.ConvertDataTable<Employee>(objEmployeeSet.Tables[0]);
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objEmployeeList;
        }

        /// <summary>
        /// DataTable form of GetEmployeesWithoutSalaryStructure, built with the same query and the
        /// same month parsing.
        /// </summary>
        public DataTable GetEmployeesWithoutSalaryStructureDataTable(string SalaryMonthYear)
        {
            DataSet objEmployeeSet = new DataSet();
            List<Employee> objEmployeeList = new List<Employee>();

            try
            {
                OpenConnection();



                string sqlCommandText = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId) inner join Companies on  Employees.CompanyId=Companies.CompanyId where (SalaryStructureId is null or  SalaryStructureId=0) and Status='working' and Employees.RecordStatus=1  and DOR>=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataset(sqlCommandText, "", objEmployeeSet, "");
                
            }
            finally
            {
                objEmployeeSet.Dispose();
                CloseConnection();
            }

            return objEmployeeSet.Tables[0];
        }


        /// <summary>
        /// Builds a fixed twelve-column table with one row per working, active employee on the
        /// given salary structure. CTC and GrossSalary come from that employee's latest
        /// EmployeesGrossCTC row. Total is the sum of SalaryHeadAmount for the last created payroll
        /// month. Example: CTC rows of 500000 and 600000 with the second effective later give CTC
        /// 600000, and head amounts of 20000 and 5000 give Total 25000.
        /// </summary>
        public DataTable GetEmployeeswithGrossIncomeDataTable(int SalaryStructureId)
        {
            DataTable dt = new DataTable();

            DataTable dtFinal = new DataTable();
            
            dtFinal.Columns.Add("EmployeeId", typeof(int));
            dtFinal.Columns.Add("CompanyId", typeof(int));
            dtFinal.Columns.Add("EmployeeCode", typeof(string));
            dtFinal.Columns.Add("EmployeeName", typeof(string));
            dtFinal.Columns.Add("CompanySName", typeof(string));
            dtFinal.Columns.Add("CategorySName", typeof(string));
            dtFinal.Columns.Add("DepartmentSName", typeof(string));
            dtFinal.Columns.Add("Designation", typeof(string));
            dtFinal.Columns.Add("Status", typeof(string));
            dtFinal.Columns.Add("CTC", typeof(decimal));
            dtFinal.Columns.Add("GrossSalary", typeof(decimal));
            dtFinal.Columns.Add("Total", typeof(decimal));



            List<Employee> objEmployeeList = new List<Employee>();

            try
            {
                OpenConnection();



                // The LEFT JOIN can return several rows per employee, one per CTC record. An
                // employee with no CTC record gets a single row with null CTC fields.
                string sqlCommandText = " select Employees.EmployeeId,Employees.CompanyId,SalaryStructureId,EmployeeCode,EmployeeName,Designation,CategorySName,DepartmentSName,CompanySName,Status,EmployeesGrossCTC.CTC,EmployeesGrossCTC.GrossSalary,EmployeesGrossCTC.EffectiveFrom,Employees.CompanyId from  (((Employees inner join Companies on Employees.CompanyId= Companies.CompanyId) inner join Departments on Employees.DepartmentId= Departments.DepartmentId) inner join Categories on Employees.CategoryId= Categories.CategoryId)  left join EmployeesGrossCTC on Employees.EmployeeId=EmployeesGrossCTC.EmployeeId where Employees.RecordStatus = 1 and Employees.Status= 'Working' and SalaryStructureId=" + SalaryStructureId.ToString();
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dt, "");

                DataTable dtTotal= new DataTable();

                PRoll_MonthManagement objMonth = new PRoll_MonthManagement();
                // The salary month used for Total comes from PRoll_MonthManagement, not from a
                // parameter, so the result changes as new payroll months are created.
                DateTime SalaryMonthYear = objMonth.GetLastMonthOfCreatedPayrollMonth();

                sqlCommandText = "Select * from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd")+"#";
                SmartOfficePayroll_FillDataTable(sqlCommandText, "", dtTotal,"");

                // ToTable with distinct=true reduces the joined rows to one row per EmployeeId, so
                // each employee is output once.
                DataTable dtEmplyees = dt.DefaultView.ToTable(true, new string[] { "EmployeeId" });
                foreach (DataRow drEmployee in dtEmplyees.Rows)
                {
                    // Sorting on EffectiveFrom descending before FirstOrDefault picks that
                    // employee's most recent CTC record.
                    DataRow dr = dt.Select("EmployeeId = "+ drEmployee["EmployeeId"].ToString(),"EffectiveFrom desc").FirstOrDefault();

                    DataRow[] drTotal = dtTotal.Select("EmployeeId = " + drEmployee["EmployeeId"].ToString());
                    decimal TotalAmount;
                    TotalAmount = 0;
                    // An employee with no salary rows for that month keeps a Total of 0.
                    foreach (DataRow drTotalRow in drTotal)
                    {
                        TotalAmount = TotalAmount + Convert.ToDecimal(drTotalRow["SalaryHeadAmount"]);
                    }

                    if (dr!=null)
                    {
                        // Values are passed in dtFinal's column order. A null CTC or GrossSalary
                        // becomes 0 rather than DBNull.
                        dtFinal.Rows.Add(dr["EmployeeId"].ToString(), dr["CompanyId"].ToString(), dr["EmployeeCode"].ToString(), dr["EmployeeName"].ToString(), dr["CompanySName"].ToString(), dr["CategorySName"].ToString(), dr["DepartmentSName"].ToString(), dr["Designation"].ToString(), dr["Status"].ToString(), dr["CTC"] == DBNull.Value ? 0 : Convert.ToDecimal( dr["CTC"]), dr["GrossSalary"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["GrossSalary"]), TotalAmount);
                    }
                }

                

               

                
            }
            finally
            {
                CloseConnection();
            }

            return dtFinal;
        }

        /// <summary>
        /// Reuses GetEmployeeswithGrossIncomeDataTable and maps its rows to Employee objects, so
        /// both methods share the same selection and totals.
        /// </summary>
        public List<Employee> GetEmployeeswithGrossIncome(int SalaryStructureId)
        {
            DataTable dt = GetEmployeeswithGrossIncomeDataTable(SalaryStructureId);
            List < Employee > objList = CommonFunction.ConvertDataTable<Employee>(dt);
            return objList;
        }
    }
    
}

/*
 * Builds payroll report tables from SQL queries assembled as strings, using the query helpers this
 * partial class inherits. Incoming comma-separated employee id lists go through FormatIdList
 * before they reach any IN clause. Form H sick-leave rows list each monthly leave credit next to
 * the leave taken in that cycle. Form D rows total wages per designation over a date range, and
 * the joining/leaving report lists employees whose DOJ or DOR falls in a month range.
 * EarningReport_Click merges prepared earning, theoretical and deduction datasets into one table,
 * then adds attendance, overtime, gross/CTC and net-earning figures for each employee.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ralroNor.Data_Access_Layler;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        /// <summary>
        /// Normalises a comma-separated id list: blank entries are dropped and every other entry
        /// must parse as an int, or int.Parse throws FormatException. Each value is re-rendered in
        /// invariant culture, so " 12, 007,,3" becomes "12,7,3". Null or empty input gives "".
        /// </summary>
        private static string FormatIdList(string ids)
        {
            return string.Join(",", (ids ?? "").Split(',')
                .Where(s => !string.IsNullOrWhiteSpace(s))
                .Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Returns one row per leave-credit record of the selected employees for the given year.
        /// Each row pairs the amount credited with the leave taken of the same leave type in the
        /// month starting at that credit's cycle date.
        /// </summary>
        public Payroll.EmployeeSickLeaveDataTable FormHReportSick(string EmployeeIds, int Year)
        {
            // The ids are normalised before being concatenated into the IN clause below.
            EmployeeIds = FormatIdList(EmployeeIds);
            string query = "SELECT Employees.EmployeeId,Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.DOJ,ESINo,PFNo,Gender, Employees.DOR, Employees.DOB, Employees.ContactNo, Employees.MaritialStatus, Employees.Email, Employees.UIDNo, Employees.PANNo, Employees.BankAccountNumber, Employees.ResidentialAddress, Employees.PermanentAddress, Employees.Nomenee1, Employees.Nomenee2, Employees.Nomenee1Per, Employees.Nomenee2Per, Designations.DesignationsName, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName FROM            Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Designations ON Employees.Designation = Designations.DesignationId INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1";
            query += " and EmployeeId in (" + EmployeeIds + ")";
            DataGridDAL objData = new DataGridDAL();
            DataTable dtPayrollDate = objData.getDataGridRecordsWithSQL(query, "");
            Payroll.EmployeeSickLeaveDataTable dtReport = new Payroll.EmployeeSickLeaveDataTable();

            // The sick-leave type is the LeaveTypes row flagged IsEarnedLeave=2; its id filters
            // both the credit history and the leave entries.
            query = "SELECT LeaveTypeId FROM LeaveTypes WHERE IsEarnedLeave=2";
            int leaveTypeId = SmartOfficePayroll_ExecuteScalarInt(query, "");
            foreach (DataRow dr in dtPayrollDate.Rows)
            {
                string EmployeeCode = dr["EmployeeCode"].ToString();
                string EmployeeName = dr["EmployeeName"].ToString();
                // Get the list of allocated leave 
                query = "SELECT * FROM EmployeeLeaveCreditHistory WHERE LeaveTypeId=" + leaveTypeId + " and EmployeeId=" + dr["EmployeeId"] + " AND LeaveAllotYear=" + Year;
                // Credit history rows for this employee, leave type and allot year; each one
                // yields one report row.
                DataTable creditHistory = SmartOfficePayroll_FillDataTable(query, "");
                foreach (DataRow dr2 in creditHistory.Rows)
                {
                    DateTime date = Convert.ToDateTime(dr2["CreditedCycle"]);
                    // The cycle covers one month from the credited date: a cycle starting on the
                    // 15th runs through the 14th of the next month, and one starting on the 1st
                    // runs to the month's last day.
                    DateTime LastDay = date.AddMonths(1).AddDays(-1);
                    Payroll.EmployeeSickLeaveRow row = dtReport.NewEmployeeSickLeaveRow();
                    row.Month = date.ToString("MMM");
                    row.Year = date.Year.ToString();
                    double dblAlloted = Convert.ToDouble(dr2["Credited"]);
                    row.Credit = dblAlloted.ToString();
                    // Leave entries are matched by LeaveDate within the cycle, with both ends
                    // inclusive under BETWEEN.
                    query = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveTypeId=" + leaveTypeId + " and EmployeeId=" + dr["EmployeeId"] + " AND LeaveDate between '" + date.ToString("yyyy-MM-dd") + "' and '" + LastDay.ToString("yyyy-MM-dd") + "'";
                    DataTable dtSickLeave = SmartOfficePayroll_FillDataTable(query, "");
                    double PermissionDeduction = 0;
                    foreach (DataRow item in dtSickLeave.Rows)
                    {
                        // Availed is the sum of BetweenDaysCount over the matching entries, so
                        // half days add up, e.g. 1 and 0.5 give 1.5.
                        PermissionDeduction += Convert.ToDouble(item["BetweenDaysCount"]);
                    }
                    double dblLeaveAvailed = Convert.ToDouble(dr2["Credited"]);
                    row.Availed = PermissionDeduction.ToString();
                    row.EmployeeCode = EmployeeCode;
                    row.EmployeeName = EmployeeName;
                    // Balance is credited minus availed, e.g. 2 credited and 1.5 availed gives
                    // 0.5; it can go negative when more leave was taken than credited.
                    row.Balance = (dblAlloted - PermissionDeduction).ToString();
                    dtReport.AddEmployeeSickLeaveRow(row);
                }
            }
            return dtReport;
        }

        /// <summary>
        /// Builds one row per designation that has at least one of the filtered employees, with
        /// male/female counts and, for that group, Basic, DA, HRA, other allowance, arrear and
        /// gross totals. All totals cover salary months between the two dates, both inclusive.
        /// </summary>
        public Payroll.FormDDataTableDataTable FormDReportData(string FilterEmployeeIds, string FinancialYearBeginMonth, string FinancialYearEndMonth)
        {
            FilterEmployeeIds = FormatIdList(FilterEmployeeIds);
            // Both bounds are reparsed and rewritten as yyyy-MM-dd so they can be compared in the
            // SQL BETWEEN clauses.
            FinancialYearBeginMonth = Convert.ToDateTime(FinancialYearBeginMonth).ToString("yyyy-MM-dd");
            FinancialYearEndMonth = Convert.ToDateTime(FinancialYearEndMonth).ToString("yyyy-MM-dd");
            Payroll.FormDDataTableDataTable reportDataTable = new Payroll.FormDDataTableDataTable();
            string query = "SELECT * FROM Designations";
            DataTable dtDesignations = SmartOfficePayroll_FillDataTable(query, "");
            query = "SELECT EmployeeId,Gender,Designation FROM Employees WHERE EmployeeId in (" + FilterEmployeeIds + ")";
            DataTable dtEmployees = SmartOfficePayroll_FillDataTable(query, "");
            
            // FOR XML PATH('') concatenates the matching head ids, each prefixed with a comma,
            // into one string such as ",3,7". The SUM queries below put "0" in front of it to form
            // "(0,3,7)".
            query = @"select (select distinct ','+cast( PRoll_SalaryStructureHeads.SalaryHeadId  as varchar(50)) FROM PRoll_SalaryStructureHeads INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId WHERE TDSRef='Tax - Basic' FOR XML PATH('')) as a ";
            string BasicSalaryHeadIds = SmartOfficePayroll_ExecuteScalarString(query, "");

            query = @"select (select distinct ','+cast( PRoll_SalaryStructureHeads.SalaryHeadId  as varchar(50)) FROM PRoll_SalaryStructureHeads INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId WHERE TDSRef='Tax - DA' FOR XML PATH('')) as a ";
            string DASalaryHeadIds = SmartOfficePayroll_ExecuteScalarString(query, "");
            
            query = @"select (select distinct ','+cast( PRoll_SalaryStructureHeads.SalaryHeadId  as varchar(50)) FROM PRoll_SalaryStructureHeads INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId WHERE TDSRef='Tax - HRA' FOR XML PATH('')) as a ";
            string HRASalaryHeadIds = SmartOfficePayroll_ExecuteScalarString(query, "");
            
            // Other taxable income leaves out heads 1, 30, 31 and 15; head 15 is summed on its own
            // below as the arrear.
            query = @"select (select distinct ','+cast( PRoll_SalaryStructureHeads.SalaryHeadId  as varchar(50)) FROM PRoll_SalaryStructureHeads INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId WHERE TDSRef='Tax - Other Taxable Income' and salaryheadid not in (1,30,31,15) FOR XML PATH('')) as a ";
            string OtherAllowanceIds = SmartOfficePayroll_ExecuteScalarString(query, "");
            MasterCompanyManagement _Master = new MasterCompanyManagement();
            MasterCompany _Company = _Master.GetMasterCompanyDetails();
            // The company name and address, separated by a line break, are repeated on every row.
            string CompanyDetail = _Company.MasterCompanyName + System.Environment.NewLine + _Company.MasterCompanyAddress;
            foreach (DataRow dr in dtDesignations.Rows)
            {
                Payroll.FormDDataTableRow row = reportDataTable.NewFormDDataTableRow();

                string DesignationId = dr["DesignationId"].ToString();
                // Employees are grouped by their Designation value; designations with no filtered
                // employee produce no row.
                DataRow[] CurrentRows = dtEmployees.Select("Designation='" + DesignationId + "'");
                if (CurrentRows.Length == 0) continue;
                DataTable dtemp = CurrentRows.CopyToDataTable();

                // These three totals count all filtered employees, not just this designation, so
                // every row carries the same values.
                row.TotalEmployees = dtEmployees.Rows.Count.ToString();
                row.TotalFemaleCount = dtEmployees.Select("Gender='Female'").Length.ToString();
                row.TotalMaleEmpCount = dtEmployees.Select("Gender='Male'").Length.ToString();

                row.CompanyName = CompanyDetail;
                row.Designation = dr["DesignationsName"].ToString();

                row.Description = "";
                // Only employees whose Gender is exactly "Male" or "Female" are counted; any other
                // value falls into neither count.
                row.MaleEmpCount = dtemp.Select("Gender='Male'").Length.ToString();
                row.FemaleEmpCount = dtemp.Select("Gender='Female'").Length.ToString();

                string EmployeeIds = "";
                foreach (DataRow dr2 in dtemp.Rows)
                {
                    EmployeeIds += dr2["EmployeeId"] !=null ? dr2["EmployeeId"].ToString()+"," : "";
                }
                // Drops the trailing comma left by the loop, e.g. "5,9," becomes "5,9".
                EmployeeIds = EmployeeIds.EndsWith(",") ? EmployeeIds.Remove(EmployeeIds.LastIndexOf(",")) : EmployeeIds;

                if (!string.IsNullOrWhiteSpace(EmployeeIds))
                {
                    //Basic Wage
                    query = "SELECT SUM(SalaryHeadAmount) FROM PRoll_EmployeeActualEarningSalaryHeads WHERE EmployeeId in (" + EmployeeIds + ") AND SalaryHeadId in (0" + BasicSalaryHeadIds + ") AND SalaryMonthYear between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    decimal BasicWagePaid = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                    row.BasicWage = BasicWagePaid.ToString();

                    query = "SELECT SUM(SalaryHeadAmount) FROM PRoll_EmployeeActualEarningSalaryHeads WHERE EmployeeId in (" + EmployeeIds + ") AND SalaryHeadId in (0" + DASalaryHeadIds + ") AND SalaryMonthYear between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    decimal DAPaid = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                    row.DA = DAPaid.ToString();

                    query = "SELECT SUM(SalaryHeadAmount) FROM PRoll_EmployeeActualEarningSalaryHeads WHERE EmployeeId in (" + EmployeeIds + ") AND SalaryHeadId in (0" + HRASalaryHeadIds + ") AND SalaryMonthYear between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    decimal HRAPaid = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                    row.HRA = HRAPaid.ToString();

                    query = "SELECT SUM(SalaryHeadAmount) FROM PRoll_EmployeeActualEarningSalaryHeads WHERE EmployeeId in (" + EmployeeIds + ") AND SalaryHeadId in (0" + OtherAllowanceIds + ") AND SalaryMonthYear between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    decimal OtherAllowancePaid = SmartOfficePayroll_ExecuteScalarDecimal(query, "");

                    query = "SELECT SUM(Amount) FROM PRoll_ActualEmployeeAdditionalEarning WHERE EmployeeId in (" + EmployeeIds + ") AND SalaryMonthYear between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    // Additional earnings in the same range are added to the other-allowance total
                    // rather than reported on their own.
                    OtherAllowancePaid += SmartOfficePayroll_ExecuteScalarDecimal(query, "");

                    row.OtherAllowance = OtherAllowancePaid.ToString();

                    query = "SELECT SUM(SalaryHeadAmount) FROM PRoll_EmployeeActualEarningSalaryHeads WHERE EmployeeId in (" + EmployeeIds + ") AND SalaryHeadId in (15) AND SalaryMonthYear between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    decimal ArriestPaid = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                    row.TotalEarnedArrear = ArriestPaid.ToString();

                    // Gross paid is the sum of three gross columns of the net-earnings table,
                    // filtered by PayrollMonth instead of SalaryMonthYear.
                    query = "SELECT (SUM(GrossTotal)+SUM(IndependentGrossTotalSalaryHead)+SUM(IndependentGrossTotalAdditionalEarning)) FROM PRoll_EmployeeNetEarnings WHERE EmployeeId in (" + EmployeeIds + ") AND PayrollMonth between '" + FinancialYearBeginMonth + "' AND '" + FinancialYearEndMonth + "'";
                    decimal ActualGross = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                    row.RateOfremunPaid = ActualGross.ToString();
                }
                reportDataTable.AddFormDDataTableRow(row);
            }
            return reportDataTable;
        }

        /// <summary>
        /// Lists active employees who joined, or left, within a month range. StatusType "Working"
        /// filters on DOJ; any other value filters on DOR.
        /// </summary>
        public Payroll.EmployeeDetailsDataTable MonthlyDOJ_DOLReport(string EmployeeIds, string FromMonth, string ToMonth, string StatusType)
        {
            string Column = "";
            FromMonth = Convert.ToDateTime(FromMonth).ToString("yyyy-MM-dd");
            // The end bound is moved to the last day of its month, so a 30-day month ends on day
            // 30 and a leap-year February on day 29.
            ToMonth = (Convert.ToDateTime(ToMonth).ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(Convert.ToDateTime(ToMonth).Year, Convert.ToDateTime(ToMonth).Month).ToString());
            // Dates are written between '#' marks in this query, unlike the quoted dates in the
            // other methods of this class.
            if (StatusType == "Working")
                Column = " DOJ Between #" + FromMonth + "# and #" + ToMonth + "#";
            else
                Column = " DOR Between #" + FromMonth + "# and #" + ToMonth + "#";
            string query = "SELECT Employees.EmployeeCode, Employees.EmployeeName,ESINo,PFNo,Gender, Employees.FatherName, Employees.DOJ, Employees.DOR, Employees.DOB, Employees.ContactNo, Employees.MaritialStatus, Employees.Email, Employees.UIDNo, Employees.PANNo, Employees.BankAccountNumber, Employees.ResidentialAddress, Employees.PermanentAddress, Employees.Nomenee1, Employees.Nomenee2, Employees.Nomenee1Per, Employees.Nomenee2Per, Designations.DesignationsName, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName FROM            Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Designations ON Employees.Designation = Designations.DesignationId INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1 and " + Column;
            // The employee filter is added only when the normalised list is non-empty; otherwise
            // every active employee in the date range is returned.
            EmployeeIds = FormatIdList(EmployeeIds);
            if (EmployeeIds != "")
                query += " and Employees.EmployeeId in (" + EmployeeIds + ")";

            DataGridDAL objData = new DataGridDAL();
            DataTable dtPayrollDate = objData.getDataGridRecordsWithSQL(query, "");
            Payroll.EmployeeDetailsDataTable reportDataTable = new Payroll.EmployeeDetailsDataTable();

            foreach (DataRow dr in dtPayrollDate.Rows)
            {
                Payroll.EmployeeDetailsRow row = reportDataTable.NewEmployeeDetailsRow();

                row.EmployeeCode = dr["EmployeeCode"].ToString();
                row.EmployeeName = dr["EmployeeName"].ToString();
                row.FatherName = dr["FatherName"].ToString();
                row.AadharNumber = dr["UIDNo"].ToString();
                row.ESINo = dr["ESINo"].ToString();
                row.PFNo = dr["PFNo"].ToString();
                row.Gender = dr["Gender"].ToString();
                // Convert.ToDateTime is applied to DOJ, DOR and DOB alike; an empty DOR gives an
                // empty DOL.
                row.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("dd-MMM-yyyy");
                row.DOL = dr["DOR"] == DBNull.Value ? "" : Convert.ToDateTime(dr["DOR"]).ToString("dd-MMM-yyyy");
                row.DOB = Convert.ToDateTime(dr["DOB"]).ToString("dd-MMM-yyyy");
                row.MaritialStatus = dr["MaritialStatus"].ToString();
                row.Email = dr["Email"].ToString();
                row.PANNo = dr["PANNo"].ToString();
                row.BankAccountNumber = dr["BankAccountNumber"].ToString();
                row.DepartmentSName = dr["DepartmentSName"].ToString();
                row.CompanySName = dr["CompanySName"].ToString();
                reportDataTable.AddEmployeeDetailsRow(row);
            }
            return reportDataTable;
        }

        /// <summary>
        /// Merges per-head earning rows and deduction rows into one EmployeeEarningsDetails table,
        /// with IsEarning telling them apart, then decorates each employee's rows with attendance,
        /// overtime, gross/CTC, payment mode and monthly net pay. Returns a list holding only that
        /// table.
        /// </summary>
        public List<DataTable> EarningReport_Click(DataSet objEarnedDataSet, DataSet objTheoriticalDataSet, DataSet objDataSetDeduction, string FromSalaryMonth, string ToSalaryMonth)
        {


            List<DataTable> objList = new List<DataTable>();
            // Table 0 of the theoretical set supplies expected amounts per employee, month and
            // head. Earned table 0 holds the actual head rows, earned table 2 holds pay-day
            // figures per employee and month, and deduction table 0 holds deduction rows.
            DataTable dt1 = objTheoriticalDataSet.Tables[0];
            Payroll.EmployeeEarningsDetailsDataTable dt = new Payroll.EmployeeEarningsDetailsDataTable();
            Payroll.EmployeeDeductionDetailsDataTable dt2 = new Payroll.EmployeeDeductionDetailsDataTable();
            DataTable dt3 = objEarnedDataSet.Tables[0];
            DataTable dt5 = objEarnedDataSet.Tables[2];
            DataTable dt6 = objEarnedDataSet.Tables[3];
            DataTable dt7 = objDataSetDeduction.Tables[0];
            DataTable dtCurrentUTL = new DataTable();
            string empIds = "";
            // dt4 keeps the salary month of the last earning row processed; the attendance period,
            // the gross/CTC lookups and the FBP month loop later depend on it.
            string dt4 = "";

            // The lookup tables turn the ids in each earning row into display names; an id with no
            // match leaves the name empty.
            DesignationDAL _des = new DesignationDAL();
            DataTable Designations = _des.GetDesignations();
            EmploymentTypeDAL _emp = new EmploymentTypeDAL();
            DataTable Employment = _emp.GetEmploymentType();
            GradeDAL _gr = new GradeDAL();
            DataTable Grades = _gr.GetGrade();
            TeamDAL _team = new TeamDAL();
            DataTable Teams = _team.GetTeam();
            foreach (DataRow dr in dt3.Rows)
            {
                string DesignationName = "";
                DataRow designationRow = Designations.Select("DesignationId=" + dr["Designation"].ToString()).FirstOrDefault();
                if (designationRow != null)
                    DesignationName = designationRow["DesignationsName"].ToString();

                string employeementtype = "";
                DataRow employeementtypeRow = Employment.Select("EmploymentTypeId=" + dr["EmployementType"].ToString()).FirstOrDefault();
                if (employeementtypeRow != null)
                    employeementtype = employeementtypeRow["EmploymentTypeName"].ToString();

                string gradeName = "";
                DataRow gradeNameRow = Grades.Select("GradeId=" + dr["Grade"].ToString()).FirstOrDefault();
                if (gradeNameRow != null)
                    gradeName = gradeNameRow["GradeName"].ToString();

                string teamName = "";
                DataRow teamNameRow = Teams.Select("TeamId=" + dr["Team"].ToString()).FirstOrDefault();
                if (teamNameRow != null)
                    teamName = teamNameRow["TeamName"].ToString();

                Payroll.EmployeeEarningsDetailsRow row = dt.NewEmployeeEarningsDetailsRow();
                row.EmployeeCode = dr["EmployeeCode"].ToString();
                row.EmployeeId = dr["EmployeeId"].ToString();
                row.Gender = dr["Gender"].ToString();
                row.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("dd-MMM-yyyy");
                row.ESINO = dr["ESINO"].ToString();
                row.PFNO = dr["PFNO"].ToString();
                row.FatherName = dr["FatherName"].ToString();
                row.CompanySName = dr["CompanySName"].ToString();
                row.EmployeeName = dr["EmployeeName"].ToString();
                row.DepartmentSName = dr["DepartmentSName"].ToString();
                row.Grade = gradeName;
                row.Team = teamName;
                row.Location = dr["Location"].ToString();
                row.EmployementType = employeementtype;
                row.Designation = DesignationName;
                row.SalaryHeadId = dr["SalaryHeadId"].ToString();
                row.SalaryHadName = dr["SalaryHeadName"].ToString();
                dt4 = Convert.ToDateTime(dr["SalaryMonthYear"]).ToString("yyyy-MM-dd");
                string empId = dr["EmployeeId"].ToString();
                empIds = empIds + empId + ",";
                // Pay-day figures come from earned table 2 by month and employee; without a match,
                // SalaryPayDays, PresentDays and SalaryCalendarDays stay unset.
                DataRow pkrow = dt5.Select("SalaryMonthYear='" + dt4 + "' and EmployeeId=" + empId).FirstOrDefault();
                decimal actAmt; actAmt = new decimal();
                actAmt = Convert.ToDecimal(dr["SalaryHeadamount"]);
                row.SalaryHeadamount = actAmt;
                row.SalaryMonthYear = Convert.ToDateTime(dt4);

                // The theoretical amount is matched on employee, month and head; without a match
                // it stays 0 and the row's TheoriticalAmount is left unset.
                DataRow tabletcountRow = dt1.Select("EmployeeId=" + empId + " and SalaryMonthYear='" + dt4 + "' and SalaryHeadId=" + dr["SalaryHeadId"].ToString()).FirstOrDefault();
                decimal tabletcountactamt; tabletcountactamt = new decimal();
                if (tabletcountRow != null)
                {
                    tabletcountactamt = Convert.ToDecimal(tabletcountRow["SalaryHeadamount"]);
                    row.TheoriticalAmount = tabletcountactamt;
                }
                if (pkrow != null)
                {

                    row.SalaryPayDays = Convert.ToString(pkrow["SalaryPayDays"]);
                    row.PresentDays = Convert.ToString(pkrow["PresentDays"]);
                    row.SalaryCalendarDays = Convert.ToString(pkrow["SalaryCalendarDays"]);
                }
                row.IsEarning = true;
                // An earning row is kept only when its actual or its theoretical amount is
                // non-zero.
                if (actAmt == 0 && tabletcountactamt == 0)
                {

                }
                else
                    dt.AddEmployeeEarningsDetailsRow(row);
            }
            foreach (DataRow dr in dt7.Rows)
            {
                // Deduction rows copy Grade, Team, EmployementType and Designation straight from
                // the source row, with no lookup, and leave company, head id and pay-day fields
                // unset.
                Payroll.EmployeeEarningsDetailsRow row = dt.NewEmployeeEarningsDetailsRow();
                row.EmployeeCode = dr["EmployeeCode"].ToString();
                row.EmployeeId = dr["EmployeeId"].ToString();
                row.Gender = dr["Gender"].ToString();
                row.DOJ = Convert.ToDateTime(dr["DOJ"]).ToString("dd-MMM-yyyy");
                row.ESINO = dr["ESINO"].ToString();
                row.PFNO = dr["PFNO"].ToString();
                row.FatherName = dr["FatherName"].ToString();
                row.EmployeeName = dr["EmployeeName"].ToString();
                row.DepartmentSName = dr["DepartmentSName"].ToString();
                row.Grade = (dr["Grade"].ToString());
                row.Team = (dr["Team"].ToString());
                row.Location = dr["Location"].ToString();
                row.EmployementType = dr["EmployementType"].ToString();
                row.Designation = dr["Designation"].ToString();
                row.SalaryHadName = dr["SalaryHeadName"].ToString();
                // A null amount becomes 0, and only rows with a positive amount are added.
                row.SalaryHeadamount = dr["SalaryHeadamount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryHeadamount"]);
                row.IsEarning = false;
                row.SalaryMonthYear = Convert.ToDateTime(dr["SalaryMonthYear"]);
                string empId = dr["EmployeeId"].ToString();
                if (row.SalaryHeadamount > 0)
                    dt.AddEmployeeEarningsDetailsRow(row);
            }
            DataView view = new DataView(dt);
            // Gives the distinct EmployeeId values present after both loops; each is processed
            // once below.
            DataTable empDetails = view.ToTable(true, "EmployeeId");
            // The trailing "0" closes the list left with a trailing comma, e.g. "5,9," becomes
            // "5,9,0".
            empIds = empIds + "0";

            PRoll_MonthManagement _pMonth = new PRoll_MonthManagement();
            DataGridDAL _DAL = new DataGridDAL();
            // One payroll period, looked up from dt4, is used for the attendance of every
            // employee.
            PRoll_Month CurPayrollMonth = _pMonth.GetPRoll_MonthDetailsByMonth(dt4);
            // The filter string also carries the ORDER BY clause and is handed to
            // getDataGridRecords with the period bounds.
            string filter = "Employees.EmployeeId in(" + empIds + ") and AttendanceDate between #" + CurPayrollMonth.PayrollBeginDate.ToString("yyyy-MM-dd") + "# and #" + CurPayrollMonth.PayrollEndDate.ToString("yyyy-MM-dd") + " # order by AttendanceLogs.EmployeeId,AttendanceDate";

            DataTable attDetails = _DAL.getDataGridRecords("AttendanceLogs", filter, CurPayrollMonth.PayrollBeginDate.ToString("yyyy-MM-dd"), CurPayrollMonth.PayrollEndDate.ToString("yyyy-MM-dd"), "");
            foreach (DataRow emp in empDetails.Rows)
            {
                string empid = emp["EmployeeId"].ToString();
                // Holds all of this employee's rows, earning and deduction, across every month;
                // the Day columns are written to each of them.
                DataRow[] removeDr = dt.Select("EmployeeId='" + empid + "'");
                // Get attendance for the month and in the same time update total OTProf amount.
                int TotalOTMins = 0;
                DateTime CurrentDate = CurPayrollMonth.PayrollBeginDate.Date;
                DateTime PayrollEndDate = CurPayrollMonth.PayrollEndDate.Date;
                // Dc numbers days from the payroll begin date, so Day1 is the first day of the
                // period, not the 1st of the month; a period starting on the 26th puts that day in
                // Day1.
                int Dc = 1;
                while (CurrentDate <= PayrollEndDate)
                {
                    DataRow curAtt = attDetails.Select("EmployeeId=" + empid + " and AttendanceDate='" + CurrentDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                    string ColumnName = "Day" + Dc.ToString();

                    string StatusColumn = "Day" + Dc.ToString() + "Status";
                    // Days without an attendance log leave their DayN and DayNStatus columns
                    // untouched.
                    if (curAtt != null)
                    {
                        // OverTime is added as an integer number of minutes across all logged days
                        // of the period.
                        TotalOTMins += Convert.ToInt32(curAtt["OverTime"]);
                        foreach (DataRow curRemoveDr in removeDr)
                        {
                            curRemoveDr[ColumnName] = Dc;
                            curRemoveDr[StatusColumn] = curAtt["StatusCode"].ToString();
                        }
                    }

                    Dc++;
                    CurrentDate = CurrentDate.AddDays(1);
                }



                string cTotal = ConvertMinuteToProperFormat(Convert.ToDouble(TotalOTMins));
                // GrossSalary and CTC both come from the EmployeesGrossCTC record with the latest
                // EffectiveFrom on or before dt4.
                string query = "select top 1 GrossSalary from EmployeesGrossCTC where employeeid=" + empid + " and EffectiveFrom<=#" + Convert.ToDateTime(dt4).ToString("yyyy-MM-dd") + "# order by EffectiveFrom desc";
                decimal basic = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                query = "select top 1 CTC from EmployeesGrossCTC where employeeid=" + empid + " and EffectiveFrom<=#" + Convert.ToDateTime(dt4).ToString("yyyy-MM-dd") + "# order by EffectiveFrom desc";
                decimal ctc = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                query = "select top 1 ModeOfPayment from Employees where employeeid=" + empid;
                string ModeOfPayment = SmartOfficePayroll_ExecuteScalarString(query, "");
                // The totals go only on the employee's first matching row.
                if (removeDr != null && removeDr.Length > 0)
                {
                    removeDr[0]["GrossSalary"] = basic.ToString();

                    removeDr[0]["CTC"] = ctc.ToString();
                    removeDr[0]["TotalOTHours"] = cTotal;
                    removeDr[0]["TotalOTMins"] = TotalOTMins.ToString();
                    removeDr[0]["ModeOfPayment"] = ModeOfPayment.ToString();
                }
                DateTime FromDate = Convert.ToDateTime(FromSalaryMonth);
                DateTime ToMonthDate = Convert.ToDateTime(ToSalaryMonth);
                // Steps month by month from FromSalaryMonth to ToSalaryMonth. SalaryMonthYear must
                // equal each date exactly as yyyy-MM-dd, so the start date's day must match the
                // stored day.
                while (FromDate <= ToMonthDate)
                {
                    DataRow[] _tempRow = dt.Select("EmployeeId='" + empid + "' and SalaryMonthYear='" + FromDate.ToString("yyyy-MM-dd") + "'");
                    if (_tempRow != null && _tempRow.Length > 0)
                    {
                        EmployeeNetEarningManagement _emp1 = new EmployeeNetEarningManagement();
                        decimal AmtPaid = _emp1.GetEmployeeNetEarningsByEmployeeId(FromDate, Convert.ToInt32(empid));
                        decimal FBPPaid = 0;
                        string query1 = @"SELECT     sum(SubmittedProffAmount)   FROM  PRoll_FBPEmployeeProfSubmissionDetails   where PaidInMonth=#" + FromDate.ToString("yyyy-MM-dd") + @"# and   EmployeeId=" + empid + @" and IsApproved=1";
                        // The Replace changes the table name, so the sum of approved amounts paid
                        // in this month is read from PRoll_FBPMonthlyPaidProofDetails.
                        FBPPaid = SmartOfficePayroll_ExecuteScalarDecimal(query1.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "");
                        AmtPaid = AmtPaid + FBPPaid;
                        // NetEarning, meaning the net earning plus that FBP amount, is written
                        // only to the first row of the employee for that month.
                        _tempRow[0]["NetEarning"] = AmtPaid;
                    }
                    FromDate = FromDate.AddMonths(1);
                }
            }
            objList.Add(dt);
            return objList;
        }
    }
}

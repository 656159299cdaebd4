/*
 * Builds the typed Payroll tables behind several yearly payroll and register reports from SQL
 * results. Each public method works on its own and shares no state with the others. A method
 * builds its SQL text, runs it through either DataGridDAL or the unqualified SmartOfficePayroll_
 * helpers, and copies the results into rows of its Payroll table. Some reports aggregate to a
 * single row and others give one row per employee. Form11_FormF, FormHReportEarned and
 * FormUReportDataTable first pass the employee id list through SafeIdList, which keeps only
 * numeric entries, before placing it in an IN clause.
 */
using TorroTec.Models;
using ralroNor.Data_Access_Layler;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System;
using System.Collections.Generic;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns a table with exactly one row that holds calendar-year attendance totals split by
        /// gender, the resigned count and the master company's details. The totals are summed month
        /// by month across the year's attendance data.
        /// </summary>
        public Payroll.Form21DataTable Form21Report(string EmployeeIds, int Year)
        {
            Payroll.Form21DataTable dt = new Payroll.Form21DataTable();
            Payroll.Form21Row dr = dt.NewForm21Row();
            // The report covers the calendar year of Year, for example 2024-01-01 to 2024-12-31,
            // and these two dates also drive the monthly loop below.
            DateTime FinancialBeginMonth = Convert.ToDateTime(Year.ToString() + "-01-01");
            DateTime FinancialEndMonth = Convert.ToDateTime(Year.ToString() + "-12-31");
            string From_Date = FinancialBeginMonth.ToString("yyyy-MM-dd");
            string To_Date = FinancialEndMonth.ToString("yyyy-MM-dd");
            SettingsDAL Put_objSettingsDAL = new SettingsDAL();
            // The setting chooses where attendance is read from: one table for all months, or a
            // separate table for each month.
            bool IsSingleAttTable = Put_objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
            long TotalMenDaysAttendance = 0;
            long TotalWomenDaysAttendance = 0;
            long TotalMenWorkedAttendance = 0;
            long TotalWomenWorkedAttendance = 0;
            long TotalMenLeaveAttendance = 0;
            long TotalWomenLeaveAttendance = 0;
            long TotalResignedEmployee = 0;
            long AvrageDailyMenWorker = 50;
            long AvrageDailyWomenWorker = 50;
            long AvrageWeeklyMenHour = 50;
            long AvrageWeeklyWomenHour = 48;

            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            MasterCompany objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();
            // Runs exactly 12 times, on the first of each month from January to December. After
            // December 1 the date moves to January 1 of the next year, which is past the end date.
            while (FinancialBeginMonth <= FinancialEndMonth)
            {
                string AttendanceLog = "AttendanceLogs";
                // With per-month tables, the name carries the month without padding and the year,
                // so March 2024 reads AttendanceLogs_3_2024.
                if (!IsSingleAttTable)
                    AttendanceLog = "AttendanceLogs_" + FinancialBeginMonth.ToString("M_yyyy");
                // Only the month's own days are read, as the single attendance table holds every
                // month.
                string MonthFilter = " AttendanceDate between #" + FinancialBeginMonth.ToString("yyyy-MM-dd") + "# and #" + FinancialBeginMonth.AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd") + "# and ";
                // Counts attendance records, not distinct people, for active employees of each
                // gender in the month. The two results are then added to the yearly totals.
                long MenDaysAttendance = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Count(*)  from " + AttendanceLog + " where" + MonthFilter + "EmployeeId in (Select distinct EmployeeId from Employees where RecordStatus=1 and Gender='Male')", "");
                long WomenDaysAttendance = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Count(*)  from " + AttendanceLog + " where" + MonthFilter + "EmployeeId in (Select distinct EmployeeId from Employees where RecordStatus=1 and Gender='Female')", "");
                TotalMenDaysAttendance += MenDaysAttendance;
                TotalWomenDaysAttendance += WomenDaysAttendance;

                // Sums TotalDuration for each gender, and the yearly sum is later divided by 60 to
                // give the hours columns.
                long MenWorkedAttendance = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Sum(TotalDuration)  from " + AttendanceLog + " where" + MonthFilter + "EmployeeId in (Select distinct EmployeeId from Employees where RecordStatus=1 and Gender='Male')", "");
                long WomenWorkedAttendance = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Sum(TotalDuration)  from " + AttendanceLog + " where" + MonthFilter + "EmployeeId in (Select distinct EmployeeId from Employees where RecordStatus=1 and Gender='Female')", "");
                TotalMenWorkedAttendance += MenWorkedAttendance;
                TotalWomenWorkedAttendance += WomenWorkedAttendance;

                // Only records flagged IsOnLeave count here, and their LeaveStatus values are
                // summed rather than counted.
                long MenLeaveAttendance = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Sum(LeaveStatus)  from " + AttendanceLog + " where" + MonthFilter + "IsOnLeave=1 and EmployeeId in (Select distinct EmployeeId from Employees where RecordStatus=1 and Gender='Male')", "");
                long WomenLeaveAttendance = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Sum(LeaveStatus)  from " + AttendanceLog + " where" + MonthFilter + "IsOnLeave=1 and  EmployeeId in (Select distinct EmployeeId from Employees where RecordStatus=1 and Gender='Female')", "");
                TotalMenLeaveAttendance += MenLeaveAttendance;
                TotalWomenLeaveAttendance += WomenLeaveAttendance;

                // AddMonths keeps the day as 1, so every pass starts on a month's first day, and
                // AddMonths(1).AddDays(-1) in the filter lands on its last day: 2024-02-01 gives
                // 2024-02-29.
                FinancialBeginMonth = FinancialBeginMonth.AddMonths(1);
            }
            // Resignations are counted once for the whole year by DOR, across all employees
            // regardless of RecordStatus or gender.
            TotalResignedEmployee = SmartOfficePayroll_ExecuteScalarWithTryCathLong("Select Count(*)  from Employees where DOR Between #" + From_Date + "# and #" + To_Date + "#", "");

            dr.TotalMenDaysAttendance = TotalMenDaysAttendance.ToString();
            dr.TotalWomenDaysAttendance = TotalWomenDaysAttendance.ToString();
            // Integer division drops the remainder, so 125 summed units become 2 and any part
            // below 60 is lost.
            dr.TotalHoursWorkedMen = (TotalMenWorkedAttendance / 60).ToString();
            dr.TotalHoursWorkedWomen = (TotalWomenWorkedAttendance / 60).ToString();
            dr.TotalWorkersOnLeaveMen = TotalMenLeaveAttendance.ToString();
            dr.TotalWorkersOnLeaveWomen = TotalWomenLeaveAttendance.ToString();
            dr.TotalResignedEmployee = TotalResignedEmployee.ToString();
            dr.AvrageDailyMenWorker = AvrageDailyMenWorker.ToString();
            dr.AvrageDailyWomenWorker = AvrageDailyWomenWorker.ToString();
            dr.AvrageWeeklyMenHour = AvrageWeeklyMenHour.ToString();
            dr.AvrageWeeklyWomenHour = AvrageWeeklyWomenHour.ToString();
            dr.TotalResignedEmployee = TotalResignedEmployee.ToString();

            // The registration number is left blank. The other factory fields come from the master
            // company record read before the loop.
            dr.FactoryRegNumber = "";
            dr.FactoryName = objMasterCompany.MasterCompanyName;
            dr.FactoryAddress = objMasterCompany.MasterCompanyAddress;
            dr.NatureOfIndustry = objMasterCompany.MasterCompanyType;
            dr.CodeNo = objMasterCompany.MasterCompanyCode;
            dt.AddForm21Row(dr);
            return dt;

        }

        /// <summary>
        /// Returns one row per employee code that has payroll data in the calendar year, with
        /// monthly net wage, gross, pay days and paid leave spread across columns named after each
        /// month.
        /// </summary>
        public Payroll.Form14DataTable Form14Report(string EmployeeIds, int Year)
        {

            DateTime FinancialBeginMonth = Convert.ToDateTime(Year.ToString() + "-01-01");
            DateTime FinancialEndMonth = Convert.ToDateTime(Year.ToString() + "-12-31");
            // The same BETWEEN fragment is added to both the net-earnings month and the
            // present-days month, so each joined row falls inside the year on both sides.
            string From_Date = " Between #" + FinancialBeginMonth.ToString("yyyy-MM-dd") + "#" + " and #" + FinancialEndMonth.ToString("yyyy-MM-dd") + "#";
            // Joins each month's net earnings to the same month's present-days row for the same
            // employee, then adds employee, company, department and location names. An employee
            // missing from any joined table drops out entirely.
            string sql = @"SELECT        PRoll_EmployeeNetEarnings.EmployeeNetEarningId, PRoll_EmployeeNetEarnings.PayrollMonth, PRoll_EmployeeNetEarnings.NetEarning, PRoll_EmployeeNetEarnings.GrossTotal, 
                         PRoll_EmployeeNetEarnings.TotalDeduction, PRoll_EmployeeActualPresentDays.SalaryMonthYear, PRoll_EmployeeActualPresentDays.SalaryPayDays, 
                         PRoll_EmployeeActualPresentDays.TotalPaidLeaveTaken, Employees.EmployeeCode, Employees.EmployeeName, Employees.Gender, Employees.DOJ, Employees.DOC, Employees.DOR,FatherName,FatherName, 
                         Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName FROM            PRoll_EmployeeNetEarnings INNER JOIN 
                          PRoll_EmployeeActualPresentDays ON PRoll_EmployeeNetEarnings.EmployeeId = PRoll_EmployeeActualPresentDays.EmployeeId AND 
                         PRoll_EmployeeNetEarnings.PayrollMonth = PRoll_EmployeeActualPresentDays.SalaryMonthYear INNER JOIN 
                         Employees ON PRoll_EmployeeNetEarnings.EmployeeId = Employees.EmployeeId INNER JOIN 
                          Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN 
                         Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN 
                         Locations ON Employees.Location = Locations.LocationId " + " where PRoll_EmployeeNetEarnings.PayrollMonth " + From_Date + " and PRoll_EmployeeActualPresentDays.SalaryMonthYear " + From_Date;

            DataGridDAL ObjDataGridDAL = new DataGridDAL();
            DataTable dtAllRecord = ObjDataGridDAL.getDataGridRecordsWithSQL(sql, "");


            // ToTable with distinct set to true gives one row per EmployeeCode, which fixes how
            // many report rows are produced.
            DataTable dtEmp = dtAllRecord.DefaultView.ToTable(true, new string[] { "EmployeeCode" });

            Payroll.Form14DataTable myDataSet = new Payroll.Form14DataTable();

            foreach (DataRow dr in dtEmp.Rows)
            {
                Payroll.Form14Row row = myDataSet.NewForm14Row();
                string EmployeeCode = dr["EmployeeCode"].ToString();
                row.EmployeeCode = EmployeeCode;

                // Indexing [0] relies on the code having come from this same table, so at least
                // one row matches. The first match supplies the employee fields, which repeat on
                // every month row.
                DataRow drDetails = dtAllRecord.Select("EmployeeCode='" + EmployeeCode + "'")[0];

                row.DOJ = drDetails["DOJ"].ToString();
                row.DOR = drDetails["DOR"].ToString();
                row.EmployeeName = drDetails["EmployeeName"].ToString();
                row.FatherName = drDetails["FatherName"].ToString();
                row.Company = drDetails["CompanySName"].ToString();
                row.Department = drDetails["DepartmentSName"].ToString();

                // Walks the year's twelve month starts. A month with no matching payroll row
                // leaves that month's columns unset in the output row.
                for (DateTime month = FinancialBeginMonth; month <= FinancialEndMonth; month = month.AddMonths(1))
                {
                    DataRow monthQuery = dtAllRecord.Select("EmployeeCode='" + EmployeeCode + "' and PayrollMonth='" + month.ToString("yyy-MM-dd") + "'").FirstOrDefault();
                    if (monthQuery != null)
                    {
                        // The abbreviated month name from the current culture, such as Jan, is the
                        // prefix of the column names. This gives columns like JanEarnedWage, so
                        // the typed table must define a column for each name.
                        string month_name = month.ToString("MMM");
                        row[month_name + "EarnedWage"] = monthQuery["NetEarning"].ToString();
                        row[month_name + "GrossSalary"] = monthQuery["GrossTotal"].ToString();
                        row[month_name + "PayDays"] = monthQuery["SalaryPayDays"].ToString();
                        row[month_name + "LeaveTaken"] = monthQuery["TotalPaidLeaveTaken"].ToString();
                    }
                }


                myDataSet.AddForm14Row(row);
            }



            return myDataSet;

        }

        /// <summary>
        /// Returns one row per employee code with payroll deductions in the range, summing employee
        /// and employer LWF contributions month by month. Personal details and the gross wage are
        /// taken from the first matching row.
        /// </summary>
        public Payroll.LWFReturnDataTable LWFReturnReport(string EmployeeIds, DateTime FromDate, DateTime ToDate)
        {
            // The same range condition is applied to PayrollMonth twice. Because the deductions
            // join on SalaryMonthYear = PayrollMonth, it limits both tables.
            string From_Date = " Between #" + FromDate.ToString("yyyy-MM-dd") + "#" + " and #" + ToDate.ToString("yyyy-MM-dd") + "#";
            string sql = @"SELECT        Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.UIDNo, Employees.ESINo, Employees.PFNo, Employees.Gender, Employees.ContactNo, Employees.DOB, Employees.DOR, 
                         Employees.DOJ,PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear, 
                         PRoll_ActualEmployeePF_ESI_PT_Deductions.LWFEmployeeContri, 
                         PRoll_ActualEmployeePF_ESI_PT_Deductions.LWFEmployerContri,
                         PRoll_EmployeeNetEarnings.GrossTotal
FROM            PRoll_ActualEmployeePF_ESI_PT_Deductions INNER JOIN 
                         Employees ON PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = Employees.EmployeeId INNER JOIN 
                         PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId AND 
                         PRoll_ActualEmployeePF_ESI_PT_Deductions.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId AND 
                         PRoll_ActualEmployeePF_ESI_PT_Deductions.SalaryMonthYear = PRoll_EmployeeNetEarnings.PayrollMonth 
                          where PRoll_EmployeeNetEarnings.PayrollMonth " + From_Date + " and PRoll_EmployeeNetEarnings.PayrollMonth " + From_Date;

            DataGridDAL ObjDataGridDAL = new DataGridDAL();
            DataTable dtAllRecord = ObjDataGridDAL.getDataGridRecordsWithSQL(sql, "");


            // Distinct employee codes decide the output rows, so an employee appears once however
            // many months they have.
            DataTable dtEmp = dtAllRecord.DefaultView.ToTable(true, new string[] { "EmployeeCode" });

            Payroll.LWFReturnDataTable myDataSet = new Payroll.LWFReturnDataTable();

            foreach (DataRow dr in dtEmp.Rows)
            {
                Payroll.LWFReturnRow row = myDataSet.NewLWFReturnRow();
                string EmployeeCode = dr["EmployeeCode"].ToString();
                row.EmployeeCode = EmployeeCode;

                // The match always exists because the code came from this table, so every distinct
                // code yields a row.
                DataRow dr1 = dtAllRecord.Select("EmployeeCode='" + EmployeeCode + "'").FirstOrDefault();
                if (dr1 != null)
                {
                    // Convert.ToDateTime throws on DBNull, so these three date columns must be
                    // filled for every listed employee. Text columns below are mapped to empty
                    // strings instead.
                    row.DOJ = Convert.ToDateTime(dr1["DOJ"]).ToString("dd-MMM-yyyy");
                    row.DOL = Convert.ToDateTime(dr1["DOR"]).ToString("dd-MMM-yyyy");
                    row.DOB = Convert.ToDateTime(dr1["DOB"]).ToString("dd-MMM-yyyy");
                    row.FatherName = dr1["FatherName"] == DBNull.Value ? "" : dr1["FatherName"].ToString();
                    row.AadharNumber = dr1["UIDNo"] == DBNull.Value ? "" : dr1["UIDNo"].ToString();
                    row.ESINo = dr1["ESINo"] == DBNull.Value ? "" : dr1["ESINo"].ToString();
                    row.EmployeeName = dr1["EmployeeName"] == DBNull.Value ? "" : dr1["EmployeeName"].ToString();
                    row.PFNo = dr1["PFNo"] == DBNull.Value ? "" : dr1["PFNo"].ToString();
                    row.Gender = dr1["Gender"] == DBNull.Value ? "" : dr1["Gender"].ToString();
                    row.MobileNo = dr1["ContactNo"] == DBNull.Value ? "" : dr1["ContactNo"].ToString();
                    // The gross wage shown is that of the first matching month only, not a total
                    // over the range.
                    row.GrossWage = Convert.ToDecimal(dr1["GrossTotal"]);

                    DateTime TempFromDate = FromDate;
                    DateTime TempToDate = ToDate;

                    decimal LWFEmployeeContri=0, LWFEmployerContri=0, TotalLWFContri=0;
                    // Steps a month at a time from FromDate while keeping its day of month. For
                    // example, 2024-01-15 to 2024-03-31 checks the 15th of January, February and
                    // March.
                    for (; TempFromDate <= TempToDate; TempFromDate = TempFromDate.AddMonths(1))
                    {
                        DataRow drcurrentRow = dtAllRecord.Select("EmployeeCode='" + EmployeeCode + "' and SalaryMonthYear='" + TempFromDate.ToString("yyy-MM-dd") + "'").FirstOrDefault();
                        if (drcurrentRow != null)
                        {
                            LWFEmployeeContri += Convert.ToDecimal(drcurrentRow["LWFEmployeeContri"]);
                            LWFEmployerContri += Convert.ToDecimal(drcurrentRow["LWFEmployerContri"]);
                            // The total is reassigned on each found month as the running sum of
                            // both shares. If no month matches, all three stay 0.
                            TotalLWFContri = LWFEmployeeContri  + LWFEmployerContri;
                        }
                    }
                    row.EmployeeShare = LWFEmployeeContri;
                    row.EmployerShare = LWFEmployerContri;
                    row.TotalAmount = TotalLWFContri;

                    myDataSet.AddLWFReturnRow(row);
                }
            }

            return myDataSet;
        }

        /// <summary>
        /// Returns one row of personal, statutory-number, bank and address details for each listed
        /// employee that has a department, company, designation and location. The master company
        /// name is repeated on every row.
        /// </summary>
        public Payroll.EmployeeDetailsDataTable Form11_FormF(string EmployeeIds, int Year)
        {
            // Only numeric ids survive, and the cleaned list is inserted straight into the IN
            // clause.
            EmployeeIds = SafeIdList(EmployeeIds);
            string sql1 = "SELECT Employees.EmployeeCode,ifsccode, Employees.EmployeeName, Employees.FatherName,UANNo, Employees.DOJ,ContactNo,ESINo,PFNo,Gender, Employees.DOR, Employees.DOB, Employees.ContactNo, Employees.MaritialStatus, Employees.Email, Employees.UIDNo, Employees.PANNo, Employees.BankAccountNumber, Employees.ResidentialAddress, Employees.PermanentAddress, Employees.Nomenee1, Employees.Nomenee2, Employees.Nomenee1Per, Employees.Nomenee2Per, Designations.DesignationsName, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName FROM            Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Designations ON Employees.Designation = Designations.DesignationId INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.EmployeeId in (" + EmployeeIds + ")";

            DataGridDAL objDataGridDAL = new DataGridDAL();
            DataTable dt1 = objDataGridDAL.getDataGridRecordsWithSQL(sql1, "");
            Payroll.EmployeeDetailsDataTable dt = new Payroll.EmployeeDetailsDataTable();
            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            // The master company name is read once before the loop and copied to every row.
            string MasterCompanyName = objMasterCompanyManagement.GetMasterCompanyDetails().MasterCompanyName;
            foreach (DataRow dr1 in dt1.Rows)
            {
                Payroll.EmployeeDetailsRow dr = dt.NewEmployeeDetailsRow();
                dr.EmployeeCode = dr1["EmployeeCode"].ToString();
                dr.EmployeeName = dr1["EmployeeName"].ToString();
                dr.FatherName = dr1["FatherName"] == DBNull.Value ? "" : dr1["FatherName"].ToString();

                dr.AadharNumber = dr1["UIDNo"] == DBNull.Value ? "" : dr1["UIDNo"].ToString();
                dr.ESINo = dr1["ESINo"] == DBNull.Value ? "" : dr1["ESINo"].ToString();
                dr.PFNo = dr1["PFNo"] == DBNull.Value ? "" : dr1["PFNo"].ToString();
                dr.Gender = dr1["Gender"].ToString();
                dr.MobileNo = dr1["ContactNo"] == DBNull.Value ? "" : dr1["ContactNo"].ToString();

                // These three dates must be non-null for each employee, since Convert.ToDateTime
                // throws on DBNull. They are printed like 05-Mar-2024.
                dr.DOJ = Convert.ToDateTime(dr1["DOJ"]).ToString("dd-MMM-yyyy");
                dr.DOL = Convert.ToDateTime(dr1["DOR"]).ToString("dd-MMM-yyyy");
                dr.DOB = Convert.ToDateTime(dr1["DOB"]).ToString("dd-MMM-yyyy");
                // A missing marital status is shown as Unmarried rather than left blank.
                dr.MaritialStatus = dr1["MaritialStatus"] == DBNull.Value ? "Unmarried" : dr1["MaritialStatus"].ToString();
                dr.Email = dr1["Email"] == DBNull.Value ? "" : dr1["Email"].ToString();
                dr.PANNo = dr1["PANNo"] == DBNull.Value ? "" : dr1["PANNo"].ToString();
                dr.BankAccountNumber = dr1["BankAccountNumber"] == DBNull.Value ? "" : dr1["BankAccountNumber"].ToString();
                dr.IFSCCode = dr1["ifsccode"] == DBNull.Value ? "" : dr1["ifsccode"].ToString();
                dr.UANNo = dr1["UANNo"] == DBNull.Value ? "" : dr1["UANNo"].ToString();
                dr.DepartmentSName = dr1["DepartmentSName"].ToString();
                dr.CompanySName = dr1["CompanySName"].ToString();

                dr.ResidentialAddress = dr1["ResidentialAddress"].ToString();
                dr.PermanentAddress = dr1["PermanentAddress"].ToString();

                dr.MasterCompanyName = MasterCompanyName;


                dt.AddEmployeeDetailsRow(dr);
            }
            return dt;
        }

        /// <summary>
        /// Returns the earned-leave register: for each active listed employee and each salary month
        /// in the financial year, one row per earned-leave entry in that month, or a single row
        /// with blank leave columns when there is none.
        /// </summary>
        public Payroll.EmployeeEarnedLeaveDataTable FormHReportEarned(string EmployeeIds, int Year)
        {
            EmployeeIds = SafeIdList(EmployeeIds);
            string sql1 = "SELECT Employees.EmployeeId,Employees.EmployeeCode, Employees.EmployeeName, Employees.FatherName, Employees.DOJ,ESINo,PFNo,Gender, Employees.DOR, Employees.DOB, Employees.ContactNo, Employees.MaritialStatus, Employees.Email, Employees.UIDNo, Employees.PANNo, Employees.BankAccountNumber, Employees.ResidentialAddress, Employees.PermanentAddress, Employees.Nomenee1, Employees.Nomenee2, Employees.Nomenee1Per, Employees.Nomenee2Per, Designations.DesignationsName, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName FROM            Employees INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Designations ON Employees.Designation = Designations.DesignationId INNER JOIN Locations ON Employees.Location = Locations.LocationId where Employees.RecordStatus=1";

            // Adds the id filter to the active-employee condition, so inactive employees are left
            // out even if their ids are listed.
            sql1 += " and EmployeeId in (" + EmployeeIds + ")";

            DataGridDAL objDataGridDAL = new DataGridDAL();
            DataTable dt1 = objDataGridDAL.getDataGridRecordsWithSQL(sql1, "");
            Payroll.EmployeeEarnedLeaveDataTable dt = new Payroll.EmployeeEarnedLeaveDataTable();
            sql1 = "SELECT LeaveTypeId FROM LeaveTypes WHERE IsEarnedLeave=1";
            // Only one leave type id is used. If several types are flagged as earned leave, the
            // scalar result decides which one applies.
            int LeaveTypeId = SmartOfficePayroll_ExecuteScalarInt(sql1, "");
            string YearBeginDate = CommonFunction.GetFinancialYearBeginDateByYear(Year);
            string YearEndDate = CommonFunction.GetFinancialYearEndDateByYear(Year);

            foreach (DataRow dr1 in dt1.Rows)
            {
                // The salary months come from the present-days rows within the financial year that
                // CommonFunction gives for Year. Each such row produces at least one output row.
                sql1 = "SELECT * FROM PRoll_EmployeeActualPresentDays WHERE EmployeeId=" + dr1["EmployeeId"].ToString() + " AND SalaryMonthYear between '" + YearBeginDate + "' and '" + YearEndDate + "'";
                DataTable dt3 = SmartOfficePayroll_FillDataTable(sql1, "");

                // The credit history is loaded once per employee and filtered in memory for each
                // month below.
                sql1 = "SELECT * FROM EmployeeLeaveCreditHistory WHERE LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + dr1["EmployeeId"].ToString() + " AND CreditedCycle between '" + YearBeginDate + "' and '" + YearEndDate + "'";
                DataTable dt4 = SmartOfficePayroll_FillDataTable(sql1, "");

                foreach (DataRow dr3 in dt3.Rows)
                {
                    string currentFromDate, currentToDate;
                    currentFromDate = (Convert.ToDateTime(dr3["SalaryMonthYear"])).ToString("yyyy-MM-dd");
                    // The month's range runs from the salary month date to one day before the same
                    // date next month, so 2024-04-01 gives 2024-04-30.
                    currentToDate = (Convert.ToDateTime(dr3["SalaryMonthYear"])).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");

                    DataTable dt2 = null;
                    sql1 = "SELECT * FROM EmployeeLeaveEntries WHERE LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + dr1["EmployeeId"].ToString() + " AND LeaveDate between '" + currentFromDate + "' and '" + currentToDate + "'";
                    dt2 = SmartOfficePayroll_FillDataTable(sql1, "");

                    // Leave entries are matched by their start date only, so a leave that starts
                    // in this month but ends in the next is listed under this month.
                    if (dt2.Rows.Count > 0)
                    {
                        foreach (DataRow dr2 in dt2.Rows)
                        {
                            Payroll.EmployeeEarnedLeaveRow dr = dt.NewEmployeeEarnedLeaveRow();
                            dr.EmployeeCode = dr1["EmployeeCode"].ToString();
                            dr.EmployeeName = dr1["EmployeeName"].ToString();
                            dr.FatherName = dr1["FatherName"].ToString();
                            dr.DOJ = Convert.ToDateTime(dr1["DOJ"]).ToString("dd/MM/yyyy");
                            dr.ResidentalAddress = dr1["ResidentialAddress"].ToString();
                            dr.FromDate = currentFromDate;
                            dr.ToDate = currentToDate;
                            dr.PayDays = dr3["PresentDays"].ToString();
                            decimal SalaryCalendarDays = Convert.ToDecimal(dr3["SalaryCalendarDays"]);
                            decimal PresentDays = Convert.ToDecimal(dr3["PresentDays"]);
                            // The first credit whose CreditedCycle falls in the month supplies
                            // LeaveEarned. With no credit the field is left unset.
                            DataRow dr4Result = dt4.Select("CreditedCycle>='" + currentFromDate + "' AND CreditedCycle<='" + currentToDate + "'").FirstOrDefault();
                            if (dr4Result != null)
                                dr.LeaveEarned = dr4Result["Credited"].ToString();

                            dr.LA_FromDate = Convert.ToDateTime(dr2["LeaveDate"]).ToString("dd-MMM-yyyy");
                            dr.LA_Todate = Convert.ToDateTime(dr2["ToDate"]).ToString("dd-MMM-yyyy");
                            // Adding one counts both ends of the leave, so a 2-day difference from
                            // the 4th to the 6th gives 3 days.
                            dr.LA_Days = (CommonFunction.DateDiff_int(DateInterval.Day, Convert.ToDateTime(dr2["LeaveDate"]).Date, Convert.ToDateTime(dr2["ToDate"]).Date) + 1).ToString();
                            dt.AddEmployeeEarnedLeaveRow(dr);
                        }
                    }
                    else
                    {
                        // With no leave in the month, a row is still written so that pay days and
                        // any credit appear, and the leave-availed fields are set to empty
                        // strings.
                        Payroll.EmployeeEarnedLeaveRow dr = dt.NewEmployeeEarnedLeaveRow();
                        dr.EmployeeCode = dr1["EmployeeCode"].ToString();
                        dr.EmployeeName = dr1["EmployeeName"].ToString();
                        dr.FatherName = dr1["FatherName"].ToString();
                        dr.DOJ = Convert.ToDateTime(dr1["DOJ"]).ToString("dd/MM/yyyy");
                        dr.ResidentalAddress = dr1["ResidentialAddress"].ToString();
                        dr.FromDate = currentFromDate;
                        dr.ToDate = currentToDate;
                        dr.PayDays = dr3["PresentDays"].ToString();
                        DataRow dr4Result = dt4.Select("CreditedCycle>='" + currentFromDate + "' AND CreditedCycle<='" + currentToDate + "'").FirstOrDefault();
                        if (dr4Result != null)
                            dr.LeaveEarned = dr4Result["Credited"].ToString();

                        dr.LA_FromDate = "";
                        dr.LA_Todate = "";
                        dr.LA_Days = "";
                        dt.AddEmployeeEarnedLeaveRow(dr);
                    }
                }
            }

            return dt;
        }
     
        /// <summary>
        /// Returns exactly one row: master company and contact details, employee counts by gender,
        /// resignations, working days and salary totals for the given range. The employee-based
        /// figures are limited to the listed active employees, while NoOfDayCompanyWorked reads
        /// only PRoll_Month.
        /// </summary>
        public Payroll.FormUDataTable FormUReportDataTable(string EmployeeIds, string FinancialYearBeginMonth, string FinancialYearEndMonth)
        {
            EmployeeIds = SafeIdList(EmployeeIds);
            FinancialYearBeginMonth = EscapeSqlValue(FinancialYearBeginMonth);
            FinancialYearEndMonth = EscapeSqlValue(FinancialYearEndMonth);
            Payroll.FormUDataTable dt = new Payroll.FormUDataTable();
            Payroll.FormURow dr = dt.NewFormURow();
            string sql = "SELECT * FROM Proll_Mastercompany";
            DataTable dt1 = SmartOfficePayroll_FillDataTable(sql, "");
            // Reads the first row of Proll_Mastercompany, so the table must hold at least one row
            // or Rows[0] throws.
            DataRow dr1 = dt1.Rows[0];
            dr.MasterCompanyName = dr1["MasterCompanyName"] == DBNull.Value ? "" : dr1["MasterCompanyName"].ToString();
            dr.MasterCompanyAddress = dr1["MasterCompanyAddress"] == DBNull.Value ? "" : dr1["MasterCompanyAddress"].ToString();
            dr.Email = dr1["Email"] == DBNull.Value ? "" : dr1["Email"].ToString();
            dr.ResponsiblePerosnName = dr1["ResponsiblePerosnName"] == DBNull.Value ? "" : dr1["ResponsiblePerosnName"].ToString();
            dr.ResPersonDesignation = dr1["ResPersonDesignation"] == DBNull.Value ? "" : dr1["ResPersonDesignation"].ToString();
            dr.ResPersonAddress = dr1["ResPersonAddress"] == DBNull.Value ? "" : dr1["ResPersonAddress"].ToString();
            dr.ResPersonEmail = dr1["ResPersonEmail"] == DBNull.Value ? "" : dr1["ResPersonEmail"].ToString();
            dr.ResPersonMobileNumber = dr1["ResPersonMobileNumber"] == DBNull.Value ? "" : dr1["ResPersonMobileNumber"].ToString();
            dr.ManagerDesignation = dr1["ManagerDesignation"] == DBNull.Value ? "" : dr1["ManagerDesignation"].ToString();
            dr.ManagerAddress = dr1["ManagerAddress"] == DBNull.Value ? "" : dr1["ManagerAddress"].ToString();
            dr.ManagerEmail = dr1["ManagerEmail"] == DBNull.Value ? "" : dr1["ManagerEmail"].ToString();
            dr.ManagerMobileNumber = dr1["ManagerMobileNumber"] == DBNull.Value ? "" : dr1["ManagerMobileNumber"].ToString();
            dr.ManagerName = dr1["ManagerName"] == DBNull.Value ? "" : dr1["ManagerName"].ToString();


            // The counts include only active listed employees whose DOR is on or after the range
            // start. Anyone whose DOR is NULL fails this comparison in SQL and is not counted.
            sql = "SELECT count(*) FROM Employees where DOR>='" + FinancialYearBeginMonth + "' and RecordStatus=1 and Gender='Female'  and EmployeeId in (" + EmployeeIds + ")";
            int FeMaleEmpolyeeCount = SmartOfficePayroll_ExecuteScalarInt(sql, "");

            sql = "SELECT count(*) FROM Employees where DOR>='" + FinancialYearBeginMonth + "' and RecordStatus=1 and Gender='Male' and EmployeeId in (" + EmployeeIds + ")";
            int MaleEmpolyeeCount = SmartOfficePayroll_ExecuteScalarInt(sql, "");

            // Counts listed active employees whose DOR falls inside the range, whatever their
            // gender.
            sql = "SELECT count(*) FROM Employees where DOR between '" + FinancialYearBeginMonth + "' and '" + FinancialYearEndMonth + "' and RecordStatus=1 and EmployeeId in (" + EmployeeIds + ")";
            int ResignedEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(sql, "");

            dr.ResignedEmployeeCount = ResignedEmployeeCount.ToString();
            dr.MenCount = MaleEmpolyeeCount.ToString();
            dr.FemaleCount = FeMaleEmpolyeeCount.ToString();


            // Sums the calendar days recorded for every payroll month in the range.
            sql = "SELECT sum(SalaryCalendayDays) FROM PRoll_Month where PayrollMonth between '" + FinancialYearBeginMonth + "' and '" + FinancialYearEndMonth + "'";
            int NoOfDayCompanyWorked = SmartOfficePayroll_ExecuteScalarInt(sql, "");
            dr.NoOfDayCompanyWorked = NoOfDayCompanyWorked.ToString();
            // FOR XML PATH('') joins the matching ids into one string with a leading comma, for
            // example ",12,15". The same DOR and gender filter as the count above decides which
            // ids are included.
            sql = "select (select ','+cast(EmployeeId as varchar(50)) from employees where DOR>='" + FinancialYearBeginMonth + "' and RecordStatus=1 and Gender='Female'  and EmployeeId in (" + EmployeeIds + ") FOR XML PATH('')) as a ";
            string FeMaleEmployeeCode = SmartOfficePayroll_ExecuteScalarString(sql, "");

            sql = "select (select ','+cast(EmployeeId as varchar(50)) from employees where DOR>='" + FinancialYearBeginMonth + "' and RecordStatus=1 and Gender='Male'  and EmployeeId in (" + EmployeeIds + ") FOR XML PATH('')) as a ";
            string MaleEmployeeCode = SmartOfficePayroll_ExecuteScalarString(sql, "");

            // Putting 0 in front turns ",12,15" into "0,12,15", and an empty or null result into
            // just "0", so the IN list is valid in every case.
            sql = "select sum(SalaryPayDays) from PRoll_EmployeeActualPresentDays where employeeid in (0" + MaleEmployeeCode + ") and  SalaryMonthYear between '" + FinancialYearBeginMonth + "' and '" + FinancialYearEndMonth + "'";
            decimal MaleactualPresentDays = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
            dr.NoOfMenDaysWorked = MaleactualPresentDays.ToString();
            sql = "select sum(SalaryPayDays) from PRoll_EmployeeActualPresentDays where employeeid in (0" + FeMaleEmployeeCode + ") and  SalaryMonthYear between '" + FinancialYearBeginMonth + "' and '" + FinancialYearEndMonth + "'";
            decimal FeMaleactualPresentDays = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
            dr.NoOfWomenDaysWorked = FeMaleactualPresentDays.ToString();

            // The salary totals sum GrossTotal over the same gender id lists and the same range,
            // using PayrollMonth.
            sql = "select sum(GrossTotal) from PRoll_EmployeeNetEarnings where employeeid in (0" + MaleEmployeeCode + ") and  PayrollMonth between '" + FinancialYearBeginMonth + "' and '" + FinancialYearEndMonth + "'";
            decimal TotalAmountOfSalaryForMen = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
            dr.TotalamountOfSalaryForMen = TotalAmountOfSalaryForMen.ToString();
            sql = "select sum(GrossTotal) from PRoll_EmployeeNetEarnings where employeeid in (0" + FeMaleEmployeeCode + ") and  PayrollMonth between '" + FinancialYearBeginMonth + "' and '" + FinancialYearEndMonth + "'";
            decimal TotalAmountOfSalaryForWomen = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");
            dr.TotalamountOfSalaryForWomen = TotalAmountOfSalaryForWomen.ToString();

            dt.AddFormURow(dr);
            return dt;

        }

        /// <summary>
        /// Returns a comma-separated list of just the entries that parse as whole numbers.
        /// Surrounding spaces and single quotes are removed first, and each number is written back
        /// in plain form.
        /// </summary>
        private static string SafeIdList(string ids)
        {
            // A null or empty input is returned unchanged rather than becoming an empty list.
            if (string.IsNullOrEmpty(ids))
                return ids;
            List<string> safeIds = new List<string>();
            foreach (string id in ids.Split(','))
            {
                long value;
                // Trim runs before Trim('\''), so " '15' " becomes 15. Entries like abc or 1.5 are
                // dropped, and 007 is written back as 7.
                if (long.TryParse(id.Trim().Trim('\''), out value))
                    safeIds.Add(value.ToString());
            }
            // When no entry parses, the result is an empty string.
            return string.Join(",", safeIds);
        }

    }
}

/*
 * Builds payroll register tables for selected employees: overtime by day (Form 9), a company-wide
 * yearly bonus summary (Form D), monthly fines (Form I), a per-employee yearly bonus register
 * (Form C), and a month-by-month pay-days or present-days grid. Each report method reads rows
 * through DataGridDAL or the scalar helpers, using SQL text with dates wrapped in # delimiters. It
 * then fills one typed Payroll table and returns it as the only element of a list. Comma-separated
 * employee ids are passed through ToNumericIdList before most IN clauses.
 * ConvertMinuteToProperFormat turns overtime minutes into hours:minutes text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Security.Cryptography;
using TorroTec.Models;
using TorroTec.DataAccessLayer;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        #region Form 9
        /// <summary>
        /// Finds the payroll period for SalaryMonthYear and loads attendance for that period once.
        /// For each listed employee it walks every day of the period and adds a row only for days
        /// whose OverTime value is above zero.
        /// </summary>
        public List<DataTable> Form9Report_Click(string EmployeesIds, string SalaryMonthYear)
        {
            List<DataTable> BindingReport = new List<DataTable>();
            String sCmd, sJoin;
            PRoll_MonthManagement objcls_PRoll_Month = new PRoll_MonthManagement();
            ralroNor.Data_Access_Layler.DataGridDAL objcls_DataGrid = new ralroNor.Data_Access_Layler.DataGridDAL();

            // The payroll period's begin and end dates, not the calendar month, bound both the
            // attendance query and the day loop below.
            TorroTec.Models.PRoll_Month ObjPRoll_Month = objcls_PRoll_Month.GetPRoll_MonthDetailsByMonth(SalaryMonthYear);

            // This condition, including its ORDER BY, is passed to getDataGridRecords together
            // with the same period bounds as separate arguments.
            sCmd = "Employees.EmployeeId in(" + ToNumericIdList(EmployeesIds) + ") and AttendanceDate between #" + ObjPRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd") + "# and #" + ObjPRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd") + " # order by AttendanceLogs.EmployeeId,AttendanceDate";
            DataTable dtAttendance = objcls_DataGrid.getDataGridRecords("AttendanceLogs", sCmd, ObjPRoll_Month.PayrollBeginDate.ToString("yyyy-MM-dd"), ObjPRoll_Month.PayrollEndDate.ToString("yyyy-MM-dd"), "");

            Payroll.Form9OverTimeDataTable dtDataTable = new Payroll.Form9OverTimeDataTable();

            #region INfos

            // A single company-level setting that picks which earning head holds each employee's
            // overtime amount.
            sCmd = @"select OverTimeSalaryHeadId from proll_mastercompany";
            int iOverTimeSalaryHeadId = SmartOfficePayroll_ExecuteScalarInt(sCmd, "");
            // Ids come from the raw split rather than from ToNumericIdList, so a repeated id is
            // processed twice and produces duplicate rows.
            foreach (var strEmployeeId in EmployeesIds.Split(','))
            {
                DateTime dFromDate, dToDate;
                // Date drops any time part, so the inclusive loop compares whole days.
                dFromDate = ObjPRoll_Month.PayrollBeginDate.Date;
                dToDate = ObjPRoll_Month.PayrollEndDate.Date;
                ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();


                ralroNor.ClassObj.Staff ObjRow = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(strEmployeeId));

                ralroNor.Data_Access_Layler.CompanyDAL objCompanyDAL = new ralroNor.Data_Access_Layler.CompanyDAL();
                ralroNor.ClassObj.Company ObjCompany = objCompanyDAL.GetCompanyDetails(ObjRow.BranchId);

                sCmd = "select SalaryHeadAmount,EmployeeId from PRoll_EmployeeActualEarningSalaryHeads where SalaryHeadId=" + iOverTimeSalaryHeadId + " and EmployeeId in(" + strEmployeeId + ") and SalaryMonthYear = #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# ";
                DataTable dtPRoll_EmployeeActualEarningSalaryHeads = objcls_DataGrid.getDataGridRecordsWithSQL(sCmd, "");

                DataRow drRow;

                // FirstOrDefault yields null when the employee has no overtime earning row for the
                // month.
                drRow = dtPRoll_EmployeeActualEarningSalaryHeads.Select("EmployeeId=" + strEmployeeId).FirstOrDefault();

                decimal rate;
                rate = 0;

                // rate stays 0 when there is no earning row or when the stored amount is null.
                if (drRow != null)
                    rate = drRow["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drRow["SalaryHeadAmount"]);

                // Both ends are inclusive, so a period running from the 1st to the 30th takes 30
                // passes.
                for (DateTime Date = dFromDate; Date <= dToDate; Date = Date.AddDays(1))
                {
                    // Matches the day by comparing AttendanceDate with the 'yyyy-MM-dd' text of
                    // the loop date.
                    DataRow drAttendanceLog = dtAttendance.Select("EmployeeId=" + strEmployeeId + " and AttendanceDate='" + Date.ToString("yyyy-MM-dd") + "'").FirstOrDefault();

                    if (drAttendanceLog != null)
                    {
                        // OverTime is treated as minutes: a value of 150 is written as "02:30" by
                        // ConvertMinuteToProperFormat.
                        int iOtTime = Convert.ToInt16(drAttendanceLog["OverTime"]);


                        if (iOtTime > 0)
                        {
                            Payroll.Form9OverTimeRow Row = dtDataTable.NewForm9OverTimeRow();
                            Row.EmployeeId = drAttendanceLog["EmployeeId"].ToString();
                            Row.EmployeeCode = ObjRow.StaffCode;
                            Row.EmployeeName = ObjRow.StaffName;
                            Row.FatherName = ObjRow.FatherName;
                            Row.Designation = ObjRow.Designation;
                            Row.OverTimeDate = Date.ToString("dd-MMM-yyyy");
                            Row.OverTimeHours = ConvertMinuteToProperFormat(iOtTime);
                            // The normal and overtime rate columns and the piece-rate columns are
                            // left blank on this form.
                            Row.NormalRatePerHour = "";
                            Row.OverTimeRatePerHour = "";
                            Row.NormalPieceRate = "";
                            Row.OverTimePieceRate = "";
                            // The month's whole overtime amount is repeated on every overtime-day
                            // row, not split across the days.
                            Row.TotalOT = rate.ToString();
                            // The payment date is shown as one month after SalaryMonthYear. A
                            // first-of-month value gives the first of the following month.
                            Row.DateOfPayment = Convert.ToDateTime(SalaryMonthYear).AddMonths(1).ToString("dd-MMM-yyyy");
                            Row.NameAndAddressCompany = ObjCompany.BranchShortName + Environment.NewLine + ObjCompany.BranchAddress;
                            Row.MonthYear = Convert.ToDateTime(SalaryMonthYear).ToString("MMM/yyyy");

                            Row.Gender = ObjRow.Gender;

                            dtDataTable.AddForm9OverTimeRow(Row);
                        }
                    }
                }
            }

            #endregion


            BindingReport.Add(dtDataTable);
            return BindingReport;
        }

        #endregion



        #region FormD
        /// <summary>
        /// Sums every bonus earning row dated within the financial year and reports one summary
        /// row, alongside a count of currently active employees.
        /// </summary>
        public List<DataTable> FormDReport_Click(string EmployeesIds, string FinancialYear)
        {
            List<DataTable> BindingReport = new List<DataTable>();
            // These date strings go directly between # delimiters, so their format must be one the
            // query engine accepts.
            string FromDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
            string ToDate = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);
            ralroNor.Data_Access_Layler.DataGridDAL objcls_DataGrid = new ralroNor.Data_Access_Layler.DataGridDAL();


            // IsBonus=1 restricts the sum to additional earnings marked as bonus. The join brings
            // in each earning's name.
            string strbonusQuery = @"SELECT        PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_ActualEmployeeAdditionalEarning.EmployeeId, PRoll_AdditionalEarning.AdditionalEarningName, PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId FROM            PRoll_ActualEmployeeAdditionalEarning INNER JOIN
                 PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId " +
                " where IsBonus=1 and SalaryMonthYear between #" + FromDate + "# and #" + ToDate + "#";


            DataTable dtBonus = objcls_DataGrid.getDataGridRecordsWithSQL(strbonusQuery, "");

            Payroll.AnnualBonusFormDDataTable dtDataTable = new Payroll.AnnualBonusFormDDataTable();
            // Only this one row is ever added, so the Form D table always has exactly one row.
            Payroll.AnnualBonusFormDRow Row = dtDataTable.NewAnnualBonusFormDRow();

            string strFinancialYearEndDate = Convert.ToDateTime(ToDate).ToString("dd MMMM, yyyy");
            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            TorroTec.Models.MasterCompany ObjMasterCompanyDetails = objMasterCompanyManagement.GetMasterCompanyDetails();
            string CompanyAddress = ObjMasterCompanyDetails.MasterCompanyName + Environment.NewLine + ObjMasterCompanyDetails.MasterCompanyAddress;

            // Counts employees who are active and working now, not as of the financial year being
            // reported.
            strbonusQuery = "SELECT count(*) from Employees where RecordStatus=1 and Status='Working' ";
            int iTotalEmployeesCount = SmartOfficePayroll_ExecuteScalarInt(strbonusQuery, "");
            decimal iTotalAmount = 0;
            // Adds every bonus row's amount. For example, rows of 500 and 700 give a total of
            // 1200.
            foreach (DataRow drRow in dtBonus.Rows)
            {
                iTotalAmount += Convert.ToDecimal(drRow["Amount"]);
            }

            Row.NatureOfIndustry = "";
            Row.TotalNumberOfEmployees = iTotalEmployeesCount.ToString();
            Row.TotalAmountPayable = iTotalAmount.ToString();
            // This counts bonus rows, not distinct employees, so an employee with two bonus
            // entries adds two.
            Row.NumberOfAvailBonus = dtBonus.Rows.Count.ToString();
            Row.PercentageOfBonus = "";
            // The same total fills both the payable and the bonus-amount fields.
            Row.TotalAmountOfBonus = iTotalAmount.ToString();
            Row.PaymentDate = "";
            Row.YearEnding = strFinancialYearEndDate;
            Row.CompanyNameAndAddress = ObjMasterCompanyDetails.MasterCompanyName + "," + ObjMasterCompanyDetails.MasterCompanyAddress;
            Row.CompanyName = ObjMasterCompanyDetails.MasterCompanyName;

            dtDataTable.AddAnnualBonusFormDRow(Row);


            BindingReport.Add(dtDataTable);
            return BindingReport;
        }

        #endregion



        #region FormI
        /// <summary>
        /// Emits one row per fine deduction recorded for SalaryMonthYear for the listed employees.
        /// Each row adds the gross salary in force for that month.
        /// </summary>
        public List<DataTable> FormIReport_Click(string EmployeesIds, string SalaryMonthYear)
        {
            List<DataTable> BindingReport = new List<DataTable>();


            string FromDate = CommonFunction.GetFinancialYearBeginDate(SalaryMonthYear);
            string ToDate = CommonFunction.GetFinancialYearEndDate(SalaryMonthYear);

            ralroNor.Data_Access_Layler.DataGridDAL objcls_DataGrid = new ralroNor.Data_Access_Layler.DataGridDAL();



            // The inner joins keep only deductions marked IsFine whose employee and department
            // both exist. SalaryMonthYear must equal the month date exactly.
            string strFineQuery = @"SELECT Employees.EmployeeName, Employees.EmployeeCode, Employees.EmployeeId,
         Employees.FatherName, Employees.Gender, Departments.DepartmentSName, 
         PRoll_AdditionalDeductions.IsFine, PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear, 
         PRoll_ActualEmployeeAdditionalDeduction.Amount
         FROM ((PRoll_AdditionalDeductions INNER JOIN
         PRoll_ActualEmployeeAdditionalDeduction ON PRoll_AdditionalDeductions.AdditionalDeductionId = PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId) INNER JOIN
         Employees ON PRoll_ActualEmployeeAdditionalDeduction.EmployeeId = Employees.EmployeeId) INNER JOIN"
               + " Departments ON Employees.DepartmentId = Departments.DepartmentId "
               + " where IsFine=1 and SalaryMonthYear = #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#"
               + " and Employees.EmployeeId in (" + ToNumericIdList(EmployeesIds) + ")";

            DataTable dtFine = objcls_DataGrid.getDataGridRecordsWithSQL(strFineQuery, "");


            Payroll.FormIFineDataTable dtDataTable = new Payroll.FormIFineDataTable();

            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            TorroTec.Models.MasterCompany ObjMasterCompanyDetails = objMasterCompanyManagement.GetMasterCompanyDetails();

            String CompanyName = ObjMasterCompanyDetails.MasterCompanyName;

            foreach (DataRow drFine in dtFine.Rows)
            {
                Payroll.FormIFineRow Row = dtDataTable.NewFormIFineRow();
                string EmployeeId = drFine["EmployeeId"].ToString();
                // Takes the most recent gross salary effective on or before the salary month. With
                // records effective in January and June and a salary month of August, the June
                // figure is used.
                string strGrossSalarQuery = "select top 1 GrossSalary from EmployeesGrossCTC where employeeid=" + EmployeeId + " and EffectiveFrom<=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# order by EffectiveFrom desc";

                decimal GrossSalary = SmartOfficePayroll_ExecuteScalarDecimal(strGrossSalarQuery, "");

                Row.EmployeeCode = drFine["EmployeeCode"].ToString();
                Row.Gender = drFine["Gender"].ToString();
                Row.EmployeeName = drFine["EmployeeName"].ToString();
                Row.FatherName = drFine["FatherName"].ToString();
                Row.CompanyName = CompanyName;
                Row.Department = drFine["DepartmentSName"].ToString();
                // The realised date is the salary month itself. The imposed date and the cause are
                // left blank.
                Row.DateFineRealised = Convert.ToDateTime(SalaryMonthYear).ToString("dd-MMM-yyyy");
                Row.DateOnFineImposed = "";
                Row.WorkedMenCausedOnFine = "";
                Row.GrossSalary = GrossSalary.ToString();
                Row.FineAmount = drFine["Amount"].ToString();
                dtDataTable.AddFormIFineRow(Row);

            }


            BindingReport.Add(dtDataTable);
            return BindingReport;
        }
        #endregion

        #region FormC
        /// <summary>
        /// Produces one row per employee who has at least one bonus earning in the financial year.
        /// Each row gives that employee's total bonus, pay days and net earnings for the year.
        /// </summary>
        public List<DataTable> FormCReport_Click(string EmployeesIds, string FinancialYear)
        {
            List<DataTable> BindingReport = new List<DataTable>();


            string strFinancialYearBeginDate = CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
            string strFinancialYearEndDate = CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);

            ralroNor.Data_Access_Layler.DataGridDAL objcls_DataGrid = new ralroNor.Data_Access_Layler.DataGridDAL();

            // Cleaned once and reused in all three queries so their employee filters match.
            string strEmployeeIdList = ToNumericIdList(EmployeesIds);

            string strbonusQuery = @"SELECT PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear,PRoll_ActualEmployeeAdditionalEarning.Amount, PRoll_ActualEmployeeAdditionalEarning.EmployeeId, PRoll_AdditionalEarning.AdditionalEarningName, PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId,
       Employees.EmployeeName, Employees.EmployeeCode,
         Employees.Gender, Employees.Designation, Employees.FatherName
         FROM (PRoll_ActualEmployeeAdditionalEarning INNER JOIN
         PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId) INNER JOIN
         Employees ON PRoll_ActualEmployeeAdditionalEarning.EmployeeId = Employees.EmployeeId "

                        + " where IsBonus=1 and SalaryMonthYear between #" + strFinancialYearBeginDate + "# and #" + strFinancialYearEndDate + "# and Employees.EmployeeId in (" + strEmployeeIdList + ")";


            DataTable dtBonus = objcls_DataGrid.getDataGridRecordsWithSQL(strbonusQuery, "");


            // DefaultView.ToTable with distinct set to true yields each EmployeeId once, which
            // drives one output row per employee.
            DataTable dtBonusEmpId = dtBonus.DefaultView.ToTable(true, new string[] { "EmployeeId" });






            // Pay days for every month in the year, summed per employee later into
            // NoOfDaysWorkedInYear.
            string strPayDaysQuery = @"SELECT        PRoll_EmployeeActualPresentDays.EmployeeId, PRoll_EmployeeActualPresentDays.SalaryPayDays FROM            PRoll_EmployeeActualPresentDays " +
             " where SalaryMonthYear between #" + strFinancialYearBeginDate + "# and #" + strFinancialYearEndDate + "# and EmployeeId in (" + strEmployeeIdList + ")";


            DataTable dtPayDays = objcls_DataGrid.getDataGridRecordsWithSQL(strPayDaysQuery, "");

            // The NetEarning column of these rows is summed per employee into TotalSalaryForYear.
            string strGrossSalaryQuery = @"SELECT * FROM proll_EmployeeNetEarnings" +
                                        "  where PayrollMonth between #" + strFinancialYearBeginDate + "# and #" + strFinancialYearEndDate + "# and EmployeeId in (" + strEmployeeIdList + ")";
            DataTable dtGrossSalary = objcls_DataGrid.getDataGridRecordsWithSQL(strGrossSalaryQuery, "");

            Payroll.FormCBonusDataTable dtDataTable = new Payroll.FormCBonusDataTable();

            string FinancialYearEndDate = Convert.ToDateTime(strFinancialYearEndDate).ToString("dd MMMM, yyyy");

            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            TorroTec.Models.MasterCompany ObjMasterCompanyDetails = objMasterCompanyManagement.GetMasterCompanyDetails();

            string CompanyAddress = ObjMasterCompanyDetails.MasterCompanyName + System.Environment.NewLine + ObjMasterCompanyDetails.MasterCompanyAddress;

            foreach (DataRow drRow in dtBonusEmpId.Rows)
            {
                Payroll.FormCBonusRow Row = dtDataTable.NewFormCBonusRow();

                string EmployeeId = drRow["EmployeeId"].ToString();
                // Despite its name, this array holds the employee's bonus rows. It always has at
                // least one entry because the id came from dtBonus, so index 0 exists.
                DataRow[] drPayDays = dtBonus.Select("EmployeeId='" + EmployeeId + "'");
                DataRow[] drActualPayDaysRow = dtPayDays.Select("EmployeeId='" + EmployeeId + "'");
                DataRow[] drGrossSalaryRow = dtGrossSalary.Select("EmployeeId='" + EmployeeId + "'");

                string EmployeeCode = drPayDays[0]["EmployeeCode"].ToString();
                string EmployeeName = drPayDays[0]["EmployeeName"].ToString();
                string FatherName = drPayDays[0]["FatherName"].ToString();
                string Gender = drPayDays[0]["Gender"].ToString();
                string Designation = drPayDays[0]["Designation"].ToString();
                // The paid date is the SalaryMonthYear of whichever bonus row comes first, as its
                // default ToString text.
                string PaidDate = drPayDays[0]["SalaryMonthYear"].ToString();

                Row.EmployeeCode = EmployeeCode;
                Row.EmployeeName = EmployeeName;
                Row.FatherName = FatherName;
                Row.Gender = Gender;
                Row.Designation = Designation;
                Row.BonusPaidDate = PaidDate;

                // The working-days and tax-deducted columns are written blank.
                string NoOfWorkingDaysInYear = "";
                string TotalTaxDeducted = "" ;
                decimal TotalDaysWorkedInyear = 0, TotalSalaryforYear=0;
                decimal TotalBonus = 0;

                // Two bonus rows of 500 and 700 give a TotalBonus of 1200. An employee with no
                // pay-day or earnings rows gets 0 in those totals.
                foreach (DataRow drBon in drPayDays)
                    TotalBonus += Convert.ToDecimal(drBon["Amount"]);
                foreach (DataRow drPayDay in drActualPayDaysRow)
                    TotalDaysWorkedInyear += Convert.ToDecimal(drPayDay["SalaryPayDays"]);
                foreach (DataRow drGrossRow in drGrossSalaryRow)
                    TotalSalaryforYear += Convert.ToDecimal(drGrossRow["NetEarning"]);


                Row.YearEnding = FinancialYearEndDate;
                Row.CompanyName = CompanyAddress;
                Row.TotalBonusPaid = TotalBonus.ToString();
                Row.NoOfDaysWorkedInYear = TotalDaysWorkedInyear.ToString();
                Row.TotalSalaryForYear = TotalSalaryforYear.ToString();
                Row.NoOfWorkingDaysInYear = NoOfWorkingDaysInYear;
                Row.TotalTaxDeducted = TotalTaxDeducted;
                dtDataTable.AddFormCBonusRow(Row);

            }


            BindingReport.Add(dtDataTable);
            return BindingReport;
        }
        #endregion



        #region Function

        /// <summary>
        /// Formats a minute count as hours:minutes, each part padded to at least two digits. For
        /// example, 125 gives "02:05", 45 gives "00:45" and 7 gives "00:07".
        /// </summary>
        public string ConvertMinuteToProperFormat(double minuteInDouble)
        {

            string FormattedTime;

            // Convert.ToInt64 rounds a fractional input to the nearest whole minute, with halves
            // going to the even number.
            Int64 minute = Convert.ToInt64(minuteInDouble);
            if (minute >= 60)
            {
                // Integer division gives the hours, and minute minus hours*60 gives the remainder.
                // PadLeft only widens, so 6000 minutes gives "100:00".
                FormattedTime = (minute / 60).ToString().PadLeft(2, '0') + ":" + (minute - (minute / 60 * 60)).ToString().PadLeft(2, '0');
            }
            else
            {
                if (minute < 10)
                {
                    FormattedTime = "00:0" + minute.ToString();
                }
                else
                {
                    FormattedTime = "00:" + minute.ToString();
                }
            }

            return FormattedTime;
        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as long after trimming, and rewrites
        /// them in plain form. For example, " 12, x,007" becomes "12,7". Null or empty input gives
        /// "".
        /// </summary>
        private static string ToNumericIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
                return "";

            List<string> validIds = new List<string>();
            foreach (string id in ids.Split(','))
            {
                long value;
                // Re-emitting the parsed value means only digits, with an optional sign, reach the
                // SQL text.
                if (long.TryParse(id.Trim(), out value))
                    validIds.Add(value.ToString());
            }
            return string.Join(",", validIds);
        }

        #endregion



        ///////For Payroll Form

        #region PayandDaysReport
        public List<DataTable> PayandPresentDayReport_Click(DataTable objPayandPresentDayDataSet, DateTime FromMonth, DateTime ToMonth, string Type)
        {
            // Turns a dataset of per-employee monthly rows into one row per employee. The row has
            // a MonthN name/value column pair for each month from FromMonth to ToMonth, plus their
            // total.
            List<DataTable> BindingReport = new List<DataTable>();

            DataTable dtPayandPresentDayDataSet = objPayandPresentDayDataSet;
            Payroll.EmployeePayDaysDataTable dtDataTable = new Payroll.EmployeePayDaysDataTable();

            // Distinct employee ids from the input decide which output rows are built.
            DataTable dtEmp = dtPayandPresentDayDataSet.DefaultView.ToTable(true, new string[] { "EmployeeId" });


            foreach (DataRow drEmp in dtEmp.Rows)
            {
                Payroll.EmployeePayDaysRow dr = dtDataTable.NewEmployeePayDaysRow();
                int iCounter = 0;
                DateTime dFromMonth;
                DateTime dTomonth;
                string EmployeeId = drEmp["EmployeeId"].ToString();

                EmployeeManagement objEmpManagement = new EmployeeManagement();
                // Code and name come from the employee record. Convert.ToInt32 requires the id to
                // fit in an int.
                Employee objEmployee = objEmpManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

                // Reset for each employee because the month loop below advances dFromMonth.
                dFromMonth = FromMonth;
                dTomonth = ToMonth;

                dr.EmployeeCode = objEmployee.EmployeeCode;
                dr.EmployeeName = objEmployee.EmployeeName;

                dr.ReportType = Type;
                decimal Total = 0;
                // iCounter numbers the months from 1, so April to March fills Month1 to Month12.
                // The typed table must define MonthNName and MonthNVal for every month in the
                // range.
                for (; dFromMonth <= dTomonth; dFromMonth = dFromMonth.AddMonths(1))
                {
                    iCounter += 1;

                    // Matches SalaryMonthYear as 'yyyy-MM-dd' text. AddMonths keeps the day of
                    // FromMonth, so FromMonth must fall on the same day of the month as the stored
                    // values.
                    DataRow drEmpPDay = dtPayandPresentDayDataSet.Select("EmployeeId=" + EmployeeId + " and SalaryMonthYear='" + dFromMonth.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                    if (drEmpPDay != null)
                    {
                        dr["Month" + iCounter.ToString() + "Name"] = dFromMonth.ToString("MMM-yyyy");
                        // "PayDays" selects SalaryPayDays. Any other Type value reads PresentDays.
                        if (Type == "PayDays")
                        {
                            dr["Month" + iCounter.ToString() + "Val"] = drEmpPDay["SalaryPayDays"].ToString();
                            Total += Convert.ToDecimal(drEmpPDay["SalaryPayDays"].ToString());
                        }
                        else
                        {
                            dr["Month" + iCounter.ToString() + "Val"] = drEmpPDay["PresentDays"].ToString();
                            Total += Convert.ToDecimal(drEmpPDay["PresentDays"].ToString());
                        }
                    }
                    else
                    {
                        dr["Month" + iCounter.ToString() + "Name"] = dFromMonth.ToString("MMM-yyyy");
                        // A month with no row still gets its name, but a blank value, and adds
                        // nothing to Total.
                        dr["Month" + iCounter.ToString() + "Val"] = "";
                    }
                }
                dr.Total = Convert.ToString(Total);
                dtDataTable.AddEmployeePayDaysRow(dr);
            }


            BindingReport.Add(dtDataTable);
            return BindingReport;
        }
        #endregion
    }
}

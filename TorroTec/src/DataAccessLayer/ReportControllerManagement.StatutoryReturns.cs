/*
 * Builds statutory payroll reports: a settlement payout CSV, yearly PF, PT and ESI month-by-month
 * grids, ESI challan and supplementary challan tables, gratuity and advance listings, and an
 * advance summary for one employee. Most methods take a DataSet that the caller has already filled
 * and rely on its tables being in fixed positions. Other methods fetch their own data through
 * RepotManagement, a scalar query, or TDSBreakUpReport. The yearly reports all follow the same
 * steps: reduce the rows to one per EmployeeId, take identity fields from the employee's first
 * row, then fill month-named columns while stepping one month at a time through the financial
 * year. Every method keeps its state in locals, so calls have no required order.
 */
using NCalc;
using TorroTec;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {

        /// <summary>
        /// Returns a StringBuilder holding CSV text: one header line, then one line per settlement
        /// record that GetEmployeeSettlementPayoutStatement returns for the given month. Earnings
        /// and deductions are summed per record and the net is derived from those sums.
        /// </summary>
        public StringBuilder  SettlementPayoutStatement_Click(string drpSalaryMonth)
        {
            // Convert.ToDateTime parses the incoming month text with the current culture, and the
            // result is reformatted as yyyy-MM-dd before the query call; text that cannot be
            // parsed as a date throws FormatException at this point.
            drpSalaryMonth = Convert.ToDateTime(drpSalaryMonth).ToString("yyyy-MM-dd");
            RepotManagement repotobj = new RepotManagement();

            List<EmployeeFinalSettlementDetails> list = repotobj.GetEmployeeSettlementPayoutStatement(drpSalaryMonth);
            string headerLine = "EmployeeName,EmployeeCode,CompanySName,DepartmentSName,ModeOfPayment,FinancialInstitutionName,BankAccountNumber,ChequeNumber,TotalEarning,TotalAdvanceAmount,TotalDeduction,NetEarning";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(headerLine);
            // These three totals are declared outside the loop but are assigned fresh for each
            // record, not added to, so no amount carries over from one employee to the next.
            decimal NetSettlmentAmount = 0;
            decimal total = 0;
            decimal TotalAdvanceAmount = 0;
            foreach (EmployeeFinalSettlementDetails item in list)
            {
                decimal advanceamount = item.PendingAdvance1Amount + item.PendingAdvance2Amount + item.PendingAdvance3Amount;
                decimal deductionamount = item.PendingLoan1Amount + item.PendingLoan2Amount + item.PendingLoan3Amount;
                decimal additionaldeduction = item.AdditionalDeduction1Amount + item.AdditionalDeduction2Amount + item.AdditionalDeduction3Amount;
                // Despite its name, TotalAdvanceAmount holds all nine deductions: three pending
                // advances, three pending loans and three additional deductions.
                TotalAdvanceAmount = deductionamount + advanceamount + additionaldeduction;
                // Gross settlement is the three payroll month amounts, plus gratuity, plus the
                // three leave encashment amounts, plus the expense claim.
                total = item.PayrollMonth1Amount
                                          + item.PayrollMonth2Amount
                                          + item.PayrollMonth3Amount
                                          + item.GratuityAmount
                                          + item.LeaveType1EncashLeavedAmount
                                          + item.LeaveType2EncashLeavedAmount
                                          + item.LeaveType3EncashLeavedAmount
                                          + item.ExpenseClaimAmount;

               // Worked example: payroll 30000+0+0, gratuity 50000, encashments 5000+0+0 and
               // expense claim 1000 give total 86000; advances 2000, loans 10000 and additional
               // deductions 500 give TotalAdvanceAmount 12500; net is 86000 - 12500 = 73500.
               NetSettlmentAmount = total - TotalAdvanceAmount;

                // Column order follows the header: TotalEarning receives total, the
                // TotalAdvanceAmount column receives advanceamount only, TotalDeduction receives
                // the nine-part TotalAdvanceAmount, and NetEarning receives the net. With the
                // numbers above, the row ends in 86000,2000,12500,73500. decimal.ToString uses the
                // current culture's decimal separator.
                string line = item.EmployeeName + ","
                    + item.EmployeeCode + ","
                    + item.CompanySName + ","
                    + item.DepartmentSName + ","
                    + item.ModeOfPayment + ","
                    + item.FinancialInstitutionName + ","
                    + item.BankAccountNumber + ","
                    + item.ChequeNumber + ","                   
                    + total.ToString() + ","
                    + advanceamount.ToString() + ","
                    + TotalAdvanceAmount.ToString() + ","
                    + NetSettlmentAmount.ToString();

                sb.AppendLine(line);
                  
            }
            // If the query returns no records, the builder holds only the header line.
            return  sb;          
       
        }

        /// <summary>
        /// Produces one row per employee, holding identity fields and five PF amounts for each
        /// month in the financial year range. Expects Tables[0] to hold monthly attendance/PF rows
        /// and Tables[1] to hold location history rows with CompanyId and PFGroupId. A drp_PFGroup
        /// value of "0" means no group filter.
        /// </summary>
        public List<DataTable> PFYearlyReport_Click(DataSet objDataSet, string drpFinancialYear, string drp_PFGroup)
        {
            List<DataTable> listDataTable = new List<DataTable>();

            Payroll.PFYearlyReportDataTable objPFYearlyReportDataTable = new Payroll.PFYearlyReportDataTable();
            DataTable dtAttendanceTable = objDataSet.Tables[0];
            DataTable dtLocationHistoryTable = objDataSet.Tables[1];
            DataTable dtDistinctEmployeeTable = new DataTable();


            // CopyToDataTable throws InvalidOperationException when its source has no rows, so the
            // grouping runs only when attendance rows exist; otherwise the empty table makes the
            // loop below run zero times and an empty report table is returned.
            if (dtAttendanceTable.Rows.Count > 0)
            {
                // Groups by EmployeeId and keeps the first row of each group, giving one driving
                // row per employee in the order each employee first appears.
                dtDistinctEmployeeTable = dtAttendanceTable.Select()
                  .GroupBy(objDataRow => objDataRow["EmployeeId"])
                  .Select(x => x.First())
                  .CopyToDataTable();
            }
            // Convert.ToInt16 requires the year text to be a whole number within -32768..32767;
            // anything else throws before any row is built.
            int FinancialYear = Convert.ToInt16(drpFinancialYear);
            DateTime pFromDate, pToDate;

            foreach (DataRow drEmployee in dtDistinctEmployeeTable.Rows)
            {
                // Both bounds are recomputed for each employee because the month loop below
                // advances pFromDate in place, so it would already be past pToDate for the next
                // employee.
                pFromDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(FinancialYear);
                pToDate = CommonFunction.GetFinancialYearEndDate_DateTimeByYear(FinancialYear);
                /* --------- get employee pf history record ------------ */
                DataRow[] drsEmployee = dtAttendanceTable.Select("EmployeeId=" + drEmployee["EmployeeId"] + "");
                
                // Select returns every attendance row for this employee; all identity fields are
                // read from the first of them.
                if (drsEmployee != null && drsEmployee.Length > 0)
                {
                    var drPFYearlyReport = objPFYearlyReportDataTable.NewPFYearlyReportRow();

                    drPFYearlyReport.EmployeeCode = drsEmployee[0]["EmployeeCode"].ToString();
                    drPFYearlyReport.EmployeeName = drsEmployee[0]["EmployeeName"].ToString();
                    drPFYearlyReport.DepartmentSName = drsEmployee[0]["DepartmentSName"].ToString();
                    drPFYearlyReport.Grade = drsEmployee[0]["Grade"].ToString();
                    drPFYearlyReport.Team = drsEmployee[0]["Team"].ToString();
                    drPFYearlyReport.Location = drsEmployee[0]["Location"].ToString();
                    drPFYearlyReport.CategorySName = drsEmployee[0]["CategorySName"].ToString();
                    drPFYearlyReport.EmployementType = drsEmployee[0]["EmployementType"].ToString();
                    drPFYearlyReport.Designation = drsEmployee[0]["Designation"].ToString();
                    drPFYearlyReport.PFNumber = drsEmployee[0]["PFNo"].ToString();

                    // When a group is chosen, the employee is kept only if the second table has a
                    // row matching the employee's CompanyId and the chosen PFGroupId; the match
                    // uses the company, not the employee. On a skip, the new row has not been
                    // added to the table, so it is simply dropped. Both ids must fit in Int16.
                    if (Convert.ToInt16(drp_PFGroup) != 0)
                    {
                        int CompanyId = Convert.ToInt16(drsEmployee[0]["CompanyId"]);
                        int PTGroupId = Convert.ToInt16(drp_PFGroup);
                        var drPFGroupHistory = dtLocationHistoryTable.Select("CompanyId=" + CompanyId + " and PFGroupId=" + PTGroupId + "").FirstOrDefault();
                        if (drPFGroupHistory == null)
                        {
                            continue;
                        }
                    }

                    // Steps one month at a time from the begin date while the date is not past the
                    // end date, filling one set of month columns per step; months with no matching
                    // attendance row keep their default values.
                    while (pFromDate <= pToDate)
                    {
                        // The employee's rows are copied into a new table on every step and
                        // filtered by exact text equality between SalaryMonthYear and the step
                        // date as yyyy-MM-dd, so an attendance row is found only if its stored
                        // date matches the step's day of month.
                        var drAttendance = drsEmployee.CopyToDataTable().Select("SalaryMonthYear='" + pFromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                        if (drAttendance != null)
                        {
                            // Column names are built from the month abbreviation plus a suffix,
                            // for example "Apr" + "EmployerPFGross"; "MMM" uses the current
                            // culture, so its abbreviations must match the typed table's column
                            // names. EmployeePFGross is filled from the PFGrossAmount column.
                            drPFYearlyReport[pFromDate.ToString("MMM") + "EmployerPFGross"] = drAttendance["EmployerPFGross"];
                            drPFYearlyReport[pFromDate.ToString("MMM") + "EmployeePFGross"] = drAttendance["PFGrossAmount"];
                            drPFYearlyReport[pFromDate.ToString("MMM") + "EPFContriEE"] = drAttendance["PF_EmployeePFAmount"];
                            drPFYearlyReport[pFromDate.ToString("MMM") + "EPFContriER"] = drAttendance["PFEmployeerPFAmount"];
                            drPFYearlyReport[pFromDate.ToString("MMM") + "EPSContri"] = drAttendance["PFEmployeerPensionFundAmount"];
                        }
                        pFromDate = pFromDate.AddMonths(1);
                    }
                    // The row is added only after all months are filled, and only for employees
                    // who passed the group filter.
                    objPFYearlyReportDataTable.AddPFYearlyReportRow(drPFYearlyReport);
                }
            }

            // The list always holds exactly one table, which may be empty.
            listDataTable.Add(objPFYearlyReportDataTable);
            return listDataTable;
        }

        /// <summary>
        /// Same flow as the PF yearly report, but it fills two PT amounts per month and filters on
        /// PTGroupId in Tables[1]. Tables[0] must hold monthly attendance/PT rows keyed by
        /// EmployeeId and SalaryMonthYear.
        /// </summary>
        public List<DataTable> PTYearlyReport_Click(DataSet objDataSet, string drPTinancialYear, string drp_PTGroup)
        {
            List<DataTable> listDataTable = new List<DataTable>();

            Payroll.PTYearlyReportDataTable objPTYearlyReportDataTable = new Payroll.PTYearlyReportDataTable();
            DataTable dtAttendanceTable = objDataSet.Tables[0];
            DataTable dtLocationHistoryTable = objDataSet.Tables[1];
            DataTable dtDistinctEmployeeTable = new DataTable();


            // Guard needed because CopyToDataTable throws on an empty sequence; with no rows, the
            // result is one empty table.
            if (dtAttendanceTable.Rows.Count > 0)
            {
                dtDistinctEmployeeTable = dtAttendanceTable.Select()
                  .GroupBy(objDataRow => objDataRow["EmployeeId"])
                  .Select(x => x.First())
                  .CopyToDataTable();
            }
            int FinancialYear = Convert.ToInt16(drPTinancialYear);
            DateTime pFromDate, pToDate;

            foreach (DataRow drEmployee in dtDistinctEmployeeTable.Rows)
            {
                // Reset for each employee because the month loop below moves pFromDate forward.
                pFromDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(FinancialYear);
                pToDate = CommonFunction.GetFinancialYearEndDate_DateTime(FinancialYear);
                /* --------- get employee pt history record ------------ */
                DataRow[] drsEmployee = dtAttendanceTable.Select("EmployeeId=" + drEmployee["EmployeeId"] + "");
                
                if (drsEmployee != null && drsEmployee.Length > 0)
                {
                    var drPTYearlyReport = objPTYearlyReportDataTable.NewPTYearlyReportRow();

                    drPTYearlyReport.EmployeeCode = drsEmployee[0]["EmployeeCode"].ToString();
                    drPTYearlyReport.EmployeeName = drsEmployee[0]["EmployeeName"].ToString();
                    drPTYearlyReport.DepartmentSName = drsEmployee[0]["DepartmentSName"].ToString();
                    drPTYearlyReport.Grade = drsEmployee[0]["Grade"].ToString();
                    drPTYearlyReport.Team = drsEmployee[0]["Team"].ToString();
                    drPTYearlyReport.Location = drsEmployee[0]["Location"].ToString();
                    drPTYearlyReport.CategorySName = drsEmployee[0]["CategorySName"].ToString();
                    drPTYearlyReport.Designation = drsEmployee[0]["Designation"].ToString();

                    // With a non-zero group, the employee is kept only when Tables[1] has a row
                    // for the employee's CompanyId and the chosen PTGroupId; otherwise the row is
                    // discarded before being added.
                    if (Convert.ToInt16(drp_PTGroup) != 0)
                    {
                        int CompanyId = Convert.ToInt16(drsEmployee[0]["CompanyId"]);
                        int PTGroupId = Convert.ToInt16(drp_PTGroup);
                        var drPTGroupHistory = dtLocationHistoryTable.Select("CompanyId=" + CompanyId + " and PTGroupId=" + PTGroupId + "").FirstOrDefault();
                        if (drPTGroupHistory == null)
                        {
                            continue;
                        }
                    }

                    // One step per month between the bounds; each step looks up the attendance row
                    // whose SalaryMonthYear text equals the step date as yyyy-MM-dd.
                    while (pFromDate <= pToDate)
                    {
                        var drAttendance = drsEmployee.CopyToDataTable().Select("SalaryMonthYear='" + pFromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                        if (drAttendance != null)
                        {
                            // Fills columns such as "AprPTGross" and "AprPTDeducted"; the prefix
                            // comes from the culture-dependent "MMM" abbreviation.
                            drPTYearlyReport[pFromDate.ToString("MMM") + "PTGross"] = drAttendance["PTGrossAmount"] == null ? 0 : drAttendance["PTGrossAmount"];
                            drPTYearlyReport[pFromDate.ToString("MMM") + "PTDeducted"] = drAttendance["PTAmount"] == null ? 0 : drAttendance["PTAmount"];
                        }
                        pFromDate = pFromDate.AddMonths(1);
                    }
                    objPTYearlyReportDataTable.AddPTYearlyReportRow(drPTYearlyReport);
                }
            }

            listDataTable.Add(objPTYearlyReportDataTable);
            return listDataTable;
        }

        /// <summary>
        /// Builds ESI challan rows from four tables: employee master (0), drLeavingRecord rows (1),
        /// drPayrollMonth1 rows (2) and location history (3). An employee whose Status is "Working"
        /// and who has no drLeavingRecord row is left out. Every other employee gets a row, with
        /// gross, pay days and, where applicable, a last working day and reason code.
        /// </summary>
        public List<DataTable> ESIChallanReport_Click(DataSet objDataSet, string drp_ESIGroup)
        {
            List<DataTable> listDataTable = new List<DataTable>();
             
            DataTable dtEmployeeMasterTable = objDataSet.Tables[0];
            DataTable dtLeavingRecordTable = objDataSet.Tables[1];
            DataTable dtPayrollMonth1Table = objDataSet.Tables[2];
            DataTable dtLocationHistoryTable = objDataSet.Tables[3];
            // EmldbAccess is used only to look up a reason code when pay days come out as "0".
            EmployeeManagement EmldbAccess = new EmployeeManagement();

            Payroll.ESIChallanReportDataTable objESIChallanReportDataTable = new Payroll.ESIChallanReportDataTable();

            foreach (DataRow drEmployeeMaster in dtEmployeeMasterTable.Rows)
            {
                // A drp_ESIGroup value of "0" keeps every employee; any other value keeps only
                // employees whose CompanyId has a Tables[3] row with that ESIGroupId.
                if (Convert.ToInt16(drp_ESIGroup) != 0)
                {
                    int CompanyId = Convert.ToInt16(drEmployeeMaster["CompanyId"]);
                    int ESIGroupId = Convert.ToInt16(drp_ESIGroup);
                    var drESIGroupHistory = dtLocationHistoryTable.Select("CompanyId=" + CompanyId + " and ESIGroupId=" + ESIGroupId + "").FirstOrDefault();
                    if (drESIGroupHistory == null)
                    {
                        continue;
                    }
                }

                var drESIChallanReport = objESIChallanReportDataTable.NewESIChallanReportRow();

                drESIChallanReport.IPNumber = drEmployeeMaster["ESINo"].ToString();
                drESIChallanReport.IPName = drEmployeeMaster["EmployeeName"].ToString();
                string EmployeeId = drEmployeeMaster["EmployeeId"].ToString();
                // Only the first matching row from each of the two lookup tables is used; further
                // rows for the same EmployeeId are ignored.
                var drLeavingRecord = dtLeavingRecordTable.Select("EmployeeId=" + EmployeeId + "").FirstOrDefault();
                var drPayrollMonth1 = dtPayrollMonth1Table.Select("EmployeeId=" + EmployeeId + "").FirstOrDefault();
                string strLastWorkingDay = drEmployeeMaster["Status"].ToString();
                // An employee who is not "Working" and has no drLeavingRecord row gets DOR as the
                // last working day, formatted dd-MM-yyyy, and reason code 2; DOR must then hold a
                // convertible date.
                if (strLastWorkingDay != "Working" && drLeavingRecord==null)
                {
                    drESIChallanReport.LastWorkingDay = Convert.ToDateTime(drEmployeeMaster["DOR"]).ToString("dd-MM-yyyy");
                    drESIChallanReport.ReasonCode = "2"; //2- Left service
                }
                // Skip only the case of a working employee with no drLeavingRecord row. The three
                // remaining cases fall through: working with a record, not working with a record,
                // and not working without one.
                if (drLeavingRecord == null && strLastWorkingDay == "Working")
                {
                    continue;
                }
                else
                {
                    // ESIGross comes from drLeavingRecord, not from the payroll row, so a
                    // non-working employee without a record gets "0" even when a payroll row
                    // exists. Pay days come from the payroll row's SalaryPayDays.
                    if (drPayrollMonth1 != null)
                    {
                        drESIChallanReport.ESIGross = drLeavingRecord != null ? drLeavingRecord["ESIGrossAmount"].ToString() : "0";
                        drESIChallanReport.PayDays = drPayrollMonth1["SalaryPayDays"].ToString();
                    }
                    else
                    {
                        drESIChallanReport.ESIGross = "0";
                        drESIChallanReport.PayDays = "0";
                    }
                    if (drLeavingRecord != null)
                    {
                        string strPayrollMonth = Convert.ToDateTime(drLeavingRecord["SalaryMonthYear"]).ToString("yyyy-MM-dd");
                        // Pay days are compared as text, so only an exact "0" (for example from a
                        // missing payroll row) triggers the lookup; "0.00" would not. The
                        // looked-up code replaces any code set earlier.
                        if (drESIChallanReport.PayDays == "0")
                        {
                            string ReasonCode = EmldbAccess.GetESIZeroPayDaysReasonCode(strPayrollMonth, EmployeeId);
                           
                           drESIChallanReport.ReasonCode = ReasonCode;
                        
                            if (strLastWorkingDay != "Working")
                            {
                                drESIChallanReport.ReasonCode = ReasonCode; 
                            }
                        }
                    }
                    // Each non-skipped employee contributes exactly one row.
                    objESIChallanReportDataTable.AddESIChallanReportRow(drESIChallanReport);
                }
            }
            listDataTable.Add(objESIChallanReportDataTable);
            return listDataTable;
        }

        /// <summary>
        /// Follows the same branching and table layout as ESIChallanReport_Click, and also fills
        /// the supplementary employee and employer ESI amounts when both a payroll row and a
        /// drLeavingRecord row exist; the output uses the same ESIChallanReportDataTable type.
        /// </summary>
        public List<DataTable> ESISuppChallanReport_Click(DataSet objDataSet, string drp_ESIGroup)
        {
            List<DataTable> listDataTable = new List<DataTable>();

            DataTable dtEmployeeMasterTable = objDataSet.Tables[0];
            DataTable dtLeavingRecordTable = objDataSet.Tables[1];
            DataTable dtPayrollMonth1Table = objDataSet.Tables[2];
            DataTable dtLocationHistoryTable = objDataSet.Tables[3];
            EmployeeManagement EmldbAccess = new EmployeeManagement();

            Payroll.ESIChallanReportDataTable objESIChallanReportDataTable = new Payroll.ESIChallanReportDataTable();

            foreach (DataRow drEmployeeMaster in dtEmployeeMasterTable.Rows)
            {
                // Group filter as in the regular challan: "0" keeps all, otherwise a Tables[3] row
                // must match CompanyId and the chosen ESIGroupId.
                if (Convert.ToInt16(drp_ESIGroup) != 0)
                {
                    int CompanyId = Convert.ToInt16(drEmployeeMaster["CompanyId"]);
                    int ESIGroupId = Convert.ToInt16(drp_ESIGroup);
                    var drESIGroupHistory = dtLocationHistoryTable.Select("CompanyId=" + CompanyId + " and ESIGroupId=" + ESIGroupId + "").FirstOrDefault();
                    if (drESIGroupHistory == null)
                    {
                        continue;
                    }
                }
               
                var drESIChallanReport = objESIChallanReportDataTable.NewESIChallanReportRow();

                drESIChallanReport.IPNumber = drEmployeeMaster["ESINo"].ToString();
                drESIChallanReport.IPName = drEmployeeMaster["EmployeeName"].ToString();
                string EmployeeId = drEmployeeMaster["EmployeeId"].ToString();
                var drLeavingRecord = dtLeavingRecordTable.Select("EmployeeId=" + EmployeeId + "").FirstOrDefault();
                var drPayrollMonth1 = dtPayrollMonth1Table.Select("EmployeeId=" + EmployeeId + "").FirstOrDefault();

                string strLastWorkingDay = drEmployeeMaster["Status"].ToString();
                if (strLastWorkingDay != "Working" && drLeavingRecord == null)
                {
                    drESIChallanReport.LastWorkingDay = Convert.ToDateTime(drEmployeeMaster["DOR"]).ToString("dd-MM-yyyy");
                    drESIChallanReport.ReasonCode = "2"; //2- Left service
                }
                // Working employees without a drLeavingRecord row are excluded; all other
                // employees produce a row.
                if (drLeavingRecord == null && strLastWorkingDay == "Working")
                {
                    continue;
                }
                else
                {
                    if (drPayrollMonth1 != null)
                    {
                        drESIChallanReport.ESIGross = drLeavingRecord != null ? drLeavingRecord["ESIGrossAmount"].ToString() : "0";
                        drESIChallanReport.PayDays = drPayrollMonth1["SalaryPayDays"].ToString();
                       
                        // Convert.ToInt32 rounds to the nearest whole number and sends halves to
                        // the even neighbour, so 12.5 becomes 12 and 13.5 becomes 14; a DBNull
                        // value here would throw.
                        if (drLeavingRecord != null)
                        {
                            drESIChallanReport.SuppEmployeeESIAmount = Convert.ToInt32(drLeavingRecord["SuppEmployeeESIAmount"]).ToString();
                            drESIChallanReport.SuppEmployerESIAmount = Convert.ToInt32(drLeavingRecord["SuppEmployerESIAmount"]).ToString();
                        }
                    }
                    else
                    {
                        drESIChallanReport.ESIGross = "0";
                        drESIChallanReport.PayDays = "0";
                    }
                    if (drLeavingRecord != null)
                    {
                        string strPayrollMonth = Convert.ToDateTime(drLeavingRecord["SalaryMonthYear"]).ToString("yyyy-MM-dd");
                        // Text comparison, as in the regular challan: only a literal "0" requests
                        // a zero-pay-days reason code.
                        if (drESIChallanReport.PayDays == "0")
                        {
                            string ReasonCode = EmldbAccess.GetESIZeroPayDaysReasonCode(strPayrollMonth, EmployeeId);

                            drESIChallanReport.ReasonCode = ReasonCode;

                            if (strLastWorkingDay != "Working")
                            {
                                drESIChallanReport.ReasonCode = ReasonCode;
                            }
                        }
                    }
                    objESIChallanReportDataTable.AddESIChallanReportRow(drESIChallanReport);
                }
            }
            listDataTable.Add(objESIChallanReportDataTable);
            return listDataTable;
        }

        
       
        /// <summary>
        /// Produces one row per employee in Tables[0], with ESI number, identity fields, and gross,
        /// employee and employer ESI amounts for each month from April to March. Unlike the PF and
        /// PT reports, it applies no group filter.
        /// </summary>
        public List<DataTable> ESIYearlyReport_Click(DataSet objDataSet, string drESIinancialYear)
        {
            List<DataTable> listDataTable = new List<DataTable>();

            Payroll.ESIYearlyReportDataTable objESIYearlyReportDataTable = new Payroll.ESIYearlyReportDataTable();
            DataTable dtAttendanceTable = objDataSet.Tables[0];
            DataTable dtDistinctEmployeeTable = new DataTable();


            // CopyToDataTable throws on an empty sequence, so grouping runs only when rows exist;
            // an empty input returns one empty table.
            if (dtAttendanceTable.Rows.Count > 0)
            {
                dtDistinctEmployeeTable = dtAttendanceTable.Select()
                  .GroupBy(objDataRow => objDataRow["EmployeeId"])
                  .Select(x => x.First())
                  .CopyToDataTable();
            }
            int FinancialYear = Convert.ToInt16(drESIinancialYear);
            DateTime pFromDate, pToDate;

            foreach (DataRow drEmployee in dtDistinctEmployeeTable.Rows)
            {
                // The range runs from 1 April of the given year up to 31 March of the next.
                // Stepping monthly from 1 April, the loop therefore covers April through March,
                // twelve months. Convert.ToDateTime parses these strings with the current culture.
                pFromDate = Convert.ToDateTime(FinancialYear.ToString() + "-04-01");
                pToDate = Convert.ToDateTime((FinancialYear + 1).ToString() + "-03-31");
                
                /* --------- get employee esi history record ------------ */
                DataRow[] drsEmployee = dtAttendanceTable.Select("EmployeeId=" + drEmployee["EmployeeId"] + "");
                // Identity fields and ESINo are taken from the employee's first attendance row.
                if (drsEmployee != null && drsEmployee.Length > 0)
                {
                    var drESIYearlyReport = objESIYearlyReportDataTable.NewESIYearlyReportRow();

                    drESIYearlyReport.EmployeeCode = drsEmployee[0]["EmployeeCode"].ToString();
                    drESIYearlyReport.EmployeeName = drsEmployee[0]["EmployeeName"].ToString();
                    drESIYearlyReport.DepartmentSName = drsEmployee[0]["DepartmentSName"].ToString();
                    drESIYearlyReport.Grade = drsEmployee[0]["Grade"].ToString();
                    drESIYearlyReport.Team = drsEmployee[0]["Team"].ToString();
                    drESIYearlyReport.Location = drsEmployee[0]["Location"].ToString();
                    drESIYearlyReport.CategorySName = drsEmployee[0]["CategorySName"].ToString();
                    drESIYearlyReport.EmployementType = drsEmployee[0]["EmployementType"].ToString();
                    drESIYearlyReport.Designation = drsEmployee[0]["Designation"].ToString();
                    drESIYearlyReport.ESINumber = drsEmployee[0]["ESINo"].ToString();
                    
                    while (pFromDate <= pToDate)
                    {
                        // A month is filled only when a row's SalaryMonthYear text equals the
                        // first of that month as yyyy-MM-dd, because the loop starts on the 1st
                        // and AddMonths keeps that day.
                        var drAttendance = drsEmployee.CopyToDataTable().Select("SalaryMonthYear='" + pFromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                        if (drAttendance != null)
                        {
                            // Columns such as "AprESIGross", "AprESIEEContri" and "AprESIERContri"
                            // take their prefix from the culture-dependent month abbreviation.
                            drESIYearlyReport[pFromDate.ToString("MMM") + "ESIGross"] = drAttendance["ESIGrossAmount"];
                            drESIYearlyReport[pFromDate.ToString("MMM") + "ESIEEContri"] = drAttendance["EmployeeESIAmount"];
                            drESIYearlyReport[pFromDate.ToString("MMM") + "ESIERContri"] = drAttendance["EmployerESIAmount"];
                        }
                        pFromDate = pFromDate.AddMonths(1);
                    }
                    objESIYearlyReportDataTable.AddESIYearlyReportRow(drESIYearlyReport);
                }
            }
            listDataTable.Add(objESIYearlyReportDataTable);
            return listDataTable;
        }
        /// <summary>
        /// One output row is added for each gratuity row: the outer loop walks each employee once
        /// and the inner loop selects all rows for that employee. An employee with one row gives
        /// one output row, and an employee with two rows gives two.
        /// </summary>
        public List<DataTable> EmployeeGratuityReport_Click(DataSet objDataSet)
        {
            // Tables[0] must hold gratuity rows with EmployeeId, identity fields, DOJ, DOR,
            // DateOfPayment, PaymentMode, NoOfYears and GratuityAmount.
            List<DataTable> listDataTable = new List<DataTable>();
            Payroll.EmployeeGratuityDataTable objPayrollEmpGeatuityRptTable = new Payroll.EmployeeGratuityDataTable();
            DataTable dtEmployeeGeatuityTable = objDataSet.Tables[0];
            DataTable dtGrossAmt = new DataTable();

            // The grouping here feeds the loop directly without CopyToDataTable, so an empty input
            // just yields no iterations and no empty-sequence guard is needed.
            foreach (DataRow drEmployeeGeatuity in dtEmployeeGeatuityTable.Select().GroupBy(objDataRow => objDataRow["EmployeeId"]).Select(x => x.First()))
            {
                /* --------- get employee gratuity record ------------ */
                DataRow[] drEmployeeGeatuityition = dtEmployeeGeatuityTable.Select("EmployeeId=" + drEmployeeGeatuity["EmployeeId"] + "");

                foreach (DataRow drEmployeeGeatuityitions in drEmployeeGeatuityition)
                {
                   // Builds a query for the net earning of the payroll month one month before this
                   // row's DOR; for a DOR of 2021-06-15, it asks for PayrollMonth 2021-05-15. The
                   // date is written between # delimiters and the EmployeeId is taken from the
                   // group's driving row.
                   string strPayrun = "SELECT NetEarning from PRoll_EmployeeNetEarnings where EmployeeId =" + Convert.ToInt64(drEmployeeGeatuity["EmployeeId"]) + " and PayrollMonth = #" + Convert.ToDateTime(drEmployeeGeatuityitions["DOR"]).AddMonths(-1).ToString("yyyy-MM-dd") + "#";
                    // The scalar result becomes LastDrawnSalary for this gratuity row.
                    decimal dsPayRun = SmartOfficePayroll_ExecuteScalarDecimal(strPayrun, "");
                    
                    var drPayrrununGrossEarn = objPayrollEmpGeatuityRptTable.NewEmployeeGratuityRow();

                    drPayrrununGrossEarn.EmployeeCode = drEmployeeGeatuityitions["EmployeeCode"].ToString();
                    drPayrrununGrossEarn.EmployeeName = drEmployeeGeatuityitions["EmployeeName"].ToString();
                    drPayrrununGrossEarn.CompanyName = drEmployeeGeatuityitions["CompanyFName"].ToString();
                    drPayrrununGrossEarn.Designation = drEmployeeGeatuityitions["Designation"].ToString();
                    // DateOfPayment, DOJ and DOR are converted without a DBNull check, so each
                    // must hold a date; they are shown as dd-MMM-yyyy.
                    drPayrrununGrossEarn.DateOfPayment = Convert.ToDateTime(drEmployeeGeatuityitions["DateOfPayment"]).ToString("dd-MMM-yyyy");
                    drPayrrununGrossEarn.DOJ = Convert.ToDateTime(drEmployeeGeatuityitions["DOJ"]).ToString("dd-MMM-yyyy");
                    drPayrrununGrossEarn.DOR = Convert.ToDateTime(drEmployeeGeatuityitions["DOR"]).ToString("dd-MMM-yyyy");
                    drPayrrununGrossEarn.LastDrawnSalary = dsPayRun;

                    drPayrrununGrossEarn.PaymentMode = drEmployeeGeatuityitions["PaymentMode"].ToString();
                    drPayrrununGrossEarn.NoOfYears = drEmployeeGeatuityitions["NoOfYears"].ToString();
                    // A missing GratuityAmount is reported as 0 rather than failing.
                    drPayrrununGrossEarn.GratuityAmount = drEmployeeGeatuityitions["GratuityAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drEmployeeGeatuityitions["GratuityAmount"]);
                    objPayrollEmpGeatuityRptTable.AddEmployeeGratuityRow(drPayrrununGrossEarn);
                }

            }
            listDataTable.Add(objPayrollEmpGeatuityRptTable);
            return listDataTable;
        }
        /// <summary>
        /// Produces one row per advance record, with the advance's terms and recovery totals worked
        /// out from Tables[2]. Tables[0] must hold advance rows with EmployeeAdvanceId, and
        /// Tables[2] must hold recovery rows keyed by EmployeeId and EmployeeAdvanceId with an
        /// AmountToRecover column.
        /// </summary>
        public List<DataTable> AdvanceReport_Click(DataSet objDataSet)
        {
            List<DataTable> listDataTable = new List<DataTable>();
            Payroll.EmployeeAdvanceDataTable objPayrollEmpAdRptTable = new Payroll.EmployeeAdvanceDataTable();
            DataTable dtEmployeeAdvTable = objDataSet.Tables[0];
            DataTable dtAmountRecover_ = objDataSet.Tables[2];
            DataTable distinctEmployeeTable = new DataTable();

            // Guard needed because CopyToDataTable throws on an empty sequence; with no advance
            // rows, the report is returned empty.
            if (dtEmployeeAdvTable.Rows.Count > 0)
            {
                distinctEmployeeTable = dtEmployeeAdvTable.Select()
                  .GroupBy(objDataRow => objDataRow["EmployeeId"])
                  .Select(x => x.First())
                  .CopyToDataTable();
            }

            foreach (DataRow drEmployeeAdvance in distinctEmployeeTable.Rows)
            {
                
                /* --------- get employee advance history record ------------ */
                DataRow[] drEmployeeAdvances = dtEmployeeAdvTable.Select("EmployeeId=" + drEmployeeAdvance["EmployeeId"] + "");

                // Every advance row for the employee produces its own output row, so an employee
                // with three advances appears three times.
                foreach (DataRow drEmployeeAdvancees in drEmployeeAdvances)
                {
                    var drEmployeeAdvanceDetail = objPayrollEmpAdRptTable.NewEmployeeAdvanceRow();

                    drEmployeeAdvanceDetail.EmployeeCode = drEmployeeAdvancees["EmployeeCode"].ToString();
                    drEmployeeAdvanceDetail.EmployeeName = drEmployeeAdvancees["EmployeeName"].ToString();
                    drEmployeeAdvanceDetail.DepartmentSName = drEmployeeAdvancees["DepartmentSName"].ToString();
                    drEmployeeAdvanceDetail.Grade = drEmployeeAdvancees["Grade"].ToString();
                    drEmployeeAdvanceDetail.Team = drEmployeeAdvancees["Team"].ToString();
                    drEmployeeAdvanceDetail.Location = drEmployeeAdvancees["Location"].ToString();
                    drEmployeeAdvanceDetail.CategorySName = drEmployeeAdvancees["CategorySName"].ToString();
                    drEmployeeAdvanceDetail.EmployementType = drEmployeeAdvancees["EmployementType"].ToString();
                    drEmployeeAdvanceDetail.Designation = drEmployeeAdvancees["Designation"].ToString();
                    drEmployeeAdvanceDetail.AdvanceName = drEmployeeAdvancees["AdvanceName"].ToString();
                    drEmployeeAdvanceDetail.IssueDate = drEmployeeAdvancees["IssueDate"].ToString();
                    drEmployeeAdvanceDetail.PrincipalAmount = drEmployeeAdvancees["PrincipalAmount"].ToString();
                    drEmployeeAdvanceDetail.RateOfInterest = drEmployeeAdvancees["RateOfInterest"].ToString();
                    drEmployeeAdvanceDetail.RecoverFrom = drEmployeeAdvancees["RecoverFrom"].ToString();
                    drEmployeeAdvanceDetail.IsNoToRecover = drEmployeeAdvancees["IsNoToRecover"].ToString();
                    drEmployeeAdvanceDetail.LumpSum = drEmployeeAdvancees["LumpSum"].ToString();
                    drEmployeeAdvanceDetail.NoOfInstallement = drEmployeeAdvancees["NoOfInstallement"].ToString();
                    drEmployeeAdvanceDetail.Remarks = drEmployeeAdvancees["Remarks"].ToString();
                    // Null audit fields become empty text instead of failing the date conversion.
                    drEmployeeAdvanceDetail.LastModifiedOn = drEmployeeAdvancees["LastModifiedOn"] == DBNull.Value ? "" : Convert.ToDateTime(drEmployeeAdvancees["LastModifiedOn"]).ToString("dd-MMM-yyyy HH:mm:ss");
                    drEmployeeAdvanceDetail.LastModifiedBy = drEmployeeAdvancees["LastModifiedBy"] == DBNull.Value ? "" : drEmployeeAdvancees["LastModifiedBy"].ToString();
                    drEmployeeAdvanceDetail.Remarks = drEmployeeAdvancees["Remarks"].ToString();
                    double TotalAmountPaid = 0;
                    double TotalInstallmentPaid = 0;
                    double InstallmentAmount = 0;
                    double ClosingBalance = 0;
                    // Recovery rows are matched on both EmployeeId and EmployeeAdvanceId, so each
                    // advance totals only its own recoveries.
                    DataRow[] drDetailsOfAmount = dtAmountRecover_.Select("EmployeeId=" + drEmployeeAdvance["EmployeeId"] + " and EmployeeAdvanceId=" + drEmployeeAdvancees["EmployeeAdvanceId"] + "");

                    foreach (DataRow drDetailsOfAmounts in drDetailsOfAmount)
                    {
                        // Only positive recovery amounts count as paid installments.
                        // InstallmentAmount keeps the last positive amount in row order, and stays
                        // 0 if none is found.
                        if (Convert.ToDouble(drDetailsOfAmounts["AmountToRecover"]) > 0)
                        {

                            InstallmentAmount = Convert.ToDouble(drDetailsOfAmounts["AmountToRecover"]);
                            TotalAmountPaid = TotalAmountPaid + InstallmentAmount;
                            TotalInstallmentPaid = TotalInstallmentPaid + 1;

                        }
                    }

                    double InterestAmount;
                    long TotalWithInterestAmount = 0;
                    // Interest is a flat percentage of the principal: 10000 at 12 gives 1200, and
                    // the total due is 11200. When the rate is 0 or less, LumpSum is used as the
                    // total due instead. RateOfInterest and PrincipalAmount must be numeric.
                    if (Convert.ToDouble(drEmployeeAdvancees["RateOfInterest"]) > 0)
                    {
                        InterestAmount = Convert.ToDouble(drEmployeeAdvancees["PrincipalAmount"]) * Convert.ToDouble(drEmployeeAdvancees["RateOfInterest"]) / 100;
                        TotalWithInterestAmount = Convert.ToInt64(Convert.ToDouble(drEmployeeAdvancees["PrincipalAmount"]) + InterestAmount);
                    }
                    else
                        TotalWithInterestAmount = Convert.ToInt64(drEmployeeAdvancees["LumpSum"]);

                    // Closing balance is total due minus amount paid, rounded by Convert.ToInt64
                    // to the nearest whole number with halves going to the even value. With 11200
                    // due and three payments of 1000, the balance is 8200; with 3000.5 paid,
                    // 8199.5 rounds to 8200.
                    ClosingBalance = Convert.ToInt64(TotalWithInterestAmount - TotalAmountPaid);
                    drEmployeeAdvanceDetail.TotalAmountPaid = TotalAmountPaid.ToString();
                    drEmployeeAdvanceDetail.TotalInstallmentPaid = TotalInstallmentPaid.ToString();
                    drEmployeeAdvanceDetail.InstallmentAmount = InstallmentAmount.ToString();
                    drEmployeeAdvanceDetail.ClosingBalance = ClosingBalance.ToString();
                    objPayrollEmpAdRptTable.AddEmployeeAdvanceRow(drEmployeeAdvanceDetail);
                }
            }
            listDataTable.Add(objPayrollEmpAdRptTable);
            return listDataTable;
        }
        /// <summary>
        /// Loads every advance for one employee through AdvanceSummaryReport and returns a single
        /// EmployeeAdvanceSummary containing terms, paid totals, payment details, closing balance
        /// and remaining installments.
        /// </summary>
        public EmployeeAdvanceSummary GetEmployeeAdvanceSummary(int EmployeeId)
        {
            RepotManagement objRpt = new RepotManagement();
            // The 1900-01-01 to 3000-01-01 range is passed so that the date filter admits
            // effectively all records.
            DataSet dataSet = objRpt.AdvanceSummaryReport(EmployeeId.ToString(), "1900-01-01", "3000-01-01");

            DataTable dtEmployeeAdvance = dataSet.Tables[0];
            DataTable dtPaymentDetails = dataSet.Tables[1];
            DataTable dtEmployeeDetails = dataSet.Tables[2];
            EmployeeAdvanceSummary objEmpAdvSummary = new EmployeeAdvanceSummary();
            // Each iteration assigns the same summary object's fields, so when the employee has
            // several advances, the result reflects the last advance row. With no advances, the
            // object keeps its default values.
            foreach (DataRow drEmpAdvance in dtEmployeeAdvance.Rows)
            {

                objEmpAdvSummary.IssueDate = Convert.ToDateTime(drEmpAdvance["IssueDate"]).ToString("yyyy-MM");
                objEmpAdvSummary.PrincipalAmount = drEmpAdvance["PrincipalAmount"].ToString();
                objEmpAdvSummary.RecoverFrom = drEmpAdvance["RecoverFrom"].ToString();
                objEmpAdvSummary.NoOfInstallement = drEmpAdvance["NoOfInstallement"].ToString();
                objEmpAdvSummary.Remarks = drEmpAdvance["Remarks"].ToString();
                double TotalAmountPaid = 0;
                double TotalInstallmentPaid = 0;
                double ClosingBalance = 0;

                // Payment rows here are matched on AdvanceId, and the amount comes from
                // AmountRecovered rather than the AmountToRecover used by the advance report.
                DataRow[] drDetailsOfAmount = dtPaymentDetails.Select("EmployeeId=" + EmployeeId + " and AdvanceId=" + drEmpAdvance["AdvanceId"] + "");
                List<EmployeeAdvancePaymentDetails> PaymentDetails = new List<EmployeeAdvancePaymentDetails>();

                foreach (DataRow drDetailsOfAmounts in drDetailsOfAmount)
                {
                    // Only positive recoveries are listed and counted; each one becomes a payment
                    // detail carrying its month and amount.
                    if (Convert.ToDouble(drDetailsOfAmounts["AmountRecovered"]) > 0)
                    {
                        EmployeeAdvancePaymentDetails itemPayment = new EmployeeAdvancePaymentDetails();
                        double InstallmentAmount = Convert.ToDouble(drDetailsOfAmounts["AmountRecovered"]);
                        TotalAmountPaid = TotalAmountPaid + InstallmentAmount;
                        TotalInstallmentPaid = TotalInstallmentPaid + 1;

                        itemPayment.RecoverMontYear = Convert.ToDateTime(drDetailsOfAmounts["RecoverMontYear"]);
                        itemPayment.AmountToRecover = Convert.ToDecimal(drDetailsOfAmounts["AmountRecovered"]);
                        PaymentDetails.Add(itemPayment);
                    }
                }

                long TotalWithInterestAmount = 0;
                // Same rule as the advance report: principal plus a flat percentage when the rate
                // is positive, otherwise LumpSum; the total is rounded to a whole number.
                if (Convert.ToDouble(drEmpAdvance["RateOfInterest"]) > 0)
                {
                    double InterestAmount = Convert.ToDouble(drEmpAdvance["PrincipalAmount"]) * Convert.ToDouble(drEmpAdvance["RateOfInterest"]) / 100;
                    TotalWithInterestAmount = Convert.ToInt64(Convert.ToDouble(drEmpAdvance["PrincipalAmount"]) + InterestAmount);
                }
                else
                    TotalWithInterestAmount = Convert.ToInt64(drEmpAdvance["LumpSum"]);

                // The balance is rounded to the nearest whole number (halves to even), then stored
                // as a double and shown as text.
                ClosingBalance = Convert.ToInt64(TotalWithInterestAmount - TotalAmountPaid);
                objEmpAdvSummary.objEmployeeAdvancePaymentDetails = PaymentDetails;
                objEmpAdvSummary.TotalAmountPaid = TotalAmountPaid.ToString();
                objEmpAdvSummary.TotalInstallmentPaid = TotalInstallmentPaid.ToString();
                objEmpAdvSummary.ClosingBalance = ClosingBalance.ToString();
                // Remaining installments are the planned count minus the paid count; for 12
                // planned and 3 paid, 9 remain. Both texts must parse as Int16, so
                // NoOfInstallement must hold a whole number.
                objEmpAdvSummary.RemainingInstallment = Convert.ToInt16(objEmpAdvSummary.NoOfInstallement) - Convert.ToInt16(objEmpAdvSummary.TotalInstallmentPaid);
            }
            return objEmpAdvSummary;
        }
        /// <summary>
        /// Delegates to TDSBreakUpReport on a new instance, passing the arguments through
        /// unchanged, and returns its DataSet as is.
        /// </summary>
        public DataSet TDSCompuationReport(string EmployeeId, int SalaryStructureId, int FinancialYear)
        {
            ReportControllerManagement rptMgr = new ReportControllerManagement();
            DataSet objDataSet = rptMgr.TDSBreakUpReport(EmployeeId, SalaryStructureId, FinancialYear);
            return objDataSet;
        }

    }
}

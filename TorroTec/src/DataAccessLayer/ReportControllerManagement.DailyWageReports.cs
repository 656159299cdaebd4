/*
 * Turns payroll query results into typed Payroll report tables and into a PF challan text export.
 * PFRegister_Click maps five pre-fetched tables into a company header table and one monthly PF row
 * per employee. It then writes account totals onto the first monthly row, using rates looked up
 * for the salary month. DailyWagesReport_Click walks each day of a date range for each distinct
 * employee and expands earnings, statutory amounts and net earnings into line-item rows.
 * PFChallanDailyWageReport_Click runs its own two queries, validates each employee, sums daily
 * amounts and writes one member line each, plus a totals block when CSV output is asked for.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        /// <summary>
        /// Builds the monthly PF register from a DataSet whose tables must arrive in a fixed order.
        /// SalaryMonth must parse as a date, because it is converted both for each row and for the
        /// rate lookup. The method returns two tables: company information first, then the
        /// per-employee rows. The register-wide account totals exist only on the first employee
        /// row.
        /// </summary>
        public List<DataTable> PFRegister_Click(DataSet objDataSet, string SalaryMonth)
        {
            List<DataTable> lst = new List<DataTable>();

            // Tables are read by position. 0 holds the master company details, 1 the per-employee
            // PF amounts, 2 the extract whose first row is read, 3 the company PF numbers and
            // short names keyed by CompanyId, and 4 the calendar and pay days keyed by EmployeeId.
            DataTable objDataTableMasterCompanyInformation = objDataSet.Tables[0];
            DataTable objDataTablePFInformation = objDataSet.Tables[1];
            DataTable objDataTableExractEPF = objDataSet.Tables[2];
            DataTable dtGetMasterCompanyContribution = objDataSet.Tables[3];
            DataTable dtAbsentDayes = objDataSet.Tables[4];

            Payroll.CompanyPFInformationDataTable objCompanyPFInformationDataTable = new Payroll.CompanyPFInformationDataTable();
            Payroll.PFMonthlyReportDataTable objPFMonthlyReportDataTable = new Payroll.PFMonthlyReportDataTable();

            // These hold the values from the last company row read. They are then stamped onto
            // every monthly PF row, so with several company rows only the last name and address
            // reach the employee rows.
            String MasterCompanyName = "";
            String MasterCompanyAddress = "";

            // Each company row becomes one CompanyPFInformation row. Every such row carries the
            // same StatementMonth text as passed in.
            foreach (DataRow drCompanyInformation in objDataTableMasterCompanyInformation.Rows)
            {
                Payroll.CompanyPFInformationRow objCompanyPFInformationRow = objCompanyPFInformationDataTable.NewCompanyPFInformationRow();
                objCompanyPFInformationRow.ResponsiblePerosnName = drCompanyInformation["ResponsiblePerosnName"].ToString();
                objCompanyPFInformationRow.EstablishmentAddress = drCompanyInformation["MasterCompanyAddress"].ToString();
                objCompanyPFInformationRow.EstablishmentName = drCompanyInformation["MasterCompanyName"].ToString();
                MasterCompanyName = drCompanyInformation["MasterCompanyName"].ToString();
                MasterCompanyAddress = drCompanyInformation["MasterCompanyAddress"].ToString();
                objCompanyPFInformationRow.EstablishmentCode = drCompanyInformation["MasterCompanyCode"].ToString();
                objCompanyPFInformationRow.GroupCode = drCompanyInformation["MasterCompanyGroupCode"].ToString();
                objCompanyPFInformationRow.MasterCompanyPFNo = drCompanyInformation["MasterCompanyPFNo"].ToString();
                objCompanyPFInformationRow.StatementMonth = SalaryMonth;
                objCompanyPFInformationDataTable.AddCompanyPFInformationRow(objCompanyPFInformationRow);
            }
            // Table 2 must have at least one row, or Rows[0] throws IndexOutOfRangeException
            // before any employee row is built.
            DataRow dtMasterCompany = objDataTableExractEPF.Rows[0];
            foreach (DataRow dr in objDataTablePFInformation.Rows)
            {
                Payroll.PFMonthlyReportRow objPFMonthlyReportRow = objPFMonthlyReportDataTable.NewPFMonthlyReportRow();
                // CompanyId goes through Convert.ToInt16, so a value above 32767 throws
                // OverflowException. The result is then used as a DataTable.Select filter on table
                // 3.
                int CompanyId = Convert.ToInt16(dr["CompanyId"]);
                // When no company row matches, CompanyPFNumber and CompanySName are left unset on
                // the employee row rather than filled with empty text.
                DataRow dtCompanyNumber = dtGetMasterCompanyContribution.Select("CompanyId=" + CompanyId).FirstOrDefault();
                if (dtCompanyNumber != null)
                {

                    objPFMonthlyReportRow.CompanyPFNumber = dtCompanyNumber["PFNumber"] == DBNull.Value ? "" : Convert.ToString(dtCompanyNumber["PFNumber"]);
                    objPFMonthlyReportRow.CompanySName = dtCompanyNumber["CompanySName"] == DBNull.Value ? "" : Convert.ToString(dtCompanyNumber["CompanySName"]);
                }
                objPFMonthlyReportRow.EmployeePFNumber = dr["PFNo"].ToString();


                String EmployeeId = dr["EmployeeId"].ToString();
                objPFMonthlyReportRow.EmployeeName = dr["EmployeeName"].ToString();
                objPFMonthlyReportRow.EmployeeCode = dr["EmployeeCode"].ToString();
                // DBNull amounts become 0. Other amounts pass through Convert.ToInt32, which
                // rounds them to whole numbers.
                objPFMonthlyReportRow.EmployeePFGross = dr["PFGrossAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["PFGrossAmount"]);

                objPFMonthlyReportRow.EmployerPFGross = dr["EmployerPFGross"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EmployerPFGross"]);
                // Only the employer-side PF gross is capped, and the employee-side gross keeps its
                // full value. For example, 18000 becomes 15000 while 12000 is kept. This capped
                // figure is the base for accounts 21 and 22 below.
                if (objPFMonthlyReportRow.EmployerPFGross > 15000) objPFMonthlyReportRow.EmployerPFGross = 15000;
                objPFMonthlyReportRow.EmployeeContriEPF = dr["PF_EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["PF_EmployeePFAmount"]);
                objPFMonthlyReportRow.EmployerContritEPF = dr["EmprPFContri"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EmprPFContri"]);
                objPFMonthlyReportRow.VPFAmount = dr["PF_EmployeeVolPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["PF_EmployeeVolPFAmount"]);
                objPFMonthlyReportRow.VPFAmount = dr["PF_EmployeeVolPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["PF_EmployeeVolPFAmount"]);
                objPFMonthlyReportRow.EPSWage = dr["EPSWage"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EPSWage"]);
                objPFMonthlyReportRow.UANNo = dr["UANNo"] == DBNull.Value ? "" : Convert.ToString(dr["UANNo"]);

                // The EPF/EPS difference is folded into the employer EPF contribution. For
                // example, EmprPFContri 550 plus a difference of 50 gives EmployerContritEPF 600.
                // That combined value is what the account 1 total sums.
                decimal diff = dr["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EPF_EPS_DiffContri"]);
                objPFMonthlyReportRow.EmployerContritEPF = objPFMonthlyReportRow.EmployerContritEPF + diff;

                objPFMonthlyReportRow.EmployerContritEPS = dr["PFEmployeerPensionFundAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["PFEmployeerPensionFundAmount"]);
                // Parsed with the current culture, so a SalaryMonth string that does not parse
                // throws FormatException here for the first employee.
                objPFMonthlyReportRow.SalaryMonth = Convert.ToDateTime(SalaryMonth);
                objPFMonthlyReportRow.MasterCompanyName = MasterCompanyName;
                objPFMonthlyReportRow.MasterCompanyAddress = MasterCompanyAddress;
                // This is only the fallback. When table 4 has a row for the employee, the value is
                // overwritten just below.
                objPFMonthlyReportRow.AbsentDays = dr["AbsentDays"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["AbsentDays"]);


                // EmployeeId is concatenated into the filter unquoted, so it must be numeric for
                // the expression to parse.
                DataRow dtEmployee = dtAbsentDayes.Select("EmployeeId=" + EmployeeId).FirstOrDefault();

                if (dtEmployee != null)
                {
                    // Absent days are derived as calendar days minus paid days. For example, 30
                    // calendar days and 26 pay days give 4.
                    objPFMonthlyReportRow.AbsentDays = Convert.ToDecimal(dtEmployee["SalaryCalendarDays"]) - Convert.ToDecimal(dtEmployee["SalaryPayDays"]);
                }

                objPFMonthlyReportDataTable.AddPFMonthlyReportRow(objPFMonthlyReportRow);
            }
            // Register-wide totals collected from the rows just built, not from the raw input
            // tables. Every summed column was assigned in the loop above, so none of them is
            // DBNull here.
            decimal dEmployeePFGross = 0;
            decimal dEmployerPFGross = 0;
            decimal dEmployeeContriEPF = 0;
            decimal dEmployerContritEPS = 0;
            decimal dblAccount2Amount = 0;
            decimal dblAccount21Amount = 0;
            decimal dblAccount22Amount = 0;


            foreach (DataRow dr in objPFMonthlyReportDataTable.Rows)
            {

                // Account 21 and 22 charges use the capped employer gross sum, and account 2 uses
                // the uncapped employee gross sum. For example, employee grosses of 20000 and
                // 10000 give an account 2 base of 30000, while the capped employer grosses of
                // 15000 and 10000 give 25000.
                dEmployerPFGross = dEmployerPFGross + (dr["EmployerPFGross"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["EmployerPFGross"]));
                dEmployeePFGross = dEmployeePFGross + (dr["EmployeePFGross"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["EmployeePFGross"]));
                // The account 1 total is the employee EPF, plus the employer EPF (which already
                // includes the difference), plus voluntary PF, summed across all employees.
                dEmployeeContriEPF = dEmployeeContriEPF + (Convert.ToInt64(dr["EmployeeContriEPF"]) + Convert.ToInt64(dr["EmployerContritEPF"]) + Convert.ToInt64(dr["VPFAmount"]));
                dEmployerContritEPS = dEmployerContritEPS + (dr["EmployerContritEPS"] == DBNull.Value ? 0 : Convert.ToInt64(dr["EmployerContritEPS"]));
            }

            float AccNo2Percentage = 0;
            float AccNo22Percentage = 0;

            float AccNo2MinCharges = 0;
            float AccNo22MinCharges = 0;

            float AccNo21Percentage = 0;
            float AccNo21MinCharges = 0;

            PFESIRateManagement objPFESIRateManagement = new PFESIRateManagement();
            // Rates are looked up for the salary month, passed as yyyy-MM-dd text. The challan
            // export instead looks them up for its ToDate.
            PF_ESICRate objPF_ESICRate = objPFESIRateManagement.GePFESIRateDetailsByEffectiveFrom(Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd"));

                AccNo2Percentage = objPF_ESICRate.AccNo2Percentage;
                AccNo22Percentage = objPF_ESICRate.AccNo22Percentage;

                AccNo2MinCharges = objPF_ESICRate.AccNo2MinCharges;
                AccNo22MinCharges = objPF_ESICRate.AccNo22MinCharges;

                AccNo21Percentage = objPF_ESICRate.AccNo21Percentage;
                AccNo21MinCharges = objPF_ESICRate.AccNo21MinCharges;

            // Each charge is a percentage of its base, raised to the minimum charge when it falls
            // below it. For example, a base of 30000 at 0.5 percent gives 150. With a minimum of
            // 500, the charge becomes 500.
            dblAccount2Amount = dEmployeePFGross * Convert.ToDecimal(AccNo2Percentage / 100);
            dblAccount21Amount = dEmployerPFGross * Convert.ToDecimal(AccNo21Percentage / 100);
            dblAccount22Amount = dEmployerPFGross * Convert.ToDecimal(AccNo22Percentage / 100);
            if (dblAccount2Amount < Convert.ToDecimal(AccNo2MinCharges)) dblAccount2Amount = Convert.ToDecimal(AccNo2MinCharges);
            if (dblAccount21Amount < Convert.ToDecimal(AccNo21MinCharges)) dblAccount21Amount = Convert.ToDecimal(AccNo21MinCharges);
            if (dblAccount22Amount < Convert.ToDecimal(AccNo22MinCharges)) dblAccount22Amount = Convert.ToDecimal(AccNo22MinCharges);

            // Totals are written only onto the first row, so the report layout must read them from
            // row 0. When no employee rows exist, no totals are stored anywhere.
            if (objPFMonthlyReportDataTable.Rows.Count > 0)
            {
                // Convert.ToInt64 rounds the decimal totals to whole numbers before they are
                // stored.
                objPFMonthlyReportDataTable.Rows[0]["CompleteAcc1Amount"] = Convert.ToInt64(dEmployeeContriEPF);
                objPFMonthlyReportDataTable.Rows[0]["CompleteAcc2Amount"] = Convert.ToInt64(dblAccount2Amount);
                objPFMonthlyReportDataTable.Rows[0]["CompleteAcc10Amount"] = Convert.ToInt64(dEmployerContritEPS);
                objPFMonthlyReportDataTable.Rows[0]["CompleteAcc21Amount"] = Convert.ToInt64(dblAccount21Amount);
                objPFMonthlyReportDataTable.Rows[0]["CompleteAcc22Amount"] = Convert.ToInt64(dblAccount22Amount);

            }
            lst.Add(objCompanyPFInformationDataTable);
            lst.Add(objPFMonthlyReportDataTable);
            return lst;
        }

        /// <summary>
        /// Expands a date range of daily-wage data into line-item rows for a report. Earnings come
        /// straight from table 0. For each day from FromDate to ToDate inclusive, and for each
        /// distinct employee in table 1, five statutory deduction rows and any table 3 rows for
        /// that day are added. Net earnings per day are copied from table 2 into a second table,
        /// and the line-item and net-earning tables are returned in that order.
        /// </summary>
        public List<DataTable> DailyWagesReport_Click(DataSet objEarnedSalaryDataTable, DateTime FromDate, DateTime ToDate)
        {
            List<DataTable> lst = new List<DataTable>();
            Payroll.EmployeeDailyWagesDataTable objEmployeeDataTable = new Payroll.EmployeeDailyWagesDataTable();
            Payroll.EmployeeDailyWageStatuoryDataTable objEmployeeDailyWageStatuoryDataTable = new Payroll.EmployeeDailyWageStatuoryDataTable();
            Payroll.EmployeeDailyWageNetEarningDataTable objEmployeeDailyWageNetEarningDataTable = new Payroll.EmployeeDailyWageNetEarningDataTable();
            DataTable dtEmployee = new DataTable();
            // Distinct EmployeeId values from table 1 drive the day-by-employee loop. Employees
            // that appear only in tables 0, 2 or 3 get no deduction rows.
            dtEmployee = objEarnedSalaryDataTable.Tables[1].DefaultView.ToTable(true, new string[] { "EmployeeId" });

            // Table 1 holds one row per employee per attendance day with PF and ESI amounts. Table
            // 2 holds the daily net earnings, and table 3 holds extra per-day heads keyed by
            // EmployeeId and AttendanceDate.
            DataTable dtEarningStructure = objEarnedSalaryDataTable.Tables[1];
            DataTable dtEarningDetails = objEarnedSalaryDataTable.Tables[2];
            DataTable dtStatutoryDetails = objEarnedSalaryDataTable.Tables[3];
            // Every table 0 row is copied as an earning line (IsEarning true). AbsentDays is
            // converted without a DBNull check, so a null there throws InvalidCastException.
            foreach (DataRow dr in objEarnedSalaryDataTable.Tables[0].Rows)
            {
                Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRow = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                Payroll.EmployeeDailyWageStatuoryRow objEmployeeDailyWageStatuoryRow = objEmployeeDailyWageStatuoryDataTable.NewEmployeeDailyWageStatuoryRow();
                objEmployeeDailyWagesRow.EmployeeId = dr["EmployeeId"].ToString();
                objEmployeeDailyWagesRow.EmployeeName = dr["EmployeeName"].ToString();
                objEmployeeDailyWagesRow.EmployeeCode = dr["EmployeeCode"].ToString();
                objEmployeeDailyWagesRow.Designation = dr["Designation"].ToString();
                objEmployeeDailyWagesRow.Grade = dr["Grade"].ToString();
                objEmployeeDailyWagesRow.Team = dr["Team"].ToString();
                // The date is stored as text in dd-MMM-yyyy form, using the current culture's
                // month abbreviation.
                objEmployeeDailyWagesRow.AttendanceDate = Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy");
                objEmployeeDailyWagesRow.AbsentDays = Convert.ToDecimal(dr["AbsentDays"]);
                objEmployeeDailyWagesRow.SalaryHeadName = dr["SalaryHeadName"].ToString();
                objEmployeeDailyWagesRow.SalaryHeadPrintName = dr["SalaryHeadPrintName"].ToString();
                objEmployeeDailyWagesRow.SalaryHeadAmount = dr["SalaryHeadAmount"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["SalaryHeadAmount"]);
                objEmployeeDailyWagesRow.NetEarning = dr["NetEarning"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["NetEarning"]);
                objEmployeeDailyWagesRow.IsEarning = true;

                objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRow);
            }
            // Steps one calendar day at a time, inclusive of ToDate. When FromDate is later than
            // ToDate, no deduction rows are produced, but earning and net-earning rows still are.
            for (DateTime dtTemp = FromDate; dtTemp <= ToDate; dtTemp = dtTemp.AddDays(1))
            {
                foreach (DataRow dr in dtEmployee.Rows)
                {
                    int EmployeeId = Convert.ToInt32(dr["EmployeeId"]);
                    
                    // The employee master is fetched once per employee per day. A range of 31 days
                    // with 20 employees therefore makes 620 lookups.
                    EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                    Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(EmployeeId);
                    // The filter matches the employee's rows on that calendar day between 00:00
                    // and 23:59. Only the first match is used, so several rows on one day yield a
                    // single set of deductions.
                    DataRow dtEmployeeRows = dtEarningStructure.Select("EmployeeId=" + EmployeeId + " and AttendanceDate >= '" + dtTemp.ToString("yyyy-MM-dd") + " 00:00' and AttendanceDate<='" + dtTemp.ToString("yyyy-MM-dd") + " 23:59'").FirstOrDefault();
                    DataRow[] dtEmployeeNetEarningRow = dtStatutoryDetails.Select("EmployeeId=" + EmployeeId + " and AttendanceDate >= '" + dtTemp.ToString("yyyy-MM-dd") + " 00:00' and AttendanceDate<='" + dtTemp.ToString("yyyy-MM-dd") + " 23:59'");
                    if (dtEmployeeRows != null)
                    {
                        // DBNull amounts become 0, so an employee with a day row but no PF or ESI
                        // values still gets five deduction lines carrying zero.
                        decimal PFEmployeeAmount = dtEmployeeRows["PFEmployeeAmount"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dtEmployeeRows["PFEmployeeAmount"]);
                        decimal PFEmployerAmount = dtEmployeeRows["PFEmployerAmount"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dtEmployeeRows["PFEmployerAmount"]);
                        decimal PFPensionFundAmount = dtEmployeeRows["PFPensionFundAmount"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dtEmployeeRows["PFPensionFundAmount"]);
                        decimal EmployeeESIAmount = dtEmployeeRows["EmployeeESIAmount"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dtEmployeeRows["EmployeeESIAmount"]);
                        decimal EmployerESI = dtEmployeeRows["EmployerESI"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dtEmployeeRows["EmployerESI"]);
                        decimal ESIGrossAmount = dtEmployeeRows["ESIGrossAmount"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dtEmployeeRows["ESIGrossAmount"]);
                        // Five deduction lines (PF employee, PF employer, pension fund, employee
                        // ESI, employer ESI) are added with SalaryHeadName set to a fixed key. The
                        // descriptive fields are copied from the table 1 row.
                        Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRowPFEmployeeAmount = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                        objEmployeeDailyWagesRowPFEmployeeAmount.EmployeeId = dtEmployeeRows["EmployeeId"].ToString();
                        objEmployeeDailyWagesRowPFEmployeeAmount.EmployeeName = dtEmployeeRows["EmployeeName"].ToString();
                        objEmployeeDailyWagesRowPFEmployeeAmount.EmployeeCode = dtEmployeeRows["EmployeeCode"].ToString();
                        objEmployeeDailyWagesRowPFEmployeeAmount.Designation = dtEmployeeRows["Designation"].ToString();
                        objEmployeeDailyWagesRowPFEmployeeAmount.Grade = dtEmployeeRows["Grade"].ToString();
                        objEmployeeDailyWagesRowPFEmployeeAmount.Team = dtEmployeeRows["Team"].ToString();
                        objEmployeeDailyWagesRowPFEmployeeAmount.AttendanceDate = Convert.ToDateTime(dtEmployeeRows["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        objEmployeeDailyWagesRowPFEmployeeAmount.SalaryHeadName = "PFEmployeeAmount";
                        objEmployeeDailyWagesRowPFEmployeeAmount.SalaryHeadAmount = PFEmployeeAmount;
                        objEmployeeDailyWagesRowPFEmployeeAmount.IsEarning = false;

                        objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRowPFEmployeeAmount);

                        Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRowPFEmployerAmount = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                        objEmployeeDailyWagesRowPFEmployerAmount.EmployeeId = dtEmployeeRows["EmployeeId"].ToString();
                        objEmployeeDailyWagesRowPFEmployerAmount.EmployeeName = dtEmployeeRows["EmployeeName"].ToString();
                        objEmployeeDailyWagesRowPFEmployerAmount.EmployeeCode = dtEmployeeRows["EmployeeCode"].ToString();
                        objEmployeeDailyWagesRowPFEmployerAmount.Designation = dtEmployeeRows["Designation"].ToString();
                        objEmployeeDailyWagesRowPFEmployerAmount.Grade = dtEmployeeRows["Grade"].ToString();
                        objEmployeeDailyWagesRowPFEmployerAmount.Team = dtEmployeeRows["Team"].ToString();
                        objEmployeeDailyWagesRowPFEmployerAmount.AttendanceDate = Convert.ToDateTime(dtEmployeeRows["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        objEmployeeDailyWagesRowPFEmployerAmount.SalaryHeadName = "PFEmployerAmount";
                        objEmployeeDailyWagesRowPFEmployerAmount.SalaryHeadAmount = PFEmployerAmount;
                        objEmployeeDailyWagesRowPFEmployerAmount.IsEarning = false;
                        objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRowPFEmployerAmount);


                        Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRowPFPensionFundAmount = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                        objEmployeeDailyWagesRowPFPensionFundAmount.EmployeeId = dtEmployeeRows["EmployeeId"].ToString();
                        objEmployeeDailyWagesRowPFPensionFundAmount.EmployeeName = dtEmployeeRows["EmployeeName"].ToString();
                        objEmployeeDailyWagesRowPFPensionFundAmount.EmployeeCode = dtEmployeeRows["EmployeeCode"].ToString();
                        objEmployeeDailyWagesRowPFPensionFundAmount.Designation = dtEmployeeRows["Designation"].ToString();
                        objEmployeeDailyWagesRowPFPensionFundAmount.Grade = dtEmployeeRows["Grade"].ToString();
                        objEmployeeDailyWagesRowPFPensionFundAmount.Team = dtEmployeeRows["Team"].ToString();
                        objEmployeeDailyWagesRowPFPensionFundAmount.AttendanceDate = Convert.ToDateTime(dtEmployeeRows["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        objEmployeeDailyWagesRowPFPensionFundAmount.SalaryHeadName = "PFPensionFundAmount";
                        objEmployeeDailyWagesRowPFPensionFundAmount.SalaryHeadAmount = PFPensionFundAmount;
                        objEmployeeDailyWagesRowPFPensionFundAmount.IsEarning = false;
                        objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRowPFPensionFundAmount);


                        Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRowEmployeeESIAmount = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                        objEmployeeDailyWagesRowEmployeeESIAmount.EmployeeId = dtEmployeeRows["EmployeeId"].ToString();
                        objEmployeeDailyWagesRowEmployeeESIAmount.EmployeeName = dtEmployeeRows["EmployeeName"].ToString();
                        objEmployeeDailyWagesRowEmployeeESIAmount.EmployeeCode = dtEmployeeRows["EmployeeCode"].ToString();
                        objEmployeeDailyWagesRowEmployeeESIAmount.Designation = dtEmployeeRows["Designation"].ToString();
                        objEmployeeDailyWagesRowEmployeeESIAmount.Grade = dtEmployeeRows["Grade"].ToString();
                        objEmployeeDailyWagesRowEmployeeESIAmount.Team = dtEmployeeRows["Team"].ToString();
                        objEmployeeDailyWagesRowEmployeeESIAmount.AttendanceDate = Convert.ToDateTime(dtEmployeeRows["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        objEmployeeDailyWagesRowEmployeeESIAmount.SalaryHeadName = "EmployeeESIAmount";
                        objEmployeeDailyWagesRowEmployeeESIAmount.SalaryHeadAmount = EmployeeESIAmount;
                        objEmployeeDailyWagesRowEmployeeESIAmount.IsEarning = false;

                        objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRowEmployeeESIAmount);

                        Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRowEmployerESI = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                        objEmployeeDailyWagesRowEmployerESI.EmployeeId = dtEmployeeRows["EmployeeId"].ToString();
                        objEmployeeDailyWagesRowEmployerESI.EmployeeName = dtEmployeeRows["EmployeeName"].ToString();
                        objEmployeeDailyWagesRowEmployerESI.EmployeeCode = dtEmployeeRows["EmployeeCode"].ToString();
                        objEmployeeDailyWagesRowEmployerESI.Designation = dtEmployeeRows["Designation"].ToString();
                        objEmployeeDailyWagesRowEmployerESI.Grade = dtEmployeeRows["Grade"].ToString();
                        objEmployeeDailyWagesRowEmployerESI.Team = dtEmployeeRows["Team"].ToString();
                        objEmployeeDailyWagesRowEmployerESI.AttendanceDate = Convert.ToDateTime(dtEmployeeRows["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        objEmployeeDailyWagesRowEmployerESI.SalaryHeadName = "EmployerESI";
                        objEmployeeDailyWagesRowEmployerESI.SalaryHeadAmount = EmployerESI;
                        objEmployeeDailyWagesRowEmployerESI.IsEarning = false;
                        objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRowEmployerESI);
                    }




                    // Each table 3 row for the day becomes a further deduction line. Its name,
                    // code, designation, grade and team come from the employee master fetched
                    // above, not from the table 3 row.
                    foreach (DataRow drEmployeeNetEarningRow in dtEmployeeNetEarningRow)
                    {
                        Payroll.EmployeeDailyWagesRow objEmployeeDailyWagesRow = objEmployeeDataTable.NewEmployeeDailyWagesRow();
                        objEmployeeDailyWagesRow.EmployeeId = EmployeeId.ToString();
                        objEmployeeDailyWagesRow.EmployeeName = objEmployee.EmployeeName;
                        objEmployeeDailyWagesRow.EmployeeCode = objEmployee.EmployeeCode;
                        objEmployeeDailyWagesRow.Designation = objEmployee.Designation;
                        objEmployeeDailyWagesRow.Grade = objEmployee.Grade;
                        objEmployeeDailyWagesRow.Team = objEmployee.Team;
                        objEmployeeDailyWagesRow.AttendanceDate = Convert.ToDateTime(drEmployeeNetEarningRow["AttendanceDate"]).ToString("dd-MMM-yyyy");
                        objEmployeeDailyWagesRow.SalaryHeadName = drEmployeeNetEarningRow["SalaryHeadName"].ToString();
                        // SalaryHeadAmount is converted without a DBNull check, so a null amount
                        // in table 3 throws InvalidCastException.
                        objEmployeeDailyWagesRow.SalaryHeadAmount = Convert.ToDecimal(drEmployeeNetEarningRow["SalaryHeadAmount"]);
                        objEmployeeDailyWagesRow.IsEarning = false;
                        objEmployeeDataTable.AddEmployeeDailyWagesRow(objEmployeeDailyWagesRow);
                    }

                }


            }


            // Net earnings are copied row for row from table 2, independently of the date loop, so
            // their range is whatever the caller's query returned.
            foreach (DataRow dr in dtEarningDetails.Rows)
            {
                Payroll.EmployeeDailyWageNetEarningRow objEmployeeDailyWageNetEarningRow = objEmployeeDailyWageNetEarningDataTable.NewEmployeeDailyWageNetEarningRow();
                objEmployeeDailyWageNetEarningRow.EmployeeId = dr["EmployeeId"].ToString();
                objEmployeeDailyWageNetEarningRow.EmployeeName = dr["EmployeeName"].ToString();
                objEmployeeDailyWageNetEarningRow.EmployeeCode = dr["EmployeeCode"].ToString();
                objEmployeeDailyWageNetEarningRow.Designation = dr["Designation"].ToString();
                objEmployeeDailyWageNetEarningRow.Grade = dr["Grade"].ToString();
                objEmployeeDailyWageNetEarningRow.Team = dr["Team"].ToString();
                objEmployeeDailyWageNetEarningRow.AttendanceDate = Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy");
                objEmployeeDailyWageNetEarningRow.AbsentDays = Convert.ToDecimal(dr["AbsentDays"]);
                objEmployeeDailyWageNetEarningRow.NetEarning = dr["NetEarning"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["NetEarning"]);


                objEmployeeDailyWageNetEarningDataTable.AddEmployeeDailyWageNetEarningRow(objEmployeeDailyWageNetEarningRow);
            }
            // The returned list has the line-item table at index 0 and the net-earning table at
            // index 1.
            lst.Add(objEmployeeDataTable);
            lst.Add(objEmployeeDailyWageNetEarningDataTable);
            return lst;
        }


        /// <summary>
        /// Builds the PF challan upload text for the given comma-separated employee ids over a date
        /// range. Lines use a #~# separator, or commas with a header and a totals block when
        /// IsCSVFile is set. Any validation failure makes the result a single "Error-" line listing
        /// the messages instead of data.
        /// </summary>
        public StringBuilder PFChallanDailyWageReport_Click(string EmployeeIds, string FromDate, string ToDate, bool IsCSVFile)
        {

            // Only entries that parse as integers survive into the SQL IN list. For example, " 12,
            // abc,7 " becomes "12,7". Null input gives an empty list.
            String SafeEmployeeIds = String.Join(",", (EmployeeIds ?? "").Split(',').Select(id => id.Trim()).Where(id => { int ParsedId; return int.TryParse(id, out ParsedId); }));
            // Dates are turned into month-first invariant text and wrapped in # below, the Access
            // SQL date literal syntax. BETWEEN includes both ends.
            String SafeFromDate = ToAccessDateLiteral(FromDate);
            String SafeToDate = ToAccessDateLiteral(ToDate);

            // Receives the daily statutory amounts joined to employee details, which the loop
            // later selects per employee.
            DataTable dtAttendanceDetails = new DataTable();
            String EmployeeString = @"SELECT Proll_EmployeeDailyStatuory.EmployeeId, Proll_EmployeeDailyStatuory.AttendanceDate, Proll_EmployeeDailyStatuory.PFEmployeeAmount, Proll_EmployeeDailyStatuory.PFEmployerAmount, Proll_EmployeeDailyStatuory.PFPensionFundAmount, Proll_EmployeeDailyStatuory.EmployeeESIAmount, Proll_EmployeeDailyStatuory.EmployerESI, Proll_EmployeeDailyStatuory.ESIGrossAmount, Proll_EmployeeDailyStatuory.GrossSalaryChallan, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.Team, Employees.Grade FROM Proll_EmployeeDailyStatuory INNER JOIN Employees ON (Proll_EmployeeDailyStatuory.EmployeeId = Employees.EmployeeId) AND (Proll_EmployeeDailyStatuory.EmployeeId = Employees.EmployeeId)  where Employees.EmployeeId in (" + SafeEmployeeIds + ") and Proll_EmployeeDailyStatuory.AttendanceDate between #" + SafeFromDate + "# and #" + SafeToDate + "#";
            SmartOfficePayroll_FillDataTable(EmployeeString, "", dtAttendanceDetails, "");


            // Receives the per-day absent figures, which are counted into NCP days for each
            // employee.
            DataTable dtNCPDays = new DataTable();
            String AbsentEmployee = "SELECT * from PRoll_EmployeeDailyActualPresentDays  where EmployeeId in (" + SafeEmployeeIds + ") and AttendanceDate between #" + SafeFromDate + "# and #" + SafeToDate + "#";
            SmartOfficePayroll_FillDataTable(AbsentEmployee, "", dtNCPDays, "");


            StringBuilder sbdStringBuilder = new StringBuilder();
            String strLogMessage = "";
            Payroll.PFChallanReportDataTable objPFChallanReportDataTable = new Payroll.PFChallanReportDataTable();

            // Iterates the caller's raw list, not the filtered one. Blank entries are skipped, but
            // every other entry must be numeric, or Convert.ToInt32 throws FormatException.
            foreach (string EmployeeArray in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(EmployeeArray))
                {
                    DataRow[] EmployeeDetails = dtAttendanceDetails.Select("EmployeeId=" + EmployeeArray);
                    DataRow[] EmployeeNCP = dtNCPDays.Select("EmployeeId=" + EmployeeArray);
                    EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                    Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeArray));
                    Payroll.PFChallanReportRow objPFChallanReportRow = objPFChallanReportDataTable.NewPFChallanReportRow();
                    String PFNumber = objEmployee.PFNo;
                    String UANNumber = objEmployee.UANNo;
                    String BankACNumber = objEmployee.BankAccountNumber;
                    String EmployeeCode = objEmployee.EmployeeCode;
                    objPFChallanReportRow.MemberID = PFNumber;
                    objPFChallanReportRow.UANNo = UANNumber;
                    objPFChallanReportRow.MemberName = objEmployee.EmployeeName;
                    bool HasSpecialChar = false;
                    HasSpecialChar = ContainsSpecialChars(objPFChallanReportRow.MemberName);
                    // An employee with a blank bank account number, or a member name flagged by
                    // ContainsSpecialChars, adds an error line that the check just below turns
                    // into an immediate error result.
                    if (BankACNumber.Trim() == "")
                        strLogMessage += "UAN Number is not available for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;

                    else if (HasSpecialChar)
                        strLogMessage += "Name should not contains Special Character for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;

                    // The check runs once per employee, inside the loop, and once after it. The first employee that
                    // leaves text in strLogMessage ends the whole export: rows built for earlier
                    // employees are dropped, and only the "Error-" text is returned.
                    if (!string.IsNullOrWhiteSpace(strLogMessage))
                    {
                        sbdStringBuilder.AppendLine("Error-" + strLogMessage);
                        return sbdStringBuilder;
                    }

                    // dtDOJ and dtDOR serve as fallbacks when the PF joining or exit date comes
                    // out blank or as DateTime.MinValue.
                    DateTime dtDOB = Convert.ToDateTime(objEmployee.DOB);
                    DateTime dtDOJ = Convert.ToDateTime(objEmployee.DOJ);
                    DateTime dtDOR = Convert.ToDateTime(objEmployee.DOR);

                    string Status = objEmployee.Status;

                    // Joining data is filled only for status "Working" and exit data only for
                    // "Resigned". Any other status leaves both sets of fields unset but still
                    // produces a member row.
                    if (Status == "Working")
                    {
                        objPFChallanReportRow.DateOfJoiningEPF = Convert.ToDateTime(objEmployee.DateOfJoiningPF).ToString("dd/MM/yyyy");
                        objPFChallanReportRow.Gender = objEmployee.Gender == "Male" ? "M" : "F";
                        objPFChallanReportRow.FatherHusbandName = objPFChallanReportRow.Gender == "M" ? Convert.ToString(objEmployee.FatherName) : Convert.ToString(objEmployee.FatherName);
                        // Relation is "F" for a male member and "S" for everyone else, matching
                        // the Gender mapping just above, which gives anything other than "Male" an
                        // "F".
                        objPFChallanReportRow.RelationWithMember = objPFChallanReportRow.Gender == "M" ? "F" : "S";
                        objPFChallanReportRow.DOB = Convert.ToDateTime(objEmployee.DOB).ToString("dd/MM/yyyy");
                        HasSpecialChar = false;
                        HasSpecialChar = ContainsSpecialChars(objPFChallanReportRow.FatherHusbandName);
                        // A PF joining date that formats as 01/01/0001 parses back to
                        // DateTime.MinValue and is replaced by the joining date. For example, an
                        // unset DateOfJoiningPF is reported as the DOJ value.
                        if (objPFChallanReportRow.DateOfJoiningEPF == "") objPFChallanReportRow.DateOfJoiningEPF = dtDOJ.ToString("dd/MM/yyyy");
                        else if (DateTime.ParseExact(objPFChallanReportRow.DateOfJoiningEPF, "dd/MM/yyyy", CultureInfo.CurrentCulture) == DateTime.MinValue) objPFChallanReportRow.DateOfJoiningEPF = dtDOJ.ToString("dd/MM/yyyy");
                        objPFChallanReportRow.DateOfJoiningEPS = objPFChallanReportRow.DateOfJoiningEPF;

                        // This message is added after the in-loop check has already run for this
                        // employee. The employee's row is therefore still built, and the error
                        // surfaces at the next employee's check or at the check after the loop.
                        if (HasSpecialChar)
                            strLogMessage += "Father/Husband Name should not contains Special Character for EmployeeCode-" + EmployeeCode + "." + Environment.NewLine;

                    }

                    if (Status == "Resigned")
                    {
                        objPFChallanReportRow.DateOfExitingEPF = Convert.ToDateTime(objEmployee.DateOfExitPF).ToString("dd/MM/yyyy");
                        objPFChallanReportRow.DateOfExitingEPS = Convert.ToDateTime(objEmployee.DateOfExitPF).ToString("dd/MM/yyyy");
                        // Only the first character of ReasonForLeaving is exported as the leaving
                        // code. An empty reason gives an empty code.
                        objPFChallanReportRow.ReasonForLeaving = objEmployee.ReasonForLeaving == string.Empty ? "" : objEmployee.ReasonForLeaving.Substring(0, 1);

                        if (objPFChallanReportRow.DateOfExitingEPF == "") objPFChallanReportRow.DateOfExitingEPF = dtDOR.ToString("dd/MM/yyyy");
                        else if (DateTime.ParseExact(objPFChallanReportRow.DateOfExitingEPF, "dd/MM/yyyy", CultureInfo.CurrentCulture) == DateTime.MinValue) objPFChallanReportRow.DateOfExitingEPF = dtDOR.ToString("dd/MM/yyyy");


                    }




                    // The difference contribution and account 21 amount are never added to in this
                    // method, so every row carries 0 for them.
                    Int32 EPFWage = 0;
                    Int32 EPSWage = 0;
                    Int32 EPFEmployeeAmount = 0;
                    Int32 EPFPensionAmount = 0;
                    Int32 EPFEmployerAmount = 0;
                    Int32 EPF_EPS_DiffContriAmount = 0;
                    Int32 TotalWages = 0;
                    Int32 Acc21Amount = 0;
                    Int32 NCPDays = 0;
                    foreach (DataRow dr in EmployeeDetails)
                    {
                        // Both EPF and EPS wages sum the same daily GrossSalaryChallan, so they
                        // are always equal, and TotalWages tracks EPSWage. For example, three days
                        // of 500 give 1500 for all three.
                        EPFWage = EPFWage + Convert.ToInt32(dr["GrossSalaryChallan"]);
                        EPSWage = EPSWage + Convert.ToInt32(dr["GrossSalaryChallan"]);
                        TotalWages = EPSWage;
                        EPFEmployeeAmount = EPFEmployeeAmount + Convert.ToInt32(dr["PFEmployeeAmount"]);
                        EPFPensionAmount = EPFPensionAmount + Convert.ToInt32(dr["PFPensionFundAmount"]);
                        EPFEmployerAmount = EPFEmployerAmount + Convert.ToInt32(dr["PFEmployerAmount"]);
                    }
                    foreach (DataRow dr in EmployeeNCP)
                    {
                        // A day counts as a non-contributing day only when AbsentDays rounds to
                        // exactly 1. Convert.ToInt16 rounds half to even, so 0.5 rounds to 0 and
                        // is not counted, while 1.5 rounds to 2 and is not counted either. For
                        // example, values 1, 0 and 1 give 2.
                        NCPDays = NCPDays + (Convert.ToInt16(dr["AbsentDays"]) == 1 ? 1 : 0);
                    }

                    objPFChallanReportRow.EPFWage = EPFWage;
                    objPFChallanReportRow.EPSWage = EPSWage;
                    objPFChallanReportRow.EPFContriRemitt = EPFEmployeeAmount;
                    objPFChallanReportRow.EPSContriRemitt = EPFPensionAmount;
                    objPFChallanReportRow.VolPFContri = 0;
                    objPFChallanReportRow.GrossSalaryChallan = TotalWages;
                    objPFChallanReportRow.EPF_EPS_DiffContri = EPF_EPS_DiffContriAmount;
                    objPFChallanReportRow.EmprPFContri = EPFEmployerAmount;
                    objPFChallanReportRow.AccNo21Amount = Acc21Amount;
                    // Employer contribution due and remitted are both set to the same summed
                    // employer PF amount.
                    objPFChallanReportRow.EmployerEPFContriDue = EPFEmployerAmount;
                    objPFChallanReportRow.EmployerEPFContriRemitt = EPFEmployerAmount;
                    objPFChallanReportRow.NCPDays = Convert.ToInt16(NCPDays);
                    objPFChallanReportDataTable.AddPFChallanReportRow(objPFChallanReportRow);

                }
            }
            // This catches messages added after the in-loop check, such as a father or husband
            // name error on the last employee.
            if (!string.IsNullOrWhiteSpace(strLogMessage))
            {
                sbdStringBuilder.AppendLine("Error-" + strLogMessage);
                return sbdStringBuilder;
            }
            // The header is written only for CSV output. The #~# form has no header line.
            string strHeaderLine = "UAN,Member Name,Gross Wages,EPF Wages,EPS WAGES,EDLI WAGES,EPF CONTRI REMITTED,EPS CONTRI REMITTED,EPF EPS DIFF REMITTED,NCP DAYS,REFUND OF ADVANCES";
            if (IsCSVFile) sbdStringBuilder.AppendLine(strHeaderLine);
            foreach (DataRow dr in objPFChallanReportDataTable.Rows)
            {
                // Field order matches the header. EPSWage fills both the EPS and EDLI columns. The
                // EPF contribution column adds voluntary PF, which is 0 here, and the diff column
                // is the employer PF plus EPF_EPS_DiffContri, which is also 0 here. For example,
                // EPFContriRemitt 180 with VolPFContri 0 writes 180.
                String LineValue = dr["UANNo"].ToString() + "#~#" + dr["MemberName"].ToString() + "#~#" + dr["GrossSalaryChallan"].ToString() + "#~#" + dr["EPFWage"].ToString() + "#~#" + dr["EPSWage"].ToString() + "#~#" + dr["EPSWage"].ToString() + "#~#" + (Convert.ToInt64(dr["EPFContriRemitt"]) + Convert.ToInt64(dr["VolPFContri"])).ToString() + "#~#" + Convert.ToInt64(dr["EPSContriRemitt"]).ToString() + "#~#" + (Convert.ToDecimal(dr["EmprPFContri"]) + Convert.ToDecimal(dr["EPF_EPS_DiffContri"])).ToString() + "#~#" + dr["NCPDays"].ToString() + "#~#" + dr["RefundOfAdvance"].ToString();
                // The member lines are built with #~# first and only swapped to commas for CSV, so
                // both formats share one builder.
                if (IsCSVFile) LineValue = LineValue.Replace("#~#", ",");
                sbdStringBuilder.AppendLine(LineValue);
            }
            float AccNo2Percentage = 0;
            float AccNo21Percentage = 0;
            float AccNo22Percentage = 0;

            float AccNo2MinCharges = 0;
            float AccNo22MinCharges = 0;
            float AccNo21MinCharges = 0;


            PFESIRateManagement objPFESIRateManagement = new PFESIRateManagement();
            // Rates are taken as effective on ToDate, so a range spanning a rate change uses the
            // later rate throughout.
            PF_ESICRate objPF_ESICRate = objPFESIRateManagement.GePFESIRateDetailsByEffectiveFrom(Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd"));
            
                AccNo2Percentage = objPF_ESICRate.AccNo2Percentage;
                AccNo21Percentage = objPF_ESICRate.AccNo21Percentage;
                AccNo22Percentage = objPF_ESICRate.AccNo22Percentage;

                AccNo2MinCharges = objPF_ESICRate.AccNo2MinCharges;
                AccNo22MinCharges = objPF_ESICRate.AccNo22MinCharges;
                AccNo21MinCharges = objPF_ESICRate.AccNo21MinCharges;

            // The totals block is appended only to CSV output.
            if (IsCSVFile)
            {
                decimal dEmployeeContriEPF = 0;
                decimal dbAccount1Amount = 0;
                decimal dbAccount10Amount = 0;
                decimal dAccount2Amount = 0;
                decimal dAccount21Amount = 0;

                foreach (DataRow dr in objPFChallanReportDataTable.Rows)
                {
                    // Accumulators are loosely named. dbAccount10Amount sums EPS wages,
                    // dbAccount1Amount sums EPF wages, dEmployeeContriEPF sums employer, voluntary
                    // and employee EPF, dAccount2Amount sums EPS contributions, and
                    // dAccount21Amount sums AccNo21Amount, which is 0 here.
                    dbAccount10Amount = dbAccount10Amount + (dr["EPSWage"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["EPSWage"]));
                    dbAccount1Amount = dbAccount1Amount + (dr["EPFWage"] == DBNull.Value ? decimal.Zero : Convert.ToDecimal(dr["EPFWage"]));
                    dEmployeeContriEPF = dEmployeeContriEPF + (Convert.ToInt64(dr["EmprPFContri"]) + Convert.ToInt64(dr["VolPFContri"]) + Convert.ToInt64(dr["EPFContriRemitt"]));
                    dAccount2Amount = dAccount2Amount + Convert.ToInt64(dr["EPSContriRemitt"]);
                    dAccount21Amount = dAccount21Amount + Convert.ToInt64(dr["AccNo21Amount"]);

                }
                // The account 2 charge is the EPF wage total times its percentage, and the account
                // 22 charge is the EPS wage total times its percentage, each raised to its
                // minimum. For example, 40000 at 0.5 percent gives 200, which a minimum of 500
                // lifts to 500. Account 21 takes its value from the row sums, not from the rate.
                decimal EmployeeCompleteAcc2Amount = dbAccount1Amount * Convert.ToDecimal(AccNo2Percentage / 100);
                decimal EmployeeCompleteAcc22Amount = dbAccount10Amount * Convert.ToDecimal(AccNo22Percentage / 100);


                if (EmployeeCompleteAcc2Amount < Convert.ToDecimal(AccNo2MinCharges)) EmployeeCompleteAcc2Amount = Convert.ToDecimal(AccNo2MinCharges);
                if (EmployeeCompleteAcc22Amount < Convert.ToDecimal(AccNo22MinCharges)) EmployeeCompleteAcc22Amount = Convert.ToDecimal(AccNo22MinCharges);


                // Five blank lines separate the member lines from the totals line.
                sbdStringBuilder.AppendLine("");
                sbdStringBuilder.AppendLine("");
                sbdStringBuilder.AppendLine("");
                sbdStringBuilder.AppendLine("");
                sbdStringBuilder.AppendLine("");
                // Labels and values pair as follows. TotalPFGross is the EPF wage total,
                // Account1Amount the combined EPF contributions, Account10Amount the EPS
                // contribution total, Account2Amount the rate-based account 2 charge,
                // Account21Amount the AccNo21Amount sum, and Account22Amount the rate-based
                // account 22 charge.
                sbdStringBuilder.AppendLine("TotalPFGross," + dbAccount1Amount.ToString() + ",Account1Amount," + dEmployeeContriEPF.ToString() + ",Account10Amount," + dAccount2Amount.ToString() + ",Account2Amount," + EmployeeCompleteAcc2Amount.ToString() + ",Account21Amount," + dAccount21Amount.ToString() + ",Account22Amount," + EmployeeCompleteAcc22Amount.ToString());
            }

            // On success the builder holds only member lines, or member lines followed by the CSV
            // header and totals. On any validation failure it holds just the "Error-" text.
            return sbdStringBuilder;
        }

        /// <summary>
        /// Parses the input with the current culture and rewrites it month-first with the invariant
        /// culture, including a time part. For example, day 5 of month 3 becomes 03/05/ followed by
        /// the year and 00:00:00 when no time was given. Input that does not parse yields an empty
        /// string.
        /// </summary>
        private static string ToAccessDateLiteral(string value)
        {
            DateTime dtValue;
            return DateTime.TryParse(value, out dtValue) ? dtValue.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) : "";
        }

    }
}

/*
 * Builds payroll report data from the payroll database. It stores and fetches one base64 payslip
 * per employee and month, and assembles Kendo Excel header and footer rows with their placeholders
 * filled in. It also gathers PF Form 12A totals and subscriber counts, builds a salary revision
 * history of up to three revisions, and returns rows for the salary and expense dashboards. Each
 * public method opens a connection, runs SQL built by joining strings with dates written as
 * #yyyy-MM-dd#, and closes the connection in a finally block, so it is released even when a query
 * or a date conversion throws. Employee id lists pass through SqlIdList, which keeps only entries
 * that parse as whole numbers.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ralroNor.Data_Access_Layler;
namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement:DatabaseGlobal
    {
        #region Save Payslip
        /// <summary>
        /// Replaces the stored payslip for one employee and month by deleting any existing row and
        /// then inserting the new one, so saving again does not add rows. PayrollMonth must parse
        /// with Convert.ToDateTime under the current culture. If it does not, a FormatException is
        /// thrown after the connection is opened, and the finally block still closes it.
        /// </summary>
        public void SavePayslipBase64(string EmployeeId, string PayrollMonth,string PayslipBase64)
        {
            try
            {
                OpenConnection();
                // The id goes through SqlIdList, so surrounding spaces are trimmed and a value
                // that does not parse as a long becomes an empty string.
                EmployeeId = SqlIdList(EmployeeId);
              
                // The month is reduced to yyyy-MM-dd inside # delimiters, so any time of day in
                // PayrollMonth is dropped and only the calendar day is compared.
                string strQry = "Delete from Proll_EmployeePayslips where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(strQry, "");

                // The same normalised date is written as the key. The payslip text passes through
                // EscapeSqlValue before it is placed between quotes, while the id and the date are
                // inserted as they are.
                strQry = "Insert into Proll_EmployeePayslips(EmployeeId,PayrollMonth,Payslip) values('" + EmployeeId + "','" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "','" + EscapeSqlValue(PayslipBase64) + "')";
                SmartOfficePayroll_ExecuteNonQuery(strQry, "");
            }
            finally
            {
                CloseConnection();
            }
          
        }
        #endregion

        #region Get Payslip Base64
        /// <summary>
        /// Returns the stored base64 payslip for one employee and month, using the same id cleaning
        /// and date normalisation as SavePayslipBase64, so a payslip saved there is found by the
        /// same arguments.
        /// </summary>
        public string GetPayslipBase64(string EmployeeId, string PayrollMonth)
        {
            try
            {
                OpenConnection();
                EmployeeId = SqlIdList(EmployeeId);
                string strQry = "Select  Payslip from Proll_EmployeePayslips where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(strQry, "");
                // ExecuteScalarString returns the Payslip column of the first matching row as a
                // string.
                return SmartOfficePayroll_ExecuteScalarString(strQry, "");
            }
            finally
            {
                CloseConnection();
            }

        }
        #endregion

        #region Get Kendo Excel Header list
        /// <summary>
        /// Builds the header and footer layout of a customised payroll Excel export. It first
        /// resolves the month record and the employee, department and company names through their
        /// own managers, before this class opens its connection. It then reads every cell
        /// definition of the report, fills in the placeholders, records ColumnSum markers, and
        /// splits the lines into header and footer lists ordered by their number.
        /// </summary>
        public KendoExcelExportModel GetKendoExcelHeaderList(int CustomizePayrollReportId, string PayRollMonth, string StaffCode, string Company, string Department)
        {
            KendoExcelExportModel objKendoExcelExportModel = new KendoExcelExportModel();
            // Created up front, so the caller receives an empty list rather than null when no cell
            // asks for a column sum.
            objKendoExcelExportModel.objKnedoColumnSumList = new List<KnedoColumnSum>();
           
            // Normalised once to yyyy-MM-dd. The same string is then used for the month lookup and
            // later parsed again for the {PayrollMonth} text.
            PayRollMonth = Convert.ToDateTime(PayRollMonth).ToString("yyyy-MM-dd");
            List<KendoExcelHeader> objKendoExcelHeaderList = new List<KendoExcelHeader>();
            List<KendoExcelHeader> objKendoExcelFooterList = new List<KendoExcelHeader>();

            PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
            // The month record supplies SalaryCalendayDays, which is substituted into every cell
            // read below.
            PRoll_Month objPRoll_Month = objPRoll_MonthManagement.GetPRoll_MonthDetailsByMonth(PayRollMonth);

            // The names default to empty, so a placeholder for a filter that was not given is
            // replaced with empty text.
            string EmployeeName = "",  CompanyName = "", DepartmentName = "";
            if (!string.IsNullOrWhiteSpace(StaffCode))
            {
                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                Employee objEmployee = objEmployeeManagement.GetEmployeeDetailsByEmployeeCode(StaffCode);
                EmployeeName = objEmployee.EmployeeName;
            }

            // The value "0" means no department filter. In that case no lookup is made and
            // {DepartmentName} becomes empty.
            if (Department != "0")
            {
                DepartmentManagement objDepartmentManagement = new DepartmentManagement();
                DepartmentName = objDepartmentManagement.getDepartmentSNameByDepartmentId(Department);
            }

            // The same "0" convention applies to the company filter and {CompanyName}.
            if (Company != "0")
            {
                CompanyDAL objCompanyDAL = new CompanyDAL();
                CompanyName = objCompanyDAL.getCompanySNameByCompanyId(Company);
            }

            try
            {
                OpenConnection();
                // Loads every cell of every header and footer line of the report in one query. The
                // final line order is set later by HeaderOrder, not by this ORDER BY.
                string strQry = "Select  * from PayrollCustomizeReport_Header where CustomizePayrollReportId=" + CustomizePayrollReportId.ToString() + " order by HeaderType desc";
                DataTable dtb = SmartOfficePayroll_ReturnDataTable(strQry, "");

                // ToTable(true, "HeaderType") gives the distinct HeaderType values, so the loop
                // runs once per line of the header or footer.
                DataTable dtHeader = dtb.DefaultView.ToTable(true, "HeaderType");
                foreach (DataRow row in dtHeader.Rows)
                {
                    string HeaderType = row["HeaderType"].ToString();
                    // The line number is carried in the type name. For example, "header3" becomes
                    // 3 and "Footer1" becomes 1. Replace is case-sensitive, so a form such as
                    // "Header3" keeps letters and makes Convert.ToInt16 throw a FormatException.
                    int HeaderOrder = Convert.ToInt16(HeaderType.Replace("header", "").Replace("Footer", ""));
                    // Takes the cells of this line sorted by CellNumber, so they are added left to
                    // right.
                    DataRow[] dr = dtb.Select("HeaderType='" + HeaderType + "'", "CellNumber");
                  
                    KendoExcelHeader objKendoExcelHeader = new KendoExcelHeader();
                    objKendoExcelHeader.objKendoExcelCellList= new List<KendoExcelCell>();
                    // Only a type containing lower-case "header" counts as a header. Every other
                    // type goes to the footer list.
                    objKendoExcelHeader.IsHeader = HeaderType.Contains("header");
                    objKendoExcelHeader.HeaderOrder = HeaderOrder;

                    foreach (DataRow r in dr)
                    {
                        // Height is set again for each cell, so the CellHeight of the last cell in
                        // CellNumber order is the one kept for the line.
                        objKendoExcelHeader.height = Convert.ToInt16(r["CellHeight"]);
                        KendoExcelCell objKendoExcelCell = new KendoExcelCell();
                        objKendoExcelCell.colSpan = Convert.ToInt16(r["CellMergeColumns"]);
                        objKendoExcelCell.fontSize = Convert.ToInt16(r["CellFontSize"]);
                        objKendoExcelCell.HeaderType = HeaderType;
                          
                        // Placeholders are replaced in a chain. {CurrentDateTime} uses the
                        // server's local clock, and {PayrollMonth} is shown as MMM-yyyy from the
                        // normalised month.
                        objKendoExcelCell.value = Convert.ToString(r["CellValue"]).Replace("{SalaryCalendayDays}",objPRoll_Month.SalaryCalendayDays.ToString())
                            .Replace("{EmployeeName}", EmployeeName)
                            .Replace("{DepartmentName}", DepartmentName)
                            .Replace("{CompanyName}", CompanyName)
                            .Replace("{CurrentDateTime}", DateTime.Now.ToString("dd/MMM/yyyy HH:mm"))
                            .Replace("{PayrollMonth}", Convert.ToDateTime(PayRollMonth).ToString("MMM-yyyy"));

                        // A cell whose value contains "ColumnSum" marks a column total for the
                        // caller to fill. For example, "ColumnSum5" gives CellNumber 5 and
                        // ColumnSumName "ColumnSum5", with a starting sum of 0. Any other text
                        // left beside the digits makes Convert.ToInt16 throw.
                        if (objKendoExcelCell.value.Contains("ColumnSum"))
                        {
                            KnedoColumnSum objKnedoColumnSum = new KnedoColumnSum();
                            objKnedoColumnSum.CellNumber= Convert.ToInt16(objKendoExcelCell.value.Replace("ColumnSum",""));
                            objKnedoColumnSum.ColumnSum = 0;
                            objKnedoColumnSum.ColumnSumName = "ColumnSum" + objKnedoColumnSum.CellNumber.ToString();
                            objKendoExcelExportModel.objKnedoColumnSumList.Add(objKnedoColumnSum);
                        }

                        objKendoExcelCell.textAlign = Convert.ToString(r["CellTextAlign"]);
                        objKendoExcelCell.bold = Convert.ToBoolean(r["bold"]);
                        objKendoExcelCell.italic = Convert.ToBoolean(r["italic"]);
                        objKendoExcelCell.color = Convert.ToString(r["color"]);
                        objKendoExcelCell.background = Convert.ToString(r["background"]);
                        objKendoExcelCell.fontName = Convert.ToString(r["fontName"]);
                        objKendoExcelCell.hAlign = Convert.ToString(r["hAlign"]);
                        // A null IsShowBorder is read as false. The bold and italic columns have
                        // no such guard and go straight through Convert.ToBoolean.
                        objKendoExcelCell.IsShowBorder = r["IsShowBorder"]!=DBNull.Value && Convert.ToBoolean(r["IsShowBorder"]);
                        objKendoExcelCell.vAlign = Convert.ToString(r["vAlign"]);
                        objKendoExcelHeader.objKendoExcelCellList.Add(objKendoExcelCell);
                    }

                    // Each finished line goes to the header list or the footer list according to
                    // IsHeader.
                    if (objKendoExcelHeader.IsHeader)
                        objKendoExcelHeaderList.Add(objKendoExcelHeader);
                    else
                        objKendoExcelFooterList.Add(objKendoExcelHeader);
                }
            }
            finally
            {
                CloseConnection();
            }

            // Both lists are sorted by HeaderOrder from high to low. For example, lines numbered
            // 1, 3 and 2 come out as 3, 2, 1.
            objKendoExcelExportModel.objKendoExcelHeader = objKendoExcelHeaderList.OrderByDescending(obj => obj.HeaderOrder).ToList();
            objKendoExcelExportModel.objKendoExcelFooter = objKendoExcelFooterList.OrderByDescending(obj => obj.HeaderOrder).ToList();
            return objKendoExcelExportModel;
        }
        #endregion

        /// <summary>
        /// Collects PF Form 12A figures for one salary month over a list of employees. It sums
        /// deduction columns, counts employees and subscriber movements, and returns a DataSet
        /// whose first table is a one-row summary built from these values and whose second table is
        /// the companies list.
        /// </summary>
        public DataSet PFForm12A(string EmployeeIds,string SalaryMonth)
        {
            try
            {
                OpenConnection();
                EmployeeIds = SqlIdList(EmployeeIds);
                int finyear;
                // SalaryMonth is parsed several times in this method, and each parse uses the
                // current culture, as elsewhere in the class.
                int month=Convert.ToDateTime(SalaryMonth).Month;
                int year = Convert.ToDateTime(SalaryMonth).Year;
                // The financial year starts in April. A month after March keeps its own year,
                // while January to March belongs to the previous year. For example, February of
                // year Y gives Y-1.
                if(month>3)
                {
                    finyear = year ;
                }
                else
                {
                    finyear = year -  1;
                }
                // These totals start at 0. Any of them that no query below assigns keeps 0 in the
                // summary row.
                decimal TotalCompanyPFGrossAmount =0;
                decimal TotalCompanyEmployerPFGrossAmount=0;
                decimal EmployerAcc1PFGrossAmount = 0;
                decimal ACCNo1AmountRecoveredFromEmployee = 0;
                decimal ACCNo1AmountPayablebyEmployer = 0;
                decimal ACCNo1AmountRemittedByEmployee = 0;
                decimal ACCNo1AdministrativeChargeRecovered = 0;
                decimal ACCNo1AdministrativeChargeRemitted = 0;
                decimal ACCNo10AmountRecoveredFromEmployee = 0;
                decimal ACCNo10AmountPayablebyEmployer = 0;
                decimal ACCNo10AmountRemittedByEmployee = 0;
                decimal ACCNo10AmountRemittedByEmployer = 0;
                decimal ACCNo10AdministrativeChargeRecovered = 0;
				decimal ACCNo10AdministrativeChargeRemitted = 0;
                decimal ACCNo21AmountRecoveredFromEmployee = 0;
                decimal ACCNo21AmountPayablebyEmployer = 0;
                decimal ACCNo21AmountRemittedByEmployee = 0;
                decimal ACCNo21AmountRemittedByEmployer = 0;
                decimal ACCNo21AdministrativeChargeRecovered = 0;
                decimal ACCNo21AdministrativeChargeRemitted = 0;
                decimal ACCNo1AmountRemittedByEmployer= 0;
                int ContractEmployeeCount = 0;
                int EmployeeCount = 0;

                string Currencyperiod = string.Empty;
         
                Currencyperiod = (finyear).ToString() + "-04'+'-01 to " +(finyear).ToString() + (1).ToString() + "-03-30 ";
                // Takes the PF employee percentage from the rate row with the latest EffectiveFrom
                // that falls strictly before the salary month.
                string strQry = "select top 1 PF_EmployeePercentage from PRoll_PF_ESICRates where #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# >EffectiveFrom order by EffectiveFrom desc";
                decimal PFStatuoryRate= SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                 strQry = " select ResponsiblePerosnName,MasterCompanyAddress,MasterCompanyName,'" + Currencyperiod + "'  as CurrencyPeriod,'" + PFStatuoryRate.ToString() +"' as PFStatuoryRate,MasterCompanyGroupCode,MasterCompanyCode from PRoll_MasterCompany ";

                // Each sum below covers only deduction rows for exactly this SalaryMonthYear and
                // the cleaned employee ids.
                strQry = "select sum(PFGrossAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#  and EmployeeId in(" + EmployeeIds + ") "; ;
                TotalCompanyPFGrossAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(EmployerPFGross) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
              TotalCompanyEmployerPFGrossAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(EmployerAcc1PFGrossAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                EmployerAcc1PFGrossAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(PF_EmployeePFAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo1AmountRecoveredFromEmployee = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(PFEmployeerPFAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo1AmountPayablebyEmployer=SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(PF_EmployeePFAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                // This reads the same column as ACCNo1AmountRecoveredFromEmployee, so the two
                // values are always equal. The pairs for the account 1 employer amount, the
                // administrative charge, the account 10 amounts and the account 21 amounts below
                // also read one column each.
                ACCNo1AmountRemittedByEmployee=SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(PFEmployeerPFAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo1AmountRemittedByEmployer= SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(AccNo2Amount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo1AdministrativeChargeRecovered = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                 strQry = " select sum(AccNo2Amount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo1AdministrativeChargeRemitted= SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(PFEmployeerPensionFundAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo10AmountPayablebyEmployer = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                 strQry = "select sum(PFEmployeerPensionFundAmount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo10AmountRemittedByEmployer = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = " select sum(AccNo21Amount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo21AmountPayablebyEmployer = SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(AccNo21Amount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo21AmountRemittedByEmployer=SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select sum(AccNo22Amount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo21AdministrativeChargeRecovered=SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                strQry = "select  sum(AccNo22Amount) from PRoll_ActualEmployeePF_ESI_PT_Deductions where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and EmployeeId in(" + EmployeeIds + ") "; ;
                ACCNo21AdministrativeChargeRemitted= SmartOfficePayroll_ExecuteScalarDecimal(strQry, "");

                // Counts active contract employees in the list whose DOR is after the salary
                // month.
                strQry = "select  count(*) from employees where DOR> #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "# and RecordStatus=1 and IsContractEmployee=1  and EmployeeId in(" + EmployeeIds + ") "; ;
                ContractEmployeeCount= SmartOfficePayroll_ExecuteScalarInt(strQry, "");

                // The non-contract count treats a null IsContractEmployee the same as 0.
                strQry = " select count(*) from employees where DOR> #" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#  and RecordStatus=1 and (IsContractEmployee=0 or IsContractEmployee is null)    and EmployeeId in(" + EmployeeIds + ") "; ;
                EmployeeCount= SmartOfficePayroll_ExecuteScalarInt(strQry, "");

                DateTime midLastMonth = DateTime.MinValue;
                DateTime midCurrentMonth = DateTime.MinValue;

                // DATEDIFF(m,0,d) counts whole months from the base date. Adding one more month
                // and then subtracting one second gives the last second of the salary month. For a
                // March salary month, that is 23:59:59 on the last day of March.
                string date = "Select DATEADD(s,-1,DATEADD(mm, DATEDIFF(m,0,#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#" + ")+1,0))";
                midLastMonth=SmartOfficePayroll_ExecuteScalarDateTime(date, "");
                // Without the extra month, the result is the last second of the previous month.
                // For March, that is the end of February. These two instants bound the windows
                // used in the counts below.
                date = "Select DATEADD(s,-1,DATEADD(mm, DATEDIFF(m,0,#" + Convert.ToDateTime(SalaryMonth).ToString("yyyy-MM-dd") + "#" + "),0))";
                midCurrentMonth = SmartOfficePayroll_ExecuteScalarDateTime(date, "");

               
                int NoOfSubscriberAsPerLastMonth = 0;
                int NoOfNewSubscriber = 0;
                int NoOfSubscriberLeftService = 0;
                int NetNoOfSubscriber = 0;

                 // Counts active listed employees whose DOR is after the end of the previous
                 // month, that is, those still on the roll when the salary month began.
                 strQry = "select count(*) from employees where DOR>#" + midCurrentMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "# and RecordStatus=1 and EmployeeId in(" + EmployeeIds + ") "; ;
                 NoOfSubscriberAsPerLastMonth =SmartOfficePayroll_ExecuteScalarInt(strQry, "");

                 // BETWEEN includes both bounds, so the window runs from the last second of the
                 // previous month to the last second of the salary month.
                 strQry = "select count(*) from employees where DOJ between #" + midCurrentMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) +"# and #" + midLastMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "# and RecordStatus=1 and EmployeeId in(" + EmployeeIds + ") "; ;
                 NoOfNewSubscriber= SmartOfficePayroll_ExecuteScalarInt(strQry, "");

                 strQry = "select  count(*) from employees where DOR between #" + midCurrentMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) +"# and #" + midLastMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "# and RecordStatus=1 and EmployeeId in(" + EmployeeIds + ") "; ;
                NoOfSubscriberLeftService= SmartOfficePayroll_ExecuteScalarInt(strQry, "");

                 strQry = "select count(*) from employees where DOJ between #" + midCurrentMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) +"# and #" + midLastMonth.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "# and RecordStatus=1 and   IsContractEmployee='true' and EmployeeId in(" + EmployeeIds + ") "; ;
                 // This reassigns ContractEmployeeCount. The value placed in the summary row is
                 // therefore the number of contract employees who joined within the window, not
                 // the count taken earlier.
                 ContractEmployeeCount = SmartOfficePayroll_ExecuteScalarInt(strQry, "");

                 // The summary row is a SELECT of literal values, each aliased to a field name.
                 // NetNoOfSubscriber is computed in SQL as the last-month count minus those who
                 // left plus those who joined. For example, 50 - 3 + 5 gives 52.
                 strQry = "select " + ACCNo1AmountRemittedByEmployer.ToString() + " as ACCNo1AmountRemittedByEmployer," + 
                     TotalCompanyPFGrossAmount.ToString() + 
                     " as TotalCompanyPFGrossAmount," + TotalCompanyEmployerPFGrossAmount.ToString() + 
                     " as TotalCompanyEmployerPFGrossAmount," + EmployerAcc1PFGrossAmount.ToString() + 
                     " as EmployerAcc1PFGrossAmount," + ACCNo1AmountRecoveredFromEmployee.ToString() + 
                     " as ACCNo1AmountRecoveredFromEmployee," + ACCNo1AmountPayablebyEmployer.ToString() + 
                     " as ACCNo1AmountPayablebyEmployer," + ACCNo1AmountRemittedByEmployee.ToString() + 
                     " as ACCNo1AmountRemittedByEmployee," + ACCNo1AdministrativeChargeRecovered.ToString() +
                     " as ACCNo1AdministrativeChargeRecovered," + ACCNo1AdministrativeChargeRemitted.ToString() + 
                     " as ACCNo1AdministrativeChargeRemitted," + ACCNo10AmountRecoveredFromEmployee.ToString() + 
                     " as ACCNo10AmountRecoveredFromEmployee," + ACCNo10AmountPayablebyEmployer.ToString() +
                     " as ACCNo10AmountPayablebyEmployer," + ACCNo10AmountRemittedByEmployee.ToString() +
                     "  as ACCNo10AmountRemittedByEmployee," + ACCNo10AdministrativeChargeRecovered.ToString() +
                     "  as ACCNo10AdministrativeChargeRecovered," + ACCNo10AdministrativeChargeRemitted.ToString() +
                     " as ACCNo10AdministrativeChargeRemitted," + ACCNo21AmountRecoveredFromEmployee.ToString() +
                     " as ACCNo21AmountRecoveredFromEmployee," + ACCNo21AmountPayablebyEmployer.ToString() + 
                     " as ACCNo21AmountPayablebyEmployer," + ACCNo21AmountRemittedByEmployee.ToString() +
                     " as ACCNo21AmountRemittedByEmployee," + ACCNo21AdministrativeChargeRecovered.ToString() +
                     " as ACCNo21AdministrativeChargeRecovered," + 
                     ACCNo21AdministrativeChargeRemitted.ToString() + 
                     "  as ACCNo21AdministrativeChargeRemitted," + 
                     NoOfSubscriberAsPerLastMonth.ToString() + 
                     " as NoOfSubscriberAsPerLastMonth," + NoOfNewSubscriber.ToString() +
                     " as NoOfNewSubscriber," + NoOfSubscriberLeftService.ToString() + 
                     " as NoOfSubscriberLeftService,(" + NoOfSubscriberAsPerLastMonth.ToString() + "-" + NoOfSubscriberLeftService.ToString() + "+" + NoOfNewSubscriber.ToString() + ") as NetNoOfSubscriber," +
                     ACCNo10AmountRemittedByEmployer.ToString() + " as ACCNo10AmountRemittedByEmployer," +
                     ACCNo21AmountRemittedByEmployer.ToString() + " as ACCNo21AmountRemittedByEmployer,"+
                     ContractEmployeeCount.ToString() + " as ContractEmployeeCount";

                string strCompanyQry = "select * from companies ";
                DataTable dtb1 = new DataTable();

                // dtb1 receives the one-row summary.
                SmartOfficePayroll_FillDataTable(strQry, "", dtb1, "");

                DataTable dtb2 = new DataTable();
                SmartOfficePayroll_FillDataTable(strCompanyQry, "", dtb2, "");

                // Tables are added in a fixed order: index 0 is the summary and index 1 is the
                // companies table.
                DataSet dsPFForm12A = new DataSet();
                dsPFForm12A.Tables.Add(dtb1);
                dsPFForm12A.Tables.Add(dtb2);

                SmartOfficePayroll_FillDataset(strQry, "", dsPFForm12A, "");
                return dsPFForm12A;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Builds one row per listed employee with their three most recent salary revisions from
        /// employeesgrossctc. Each revision shows the effective date, the last-modified time and
        /// the gross salary. Ids with no revision rows get no output row.
        /// </summary>
        public DataTable EmployeeSalaryRevisionHistory(string EmployeeIds)
        {
            try
            {
                OpenConnection();
                EmployeeIds = SqlIdList(EmployeeIds);
                // Revision columns are strings, so revisions that do not exist and null values can
                // be left as empty text.
                DataTable dtRevison = new DataTable();
              
               dtRevison.Columns.Add("EmployeeCode", typeof(string));
                dtRevison.Columns.Add("EmployeeName", typeof(string));
            dtRevison.Columns.Add("DOJ", typeof(DateTime));
                dtRevison.Columns.Add("Revision1EffFrom", typeof(string));
                dtRevison.Columns.Add("Revision1UpdatedOn", typeof(string));
                dtRevison.Columns.Add("Revision1Amount", typeof(string));
                dtRevison.Columns.Add("Revision2EffFrom", typeof(string));
                dtRevison.Columns.Add("Revision2UpdatedOn", typeof(string));
                dtRevison.Columns.Add("Revision2Amount", typeof(string));
                dtRevison.Columns.Add("Revision3EffFrom", typeof(string));
                dtRevison.Columns.Add("Revision3UpdatedOn", typeof(string));
                dtRevison.Columns.Add("Revision3Amount", typeof(string));

                // Reads all revisions of all listed employees in one query, then splits them per
                // employee in memory below.
                string strQry = "select employeesgrossctc.EmployeeId,EmployeeCode,EmployeeName,DOJ,employeesgrossctc.EffectiveFrom,DerivableTotal,GrossSalary,CTC,LastModifiedDate from employeesgrossctc inner join employees on employeesgrossctc.employeeid=employees.employeeid where employeesgrossctc.employeeid in (" + EmployeeIds + ")";
                DataTable dt = new DataTable();
                SmartOfficePayroll_FillDataTable(strQry, "", dt, "");

                // Walks the cleaned ids in the caller's order. A repeated id produces a repeated
                // output row.
                foreach(string eid in EmployeeIds.Split(','))
                {
                    if(!string.IsNullOrWhiteSpace(eid))
                    {
                        // Sorting by EffectiveFrom descending puts the newest revision at index 0.
                        DataRow[] dr = dt.Select("EmployeeId=" + eid, "EffectiveFrom desc");

                        if (dr.Length > 0)
                        {
                            string EmployeeCode = dr[0]["EmployeeCode"].ToString();
                            string EmployeeName = dr[0]["EmployeeName"].ToString();
                            DateTime DOJ = Convert.ToDateTime(dr[0]["DOJ"]);
                            string Revision1EffFrom = Convert.ToDateTime(dr[0]["EffectiveFrom"]).ToString("dd-MMM-yyyy");
                            // A null LastModifiedDate or GrossSalary is shown as an empty string
                            // instead of throwing.
                            string Revision1UpdatedOn = dr[0]["LastModifiedDate"] == DBNull.Value ? "" : Convert.ToDateTime(dr[0]["LastModifiedDate"]).ToString("dd-MMM-yyyy HH:mm:ss");
                            string Revision1Amount = dr[0]["GrossSalary"] == DBNull.Value ? "" : Convert.ToDecimal(dr[0]["GrossSalary"]).ToString();
                            string Revision2EffFrom = "", Revision2UpdatedOn = "", Revision2Amount = "", Revision3EffFrom = "", Revision3UpdatedOn = "", Revision3Amount = "";
                            // The second and third revisions are filled only when that many rows
                            // exist. For example, an employee with five revisions shows only the
                            // newest three, and one with a single revision leaves the other six
                            // fields empty.
                            if (dr.Length > 1)
                            {
                                Revision2EffFrom = Convert.ToDateTime(dr[1]["EffectiveFrom"]).ToString("dd-MMM-yyyy");
                                Revision2UpdatedOn = dr[1]["LastModifiedDate"] == DBNull.Value ? "" : Convert.ToDateTime(dr[1]["LastModifiedDate"]).ToString("dd-MMM-yyyy HH:mm:ss");
                                Revision2Amount = dr[1]["GrossSalary"] == DBNull.Value ? "" : Convert.ToDecimal(dr[1]["GrossSalary"]).ToString();

                                if (dr.Length > 2)
                                {
                                    Revision3EffFrom = Convert.ToDateTime(dr[2]["EffectiveFrom"]).ToString("dd-MMM-yyyy");
                                    Revision3UpdatedOn = dr[2]["LastModifiedDate"] == DBNull.Value ? "" : Convert.ToDateTime(dr[2]["LastModifiedDate"]).ToString("dd-MMM-yyyy HH:mm:ss");
                                    Revision3Amount = dr[2]["GrossSalary"] == DBNull.Value ? "" : Convert.ToDecimal(dr[2]["GrossSalary"]).ToString();

                                }
                            }
                            // The values are passed in the same order as the columns were added
                            // above.
                            dtRevison.Rows.Add(EmployeeCode, EmployeeName, DOJ, Revision1EffFrom, Revision1UpdatedOn, Revision1Amount, Revision2EffFrom, Revision2UpdatedOn, Revision2Amount, Revision3EffFrom, Revision3UpdatedOn, Revision3Amount);
                        }
                    }
                   
                }
                return dtRevison;
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns salary rows for the dashboard: net earning above zero, paid out, with the
        /// payroll month inside the inclusive date range, for active employees, companies and
        /// departments. FilterExpression is added verbatim after a final "and", so it must be a
        /// complete SQL condition. Because the joins are inner joins, an employee missing any
        /// lookup row is left out.
        /// </summary>
        public DataTable SalaryTransactionDashBoard(string FromDate,string ToDate,string FilterExpression)
        {
            // The table is created outside the try block so it can be returned after the
            // connection is closed.
            DataTable dtb =new DataTable();
            try
            {
                OpenConnection();
                string strQry = "SELECT         Departments.DepartmentSName, Categories.CategorySName, Companies.CompanySName, PRoll_EmployeeNetEarnings.NetEarning,GrossTotal,TotalDeduction,PRoll_EmployeeNetEarnings.PayrollMonth, Locations.LocationName, Designations.DesignationsName FROM            Employees INNER JOIN PRoll_EmployeeNetEarnings ON Employees.EmployeeId = PRoll_EmployeeNetEarnings.EmployeeId INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId INNER JOIN Locations ON Employees.Location = Locations.LocationId INNER JOIN Designations ON Employees.Designation = Designations.DesignationId  where  PayrollMonth between   #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and NetEarning>0 and IsPayOut='true' and Employees.RecordStatus=1 and Companies.RecordStatus=1 and Departments.RecordStatus=1 and " + FilterExpression;
                SmartOfficePayroll_FillDataTable(strQry, "", dtb, "");

            }
            finally
            {
                CloseConnection();
            }
            return dtb;
        }

        /// <summary>
        /// Returns approved expense claims, joined to their employee's company, department,
        /// designation, location and expense subcategory. It applies the same inclusive month
        /// range, active-record checks and verbatim FilterExpression rule as
        /// SalaryTransactionDashBoard.
        /// </summary>
        public DataTable ExpenseClaimDashBoard(string FromDate, string ToDate, string FilterExpression)
        {
            DataTable dtb = new DataTable();
            try
            {
                OpenConnection();
                string strQry = "SELECT PRoll_EmployeeExpenseClaim.PayrollMonth, PRoll_EmployeeExpenseClaim.Amount, PRoll_EmployeeExpenseClaim.IsApproved, Locations.LocationName, Companies.CompanySName,Departments.DepartmentSName, Companies.CompanyId, Departments.DepartmentId, Designations.DesignationId, Designations.DesignationsName, Locations.LocationId,PRoll_ExpenseSubCategory.ExpenseSubCategory FROM PRoll_EmployeeExpenseClaim INNER JOIN Employees ON PRoll_EmployeeExpenseClaim.EmployeeId = Employees.EmployeeId INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN Designations ON Employees.Designation = Designations.DesignationId INNER JOIN Locations ON Employees.Location = Locations.LocationId INNER JOIN PRoll_ExpenseSubCategory ON PRoll_EmployeeExpenseClaim.ExpenseSubCategoryId = PRoll_ExpenseSubCategory.ExpenseSubCategoryId where  PayrollMonth between   #" + Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd") + "# and #" + Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd") + "# and IsApproved=1 and Employees.RecordStatus=1 and Companies.RecordStatus=1 and Departments.RecordStatus=1 and " + FilterExpression;
                SmartOfficePayroll_FillDataTable(strQry, "", dtb, "");

            }
            finally
            {
                CloseConnection();
            }
            return dtb;
        }

        /// <summary>
        /// Cleans a comma-separated id list by trimming each entry and keeping only those that
        /// long.TryParse accepts, then joins them again with commas. For example, " 12, abc,7 "
        /// becomes "12,7". A null or blank input, or one where every entry is rejected, gives an
        /// empty string.
        /// </summary>
        private static string SqlIdList(string ids)
        {
            if (string.IsNullOrWhiteSpace(ids))
                return "";
            return string.Join(",", ids.Split(',').Select(id => id.Trim()).Where(id => { long n; return long.TryParse(id, out n); }));
        }

        #region Class
        /// <summary>
        /// Holds the PF Form 12A figures as typed properties. Most of its names match the aliases
        /// selected for the summary row in PFForm12A, and the MasterCompany fields match the
        /// columns of PRoll_MasterCompany.
        /// </summary>
        public class PF_Form12A 
        {
           public string MasterCompanyGroupCode { get; set; }
            public string MasterCompanyCode { get; set; }
            public string MasterCompanyName { get; set; }
            public string MasterCompanyAddress { get; set; }
            public string ResponsiblePerosnName { get; set; }
            /// <summary>
            /// The period and the statutory rate are held as text, matching the quoted string
            /// literals that PFForm12A builds for them.
            /// </summary>
            public string CurrencyPeriod { get; set; }
            public string PFStatuoryRate { get; set; }
            public decimal TotalCompanyPFGrossAmount { get; set; }
            public decimal TotalCompanyEmployerPFGrossAmount { get; set; }
            public decimal EmployerAcc1PFGrossAmount { get; set; }
            public decimal ACCNo1AmountRecoveredFromEmployee { get; set; }
            public decimal ACCNo1AmountPayablebyEmployer { get; set; }
            public decimal ACCNo1AmountRemittedByEmployee { get; set; }
            public decimal ACCNo1AdministrativeChargeRecovered { get; set; }
            public decimal ACCNo1AdministrativeChargeRemitted { get; set; }
            public decimal ACCNo10AmountRecoveredFromEmployee { get; set; }
            public decimal ACCNo10AmountPayablebyEmployer { get; set; }
            public decimal ACCNo10AmountRemittedByEmployee { get; set; }
            public decimal ACCNo10AdministrativeChargeRecovered { get; set; }
            public decimal ACCNo10AdministrativeChargeRemitted { get; set; }
            public decimal ACCNo21AmountRecoveredFromEmployee { get; set; }
            public decimal ACCNo21AmountPayablebyEmployer { get; set; }
            public decimal ACCNo21AmountRemittedByEmployee { get; set; }
            public decimal ACCNo21AdministrativeChargeRecovered { get; set; }
            public decimal ACCNo21AdministrativeChargeRemitted { get; set; }
            public int NoOfSubscriberAsPerLastMonth { get; set; }
            public int NoOfNewSubscriber { get; set; }
            public int NoOfSubscriberLeftService { get; set; }
            public int NetNoOfSubscriber { get; set; }
            public decimal ACCNo10AmountRemittedByEmployer { get; set; }
            public decimal ACCNo21AmountRemittedByEmployer { get; set; }
            public int ContractEmployeeCount { get; set; }
        } 
        #endregion
    }
}

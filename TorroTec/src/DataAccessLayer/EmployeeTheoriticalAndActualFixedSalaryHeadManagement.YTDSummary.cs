/*
 * Reads published payroll results for one employee and one financial year and reshapes them into
 * year-to-date figures, plus a few lookups used when preparing salary runs. GetEmployeeYTDSummary
 * gathers regular and additional earnings, regular and additional deductions, and per-month PF,
 * PT, ESI and TDS figures into two in-memory DataTables. It then folds them into one
 * EmployeeYTDSummary per distinct head name, with twelve month slots and a total.
 * GetEmployeeYTDSummaryMonthly calls it and turns those rows around into twelve month buckets plus
 * one yearly total per head. The remaining methods build SQL strings for employee lists, employee
 * counts and master tables, and hand them to the fill and scalar helpers this class calls.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using TorroTec.Models;


#endregion


namespace TorroTec.DataAccessLayer
{
    ///<summary>
    /// Gets employee fix master info
    ///<summary>
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// Builds the year-to-date view for one employee: every earning head first, then every
        /// deduction head. Each head gets amounts placed in Month1 to Month12 by position from the
        /// financial year's first month, summed into TotalAmount. Only published months contribute,
        /// through the IsPublishPayslip filter on proll_Month in the head queries and the per-month
        /// check in the statutory loop. A head with no row in a month gets 0 for that slot, and a
        /// head with no rows at all in the year produces no entry.
        /// </summary>
        public List<EmployeeYTDSummary> GetEmployeeYTDSummary(int EmployeeId, int FinancialYear)
        {
            List<EmployeeYTDSummary> employeeTAHeads_ = new List<EmployeeYTDSummary>();
            OpenConnection();
            // Both bounds come back from CommonFunction as strings and are parsed with
            // Convert.ToDateTime under the current culture. fromDate is later stepped forward as a
            // loop cursor, so it does not keep the year's start.
            DateTime fromDate = Convert.ToDateTime(CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear));//ie., 2016-04-01
            DateTime toDate = Convert.ToDateTime(CommonFunction.GetFinancialYearEndDateByYear(FinancialYear));//ied., 2017-03-31

            // Regular earnings: each row is one head for one month. Rows are limited to this
            // employee, to months flagged IsPublishPayslip in proll_Month, and to SalaryMonthYear
            // between the two bounds inclusive. The bounds are written as yyyy-MM-dd literals
            // enclosed in # characters, the date form every query in this method uses.
            string qry_cmd = "SELECT SalaryHeadName, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId,SalaryHeadAmount,SalaryMonthYear "
                            + "    FROM PRoll_EmployeeActualEarningSalaryHeads INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId "
                            + "= PRoll_SalaryHeads.SalaryHeadId inner join proll_Month on PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear=proll_Month.PayrollMonth "
                            + "  where IsPublishPayslip=1 and EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + fromDate.ToString("yyyy-MM-dd") + "# and #" + toDate.ToString("yyyy-MM-dd") + "#";
            DataTable earningsheads = new DataTable();
            SmartOfficePayroll_FillDataTable(qry_cmd, "", earningsheads);

            //Add additional earnings also
            qry_cmd = "SELECT     AdditionalEarningName as SalaryHeadName,PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId as SalaryHeadId, Amount as SalaryHeadAmount, SalaryMonthYear "
                    + "FROM         PRoll_ActualEmployeeAdditionalEarning INNER JOIN   PRoll_AdditionalEarning ON PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId = PRoll_AdditionalEarning.AdditionalEarningId " +
                     " inner join proll_Month on PRoll_ActualEmployeeAdditionalEarning.SalaryMonthYear=proll_Month.PayrollMonth" +
                     " where IsPublishPayslip=1 and EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + fromDate.ToString("yyyy-MM-dd") + "# and #" + toDate.ToString("yyyy-MM-dd") + "#";
            // Additional earnings are aliased to SalaryHeadName, SalaryHeadId, SalaryHeadAmount
            // and SalaryMonthYear, so an additional earning carries its AdditionalEarningId in the
            // SalaryHeadId column.
            DataTable Aearningsheads = new DataTable();
            SmartOfficePayroll_FillDataTable(qry_cmd, "", Aearningsheads);
            // Merge matches columns by name, so the aliases in the query above decide where each
            // value lands. Because grouping later is by name, an additional earning that shares a
            // name with a regular head ends up in the same summary entry.
            earningsheads.Merge(Aearningsheads);

            // Regular deductions add one condition the other head queries lack,
            // IsPayInSalaryPayslip=1, so deduction heads not flagged for the payslip are left out
            // of the summary.
            qry_cmd = "SELECT SalaryHeadName, PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId,SalaryHeadAmount,SalaryMonthYear "
                              + "  FROM PRoll_EmployeeActualDeductionSalaryHeads INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeActualDeductionSalaryHeads.SalaryHeadId "
                              + "= PRoll_SalaryHeads.SalaryHeadId inner join proll_Month on PRoll_EmployeeActualDeductionSalaryHeads.SalaryMonthYear=proll_Month.PayrollMonth"
                              + " where IsPublishPayslip=1 and EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + fromDate.ToString("yyyy-MM-dd") + "# and #" + toDate.ToString("yyyy-MM-dd") + "# and IsPayInSalaryPayslip=1";
            // deductionheads takes its columns from this query in the order SalaryHeadName,
            // SalaryHeadId, SalaryHeadAmount, SalaryMonthYear. The statutory rows added later by
            // position rely on that order.
            DataTable deductionheads = new DataTable();
            SmartOfficePayroll_FillDataTable(qry_cmd, "", deductionheads);

            //Add additional deductions also
            qry_cmd = "SELECT     PRoll_AdditionalDeductions.AdditionalDeductionName as SalaryHeadName,PRoll_AdditionalDeductions.AdditionalDeductionId as SalaryHeadId,Amount as SalaryHeadAmount"
                        + " ,SalaryMonthYear "
                        + " FROM         PRoll_ActualEmployeeAdditionalDeduction INNER JOIN "
                        + " PRoll_AdditionalDeductions ON PRoll_ActualEmployeeAdditionalDeduction.AdditionalDeductionId = PRoll_AdditionalDeductions.AdditionalDeductionId"
                        + " inner join proll_Month on PRoll_ActualEmployeeAdditionalDeduction.SalaryMonthYear=proll_Month.PayrollMonth"
                        + " where IsPublishPayslip=1 and EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + fromDate.ToString("yyyy-MM-dd") + "# and #" + toDate.ToString("yyyy-MM-dd") + "#";
            DataTable ADdeductionheads = new DataTable();
            SmartOfficePayroll_FillDataTable(qry_cmd, "", ADdeductionheads);
            // Additional deductions are aliased the same way as additional earnings, so they are
            // appended under the deduction columns with AdditionalDeductionId in the SalaryHeadId
            // column.
            deductionheads.Merge(ADdeductionheads);

            //Add values of PF/PT/ESI/TDS
            DataTable pfDataTable;
            // Walks the financial year one month at a time, using fromDate itself as the cursor.
            // After the loop fromDate no longer holds the year's start, which is why the summary
            // loops below fetch fresh bounds from CommonFunction before stepping again.
            for (; fromDate <= toDate; fromDate = fromDate.AddMonths(1))
            {
                PRoll_MonthManagement PRoll_MonthManagement_ = new PRoll_MonthManagement();
                // Each month is checked through PRoll_MonthManagement.IsPublishPayslip, mirroring
                // the IsPublishPayslip=1 join in the head queries, so statutory amounts are added
                // only for published months.
                bool res = PRoll_MonthManagement_.IsPublishPayslip(fromDate.ToString("yyyy-MM-dd"));
                if (res == true)
                {
                    // Matches rows whose SalaryMonthYear falls on the same calendar day as
                    // fromDate between 00:00 and 23:59, so a stored time of day does not stop the
                    // match. Rows dated on another day of that month are not picked up.
                    qry_cmd = "SELECT     SalaryMonthYear, SupplementaryEmployeeESIAmount,PF_EmployeePFAmount, PF_EmployeeVolPFAmount, EmployeeESIAmount,SupplementaryEmployeePFAmount,SupplementaryEmployerPFAmount,SupplementaryEmployerPensionFundPFAmount, PTAmount, GratuityDeducted, CurentMonthRawTax,CurentMonthEducationCess,TotalTaxDeducted "
                      + " FROM         PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + fromDate.ToString("yyyy-MM-dd") + " 00:00# and #" + fromDate.ToString("yyyy-MM-dd") + " 23:59#";
                    pfDataTable = new DataTable();
                    SmartOfficePayroll_FillDataTable(qry_cmd, "", pfDataTable);
                    // A published month with no statutory row adds no PF, PT, ESI or TDS rows, so
                    // those slots stay 0 for that month in the summary.
                    if (pfDataTable.Rows.Count > 0)
                    {
                        // Only the first returned row is read; any further rows for the same day
                        // are ignored.
                        DataRow dr = pfDataTable.Rows[0];
                        // Each component turns DBNull into 0 before converting, so a missing value
                        // adds nothing instead of throwing. PF is the sum of the employee PF,
                        // employee voluntary PF and supplementary employee PF amounts; for example
                        // 1800, 200 and 0 give 2000.
                        decimal PF = Convert.ToDecimal(
                            dr["PF_EmployeePFAmount"] == System.DBNull.Value ? 0 : dr["PF_EmployeePFAmount"])
                            + Convert.ToDecimal(dr["PF_EmployeeVolPFAmount"] == System.DBNull.Value ? 0 : dr["PF_EmployeeVolPFAmount"])
                            + Convert.ToDecimal(dr["SupplementaryEmployeePFAmount"] == System.DBNull.Value ? 0 : dr["SupplementaryEmployeePFAmount"]);

                        decimal PT = Convert.ToDecimal(dr["PTAmount"] == System.DBNull.Value ? 0 : dr["PTAmount"]);
                        // ESI adds the regular and supplementary employee ESI amounts with the
                        // same DBNull-to-0 rule.
                        decimal ESI = Convert.ToDecimal(dr["EmployeeESIAmount"] == System.DBNull.Value ? 0 : dr["EmployeeESIAmount"])
                                          + Convert.ToDecimal(dr["SupplementaryEmployeeESIAmount"] == System.DBNull.Value ? 0 : dr["SupplementaryEmployeeESIAmount"]);

                        //TDS
                        decimal actualTDS = Convert.ToDecimal(dr["TotalTaxDeducted"] == System.DBNull.Value ? 0 : dr["TotalTaxDeducted"]);

                        // Rows are added by position into the name, id, amount and month columns
                        // set by the regular deduction query, with the fixed ids 4 to 7 for the
                        // four computed heads. The month is taken from the statutory row, not from
                        // fromDate.
                        deductionheads.Rows.Add(new object[] { "PF", 4, PF, Convert.ToDateTime(dr["SalaryMonthYear"]) });
                        deductionheads.Rows.Add(new object[] { "PT", 5, PT, Convert.ToDateTime(dr["SalaryMonthYear"]) });
                        deductionheads.Rows.Add(new object[] { "ESI", 6, ESI, Convert.ToDateTime(dr["SalaryMonthYear"]) });
                        deductionheads.Rows.Add(new object[] { "TDS ", 7, actualTDS, Convert.ToDateTime(dr["SalaryMonthYear"]) });
                    }
                }
            }

            //Working Days
            qry_cmd = "SELECT     SalaryMonthYear, SalaryPayDays FROM PRoll_EmployeeActualPresentDays  where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear between #" + fromDate.ToString("yyyy-MM-dd") + "# and #" + toDate.ToString("yyyy-MM-dd") + "#";
            DataTable workingdays = new DataTable();
            SmartOfficePayroll_FillDataTable(qry_cmd, "", workingdays);

            //Earnings
            int counter = 1;
            // Distinct head names are taken from each table's DefaultView, so each name yields
            // exactly one summary entry however many months or sources it appears in.
            DataTable distinctEAheads = earningsheads.DefaultView.ToTable(true, "SalaryHeadName");
            DataTable distinctDAheads = deductionheads.DefaultView.ToTable(true, "SalaryHeadName");

            foreach (DataRow drow in distinctEAheads.Rows)
            {
                // Single quotes in the name are doubled so the Select filter stays a valid string
                // literal; a head named O'Time becomes 'O''Time'. The match is never empty because
                // the name was read from this same table, so indexing [0] and CopyToDataTable have
                // rows to work on.
                DataRow[] forEId = earningsheads.Select("SalaryHeadName='" + drow["SalaryHeadName"].ToString().Replace("'", "''") + "'");
                EmployeeYTDSummary empYTDSummary = new EmployeeYTDSummary();
                empYTDSummary.IsEarningComponent = true;
                // Id and name come from the first matching row. If a regular and an additional row
                // share a name, the entry carries whichever id comes first in the merged table.
                empYTDSummary.SalaryHeadId = Convert.ToInt32(forEId[0]["SalaryHeadId"]);
                empYTDSummary.SalaryHeadName = Convert.ToString(forEId[0]["SalaryHeadName"]);
                // CopyToDataTable gives a small table holding only this head's rows, so each month
                // can be found with a second Select.
                DataTable mydataTble = forEId.CopyToDataTable();
                //get the months of the year which is in the results and assign the value
                fromDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(FinancialYear);
                toDate = CommonFunction.GetFinancialYearEndDate_DateTime(FinancialYear);//ied., 2017-03-31

                // counter numbers months from 1 at the start of the financial year. The twelve
                // branches map that position to Month1 to Month12, so counter 1 is the year's
                // first month, not January; a thirteenth step would match no branch.
                counter = 1;
                for (; fromDate <= toDate; fromDate = fromDate.AddMonths(1))
                {
                    // The month is matched by comparing a yyyy-MM-dd string with the
                    // SalaryMonthYear column. FirstOrDefault means only one row counts per month,
                    // so two rows of the same name in a month are not added together.
                    var resOut = mydataTble.Select("SalaryMonthYear='" + fromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                    if (counter == 1)
                    {
                        // Each slot is reset to 0 before a match can overwrite it, so a month
                        // without a row shows 0; the other eleven branches follow the same
                        // pattern.
                        empYTDSummary.Month1TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month1TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 2)
                    {
                        empYTDSummary.Month2TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month2TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 3)
                    {
                        empYTDSummary.Month3TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month3TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 4)
                    {
                        empYTDSummary.Month4TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month4TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 5)
                    {
                        empYTDSummary.Month5TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month5TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 6)
                    {
                        empYTDSummary.Month6TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month6TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 7)
                    {
                        empYTDSummary.Month7TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month7TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 8)
                    {
                        empYTDSummary.Month8TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month8TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 9)
                    {
                        empYTDSummary.Month9TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month9TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 10)
                    {
                        empYTDSummary.Month10TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month10TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 11)
                    {
                        empYTDSummary.Month11TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month11TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 12)
                    {
                        empYTDSummary.Month12TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month12TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    counter++;
                }

                // TotalAmount is the plain sum of the twelve slots; for example, 10000 in three
                // months and 0 elsewhere gives 30000.
                empYTDSummary.TotalAmount = empYTDSummary.Month1TotalAmount + empYTDSummary.Month2TotalAmount + empYTDSummary.Month3TotalAmount + empYTDSummary.Month4TotalAmount +
                    empYTDSummary.Month5TotalAmount + empYTDSummary.Month6TotalAmount + empYTDSummary.Month7TotalAmount + empYTDSummary.Month8TotalAmount + empYTDSummary.Month9TotalAmount +
                    empYTDSummary.Month10TotalAmount + empYTDSummary.Month11TotalAmount + empYTDSummary.Month12TotalAmount;
                employeeTAHeads_.Add(empYTDSummary);
            }

            //Deduction

            foreach (DataRow drow in distinctDAheads.Rows)
            {
                // Deductions are folded exactly like earnings, including the PF, PT, ESI and TDS
                // rows added in the statutory loop.
                DataRow[] forEId = deductionheads.Select("SalaryHeadName='" + drow["SalaryHeadName"].ToString().Replace("'", "''") + "'");
                EmployeeYTDSummary empYTDSummary = new EmployeeYTDSummary();
                // IsEarningComponent false is the only marker separating these entries from
                // earnings in the returned list.
                empYTDSummary.IsEarningComponent = false;
                // For the four computed heads the id is the fixed value written in the statutory
                // loop.
                empYTDSummary.SalaryHeadId = Convert.ToInt32(forEId[0]["SalaryHeadId"]);
                empYTDSummary.SalaryHeadName = Convert.ToString(forEId[0]["SalaryHeadName"]);
                DataTable mydataTble = forEId.CopyToDataTable();
                //get the months of the year which is in the results and assign the value
                fromDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(FinancialYear);
                // Fresh bounds again, since the previous head's month walk left fromDate past the
                // year.
                toDate = CommonFunction.GetFinancialYearEndDate_DateTime(FinancialYear);//ied., 2017-03-31

                counter = 1;
                for (; fromDate <= toDate; fromDate = fromDate.AddMonths(1))
                {
                    var resOut = mydataTble.Select("SalaryMonthYear='" + fromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                    if (counter == 1)
                    {
                        empYTDSummary.Month1TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month1TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 2)
                    {
                        empYTDSummary.Month2TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month2TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 3)
                    {
                        empYTDSummary.Month3TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month3TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 4)
                    {
                        empYTDSummary.Month4TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month4TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 5)
                    {
                        empYTDSummary.Month5TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month5TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 6)
                    {
                        empYTDSummary.Month6TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month6TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 7)
                    {
                        empYTDSummary.Month7TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month7TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 8)
                    {
                        empYTDSummary.Month8TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month8TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 9)
                    {
                        empYTDSummary.Month9TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month9TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 10)
                    {
                        empYTDSummary.Month10TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month10TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 11)
                    {
                        empYTDSummary.Month11TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month11TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    if (counter == 12)
                    {
                        empYTDSummary.Month12TotalAmount = 0;
                        if (resOut != null)
                            empYTDSummary.Month12TotalAmount = Convert.ToDecimal(resOut["SalaryHeadAmount"]);
                    }
                    counter++;
                }

                empYTDSummary.TotalAmount = empYTDSummary.Month1TotalAmount + empYTDSummary.Month2TotalAmount + empYTDSummary.Month3TotalAmount + empYTDSummary.Month4TotalAmount +
                    empYTDSummary.Month5TotalAmount + empYTDSummary.Month6TotalAmount + empYTDSummary.Month7TotalAmount + empYTDSummary.Month8TotalAmount + empYTDSummary.Month9TotalAmount + empYTDSummary.Month10TotalAmount +
                    empYTDSummary.Month11TotalAmount + empYTDSummary.Month12TotalAmount;
                employeeTAHeads_.Add(empYTDSummary);
            }

            // Earnings come first, then deductions; an employee with no published rows in the year
            // gets an empty list.
            return employeeTAHeads_;

        }


        /// <summary>
        /// Turns the per-head summary into a per-month layout: twelve EmployeeYTDSummaryDetails,
        /// each listing every head with its amount for that month, plus one
        /// TotalYearlyEarningDeduction per head with the yearly total. All data comes from
        /// GetEmployeeYTDSummary, so its published-month and name-grouping rules apply here too.
        /// </summary>
        public EmployeeAnnualearningDetailsDetails GetEmployeeYTDSummaryMonthly(int EmployeeId, int FinancialYear)
        {
            EmployeeAnnualearningDetailsDetails empAnnualList = new EmployeeAnnualearningDetailsDetails();
            List<EmployeeYTDSummaryDetails> list = new List<EmployeeYTDSummaryDetails>();
            List<TotalYearlyEarningDeduction> adminList = new List<TotalYearlyEarningDeduction>();

            var totEAmnt = GetEmployeeYTDSummary(EmployeeId, FinancialYear);
            // i runs over the twelve positions Month1 to Month12 of the summary rows.
            for (int i = 1; i <= 12; i++)
            {
                List<EmployeeYTDSummaryMonthly> lst = new List<EmployeeYTDSummaryMonthly>();
                EmployeeYTDSummaryDetails empAnnualOb = new EmployeeYTDSummaryDetails();
                // The label puts i = 1 at month four of FinancialYear. For year Y, i = 1 gives
                // "Y-4-01" and i = 9 gives "Y-12-01", while i = 10 rolls into the next year as
                // "(Y+1)-1-01" and i = 12 gives "(Y+1)-3-01". Month numbers are not zero-padded.
                if (i <= 9)
                    empAnnualOb.SalaryMonthYear = FinancialYear.ToString() + "-" + (i + 3).ToString() + "-01";
                else
                    empAnnualOb.SalaryMonthYear = (FinancialYear + 1).ToString() + "-" + (i - 9).ToString() + "-01";


                // Every head appears in every month's list, with 0 where it had no row that month.
                foreach (var headTotal in totEAmnt)
                {
                    EmployeeYTDSummaryMonthly empAnnualMonthly = new EmployeeYTDSummaryMonthly();
                    // The yearly totals are collected only on the first pass, so adminList gets
                    // exactly one entry per head rather than twelve.
                    if (i == 1)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        // Each branch copies the head's name, id and earning flag and picks the
                        // MonthN amount matching i.
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month1TotalAmount;
                        lst.Add(empAnnualMonthly);
                        TotalYearlyEarningDeduction TAdmin = new TotalYearlyEarningDeduction();
                        TAdmin.SalaryHeadId = headTotal.SalaryHeadId;
                        TAdmin.SalaryHeadName = headTotal.SalaryHeadName;
                        TAdmin.TotalAmount = headTotal.TotalAmount;
                        TAdmin.IsEarningComponent = headTotal.IsEarningComponent;
                        adminList.Add(TAdmin);
                    }
                    if (i == 2)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month2TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 3)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month3TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 4)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month4TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 5)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month5TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 6)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month6TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 7)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month7TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 8)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month8TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 9)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month9TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 10)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month10TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 11)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month11TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                    if (i == 12)
                    {
                        empAnnualMonthly.SalaryHeadName = headTotal.SalaryHeadName;
                        empAnnualMonthly.SalaryHeadId = headTotal.SalaryHeadId;
                        empAnnualMonthly.IsEarningComponent = headTotal.IsEarningComponent;
                        empAnnualMonthly.SalaryHeadAmount = headTotal.Month12TotalAmount;
                        lst.Add(empAnnualMonthly);
                    }
                }
                empAnnualOb.EmployeeYTDSummaryMonthlyList = lst;
                list.Add(empAnnualOb);
            }

            empAnnualList.EmployeeYTDSummaryDetailsList = list;
            // adminList holds earnings first, then deductions, in the same order as the summary
            // list it was built from.
            empAnnualList.TotalYearlyEarningDeductionList = adminList;

            return empAnnualList;
        }

        /// <summary>
        /// Returns the ids of employees with RecordStatus 1 on the given salary structure whose DOR
        /// is on or after PayrollMonth and who have a PRoll_EmployeeNetEarnings row for
        /// SalaryMonthYear. SalaryStructureId must parse as an integer and PayrollMonth as a date,
        /// or the conversions throw before any query runs.
        /// </summary>
        public DataTable GetEmployeeIdsBySalaryStructureId(string SalaryStructureId, string PayrollMonth, string FilterExpression, DateTime SalaryMonthYear, int PageSize = 0)
        {
            string strCommand = "select EmployeeId from Employees where Employees.RecordStatus=1 and SalaryStructureId=" + Convert.ToInt32(SalaryStructureId) + " and DOR>=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#   and EmployeeId in (select distinct EmployeeId from PRoll_EmployeeNetEarnings where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#)";
            // A non-blank FilterExpression is inserted as a raw SQL condition between the DOR test
            // and the net-earnings subquery, so it must be valid SQL against the Employees
            // columns.
            if (!string.IsNullOrWhiteSpace(FilterExpression))
                strCommand = "select EmployeeId from Employees where Employees.RecordStatus=1 and SalaryStructureId=" + Convert.ToInt32(SalaryStructureId) + " and DOR>=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and " + FilterExpression + "   and EmployeeId in (select distinct EmployeeId from PRoll_EmployeeNetEarnings where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#)";
            // TOP is added by text replacement. The subquery starts with "select distinct
            // EmployeeId" and does not match, so PageSize 50 turns only the outer head into
            // "select top 50 EmployeeId". PageSize 0 or less returns every match.
            if (PageSize > 0)
                strCommand = strCommand.Replace("select EmployeeId", "select top " + PageSize + " EmployeeId");
            return SmartOfficePayroll_FillDataTable(strCommand, "");
        }
        /// <summary>
        /// Counts employees under the same structure, DOR, filter and net-earnings conditions as
        /// the list method above, with no TOP limit.
        /// </summary>
        public int GetTotalRecordsBySalaryStructureId(string SalaryStructureId, string PayrollMonth, string FilterExpression, DateTime SalaryMonthYear)
        {
            string strCommand = "select count(*) from Employees where Employees.RecordStatus=1 and SalaryStructureId=" + Convert.ToInt32(SalaryStructureId) + " and DOR>='" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "'  and EmployeeId in (select distinct EmployeeId from PRoll_EmployeeNetEarnings where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#)";
            if (!string.IsNullOrWhiteSpace(FilterExpression))
                strCommand = "select count(*) from Employees where Employees.RecordStatus=1 and SalaryStructureId=" + Convert.ToInt32(SalaryStructureId) + " and DOR>='" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "' and " + FilterExpression + "   and EmployeeId in (select distinct EmployeeId from PRoll_EmployeeNetEarnings where PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#)";
            return SmartOfficePayroll_ExecuteScalarInt(strCommand, "");
        }

        /// <summary>
        /// Loads four master tables into one DataSet: index 0 holds salary heads valid on
        /// SalaryMonthYear, 1 additional earnings, 2 loans, 3 advances. Anything reading the set by
        /// index depends on the Tables.Add order at the end.
        /// </summary>
        public DataSet GetFixMasterDataTable(int SalaryStructureId, string SalaryMonthYear)
        {
            DataSet returnValue = new DataSet();

            DataTable salaryHeadsDataTable = new DataTable();
            DataTable additionalEarningDataTable = new DataTable();

            DataTable loanDataTable = new DataTable();
            DataTable advanceDataTable = new DataTable();
            string strCommand = "";
            // A positive SalaryStructureId limits heads to that structure. Zero or negative takes
            // heads from every structure whose ValidFrom to ValidTo range covers the date, so a
            // head linked to several structures appears once per link. Rows come newest ValidFrom
            // first, and SalaryMonthYear must parse as a date.
            if (SalaryStructureId > 0)
                strCommand = "select PRoll_SalaryHeads.* from PRoll_SalaryStructureHeads inner join PRoll_SalaryHeads on PRoll_SalaryStructureHeads.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId  " +
                    " where SalaryStructureId=" + SalaryStructureId + " and #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# between ValidFrom and ValidTo " +
                    " order by ValidFrom desc";
            else
                strCommand = "select PRoll_SalaryHeads.* from PRoll_SalaryStructureHeads inner join PRoll_SalaryHeads on " +
                    " PRoll_SalaryStructureHeads.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId " +
                     " where #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# between ValidFrom and ValidTo order by ValidFrom desc";

            SmartOfficePayroll_FillDataTable(strCommand, "", salaryHeadsDataTable);

            // Additional earnings, loans and advances are read whole, with no filter on structure,
            // employee or month.
            strCommand = "select * from PRoll_AdditionalEarning";
            SmartOfficePayroll_FillDataTable(strCommand, "", additionalEarningDataTable);

            strCommand = "select * from PRoll_Loan ";
            SmartOfficePayroll_FillDataTable(strCommand, "", loanDataTable);

            strCommand = "select * from PRoll_Advance";
            SmartOfficePayroll_FillDataTable(strCommand, "", advanceDataTable);

            returnValue.Tables.Add(salaryHeadsDataTable);
            returnValue.Tables.Add(additionalEarningDataTable);
            returnValue.Tables.Add(loanDataTable);
            returnValue.Tables.Add(advanceDataTable);
            return returnValue;
        }

    }//EmployeeTheoriticalAndActualFixedSalaryHeadManagement

}

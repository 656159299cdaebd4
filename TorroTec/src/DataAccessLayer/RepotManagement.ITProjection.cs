/*
 * Gathers the data for one employee's projected income-tax computation report and returns it as a
 * DataSet. The method opens the shared connection, runs a series of queries through
 * SmartOfficePayroll_FillDataTable, and closes the connection in a finally block. The first pay
 * month found in the range drives one of the later queries, and the employee's gender and age pick
 * the tax slabs. Three deduction sources are merged into one table, and nine tables are added to
 * the result in a fixed order that callers read by position.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {
        /// <summary>
        /// BeginMonth and EndMonth bound the month-wise salary queries, while FinancialYear filters
        /// the declarations, house property, other income, slab and rebate queries. EmployeeId is
        /// concatenated into every query. The tax computation query and the rent, FBP month-wise,
        /// salary head and master company queries have no date or year filter.
        /// </summary>
        public DataSet EmployeeITcomputationReportProjection(int EmployeeId, DateTime BeginMonth, DateTime EndMonth, int FinancialYear)
        {
            // This is created outside the try so it can be returned after the finally block. No
            // catch is present, so a failing query propagates to the caller after the connection
            // is closed.
            DataSet dsPass = new DataSet();
            try
            {
                // This opens the connection inside the try, so the finally block closes it even
                // when a later query throws.
                OpenConnection();
                DataTable dtEmployeeTheoritical = new DataTable();
                DataTable dtSection10TDSexe = new DataTable();
                DataTable dtEMployeeTheoricalSalaryHeadWise = new DataTable();
                DataTable dtEmployeeDetails = new DataTable();
                DataTable dtEmployeeTaxDataWise = new DataTable();
                DataTable dtEMployeeTaxSalaryWise = new DataTable();
                DataTable dtEmployeeTax = new DataTable();
                DataTable dtEmployeeTDSwise = new DataTable();
                DataTable dtITSlabsAccordingtoGenderAge = new DataTable();
                DataTable dtTaxRebate = new DataTable();
                DataTable dtEmployeeTaxComputation = new DataTable();
                DataTable dtEmployeemonthlyRent = new DataTable();
                DataTable dtSalaryHead = new DataTable();
                DataTable dtEMployeeFBPDetails = new DataTable();
                DataTable dtMasterCompany = new DataTable();
                DataTable dtEmployeeFBPMonth = new DataTable();

                // The # signs delimit date literals. The dates are written as yyyy-MM-dd so they
                // don't depend on the culture format. BETWEEN includes both bounds, so both the
                // begin month and the end month are returned, oldest first.
                string SQLString = "Select * from PRoll_EmployeeTheoriticalFixedDeductionRates " +
                " where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #"
                + BeginMonth.ToString("yyyy-MM-dd")  + "# and #" + EndMonth.ToString("yyyy-MM-dd")
                + "#   order by SalaryMonthYear asc ";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeTheoritical, "");


                int SalaryStrucId = 0;
                EmployeeManagement Emp = new EmployeeManagement();
                // The structure id is used only by the section 10 query below, to restrict heads
                // to this employee's salary structure.
                SalaryStrucId = Emp.GetSalaryStructureIdByEmployeeId(EmployeeId);

                // Section 10 exempt earnings come from joining rate details to structure heads,
                // TDS references and salary heads. Rows are kept only when TDSRefId is above 1,
                // the head is non-taxable and is shown in the section 10 form, and the head is not
                // 22. This query has no month filter, so it returns every month on record for the
                // employee.
                SQLString = " SELECT PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, " +
                               " PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, " +
                               " PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, PRoll_TDSRef.TDSRefId FROM ((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                               "  INNER JOIN PRoll_SalaryStructureHeads ON " +
                               " PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) INNER JOIN " +
                               " PRoll_TDSRef ON " +
                               " PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId) INNER JOIN " +
                               " PRoll_SalaryHeads ON " +
                               " PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId   where TDSRefId>1 and IsTaxable='false' and IsDisplayInFormSec10Exemption='true' and SalaryStructureId="
                               + SalaryStrucId + "  and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in (22) and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId=" + EmployeeId + "";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtSection10TDSexe, "");

                SQLString = "select PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.* from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails inner join PRoll_SalaryHeads on " +
                "  PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId=PRoll_SalaryHeads.SalaryHeadId  where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #"
                + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd")
                + "#   order by SalaryMonthYear asc ";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEMployeeTheoricalSalaryHeadWise, "");

                DateTime dtMonthYear = SmartOfficePayroll_ExecuteScalarDateTime("Select Top 1 SalaryMonthYear from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId = " + EmployeeId + " and SalaryMonthYear between #"
                + BeginMonth.ToString("yyyy-MM-dd") + "# and #" + EndMonth.ToString("yyyy-MM-dd")
                + "#  order by SalaryMonthYear asc", "");

                // These are head-wise amounts for only the month found above, together with each
                // head's PF, ESIC and PT flags, calculation type and formula id. Head 22 is
                // excluded, as in the section 10 query.
                SQLString = "SELECT PRoll_SalaryStructureHeads.SalaryHeadId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, PRoll_SalaryHeads.SalaryHeadName, " +
                "  PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryStructureHeads.PFPercentage, PRoll_SalaryStructureHeads.IsPFDependOn, " +
                "  PRoll_SalaryStructureHeads.IsESICDependOn, PRoll_SalaryStructureHeads.ESICPercentage, PRoll_SalaryStructureHeads.IsPTDependOn, PRoll_SalaryStructureHeads.CalcType, " +
                "   PRoll_SalaryStructureHeads.FormulaId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear FROM PRoll_SalaryHeads  INNER JOIN " +
                "   (PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN PRoll_SalaryStructureHeads ON  " +
                "  PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) ON  " +
                "  PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId  where EmployeeId = "
                + EmployeeId + " and SalaryMonthYear = #" + Convert.ToDateTime(dtMonthYear).ToString("yyyy-MM-dd") + "#  and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in (22)";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEMployeeFBPDetails, "");

                SQLString = "SELECT Employees.EmployeeId, Employees.IsZeroPT, Companies.PTGroupId, Companies.PFGroupId, Employees.Gender, Employees.DOB, Employees.IsZeroPension , Employees.PANNo FROM Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId " +
                "where Employees.EmployeeId =" + EmployeeId;
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeDetails, "");
                string Gender = "Male";
                DateTime DOB = DateTime.MinValue;
                // If several rows came back, the last one would win. If none came back, Gender
                // stays "Male" and DOB stays DateTime.MinValue, so the age is then measured from
                // that minimum date.
                foreach (DataRow drSal in dtEmployeeDetails.Rows)
                {
                    DOB = Convert.ToDateTime(drSal["DOB"]);
                    Gender = Convert.ToString(drSal["Gender"]);
                }
                int Age;
                // Age is measured up to today's date, not to the start or end of the financial
                // year. This means the same report can pick a different slab when it is run at
                // another time.
                Age = CommonFunction.DateDiff_int(DateInterval.Year, DOB, System.DateTime.Now.Date);

                // Only declarations with a positive declared amount are kept, and exemption id 1
                // is left out.
                SQLString = "SELECT     ExemptionName, ExemptionCategory,SeprateExemptionLimit,MaxExemptionLimit, DeclaredAmount,ActualAmount,DeductibleAmount " +
                " FROM         PRoll_EmployeeTDSExemption INNER JOIN " +
                "  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId " +
                " where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear +
                " and PRoll_EmployeeTDSExemption.TDSExemptionId>1  and DeclaredAmount>0 ";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeTDSwise, "");

                // Rows are given a fixed name and category, so they read like declaration rows.
                // TotalEligibleDeduction fills both the ActualAmountSelf and DeductibleAmount
                // columns.
                SQLString = "SELECT     'Interest on Housing Loan Self Occupied Property' as ExemptionName, 'B. Deduction Under Section 24' as ExemptionCategory, InterestPaidDuringYear as DeclaredAmount,TotalEligibleDeduction as ActualAmountSelf,TotalEligibleDeduction as DeductibleAmount " +
              " FROM         PRoll_EmployeeSelfOccupiedHouseProperty " +
              " where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "    and TotalEligibleDeduction<>0 ";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeTaxDataWise, "");

                // The stored deduction is negated. For example, an ITDeductionAmount of -150000
                // appears as 150000 in all three amount columns. Only non-zero amounts are
                // returned.
                SQLString = "SELECT     'Interest on Housing Loan Let Out Property' as ExemptionName, 'B. Deduction Under Section 24' as ExemptionCategory, -ITDeductionAmount as DeclaredAmount,-ITDeductionAmount as ActualAmountLet,-ITDeductionAmount as DeductibleAmount " +
                " FROM         PRoll_EmployeeLetOutHouseProperty " +
                " where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "    and ITDeductionAmount<>0";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEMployeeTaxSalaryWise, "");


                SQLString = "select * from PRoll_EmployeeOtherIncome where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear;
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeTax, "");

                // DataTable.Merge appends these rows and, by default, adds any missing columns.
                // The combined table therefore holds ActualAmountSelf, ActualAmountLet and every
                // other-income column, and a row has DBNull in the columns its source did not
                // supply. Without the merge, the let-out and other-income rows would not be part
                // of the returned DataSet.
                dtEmployeeTaxDataWise.Merge(dtEMployeeTaxSalaryWise);
                dtEmployeeTaxDataWise.Merge(dtEmployeeTax);

                // BETWEEN is inclusive. For example, an age of 60 matches a slab with MinAge 60 as
                // well as one with MaxAge 60, so overlapping slab ranges would both be returned.
                // Gender is the value read from the employee row.
                SQLString = "select * from PRoll_ITSlab where " + FinancialYear + "=EffectiveFromFinancialYear and Gender='" + Gender + "' and " + Age + " between MinAge and MaxAge ";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtITSlabsAccordingtoGenderAge, "");

                // This loads the rebate limits and the education cess percentage for the financial
                // year.
                SQLString = " select  RebateAmount, RebateMinTaxableAmount, RebateMaxTaxableAmount,EducationCessPercentage " +
                " from PRoll_TaxRebate where FinancialYear=" + FinancialYear + "";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtTaxRebate, "");

                // This is the stored computation joined to employee master fields. Because it is
                // filtered only by employee, it returns a row for every year stored for that
                // employee.
                SQLString = " SELECT     EmployeeCode, EmployeeName, Employees.EmployeeId, Gender, DOB, DOJ,DOC, Designation, PANNo,Location, " +
                "  TaxableIncome,TotalTaxRefundableAmount, CalculatedRawTax, RebateAmount, " +
                "  TaxToBePaid, TaxToBePaidRawTax, TaxToBePaidSurcharge, " +
                "  TaxToBePaidEduCess, TaxPaidTillDateRawTax,TaxPaidTillDateEduCess, TaxPaidTillDateRawTaxPreviousEmployment, TaxPaidTillDateEducationCessPreEmployment, " +
                "  TaxPaidTillDateSurChargePreEmployment, BalancePayableRawTax,OtherIncomeTotal, IncomeAfterExemptionDLessEPlusF,GrossSalaryAandC, TotalEmploymentTaxDeductedAsOf," +
                " IncomeAfterGLessH,TotalPTDeduction,IncomeAfterIPlusJ,  TotalIncomePreviousEmployment,TotalPFPreviousEmployment,TotalPTPreviousEmployment,TotalExemptedAmount,PreviousEmploymentRawTax," +
                "PreviousEmploymentIncomeTax,PreviousEmploymentEducationCess" +
                " FROM         PRoll_EmployeeTaxComputation INNER JOIN " +
                "  Employees ON PRoll_EmployeeTaxComputation.EmployeeId = Employees.EmployeeId " +
                " where PRoll_EmployeeTaxComputation.EmployeeId=" + EmployeeId + "";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeTaxComputation, "");

                SQLString = "SELECT     * FROM         Proll_EmployeeMonthlyRentPaid where EmployeeId=" + EmployeeId + "";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeemonthlyRent, "");

                // This reads every salary head, with no filter.
                SQLString = "  select * from PRoll_SalaryHeads";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtSalaryHead, "");

                // This returns the employee's FBP amounts for each month and salary head, with the
                // head name, across all months on record.
                SQLString = "  SELECT     EmployeeFBPMonthWiseId, EmployeeId, LTABlockId, PRoll_EmployeeFBPMonthWise.SalaryHeadId, SalaryMonthYear, FBPAmount,SalaryHeadName FROM         PRoll_EmployeeFBPMonthWise INNER JOIN " +
                 "  PRoll_SalaryHeads ON PRoll_EmployeeFBPMonthWise.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId  where EmployeeId=" + EmployeeId + "";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtEmployeeFBPMonth, "");

                SQLString = "   select * from PRoll_MasterCompany";
                SmartOfficePayroll_FillDataTable(SQLString, "", dtMasterCompany, "");

                // Tables are added in this order and have no names, so callers read them by index:
                // 0 deduction rates, 1 section 10 exemptions, 2 head-wise earnings, 3 the first
                // month's head details, 4 employee details, 5 declarations, 6 the merged housing
                // and other income table, 7 slabs and 8 rebate. Inserting or reordering an Add
                // shifts every index after it.
                dsPass.Tables.Add(dtEmployeeTheoritical);
                dsPass.Tables.Add(dtSection10TDSexe);
                dsPass.Tables.Add(dtEMployeeTheoricalSalaryHeadWise);
                dsPass.Tables.Add(dtEMployeeFBPDetails);
                dsPass.Tables.Add(dtEmployeeDetails);
                dsPass.Tables.Add(dtEmployeeTDSwise);
                dsPass.Tables.Add(dtEmployeeTaxDataWise);
                dsPass.Tables.Add(dtITSlabsAccordingtoGenderAge);
                dsPass.Tables.Add(dtTaxRebate);



            }
            finally
            {
                // This runs whether the queries succeed or throw, so the connection opened at the
                // start of the try is always closed.
                CloseConnection();
            }
            // The DataSet is returned only when every query succeeded. If any query throws, the
            // exception reaches the caller instead.
            return dsPass;
        }
    }
}

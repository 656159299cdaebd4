/*
 * Computes an employee's income-tax deductions for the financial year and lowers the class field
 * TotalTaxableIncome by them. It keeps the employee's exemption rows in PRoll_EmployeeTDSExemption
 * in step with their cached copy in objtmpEmployeeTDSExemptionDataTable. CalculateTaxableIncome
 * works through the exemption master one category at a time, caps each item and each category,
 * applies the medical-insurance group limits and adds house-property amounts. It then applies the
 * 80G items against the income left after all of that. Calculate80GG deletes and re-inserts the
 * rent deduction, which is granted only when no HRA was paid in the year. Both methods read and
 * change class fields shared across the partial class, so each result depends on what earlier
 * steps left in those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Security.Cryptography;
using System.Data;
using System.Data.SqlClient;
using MoreLinq;
using System.Web.UI.WebControls;
using System.Web.UI;
namespace TorroTec.DataAccessLayer
{
    public partial class RecalculatePayrollManagement : DatabaseGlobal
    {
        /// <summary>
        /// Recomputes the rent-paid deduction for one employee from monthly rent records and HRA
        /// salary heads, then subtracts it from the current value of TotalTaxableIncome. Because
        /// that field is both read and lowered here, the outcome depends on the value it holds on
        /// entry.
        /// </summary>
        private void Calculate80GG(string SalaryMonth,string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            // Parsing to long and formatting back with the invariant culture leaves only an
            // optionally signed run of digits for the SQL text below. Input that is not an integer
            // throws before any query runs.
            EmployeeId = long.Parse(EmployeeId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
            string query = "Select TDSExemptionId from PRoll_TDSExemption where ExemptionName='80GG - Deduction for Rent Paid' and EffectiveFinancialYear=" + FinancialYear.ToString();
            int TDSExemptionId = SmartOfficePayroll_ExecuteScalarInt(query, "");
            // The employee's existing 80GG row for the year is removed first, so repeated
            // recalculations replace the row rather than add another. If no deduction applies
            // below, the employee is left with no 80GG row.
            query = "delete from PRoll_EmployeeTDSExemption where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " and TDSExemptionId=" + TDSExemptionId;
            SmartOfficePayroll_ExecuteNonQuery(query, "");

            query = "select top 1 IsZeroHRA from Employees where EmployeeId=" + EmployeeId;
            bool IsZeroHRA = SmartOfficePayroll_ExecuteScalarBool(query, "");



            // The loop runs from the first to the last month of the financial year, both
            // inclusive, in steps of one calendar month.
            DateTime AprilMonthDatetime = Convert.ToDateTime(FinalcialYearBeginMonth);
            DateTime MarchMonthDatetime = Convert.ToDateTime(FinalcialYearEndMonth);
            decimal TotalHouseRentPaid = 0;
            decimal TotalHRA = 0;
            // Each month with rent above zero adds this amount to the monthly-rent cap. For
            // example, rent in 10 of the 12 months gives a cap of 50000.
            int RentalLimit = 5000;
            decimal RentPaidNotIncludedinTaxableIncome = 0;
            for (DateTime ForMonthDate = AprilMonthDatetime; ForMonthDate <= MarchMonthDatetime; ForMonthDate = ForMonthDate.AddMonths(1))
            {
                query = "select 1 from PRoll_EmployeeActualEarningSalaryHeads where SalaryMonthYear=#" + ForMonthDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId;
                bool IsSalaryPostedMonth = SmartOfficePayroll_ExecuteScalarBool(query, "");

                query = "select 1 from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryMonthYear=#" + ForMonthDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId;
                bool IsSalaryPosted = SmartOfficePayroll_ExecuteScalarBool(query, "");
                query = "select RentPaidAmount from Proll_EmployeeMonthlyRentPaid where RentPaidMonth=#" + ForMonthDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + EmployeeId;
                decimal RentPaidAmount = SmartOfficePayroll_ExecuteScalarDecimal(query, "");
                TotalHouseRentPaid += RentPaidAmount;
                if (RentPaidAmount > 0)
                    RentPaidNotIncludedinTaxableIncome += RentalLimit;
                // Months up to the month being processed take HRA from the actual earnings table
                // for that exact month. Later months use the projected rate table instead.
                if (ForMonthDate <= SalaryMonthDateTime)
                {
                    DataRow[] objDataRowList = objtmpPRoll_EmployeeActualEarningSalaryAsOf.Select("TDSExemptionReferenceId=3 and SalaryMonthYear='" + ForMonthDate.ToString("yyyy-MM-dd") + "'");
                    foreach (DataRow dr in objDataRowList)
                        TotalHRA += Convert.ToDecimal(dr["SalaryHeadAmount"]);
                }
                else
                {
                    // This filter has no month condition, so every projected month adds the same
                    // HRA rows again. With 9 months left, the projected HRA sum is counted nine
                    // times.
                    DataRow[] objDataRowList = objPRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsProjectionStatuoryDataTable.Select("TDSExemptionReferenceId=3");
                    foreach (DataRow dr in objDataRowList)
                        TotalHRA += Convert.ToDecimal(dr["SalaryHeadAmount"]);
                }
            }

            // The deduction applies only when HRA totals zero across all twelve months and some
            // rent was recorded. Otherwise no row is written and TotalTaxableIncome is unchanged.
            if (TotalHRA == 0 && TotalHouseRentPaid > 0)
            {
                writelog("<-----Started 80GG Calculation------>");
                writelog("TotalTaxableIncome-" + TotalTaxableIncome.ToString());
                writelog("Total Rent Paid-" + TotalHouseRentPaid.ToString());

                // The first limit is rent minus 10% of income, floored at zero. Income 600000 with
                // rent 120000 gives 120000 - 60000 = 60000.
                decimal FinalExemptionRent = TotalHouseRentPaid - (TotalTaxableIncome * Convert.ToDecimal(0.1));

                if (FinalExemptionRent < 0)
                    FinalExemptionRent = 0;

                writelog("1. Actual Rent paid minus 10 % Taxable income-" + FinalExemptionRent.ToString());
                writelog("2. Total Rental Limit-" + RentPaidNotIncludedinTaxableIncome.ToString());
                decimal TotalProertyAmount = TotalTaxableIncome * Convert.ToDecimal(0.25);
                writelog("3. 25% Total Income-" + TotalProertyAmount.ToString());
                // The exemption is the smallest of the three limits. Continuing the example, 60000
                // is compared with a 12-month cap of 60000 and with 25% of income, 150000, so the
                // exemption is 60000.
                decimal Final80GGExemption = Math.Min(FinalExemptionRent, Math.Min(RentPaidNotIncludedinTaxableIncome, TotalProertyAmount));

                // The 25% limit turns negative if TotalTaxableIncome is negative, and this floor
                // keeps the deduction from raising income.
                if (Final80GGExemption < 0)
                    Final80GGExemption = 0;

                writelog("Final 80GG Exempted Amount-" + Final80GGExemption.ToString());

                TotalTaxableIncome -= Final80GGExemption;

                // Declared, actual and deductible amounts are all stored as the computed
                // exemption, with proof marked submitted and the landlord fields left empty.
                query = @" insert into PRoll_EmployeeTDSExemption(EmployeeId,FinancialYear,TDSExemptionId,DeclaredAmount,ActualAmount,IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber,DeductibleAmount) select " + EmployeeId + "," + FinancialYear + "," + TDSExemptionId + "," + Final80GGExemption + "," + Final80GGExemption + ",'true','','',''," + Final80GGExemption;
                SmartOfficePayroll_ExecuteNonQuery(query, "");
            }
        }
        /// <summary>
        /// Builds the year's total deductions in AllchapterITExemptionExceptHRA and
        /// TotalExemptedAmount. It writes each item's deductible amount to the database and the
        /// cache, and sets TotalTaxableIncome as TotalannualIncomeas minus the deductions, floored
        /// at zero.
        /// </summary>
        private void CalculateTaxableIncome(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable)
        {
            EmployeeId = long.Parse(EmployeeId, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);

            // When the company flag is set, the latest year present in the exemption master is
            // used for exemption rules. Employee amounts are still read and written for
            // FinancialYear.
            string query = "select IsCarryForwardLastYearSettings from PRoll_MasterCompany";
            bool IsCarryForward = SmartOfficePayroll_ExecuteScalarBool(query, "");

            int FinancialYearForExemption = FinancialYear;
            if (IsCarryForward)
            {
                query = "select top 1  EffectiveFinancialYear from PRoll_TDSExemption order by EffectiveFinancialYear desc";
                FinancialYearForExemption = SmartOfficePayroll_ExecuteScalarInt(query, "");
            }
            // When IsZeroITDeduction is true, every deduction step is skipped and taxable income
            // equals TotalannualIncomeas.
            if (IsZeroITDeduction == false)
            {
                // Items whose name contains "80G-" are left out here. They are handled after the
                // other deductions, because their limits depend on the income that remains.
                query = "select * from PRoll_TDSExemption where EffectiveFinancialYear=" + FinancialYearForExemption + " and ExemptionName Not  like '%80G-%'";
                SmartOfficePayroll_FillDataTable(query, "", objPRoll_TDSExemptionDataTable, "");
                if (objPRoll_TDSExemptionDataTable.Rows.Count > 0)
                {
                    // Each pass takes the first remaining master row and handles its whole
                    // category. That category's rows are then removed and i is reset, so the loop
                    // runs until the table is empty and each category is processed once.
                    for (int i = 0; i <= objPRoll_TDSExemptionDataTable.Rows.Count; i++)
                    {
                        i = 0;
                        DataRow dr = objPRoll_TDSExemptionDataTable.Rows[i];
                        string ExemptionCategory = "";
                        string MaxExemptionLimit = "";
                        int GroupTDSExemptionId = 0;
                        ExemptionCategory = Convert.ToString(dr["ExemptionCategory"]);
                        MaxExemptionLimit = Convert.ToString(dr["MaxExemptionLimit"]);
                        GroupTDSExemptionId = Convert.ToInt16(dr["TDSExemptionId"]);

                        // TDSExemptionId 1 is excluded from the per-item pass and from the
                        // category sum below.
                        DataRow[] objDataRow1 = objPRoll_TDSExemptionDataTable.Select("TDSExemptionId<>1 and ExemptionCategory='" + ExemptionCategory + "'");
                        foreach (DataRow dr1 in objDataRow1)
                        {
                            int TDSExemptionId = 0;
                            decimal SeprateExemptionLimit = 0;
                            decimal MaxExemptionOfGross = 0;
                            decimal DeductionPercentage = 0;
                            decimal ActualAmount = 0;
                            decimal DeclaredAmount = 0;
                            string ExemptionName = "";
                            TDSExemptionId = Convert.ToInt16(dr1["TDSExemptionId"]);
                            // A null per-item limit is treated as 99999.
                            SeprateExemptionLimit = (dr1["SeprateExemptionLimit"] == System.DBNull.Value ? 99999 : Convert.ToDecimal(dr1["SeprateExemptionLimit"]));
                            ExemptionName = Convert.ToString(dr1["ExemptionName"]);
                            MaxExemptionOfGross = (dr1["MaxExemptionOfGross"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr1["MaxExemptionOfGross"]));
                            DeductionPercentage = (dr1["DeductionPercentage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeductionPercentage"]));
                            // The employee's claim comes from the cached rows. An item with no
                            // cached row keeps actual and declared at zero, so its deductible
                            // amount is written as 0.
                            DataRow dr2 = objtmpEmployeeTDSExemptionDataTable.Select("TDSExemptionId=" + TDSExemptionId).FirstOrDefault();
                            if (dr2 != null)
                            {
                                ActualAmount = Convert.ToDecimal(dr2["ActualAmount"]);
                                DeclaredAmount = Convert.ToDecimal(dr2["DeclaredAmount"]);
                            }
                            // The amount claimed is never more than the amount declared. Declared
                            // 30000 with proof of 35000 gives 30000.
                            if (ActualAmount > DeclaredAmount)
                                ActualAmount = DeclaredAmount;

                            // For this item, when more than 40000 is declared and EmployeeAge is
                            // under 60, the amount is held to 40000. Employees aged 60 or more
                            // keep the full amount.
                            if (ExemptionName == "80DDB - Expense for Medical Treatment")
                            {
                                if (DeclaredAmount > 40000)
                                {
                                    if (EmployeeAge < 60)
                                        ActualAmount = Math.Min(ActualAmount, 40000);
                                }
                            }

                            // DeductibleAmount is written before the per-item limit check. If the
                            // limit is exceeded, the update that follows overwrites it.
                            query = " update Proll_EmployeeTDSExemption set DeductibleAmount=" + ActualAmount + " where TDSExemptionId=" + TDSExemptionId + " and EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                            SmartOfficePayroll_ExecuteNonQuery(query, "");
                            // The cache row is matched on employee and financial year as well as
                            // on the item id. If it is not found, only the database row changes.
                            DataRow dr4 = objtmpEmployeeTDSExemptionDataTable.Select("TDSExemptionId=" + TDSExemptionId + " and EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "").FirstOrDefault();
                            if (dr4 != null)
                            {
                                dr4["DeductibleAmount"] = ActualAmount;
                            }

                            // The per-item limit overwrites both ActualAmount and DeductibleAmount
                            // in the database. The cache is updated the same way, so the
                            // category sum sees the capped value.
                            if (ActualAmount > SeprateExemptionLimit)
                            {
                                writelog("@@SeprateExemptionLimit - " + SeprateExemptionLimit);
                                DataRow dr3 = objtmpEmployeeTDSExemptionDataTable.Select("TDSExemptionId=" + TDSExemptionId).FirstOrDefault();
                                if (dr3 != null)
                                {
                                    dr3["ActualAmount"] = SeprateExemptionLimit;
                                    dr3["DeductibleAmount"] = SeprateExemptionLimit;
                                }
                                query = " update Proll_EmployeeTDSExemption set ActualAmount=" + SeprateExemptionLimit + ",DeductibleAmount=" + SeprateExemptionLimit + " where TDSExemptionId=" + TDSExemptionId + " and EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                                SmartOfficePayroll_ExecuteNonQuery(query, "");
                            }


                            writelog(ExemptionName + " ExemptionActualAmount - " + ActualAmount + " SeprateExemptionLimit - " + SeprateExemptionLimit);

                        }
                        // This snapshot lets the medical-insurance total be worked out afterwards
                        // as the increase this category made to AllchapterITExemptionExceptHRA.
                        decimal PreviolyAllchapterITExemptionExceptHRA = AllchapterITExemptionExceptHRA;
                        if (ExemptionCategory == "E. Medical Inurance Premium")
                        {
                            // Section80DTotalDeducitibleAmount is cleared and then rebuilt once
                            // this category's total is known.
                            Section80DTotalDeducitibleAmount = 0;
                            decimal Medcal_A = 25000;
                            decimal Medcal_B = 50000;
                            decimal Medcal_c = 25000;
                            decimal Medcal_D = 50000;
                            // Each group is a set of cached rows picked by ExcelExemptionCategory.
                            // Some codes belong to more than one group, for example the individual
                            // preventive health-care code, which is in both A and B.
                            DataRow[] LimitA = objtmpEmployeeTDSExemptionDataTable.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremium','80D_PreventiveHealthCareIndividualAbove60Years')");
                            DataRow[] LimitB = objtmpEmployeeTDSExemptionDataTable.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforIndividualAbove60','80D_PreventiveHealthCareIndividualAbove60Years','80D_MedicalBillsSeniorCitizenIndividual')");
                            DataRow[] LimitC = objtmpEmployeeTDSExemptionDataTable.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependentsAbove60','80D_PreventiveHealthCareDependantParents','80D_MedicalBillsVerySeniorCitizen')");
                            DataRow[] LimitD = objtmpEmployeeTDSExemptionDataTable.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependents','80D_PreventiveHealthCareDependantParents')");
                            DataRow[] LimitB1 = objtmpEmployeeTDSExemptionDataTable.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforIndividualAbove60','80D_MedicalInsurancePremium','80D_PreventiveHealthCareIndividualAbove60Years','80D_MedicalBillsSeniorCitizenIndividual')");
                            DataRow[] LimitD1 = objtmpEmployeeTDSExemptionDataTable.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependents','80D_MedicalInsurancePremiumforDependentsAbove60','80D_MedicalBillsVerySeniorCitizen','80D_PreventiveHealthCareDependantParents')");
                            decimal IndividualNonSeniorciticenActualAmount = 0;
                            decimal IndividualSeniorciticenActualAmount = 0;
                            decimal DependentNonSeniorciticenActualAmount = 0;
                            decimal DependentSeniorciticenActualAmount = 0;
                            decimal IndividualTotalAmount = 0;
                            decimal DependentTotalAmount = 0;

                            // The group totals add ActualAmount from the cached rows, counting
                            // null as zero. They are not limited to DeductibleAmount.
                            foreach (DataRow dr11 in LimitA)
                                IndividualNonSeniorciticenActualAmount += dr11["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr11["ActualAmount"]);
                            foreach (DataRow dr11 in LimitB)
                                IndividualSeniorciticenActualAmount += dr11["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr11["ActualAmount"]);
                            foreach (DataRow dr11 in LimitD)
                                DependentNonSeniorciticenActualAmount += dr11["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr11["ActualAmount"]);
                            foreach (DataRow dr11 in LimitC)
                                DependentSeniorciticenActualAmount += dr11["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr11["ActualAmount"]);
                            foreach (DataRow dr11 in LimitB1)
                                IndividualTotalAmount += dr11["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr11["ActualAmount"]);
                            foreach (DataRow dr11 in LimitD1)
                                DependentTotalAmount += dr11["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr11["ActualAmount"]);


                            // If the combined individual claims exceed 50000, at most 50000 is
                            // credited directly, with the non-senior part held to 25000. Those rows'
                            // DeductibleAmount is set to 0 so the category sum below does not count
                            // them again.
                            if (IndividualTotalAmount > Medcal_B)
                            {
                                // For example, individual non-senior claims of 30000 within an
                                // individual total of 60000 give min(30000, 25000) + 30000 =
                                // 55000. That is then held to 50000.
                                AllchapterITExemptionExceptHRA += Math.Min(Medcal_B, Math.Min(IndividualNonSeniorciticenActualAmount, Medcal_A) + IndividualTotalAmount - IndividualNonSeniorciticenActualAmount);
                                foreach (DataRow dr11 in LimitB1)
                                    dr11["DeductibleAmount"] = 0;
                            }

                            // When dependent claims exceed 50000, a flat 50000 is credited and all
                            // dependent rows are zeroed, so none of them count again in the
                            // category sum.
                            if (DependentTotalAmount > Medcal_D)
                            {
                                AllchapterITExemptionExceptHRA += Medcal_D;
                                foreach (DataRow dr11 in LimitD1)
                                    dr11["DeductibleAmount"] = 0;
                            }

                            // These rules apply only when the combined total stayed within its
                            // cap. Only the sub-group over its own cap is credited at that cap and
                            // zeroed. Rows outside it keep their DeductibleAmount for the category
                            // sum.
                            if (IndividualNonSeniorciticenActualAmount > Medcal_A && IndividualTotalAmount <= Medcal_B)
                            {
                                AllchapterITExemptionExceptHRA += Medcal_A;
                                foreach (DataRow dr11 in LimitA)
                                    dr11["DeductibleAmount"] = 0;
                            }

                            if (IndividualSeniorciticenActualAmount > Medcal_B && IndividualTotalAmount <= Medcal_B)
                            {
                                AllchapterITExemptionExceptHRA += Medcal_B;
                                foreach (DataRow dr11 in LimitB)
                                    dr11["DeductibleAmount"] = 0;
                            }

                            // For example, non-senior dependent claims of 30000 in a dependent
                            // total of 45000 credit 25000 here. The other 15000 enters through the
                            // category sum below.
                            if (DependentNonSeniorciticenActualAmount > Medcal_c && DependentTotalAmount <= Medcal_D)
                            {
                                AllchapterITExemptionExceptHRA += Medcal_c;
                                foreach (DataRow dr11 in LimitD)
                                    dr11["DeductibleAmount"] = 0;
                            }

                            if (DependentSeniorciticenActualAmount > Medcal_D && DependentTotalAmount <= Medcal_D)
                            {
                                AllchapterITExemptionExceptHRA += Medcal_D;
                                foreach (DataRow dr11 in LimitC)
                                    dr11["DeductibleAmount"] = 0;
                            }
                        }
                        decimal ExemptionAmount = 0;

                        // The category total is summed from DeductibleAmount in the cache, so
                        // items zeroed by the medical-insurance rules or capped by their own limit
                        // are counted at those reduced values.
                        DataRow[] objDataRow2 = objtmpEmployeeTDSExemptionDataTable.Select("TDSExemptionId<>1 and ExemptionCategory='" + ExemptionCategory + "'");
                        foreach (DataRow dr1 in objDataRow2)
                            ExemptionAmount += (dr1["DeductibleAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr1["DeductibleAmount"]));

                        // A category with a null MaxExemptionLimit gives an empty string, and
                        // is left without a category cap.
                        if (!string.IsNullOrEmpty(MaxExemptionLimit) && ExemptionAmount > Convert.ToDecimal(MaxExemptionLimit))
                        {
                            writelog(ExemptionCategory + " - Qualify Limit " + ExemptionAmount + " - MaxExemptionLimit " + MaxExemptionLimit);
                            ExemptionAmount = Convert.ToDecimal(MaxExemptionLimit);
                        }

                        writelog(ExemptionCategory + " - Qualify Limit " + ExemptionAmount);
                        // Direct medical-insurance credits were already added above, so the
                        // running total for this category is those credits plus this capped sum.
                        AllchapterITExemptionExceptHRA += ExemptionAmount;

                        // Removing every master row of the category is what moves the outer loop
                        // on to the next category.
                        DataRow[] RemoveCateogoryDataRow = objPRoll_TDSExemptionDataTable.Select("ExemptionCategory='" + ExemptionCategory + "'");
                        foreach (DataRow dr6 in RemoveCateogoryDataRow)
                            objPRoll_TDSExemptionDataTable.Rows.Remove(dr6);
                        // Reset to zero, i becomes 1 after the loop increment. The loop condition
                        // then holds only while rows remain, and the next pass forces i back to 0.
                        i = 0;
                        if (ExemptionCategory == "E. Medical Inurance Premium")
                        {
                            // The stored medical-insurance figure includes both the direct credits
                            // and the category sum, taken as the difference from the snapshot.
                            Section80DTotalDeducitibleAmount = (AllchapterITExemptionExceptHRA - PreviolyAllchapterITExemptionExceptHRA);
                        }

                    }
                }
                // TotalExemptedAmount is taken before house-property amounts are added, so it
                // holds only the chapter deductions worked out so far.
                TotalExemptedAmount = AllchapterITExemptionExceptHRA;
                decimal TotalPropertyAmountSelfOccupied = 0;
                decimal TotalPropertyAmountLetOut = 0;
                // House-property figures are taken from the property tables only when no Section
                // 24 exemption with ActualAmount above zero is recorded for this employee and
                // year.
                int DeductionUnderSection24TDSExemptionWith = SmartOfficePayroll_ExecuteScalarInt("select 1 from PRoll_EmployeeTDSExemption inner join PRoll_TDSExemption on PRoll_EmployeeTDSExemption.TDSExemptionId=PRoll_TDSExemption.TDSExemptionId where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " and ExemptionCategory like '%Deduction Under Section 24%' and ActualAmount>0", "");
                if (DeductionUnderSection24TDSExemptionWith == 0)
                {
                    TotalPropertyAmountLetOut = SmartOfficePayroll_ExecuteScalarDecimal("select ITDeductionAmount from PRoll_EmployeeLetOutHouseProperty where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "", "");
                    // A let-out loss is a negative amount and is limited to
                    // MaxLossOnPropertyAmount. For example, -300000 with a cap of 200000 becomes
                    // -200000.
                    if (-TotalPropertyAmountLetOut > MaxLossOnPropertyAmount)
                        TotalPropertyAmountLetOut = -MaxLossOnPropertyAmount;
                    TotalPropertyAmountSelfOccupied = SmartOfficePayroll_ExecuteScalarDecimal("select TotalEligibleDeduction from PRoll_EmployeeSelfOccupiedHouseProperty where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "", "");
                    IncomeAfterIPlusJ = IncomeAfterIPlusJ - TotalPropertyAmountSelfOccupied + TotalPropertyAmountLetOut;
                    // Self-occupied deductions are added and a let-out loss is added as a positive
                    // amount. Self-occupied 150000 with let-out -50000 raises the total by 200000.
                    AllchapterITExemptionExceptHRA = AllchapterITExemptionExceptHRA + TotalPropertyAmountSelfOccupied - TotalPropertyAmountLetOut;
                }




                writelog(" DeductionUnderChapter6A  - " + TotalExemptedAmount);
                writelog(" DeductionUnderSection24LetOut -  " + TotalPropertyAmountLetOut);
                writelog(" DeductionUnderSection24SelfOccupied -  " + TotalPropertyAmountSelfOccupied);
                writelog(" AllchapterITExemptionExceptHRA except 80G - " + AllchapterITExemptionExceptHRA);
                // TotalTaxableIncome is reassigned from TotalannualIncomeas at this point, so any
                // value the field held before does not carry over.
                TotalTaxableIncome = TotalannualIncomeas - AllchapterITExemptionExceptHRA;
                writelog(" Taxable Income for 80G - " + TotalTaxableIncome);
                // The floor at zero keeps percentage limits based on income from going negative in
                // the 80G step.
                if (TotalTaxableIncome < 0)
                    TotalTaxableIncome = 0;
                DataTable objPRoll_TDSExemptionDataTable1 = new DataTable();
                // The 80G items go into a separate local table, so the category-removal loop above
                // does not affect them.
                query = "select * from PRoll_TDSExemption where EffectiveFinancialYear=" + FinancialYearForExemption + " and ExemptionName   like '%80G-%'";
                SmartOfficePayroll_FillDataTable(query, "", objPRoll_TDSExemptionDataTable1, "");
                decimal ExemptionAmount80G = 0;
                foreach (DataRow dr in objPRoll_TDSExemptionDataTable1.Rows)
                {
                    // A null limit is treated as 999999 unless a percentage of income applies.
                    decimal MaxExemptionLimit = (dr["MaxExemptionLimit"] == System.DBNull.Value ? 999999 : Convert.ToDecimal(dr["MaxExemptionLimit"]));
                    decimal DeductionPercentage = (dr["DeductionPercentage"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["DeductionPercentage"]));
                    decimal MaxExemptionOfGross = (dr["MaxExemptionOfGross"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr["MaxExemptionOfGross"]));

                    string ExemptionName = Convert.ToString(dr["ExemptionName"]);
                    int TDSExemptionId = Convert.ToInt16(dr["TDSExemptionId"]);
                    // A nonzero MaxExemptionOfGross replaces the fixed limit with that percentage
                    // of income after the other deductions. At 10% of an income of 80000, the
                    // limit is 8000.
                    if (MaxExemptionOfGross > 0)
                    {
                        MaxExemptionLimit = (TotalTaxableIncome * MaxExemptionOfGross / 100);
                    }
                    // Every 80G item is measured against the same income, because
                    // TotalTaxableIncome is reduced only once, after the loop.
                    DataRow dr2 = objtmpEmployeeTDSExemptionDataTable.Select("TDSExemptionId=" + TDSExemptionId).FirstOrDefault();
                    if (dr2 != null)
                    {
                        decimal ActualAmount = (dr2["ActualAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr2["ActualAmount"]));
                        decimal DeclaredAmount = (dr2["DeclaredAmount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(dr2["DeclaredAmount"]));
                        if (ActualAmount > DeclaredAmount) ActualAmount = DeclaredAmount;
                        decimal Finalexemtionamount80G = ActualAmount;

                        // The claim is first held to the declared amount, then scaled by
                        // DeductionPercentage, then capped. For example, a 20000 donation at 50%
                        // gives 10000, which the 8000 limit reduces to 8000.
                        if (DeductionPercentage > 0)
                            Finalexemtionamount80G = (Finalexemtionamount80G * DeductionPercentage / 100);

                        if (Finalexemtionamount80G > MaxExemptionLimit)
                            Finalexemtionamount80G = MaxExemptionLimit;
                        writelog(ExemptionName + " - Actual Amount -" + ActualAmount + " and MaxExemptionLimit - " + MaxExemptionLimit + " and Exempted Amount " + Finalexemtionamount80G);

                        // Only the database row is updated for 80G items; the cached row keeps its
                        // earlier DeductibleAmount.
                        query = " update Proll_EmployeeTDSExemption set DeductibleAmount=" + Finalexemtionamount80G + " where TDSExemptionId=" + TDSExemptionId + " and EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                        SmartOfficePayroll_ExecuteNonQuery(query, "");
                        ExemptionAmount80G += Finalexemtionamount80G;
                    }
                }
                TotalExemptedAmount += ExemptionAmount80G;
                writelog("ITExemption for 80G - " + ExemptionAmount80G);
                // The 80G total is subtracted last and income is floored at zero again.
                TotalTaxableIncome = TotalTaxableIncome - ExemptionAmount80G;
                if (TotalTaxableIncome < 0)
                    TotalTaxableIncome = 0;
            }
            else
                TotalTaxableIncome = TotalannualIncomeas;
        }
    }
}

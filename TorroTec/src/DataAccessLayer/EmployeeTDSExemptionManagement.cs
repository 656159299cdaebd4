/*
 * Reads and writes employees' income-tax exemption declarations, proof documents, monthly rent
 * records and TDS overrides in payroll tables. It also builds the data sets behind the IT
 * statement and the yearly tax projection. Methods build SQL text by string concatenation and run
 * it through helpers inherited from DatabaseGlobal, and many wrap the work in OpenConnection with
 * a finally that calls CloseConnection. The declaration writers (add, import and update) end by
 * stamping PRoll_EmployeeITDeclarationChanges, which GetEmployeeITDeclarationChanges reads back.
 * GetEmployeeITProjection combines earnings, deductions, exemptions and declarations into taxable
 * income, then applies the slab, rebate and cess rows that UpdateNewFinancialYearValues_2021
 * seeds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using TorroTec.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorroTec.DataAccessLayer
{
    /// <summary>
    /// Derives from DatabaseGlobal, whose SmartOfficePayroll_* helpers, EscapeSqlValue,
    /// OpenConnection and CloseConnection carry all database access here. The class declares no
    /// fields, so each call works only from its arguments and the database.
    /// </summary>
    public class EmployeeTDSExemptionManagement : DatabaseGlobal
    {

        /// <summary>
        /// Returns the DocumentfileName that InsertUploadProofDocument stored for one employee,
        /// exemption and financial year. InsertUploadProofDocument deletes before it inserts, so
        /// rows written only through it leave one row per key. The int parameters are concatenated
        /// directly into the filter.
        /// </summary>
        public string GetAttachedFileNameByEmployeeId_TDSExemptionId_FinancialYear(int EmployeeId, int TDSExemptionId, int FinancialYear)
        {
            string cmdText = "select DocumentfileName from proll_EmployeeProofOfDeclaration where EmployeeId=" + EmployeeId + " and TDSExemptionId=" + TDSExemptionId + " and FinancialYear=" + FinancialYear;
            return SmartOfficePayroll_ExecuteScalarString(cmdText);
        }

        /// <summary>
        /// Seeds the configuration rows a new financial year needs: IT slabs, a tax rebate row,
        /// exemption definitions copied from PreviousYear, and a standard deduction. Each block
        /// first counts existing rows for CurrentYear and writes only when there are none, so a
        /// second call for the same year adds nothing to blocks already present. Any exception from
        /// any step is caught and discarded. Rows written before the failing step remain, and the
        /// caller gets no signal.
        /// </summary>
        public void UpdateNewFinancialYearValues_2021(int CurrentYear, int PreviousYear)
        {
            try
            {
                // Slab rows are checked as a group. If even one PRoll_ITSlab row exists for
                // CurrentYear, none of the fourteen inserts below runs, so a year with only some
                // slabs in place is not completed here.
                string cmd = "select count(*) from PRoll_ITSlab where EffectiveFromFinancialYear=" + CurrentYear;
                int cnt = SmartOfficePayroll_ExecuteScalarInt(cmd);

                if (cnt == 0)
                {
                    // Fourteen inserts follow: seven income bands, from 0–250000 at 0% through 5%,
                    // 10%, 15%, 20% and 25% up to 1500001–8000000 at 30%. Each band is written
                    // once for Male and once for Female, all for ages 0 to 60. Each band starts
                    // one above the previous maximum, e.g. 250001 after 250000.
                    // GetEmployeeITProjection selects slabs by year, gender text and age, so among
                    // these seeded rows only those gender values and ages 0–60 find a match.
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','0','250000','0','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','0','250000','0','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','250001','500000','5','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','250001','500000','5','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','500001','750000','10','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','500001','750000','10','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','750001','1000000','15','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','750001','1000000','15','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1000001','1250000','20','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1000001','1250000','20','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1250001','1500000','25','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1250001','1500000','25','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1500001','8000000','30','Male','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);
                    cmd = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1500001','8000000','30','Female','0','60')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);

                }
                // One rebate row: rebate 12500 for taxable income 0 to 500000, SurchargePercentage
                // 7 and EducationCessPercentage 4. GetEmployeeITProjection reads RebateAmount, the
                // two bounds and the cess percentage from this table by FinancialYear.
                cmd = "select count(*) from PRoll_TaxRebate where FinancialYear=" + CurrentYear;
                cnt = SmartOfficePayroll_ExecuteScalarInt(cmd);
                if (cnt == 0)
                {
                    cmd = "Insert into PRoll_TaxRebate(RebateAmount,RebateMinTaxableAmount,RebateMaxTaxableAmount,SurchargePercentage,EducationCessPercentage,FinancialYear)    Values('12500','0','500000','7','4','" + CurrentYear + "')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);

                }

                // Copies each exemption defined for PreviousYear into CurrentYear, matched on
                // ExemptionName. A name already present for CurrentYear is skipped, so a rerun
                // adds no duplicates and leaves edited current-year rows alone.
                DataTable dtPreviousYearExmemption = new DataTable();
                cmd = "select * from proll_tdsExemption where EffectiveFinancialYear=" + PreviousYear;
                dtPreviousYearExmemption = SmartOfficePayroll_ReturnDataTable(cmd);
                foreach (DataRow drc in dtPreviousYearExmemption.Rows)
                {
                    // When MaxExemptionOfGross is blank or whitespace, both it and
                    // DeductionPercentage are written as 0, even if the old row had a
                    // DeductionPercentage. Only a non-blank MaxExemptionOfGross carries both
                    // values forward. Example: an old row with an empty MaxExemptionOfGross and
                    // DeductionPercentage 50 is copied with 0 and 0.
                    string MaxExemptionOfGross = "0";
                    string DeductionPercentage = "0";
                    string ExemptionName = drc["ExemptionName"].ToString();
                    if (!string.IsNullOrWhiteSpace(drc["MaxExemptionOfGross"].ToString()))
                    {
                        MaxExemptionOfGross = drc["MaxExemptionOfGross"].ToString();
                        DeductionPercentage = drc["DeductionPercentage"].ToString();
                    }
                    cmd = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='" + EscapeSqlValue(ExemptionName) + "'";
                    int CurrentYearExemptionCount = SmartOfficePayroll_ExecuteScalarInt(cmd);
                    if (CurrentYearExemptionCount == 0)
                    {
                        // The name, category, Excel category and description go through
                        // EscapeSqlValue. SeprateExemptionLimit and MaxExemptionLimit are
                        // concatenated in their ToString form, and EffectiveFinancialYear becomes
                        // CurrentYear.
                        cmd = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('" + EscapeSqlValue(drc["ExemptionName"].ToString()) + "','" + drc["SeprateExemptionLimit"].ToString() + "','" + EscapeSqlValue(drc["ExemptionCategory"].ToString()) + "','" + EscapeSqlValue(drc["ExcelExemptionCategory"].ToString()) + "','" + drc["MaxExemptionLimit"].ToString() + "','" + CurrentYear + "','" + DeductionPercentage + "','" + MaxExemptionOfGross + "','" + EscapeSqlValue(drc["Description"].ToString()) + "')";
                        SmartOfficePayroll_ExecuteNonQuery(cmd);
                    }

                }

                // Standard deduction of 50000 for CurrentYear. GetEmployeeITProjection reads it
                // back by EffectiveFinancialYear when declarations are in effect.
                cmd = "select count(*) from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=" + CurrentYear;
                cnt = SmartOfficePayroll_ExecuteScalarInt(cmd);
                if (cnt == 0)
                {
                    cmd = "Insert into PRoll_TDSStanderedDeduction(DeductionAmount,EffectiveFinancialYear)    Values('" + 50000 + "','" + CurrentYear + "')";
                    SmartOfficePayroll_ExecuteNonQuery(cmd);

                }
            }
            catch(Exception)
            {

            }            
        }

        /// <summary>
        /// Replaces the proof-document record for one employee, exemption and year. The delete
        /// removes any earlier row, so the insert leaves a single current file name. The ids arrive
        /// as strings: Convert.ToInt32 in the delete throws FormatException for non-numeric text
        /// before anything is written, while the insert uses the escaped strings as quoted values.
        /// </summary>
        public void InsertUploadProofDocument(string EmployeeId,string TDSExemptionId,string FinancialYear,string DocumentfileName)
        {
            string delcmd = "Delete from  proll_EmployeeProofOfDeclaration where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and TDSExemptionId="+ Convert.ToInt32(TDSExemptionId) +" and FinancialYear="+Convert.ToInt32(FinancialYear);
            SmartOfficePayroll_ExecuteNonQuery(delcmd);

            delcmd = "Insert into proll_EmployeeProofOfDeclaration(EmployeeId,FinancialYear,TDSExemptionId,DocumentfileName) values('" + EscapeSqlValue(EmployeeId) + "','" + EscapeSqlValue(FinancialYear) + "','"+ EscapeSqlValue(TDSExemptionId) + "','"+ EscapeSqlValue(DocumentfileName) + "')";
            SmartOfficePayroll_ExecuteNonQuery(delcmd);

        }

        /// <summary>
        /// Gathers the inputs of an employee's IT statement for one financial year into a DataSet
        /// of eight tables, added in a fixed order without names, so consumers address them by
        /// position. The order is: employee row, Chapter VI A declarations, other declarations, FBP
        /// rows, section 10/17 exemptions, other income, self-occupied house property, and the
        /// 80TTA/RGESS totals.
        /// </summary>
        public DataSet GetITStatementDataSet(int EmployeeId, int FinancialYear)
        {
            DataSet dsReport = new DataSet();

            DataTable dtEmployee = new DataTable();
            DataTable dtSection80CDeductions = new DataTable();
            DataTable dtOtherDeductions = new DataTable();
            DataTable dtFBPApplyed = new DataTable();
            DataTable dtHRAApplyed = new DataTable();
            // Filled in code rather than by a query: one HRA row plus one row per FBP head, all
            // under the MainCategory 'Exemptions under section 10 & 17'. Rows.Add supplies values
            // in the column order MainCategory, DeclaredAmount, ExemptionName.
            dtHRAApplyed.Columns.Add("MainCategory");
            dtHRAApplyed.Columns.Add("DeclaredAmount");
            dtHRAApplyed.Columns.Add("ExemptionName");


            DataTable dtRemainingSelectedTDSExemption = new DataTable();
            DataTable dtOtherIncome = new DataTable();
            DataTable dtHouseProperty = new DataTable();
            DataTable dtEmployeeTDSExemption = new DataTable();
            DataTable dtPreviousEmployment80CInterest = new DataTable();
            // Also filled in code, with the same three columns. It receives the summed 80TTA and
            // RGESS declarations below.
            dtPreviousEmployment80CInterest.Columns.Add("MainCategory");
            dtPreviousEmployment80CInterest.Columns.Add("DeclaredAmount");
            dtPreviousEmployment80CInterest.Columns.Add("ExemptionName");


            try
            {



                OpenConnection();
                //Getting Company Details
                MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
                // Company settings choose the HRA source further down: IsCalculateHRAMonthly
                // switches between the yearly declaration and the sum of monthly rent rows.
                TorroTec.Models.MasterCompany objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();
                // These year bounds are used only by the monthly-HRA query below, where they sit
                // between # delimiters as date literals.
                string FinancialYearBeginDate =  CommonFunction.GetFinancialYearBeginDateByYear(FinancialYear);
                string FinancialYearEndDate =  CommonFunction.GetFinancialYearEndDateByYear(FinancialYear);

               

                string cmdText = string.Empty;

             
                cmdText = "SELECT *from Employees where   EmployeeId=" + EmployeeId;
                SmartOfficePayroll_FillDataTable(cmdText, dtEmployee);

                // Chapter VI A declarations are matched on the exact category text. Category
                // strings in these filters must equal the stored ExemptionCategory values
                // character for character.
                cmdText = "SELECT PRoll_EmployeeTDSExemption.DeclaredAmount, PRoll_TDSExemption.ExemptionCategory, PRoll_TDSExemption.ExemptionName FROM PRoll_EmployeeTDSExemption INNER JOIN PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId where ExemptionCategory = 'C. Deduction Under Chapter VI A'  and  EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " ";
                SmartOfficePayroll_FillDataTable(cmdText, dtSection80CDeductions);

                // Everything that is not Chapter VI A, house rent, section 24, 80TTA or RGESS
                // lands here; those five categories are reported through their own tables. A new
                // category value therefore shows up in this table unless it is added to the
                // exclusions.
                cmdText = "SELECT PRoll_EmployeeTDSExemption.DeclaredAmount, PRoll_TDSExemption.ExemptionCategory, PRoll_TDSExemption.ExemptionName FROM PRoll_EmployeeTDSExemption INNER JOIN PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId where ExemptionCategory != 'C. Deduction Under Chapter VI A' and ExemptionCategory != 'A. House Rent' and ExemptionCategory != 'B. Deduction Under Section 24' and ExemptionCategory != 'M. 80TTA' and ExemptionCategory != 'D. Rajiv Ghandhi Equity Saving Scheme'  and  EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " ";
                SmartOfficePayroll_FillDataTable(cmdText, dtOtherDeductions);

                //HRA
                if (!objMasterCompany.IsCalculateHRAMonthly)
                {
                    // Yearly HRA mode takes the DeclaredAmount of exemption id 1 for the employee
                    // and year. The row added next labels that id 'HRA Exemption'.
                    string RemainingHRACmd = "select top 1 DeclaredAmount from PRoll_EmployeeTDSExemption where TDSExemptionId=1  and EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                    decimal HRAExemptionAmount = SmartOfficePayroll_ExecuteScalarDecimal(RemainingHRACmd); 
                    dtHRAApplyed.Rows.Add("Exemptions under section 10 & 17", HRAExemptionAmount, "HRA Exemption");
                }
                else
                {
                    // Monthly HRA mode sums DeclaredAmount over the employee's rent rows whose
                    // RentPaidMonth lies in the financial year. AddEmployeeTDSExemption and
                    // AddEmployeeMonthlyRentPaid write these rows.
                    string RemainingMonthlyHRACmd = "select  sum(DeclaredAmount) from Proll_EmployeeMonthlyRentPaid where  EmployeeId=" + EmployeeId + " and RentPaidMonth between #"+ FinancialYearBeginDate + "# and #"+ FinancialYearEndDate+"#";
                    decimal HRAExemptionAmount = SmartOfficePayroll_ExecuteScalarDecimal(RemainingMonthlyHRACmd);
                    dtHRAApplyed.Rows.Add("Exemptions under section 10 & 17", HRAExemptionAmount, "HRA Exemption");

                }


                //FBP 
                cmdText = @"SELECT        PRoll_EmployeeFBPMonthly.EmployeeId, PRoll_EmployeeFBPMonthly.YearlyTotalAmount,FBPDeclaredAmount, PRoll_EmployeeFBPMonthly.FinancialYear, PRoll_SalaryHeads.SalaryHeadName FROM            PRoll_EmployeeFBPMonthly INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeFBPMonthly.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                SmartOfficePayroll_FillDataTable(cmdText, dtFBPApplyed);

                foreach (DataRow dr in dtFBPApplyed.Rows)
                {
                    // Each FBP head becomes one more section 10/17 row. The amount taken is
                    // FBPDeclaredAmount, with DBNull read as 0, rather than the YearlyTotalAmount
                    // column, and the head name from PRoll_SalaryHeads becomes ExemptionName.
                    decimal YearlyTotalAmount = dr["FBPDeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["FBPDeclaredAmount"]);
                    dtHRAApplyed.Rows.Add("Exemptions under section 10 & 17", YearlyTotalAmount, Convert.ToString(dr["SalaryHeadName"]));
                }
                //House Property
                cmdText = "select  top 1  * from  PRoll_EmployeeSelfOccupiedHouseProperty where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                SmartOfficePayroll_FillDataTable(cmdText, dtHouseProperty);

                //Other Income
                cmdText = "select * from PRoll_EmployeeOtherIncome where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                SmartOfficePayroll_FillDataTable(cmdText, dtOtherIncome);

                // A SUM without GROUP BY returns one row even when nothing matches, with
                // DeclaredAmount as DBNull. The loop below turns that into a 0 row, so the 80TTA
                // line is present whether or not anything was declared. The RGESS query below
                // behaves the same way.
                cmdText = "SELECT  Sum(PRoll_EmployeeTDSExemption.DeclaredAmount) as DeclaredAmount  FROM PRoll_EmployeeTDSExemption INNER JOIN PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId where ExemptionCategory = 'M. 80TTA' and  EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + ""
                    ;
                SmartOfficePayroll_FillDataTable(cmdText, dtEmployeeTDSExemption);

                foreach (DataRow drDeclared in dtEmployeeTDSExemption.Rows)
                    dtPreviousEmployment80CInterest.Rows.Add("M. 80TTA", drDeclared["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drDeclared["DeclaredAmount"]), "M. 80TTA");


                cmdText = "SELECT  Sum(PRoll_EmployeeTDSExemption.DeclaredAmount) as DeclaredAmount FROM PRoll_EmployeeTDSExemption INNER JOIN PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId where ExemptionCategory = 'D. Rajiv Ghandhi Equity Saving Scheme' and  EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
                SmartOfficePayroll_FillDataTable(cmdText, dtRemainingSelectedTDSExemption);

                foreach (DataRow drDeclared in dtRemainingSelectedTDSExemption.Rows)
                    dtPreviousEmployment80CInterest.Rows.Add("D. Rajiv Ghandhi Equity Saving Scheme", drDeclared["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drDeclared["DeclaredAmount"]), "D. Rajiv Ghandhi Equity Saving Scheme");

                dtEmployeeTDSExemption.Merge(dtRemainingSelectedTDSExemption);


                dsReport.Tables.Add(dtEmployee);
                dsReport.Tables.Add(dtSection80CDeductions);
                dsReport.Tables.Add(dtOtherDeductions);
                dsReport.Tables.Add(dtFBPApplyed);
                dsReport.Tables.Add(dtHRAApplyed);

                dsReport.Tables.Add(dtOtherIncome);
                dsReport.Tables.Add(dtHouseProperty);
                dsReport.Tables.Add(dtPreviousEmployment80CInterest);


            }
            finally
            {
                dsReport.Dispose();

                CloseConnection();
            }

            return dsReport;
        }
        #region Add
        /// <summary>
        /// Saves one exemption declaration, with -1 in DeclaredAmount or ActualAmount meaning that
        /// value was not supplied. With both supplied, the row is deleted and reinserted with every
        /// field. With only one supplied, just that column of the existing row is updated. With
        /// neither, only the last-modified stamp changes. When the company calculates HRA monthly
        /// and the exemption id is 1, the yearly figure is also spread at one twelfth per month
        /// over Proll_EmployeeMonthlyRentPaid for the year.
        /// </summary>
        public void AddEmployeeTDSExemption(EmployeeTDSExemption objEmployeeTDSExemption)
        {
            try
            {
                OpenConnection();
                decimal monthHRAActualAmount = 0;
                decimal monthHRADeclaredAmount = 0;
                // The financial-year bounds drive the monthly loops. dtEffectiveDate is advanced
                // in place, and only one branch runs, so it is walked once.
                DateTime dtEffectiveDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(objEmployeeTDSExemption.FinancialYear);
                DateTime enddt = CommonFunction.GetFinancialYearEndDate_DateTime(objEmployeeTDSExemption.FinancialYear);

                if ((objEmployeeTDSExemption.DeclaredAmount != -1) && (objEmployeeTDSExemption.ActualAmount != -1))
                {
                    string MethodCmd = "delete from PRoll_EmployeeTDSExemption where EmployeeId= " + objEmployeeTDSExemption.EmployeeId + " and FinancialYear=" + objEmployeeTDSExemption.FinancialYear + " and TDSExemptionId=" + objEmployeeTDSExemption.TDSExemptionId + " ";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);

                    // Delete-then-insert keeps a single row per employee, year and exemption.
                    // Landlord fields go through EscapeSqlValue, while amounts and
                    // IsProofSubmitted are written in their ToString form.
                    MethodCmd = "INSERT INTO PRoll_EmployeeTDSExemption (EmployeeId, FinancialYear, TDSExemptionId, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber) Values (" + objEmployeeTDSExemption.EmployeeId + ", '" + objEmployeeTDSExemption.FinancialYear + "', " + objEmployeeTDSExemption.TDSExemptionId + ", '" + objEmployeeTDSExemption.DeclaredAmount + "', '" + objEmployeeTDSExemption.ActualAmount + "', '" + objEmployeeTDSExemption.IsProofSubmitted + "','" + EscapeSqlValue(objEmployeeTDSExemption.LanlordName) + "','" + EscapeSqlValue(objEmployeeTDSExemption.LanlordAddress) + "','" + EscapeSqlValue(objEmployeeTDSExemption.LanlordPANNumber) + "' )";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);

                    bool ismetro = false;

                    // Monthly shares of the yearly amounts: declared 120000 and actual 96000 give
                    // 10000 and 8000 per month. Decimal division keeps the fraction, so 100000
                    // gives 8333.3333… per month.
                    monthHRADeclaredAmount = objEmployeeTDSExemption.DeclaredAmount / 12;
                    monthHRAActualAmount = objEmployeeTDSExemption.ActualAmount / 12;
                    int companyid = 0;
                    string cmd = " select CompanyId from Employees where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + "";
                    // The employee's company decides IsMetro, which is copied onto each monthly
                    // rent row written below.
                    companyid = Convert.ToInt16(SmartOfficePayroll_ExecuteScalar(cmd));

                    string IsMetroCmd = "select IsMetro from Companies where CompanyId=" + companyid + " ";

                    ismetro = SmartOfficePayroll_ExecuteScalarBool(IsMetroCmd);

                    // The exemption id is concatenated as a literal to the left of '=1'. The query
                    // therefore returns a row only when the id is 1 and the master company has
                    // IsCalculateHRAMonthly=1. Any other id yields no row and skips the monthly
                    // step.
                    string HRASelectedCmd = "Select 1 from PRoll_MasterCompany where IsCalculateHRAMonthly=1 and " + objEmployeeTDSExemption.TDSExemptionId + "=1";
                    int ISHRASelectedCmd = SmartOfficePayroll_ExecuteScalarInt(HRASelectedCmd);
                    if (ISHRASelectedCmd > 0)
                    {
                        // One delete and one insert per month, from dtEffectiveDate until it
                        // passes enddt, each with the same monthly amounts. The DateTime is
                        // concatenated with its default ToString, so the month text written
                        // follows the current culture's date format.
                        while (dtEffectiveDate <= enddt)
                        {

                            string MethodCompanyLevel = "delete from Proll_EmployeeMonthlyRentPaid where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + " and RentPaidMonth='" + dtEffectiveDate + "' ";
                            SmartOfficePayroll_ExecuteNonQuery(MethodCompanyLevel);

                            MethodCompanyLevel = " insert into Proll_EmployeeMonthlyRentPaid(EmployeeId, RentPaidMonth, RentPaidAmount, DeclaredAmount, IsMetro) values( " + objEmployeeTDSExemption.EmployeeId + ",'" + dtEffectiveDate + "','" + monthHRAActualAmount + "','" + monthHRADeclaredAmount + "','" + ismetro + "')";
                            SmartOfficePayroll_ExecuteNonQuery(MethodCompanyLevel);
                            dtEffectiveDate = dtEffectiveDate.AddMonths(1);
                        }
                    }
                }
                else if (objEmployeeTDSExemption.DeclaredAmount != -1)
                {
                    // Declared-only update: DeclaredAmount changes on the existing row. If no row
                    // exists, the UPDATE affects nothing and no row is created.
                    string MethodCmd = " update PRoll_EmployeeTDSExemption set DeclaredAmount='" + objEmployeeTDSExemption.DeclaredAmount + "' where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + " and FinancialYear='" + objEmployeeTDSExemption.FinancialYear + "' and TDSExemptionId=" + objEmployeeTDSExemption.TDSExemptionId + "  ";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);
                    monthHRADeclaredAmount = objEmployeeTDSExemption.DeclaredAmount / 12;

                    string HRASelectedCmd = "Select 1 from PRoll_MasterCompany where IsCalculateHRAMonthly=1 and " + objEmployeeTDSExemption.TDSExemptionId + "=1";
                    // Same id-1 and monthly-mode test as above. Here only DeclaredAmount is
                    // rewritten on each existing month's rent row, so months without a rent row
                    // stay absent.
                    int ISHRASelectedCmd = Convert.ToInt16(SmartOfficePayroll_ExecuteScalar(HRASelectedCmd));
                    if (ISHRASelectedCmd > 0)
                    {
                        while (dtEffectiveDate <= enddt)
                        {
                            string MethodCompanyLevel = "update Proll_EmployeeMonthlyRentPaid set DeclaredAmount='" + monthHRADeclaredAmount + "' where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + " and RentPaidMonth='" + dtEffectiveDate + "' ";
                            SmartOfficePayroll_ExecuteNonQuery(MethodCompanyLevel);
                            dtEffectiveDate = dtEffectiveDate.AddMonths(1);
                        }
                    }
                }
                else if (objEmployeeTDSExemption.ActualAmount != -1)
                {
                    // Actual-only update, mirroring the declared branch: ActualAmount changes on
                    // the yearly row and RentPaidAmount on each existing monthly rent row.
                    string MethodCmd = "update PRoll_EmployeeTDSExemption set ActualAmount='" + objEmployeeTDSExemption.ActualAmount + "' where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + " and FinancialYear='" + objEmployeeTDSExemption.FinancialYear + "' and TDSExemptionId=" + objEmployeeTDSExemption.TDSExemptionId + " ";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);
                    monthHRAActualAmount = objEmployeeTDSExemption.ActualAmount / 12;

                    string HRASelectedCmd = "Select 1 from PRoll_MasterCompany where IsCalculateHRAMonthly=1 and " + objEmployeeTDSExemption.TDSExemptionId + "=1";
                    int ISHRASelectedCmd = Convert.ToInt16(SmartOfficePayroll_ExecuteScalar(HRASelectedCmd));
                    if (ISHRASelectedCmd > 0)
                    {
                        while (dtEffectiveDate <= enddt)
                        {
                            string MethodCompanyLevel = " update Proll_EmployeeMonthlyRentPaid set RentPaidAmount='" + monthHRAActualAmount + "' where EmployeeId='" + objEmployeeTDSExemption.EmployeeId + "' and RentPaidMonth='" + dtEffectiveDate + "'";
                            SmartOfficePayroll_ExecuteNonQuery(MethodCompanyLevel);
                            dtEffectiveDate = dtEffectiveDate.AddMonths(1);
                        }
                    }
                }


                // Every path, including the one where both amounts are -1, records the change time
                // for the employee.
                UpdateTDXExmeptionLastModifiedDate(objEmployeeTDSExemption.EmployeeId);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Imports a declaration with the same three-way choice on -1 values as
        /// AddEmployeeTDSExemption, but it never touches the monthly rent table. A company that
        /// calculates HRA monthly therefore gets no rent rows refreshed by an import. Each
        /// statement is passed to writelog after it runs, and the full insert quotes TDSExemptionId
        /// as text.
        /// </summary>
        public void ImportEmployeeTDSExemption(EmployeeTDSExemption objEmployeeTDSExemption)
        {
            try
            {
                OpenConnection();
                decimal monthHRAActualAmount = 0;
                decimal monthHRADeclaredAmount = 0;
                DateTime dtEffectiveDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(objEmployeeTDSExemption.FinancialYear);
                DateTime enddt = CommonFunction.GetFinancialYearEndDate_DateTime(objEmployeeTDSExemption.FinancialYear);

                if ((objEmployeeTDSExemption.DeclaredAmount != -1) && (objEmployeeTDSExemption.ActualAmount != -1))
                {
                    string MethodCmd = "delete from PRoll_EmployeeTDSExemption where EmployeeId= " + objEmployeeTDSExemption.EmployeeId + " and FinancialYear=" + objEmployeeTDSExemption.FinancialYear + " and TDSExemptionId=" + objEmployeeTDSExemption.TDSExemptionId + " ";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);
                    writelog(MethodCmd);
                    MethodCmd = "INSERT INTO PRoll_EmployeeTDSExemption (EmployeeId, FinancialYear, TDSExemptionId, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber) Values ( " + objEmployeeTDSExemption.EmployeeId + ", '" + objEmployeeTDSExemption.FinancialYear + "', '" + objEmployeeTDSExemption.TDSExemptionId + "', '" + objEmployeeTDSExemption.DeclaredAmount + "', '" + objEmployeeTDSExemption.ActualAmount + "', '" + objEmployeeTDSExemption.IsProofSubmitted + "','" + EscapeSqlValue(objEmployeeTDSExemption.LanlordName) + "','" + EscapeSqlValue(objEmployeeTDSExemption.LanlordAddress) + "','" + EscapeSqlValue(objEmployeeTDSExemption.LanlordPANNumber) + "' )";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);
                    writelog(MethodCmd);
                }
                else if (objEmployeeTDSExemption.DeclaredAmount != -1)
                {
                    string MethodCmd = " update PRoll_EmployeeTDSExemption set DeclaredAmount='" + objEmployeeTDSExemption.DeclaredAmount + "' where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + " and FinancialYear='" + objEmployeeTDSExemption.FinancialYear + "' and TDSExemptionId=" + objEmployeeTDSExemption.TDSExemptionId + "  ";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);
                    writelog(MethodCmd);
                }
                else if (objEmployeeTDSExemption.ActualAmount != -1)
                {
                    string MethodCmd = "update PRoll_EmployeeTDSExemption set ActualAmount='" + objEmployeeTDSExemption.ActualAmount + "' where EmployeeId=" + objEmployeeTDSExemption.EmployeeId + " and FinancialYear='" + objEmployeeTDSExemption.FinancialYear + "' and TDSExemptionId=" + objEmployeeTDSExemption.TDSExemptionId + " ";
                    SmartOfficePayroll_ExecuteNonQuery(MethodCmd);
                    writelog(MethodCmd);
                }


                UpdateTDXExmeptionLastModifiedDate(objEmployeeTDSExemption.EmployeeId);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Keeps one PRoll_EmployeeITDeclarationChanges row per employee, holding the local time of
        /// the latest declaration change as yyyy-MM-dd HH:mm:ss. It inserts on the first change and
        /// updates afterwards. It runs on whatever connection the caller has open and opens or
        /// closes none itself.
        /// </summary>
        void UpdateTDXExmeptionLastModifiedDate(int EmployeeId)
        {
            string cmd = "select count(*) from PRoll_EmployeeITDeclarationChanges where EmployeeId=" + EmployeeId;
            int cnt = SmartOfficePayroll_ExecuteScalarInt(cmd);
            if (cnt == 0)
                cmd = "insert into PRoll_EmployeeITDeclarationChanges(EmployeeId,LastModifiedDate) values(" + EmployeeId + ",'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            else
                cmd = "Update PRoll_EmployeeITDeclarationChanges set LastModifiedDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where EmployeeId=" + EmployeeId;

            SmartOfficePayroll_ExecuteNonQuery(cmd);
        }
        #endregion
        private void writelog(string strMessage)
        {

        }

        #region Update

        /// <summary>
        /// Overwrites every column of the row identified by EmployeeTDSExemptionId from the object,
        /// including EmployeeId, FinancialYear and TDSExemptionId. There is no -1 handling as in
        /// AddEmployeeTDSExemption, so the object's values are written as they are, and no monthly
        /// rent rows change.
        /// </summary>
        public void UpdateEmployeeTDSExemption(EmployeeTDSExemption objEmployeeTDSExemption)
        {
            try
            {
                OpenConnection();

                string MethodCmd = "UPDATE PRoll_EmployeeTDSExemption SET    EmployeeId = " + objEmployeeTDSExemption.EmployeeId + ", FinancialYear = '" + objEmployeeTDSExemption.FinancialYear + "', TDSExemptionId = " + objEmployeeTDSExemption.TDSExemptionId + ", DeclaredAmount = '" + objEmployeeTDSExemption.DeclaredAmount + "', ActualAmount = '" + objEmployeeTDSExemption.ActualAmount + "', IsProofSubmitted = '" + objEmployeeTDSExemption.IsProofSubmitted + "',LanlordName='" + EscapeSqlValue(objEmployeeTDSExemption.LanlordName) + "',LanlordAddress='" + EscapeSqlValue(objEmployeeTDSExemption.LanlordAddress) + "',LanlordPANNumber='" + EscapeSqlValue(objEmployeeTDSExemption.LanlordPANNumber) + "' WHERE  EmployeeTDSExemptionId = " + objEmployeeTDSExemption.EmployeeTDSExemptionId + " ";
                SmartOfficePayroll_ExecuteNonQuery(MethodCmd);

                UpdateTDXExmeptionLastModifiedDate(objEmployeeTDSExemption.EmployeeId);
            }
            finally
            {
                CloseConnection();
            }
        }

        #endregion

        #region Get

        /// <summary>
        /// Lists the employee's stored declarations for a year together with their exemption
        /// definitions. The query is written as a LEFT OUTER JOIN, but the WHERE conditions on
        /// EmployeeId and PRoll_EmployeeTDSExemption.FinancialYear keep only exemptions that have a
        /// row for this employee and year. Definitions with EffectiveFinancialYear 0 match any
        /// year. 'PF Deduction' in names comes back as 'PFDeduction', and DescriptionHeader is
        /// returned as an empty string column.
        /// </summary>
        public DataTable GetEmployeeTDSExemptionDetailsDataTable(int EmployeeId, int FinancialYear)
        {
            DataTable dtEmployeeTDSExemption = new DataTable();

            try
            {
                OpenConnection();

                string cmdText = @"SELECT     PRoll_TDSExemption.TDSExemptionId, Replace(PRoll_TDSExemption.ExemptionName,'PF Deduction','PFDeduction') as ExemptionName, ExemptionCategory, MaxExemptionLimit,SeprateExemptionLimit, EmployeeId, FinancialYear, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber,[Description],'' as DescriptionHeader FROM         PRoll_TDSExemption LEFT OUTER JOIN PRoll_EmployeeTDSExemption ON PRoll_TDSExemption.TDSExemptionId = PRoll_EmployeeTDSExemption.TDSExemptionId  where (EffectiveFinancialYear=" + FinancialYear + " or EffectiveFinancialYear=0) and EmployeeId=" + EmployeeId + " and PRoll_EmployeeTDSExemption.FinancialYear=" + FinancialYear + "";

                SmartOfficePayroll_FillDataTable(cmdText, dtEmployeeTDSExemption);
            }
            finally
            {
                CloseConnection();
            }
            return dtEmployeeTDSExemption;
        }



        /// <summary>
        /// Builds an April-to-March view of one employee's rent for a year. In yearly HRA mode, the
        /// exemption-id-1 declaration is first spread evenly over all twelve months. Any stored
        /// monthly rent row for a month then overrides that month. The yearly totals are summed
        /// from the months, but are replaced by the yearly declaration amounts when those are
        /// positive.
        /// </summary>
        public EmployeeMonthlyRentPaid GetEmployeeMonthlyRentPaid(int EmployeeId, int FinancialYear)
        {
            DataSet dsEmployeeMonthlyRentPaid;
            dsEmployeeMonthlyRentPaid = new DataSet();

            EmployeeMonthlyRentPaid objEmployeeMonthlyRentPaid = new Models.EmployeeMonthlyRentPaid();


            try
            {
                OpenConnection();

                DateTime BeginDate = CommonFunction.GetFinancialYearBeginDateByYear_DateTime(FinancialYear);
                DateTime EndDate = CommonFunction.GetFinancialYearEndDate_DateTime(FinancialYear);

                // Monthly rows within the financial-year bounds; these are the rows the per-month
                // lookups below search.
                string MethodCmd = "SELECT * FROM   Proll_EmployeeMonthlyRentPaid WHERE  EmployeeId = " + EmployeeId + " and RentPaidMonth between #" + BeginDate.ToString("yyyy-MM-dd") + "# and #" + EndDate.ToString("yyyy-MM-dd") + "# ";
                SmartOfficePayroll_FillDataset(MethodCmd, dsEmployeeMonthlyRentPaid);

                MethodCmd = "select IsCalculateHRAMonthly from proll_mastercompany";
                // A result of 0 from this helper selects the yearly HRA path here.
                // IsCalculateHRAMonthly treats a non-zero result from the same helper as true.
                int iIsCalculateHRAMonthly = SmartOfficePayroll_ExecuteScalarOppositeInt(MethodCmd);
               
                double DeclaredAmount = 0;
                double ActualAmount = 0;
                if (iIsCalculateHRAMonthly == 0)
                {
                    DataTable EmpHRA = new DataTable();
                    MethodCmd = "select * from proll_EmployeeTDSExemption WHERE  EmployeeId = " + EmployeeId + " and TDSExemptionId=1 and FinancialYear=" + FinancialYear;
                    SmartOfficePayroll_FillDataTable(MethodCmd, EmpHRA);
                    if (EmpHRA.Rows.Count > 0)
                    {
                        DataRow dr = EmpHRA.Rows[0];
                        DeclaredAmount = Convert.ToDouble(dr["DeclaredAmount"]);
                        ActualAmount = Convert.ToDouble(dr["ActualAmount"]);
                        double MonthAmonut = ActualAmount / 12;
                        double MonthActual = DeclaredAmount / 12;
                        objEmployeeMonthlyRentPaid.YearlyRentPaidActualAmount = ActualAmount;
                        objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount = DeclaredAmount;

                        // IsMetro comes from the employee's company and is applied to all twelve
                        // months.
                        string IsMetroCmd = "select IsMetro from companies where CompanyId=(select top 1 CompanyId from Employees where EmployeeId=" + EmployeeId + ")";
                        bool IsMetro = SmartOfficePayroll_ExecuteScalarBool(IsMetroCmd);
                        objEmployeeMonthlyRentPaid.AprMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.AprMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.MayMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.MayMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.JunMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.JunMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.JulMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.JulMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.AugMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.AugMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.SepMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.SepMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.OctMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.OctMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.NovMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.NovMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.DecMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.DecMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.JanMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.JanMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.FebMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.FebMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount = MonthActual;
                        objEmployeeMonthlyRentPaid.MarMonthIsMetro = IsMetro;
                        objEmployeeMonthlyRentPaid.MarMonthRentPaidActualAmount = MonthAmonut;
                        objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount = MonthActual;
                    }

                }

                // Tables[0] is the result set filled from the monthly query above.
                DataTable dtm = dsEmployeeMonthlyRentPaid.Tables[0];

                // Each month is looked up by its first day as yyyy-MM-01: April to December in
                // FinancialYear, January to March in FinancialYear+1. Example for 2021: April is
                // '2021-04-01' and January is '2022-01-01'.
                DataRow drApr = dtm.Select("RentPaidMonth='" + FinancialYear + "-04-01'").FirstOrDefault();
                DataRow drMay = dtm.Select("RentPaidMonth='" + FinancialYear + "-05-01'").FirstOrDefault();
                DataRow drJun = dtm.Select("RentPaidMonth='" + FinancialYear + "-06-01'").FirstOrDefault();
                DataRow drJul = dtm.Select("RentPaidMonth='" + FinancialYear + "-07-01'").FirstOrDefault();
                DataRow drAug = dtm.Select("RentPaidMonth='" + FinancialYear + "-08-01'").FirstOrDefault();
                DataRow drSep = dtm.Select("RentPaidMonth='" + FinancialYear + "-09-01'").FirstOrDefault();
                DataRow drOct = dtm.Select("RentPaidMonth='" + FinancialYear + "-10-01'").FirstOrDefault();
                DataRow drNov = dtm.Select("RentPaidMonth='" + FinancialYear + "-11-01'").FirstOrDefault();
                DataRow drDec = dtm.Select("RentPaidMonth='" + FinancialYear + "-12-01'").FirstOrDefault();
                DataRow drJan = dtm.Select("RentPaidMonth='" + (FinancialYear + 1) + "-01-01'").FirstOrDefault();
                DataRow drFeb = dtm.Select("RentPaidMonth='" + (FinancialYear + 1) + "-02-01'").FirstOrDefault();
                DataRow drMar = dtm.Select("RentPaidMonth='" + (FinancialYear + 1) + "-03-01'").FirstOrDefault();

                // A stored month replaces whatever the yearly spread put there, field by field,
                // for that month only.
                if (drApr != null)
                {
                    objEmployeeMonthlyRentPaid.AprMonthIsMetro = Convert.ToBoolean(drApr["IsMetro"]);
                    objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount = Convert.ToDouble(drApr["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount = Convert.ToDouble(drApr["DeclaredAmount"]);
                }
                if (drMay != null)
                {
                    objEmployeeMonthlyRentPaid.MayMonthIsMetro = Convert.ToBoolean(drMay["IsMetro"]);
                    objEmployeeMonthlyRentPaid.MayMonthRentPaidActualAmount = Convert.ToDouble(drMay["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount = Convert.ToDouble(drMay["DeclaredAmount"]);
                }
                if (drJun != null)
                {
                    objEmployeeMonthlyRentPaid.JunMonthIsMetro = Convert.ToBoolean(drJun["IsMetro"]);
                    objEmployeeMonthlyRentPaid.JunMonthRentPaidActualAmount = Convert.ToDouble(drJun["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount = Convert.ToDouble(drJun["DeclaredAmount"]);
                }
                if (drJul != null)
                {
                    objEmployeeMonthlyRentPaid.JulMonthIsMetro = Convert.ToBoolean(drJul["IsMetro"]);
                    objEmployeeMonthlyRentPaid.JulMonthRentPaidActualAmount = Convert.ToDouble(drJul["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount = Convert.ToDouble(drJul["DeclaredAmount"]);
                }
                if (drAug != null)
                {
                    objEmployeeMonthlyRentPaid.AugMonthIsMetro = Convert.ToBoolean(drAug["IsMetro"]);
                    objEmployeeMonthlyRentPaid.AugMonthRentPaidActualAmount = Convert.ToDouble(drAug["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount = Convert.ToDouble(drAug["DeclaredAmount"]);
                }
                if (drSep != null)
                {
                    objEmployeeMonthlyRentPaid.SepMonthIsMetro = Convert.ToBoolean(drSep["IsMetro"]);
                    objEmployeeMonthlyRentPaid.SepMonthRentPaidActualAmount = Convert.ToDouble(drSep["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount = Convert.ToDouble(drSep["DeclaredAmount"]);
                }
                if (drOct != null)
                {
                    objEmployeeMonthlyRentPaid.OctMonthIsMetro = Convert.ToBoolean(drOct["IsMetro"]);
                    objEmployeeMonthlyRentPaid.OctMonthRentPaidActualAmount = Convert.ToDouble(drOct["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount = Convert.ToDouble(drOct["DeclaredAmount"]);
                }
                if (drNov != null)
                {
                    objEmployeeMonthlyRentPaid.NovMonthIsMetro = Convert.ToBoolean(drNov["IsMetro"]);
                    objEmployeeMonthlyRentPaid.NovMonthRentPaidActualAmount = Convert.ToDouble(drNov["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount = Convert.ToDouble(drNov["DeclaredAmount"]);
                }
                if (drDec != null)
                {
                    objEmployeeMonthlyRentPaid.DecMonthIsMetro = Convert.ToBoolean(drDec["IsMetro"]);
                    objEmployeeMonthlyRentPaid.DecMonthRentPaidActualAmount = Convert.ToDouble(drDec["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount = Convert.ToDouble(drDec["DeclaredAmount"]);
                }
                if (drJan != null)
                {
                    objEmployeeMonthlyRentPaid.JanMonthIsMetro = Convert.ToBoolean(drJan["IsMetro"]);
                    objEmployeeMonthlyRentPaid.JanMonthRentPaidActualAmount = Convert.ToDouble(drJan["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount = Convert.ToDouble(drJan["DeclaredAmount"]);
                }
                if (drFeb != null)
                {
                    objEmployeeMonthlyRentPaid.FebMonthIsMetro = Convert.ToBoolean(drFeb["IsMetro"]);
                    objEmployeeMonthlyRentPaid.FebMonthRentPaidActualAmount = Convert.ToDouble(drFeb["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount = Convert.ToDouble(drFeb["DeclaredAmount"]);
                }
                if (drMar != null)
                {
                    objEmployeeMonthlyRentPaid.MarMonthIsMetro = Convert.ToBoolean(drMar["IsMetro"]);
                    objEmployeeMonthlyRentPaid.MarMonthRentPaidActualAmount = Convert.ToDouble(drMar["RentPaidAmount"]);
                    objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount = Convert.ToDouble(drMar["DeclaredAmount"]);
                }

                // Yearly totals are the sum of the twelve monthly values; 10000 declared in each
                // month gives 120000.
                objEmployeeMonthlyRentPaid.YearlyRentPaidActualAmount = objEmployeeMonthlyRentPaid.AprMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.MayMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.JunMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.JulMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.AugMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.SepMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.OctMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.NovMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.DecMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.JanMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.FebMonthRentPaidActualAmount + objEmployeeMonthlyRentPaid.MarMonthRentPaidActualAmount;
                objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount = objEmployeeMonthlyRentPaid.AprMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.MayMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.JunMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.JulMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.AugMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.SepMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.OctMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.NovMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.DecMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.JanMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.FebMonthRentPaidDeclaredAmount + objEmployeeMonthlyRentPaid.MarMonthRentPaidDeclaredAmount;
                // DeclaredAmount and ActualAmount stay 0 unless the yearly path found a
                // declaration. In monthly mode the summed totals therefore stand. In yearly mode a
                // positive declaration replaces the sum, even when some months were overridden by
                // stored rows.
                if (DeclaredAmount > 0)
                    objEmployeeMonthlyRentPaid.YearlyRentPaidDeclaredAmount = DeclaredAmount;
                if (ActualAmount > 0)
                    objEmployeeMonthlyRentPaid.YearlyRentPaidActualAmount = ActualAmount;
            }
            finally
            {
                CloseConnection();
            }
            return objEmployeeMonthlyRentPaid;
        }

        #endregion
        /// <summary>
        /// Replaces one month's rent row for an employee: a delete by employee and month, then an
        /// insert. RentPaidMonth is parsed with Convert.ToDateTime and written as yyyy-MM-dd.
        /// GetEmployeeMonthlyRentPaid looks months up on their first day, so only rows dated on the
        /// 1st are found there.
        /// </summary>
        public void AddEmployeeMonthlyRentPaid(string EmployeeId,string RentPaidMonth,double RentPaidAmount,double DeclaredAmount,bool IsMetro)
        {

            try
            {
                OpenConnection();

                string QueryString = " delete from Proll_EmployeeMonthlyRentPaid where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and RentPaidMonth=#"+ Convert.ToDateTime(RentPaidMonth).ToString("yyyy-MM-dd") + "# ";
                SmartOfficePayroll_ExecuteNonQuery(QueryString);

                // Amounts go through Convert.ToInt32, which rounds to the nearest whole number
                // with ties to even: 10000.5 becomes 10000 and 10001.5 becomes 10002. IsMetro is
                // concatenated unquoted in its text form, True or False.
                QueryString = "  INSERT INTO Proll_EmployeeMonthlyRentPaid (EmployeeId, RentPaidMonth, RentPaidAmount, DeclaredAmount, IsMetro) Values (" + Convert.ToInt32(EmployeeId) + ", '"+ Convert.ToDateTime(RentPaidMonth).ToString("yyyy-MM-dd") + "',  " + Convert.ToInt32(RentPaidAmount) + ", " + Convert.ToInt32(DeclaredAmount) + ", " + IsMetro + " )";
                SmartOfficePayroll_ExecuteNonQuery(QueryString);

            }
            finally
            {
                CloseConnection();
            }


        }
        /// <summary>
        /// Projects an employee's income tax for a financial year and returns five tables. They are
        /// monthly taxable earnings, monthly PF/PT/TDS deductions, section 10 exemptions with HRA
        /// workings, declared deductions, and a one-row summary. Months with actual payroll data
        /// use it, and later months fall back to theoretical salary rates. IsCheckProff makes
        /// declarations use ActualAmount and FBP caps use the yearly actual amount. The summary
        /// follows the lettered steps A to N traced below.
        /// </summary>
        public DataSet GetEmployeeITProjection(int EmployeeId, DateTime BeginMonth, DateTime EndMonth, int FinancialYear,bool IsCheckProff=true)
        {
            /*Company Variable*/
            decimal TotalTaxableEarning_A = 0;

            // Running totals named after the summary columns they feed. The final Rows.Add maps
            // them to columns by position, not by name.
            decimal TotalPFDeduction = 0;

            decimal TotalSection10Exemption_B = 0;

            decimal TotalPTDeduction_C = 0;

            decimal TotalGrossTaxableEarning_D = 0;
            decimal TotalHouseProperty = 0;
            decimal OtherTotalIncome = 0;

            decimal OtherIncomeLessSelfOccupiedLessLetOut = 0;
            decimal TotalITDeductedDeclaration_G = 0;
            decimal TotalTaxableIncomeFLessG_H = 0;
            decimal StanderedDeductionAmount = 0;
            decimal TotalTaxableIncomeRound10_H_1 = 0;

            decimal TotalRawTax_I = 0;

            decimal TotalRebate_J = 0;

            decimal TotalTaxAfterRebate_K = 0;

            decimal EducationCess_L = 0;

            decimal TotalTaxAfterEducationCess_H_1 = 0;


            decimal TotalTaxDeductedAsOf_N = 0;

            decimal RemainingTaxMLessN = 0;
            /*End of Company Variable*/


            DataSet dsEmployeeTDSExemption;
            dsEmployeeTDSExemption = new DataSet();

            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            ralroNor.ClassObj.Employee result = objEmployeeManagement.GetEmployeeDetails(EmployeeId);
            // A SalaryCalculateFrom in year 1900 makes the method return a DataSet with no tables,
            // so callers must check Tables.Count. Otherwise the projection starts at the later of
            // BeginMonth and SalaryCalculateFrom. Example: with SalaryCalculateFrom 2021-08-01 and
            // BeginMonth 2021-04-01, nothing before August is counted.
            if (result.SalaryCalculateFrom.Year == 1900) return dsEmployeeTDSExemption;
            if (result.SalaryCalculateFrom > BeginMonth) BeginMonth = result.SalaryCalculateFrom;


            string StrBeginMonth = BeginMonth.ToString("yyyy-MM-dd");
            string StrEndMonth = EndMonth.ToString("yyyy-MM-dd");
            int SalaryStructureId = result.SalaryStructureId;
            DataTable dtAdditionalEarning = new DataTable();


            // Theoretical fixed-rate earnings per head and month for the employee's current salary
            // structure, newest month first. Row 0 is therefore the latest month, which the
            // fallback table below depends on.
            string QueryString = "SELECT PRoll_SalaryStructureHeads.SalaryHeadId,SalaryHeadName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, PRoll_SalaryHeads.SalaryHeadName as SalaryHeadName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryStructureHeads.PFPercentage, PRoll_SalaryStructureHeads.IsPFDependOn, PRoll_SalaryStructureHeads.IsESICDependOn,PRoll_SalaryStructureHeads.IsVolPFDependOn, PRoll_SalaryStructureHeads.ESICPercentage, PRoll_SalaryStructureHeads.IsPTDependOn, PRoll_SalaryStructureHeads.CalcType, PRoll_SalaryStructureHeads.FormulaId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear,TDSExemptionReferenceId FROM PRoll_SalaryHeads INNER JOIN (PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId  where EmployeeId = " + EmployeeId + " and SalaryMonthYear between  #" + StrBeginMonth + "# and #" + StrEndMonth + "# and SalaryStructureId=" + SalaryStructureId + "  order by SalaryMonthYear desc";
            // Actual earnings only for heads with a TDS reference (TDSRefId>0), excluding
            // SalaryHeadId 15. The select list, in which SalaryHeadName appears twice, sets
            // dtactualdata's column order, and the positional Rows.Add for additional earnings
            // relies on that order.
            string QueryStringActual = @"SELECT PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId,SalaryHeadName,TDSRefId, PRoll_SalaryHeads.SalaryHeadName as SalaryHeadName, PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadAmount,PRoll_EmployeeActualEarningSalaryHeads.SalaryMonthYear,TDSExemptionReferenceId FROM ((PRoll_EmployeeActualEarningSalaryHeads INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) INNER JOIN PRoll_TDSRef ON PRoll_SalaryStructureHeads.TDSExemptionReferenceId = PRoll_TDSRef.TDSRefId) INNER JOIN PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId   where TDSRefId>0 and SalaryStructureId=" + SalaryStructureId + " and PRoll_EmployeeActualEarningSalaryHeads.EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + StrBeginMonth + "# and #" + StrEndMonth + "#   and PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId<>15";
            string QueryStringAdditional = @"SELECT PRoll_ActualEmployeeAdditionalEarning.*,AdditionalEarningName from PRoll_ActualEmployeeAdditionalEarning inner join Proll_AdditionalEarning on PRoll_ActualEmployeeAdditionalEarning.AdditionalEarningId=Proll_AdditionalEarning.AdditionalEarningId where  EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + StrBeginMonth + "# and #" + StrEndMonth + "#";

            // Arrear amounts keyed by ArrearEarnedMonth and SalaryHeadId. They are added on top
            // of, or in place of, monthly amounts in the earnings and exemption loops, and they
            // make the deduction loop skip a month.
            string QueryStringNone = "SELECT * from PRoll_EmployeeArrearAmount where ArrearEarnedMonth between #" + StrBeginMonth + "# and #" + StrEndMonth + "# and EmployeeId=" + EmployeeId;
            SmartOfficePayroll_FillDataTable(QueryStringAdditional, dtAdditionalEarning);

            int PFIDinCompany = 0;
            int PTIDinCompany = 0;
            CompanyManagement objCompanyManagement = new CompanyManagement();
            ralroNor.ClassObj.Company objCompany = objCompanyManagement.GetCompanyDetails(result.CompanyId);
            PFIDinCompany = objCompany.PFGroupId;
            PTIDinCompany = objCompany.PTGroupId;

            // Age comes from CommonFunction.DateDiff_int with DateInterval.Year, measured from DOB
            // to today rather than to the financial year. It feeds the PF calculation and selects
            // slab rows by MinAge and MaxAge.
            int EmployeeAge = CommonFunction.DateDiff_int(DateInterval.Year, result.DOB.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"));


            DataTable dtTheoraticaldataset = new DataTable();
            DataTable dtExceptHRAEarningData = new DataTable();
            DataTable dtactualdata = new DataTable();
            DataTable dtArrearEarning = new DataTable();
            SmartOfficePayroll_FillDataTable(QueryString, dtTheoraticaldataset);

            // dtExceptHRAEarningData keeps all heads of the latest theoretical month. It serves as
            // the fallback template for months that have neither actual data nor month-specific
            // theoretical data.
            if (dtTheoraticaldataset.Rows.Count > 0)
            {
                var dt1 = dtTheoraticaldataset.Rows[0]["SalaryMonthYear"];
                string FirstSalaryMonthYear = Convert.ToDateTime(dt1).ToString("yyyy-MM-dd");

                DataRow[] dtrowsexceptHRA = dtTheoraticaldataset.Select("SalaryMonthYear='" + FirstSalaryMonthYear + "'");
                if (dtrowsexceptHRA.Length > 0)
                    dtExceptHRAEarningData = dtrowsexceptHRA.CopyToDataTable();
            }


            SmartOfficePayroll_FillDataTable(QueryStringActual, dtactualdata);
            SmartOfficePayroll_FillDataTable(QueryStringNone, dtArrearEarning);

            DataTable dtactualdataAdditionalEarnings = new DataTable();
            dtactualdataAdditionalEarnings.Columns.Add("SalaryHeadId");
            dtactualdataAdditionalEarnings.Columns.Add("SalaryHeadName");
            dtactualdataAdditionalEarnings.Columns.Add("Apr");
            dtactualdataAdditionalEarnings.Columns.Add("May");
            dtactualdataAdditionalEarnings.Columns.Add("Jun");
            dtactualdataAdditionalEarnings.Columns.Add("Jul");
            dtactualdataAdditionalEarnings.Columns.Add("Aug");
            dtactualdataAdditionalEarnings.Columns.Add("Sep");
            dtactualdataAdditionalEarnings.Columns.Add("Oct");
            dtactualdataAdditionalEarnings.Columns.Add("Nov");
            dtactualdataAdditionalEarnings.Columns.Add("Dec");
            dtactualdataAdditionalEarnings.Columns.Add("Jan");
            dtactualdataAdditionalEarnings.Columns.Add("Feb");
            dtactualdataAdditionalEarnings.Columns.Add("Mar");
            dtactualdataAdditionalEarnings.Columns.Add("TotalEarning");

            foreach (DataRow dr in dtAdditionalEarning.Rows)
            {
                // Additional earnings are appended to the actual-earnings table by position:
                // AdditionalEarningId, name, TDSRefId 0, name again, Amount, month,
                // TDSExemptionReferenceId 0. They then go through the same per-head loop as salary
                // heads, keyed by AdditionalEarningName.
                dtactualdata.Rows.Add(Convert.ToInt16(dr["AdditionalEarningId"]), Convert.ToString(dr["AdditionalEarningName"]), 0, Convert.ToString(dr["AdditionalEarningName"]), Convert.ToString(dr["Amount"]), Convert.ToDateTime(dr["SalaryMonthYear"]), 0);
            }


            // One output row per distinct head name found in actual data, salary heads and
            // additional earnings alike. The SalaryHeadId column of each row receives the name,
            // not the numeric id.
            DataTable dtsalaryheadnames =  dtactualdata.DefaultView.ToTable(true, "SalaryHeadName");
            foreach (DataRow dr in dtsalaryheadnames.Rows)
            {
                DateTime BeginMonth1 = BeginMonth;
                DateTime EndMonth1 = EndMonth;
                DataRow drdatatable = dtactualdataAdditionalEarnings.NewRow();
                string SalaryHeadName = dr["SalaryHeadName"].ToString();
                drdatatable["SalaryHeadName"] = SalaryHeadName;
                drdatatable["SalaryHeadId"] = SalaryHeadName;
                decimal totalearning = 0;

                SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                int SalaryHeadId = objSalaryHeadManagement.GetSalaryHeadIdBySalaryHeadName(SalaryHeadName);
                // Latest month with an actual amount for this head. The theoretical fallbacks
                // below apply only to months after it, so projected values never fill months
                // already paid.
                DateTime LastTheoreticalSalaryDate =  SmartOfficePayroll_ExecuteScalarDateTime("select Top 1 SalaryMonthYear   from PRoll_EmployeeActualEarningSalaryHeads where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and SalaryMonthYear between #" + StrBeginMonth + "# and #" + StrEndMonth + "# order by SalaryMonthYear desc");

                AssignSalaryHeadsManagement objAssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                // Heads whose TDS reference is None as of BeginMonth, and CTC-only components, are
                // left out entirely and produce no row.
                bool IsHRAExcempted = objAssignSalaryHeadsManagement.IsTDSRefNone(BeginMonth.ToString("yyyy-MM-dd"), SalaryHeadId, result.SalaryStructureId);
                if (IsHRAExcempted) continue;
                bool IsIncludeInCTCOnlyComponent = objAssignSalaryHeadsManagement.IsIncludeInCTCOnlyComponent(SalaryHeadId);
                if (IsIncludeInCTCOnlyComponent)
                    continue;
                while (BeginMonth1 <= EndMonth1)
                {
                    // Each month takes the first of these that applies. The options are the actual
                    // amount plus any arrear for the head, the arrear alone, this month's
                    // theoretical rate, then the latest month's rate, and otherwise 0. Both
                    // theoretical options need IsManulAndNotCarryForward and a month after
                    // LastTheoreticalSalaryDate, and an amount of -1 is skipped. Example: actual
                    // 20000 with an arrear of 1500 in June puts 21500 in the Jun column and adds
                    // 21500 to A.
                    bool IsManulAndNotCarryForward = objAssignSalaryHeadsManagement.IsManulAndNotCarryForward(BeginMonth1.ToString("yyyy-MM-dd"), SalaryHeadId, result.SalaryStructureId);

                    DataRow dractualdata = dtactualdata.Select("SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHeadName + "'").FirstOrDefault();
                    DataRow drtheoraticaldata = dtTheoraticaldataset.Select("SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHeadName + "'").FirstOrDefault();
                    DataRow drfixedexpectedotdata = dtExceptHRAEarningData.Select("SalaryHeadName='" + SalaryHeadName + "'").FirstOrDefault();

                    DataRow drexpectedadditionalearning = dtArrearEarning.Select("ArrearEarnedMonth='" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + SalaryHeadId).FirstOrDefault();

                    if (dractualdata != null)
                    {
                        // Cells are addressed with ToString("MMM"), which follows the current
                        // culture. It must yield Apr…Mar for the lookup to hit the columns added
                        // above.
                        drdatatable[BeginMonth1.ToString("MMM")] = Convert.ToDecimal(dractualdata["SalaryHeadAmount"]);
                        totalearning = totalearning + Convert.ToDecimal(dractualdata["SalaryHeadAmount"]);
                        TotalTaxableEarning_A = TotalTaxableEarning_A + Convert.ToDecimal(dractualdata["SalaryHeadAmount"]);
                        // Arrears count only when the head name resolves to a positive
                        // SalaryHeadId.
                        if (drexpectedadditionalearning != null && SalaryHeadId > 0)
                        {
                            drdatatable[BeginMonth1.ToString("MMM")] = Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]) + Convert.ToDecimal(dractualdata["SalaryHeadAmount"]);
                            totalearning = totalearning + Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]);
                            TotalTaxableEarning_A = TotalTaxableEarning_A + Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]);
                        }
                    }
                    else if (drexpectedadditionalearning != null && SalaryHeadId > 0)
                    {
                        drdatatable[BeginMonth1.ToString("MMM")] = Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]);
                        totalearning = totalearning + Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]);
                        TotalTaxableEarning_A = TotalTaxableEarning_A + Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]);
                    }
                    else if (drtheoraticaldata != null & IsManulAndNotCarryForward && BeginMonth1 > LastTheoreticalSalaryDate)
                    {
                        decimal OtherAmonut = Convert.ToDecimal(drtheoraticaldata["SalaryHeadAmount"]);
                        if (OtherAmonut != -1)
                        {
                            drdatatable[BeginMonth1.ToString("MMM")] = OtherAmonut;
                            totalearning = totalearning + OtherAmonut;
                            TotalTaxableEarning_A = TotalTaxableEarning_A + OtherAmonut;
                        }
                    }
                    else if (drfixedexpectedotdata != null & IsManulAndNotCarryForward && BeginMonth1 > LastTheoreticalSalaryDate)
                    {
                        decimal OtherAmonut = Convert.ToDecimal(drfixedexpectedotdata["SalaryHeadAmount"]);
                        if (OtherAmonut != -1)
                        {
                            drdatatable[BeginMonth1.ToString("MMM")] = OtherAmonut;
                            totalearning = totalearning + OtherAmonut;
                            TotalTaxableEarning_A = TotalTaxableEarning_A + OtherAmonut;
                        }
                    }
                    else
                        drdatatable[BeginMonth1.ToString("MMM")] = 0;

                    BeginMonth1 = BeginMonth1.AddMonths(1);
                }

                drdatatable["TotalEarning"] = totalearning;
                dtactualdataAdditionalEarnings.Rows.Add(drdatatable);
            }

            // Tax deducted by a previous employer this year, as raw tax + cess + surcharge, starts
            // totaltaxdeducted, which becomes N. Its PT and PF are carried into C and the PF
            // declaration later. Only the first row is read.
            string QueryPreviousEmploymentTax = "select    RawTax, EducationCess,  SurCharge,ProfessionalTax,ProvidentFund  from PRoll_PreviousEmploymentIncomes where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
            DataTable dtPreviousEmploymentIncome = new DataTable();
            SmartOfficePayroll_FillDataTable(QueryPreviousEmploymentTax, dtPreviousEmploymentIncome);
            decimal totaltaxdeducted = 0;
            decimal PreviousPT = 0;
            decimal PreviousPF = 0;

            if (dtPreviousEmploymentIncome.Rows.Count > 0)
            {
                decimal RawTax = Convert.ToDecimal(dtPreviousEmploymentIncome.Rows[0]["RawTax"]);
                decimal EducationCess = Convert.ToDecimal(dtPreviousEmploymentIncome.Rows[0]["EducationCess"]);
                decimal SurCharge = Convert.ToDecimal(dtPreviousEmploymentIncome.Rows[0]["SurCharge"]);
                PreviousPT = dtPreviousEmploymentIncome.Rows[0]["ProfessionalTax"] == DBNull.Value ? 0 : Convert.ToDecimal(dtPreviousEmploymentIncome.Rows[0]["ProfessionalTax"]);
                PreviousPF = dtPreviousEmploymentIncome.Rows[0]["ProvidentFund"] == DBNull.Value ? 0 : Convert.ToDecimal(dtPreviousEmploymentIncome.Rows[0]["ProvidentFund"]);
                totaltaxdeducted = RawTax+ EducationCess+ SurCharge;

            }


            string QueryPreviousEmploymentIncome = "select    IncomeAfterExemption  from PRoll_PreviousEmploymentIncomes where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
            decimal PreviousEmploymentIncome = SmartOfficePayroll_ExecuteScalarDecimal(QueryPreviousEmploymentIncome);
            // Income from the previous employment, after its exemptions, joins A directly.
            TotalTaxableEarning_A = TotalTaxableEarning_A + PreviousEmploymentIncome;
            DataTable dtalldeductiondata = new DataTable();
            dtalldeductiondata.Columns.Add("SalaryHeadId");
            dtalldeductiondata.Columns.Add("SalaryHeadName");
            dtalldeductiondata.Columns.Add("Apr");
            dtalldeductiondata.Columns.Add("May");
            dtalldeductiondata.Columns.Add("Jun");
            dtalldeductiondata.Columns.Add("Jul");
            dtalldeductiondata.Columns.Add("Aug");
            dtalldeductiondata.Columns.Add("Sep");
            dtalldeductiondata.Columns.Add("Oct");
            dtalldeductiondata.Columns.Add("Nov");
            dtalldeductiondata.Columns.Add("Dec");
            dtalldeductiondata.Columns.Add("Jan");
            dtalldeductiondata.Columns.Add("Feb");
            dtalldeductiondata.Columns.Add("Mar");
            dtalldeductiondata.Columns.Add("TotalDeduction");

            TorroTec.DataAccessLayer.RepotManagement objReportManagement = new RepotManagement();
            DataTable dtactualdeductions = new DataTable();

            // PF here is employee PF + voluntary PF + supplementary PF, with nulls counted as 0.
            // The deduction table gets rows only when at least one actual deduction month exists.
            // Otherwise it has columns but no rows, and this loop adds nothing to the PF, PT and
            // TDS totals.
            string actualdedcmd = "SELECT (isnull(PF_EmployeePFAmount,0)+isnull(PF_EmployeeVolPFAmount,0)+isnull(SupplementaryEmployeePFAmount,0)) as PF_EmployeePFAmount,EmployeeESIAmount,PTAmount,TotalTaxDeducted,SalaryMonthYear from PRoll_ActualEmployeePF_ESI_PT_Deductions where EmployeeId=" + EmployeeId + " and SalaryMonthYear between #" + StrBeginMonth + "# and #" + StrEndMonth + "#";
            SmartOfficePayroll_FillDataTable(actualdedcmd, dtactualdeductions);
            if (dtactualdeductions.Rows.Count > 0)
            {
                // Three passes produce three rows: i=1 for PF, i=2 for PT and i=3 for TDS. Each
                // row's SalaryHeadId and SalaryHeadName both hold the source column name.
                for (int i = 1; i <= 3; i++)
                {
                    DateTime BeginMonth1 = BeginMonth;
                    DateTime EndMonth1 = EndMonth;
                    DataRow drdatatable = dtalldeductiondata.NewRow();
                    string SalaryHeadName = "";
                    if (i == 1)
                        SalaryHeadName = "PF_EmployeePFAmount";
                    else if (i == 2)
                        SalaryHeadName = "PTAmount";
                    else if (i == 3)
                        SalaryHeadName = "TotalTaxDeducted";

                    drdatatable["SalaryHeadName"] = SalaryHeadName;
                    drdatatable["SalaryHeadId"] = SalaryHeadName;
                    decimal totalearning = 0;


                    // An actual deduction row for the month wins. A month with an arrear but no
                    // actual row is skipped, leaving its cell empty and its amount uncounted.
                    // Otherwise PF and PT are computed from that month's theoretical rates, else
                    // from the latest month's rates, else 0. TDS (i=3) has no projected value, so
                    // only tax actually deducted counts toward N.
                    while (BeginMonth1 <= EndMonth1)
                    {
                        /*Theoratical Data*/
                        DataTable TheoreticalsalarydataTable = new DataTable();
                        DataRow[] TheoreticalsalaryrowArray = dtTheoraticaldataset.Select("SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "'");

                        if (TheoreticalsalaryrowArray.Length > 0)
                             TheoreticalsalarydataTable = TheoreticalsalaryrowArray.CopyToDataTable();
                        /*Actual Data*/
                        DataRow drtheoraticaldata = dtactualdeductions.Select("SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                        DataRow drexpectedadditionalearning = dtArrearEarning.Select("ArrearEarnedMonth='" + BeginMonth1.ToString("yyyy-MM-dd") + "'").FirstOrDefault();
                        decimal OtherAmonut = 0;
                        decimal PFTheoratical = 0;
                        decimal PTTheoratical = 0;
                        if (drtheoraticaldata != null)
                        {

                            if (i == 1)
                            {
                                OtherAmonut = drtheoraticaldata["PF_EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drtheoraticaldata["PF_EmployeePFAmount"]);
                                TotalPFDeduction += OtherAmonut;
                                totalearning += OtherAmonut;
                            }
                            else if (i == 2)
                            {
                                OtherAmonut = Convert.ToDecimal(drtheoraticaldata["PTAmount"]);
                                TotalPTDeduction_C += OtherAmonut;
                                totalearning += OtherAmonut;
                            }
                            else if (i == 3)
                            {
                                
                                OtherAmonut = Convert.ToDecimal(drtheoraticaldata["TotalTaxDeducted"]);
                                // Monthly TDS adds to the previous employer's tax, building N.
                                totaltaxdeducted = totaltaxdeducted+ OtherAmonut;
                                totalearning += OtherAmonut;


                            }

                        }

                        if (drtheoraticaldata != null)
                            drdatatable[BeginMonth1.ToString("MMM")] = OtherAmonut;
                        else if (drexpectedadditionalearning != null)
                        {
                            BeginMonth1 = BeginMonth1.AddMonths(1);
                            continue;
                        }
                        else if (TheoreticalsalarydataTable.Rows.Count > 0 && i != 3)
                        {
                            // Projected PF is Item1 + Item4 of the CalculatePFAndVolPF tuple for
                            // the month, and PT comes from CalculatePT with the company PT group
                            // and gender. Both are computed on every pass, but only the one
                            // matching i is stored and totalled.
                            var PFAndVolPFTheoratical = objReportManagement.CalculatePFAndVolPF(BeginMonth1.ToString("yyyy-MM-dd"), EmployeeId.ToString(), TheoreticalsalarydataTable, PFIDinCompany, result.IsZeroPension, EmployeeAge, result.ISPFNo);
                            PFTheoratical = PFAndVolPFTheoratical.Item1 + PFAndVolPFTheoratical.Item4;
                            PTTheoratical = objReportManagement.CalculatePT(BeginMonth1.ToString("yyyy-MM-dd"), EmployeeId.ToString(), TheoreticalsalarydataTable, result.IsZeroPension, PTIDinCompany, result.Gender);
                            if (i == 1)
                            {
                                drdatatable[BeginMonth1.ToString("MMM")] = PFTheoratical;
                                TotalPFDeduction += PFTheoratical;
                                totalearning += PFTheoratical;
                            }

                            if (i == 2)
                            {
                                drdatatable[BeginMonth1.ToString("MMM")] = PTTheoratical;
                                TotalPTDeduction_C += PTTheoratical;
                                totalearning += PTTheoratical;
                            }
                        }
                        else if (dtExceptHRAEarningData.Rows.Count > 0 && i != 3)
                        {

                            var PFAndVolPFTheoratical = objReportManagement.CalculatePFAndVolPF(BeginMonth1.ToString("yyyy-MM-dd"), EmployeeId.ToString(), dtExceptHRAEarningData, PFIDinCompany, result.IsZeroPension, EmployeeAge, result.ISPFNo);
                            PFTheoratical = PFAndVolPFTheoratical.Item1 + PFAndVolPFTheoratical.Item4;
                            PTTheoratical = objReportManagement.CalculatePT(BeginMonth1.ToString("yyyy-MM-dd"), EmployeeId.ToString(), dtExceptHRAEarningData, result.IsZeroPension, PTIDinCompany, result.Gender);
                            if (i == 1)
                            {
                                drdatatable[BeginMonth1.ToString("MMM")] = PFTheoratical;
                                TotalPFDeduction += PFTheoratical;
                                totalearning += PFTheoratical;
                            }

                            if (i == 2)
                            {
                                drdatatable[BeginMonth1.ToString("MMM")] = PTTheoratical;
                                TotalPTDeduction_C += PTTheoratical;
                                totalearning += PTTheoratical;
                            }
                        }
                        else
                            drdatatable[BeginMonth1.ToString("MMM")] = 0;


                        BeginMonth1 = BeginMonth1.AddMonths(1);
                    }

                    drdatatable["TotalDeduction"] = totalearning;
                    dtalldeductiondata.Rows.Add(drdatatable);
                }
            }
            DataTable dtallEarnings = new DataTable();
            dtallEarnings.Columns.Add("SalaryHeadId");
            dtallEarnings.Columns.Add("SalaryHeadName");
            dtallEarnings.Columns.Add("TotalExemptionAmount");

            DataTable dtTds_Fixedearningdataset = new DataTable();
            // The second argument adds a TDSExemptionReferenceId condition to the same earning
            // queries. The heads read into these two tables are the ones summed as section 10
            // exemptions below.
            SmartOfficePayroll_FillDataTable(QueryString, "TDSExemptionReferenceId in (11,13,14,15,18)", dtTds_Fixedearningdataset);

            DataTable dtTds_Actualearningdataset = new DataTable();
            SmartOfficePayroll_FillDataTable(QueryStringActual, "TDSExemptionReferenceId in (11,13,14,15,18)", dtTds_Actualearningdataset);
            dtsalaryheadnames = new DataTable();
            dtsalaryheadnames = dtTds_Fixedearningdataset.DefaultView.ToTable(true, "SalaryHeadName");

            // Employees for whom IsZeroSection10Exemption is true get no per-head section 10 rows.
            // The HRA rows added later still appear and still count toward B.
            bool IsZeroSection10Exemption = objEmployeeManagement.IsZeroSection10Exemption(EmployeeId);

            if (!IsZeroSection10Exemption)
            {
                foreach (DataRow dr in dtsalaryheadnames.Rows)
                {
                    DataRow drdatatable = dtallEarnings.NewRow();
                    string SalaryHeadName = dr["SalaryHeadName"].ToString();


                    SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                    int SalaryHeadId = objSalaryHeadManagement.GetSalaryHeadIdBySalaryHeadName(SalaryHeadName);

                    DateTime BeginMonth1 = BeginMonth;
                    DateTime EndMonth1 = EndMonth;
                    decimal totalearning = 0;

                    // Each month's exempt amount is the actual amount, else the month's
                    // theoretical rate, else the latest rate, plus any arrear for the head. Both
                    // theoretical options apply only when IsManulAndNotCarryForward is true.
                    // Unlike the earnings loop, no LastTheoreticalSalaryDate check applies here.
                    while (BeginMonth1 <= EndMonth1)
                    {
                        AssignSalaryHeadsManagement objAssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                        bool IsManulAndNotCarryForward = objAssignSalaryHeadsManagement.IsManulAndNotCarryForward(BeginMonth1.ToString("yyyy-MM-dd"), SalaryHeadId, result.SalaryStructureId);

                        DataRow dractualdata = dtTds_Actualearningdataset.Select("SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHeadName + "'").FirstOrDefault();
                        DataRow drtheoraticaldata = dtTheoraticaldataset.Select("SalaryMonthYear='" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryHeadName='" + SalaryHeadName + "'").FirstOrDefault();
                        DataRow drfixedexpectedotdata = dtExceptHRAEarningData.Select("SalaryHeadName='" + SalaryHeadName + "'").FirstOrDefault();
                        DataRow drexpectedadditionalearning = dtArrearEarning.Select("ArrearEarnedMonth='" + BeginMonth1.ToString("yyyy-MM-dd") + "' and SalaryHeadId=" + SalaryHeadId).FirstOrDefault();

                        decimal SalaryHeadAmount = 0;

                        if (dractualdata != null)
                            SalaryHeadAmount = (dractualdata["SalaryHeadAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(dractualdata["SalaryHeadAmount"]);
                        else if (drtheoraticaldata != null & IsManulAndNotCarryForward)
                            SalaryHeadAmount = (drtheoraticaldata["SalaryHeadAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drtheoraticaldata["SalaryHeadAmount"]);
                        else if (drfixedexpectedotdata != null & IsManulAndNotCarryForward)
                            SalaryHeadAmount = (drfixedexpectedotdata["SalaryHeadAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drfixedexpectedotdata["SalaryHeadAmount"]);
                        if (drexpectedadditionalearning != null)
                            SalaryHeadAmount = SalaryHeadAmount + ((drexpectedadditionalearning["ArrearAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drexpectedadditionalearning["ArrearAmount"]));

                        // Each month is capped by the head's non-taxable upper limit when that
                        // limit is positive; a limit of 0 means no cap. Example: 2000 a month
                        // against a 1600 limit counts 1600, so twelve such months give 19200.
                        decimal SalaryHeadMaxLimit = objAssignSalaryHeadsManagement.GetNonTaxableUpperLimit(result.SalaryStructureId, SalaryHeadId);
                        if (SalaryHeadAmount > SalaryHeadMaxLimit && SalaryHeadMaxLimit > 0)
                            SalaryHeadAmount = SalaryHeadMaxLimit;


                        totalearning = totalearning + SalaryHeadAmount;
                        BeginMonth1 = BeginMonth1.AddMonths(1);
                    }

                    TorroTec.Models.SalaryHead objSalaryHead = objSalaryHeadManagement.GetSalaryHeadDetails(SalaryHeadId);
                    // Heads that accept declarations are further capped by the employee's FBP
                    // figure for the year: YearlyActualAmount when IsCheckProff, YearlyTotalAmount
                    // otherwise. Example: 19200 against an FBP amount of 15000 becomes 15000, and
                    // an FBP value of 0 caps the head at 0.
                    if (objSalaryHead.IsAcceptDeclaration)
                    {
                        decimal FBPLimit=0;
                        string FBPCmd = "";
                        if (!IsCheckProff)
                        {
                             FBPCmd = " Select  YearlyTotalAmount from PRoll_EmployeeFBPMonthly   WHERE  EmployeeId =  " + result.EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and FinancialYear=" + FinancialYear + " ";
                             FBPLimit = SmartOfficePayroll_ExecuteScalarDecimal(FBPCmd);

                        }
                        else
                        {
                              FBPCmd = " Select  YearlyActualAmount from PRoll_EmployeeFBPMonthly   WHERE  EmployeeId =  " + result.EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and FinancialYear=" + FinancialYear + " ";
                              FBPLimit = SmartOfficePayroll_ExecuteScalarDecimal(FBPCmd);

                        }

                       
                        if (totalearning > FBPLimit)
                            totalearning = FBPLimit;
                    }
                    drdatatable["SalaryHeadId"] = SalaryHeadName;
                    drdatatable["SalaryHeadName"] = SalaryHeadName;
                    drdatatable["TotalExemptionAmount"] = totalearning;
                    TotalSection10Exemption_B = TotalSection10Exemption_B + totalearning;
                    dtallEarnings.Rows.Add(drdatatable);
                }
            }
            // Both tables are reloaded, which drops the additional-earning rows appended earlier,
            // so the HRA calculation sees only salary heads.
            dtTheoraticaldataset = new DataTable();
            SmartOfficePayroll_FillDataTable(QueryString, dtTheoraticaldataset);
            dtactualdata = new DataTable();
            SmartOfficePayroll_FillDataTable(QueryStringActual, dtactualdata);



            dtExceptHRAEarningData = new DataTable();
            if (dtTheoraticaldataset.Rows.Count > 0)
            {
                string dateChecker = Convert.ToDateTime(dtTheoraticaldataset.Rows[0]["SalaryMonthYear"]).ToString("yyyy-MM-dd");
                DataRow[] dtrows = dtTheoraticaldataset.Select("SalaryMonthYear='" + dateChecker + "'");
                if (dtrows.Length > 0)
                    dtExceptHRAEarningData = dtrows.CopyToDataTable();
            }
            DateTime dtAllEarning = BeginMonth;
            DateTime enddtAllEarning = EndMonth;
            // Months with no actual earnings get a copy of the latest theoretical month's rows, so
            // EmployeeHRAForProjection receives earnings for every month. Example: with actuals
            // for April to September, October to March each receive the template rows.
            while (dtAllEarning <= enddtAllEarning)
            {
                if (dtactualdata.Select("SalaryMonthYear='" + dtAllEarning.ToString("yyyy-MM-dd") + "'").Length == 0)
                {
                    foreach (DataRow dr in dtExceptHRAEarningData.Rows)
                        dtactualdata.ImportRow(dr);
                }
                dtAllEarning = dtAllEarning.AddMonths(1);
            }

            // The tuple fields are reported under the labels below. Item1 is total rent paid and
            // Item2 is the HRA amount used as the exemption. Item3 is actual HRA received, Item4
            // is rent paid less 10% of Basic+DA, and Item5 is 40% of Basic+DA.
            var HRARelaventInfo = objReportManagement.EmployeeHRAForProjection(EmployeeId, BeginMonth, EndMonth, FinancialYear, dtactualdata);

            decimal HRAAllowanceAmount = HRARelaventInfo.Item2;
            dtallEarnings.Rows.Add("HRA", "HRA", HRAAllowanceAmount);
            dtallEarnings.Rows.Add("   A. Total Rent Paid", "   A. Total Rent Paid", HRARelaventInfo.Item1);
            dtallEarnings.Rows.Add("   B. Actual HRA Received", "   B. Actual HRA Received", HRARelaventInfo.Item3);
            dtallEarnings.Rows.Add("   C. RentPaid-10%(Basic+DA)    ", "   C. RentPaid-10%(Basic+DA)", HRARelaventInfo.Item4);
            dtallEarnings.Rows.Add("   D. 40% (Basic+DA )", "   D. 40% (Basic+DA )", HRARelaventInfo.Item5);


            // Previous-employment PT joins C, and then IsZeroPTDeduction on the employee sets C to
            // 0, that previous PT included.
            TotalPTDeduction_C = TotalPTDeduction_C + PreviousPT;

            QueryString = "select top 1 IsZeroPTDeduction from Employees where EmployeeId=" + EmployeeId + "";

            bool IsZeroPTDeduction = SmartOfficePayroll_ExecuteScalarBool(QueryString);

            if (IsZeroPTDeduction) TotalPTDeduction_C = 0;
            TotalSection10Exemption_B = TotalSection10Exemption_B + HRAAllowanceAmount;
            // D = A − B − C. Example: A 900000, B 120000 (section 10 plus HRA) and C 2400 give D
            // 777600.
            TotalGrossTaxableEarning_D = TotalTaxableEarning_A - TotalSection10Exemption_B - TotalPTDeduction_C;



            // IsZeroITDeduction switches off house property, declarations and the standard
            // deduction together. It also selects the current year's slabs instead of the year
            // named by OlRegimeFinancialYear below.
            bool IsZeroHousrPropertyAndOtehrIncome = objEmployeeManagement.IsZeroITDeduction(EmployeeId);

            string QueryHouseProperty = "";
            if (!IsZeroHousrPropertyAndOtehrIncome)
            {
                DataTable HouseSelfOccupiedproperty = new DataTable();
                // Self-occupied rows carry DeductibleAmount as −TotalEligibleDeduction and let-out
                // rows as +ITDeductionAmount; their sum is TotalHouseProperty. Example: 200000 of
                // eligible self-occupied interest and 50000 let-out give −150000, which lowers
                // income.
                QueryHouseProperty = @"SELECT     'Interest on Housing Loan Self Occupied Property' as ExemptionName, 'B. Deduction Under Section 24' as ExemptionCategory, -InterestPaidDuringYear as DeclaredAmount,TotalEligibleDeduction as ActualAmountSelf,-TotalEligibleDeduction as DeductibleAmount FROM         PRoll_EmployeeSelfOccupiedHouseProperty  where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "    and TotalEligibleDeduction<>0  ";
                SmartOfficePayroll_FillDataTable(QueryHouseProperty, HouseSelfOccupiedproperty);

                DataTable HouseLetOutproperty = new DataTable();
                QueryHouseProperty = @"SELECT     'Interest on Housing Loan Let Out Property' as ExemptionName, 'B. Deduction Under Section 24' as ExemptionCategory, -ITDeductionAmount as DeclaredAmount,-ITDeductionAmount as ActualAmountLet,ITDeductionAmount as DeductibleAmount FROM         PRoll_EmployeeLetOutHouseProperty  where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "    and ITDeductionAmount<>0";
                SmartOfficePayroll_FillDataTable(QueryHouseProperty, HouseLetOutproperty);
                HouseSelfOccupiedproperty.Merge(HouseLetOutproperty);
                foreach (DataRow dr in HouseSelfOccupiedproperty.Rows)
                    TotalHouseProperty = TotalHouseProperty + (dr["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DeductibleAmount"]));
            }

            DataTable dtotherincome = new DataTable();
            QueryString = "select * from PRoll_EmployeeOtherIncome where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + "";
            SmartOfficePayroll_FillDataTable(QueryString, dtotherincome);

            // E = house property + OtherIncome1 + OtherIncome2 from the first other-income row.
            // Convert.ToDecimal throws on DBNull, so both income columns need values when a row
            // exists.
            if (dtotherincome.Rows.Count > 0)
                OtherTotalIncome = (TotalHouseProperty + Convert.ToDecimal(dtotherincome.Rows[0]["OtherIncome1"]) + Convert.ToDecimal(dtotherincome.Rows[0]["OtherIncome2"]));
            else
                OtherTotalIncome = TotalHouseProperty;


            // F = D + E. With the figures above and no other income, 777600 − 150000 gives 627600.
            OtherIncomeLessSelfOccupiedLessLetOut = TotalGrossTaxableEarning_D + OtherTotalIncome;



            DataTable dtDeclaration = new DataTable();


            if (!IsZeroHousrPropertyAndOtehrIncome)
            {
                DataTable dtEmployeeTDSExemption_ForProjection = new DataTable();
                // Declarations with an id above 1 and a DeclaredAmount above 0. A row with only an
                // ActualAmount is not read, even though IsCheckProff then uses ActualAmount.
                QueryString = "select PRoll_EmployeeTDSExemption.*,ExemptionCategory,ExemptionSubCategory,ExemptionSubCategoryMaxLimit,ExemptionName,ExcelExemptionCategory,SeprateExemptionLimit,MaxExemptionLimit FROM         PRoll_EmployeeTDSExemption INNER JOIN  PRoll_TDSExemption ON PRoll_EmployeeTDSExemption.TDSExemptionId = PRoll_TDSExemption.TDSExemptionId where EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear + " and PRoll_EmployeeTDSExemption.TDSExemptionId>1  and DeclaredAmount>0 ";
                SmartOfficePayroll_FillDataTable(QueryString, dtEmployeeTDSExemption_ForProjection);

                // The 'PF Deduction' declaration is overwritten in memory with the projected PF,
                // this year's plus previous-employment PF, for both amounts. The payroll PF
                // therefore reaches G only through that row, and without such a declaration it
                // does not count in G.
                DataRow drpf = dtEmployeeTDSExemption_ForProjection.Select("ExemptionName='PF Deduction'").FirstOrDefault();
                TotalPFDeduction += PreviousPF;
                if (drpf != null)
                {
                    drpf["ActualAmount"] = TotalPFDeduction;
                    drpf["DeclaredAmount"] = TotalPFDeduction;
                }

                DataTable dtdistint = new DataTable();
                // Declarations are capped per ExemptionCategory. The category limit is the
                // MaxExemptionLimit of the first row in that category, so rows in one category are
                // expected to share it.
                dtdistint = dtEmployeeTDSExemption_ForProjection.DefaultView.ToTable(true, "ExemptionCategory");

                dtDeclaration.Columns.Add("ExemptionName");
                dtDeclaration.Columns.Add("SeprateDeclaredAmount");


                foreach (DataRow dr in dtdistint.Rows)
                {
                    decimal SeprateDeductibleAmount = 0;
                    string ExemptionCategory = dr["ExemptionCategory"].ToString();
                    decimal MaximumLimit = 0;


                    DataRow[] drs = dtEmployeeTDSExemption_ForProjection.Select("ExemptionCategory='" + ExemptionCategory + "'");
                    if (drs.Length > 0)
                        MaximumLimit = drs[0]["MaxExemptionLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(drs[0]["MaxExemptionLimit"]);


                    // Non-medical categories: each row takes ActualAmount with IsCheckProff and
                    // DeclaredAmount otherwise, and names containing '50%' count half. Each row is
                    // capped at its SeprateExemptionLimit (DBNull is read as 0, which caps the row
                    // to 0), and the category total at MaximumLimit. Example: 90000 PF and 80000
                    // insurance, each within its own limit, total 170000, and a 150000 category
                    // limit brings that to 150000.
                    if (ExemptionCategory != "E. Medical Inurance Premium")
                    {
                        foreach (DataRow drExemption in drs)
                        {
                            decimal ExemptionAmountDeclared = 0;
                            if(IsCheckProff)
                                ExemptionAmountDeclared = drExemption["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drExemption["ActualAmount"]);
                            else
                                ExemptionAmountDeclared = drExemption["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drExemption["DeclaredAmount"]);

                            string ExemptionName = Convert.ToString(drExemption["ExemptionName"]);
                            decimal ExemptionAmount = ExemptionAmountDeclared;
                            if (ExemptionName.Contains("50%")) ExemptionAmount = ExemptionAmountDeclared * Convert.ToDecimal(0.5);
                            decimal SeprateMaxLimit = drExemption["SeprateExemptionLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(drExemption["SeprateExemptionLimit"]);
                            if (ExemptionAmount > SeprateMaxLimit) ExemptionAmount = SeprateMaxLimit;
                            
                            // dtDeclaration records the name with the amount before halving or
                            // capping; only the capped sum reaches G.
                            dtDeclaration.Rows.Add(ExemptionName, ExemptionAmountDeclared);
                            SeprateDeductibleAmount = SeprateDeductibleAmount + ExemptionAmount;
                        }

                        if (SeprateDeductibleAmount > MaximumLimit) SeprateDeductibleAmount = MaximumLimit;

                        TotalITDeductedDeclaration_G = TotalITDeductedDeclaration_G + SeprateDeductibleAmount;
                    }
                    else
                    {

                        // Medical premium category: rows are grouped by ExcelExemptionCategory
                        // into self, senior self, parents, senior parents, combined self and
                        // combined parents sets. Every set sums ActualAmount regardless of
                        // IsCheckProff. A set over its cap adds the cap to TotalMedical and sets
                        // its rows' DeductibleAmount to 0, so they are not counted again below.
                        // Example: 30000 of self premiums with the combined self total within
                        // 50000 adds 25000 and zeroes those rows.
                        decimal TotalMedical = 0;

                        decimal MaxMediLimit = 25000;
                        decimal MaxSenMediLimit = 50000;
                        decimal MaxMediLimitParents = 25000;
                        decimal MaxSenMediLimitParents = 50000;

                        DataRow[] drs80DSelf = dtEmployeeTDSExemption_ForProjection.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremium','80D_PreventiveHealthCareIndividualAbove60Years')");
                        DataRow[] drs80DSen = dtEmployeeTDSExemption_ForProjection.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforIndividualAbove60','80D_PreventiveHealthCareIndividualAbove60Years','80D_MedicalBillsSeniorCitizenIndividual')");
                        DataRow[] drs80DSenp = dtEmployeeTDSExemption_ForProjection.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependentsAbove60','80D_PreventiveHealthCareDependantParents','80D_MedicalBillsVerySeniorCitizen')");
                        DataRow[] drs80DSelfp = dtEmployeeTDSExemption_ForProjection.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependents','80D_PreventiveHealthCareDependantParents')");
                        DataRow[] drsSelf = dtEmployeeTDSExemption_ForProjection.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforIndividualAbove60','80D_MedicalInsurancePremium','80D_PreventiveHealthCareIndividualAbove60Years','80D_MedicalBillsSeniorCitizenIndividual')");
                        DataRow[] drsparentd = dtEmployeeTDSExemption_ForProjection.Select("ExcelExemptionCategory in ('80D_MedicalInsurancePremiumforDependents','80D_MedicalInsurancePremiumforDependentsAbove60','80D_MedicalBillsVerySeniorCitizen','80D_PreventiveHealthCareDependantParents')");


                        decimal TotalMedicalSelf = 0;
                        decimal TotalMedicalSen = 0;
                        decimal TotalMedicalSenp = 0;
                        decimal TotalMedicalSelfp = 0;
                        decimal TotalMedicalSelfSenp = 0;
                        decimal TotalMedicalSelfpSenp = 0;

                        foreach (DataRow dr80DSelfDRow in drs80DSelf)
                            TotalMedicalSelf += (dr80DSelfDRow["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr80DSelfDRow["ActualAmount"]));

                        foreach (DataRow dr80DSenr in drs80DSen)
                        {
                            TotalMedicalSen = TotalMedicalSen + (dr80DSenr["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr80DSenr["ActualAmount"]));
                        }


                        foreach (DataRow dr80DSelfpRow in drs80DSelfp)
                        {
                            TotalMedicalSelfp = TotalMedicalSelfp + (dr80DSelfpRow["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr80DSelfpRow["ActualAmount"]));


                        }


                        foreach (DataRow dr80DSenpRow in drs80DSenp)
                        {
                            TotalMedicalSenp = TotalMedicalSenp + (dr80DSenpRow["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr80DSenpRow["ActualAmount"]));

                        }

                        foreach (DataRow drSelfRow in drsSelf)
                        {
                            TotalMedicalSelfSenp = TotalMedicalSelfSenp + (drSelfRow["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drSelfRow["ActualAmount"]));


                        }


                        foreach (DataRow drParentRow in drsparentd)
                        {
                            TotalMedicalSelfpSenp = TotalMedicalSelfpSenp + (drParentRow["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drParentRow["ActualAmount"]));


                        }


                        // The combined caps are checked first. The single-set caps that follow
                        // apply only while the matching combined total stays within its 50000
                        // limit, so rows already capped through a combined set are not capped
                        // again through a single set.
                        if (TotalMedicalSelfSenp > MaxSenMediLimit)
                        {
                            TotalMedical = TotalMedical + MaxSenMediLimit;
                            foreach (DataRow drSelfd in drsSelf)
                            {
                                drSelfd["DeductibleAmount"] = 0;
                            }
                        }

                        if (TotalMedicalSelfpSenp > MaxSenMediLimitParents)
                        {
                            TotalMedical = TotalMedical + MaxSenMediLimitParents;
                            foreach (DataRow drsparent in drsparentd)
                            {
                                drsparent["DeductibleAmount"] = 0;
                            }
                        }

                        if (TotalMedicalSelf > MaxMediLimit && TotalMedicalSelfSenp <= MaxSenMediLimit)
                        {
                            TotalMedical = TotalMedical + MaxMediLimit;
                            foreach (DataRow drs80DSenrDR in drs80DSelf)
                            {
                                drs80DSenrDR["DeductibleAmount"] = 0;
                            }
                        }

                        if (TotalMedicalSen > MaxSenMediLimit && TotalMedicalSelfSenp <= MaxSenMediLimit)
                        {
                            TotalMedical = TotalMedical + MaxSenMediLimit;
                            foreach (DataRow drs80DSelfpdr in drs80DSen)
                            {
                                drs80DSelfpdr["DeductibleAmount"] = 0;
                            }
                        }

                        if (TotalMedicalSelfp > MaxMediLimitParents && TotalMedicalSelfpSenp <= MaxSenMediLimitParents)
                        {
                            TotalMedical = TotalMedical + MaxMediLimitParents;
                            foreach (DataRow drsSenpdr in drs80DSelfp)
                            {
                                drsSenpdr["DeductibleAmount"] = 0;
                            }
                        }

                        if (TotalMedicalSenp > MaxSenMediLimitParents && TotalMedicalSelfpSenp <= MaxSenMediLimitParents)
                        {
                            TotalMedical = TotalMedical + MaxSenMediLimitParents;
                            foreach (DataRow drSenr in drs80DSenp)
                            {
                                drSenr["DeductibleAmount"] = 0;
                            }
                        }



                        // Each medical row adds its DeductibleAmount, which is 0 if zeroed above
                        // or DBNull, capped at its SeprateExemptionLimit. When the cap applies,
                        // the amount listed in dtDeclaration becomes the limit too. The category
                        // total is these amounts plus TotalMedical, capped at MaximumLimit.
                        DataRow[] drsMedicalSelfSenp = dtEmployeeTDSExemption_ForProjection.Select("TDSExemptionId<>1 and ExemptionCategory='" + ExemptionCategory + "'");
                        foreach (DataRow drMedical in drsMedicalSelfSenp)
                        {
                            decimal ExemptionAmountDeclared = 0;
                            if (IsCheckProff)
                                ExemptionAmountDeclared = drMedical["ActualAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMedical["ActualAmount"]);
                            else 
                                ExemptionAmountDeclared = drMedical["DeclaredAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMedical["DeclaredAmount"]);

                            decimal ExemptionAmount = drMedical["DeductibleAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMedical["DeductibleAmount"]);
                            string ExemptionName = Convert.ToString(drMedical["ExemptionName"]);

                            decimal SeprateMaxLimit = drMedical["SeprateExemptionLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(drMedical["SeprateExemptionLimit"]);
                            if (ExemptionAmount > SeprateMaxLimit) ExemptionAmount = ExemptionAmountDeclared = SeprateMaxLimit;

                            dtDeclaration.Rows.Add(ExemptionName, ExemptionAmountDeclared);

                            SeprateDeductibleAmount = SeprateDeductibleAmount + ExemptionAmount;
                        }

                        SeprateDeductibleAmount = SeprateDeductibleAmount + TotalMedical;

                        if (SeprateDeductibleAmount > MaximumLimit) SeprateDeductibleAmount = MaximumLimit;
                        TotalITDeductedDeclaration_G = TotalITDeductedDeclaration_G + SeprateDeductibleAmount;



                    }

                }

                // The year's standard deduction is read only inside this block, so it stays 0 when
                // IsZeroITDeduction is set.
                string StanderedDeductionCmd = "Select DeductionAmount from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=" + FinancialYear;
                StanderedDeductionAmount = SmartOfficePayroll_ExecuteScalarDecimal(StanderedDeductionCmd);
            }


            // H = F − G − standard deduction. Example: F 627600, G 150000 and a standard deduction
            // of 50000 give 427600.
            TotalTaxableIncomeFLessG_H = OtherIncomeLessSelfOccupiedLessLetOut - TotalITDeductedDeclaration_G - StanderedDeductionAmount;

            // Rounds to a multiple of 10. Dividing by 10 and applying Convert.ToInt64 rounds to
            // the nearest whole number with ties to even. Examples: 427604 becomes 427600 and
            // 427606 becomes 427610, while 427605 becomes 427600 because 42760.5 rounds to the
            // even 42760.
            TotalTaxableIncomeRound10_H_1 = ((Convert.ToInt64(TotalTaxableIncomeFLessG_H / 10) * 10));


            DataTable dtTaxSlab = new DataTable();

            // OlRegimeFinancialYear on the year's rebate row names which year's slabs apply when
            // declarations are in effect.
            QueryString = "select OlRegimeFinancialYear from proll_taxrebate where FinancialYear=" + FinancialYear;
            int OldApplyedYear = SmartOfficePayroll_ExecuteScalarInt(QueryString);


           


            if (!IsZeroHousrPropertyAndOtehrIncome)
            {
                // Slabs are chosen by effective year, by the employee's gender text, and by age
                // within MinAge..MaxAge, where SQL BETWEEN includes both ends.
                QueryString = "select * from PRoll_ITSlab where " + OldApplyedYear + "=EffectiveFromFinancialYear and Gender='" + result.Gender + "' and " + EmployeeAge + " between MinAge and MaxAge ";
                SmartOfficePayroll_FillDataTable(QueryString, dtTaxSlab);
            }
            else
            {
                QueryString = "select * from PRoll_ITSlab where " + FinancialYear + "=EffectiveFromFinancialYear and Gender='" + result.Gender + "' and " + EmployeeAge + " between MinAge and MaxAge ";
                SmartOfficePayroll_FillDataTable(QueryString, dtTaxSlab);
            }

            // Slabs are applied in ascending DeductionPercentage order. A slab lying wholly below
            // the income adds (Amount_Maxium − Amount_Minium) × rate, and the slab containing the
            // income adds (income − Amount_Minium) × rate. Example with the seeded slabs and
            // 600000: 0, plus (500000 − 250001) × 5% = 12499.95, plus (600000 − 500001) × 10% =
            // 9999.90. That totals 22499.85, which rounds to 22500.
            var dtSortTaxSlabs = new DataView(dtTaxSlab, "", "DeductionPercentage", DataViewRowState.CurrentRows);
            DataTable dtSortedTaxSlabs = dtSortTaxSlabs.ToTable();
            bool IsFirstTime = true;

            foreach (DataRow dr in dtSortedTaxSlabs.Rows)
            {
                int ITSlabId = Convert.ToInt16(dr["ITSlabId"]);
                decimal Amount_Minium = Convert.ToDecimal(dr["Amount_Minium"]);
                decimal Amount_Maxium = Convert.ToDecimal(dr["Amount_Maxium"]);
                decimal DeductionPercentage = Convert.ToDecimal(dr["DeductionPercentage"]);
                if (TotalTaxableIncomeRound10_H_1 > Amount_Minium)
                {
                    if (TotalTaxableIncomeRound10_H_1 > Amount_Maxium)
                    {
                        if (DeductionPercentage == 10 && !IsFirstTime)
                            DeductionPercentage = 20;
                        TotalRawTax_I = TotalRawTax_I + (Amount_Maxium - Amount_Minium) * DeductionPercentage / 100;
                    }
                    else if (TotalTaxableIncomeRound10_H_1 > Amount_Minium && TotalTaxableIncomeRound10_H_1 < Amount_Maxium)
                    {
                        if (DeductionPercentage == 10 && !IsFirstTime)
                            DeductionPercentage = 20;
                        decimal DiffAmount = TotalTaxableIncomeRound10_H_1 - Amount_Minium;
                        TotalRawTax_I = TotalRawTax_I + DiffAmount * DeductionPercentage / 100;
                    }
                }
            }
            TotalRawTax_I = Convert.ToInt64(TotalRawTax_I);

            // The configured RebateAmount is capped at the tax and applied only when the rounded
            // income lies within RebateMinTaxableAmount..RebateMaxTaxableAmount; outside that
            // range J is 0. Example with the seeded row: income 480000 gives tax (480000 − 250001)
            // × 5% = 11499.95, rounded to 11500. The rebate is capped to 11500, so K is 0. Without
            // a rebate row the bounds, rebate and cess percentage are all 0.
            decimal TaxAfterRebate = TotalRawTax_I;
            DataTable dtTaxRebate = new DataTable();
            QueryString = "select  RebateAmount, RebateMinTaxableAmount, RebateMaxTaxableAmount,EducationCessPercentage  from PRoll_TaxRebate where FinancialYear=" + FinancialYear + "";
            SmartOfficePayroll_FillDataTable(QueryString, dtTaxRebate);
            decimal RebateAmount = 0;
            decimal TaxableAmountCheckForRebateMin = 0;
            decimal TaxableAmountCheckForRebateMax = 0;
            decimal EducationCessPercentage = 0;

            if (dtTaxRebate.Rows.Count > 0)
            {
                RebateAmount = Convert.ToDecimal(dtTaxRebate.Rows[0]["RebateAmount"]);
                TaxableAmountCheckForRebateMin = Convert.ToDecimal(dtTaxRebate.Rows[0]["RebateMinTaxableAmount"]);
                TaxableAmountCheckForRebateMax = Convert.ToDecimal(dtTaxRebate.Rows[0]["RebateMaxTaxableAmount"]);
                EducationCessPercentage = Convert.ToDecimal(dtTaxRebate.Rows[0]["EducationCessPercentage"]);
            }

            if (TaxAfterRebate <= RebateAmount) RebateAmount = TaxAfterRebate;

            if (TotalTaxableIncomeRound10_H_1 >= TaxableAmountCheckForRebateMin && TotalTaxableIncomeRound10_H_1 <= TaxableAmountCheckForRebateMax && IsFirstTime)
                TaxAfterRebate = TaxAfterRebate - RebateAmount;
            else
                RebateAmount = 0;

            TotalRebate_J = RebateAmount;
            TotalTaxAfterRebate_K = TaxAfterRebate;

            // Cess is computed only on positive tax: L = K × EducationCessPercentage / 100,
            // rounded to a whole number, and M = K + L. Example: K 22500 at 4% gives L 900 and M
            // 23400. When K is 0, L and M both stay 0.
            if (TaxAfterRebate > 0)
            {
                EducationCess_L = (Convert.ToInt64(TotalTaxAfterRebate_K * EducationCessPercentage / 100));

                TotalTaxAfterEducationCess_H_1 = TaxAfterRebate + EducationCess_L;
            }

            TotalTaxDeductedAsOf_N = totaltaxdeducted;

            // Remaining tax = M − N, which is negative when more has been deducted than projected.
            RemainingTaxMLessN = TotalTaxAfterEducationCess_H_1 - TotalTaxDeductedAsOf_N;


            DataTable dtReportINDataTable = new DataTable();

           // Column order matters because the Rows.Add below fills by position. OtherTotalIncome
           // lands in OtherIncomeLessSelfOccupiedLessLetOut_E, and the variable
           // OtherIncomeLessSelfOccupiedLessLetOut lands in TaxableIncomeAfterDPlusE_F.
           // TotalTaxAfterEducationCess_H_1 fills TotalTaxAfterEducationCessKPlusL_M.
           dtReportINDataTable.Columns.Add("EmployeeCode");
           dtReportINDataTable.Columns.Add("EmployeeName");
           dtReportINDataTable.Columns.Add("DOJ");
           dtReportINDataTable.Columns.Add("TotalGrossSalary_A");
           dtReportINDataTable.Columns.Add("TotalPFDeductionFor80C");
           dtReportINDataTable.Columns.Add("TotalSection10Exemption_B");
           dtReportINDataTable.Columns.Add("TotalPTDeduction_C");
           dtReportINDataTable.Columns.Add("TaxableIncomeAfterALessBLessC_D");
           dtReportINDataTable.Columns.Add("OtherIncomeLessSelfOccupiedLessLetOut_E");
           dtReportINDataTable.Columns.Add("TaxableIncomeAfterDPlusE_F");
           dtReportINDataTable.Columns.Add("TotalITDeclaredDeduction_G");
           dtReportINDataTable.Columns.Add("TotalTaxableIncomeFLessG_H");
           dtReportINDataTable.Columns.Add("TotalTaxableIncomeRound10_H");
           dtReportINDataTable.Columns.Add("TotalRawTax_I");
           dtReportINDataTable.Columns.Add("TotalRebate_J");
           dtReportINDataTable.Columns.Add("TotalRawTaxAfterILessJ_K");
           dtReportINDataTable.Columns.Add("EducationCess_L");
           dtReportINDataTable.Columns.Add("TotalTaxAfterEducationCessKPlusL_M");
           dtReportINDataTable.Columns.Add("TotalTaxDeductedAsOf_N");
           dtReportINDataTable.Columns.Add("RemainingTaxMLessN");
           dtReportINDataTable.Columns.Add("StanderedDeductionAmount");


            dtReportINDataTable.Rows.Add(result.EmployeeCode, result.EmployeeName, result.DOJ, TotalTaxableEarning_A,
                TotalPFDeduction, TotalSection10Exemption_B, TotalPTDeduction_C, TotalGrossTaxableEarning_D
                , OtherTotalIncome, OtherIncomeLessSelfOccupiedLessLetOut, TotalITDeductedDeclaration_G, TotalTaxableIncomeFLessG_H,
                TotalTaxableIncomeRound10_H_1, TotalRawTax_I, TotalRebate_J, TotalTaxAfterRebate_K, EducationCess_L, TotalTaxAfterEducationCess_H_1
                , TotalTaxDeductedAsOf_N, RemainingTaxMLessN, StanderedDeductionAmount);


            // The tables are added without names, so consumers read them by position: earnings,
            // deductions, section 10 exemptions, declarations, then the summary.
            dsEmployeeTDSExemption.Tables.Add(dtactualdataAdditionalEarnings);
            dsEmployeeTDSExemption.Tables.Add(dtalldeductiondata);
            dsEmployeeTDSExemption.Tables.Add(dtallEarnings);
            dsEmployeeTDSExemption.Tables.Add(dtDeclaration);
            dsEmployeeTDSExemption.Tables.Add(dtReportINDataTable);                           





            return dsEmployeeTDSExemption;



        }
        /// <summary>
        /// Replaces the employee's yearly HRA declaration (exemption id 1) for a year with one row
        /// marked IsProofSubmitted = 1. Both amounts go through Convert.ToInt32, rounding to whole
        /// numbers with ties to even. The yearly-HRA paths of GetEmployeeMonthlyRentPaid and
        /// GetITStatementDataSet read this row.
        /// </summary>
        public void AddEmployeeYearlyRentPaid(string EmployeeId, string FinancialYear,double DeclaredAmount,double RentPaidAmount)
        {

            try
            {
                OpenConnection();

                string QueryString = "delete from PRoll_EmployeeTDSExemption where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and FinancialYear=" + Convert.ToInt32(FinancialYear) + " and TDSExemptionId=1";
                SmartOfficePayroll_ExecuteNonQuery(QueryString);

                QueryString = "INSERT INTO PRoll_EmployeeTDSExemption (EmployeeId, FinancialYear, TDSExemptionId, DeclaredAmount, ActualAmount,IsProofSubmitted) Values (" + Convert.ToInt32(EmployeeId) + ", '" + EscapeSqlValue(FinancialYear) + "',1,  '" + Convert.ToInt32(DeclaredAmount) + "', '" + Convert.ToInt32(RentPaidAmount) + "', 1)";
                SmartOfficePayroll_ExecuteNonQuery(QueryString);

            }
            finally
            {
                CloseConnection();
            }

        }
        #region Get

        /// <summary>
        /// Returns every employee's declarations for the year with their definitions, mapped to
        /// model objects by CommonFunction.ConvertDataTable. The WHERE condition on
        /// PRoll_EmployeeTDSExemption.FinancialYear keeps only definitions that have employee rows,
        /// so the outer join adds no unmatched definitions.
        /// </summary>
        public List<EmployeeTDSExemption> GetEmployeeTDSExemptionDetails(int FinancialYear)
        {
            DataSet dsEmployeeTDSExemption;
            dsEmployeeTDSExemption = new DataSet();
            List<TorroTec.Models.EmployeeTDSExemption> lstEmployeeTDSExemption = new List<Models.EmployeeTDSExemption>();


            DataTable dtTDS = new DataTable();

            try
            {
                OpenConnection();

                string cmdText = "SELECT PRoll_TDSExemption.TDSExemptionId, ExemptionName, ExemptionCategory,ExemptionSubCategory,ExemptionSubCategoryMaxLimit, MaxExemptionLimit,SeprateExemptionLimit, EmployeeId, FinancialYear, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber FROM PRoll_TDSExemption LEFT OUTER JOIN PRoll_EmployeeTDSExemption ON PRoll_TDSExemption.TDSExemptionId =PRoll_EmployeeTDSExemption.TDSExemptionId WHERE PRoll_EmployeeTDSExemption.FinancialYear = " + FinancialYear + " and (EffectiveFinancialYear=" + FinancialYear + " or EffectiveFinancialYear=0) ";

                SmartOfficePayroll_FillDataset(cmdText, dsEmployeeTDSExemption);

                lstEmployeeTDSExemption = CommonFunction.ConvertDataTable<TorroTec.Models.EmployeeTDSExemption>(dsEmployeeTDSExemption.Tables[0]);


            }
            finally
            {
                dsEmployeeTDSExemption.Dispose();
                dtTDS.Dispose();
                CloseConnection();
            }
            return lstEmployeeTDSExemption;
        }

        /// <summary>
        /// Returns one model per exemption definition effective for the year, or for year 0, for a
        /// single employee. Definition fields are always set, and the employee's stored values are
        /// added when a row with the same TDSExemptionId exists. Without such a row, the amounts,
        /// proof flag and landlord fields keep the model's defaults, and EmployeeTDSExemptionId is
        /// not set.
        /// </summary>
        public List<EmployeeTDSExemption> GetEmployeeTDSExemptionDetails(int EmployeeId, int FinancialYear)
        {
            DataTable dtEmployeeTDSExemption, dtTDS;

            dtEmployeeTDSExemption = new DataTable();
            dtTDS = new DataTable();

            List<TorroTec.Models.EmployeeTDSExemption> lstEmployeeTDSExemption = new List<Models.EmployeeTDSExemption>();
            
            DataTable dtRegular = new DataTable();
            try
            {
               

                OpenConnection();
                string cmdText = "SELECT * FROM PRoll_TDSExemption where  EffectiveFinancialYear="+FinancialYear + " or EffectiveFinancialYear=0"; 

                SmartOfficePayroll_FillDataTable(cmdText, dtTDS);
                
                cmdText = "SELECT * FROM PRoll_EmployeeTDSExemption where   EmployeeId=" + EmployeeId + " and FinancialYear=" + FinancialYear;
                SmartOfficePayroll_FillDataTable(cmdText,dtEmployeeTDSExemption);


                foreach (DataRow drdt in dtTDS.Rows)
                {
                    // Matching is by TDSExemptionId. If several employee rows share an id,
                    // FirstOrDefault takes the first.
                    DataRow drEmployeeExemption=dtEmployeeTDSExemption.Select("TDSExemptionId="+ drdt["TDSExemptionId"]).FirstOrDefault();

                    // The two limits are converted without a DBNull check, so those definition
                    // columns need values. Sub-category fields default to an empty string and 0
                    // when null.
                    TorroTec.Models.EmployeeTDSExemption emp = new Models.EmployeeTDSExemption()
                    {
                        TDSExemptionId = Convert.ToInt16(drdt["TDSExemptionId"]),
                        EmployeeId = EmployeeId,
                        ExemptionName = Convert.ToString(drdt["ExemptionName"]),
                        ExemptionCategory = Convert.ToString(drdt["ExemptionCategory"]),
                        MaxExemptionLimit = Convert.ToDecimal(drdt["MaxExemptionLimit"]),
                        SeprateExemptionLimit = Convert.ToDecimal(drdt["SeprateExemptionLimit"]),

                        ExemptionSubCategory = drdt["ExemptionSubCategory"] == DBNull.Value ? "" : Convert.ToString(drdt["ExemptionSubCategory"]),
                        ExemptionSubCategoryMaxLimit = drdt["ExemptionSubCategoryMaxLimit"] == DBNull.Value ? 0 : Convert.ToDecimal(drdt["ExemptionSubCategoryMaxLimit"]),

                        FinancialYear = FinancialYear,
                        Description= Convert.ToString(drdt["Description"])
                    };

                    if (drEmployeeExemption != null)
                    {
                        emp.EmployeeTDSExemptionId = Convert.ToInt32(drEmployeeExemption["EmployeeTDSExemptionId"]);
                        emp.EmployeeId = Convert.ToInt32(drEmployeeExemption["EmployeeId"]);
                        emp.FinancialYear = Convert.ToInt16(drEmployeeExemption["FinancialYear"]);
                        emp.DeclaredAmount = Convert.ToDecimal(drEmployeeExemption["DeclaredAmount"]);
                        emp.ActualAmount = Convert.ToDecimal(drEmployeeExemption["ActualAmount"]);
                        // A DBNull IsProofSubmitted reads as false.
                        emp.IsProofSubmitted = drEmployeeExemption["IsProofSubmitted"] != DBNull.Value && Convert.ToBoolean(drEmployeeExemption["IsProofSubmitted"]);
                        emp.LanlordName = Convert.ToString(drEmployeeExemption["LanlordName"]);
                        emp.LanlordAddress = Convert.ToString(drEmployeeExemption["LanlordAddress"]);
                        emp.LanlordPANNumber = Convert.ToString(drEmployeeExemption["LanlordPANNumber"]);

                    }


                    lstEmployeeTDSExemption.Add(emp);
                }


            }
            finally
            {
                dtEmployeeTDSExemption.Dispose();
                dtRegular.Dispose();               
                CloseConnection();
            }
            return lstEmployeeTDSExemption;
        }


        /// <summary>
        /// Same all-employee query as the list overload, returned as a DataTable and without the
        /// sub-category columns. FinancialYear and EffectiveFinancialYear are compared against
        /// quoted text here.
        /// </summary>
        public DataTable GetEmployeeTDSExemptionDetailsDataTable(int FinancialYear)
        {
            DataSet dsEmployeeTDSExemption;
            dsEmployeeTDSExemption = new DataSet();
            List<TorroTec.Models.EmployeeTDSExemption> lstEmployeeTDSExemption = new List<Models.EmployeeTDSExemption>();
            DataTable dt = new DataTable();
            try
            {
                OpenConnection();
                string cmdText = "SELECT PRoll_TDSExemption.TDSExemptionId, ExemptionName, ExemptionCategory, MaxExemptionLimit,SeprateExemptionLimit, EmployeeId, FinancialYear, DeclaredAmount, ActualAmount, IsProofSubmitted,LanlordName,LanlordAddress,LanlordPANNumber FROM PRoll_TDSExemption LEFT OUTER JOIN PRoll_EmployeeTDSExemption ON PRoll_TDSExemption.TDSExemptionId = PRoll_EmployeeTDSExemption.TDSExemptionId where PRoll_EmployeeTDSExemption.FinancialYear = '" + FinancialYear + "' and (EffectiveFinancialYear='" + FinancialYear + "' or EffectiveFinancialYear=0)";
                SmartOfficePayroll_FillDataset(cmdText, dsEmployeeTDSExemption);
                

            }
            finally
            {
                dsEmployeeTDSExemption.Dispose();
                dt.Dispose();
                CloseConnection();
            }
            return dsEmployeeTDSExemption.Tables[0];
        }




        #endregion

        /// <summary>
        /// Deletes by row key alone. Unlike the declaration writers, it does not stamp
        /// PRoll_EmployeeITDeclarationChanges.
        /// </summary>
        public void DeleteEmployeeTDSExemption(int EmployeeTDSExemptionId)
        {
            //
            // deletion of records from EmployeeTDSExemption table
            //  using functions of DatabaseGlobal.
            //
            try
            {
                OpenConnection();
                string cmdText = "DELETE  FROM   PRoll_EmployeeTDSExemption  WHERE  EmployeeTDSExemptionId = " + EmployeeTDSExemptionId;

                SmartOfficePayroll_ExecuteNonQuery(cmdText);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Returns false when the employee has no row for the year. Otherwise it returns the stored
        /// IsRelesedLock converted to bool, which is true for any non-zero value.
        /// </summary>
        public  bool IsITDeclarationLocked(int EmployeeId,int FinancialYear)
        {
            try
            {
                OpenConnection();
                string cmdText = "Select count(*)  from Proll_ITDeclarationIsRelesedLock where EmployeeId =" + EmployeeId + " and FinancialYear ="+FinancialYear;
                int counter = SmartOfficePayroll_ExecuteScalarInt(cmdText);
                if (counter == 0) return false;

                cmdText = "Select IsRelesedLock  from Proll_ITDeclarationIsRelesedLock where EmployeeId =" + EmployeeId + " and FinancialYear =" + FinancialYear;
                int counter1 = SmartOfficePayroll_ExecuteScalarInt(cmdText);
                return Convert.ToBoolean(counter1);

            }
            finally
            {
                CloseConnection();
            }
             
        }

        /// <summary>
        /// Clears the IsOverrideTDS flag for the employee's month. The tax amounts, net earnings
        /// and tax-computation rows stay as UpdateTDSDeductedAmount last wrote them.
        /// </summary>
        public void DeleteOverrideTDSDeductedAmount(string EmployeeId, string SalaryMonthYear, string TotalTaxDeducted)
        {
            SalaryMonthYear = Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd");

            string cmd3 = "Update PRoll_ActualEmployeePF_ESI_PT_Deductions set IsOverrideTDS=0 where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and SalaryMonthYear=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(cmd3);

        }

        /// <summary>
        /// Overrides one month's TDS with TotalTaxDeducted and keeps three tables consistent. It
        /// updates the deduction row, flagged IsOverrideTDS with the new raw tax and cess split. It
        /// also updates the month's net earnings and total deductions, and the tax-paid-to-date
        /// figures. All reads come before any write, because the old month values are needed to
        /// back out the previous split.
        /// </summary>
        public void UpdateTDSDeductedAmount(string EmployeeId,string SalaryMonthYear,string TotalTaxDeducted)
        {
            SalaryMonthYear = Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd");
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            decimal RawTax = 0;
            decimal EducationCess = 0;

            decimal CessPercentage = GetEducationCessPercentage(SalaryMonthYear);
            // Splits the total into raw tax and cess using the month's cess percentage: raw =
            // total / (100 + cess%) × 100, rounded to 2 places, and cess = total − raw. Example:
            // 1040 at 4% gives 1000 and 40, and 1000 gives 961.54 and 38.46.
            RawTax = Math.Round(Convert.ToDecimal(TotalTaxDeducted) / (100 + CessPercentage) * 100, 2);
            EducationCess = Math.Round(Convert.ToDecimal(TotalTaxDeducted)-RawTax,2);

            // Paise round-off correction when the split does not add up to the total
            decimal RoundOffDiff =Convert.ToDecimal( Convert.ToDecimal(TotalTaxDeducted) - (RawTax+ EducationCess));
            if(RoundOffDiff>0) EducationCess += RoundOffDiff;


            //PRoll_EmployeeNetEarnings
            String cmd1 = "SELECT top 1 NetEarning,TotalDeduction from PRoll_EmployeeNetEarnings where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") +"#";
            DataTable NetEarningsInfo = new DataTable();
            SmartOfficePayroll_FillDataTable(cmd1, NetEarningsInfo);
            decimal NetEarning = 0;
            decimal TotalDeduction = 0;

            if (NetEarningsInfo.Rows.Count > 0)
            {
                NetEarning = NetEarningsInfo.Rows[0]["NetEarning"] == DBNull.Value ? 0 : Convert.ToDecimal(NetEarningsInfo.Rows[0]["NetEarning"]);
                TotalDeduction = NetEarningsInfo.Rows[0]["TotalDeduction"] == DBNull.Value ? 0 : Convert.ToDecimal(NetEarningsInfo.Rows[0]["TotalDeduction"]);
            }


            decimal TotalDeduction1 = 0;
            decimal NetEarning1 = 0;
            decimal InitialTaxDeducted = 0;

            decimal CurentMonthRawTax = 0;
            decimal CurentMonthEducationCess = 0;


            decimal TaxPaidTillDateRawTax = 0;
            decimal TaxPaidTillDateEduCess = 0;

            decimal MinusValue = 0;
            decimal PlusValue = 0;

            

            DataTable dt = new DataTable();


           

            cmd1 = "select TotalTaxDeducted,CurentMonthRawTax, CurentMonthEducationCess  from PRoll_ActualEmployeePF_ESI_PT_Deductions  where EmployeeId in(" + EmployeeId + ") and SalaryMonthYear =#" + SalaryMonthYear + "#  order by SalaryMonthYear asc";
            // The same query is then filled into a table. When it returns a row,
            // InitialTaxDeducted is taken from that row with DBNull as 0, together with the
            // month's previous raw tax and cess.
            InitialTaxDeducted = SmartOfficePayroll_ExecuteScalarDecimal(cmd1);

            


            SmartOfficePayroll_FillDataTable(cmd1, dt);
            if (dt.Rows.Count > 0)
            {
                CurentMonthRawTax = dt.Rows[0]["CurentMonthRawTax"] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0]["CurentMonthRawTax"]);
                CurentMonthEducationCess = dt.Rows[0]["CurentMonthEducationCess"] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0]["CurentMonthEducationCess"]);
                InitialTaxDeducted = dt.Rows[0]["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0]["TotalTaxDeducted"]);
            }



            DataTable dt1 = new DataTable();

            cmd1 = "select TaxPaidTillDateRawTax, TaxPaidTillDateEduCess  from PRoll_EmployeeTaxComputation  where EmployeeId in(" + EmployeeId + ") and PayrollMonth =#" + SalaryMonthYear + "#  order by PayrollMonth asc";

            SmartOfficePayroll_FillDataTable(cmd1, dt1);
            if (dt1.Rows.Count > 0)
            {
                TaxPaidTillDateRawTax = dt1.Rows[0]["TaxPaidTillDateRawTax"] == DBNull.Value ? 0 : Convert.ToDecimal(dt1.Rows[0]["TaxPaidTillDateRawTax"]);
                TaxPaidTillDateEduCess = dt1.Rows[0]["TaxPaidTillDateEduCess"] == DBNull.Value ? 0 : Convert.ToDecimal(dt1.Rows[0]["TaxPaidTillDateEduCess"]);
            }




            // Tax paid to date swaps this month's old split for the new one: PlusValue = paid raw
            // − old raw + new raw, and MinusValue = paid cess − old cess + new cess. Example: paid
            // raw 5000, old month raw 1000 and new raw 1500 give 5500.
            MinusValue = TaxPaidTillDateEduCess - CurentMonthEducationCess + EducationCess;
            PlusValue = TaxPaidTillDateRawTax - CurentMonthRawTax + RawTax;

            // Net earnings and total deductions move by the difference between old and new TDS.
            // Example: with TotalDeduction 8000, NetEarning 50000, old tax 2000 and new tax 3000,
            // deductions become 9000 and net becomes 49000.
            TotalDeduction1 = (TotalDeduction - InitialTaxDeducted + Convert.ToDecimal(TotalTaxDeducted));


            NetEarning1 = (NetEarning + InitialTaxDeducted - Convert.ToDecimal(TotalTaxDeducted)); 



            // Each of the three updates targets only this employee's row for SalaryMonthYear. Rows
            // for other months are left as they are.
            cmd1 = "Update PRoll_ActualEmployeePF_ESI_PT_Deductions set IsOverrideTDS=1,CurentMonthEducationCess = '" + EducationCess + "', CurentMonthRawTax = '" + RawTax + "', TotalTaxDeducted='" + EscapeSqlValue(TotalTaxDeducted) + "' where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(cmd1);

            cmd1 = "Update PRoll_EmployeeNetEarnings set NetEarning = '" + NetEarning1 + "', TotalDeduction = '" + TotalDeduction1 + "' where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(cmd1);
            
            cmd1 = "Update PRoll_EmployeeTaxComputation set TaxPaidTillDateRawTax = '" + PlusValue + "', TaxPaidTillDateEduCess = '" + MinusValue + "' where EmployeeId=" + EmployeeId + " and PayrollMonth=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_ExecuteNonQuery(cmd1);

        }


        // Gets change details from the employee IT declaration changes table
        public DataTable GetEmployeeITDeclarationChanges()
        {
            // Rows come from UpdateTDXExmeptionLastModifiedDate, one per employee holding that
            // employee's latest change time.
            string cmd = "select * from PRoll_EmployeeITDeclarationChanges";
            return SmartOfficePayroll_FillDataTable(cmd);
        }

        /// <summary>
        /// Reads the master company's IsCalculateHRAMonthly through
        /// SmartOfficePayroll_ExecuteScalarOppositeInt and treats a non-zero result as monthly HRA.
        /// GetEmployeeMonthlyRentPaid makes the same test with its == 0 check.
        /// </summary>
        public bool IsCalculateHRAMonthly()
        {
            string cmd = "select IsCalculateHRAMonthly from proll_mastercompany";
            int iIsCalculateHRAMonthly = SmartOfficePayroll_ExecuteScalarOppositeInt(cmd);

            return Convert.ToBoolean(iIsCalculateHRAMonthly);
        }

    }
}

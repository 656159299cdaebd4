/*
 * Turns raw payroll query results into typed Payroll report tables for two reports: an employee
 * advance transaction listing and Form16 tax certificates. AdvanceTransactionReport_Click works
 * only on the DataSet it is given. It joins each transaction row to its advance details in memory
 * and groups the output by employee. Form16_Click handles one employee at a time from a
 * comma-separated id list. It reads per-employee flags and responsible-person details, calls
 * Form16Report, and flattens the '$'-separated deduction lists into newline-separated text
 * columns. Neither method keeps state between calls, and no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TorroTec.Models;
using System.Data.SqlClient;
using MoreLinq;


namespace TorroTec.DataAccessLayer
{
    public partial class ReportControllerManagement : DatabaseGlobal
    {
        /// <summary>
        /// Expects table 0 to hold transaction rows carrying employee and advance columns, and
        /// table 1 to hold advance details keyed by EmployeeAdvanceId. Returns a list with exactly
        /// one table, which is empty when table 0 has no rows.
        /// </summary>
        public List<DataTable> AdvanceTransactionReport_Click(DataSet objDataSet)
        {
            List<DataTable> oSemanticData = new List<DataTable>();
            // One typed table collects the output rows for all employees, and that table is the
            // only one returned.
            Payroll.EmployeeAdvanceTransactionDataTable ty = new Payroll.EmployeeAdvanceTransactionDataTable();
            DataTable dt = objDataSet.Tables[0];
            // Despite its name, this table is only searched by EmployeeAdvanceId to supply issue
            // date, principal and rate of interest.
            DataTable dtDept = objDataSet.Tables[1];

            // When table 0 is empty, this empty placeholder stays in place, the loop below does
            // nothing and the empty typed table is returned.
            DataTable dtCloned = new DataTable();
            // The guard is needed because CopyToDataTable throws on an empty sequence.
            if (dt.Rows.Count > 0)
            {
                // Keeps the first row of each EmployeeId group, giving one row per distinct
                // employee in order of first appearance. Only its EmployeeId is used afterwards.
                // Boxed integer ids compare by value here, so equal ids fall into the same group.
                dtCloned = dt.Select().GroupBy(objDataRow => objDataRow["EmployeeId"])
                   .Select(x => x.First()).CopyToDataTable();
            }

            foreach (DataRow objRowCloneData in dtCloned.Rows)
            {
                // Re-selecting every row of this employee groups the output by employee even when
                // the input is interleaved. For example, input rows for employees 7, 9, 7 come out
                // in the order 7, 7, 9.
                DataRow[] drAdvanceInfo = dt.Select("EmployeeId=" + objRowCloneData["EmployeeId"]);
                if (drAdvanceInfo != null && drAdvanceInfo.Length > 0)
                {
                    foreach (DataRow dr in drAdvanceInfo)
                    {
                        Payroll.EmployeeAdvanceTransactionRow dr1 = ty.NewEmployeeAdvanceTransactionRow();

                        // A null AdvanceId counts as 0, so both null and zero ids are skipped
                        // below and produce no output row.
                        int AdvanceId = dr["AdvanceId"] != DBNull.Value ? Convert.ToInt16(dr["AdvanceId"]) : 0;
                        if (AdvanceId == 0) continue;

                        dr1.EmployeeCode = dr["EmployeeCode"].ToString();
                        dr1.EmployeeName = dr["EmployeeName"].ToString();
                        dr1.DepartmentSName = dr["DepartmentSName"].ToString();
                        dr1.Grade = dr["Grade"].ToString();
                        dr1.Team = dr["Team"].ToString();
                        dr1.Location = dr["Location"].ToString();
                        dr1.CategorySName = dr["CategorySName"].ToString();
                        dr1.EmployementType = dr["EmployementType"].ToString();
                        dr1.Designation = dr["Designation"].ToString();
                        dr1.AdvanceName = dr["AdvanceName"].ToString();

                        // A null EmployeeAdvanceId becomes 0, so the lookup below searches for 0.
                        // Only the first matching detail row is used.
                        int EmpAdvanceId = dr["EmployeeAdvanceId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EmployeeAdvanceId"]);

                        DataRow dataRow = dtDept.Select(" EmployeeAdvanceId=" + EmpAdvanceId).FirstOrDefault();
                        // When no detail row matches, IssueDate, PrincipalAmount and
                        // RateOfInterest are left unassigned on the new row.
                        if (dataRow != null)
                        {
                            dr1.IssueDate = Convert.ToDateTime(dataRow["IssueDate"]).ToString("dd-MMM-yyyy");
                            dr1.PrincipalAmount = dataRow["PrincipalAmount"].ToString();
                            dr1.RateOfInterest = dataRow["RateOfInterest"].ToString();
                        }
                        // A null date is replaced by fixed placeholder text in a different layout
                        // from the "dd-MMM-yyyy" formatting, so this column can hold both layouts.
                        // LastModifiedDate below follows the same rule.
                        dr1.RecoverMontYear = dr["RecoverMontYear"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["RecoverMontYear"]).ToString("dd-MMM-yyyy");
                        // AmountRecovered is filled from the AmountToRecover column.
                        dr1.AmountRecovered = dr["AmountToRecover"].ToString();
                        dr1.LastModifiedDate = dr["LastModifiedDate"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dr["LastModifiedDate"]).ToString("dd-MMM-yyyy");
                        // A null flag is shown as "False". Otherwise Boolean.ToString yields
                        // "True" or "False".
                        dr1.IsRecoveredInFullSettlement = dr["IsRecoveredInFullSettlement"] == DBNull.Value ? "False" : Convert.ToBoolean(dr["IsRecoveredInFullSettlement"]).ToString();

                        ty.AddEmployeeAdvanceTransactionRow(dr1);
                    }
                }
            }

            oSemanticData.Add(ty);
            return oSemanticData;
        }

        /// <summary>
        /// EmployeeIds is a comma-separated list, and each item must convert with Convert.ToInt32.
        /// For each id the list receives two tables in order, the Form16 table and then the
        /// exemption table, so the tables for the k-th id sit at positions 2k and 2k+1.
        /// </summary>
        public List<DataTable> Form16_Click(string EmployeeIds, int FinancialYear)
        {
            List<DataTable> oSemanticData = new List<DataTable>();
            MasterCompanyManagement objCM = new MasterCompanyManagement();
            // Master company details are read once and reused for every employee.
            MasterCompany masterCompany = objCM.GetMasterCompanyDetails();
            string[] arrEmployeeIds = EmployeeIds.Split(',');

            foreach (string EmployeeId in arrEmployeeIds)
            {
                int FinancialYearForStanderedDeduction = FinancialYear;
                EmployeeManagement objManEmp = new EmployeeManagement();
                // This flag governs the standard deduction lookup and the whole Chapter VI-A block
                // further down.
                bool isZeroITDeduction = objManEmp.IsZeroITDeduction(EmployeeId);
                // This flag suppresses the Section 10 allowance listing.
                bool isZeroSection10Exemption = objManEmp.IsZeroSection10Exemption(EmployeeId);

                decimal StanderedDeductionAmount = 0;

                if (isZeroITDeduction == false)
                {
                    // The standard deduction is looked up for the requested financial year. The
                    // amount stays 0 when the employee's IT deduction flag is set.
                    string sql1 = @"Select  DeductionAmount from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=" + FinancialYearForStanderedDeduction.ToString();
                    StanderedDeductionAmount = SmartOfficePayroll_ExecuteScalarDecimal(sql1, "");
                }

                string ResponsiblePersonName = "";
                string ResponsiblePersonFatherName = "";
                string ResponsiblePersonDesignation = "";
                string Place = "";

                // Responsible-person details and place default to the master company. They are
                // replaced by the employee's own company when IsIndiCompanyForm16 is set, and they
                // are passed to Form16Report and copied onto the rows.
                ResponsiblePersonName = masterCompany.ResPersonName;
                ResponsiblePersonFatherName = masterCompany.ResPersonFatherName;
                ResponsiblePersonDesignation = masterCompany.ResPersonDesignation;
                Place = masterCompany.Place;

                if (masterCompany.IsIndiCompanyForm16 == true)
                {
                    CompanyManagement objCompanyManagement = new CompanyManagement();
                    Company company = objCompanyManagement.GetCompanyDetailsByEmployeeId(Convert.ToInt32(EmployeeId));
                    ResponsiblePersonName = company.ResponsiblePerson;
                    ResponsiblePersonFatherName = company.ResPersonFatherName;
                    ResponsiblePersonDesignation = company.ResPersonDesignation;
                    Place = company.Place;
                }

                RepotManagement objReportManagement = new RepotManagement();
                // In the returned DataSet, table 0 holds the Section 10 allowance rows and table 1
                // holds the certificate rows.
                DataSet data = objReportManagement.Form16Report(Convert.ToInt32(EmployeeId), FinancialYear, ResponsiblePersonName, ResponsiblePersonFatherName, ResponsiblePersonDesignation, Place);
                DataTable dtSection10Allowance = data.Tables[0];
                DataTable dt = data.Tables[1];

                // Both tables are created fresh for each employee, so rows from different
                // employees never share a table.
                Payroll.Form16DataTable dat = new Payroll.Form16DataTable();
                Payroll.EmployeeITComputationExemptionDataTable datSection10Allowance = new Payroll.EmployeeITComputationExemptionDataTable();


                string empCode = "";
                string pannumber = "";
                string employeeName = "";

                // Each row of table 1 becomes one Form16 row.
                foreach (DataRow dr in dt.Rows)
                {
                    Payroll.Form16Row dr1 = dat.NewForm16Row();

                    dr1.EmployeeId = Convert.ToInt32(dr["EmployeeId"]);
                    dr1.EmployeeCode = Convert.ToString(dr["EmployeeCode"]);
                    dr1.EmployeeName = Convert.ToString(dr["EmployeeName"]);
                    dr1.PANNo = Convert.ToString(dr["PANNo"]);
                    dr1.AssessmentYear = Convert.ToString(dr["AssessmentYear"]);
                    dr1.Periodwiththeemployer = Convert.ToString(dr["Periodwiththeemployer"]);
                    dr1.FinancialYear = FinancialYear;
                    dr1.PeriodOfEmploymentYearFrom = Convert.ToString(dr["PeriodOfEmploymentYearFrom"]);
                    dr1.PeriodOfEmploymentYearTo = Convert.ToString(dr["PeriodOfEmploymentYearTo"]);
                    dr1.MasterCompanyName = Convert.ToString(dr["MasterCompanyName"]);
                    dr1.MasterCompanyAddress = Convert.ToString(dr["MasterCompanyAddress"]);
                    dr1.ComapnyNameWithBranchAddress = Convert.ToString(dr["ComapnyNameWithBranchAddress"]);
                    dr1.CompanyPanno = Convert.ToString(dr["CompanyPanno"]);
                    dr1.CompanyTanno = Convert.ToString(dr["CompanyTanno"]);

                    // Under the same flag as above, the company name, address, PAN and TAN from
                    // the query are overwritten with the employee's company. The company is
                    // fetched again for each row.
                    if (masterCompany.IsIndiCompanyForm16 == true)
                    {
                        CompanyManagement objCompanyManagement = new CompanyManagement();
                        Company company = objCompanyManagement.GetCompanyDetailsByEmployeeId(Convert.ToInt32(EmployeeId));
                        dr1.MasterCompanyName = company.MasterCompanyName;
                        dr1.MasterCompanyAddress = company.CompanyAddress;
                        dr1.ComapnyNameWithBranchAddress = company.CompanySName + "," + company.CompanyAddress;
                        dr1.CompanyPanno = company.BranchPANNo;
                        dr1.CompanyTanno = company.BranchTanNo;
                    }

                    dr1.EmployeeAddress = Convert.ToString(dr["EmployeeAddress"]);
                    empCode = Convert.ToString(dr["EmployeeCode"]);
                    pannumber = Convert.ToString(dr["PANNo"]);
                    employeeName = Convert.ToString(dr["EmployeeName"]);

                    empCode = dr1.EmployeeCode;
                    // Convert.ToDecimal throws InvalidCastException on DBNull, so these amount
                    // columns must be non-null. Only the few columns checked explicitly below fall
                    // back to 0.
                    dr1.GrossSalarySection17 = Convert.ToDecimal(dr["GrossSalarySection17"]);
                    dr1.GrossSalarySection17_2 = Convert.ToDecimal(dr["GrossSalarySection17_2"]);
                    dr1.GrossSalarySection17_3 = Convert.ToDecimal(dr["GrossSalarySection17_3"]);
                    dr1.TotalGrossSalary = Convert.ToDecimal(dr["TotalGrossSalary"]);

                    string Section10ExemptionName = "";
                    string Section10ExemptionValue = "";
                    // When the flag is clear, every allowance row from table 0 is listed for this
                    // certificate row, both as text and as typed exemption rows. When the flag is
                    // set, the name and value strings stay empty and no exemption rows are added.
                    if (isZeroSection10Exemption == false)
                    {
                        foreach (DataRow dr2 in dtSection10Allowance.Rows)
                        {
                            Payroll.EmployeeITComputationExemptionRow dr3 = datSection10Allowance.NewEmployeeITComputationExemptionRow();

                            // Each entry ends with a newline, so the name and value strings have
                            // equal line counts and the n-th line of each belongs to the same
                            // allowance.
                            Section10ExemptionName = Section10ExemptionName + dr2["AllowanceName"].ToString() + System.Environment.NewLine;
                            Section10ExemptionValue = Section10ExemptionValue + dr2["ExemptedAmount"].ToString() + System.Environment.NewLine;

                            dr3.ExemptionName = dr2["AllowanceName"].ToString();
                            dr3.ExemptionAmount = dr2["ExemptedAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr2["ExemptedAmount"]);

                            datSection10Allowance.AddEmployeeITComputationExemptionRow(dr3);
                        }
                    }
                    dr1.Sec10ExemptionName = Section10ExemptionName;
                    dr1.Sec10ExemptionValue = Section10ExemptionValue;
                    dr1.BalanceGrossLessAllowence = Convert.ToDecimal(dr["BalanceGrossLessAllowence"]);
                    dr1.TotalIncomePreviousEmployment = Convert.ToDecimal(dr["TotalIncomePreviousEmployment"]);
                    dr1.DeductionUnderEntertainmentAllowence = Convert.ToDecimal(dr["DeductionUnderEntertainmentAllowence"]);
                    dr1.DeductionUnderProfessionalTax = Convert.ToDecimal(dr["DeductionUnderProfessionalTax"]);
                    dr1.TotalDeduction = Convert.ToDecimal(dr["TotalDeduction"]);
                    dr1.IncomeAfterTotalDeduction = Convert.ToDecimal(dr["IncomeAfterTotalDeduction"]);
                    dr1.GrossTotalAfterTotalIncome = Convert.ToDecimal(dr["GrossTotalAfterTotalIncome"]);
                    // The four 80C columns are '$'-separated lists that correspond by position.
                    // The "80C -" prefix is stripped from every item before splitting.
                    string[] arrSection80CName = Convert.ToString(dr["Section80CName"]).Replace("80C -", "").Split('$');
                    string[] arrSection80CQualifyingAmount = Convert.ToString(dr["Section80CQualifyingAmount"]).Replace("80C -", "").Split('$');
                    string[] arrSection80CDeductibleAmount = Convert.ToString(dr["Section80CDeductibleAmount"]).Replace("80C -", "").Split('$');
                    string[] arrSection80CGrossAmount = Convert.ToString(dr["Section80CGrossAmount"]).Replace("80C -", "").Split('$');


                    string Section80CName = "";
                    string Section80CQualifyingAmount = "";
                    string Section80CDeductibleAmount = "";
                    string Section80CGrossAmount = "";
                    int count = 0;


                    // When the zero IT deduction flag is set, this whole block is skipped. The 80C
                    // to 80G text columns, the tax amounts, the responsible-person fields, Place
                    // and StanderedDeductionAmount are then never assigned on the row.
                    if (isZeroITDeduction == false)
                    {
                        for (int i = 0; i < arrSection80CName.Length; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(arrSection80CName[i].ToString()) && Convert.ToDouble(arrSection80CGrossAmount[i]) > 0)
                            {
                                // Numbering uses count rather than i, so dropped entries leave no
                                // gaps. The LIC example becomes "( 1 )LIC".
                                string sno = "( " + (count + 1).ToString() + " )";

                                Section80CName = Section80CName + sno + arrSection80CName[i].ToString() + System.Environment.NewLine;
                                Section80CQualifyingAmount = Section80CQualifyingAmount + arrSection80CQualifyingAmount[i].ToString() + System.Environment.NewLine;
                                Section80CDeductibleAmount = Section80CDeductibleAmount + arrSection80CDeductibleAmount[i].ToString() + System.Environment.NewLine;
                                Section80CGrossAmount = Section80CGrossAmount + arrSection80CGrossAmount[i].ToString() + System.Environment.NewLine;
                                count++;
                            }
                        }

                        dr1.Section80CName = Section80CName;
                        dr1.Section80CQualifyingAmount = Section80CQualifyingAmount;
                        dr1.Section80CDeductibleAmount = Section80CDeductibleAmount;
                        dr1.Section80CGrossAmount = Section80CGrossAmount;
                        // The other sections are shown unfiltered, with '$' turned into line
                        // breaks. Their section prefix is removed from the name column only.
                        dr1.Section80CCCName = Convert.ToString(dr["Section80CCCName"]).Replace("$", System.Environment.NewLine).Replace("80CCC -", "");
                        dr1.Section80CCCGrossAmount = Convert.ToString(dr["Section80CCCGrossAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80CCCQualifyingAmount = Convert.ToString(dr["Section80CCCQualifyingAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80CCCDeductibleAmount = Convert.ToString(dr["Section80CCCDeductibleAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80CCGName = Convert.ToString(dr["Section80CCGName"]).Replace("$", System.Environment.NewLine).Replace("80CCG -", "");
                        dr1.Section80CCGGrossAmount = Convert.ToString(dr["Section80CCGGrossAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80CCGDeductibleAmount = Convert.ToString(dr["Section80CCGDeductibleAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80CCGQualifyingAmount = Convert.ToString(dr["Section80CCGQualifyingAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80DName = Convert.ToString(dr["Section80DName"]).Replace("$", System.Environment.NewLine).Replace("80D -", "");
                        dr1.Section80DGrossAmount = Convert.ToString(dr["Section80DGrossAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80DDeductibleAmount = Convert.ToString(dr["Section80DDeductibleAmount"]).Replace("$", System.Environment.NewLine); ;
                        dr1.Section80DQualifyingAmount = Convert.ToString(dr["Section80DQualifyingAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80EName = Convert.ToString(dr["Section80EName"]).Replace("$", System.Environment.NewLine).Replace("80E -", "");
                        dr1.Section80EGrossAmount = Convert.ToString(dr["Section80EGrossAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80EQualifyingAmount = Convert.ToString(dr["Section80EQualifyingAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.Section80EDeductibleAmount = Convert.ToString(dr["Section80EDeductibleAmount"]).Replace("$", System.Environment.NewLine);
                        dr1.TotalDeductibleAmountUnderChapterV1A = Convert.ToDecimal(dr["TotalDeductibleAmountUnderChapterV1A"]);
                        dr1.TotalIncomeAfterDeductibleAmountUnderChapterV1A = Convert.ToDecimal(dr["TotalIncomeAfterDeductibleAmountUnderChapterV1A"]);
                        dr1.TaxOnTotalIncome = Convert.ToDecimal(dr["TaxOnTotalIncome"]);
                        dr1.EducationCessAmount = Convert.ToDecimal(dr["EducationCessAmount"]);
                        dr1.TotalTaxPayable = Convert.ToDecimal(dr["TotalTaxPayable"]);
                        dr1.ReliefUnderSection89 = Convert.ToDecimal(dr["ReliefUnderSection89"]);
                        dr1.TaxAfterRebate = Convert.ToDecimal(dr["TaxAfterRebate"]);
                        dr1.TaxPayableFinalAmount = Convert.ToDecimal(dr["TaxPayableFinalAmount"]);
                        dr1.ResponsiblePersonName = ResponsiblePersonName;
                        dr1.ResponsiblePersonFatherName = ResponsiblePersonFatherName;
                        dr1.ResponsiblePersonDesignation = ResponsiblePersonDesignation;
                        // These two amounts fall back to 0 when null, unlike the unchecked amounts
                        // around them.
                        dr1.OtherIncomeDeclaredByEmployee = dr["OtherIncomedByEmployee"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["OtherIncomedByEmployee"]);
                        dr1.InterestPaidDuringYearSelfOccupied = dr["DeductionUnderSection24SelfOccupied"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["DeductionUnderSection24SelfOccupied"]);
                        // A blank or null value becomes "0". Otherwise the value is converted to
                        // decimal and back to text.
                        if (string.IsNullOrWhiteSpace(dr["TaxPayableInVerification"].ToString())) dr1.TaxPayableInVerification = "0"; else dr1.TaxPayableInVerification = Convert.ToDecimal(dr["TaxPayableInVerification"]).ToString();
                        dr1.Place = Place;

                        string Section80DName = "";
                        string Section80DGrossAmount = "";
                        string Section80DQualifyingAmount = "";
                        string Section80DDeductibleAmount = "";

                        // The 80CCC and 80CCG numeric totals are stored on the row but are not
                        // part of the combined list built below.
                        dr1.Section80CCCGrossAmountNumeric = Convert.ToDecimal(dr["Section80CCCTotalGrossdAmount"]);
                        dr1.Section80CCCQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80CCCTotalQualifiedAmount"]);
                        dr1.Section80CCCDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80CCCTotalDeducitibleAmount"]);


                        dr1.Section80DGrossAmountNumeric = Convert.ToDecimal(dr["Section80DTotalGrossAmount"]);
                        dr1.Section80DQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80DTotalQualifiedAmount"]);
                        dr1.Section80DDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80DTotalDeductibleAmount"]);

                        dr1.Section80EGrossAmountNumeric = Convert.ToDecimal(dr["Section80ETotalGrossAmount"]);
                        dr1.Section80EQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80ETotalQualifiedAmount"]);
                        dr1.Section80EDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80ETotalDeductibleAmount"]);
                        dr1.Section80CCGGrossAmountNumeric = Convert.ToDecimal(dr["Section80CCGTotalGrossdAmount"]);
                        dr1.Section80CCGQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80CCGTotalQualifiedAmount"]);
                        dr1.Section80CCGDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80CCGTotalDeductibleAmount"]);

                        dr1.Section80DDGrossAmountNumeric = Convert.ToDecimal(dr["Section80DDTotalGrossAmount"]);
                        dr1.Section80DDQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80DDTotalQualifiedAmount"]);
                        dr1.Section80DDDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80DDTotalDeductibleAmount"]);

                        dr1.Section80UGrossAmountNumeric = Convert.ToDecimal(dr["Section80UTotalGrossAmount"]);
                        dr1.Section80UQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80UTotalQualifiedAmount"]);
                        dr1.Section80UDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80UTotalDeductibleAmount"]);

                        dr1.Section80DDBGrossAmountNumeric = Convert.ToDecimal(dr["Section80DDBTotalGrossAmount"]);
                        dr1.Section80DDBQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80DDBTotalQualifiedAmount"]);
                        dr1.Section80DDBDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80DDBTotalDeductibleAmount"]);

                        dr1.Section80GGCGrossAmountNumeric = Convert.ToDecimal(dr["Section80GGCTotalGrossAmount"]);
                        dr1.Section80GGCQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80GGCTotalQualifiedAmount"]);
                        dr1.Section80GGCDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80GGCTotalDeductibleAmount"]);

                        dr1.Section80GGrossAmountNumeric = Convert.ToDecimal(dr["Section80GTotalGrossAmount"]);
                        dr1.Section80GQualifiedAmountNumeric = Convert.ToDecimal(dr["Section80GTotalQualifiedAmount"]);
                        dr1.Section80GDeductibleAmountNumeric = Convert.ToDecimal(dr["Section80GTotalDeductibleAmount"]);

                        if (dr1.Section80DGrossAmountNumeric > 0)
                        {
                            Section80DName = "Section 80D" + System.Environment.NewLine;
                            Section80DGrossAmount = dr1.Section80DGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = dr1.Section80DQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = dr1.Section80DDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }
                        if (dr1.Section80EGrossAmountNumeric > 0)
                        {
                            Section80DName = Section80DName + "Section 80E" + System.Environment.NewLine;
                            Section80DGrossAmount = Section80DGrossAmount + dr1.Section80EGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = Section80DQualifyingAmount + dr1.Section80EQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = Section80DDeductibleAmount + dr1.Section80EDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }
                        if (dr1.Section80DDGrossAmountNumeric > 0)
                        {
                            Section80DName = Section80DName + "Section 80DD" + System.Environment.NewLine;
                            Section80DGrossAmount = Section80DGrossAmount + dr1.Section80DDGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = Section80DQualifyingAmount + dr1.Section80DDQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = Section80DDeductibleAmount + dr1.Section80DDDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }
                        if (dr1.Section80UGrossAmountNumeric > 0)
                        {
                            Section80DName = Section80DName + "Section 80U" + System.Environment.NewLine;
                            Section80DGrossAmount = Section80DGrossAmount + dr1.Section80UGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = Section80DQualifyingAmount + dr1.Section80UQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = Section80DDeductibleAmount + dr1.Section80UDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }
                        if (dr1.Section80DDBGrossAmountNumeric > 0)
                        {
                            Section80DName = Section80DName + "Section 80DDB" + System.Environment.NewLine;
                            Section80DGrossAmount = Section80DGrossAmount + dr1.Section80DDBGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = Section80DQualifyingAmount + dr1.Section80DDBQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = Section80DDeductibleAmount + dr1.Section80DDBDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }
                        if (dr1.Section80GGCGrossAmountNumeric > 0)
                        {
                            Section80DName = Section80DName + "Section 80GGC" + System.Environment.NewLine;
                            Section80DGrossAmount = Section80DGrossAmount + dr1.Section80GGCGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = Section80DQualifyingAmount + dr1.Section80GGCQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = Section80DDeductibleAmount + dr1.Section80GGCDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }
                        if (dr1.Section80GGrossAmountNumeric > 0)
                        {
                            Section80DName = Section80DName + "Section 80G" + System.Environment.NewLine;
                            Section80DGrossAmount = Section80DGrossAmount + dr1.Section80GGrossAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DQualifyingAmount = Section80DQualifyingAmount + dr1.Section80GQualifiedAmountNumeric.ToString() + System.Environment.NewLine;
                            Section80DDeductibleAmount = Section80DDeductibleAmount + dr1.Section80GDeductibleAmountNumeric.ToString() + System.Environment.NewLine;
                        }

                        dr1.RemainingChapter6SectionName = Section80DName;
                        dr1.RemainingChapter6GrossAmount = Section80DGrossAmount;
                        dr1.RemainingChapter6QualifiedAmount = Section80DQualifyingAmount;
                        dr1.RemainingChapter6DeductibleAmount = Section80DDeductibleAmount;
                        dr1.StanderedDeductionAmount = StanderedDeductionAmount;
                    }

                    // The rebate is read whatever the IT deduction flag is and is formatted with
                    // two decimals.
                    dr1.RebateAmount = Convert.ToDecimal(dr["RebateAmount"]).ToString("F2");

                    // Negative income is floored at 0. Otherwise Convert.ToInt64 rounds the tenth
                    // to the nearest integer with ties to even, and the result is scaled back. For
                    // example, 123457 becomes 123460, 123455 becomes 123460 and 123445 becomes
                    // 123440.
                    if (dr1.TotalIncomeAfterDeductibleAmountUnderChapterV1A < 0)
                        dr1.TotalIncomeAfterDeductibleAmountUnderChapterV1A = 0;
                    else
                        dr1.TotalIncomeAfterDeductibleAmountUnderChapterV1A = (Convert.ToInt64(dr1.TotalIncomeAfterDeductibleAmountUnderChapterV1A / 10) * 10);

                    dat.AddForm16Row(dr1);
                }
            
                // The pair of tables is appended only after all of this employee's rows are built,
                // which keeps the Form16 and exemption order fixed.
                oSemanticData.Add(dat);
                oSemanticData.Add(datSection10Allowance);
            }
            return oSemanticData;
        }
    }
}

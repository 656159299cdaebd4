/*
 * Builds an earned salary table for one salary structure and month, with one row per employee. One
 * DataSet call supplies every source table. The earning, deduction, additional earning, additional
 * deduction and advance tables are each read twice. As typed lists they give the distinct head
 * names that become decimal columns, and as DataTables they give each employee's amounts. Each
 * employee row then gets identity and bank fields, one value per dynamic column and the statutory
 * amounts, and TotalEarning, DeductionTotal and NetTotal are derived from those. Columns run in
 * this order: fixed columns, earning heads, additional earnings, deduction heads, additional
 * deductions, advances, one company-configured head, then the statutory columns.
 */
namespace TorroTec.DataAccessLayer
{
    using ralroNor.Data_Access_Layler;
    using ralroNor.ClassObj;
    using TorroTec.Models;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        // This method Get and List Down Salary Head Details With Actual Earn
        public DataTable GetEmployeeEarnedFixedSalaryRateDetailsDataTable(int SalaryStructureId, DateTime SalaryMonthYear, string FilterExpression)
        {
            // The result table is built from scratch on each call. FilterExpression and the month
            // go straight to the DataSet query, with the month formatted as yyyy-MM-dd, so the
            // caller decides which employees can appear.
            DataTable EmployeeSalaryDataTable = new DataTable();
            DataSet DataSet = new DataSet();


            //To get Arrear Sal head name and Id
            MasterCompanyManagement master = new MasterCompanyManagement();
            int ArrSalHeadId = master.GetMasterCompanyDetails().GratuitySalaryHeadId;
            SalaryHeadManagement _SalaryHeadManagement = new SalaryHeadManagement();
            string ArrSalHeadName = _SalaryHeadManagement.GetSalaryHeadNameBySalaryHeadId(ArrSalHeadId);

            // These lists are used only to collect distinct head names and employee ids. Every
            // amount is read later from the DataTables taken at 58-65.
            List<EmployeeEarnedEarningSalaryRates> SalaryHeadEarn = new List<EmployeeEarnedEarningSalaryRates>();
            List<EmployeeEarnedEarningSalaryRates> SalaryHeadDeduction = new List<EmployeeEarnedEarningSalaryRates>();
            List<EmployeeAdditionalEarning> AdditionalEarningRates = new List<EmployeeAdditionalEarning>();
            List<EmployeeAdditionalDeduction> AdditionalDeductionRates = new List<EmployeeAdditionalDeduction>();
            List<EmployeeAdvancePaymentDetails> AdvancePaymentRates = new List<EmployeeAdvancePaymentDetails>();

            // The fixed columns are added first. The dynamic head columns are appended after them
            // and the statutory columns last at 124, so column order is decided by the order of
            // these blocks.
            EmployeeSalaryDataTable.Columns.Add("EmployeeFixedEarningSalaryRateDetailsId", typeof(int));
            EmployeeSalaryDataTable.Columns.Add("EmployeeId", typeof(int));
            EmployeeSalaryDataTable.Columns.Add("CompanyId", typeof(int));
            EmployeeSalaryDataTable.Columns.Add("DepartmentId", typeof(int));
            EmployeeSalaryDataTable.Columns.Add("SalaryHeadId", typeof(int));
            EmployeeSalaryDataTable.Columns.Add("EmployeeCode", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("EmployeeName", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("SalaryStructureName", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("CompanySName", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("DepartmentSName", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("IFSCCode", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("AccountHolder", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("BankAccountNumber", typeof(string));
            EmployeeSalaryDataTable.Columns.Add("DOJ", typeof(DateTime));
            EmployeeSalaryDataTable.Columns.Add("PayDays", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("TotalEarning", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("DeductionTotal", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("NetTotal", typeof(decimal));
            // The table indexes used below (4-8, 10, 11 and 14) depend on the shape of the DataSet
            // this call returns. If its result sets were reordered, these indexes would read the
            // wrong tables.
            DataSet = GetEmployeeActualFixedSalaryRateDetailsDataSet(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-dd"), FilterExpression, true, true);
            SalaryHeadEarn = CommonFunction.ConvertDataTable<EmployeeEarnedEarningSalaryRates>(DataSet.Tables[4]);
            SalaryHeadDeduction = CommonFunction.ConvertDataTable<EmployeeEarnedEarningSalaryRates>(DataSet.Tables[5]);
            AdditionalEarningRates = CommonFunction.ConvertDataTable<EmployeeAdditionalEarning>(DataSet.Tables[6]);
            AdditionalDeductionRates = CommonFunction.ConvertDataTable<EmployeeAdditionalDeduction>(DataSet.Tables[7]);
            AdvancePaymentRates = CommonFunction.ConvertDataTable<EmployeeAdvancePaymentDetails>(DataSet.Tables[8]);
            // The same tables are kept as DataTables because the per-employee lookups below use
            // DataTable.Select and read columns by name.
            DataTable dt_SalaryHeadEarn = DataSet.Tables[4];
            DataTable dt_SalaryHeadDeduction = DataSet.Tables[5];
            DataTable dt_AdditionalEarningRates = DataSet.Tables[6];
            DataTable dt_AdditionalDeductionRates = DataSet.Tables[7];
            DataTable dt_AdvancePaymentRates = DataSet.Tables[8];
            // Table 10 supplies the statutory amounts, of which only the first row per employee is
            // used. Table 11 supplies the pay-days row. Table 14 supplies rows whose
            // SubmittedProffAmount is merged into matching earning heads at 221.
            DataTable dt_PFRates = DataSet.Tables[10];
            DataTable dt_EmployeeSalaryDetails = DataSet.Tables[11];
            DataTable dt_EmployeeIncomeTaxRates = DataSet.Tables[14];
          

            // Employee ids come only from the earning table, so an employee with deductions or
            // advances but no earning row gets no output row. Distinct collapses the repeats that
            // occur because an employee appears once for each earning row.
            string EmployeeIds = string.Join(",", SalaryHeadEarn.Select(p => p.EmployeeId).Distinct());
            // Spaces are stripped so that a head named "Basic Pay" becomes column "BasicPay".
            // Distinct runs after the stripping, so "Basic Pay" and "BasicPay" share one column.
            // The same stripping is applied when rows are matched later, so both sides must stay
            // in step.
            string SalaryHeadEarningNames = string.Join(",", SalaryHeadEarn.Select(p => p.SalaryHeadName.Replace(" ", "")).Distinct());
            string SalaryHeadDedNames = string.Join(",", SalaryHeadDeduction.Select(p => p.SalaryHeadName.Replace(" ", "")).Distinct());
            string AdditionalEarningNames = string.Join(",", AdditionalEarningRates.Select(p => p.AdditionalEarningName.Replace(" ", "")).Distinct());
            string AdditionalDedNames = string.Join(",", AdditionalDeductionRates.Select(p => p.AdditionalDeductionName.Replace(" ", "")).Distinct());
            string AdvanceNames = string.Join(",", AdvancePaymentRates.Select(p => p.AdvanceName.Replace(" ", "")).Distinct());

            // An empty source list joins to "" and splits into a single empty string, which the
            // blank check skips, so that group adds no columns. The IndexOf guard gives only one
            // column to a name that an earlier group already added. Both fill loops then write
            // that one cell, and the later loop's value stays in it, while both amounts still
            // enter their own totals.
            foreach (var SalaryHeadName in SalaryHeadEarningNames.Split(','))
            {
                if (SalaryHeadName.Trim() != "")
                {
                    if (EmployeeSalaryDataTable.Columns.IndexOf(SalaryHeadName) < 0)
                        EmployeeSalaryDataTable.Columns.Add(SalaryHeadName, typeof(decimal));
                }
            }
            foreach (var AdditionalEarningName in AdditionalEarningNames.Split(','))
            {
                if (AdditionalEarningName.Trim() != "")
                {
                    if (EmployeeSalaryDataTable.Columns.IndexOf(AdditionalEarningName) < 0)
                        EmployeeSalaryDataTable.Columns.Add(AdditionalEarningName, typeof(decimal));
                }
            }

            foreach (var SalaryHeadName in SalaryHeadDedNames.Split(','))
            {
                if (SalaryHeadName.Trim() != "")
                {
                    if (EmployeeSalaryDataTable.Columns.IndexOf(SalaryHeadName) < 0)
                        EmployeeSalaryDataTable.Columns.Add(SalaryHeadName, typeof(decimal));
                }
            }
            foreach (var AdditionalDedToStaffAdvanceName in AdditionalDedNames.Split(','))
            {
                if (AdditionalDedToStaffAdvanceName.Trim() != "")
                {
                    if (EmployeeSalaryDataTable.Columns.IndexOf(AdditionalDedToStaffAdvanceName) < 0)
                        EmployeeSalaryDataTable.Columns.Add(AdditionalDedToStaffAdvanceName, typeof(decimal));
                }
            }
            foreach (var AdvancePaymentName in AdvanceNames.Split(','))
            {
                if (AdvancePaymentName.Trim() != "")
                {
                    if (EmployeeSalaryDataTable.Columns.IndexOf(AdvancePaymentName) < 0)
                        EmployeeSalaryDataTable.Columns.Add(AdvancePaymentName, typeof(decimal));
                }
            }
         

            // The configured head gets a column only when its name lookup returns non-blank text.
            // Its cells are filled only if the same stripped name also appears in one of the five
            // name groups; otherwise they remain DBNull.
            if (!string.IsNullOrWhiteSpace(ArrSalHeadName))
            {
                if (EmployeeSalaryDataTable.Columns.IndexOf(ArrSalHeadName.Replace(" ", "")) < 0)
                    EmployeeSalaryDataTable.Columns.Add(ArrSalHeadName.Replace(" ", ""), typeof(decimal));
            }

            // These statutory columns are filled from table 10 at 301, not from the name groups.
            EmployeeSalaryDataTable.Columns.Add("PF", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("Vol_PF", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("ESI", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("PT", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("TDS", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("SUP_PF", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("SUP_ESI", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("SUP_VOL_PF", typeof(decimal));
            EmployeeSalaryDataTable.Columns.Add("LWFEmployeeContri", typeof(decimal));
            SalaryStructureManagement _SalaryStructureManagement = new SalaryStructureManagement();

            // When there are no earning rows at all, the table is returned with all its columns
            // but no rows.
            if (dt_SalaryHeadEarn.Rows.Count > 0)
            {
                foreach (var employee in EmployeeIds.Split(','))
                {
                    // The row is created here but added only at 330, so an employee skipped by the
                    // continue at 156 leaves nothing in the table.
                    DataRow EachRow = EmployeeSalaryDataTable.NewRow();

                    // Each Select returns only this employee's rows from one source table, and
                    // later per-head lookups search these small arrays instead of the full tables.
                    DataRow[] Rows_SalaryHeadEarn_EmployeeWise = dt_SalaryHeadEarn.Select("EmployeeId='" + employee + "'");
                    DataRow[] Rows_SalaryHeadDeduction_EmployeeWise = dt_SalaryHeadDeduction.Select("EmployeeId='" + employee + "'");

                    DataRow[] Rows_EmployeeSalaryDetails_EmployeeWise = dt_EmployeeSalaryDetails.Select("EmployeeId='" + employee + "'");
                    DataRow[] Rows_AdditionalDedutionToStaffAdvances_EmployeeWise = dt_AdvancePaymentRates.Select("EmployeeId='" + employee + "'");
                    DataRow[] Rows_AdditionalEarn_EmployeeWise = dt_AdditionalEarningRates.Select("EmployeeId='" + employee + "'");
                    DataRow[] Rows_AdditionalDedutions_EmployeeWise = dt_AdditionalDeductionRates.Select("EmployeeId='" + employee + "'");

                    // These table-14 rows are matched to earning heads by SalaryHeadName at 215,
                    // not to their own columns.
                    DataRow[] Rows_ArrDetails_EmployeeWise = dt_EmployeeIncomeTaxRates.Select("EmployeeId='" + employee + "'");
                   

                    #region All Bindings Like Employee Details

                    // An employee who has earnings but no pay-days row in table 11 is left out
                    // entirely, and none of their amounts appear anywhere in the result.
                    if (Rows_EmployeeSalaryDetails_EmployeeWise.Length == 0)
                    {
                        continue;
                    }
                    //Getting Salary Days
                    string EmployeeCode = Rows_SalaryHeadEarn_EmployeeWise[0]["EmployeeCode"].ToString();
                    // Identity and bank fields come from the employee's first earning row.
                    // Indexing [0] is sound because the employee id was taken from this same
                    // earning table, so the array has at least one row.
                    string EmployeeName = Rows_SalaryHeadEarn_EmployeeWise[0]["EmployeeName"].ToString();
                    string CompanySName = Rows_SalaryHeadEarn_EmployeeWise[0]["CompanySName"].ToString();
                    string DepartmentSName = Rows_SalaryHeadEarn_EmployeeWise[0]["DepartmentSName"].ToString();
                    string IFSCCode = Rows_SalaryHeadEarn_EmployeeWise[0]["IFSCCode"].ToString();
                    string AccountHolder = Rows_SalaryHeadEarn_EmployeeWise[0]["AccountHolder"].ToString();
                    string BankAccountNumber = Rows_SalaryHeadEarn_EmployeeWise[0]["BankAccountNumber"].ToString();


                    // PayDays is read as text and assigned to a decimal column at 195, and the
                    // DataRow converts it on assignment.
                    string SalaryPayDays = Rows_EmployeeSalaryDetails_EmployeeWise[0]["SalaryPayDays"].ToString();
                    string SalaryStructureId_DataTable = Rows_SalaryHeadEarn_EmployeeWise[0]["SalaryStructureId"].ToString();
                    // The structure name is looked up from the id stored on the employee's own
                    // earning row, not from the SalaryStructureId parameter.
                    string SalaryStructureName = _SalaryStructureManagement.GetSalaryStructuresNameById(SalaryStructureId_DataTable);

                    EmployeeDAL e_dl = new EmployeeDAL();

                    // When a transfer record is found for this code and month, it replaces only
                    // the company and department short names. CompanyId and DepartmentId at
                    // 183-184 still come from the earning row. A blank StaffCode is taken to mean
                    // no transfer applies.
                    Staff staff = e_dl.GetTransferedEmployeeByEmployeeCode(EmployeeCode, SalaryMonthYear);
                    if (!string.IsNullOrWhiteSpace(staff.StaffCode))
                    {
                        CompanySName = staff.CompanySName;
                        DepartmentSName = staff.DepartmentSName;
                    }
                    //Salary rates
                    DateTime DOJ = Convert.ToDateTime(Rows_SalaryHeadEarn_EmployeeWise[0]["DOJ"]);
                    int EmployeeId = Convert.ToInt32(Rows_SalaryHeadEarn_EmployeeWise[0]["EmployeeId"]);
                    int CompanyId = Convert.ToInt32(Rows_SalaryHeadEarn_EmployeeWise[0]["CompanyId"]);
                    int DepartmentId = Convert.ToInt32(Rows_SalaryHeadEarn_EmployeeWise[0]["DepartmentId"]);
                    // Only the first earning row's head id is stored, so this column holds a
                    // single head of the employee rather than one value per head.
                    int SalaryHeadId = Convert.ToInt32(Rows_SalaryHeadEarn_EmployeeWise[0]["SalaryHeadId"]);

                    EachRow["EmployeeCode"] = EmployeeCode;
                    EachRow["EmployeeName"] = EmployeeName;
                    EachRow["CompanySName"] = CompanySName;
                    EachRow["DepartmentSName"] = DepartmentSName;
                    EachRow["IFSCCode"] = IFSCCode;
                    EachRow["AccountHolder"] = AccountHolder;
                    EachRow["BankAccountNumber"] = BankAccountNumber;
                    EachRow["DOJ"] = DOJ;
                    EachRow["PayDays"] = SalaryPayDays;
                    EachRow["DOJ"] = DOJ;
                    EachRow["SalaryStructureName"] = SalaryStructureName;
                    //Main IDs
                    EachRow["EmployeeId"] = EmployeeId;
                    EachRow["CompanyId"] = CompanyId;
                    EachRow["DepartmentId"] = DepartmentId;
                    EachRow["SalaryHeadId"] = SalaryHeadId;
                    //Variable
                    decimal TotalEarning = 0;
                    decimal DeductionTotal = 0;
                    decimal NetTotal = 0;
                    #endregion

                    //Pararel Loop for Employee Salary Head wise Earn Rates
                    if (!string.IsNullOrWhiteSpace(SalaryHeadEarningNames))
                    {
                        // Every earning column is written for every employee, with 0 when the
                        // employee has no row for that head. As a result, cells in these groups
                        // are never left DBNull.
                        foreach (var SalaryHeadName in SalaryHeadEarningNames.Split(','))
                        {
                            // Row names are compared after stripping spaces, using case-sensitive
                            // Equals. FirstOrDefault takes the first row if the employee has
                            // several for the same head.
                            DataRow Row_SalaryHeadEarn_EmployeeWise_HeadWise = Rows_SalaryHeadEarn_EmployeeWise.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();
                            DataRow Row_AdditionalEarn_EmployeeWise_HeadWise = Rows_ArrDetails_EmployeeWise.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();
                            string EarnAmount = "0";
                          
                            if (Row_SalaryHeadEarn_EmployeeWise_HeadWise != null)
                                EarnAmount = Row_SalaryHeadEarn_EmployeeWise_HeadWise["SalaryHeadAmount"].ToString();

                            // A matching table-14 row adds its SubmittedProffAmount when the
                            // earned amount is positive and replaces the earned amount otherwise.
                            // For example, earned 5000 with proof 1200 gives 6200, while earned 0
                            // with proof 1200 gives 1200.
                            if (Row_AdditionalEarn_EmployeeWise_HeadWise != null)
                            {
                                if (Convert.ToDecimal(EarnAmount) > 0)
                                    EarnAmount = (Convert.ToDecimal(EarnAmount) + Convert.ToDecimal(Row_AdditionalEarn_EmployeeWise_HeadWise["SubmittedProffAmount"])).ToString();
                                else
                                    EarnAmount = Row_AdditionalEarn_EmployeeWise_HeadWise["SubmittedProffAmount"].ToString();
                            }

                            EachRow[SalaryHeadName.ToString().Replace(" ", "")] = Convert.ToDecimal(EarnAmount);
                            TotalEarning = TotalEarning + Convert.ToDecimal(EarnAmount);
                        }
                    }
                    //Pararel Loop for Employee Additional Earn wise Earn Rates
                    if (!string.IsNullOrWhiteSpace(AdditionalEarningNames))
                    {
                        // Additional earnings are read from their Amount column, and each one is
                        // added to TotalEarning.
                        foreach (var AdditionalEarningName in AdditionalEarningNames.Split(','))
                        {
                            DataRow Row_AdditionalEarn_EmployeeWise_HeadWise = Rows_AdditionalEarn_EmployeeWise.Where(obj => obj["AdditionalEarningName"].ToString().Replace(" ", "").Equals(AdditionalEarningName)).FirstOrDefault();
                            string EarnAmount = "0";

                            if (Row_AdditionalEarn_EmployeeWise_HeadWise != null)
                                EarnAmount = Row_AdditionalEarn_EmployeeWise_HeadWise["Amount"].ToString();

                            EachRow[AdditionalEarningName.ToString().Replace(" ", "")] = Convert.ToDecimal(EarnAmount);
                            TotalEarning = TotalEarning + Convert.ToDecimal(EarnAmount);
                        }
                    }
                    //Pararel Loop for Employee Salary Head wise Deduction Rates
                    if (!string.IsNullOrWhiteSpace(SalaryHeadDedNames))
                    {
                        foreach (var SalaryHeadName in SalaryHeadDedNames.Split(','))
                        {
                            DataRow Row_SalaryHeadDed_EmployeeWise_HeadWise = Rows_SalaryHeadDeduction_EmployeeWise.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();
                            string DedAmount = "0";
                            // When the employee has no row for this head, the name stays empty and
                            // the amount stays "0". The cell then gets 0, and the lookup at 261 is
                            // made with an empty name.
                            string SalaryHeadNameFromDB = "";
                            if (Row_SalaryHeadDed_EmployeeWise_HeadWise != null)
                            {
                                DedAmount = Row_SalaryHeadDed_EmployeeWise_HeadWise["SalaryHeadAmount"].ToString();
                                SalaryHeadNameFromDB = Row_SalaryHeadDed_EmployeeWise_HeadWise["SalaryHeadName"].ToString();
                            }
                            // The head details are fetched once per head for every employee. The
                            // cell always shows the amount, but only IsShowInTotalDeduction
                            // decides whether it enters DeductionTotal. For example, a head of
                            // 1800 whose flag is false shows 1800 in its cell and leaves
                            // DeductionTotal unchanged.
                            SalaryHead salaryItem = _SalaryHeadManagement.GetSalaryHeadDetailsByName(SalaryHeadNameFromDB);
                            EachRow[SalaryHeadName.ToString().Replace(" ", "")] = Convert.ToDecimal(DedAmount);

                            if (salaryItem.IsShowInTotalDeduction)
                                DeductionTotal = DeductionTotal + Convert.ToDecimal(DedAmount);
                        }
                    }
                    //Pararel Loop for Employee Additional Dedcutions wise Deduction Rates
                    if (!string.IsNullOrWhiteSpace(AdditionalDedNames))
                    {
                        // Unlike salary-head deductions, every additional deduction amount is
                        // added to DeductionTotal without a flag check.
                        foreach (var AdditionalDedToStaffAdvanceName in AdditionalDedNames.Split(','))
                        {
                            DataRow Row_AdditionalDedToStaffAdvance_EmployeeWise_HeadWise = Rows_AdditionalDedutions_EmployeeWise.Where(obj => obj["AdditionalDeductionName"].ToString().Replace(" ", "").Equals(AdditionalDedToStaffAdvanceName)).FirstOrDefault();
                            string DedAmount = "0";

                            if (Row_AdditionalDedToStaffAdvance_EmployeeWise_HeadWise != null)
                                DedAmount = Row_AdditionalDedToStaffAdvance_EmployeeWise_HeadWise["Amount"].ToString();

                            EachRow[AdditionalDedToStaffAdvanceName.ToString().Replace(" ", "")] = Convert.ToDecimal(DedAmount);
                            DeductionTotal = DeductionTotal + Convert.ToDecimal(DedAmount);
                        }
                    }
                    //Pararel Loop for Employee Advances wise Deductiom Rates
                    if (!string.IsNullOrWhiteSpace(AdvanceNames))
                    {
                        foreach (var AdvancePaymentName in AdvanceNames.Split(','))
                        {
                            // An employee can have several advance rows with the same name, so all
                            // of them are summed instead of taking the first. A DBNull
                            // AmountRecovered counts as 0; for example, recoveries of 500, DBNull
                            // and 250 give 750.
                            var Rows_StaffAdvances_EmployeeWise_HeadWise = Rows_AdditionalDedutionToStaffAdvances_EmployeeWise.Where(obj => obj["AdvanceName"].ToString().Replace(" ", "").Equals(AdvancePaymentName));
                            decimal AdvReceived = 0;
                            foreach (DataRow row in Rows_StaffAdvances_EmployeeWise_HeadWise)
                            {
                                decimal advInWords = row["AmountRecovered"] == System.DBNull.Value ? 0.00m : Convert.ToDecimal(row["AmountRecovered"]);
                                AdvReceived = AdvReceived + advInWords;
                            }

                            EachRow[AdvancePaymentName.ToString().Replace(" ", "")] = AdvReceived;
                            DeductionTotal = DeductionTotal + Convert.ToDecimal(AdvReceived);
                        }
                    }

                    // Only the first statutory row for the employee is used. When there is no row,
                    // the nine statutory cells stay DBNull and nothing is added to DeductionTotal.
                    DataRow EachRow_PFRates_EmployeeWise = dt_PFRates.Select("EmployeeId=" + employee).FirstOrDefault();
                    if (EachRow_PFRates_EmployeeWise != null)
                    {
                        EachRow["PF"] = (EachRow_PFRates_EmployeeWise["PF_EmployeePFAmount"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["PF_EmployeePFAmount"]);
                        EachRow["Vol_PF"] = (EachRow_PFRates_EmployeeWise["PF_EmployeeVolPFAmount"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["PF_EmployeeVolPFAmount"]);
                        EachRow["ESI"] = (EachRow_PFRates_EmployeeWise["EmployeeESIAmount"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["EmployeeESIAmount"]);
                        EachRow["PT"] = (EachRow_PFRates_EmployeeWise["PTAmount"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["PTAmount"]);
                        EachRow["TDS"] = (EachRow_PFRates_EmployeeWise["TotalTaxDeducted"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["TotalTaxDeducted"]);
                        EachRow["SUP_PF"] = (EachRow_PFRates_EmployeeWise["SupplementaryEmployeePFAmount"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["SupplementaryEmployeePFAmount"]);
                        EachRow["SUP_ESI"] = (EachRow_PFRates_EmployeeWise["SupplementaryEmployeeESIAmount"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["SupplementaryEmployeeESIAmount"]);
                        EachRow["SUP_VOL_PF"] = (EachRow_PFRates_EmployeeWise["SupplementaryVOLPF"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["SupplementaryVOLPF"]);
                        EachRow["LWFEmployeeContri"] = (EachRow_PFRates_EmployeeWise["LWFEmployeeContri"] == System.DBNull.Value) ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["LWFEmployeeContri"]);

                        // All nine statutory amounts, with DBNull treated as 0, are added to
                        // DeductionTotal without any flag check, unlike the salary-head deductions
                        // at 264.
                        DeductionTotal = DeductionTotal
                                       + (EachRow_PFRates_EmployeeWise["PF_EmployeePFAmount"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["PF_EmployeePFAmount"]))
                                       + (EachRow_PFRates_EmployeeWise["PF_EmployeeVolPFAmount"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["PF_EmployeeVolPFAmount"]))
                                       + (EachRow_PFRates_EmployeeWise["EmployeeESIAmount"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["EmployeeESIAmount"]))
                                       + (EachRow_PFRates_EmployeeWise["LWFEmployeeContri"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["LWFEmployeeContri"]))
                                       + (EachRow_PFRates_EmployeeWise["PTAmount"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["PTAmount"]))
                                       + (EachRow_PFRates_EmployeeWise["TotalTaxDeducted"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["TotalTaxDeducted"]))
                                       + (EachRow_PFRates_EmployeeWise["SupplementaryEmployeePFAmount"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["SupplementaryEmployeePFAmount"]))
                                       + (EachRow_PFRates_EmployeeWise["SupplementaryEmployeeESIAmount"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["SupplementaryEmployeeESIAmount"]))
                                       + (EachRow_PFRates_EmployeeWise["SupplementaryVOLPF"] == System.DBNull.Value ? 0.00M : Convert.ToDecimal(EachRow_PFRates_EmployeeWise["SupplementaryVOLPF"]));
                    }

                    // For example, earnings of 20000 and 1500 with deductions of 1800 and
                    // statutory amounts of 2400 give TotalEarning 21500, DeductionTotal 4200 and
                    // NetTotal 17300. A negative result is stored as it is.
                    NetTotal = TotalEarning - DeductionTotal;
                    EachRow["TotalEarning"] = TotalEarning;
                    EachRow["DeductionTotal"] = DeductionTotal;
                    EachRow["NetTotal"] = NetTotal;
                    // Rows are appended in the order of EmployeeIds, one for each employee that
                    // passed the check at 154.
                    EmployeeSalaryDataTable.Rows.Add(EachRow);
                }
            }
            // The DataSet is disposed only after all its tables have been read. The returned table
            // was created on its own rather than inside that DataSet, so it keeps its rows.
            DataSet.Dispose();
            SalaryHeadEarn = null;
            return EmployeeSalaryDataTable;
        }
    }
}

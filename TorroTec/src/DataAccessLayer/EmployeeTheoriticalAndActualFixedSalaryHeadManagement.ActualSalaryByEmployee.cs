/*
 * Builds one month's earning and deduction lines for one employee or a list of employees, and
 * reads FBP proof and arrear figures for that month. The main method fetches one multi-table
 * dataset and walks its tables in a fixed order. For each head it looks up JV details, appends
 * Earning or Deduction objects to two lists, and returns both lists as a tuple. Rows with a
 * display order keep it. Additional earnings, additional deductions, advances and loans are
 * numbered from counters starting at 21, 21, 31 and 41. The three reader methods each open the
 * shared connection, fill from a built query and close the connection in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data.Common;
namespace TorroTec.DataAccessLayer {
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal {
        /// <summary>
        /// Returns earnings as Item1 and deductions as Item2. An EmployeeId above 0 selects one
        /// employee. Otherwise a comma-separated EmployeeIds selects several, and with neither the
        /// where clause is empty. IsFetchForJV forces employer PF and ESI lines into the deductions
        /// even when the company settings leave them out.
        /// </summary>
        public Tuple<List<TorroTec.Models.Earning>, List<TorroTec.Models.Deduction>> GetEmployeeActualSalaryRateDetailsByEmployeeId(int SalaryStructureId, int EmployeeId, DateTime SalaryMonthYear, bool IsFetchForJV = false, string EmployeeIds = "") {
            bool IspopulateEmployerContri = false;
            bool IspopulateEmployerESIContri = false;

            SalaryHeadManagement salaryhead = new SalaryHeadManagement();
            // These company-level switches are read once, before the loops. Further down they
            // decide whether employer PF and ESI are added at all and whether those lines go on
            // the payslip.
            IspopulateEmployerContri = salaryhead.IsIncludeEmployerPF();
            IspopulateEmployerESIContri = salaryhead.IsIncludeEmployerESI();
            DataSet ds = new DataSet();
            string whereclause = "";
            // Only EmployeeIds entries that parse as a long pass the filter, and they are trimmed
            // afterwards. long.TryParse accepts surrounding spaces, so "12, 7,abc" becomes
            // "Employees.EmployeeId in(12,7)". Only numeric entries reach the SQL text that is
            // built here.
            if (EmployeeId > 0)
                whereclause = "Employees.EmployeeId=" + EmployeeId.ToString();
            else if (!string.IsNullOrWhiteSpace(EmployeeIds))
                whereclause = "Employees.EmployeeId in(" + string.Join(",", EmployeeIds.Split(',').Where(id => { long parsedId; return long.TryParse(id, out parsedId); }).Select(id => id.Trim())) + ")";
            else
                whereclause = "";
            DataSet dsFixed = GetFixMasterDataTable(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-dd"));
            DataTable dtEarningMaster = dsFixed.Tables[0];
            DataTable dtDeductionMaster = dsFixed.Tables[1];
            DataTable dtAdditionalEarningMaster = dsFixed.Tables[2];
            DataTable dtAdditionalDeductionMaster = dsFixed.Tables[3];
            // Tables are read by position below, so this method's table order is a contract. Index
            // 4 is actual earnings, 5 the rows added as ActualDeduction, 6 and 7 additional
            // earnings and deductions, 8 advances, 9 loans, 10 the per-employee statutory figures,
            // 13 heads to mark taxable, 14 arrear earnings and 19 gratuity amounts.
            ds = GetEmployeeActualFixedSalaryRateDetailsDataSet(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-dd"), whereclause, true, true);

            List<TorroTec.Models.EmployeeActualFixedSalaryRateDetails> empFixRateDetails = new List<TorroTec.Models.EmployeeActualFixedSalaryRateDetails>();
            List<TorroTec.Models.Earning> listOfEarnings = new List<TorroTec.Models.Earning>();
            List<TorroTec.Models.Deduction> listOfDeductions = new List<TorroTec.Models.Deduction>();
            DataTable dtEmpEarnings = ds.Tables[4];
            DataTable dtEmpEarningsSubmittedFBP = ds.Tables[5];
            DataTable dtEmpEarningsAdditionalEarnings = ds.Tables[6];
            DataTable dtEmpAdditionalDeductions = ds.Tables[7];
            DataTable dtEmpAdvance = ds.Tables[8];
            DataTable dtEmpLoan = ds.Tables[9];
            DataTable dtEmployeeSalaryStructure = ds.Tables[10];
            DataTable dtEmpEarnings_FBP = ds.Tables[13];
            DataTable dtEmployeeArrearEarnings = ds.Tables[14];
            DataTable dtEmployeeArrearDeductions = ds.Tables[15];
            DataTable dtNonTaxableEmpEarningsFBP = ds.Tables[19];
            DataTable dtGrossearning = ds.Tables[20];
            // The full salary head list is used further down only to find the print names of the
            // statutory heads by exact SalaryHeadName.
            DataTable dtSalaryHeads = salaryhead.GetAllSalaryHeads();

            // Each actual-earning row becomes one ActualEarning. JVManagement is created and
            // queried by salary head id once per row, and its code and name are copied onto the
            // earning.
            foreach (DataRow dr in dtEmpEarnings.Rows) {
                bool isTaxable = false;
                string salaryheadid = dr["SalaryHeadId"].ToString();
                JVManagement jvm = new JVManagement();
                TorroTec.Models.JV jv = jvm.GetJVDetailsBySalaryHeadId(Convert.ToInt32(salaryheadid));
                // A head that also appears in table 13 is flagged IsPayFBPTaxable and its name
                // gets a "Taxable " prefix. For example, head "Fuel" becomes "Taxable Fuel", while
                // PrintEarningName keeps the plain "Fuel".
                if (dtEmpEarnings_FBP.Rows.Count > 0) {
                    DataRow dr1 = dtEmpEarnings_FBP.Select("SalaryHeadId=" + dr["SalaryHeadId"]?.ToString()).FirstOrDefault();
                    if (dr1 != null) {
                        isTaxable = true;
                    }
                }
                string earningName = Convert.ToString(dr["SalaryHeadName"]);
                string PrintearningName = Convert.ToString(dr["SalaryHeadPrintName"]);
                if (isTaxable)
                    earningName = "Taxable " + earningName;
                // Null handling for the flag and order columns: null pay/paid flags and
                // IsShowInGrossRate become true, a null IsAllowNegativeValue becomes false, a null
                // ModeOfPayment becomes "BankTransfer" and a null DisplayOrderId becomes 0.
                listOfEarnings.Add(new TorroTec.Models.Earning {
                    JVCode = jv.JVCode,
                    JVName = jv.JVName,
                    EarningType = "ActualEarning",
                    DisplayOrderId = dr["DisplayOrderId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["DisplayOrderId"]),
                    EarningId = Convert.ToInt32(dr["SalaryHeadId"]),
                    EarningName = earningName,
                    PrintEarningName = PrintearningName,
                    EarningAmount = Convert.ToDecimal(dr["SalaryHeadAmount"]),
                    DepartmentSName = Convert.ToString(dr["DepartmentSName"]),
                    IsPayInSalaryPayslip = dr["IsPayInSalaryPayslip"] == DBNull.Value || Convert.ToBoolean(dr["IsPayInSalaryPayslip"]),
                    IsPayInReimbrusmentPayslip = dr["IsPayInReimbrusmentPayslip"] == DBNull.Value || Convert.ToBoolean(dr["IsPayInReimbrusmentPayslip"]),
                    IsPayFBPTaxable = isTaxable,
                    IsPaidInSalary = dr["IsPaidInSalary"] == DBNull.Value || Convert.ToBoolean(dr["IsPaidInSalary"]),
                    ModeOfPayment = dr["ModeOfPayment"] == DBNull.Value ? "BankTransfer" : Convert.ToString(dr["ModeOfPayment"]),
                    IsShowInGrossRate = dr["IsShowInGrossRate"] == DBNull.Value || Convert.ToBoolean(dr["IsShowInGrossRate"]),
                    IsAllowNegativeValue = dr["IsAllowNegativeValue"] != DBNull.Value && Convert.ToBoolean(dr["IsAllowNegativeValue"])
                });
            }
            // Arrear earnings are typed FBPEarning and take their amount from
            // SubmittedProffAmount. A row is kept only if a payslip flag is set, and this gate
            // treats a null flag as false. The properties stored on the Earning treat null as
            // true. So a row with a null salary flag and a true reimbursement flag is kept with
            // both properties true.
            foreach (DataRow dr in dtEmployeeArrearEarnings.Rows) {
                bool IsPayInSalaryPayslip = dr["IsPayInSalaryPayslip"] != DBNull.Value && Convert.ToBoolean(dr["IsPayInSalaryPayslip"]);
                bool IsPayInReimbrusmentPayslip = dr["IsPayInReimbrusmentPayslip"] != DBNull.Value && Convert.ToBoolean(dr["IsPayInReimbrusmentPayslip"]);
                string earningName = Convert.ToString(dr["SalaryHeadName"]);
                string salaryheadid = Convert.ToString(dr["SalaryHeadId"]);
                string PrintearningName = Convert.ToString(dr["SalaryHeadPrintName"]);
                JVManagement jvm = new JVManagement();
                TorroTec.Models.JV jv = jvm.GetJVDetailsBySalaryHeadId(Convert.ToInt32(salaryheadid));
                if (IsPayInSalaryPayslip | IsPayInReimbrusmentPayslip) {
                    listOfEarnings.Add(new TorroTec.Models.Earning {
                        JVCode = jv.JVCode,
                        JVName = jv.JVName,
                        EarningType = "FBPEarning",
                        DisplayOrderId = dr["DisplayOrderId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["DisplayOrderId"]),
                        EarningId = Convert.ToInt32(dr["SalaryHeadId"]),
                        EarningName = earningName,
                        PrintEarningName = PrintearningName,
                        EarningAmount = Convert.ToDecimal(dr["SubmittedProffAmount"]),
                        DepartmentSName = Convert.ToString(dr["DepartmentSName"]),
                        IsPayInSalaryPayslip = dr["IsPayInSalaryPayslip"] == DBNull.Value || Convert.ToBoolean(dr["IsPayInSalaryPayslip"]),
                        IsFBP = dr["IsFBP"] != DBNull.Value && Convert.ToBoolean(dr["IsFBP"]),
                        IsPayRemainingAmountTaxableAtEnd = dr["IsPayRemainingAmountTaxableAtEnd"] != DBNull.Value && Convert.ToBoolean(dr["IsPayRemainingAmountTaxableAtEnd"]),
                        IsPayInReimbrusmentPayslip = dr["IsPayInReimbrusmentPayslip"] == DBNull.Value || Convert.ToBoolean(dr["IsPayInReimbrusmentPayslip"]),
                        IsPayFBPTaxable = false,
                        IsPaidInSalary = dr["IsPaidInSalary"] == DBNull.Value || Convert.ToBoolean(dr["IsPaidInSalary"]),
                        ModeOfPayment = dr["ModeOfPayment"] == DBNull.Value ? "BankTransfer" : Convert.ToString(dr["ModeOfPayment"]),
                        IsAllowNegativeValue = dr["IsAllowNegativeValue"] != DBNull.Value && Convert.ToBoolean(dr["IsAllowNegativeValue"])
                    });
                }
            }
            // Rows of table 5 go into the deductions list, not the earnings list, typed
            // ActualDeduction. Their amount comes from SalaryHeadAmount, and a null
            // IsShowInTotalDeduction counts as true.
            foreach (DataRow dr in dtEmpEarningsSubmittedFBP.Rows) {
                JVManagement jvm = new JVManagement();
                TorroTec.Models.JV jv = jvm.GetJVDetailsBySalaryHeadId(Convert.ToInt32(Convert.ToInt32(dr["SalaryHeadId"])));
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jv.JVCode,
                    JVName = jv.JVName,
                    DeductionType = "ActualDeduction",
                    DeductionId = Convert.ToInt32(dr["SalaryHeadId"]),
                    DisplayOrderId = dr["DisplayOrderId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["DisplayOrderId"]),
                    DeductionName = Convert.ToString(dr["SalaryHeadName"]),
                    DepartmentSName = Convert.ToString(dr["DepartmentSName"]),
                    PrintDeductionName = Convert.ToString(dr["SalaryHeadPrintName"]),
                    IsPayInSalaryPayslip = dr["IsPayInSalaryPayslip"] == DBNull.Value || Convert.ToBoolean(dr["IsPayInSalaryPayslip"]),
                    DeductionAmount = Convert.ToDecimal(dr["SalaryHeadAmount"]),
                    IsShowInTotalDeduction = dr["IsShowInTotalDeduction"] == DBNull.Value || Convert.ToBoolean(dr["IsShowInTotalDeduction"])
                });
            }
            // Additional earnings take no display order from the row. They are numbered from 21 in
            // row order, so three rows get 21, 22 and 23. IsPayInSalaryPayslip is filled from the
            // IsPaidInSalary column, and the JV is looked up by additional-earning id instead of
            // salary head id.
            int defaultSequence = 20;
            foreach (DataRow dr in dtEmpEarningsAdditionalEarnings.Rows) {
                defaultSequence++;
                JVManagement jvm = new JVManagement();
                TorroTec.Models.JV jv = jvm.GetJVDetailsByAdditionalEarningId(Convert.ToInt32(Convert.ToInt32(dr["AdditionalEarningId"])));
                listOfEarnings.Add(new TorroTec.Models.Earning {
                    JVCode = jv.JVCode,
                    JVName = jv.JVName,
                    IsShowInOtherExpense = jv.IsShowInOtherExpense,
                    EarningType = "AdditionalEarning",
                    EarningId = Convert.ToInt32(dr["AdditionalEarningId"]),
                    EarningName = Convert.ToString(dr["AdditionalEarningName"]),
                    DepartmentSName = Convert.ToString(dr["DepartmentSName"]),
                    EarningAmount = Convert.ToDecimal(dr["Amount"]),
                    PrintEarningName = Convert.ToString(dr["AdditionalEarningName"]),
                    IsPaidInSalary = dr["IsPaidInSalary"] == DBNull.Value || Convert.ToBoolean(dr["IsPaidInSalary"]),
                    ModeOfPayment = dr["ModeOfPayment"] == DBNull.Value ? "BankTransfer" : Convert.ToString(dr["ModeOfPayment"]),
                    IsPayInSalaryPayslip = dr["IsPaidInSalary"] == DBNull.Value || Convert.ToBoolean(dr["IsPaidInSalary"]),
                    DisplayOrderId = defaultSequence
                });

            }
            // Each gratuity row adds an earning under the company's configured gratuity head. The
            // amount comes from the row, and the print name, payment flags and display order come
            // from that head's record. The company details and head name are fetched again for
            // every row. When the configured id is 0 or below, the rows add nothing. These
            // earnings carry empty JV and department values.
            foreach (DataRow dr in dtNonTaxableEmpEarningsFBP.Rows) {
                MasterCompanyManagement masteCompMgmt = new MasterCompanyManagement();
                int GratuitySalaryHeadSalaryHeadId = masteCompMgmt.GetMasterCompanyDetails().GratuitySalaryHeadId;
                string salaryHeadName = salaryhead.GetSalaryHeadNameBySalaryHeadId(GratuitySalaryHeadSalaryHeadId);
                if (GratuitySalaryHeadSalaryHeadId > 0) {
                    TorroTec.Models.SalaryHead salaryHeadDetails = salaryhead.GetSalaryHeadDetails(GratuitySalaryHeadSalaryHeadId);
                    listOfEarnings.Add(new TorroTec.Models.Earning {
                        JVCode = "",
                        JVName = "",
                        IsShowInOtherExpense = false,
                        EarningType = "AdditionalEarning",
                        EarningId = GratuitySalaryHeadSalaryHeadId,
                        EarningName = salaryHeadName,
                        DepartmentSName = "",
                        EarningAmount = Convert.ToDecimal(dr["SalaryHeadAmount"]),
                        PrintEarningName = salaryHeadDetails.SalaryHeadPrintName,
                        IsPaidInSalary = salaryHeadDetails.IsPaidInSalary,
                        ModeOfPayment = salaryHeadDetails.ModeOfPayment,
                        IsPayInSalaryPayslip = salaryHeadDetails.IsPayInSalaryPayslip,
                        DisplayOrderId = salaryHeadDetails.DisplayOrderId
                    });

                }

            }
            // The counter restarts for each group: additional deductions get 21 upward, advances
            // 31 upward and loans 41 upward. A group with more than ten rows reaches the next
            // group's range, so an eleventh additional deduction gets 31, like the first advance.
            defaultSequence = 20;
            // Additional deductions are always put on the payslip and counted in the total
            // deduction. They use their name as the print name, and their JV comes from the
            // additional-deduction id.
            foreach (DataRow dr in dtEmpAdditionalDeductions.Rows) {
                JVManagement jvm = new JVManagement();
                TorroTec.Models.JV jv = jvm.GetJVDetailsByAdditionalDeductionId(Convert.ToInt32(Convert.ToInt32(dr["AdditionalDeductionId"])));

                defaultSequence++;
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jv.JVCode,
                    JVName = jv.JVName,
                    DeductionType = "AdditionalDeduction",
                    DeductionId = Convert.ToInt32(dr["AdditionalDeductionId"]),
                    DeductionName = Convert.ToString(dr["AdditionalDeductionName"]),
                    PrintDeductionName = Convert.ToString(dr["AdditionalDeductionName"]),
                    DepartmentSName = Convert.ToString(dr["DepartmentSName"]),
                    DeductionAmount = Convert.ToDecimal(dr["Amount"]),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true,
                    DisplayOrderId = defaultSequence
                });
            }
            defaultSequence = 30;
            // Each advance deducts this month's AmountRecovered, with JV details looked up by
            // advance id.
            foreach (DataRow dr in dtEmpAdvance.Rows) {
                defaultSequence++;
                JVManagement jvm = new JVManagement();
                TorroTec.Models.JV jv = jvm.GetJVDetailsByAdvanceId(Convert.ToInt32(Convert.ToInt32(dr["AdvanceId"])));
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jv.JVCode,
                    JVName = jv.JVName,
                    DeductionType = "EmployeeAdvance",
                    DeductionId = Convert.ToInt32(dr["AdvanceId"]),
                    DeductionName = Convert.ToString(dr["AdvanceName"]),
                    PrintDeductionName = Convert.ToString(dr["AdvanceName"]),
                    DepartmentSName = Convert.ToString(dr["DepartmentSName"]),
                    DeductionAmount = Convert.ToDecimal(dr["AmountRecovered"]),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true,
                    DisplayOrderId = defaultSequence
                });
            }


            defaultSequence = 40;
            // Loans get no JV lookup and no department. Their JVCode, JVName and DepartmentSName
            // stay at whatever the Deduction model defaults to.
            foreach (DataRow dr in dtEmpLoan.Rows) {
                defaultSequence++;
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    DeductionType = "EmployeeLoan",
                    DeductionId = Convert.ToInt32(dr["LoanId"]),
                    DeductionName = Convert.ToString(dr["LoanName"]),
                    PrintDeductionName = Convert.ToString(dr["LoanName"]),
                    DeductionAmount = Convert.ToDecimal(dr["AmountRecovered"]),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true,
                    DisplayOrderId = defaultSequence
                });
            }
            // With a positive EmployeeId, only that employee's statutory row is used. With
            // EmployeeId 0, the empty filter replaces the first selection and every row of table
            // 10 is used.
            DataRow[] drSelectedEmp = dtEmployeeSalaryStructure.Select("EmployeeId=" + EmployeeId.ToString());
            if (EmployeeId == 0)
                drSelectedEmp = dtEmployeeSalaryStructure.Select("");
            // Each selected row adds one set of statutory deductions, all tagged with that row's
            // department. The set is employee PF, PT, ESI, voluntary PF and TDS, then employer PF
            // and ESI when enabled, and employee LWF. The fixed ids passed to the JV lookups match
            // the DeductionId values set below.
            foreach (DataRow dr in drSelectedEmp) {
                double pf = 0;
                double esi = 0;
                double employerESICountribution = 0;
                double EmployerpfAmount = 0;
                JVManagement jvm = new JVManagement();
                // JV details for the fixed statutory heads are fetched again for every selected
                // row.
                TorroTec.Models.JV jvPF = jvm.GetJVDetailsBySalaryHeadId(4);
                TorroTec.Models.JV jvEmployerPF = jvm.GetJVDetailsBySalaryHeadId(9);
                TorroTec.Models.JV jvESI = jvm.GetJVDetailsBySalaryHeadId(6);
                TorroTec.Models.JV jvEmployerESI = jvm.GetJVDetailsBySalaryHeadId(10);
                TorroTec.Models.JV jvTDS = jvm.GetJVDetailsBySalaryHeadId(8);
                TorroTec.Models.JV jvPT = jvm.GetJVDetailsBySalaryHeadId(5);
                TorroTec.Models.JV jvVolPF = jvm.GetJVDetailsBySalaryHeadId(7);
                TorroTec.Models.JV jvEmployerEmployerLwf = jvm.GetJVDetailsBySalaryHeadId(17);
                TorroTec.Models.JV jvEmployeeLwf = jvm.GetJVDetailsBySalaryHeadId(16);

                // Employee PF adds the supplementary amount, which passes through Convert.ToInt32.
                // That rounds it to a whole number with halves going to even, so 1800 plus a
                // supplementary 12.5 gives 1812.
                pf = dr["PF_EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToDouble(dr["PF_EmployeePFAmount"]);
                pf += (dr["SupplementaryEmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["SupplementaryEmployeePFAmount"]));
                // For ESI the base amount is rounded to an integer and the supplementary part is
                // kept unrounded, the reverse of PF. For example, a base of 67.5 becomes 68, and
                // adding 3.25 gives 71.25.
                esi = dr["EmployeeESIAmount"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EmployeeESIAmount"]);
                esi += dr["SupplementaryEmployeeESIAmount"] == DBNull.Value ? 0 : Convert.ToDouble(dr["SupplementaryEmployeeESIAmount"]);
                // Employer ESI adds two Int64 conversions. Only the supplementary column has a
                // DBNull check, so EmployerESIAmount must hold a value or Convert throws.
                employerESICountribution = (Convert.ToInt64(dr["EmployerESIAmount"])) + (Convert.ToInt64(dr["SupplementaryEmployerESIAmount"] == DBNull.Value ? 0 : dr["SupplementaryEmployerESIAmount"]));
                // Employer PF adds the EPF/EPS difference contribution, rounded to an integer:
                // 1250 plus 550 gives 1800.
                EmployerpfAmount = dr["PF_EmployeerPFAmount"] == DBNull.Value ? 0 : Convert.ToDouble(dr["PF_EmployeerPFAmount"]);
                EmployerpfAmount = EmployerpfAmount + (dr["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToInt32(dr["EPF_EPS_DiffContri"]));
                decimal tds = 0;
                // TDS is the tax deducted for the month plus any one-time tax, so 4000 plus 1500
                // gives 5500.
                tds = (dr["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["TotalTaxDeducted"]));
                tds += (dr["OneTimeTax"] == DBNull.Value ? 0 : (Convert.ToDecimal(dr["OneTimeTax"])));
                string deptsname = dr["DepartmentSName"].ToString();
                // Print names come from the salary head list by exact SalaryHeadName. When a name
                // is not found, the literal default set below is kept. These lookups are repeated
                // for every selected row.
                DataRow drPT = dtSalaryHeads.Select("SalaryHeadName='PT'").FirstOrDefault();
                DataRow drESI = dtSalaryHeads.Select("SalaryHeadName='ESI'").FirstOrDefault();
                DataRow drVPB = dtSalaryHeads.Select("SalaryHeadName='Vol PF'").FirstOrDefault();
                DataRow drTDS = dtSalaryHeads.Select("SalaryHeadName='TDS'").FirstOrDefault();
                DataRow drEmployeeLWF = dtSalaryHeads.Select("SalaryHeadName='EmployeeLWF'").FirstOrDefault();
                DataRow drEmployeePF = dtSalaryHeads.Select("SalaryHeadName='EmployeePF'").FirstOrDefault();
                DataRow drEmployerPF = dtSalaryHeads.Select("SalaryHeadName='EmployerPF'").FirstOrDefault();
                string ptSalaryheadname = "PT";
                if (drPT != null)
                    ptSalaryheadname = drPT["SalaryHeadPrintName"].ToString();
                string esiSalaryheadname = "ESI";
                if (drESI != null)
                    esiSalaryheadname = drESI["SalaryHeadPrintName"].ToString();
                string vbpSalaryheadname = "VOL PF";
                if (drVPB != null)
                    vbpSalaryheadname = drVPB["SalaryHeadPrintName"].ToString();
                string tdsSalaryheadname = "TDS";
                if (drTDS != null)
                    tdsSalaryheadname = drTDS["SalaryHeadPrintName"].ToString();
                string empLWFnameSalaryheadname = "EmployeeLWF";
                if (drEmployeeLWF != null)
                    empLWFnameSalaryheadname = drEmployeeLWF["SalaryHeadPrintName"].ToString();
                string pfnameSalaryheadname = "EmployeePF";
                if (drEmployeePF != null)
                    pfnameSalaryheadname = drEmployeePF["SalaryHeadPrintName"].ToString();
                string emppfnameSalaryheadname = "EmployerPF";
                if (drEmployerPF != null)
                    emppfnameSalaryheadname = drEmployerPF["SalaryHeadPrintName"].ToString();

                // The EmployeePF entry sets no DeductionType and no DisplayOrderId, so both keep
                // the model's defaults.
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jvPF.JVCode,
                    DepartmentSName = deptsname,
                    JVName = jvPF.JVName,
                    DeductionId = 4,
                    DeductionName = "EmployeePF",
                    PrintDeductionName = pfnameSalaryheadname,
                    DeductionAmount = Convert.ToDecimal(pf),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true
                });
                // PT, voluntary PF and LWF read their amounts straight from the row and use 0 when
                // the column is null.
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jvPT.JVCode,
                    DepartmentSName = deptsname,
                    JVName = jvPT.JVName,
                    DeductionType = "PT",
                    DeductionId = 5,
                    DeductionName = "PT",
                    PrintDeductionName = ptSalaryheadname,
                    DeductionAmount = dr["PTAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PTAmount"]),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true
                });
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jvESI.JVCode,
                    DepartmentSName = deptsname,
                    JVName = jvESI.JVName,
                    DeductionType = "ESI",
                    DeductionId = 6,
                    DeductionName = "ESI",
                    PrintDeductionName = esiSalaryheadname,
                    DeductionAmount = Convert.ToDecimal(esi),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true
                });
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jvVolPF.JVCode,
                    DepartmentSName = deptsname,
                    JVName = jvVolPF.JVName,
                    DeductionType = "VolPF",
                    DeductionId = 7,
                    DeductionName = "Vol PF",
                    PrintDeductionName = vbpSalaryheadname,
                    DeductionAmount = dr["PF_EmployeeVolPFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PF_EmployeeVolPFAmount"]),
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true
                });
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jvTDS.JVCode,
                    DepartmentSName = deptsname,
                    JVName = jvTDS.JVName,
                    DeductionType = "TDS",
                    DeductionId = 8,
                    DeductionName = "TDS",
                    PrintDeductionName = tdsSalaryheadname,
                    DeductionAmount = tds,
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true
                });
                // Employer PF is added when the company setting includes it or when the caller is
                // building JV data. IsPayInSalaryPayslip follows only the setting, so a JV-only
                // fetch carries the line without putting it on the payslip.
                if (IspopulateEmployerContri || IsFetchForJV) {
                    listOfDeductions.Add(new TorroTec.Models.Deduction {
                        JVCode = jvEmployerPF.JVCode,
                        JVName = jvEmployerPF.JVName,
                        DeductionType = "EmployerPF",
                        DeductionId = 9,
                        DeductionName = "Employer PF",
                        PrintDeductionName = emppfnameSalaryheadname,
                        DeductionAmount = Convert.ToDecimal(EmployerpfAmount),
                        IsPayInSalaryPayslip = IspopulateEmployerContri,
                        IsShowInTotalDeduction = true,
                        DepartmentSName = deptsname
                    });
                }
                // Employer ESI follows the same rule, and its print name reuses the employee ESI
                // print name.
                if (IspopulateEmployerESIContri || IsFetchForJV) {
                    listOfDeductions.Add(new TorroTec.Models.Deduction {
                        JVCode = jvEmployerESI.JVCode,
                        JVName = jvEmployerESI.JVName,
                        DeductionType = "EmployerESI",
                        DeductionId = 10,
                        DeductionName = "Employer ESI",
                        PrintDeductionName = esiSalaryheadname,
                        DeductionAmount = Convert.ToDecimal(employerESICountribution),
                        IsPayInSalaryPayslip = IspopulateEmployerESIContri,
                        IsShowInTotalDeduction = true,
                        DepartmentSName = deptsname
                    });
                }
                listOfDeductions.Add(new TorroTec.Models.Deduction {
                    JVCode = jvEmployeeLwf.JVCode,
                    JVName = jvEmployeeLwf.JVName,
                    DepartmentSName = deptsname,
                    DeductionType = "EmployeeLWF",
                    DeductionId = 16,
                    DeductionName = "EmployeeLWF",
                    PrintDeductionName = empLWFnameSalaryheadname,
                    IsPayInSalaryPayslip = true,
                    IsShowInTotalDeduction = true,
                    DeductionAmount = dr["LWFEmployeeContri"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["LWFEmployeeContri"]),
                });
            }
            // Neither list is sorted here; items appear in the order the groups above were
            // processed.
            Tuple<List<TorroTec.Models.Earning>, List<TorroTec.Models.Deduction>> earning_deduction = new Tuple<List<TorroTec.Models.Earning>, List<TorroTec.Models.Deduction>>(listOfEarnings, listOfDeductions);
            return earning_deduction;

        }

        /// <summary>
        /// Returns the approved FBP proofs for one employee and paid month. Each proof is joined to
        /// its salary head for the head name and the two payslip flags.
        /// </summary>
        public List<TorroTec.Models.EmployeeFBPRecordDetails> GetEmployeeFBPRecordDetails(DateTime PaidInMonth, int EmployeeId) {
            DataSet dsFBPPAidRecordDetails = new DataSet();
            List<TorroTec.Models.EmployeeFBPRecordDetails> FBPRecordDetails = new List<TorroTec.Models.EmployeeFBPRecordDetails>();
            try {
                OpenConnection();
                // The query is written against the submission table, and Replace then swaps every
                // occurrence of that table name for PRoll_FBPMonthlyPaidProofDetails before it
                // runs. The date is formatted yyyy-MM-dd and wrapped in # as a date literal.
                string sql = @"SELECT     PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId, EmployeeId,SubmittedProffAmount, IsApproved,PaidInMonth, SalaryHeadName,IsPayInReimbrusmentPayslip,IsPayInSalaryPayslip " +
                     "  FROM  PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN " +
                      " PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                        " where PaidInMonth=#" + PaidInMonth.ToString("yyyy-MM-dd") + "# and   EmployeeId=" + EmployeeId.ToString() + " and IsApproved=1";
                SmartOfficePayroll_FillDataset(sql.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", dsFBPPAidRecordDetails, "");
                // CommonFunction.ConvertDataTable maps the first result table onto the model list.
                FBPRecordDetails = CommonFunction.ConvertDataTable<TorroTec.Models.EmployeeFBPRecordDetails>(dsFBPPAidRecordDetails.Tables[0]);
            } finally {
                dsFBPPAidRecordDetails.Dispose();
                CloseConnection();
            }
            return FBPRecordDetails;
        }

        /// <summary>
        /// Reads ArrearPartialDays for one employee and payroll month as a decimal. The id arrives
        /// as a string. If it does not parse, parsedEmployeeId stays 0 and the query looks up
        /// employee 0.
        /// </summary>
        public decimal GetEmployeeArrearDays(DateTime PayrollMonth, string EmployeeId) {
            decimal EmpArrearDays = 0;
            try {
                OpenConnection();
                long parsedEmployeeId;
                long.TryParse(EmployeeId, out parsedEmployeeId);
                string sql = @"select ArrearPartialDays from proll_EmployeeArrear   " +
                             " where PayrollMonth=#" + PayrollMonth.ToString("yyyy-MM-dd") + "# and   EmployeeId=" + parsedEmployeeId.ToString();
                EmpArrearDays = SmartOfficePayroll_ExecuteScalarDecimal(sql, "");

            } finally {
                CloseConnection();
            }

            return EmpArrearDays;
        }

        /// <summary>
        /// Works like GetEmployeeFBPRecordDetails, without IsApproved in the selected columns, and
        /// also adds the month's actual earning heads marked IsFBP. Paid proofs and earned FBP
        /// amounts come back in one list.
        /// </summary>
        public List<TorroTec.Models.EmployeeFBPRecordDetails> GetEmployeeFBPRecordDetailsWithEarned(DateTime PaidInMonth, int EmployeeId) {
            DataTable dtPaidRecordDetails = new DataTable();
            List<TorroTec.Models.EmployeeFBPRecordDetails> FBPRecordDetails = new List<TorroTec.Models.EmployeeFBPRecordDetails>();
            DataTable dtPaidRecordDetailsEmpEarned = new DataTable();
            try {
                OpenConnection();
                string sql = @"SELECT     PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId, EmployeeId,SubmittedProffAmount,PaidInMonth, SalaryHeadName,IsPayInReimbrusmentPayslip,IsPayInSalaryPayslip " +
                     "  FROM  PRoll_FBPEmployeeProfSubmissionDetails INNER JOIN " +
                      " PRoll_SalaryHeads ON PRoll_FBPEmployeeProfSubmissionDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                        " where PaidInMonth=#" + PaidInMonth.ToString("yyyy-MM-dd") + "# and   EmployeeId=" + EmployeeId.ToString() + " and IsApproved=1";
                SmartOfficePayroll_FillDataTable(sql.Replace("PRoll_FBPEmployeeProfSubmissionDetails", "PRoll_FBPMonthlyPaidProofDetails"), "", dtPaidRecordDetails, "");

                // Columns are aliased to the proof query's names: SalaryHeadAmount as
                // SubmittedProffAmount and SalaryMonthYear as PaidInMonth. This lets the two
                // tables line up by column name.
                sql = @"SELECT     PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId, EmployeeId, SalaryHeadAmount as SubmittedProffAmount,SalaryMonthYear as PaidInMonth, SalaryHeadName,IsPayInReimbrusmentPayslip,IsPayInSalaryPayslip " +
                     "  FROM  PRoll_EmployeeActualEarningSalaryHeads INNER JOIN " +
                      " PRoll_SalaryHeads ON PRoll_EmployeeActualEarningSalaryHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId " +
                        " where SalaryMonthYear=#" + PaidInMonth.ToString("yyyy-MM-dd") + "# and IsFBP=1 and   EmployeeId=" + EmployeeId.ToString();
                SmartOfficePayroll_FillDataTable(sql, "", dtPaidRecordDetailsEmpEarned, "");
                // Merge adds the earned rows into the proof table, matching columns by name,
                // before the combined table is converted to the model list.
                dtPaidRecordDetails.Merge(dtPaidRecordDetailsEmpEarned);
                FBPRecordDetails = CommonFunction.ConvertDataTable<TorroTec.Models.EmployeeFBPRecordDetails>(dtPaidRecordDetails);
            } finally {
                // Both tables are disposed and the connection closed in the finally block, whether
                // or not either query or the merge throws.
                dtPaidRecordDetails.Dispose();
                dtPaidRecordDetailsEmpEarned.Dispose();
                CloseConnection();
            }
            return FBPRecordDetails;
        }
    }
}

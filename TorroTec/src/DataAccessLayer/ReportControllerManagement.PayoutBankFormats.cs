/*
 * Turns payroll query results into report tables and export text for PF filings and salary
 * payouts. Each public method takes DataTables that are already loaded, either by position in a
 * DataSet or, for the bank layouts, through RepotManagement. It walks the employee rows and joins
 * each one to related rows with DataTable.Select on EmployeeId. It then fills a typed Payroll
 * table or plain DataTables and returns them in a list or as text. Month strings are parsed and
 * rewritten as yyyy-MM-dd before use, so any text Convert.ToDateTime accepts under the current
 * culture works as input; employee, company, department and salary-structure details come from the
 * management classes, one lookup per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using TorroTec.Models;
using TorroTec.DataAccessLayer;




namespace TorroTec.DataAccessLayer
{
   public partial class ReportControllerManagement : DatabaseGlobal
    {    


        /// <summary> New UAN CSV Format </summary>
        public StringBuilder PFSupplementryChallanReport_Click(DataSet objDataSet, string drp_PFGroup, string drpSalaryMonth, bool IsCSVFile)
        {
            // Builds the arrear ECR text for the salary month, one line per employee that has
            // arrear rows. Table 0 holds employees, table 1 arrear rows, and table 2
            // company-to-PF-group mappings. The first employee that fails validation ends the run:
            // the builder then holds only "Error-" plus that employee's message and no header, so
            // a caller can tell a failure by that prefix.
            drpSalaryMonth = Convert.ToDateTime(drpSalaryMonth).ToString("yyyy-MM-dd");
            DataTable dt_Employee = objDataSet.Tables[0];
            DataTable dt_Arear = objDataSet.Tables[1];
            DataTable dt_EmployeeCompanyMapping = objDataSet.Tables[2];
            StringBuilder csvcontent = new StringBuilder();
            string MessageErrorPFGroup = "";
            // Used only to spot employees who joined in the salary month itself, because only they
            // get the joining-date checks below.
            DateTime Currentdate = Convert.ToDateTime(drpSalaryMonth);

            // Collects rows that passed validation. Text is written from it only after every
            // employee has been checked, so an error found late never leaves partial output in the
            // builder.
            Payroll.PFChallanReportDataTable objPFChallanReportDT = new Payroll.PFChallanReportDataTable();

           

            foreach (DataRow drCurrent in dt_Employee.Rows)  /// Peramnent Employee
            {
                // A PF group of "0" means no group filter. Otherwise an employee is kept only when
                // table 2 has a row pairing the employee's CompanyId with that group.
                // Convert.ToInt16 throws OverflowException for values outside the short range.
                if (Convert.ToInt16(drp_PFGroup) != 0)
                {
                    int CompanyId = Convert.ToInt16(drCurrent["CompanyId"]);
                    int PFGroupId = Convert.ToInt16(drp_PFGroup);
                    DataRow drCompanyMapping = dt_EmployeeCompanyMapping.Select("CompanyId=" + CompanyId + " and PFGroupId=" + PFGroupId).FirstOrDefault();
                    if (drCompanyMapping == null)
                        continue;
                }

             
                    Payroll.PFChallanReportRow objPFChallanReportRow = objPFChallanReportDT.NewPFChallanReportRow();


                    string PFNo = drCurrent["PFNo"].ToString();

                    string[] strPFNo = null;

                    // The PF number is split on the first kind of separator found, in the order
                    // backslash, slash, dash, and the last segment becomes MemberID. For
                    // "AB/123/456" that is "456". A number with no separator passes through
                    // Split('-') whole, and an empty PFNo yields "".
                    if (PFNo.Contains("\\")) strPFNo = PFNo.Split('\\');
                    else if (PFNo.Contains("/")) strPFNo = PFNo.Split('/');
                    else strPFNo = PFNo.Split('-');

                    string strUANNo = drCurrent["UANNo"].ToString();

                    string strUANNo1 = strUANNo;

                    string EmpCode = drCurrent["EmployeeCode"].ToString();


                    objPFChallanReportRow.MemberID = strPFNo[strPFNo.Length - 1];
                    objPFChallanReportRow.UANNo = strUANNo;
                    objPFChallanReportRow.MemberName = drCurrent["EmployeeName"].ToString();


                    bool checkifSpecialchar = false;

                    // The name is checked here, but its message is only added when a UAN is
                    // present. A blank UAN produces its own message instead, so that employee's
                    // name check is not reported.
                    checkifSpecialchar = ContainsSpecialChars(objPFChallanReportRow.MemberName);

                    if (strUANNo1.Trim() == "")
                        MessageErrorPFGroup = MessageErrorPFGroup + "UAN Number is not available for EmployeeCode-" + EmpCode + "." + Environment.NewLine;
                    else
                    {
                        if (checkifSpecialchar)
                            MessageErrorPFGroup = MessageErrorPFGroup + "Name should not contains Special Character for EmployeeCode-" + EmpCode + "." + Environment.NewLine;

                    }


                    // Returns at the first failing employee, before any header or data line has
                    // been appended, so the output names only that one employee.
                    if (!string.IsNullOrWhiteSpace(MessageErrorPFGroup))
                    {
                        csvcontent.AppendLine("Error-" + MessageErrorPFGroup);
                        return csvcontent;
                    }

                    string empolyeeId = drCurrent["EmployeeId"].ToString();
                    // DOB and DOJ must hold dates, because Convert.ToDateTime throws
                    // InvalidCastException on DBNull. DOR falls back to DateTime.MinValue when it
                    // is null.
                    DateTime DOB = Convert.ToDateTime(drCurrent["DOB"]);
                    DateTime DOJ = Convert.ToDateTime(drCurrent["DOJ"]);
                    DateTime DOR = drCurrent["DOR"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(drCurrent["DOR"]);
                    string strStatus = drCurrent["Status"].ToString();


                    // Only employees with Status exactly "Working" whose DOJ month and year match
                    // the salary month get joining details and the extra checks. All other
                    // employees leave those columns unset.
                    if (strStatus == "Working" && DOJ.Month == Currentdate.Month && DOJ.Year == Currentdate.Year)
                    {


                        // A null DateOfJoiningPF becomes "", and the fallback below then replaces
                        // it with DOJ.
                        objPFChallanReportRow.DateOfJoiningEPF = drCurrent["DateOfJoiningPF"] == DBNull.Value ? "" : Convert.ToDateTime(drCurrent["DateOfJoiningPF"]).ToShortDateString();

                        // Any gender value other than exactly "Male", including a blank one, is
                        // written as "F".
                        objPFChallanReportRow.Gender = Convert.ToString(drCurrent["Gender"]) == "Male" ? "M" : "F";


                        // Men get FatherName with relation "F"; everyone else gets HusbandName
                        // with relation "S".
                        objPFChallanReportRow.FatherHusbandName = objPFChallanReportRow.Gender == "M" ? Convert.ToString(drCurrent["FatherName"]) : Convert.ToString(drCurrent["HusbandName"]);
                        objPFChallanReportRow.RelationWithMember = objPFChallanReportRow.Gender == "M" ? "F" : "S";


                        objPFChallanReportRow.DOB = Convert.ToDateTime(drCurrent["DOB"]).ToString("dd/MM/yyyy");


                        checkifSpecialchar = false;
                        checkifSpecialchar = ContainsSpecialChars(objPFChallanReportRow.FatherHusbandName);

                        // The EPF joining date round-trips through ToShortDateString and
                        // Convert.ToDateTime, both under the current culture. An empty value, or
                        // one that parses to DateTime.MinValue, falls back to DOJ.
                        if (objPFChallanReportRow.DateOfJoiningEPF == "")
                            objPFChallanReportRow.DateOfJoiningEPF = DOJ.ToShortDateString();
                        else if (Convert.ToDateTime(objPFChallanReportRow.DateOfJoiningEPF) == DateTime.MinValue)
                            objPFChallanReportRow.DateOfJoiningEPF = DOJ.ToShortDateString();

                        // The EPS joining date is taken from the EPF date after the fallback has
                        // been applied.
                        objPFChallanReportRow.DateOfJoiningEPS = objPFChallanReportRow.DateOfJoiningEPF;

                        // The checks run in order and only the first failing one adds a message.
                        // The limit is the salary-month date moved one month on: with a salary
                        // date on day 1 of month M, a joining date on day 1 of M+1 still passes
                        // and any later date fails.
                        if (checkifSpecialchar)
                            MessageErrorPFGroup = MessageErrorPFGroup + "Father/Husband Name should not contains Special Character for EmployeeCode-" + EmpCode + "." + Environment.NewLine;
                        else if (Convert.ToDateTime(objPFChallanReportRow.DateOfJoiningEPF) > (Convert.ToDateTime(drpSalaryMonth).AddMonths(1)))
                            MessageErrorPFGroup = MessageErrorPFGroup + "DateOfJoiningEPF should not be greater than ECR Month for EmployeeCode-" + EmpCode + "." + Environment.NewLine;
                        else if (Convert.ToDateTime(objPFChallanReportRow.DateOfJoiningEPS) > (Convert.ToDateTime(drpSalaryMonth).AddMonths(1)))
                            MessageErrorPFGroup = MessageErrorPFGroup + "DateOfJoiningEPS should not be greater than ECR Month for EmployeeCode-" + EmpCode + "." + Environment.NewLine;

                    }

                    if (!string.IsNullOrWhiteSpace(MessageErrorPFGroup))
                    {
                        csvcontent.AppendLine("Error-" + MessageErrorPFGroup);
                        return csvcontent;
                    }



                    // Employees with no arrear rows are skipped and produce no output line. The
                    // EmployeeId is placed unquoted in the filter text, so it is compared as a
                    // number.
                    DataRow[] dr = dt_Arear.Select("EmployeeId=" + drCurrent["EmployeeId"]);

                    if (dr == null || dr.Length == 0)
                        continue;

                    // Copies this employee's arrear rows into their own table, then takes the
                    // distinct ArrearEarnedMonth values from that copy.
                    DataTable dt_Selct1 = dr.CopyToDataTable<DataRow>();
                    DataView dv = new DataView(dt_Selct1);
                    DataTable dt = dv.ToTable(true, "ArrearEarnedMonth");


                    decimal EmployeePFGrossAmount = 0;
                    decimal EmployerPFGrossAmount = 0;
                    decimal EmployeePFAmount = 0;
                    decimal EmployerPFAmount = 0;
                    decimal EmployerPensionFundAmount = 0;

                    // For each distinct month only the first row with that month is summed, so a
                    // second row for the same month adds nothing. The month is formatted as
                    // yyyy-MM-dd for the Select literal.
                    foreach (DataRow dr2 in dt.Rows)
                    {
                        string SumDateFilter = Convert.ToDateTime(dr2["ArrearEarnedMonth"]).ToString("yyyy-MM-dd");

                        DataRow drGrouped = dt_Selct1.Select("ArrearEarnedMonth='" + SumDateFilter + "'").FirstOrDefault();

                        if (drGrouped != null)
                        {

                            // Nulls count as 0. Every other amount is rounded to a whole number by
                            // Convert.ToInt32 before it is summed, with halves going to the even
                            // number: 100.5 becomes 100 and 101.5 becomes 102.
                            decimal EmployeePFGrossAmount1 = drGrouped["EmployeePFGrossAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drGrouped["EmployeePFGrossAmount"]);
                            decimal EmployerPFGrossAmount1 = drGrouped["EmployerPFGrossAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drGrouped["EmployerPFGrossAmount"]);
                            decimal EmployeePFAmount1 = drGrouped["EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drGrouped["EmployeePFAmount"]);
                            decimal EmployerPFAmount1 = drGrouped["EmployerPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drGrouped["EmployerPFAmount"]);
                            decimal EmployerPensionFundAmount1 = drGrouped["EmployerPensionFundAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drGrouped["EmployerPensionFundAmount"]);


                            EmployeePFGrossAmount += EmployeePFGrossAmount1;
                            EmployerPFGrossAmount += EmployerPFGrossAmount1;
                            EmployeePFAmount += EmployeePFAmount1;
                            EmployerPFAmount += EmployerPFAmount1;
                            EmployerPensionFundAmount += EmployerPensionFundAmount1;


                        }
                    }


                    // The sums map to the output columns as follows: employee PF gross to EPFWage,
                    // employer PF gross to EPSWage, employee PF amount to ArrearEPFWage, employer
                    // PF amount to ArrearEPFERShare, and employer pension amount to
                    // ArrearEPSShare.
                    objPFChallanReportRow.EPFWage = Convert.ToInt32(EmployeePFGrossAmount);
                    objPFChallanReportRow.EPSWage = Convert.ToInt32(EmployerPFGrossAmount);
                    objPFChallanReportRow.ArrearEPFWage = Convert.ToInt32(EmployeePFAmount);
                    objPFChallanReportRow.ArrearEPFERShare = Convert.ToInt32(EmployerPFAmount);
                    objPFChallanReportRow.ArrearEPSShare = Convert.ToInt32(EmployerPensionFundAmount);



                    objPFChallanReportDT.AddPFChallanReportRow(objPFChallanReportRow);
                
            }


            // The header line is written only for CSV output; the other text form starts directly
            // with data lines.
            string strHead = "UAN\tMEMBER, NAME,\tARREAR_EPF_WAGES,\tARREAR_EPS_WAGES,\tARREAR_EDLI_WAGES,\tARREAR_EPF_EE_SHARE,\tARREAR_EPF_ER_SHARE, \tARREAR_EPS_SHARE";
            if (IsCSVFile)
                csvcontent.AppendLine(strHead);


            foreach (DataRow dr in objPFChallanReportDT.Rows)
            {
                // Fields are joined with "#~#". The EPSWage value fills two consecutive fields,
                // which sit under the EPS and EDLI wage headers.
                string Content = dr["UANNo"].ToString() + "#~#" +          //UAN
                                  dr["MemberName"].ToString() + "#~#" +  //MemberName
                                  dr["EPFWage"].ToString() + "#~#" +  //EmployeePFGrossAmount
                                  dr["EPSWage"].ToString() + "#~#" +  //EmployerPFGrossAmount
                                  dr["EPSWage"].ToString() + "#~#" +  //EmployerPFGrossAmount
                              dr["ArrearEPFWage"].ToString() + "#~#" +  //EmployeePFAmount
                              Convert.ToInt64(dr["ArrearEPFERShare"]).ToString() + "#~#" +  //EmployerPFAmount
                              Convert.ToDecimal(dr["ArrearEPSShare"]).ToString();    //EmployerPensionFundAmount

                // For CSV the "#~#" marker becomes a comma. Otherwise the marker stays in the
                // returned text as the field separator.
                if (IsCSVFile)
                    Content = Content.Replace("#~#", ",");


             

                csvcontent.AppendLine(Content);
            }



            return csvcontent;
        }





        /// <summary>
        /// Builds a one-table list of supplementary PF amounts per employee. Table 0 supplies
        /// employees and table 1 their PF rows; only the first table-1 row for each EmployeeId is
        /// read, and employees without such a row are left out. This report applies no PF group
        /// filter and no name or UAN validation.
        /// </summary>
        public List<DataTable> SupplimentryPFReport_Click(DataSet objDataSet, string drpSalaryMonth)
        {
            drpSalaryMonth = Convert.ToDateTime(drpSalaryMonth).ToString("yyyy-MM-dd");
            DataTable dt_Employee = objDataSet.Tables[0];
            DataTable dt_Arear = objDataSet.Tables[1];
            DataTable dt_EmployeeCompanyMapping = objDataSet.Tables[2];

            DateTime Currentdate = Convert.ToDateTime(drpSalaryMonth);


            Payroll.SupplimentryPFReportDataTable objPFChallanReportDT = new Payroll.SupplimentryPFReportDataTable();

            foreach (DataRow drCurrent in dt_Employee.Rows)  /// Peramnent Employee
            {
                              
                    Payroll.SupplimentryPFReportRow objPFChallanReportRow = objPFChallanReportDT.NewSupplimentryPFReportRow();


                    string strUANNo = drCurrent["UANNo"].ToString();

                    string strUANNo1 = strUANNo;

                    string EmpCode = drCurrent["EmployeeCode"].ToString();


                    objPFChallanReportRow.EmployeeCode = drCurrent["EmployeeCode"].ToString();
                    objPFChallanReportRow.UANNo = strUANNo;
                    objPFChallanReportRow.EmployeeName = drCurrent["EmployeeName"].ToString();


                  


                    string empolyeeId = drCurrent["EmployeeId"].ToString();
                   

                    // FirstOrDefault returns null when there is no match, and the check below
                    // turns that into a skip rather than an exception.
                    DataRow drEmployeePF = dt_Arear.Select("EmployeeId=" + drCurrent["EmployeeId"]).FirstOrDefault();

                    if (drEmployeePF == null)
                        continue;


                    // Null amounts become 0. All other amounts are rounded to whole numbers by
                    // Convert.ToInt32, with halves going to even.
                    objPFChallanReportRow.SupplementaryEmployeePFAmount = drEmployeePF["SupplementaryEmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drEmployeePF["SupplementaryEmployeePFAmount"]);
                    objPFChallanReportRow.SupplementaryEmployerPFAmount = drEmployeePF["SupplementaryEmployerPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drEmployeePF["SupplementaryEmployerPFAmount"]);
                    objPFChallanReportRow.SupplementaryEmployerPensionFundPFAmount = drEmployeePF["SupplementaryEmployerPensionFundPFAmount"] == DBNull.Value ? 0 : Convert.ToInt32(drEmployeePF["SupplementaryEmployerPensionFundPFAmount"]);
                    objPFChallanReportRow.EmprPFContri = drEmployeePF["EmprPFContri"] == DBNull.Value ? 0 : Convert.ToInt32(drEmployeePF["EmprPFContri"]);
                    objPFChallanReportRow.EPF_EPS_DiffContri = drEmployeePF["EPF_EPS_DiffContri"] == DBNull.Value ? 0 : Convert.ToInt32(drEmployeePF["EPF_EPS_DiffContri"]);

                    objPFChallanReportDT.AddSupplimentryPFReportRow(objPFChallanReportRow);
              
            }


            // The returned list holds exactly one table.
            List<DataTable> ListDataTables = new List<DataTable>();
            ListDataTables.Add(objPFChallanReportDT);




            return ListDataTables;

        }



        /// <summary>
        /// Returns true when the value contains any listed character anywhere, using ordinal
        /// substring checks. Hyphen, underscore and apostrophe are in the list, so a hyphenated
        /// name such as "Ab-Cd" is flagged. Space, dot, comma and slash are not in the list, so
        /// names written with initials and dots pass.
        /// </summary>
        private bool ContainsSpecialChars(string value)
        {

            string[] SpecialChars = new string[] { "~", "`", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", "+", "=", "\"", "'", "{", "}", "[", "]", ";", "_", ":", "-" };

            return SpecialChars.Any(value.Contains);


        }


        /// <summary>
        /// Builds one bank statement table for the payroll month. Table 0 holds salary rows,
        /// filtered by FilterExpresion. Table 1 holds expense claims, while tables 2 and 4 hold
        /// claim rows tagged with a ModeOfPayment. When the filter matches no salary rows, the
        /// method returns an empty list with no table, whichever PayType is passed.
        /// </summary>
        public List<DataTable> PayoutStatement_Click(DataSet objDataSet, string ModeOfPayment, string FilterExpresion, string PayType, string PayrollMonth, bool IncludeExpenseClaim)
        {

            // Normalises the month so that SalaryMonthYear on every row carries the same
            // yyyy-MM-dd text.
            PayrollMonth = Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd");

            List<DataTable> ListDataTable = new List<DataTable>();

            DataTable dt = objDataSet.Tables[0];

            DataTable dt_Expclaim = objDataSet.Tables[1];

            DataTable dt_premptexpclaim = objDataSet.Tables[2];

            DataTable dt_premptexpclaim_id = objDataSet.Tables[3];

            DataTable dt_premptpaymode = objDataSet.Tables[4];

            DataTable dt_empID = new DataTable();

            // Takes the distinct EmployeeIds of table-4 rows whose ModeOfPayment equals the
            // argument. When none match, the table stays empty with no columns, so the non-salary
            // loop runs zero times.
            DataRow[] dr2 = dt_premptpaymode.Select("ModeOfPayment='" + ModeOfPayment + "'");

            if (dr2.Length != 0)
                dt_empID = dr2.CopyToDataTable<DataRow>().DefaultView.ToTable(true, "EmployeeId");

            
                DataRow[] dr = dt.Select(FilterExpresion);

                if (dr.Length == 0)
                    return ListDataTable;




                Payroll.BankStatementDataTable objBankStatementDatatable = new Payroll.BankStatementDataTable();

              
                MasterCompanyManagement objmasteCompanyManagement = new MasterCompanyManagement();

                MasterCompany MasterCompanyDetails = objmasteCompanyManagement.GetMasterCompanyDetails();

                EmployeeManagement objEmployeeManagement = new EmployeeManagement();

                CompanyManagement objCompanyManagement = new CompanyManagement();

                SalaryStructureManagement SalaryStructureManagementObj = new SalaryStructureManagement();

                FinancialInstitutionManagement objFinancialInstitutionManagement = new FinancialInstitutionManagement();

                ralroNor.Data_Access_Layler.DepartmentManagement dm = new ralroNor.Data_Access_Layler.DepartmentManagement();


                // Any PayType containing "PaidInSalary" takes the salary path, driven by the
                // filtered rows. Every other value lists claim payouts per employee from dt_empID.
                if (PayType.Contains("PaidInSalary"))
                {

                    foreach (DataRow dr1 in dr)
                    {
                        string empolyeeId = dr1["EmployeeId"].ToString();

                        ralroNor.Data_Access_Layler.CategoryDAL objcate = new ralroNor.Data_Access_Layler.CategoryDAL();

                        // Each row makes separate lookups for the employee, salary structure,
                        // company and department, and nothing is cached between rows.
                        Employee employeeDetails = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(empolyeeId));

                        SalaryStructure objSalaryStructureDetails = SalaryStructureManagementObj.GetSalaryStructureDetails(employeeDetails.SalaryStructureId);

                        Company objCompany = objCompanyManagement.GetCompanyDetails(employeeDetails.CompanyId);

                        ralroNor.ClassObj.Department objdept = dm.GetDepartmentDetails(employeeDetails.DepartmentId);

                        // Net pay is the row's NetEarning plus the SubmittedProffAmount of every
                        // table-1 claim for this employee. When IncludeExpenseClaim is set, it
                        // also adds the Amount of table-2 rows with the same employee and payment
                        // mode. Example: 20000 + 1500 + 500 = 22000 with the flag, or 21500
                        // without it.
                        double NetEarning = Convert.ToDouble(dr1["NetEarning"]);

                        DataRow[] drExpClaims = dt_Expclaim.Select("EmployeeId=" + empolyeeId);
                        DataRow[] dr3 = dt_premptexpclaim.Select("EmployeeId=" + empolyeeId + " and ModeOfPayment='" + ModeOfPayment + "'");

                        foreach (DataRow drExpClaim in drExpClaims)
                        {
                            NetEarning += Convert.ToDouble(drExpClaim["SubmittedProffAmount"]);
                        }

                        if (IncludeExpenseClaim)
                        {
                            foreach (DataRow drExpClaim in dr3)
                            {
                                NetEarning += Convert.ToDouble(drExpClaim["Amount"]);
                            }
                        }


                        Payroll.BankStatementRow objBankStatementRow = objBankStatementDatatable.NewBankStatementRow();

                        objBankStatementRow.EmployeeCode = dr1["EmployeeCode"].ToString();

                        objBankStatementRow.EmployeeName = dr1["EmployeeName"].ToString();

                        // The salary path writes the master company name here, whereas the claim
                        // path below uses the employee's CompanySName.
                        objBankStatementRow.CompanyName = MasterCompanyDetails.MasterCompanyName;

                        objBankStatementRow.SalaryMonthYear = PayrollMonth;

                        objBankStatementRow.Branch = objCompany.CompanySName;
                        objBankStatementRow.Department = objdept.DepartmentSName;

                        objBankStatementRow.Designation = employeeDetails.Designation;
                        objBankStatementRow.EmploymentType= employeeDetails.EmployementType;
                        objBankStatementRow.SalaryStructure = objSalaryStructureDetails.SalaryStructureName;


                        objBankStatementRow.BankAccountNumber = dr1["BankAccountNumber"].ToString();
                        objBankStatementRow.BankName = dr1["FinancialInstitutionName"].ToString();
                        objBankStatementRow.FinancialInstitutionIFSCCode = dr1["FinancialInstitutionIFSCCode"].ToString();
                        objBankStatementRow.EmployeeIFSCCode = dr1["EmployeeIFSCCode"].ToString();

                        // Any payment mode whose text contains "Cash" leaves the cheque number
                        // blank.
                        if (ModeOfPayment.Contains("Cash"))
                            objBankStatementRow.ChequeNumber = "";
                        else
                            objBankStatementRow.ChequeNumber = dr1["ChequeNumber"].ToString();

                        objBankStatementRow.NetEarning = Convert.ToDecimal(NetEarning);
                        // Convert.ToInt32 on the double rounds to the nearest whole number, halves
                        // to even, before the words are built. So 1500.5 is worded as 1500, while
                        // NetEarning keeps the fraction.
                        objBankStatementRow.NetEarningStr = CommonFunction.NumberToWord(Convert.ToInt32(NetEarning));



                        objBankStatementDatatable.AddBankStatementRow(objBankStatementRow);
                    }


                }
                else
                {


                    // Claim-payout path: one row per distinct employee from dt_empID, with bank
                    // details taken from the employee record rather than from a salary row.
                    foreach (DataRow dr3 in dt_empID.Rows)
                    {
                        string empolyeeId = dr3["EmployeeId"].ToString();

                        // The amount sums every table-4 row for the employee, whatever its
                        // ModeOfPayment. The mode only decides which employees appear.
                        DataRow[] dr5 = dt_premptpaymode.Select("EmployeeId=" + empolyeeId);

                        Employee employeeDetails = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(empolyeeId));

                        Payroll.BankStatementRow objBankStatementRow = objBankStatementDatatable.NewBankStatementRow();


                        objBankStatementRow.EmployeeCode = employeeDetails.EmployeeCode;
                        objBankStatementRow.EmployeeName = employeeDetails.EmployeeName;
                        objBankStatementRow.CompanyName = employeeDetails.CompanySName;

                        objBankStatementRow.SalaryMonthYear = PayrollMonth;


                        Company objCompany = objCompanyManagement.GetCompanyDetails(employeeDetails.CompanyId);

                        ralroNor.ClassObj.Department objdept = dm.GetDepartmentDetails(employeeDetails.DepartmentId);

                        SalaryStructure objSalaryStructureDetails = SalaryStructureManagementObj.GetSalaryStructureDetails(employeeDetails.SalaryStructureId);

                        // The bank name is resolved from the employee's FinancialInstitutionId.
                        string FinanceDetails = objFinancialInstitutionManagement.GetFinancialInstitutionNameById(employeeDetails.FinancialInstitutionId.ToString());


                        objBankStatementRow.Branch = objCompany.CompanySName;
                        objBankStatementRow.Department = objdept.DepartmentSName;
                        objBankStatementRow.Designation = employeeDetails.Designation;
                        objBankStatementRow.EmploymentType = employeeDetails.EmployementType;
                        objBankStatementRow.SalaryStructure = objSalaryStructureDetails.SalaryStructureName;


                        // On this path the cheque number is always blank.
                        objBankStatementRow.ChequeNumber = "";
                        objBankStatementRow.BankAccountNumber = employeeDetails.BankAccountNumber;
                        objBankStatementRow.BankName = FinanceDetails;

                        // Both IFSC columns receive the employee's own IFSCCode.
                        objBankStatementRow.FinancialInstitutionIFSCCode = employeeDetails.IFSCCode;
                        objBankStatementRow.EmployeeIFSCCode = employeeDetails.IFSCCode;

                        double NetEarning = 0;


                        foreach (DataRow dr6 in dr5)
                            NetEarning += Convert.ToDouble(dr6["Amount"]);

                        objBankStatementRow.NetEarning = Convert.ToDecimal(NetEarning);
                        objBankStatementRow.NetEarningStr = CommonFunction.NumberToWord(Convert.ToInt32(NetEarning));

                        objBankStatementDatatable.AddBankStatementRow(objBankStatementRow);
                    }
                }


                ListDataTable.Add(objBankStatementDatatable);

                return ListDataTable;
            
        }


        /// <summary>
        /// Copies hold-salary rows into the typed hold table, one output row per input row, field
        /// for field and with no filtering. Convert.ToDecimal throws on DBNull, so NetEarning,
        /// SalaryPayDays and PresentDays must all be filled. The result is a one-table list.
        /// </summary>
        public List<DataTable> HoldEmployeeSalary_Click(DataTable objDataTableHoldSalary)
        {

            List<DataTable> ListDataTable = new List<DataTable>();



            Payroll.HoldEmployeeSalaryDataTable objHoldEmployeeSalaryDataTable = new Payroll.HoldEmployeeSalaryDataTable();



            foreach (DataRow dr1 in objDataTableHoldSalary.Rows)
            {

                string EmployeeName = dr1["EmployeeName"].ToString();
                string EmployeeCode = dr1["EmployeeCode"].ToString();
                string BankAccountNumber = dr1["BankAccountNumber"].ToString();
                decimal NetEarning = Convert.ToDecimal(dr1["NetEarning"]);
                decimal SalaryPayDays = Convert.ToDecimal(dr1["SalaryPayDays"]);
                decimal PresentDays = Convert.ToDecimal(dr1["PresentDays"]);



                Payroll.HoldEmployeeSalaryRow objHoldEmployeeSalaryRow = objHoldEmployeeSalaryDataTable.NewHoldEmployeeSalaryRow();

                objHoldEmployeeSalaryRow.EmployeeCode = EmployeeCode;
                objHoldEmployeeSalaryRow.EmployeeName = EmployeeName;
                objHoldEmployeeSalaryRow.BankAccountNumber = BankAccountNumber;
                objHoldEmployeeSalaryRow.NetEarning = NetEarning;
                objHoldEmployeeSalaryRow.SalaryPayDays = SalaryPayDays;
                objHoldEmployeeSalaryRow.PresentDays = PresentDays;

                objHoldEmployeeSalaryDataTable.AddHoldEmployeeSalaryRow(objHoldEmployeeSalaryRow);

            }


            ListDataTable.Add(objHoldEmployeeSalaryDataTable);

            return ListDataTable;


        }

        /// <summary>
        /// Builds eight payout tables in fixed layouts from the same set of employees and returns
        /// them in a fixed list order, so callers pick a layout by its index. FinancialInstitution
        /// is compared with each employee's FinancialInstitutionId. "0" selects nobody unless
        /// IsGenerateSampleFormat is set, and that flag includes everybody.
        /// </summary>
        public List<DataTable> BankFormat_Click(string PayrollMonth, string BankFormat, string FinancialInstitution, string PayType, bool IsGenerateSampleFormat,string EmployeeIds)
        {

            PayrollMonth = Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd");

            List<DataTable> ListDataTable = new List<DataTable>();

            // Rows are added by position with Rows.Add, so the value order in every Add call below
            // must match the column order declared here. Several column names in these layouts end
            // in a space, and that space is part of the name for any lookup.
            DataTable dtSbiFormat = new DataTable();

            dtSbiFormat.Columns.Add("SNO", typeof(string));
            dtSbiFormat.Columns.Add("ACCOUNT_NAME", typeof(string));
            dtSbiFormat.Columns.Add("SOL_ID", typeof(string));
            dtSbiFormat.Columns.Add("ACCOUNT_NO", typeof(string));
            dtSbiFormat.Columns.Add("CUR_CODE", typeof(string));
            dtSbiFormat.Columns.Add("CR_DR", typeof(string));
            dtSbiFormat.Columns.Add("TRAN_AMT", typeof(decimal));
            dtSbiFormat.Columns.Add("TRAN_PART", typeof(string));

            //CITI

            DataTable dtCITIBank = new DataTable();

            // This layout has 22 columns, and each Add call below fills twelve of them and leaves
            // ten blank.
            dtCITIBank.Columns.Add("SNO", typeof(string));
            dtCITIBank.Columns.Add("Debit_AC_Number ", typeof(string));
            dtCITIBank.Columns.Add("Beneficiary_AC_Number ", typeof(string));
            dtCITIBank.Columns.Add("Beneficiary_Name", typeof(string));
            dtCITIBank.Columns.Add("Amount", typeof(string));
            dtCITIBank.Columns.Add("Payment_Type", typeof(string));
            dtCITIBank.Columns.Add("Payment_date", typeof(string));
            dtCITIBank.Columns.Add("IFSC_Code", typeof(string));
            dtCITIBank.Columns.Add("Payable_Location", typeof(string));
            dtCITIBank.Columns.Add("Print_Location", typeof(string));
            dtCITIBank.Columns.Add("Beneficiary_Mobile_No", typeof(string));
            dtCITIBank.Columns.Add("Beneficiary_email_id", typeof(string));
            dtCITIBank.Columns.Add("Bene_Address_1", typeof(string));
            dtCITIBank.Columns.Add("Bene_Address_2", typeof(string));
            dtCITIBank.Columns.Add("Bene_Address_3", typeof(string));
            dtCITIBank.Columns.Add("Bene_Address_4", typeof(string));
            dtCITIBank.Columns.Add("Add_detail_1", typeof(string));
            dtCITIBank.Columns.Add("Add_detail_2", typeof(string));
            dtCITIBank.Columns.Add("Add_detail_3", typeof(string));
            dtCITIBank.Columns.Add("Add_detail_4", typeof(string));
            dtCITIBank.Columns.Add("Add_detail_5", typeof(string));
            dtCITIBank.Columns.Add("Remarks", typeof(string));



            //KOTAK


            DataTable dtKOTAKBank = new DataTable();

            dtKOTAKBank.Columns.Add("SL", typeof(string));
            dtKOTAKBank.Columns.Add("NAME", typeof(string));
            dtKOTAKBank.Columns.Add("AC_NO", typeof(string));
            dtKOTAKBank.Columns.Add("NET", typeof(decimal));

            //HSBC
            DataTable dtHSBC = new DataTable();

            dtHSBC.Columns.Add("SNO", typeof(string));
            dtHSBC.Columns.Add("ACCOUNT_NAME", typeof(string));
            dtHSBC.Columns.Add("ACCOUNT_NO", typeof(string));
            dtHSBC.Columns.Add("SOL_ID", typeof(string));
            dtHSBC.Columns.Add("CUR_CODE", typeof(string));
            dtHSBC.Columns.Add("CR_DR", typeof(string));
            dtHSBC.Columns.Add("TRAN_AMT", typeof(decimal));
            dtHSBC.Columns.Add("TRAN_PART", typeof(string));


            //IDBIEmployeeWise


            DataTable dtIDBI = new DataTable();

            dtIDBI.Columns.Add("SNO", typeof(string));
            dtIDBI.Columns.Add("Beneficiary_Name", typeof(string));
            dtIDBI.Columns.Add("Beneficiary_Bank_Name", typeof(string));
            dtIDBI.Columns.Add("Beneficiary_AC_Number ", typeof(string));
            dtIDBI.Columns.Add("IFSC_Code", typeof(string));
            // Amount is a string column here and in some other layouts. The decimal or double
            // passed to Rows.Add is converted to the column's type when the row is added.
            dtIDBI.Columns.Add("Amount", typeof(string));

            //HDFC

            DataTable dtHDFC = new DataTable();

            dtHDFC.Columns.Add("SNO", typeof(string));
            dtHDFC.Columns.Add("Account Number", typeof(string));
            dtHDFC.Columns.Add("Amount", typeof(string));
            dtHDFC.Columns.Add("Name ", typeof(string));


            DataTable dtIOB = new DataTable();

            dtIOB.Columns.Add("SNO", typeof(string));
            dtIOB.Columns.Add("EmployeeCode", typeof(string));
            dtIOB.Columns.Add("Beneficiary_Name", typeof(string));
            dtIOB.Columns.Add("Beneficiary_Bank_Name", typeof(string));
            dtIOB.Columns.Add("Beneficiary_AC_Number ", typeof(string));
            dtIOB.Columns.Add("IFSC_Code", typeof(string));
            dtIOB.Columns.Add("Amount", typeof(string));


            RepotManagement objRepotManagement = new RepotManagement();



            string Filter = "";

            if (FinancialInstitution != "0")
                Filter = " FinancialInstitutionName='" + FinancialInstitution + "'";


            DataTable dtICICI = new DataTable();

            dtICICI.Columns.Add("AMOUNT", typeof(string));
            dtICICI.Columns.Add("ACCOUNT NO", typeof(string));
            dtICICI.Columns.Add("BENEF ACCOUNT NO", typeof(string));
            dtICICI.Columns.Add("BEN NAME", typeof(string));
            dtICICI.Columns.Add("BEN ADDRESS ", typeof(string));
            dtICICI.Columns.Add("SENDER NAME", typeof(string));
            dtICICI.Columns.Add("IFSC CODE", typeof(string));
            dtICICI.Columns.Add("ENTER 1", typeof(string));
            dtICICI.Columns.Add("MOBILE NO", typeof(string));



            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();

            MasterCompany objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();

            // The payer's account number comes from the master company record and goes into the
            // source-account column of two layouts.
            string SourceAccountNumber = objMasterCompany.AccountNo;



            // The returned tables are used by position: 0 net pay rows, 1 payroll employee payment
            // rows, 2 expense claims, and 3 claims tagged with IsPaidInSalary.
            DataSet ds = objRepotManagement.BankFormat(Convert.ToDateTime(PayrollMonth),EmployeeIds);


            DataTable dtNetPay = ds.Tables[0];
            DataTable dtPayrollEmployee = ds.Tables[1];
            DataTable dtExpenseClainm = ds.Tables[2];
            DataTable dt_ClaimWithoutSalary = ds.Tables[3];



            DataTable dtEnmpID_Check = new DataTable();

            // Takes the distinct EmployeeIds among table-1 rows whose ModeOfPayment is exactly
            // 'BankTransfer'. Only the non-salary path reads the result.
            DataRow[] dr9 = dtPayrollEmployee.Select("ModeOfPayment='BankTransfer'");

            if (dr9.Length != 0)
                dtEnmpID_Check = dr9.CopyToDataTable<DataRow>().DefaultView.ToTable(true, "EmployeeId");

            // SINo counts included employees only, running 1, 2, 3. The same number goes into
            // every layout for a given employee, so skipped employees leave no gaps.
            int SINo = 0;


            // Salary path: each table-0 row is one candidate.
            if (PayType.Contains("PaidInSalary"))/// Salary+ Expense Claim
            {
                foreach (DataRow dr in dtNetPay.Rows)
                {

                    string EmployeeCode = dr["EmployeeCode"].ToString();
                    string BankEmployeeName = dr["EmployeeName"].ToString();
                    string BankAccountNumber = dr["BankAccountNumber"].ToString();
                    string EmployeeId = dr["EmployeeId"].ToString();
                    string Location = dr["Location"].ToString();
                    string ContactNo = dr["ContactNo"].ToString();
                    string Email = dr["Email"].ToString();
                    string BankAccountHolderName = dr["AccountHolder"].ToString();

                    string IFSCCode = dr["IFSCCode"].ToString();

                    // Despite its name, this variable holds the whole net amount: NetEarning, plus
                    // every table-2 SubmittedProffAmount for the employee, plus the Amount of
                    // table-3 rows with IsPaidInSalary=1. Example: 30000 + 2000 + 750 = 32750.
                    decimal NetPayPerDay = Convert.ToDecimal(dr["NetEarning"]);

                    string BankName = dr["FinancialInstitutionName"].ToString();


                    DataRow[] dr1 = dtExpenseClainm.Select("EmployeeId=" + EmployeeId);
                    DataRow[] drClaimWitoutSalary = dt_ClaimWithoutSalary.Select("EmployeeId=" + EmployeeId + " and   IsPaidInSalary=" + 1);

                    foreach (DataRow drExpClaim in dr1)
                        NetPayPerDay += Convert.ToDecimal(drExpClaim["SubmittedProffAmount"]);

                    foreach (DataRow drExpClaim in drClaimWitoutSalary)
                        NetPayPerDay += Convert.ToDecimal(drExpClaim["Amount"]);




                    string tempFinancialInstitutionId = dr["FinancialInstitutionId"].ToString();
                    bool Condition = false;

                    // The id is compared as text, so an argument of "07" does not match an
                    // institution id of 7.
                    if (FinancialInstitution != "0" && FinancialInstitution == tempFinancialInstitutionId)
                        Condition = true;

                    if (IsGenerateSampleFormat)
                        Condition = true;



                    if (Condition)
                    {
                        SINo = SINo + 1;

                        //DataTable dtSbiFormat

                        string ShortBankName = "";

                        // The first three characters of the account number fill the CUR_CODE
                        // column of two layouts. An account of three characters or fewer leaves it
                        // blank: "12345678" gives "123", and "123" gives "".
                        if (BankAccountNumber.Length > 3)
                            ShortBankName = BankAccountNumber.Substring(0, 3);


                        // The same employee is then added to all eight layouts. The 22-column
                        // layout gets payment type "N", DateTime.Now as payment date converted to
                        // text, and the location twice.
                        dtSbiFormat.Rows.Add(SINo, BankEmployeeName, "", BankAccountNumber, ShortBankName, "C", NetPayPerDay, "");


                        //CITI


                        dtCITIBank.Rows.Add(SINo, SourceAccountNumber, BankAccountNumber, BankEmployeeName, NetPayPerDay, "N", DateTime.Now, IFSCCode, Location, Location, ContactNo, Email, "", "", "", "", "", "", "", "", "", "");


                        // On this path the bank name comes from the net-pay row; the other path
                        // reads it from the institution record.
                        dtIDBI.Rows.Add(SINo, BankEmployeeName, BankName, BankAccountNumber, IFSCCode, NetPayPerDay);





                        //dtHSBC
                        dtHSBC.Rows.Add(SINo, BankEmployeeName, BankAccountNumber, "", ShortBankName, "C", NetPayPerDay, "");



                        //KOTAK
                        dtKOTAKBank.Rows.Add(SINo, BankEmployeeName, BankAccountNumber, NetPayPerDay);

                        //HDFC
                        dtHDFC.Rows.Add(SINo, BankAccountNumber, NetPayPerDay, BankEmployeeName);

                        // EmployeeCode appears only in this layout.
                        dtIOB.Rows.Add(SINo, EmployeeCode, BankEmployeeName, BankName, BankAccountNumber, IFSCCode, NetPayPerDay);



                        // The last layout uses the literal "CITY" as the address, the master
                        // company name as the sender, and "1" in ENTER 1.
                        dtICICI.Rows.Add(NetPayPerDay, SourceAccountNumber, BankAccountNumber, BankEmployeeName, "CITY", objMasterCompany.MasterCompanyName, IFSCCode, "1", ContactNo);



                    }



                }


            }
            else
            {
                // Non-salary path: each distinct BankTransfer employee is one candidate, with data
                // loaded from the employee record instead of from a net-pay row.
                foreach (DataRow dr4 in dtEnmpID_Check.Rows)
                {

                    string empolyeeId = dr4["EmployeeId"].ToString();

                    // Sums Amount over every table-1 row for the employee, not only the
                    // BankTransfer ones.
                    DataRow[] dr5 = dtPayrollEmployee.Select("EmployeeId=" + empolyeeId);


                    EmployeeManagement objEmployeeManagement = new EmployeeManagement();

                    Employee employeeDetails = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(empolyeeId));

                    string Location = employeeDetails.Location.ToString();
                    string ContactNo = employeeDetails.ContactNo;
                    string Email = employeeDetails.Email;
                    string EmployeeCode = employeeDetails.EmployeeCode;
                    string EmployeeName = employeeDetails.EmployeeName;
                    string BankAccountNumber = employeeDetails.BankAccountNumber;
                    double NetEarning = 0;
                    string BankAccountHolderName = employeeDetails.AccountHolder;
                    string IFSCCode = employeeDetails.IFSCCode;

                    int FinancialInstitutionId = employeeDetails.FinancialInstitutionId;

                    FinancialInstitutionManagement objFinancialInstitutionManagement = new FinancialInstitutionManagement();

                    TorroTec.Models.FinancialInstitution objFinancialInstitution = objFinancialInstitutionManagement.GetFinancialInstitutionDetails(FinancialInstitutionId);


                    // A non-blank AccountHolder replaces the employee name in every layout on this
                    // path, whereas the salary path keeps the row's EmployeeName.
                    if (!string.IsNullOrWhiteSpace(BankAccountHolderName))
                        EmployeeName = BankAccountHolderName;

                    foreach (DataRow dr6 in dr5)
                        NetEarning += Convert.ToDouble(dr6["Amount"]);



                    string tempFinancialInstitutionId = employeeDetails.FinancialInstitutionId.ToString();

                    bool Condition = false;

                    if (FinancialInstitution != "0" && FinancialInstitution == tempFinancialInstitutionId)
                        Condition = true;

                    if (IsGenerateSampleFormat)
                        Condition = true;



                    if (Condition)
                    {
                        SINo = SINo + 1;

                        //DataTable dtSbiFormat

                        string ShortBankName = "";

                        if (BankAccountNumber.Length > 3)
                            ShortBankName = BankAccountNumber.Substring(0, 3);


                        // Same eight layouts and value orders as the salary path, with NetEarning
                        // as a double that each column converts to its own type.
                        dtSbiFormat.Rows.Add(SINo, EmployeeName, "", BankAccountNumber, ShortBankName, "C", NetEarning, "");


                        //CITI


                        dtCITIBank.Rows.Add(SINo, SourceAccountNumber, BankAccountNumber, EmployeeName, NetEarning, "N", DateTime.Now, IFSCCode, Location, Location, ContactNo, Email, "", "", "", "", "", "", "", "", "", "");


                        // The bank name comes from the institution record loaded above.
                        dtIDBI.Rows.Add(SINo, EmployeeName, objFinancialInstitution.FinancialInstitutionName, BankAccountNumber, IFSCCode, NetEarning);



                        //dtHSBC
                        dtHSBC.Rows.Add(SINo, EmployeeName, BankAccountNumber, "", ShortBankName, "C", NetEarning, "");



                        //KOTAK
                        dtKOTAKBank.Rows.Add(SINo, EmployeeName, BankAccountNumber, NetEarning);

                        //HDFC



                        dtHDFC.Rows.Add(SINo, BankAccountNumber, NetEarning, EmployeeName);

                        dtIOB.Rows.Add(SINo, EmployeeCode, EmployeeName, objFinancialInstitution.FinancialInstitutionName, BankAccountNumber, IFSCCode, NetEarning);



                        dtICICI.Rows.Add(NetEarning, SourceAccountNumber, BankAccountNumber, EmployeeName, "CITY", objMasterCompany.MasterCompanyName, IFSCCode, "1", ContactNo);




                    }

                }
            }



            // List order is the contract with callers, from index 0 to 7: the layouts built with
            // SOL_ID first, the four-column layout, the second SOL_ID layout, the 22-column
            // layout, the six-column layout, the name-last layout, the layout with EmployeeCode,
            // and the AMOUNT-first layout. This order differs from the order in which the tables
            // were created.
            ListDataTable.Add(dtSbiFormat);
            ListDataTable.Add(dtKOTAKBank);
            ListDataTable.Add(dtHSBC);
            ListDataTable.Add(dtCITIBank);
            ListDataTable.Add(dtIDBI);
            ListDataTable.Add(dtHDFC);
            ListDataTable.Add(dtIOB);
            ListDataTable.Add(dtICICI);
            




            return ListDataTable;


        }

    }
}

/*
 * Builds payroll report data from the payroll database: daily wage tables, a per-employee CTC
 * breakdown, gratuity disbursement and arrear sheets. It also stores, lists and removes customized
 * report formats. Each method composes SQL text with Access-style #...# date literals and fills
 * DataTables through the inherited SmartOfficePayroll helpers, several inside OpenConnection with
 * a finally that calls CloseConnection. EmployeeCTCReport joins the month's theoretical earnings
 * to the salary-structure heads and hands that one table to the PF, ESI and gratuity calculations.
 * It then appends their employer-side amounts as extra report rows. CalculateGratuity substitutes
 * component, gross and CTC amounts into a stored formula's text and evaluates it with NCalc.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Web;
using System.Data;
using TorroTec.Models;
using MoreLinq;
using NCalc;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns a DataSet of four tables in a fixed order that callers read by position. Table 0
        /// holds the earned amount per salary head and day, positive amounts only; 1 the daily
        /// statutory PF/ESI figures; 2 the actual present-day and net-earning rows; 3 the
        /// theoretical deductions with head names. All four queries share the same employee id list
        /// and the inclusive BETWEEN date range.
        /// </summary>
        public DataSet DailyWageReport(string EmployeeIds, string FromDate, string ToDate)
        {
            DataTable objDailyWageReportDataTable = new DataTable();
            DataTable objDailyWagedTheoriticalDataTable = new DataTable();
            DataTable objActualStaticsDataTable = new DataTable();
            DataTable objActualTheoriticalDataTable = new DataTable();
            DataSet objDataSet = new DataSet();
            // The id list and both dates are spliced into the SQL text, so they are checked first.
            // SafeDateText throws ArgumentException for text containing # or a single quote,
            // either of which would end the # literal early.
            EmployeeIds = SafeIdList(EmployeeIds);
            FromDate = SafeDateText(FromDate);
            ToDate = SafeDateText(ToDate);
            try
            {
                // The four fills run on one opened connection. The finally closes it even when a
                // query throws; in that case the exception propagates and no DataSet is returned.
                OpenConnection();

                // Because of the inner joins, a day appears only when it has an attendance row, an
                // earned-salary row on the same date and a matching salary head.
                // SalaryHeadAmount>0 drops heads with a zero amount.
                string TextCmd = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.Grade, Employees.Team, PRoll_EmployeeDailyActualPresentDays.AttendanceDate, PRoll_EmployeeDailyActualPresentDays.AbsentDays, PRoll_EmployeeDailyActualPresentDays.NetEarning, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryHeads.SalaryHeadPrintName, Proll_EmployeeDailyEarnedSalary.SalaryHeadAmount FROM ((Employees INNER JOIN PRoll_EmployeeDailyActualPresentDays ON Employees.EmployeeId = PRoll_EmployeeDailyActualPresentDays.EmployeeId) INNER JOIN Proll_EmployeeDailyEarnedSalary ON (Employees.EmployeeId = Proll_EmployeeDailyEarnedSalary.EmployeeId) AND (PRoll_EmployeeDailyActualPresentDays.AttendanceDate = Proll_EmployeeDailyEarnedSalary.AttendanceDate)) INNER JOIN PRoll_SalaryHeads ON Proll_EmployeeDailyEarnedSalary.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where Employees.EmployeeId in (" + EmployeeIds + ") and Proll_EmployeeDailyEarnedSalary.AttendanceDate between #" + FromDate + "# and #" + ToDate + "# and SalaryHeadAmount>0";
                SmartOfficePayroll_FillDataTable(TextCmd,"", objDailyWageReportDataTable);

                TextCmd = "SELECT Proll_EmployeeDailyStatuory.EmployeeId, Proll_EmployeeDailyStatuory.AttendanceDate, Proll_EmployeeDailyStatuory.PFEmployeeAmount, Proll_EmployeeDailyStatuory.PFEmployerAmount, Proll_EmployeeDailyStatuory.PFPensionFundAmount, Proll_EmployeeDailyStatuory.EmployeeESIAmount, Proll_EmployeeDailyStatuory.EmployerESI, Proll_EmployeeDailyStatuory.ESIGrossAmount, Proll_EmployeeDailyStatuory.GrossSalaryChallan, Employees.EmployeeName, Employees.EmployeeCode, Employees.Designation, Employees.Team, Employees.Grade FROM Proll_EmployeeDailyStatuory INNER JOIN Employees ON (Proll_EmployeeDailyStatuory.EmployeeId = Employees.EmployeeId) AND (Proll_EmployeeDailyStatuory.EmployeeId = Employees.EmployeeId)  where Employees.EmployeeId in (" + EmployeeIds +") and Proll_EmployeeDailyStatuory.AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                SmartOfficePayroll_FillDataTable(TextCmd, "", objDailyWagedTheoriticalDataTable);

                TextCmd = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.Grade, Employees.Team, Employees.Designation, PRoll_EmployeeDailyActualPresentDays.AttendanceDate, PRoll_EmployeeDailyActualPresentDays.AbsentDays, PRoll_EmployeeDailyActualPresentDays.NetEarning FROM PRoll_EmployeeDailyActualPresentDays INNER JOIN Employees ON PRoll_EmployeeDailyActualPresentDays.EmployeeId = Employees.EmployeeId  where Employees.EmployeeId in (" + EmployeeIds + ") and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                SmartOfficePayroll_FillDataTable(TextCmd, "", objActualStaticsDataTable);

                TextCmd = "SELECT  Proll_EmpActualDailyTheoriticalDeduction.*,SalaryHeadName from Proll_EmpActualDailyTheoriticalDeduction inner join Proll_SalaryHeads on Proll_EmpActualDailyTheoriticalDeduction.SalaryHeadId=Proll_SalaryHeads.SalaryHeadId where EmployeeId in (" + EmployeeIds + ") and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
                SmartOfficePayroll_FillDataTable(TextCmd, "", objActualTheoriticalDataTable);

            }
            finally
            {
                CloseConnection();
            }

            objDataSet.Tables.Add(objDailyWageReportDataTable);
            objDataSet.Tables.Add(objDailyWagedTheoriticalDataTable);
            objDataSet.Tables.Add(objActualStaticsDataTable);
            objDataSet.Tables.Add(objActualTheoriticalDataTable);
            return objDataSet;
        }

        /// <summary>
        /// Returns 0 when gratuity does not apply or the company's gratuity salary head id is 0 or
        /// less. Otherwise it takes the formula linked to that head in the salary structure,
        /// choosing the version whose ValidFrom..ValidTo covers SalaryMonthYear with the latest
        /// ValidFrom. It turns that formula into a plain numeric expression and evaluates it.
        /// objTheoriticalDataTable must have SalaryHeadName and SalaryHeadAmount columns.
        /// </summary>
        public decimal CalculateGratuity(bool IsGartuityApplicable, int EmployeeId,int SalaryStructureId, string SalaryMonthYear, DataTable objTheoriticalDataTable)
        {
            decimal GratuityAmount = 0;

            if (IsGartuityApplicable == true)
            {
                MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
                MasterCompany objMasterCompany;
                objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();

                int SalaryHeadId = objMasterCompany.GratuityDedutionSalaryHeadId;

                if (SalaryHeadId > 0)
                {
                    string TextCmd = "Select top 1 FormulaId from PRoll_SalaryStructureHeads where SalaryStructureId=" + SalaryStructureId.ToString() + " and SalaryHeadId=" + SalaryHeadId.ToString() + " and #" + SalaryMonthYear + "# between ValidFrom and ValidTo order by ValidFrom desc";
                    int FormulaId = SmartOfficePayroll_ExecuteScalarInt(TextCmd, "");

                    TextCmd = "Select top 1 Expression from PRoll_Formula where FormulaId=" + FormulaId.ToString();
                    string Expression = SmartOfficePayroll_ExecuteScalarString(TextCmd, "");


                    // Each row replaces every Component{Name} token with that head's amount. For
                    // example, Component{Basic}*4.81/100 with a Basic row of 10000 becomes
                    // 10000*4.81/100, which NCalc evaluates to 481. Components are replaced before
                    // the {Gross Salary} and {CTC} placeholders, so a whole Component{...} token
                    // is consumed first.
                    foreach (DataRow drTheoritical in objTheoriticalDataTable.Rows)
                    {
                        decimal Amount = Convert.ToDecimal(drTheoritical["SalaryHeadAmount"]);
                        string SalaryHeadName = Convert.ToString(drTheoritical["SalaryHeadName"]);
                        SalaryHeadName = "Component{" + SalaryHeadName + "}";
                        Expression = Expression.Replace(SalaryHeadName, Amount.ToString());
                    }

                    decimal GrossAmount = 0;
                    decimal CTCAmount = 0;

                    DataTable objGrossDatable = new DataTable();
                    // Takes the most recent gross/CTC record effective on or before the month. If
                    // none exists, both values stay 0 and the placeholders below are replaced with
                    // 0.
                    TextCmd = "select top 1 GrossSalary,CTC from EmployeesGrossCTC where #" + SalaryMonthYear + "#>=EffectiveFrom and EmployeeId=" + EmployeeId.ToString() + " order by EffectiveFrom desc";

                    SmartOfficePayroll_FillDataTable(TextCmd, "", objGrossDatable);
                    if (objGrossDatable.Rows.Count > 0)
                    {
                        GrossAmount = Convert.ToDecimal(objGrossDatable.Rows[0]["GrossSalary"]);
                        CTCAmount = Convert.ToDecimal(objGrossDatable.Rows[0]["CTC"]);

                    }
                    Expression = Expression.Replace("{Gross Salary}", GrossAmount.ToString());
                    Expression = Expression.Replace("{CTC}", CTCAmount.ToString());


                    NCalc.Expression exp = new NCalc.Expression(Expression);


                    // Evaluate returns an object, and Convert.ToDecimal turns it into the returned
                    // gratuity amount.
                    var result = exp.Evaluate();
                    GratuityAmount = Convert.ToDecimal(result);
                }
            }

            return GratuityAmount;
        }

        /// <summary>
        /// Builds a one-table list describing an employee's theoretical monthly CTC. It holds one
        /// row per positive fixed earning that also exists in the salary structure for that month,
        /// ordered by DisplayOrderId, followed by an employer PF row, an employer ESIC row and a
        /// Gratuity row. EmployeeId must parse as an int and SalaryMonth as a date. Earnings are
        /// found only where the stored SalaryMonthYear equals that date formatted yyyy-MM-dd.
        /// </summary>
        public List<DataTable> EmployeeCTCReport(String EmployeeId, String SalaryMonth, int FinancialYear)
        {
            List<DataTable> objDataTable=new List<DataTable>();
            DateTime dtStartDate = Convert.ToDateTime(FinancialYear.ToString() + "-04-01");
            DateTime dtEndDate = Convert.ToDateTime((FinancialYear + 1).ToString() + "-03-01");

            EmployeeManagement objEmployeeManagement = new EmployeeManagement();

            Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            DateTime expSalaryMonth = Convert.ToDateTime(SalaryMonth);
            DataTable objSalaryStructure = objEmployeeManagement.GetSalaryStructureHeadsDataTable(objEmployee.SalaryStructureId, expSalaryMonth.ToString("yyyy-MM-dd"),true);

            DataTable objEarningTable = new DataTable();
            String TextCmd = "SELECT * from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + expSalaryMonth.ToString("yyyy-MM-dd") + "#  and SalaryHeadAmount>0";
            SmartOfficePayroll_FillDataTable(TextCmd,"", objEarningTable);

            DataTable objEarningsCTC = new DataTable();
            // The inner join keeps only earning heads present in the salary structure. Missing
            // flags default to false, and missing PF/ESIC percentages and display order default to
            // 100, so an unordered head sorts after any head ordered below 100. The SalaryHeadName
            // and SalaryHeadAmount names are the columns CalculateGratuity reads.
            var objEarning = from table2 in objEarningTable.AsEnumerable()
                                                                    join table1 in objSalaryStructure.AsEnumerable()
                                                                    on table2["SalaryHeadId"] equals table1["SalaryHeadId"]
                                                                    
                             select new
                             {
                                 Id = 0,
                                 EmployeeId = Convert.ToInt32(table2["EmployeeId"]),
                                 SalaryMonthYear = Convert.ToDateTime(table2["SalaryMonthYear"]),
                                 SalaryHeadId = Convert.ToInt32(table2["SalaryHeadId"]),
                                 SalaryHeadAmount = Convert.ToDecimal(table2["SalaryHeadAmount"]),
                                 SubCategory = Convert.ToString(table1["SubCategory"]),
                                 SalaryHeadName = Convert.ToString(table1["SalaryHeadName"]),
                                 IsVolPFDependOn = (table1["IsVolPFDependOn"] == DBNull.Value)? false : Convert.ToBoolean(table1["IsVolPFDependOn"]),
                                 IsESICDependOn = (table1["IsESICDependOn"] == DBNull.Value) ? false : Convert.ToBoolean(table1["IsESICDependOn"]),
                                 IsPTDependOn = (table1["IsPTDependOn"] == DBNull.Value) ? false : Convert.ToBoolean(table1["IsPTDependOn"]),
                                 IsPFDependOn = (table1["IsPFDependOn"] == DBNull.Value) ? false:Convert.ToBoolean(table1["IsPFDependOn"]),
                                 PFPercentage =((table1["PFPercentage"] != DBNull.Value)?Convert.ToInt16(table1["PFPercentage"]):100),
                                 DisplayOrderId=((table1["DisplayOrderId"] != DBNull.Value)?Convert.ToInt16(table1["DisplayOrderId"]):100),
                                 ESICPercentage =((table1["ESICPercentage"] != DBNull.Value) ? Convert.ToInt16(table1["ESICPercentage"]) : 100)
                             };


            // MoreLinq's ToDataTable creates one column per property of the anonymous type, so
            // later steps see exactly these column names.
            if (objEarning != null)
                objEarningsCTC = objEarning.ToDataTable();

            // Sorting happens before the calculations and the report loop, so output rows follow
            // DisplayOrderId ascending.
            objEarningsCTC = CommonFunction.SortDataTable(objEarningsCTC, "DisplayOrderId", "ASC");

            CompanyManagement objCompanyManagement = new CompanyManagement();
            Company objCompany = objCompanyManagement.GetCompanyDetails(objEmployee.CompanyId);

            // Age is counted in whole years from date of birth to today. It is passed to the PF
            // calculation together with the pension and PF-number flags.
            int EmpAge = CommonFunction.DateDiff_int(DateInterval.Year,objEmployee.DOB,DateTime.Now);

            // All three calculations take the month as yyyy-MM-dd and the same sorted earnings
            // table. Below, only PF Item2 plus Item3, ESI Item2 and the gratuity amount are used.
            Tuple<decimal, decimal, decimal, decimal> PF = CalculatePFAndVolPF(expSalaryMonth.ToString("yyyy-MM-dd"), objEmployee.EmployeeId.ToString(), objEarningsCTC, objCompany.PFGroupId, objEmployee.IsZeroPension, EmpAge, objEmployee.ISPFNo);
            Tuple<decimal, decimal> ESI = CalculateESI(expSalaryMonth.ToString("yyyy-MM-dd"), objEmployee.EmployeeId.ToString(), objEarningsCTC, objCompany.ESIGroupId);
            decimal decGraturity = CalculateGratuity(objEmployee.ISGratuity, objEmployee.EmployeeId, objEmployee.SalaryStructureId, expSalaryMonth.ToString("yyyy-MM-dd"), objEarningsCTC);

            Payroll.EmployeeCTCTheoriticalDataTable objEmployeeReportDataTable = new Payroll.EmployeeCTCTheoriticalDataTable();
            foreach (DataRow drEarnings in objEarningsCTC.Rows)
            {
                Payroll.EmployeeCTCTheoriticalRow objSalaryHeadRow = objEmployeeReportDataTable.NewEmployeeCTCTheoriticalRow();
                objSalaryHeadRow.EmployeeCode = objEmployee.EmployeeCode;
                objSalaryHeadRow.EmployeName = objEmployee.EmployeeName;
                objSalaryHeadRow.Department = objEmployee.DepartmentSName;
                objSalaryHeadRow.Designation = objEmployee.Designation;
                objSalaryHeadRow.SubCategory = drEarnings["SubCategory"].ToString();
                objSalaryHeadRow.SalaryHeadName = drEarnings["SalaryHeadName"].ToString();
                objSalaryHeadRow.SalaryHeadAmount = drEarnings["SalaryHeadAmount"].ToString();
                objEmployeeReportDataTable.AddEmployeeCTCTheoriticalRow(objSalaryHeadRow);
            }

            // Heads 9 and 10 are loaded and then picked by the exact names EmployerPF and
            // EmployerESIC. The rows below read SubCategory from both results, so both names must
            // be present among those heads.
            TextCmd = "Select * from proll_SalaryHeads where SalaryHeadId in (9,10)";
            DataTable objSalaryHeads = new DataTable();
            SmartOfficePayroll_FillDataTable(TextCmd,"", objSalaryHeads);

            Payroll.EmployeeCTCTheoriticalRow objSalaryHeadRowPF = objEmployeeReportDataTable.NewEmployeeCTCTheoriticalRow();
            DataRow drPF = objSalaryHeads.Select("SalaryHeadName='EmployerPF'").FirstOrDefault();
            objSalaryHeadRowPF.EmployeeCode = objEmployee.EmployeeCode;
            objSalaryHeadRowPF.EmployeName = objEmployee.EmployeeName;
            objSalaryHeadRowPF.Department = objEmployee.DepartmentSName;
            objSalaryHeadRowPF.Designation = objEmployee.Designation;
            objSalaryHeadRowPF.SubCategory = drPF["SubCategory"].ToString();
            objSalaryHeadRowPF.SalaryHeadName = drPF["SalaryHeadName"].ToString();
            // The employer PF row shows the sum of the second and third PF items.
            objSalaryHeadRowPF.SalaryHeadAmount =(PF.Item2+PF.Item3).ToString();
            objEmployeeReportDataTable.AddEmployeeCTCTheoriticalRow(objSalaryHeadRowPF);

            Payroll.EmployeeCTCTheoriticalRow objSalaryHeadRowESI = objEmployeeReportDataTable.NewEmployeeCTCTheoriticalRow();
            DataRow drESI = objSalaryHeads.Select("SalaryHeadName='EmployerESIC'").FirstOrDefault();
            objSalaryHeadRowESI.EmployeeCode = objEmployee.EmployeeCode;
            objSalaryHeadRowESI.EmployeName = objEmployee.EmployeeName;
            objSalaryHeadRowESI.Department = objEmployee.DepartmentSName;
            objSalaryHeadRowESI.Designation = objEmployee.Designation;
            objSalaryHeadRowESI.SubCategory = drESI["SubCategory"].ToString();
            objSalaryHeadRowESI.SalaryHeadName = drESI["SalaryHeadName"].ToString();
            objSalaryHeadRowESI.SalaryHeadAmount = (ESI.Item2).ToString();
            objEmployeeReportDataTable.AddEmployeeCTCTheoriticalRow(objSalaryHeadRowESI);


            Payroll.EmployeeCTCTheoriticalRow objSalaryHeadRowGrat = objEmployeeReportDataTable.NewEmployeeCTCTheoriticalRow();
         
            objSalaryHeadRowGrat.EmployeeCode = objEmployee.EmployeeCode;
            objSalaryHeadRowGrat.EmployeName = objEmployee.EmployeeName;
            objSalaryHeadRowGrat.Department = objEmployee.DepartmentSName;
            objSalaryHeadRowGrat.Designation = objEmployee.Designation;
            // No salary head row is looked up for gratuity, so this row reuses the EmployerESIC
            // head's SubCategory.
            objSalaryHeadRowGrat.SubCategory = drESI["SubCategory"].ToString();
            objSalaryHeadRowGrat.SalaryHeadName = "Gratuity";
            // Convert.ToInt64 rounds to the nearest whole number, with ties going to even: 480.5
            // gives 480 and 481.5 gives 482.
            objSalaryHeadRowGrat.SalaryHeadAmount =Convert.ToInt64(decGraturity).ToString();
            objEmployeeReportDataTable.AddEmployeeCTCTheoriticalRow(objSalaryHeadRowGrat);

            objDataTable.Add(objEmployeeReportDataTable);
            return objDataTable;

           
        }

        /// <summary>
        /// Returns one table of gratuity disbursement rows joined with employee, company and
        /// department names. FilterExpression is appended after WHERE as raw SQL, so the caller
        /// must supply a complete, non-empty condition written against these table names.
        /// </summary>
        public DataSet EmployeeGratuityReport(String FilterExpression)
        {
            DataSet objDataSet = new DataSet();
            DataTable objPayroll_EmployeeGratuityDisbrusment = new DataTable();

            String TextCmd = "SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Employees.CompanyId, Employees.DepartmentId, PRoll_EmployeeGratuityDisbrusment.*, Departments.DepartmentFName, Companies.CompanyFName, Employees.DOJ, Employees.DOR, Employees.Designation, Employees.DOB FROM ((Employees INNER JOIN PRoll_EmployeeGratuityDisbrusment ON Employees.EmployeeId = PRoll_EmployeeGratuityDisbrusment.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where " + FilterExpression + "";
            SmartOfficePayroll_FillDataTable(TextCmd,"", objPayroll_EmployeeGratuityDisbrusment);
            objDataSet.Tables.Add(objPayroll_EmployeeGratuityDisbrusment);

            return objDataSet;
        }

        /// <summary>
        /// Pivots arrear amounts for one payroll month into one row per employee. Each row has
        /// EmployeeCode and EmployeeName, then one column per distinct salary head name found among
        /// the arrear rows, then the summary columns. Only employees with at least one arrear row
        /// appear.
        /// </summary>
        public DataTable ArrearSheetReport(String SalaryMonthYear, String EmployeeIds)
        {
            DataTable objArrearAmountDatatable = new DataTable();
            DataTable objSalaryHeadDatatable = new DataTable();

            DataTable objExportDatatable = new DataTable();

            objExportDatatable.Columns.Add("EmployeeCode");
            objExportDatatable.Columns.Add("EmployeeName");
            EmployeeIds = SafeIdList(EmployeeIds);
            SalaryMonthYear = SafeDateText(SalaryMonthYear);
           

            String TextCmd = "SELECT PRoll_EmployeeArrearAmount.*, PRoll_SalaryHeads.SalaryHeadName, Employees.EmployeeCode, Employees.EmployeeName FROM (PRoll_EmployeeArrearAmount INNER JOIN Employees ON PRoll_EmployeeArrearAmount.EmployeeId = Employees.EmployeeId) INNER JOIN PRoll_SalaryHeads ON PRoll_EmployeeArrearAmount.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId where Employees.EmployeeId in(" + EmployeeIds + ") and PRoll_EmployeeArrearAmount.PayrollMonth=#" + SalaryMonthYear + "#";
            SmartOfficePayroll_FillDataTable(TextCmd,"", objArrearAmountDatatable);

            TextCmd = "Select *from PRoll_SalaryHeads";
            SmartOfficePayroll_FillDataTable(TextCmd,"", objSalaryHeadDatatable);

            // ToTable with true returns distinct values, so each head name becomes exactly one
            // column and each employee exactly one row.
            DataTable objdistint = objArrearAmountDatatable.DefaultView.ToTable( /*Distinct*/ true, "SalaryHeadName");
            DataTable objDistinctEmployee = objArrearAmountDatatable.DefaultView.ToTable( true, "EmployeeId");



            foreach (DataRow dr in objdistint.Rows)
            {
                // Columns added without a type are string columns, so the decimal amounts written
                // later are held as text.
                objExportDatatable.Columns.Add(dr["SalaryHeadName"].ToString());
            }

            objExportDatatable.Columns.Add("Arr_Earning_Total");
            objExportDatatable.Columns.Add("Actual_Arr_ESIC");
            objExportDatatable.Columns.Add("Arr_Deduction_Total");
            objExportDatatable.Columns.Add("Arr_Net Amount");
            objExportDatatable.Columns.Add("Arr_Days");
            
            EmployeeSalarySheetManagement objSalarySheetManagement = new EmployeeSalarySheetManagement();
            foreach (DataRow dr in objDistinctEmployee.Rows)
            {
                int EmpId = Convert.ToInt32(dr["EmployeeId"]);

                // Select filters the arrear rows already loaded in memory. Per employee, only the
                // employee details and the arrear-days lookup go back to the database.
                DataRow[] EmpDataRow = objArrearAmountDatatable.Select("EmployeeId=" + EmpId.ToString());

                DataRow dr_Export = objExportDatatable.NewRow();

                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(EmpId);


                dr_Export["EmployeeCode"] = objEmployee.EmployeeCode;
                dr_Export["EmployeeName"] = objEmployee.EmployeeName;

                decimal Earningstotal = 0;

                // Each arrear row writes its amount under its head's column and adds it to the
                // running total, with a null amount counted as 0. For example, Basic 500 and HRA
                // 200 fill those two cells and give Arr_Earning_Total 700. If two rows share a
                // head, the cell keeps the last amount while both count in the total.
                foreach (DataRow dr1 in EmpDataRow)
                {
                   
                    decimal Amount = dr1["ArrearAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["ArrearAmount"]);
                    dr_Export[dr1["SalaryHeadName"].ToString()] = Amount;
                    Earningstotal = Earningstotal + Amount;
                  }

                dr_Export["Arr_Earning_Total"] = Earningstotal;

                // Arrear days come from EmployeeSalarySheetManagement, using the checked month
                // text and the employee id.
                decimal expArrearDays = objSalarySheetManagement.GetArrearDaysByEmployeeId(SalaryMonthYear, EmpId.ToString());
                dr_Export["Arr_Days"] = expArrearDays;

                objExportDatatable.Rows.Add(dr_Export);
            }
            return objExportDatatable;

        }

        /// <summary>
        /// Upserts a customized format keyed by CustomizeFormatName. A lookup result of 0 is taken
        /// to mean no such format exists and leads to an insert. Otherwise every row with that name
        /// gets the new FieldName and FieldHaderName. Text values become empty when null and have
        /// single quotes doubled, so they stay inside the SQL string literals.
        /// </summary>
        public void AddCustomizedPayrollReport(ReportModel objReportModel)
        {
            String TextCmd = "select * from PRoll_CustomizePayrollReport where  CustomizeFormatName = '" + (objReportModel.CustomizeFormatName ?? "").Replace("'", "''") + "'";
            int CustomizeFormatName= SmartOfficePayroll_ExecuteScalarInt(TextCmd,"");
            try
            {
                OpenConnection();
                if (CustomizeFormatName==0){

                String TextCmd1 = " INSERT INTO PRoll_CustomizePayrollReport ( CustomizeFormatName,FieldName,FieldHaderName) Values ('" + (objReportModel.CustomizeFormatName ?? "").Replace("'", "''") +  "','" + (objReportModel.FieldName ?? "").Replace("'", "''") + "','" + (objReportModel.FieldHaderName ?? "").Replace("'", "''") + "' )";
                SmartOfficePayroll_ExecuteNonQuery(TextCmd1,"");
                }
                else
                {

                    String TextCmd2 = "UPDATE PRoll_CustomizePayrollReport  SET   FieldName='" + (objReportModel.FieldName ?? "").Replace("'", "''") + "',FieldHaderName='" + (objReportModel.FieldHaderName ?? "").Replace("'", "''") + "' WHERE  CustomizeFormatName = '" + (objReportModel.CustomizeFormatName ?? "").Replace("'", "''") + "'";
                    SmartOfficePayroll_ExecuteNonQuery(TextCmd2,"");

                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Rejects text containing # or a single quote, because either would end the surrounding #
        /// date literal or quoted string early. Null and any other text are returned unchanged, and
        /// the text is not checked to be a date.
        /// </summary>
        private static string SafeDateText(string Value)
        {
            if (Value != null && (Value.IndexOf('#') >= 0 || Value.IndexOf('\'') >= 0))
                throw new ArgumentException("Invalid date value.");
            return Value;
        }

        /// <summary>
        /// Deletes one format row by its CustomizePayrollReportId. The id is an int formatted into
        /// the SQL, so it needs no quoting.
        /// </summary>
        public void RemoveCustomizedFormat(int CustomizedFormatId)
        {
            try
            {
                OpenConnection();
                String TextCmd = "Delete From PRoll_CustomizePayrollReport Where CustomizePayrollReportId = " + CustomizedFormatId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(TextCmd,"");

            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Runs the caller's SQL text and filter through the fill helper into the caller's table
        /// and returns that same instance.
        /// </summary>
        public DataTable GetDatasForSelectedFields(string TextCmd, string FilterExpression , ref DataTable objGetDataTable)
        {
            SmartOfficePayroll_FillDataTable(TextCmd, FilterExpression, objGetDataTable);
            return objGetDataTable;
        }

        /// <summary>
        /// Reads every customized format row and maps the first table to ReportModel objects
        /// through CommonFunction.ConvertDataTable. Mapping finishes before the finally disposes
        /// the DataSet; the list is returned afterward.
        /// </summary>
        public List<ReportModel> GetCustomizePayrollReportFormat()
        {
            DataSet objDataSet = new DataSet();
            List<ReportModel> CustomizeFormatReports = new List<ReportModel>();
            try
            {
                OpenConnection();

                String TextCmd = "SELECT * FROM   PRoll_CustomizePayrollReport ";
                SmartOfficePayroll_FillDataset(TextCmd,"", objDataSet);

                CustomizeFormatReports = CommonFunction.ConvertDataTable<ReportModel>(objDataSet.Tables[0]);

            }
            finally
            {
                objDataSet.Dispose();
                CloseConnection();
            }
            return CustomizeFormatReports;
        }
    }
}

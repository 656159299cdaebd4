/*
 * Builds two per-employee report tables from a comma-separated list of employee ids and computes
 * the PF and ESI amounts that one of them needs. FactoryAct fills one row per employee with
 * personal and company details, plus head counts of active staff that are taken once for the whole
 * report. EmployeeCTCReport loads each employee's row and that month's fixed earning rates. It
 * passes that earning table to CalculatePFAndVolPF, CalculateESI and CalculatePT, then merges
 * their results with the fixed deduction rates into columns of names and amounts joined by
 * newlines. Both calculators read the newest PF/ESIC rate row effective on or before the salary
 * month, and they return amounts rounded to whole numbers or zeros.
 */
using MoreLinq;
using NCalc;
using TorroTec.Models;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web.UI.WebControls;

namespace TorroTec.DataAccessLayer
{
    public partial class RepotManagement : DatabaseGlobal
    {

        /// <summary>
        /// Returns one row per id in EmployeeIds, with the given salary month, factory name, act
        /// and state repeated on every row. SalaryMonthYear is parsed with Convert.ToDateTime for
        /// each row, so it must be a parsable date. If there are no usable ids, the table comes
        /// back with its columns and no rows.
        /// </summary>
        public DataTable FactoryAct(string EmployeeIds, string SalaryMonthYear, string FactoryName, string FactoryAct, string State)
        {
            // Every column is a string, so counts, age and dates are stored as text.
            DataTable FormTable = new DataTable();
            FormTable.Columns.Add("EmployeeName", typeof(string));
            FormTable.Columns.Add("EmployeeCode", typeof(string));
            FormTable.Columns.Add("SalaryMonth", typeof(string));
            FormTable.Columns.Add("FactoryName", typeof(string));
            FormTable.Columns.Add("FactoryAct", typeof(string));
            FormTable.Columns.Add("State", typeof(string));
            FormTable.Columns.Add("DOJ", typeof(string));
            FormTable.Columns.Add("DOB", typeof(string));
            FormTable.Columns.Add("DOC", typeof(string));
            FormTable.Columns.Add("FatherName", typeof(string));
            FormTable.Columns.Add("ResidentialAddress", typeof(string));
            FormTable.Columns.Add("Gender", typeof(string));
            FormTable.Columns.Add("PFNo", typeof(string));
            FormTable.Columns.Add("ESINo", typeof(string));
            FormTable.Columns.Add("OfficialMobile", typeof(string));
            FormTable.Columns.Add("CompanyName", typeof(string));
            FormTable.Columns.Add("BranchAddress", typeof(string));
            FormTable.Columns.Add("ComapnyNameWithBranchAddress", typeof(string));
            FormTable.Columns.Add("EmployeeAge", typeof(string));
            FormTable.Columns.Add("Designation", typeof(string));
            FormTable.Columns.Add("WomenCount", typeof(string));
            FormTable.Columns.Add("MenCount", typeof(string));
            FormTable.Columns.Add("TotalWorkers", typeof(string));
            string CompanyName = "";
           
            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            // CompanyName comes from the master company, not from the employee's own company,
            // while the branch address column comes from the employee's company row.
            MasterCompany objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();
            CompanyName = objMasterCompany.MasterCompanyName;

            // These counts cover all active employees (RecordStatus = 1), not only the ids passed
            // in. They are computed once, so every row carries the same numbers. TotalWorkers has
            // no gender filter, so it can exceed WomenCount plus MenCount when Gender holds any
            // other value.
            int WomenCount = SmartOfficePayroll_ExecuteScalarInt(@"Select Count(*)  from Employees where  Gender = 'Female' and RecordStatus = 1 ", "");
            int MenCount = SmartOfficePayroll_ExecuteScalarInt(@"Select Count(*)  from Employees where  Gender = 'Male' and RecordStatus = 1 ", "");
            int TotalWorkers = SmartOfficePayroll_ExecuteScalarInt(@"Select Count(*)  from Employees where RecordStatus = 1 ", "");
            int TotalActive = SmartOfficePayroll_ExecuteScalarInt(@"Select Count(*)  from Employees where RecordStatus = 1 ", "");
            var TotalInactive = SmartOfficePayroll_ExecuteScalarInt(@"Select Count(*)  from Employees where RecordStatus = 1 ", "");

            // Empty or whitespace entries, such as the one a trailing comma in "5,7," produces,
            // are skipped. Any other entry must convert to an int, or Convert.ToInt32 throws
            // FormatException. Rows follow the order of the ids, and a repeated id gives a
            // repeated row.
            foreach (string employeeId in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(employeeId))
                {
                    DataSet myDataSet = new DataSet();
                    DataTable EmployeeTable = new DataTable();

                    // The inner joins return no row for an employee whose company or department is
                    // missing. The code below reads Rows[0], so every id passed must resolve to a
                    // joined row.
                    string strsql = "SELECT Employees.*, Companies.CompanySName, Companies.CompanyAddress , Departments.DepartmentSName FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where EmployeeId=" + Convert.ToInt32(employeeId) + "";
                    SmartOfficePayroll_FillDataTable(strsql, "", EmployeeTable, "");

                    // Age is counted in whole years from DOB to today, not to the salary month. So
                    // a form regenerated later for the same month can show a different age. With no
                    // DOB stored the age is 0.
                    int EmployeeAge = EmployeeTable.Rows[0]["DOB"] == DBNull.Value ? 0 : CommonFunction.DateDiff_int(DateInterval.Year, Convert.ToDateTime(EmployeeTable.Rows[0]["DOB"]), System.DateTime.Now.Date);
                   
                    
                    // The argument order must match the column order added above, because
                    // DataRowCollection.Add assigns values by position. All dates use the
                    // dd-MMM-yyyy format; a date that is not stored is left blank.
                    FormTable.Rows.Add(EmployeeTable.Rows[0]["EmployeeName"], EmployeeTable.Rows[0]["EmployeeCode"], Convert.ToDateTime(SalaryMonthYear).ToString("dd-MMM-yyyy"), FactoryName, FactoryAct, State, (EmployeeTable.Rows[0]["DOJ"] == DBNull.Value ? "" : Convert.ToDateTime(EmployeeTable.Rows[0]["DOJ"]).ToString("dd-MMM-yyyy")), (EmployeeTable.Rows[0]["DOB"] == DBNull.Value ? "" : Convert.ToDateTime(EmployeeTable.Rows[0]["DOB"]).ToString("dd-MMM-yyyy")), (EmployeeTable.Rows[0]["DOC"] == DBNull.Value ? "" : Convert.ToDateTime(EmployeeTable.Rows[0]["DOC"]).ToString("dd-MMM-yyyy")), EmployeeTable.Rows[0]["FatherName"], EmployeeTable.Rows[0]["ResidentialAddress"], EmployeeTable.Rows[0]["Gender"], EmployeeTable.Rows[0]["PFNo"], EmployeeTable.Rows[0]["ESINo"], EmployeeTable.Rows[0]["OfficialMobile"], CompanyName, EmployeeTable.Rows[0]["CompanyAddress"], CompanyName + " & " + EmployeeTable.Rows[0]["CompanyAddress"]?.ToString(), EmployeeAge, EmployeeTable.Rows[0]["Designation"], WomenCount, MenCount, TotalWorkers);
                }
            }

            return FormTable;
        }

        /// <summary>
        /// Builds the CTC breakdown, one row per employee id. Earnings (part A), deductions and
        /// employer-side costs (part B) are each a pair of newline-joined strings: names in one
        /// column and formatted amounts in the other, so a report can print them line for line.
        /// Blank ids are skipped as in FactoryAct.
        /// </summary>
        public DataTable EmployeeCTCReport(string EmployeeIds, string SalaryMonthYear)
        {
            bool ShowEnglishData = true;
            MasterCompanyManagement objMasterCompanyManagement = new MasterCompanyManagement();
            // ShowEnglishData is the opposite of the master company's Hindi setting and is passed
            // to every currency conversion below.
            ShowEnglishData = !objMasterCompanyManagement.GetIsShowHindi();
            int EmployeeAge = 0;
            bool IsESINo = false;
            int ESIGroupId = 0, StateId = 0, Ismetro = 0, PTGroupId = 0, PFGroupId = 0;
            bool IsPFNo = false, RestrictESIWages = false, RestrictPFWages = false, IsZeroPT = false;
            string Gender = "Male";
            bool IsZeroPension = false;
            bool IsVoluntaryPF = false;
            DataTable FormTable = new DataTable();
            // Every column is a string, so the totals are stored already formatted for display.
            FormTable.Columns.Add("EmployeeName", typeof(string));
            FormTable.Columns.Add("EmployeeCode", typeof(string));
            FormTable.Columns.Add("DepartmentSName", typeof(string));
            FormTable.Columns.Add("Designation", typeof(string));
            FormTable.Columns.Add("DOJ", typeof(string));
            FormTable.Columns.Add("SalaryMonth", typeof(string));
            FormTable.Columns.Add("EarningAHead", typeof(string));
            FormTable.Columns.Add("EarningAAmount", typeof(string));
            FormTable.Columns.Add("TotalEarning", typeof(string));
            FormTable.Columns.Add("TotalOnHand", typeof(string));
            FormTable.Columns.Add("TotalCTC", typeof(string));
            FormTable.Columns.Add("DeductionHeadName", typeof(string));
            FormTable.Columns.Add("DeductionHeadAmount", typeof(string));
            FormTable.Columns.Add("TotalDeduction", typeof(string));
            FormTable.Columns.Add("EarningBHeadName", typeof(string));
            FormTable.Columns.Add("EarningBHeadAmount", typeof(string));
            FormTable.Columns.Add("TotalEarningB", typeof(string));
            FormTable.Columns.Add("CompanyName", typeof(string));
            FormTable.Columns.Add("BranchAddress", typeof(string));
            foreach (string employeeId in EmployeeIds.Split(','))
            {
                if (!string.IsNullOrWhiteSpace(employeeId))
                {
                    // These accumulators are declared inside the loop, so each employee's totals
                    // start from zero.
                    decimal EmployeerCTCRW = default;
                    decimal DeductionRW = default;
                    decimal TotalOnHand = default;
                    decimal HeadAmount = default;
                    decimal CTCAmountB = default;
                    int SalaryStructureId = 0;
                    int GratuityDedutionSalaryHeadId = 0;
                    int BonusDedutionSalaryHeadId = 0;
                    bool IsZeroPension_emp = false;
                    DateTime DOJ = DateTime.MinValue;

                    DataSet myDataSet = new DataSet();
                    DataTable dataTable = new DataTable();
                    DataTable deducationDataTable = new DataTable();
                    DataTable EmployeeTable = new DataTable();

                    string strsql = "SELECT Employees.*, Companies.CompanySName, Companies.CompanyAddress, Departments.DepartmentSName FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where EmployeeId=" + Convert.ToInt32(employeeId) + "";
                    SmartOfficePayroll_FillDataTable(strsql, "", EmployeeTable, "");

                    String EmployeeName = "", EmployeeCode = "", DepartmentSName = "", DesignationId = "", CompanyAddress = "";
                    string CompanyName = "";

                    // The master company is read again for each employee. Besides the name, it
                    // supplies the gratuity and bonus deduction head ids used further down.
                    MasterCompany objMasterCompany = objMasterCompanyManagement.GetMasterCompanyDetails();
                    CompanyName = objMasterCompany.MasterCompanyName;
                    CompanyManagement objCompanyManagement = new CompanyManagement();
                    DateTime CompanyJoiningdate = DateTime.MinValue;
                    SalaryHeadManagement objSalaryHeadManagement = new SalaryHeadManagement();
                    // When the id matches no joined row, the name, code, department and DOJ fields
                    // keep their empty or minimum defaults, and a row is still added for that id.
                    if (EmployeeTable.Rows.Count > 0)
                    {
                        // Each company setting is read with its own scalar query on the employee's
                        // company. ESIGroupId gates the ESI calculation, and PFGroupId and
                        // PTGroupId are passed to the PF and PT calculators.
                        StateId = SmartOfficePayroll_ExecuteScalarInt("select top 1 StateId from Companies where CompanyId=" + EmployeeTable.Rows[0]["CompanyId"]?.ToString(), "");
                        Ismetro = SmartOfficePayroll_ExecuteScalarInt("select top 1 IsMetro from Companies where CompanyId=" + EmployeeTable.Rows[0]["CompanyId"]?.ToString(), "");
                        ESIGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 ESIGroupId from Companies where CompanyId=" + EmployeeTable.Rows[0]["CompanyId"]?.ToString(), "");
                        PFGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PFGroupId from Companies where CompanyId=" + EmployeeTable.Rows[0]["CompanyId"]?.ToString(), "");
                        PTGroupId = SmartOfficePayroll_ExecuteScalarInt("select top 1 PTGroupId from Companies where CompanyId=" + EmployeeTable.Rows[0]["CompanyId"]?.ToString(), "");
                        Gender = EmployeeTable.Rows[0]["Gender"].ToString();
                        EmployeeName = EmployeeTable.Rows[0]["EmployeeName"].ToString();
                        EmployeeCode = EmployeeTable.Rows[0]["EmployeeCode"].ToString();
                        // A missing DOJ becomes DateTime.MinValue, which the output row formats as
                        // a date in year 0001.
                        DOJ = EmployeeTable.Rows[0]["DOJ"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(EmployeeTable.Rows[0]["DOJ"].ToString());
                        // Convert.ToInt16 throws OverflowException above 32767. A null gives 0,
                        // and that 0 is then used as the structure filter in both rate queries.
                        SalaryStructureId = EmployeeTable.Rows[0]["SalaryStructureId"] != DBNull.Value ? Convert.ToInt16(EmployeeTable.Rows[0]["SalaryStructureId"].ToString()) : 0;
                        IsZeroPension_emp = EmployeeTable.Rows[0]["IsZeroPension"] != DBNull.Value && Convert.ToBoolean(EmployeeTable.Rows[0]["IsZeroPension"]);
                        // The age used by the PF zero-pension rules is counted from the DOB
                        // column. A missing DOB leaves DateTime.MinValue as the start date.
                        DateTime EmployeeJoiningDate = EmployeeTable.Rows[0]["DOB"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(EmployeeTable.Rows[0]["DOB"].ToString());
                        IsESINo = EmployeeTable.Rows[0]["IsESINo"] != DBNull.Value && Convert.ToBoolean(EmployeeTable.Rows[0]["IsESINo"]);
                        IsPFNo = EmployeeTable.Rows[0]["IsPFNo"] != DBNull.Value && Convert.ToBoolean(EmployeeTable.Rows[0]["IsPFNo"]);
                        IsZeroPT = EmployeeTable.Rows[0]["IsZeroPT"] != DBNull.Value && Convert.ToBoolean(EmployeeTable.Rows[0]["IsZeroPT"]);
                        EmployeeAge = CommonFunction.DateDiff_int(DateInterval.Year, EmployeeJoiningDate, System.DateTime.Now.Date);
                        DesignationId = EmployeeTable.Rows[0]["Designation"].ToString();
                        DepartmentSName = EmployeeTable.Rows[0]["DepartmentSName"].ToString();
                        CompanyAddress = EmployeeTable.Rows[0]["CompanyAddress"].ToString();
                    }
                    EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                    // The Designation column value is passed to GetDesignationById, and the text
                    // it returns is what the report shows as Designation.
                    DesignationId = objEmployeeManagement.GetDesignationById(DesignationId);

                    // Loads the employee's theoretical fixed earning rates for this month and
                    // structure. Each row is one head, with that head's PF, voluntary PF, ESIC and
                    // PT flags and percentages. The month is written as a yyyy-MM-dd date literal
                    // between # signs. This one table feeds the PF, ESI and PT calculations and
                    // the part-A earnings list, and its DisplayOrderId order sets the order of the
                    // earnings lines.
                    strsql = "SELECT PRoll_SalaryStructureHeads.SalaryHeadId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, PRoll_SalaryHeads.SalaryHeadName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryStructureHeads.PFPercentage, PRoll_SalaryStructureHeads.IsPFDependOn,PRoll_SalaryStructureHeads.IsVolPFDependOn, PRoll_SalaryStructureHeads.IsESICDependOn, PRoll_SalaryStructureHeads.ESICPercentage, PRoll_SalaryStructureHeads.IsPTDependOn, PRoll_SalaryStructureHeads.CalcType, PRoll_SalaryStructureHeads.FormulaId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear FROM PRoll_SalaryHeads INNER JOIN (PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId  where EmployeeId = " + Convert.ToInt32(employeeId) + " and SalaryStructureId=" + SalaryStructureId.ToString() + " and SalaryMonthYear = #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#  and PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId Not in (22) order by DisplayOrderId";
                    DataTable objSalaryStructureHeadsDataTable = new DataTable();
                    SmartOfficePayroll_FillDataTable(strsql, "", objSalaryStructureHeadsDataTable, "");

                    decimal TotalPF = 0;
                    decimal VoluntaryPF = 0;
                    decimal TotalESI = 0;
                    decimal TotalEmployeerCTCRW = 0;
                    decimal TotalPT = 0;
                    decimal TotalEmployeeCTCRW = 0;
                    decimal TotalCTCAmount = 0;
                    string EarningAHead = "";
                    string EarningAAmount = "";
                    string DeductionHeadName = "";
                    string DeductionHeadAmount = "";
                    string EarningBHeadName = "";
                    string EarningBHeadAmount = "";

                    decimal EmployerCPF = default(decimal);
                    decimal InterestAccount = default(decimal);
                    decimal AdministrativeCharges = default(decimal);
                    decimal InspectionCharges = default(decimal);
                    decimal EDelCharges = default(decimal);
                    decimal ESIC = default(decimal);
                    decimal Bonus = default(decimal);
                    decimal Bonuspercentage = default(decimal);
                    decimal InterestAccountEmployeer = default(decimal);
                    decimal AdministrativeChargesEmployeer = default(decimal);
                    decimal ESICEmployeer = default(decimal);
                    decimal EDelChargesEmployeer = default(decimal);
                    decimal InspectionChargesEmployeer = default(decimal);
                    decimal EmployerCPFEmployeeer = default(decimal);
                    decimal BonusEmployee = default(decimal);
                    decimal BonuspercentageEmployee = default(decimal);

                    // PF,ESI & PT

                    // PF
                    if (IsPFNo)
                    {
                        // Item1 is the employee PF share and Item4 the voluntary PF; both are
                        // summed into the PF deduction. Item2 is the employer's remaining share
                        // plus any moved pension, and Item3 is the employer pension part. Items 2
                        // and 3 are later added together for the CPF line.
                        var tupal = CalculatePFAndVolPF(Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"), employeeId, objSalaryStructureHeadsDataTable, PFGroupId, IsZeroPension_emp, EmployeeAge);
                        TotalPF = tupal.Item1 + tupal.Item4;
                        VoluntaryPF = tupal.Item2;
                        TotalEmployeerCTCRW = tupal.Item3;
                    }
                    // ESI
                    decimal TotalGrossESI = default;
                    decimal TotalESIEmployer = default;
                    // ESI runs only when the employee row has the ESI flag and the company has an
                    // ESI group; otherwise both ESI totals stay zero. CalculateESI also checks the
                    // employee's ESI flag itself.
                    if (IsESINo && ESIGroupId > 0)
                    {
                        var tupal = CalculateESI(Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"), employeeId, objSalaryStructureHeadsDataTable, ESIGroupId);
                        TotalGrossESI = tupal.Item1;
                        TotalESIEmployer = tupal.Item2;
                    }
                    // PT
                    TotalPT = CalculatePT(Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"), employeeId, objSalaryStructureHeadsDataTable, IsZeroPT, PTGroupId, Gender);

                    // The sum of employee PF (with voluntary PF), employee ESI and PT becomes the
                    // starting value of the deduction total.
                    decimal TotalDeduction = TotalPF + TotalGrossESI + TotalPT;
                    foreach (DataRow item in objSalaryStructureHeadsDataTable.Rows)
                    {
                        // Heads with a zero or negative amount are left out of part A.
                        if (Convert.ToDecimal(item["SalaryHeadAmount"]) > 0)
                        {
                            string SalaryHeadId = item["SalaryHeadId"].ToString();
                            AssignSalaryHeadsManagement AssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                            // An open component is listed only if its head is flagged for
                            // inclusion in CTC. A head that is not open is always listed.
                            bool IsOpenredcomponent = AssignSalaryHeadsManagement.IsOpenComponent(Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"), Convert.ToInt32(SalaryHeadId), SalaryStructureId);
                            if (IsOpenredcomponent)
                            {
                                bool IsIncludeInCTC = objSalaryHeadManagement.IsIncludeInCTCOnly(SalaryHeadId);

                                if (!IsIncludeInCTC)
                                {
                                    continue;
                                }
                            }

                            // Each included head adds one line to the name string and one to the
                            // amount string, so the two stay aligned. For example, Basic 10000 and
                            // HRA 4000 give two lines each and HeadAmount 14000.
                            EarningAHead = EarningAHead + item["SalaryHeadName"]?.ToString() + Environment.NewLine;
                            EarningAAmount = EarningAAmount + CommonFunction.ConvertStringToIndianCurrency(Convert.ToDecimal(item["SalaryHeadAmount"]), ShowEnglishData) + Environment.NewLine;
                            HeadAmount = HeadAmount + Convert.ToDecimal(item["SalaryHeadAmount"]);
                        }
                    }
                    // TotalOnHandAmount takes TotalOnHand before any deduction is added to it, and
                    // it is used only in TotalCost.
                    decimal TotalOnHandAmount = TotalOnHand;
                    // From here on, TotalOnHand holds the deduction total: PF, ESI and PT now,
                    // plus the fixed deductions listed below.
                    TotalOnHand = TotalOnHand + TotalDeduction;

                    // add extra row for pf,esi and pt
                    DeductionHeadName = "PF" + Environment.NewLine + "PT" + Environment.NewLine + "ESI" + Environment.NewLine + DeductionHeadName;
                    // The three amounts are written in the same PF, PT, ESI order as the names, so
                    // each line pairs with its label. Fixed deduction heads are appended after
                    // them.
                    DeductionHeadAmount = CommonFunction.ConvertStringToIndianCurrency(TotalPF, ShowEnglishData) + Environment.NewLine + CommonFunction.ConvertStringToIndianCurrency(TotalPT, ShowEnglishData) + Environment.NewLine + CommonFunction.ConvertStringToIndianCurrency(TotalGrossESI, ShowEnglishData) + Environment.NewLine + DeductionHeadAmount;

                    GratuityDedutionSalaryHeadId = objMasterCompany.GratuityDedutionSalaryHeadId;
                    BonusDedutionSalaryHeadId = objMasterCompany.BonusDedutionSalaryHeadId;

                    EmployeeTheoriticalAndActualFixedSalaryHeadManagement objEmployeeTheoriticalAndActualFixedSalaryHeadManagement = new EmployeeTheoriticalAndActualFixedSalaryHeadManagement();
                    // The gratuity and bonus amounts are the employee's theoretical deductions for
                    // the month under the head ids set on the master company.
                    decimal GratuityDedutionAmount = objEmployeeTheoriticalAndActualFixedSalaryHeadManagement.GetEmployeeTheoriticalDeductionByEmployeeId(Convert.ToInt32(employeeId), Convert.ToDateTime(SalaryMonthYear), GratuityDedutionSalaryHeadId);
                    string GratuityDedutionSalaryHeadName = objSalaryHeadManagement.GetSalaryHeadNameBySalaryHeadId(GratuityDedutionSalaryHeadId);

                    decimal BonusDedutionAmount = objEmployeeTheoriticalAndActualFixedSalaryHeadManagement.GetEmployeeTheoriticalDeductionByEmployeeId(Convert.ToInt32(employeeId), Convert.ToDateTime(SalaryMonthYear), BonusDedutionSalaryHeadId);
                    string BonusDedutionSalaryHeadName = objSalaryHeadManagement.GetSalaryHeadNameBySalaryHeadId(BonusDedutionSalaryHeadId);

                    // Employeer CTC Salary Info

                    EarningBHeadName = "CPF" + Environment.NewLine + "CESI";
                    // CPF is Item3 plus Item2 from the PF result, that is, the employer pension
                    // part plus the employer's remaining share, which together make the whole
                    // employer PF. CESI is the employer ESI.
                    EarningBHeadAmount = CommonFunction.ConvertStringToIndianCurrency(TotalEmployeerCTCRW + VoluntaryPF, ShowEnglishData) + Environment.NewLine + CommonFunction.ConvertStringToIndianCurrency(TotalESIEmployer, ShowEnglishData);

                    decimal CTCAmountBES = 0;

                    // Loads the employee's theoretical fixed deduction rates for the same month
                    // and structure. Each positive head flagged for CTC goes either to part B or
                    // to the deduction list.
                    string strsql1 = "SELECT PRoll_SalaryStructureHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName, PRoll_SalaryStructureHeads.PFPercentage, PRoll_SalaryStructureHeads.IsPFDependOn, PRoll_SalaryStructureHeads.IsESICDependOn, PRoll_SalaryStructureHeads.ESICPercentage, PRoll_SalaryStructureHeads.IsPTDependOn, PRoll_SalaryStructureHeads.CalcType, PRoll_SalaryStructureHeads.FormulaId, PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadAmount FROM PRoll_SalaryHeads INNER JOIN (PRoll_EmployeeTheoriticalFixedDeductionRates INNER JOIN PRoll_SalaryStructureHeads ON PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId = PRoll_SalaryStructureHeads.SalaryHeadId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId where EmployeeId = " + Convert.ToInt32(employeeId) + " and SalaryMonthYear = #" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "# and SalaryStructureId=" + SalaryStructureId.ToString();
                    SmartOfficePayroll_FillDataTable(strsql1, "", deducationDataTable, "");
                    foreach (DataRow item in deducationDataTable.Rows)
                    {
                        if (Convert.ToDecimal(item["SalaryHeadAmount"]) > 0)
                        {
                            string SalaryHeadId = item["SalaryHeadId"].ToString();
                            AssignSalaryHeadsManagement AssignSalaryHeadsManagement = new AssignSalaryHeadsManagement();
                            bool IsOpenredcomponent = AssignSalaryHeadsManagement.IsOpenComponent(Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd"), Convert.ToInt32(SalaryHeadId), SalaryStructureId);

                            // A head not flagged for CTC is skipped before the part-B check, so a
                            // part-B head needs both flags to appear.
                            bool isIncludeInCTC = objSalaryHeadManagement.IsIncludeInCTCOnly(SalaryHeadId);
                            bool isIncludeInCTCEarningB = objSalaryHeadManagement.IsIncludeInCTCEarningB(SalaryHeadId);

                            if (!isIncludeInCTC)
                            {
                                continue;
                            }

                            // Part-B heads add to CTCAmountB and to the employer-side list. Every
                            // other included head is an employee deduction and raises TotalOnHand.
                            if (isIncludeInCTCEarningB)
                            {
                                EarningBHeadName = EarningBHeadName + Environment.NewLine + item["SalaryHeadName"]?.ToString();
                                EarningBHeadAmount = EarningBHeadAmount + Environment.NewLine + CommonFunction.ConvertStringToIndianCurrency(Convert.ToDecimal(item["SalaryHeadAmount"]), ShowEnglishData);
                                CTCAmountB = CTCAmountB + Convert.ToDecimal(item["SalaryHeadAmount"]);
                            }
                            else
                            {
                                DeductionHeadName = DeductionHeadName + item["SalaryHeadName"]?.ToString() + Environment.NewLine;
                                DeductionHeadAmount = DeductionHeadAmount + CommonFunction.ConvertStringToIndianCurrency(Convert.ToDecimal(item["SalaryHeadAmount"]), ShowEnglishData) + Environment.NewLine;
                                TotalOnHand = TotalOnHand + Convert.ToDecimal(item["SalaryHeadAmount"]);
                            }
                        }
                    }

                    // The gratuity and bonus lines are shown only when their head ids are above
                    // zero, but their amounts enter TotalCTCAmountB in every case.
                    if (GratuityDedutionSalaryHeadId > 0)
                    {
                        EarningBHeadName = EarningBHeadName + Environment.NewLine + GratuityDedutionSalaryHeadName;
                        EarningBHeadAmount = EarningBHeadAmount + Environment.NewLine + CommonFunction.ConvertStringToIndianCurrency(GratuityDedutionAmount, ShowEnglishData);
                    }
                    if (BonusDedutionSalaryHeadId > 0)
                    {
                        EarningBHeadName = EarningBHeadName + Environment.NewLine + BonusDedutionSalaryHeadName;
                        EarningBHeadAmount = EarningBHeadAmount + Environment.NewLine + CommonFunction.ConvertStringToIndianCurrency(BonusDedutionAmount, ShowEnglishData);
                    }

                    // Example: employer pension 1250, remaining share 600, employer ESI 540,
                    // gratuity 800, bonus 1000 and part-B heads 500 give 4690.
                    decimal TotalCTCAmountB = TotalEmployeerCTCRW + VoluntaryPF + TotalESIEmployer + GratuityDedutionAmount + BonusDedutionAmount + CTCAmountB;

                    // Earnings minus deductions. With HeadAmount 20000 and TotalOnHand 2500, this
                    // gives 17500.
                    decimal TotalGross = HeadAmount - TotalOnHand;
                    // Part-A earnings plus the part-B employer costs. With the figures above,
                    // 20000 plus 4690 gives 24690, before TotalOnHandAmount is added.
                    decimal TotalCost = HeadAmount + TotalOnHandAmount + TotalCTCAmountB;

                    // Values are placed by position: HeadAmount fills TotalEarning, TotalGross
                    // fills TotalOnHand, TotalCost fills TotalCTC, TotalOnHand fills
                    // TotalDeduction, and TotalCTCAmountB fills TotalEarningB.
                    FormTable.Rows.Add(EmployeeName, EmployeeCode, DepartmentSName, DesignationId, DOJ.ToString("dd-MMM-yyyy"), Convert.ToDateTime(SalaryMonthYear).ToString("dd-MMM-yyyy"), EarningAHead, EarningAAmount, CommonFunction.ConvertStringToIndianCurrency(HeadAmount, ShowEnglishData), CommonFunction.ConvertStringToIndianCurrency(TotalGross, ShowEnglishData), CommonFunction.ConvertStringToIndianCurrency(TotalCost, ShowEnglishData), DeductionHeadName, DeductionHeadAmount, CommonFunction.ConvertStringToIndianCurrency(TotalOnHand, ShowEnglishData), EarningBHeadName, EarningBHeadAmount, CommonFunction.ConvertStringToIndianCurrency(TotalCTCAmountB, ShowEnglishData), CompanyName, CompanyAddress);
                }
            }

            return FormTable;
        }

        /// <summary>
        /// Computes PF amounts for one employee and month from the rows of
        /// objSalaryStructureHeadsDataTable. PF wages are the PFPercentage share of each
        /// IsPFDependOn head, capped at PF_EmployeeCutOff wherever the employee or employer share
        /// is restricted. The employer pension part is then capped or moved into the employer's
        /// remaining share by the zero-pension rules. Returns (employee share, employer remaining
        /// share plus moved pension, employer pension, voluntary PF), each rounded to a whole
        /// number. It returns four zeros when no rate row is effective or IsPFNo is false.
        /// </summary>
        public Tuple<decimal, decimal, decimal, decimal> CalculatePFAndVolPF(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable, int PFGroupId, bool IsZeroPension, int EmployeeAge, bool IsPFNo = true)
        {
            // This is the ceiling on the employer pension part for employees below the
            // zero-pension age; any amount above it is moved to ZeroPensionAmount.
            decimal NoPFWages = 1250;
            DataTable pfESISetting = new DataTable();
            // Takes the newest rate row whose EffectiveFrom is on or before SalaryMonth, so a rate
            // change applies from its effective date onward.
            string strsql = "select top 1 *  from PRoll_PF_ESICRates where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc";
            SmartOfficePayroll_FillDataTable(strsql, "", pfESISetting, "");
            if (pfESISetting.Rows.Count > 0)
            {
                decimal TotalEmployeeWF = 12, TotalEmployeerCTCRW = default;
                // One cutoff serves as the wage ceiling for both the employee cap and the employer
                // cap.
                decimal PF_EmployeeCutOff = Convert.ToDecimal(pfESISetting.Rows[0]["PF_EmployeeCutOff"]);
                TotalEmployeeWF = Convert.ToDecimal(pfESISetting.Rows[0]["PF_EmployeePercentage"]);
                bool RestrictEmployeeShare = Convert.ToBoolean(pfESISetting.Rows[0]["IsRestrictEmployeeShare"]);
                bool RestrictEmployeerShare = Convert.ToBoolean(pfESISetting.Rows[0]["IsRestrictEmployeerShare"]);
                bool IsOverridePFSetting = false;
                bool IsRestrictPFcontri = false;
                DataTable dataTable = new DataTable();
                // These are employee-level override flags. A missing employee row or null values
                // leave both false.
                strsql = "select IsOverridePFSetting,IsRestrictPFcontri from employees where EmployeeId=" + Convert.ToInt32(EmployeeId) + "";
                SmartOfficePayroll_FillDataTable(strsql, "", dataTable, "");
                if (dataTable.Rows.Count > 0)
                {
                    IsOverridePFSetting = dataTable.Rows[0]["IsOverridePFSetting"] != DBNull.Value && Convert.ToBoolean(dataTable.Rows[0]["IsOverridePFSetting"]);
                    IsRestrictPFcontri = dataTable.Rows[0]["IsRestrictPFcontri"] != DBNull.Value && Convert.ToBoolean(dataTable.Rows[0]["IsRestrictPFcontri"]);
                }

                // When the override is set, the employee's IsRestrictPFcontri replaces the rate
                // row's IsRestrictEmployeeShare for the employee share.
                if (IsOverridePFSetting)
                {
                    if (IsRestrictPFcontri)
                        RestrictEmployeeShare = true;
                    else
                        RestrictEmployeeShare = false;
                }
                // The employer's split percentages: the pension part and the remaining part, each
                // applied to the employer's PF wages.
                decimal Employeer_PensionfundPercentage = Convert.ToDecimal(pfESISetting.Rows[0]["PF_Employeer_PensionfundPercentage"]);
                decimal Employeer_RemainingPercentage = Convert.ToDecimal(pfESISetting.Rows[0]["PF_Employeer_RemainingPercentage"]);
                decimal PF_EmployeePercentage = Convert.ToDecimal(pfESISetting.Rows[0]["PF_EmployeePercentage"]);

                decimal TotalGross = 0;

                // Example: Basic 15000 at PFPercentage 100 and an allowance of 5000 at 50 give
                // TotalGross 15000 + 2500 = 17500.
                DataRow[] PFInternalSalaryHeads = objSalaryStructureHeadsDataTable.Select("IsPFDependOn=1");
                foreach (DataRow item in PFInternalSalaryHeads)
                {
                    // The amount comes from the first row in the table with the same SalaryHeadId,
                    // and the percentage comes from the flagged row.
                    DataRow EmployeeSalaryHead = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + item["SalaryHeadId"]?.ToString())?.FirstOrDefault();
                    if (EmployeeSalaryHead != null)
                        TotalGross += (Convert.ToDecimal(item["PFPercentage"]) / 100) * Convert.ToDecimal(EmployeeSalaryHead["SalaryHeadAmount"]);
                }

                decimal TotalVolWages = 0;
                decimal VolPFAmount = 0;
                // Voluntary PF wages add up the full amounts of the IsVolPFDependOn heads, with no
                // PFPercentage applied.
                DataRow[] VolPFInternalSalaryHeads = objSalaryStructureHeadsDataTable.Select("IsVolPFDependOn=1");
                foreach (DataRow item in VolPFInternalSalaryHeads)
                {
                    DataRow EmployeeSalaryHead = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + item["SalaryHeadId"]?.ToString())?.FirstOrDefault();
                    if (EmployeeSalaryHead != null)
                        TotalVolWages += Convert.ToDecimal(EmployeeSalaryHead["SalaryHeadAmount"]);
                }

                DataTable dtVolPF = new DataTable();
                // Reads the newest active voluntary PF setting for the employee that is effective
                // by SalaryMonth. If there is none, voluntary PF stays zero.
                strsql = "select top 1 * from PRoll_EmployeesVolPF   where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and #" + SalaryMonth + "#>= EffectiveFrom and RecordStatus=1 order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataTable(strsql, "", dtVolPF, "");
                if (dtVolPF.Rows.Count > 0)
                {
                    // A percentage setting gives that percent of the voluntary wages; for example,
                    // 5 on 20000 gives 1000. Otherwise a positive fixed PFVolAmount is used as it
                    // is, and anything else leaves voluntary PF at zero.
                    if (dtVolPF.Select("IsPFVolPercent=1").Length > 0)
                    {
                        decimal PFVolPercent = Convert.ToDecimal(dtVolPF.Rows[0]["PFVolPercent"]);
                        VolPFAmount = TotalVolWages * PFVolPercent / 100;
                    }
                    else if (dtVolPF.Select("IsPFVolPercent=0 and PFVolAmount>0").Length > 0)
                        VolPFAmount = Convert.ToDecimal(dtVolPF.Rows[0]["PFVolAmount"]);
                }

                // Clamping keeps every share at zero or above when the heads net below zero.
                if (TotalGross < 0)
                    TotalGross = 0;
                // Employee and employer wages start equal and are capped separately below, because
                // each side has its own restrict flag.
                Decimal TotalEmployeerPFWages = TotalGross;
                Decimal TotalEmployeePFWages = TotalGross;
                bool RestrictPFcontri = false;

                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                ralroNor.ClassObj.Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
                decimal TotalEmployeeWFCTC = 0;
                // The employee record's IsRestrictPFcontri still caps the employee share when
                // RestrictEmployeeShare is false.
                RestrictPFcontri = objEmployee.IsRestrictPFcontri;
                // Formula of Employee

                if (RestrictEmployeeShare)
                {
                    // employee share
                    if (TotalEmployeePFWages > PF_EmployeeCutOff)
                        TotalEmployeePFWages = PF_EmployeeCutOff;
                }
                else if (RestrictPFcontri)
                {
                    RestrictEmployeeShare = true;
                    if (TotalEmployeePFWages > PF_EmployeeCutOff)
                        TotalEmployeePFWages = PF_EmployeeCutOff;
                }

                // Example: wages of 17500 capped at a cutoff of 15000 with a 12 percent employee
                // rate give 1800; uncapped, they would give 2100.
                TotalEmployeeWFCTC = TotalEmployeePFWages * (PF_EmployeePercentage / 100);

                // The employer wages are capped against the same PF_EmployeeCutOff, but only when
                // the rate row restricts the employer share.
                if (RestrictEmployeerShare)
                {
                    if (TotalEmployeerPFWages > PF_EmployeeCutOff)
                        TotalEmployeerPFWages = PF_EmployeeCutOff;
                }

                // The employer pension part; for example, 15000 at 8 percent gives 1200.
                Decimal Employer_PP = TotalEmployeerPFWages * (Employeer_PensionfundPercentage / 100);

                // Zero Pension
                Decimal ZeroPensionAmount = default(Decimal);
                // With the zero-pension flag, the whole pension part moves to ZeroPensionAmount
                // and the employer pension becomes zero.
                if (IsZeroPension)
                {
                    ZeroPensionAmount = Employer_PP;
                    Employer_PP = default(decimal);
                }
                else if (EmployeeAge < SmartOfficePayroll_ExecuteScalarInt("select top 1 ZeroPensionAge from PRoll_PFZeroPensionSetting where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc", ""))
                {
                    // Below the zero-pension age, the pension part is capped at NoPFWages: 20000
                    // at 8 percent gives 1600, which is kept as 1250 with 350 moved.
                    Employer_PP = TotalEmployeerPFWages * (Employeer_PensionfundPercentage / 100);
                    if (Employer_PP > NoPFWages)
                    {
                        ZeroPensionAmount = Employer_PP - NoPFWages;
                        Employer_PP = NoPFWages;
                    }

                }
                else if (EmployeeAge >= SmartOfficePayroll_ExecuteScalarInt("select top 1 ZeroPensionAge from PRoll_PFZeroPensionSetting where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc", ""))
                {
                    // At or above that age, the whole pension part moves, just as with the flag.
                    // The age limit comes from the newest setting row effective by SalaryMonth and
                    // is queried in each age test.
                    ZeroPensionAmount = Employer_PP;
                    Employer_PP = default;
                }
                if (ZeroPensionAmount < 0)
                    ZeroPensionAmount = default;
                // Zero Pension End

                decimal EmployerRemainingpercentage = default(decimal);
                EmployerRemainingpercentage = Employeer_RemainingPercentage;

                // The employer's remaining share on the same employer wages; for example, 15000 at
                // 4 percent gives 600.
                TotalEmployeerCTCRW = TotalEmployeerPFWages * (EmployerRemainingpercentage / 100);

                // Adding the moved pension here keeps the employer total the same however the
                // zero-pension split falls.
                TotalEmployeerCTCRW = TotalEmployeerCTCRW + ZeroPensionAmount;

                // Convert.ToInt32 and Convert.ToInt64 round a decimal to the nearest whole number,
                // with halves going to the even neighbour, so 1249.5 becomes 1250 and 550.5
                // becomes 550.
                if (IsPFNo)
                    return Tuple.Create(Convert.ToDecimal(Convert.ToInt32(TotalEmployeeWFCTC)), Convert.ToDecimal(Convert.ToInt32(TotalEmployeerCTCRW)), Convert.ToDecimal(Convert.ToInt32(Employer_PP)), Convert.ToDecimal(Convert.ToInt64(VolPFAmount)));
                else
                    return Tuple.Create(Convert.ToDecimal(0), Convert.ToDecimal(0), Convert.ToDecimal(0), Convert.ToDecimal(0));
            }
            // If no rate row is effective for the month, the result is four zeros.
            return Tuple.Create(Convert.ToDecimal(0), Convert.ToDecimal(0), Convert.ToDecimal(0), Convert.ToDecimal(0));
        }

        /// <summary>
        /// Computes employee and employer ESIC for one employee and month from the IsESICDependOn
        /// heads of the earning rows. Returns zeros when the employee record has no ESI flag or no
        /// rate row is effective; otherwise each result is rounded to a whole number.
        /// </summary>
        public Tuple<decimal, decimal> CalculateESI(string SalaryMonth, string EmployeeId, DataTable objSalaryStructureHeadsDataTable, int ESIGroupId)
        {
            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            ralroNor.ClassObj.Employee objEmployee = objEmployeeManagement.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            // The flag comes from the employee record loaded by GetEmployeeDetails and is checked
            // here separately from the caller's IsESINo.
            if (!objEmployee.ISESINo)
            {
                return Tuple.Create(Convert.ToDecimal(0), Convert.ToDecimal(0));
            }
            else
            {
                decimal GrossESI = default;
                decimal ESICCutOff = default;
                decimal TotalEmployeeESIC = default;
                decimal TotalEmployerESIC = default;
                decimal TotalEmployeeWF = default;
                decimal TotalEmployeerCTC = default;

                DataTable pfESISetting = new DataTable();
                // Uses the same effective-date lookup as CalculatePFAndVolPF: the newest rate row
                // on or before SalaryMonth.
                string strsql = "select top 1 *  from PRoll_PF_ESICRates where #" + SalaryMonth + "#>=EffectiveFrom order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataTable(strsql, "", pfESISetting, "");
                if (pfESISetting.Rows.Count > 0)
                {
                    ESICCutOff = Convert.ToDecimal(pfESISetting.Rows[0]["ESIC_CutOff"]);
                    TotalEmployeeWF = Convert.ToDecimal(pfESISetting.Rows[0]["ESIC_EmployeePercentage"]);
                    TotalEmployeerCTC = Convert.ToDecimal(pfESISetting.Rows[0]["ESIC_EmployeerPercentage"]);

                    bool IsCutOffAfterTotalPayment = false;
                    bool IsIncludeAllHeadForGrossForESICCutOffCheck = true;
                    DataTable dataTable = new DataTable();

                    // The ESI group's LimitESIGross setting decides whether ESI wages are capped
                    // at ESIC_CutOff.
                    IsCutOffAfterTotalPayment = SmartOfficePayroll_ExecuteScalarBool("select top 1 LimitESIGross from PRoll_ESIGroup where ESIGroupId=" + ESIGroupId.ToString(), "");

                    decimal GrossForESICCutOffCheck = default;

                    strsql = "select *  from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + Convert.ToInt32(EmployeeId) + " and SalaryMonthYear=#" + SalaryMonth + "#";
                    SmartOfficePayroll_FillDataTable(strsql, "", dataTable, "");

                    // Example: Basic 15000 at ESICPercentage 100 and an allowance of 4000 at 50
                    // give GrossESI 17000.
                    DataRow[] ESIInternalSalaryHeads = objSalaryStructureHeadsDataTable.Select("IsESICDependOn=1");

                    foreach (DataRow item in ESIInternalSalaryHeads)
                    {
                        DataRow EmployeeSalaryHead = objSalaryStructureHeadsDataTable.Select("SalaryHeadId=" + item["SalaryHeadId"]?.ToString()).FirstOrDefault();
                        if (EmployeeSalaryHead != null)
                            GrossESI += Convert.ToDecimal(EmployeeSalaryHead["SalaryHeadAmount"]) * (Convert.ToDecimal(item["ESICPercentage"]) / 100);
                    }

                    if (GrossESI < 0)
                        GrossESI = 0;

                    // With the limit on, wages above the cutoff are lowered to it; for example,
                    // 25000 against a cutoff of 20000 becomes 20000.
                    if (IsCutOffAfterTotalPayment)
                        if (GrossESI > ESICCutOff)
                            GrossESI = ESICCutOff;

                    // GrossForESICCutOffCheck keeps its default of zero and
                    // IsIncludeAllHeadForGrossForESICCutOffCheck is true, so either branch yields
                    // GrossESI times each percentage. For example, 17000 at 1 and 3 percent gives
                    // 170 and 510.
                    if (GrossForESICCutOffCheck <= ESICCutOff)
                    {
                        TotalEmployeeESIC = GrossESI * (TotalEmployeeWF / 100);

                        TotalEmployerESIC = GrossESI * (TotalEmployeerCTC / 100);
                    }
                    else
                    {
                        if (IsIncludeAllHeadForGrossForESICCutOffCheck)
                        {
                            TotalEmployeeESIC = GrossESI * (TotalEmployeeWF / 100);

                            TotalEmployerESIC = GrossESI * (TotalEmployeerCTC / 100);
                        }
                    }
                }

                // Both amounts are rounded to the nearest whole number, with halves going to the
                // even neighbour, as in CalculatePFAndVolPF.
                return Tuple.Create(Convert.ToDecimal(Convert.ToInt64(TotalEmployeeESIC)), Convert.ToDecimal(Convert.ToInt64(TotalEmployerESIC)));
            }

        }
    }
}

/*
 * Builds a wide payroll report for one salary structure and payroll month, with one row per
 * employee and one decimal column per salary head, additional earning, deduction, advance and
 * theoretical component. A first call to GetEmployeeActualFixedSalaryRateDetailsDataSet with the
 * caller's filter sets the column layout and the list of employee ids. Each id then gets its own
 * filtered call, and that call's tables fill the employee's row. Lookup tables for designation,
 * grade, team and location, the expense subcategories and the month's approved expense claims are
 * loaded once before the loop and shared by every row. Further per-employee queries add net totals
 * and gross/CTC figures, and a row is added to the result only after all of it is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.OleDb;
using TorroTec.Models;
using System.Data.SqlClient;
using System.Windows;
using System.Data.Common;
using ralroNor.Data_Access_Layler;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        #region GetEmployeeEarnedFixedSalaryRateDetailsDataTable_CustomizeReport
        /// <summary>
        /// Returns the filled table. When the merged earning table of the first data set has no
        /// rows, the table comes back with its columns but no rows. IsConsiderHoldEmployeeSalary is
        /// passed unchanged to every data set call.
        /// </summary>
        public DataTable GetEmployeeEarnedFixedSalaryRateDetailsDataTable_CustomizeReport(int SalaryStructureId, DateTime SalaryMonthYear, string FilterExpression, bool IsConsiderHoldEmployeeSalary)
        {
            // Reassigned by each data set call, so at the end it holds the last data set fetched.
            DataSet ds = new DataSet();

            // These typed lists are used only to derive the comma-joined employee ids and column
            // names below. The per-employee values are read from DataRow arrays instead.
            List<EmployeeEarnedEarningSalaryRates> _actualEmployeeFixedSalaryRates = new List<EmployeeEarnedEarningSalaryRates>();
            List<EmployeeEarnedEarningSalaryRates> _actualEmployeeFixedDeductionSalaryRates = new List<EmployeeEarnedEarningSalaryRates>();
            List<EmployeeAdditionalEarning> _employeeAdditionalEarning = new List<EmployeeAdditionalEarning>();
            List<EmployeeAdditionalDeduction> _employeeAdditionalDeduction = new List<EmployeeAdditionalDeduction>();
            List<EmployeeAdvancePaymentDetails> _employeeAdvancePaymentDetails = new List<EmployeeAdvancePaymentDetails>();
            List<EmployeeTheoriticalEarningSalaryRates> _theoriticalEmployeeFixedSalaryRates = new List<EmployeeTheoriticalEarningSalaryRates>();
            List<EmployeeEarnedEarningSalaryRates> _actualEmployeeTheoriticalEarningSalaryRates = new List<EmployeeEarnedEarningSalaryRates>();


            // Fixed columns come first. Head columns are appended after them, group by group, in
            // the order the loops below run.
            DataTable EmployeeArnedSalariesData = new DataTable();
            EmployeeArnedSalariesData.Columns.Add("EmployeeFixedEarningSalaryRateDetailsId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("EmployeeId", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("CompanyId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("DepartmentId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("EmployementTypeId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("GradeId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("LocationId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("TeamId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("CategoryId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("SalaryHeadId", typeof(int));


            // Display text columns. Grade, team, location and designation ids are turned into
            // names in the loop, and commas are removed from most of these values.
            EmployeeArnedSalariesData.Columns.Add("EmployeeCode", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("EmployeeName", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("SalaryStructureName", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("CompanySName", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("DepartmentSName", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("CategorySName", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("Grade", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("Team", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("Location", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("Designation", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("PayrollMonth", typeof(string));

            EmployeeArnedSalariesData.Columns.Add("IFSCCode", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("AccountHolder", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("BankAccountNumber", typeof(string));
            // An empty institution id is stored here as "0".
            EmployeeArnedSalariesData.Columns.Add("FinancialInstitutionId", typeof(int));
            EmployeeArnedSalariesData.Columns.Add("FinancialInstitutionBranch", typeof(string));

            EmployeeArnedSalariesData.Columns.Add("eMail", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("DOB", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("PANNo", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("UIDNo", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("PFNo", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("UANNo", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("ContactNo", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("ESINo", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("BenBankName", typeof(string));

            // The day and leave count columns are decimal but are assigned strings later, and the
            // DataRow converts those strings when it stores them.
            EmployeeArnedSalariesData.Columns.Add("DOJ", typeof(DateTime));
            EmployeeArnedSalariesData.Columns.Add("PayDays", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("AbsentDays", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("PresentDays", typeof(decimal));

            EmployeeArnedSalariesData.Columns.Add("SalaryCalendarDays", typeof(decimal));

            EmployeeArnedSalariesData.Columns.Add("CLCount", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("SLCount", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("OtherLeaveCount", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("PLCount", typeof(decimal));

            // Filled from proll_EmployeeNetEarnings. These stay DBNull when the employee has no
            // row there for the month.
            EmployeeArnedSalariesData.Columns.Add("TotalEarning", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("DeductionTotal", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("NetTotal", typeof(decimal));
            // Filled from EmployeesGrossCTC, together with the Component{...} statutory columns.
            EmployeeArnedSalariesData.Columns.Add("SalarySheetGrossSalary", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("SalarySheetCTC", typeof(decimal));
            // Serial number, counted in the order of the employee id list.
            EmployeeArnedSalariesData.Columns.Add("SLNo", typeof(int));


            EmployeeArnedSalariesData.Columns.Add("EmploymentTypeName", typeof(string));
            EmployeeArnedSalariesData.Columns.Add("ModeOfPayment", typeof(string));




            // The month goes in as yyyy-MM-dd text and the last argument is false. Tables are read
            // by position, so indices 4 to 18 here and in the loop must match the layout of the
            // returned data set. Tables 9, 12, 13 and 15 are not read.
            ds = this.GetEmployeeActualFixedSalaryRateDetailsDataSet(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-dd"), FilterExpression, IsConsiderHoldEmployeeSalary, false);


            DataTable dtEmployeeActualFixedSalaryRateDetailsDataTable = ds.Tables[4];
            DataTable dtEmployeeActualFixedDeductionSalaryRateDetailsDataTable = ds.Tables[5];

            DataTable dtEmployeeAdditionalEarningDataTable = ds.Tables[6];
            DataTable dtEmployeeAdditionalDeductionDataTable = ds.Tables[7];
            DataTable dtEmployeeAdvancePaymentDataTable = ds.Tables[8];

            // This PF summary table is also the one searched inside the per-employee loop, so
            // statutory values come from this first data set, fetched with the caller's filter.
            DataTable dtProcessedEmployeePFSummaryDataTable = ds.Tables[10];
            DataTable dtEmployeeFinalSettlementStatusDataTable = ds.Tables[11];

            DataTable dtEmployeeActualEarnedFixedSalaryRateDetailsDataTable = ds.Tables[14];
            // Table 16 holds theoretical earning rows that are merged into table 4. Table 14 is
            // read separately for its SubmittedProffAmount values.
            DataTable dtEmployeeTheoriticalEarningFixedSalaryRateDetailsDataTable = ds.Tables[16];

            DataTable dtEmployeeSalarySheetData = ds.Tables[17];
            DataTable dtEmployeeNetEarnings = ds.Tables[18];

            // The prefix turns a salary-sheet head such as "Basic Pay" into "Component{Basic
            // Pay}". After space removal this becomes the column "Component{BasicPay}", which
            // stays apart from the earned "BasicPay" column of the same head.
            foreach (DataRow dr in dtEmployeeSalarySheetData.Rows)
            {
                dr["SalaryHeadName"] = "Component{" + dr["SalaryHeadName"].ToString() + "}";
            }

            foreach (DataRow dr in dtEmployeeNetEarnings.Rows)
            {
                dr["SalaryHeadName"] = "Component{" + dr["SalaryHeadName"].ToString() + "}";
            }

            // The merge lets the employee id list and the SalaryHeads list below cover employees
            // and heads found in either table 4 or table 16.
            dtEmployeeActualFixedSalaryRateDetailsDataTable.Merge(dtEmployeeTheoriticalEarningFixedSalaryRateDetailsDataTable);

            // ConvertDataTable turns each table into typed objects, and only their id and name
            // properties are read afterwards.
            _actualEmployeeFixedSalaryRates = CommonFunction.ConvertDataTable<EmployeeEarnedEarningSalaryRates>(dtEmployeeActualFixedSalaryRateDetailsDataTable);
            _actualEmployeeFixedDeductionSalaryRates = CommonFunction.ConvertDataTable<EmployeeEarnedEarningSalaryRates>(dtEmployeeActualFixedDeductionSalaryRateDetailsDataTable);
            _employeeAdditionalEarning = CommonFunction.ConvertDataTable<EmployeeAdditionalEarning>(dtEmployeeAdditionalEarningDataTable);
            _employeeAdditionalDeduction = CommonFunction.ConvertDataTable<EmployeeAdditionalDeduction>(dtEmployeeAdditionalDeductionDataTable);
            _employeeAdvancePaymentDetails = CommonFunction.ConvertDataTable<EmployeeAdvancePaymentDetails>(dtEmployeeAdvancePaymentDataTable);
            _theoriticalEmployeeFixedSalaryRates = CommonFunction.ConvertDataTable<EmployeeTheoriticalEarningSalaryRates>(dtEmployeeSalarySheetData);
            _actualEmployeeTheoriticalEarningSalaryRates = CommonFunction.ConvertDataTable<EmployeeEarnedEarningSalaryRates>(dtEmployeeActualEarnedFixedSalaryRateDetailsDataTable);


            // Each id appears once, even when the employee has many head rows. This list drives
            // the per-employee loop.
            string EmployeeIds = string.Join(",", _actualEmployeeFixedSalaryRates.Select(p => p.EmployeeId).Distinct());
            // Spaces are removed from head names so they can serve as column names and be matched
            // against row values stripped the same way, for example "House Rent" becomes
            // "HouseRent". arrSalaryHeads keeps these names so the earned-theoretical loop can
            // skip heads already written.
            string SalaryHeads = string.Join(",", _actualEmployeeFixedSalaryRates.Select(p => p.SalaryHeadName.Replace(" ", "")).Distinct());
            string[] arrSalaryHeads = SalaryHeads.Split(',');
            // TheoriticalSalaryHeads is built from the fixed deduction rows of table 5.
            string TheoriticalSalaryHeads = string.Join(",", _actualEmployeeFixedDeductionSalaryRates.Select(p => p.SalaryHeadName.Replace(" ", "")).Distinct());
            string AdditionalEarnings = string.Join(",", _employeeAdditionalEarning.Select(p => p.AdditionalEarningName.Replace(" ", "")).Distinct());
            string AdditionalDeductions = string.Join(",", _employeeAdditionalDeduction.Select(p => p.AdditionalDeductionName.Replace(" ", "")).Distinct());
            string AdvancePaymentDeductions = string.Join(",", _employeeAdvancePaymentDetails.Select(p => p.AdvanceName.Replace(" ", "")).Distinct());
            // These names carry the Component{...} prefix added above, so they become columns
            // separate from the earned heads.
            string TheoriticalSalaryRateHeads = string.Join(",", _theoriticalEmployeeFixedSalaryRates.Select(p => p.SalaryHeadName.Replace(" ", "")).Distinct());
            // Built from table 14. The same table supplies SubmittedProffAmount both to matching
            // actual heads and to the heads that have no actual column.
            string TheoriticalEarnedSalaryRateHeads = string.Join(",", _actualEmployeeTheoriticalEarningSalaryRates.Select(p => p.SalaryHeadName.Replace(" ", "")).Distinct());


            // Each loop adds one decimal column per name. It skips blank entries, because joining
            // an empty list gives "" and splitting that gives one empty entry. It also skips names
            // added by an earlier group, so a head found in two groups shares one column, and
            // whichever group is filled later in the loop writes its final value.
            foreach (string salaryheadname in SalaryHeads.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            foreach (string salaryheadname in TheoriticalEarnedSalaryRateHeads.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            foreach (string salaryheadname in AdditionalEarnings.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            foreach (string salaryheadname in TheoriticalSalaryHeads.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            foreach (string salaryheadname in AdditionalDeductions.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            foreach (string salaryheadname in AdvancePaymentDeductions.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            foreach (string salaryheadname in TheoriticalSalaryRateHeads.Split(','))
            {
                if (salaryheadname.Trim() != "" && EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }


            // Statutory deduction columns are added only when no head has already produced the
            // same name. They are filled from the PF summary table.
            foreach (string salaryheadname in new[] { "PF", "Vol_PF", "ESI", "PT", "TDS", "SUP_PF", "SUP_ESI", "SUP_VOL_PF", "LWFEmployeeContri", "EmployerPF", "EmployerESIC" })
            {
                if (EmployeeArnedSalariesData.Columns.IndexOf(salaryheadname) < 0)
                    EmployeeArnedSalariesData.Columns.Add(salaryheadname, typeof(decimal));
            }

            // Theoretical statutory columns. They are set only when a gross/CTC row is found for
            // the employee.
            EmployeeArnedSalariesData.Columns.Add("Component{EmployeePF}", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("Component{PT}", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("Component{ESI}", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("Component{EmployerPF}", typeof(decimal));
            EmployeeArnedSalariesData.Columns.Add("Component{EmployerESIC}", typeof(decimal));

            // Filled with the other PF summary values.
            EmployeeArnedSalariesData.Columns.Add("LWFEmployerContri", typeof(decimal));

            // Helpers and lookup tables are created once and reused for every employee. The loop
            // translates ids into display names through them.
            var SalaryStructure = new SalaryStructureManagement();


            var EmploymentTypeDB = new EmploymentTypeDAL();

            var DesignationDB = new DesignationDAL();
            DataTable dtDesignations = DesignationDB.GetDesignations();
            var GradeDB = new GradeDAL();
            DataTable dtGrades = GradeDB.GetGrade();
            var TeamDB = new TeamDAL();
            DataTable dtTeams = TeamDB.GetTeam();
            var DataGridDB = new DataGridDAL();
            // All locations are loaded and later matched on LocationId.
            DataTable dtLocations = DataGridDB.getDataGridRecordsWithSQL("select * from Locations", "");

            // Adds one string column per expense subcategory, named with spaces removed. Each
            // employee's cell holds that employee's summed claim amount as text.
            var dtExpenses = DataGridDB.getDataGridRecordsWithSQL("select * from PRoll_ExpenseSubCategory", "");
            foreach (DataRow dr in dtExpenses.Rows)
            {
                EmployeeArnedSalariesData.Columns.Add(dr["ExpenseSubCategory"].ToString().Replace(" ", ""), typeof(string));
            }

            // Only approved claims for the payroll month are fetched, once for all employees. The
            // loop then filters them in memory by employee and subcategory.
            DataTable dtEmployeeExpenseClaim = DataGridDB.getDataGridRecordsWithSQL(
                  "select * from PRoll_EmployeeExpenseClaim WHERE IsApproved=1 AND PayrollMonth=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#", "");


            // SLNo is incremented before the final-settlement check, so a skipped employee still
            // uses up a number. With three ids where the second has no status row, the rows added
            // carry 1 and 3.
            int SLNo = 0;
            if (dtEmployeeActualFixedSalaryRateDetailsDataTable.Rows.Count > 0)
            {
                // item is an employee id as text. It goes unquoted into the data set filter and
                // the numeric Select filters, and quoted into the others.
                foreach (string item in EmployeeIds.Split(','))
                {
                    SLNo++;
                    DataRow dr = EmployeeArnedSalariesData.NewRow();
                    // The caller's filter is replaced with a filter on this EmployeeId, for the
                    // same structure and month. The tables are still narrowed with Select below.
                    ds = this.GetEmployeeActualFixedSalaryRateDetailsDataSet(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-dd"), "Employees.EmployeeId=" + item, IsConsiderHoldEmployeeSalary, false);


                    DataTable dtEmployeeActualFixedSalaryRateDetailsDataTable1 = ds.Tables[4];
                    DataTable dtEmployeeActualFixedDeductionSalaryRateDetailsDataTable1 = ds.Tables[5];

                    DataTable dtEmployeeAdditionalEarningDataTable1 = ds.Tables[6];
                    DataTable dtEmployeeAdditionalDeductionDataTable1 = ds.Tables[7];
                    DataTable dtEmployeeAdvancePaymentDataTable1 = ds.Tables[8];

                    DataTable dtProcessedEmployeePFSummaryDataTable1 = ds.Tables[10];
                    DataTable dtEmployeeFinalSettlementStatusDataTable1 = ds.Tables[11];

                    DataTable dtEmployeeActualEarnedFixedSalaryRateDetailsDataTable1 = ds.Tables[14];
                    DataTable dtEmployeeTheoriticalEarningFixedSalaryRateDetailsDataTable1 = ds.Tables[16];
                    DataTable dtEmployeeSalarySheetData1 = ds.Tables[17];

                    foreach (DataRow dr2 in dtEmployeeSalarySheetData.Rows)
                    {
                        dr2["SalaryHeadName"] = "Component{" + dr2["SalaryHeadName"].ToString() + "}";
                    }

                    // Same merge as for the first data set, so the head lookups below see both
                    // actual and theoretical earning rows.
                    dtEmployeeActualFixedSalaryRateDetailsDataTable1.Merge(dtEmployeeTheoriticalEarningFixedSalaryRateDetailsDataTable1);

                    // Each array holds this employee's rows from one table. The first row of
                    // EmployeeActualEarnedFixedSalary supplies the employee's descriptive fields.
                    DataRow[] EmployeeActualEarnedFixedSalary = dtEmployeeActualFixedSalaryRateDetailsDataTable1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeSalarySheetData = dtEmployeeSalarySheetData1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeActualEarnedFixedDeduction = dtEmployeeActualFixedDeductionSalaryRateDetailsDataTable1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeFinalSettlementStatus = dtEmployeeFinalSettlementStatusDataTable1.Select("EmployeeId='" + item + "'");

                    DataRow[] EmployeeAdditionalEarning = dtEmployeeAdditionalEarningDataTable1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeAdditionalDeduction = dtEmployeeAdditionalDeductionDataTable1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeAdvancePayments = dtEmployeeAdvancePaymentDataTable1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeTheoriticalFixedEarning = dtEmployeeActualEarnedFixedSalaryRateDetailsDataTable1.Select("EmployeeId='" + item + "'");
                    DataRow[] EmployeeTheoriticalFixedEarnedEarning = dtEmployeeActualEarnedFixedSalaryRateDetailsDataTable1.Select("EmployeeId='" + item + "'");


                    // An employee with no final-settlement status row gets no report row. The data
                    // set fetched for that employee is not used.
                    if (EmployeeFinalSettlementStatus.Length == 0)
                    {
                        continue;
                    }

                    // Indexing [0] needs at least one merged earning row for the employee; an
                    // empty array throws IndexOutOfRangeException.
                    string EmployeeCode = EmployeeActualEarnedFixedSalary[0]["EmployeeCode"].ToString();
                    string Designation = EmployeeActualEarnedFixedSalary[0]["Designation"].ToString();
                    // A null grade, team, location or employment type becomes "0" before the name
                    // lookups. A null payment mode becomes "BankTransfer".
                    string GradeId = EmployeeActualEarnedFixedSalary[0]["Grade"] == DBNull.Value ? "0" : EmployeeActualEarnedFixedSalary[0]["Grade"].ToString();
                    string TeamId = EmployeeActualEarnedFixedSalary[0]["Team"] == DBNull.Value ? "0" : EmployeeActualEarnedFixedSalary[0]["Team"].ToString();
                    string LocationId = EmployeeActualEarnedFixedSalary[0]["Location"] == DBNull.Value ? "0" : EmployeeActualEarnedFixedSalary[0]["Location"].ToString();
                    string strPaymentType = EmployeeActualEarnedFixedSalary[0]["ModeOfPayment"] == DBNull.Value ? "BankTransfer" : EmployeeActualEarnedFixedSalary[0]["ModeOfPayment"].ToString();
                    string EmploymentTypeId = EmployeeActualEarnedFixedSalary[0]["EmployementType"] == DBNull.Value ? "0" : EmployeeActualEarnedFixedSalary[0]["EmployementType"].ToString();
                    // The value returned here is written to EmploymentTypeName. The raw column
                    // value goes separately to EmployementTypeId.
                    EmploymentTypeId = EmploymentTypeDB.GetEmploymentTypeByName(EmploymentTypeId);

                    // Each lookup replaces the id with its name when a matching row exists and
                    // otherwise keeps the id text. So an unmatched grade of "0" appears as "0" in
                    // the Grade column.
                    DataRow drDesignationName = dtDesignations.Select("DesignationId='" + Designation + "'").FirstOrDefault();
                    if (drDesignationName != null)
                        Designation = drDesignationName["DesignationsName"].ToString();
                    DataRow drGradeName = dtGrades.Select("GradeId='" + GradeId + "'").FirstOrDefault();
                    if (drGradeName != null)
                        GradeId = drGradeName["GradeName"].ToString();
                    DataRow drTeamName = dtTeams.Select("TeamId='" + TeamId + "'").FirstOrDefault();
                    if (drTeamName != null)
                        TeamId = drTeamName["TeamName"].ToString();
                    DataRow drLocationName = dtLocations.Select("LocationId='" + LocationId + "'").FirstOrDefault();
                    if (drLocationName != null)
                        LocationId = drLocationName["LocationName"].ToString();

                    string EmployeeName = EmployeeActualEarnedFixedSalary[0]["EmployeeName"].ToString();
                    string CompanyName = EmployeeActualEarnedFixedSalary[0]["CompanySName"].ToString();
                    string DepartmentName = EmployeeActualEarnedFixedSalary[0]["DepartmentSName"].ToString();
                    string IFSCCode = EmployeeActualEarnedFixedSalary[0]["IFSCCode"].ToString();
                    string AccountHolder = EmployeeActualEarnedFixedSalary[0]["AccountHolder"].ToString();
                    string BankAccountNumber = EmployeeActualEarnedFixedSalary[0]["BankAccountNumber"].ToString();
                    string FinancialInstitutionId = EmployeeActualEarnedFixedSalary[0]["FinancialInstitutionId"].ToString();
                    string EmployeeCategory = EmployeeActualEarnedFixedSalary[0]["CategorySName"].ToString();

                    // Unlike the value above, a null employment type defaults to "1" here, and
                    // this value is the one stored in the EmployementTypeId column.
                    string EmployeeEmployementType = EmployeeActualEarnedFixedSalary[0]["EmployementType"] == DBNull.Value ? "1" : EmployeeActualEarnedFixedSalary[0]["EmployementType"].ToString();
                    // DBNull.ToString() gives an empty string for these raw ids, and that empty
                    // string is stored as "0" when the row is filled.
                    string EmployeeGrade = EmployeeActualEarnedFixedSalary[0]["Grade"].ToString();
                    string EmployeeLocation = EmployeeActualEarnedFixedSalary[0]["Location"].ToString();
                    string EmployeeTeam = EmployeeActualEarnedFixedSalary[0]["Team"].ToString();
                    string EmployeeCategoryId = EmployeeActualEarnedFixedSalary[0]["CategoryId"].ToString();

                    EmployeeDAL dbEmployee = new EmployeeDAL();

                    // The employee's e-mail, identity numbers, contact number and bank name come
                    // from this lookup, keyed by EmployeeCode.
                    var objEmployee = dbEmployee.GetEmployeeDetailsByEmployeeId_CustomizeFormat(EmployeeCode);
                    string emailaddress = objEmployee.Email;
                    string BenBankName = objEmployee.FinancialInstitutionName;

                    // Day counts are copied as they are from the final-settlement row. Null leave
                    // counts become "0".
                    string PayDays = EmployeeFinalSettlementStatus[0]["SalaryPayDays"].ToString();
                    string AbsentDays = EmployeeFinalSettlementStatus[0]["AbsentDays"].ToString();
                    string PresentDays = EmployeeFinalSettlementStatus[0]["PresentDays"].ToString();
                    string SalaryCalendarDays = EmployeeFinalSettlementStatus[0]["SalaryCalendarDays"].ToString();
                    string CLCount = EmployeeFinalSettlementStatus[0]["CLCount"] == DBNull.Value ? "0" : EmployeeFinalSettlementStatus[0]["CLCount"].ToString();
                    string SLCount = EmployeeFinalSettlementStatus[0]["SLCount"] == DBNull.Value ? "0" : EmployeeFinalSettlementStatus[0]["SLCount"].ToString();
                    string OtherLeaveCount = EmployeeFinalSettlementStatus[0]["OtherLeaveCount"] == DBNull.Value ? "0" : EmployeeFinalSettlementStatus[0]["OtherLeaveCount"].ToString();
                    string PLCount = EmployeeFinalSettlementStatus[0]["PLCount"] == DBNull.Value ? "0" : EmployeeFinalSettlementStatus[0]["PLCount"].ToString();
                    string EmployeeSalaryStructureId = EmployeeActualEarnedFixedSalary[0]["SalaryStructureId"].ToString();
                    string SalaryStructureName = SalaryStructure.GetSalaryStructuresNameById(EmployeeSalaryStructureId);

                    // When the employee has a transfer record for the month with a non-blank
                    // StaffCode, the company and department names come from that record. CompanyId
                    // and DepartmentId still come from the salary row.
                    var transferedEmployee = dbEmployee.GetTransferedEmployeeByEmployeeCode(EmployeeCode, SalaryMonthYear);
                    if(!string.IsNullOrWhiteSpace(transferedEmployee.StaffCode))
                    {
                        CompanyName = transferedEmployee.CompanySName;
                        DepartmentName = transferedEmployee.DepartmentSName;
                    }

                    // These conversions need non-null values, because Convert throws
                    // InvalidCastException on DBNull. SalaryHeadId is taken from the employee's
                    // first head row only.
                    DateTime DOJ = Convert.ToDateTime(EmployeeActualEarnedFixedSalary[0]["DOJ"]);
                    int EmployeeId1 = Convert.ToInt32(EmployeeActualEarnedFixedSalary[0]["EmployeeId"]);
                    int CompanyId1 = Convert.ToInt32(EmployeeActualEarnedFixedSalary[0]["CompanyId"]);
                    int DepartmentId1 = Convert.ToInt32(EmployeeActualEarnedFixedSalary[0]["DepartmentId"]);
                    int SalaryHeadId = Convert.ToInt32(EmployeeActualEarnedFixedSalary[0]["SalaryHeadId"]);

                    // Commas are removed from the text values written here. IFSCCode,
                    // BankAccountNumber and the identity fields from the employee lookup are
                    // written unchanged.
                    dr["SLNo"] = SLNo;
                    dr["EmployeeCode"] = EmployeeCode.Replace(",", "");
                    dr["EmployeeName"] = EmployeeName.Replace(",", "");
                    dr["CompanySName"] = CompanyName.Replace(",", "");
                    dr["CategorySName"] = EmployeeCategory.Replace(",", "");
                    dr["DepartmentSName"] = DepartmentName.Replace(",", "");
                    dr["EmployementTypeId"] = EmployeeEmployementType.Replace(",", "");
                    // An empty id, as left by DBNull, is stored as "0". The string is converted to
                    // the int column when it is assigned.
                    dr["GradeId"] = EmployeeGrade == "" ? "0" : EmployeeGrade.Replace(",", "");
                    dr["TeamId"] = EmployeeTeam == "" ? "0" : EmployeeTeam.Replace(",", "");
                    dr["CategoryId"] = EmployeeCategoryId == "" ? "0" : EmployeeCategoryId.Replace(",", "");
                    dr["LocationId"] = EmployeeLocation == "" ? "0" : EmployeeLocation.Replace(",", "");

                    dr["Grade"] = GradeId.Replace(",", "");
                    dr["EmploymentTypeName"] = EmploymentTypeId.Replace(",", "");
                    dr["ModeOfPayment"] = strPaymentType.Replace(",", "");
                    dr["Team"] = TeamId.Replace(",", "");
                    dr["Location"] = LocationId.Replace(",", "");
                    dr["IFSCCode"] = IFSCCode;
                    dr["AccountHolder"] = AccountHolder.Replace(",", "");
                    dr["BankAccountNumber"] = BankAccountNumber;
                    // The branch is looked up only for a non-blank id other than "0". Otherwise
                    // FinancialInstitutionBranch stays DBNull.
                    dr["FinancialInstitutionId"] = FinancialInstitutionId == "" ? "0" : FinancialInstitutionId;
                    if (!string.IsNullOrWhiteSpace(FinancialInstitutionId) && FinancialInstitutionId != "0")
                    {
                        var db = new FinancialInstitutionManagement();
                        var BranchDetails = db.GetFinancialInstitutionBranchById(FinancialInstitutionId);
                        dr["FinancialInstitutionBranch"] = BranchDetails;
                    }
                    dr["Designation"] = Designation.Replace(",", "");
                    dr["DOJ"] = DOJ;
                    dr["PayDays"] = PayDays;
                    dr["AbsentDays"] = AbsentDays;
                    dr["PresentDays"] = PresentDays;
                    dr["CLCount"] = CLCount;
                    dr["SLCount"] = SLCount;
                    dr["OtherLeaveCount"] = OtherLeaveCount;
                    dr["PLCount"] = PLCount;


                    dr["SalaryCalendarDays"] = SalaryCalendarDays;
                    dr["DOJ"] = DOJ;
                    dr["SalaryStructureName"] = SalaryStructureName;
                    dr["eMail"] = emailaddress;
                    dr["DOB"] = objEmployee.DOB;
                    dr["PANNo"] = objEmployee.PANNo;
                    dr["UIDNo"] = objEmployee.UIDNo;
                    dr["PFNo"] = objEmployee.PFNo;
                    dr["ESINo"] = objEmployee.ESINo;
                    dr["UANNo"] = objEmployee.UANNo;
                    dr["ContactNo"] = objEmployee.ContactNo;
                    dr["BenBankName"] = BenBankName;

                    // PayrollMonth is text: the abbreviated month name, a dash and the four-digit
                    // year, formatted with the current culture.
                    dr["PayrollMonth"] = SalaryMonthYear.ToString("MMM-yyyy");

                    dr["EmployeeId"] = EmployeeId1.ToString();
                    dr["CompanyId"] = CompanyId1;
                    dr["DepartmentId"] = DepartmentId1;
                    dr["SalaryHeadId"] = SalaryHeadId;

                    // For each subcategory, the employee's approved claim amounts are summed, with
                    // DBNull counted as 0, and stored as text. Claims of 150.50 and 49.50 give
                    // "200.00", and no claim gives "0".
                    foreach (DataRow drExp in dtExpenses.Rows)
                    {
                        string ExpenseSubCategoryId = drExp["ExpenseSubCategoryId"].ToString();
                        DataRow[] drEmpExp = dtEmployeeExpenseClaim.Select("EmployeeId=" + item + " AND ExpenseSubCategoryId=" + ExpenseSubCategoryId);
                        string Amount = "0";
                        foreach (DataRow empExp in drEmpExp)
                            Amount = (Convert.ToDecimal(Amount) + (empExp["EmployeeAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(empExp["EmployeeAmount"]))).ToString();
                        dr[drExp["ExpenseSubCategory"].ToString().Replace(" ", "")] = Amount;
                    }

                    // Every head column gets a value, 0 when the employee lacks that head. The
                    // amount starts from the merged actual row. If a table 14 row exists, its
                    // SubmittedProffAmount is added to a positive amount or replaces a zero or
                    // negative one: 1000 with 200 gives 1200, and 0 with 200 gives 200. The head
                    // id then follows the table 14 row.
                    if (!string.IsNullOrWhiteSpace(SalaryHeads))
                    {
                        foreach (var SalaryHeadName in SalaryHeads.Split(','))
                        {
                            var EmployeeActualEarnedFixedSalaryNames = EmployeeActualEarnedFixedSalary.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();
                            var EmployeeTheoriticalFixedEarnedEarningName = EmployeeTheoriticalFixedEarnedEarning.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();

                            string SalaryHeadAmount = "0";
                            string SalaryHeadId1 = "0";

                            if (EmployeeActualEarnedFixedSalaryNames != null)
                            {
                                SalaryHeadAmount = EmployeeActualEarnedFixedSalaryNames["SalaryHeadAmount"].ToString();
                                SalaryHeadId1 = EmployeeActualEarnedFixedSalaryNames["SalaryHeadId"].ToString();
                            }

                            if (EmployeeTheoriticalFixedEarnedEarningName != null)
                            {
                                if (Convert.ToDecimal(SalaryHeadAmount) > 0)
                                {
                                    SalaryHeadAmount = (Convert.ToDecimal(SalaryHeadAmount) + Convert.ToDecimal(EmployeeTheoriticalFixedEarnedEarningName["SubmittedProffAmount"])).ToString();
                                    SalaryHeadId1 = EmployeeTheoriticalFixedEarnedEarningName["SalaryHeadId"].ToString();
                                }
                                else
                                {
                                    SalaryHeadAmount = EmployeeTheoriticalFixedEarnedEarningName["SubmittedProffAmount"].ToString();
                                    SalaryHeadId1 = EmployeeTheoriticalFixedEarnedEarningName["SalaryHeadId"].ToString();
                                }
                            }

                            // Amounts travel as text and are converted back here. A matched row
                            // whose amount is DBNull yields "", which makes Convert.ToDecimal
                            // throw FormatException.
                            dr[SalaryHeadName.ToString().Replace(" ", "")] = Convert.ToDecimal(SalaryHeadAmount);

                            var isOpenComponent = SalaryStructure.IsOpenComponentBySalaryHeadId(SalaryHeadId1, EmployeeSalaryStructureId);
                        }
                    }
                    // Each additional earning takes the Amount of the first matching row only, or
                    // 0 when no row matches.
                    if (!string.IsNullOrWhiteSpace(AdditionalEarnings))
                    {
                        foreach (var AdditionalEarningName in AdditionalEarnings.Split(','))
                        {
                            var EmployeeActualEarnedFixedSalaryNames = EmployeeAdditionalEarning.Where(obj => obj["AdditionalEarningName"].ToString().Replace(" ", "").Equals(AdditionalEarningName)).FirstOrDefault();
                            string EmployeeActualEarnedFixedSalaryAmount = "0";

                            if (EmployeeActualEarnedFixedSalaryNames != null)
                                EmployeeActualEarnedFixedSalaryAmount = EmployeeActualEarnedFixedSalaryNames["Amount"].ToString();

                            dr[AdditionalEarningName.ToString().Replace(" ", "")] = Convert.ToDecimal(EmployeeActualEarnedFixedSalaryAmount);
                        }
                    }

                    // Heads already in SalaryHeads are skipped, because their table 14 amount was
                    // already combined into that column. The remaining heads take
                    // SubmittedProffAmount from table 14, or 0.
                    if (!string.IsNullOrWhiteSpace(TheoriticalEarnedSalaryRateHeads))
                    {
                        foreach (var SalaryHeadName in TheoriticalEarnedSalaryRateHeads.Split(','))
                        {
                            if (arrSalaryHeads.Contains(SalaryHeadName))
                                continue;
                            var EmployeeActualEarnedFixedSalaryNames = EmployeeTheoriticalFixedEarning.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();
                            string EmployeeActualEarnedFixedSalaryAmount = "0";

                            if (EmployeeActualEarnedFixedSalaryNames != null)
                                EmployeeActualEarnedFixedSalaryAmount = EmployeeActualEarnedFixedSalaryNames["SubmittedProffAmount"].ToString();

                            dr[SalaryHeadName.ToString().Replace(" ", "")] = Convert.ToDecimal(EmployeeActualEarnedFixedSalaryAmount);
                        }
                    }

                    // These column names carry the Component{...} prefix, but this employee's
                    // salary-sheet rows do not, so the prefix and closing brace are stripped
                    // before matching. The column "Component{BasicPay}" therefore matches a row
                    // whose head name is "Basic Pay".
                    if (!string.IsNullOrWhiteSpace(TheoriticalSalaryRateHeads))
                    {
                        foreach (var SalaryHeadTheoritical in TheoriticalSalaryRateHeads.Split(','))
                        {
                            var EmployeeTheoriticalFixedSalaryName = EmployeeSalarySheetData.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadTheoritical.Replace("Component{", "").Replace("}", ""))).FirstOrDefault();
                            string EmployeeActualEarnedFixedSalaryAmount = "0";

                            if (EmployeeTheoriticalFixedSalaryName != null)
                                EmployeeActualEarnedFixedSalaryAmount = EmployeeTheoriticalFixedSalaryName["SalaryHeadAmount"].ToString();

                            dr[SalaryHeadTheoritical.ToString().Replace(" ", "")] = Convert.ToDecimal(EmployeeActualEarnedFixedSalaryAmount);
                        }
                    }

                    // Fixed deduction heads take the SalaryHeadAmount of the first matching row,
                    // or 0.
                    if (!string.IsNullOrWhiteSpace(TheoriticalSalaryHeads))
                    {
                        foreach (var SalaryHeadName in TheoriticalSalaryHeads.Split(','))
                        {
                            var EmployeeTheoriticalFixedSalaryName = EmployeeActualEarnedFixedDeduction.Where(obj => obj["SalaryHeadName"].ToString().Replace(" ", "").Equals(SalaryHeadName)).FirstOrDefault();
                            string EmployeeActualEarnedFixedSalaryAmount = "0";
                            string SalaryHeadNameValue = "";
                            if (EmployeeTheoriticalFixedSalaryName != null)
                            {
                                EmployeeActualEarnedFixedSalaryAmount = EmployeeTheoriticalFixedSalaryName["SalaryHeadAmount"].ToString();
                                SalaryHeadNameValue = EmployeeTheoriticalFixedSalaryName["SalaryHeadName"].ToString();
                            }

                            var objSalaryHead = new SalaryHeadManagement();
                            var SalaryHead = objSalaryHead.GetSalaryHeadDetailsByName(SalaryHeadNameValue);
                            dr[SalaryHeadName.ToString().Replace(" ", "")] = Convert.ToDecimal(EmployeeActualEarnedFixedSalaryAmount);
                        }
                    }

                    // Additional deductions, like additional earnings, use only the first matching
                    // row.
                    if (!string.IsNullOrWhiteSpace(AdditionalDeductions))
                    {
                        foreach (var AdditionalDeductionName in AdditionalDeductions.Split(','))
                        {
                            var EmployeeActualEarnedFixedSalaryNames = EmployeeAdditionalDeduction.Where(obj => obj["AdditionalDeductionName"].ToString().Replace(" ", "").Equals(AdditionalDeductionName)).FirstOrDefault();
                            string EmployeeActualEarnedFixedSalaryAmount = "0";

                            if (EmployeeActualEarnedFixedSalaryNames != null)
                                EmployeeActualEarnedFixedSalaryAmount = EmployeeActualEarnedFixedSalaryNames["Amount"].ToString();

                            dr[AdditionalDeductionName.ToString().Replace(" ", "")] = Convert.ToDecimal(EmployeeActualEarnedFixedSalaryAmount);
                        }
                    }
                    // Advance recoveries add up every matching row, with DBNull counted as 0. Two
                    // instalments of 500 and 250 under one advance name give 750.
                    if (!string.IsNullOrWhiteSpace(AdvancePaymentDeductions))
                    {
                        foreach (var AdvancePaymentName in AdvancePaymentDeductions.Split(','))
                        {
                            var EmployeeActualEarnedFixedSalaryNames = EmployeeAdvancePayments.Where(obj => obj["AdvanceName"].ToString().Replace(" ", "").Equals(AdvancePaymentName));
                            decimal EmployeeActualEarnedFixedSalaryAmount = 0;

                            foreach (var EmployeeActualEarnedFixedSalaryName in EmployeeActualEarnedFixedSalaryNames)
                            {
                                var AmountRecovered = EmployeeActualEarnedFixedSalaryName["AmountRecovered"] == DBNull.Value ? 0 : Convert.ToDecimal(EmployeeActualEarnedFixedSalaryName["AmountRecovered"]);
                                EmployeeActualEarnedFixedSalaryAmount += AmountRecovered;
                            }

                            dr[AdvancePaymentName.ToString().Replace(" ", "")] = EmployeeActualEarnedFixedSalaryAmount;
                        }
                    }

                    // Matched by the numeric id in the first data set's PF summary. When there is
                    // no match, all of these statutory columns stay DBNull.
                    var dr1 = dtProcessedEmployeePFSummaryDataTable.Select("EmployeeId=" + item).FirstOrDefault();

                    if (dr1 != null)
                    {
                        dr["PF"] = dr1["PF_EmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["PF_EmployeePFAmount"]);
                        dr["Vol_PF"] = dr1["PF_EmployeeVolPFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["PF_EmployeeVolPFAmount"]);
                        dr["ESI"] = dr1["EmployeeESIAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["EmployeeESIAmount"]);
                        dr["PT"] = dr1["PTAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["PTAmount"]);
                        dr["TDS"] = dr1["TotalTaxDeducted"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["TotalTaxDeducted"]);
                        dr["SUP_PF"] = dr1["SupplementaryEmployeePFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["SupplementaryEmployeePFAmount"]);
                        dr["SUP_ESI"] = dr1["SupplementaryEmployeeESIAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["SupplementaryEmployeeESIAmount"]);
                        dr["SUP_VOL_PF"] = dr1["SupplementaryVOLPF"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["SupplementaryVOLPF"]);
                        dr["LWFEmployeeContri"] = dr1["LWFEmployeeContri"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["LWFEmployeeContri"]);
                        dr["LWFEmployerContri"] = dr1["LWFEmployerContri"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["LWFEmployerContri"]);
                        // Employer PF and ESIC are rounded to whole numbers by Convert.ToInt32,
                        // which rounds halves to the even number: 1800.5 gives 1800 and 1801.5
                        // gives 1802. The other statutory values keep their decimals.
                        dr["EmployerPF"] = Convert.ToInt32(dr1["PF_EmployeerPFAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["PF_EmployeerPFAmount"]));
                        dr["EmployerESIC"] = Convert.ToInt32(dr1["EmployerESIAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr1["EmployerESIAmount"]));

                    }

                    // Totals come from the first net-earnings row for the employee and month, and
                    // these conversions need non-null values.
                    var dashquery = "select * from proll_EmployeeNetEarnings where EmployeeId=" + item + " and PayrollMonth='" + SalaryMonthYear.ToString("yyyy-MM-dd") + "'";
                    var dashdt = SmartOfficePayroll_ReturnDataTable(dashquery, "");
                    if (dashdt.Rows.Count > 0)
                    {
                        var drNetEarning = dashdt.Rows[0];
                        dr["TotalEarning"] = Convert.ToDecimal(drNetEarning["GrossTotal"]);
                        dr["DeductionTotal"] = Convert.ToDecimal(drNetEarning["TotalDeduction"]);
                        dr["NetTotal"] = Convert.ToDecimal(drNetEarning["NetEarning"]);

                    }

                    // Uses the gross/CTC row that takes effect exactly on the payroll month date.
                    // Failing that, it uses the latest row effective on or before that date. Both
                    // queries consider only rows with GrossSalary above 0, and when neither finds
                    // one, gross, CTC and the Component{...} columns stay DBNull.
                    var query = "select top 1 * from EmployeesGrossCTC where EmployeeId=" + item + " and #" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#=EffectiveFrom and GrossSalary>0 order by EffectiveFrom desc";
                    var dt = SmartOfficePayroll_ReturnDataTable(query, "");
                    if (dt.Rows.Count == 0)
                    {
                        query = "select top 1 * from EmployeesGrossCTC where EmployeeId=" + item + " and #" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#>=EffectiveFrom and GrossSalary>0 order by EffectiveFrom desc";
                        dt = SmartOfficePayroll_ReturnDataTable(query, "");
                    }

                    if (dt.Rows.Count > 0)
                    {
                        var drGrossCTC = dt.Rows[0];
                        dr["SalarySheetGrossSalary"] = Convert.ToDecimal(drGrossCTC["GrossSalary"]);
                        dr["SalarySheetCTC"] = Convert.ToDecimal(drGrossCTC["CTC"]);
                        // Theoretical statutory amounts, with null read as 0.
                        dr["Component{EmployeePF}"] = drGrossCTC["PfEmpeeTheoriticalamount"] == DBNull.Value ? 0 : Convert.ToDecimal(drGrossCTC["PfEmpeeTheoriticalamount"]);
                        dr["Component{PT}"] = drGrossCTC["PTTheoriticalAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drGrossCTC["PTTheoriticalAmount"]);
                        dr["Component{ESI}"] = drGrossCTC["ESIEmpeeTheoriticalAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drGrossCTC["ESIEmpeeTheoriticalAmount"]);
                        dr["Component{EmployerPF}"] = drGrossCTC["PfEmperTheoriticalamount"] == DBNull.Value ? 0 : Convert.ToDecimal(drGrossCTC["PfEmperTheoriticalamount"]);
                        dr["Component{EmployerESIC}"] = drGrossCTC["ESIEmperTheoriticalAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drGrossCTC["ESIEmperTheoriticalAmount"]);
                    }


                    // The row joins the table only here, after every group has been filled, so a
                    // skipped employee leaves no partial row.
                    EmployeeArnedSalariesData.Rows.Add(dr);
                }

            }
            // Disposes the last data set fetched.
            ds.Dispose();

            _actualEmployeeFixedSalaryRates = null;
            return EmployeeArnedSalariesData;
        }
        #endregion
    }
}

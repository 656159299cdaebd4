/*
 * Copies a fixed set of payroll tables from one Jet/Access database file into another.
 * CopyPayrollTable builds the list of table names and passes it, with both file paths, to
 * insertTables. insertTables opens one OLE DB connection on the destination file and runs one
 * make-table query per name, reading rows from the source file by its path through an IN clause. A
 * table that already exists in the destination is skipped by matching the error text. Any other
 * error ends the loop and propagates to the caller.
 */
namespace TorroTec.DataAccessLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.OleDb;
    public class CopyMSAccessPayrollTableManagement
    {
        /// <summary>
        /// Runs one SELECT ... INTO query per entry in _tables, in list order, against the
        /// destination database. path_to goes straight into the connection string's data source,
        /// and path_from goes into each query's IN clause. Table names are inserted unquoted as
        /// both target and source, so each entry must be a valid Jet table name that exists in the
        /// source file.
        /// </summary>
        public static void insertTables(string path_from, string path_to, List<string> _tables)
        {
            // The connection targets only the destination file; the source file is never opened as
            // a connection, because Jet reads it through the IN clause of each query.
            string psConnectionString = "Provider=Microsoft.JET.OLEDB.4.0;data source=" + path_to + ";Persist Security Info=False;";
            OleDbConnection dbconn = new OleDbConnection(psConnectionString);
            dbconn.Open();
            // A single command object serves every table; only its text changes on each pass.
            OleDbCommand dbcommand = new OleDbCommand();
            // Doubling single quotes keeps the source path one string literal inside IN '...'. For
            // example, C:\Data\O'Neil.mdb becomes C:\Data\O''Neil.mdb. A null path is passed
            // through unchanged.
            string safePathFrom = path_from == null ? path_from : path_from.Replace("'", "''");

            _tables.ForEach(delegate(string name)
            {
                // Creates the target table with the source table's columns and copies all of its
                // rows. For PRoll_Month the text is SELECT f.* INTO PRoll_Month FROM PRoll_Month
                // AS f IN '<source path>'; the alias f lets the same name act as both target and
                // source.
                string sql = "SELECT f.* INTO " + name + " FROM " + name + " AS f IN '" + safePathFrom + "';";
                dbcommand.CommandText = sql;
                dbcommand.CommandType = CommandType.Text;
                dbcommand.Connection = dbconn;
                try
                {
                    //Insert Into Table From Main MDB
                    int result = dbcommand.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    // A target that already exists shows up as an error whose message contains "
                    // already exists."; that table is left as it is, not refreshed, and the loop
                    // moves to the next name. Any other failure is rethrown, which ends ForEach,
                    // so the tables after it in the list are not copied.
                    string err = ex.Message;
                    if (!err.Contains(" already exists."))
                        throw ex;
                }
            });

            // Reached only when every table was either copied or already present.
            dbconn.Close();
        }

        /// <summary>
        /// Copies the payroll tables listed below from path_from into path_to. The list order is
        /// the copy order. Because existing tables are kept rather than overwritten, a second run
        /// against the same destination copies nothing new for those tables.
        /// </summary>
        public static void CopyPayrollTable(string path_from, string path_to)
        {
            // To copy another table, add its exact name here. Names are used as written in both
            // the target and the source of the query.
            List<string> _tables = new List<string>();
            _tables.Add("EmployeesGrossCTC");
            _tables.Add("PRoll_ActualEmployeeAdditionalDeduction");
            _tables.Add("PRoll_ActualEmployeeAdditionalEarning");
            _tables.Add("PRoll_ActualEmployeeAdvancePaymentDetails");
            _tables.Add("PRoll_ActualEmployeeBonus");
            _tables.Add("PRoll_ActualEmployeeIncentive");
            _tables.Add("PRoll_ActualEmployeeLoanPaymentDetails");
        _tables.Add("PRoll_ActualEmployeePF_ESI_PT_Deductions");
        _tables.Add("PRoll_AdditionalDeductions");
        _tables.Add("PRoll_AdditionalEarning");
        _tables.Add("PRoll_Advance");
        _tables.Add("PRoll_Arrear");
        _tables.Add("PRoll_AssetGroup");
        _tables.Add("PRoll_AssetItem");
        _tables.Add("PRoll_AssetType");
        _tables.Add("PRoll_BankTransferDetails");
        _tables.Add("PRoll_Bonus");
        _tables.Add("PRoll_CalculatedPF");
        _tables.Add("PRoll_CompanyESIGroup");
        _tables.Add("PRoll_CompanyPFGroup");
        _tables.Add("PRoll_CompanyPTGroup");
        _tables.Add("PRoll_Condition");
        _tables.Add("PRoll_DailyLOPSettings");
        _tables.Add("PRoll_EmployeeActualDeductionArrearSalaryHeads");
        _tables.Add("PRoll_EmployeeActualDeductionSalaryHeads");
        _tables.Add("PRoll_EmployeeActualEarningArrearSalaryHeads");
        _tables.Add("PRoll_EmployeeActualEarningSalaryHeads");
        _tables.Add("PRoll_EmployeeActualPresentDays");
        _tables.Add("PRoll_EmployeeAdditionalDeductions");
        _tables.Add("PRoll_EmployeeAdditionalEarnings");
        _tables.Add("PRoll_EmployeeAdvance");
        _tables.Add("PRoll_EmployeeAdvancePaymentDetails");
        _tables.Add("PRoll_EmployeeArrear");
        _tables.Add("PRoll_EmployeeArrearAmount");
        _tables.Add("PRoll_EmployeeAssetItem");
        _tables.Add("PRoll_EmployeeAvailedSec10Exemption");
        _tables.Add("PRoll_EmployeeBankStatuoryDetails");
        _tables.Add("PRoll_EmployeeBonus");
        _tables.Add("PRoll_EmployeeESIApplicability");
        _tables.Add("PRoll_EmployeeExpenseClaim");
        _tables.Add("PRoll_EmployeeFBPDeclaration");
        _tables.Add("PRoll_EmployeeFBPMonthly");
        _tables.Add("PRoll_EmployeeFBPMonthWise");
        _tables.Add("PRoll_EmployeeFBPYearly");
        _tables.Add("PRoll_EmployeeFinalSettlementDetails");
        _tables.Add("PRoll_EmployeeForm16");
        _tables.Add("PRoll_EmployeeGratuityDisbrusment");
        _tables.Add("PRoll_EmployeeHRATaxComputation");
        _tables.Add("PRoll_EmployeeIncentives");
        _tables.Add("PRoll_EmployeeIncrement");
        _tables.Add("Proll_EmployeeIndependentEarnings");
        _tables.Add("PRoll_EmployeeITComputation");
        _tables.Add("PRoll_EmployeeITSummary");
        _tables.Add("PRoll_EmployeeKYCDocumentDetails");
        _tables.Add("PRoll_EmployeeLeaveEncashment");
        _tables.Add("PRoll_EmployeeLetOutHouseProperty");
        _tables.Add("PRoll_EmployeeLoan");
        _tables.Add("PRoll_EmployeeLoanPaymentDetails");
        _tables.Add("PRoll_EmployeeLOPReversalAmount");
        _tables.Add("PRoll_EmployeeLTAAdjustment");
        _tables.Add("Proll_EmployeeMonthlyRentPaid");
        _tables.Add("PRoll_EmployeeNetEarnings");
        _tables.Add("PRoll_EmployeeOTAndLOPReversalDetails");
        _tables.Add("PRoll_EmployeeOTDetails");
        _tables.Add("PRoll_EmployeeOtherIncome");
        _tables.Add("PRoll_EmployeeOverridePayDays");
        _tables.Add("PRoll_EmployeePayrollDetails");
        _tables.Add("PRoll_EmployeePFKYCLink");
        _tables.Add("PRoll_EmployeeRentComputationDetails");
        _tables.Add("PRoll_EmployeeSelfOccupiedHouseProperty");
        _tables.Add("PRoll_EmployeesVolPF");
        _tables.Add("PRoll_EmployeeTaxComputation");
        _tables.Add("PRoll_EmployeeTDSExemption");
        _tables.Add("PRoll_EmployeeTheoriticalFixedDeductionRates");
        _tables.Add("PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails");
        _tables.Add("PRoll_EmployeeVariablePay");
        _tables.Add("PRoll_ESIGroup");
        _tables.Add("PRoll_ExpenseCategory");
        _tables.Add("PRoll_ExpenseSubCategory");
        _tables.Add("PRoll_ExpenseSubCategoryApplicability");
        _tables.Add("PRoll_FBPEmployeeProfSubmissionDetails");
        _tables.Add("PRoll_FinancialInstitution");
        _tables.Add("Proll_Form24QChallanDetails");
        _tables.Add("PRoll_Formula");
        _tables.Add("PRoll_GratuityLeaveMaxAmountDetails");
        _tables.Add("Proll_HideShowOption");
        _tables.Add("PRoll_HoldEmployeesSalary");
        _tables.Add("PRoll_HRAMaxLimit");
        _tables.Add("PRoll_Incentive");
        _tables.Add("PRoll_ITSlab");
        _tables.Add("PRoll_LaborWelfareDetails");
        _tables.Add("PRoll_Loan");
        _tables.Add("PRoll_LTABlockYears");
        _tables.Add("PRoll_MasterCompany");
        _tables.Add("PRoll_ModeOfPayment");
        _tables.Add("PRoll_Month");
        _tables.Add("Proll_MonthlyHRACalculation");
        _tables.Add("PRoll_PayrollOptionSettings");
        _tables.Add("PRoll_PF_ESICRates");
        _tables.Add("PRoll_PFGroup");
        _tables.Add("PRoll_PFGroupRates");
        _tables.Add("PRoll_PFZeroPensionSetting");
        _tables.Add("PRoll_PreviousEmploymentIncomes");
        _tables.Add("PRoll_PTChallanCompanyDetails");
        _tables.Add("PRoll_PTGroup");
        _tables.Add("PRoll_PTGroupRate");
        _tables.Add("PRoll_ReasonForLeaving");
        _tables.Add("PRoll_SalaryHeads");
        _tables.Add("PRoll_SalaryHeadTDSRef");
        _tables.Add("PRoll_SalaryStructure");
        _tables.Add("PRoll_SalaryStructureHeads");
        _tables.Add("PRoll_States");
        _tables.Add("PRoll_StopEmployeeSalary");
        _tables.Add("PRoll_TaxableFBP");
        _tables.Add("PRoll_TaxRebate");
        _tables.Add("PRoll_TDSExemption");
        _tables.Add("PRoll_TDSRef");
        _tables.Add("PRoll_VariableHeadSettings");
        _tables.Add("PRoll_WeeklySettings");
        // The list is complete here, so every table above is attempted in one call using the same
        // destination connection.
        insertTables(path_from, path_to, _tables);
    }
        }
}

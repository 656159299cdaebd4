/*
 * Reads and writes the payroll tables that a monthly run checks before it starts. These cover
 * working employees who lack a salary structure, a salary sheet or pay days, their gross CTC rows,
 * their theoretical earning and deduction rates, salary-structure heads, and ESI reason codes for
 * zero-pay-day employees. Every query is a concatenated SQL string: month values are reformatted
 * as yyyy-MM-dd, most sit inside # date delimiters, and some string inputs pass through SqlNumber
 * or SqlDate first. Most readers open the connection, fill through the inherited
 * SmartOfficePayroll_* helpers and close it in a finally block, and list variants map the table
 * with CommonFunction.ConvertDataTable. SendMail sends a change notice and writes audit rows only
 * when the checker-maker setting and an email address are present.
 */
using TorroTec.Models;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {


        /// <summary>
        /// The DOR condition sits in the left join's ON clause, not in a WHERE, so every employee
        /// who matches the inner joins is still returned. An employee whose CTC rows all fail the
        /// DOR test gets a null CTC rather than being dropped.
        /// </summary>
        public DataTable GetEmployeeswithGrossIncomeDataTable(string SalaryMonthYear)
        {
            DataSet Ds = new DataSet();
            try
            {
                OpenConnection();
                // Convert.ToDateTime parses SalaryMonthYear with the current culture and throws
                // FormatException on text it cannot read, before any SQL runs.
                string Qry = " select Employees.EmployeeId,SalaryStructureId,EmployeeCode,EmployeeName,Designation,CategorySName,DepartmentSName,CompanySName,Status,EmployeesGrossCTC.CTC,Employees.CompanyId from  (((Employees inner join Companies on Employees.CompanyId= Companies.CompanyId) inner join Departments on Employees.DepartmentId= Departments.DepartmentId) inner join Categories on Employees.CategoryId= Categories.CategoryId)  left join EmployeesGrossCTC on Employees.EmployeeId=EmployeesGrossCTC.EmployeeId  and DOR>=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
                // If the fill throws, the finally block still closes the connection and the
                // exception reaches the caller.
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            return Ds.Tables[0];
        }
        /// <summary>
        /// Returns working, active (RecordStatus=1) employees whose SalaryStructureId is null or 0;
        /// both are tested so either form of an unassigned structure is caught. The query text is
        /// duplicated in EmployeeListHavingNoSalaryStrcutureDataTable, so a change to one should be
        /// made to both.
        /// </summary>
        public List<Employee> EmployeeListHavingNoSalaryStrcuture()
        {
            DataSet Ds = new DataSet();
            List<Employee> EmployeeList = new List<Employee>();
            try
            {
                OpenConnection();
                string Qry = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId)  inner join Companies on  Employees.CompanyId=Companies.CompanyId where (SalaryStructureId is null or  SalaryStructureId=0) and Status='working' and Employees.RecordStatus=1";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");               
                EmployeeList = CommonFunction.ConvertDataTable<Employee>(Ds.Tables[0]);
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            return EmployeeList;
        }
        /// <summary>
        /// Builds the full zero-pay-days table, including the reason-code merge, just to count its
        /// rows.
        /// </summary>
        public int EmployeeListHavingZeroPayDaysCount(string PayrollMonth)
        {
            
            DataTable Dt = EmployeeListHavingZeroPayDaysDataTable(PayrollMonth);
            return Dt.Rows.Count;
        }
        /// <summary>
        /// Delete followed by insert keeps at most one stored reason per employee and month. The
        /// two statements run separately, so if the insert fails, the earlier reason for that month
        /// has already been removed.
        /// </summary>
        public void UpdateESIZeroPayDaysReasonCode(string PayrollMonth,string EmployeeId, string ReasonCode)
        {
            // For a non-numeric EmployeeId, SqlNumber yields NULL, and "EmployeeId=NULL" matches
            // no row, so nothing is deleted.
            string Qry = "Delete from Proll_EmployeesZeroPayDaysESIReason where EmployeeId=" + SqlNumber(EmployeeId) + " and PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#";
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
            // The insert writes the month as a quoted string rather than a # literal, but it is
            // the same parsed and reformatted yyyy-MM-dd value used by the delete.
            Qry = "Insert into Proll_EmployeesZeroPayDaysESIReason(EmployeeId,PayrollMonth,ReasonCode) values(" + SqlNumber(EmployeeId) + ",'" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "'," + SqlNumber(ReasonCode) + ")";
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
        }
        /// <summary>
        /// Returns the Reason/ReasonCode lookup as a raw table. GetZeroPayDaysESIReasonCode runs
        /// the same query and maps it to EsiReasonCodes objects.
        /// </summary>
        public DataTable GetZeroPayDaysESIReasonCodes()
        {
            DataTable Dt = new DataTable();
            try
            {
                OpenConnection();
                string Qry = "SELECT Reason , ReasonCode from Proll_ZeroPayDaysESIReasonCodes";
                SmartOfficePayroll_FillDataTable(Qry, "", Dt, "");
            }
            finally
            {
                CloseConnection();
            }
            return Dt;
        }
        /// <summary>
        /// Matches the Reason text exactly after EscapeSqlValue; what comes back when no row
        /// matches is decided by SmartOfficePayroll_ExecuteScalarInt.
        /// </summary>
        public int GetReasonCodeByNameDetails(string Reason)
        {
            string Qry = "SELECT ReasonCode FROM   Proll_ZeroPayDaysESIReasonCodes WHERE  (Reason = '" + EscapeSqlValue(Reason) + "')  ";          
            return SmartOfficePayroll_ExecuteScalarInt(Qry, "");
        }

        public List<TorroTec.Models.EsiReasonCodes> GetZeroPayDaysESIReasonCode()
        {
            DataTable Dt = new DataTable();
            List<EsiReasonCodes> EsiReasonCode = new List<EsiReasonCodes>();
            try
            {
                OpenConnection();
                string Qry = "SELECT Reason , ReasonCode from Proll_ZeroPayDaysESIReasonCodes";
                SmartOfficePayroll_FillDataTable(Qry, "", Dt, "");
                EsiReasonCode = CommonFunction.ConvertDataTable<EsiReasonCodes>(Dt);
            }
            finally
            {
                CloseConnection();
            }
            return EsiReasonCode;
        }

        /// <summary>
        /// Runs two queries against one open connection. The first lists working, active employees
        /// whose SalaryPayDays is 0 for the month, each given a placeholder ReasonCode of -1. The
        /// second loads every stored reason for that month at once, so the merge below needs no
        /// query per employee.
        /// </summary>
        public DataTable EmployeeListHavingZeroPayDaysDataTable(string PayrollMonth)
        {
            DataTable Dt = new DataTable();
            DataTable ReasonCodeDt = new DataTable();
            try
            {
                OpenConnection();
                string Qry = "SELECT PRoll_EmployeeActualPresentDays.EmployeeId, PRoll_EmployeeActualPresentDays.SalaryMonthYear, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName,-1 as ReasonCode  FROM ((PRoll_EmployeeActualPresentDays INNER JOIN Employees ON PRoll_EmployeeActualPresentDays.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where Employees.Status='working' and Employees.RecordStatus=1 and SalaryMonthYear=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "# and SalaryPayDays=0";
                SmartOfficePayroll_FillDataTable(Qry, "", Dt, "");

                Qry = "SELECT * from Proll_EmployeesZeroPayDaysESIReason where  PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataTable(Qry, "", ReasonCodeDt, "");

                // For example, if employee 17 has a stored ReasonCode of 3 for the month, that row
                // shows 3. Employees with no stored reason keep -1, so -1 marks an employee with
                // no reason recorded yet.
                foreach (DataRow dr in Dt.Rows)
                {
                    string EmployeeId= dr["EmployeeId"].ToString();
                    // DataTable.Select filters the in-memory reason rows. FirstOrDefault takes the
                    // first row if several exist and returns null when none do, which leaves the
                    // placeholder in place.
                    DataRow drReason = ReasonCodeDt.Select("EmployeeId=" + EmployeeId).FirstOrDefault();
                    if (drReason != null)
                    {
                        string ReasonCode = Convert.ToString(drReason["ReasonCode"]);
                        dr["ReasonCode"] = ReasonCode;
                    }

                }
            }
            finally
            {
                CloseConnection();
            }
            return Dt;
        }
        /// <summary>
        /// Table form of EmployeeListHavingNoSalaryStrcuture, with the same query and filters.
        /// </summary>
        public DataTable EmployeeListHavingNoSalaryStrcutureDataTable()
        {
            DataSet Ds = new DataSet();
            try
            {
                OpenConnection();
                string Qry = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId)  inner join Companies on  Employees.CompanyId=Companies.CompanyId where (SalaryStructureId is null or  SalaryStructureId=0) and Status='working' and Employees.RecordStatus=1";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            return Ds.Tables[0];
        }

        /// <summary>
        /// Reads the one stored reason for an employee and month as text, using the same key as
        /// UpdateESIZeroPayDaysReasonCode.
        /// </summary>
        public string GetESIZeroPayDaysReasonCode(string PayrollMonth, string EmployeeId)
        {
            string Qry = "select ReasonCode from Proll_EmployeesZeroPayDaysESIReason where EmployeeId=" + SqlNumber(EmployeeId) + " and PayrollMonth=#" + Convert.ToDateTime(PayrollMonth).ToString("yyyy-MM-dd") + "#";
            string ReasonCode = SmartOfficePayroll_ExecuteScalarString(Qry, "");
            return ReasonCode;
        }
        /// <summary>
        /// Maps the rows from EmployeeListHavingNoSalarySheetDataTable to Employee objects, so both
        /// return the same employees.
        /// </summary>
        public List<Employee> EmployeeListHavingNoSalarySheet(string SalaryMonthYear)
        {
            return CommonFunction.ConvertDataTable<Employee>(EmployeeListHavingNoSalarySheetDataTable(SalaryMonthYear));
        }
        /// <summary>
        /// Lists working, active employees with no theoretical fixed earning row for the month and
        /// whose DOR is on or after the month date. An employee with an earlier DOR is left out
        /// even if no salary sheet exists.
        /// </summary>
        public DataTable EmployeeListHavingNoSalarySheetDataTable(string SalaryMonthYear)
        {
            DataSet Ds = new DataSet();
            try
            {
                OpenConnection();
                string Qry = "select Employees.*,DepartmentSName,CompanySName from (Employees inner join Departments on  Employees.DepartmentId=Departments.DepartmentId) inner join Companies on  Employees.CompanyId=Companies.CompanyId where  Status='working' and Employees.RecordStatus=1 and EmployeeId not in(select distinct EmployeeId from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where SalaryMonthYear=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#)  and DOR>=#" + Convert.ToDateTime(SalaryMonthYear).ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            return Ds.Tables[0];
        }
        /// <summary>
        /// Counts active employees assigned to the structure whatever their Status, unlike the
        /// working-only lists above.
        /// </summary>
        public int GetTotalEmployeesCountBySalaryStructureId(int SalaryStructureId)
        {            
            String Qry = "Select count(*) from employees where RecordStatus=1 and SalaryStructureId=" + SalaryStructureId.ToString();
            int Count = Convert.ToInt32(SmartOfficePayroll_ExecuteScalar(Qry, ""));
            return Count;
        }

        /// <summary>
        /// Returns a comma-joined id list with a trailing comma; for example, ids 3 and 9 give
        /// "3,9,", and no matching employee gives an empty string. string.Format here has no
        /// placeholders and simply returns the concatenated text.
        /// </summary>
        public string GetEmployeeIdsBySalaryStructureId(int SalaryStructureId)
        {
            string EmployeeIds = "";
            string Qry = string.Format("select EmployeeId from Employees where SalaryStructureId=" + SalaryStructureId.ToString() + " and RecordStatus=1");
            DataTable Dt = new DataTable();
            SmartOfficePayroll_FillDataTable(Qry, "", Dt, "");
            foreach (DataRow drEmp in Dt.Rows)
                EmployeeIds = EmployeeIds + drEmp["EmployeeId"]?.ToString() + ",";
           Dt.Dispose();
            return EmployeeIds;
        }
        /// <summary>
        /// Returns a single-column table of ids for active employees whose Status is 'Working'.
        /// </summary>
        public DataTable GetWorkingEmployeeIds()
        {
            string Qry = "Select EmployeeId from Employees where RecordStatus=1 and Status='Working'";          
            DataTable Dt=new DataTable();
            SmartOfficePayroll_FillDataTable(Qry, "", Dt, "");
            return Dt;
        }
        /// <summary>
        /// The distinct subquery makes an employee with several qualifying CTC rows count once. For
        /// example, rows effective in two earlier months still add 1.
        /// </summary>
        public int GetTotalEmployeesCountBySalaryMonth(string SalaryMonthYear, int SalaryStructureId)
        {
            // Counts distinct employees having a CTC row whose EffectiveFrom is on or before the
            // month.
            String Qry = "select count(*) from (SELECT distinct EmployeesGrossCTC.EmployeeId FROM  EmployeesGrossCTC INNER JOIN Employees ON EmployeesGrossCTC.EmployeeId = Employees.EmployeeId where RecordStatus=1 and SalaryStructureId=" + SalaryStructureId.ToString() + " and #" + SqlDate(SalaryMonthYear) + "# >= EmployeesGrossCTC.EffectiveFrom) as a";
            // Convert.ToInt32 turns the scalar count into an int.
            int Count = Convert.ToInt32(SmartOfficePayroll_ExecuteScalar(Qry, ""));
            return Count;
        }
        /// <summary>
        /// Counts distinct employees with actual earning head rows for exactly this month, limited
        /// to active employees on the given structure; an employee with many head rows counts once.
        /// </summary>
        public int GetTotalEmployeeActualSalaryCountBySalaryMonth(string SalaryMonthYear, int SalaryStructureId)
        {
            String Qry = @"select count(*) from (select distinct  PRoll_EmployeeActualEarningSalaryHeads.EmployeeId
FROM PRoll_EmployeeActualEarningSalaryHeads INNER JOIN Employees ON PRoll_EmployeeActualEarningSalaryHeads.EmployeeId = Employees.EmployeeId
where SalaryMonthYear=#" + SqlDate(SalaryMonthYear) + "# and RecordStatus=1 and SalaryStructureId=" + SalaryStructureId.ToString()+") as a";
            int Count = Convert.ToInt32(SmartOfficePayroll_ExecuteScalar(Qry, ""));
            return Count;
        }

        /// <summary>
        /// Soft delete: the row stays but RecordStatus=0 removes it from every RecordStatus=1
        /// filter in this class. The code gains a Del_ prefix, so calling this twice on one
        /// employee leaves Del_Del_ followed by the code.
        /// </summary>
        public void DeleteEmployee(int EmployeeId)
        {
            OpenConnection();            
            string Qry = " update Employees set EmployeeCode='Del_'+EmployeeCode,RecordStatus=0   WHERE  [EmployeeId] = " + EmployeeId.ToString();
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
            CloseConnection();
        }
        /// <summary>
        /// Deleting any row with the same EmployeeId and EffectiveFrom before inserting keeps one
        /// CTC row per employee per effective date, so re-importing replaces rather than
        /// duplicates.
        /// </summary>
        public void ImportEmployeeSalaryDetails(EmployeeGrossCTC objEmployeesGrossCTC)
        {
            OpenConnection();
            string Qry = "Delete from EmployeesGrossCTC where EmployeeId=" + objEmployeesGrossCTC.EmployeeId.ToString() + " and EffectiveFrom=#" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "#";
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
            // LastModifiedBy goes through EscapeSqlValue because it is quoted text; the other
            // values are numbers and dates written straight into the values list.
            Qry = "insert into EmployeesGrossCTC(EmployeeId,CTC,GrossSalary,EffectiveFrom,DerivableTotal,LastModifiedDate,LastModifiedBy,PfEmpeeTheoriticalamount,PfEmperTheoriticalamount,ESIEmpeeTheoriticalAmount,ESIEmperTheoriticalAmount,PTTheoriticalAmount)values(" + objEmployeesGrossCTC.EmployeeId.ToString() + "," + objEmployeesGrossCTC.CTC.ToString() + "," + objEmployeesGrossCTC.GrossSalary.ToString() + ",'" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "'," + objEmployeesGrossCTC.DerivableTotal.ToString() + ",'" + objEmployeesGrossCTC.LastModifiedDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(Convert.ToString(objEmployeesGrossCTC.LastModifiedBy)) + "'," + objEmployeesGrossCTC.PfEmpeeTheoriticalamount.ToString() + "," + objEmployeesGrossCTC.PfEmperTheoriticalamount.ToString() + "," + objEmployeesGrossCTC.ESIEmpeeTheoriticalAmount.ToString() + "," + objEmployeesGrossCTC.ESIEmperTheoriticalAmount.ToString() + "," + objEmployeesGrossCTC.PTTheoriticalAmount.ToString() + ")";
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
            CloseConnection();
        }
        /// <summary>
        /// Changes only DerivableTotal on the row keyed by employee and effective date, and stamps
        /// LastModifiedDate with the server's local time. If no row matches, nothing changes.
        /// </summary>
        public void UpdateEmployeeDerivableTotal(string EmployeeId, string EffectiveFrom, string DerivableTotal)
        {
            OpenConnection();
            string Qry = "Update EmployeesGrossCTC set DerivableTotal='" + EscapeSqlValue(DerivableTotal) + "',LastModifiedDate=#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "# where EmployeeId=" + SqlNumber(EmployeeId) + " and EffectiveFrom=#" + SqlDate(EffectiveFrom) + "#";
            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
            CloseConnection();
        }
        /// <summary>
        /// The left join to PRoll_Formula keeps heads that have no formula, with null FormulaName
        /// and Expression, while the inner joins drop heads missing a salary-head or structure row.
        /// BETWEEN is inclusive, so head ids 4, 5, 6, 7 and 8 are all excluded.
        /// </summary>
        public List<TorroTec.Models.SalaryStructureHead> GetSalaryStructureHeadsBySalaryStructureIdEmployeeRateEditor(int SalaryStructureId)
        {


            DataSet Ds = new DataSet();
            List<SalaryStructureHead> SalaryStructureHeadsList = new List<SalaryStructureHead>();
            try
            {
                OpenConnection();
                String Qry = "SELECT     SalaryStructureHeadsId, PRoll_SalaryStructureHeads.SalaryHeadId, PRoll_SalaryStructureHeads.SalaryStructureId, ValidFrom, ValidTo, CalcBasis, CalcType, PRoll_SalaryStructureHeads.FormulaId,FormulaName,Expression, LumpSum, PFPercentage, ESICPercentage, PRoll_SalaryStructureHeads.TDSExemptionReferenceId, FormulaName, SalaryStructureName, SalaryHeadName,SalaryHeadPrintName,IsEarning,IsStatuory,IsCalcField,IsVariable,IsFBP FROM         ((PRoll_SalaryStructureHeads left JOIN PRoll_Formula ON PRoll_SalaryStructureHeads.FormulaId = PRoll_Formula.FormulaId) INNER JOIN PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_SalaryStructure ON PRoll_SalaryStructureHeads.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId WHERE PRoll_SalaryStructureHeads.SalaryStructureId=" + SalaryStructureId.ToString()+" and PRoll_SalaryHeads.SalaryHeadId not between 4 and 8   ";                         
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
                SalaryStructureHeadsList = CommonFunction.ConvertDataTable<SalaryStructureHead>(Ds.Tables[0]);
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            return SalaryStructureHeadsList;
        }

        /// <summary>
        /// Same query as the list version above, plus the IsCarryForwardValueNextMonth column,
        /// returned as a raw table.
        /// </summary>
        public DataTable GetSalaryStructureHeadsBySalaryStructureIdEmployeeRateEditorDataTable(int SalaryStructureId)
        {


            DataSet Ds = new DataSet();
            try
            {
                OpenConnection();
                String Qry = "SELECT     SalaryStructureHeadsId, PRoll_SalaryStructureHeads.SalaryHeadId, PRoll_SalaryStructureHeads.SalaryStructureId,IsCarryForwardValueNextMonth, ValidFrom, ValidTo, CalcBasis, CalcType, PRoll_SalaryStructureHeads.FormulaId,FormulaName,Expression, LumpSum, PFPercentage, ESICPercentage, PRoll_SalaryStructureHeads.TDSExemptionReferenceId, FormulaName, SalaryStructureName, SalaryHeadName,SalaryHeadPrintName,IsEarning,IsStatuory,IsCalcField,IsVariable,IsFBP FROM         ((PRoll_SalaryStructureHeads left JOIN PRoll_Formula ON PRoll_SalaryStructureHeads.FormulaId = PRoll_Formula.FormulaId) INNER JOIN PRoll_SalaryHeads ON PRoll_SalaryStructureHeads.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId) INNER JOIN PRoll_SalaryStructure ON PRoll_SalaryStructureHeads.SalaryStructureId = PRoll_SalaryStructure.SalaryStructureId WHERE PRoll_SalaryStructureHeads.SalaryStructureId=" + SalaryStructureId.ToString() + " and PRoll_SalaryHeads.SalaryHeadId not between 4 and 8   ";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            return Ds.Tables[0];
        }
        /// <summary>
        /// Item1 holds the theoretical fixed earning rates for exactly that month. Item2 holds
        /// every CTC row effective on or before the month, newest first, so Item2[0] is the one in
        /// force. For example, rows effective in two earlier months come back with the later one
        /// first.
        /// </summary>
        public Tuple<List<TorroTec.Models.EmployeeTheoriticalFixedSalaryRateDetails>, List<TorroTec.Models.EmployeeGrossCTC>>
            GetEmployeeTheoriticalFixedEarningByEmployeeIdSalaryMonthYear(int EmployeeId, DateTime SalaryMonthYear)
        {
            DataSet Ds = new DataSet();
            DataSet GrossSalaryDs = new DataSet();
            List<EmployeeTheoriticalFixedSalaryRateDetails> EmployeeTheoriticalFixedSalaryRateDetailsList = new List<EmployeeTheoriticalFixedSalaryRateDetails>();
            List<EmployeeGrossCTC> GrossSalaryDetailsList = new List<EmployeeGrossCTC>();
            
            try
            {
                OpenConnection();
                string Qry = "select * from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
                EmployeeTheoriticalFixedSalaryRateDetailsList = CommonFunction.ConvertDataTable<EmployeeTheoriticalFixedSalaryRateDetails>(Ds.Tables[0]);
                // The month is compared against EffectiveFrom, so CTC rows taking effect after the
                // month are left out.
                Qry = " SELECT  * from EmployeesGrossCTC where EmployeeId=" + EmployeeId.ToString() + " and #" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#>=EffectiveFrom order by EffectiveFrom desc  ";
                SmartOfficePayroll_FillDataset(Qry, "", GrossSalaryDs, "");
                GrossSalaryDetailsList = CommonFunction.ConvertDataTable<EmployeeGrossCTC>(GrossSalaryDs.Tables[0]);


            }
            finally
            {
                CloseConnection();
            }
           Tuple<List<EmployeeTheoriticalFixedSalaryRateDetails>, List<EmployeeGrossCTC>> myTuple =
            new Tuple<List<EmployeeTheoriticalFixedSalaryRateDetails>, List<EmployeeGrossCTC>>(EmployeeTheoriticalFixedSalaryRateDetailsList, GrossSalaryDetailsList);
            return myTuple;
        }
        /// <summary>
        /// Reads the theoretical fixed deduction rates stored for exactly this employee and month,
        /// mapped to objects.
        /// </summary>
        public List<TorroTec.Models.EmployeeTheoriticalFixedDeductionRates>
            GetEmployeeTheoriticalFixedDeductionByEmployeeIdSalaryMonthYear(int EmployeeId, DateTime SalaryMonthYear)
        {
            DataSet Ds = new DataSet();           
            List<EmployeeTheoriticalFixedDeductionRates> EmployeeTheoriticalFixedDeductionRatesList = new List<EmployeeTheoriticalFixedDeductionRates>();
            try
            {
                OpenConnection();
                string Qry = " select * from PRoll_EmployeeTheoriticalFixedDeductionRates where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") +"#";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
                EmployeeTheoriticalFixedDeductionRatesList = CommonFunction.ConvertDataTable<EmployeeTheoriticalFixedDeductionRates>(Ds.Tables[0]);
            }
            finally
            {
                Ds.Dispose();
                CloseConnection();
            }
            
            return EmployeeTheoriticalFixedDeductionRatesList;
        }

        /// <summary>
        /// Table form of the deduction-rate reader above, with the same filter.
        /// </summary>
        public DataTable GetEmployeeTheoriticalFixedDeductionByEmployeeIdSalaryMonthYearDataTable(int EmployeeId, DateTime SalaryMonthYear)
        {
            DataSet Ds = new DataSet();
            try
            {
                OpenConnection();
                string Qry = " select * from PRoll_EmployeeTheoriticalFixedDeductionRates where EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_FillDataset(Qry, "", Ds, "");
               
            }
            finally
            {
                CloseConnection();
            }

            return  Ds.Tables[0];
        }

        /// <summary>
        /// Does nothing unless IsCheckerMaker is true and a non-blank company Email exists; in that
        /// case no mail is sent and no audit row is written. Mail goes out before the audit
        /// inserts, so if CommonFunction.SendMail throws, no audit rows are written.
        /// </summary>
        public void SendMail(string EmployeeId, string PayrollMonth, string ScreenName, String BodyContent,List<Employee> objEmployeeList)
        {
            SettingsDAL settingsDAL = new SettingsDAL();
            bool isCheckerMaker = settingsDAL.GetSettingsScalerBool("proll_MasterCompany", "IsCheckerMaker",  "");
            if (isCheckerMaker)
            {
                string Email = settingsDAL.GetSettingsScalerStr("proll_MasterCompany", "Email");
                if (!string.IsNullOrWhiteSpace(Email))
                {
                    SMTPMailSetting smtpMailSetting = settingsDAL.GetMailSettingsDetails("");
                    string Subject = "Salary Changes--SMARTOFFICE PAYROLL from the Month - " + Convert.ToDateTime(PayrollMonth).ToString("MMM-yyyy") + " In the Screen -" + ScreenName;
                    // The checks stop the subject from reading the session outside a web request
                    // or when no user is logged in; only then is the login name appended.
                    if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Session != null && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                        Subject = "Salary Changes--SMARTOFFICE PAYROLL from the Month - " + Convert.ToDateTime(PayrollMonth).ToString("MMM-yyyy") + " In the Screen -" + ScreenName + " By System User-" + (System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser).LoginName;
                    CommonFunction.SendMail(smtpMailSetting.SenderEmail, smtpMailSetting.HostName, smtpMailSetting.SMTPPort, Convert.ToBoolean(smtpMailSetting.EnableSSL), smtpMailSetting.SenderEmailUserName, smtpMailSetting.SenderEmailPassword, Email, Subject, BodyContent);
                    // With a non-empty list, one audit row per listed employee is written,
                    // including ScreenName. Otherwise a single row is written for EmployeeId,
                    // without ScreenName.
                    if (objEmployeeList != null && objEmployeeList.Count > 0)
                    {
                        foreach (Employee employee in objEmployeeList)
                        {
                            // PayrollMonth is stored as the caller's text after escaping, not
                            // reformatted as the other methods do.
                            string Qry = "Insert into proll_EmployeeSalaryChangeAudit(EmployeeId,LastModifiedDate,PayrollMonth,ScreenName) values(" + employee.EmployeeId.ToString() + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(PayrollMonth) + "','" + EscapeSqlValue(ScreenName) + "')";
                            SmartOfficePayroll_ExecuteNonQuery(Qry, "");
                        }
                    }
                    else
                    { 
                        // A non-numeric EmployeeId becomes NULL through SqlNumber, so the audit
                        // row is still inserted with no employee id.
                        string Qry = "Insert into proll_EmployeeSalaryChangeAudit(EmployeeId,LastModifiedDate,PayrollMonth) values(" + SqlNumber(EmployeeId) + ",'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','" + EscapeSqlValue(PayrollMonth) + "')";
                        SmartOfficePayroll_ExecuteNonQuery(Qry, "");
                    }
                }
            }
        }

        /// <summary>
        /// Strips every # so the value cannot end a #-delimited date literal early; a null input
        /// gives "##". The value is not checked to be a date.
        /// </summary>
        private static string SqlDate(string value)
        {
            return value == null ? "" : value.Replace("#", "");
        }

        /// <summary>
        /// Returns the trimmed input only if it parses as a decimal under invariant culture with
        /// NumberStyles.Float, and otherwise the SQL keyword NULL. For example, " 42 " gives "42",
        /// "1e3" passes unchanged, and "1,000", "abc" or null give NULL.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (value != null && decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value.Trim();
            return "NULL";
        }
    }
}

/*
 * Part of the employee data-access class that edits one employee column at a time, supplies custom
 * functions for NCalc formula evaluation, lists employees resigning in a month, and works out PF,
 * ESI and PT deductions. The three deduction methods follow one path: find the employee's salary
 * structure, pick the heads flagged for that deduction, and fetch each head's theoretical fixed
 * amount for the month. They add those amounts up, then apply the rates and cut-offs held in the
 * rate tables. Queries are built as SQL text, with dates wrapped in # delimiters and month strings
 * stripped of # before use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Security;
using System.Device.Location;
using TorroTec.Models;

using System.Data.OleDb;


using ralroNor;
using ralroNor.Data_Access_Layler;
using System.Net.Mail;
using TorroTec;

using NCalc;
using System.Data.SqlClient;

using MoreLinq;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {

        private AuditLogManagement objAuditLogManagement = new AuditLogManagement();
        /// <summary>
        /// Always returns an empty string, whether or not a row changed. A column name that is
        /// empty or holds anything but letters, digits or underscores ends the call before any
        /// connection is opened. A blank or whitespace value also changes nothing.
        /// </summary>
        public string UpdateEmployeeSelectedDetails(int EmployeeId, string ColumnName, string ColumnValue)
        {
            if (string.IsNullOrEmpty(ColumnName) || !ColumnName.All(c => char.IsLetterOrDigit(c) || c == '_'))
                return "";
            if (!string.IsNullOrWhiteSpace(ColumnValue))
            {
                // Apostrophes are removed rather than escaped, because the value is placed between
                // single quotes in the query text.
                ColumnValue = ColumnValue.Replace("'", "");
                OpenConnection();
                string strQuery = "";

                // The name is resolved to an id. When no institution matches (id 0 or less),
                // nothing is written, but the connection is still closed below.
                if (ColumnName == "FinancialInstitution")
                {
                    FinancialInstitutionManagement obj = new FinancialInstitutionManagement();
                    int FinancialInstitutionId = obj.GetFinancialInstitutionIdByName(ColumnValue);
                    if (FinancialInstitutionId > 0)
                    {
                        strQuery = "Update Employees set FinancialInstitutionId='" + FinancialInstitutionId.ToString() + "' where EmployeeId=" + EmployeeId.ToString();
                        base.SmartOfficePayroll_ExecuteNonQuery(strQuery);
                    }
                }
                else
                {

                    EmployeeDAL obj = new EmployeeDAL();
                    // Location and Designation store the number returned by
                    // AddLocationDesignation, not the typed text. The empty string tells that
                    // helper which of its two slots is being filled.
                    if (ColumnName == "Location") ColumnValue = obj.AddLocationDesignation(ColumnValue, "").ToString();
                    // Department and Company write to their id columns instead of the named
                    // column. Each closes the connection itself and returns early, so the generic
                    // update further down is skipped.
                    if (ColumnName == "Department")
                    {

                        EmployeeDAL objd = new EmployeeDAL();
                        int DeptId = objd.CheckDepartment(ColumnValue);

                        strQuery = "Update Employees set DepartmentId='" + DeptId.ToString() + "' where EmployeeId=" + EmployeeId.ToString();
                        base.SmartOfficePayroll_ExecuteNonQuery(strQuery);
                        base.CloseConnection();
                        return "";
                    }

                    if (ColumnName == "Company")
                    {
                        EmployeeDAL objd = new EmployeeDAL();
                        int Company = objd.CheckCompany(ColumnValue);

                        strQuery = "Update Employees set CompanyId='" + Company.ToString() + "' where EmployeeId=" + EmployeeId.ToString();
                        base.SmartOfficePayroll_ExecuteNonQuery(strQuery);
                        base.CloseConnection();
                        return "";
                    }

                    if (ColumnName == "Designation") ColumnValue = obj.AddLocationDesignation("", ColumnValue).ToString();
                    // The generic path uses ColumnName directly as the column, which is why it had
                    // to pass the letters-digits-underscore check at the top.
                    strQuery = "Update Employees set " + ColumnName + "='" + ColumnValue + "' where EmployeeId=" + EmployeeId.ToString();

                    base.SmartOfficePayroll_ExecuteNonQuery(strQuery);
                }

                base.CloseConnection();

            }
            return "";
        }


        #region EmployeeUpdateFormula
        /// <summary>
        /// The (name, FunctionArgs) shape matches NCalc's function-evaluation handler, so one
        /// handler sees calls to every custom function. Up to six arguments are read, and any
        /// beyond the sixth are ignored.
        /// </summary>
        private void Min(string name, FunctionArgs functionArgs)
        {
            // Every function of the formula comes here; this one answers only its own name.
            if (name != "Min") return;
            // Missing arguments are padded with 10,000,000 so they cannot win. As a result, the
            // answer never exceeds 10,000,000. For example, Min(5, 3) compares {5, 3, 10000000,
            // ...} and gives 3.
            double num1=10000000;
            double num2=10000000;
            double num3=10000000;
            double num4=10000000;
            double num5 = 10000000;
            double num6 = 10000000;

            if (functionArgs.Parameters.Count() >= 1)
                num1 = Convert.ToDouble(functionArgs.Parameters[0].Evaluate());

            if (functionArgs.Parameters.Count() >= 2)
                num2 = Convert.ToDouble(functionArgs.Parameters[1].Evaluate());
            if (functionArgs.Parameters.Count() >= 3)
                num3 = Convert.ToDouble(functionArgs.Parameters[2].Evaluate());
            if (functionArgs.Parameters.Count() >= 4)
                num4 = Convert.ToDouble(functionArgs.Parameters[3].Evaluate());
            if (functionArgs.Parameters.Count() >= 5)
                num5 = Convert.ToDouble(functionArgs.Parameters[4].Evaluate());
            if (functionArgs.Parameters.Count() >= 6)
                num6 = Convert.ToDouble(functionArgs.Parameters[5].Evaluate());
            var array = new[] { num1, num2, num3, num4, num5, num6 };

            functionArgs.Result = array.Min();

        }

        private void Max(string name, FunctionArgs functionArgs)
        {
            // Every function of the formula comes here; this one answers only its own name.
            if (name != "Max") return;
            // Missing arguments are padded with 0, so the answer is never below 0. For example,
            // Max(-5, -2) gives 0, and Max(4, 9) gives 9.
            double num1 = 0;
            double num2 = 0;
            double num3 =0;
            double num4 = 0;
            double num5 =0;
            double num6 = 0;

            if (functionArgs.Parameters.Count() >= 1)
                num1 = Convert.ToDouble(functionArgs.Parameters[0].Evaluate());

            if (functionArgs.Parameters.Count() >= 2)
                num2 = Convert.ToDouble(functionArgs.Parameters[1].Evaluate());
            if (functionArgs.Parameters.Count() >= 3)
                num3 = Convert.ToDouble(functionArgs.Parameters[2].Evaluate());
            if (functionArgs.Parameters.Count() >= 4)
                num4 = Convert.ToDouble(functionArgs.Parameters[3].Evaluate());
            if (functionArgs.Parameters.Count() >= 5)
                num5 = Convert.ToDouble(functionArgs.Parameters[4].Evaluate());
            if (functionArgs.Parameters.Count() >= 6)
                num6 = Convert.ToDouble(functionArgs.Parameters[5].Evaluate());
            var array = new[] { num1, num2, num3, num4, num5, num6 };

            functionArgs.Result = array.Max();

        }

        private static void SOIf(string name, FunctionArgs functionArgs)
        {
            // Every function of the formula comes here; this one answers only its own name.
            if (name != "SOIf") return;
            // All three arguments are evaluated before the choice is made, so both branches are
            // always computed. A call with fewer than three arguments throws at this point.
            object condition = functionArgs.Parameters[0].Evaluate();
            object trueValue = functionArgs.Parameters[1].Evaluate();
            object falseValue = functionArgs.Parameters[2].Evaluate();

            // The condition is converted with Convert.ToBoolean, so a numeric condition counts as
            // true when it is non-zero.
            if (Convert.ToBoolean(condition))
                functionArgs.Result = trueValue;
            else
                functionArgs.Result = falseValue;
        }
        #endregion


        /// <summary>
        /// Only employees whose Status is 'Resigning' and whose DOR falls inside PayMonth's
        /// calendar month are returned. The connection is closed in the finally block even when a
        /// query throws.
        /// </summary>
        public List<Employee> GetEmployeePayMonth(DateTime PayMonth)
        {

            // The range covers the whole month. For any day in a 30-day month, StartDate ends in
            // -01 and EndDate in -30, so the day of PayMonth does not matter here.
            string StartDate = PayMonth.ToString("yyyy-MM") + "-01";
            string EndDate = PayMonth.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(PayMonth.Year, PayMonth.Month).ToString();

            DataTable dt = new DataTable();
            List<Employee> employees = new List<Employee>();
            try
            {
                OpenConnection();
                string strQuery = @"SELECT Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanyFName, Departments.DepartmentFName, Employees.EmployeeId, Employees.Designation, Employees.Status     
                                FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments 
                                ON Employees.DepartmentId = Departments.DepartmentId where DOR Between #" + StartDate + "# and #" + EndDate + "# and Employees.Status='Resigning'";
                SmartOfficePayroll_FillDataTable(strQuery, "", dt);
                foreach (DataRow dr in dt.Rows)
                {
                    Employee employee = new Employee()
                    {
                        DepartmentSName = dr["DepartmentFName"].ToString(),
                        EmployeeCode = dr["EmployeeCode"].ToString(),
                        EmployeeId = Convert.ToInt32(dr["EmployeeId"]),
                        EmployeeName = dr["EmployeeName"].ToString(),
                        Designation = dr["Designation"].ToString(),
                        Status = dr["Status"].ToString()
                    };
                    string SalaryHeadDesciption = "";
                    // Unlike the month range above, this query matches SalaryMonthYear against
                    // PayMonth's exact date. Rates are therefore found only when PayMonth is the
                    // same day that was stored.
                    string strSQlQuery = @"SELECT PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadName
                                                FROM PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN PRoll_SalaryHeads 
                                                ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId = PRoll_SalaryHeads.SalaryHeadId 
                                                where SalaryMonthYear=#" + PayMonth.ToString("yyyy-MM-dd") + "# and EmployeeId=" + Convert.ToString(dr["EmployeeId"]);

                    DataTable dt1 = new DataTable();
                    SmartOfficePayroll_FillDataTable(strSQlQuery, "", dt1);
                    foreach (DataRow dr1 in dt1.Rows)
                        SalaryHeadDesciption += dr1["SalaryHeadName"].ToString() + ":" + dr1["SalaryHeadAmount"].ToString() + "<br>";
                    employee.SalaryHeadDescription = SalaryHeadDesciption;

                    employees.Add(employee);
                }

            }
            finally
            {
                dt.Dispose();
                CloseConnection();
            }

            return employees;
        }

        /// <summary>
        /// Returns the (employee share, employer share) of PF for the month. EmployeeId is parsed
        /// as an int first, so non-numeric input throws before any query runs. When the employee's
        /// ISPFNo flag is false, both shares are zero.
        /// </summary>
        public Tuple<decimal, decimal> CalCulatePFFromGrossCTC(string EmployeeId, string SalaryMonth)
        {
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            SalaryMonth = (SalaryMonth ?? "").Replace("#", "");

            DataTable dt = new DataTable();
            decimal Employee_PF_Per = 0;
            decimal Employee_PF_CutOff = 0;
            decimal Employeer_PF_PensionFund_Per = 0;
            decimal Employer_PF_Remain_Per = 0;
            decimal Employer_PF = 0;
            bool IsRestrictEmployeeShare = false;
            bool IsRestrictEmployeerShare = false;
            string strQuery = "select ISPFNo  from Employees where EmployeeId=" + EmployeeId;
            bool ISPFno = SmartOfficePayroll_ExecuteScalarBool(strQuery);
            decimal PFEmployee_Amount = 0;
            decimal PFEmployer_Total_Amount = 0;
            if (ISPFno)
            {
                // Takes the newest rate row whose EffectiveFrom is on or before SalaryMonth. When
                // no row qualifies, every percentage stays 0 and both shares come out 0.
                strQuery = @"select top 1 *  from PRoll_PF_ESICRates where #" + SalaryMonth + @"#>=EffectiveFrom order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataTable(strQuery, "", dt);
                if (dt.Rows.Count > 0)
                {
                    Employee_PF_Per = Convert.ToDecimal(dt.Rows[0]["PF_EmployeePercentage"]);
                    Employee_PF_CutOff = Convert.ToDecimal(dt.Rows[0]["PF_EmployeeCutOff"]);
                    Employeer_PF_PensionFund_Per = Convert.ToDecimal(dt.Rows[0]["PF_Employeer_PensionfundPercentage"]);
                    Employer_PF_Remain_Per = Convert.ToDecimal(dt.Rows[0]["PF_Employeer_RemainingPercentage"]);
                    IsRestrictEmployeeShare = Convert.ToBoolean(dt.Rows[0]["IsRestrictEmployeeShare"]);
                    IsRestrictEmployeerShare = Convert.ToBoolean(dt.Rows[0]["IsRestrictEmployeerShare"]);
                    // The employer rate is the pension-fund part plus the remaining part. For
                    // example, 8.33 + 3.67 gives 12.
                    Employer_PF = Employeer_PF_PensionFund_Per + Employer_PF_Remain_Per;
                }
                strQuery = "SELECT SalaryStructureId FROM Employees WHERE EmployeeId=" + EmployeeId;
                int SalaryStructureId = SmartOfficePayroll_ExecuteScalarInt(strQuery);
                strQuery = "SELECT * FROM PRoll_SalaryStructureHeads WHERE SalaryStructureId=" + SalaryStructureId.ToString();
                DataTable dt1 = SmartOfficePayroll_FillDataTable(strQuery);
                decimal TotalAmount = 0;
                bool IsRound = true;
                if (dt1.Rows.Count > 0)
                {
                    // Only the structure heads flagged IsPFDependOn contribute. A structure with
                    // no heads leaves both shares at 0.
                    DataRow[] drr = dt1.Select("IsPFDependOn=1");
                    foreach (DataRow dr1 in drr)
                    {
                        strQuery = "Select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and SalaryHeadId=" + dr1["SalaryHeadId"];
                        decimal Amount = SmartOfficePayroll_ExecuteScalarDecimal(strQuery);
                        if (Amount > 0)
                        {
                            if (IsRound)
                                TotalAmount += (decimal)Convert.ToInt64(Convert.ToDecimal(dr1["PFPercentage"]) / 100 * Amount);
                            else
                                TotalAmount += Convert.ToDecimal(dr1["PFPercentage"]) / 100 * Amount;
                        }
                    }
                    PFEmployee_Amount = (TotalAmount * (Employee_PF_Per) / 100);
                    // With the employee restriction on, a total above the cut-off is replaced by
                    // the cut-off. For example, a total of 18000 with a cut-off of 15000 at 12%
                    // gives 15000 × 12 / 100 = 1800 instead of 2160.
                    if (IsRestrictEmployeeShare && TotalAmount > Employee_PF_CutOff) PFEmployee_Amount = (Employee_PF_CutOff * (Employee_PF_Per) / 100);
                    PFEmployer_Total_Amount = (TotalAmount * (Employer_PF) / 100);
                    // The employer cap is tested against the same employee cut-off, but it is
                    // switched by its own IsRestrictEmployeerShare flag.
                    if (IsRestrictEmployeerShare && TotalAmount > Employee_PF_CutOff) PFEmployer_Total_Amount = (Employee_PF_CutOff * (Employer_PF) / 100);

                }

                return Tuple.Create<decimal, decimal>(PFEmployee_Amount, PFEmployer_Total_Amount);
            }
            else
                return Tuple.Create<decimal, decimal>(0, 0);


        }


        /// <summary>
        /// Returns the (employee share, employer share) of ESI for the month. The rate row is read
        /// before the ISESINo flag is checked. When the flag is false, the result is (0, 0).
        /// </summary>
        public Tuple<decimal, decimal> CalCulateESIFromGrossCTC(string EmployeeId, string SalaryMonth)
        {
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            SalaryMonth = (SalaryMonth ?? "").Replace("#", "");
            DataTable dt = new DataTable();
            string strQuery = @"select top 1 *  from PRoll_PF_ESICRates where #" + SalaryMonth + @"#>=EffectiveFrom order by EffectiveFrom desc";
            SmartOfficePayroll_FillDataTable(strQuery, "", dt);

            decimal Employee_ESIC_Per = 0;
            decimal Employeer_ESIC_Per = 0;
            decimal ESIC_Cutoff = 0;

            strQuery = "select ISESINo  from Employees where EmployeeId=" + EmployeeId;
            bool ISESINo = SmartOfficePayroll_ExecuteScalarBool(strQuery);

            decimal ESIEmployee_Amount = 0;
            decimal ESIEmployeer_Amount = 0;
            if (ISESINo)
            {
                if (dt.Rows.Count > 0)
                {
                    Employee_ESIC_Per = Convert.ToDecimal(dt.Rows[0]["ESIC_EmployeePercentage"]);
                    Employeer_ESIC_Per = Convert.ToDecimal(dt.Rows[0]["ESIC_EmployeerPercentage"]);
                    ESIC_Cutoff = Convert.ToDecimal(dt.Rows[0]["ESIC_CutOff"]);
                }

                strQuery = "SELECT SalaryStructureId FROM Employees WHERE EmployeeId=" + EmployeeId;
                int SalaryStructureId = SmartOfficePayroll_ExecuteScalarInt(strQuery);
                strQuery = "SELECT * FROM PRoll_SalaryStructureHeads WHERE SalaryStructureId=" + SalaryStructureId.ToString();
                DataTable dt1 = SmartOfficePayroll_FillDataTable(strQuery);
                decimal TotalAmount = 0;
                bool IsRound = true;
                if (dt1.Rows.Count > 0)
                {
                    // Only heads flagged IsESICDependOn are summed. Each adds ESICPercentage% of
                    // its monthly amount, rounded to a whole number in the same way as for PF.
                    DataRow[] drr = dt1.Select("IsESICDependOn=1");
                    foreach (DataRow dr1 in drr)
                    {
                        strQuery = "Select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and SalaryHeadId=" + dr1["SalaryHeadId"];
                        decimal Amount = SmartOfficePayroll_ExecuteScalarDecimal(strQuery);
                        if (Amount > 0)
                        {
                            if (IsRound)
                                TotalAmount += (decimal)Convert.ToInt64(Convert.ToDecimal(dr1["ESICPercentage"]) / 100 * Amount);
                            else
                                TotalAmount += Convert.ToDecimal(dr1["ESICPercentage"]) / 100 * Amount;
                        }
                    }
                    ESIEmployee_Amount = TotalAmount * Employee_ESIC_Per / 100;
                    ESIEmployeer_Amount = TotalAmount * Employeer_ESIC_Per / 100;
                    // Unlike PF, no flag turns this cap off: any total above ESIC_Cutoff is
                    // charged on the cut-off instead. For example, a total of 25000 with a cut-off
                    // of 21000 at 0.75% gives 157.5 rather than 187.5.
                    if (TotalAmount > ESIC_Cutoff)
                    {
                        ESIEmployee_Amount = ESIC_Cutoff * Employee_ESIC_Per / 100;
                        ESIEmployeer_Amount = ESIC_Cutoff * Employeer_ESIC_Per / 100;
                    }
                }
                return Tuple.Create<decimal, decimal>(ESIEmployee_Amount, ESIEmployeer_Amount);
            }
            else
                return Tuple.Create<decimal, decimal>(0, 0);

        }

        /// <summary>
        /// Returns the PT amount for the month from the slab table of the employee's company PT
        /// group and gender. It returns 0 when no heads exist or no slab matches.
        /// </summary>
        public decimal CalCulatePTForEmployeeByEmployeeId(string EmployeeId, string SalaryMonth)
        {
            SalaryMonth = (SalaryMonth ?? "").Replace("#", "");
            Employee objEmp2 = GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            string strQuery = "SELECT PTGroupId FROM Companies WHERE CompanyId=" + objEmp2.CompanyId.ToString();
            int PTGroupId = SmartOfficePayroll_ExecuteScalarInt(strQuery);
            // Apostrophes in the gender are doubled so the value stays inside its quoted literal.
            strQuery = string.Format("SELECT * FROM PRoll_PTGroupRate WHERE PTGroupId={0}" + "AND Gender='{1}'", PTGroupId, (Convert.ToString(objEmp2.Gender) ?? "").Replace("'", "''"));

            DataTable dt = SmartOfficePayroll_FillDataTable(strQuery);

            strQuery = "SELECT SalaryStructureId FROM Employees WHERE EmployeeId=" + EmployeeId;
            int SalaryStructureId = SmartOfficePayroll_ExecuteScalarInt(strQuery);
            strQuery = "SELECT * FROM PRoll_SalaryStructureHeads WHERE SalaryStructureId=" + SalaryStructureId.ToString();
            DataTable dt1 = SmartOfficePayroll_FillDataTable(strQuery);
            bool IsRound = true;
            decimal TotalAmount = 0;

            if (dt1.Rows.Count > 0)
            {
                DataRow[] drr = dt1.Select("IsPTDependOn=1");
                foreach (DataRow dr1 in drr)
                {
                    strQuery = "Select SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + SalaryMonth + "# and SalaryHeadId=" + dr1["SalaryHeadId"];
                    decimal Amount = SmartOfficePayroll_ExecuteScalarDecimal(strQuery);
                    if (Amount > 0)
                    {
                        if (IsRound)
                            TotalAmount += (decimal)Convert.ToInt64(Amount);
                        else
                            TotalAmount += Convert.ToDecimal(Amount);
                    }
                }


                // Slabs are checked in the order the query returns them, and the first match wins.
                // A slab matches when the total lies within MiniumSlab..MaxiumSlab inclusive and
                // also exceeds the rate itself. For example, a total of 12000 in a 10001–15000
                // slab with a rate of 150 returns 150.
                foreach (DataRow Dr in dt.Rows)
                {
                    decimal MiniumSlab = Convert.ToDecimal(Dr["MiniumSlab"]);
                    decimal MaxiumSlab = Convert.ToDecimal(Dr["MaxiumSlab"]);
                    decimal PTRate = Convert.ToDecimal(Dr["PTRate"]);

                    if (TotalAmount > PTRate && TotalAmount >= MiniumSlab && TotalAmount <= MaxiumSlab)
                    {
                        return PTRate;
                    }
                }

            }
            return 0;
        }
    }
}

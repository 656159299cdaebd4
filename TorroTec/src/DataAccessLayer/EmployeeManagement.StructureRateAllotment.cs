/*
 * Recomputes and stores each employee's monthly salary head amounts from a salary structure, and
 * offers bulk updates of employee fields from paired comma lists. The main method picks the
 * employees, sends one change notice, then for each unlocked month in the range fills every head's
 * amount from a lump sum, a stored manual figure or an NCalc formula over CTC, gross and employee
 * details. Formulas that depend on other heads are resolved in repeated rounds. It then keeps the
 * latest valid row per head and writes earnings and deductions as comma-separated id and amount
 * strings through shared insert helpers. The bulk updaters and the manual allot methods open the
 * inherited connection, run their statements and close it.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ralroNor.Data_Access_Layler;
using TorroTec.Models;
using System.Web.Configuration;

#endregion

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Only employees whose SalaryStructureId equals the given id are processed, even when
        /// ProcessEmployeeId selects a single employee. TakePrev makes manual heads reuse the
        /// previous month's stored amount, except in the month equal to the employee's
        /// SalaryCalculateFrom date. ScreenName is passed only to the notification.
        /// </summary>
        public void AllotAmountToSalaryHeadsBySalaryStructureId(int SalaryStructureId, DateTime MainEffectiveFrom,
                                                                DateTime MainEffectiveTo, string ScreenName, int ProcessEmployeeId = 0, bool TakePrev = true, string AccountName="")
        {
            // The try has only a finally block, so any exception reaches the caller after
            // CloseConnection runs.
            try
            {
               
                List<ralroNor.ClassObj.Employee> lsEmp = new List<ralroNor.ClassObj.Employee>();
                // A non-zero ProcessEmployeeId loads that one employee through a separate
                // EmployeeManagement instance; zero loads every employee on the structure.
                if (ProcessEmployeeId != 0)
                {
                    EmployeeManagement objEmpMngmt = new EmployeeManagement();
                    ralroNor.ClassObj.Employee objEmp = objEmpMngmt.GetEmployeeDetails(ProcessEmployeeId);
                    lsEmp.Add(objEmp);
                }
                else
                {
                    lsEmp = GetEmployees("Employees.SalaryStructureId=" + SalaryStructureId, "");
                }
                List<AllotSalaryStructureHead> lsAllotSalaryStructureHead = new List<AllotSalaryStructureHead>();
                List<ralroNor.ClassObj.Employee> lstemp = lsEmp;
                // This filter also drops the single chosen employee when their own structure
                // differs from SalaryStructureId; SendMail is then still called, with an empty
                // body, and no months are processed.
                lsEmp = lstemp.FindAll(delegate(ralroNor.ClassObj.Employee objEmp)
                {
                    return objEmp.SalaryStructureId == SalaryStructureId;
                });

                
                // One line per processed employee, built from the employee's code and name, is
                // collected into the notification text.
                StringBuilder UserName = new StringBuilder();
                foreach (ralroNor.ClassObj.Employee rc in lsEmp)
                {
                    var EmpD = "Employee Code-->" + rc.EmployeeCode + ",EmployeeName-->" + rc.EmployeeName + " Salary is modified";
                    UserName.AppendLine(EmpD);
                }

                // The notice is sent once, before any amount is computed, so it goes out even if
                // the later calculation throws.
                SendMail("0", MainEffectiveFrom.ToString("yyyy-MM-dd"), ScreenName, UserName.ToString(), lsEmp);
                
                foreach (ralroNor.ClassObj.Employee objEmployee in lsEmp)
                {
                    int employeeId = objEmployee.EmployeeId;
                 
                    // Blank Grade, Team and Designation become empty strings before lookup, so the
                    // DAL calls below never receive null for those three; EmployementType is
                    // passed as it stands.
                    if (System.String.IsNullOrWhiteSpace(objEmployee.Grade)) objEmployee.Grade = string.Empty;
                    if (System.String.IsNullOrWhiteSpace(objEmployee.Team)) objEmployee.Team = string.Empty;
                    if (System.String.IsNullOrWhiteSpace(objEmployee.Designation)) objEmployee.Designation = string.Empty;
                    GradeDAL ObjGrade = new GradeDAL();
                    // Each lookup replaces the field with the value the DAL returns, and these
                    // replaced values are what the formulas below quote for the EmpDetails Grade,
                    // Team, Designation and EmployementType tokens.
                    objEmployee.Grade = ObjGrade.GetGradeCodeById(objEmployee.Grade);
                    TeamDAL objTeam = new TeamDAL();
                    objEmployee.Team = objTeam.GetTeamByName(objEmployee.Team);
                    DesignationDAL objDesignation = new DesignationDAL();
                    objEmployee.Designation = objDesignation.GetDesignationByName(objEmployee.Designation);
                    EmploymentTypeDAL objTypeDal = new EmploymentTypeDAL();
                    objEmployee.EmployementType = objTypeDal.GetEmploymentTypeByName(objEmployee.EmployementType);
                    // The connection is opened once per employee but closed only once, in the
                    // finally block.
                    OpenConnection();
                    DataSet ds = new DataSet();                    
                    
                    // Months step by AddMonths(1) and the end is inclusive: a range from the first
                    // of January to the first of March yields January, February and March.
                    // AddMonths clamps the day, so a start on day 31 moves to day 28 or 29 in
                    // February and stays on that day afterwards.
                    for (DateTime EffectiveFrom = MainEffectiveFrom; EffectiveFrom <= MainEffectiveTo; EffectiveFrom = EffectiveFrom.AddMonths(1))
                    {
                        PRoll_MonthManagement objPRollMonthManagement = new PRoll_MonthManagement();
                        // A month whose attendance is locked is skipped entirely, so none of its
                        // stored amounts are recalculated or overwritten.
                        bool isLocked = objPRollMonthManagement.IsAttendanceLocked(EffectiveFrom.ToString("yyyy-MM-dd"));
                        if (isLocked)
                        {
                            continue;
                        }
                        
                        // Rows of ds.Tables[0] are edited in place; the SalaryHeadAmount column
                        // carries every result into the formula passes and the final write.
                        ds = GetSalaryStructureHeadsDataSet(objEmployee.SalaryStructureId, EffectiveFrom.ToString("yyyy-MM-dd"), false);
                       
                        // prollDesc supplies SalaryCalendayDays for the {Salary Calendar Days}
                        // token in both formula passes.
                        PRoll_Month prollDesc = objPRollMonthManagement.GetPRoll_MonthDetailsByMonth(EffectiveFrom.ToString("yyyy-MM-dd"));
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            // LumpSum heads take their fixed amount and Manual heads take a stored
                            // figure; other calc types keep whatever SalaryHeadAmount the data set
                            // returned, which the formula passes may then fill.
                            if (dr["CalcType"].ToString() == "LumpSum")
                                dr["SalaryHeadAmount"] = Convert.ToDecimal(dr["LumpSum"]);
                            else if (dr["CalcType"].ToString() == "Manual")
                            {
                                decimal x;
                                x = 0;
                                //IsEarning
                                Int16 ptis;
                                // A null IsEarning is treated as earning, so the lookup goes to
                                // the earning rates table.
                                if (dr["IsEarning"] != DBNull.Value)
                                    ptis = Convert.ToInt16(dr["IsEarning"]);
                                else
                                    ptis = 1;
                                Int16 IsEarning = ptis;
                                string query_PRoll_EmployeeTheoritical = "";
                                bool IsAfterJoin = true;
                                // IsAfterJoin is false only in the month whose date equals
                                // SalaryCalculateFrom, so that month always reads its own stored
                                // amount rather than the prior month's.
                                if (objEmployee.SalaryCalculateFrom.Date == EffectiveFrom.Date)
                                    IsAfterJoin = false;
                                if (IsEarning == 1)
                                {
                                    // Dates in this method's queries are written as #yyyy-MM-dd#
                                    // literals.
                                    query_PRoll_EmployeeTheoritical = "select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                          "  where SalaryHeadId=" + dr["SalaryHeadId"] + " and EmployeeId=" + employeeId +
                                        " and SalaryMonthYear=#" + EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                                    // With TakePrev, the month before is read instead: computing
                                    // March reads the February row for the same head and employee,
                                    // carrying a manual amount forward.
                                    if (TakePrev && IsAfterJoin)
                                        query_PRoll_EmployeeTheoritical = "select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                          "  where SalaryHeadId=" + dr["SalaryHeadId"] + " and EmployeeId=" + employeeId +
                                        " and SalaryMonthYear=#" + (EffectiveFrom.AddMonths(-1)).ToString("yyyy-MM-dd") + "#";
                                }
                                else
                                {
                                    query_PRoll_EmployeeTheoritical = "select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedDeductionRates " +
                                          "  where SalaryHeadId=" + dr["SalaryHeadId"] + " and EmployeeId=" + employeeId +
                                        " and SalaryMonthYear=#" + EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                                    if (TakePrev && IsAfterJoin)
                                        query_PRoll_EmployeeTheoritical = "select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedDeductionRates " +
                                          "  where SalaryHeadId=" + dr["SalaryHeadId"] + " and EmployeeId=" + employeeId +
                                        " and SalaryMonthYear=#" + (EffectiveFrom.AddMonths(-1)).ToString("yyyy-MM-dd") + "#";
                                }
                                // The returned value becomes the head's amount for this month and
                                // is later visible to formulas that reference this head.
                                x = SmartOfficePayroll_ExecuteScalarDecimal(query_PRoll_EmployeeTheoritical, "");
                                dr["SalaryHeadAmount"] = Convert.ToDecimal(x);
                            }    
                        }

                        // The block below picks the CTC and gross figures that the {CTC} and
                        // {Gross Salary} tokens resolve to, then evaluates formulas and writes the
                        // month.
                        if (ds.Tables.Count > 0)
                        {
                            EmployeeGrossCTC objEmployeeGrossCTC = new EmployeeGrossCTC();

                            DataSet dsEmployeesGrossCTC = new DataSet();
                            // The first query wants a CTC row starting exactly on this month with
                            // a positive gross; the fallback takes the most recent row starting on
                            // or before it. Example: rows from January and from April, month June:
                            // no exact match, so the April row is used.
                            string strSQlCTC = "select top 1 * from EmployeesGrossCTC where EmployeeId=" + employeeId + " and #" + EffectiveFrom.ToString("yyyy-MM-dd") +
                                               "#=EffectiveFrom and GrossSalary>0 order by EffectiveFrom desc";
                            SmartOfficePayroll_FillDataset(strSQlCTC, "", dsEmployeesGrossCTC,"");
                            if (dsEmployeesGrossCTC.Tables[0].Rows.Count == 0)
                            {
                                strSQlCTC = "select top 1 * from EmployeesGrossCTC where EmployeeId=" + employeeId + " and #" + EffectiveFrom.ToString("yyyy-MM-dd") +
                                         "#>=EffectiveFrom and GrossSalary>0 order by EffectiveFrom desc";
                                SmartOfficePayroll_FillDataset(strSQlCTC, "", dsEmployeesGrossCTC,"");
                            }

                            if (dsEmployeesGrossCTC.Tables[0].Rows.Count > 0)
                            {
                                objEmployeeGrossCTC.EmployeeCTCId = Convert.ToInt32(dsEmployeesGrossCTC.Tables[0].Rows[0]["EmployeeCTCId"]);
                                objEmployeeGrossCTC.EmployeeId = Convert.ToInt32(dsEmployeesGrossCTC.Tables[0].Rows[0]["EmployeeId"]);
                                objEmployeeGrossCTC.CTC = Convert.ToDecimal(dsEmployeesGrossCTC.Tables[0].Rows[0]["CTC"]);
                                objEmployeeGrossCTC.GrossSalary = Convert.ToDecimal(dsEmployeesGrossCTC.Tables[0].Rows[0]["GrossSalary"]);
                                objEmployeeGrossCTC.EffectiveFrom = Convert.ToDateTime(dsEmployeesGrossCTC.Tables[0].Rows[0]["EffectiveFrom"]);
                            }
                            else
                            {
                                // With no CTC row, CTC and gross are zero, so formulas that divide
                                // by them give NaN or infinity, which the evaluation steps store
                                // as zero.
                                objEmployeeGrossCTC.EmployeeId = Convert.ToInt32(employeeId);
                                objEmployeeGrossCTC.CTC = 0;
                                objEmployeeGrossCTC.GrossSalary = 0;
                                objEmployeeGrossCTC.EffectiveFrom = EffectiveFrom;
                            }

                           var StrHeadsId = "";
                            var StrHeadAmounts = "";
                            // The view has no filter or sort, so it walks the table rows in stored
                            // order, and writes through drv change the same rows that Table.Select
                            // reads.
                            DataView dvsalaryhead = new DataView(ds.Tables[0], "",
                                           "",
                                        DataViewRowState.CurrentRows);

                            DataRow[] row1;
                            List<SalayHeadAllot> lsAsh;
                            foreach (DataRowView drv in dvsalaryhead)
                            {
                                // First pass: only formulas built on CTC or gross with no
                                // reference to another head are evaluated here; a formula
                                // mentioning Component waits for the second pass.
                                if ((drv["Expression"].ToString().Contains("{CTC}") || drv["Expression"].ToString().Contains("{Gross Salary}")) && !drv["Expression"].ToString().Contains("Component"))
                                        {
                                            // Substitution turns each placeholder into a literal:
                                            // the IsMetro, IsPF and IsESI flags become 1 or 0,
                                            // overtime and shortfall tokens become 0, the day name
                                            // becomes an empty quoted string, and text fields are
                                            // wrapped in single quotes.
                                            var expressionHelper = drv["Expression"].ToString().Replace("{CTC}", objEmployeeGrossCTC.CTC.ToString()).Replace("{Gross Salary}", objEmployeeGrossCTC.GrossSalary.ToString());
                                            expressionHelper = expressionHelper.Replace("EmpDetails{IsMetro}", (objEmployee.IsMetro == true ? 1 : 0).ToString());
                                            expressionHelper = expressionHelper.Replace("EmpDetails{IsPF}", (objEmployee.ISPFNo == true ? 1 : 0).ToString());
                                            expressionHelper = expressionHelper.Replace("EmpDetails{IsESI}", (objEmployee.ISESINo == true ? 1 : 0).ToString());
                                            expressionHelper = expressionHelper.Replace("{Salary Calendar Days}", prollDesc.SalaryCalendayDays.ToString());
                                            expressionHelper = expressionHelper.Replace("{OverTime1}", "0");
                                            expressionHelper = expressionHelper.Replace("{OverTime2}", "0");
                                            expressionHelper = expressionHelper.Replace("{OverTime3}", "0");
                                            expressionHelper = expressionHelper.Replace("{ShortFallDays}", "0");
                                            expressionHelper = expressionHelper.Replace("{OverTime}", "0");
                                            expressionHelper = expressionHelper.Replace("EmpDetails{IsPF}", (objEmployee.ISPFNo == true ? 1 : 0).ToString());
                                            expressionHelper = expressionHelper.Replace("EmpDetails{IsESI}", (objEmployee.ISESINo == true ? 1 : 0).ToString());
                                            expressionHelper = expressionHelper.Replace("EmpDetails{IsMetro}", (objEmployee.IsMetro == true ? 1 : 0).ToString()).Replace("EmpDetails{Grade}", "'" + objEmployee.Grade + "'");
                                            expressionHelper = expressionHelper.Replace("{DayName}", "''");
                                            expressionHelper = expressionHelper.Replace("EmpDetails{Team}", "'" + objEmployee.Team + "'");
                                            expressionHelper = expressionHelper.Replace("EmpDetails{EmployementType}", "'" + objEmployee.EmployementType + "'");
                                            // Square brackets become single quotes, so bracketed
                                            // text in a formula reaches NCalc as a string literal
                                            // rather than a parameter name.
                                            expressionHelper = expressionHelper.Replace("EmpDetails{Designation}", "'" + objEmployee.Designation + "'").Replace("[", "'").Replace("]", "'");
                                            if (!string.IsNullOrWhiteSpace(expressionHelper))
                                            {
                                                if (expressionHelper.Contains(",f("))
                                                    expressionHelper = expressionHelper.Replace(",f(", ",if(");//PT and LWF need this conversion
                                                NCalc.Expression ex = new NCalc.Expression(expressionHelper);

                                                // The Min, Max and SOIf handlers are attached only
                                                // when the name appears anywhere in the formula
                                                // text, by a plain substring test.
                                                if (expressionHelper.Contains("Min"))
                                                    ex.EvaluateFunction += new NCalc.EvaluateFunctionHandler(Min);

                                                if (expressionHelper.Contains("Max"))
                                                    ex.EvaluateFunction += new NCalc.EvaluateFunctionHandler(Max);

                                                if (expressionHelper.Contains("SOIf"))
                                                    ex.EvaluateFunction += new NCalc.EvaluateFunctionHandler(SOIf);
                                                object vv = ex.Evaluate();

                                                // A double NaN or infinity, for example from
                                                // dividing by a zero gross, is stored as 0; any
                                                // other result goes through Convert.ToDecimal.
                                                if (vv is double && (double.IsNaN((double)vv) || double.IsInfinity((double)vv)))
                                                    drv["SalaryHeadAmount"] = 0;
                                                else
                                                    drv["SalaryHeadAmount"] = Convert.ToDecimal(vv);
                                            }
                                }
                            }
                            // row1 holds the heads already resolved: Select skips rows whose
                            // amount is null and those holding negative values such as -1.
                            row1 = dvsalaryhead.Table.Select("SalaryHeadAmount>=0");

                            // Second pass: heads still pending are evaluated once every head they
                            // depend on is resolved. Ten rounds bound the dependency depth: if C
                            // uses B, B uses A, and C comes before B in the table, round one
                            // resolves B and round two resolves C; a chain needing more than ten
                            // rounds stays unresolved.
                            for (int I = 1; I <= 10; I++)
                            {
                                foreach (DataRowView drv in dvsalaryhead)
                                {
                                    // The test compares the amount's text, so only these exact
                                    // strings mark a head as pending; a stored -1.5 counts as
                                    // neither pending nor resolved.
                                    if (drv["SalaryHeadAmount"].ToString() == "" || drv["SalaryHeadAmount"].ToString() == "-1.01" || drv["SalaryHeadAmount"].ToString() == "-1.00" || drv["SalaryHeadAmount"].ToString() == "-1")
                                    {
                                        // Component lists a head's dependencies as tokens each
                                        // ending in "$", such as
                                        // "Component{Basic}$EmpDetails{IsPF}$". Stripping every
                                        // fixed token and the name of every resolved head leaves
                                        // empty text only when all dependencies are met.
                                        var tempcom = drv["Component"].ToString();
                                        foreach (DataRow dr in row1)
                                        {
                                            // The fixed tokens are only stripped inside this loop,
                                            // so with row1 empty only a head whose Component is
                                            // already blank can proceed.
                                            tempcom = tempcom.Replace("EmpDetails{IsPF}$", "").Replace("{Salary Calendar Days}$", "").Replace("EmpDetails{IsESI}$", "").Replace("EmpDetails{IsMetro}$", "").Replace("EmpDetails{EmployementType}$", "").Replace("EmpDetails{Designation}$", "").Replace("EmpDetails{Grade}$", "").Replace("EmpDetails{Team}$", "").Replace("{DayName}$", "").Replace("{Gross Salary}$", "").Replace("{CTC}$", "");
                                            tempcom = tempcom.Replace("Component{" + dr["SalaryHeadName"].ToString() + "}$", "");
                                        }
                                        if (tempcom.Trim() == "")
                                        {
                                            var tempexp = drv["Expression"].ToString();
                                            // "$$" in a stored formula stands for a single quote.
                                            tempexp = tempexp.Replace("$$", "'");
                                            tempexp = tempexp.Replace("EmpDetails{IsPF}", (objEmployee.ISPFNo == true ? 1 : 0).ToString());
                                            tempexp = tempexp.Replace("{ShortFallDays}", "0");
                                            tempexp = tempexp.Replace("{Salary Calendar Days}", prollDesc.SalaryCalendayDays.ToString());
                                            tempexp = tempexp.Replace("EmpDetails{IsESI}", (objEmployee.ISESINo == true ? 1 : 0).ToString());
                                            tempexp = tempexp.Replace("EmpDetails{IsMetro}", ((objEmployee.IsMetro == true) ? "1" : "0")).Replace("EmpDetails{Grade}", "'" + objEmployee.Grade + "'");
                                            tempexp = tempexp.Replace("EmpDetails{Team}", "'" + objEmployee.Team + "'");
                                            tempexp = tempexp.Replace("EmpDetails{EmployementType}", "'" + objEmployee.EmployementType + "'");
                                            tempexp = tempexp.Replace("EmpDetails{Designation}", "'" + objEmployee.Designation + "'").Replace("[", "'").Replace("]", "'");
                                            foreach (DataRow dr in row1)
                                            {
                                                // Each resolved head's name token is replaced with
                                                // its current amount, so a formula sees values from
                                                // earlier rounds and from earlier in this round;
                                                // {CTC} and {Gross Salary} are also replaced inside
                                                // this loop.
                                                tempexp = tempexp.Replace("{CTC}", objEmployeeGrossCTC.CTC.ToString()).Replace("{Gross Salary}", objEmployeeGrossCTC.GrossSalary.ToString()).Replace("Component{" + dr["SalaryHeadName"] + "}", dr["SalaryHeadAmount"].ToString());
                                            }
                                            if (!string.IsNullOrWhiteSpace(tempexp))
                                            {
                                                NCalc.Expression ex = new NCalc.Expression(tempexp);

                                                if (tempexp.Contains("Min"))
                                                    ex.EvaluateFunction += new NCalc.EvaluateFunctionHandler(Min);

                                                if (tempexp.Contains("Max"))
                                                    ex.EvaluateFunction += new NCalc.EvaluateFunctionHandler(Max);

                                                if (tempexp.Contains("SOIf"))
                                                    ex.EvaluateFunction += new NCalc.EvaluateFunctionHandler(SOIf);
                                                object vv = ex.Evaluate();
                                                // A NaN or infinite result, such as 0/0 or x/0 when
                                                // gross is zero, is stored as 0 instead of failing
                                                // the conversion to decimal.
                                                if (vv.ToString().ToLower() == "nan" || vv is double && double.IsInfinity((double)vv))
                                                    drv["SalaryHeadAmount"] =0;
                                                else
                                                    drv["SalaryHeadAmount"] = Convert.ToDecimal(vv);
                                            }
                                            // Refreshing row1 right after each evaluation lets
                                            // heads later in the same round use this result.
                                            row1 = dvsalaryhead.Table.Select("SalaryHeadAmount>=0");
                                        }
                                    }
                                }
                            }

                            // Rows with a null IsEarning match neither this filter nor the
                            // IsEarning=false one below, so they reach neither write.
                            row1 = dvsalaryhead.Table.Select("IsEarning=true");
                            lsAsh = new List<SalayHeadAllot>();
                            foreach (DataRow dr in row1)
                            {
                                // Null amounts become 0, and null validity bounds become far-apart
                                // fixed dates so such rows apply to every month.
                                lsAsh.Add(new SalayHeadAllot
                            {
                                SalaryHeadId = Convert.ToInt16(dr["SalaryHeadId"]),
                                SalaryHeadAmount = dr["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryHeadAmount"]),
                                ValidFrom = dr["ValidFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["ValidFrom"]),
                                ValidTo = dr["ValidTo"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dr["ValidTo"])
                                });
                            }
                            // The query keeps rows valid in this month, orders them newest
                            // ValidFrom first and takes the first of each head's group, giving one
                            // row per head. Example: head 5 has rows valid from January and from
                            // April; for June the April row's amount is used.
                            var query = from x in lsAsh
                                        where Convert.ToDateTime(EffectiveFrom) >= x.ValidFrom && Convert.ToDateTime(EffectiveFrom) <= x.ValidTo
                                        orderby x.ValidFrom descending
                                        group x by x.SalaryHeadId into g
                                        select new { g, count = g.Count() } into t
                                        from b in t.g.Take(1)
                                        select b;
                            foreach (var rs in query)
                            {
                                // Both strings end with a comma and list ids and amounts in the
                                // same order, such as "5,7," and "1200,300,", and are passed on as
                                // parallel lists.
                                StrHeadsId = StrHeadsId + rs.SalaryHeadId.ToString() + ",";
                                StrHeadAmounts = StrHeadAmounts + rs.SalaryHeadAmount.ToString() + ",";
                            }
                            // The summary is added to lsAllotSalaryStructureHead, a list local to
                            // this call.
                            AllotSalaryStructureHead lastAllot= new AllotSalaryStructureHead()
                                                           {
                                                               SalaryMonth = EffectiveFrom,
                                                               Gross = objEmployeeGrossCTC.GrossSalary,
                                                               SalaryHeadAmounts = StrHeadAmounts,
                                                               SalaryHeadIds = StrHeadsId
                                                           };
                            lsAllotSalaryStructureHead.Add(lastAllot);

                            // The trailing comma is ensured only for a non-blank list; an empty id
                            // list is passed as an empty string.
                            if (!String.IsNullOrWhiteSpace(StrHeadsId))
                            {
                                if (!StrHeadsId.EndsWith(","))
                                    StrHeadsId = StrHeadsId + ",";
                            }
                            // Earnings are written per employee and month through the shared
                            // helper, passing TakePrev on.
                            PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsAssignSalaryHeadsInsert(
                                employeeId.ToString(), EffectiveFrom.ToString("yyyy-MM-dd"),
                                StrHeadsId, StrHeadAmounts, TakePrev);
                            
                            row1 = dvsalaryhead.Table.Select("IsEarning=false");

                            lsAsh = new List<SalayHeadAllot>();
                            var StrDeductionHeadIds = "";
                            var StrDeductionHeadAmounts = "";
                            
                            foreach (DataRow dr in row1)
                            {
                                lsAsh.Add(new SalayHeadAllot
                            {
                                SalaryHeadId = Convert.ToInt16(dr["SalaryHeadId"]),
                                SalaryHeadAmount = dr["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["SalaryHeadAmount"]),
                                ValidFrom = dr["ValidFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["ValidFrom"]),
                                ValidTo = dr["ValidTo"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(dr["ValidTo"])
                                });
                            }
                                // Deductions use the same latest-valid-row-per-head selection as
                                // earnings.
                                var queryDeduction = from x in lsAsh
                                                     where Convert.ToDateTime(EffectiveFrom) >= x.ValidFrom && Convert.ToDateTime(EffectiveFrom) <= x.ValidTo
                                                     orderby x.ValidFrom descending
                                                     group x by x.SalaryHeadId into g
                                                     select new { g, count = g.Count() } into t
                                                     from b in t.g.Take(1)
                                                     select b;
                                foreach (var rs in queryDeduction)
                                {
                                    StrDeductionHeadIds = StrDeductionHeadIds + rs.SalaryHeadId.ToString() + ",";
                                    StrDeductionHeadAmounts = StrDeductionHeadAmounts + rs.SalaryHeadAmount.ToString() + ",";
                                }
                           
                            // Deductions for a month are written after that month's earnings.
                            AllotDeductionAmountToSalaryHeadsByEmployeeIdSalarySheet(employeeId.ToString(),
                                                                                     EffectiveFrom, StrDeductionHeadIds,
                                                                                     StrDeductionHeadAmounts);
                        }
                    }
               }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Writes caller-supplied earning head ids and amounts for one employee and month with
        /// TakePrev false, whereas the structure method forwards its own flag; the two strings must
        /// be parallel comma lists like those the structure method builds.
        /// </summary>
        public void AllotAmountToSalaryHeadsByEmployeeIdForManualEarning(int EmployeeId, DateTime EffectiveFrom,
                                                                  string SalaryHeadIds, string SalaryHeadAmounts)
        {
            try
            {
                OpenConnection();
                PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsAssignSalaryHeadsInsert(
                                EmployeeId.ToString(), EffectiveFrom.ToString("yyyy-MM-dd"),
                                SalaryHeadIds, SalaryHeadAmounts, false);
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// The deduction counterpart writes through the same helper the structure method uses for
        /// deductions, within its own open and close.
        /// </summary>
        public void AllotAmountToSalaryHeadsByEmployeeIdForManualDeduction(int EmployeeId, DateTime EffectiveFrom,
                                                                  string SalaryHeadIds, string SalaryHeadAmounts)
        {
            try
            {
                OpenConnection();
                AllotDeductionAmountToSalaryHeadsByEmployeeIdSalarySheet(EmployeeId.ToString(),
                                                                                     EffectiveFrom, SalaryHeadIds,
                                                                                     SalaryHeadAmounts);
               
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Pairs each non-blank id with the next value in EmployerPFRestrict; the index advances
        /// only for non-blank ids, so ids "4,,9," with values "1,0" set 4 to 1 and 9 to 0. Fewer
        /// values than non-blank ids raise IndexOutOfRangeException. It returns an empty string.
        /// </summary>
        public string EmployerPFRestrictUpdate(string EmployeeIds, string EmployerPFRestrict)
        {        
                OpenConnection();
                int i = 0;

                string[] lsEmployerPFRestrict = EmployerPFRestrict.Split(',');

                foreach (string empid in EmployeeIds.Split(','))
                {
                    if (!System.String.IsNullOrWhiteSpace(empid))
                    {
                        string strVal = lsEmployerPFRestrict[i];
                        // The value goes through EscapeSqlValue and is quoted; the id is appended
                        // as it is, and the statement runs only if the id parses as a whole
                        // number, though a non-numeric id still uses up a value.
                        string query = "UPDATE Employees set IsEmployerPFRestrict='" + EscapeSqlValue(strVal) + "' where EmployeeId=" + empid;
                        if (IsNumericSqlIdValue(empid))
                            SmartOfficePayroll_ExecuteNonQuery(query, "");
                        i = i + 1;
                    }
                }
                CloseConnection();

            return "";
        }
        /// <summary>
        /// Here the index advances for every entry, blank or not, so values are matched by
        /// position: ids "4,,9" with values "0,x,1" clear the ESI flag for 4 and set it for 9. A
        /// value is read even for a blank id, so the value list needs at least as many entries as
        /// the id list. "0" clears IsESINo; any other text sets it to 1.
        /// </summary>
        public string EmployerESIApplicabilityChange(string EmployeeIds, string EmployeeESIChange, int FinancialYear, int Month)
        {
            int i = 0;
            OpenConnection();
            foreach (string empid in EmployeeIds.Split(','))
            {
                // The value list is split again on each iteration.
                string strVal = EmployeeESIChange.Split(',')[i];
                if (!System.String.IsNullOrWhiteSpace(empid) && IsNumericSqlIdValue(empid))
                {
                    if (strVal == "0")
                    {
                        var query1 =
                             " UPDATE Employees set IsESINo = 0 where EmployeeId=" + empid;
                        SmartOfficePayroll_ExecuteNonQuery(query1, "");
                    }
                    else
                    {
                        var query1 =
                               " UPDATE Employees set IsESINo = 1 where EmployeeId=" + empid;
                        SmartOfficePayroll_ExecuteNonQuery(query1, "");
                    }
                }
                i = i + 1;
            }
            CloseConnection();
            return "";
        }
         /// <summary>
         /// Values are matched to ids by position, since the index advances for blank ids too; a
         /// value is read only for a non-blank id, so a trailing comma on the id list needs no
         /// matching value. PANNo is written as a quoted, escaped string.
         /// </summary>
         public string UpdatePANNoInBulk(string EmployeeIds, string EmployeePANNo)
        {
        
            OpenConnection();
            int i = 0;
            foreach (var empid in EmployeeIds.Split(','))
            {
                if (!System.String.IsNullOrWhiteSpace(empid))
                {
                    var strVal = EmployeePANNo.Split(',')[i];
                    var query1 =
                           " UPDATE Employees set PANNo='" + EscapeSqlValue(strVal) + "' where EmployeeId=" + empid;
                    if (IsNumericSqlIdValue(empid))
                        SmartOfficePayroll_ExecuteNonQuery(query1, "");
                }
                i = i + 1;
            }
            CloseConnection();
            return "";
        }
         /// <summary>
         /// Uses the same positional pairing as the PAN update; the structure id is written as a
         /// quoted, escaped string and only the employee id is checked for being numeric. No
         /// amounts are recomputed here.
         /// </summary>
         public string UpdateSalStructuureInBulk(string EmployeeIds, string EmployeeSalaryStructuredIds)
         {
        
             OpenConnection();
             int i = 0;
             foreach (var empid in EmployeeIds.Split(','))
             {
                 if (!System.String.IsNullOrWhiteSpace(empid))
                 {
                     var strVal = EmployeeSalaryStructuredIds.Split(',')[i];
                     var query1 =
                            " UPDATE Employees set SalaryStructureId='" + EscapeSqlValue(strVal) + "' where EmployeeId=" + empid;
                     if (IsNumericSqlIdValue(empid))
                         SmartOfficePayroll_ExecuteNonQuery(query1, "");
                 }
                 i = i + 1;
             }
             CloseConnection();
             return "";
         }

        /// <summary>
        /// Accepts whatever long.TryParse accepts under the current culture, including surrounding
        /// whitespace and a leading sign, so " 12" and "-3" pass while "", "12a" and "1.5" fail;
        /// callers use it so only a whole number follows "EmployeeId=".
        /// </summary>
        private static bool IsNumericSqlIdValue(string value)
        {
            long parsed;
            return long.TryParse(value, out parsed);
        }
    }
}

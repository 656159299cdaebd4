/*
 * Recalculates an employee's salary head amounts month by month over a date range and stores the
 * monthly earning and deduction rates. For each month it loads the salary structure heads and
 * fills in lump-sum and manual amounts. It then evaluates formula heads that use CTC or gross
 * salary. Heads that depend on other heads are resolved over up to ten passes. Earnings and
 * deductions are then written through separate insert routines. The remaining methods read, add
 * to, or replace one manual earning head for a month, in the same table the manual lookup reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorroTec.Models;
using System.Data;
using System.Data.SqlClient;
using System.Web.Mvc;
using System.Security.Cryptography;
using ralroNor;
using NCalc;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeManagement : DatabaseGlobal
    {
        /// <summary>
        /// Walks each month from MainEffectiveFrom to MainEffectiveTo and rebuilds that month's
        /// head amounts in memory before storing them. SalaryCalendarDays and PayDays matter only
        /// when IsCalculateEarnedGross is true and a head's CalcBasis is "PayDays". Then the amount
        /// is prorated as amount / SalaryCalendarDays * PayDays, so 12000 over 30 calendar days
        /// with 24 pay days gives 9600. TakePreValue is passed unchanged to the earning insert.
        /// </summary>
        public void AllotAmountToSalaryHeadsByEmployeeId(int EmployeeId, DateTime MainEffectiveFrom, DateTime MainEffectiveTo, string ScreenName, decimal SalaryCalendarDays = 0, decimal PayDays = 0,bool IsCalculateEarnedGross=false, bool TakePreValue = true, bool IsCalculateArrear = false)
        {
            try
            {
                // The employee's category decides, through IsRoundFigureSalaryHeadAmount, whether
                // resolved head amounts go into dependent formulas as whole numbers or as full
                // decimals.
                string Qry = "Select CategoryId from Employees where EmployeeId=" + EmployeeId;
                int CategoryId = SmartOfficePayroll_ExecuteScalarInt(Qry);
                Qry = "Select IsRoundFigureSalaryHeadAmount from categories where CategoryId=" + CategoryId;
                bool IsRoundFigureSalaryHeadAmount = SmartOfficePayroll_ExecuteScalarBool(Qry);
                Employee objEmployee = GetEmployeeDetails(EmployeeId);
                // The mail goes out once per call, before any month is computed, so it is sent
                // even if a later step throws.
                this.SendMail(objEmployee.EmployeeId.ToString(), MainEffectiveFrom.ToString("yyyy-MM-dd"), ScreenName, "Employee Code-->" + objEmployee.EmployeeCode + ",EmployeeName-->" + objEmployee.EmployeeName + " Salary is modified",null);
                // Blank grade, team and designation become empty strings so the lookups below
                // receive a string rather than null.
                if (string.IsNullOrWhiteSpace(objEmployee.Grade)) objEmployee.Grade = string.Empty;
                if (string.IsNullOrWhiteSpace(objEmployee.Team)) objEmployee.Team = string.Empty;
                if (string.IsNullOrWhiteSpace(objEmployee.Designation)) objEmployee.Designation = string.Empty;

                // These lookups replace the employee's text fields with the values that are later
                // quoted into formulas, such as EmpDetails{Grade} becoming 'value'.
                ralroNor.Data_Access_Layler.GradeDAL objGradeDAL = new ralroNor.Data_Access_Layler.GradeDAL();
                objEmployee.Grade = objGradeDAL.GetGradeCodeById(objEmployee.Grade);
                ralroNor.Data_Access_Layler.TeamDAL objTeamDAL = new ralroNor.Data_Access_Layler.TeamDAL();
                objEmployee.Team = objTeamDAL.GetTeamByName(objEmployee.Team);
                ralroNor.Data_Access_Layler.DesignationDAL objDesignationDAL = new ralroNor.Data_Access_Layler.DesignationDAL();
                objEmployee.Designation = objDesignationDAL.GetDesignationByName(objEmployee.Designation);
                ralroNor.Data_Access_Layler.EmploymentTypeDAL objEmploymentTypeDAL = new ralroNor.Data_Access_Layler.EmploymentTypeDAL();
                objEmployee.EmployementType = objEmploymentTypeDAL.GetEmploymentTypeByName(objEmployee.EmployementType);
                // One connection stays open across all months and is closed in the finally block,
                // even when a month fails.
                OpenConnection();
                DataSet ds = new DataSet();
                // The loop compares whole DateTime values, so a range whose ends are three months
                // apart processes four months. A start on the 31st is clamped by AddMonths to the
                // last day of a shorter month and keeps that smaller day afterwards.
                DateTime EffectiveFrom = MainEffectiveFrom;
                DateTime EffectiveTo = MainEffectiveTo;
                string strQry = "";
                while (EffectiveFrom <= EffectiveTo)
                {
                    PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                    // The month record supplies SalaryCalendayDays, which replaces {Salary
                    // Calendar Days} in every formula for this month.
                    PRoll_Month objPRoll_Month = objPRoll_MonthManagement.GetPRoll_MonthDetailsByMonth(EffectiveFrom.ToString("yyyy-MM-dd"));
                    strQry = "";
                    // This month's heads are reloaded each iteration, so amounts computed for one
                    // month never carry into the next.
                    ds = GetSalaryStructureHeadsDataSet(objEmployee.SalaryStructureId, EffectiveFrom.ToString("yyyy-MM-dd"),false);
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // LumpSum heads take their fixed amount directly. Manual heads are read
                        // from stored rates. Every other CalcType keeps the amount the dataset
                        // returned until the formula passes below.
                        if (dr["CalcType"].ToString() == "LumpSum")
                        {
                            dr["SalaryHeadAmount"] = Convert.ToDecimal(dr["LumpSum"]);
                            if (IsCalculateEarnedGross && dr["CalcBasis"].ToString().Equals("PayDays"))
                            {
                                dr["SalaryHeadAmount"] = (Convert.ToDecimal(dr["LumpSum"]) / SalaryCalendarDays) * PayDays;
                            }
                        }
                        else if (dr["CalcType"].ToString() == "Manual")
                        {
                            
                            decimal SalaryHeadAmount = 0;
                            string strQry1 = "";
                            // Manual earning and deduction heads are read from different tables,
                            // choosing by IsEarning, and only a row for exactly this month is
                            // matched.
                            if (Convert.ToBoolean(dr["IsEarning"]))
                                strQry1 = "select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails " +
                                    "  where SalaryHeadId=" + dr["SalaryHeadId"].ToString() + " and EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                            else
                                strQry1 = "select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedDeductionRates  " +
                                    "  where SalaryHeadId=" + dr["SalaryHeadId"].ToString() + " and EmployeeId=" + EmployeeId + " and SalaryMonthYear=#" + EffectiveFrom.ToString("yyyy-MM-dd") + "#";

                            SalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(strQry1);
                            dr["SalaryHeadAmount"] = SalaryHeadAmount;
                            if (IsCalculateEarnedGross && dr["CalcBasis"].ToString().Equals("PayDays"))
                            {
                                dr["SalaryHeadAmount"] = (SalaryHeadAmount / SalaryCalendarDays) * PayDays;
                            }
                        }
                    }
                    if (ds.Tables.Count > 0)
                    {
                        EmployeeGrossCTC objEmployeeGrossCTC = new EmployeeGrossCTC();
                        DataSet dsGrossCTC = new DataSet();
                        strQry = "";
                        // In normal mode the CTC row is the latest one effective on or before this
                        // month. In earned gross mode it is the row stored for exactly this month.
                        // Both modes ignore rows whose gross is not positive.
                        if (IsCalculateEarnedGross==false)
                            strQry = "select top 1 * from EmployeesGrossCTC where EmployeeId=" + EmployeeId + " and #" + EffectiveFrom.ToString("yyyy-MM-dd") + "#>=EffectiveFrom and GrossSalary>0 order by EffectiveFrom desc";
                        else
                            strQry = "select top 1 * from PRoll_EmployeesEarnedGrossCTC where EmployeeId=" + EmployeeId + " and #" + EffectiveFrom.ToString("yyyy-MM-dd") + "#=SalaryMonthYear and GrossSalary>0";
                        SmartOfficePayroll_FillDataset(strQry, "", dsGrossCTC, "");
                        if (dsGrossCTC.Tables[0].Rows.Count > 0)
                        {
                            objEmployeeGrossCTC.EmployeeId = Convert.ToInt32(dsGrossCTC.Tables[0].Rows[0]["EmployeeId"]);
                            objEmployeeGrossCTC.CTC = Convert.ToDecimal(dsGrossCTC.Tables[0].Rows[0]["CTC"]);
                            objEmployeeGrossCTC.GrossSalary = Convert.ToDecimal(dsGrossCTC.Tables[0].Rows[0]["GrossSalary"]);
                        }
                        else
                        {
                            // With no matching row, CTC and gross are zero, so the formulas below
                            // evaluate against 0 rather than being skipped.
                            objEmployeeGrossCTC.EmployeeId = (EmployeeId);
                            objEmployeeGrossCTC.CTC = 0;
                            objEmployeeGrossCTC.GrossSalary = 0;
                            objEmployeeGrossCTC.EffectiveFrom = EffectiveFrom;
                        }

                        // The view has no filter or sort. Writing through its rows changes the
                        // underlying table, so the later Table.Select calls see the new amounts.
                        DataView objSalaryStructureHeadsDataView = new DataView(ds.Tables[0]
                            , "", "", DataViewRowState.CurrentRows);
                        foreach (DataRowView dr in objSalaryStructureHeadsDataView)
                        {
                            // This direct pass handles only formulas built from CTC or gross
                            // salary. Any formula mentioning Component depends on other heads and
                            // is left for the iterative pass.
                            if ((dr["Expression"].ToString().Contains("{CTC}") || dr["Expression"].ToString().Contains("{Gross Salary}"))
                                && !dr["Expression"].ToString().Contains("Component"))
                            {
                                string Expression = dr["Expression"].ToString();
                                // $$ becomes a single quote. Employee flags become 1 or 0, and
                                // attendance-style tokens such as overtime and short-fall days
                                // become 0. Text fields are wrapped in quotes so NCalc compares
                                // them as strings.
                                Expression = Expression.Replace("$$", "'");
                                Expression = Expression.Replace("EmpDetails{IsMetro}", (objEmployee.IsMetro ? 1 : 0).ToString());
                                Expression = Expression.Replace("EmpDetails{IsPF}", (objEmployee.ISPFNo ? 1 : 0).ToString());
                                Expression = Expression.Replace("EmpDetails{IsESI}", (objEmployee.ISESINo ? 1 : 0).ToString());
                                Expression = Expression.Replace("{ShortFallDays}", "0");
                                Expression = Expression.Replace("{Salary Calendar Days}", objPRoll_Month.SalaryCalendayDays.ToString());
                                Expression = Expression.Replace("{OverTime1}", "0");
                                Expression = Expression.Replace("{OverTime2}", "0");
                                Expression = Expression.Replace("{OverTime3}", "0");
                                Expression = Expression.Replace("{TotalPaidHolidaysWithPresentCount}", "0");
                                Expression = Expression.Replace("{TotalWeekOffPresentCount}", "0");
                                Expression = Expression.Replace("{OverTime}", "0");
                                Expression = Expression.Replace("EmpDetails{IsPF}", (objEmployee.ISPFNo ? 1 : 0).ToString());
                                Expression = Expression.Replace("EmpDetails{IsESI}", (objEmployee.ISESINo ? 1 : 0).ToString());
                                Expression = Expression.Replace("EmpDetails{IsMetro}", (objEmployee.IsMetro ? 1 : 0).ToString()).Replace("{DayName}", "''")
                                   .Replace("EmpDetails{Grade}", "'" + objEmployee.Grade + "'")
                                   .Replace("EmpDetails{Team}", "'" + objEmployee.Team + "'")
                                   .Replace("EmpDetails{Designation}", "'" + objEmployee.Designation + "'")
                                   .Replace("{ShortFallDays}", "0")
                                   .Replace("EmpDetails{EmployementType}", "'" + objEmployee.EmployementType + "'")
                            .Replace("[", "'").Replace("]", "'");
                                Expression = Expression.Replace("{CTC}", objEmployeeGrossCTC.CTC.ToString()).Replace("{Gross Salary}", objEmployeeGrossCTC.GrossSalary.ToString());
                                NCalc.Expression c2 = new NCalc.Expression(Expression);
                                // Each custom function handler is attached only when its name
                                // appears in the expression text.
                                if (Expression.Contains("Min") ) c2.EvaluateFunction += Min;
                                if (Expression.Contains("Max"))     c2.EvaluateFunction += Max;
                                if (Expression.Contains("SOIf")) c2.EvaluateFunction += SOIf;
                                object obj = c2.Evaluate();
                                // A NaN or infinite double, such as one produced by dividing by a
                                // zero gross, stores 0 because Convert.ToDecimal cannot convert
                                // those values.
                                if (obj is double && (double.IsNaN((double)obj) || double.IsInfinity((double)obj)))
                                    dr["SalaryHeadAmount"] = 0;
                                else
                                    dr["SalaryHeadAmount"] = Convert.ToDecimal(obj);

                            }
                        }

                        // drs holds the heads whose amount is already non-negative, meaning their
                        // values may be substituted into other formulas. A null amount does not
                        // match the filter, so such heads stay out.
                        DataRow[] drs = objSalaryStructureHeadsDataView.Table.Select("SalaryHeadAmount>=0");
                        // Up to ten sweeps over all heads. Because drs is refreshed as soon as a
                        // head resolves, a chain in view order can finish in one sweep.
                        // Dependencies still unresolved after ten sweeps keep their pending
                        // amount.
                        for (int i = 1; i <= 10; i++)
                            foreach (DataRowView dr in objSalaryStructureHeadsDataView)
                            {
                                // A head is pending when its amount is empty or reads as -1, -1.00
                                // or -1.01 in text form.
                                if (dr["SalaryHeadAmount"].ToString() == "" || dr["SalaryHeadAmount"].ToString() == "-1.01" || dr["SalaryHeadAmount"].ToString() == "-1.00" || dr["SalaryHeadAmount"].ToString() == "-1")
                                {
                                    // Component lists a head's inputs as tokens that each end in
                                    // $. Every non-head token and every Component{name}$ of a head
                                    // already in drs is stripped. For example,
                                    // "Component{Basic}$EmpDetails{IsPF}$" becomes empty once
                                    // Basic is known, but keeps "Component{Basic}$" while Basic is
                                    // still pending.
                                    string CompVal = dr["Component"].ToString();
                                    foreach (DataRow dr1 in drs)
                                        CompVal = CompVal.Replace("EmpDetails{IsPF}$", "").Replace("{Salary Calendar Days}$", "")
                                            .Replace("EmpDetails{IsESI}$", "")
                                            .Replace("EmpDetails{IsMetro}$", "")
                                            .Replace("EmpDetails{Designation}$", "")
                                            .Replace("EmpDetails{Grade}$", "")
                                            .Replace("{DayName}$", "")
                                            .Replace("EmpDetails{Team}$", "")
                                            .Replace("EmpDetails{EmployementType}$", "")
                                            .Replace("{Gross Salary}$", "")
                                            .Replace("{CTC}$", "")
                                            .Replace("Component{" + dr1["SalaryHeadName"].ToString() + "}$", "");
                                    // An empty remainder means every input is known, so the
                                    // formula can be evaluated now. Otherwise the head waits for a
                                    // later sweep.
                                    if (CompVal.Trim() == "")
                                    {

                                        string Expression = dr["Expression"].ToString();
                                        Expression = Expression.Replace("$$", "'");
                                        if (Expression.Trim() == "")
                                        {
                                            // A head with no formula is skipped and keeps its
                                            // pending amount.
                                            continue;
                                        }
                                        // These are the same employee and calendar substitutions
                                        // as in the direct pass, applied before the head amounts
                                        // are filled in.
                                        Expression = Expression.Replace("EmpDetails{IsPF}", (objEmployee.ISPFNo ? 1 : 0).ToString());
                                        Expression = Expression.Replace("EmpDetails{IsESI}", (objEmployee.ISESINo ? 1 : 0).ToString());
                                        Expression = Expression.Replace("{ShortFallDays}", "0");
                                        Expression = Expression.Replace("{Salary Calendar Days}", objPRoll_Month.SalaryCalendayDays.ToString());
                                        Expression = Expression.Replace("EmpDetails{IsMetro}", (objEmployee.IsMetro ? 1 : 0).ToString()).Replace("{DayName}", "''")
                                      .Replace("EmpDetails{Grade}", "'" + objEmployee.Grade + "'")
                                      .Replace("EmpDetails{EmployementType}", "'" + objEmployee.EmployementType + "'")
                                      .Replace("EmpDetails{Team}", "'" + objEmployee.Team + "'")
                                      .Replace("EmpDetails{Designation}", "'" + objEmployee.Designation + "'")
                                   .Replace("[", "'").Replace("]", "'");

                                        // Each known head's Component{name} is replaced with its
                                        // amount. With rounding on, Convert.ToInt64 rounds to the
                                        // nearest whole number with ties to even, so 1234.5
                                        // becomes 1234 and 1235.5 becomes 1236.
                                        foreach (DataRow dr1 in drs)
                                        {
                                            Expression = Expression.Replace("{CTC}", objEmployeeGrossCTC.CTC.ToString()).Replace("{Gross Salary}", objEmployeeGrossCTC.GrossSalary.ToString());
                                            if (IsRoundFigureSalaryHeadAmount)
                                                Expression = Expression.Replace("Component{" + (dr1["SalaryHeadName"] == null ? "" : dr1["SalaryHeadName"].ToString()) + "}", (Convert.ToInt64(dr1["SalaryHeadAmount"])).ToString());
                                            else
                                                Expression = Expression.Replace("Component{" + (dr1["SalaryHeadName"] == null ? "" : dr1["SalaryHeadName"].ToString()) + "}", (Convert.ToDecimal(dr1["SalaryHeadAmount"])).ToString());
                                        }

                                        string Result = "";
                                        // An expression that is blank after substitution counts as
                                        // 0 and is not evaluated.
                                        if (string.IsNullOrWhiteSpace(Expression))
                                        {
                                            Result = "0";
                                        }
                                        else
                                        {
                                            NCalc.Expression c2 = new NCalc.Expression(Expression);
                                            if (Expression.Contains("Min")) c2.EvaluateFunction += Min;
                                            if (Expression.Contains("Max")) c2.EvaluateFunction += Max;
                                            if (Expression.Contains("SOIf")) c2.EvaluateFunction += SOIf;
                                            object obj = c2.Evaluate();
                                             Result = obj.ToString();
                                        }
                                        // A NaN result becomes 0. Any result that is not numeric
                                        // text, such as a True from a comparison, also falls back
                                        // to 0 when the conversion throws.
                                        if (Result.ToString() == "NaN")
                                            Result = "0";
                                        try
                                        {
                                            decimal I = Convert.ToDecimal(Result);
                                        }
                                        catch (Exception)
                                        {
                                            Result = "0";
                                        }
                                        dr["SalaryHeadAmount"] = (Convert.ToDecimal(Result));
                                        // drs is refreshed straight after the store, so heads
                                        // later in this same sweep can already use the new value.
                                        drs = objSalaryStructureHeadsDataView.Table.Select("SalaryHeadAmount>=0");
                                    }
                                }
                            }
                        // Only earning heads are packed here, with deduction heads handled
                        // separately below. A null amount counts as 0, and missing validity bounds
                        // become very wide defaults so the head applies to any month.
                        DataRow[] drEarning = objSalaryStructureHeadsDataView.Table.Select("IsEarning=true");
                        List<SalayHeadAllot> objMemberCompositionList = new List<SalayHeadAllot>();
                        foreach (DataRow drMemberComposition in drEarning)
                        {
                            objMemberCompositionList.Add(new SalayHeadAllot
                            {
                                SalaryHeadId = Convert.ToInt16(drMemberComposition["SalaryHeadId"]),
                                SalaryHeadAmount = drMemberComposition["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMemberComposition["SalaryHeadAmount"]),
                                ValidFrom = drMemberComposition["ValidFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(drMemberComposition["ValidFrom"]),
                                ValidTo = drMemberComposition["ValidTo"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(drMemberComposition["ValidTo"])
                            });
                        }
                        // Heads not valid for this month are dropped. The rest are sorted by
                        // ValidFrom newest first and grouped by head id. Each group is numbered
                        // from 1 in that order, since grouping keeps the sorted order, so rn 1 is
                        // the latest-starting entry for that head.
                        var elements = from obj in objMemberCompositionList
                                       where Convert.ToDateTime(EffectiveFrom) >= obj.ValidFrom && Convert.ToDateTime(EffectiveFrom) <= obj.ValidTo
                                       orderby obj.ValidFrom descending
                                       group obj by obj.SalaryHeadId into g
                                       let count = g.Count()
                                       from j in g.Zip(Enumerable.Range(1, count), (b, i) => new { SalaryHeadId = b.SalaryHeadId, SalaryHeadAmount = b.SalaryHeadAmount, rn = i })
                                       select new { SalaryHeadId = j.SalaryHeadId, SalaryHeadAmount = j.SalaryHeadAmount, rn = j.rn };
                       
                        // The ids and amounts are built as two comma-terminated lists in matching
                        // order, for example "3,5," and "12000,4800,", so each position pairs an
                        // id with its amount.
                        string SalaryHeadIds = "", SalaryHeadAmounts = "";
                        foreach(var obj in elements)
                        {
                            if (obj.rn == 1)
                            {
                                SalaryHeadIds += obj.SalaryHeadId.ToString() + ",";
                                SalaryHeadAmounts += obj.SalaryHeadAmount.ToString() + ",";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(SalaryHeadIds) && !SalaryHeadIds.EndsWith(",")) SalaryHeadIds += ",";
                        // This month's earnings are stored first and its deductions second, both
                        // from the same resolved view.
                        PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetailsAssignSalaryHeadsInsert(EmployeeId.ToString(), EffectiveFrom.ToString("yyyy-MM-dd"), SalaryHeadIds, SalaryHeadAmounts,TakePreValue);
                        UpdateDeductionHeads(objSalaryStructureHeadsDataView,EffectiveFrom, EmployeeId.ToString());
                    }
                    // The next month starts again with freshly loaded heads and a fresh CTC
                    // lookup.
                    EffectiveFrom = EffectiveFrom.AddMonths(1);
                }
            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Uses the same per-month selection as the earning step, but for heads with IsEarning
        /// false. The latest-starting valid entry per head is kept, and the comma-terminated id and
        /// amount lists are passed to the deduction insert for that month.
        /// </summary>
        private void UpdateDeductionHeads(DataView objSalaryStructureHeadsDataView,DateTime EffectiveFrom,string EmployeeId)
        {
            DataRow[] drEarning = objSalaryStructureHeadsDataView.Table.Select("IsEarning=false");
            List<SalayHeadAllot> objMemberCompositionList = new List<SalayHeadAllot>();
            foreach (DataRow drMemberComposition in drEarning)
            {
                objMemberCompositionList.Add(new SalayHeadAllot
                {
                    SalaryHeadId = Convert.ToInt16(drMemberComposition["SalaryHeadId"]),
                    SalaryHeadAmount = drMemberComposition["SalaryHeadAmount"] == DBNull.Value ? 0 : Convert.ToDecimal(drMemberComposition["SalaryHeadAmount"]),
                    ValidFrom = drMemberComposition["ValidFrom"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(drMemberComposition["ValidFrom"]),
                    ValidTo = drMemberComposition["ValidTo"] == DBNull.Value ? Convert.ToDateTime("3000-01-01") : Convert.ToDateTime(drMemberComposition["ValidTo"])
                });
            }
            var elements = from obj in objMemberCompositionList
                           where Convert.ToDateTime(EffectiveFrom) >= obj.ValidFrom && Convert.ToDateTime(EffectiveFrom) <= obj.ValidTo
                           orderby obj.ValidFrom descending
                           group obj by obj.SalaryHeadId into g
                           let count = g.Count()
                           from j in g.Zip(Enumerable.Range(1, count), (b, i) => new { SalaryHeadId = b.SalaryHeadId, SalaryHeadAmount = b.SalaryHeadAmount, rn = i })
                           select new { SalaryHeadId = j.SalaryHeadId, SalaryHeadAmount = j.SalaryHeadAmount, rn = j.rn };

            string SalaryHeadIds = "", SalaryHeadAmounts = "";
            foreach (var obj in elements)
            {
                if (obj.rn == 1)
                {
                    SalaryHeadIds += obj.SalaryHeadId.ToString() + ",";
                    SalaryHeadAmounts += obj.SalaryHeadAmount.ToString() + ",";
                }
            }
            AllotDeductionAmountToSalaryHeadsByEmployeeIdSalarySheet(EmployeeId.ToString(), EffectiveFrom, SalaryHeadIds, SalaryHeadAmounts);
        }
        /// <summary>
        /// Adds SalaryHeadAmount to the latest stored amount at or before the month. It then
        /// deletes this month's and all later rows for the head and inserts one row for the month.
        /// Later months therefore read this row through an at-or-before lookup.
        /// </summary>
        public void UpdateEmployeeTheoriticalManual(string EmployeeId, string EffectiveFrom, string SalaryHeadId, string SalaryHeadAmount)
        {
            // The inputs are parsed and reformatted first, so a non-numeric id or an unreadable
            // date throws before any query runs.
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            SalaryHeadId = Convert.ToInt32(SalaryHeadId).ToString();
            EffectiveFrom = Convert.ToDateTime(EffectiveFrom).ToString("yyyy-MM-dd");
            string Qry = "Select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and SalaryMonthYear<=#" + EffectiveFrom + "# order by SalaryMonthYear desc";
            decimal CurrentSalaryHeadAmount = SmartOfficePayroll_ExecuteScalarDecimal(Qry);
            // If the current amount is 5000 and 250.6 is added, the total is 5250.6.
            // Convert.ToInt32 then stores 5251, so the stored value is always whole.
            CurrentSalaryHeadAmount = CurrentSalaryHeadAmount + Convert.ToDecimal(SalaryHeadAmount);
            Qry = "Delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and SalaryMonthYear>=#" + EffectiveFrom + "#";
            SmartOfficePayroll_ExecuteNonQuery(Qry);
            Qry = "Insert into PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) values('" + EmployeeId + "','" + EffectiveFrom + "','" + SalaryHeadId + "','" + Convert.ToInt32(CurrentSalaryHeadAmount).ToString() + "')";
            SmartOfficePayroll_ExecuteNonQuery(Qry);
        }
        /// <summary>
        /// Replaces the head's amount instead of adding to it. It deletes this month and every
        /// later month, then inserts one row, and keeps the decimal amount without rounding.
        /// </summary>
        public void UpdateEmployeeTheoriticalManualIncrement(string EmployeeId, string EffectiveFrom, string SalaryHeadId, string SalaryHeadAmount)
        {
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            SalaryHeadId = Convert.ToInt32(SalaryHeadId).ToString();
            EffectiveFrom = Convert.ToDateTime(EffectiveFrom).ToString("yyyy-MM-dd");
            string Qry = "Delete from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and SalaryMonthYear>=#" + EffectiveFrom + "#";
            SmartOfficePayroll_ExecuteNonQuery(Qry);
            Qry = "Insert into PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails(EmployeeId,SalaryMonthYear,SalaryHeadId,SalaryHeadAmount) values('" + EmployeeId + "','" + EffectiveFrom + "','" + SalaryHeadId + "'," + Convert.ToDecimal(SalaryHeadAmount).ToString() + ")";
            SmartOfficePayroll_ExecuteNonQuery(Qry);

        }
      
        /// <summary>
        /// Returns the latest amount stored at or before the month. The manual lookup in the
        /// allotment method differs, as it matches only the exact month.
        /// </summary>
        public decimal GetEmployeeTheoriticalManual(string EmployeeId, string EffectiveFrom, string SalaryHeadId)
        {
            EmployeeId = Convert.ToInt32(EmployeeId).ToString();
            SalaryHeadId = Convert.ToInt32(SalaryHeadId).ToString();
            EffectiveFrom = Convert.ToDateTime(EffectiveFrom).ToString("yyyy-MM-dd");
            string Qry = "Select top 1 SalaryHeadAmount from PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails where EmployeeId=" + EmployeeId + " and SalaryHeadId=" + SalaryHeadId + " and SalaryMonthYear<=#" + EffectiveFrom + "# order by SalaryMonthYear desc";
            return SmartOfficePayroll_ExecuteScalarDecimal(Qry);
        }
    }
}

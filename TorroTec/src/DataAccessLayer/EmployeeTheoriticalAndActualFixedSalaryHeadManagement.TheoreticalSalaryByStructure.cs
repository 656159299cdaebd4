/*
 * Builds a monthly theoretical fixed salary sheet for one salary structure, with one result row
 * per employee. The structure's ordered head list, the employees' theoretical earning rates and
 * their theoretical deduction rates for the given month are loaded into three tables of one
 * DataSet. Each employee found among the earning rates is then walked against the head list in
 * order. The head's 1-based position picks a numbered slot: an earning rate fills earning slot n
 * and, failing that, a deduction rate fills deduction slot n. Totals, gross and net are summed
 * from the slots, and the connection opened at the start is closed in a finally block.
 */
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {

        #region Public Methods

        /// <summary>
        /// Generate List of @Employee Fix Theoritical Salary List in a Month and Year
        /// </summary>
        /// <param name="SalaryStructureId">SalaryStructureId</param>
        /// <param name="SalaryMonthYear">SalaryMonthYear</param>
        /// <param name="FilterExpression">FilterExpression</param>
        public List<EmployeeTheoriticalFixedSalaryRateDetails> GetEmployeeTheoriticalFixedSalaryRateDetails(Int32 SalaryStructureId, DateTime SalaryMonthYear, String FilterExpression)
        {
            // Created before the try so the finally block can dispose it whatever happens; it ends
            // up holding the head, earning and deduction tables in that order.
            System.Data.DataSet _dataset = new System.Data.DataSet();
            // Earning rate rows for the month; the set of employees and each employee's header
            // fields are taken from here only.
            List<EmployeeTheoriticalEarningSalaryRates> lstEmployeeTheoriticalEarningSalaryRatess = new List<EmployeeTheoriticalEarningSalaryRates>();
            // Heads of the structure in the order their table returns them; that order decides
            // which numbered slot each head lands in.
            List<SalaryStructureHead> lstSalaryStructureHeades = new List<SalaryStructureHead>();
            // Result list; it stays empty when no earning rows are found for the month and
            // structure.
            List<EmployeeTheoriticalFixedSalaryRateDetails> lstEmployeeTheoriticalFixedSalaryRateDetails = new List<EmployeeTheoriticalFixedSalaryRateDetails>();

            try
            {
                // Opened before the two fill calls below and matched by CloseConnection in the
                // finally block, which runs even when a query or conversion throws.
                OpenConnection();
                // Receives the earning rows and becomes Tables[1] of the DataSet.
                System.Data.DataTable _table1 = new System.Data.DataTable();
                // Receives the deduction rows and becomes Tables[2] of the DataSet.
                System.Data.DataTable _table2 = new System.Data.DataTable();
                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                // The head list comes from EmployeeManagement rather than this class, using the
                // same structure id and the month formatted as yyyy-MM-dd.
                System.Data.DataTable _table4 = objEmployeeManagement.GetSalaryStructureHeadsDataTable(SalaryStructureId, SalaryMonthYear.ToString("yyyy-MM-dd"), true);



                // Earning rates for the structure and month, joined to employee, category,
                // company, department and head name. Because every join is INNER, a rate whose
                // employee, category, company, department or head has no matching row is left out
                // of the result entirely. The month is written into the SQL text between # marks
                // as a yyyy-MM-dd date, so only rows whose stored SalaryMonthYear equals that date
                // are returned.
                var EarningQuery = String.Format("SELECT EmployeeFixedEarningSalaryRateDetailsId, " +
                    "PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, Employees.CompanyId, Employees.DepartmentId, " +
                    "Employees.CategoryId,EmployeeCode,EmployeeName, DOJ, CategoryName, CategorySName, CompanySName, DepartmentSName, " +
                    "PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, SalaryHeadName " +
                    " FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId " +
                    " Where  SalaryMonthYear=#{0}# and SalaryStructureId={1}", SalaryMonthYear.ToString("yyyy-MM-dd"), SalaryStructureId);


                // Fills _table1 with the rows of EarningQuery; these are later converted into
                // EmployeeTheoriticalEarningSalaryRates objects.
                SmartOfficePayroll_FillDataTable(EarningQuery, "", _table1, "");


                // Same shape as the earning query but read from the theoretical deduction rates
                // table, so deduction rows carry the same employee, head id, head name and amount
                // columns; the INNER joins and the exact date match apply here too.
                var DeductionQuery = String.Format("SELECT EmployeeFixedDeductionRateId, PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId, Employees.CompanyId, Employees.DepartmentId,EmployeeCode,EmployeeName," +
                    " Employees.CategoryId, DOJ, CategoryName, CategorySName, CompanySName, DepartmentSName, PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryMonthYear, SalaryHeadAmount, " +
                    "PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedDeductionRates INNER JOIN Employees ON " +
                    "PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN " +
                    "Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = " +
                    "PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId Where  SalaryMonthYear=#{0}#  and SalaryStructureId={1}", SalaryMonthYear.ToString("yyyy-MM-dd"), SalaryStructureId);

                // Fills _table2; these rows stay a DataTable and are looked up per employee and
                // head with DataTable.Select inside the loop.
                SmartOfficePayroll_FillDataTable(DeductionQuery, "", _table2, "");


                // The Add order fixes the indexes read below: 0 heads, 1 earnings, 2 deductions. A
                // DataTable can belong to only one DataSet, so Add throws if _table4 is already
                // owned by another one.
                _dataset.Tables.Add(_table4);
                _dataset.Tables.Add(_table1);
                _dataset.Tables.Add(_table2);
                // Heads converted to SalaryStructureHead objects; their order in this list is the
                // order in which slots are numbered.
                lstSalaryStructureHeades = CommonFunction.ConvertDataTable<SalaryStructureHead>(_dataset.Tables[0]);
                // Earning rows converted to objects so they can be searched with Where and Find
                // per employee and head.
                lstEmployeeTheoriticalEarningSalaryRatess = CommonFunction.ConvertDataTable<EmployeeTheoriticalEarningSalaryRates>(_dataset.Tables[1]);
                // Deductions are not converted; the loop queries this table directly.
                System.Data.DataTable _table3 = _dataset.Tables[2];



                // Distinct employee ids of the earning rows joined with commas, for example rows
                // for employees 5, 5 and 9 give "5,9". Only employees with at least one earning
                // row get a result row, so an employee who has deductions alone is not listed.
                string Column2Data = String.Join(",", lstEmployeeTheoriticalEarningSalaryRatess.Select(p => p.EmployeeId).Distinct());

                // No earning rows gives an empty string here, and the method then returns an empty
                // list.
                if (Column2Data.Trim() != "")
                {
                    // Splitting gives the ids back as strings, so the matches below compare by
                    // ToString rather than by number.
                    var data = Column2Data.Split(',');
                    for (var j = 0; j < data.Length; j++)
                    {
                        // Employee id as text, used both in the earnings match and in the
                        // deduction filter string.
                        var EmployeeId = data[j];

                        // All earning rows of this employee, one per earning head. It can't be
                        // empty because the id came from this same list, so index 0 below is
                        // always present.
                        var vEmployeeTemp = lstEmployeeTheoriticalEarningSalaryRatess.Where(p => p.EmployeeId.ToString().Equals(EmployeeId)).ToList();


                        // One result row per employee; any slot that no branch reaches keeps the
                        // model's default value.
                        EmployeeTheoriticalFixedSalaryRateDetails objEmployeeTheoriticalFixedSalaryRateDetails = new EmployeeTheoriticalFixedSalaryRateDetails();

                        // Employee header fields are copied from the first earning row; they come
                        // from the Employees, Companies and Departments joins, so every row of the
                        // same employee carries the same values.
                        objEmployeeTheoriticalFixedSalaryRateDetails.CompanyId = vEmployeeTemp[0].CompanyId;
                        objEmployeeTheoriticalFixedSalaryRateDetails.DepartmentId = vEmployeeTemp[0].DepartmentId;
                        objEmployeeTheoriticalFixedSalaryRateDetails.EmployeeId = vEmployeeTemp[0].EmployeeId;
                        objEmployeeTheoriticalFixedSalaryRateDetails.EmployeeCode = vEmployeeTemp[0].EmployeeCode;
                        objEmployeeTheoriticalFixedSalaryRateDetails.EmployeeName = vEmployeeTemp[0].EmployeeName;
                        objEmployeeTheoriticalFixedSalaryRateDetails.CompanySName = vEmployeeTemp[0].CompanySName;
                        objEmployeeTheoriticalFixedSalaryRateDetails.DepartmentSName = vEmployeeTemp[0].DepartmentSName;
                        objEmployeeTheoriticalFixedSalaryRateDetails.DOJ = vEmployeeTemp[0].DOJ;

                        // 1-based position of the current head in the structure list. It is
                        // incremented for every head, matched or not, so slot n always means the
                        // nth head of the structure; heads past the tenth match no branch and are
                        // dropped.
                        int iColumn = 1;
                        foreach (var objSalaryStructureHead in lstSalaryStructureHeades)
                        {
                            // Deduction row for this employee and head, or null when there is
                            // none, found with a filter string such as SalaryHeadId=7 and
                            // EmployeeId=5. It is looked up for every head even when the earning
                            // branch is the one taken.
                            var row2List = _table3.Select("SalaryHeadId=" + objSalaryStructureHead.SalaryHeadId.ToString() + " and EmployeeId=" + EmployeeId).FirstOrDefault();


                            // One chain of branches per head: an earning row for the head fills
                            // earning slot iColumn, and only when there is none does a deduction
                            // row fill deduction slot iColumn. A head never fills both kinds, and
                            // both slot sets can have gaps; heads Basic, HRA and PF, with Basic
                            // and HRA earned and PF deducted, give earning slots 1 and 2 and
                            // deduction slot 3.
                            if (iColumn == 1 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId1 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName1 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId1Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                // A head counts as lump sum when its LumpSum value is above zero;
                                // zero or a negative value leaves the flag false.
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId1LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                // Manual is set only on an exact, case-sensitive match with
                                // "Manual"; any other CalcType, null included, gives false.
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId1Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 2 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {

                                // Slots 2 to 10 repeat slot 1's mapping, differing only in the
                                // numbered properties they write.
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId2 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName2 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId2Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId2LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId2Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 3 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId3 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName3 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId3Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId3LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId3Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 4 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId4 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName4 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId4Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId4LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId4Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 5 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId5 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName5 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId5Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId5LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId5Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 6 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId6 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName6 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId6Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId6LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId6Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 7 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId7 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName7 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId7Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId7LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId7Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 8 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId8 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName8 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId8Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId8LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId8Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 9 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId9 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName9 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId9Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId9LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId9Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }
                            else if (iColumn == 10 && vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId10 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadName10 = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId10Amount = vEmployeeTemp.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId10LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadId10Manual = objSalaryStructureHead.CalcType == "Manual" ? true : false;
                            }

                            // Deductions

                            else if (iColumn == 1 && row2List != null)
                            {
                                // Deduction slots set id, name, amount and lump sum flag but no
                                // Manual flag. Convert.ToInt32 and Convert.ToDecimal throw on a
                                // DBNull id or amount, while Convert.ToString turns a DBNull name
                                // into an empty string.
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId1 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName1 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId1Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                // The lump sum flag comes from the structure head, not from the
                                // deduction row.
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId1LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 2 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId2 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName2 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId2Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId2LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 3 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId3 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName3 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId3Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId3LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }

                            else if (iColumn == 4 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId4 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName4 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId4Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId4LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 5 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId5 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName5 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId5Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId5LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 6 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId6 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName6 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId6Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId6LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 7 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId7 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName7 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId7Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId7LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 8 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId8 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName8 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId8Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId8LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 9 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId9 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName9 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId9Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId9LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }
                            else if (iColumn == 10 && row2List != null)
                            {
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId10 = Convert.ToInt32(row2List["SalaryHeadId"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionName10 = Convert.ToString(row2List["SalaryHeadName"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId10Amount = Convert.ToDecimal(row2List["SalaryHeadAmount"]);
                                objEmployeeTheoriticalFixedSalaryRateDetails.IsSalaryHeadDeductionIdId10LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                            }



                            // Advanced after the branch chain whichever branch ran, keeping slot
                            // numbers tied to head positions.
                            iColumn = iColumn + 1;
                        }


                        // Sum of all ten earning slot amounts; the order they are written in does
                        // not change the total. With Basic 1000 in slot 1, HRA 400 in slot 2 and
                        // zero in every other slot, the total is 1400.
                        objEmployeeTheoriticalFixedSalaryRateDetails.EarningTheoriticalTotal = objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId1Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId10Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId2Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId3Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId4Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId5Amount +
                           objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId6Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId7Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId8Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadId9Amount;

                        // Deductions
                        objEmployeeTheoriticalFixedSalaryRateDetails.DeductionTheoriticalTotal = objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId1Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId10Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId2Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId3Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId4Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId5Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId6Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId7Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId8Amount +
                            objEmployeeTheoriticalFixedSalaryRateDetails.SalaryHeadDeductionId9Amount;

                        // Gross is the earning total alone, with no deductions taken off.
                        objEmployeeTheoriticalFixedSalaryRateDetails.GrosstTotal = objEmployeeTheoriticalFixedSalaryRateDetails.EarningTheoriticalTotal;
                        // Net is earnings minus deductions; continuing the example with a PF
                        // deduction of 120 in slot 3, net is 1400 - 120 = 1280. Net goes negative
                        // when deductions exceed earnings.
                        objEmployeeTheoriticalFixedSalaryRateDetails.NetTotal = objEmployeeTheoriticalFixedSalaryRateDetails.EarningTheoriticalTotal - objEmployeeTheoriticalFixedSalaryRateDetails.DeductionTheoriticalTotal;



                        // Rows are added in the order the ids appear in Column2Data.
                        lstEmployeeTheoriticalFixedSalaryRateDetails.Add(objEmployeeTheoriticalFixedSalaryRateDetails);
                    }
                }


            }
            finally
            {
                // The tables, _table3 included, are disposed with the DataSet only after every row
                // is built; the result objects hold the values assigned to them, not the tables.
                _dataset.Dispose();
                // Clearing the working lists does not touch the returned list, whose objects were
                // built separately.
                lstEmployeeTheoriticalEarningSalaryRatess = null;
                lstSalaryStructureHeades = null;

                // Closes the connection opened at the start, also when an exception is on its way
                // to the caller.
                CloseConnection();
            }
            // Reached only when nothing threw; the list may be empty.
            return lstEmployeeTheoriticalFixedSalaryRateDetails;
        }
        #endregion
    }
}

/*
 * Builds one flat record of an employee's theoretical fixed salary for one month, with up to
 * fifteen earning heads and fifteen deduction heads held in numbered slots, plus their totals. The
 * method first looks up the employee's salary structure and its heads. It then opens the
 * connection and reads that month's theoretical earning rates and deduction rates, each joined to
 * employee, category, company and department data. The position of each structure head, counted
 * from 1, picks its slot number. The head fills the earning slot if it has an earning row,
 * otherwise the deduction slot if it has a deduction row. Totals are summed from the slots, and
 * once the try block is entered a finally block disposes the DataSet and closes the connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// Returns a record whose header fields come from the first earning row and whose slots
        /// follow the structure-head order. When the month has no earning rows for the employee, it
        /// returns the record with every property left at its class default.
        /// </summary>
        public EmployeeTheoriticalFixedSalaryRateDetails GetEmployeeTheoriticalFixedSalaryRateDetailsByEmployeeId(int EmployeeId, DateTime SalaryMonthYear)
        {
            // This DataSet only gathers the three fetched tables so they can be read by index. dt
            // and dt2 receive the earning and deduction query results.
            DataSet dsFixedSalarySalary = new DataSet();
            DataTable dtStructHead = new DataTable(), dt = new DataTable(), dt2 = new DataTable();
            List<EmployeeTheoriticalEarningSalaryRates> lstEarningSalaryHead = new List<EmployeeTheoriticalEarningSalaryRates>();
            List<SalaryStructureHead> lsstructHead = new List<SalaryStructureHead>();
            List<EmployeeTheoriticalFixedSalaryRateDetails> lstFixedEarningHead = new List<EmployeeTheoriticalFixedSalaryRateDetails>();
            DataTable dtTheoriticalSalary;
            // This is the single result object. The early return hands it back unchanged, so any
            // property not set below keeps the default its class gives it.
            EmployeeTheoriticalFixedSalaryRateDetails objFixedEarningHead = new EmployeeTheoriticalFixedSalaryRateDetails();
            int StructId = 0;
            EmployeeManagement objEmp = new EmployeeManagement();
            // The structure id drives both structure-head lookups. These calls run before the
            // connection is opened and outside the try, so a failure here leaves the method
            // without reaching the finally block.
            StructId = objEmp.GetSalaryStructureIdByEmployeeId(EmployeeId);
            var ST1 = objEmp.GetSalaryStructureHeadsDataTable(StructId, SalaryMonthYear.ToString("yyyy-MM-dd"), true);
            foreach (DataRow dtr in ST1.Rows)
            {
                SalaryStructureHead objSt1 = new SalaryStructureHead();
                objSt1.SalaryHeadId = Convert.ToInt32(dtr["SalaryHeadId"]);
                objSt1.LumpSum = Convert.ToDecimal(dtr["LumpSum"]);
                lsstructHead.Add(objSt1);
            }
            // Everything from here on is covered by the finally block, including the early return
            // when there are no earning rows.
            try
            {
                // OpenConnection, SmartOfficePayroll_FillDataTable and CloseConnection are called
                // without a receiver, so they are members of this class or of DatabaseGlobal. The
                // two fills below run after this call.
                OpenConnection();
                // Reads the earning rates for this employee and day, one row per salary head, with
                // the head name from PRoll_SalaryHeads and short names from the joined tables. The
                // #...# delimiters are the Access SQL date-literal syntax, and the nested
                // parentheses follow that dialect's form for chaining several INNER JOINs. All the
                // joins are INNER, so an employee without a matching category, company or
                // department row yields no rows. The yyyy-MM-dd format drops the time part, and
                // rows match on that exact calendar day only.
                var query = "SELECT EmployeeFixedEarningSalaryRateDetailsId, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, DOJ, CategoryName, CategorySName, CompanySName, DepartmentSName, PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryMonthYear, SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, SalaryHeadName  FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedEarningSalaryRateDetails.SalaryHeadId "
                    + " Where Employees.EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                // Fills dt with the earning rows. The table is added to the DataSet as index 1 and
                // later becomes the typed earning list.
                SmartOfficePayroll_FillDataTable(query, "", dt, "");
                // Uses the same column list and filter as the earning query but reads the
                // deduction-rate table. Its key column is EmployeeFixedDeductionRateId instead of
                // the earning-detail id.
                query = "SELECT EmployeeFixedDeductionRateId, PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId, Employees.CompanyId, Employees.DepartmentId, Employees.CategoryId, DOJ, CategoryName, CategorySName, CompanySName, DepartmentSName, PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryMonthYear, SalaryHeadAmount, PRoll_SalaryHeads.SalaryHeadId, PRoll_SalaryHeads.SalaryHeadName FROM PRoll_SalaryHeads INNER JOIN ((((PRoll_EmployeeTheoriticalFixedDeductionRates INNER JOIN Employees ON PRoll_EmployeeTheoriticalFixedDeductionRates.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON Employees.CategoryId = Categories.CategoryId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) ON PRoll_SalaryHeads.SalaryHeadId = PRoll_EmployeeTheoriticalFixedDeductionRates.SalaryHeadId "
                    + "Where Employees.EmployeeId=" + EmployeeId.ToString() + " and SalaryMonthYear=#" + SalaryMonthYear.ToString("yyyy-MM-dd") + "#";
                // Fills dt2 with the deduction rows. This table is never converted to a list; the
                // loop below searches it head by head with DataTable.Select.
                SmartOfficePayroll_FillDataTable(query, "", dt2, "");
                // Fetches the structure heads a second time. This table, not the one read before
                // the try, supplies the head order that decides the slot numbers.
                dtStructHead = objEmp.GetSalaryStructureHeadsDataTable(StructId, SalaryMonthYear.ToString("yyyy-MM-d"), true);
                // The add order fixes the indexes read below: 0 is structure heads, 1 is earnings
                // and 2 is deductions. Reordering these three adds would change which data each
                // index returns.
                dsFixedSalarySalary.Tables.Add(dtStructHead);
                dsFixedSalarySalary.Tables.Add(dt);
                dsFixedSalarySalary.Tables.Add(dt2);
                // Replaces the list built before the try with the conversion of table 0, so the
                // slot loop walks this table's rows in their order.
                lsstructHead = CommonFunction.ConvertDataTable<SalaryStructureHead>(dsFixedSalarySalary.Tables[0]);
                // Each earning row becomes one typed object. This list is what EarningSalaryHead
                // filters and what Find searches for each structure head.
                lstEarningSalaryHead = CommonFunction.ConvertDataTable<EmployeeTheoriticalEarningSalaryRates>(dsFixedSalarySalary.Tables[1]);
                // With no earning rows the method returns at once. Header fields, all slots and
                // both totals stay at their defaults even if deduction rows exist, and the finally
                // block still disposes and closes.
                if (lstEarningSalaryHead.Count == 0)
                {
                    return objFixedEarningHead;
                }
                // Deductions stay a DataTable so each head can be matched with a Select filter
                // expression built from its ids.
                dtTheoriticalSalary = dsFixedSalarySalary.Tables[2];
                // The earning query already filters on this employee, so this normally keeps every
                // row. Indexing [0] below relies on the non-empty check above; if this filter
                // dropped every row, the indexer would throw ArgumentOutOfRangeException.
                var EarningSalaryHead = lstEarningSalaryHead.FindAll(o => o.EmployeeId == EmployeeId);
                // Header fields are copied from the first earning row only. Every row carries the
                // same employee, so the company, department and joining date come from the same
                // Employees row.
                objFixedEarningHead.CompanyId = EarningSalaryHead[0].CompanyId;
                objFixedEarningHead.DepartmentId = EarningSalaryHead[0].DepartmentId;
                objFixedEarningHead.EmployeeId = EarningSalaryHead[0].EmployeeId;
                objFixedEarningHead.EmployeeCode = EarningSalaryHead[0].EmployeeCode;
                objFixedEarningHead.EmployeeName = EarningSalaryHead[0].EmployeeName;
                objFixedEarningHead.CompanySName = EarningSalaryHead[0].CompanySName;
                objFixedEarningHead.DepartmentSName = EarningSalaryHead[0].DepartmentSName;
                objFixedEarningHead.DOJ = EarningSalaryHead[0].DOJ;
                // Holds the 1-based position of the current structure head. It selects the slot
                // number on both the earning side and the deduction side.
                int incr = 1;
                // Walks the heads in table order. For example, heads with ids 1, 2 and 7, where 1
                // and 2 have earning rows and 7 has a deduction row, fill earning slots 1 and 2
                // and deduction slot 3. Earning slot 3 and deduction slots 1 and 2 stay empty.
                foreach (var objSalaryStructureHead in lsstructHead)
                {
                    // Finds the deduction row for this head, or null when there is none. It is
                    // evaluated for every head, even when the earning branch is taken, and
                    // FirstOrDefault keeps only the first match.
                    var objs = dtTheoriticalSalary.Select("SalaryHeadId=" + objSalaryStructureHead.SalaryHeadId.ToString() + " and EmployeeId=" + EmployeeId.ToString()).FirstOrDefault();
                    // All fifteen earning branches precede the deduction branches, so a head with
                    // both an earning row and a deduction row fills only the earning slot. A head
                    // at position 16 or later matches no branch and is skipped, although incr
                    // still advances.
                    if (incr == 1 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        // Each field repeats the same Find, which returns the first earning object
                        // with this head id. Duplicate earning rows for one head are ignored
                        // beyond the first, and the copied id equals the structure head's id by
                        // the Find condition.
                        objFixedEarningHead.SalaryHeadId1 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName1 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId1Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        // A head counts as lump sum when its structure LumpSum is above zero. A
                        // value of zero or below gives false.
                        objFixedEarningHead.IsSalaryHeadId1LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 2 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId2 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName2 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId2Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId2LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 3 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId3 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName3 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId3Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId3LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 4 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId4 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName4 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId4Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId4LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 5 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId5 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName5 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId5Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId5LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 6 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId6 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName6 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId6Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId6LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 7 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId7 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName7 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId7Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId7LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 8 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId8 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName8 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId8Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId8LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 9 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId9 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName9 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId9Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId9LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 10 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId10 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName10 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId10Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId10LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 11 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId11 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName11 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId11Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId11LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 12 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId12 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName12 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId12Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId12LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 13 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId13 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName13 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId13Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId13LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 14 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId14 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName14 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId14Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId14LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 15 && EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId) != null)
                    {
                        objFixedEarningHead.SalaryHeadId15 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadId;
                        objFixedEarningHead.SalaryHeadName15 = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadName;
                        objFixedEarningHead.SalaryHeadId15Amount = EarningSalaryHead.Find(p => p.SalaryHeadId == objSalaryStructureHead.SalaryHeadId).SalaryHeadAmount;
                        objFixedEarningHead.IsSalaryHeadId15LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 1 && objs != null)
                    {
                        // This branch is reached only when the head at this position has no
                        // earning row. Values are read directly from the DataRow, so a DBNull in
                        // SalaryHeadId or SalaryHeadAmount makes Convert throw
                        // InvalidCastException, and the finally block runs before the exception
                        // leaves the method.
                        objFixedEarningHead.SalaryHeadDeductionId1 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName1 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId1Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        // The lump-sum flag for a deduction comes from the structure head, not
                        // from the deduction row, and follows the same above-zero rule as the
                        // earning side.
                        objFixedEarningHead.IsSalaryHeadDeductionIdId1LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 2 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId2 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName2 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId2Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId2LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 3 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId3 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName3 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId3Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId3LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 4 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId4 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName4 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId4Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId4LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 5 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId5 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName5 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId5Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId5LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 6 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId6 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName6 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId6Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId6LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 7 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId7 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName7 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId7Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId7LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 8 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId8 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName8 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId8Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId8LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 9 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId9 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName9 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId9Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId9LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 10 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId10 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName10 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId10Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId10LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 11 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId11 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName11 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId11Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId11LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 12 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId12 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName12 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId12Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId12LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 13 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId13 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName13 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId13Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId13LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 14 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId14 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName14 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId14Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId14LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    else if (incr == 15 && objs != null)
                    {
                        objFixedEarningHead.SalaryHeadDeductionId15 = Convert.ToInt32(objs["SalaryHeadId"]);
                        objFixedEarningHead.SalaryHeadDeductionName15 = Convert.ToString(objs["SalaryHeadName"]);
                        objFixedEarningHead.SalaryHeadDeductionId15Amount = Convert.ToDecimal(objs["SalaryHeadAmount"]);
                        objFixedEarningHead.IsSalaryHeadDeductionIdId15LumpSum = objSalaryStructureHead.LumpSum > 0 ? true : false;
                    }
                    // incr advances for every head, including unmatched ones. Slot numbers
                    // therefore mirror structure positions, and gaps remain wherever a head has
                    // neither row.
                    incr = incr + 1;
                }
                // Earning slots 1 to 15 are added here. Empty slots add their default
                // value.
                objFixedEarningHead.EarningTheoriticalTotal = objFixedEarningHead.SalaryHeadId1Amount + objFixedEarningHead.SalaryHeadId10Amount + objFixedEarningHead.SalaryHeadId2Amount
                + objFixedEarningHead.SalaryHeadId3Amount + objFixedEarningHead.SalaryHeadId4Amount + objFixedEarningHead.SalaryHeadId5Amount + objFixedEarningHead.SalaryHeadId6Amount + objFixedEarningHead.SalaryHeadId7Amount
                + objFixedEarningHead.SalaryHeadId8Amount + objFixedEarningHead.SalaryHeadId9Amount
                + objFixedEarningHead.SalaryHeadId11Amount + objFixedEarningHead.SalaryHeadId12Amount + objFixedEarningHead.SalaryHeadId13Amount + objFixedEarningHead.SalaryHeadId14Amount + objFixedEarningHead.SalaryHeadId15Amount;
                // The deduction total follows the same rule and sums slots 1 to 15.
                objFixedEarningHead.DeductionTheoriticalTotal = objFixedEarningHead.SalaryHeadDeductionId1Amount + objFixedEarningHead.SalaryHeadDeductionId10Amount + objFixedEarningHead.SalaryHeadDeductionId2Amount
                + objFixedEarningHead.SalaryHeadDeductionId3Amount + objFixedEarningHead.SalaryHeadDeductionId4Amount + objFixedEarningHead.SalaryHeadDeductionId5Amount + objFixedEarningHead.SalaryHeadDeductionId6Amount
                + objFixedEarningHead.SalaryHeadDeductionId7Amount + objFixedEarningHead.SalaryHeadDeductionId8Amount + objFixedEarningHead.SalaryHeadDeductionId9Amount
                + objFixedEarningHead.SalaryHeadDeductionId11Amount + objFixedEarningHead.SalaryHeadDeductionId12Amount + objFixedEarningHead.SalaryHeadDeductionId13Amount + objFixedEarningHead.SalaryHeadDeductionId14Amount + objFixedEarningHead.SalaryHeadDeductionId15Amount;
                // Holds earnings minus deductions. For example, earning slots of 10000 and 4000
                // total 14000, a single deduction slot of 1200 totals 1200, and the result is
                // 12800.
                objFixedEarningHead.GrosstTotal = objFixedEarningHead.EarningTheoriticalTotal - objFixedEarningHead.DeductionTheoriticalTotal;
            }
            finally
            {
                // Runs on the normal path, on the early return and when an exception leaves the
                // try. The returned object only holds values copied out of the rows.
                dsFixedSalarySalary.Dispose();
                lstEarningSalaryHead = null;
                lsstructHead = null;
                dtTheoriticalSalary = null;
                // Closes the connection opened at the start of the try. There is no catch block,
                // so an error still reaches the caller after this runs.
                CloseConnection();
            }
            // Reached only on the normal path. The early return inside the try hands back the same
            // object in its default state.
            return objFixedEarningHead;
        }
    }
}

/*
 * Keeps per-employee leave balances in step with manual overrides, manual entries and earned-leave
 * credits, and also answers lookups on approvers, applied leave, overlapping leave ranges and
 * comp-off requests. overrideEmployeeLeaveBalance is the central write path: it upserts the
 * override row, shifts the yearly EmployeesLeavesBalance total by the difference from the last
 * recorded credit, then rewrites that credit in EmployeeLeaveCreditHistory so the next override
 * can subtract it again. CreditEarnedLeaveBalance counts present days over a span of locked
 * payroll months, turns them into a capped credit and hands it to overrideEmployeeLeaveBalance.
 * Every statement is built as SQL text with '#'-delimited dates and run through the inherited
 * eTime_ helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : DatabaseGlobal
    {
        /// <summary>
        /// Sets one employee's leave balance for a leave type and credit cycle. The yearly balance
        /// is moved by the change rather than replaced: with a yearly balance of 10, a previous
        /// credit of 4 and a new LeaveBalance of 6, the year ends at 10 - 4 + 6 = 12. The
        /// OveEmpLeavesBalanceId argument is replaced by a fresh lookup, so callers may pass any
        /// value.
        /// </summary>
        public void overrideEmployeeLeaveBalance(string OveEmpLeavesBalanceId, string LeaveBalance , string CreditedCycle ,string EmployeeId,string LeaveTypeId,string Remarks)
        {
            // The year written to LeaveAllotYear comes from GetLeaveYear. The LeaveYear used
            // against EmployeesLeavesBalance below is the calendar year of CreditedCycle instead.
            string strFinancialYear = GetLeaveYear(CreditedCycle);
            string strSQL = "";

            WriteLog("overrideEmployeeLeaveBalance EmployeeId-" + EmployeeId + " and LeaveBalance-" + LeaveBalance + " and CreditedCycle-" + CreditedCycle + " and LeaveTypeId-" + LeaveTypeId);
            // Null remarks become empty, and each single quote is doubled so the text can sit
            // inside the quoted literals below.
            Remarks = (Remarks ?? "").Replace("'", "''");
            // An existing override row is found by cycle, employee and leave type; a result of 0
            // is taken to mean no row exists yet.
            OveEmpLeavesBalanceId = GetOveEmpLeavesBalanceId(CreditedCycle, EmployeeId, LeaveTypeId).ToString();
            if (OveEmpLeavesBalanceId != "0")
            {
                strSQL = "Update OveEmpLeavesBalance set LeaveBalance='" + LeaveBalance + "',Remarks='" + Remarks +  "' where OveEmpLeavesBalanceId=" + OveEmpLeavesBalanceId;
            }
            else
            {
                strSQL = "insert into OveEmpLeavesBalance(CreditedCycle,EmployeeId,LeaveTypeId,LeaveBalance,Remarks) values('" + CreditedCycle + "','" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance + "','" + Remarks + "')";
            }
            eTime_ExecuteNonQuery(strSQL, "");


            // The old credit must be read before the history row is deleted further down, because
            // it is the amount taken back out of the yearly balance.
            strSQL = "select Credited from EmployeeLeaveCreditHistory where EmployeeId=" + EmployeeId + " and CreditedCycle=#" + CreditedCycle + "# and LeaveTypeId=" + LeaveTypeId;
            double dblOldBalance = eTime_ExecuteScalarDouble(strSQL, "");
            // Counts yearly balance rows for the cycle's calendar year to choose between insert
            // and adjust.
            strSQL = "select count(*) from EmployeesLeavesBalance where EmployeeId=" + EmployeeId + " and LeaveYear=" + Convert.ToDateTime(CreditedCycle).Year.ToString() + " and LeaveTypeId=" + LeaveTypeId;
            if (eTime_ExecuteScalarInt(strSQL, "") == 0)
            {
                // With no row for that year, the new balance is stored as is, with LeaveLapse
                // starting at 0, and the old credit is not used.
                strSQL = "Insert into   EmployeesLeavesBalance (EmployeeId,LeaveTypeId,LeaveBalance,LeaveYear,LeaveLapse)values('" + EmployeeId + "','" + LeaveTypeId + "','" + LeaveBalance + "'," + Convert.ToDateTime(CreditedCycle).Year.ToString() + ",0)";
                eTime_ExecuteNonQuery(strSQL, "");
            }
            else
            {
                // The old credit is subtracted and the new balance added in a single statement, so
                // other credits already in the yearly total stay in place.
                strSQL = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + dblOldBalance.ToString() + "+" + LeaveBalance + "  where EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveYear=" + Convert.ToDateTime(CreditedCycle).Year.ToString();
                eTime_ExecuteNonQuery(strSQL, "");
            }


            // Deleting and then inserting leaves exactly one history row per employee, type and
            // cycle, holding the new balance as Credited. The next override will subtract that
            // value.
            strSQL = "Delete from EmployeeLeaveCreditHistory where EmployeeId=" + EmployeeId + " and CreditedCycle=#" + CreditedCycle + "# and LeaveTypeId=" + LeaveTypeId;
            eTime_ExecuteNonQuery(strSQL, "");
            // CreditedDate records the time the override ran, not the cycle date.
            strSQL = "Insert into   EmployeeLeaveCreditHistory (EmployeeId,LeaveTypeId,CreditedDate,CreditedCycle,Credited,LeaveAllotYear)values('" + EmployeeId + "','" + LeaveTypeId + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + CreditedCycle + "#," + LeaveBalance.ToString() + "," + strFinancialYear + ")";
            eTime_ExecuteNonQuery(strSQL, "");
        }

        /// <summary>
        /// Returns the id of the override row matching the three keys. The 0 returned for no match
        /// is what overrideEmployeeLeaveBalance tests for.
        /// </summary>
        public int GetOveEmpLeavesBalanceId(string CreditedCycle, string EmployeeId, string LeaveTypeId)
        {
            string strSQL = "Select OveEmpLeavesBalanceId from OveEmpLeavesBalance where CreditedCycle=#" + CreditedCycle + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
            return eTime_ExecuteScalarInt(strSQL, "");
        }

        /// <summary>
        /// Removes only the override row. The yearly balance and the credit history written by
        /// overrideEmployeeLeaveBalance are left as they are.
        /// </summary>
        public void DeleteoverrideEmployeeLeaveBalance(string OveEmpLeavesBalanceId)
        {
            string strSQL = "Delete from OveEmpLeavesBalance where OveEmpLeavesBalanceId=" + OveEmpLeavesBalanceId;
            eTime_ExecuteNonQuery(strSQL, "");
        }

        /// <summary>
        /// Loads one override row into an OverrideEmpLeaveBalance. When no row matches, a
        /// default-constructed object is returned rather than null.
        /// </summary>
        public OverrideEmpLeaveBalance GetoverrideEmployeeLeaveBalance(string OveEmpLeavesBalanceId )
        {
            string strSQL = "Select * from OveEmpLeavesBalance where OveEmpLeavesBalanceId=" + OveEmpLeavesBalanceId ;
            DataTable dtbl = eTime_ReturnDataTable(strSQL, "");
            OverrideEmpLeaveBalance objOverrideEmpLeaveBalance = new OverrideEmpLeaveBalance();
            // Only the first row is read. The id column is converted to int and every other field
            // is copied as text.
            if (dtbl.Rows.Count > 0)
            {
                DataRow dr = dtbl.Rows[0];
                objOverrideEmpLeaveBalance.OveEmpLeavesBalanceId = Convert.ToInt32(dr["OveEmpLeavesBalanceId"]);
                objOverrideEmpLeaveBalance.LeaveBalance = dr["LeaveBalance"].ToString();
                objOverrideEmpLeaveBalance.CreditedCycle = dr["CreditedCycle"].ToString();
                objOverrideEmpLeaveBalance.EmployeeId = dr["EmployeeId"].ToString();
                objOverrideEmpLeaveBalance.LeaveTypeId = dr["LeaveTypeId"].ToString();
                objOverrideEmpLeaveBalance.Remarks = dr["Remarks"].ToString();
            }
            dtbl.Dispose();
            return objOverrideEmpLeaveBalance;
        }

        /// <summary>
        /// Deletes a manual entry and takes back its credit from the yearly balance. The caller
        /// supplies Credited, type, employee and year, so they must match the deleted row for the
        /// balance to stay correct.
        /// </summary>
        public void DeleteEmployeeLeaveManualEntry(int EmployeeLeaveManualEntryId, int LeaveTypeId, int EmployeeId, double Credited, int Year)
        {

            string strSQL = string.Empty;
            strSQL = "DELETE FROM EmployeeLeaveManualEntry where EmployeeLeaveManualEntryId=" + EmployeeLeaveManualEntryId.ToString();
            eTime_ExecuteNonQuery(strSQL, "");
            strSQL = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + Credited.ToString() + " where LeaveTypeId=" + LeaveTypeId.ToString() + " and EmployeeId=" + EmployeeId.ToString() + " and LeaveYear=" + Year.ToString();
            eTime_ExecuteNonQuery(strSQL, "");


        }

        /// <summary>
        /// Variant that reads the entry's own values instead of trusting the caller, then deletes
        /// it and subtracts its Credited from the matching year's balance.
        /// </summary>
        public void DeleteEmployeeLeaveManualEntry(string EmployeeLeaveManualEntryId)
        {
            string strSQL = string.Empty;
            // The row is fetched before the delete because its Credited, type, employee and year
            // are needed afterwards.
            strSQL = "Select * FROM EmployeeLeaveManualEntry where EmployeeLeaveManualEntryId=" + EmployeeLeaveManualEntryId;
            DataTable objData = eTime_ReturnDataTable(strSQL, "");

            strSQL = "DELETE FROM EmployeeLeaveManualEntry where EmployeeLeaveManualEntryId=" + EmployeeLeaveManualEntryId;
            eTime_ExecuteNonQuery(strSQL, "");
            // If the id matched nothing, the delete had no effect and the balance is left
            // untouched.
            if (objData.Rows.Count > 0)
            {
                double dblCredited = Convert.ToDouble(objData.Rows[0]["Credited"]);
                int LeaveTypeId = Convert.ToInt32(objData.Rows[0]["LeaveTypeId"]);
                int EmployeeId = Convert.ToInt32(objData.Rows[0]["EmployeeId"]);
                int LeaveManualYear = Convert.ToInt32(objData.Rows[0]["LeaveManualYear"]);               
                strSQL = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + dblCredited.ToString() + " where LeaveTypeId=" + LeaveTypeId.ToString() + " and EmployeeId=" + EmployeeId.ToString() + " and LeaveYear=" + LeaveManualYear.ToString();
                eTime_ExecuteNonQuery(strSQL, "");
            }


        }
        /// <summary>
        /// Totals every manual entry for the employee, type and year, and passes that total to
        /// ImportEmployeeLeaveBalance by employee code. The last flag is forwarded unchanged.
        /// </summary>
        public void UpdateManualEmployeeLeaveAssignment(string EmployeeId, string LeaveTypeId, int LeaveManualYear, bool IsUpdateLeaveManualentry = true)
        {
            string strSQL = "select * from EmployeeLeaveManualEntry where EmployeeId=" + EmployeeId+" and LeaveTypeId="+LeaveTypeId+ " and LeaveManualYear=" + LeaveManualYear.ToString();
            DataTable objData = new DataTable();
            eTime_FillDataTable(strSQL, "", objData, "");
            double dblTotal = 0;
            // Sums Credited across all matching rows. For example, entries of 2, 1.5 and 0.5 give
            // 4.
            foreach (DataRow dr in objData.Rows)
            {
                dblTotal += Convert.ToDouble(dr["Credited"]);
            }
            // A total of zero or below, including the case with no rows, triggers no import.
            if (dblTotal > 0)
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                string strEmployeeCode = objEmployeeDAL.GetEmployeeCodeByEmployeeId(EmployeeId);               
                ImportEmployeeLeaveBalance(strEmployeeCode, LeaveTypeId, dblTotal, LeaveManualYear.ToString(), false, IsUpdateLeaveManualentry);
            }
        }
        /// <summary>
        /// Returns the approval records for one entity type. Only "Leave", "OutDoor" and
        /// "AttRegularize" set a query. Because all joins are inner joins, records whose employee,
        /// company, department, leave type or manager is missing are dropped.
        /// </summary>
        public DataTable GetApproverDetails(string EntityType)
        {
            string strSQL = "";
            if (EntityType == "Leave")
            {
                // Employees is joined twice. The alias Employees_1 is matched on ManagerId, so
                // ManagerCode is the approver's employee code, not the applicant's.
                strSQL = "SELECT Employees.EmployeeName, Employees.EmployeeCode, LeaveTypes.LeaveTypeCode, Companies.CompanySName, Departments.DepartmentSName, EmployeeLeaveApprovers.FromDate, EmployeeLeaveApprovers.ToDate, EmployeeLeaveApprovers.IsApproved, EmployeeLeaveApprovers.LastModifiedDate, EmployeeLeaveApprovers.Remarks, Employees_1.EmployeeCode as ManagerCode FROM ((((EmployeeLeaveApprovers INNER JOIN Employees ON EmployeeLeaveApprovers.EmployeeId = Employees.EmployeeId) INNER JOIN LeaveTypes ON EmployeeLeaveApprovers.LeaveTypeId = LeaveTypes.LeaveTypeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Employees AS Employees_1 ON EmployeeLeaveApprovers.ManagerId = Employees_1.EmployeeId";
            }
            if (EntityType == "OutDoor")
            {
                strSQL = "SELECT Employees.EmployeeName, Employees.EmployeeCode, Employees.Location, Companies.CompanySName, Departments.DepartmentSName, Employees_1.EmployeeCode as ManagerCode, EmployeeODApprovers.FromDate, EmployeeODApprovers.ToDate, EmployeeODApprovers.BeginTime, EmployeeODApprovers.EndTime, EmployeeODApprovers.IsApproved, EmployeeODApprovers.LastModifiedDate, EmployeeODApprovers.Remarks FROM (((EmployeeODApprovers INNER JOIN Employees ON EmployeeODApprovers.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Employees AS Employees_1 ON EmployeeODApprovers.ManagerId = Employees_1.EmployeeId";
            }
            if (EntityType == "AttRegularize")
            {
                strSQL = "SELECT Employees.EmployeeCode, Employees.EmployeeName, Departments.DepartmentSName, Companies.CompanySName, EmpAttRegularizeApprovers.LogDateTime, EmpAttRegularizeApprovers.Direction, EmpAttRegularizeApprovers.IsApproved, Employees_1.EmployeeCode as ManagerCode, EmpAttRegularizeApprovers.LastModifiedDate, EmpAttRegularizeApprovers.Remarks FROM (((EmpAttRegularizeApprovers INNER JOIN Employees ON EmpAttRegularizeApprovers.EmployeeId = Employees.EmployeeId) INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId) INNER JOIN Employees AS Employees_1 ON EmpAttRegularizeApprovers.ManagerId = Employees_1.EmployeeId";
            }
            DataTable dtbl = new DataTable();
            eTime_FillDataTable(strSQL, "",dtbl,"");
            return dtbl;

        }
        /// <summary>
        /// Lists leave entries still in 'Applied' status for a comma-separated list of employee
        /// ids, adding each employee's code and name.
        /// </summary>
        public DataTable GetEmployeeAppliedLeave(string EmployeeIds,string AccountName="")
        {
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                // A trailing comma would leave an empty item in the IN list, so a 0 is appended.
                // For example, "3,5," becomes "3,5,0".
                if (EmployeeIds.EndsWith(","))
                {
                    EmployeeIds = EmployeeIds + "0";
                }
            }
            
            DataTable dtblAppliedLeave = new DataTable();
            string strSQL = "Select EmployeeLeaveEntries.*,EmployeeCode,EmployeeName from EmployeeLeaveEntries INNER JOIN Employees ON EmployeeLeaveEntries.EmployeeId = Employees.EmployeeId where Employees.EmployeeId in ("+EmployeeIds+ ") and LeaveApplicationStatus='Applied'";
            eTime_FillDataTable(strSQL, "", dtblAppliedLeave,AccountName);
            return dtblAppliedLeave;
        }

        /// <summary>
        /// Same listing as GetEmployeeAppliedLeave, limited to LeaveDate between the two dates,
        /// with the leave type code added and the newest first.
        /// </summary>
        public DataTable GetEmployeeAppliedLeaveBwFromToDate(string EmployeeIds, string FromDate, string ToDate, string AccountName = "")
        {
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                if (EmployeeIds.EndsWith(","))
                {
                    EmployeeIds = EmployeeIds + "0";
                }
            }

            DataTable dtblAppliedLeave = new DataTable();
            string strSQL = "";
            // An empty or blank id list drops the employee filter, so applied leave for all
            // employees in the range is returned.
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                strSQL = "SELECT EmployeeLeaveEntries.*, Employees.EmployeeCode, Employees.EmployeeName, LeaveTypes.LeaveTypeCode FROM (EmployeeLeaveEntries INNER JOIN Employees ON EmployeeLeaveEntries.EmployeeId = Employees.EmployeeId) INNER JOIN LeaveTypes ON EmployeeLeaveEntries.LeaveTypeId = LeaveTypes.LeaveTypeId where Employees.EmployeeId in (" + EmployeeIds + ") and LeaveApplicationStatus='Applied' and LeaveDate between #" + FromDate + "# and #" + ToDate + "# order by LeaveDate desc";
            }
            else
            {
                strSQL = "SELECT EmployeeLeaveEntries.*, Employees.EmployeeCode, Employees.EmployeeName, LeaveTypes.LeaveTypeCode FROM (EmployeeLeaveEntries INNER JOIN Employees ON EmployeeLeaveEntries.EmployeeId = Employees.EmployeeId) INNER JOIN LeaveTypes ON EmployeeLeaveEntries.LeaveTypeId = LeaveTypes.LeaveTypeId where  LeaveApplicationStatus='Applied' and LeaveDate between #" + FromDate + "# and #" + ToDate + "# order by LeaveDate desc";
            }

            eTime_FillDataTable(strSQL, "", dtblAppliedLeave, AccountName);
            return dtblAppliedLeave;
        }

        /// <summary>
        /// WriteLog
        /// </summary>
        /// <param name="strMessage"></param>
        private void WriteLog(string strMessage)
        {
            // The log setting is read again on every call, so switching it takes effect without a
            // restart. Messages are prefixed with the current time in braces.
            SettingsDAL objSettings = new SettingsDAL();
            if (objSettings.GetShowLogs())
                log.Info("{" + DateTime.Now.ToString() + "}" + strMessage);
        }
        /// <summary>
        /// Reports whether any other leave entry of the employee overlaps the range
        /// LeaveDate..ToDate, ends included. The four checks together cover every overlap. The
        /// entry with EmployeeLeaveEntryId is excluded so that an entry is not matched against
        /// itself.
        /// </summary>
        public bool IsLeaveExistsBetweenFromDateToDate(string EmployeeLeaveEntryId, string EmployeeId, string LeaveDate, string ToDate)
        {
            //Condition 1
            string strSQL = "select 1 from EmployeeLeaveEntries where LeaveDate>=#" + LeaveDate + "# and ToDate<=#" + ToDate + "# and EmployeeId=" + EmployeeId+" and EmployeeLeaveEntryId<>"+EmployeeLeaveEntryId;
            // Condition 1 matches an existing entry lying wholly inside the new range. For a new
            // range from day 10 to day 15, an entry from day 11 to day 13 is caught here.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }

            //Condition 2
            strSQL = "select 1 from EmployeeLeaveEntries where ToDate>=#" + LeaveDate + "# and LeaveDate<=#" + LeaveDate + "# and ToDate<=#" + ToDate + "# and EmployeeId=" + EmployeeId + " and EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId;
            // Condition 2 matches an entry that starts on or before the new start and ends inside
            // the range. For the range day 10 to 15, an entry from day 8 to day 12 is caught here.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }

            //Condition 3
            strSQL = "select 1 from EmployeeLeaveEntries where LeaveDate>=#" + LeaveDate + "# and LeaveDate<=#" + ToDate + "# and EmployeeId=" + EmployeeId + " and EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId;
            // Condition 3 matches an entry that starts inside the range, wherever it ends. For the
            // range day 10 to 15, an entry from day 12 to day 20 is caught here.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }

            //Condition 4
            strSQL = "select 1 from EmployeeLeaveEntries where LeaveDate<=#" + LeaveDate + "# and ToDate>=#" + ToDate + "# and EmployeeId=" + EmployeeId + " and EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId;
            // Condition 4 matches an entry that covers the whole range. For the range day 10 to
            // 15, an entry from day 5 to day 25 is caught here.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }
            // Reached only when none of the four queries returned a row.
            return false;
        }

        public bool IsLeaveExistsBetweenFromDateToDateEdit(string EmployeeLeaveEntryId, string EmployeeId, string LeaveDate, string ToDate)
        {
            //Condition 1
            string strSQL = "select 1 from EmployeeLeaveEntries where EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId + " and LeaveDate>=#" + LeaveDate + "# and ToDate<=#" + ToDate + "# and EmployeeId=" + EmployeeId;
            // Same four overlap checks as IsLeaveExistsBetweenFromDateToDate, with the
            // self-exclusion placed first in each query. Condition 1 catches an entry wholly
            // inside the range.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }

            //Condition 2
            strSQL = "select 1 from EmployeeLeaveEntries where EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId + " and ToDate>=#" + LeaveDate + "# and LeaveDate<=#" + LeaveDate + "# and ToDate<=#" + ToDate + "# and EmployeeId=" + EmployeeId;
            // Condition 2 catches an entry that starts on or before the range start and ends
            // inside the range.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }

            //Condition 3
            strSQL = "select 1 from EmployeeLeaveEntries where EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId + " and LeaveDate>=#" + LeaveDate + "# and LeaveDate<=#" + ToDate + "# and EmployeeId=" + EmployeeId;
            // Condition 3 catches an entry that starts inside the range.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }

            //Condition 4
            strSQL = "select 1 from EmployeeLeaveEntries where EmployeeLeaveEntryId<>" + EmployeeLeaveEntryId + " and LeaveDate<=#" + LeaveDate + "# and ToDate>=#" + ToDate + "# and EmployeeId=" + EmployeeId;
            // Condition 4 catches an entry that spans the whole range.
            if (eTime_ExecuteScalarInt(strSQL, "") == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the entry id by employee and exact start and end dates, and returns it as text.
        /// </summary>
        public string GetEmployeeLeaveEntryIdByDateEmployeeId(string EmployeeId, string LeaveDate, string ToDate)
        {
            string strEmployeeLeaveEntryId = "0";
            // Any exception is swallowed, so a failed query also yields "0", the same as no match.
            try
            {
                string strSQL = "SELECT EmployeeLeaveEntryId FROM EmployeeLeaveEntries where EmployeeId=" + EmployeeId + " and LeaveDate=#" + LeaveDate + "# and ToDate= #" + ToDate + "#";
                strEmployeeLeaveEntryId = eTime_ExecuteScalarInt(strSQL, "").ToString();
            }
            catch (Exception){}

            return strEmployeeLeaveEntryId;
        }
        /// <summary>
        /// Like GetEmployeeLeaveEntryIdByDateEmployeeId, but also keyed on leave type.
        /// </summary>
        public string GetEmployeeLeaveEntryIdByDateEmployeeIdLeaveTypeId(string EmployeeId, string LeaveDate, string ToDate,string LeaveTypeId)
        {
            string strEmployeeLeaveEntryId = "0";
            try
            {
                string strSQL = "SELECT EmployeeLeaveEntryId FROM EmployeeLeaveEntries where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveDate=#" + LeaveDate + "# and ToDate= #" + ToDate + "#";
                // This uses the untyped scalar call. If either the call or ToString throws, the
                // catch keeps the result at "0".
                strEmployeeLeaveEntryId = eTime_ExecuteScalar(strSQL, "").ToString();
            }
            catch (Exception) { }

            return strEmployeeLeaveEntryId;
        }

        /// <summary>
        /// Returns the AppliedDate of the matching entry as "yyyy-MM-dd". If the query or the
        /// conversion throws, the default "1900-01-01" is returned instead.
        /// </summary>
        public string GetAppliedDateByDateEmployeeIdLeaveTypeId(string EmployeeId, string LeaveDate, string ToDate, string LeaveTypeId)
        {
            string dtAppliedDate = "1900-01-01";
            try
            {
                string strSQL = "SELECT AppliedDate FROM EmployeeLeaveEntries where LeaveTypeId=" + LeaveTypeId + " and EmployeeId=" + EmployeeId + " and LeaveDate=#" + LeaveDate + "# and ToDate= #" + ToDate + "#";
                dtAppliedDate = eTime_ExecuteScalarDateTime(strSQL, "").ToString("yyyy-MM-dd");
            }
            catch (Exception) { }

            return dtAppliedDate;
        }

        /// <summary>
        /// Reads BetweenDaysCount for the entry with the given dates, employee and leave type.
        /// </summary>
        public double GetBetweenDaysCount(string EmployeeId, string LeaveDate, string ToDate, string LeaveTypeId)
        {
            string strSQL = "";
            // Oracle has no TOP clause, so that branch selects without a row limit. The other
            // branch keeps only the first matching row.
            if (DatabaseType == "Oracle")
            {
                strSQL = "Select BetweenDaysCount from EmployeeLeaveEntries where LeaveDate=#" + LeaveDate + "# and ToDate=#" + ToDate + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
            }
            else
            {
                strSQL = "Select top 1 BetweenDaysCount from EmployeeLeaveEntries where LeaveDate=#" + LeaveDate + "# and ToDate=#" + ToDate + "# and EmployeeId=" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId;
            }
            return Convert.ToDouble(eTime_ExecuteScalarDouble(strSQL, ""));
        }



        /// <summary>
        /// Moves comp-off requests from one leave date to another and sets their taken and applied
        /// flags. Requests are matched by their current LeaveTakenOn.
        /// </summary>
        public void UpdateEmployeeCompOffRequestEntries(string LeaveTakenOn, string UpdatedLeaveTakenOn, int IsLeaveTaken, int IsApplied, string EmployeeId)
        {
            AttMonthDAL objAttMonthDAL = new AttMonthDAL();
            // The lock test uses the original date, so nothing changes once attendance for that
            // day is locked.
            if (objAttMonthDAL.IsAttendanceLocked(LeaveTakenOn, LeaveTakenOn, EmployeeId))
                return;
            string strSQL = "Update EmployeeCompOffRequest set IsLeaveTaken=" + IsLeaveTaken + ", IsApplied=" + IsApplied.ToString() + ",LeaveTakenOn=#" + UpdatedLeaveTakenOn + "# where EmployeeId=" + EmployeeId + " and LeaveTakenOn=#" + LeaveTakenOn + "#";
            eTime_ExecuteNonQuery(strSQL, "");
        }

        /// <summary>
        /// Variant that matches requests by their WOP_HPDate instead of by the current leave date.
        /// </summary>
        public void UpdateEmployeeCompOffRequestEntriesWithHOP(string WOP_HPDate, string UpdatedLeaveTakenOn, int IsLeaveTaken, int IsApplied, string EmployeeId)
        {
            AttMonthDAL objAttMonthDAL = new AttMonthDAL();
            // Here the lock test is made on the new leave date, not on WOP_HPDate.
            if (objAttMonthDAL.IsAttendanceLocked(UpdatedLeaveTakenOn, UpdatedLeaveTakenOn, EmployeeId))
                return;
            string strSQL = "Update EmployeeCompOffRequest set IsLeaveTaken=" + IsLeaveTaken + ", IsApplied=" + IsApplied.ToString() + ",LeaveTakenOn=#" + UpdatedLeaveTakenOn + "# where EmployeeId=" + EmployeeId + " and WOP_HPDate=#" + WOP_HPDate + "#";
            eTime_ExecuteNonQuery(strSQL, "");
        }

        /// <summary>
        /// Puts the comp-off requests taken on LeaveTakenOn back to not taken and not applied. No
        /// attendance-lock check is made here.
        /// </summary>
        public void UpdateDeclineEmployeeCompOffRequestEntries(string LeaveTakenOn,string EmployeeId)
        {            
            // '1900-01-01' is the same placeholder date that
            // GetAppliedDateByDateEmployeeIdLeaveTypeId returns when it has no value.
            string strSQL = "Update EmployeeCompOffRequest set IsLeaveTaken=0, IsApplied=0,LeaveTakenOn='1900-01-01' where EmployeeId=" + EmployeeId + " and LeaveTakenOn=#" + LeaveTakenOn + "#";
            eTime_ExecuteNonQuery(strSQL, "");
        }

        /// <summary>
        /// Credits earned leave to each listed employee, based on present days from the start of
        /// one locked payroll month to the end of another. Early checks return a single message.
        /// After that, it returns one line per employee below MinPresentDay, and an empty string
        /// when every employee was credited.
        /// </summary>
        public string CreditEarnedLeaveBalance(List<string> EmployeeIds, string PayrollMonthId, string PayrollToMonthId, double CreditPerDay, string Remarks, double MinPresentDay, double MaxPresentDay, double MaxLeaveToBeCredited)
        {
            StringBuilder strErrorMsg = new StringBuilder();
            SettingsDAL objSettings = new SettingsDAL();
            // A stored value of 0 falls back to 1. The value is the day of the month used for the
            // credit cycle below.
            int LeaveCreditDay = objSettings.GetSettingsScalerInt("MasterSettings", "LeaveCreditDay", "");
            if (LeaveCreditDay == 0)
                LeaveCreditDay = 1;
            // Only the first leave type flagged IsEarnedLeave is credited, even if several types
            // carry the flag.
            string strSQL = "SELECT TOP 1 LeaveTypeId FROM LeaveTypes WHERE IsEarnedLeave=1";
            string strLeaveTypeId = eTime_ExecuteScalarStr(strSQL, "");
            if (string.IsNullOrWhiteSpace(strLeaveTypeId))
            {
                return "There is no leave marked as Earned Leave";
            }
            string strPayrollMonth = "";
            string dtFromDate = "";
            string dtToDate = "";
            // Both payroll months must have IsAttendanceLocked=1, otherwise the method stops with
            // a message before anything is written.
            strSQL = "SELECT * FROM PRoll_Month WHERE PayrollMonthId=" + PayrollMonthId + " AND IsAttendanceLocked=1";
            DataTable dtbl = eTime_ReturnDataTable(strSQL, "");
            if (dtbl.Rows.Count == 0)
            {
                return "Payroll Month is no locked";
            }
            if (dtbl.Rows.Count > 0)
            {
                DataRow dr = dtbl.Rows[0];
                // DBNull is turned into a single space, which string.IsNullOrWhiteSpace then
                // treats as blank in the check that follows.
                strPayrollMonth = dr["PayrollMonth"] == DBNull.Value ? " " : dr["PayrollMonth"].ToString();
                dtFromDate = dr["PayrollBeginDate"] == DBNull.Value ? " " : dr["PayrollBeginDate"].ToString();
                dtToDate = dr["PayrollEndDate"] == DBNull.Value ? " " : dr["PayrollEndDate"].ToString();
            }

            dtbl.Dispose();

            if(string.IsNullOrWhiteSpace(dtFromDate) || string.IsNullOrWhiteSpace(dtToDate))
            {
                return "PayrollBeginDate or PayrollEndDate Should not be blank";
            }
            string strPayrollToMonth = "";
            string dtPayrollToMonthBeginDate = "";
            string dtPayrollToMonthEndDate = "";
            // The end month goes through the same lookup and lock check as the start month.
            strSQL = "SELECT * FROM PRoll_Month WHERE PayrollMonthId=" + PayrollToMonthId + " AND IsAttendanceLocked=1";
            DataTable dtbl1 = eTime_ReturnDataTable(strSQL, "");
            if (dtbl1.Rows.Count == 0)
            {
                return "Payroll Month is no locked";
            }
            if (dtbl1.Rows.Count > 0)
            {
                DataRow dr = dtbl1.Rows[0];
                strPayrollToMonth = dr["PayrollMonth"] == DBNull.Value ? " " : dr["PayrollMonth"].ToString();
                dtPayrollToMonthBeginDate = dr["PayrollBeginDate"] == DBNull.Value ? " " : dr["PayrollBeginDate"].ToString();
                // The end date is formatted as yyyy-MM-dd because it is placed directly into the
                // attendance queries below.
                dtPayrollToMonthEndDate= dr["PayrollEndDate"] == DBNull.Value ? " " : Convert.ToDateTime(dr["PayrollEndDate"]).ToString("yyyy-MM-dd");
            }

            dtbl1.Dispose();

            if (string.IsNullOrWhiteSpace(dtPayrollToMonthBeginDate) || string.IsNullOrWhiteSpace(dtPayrollToMonthEndDate))
            {
                return "PayrollToMonthBeginDate or PayrollToMonthEndDate Should not be blank";
            }

            // This single table name is used only when IsSingleAttTable is set. Otherwise it is
            // rebuilt for each month inside the loop.
            string strAttendanceLogs = "AttendanceLogs";
            bool blnSingleTable = objSettings.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
            // Each employee is handled on their own. An employee below the minimum only adds a
            // message and does not stop the others.
            foreach (string EmployeeId in EmployeeIds)
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                string EmployeeCode = objEmployeeDAL.GetEmployeeCodeWithNameByEmployeeId(EmployeeId);
                double CreditedLeave = 0;
                double TotalPresentCount = 0;
                
                DateTime dtpFromDate = Convert.ToDateTime(dtFromDate);
                DateTime dtToDaTE = Convert.ToDateTime(dtToDate);
                // Both loop bounds are moved to the first day of their month, so that each month
                // from the start month to the end month, inclusive, is visited once.
                DateTime dtpFromDate1 = Convert.ToDateTime(Convert.ToDateTime(dtFromDate).ToString("yyyy-MM") + "-01");
                DateTime dtpToDate1 = Convert.ToDateTime(Convert.ToDateTime(dtPayrollToMonthEndDate).ToString("yyyy-MM") + "-01");

                if (!blnSingleTable)
                {
                    
                    // With per-month tables, each visited month contributes its own table's
                    // present days within the full date range.
                    while (dtpFromDate1 <= dtpToDate1)
                    {
                        strAttendanceLogs = "AttendanceLogs_" + dtpFromDate1.ToString("M_yyyy");
                        // The table name uses the month without a leading zero, so month 3 gives
                        // "AttendanceLogs_3_" followed by the four-digit year.
                        strSQL = "SELECT SUM(Present) FROM " + strAttendanceLogs + " WHERE EmployeeId=" + EmployeeId + " AND AttendanceDate Between #" + dtpFromDate.ToString("yyyy-MM-dd") + "# and #" + dtPayrollToMonthEndDate + "#";
                        TotalPresentCount += eTime_ExecuteScalarDouble(strSQL, "");
                        dtpFromDate1 = dtpFromDate1.AddMonths(1);
                    }

                }
                else
                {
                    // With a single table, one query covers the whole range.
                    strSQL = "SELECT SUM(Present) FROM " + strAttendanceLogs + " WHERE EmployeeId=" + EmployeeId + " AND AttendanceDate Between #" + dtpFromDate.ToString("yyyy-MM-dd") + "# and #" + dtPayrollToMonthEndDate + "#";
                    TotalPresentCount = eTime_ExecuteScalarDouble(strSQL, "");

                }
                // MaxPresentDay caps the day count only when it is above 0, so a value of 0 means
                // no cap.
                if (TotalPresentCount > MaxPresentDay && MaxPresentDay > 0)
                {
                    TotalPresentCount = MaxPresentDay;
                }
                // The minimum is checked after capping, against the possibly reduced count.
                if (TotalPresentCount >= MinPresentDay)
                {
                    // Example: 22 present days with MaxPresentDay 20 are capped to 20. At 0.05 per
                    // day this gives a credit of 1.0, which is then capped by MaxLeaveToBeCredited
                    // only if that value is above 0 and lower than the credit.
                    CreditedLeave = TotalPresentCount * CreditPerDay;
                    if (CreditedLeave > MaxLeaveToBeCredited && MaxLeaveToBeCredited > 0)
                    {
                        CreditedLeave = MaxLeaveToBeCredited;
                    }
                    string strProcessBy = "";

                    // Writes an audit row with the day count, rate, months, limits and remarks.
                    // UpdatedBy is stored empty.
                    strSQL = "Insert into  CreditEarnedLeaveHistory(EmployeeId,TotalPresentDays,LeaveCreditPerPresentDay,PayrollToMonth,PayrollMonth,Remarks,UpdatedOn,UpdatedBy,MinPresentDay,MaxPresentDay,MaxLeaveToBeCredited) values('"+ EmployeeId + "','"+TotalPresentCount.ToString()+"','"+CreditPerDay.ToString()+"','"+Convert.ToDateTime(strPayrollToMonth).ToString("yyyy-MM-dd")+"','"+Convert.ToDateTime(strPayrollMonth).ToString("yyyy-MM-dd") + "','" + (Remarks ?? "").Replace("'", "''")+"','"+DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")+"','"+strProcessBy+"',"+MinPresentDay.ToString()+","+MaxPresentDay.ToString()+","+MaxLeaveToBeCredited.ToString()+")";
                    eTime_ExecuteNonQuery(strSQL, "");
                    
                    // The credit cycle normally falls in the end month's month.
                    DateTime dtCycleMonth = Convert.ToDateTime(strPayrollToMonth);
                    // When the end month is more than ten months after the start month, as for a
                    // span from the first month of a year to the twelfth, the cycle moves one
                    // month later.
                    if(Convert.ToDateTime(strPayrollMonth).AddMonths(10)< Convert.ToDateTime(strPayrollToMonth))
                    {
                        dtCycleMonth = dtCycleMonth.AddMonths(1);
                    }
                    // The cycle day is LeaveCreditDay, capped to the month's length. For example,
                    // a setting of 31 in a 30-day month gives day 30, and the day is written
                    // without a leading zero.
                    string CreditedCycle = dtCycleMonth.ToString("yyyy-MM") + "-" + Math.Min(LeaveCreditDay, DateTime.DaysInMonth(dtCycleMonth.Year, dtCycleMonth.Month)).ToString();
                    strSQL = "SELECT OveEmpLeavesBalanceId FROM OveEmpLeavesBalance WHERE EmployeeId=" + EmployeeId + " AND LeaveTypeId=" + strLeaveTypeId + " AND CreditedCycle=#" + CreditedCycle + "#";
                    int OveEmpLeavesBalanceId = eTime_ExecuteScalarInt(strSQL, "");
                    // Any existing override row for this cycle is reset to 0 before the new credit
                    // is applied.
                    strSQL = "Update OveEmpLeavesBalance set LeaveBalance=0 WHERE OveEmpLeavesBalanceId=" + OveEmpLeavesBalanceId.ToString();
                    eTime_ExecuteNonQuery(strSQL, "");
                    objLoggingManagement.InserLog(" CreditEarnedLeaveBalance for EmployeeId" + EmployeeId + " and LeaveTypeId=" + strLeaveTypeId + " and LeaveBalance -" + CreditedLeave.ToString(), EmployeeId,"0");
                    // The actual balance update, including the yearly-balance adjustment and the
                    // credit history, is done by overrideEmployeeLeaveBalance, which looks up the
                    // override id again itself.
                    overrideEmployeeLeaveBalance(OveEmpLeavesBalanceId.ToString(), CreditedLeave.ToString(), CreditedCycle, EmployeeId, strLeaveTypeId, Remarks);
                }
                else
                {
                    // The message names the employee by the code-with-name lookup made at the
                    // start of this iteration.
                    strErrorMsg.AppendLine("Employee TotalPresentCount-" + TotalPresentCount.ToString() + " and MinPresentDay-" + MinPresentDay.ToString() + " is lesser for EmployeeCode-" + EmployeeCode);
                }

            }
            // Trimming removes the final line break, so a run with no shortfalls returns an empty
            // string.
            return strErrorMsg.ToString().Trim();
        }

        /// <summary>
        /// Adds or updates one auto-granted comp-off row from an imported record that identifies
        /// the employee by code. The caller's Hashtable is changed in place.
        /// </summary>
        public void ImportAutoGrantComOff(Hashtable objHashtable)
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string EmployeeId = objEmployeeDAL.GetEmployeeIdByEmployeeCode(objHashtable["EmployeeCode"].ToString());
            // Employee codes that do not resolve to an id above 0 are skipped without an error. A
            // non-numeric id would make the conversion throw.
            if (Convert.ToInt32(EmployeeId) > 0)
            {
                objHashtable["EmployeeId"] = EmployeeId;
                // The code is swapped for the resolved id so that the generated column list holds
                // EmployeeId and no EmployeeCode.
                objHashtable.Remove("EmployeeCode");
                string strSQL = "SELECT EmployeeCompOffAutoGrantId FROM EmployeeCompOffAutoGrant WHERE CompOffGrantDate=#" + objHashtable["CompOffGrantDate"].ToString() + "# and EmployeeId=" + EmployeeId;
                int EmployeeCompOffAutoGrantId = eTime_ExecuteScalarInt(strSQL, "");
                // An existing grant with the same date and employee is updated; otherwise a new
                // row is inserted.
                if (EmployeeCompOffAutoGrantId > 0)
                {
                    strSQL = generateUpdateCommand("EmployeeCompOffAutoGrant", objHashtable, "EmployeeCompOffAutoGrantId=" + EmployeeCompOffAutoGrantId);
                    eTime_ExecuteNonQuery(strSQL, "");
                }
                else
                {
                    strSQL = generateInsertCommand("EmployeeCompOffAutoGrant", objHashtable);
                    eTime_ExecuteNonQuery(strSQL, "");
                }
                
            }
            // A log entry is written even when the employee code was not resolved and nothing was
            // stored.
            objLoggingManagement.InserLog(" ImportAutoGrantComOff for EmployeeId" + EmployeeId + " and CompOffGrantDate=" + objHashtable["CompOffGrantDate"].ToString(), EmployeeId, "0");
        }
    }
}

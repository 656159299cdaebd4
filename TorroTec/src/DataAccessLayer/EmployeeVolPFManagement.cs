/*
 * Creates, edits, reads and soft-deletes rows of PRoll_EmployeesVolPF, each holding a
 * percent-or-amount setting for one employee from an EffectiveFrom date. Every method except
 * udf_IsAnyMonthIsLocked opens the inherited connection first and closes it in a finally block.
 * SQL is built as text and run through the inherited SmartOfficePayroll_* helpers. Add and Update
 * first check the employee's joining date, then write, then log through the shared
 * AuditLogManagement, with Update and Delete passing a snapshot taken before the change. Deletion
 * is refused while any payroll month from the record's EffectiveFrom onward is attendance-locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TorroTec.Models;
namespace TorroTec.DataAccessLayer
{
    public class EmployeeVolPFManagement : DatabaseGlobal
    {
        //--------------------------for Employee  VolPF---------------------      
        AuditLogManagement objAuditLogManagement = new AuditLogManagement();
        /// <summary>
        /// Inserts one row per id in the comma-separated EmployeeIds, all with the same
        /// EffectiveFrom, flag, percent and amount. The argument's EmployeeId is not read. The loop
        /// stops at the first id that fails parsing or the joining check, so ids after it are not
        /// inserted.
        /// </summary>
        public void AddEmployeesVolPF(EmployeesVolPF objEmployeesVolPF)
        {
            try
            {
                OpenConnection();

                foreach (var EmployeeId in objEmployeesVolPF.EmployeeIds.Split(','))
                {
                    // Blank pieces are skipped, so "4,,7," inserts rows for 4 and 7 only; a
                    // non-numeric piece makes Convert.ToInt32 throw.
                    if (!string.IsNullOrWhiteSpace(EmployeeId))
                    {
                        int iEmployeeId = Convert.ToInt32(EmployeeId);

                        string sql6 = "select top 1 DOJ from Employees where EmployeeId=" + iEmployeeId;
                        DateTime DoJ = SmartOfficePayroll_ExecuteScalarDateTime(sql6, "");
                        // Moves the joining date back to the 1st of its month by formatting
                        // year-month and appending -01; a join on the 17th becomes the 1st of that
                        // month at midnight.
                        DateTime DoJFirstOnlyThenActuaDoj = Convert.ToDateTime(Convert.ToDateTime(DoJ).ToString("yyyy-MM") + "-01");
                        string sql7 = "select top 1 DOR from Employees where EmployeeId=" + iEmployeeId;
                        DateTime DoR = SmartOfficePayroll_ExecuteScalarDateTime(sql7, "");
                        string sql10 = "select top 1 EmployeeCode from Employees where EmployeeId=" + iEmployeeId;
                        string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(sql10, "");

                        // Because the joining date was moved to the 1st, an EffectiveFrom on the
                        // 1st of the joining month passes, while one on the 1st of the month
                        // before throws.
                        if (DoJFirstOnlyThenActuaDoj > objEmployeesVolPF.EffectiveFrom)
                        {
                            throw new Exception("Employee Date of joining is later than EffectiveFrom Month. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                        }


                        // EffectiveTo is stored as the day of insertion, not taken from the
                        // argument. RecordStatus gets Convert.ToInt32(true), which is 1, the value
                        // the read methods filter on.
                        string sql = "INSERT INTO PRoll_EmployeesVolPF (EmployeeId, EffectiveFrom, EffectiveTo, IsPFVolPercent, PFVolPercent, PFVolAmount, RecordStatus) Values (" + iEmployeeId + ", '" + objEmployeesVolPF.EffectiveFrom.ToString("yyyy-MM-dd") + "', '" + DateTime.Now.ToString("yyyy-MM-dd") + "', '" + objEmployeesVolPF.IsPFVolPercent + "', '" + objEmployeesVolPF.PFVolPercent + "', '" + objEmployeesVolPF.PFVolAmount + "','" + Convert.ToInt32(true) + "' )";
                        SmartOfficePayroll_ExecuteNonQuery(sql, "");
                        // Previous state is null here because the row is new; one entry per
                        // inserted employee.
                        objAuditLogManagement.AddAuditLogEntry(objEmployeesVolPF, null, "", "", "", iEmployeeId);
                    }
                }
            }
            finally
            {
                CloseConnection();
            }

        }



        public void UpdateEmployeesVolPF(EmployeesVolPF objEmployeesVolPF)
        {
            try
            {
                OpenConnection();

                string sql2 = "select top 1 DOJ from Employees where EmployeeId=" + objEmployeesVolPF.EmployeeId.ToString();
                DateTime DoJ = SmartOfficePayroll_ExecuteScalarDateTime(sql2, "");
                string sql3 = "select top 1 DOR from Employees where EmployeeId=" + objEmployeesVolPF.EmployeeId.ToString();
                DateTime DoR = SmartOfficePayroll_ExecuteScalarDateTime(sql3, "");

                string sql20 = "select top 1 EmployeeCode from Employees where EmployeeId=" + objEmployeesVolPF.EmployeeId.ToString();
                string EmployeeCode = SmartOfficePayroll_ExecuteScalarString(sql20, "");

                // The raw joining date is compared here, so for someone who joined on the 17th an
                // EffectiveFrom on the 1st of that month throws, unlike in AddEmployeesVolPF.
                if (DoJ > objEmployeesVolPF.EffectiveFrom)
                {
                    throw new Exception("Employee Date of joining is later than EffectiveFrom Month. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                }
                // Read before the UPDATE so the audit entry gets the old values; after it, the new
                // ones would be recorded as old.
                EmployeesVolPF staleDetail = GetEmployeesVolPFDetails(objEmployeesVolPF.EmployeeVolPFId);
                string sql = "UPDATE PRoll_EmployeesVolPF SET EmployeeId = " + objEmployeesVolPF.EmployeeId + ", EffectiveFrom = '" + objEmployeesVolPF.EffectiveFrom.ToString("yyyy-MM-dd") + "', EffectiveTo = '" + objEmployeesVolPF.EffectiveTo.ToString("yyyy-MM-dd") + "', IsPFVolPercent = '" + objEmployeesVolPF.IsPFVolPercent + "', PFVolPercent = '" + objEmployeesVolPF.PFVolPercent + "', PFVolAmount = '" + objEmployeesVolPF.PFVolAmount + "' WHERE  EmployeeVolPFId = " + objEmployeesVolPF.EmployeeVolPFId + " ";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");
                objAuditLogManagement.AddAuditLogEntry(objEmployeesVolPF, staleDetail, "", "", "", Convert.ToInt32(objEmployeesVolPF.EmployeeId));
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns the active row for the id, or a new object with EmployeeVolPFId 0 when none
        /// matches, which includes a soft-deleted row.
        /// </summary>
        public EmployeesVolPF GetEmployeesVolPFDetails(int EmployeeVolPFId)
        {
            DataSet dsData = new DataSet();
            EmployeesVolPF objEmployeesVolPF = new EmployeesVolPF() { EmployeeVolPFId = 0 };
            try
            {
                OpenConnection();
                string sql = " SELECT * FROM PRoll_EmployeesVolPF WHERE  EmployeeVolPFId = " + EmployeeVolPFId + " and RecordStatus=1 ";
                SmartOfficePayroll_FillDataset(sql, "",dsData);
                CloseConnection();
                if (dsData.Tables[0].Rows.Count > 0)
                {
                    objEmployeesVolPF.EmployeeVolPFId = Convert.ToInt32(dsData.Tables[0].Rows[0]["EmployeeVolPFId"]);
                    objEmployeesVolPF.EmployeeId = Convert.ToInt32(dsData.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeesVolPF.EffectiveFrom = Convert.ToDateTime(dsData.Tables[0].Rows[0]["EffectiveFrom"]);
                    objEmployeesVolPF.EffectiveTo = Convert.ToDateTime(dsData.Tables[0].Rows[0]["EffectiveTo"]);
                    objEmployeesVolPF.IsPFVolPercent = Convert.ToBoolean(dsData.Tables[0].Rows[0]["IsPFVolPercent"]);
                    objEmployeesVolPF.PFVolPercent = Convert.ToDouble(dsData.Tables[0].Rows[0]["PFVolPercent"]);
                    objEmployeesVolPF.PFVolAmount = Convert.ToDouble(dsData.Tables[0].Rows[0]["PFVolAmount"]);
                    objEmployeesVolPF.RecordStatus = Convert.ToInt16(dsData.Tables[0].Rows[0]["RecordStatus"]);
                }
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return objEmployeesVolPF;
        }

        public List<EmployeesVolPF> GetEmployeesVolPFs()
        {
            DataSet dsData = new DataSet();
            List<EmployeesVolPF> objEmployeesVolPF = new List<EmployeesVolPF>();
            try
            {
                OpenConnection();
                // Lists only records where both the VolPF row and the employee are active.
                string sql = "SELECT PRoll_EmployeesVolPF.*, Employees.EmployeeName, Employees.EmployeeCode,Employees.CompanyId FROM PRoll_EmployeesVolPF INNER JOIN Employees ON PRoll_EmployeesVolPF.EmployeeId = Employees.EmployeeId   where   PRoll_EmployeesVolPF.RecordStatus=1 and  Employees.RecordStatus=1  ";
                SmartOfficePayroll_FillDataset(sql, "",dsData);
                objEmployeesVolPF = CommonFunction.ConvertDataTable<EmployeesVolPF>(dsData.Tables[0]);
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return objEmployeesVolPF;
        }

        public System.Data.DataTable GetEmployeesVolPFsDataTable()
        {
            DataSet dsData = new DataSet();
            List<EmployeesVolPF> objEmployeesVolPF = new List<EmployeesVolPF>();
            try
            {
                OpenConnection();
                // Unlike GetEmployeesVolPFs, Employees.RecordStatus is not filtered, so records of
                // inactive employees appear.
                string sql = "SELECT PRoll_EmployeesVolPF.*, Employees.EmployeeName, Employees.EmployeeCode,Employees.CompanyId FROM PRoll_EmployeesVolPF INNER JOIN Employees ON PRoll_EmployeesVolPF.EmployeeId = Employees.EmployeeId   where   PRoll_EmployeesVolPF.RecordStatus=1  ";
                SmartOfficePayroll_FillDataset(sql, "",dsData);
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return dsData.Tables[0];
        }

        /// <summary>
        /// True when any PRoll_Month row on or after the given month has attendance locked. It does
        /// not open or close the connection; DeleteEmployeesVolPF calls it between its own
        /// OpenConnection and CloseConnection.
        /// </summary>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth)
        {
            bool blnIsAnyMonths = false;
            string strsql = "select COUNT(*) from PRoll_Month where PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";
            int intLockedMonthCount = SmartOfficePayroll_ExecuteScalarInt(strsql, "");
            if (intLockedMonthCount > 0)
            {
                blnIsAnyMonths = true;
            }
            return blnIsAnyMonths;
        }

        public void DeleteEmployeesVolPF(int EmployeeVolPFId)
        {
            try
            {
                OpenConnection();

                bool blnIsAnyMonths = false;
                string sql1 = "select EffectiveFrom from PRoll_EmployeesVolPF WHERE  EmployeeVolPFId=" + EmployeeVolPFId;
                DateTime dtEffectiveFrom = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(sql1, ""));
                // The check covers every month from EffectiveFrom forward, so a lock on a later
                // month blocks the delete even if the effective month is open.
                blnIsAnyMonths = udf_IsAnyMonthIsLocked(dtEffectiveFrom);
                if (blnIsAnyMonths)
                {
                    throw new Exception("payroll has been locked for this Month., 18, 0");
                }

                // Taken before the soft delete because GetEmployeesVolPFDetails only returns
                // RecordStatus 1 rows; afterwards it would return an empty object and the audit
                // entry would lose the EmployeeId.
                EmployeesVolPF staleDetail = GetEmployeesVolPFDetails(EmployeeVolPFId);
                // The row stays in the table but drops out of GetEmployeesVolPFDetails and both
                // list methods, which filter on RecordStatus=1.
                string sql = "update PRoll_EmployeesVolPF set RecordStatus=0 where EmployeeVolPFId=" + EmployeeVolPFId;
                SmartOfficePayroll_ExecuteNonQuery(sql, "");
                objAuditLogManagement.DeleteLogAuditLogEntry("EmployeesVolPF", "EmployeeVolPFId-" + EmployeeVolPFId, "", "", "", staleDetail.EmployeeId);
            }
            finally
            {
                CloseConnection();
            }
        }

    }
}

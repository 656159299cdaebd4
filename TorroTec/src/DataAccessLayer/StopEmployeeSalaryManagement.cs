/*
 * Puts employees' salaries on hold from a payroll month onward and lifts the hold again, keeping
 * three places in step: a PRoll_StopEmployeeSalary record, the employee's
 * FinalSettlementSalaryHoldFrom date, and the IsSalaryOnStop flag on PRoll_EmployeeNetEarnings
 * rows. Adding and deleting ask PRoll_MonthManagement for the payroll months already created from
 * the stop month onward and set or clear the flag in each. Deleting refuses to run while a month
 * from the stop month on is locked. The read methods return hold records joined to employee code
 * and name, either a single record or all records on or after a month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Web;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class StopEmployeeSalaryManagement : DatabaseGlobal
    {
        /// <summary>
        /// For each non-blank id in EmployeeIds, inserts a hold record stamped with the current
        /// time and modifier, flags the employee's net earnings in every created month from
        /// PayrollMonth onward, and sets the employee's hold date. The month list is fetched once
        /// before the loop and shared by all employees. Example: with three created months from the
        /// stop month on and ids "4,9", each employee gets one insert, three flag updates and one
        /// employee update.
        /// </summary>
        public void AddStopEmployeeSalary(StopEmployeeSalary objStopEmployeeSalary)
        {
            try
            {
                OpenConnection();
                PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                List < string > CreatedPayRollMonthList = objPRoll_MonthManagement.GetCreatedPayRollMonthListFromSpecificMonthOnwards(objStopEmployeeSalary.PayrollMonth.ToString("yyyy-MM-dd"));
                string[] EmployeeId = objStopEmployeeSalary.EmployeeIds.Split(',');

                foreach (string Id in EmployeeId)
                {
                    if (!string.IsNullOrWhiteSpace(Id))
                    {
                        string sql = "INSERT INTO PRoll_StopEmployeeSalary (EmployeeId, PayrollMonth, LastModifiedDate, LastModifiedBy) Values (" + SqlNumber(Id) + ", '" + objStopEmployeeSalary.PayrollMonth.ToString("yyyy-MM-dd") + "', '" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "', '" + EscapeSqlValue(objStopEmployeeSalary.LastModifiedBy) + "')";

                        SmartOfficePayroll_ExecuteNonQuery(sql);

                        foreach(string PayrollMonth in CreatedPayRollMonthList)
                        {
                            // Each month string from the list is placed between # delimiters
                            // exactly as returned, so it has to be in a form the database reads as
                            // a date.
                            string UpdateQuery= "update PRoll_EmployeeNetEarnings set IsSalaryOnStop='true' where EmployeeId=" + SqlNumber(Id) + " and PayrollMonth=#" + PayrollMonth + "#";

                            SmartOfficePayroll_ExecuteNonQuery(UpdateQuery);
                        }

                        
                       // Sets the hold start date that DeleteStopEmployeeSalary later clears back
                       // to null.
                       string sqlupdateemployee = "update Employees set FinalSettlementSalaryHoldFrom=#" + objStopEmployeeSalary.PayrollMonth.ToString("yyyy-MM-dd") + "# where EmployeeId=" + SqlNumber(Id);

                        SmartOfficePayroll_ExecuteNonQuery(sqlupdateemployee);
                    }
                }




            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Rewrites one hold record by its id, then moves the employee's hold date to the new
        /// month. Unlike adding, it sets IsSalaryOnStop only in the net earnings row of that one
        /// month, not in the months after it.
        /// </summary>
        public void UpdateStopEmployeeSalary(StopEmployeeSalary objStopEmployeeSalary)
        {
            try
            {
                OpenConnection();
                string sql = " UPDATE PRoll_StopEmployeeSalary SET " +
                             "   EmployeeId = '" + objStopEmployeeSalary.EmployeeId.ToString() + "', PayrollMonth = '" + objStopEmployeeSalary.PayrollMonth.ToString("yyyy-MM-dd") + "', LastModifiedDate = '" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "', LastModifiedBy = '" + EscapeSqlValue(objStopEmployeeSalary.LastModifiedBy) + "' " +
                             "WHERE " +
                             " StopEmployeeSalaryId = '" + objStopEmployeeSalary.StopEmployeeSalaryId.ToString() + "' ";

                SmartOfficePayroll_ExecuteNonQuery(sql);

               string sqlupdateemployee = "update Employees set FinalSettlementSalaryHoldFrom='" + objStopEmployeeSalary.PayrollMonth.ToString("yyyy-MM-dd") + "' where EmployeeId='" + objStopEmployeeSalary.EmployeeId.ToString() + "'  ";

                SmartOfficePayroll_ExecuteNonQuery(sqlupdateemployee);

                string UpdateQuery = " update PRoll_EmployeeNetEarnings set IsSalaryOnStop=1 where EmployeeId='" + objStopEmployeeSalary.EmployeeId.ToString() + "' and PayrollMonth=#" + objStopEmployeeSalary.PayrollMonth.ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_ExecuteNonQuery(UpdateQuery);
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Loads one hold record with the employee's code and name; when no record matches, the
        /// returned object keeps StopEmployeeSalaryId 0. formattedPayrollMonth holds the month as
        /// the abbreviated month name and four-digit year of the current culture.
        /// </summary>
        public StopEmployeeSalary GetStopEmployeeSalaryDetails(int StopEmployeeSalaryId)
        {
            DataSet ds = new DataSet();
            StopEmployeeSalary objStopEmployeeSalary = new StopEmployeeSalary { StopEmployeeSalaryId = 0 };
            try
            {
                OpenConnection();
                string sql = " SELECT StopEmployeeSalaryId, PRoll_StopEmployeeSalary.EmployeeId, PayrollMonth," +
                             "LastModifiedDate, PRoll_StopEmployeeSalary.LastModifiedBy, EmployeeCode, EmployeeName" +
                            " FROM PRoll_StopEmployeeSalary INNER JOIN Employees ON PRoll_StopEmployeeSalary.EmployeeId = Employees.EmployeeId    WHERE StopEmployeeSalaryId = '" + StopEmployeeSalaryId.ToString() + "'";

                SmartOfficePayroll_FillDataset(sql, "", ds);
                CloseConnection();
                if (ds.Tables[0].Rows.Count > 0)
                {
                objStopEmployeeSalary.StopEmployeeSalaryId = Convert.ToInt16(ds.Tables[0].Rows[0]["StopEmployeeSalaryId"]);
                objStopEmployeeSalary.EmployeeId = Convert.ToInt32(ds.Tables[0].Rows[0]["EmployeeId"]);
                    objStopEmployeeSalary.EmployeeCode = Convert.ToString(ds.Tables[0].Rows[0]["EmployeeCode"]);
                    objStopEmployeeSalary.EmployeeName = Convert.ToString(ds.Tables[0].Rows[0]["EmployeeName"]);
                    objStopEmployeeSalary.PayrollMonth = Convert.ToDateTime(ds.Tables[0].Rows[0]["PayrollMonth"]);
                    objStopEmployeeSalary.formattedPayrollMonth = Convert.ToDateTime(ds.Tables[0].Rows[0]["PayrollMonth"]).ToString("MMM-yyyy");
                    objStopEmployeeSalary.LastModifiedDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["LastModifiedDate"]);
                    objStopEmployeeSalary.LastModifiedBy = Convert.ToString(ds.Tables[0].Rows[0]["LastModifiedBy"]);
                }
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objStopEmployeeSalary;
        }

        /// <summary>
        /// Returns hold records whose PayrollMonth is on or after the given month, mapped by
        /// CommonFunction.ConvertDataTable; this query also selects CompanyId, which the DataTable
        /// variant leaves out.
        /// </summary>
        public List<StopEmployeeSalary> GetStopEmployeeSalarys(DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            List<StopEmployeeSalary> objStopEmployeeSalarys = new List<StopEmployeeSalary>();
            try
            {
                OpenConnection();
                string sql = "  SELECT StopEmployeeSalaryId, PRoll_StopEmployeeSalary.EmployeeId, PayrollMonth,LastModifiedDate, PRoll_StopEmployeeSalary.LastModifiedBy, EmployeeCode, EmployeeName,CompanyId "+
                             "  FROM PRoll_StopEmployeeSalary INNER JOIN Employees ON PRoll_StopEmployeeSalary.EmployeeId = Employees.EmployeeId    WHERE PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "#";

                SmartOfficePayroll_FillDataset(sql, "", ds);
                objStopEmployeeSalarys = CommonFunction.ConvertDataTable<StopEmployeeSalary>(ds.Tables[0]);
            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return objStopEmployeeSalarys;
        }


        /// <summary>
        /// Same filter as GetStopEmployeeSalarys, returned as a DataTable without the CompanyId
        /// column.
        /// </summary>
        public DataTable GetStopEmployeeSalarysDataTable(DateTime PayrollMonth)
        {
            DataSet ds = new DataSet();
            List<StopEmployeeSalary> objStopEmployeeSalarys = new List<StopEmployeeSalary>();
            try
            {
                OpenConnection();
                string sql = "  SELECT StopEmployeeSalaryId, PRoll_StopEmployeeSalary.EmployeeId, PayrollMonth,LastModifiedDate, PRoll_StopEmployeeSalary.LastModifiedBy, EmployeeCode, EmployeeName " +
                             "  FROM PRoll_StopEmployeeSalary INNER JOIN Employees ON PRoll_StopEmployeeSalary.EmployeeId = Employees.EmployeeId    WHERE PayrollMonth>= #"+ PayrollMonth.ToString("yyyy-MM-dd") +"#";

                SmartOfficePayroll_FillDataset(sql, "", ds);

            }
            finally
            {
                ds.Dispose();
                CloseConnection();
            }
            return ds.Tables[0];
        }

        /// <summary>
        /// True when at least one PRoll_Month row at or after the given month has attendance
        /// locked. It opens no connection of its own; DeleteStopEmployeeSalary calls it after
        /// OpenConnection.
        /// </summary>
        public bool udf_IsAnyMonthIsLocked(DateTime PayrollMonth)
        {
            bool IsMonthLocked= false;
            string sql = "select COUNT(*) from PRoll_Month where PayrollMonth>= #" + PayrollMonth.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked=true";
            int RecoveryMonthCount = SmartOfficePayroll_ExecuteScalarInt(sql);
            if (RecoveryMonthCount > 0)
            {
                IsMonthLocked = true;
            }
            return IsMonthLocked;
        }

        /// <summary>
        /// Lifts a hold in a fixed order: read the stop month, refuse when a month from it onward
        /// is locked, read the employee id, delete the record, clear the employee's hold date, and
        /// reset IsSalaryOnStop in each created month from the stop month on. Both lock checks
        /// throw before any write, so a locked month leaves everything unchanged.
        /// </summary>
        public void DeleteStopEmployeeSalary(int StopEmployeeSalaryId)
        {
            try
            {
                OpenConnection();
                bool IsMonthLocked = false;
                string sql = "select PayrollMonth from PRoll_StopEmployeeSalary WHERE  StopEmployeeSalaryId = " + StopEmployeeSalaryId.ToString();
                DateTime PayrollMonth = Convert.ToDateTime(SmartOfficePayroll_ExecuteScalar(sql));

                IsMonthLocked= udf_IsAnyMonthIsLocked(PayrollMonth);

                if(IsMonthLocked)
                {
                    throw new Exception("payroll has been locked from RecoverFrom Month., 18, 0");
                }

                PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();

                // A second lock check, whose criteria live in
                // PRoll_MonthManagement.IsAttendanceLockedFromFuture.
                IsMonthLocked = objPRoll_MonthManagement.IsAttendanceLockedFromFuture(PayrollMonth.ToString("yyyy-MM-dd"));
                if (IsMonthLocked)
                {
                    throw new Exception("All the Month from Stop Month should be unlocked., 18, 0");
                }

                // The employee id has to be read before the DELETE, because the record it comes
                // from is gone afterwards and the following updates need it.
                string sql1 = " select EmployeeId from PRoll_StopEmployeeSalary WHERE  StopEmployeeSalaryId = " + StopEmployeeSalaryId.ToString();
                int EmployeeId = SmartOfficePayroll_ExecuteScalarInt(sql1);

                string sql2 = " DELETE FROM   PRoll_StopEmployeeSalary WHERE  StopEmployeeSalaryId = " + StopEmployeeSalaryId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sql2);

                string sqlupdateemployee = "  update Employees set FinalSettlementSalaryHoldFrom=null where EmployeeId=" + EmployeeId.ToString();
                SmartOfficePayroll_ExecuteNonQuery(sqlupdateemployee);


                // The stop month read at the start drives this list, so flags are cleared from
                // that month onward.
                List<string> CreatedPayRollMonthList = objPRoll_MonthManagement.GetCreatedPayRollMonthListFromSpecificMonthOnwards(PayrollMonth.ToString("yyyy-MM-dd"));

                foreach (string PayrollMonth1 in CreatedPayRollMonthList)
                {
                    string UpdateQuery = "update PRoll_EmployeeNetEarnings set IsSalaryOnStop=0 where EmployeeId=" + EmployeeId.ToString() + " and PayrollMonth=#" + PayrollMonth1 + "#";

                    SmartOfficePayroll_ExecuteNonQuery(UpdateQuery);
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// A whole number that long.TryParse accepts is written as digits; anything else, blank
        /// included, becomes NULL.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }
    }
}

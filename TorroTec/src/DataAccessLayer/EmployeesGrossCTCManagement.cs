/*
 * Maintains EmployeesGrossCTC, a dated history of CTC and gross salary per employee, where the row
 * with the latest EffectiveFrom is the one GetEmployeesGrossCTCDetails returns. The three Add
 * methods share one guard, that EffectiveFrom may not precede the employee's SalaryCalculateFrom,
 * and then differ in what they clear before inserting. AddEmployeesGrossCTC and
 * AddEmployeesGrossCTCSalarySheet remove rows dated on or after the new date, while
 * AddEmployeesIncrement removes only a row on that exact date. UpdateEmployeesGrossCTC also
 * requires a payroll month from EffectiveFrom onward, none of them locked. Each method opens the
 * inherited connection and closes it in a finally block, and rows are deleted outright, with no
 * status filter anywhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TorroTec.Models;

namespace TorroTec.DataAccessLayer
{
    public class EmployeesGrossCTCManagement : DatabaseGlobal
    {
        //--------------------------for Employee  GrossCTCRegristor---------------------

        public void AddEmployeesGrossCTC(EmployeeGrossCTC objEmployeesGrossCTC)
        {
            try
            {
                OpenConnection();

                // Guard inputs for the employee. If the employee row is missing or its
                // SalaryCalculateFrom is null, MinValue stays and the check below can never throw.
                DateTime SalaryCalculateFrom = DateTime.MinValue;
                string EmployeeCode = "";
                string sql = "select SalaryCalculateFrom,EmployeeCode from Employees where EmployeeId=" + objEmployeesGrossCTC.EmployeeId;
                System.Data.DataTable dt = new System.Data.DataTable();
                SmartOfficePayroll_FillDataTable(sql, "",dt);
                if (dt.Rows.Count > 0)
                {
                    // A null SalaryCalculateFrom is skipped here, as Convert.ToDateTime on DBNull
                    // throws InvalidCastException.
                    if (dt.Rows[0]["SalaryCalculateFrom"] != DBNull.Value)
                        SalaryCalculateFrom = Convert.ToDateTime(dt.Rows[0]["SalaryCalculateFrom"]);

                    EmployeeCode = Convert.ToString(dt.Rows[0]["EmployeeCode"]);
                }
                // Throws when EffectiveFrom falls before SalaryCalculateFrom; an equal date
                // passes.
                if (objEmployeesGrossCTC.EffectiveFrom < SalaryCalculateFrom)
                {
                    throw new Exception("EffectiveFrom should be lesser than employee SalaryCalculateFrom. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                }
                // Clears this employee's rows dated on or after the new EffectiveFrom so the
                // inserted row becomes the latest. With rows in months 1, 4 and 7 and a new one in
                // month 4, the 4 and 7 rows go, month 1 stays and the new month-4 row is added.
                string sqldelete = "delete from EmployeesGrossCTC  where  EmployeeId=" + objEmployeesGrossCTC.EmployeeId + " and  EffectiveFrom>=#" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqldelete, "");
                // Writes the full column set, including the audit fields and the theoretical
                // amounts. LastModifiedBy has single quotes doubled so the text literal stays
                // intact, and a null becomes empty.
                string sql1 = "INSERT INTO EmployeesGrossCTC (EmployeeId, CTC, GrossSalary, EffectiveFrom,DerivableTotal,LastModifiedDate,LastModifiedBy,PfEmperTheoriticalamount,ESIEmperTheoriticalAmount,PfEmpeeTheoriticalamount,ESIEmpeeTheoriticalAmount,PTTheoriticalAmount) Values (" + objEmployeesGrossCTC.EmployeeId + ", '" + objEmployeesGrossCTC.CTC + "','" + objEmployeesGrossCTC.GrossSalary + "', '" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "'," + objEmployeesGrossCTC.DerivableTotal + ",'" + objEmployeesGrossCTC.LastModifiedDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + (objEmployeesGrossCTC.LastModifiedBy ?? "").Replace("'", "''") + "'," + objEmployeesGrossCTC.PfEmperTheoriticalamount + "," + objEmployeesGrossCTC.ESIEmperTheoriticalAmount + "," + objEmployeesGrossCTC.PfEmpeeTheoriticalamount + "," + objEmployeesGrossCTC.ESIEmpeeTheoriticalAmount + "," + objEmployeesGrossCTC.PTTheoriticalAmount + ")";
                SmartOfficePayroll_ExecuteNonQuery(sql1, "");
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Same guard and forward delete as AddEmployeesGrossCTC, but the insert sets only
        /// EmployeeId, CTC, GrossSalary and EffectiveFrom. DerivableTotal, the audit fields and the
        /// theoretical amounts are left to whatever the table gives unset columns.
        /// </summary>
        public void AddEmployeesGrossCTCSalarySheet(EmployeeGrossCTC objEmployeesGrossCTC)
        {
            try
            {
                OpenConnection();

                DateTime SalaryCalculateFrom = DateTime.MinValue;
                string EmployeeCode = "";
                string sql = "select SalaryCalculateFrom,EmployeeCode from Employees where EmployeeId=" + objEmployeesGrossCTC.EmployeeId;
                System.Data.DataTable dsEmp = new System.Data.DataTable();
                SmartOfficePayroll_FillDataTable(sql, "",dsEmp);
                if (dsEmp.Rows.Count > 0)
                {
                    // As in AddEmployeesGrossCTC, a null SalaryCalculateFrom is skipped and the
                    // MinValue fallback stays.
                    if (dsEmp.Rows[0]["SalaryCalculateFrom"] != DBNull.Value)
                        SalaryCalculateFrom = Convert.ToDateTime(dsEmp.Rows[0]["SalaryCalculateFrom"]);
                    EmployeeCode = Convert.ToString(dsEmp.Rows[0]["EmployeeCode"]);
                }
                if (objEmployeesGrossCTC.EffectiveFrom < SalaryCalculateFrom)
                {
                    throw new Exception("EffectiveFrom should be lesser than employee SalaryCalculateFrom. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                }

                string sqldelete = "delete from EmployeesGrossCTC where  EmployeeId=" + objEmployeesGrossCTC.EmployeeId + " and  EffectiveFrom>=#" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqldelete, "");
                string sql1 = "INSERT INTO EmployeesGrossCTC (EmployeeId, CTC, GrossSalary, EffectiveFrom) Values (" + objEmployeesGrossCTC.EmployeeId + ", '" + objEmployeesGrossCTC.CTC + "','" + objEmployeesGrossCTC.GrossSalary + "', '" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "' )";
                SmartOfficePayroll_ExecuteNonQuery(sql1, "");
            }
            finally
            {
                CloseConnection();
            }
        }



        /// <summary>
        /// Records an increment on one date behind the same SalaryCalculateFrom guard as the other
        /// Add methods.
        /// </summary>
        public void AddEmployeesIncrement(EmployeeGrossCTC objEmployeesGrossCTC)
        {
            try
            {
                OpenConnection();
                DateTime SalaryCalculateFrom = DateTime.MinValue;
                string EmployeeCode = "";
                string sql = "select SalaryCalculateFrom,EmployeeCode from Employees where EmployeeId=" + objEmployeesGrossCTC.EmployeeId;
                System.Data.DataTable dsEmp = new System.Data.DataTable();
                SmartOfficePayroll_FillDataTable(sql, "",dsEmp);
                if (dsEmp.Rows.Count > 0)
                {
                    if (dsEmp.Rows[0]["SalaryCalculateFrom"] != DBNull.Value)
                        SalaryCalculateFrom = Convert.ToDateTime(dsEmp.Rows[0]["SalaryCalculateFrom"]);
                    EmployeeCode = Convert.ToString(dsEmp.Rows[0]["EmployeeCode"]);
                }
                if (objEmployeesGrossCTC.EffectiveFrom < SalaryCalculateFrom)
                {
                    throw new Exception("EffectiveFrom should be lesser than employee SalaryCalculateFrom. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                }
                // Only a row on exactly the same EffectiveFrom is removed, so later rows survive.
                // With rows in months 1, 4 and 7 and an increment in month 4, only the old month-4
                // row is replaced and month 7 stays the latest.
                string sqldelete = "delete from EmployeesGrossCTC where  EmployeeId=" + objEmployeesGrossCTC.EmployeeId + " and  EffectiveFrom=#" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                SmartOfficePayroll_ExecuteNonQuery(sqldelete, "");
                string sql1 = "INSERT INTO EmployeesGrossCTC (EmployeeId, CTC, GrossSalary, EffectiveFrom) Values (" + objEmployeesGrossCTC.EmployeeId + ", '" + objEmployeesGrossCTC.CTC + "','" + objEmployeesGrossCTC.GrossSalary + "', '" + objEmployeesGrossCTC.EffectiveFrom + "' )";
                SmartOfficePayroll_ExecuteNonQuery(sql1, "");
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Edits one row by EmployeeCTCId. Checks run in order: any locked month from EffectiveFrom
        /// on, then whether any payroll month exists from that date, then the SalaryCalculateFrom
        /// guard. The first failure throws before anything is written.
        /// </summary>
        public void UpdateEmployeesGrossCTC(EmployeeGrossCTC objEmployeesGrossCTC)
        {
            try
            {
                OpenConnection();
                DateTime SalaryCalculateFrom = DateTime.MinValue;
                string EmployeeCode = "";
                string sql = "select SalaryCalculateFrom from Employees where EmployeeId=" + objEmployeesGrossCTC.EmployeeId;
                object objSalaryCalculateFrom = SmartOfficePayroll_ExecuteScalar(sql, "");
                // A null SalaryCalculateFrom leaves MinValue, which lets any EffectiveFrom through
                // the guard below.
                if (objSalaryCalculateFrom != DBNull.Value)
                    SalaryCalculateFrom = Convert.ToDateTime(objSalaryCalculateFrom);

                // The date is wrapped in # delimiters, the form this query text uses for date
                // literals; icount becomes 1 when a locked month is found at or after
                // EffectiveFrom.
                string sql1 = "select 1 from PRoll_Month where PayrollMonth>=#" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "# and IsAttendanceLocked='true'";
                int icount = Convert.ToInt16(SmartOfficePayroll_ExecuteScalar(sql1, ""));
                // Same range without the lock filter. A zero count means no payroll month exists
                // from EffectiveFrom onward, which is rejected only after the lock check.
                string sqlMonth = "select 1 from PRoll_Month where PayrollMonth>=#" + objEmployeesGrossCTC.EffectiveFrom.ToString("yyyy-MM-dd") + "#";
                int imonthCount = Convert.ToInt16(SmartOfficePayroll_ExecuteScalar(sqlMonth, ""));

                if (icount > 0)
                {
                    throw new Exception("Any of the month from EffectiveFrom is locked. Please unlocked the months. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                }
                else if (!(imonthCount > 0))
                {
                    throw new Exception("EffectiveFrom payroll month is not exists, 18, 0");
                }

                if (objEmployeesGrossCTC.EffectiveFrom < SalaryCalculateFrom)
                {
                    throw new Exception("EffectiveFrom should be lesser than employee SalaryCalculateFrom. EmployeeCode- '" + EmployeeCode + "' , 18, 0");
                }
                string sql2 = "UPDATE EmployeesGrossCTC SET    EmployeeId = " + objEmployeesGrossCTC.EmployeeId + ", CTC = '" + objEmployeesGrossCTC.CTC + "', GrossSalary = '" + objEmployeesGrossCTC.GrossSalary + "', EffectiveFrom =' " + objEmployeesGrossCTC.EffectiveFrom + "' WHERE  EmployeeCTCId = " + objEmployeesGrossCTC.EmployeeCTCId + "";
                SmartOfficePayroll_ExecuteNonQuery(sql2, "");
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Ordering by EffectiveFrom descending and taking the top 1 gives the employee's latest
        /// row, so with rows in months 1 and 4 the month-4 row is returned. With no rows the result
        /// keeps EmployeeCTCId 0.
        /// </summary>
        public EmployeeGrossCTC GetEmployeesGrossCTCDetails(int EmployeeId)
        {
            DataSet dsData = new DataSet();
            EmployeeGrossCTC objEmployeeGrossCTC = new EmployeeGrossCTC() { EmployeeCTCId = 0 };
            try
            {
                OpenConnection();
                string sql = "SELECT top 1 EmployeeCTCId, EmployeeId, CTC, GrossSalary, EffectiveFrom FROM EmployeesGrossCTC WHERE  EmployeeId =" + EmployeeId + " order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataset(sql, "",dsData);
                CloseConnection();
                if (dsData.Tables[0].Rows.Count > 0)
                {
                    objEmployeeGrossCTC.EmployeeCTCId = Convert.ToInt16(dsData.Tables[0].Rows[0]["EmployeeCTCId"]);
                    objEmployeeGrossCTC.EmployeeId = Convert.ToInt16(dsData.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeeGrossCTC.CTC = Convert.ToDecimal(dsData.Tables[0].Rows[0]["CTC"]);
                    objEmployeeGrossCTC.GrossSalary = Convert.ToDecimal(dsData.Tables[0].Rows[0]["GrossSalary"]);

                    objEmployeeGrossCTC.EffectiveFrom = Convert.ToDateTime(dsData.Tables[0].Rows[0]["EffectiveFrom"]);
                }
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return objEmployeeGrossCTC;
        }

        /// <summary>
        /// Same mapping and 0 fallback as GetEmployeesGrossCTCDetails, but the row is picked by its
        /// own EmployeeCTCId instead of the employee's latest date.
        /// </summary>
        public EmployeeGrossCTC GetEmployeesGrossCTCDetailsByEmployeeCTCId(int EmployeeCTCId)
        {
            DataSet dsData = new DataSet();
            EmployeeGrossCTC objEmployeeGrossCTC = new EmployeeGrossCTC() { EmployeeCTCId = 0 };
            try
            {
                OpenConnection();
                string sql = "SELECT top 1 EmployeeCTCId, EmployeeId, CTC, GrossSalary, EffectiveFrom FROM EmployeesGrossCTC WHERE  EmployeeCTCId =" + EmployeeCTCId + " order by EffectiveFrom desc";
                SmartOfficePayroll_FillDataset(sql, "",dsData);
                CloseConnection();
                if (dsData.Tables[0].Rows.Count > 0)
                {
                    objEmployeeGrossCTC.EmployeeCTCId = Convert.ToInt16(dsData.Tables[0].Rows[0]["EmployeeCTCId"]);
                    objEmployeeGrossCTC.EmployeeId = Convert.ToInt16(dsData.Tables[0].Rows[0]["EmployeeId"]);
                    objEmployeeGrossCTC.CTC = Convert.ToDecimal(dsData.Tables[0].Rows[0]["CTC"]);
                    objEmployeeGrossCTC.GrossSalary = Convert.ToDecimal(dsData.Tables[0].Rows[0]["GrossSalary"]);

                    objEmployeeGrossCTC.EffectiveFrom = Convert.ToDateTime(dsData.Tables[0].Rows[0]["EffectiveFrom"]);
                }
            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return objEmployeeGrossCTC;
        }

        /// <summary>
        /// Every row of the table, unfiltered, converted to a list by
        /// CommonFunction.ConvertDataTable; GetEmployeesGrossCTCsDataTable runs the same query but
        /// returns the table.
        /// </summary>
        public List<EmployeeGrossCTC> GetEmployeesGrossCTCs()
        {
            DataSet dsData = new DataSet();
            List<EmployeeGrossCTC> objEmployeeGrossCTC = new List<EmployeeGrossCTC>();
            try
            {
                OpenConnection();
                string sql = "SELECT * FROM  EmployeesGrossCTC";
                SmartOfficePayroll_FillDataset(sql, "",dsData);
                objEmployeeGrossCTC = CommonFunction.ConvertDataTable<EmployeeGrossCTC>(dsData.Tables[0]);

            }
            finally
            {
                dsData.Dispose();
                CloseConnection();
            }
            return objEmployeeGrossCTC;
        }

        public System.Data.DataTable GetEmployeesGrossCTCsDataTable()
        {
            DataSet dsData = new DataSet();
            List<EmployeeGrossCTC> objEmployeeGrossCTC = new List<EmployeeGrossCTC>();
            try
            {
                OpenConnection();
                string sql = "SELECT * FROM  EmployeesGrossCTC";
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
        /// Removes the row outright with no lock or date check. If it was the employee's latest,
        /// the next earlier row becomes the one GetEmployeesGrossCTCDetails returns.
        /// </summary>
        public void DeleteEmployeesGrossCTC(int EmployeeCTCId)
        {
            try
            {
                OpenConnection();
                string sql = "DELETE   FROM  EmployeesGrossCTC  WHERE  EmployeeCTCId = " + EmployeeCTCId + "";
                SmartOfficePayroll_ExecuteNonQuery(sql, "");
            }
            finally
            {
                CloseConnection();
            }
        }

    }
}

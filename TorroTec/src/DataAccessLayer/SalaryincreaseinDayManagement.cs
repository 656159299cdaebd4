/*
 * Records per-employee gross and CTC amounts effective from a date in PRoll_SalaryInncDay, and
 * lists or deletes those records. Adding works over a comma-separated employee list and replaces
 * any earlier record for the same employee and date, while reading joins each record to its
 * employee's code and name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.Web;
using TorroTec.Models;
using ralroNor.Data_Access_Layler;
namespace TorroTec.DataAccessLayer
{
    public class SalaryincreaseinDayManagement : DatabaseGlobal
    {
        /// <summary>
        /// Each non-blank id is handled on its own: the delete before the insert makes a repeated
        /// add for the same employee and FromDate replace the earlier amounts rather than add a
        /// second row. Example: "3,,5" splits into "3", "" and "5"; the blank entry is skipped, so
        /// two rows are written.
        /// </summary>
        public void AddSalaryincreaseinDay(SalaryincreaseinDay objSalaryincreaseinDay)
        {
            try
            {
                OpenConnection();
                string[] EmployeeId = objSalaryincreaseinDay.EmployeeIds.Split(',');

                foreach (string Id in EmployeeId)
                {
                    if (!string.IsNullOrWhiteSpace(Id))
                    {
                        String sql = "delete from PRoll_SalaryInncDay where  EmployeeId = " + SqlNumber(Id) + " and FromDate = #" + objSalaryincreaseinDay.FromDate.ToString("yyyy-MM-dd") + "#";

                        SmartOfficePayroll_ExecuteNonQuery(sql);

                        // The amounts are written with the invariant culture, so the decimal
                        // separator is always a period; an id that fails to parse as a whole number
                        // is written as NULL.
                        String sqlinert = "Insert Into PRoll_SalaryInncDay (EmployeeId , GrossAmount , CTCAmount , FromDate) values (" + SqlNumber(Id) + " , " + objSalaryincreaseinDay.GrossAmount.ToString(CultureInfo.InvariantCulture) + " , " + objSalaryincreaseinDay.CTCAmount.ToString(CultureInfo.InvariantCulture) + " , #" + objSalaryincreaseinDay.FromDate.ToString("yyyy-MM-dd") + "#)";

                        SmartOfficePayroll_ExecuteNonQuery(sqlinert);
                    }
                }
            }
            finally
            {
                CloseConnection();
            }
        }

        public void DeleteSalaryincreaseinDay(int SalaryInncDayId)
        {
            try
            {
                OpenConnection();
                string sql = "Delete from PRoll_SalaryInncDay where SalaryInncDayId = " + SalaryInncDayId.ToString();

                SmartOfficePayroll_ExecuteNonQuery(sql);

            }
            finally
            {
                CloseConnection();
            }
        }
        /// <summary>
        /// Reads every increase record with the employee's name and code; the inner join drops
        /// records whose EmployeeId has no Employees row. It opens no connection itself, and
        /// GetSalaryInncDay opens one before calling it.
        /// </summary>
        public DataTable GetSalaryInncDayDataTable(string FilterExpression, String SortExpression)
        {
            DataTable dt_EmployeeExitcs = new DataTable();
            String sql1 = "SELECT     PRoll_SalaryInncDay.SalaryInncDayId, PRoll_SalaryInncDay.EmployeeId, PRoll_SalaryInncDay.CTCAmount, Employees.EmployeeName,Employees.EmployeeCode, PRoll_SalaryInncDay.GrossAmount, Employees.EmployeeCode ,PRoll_SalaryInncDay.FromDate FROM         PRoll_SalaryInncDay INNER JOIN       Employees ON PRoll_SalaryInncDay.EmployeeId = Employees.EmployeeId";

            this.SmartOfficePayroll_FillDataTable(sql1, "", dt_EmployeeExitcs);

            return dt_EmployeeExitcs;
        }

        /// <summary>
        /// Wraps GetSalaryInncDayDataTable in an open and close of the connection and maps its rows
        /// to SalaryincreaseinDay objects through CommonFunction.ConvertDataTable.
        /// </summary>
        public List<SalaryincreaseinDay> GetSalaryInncDay()
        {
            List<SalaryincreaseinDay> objLstSalaryincreaseinDay = new List<SalaryincreaseinDay>();
            try
            {
                OpenConnection();
                DataTable dt_SalaryStructureHeads = GetSalaryInncDayDataTable("", "");
                objLstSalaryincreaseinDay = CommonFunction.ConvertDataTable<SalaryincreaseinDay>(dt_SalaryStructureHeads);
            }
            finally
            {
                CloseConnection();
            }
            return objLstSalaryincreaseinDay;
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

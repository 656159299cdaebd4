/*
 * Looks up one customized payroll report format by its id and copies that row's id and format name
 * onto the caller's report model.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Mvc;
using NCalc;
using System.ComponentModel.DataAnnotations;
using MoreLinq;
namespace TorroTec.DataAccessLayer
{
    public partial class EmployeeTheoriticalAndActualFixedSalaryHeadManagement : DatabaseGlobal
    {
        /// <summary>
        /// The model is passed by ref, but only its properties are assigned; the reference itself
        /// is never replaced.
        /// </summary>
        public void GetCustomizeFieldNameById(int CustomizePayrollReportId, ref Models.ReportModel objReportModel)
        {
            DataTable dt = new DataTable();
            string strSql = "select CustomizePayrollReportId, CustomizeFormatName " +
                            " From PRoll_CustomizePayrollReport " +
                            " where CustomizePayrollReportId=" + CustomizePayrollReportId;
            SmartOfficePayroll_FillDataTable(strSql, "", dt, "");
            // Only the first row is read; with no matching row, the model keeps whatever values it
            // already held.
            if (dt.Rows.Count > 0)
            {
                objReportModel.CustomizePayrollReportId = Convert.ToInt32(dt.Rows[0]["CustomizePayrollReportId"]);
                objReportModel.CustomizeFormatName = dt.Rows[0]["CustomizeFormatName"].ToString();
            }
        }
    }
}

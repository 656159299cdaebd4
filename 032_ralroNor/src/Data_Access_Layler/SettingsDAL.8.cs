using System;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        /// <summary>
        /// Settings of the employee master synchronisation from the HR database
        /// (EmployeeSynchronization); switched off when there is no row.
        /// </summary>
        public EmployeeSynchronization LoadEmployeeSynchronization(string AccountName = "")
        {
            DataTable dtEmployeeSynchronization = eTime_ReturnDataTableWithParameters("Select * from EmployeeSynchronization", AccountName);
            return CommonFunction.ConvertDataTable<EmployeeSynchronization>(dtEmployeeSynchronization).FirstOrDefault() ?? new EmployeeSynchronization();
        }

        /// <summary>
        /// Settings of the import of punches from a customer's database
        /// (ParallelDatabaseImportDetails).
        /// </summary>
        public ParallelDatabaseImport GetParallelDatabaseImportDetails(string AccountName = "")
        {
            DataTable dtParallelDatabaseImport = eTime_ReturnDataTableWithParameters("Select * from ParallelDatabaseImportDetails", AccountName);
            return CommonFunction.ConvertDataTable<ParallelDatabaseImport>(dtParallelDatabaseImport).FirstOrDefault() ?? new ParallelDatabaseImport();
        }

        /// <summary>
        /// Columns, formats and empty-value texts of the attendance export file
        /// (ExcelAttendanceLogs_Report).
        /// </summary>
        public ExcelAttendanceLogs_Report GetAttendanceCustomizeReportSettingsDetails(string AccountName = "")
        {
            DataTable dtAttendanceCustomizeReport = eTime_ReturnDataTableWithParameters("Select * from ExcelAttendanceLogs_Report", AccountName);
            return CommonFunction.ConvertDataTable<ExcelAttendanceLogs_Report>(dtAttendanceCustomizeReport).FirstOrDefault() ?? new ExcelAttendanceLogs_Report();
        }

        /// <summary>
        /// Runs a statement the caller built; errors reach the caller.
        /// </summary>
        public void ExecuteNonQuery(string strSQL, string AccountName = "")
        {
            eTime_ExecuteNonQuery(strSQL, AccountName);
        }

        /// <summary>
        /// Runs a statement the caller built whose failure is expected at times (a column or
        /// table that already exists); errors are swallowed.
        /// </summary>
        public void ExecuteNonQueryTryCatch(string strSQL, string AccountName = "")
        {
            eTime_ExecuteNonQueryWithTryCatch(strSQL, AccountName);
        }
    }
}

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
            return GetSettingsRow<EmployeeSynchronization>("Select * from EmployeeSynchronization", AccountName);
        }

        /// <summary>
        /// Settings of the import of punches from a customer's database
        /// (ParallelDatabaseImportDetails).
        /// </summary>
        public ParallelDatabaseImport GetParallelDatabaseImportDetails(string AccountName = "")
        {
            return GetSettingsRow<ParallelDatabaseImport>("Select * from ParallelDatabaseImportDetails", AccountName);
        }

        /// <summary>
        /// Columns, formats and empty-value texts of the attendance export file
        /// (ExcelAttendanceLogs_Report).
        /// </summary>
        public ExcelAttendanceLogs_Report GetAttendanceCustomizeReportSettingsDetails(string AccountName = "")
        {
            return GetSettingsRow<ExcelAttendanceLogs_Report>("Select * from ExcelAttendanceLogs_Report", AccountName);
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

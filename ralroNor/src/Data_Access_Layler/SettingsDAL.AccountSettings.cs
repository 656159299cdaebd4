using System;
using System.Collections;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("SOApplicationLogs");

        public bool IsShowDataCollectorServiceLogs = true;

        public bool GetIsCloudApp()
        {
            return DatabaseGlobal.IsCloudApp;
        }

        /// <summary>
        /// Address of the main application, used in the links of the mails.
        /// </summary>
        public string GetApplicationURL()
        {
            return eTime_ExecuteScalarStrWithParameters("Select top 1 ApplicationURL from MasterSettings", "");
        }

        /// <summary>
        /// Whether the ESS option with this screen name is switched on (VisibleInvisibleOpESS);
        /// false when the option is missing.
        /// </summary>
        public bool LoadVisibleInvisibleOption(string ScreenName)
        {
            object objIsVisible = eTime_ExecuteScalarWithParameters("Select IsVisible from VisibleInvisibleOpESS where ScreenName=@p0", "", ScreenName ?? "");
            if (objIsVisible == null || objIsVisible == DBNull.Value)
            {
                return false;
            }
            return Convert.ToBoolean(Convert.ToInt32(objIsVisible));
        }

        /// <summary>
        /// The MasterSettings row of the account (an empty MasterDetail when there is none).
        /// </summary>
        public MasterDetail GetMasterSettingsDetails(string AccountName = "")
        {
            return GetSettingsRow<MasterDetail>("Select * from MasterSettings", AccountName);
        }

        /// <summary>
        /// The DataCollectorService row (service schedules) of the account.
        /// </summary>
        public DataCollectorService GetDataCollectorServiceDetails(string AccountName = "")
        {
            return GetSettingsRow<DataCollectorService>("Select * from DataCollectorService", AccountName);
        }

        /// <summary>
        /// Settings of the export of calculated attendance to a customer's database
        /// (ParallelAttExportDetails).
        /// </summary>
        public ParallelAttExport GetParallelAttExportDetails(string AccountName = "")
        {
            return GetSettingsRow<ParallelAttExport>("Select * from ParallelAttExportDetails", AccountName);
        }

        /// <summary>
        /// Subject, body and signature of the reminder mail to reporting managers
        /// (ManagerReminderSettings).
        /// </summary>
        public ManagerReminderDetails GetManagerReminderDetails(string AccountName = "")
        {
            return GetSettingsRow<ManagerReminderDetails>("Select ManagerReminderSubject,ManagerReminderBody,ManagerReminderSignature from ManagerReminderSettings", AccountName);
        }

        /// <summary>
        /// The first row of a settings query (an empty T when there is none).
        /// </summary>
        private T GetSettingsRow<T>(string strSQL, string AccountName) where T : class, new()
        {
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, AccountName);
            return CommonFunction.ConvertDataTable<T>(dt).FirstOrDefault() ?? new T();
        }

        /// <summary>
        /// Fields of the daily attendance mail, one row each; Field holds "n$ColumnName$Header".
        /// </summary>
        public DataTable GetAttendanceSendInMailDetails_DataTable(string AccountName = "")
        {
            return eTime_ReturnDataTableWithParameters("Select * from AttendanceSendInMailSettings", AccountName);
        }

        /// <summary>
        /// Fields of the late-coming and absent mails, one row each; Field holds
        /// "n$ColumnName$Header".
        /// </summary>
        public DataTable GetAttendanceCustomizeReportSettingsDetails_DataTable(string AccountName = "")
        {
            return eTime_ReturnDataTableWithParameters("Select * from AttendanceCustomizeReportSettings", AccountName);
        }

        /// <summary>
        /// Stores the sent SMS/mail messages in MessageLogs; objMappingHashTable maps the
        /// DataTable's columns to the table's.
        /// </summary>
        public void BulkInsertMessageLogs(DataTable objDataTable, Hashtable objMappingHashTable, string FilePath, string AccountName)
        {
            eTime_BulkInsert(objDataTable, "MessageLogs", objMappingHashTable, FilePath, AccountName);
        }
    }
}

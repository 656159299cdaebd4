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
            DataTable dtMasterSettings = eTime_ReturnDataTableWithParameters("Select * from MasterSettings", AccountName);
            return CommonFunction.ConvertDataTable<MasterDetail>(dtMasterSettings).FirstOrDefault() ?? new MasterDetail();
        }

        /// <summary>
        /// The DataCollectorService row (service schedules) of the account.
        /// </summary>
        public DataCollectorService GetDataCollectorServiceDetails(string AccountName = "")
        {
            DataTable dtDataCollectorService = eTime_ReturnDataTableWithParameters("Select * from DataCollectorService", AccountName);
            return CommonFunction.ConvertDataTable<DataCollectorService>(dtDataCollectorService).FirstOrDefault() ?? new DataCollectorService();
        }

        /// <summary>
        /// Settings of the export of calculated attendance to a customer's database
        /// (ParallelAttExportDetails).
        /// </summary>
        public ParallelAttExport GetParallelAttExportDetails(string AccountName = "")
        {
            DataTable dtParallelAttExport = eTime_ReturnDataTableWithParameters("Select * from ParallelAttExportDetails", AccountName);
            return CommonFunction.ConvertDataTable<ParallelAttExport>(dtParallelAttExport).FirstOrDefault() ?? new ParallelAttExport();
        }

        /// <summary>
        /// Subject, body and signature of the reminder mail to reporting managers
        /// (ManagerReminderSettings).
        /// </summary>
        public ManagerReminderDetails GetManagerReminderDetails(string AccountName = "")
        {
            DataTable dtManagerReminder = eTime_ReturnDataTableWithParameters("Select ManagerReminderSubject,ManagerReminderBody,ManagerReminderSignature from ManagerReminderSettings", AccountName);
            return CommonFunction.ConvertDataTable<ManagerReminderDetails>(dtManagerReminder).FirstOrDefault() ?? new ManagerReminderDetails();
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

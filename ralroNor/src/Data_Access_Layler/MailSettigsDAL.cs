/*
 * Reads and writes application settings tables. An update turns a hashtable of column values into
 * an update statement for the named table, runs it and then logs the change. Each read loads
 * DeviceSettings or MasterSettings and copies the first row into a settings object, converting
 * flag and interval columns to int and keeping the other columns as strings.
 */
using System;
using System.Linq;
using System.Collections;
using eTimeMate;
using ralroNor.ClassObj;
using System.Data;
using System.Windows.Forms;
namespace ralroNor.Data_Access_Layler
{
    public class MailSettigsDAL : DatabaseGlobal
    {
        /// <summary>
        /// Created with each instance and used by every update on it to write one log entry.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();
        public string UpdateMailSettings(Hashtable objHashtable, string TableName)
        {
            // The hashtable supplies the columns and values to set, and the third argument is
            // passed empty.
            string strSQL = generateUpdateCommand(TableName, objHashtable, "");
            eTime_ExecuteNonQuery(strSQL, "");
            // Logging happens only after the statement call returns, with the table name in the
            // text and "0" for both other arguments.
            objLoggingManagement.InserLog(" Update " + TableName + " Settings", "0", "0");
            // Every update that gets this far returns the same fixed message.
            return "Details Updated Successfully.";
        }
        public DeviceSettings GetDeviceSettingsDetails()
        {

            DeviceSettings objDeviceSettings = new DeviceSettings();
            String strSQL = "select * from DeviceSettings";

            DataTable dt = eTime_ReturnDataTable(strSQL, "");
            // With no rows, the default-constructed object comes back unchanged. With several
            // rows, only the first is read.
            if (dt.Rows.Count > 0)
            {
                // Convert.ToInt32 accepts numeric, numeric-string or boolean values, so a boolean
                // true column becomes 1.
                objDeviceSettings.IsAutoDownLoading = Convert.ToInt32(dt.Rows[0]["IsAutoDownLoading"]);
                objDeviceSettings.IsAutoClearLogs = Convert.ToInt32(dt.Rows[0]["IsAutoClearLogs"]);
                objDeviceSettings.IsDownLoadingFromBegining = Convert.ToInt32(dt.Rows[0]["IsDownLoadingFromBegining"]);
                objDeviceSettings.DownloadInterval = Convert.ToInt32(dt.Rows[0]["DownloadInterval"]);
                // Stored as the column's text and not split into ids here.
                objDeviceSettings.CheckedDeviceIds = dt.Rows[0]["CheckedDeviceIds"].ToString();
            }
            dt.Dispose();
            return objDeviceSettings;
        }
        public MasterDetail GetMasterSettingsDetails()
        {
            MasterDetail objMasterDetail = new MasterDetail();
            String strSQL = "select * from MasterSettings";

            DataTable dt = eTime_ReturnDataTable(strSQL, "");
            // The same first-row rule as the device settings read applies here.
            if (dt.Rows.Count > 0)
            {
                objMasterDetail.IsDeviceCodeSame = Convert.ToInt32(dt.Rows[0]["IsDeviceCodeSame"]);
                objMasterDetail.IsFixedShift = Convert.ToInt32(dt.Rows[0]["IsFixedShift"]);
                // Times, durations, the key and the version stay strings, so their format is
                // whatever the column holds.
                objMasterDetail.ShiftBeginTime = dt.Rows[0]["ShiftBeginTime"].ToString();
                objMasterDetail.ShiftEndTime = dt.Rows[0]["ShiftEndTime"].ToString();
                objMasterDetail.AttendanceYearStartOn = dt.Rows[0]["AttendanceYearStartOn"].ToString();
                objMasterDetail.PunchBeginDuration = dt.Rows[0]["PunchBeginDuration"].ToString();
                objMasterDetail.MinDiffBetweenTwoPunch = dt.Rows[0]["MinDiffBetweenTwoPunch"].ToString();
                objMasterDetail.IsAutoShift = Convert.ToInt32(dt.Rows[0]["IsAutoShift"]);
                objMasterDetail.LiecenceKey = dt.Rows[0]["LiecenceKey"].ToString();
                objMasterDetail.Version = dt.Rows[0]["Version"].ToString();
            }
            dt.Dispose();
            return objMasterDetail;
        }
    }
}

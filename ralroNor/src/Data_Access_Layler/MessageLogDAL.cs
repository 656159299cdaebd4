/*
 * Writes message records, with mobile number and success flag, to MessageLogs, and later updates
 * that flag by id.
 */
using System;
using System.Data.OleDb;
using eTimeMate;
using ralroNor.ClassObj;
using System.Windows.Forms;
using System.Management;
using System.Xml.Serialization;
using System.Data.SqlClient;
using ralroNor;

namespace ralroNor.Data_Access_Layler
{
    public class MessageLogDAL : DatabaseGlobal
    {
        /// <summary>
        /// Status longer than 200 characters is replaced by the literal String Terminate, and a
        /// null Status throws on Length. DownloadDate is the current local time in #...#
        /// delimiters. Other text values have quotes doubled, and null becomes empty.
        /// </summary>
        public void AddMessageLog(string EmployeeCode, string LogDate, string MessageText, string Status,int IsSuccess,string SMSLogMobileNumber)
        {
            if (Status.Length > 200)
            {
                Status = "String Terminate";
            }
            string strSQL = "Insert into MessageLogs(DownloadDate,EmployeeCode,LogDate,MessageText,Status,IsSuccess,SMSLogMobileNumber) values(#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,'" + (EmployeeCode ?? "").Replace("'", "''") + "','" + (LogDate ?? "").Replace("'", "''") + "','" + (MessageText ?? "").Replace("'", "''") + "','" + Status.Replace("'", "''") + "'," + IsSuccess.ToString() + ",'" + (SMSLogMobileNumber ?? "").Replace("'", "''") + "')";
            this.eTime_ExecuteNonQuery(strSQL,"");
        }

        /// <summary>
        /// MessageLogId must parse as an int, or Convert.ToInt32 throws FormatException before any
        /// SQL runs.
        /// </summary>
        public void UpdateMessageLog(string MessageLogId, int IsSuccess)
        {
            string strSQL = "Update MessageLogs set IsSuccess=" + IsSuccess.ToString() + " where MessageLogId=" + Convert.ToInt32(MessageLogId).ToString();
            this.eTime_ExecuteNonQuery(strSQL,"");
        }
    }
}

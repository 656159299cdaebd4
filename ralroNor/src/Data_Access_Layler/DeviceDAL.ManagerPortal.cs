using System;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// The punch (DeviceLogs_M_yyyy row) of a device user at an exact date and time, used
        /// when a manager approves a regularised punch from a mail link. 0 when there is none or
        /// the month has no punch table yet.
        /// </summary>
        public long GetDeviceLogIdByDate(string EmployeeCodeInDevice, string LogDate)
        {
            DateTime dtLogDate = Convert.ToDateTime(LogDate);
            string strTableName = "DeviceLogs_" + dtLogDate.Month.ToString() + "_" + dtLogDate.Year.ToString();
            try
            {
                object objDeviceLogId = eTime_ExecuteScalarWithParameters("select top 1 DeviceLogId from " + strTableName + " where UserId=@p0 and LogDate=@p1 order by DeviceLogId desc", "", EmployeeCodeInDevice ?? "", dtLogDate);
                if (objDeviceLogId == null || objDeviceLogId == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(objDeviceLogId);
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Invalid object name"))
                {
                    return 0;
                }
                throw;
            }
        }

        /// <summary>
        /// Creates the tables that the SQL Server session-state store keeps its applications and
        /// sessions in (ASPStateTempApplications, ASPStateTempSessions), for a site whose session
        /// store reports them missing. Tables that already exist are left as they are.
        /// </summary>
        public void CreateTempTable()
        {
            eTime_ExecuteNonQueryWithTryCatch("CREATE TABLE ASPStateTempApplications(AppId int NOT NULL PRIMARY KEY, AppName char(280) NOT NULL)", "");
            eTime_ExecuteNonQueryWithTryCatch("CREATE TABLE ASPStateTempSessions(SessionId nvarchar(88) NOT NULL PRIMARY KEY, Created datetime NOT NULL, Expires datetime NOT NULL, " +
                "LockDate datetime NOT NULL, LockDateLocal datetime NOT NULL, LockCookie int NOT NULL, Timeout int NOT NULL, Locked bit NOT NULL, " +
                "SessionItemShort varbinary(7000) NULL, SessionItemLong image NULL, Flags int NOT NULL DEFAULT 0)", "");
        }
    }
}

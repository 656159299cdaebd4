/*
 * Moves punches from the single DeviceLogs table into one table per calendar month. It reads the
 * earliest and latest LogDate and walks month by month from the first day of the earliest month.
 * For each month that has rows, it creates DeviceLogs_M_yyyy in the form the current DatabaseType
 * needs, copies that month's rows in, then deletes them from DeviceLogs. Because moved rows are
 * deleted, a later run finds only punches added since.
 */
using System;
using System.Data;

namespace ralroNor.Data_Access_Layler
{
    public class MigrationDAL : eTimeMate.DatabaseGlobal
    {       
        public void TransferLogstoMonthWiseTable()
        {
            // MAX is null when DeviceLogs is empty, so the null check below ends the method
            // without doing anything.
            string strSQL = "Select max(LogDate) as MaxLogDate,Min(LogDate) as MinLogDate from DeviceLogs";
            DataTable objDataTable = this.eTime_ReturnDataTable(strSQL, "");
            if (objDataTable.Rows.Count > 0)
            {
                if (objDataTable.Rows[0]["MaxLogDate"] != DBNull.Value)
                {
                    DateTime Maxdate = Convert.ToDateTime(objDataTable.Rows[0]["MaxLogDate"]);
                    // Rounding the earliest date down to the first of its month keeps every
                    // AddMonths step on a month start. Each month's first day is then at or before
                    // Maxdate, so the last month is included. For example, earliest on the 17th
                    // and latest on the 2nd two months later gives three passes.
                    DateTime Mindate = Convert.ToDateTime(Convert.ToDateTime(objDataTable.Rows[0]["MinLogDate"]).ToString("yyyy-MM") + "-01");
                    for (DateTime Datevalue = Mindate; Datevalue <= Maxdate; Datevalue = Datevalue.AddMonths(1))

                    {
                        // The month has no leading zero: month 3 gives DeviceLogs_3_ plus the
                        // year, the same name DatabaseSettingsDAL builds with M_yyyy.
                        string strTableName = "DeviceLogs_" + Datevalue.Month.ToString() + "_" + Datevalue.Year.ToString();
                        string FromDate = Datevalue.ToString("yyyy-MM") + "-" + "01" + " " + "00:00";
                        // The last day comes from DaysInMonth, so a 30-day month ends at -30 23:59
                        // and February follows leap years.
                        string ToDate = Datevalue.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(Datevalue.Year, Datevalue.Month) + " " + "23:59";
                        strSQL = "select count(*) from DeviceLogs where LogDate between #" + FromDate + "# and #" + ToDate + "#";
                        // Months with no punches are skipped, so no empty table is created for
                        // them.
                        if (Convert.ToInt64(this.eTime_ExecuteScalar(strSQL, "")) > 0)
                        {
                            //Create Monthwise Table                                              
                            try
                            {
                                // Creation errors are swallowed by the catch below, so when the
                                // month table already exists the rows are copied into it anyway.
                                // Other DatabaseType values create nothing but still go on to copy
                                // and delete.
                                if (DatabaseType == "SQL Server")
                                {
                                    string CreateDeviceLogTableSQL = "CREATE TABLE " + strTableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL," +
                                    "\tDownloadDate datetime NOT NULL,DeviceId int NOT NULL,UserId varchar(50) NOT NULL,LogDate datetime NOT NULL,Direction varchar(10) NOT NULL,AttDirection varchar(10) NOT NULL,AlternateAttDirection varchar(10) NULL," +
                                    "StatusCode varchar(10) NULL,WorkCode varchar(10) NULL,Duration int NULL,Remarks varchar(500) NULL," +
                                    "SMSFlag int NULL,VerificationMode varchar(50) NULL,IsApproved int NULL,Temperature float,TemperatureState int,GeoFenceLocationId int,AttenndanceMarkingType varchar(50))";
                                    this.eTime_ExecuteNonQuery(CreateDeviceLogTableSQL, "");
                                    CreateDeviceLogTableSQL = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + strTableName + " ON " + strTableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC) INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                                    this.eTime_ExecuteNonQuery(CreateDeviceLogTableSQL, "");

                                    // IGNORE_DUP_KEY = ON makes SQL Server drop a row whose UserId
                                    // and LogDate already exist in the month table, with a warning
                                    // instead of an error.
                                    CreateDeviceLogTableSQL = "CREATE UNIQUE NONCLUSTERED INDEX IX_UserIdLogDate_" + strTableName + " ON " + strTableName + " (UserId ASC,LogDate ASC)WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = ON, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)";
                                    this.eTime_ExecuteNonQuery(CreateDeviceLogTableSQL, "");
                                }
                                else if (DatabaseType == "MS Access")
                                {
                                    //Create table
                                    string CreateDeviceLogTableSQL = "CREATE TABLE " + strTableName + " (DeviceLogId AUTOINCREMENT Not Null, DownloadDate Datetime, " +
                                          "DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255)," +
                                          "AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50)," +
                                          "IsApproved Number,Constraint " + strTableName + "_PK Primary Key (DeviceLogId))";
                                    this.eTime_ExecuteNonQuery(CreateDeviceLogTableSQL, "");
                                    //Create Index
                                    CreateDeviceLogTableSQL = "CREATE UNIQUE INDEX UIX_UserIdLogDate ON " + strTableName + " (UserId ASC, LogDate ASC)";
                                    this.eTime_ExecuteNonQuery(CreateDeviceLogTableSQL, "");
                                }
                            }
                            catch (Exception)
                            {
                            }
                            //Get Logs to be shifted
                            DataTable objLogsTable = new DataTable();
                            // Reads only the fourteen columns the month tables share with
                            // DeviceLogs. SQL Server's extra columns, such as Temperature, are
                            // left null.
                            this.eTime_FillDataTable("select DownloadDate, DeviceId, UserId, LogDate, Direction, AttDirection, AlternateAttDirection, StatusCode, WorkCode, Duration, Remarks, SMSFlag, VerificationMode, IsApproved from DeviceLogs where LogDate between #" + FromDate + "# and #" + ToDate + "#", "", objLogsTable, "");
                            foreach (DataRow drLog in objLogsTable.Rows)
                            {
                                // One row per punch, its values as parameters, in the columns named (the month table has
                                // more columns than the single table, in another order).
                                this.eTime_ExecuteNonQueryWithParameters("Insert into " + strTableName + "(DownloadDate,DeviceId,UserId,LogDate,Direction,AlternateAttDirection,AttDirection,StatusCode,WorkCode,Duration,Remarks,SMSFlag,VerificationMode,IsApproved) values(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12,@p13)", "",
                                    drLog["DownloadDate"], drLog["DeviceId"], drLog["UserId"], drLog["LogDate"], drLog["Direction"], drLog["AlternateAttDirection"], drLog["AttDirection"], drLog["StatusCode"], drLog["WorkCode"], drLog["Duration"], drLog["Remarks"], drLog["SMSFlag"], drLog["VerificationMode"], drLog["IsApproved"]);
                            }
                            // The month's punches leave the single table once all of them are copied.
                            strSQL = "Delete from DeviceLogs where LogDate between #" + FromDate + "# and #" + ToDate + "#";
                            // Uses the same date range as the count and the copy above.
                            this.eTime_ExecuteNonQuery(strSQL, "");
                            
                        }
                    }
                    
                }
                objDataTable.Dispose();
            }
        }        
    }
}

/*
 * Reads attendance punch logs from biometric terminals into the database, and builds a joined
 * table of stored logs for export. GetDeviceLogsDataTable picks a query path from the configured
 * database type. SQL Server uses one joined query in GetDeviceLogsDataTable_New. MS Access uses a
 * named grid query after adding the IsFTPUpload column. Any other type joins employees, logs and
 * devices in memory. Each of the three DoWork methods sets IsDownloadLogsRunning, reads the
 * checked device ids from settings, and connects through its vendor SDK to each listed device that
 * has an IP address. It then downloads that device's logs, disconnects, and ends with one
 * SaveDownloadLogsFile call.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceProcess;
using TimeAttendance;
using zkemkeeper;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Returns the device log rows for FromDate..ToDate, joined with employee and device
        /// details. The filter expression is a SQL where-fragment that may end in a trailing "and
        /// ". Exceptions thrown in this method are caught. If the message mentions IsFTPUpload,
        /// that column is created for the date range; any other message is logged. In both cases
        /// the table built so far, possibly empty or without columns, is returned.
        /// </summary>
        private DataTable GetDeviceLogsDataTable(string FromDate, string ToDate, string EmployeeDeviceLogsTableFilterExpression)
        {
            DataTable objResultedDataTable = new DataTable();
            try
            {
                DatabaseSettingsDAL objDatabaseDAL = new DatabaseSettingsDAL();
                DataGridDAL objDataGrid = new DataGridDAL();

                // Only the exact strings "SQL Server" and "MS Access" select their own branches;
                // every other value, including null, takes the in-memory join branch below.
                string dType = objDatabaseDAL.GetDatabaseType();
                SettingsDAL objSetDAL = new SettingsDAL();
                // ClientName is read for every database type but is only used by the in-memory
                // branch, to decide whether Grade and Team get looked up.
                string ClientName = objSetDAL.GetSettingsScalerStr("mastersettings", "ClientName");

                if (dType == "SQL Server")
                {
                    // The SQL Server result is returned as is, so its columns are those of the
                    // query in GetDeviceLogsDataTable_New plus WorkCodeName.
                    return GetDeviceLogsDataTable_New(FromDate, ToDate, EmployeeDeviceLogsTableFilterExpression);
                }
                else if (dType == "MS Access")
                {
                    // Rewrites the filter so a DeviceId>5 condition refers explicitly to the
                    // Devices table's column.
                    EmployeeDeviceLogsTableFilterExpression = EmployeeDeviceLogsTableFilterExpression.Replace("DeviceId>5", "Devices.DeviceId>5");
                    // Monthly log tables are named by month without a leading zero and a
                    // four-digit year; for example, a March FromDate gives DeviceLogs_3_ followed
                    // by the year.
                    string strDeviceLogsTable = "DeviceLogs_" + (Convert.ToDateTime(FromDate)).ToString("M_yyyy");
                    string strDevice1LogsTable = "DeviceLogs_" + (Convert.ToDateTime(ToDate)).ToString("M_yyyy");

                    // Both the FromDate and the ToDate monthly tables get the IsFTPUpload column
                    // before the export query reads them; when both dates fall in the same month
                    // the same statement runs twice on one table.
                    string strSql = "alter table " + strDeviceLogsTable + " Add IsFTPUpload int";
                    objSetDAL.ExecuteNonQueryTryCatch(strSql);

                    strSql = "alter table " + strDevice1LogsTable + " Add IsFTPUpload int";
                    objSetDAL.ExecuteNonQueryTryCatch(strSql);

                    // The date range is passed to the named query "DeviceLogExportFile" separately
                    // from the filter expression.
                    return objDataGrid.getDataGridRecords("DeviceLogExportFile", EmployeeDeviceLogsTableFilterExpression, FromDate, ToDate, "");
                }
                else//MySql
                {
                    // Only the FromDate month's table is read in this branch, with the same
                    // DeviceLogs_M_yyyy naming as above.
                    string strDeviceLogsTable = "DeviceLogs_" + Convert.ToDateTime(FromDate).Month.ToString() + "_" + Convert.ToDateTime(FromDate).Year.ToString();
                    DeviceDAL objDevicedAL = new DeviceDAL();
                    DataTable objTable = new DataTable();
                    DataTable objDeviceTable = new DataTable();
                    DataTable objDeviceLogsTable = new DataTable();
                    DataTable objEmployeeTable = new DataTable();
                    // Drops the trailing "and " so the fragment can follow WHERE. For example
                    // "LogDate>='a' and " becomes "LogDate>='a' ". Because EndsWith held,
                    // LastIndexOf finds exactly that trailing occurrence.
                    if (EmployeeDeviceLogsTableFilterExpression.EndsWith("and "))
                    {
                        EmployeeDeviceLogsTableFilterExpression = (EmployeeDeviceLogsTableFilterExpression).Remove(EmployeeDeviceLogsTableFilterExpression.LastIndexOf("and "));
                    }

                    log.Info("EmployeeDeviceLogsTableFilterExpression -  " + EmployeeDeviceLogsTableFilterExpression);
                    // Loads only active employees (RecordStatus=1) with company and department
                    // short names; the inner joins leave out any employee without a matching
                    // company or department row.
                    objDataGrid.getDataGridRecordsWithSQL("SELECT Employees.EmployeeId,Employees.Grade, Employees.Team,Employees.EmployeeCodeInDevice, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanySName, Departments.DepartmentSName FROM (Employees INNER JOIN Companies ON Employees.CompanyId = Companies.CompanyId) INNER JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId where Employees.RecordStatus=1", ref objEmployeeTable, "");

                    TeamDAL teamDAL = new TeamDAL();
                    GradeDAL gradeDAL = new GradeDAL();

                    try
                    {
                        // Grade and Team are overwritten in place in the employee table, so the
                        // LINQ join below reads the resolved values. For one configured client
                        // name the raw stored values are kept unchanged.
                        foreach (DataRow DR in objEmployeeTable.Rows)
                        {
                            string empGrade = (DR["Grade"]).ToString();
                            string empTeam = (DR["Team"]).ToString();

                            if (ClientName != "garvenix")
                            {
                                empTeam = teamDAL.GetTeamByName(empTeam);
                                empGrade = gradeDAL.GetGradeCodeById(empGrade);

                            }

                            DR["Grade"] = empGrade;
                            DR["Team"] = empTeam;
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                    // With an empty or whitespace filter the whole monthly table is read.
                    string strDeviceLogsFilterExp = "select * from " + strDeviceLogsTable;
                    if (!string.IsNullOrWhiteSpace(EmployeeDeviceLogsTableFilterExpression))
                    {
                        strDeviceLogsFilterExp = strDeviceLogsFilterExp + " where " + EmployeeDeviceLogsTableFilterExpression;
                    }

                    // Only devices of type 'Attendance' are loaded, so logs from any other device
                    // drop out of the join below.
                    objDataGrid.getDataGridRecordsWithSQL("select * from Devices where DeviceType='Attendance'", ref objDeviceTable, "");

                    log.Info("strDeviceLogsFilterExp -  " + strDeviceLogsFilterExp);
                    try
                    {
                        // On failure the error is written, the IsFTPUpload column is created if
                        // the message names it, and the log table is refilled from DeviceLogs with
                        // DeviceLogId=0. That gives the join a table with DeviceLogs' columns and
                        // at most the rows carrying that id.
                        objDataGrid.getDataGridRecordsWithSQL(strDeviceLogsFilterExp, ref objDeviceLogsTable, "");
                    }
                    catch (Exception ex)
                    {
                        WriteErrorlog(ex);

                        if (ex.Message.ToLower().Contains("isftpupload"))
                        {
                            new DatabaseSettingsDAL().CreateTableComun_IsFTPUpload(FromDate, ToDate);
                        }

                        objDataGrid.getDataGridRecordsWithSQL("select * from DeviceLogs where DeviceLogId=0", ref objDeviceLogsTable, "");
                    }
                    log.Info("Total Employee DeviceLogs Count -  " + objDeviceLogsTable.Rows.Count.ToString());
                    log.Info("Total Employee Count -  " + objEmployeeTable.Rows.Count.ToString());
                    log.Info("Total Device Count -  " + objDeviceTable.Rows.Count.ToString());

                    // Employees are matched to logs by EmployeeCodeInDevice against UserId,
                    // compared as lower-case strings, so "A12" matches "a12". The DeviceId join
                    // compares the boxed cell values with object equality, so both DeviceId
                    // columns must hold the same .NET type for rows to match. The query is lazy
                    // and runs only when enumerated in the loop below.
                    var resultJoined = from table2 in objEmployeeTable.AsEnumerable()
                                       join table1 in objDeviceLogsTable.AsEnumerable() on table2["EmployeeCodeInDevice"].ToString().ToLower() equals table1["UserId"].ToString().ToLower()
                                       select new { table2, table1 } into c
                                       join table5 in objDeviceTable.AsEnumerable() on c.table1["DeviceId"] equals table5["DeviceId"]
                                       select new
                                       {
                                           // Convert.ToInt16 limits DeviceId to the Int16 range
                                           // here; the result column widens it to Int32.
                                           DeviceId = table5["DeviceId"] != null ? Convert.ToInt16(table5["DeviceId"]) : 0,
                                           DeviceSName = table5["DeviceSName"] == null ? "" : table5["DeviceSName"].ToString(),
                                           SerialNumber = table5["SerialNumber"] == null ? "" : table5["SerialNumber"].ToString(),
                                           MachineId = table5["MachineId"] == null ? "0" : Convert.ToString(table5["MachineId"]),
                                           DeviceLogId = Convert.ToInt32(c.table1["DeviceLogId"]),
                                           LogDate = Convert.ToDateTime(c.table1["LogDate"]),
                                           DownloadDate = Convert.ToDateTime(c.table1["DownloadDate"]),
                                           LogRecordLocation = c.table1["LogRecordLocation"] == null ? "" : c.table1["LogRecordLocation"],
                                           AttDirection = (c.table1["AttDirection"] == null ? "" : c.table1["AttDirection"].ToString()),
                                           WorkCode = (c.table1["WorkCode"] == null ? "" : c.table1["WorkCode"].ToString()),
                                           IsFTPUpload = (c.table1["IsFTPUpload"] == null ? "0" : c.table1["IsFTPUpload"].ToString()),
                                           EmployeeId = c.table2["EmployeeId"] == null ? 0 : Convert.ToInt32(c.table2["EmployeeId"]),
                                           EmployeeCodeInDevice = (c.table2["EmployeeCodeInDevice"] == null ? "" : c.table2["EmployeeCodeInDevice"].ToString()),
                                           EmployeeCode = (c.table2["EmployeeCode"] == null ? "" : c.table2["EmployeeCode"].ToString()),
                                           CompanySName = (c.table2["CompanySName"] == null ? "" : c.table2["CompanySName"].ToString()),
                                           DepartmentSName = (c.table2["DepartmentSName"] == null ? "" : c.table2["DepartmentSName"].ToString()),
                                           EmployeeName = (c.table2["EmployeeName"] == null ? "" : c.table2["EmployeeName"].ToString()),
                                           DeviceLocation = table5["DeviceLocation"] == null ? "" : table5["DeviceLocation"].ToString(),
                                           Grade = c.table2["Grade"] == null ? "" : c.table2["Grade"].ToString(),
                                           Team = c.table2["Team"] == null ? "" : c.table2["Team"].ToString(),
                                           IPAddress = (table5["IPAddress"] == null ? "" : table5["IPAddress"].ToString())
                                       };


                    log.Info("Data Fetch Completed-  " );

                    // Fixes the column set and order of the in-memory result. WorkCodeName is
                    // filled per row by lookup rather than taken from the join.
                    objResultedDataTable.Columns.Add("EmployeeId", typeof(Int32));
                    objResultedDataTable.Columns.Add("DeviceId", typeof(Int32));
                    objResultedDataTable.Columns.Add("MachineId", typeof(string));
                    objResultedDataTable.Columns.Add("DeviceSName", typeof(string));
                    objResultedDataTable.Columns.Add("SerialNumber", typeof(string));
                    objResultedDataTable.Columns.Add("DeviceLogId", typeof(Int64));
                    objResultedDataTable.Columns.Add("LogDate", typeof(DateTime));
                    objResultedDataTable.Columns.Add("DownloadDate", typeof(DateTime));
                    objResultedDataTable.Columns.Add("LogRecordLocation", typeof(string));
                    objResultedDataTable.Columns.Add("EmployeeCodeInDevice", typeof(string));
                    objResultedDataTable.Columns.Add("EmployeeCode", typeof(string));
                    objResultedDataTable.Columns.Add("CompanySName", typeof(string));
                    objResultedDataTable.Columns.Add("DepartmentSName", typeof(string));
                    objResultedDataTable.Columns.Add("Grade", typeof(string));
                    objResultedDataTable.Columns.Add("Team", typeof(string));
                    objResultedDataTable.Columns.Add("EmployeeName", typeof(string));
                    objResultedDataTable.Columns.Add("AttDirection", typeof(string));
                    objResultedDataTable.Columns.Add("WorkCode", typeof(string));
                    objResultedDataTable.Columns.Add("IsFTPUpload", typeof(string));
                    objResultedDataTable.Columns.Add("WorkCodeName", typeof(string));
                    objResultedDataTable.Columns.Add("DeviceLocation", typeof(string));
                    objResultedDataTable.Columns.Add("IpAddress", typeof(string));


                    // Enumerating here executes the join. A row whose copy throws is logged and
                    // skipped, so one bad row leaves the other rows in the result.
                    foreach (var DR in resultJoined)
                    {
                        // Declared outside the try so the catch can name the employee; it is still
                        // empty if the failure happens before the employee code is assigned.
                        string EmployeeCodeInDevice1 = "";
                        try
                        {
                            DataRow dr = objResultedDataTable.NewRow();
                            dr["EmployeeId"] = Convert.ToInt32(DR.EmployeeId);
                            dr["DeviceId"] = Convert.ToInt32(DR.DeviceId);
                            dr["MachineId"] = Convert.ToString(DR.MachineId);
                            dr["DeviceSName"] = Convert.ToString(DR.DeviceSName);
                            dr["SerialNumber"] = Convert.ToString(DR.SerialNumber);
                            dr["DeviceLogId"] = Convert.ToInt64(DR.DeviceLogId);
                            dr["LogDate"] = Convert.ToDateTime(DR.LogDate);
                            dr["DownloadDate"] = Convert.ToDateTime(DR.DownloadDate);
                            dr["LogRecordLocation"] = Convert.ToString(DR.LogRecordLocation);
                            dr["EmployeeCodeInDevice"] = Convert.ToString(DR.EmployeeCodeInDevice);
                            EmployeeCodeInDevice1 = Convert.ToString(DR.EmployeeCodeInDevice);
                            dr["EmployeeCode"] = Convert.ToString(DR.EmployeeCode);
                            dr["CompanySName"] = Convert.ToString(DR.CompanySName);
                            dr["DepartmentSName"] = Convert.ToString(DR.DepartmentSName);
                            dr["Grade"] = Convert.ToString(DR.Grade);
                            dr["Team"] = Convert.ToString(DR.Team);
                            dr["EmployeeName"] = Convert.ToString(DR.EmployeeName);
                            dr["AttDirection"] = Convert.ToString(DR.AttDirection);
                            dr["WorkCode"] = Convert.ToString(DR.WorkCode).Trim();
                            dr["DeviceLocation"] = Convert.ToString(DR.DeviceLocation).Trim();
                            dr["IsFTPUpload"] = Convert.ToString(DR.IsFTPUpload).Trim();
                            dr["IpAddress"] = Convert.ToString(DR.IPAddress).Trim();
                            string workcodename = "";//work code for device log
                            // One work-code lookup runs for every joined row, using the trimmed
                            // WorkCode as the key.
                            workcodename = new WorkCodeDAL().GetworkCodeNameByCode(Convert.ToString(DR.WorkCode).Trim());
                            dr["WorkCodeName"] = workcodename;

                            objResultedDataTable.Rows.Add(dr);
                        }
                        catch (Exception ex)
                        {
                            log.Info("Error occured for Employee - " + EmployeeCodeInDevice1 + Environment.NewLine + ex.Message);
                        }

                    }
                    log.Info("objResultedDataTable-  " + objResultedDataTable.Rows.Count.ToString());
                    // The intermediate tables are disposed once copied; objResultedDataTable is
                    // not disposed because it is the return value.
                    objDeviceTable.Dispose();
                    objDeviceLogsTable.Dispose();
                    objTable.Dispose();
                    objEmployeeTable.Dispose();
                }

            }
            catch (Exception ex)
            {
                // Catches failures from any branch, including the month-table name conversion; the
                // IsFTPUpload case is handled without logging the message.
                if (ex.Message.ToLower().Contains("isftpupload"))
                {
                    new DatabaseSettingsDAL().CreateTableComun_IsFTPUpload(FromDate, ToDate);
                }
                else
                {
                    log.Info("GetDeviceLogsDataTable -  " + ex.Message);
                }
            }
            return objResultedDataTable;
        }

        /// <summary>
        /// Builds one SQL Server statement from a template whose sample table name and sample date
        /// clause act as placeholders. Both get replaced: the table with the FromDate month's
        /// table, and the date clause with the caller's whole filter expression. The filter then
        /// becomes the CTE's WHERE condition. Logs are inner-joined to devices, employees,
        /// companies and departments, and the rows come back newest first.
        /// </summary>
        private DataTable GetDeviceLogsDataTable_New(string FromDate, string ToDate, string EmployeeDeviceLogsTableFilterExpression)
        {
            DataTable objResultedDataTable = new DataTable();
            try
            {
                // The table name uses FromDate's month only, for example DeviceLogs_3_ plus the
                // four-digit year for a March date.
                string strDeviceLogsTable = "DeviceLogs_" + Convert.ToDateTime(FromDate).Month.ToString() + "_" + Convert.ToDateTime(FromDate).Year.ToString();
                EmployeeDeviceLogsTableFilterExpression = EmployeeDeviceLogsTableFilterExpression.Replace("DeviceId>5", "Devices.DeviceId>5");
                if (EmployeeDeviceLogsTableFilterExpression.EndsWith("and "))
                {
                    EmployeeDeviceLogsTableFilterExpression = (EmployeeDeviceLogsTableFilterExpression).Remove(EmployeeDeviceLogsTableFilterExpression.LastIndexOf("and "));
                }
                // "order by LogDate" is removed because SQL Server does not accept ORDER BY inside
                // a CTE without TOP, and the outer query already orders by logdate desc.
                EmployeeDeviceLogsTableFilterExpression = EmployeeDeviceLogsTableFilterExpression.Replace("order by LogDate", "").Replace("Devices.DeviceId", strDeviceLogsTable + ".DeviceId");

                // Devices with a null DeviceType are kept along with 'Attendance' devices. Unlike
                // the in-memory branch, employees are not filtered by RecordStatus here, and the
                // UserId match uses the database's own collation.
                string strsql = "WITH    CTE1   AS (  select * from DeviceLogs_3_2022 where LogDate between '2022-03-27 00:00' and '2022-03-27 23:59' ) SELECT Devices.DeviceId, Devices.DeviceSName, Devices.SerialNumber, Devices.MachineId, CTE1.DeviceLogId, CTE1.LogDate, CTE1.DownloadDate, CTE1.LogRecordLocation,                   CTE1.AttDirection, CTE1.WorkCode, CTE1.IsFTPUpload, Employees.EmployeeId, Employees.EmployeeCodeInDevice, Employees.EmployeeCode, Companies.CompanySName,                   Departments.DepartmentSName, Employees.EmployeeName, Devices.DeviceLocation, Employees.Grade, Employees.Team, Devices.IpAddress FROM     CTE1 INNER JOIN                  Devices ON CTE1.DeviceId = Devices.DeviceId INNER JOIN                  Employees ON CTE1.UserId = Employees.EmployeeCodeInDevice INNER JOIN                  Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN                  Departments ON Employees.DepartmentId = Departments.DepartmentId where Devices.DeviceType='Attendance' or Devices.DeviceType is null  order by logdate desc";

                // Each placeholder text appears once in the template, so each Replace changes
                // exactly one spot.
                strsql = strsql.Replace("DeviceLogs_3_2022", strDeviceLogsTable).Replace("LogDate between '2022-03-27 00:00' and '2022-03-27 23:59'", EmployeeDeviceLogsTableFilterExpression);
                log.Info("GetDeviceLogsDataTable_New strsql->" + strsql);

                DataGridDAL objDataGrid = new DataGridDAL();
                objDataGrid.getDataGridRecordsWithSQL(strsql, ref objResultedDataTable, "");
                // WorkCodeName is added after the fill so this result carries the same extra
                // column as the in-memory branch; it is filled by one lookup per row.
                objResultedDataTable.Columns.Add("WorkCodeName", typeof(string));
                WorkCodeDAL objWorkCodeDAL = new WorkCodeDAL();
                foreach (DataRow dr in objResultedDataTable.Rows)
                {
                    dr["WorkCodeName"] = objWorkCodeDAL.GetworkCodeNameByCode(Convert.ToString(dr["WorkCode"]).Trim());
                }
                log.Info("GetDeviceLogsDataTable_New Total Records Count->" + objResultedDataTable.Rows.Count.ToString());
            }
            catch (Exception ex)
            {
                // Unlike the outer method, this catch also logs the message when it creates the
                // IsFTPUpload column.
                if (ex.Message.ToLower().Contains("isftpupload"))
                {
                    new DatabaseSettingsDAL().CreateTableComun_IsFTPUpload(FromDate, ToDate);
                }
                log.Info("GetDeviceLogsDataTable_New Total Error occured->" + ex.Message);
            }
            return objResultedDataTable;
        }

        /// <summary>
        /// Downloads logs from each checked device through the zkemkeeper COM SDK. One CZKEMClass
        /// instance is reused for every device, so each device's comm password is set on it before
        /// that device's connect. Devices that fail to connect are logged and skipped.
        /// </summary>
        private void backgroundWorker_ExportDeviceLogs_DoWork()
        {
            // The flag is set at the start and is not cleared anywhere in this method.
            this.IsDownloadLogsRunning = true;
            CZKEMClass objAxCZKEM = new CZKEMClass();
            log.Info("{" + DateTime.Now.ToString() + "}Collect and ExportDeviceLogs Started.");

            SettingsDAL objSetDAL = new SettingsDAL();
            // CheckedDeviceIds is a comma-separated id list; a trailing comma is removed, so
            // "3,7," becomes "3,7".
            string strCheckedDeviceIds = objSetDAL.GetDataCollectorServiceDetails("").CheckedDeviceIds;
            if (strCheckedDeviceIds != null && strCheckedDeviceIds.EndsWith(","))
            {
                strCheckedDeviceIds = strCheckedDeviceIds.Remove(strCheckedDeviceIds.LastIndexOf(","));
            }
            // Controller logs are inserted once, before any device is contacted, and only when
            // multi-account mode is off.
            if (!this.IsUseMultiAccount)
            {
                InsertControllerLogs();
            }
            if (!string.IsNullOrEmpty(strCheckedDeviceIds))
            {
                // Empty entries such as the middle one in "3,,7" are skipped. An id that is not a
                // number within the Int16 range makes Convert.ToInt16 throw, which leaves this
                // method before SaveDownloadLogsFile.
                for (int i5 = 0; i5 < strCheckedDeviceIds.Split(new char[] { ',' }).Length; i5++)
                {
                    string strCheckedDeviceId = strCheckedDeviceIds.Split(new char[] { ',' })[i5];
                    if (!string.IsNullOrWhiteSpace(strCheckedDeviceId))
                    {
                        int BIOTOCHECK = Convert.ToInt16(strCheckedDeviceId);
                        Biometric objBio = new DeviceDAL().GetDeviceDetails(BIOTOCHECK);
                        string direction = objBio.BiometricDirection;
                        string LastLogDate = objBio.LastLogDownloadDate;
                        string IPADDRESS = objBio.BiometricIpAddress;
                        string MACHINEID = objBio.BiometricSName;
                        string commKey = objBio.CommKey;
                        if (string.IsNullOrWhiteSpace(commKey))
                        {
                            commKey = "0";
                        }

                        // A device with a blank IP address is skipped without a log entry.
                        if (IPADDRESS.Trim() != "")
                        {
                            log.Info("{" + DateTime.Now.ToString() + "}IPAddress-Device -" + MACHINEID + " - " + IPADDRESS);
                            // A non-zero key is masked as "****" in the log; only the default "0"
                            // is written in clear.
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device -" + MACHINEID + " - " + (commKey != "0" ? "****" : "0"));
                            // The password is set before Connect_Net, so the connection attempt
                            // uses it; a key of "0" sets none in place of an earlier device's key.
                            objAxCZKEM.SetCommPassword(Convert.ToInt32(commKey));
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device set successfully.");

                            // Connects to the device's IP on port 4370; when it fails the loop
                            // goes on to the next device.
                            if (objAxCZKEM.Connect_Net(IPADDRESS, 4370))
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " connected successfully.");

                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Logs Downloaded Started.");
                                // DownLoadLogs works through the connected SDK object. The device
                                // is then re-enabled with machine number 1 before the disconnect.
                                DownLoadLogs(BIOTOCHECK, MACHINEID, direction, LastLogDate, objAxCZKEM);
                                objAxCZKEM.EnableDevice(1, true);
                                objAxCZKEM.Disconnect();
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Logs Downloaded Completed.");
                                objAxCZKEM.RefreshData(1);
                            }
                            else
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Unable to connect.");
                            }
                        }
                    }
                }
            }
            // Runs once after the whole device list, even when no device connected.
            SaveDownloadLogsFile();
        }

        /// <summary>
        /// Same device loop as the ZK method, but through the AnvizNew SDK. Here the comm key is
        /// only logged and is never passed to the SDK, and InsertControllerLogs is not called.
        /// </summary>
        private void backgroundWorker_ExportDeviceLogs_DoWork_Anviz()
        {
            this.IsDownloadLogsRunning = true;
            log.Info("{" + DateTime.Now.ToString() + "}Collect and ExportDeviceLogs Started.");

            SettingsDAL objSetDAL = new SettingsDAL();
            string strCheckedDeviceIds = objSetDAL.GetDataCollectorServiceDetails("").CheckedDeviceIds;
            if (strCheckedDeviceIds != null && strCheckedDeviceIds.EndsWith(","))
            {
                strCheckedDeviceIds = strCheckedDeviceIds.Remove(strCheckedDeviceIds.LastIndexOf(","));
            }

            if (!string.IsNullOrEmpty(strCheckedDeviceIds))
            {
                for (int i5 = 0; i5 < strCheckedDeviceIds.Split(new char[] { ',' }).Length; i5++)
                {
                    string strCheckedDeviceId = strCheckedDeviceIds.Split(new char[] { ',' })[i5];
                    if (!string.IsNullOrWhiteSpace(strCheckedDeviceId))
                    {
                        int BIOTOCHECK = Convert.ToInt16(strCheckedDeviceId);
                        Biometric objBio = new DeviceDAL().GetDeviceDetails(BIOTOCHECK);
                        string direction = objBio.BiometricDirection;
                        string LastLogDate = objBio.LastLogDownloadDate;
                        string IPADDRESS = objBio.BiometricIpAddress;
                        string MACHINEID = objBio.BiometricSName;
                        string commKey = objBio.CommKey;
                        if (string.IsNullOrWhiteSpace(commKey))
                        {
                            commKey = "0";
                        }

                        if (IPADDRESS.Trim() != "")
                        {
                            log.Info("{" + DateTime.Now.ToString() + "}IPAddress-Device -" + MACHINEID + " - " + IPADDRESS);
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device -" + MACHINEID + " - " + (commKey != "0" ? "****" : "0"));
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device set successfully.");
                            // Registers the device under number 0 with its IP; a return of 1
                            // counts as connected, and any other value is logged as a failure.
                            int iret = AnvizNew.CKT_RegisterNet(0, IPADDRESS);
                            if (iret == 1)
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " connected successfully.");

                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Logs Downloaded Started.");
                                // DownLoadLogs_Anviz takes no connection object and works on the
                                // registered connection, which CKT_Disconnect closes afterwards.
                                DownLoadLogs_Anviz(BIOTOCHECK, MACHINEID, direction, LastLogDate);
                                AnvizNew.CKT_Disconnect();

                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Logs Downloaded Completed.");


                            }
                            else
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Unable to connect.");
                            }
                        }
                    }
                }
            }
            SaveDownloadLogsFile();
        }


        /// <summary>
        /// Same device loop through the FKAttendDLL SDK. Direction and last download date are not
        /// read here because DownLoadLogs_Hysoon takes them from objBio itself.
        /// </summary>
        private void backgroundWorker_ExportDeviceLogs_DoWork_Hysoon()
        {
            this.IsDownloadLogsRunning = true;
            log.Info("{" + DateTime.Now.ToString() + "}Collect and ExportDeviceLogs Started.");

            SettingsDAL objSetDAL = new SettingsDAL();
            string strCheckedDeviceIds = objSetDAL.GetDataCollectorServiceDetails("").CheckedDeviceIds;
            if (strCheckedDeviceIds != null && strCheckedDeviceIds.EndsWith(","))
            {
                strCheckedDeviceIds = strCheckedDeviceIds.Remove(strCheckedDeviceIds.LastIndexOf(","));
            }

            if (!string.IsNullOrEmpty(strCheckedDeviceIds))
            {
                for (int i5 = 0; i5 < strCheckedDeviceIds.Split(new char[] { ',' }).Length; i5++)
                {
                    string strCheckedDeviceId = strCheckedDeviceIds.Split(new char[] { ',' })[i5];
                    if (!string.IsNullOrWhiteSpace(strCheckedDeviceId))
                    {
                        int BIOTOCHECK = Convert.ToInt16(strCheckedDeviceId);
                        Biometric objBio = new DeviceDAL().GetDeviceDetails(BIOTOCHECK);

                        string IPADDRESS = objBio.BiometricIpAddress;
                        string MACHINEID = objBio.BiometricSName;
                        string commKey = objBio.CommKey;
                        if (string.IsNullOrWhiteSpace(commKey))
                        {
                            commKey = "0";
                        }

                        if (IPADDRESS.Trim() != "")
                        {
                            log.Info("{" + DateTime.Now.ToString() + "}IPAddress-Device -" + MACHINEID + " - " + IPADDRESS);
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device -" + MACHINEID + " - " + (commKey != "0" ? "****" : "0"));
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device set successfully.");


                            // Opens the connection as machine number 1 with the fixed arguments
                            // shown. DownLoadLogs_Hysoon and the disconnect use that same machine
                            // number, so the three must stay in step.
                            int iRet = FKAttendDLL.FK_ConnectNet(1, IPADDRESS, 5005, 5000, 0, 0, 1261);
                            if (iRet == 1)
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " connected successfully.");

                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Logs Downloaded Started.");

                                DownLoadLogs_Hysoon(objBio);

                                FKAttendDLL.FK_DisConnect(1);

                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Logs Downloaded Completed.");


                            }
                            else
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + MACHINEID + " Unable to connect.");
                            }
                        }
                    }
                }
            }
            SaveDownloadLogsFile();
        }



        /// <summary>
        /// Must be called while an FK connection on machine number 1 is open. It enables the
        /// device, loads the general log data, and reads records one by one until the SDK stops
        /// returning 1. Each record at or after the device's LastLogDownloadDate is stored with
        /// AddDeviceLogs and, when configured, copied to the parallel database.
        /// </summary>
        public void DownLoadLogs_Hysoon(Biometric objDevice)
        {
            // These values carry over between loop passes. Only the numeric read sets
            // enrollNumber, and only the string-id read sets strEnrollNumber.
            uint enrollNumber = 0;
            string strEnrollNumber = "0";
            int Newdownloadcount = 0;
            int verifyMode = 0;
            int inOutMode = 0;
            DateTime dwTime = DateTime.MinValue;
            int DeviceStatus = 0;
            FKAttendDLL.FK_GetDeviceStatus(1, 6, ref DeviceStatus);
            FKAttendDLL.FK_EnableDevice(1, 1);

            // Only a return of 1 starts the read loop; otherwise no records are read, and the
            // method just re-enables the device at the end.
            int iRet = FKAttendDLL.FK_LoadGeneralLogData(1, 0);

            // String-id support is checked once, so every record in this download is read with the
            // same call.
            int iSTRID = FKAttendDLL.FK_GetLogDataIsSupportStringID(1);

            WriteDownalodLogs("IsSupportStringId -" + iSTRID.ToString());
            if (iRet == 1)
            {
                int iCount = 0;
                int iGLCount = 1;
                while (iGLCount == 1)
                {
                    if (iSTRID == 1)
                    {
                        // A 16-space buffer is passed by ref for the SDK to fill, and the padding
                        // is trimmed afterwards.
                        strEnrollNumber = new string(' ', 16);
                        iGLCount = FKAttendDLL.FK_GetGeneralLogData_StringID_Workcode(1, ref strEnrollNumber, ref verifyMode, ref inOutMode, ref dwTime, ref Newdownloadcount);
                        strEnrollNumber = strEnrollNumber.Trim();
                        WriteDownalodLogs("strEnrollNumber -" + strEnrollNumber + " and DeviceLogDateTime-" + dwTime.ToString());
                    }
                    else
                    {
                        iGLCount = FKAttendDLL.FK_GetGeneralLogData(1, ref enrollNumber, ref verifyMode, ref inOutMode, ref dwTime);
                        WriteDownalodLogs("EnrollNumber -" + enrollNumber.ToString() + " and DeviceLogDateTime-" + dwTime.ToString());
                    }

                    WriteDownalodLogs("IsLogDataAvailable -" + iGLCount.ToString());

                    // The first read that does not return 1 ends the loop, so that read's values
                    // are never stored.
                    if (iGLCount != 1)
                    {
                        break;
                    }

                    // iCount counts every record read, including ones older than the cutoff, and
                    // is passed along with each stored record.
                    iCount++;
                    // The comparison is inclusive, so a record stamped exactly at
                    // LastLogDownloadDate is stored again. The date text is parsed with
                    // Convert.ToDateTime on each pass.
                    if (Convert.ToDateTime(dwTime) >= Convert.ToDateTime(objDevice.LastLogDownloadDate))
                    {
                        // Starts as "in"; codes in the first list also give "in", codes in the
                        // second give "out", and any unlisted code stays "in".
                        string Direction = "in";
                        if (inOutMode.Equals(1) || inOutMode.Equals(3) || inOutMode.Equals(5) || inOutMode.Equals(2321) || inOutMode.Equals(17) || inOutMode.Equals(16777225) || inOutMode.Equals(16777216) || inOutMode.Equals(285212681) || inOutMode.Equals(2309) || inOutMode.Equals(2307) || inOutMode.Equals(2305))
                        {
                            Direction = "in";
                        }
                        else if (inOutMode.Equals(2) || inOutMode.Equals(4) || inOutMode.Equals(6) || inOutMode.Equals(2337) || inOutMode.Equals(33) || inOutMode.Equals(2306) || inOutMode.Equals(2308) || inOutMode.Equals(2310) || inOutMode.Equals(553648137) || inOutMode.Equals(33554432) || inOutMode.Equals(301989897) || inOutMode.Equals(33554441) || inOutMode.Equals(18))
                        {
                            Direction = "out";
                        }


                        string strAttDirection = Direction;

                        // The device's direction setting overrides the record: "In Device" forces
                        // in, "Out Device" forces out, the System setting keeps the code-based
                        // value, and "Alternate" stores an empty direction. Any other setting
                        // keeps the code-based value. The raw code-based value is still saved
                        // separately under "Direction".
                        if (objDevice.BiometricDirection == "In Device")
                        {
                            strAttDirection = "in"; ;
                        }
                        else if (objDevice.BiometricDirection == "Out Device")
                        {
                            strAttDirection = "out";
                        }
                        else if (objDevice.BiometricDirection == "System Direction(In\\Out Device)")
                        {
                            strAttDirection = Direction;
                        }
                        else if (objDevice.BiometricDirection == "Alternate In\\Out Device")
                        {
                            strAttDirection = "";
                        }

                        string DeviceLogUserId;
                        // In string-id mode enrollNumber stays 0, so the string id is used. In
                        // numeric mode a non-zero number is used. A numeric record with number 0
                        // falls back to strEnrollNumber, which is still "0".
                        if (enrollNumber > 0)
                        {
                            DeviceLogUserId = enrollNumber.ToString();
                        }
                        else
                        {
                            DeviceLogUserId = strEnrollNumber;
                        }

                        // DownloadDate is stamped to the minute and LogDate to the second.
                        // WorkCode and StatusCode are fixed at "0", every record is marked
                        // approved, and the location fields hold a single space.
                        Hashtable ht = new Hashtable
                    {
                        {
                            "DeviceId",
                            objDevice.BiometricId
                        },
                        {
                            "DownloadDate",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                        },
                        {
                            "UserId",
                            DeviceLogUserId
                        },
                        {
                            "LogDate",
                            dwTime.ToString("yyyy-MM-dd HH:mm:ss")
                        },
                        {
                            "Direction",
                            Direction
                        },
                        {
                            "AttDirection",
                            strAttDirection
                        },
                        {
                            "WorkCode",
                            "0"
                        },
                        {
                            "StatusCode",
                            "0"
                        },
                        {
                            "VerificationMode",
                            verifyMode
                        },
                        {
                            "IsApproved",
                            "1"
                        },
                        {
                            "LOGRECORDLOCATION",
                            " "
                        },
                        {
                            "Lattitude",
                            " "
                        },
                        {
                            "Longitude",
                            " "
                        },
                        {
                            "NetworkLattitude",
                            " "
                        }
                    };
                        DeviceDAL objDevicedAL = new DeviceDAL();
                        // Exceptions from AddDeviceLogs are not caught here and end the download
                        // for this device, skipping the final FK_EnableDevice.
                        objDevicedAL.AddDeviceLogs(ht, iCount);
                        try
                        {
                            // The parallel copy runs only when a parallel export is configured and
                            // enabled. Its failures are logged and the loop moves on to the next
                            // record.
                            if (this.objParallelDatabaseExport != null && Convert.ToBoolean(this.objParallelDatabaseExport.IsParallelDatabaseExport))
                            {
                                objDevicedAL.InsertParallelDatabaseLogs(objDevice, this.objParallelDatabaseExport, DeviceLogUserId.Trim(), dwTime.ToString("yyyy-MM-dd HH:mm:ss"), strAttDirection, "", "");
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error-{" + DateTime.Now.ToString() + "}InsertParallelDatabaseLogs -" + ex.Message);
                        }
                    }

                }
            }


            // Re-enables the device whether or not any records were loaded.
            FKAttendDLL.FK_EnableDevice(1, 1);
        }




    }
}

/*
 * Data-access routines for attendance devices and leave approval, which build SQL text and run it
 * through the inherited eTime_ helpers against the Employees, Devices, Locations, UsersFP and
 * monthly punch tables. Punch logs live in one table per month, named DeviceLogs_ followed by the
 * unpadded month and the four-digit year, so every log lookup first derives that name from a date.
 * Comma-separated id lists pass through ToIdList, which reformats each token as a long before it
 * enters an IN clause. Approving a regularization runs in a fixed order: a lock check, a reset of
 * the attendance entry, the log update, then a recalculation.
 */
using eTimeMate;
using ralroNor.ClassObj;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text;
namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();

        #region "Member Variable"
        /// <summary>
        /// Logger named after the declaring type, resolved through reflection once when the type is
        /// initialised.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion 

        #region LeaveMobileApp

        /// <summary>
        /// Returns comp-off requests still at IsApproved=0 whose WOP_HPDate falls in the range,
        /// with both ends included; a blank id list drops the employee filter and returns every
        /// employee's pending requests.
        /// </summary>
        public System.Data.DataTable GetCompOffAccrualEntries(string EmployeeIds, DateTime FromDate, DateTime ToDate)
        {
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                // A trailing comma would leave an empty last token that long.Parse rejects, so a 0
                // is appended: "12,15," becomes "12,15,0", which also adds id 0 to the IN list.
                EmployeeIds = EmployeeIds + "0";
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                // The ids are only reformatted when present, because ToIdList cannot split a null
                // string.
                EmployeeIds = ToIdList(EmployeeIds);
            }

            DataTable oneDataTable = new DataTable();

            // Dates are written between # delimiters in yyyy-MM-dd form, so any time of day in
            // FromDate or ToDate is dropped. WOP_HPDate is selected twice, and every row gets the
            // literal 'Applied' as AppStatus.
            string sql = "SELECT EmployeeCompOffRequestId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, WOP_HPDate,WOP_HPDate, EmployeeCompOffRequest.Remarks, EmployeeCompOffRequest.LeaveStatus,'Applied' as AppStatus FROM EmployeeCompOffRequest INNER JOIN Employees ON EmployeeCompOffRequest.EmployeeId = Employees.EmployeeId where WOP_HPDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd")  +"# and Employees.EmployeeId in(" + EmployeeIds + ") and IsApproved=0";
            // The query is rebuilt without the IN clause, because an empty list would produce
            // "in()".
            if(string.IsNullOrWhiteSpace(EmployeeIds))
            {
                sql = "SELECT EmployeeCompOffRequestId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, WOP_HPDate,WOP_HPDate, EmployeeCompOffRequest.Remarks, EmployeeCompOffRequest.LeaveStatus,'Applied' as AppStatus FROM EmployeeCompOffRequest INNER JOIN Employees ON EmployeeCompOffRequest.EmployeeId = Employees.EmployeeId where WOP_HPDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "#  and IsApproved=0";
            }

            eTime_FillDataTable(sql, "", oneDataTable);
            return oneDataTable;
        }
        /// <summary>
        /// Same id handling as the comp-off query, applied to pending overtime rows by
        /// AttendanceDate; here ActualOverTime is returned under the AppStatus alias.
        /// </summary>
        public System.Data.DataTable GetOverTimeApprovalEntries(string EmployeeIds, DateTime FromDate, DateTime ToDate)
        {
            if (!string.IsNullOrWhiteSpace(EmployeeIds) && EmployeeIds.EndsWith(","))
            {
                EmployeeIds = EmployeeIds + "0";
            }
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                EmployeeIds = ToIdList(EmployeeIds);
            }
            DataTable oneDataTable = new DataTable();

            string sql = "SELECT EmployeeOTApprovedId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, AttendanceDate, EmployeeOTApproved.Remarks, EmployeeOTApproved.OverTime,EmployeeOTApproved.ActualOverTime as AppStatus FROM EmployeeOTApproved INNER JOIN Employees ON EmployeeOTApproved.EmployeeId = Employees.EmployeeId where AttendanceDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "# and Employees.EmployeeId in(" + EmployeeIds + ") and IsApproved=0";
            if (string.IsNullOrWhiteSpace(EmployeeIds))
            {
                sql = "SELECT EmployeeOTApprovedId,Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, AttendanceDate, EmployeeOTApproved.Remarks, EmployeeOTApproved.OverTime,EmployeeOTApproved.ActualOverTime as AppStatus FROM EmployeeOTApproved INNER JOIN Employees ON EmployeeOTApproved.EmployeeId = Employees.EmployeeId where AttendanceDate between #" + FromDate.ToString("yyyy-MM-dd") + "# and #" + ToDate.ToString("yyyy-MM-dd") + "# and IsApproved=0";
            }
            eTime_FillDataTable(sql, "", oneDataTable);
            return oneDataTable;
        }


        /// <summary>
        /// Trims each token, parses it as a long and rejoins the results, so " 3, 007,12" becomes
        /// "3,7,12". An empty or non-numeric token throws FormatException, and a value beyond long
        /// range throws OverflowException.
        /// </summary>
        private static string ToIdList(string ids)
        {
            return string.Join(",", ids.Split(',').Select(id => long.Parse(id.Trim()).ToString()));
        }

        #endregion

        public bool IsAlreadyRunningGetLogDataOrGetUserInfoCommand(string SerialNumber)
        {
            return false;
        }
        #region "Get Devices"
        public BiometricLogs GetDeviceLogsDetailsByDeviceLogId(string LogDate, string DeviceLogId)
        {

            BiometricLogs oneBiometricLog = new BiometricLogs();
            // The month is not zero-padded, so a March date maps to DeviceLogs_3_ followed by the
            // year, matching the "M_yyyy" naming used in ExportEmployeeBioDetails.
            string TableName = "DeviceLogs_" + Convert.ToDateTime(LogDate).Month.ToString() + "_" + Convert.ToDateTime(LogDate).Year.ToString();


            // DeviceLogId is compared as a quoted string, with each single quote doubled.
            string query = "SELECT * from " + TableName + " where DeviceLogId='" + (DeviceLogId ?? "").Replace("'", "''") + "'";

            DataTable oneData = eTime_ReturnDataTable(query, "");
            // When no row matches, the BiometricLogs object comes back with its default field
            // values rather than null.
            if (oneData.Rows.Count > 0)
            {
                DataRow oneRow = oneData.Rows[0];
                // Convert.ToInt16 throws OverflowException for a DeviceId above 32767.
                oneBiometricLog.BiometricId = Convert.ToInt16(oneRow["DeviceId"]);
                oneBiometricLog.PunchAttDirection = oneRow["AttDirection"].ToString();
                // Both timestamps are normalised to "yyyy-MM-dd HH:mm:ss" strings, whatever the
                // column type holds.
                oneBiometricLog.DBInsertionDate = Convert.ToDateTime(oneRow["DownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                oneBiometricLog.SwipeDate = Convert.ToDateTime(oneRow["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                oneBiometricLog.EmployeeCodeInDevice = oneRow["UserId"].ToString();
                oneBiometricLog.WorkCode = oneRow["WorkCode"].ToString();
            }
            oneData.Dispose();



            return oneBiometricLog;
        }
        /// <summary>
        /// Returns a status message instead of throwing when the day is locked. LogDate picks both
        /// the lock window, a single day, and the monthly log table. StaffId is used for the lock
        /// check and the final recalculation, while the device user code is read from the log row
        /// itself.
        /// </summary>
        public string ApproveDeclineAttRegularization(string LogDate, Int64 DeviceLogId, int IsApproved, string ApprovedBy, string LogsApproveDeclineDateTime,string StaffId)
        {
            AttMonthDAL aMDAL = new AttMonthDAL();
            // The lock check passes the same day as start and end, so only that one date is
            // tested.
            if (aMDAL.IsAttendanceLocked(Convert.ToDateTime(LogDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(LogDate).ToString("yyyy-MM-dd"), StaffId))
            {
                return "Attendance is locked for selected date range.";
            }
            AttendanceLogDAL oneAttendanceLogDAL = new AttendanceLogDAL();

            string TableName = "DeviceLogs_" + Convert.ToDateTime(LogDate).Month.ToString() + "_" + Convert.ToDateTime(LogDate).Year.ToString();

            string query = "select UserId from " + TableName + " where DeviceLogId=" + DeviceLogId.ToString();

            // ExecuteScalar yields null when the DeviceLogId has no row, and in that case the
            // attendance entry is not reset.
            object EmployeeCodeInDevice = eTime_ExecuteScalar(query, "");

            if (EmployeeCodeInDevice != null)
            {
                // Clears the stored attendance entry for this device user on the log date before
                // the approval flag changes, so the recalculation below starts from fresh data.
                oneAttendanceLogDAL.UpdateAttendanceEntryByEmployeeCodeInDevice(EmployeeCodeInDevice.ToString(), LogDate, 0);
            }
            try
            {
                // IsApproved is written as a number and the two text fields as quoted strings with
                // doubled quotes.
                query = "Update " + TableName + " set IsApproved=" + IsApproved.ToString() + ",ApprovedBy='" + (ApprovedBy ?? "").Replace("'", "''") + "',LogsApproveDeclineDateTime='" + (LogsApproveDeclineDateTime ?? "").Replace("'", "''") + "' where DeviceLogId=" + DeviceLogId.ToString();
                eTime_ExecuteNonQuery(query, "");
            }
            catch (Exception ex)
            {
                // On failure the exception message and table name go to CreateMissedColumn, and
                // the same update is retried once; a second failure is not caught and reaches the
                // caller.
                CreateMissedColumn(TableName, ex.Message);
                eTime_ExecuteNonQuery(query, "");
            }
            // Recalculates only the log date, with both bounds set to its Date part, so the
            // approval change is reflected in the computed attendance.
            oneAttendanceLogDAL.CalculateAttendanceByEmployeeId(StaffId, Convert.ToDateTime(LogDate).Date, Convert.ToDateTime(LogDate).Date);
            return "AttRegularization updated successfully.";
        }

        /// <summary>
        /// Converts the text DeviceLocation column to an integer key into Locations. The device
        /// rows are read before the column is dropped, because the drop erases every stored
        /// location name and the snapshot is the only copy left for the remapping below.
        /// </summary>
        public void MigrateLocationNametoLocationIdDevice()
        {
            string sql = "SELECT DeviceId,DeviceLocation from Devices Where DeviceLocation is not null and DeviceLocation<>''";
            DataGridDAL oneDataGridDAL = new DataGridDAL();
            DataTable oneDataTableDevice = oneDataGridDAL.getDataGridRecordsWithSQL(sql, "");
            string DeviceLocationSQL = "";

            // The SQL Server branch and the fallback branch run identical statements; only Oracle
            // needs the ADD( ... NUMBER(10,0)) form.
            if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                DeviceLocationSQL = "ALTER TABLE Devices DROP COLUMN DeviceLocation";
                eTime_ExecuteNonQuery(DeviceLocationSQL, "");

                DeviceLocationSQL = "ALTER TABLE Devices ADD DeviceLocation int";
                eTime_ExecuteNonQuery(DeviceLocationSQL, "");
            }
            else if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
            {
                DeviceLocationSQL = "ALTER TABLE Devices DROP COLUMN DeviceLocation";
                eTime_ExecuteNonQuery(DeviceLocationSQL, "");

                DeviceLocationSQL = "ALTER TABLE Devices ADD( DeviceLocation NUMBER(10,0))";
                eTime_ExecuteNonQuery(DeviceLocationSQL, "");
            }
            else
            {
                DeviceLocationSQL = "ALTER TABLE Devices DROP COLUMN DeviceLocation";
                eTime_ExecuteNonQuery(DeviceLocationSQL, "");

                DeviceLocationSQL = "ALTER TABLE Devices ADD DeviceLocation int";
                eTime_ExecuteNonQuery(DeviceLocationSQL, "");
            }

            sql = "Select LocationId from Locations Where LocationCode='None'";
            // A 0 result is taken to mean no 'None' location exists, so one is inserted and its id
            // read back; devices without a location end up pointing at it.
            int LocationIdForDefaultZeor = eTime_ExecuteScalarInt(sql, "");
            if (LocationIdForDefaultZeor == 0)
            {
                string LocationSQL = "INSERT INTO Locations( LocationName, LocationCode) VALUES ('None','None')";
                eTime_ExecuteNonQuery(LocationSQL, "");
                sql = "Select LocationId from Locations Where LocationCode='None'";
                LocationIdForDefaultZeor = eTime_ExecuteScalarInt(sql, "");
            }

            // ToTable(true, ...) yields the distinct DeviceLocation values, so each location name
            // is looked up or created once, however many devices share it.
            foreach (DataRow oneDataRow in oneDataTableDevice.DefaultView.ToTable(true, new string[] { "DeviceLocation" }).Rows)
            {
                // Single quotes are removed rather than doubled, so the name stored in Locations
                // is the text without apostrophes.
                sql = "Select LocationId from Locations Where LocationCode='" + oneDataRow["DeviceLocation"].ToString().Replace("'", "") + "'";

                int LocationId = eTime_ExecuteScalarInt(sql, "");
                if (LocationId == 0)
                {
                    string LocationSQL = "INSERT INTO Locations( LocationName, LocationCode) VALUES ('" + oneDataRow["DeviceLocation"].ToString().Replace("'", "") + "','" + oneDataRow["DeviceLocation"].ToString().Replace("'", "") + "')";
                    eTime_ExecuteNonQuery(LocationSQL, "");
                    sql = "Select LocationId from Locations Where LocationCode='" + oneDataRow["DeviceLocation"].ToString().Replace("'", "") + "'";
                    LocationId = eTime_ExecuteScalarInt(sql, "");
                }
                // Select filters the in-memory snapshot, not the database, which no longer holds
                // the text values after the column was rebuilt.
                foreach (DataRow oneEmpRow in oneDataTableDevice.Select("DeviceLocation='" + oneDataRow["DeviceLocation"].ToString().Replace("'", "") + "'"))
                {
                    string DeviceSQL = "UPDATE Devices SET DeviceLocation=" + LocationId.ToString() + " WHERE DeviceId=" + oneEmpRow["DeviceId"].ToString();
                    eTime_ExecuteNonQuery(DeviceSQL, "");
                }
            }
            // Devices that had no location text were left out of the snapshot and are still unset
            // after the column was re-added; this assigns them the 'None' location.
            sql = "UPDATE Devices SET DeviceLocation=" + LocationIdForDefaultZeor.ToString() + " WHERE DeviceLocation=0 OR DeviceLocation='' OR DeviceLocation is null";
            eTime_ExecuteNonQuery(sql, "");
        }

        public void InsertDeviceUserChangePrivilege(string DeviceId, string UserId, string PreviousPrivilege, string NewPrivilege, string LastModifiedBy)
        {
            // DeviceId is parsed as a long, so a non-numeric value throws before any SQL runs;
            // ModifiedDate is the server's local current time.
            string query = "INSERT INTO DeviceUserChangePrivilege(DeviceId, UserId, PreviousPrivilege, NewPrivilege, LastModifiedBy, ModifiedDate) "
                   + "VALUES (" + long.Parse(DeviceId.Trim()).ToString() + ",'" + (UserId ?? "").Replace("'", "''") + "','" + (PreviousPrivilege ?? "").Replace("'", "''") + "','" + (NewPrivilege ?? "").Replace("'", "''") + "','" + (LastModifiedBy ?? "").Replace("'", "''")
                   + "',#" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#)";

            eTime_ExecuteNonQuery(query, "");
        }

        /// <summary>
        /// Gathers this user's stored templates from the listed devices. FPs is replaced with one
        /// template per line, each followed by Delimiter, while face ids are appended to whatever
        /// BioIds already holds. Rows whose FaceId was already seen are skipped: rows with FaceId
        /// 1, 1, 2 and templates A, B, C give FPs "A$" and "C$" on separate lines, and append
        /// "1$2$" to BioIds.
        /// </summary>
        public void GetEmployeeTemplates_USeriesModel(string EmployeeCodeInDevice, ref string BioIds, ref string FPs, string DeviceIds, string Delimiter = "$")
        {
            List<string> fidList = new List<string>();
            string query = "select * from UsersFP where EmployeeCodeInDevice='" + (EmployeeCodeInDevice ?? "").Replace("'", "''") + "' and DeviceId in (" + ToIdList(DeviceIds) + ")";
            DataTable oneDataTable = new DataTable();
            eTime_FillDataTable(query, "", oneDataTable);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (DataRow oneDataRow in oneDataTable.Rows)
            {
                string FaceId = (oneDataRow["FaceId"] == System.DBNull.Value ? "" : oneDataRow["FaceId"].ToString()).Trim();
                if (oneDataRow["DeviceId"] != System.DBNull.Value)
                {
                    int DeviceId = Convert.ToInt16(oneDataRow["DeviceId"]);
                }
                // The duplicate check includes the empty FaceId, so only the first row with a
                // blank FaceId contributes its fingerprint.
                if (fidList.IndexOf(FaceId) >= 0)
                {
                    continue;
                }
                fidList.Add(FaceId);
                if (oneDataRow["FingerPrint"].ToString()!="")
                {
                    // AppendLine adds Environment.NewLine after the delimiter, so each template
                    // sits on its own line.
                    stringBuilder.AppendLine(oneDataRow["FingerPrint"].ToString() + Delimiter);
                }
                
                if (FaceId != "") BioIds = BioIds + FaceId + Delimiter;
            }
            oneDataTable.Dispose();            
            FPs = stringBuilder.ToString();
        }

        public void UpdateDeviceLastPingAndDeviceInfo(string SerialNumber, string DeviceModel, string DeviceInfo, string UserCount, string FPCount, string AttLogsCount, string LastPing)
        {
            // LastPing is parsed by Convert.ToDateTime with the current culture, then rewritten in
            // a fixed format. The three counts are stored as quoted strings, and a serial number
            // with no matching device changes no rows.
            string query = "Update Devices  set LastPing=#" + Convert.ToDateTime(LastPing).ToString("yyyy-MM-dd HH:mm:ss") + "#,DeviceInfo='" + (DeviceInfo ?? "").Replace("'", "''") + "'," +
                           "UserCount='" + (UserCount ?? "").Replace("'", "''") + "',FPCount='" + (FPCount ?? "").Replace("'", "''") + "',AttLogsCount='" + (AttLogsCount ?? "").Replace("'", "''") + "' " +
                           "where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            eTime_ExecuteNonQuery(query, "");

        }
        /// <summary>
        /// Builds CSV text with one line per stored biometric record, for employees who have a
        /// device code and a recent punch. Location and employment type codes are looked up per
        /// employee. Values are joined with commas as they are, without quoting.
        /// </summary>
        public string ExportEmployeeBioDetails()
        {
            DataGridDAL oneDataGridDALEmployee = new DataGridDAL();
            DataTable oneDataTableEmp = oneDataGridDALEmployee.getDataGridRecordsWithMaxRecords("Employee", "", 0, "", "", "");
            string query = "SELECT SerialNumber,DeviceId FROM Devices WHERE DeviceId>5";
            // Devices are read once so that each serial number can be resolved in memory inside
            // the loop.
            DataTable oneDataTableDevice = eTime_ReturnDataTable(query, "");
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("EmployeeCode,EmployeeName,FID,BioType,DeviceSerialNumber,Template,Location,EmploymentType");

            foreach (DataRow oneDataRow in oneDataTableEmp.Rows)
            {
                string EmployeeCodeInDevice = oneDataRow["EmployeeCodeInDevice"] == System.DBNull.Value ? "" : oneDataRow["EmployeeCodeInDevice"].ToString();
                string EmployeeName = oneDataRow["EmployeeName"] == System.DBNull.Value ? "" : oneDataRow["EmployeeName"].ToString();

                query = "SELECT LocationCode FROM Locations WHERE LocationId=" + oneDataRow["Location"].ToString();
                string LocationCode = eTime_ExecuteScalarStr(query, "");

                query = "SELECT EmploymentTypeCode FROM EmploymentType WHERE EmploymentTypeId=" + oneDataRow["EmployementType"].ToString();
                string EmploymentType = eTime_ExecuteScalarStr(query, "");

                if (!string.IsNullOrWhiteSpace(EmployeeCodeInDevice))
                {
                    DateTime dt = DateTime.Now;
                    int DeviceId = 0;
                    // Walks back one month at a time from the current month, up to sixteen monthly
                    // tables, and stops at the first table where the user has a punch on a device
                    // with id above 5.
                    for (DateTime TempDate = DateTime.Now; TempDate >= dt.AddMonths(-15); TempDate = TempDate.AddMonths(-1))
                    {
                        string TName = "DeviceLogs_" + TempDate.ToString("M_yyyy");
                        // Ordering by LogDate descending makes the scalar result the device of the
                        // user's most recent punch in that month.
                        query = "SELECT DeviceId FROM " + TName + " WHERE UserId='" + EmployeeCodeInDevice.Replace("'", "''") + "' AND DeviceId>5 order by LogDate Desc";
                        // A result of 0 leaves DeviceId at 0, so the loop moves on to the previous
                        // month.
                        DeviceId = eTime_ExecuteScalarIntWithTryCatch(query, "");
                        if (DeviceId > 0)
                        {
                            break;
                        }
                    }
                    if (DeviceId > 0)
                    {
                        query = "SELECT * FROM UsersFP WHERE EmployeeCodeInDevice='" + EmployeeCodeInDevice.Replace("'", "''") + "' AND DeviceId=" + DeviceId.ToString();
                        DataTable oneDataTableBio = eTime_ReturnDataTable(query, "");
                        // If the device is not in the list read earlier, the serial column is left
                        // blank instead of failing.
                        DataRow oneDataRowD = oneDataTableDevice.Select("DeviceId=" + DeviceId.ToString()).FirstOrDefault();
                        string SerialNumber = oneDataRowD == null || oneDataRowD["SerialNumber"] == null ? "" : oneDataRowD["SerialNumber"].ToString();
                        foreach (DataRow oneDataRowB in oneDataTableBio.Rows)
                        {
                            string FID = oneDataRowB["FID"].ToString();
                            string BioType = oneDataRowB["BioType"].ToString();
                            string Template = oneDataRowB["FingerPrint"].ToString();
                            // One line is written for every UsersFP row of this user on the chosen
                            // device; templates on other devices are not exported.
                            stringBuilder.AppendLine(EmployeeCodeInDevice + "," + EmployeeName + "," + FID + "," + BioType + "," + SerialNumber + "," + Template + "," + LocationCode + "," + EmploymentType);
                        }
                    }
                }
            }

            return stringBuilder.ToString();

        }

        public void DeleteEmployeeBioDetails(string EmployeeCodeInDevice, string SerialNumber)
        {
            string query = "SELECT DelUserInfoOnDelCmd FROM MasterSettings";
            // Nothing is deleted unless the DelUserInfoOnDelCmd setting reads true.
            if (eTime_ExecuteScalarbool(query, ""))
            {
                string DeviceId = GetDeviceIdBySerialNumber(SerialNumber);

                // DeviceId is resolved from the serial number and inserted without quotes into
                // both deletes.
                query = "DELETE FROM EmployeesBio WHERE EmployeeCodeInDevice='" + (EmployeeCodeInDevice ?? "").Replace("'", "''") + "' AND DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(query, "");

                query = "DELETE FROM UsersFP WHERE EmployeeCodeInDevice='" + (EmployeeCodeInDevice ?? "").Replace("'", "''") + "' AND DeviceId=" + DeviceId;
                eTime_ExecuteNonQuery(query, "");

                // The enrolment photo is named after the serial number and the device user code;
                // on a cloud install the base folder switches to EmployeePhotoCloudPath, and a
                // missing file is left alone.
                string FilePath = AppDomain.CurrentDomain.BaseDirectory + "BiometricEnrollphoto//" + SerialNumber + "_" + EmployeeCodeInDevice + ".jpg";

                if(DatabaseGlobal.IsCloudApp)
                {
                    FilePath = DatabaseGlobal.EmployeePhotoCloudPath + "BiometricEnrollphoto//" + SerialNumber + "_" + EmployeeCodeInDevice + ".jpg";
                }
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
        }

        public bool IsUserCommandExistsInDeviceCommand(string EmployeeCodeInDevice, string SerialNumber)
        {
            string Title = "Upload User " + EmployeeCodeInDevice;
            // Counts "Upload User <code>" commands for this serial created in the last seven days;
            // the with(nolock) hint is SQL Server table-hint syntax.
            string scalarScript = "SELECT COUNT(*) FROM DeviceCommands with(nolock) WHERE Title='" + Title.Replace("'", "''")
                + "' AND SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "' AND CreationDate>='"
                + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd HH:mm:ss") + "'";

            if (eTime_ExecuteScalarInt(scalarScript, "") > 0)
            {
                return true;
            }
            return false;
        }
        public bool IsEmployeeCodeInDeviceExists(string EmployeeCodeInDevice)
        {
            // Any Employees row carrying the code counts, whatever else it holds.
            string scalarScript = "SELECT COUNT(*) FROM Employees where  EmployeeCodeInDevice='" + (EmployeeCodeInDevice ?? "").Replace("'", "''") + "'";
            if (eTime_ExecuteScalarInt(scalarScript, "") > 0)
            {
                return true;
            }
            return false;
        }

        public void UpdateBlankDeviceLocation()
        {
            try
            {
                // "top 1" without ORDER BY returns whichever location row the database yields
                // first, and that id fills every blank or non-numeric device location.
                string sql = "select top 1 LocationId from locations";
                int LocationId = eTime_ExecuteScalarInt(sql, "");
                sql = "Update Devices Set DeviceLocation=" + LocationId.ToString() + " where DeviceLocation='' or DeviceLocation is null";
                eTime_ExecuteNonQuery(sql, "");

                sql = "select DeviceLocation,DeviceId from Devices";
                DataTable oneDataTable = eTime_ReturnDataTable(sql, "");
                foreach (DataRow oneDataRow in oneDataTable.Rows)
                {
                    string DeviceLocation = oneDataRow["DeviceLocation"] == System.DBNull.Value ? "" : oneDataRow["DeviceLocation"].ToString();
                    string DeviceId = oneDataRow["DeviceId"].ToString();
                    // Values that CommonFunction.IsValidNumeric rejects are overwritten one device
                    // at a time.
                    if (!CommonFunction.IsValidNumeric(DeviceLocation))
                    {
                        sql = "Update Devices Set DeviceLocation=" + LocationId.ToString() + " where DeviceId=" + DeviceId;
                        eTime_ExecuteNonQuery(sql, "");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public int GetOverSeaseDeviceCount()
        {
            // Counts Smart3 devices with id above 5 that pinged within the last two days and have
            // a TimeZone set to something other than '330'.
            string sql = "Select Count(*) From Devices where DeviceId>5 and DeviceModel='Smart3' and LastPing>='" + DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss") + "' and TimeZone is not null and TimeZone<>'' and TimeZone<>'330'";
            return eTime_ExecuteScalarInt(sql, "");
        }
        #endregion
    }
}

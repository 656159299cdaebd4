/*
 * Reads and writes device records and their related tables (device groups, monthly DeviceLogs
 * tables, blacklist rows in SMSDirection, operation logs, EmployeesBio) by building SQL text and
 * running it through the inherited eTime_* helpers. Add, edit, import and delete each validate
 * first and then write. Add, edit and delete first call
 * AttendanceLogDAL.UpdateAttendanceEntryForMasterChanges, and some of them write an entry through
 * the shared objLoggingManagement. Callers pass column values as a Hashtable keyed by column name,
 * and the methods remove or replace keys in that same table before generating INSERT or UPDATE
 * text. Log data is spread over per-month tables named DeviceLogs_<month>_<year>, so several
 * methods build that name from a date and some loop over a range of months. DatabaseType picks the
 * column DDL dialect used when adding log-table columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using ClassObj = ralroNor.ClassObj;
using System.Data.OleDb;
using System.Data.Odbc;
using MySql.Data.MySqlClient;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : eTimeMate.DatabaseGlobal
    {

        /// <summary>
        /// Returns either a validation message or a success text; callers tell them apart only by
        /// the string, since no exception escapes for a validation failure.
        /// </summary>
        public string AddorEditDevice(Hashtable objHashtable, string oldDeviceDirection, string FilterExpression)
        {
            // An empty string from validateDevice means every check passed; any other value is
            // returned unchanged at the end.
            string validateDevice = this.validateDevice(objHashtable);
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            // Runs before the validation result is tested, so it happens even when the device is
            // rejected.
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();
            String cmdText = "";
            if (validateDevice == "")
            {
                // A positive DeviceId selects the update path and zero or less selects insert;
                // Convert.ToInt16 throws for non-numeric values or values beyond the Int16 range.
                if (Convert.ToInt16(objHashtable["DeviceId"]) > 0)
                {
                    // Captured before DeviceId is removed below, because the cloud call later
                    // still needs it.
                    string deviceId = objHashtable["DeviceId"].ToString();
                    // Log directions are rewritten only when the direction actually changed; both
                    // the main and the month-wise tables are updated before the device row itself.
                    if (oldDeviceDirection != objHashtable["DeviceDirection"].ToString())
                    {
                        UpdateLogDirectionByChangingDeviceDirection(objHashtable["DeviceId"].ToString(), objHashtable["DeviceDirection"].ToString());
                        UpdateLogDirectionByChangingDeviceDirectionforMonthWiseTable(objHashtable["DeviceId"].ToString(), objHashtable["DeviceDirection"].ToString());
                    }
                    // DeviceId is dropped so the generated UPDATE does not assign the key column;
                    // the row is targeted only by the caller's FilterExpression, which must
                    // therefore select this device.
                    objHashtable.Remove("DeviceId");
                    cmdText = generateUpdateCommand("Devices", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(cmdText, "");
                    // Reads DeviceSName from the table after the update, so a missing key here
                    // would throw after the row was already written.
                    objLoggingManagement.InserLog(" Updated Device -" + objHashtable["DeviceSName"].ToString(), "0", "0");


                    // Any exception from the cloud sync, including a missing SerialNumber key, is
                    // caught and ignored, so the local update still reports success.
                    try
                    {
                        HCloudDeviceDAL objHCloudDeviceDAL = new HCloudDeviceDAL();
                        DatabaseSettingsDAL objDatabaseSettingsDAL = new DatabaseSettingsDAL();
                        string CustomerName = objDatabaseSettingsDAL.GetDatabaseName();

                        // Sends the kept device id, a fixed download-date string, the serial
                        // number, the database name from DatabaseSettingsDAL and the new
                        // direction.
                        objHCloudDeviceDAL.AddEditDeviceToSybenixCloud(deviceId, "1900-01-01 00:00:00", objHashtable["SerialNumber"].ToString(), CustomerName,objHashtable["DeviceDirection"].ToString());

                    }
                    catch (Exception ex)
                    {
                    }
                    AddEditDeviceLastPingShared(objHashtable["SerialNumber"].ToString());
                    return "Device Updated Successfully.";
                }
                else
                {
                    // The caller's DeviceId and LastLogDownloadDate are removed so the insert
                    // column list omits the id and always stores the fixed download date added
                    // next.
                    objHashtable.Remove("DeviceId");
                    objHashtable.Remove("LastLogDownloadDate");
                    // Remove must come before Add, because Hashtable.Add throws ArgumentException
                    // when the key is already present.
                    objHashtable.Add("LastLogDownloadDate", "1900-01-01");
                    cmdText = generateInsertCommand("Devices", objHashtable);
                    eTime_ExecuteNonQuery(cmdText, "");
                    objLoggingManagement.InserLog(" Inserted Device -" + objHashtable["DeviceSName"].ToString(), "0", "0");
                    AddEditDeviceLastPingShared(objHashtable["SerialNumber"].ToString());

                    return "Device Added Successfully.";
                }
            }
            return validateDevice;
        }

        /// <summary>
        /// Builds a quoted, comma-separated list suited to an SQL IN clause, covering only rows
        /// with DeviceId above 4; for serials A1 and B2 it returns 'A1','B2'.
        /// </summary>
        public string GetAllSerialNumberToCheckBlackListed()
        {
            string SerialNumbers = "";
            DataTable devices = new DataTable();
            string cmdDevices = "SELECT SerialNumber from Devices where DeviceId>4";
            eTime_FillDataTable(cmdDevices, "", devices, "");
            foreach (DataRow row in devices.Rows)
            {
                // A null serial becomes an empty quoted item '' so the list stays well formed;
                // other values pass through EscapeSqlValue before quoting.
                SerialNumbers += "'" + (row["SerialNumber"] == DBNull.Value ? "" : EscapeSqlValue(row["SerialNumber"].ToString())) + "',";
            }
            // With no rows the string stays empty and is returned as is; otherwise the single
            // trailing comma is cut off.
            if (SerialNumbers.EndsWith(","))
            {
                SerialNumbers = SerialNumbers.Remove(SerialNumbers.LastIndexOf(','));
            }
            return SerialNumbers;
        }


        /// <summary>
        /// The table is the month's log table, and the "M" format has no leading zero, so month 3
        /// gives DeviceLogs_3_ followed by the four-digit year.
        /// </summary>
        public int GetUniqueUserIdCount(DateTime FromDate)
        {
            try
            {
                string TableName = "DeviceLogs_" + FromDate.ToString("M_yyyy");
                string strSql = "SELECT COUNT (distinct userid) from " + TableName;
                // Any error, such as the month's table not existing, is caught and reported as 0
                // users.
                return eTime_ExecuteScalarInt(strSql,"");
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// The string is spliced into IN (...) as given, so callers must pass already quoted items
        /// such as those from GetAllSerialNumberToCheckBlackListed.
        /// </summary>
        public void UpdateDeviceBlackListedStatus(string StrSerialNumber)
        {
            // Clears the flag on every device first, so devices missing from the list end up not
            // listed; a blank list leaves them all at 0.
            string cmdText = "Update Devices set IsBListed=0";
            eTime_ExecuteNonQuery(cmdText,"");
            if (!String.IsNullOrWhiteSpace(StrSerialNumber))
            {
                cmdText = "Update Devices set IsBListed=1 where SerialNumber in (" + StrSerialNumber + ")";
                eTime_ExecuteNonQuery(cmdText,"");
            }
        }
        public int GetCurrentDayPunchesCount()
        {
            String TableName = "DeviceLogs_" + DateTime.Now.ToString("M_yyyy");
            // Counts today's punches in the current month's table; the # delimiters are MS Access
            // date-literal syntax, bounding the day from 00:00 to 23:59.
            String cmdText = "SELECT COUNT(*) FROM " + TableName + " where LogDate between #" + DateTime.Now.ToString("yyyy-MM-dd") + " 00:00# and #" + DateTime.Now.ToString("yyyy-MM-dd") + " 23:59#";
            return eTime_ExecuteScalarInt(cmdText,"");
        }
        /// <summary>
        /// Fills gaps in device rows: a null group becomes group 1, and a null or zero location
        /// becomes the LocationId of the first row returned from Locations.
        /// </summary>
        public void SetDeviceDefaultValue()
        {
            String cmdText = "Update Devices set DeviceGroupId=1 where DeviceGroupId is null";
            eTime_ExecuteNonQuery(cmdText,"");
            cmdText = "Select top 1 LocationId From Locations";
            Int32 LocationId = eTime_ExecuteScalarInt(cmdText,"");
            cmdText = "Update Devices set DeviceLocation=" + LocationId.ToString() + " where DeviceLocation is null or DeviceLocation=0";
            eTime_ExecuteNonQuery(cmdText,"");
        }
        /// <summary>
        /// Adds the location, temperature, geofence and API-result columns to the given log table,
        /// choosing column types by DatabaseType; each column gets its own statement except the
        /// last Oracle one, which adds two together.
        /// </summary>
        public void CreateDeviceLogsMissingColumns(String TableName)
        {
            String strsql = "";
            if (DatabaseType == "Oracle")
            {
                // ToUpper upper-cases the whole Oracle statement, table name and column names
                // included; the two temperature statements are sent without it.
                strsql = "alter table " + TableName + " Add (Lattitude varchar2(50))";
                eTime_ExecuteNonQueryWithTryCatch(strsql.ToUpper(),"");
                strsql = "alter table " + TableName + " Add (Longitude varchar2(50))";
                eTime_ExecuteNonQueryWithTryCatch(strsql.ToUpper(),"");
                strsql = "alter table " + TableName + " Add (LogRecordLocation varchar2(250))";
                eTime_ExecuteNonQueryWithTryCatch(strsql.ToUpper(),"");
                strsql = "alter table " + TableName + " Add (Temperature float)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add (TemperatureState Number(10,0))";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add (GeoFenceLocationId Number(10,0))";
                eTime_ExecuteNonQueryWithTryCatch(strsql.ToUpper(),"");
                strsql = "alter table " + TableName + " Add (ISSUCCESSAPI NUMBER(10,0),APIRESPONSETEXT VARCHAR2(200))";
                eTime_ExecuteNonQueryWithTryCatch(strsql.ToUpper(),"");
            }
            else if (DatabaseType == "MS Access")
            {
                strsql = "alter table " + TableName + " Add Lattitude Text(50)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add Longitude Text(50)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add LogRecordLocation Text(250)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add Temperature float";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add  TemperatureState int";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add GeoFenceLocationId int";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add IsSuccessAPI int";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add APIResponseText Text(200)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
            }
            else
            {
                // The fallback branch covers any DatabaseType other than Oracle or MS Access; here
                // APIResponseText is 250 wide, not 200 as in the other two branches.
                strsql = "alter table " + TableName + " Add Lattitude varchar(50)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add Longitude varchar(50)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add LogRecordLocation varchar(250)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add  TemperatureState int";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add Temperature float";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add GeoFenceLocationId int";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add IsSuccessAPI int";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                strsql = "alter table " + TableName + " Add  APIResponseText varchar(250)";
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
            }
        }
        /// <summary>
        /// Counts only rows with DeviceId above 2, a different cutoff from GeTotalDeviceCount
        /// below.
        /// </summary>
        public int GetDeviceCount()
        {
            String cmdText = "SELECT COUNT(*) FROM Devices WHERE DeviceId>2";
            return eTime_ExecuteScalarInt(cmdText,"");
        }

        private void AddEditDeviceLastPingShared(String SerialNumber)
        {
        }


        public String GetApplicationURL()
        {

            // Takes the first non-null ServerURL found; which device it comes from is not fixed
            // because the query has no ORDER BY.
            string cmdText = "Select top 1 ServerURL from Devices where ServerURL is not null";
            return eTime_ExecuteScalarStr(cmdText,"");
        }

        public String GetNonNullMajorVer()
        {
            // Empty strings are excluded as well as nulls, so only a device with an actual version
            // value is returned.
            string cmdText = "Select top 1 MajorVer from Devices where MajorVer is not null and MajorVer<>''";
            return eTime_ExecuteScalarStr(cmdText,"");
        }

        public String GetNonNullMinorVer()
        {
            string cmdText = "Select top 1 MinorVer from Devices where MinorVer is not null and MinorVer<>''";
            return eTime_ExecuteScalarStr(cmdText,"");
        }
        /// <summary>
        /// True only when the device employee code is found in both EmployeesBio and UsersFP; when
        /// the first lookup fails, the second query is skipped.
        /// </summary>
        public Boolean IsUserExists(String EmployeeCodeInDevice)
        {
            string cmdText = "Select  1 from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            if (!eTime_ExecuteScalarbool(cmdText,""))
            {
                return false;
            }
            cmdText = "Select 1 from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            return eTime_ExecuteScalarbool(cmdText,"");
        }
        public Int32 GeTotalDeviceCount()
        {
            // Counts rows with DeviceId above 5.
            string cmdText = "Select count(*) from Devices where DeviceId>5";
            return eTime_ExecuteScalarInt(cmdText,"");
        }
        /// <summary>
        /// Same add-or-edit pattern as devices but without validation: a positive DeviceGroupId
        /// updates that group and anything else inserts; only the insert is logged.
        /// </summary>
        public string AddorEditDeviceGroup(Hashtable objHashtable)
        {
            String cmdText = "";
            if (Convert.ToInt16(objHashtable["DeviceGroupId"]) > 0)
            {
                string DeviceGroupId = objHashtable["DeviceGroupId"].ToString();
                objHashtable.Remove("DeviceGroupId");
                // The id is taken from the table before the key is removed, so the UPDATE sets no
                // key column and filters on this id.
                String Filter = "DeviceGroupId=" + DeviceGroupId;
                cmdText = generateUpdateCommand("DeviceGroups", objHashtable, Filter);
                eTime_ExecuteNonQuery(cmdText,"");
                return "Device Group Updated Successfully.";
            }
            else
            {
                objHashtable.Remove("DeviceGroupId");
                cmdText = generateInsertCommand("DeviceGroups", objHashtable);
                eTime_ExecuteNonQuery(cmdText,"");
                objLoggingManagement.InserLog("AddorEditDeviceGroup", "0", "0");
                return "Device Group Added Successfully.";
            }

        }

        /// <summary>
        /// Matches an imported device by serial number rather than by id: an existing serial
        /// updates that row and a new one inserts.
        /// </summary>
        public string ImportDevice123(Hashtable objHashtable)
        {
            string validateImportDevice = this.validateImportDevice(objHashtable);
            string cmdText = "";
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            // Runs before validation, as in AddorEditDevice, so it happens even for rejected rows.
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();
            if (validateImportDevice == "")
            {
                cmdText = "Select DeviceId from Devices where SerialNumber='" + EscapeSqlValue(objHashtable["SerialNumber"].ToString()) + "'";
                int num = 0;
                // A failed lookup is swallowed and leaves num at 0, which sends the row down the
                // insert path; a null scalar also converts to 0.
                try
                {
                    num = Convert.ToInt16(eTime_ExecuteScalar(cmdText,""));
                }
                catch (Exception exception)
                {
                }
                if (num > 0)
                {
                    // These three keys are removed before the update, so the stored stamps and
                    // download date keep their current values.
                    objHashtable.Remove("TransactionStamp");
                    objHashtable.Remove("OpStamp");
                    objHashtable.Remove("LastLogDownloadDate");
                    cmdText = this.generateUpdateCommand("Devices", objHashtable, "DeviceId=" + num.ToString());
                    this.eTime_ExecuteNonQuery(cmdText,"");
                    this.objLoggingManagement.InserLog(" Import Device -" + objHashtable["DeviceSName"].ToString(), "0", "0");
                    return "Device Updated Successfully.";
                }
                // The insert keeps every key the caller supplied, unlike AddorEditDevice, which
                // strips DeviceId.
                cmdText = generateInsertCommand("Devices", objHashtable);
                eTime_ExecuteNonQuery(cmdText,"");
                objLoggingManagement.InserLog(" Import Device -" + objHashtable["DeviceSName"].ToString(), "0", "0");
                return "Device Added Successfully.";
            }
            return validateImportDevice;
        }

        /// <summary>
        /// Executes the caller's statement verbatim, so the caller owns its whole content and
        /// escaping.
        /// </summary>
        public void UpdateDevicePushDetails(string StrSQL)
        {
            eTime_ExecuteNonQuery(StrSQL,"");
        }


        /// <summary>
        /// Copies the firmware version stored in VSeriesDeviceFirmware for this serial into
        /// Devices.FirmwareVersion; with no such row, Devices is left untouched.
        /// </summary>
        public void UpdateNSeriesDeviceFirmware(String DeviceSerialNumber)
        {
            string cmdText = "select count(*) from VSeriesDeviceFirmware where DeviceSerialNumber='" + EscapeSqlValue(DeviceSerialNumber) + "'";
            // The count check keeps the update from running when there is no firmware row to copy
            // from.
            if (eTime_ExecuteScalarInt(cmdText,"") > 0)
            {
                cmdText = "select DeviceFirmwareVersion from VSeriesDeviceFirmware where DeviceSerialNumber='" + EscapeSqlValue(DeviceSerialNumber) + "'";
                String DeviceFirmwareVersion = eTime_ExecuteScalarStr(cmdText,"");
                cmdText = "update Devices set FirmwareVersion='" + EscapeSqlValue(DeviceFirmwareVersion) + "' where SerialNumber='" + EscapeSqlValue(DeviceSerialNumber) + "'";
                eTime_ExecuteNonQuery(cmdText,"");
            }
        }
        public void UpdateNullMachinId()
        {
            // Replaces null MachineId values with 0 so later numeric reads of the column do not
            // meet nulls.
            String cmdText = "Update Devices set MachineId=0 where MachineId is null";
            eTime_ExecuteNonQuery(cmdText,"");
        }


        /// <summary>
        /// Records a device operation once per serial number and execution time; repeated calls
        /// with the same pair add nothing.
        /// </summary>
        public void AddDeviceOperationLogs(Int32 DeviceOperationLogCode, String DeviceOperationLogExecutedOn, String SerialNumber, String SLogDescription, String UserId, String EnrollUserId)
        {
            string cmdText = "Select 1 from DeviceOperationLogs where SerialNumber='" + EscapeSqlValue(SerialNumber) + "' and DeviceOperationLogExecutedOn='" + EscapeSqlValue(DeviceOperationLogExecutedOn) + "'";
            // The insert runs only when the existence query yields 0.
            if (eTime_ExecuteScalarInt(cmdText,"") == 0)
            {
                cmdText = "Insert into DeviceOperationLogs(DeviceOperationLogCode, DeviceOperationLogExecutedOn, SerialNumber,SLogDescription,UserId,EnrollUserId) values(" + DeviceOperationLogCode.ToString() + ",'" + EscapeSqlValue(DeviceOperationLogExecutedOn) + "','" + EscapeSqlValue(SerialNumber) + "','" + EscapeSqlValue(SLogDescription) + "','" + EscapeSqlValue(UserId) + "','" + EscapeSqlValue(EnrollUserId) + "')";
                eTime_ExecuteNonQuery(cmdText,"");
            }
        }


        public void UpdateDeviceLastLogDownloadDate(String DeviceId, String LastLogDownloadDate)
        {
            // Both inputs are parsed first, so a bad date or non-numeric id throws before any SQL
            // runs; the date is rewritten as yyyy-MM-dd HH:mm:ss between # delimiters.
            string cmdText = "update Devices set LastLogDownloadDate=#" + Convert.ToDateTime(LastLogDownloadDate).ToString("yyyy-MM-dd HH:mm:ss") + "# where DeviceId=" + Convert.ToInt64(DeviceId).ToString();
            eTime_ExecuteNonQuery(cmdText,"");
        }


        /// <summary>
        /// Splits on commas and, for each non-blank item, deletes then re-inserts its SMSDirection
        /// row, so one call leaves a single row per serial; "A,,B" writes A and B.
        /// </summary>
        public void UpdateBlackListedSerialNumber(String BlockedSerialNumber)
        {
            foreach (string SerialNumber in BlockedSerialNumber.Split(new char[] { ',' }))
            {
                // Only blank items are skipped; other items are not trimmed, so " B" is stored
                // with its leading space.
                if (!String.IsNullOrWhiteSpace(SerialNumber))
                {
                    string cmdText = "Delete from SMSDirection where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
                    eTime_ExecuteNonQuery(cmdText,"");
                    cmdText = "Insert into SMSDirection(SerialNumber) values('" + EscapeSqlValue(SerialNumber) + "')";
                    eTime_ExecuteNonQuery(cmdText,"");

                }
            }
        }
        public void DeleteAllBlackListedSerialNumber()
        {
            // Removes every blacklist row with no filter.
            String cmdText = "Delete from SMSDirection";
            eTime_ExecuteNonQuery(cmdText,"");

        }
        /// <summary>
        /// A serial containing special characters, as judged by CommonFunction.HasSpecialChars, is
        /// reported as not blacklisted without any query.
        /// </summary>
        public bool IseSerialNumberBlackListed(string SerialNumber)
        {
            if (CommonFunction.HasSpecialChars(SerialNumber))
            {
                return false;
            }
            // Unlike most lookups here, the serial goes into the SQL without EscapeSqlValue; only
            // the HasSpecialChars test above screens it.
            String cmdText = "select 1  from SMSDirection where SerialNumber='" + SerialNumber + "'";
            object strData = eTime_ExecuteScalar(cmdText,"");
            // No matching row returns null and yields false; a found row returns 1 and yields
            // true.
            if (strData != null && Convert.ToInt16(strData) > 0)
            {
                return true;
            }
            return false;
        }

        public string GetTimeZoneBySerialNumber(string SerialNumber)
        {
            String cmdText = "select TimeZone  from Devices where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            return eTime_ExecuteScalarStr(cmdText,"");
        }


        public void UpdateDeviceLastPingByDeviceId(string DeviceId)
        {
            // Sets LastPing to the local current time; the id is parsed as Int64 first, so
            // non-numeric input throws before the query.
            String StrSQL = "Update Devices  set LastPing=#" + (DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss") + "# where DeviceId=" + Convert.ToInt64(DeviceId).ToString();
            eTime_ExecuteNonQueryWithTryCatch(StrSQL,"");
        }
        /// <summary>
        /// Returns serials of rows with DeviceId above 5, unquoted and each followed by a comma, so
        /// A and B give "A,B," with the trailing comma kept.
        /// </summary>
        public string GetAllSerialNumber()
        {
            string SerialNumbers = "";
            string cmdStr = "Select SerialNumber from Devices  where DeviceId>5";
            DataTable strData = new DataTable();
            eTime_FillDataTable(cmdStr,"",strData);
            foreach (DataRow row in strData.Rows)
            {
                SerialNumbers = SerialNumbers + row["SerialNumber"].ToString() + ",";
            }
            return SerialNumbers;
        }

        /// <summary>
        /// Returns the message for the first failed check, or an empty string when all pass; the
        /// checks run in the order written, so only one problem is reported per call.
        /// </summary>
        public string validateDevice(Hashtable objHashtable)
        {
            try
            {
                // A missing Hashtable key yields null, and ToString then throws; the catch below
                // turns that into the exception message as the result.
                if (objHashtable["DeviceSName"].ToString().Trim() == "")
                {
                    return "Please enter the DeviceSName.";

                }
                else if (objHashtable["DeviceFName"].ToString().Trim() == "")
                {
                    return "Please enter the DeviceFName.";

                }
                else if (objHashtable["SerialNumber"].ToString().Trim() == "")
                {
                    return "Please enter the Device SerialNumber.";
                }
                else if (objHashtable["ConnectionType"].ToString() != "USB" && objHashtable["IpAddress"].ToString().Trim() == "")
                {
                    return "Please enter the IP Address.";
                }

                else if (objHashtable["DeviceSName"].ToString().Trim().Length > 50)
                {
                    return "Please enter the DeviceSName with less than 50 character.";
                }
                // Excluding the record's own DeviceId lets an edit keep its current name; on
                // insert DeviceId is 0, so every existing row is compared.
                string cmdStr = "SELECT Count(*) from Devices where DeviceSName='" + EscapeSqlValue(objHashtable["DeviceSName"].ToString()) + "' and DeviceId<>" + Convert.ToInt64(objHashtable["DeviceId"]).ToString();
                if (Convert.ToInt16(eTime_ExecuteScalar(cmdStr,"")) > 0)
                {
                    return "Device Name is already exists";
                }
                // Serial uniqueness uses the same own-id exclusion as the name check.
                cmdStr = "SELECT Count(*) from Devices where SerialNumber='" + EscapeSqlValue(objHashtable["SerialNumber"].ToString()) + "' and DeviceId<>" + Convert.ToInt64(objHashtable["DeviceId"]).ToString();
                if (Convert.ToInt16(eTime_ExecuteScalar(cmdStr,"")) > 0)
                {
                    return "Device SerialNumber is already exists";
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "";
        }
        public bool IsDeviceExists(string SerialNumber)
        {
            string cmdStr = string.Empty;
            cmdStr = "select 1 from Devices where SerialNumber='" + EscapeSqlValue(SerialNumber) + "'";
            // Any returned row means the serial exists; the table is disposed before returning the
            // result.
            System.Data.DataTable dtbl = eTime_ReturnDataTable(cmdStr,"");
            bool blnResult = dtbl.Rows.Count > 0;
            dtbl.Dispose();
            return blnResult;
        }
        /// <summary>
        /// Loads the first device whose short name matches into a Biometric; with no match the new,
        /// unfilled object is returned.
        /// </summary>
        public ClassObj.Biometric GetDeviceDetailsByDeviceSName(String DeviceSName)
        {
            ClassObj.Biometric objBiometric = new ClassObj.Biometric();
            String cmdText = "select * from Devices where DeviceSName='" + EscapeSqlValue(DeviceSName.ToString()) + "'";
            DataTable dtbl = eTime_ReturnDataTable(cmdText,"");
            if (dtbl.Rows.Count > 0)
            {
                DataRow row = dtbl.Rows[0];
                objBiometric.BaudRate = row["BaudRate"].ToString();
                objBiometric.CommKey = row["CommKey"].ToString();
                objBiometric.ComPort = row["ComPort"].ToString();
                objBiometric.BiometricConnectionType = row["ConnectionType"].ToString();
                objBiometric.BiometricDirection = row["DeviceDirection"].ToString();
                objBiometric.BiometricFName = row["DeviceFName"].ToString();
                // Nullable numeric columns default to 0 here, but DeviceId and DeviceLocation are
                // converted without a DBNull check, so a null in either throws
                // InvalidCastException.
                if (row["IsRealTime"] != DBNull.Value)
                    objBiometric.IsRealTime = Convert.ToInt16(row["IsRealTime"]);
                else
                    objBiometric.IsRealTime = 0;
                objBiometric.LastLogDownloadDate = row["LastLogDownloadDate"].ToString();
                objBiometric.BiometricId = Convert.ToInt16(row["DeviceId"]);
                objBiometric.DeviceLocation = Convert.ToInt16(row["DeviceLocation"]);
                objBiometric.BiometricSName = row["DeviceSName"].ToString();
                objBiometric.DeviceType = row["DeviceType"].ToString();
                objBiometric.DownLoadType = row["DownLoadType"].ToString();
                objBiometric.BiometricIpAddress = row["IpAddress"].ToString();
                objBiometric.DeviceVendor = row["DeviceVendor"].ToString();
                if (row["CompanyId"] != DBNull.Value)
                    objBiometric.CompanyId = Convert.ToInt16(row["CompanyId"]);
                else
                    objBiometric.CompanyId = 0;
                objBiometric.OpStamp = row["OpStamp"].ToString();
                objBiometric.BiometricSerialNumber = row["SerialNumber"].ToString();
                objBiometric.TimeOut = row["TimeOut"].ToString();
                if (row["MasterDeviceId"] != DBNull.Value)
                    objBiometric.MasterDeviceId = Convert.ToInt16(row["MasterDeviceId"]);
                else
                    objBiometric.MasterDeviceId = 0;
                objBiometric.Timezone = row["Timezone"].ToString();
                objBiometric.TransactionStamp = row["TransactionStamp"].ToString();
                // Null transfer settings get fixed default strings: "0" for the interval, an empty
                // string for times and a ten-character string for the flag.
                objBiometric.TransInterval = (row["TransInterval"] == DBNull.Value ? "0" : row["TransInterval"].ToString());
                objBiometric.TransTimes = (row["TransTimes"] == DBNull.Value ? "" : row["TransTimes"].ToString());
                objBiometric.TransFlag = (row["TransFlag"] == DBNull.Value ? "0000000000" : row["TransFlag"].ToString());

            }
            dtbl.Dispose();
            return objBiometric;
        }
        /// <summary>
        /// Runs the same field checks as validateDevice but none of the duplicate name or serial
        /// queries, since ImportDevice123 resolves existing devices by serial number instead.
        /// </summary>
        public string validateImportDevice(Hashtable objHashtable)
        {
            try
            {
                if (objHashtable["DeviceSName"].ToString().Trim() == "")
                {
                    return "Please enter the DeviceSName.";

                }
                else if (objHashtable["DeviceFName"].ToString().Trim() == "")
                {
                    return "Please enter the DeviceFName.";

                }
                else if (objHashtable["SerialNumber"].ToString().Trim() == "")
                {
                    return "Please enter the Device SerialNumber.";
                }
                else if (objHashtable["ConnectionType"].ToString() != "USB" && objHashtable["IpAddress"].ToString().Trim() == "")
                {
                    return "Please enter the IP Address.";
                }

                else if (objHashtable["DeviceSName"].ToString().Trim().Length > 50)
                {
                    return "Please enter the DeviceSName with less than 50 character.";
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "";
        }

        /// <summary>
        /// Searches the monthly log tables from nine months back to three months ahead, 13 months
        /// in all, and returns true at the first table holding a row for this device.
        /// </summary>
        public bool IsDevicelogsExists(int DeviceId)
        {
            DateTime StrDate = DateTime.Now.AddMonths(-9);
            // The upper bound is recomputed on every pass from the current time, which ends the
            // loop after the month three ahead of now.
            while (StrDate <= DateTime.Now.AddMonths(3))
            {
                string TableName = "DeviceLogs_" + StrDate.Month.ToString() + "_" + StrDate.Year.ToString();
                string strsql = "Select count(*) from " + TableName + " where DeviceId=" + DeviceId.ToString();
                // A month whose table is missing, or any other query error, is skipped and the
                // search moves on to the next month.
                try
                {
                    if (Convert.ToInt64(eTime_ExecuteScalar(strsql,"")) > 0)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                StrDate = StrDate.AddMonths(1);
            }
            return false;

        }
        public bool IsEmployeeBioExists(int DeviceId)
        {
            String StrSQL = "Select count(*) from EmployeesBio where DeviceId=" + DeviceId.ToString();
            if (eTime_ExecuteScalarInt(StrSQL,"") > 0)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Refuses deletion while the device has rows in the scanned month tables or EmployeesBio;
        /// both checks run before either result is tested, and the log message takes priority.
        /// </summary>
        public string DeleteDevice(int DeviceId)
        {
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();
            Boolean IsDeviceLogsExists = this.IsDevicelogsExists(DeviceId);
            Boolean IsEmployeeBioExists = this.IsEmployeeBioExists(DeviceId);

            if (IsDeviceLogsExists)
            {
                return "Device Logs exists for this device, You can not delete";
            }
            if (IsEmployeeBioExists)
            {
                return "Employee Bio exists for this device, You can not delete";
            }
            // Only the Devices row is deleted; the delete is then written to the log with the
            // device id.
            string StrSQL = "Delete from Devices  where DeviceId=" + DeviceId.ToString();
            eTime_ExecuteNonQuery(StrSQL,"");
            objLoggingManagement.InserLog("DeleteDevice DeviceId-" + DeviceId.ToString(), "0", "0");

            return "Device Deleted Successfully.";
        }
        /// <summary>
        /// Refuses to delete a group while any device still points to it; otherwise deletes the
        /// group and logs the id.
        /// </summary>
        public string DeleteDeviceGroup(int DeviceGroupId)
        {
            string StrSQL = "Select count(*) from Devices  where DeviceGroupId=" + DeviceGroupId.ToString();
            if (eTime_ExecuteScalarInt(StrSQL,"") > 0)
            {
                return "Device mapping is exists";
            }
            StrSQL = "Delete from DeviceGroups  where DeviceGroupId=" + DeviceGroupId.ToString();
            eTime_ExecuteNonQuery(StrSQL,"");
            objLoggingManagement.InserLog("DeleteDeviceGroup DeviceGroupId-" + DeviceGroupId.ToString(), "0", "0");
            return "Device Deleted Successfully.";
        }
        /// <summary>
        /// Returns the ids of devices whose type is 'Canteen' as a comma-separated list without a
        /// trailing comma, or an empty string when there are none.
        /// </summary>
        public string GetCanteenDeviceIds()
        {
            String strSql = "Select DeviceId from Devices  where devicetype='Canteen'";
            DataTable objdtbl = new DataTable();
            eTime_FillDataTable(strSql,"",objdtbl);
            string DeviceIds = "";
            foreach (DataRow dr in objdtbl.Rows)
            {
                DeviceIds += dr["DeviceId"].ToString() + ",";
            }
            if (DeviceIds != "" && DeviceIds.EndsWith(","))
            {
                DeviceIds = DeviceIds.Remove(DeviceIds.LastIndexOf(","));
            }
            return DeviceIds;
        }
        public string GetDistinctDeviceGroupIdByCanteenDeviceIds()
        {

            // The join keeps only groups that contain at least one canteen device, and Distinct
            // lists each such group once.
            String strSql = "SELECT Distinct DeviceGroups.DeviceGroupId FROM DeviceGroups INNER JOIN Devices ON DeviceGroups.DeviceGroupId = Devices.DeviceGroupId WHERE Devicetype='Canteen'";

            DataTable objdtbl = new DataTable();
            eTime_FillDataTable(strSql,"",objdtbl);
            string DeviceGroupIds = "";
            foreach (DataRow dr in objdtbl.Rows)
            {
                DeviceGroupIds += dr["DeviceGroupId"].ToString() + ",";
            }
            if (DeviceGroupIds != "" && DeviceGroupIds.EndsWith(","))
            {
                DeviceGroupIds = DeviceGroupIds.Remove(DeviceGroupIds.LastIndexOf(","));
            }
            return DeviceGroupIds;
        }
        public string GetOperationLogTypeNameByOperationLogTypeCode(int OperationLogTypeCode)
        {
            // Looks up the display name for an operation code; the caller gets whatever
            // eTime_ExecuteScalarStr returns when no type matches.
            String StrSQL = "Select OperationLogTypeName from DeviceOperationLogTypes  where OperationLogTypeCode=" + OperationLogTypeCode.ToString();
            return eTime_ExecuteScalarStr(StrSQL,"");

        }

        /// <summary>
        /// Deletes the device's rows from the same 13 monthly tables that IsDevicelogsExists scans
        /// and then the device row, with no EmployeesBio check.
        /// </summary>
        public string DeleteDeviceWithLogs(int DeviceId)
        {
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();
            DateTime StrDate = DateTime.Now.AddMonths(-9);
            while (StrDate <= DateTime.Now.AddMonths(3))
            {
                string TableName = "DeviceLogs_" + StrDate.Month.ToString() + "_" + StrDate.Year.ToString();
                string strsql = "delete from " + TableName + " where DeviceId=" + DeviceId.ToString();
                // Each month's delete goes through eTime_ExecuteNonQueryWithTryCatch, so a missing
                // month table does not end the loop.
                eTime_ExecuteNonQueryWithTryCatch(strsql,"");
                StrDate = StrDate.AddMonths(1);
            }
            string StrSQL = "Delete from Devices  where DeviceId=" + DeviceId.ToString();
            eTime_ExecuteNonQuery(StrSQL,"");
            objLoggingManagement.InserLog("DeleteDeviceWithLogs DeviceId-" + DeviceId.ToString(), "0", "0");


            return "Device Deleted Successfully.";
        }
        /// <summary>
        /// Deletes by serial number, but only when the device has no log rows from eight months
        /// back to three months ahead, as reported by the AttCalculation_DeviceLogsDetails grid
        /// query.
        /// </summary>
        public string DeleteDeviceBySerialNumber(string SerialNumber)
        {
            DataGridDAL objDataGridDAL = new DataGridDAL();
            String DeviceId = "0";
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.UpdateAttendanceEntryForMasterChanges();
            DeviceDAL objDeviceDAL = new DeviceDAL();
            ClassObj.Biometric objBiometric = objDeviceDAL.GetDeviceDetailsbySerialNumber(SerialNumber);
            DeviceId = objBiometric.BiometricId.ToString();
            // An id of 0 from the serial lookup is treated as an unknown serial, and the method
            // stops before querying logs.
            if (objBiometric.BiometricId == 0)
            {
                return "Device Is Not Exists.";
            }
            string FilterExpression = " DeviceLogs.DeviceId=" + DeviceId;

            DataTable objdtbl = objDataGridDAL.getDataGridRecords("AttCalculation_DeviceLogsDetails", FilterExpression, DateTime.Now.AddMonths(-8).ToString("yyyy-MM-dd"), DateTime.Now.AddMonths(3).ToString("yyyy-MM-dd"), "");

            String StrSQL = "Delete from Devices  where DeviceId=" + DeviceId.ToString();
            Int32 i = 0;
            // If the grid query returns null, reading Rows throws and is caught, leaving i at 0,
            // so the delete goes ahead.
            try
            {
                i = objdtbl.Rows.Count;
            }
            catch (Exception)
            {                
            }

            if (i > 0)
            {
                return "Device Logs exists for this device, You can not delete";
            }
            // Unlike DeleteDevice, this path neither checks EmployeesBio nor writes a log entry.
            eTime_ExecuteNonQuery(StrSQL,"");
            return "Device Deleted Successfully.";
        }
        /// <summary>
        /// Uses the same grid query and date window as DeleteDeviceBySerialNumber, but an unknown
        /// serial is not rejected first; its id from the lookup is used in the filter as is.
        /// </summary>
        public Boolean IsDeviceLogsExistsBySerialNumber(string SerialNumber)
        {
            DataGridDAL objDataGridDAL = new DataGridDAL();
            String DeviceId = "0";
            DeviceDAL objDeviceDAL = new DeviceDAL();
            ClassObj.Biometric objBiometric = objDeviceDAL.GetDeviceDetailsbySerialNumber(SerialNumber);
            DeviceId = objBiometric.BiometricId.ToString();
          
            string FilterExpression = " DeviceLogs.DeviceId=" + DeviceId;

            DataTable objdtbl = objDataGridDAL.getDataGridRecords("AttCalculation_DeviceLogsDetails", FilterExpression, DateTime.Now.AddMonths(-8).ToString("yyyy-MM-dd"), DateTime.Now.AddMonths(3).ToString("yyyy-MM-dd"), "");


            Int32 i = 0;
            try
            {
                i = objdtbl.Rows.Count;
            }
            catch (Exception)
            {
            }

            if (i > 0)
            {
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// Like IseSerialNumberBlackListed, a serial with special characters returns false at once,
        /// and other serials go into the query unescaped.
        /// </summary>
        public Boolean IsPushDeviceExists(String SerialNumber)
        {
            if (CommonFunction.HasSpecialChars(SerialNumber))
            {
                return false;
            }
            String cmdText = "SELECT 1 from Devices where SerialNumber='" + SerialNumber + "'";
            if (eTime_ExecuteScalarInt(cmdText,"") > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds CSV text of the devices visible to the current user: a header line, then one line
        /// per device from the view passed to eTime_FillDataTable.
        /// </summary>
        public string ExportDeviceDetails()
        {
            DataTable objdtbl = new DataTable();
            String vUserCompanyIds = "";
            String FilterExpression = "";
            // In the web app, a non-admin session user with companies gets a list of their ids
            // ending in 0, so ids 3 and 7 give "3,7,0"; admins get no company restriction.
            if (eTimeMate.DatabaseGlobal.IsWebApplication && System.Web.HttpContext.Current.Session["objSystemUser"] != null)
            {

                ClassObj.SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as ClassObj.SystemUser;
                if (!Convert.ToBoolean(objSystemUser.IsAdmin))
                    if (objSystemUser.CompanyIds.Count > 0)
                    {
                        foreach (Object CompanyId in objSystemUser.CompanyIds)
                        {
                            vUserCompanyIds += CompanyId.ToString() + ",";
                        }
                        vUserCompanyIds = vUserCompanyIds + "0";
                    }
            }

            // The static logged-in company list, when set, takes priority over the session-derived
            // list.
            if (eTimeMate.DatabaseGlobal.strLogedInUserCompanyIds != "")
            {
                FilterExpression = " Companies.CompanyId in (" + eTimeMate.DatabaseGlobal.strLogedInUserCompanyIds + ")";
            }
            else if (vUserCompanyIds != "")
            {
                FilterExpression = " Companies.CompanyId in (" + vUserCompanyIds + ")";
            }
            eTime_FillDataTable(vw_Devices, FilterExpression, objdtbl);

            StringBuilder sb = new StringBuilder();
            string header = "DeviceName,ShortName,SerialNumber,Direction,IpAddress,CompanyCode,LocationCode";
            sb.AppendLine(header);
            foreach (DataRow dr in objdtbl.Rows)
            {
                string row = "";
                row = row + dr["DeviceFName"].ToString().Trim() + ",";
                // Single quotes are removed from most fields, though not from DeviceFName or
                // DeviceDirection, and every field is trimmed.
                row = row + dr["DeviceSName"].ToString().Replace("'", "").Trim() + ",";
                row = row + dr["SerialNumber"].ToString().Replace("'", "").Trim() + ",";
                row = row + dr["DeviceDirection"].ToString().Trim() + ",";
                row = row + dr["IpAddress"].ToString().Replace("'", "").Trim() + ",";
                row = row + dr["CompanySName"].ToString().Replace("'", "").Trim() + ",";
                // Each data line ends with a comma after LocationCode, so it has one more
                // separator than the seven-column header.
                row = row + dr["LocationCode"].ToString().Replace("'", "").Trim() + ",";
                sb.AppendLine(row);
            }

            return sb.ToString();
        }

    }
}

/*
 * Reads and creates device records for a biometric attendance system. It maps rows of the Devices,
 * DeviceGroups and monthly DeviceLogs_* tables into Biometric, BiometricCheck, BiometricLogs and
 * DeviceDetailsGroup objects. The query methods build a SQL string, run it through the inherited
 * eTime_* helpers and copy the first returned row field by field, using fixed defaults for DBNull
 * columns. When no row matches, the caller gets a freshly constructed object, so an id of 0 means
 * the device or log was not found. A push lookup for an unknown serial can register the device
 * through AddAutoDevice, which may then notify a remote listener through SyncToMainMaster, while
 * the GetNone*Id methods find or insert a placeholder 'None' row so an id comes back even from an
 * empty master table.
 */
using eTimeMate;
using System;
using System.Collections;
using System.Data;
using System.Net;
using System.Configuration;
using System.Globalization;
using System.Web;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System.Web.Mvc;
namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : DatabaseGlobal
    {
        /// <summary>
        /// Loads a push device by serial number. When CommonFunction.HasSpecialChars flags the
        /// serial, no query runs and the result has BiometricId 0, the same value returned when no
        /// row matches, so callers must read 0 as an unknown device. Null stamp columns and a null
        /// DeviceInfo become "0", and null name, machine, serial, firmware and model columns become
        /// "".
        /// </summary>
        public Biometric GetPushDeviceDetails(string SerialNumber)
        {
            Biometric biometric = new Biometric();
            // Set explicitly so that the early exit and the no-row path both report 0.
            biometric.BiometricId = 0;
            if (CommonFunction.HasSpecialChars(SerialNumber))
            {
                return biometric;
            }
            string strSql = "SELECT * from Devices where SerialNumber='" + SerialNumber + "'";
            DataTable dtTable = eTime_ReturnDataTable(strSql);
            if (dtTable.Rows.Count > 0)
            {
                // Only the first row is used if several devices share the serial.
                DataRow dR = dtTable.Rows[0];
                // Convert.ToInt16 limits DeviceId to the Int16 range; a value above 32767 throws
                // OverflowException.
                biometric.BiometricId = Convert.ToInt16(dR["DeviceId"]);
                biometric.OpStamp = (dR["OpStamp"] == DBNull.Value) ? "0" : dR["OpStamp"].ToString();
                biometric.TransactionStamp = (dR["TransactionStamp"] == DBNull.Value) ? "0" : dR["TransactionStamp"].ToString();
                biometric.operationStamp = (dR["operationStamp"] == DBNull.Value) ? "0" : dR["operationStamp"].ToString();
                // There is no DBNull check here, and DBNull.ToString() yields "", so a device with
                // no download date gives "" rather than the "0" used for the stamps above.
                biometric.LastLogDownloadDate = dR["LastLogDownloadDate"].ToString();
                biometric.BiometricDirection = dR["DeviceDirection"].ToString();

                biometric.DeviceInfo = (dR["DeviceInfo"] == DBNull.Value) ? "0" : dR["DeviceInfo"].ToString();
                biometric.MasterDeviceId = (dR["MasterDeviceId"] != DBNull.Value) ? Convert.ToInt16(dR["MasterDeviceId"]) : 0;
                biometric.BiometricSName = (dR["DeviceSName"] == DBNull.Value) ? "" : Convert.ToString(dR["DeviceSName"]);
                biometric.MachineId = (dR["MachineId"] == DBNull.Value) ? "" : Convert.ToString(dR["MachineId"]);
                biometric.BiometricSerialNumber = (dR["SerialNumber"] == DBNull.Value) ? "" : Convert.ToString(dR["SerialNumber"]);
                biometric.BiometricFName = (dR["DeviceFName"] == DBNull.Value) ? "" : Convert.ToString(dR["DeviceFName"]);
                biometric.FirmwareVersion = (dR["FirmwareVersion"] == DBNull.Value) ? "" : Convert.ToString(dR["FirmwareVersion"]);
                biometric.DeviceModel = (dR["DeviceModel"] == DBNull.Value) ? "" : Convert.ToString(dR["DeviceModel"]);

            }
            dtTable.Dispose();
            return biometric;
        }
        /// <summary>
        /// Lighter push check that also returns user, fingerprint and log counts, the server URL
        /// and the last ping. An unknown serial triggers AddAutoDevice, but the object returned on
        /// that call still has DeviceId 0, so a newly registered device only shows up on a later
        /// lookup.
        /// </summary>
        public BiometricCheck GetPushDeviceDetailsBiometriccheck(string SerialNumber)
        {
            BiometricCheck biometric = new BiometricCheck();
            biometric.DeviceId = 0;
            if (CommonFunction.HasSpecialChars(SerialNumber))
            {
                return biometric;
            }
            string strSql = "SELECT * from Devices where SerialNumber='" + SerialNumber + "'";
            DataTable dtTable = eTime_ReturnDataTable(strSql);
            if (dtTable.Rows.Count > 0)
            {
                DataRow dR = dtTable.Rows[0];
                biometric.DeviceId = Convert.ToInt16(dR["DeviceId"]);
                biometric.MasterDeviceId = (dR["MasterDeviceId"] != DBNull.Value) ? Convert.ToInt16(dR["MasterDeviceId"]) : 0;
                biometric.SerialNumber = (dR["SerialNumber"] == DBNull.Value) ? "" : Convert.ToString(dR["SerialNumber"]);
                biometric.DeviceModel = (dR["DeviceModel"] == DBNull.Value) ? "" : Convert.ToString(dR["DeviceModel"]);
                // Counts stay as strings, and a null count becomes "" rather than "0".
                biometric.UserCount = (dR["UserCount"] == DBNull.Value) ? "" : dR["UserCount"].ToString();
                biometric.FPCount = (dR["FPCount"] == DBNull.Value) ? "" : dR["FPCount"].ToString();
                biometric.AttLogsCount = (dR["AttLogsCount"] == DBNull.Value) ? "" : dR["AttLogsCount"].ToString();
                biometric.ServerURL = (dR["ServerURL"] == DBNull.Value) ? "" : dR["ServerURL"].ToString();
                // A stored ping is reformatted to yyyy-MM-dd HH:mm:ss, while a null ping becomes
                // the fixed date-only string, which has no time part.
                biometric.LastPing = (dR["LastPing"] == DBNull.Value) ? "1900-01-01" : Convert.ToDateTime(dR["LastPing"]).ToString("yyyy-MM-dd HH:mm:ss");
                // The literal holds a single backslash. It is the same text that AddAutoDevice
                // stores, so a device with a null direction reads like an auto-added one.
                biometric.BiometricDirection = (dR["DeviceDirection"] == DBNull.Value) ? "Alternate In\\Out Device" : Convert.ToString(dR["DeviceDirection"]);
            }
            else
            {
                // Runs only when no row matched. Whether a device is actually inserted depends on
                // the IsAutoDeviceAdd setting checked inside.
                AddAutoDevice(SerialNumber);
            }
            dtTable.Dispose();
            return biometric;
        }
        /// <summary>
        /// Registers an unseen serial number as a device when MasterSettings.IsAutoDeviceAdd is
        /// true; otherwise it only reads the 'None' location id. The hashtable supplies the column
        /// values AddorEditDevice receives, with names, vendor, type and direction filled with
        /// fixed text and the device placed in group 1.
        /// </summary>
        public void AddAutoDevice(string SerialNumber)
        {
            // This query runs before the setting check, so it executes even when auto-add is off.
            // Unlike GetNoneLocationId, it does not create the 'None' location if that row is
            // missing.
            string strsql = "select locationid from locations where LocationCode='None'";
            int LocationId = eTime_ExecuteScalarInt(strsql);
            SettingsDAL setdal = new SettingsDAL();
            if (setdal.GetSettingsScalerBool("MasterSettings", "IsAutoDeviceAdd"))
            {

                Hashtable htTable = new Hashtable();
                htTable.Add("DeviceId", 0);
                htTable.Add("DeviceFName", "Auto Add - " + SerialNumber);
                htTable.Add("DeviceSName", "Auto Add - " + SerialNumber);
                htTable.Add("DeviceDirection", "Alternate In\\Out Device");
                htTable.Add("SerialNumber", SerialNumber);
                htTable.Add("ConnectionType", "TCP / IP");
                htTable.Add("CompanyId", 0);
                htTable.Add("MasterDeviceId", 0);
                // The serial number is also written as IpAddress, so GetDeviceDetailsbyIPAddress
                // called with this serial finds the auto-added device.
                htTable.Add("IpAddress", SerialNumber);
                htTable.Add("DeviceLocation", LocationId);
                htTable.Add("DeviceVendor", "SmartOffice");
                htTable.Add("DeviceType", "Attendance");
                htTable.Add("email", "");
                htTable.Add("MachineId", 0);
                htTable.Add("IsFaceDevice", 0);
                htTable.Add("IsAIDevice", 0);
                htTable.Add("DeviceGroupId", 1);
                htTable.Add("CategoryIds", "");
                htTable.Add("IsUploadVisitor", 0);
                // Order matters: the device record is saved first, and then the firmware update
                // and the remote sync both key on the serial just written.
                AddorEditDevice(htTable, "", "");
                UpdateNSeriesDeviceFirmware(SerialNumber);
                // TimeZone "330" is passed literally, and false matches the IsFaceDevice 0 stored
                // above.
                SyncToMainMaster(SerialNumber, "", "330",false);
            }
        }
        /// <summary>
        /// Tells a remote listener about a device serial, and about a replaced serial if one is
        /// given, through an HTTP GET. Nothing is sent unless GetBBSingleApp returns true and both
        /// the CloudBiometricListnerAPI and BBAppName app settings exist. DownloadString blocks
        /// until the response arrives and throws WebException on failure, and that exception
        /// propagates to the caller, including AddAutoDevice.
        /// </summary>
        public void SyncToMainMaster(string SerialNumbe, string OldSerialNumber, string TimeZone,bool IsFaceDevice)
        {
            SettingsDAL setdal = new SettingsDAL();
            bool IsBBAPP = setdal.GetBBSingleApp();
            var url = "";
            // Both keys are checked so BBAppName is never appended when absent; if either is
            // missing, url stays "" and the blank check below skips the request.
            if (ConfigurationManager.AppSettings["CloudBiometricListnerAPI"] != null && ConfigurationManager.AppSettings["BBAppName"] != null)
            {
                url = ConfigurationManager.AppSettings["CloudBiometricListnerAPI"].ToString();
            }
            if (IsBBAPP && !String.IsNullOrWhiteSpace(url))
            {
                // With base B, serial S, old serial "", TimeZone "330" and IsFaceDevice false, the
                // request is
                // B/AddRealTimeCommBiometric?SerialNumber=S&OldSerialNumber=&CompanyName=<BBAppName>&TimeZone=330&IsFaceDevice=0.
                // Values are appended exactly as given.
                url = url + "/AddRealTimeCommBiometric?SerialNumber=" + SerialNumbe + "&OldSerialNumber=" + OldSerialNumber + "&CompanyName=" + ConfigurationManager.AppSettings["BBAppName"] + "&TimeZone=" + TimeZone + "&IsFaceDevice=" + (IsFaceDevice ? 1 : 0).ToString();
                WebClient client = new WebClient();
                var resultString = client.DownloadString(url);
            }
        }
        /// <summary>
        /// Single quotes in the serial are doubled inside the literal, and a null serial becomes
        /// ''. Convert.ToString turns a null or DBNull result into "".
        /// </summary>
        public string GetPushDeviceDirection(string SerialNumber)
        {
            string strSql = "SELECT DeviceDirection from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            return Convert.ToString(eTime_ExecuteScalar(strSql));
        }
        /// <summary>
        /// Resolves the company of a device, with 1 as the fallback. When IsNewUserInDefault is
        /// nonzero, every device maps to 1 without a query. Otherwise a CompanyId of 4 returns 4,
        /// while NULL, no value or 0 returns 1.
        /// </summary>
        public int GetCompanyIdByDeviceId(int DeviceId)
        {
            SettingsDAL setdal = new SettingsDAL();
            // The setting is converted to Int16 and then to bool: "0" gives false and any other
            // number gives true. A null setting converts to 0 (false), and non-numeric text throws
            // FormatException.
            if (Convert.ToBoolean(Convert.ToInt16(setdal.GetSettingsScaler("MasterSettings", "IsNewUserInDefault"))))
            { return 1; }
            string strSql = "SELECT CompanyId from Devices where DeviceId='" + DeviceId + "'";
            object ObjCompanyId = eTime_ExecuteScalar(strSql);
            // DBNull covers a NULL column, and the null check below covers the helper returning no
            // object.
            if (ObjCompanyId == DBNull.Value) { return 1; }
            if (ObjCompanyId == null) { return 1; }
            if (Convert.ToInt16(ObjCompanyId) == 0) { return 1; }
            return Convert.ToInt16(ObjCompanyId);

        }

        /// <summary>
        /// Returns the location of a device, or the 'None' location when the device's location is
        /// 0, creating the 'None' row first if that also reads 0. This repeats the
        /// GetNoneLocationId steps inline.
        /// </summary>
        public int GetLocationIdByDeviceId(int DeviceId)
        {
            string strSql = "SELECT DeviceLocation from Devices where DeviceId='" + DeviceId + "'";
            int LocationId = eTime_ExecuteScalarInt(strSql);
            if (LocationId == 0)
            {
                strSql = "SELECT LocationId from Locations where LocationCode='None'";
                LocationId = eTime_ExecuteScalarInt(strSql);
                if (LocationId == 0)
                {
                    string strInsert = "INSERT INTO Locations(LocationCode,LocationName) VALUES ('None','None')";
                    eTime_ExecuteNonQuery(strInsert);
                    strSql = "SELECT LocationId from Locations where LocationCode='None'";
                    LocationId = eTime_ExecuteScalarInt(strSql);
                }

            }

            // The value is narrowed to Int16 and widened back to int, so ids above 32767 throw
            // OverflowException.
            return Convert.ToInt16(LocationId);
        }

        /// <summary>
        /// Find-or-create for the 'None' location. After the insert, the id is read back by a
        /// second select on the same code, and whatever that second read returns is passed on
        /// unchecked.
        /// </summary>
        public int GetNoneLocationId()
        {
            string strSql = "SELECT LocationId from Locations where LocationCode='None'";
            int LocationId = eTime_ExecuteScalarInt(strSql);
            if (LocationId == 0)
            {
                string strInsert = "INSERT INTO Locations(LocationCode,LocationName) VALUES ('None','None')";
                eTime_ExecuteNonQuery(strInsert);
                strSql = "SELECT LocationId from Locations where LocationCode='None'";
                LocationId = eTime_ExecuteScalarInt(strSql);
            }
            return Convert.ToInt16(LocationId);
        }

        /// <summary>
        /// Same find-or-create pattern for the 'None' grade.
        /// </summary>
        public int GetNoneGradeId()
        {
            string strSql = "SELECT GradeId from Grade where GradeCode='None'";
            int GradeId = eTime_ExecuteScalarInt(strSql);
            if (GradeId == 0)
            {
                string strInsert = "INSERT INTO Grade(GradeCode,GradeName) VALUES ('None','None')";
                eTime_ExecuteNonQuery(strInsert);
                strSql = "SELECT GradeId from Grade where GradeCode='None'";
                GradeId = eTime_ExecuteScalarInt(strSql);
            }
            return Convert.ToInt16(GradeId);
        }

        /// <summary>
        /// Same find-or-create pattern for the 'None' team.
        /// </summary>
        public int GetNoneTeamId()
        {
            string strSql = "SELECT TeamId from Team where TeamCode='None'";
            int TeamId = eTime_ExecuteScalarInt(strSql);
            if (TeamId == 0)
            {
                string strInsert = "INSERT INTO Team(TeamCode,TeamName) VALUES ('None','None')";
                eTime_ExecuteNonQuery(strInsert);
                strSql = "SELECT TeamId from Team where TeamCode='None'";
                TeamId = eTime_ExecuteScalarInt(strSql);
            }
            return Convert.ToInt16(TeamId);
        }

        /// <summary>
        /// Same find-or-create pattern for the 'None' designation.
        /// </summary>
        public int GetNoneDesignationId()
        {
            string strSql = "SELECT DesignationId from Designations where DesignationCode='None'";
            int DesignationId = eTime_ExecuteScalarInt(strSql);
            if (DesignationId == 0)
            {
                // Designations also needs both notice-period columns, so they are set to 0; note
                // that the name column is DesignationsName.
                string strInsert = "INSERT INTO Designations(DesignationCode,DesignationsName,ProbationNoticePeriodRequired,NormalNoticePeriodRequired) VALUES ('None','None',0,0)";
                eTime_ExecuteNonQuery(strInsert);
                strSql = "SELECT DesignationId from Designations where DesignationCode='None'";
                DesignationId = eTime_ExecuteScalarInt(strSql);
            }
            return Convert.ToInt16(DesignationId);
        }

        /// <summary>
        /// Same find-or-create pattern for the 'None' employment type.
        /// </summary>
        public int GetNoneEmploymentTypeId()
        {
            string strSql = "SELECT EmploymentTypeId from EmploymentType where EmploymentTypeCode='None'";
            int EmploymentTypeId = eTime_ExecuteScalarInt(strSql);
            if (EmploymentTypeId == 0)
            {
                string strInsert = "INSERT INTO EmploymentType(EmploymentTypeCode,EmploymentTypeName) VALUES ('None','None')";
                eTime_ExecuteNonQuery(strInsert);
                strSql = "SELECT EmploymentTypeId from EmploymentType where EmploymentTypeCode='None'";
                EmploymentTypeId = eTime_ExecuteScalarInt(strSql);
            }
            return Convert.ToInt16(EmploymentTypeId);
        }

        /// <summary>
        /// Fetches one log by numeric DeviceLogId from the monthly table for LogDate. The month has
        /// no leading zero, so March gives DeviceLogs_3_&lt;year&gt;. A DeviceLogId that does not
        /// parse as long returns an empty BiometricLogs with no query, and parsing first means only
        /// a number reaches the WHERE clause.
        /// </summary>
        public BiometricLogs GetDeviceLogsDetails(string DeviceLogId, DateTime LogDate)
        {
            // Convert.ToDateTime on a DateTime returns the same value, so this only picks the
            // month and year.
            string DeviceTable = "DeviceLogs_" + Convert.ToDateTime(LogDate).Month.ToString() + "_" + Convert.ToDateTime(LogDate).Year.ToString();
            BiometricLogs biologs = new BiometricLogs();
            long logId;
            if (!long.TryParse(DeviceLogId, out logId))
            {
                return biologs;
            }
            string strSql = "SELECT * from " + DeviceTable + " where DeviceLogId=" + logId.ToString();
            DataTable dtTable = eTime_ReturnDataTable(strSql);
            if (dtTable.Rows.Count > 0)
            {
                DataRow dr = dtTable.Rows[0];
                biologs.BiometricId = Convert.ToInt16(dr["DeviceId"]);
                // The log id is read as Int32, while the device id above is narrowed to Int16.
                biologs.BiometricLogId = Convert.ToInt32(dr["DeviceLogId"]);
                biologs.PunchAttDirection = dr["AttDirection"].ToString();
                biologs.DBInsertionDate = dr["DownloadDate"].ToString();
                biologs.SwipeDate = dr["LogDate"].ToString();
                biologs.EmployeeCodeInDevice = dr["UserId"].ToString();
                biologs.WorkCode = dr["WorkCode"].ToString();
                biologs.IsApproved = (dr["IsApproved"] != DBNull.Value) ? Convert.ToInt16(dr["IsApproved"]) : 0;
                biologs.LogRecordLocation = (dr["LogRecordLocation"] == DBNull.Value) ? "" : Convert.ToString(dr["LogRecordLocation"]);
                biologs.Lattitude = (dr["Lattitude"] == DBNull.Value) ? "" : Convert.ToString(dr["Lattitude"]);
                biologs.Longitude = (dr["Longitude"] == DBNull.Value) ? "" : Convert.ToString(dr["Longitude"]);
                biologs.Remarks = (dr["Remarks"] == DBNull.Value) ? "" : Convert.ToString(dr["Remarks"]);
            }
            dtTable.Dispose();
            return biologs;
        }

        /// <summary>
        /// Looks up a log by device user id and exact timestamp. LogDate is parsed with the current
        /// culture, and an unparseable string throws FormatException before any query runs. The
        /// timestamp is then written in invariant yyyy-MM-dd HH:mm:ss inside # delimiters, so it
        /// must match to the second, and only the first match is mapped.
        /// </summary>
        public BiometricLogs GetDeviceLogsDetails(string UserId, string LogDate)
        {
            BiometricLogs biologs = new BiometricLogs();
            DateTime dtLogDate = Convert.ToDateTime(LogDate);
            string DeviceTable = "DeviceLogs_" + dtLogDate.Month.ToString() + "_" + dtLogDate.Year.ToString();
            string strSql = "SELECT * from " + DeviceTable + " where UserId='" + (UserId ?? "").Replace("'", "''") + "' and LogDate=#" + dtLogDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
            DataTable dtTable = eTime_ReturnDataTable(strSql);
            if (dtTable.Rows.Count > 0)
            {
                DataRow dr = dtTable.Rows[0];
                biologs.BiometricId = Convert.ToInt16(dr["DeviceId"]);
                biologs.PunchAttDirection = dr["AttDirection"].ToString();
                biologs.DBInsertionDate = dr["DownloadDate"].ToString();
                biologs.SwipeDate = dr["LogDate"].ToString();
                biologs.EmployeeCodeInDevice = dr["UserId"].ToString();
                biologs.WorkCode = dr["WorkCode"].ToString();
                biologs.IsApproved = (dr["IsApproved"] != DBNull.Value) ? Convert.ToInt16(dr["IsApproved"]) : 0;
                biologs.LogRecordLocation = (dr["LogRecordLocation"] == DBNull.Value) ? "" : Convert.ToString(dr["LogRecordLocation"]);
                biologs.Lattitude = (dr["Lattitude"] == DBNull.Value) ? "" : Convert.ToString(dr["Lattitude"]);
                biologs.Longitude = (dr["Longitude"] == DBNull.Value) ? "" : Convert.ToString(dr["Longitude"]);
                biologs.Remarks = (dr["Remarks"] == DBNull.Value) ? "" : Convert.ToString(dr["Remarks"]);
            }
            dtTable.Dispose();
            return biologs;
        }

        /// <summary>
        /// Loads a device group by id, or returns an empty DeviceDetailsGroup when none matches; a
        /// NULL Description reads as "".
        /// </summary>
        public DeviceDetailsGroup GetDeviceGroupDetails(int DeviceGroupId)
        {
            DeviceDetailsGroup DeviceGroup = new DeviceDetailsGroup();
            string strSql = "select * from DeviceGroups where DeviceGroupId=" + DeviceGroupId.ToString();
            DataTable dtable = eTime_ReturnDataTable(strSql);
            if (dtable.Rows.Count > 0)
            {
                DataRow dr = dtable.Rows[0];
                DeviceGroup.DeviceGroupId = Convert.ToInt16(dr["DeviceGroupId"]);
                DeviceGroup.DeviceGroupName = dr["DeviceGroupName"].ToString();
                DeviceGroup.Description = dr["Description"].ToString();
            }
            dtable.Dispose();
            return DeviceGroup;
        }


        /// <summary>
        /// Loads the full device record by numeric id, including connection, stamp, transfer, flag
        /// and version columns. DeviceLocation has no null check, so Convert.ToInt16 throws
        /// InvalidCastException on a NULL location; the nullable columns fall back to defaults such
        /// as TransFlag "0000000000" and CategoryIds "0".
        /// </summary>
        public Biometric GetDeviceDetails(int DeviceId)
        {
            Biometric biometric = new Biometric();
            string strSql = "select * from Devices where DeviceId=" + DeviceId.ToString();
            DataTable dtable = eTime_ReturnDataTable(strSql);
            if (dtable.Rows.Count > 0)
            {
                DataRow dr = dtable.Rows[0];
                biometric.BaudRate = dr["BaudRate"].ToString();
                biometric.CommKey = dr["CommKey"].ToString();
                biometric.ComPort = dr["ComPort"].ToString();
                biometric.BiometricConnectionType = dr["ConnectionType"].ToString();
                biometric.BiometricDirection = dr["DeviceDirection"].ToString();
                biometric.BiometricFName = dr["DeviceFName"].ToString();
                biometric.LastLogDownloadDate = dr["LastLogDownloadDate"].ToString();
                biometric.BiometricId = Convert.ToInt16(dr["DeviceId"]);
                biometric.DeviceLocation = Convert.ToInt16(dr["DeviceLocation"]);
                biometric.BiometricSName = dr["DeviceSName"].ToString();
                biometric.DeviceType = dr["DeviceType"].ToString();
                biometric.DownLoadType = dr["DownLoadType"].ToString();
                biometric.BiometricIpAddress = dr["IpAddress"].ToString();
                biometric.DeviceVendor = dr["DeviceVendor"].ToString();
                biometric.OpStamp = dr["OpStamp"].ToString();
                biometric.BiometricSerialNumber = dr["SerialNumber"].ToString();
                biometric.TimeOut = dr["TimeOut"].ToString();
                biometric.Timezone = dr["Timezone"].ToString();
                biometric.TransactionStamp = dr["TransactionStamp"].ToString();
                biometric.IsRealTime = (dr["IsRealTime"] != DBNull.Value) ? Convert.ToInt16(dr["IsRealTime"]) : 0;
                biometric.CompanyId = (dr["CompanyId"] != DBNull.Value) ? Convert.ToInt16(dr["CompanyId"]) : 0;
                biometric.MasterDeviceId = (dr["MasterDeviceId"] != DBNull.Value) ? Convert.ToInt16(dr["MasterDeviceId"]) : 0;
                biometric.TransInterval = (dr["TransInterval"]) == DBNull.Value ? "0" : dr["TransInterval"].ToString();
                biometric.TransTimes = (dr["TransTimes"]) == DBNull.Value ? "" : dr["TransTimes"].ToString();
                biometric.TransFlag = (dr["TransFlag"]) == DBNull.Value ? "0000000000" : dr["TransFlag"].ToString();
                biometric.MachineId = (dr["MachineId"]) == DBNull.Value ? "" : dr["MachineId"].ToString();
                biometric.IsFaceDevice = (dr["IsFaceDevice"] != DBNull.Value) ? Convert.ToInt16(dr["IsFaceDevice"]) : 0;
                biometric.IsAIDevice = (dr["IsAIDevice"] != DBNull.Value) ? Convert.ToInt16(dr["IsAIDevice"]) : 0;
                biometric.DeviceGroupId = (dr["DeviceGroupId"] != DBNull.Value) ? Convert.ToInt16(dr["DeviceGroupId"]) : 0;
                biometric.email = (dr["email"].ToString() == null) ? "" : dr["email"].ToString();
                biometric.AdminId = (dr["AdminId"] == DBNull.Value) ? 16 : Convert.ToInt32(dr["AdminId"]);
                biometric.DepartmentId = (dr["DepartmentId"] != DBNull.Value) ? Convert.ToInt16(dr["DepartmentId"]) : 0;
                biometric.CategoryIds = (dr["CategoryIds"] == DBNull.Value) ? "0" : Convert.ToString(dr["CategoryIds"]);
                biometric.DeviceModel = (dr["DeviceModel"] == DBNull.Value) ? "" : Convert.ToString(dr["DeviceModel"]);
                biometric.DeviceSeries = (dr["DeviceSeries"] == DBNull.Value) ? "" : Convert.ToString(dr["DeviceSeries"]);
                biometric.IsUploadVisitor = (dr["IsUploadVisitor"] != DBNull.Value) ? Convert.ToInt16(dr["IsUploadVisitor"]) : 0;
                biometric.DeviceInfo = (dr["DeviceInfo"] == DBNull.Value) ? "" : Convert.ToString(dr["DeviceInfo"]);
                biometric.MajorVer = (dr["MajorVer"] != DBNull.Value) ? Convert.ToInt16(dr["MajorVer"]) : 0;
                biometric.MinorVer = (dr["MinorVer"] != DBNull.Value) ? Convert.ToInt16(dr["MinorVer"]) : 0;
            }
            dtable.Dispose();
            return biometric;
        }
        /// <summary>
        /// Same mapping keyed by serial, but with its own defaults: null TimeOut "300", Timezone
        /// and DeviceInfo "330", IsRealTime 1, TransTimes "0", TransFlag "" and MachineId "0".
        /// These differ from GetDeviceDetails (IsRealTime 0, TransTimes "", TransFlag
        /// "0000000000"), so one device can read differently depending on the lookup used.
        /// DeviceLocation, MasterDeviceId, group, department, category, email and version fields
        /// are left unset.
        /// </summary>
        public Biometric GetDeviceDetailsbySerialNumber(string SerialNumber)
        {
            Biometric biometric = new Biometric();
            string strSql = "select * from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            DataTable dtable = eTime_ReturnDataTable(strSql);
            // A blank serial still runs the query but always yields an empty object, even if rows
            // with an empty serial exist.
            if (dtable.Rows.Count > 0 && !String.IsNullOrWhiteSpace(SerialNumber))
            {
                DataRow dr = dtable.Rows[0];
                biometric.BaudRate = dr["BaudRate"].ToString();
                biometric.CommKey = dr["CommKey"].ToString();
                biometric.ComPort = dr["ComPort"].ToString();
                biometric.BiometricConnectionType = dr["ConnectionType"].ToString();
                biometric.BiometricDirection = dr["DeviceDirection"].ToString();
                biometric.BiometricFName = dr["DeviceFName"].ToString();
                biometric.LastLogDownloadDate = dr["LastLogDownloadDate"].ToString();
                biometric.BiometricId = Convert.ToInt16(dr["DeviceId"]);
                biometric.BiometricSName = dr["DeviceSName"].ToString();
                biometric.DeviceType = dr["DeviceType"].ToString();
                biometric.DownLoadType = dr["DownLoadType"].ToString();
                biometric.BiometricIpAddress = dr["IpAddress"].ToString();
                biometric.DeviceVendor = dr["DeviceVendor"].ToString();
                biometric.OpStamp = dr["OpStamp"].ToString();
                biometric.BiometricSerialNumber = (dr["SerialNumber"] == DBNull.Value) ? "" : dr["SerialNumber"].ToString();
                biometric.TimeOut = (dr["TimeOut"]) == DBNull.Value ? "300" : dr["TimeOut"].ToString();
                biometric.Timezone = (dr["Timezone"]) == DBNull.Value ? "330" : dr["Timezone"].ToString();
                biometric.TransactionStamp = (dr["TransactionStamp"]) == DBNull.Value ? "0" : dr["TransactionStamp"].ToString();
                biometric.TransTimes = (dr["TransTimes"]) == DBNull.Value ? "0" : dr["TransTimes"].ToString();
                biometric.TransInterval = (dr["TransInterval"]) == DBNull.Value ? "0" : dr["TransInterval"].ToString();
                biometric.IsRealTime = (dr["IsRealTime"] != DBNull.Value) ? Convert.ToInt16(dr["IsRealTime"]) : 1;
                biometric.TransFlag = (dr["TransFlag"]) == DBNull.Value ? "" : dr["TransFlag"].ToString();
                biometric.AdminId = (dr["AdminId"] != DBNull.Value) ? Convert.ToInt16(dr["AdminId"]) : 16;
                biometric.IsFaceDevice = (dr["IsFaceDevice"] != DBNull.Value) ? Convert.ToInt16(dr["IsFaceDevice"]) : 0;
                biometric.IsAIDevice = (dr["IsAIDevice"] != DBNull.Value) ? Convert.ToInt16(dr["IsAIDevice"]) : 0;
                biometric.CompanyId = (dr["CompanyId"] != DBNull.Value) ? Convert.ToInt16(dr["CompanyId"]) : 0;
                biometric.DeviceInfo = (dr["DeviceInfo"] == DBNull.Value) ? "330" : dr["DeviceInfo"].ToString();
                biometric.MachineId = (dr["MachineId"] == DBNull.Value) ? "0" : Convert.ToString(dr["MachineId"]);
                biometric.DeviceModel = (dr["DeviceModel"] == DBNull.Value) ? "" : Convert.ToString(dr["DeviceModel"]);
                biometric.DeviceSeries = (dr["DeviceSeries"] == DBNull.Value) ? "" : Convert.ToString(dr["DeviceSeries"]);
                biometric.IsUploadVisitor = (dr["IsUploadVisitor"] != DBNull.Value) ? Convert.ToInt16(dr["IsUploadVisitor"]) : 0;
            }
            dtable.Dispose();
            return biometric;
        }
        /// <summary>
        /// Loads a subset of device fields by IP address, first match only. As in GetDeviceDetails,
        /// DeviceLocation must be non-null or Convert.ToInt16 throws.
        /// </summary>
        public Biometric GetDeviceDetailsbyIPAddress(string IPAddress)
        {
            Biometric biometric = new Biometric();
            string strSql = "select * from Devices where IPAddress='" + (IPAddress ?? "").Replace("'", "''") + "'";
            DataTable dtable = eTime_ReturnDataTable(strSql);
            if (dtable.Rows.Count > 0)
            {
                DataRow dr = dtable.Rows[0];
                biometric.BiometricConnectionType = dr["ConnectionType"].ToString();
                biometric.BiometricDirection = dr["DeviceDirection"].ToString();
                biometric.BiometricFName = dr["DeviceFName"].ToString();
                biometric.LastLogDownloadDate = dr["LastLogDownloadDate"].ToString();
                biometric.BiometricId = Convert.ToInt16(dr["DeviceId"]);
                biometric.DeviceLocation = Convert.ToInt16(dr["DeviceLocation"]);
                biometric.BiometricSName = dr["DeviceSName"].ToString();
                biometric.DeviceType = dr["DeviceType"].ToString();
                biometric.DownLoadType = dr["DownLoadType"].ToString();
                biometric.BiometricIpAddress = dr["IpAddress"].ToString();
                biometric.DeviceVendor = dr["DeviceVendor"].ToString();
                biometric.OpStamp = dr["OpStamp"].ToString();
                biometric.BiometricSerialNumber = (dr["SerialNumber"] == DBNull.Value) ? "" : dr["SerialNumber"].ToString();
            }
            dtable.Dispose();
            return biometric;
        }
        /// <summary>
        /// Uses top 1 for every database type except an exact "Oracle", which uses ROWNUM &lt;= 1
        /// instead.
        /// </summary>
        public string GetDeviceInfobySerialNumber(string SerialNumber)
        {
            string strSql = "select top 1 DeviceInfo from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                strSql = "select DeviceInfo from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "' and  ROWNUM <= 1 ";
            }
            return eTime_ExecuteScalarStr(strSql);
        }
        /// <summary>
        /// DeviceId is compared as a quoted string, and only the Oracle branch limits the number of
        /// rows.
        /// </summary>
        public string GetDeviceInfobyDeviceId(string DeviceId)
        {
            string strSql = "select  DeviceInfo from Devices where DeviceId='" + (DeviceId ?? "").Replace("'", "''") + "'";
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                strSql = "select DeviceInfo from Devices where DeviceId='" + (DeviceId ?? "").Replace("'", "''") + "' and  ROWNUM <= 1 ";
            }
            return eTime_ExecuteScalarStr(strSql);
        }
        /// <summary>
        /// Same single-column pattern for DeviceModel.
        /// </summary>
        public string GetDeviceModelbySerialNumber(string SerialNumber)
        {
            string strSql = "select top 1 DeviceModel from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                strSql = "select  DeviceModel from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "' and  ROWNUM <= 1";
            }
            return eTime_ExecuteScalarStr(strSql);
        }
        /// <summary>
        /// Same single-column pattern for DeviceSName.
        /// </summary>
        public string GetDeviceSNamebySerialNumber(string SerialNumber)
        {
            string strSql = "select top 1 DeviceSName from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                strSql = "select  DeviceSName from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "' and  ROWNUM <= 1";
            }
            return eTime_ExecuteScalarStr(strSql);
        }
        /// <summary>
        /// Same single-column pattern for DeviceAccessTZ.
        /// </summary>
        public string GetDeviceAccessTZbySerialNumber(string SerialNumber)
        {
            string strSql = "select top 1 DeviceAccessTZ from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "'";
            if (DatabaseGlobal.DatabaseType == "Oracle")
            {
                strSql = "select  DeviceAccessTZ from Devices where SerialNumber='" + (SerialNumber ?? "").Replace("'", "''") + "' and  ROWNUM <= 1";
            }
            return eTime_ExecuteScalarStr(strSql);
        }
        /// <summary>
        /// Deletes rows with UserId '0' from the named log table. A name that fails
        /// IsPlainTableName is ignored silently, with no error.
        /// </summary>
        public void DeleteJunkDeviceLogs(string TableName)
        {
            if (!IsPlainTableName(TableName))
            {
                return;
            }
            string strSql = "Delete from " + TableName + " where UserId='0'";
            eTime_ExecuteNonQueryWithTryCatch(strSql);
        }
        /// <summary>
        /// Accepts only names made of letters, digits and underscores: DeviceLogs_3_X passes,
        /// dbo.DeviceLogs fails on the dot, and null or "" fails. char.IsLetterOrDigit also accepts
        /// non-ASCII letters and digits.
        /// </summary>
        private static bool IsPlainTableName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!(char.IsLetterOrDigit(c) || c == '_'))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

/*
 * Sends single attendance punches to an external database set up by the user, and loads that setup
 * through the base class helpers. GetParallelDatabaseExportDetails reads the first row of
 * ParallelDatabaseExportDetails into a ParallelDatabaseExport, turning null flag columns into 0
 * and blank length fields into "0". InsertParallelDatabaseLogs takes that object and one punch,
 * formats dates for the target engine, pads and renames codes, then builds an INSERT and a SELECT
 * duplicate check over the mapped columns on an OleDb connection. The insert runs only when the
 * check finds no row. CreateMissedEmployeeSyncColumn separately adds employee-sync columns to
 * DataCollectorService, with column types chosen for each engine.
 */
using ralroNor.ClassObj;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Linq;
using log4net;
using System.Security.Cryptography;
using System.Management;


namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : eTimeMate.DatabaseGlobal
    {
        #region ParallelDatabase

        /// <summary>
        /// Copies one punch into the external database set up in objParallelDatabaseExport. The
        /// column list, the value list and the duplicate filter are all assembled from the mapped
        /// field names. The row is inserted only when the duplicate query finds no match. Every
        /// value is spliced into the SQL text, so text values pass through EscapeSqlValue
        /// first.
        /// </summary>
        public void InsertParallelDatabaseLogs(ParallelDatabaseExport objParallelDatabaseExport, string EmployeeCode, string LogDate, string DownloadDate, string punchDirection, string WorkCode, string DeviceId, string DeviceName, string SerialNumber, string MachineId, string Temperature)
        {
            // Query holds the duplicate-check SELECT and Query1 holds the INSERT; both are plain
            // SQL text assembled piece by piece further down.
            string Query = string.Empty;
            string Query1 = string.Empty;

            //Creating statement
            string LogDateFinal;
            // Oracle gets a To_Date call so the text becomes a DATE, while other engines get a
            // quoted literal. A blank LogDateFormat falls back to yyyy-MM-dd, which fits the
            // 'YYYY-MM-DD' mask passed to To_Date.
            if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                LogDateFinal = "To_Date('" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateFormat.Trim() == "" ? "yyyy-MM-dd" : objParallelDatabaseExport.LogDateFormat) + "','YYYY-MM-DD')";
            }
            else
            {
                // On SQL Server and Access the date is followed by 00:00, so the stored value is
                // midnight of the punch day; for a punch at 14:05 only the day part is kept.
                LogDateFinal = "'" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateFormat.Trim() == "" ? "yyyy-MM-dd" : objParallelDatabaseExport.LogDateFormat) + " 00:00'";
            }
            // The same literal is reused in the duplicate check, so the filter compares against
            // exactly the text the INSERT writes.
            string LogDateUniqueValue=LogDateFinal;
            // The time is kept as a bare string and quoted later. With the default HH:mm:ss, a
            // punch at 14:05:09 yields 14:05:09 for both the insert and the LogTime filter.
            string LogTimeUniqueValue = Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogTimeFormat.Trim() == "" ? "HH:mm:ss" : objParallelDatabaseExport.LogTimeFormat);
            
            string LogDateTimeUniqueValue;
            string LogDateTimeFinal;
            if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                // Same scheme as the date column, but with the full timestamp; the default
                // yyyy-MM-dd HH:mm:ss lines up with the HH24:MI:SS mask.
                LogDateTimeFinal = "To_Date('" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateTimeFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.LogDateTimeFormat) + "','YYYY-MM-DD HH24:MI:SS')";
            }
            else
            {
                LogDateTimeFinal = "'" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateTimeFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.LogDateTimeFormat) + "'";
            }
            // Kept for the LogDateTime filter so that it matches the inserted literal character
            // for character.
            LogDateTimeUniqueValue = LogDateTimeFinal;
            string DownloadDateFinal;
            if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                // The download stamp is taken from the clock at export time and formatted with
                // DownloadDateFormat, or with the same full default when that is blank.
                DownloadDateFinal = "To_Date('" + Convert.ToDateTime(System.DateTime.Now).ToString(objParallelDatabaseExport.DownloadDateFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.DownloadDateFormat) + "','YYYY-MM-DD HH24:MI:SS')";
            }
            else
            {
                DownloadDateFinal = "'" + Convert.ToDateTime(System.DateTime.Now).ToString(objParallelDatabaseExport.DownloadDateFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.DownloadDateFormat) + "'";
            }

            // From here on DownloadDate holds a ready SQL expression, quotes or To_Date included,
            // so the value list appends it without adding quotes.
            DownloadDate = DownloadDateFinal;
            
            string ReservedField1MappedField = " ";
            string ReservedField1MappedFieldValue = "1";
            string EmpCodeFieldName = " ";

            // Each reserved value may contain the token $$LogDate$$, which is replaced with the
            // punch date. The result is written back into the passed settings object, so once it
            // is replaced the token is no longer there for a later call that reuses the same
            // object.
            objParallelDatabaseExport.ReservedField1MappedFieldValue = objParallelDatabaseExport.ReservedField1MappedFieldValue.Replace("$$LogDate$$", Convert.ToDateTime(LogDate).ToString("yyy-MM-dd"));
            objParallelDatabaseExport.ReservedField2MappedFieldValue = objParallelDatabaseExport.ReservedField2MappedFieldValue.Replace("$$LogDate$$", Convert.ToDateTime(LogDate).ToString("yyy-MM-dd"));
            objParallelDatabaseExport.ReservedField3MappedFieldValue = objParallelDatabaseExport.ReservedField3MappedFieldValue.Replace("$$LogDate$$", Convert.ToDateTime(LogDate).ToString("yyy-MM-dd"));

            //Database Connection
            string constr = string.Empty;
            // Builds an OLE DB connection string for one of three engine names. For any other
            // DatabaseType, constr stays empty and the Open call below throws.
            if (objParallelDatabaseExport.DatabaseType == "SQL Server")
            {
                if (objParallelDatabaseExport.Authentication == "Windows Authentication")
                {
                    // SSPI connects with the Windows identity of the running process, so UserName
                    // and DatabasePassword play no part on this path.
                    constr = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseExport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseExport.DatabaseName + ";Integrated Security=SSPI;";
                }
                else
                {
                    // A SQL login puts UserName and DatabasePassword into the connection string
                    // exactly as they were read from the settings.
                    constr = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseExport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseExport.DatabaseName + ";User ID=" + objParallelDatabaseExport.UserName + ";Password=" + objParallelDatabaseExport.DatabasePassword + ";";
                }
            }
            else if (objParallelDatabaseExport.DatabaseType == "MS Access")
            {
                // Access needs only the file at FilePath; the server, user and password settings
                // are not used.
                constr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + objParallelDatabaseExport.FilePath;
            }
            else if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                // The Oracle connect descriptor is built inline from DatabaseServer, PortNumber
                // and ServiceName, so no named alias has to be resolved.
                constr = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objParallelDatabaseExport.DatabaseServer + ")(PORT = " + objParallelDatabaseExport.PortNumber + ")))(CONNECT_DATA = (SERVICE_NAME = " + objParallelDatabaseExport.ServiceName + "))); User Id =" + objParallelDatabaseExport.UserName + "; Password = " + objParallelDatabaseExport.DatabasePassword + ";";
            }

            // The connection is opened before any SQL is built. A failure to connect throws out of
            // the method before anything is written.
            OleDbConnection con = new OleDbConnection(constr);
            con.Open();

            //Employee Code Length
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodePrefixText))
            {
                // This runs before EmployeeCode itself is padded, so the second code pads the raw
                // code. PadLeft widens the code to EmpCodePrefixLength with the prefix character:
                // code 42, length 6 and text 0 give 000042. Convert.ToChar needs exactly one
                // character in EmpCodePrefixText, and a code that is already at least that long is
                // left as it is.
                EmpCodeFieldName = EmployeeCode.PadLeft(Convert.ToInt16(objParallelDatabaseExport.EmpCodePrefixLength), Convert.ToChar(objParallelDatabaseExport.EmpCodePrefixText));
            }

            // Convert.ToBoolean treats any nonzero flag as true. EmployeeCodeLength is "0" when it
            // was left blank in the settings, and PadLeft(0) leaves the code unchanged.
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmployeeCodePrefix))
            {
                EmployeeCode = EmployeeCode.PadLeft(Convert.ToInt16(objParallelDatabaseExport.EmployeeCodeLength), Convert.ToChar(objParallelDatabaseExport.EmployeeCodePrefixText));
            }

            // An empty prefix text skips padding. A null DeviceIdPrefixLength was read as 0, which
            // pads nothing.
            if (objParallelDatabaseExport.DeviceIdPrefixText != "")
            {
                DeviceId = DeviceId.PadLeft(Convert.ToInt16(objParallelDatabaseExport.DeviceIdPrefixLength), Convert.ToChar(objParallelDatabaseExport.DeviceIdPrefixText));
            }


            // Device direction codes are renamed only when a name is configured; with no names
            // set, the raw code is exported. For example, 0 becomes PunchDirectionInName and 1
            // becomes PunchDirectionOutName.
            if (objParallelDatabaseExport.PunchDirectionInName != "")
            {
                if (punchDirection == "0" || punchDirection == "3" || punchDirection == "4" || punchDirection == "in")
                {
                    punchDirection = objParallelDatabaseExport.PunchDirectionInName;
                }
            }
            if (objParallelDatabaseExport.PunchDirectionOutName != "")
            {
                if (punchDirection == "1" || punchDirection == "2" || punchDirection == "3" || punchDirection == "5" || punchDirection == "out")
                {
                    punchDirection = objParallelDatabaseExport.PunchDirectionOutName;
                }
            }

            // Escaping happens after padding and renaming, so the prefix characters and configured
            // direction names are escaped along with the rest of each value.
            EmployeeCode = EscapeSqlValue(EmployeeCode);
            // When the second-code option is off, the second column gets the same padded and
            // escaped EmployeeCode.
            EmpCodeFieldName = Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodePrefixText) ? EscapeSqlValue(EmpCodeFieldName) : EmployeeCode;
            DeviceName = EscapeSqlValue(DeviceName);
            DeviceId = EscapeSqlValue(DeviceId);
            punchDirection = EscapeSqlValue(punchDirection);
            WorkCode = EscapeSqlValue(WorkCode);
            SerialNumber = EscapeSqlValue(SerialNumber);
            MachineId = EscapeSqlValue(MachineId);
            Temperature = EscapeSqlValue(Temperature);

            //Creating statement
            Query1 = "Insert into " + objParallelDatabaseExport.TableNameMappedField.Trim() + "(";
            // Column names and values are appended under identical conditions and in identical
            // order. Adding or reordering a column in one list without the other shifts every
            // later value into the wrong column.
            if (objParallelDatabaseExport.EmployeeCodeMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.EmployeeCodeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.EmpCodeFieldName.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.EmpCodeFieldName.Trim() + ",";
            }
            if (objParallelDatabaseExport.LogDateMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.LogDateMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.LogDateTimeMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.LogDateTimeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.LogTimeMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.LogTimeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.RFIDMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.RFIDMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.RFIDIssueNoMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.RFIDIssueNoMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.DeviceNameMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.DeviceNameMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.DeviceIdMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.DeviceIdMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.PunchDirectionMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.PunchDirectionMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.WorkCodeMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.WorkCodeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.DownloadDateMappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.DownloadDateMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.ReservedField1MappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.ReservedField1MappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.ReservedField2MappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.ReservedField2MappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.ReservedField3MappedField.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.ReservedField3MappedField.Trim() + ",";
            }
            // SerialNumber, DeviceFName and MachineId on the settings object hold target column
            // names, not values; the values come from the parameters. They are null-checked
            // because the loader can leave some of them unset.
            if (objParallelDatabaseExport.SerialNumber != null && objParallelDatabaseExport.SerialNumber.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.SerialNumber.Trim() + ",";
            }
            if (objParallelDatabaseExport.DeviceFName != null && objParallelDatabaseExport.DeviceFName.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.DeviceFName.Trim() + ",";
            }
            if (objParallelDatabaseExport.MachineId != null && objParallelDatabaseExport.MachineId.Trim() != "")
            {
                Query1 = Query1 + objParallelDatabaseExport.MachineId.Trim() + ",";
            }
            // IsNullOrWhiteSpace covers both null and blank here, the same test the three checks
            // above make in two steps.
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.TemperatureMappedFiled))
            {
                Query1 = Query1 + objParallelDatabaseExport.TemperatureMappedFiled.Trim() + ",";
            }


            // Drops the last trailing comma and opens the value list: "Insert into T(A,B," becomes
            // "Insert into T(A,B) Values(". If no column is mapped, LastIndexOf returns -1 and
            // Remove throws ArgumentOutOfRangeException.
            Query1 = Query1.Remove(Query1.LastIndexOf(","), 1) + ") Values(";
            // Text values are wrapped in single quotes here, while the date values (LogDateFinal,
            // LogDateTimeFinal and DownloadDate) already carry their own quoting.
            if (objParallelDatabaseExport.EmployeeCodeMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + EmployeeCode + "',";
            }
            // The second employee-code column receives its own prefixed code when that option is
            // set, else the same padded and escaped code.
            // EmpCodeFieldName has its own unique flag further down.
            if (objParallelDatabaseExport.EmpCodeFieldName.Trim() != "")
            {
                Query1 = Query1 + "'" + EmpCodeFieldName + "',";
            }
            if (objParallelDatabaseExport.LogDateMappedField.Trim() != "")
            {
                Query1 = Query1 + LogDateFinal + ",";
            }
            if (objParallelDatabaseExport.LogDateTimeMappedField.Trim() != "")
            {
                Query1 = Query1 + LogDateTimeFinal + ",";
            }
            if (objParallelDatabaseExport.LogTimeMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + LogTimeUniqueValue + "',";
            }
            if (objParallelDatabaseExport.RFIDMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + ReservedField1MappedField + "',";
            }
            if (objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + ReservedField1MappedFieldValue + ReservedField1MappedField + "',";
            }
            if (objParallelDatabaseExport.RFIDIssueNoMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + ReservedField1MappedFieldValue + "',";
            }
            if (objParallelDatabaseExport.DeviceNameMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + DeviceName + "',";
            }
            if (objParallelDatabaseExport.DeviceIdMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + DeviceId + "',";
            }
            if (objParallelDatabaseExport.PunchDirectionMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + punchDirection + "',";
            }
            if (objParallelDatabaseExport.WorkCodeMappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + WorkCode + "',";
            }
            if (objParallelDatabaseExport.DownloadDateMappedField.Trim() != "")
            {
                Query1 = Query1 + DownloadDate + ",";
            }
            if (objParallelDatabaseExport.ReservedField1MappedField.Trim() != "")
            {
                // Each reserved column gets its configured constant, with $$LogDate$$ already
                // substituted above.
                Query1 = Query1 + "'" + objParallelDatabaseExport.ReservedField1MappedFieldValue + "',";
            }
            if (objParallelDatabaseExport.ReservedField2MappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + objParallelDatabaseExport.ReservedField2MappedFieldValue + "',";
            }
            if (objParallelDatabaseExport.ReservedField3MappedField.Trim() != "")
            {
                Query1 = Query1 + "'" + objParallelDatabaseExport.ReservedField3MappedFieldValue + "',";
            }
            if (objParallelDatabaseExport.SerialNumber != null && objParallelDatabaseExport.SerialNumber.Trim() != "")
            {
                Query1 = Query1 + "'" + SerialNumber + "',";
            }
            if (objParallelDatabaseExport.DeviceFName != null && objParallelDatabaseExport.DeviceFName.Trim() != "")
            {
                // The DeviceFName column is filled with the device name passed in, the same value
                // the DeviceNameMappedField column gets.
                Query1 = Query1 + "'" + DeviceName + "',";
            }
            if (objParallelDatabaseExport.MachineId != null && objParallelDatabaseExport.MachineId.Trim() != "")
            {
                Query1 = Query1 + "'" + MachineId + "',";
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.TemperatureMappedFiled))
            {
                Query1 = Query1 + "'" + Temperature + "',";
            }

            // Closes the value list after dropping its trailing comma. Because both lists follow
            // the same conditions, there is a value here whenever a column was listed.
            Query1 = Query1.Remove(Query1.LastIndexOf(","), 1) + ")";


            //Check Duplication
            Query = "Select 1 from " + objParallelDatabaseExport.TableNameMappedField + " where ";

            // Each enabled unique flag adds one equality test followed by "and", so a row counts
            // as a duplicate only when all enabled columns match at once. This flag tests the
            // EmployeeCodeMappedField column.
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpDeviceCodeUnique))
            {
                Query = Query + objParallelDatabaseExport.EmployeeCodeMappedField + "='" + EmployeeCode + "' and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodeUnique))
            {
                Query = Query + objParallelDatabaseExport.EmpCodeFieldName + "='" + EmpCodeFieldName + "' and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogDateUnique))
            {
                // The date and datetime tests are unquoted because the reused literals already
                // carry their own quotes or To_Date.
                Query = Query + objParallelDatabaseExport.LogDateMappedField + "=" + LogDateUniqueValue + " and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogTimeUnique))
            {
                Query = Query + objParallelDatabaseExport.LogTimeMappedField + "='" + LogTimeUniqueValue + "' and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogDateTimeUnique))
            {
                Query = Query + objParallelDatabaseExport.LogDateTimeMappedField + "=" + LogDateTimeUniqueValue + " and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsRFIDUnique))
            {
                Query = Query + objParallelDatabaseExport.RFIDMappedField + "='" + ReservedField1MappedField + "' and ";
            }


            string RFIDNoWithIssueNoUnique = ReservedField1MappedFieldValue.ToString() + ReservedField1MappedField.ToString();
            if (Convert.ToBoolean(objParallelDatabaseExport.IsRFIDNoWithIssueNoUnique))
            {
                Query = Query + objParallelDatabaseExport.RFIDNoWithIssueNoMappedField + "='" + RFIDNoWithIssueNoUnique + "' and ";
            }

            // With no unique flag set, the filter matches no row, so the punch is always
            // inserted.
            if (Query.EndsWith("where "))
            {
                Query = Query + "1=0";
            }

            // Strips the dangling "and" left by the last test: "... where A='7' and " becomes "...
            // where A='7' ". The 1=0 branch above never leaves a trailing "and", so only one of
            // the two steps changes the text.
            if (Query.EndsWith("and "))
            {
                Query = Query.Remove(Query.LastIndexOf("and "), 4);
            }

            // ExecuteScalar returns the first column of the first row, or null when no row
            // matches. The SELECT yields 1 for each match, so null means no duplicate was found.
            OleDbCommand dr = new OleDbCommand(Query, con);
            object count = dr.ExecuteScalar();


            // Inserts on null, that is, when nothing matched. A non-null 0 would also insert, but
            // this query returns 1 for a match, so any match skips the insert.
            if (count == null)
            {
                dr = new OleDbCommand(Query1, con);
                dr.ExecuteNonQuery();
            }
            else if (count != null && Convert.ToInt16(count) == 0)
            {
                dr = new OleDbCommand(Query1, con);
                dr.ExecuteNonQuery();
            }


            dr.Dispose();
            con.Close();
        }

        /// <summary>
        /// Adds IsEmployeeSync, EmployeeSyncScheduleAt and EmployeeSyncLastRun to
        /// DataCollectorService in one ALTER statement, choosing column types for the engine named
        /// in DatabaseGlobal.DatabaseType. Only the three engine names are handled, and any other
        /// value does nothing.
        /// </summary>
        public void CreateMissedEmployeeSyncColumn()
        {
            if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
            {
                string Sql = "ALTER TABLE DataCollectorService  ADD IsEmployeeSync int,"
                    + "EmployeeSyncScheduleAt varchar(50),"
                    + "EmployeeSyncLastRun DateTime";

                eTime_ExecuteNonQueryWithTryCatch(Sql, "");
            }
            else if (eTimeMate.DatabaseGlobal.DatabaseType == "MS Access")
            {
                // Access DDL writes the 50-character string type as Text(50), where SQL Server
                // uses varchar(50).
                string Sql = "ALTER TABLE DataCollectorService  ADD IsEmployeeSync int,"
                    + "EmployeeSyncScheduleAt Text(50),"
                    + "EmployeeSyncLastRun DateTime";

                eTime_ExecuteNonQueryWithTryCatch(Sql, "");
            }
            else if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
            {
                // Oracle uses upper-case names, NUMBER(10,0) for the integer flag and DATE, which
                // in Oracle also holds the time of day.
                string Sql = "ALTER TABLE DATACOLLECTORSERVICE  ADD ISEMPLOYEESYNC NUMBER(10,0),"
                    + "EMPLOYEESYNCSCHEDULEAT VARCHAR2(50),"
                    + "EMPLOYEESYNCLASTRUN DATE";

                eTime_ExecuteNonQueryWithTryCatch(Sql, "");
            }
        }

        /// <summary>
        /// Reads the export settings from the first row of ParallelDatabaseExportDetails and
        /// ignores any further rows. With no row, only the two length fields are set, to "0", and
        /// the rest keep the values of a new ParallelDatabaseExport.
        /// </summary>
        public ParallelDatabaseExport GetParallelDatabaseExportDetails()
        {
            ParallelDatabaseExport objParallelDatabaseExport = new ParallelDatabaseExport();
            string Query = "select * from ParallelDatabaseExportDetails";
            DataTable dt = eTime_ReturnDataTable(Query, "");
            if (dt.Rows.Count > 0)
            {
                // IsParallelDatabaseExport is converted without a DBNull test, so a null here
                // throws InvalidCastException; the flag columns further down map null to 0
                // instead.
                objParallelDatabaseExport.IsParallelDatabaseExport = Convert.ToInt16(dt.Rows[0]["IsParallelDatabaseExport"]);
                // String columns use ToString, which turns a DBNull into an empty string, so the
                // export's Trim and != "" tests see blank rather than null for these.
                objParallelDatabaseExport.DatabaseType = dt.Rows[0]["DatabaseType"].ToString();
                objParallelDatabaseExport.Authentication = dt.Rows[0]["Authentication"].ToString();
                objParallelDatabaseExport.DatabaseServer = dt.Rows[0]["DatabaseServer"].ToString();
                objParallelDatabaseExport.DatabaseName = dt.Rows[0]["DatabaseName"].ToString();
                objParallelDatabaseExport.UserName = dt.Rows[0]["UserName"].ToString();
                // The password is read as stored and placed as is into the connection string that
                // InsertParallelDatabaseLogs builds.
                objParallelDatabaseExport.DatabasePassword = dt.Rows[0]["DatabasePassword"].ToString();

                objParallelDatabaseExport.ServiceName = dt.Rows[0]["ServiceName"].ToString();
                objParallelDatabaseExport.PortNumber = dt.Rows[0]["PortNumber"].ToString();
                objParallelDatabaseExport.FilePath = dt.Rows[0]["FilePath"].ToString();
                objParallelDatabaseExport.TableNameMappedField = dt.Rows[0]["TableNameMappedField"].ToString();
                objParallelDatabaseExport.EmployeeCodeMappedField = dt.Rows[0]["EmployeeCodeMappedField"].ToString();
                // EmployeeCodeLength stays a string here. A blank value is replaced with "0" after
                // the row is read, because the export runs Convert.ToInt16 on it.
                objParallelDatabaseExport.EmployeeCodeLength = dt.Rows[0]["EmployeeCodeLength"].ToString();
                // Flag columns map null to 0, which Convert.ToBoolean later reads as off.
                objParallelDatabaseExport.IsEmployeeCodePrefix = dt.Rows[0]["IsEmployeeCodePrefix"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsEmployeeCodePrefix"]) : 0;
                objParallelDatabaseExport.EmployeeCodePrefixText = dt.Rows[0]["EmployeeCodePrefixText"].ToString();

                objParallelDatabaseExport.LogDateMappedField = dt.Rows[0]["LogDateMappedField"].ToString();
                objParallelDatabaseExport.LogDateFormat = dt.Rows[0]["LogDateFormat"].ToString();
                objParallelDatabaseExport.PunchDirectionMappedField = dt.Rows[0]["PunchDirectionMappedField"].ToString();
                objParallelDatabaseExport.PunchDirectionInName = dt.Rows[0]["PunchDirectionInName"].ToString();
                objParallelDatabaseExport.PunchDirectionOutName = dt.Rows[0]["PunchDirectionOutName"].ToString();

                objParallelDatabaseExport.WorkCodeMappedField = dt.Rows[0]["WorkCodeMappedField"].ToString();
                objParallelDatabaseExport.DownloadDateMappedField = dt.Rows[0]["DownloadDateMappedField"].ToString();
                objParallelDatabaseExport.DownloadDateFormat = dt.Rows[0]["DownloadDateFormat"].ToString();

                objParallelDatabaseExport.ReservedField1MappedField = dt.Rows[0]["ReservedField1MappedField"].ToString();
                // Reserved values may contain $$LogDate$$, which the export replaces with each
                // punch's date.
                objParallelDatabaseExport.ReservedField1MappedFieldValue = dt.Rows[0]["ReservedField1MappedFieldValue"].ToString();

                objParallelDatabaseExport.ReservedField2MappedField = dt.Rows[0]["ReservedField2MappedField"].ToString();
                objParallelDatabaseExport.ReservedField2MappedFieldValue = dt.Rows[0]["ReservedField2MappedFieldValue"].ToString();

                objParallelDatabaseExport.ReservedField3MappedField = dt.Rows[0]["ReservedField3MappedField"].ToString();
                objParallelDatabaseExport.ReservedField3MappedFieldValue = dt.Rows[0]["ReservedField3MappedFieldValue"].ToString();

                objParallelDatabaseExport.LogTimeMappedField = dt.Rows[0]["LogTimeMappedField"].ToString();
                objParallelDatabaseExport.LogTimeFormat = dt.Rows[0]["LogTimeFormat"].ToString();

                objParallelDatabaseExport.RFIDMappedField = dt.Rows[0]["RFIDMappedField"].ToString();
                objParallelDatabaseExport.LogDateTimeMappedField = dt.Rows[0]["LogDateTimeMappedField"].ToString();
                objParallelDatabaseExport.LogDateTimeFormat = dt.Rows[0]["LogDateTimeFormat"].ToString();
                objParallelDatabaseExport.DeviceNameMappedField = dt.Rows[0]["DeviceNameMappedField"].ToString();
                objParallelDatabaseExport.DeviceIdMappedField = dt.Rows[0]["DeviceIdMappedField"].ToString();

                // DeviceIdPrefixLength is read as a number, with null as 0, unlike the two other
                // length fields, which are kept as strings.
                objParallelDatabaseExport.DeviceIdPrefixLength = dt.Rows[0]["DeviceIdPrefixLength"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["DeviceIdPrefixLength"]) : 0;
                objParallelDatabaseExport.DeviceIdPrefixText = dt.Rows[0]["DeviceIdPrefixText"].ToString();
                // EmpCodeFieldName is the column name for the second employee code; its own
                // padding settings follow.
                objParallelDatabaseExport.EmpCodeFieldName = dt.Rows[0]["EmpCodeFieldName"].ToString();
                objParallelDatabaseExport.EmpCodePrefixLength = dt.Rows[0]["EmpCodePrefixLength"].ToString();
                objParallelDatabaseExport.IsEmpCodePrefixText = dt.Rows[0]["IsEmpCodePrefixText"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsEmpCodePrefixText"]) : 0;
                objParallelDatabaseExport.EmpCodePrefixText = dt.Rows[0]["EmpCodePrefixText"].ToString();

                objParallelDatabaseExport.RFIDNoWithIssueNoMappedField = dt.Rows[0]["RFIDNoWithIssueNoMappedField"].ToString();
                objParallelDatabaseExport.RFIDIssueNoMappedField = dt.Rows[0]["RFIDIssueNoMappedField"].ToString();

                // The seven unique flags choose which columns make up the duplicate check. When
                // all of them are null they all become 0, the check gets no tests and ends in 1=0,
                // and every punch is inserted.
                objParallelDatabaseExport.IsEmpDeviceCodeUnique = dt.Rows[0]["IsEmpDeviceCodeUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsEmpDeviceCodeUnique"]) : 0;
                objParallelDatabaseExport.IsEmpCodeUnique = dt.Rows[0]["IsEmpCodeUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsEmpCodeUnique"]) : 0;
                objParallelDatabaseExport.IsLogDateUnique = dt.Rows[0]["IsLogDateUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsLogDateUnique"]) : 0;
                objParallelDatabaseExport.IsLogTimeUnique = dt.Rows[0]["IsLogTimeUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsLogTimeUnique"]) : 0;
                objParallelDatabaseExport.IsLogDateTimeUnique = dt.Rows[0]["IsLogDateTimeUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsLogDateTimeUnique"]) : 0;
                objParallelDatabaseExport.IsRFIDUnique = dt.Rows[0]["IsRFIDUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsRFIDUnique"]) : 0;
                objParallelDatabaseExport.IsRFIDNoWithIssueNoUnique = dt.Rows[0]["IsRFIDNoWithIssueNoUnique"] != DBNull.Value ? Convert.ToInt16(dt.Rows[0]["IsRFIDNoWithIssueNoUnique"]) : 0;

                // MachineId gets an explicit DBNull test that yields an empty string. It sits
                // outside the try block, so a table without a MachineId column makes the whole
                // method throw.
                objParallelDatabaseExport.MachineId = dt.Rows[0]["MachineId"] == DBNull.Value ? "" : dt.Rows[0]["MachineId"].ToString();
                // The row indexer throws ArgumentException for a column the table lacks. The catch
                // absorbs it, and the properties from the failing column onward keep their earlier
                // values, which is why the export null-checks SerialNumber and DeviceFName and
                // uses IsNullOrWhiteSpace for the temperature column.
                try
                {
                    objParallelDatabaseExport.SerialNumber = dt.Rows[0]["SerialNumber"] == DBNull.Value ? "" : dt.Rows[0]["SerialNumber"].ToString();
                    objParallelDatabaseExport.DeviceFName = dt.Rows[0]["DeviceFName"] == DBNull.Value ? "" : dt.Rows[0]["DeviceFName"].ToString();
                    objParallelDatabaseExport.VerifyMode = dt.Rows[0]["VerifyMode"] == DBNull.Value ? "" : dt.Rows[0]["VerifyMode"].ToString();
                    objParallelDatabaseExport.EmployeeNameMappedField = dt.Rows[0]["EmployeeNameMappedField"] == DBNull.Value ? "" : dt.Rows[0]["EmployeeNameMappedField"].ToString();
                    objParallelDatabaseExport.TemperatureMappedFiled = dt.Rows[0]["TemperatureMappedFiled"] == DBNull.Value ? "" : dt.Rows[0]["TemperatureMappedFiled"].ToString();
                    objParallelDatabaseExport.BranchNameMappedField = dt.Rows[0]["BranchNameMappedField"] == DBNull.Value ? "" : dt.Rows[0]["BranchNameMappedField"].ToString();

                }
                catch (Exception)
                {

                }

            }
            // Blank or missing lengths become "0" so that Convert.ToInt16 in the export can parse
            // them and PadLeft(0) leaves the code unchanged. This step runs even when no settings
            // row exists.
            if (string.IsNullOrWhiteSpace(objParallelDatabaseExport.EmployeeCodeLength))
            {
                objParallelDatabaseExport.EmployeeCodeLength = "0";
            }
            if (string.IsNullOrWhiteSpace(objParallelDatabaseExport.EmpCodePrefixLength))
            {
                objParallelDatabaseExport.EmpCodePrefixLength = "0";
            }
            dt.Dispose();
            return objParallelDatabaseExport;
        }
        #endregion
    }
}

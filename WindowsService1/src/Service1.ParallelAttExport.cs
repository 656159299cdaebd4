/*
 * Writes one employee's daily attendance summary into an external SQL Server, MS Access or Oracle
 * table through OleDb. The table name, column names and formats come from the shared
 * objParallelAttExport settings. InsertParallelDatabaseAttLogs reformats times and durations,
 * opens a connection, and builds insert, update and count statements covering just the columns
 * whose mapped name is not blank. It counts rows matching the employee code and attendance date,
 * then inserts when there are none and updates otherwise. AddOleDbParameters binds each
 * statement's values by position, and OracleDateTimePlaceholder supplies the To_Date wrapper that
 * insert and update must share for Oracle date/time columns.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Forms;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using zkemkeeper;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {

        #region "---- MySQL Attendance Export -----"

        /// <summary>
        /// Upserts one attendance row; every argument arrives as text, is reshaped to suit the
        /// target database, and is bound as an OleDb parameter. AttendanceDate must parse with
        /// Convert.ToDateTime, because both branches below convert it. Each duration must be a
        /// numeric minute string whenever its format is not "mm". Otherwise a FormatException
        /// escapes before any connection is opened.
        /// </summary>
        private void InsertParallelDatabaseAttLogs(string AttendanceDate, string EmployeeCode, string ShiftCode, string ShiftBeginTime, string ShiftEndTime, string InTime, string OutTime, string LateBy, string EarlyBy, string TotalDuration, string WorkDuration, string OverTime, string StatusCode, string Status, string EmployeeName, string Department, string Location, string PunchRecords)
        {
            string strCmdSelect = string.Empty;
            string strCmdInsert = string.Empty;
            string strCmdUpdate = string.Empty;
            // One positional parameter list per statement. OleDb binds "?" markers by position, so
            // each list must receive its values in exactly the order the markers are appended to
            // the matching command text.
            List<string> insertValues = new List<string>();
            List<string> updateValues = new List<string>();
            List<string> selectValues = new List<string>();


            string attDate = "";
            if (objParallelAttExport.DatabaseType == "Oracle")
            {
                attDate = "To_Date('" + Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd") + "','YYYY-MM-DD')";
            }
            else
            {
                attDate = Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd");
            }

            // A time of "00:00" is swapped for the configured placeholder before any formatting.
            // So on SQL Server, and on Oracle for a column flagged as date/time, that placeholder
            // must itself parse as a date/time.
            if (InTime == "00:00")
            {
                InTime = objParallelAttExport.InTimeNullValue;
            }
            if (OutTime == "00:00")
            {
                OutTime = objParallelAttExport.OutTimeNullValue;
            }

            // For SQL Server the time is reformatted with the configured pattern. For Oracle it
            // is written in a fixed 24-hour layout that To_Date in the statement converts, but only
            // when the column is flagged as a date/time. MS Access keeps the value as given.
            if (objParallelAttExport.DatabaseType == "SQL Server")
            {
                InTime = Convert.ToDateTime(InTime).ToString(objParallelAttExport.InTimeDateFormat);
            }
            if ((objParallelAttExport.DatabaseType == "Oracle") && Convert.ToBoolean(objParallelAttExport.IsInTimeDataTime))
            {
                InTime = Convert.ToDateTime(InTime).ToString("yyyy-MM-dd HH:mm:ss");
            }
            if (objParallelAttExport.DatabaseType == "SQL Server")
            {
                OutTime = Convert.ToDateTime(OutTime).ToString(objParallelAttExport.OutTimeDateFormat);
            }

            if ((objParallelAttExport.DatabaseType == "Oracle") && Convert.ToBoolean(objParallelAttExport.IsOutTimeDataTime))
            {
                OutTime = Convert.ToDateTime(OutTime).ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Durations arrive as minute counts. Any format other than "mm" sends the number
            // through ConvertMinuteToProperFormat, parses that result as a DateTime and renders it
            // with the configured pattern. A format of exactly "mm" stores the minute string
            // unchanged, and the same rule repeats in the four blocks below.
            if (objParallelAttExport.LateByFormat != "mm")
            {
                LateBy = Convert.ToDateTime(ConvertMinuteToProperFormat(Convert.ToDouble(LateBy))).ToString(objParallelAttExport.LateByFormat);
            }

            if (objParallelAttExport.EarlyByFormat != "mm")
            {
                EarlyBy = Convert.ToDateTime(ConvertMinuteToProperFormat(Convert.ToDouble(EarlyBy))).ToString(objParallelAttExport.EarlyByFormat);
            }

            if (objParallelAttExport.TotalDurationFormat != "mm")
            {
                TotalDuration = Convert.ToDateTime(ConvertMinuteToProperFormat(Convert.ToDouble(TotalDuration))).ToString(objParallelAttExport.TotalDurationFormat);
            }

            if (objParallelAttExport.WorkDurationFormat != "mm")
            {
                WorkDuration = Convert.ToDateTime(ConvertMinuteToProperFormat(Convert.ToDouble(WorkDuration))).ToString(objParallelAttExport.WorkDurationFormat);
            }

            if (objParallelAttExport.OverTimeFormat != "mm")
            {
                OverTime = Convert.ToDateTime(ConvertMinuteToProperFormat(Convert.ToDouble(OverTime))).ToString(objParallelAttExport.OverTimeFormat);
            }

            SettingsDAL objSettingsDAL = new SettingsDAL();

            string strConString = string.Empty;
            // The connection string is chosen by DatabaseType. A type other than the three handled
            // leaves it empty, and Open below then throws.
            if (objParallelAttExport.DatabaseType == "SQL Server")
            {
                if (objParallelAttExport.Authentication == "Windows Authentication")
                {
                    // SSPI signs in as the Windows account the service process runs under, so no
                    // user name or password is sent.
                    strConString = "Provider=SQLOLEDB;Data Source=" + objParallelAttExport.DatabaseServer + ";Initial Catalog=" + objParallelAttExport.DatabaseName + ";Integrated Security=SSPI;";
                }
                else
                {
                    strConString = "Provider=SQLOLEDB;Data Source=" + objParallelAttExport.DatabaseServer + ";Initial Catalog=" + objParallelAttExport.DatabaseName + ";User ID=" + objParallelAttExport.UserName + ";Password=" + objParallelAttExport.DatabasePassword + ";";
                }
            }
            else if (objParallelAttExport.DatabaseType == "MS Access")
            {
                // The Jet 4.0 provider opens the Access file at FilePath directly; no server, user
                // or password settings are used.
                strConString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + objParallelAttExport.FilePath;
            }
            else if (objParallelAttExport.DatabaseType == "Oracle")
            {
                // Both Oracle providers get host, port and service name as an inline connect
                // descriptor, so the connection does not depend on a local alias entry.
                if (IsUseOraOledb)
                {
                    // using connection string attributes to connect to Oracle Database
                    strConString = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objParallelAttExport.DatabaseServer + ")(PORT = " + objParallelAttExport.PortNumber + ")))(CONNECT_DATA = (SERVICE_NAME = " + objParallelAttExport.ServiceName + "))); User Id =" + objParallelAttExport.UserName + "; Password = " + objParallelAttExport.DatabasePassword + ";";
                }
                else
                {
                    // Using Microsoft Ole DB for Oracle
                    strConString = "Provider=MSDAORA.1;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)" + "(HOST = " + objParallelAttExport.DatabaseServer + ")(PORT = " + objParallelAttExport.PortNumber + ")))" + "(CONNECT_DATA = (SERVER = DEDICATED)(SERVICE_NAME = " + objParallelAttExport.ServiceName + "))); User Id =" + objParallelAttExport.UserName + "; Password = " + objParallelAttExport.DatabasePassword + ";";
                }
            }

            // The connection is opened before the statements are built and stays open for both the
            // count and the insert or update that follows.
            OleDbConnection objcon = new OleDbConnection(strConString);
            objcon.Open();
            if (Convert.ToBoolean(objParallelAttExport.IsEmployeeCodePrefix))
            {
                // PadLeft only lengthens: code "123" with length 6 and prefix "0" becomes
                // "000123", while a code already 6 or more characters long is kept as is.
                // Convert.ToChar needs the prefix text to be exactly one character. Padding
                // happens before any list is filled, so select, insert and update all use the
                // padded code.
                EmployeeCode = EmployeeCode.PadLeft(Convert.ToInt16(objParallelAttExport.EmployeeCodeLength), Convert.ToChar(objParallelAttExport.EmployeeCodePrefixText));
            }

            // Both statements start from the same table name. The insert gains every mapped
            // column, but the update's set list skips employee code and attendance date, because
            // those two form its where clause.
            strCmdInsert = "Insert into " + objParallelAttExport.TableNameMappedField.Trim() + "(";
            strCmdUpdate = "Update " + objParallelAttExport.TableNameMappedField.Trim() + " set ";

            // A blank mapped field name means the column is not exported. The same emptiness tests
            // gate the values section later, which keeps the column list and the marker list the
            // same length and order.
            if (objParallelAttExport.EmployeeCodeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.EmployeeCodeMappedField.Trim() + ",";
            }
            if (objParallelAttExport.AttendanceDateMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.AttendanceDateMappedField.Trim() + ",";
            }

            // Each mapped column adds its name to the insert and a name=? pair plus its value to
            // the update, so updateValues grows in step with the set list.
            if (objParallelAttExport.ShiftCodeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.ShiftCodeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.ShiftCodeMappedField.Trim() + "=?,";
                updateValues.Add(ShiftCode);
            }
            if (objParallelAttExport.ShiftBeginTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.ShiftBeginTimeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.ShiftBeginTimeMappedField.Trim() + "=?,";
                updateValues.Add(ShiftBeginTime);
            }
            if (objParallelAttExport.ShiftEndTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.ShiftEndTimeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.ShiftEndTimeMappedField.Trim() + "=?,";
                updateValues.Add(ShiftEndTime);
            }
            // In and out times use OracleDateTimePlaceholder instead of a bare ?. An Oracle
            // date/time column is thus written through To_Date, which parses the yyyy-MM-dd
            // HH:mm:ss text produced above; in every other case the helper still yields one plain
            // ?.
            if (objParallelAttExport.InTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.InTimeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.InTimeMappedField.Trim() + "=" + OracleDateTimePlaceholder(objParallelAttExport.IsInTimeDataTime) + ",";
                updateValues.Add(InTime);
            }
            if (objParallelAttExport.OutTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.OutTimeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.OutTimeMappedField.Trim() + "=" + OracleDateTimePlaceholder(objParallelAttExport.IsOutTimeDataTime) + ",";
                updateValues.Add(OutTime);
            }
            if (objParallelAttExport.LateByMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.LateByMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.LateByMappedField.Trim() + "=?,";
                updateValues.Add(LateBy);
            }
            if (objParallelAttExport.EarlyByMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.EarlyByMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.EarlyByMappedField.Trim() + "=?,";
                updateValues.Add(EarlyBy);
            }
            if (objParallelAttExport.TotalDurationMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.TotalDurationMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.TotalDurationMappedField.Trim() + "=?,";
                updateValues.Add(TotalDuration);
            }
            if (objParallelAttExport.WorkDurationMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.WorkDurationMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.WorkDurationMappedField.Trim() + "=?,";
                updateValues.Add(WorkDuration);
            }
            if (objParallelAttExport.OverTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.OverTimeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.OverTimeMappedField.Trim() + "=?,";
                updateValues.Add(OverTime);
            }
            if (objParallelAttExport.StatusCodeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.StatusCodeMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.StatusCodeMappedField.Trim() + "=?,";
                updateValues.Add(StatusCode);
            }
            if (objParallelAttExport.StatusMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.StatusMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.StatusMappedField.Trim() + "=?,";
                updateValues.Add(Status);
            }
            if (objParallelAttExport.EmpNameMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.EmpNameMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.EmpNameMappedField.Trim() + "=?,";
                updateValues.Add(EmployeeName);
            }
            if (objParallelAttExport.DepartmentMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.DepartmentMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.DepartmentMappedField.Trim() + "=?,";
                updateValues.Add(Department);
            }
            if (objParallelAttExport.EmpLocationMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.EmpLocationMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.EmpLocationMappedField.Trim() + "=?,";
                updateValues.Add(Location);
            }
            if (objParallelAttExport.PunchRecordsMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.PunchRecordsMappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.PunchRecordsMappedField.Trim() + "=?,";
                updateValues.Add(PunchRecords);
            }
            // The three reserved columns take fixed, trimmed text from the settings rather than an
            // argument, so every exported row gets the same value in them.
            if (objParallelAttExport.ReservedField1MappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.ReservedField1MappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.ReservedField1MappedField.Trim() + "=?,";
                updateValues.Add(objParallelAttExport.ReservedField1MappedFieldValue.Trim());
            }
            if (objParallelAttExport.ReservedField2MappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.ReservedField2MappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.ReservedField2MappedField.Trim() + "=?,";
                updateValues.Add(objParallelAttExport.ReservedField2MappedFieldValue.Trim());
            }
            if (objParallelAttExport.ReservedField3MappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + objParallelAttExport.ReservedField3MappedField.Trim() + ",";
                strCmdUpdate = strCmdUpdate + objParallelAttExport.ReservedField3MappedField.Trim() + "=?,";
                updateValues.Add(objParallelAttExport.ReservedField3MappedFieldValue.Trim());
            }

            // Drops the comma after the last column name. When no column is mapped, LastIndexOf
            // returns -1 and Remove throws ArgumentOutOfRangeException.
            strCmdInsert = strCmdInsert.Remove(strCmdInsert.LastIndexOf(","));
            strCmdInsert = strCmdInsert + ") Values(";


            // This second pass runs over the same fields in the same order, appending one marker
            // and one value each. That keeps the nth marker bound to the nth column named above.
            if (objParallelAttExport.EmployeeCodeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(EmployeeCode);
            }
            if (objParallelAttExport.AttendanceDateMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                // The attendance date is bound exactly as received, so converting it to the
                // column's type is left to the provider and database.
                insertValues.Add(AttendanceDate);
            }

            if (objParallelAttExport.ShiftCodeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(ShiftCode);
            }
            if (objParallelAttExport.ShiftBeginTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(ShiftBeginTime);
            }
            if (objParallelAttExport.ShiftEndTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(ShiftEndTime);
            }
            // This marker comes from the same helper and flag as the update's set entry for this
            // column, so insert and update treat the in time alike.
            if (objParallelAttExport.InTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + OracleDateTimePlaceholder(objParallelAttExport.IsInTimeDataTime) + ",";
                insertValues.Add(InTime);
            }
            if (objParallelAttExport.OutTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + OracleDateTimePlaceholder(objParallelAttExport.IsOutTimeDataTime) + ",";
                insertValues.Add(OutTime);
            }
            if (objParallelAttExport.LateByMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(LateBy);
            }
            if (objParallelAttExport.EarlyByMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(EarlyBy);
            }
            if (objParallelAttExport.TotalDurationMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(TotalDuration);
            }
            if (objParallelAttExport.WorkDurationMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(WorkDuration);
            }
            if (objParallelAttExport.OverTimeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(OverTime);
            }
            if (objParallelAttExport.StatusCodeMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(StatusCode);
            }
            if (objParallelAttExport.StatusMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(Status);
            }
            if (objParallelAttExport.EmpNameMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(EmployeeName);
            }
            if (objParallelAttExport.DepartmentMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(Department);
            }
            if (objParallelAttExport.EmpLocationMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(Location);
            }
            if (objParallelAttExport.PunchRecordsMappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(PunchRecords);
            }
            if (objParallelAttExport.ReservedField1MappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(objParallelAttExport.ReservedField1MappedFieldValue.Trim());
            }
            if (objParallelAttExport.ReservedField2MappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(objParallelAttExport.ReservedField2MappedFieldValue.Trim());
            }
            if (objParallelAttExport.ReservedField3MappedField.Trim() != "")
            {
                strCmdInsert = strCmdInsert + "?,";
                insertValues.Add(objParallelAttExport.ReservedField3MappedFieldValue.Trim());
            }

            strCmdInsert = strCmdInsert.Remove(strCmdInsert.LastIndexOf(",")); //Delete Last Comma
            strCmdInsert = strCmdInsert + ")";


            // After the set list's last comma is trimmed, the where clause adds two markers.
            // Employee code and then attendance date are appended last to updateValues to match
            // them. If no set column is mapped, there is no comma and Remove throws; this runs
            // before the count, so it applies to runs that would insert as well.
            strCmdUpdate = strCmdUpdate.Remove(strCmdUpdate.LastIndexOf(","));
            strCmdUpdate = strCmdUpdate + " where " + objParallelAttExport.EmployeeCodeMappedField.Trim() + "=? and " + objParallelAttExport.AttendanceDateMappedField.Trim() + "=?";
            updateValues.Add(EmployeeCode);
            updateValues.Add(AttendanceDate);


            // The count query keys on the same two columns and values as the update's where
            // clause, so a nonzero count means the update matches at least those rows.
            strCmdSelect = "Select count(*) from " + objParallelAttExport.TableNameMappedField.Trim() + " where ";
            strCmdSelect = strCmdSelect + objParallelAttExport.EmployeeCodeMappedField.Trim() + "=? and " + objParallelAttExport.AttendanceDateMappedField.Trim() + "=? ";
            selectValues.Add(EmployeeCode);
            selectValues.Add(AttendanceDate);

            // The logged statements hold only ? markers, so no parameter values reach the log.
            log.Info(" Parallel Att ExportInsert command is-" + strCmdInsert + Environment.NewLine);
            log.Info("Parallel Att Export Select command is-" + strCmdSelect + Environment.NewLine);

            // ExecuteScalar returns the first column of the first row, which here is the row
            // count.
            OleDbCommand objcommand = new OleDbCommand(strCmdSelect, objcon);
            AddOleDbParameters(objcommand, selectValues);
            object result = objcommand.ExecuteScalar();
            // A null result and a count of zero both lead to the insert. Any positive count leads
            // to the update, including duplicates, and the update then rewrites every row matching
            // the employee code and date.
            if (result == null)
            {
                objcommand = new OleDbCommand(strCmdInsert, objcon);
                AddOleDbParameters(objcommand, insertValues);
                objcommand.ExecuteNonQuery();
            }
            else if (result != null && Convert.ToInt16(result) == 0)
            {
                objcommand = new OleDbCommand(strCmdInsert, objcon);
                AddOleDbParameters(objcommand, insertValues);
                objcommand.ExecuteNonQuery();
            }
            else
            {
                // For SQL Server, when either time column is flagged as date/time, every # in the
                // update text is replaced with a single quote before the update runs.
                if (objParallelAttExport.DatabaseType == "SQL Server")
                {
                    if (Convert.ToBoolean(objParallelAttExport.IsInTimeDataTime) || Convert.ToBoolean(objParallelAttExport.IsOutTimeDataTime))
                    {
                        strCmdUpdate = strCmdUpdate.Replace("#", "'");
                    }
                }
                // The update binds updateValues: set values in column order, then employee code
                // and attendance date for the where clause.
                objcommand = new OleDbCommand(strCmdUpdate, objcon);
                AddOleDbParameters(objcommand, updateValues);
                objcommand.ExecuteNonQuery();
            }
            objcommand.Dispose();
            objcon.Close();
        }

        /// <summary>
        /// Binds each value as an OleDb parameter in list order. The name "?" is only a label:
        /// OleDb text commands match parameters to markers by position, so order, not name, decides
        /// which value fills which column. A null value is sent as an empty string, so a missing
        /// argument writes "" rather than DBNull.
        /// </summary>
        private static void AddOleDbParameters(OleDbCommand command, List<string> values)
        {
            foreach (string value in values)
            {
                command.Parameters.AddWithValue("?", value ?? string.Empty);
            }
        }

        /// <summary>
        /// Returns the marker for a time column: the To_Date form when the target is Oracle and the
        /// flag converts to true, and a plain ? otherwise. Either form holds exactly one marker, so
        /// the value lists need no adjustment. Its mask matches the yyyy-MM-dd HH:mm:ss text
        /// written for Oracle date/time columns; for example, 09:05 parses onto the current date
        /// and becomes that date followed by 09:05:00.
        /// </summary>
        private string OracleDateTimePlaceholder(object isDateTimeFlag)
        {
            if ((objParallelAttExport.DatabaseType == "Oracle") && Convert.ToBoolean(isDateTimeFlag))
            {
                return "To_Date(?,'YYYY-MM-DD HH24:MI:SS')";
            }
            return "?";
        }
        #endregion

    }
}

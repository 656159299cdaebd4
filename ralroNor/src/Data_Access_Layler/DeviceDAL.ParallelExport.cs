/*
 * Sends attendance punches to an external database and bulk-loads devices, manual punch entries
 * and customers from comma-separated text files. For a punch, settings come from a
 * ParallelDatabaseExport object: dates are formatted for the target engine, the employee's card
 * number and code are looked up, and values are padded or renamed. The export then builds an
 * INSERT over only the mapped columns and a COUNT(*) query over the columns flagged unique, and
 * runs the INSERT only when that count is zero. Each importer reads the whole file, splits it into
 * rows on newlines and into fields on commas, skips header and blank rows, and hands each row to
 * other data-access classes. The importers return a summary string; the manual-entry and customer
 * importers also gather per-row exception messages into it.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Writes one punch to the target table described by objParallelDatabaseExport, opening a
        /// new OLE DB connection per call. Date, time and text values are spliced into the SQL text
        /// as literals. Temperature defaults to an empty string, which is still inserted as '' when
        /// a temperature column is mapped.
        /// </summary>
        public void InsertParallelDatabaseLogs(string EmployeeDeviceCode, string LogDate, string DownloadDate, string punchDirection, string WorkCode, string DeviceId, string DeviceName, ParallelDatabaseExport objParallelDatabaseExport,string Temperature="")
        {

            string strSql = string.Empty;
            string Sql = string.Empty;

            string LogDateinFormat = "";
            // Outside Oracle the date is quoted with " 00:00" appended, so the time part is
            // dropped; a log at 14:25 with the default format gives the date followed by 00:00.
            // For Oracle the text is wrapped in To_Date with mask 'YYYY-MM-DD', so a custom
            // LogDateFormat must still produce that layout there.
            if (objParallelDatabaseExport.DatabaseType != "Oracle")
            {
                LogDateinFormat = "'" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateFormat.Trim() == "" ? "yyyy-MM-dd" : objParallelDatabaseExport.LogDateFormat) + " 00:00'";
                
            }
            else
            {
                LogDateinFormat = "To_Date('" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateFormat.Trim() == "" ? "yyyy-MM-dd" : objParallelDatabaseExport.LogDateFormat) + "','YYYY-MM-DD')";

            }
            // Time alone, unquoted here; the quotes are added where it enters the INSERT and the
            // COUNT query. The default pattern yields text such as 14:25:07.
            string LogTimeinFormat = Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogTimeFormat.Trim() == "" ? "HH:mm:ss" : objParallelDatabaseExport.LogTimeFormat);
            string LogDateTimeinFormat = "";
            // Same split as the date: a quoted literal for other engines, a To_Date call with mask
            // 'YYYY-MM-DD HH24:MI:SS' for Oracle, so Oracle needs a LogDateTimeFormat matching
            // that mask.
            if (objParallelDatabaseExport.DatabaseType != "Oracle")
            {
                LogDateTimeinFormat = "'"+Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateTimeFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.LogDateTimeFormat) + "'";
            }
            else
            {
                LogDateTimeinFormat = "To_Date('" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateTimeFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.LogDateTimeFormat) +"','YYYY-MM-DD HH24:MI:SS')";
            }
            // The DownloadDate argument is replaced by the current time in every branch. Oracle
            // always uses the fixed pattern and ignores DownloadDateFormat; other engines use
            // DownloadDateFormat when it is not blank.
            if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                DownloadDate = "To_Date('" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
            }
            else
            {
                if (objParallelDatabaseExport.DownloadDateFormat.Trim() == "")
                {
                    DownloadDate = "'" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                else
                {
                    DownloadDate = "'" + System.DateTime.Now.ToString(objParallelDatabaseExport.DownloadDateFormat.Trim()) + "'";
                }
            }

            // A single space stays in both values when no employee row is found, so the insert
            // still gets non-empty literals for these columns.
            string RFID = " ";
            string empCodeInExport = " ";

            DataGridDAL objProcessDAL = new DataGridDAL();
            // Only the first matching row is read; the device code is escaped before it is placed
            // in the filter.
            DataTable dt = objProcessDAL.getDataGridRecords("EmployeesBioParallel", "Employees.EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeDeviceCode) + "'", "", "", "");
            if (dt.Rows.Count > 0)
            {
                RFID = dt.Rows[0]["CardNumber"].ToString();
                empCodeInExport = dt.Rows[0]["EmployeeCode"].ToString();
            }

            string connectionString = string.Empty;
            // Chooses the OLE DB provider from DatabaseType. Any other type leaves the string
            // empty, and Open then fails.
            if (objParallelDatabaseExport.DatabaseType == "SQL Server")
            {
                if (objParallelDatabaseExport.Authentication == "Windows Authentication")
                {

                    connectionString = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseExport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseExport.DatabaseName + ";Integrated Security=SSPI;";
                }
                else
                {

                    connectionString = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseExport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseExport.DatabaseName + ";User ID=" + objParallelDatabaseExport.UserName + ";Password=" + objParallelDatabaseExport.DatabasePassword + ";";

                }
            }
            else if (objParallelDatabaseExport.DatabaseType == "MS Access")
            {
                connectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + objParallelDatabaseExport.FilePath;
            }
            else if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                connectionString = "Provider=MSDAORA.1;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = "+objParallelDatabaseExport.DatabaseServer+")(PORT = "+objParallelDatabaseExport.PortNumber +")))(CONNECT_DATA = (SERVER = DEDICATED)(SERVICE_NAME = "+objParallelDatabaseExport.ServiceName+"))); User Id ="+objParallelDatabaseExport.UserName+"; Password = "+objParallelDatabaseExport.DatabasePassword+";";

            }
            OleDbConnection objConnection = new OleDbConnection(connectionString);
            objConnection.Open();




            // PadLeft only lengthens: code 42 with length 6 and pad text "0" becomes 000042, while
            // a longer code stays as it is. Convert.ToChar needs the pad text to be exactly one
            // character.
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodePrefixText))
            {
                empCodeInExport = empCodeInExport.PadLeft(Convert.ToInt16(objParallelDatabaseExport.EmpCodePrefixLength), Convert.ToChar(objParallelDatabaseExport.EmpCodePrefixText));
            }

            // The device code is padded after the employee lookup above, so the lookup always used
            // the unpadded code while the insert and duplicate check use the padded one.
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmployeeCodePrefix))
            {
                EmployeeDeviceCode = EmployeeDeviceCode.PadLeft(Convert.ToInt16(objParallelDatabaseExport.EmployeeCodeLength), Convert.ToChar(objParallelDatabaseExport.EmployeeCodePrefixText));
            }

            // Padding is on only when the prefix text is non-blank; the text is trimmed first, so
            // it must be one character after trimming.
            if (objParallelDatabaseExport.DeviceIdPrefixText.Trim() != "")
            {
                DeviceId = DeviceId.PadLeft(Convert.ToInt16(objParallelDatabaseExport.DeviceIdPrefixLength), Convert.ToChar(objParallelDatabaseExport.DeviceIdPrefixText.Trim()));
            }
            // Direction codes 0, 3 and 4 become the configured In name when one is set.
            if (objParallelDatabaseExport.PunchDirectionInName.Trim() != "")
            {
                if (punchDirection == "0" || punchDirection == "3" || punchDirection == "4")
                {
                    punchDirection = objParallelDatabaseExport.PunchDirectionInName.Trim();
                }
            }
            // Runs after the In mapping, so code 3 ends as the In name whenever an In name is
            // configured and reaches the Out name only when the In name is blank. Codes 1, 2 and 5
            // become the Out name.
            if (objParallelDatabaseExport.PunchDirectionOutName.Trim() != "")
            {
                if (punchDirection == "1" || punchDirection == "2" || punchDirection == "3" || punchDirection == "5")
                {
                    punchDirection = objParallelDatabaseExport.PunchDirectionOutName.Trim();
                }
            }




           

            // Columns are appended in a fixed order, each followed by a comma. The value list
            // below must test the same fields in the same order, or values land in the wrong
            // columns.
            Sql = "Insert into " + objParallelDatabaseExport.TableNameMappedField.Trim() + "(";
            if (objParallelDatabaseExport.EmployeeCodeMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.EmployeeCodeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.EmpCodeFieldName.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.EmpCodeFieldName.Trim() + ",";
            }
            if (objParallelDatabaseExport.LogDateMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.LogDateMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.LogDateTimeMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.LogDateTimeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.LogTimeMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.LogTimeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.RFIDMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.RFIDMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.RFIDIssueNoMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.RFIDIssueNoMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.DeviceNameMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.DeviceNameMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.DeviceIdMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.DeviceIdMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.PunchDirectionMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.PunchDirectionMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.WorkCodeMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.WorkCodeMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.DownloadDateMappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.DownloadDateMappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.ReservedField1MappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.ReservedField1MappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.ReservedField2MappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.ReservedField2MappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.ReservedField3MappedField.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.ReservedField3MappedField.Trim() + ",";
            }
            if (objParallelDatabaseExport.TemperatureMappedFiled.Trim() != "")
            {
                Sql = Sql + objParallelDatabaseExport.TemperatureMappedFiled.Trim() + ",";
            }
			
            // Drops the last comma. With no mapped column at all, LastIndexOf returns -1 and
            // Remove throws before any SQL runs.
            Sql = Sql.Remove(Sql.LastIndexOf(","));
            Sql = Sql + ") Values(";
            if (objParallelDatabaseExport.EmployeeCodeMappedField.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(EmployeeDeviceCode) + "',";
            }
            if (objParallelDatabaseExport.EmpCodeFieldName.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(empCodeInExport) + "',";
            }
            if (objParallelDatabaseExport.LogDateMappedField.Trim() != "")
            {
                // Date and datetime literals already carry their quotes or To_Date wrapper, so no
                // quotes are added here; the time literal is quoted.
                Sql = Sql + LogDateinFormat + ",";
            }
            if (objParallelDatabaseExport.LogDateTimeMappedField.Trim() != "")
            {
                Sql = Sql + LogDateTimeinFormat + ",";
            }
            if (objParallelDatabaseExport.LogTimeMappedField.Trim() != "")
            {
                Sql = Sql + "'" + LogTimeinFormat + "',";
            }
            if (objParallelDatabaseExport.RFIDMappedField.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(RFID) + "',";
            }
            if (objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim() != "")
            {
                // The card number gets a leading 1, so card 12345 is written as 112345, and the
                // issue-number column below receives the constant 1.
                Sql = Sql + "'1" + EscapeSqlValue(RFID) + "',";
            }
            if (objParallelDatabaseExport.RFIDIssueNoMappedField.Trim() != "")
            {
                Sql = Sql + "'1',";
            }
            if (objParallelDatabaseExport.DeviceNameMappedField.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(DeviceName) + "',";
            }
            if (objParallelDatabaseExport.DeviceIdMappedField.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(DeviceId) + "',";
            }
            if (objParallelDatabaseExport.PunchDirectionMappedField.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(punchDirection) + "',";
            }
            if (objParallelDatabaseExport.WorkCodeMappedField.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(WorkCode) + "',";
            }
            if (objParallelDatabaseExport.DownloadDateMappedField.Trim() != "")
            {
                Sql = Sql + DownloadDate + ",";
            }
            // Reserved columns take the configured value text, trimmed and quoted, and do not
            // depend on the punch.
            if (objParallelDatabaseExport.ReservedField1MappedField.Trim() != "")
            {
                Sql = Sql + "'" + objParallelDatabaseExport.ReservedField1MappedFieldValue.Trim() + "',";
            }
            if (objParallelDatabaseExport.ReservedField2MappedField.Trim() != "")
            {
                Sql = Sql + "'" + objParallelDatabaseExport.ReservedField2MappedFieldValue.Trim() + "',";
            }
            if (objParallelDatabaseExport.ReservedField3MappedField.Trim() != "")
            {
                Sql = Sql + "'" + objParallelDatabaseExport.ReservedField3MappedFieldValue.Trim() + "',";
            }
            if (objParallelDatabaseExport.TemperatureMappedFiled.Trim() != "")
            {
                Sql = Sql + "'" + EscapeSqlValue(Temperature) + "',";
            }
            // Same trailing-comma removal as the column list; at least one column is mapped here,
            // since the first removal would have thrown otherwise.
            Sql = Sql.Remove(Sql.LastIndexOf(","));
            Sql = Sql + ")";

            // Each unique flag adds one equality condition followed by "and ". With device code
            // and datetime both flagged, the query ends up as where code='000042' and
            // datetime=literal once the trailing "and " is cut below. Each condition reuses the
            // literal formats the INSERT uses, so the check compares like with like.
            strSql = "Select count(*) from " + objParallelDatabaseExport.TableNameMappedField.Trim() + " where ";
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpDeviceCodeUnique))
            {
                strSql = strSql + objParallelDatabaseExport.EmployeeCodeMappedField.Trim() + "='" + EscapeSqlValue(EmployeeDeviceCode) + "' and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodeUnique))
            {
                strSql = strSql + objParallelDatabaseExport.EmpCodeFieldName.Trim() + "='" + EscapeSqlValue(empCodeInExport) + "' and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogDateUnique))
            {
                strSql = strSql + objParallelDatabaseExport.LogDateMappedField.Trim() + "=" + LogDateinFormat + " and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogTimeUnique))
            {
                strSql = strSql + objParallelDatabaseExport.LogTimeMappedField.Trim() + "='" + LogTimeinFormat + "' and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogDateTimeUnique))
            {
                strSql = strSql + objParallelDatabaseExport.LogDateTimeMappedField.Trim() + "=" + LogDateTimeinFormat + " and ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsRFIDUnique))
            {
                strSql = strSql + objParallelDatabaseExport.RFIDMappedField.Trim() + "='" + EscapeSqlValue(RFID) + "' and ";
            }

            // If no unique flag is set, the count matches no row and the punch is always inserted.
            if (strSql.EndsWith("where "))
                strSql = strSql + "1=0";
            // Cuts the final "and " together with everything after it, which is only that text.
            if (strSql.EndsWith("and "))
                strSql = strSql.Remove(strSql.LastIndexOf("and "));

            writeLog("Insert command is-" + Sql);
            writeLog("Select command is-" + strSql);

            OleDbCommand objCommand = new OleDbCommand(strSql, objConnection);
            // The INSERT runs only when the count is present and zero. Convert.ToInt16 throws if
            // the count is beyond the Int16 range, and then nothing is inserted.
            object count = objCommand.ExecuteScalar();
            if (count != null && Convert.ToInt16(count) == 0)
            {
                objCommand = new OleDbCommand(Sql, objConnection);
                objCommand.ExecuteNonQuery();
            }
            // Only the command held in objCommand at this point is disposed; the connection is
            // closed on the normal path.
            objCommand.Dispose();
            objConnection.Close();
        }
        private void writeLog(string message)
        {
         
        }
        private void writeErrorLog(string message)
        {
           
        }

        /// <summary>
        /// Adds or edits devices from a CSV whose columns follow hdr. Rows are not wrapped in try,
        /// so the first failing row stops the import and the exception leaves the method.
        /// </summary>
        public string ImportDevice(string Path)
        {
            string text = System.IO.File.ReadAllText(Path);
            string[] lines = text.Split('\n');
            int counter = 0;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DeviceDAL objDevice = new DeviceDAL();
            objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsDeviceCodeSame", "");
            string hdr = "DeviceName,ShortName,SerialNumber,Direction,IPAddress,CompanyCode,LocationCode,EmailId";
            string hdr1 = lines[0];
            // The check passes when the trimmed, lower-cased first line appears anywhere inside
            // the expected header. A shortened header such as "DeviceName,ShortName" therefore
            // passes, and so does an empty first line.
            if (hdr.ToLower().Trim().Contains(hdr1.ToLower().Trim()) == false)
                return "Header is Not Correct. The correct order is - " + hdr;
            foreach (string f in lines)
            {
                // Header rows are recognised by "DeviceName," in either of two casings, and blank
                // rows are skipped. Every other row is counted before it is written.
                if (!f.Contains("DeviceName,") && !f.Contains("DEVICENAME,") && f.Trim() != "")
                {
                    counter++;
                    var line = f.Split(',');
                    Hashtable ht = new Hashtable();
                    CompanyDAL objCommonManagement = new CompanyDAL();
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                     // Column 5 holds the company short name and column 6 the location code; both
                     // are resolved to ids before the row is stored.
                     int CompanyId = objCommonManagement.getcompanyIdByCompanySName(line[5].ToString().Trim());
                     string LocationId = objEmployeeDAL.GetLocationIdByLocationCode(line[6].ToString().Trim());

                    // The id is looked up using the serial-number column with apostrophes removed,
                    // the same cleaned value stored as SerialNumber. The short-name column is
                    // cleaned the same way, while the other columns are only trimmed.
                    string DeviceId = objDevice.GetDeviceIdByDeviceSName(line[2].Replace("'", "").ToString().Trim());
                    ht.Add("DeviceId", DeviceId);
                    ht.Add("DeviceFName", line[0].ToString().Trim());
                    ht.Add("DeviceSName", line[1].Replace("'", "").ToString().Trim());
                    ht.Add("SerialNumber", line[2].Replace("'", "").ToString().Trim());
                    ht.Add("DeviceDirection", line[3].ToString().Trim());
                    ht.Add("IpAddress", line[4].ToString().Trim());
                    // Connection type and both timestamps are fixed for every imported device and
                    // are not read from the file.
                    ht.Add("ConnectionType", "Tcp\\IP");
                    ht.Add("LastLogDownloadDate", "1900-01-01 00:00");
                    ht.Add("LastPing", "1900-01-01 00:00");
                    ht.Add("CompanyId", CompanyId);
                    ht.Add("DeviceLocation", LocationId);
                    ht.Add("email", line[7].ToString().Trim());
                    objDevice.AddorEditDevice(ht, "", "");
                    objLoggingManagement.InserLog("ImportDevice-" + line[2].Replace("'", "").ToString().Trim(), "0", "0");
                }
            }
            return "Total " + counter.ToString() + " Devices Imported Successfully.";
        }

        /// <summary>
        /// Imports manual punches with the columns employee code, date, time, direction and
        /// remarks. The date and time columns are validated across the whole file first, so one bad
        /// value rejects the file before any row is written.
        /// </summary>
        public string ImportEmployeeManualEntry(string Path)
        {
            string text = System.IO.File.ReadAllText(Path);
            string[] lines = text.Split('\n');
            string ret;
            ret = CommonFunction.IsValidateDesiredDateFormatYYYYMMDD(lines, new int[] { 1 });
            
            // Validation messages come back separated by CRLF, which is turned into "</br>" for
            // display. Any message that is not blank ends the import.
            ret = ret.Replace("\r\n", "</br>");
            if (!string.IsNullOrWhiteSpace(ret))
            {
                return ret;
            }
            ret = CommonFunction.IsValidTimeFormatHH_DOT_MM_DOT_SS(lines, new int[] { 2 });
            ret = ret.Replace("\r\n", "</br>");
            if (!string.IsNullOrWhiteSpace(ret))
            {
                return ret;
            }

            StringBuilder sb = new StringBuilder();
            int counter = 0;
            int RowNumber = 1;
            foreach (string f in lines)
            {
                // Any row containing "EmployeeCode," is treated as a header and skipped, as are
                // blank rows.
                if (!f.Contains("EmployeeCode,") && f.Trim() != "")
                {
                    try
                    {
                        var line = f.Split(',');
                        EmployeeDAL emp = new EmployeeDAL();
                        // An empty result means the employee code is unknown. The row is then
                        // reported and skipped without raising counter.
                        string empId = emp.GetEmployeeCodeInDeviceByEmployeeCode(line[0].Trim());
                        if (empId == "")
                        {
                            RowNumber++;
                            sb.AppendLine("Employee " + Convert.ToString(line[0]) + " is not exists");
                            continue;
                        }
                        counter++;
                        Hashtable ht = new Hashtable();
                        // Dots in the time become colons, so 09.30.00 is read as 09:30:00 and
                        // combined with the date column before being reformatted.
                        string ldt = Convert.ToDateTime(line[1] + " " + line[2].ToString().Replace(".",":")).ToString("yyyy-MM-dd HH:mm:ss");
                        // Device id 5, status 0, work code 0 and approval 1 are fixed for every
                        // manual entry. The lower-cased direction is stored as both Direction and
                        // AttDirection.
                        ht.Add("DeviceId", 5);
                        ht.Add("DownloadDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
                        ht.Add("UserId", empId.Trim());
                        ht.Add("LogDate",ldt);
                        ht.Add("Direction", line[3].ToString().ToLower());
                        ht.Add("AttDirection", line[3].ToString().ToLower());
                        ht.Add("WorkCode", "0");
                        ht.Add("StatusCode", "0");
                        ht.Add("IsApproved", "1");
                        ht.Add("alternateattdirection", "");
                        ht.Add("Remarks", line[4].ToString());
                        objLoggingManagement.InserLog("ImportEmployeeManualEntry LogDate-" + ldt , "0", empId);
                        DeviceDAL dev = new DeviceDAL();
                        dev.AddDeviceLogsManualEantry(ht);

                        RowNumber++;
                    }
                    catch (Exception ex)
                    {
                        sb.AppendLine("Row Number-" + RowNumber.ToString() + "-->" + ex.Message);
                    }
                }
            }
            // With any reported row, counter is shown together with the collected messages, one
            // per line.
            if (sb.ToString().Trim() != "")
            {
                return "Total " + counter.ToString() + " Manual Entries Imported Successfully and below error occured for the remaining Entries" + Environment.NewLine + Environment.NewLine + sb.ToString().Trim();
            }
            else
            {
                return "Total " + counter.ToString() + " Manual Entries Imported Successfully.";
            }
        }
        /// <summary>
        /// Imports customers from an 11-column CSV into HRMS_Customers records. The first line is
        /// always skipped as a header, whatever it contains.
        /// </summary>
        public string ImportCustomerEntry(string Path)
        {
            string text = System.IO.File.ReadAllText(Path);
            string[] lines = text.Split('\n');

            StringBuilder sb = new StringBuilder();
            int counter = 0;
            int RowNumber = 1;
            foreach (string f in lines)
            {
                if (RowNumber == 1)
                {
                    RowNumber++;
                }
                else
                {
                    // Blank rows and rows containing "EmployeeCode," are skipped as well.
                    // RowNumber goes up only after a row is added, which is the number the error
                    // messages report.
                    if (!f.Contains("EmployeeCode,") && f.Trim() != "")
                    {
                        try
                        {
                            // A row with fewer than 11 fields throws while reading a column. The
                            // row has already been counted by then, and its message is collected
                            // in the catch.
                            var line = f.Split(',');

                            HRMSManagement objHRMSManagement = new HRMSManagement();
                            counter++;
                            HRMS_Customers obj = new HRMS_Customers();
                            obj.CustomerName = Convert.ToString(line[0]);
                            obj.Lattitude = Convert.ToString(line[1]);
                            obj.Longitude = Convert.ToString(line[2]);
                            obj.CustomerFullAddress = Convert.ToString(line[3]);
                            obj.ResponsiblePerson1Name = Convert.ToString(line[4]);
                            obj.ResponsiblePerson1MobileNumber = Convert.ToString(line[5]);
                            obj.ResponsiblePerson1EmailId = Convert.ToString(line[6]);
                            obj.ResponsiblePerson2Name = Convert.ToString(line[7]);
                            obj.ResponsiblePerson2MobileNumber = Convert.ToString(line[8]);
                            obj.ResponsiblePerson2EmailId = Convert.ToString(line[9]);
                            obj.Description = Convert.ToString(line[10]);

                            objHRMSManagement.Add_HRMS_Customers(obj);
                            RowNumber++;
                        }
                        catch (Exception ex)
                        {
                            sb.AppendLine("Row Number-" + RowNumber.ToString() + "-->" + ex.Message);
                        }
                    }
                }
            }
            // The summary joins the success count with the collected row errors when there are
            // any.
            if (sb.ToString().Trim() != "")
            {
                return "Total " + counter.ToString() + " Customers Entries Imported Successfully and below error occured for the remaining Entries" + Environment.NewLine + Environment.NewLine + sb.ToString().Trim();
            }
            else
            {
                return "Total " + counter.ToString() + " Customers Entries Imported Successfully.";
            }
        }
    }
}

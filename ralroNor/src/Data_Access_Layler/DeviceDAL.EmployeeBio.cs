/*
 * Keeps employee biometric records in step with the local database and copies punch logs into a
 * configurable external database. The three AddEmployeeBio methods and
 * AddEmployeeFingerPrintFromSensor first make sure an active Employees row exists, creating one
 * with default master values when needed, and then insert or replace rows in EmployeesBio and, for
 * the web path, UsersFP. The password and card methods write placeholder EmployeesBio rows with
 * BioId -1, which AddEmployeeBio later deletes once a real template arrives.
 * InsertParallelDatabaseLogs builds a connection string, maps each punch field onto configured
 * target columns, runs a duplicate check and inserts only when that check finds no row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Windows.Forms;
using eTimeMate;
using MySql.Data.MySqlClient;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class DeviceDAL : DatabaseGlobal
    {
        /// <summary>
        /// Stores one biometric template from a hashtable keyed by EmployeesBio column names. It
        /// needs at least EmployeeCodeInDevice, EmployeeName, BioId and Bio. Before inserting, it
        /// removes the employee's placeholder row and any row with the same BioId, so each call
        /// replaces the template rather than adding a duplicate.
        /// </summary>
        public void AddEmployeeBio(Hashtable objHashtable)
        {
            string CommandText;
            // Removes the BioId -1 placeholder row that AddEmployeeBioPasswordandCardDetails or
            // AddEmployeeCardDetails may have created. Without this, the employee would keep an
            // empty template row next to the real one.
            CommandText = "Delete from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "' and BioId=-1";
            eTime_ExecuteNonQuery(CommandText);

            // Only active employees (RecordStatus=1) count. An inactive row with the same device
            // code does not stop a new employee from being created.
            CommandText = "Select count(*) from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "' and RecordStatus=1";
            short employeeCount = Convert.ToInt16(eTime_ExecuteScalar(CommandText));
            WriteLogFile("AddEmployeeBio Step 1");
            if (employeeCount == 0)
            {
                // ToString on a missing EmployeeName key throws, so callers must always supply the
                // key. A blank name is replaced by the device code so the new Employees row is
                // never nameless.
                if (objHashtable["EmployeeName"].ToString().Trim() == "")
                {
                    objHashtable["EmployeeName"] = objHashtable["EmployeeCodeInDevice"];
                }
                WriteLogFile("AddEmployeeBio Step 2");
                string StringCode = string.Empty;
                string NumericCode = "0";
                // Splits the device code into a text part and a numeric part, which are stored in
                // StringCode and NumericCode. If the call leaves the numeric part unchanged, the
                // initial "0" is stored.
                CommonFunction.BreakStringIntoStringandNumber(objHashtable["EmployeeCodeInDevice"].ToString(), ref StringCode, ref NumericCode);
                WriteLogFile("AddEmployeeBio Step 3");

                // These lookups supply the ids of the default master records, so the new employee
                // gets valid Grade, Team, Designation, EmploymentType and Location values.
                int noneLocationId = GetNoneLocationId();
                WriteLogFile("AddEmployeeBio Step 4");
                int noneGradeId = GetNoneGradeId();
                WriteLogFile("AddEmployeeBio Step 5");
                int noneTeamId = GetNoneTeamId();
                WriteLogFile("AddEmployeeBio Step 6");
                int noneDesignationId = GetNoneDesignationId();
                WriteLogFile("AddEmployeeBio Step 7");
                int noneEmploymentTypeId = GetNoneEmploymentTypeId();
                WriteLogFile("AddEmployeeBio Step 8");

                // Creates the employee with fixed defaults. DepartmentId, CompanyId and CategoryId
                // are 1, Status is Working, gender is Male, and the shift type is 'Single Shift in
                // a Day'. EmployeeCode is set to the device code, the date columns get #-delimited
                // date literals, and IsRecieveNotification is -1.
                CommandText = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,Location) Values('',"
                   + 1.ToString() + "," + 1.ToString() + "," + 1.ToString() + ",'Working','',#1900-01-01#,'','" + noneGradeId.ToString() + "','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + EscapeSqlValue(objHashtable["EmployeeName"]) + "','','" + noneDesignationId.ToString() + "',#1900-01-01#,'" + noneTeamId.ToString() + "','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "','" + noneEmploymentTypeId.ToString() + "','',0,0,-1,'','','Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "'," + noneLocationId.ToString() + ")";
                eTime_ExecuteNonQuery(CommandText);
                WriteLogFile("AddEmployeeBio Step 2");
            }

            // Deletes any existing template with the same BioId for this employee, so the insert
            // below replaces it. BioId is added to the SQL without quotes, so it must be numeric
            // text.
            CommandText = "Delete from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "' and BioId=" + objHashtable["BioId"].ToString();
            eTime_ExecuteNonQuery(CommandText);
            WriteLogFile("AddEmployeeBio Step 3");

            string BioCode = objHashtable["Bio"].ToString();
            // On Oracle, a template longer than 4000 characters is written to
            // EmployeeFaceBio\<device code>.txt under the application folder, and the Bio column
            // stores only the marker "FaceBio". If the file write throws, the exception is
            // swallowed and the full text stays in Bio.
            if (eTimeMate.DatabaseGlobal.DatabaseType.ToLower() == "oracle" && BioCode.Length > 4000)
            {
                try
                {
                    System.IO.File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "EmployeeFaceBio//" + objHashtable["EmployeeCodeInDevice"].ToString() + ".txt", BioCode);
                    objHashtable["Bio"] = "FaceBio";
                }
                catch (Exception ex)
                {

                }
            }
            WriteLogFile("AddEmployeeBio Step 4");
            // Builds the insert from every key in the hashtable. Callers must not put keys in it
            // that are not EmployeesBio columns.
            CommandText = generateInsertCommand("EmployeesBio", objHashtable);
            WriteLogFile(CommandText);
            eTime_ExecuteNonQuery(CommandText);
            WriteLogFile("AddEmployeeBio Step 5");
        }

        /// <summary>
        /// Adds or updates a fingerprint template keyed on device code and BioId. A new row is
        /// inserted from every hashtable key, while an existing row has only its Bio column
        /// overwritten. Other columns in the hashtable are ignored on update.
        /// </summary>
        public void AddEmployeeBioFPTemplate(Hashtable objHashtable)
        {
            string CommandText = "select count(*) from EmployeesBio where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "' and BioId=" + objHashtable["BioId"].ToString();
            if (eTime_ExecuteScalarInt(CommandText) == 0)
            {
                CommandText = generateInsertCommand("EmployeesBio", objHashtable);
                eTime_ExecuteNonQuery(CommandText);
            }
            else
            {
                CommandText = "Update EmployeesBio set Bio='" + objHashtable["Bio"].ToString() + "' where EmployeeCodeInDevice='" + objHashtable["EmployeeCodeInDevice"].ToString() + "' and BioId=" + objHashtable["BioId"].ToString();
                eTime_ExecuteNonQuery(CommandText);
            }
        }

        /// <summary>
        /// Registers an employee's template from the web path in three stages. It ensures an active
        /// Employees row exists, then ensures one EmployeesBio row per employee and device, then
        /// adds a UsersFP row per employee, device and finger id. Unlike AddEmployeeBio, it deletes
        /// nothing, so existing rows are left unchanged.
        /// </summary>
        public void AddEmployeeBioForWeb(Hashtable objHashtable)
        {
            string CommandText;
            CommandText = "Select count(*) from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "' and RecordStatus=1";
            // Same employee auto-creation as in AddEmployeeBio: a blank name falls back to the
            // device code, and the default master ids are used.
            if (Convert.ToInt16(eTime_ExecuteScalar(CommandText)) == 0)
            {
                if (objHashtable["EmployeeName"].ToString().Trim() == "")
                {
                    objHashtable["EmployeeName"] = objHashtable["EmployeeCodeInDevice"];
                }
                string StringCode=string.Empty;
                string NumericCode = "0";
                CommonFunction.BreakStringIntoStringandNumber(objHashtable["EmployeeCodeInDevice"].ToString(), ref StringCode, ref NumericCode);

                int noneLocationId = GetNoneLocationId();
                int noneGradeId = GetNoneGradeId();               
                int noneTeamId = GetNoneTeamId();
                int noneDesignationId = GetNoneDesignationId();
                int noneEmploymentTypeId = GetNoneEmploymentTypeId();

                CommandText = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,LoginName,LoginPassword,ShiftType,RecordStatus,StringCode,NumericCode,Location) Values('',"
                  + 1.ToString() + "," + 1.ToString() + "," + 1.ToString() + ",'Working','',#1900-01-01#,'','" + noneGradeId.ToString() + "','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "',#3000-01-01#,#1900-01-01#,'Male','','','','" + EscapeSqlValue(objHashtable["EmployeeName"]) + "','','" + noneDesignationId.ToString() + "',#1900-01-01#,'" + noneTeamId.ToString() + "','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "','" + noneEmploymentTypeId.ToString() + "','',0,0,-1,'','','Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "'," + noneLocationId.ToString() + ")";
                eTime_ExecuteNonQuery(CommandText);
            }
                        
            // DeviceId goes through Convert.ToInt64, so a non-numeric DeviceId throws before any
            // EmployeesBio or UsersFP change is made.
            CommandText = "Select 1 from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "' and DeviceId=" + Convert.ToInt64(objHashtable["DeviceId"]).ToString();

            // A result of 0 is treated as no row for this employee on this device. The row
            // inserted here is a shell with BioVersion 9, BioId 0 and a single-space Bio, because
            // the real template is kept in UsersFP.
            if (eTime_ExecuteScalarInt(CommandText) == 0)
            {
                CommandText = "Insert into EmployeesBio(EmployeeCodeInDevice,EmployeeName,Privilege,BioPassword,CardNumber,DeviceId,BioVersion,BioId,Bio) Values('" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "','" + EscapeSqlValue(objHashtable["EmployeeName"]) + "','" + EscapeSqlValue(objHashtable["Privilege"]) + "','" + EscapeSqlValue(objHashtable["BioPassword"]) + "','" + EscapeSqlValue(objHashtable["CardNumber"]) + "','" + EscapeSqlValue(objHashtable["DeviceId"]) + "','9','0',' ')";
                eTime_ExecuteNonQuery(CommandText);
            }

            // The UsersFP lookup matches the finger id (FID) as a quoted string from BioId, while
            // DeviceId is matched as a number.
            CommandText = "Select 1 from UsersFP where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "' and DeviceId=" + Convert.ToInt64(objHashtable["DeviceId"]).ToString() + " and FID='" + EscapeSqlValue(objHashtable["BioId"]) + "'";
            int recordExists = eTime_ExecuteScalarInt(CommandText);
            string fingerPrintValue = objHashtable["Bio"].ToString();
            // A fingerprint row is added only when none exists yet and Bio holds non-whitespace
            // text. A repeated call with a new template for the same finger therefore does not
            // update the stored one.
            if (recordExists == 0 && !string.IsNullOrWhiteSpace(fingerPrintValue))
            {
                CommandText = "Insert into UsersFP(EmployeeCodeInDevice,BioVersion,FID,FingerPrint,DeviceId) values('" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"]) + "','" + EscapeSqlValue(objHashtable["BioVersion"]) + "','" + EscapeSqlValue(objHashtable["BioId"]) + "','" + EscapeSqlValue(objHashtable["Bio"]) + "'," + Convert.ToInt64(objHashtable["DeviceId"]).ToString() + ")";
                eTime_ExecuteNonQuery(CommandText);
            }
            
        }

        /// <summary>
        /// Copies one punch into an external database described by objParallelDatabaseExport. The
        /// steps are: format the date values for the target database type, build a connection
        /// string, load the employee code, pad codes, map each value to its configured column,
        /// build a duplicate check, then insert only if the check returns no row. The optional
        /// Temperature defaults to an empty string.
        /// </summary>
        public void InsertParallelDatabaseLogs(Biometric objBiometric, ParallelDatabaseExport objParallelDatabaseExport, string EmployeeCodeInDevice, string LogDate, string PunchDirection, string WorkCode, string Temperature = "")
        {
            // For databases other than Oracle, the log date becomes a quoted string with " 00:00"
            // appended, using LogDateFormat or yyyy-MM-dd when that is blank. For Oracle it
            // becomes a To_Date expression whose mask is fixed at YYYY-MM-DD, so a custom
            // LogDateFormat has to produce that layout.
            string LogDate2 = objParallelDatabaseExport.DatabaseType != "Oracle" ? "'" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateFormat.Trim() == "" ? "yyyy-MM-dd" : objParallelDatabaseExport.LogDateFormat) + " 00:00'" : "To_Date('" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateFormat.Trim() == "" ? "yyyy-MM-dd" : objParallelDatabaseExport.LogDateFormat) + "','YYYY-MM-DD')";
            string LogTime = Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogTimeFormat.Trim() == "" ? "HH:mm:ss" : objParallelDatabaseExport.LogTimeFormat);
            // The log date-time and download time follow the same pattern. Oracle wraps them in
            // To_Date with the YYYY-MM-DD HH24:MI:SS mask. DownloadDateTime is taken from the
            // local clock at the moment of the call.
            string LogDateTime = objParallelDatabaseExport.DatabaseType != "Oracle" ? "'" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateTimeFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.LogDateTimeFormat) + "'" : "To_Date('" + Convert.ToDateTime(LogDate).ToString(objParallelDatabaseExport.LogDateTimeFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.LogDateTimeFormat) + "','YYYY-MM-DD HH24:MI:SS')";
            string DownloadDateTime = objParallelDatabaseExport.DatabaseType != "Oracle" ? "'" + Convert.ToDateTime(DateTime.Now).ToString(objParallelDatabaseExport.DownloadDateFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.DownloadDateFormat) + "'" : "To_Date('" + Convert.ToDateTime(DateTime.Now).ToString(objParallelDatabaseExport.DownloadDateFormat.Trim() == "" ? "yyyy-MM-dd HH:mm:ss" : objParallelDatabaseExport.DownloadDateFormat) + "','YYYY-MM-DD HH24:MI:SS')";
            // The RFID and issue number are fixed values here: RFID is a single space and the
            // issue number is "1". empCode also stays a single space unless it is looked up below.
            string rfidString = " ";
            string issueNo = "1";
            string empCode = " ";

            // Despite its name, CommandText holds the connection string for the target database.
            // The SQL to run is kept in CommandText2 and InsertCommandText.
            string CommandText=string.Empty;
            if (objParallelDatabaseExport.DatabaseType == "SQL Server")
            {
                if (objParallelDatabaseExport.Authentication == "Windows Authentication")
                {
                    CommandText = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseExport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseExport.DatabaseName + ";Integrated Security=SSPI;";
                }
                else
                {
                    CommandText = "Provider=SQLOLEDB;Data Source=" + objParallelDatabaseExport.DatabaseServer + ";Initial Catalog=" + objParallelDatabaseExport.DatabaseName + ";User ID=" + objParallelDatabaseExport.UserName + ";Password=" + objParallelDatabaseExport.DatabasePassword + ";";
                }
            }
            else if (objParallelDatabaseExport.DatabaseType == "MY SQL")
            {
                // MySQL uses the MySQL connector's own key names rather than an OLE DB provider.
                // When the password is blank, the password key is left out entirely.
                CommandText = "datasource=" + objParallelDatabaseExport.DatabaseServer + ";port=" + objParallelDatabaseExport.PortNumber + ";username=" + objParallelDatabaseExport.UserName + ";password=" + objParallelDatabaseExport.DatabasePassword + ";database=" + objParallelDatabaseExport.DatabaseName + ";Convert Zero Datetime=true;SslMode=None;Max Pool Size=10000";
                if (string.IsNullOrWhiteSpace(objParallelDatabaseExport.DatabasePassword))
                {
                    CommandText = "datasource=" + objParallelDatabaseExport.DatabaseServer + ";port=" + objParallelDatabaseExport.PortNumber + ";username=" + objParallelDatabaseExport.UserName + ";database=" + objParallelDatabaseExport.DatabaseName + ";Convert Zero Datetime=true;SslMode=None;Max Pool Size=10000";
                }
            }
            else if (objParallelDatabaseExport.DatabaseType == "MS Access")
            {
                // Access is opened through the Jet 4.0 OLE DB provider from FilePath, and Oracle
                // through OraOLEDB with an inline TNS descriptor built from server, port and
                // service name.
                CommandText = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + objParallelDatabaseExport.FilePath;
            }
            else if (objParallelDatabaseExport.DatabaseType == "Oracle")
            {
                CommandText = "Provider=OraOLEDB.Oracle;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objParallelDatabaseExport.DatabaseServer + ")(PORT = " + objParallelDatabaseExport.PortNumber + ")))(CONNECT_DATA = (SERVICE_NAME = " + objParallelDatabaseExport.ServiceName + "))); User Id =" + objParallelDatabaseExport.UserName + "; Password = " + objParallelDatabaseExport.DatabasePassword + ";";
            }

            // The employee code is read from the local Employees table only when a target column
            // is mapped for it. The value comes from the active row matching the device code.
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.EmpCodeFieldName))
            {
                string employeeCodeCommandText = "Select EmployeeCode from Employees where RecordStatus=1 and EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
                empCode = eTime_ExecuteScalarStr(employeeCodeCommandText);
            }

            // PadLeft grows the code to the configured length using the first prefix character.
            // For example, "42" with length 6 and prefix '0' gives "000042", and a value that is
            // already long enough is unchanged. Convert.ToChar of a string throws unless the
            // prefix text is exactly one character.
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodePrefixText))
            {
                empCode = empCode.PadLeft(Convert.ToInt16(objParallelDatabaseExport.EmpCodePrefixLength), Convert.ToChar(objParallelDatabaseExport.EmpCodePrefixText));
            }

            // This padding changes EmployeeCodeInDevice for the rest of the method, so both the
            // mapped value and the uniqueness check use the padded form.
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmployeeCodePrefix))
            {
                EmployeeCodeInDevice = EmployeeCodeInDevice.PadLeft(Convert.ToInt16(objParallelDatabaseExport.EmployeeCodeLength), Convert.ToChar(objParallelDatabaseExport.EmployeeCodePrefixText));
            }

            string deviceId = objBiometric.BiometricId.ToString();
            // The device id is padded only when a prefix text is set, and then the same
            // single-character rule applies.
            if (objParallelDatabaseExport.DeviceIdPrefixText != "")
            {
                deviceId = deviceId.PadLeft(Convert.ToInt16(objParallelDatabaseExport.DeviceIdPrefixLength), Convert.ToChar(objParallelDatabaseExport.DeviceIdPrefixText));
            }

            // Keys are the target column names, trimmed. Hashtable.Add throws if two mappings name
            // the same column, and any mapping left blank simply leaves that column out of the
            // insert.
            Hashtable objHashtable = new Hashtable();
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.EmployeeCodeMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.EmployeeCodeMappedField.Trim(), EmployeeCodeInDevice);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.EmpCodeFieldName))
            {
                objHashtable.Add(objParallelDatabaseExport.EmpCodeFieldName.Trim(), empCode);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.LogDateMappedField))
            {
                // For databases other than Oracle, the quotes are stripped so the value is a plain
                // string. The Oracle To_Date expression is kept whole and repaired after the
                // insert text is built.
                objHashtable.Add(objParallelDatabaseExport.LogDateMappedField.Trim(), objParallelDatabaseExport.DatabaseType != "Oracle" ? LogDate2.Replace("'", "") : LogDate2);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.LogDateTimeMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.LogDateTimeMappedField.Trim(), objParallelDatabaseExport.DatabaseType != "Oracle" ? LogDateTime.Replace("'", "") : LogDateTime);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.LogTimeMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.LogTimeMappedField.Trim(), LogTime);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.RFIDMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.RFIDMappedField.Trim(), rfidString);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.RFIDNoWithIssueNoMappedField))
            {
                // Both RFID-with-issue-number and RFID issue number are written as empty strings.
                objHashtable.Add(objParallelDatabaseExport.RFIDNoWithIssueNoMappedField.Trim(), "");
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.RFIDIssueNoMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.RFIDIssueNoMappedField.Trim(), "");
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.DeviceNameMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.DeviceNameMappedField.Trim(), objBiometric.BiometricSName);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.DeviceIdMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.DeviceIdMappedField.Trim(), deviceId);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.PunchDirectionMappedField))
            {
                string punchDirection = PunchDirection;
                // The device's configured direction takes priority over the punch's direction. Any
                // value other than exactly "in", including an unknown direction, is written as the
                // Out name.
                if (objBiometric.BiometricDirection == "In Device") { punchDirection = "in"; }
                else if (objBiometric.BiometricDirection == "Out Device") { punchDirection = "out"; }

                if (punchDirection == "in") { objHashtable.Add(objParallelDatabaseExport.PunchDirectionMappedField.Trim(), objParallelDatabaseExport.PunchDirectionInName); }
                else { objHashtable.Add(objParallelDatabaseExport.PunchDirectionMappedField.Trim(), objParallelDatabaseExport.PunchDirectionOutName); }
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.WorkCodeMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.WorkCodeMappedField.Trim(), WorkCode);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.DownloadDateMappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.DownloadDateMappedField.Trim(), objParallelDatabaseExport.DatabaseType != "Oracle" ? DownloadDateTime.Replace("'", "") : DownloadDateTime);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.ReservedField1MappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.ReservedField1MappedField.Trim(), objParallelDatabaseExport.ReservedField1MappedFieldValue);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.ReservedField2MappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.ReservedField2MappedField.Trim(), objParallelDatabaseExport.ReservedField2MappedFieldValue);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.ReservedField3MappedField))
            {
                objHashtable.Add(objParallelDatabaseExport.ReservedField3MappedField.Trim(), objParallelDatabaseExport.ReservedField3MappedFieldValue);
            }
            // SerialNumber, DeviceFName and MachineId hold target column names here, not values.
            // The values come from the device object.
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.SerialNumber))
            {
                objHashtable.Add(objParallelDatabaseExport.SerialNumber.Trim(), objBiometric.BiometricSerialNumber);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.DeviceFName))
            {
                objHashtable.Add(objParallelDatabaseExport.DeviceFName.Trim(), objBiometric.BiometricFName);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.MachineId))
            {
                objHashtable.Add(objParallelDatabaseExport.MachineId.Trim(), objBiometric.MachineId);
            }
            if (!string.IsNullOrWhiteSpace(objParallelDatabaseExport.TemperatureMappedFiled))
            {
                objHashtable.Add(objParallelDatabaseExport.TemperatureMappedFiled.Trim(), Temperature);
            }
            // InsertCommandText is built by generateInsertCommand for the configured target table.
            string InsertCommandText = generateInsertCommand(objParallelDatabaseExport.TableNameMappedField, objHashtable);
            // generateInsertCommand wraps each value in single quotes, which would turn Oracle's
            // To_Date calls into string literals. These replaces remove the outer quotes around
            // expressions ending in the DD') or SS') masks, so Oracle evaluates them as functions.
            if (InsertCommandText.Contains("'To_Date("))
            {
                InsertCommandText = InsertCommandText.Replace("'To_Date('", "To_Date('").Replace("DD')'", "DD')").Replace("SS')'", "SS')");
            }
            // The duplicate check compares only the fields flagged as unique. Dates and date-times
            // are compared as the same expressions that are inserted, and the remaining fields are
            // compared as quoted text.
            string CommandText2 = "SELECT 1 FROM " + objParallelDatabaseExport.TableNameMappedField + " WHERE ";
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpDeviceCodeUnique))
            {
                CommandText2 += objParallelDatabaseExport.EmployeeCodeMappedField + "='" + EscapeSqlValue(EmployeeCodeInDevice) + "' AND ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsEmpCodeUnique))
            {
                CommandText2 += objParallelDatabaseExport.EmpCodeFieldName + "='" + empCode + "' AND ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogDateUnique))
            {
                CommandText2 += objParallelDatabaseExport.LogDateMappedField + "=" + LogDate2 + " AND ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogTimeUnique))
            {
                CommandText2 += objParallelDatabaseExport.LogTimeMappedField + "='" + LogTime + "' AND ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsLogDateTimeUnique))
            {
                CommandText2 += objParallelDatabaseExport.LogDateTimeMappedField + "=" + LogDateTime + " AND ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsRFIDUnique))
            {
                CommandText2 += objParallelDatabaseExport.RFIDMappedField + "='" + rfidString + "' AND ";
            }
            if (Convert.ToBoolean(objParallelDatabaseExport.IsRFIDNoWithIssueNoUnique))
            {
                string rfidWithIssueNumber = issueNo.ToString() + rfidString.ToString();
                CommandText2 += objParallelDatabaseExport.RFIDNoWithIssueNoMappedField + "='" + rfidWithIssueNumber + "' AND ";
            }
            // With no uniqueness flag set, "1=0" makes the query return no row, so every punch is
            // inserted. Otherwise the final "AND" is cut off at its last index, so "WHERE a='1'
            // AND " becomes "WHERE a='1' " with a trailing space.
            if (CommandText2.EndsWith("WHERE ")) { CommandText2 += "1=0"; }
            if (CommandText2.EndsWith("AND ")) { CommandText2 = CommandText2.Remove(CommandText2.LastIndexOf("AND")); }

            writelogs(CommandText2);

            // MySQL goes through MySqlConnection and returns early. All other types, including SQL
            // Server, Access and Oracle, use the OLE DB path below with the same check-then-insert
            // steps.
            if (objParallelDatabaseExport.DatabaseType == "MY SQL")
            {
                using (MySqlConnection con = new MySqlConnection(CommandText))
                {
                    try
                    {
                        con.Open();
                        object objResult = 0;
                        using (MySqlCommand cmd = new MySqlCommand(CommandText2, con))
                        {
                            // A CommandTimeout of 0 removes the time limit for the duplicate check
                            // only. The insert uses the default timeout.
                            cmd.CommandTimeout = 0;
                            objResult = cmd.ExecuteScalar();
                        }
                        // ExecuteScalar returns null when the check finds no row, which triggers
                        // the insert. A found row returns 1, and the punch is skipped.
                        if (objResult == null || Convert.ToInt16(objResult) == 0)
                        {
                            writelogs(InsertCommandText);
                            using (MySqlCommand cmd = new MySqlCommand(InsertCommandText, con))
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                    finally
                    {
                        if (con != null && con.State == ConnectionState.Open) { con.Close(); }
                    }
                }
                return;
            }

            using (OleDbConnection conn = new OleDbConnection(CommandText))
            {
                try
                {
                    conn.Open();
                    object objResult = 0;
                    using (OleDbCommand cmd = new OleDbCommand(CommandText2, conn))
                    {
                        cmd.CommandTimeout = 0;
                        objResult = cmd.ExecuteScalar();
                    }
                    if (objResult == null || Convert.ToInt16(objResult) == 0)
                    {
                        writelogs(InsertCommandText);
                        using (OleDbCommand cmd = new OleDbCommand(InsertCommandText, conn))
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }

                }
                finally
                {
                    if (conn != null && conn.State == ConnectionState.Open) { conn.Close(); }
                }
            }
        }

        /// <summary>
        /// Stores a template captured from a sensor, keyed on device code, BioVersion and BioId. A
        /// new row gets the device code as EmployeeName, Privilege 0, empty password and card, and
        /// DeviceId 0. BioId must parse as a 64-bit integer, or Convert.ToInt64 throws before
        /// anything is written.
        /// </summary>
        public void AddEmployeeFingerPrintFromSensor(string EmployeeCodeInDevice, string BioVersion, string BioId, string Bio)
        {
            string CommandText = "";
            CommandText = "Select count(*) from EmployeesBio  where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and BioVersion='" + EscapeSqlValue(BioVersion) + "' and BioId=" + Convert.ToInt64(BioId).ToString();
            if (Convert.ToInt16(eTime_ExecuteScalar(CommandText)) == 0)
            {
                CommandText = "Insert Into EmployeesBio(EmployeeCodeInDevice,EmployeeName,Privilege,BioVersion,BioId,Bio,BioPassword,CardNumber,DeviceId) Values('" + EscapeSqlValue(EmployeeCodeInDevice) + "','" + EscapeSqlValue(EmployeeCodeInDevice) + "',0,'" + EscapeSqlValue(BioVersion) + "','" + EscapeSqlValue(BioId) + "','" + EscapeSqlValue(Bio) + "','','',0)";
                eTime_ExecuteNonQuery(CommandText);
            }
            else
            {
                // The update keeps the key columns at their current values and in practice changes
                // only Bio.
                CommandText = "Update EmployeesBio set BioVersion='" + EscapeSqlValue(BioVersion) + "',BioId=" + Convert.ToInt64(BioId).ToString() + ",Bio='" + EscapeSqlValue(Bio) + "' where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "' and BioVersion='" + EscapeSqlValue(BioVersion) + "' and BioId=" + Convert.ToInt64(BioId).ToString();
                eTime_ExecuteNonQuery(CommandText);
            }
        }

        /// <summary>
        /// Sets the password, card, issue count and QR code for an employee. When no EmployeesBio
        /// row exists, it creates a placeholder with BioVersion 9 and BioId -1, which
        /// AddEmployeeBio removes once a real template is stored.
        /// </summary>
        public void AddEmployeeBioPasswordandCardDetails(string EmployeeCodeInDevice, string BioPassword, string RFIDCard, string RFIDIssuedNoOfTimes, string QRCode = "")
        {
            string CommandText = "";
            // Any existing row counts, whatever its device or BioId.
            CommandText = "Select count(*) from EmployeesBio  where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
            if (Convert.ToInt16(eTime_ExecuteScalar(CommandText)) == 0)
            {
                // Picks the first device with an id above 5 to own the new placeholder row. Oracle
                // has no TOP, so it uses ROWNUM<=1 instead.
                string text = "SELECT TOP 1 DeviceId FROM Devices WHERE DeviceId>5";
                if (eTimeMate.DatabaseGlobal.DatabaseType == "Oracle")
                {
                    text = "SELECT DeviceId FROM Devices WHERE DeviceId>5 and ROWNUM<=1";
                }
                int deviceId = eTime_ExecuteScalarInt(text);
                CommandText = "Insert Into EmployeesBio(EmployeeCodeInDevice,EmployeeName,Privilege,BioVersion,BioId,Bio,BioPassword,CardNumber,DeviceId,RFIDIssuedNoOfTimes,QRCode) Values('" + EscapeSqlValue(EmployeeCodeInDevice) + "','','0','9','-1','','" + EscapeSqlValue(BioPassword) + "','" + EscapeSqlValue(RFIDCard) + "','" + deviceId.ToString() + "','" + EscapeSqlValue(RFIDIssuedNoOfTimes) + "','" + EscapeSqlValue(QRCode) + "')";
                eTime_ExecuteNonQuery(CommandText);
            }
            else
            {
                // The update has no BioId or DeviceId filter, so it writes these values into every
                // EmployeesBio row of the employee.
                CommandText = "Update EmployeesBio set BioPassword='" + EscapeSqlValue(BioPassword) + "',CardNumber='" + EscapeSqlValue(RFIDCard) + "',RFIDIssuedNoOfTimes='" + EscapeSqlValue(RFIDIssuedNoOfTimes) + "', QRCode='" + EscapeSqlValue(QRCode) + "' where EmployeeCodeInDevice='" + EscapeSqlValue(EmployeeCodeInDevice) + "'";
                eTime_ExecuteNonQuery(CommandText);
            }
        }

        /// <summary>
        /// Sets only the card number. When the employee has no EmployeesBio row, it creates a BioId
        /// -1 placeholder with DeviceId 0 and empty password and Bio. Otherwise it updates
        /// CardNumber on every row of that employee.
        /// </summary>
        public void AddEmployeeCardDetails(string EmployeeCodeInDevice, string RFIDCard)
        {
            string CommandText = "";
            CommandText = "Select count(*) from EmployeesBio  where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
            if (Convert.ToInt16(eTime_ExecuteScalar(CommandText)) == 0)
            {
                CommandText = "Insert Into EmployeesBio(EmployeeCodeInDevice,EmployeeName,Privilege,BioVersion,BioId,Bio,BioPassword,CardNumber,DeviceId) Values('" + EmployeeCodeInDevice + "','','0','9','-1','','','" + RFIDCard + "','0')";
                eTime_ExecuteNonQuery(CommandText);
            }
            else
            {
                CommandText = "Update EmployeesBio set CardNumber='" + RFIDCard + "' where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
                eTime_ExecuteNonQuery(CommandText);
            }
        }
    }
}

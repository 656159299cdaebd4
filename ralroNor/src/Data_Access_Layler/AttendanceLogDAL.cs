/*
 * Builds and runs SQL for attendance, overtime claims, approval lists, override records,
 * recalculation markers and new financial-year payroll seed data, using helpers inherited from
 * DatabaseGlobal such as eTime_ExecuteScalarInt, eTime_ExecuteNonQuery and eTime_ReturnDataTable.
 * Calculated attendance is stored either in one AttendanceLogs table or in per-month tables named
 * AttendanceLogs_M_yyyy, and many methods read the MasterSettings IsSingleAttTable flag to pick
 * the table before they compose SQL. Approval methods read the signed-in SystemUser from the web
 * session, so they need a live HTTP context. Override writers usually delete the day's
 * PreserveEmployeeAttendance row, insert a new one when asked, and then update the attendance row.
 * A separate export path copies one computed attendance row into an external SQL Server, MySQL,
 * Access or Oracle table whose column names come from a mapping object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using MySql.Data.MySqlClient;
using eTimeMate;
using ralroNor.ClassObj;
namespace ralroNor.Data_Access_Layler
{
    public partial class AttendanceLogDAL : DatabaseGlobal
    {
        /// <summary>
        /// Read only by UpdateDetailsAsPerTransferPromotion. While it is false, which is the
        /// default for a bool field, that method returns the attendance table unchanged. A caller
        /// must set it to true on the instance before transfer and promotion history is applied.
        /// </summary>
        public bool IsCheckTransferPromotion;

        #region Private Variables
        /// <summary>
        /// Audit logger that AddEmployeeOTClaim uses to record each applied claim. Every
        /// AttendanceLogDAL instance creates its own. Several other methods here create a separate
        /// LoggingDAL locally instead of reusing this one.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// Static log4net logger shared by all instances and fetched by the name SOApplicationLogs.
        /// The parallel export writes the target database type and the full DELETE and INSERT
        /// statement text through it, so the log configuration decides where that SQL text is kept.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("SOApplicationLogs");
        #endregion

        #region Get-Method

        /// <summary>
        /// Saves an overtime claim for one employee and date as a replace. It refuses when a claim
        /// with a different id already exists for that pair; otherwise it deletes whatever row
        /// holds the pair and inserts the claim again. Example: re-saving claim 7 for employee 12
        /// finds only claim 7, which the count excludes, so the count is 0, claim 7 is deleted and
        /// a row with the new values is written. The result is a user-facing message, not an id.
        /// </summary>
        public string AddEmployeeOTClaim(EmployeeOTApproved objEmployeeOTApproved)
        {
            // Counts claims for the same date and employee, leaving out this claim's own
            // EmployeeOTApprovedId. When the object carries an id that no row has, every existing
            // claim for the pair counts. The date is written as yyyy-MM-dd HH:mm:ss between #
            // delimiters.
            string strSQL = "select count(*) from EmployeeOTApproved where AttendanceDate=#" + objEmployeeOTApproved.AttendanceDate.ToString("yyyy-MM-dd HH:mm:ss") +
                            "# and EmployeeId=" + objEmployeeOTApproved.EmployeeId.ToString() +
                            " and EmployeeOTApprovedId<>" + objEmployeeOTApproved.EmployeeOTApprovedId.ToString();
            // A zero count is the only path that writes. Any other count falls through to the
            // already-applied message and leaves the table untouched.
            if (eTime_ExecuteScalarInt(strSQL, "") == 0)
            {
                // Removes the row for this date and employee before the insert, so editing a claim
                // does not leave two rows. By this point the duplicate check has shown that any
                // such row is the claim being saved.
                strSQL = "Delete from EmployeeOTApproved where AttendanceDate=#" + objEmployeeOTApproved.AttendanceDate.ToString("yyyy-MM-dd HH:mm:ss") +
                         "# and EmployeeId=" + objEmployeeOTApproved.EmployeeId.ToString();
                eTime_ExecuteNonQuery(strSQL, "");

                // Values are quoted as text, with both dates in yyyy-MM-dd HH:mm:ss form.
                // IsApproved is the one value written unquoted. ManagerRemarks passes through
                // EscapeSqlValue before it is placed between quotes. The claim id is not among the
                // inserted columns.
                strSQL = "Insert into EmployeeOTApproved(AttendanceDate,EmployeeId,OverTime,ActualOverTime,AppliedDate,IsApproved,ManagerRemarks,ApprovedBy) values('" +
                         objEmployeeOTApproved.AttendanceDate.ToString("yyyy-MM-dd HH:mm:ss") + "','" + objEmployeeOTApproved.EmployeeId.ToString() + "','" +
                         objEmployeeOTApproved.OverTime.ToString() + "','" + objEmployeeOTApproved.ActualOverTime.ToString() + "','" +
                         objEmployeeOTApproved.AppliedDate.ToString("yyyy-MM-dd HH:mm:ss") + "'," + objEmployeeOTApproved.IsApproved.ToString() + ",'" +
                         EscapeSqlValue(objEmployeeOTApproved.ManagerRemarks) + "','" + objEmployeeOTApproved.ApprovedBy + "')";
                eTime_ExecuteNonQuery(strSQL, "");

                // Audit entry keyed by the employee id with a second argument of 0. It runs only
                // after the insert, so an exception from the delete or the insert leaves no log
                // line.
                objLoggingManagement.InserLog(" EmployeeOTClaim Applied EmployeeId" + objEmployeeOTApproved.EmployeeId.ToString() + " and AttendanceDate=" + objEmployeeOTApproved.AttendanceDate.ToString(),
                                              objEmployeeOTApproved.EmployeeId.ToString(), "0");
                return "Entry Applied Successfully.";
            }
            // Returned when another claim for the same employee and date was found. No statement
            // has changed the table on this path.
            return "Entry has already Applied for the selected date.";
        }

        public void InsertParallelDatabaseAttendanceLogs(ParallelAttExport objParallelAttendanceLogsExport, string EmployeeCodeInDevice, string EmployeeCode, string AttendanceDate,
            DateTime InTime, DateTime OutTime, string LateBy, string EarlyBy, string ShiftCode, string EmployeeName, string ShiftBeginTime, string ShiftEndTime,
            string TotalDuration, string OverTime, string StatusCode)
        {
            string strDeleteSQL = string.Empty;
            string strInsertSQL = string.Empty;
            // Exported punch times default to 24-hour hour:minute, for example 09:05. The export
            // settings can replace this with a full custom format further down.
            string strInTime = InTime.ToString("HH:mm");
            string strOutTime = OutTime.ToString("HH:mm");
            string strLocationName = "";
            string strConnectionString;

            // The location name needs an extra query against the local Employees and locations
            // tables, so it is looked up only when a target column is mapped for it. Otherwise
            // strLocationName stays empty, and AddParallelExportField skips that field anyway
            // because its mapping is blank.
            if (!string.IsNullOrWhiteSpace(objParallelAttendanceLogsExport.EmployeeLocationMappedField))
            {
                string strLocationSQL = "select LocationName from locations inner join Employees on locations.LocationId=Employees.Location where EmployeeCode='" + EmployeeCode + "'";
                strLocationName = eTime_ExecuteScalarStrWithTryCatch(strLocationSQL, "");
            }

            // The connection string is assembled per DatabaseType. A type that matches none of the
            // four names leaves it empty, and control then reaches the OLE DB branch with that
            // empty string.
            strConnectionString = string.Empty;
            if (objParallelAttendanceLogsExport.DatabaseType == "SQL Server")
            {
                // Windows Authentication uses the process identity through Integrated
                // Security=SSPI and ignores UserName and DatabasePassword. Any other
                // Authentication value sends them as SQL Server login credentials.
                if (objParallelAttendanceLogsExport.Authentication == "Windows Authentication")
                {
                    strConnectionString = "Data Source=" + objParallelAttendanceLogsExport.DatabaseServer + ";Initial Catalog=" + objParallelAttendanceLogsExport.DatabaseName + ";Integrated Security=SSPI;";
                }
                else
                {
                    strConnectionString = "Data Source=" + objParallelAttendanceLogsExport.DatabaseServer + ";Initial Catalog=" + objParallelAttendanceLogsExport.DatabaseName +
                                          ";User ID=" + objParallelAttendanceLogsExport.UserName + ";Password=" + objParallelAttendanceLogsExport.DatabasePassword + ";";
                }
            }
            else if (objParallelAttendanceLogsExport.DatabaseType == "MS Access")
            {
                // For MS Access only FilePath is used. The Jet 4.0 OLE DB provider opens the file
                // directly, so the server, user and password settings play no part.
                strConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + objParallelAttendanceLogsExport.FilePath;
            }
            else if (objParallelAttendanceLogsExport.DatabaseType == "Oracle")
            {
                // Oracle goes through the MSDAORA OLE DB provider with an inline connect
                // descriptor instead of a named alias. DatabaseServer, PortNumber and ServiceName
                // all go into the descriptor, so all three must be set.
                strConnectionString = "Provider=MSDAORA.1;Data Source=(DESCRIPTION = (ADDRESS_LIST = (ADDRESS = (PROTOCOL = TCP)(HOST = " + objParallelAttendanceLogsExport.DatabaseServer +
                                      ")(PORT = " + objParallelAttendanceLogsExport.PortNumber + ")))(CONNECT_DATA = (SERVER = DEDICATED)(SERVICE_NAME = " + objParallelAttendanceLogsExport.ServiceName +
                                      "))); User Id =" + objParallelAttendanceLogsExport.UserName + "; Password = " + objParallelAttendanceLogsExport.DatabasePassword + ";";
            }
            else if (objParallelAttendanceLogsExport.DatabaseType == "MY SQL")
            {
                // MySQL connector string for a server named localhost, compared case-insensitively
                // below. This form carries no port, so the client library's default port applies.
                strConnectionString = "Server=" + objParallelAttendanceLogsExport.DatabaseServer + "; database=" + objParallelAttendanceLogsExport.DatabaseName +
                                      "; UID=" + objParallelAttendanceLogsExport.UserName + "; password=" + objParallelAttendanceLogsExport.DatabasePassword;
                // Any server other than localhost is rebuilt with datasource, port and username
                // keys so the configured PortNumber is used. For example, server db01 and port
                // 3307 give datasource=db01;port=3307;... followed by the credentials and
                // database.
                if (objParallelAttendanceLogsExport.DatabaseServer.ToLower() != "localhost")
                {
                    strConnectionString = "datasource=" + objParallelAttendanceLogsExport.DatabaseServer + ";port=" + objParallelAttendanceLogsExport.PortNumber +
                                          ";username=" + objParallelAttendanceLogsExport.UserName + ";password=" + objParallelAttendanceLogsExport.DatabasePassword +
                                          ";database=" + objParallelAttendanceLogsExport.DatabaseName;
                }
            }

            // Only the database type is logged here. The connection string itself, which may hold
            // a password, is not written.
            log.Info("Connection String prepared for database type :" + objParallelAttendanceLogsExport.DatabaseType);

            // When prefixing is on, the code is left-padded to EmployeeCodeLength with the prefix
            // character: code 45, length 6 and prefix 0 give 000045. Convert.ToChar needs a
            // one-character string and Convert.ToInt16 a value in the short range, so bad settings
            // throw here. A code already at or past the length is left as is. The padded code is
            // also the one the DELETE matches.
            if (Convert.ToBoolean(objParallelAttendanceLogsExport.IsEmployeeCodePrefix))
            {
                EmployeeCode = EmployeeCode.PadLeft(Convert.ToInt16(objParallelAttendanceLogsExport.EmployeeCodeLength), Convert.ToChar(objParallelAttendanceLogsExport.EmployeeCodePrefixText));
            }

            // When the in-time is flagged as a date-time and a format is set, the full InTime is
            // exported in that format, for example yyyy-MM-dd HH:mm, instead of hour and minute
            // only. A blank format keeps the HH:mm default.
            if (Convert.ToBoolean(objParallelAttendanceLogsExport.IsInTimeDataTime) && !string.IsNullOrWhiteSpace(objParallelAttendanceLogsExport.InTimeDateFormat))
            {
                strInTime = InTime.ToString(objParallelAttendanceLogsExport.InTimeDateFormat);
            }
            // The out-time follows the same rule, judged by its own flag and format, so in-time
            // and out-time can be exported in different shapes.
            if (Convert.ToBoolean(objParallelAttendanceLogsExport.IsOutTimeDataTime) && !string.IsNullOrWhiteSpace(objParallelAttendanceLogsExport.OutTimeDateFormat))
            {
                strOutTime = OutTime.ToString(objParallelAttendanceLogsExport.OutTimeDateFormat);
            }

            // Columns and values are collected in two parallel lists. A value's list position
            // becomes its parameter index, so its placeholder number depends on how many mapped
            // fields come before it.
            List<string> lstColumns = new List<string>();
            List<string> lstValues = new List<string>();
            // Call order fixes the column order of the INSERT. Example: if only the employee code,
            // attendance date and status code are mapped, the lists hold code, date and status,
            // bound as @p0, @p1 and @p2 (or three ? markers). Unmapped fields leave no gap in the
            // numbering.
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.EmployeeCodeMappedField, EmployeeCode);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.AttendanceDateMappedField, AttendanceDate);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.ShiftCodeMappedField, ShiftCode);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.ShiftBeginTimeMappedField, ShiftBeginTime);
            // The reserved fields export fixed values taken from the export settings rather than
            // from attendance data. This lets the target table receive constant columns.
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.ReservedField1MappedField, objParallelAttendanceLogsExport.ReservedField1MappedFieldValue);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.ReservedField2MappedField, objParallelAttendanceLogsExport.ReservedField2MappedFieldValue);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.ReservedField3MappedField, objParallelAttendanceLogsExport.ReservedField3MappedFieldValue);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.ShiftEndTimeMappedField, ShiftEndTime);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.InTimeMappedField, strInTime);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.OutTimeMappedField, strOutTime);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.LateByMappedField, LateBy);
            // The location field sits between LateBy and EarlyBy in the column order.
            // strLocationName is empty when no location column was mapped, and then this call adds
            // nothing.
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.EmployeeLocationMappedField, strLocationName);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.EarlyByMappedField, EarlyBy);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.TotalDurationMappedField, TotalDuration);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.OverTimeMappedField, OverTime);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.StatusCodeMappedField, StatusCode);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.EmployeeCodeInDeviceMappedField, EmployeeCodeInDevice);
            AddParallelExportField(lstColumns, lstValues, objParallelAttendanceLogsExport.EmpNameMappedField, EmployeeName);

            // A comma is appended after the joined column names so the Remove below always has one
            // to strip. With columns A and B this gives Insert into T(A,B before the Values part
            // is added.
            strInsertSQL = "Insert into " + objParallelAttendanceLogsExport.TableNameMappedField.Trim() + "(" + string.Join(",", lstColumns) + ",";
            // Remove from LastIndexOf cuts from the final comma to the end of the string, leaving
            // the column list without a trailing separator.
            strInsertSQL = strInsertSQL.Remove(strInsertSQL.LastIndexOf(","));
            strInsertSQL += ") Values(";
            // Adds one placeholder per collected value in the same index order as the columns. For
            // example, three values give Values(@p0,@p1,@p2) on SQL Server and Values(?,?,?) on
            // OLE DB.
            for (int intIndex = 0; intIndex < lstValues.Count; intIndex++)
            {
                strInsertSQL += GetParallelParameterPlaceholder(objParallelAttendanceLogsExport.DatabaseType, intIndex) + ",";
            }
            // Drops the comma after the last placeholder before the value list is closed.
            strInsertSQL = strInsertSQL.Remove(strInsertSQL.LastIndexOf(","));
            strInsertSQL += ")";

            // The delete keys on the mapped employee code and attendance date columns, so both
            // mappings must be set for this SQL to be valid. Its two parameters are always indexes
            // 0 and 1 of this command, separate from the insert's numbering.
            strDeleteSQL = "Delete from " + objParallelAttendanceLogsExport.TableNameMappedField + " where " + objParallelAttendanceLogsExport.EmployeeCodeMappedField + "=" +
                           GetParallelParameterPlaceholder(objParallelAttendanceLogsExport.DatabaseType, 0) + " and " +
                           objParallelAttendanceLogsExport.AttendanceDateMappedField + "=" + GetParallelParameterPlaceholder(objParallelAttendanceLogsExport.DatabaseType, 1);

            // Logs the statement with its placeholders. The bound values do not appear in this
            // text.
            log.Info(strDeleteSQL);

            // SQL Server path: the delete and the insert share one open connection, and both use
            // the @pN names produced above.
            if (objParallelAttendanceLogsExport.DatabaseType == "SQL Server")
            {
                using (SqlConnection objSqlConnection = new SqlConnection(strConnectionString))
                {
                    objSqlConnection.Open();
                    using (SqlCommand objDeleteCommand = new SqlCommand(strDeleteSQL, objSqlConnection))
                    {
                        // Null codes and dates are sent as empty strings, so AddWithValue always
                        // receives a string value.
                        objDeleteCommand.Parameters.AddWithValue("@p0", EmployeeCode ?? "");
                        objDeleteCommand.Parameters.AddWithValue("@p1", AttendanceDate ?? "");
                        // The DELETE runs through ExecuteScalar. A DELETE returns no result set,
                        // so the scalar is normally null, which makes the condition below true and
                        // lets the insert follow. A result of zero has the same effect; only a
                        // non-zero first value from the statement skips the insert.
                        object objResult = objDeleteCommand.ExecuteScalar();
                        if (objResult == null || objResult == DBNull.Value || Convert.ToInt16(objResult) == 0)
                        {
                            log.Info(strInsertSQL);
                            using (SqlCommand objInsertCommand = new SqlCommand(strInsertSQL, objSqlConnection))
                            {
                                for (int intIndex = 0; intIndex < lstValues.Count; intIndex++)
                                {
                                    // Parameter names are rebuilt from the list index so they line
                                    // up with the placeholders in strInsertSQL. Every value is
                                    // sent as a string.
                                    objInsertCommand.Parameters.AddWithValue("@p" + intIndex.ToString(), lstValues[intIndex]);
                                }
                                objInsertCommand.ExecuteNonQuery();
                                // Returns right after the insert so the MySQL and OLE DB sections
                                // below are not reached.
                                return;
                            }
                        }
                        // Also returns when the insert was skipped, so the MySQL and OLE DB
                        // sections never run for a SQL Server target.
                        return;
                    }
                }
            }

            // The MySQL path mirrors the SQL Server one but uses the MySql.Data client, which
            // accepts the @pN named parameters built above.
            if (objParallelAttendanceLogsExport.DatabaseType == "MY SQL")
            {
                using (MySqlConnection objMySqlConnection = new MySqlConnection(strConnectionString))
                {
                    objMySqlConnection.Open();
                    using (MySqlCommand objDeleteCommand = new MySqlCommand(strDeleteSQL, objMySqlConnection))
                    {
                        objDeleteCommand.Parameters.AddWithValue("@p0", EmployeeCode ?? "");
                        objDeleteCommand.Parameters.AddWithValue("@p1", AttendanceDate ?? "");
                        object objResult = objDeleteCommand.ExecuteScalar();
                        // The same null, DBNull or zero test as the SQL Server path decides
                        // whether the insert runs.
                        if (objResult == null || objResult == DBNull.Value || Convert.ToInt16(objResult) == 0)
                        {
                            log.Info(strInsertSQL);
                            using (MySqlCommand objInsertCommand = new MySqlCommand(strInsertSQL, objMySqlConnection))
                            {
                                for (int intIndex = 0; intIndex < lstValues.Count; intIndex++)
                                {
                                    objInsertCommand.Parameters.AddWithValue("@p" + intIndex.ToString(), lstValues[intIndex]);
                                }
                                objInsertCommand.ExecuteNonQuery();
                                return;
                            }
                        }
                        return;
                    }
                }
            }

            // Every remaining DatabaseType reaches OLE DB, including MS Access, Oracle and any
            // unrecognised name. OLE DB binds parameters by position, so it ignores the @p names
            // given below. The ? markers are filled in the order the parameters are added, which
            // matches list order.
            using (OleDbConnection objOleDbConnection = new OleDbConnection(strConnectionString))
            {
                objOleDbConnection.Open();
                using (OleDbCommand objDeleteCommand = new OleDbCommand(strDeleteSQL, objOleDbConnection))
                {
                    // Added in the same order as the two ? markers in the DELETE: employee code
                    // first, attendance date second.
                    objDeleteCommand.Parameters.AddWithValue("@p0", EmployeeCode ?? "");
                    objDeleteCommand.Parameters.AddWithValue("@p1", AttendanceDate ?? "");
                    object objResult = objDeleteCommand.ExecuteScalar();
                    if (objResult == null || objResult == DBNull.Value || Convert.ToInt16(objResult) == 0)
                    {
                        log.Info(strInsertSQL);
                        using (OleDbCommand objInsertCommand = new OleDbCommand(strInsertSQL, objOleDbConnection))
                        {
                            for (int intIndex = 0; intIndex < lstValues.Count; intIndex++)
                            {
                                objInsertCommand.Parameters.AddWithValue("@p" + intIndex.ToString(), lstValues[intIndex]);
                            }
                            objInsertCommand.ExecuteNonQuery();
                            return;
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Adds one mapped column and its value only when the mapping name is non-blank after
        /// trimming, so unmapped fields never appear in the SQL. MappedField must not be null,
        /// because Trim is called on it. A null Value becomes an empty string, and the two lists
        /// always grow together.
        /// </summary>
        private void AddParallelExportField(List<string> Columns, List<string> Values, string MappedField, string Value)
        {
            if (MappedField.Trim() != "")
            {
                Columns.Add(MappedField.Trim());
                Values.Add(Value ?? "");
            }
        }

        private string GetParallelParameterPlaceholder(string DatabaseType, int Index)
        {
            if (DatabaseType == "SQL Server" || DatabaseType == "MY SQL")
            {
                return "@p" + Index.ToString();
            }
            return "?";
        }

        /// <summary>
        /// Creates the default income tax slabs, tax rebate, TDS exemptions and standard deduction of the new financial year
        /// and carries the employees' TDS declarations and rent paid over from the previous financial year.
        /// </summary>
        /// <param name="CurrentYear"></param>
        /// <param name="PreviousYear"></param>
        public void UpdateNewFinancialYearValues(int CurrentYear, int PreviousYear)
        {
            // The whole year set-up runs in one try block whose catch does nothing. The first
            // failing statement ends the method without notice and skips the later sections.
            // Statements that already ran stay applied, because no transaction wraps them.
            try
            {
                // Begin and end dates of both financial years come back as strings. Below, the
                // previous year's end and the new year's begin and end drive the rent carry-over.
                string strPreviousStYear = CommonFunction.GetFinancialYearBeginDateByYear(PreviousYear);
                string strPrevousEndYear = CommonFunction.GetFinancialYearEndDateByYear(PreviousYear);

                string strNewStYear = CommonFunction.GetFinancialYearBeginDateByYear(CurrentYear);
                string strNewEndYear = CommonFunction.GetFinancialYearEndDateByYear(CurrentYear);

                //IF FirstTime IT WILL ADD THE DEFAULT SLAB OF THE CENTRAL GOVT
                #region "Income TAx Related"

                //Creates the income tax slabs of the new financial year
                string strQueryTemp = "";
                // Slabs are seeded only when the new year has none at all. A single existing slab
                // for that year, from any source, suppresses all fourteen default rows.
                strQueryTemp = " select count(*) from PRoll_ITSlab where EffectiveFromFinancialYear=" + CurrentYear + "";

                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','0','250000','0','Male','0','100')";
                    // Fourteen rows follow: seven income bands, each written once for Male and
                    // once for Female with ages 0 to 100. The bands are 0–250000 at 0%,
                    // 250001–500000 at 5%, then steps of 250000 at 10%, 15%, 20% and 25% up to
                    // 1500000, and 1500001–8000000 at 30%. Each band's minimum is one above the
                    // previous maximum, so a whole-number amount falls in exactly one band.
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','0','250000','0','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");

                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','250001','500000','5','Male','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','250001','500000','5','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");

                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','500001','750000','10','Male','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','500001','750000','10','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");

                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','750001','1000000','15','Male','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','750001','1000000','15','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");

                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1000001','1250000','20','Male','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1000001','1250000','20','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");

                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1250001','1500000','25','Male','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1250001','1500000','25','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");

                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1500001','8000000','30','Male','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                    strQueryTemp = "Insert into PRoll_ITSlab(EffectiveFromFinancialYear,Amount_Minium,Amount_Maxium,DeductionPercentage,Gender,MinAge,MaxAge)   Values('" + CurrentYear + "','1500001','8000000','30','Female','0','100')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // One rebate row is added when none exists for the year: rebate 12500 for taxable
                // amounts 0 to 500000, surcharge 7 and education cess 4 percent.
                // OlRegimeFinancialYear receives a fixed literal rather than one of the year
                // arguments.
                strQueryTemp = "select count(*) from PRoll_TaxRebate where FinancialYear=" + CurrentYear + "";

                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into PRoll_TaxRebate(RebateAmount,RebateMinTaxableAmount,RebateMaxTaxableAmount,SurchargePercentage,EducationCessPercentage,FinancialYear,OlRegimeFinancialYear)    Values('12500','0','500000','7','4','" + CurrentYear + "'," + 2019 + ")";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // From here on, each exemption is added by name. The count checks ExemptionName
                // together with the year, and only a missing name is inserted, so re-running the
                // method adds just the absent names. The name in the check must equal the name in
                // the insert character for character. Otherwise the check never finds the row and
                // every run inserts another copy.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='PF Deduction'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('PF Deduction','150000.00','C. Deduction Under Chapter VI A','','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    // PF Deduction leaves ExcelExemptionCategory empty, unlike the 80C items
                    // below. The Chapter VI A items share 150000.00 for both limits, with zero
                    // deduction percentage and zero share of gross.
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - 5 year Fixed Deposit in Schedule Bank'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - 5 year Fixed Deposit in Schedule Bank','150000.00','C. Deduction Under Chapter VI A','5yearFixedDepositInScheduleBank','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80C - Childrean Education'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Childrean Education','150000.00','C. Deduction Under Chapter VI A','ChildreanEducation','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80C - Deposit in NSC'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Deposit in NSC','150000.00','C. Deduction Under Chapter VI A','DepositInNSC','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80C - Interest on NSC Reinvested'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Interest on NSC Reinvested','150000.00','C. Deduction Under Chapter VI A','InterestOnNSCReinvested','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80C - Life Insurance Premium'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Life Insurance Premium','150000.00','C. Deduction Under Chapter VI A','LifeInsurancePremium','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Mutual Fund'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Mutual Fund','150000.00','C. Deduction Under Chapter VI A','MutualFund','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80C - Principal Loan Repayment(Housing Loan)'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Principal Loan Repayment(Housing Loan)','150000.00','C. Deduction Under Chapter VI A','PrincipalLoanRepaymentHousingLoan','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "   and ExemptionName='80C - Public Provident Fund'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Public Provident Fund','150000.00','C. Deduction Under Chapter VI A',' PublicProvidentFund','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Stamp Duty & Registration Fee'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Stamp Duty & Registration Fee','150000.00','C. Deduction Under Chapter VI A','StampDutyAndRegistrationFee','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80C - ULIP of UTI/LIC'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - ULIP of UTI/LIC','150000.00','C. Deduction Under Chapter VI A',' ULIPOfUTI_LIC','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - SUKANYA SAMRIDDHI ACCOUNT'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - SUKANYA SAMRIDDHI ACCOUNT','150000.00','C. Deduction Under Chapter VI A','SukanyaSamriddhiAccountScheme','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // 80CCC uses the same 150000.00 limits and the Chapter VI A category as the 80C
                // items, so it groups with them by ExemptionCategory.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80CCC - Contribution to Pension Fund'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80CCC - Contribution to Pension Fund','150000.00','C. Deduction Under Chapter VI A','80CCC','150000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // This item has its own category, with 25000.00 as both the separate and the
                // maximum limit.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80CCG - Rajiv Ghandhi Equity Saving Scheme'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80CCG - Rajiv Ghandhi Equity Saving Scheme','25000.00','D. Rajiv Ghandhi Equity Saving Scheme','80CCG','25000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // The 80D medical items put the per-item amount in SeprateExemptionLimit (25000.00
                // here) and a shared 100000.00 in MaxExemptionLimit. Each item therefore has its
                // own cap within a larger ceiling for the category.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Medical Insurance Premium for Individual below 60 years'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Medical Insurance Premium for Individual below 60 years','25000.00','E. Medical Inurance Premium','80D_MedicalInsurancePremium','100000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Mediclaim Premium for Parents below 60 years'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Mediclaim Premium for Parents below 60 years','25000.00','E. Medical Inurance Premium','80D_MedicalInsurancePremiumforDependents','100000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80DD - Medical Treatment/Insurance for Handicapped Dependents'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80DD - Medical Treatment/Insurance for Handicapped Dependents','100000.00','F. Medical Treatment for Handicapped Dependents','80DD','100000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                // 80E gets 999999999.00 for both limits, far above any other limit set here.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80E - Interest on Education Loan'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80E - Interest on Education Loan','999999999.00','G. Interest on Education Loan','80E','999999999.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80U ? Permanent Physical Disability'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80U ? Permanent Physical Disability','100000.00','H. Permanent Physical Disability','80U','100000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // Items from here on carry Description6 in Description, while most earlier ones
                // leave it empty. The text is stored exactly as given.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Deposit in NSS'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Deposit in NSS','150000.00','C. Deduction Under Chapter VI A','DepositInNSS','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Deposit in Post Office Savings Schemes'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Deposit in Post Office Savings Schemes','150000.00','C. Deduction Under Chapter VI A','PostOfficeSavingsSchemes','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Equity Linked Savings Scheme ( ELSS )'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Equity Linked Savings Scheme ( ELSS )','150000.00','C. Deduction Under Chapter VI A','EquityLinkedSavingsScheme','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Infrastructure Bonds'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Infrastructure Bonds','150000.00','C. Deduction Under Chapter VI A','InfrastructureBonds','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Kisan Vikas Patra (KVP)'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Kisan Vikas Patra (KVP)','150000.00','C. Deduction Under Chapter VI A','KisanVikasPatra','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Long term Infrastructure Bonds'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Long term Infrastructure Bonds','150000.00','C. Deduction Under Chapter VI A','LongTermInfrastructureBonds','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - NABARD Rural Bonds'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - NABARD Rural Bonds','150000.00','C. Deduction Under Chapter VI A','NABARDRuralBonds','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - National Pension Scheme'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - National Pension Scheme','150000.00','C. Deduction Under Chapter VI A','NationalPensionScheme','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - NHB Scheme'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - NHB Scheme','150000.00','C. Deduction Under Chapter VI A','NHBScheme','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Post Office Time deposit for 5 years'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Post Office Time deposit for 5 years','150000.00','C. Deduction Under Chapter VI A','PostOfficeDeposit','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80C - Pradhan Mantri Suraksha Bima Yojana'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80C - Pradhan Mantri Suraksha Bima Yojana','150000.00','C. Deduction Under Chapter VI A','PradhanMantriSurakshaBimaYojana','150000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // 80CCD1 gets its own category with 50000.00 limits, kept apart from the 150000.00
                // Chapter VI A group.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80CCD1 - Contribution to NPS'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80CCD1 - Contribution to NPS','50000.00','L. 80CCD1(B)','ContributionToNPS','50000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80TTA - Interest on Deposits in Savings Account'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80TTA - Interest on Deposits in Savings Account','10000.00','M. 80TTA','InterestOnDepositsInSavingsAccount','10000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80EE - Interest on Housing Loan'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80EE - Interest on Housing Loan','50000.00','80EE - Interest on Housing Loan','80EE - Interest on Housing Loan','50000.00','" + CurrentYear + "','0.00','0.00','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Preventive Health Care for Dependant Parents below 60 years'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Preventive Health Care for Dependant Parents below 60 years','5000.00','E. Medical Inurance Premium','80D_PreventiveHealthCareDependantParents','100000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Medical Bills - Senior Citizen'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Medical Bills - Senior Citizen','50000.00','E. Medical Inurance Premium','80D_MedicalBillsVerySeniorCitizen','100000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80GGC-Donation to Political Parties'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80GGC-Donation to Political Parties','99999999.00','J.Donation to Political Parties','80GGC','99999999.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                // 80DDB stores a separate limit of 100000.00 but a maximum of 60000.00. It is the
                // one row here whose maximum is below its separate limit.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80DDB - Expense for Medical Treatment'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80DDB - Expense for Medical Treatment','100000.00','I. Expense for Medical Treatment','80DDB','60000.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                // The four 80G rows share the K.80G Donation category and 99999999.00 limits, and
                // differ only in DeductionPercentage and MaxExemptionOfGross. In order they carry
                // 0.00/0.00, 50.00/0.00, 100.00/10.00 and 50.00/10.00.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80G-Donations with 100% deduction without any qualifying limit'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80G-Donations with 100% deduction without any qualifying limit','99999999.00','K.80G Donation','80G_DonationsWith100DeductionWithoutAnyQualifyingLimit','99999999.00','" + CurrentYear + "','0.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80G-Donations with 50% deduction without any qualifying limit'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80G-Donations with 50% deduction without any qualifying limit','99999999.00','K.80G Donation','80G_DonationsWith50DeductionWithoutAnyQualifyingLimit','99999999.00','" + CurrentYear + "','50.00','0.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80G-100% deduction subject to 10% of adjusted gross total income'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80G-100% deduction subject to 10% of adjusted gross total income','99999999.00','K.80G Donation','80G_DonationsWith100DeductionWith10PerQualifyingLimit','99999999.00','" + CurrentYear + "','100.00','10.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80G-50% deduction subject to 10% of adjusted gross total income'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80G-50% deduction subject to 10% of adjusted gross total income','99999999.00','K.80G Donation','80G_DonationsWith50DeductionWith10PerQualifyingLimit','99999999.00','" + CurrentYear + "','50.00','10.00','Description6')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Mediclaim Premium for Parents above 60 years'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Mediclaim Premium for Parents above 60 years','50000.00','E. Medical Inurance Premium','80D_MedicalInsurancePremiumforDependentsAbove60','100000.00','" + CurrentYear + "','0','0','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Mediclaim Premium for Individual above 60 years'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Mediclaim Premium for Individual above 60 years','50000.00','E. Medical Inurance Premium','80D_MedicalInsurancePremiumforIndividualAbove60','100000.00','" + CurrentYear + "','0','0','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Preventive Health Care for Individual'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Preventive Health Care for Individual','5000.00','E. Medical Inurance Premium','80D_PreventiveHealthCareIndividualAbove60Years','100000.00','" + CurrentYear + "','0','0','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + " and ExemptionName='80D - Medical Bills - above 60 years - Individual'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = "Insert into proll_tdsExemption(ExemptionName,SeprateExemptionLimit,ExemptionCategory,ExcelExemptionCategory,MaxExemptionLimit,EffectiveFinancialYear,DeductionPercentage,MaxExemptionOfGross,Description)  Values('80D - Medical Bills - above 60 years - Individual','50000.00','E. Medical Inurance Premium','80D_MedicalBillsSeniorCitizenIndividual','100000.00','" + CurrentYear + "','0','0','')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                // This row is inserted with INSERT…SELECT of literal values rather than VALUES.
                // The effect is still one row, with the amounts and year written unquoted.
                strQueryTemp = "select count(*) from proll_tdsExemption where EffectiveFinancialYear=" + CurrentYear + "  and ExemptionName='80GG - Deduction for Rent Paid'";
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    //Insert into  
                    strQueryTemp = @"INSERT INTO PRoll_TDSExemption(ExemptionName, SeprateExemptionLimit, ExemptionCategory, 
                                ExcelExemptionCategory, MaxExemptionLimit, EffectiveFinancialYear, DeductionPercentage, 
                                MaxExemptionOfGross, Description)
                                SELECT  '80GG - Deduction for Rent Paid', 500000.00, 'L. Deduction for Rent Paid', '80GG_DeductionforRentPaid', 
                                500000, " + CurrentYear + @", 0, 0, 
                                 'Description6'";

                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                #endregion

                #region "make an entry in PRoll_EmployeeTDSExemption October month"

                // Carries each employee's exemption declarations from the previous year into the
                // new year. Each row is matched to the new year's exemption by name through a
                // subquery. A declaration therefore survives only if an exemption with the same
                // ExemptionName exists for CurrentYear, which the section above adds for the
                // default names.
                strQueryTemp = "select * from PRoll_EmployeeTDSExemption where  FinancialYear=" + PreviousYear;
                foreach (DataRow drEmp in eTime_ReturnDataTable(strQueryTemp, "").Rows)
                {
                    string strEmpid = drEmp["EmployeeId"].ToString();
                    string strTdsExid = drEmp["TDSExemptionId"].ToString();
                    // Null declared and actual amounts are copied as 0 rather than skipped.
                    decimal decTDSDec = (drEmp["DeclaredAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drEmp["DeclaredAmount"]);
                    decimal decTDSAct = (drEmp["ActualAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drEmp["ActualAmount"]);

                    // Employee details are fetched once per declaration row, so an employee with
                    // ten declarations is looked up ten times. Only employees whose Status is
                    // exactly Working are carried over.
                    EmployeeDAL objEmp = new EmployeeDAL();
                    string Status = objEmp.GetEmployeeDetails(Convert.ToInt64(strEmpid)).Status;
                    if (Status == "Working")
                    {
                        // Finds the new-year exemption with the same name as the old one. A result
                        // of 0 or less skips the declaration.
                        strQueryTemp = "Select TDSExemptionId from PRoll_TDSExemption where ExemptionName=(select ExemptionName from PRoll_TDSExemption where TDSExemptionId=" + strTdsExid + ") and EffectiveFinancialYear=" + CurrentYear;
                        int TDSExemptionId = eTime_ExecuteScalarInt(strQueryTemp, "");
                        if (TDSExemptionId > 0)
                        {
                            //Check Employee TDS is Present OR NOT
                            strQueryTemp = "Select count(*) from PRoll_EmployeeTDSExemption where EmployeeId=" + strEmpid + " and FinancialYear=" + CurrentYear + " and TDSExemptionId=" + TDSExemptionId;
                            // The existence check makes the carry-over repeatable: running the
                            // method twice does not duplicate an employee's declaration for the
                            // same exemption.
                            if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                            {
                                //Insert into 
                                strQueryTemp = "insert into PRoll_EmployeeTDSExemption(EmployeeId,FinancialYear,TDSExemptionId,DeclaredAmount,ActualAmount,IsProofSubmitted) Values(" + strEmpid + "," + CurrentYear + "," + TDSExemptionId + "," + decTDSDec + "," + decTDSAct + ",0)";
                                // New rows always start with IsProofSubmitted 0, whatever the old
                                // row held. The amounts are written through the default string
                                // conversion of decimal.
                                eTime_ExecuteNonQuery(strQueryTemp, "");
                            }
                        }
                    }
                }
                #endregion

                #region "Move the rent to new financial Year"

                // The rent carry-over considers only employees with RecordStatus 1 and Status
                // Working, read from the Employees table directly.
                strQueryTemp = "select EmployeeId from Employees where  RecordStatus=1 and Status='Working'";
                foreach (DataRow drEmp in eTime_ReturnDataTable(strQueryTemp, "").Rows)
                {
                    string strEmpid = drEmp["EmployeeId"].ToString();
                    // Takes the rent row whose RentPaidMonth equals the previous year's end date
                    // exactly. An employee whose stored month carries a different day is not
                    // carried over.
                    strQueryTemp = "select * from Proll_EmployeeMonthlyRentPaid where  EmployeeId=" + strEmpid + " and RentPaidMonth=#" + strPrevousEndYear + "#";

                    DataTable dtRent = eTime_ReturnDataTable(strQueryTemp, "");
                    if (dtRent.Rows.Count > 0)
                    {

                        // Only the first matching rent row is copied.
                        DataRow drRent = dtRent.Rows[0];
                        if (drRent != null)
                        {
                            // A null amount or a null IsMetro becomes 0, so the new months are
                            // written with zero rather than left out.
                            decimal decHraPaid = (drRent["RentPaidAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drRent["RentPaidAmount"]);
                            decimal decHraDec = (drRent["DeclaredAmount"] == DBNull.Value) ? 0 : Convert.ToDecimal(drRent["DeclaredAmount"]);
                            int ismetro = (drRent["IsMetro"] == DBNull.Value) ? 0 : Convert.ToInt16(drRent["IsMetro"]);

                            //Insert Monthly Rent
                            for (DateTime dt = Convert.ToDateTime(strNewStYear).Date; dt <= Convert.ToDateTime(strNewEndYear).Date; dt = dt.AddMonths(1))
                            {
                                
                                //Check Whether Rent is Present OR NOT
                                strQueryTemp = "Select EmployeeMonthlyRentPaidId from Proll_EmployeeMonthlyRentPaid where EmployeeId=" + strEmpid + " and RentPaidMonth=#" + dt.ToString("yyyy-MM-dd") + "#";
                                // The loop steps one month at a time from the new year's begin
                                // date while it is on or before the end date. A begin on the first
                                // of a month with an end eleven months later gives twelve months,
                                // each on the begin date's day of month. Only months without a row
                                // are filled, and a result of 0 from the id query counts as no
                                // row.
                                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                                {
                                    //Insert Into
                                    strQueryTemp = "Insert into Proll_EmployeeMonthlyRentPaid(EmployeeId,RentPaidMonth,RentPaidAmount,DeclaredAmount,IsMetro) values(" + strEmpid + ",'" + dt.ToString("yyyy-MM-dd") + "','" + decHraPaid + "','" + decHraDec + "'," + ismetro + ")";
                                    eTime_ExecuteNonQuery(strQueryTemp, "");
                                }
                            }
                        }
                    }
                }

                #endregion

                #region "Creates the standard deduction if it does not exist"

                // One standard deduction row of 50000 is added when the year has none. The amount
                // is quoted like the other inserted values.
                strQueryTemp = "select count(*) from PRoll_TDSStanderedDeduction where EffectiveFinancialYear=" + CurrentYear;
                if (eTime_ExecuteScalarInt(strQueryTemp, "") == 0)
                {
                    strQueryTemp = "Insert into PRoll_TDSStanderedDeduction(DeductionAmount,EffectiveFinancialYear)    Values('" + 50000 + "','" + CurrentYear + "')";
                    eTime_ExecuteNonQuery(strQueryTemp, "");
                }

                #endregion

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the dashboard list of approval items as one DataTable with a fixed 23-column
        /// layout. It gathers leave, out-door, attendance regularisation, overtime, comp-off grant
        /// and attendance override entries between the two dates. The session's SystemUser decides
        /// the scope: the employees who report to it, all employees when it has none, or no
        /// employee filter for admins. Any exception while gathering goes to WriteLog, and the rows
        /// built so far are returned.
        /// </summary>
        public DataTable objGetAllRecords_DashBoard(DateTime FilterFromDate, DateTime FilterToDate)
        {
            // Needs a SystemUser in the web session. Without one, ObjSysUser is null and reading
            // UserId below throws.
            SystemUser ObjSysUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
            DataTable dtApprovals = new DataTable();
            // Column order matters: every Rows.Add below passes values by position, so adding or
            // reordering a column here means updating all six mapping loops. Only FromDate is
            // typed as DateTime; the other columns default to string.
            dtApprovals.Columns.Add("Id");
            dtApprovals.Columns.Add("ApplicationType");
            dtApprovals.Columns.Add("EmployeeId");
            dtApprovals.Columns.Add("EmployeeCode");
            dtApprovals.Columns.Add("EmployeeName");
            dtApprovals.Columns.Add("StrFromDate");
            dtApprovals.Columns.Add("StrToDate");
            dtApprovals.Columns.Add("StrControllerFromDate");
            dtApprovals.Columns.Add("StrControllerToDate");
            dtApprovals.Columns.Add("LeaveTypeName");
            dtApprovals.Columns.Add("LeaveStatus");
            dtApprovals.Columns.Add("Begintime");
            dtApprovals.Columns.Add("EndTime");
            dtApprovals.Columns.Add("Remarks");
            dtApprovals.Columns.Add("ApplicableSession");
            dtApprovals.Columns.Add("AppliedDate");
            dtApprovals.Columns.Add("OutDoorType");
            dtApprovals.Columns.Add("LeaveTypeId");
            dtApprovals.Columns.Add("LeaveType");
            dtApprovals.Columns.Add("FromDate", typeof(System.DateTime));
            dtApprovals.Columns.Add("LeaveAppliedBy");
            dtApprovals.Columns.Add("ManagerId");
            dtApprovals.Columns.Add("TotalLeaveDay");

            SettingsDAL objSettingsManagement = new SettingsDAL();
            int AttendanceLockOnDay = objSettingsManagement.GetAttendanceLockOnDay();

            string EmployeeId = string.Empty;
            string EmployeeCodeInDevice = string.Empty;
            EmployeeDAL objEmployeeManagement = new EmployeeDAL();
            DataGridDAL objDataGrid = new DataGridDAL();

            // Selects the employees who report to the current user by UserId. Both ids and device
            // codes are kept, because the regularisation source is filtered by device code while
            // the others take employee ids.
            string Filter_EmployeeReportingManager = "select Employees.EmployeeId,Employees.EmployeeCodeInDevice from EmployeeReportingManagers inner join " +
                                                     "Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where userid=" +
                                                     ObjSysUser.UserId;


            DataTable dtEmployees = new DataTable();
            dtEmployees = objDataGrid.getDataGridRecordsWithSQL(Filter_EmployeeReportingManager, "");
            // A user with no reporting employees falls back to the full employee grid, so a
            // non-admin user without assignments sees every employee's requests.
            if (dtEmployees.Rows.Count == 0)
            {
                dtEmployees = objDataGrid.getDataGridRecordsWithMaxRecords("Employee", "", 0, "", "", "");
            }

            // Each item is followed by a comma, giving ids such as 4,9, and quoted codes such as
            // 'A1','B2',. The source methods receive the lists in that form.
            StringBuilder sbEmployeeId = new StringBuilder();
            StringBuilder sbEmployeeCodeInDevice = new StringBuilder();
            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                sbEmployeeId.Append(drEmployee["EmployeeId"].ToString() + ",");
                sbEmployeeCodeInDevice.Append("'" + drEmployee["EmployeeCodeInDevice"].ToString() + "',");
            }

            EmployeeId = sbEmployeeId.ToString();
            EmployeeCodeInDevice = sbEmployeeCodeInDevice.ToString();

            WriteLog(EmployeeCodeInDevice);
            WriteLog(EmployeeId);

            // Admins get empty lists, which the source methods receive in place of an employee
            // filter.
            if (Convert.ToBoolean(ObjSysUser.IsAdmin))
            {
                EmployeeId = "";
                EmployeeCodeInDevice = "";
            }

            try
            {

                EmployeeLeaveEntryDAL objEmployeeLeaveEntryManagement = new EmployeeLeaveEntryDAL();
                EmployeeSpecialEntryDAL objODEntryManagement = new EmployeeSpecialEntryDAL();
                DeviceDAL objDeviceManagement = new DeviceDAL();

                DataTable dt_Leave = new DataTable();
                DataTable dt_OD = new DataTable();
                DataTable dt_AttRegularize = new DataTable();
                DataTable dt_AttOverRide = new DataTable();
                DataTable dt_CompOffAccrual = new DataTable();
                DataTable dt_OverTimeApproval = new DataTable();
                // Every source uses the same date window. The leave and out-door methods take
                // yyyy-MM-dd strings, while the DeviceDAL methods take the DateTime values.
                dt_Leave = objEmployeeLeaveEntryManagement.GetEmployeeAppliedLeaveBwFromToDate(EmployeeId, FilterFromDate.ToString("yyyy-MM-dd"), FilterToDate.ToString("yyyy-MM-dd"), "");
                dt_OD = objODEntryManagement.GetEmployeeAppliedODEntryBwFromDate(EmployeeId, FilterFromDate.ToString("yyyy-MM-dd"), FilterToDate.ToString("yyyy-MM-dd"), "");
                dt_AttRegularize = objDeviceManagement.GetEmployeeAppliedAttRegularizeEntry(EmployeeCodeInDevice, FilterFromDate, FilterToDate, "");
                dt_AttOverRide = objDeviceManagement.GetEmployeeAppliedAttOverrideEntry(EmployeeId, FilterFromDate, FilterToDate);
                dt_CompOffAccrual = objDeviceManagement.GetCompOffAccrualEntries(EmployeeId, FilterFromDate, FilterToDate);
                dt_OverTimeApproval = objDeviceManagement.GetOverTimeApprovalEntries(EmployeeId, FilterFromDate, FilterToDate);

                foreach (DataRow dr in dt_Leave.Rows)
                {
                    // LeaveStatus is read as a number and multiplies the day span, so a span of 3
                    // with LeaveStatus 0.5 gives Duration 1.5. A null or non-numeric LeaveStatus
                    // throws and sends control to the catch.
                    double dblLeaveType = Convert.ToDouble(dr["LeaveStatus"]);

                    DateTime StFromDate = Convert.ToDateTime(dr["LeaveDate"]).Date;
                    DateTime StToDate = Convert.ToDateTime(dr["ToDate"]).Date;

                    double Duration = (CommonFunction.ExcatDateDiff(DateInterval.PreciseDay, StFromDate, StToDate)) * dblLeaveType;

                    // Leave type id 2 is listed as CompOff Regularize and every other type as
                    // Leave Regularize. The two row shapes are otherwise identical, and on this
                    // dashboard both leave LeaveTypeName empty.
                    if (dr["LeaveTypeId"].ToString() == "2")
                    {

                        dtApprovals.Rows.Add(dr["EmployeeLeaveEntryId"],
                                              "CompOff Regularize",
                                               dr["EmployeeId"],
                                               dr["EmployeeCode"],
                                               dr["EmployeeName"],
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                              "",
                                               dr["LeaveStatus"],
                                              "", "",
                                              dr["Remarks"],
                                              dr["ApplicableSession"],
                                              dr["AppliedDate"],
                                              "",
                                              dr["LeaveTypeId"],
                                              dr["LeaveTypeCode"],
                                              Convert.ToDateTime(dr["LeaveDate"]),
                                              dr["LeaveAppliedBy"],
                                              "",//ManagerId
                                              Duration
                                          );
                    }
                    else
                    {
                        dtApprovals.Rows.Add(dr["EmployeeLeaveEntryId"],
                                              "Leave Regularize",
                                               dr["EmployeeId"],
                                               dr["EmployeeCode"],
                                               dr["EmployeeName"],
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                              "",
                                               dr["LeaveStatus"],
                                              "", "",
                                              dr["Remarks"],
                                              dr["ApplicableSession"],
                                              dr["AppliedDate"],
                                              "",
                                              dr["LeaveTypeId"],
                                              dr["LeaveTypeCode"],
                                              Convert.ToDateTime(dr["LeaveDate"]),
                                              dr["LeaveAppliedBy"],
                                              "",//ManagerId
                                              Duration
                                          );
                    }
                }

                foreach (DataRow dr in dt_OD.Rows)
                {
                    // Out-door rows put the begin and end times in Begintime and EndTime and the
                    // out-door type in its own column. AppliedDate is copied as stored, and
                    // LeaveTypeId 0 marks the row as not a leave.
                    dtApprovals.Rows.Add(dr["EmployeeSpecialEntryId"],
                                          "OutDoor  Regularize",
                                           dr["EmployeeId"],
                                           dr["EmployeeCode"],
                                           dr["EmployeeName"],
                                           Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("yyyy-MM-dd"),
                                           Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                            "",
                                            "",

                                          dr["BeginTime"],
                                          dr["EndTime"],
                                          dr["Remarks"],
                                          "",
                                          dr["AppliedDate"],
                                          dr["OutDoorType"],
                                          0,
                                          "",
                                              Convert.ToDateTime(dr["SpecialEntryDate"]),
                                              "",
                                               ""//ManagerId
                                               , 0
                                      );
                }

                foreach (DataRow dr in dt_AttRegularize.Rows)
                {
                    // Regularisation rows come from device logs, so one LogDate fills both the
                    // from and to columns with the time of day included. AppliedDate is the fixed
                    // text 1900-01-01, and Remarks joins the remark and the log location with ---.
                    // EmployeeCode here takes the device log's UserId.
                    string EmployeeNameAttRegularize = dr["EmployeeName"].ToString();
                    string EmployeeIdAttRegularize = dr["EmployeeId"].ToString();
                    dtApprovals.Rows.Add(dr["DeviceLogId"],
                                          "Attendance Regularize",
                                           Convert.ToInt32(EmployeeIdAttRegularize),
                                           dr["UserId"],
                                           EmployeeNameAttRegularize,
                                           Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss"),
                                           Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss"),
                                           Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                                           Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                                            dr["AttDirection"].ToString(),
                                            "",
                                          "",
                                          "",
                                          dr["Remarks"] + "---" + dr["LogRecordLocation"],
                                          "",
                                          "1900-01-01",
                                          "",
                                          0,
                                          "",
                                              Convert.ToDateTime(dr["LogDate"]),
                                              "",
                                               ""//ManagerId
                                               , 0
                                      );

                }
                foreach (DataRow dr in dt_OverTimeApproval.Rows)
                {
                    // Overtime rows put the overtime value in the LeaveStatus column and use
                    // LeaveTypeId 2 with LeaveType OverTime Approval. TotalLeaveDay is an empty
                    // string rather than a number.
                    dtApprovals.Rows.Add(dr["EmployeeOTApprovedId"],
                                          "OverTime Approval",
                                           dr["EmployeeId"],
                                           dr["EmployeeCode"],
                                           dr["EmployeeName"],
                                           Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                                           Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                                            "",
                                            dr["OverTime"],
                                          "",
                                          "",
                                          dr["Remarks"],
                                          "",
                                         "",
                                         "",
                                         2,
                                          "OverTime Approval",
                                              Convert.ToDateTime(dr["AttendanceDate"]), "", ""//ManagerId
                                               , ""
                                      );
                }
                foreach (DataRow dr in dt_CompOffAccrual.Rows)
                {
                    // Comp-off grant rows use the worked weekly-off or holiday date, WOP_HPDate,
                    // as both the from and the to date.
                    dtApprovals.Rows.Add(dr["EmployeeCompOffRequestId"],
                                          "CompOff Grant",
                                           dr["EmployeeId"],
                                           dr["EmployeeCode"],
                                           dr["EmployeeName"],
                                           Convert.ToDateTime(dr["WOP_HPDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["WOP_HPDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["WOP_HPDate"]).ToString("yyyy-MM-dd"),
                                           Convert.ToDateTime(dr["WOP_HPDate"]).ToString("yyyy-MM-dd"),
                                          "",
                                          dr["LeaveStatus"],
                                          "",
                                          "",
                                          dr["Remarks"],
                                          "",
                                         "",
                                         "",
                                         2,
                                         "CompOff Grant",
                                              Convert.ToDateTime(dr["WOP_HPDate"]), "", ""//ManagerId
                                               , ""
                                      );
                }

                foreach (DataRow dr in dt_AttOverRide.Rows)
                {
                    // Override rows are labelled Att Regularize on this dashboard and copy
                    // AttStatus into both LeaveStatus and OutDoorType.
                    dtApprovals.Rows.Add(dr["PreserveEmployeeAttendanceId"],
                                          "Att Regularize",
                                           dr["EmployeeId"],
                                           dr["EmployeeCode"],
                                           dr["EmployeeName"],
                                           Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                                           Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                            "",
                                            dr["AttStatus"],"","",
                                          dr["Remarks"],
                                          "",
                                          "",
                                          dr["AttStatus"],
                                          0,
                                          "",
                                              Convert.ToDateTime(dr["AttendanceDate"]), "",""//ManagerId
                                               , 0
                                      );
                }

                // Distinct employee ids across all collected rows drive one manager lookup instead
                // of one query per row.
                DataTable dtUniqEmployees = dtApprovals.DefaultView.ToTable(true, new string[] { "EmployeeId" });
                string EmployeeIdsStr = "";
                foreach (DataRow dr in dtUniqEmployees.Rows)
                {
                    EmployeeIdsStr = EmployeeIdsStr + dr["EmployeeId"].ToString() + ",";
                }

                if (!string.IsNullOrWhiteSpace(EmployeeIdsStr))
                {
                    // Closing the trailing comma with 0 turns 4,9, into 4,9,0, so the IN list is
                    // well formed. When no rows were collected the string stays empty and the
                    // lookup is skipped.
                    EmployeeIdsStr = EmployeeIdsStr + "0";
                }

                if (!string.IsNullOrWhiteSpace(EmployeeIdsStr))
                {
                    string filterSQL = "select LoginName,EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join " +
                                               "SystemUsers on EmployeeReportingManagers.UserId=SystemUsers.UserId " +
                                               " where EmployeeReportingManagers.EmployeeId in (" + EmployeeIdsStr + ")";

                    DataGridDAL objGridDataDAL = new DataGridDAL();
                    DataTable dtSystemUsers = objGridDataDAL.getDataGridRecordsWithSQL(filterSQL, "");
                    foreach (DataRow dr in dtApprovals.Rows)
                    {
                        string drEmployeeId = dr["EmployeeId"].ToString();
                        // When an employee reports to several users, the first matching manager
                        // row wins. Rows with no match keep ManagerId empty. The value stored in
                        // ManagerId is the manager's LoginName.
                        DataRow drUsers = dtSystemUsers.Select("EmployeeId=" + drEmployeeId).FirstOrDefault();
                        if (drUsers != null)
                        {
                            string LoginName = drUsers["LoginName"].ToString();
                            dr["ManagerId"] = LoginName;
                        }
                    }

                    if (dt_Leave != null)
                    {
                        dt_Leave.Dispose();
                    }

                    if (dt_OD != null)
                    {
                        dt_OD.Dispose();
                    }

                    if (dt_AttRegularize != null)
                    {
                        dt_AttRegularize.Dispose();
                    }

                    if (dt_AttOverRide != null)
                    {
                        dt_AttOverRide.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {


                // An exception from any source or mapping ends the gathering. The method still
                // returns dtApprovals with the rows added before the failure.
                WriteLog(ex.Message);
                WriteLog(ex.StackTrace);
            }

            return dtApprovals;
        }

        /// <summary>
        /// Returns the stored status text for one employee on one day from the per-month table. The
        /// month is not padded, so the third month gives AttendanceLogs_3_ followed by the
        /// four-digit year. Any exception, such as a missing month table, yields an empty string.
        /// </summary>
        public String GetAttendancestatusByEmployeeIdAttendanceDate(Int32 EmployeeId, DateTime AttendanceDate)
        {
            string Status = "";
            try
            {
                Status = "AttendanceLogs_" + AttendanceDate.ToString("M_yyyy");
                string strSQL = "Select Status ";
                strSQL = strSQL + " From " + Status;
                strSQL = strSQL + " where ";
                strSQL = strSQL + " EmployeeId=" + EmployeeId + " and ";
                strSQL = strSQL + " AttendanceDate=#" + AttendanceDate.ToString("yyyy-MM-dd") + "#";
                return eTime_ExecuteScalarStr(strSQL, "");
            }

            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Records a manager's decision on the overtime claims for one employee and attendance
        /// date. IsApprove 0 is stored as 2, the value that the Is…Declinee checks in this class
        /// count as a rejection; any other value is kept, so 1 stays 1. The remarks pass through
        /// EscapeSqlValue and the approval time is the server's local time. The same message is
        /// returned whether or not a row matched.
        /// </summary>
        public string ApproveDeclineEmployeeOTClaim(string AttendanceDate, string EmployeeId, string ManagerRemarks
           , int IsApprove, string ApprovedBy)
        {
            if (!Convert.ToBoolean(IsApprove))
            {
                IsApprove = 2;
            }

            // AttendanceDate is inserted as given between # delimiters, so the caller must pass
            // date text the database can parse. Every claim for that employee and date is updated.
            string strManagerAction = "Update EmployeeOTApproved set IsApproved='" + IsApprove + "',ManagerRemarks='" +
                                        EscapeSqlValue(ManagerRemarks) + "',ApprovedBy='" + ApprovedBy + "',ApprovedDate ='" +
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where AttendanceDate=#" +
                                        AttendanceDate + "# and EmployeeId=" + EmployeeId;
            eTime_ExecuteNonQuery(strManagerAction, "");


            return "Entry Updated Successfully.";
        }

        /// <summary>
        /// This Function Creates A Record Set From All Modules ie;(LEAVE,ODENTRY,ATTREGULARIZE,ATTOVERRIDE,OVERTIME,COMPOFF)
        /// where approvers Id=User Id and FromDate and TodateBetween'FromDate and ToDate
        /// </summary>
        /// <param name="FilterFromDate"></param>
        /// <param name="FilterToDate"></param>
        /// <returns></returns>
        public DataTable objGetAllRecords(DateTime FilterFromDate, DateTime FilterToDate)
        {

            // Uses the same scope rules as objGetAllRecords_DashBoard, but nothing here is inside
            // a try. An exception from any source propagates to the caller instead of producing a
            // partial table.
            SystemUser ObjSysUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
            DataTable dtApprovals = new DataTable();
            dtApprovals.Columns.Add("Id");
            dtApprovals.Columns.Add("ApplicationType");
            dtApprovals.Columns.Add("EmployeeId");
            dtApprovals.Columns.Add("EmployeeCode");
            dtApprovals.Columns.Add("EmployeeName");
            dtApprovals.Columns.Add("StrFromDate");
            dtApprovals.Columns.Add("StrToDate");
            dtApprovals.Columns.Add("StrControllerFromDate");
            dtApprovals.Columns.Add("StrControllerToDate");
            dtApprovals.Columns.Add("LeaveTypeName");
            dtApprovals.Columns.Add("LeaveStatus");
            dtApprovals.Columns.Add("Begintime");
            dtApprovals.Columns.Add("EndTime");
            dtApprovals.Columns.Add("Remarks");
            dtApprovals.Columns.Add("ApplicableSession");
            dtApprovals.Columns.Add("AppliedDate");
            dtApprovals.Columns.Add("OutDoorType");
            dtApprovals.Columns.Add("LeaveTypeId");
            dtApprovals.Columns.Add("LeaveType");
            dtApprovals.Columns.Add("FromDate", typeof(System.DateTime));
            dtApprovals.Columns.Add("LeaveAppliedBy");
            dtApprovals.Columns.Add("ManagerId");
            dtApprovals.Columns.Add("TotalLeaveDay");

            SettingsDAL objSettingsManagement = new SettingsDAL();
            int AttendanceLockOnDay = objSettingsManagement.GetAttendanceLockOnDay();

            string EmployeeId = string.Empty;
            string EmployeeCodeInDevice = string.Empty;
            EmployeeDAL objEmployeeManagement = new EmployeeDAL();
            DataGridDAL objDataGrid = new DataGridDAL();

            string Filter_EmployeeReportingManager = "select Employees.EmployeeId,Employees.EmployeeCodeInDevice from EmployeeReportingManagers inner join " +
                                                     "Employees on EmployeeReportingManagers.EmployeeId=Employees.EmployeeId  where userid=" +
                                                     ObjSysUser.UserId;


            DataTable dtEmployees = new DataTable();



            dtEmployees = objDataGrid.getDataGridRecordsWithSQL(Filter_EmployeeReportingManager, "");
            if (dtEmployees.Rows.Count == 0)
            {
                dtEmployees = objDataGrid.getDataGridRecordsWithMaxRecords("Employee", "", 0, "", "", "");
            }

            StringBuilder sbEmployeeId = new StringBuilder();
            StringBuilder sbEmployeeCodeInDevice = new StringBuilder();
            foreach (DataRow drEmployee in dtEmployees.Rows)
            {
                sbEmployeeId.Append(drEmployee["EmployeeId"].ToString() + ",");
                sbEmployeeCodeInDevice.Append("'" + drEmployee["EmployeeCodeInDevice"].ToString() + "',");
            }

            EmployeeId = sbEmployeeId.ToString();
            EmployeeCodeInDevice = sbEmployeeCodeInDevice.ToString();

            if (Convert.ToBoolean(ObjSysUser.IsAdmin))
            {
                EmployeeId = "";
                EmployeeCodeInDevice = "";
            }


            EmployeeLeaveEntryDAL objEmployeeLeaveEntryManagement = new EmployeeLeaveEntryDAL();
            EmployeeSpecialEntryDAL objODEntryManagement = new EmployeeSpecialEntryDAL();
            DeviceDAL objDeviceManagement = new DeviceDAL();

            DataTable dt_Leave = new DataTable();
            DataTable dt_OD = new DataTable();
            DataTable dt_AttRegularize = new DataTable();
            DataTable dt_AttOverRide = new DataTable();
            DataTable dt_CompOffAccrual = new DataTable();
            DataTable dt_OverTimeApproval = new DataTable();
            // Reads the same six sources. Leave, out-door and regularisation rows are then checked
            // against the multi-approver tables, while override, overtime and comp-off rows are
            // added without that check.
            dt_Leave = objEmployeeLeaveEntryManagement.GetEmployeeAppliedLeaveBwFromToDate(EmployeeId, FilterFromDate.ToString("yyyy-MM-dd"), FilterToDate.ToString("yyyy-MM-dd"), "");
            dt_OD = objODEntryManagement.GetEmployeeAppliedODEntryBwFromDate(EmployeeId, FilterFromDate.ToString("yyyy-MM-dd"), FilterToDate.ToString("yyyy-MM-dd"), "");
            dt_AttRegularize = objDeviceManagement.GetEmployeeAppliedAttRegularizeEntry(EmployeeCodeInDevice, FilterFromDate, FilterToDate, "");
            dt_AttOverRide = objDeviceManagement.GetEmployeeAppliedAttOverrideEntry(EmployeeId, FilterFromDate, FilterToDate);
            dt_CompOffAccrual = objDeviceManagement.GetCompOffAccrualEntries(EmployeeId, FilterFromDate, FilterToDate);
            dt_OverTimeApproval = objDeviceManagement.GetOverTimeApprovalEntries(EmployeeId, FilterFromDate, FilterToDate);


            foreach (DataRow dr in dt_Leave.Rows)
            {
                double dblLeaveType = Convert.ToDouble(dr["LeaveStatus"]);
                string EmployeeIdLeave = Convert.ToString(dr["EmployeeId"]);
                string LeaveTypeIdLeave = Convert.ToString(dr["LeaveTypeId"]);
                DateTime leaveDate = Convert.ToDateTime(dr["LeaveDate"]);
                DateTime StFromDate = Convert.ToDateTime(leaveDate).Date;
                DateTime ToDate = Convert.ToDateTime(dr["ToDate"]);
                DateTime StToDate = Convert.ToDateTime(ToDate).Date;

                // A leave is dropped when any approver row for the same employee, leave type and
                // exact from and to days holds a rejection. The dates are passed as yyyy-MM-dd,
                // without time.
                if (!IsLeaveDeclineeByAnyoneMiltiApprover(EmployeeIdLeave, LeaveTypeIdLeave, StFromDate.ToString("yyyy-MM-dd"), StToDate.ToString("yyyy-MM-dd")))
                {
                    // Duration is the day span from CommonFunction.ExcatDateDiff times
                    // LeaveStatus: a 2-day span gives 2 at LeaveStatus 1 and 1 at LeaveStatus 0.5.
                    double Duration = (CommonFunction.ExcatDateDiff(DateInterval.PreciseDay, StFromDate, StToDate)) * dblLeaveType;

                    if (LeaveTypeIdLeave == "2")
                    {

                        // In this list, LeaveTypeName carries the leave type code, whereas the
                        // dashboard variant leaves it empty.
                        dtApprovals.Rows.Add(dr["EmployeeLeaveEntryId"],
                                              "CompOff Regularize",
                                               dr["EmployeeId"],
                                               dr["EmployeeCode"],
                                               dr["EmployeeName"],
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                              dr["LeaveTypeCode"],
                                               dr["LeaveStatus"],
                                              "", "",
                                              dr["Remarks"],
                                              dr["ApplicableSession"],
                                              dr["AppliedDate"],
                                              "",
                                              dr["LeaveTypeId"],
                                              dr["LeaveTypeCode"],
                                              Convert.ToDateTime(dr["LeaveDate"]),
                                              dr["LeaveAppliedBy"],
                                              "",//ManagerId
                                              Duration
                                          );
                    }
                    else
                    {
                        dtApprovals.Rows.Add(dr["EmployeeLeaveEntryId"],
                                              "Leave Regularize",
                                               dr["EmployeeId"],
                                               dr["EmployeeCode"],
                                               dr["EmployeeName"],
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                               Convert.ToDateTime(dr["LeaveDate"]).ToString("yyyy-MM-dd"),
                                               Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                              dr["LeaveTypeCode"],
                                               dr["LeaveStatus"],
                                              "", "",
                                              dr["Remarks"],
                                              dr["ApplicableSession"],
                                              dr["AppliedDate"],
                                              "",
                                              dr["LeaveTypeId"],
                                              dr["LeaveTypeCode"],
                                              Convert.ToDateTime(dr["LeaveDate"]),
                                              dr["LeaveAppliedBy"],
                                              "",//ManagerId
                                              Duration
                                          );
                    }
                }
            }


            foreach (DataRow dr in dt_OD.Rows)
            {
                string EmployeeIdOD = Convert.ToString(dr["EmployeeId"]);
                string BeginTimeOD = Convert.ToString(dr["BeginTime"]);
                string EndTimeOD = Convert.ToString(dr["EndTime"]);
                DateTime StFromDateOD = Convert.ToDateTime(dr["SpecialEntryDate"]).Date;
                DateTime StToDateOD = Convert.ToDateTime(dr["ToDate"]).Date;

                // Out-door requests are matched to approver rows by employee, the exact begin and
                // end time text, and the from and to days.
                if (!IsOutDoorDeclineeByAnyoneMiltiApprover(EmployeeIdOD, BeginTimeOD, EndTimeOD, StFromDateOD.ToString("yyyy-MM-dd"), StToDateOD.ToString("yyyy-MM-dd")))
                {
                    // A null AppliedDate becomes the DateTime 1900-01-01, so this column never
                    // receives DBNull from the out-door source.
                    DateTime AppliedDate = dr["AppliedDate"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["AppliedDate"]);
                    dtApprovals.Rows.Add(dr["EmployeeSpecialEntryId"],
                                          "OutDoor  Regularize",
                                           dr["EmployeeId"],
                                           dr["EmployeeCode"],
                                           dr["EmployeeName"],
                                           Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                           Convert.ToDateTime(dr["SpecialEntryDate"]).ToString("yyyy-MM-dd"),
                                           Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                            "",
                                            "",

                                          dr["BeginTime"],
                                          dr["EndTime"],
                                          dr["Remarks"],
                                          "",
                                          AppliedDate,
                                          dr["OutDoorType"],
                                          0,
                                          "",
                                              Convert.ToDateTime(dr["SpecialEntryDate"]),
                                              "",
                                               ""//ManagerId
                                               , 0
                                      );
                }
            }

            foreach (DataRow dr in dt_AttRegularize.Rows)
            {
                string EmployeeNameAttRegularize = dr["EmployeeName"].ToString();
                string EmployeeIdAttRegularize = dr["EmployeeId"].ToString();

                string EmployeeIdAttRegularize2 = EmployeeIdAttRegularize;

                // The log time is formatted dd-MMM-yyyy HH:mm:ss because
                // IsAttRegularizeDeclineeByAnyoneMiltiApprover places it directly in a # date
                // literal that is compared with LogDateTime.
                string LogDatestrAttRegularize = Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss");

                if (!IsAttRegularizeDeclineeByAnyoneMiltiApprover(EmployeeIdAttRegularize2, LogDatestrAttRegularize))
                {
                    // Here EmployeeCode comes from the row's EmployeeCode column, whereas the
                    // dashboard variant fills it with UserId.
                    dtApprovals.Rows.Add(dr["DeviceLogId"],
                                          "Attendance Regularize",
                                           Convert.ToInt32(EmployeeIdAttRegularize),
                                           dr["EmployeeCode"],
                                           EmployeeNameAttRegularize,
                                           Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss"),
                                           Convert.ToDateTime(dr["LogDate"]).ToString("dd-MMM-yyyy HH:mm:ss"),
                                           Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                                           Convert.ToDateTime(dr["LogDate"]).ToString("yyyy-MM-dd HH:mm:ss"),
                                            dr["AttDirection"].ToString(),
                                            "",
                                          "",
                                          "",
                                          dr["Remarks"] + "---" + dr["LogRecordLocation"],
                                          "",
                                          "1900-01-01",
                                          "",
                                          0,
                                          "",
                                              Convert.ToDateTime(dr["LogDate"]),
                                              "",
                                               ""//ManagerId
                                               , 0
                                      );
                }
            }

            foreach (DataRow dr in dt_AttOverRide.Rows)
            {
                // Override rows are labelled Att Override in this list.
                dtApprovals.Rows.Add(dr["PreserveEmployeeAttendanceId"],
                                      "Att Override",
                                       dr["EmployeeId"],
                                       dr["EmployeeCode"],
                                       dr["EmployeeName"],
                                       Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                                       Convert.ToDateTime(dr["ToDate"]).ToString("dd-MMM-yyyy"),
                                       Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                                       Convert.ToDateTime(dr["ToDate"]).ToString("yyyy-MM-dd"),
                                        "",
                                        dr["AttStatus"], "", "",
                                      dr["Remarks"],
                                      "",
                                      "",
                                      dr["AttStatus"],
                                      0,
                                      "",
                                          Convert.ToDateTime(dr["AttendanceDate"]), "", ""//ManagerId
                                           , 0
                                  );
            }

            foreach (DataRow dr in dt_OverTimeApproval.Rows)
            {
                dtApprovals.Rows.Add(dr["EmployeeOTApprovedId"],
                                      "OverTime Approval",
                                       dr["EmployeeId"],
                                       dr["EmployeeCode"],
                                       dr["EmployeeName"],
                                       Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                                       Convert.ToDateTime(dr["AttendanceDate"]).ToString("dd-MMM-yyyy"),
                                       Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                                       Convert.ToDateTime(dr["AttendanceDate"]).ToString("yyyy-MM-dd"),
                                        "",
                                        dr["OverTime"],
                                      "",
                                      "",
                                      dr["Remarks"],
                                      "",
                                     "",
                                     "",
                                     2,
                                      "OverTime Approval",
                                          Convert.ToDateTime(dr["AttendanceDate"]), "", ""//ManagerId
                                           , ""
                                  );
            }
            foreach (DataRow dr in dt_CompOffAccrual.Rows)
            {
                dtApprovals.Rows.Add(dr["EmployeeCompOffRequestId"],
                                      "CompOff Grant",
                                       dr["EmployeeId"],
                                       dr["EmployeeCode"],
                                       dr["EmployeeName"],
                                       Convert.ToDateTime(dr["WOP_HPDate"]).ToString("dd-MMM-yyyy"),
                                       Convert.ToDateTime(dr["WOP_HPDate"]).ToString("dd-MMM-yyyy"),
                                       Convert.ToDateTime(dr["WOP_HPDate"]).ToString("yyyy-MM-dd"),
                                       Convert.ToDateTime(dr["WOP_HPDate"]).ToString("yyyy-MM-dd"),
                                      "",
                                      dr["LeaveStatus"],
                                      "",
                                      "",
                                      dr["Remarks"],
                                      "",
                                     "",
                                     "",
                                     2,
                                     "CompOff Grant",
                                          Convert.ToDateTime(dr["WOP_HPDate"]), "", ""//ManagerId
                                           , ""
                                  );
            }

            // Manager login names are attached as on the dashboard: distinct ids, a closing 0 in
            // the IN list, and the first match per employee.
            DataTable dtUniqEmployees = dtApprovals.DefaultView.ToTable(true, new string[] { "EmployeeId" });
            string EmployeeIdsStr = "";
            foreach (DataRow dr in dtUniqEmployees.Rows)
            {
                EmployeeIdsStr = EmployeeIdsStr + dr["EmployeeId"].ToString() + ",";
            }

            if (!string.IsNullOrWhiteSpace(EmployeeIdsStr))
            {
                EmployeeIdsStr = EmployeeIdsStr + "0";
            }

            if (!string.IsNullOrWhiteSpace(EmployeeIdsStr))
            {
                string filterSQL = "select LoginName,EmployeeReportingManagers.EmployeeId from EmployeeReportingManagers inner join " +
                                         "SystemUsers on EmployeeReportingManagers.UserId=SystemUsers.UserId " +
                                         " where EmployeeReportingManagers.EmployeeId in (" + EmployeeIdsStr + ")";

                DataGridDAL objGridDataDAL = new DataGridDAL();
                DataTable dtSystemUsers = objGridDataDAL.getDataGridRecordsWithSQL(filterSQL, "");
                foreach (DataRow dr in dtApprovals.Rows)
                {
                    string drEmployeeId = dr["EmployeeId"].ToString();
                    DataRow drUsers = dtSystemUsers.Select("EmployeeId=" + drEmployeeId).FirstOrDefault();
                    if (drUsers != null)
                    {
                        string LoginName = drUsers["LoginName"].ToString();
                        dr["ManagerId"] = LoginName;
                    }
                }

                if (dt_Leave != null)
                {
                    dt_Leave.Dispose();
                }

                if (dt_OD != null)
                {
                    dt_OD.Dispose();
                }

                if (dt_AttRegularize != null)
                {
                    dt_AttRegularize.Dispose();
                }

                if (dt_AttOverRide != null)
                {
                    dt_AttOverRide.Dispose();
                }
            }
            return dtApprovals;
        }


        /// <summary>
        /// Reports whether any approver rejected a leave request. It counts EmployeeLeaveApprovers
        /// rows for the employee, leave type and exact from and to dates where any of the four
        /// approver flags is 2. The dates go into # literals as passed, so the caller supplies
        /// yyyy-MM-dd text. One rejecting approver is enough to return true.
        /// </summary>
        public bool IsLeaveDeclineeByAnyoneMiltiApprover(string EmployeeId, string LeaveTypeId, string FromDate, string ToDate)
        {
            string sqlTemp = "select count(*) from EmployeeLeaveApprovers where  EmployeeId=" + EmployeeId +
                             " and LeaveTypeId=" + LeaveTypeId +
                             " and FromDate=#" + FromDate +
                             "# and ToDate=#" + ToDate +
                             "# and (IsPrimaryManagerApproved=2 or IsSecondaryApproved=2 or IsCompanyHeadApproved=2 or IsDepartmentHeadApproved=2)";
            if (eTime_ExecuteScalarInt(sqlTemp, "") > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same rejection test to out-door requests. Rows must match the begin and end
        /// times as text, so 09:00 and 09:00:00 are different values.
        /// </summary>
        public bool IsOutDoorDeclineeByAnyoneMiltiApprover(string EmployeeId, string BeginTime, string EndTime,
                                                           string FromDate, string ToDate)
        {
            string sqlTemp = "select count(*) from EmployeeODApprovers  where EmployeeId=" + EmployeeId +
                             " and BeginTime='" + BeginTime + "' and EndTime='" + EndTime + "' " +
                             " and FromDate=#" + FromDate + "# and ToDate=#" + ToDate +
                             "#  and (IsPrimaryManagerApproved=2 or IsSecondaryApproved=2 or IsCompanyHeadApproved=2 or IsDepartmentHeadApproved=2)";
            if (eTime_ExecuteScalarInt(sqlTemp, "") > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same rejection test to attendance regularisation, keyed by employee and
        /// punch time. LogDateTime is compared with a # literal built from the caller's string.
        /// </summary>
        public bool IsAttRegularizeDeclineeByAnyoneMiltiApprover(string EmployeeId, string LogDateTime)
        {
            string sqlTemp = "select count(*) from EmpAttRegularizeApprovers where EmployeeId=" + EmployeeId +
                             "  and LogDateTime=#" + LogDateTime +
                             "#  and (IsPrimaryManagerApproved=2 or IsSecondaryApproved=2 or IsCompanyHeadApproved=2 or IsDepartmentHeadApproved=2)";
            if (eTime_ExecuteScalarInt(sqlTemp, "") > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Approves or declines an attendance override over a date range. It first requires
        /// calculated attendance for the start date, read from the month table for that date or
        /// from the single table. It then turns AttStatus into present and absent values and hands
        /// everything to SaveOverrideEmployeeAttendance, which does the writes.
        /// </summary>
        public string AttendanceOverride(string EmployeeId, string AttendanceDate, string ToDate, string AttStatus, int IsApproved)
        {
            DateTime dtAttendanceDate = Convert.ToDateTime(AttendanceDate);
            // The filter covers the whole start day, 00:00:00 to 23:59:59, for this employee. Only
            // the first day of the range is checked for calculated attendance.
            string Filter = " AttendanceDate between #" + dtAttendanceDate.ToString("yyyy-MM-dd") + " 00:00:00#" +
                            " and #" + dtAttendanceDate.ToString("yyyy-MM-dd") + " 23:59:59# and " +
                            " Employees.EmployeeId=" + EmployeeId + "  order by AttendanceLogs.EmployeeId,AttendanceDate";

            DataGridDAL objDataGridDAL = new DataGridDAL();
            SettingsDAL objSettingsManagement = new SettingsDAL();
            bool IsSingleAttTabe = objSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
            string dblqueryresult = "0";
            DataTable objAttendanceLogsDataTable = new DataTable();
            // With monthly tables the start date is passed as both range bounds. In single-table
            // mode the bounds are left empty.
            if (!IsSingleAttTabe)
            {
                objAttendanceLogsDataTable = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", Filter, Convert.ToInt16(dblqueryresult), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"), Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd"), "");
            }
            else
            {
                objAttendanceLogsDataTable = objDataGridDAL.getDataGridRecordsWithMaxRecords("AttendanceLogs", Filter, Convert.ToInt16(dblqueryresult), "", "", "");
            }


            if (objAttendanceLogsDataTable.Rows.Count == 0)
            {
                return "Attendance is not yet Calculated for the selected Date.";
            }

            double Present = 0;
            // Only the exact text Present counts as a full day. Any other AttStatus, including an
            // empty one, is treated as a half day: 0.5 present, 0.5 absent, with status and code
            // ½P.
            if (AttStatus == "Present")
            {
                Present = 1;
            }
            else
            {
                Present = 0.5;
            }
            string strStatus = "";
            string strStatusCode = "";
            double PresentValue = 0.0;
            double AbsentValue = 0.0;
            if (Present == 1.0)
            {
                PresentValue = 1.0;
                AbsentValue = 0.0;
                strStatus = "Present";
                strStatusCode = "P";
            }
            else if (Present == 0.5)
            {
                PresentValue = 0.5;
                AbsentValue = 0.5;
                strStatus = "½P";
                strStatusCode = "½P";
            }

            string AppStausContent = "";
            // Any non-zero IsApproved is recorded as Approved in AppStatus, and 0 as Declined. For
            // 0, SaveOverrideEmployeeAttendance skips the attendance writes and updates only the
            // preserve record.
            if (Convert.ToBoolean(IsApproved))
            {
                AppStausContent = "Approved";
            }
            else
            {
                AppStausContent = "Declined";
            }
            // CategoryId comes from the first attendance row found. In
            // SaveOverrideEmployeeAttendance it decides whether comp-off is re-granted on weekly
            // offs and holidays. IsPreserveAttendance is set to 1 on this path.
            ProcessAttLogs objProcessAttLogs = new ProcessAttLogs
            {
                ProcessAttDate = AttendanceDate,
                ToDate = ToDate,
                EmployeeId = Convert.ToInt32(EmployeeId),
                CategoryId = Convert.ToInt32(objAttendanceLogsDataTable.Rows[0]["CategoryId"].ToString()),
                Status = strStatus,
                AttStatus = strStatus,
                StatusCode = strStatusCode,
                Present = PresentValue,
                Absent = AbsentValue,
                IsPreserveAttendance = 1,
                IsApproved = IsApproved,
                AppStatus = AppStausContent
            };

            // A fresh instance performs the save, so this instance's IsCheckTransferPromotion
            // setting plays no part.
            AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
            objAttendanceLogDAL.SaveOverrideEmployeeAttendance(objProcessAttLogs);

            return "Attendance Reguralize " + (IsApproved == 1 ? "Approved" : "Declined") + " Successfully.";

        }

        /// <summary>
        /// Approves or declines one regularised punch. It needs a SystemUser in session and maps 0
        /// to the rejection value 2. It loads the device log by date and id, resolves the employee
        /// from the log's EmployeeCodeInDevice, and passes the decision, approver login and current
        /// timestamp to DeviceDAL. The returned text is DeviceDAL's message with the employee code
        /// appended.
        /// </summary>
        public string ApproveDeclineAttRegularize(string LogDate, int DeviceLogId, string Remarks, int IsApproved, string EmployeeCode, string EmployeeName)
        {
            // Without a signed-in SystemUser the method returns an empty string and changes
            // nothing.
            if (!(HttpContext.Current.Session["objSystemUser"] is SystemUser))
            {
                return "";
            }

            string ManagerEmployeeId = (HttpContext.Current.Session["objSystemUser"] as SystemUser).EmployeeId.ToString();
            SystemUser ObjSysUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
            if (!Convert.ToBoolean(IsApproved))
            {
                IsApproved = 2;
            }
            if (Remarks.Length > 500)
            {
                Remarks = Remarks.Remove(490);
            }


            EmployeeDAL objEmployee = new EmployeeDAL();
            DeviceDAL objEmployeeLeaveEntryDAL = new DeviceDAL();
            // The device log is found by its date and DeviceLogId. The employee is resolved from
            // the log's device code rather than from the EmployeeCode argument, which only appears
            // in the returned text.
            BiometricLogs ObjAttendanceLogs = objEmployeeLeaveEntryDAL.GetDeviceLogsDetailsByDeviceLogId(LogDate, DeviceLogId.ToString());
            Staff objStaffEmployee = objEmployee.GetEmployeeDetailsByEmployeeCodeInDevice(ObjAttendanceLogs.EmployeeCodeInDevice);

            return objEmployeeLeaveEntryDAL.ApproveDeclineAttRegularization(LogDate, DeviceLogId, IsApproved, ObjSysUser.LoginName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), objStaffEmployee.StaffId.ToString()) + " for Employee " + EmployeeCode;
        }


        /// <summary>
        /// Approves or declines a leave request by rebuilding it. After validation it copies the
        /// request into an EmployeeLeaveEntry, deletes the stored entry by id, and assigns the
        /// rebuilt one through EmployeeLeaveEntryDAL. The checks run in order: date order, gender,
        /// availability start, then the client-specific timing rule. Each returns a message and
        /// stops before anything is deleted. An empty message from the assignment means success.
        /// </summary>
        public string EmployeeLeaveEntry(int EmployeeLeaveEntryId, string AppliedDate, string EmployeeCode, string LeaveAppliedBy, int EmployeeId,
           string FromDate, string ToDate, string LeaveTypeId, string LeaveStatus, string ApplicableSession, string Remarks, string ManagerRemarks, bool IsApproved = true)
        {
            if (!(HttpContext.Current.Session["objSystemUser"] is SystemUser))
            {
                return "";
            }

            // A request with no LeaveAppliedBy gets the placeholder applied date 1900-01-01. This
            // value feeds only the client timing rule below, because the stored applied date is
            // read again by id later.
            if (string.IsNullOrWhiteSpace(LeaveAppliedBy))
            {
                AppliedDate = "1900-01-01";
            }

            string ManagerEmployeeId = (HttpContext.Current.Session["objSystemUser"] as SystemUser).EmployeeId.ToString();
            SystemUser ObjSysUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
            EmployeeDAL objEmployee = new EmployeeDAL();
            // Loads two staff records: the employee taking leave, for gender and the joining and
            // confirmation dates, and the signed-in manager, whose LoginName becomes ApprovedBy
            // and LastModifiedBy.
            Staff objStaffEmployee = objEmployee.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            Staff objStaff = objEmployee.GetEmployeeDetails(Convert.ToInt32(ManagerEmployeeId));
            DateTime dtFromdate = Convert.ToDateTime(FromDate);
            DateTime dtTodate = Convert.ToDateTime(ToDate);

            SettingsDAL objSettingsManagement = new SettingsDAL();
            DateTime AttendanceFromDate = Convert.ToDateTime(objSettingsManagement.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));

            // Compared by date only, so a same-day range with different times passes.
            if (dtFromdate.Date > dtTodate.Date)
            {
                return "From Date should not be greater than To Date.";
            }

            // An empty employee remark is replaced by the manager's remark. The same text is later
            // stored as both Remarks and Reason.
            if (string.IsNullOrWhiteSpace(Remarks))
            {
                Remarks = ManagerRemarks;
            }

            LeaveTypeDAL objLeaveTypeManagement = new LeaveTypeDAL();
            LeaveType objLeaveType = new LeaveType();
            objLeaveType = objLeaveTypeManagement.GetLeaveTypeDetails(Convert.ToInt16(LeaveTypeId), "");
            string EmployeeGender = objStaffEmployee.Gender;
            // A leave type not marked All is limited to one gender, compared as exact text with
            // the employee's Gender.
            if (objLeaveType.Gender != "All")
            {
                if (objLeaveType.Gender != EmployeeGender)
                {
                    return (" Leave Type is applicable for " + objLeaveType.Gender + " Employees only. So please select " + objLeaveType.Gender + " Employees only.");
                }

            }

            DateTime DOJOfEmployee = Convert.ToDateTime(objStaffEmployee.DOJ);
            DateTime DOCOfEmployee = Convert.ToDateTime(objStaffEmployee.DOC);
            // AvailFrom JoiningDate and ConfirmationDate reject a range whose start or end falls
            // before that date. AfterEmploymentCompleted instead counts the days from joining to
            // today, whatever the leave dates are: an employee who joined 100 days ago cannot take
            // a type that needs 180.
            if (objLeaveType.AvailFrom == "JoiningDate")
            {
                if (Convert.ToDateTime(FromDate) < DOJOfEmployee || Convert.ToDateTime(ToDate) < DOJOfEmployee)
                {
                    return "You cannot avail this leave type due to AvailFrom 'After Date Of Joining'.";
                }
            }
            else if (objLeaveType.AvailFrom == "ConfirmationDate")
            {
                if (Convert.ToDateTime(FromDate) < DOCOfEmployee || Convert.ToDateTime(ToDate) < DOCOfEmployee)
                {
                    return "You cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'.";
                }
            }
            else if (objLeaveType.AvailFrom == "AfterEmploymentCompleted")
            {
                if ((CommonFunction.DateDiff_int(DateInterval.Day, DOJOfEmployee.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd"))) < objLeaveType.AvailAfterDaysEmployment)
                {
                    return "You cannot avail this leave type due to AvailFrom 'After Employment Completion'.";
                }
            }
            // A timing rule for non-admin approvers applies only when the clientname setting
            // equals one specific value. Leave that starts later is refused when its start is less
            // than one day ahead of today by CommonFunction.DateDiff_int. Leave already started is
            // refused when more than one day separates its applied date from today; applied three
            // days ago gives 3 and is refused.
            string clientname = objSettingsManagement.GetSettingsScalerStr("mastersettings", "clientname");
            if (!Convert.ToBoolean(ObjSysUser.IsAdmin) && clientname == "garvenix")
            {
                if (dtFromdate.Date > DateTime.Now.Date)
                {
                    if (CommonFunction.DateDiff_int(DateInterval.Day, DateTime.Now.Date.ToString("yyyy-MM-dd"), dtFromdate.Date.ToString("yyyy-MM-dd")) < 1)
                    {
                        return "This leave cannot be approved.";
                    }
                }

                if (DateTime.Now.Date > dtFromdate.Date)
                {
                    DateTime StrAppliedDate = Convert.ToDateTime(AppliedDate);
                    if (CommonFunction.DateDiff_int(DateInterval.Day, StrAppliedDate.ToString("yyyy-MM-dd"), DateTime.Now.Date.ToString("yyyy-MM-dd")) > 1)
                    {
                        return "This leave cannot be approved.";
                    }
                }
            }

            string BeginTime = string.Empty;
            Hashtable TArgs = new Hashtable();

            EmployeeLeaveEntry objEmployeeLeaveEntry = new EmployeeLeaveEntry();

            objEmployeeLeaveEntry.EmployeeCodes = new ArrayList();
            objEmployeeLeaveEntry.EmployeeIds = new ArrayList();


            // LeaveDuration starts at 0. The employee is passed as one-element code and id lists,
            // which are the lists the assignment method reads.
            objEmployeeLeaveEntry.LeaveStatus = LeaveStatus;
            objEmployeeLeaveEntry.LeaveDuration = 0;
            objEmployeeLeaveEntry.EmployeeCodes.Add(EmployeeCode);
            objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
            objEmployeeLeaveEntry.LeaveTypeId = Convert.ToInt16(LeaveTypeId);
            objEmployeeLeaveEntry.LeaveDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
            objEmployeeLeaveEntry.ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
            // IsApproved is stored as 1 or 0, and LeaveApplicationStatus as Approved or Declined
            // from the same flag. The timestamps use the server's local time.
            objEmployeeLeaveEntry.IsApproved = Convert.ToInt16(IsApproved);
            objEmployeeLeaveEntry.ApprovedBy = objStaff.LoginName;
            objEmployeeLeaveEntry.Remarks = Remarks;
            objEmployeeLeaveEntry.Reason = Remarks;
            objEmployeeLeaveEntry.ManagerRemarks = ManagerRemarks;
            objEmployeeLeaveEntry.ContactNumber = "";
            objEmployeeLeaveEntry.LastModifiedBy = objStaff.LoginName;
            objEmployeeLeaveEntry.ApplicableSession = ApplicableSession;
            objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            objEmployeeLeaveEntry.LeaveApplicationStatus = (IsApproved == true) ? "Approved" : "Declined";
            objEmployeeLeaveEntry.ApprovedDeclinedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            objEmployeeLeaveEntry.EmployeeLeaveEntryId = EmployeeLeaveEntryId;
            objEmployeeLeaveEntry.LeaveAppliedBy = LeaveAppliedBy;

            // The stored entry's applied date is read again by id, so the AppliedDate argument
            // never reaches the database.
            string strAppliedDate = objEmployeeLeaveEntryDAL.GetLeaveAppliedDateById(EmployeeLeaveEntryId);
            objEmployeeLeaveEntry.AppliedDate = strAppliedDate;

            // The linked weekly-off or holiday date is looked up by employee and leave start. The
            // between-days count is taken for the range and leave type. Both run before the stored
            // entry is deleted.
            DateTime Wop_Hp_Date = objEmployeeLeaveEntryDAL.GetWOP_HPDateByEmployeeIdAndLeaveTkaenOn(EmployeeId.ToString(), objEmployeeLeaveEntry.LeaveDate);
            objEmployeeLeaveEntry.WOP_HPDate = Wop_Hp_Date.ToString("yyyy-MM-dd");
            double BetweenDays = objEmployeeLeaveEntryDAL.GetBetweenDaysCount(EmployeeId.ToString(), objEmployeeLeaveEntry.LeaveDate,
                                                                              objEmployeeLeaveEntry.ToDate, objEmployeeLeaveEntry.LeaveTypeId.ToString());
            objEmployeeLeaveEntry.BetweenDaysCount = BetweenDays;
            // Keep any new validation above this line: once the stored request is deleted here,
            // nothing in this method restores it if the assignment below returns an error message.
            objEmployeeLeaveEntryDAL.DeleteEmployeeLeaveEntry(EmployeeLeaveEntryId, false, false);
            // For comp-off leave, type 2, the comp-off request for the start date is updated as
            // approved or declined before the leave itself is assigned again.
            if (LeaveTypeId == "2")
            {
                if (objEmployeeLeaveEntry.IsApproved == 1)
                {
                    objEmployeeLeaveEntryDAL.UpdateEmployeeCompOffRequestEntries(Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"),
                        Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), 1, 1, EmployeeId.ToString());
                }
                else
                {
                    objEmployeeLeaveEntryDAL.UpdateDeclineEmployeeCompOffRequestEntries(Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd"), EmployeeId.ToString());
                }

            }



            string strMessage = "";

            // An empty or whitespace message means success. Any other text is returned to the
            // caller as the reason.
            strMessage = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
            if (string.IsNullOrWhiteSpace(strMessage))
            {
                return "Employee Leave Updated Updated Successfully.";
            }
            else
            {
                return strMessage;
            }
        }

        /// <summary>
        /// Approves or declines an out-door entry by passing a Hashtable of column values to
        /// EmployeeSpecialEntryDAL.AssignEmployeeSpecialEntry. It requires a session user, a from
        /// date not after the to date, and a non-zero minute span between Begintime and Endtime.
        /// Once the assignment call returns, it reports success.
        /// </summary>
        public string OutDoorEntry(int EmployeeId, string strFromDate, string strtoDate, string AppliedDate, string Begintime, string Endtime
             , string OutDoorType, bool IsApproved, string Remarks, string ManagerRemarks)
        {
            if (!(HttpContext.Current.Session["objSystemUser"] is SystemUser))
            {
                return "";
            }
            SystemUser ObjSysUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;

            EmployeeDAL objEmployee = new EmployeeDAL();
            Staff objStaffEmployee = objEmployee.GetEmployeeDetails(EmployeeId);

            DateTime dtFromdate = Convert.ToDateTime(strFromDate);
            DateTime dtTodate = Convert.ToDateTime(strtoDate);

            if (dtFromdate.Date > dtTodate.Date)
            {
                return "From Date should not be greater than To Date.";
            }
            if (string.IsNullOrWhiteSpace(Remarks))
            {
                Remarks = ManagerRemarks;
            }

            // Duration is the minute difference that CommonFunction.DateDiff computes for the two
            // time strings. Only a result of exactly zero is rejected.
            double Duration = CommonFunction.DateDiff(DateInterval.Minute, Begintime, Endtime);
            if (Duration == 0.0)
            {
                return "Duration between BeginTime and EndTime should not be 0.";
            }
            string BeginTime = string.Empty;
            Hashtable TArgs = new Hashtable();
            // An applied date that fails CommonFunction.IsValidDateTime is replaced by 1900-01-01
            // before the Convert.ToDateTime below.
            if (!CommonFunction.IsValidDateTime(AppliedDate))
            {
                AppliedDate = "1900-01-01";
            }

            TArgs = new Hashtable();
            // The keys are stored field names. ApplicableSession is always All, and the signed-in
            // login is both approver and last modifier.
            TArgs.Add("EmployeeId", EmployeeId);
            TArgs.Add("Duration", Duration);
            TArgs.Add("SpecialEntryDate", dtFromdate.ToString("yyyy-MM-dd"));
            TArgs.Add("ToDate", dtTodate.ToString("yyyy-MM-dd"));
            TArgs.Add("BeginTime", Begintime);
            TArgs.Add("EndTime", Endtime);
            TArgs.Add("IsApproved", (IsApproved == true) ? 1 : 0);
            TArgs.Add("ApprovedBy", ObjSysUser.LoginName);
            TArgs.Add("Remarks", Remarks);
            TArgs.Add("LastModifiedBy", ObjSysUser.LoginName);
            TArgs.Add("ApplicableSession", "All");
            TArgs.Add("LastModifiedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            TArgs.Add("ODApplicationStatus", (IsApproved == true) ? "Approved" : "Declined");
            TArgs.Add("OutDoorType", OutDoorType);
            TArgs.Add("AppliedDate", Convert.ToDateTime(AppliedDate).ToString("yyyy-MM-dd"));
            TArgs.Add("ApprovedDeclinedDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            TArgs.Add("ManagerRemarks", ManagerRemarks);

            EmployeeSpecialEntryDAL objODEntryManagement = new EmployeeSpecialEntryDAL();


            // BeginTime is passed as the empty string declared above.
            objODEntryManagement.AssignEmployeeSpecialEntry(TArgs, BeginTime);



            return "OutDoor Updated Successfully.";
        }

        /// <summary>
        /// Grants or declines a comp-off request for a worked weekly-off or holiday date, sent as
        /// leave type 2 through AssignEmployeeCompOffRequest. An approval stores the signed-in
        /// login as approver; a decline stores 0 and an empty approver. There is no session check
        /// here, so a missing SystemUser makes the LoginName reads throw.
        /// </summary>
        public string EmployeeCompOffAccrual_Click(int EmployeeId, string WOP_HPDate, bool IsApproved, string LeaveStatus, string ManagerRemarks)
        {
            SystemUser ObjSysUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;

            Hashtable TArgs = new Hashtable();

            TArgs.Add("LeaveTypeId", "2");
            TArgs.Add("LeaveStatus", LeaveStatus);
            TArgs.Add("LeaveDuration", "0");

            TArgs.Add("EmployeeId", EmployeeId);
            // WOP_HPDate is normalised to yyyy-MM-dd, so any text Convert.ToDateTime accepts can
            // be passed.
            TArgs.Add("WOP_HPDate", Convert.ToDateTime(WOP_HPDate).ToString("yyyy-MM-dd"));

            if (IsApproved == true)
            {
                // Convert.ToInt16(true) is 1 and Convert.ToInt16(false) is 0, so IsApproved goes
                // into the arguments as a short.
                TArgs.Add("IsApproved", Convert.ToInt16(true));
                TArgs.Add("ApprovedBy", (ObjSysUser.LoginName));
            }
            else
            {
                TArgs.Add("IsApproved", Convert.ToInt16(false));
                TArgs.Add("ApprovedBy", (""));
            }

            // The manager's remark fills both Remarks and Reason.
            TArgs.Add("Remarks", ManagerRemarks);
            TArgs.Add("LastModifiedBy", (ObjSysUser.LoginName));
            TArgs.Add("Reason", ManagerRemarks);

            EmployeeLeaveEntryDAL obj = new EmployeeLeaveEntryDAL();
            obj.AssignEmployeeCompOffRequest(TArgs, "");

            return "Employee Comp Off Accrual " + (IsApproved == true ? "Approved" : "Declined") + " Successfully.";

        }

        private void WriteLog(string Message)
        {
        }

        /// <summary>
        /// When IsCheckTransferPromotion is set, rewrites an attendance table's organisational
        /// columns in place to match transfer history. For each row it takes the latest
        /// EmployeeTransfer effective on or before that row's date and copies any non-zero company,
        /// department, location and designation ids. It then refreshes department short names,
        /// company names and location names from the master tables by id. The same DataTable is
        /// returned, so the caller's table changes. The table needs EmployeeId, AttendanceDate,
        /// CompanyId, DepartmentId, Location, Designation, DepartmentSName, CompanyFName and
        /// CompanySName.
        /// </summary>
        public DataTable UpdateDetailsAsPerTransferPromotion(DataTable objAttendanceLogsDataTable)
        {
            if (IsCheckTransferPromotion)
            {
                DataGridDAL objDataGrid = new DataGridDAL();
                CompanyDAL objCompanyManagement = new CompanyDAL();
                DepartmentManagement objDepartmentManagement = new DepartmentManagement();
                EmployeeDAL objEmployeeManagement = new EmployeeDAL();


                //CHECK DepartmentId
                string criteria = "select * from Departments where RecordStatus=1";


                // Active departments are read once before the row loop and reused for every row.
                DataTable objDataTableDepartment = eTime_ReturnDataTable(criteria, "");

                foreach (DataRow drAttendance in objAttendanceLogsDataTable.Rows)
                {
                    // Top 1 with EffectiveFrom descending picks the most recent transfer not after
                    // the attendance date. One query runs per attendance row, so a month of rows
                    // for 200 employees issues about 6000 queries.
                    string filterCompTransfer = "Select top 1 * from EmployeeTransfer where EmployeeId=" + drAttendance["EmployeeId"].ToString() + " and EffectiveFrom<=#";
                    filterCompTransfer += Convert.ToDateTime(drAttendance["AttendanceDate"]).ToString("yyyy-MM-dd") + "# order by EffectiveFrom desc";
                    DataTable dtCompTransfer = objDataGrid.getDataGridRecordsWithSQL(filterCompTransfer, "");
                    if (dtCompTransfer != null && dtCompTransfer.Rows.Count > 0)
                    {
                        DataRow dr = dtCompTransfer.Rows[0];
                        // A null id becomes 0, and 0 means the row keeps its current value. Ids go
                        // through Convert.ToInt16, so an id above 32767 throws.
                        int intCompanyId = dr["CompanyId"] == DBNull.Value ? 0 : Convert.ToInt16(dr["CompanyId"]);
                        int intDepartmentId = dr["DepartmentId"] == DBNull.Value ? 0 : Convert.ToInt16(dr["DepartmentId"]);
                        int intLocationId = dr["Location"] == DBNull.Value ? 0 : Convert.ToInt16(dr["Location"]);
                        int intDesignationId = dr["Designation"] == DBNull.Value ? 0 : Convert.ToInt16(dr["Designation"]);

                        if (intCompanyId > 0)
                        {
                            drAttendance["CompanyId"] = intCompanyId;
                        }
                        if (intDepartmentId > 0)
                        {
                            drAttendance["DepartmentId"] = intDepartmentId;
                        }
                        if (intLocationId > 0)
                        {
                            // Location and Designation are written back as text, while CompanyId
                            // and DepartmentId are assigned as numbers.
                            drAttendance["Location"] = intLocationId.ToString();
                        }
                        if (intDesignationId > 0)
                        {
                            drAttendance["Designation"] = intDesignationId.ToString();
                        }

                    }
                    dtCompTransfer.Dispose();

                }
                //Update Department
                foreach (DataRow drDepartment in objDataTableDepartment.Rows)
                {
                    //Change The Department's Short Name as per History
                    string DepartmentId = drDepartment["DepartmentId"].ToString();
                    string DepartmentFName = drDepartment["DepartmentFName"].ToString();
                    string DepartmentSName = drDepartment["DepartmentSName"].ToString();

                    // Every row whose DepartmentId text equals this department's id gets its short
                    // name. The comparison is between strings, so both tables must format ids the
                    // same way.
                    objAttendanceLogsDataTable.Rows.Cast<DataRow>().Where(
                        r => (r["DepartmentId"]).ToString() == DepartmentId).ToList().ForEach(r => r.SetField("DepartmentSName", DepartmentSName));
                }

                criteria = "Select * from Companies where RecordStatus=1";
                DataTable objDataTableCompany = eTime_ReturnDataTable(criteria, "");

                foreach (DataRow drCompany in objDataTableCompany.Rows)
                {                    //Change The Company's Short Name and Full Name as per History
                    string CompanyId = drCompany["CompanyId"].ToString();
                    string CompanyFName = drCompany["CompanyFName"].ToString();
                    string CompanySName = drCompany["CompanySName"].ToString();

                    // lstTemp is a deferred query that each ToList runs again. Both passes select
                    // the same rows, because only the name columns change between them.
                    var lstTemp = objAttendanceLogsDataTable.Rows.Cast<DataRow>().Where(
                        r => (r["CompanyId"]).ToString() == CompanyId);
                    lstTemp.ToList().ForEach(r => r.SetField("CompanyFName", CompanyFName));
                    lstTemp.ToList().ForEach(r => r.SetField("CompanySName", CompanySName));
                }

                criteria = "Select * from Locations";
                DataTable objDataTableLocations = eTime_ReturnDataTable(criteria, "");
                foreach (DataRow drLocation in objDataTableLocations.Rows)
                {
                    //Change The Location's name as per History
                    string LocationId = drLocation["LocationId"].ToString();
                    string LocationName = drLocation["LocationName"].ToString();

                    // Location is replaced by its name in place, so after this loop the column
                    // holds location names instead of ids.
                    objAttendanceLogsDataTable.Rows.Cast<DataRow>().Where(
                        r => (r["Location"]).ToString() == LocationId).ToList().ForEach(r => r.SetField("Location", LocationName));
                }

                criteria = "Select * from Designations";

                eTime_ReturnDataTable(criteria, "");
            }
            return objAttendanceLogsDataTable;
        }

        /// <summary>
        /// Runs the caller's complete SQL statement as given. Nothing here limits it to remarks.
        /// </summary>
        public void UpdateAttendanceLogRemarks(string StrSQL)
        {
            LoggingDAL objLoggingDAL = new LoggingDAL();
            eTime_ExecuteNonQuery(StrSQL, "");
        }

        /// <summary>
        /// Deletes one overtime claim by id and returns the same success text whether or not a row
        /// existed.
        /// </summary>
        public string DeleteEmployeeOTClaim(string EmployeeOTApprovedId)
        {
            string strSQLPrimaryManager = "Delete from EmployeeOTApproved where  EmployeeOTApprovedId=" + EmployeeOTApprovedId;
            eTime_ExecuteNonQuery(strSQLPrimaryManager, "");

            return "Entry Deleted Successfully.";
        }

        /// <summary>
        /// Reads OverTimeE for an employee and date. The table is the month table built from the
        /// date's month and year without padding (the third month gives AttendanceLogs_3_ plus the
        /// year), or AttendanceLogs in single-table mode. The date is compared as the quoted text
        /// passed in.
        /// </summary>
        public int GetEmployeeOverTimeE(String EmployeeId, string AttendanceDate)
        {
            String strSQL;
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).Month.ToString() + "_" + Convert.ToDateTime(AttendanceDate).Year.ToString();
            SettingsDAL ObjSettings = new SettingsDAL();
            if (ObjSettings.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", ""))
            {
                AttTable = "AttendanceLogs";
            }
            strSQL = "select OverTimeE " + " from " + AttTable + " where " + " EmployeeId=" + EmployeeId
                + " and AttendanceDate='" + AttendanceDate + "'";
            return eTime_ExecuteScalarInt(strSQL, "");
        }

        /// <summary>
        /// Deletes one shift allowance entry by id. The message is the same whether or not a row
        /// matched.
        /// </summary>
        public string DeleteEmployeeShiftAllowance(string EmployeeShiftAllowanceId)
        {
            string strSQLPrimaryManager = "Delete from Proll_EmployeeShiftAllowance where EmployeeShiftAllowanceId=" + EmployeeShiftAllowanceId;
            eTime_ExecuteNonQuery(strSQLPrimaryManager, "");
            return "Entry Deleted Successfully.";
        }

        /// <summary>
        /// Overrides attendance for each day from FromDateDateTime to ToDateDateTime with one set
        /// of computed values. It rejects locked dates, builds the shift window on AttendanceDate,
        /// and derives late, early, worked and overtime minutes from the in and out times. Each day
        /// is written through EmployeeAttendanceOverrideFromExcel, which also records a preserve
        /// row when IsPreserveAttendance is set. An empty string means the writes ran; the lock
        /// message is the only other result.
        /// </summary>
        public string UpDateAttendanceOverride(String InTime, String OutTime, String ShiftId, String AttendanceDate,
            String StatusCode, String EmployeeId, DateTime FromDateDateTime, DateTime ToDateDateTime, string PreserveeRemarks, int IsPreserveAttendance)
        {
            AttMonthDAL objAttMonth = new AttMonthDAL();

            // Both the single AttendanceDate and the whole range are checked with the global lock.
            // If either is locked, the method stops before any write.
            if (objAttMonth.IsAttendanceLocked(AttendanceDate, AttendanceDate) ||
                objAttMonth.IsAttendanceLocked(FromDateDateTime.ToString("yyyy-MM-dd"), ToDateDateTime.ToString("yyyy-MM-dd")))
            {
                return "Attendance is Locked";
            }
            // Absent days get zero times, so the duration computed below is 0.
            if (StatusCode.Equals("A"))
            {
                InTime = "00:00";
                OutTime = "00:00";
            }

            ShiftDAL objShiftManagement = new ShiftDAL();

            Shift objShiftModel = objShiftManagement.GetShiftDetails(Convert.ToInt32(ShiftId));

            string ShiftCode = objShiftModel.ShiftCode;
            // The raw inputs are kept for the Excel fields of the preserve record before InTime
            // and OutTime become full date-times.
            string exceIntime = InTime;
            string exceOutTime = OutTime;
            string exceStatusCode = StatusCode;

            string shiftStartTime = AttendanceDate +" "+ objShiftModel.BeginTime;
            string shiftEndTime = AttendanceDate +" "+ objShiftModel.EndTime;

            // A shift whose end clock time is earlier than its start, such as 22:00 to 06:00, is
            // treated as overnight. Its end moves to the next day, giving a 480-minute shift.
            if (Convert.ToDateTime(shiftStartTime) > Convert.ToDateTime(shiftEndTime))
            {
                shiftEndTime = Convert.ToDateTime(shiftEndTime).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            }

            // Eight characters or fewer means time only, such as 09:30 or 09:30:00, so the
            // attendance date is put in front; longer values are taken as full date-times. Only
            // InTime is tested, and OutTime is prefixed under the same condition.
            if (InTime.Length <= 8)
            {
                InTime = AttendanceDate + " " + InTime;
                OutTime = AttendanceDate + " " + OutTime;
            }
            // An out-time earlier than the in-time moves to the next day, so in 22:10 and out
            // 06:05 give a 475-minute span.
            if (Convert.ToDateTime(InTime) > Convert.ToDateTime(OutTime))
            {
                OutTime = Convert.ToDateTime(OutTime).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
            }

            double Present = 0.0, Absent = 0.0;
            int Holiday = 0, WeeklyOff = 0, IsonSpecialOff = 0;

            // Status codes map to day counters: P is 1 present, ½P is half present and half
            // absent, A is 1 absent, WO sets WeeklyOff and HO sets Holiday. Any other code leaves
            // every counter at 0.
            if (StatusCode.Equals("P"))
            {
                Present = 1.0; Absent = 0.0; Holiday = 0; WeeklyOff = 0; IsonSpecialOff = 0;
            }
            else if (StatusCode.Equals("½P"))
            {
                Present = 0.5; Absent = 0.5; Holiday = 0; WeeklyOff = 0; IsonSpecialOff = 0;
            }
            else if (StatusCode.Equals("A"))
            {
                Present = 0.0; Absent = 1.0; Holiday = 0; WeeklyOff = 0; IsonSpecialOff = 0;
            }
            else if (StatusCode.Equals("WO"))
            {
                Present = 0.0; Absent = 0.0; Holiday = 0; WeeklyOff = 1; IsonSpecialOff = 0;
            }
            else if (StatusCode.Equals("HO"))
            {
                Present = 0.0; Absent = 0.0; Holiday = 1; WeeklyOff = 0; IsonSpecialOff = 0;
            }

            int LateBy = 0, EarlyBy = 0;
            // Minutes are whole numbers from CommonFunction.DateDiff_int over the full date-times
            // built above.
            int totalDuration = CommonFunction.DateDiff_int(DateInterval.Minute, InTime, OutTime);
            int shiftDuration = CommonFunction.DateDiff_int(DateInterval.Minute, shiftStartTime, shiftEndTime);

            int WorkingHoursMin = totalDuration;
            int OverTimeMin = 0;
            // Worked time is capped at the shift length and the rest becomes overtime. Example:
            // shift 09:00–18:00 is 540 minutes; in 09:20 and out 19:00 give total 580, worked 540,
            // overtime 40, late by 20 and early by 0.
            if (!StatusCode.Equals("A"))
            {
                if (totalDuration > shiftDuration)
                {
                    WorkingHoursMin = shiftDuration;
                    OverTimeMin = totalDuration - shiftDuration;
                }
                // Late and early minutes count only when the punch falls inside the shift window.
                // An early arrival or a late departure leaves them at 0.
                if (Convert.ToDateTime(InTime) > Convert.ToDateTime(shiftStartTime))
                {
                    LateBy = CommonFunction.DateDiff_int(DateInterval.Minute, shiftStartTime, InTime);
                }
                if (Convert.ToDateTime(OutTime) < Convert.ToDateTime(shiftEndTime))
                {
                    EarlyBy = CommonFunction.DateDiff_int(DateInterval.Minute, OutTime, shiftEndTime);
                }
            }
            else
            {
                // For absent days the punch times become 1900-01-01 00:00:00. PunchInTime and
                // PunchOutTime then show 00:00, and the date-time fields carry that placeholder
                // date.
                InTime = "1900-01-01 00:00:00";
                OutTime = "1900-01-01 00:00:00";
            }

            // Punch summary text in the form 09:20(in),19:00(out), used for both PunchRecords and
            // ReportPunchRecords.
            string ReportPunchRecords = Convert.ToDateTime(InTime).ToString("HH:mm") + "(in)," + Convert.ToDateTime(OutTime).ToString("HH:mm") + "(out)";
            // OverTimeE, OverTime and OverTime2 all receive the computed overtime, while OverTime1
            // and OverTime3 are 0. The HH:MM fields come from ConvertMinuteToProperFormat, and the
            // leave fields are written as empty or 0.
            ProcessAttLogs objAttendanceLogs = new ProcessAttLogs
            {
                ProcessAttDate = AttendanceDate,
                EmployeeId = Convert.ToInt32(EmployeeId),
                LateAppearBy = LateBy,
                EarlyDepartureBy = EarlyBy,
                WorkingHours = WorkingHoursMin,//Converted To Minute

                TotalDuration = totalDuration,//Converted To Minute

                OverTimeE = OverTimeMin,
                OverTime = OverTimeMin,
                OverTime2 = OverTimeMin,
                OverTime1 = 0,
                OverTime3 = 0,
                ShiftId = Convert.ToInt16(ShiftId),
                BeginTime = Convert.ToDateTime(shiftStartTime).ToString("HH:mm"),
                EndTime = Convert.ToDateTime(shiftEndTime).ToString("HH:mm"),
                PunchOutTime = Convert.ToDateTime(OutTime).ToString("HH:mm"),
                PunchInTime = Convert.ToDateTime(InTime).ToString("HH:mm"),
                InTimeDateTime = Convert.ToDateTime(InTime).ToString("yyyy-MM-dd HH:mm"),
                OutTimeDateTime = Convert.ToDateTime(OutTime).ToString("yyyy-MM-dd HH:mm"),
                Status = StatusCode,//Proper Status
                StatusCode = StatusCode,
                Present = Present,
                Absent = Absent,
                Holiday = Holiday,
                WeeklyOff = WeeklyOff,
                IsonSpecialOff = IsonSpecialOff,
                IsPreserveAttendance = IsPreserveAttendance,
                PreserveRemarks = PreserveeRemarks,

                ReportPunchRecords = ReportPunchRecords,
                PunchRecords = ReportPunchRecords,
                OverTimeHHMM = ConvertMinuteToProperFormat(Convert.ToDouble(OverTimeMin)),
                DurationHHMM = ConvertMinuteToProperFormat(Convert.ToDouble(WorkingHoursMin)),
                TotalDurationInHHMM = ConvertMinuteToProperFormat(Convert.ToDouble(totalDuration)),
                LateGoingInHHMM = ConvertMinuteToProperFormat(Convert.ToDouble(LateBy)),
                EarlyComingInHHMM = ConvertMinuteToProperFormat(Convert.ToDouble(EarlyBy)),
                AttendanceDateStr = Convert.ToDateTime(AttendanceDate).ToString("dd-MMM-yyyy"),
                LeaveType = "",
                LeaveTypeId = 0,
                LeaveTypeId2 = 0,
                LeaveStatus = "0",
                LeaveStatus2 = "0",
                Remarks = "",
                IsOnCompOff = 0,
                IsOnLeave = 0,

                ExcelShiftCode = ShiftCode,
                ExcelInTime = exceIntime,
                ExcelOutTime = exceOutTime,
                ExcelStatusCode = exceStatusCode
            };

            // A new instance performs the per-day writes.
            AttendanceLogDAL objAttendanceDAL = new AttendanceLogDAL();


            // Only ProcessAttDate changes from day to day; the times, date-times and minute values
            // stay as computed for AttendanceDate. The text returned by
            // EmployeeAttendanceOverrideFromExcel is not checked. That method returns without
            // writing for any code other than P, A or ½P, so WO and HO overrides write nothing
            // through it.
            for (; FromDateDateTime <= ToDateDateTime; FromDateDateTime = FromDateDateTime.AddDays(1))
            {
                objAttendanceLogs.ProcessAttDate = FromDateDateTime.ToString("yyyy-MM-dd");
                objAttendanceDAL.EmployeeAttendanceOverrideFromExcel(objAttendanceLogs);
            }

            return "";
        }

        /// <summary>
        /// Formats minutes as hours and minutes with at least two digits each. Convert.ToInt64
        /// rounds to the nearest whole minute, with halves going to the even neighbour, so 89.5
        /// becomes 90. Examples: 75 gives 01:15, 605 gives 10:05, 1500 gives 25:00 because hours do
        /// not wrap at a day, 45 gives 00:45 and 7 gives 00:07. A negative value falls into the
        /// under-10 branch, so -5 gives 00:0-5.
        /// </summary>
        public string ConvertMinuteToProperFormat(double minuteInDouble)
        {
            string retHHMM;
            long intTotalHourInMinute = Convert.ToInt64(minuteInDouble);
            if (intTotalHourInMinute >= 60)
            {
                // Integer division gives the whole hours and the subtraction gives the leftover
                // minutes. PadLeft only adds a zero to one-digit parts, so a three-digit hour
                // count stays as it is.
                retHHMM = (intTotalHourInMinute / 60).ToString().PadLeft(2, '0') + ":" + (intTotalHourInMinute - ((intTotalHourInMinute / 60) * 60)).ToString().PadLeft(2, '0');
            }
            else
            {
                if (intTotalHourInMinute < 10)
                {
                    retHHMM = "00:0" + intTotalHourInMinute.ToString();
                }
                else
                {
                    retHHMM = "00:" + intTotalHourInMinute.ToString();
                }
            }



            return retHHMM;
        }


        public void DeleteAttRegularizeCutOff()
        {
        }

        // Calculates the employee's attendance in real time when enabled in the settings
        public void CalculateAttendanceByEmployeeId(String EmployeeId, DateTime FromDate_Datetime, DateTime ToDate_Datetime)
        {

            SettingsDAL ObjSettings = new SettingsDAL();
            // Does nothing unless the IsCalculateAttRealTime setting is on. The range is widened
            // to whole days, from 00:00 of the first date to 23:59 of the last. The employee's
            // division and device code go to CalculateAttendance together with the employee id.
            if (ObjSettings.GetSettingsScalerBool("Mastersettings", "IsCalculateAttRealTime", ""))
            {
                EmployeeDAL objEmp = new EmployeeDAL();
                Staff objStaff = objEmp.GetEmployeeDetails(Convert.ToInt32(EmployeeId));

                string DateFrom = FromDate_Datetime.ToString("yyyy-MM-dd") + " 00:00";
                string DateTo = ToDate_Datetime.ToString("yyyy-MM-dd") + " 23:59";

                CalculateAttendance objCalcAtt = new CalculateAttendance(DateFrom, DateTo, objStaff.DivisionId.ToString(), EmployeeId, objStaff.EmployeeCodeInDevice);


                objCalcAtt.CalculateEmployeeAttendance(DateFrom, DateTo, EmployeeId, false);
            }
        }

        /// <summary>
        /// Updates the existing cut-off row with the given id; no row is added when the id does not
        /// exist. The values are written unquoted, so FromDay, ToDay, CutOffDay and IsValid must be
        /// numeric text.
        /// </summary>
        public void InsetAttRegularizeCutOff(string AttRegularizeCutOffId, string FromDay, string ToDay, string CutOffDay,
            string CompanyId, string IsValid)
        {
            string StrSql = "update  AttRegularizeCutOff set FromDay=" + FromDay + ",ToDay=" + ToDay + ",CutOffDay=" + CutOffDay +
                ",IsValid=" + IsValid + " where AttRegularizeCutOffId=" + AttRegularizeCutOffId;
            eTime_ExecuteNonQuery(StrSql, "");
        }

        /// <summary>
        /// Applies the same update to the shift regularisation cut-off table, again with unquoted
        /// numeric values.
        /// </summary>
        public void InsetShiftRegularizeCutOff(string ShiftRegularizeCutOffId, string FromDay, string ToDay, string CutOffDay,
             string CompanyId, string IsValid)
        {
            string StrSql = "update  ShiftRegularizeCutOff set FromDay=" + FromDay + ",ToDay=" + ToDay + ",CutOffDay=" + CutOffDay +
                ",IsValid=" + IsValid + " where ShiftRegularizeCutOffId=" + ShiftRegularizeCutOffId;
            eTime_ExecuteNonQuery(StrSql, "");
        }


        /// <summary>
        /// Deletes a preserved attendance override by id. When the row exists, its start date is
        /// checked against the employee-specific lock first, and a locked date stops the delete. A
        /// missing row skips the lock check, runs a delete that removes nothing and still reports
        /// success. Only an existing row is written to the audit log.
        /// </summary>
        public string DeleteEmployeePreserveAttendanceEnry(Int64 PreserveEmployeeAttendanceId)
        {
            String strSQL;
            strSQL = "";
            strSQL = "select * from preserveEmployeeAttendance where PreserveEmployeeAttendanceId=" + PreserveEmployeeAttendanceId.ToString();

            DataTable dtTemp = eTime_ReturnDataTable(strSQL, "");
            string attDate = "";
            if (dtTemp.Rows.Count > 0)
            {
                attDate = Convert.ToDateTime(dtTemp.Rows[0]["AttendanceDate"]).ToString("yyyy-MM-dd");
                DateTime tempDate = Convert.ToDateTime(attDate);
                AttMonthDAL objAttend = new AttMonthDAL();
                // The lock check covers only the row's AttendanceDate, not the span up to its
                // ToDate.
                if (objAttend.IsAttendanceLocked(attDate, attDate, dtTemp.Rows[0]["EmployeeId"].ToString()))
                {
                    return "Attendance has been locked for the given date range";
                }
            }

            strSQL = "Delete from preserveEmployeeAttendance where PreserveEmployeeAttendanceId=" + PreserveEmployeeAttendanceId.ToString();
            eTime_ExecuteNonQuery(strSQL, "");
            LoggingDAL objLogging = new LoggingDAL();
            if (dtTemp.Rows.Count > 0)
            {
                objLogging.InserLog("preserveEmployeeAttendance deleted for " + dtTemp.Rows[0]["EmployeeId"].ToString() + " and Date=" + attDate, dtTemp.Rows[0]["EmployeeId"].ToString(), "0");
            }
            dtTemp.Dispose();
            return "Entry Deleted Successfully.";
        }

        /// <summary>
        /// Deletes one LOP reversal entry and logs its id with employee 0, because the employee is
        /// never looked up here.
        /// </summary>
        public string DeleteEmployeeLOPReversal(Int64 EmployeeLOPReversalId)
        {
            String strSQL;
            strSQL = "";
            strSQL = "Delete from EmployeeLOPReversalDetails where EmployeeLOPReversalId=" + EmployeeLOPReversalId.ToString();

            eTime_ExecuteNonQuery(strSQL, "");
            LoggingDAL objLogging = new LoggingDAL();
            objLogging.InserLog("EmployeeLOPReversalDetails deleted for id=" + EmployeeLOPReversalId.ToString(), "0", "0");
            return "Entry Deleted Successfully.";
        }
        /// <summary>
        /// Marks one employee's attendance for one day by replacing its EmployeeAttendanceEntry row
        /// with one holding IsRecalRequired. The date is normalised to yyyy-MM-dd before the try,
        /// so an unparseable date throws to the caller. Inside the try, any exception leads to the
        /// CREATE TABLE in the catch. The entry itself is not written on that call.
        /// </summary>
        public void UpdateAttendanceEntry(string EmployeeId, string AttendanceDate, int IsRecalRequired)
        {
            AttendanceDate = Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd");
            try
            {

                AttendanceDate = Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd");

                // Delete followed by insert keeps at most one marker per employee and day from
                // this method.
                string strSQL = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDate + "#";
                eTime_ExecuteNonQuery(strSQL, "");
                strSQL = "Insert into EmployeeAttendanceEntry(EmployeeId,AttendanceDate,IsRecalRequired) values("
                                                     + EmployeeId + ",#" + AttendanceDate + "#," + IsRecalRequired.ToString() + ")";
                eTime_ExecuteNonQuery(strSQL, "");

            }
            catch (Exception)
            {
                string CreateSQL = "";
                // Only SQL Server and MS Access have a table definition. For any other database
                // type CreateSQL stays empty, and that empty string is executed.
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                   + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");
            }
        }

        /// <summary>
        /// Clears recalculation markers over a date range: for every employee when EmployeeId is
        /// empty, otherwise for that employee only. AccountName is passed to the executor for both
        /// the delete and the fallback table creation.
        /// </summary>
        public void UpdateAttendanceEntryDateRange(string EmployeeId, string FromDate, string ToDate, string AccountName = "")
        {

            try
            {
                FromDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
                ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
                if (EmployeeId == "")
                {
                    string strSQLTemp = "Delete from EmployeeAttendanceEntry where  AttendanceDate " +
                                   "between #" + FromDate + "# and #" + ToDate + "#";

                    eTime_ExecuteNonQuery(strSQLTemp, AccountName);
                }
                else
                {

                    string strSQLTemp = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate " +
                                   "between #" + FromDate + "# and #" + ToDate + "#";

                    eTime_ExecuteNonQuery(strSQLTemp, AccountName);
                }
            }
            catch (Exception)
            {
                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                   + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, AccountName);
            }
        }

        /// <summary>
        /// Looks up the employee by EmployeeCode and clears that employee's markers in the range. A
        /// null lookup keeps the id 0, so only markers for employee 0 are deleted. A lookup that
        /// returns DBNull gives an empty string through ToString and takes the all-employees
        /// branch. Any exception is swallowed without creating the table.
        /// </summary>
        public void UpdateAttendanceEntryDateRangeByEmployeeCode(string EmployeeCode, string FromDate, string ToDate)
        {
            try
            {
                string strSQLTemp = "Select EmployeeId from Employees where EmployeeCode='" + EmployeeCode + "'";

                object oEmployeeId = eTime_ExecuteScalar(strSQLTemp, "");

                string EmployeeId = "0";
                if (oEmployeeId != null)
                {
                    EmployeeId = oEmployeeId.ToString();
                }

                FromDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
                ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
                if (EmployeeId == "")
                {
                    strSQLTemp = "Delete from EmployeeAttendanceEntry where  AttendanceDate " +
                                   "between #" + FromDate + "# and #" + ToDate + "#";

                    eTime_ExecuteNonQuery(strSQLTemp, "");
                }
                else
                {

                    strSQLTemp = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate " +
                                   "between #" + FromDate + "# and #" + ToDate + "#";

                    eTime_ExecuteNonQuery(strSQLTemp, "");
                }
            }
            catch (Exception)
            {

                return;
            }
        }

        /// <summary>
        /// Works like the EmployeeCode variant but is keyed by EmployeeCodeInDevice, and its catch
        /// tries to create the table.
        /// </summary>
        public void UpdateAttendanceEntryDateRangeByEmployeeCodeInDevice(string EmployeeCodeInDevice, string FromDate, string ToDate)
        {
            try
            {
                string strSQLTemp = "Select EmployeeId from Employees where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";

                object oEmployeeId = eTime_ExecuteScalar(strSQLTemp, "");

                string EmployeeId = "0";
                if (oEmployeeId != null)
                {
                    EmployeeId = oEmployeeId.ToString();
                }

                FromDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
                ToDate = Convert.ToDateTime(ToDate).ToString("yyyy-MM-dd");
                if (EmployeeId == "")
                {
                    strSQLTemp = "Delete from EmployeeAttendanceEntry where  AttendanceDate " +
                                   "between #" + FromDate + "# and #" + ToDate + "#";

                    eTime_ExecuteNonQuery(strSQLTemp, "");
                }
                else
                {

                    strSQLTemp = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate " +
                                   "between #" + FromDate + "# and #" + ToDate + "#";

                    eTime_ExecuteNonQuery(strSQLTemp, "");
                }

            }
            catch (Exception)
            {
                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                  + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");
            }

        }


        /// <summary>
        /// Clears one employee's marker for a single day. The date is normalised inside the try, so
        /// an unparseable date lands in the table-creation catch.
        /// </summary>
        public void UpdateAttendanceEntryByDate(string EmployeeId, string FromDate)
        {
            try
            {

                FromDate = Convert.ToDateTime(FromDate).ToString("yyyy-MM-dd");
                string strSQLTemp = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate = " +
                               "#" + FromDate + "#";

                eTime_ExecuteNonQuery(strSQLTemp, "");

            }
            catch (Exception)
            {
                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                   + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");
            }
        }

        /// <summary>
        /// Clears markers on one date for the employee with this EmployeeCode, or for all employees
        /// when the code is null or empty. An unknown code keeps the id 0.
        /// </summary>
        public void UpdateAttendanceEntryByEmployeeCode(string EmployeeCode, string AttendanceDate, int IsRecalRequired)
        {

            try
            {
                AttendanceDate = Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd");
                if (!string.IsNullOrEmpty(EmployeeCode))
                {
                    string strSQL = "Select EmployeeId from Employees where EmployeeCode='" + EmployeeCode + "'";
                    object oEmployeeId = eTime_ExecuteScalar(strSQL, "");

                    string EmployeeId = "0";
                    if (oEmployeeId != null)
                    {
                        EmployeeId = oEmployeeId.ToString();
                    }

                    strSQL = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDate + "#";
                    eTime_ExecuteNonQuery(strSQL, "");
                }
                else
                {
                    string strSQL = "Delete from EmployeeAttendanceEntry where AttendanceDate=#" + AttendanceDate + "#";
                    eTime_ExecuteNonQuery(strSQL, "");

                }
            }
            catch (Exception)
            {
                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                   + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");
            }
        }

        /// <summary>
        /// Same single-date clearing keyed by EmployeeCodeInDevice, with the same empty-code rule
        /// and fallback creation.
        /// </summary>
        public void UpdateAttendanceEntryByEmployeeCodeInDevice(string EmployeeCodeInDevice, string AttendanceDate, int IsRecalRequired)
        {

            try
            {
                AttendanceDate = Convert.ToDateTime(AttendanceDate).ToString("yyyy-MM-dd");

                if (!string.IsNullOrEmpty(EmployeeCodeInDevice))
                {
                    string strSQL = "Select EmployeeId from Employees where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
                    object oEmployeeId = eTime_ExecuteScalar(strSQL, "");

                    string EmployeeId = "0";
                    if (oEmployeeId != null)
                    {
                        EmployeeId = oEmployeeId.ToString();
                    }


                    strSQL = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDate + "#";
                    eTime_ExecuteNonQuery(strSQL, "");
                }
                else
                {
                    string strSQL = "Delete from EmployeeAttendanceEntry where  AttendanceDate=#" + AttendanceDate + "#";
                    eTime_ExecuteNonQuery(strSQL, "");

                }

            }
            catch (Exception)
            {
                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                   + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");
            }
        }

        /// <summary>
        /// Clears every marker for every employee and date.
        /// </summary>
        public void UpdateAttendanceEntryForMasterChanges()
        {
            try
            {
                string strSQL = "Delete from EmployeeAttendanceEntry";
                eTime_ExecuteNonQuery(strSQL, "");

            }
            catch (Exception)
            {
                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                   + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");

            }
        }

        /// <summary>
        /// Clears all markers of one employee. Exceptions are swallowed, and there is no
        /// table-creation fallback.
        /// </summary>
        public void UpdateAttendanceEntryForMasterChangesByEmployeeId(string EmployeeId)
        {
            try
            {
                string strSQL = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId;
                eTime_ExecuteNonQuery(strSQL, "");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears all markers of the employee with this device code. A null or empty code does
        /// nothing.
        /// </summary>
        public void UpdateAttendanceEntryForMasterChangesByEmployeeCodeInDevice(string EmployeeCodeInDevice)
        {

            try
            {
                if (!string.IsNullOrEmpty(EmployeeCodeInDevice))
                {
                    string strSQL = "Select EmployeeId from Employees where EmployeeCodeInDevice='" + EmployeeCodeInDevice + "'";
                    object oEmployeeId = eTime_ExecuteScalar(strSQL, "");

                    string EmployeeId = "0";
                    if (oEmployeeId != null)
                    {
                        EmployeeId = oEmployeeId.ToString();
                    }

                    strSQL = "Delete from EmployeeAttendanceEntry where EmployeeId=" + EmployeeId;
                    eTime_ExecuteNonQuery(strSQL, "");
                }

            }
            catch (Exception)
            {

                string CreateSQL = "";
                if (DatabaseType.Equals("SQL Server"))
                {
                    CreateSQL = "Create table dbo.EmployeeAttendanceEntry(EmployeeAttendanceEntryId   int identity(1,1), "
                   + "EmployeeId int not null, AttendanceDate DateTime not null,IsRecalRequired int Not Null)";
                }
                else if (DatabaseType.Equals("MS Access"))
                {

                    CreateSQL = "Create table EmployeeAttendanceEntry(EmployeeAttendanceEntryId AUTOINCREMENT Not Null Primary key,"
                  + "EmployeeId Number,AttendanceDate DateTime,IsRecalRequired Number)";
                }

                eTime_ExecuteNonQuery(CreateSQL, "");
            }
        }

        /// <summary>
        /// Stores a manual overtime value in minutes for one employee and day and sets
        /// IsOverTimeOverride to 1, which IsOverTimeOverride then reports. OverTimeE must be
        /// numeric text, because it is also converted for the HH:MM field (90 gives 01:30). The
        /// lock check uses the global overload without the employee. An empty string means the
        /// update ran.
        /// </summary>
        public string UpdateAttendanceLogOverTime(string EmployeeId, string AttendanceDate, string OverTimeE)
        {
            AttMonthDAL objAttMonth = new AttMonthDAL();

            if (objAttMonth.IsAttendanceLocked(AttendanceDate, AttendanceDate))
            {
                return "Attendance is locked";
            }
            String strSQL;
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).Month.ToString() + "_" + Convert.ToDateTime(AttendanceDate).Year.ToString();
            SettingsDAL ObjSettingsManagement = new SettingsDAL();
            if (ObjSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", ""))
            {
                AttTable = "AttendanceLogs";
            }
            string AttTime = ConvertMinuteToProperFormat(Convert.ToDouble(OverTimeE));


            // OverTimeE, OverTime and OverTime2 get the value and OverTime1 and OverTime3 are set
            // to 0, the same split UpDateAttendanceOverride uses.
            strSQL = "Update " + AttTable + " set OverTimeHHMM='" + AttTime + "',OverTimeE='" + OverTimeE + "',OverTime='" + OverTimeE
               + "',OverTime2='" + OverTimeE + "',OverTime1=0,OverTime3=0,IsOverTimeOverride=1 where AttendanceDate='" + AttendanceDate + "'" + " and EmployeeId=" + EmployeeId;

            eTime_ExecuteNonQuery(strSQL, "");

            return "";
        }

        /// <summary>
        /// Clears a manual overtime: every overtime column goes to 0, the HH:MM text to 00:00 and
        /// IsOverTimeOverride to 0. The same global lock check runs first.
        /// </summary>
        public string DeleteAttendanceLogOverTime(string EmployeeId, string AttendanceDate)
        {
            AttMonthDAL objAttMonth = new AttMonthDAL();

            if (objAttMonth.IsAttendanceLocked(AttendanceDate, AttendanceDate))
            {
                return "Attendance is locked";
            }
            String strSQL;
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).Month.ToString() + "_" + Convert.ToDateTime(AttendanceDate).Year.ToString();
            SettingsDAL ObjSettingsManagement = new SettingsDAL();
            if (ObjSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", ""))
            {
                AttTable = "AttendanceLogs";
            }
            strSQL = "Update " + AttTable + " set OverTimeHHMM='00:00',OverTimeE='0',OverTime='0',OverTime1='0'" +
                ",OverTime2=0,OverTime3=0,IsOverTimeOverride=0 where AttendanceDate='" + AttendanceDate + "'" + " and EmployeeId=" + EmployeeId;



            eTime_ExecuteNonQuery(strSQL, "");

            return "";
        }

        // This is to get the employee ids
        public List<string> GetEmployeesIds(string Attendancelogs_filterExpression)
        {
            // Returns one EmployeeId per matching row of the single AttendanceLogs table, in query
            // order and with repeats when an employee has several rows. The filter text is
            // appended after where unchanged.
            List<string> emp = new List<string>();
            string strSQL = string.Empty;
            strSQL = "select EmployeeId from AttendanceLogs where " + Attendancelogs_filterExpression;
            DataTable dtEmployees = eTime_ReturnDataTable(strSQL, "");
            foreach (DataRow item in dtEmployees.Rows)
            {
                emp.Add(item["EmployeeId"].ToString());
            }
            dtEmployees.Dispose();
            return emp;
        }

        //  This method is to get the employee details
        public DataTable GetEmployees(string Attendancelogs_filterExpression)
        {
            // Runs the inherited vw_AttCalculation_AttendanceLogs select text with the caller's
            // filter appended after a where. That text must therefore end where a where clause can
            // follow.
            DataTable dtEmployess = new DataTable();
            string strSQL = string.Empty;
            strSQL = vw_AttCalculation_AttendanceLogs + " where " + Attendancelogs_filterExpression;
            eTime_FillDataTable(strSQL, "", dtEmployess, "");
            return dtEmployess;
        }

        /// <summary>
        /// Reads the status fields and the weekly-off and holiday flags for one employee and day,
        /// from the single AttendanceLogs table only. With no row, the returned object keeps its
        /// defaults. WeeklyOff and Holiday must not be null, because Convert.ToInt32 throws on
        /// DBNull.
        /// </summary>
        public ProcessAttLogs GetEmployeeAttendanceLogsByEmployeeIdAttDate(string EmployeeId, string AttendanceDate)
        {
            string strSQL = string.Empty;
            ProcessAttLogs objAttendanceLog = new ProcessAttLogs();
            strSQL = "Select * from AttendanceLogs where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDate + "#";
            DataTable dtAttendance = eTime_ReturnDataTable(strSQL, "");
            if (dtAttendance.Rows.Count > 0)
            {
                objAttendanceLog.Status = dtAttendance.Rows[0]["Status"].ToString();
                objAttendanceLog.StatusCode = dtAttendance.Rows[0]["StatusCode"].ToString();
                objAttendanceLog.DetailedStatus = dtAttendance.Rows[0]["DetailedStatus"].ToString();
                objAttendanceLog.DetailedStatusCode = dtAttendance.Rows[0]["DetailedStatusCode"].ToString();
                objAttendanceLog.WeeklyOff = Convert.ToInt32(dtAttendance.Rows[0]["WeeklyOff"]);
                objAttendanceLog.Holiday = Convert.ToInt32(dtAttendance.Rows[0]["Holiday"]);
            }
            dtAttendance.Dispose();
            return objAttendanceLog;
        }

        /// <summary>
        /// Reads one day's attendance from the month table or the single table. It then checks
        /// PreserveEmployeeAttendance for any override whose AttendanceDate-to-ToDate span contains
        /// the date, setting IsPreserveAttendance and, when one exists, Remarks.
        /// </summary>
        public ProcessAttLogs GetEmployeeAttendanceLogsByEmployeeIdAttDateForMultiTable(string EmployeeId, string AttendanceDate)
        {

            SettingsDAL objSettingsManagement = new SettingsDAL();
            bool IsSingleAttTable = objSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");

            string strSQL = string.Empty;
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).Month.ToString() + "_" + Convert.ToDateTime(AttendanceDate).Year.ToString();
            if (IsSingleAttTable)
            {
                AttTable = "AttendanceLogs";
            }
            ProcessAttLogs objAttendanceLog = new ProcessAttLogs();
            strSQL = "Select * from " + AttTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDate + "#";
            DataTable dtAttendance = eTime_ReturnDataTable(strSQL, "");
            if (dtAttendance.Rows.Count > 0)
            {
                // The (SE) and (ME) markers are removed from the stored in and out text so only
                // the time remains.
                objAttendanceLog.PunchInTime = Convert.ToString(dtAttendance.Rows[0]["InTime"]).Replace("(SE)", "").Replace("(ME)", "");
                objAttendanceLog.PunchOutTime = Convert.ToString(dtAttendance.Rows[0]["OutTime"]).Replace("(SE)", "").Replace("(ME)", "");
                objAttendanceLog.ShiftId = Convert.ToInt32(dtAttendance.Rows[0]["ShiftId"]);
                objAttendanceLog.Status = dtAttendance.Rows[0]["Status"].ToString();
                objAttendanceLog.LateAppearBy = Convert.ToInt32(dtAttendance.Rows[0]["LateBy"]);
                objAttendanceLog.EarlyDepartureBy = Convert.ToInt32(dtAttendance.Rows[0]["EarlyBy"]);
                objAttendanceLog.OverTimeE = Convert.ToInt32(dtAttendance.Rows[0]["OverTimeE"]);
                objAttendanceLog.WorkingHours = Convert.ToInt32(dtAttendance.Rows[0]["Duration"]);
                objAttendanceLog.StatusCode = dtAttendance.Rows[0]["StatusCode"].ToString();
                objAttendanceLog.DetailedStatus = dtAttendance.Rows[0]["DetailedStatus"].ToString();
                objAttendanceLog.DetailedStatusCode = dtAttendance.Rows[0]["DetailedStatusCode"].ToString();
                objAttendanceLog.WeeklyOff = Convert.ToInt32(dtAttendance.Rows[0]["WeeklyOff"]);
                objAttendanceLog.Holiday = Convert.ToInt32(dtAttendance.Rows[0]["Holiday"]);
                objAttendanceLog.Present = Convert.ToDouble(dtAttendance.Rows[0]["Present"]);
                objAttendanceLog.Absent = Convert.ToDouble(dtAttendance.Rows[0]["Absent"]);
            }
            dtAttendance.Dispose();
            // Range test: an override from the 3rd to the 5th counts for the 4th.
            // IsAttendanceOverride, by contrast, matches only the start date.
            strSQL = "Select count(*) from PreserveEmployeeAttendance where EmployeeId=" + EmployeeId + " and #" + AttendanceDate + "# between AttendanceDate and ToDate";
            int result = eTime_ExecuteScalarInt(strSQL, "");
            if (result == 0)
            {
                objAttendanceLog.IsPreserveAttendance = 0;
            }
            else
            {
                objAttendanceLog.IsPreserveAttendance = 1;
            }
            if (objAttendanceLog.IsPreserveAttendance == 1)
            {
                strSQL = "Select Remarks from PreserveEmployeeAttendance where EmployeeId=" + EmployeeId + " and #" + AttendanceDate + "# between AttendanceDate and ToDate";
                // When several overrides cover the date, the remark comes from whichever row the
                // scalar query returns first.
                objAttendanceLog.Remarks = eTime_ExecuteScalarStr(strSQL, "");
            }
            return objAttendanceLog;
        }

        /// <summary>
        /// True only when an override starts exactly on the date. An override that covers the date
        /// from an earlier start is not counted.
        /// </summary>
        public bool IsAttendanceOverride(string EmployeeId, string AttendanceDate)
        {
            string strSQL;
            strSQL = "Select count(*) from PreserveEmployeeAttendance where EmployeeId=" + EmployeeId + " and #" + AttendanceDate + "# = AttendanceDate";
            int result = eTime_ExecuteScalarInt(strSQL, "");
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the IsOverTimeOverride flag, set by UpdateAttendanceLogOverTime, in the month or
        /// single table for the employee and day.
        /// </summary>
        public bool IsOverTimeOverride(string EmployeeId, string AttendanceDate)
        {
            SettingsDAL obj = new SettingsDAL();

            string strSQL;
            bool IsSingleTable = obj.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).Month.ToString() + "_" + Convert.ToDateTime(AttendanceDate).Year.ToString();
            if (IsSingleTable)
            {
                AttTable = "AttendanceLogs";
            }
            strSQL = "Select count(*) from " + AttTable + " where IsOverTimeOverride=1 and EmployeeId=" + EmployeeId + " and #" + AttendanceDate + "# = AttendanceDate";
            int result = eTime_ExecuteScalarInt(strSQL, "");
            if (result > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a full attendance override for one employee and day from a ProcessAttLogs. It
        /// stops with a message when the day is locked for that employee. It then replaces the
        /// day's PreserveEmployeeAttendance row, deleting it and inserting a one-day row only when
        /// IsPreserveAttendance is set, and finally updates the attendance row. An empty string
        /// means the statements ran, whether or not a row matched.
        /// </summary>
        public string OverrideEmployeeAttendance(ProcessAttLogs objAttendanceLogs)
        {
            AttMonthDAL objAttMonth = new AttMonthDAL();

            if (objAttMonth.IsAttendanceLocked(objAttendanceLogs.ProcessAttDate, objAttendanceLogs.ProcessAttDate, objAttendanceLogs.EmployeeId.ToString()))
            {
                return "Attendance has been locked for the given date range";
            }


            SettingsDAL objSettingsManagement = new SettingsDAL();
            bool IsSingleAttTabe = objSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", "");
            String strSQL;

            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Month.ToString() + "_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year.ToString();
            if (IsSingleAttTabe)
            {
                AttTable = "AttendanceLogs";
            }
            // OverTime is written with OverTimeE's value, so the object's own OverTime is not
            // used. The date is compared as quoted text.
            strSQL = "Update " + AttTable + " set Status='" + objAttendanceLogs.Status + "',StatusCode='" + objAttendanceLogs.StatusCode
                + "',InTime='" + objAttendanceLogs.PunchInTime + "',OutTime='" + objAttendanceLogs.PunchOutTime
                + "',LateBy='" + objAttendanceLogs.LateAppearBy.ToString() + "',EarlyBy='" + objAttendanceLogs.EarlyDepartureBy.ToString()
                + "',OverTimeE='" + objAttendanceLogs.OverTimeE.ToString()
                + "',OverTime='" + objAttendanceLogs.OverTimeE.ToString()
                + "',Duration='" + objAttendanceLogs.WorkingHours.ToString() + "',Present='" + objAttendanceLogs.Present.ToString()
                + "',Absent='" + objAttendanceLogs.Absent.ToString() + "',Holiday='" + objAttendanceLogs.Holiday.ToString()
                + "',WeeklyOff='" + objAttendanceLogs.WeeklyOff.ToString() + "',IsonSpecialOff='" + objAttendanceLogs.IsonSpecialOff.ToString()
                + "',OverTimeHHMM='" + objAttendanceLogs.OverTimeHHMM + "',DurationHHMM='" + objAttendanceLogs.DurationHHMM
                + "',TotalDurationInHHMM='" + objAttendanceLogs.TotalDurationInHHMM + "',LateGoingInHHMM='" + objAttendanceLogs.LateGoingInHHMM
                + "',EarlyComingInHHMM='" + objAttendanceLogs.EarlyComingInHHMM
                + "' where AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "'" + " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();



            // Only a preserve row that starts on this date is removed. One that starts earlier and
            // covers this date stays.
            string strSQLTemp = "Delete from PreserveEmployeeAttendance " +
                                          "where AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "'" +
                                          " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();

            eTime_ExecuteNonQuery(strSQLTemp, "");

            if (Convert.ToBoolean(objAttendanceLogs.IsPreserveAttendance))
            {
                // The new preserve row spans just this day, with ToDate equal to AttendanceDate.
                // Its remark goes through EscapeSqlValue.
                strSQLTemp = "Insert into PreserveEmployeeAttendance(AttendanceDate,EmployeeId,Remarks,ToDate) values(#"
                                                   + objAttendanceLogs.ProcessAttDate + "# ," + objAttendanceLogs.EmployeeId.ToString()
                                                   + ",'" + EscapeSqlValue(objAttendanceLogs.PreserveRemarks) + "' ,#"
                                                   + objAttendanceLogs.ProcessAttDate + "#)";
                eTime_ExecuteNonQuery(strSQLTemp, "");
            }

            // The attendance update runs last, after the preserve record has changed.
            eTime_ExecuteNonQuery(strSQL, "");
            return "";
        }

        /// <summary>
        /// Lighter override for imported data. It updates only the status, status code and the
        /// present, absent, holiday and weekly-off counters, with the same preserve-row
        /// replacement. There is no lock check, and the preserve row is written without ToDate.
        /// </summary>
        public void OverrideEmployeeAttendanceFromExcel(ProcessAttLogs objAttendanceLogs)
        {
            String strSQL;
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Month.ToString() + "_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year.ToString();
            SettingsDAL objSettingsManagement = new SettingsDAL();
            if (objSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", ""))
            {
                AttTable = "AttendanceLogs";
            }

            strSQL = "Update " + AttTable + " set Status='" + objAttendanceLogs.Status + "',StatusCode='" + objAttendanceLogs.StatusCode
               + "',Present='" + objAttendanceLogs.Present.ToString() + "',Absent='" + objAttendanceLogs.Absent.ToString() + "',Holiday='" + objAttendanceLogs.Holiday.ToString()
               + "',WeeklyOff='" + objAttendanceLogs.WeeklyOff.ToString()

               + "' where AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "'" + " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();



            string strSQLTemp = "Delete from PreserveEmployeeAttendance " +
                                         "where AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "'" +
                                         " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();

            eTime_ExecuteNonQuery(strSQLTemp, "");

            if (Convert.ToBoolean(objAttendanceLogs.IsPreserveAttendance))
            {
                strSQLTemp = "Insert into PreserveEmployeeAttendance(AttendanceDate,EmployeeId,Remarks) values(#"
                                                   + objAttendanceLogs.ProcessAttDate + "# ," + objAttendanceLogs.EmployeeId.ToString()
                                                   + ",'" + EscapeSqlValue(objAttendanceLogs.PreserveRemarks) + "')";
                eTime_ExecuteNonQuery(strSQLTemp, "");

            }

            eTime_ExecuteNonQuery(strSQL, "");
        }

        /// <summary>
        /// Replaces the LOP reversal row for one employee and date with imported values. Every
        /// value except the employee id is quoted text, and the date goes between # delimiters.
        /// </summary>
        public void OverrideEmployeeLOPReversalFromExcel(string EmployeeId, string AttendanceDate, string PayrollMonth, string UnitValue, string Status, string LastupdatedOn,
            string LastUpdatedBy)
        {
            string strSQLTemp = "Delete from EmployeeLOPReversalDetails " +
                                         "where AttendanceDate='" + AttendanceDate + "'" +
                                         " and EmployeeId=" + EmployeeId;

            eTime_ExecuteNonQuery(strSQLTemp, "");

            strSQLTemp = "Insert into EmployeeLOPReversalDetails(AttendanceDate,EmployeeId,PayrollMonth,UnitValue,Status,LastupdatedOn,LastUpdatedBy) values(#"
                                               + AttendanceDate + "# ," + EmployeeId.ToString()
                                               + ",'" + PayrollMonth + "' ,'"
                                               + UnitValue + "','" + Status + "','" + LastupdatedOn + "','" + LastUpdatedBy + "')";
            eTime_ExecuteNonQuery(strSQLTemp, "");


        }

        /// <summary>
        /// Chooses the lock rule from the IsAttLockByCompany setting. When it is on, the
        /// employee-specific overload of AttMonthDAL.IsAttendanceLocked decides; otherwise the
        /// global one does. Exactly one check runs per call.
        /// </summary>
        public bool IsAttendanceLocked(string FromDate, string ToDate, string EmployeeId)
        {
            SettingsDAL objSettingsManagement = new SettingsDAL();
            bool IsAttLockByCompany = objSettingsManagement.GetSettingsScalerBool("MasterSettings", "IsAttLockByCompany", "");
            AttMonthDAL objAttMonth = new AttMonthDAL();
            if (IsAttLockByCompany && objAttMonth.IsAttendanceLocked(FromDate, ToDate, EmployeeId))
            {
                return true;
            }
            if (!IsAttLockByCompany && objAttMonth.IsAttendanceLocked(FromDate, ToDate))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes a complete attendance override for one employee and day; UpDateAttendanceOverride
        /// calls it once per day. Only P, A and ½P are accepted, checked before any write. It then
        /// replaces the day's preserve row with the raw imported shift, times and status, updates
        /// the attendance row and adds an audit log entry. An empty string means success. There is
        /// no lock check here.
        /// </summary>
        public string EmployeeAttendanceOverrideFromExcel(ProcessAttLogs objAttendanceLogs)
        {
            String strSQL;
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Month.ToString() + "_" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).Year.ToString();
            SettingsDAL obj = new SettingsDAL();
            if (obj.GetSettingsScalerBool("MasterSettings", "IsSingleAttTable", ""))
            {
                AttTable = "AttendanceLogs";
            }

            // A rejected code returns this text without touching any table.
            if (objAttendanceLogs.StatusCode != "P" && objAttendanceLogs.StatusCode != "A" && objAttendanceLogs.StatusCode != "½P")
            {
                return "Possible Status code for Attendance Override is P,A,½P";
            }

            // Unlike OverrideEmployeeAttendance, this writes OverTime1 to OverTime3, the shift,
            // the punch date-times, the leave fields and Remarks from the object. Only
            // PreserveRemarks and the Excel fields pass through EscapeSqlValue, in the preserve
            // insert below.
            strSQL = "Update " + AttTable + " set Status='" + objAttendanceLogs.Status + "',StatusCode='" + objAttendanceLogs.StatusCode
               + "',InTime='" + objAttendanceLogs.PunchInTime + "',OutTime='" + objAttendanceLogs.PunchOutTime
               + "',LateBy='" + objAttendanceLogs.LateAppearBy.ToString() + "',EarlyBy='" + objAttendanceLogs.EarlyDepartureBy.ToString()
               + "',OverTimeE='" + objAttendanceLogs.OverTimeE.ToString()
               + "',Duration='" + objAttendanceLogs.WorkingHours.ToString() + "',Present='" + objAttendanceLogs.Present.ToString()
               + "',Absent='" + objAttendanceLogs.Absent.ToString() + "',Holiday='" + objAttendanceLogs.Holiday.ToString()
               + "',WeeklyOff='" + objAttendanceLogs.WeeklyOff.ToString() + "',IsonSpecialOff='" + objAttendanceLogs.IsonSpecialOff.ToString()
               + "',OverTimeHHMM='" + objAttendanceLogs.OverTimeHHMM + "',DurationHHMM='" + objAttendanceLogs.DurationHHMM
               + "',TotalDurationInHHMM='" + objAttendanceLogs.TotalDurationInHHMM + "'" + ",ShiftId='" + objAttendanceLogs.ShiftId.ToString()
               + "',BeginTime='" + objAttendanceLogs.BeginTime + "'" + ",EndTime='" + objAttendanceLogs.EndTime
               + "',ReportPunchRecords='" + objAttendanceLogs.ReportPunchRecords + "',InTimeDateTime='" + objAttendanceLogs.InTimeDateTime
               + "',OutTimeDateTime='" + objAttendanceLogs.OutTimeDateTime + "',LateGoingInHHMM='" + objAttendanceLogs.LateGoingInHHMM
               + "',EarlyComingInHHMM='" + objAttendanceLogs.EarlyComingInHHMM + "',LeaveType='" + objAttendanceLogs.LeaveType
               + "',LeaveTypeId='" + objAttendanceLogs.LeaveTypeId.ToString() + "',LeaveTypeId2='" + objAttendanceLogs.LeaveTypeId2.ToString()
               + "',LeaveStatus='" + objAttendanceLogs.LeaveStatus + "',LeaveStatus2='" + objAttendanceLogs.LeaveStatus2
               + "',Remarks='" + objAttendanceLogs.Remarks + "',IsOnCompOff='" + objAttendanceLogs.IsOnCompOff.ToString()
               + "',IsOnLeave='" + objAttendanceLogs.IsOnLeave.ToString()
               + "',OverTime='" + objAttendanceLogs.OverTime.ToString()
               + "',OverTime1='" + objAttendanceLogs.OverTime1.ToString()
               + "',OverTime2='" + objAttendanceLogs.OverTime2.ToString()
               + "',OverTime3='" + objAttendanceLogs.OverTime3.ToString()
               + "' where AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "'" + " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();



            string strSQLTemp = "Delete from PreserveEmployeeAttendance " +
                                         "where AttendanceDate='" + objAttendanceLogs.ProcessAttDate + "'" +
                                         " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();

            eTime_ExecuteNonQuery(strSQLTemp, "");

            if (Convert.ToBoolean(objAttendanceLogs.IsPreserveAttendance))
            {
                // The preserve row stores the raw imported shift, in, out and status text together
                // with a LastModifiedDate in local server time, and spans only this day.
                strSQLTemp = "Insert into PreserveEmployeeAttendance(AttendanceDate,ToDate,EmployeeId,Remarks,ExcelShiftCode,ExcelInTime,ExcelOutTime,ExcelStatusCode,LastModifiedDate) values(#"
                                                   + objAttendanceLogs.ProcessAttDate + "# ,#" + objAttendanceLogs.ProcessAttDate + "#," + objAttendanceLogs.EmployeeId.ToString()
                                                   + ",'" + EscapeSqlValue(objAttendanceLogs.PreserveRemarks) + "','" + EscapeSqlValue(objAttendanceLogs.ExcelShiftCode) + "','" + EscapeSqlValue(objAttendanceLogs.ExcelInTime) +
                                                   "','" + EscapeSqlValue(objAttendanceLogs.ExcelOutTime) + "','" + EscapeSqlValue(objAttendanceLogs.ExcelStatusCode) + "','" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                                                    "')";
                eTime_ExecuteNonQuery(strSQLTemp, "");

            }

            eTime_ExecuteNonQuery(strSQL, "");

            LoggingDAL objLogging = new LoggingDAL();
            // Logged after the attendance update, with the employee id.
            objLogging.InserLog("EmployeeAttendance Overrided for  Date=" + objAttendanceLogs.ProcessAttDate, objAttendanceLogs.EmployeeId.ToString(), "0");
            return "";
        }

        /// <summary>
        /// Sums the Absent value of every row in the range whose Absent is above zero; rows of 1,
        /// 0.5 and 1 give 2.5. The grid helper gets the same from and to dates, and the filter
        /// places them in # literals as passed.
        /// </summary>
        public double GetAbsentDaysByEmployeeIdAndMonth(string EmployeeId, string FromDate, string ToDate)
        {
            String strSQL;
            strSQL = string.Empty;
            DataGridDAL objGridDataDAL = new DataGridDAL();
            string filter = "Employees.EmployeeId=" + EmployeeId + " and Absent>0 and AttendanceDate between #" + FromDate + "# and #" + ToDate + "#";
            DataTable dtAttendanceLogs = objGridDataDAL.getDataGridRecords("AttendanceLogs", filter, FromDate, ToDate, "");
            double Value = 0;
            foreach (DataRow dr in dtAttendanceLogs.Rows)
            {
                Value = Value + Convert.ToDouble(dr["Absent"]);
            }

            return Value;
        }

        /// <summary>
        /// Returns the attendance status and punches of an employee on a date from the monthly or single attendance table
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <param name="AttendanceDate"></param>
        /// <returns></returns>
        public ProcessAttLogs GetEmployeeAttendanceLogsByEmployeeIdAttDateMultiTable(string EmployeeId, string AttendanceDate)
        {
            string strSQL = string.Empty;
            ProcessAttLogs objAttendanceLog = new ProcessAttLogs();
            string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceDate).ToString("M_yyyy");
            SettingsDAL objSettingsManagement = new SettingsDAL();
            // Single-table mode is read here as the setting converted to Int16 and compared with
            // 1. A setting value that is not numeric throws before the try.
            if (Convert.ToInt16(objSettingsManagement.GetSettingsScaler("MasterSettings", "IsSingleAttTable", "")) == 1)
            {
                AttTable = "AttendanceLogs";
            }


            // Any exception while reading, such as a missing month table, is swallowed. The object
            // is returned with whatever fields were set before it.
            try
            {
                strSQL = "Select * from " + AttTable + " where EmployeeId=" + EmployeeId + " and AttendanceDate=#" + AttendanceDate + "#";
                DataTable dtAttendance = eTime_ReturnDataTable(strSQL, "");
                if (dtAttendance.Rows.Count > 0)
                {
                    objAttendanceLog.Status = dtAttendance.Rows[0]["Status"].ToString();
                    objAttendanceLog.StatusCode = dtAttendance.Rows[0]["StatusCode"].ToString();
                    objAttendanceLog.DetailedStatus = dtAttendance.Rows[0]["DetailedStatus"].ToString();
                    objAttendanceLog.DetailedStatusCode = dtAttendance.Rows[0]["DetailedStatusCode"].ToString();
                    objAttendanceLog.WeeklyOff = Convert.ToInt16(dtAttendance.Rows[0]["WeeklyOff"]);
                    objAttendanceLog.Holiday = Convert.ToInt16(dtAttendance.Rows[0]["Holiday"]);
                    objAttendanceLog.PunchInTime = Convert.ToString(dtAttendance.Rows[0]["InTime"]);
                    objAttendanceLog.PunchOutTime = Convert.ToString(dtAttendance.Rows[0]["OutTime"]);
                    objAttendanceLog.PunchRecords = Convert.ToString(dtAttendance.Rows[0]["PunchRecords"]);
                }
            }
            catch (Exception)
            {
            }
            return objAttendanceLog;
        }

        /// <summary>
        /// Applies an approved attendance override day by day from ProcessAttDate through ToDate,
        /// then records the decision on the preserve row. For each day it reads WeeklyOff and
        /// Holiday: a weekly off becomes Present On WeeklyOff (WOP), a holiday becomes Present On
        /// Holiday (HOP), and any other day gets the requested status. When the employee's category
        /// auto-grants comp-off, weekly-off and holiday days also have their comp-off grant
        /// replaced. A declined override writes no attendance and only updates the preserve row.
        /// </summary>
        public void SaveOverrideEmployeeAttendance(ProcessAttLogs objAttendanceLogs)
        {
            string strSQL;
            DateTime AttendanceFromDate = Convert.ToDateTime(objAttendanceLogs.ProcessAttDate);
            DateTime AttendanceToDate = Convert.ToDateTime(objAttendanceLogs.ToDate);
            bool IsAutoGrantCompOff = false;
            SettingsDAL objSettingsManagement = new SettingsDAL();
            // IsAutoGrantCompOff comes from the CategoryId passed in the ProcessAttLogs and is
            // read once for the whole range.
            strSQL = "Select IsAutoGrantCompOff from Categories where CategoryId=" + objAttendanceLogs.CategoryId.ToString();
            IsAutoGrantCompOff = eTime_ExecuteScalarbool(strSQL, "");

            bool IsSingleTable = objSettingsManagement.GetSettingsScalerBool("mastersettings", "IsSingleAttTable", "");
            if (Convert.ToBoolean(objAttendanceLogs.IsApproved))
            {
                // The table is chosen per day, so a range that crosses a month end writes each day
                // into its own month table.
                for (; AttendanceFromDate <= AttendanceToDate; AttendanceFromDate = AttendanceFromDate.AddDays(1))
                {
                    string AttTable = "AttendanceLogs_" + Convert.ToDateTime(AttendanceFromDate).Month.ToString() + "_" + Convert.ToDateTime(AttendanceFromDate).Year.ToString();
                    if (IsSingleTable)
                    {
                        AttTable = "AttendanceLogs";
                    }

                    strSQL = "Select WeeklyOff,Holiday from " + AttTable + "  where AttendanceDate=#" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();
                    DataTable dtTemp = new DataTable();
                    eTime_FillDataTable(strSQL, "", dtTemp, "");
                    int WeeklyOff = 0;
                    int Holiday = 0;
                    // A day with no attendance row gets no status update. Its WeeklyOff and
                    // Holiday stay 0, so no comp-off change happens for it either.
                    if (dtTemp.Rows.Count > 0)
                    {
                        WeeklyOff = Convert.ToInt16(dtTemp.Rows[0]["WeeklyOff"]);
                        Holiday = Convert.ToInt16(dtTemp.Rows[0]["Holiday"]);

                        // Weekly off is tested before holiday, so a day flagged as both is marked
                        // WOP.
                        if (WeeklyOff == 1)
                        {


                            strSQL = "Update " + AttTable + " set Status='Present On WeeklyOff',StatusCode='WOP',Present='" + objAttendanceLogs.Present.ToString()
                               + "',Absent=" + objAttendanceLogs.Absent.ToString() + " where AttendanceDate=#" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();
                            eTime_ExecuteNonQuery(strSQL, "");


                        }
                        else if (Holiday == 1)
                        {
                            strSQL = "Update " + AttTable + " set Status='Present On Holiday',StatusCode='HOP',Present='" + objAttendanceLogs.Present.ToString()
                               + "',Absent=" + objAttendanceLogs.Absent.ToString() + " where AttendanceDate=#" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();
                            eTime_ExecuteNonQuery(strSQL, "");

                        }
                        else
                        {
                            strSQL = "Update " + AttTable + " set Status='" + objAttendanceLogs.Status + "',StatusCode='" + objAttendanceLogs.StatusCode
                                 + "',Present='" + objAttendanceLogs.Present.ToString() + "',Absent='" + objAttendanceLogs.Absent.ToString() + "' where AttendanceDate=#" + AttendanceFromDate.ToString("yyyy-MM-dd") + "# and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();

                            eTime_ExecuteNonQuery(strSQL, "");

                        }


                    }

                    if (IsAutoGrantCompOff)
                    {
                        if (Holiday == 1 || WeeklyOff == 1)
                        {
                            // Comp-off is re-granted rather than added. The earlier
                            // EligibleCompOff for the day is subtracted from the type 2 balance,
                            // the grant row is replaced with the new Present value, and that value
                            // is added back. Example: an earlier grant of 1 and a new half day
                            // give 1 − 1 + 0.5, a net change of −0.5. The balance row used is the
                            // one for the day's calendar year.
                            strSQL = "Select EligibleCompOff from EmployeeCompOffAutoGrant where EmployeeId=" + objAttendanceLogs.EmployeeId.ToString() + " and CompOffGrantDate=#" + AttendanceFromDate.ToString("yyyy-MM-dd") + "#";
                            Decimal dcCompOff = eTime_ExecuteScalarDecimal(strSQL, "");
                            string strYear = AttendanceFromDate.Year.ToString();

                            strSQL = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + dcCompOff.ToString() + " where LeaveTypeId=2" +
                            " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString() + " and LeaveYear=" + strYear;
                            eTime_ExecuteNonQuery(strSQL, "");

                            strSQL = "Delete from EmployeeCompOffAutoGrant where EmployeeId=" + objAttendanceLogs.EmployeeId.ToString() +
                                " and CompOffGrantDate=#" +
                                AttendanceFromDate.ToString("yyyy-MM-dd") + "#";
                            eTime_ExecuteNonQuery(strSQL, "");

                            strSQL = "Insert into EmployeeCompOffAutoGrant(CompOffGrantDate,EmployeeId,EligibleCompOff) values('" + AttendanceFromDate.ToString("yyyy-MM-dd")
                                + "','" + objAttendanceLogs.EmployeeId.ToString() + "','" + objAttendanceLogs.Present.ToString() + "')";
                            eTime_ExecuteNonQuery(strSQL, "");

                            strSQL = "Update EmployeesLeavesBalance set LeaveBalance=LeaveBalance+" + objAttendanceLogs.Present.ToString() + " where LeaveTypeId=2" +
                            " and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString() + " and LeaveYear=" + strYear;
                            eTime_ExecuteNonQuery(strSQL, "");


                        }
                    }
                }
            }

            // Runs for approvals and declines alike. It sets IsApproved and AppStatus on the
            // preserve row whose AttendanceDate and ToDate match the override range exactly.
            strSQL = "Update PreserveEmployeeAttendance set IsApproved=" + objAttendanceLogs.IsApproved.ToString() + ",AppStatus='" + objAttendanceLogs.AppStatus + "'"
                + " where AttendanceDate=#" + Convert.ToDateTime(objAttendanceLogs.ProcessAttDate).ToString("yyyy-MM-dd") + "#" +
                " and ToDate=#" + Convert.ToDateTime(objAttendanceLogs.ToDate).ToString("yyyy-MM-dd") + "#" +
                "  and EmployeeId=" + objAttendanceLogs.EmployeeId.ToString();
            eTime_ExecuteNonQuery(strSQL, "");
        }

        #endregion
    }
}

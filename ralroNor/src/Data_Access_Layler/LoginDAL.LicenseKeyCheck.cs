/*
 * Moves attendance logs into per-month tables, fills null columns with defaults, and works out
 * licence, trial and count limits, all through the shared query helpers inherited from
 * DatabaseGlobal. CheckLicenseKey reads the stored keys and trial date from MasterSettings. It
 * decodes device and employee limits, expiry and feature flags from the dash-separated key fields,
 * counts working employees and devices, and sets validity flags on the MasterDetail it is given.
 * Activation codes are built from a server and database identity or a machine identity, summed
 * byte by byte into a number, and padded with database-type codes; CheckLicenseKey compares the
 * key's activation field against them. GetNewLogicActivationcode can set the static
 * DatabaseGlobal.IsWebApplication to true, and every later check in the same process sees that
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using eTimeMate;

using ralroNor.Data_Access_Layler;

using System.IO;

using System.Net.NetworkInformation;
using ralroNor.ClassObj;
using System.Globalization;


namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : eTimeMate.DatabaseGlobal
    {

        /// <summary>
        /// Walks every calendar month between the oldest and newest row of DeviceLogs and moves
        /// that month's rows into a table named for the month, creating the table first.
        /// </summary>
        private void TransferLogstoMonthWiseTable()
        {
            // On an empty DeviceLogs both aggregates come back as one row of nulls rather than no
            // rows, which is why the null check below is needed.
            string szSQLStr = "Select max(LogDate) as MaxLogDate,Min(LogDate) as MinLogDate from DeviceLogs";
            System.Data.DataTable dtMainTable = eTime_ReturnDataTable(szSQLStr); ;
            if (dtMainTable.Rows.Count > 0)
            {
                System.Data.DataRow LogDate = dtMainTable.Rows[0];
                // Both aggregates read the same column, so MinLogDate is null only when MaxLogDate
                // is; checking one of them covers the empty-table case.
                if (LogDate["MaxLogDate"] != System.DBNull.Value)
                {
                    DateTime MaxDate = Convert.ToDateTime(LogDate["MaxLogDate"]);
                    DateTime MinDate = Convert.ToDateTime(LogDate["MinLogDate"]);
                    // Starting at day 1 of the oldest month makes each month get exactly one pass;
                    // with the oldest log in March and the newest in May the loop runs for March,
                    // April and May.
                    for (DateTime CurrentDate = new DateTime(MinDate.Year, MinDate.Month, 1); CurrentDate <= MaxDate; CurrentDate = CurrentDate.AddMonths(1))
                    {
                        // The month has no zero padding, so March gives DeviceLogs_3_ followed by
                        // the four-digit year; the same name is used for the CREATE, INSERT and
                        // index statements below.
                        string LogTableName = "DeviceLogs_" + CurrentDate.Month.ToString() + "_" + CurrentDate.Year.ToString();
                        // The range runs from the first day at 00:00 to DaysInMonth at 23:59, so
                        // February gets 28 or 29 depending on the year.
                        string FromDate = CurrentDate.Year.ToString() + "-" + CurrentDate.Month.ToString() + "-01 00:00";
                        string ToDate = CurrentDate.Year.ToString() + "-" + CurrentDate.Month.ToString() + "-" + DateTime.DaysInMonth(CurrentDate.Year, CurrentDate.Month).ToString() + " 23:59";
                        // The #-delimited date literals are MS Access syntax, and the same
                        // FromDate/ToDate pair is reused for the count, the copy and the delete so
                        // all three cover identical rows.
                        string SQLStr = "select count(*) from DeviceLogs where LogDate between #" + FromDate + "# and #" + ToDate + "#";
                        // Months with no logs are skipped, so no empty monthly table is created
                        // for gaps in the data.
                        if (Convert.ToInt64(eTime_ExecuteScalar(SQLStr)) > 0)
                        {
                            // A CREATE TABLE runs only for these two database types; for any other
                            // type the copy and delete below still run against a table this code
                            // did not create.
                            if (eTimeMate.DatabaseGlobal.DatabaseType == "SQL Server")
                            {
                                string szscript = "CREATE TABLE dbo." + LogTableName + "(DeviceLogId int IDENTITY(1,1) NOT NULL," +
                                    "\tDownloadDate datetime NOT NULL," +
                                        "DeviceId int NOT NULL," +
                                        "UserId varchar(50) NOT NULL," +
                                        "LogDate datetime NOT NULL," +
                                        "Direction varchar(10) NOT NULL," +
                                        "AttDirection varchar(10) NOT NULL," +
                                        "AlternateAttDirection varchar(10) NULL," +
                                        "StatusCode varchar(10) NULL," +
                                        "WorkCode varchar(10) NULL," +
                                        "Duration int NULL," +
                                        "Remarks varchar(500) NULL," +
                                        "SMSFlag int NULL," +
                                        "VerificationMode varchar(50) NULL," +
                                        "IsApproved int NULL)";
                                eTime_ExecuteNonQuery(szscript);

                                // Covers lookups by user and date, with the direction and two more
                                // columns included so such queries can be answered from the index
                                // alone.
                                szscript = "CREATE NONCLUSTERED INDEX IX_LogDate_UserId_DeviceId_" + LogTableName + " ON " + LogTableName + " (UserId ASC,LogDate ASC,IsApproved ASC,DeviceId ASC)" +
                                  " INCLUDE ([AttDirection],[AttenndanceMarkingType],[Temperature])";
                                eTime_ExecuteNonQuery(szscript);

                                // IGNORE_DUP_KEY = ON makes SQL Server drop an inserted row whose
                                // (UserId, LogDate) already exists and continue the statement
                                // instead of failing the whole insert.
                                szscript = "CREATE UNIQUE NONCLUSTERED INDEX IX_UserIdLogDate_" + LogTableName + " ON " + LogTableName + " (UserId ASC,LogDate ASC)" +
                                    "WITH (PAD_INDEX  = OFF, STATISTICS_NORECOMPUTE  = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = ON, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS  = ON, ALLOW_PAGE_LOCKS  = ON)";
                                eTime_ExecuteNonQuery(szscript);
                            }
                            else if (eTimeMate.DatabaseGlobal.DatabaseType == "MS Access")
                            {
                                // DeviceLogId is an AUTOINCREMENT primary key, so the copy below
                                // leaves it out and Access numbers the rows.
                                string szScript = "CREATE TABLE " + LogTableName + " (DeviceLogId AUTOINCREMENT Not Null, DownloadDate Datetime, DeviceId Number, UserId Text(50) Not Null,LogDate Datetime Not Null,Direction Text(100),AlternateAttDirection Text(255),AttDirection Text(50),StatusCode Text(50),WorkCode Text(50),Duration Number,Remarks Text(255),SMSFlag YesNo,VerificationMode Text(50),IsApproved Number,Constraint " + LogTableName + "_PK Primary Key (DeviceLogId))";
                                eTime_ExecuteNonQuery(szScript);

                                // This unique index on user and log time means a second row with
                                // the same pair fails to insert.
                                szScript = "CREATE UNIQUE INDEX UIX_UserIdLogDate ON " + LogTableName + " (UserId ASC, LogDate ASC)";
                                eTime_ExecuteNonQuery(szScript);

                            }

                            // DeviceLogId is not in the select list, so the identity or
                            // autoincrement column of the new table gives the copied rows fresh
                            // ids.
                            string SQLInsertStr = "Insert into " + LogTableName + " select DownloadDate, DeviceId, UserId, LogDate, Direction, AttDirection, AlternateAttDirection, StatusCode, WorkCode, Duration, Remarks, SMSFlag, VerificationMode, IsApproved from DeviceLogs where LogDate between #" + FromDate + "# and #" + ToDate + "#";
                            eTime_ExecuteNonQuery(SQLInsertStr);

                            // The delete runs only after the copy, with the same range, so the
                            // rows are moved rather than lost; swapping the two statements would
                            // discard the month's logs.
                            SQLInsertStr = "Delete from DeviceLogs where LogDate between #" + FromDate + "# and #" + ToDate + "#";
                            eTime_ExecuteNonQuery(SQLInsertStr);
                        }
                    }
                }
                dtMainTable.Dispose();
                dtMainTable = null;
            }
        }

        /// <summary>
        /// Replaces nulls in several settings columns with fixed defaults, then snaps every
        /// salary-structure head's validity window to whole days. Any exception is swallowed, so a
        /// failing statement silently skips every statement after it.
        /// </summary>
        private void UpdateNullValuesChanges()
        {
            try
            {
                // This must run before the loop below: Convert.ToDateTime throws on DBNull, so a
                // head with a null ValidTo would otherwise stop the normalisation at that row.
                string szSQLStr = "update PRoll_SalaryStructureHeads set ValidTo='3000-01-01' where ValidTo is null";
                eTime_ExecuteNonQuery(szSQLStr);

                szSQLStr = "update Categories set IsRoundFigureSalaryHeadAmount=1 where IsRoundFigureSalaryHeadAmount is null";
                eTime_ExecuteNonQuery(szSQLStr);

                szSQLStr = "update Companies set ZoneId=1 where ZoneId is null";
                eTime_ExecuteNonQuery(szSQLStr);

                szSQLStr = "Update Devices set DeviceGroupId=1 where DeviceGroupId is null";
                eTime_ExecuteNonQuery(szSQLStr);

                szSQLStr = "Update Devices set CategoryId=0 where CategoryId is null";
                eTime_ExecuteNonQuery(szSQLStr);

                // All salary-structure heads are loaded and rewritten one by one, keyed by
                // SalaryStructureHeadsId.
                DataTable dtTemp = new DataTable();
                szSQLStr = "Select * from PRoll_SalaryStructureHeads";
                eTime_FillDataTable(szSQLStr, "", dtTemp, "");

                foreach (DataRow dtRow in dtTemp.Rows)
                {
                    // ValidFrom is moved to the start of its day and ValidTo to the end of its
                    // day, so a ValidTo stored at 12:30 becomes 23:59:59 of the same date and the
                    // whole last day counts.
                    string szValidFrom = Convert.ToDateTime(dtRow["ValidFrom"]).ToString("yyyy-MM-dd") + " 00:00:00";
                    string szValidTo = Convert.ToDateTime(dtRow["ValidTo"]).ToString("yyyy-MM-dd") + " 23:59:59";
                    string szSalaryStructureHeadsId = dtRow["SalaryStructureHeadsId"].ToString();

                    szSQLStr = "update PRoll_SalaryStructureHeads set ValidFrom='" + szValidFrom + "',ValidTo='" + szValidTo + "' where SalaryStructureHeadsId=" + szSalaryStructureHeadsId;
                    eTime_ExecuteNonQuery(szSQLStr);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills objMasterDetail with the decoded licence limits, trial expiry, current counts and
        /// the IsValid…/Is…Expired flags. Flags are only ever set here, never cleared, so the
        /// caller's object should start with them false.
        /// </summary>
        public void CheckLicenseKey(ref ralroNor.ClassObj.MasterDetail objMasterDetail, bool IsWeb)
        {
            string szSqlStr = string.Empty;

            string szLiecenceKey = "";
            string szAttLiecenceKey = "";
            string szVersion = "";

            string szTrialDate = "";
            DateTime dtTrialDate;
            writeErrorLogFile("Started CheckLicenseKey");

            objMasterDetail.PyrollLicenseKey = "";
            // MasterSettings must hold at least one row; Rows[0] throws when it is empty, and only
            // the first row is read.
            szSqlStr = "Select LiecenceKey,PyrollLicenseKey,Version,TrialDate from MasterSettings";
            DataTable dtTemp = eTime_ReturnDataTable(szSqlStr);

            szLiecenceKey = (dtTemp.Rows[0]["LiecenceKey"] == System.DBNull.Value) ? "" : dtTemp.Rows[0]["LiecenceKey"].ToString();

            // On the web path a non-empty key is decrypted with no catch, so an undecryptable
            // value throws out of the method; on other paths a failed decrypt leaves the stored
            // text as it was.
            if (!string.IsNullOrWhiteSpace(szLiecenceKey) && IsWeb)
            {
                szLiecenceKey = CommonFunction.Decrypt(szLiecenceKey);
            }
            else
            {
                try
                {
                    szLiecenceKey = CommonFunction.Decrypt(szLiecenceKey);
                }
                catch (Exception)
                {
                }
            }
            try
            {
                // When Decrypt throws, szAttLiecenceKey keeps the raw stored value, and that raw
                // value is what gets parsed as the payroll key further down.
                szAttLiecenceKey = (dtTemp.Rows[0]["PyrollLicenseKey"] == System.DBNull.Value) ? "" : dtTemp.Rows[0]["PyrollLicenseKey"].ToString();
                szAttLiecenceKey = CommonFunction.Decrypt(szAttLiecenceKey);
            }
            catch (Exception)
            {
            }

            try
            {
                // When a payroll key is present, the attendance key goes through Decrypt once
                // more; a failure there leaves the value from the first pass.
                if (!string.IsNullOrWhiteSpace(szAttLiecenceKey.Trim()))
                {
                    szLiecenceKey = CommonFunction.Decrypt(szLiecenceKey);
                }
            }
            catch (Exception)
            {
            }

            objMasterDetail.PyrollLicenseKey = szAttLiecenceKey;
            // EncryptedLiecenceKey receives the key as it stands after the decrypt steps above.
            objMasterDetail.EncryptedLiecenceKey = szLiecenceKey;
            szVersion = (dtTemp.Rows[0]["Version"] == System.DBNull.Value) ? "" : dtTemp.Rows[0]["Version"].ToString();
            objMasterDetail.Version = szVersion.Replace("Pelvalio", "SmartOffice");

            try
            {

                szTrialDate = "";
                szTrialDate = (dtTemp.Rows[0]["TrialDate"] == System.DBNull.Value) ? "" : dtTemp.Rows[0]["TrialDate"].ToString();
                // An empty TrialDate, or this one stored value, rewrites the stored trial date to
                // today; the local szTrialDate still holds the old value, so this run decrypts the
                // old value.
                if (szTrialDate == "Haxs4CNuKCY=" || string.IsNullOrWhiteSpace(szTrialDate))
                {
                    SetCurrentDateTrialDate();
                }
                szTrialDate = CommonFunction.Decrypt(szTrialDate);
                // When the decrypted trial date is empty it is taken as ten days ago, which with
                // the 14-day trial below leaves an expiry four days from now.
                if (szTrialDate == "")
                {
                    dtTrialDate = System.DateTime.Now;
                    dtTrialDate = dtTrialDate.AddDays(-10);
                    szTrialDate = dtTrialDate.ToString("yyyy-MM-dd");
                }

                objMasterDetail.TrialStartDate = szTrialDate;

                // A trial date that does not parse gives an expiry 365 days from now instead of
                // the 14-day window.
                if (!CommonFunction.IsValidDateTime(szTrialDate))
                {
                    dtTrialDate = System.DateTime.Now;
                    objMasterDetail.ExpiredDate = dtTrialDate.AddDays(365);
                }
                else
                {
                    dtTrialDate = Convert.ToDateTime(szTrialDate);
                    objMasterDetail.ExpiredDate = dtTrialDate.AddDays(14); //this is 14 days trial expiry code
                }
            }
            catch (Exception ex)
            {
                // Any failure in the trial block resets the stored trial date to today and sets
                // the expiry a year ahead.
                SetCurrentDateTrialDate();
                dtTrialDate = System.DateTime.Now;
                objMasterDetail.ExpiredDate = dtTrialDate.AddDays(365);
            }

            string szEmployeeCount = "0";
            string szDeviceCount = "0";
            Int64 LicDeviceCount = 0;
            Int64 LicEmployeeCount = 0;
            string szActivationcode = "";
            string szESSEmployeeCount = "0";

            string szLicensedActivationCode = "";
            Int64 LicPayrollDeviceCount = 0;
            Int64 LicPayrollEmployeeCount = 0;
            Int64 ESSLicenseCount = 50000;

            if (DatabaseGlobal.IsWebApplication == true)
            {
                LicDeviceCount = 5;
                LicEmployeeCount = 200;
            }
            else
            {
                LicDeviceCount = 5;
                LicEmployeeCount = 500;
            }

            // Counts only active records of employees with status Working; the same figure is
            // later checked against both the attendance and the payroll employee limits.
            szSqlStr = "Select count(*) from Employees where RecordStatus=1 and Status= 'Working'";

            szEmployeeCount = eTime_ExecuteScalar(szSqlStr).ToString();
            writeErrorLogFile("TotalEmployeeCount-->" + szEmployeeCount);

            // An employee counts as an ESS user after any mobile-app or web ESS login.
            szSqlStr = "Select count(*) from Employees where RecordStatus=1 and Status= 'Working' and (LastMobileAppESSLogin is not null or LastWebESSLogin is not null)";

            szESSEmployeeCount = eTime_ExecuteScalar(szSqlStr).ToString();
            writeErrorLogFile("TotalESSEmployeeCount-->" + szESSEmployeeCount);

            szSqlStr = "Select count(*) from Devices where DeviceId>5";

            szDeviceCount = eTime_ExecuteScalar(szSqlStr).ToString();
            writeErrorLogFile("TotalDeviceCount-->" + szDeviceCount);

            //Set Database Repositories
            SettingsDAL objSettings = new SettingsDAL();

            // A repository path that no longer exists on disk is reset to a folder under the
            // application base directory; single quotes are doubled so the path stays a valid SQL
            // literal.
            if (!System.IO.Directory.Exists(objSettings.GetSettingsScalerStr("MasterSettings", "EmployeePhotoRepository")))
            {
                szSqlStr = "Update MasterSettings Set EmployeePhotoRepository='" + (AppDomain.CurrentDomain.BaseDirectory + "Employee Photos").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(szSqlStr);
            }
            if (!System.IO.Directory.Exists(objSettings.GetSettingsScalerStr("MasterSettings", "EmployeeDocumentRepository")))
            {
                szSqlStr = "Update MasterSettings Set EmployeeDocumentRepository='" + (AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(szSqlStr);
            }

            objMasterDetail.TotalDeviceCount = Convert.ToInt64(szDeviceCount);
            objMasterDetail.TotalEmployeeCount = Convert.ToInt64(szEmployeeCount);
            objMasterDetail.TotalESSEmployeeCount = Convert.ToInt64(szESSEmployeeCount);
            // The key is split on '-': field 2 carries the employee count in binary, field 3 the
            // device count in binary, field 4 the activation code in decimal, and fields 5 and 6
            // are optional expiry and feature flags.
            if (szLiecenceKey.Trim() != "")
            {
                // Field 3 is parsed as binary after dropping its last two characters; a key made
                // by GenerateLicenseKey for 10 devices has field 3 "101001", which becomes "1010",
                // which is 10.
                LicDeviceCount = Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[3].Remove(szLiecenceKey.Split(new char[] { '-' })[3].Length - 2), 2);
                try
                {
                    // Field 2 drops its last three characters before the binary parse; 100
                    // employees gives "1100100101", then "1100100", which is 100. On failure the
                    // limit becomes 0, so any working employee fails the count check.
                    LicEmployeeCount = Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[2].Remove(szLiecenceKey.Split(new char[] { '-' })[2].Length - 3), 2);
                }
                catch (Exception)
                {
                    LicEmployeeCount = 0;
                }
                // Round-tripping through a number drops leading zeros: GenerateLicenseKey reads
                // the activation code as hex, and rendering it back as hex gives it without them.
                // Prefixing "000" restores the "00011" start produced by GetNewLogicActivationcode
                // so the strings can match.
                szActivationcode = "000" + Convert.ToString(Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[4]), 16);
                writeErrorLogFile("LicensedActivationCode - " + szActivationcode);

                // Keys with only five fields carry no expiry, so no expiry date is set and
                // IsAttendanceLicenseExpired stays as it was.
                if (szLiecenceKey.Split(new char[] { '-' }).Length > 5)
                {
                    DateTime dtExpiredOn = Convert.ToDateTime("1900-01-01");
                    string SzExpiredOn = "1900-01-01";
                    try
                    {
                        writeErrorLogFile("LiecenceKey - " + szLiecenceKey);
                        // Field 5 is a decimal number whose hexadecimal digits are read as a
                        // timestamp, so the key stores the timestamp digits as a hex value.
                        SzExpiredOn = Convert.ToString(Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[5]), 16);
                        dtExpiredOn = DateTime.ParseExact(SzExpiredOn, "yyyyMMddHHmm", CultureInfo.InvariantCulture);
                    }
                    catch (Exception exin)
                    {
                        try
                        {
                            // If the 12-digit form fails, the same digits are tried as a plain
                            // yyyyMMdd date; if that also fails the licence is treated as valid
                            // for a year from now.
                            dtExpiredOn = DateTime.ParseExact(SzExpiredOn, "yyyyMMdd", CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex2)
                        {
                            dtExpiredOn = System.DateTime.Now;
                            dtExpiredOn = dtExpiredOn.AddDays(365);
                        }
                    }

                    // An expired licence only sets the flag; the limits and validity checks below
                    // still run.
                    if (DateTime.Now > dtExpiredOn)
                    {
                        objMasterDetail.IsAttendanceLicenseExpired = true;
                    }
                    // The expiry goes into the static DatabaseGlobal.LicenseValidUpTo as well as
                    // onto the object, so other code that reads the static sees it.
                    eTimeMate.DatabaseGlobal.LicenseValidUpTo = dtExpiredOn.ToString("dd-MMMM-yyyy");
                    objMasterDetail.LicenseValidUpTo = eTimeMate.DatabaseGlobal.LicenseValidUpTo;
                    objMasterDetail.ExpiredOnDateTime = dtExpiredOn;
                    writeErrorLogFile("ExpiredOnDateTime - " + dtExpiredOn.ToString());

                }
                if (szLiecenceKey.Split(new char[] { '-' }).Length > 6)
                {
                    try
                    {
                        writeErrorLogFile("LiecenceKey - " + szLiecenceKey);
                        // Field 6 is comma separated: the first four items fill the four flags in
                        // the order assigned below, and items five and six are optional. Fewer
                        // than four items throw into the empty catch, which also skips the
                        // settings writes.
                        string[] tmpLicenseArr = Convert.ToString(szLiecenceKey.Split(new char[] { '-' })[6]).Split(new char[] { ',' });
                        int intUseSmartAttendancePlusESS = Convert.ToInt16(tmpLicenseArr[0].ToString().Trim());
                        int intUseSmartAttendance = Convert.ToInt16(tmpLicenseArr[1].ToString().Trim());
                        int intUseSmartPushServer = Convert.ToInt16(tmpLicenseArr[2].ToString().Trim());
                        int intIsGeneratedDelaerIsInternational = Convert.ToInt16(tmpLicenseArr[3].ToString().Trim());
                        int intIsEnterpriseLicense = 0;
                        // Without the optional items, ESSLicenseCount keeps its default of 50000
                        // and the enterprise flag stays 0; Convert.ToInt16 limits a given ESS
                        // count to 32767.
                        try
                        {
                            ESSLicenseCount = Convert.ToInt16(tmpLicenseArr[4].ToString().Trim());
                            intIsEnterpriseLicense = Convert.ToInt16(tmpLicenseArr[5].ToString().Trim());
                        }
                        catch (Exception exInnr)
                        {
                        }


                        objMasterDetail.LicensedESSUserCount = ESSLicenseCount;
                        // The decoded flags are written back to the SmartProductType settings on
                        // every check, so they follow whatever key is currently stored.
                        objSettings.UpdateSettingsScaler("SmartProductType", "IsUseSmartAttendanceWithESS", intUseSmartAttendancePlusESS.ToString());
                        objSettings.UpdateSettingsScaler("SmartProductType", "IsUseSmartAttendance", intUseSmartAttendance.ToString());
                        objSettings.UpdateSettingsScaler("SmartProductType", "IsUseSmartPushServer", intUseSmartPushServer.ToString());

                        objSettings.UpdateSettingsScaler("SmartProductType", "IsEnterpriseLicense", intIsEnterpriseLicense.ToString());

                        string standard = TimeZone.CurrentTimeZone.StandardName;
                        // A zero international flag on a machine whose standard time-zone name is
                        // not India Standard Time marks the attendance licence as expired.
                        if (System.Convert.ToBoolean(intIsGeneratedDelaerIsInternational) == false && !standard.Contains("India Standard Time"))
                        {
                            objMasterDetail.IsAttendanceLicenseExpired = true;
                        }

                        writeErrorLogFile("standard-->" + standard + " and IsGeneratedDelaerIsInternational-" + intIsGeneratedDelaerIsInternational.ToString() + " and IsAttendanceLicenseExpired-->" + objMasterDetail.IsAttendanceLicenseExpired.ToString());

                    }
                    catch (Exception exIn)
                    {

                    }
                }

                // Published only when an attendance key exists; without one the object's licensed
                // counts stay as they were, although the count checks below still use the default
                // limits.
                objMasterDetail.LicensedDeviceCount = LicDeviceCount;
                objMasterDetail.LicensedEmployeeCount = LicEmployeeCount;
            }

            // The payroll key uses the same field layout but has no try blocks here, so a
            // malformed payroll key throws out of CheckLicenseKey. Its activation prefix is "00"
            // rather than "000".
            if (szAttLiecenceKey.Trim() != "")
            {

                LicPayrollDeviceCount = Convert.ToInt64(szAttLiecenceKey.Split(new char[] { '-' })[3].Remove(szAttLiecenceKey.Split(new char[] { '-' })[3].Length - 2), 2);
                LicPayrollEmployeeCount = Convert.ToInt64(szAttLiecenceKey.Split(new char[] { '-' })[2].Remove(szAttLiecenceKey.Split(new char[] { '-' })[2].Length - 3), 2);

                szLicensedActivationCode = "00" + Convert.ToString(Convert.ToInt64(szAttLiecenceKey.Split(new char[] { '-' })[4]), 16);

                if (szAttLiecenceKey.Split(new char[] { '-' }).Length > 5)
                {
                    // Payroll expiry accepts only the yyyyMMdd form; a value that does not parse
                    // gives one year from today's midnight.
                    string SzExpiredOn = Convert.ToString(Convert.ToInt64(szAttLiecenceKey.Split(new char[] { '-' })[5]), 16);
                    DateTime dtExpiredOn = DateTime.MinValue;

                    try
                    {
                        dtExpiredOn = DateTime.ParseExact(SzExpiredOn, "yyyyMMdd", CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        dtExpiredOn = System.DateTime.Now;
                        dtExpiredOn = dtExpiredOn.Date;
                        dtExpiredOn = dtExpiredOn.AddYears(1);
                    }

                    if (DateTime.Now > dtExpiredOn)
                    {
                        objMasterDetail.IsPayrollLicenseExpired = true;
                    }

                }
                objMasterDetail.PayrollLicensedDeviceCount = LicPayrollDeviceCount;
                objMasterDetail.PayrollLicensedEmployeeCount = LicPayrollEmployeeCount;
            }
            writeErrorLogFile("PayrollLicensedEmployeeCount->" + LicPayrollEmployeeCount.ToString());
            #region "CheckActivationCode"

            //Checking Activation Code for Attendance Key


            bool oIsWebApplication = IsWeb;
            // GetNewLogicActivationcode may set DatabaseGlobal.IsWebApplication to true, which
            // changes the test just below and the trial caps later on.
            string szActivationcodeBeta1 = GetNewLogicActivationcode();
            writeErrorLogFile("NewLogicActualActivationcode - " + szActivationcodeBeta1);
            string szActivationcodeBeta2 = "";
            if (DatabaseGlobal.IsWebApplication == false)
            {
                szActivationcodeBeta2 = GetWebNewLogicActivationcode();
            }
            string szPayrollActivationcode = GetNewLogicActivationcodeForPayroll(oIsWebApplication);
            writeErrorLogFile("LicensedActivationCode - " + szActivationcode);
            writeErrorLogFile("ActualActivationcode - " + szActivationcodeBeta1);
            objMasterDetail.Activationcode = szActivationcodeBeta1;
            objMasterDetail.PayrollActivationcode = szPayrollActivationcode;
            objMasterDetail.LiecenceKey = szLiecenceKey;

            if (szLiecenceKey.Equals(""))
            {
                objMasterDetail.IsTrialVersion = true;
            }

            // Codes are tried in order: the current logic, then the web variant used by the
            // desktop build, then the previous logic, which also upgrades the stored key.
            if (szActivationcode.Equals(szActivationcodeBeta1))
            {
                objMasterDetail.IsValidLicenseKey = true;
            }
            else if (szActivationcode.Equals(szActivationcodeBeta2))  //this code is added because while get activation code is differnt for both wpf and web
            {
                objMasterDetail.IsValidLicenseKey = true;
            }
            else if (!szLiecenceKey.Equals("") && Convert.ToString(Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[4]), 16).Equals(GetPreviousLogicActivationcode()))
            {
                LicDeviceCount = Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[3], 2);
                LicEmployeeCount = Convert.ToInt64(szLiecenceKey.Split(new char[] { '-' })[2], 2);
                objMasterDetail.LiecenceKey = GenerateLicenseKey(szActivationcodeBeta1, LicDeviceCount.ToString(), LicEmployeeCount.ToString());
                szSqlStr = "update MasterSettings set LiecenceKey='" + objMasterDetail.LiecenceKey + "'";
                eTime_ExecuteNonQuery(szSqlStr);

                LicDeviceCount = Convert.ToInt64(objMasterDetail.LiecenceKey.Split(new char[] { '-' })[3].Remove(objMasterDetail.LiecenceKey.Split(new char[] { '-' })[3].Length - 2), 2);
                LicEmployeeCount = Convert.ToInt64(objMasterDetail.LiecenceKey.Split(new char[] { '-' })[2].Remove(objMasterDetail.LiecenceKey.Split(new char[] { '-' })[2].Length - 3), 2);
                objMasterDetail.IsValidLicenseKey = true;
            }

            //Checking Activation Code for Payroll Key
            if (szLicensedActivationCode.Equals(szPayrollActivationcode))
            {
                objMasterDetail.IsValidPayrollLicenseKey = true;
            }

            // Without an ESS count in the key, up to 50000 ESS users pass this check.
            if (Convert.ToInt64(szESSEmployeeCount) <= Convert.ToInt64(ESSLicenseCount))
            {
                objMasterDetail.IsValidESSEmployeeCount = true;
            }
            // Equality passes, so 500 working employees against a limit of 500 is valid.
            if (Convert.ToInt64(szEmployeeCount) <= Convert.ToInt64(LicEmployeeCount))
            {
                objMasterDetail.IsValidEmployeeCount = true;
            }
            if (Convert.ToInt64(szDeviceCount) <= Convert.ToInt64(LicDeviceCount))
            {
                objMasterDetail.IsValidDeviceCount = true;
            }

            //Checking Number of Employee and Number of Attendance Device for Trial Version
            if (DatabaseGlobal.IsWebApplication == true && objMasterDetail.IsTrialVersion == true && Convert.ToInt64(szEmployeeCount) > 200)
            {
                objMasterDetail.IsValidEmployeeCount = false;
            }
            if (DatabaseGlobal.IsWebApplication == true && objMasterDetail.IsTrialVersion == true && Convert.ToInt64(szDeviceCount) > 5)
            {
                objMasterDetail.IsValidDeviceCount = false;
            }

            if (DatabaseGlobal.IsWebApplication == false && objMasterDetail.IsTrialVersion == true && Convert.ToInt64(szEmployeeCount) > 500)
            {
                objMasterDetail.IsValidEmployeeCount = false;
            }
            if (DatabaseGlobal.IsWebApplication == false && objMasterDetail.IsTrialVersion == true && Convert.ToInt64(szDeviceCount) > 5)
            {
                objMasterDetail.IsValidDeviceCount = false;
            }

            //Checking For Payroll Key

            if (Convert.ToInt64(szEmployeeCount) <= Convert.ToInt64(LicPayrollEmployeeCount))
            {
                objMasterDetail.IsValidPayrollEmployeeCount = true;
            }

            if (Convert.ToInt64(szDeviceCount) <= Convert.ToInt64(LicPayrollDeviceCount))
            {
                objMasterDetail.IsValidPayrollDeviceCount = true;
            }
            #endregion
        }


        /// <summary>
        /// Stores today's date encrypted in yyyy-MM-dd form, the format that CheckLicenseKey
        /// decrypts and parses as the trial start.
        /// </summary>
        private void SetCurrentDateTrialDate()
        {
            string szSqlStr = CommonFunction.Encrypt(System.DateTime.Now.ToString("yyyy-MM-dd"));
            szSqlStr = "update MasterSettings set TrialDate='" + szSqlStr + "'";
            eTime_ExecuteNonQuery(szSqlStr);
        }

        /// <summary>
        /// Does the same repository-path reset as CheckLicenseKey, reading the settings through
        /// GetSettingsScaler with an empty default.
        /// </summary>
        private void SetRepositariesDBPath()
        {

            string szSqlStr = "";
            //Set Database Repositories
            SettingsDAL objSettings = new SettingsDAL();

            if (!System.IO.Directory.Exists(objSettings.GetSettingsScaler("MasterSettings", "EmployeePhotoRepository", "")))
            {
                szSqlStr = "Update MasterSettings Set EmployeePhotoRepository='" + (AppDomain.CurrentDomain.BaseDirectory + "Employee Photos").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(szSqlStr);
            }
            if (!System.IO.Directory.Exists(objSettings.GetSettingsScaler("MasterSettings", "EmployeeDocumentRepository", "")))
            {
                szSqlStr = "Update MasterSettings Set EmployeeDocumentRepository='" + (AppDomain.CurrentDomain.BaseDirectory + "EmployeesDocuments").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(szSqlStr);
            }
        }

        /// <summary>
        /// Both logging helpers pass the message to WriteMessageToDatabase.
        /// </summary>
        private void writeLogFile(string strMessage)
        {
            WriteMessageToDatabase(strMessage);
        }

        private void writeErrorLogFile(string strMessage)
        {
            WriteMessageToDatabase(strMessage);
        }
        private void WriteMessageToDatabase(string strMessage)
        {
        }

        /// <summary>
        /// Builds the key layout that CheckLicenseKey parses. For 10 devices and 100 staff: "0002"
        /// and "0025" are the counts divided by 4, "1100100"+"101" and "1010"+"01" are binary
        /// counts with fixed suffixes, and the last field is the hex activation code in decimal.
        /// Activation codes that are not valid hex throw.
        /// </summary>
        public string GenerateLicenseKey(string ActivationCode, string DeviceCount, string StaffCount)
        {
            Int64 TmpDeviceCount = Convert.ToInt64(DeviceCount);
            Int64 TmpStaffCount = Convert.ToInt64(StaffCount);
            string szLicenceKey = ((Convert.ToInt64(TmpDeviceCount) / 4)).ToString().PadLeft(4, '0') + "-" + ((Convert.ToInt64(TmpStaffCount) / 4)).ToString().PadLeft(4, '0') + "-" + Convert.ToString(TmpStaffCount, 2).ToString() + "101-" + Convert.ToString(TmpDeviceCount, 2).ToString() + "01-" + Convert.ToInt64(ActivationCode, 16).ToString();

            return szLicenceKey;
        }

        /// <summary>
        /// Older activation logic. The identity string depends on the database type, its UTF-8
        /// bytes are summed, the sum is doubled on the web, padded to four digits, type codes are
        /// inserted and the result is prefixed with "0011". For example, bytes summing to 195 give
        /// "0195", or "0390" on the web.
        /// </summary>
        public string GetActivationcode()
        {
            string szActivationcode = "";

            if (DatabaseType.Equals("SQL Server"))
            {
                if (objOleDbConnection != null)
                {
                    szActivationcode = eTime_ExecuteScalar("select @@ServerName").ToString() + ":" + objOleDbConnection.Database;
                }
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                if (objOleDbConnection != null)
                {
                    try
                    {
                        szActivationcode = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual").ToString();
                    }
                    catch (Exception ex)
                    {
                        // A fixed identity is used when the Oracle host or database name query
                        // fails, so every such failure yields the same code.
                        szActivationcode = "arun:smart";
                    }
                }
            }
            else if (DatabaseType.Equals("MS Access"))
            {
                // MS Access identifies the machine instead of a database server, using the machine
                // name plus the OS serial and MAC text.
                szActivationcode = Environment.MachineName + "-" + GetOSSerialNumberAndSystemMacAddress();
            }

            Int64 HashValue = 0;
            // The sum ignores byte order, so identities that are anagrams of each other, such as
            // "ab" and "ba", give the same code.
            foreach (Byte b in System.Text.Encoding.UTF8.GetBytes(szActivationcode.ToCharArray()))
            {
                HashValue += b;
            }
            if (DatabaseGlobal.IsWebApplication == true)
            {
                HashValue *= 2;
            }

            // Padding guarantees at least four digits, so inserting at index 2 is always in range.
            szActivationcode = HashValue.ToString().PadLeft(4, '0');

            if (DatabaseType.Equals("SQL Server"))
            {
                szActivationcode = szActivationcode.Insert(2, SQLDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                szActivationcode = szActivationcode.Insert(2, OracleDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseType.Equals("MS Access"))
            {
                szActivationcode = szActivationcode.Insert(2, MSAccessDataAbseTypecode1);
                // For MS Access the second code goes in at index 6, not 5 as for the other types.
                szActivationcode = szActivationcode.Insert(6, MSAccessDataAbseTypecode2);
            }

            if (DatabaseType.Equals("SQL Server") && DatabaseGlobal.IsWebApplication == true)
            {
                szActivationcode = szActivationcode + SQLDatabaseEndCode;
            }
            else if (DatabaseType.Equals("Oracle") && DatabaseGlobal.IsWebApplication == true)
            {
                szActivationcode = szActivationcode + OracleDatabaseEndCode;
            }

            return "0011" + szActivationcode;
        }

        /// <summary>
        /// Same as GetActivationcode except that the end code for SQL Server or Oracle is appended
        /// whatever the value of IsWebApplication.
        /// </summary>
        public string GetWebActivationcode()
        {
            string szActivationcode = "";

            if (DatabaseType.Equals("SQL Server"))
            {
                if (objOleDbConnection != null)
                {
                    szActivationcode = eTime_ExecuteScalar("select @@ServerName").ToString() + ":" + objOleDbConnection.Database;
                }
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                if (objOleDbConnection != null)
                {
                    try
                    {
                        szActivationcode = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual").ToString();
                    }
                    catch (Exception ex)
                    {
                        szActivationcode = "arun:smart";
                    }
                }
            }
            else if (DatabaseType.Equals("MS Access"))
            {
                szActivationcode = Environment.MachineName + "-" + GetOSSerialNumberAndSystemMacAddress();
            }

            Int64 HashValue = 0;
            foreach (Byte b in System.Text.Encoding.UTF8.GetBytes(szActivationcode.ToCharArray()))
            {
                HashValue += b;
            }
            if (DatabaseGlobal.IsWebApplication == true)
            {
                HashValue *= 2;
            }

            szActivationcode = HashValue.ToString().PadLeft(4, '0');

            if (DatabaseType.Equals("SQL Server"))
            {
                szActivationcode = szActivationcode.Insert(2, SQLDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                szActivationcode = szActivationcode.Insert(2, OracleDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseType.Equals("MS Access"))
            {
                szActivationcode = szActivationcode.Insert(2, MSAccessDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(6, MSAccessDataAbseTypecode2);
            }

            // Unlike GetActivationcode, this suffix does not depend on IsWebApplication.
            if (DatabaseType.Equals("SQL Server"))
            {
                szActivationcode = szActivationcode + SQLDatabaseEndCode;
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                szActivationcode = szActivationcode + OracleDatabaseEndCode;
            }

            return "0011" + szActivationcode;
        }

        /// <summary>
        /// Current activation logic, compared with the key's field 4 in CheckLicenseKey.
        /// IsCheckDBLicenseOnly narrows the identity to the database alone and forces the web
        /// calculation, including doubling the sum and adding the end code. The result starts with
        /// "00011".
        /// </summary>
        public string GetNewLogicActivationcode()
        {
            string szActivationcode = "";

            SettingsDAL dirSettings = new SettingsDAL();
            // Read once up front, because both the SQL Server and MS Access branches use it.
            bool IsCheckDBLicenseOnly = dirSettings.GetSettingsScalerBool("MasterSettings", "IsCheckDBLicenseOnly");

            if (DatabaseType.Equals("SQL Server"))
            {
                if (objOleDbConnection != null)
                {
                    string MyServerName = eTime_ExecuteScalar("select @@ServerName").ToString();
                    string MyDatabaseName = eTime_ExecuteScalar("select DB_NAME()").ToString();
                    if (DatabaseGlobal.IsWebApplication == true)
                    {
                        szActivationcode = MyServerName + GetOSSerialNumberAndSystemMacAddress() + ":" + MyDatabaseName;
                    }
                    else
                    {
                        szActivationcode = MyServerName + ":" + MyDatabaseName;
                    }
                    try
                    {
                        if (IsCheckDBLicenseOnly == true)
                        {
                            // Setting the static flag here changes the doubling and end-code steps
                            // below, as well as every later check in the process that reads
                            // IsWebApplication.
                            DatabaseGlobal.IsWebApplication = true;
                            szActivationcode = MyServerName + ":" + MyDatabaseName;
                        }
                    }
                    catch (Exception) { }
                }
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                if (objOleDbConnection != null)
                {
                    try
                    {
                        szActivationcode = eTime_ExecuteScalar("SELECT SYS_CONTEXT ('USERENV', 'SERVER_HOST') FROM DUAL").ToString() + ":" + eTime_ExecuteScalar("select sys_context('userenv','db_name') from dual").ToString();
                    }
                    catch (Exception ex)
                    {
                        szActivationcode = "arun:smart";
                    }
                }
            }
            else if (DatabaseType.Equals("MS Access"))
            {
                szActivationcode = Environment.MachineName + "-" + GetOSSerialNumberAndSystemMacAddress();

                if (IsCheckDBLicenseOnly == true)
                {
                    DatabaseGlobal.IsWebApplication = true;
                    // With IsCheckDBLicenseOnly, the MS Access identity is only the machine name,
                    // so hardware changes do not alter the code.
                    szActivationcode = Environment.MachineName;
                }
            }

            Int64 HashValue = 0;
            // Same byte sum as the other two methods; GetBytes on the string gives the same bytes
            // as on its char array.
            foreach (Byte b in System.Text.Encoding.UTF8.GetBytes(szActivationcode))
            {
                HashValue += b;
            }

            if (DatabaseGlobal.IsWebApplication == true)
            {
                HashValue *= 2;
            }

            szActivationcode = HashValue.ToString().PadLeft(4, '0');

            if (DatabaseType.Equals("SQL Server"))
            {
                szActivationcode = szActivationcode.Insert(2, SQLDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(5, SQLDataAbseTypecode2);
            }
            else if (DatabaseType.Equals("Oracle"))
            {
                szActivationcode = szActivationcode.Insert(2, OracleDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(5, OracleDataAbseTypecode2);
            }
            else if (DatabaseType.Equals("MS Access"))
            {
                szActivationcode = szActivationcode.Insert(2, MSAccessDataAbseTypecode1);
                szActivationcode = szActivationcode.Insert(6, MSAccessDataAbseTypecode2);
            }

            // The end code depends on IsWebApplication as it stands after the possible change
            // above.
            if (DatabaseType.Equals("SQL Server") && DatabaseGlobal.IsWebApplication == true)
            {
                szActivationcode = szActivationcode + SQLDatabaseEndCode;
            }
            else if (DatabaseType.Equals("Oracle") && DatabaseGlobal.IsWebApplication == true)
            {
                szActivationcode = szActivationcode + OracleDatabaseEndCode;
            }

            return "00011" + szActivationcode;
        }


    }
}

/*
 * Reads and writes settings tables through the inherited helpers eTime_ReturnDataTable,
 * eTime_ExecuteNonQuery and the eTime_ExecuteScalar family, passing an account name as the second
 * argument (empty unless the caller gives one). The two object readers select a whole table, copy
 * the first row into a new settings object with defaults for null columns, then dispose the table.
 * The update helpers build an UPDATE from table, column and value strings, and the getters build a
 * one-column SELECT and return it as string, bool, int or DateTime. Some variants catch every
 * exception and return false or an empty string instead.
 */
using eTimeMate;
using ralroNor.ClassObj;
using log4net;
using System;
using System.Data;
using System.Data.SqlClient;


namespace ralroNor.Data_Access_Layler
{
    public partial class SettingsDAL : DatabaseGlobal
    {
        /// <summary>
        /// Builds the result from the first row of ExcludeSMSDays only; if the table is empty, the
        /// new object is returned with its constructor defaults untouched.
        /// </summary>
        public ExcludeSMSDays GetExcludeSMSDaysDetails()
        {
            ExcludeSMSDays objslectedDetail = new ExcludeSMSDays();

            string strSQL = "select * from ExcludeSMSDays";
            DataTable dtGlobeSetting = eTime_ReturnDataTable(strSQL, "");

            if (dtGlobeSetting.Rows.Count > 0)
            {
                // The same pattern is used for every flag: DBNull becomes 0, otherwise
                // Convert.ToInt16 converts the value, so a stored 1 gives 1 and text that is not a
                // number throws FormatException.
                objslectedDetail.IsFirstIn = dtGlobeSetting.Rows[0]["IsFirstIn"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsFirstIn"]) : 0;
                objslectedDetail.IsLastOut = dtGlobeSetting.Rows[0]["IsLastOut"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsLastOut"]) : 0;
                objslectedDetail.IsAllInOut = dtGlobeSetting.Rows[0]["IsAllInOut"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsAllInOut"]) : 0;
                objslectedDetail.IsNoPunch = dtGlobeSetting.Rows[0]["IsNoPunch"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsNoPunch"]) : 0;
                objslectedDetail.IsPresent = dtGlobeSetting.Rows[0]["IsPresent"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsPresent"]) : 0;
                objslectedDetail.IsAbsent = dtGlobeSetting.Rows[0]["IsAbsent"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsAbsent"]) : 0;

                // A null ExcludeDays becomes a single space rather than an empty string, so the
                // property is non-null whenever a row exists.
                objslectedDetail.ExcludeDays = dtGlobeSetting.Rows[0]["ExcludeDays"] == DBNull.Value ? " " : Convert.ToString(dtGlobeSetting.Rows[0]["ExcludeDays"]);
            }
            // The values have already been copied into the object, so the table can be disposed
            // before returning.
            dtGlobeSetting.Dispose();
            return objslectedDetail;
        }

        #region -- CustomizeFormatSettings   --

        /// <summary>
        /// Fills a CustomizeFormatSettingsReport from the first row of CustomizeFormatSettings;
        /// with no rows it returns the object with constructor defaults.
        /// </summary>
        public CustomizeFormatSettingsReport GetCustomizeFormatSettingsReportDetails()
        {
            CustomizeFormatSettingsReport objslectedDetail = new CustomizeFormatSettingsReport();

            string strSQL = "select * from CustomizeFormatSettings";
            DataTable dtGlobeSetting = eTime_ReturnDataTable(strSQL, "");

            if (dtGlobeSetting.Rows.Count > 0)
            {

                // IsThirdPartyFormat, ShowHeader and IsPrefix are converted without a DBNull
                // check, so these columns must hold values: Convert.ToInt16 on DBNull.Value throws
                // InvalidCastException.
                objslectedDetail.IsThirdPartyFormat = Convert.ToInt16(dtGlobeSetting.Rows[0]["IsThirdPartyFormat"]);
                // DBNull.Value.ToString() returns an empty string, so null text columns among the
                // nine field, header, format and prefix groups come through as "".
                objslectedDetail.DataField1 = dtGlobeSetting.Rows[0]["DataField1"].ToString();
                objslectedDetail.DataField2 = dtGlobeSetting.Rows[0]["DataField2"].ToString();
                objslectedDetail.DataField3 = dtGlobeSetting.Rows[0]["DataField3"].ToString();
                objslectedDetail.DataField4 = dtGlobeSetting.Rows[0]["DataField4"].ToString();
                objslectedDetail.DataField5 = dtGlobeSetting.Rows[0]["DataField5"].ToString();
                objslectedDetail.DataField6 = dtGlobeSetting.Rows[0]["DataField6"].ToString();
                objslectedDetail.DataField7 = dtGlobeSetting.Rows[0]["DataField7"].ToString();
                objslectedDetail.DataField8 = dtGlobeSetting.Rows[0]["DataField8"].ToString();
                objslectedDetail.DataField9 = dtGlobeSetting.Rows[0]["DataField9"].ToString();

                objslectedDetail.DataField1Header = dtGlobeSetting.Rows[0]["DataField1Header"].ToString();
                objslectedDetail.DataField2Header = dtGlobeSetting.Rows[0]["DataField2Header"].ToString();
                objslectedDetail.DataField3Header = dtGlobeSetting.Rows[0]["DataField3Header"].ToString();
                objslectedDetail.DataField4Header = dtGlobeSetting.Rows[0]["DataField4Header"].ToString();
                objslectedDetail.DataField5Header = dtGlobeSetting.Rows[0]["DataField5Header"].ToString();
                objslectedDetail.DataField6Header = dtGlobeSetting.Rows[0]["DataField6Header"].ToString();
                objslectedDetail.DataField7Header = dtGlobeSetting.Rows[0]["DataField7Header"].ToString();
                objslectedDetail.DataField8Header = dtGlobeSetting.Rows[0]["DataField8Header"].ToString();
                objslectedDetail.DataField9Header = dtGlobeSetting.Rows[0]["DataField9Header"].ToString();

                objslectedDetail.DataField1Format = dtGlobeSetting.Rows[0]["DataField1Format"].ToString();
                objslectedDetail.DataField2Format = dtGlobeSetting.Rows[0]["DataField2Format"].ToString();
                objslectedDetail.DataField3Format = dtGlobeSetting.Rows[0]["DataField3Format"].ToString();
                objslectedDetail.DataField4Format = dtGlobeSetting.Rows[0]["DataField4Format"].ToString();
                objslectedDetail.DataField5Format = dtGlobeSetting.Rows[0]["DataField5Format"].ToString();
                objslectedDetail.DataField6Format = dtGlobeSetting.Rows[0]["DataField6Format"].ToString();
                objslectedDetail.DataField7Format = dtGlobeSetting.Rows[0]["DataField7Format"].ToString();
                objslectedDetail.DataField8Format = dtGlobeSetting.Rows[0]["DataField8Format"].ToString();
                objslectedDetail.DataField9Format = dtGlobeSetting.Rows[0]["DataField9Format"].ToString();

                objslectedDetail.DataField1PrefixText = dtGlobeSetting.Rows[0]["DataField1PrefixText"].ToString();
                objslectedDetail.DataField2PrefixText = dtGlobeSetting.Rows[0]["DataField2PrefixText"].ToString();
                objslectedDetail.DataField3PrefixText = dtGlobeSetting.Rows[0]["DataField3PrefixText"].ToString();
                objslectedDetail.DataField4PrefixText = dtGlobeSetting.Rows[0]["DataField4PrefixText"].ToString();
                objslectedDetail.DataField5PrefixText = dtGlobeSetting.Rows[0]["DataField5PrefixText"].ToString();
                objslectedDetail.DataField6PrefixText = dtGlobeSetting.Rows[0]["DataField6PrefixText"].ToString();
                objslectedDetail.DataField7PrefixText = dtGlobeSetting.Rows[0]["DataField7PrefixText"].ToString();
                objslectedDetail.DataField8PrefixText = dtGlobeSetting.Rows[0]["DataField8PrefixText"].ToString();
                objslectedDetail.DataField9PrefixText = dtGlobeSetting.Rows[0]["DataField9PrefixText"].ToString();

                objslectedDetail.InText = dtGlobeSetting.Rows[0]["InText"].ToString();
                objslectedDetail.OutText = dtGlobeSetting.Rows[0]["OutText"].ToString();
                objslectedDetail.BreakInText = dtGlobeSetting.Rows[0]["BreakInText"].ToString();
                objslectedDetail.BreakOutText = dtGlobeSetting.Rows[0]["BreakOutText"].ToString();

                objslectedDetail.ShowHeader = Convert.ToInt16(dtGlobeSetting.Rows[0]["ShowHeader"]);
                // Unlike ShowHeader, this flag is null-guarded and falls back to 0.
                objslectedDetail.CreateFileLastDownload = dtGlobeSetting.Rows[0]["CreateFileLastDownload"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["CreateFileLastDownload"]) : 0;

                // Kept as a string. Null gives "1900-01-01 00:00" without seconds, while a stored
                // value is formatted with seconds, so a time of 14:05:09 keeps ":09"; the two
                // branches differ in length.
                objslectedDetail.LastLogDownloadDate = dtGlobeSetting.Rows[0]["LastLogDownloadDate"] == DBNull.Value ? "1900-01-01 00:00" : Convert.ToDateTime(dtGlobeSetting.Rows[0]["LastLogDownloadDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                objslectedDetail.FileNameFormat = dtGlobeSetting.Rows[0]["FileNameFormat"].ToString();
                objslectedDetail.IsPrefix = Convert.ToInt16(dtGlobeSetting.Rows[0]["IsPrefix"]);
                objslectedDetail.PrefixText = dtGlobeSetting.Rows[0]["PrefixText"].ToString();
                objslectedDetail.FileExtension = dtGlobeSetting.Rows[0]["FileExtension"].ToString();
                objslectedDetail.FieldSeparator = dtGlobeSetting.Rows[0]["FieldSeparator"].ToString();
                // These two suffixes are guarded explicitly and become "" when null, the same
                // result ToString would give.
                objslectedDetail.EmpCodeSuffixText = dtGlobeSetting.Rows[0]["EmpCodeSuffixText"] == DBNull.Value ? "" : dtGlobeSetting.Rows[0]["EmpCodeSuffixText"].ToString();
                objslectedDetail.EmpDCodeSuffixText = dtGlobeSetting.Rows[0]["EmpDCodeSuffixText"] == DBNull.Value ? "" : dtGlobeSetting.Rows[0]["EmpDCodeSuffixText"].ToString();

                // Null-guarded like the other optional flags, defaulting to 0.
                objslectedDetail.IsCoFirstLatPunch = dtGlobeSetting.Rows[0]["IsCoFirstLatPunch"] != DBNull.Value ? Convert.ToInt16(dtGlobeSetting.Rows[0]["IsCoFirstLatPunch"]) : 0;
            }
            dtGlobeSetting.Dispose();
            return objslectedDetail;
        }
        #endregion


        #region --Update Scaler--

        /// <summary>
        /// FieldValue is placed in the SQL unquoted, so it must already be a literal IsVisible
        /// accepts, such as 1 or 0. Every row whose ScreenName matches FieldName is updated, not
        /// just one.
        /// </summary>
        public void UpdateESSOptionRowScaler(string TableName, string FieldName, string FieldValue)
        {
            string strSQL = "Update " + TableName + " set  IsVisible=" + FieldValue + " where ScreenName='" + FieldName + "'";
            eTime_ExecuteNonQuery(strSQL, "");
        }
        /// <summary>
        /// Same as the ScreenName variant but matches on VisibleInvisibleOpESSId, which is written
        /// as a quoted string literal.
        /// </summary>
        public void UpdateESSOptionRowScalerById(string TableName, string VisibleInvisibleOpESSId, string FieldValue)
        {
            string strSQL = "Update " + TableName + " set  IsVisible=" + FieldValue + " where VisibleInvisibleOpESSId='" + VisibleInvisibleOpESSId + "'";
            eTime_ExecuteNonQuery(strSQL, "");
        }
        /// <summary>
        /// Sets isVisibleMobile instead of IsVisible; FieldValue is again unquoted and every
        /// matching ScreenName row changes.
        /// </summary>
        public void UpdateMobileESSOptionRowScaler(string TableName, string FieldName, string FieldValue)
        {
            string strSQL = "Update " + TableName + " set  isVisibleMobile=" + FieldValue + " where ScreenName='" + FieldName + "'";
            eTime_ExecuteNonQuery(strSQL, "");
        }
        /// <summary>
        /// The only visibility updater that forwards an AccountName to the helper.
        /// </summary>
        public void UpdateMobileESSOptionRowScalerById(string TableName, string VisibleInvisibleOpESSId, string FieldValue, string AccountName = "")
        {
            string strSQL = "Update " + TableName + " set  isVisibleMobile=" + FieldValue + " where VisibleInvisibleOpESSId='" + VisibleInvisibleOpESSId + "'";
            eTime_ExecuteNonQuery(strSQL, AccountName);
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so it writes the column in every row of the table. For
        /// LastLogDownloadDate the value is appended raw, so the caller must pass a complete SQL
        /// expression or quoted literal. For any other column the value is quoted with single
        /// quotes doubled, so it's becomes 'it''s'. A null value yields null through ?.,
        /// concatenates as empty, and stores ''.
        /// </summary>
        public void UpdateSettingsScaler(string TableName, string FieldName, string FieldValue, string AccountName = "")
        {
            string strSQL = "";
            if (FieldName == "LastLogDownloadDate")
                strSQL = "Update " + TableName + " set " + FieldName + "=" + FieldValue;
            else
                strSQL = "Update " + TableName + " set " + FieldName + "='" + FieldValue?.Replace("'", "''") + "'";

            eTime_ExecuteNonQuery(strSQL, AccountName);
        }

        #region--wCF logg file
        /// <summary>
        /// Writes only when the inherited IsShowDataCollectorServiceLogs flag is true, producing
        /// "{time}message and companyname-name" through the inherited log; the time uses
        /// DateTime.Now with the current culture's default format.
        /// </summary>
        private void WriteLogFile(string strMessage, string CompanyName)
        {
            if (IsShowDataCollectorServiceLogs == true)
            {
                log.Info("{" + DateTime.Now.ToString() + "}" + strMessage + " and companyname-" + CompanyName);
            }
        }


        private void WriteLog4(string Error)
        {

        }

        #endregion
        #endregion
        #region--Get Scaler value--

        /// <summary>
        /// The SELECT has no WHERE, so it expects a single-row table such as a settings table; the
        /// string conversion and the null handling belong to eTime_ExecuteScalarStr.
        /// </summary>
        public string GetSettingsScaler(string TableName, string FieldName, string AccountName = "")
        {
            string strSQL = "Select " + FieldName + " from " + TableName;
            return eTime_ExecuteScalarStr(strSQL, AccountName);
        }
        public bool GetSettingsScalerBool(string TableName, string FieldName, string AccountName = "")
        {
            string strSQL = "Select " + FieldName + " from " + TableName;
            return eTime_ExecuteScalarbool(strSQL, AccountName);
        }
        /// <summary>
        /// Any exception, for example a missing column, is swallowed and gives false, so false can
        /// mean either a stored false or a failed read.
        /// </summary>
        public bool GetSettingsScalerTryCatchBool(string TableName, string FieldName, string AccountName = "")
        {
            try
            {
                string strSQL = "Select " + FieldName + " from " + TableName;
                return eTime_ExecuteScalarbool(strSQL, AccountName);
            }
            catch (Exception)
            { }

            return false;
        }
        /// <summary>
        /// Unlike the string and bool getters, this one and GetSettingsScalerStr always use the
        /// default empty account name.
        /// </summary>
        public DateTime GetSettingsScalerDateTime(string TableName, string FieldName)
        {
            string strSQL = "Select " + FieldName + " from " + TableName;
            return eTime_ExecuteScalarDateTime(strSQL, "");
        }
        public string GetSettingsScalerStr(string TableName, string FieldName)
        {
            string strSQL = "Select " + FieldName + " from " + TableName;
            return eTime_ExecuteScalarStr(strSQL, "");
        }


        /// <summary>
        /// The null backfill must run before the read: it stores 1 into every row where the flag is
        /// null, so a missing setting is saved as true and then read back as true. Calling this
        /// getter therefore also writes to mastersettings.
        /// </summary>
        public bool IsIncludeWOAInAbsent()
        {

            string strSQL = "Update mastersettings set IsIncludeWOAInAbsent=1 where IsIncludeWOAInAbsent is null";
            eTime_ExecuteNonQuery(strSQL, "");
            return GetSettingsScalerBool("mastersettings", "IsIncludeWOAInAbsent");
        }
        /// <summary>
        /// Reads the flag directly with no backfill, so a null value is handled however
        /// eTime_ExecuteScalarbool treats it.
        /// </summary>
        public bool IsKeepWOPCountInPresentCount()
        {
            string strSQL = "select IsKeepWOPCountInPresentCount from MasterSettings";
            return eTime_ExecuteScalarbool(strSQL, "");
        }

        /// <summary>
        /// Runs the caller's complete SQL text unchanged against the default account.
        /// </summary>
        public string GetScalerValue(string strSQL)
        {
            return eTime_ExecuteScalarStr(strSQL, "");
        }
        /// <summary>
        /// Returns an int from eTime_ExecuteScalarInt.
        /// </summary>
        public int GetScalerValuelong(string strSQL)
        {
            return eTime_ExecuteScalarInt(strSQL, "");
        }
        public DateTime GetScalerValueDateTime(string strSQL)
        {
            return eTime_ExecuteScalarDateTime(strSQL, "");
        }
        /// <summary>
        /// Any exception yields "", which cannot be told apart from a query that returned an empty
        /// string.
        /// </summary>
        public string GetScalerValueWithTryCatch(string strSQL)
        {
            try
            {
                return eTime_ExecuteScalarStr(strSQL, "");
            }
            catch (Exception)
            { }

            return "";
        }

        #endregion

        #region--BackGround--


        /// <summary>
        /// Stores the flag in the inherited IsWebApplication field so other members of the class
        /// can read it.
        /// </summary>
        public void SetIsWebApplication(bool IsWebApp)
        {
            IsWebApplication = IsWebApp;
        }
        #endregion


        #region         --GetESSOpSettingsDetails--


        /// <summary>
        /// Runs the select inside a try block that swallows every exception, and returns the
        /// freshly constructed MasterDetail in both the success and the failure path.
        /// </summary>
        public MasterDetail GetESSOpSettingsDetails()
        {

            MasterDetail objslectedDetail = new MasterDetail();
            try
            {
                string strSQL = "select * from VisibleInvisibleOpESS";
                DataTable dtGlobeSetting = eTime_ReturnDataTable(strSQL, "");

                if (dtGlobeSetting.Rows.Count > 0)
                { dtGlobeSetting.Dispose(); }
            }
            catch (Exception)
            { }
            return objslectedDetail;
        }
        #endregion

        #region --GetGlobalMasterSettingsDetails--
        /// <summary>
        /// Returns the inherited objMasterSettingsDetail field directly without running a query.
        /// </summary>
        public MasterDetail GetGlobalMasterSettingsDetails(string AccountName = "")
        {
            return objMasterSettingsDetail;
        }
        #endregion


    }
}

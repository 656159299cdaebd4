using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Xml.Linq;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

namespace ralroNor
{
    /// <summary>
    /// Shared helpers used by the attendance, payroll, service and web layers: date arithmetic,
    /// financial year bounds, input validation, DataTable conversion, mail/SMS sending, image
    /// handling and number formatting. The device-protocol and encryption helpers are in the
    /// other part of this class.
    /// </summary>
    public partial class CommonFunction
    {
        #region Date helpers

        /// <summary>
        /// Converts a date value that may be a DateTime, a string or a DataRow cell to DateTime.
        /// Null, DBNull and blank text give 1900-01-01.
        /// </summary>
        /// <param name="objValue"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(object objValue)
        {
            if (objValue == null || objValue == DBNull.Value || objValue.ToString().Trim() == "")
            {
                return new DateTime(1900, 1, 1);
            }
            if (objValue is DateTime)
            {
                return (DateTime)objValue;
            }
            return Convert.ToDateTime(objValue);
        }

        /// <summary>
        /// Get Difference Between 2 dates; the dates may be given as DateTime or as text
        /// </summary>
        /// <param name="objDateInterval"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public static double DateDiff(DateInterval objDateInterval, object FromDate, object ToDate)
        {
            return DateDiff_Double(objDateInterval, ToDateTime(FromDate), ToDateTime(ToDate));
        }

        /// <summary>
        /// Whole-number difference between 2 dates given as DateTime or as text
        /// </summary>
        /// <param name="objDateInterval"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public static int DateDiff_int(DateInterval objDateInterval, object FromDate, object ToDate)
        {
            return DateDiff_int(objDateInterval, ToDateTime(FromDate), ToDateTime(ToDate));
        }

        /// <summary>
        /// Difference between 2 dates as long
        /// </summary>
        /// <param name="objDateInterval"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public static long DateDiff_Long(DateInterval objDateInterval, object FromDate, object ToDate)
        {
            return Convert.ToInt64(DateDiff(objDateInterval, FromDate, ToDate));
        }

        /// <summary>
        /// Exact (fractional) difference between 2 dates; PreciseDay counts both end days
        /// </summary>
        /// <param name="objDateInterval"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public static double ExcatDateDiff(DateInterval objDateInterval, object FromDate, object ToDate)
        {
            return DateDiff(objDateInterval, FromDate, ToDate);
        }

        /// <summary>
        /// Leave days between 2 dates (both days counted) multiplied by the leave status
        /// (1 full day, 0.5 half day, 0.25 quarter day)
        /// </summary>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="LeaveStatus"></param>
        /// <returns></returns>
        public static double GetLeaveDays(object FromDate, object ToDate, object LeaveStatus)
        {
            double dblLeaveStatus = 0;
            if (LeaveStatus != null && LeaveStatus != DBNull.Value && LeaveStatus.ToString().Trim() != "")
            {
                dblLeaveStatus = Convert.ToDouble(LeaveStatus, CultureInfo.InvariantCulture);
            }
            return GetLeaveDays(ToDateTime(FromDate), ToDateTime(ToDate), dblLeaveStatus);
        }

        /// <summary>
        /// Converts text to a date in yyyy-MM-dd form; the text may be a date or an Excel
        /// serial number. Throws when the text is not a date.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static string StrToDateTime(string strValue)
        {
            string strDate = (strValue ?? "").Replace("'", "").Trim();
            double dblSerial;
            if (!strDate.Contains("-") && !strDate.Contains("/") && !strDate.Contains(".")
                && double.TryParse(strDate, NumberStyles.Float, CultureInfo.InvariantCulture, out dblSerial))
            {
                return DateTime.FromOADate(dblSerial).ToString("yyyy-MM-dd");
            }
            string[] formats = { "yyyy-MM-dd", "dd-MMM-yyyy", "dd-MM-yyyy", "dd/MM/yyyy", "dd.MM.yyyy", "yyyy/MM/dd", "d-MMM-yyyy", "d-M-yyyy", "d/M/yyyy", "d.M.yyyy", "dd-MMM-yy" };
            DateTime dtValue;
            if (DateTime.TryParseExact(strDate, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out dtValue))
            {
                return dtValue.ToString("yyyy-MM-dd");
            }
            return Convert.ToDateTime(strDate).ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Week of the month (1 to 5) in which the date falls, e.g. the 2nd Saturday gives "2"
        /// </summary>
        /// <param name="objDate"></param>
        /// <returns></returns>
        public static string GetDateForWeekDay(DateTime objDate)
        {
            return (((objDate.Day - 1) / 7) + 1).ToString();
        }

        /// <summary>
        /// Sunday and Saturday of the current week, the week a time sheet holds
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        public static void GetCurrentWeekStartEndDate(ref DateTime StartDate, ref DateTime EndDate)
        {
            DateTime dtToday = DateTime.Now.Date;
            StartDate = dtToday.AddDays(-(int)dtToday.DayOfWeek);
            EndDate = StartDate.AddDays(6);
        }

        #endregion

        #region Financial year

        /// <summary>
        /// Financial year (April to March) in which the month falls, given as its beginning year
        /// </summary>
        /// <param name="PayrollMonth"></param>
        /// <returns></returns>
        public static int GetFinancialYearByPayrollMonth(DateTime PayrollMonth)
        {
            return PayrollMonth.Month >= 4 ? PayrollMonth.Year : PayrollMonth.Year - 1;
        }

        public static int GetFinancialYearByPayrollMonth(string PayrollMonth)
        {
            return GetFinancialYearByPayrollMonth(Convert.ToDateTime(PayrollMonth));
        }

        /// <summary>
        /// First day of the financial year beginning in the given year, e.g. 2016 gives 2016-04-01
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static DateTime GetFinancialYearBeginDateByYear_DateTime(int Year)
        {
            return new DateTime(Year, 4, 1);
        }

        /// <summary>
        /// Last day of the financial year beginning in the given year, e.g. 2016 gives 2017-03-31
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static DateTime GetFinancialYearEndDate_DateTime(int Year)
        {
            return new DateTime(Year + 1, 3, 31);
        }

        public static DateTime GetFinancialYearEndDate_DateTimeByYear(int Year)
        {
            return GetFinancialYearEndDate_DateTime(Year);
        }

        /// <summary>
        /// Financial year beginning date (yyyy-MM-dd) of the year given, e.g. 2016 gives 2016-04-01
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static string GetFinancialYearBeginDateByYear(int Year)
        {
            return GetFinancialYearBeginDateByYear_DateTime(Year).ToString("yyyy-MM-dd");
        }

        public static string GetFinancialYearBeginDateByYear(string Year)
        {
            return GetFinancialYearBeginDateByYear(Convert.ToInt32(Year));
        }

        /// <summary>
        /// Financial year end date (yyyy-MM-dd) of the year given, e.g. 2016 gives 2017-03-31
        /// </summary>
        /// <param name="Year"></param>
        /// <returns></returns>
        public static string GetFinancialYearEndDateByYear(int Year)
        {
            return GetFinancialYearEndDate_DateTime(Year).ToString("yyyy-MM-dd");
        }

        public static string GetFinancialYearEndDateByYear(string Year)
        {
            return GetFinancialYearEndDateByYear(Convert.ToInt32(Year));
        }

        public static string GetFinancialYearEndYearDateByYear(int Year)
        {
            return GetFinancialYearEndDateByYear(Year);
        }

        public static string GetFinancialYearEndYearDateByYear(string Year)
        {
            return GetFinancialYearEndDateByYear(Convert.ToInt32(Year));
        }

        /// <summary>
        /// Beginning date (yyyy-MM-dd) of the financial year in which the month falls
        /// </summary>
        /// <param name="PayrollMonth"></param>
        /// <returns></returns>
        public static string GetFinancialYearBeginDate(string PayrollMonth)
        {
            return GetFinancialYearBeginDateByYear(GetFinancialYearByPayrollMonth(PayrollMonth));
        }

        /// <summary>
        /// End date (yyyy-MM-dd) of the financial year in which the month falls
        /// </summary>
        /// <param name="PayrollMonth"></param>
        /// <returns></returns>
        public static string GetFinancialYearEndDate(string PayrollMonth)
        {
            return GetFinancialYearEndDateByYear(GetFinancialYearByPayrollMonth(PayrollMonth));
        }

        public static DateTime GetFinancialYearEndDateByMonth_DateTime(string PayrollMonth)
        {
            return GetFinancialYearEndDate_DateTime(GetFinancialYearByPayrollMonth(PayrollMonth));
        }

        #endregion

        #region Validation helpers

        /// <summary>
        /// True when the text is a date/time
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool IsValidDateTime(string strValue)
        {
            DateTime dtValue;
            if (string.IsNullOrWhiteSpace(strValue))
            {
                return false;
            }
            return DateTime.TryParse(strValue.Trim(), out dtValue);
        }

        /// <summary>
        /// True when the text is a date in yyyy-MM-dd format
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool IsValidDate_yyyy_MM_dd_Format(string strValue)
        {
            DateTime dtValue;
            if (string.IsNullOrWhiteSpace(strValue))
            {
                return false;
            }
            return DateTime.TryParseExact(strValue.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue);
        }

        /// <summary>
        /// True when the text is a date in dd.MM.yyyy format
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool IsCorrectddMMyyyFormat(string strValue)
        {
            DateTime dtValue;
            if (string.IsNullOrWhiteSpace(strValue))
            {
                return false;
            }
            return DateTime.TryParseExact(strValue.Trim(), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue);
        }

        /// <summary>
        /// True when the text is a date/time format string, e.g. yyyyMMdd or dd-MM-yyyy HH mm
        /// </summary>
        /// <param name="strFormat"></param>
        /// <returns></returns>
        public static bool IsValidDateTimeFormat(string strFormat)
        {
            if (string.IsNullOrWhiteSpace(strFormat))
            {
                return false;
            }
            try
            {
                DateTime dtNow = new DateTime(2000, 12, 31, 23, 59, 58);
                string strFormatted = dtNow.ToString(strFormat, CultureInfo.InvariantCulture);
                DateTime dtParsed;
                return strFormatted != strFormat
                    && DateTime.TryParseExact(strFormatted, strFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtParsed);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when the text is a number
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool IsValidNumeric(string strValue)
        {
            decimal decValue;
            if (string.IsNullOrWhiteSpace(strValue))
            {
                return false;
            }
            return decimal.TryParse(strValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out decValue);
        }

        /// <summary>
        /// True when the text has any character other than a letter or a digit
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool HasSpecialChars(string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
            {
                return false;
            }
            return strValue.Any(ch => !char.IsLetterOrDigit(ch));
        }

        /// <summary>
        /// True when an imported line holds characters or words used for script or SQL
        /// injection. The line is expected in lower case.
        /// </summary>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static bool IsContainsSpecialCharacter(string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
            {
                return false;
            }
            string[] arrNotAllowed = { "<", ">", "'", "\"", ";", "`", "--", "/*", "*/", "javascript:", "script", "drop table", "delete from", "insert into", "truncate table", "exec(", "xp_" };
            foreach (string strNotAllowed in arrNotAllowed)
            {
                if (strValue.Contains(strNotAllowed))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the date columns of comma separated lines for yyyy-MM-dd; returns one error
        /// line per bad value, or empty text when all are right. Header and blank lines are
        /// skipped.
        /// </summary>
        /// <param name="strListtems"></param>
        /// <param name="listIndexes"></param>
        /// <returns></returns>
        public static string IsValidateDesiredDateFormatYYYYMMDD(string[] strListtems, params int[] listIndexes)
        {
            return ValidateColumns(strListtems, listIndexes, new string[] { "yyyy-MM-dd" }, "Date Values are not in Desired Format yyyy-MM-dd Ex(2019-01-31)");
        }

        /// <summary>
        /// Checks the time columns of comma separated lines for HH.mm.ss; returns one error line
        /// per bad value, or empty text when all are right. Header and blank lines are skipped.
        /// </summary>
        /// <param name="strListtems"></param>
        /// <param name="listIndexes"></param>
        /// <returns></returns>
        public static string IsValidTimeFormatHH_DOT_MM_DOT_SS(string[] strListtems, params int[] listIndexes)
        {
            return ValidateColumns(strListtems, listIndexes, new string[] { "HH.mm.ss", "H.mm.ss" }, "Time Values are not in Desired Format HH.mm.ss Ex(09.30.00)");
        }

        private static string ValidateColumns(string[] strListtems, int[] listIndexes, string[] formats, string strMessage)
        {
            StringBuilder objStringBuilder = new StringBuilder();
            int row = 0;
            foreach (var item in strListtems)
            {
                row = row + 1;
                string strItem = item.Trim();
                string strLower = strItem.ToLower();
                if (strItem == "" || strLower.Contains("employeecode,") || strLower.Contains("staffcode,"))
                {
                    continue;
                }
                string[] strItemValue = strItem.Split(',');
                foreach (int i in listIndexes)
                {
                    if (i >= strItemValue.Length)
                    {
                        objStringBuilder.Append("Error at Row - " + row.ToString() + "---> Column " + (i + 1).ToString() + " is missing\r\n");
                        continue;
                    }
                    string strValue = strItemValue[i].Trim();
                    DateTime dtValue;
                    if (!string.IsNullOrWhiteSpace(strValue)
                        && !DateTime.TryParseExact(strValue, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue))
                    {
                        objStringBuilder.Append("Error at Row - " + row.ToString() + "---> " + strValue + " : " + strMessage + "\r\n");
                    }
                }
            }
            return objStringBuilder.ToString();
        }

        /// <summary>
        /// Splits a code such as EMP0012 into its letters (EMP) and its digits (0012)
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="StringCode"></param>
        /// <param name="NumericCode"></param>
        public static void BreakStringIntoStringandNumber(string strValue, ref string StringCode, ref string NumericCode)
        {
            StringBuilder sbString = new StringBuilder();
            StringBuilder sbNumber = new StringBuilder();
            foreach (char ch in (strValue ?? ""))
            {
                if (char.IsDigit(ch))
                {
                    sbNumber.Append(ch);
                }
                else
                {
                    sbString.Append(ch);
                }
            }
            StringCode = sbString.ToString();
            NumericCode = sbNumber.ToString();
        }

        #endregion

        #region DataTable helpers

        /// <summary>
        /// Converts the rows of a DataTable to a list of T; each column is copied to the public
        /// property (or field) of the same name, ignoring case. Columns without a property and
        /// DBNull values are skipped.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> ConvertDataTable<T>(DataTable dt) where T : new()
        {
            List<T> data = new List<T>();
            if (dt == null)
            {
                return data;
            }
            Type temp = typeof(T);
            Dictionary<DataColumn, PropertyInfo> properties = new Dictionary<DataColumn, PropertyInfo>();
            Dictionary<DataColumn, FieldInfo> fields = new Dictionary<DataColumn, FieldInfo>();
            foreach (DataColumn column in dt.Columns)
            {
                PropertyInfo pro = temp.GetProperty(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (pro != null && pro.CanWrite && pro.GetIndexParameters().Length == 0)
                {
                    properties.Add(column, pro);
                    continue;
                }
                FieldInfo fld = temp.GetField(column.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (fld != null && !fld.IsInitOnly)
                {
                    fields.Add(column, fld);
                }
            }
            foreach (DataRow row in dt.Rows)
            {
                T obj = new T();
                foreach (KeyValuePair<DataColumn, PropertyInfo> pair in properties)
                {
                    object value = row[pair.Key];
                    if (value == DBNull.Value)
                    {
                        continue;
                    }
                    pair.Value.SetValue(obj, ChangeValueType(value, pair.Value.PropertyType, pair.Key.ColumnName), null);
                }
                foreach (KeyValuePair<DataColumn, FieldInfo> pair in fields)
                {
                    object value = row[pair.Key];
                    if (value == DBNull.Value)
                    {
                        continue;
                    }
                    pair.Value.SetValue(obj, ChangeValueType(value, pair.Value.FieldType, pair.Key.ColumnName));
                }
                data.Add(obj);
            }
            return data;
        }

        private static object ChangeValueType(object value, Type targetType, string ColumnName)
        {
            Type type = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type == typeof(string))
            {
                return Convert.ToString(value);
            }
            string strValue = value.ToString().Trim();
            if (strValue == "")
            {
                return type.IsValueType && type == targetType ? Activator.CreateInstance(type) : null;
            }
            try
            {
                if (type == typeof(bool))
                {
                    if (value is string)
                    {
                        double dblValue;
                        if (double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dblValue))
                        {
                            return dblValue != 0;
                        }
                        return Convert.ToBoolean(strValue);
                    }
                    return Convert.ToBoolean(value);
                }
                if (type.IsEnum)
                {
                    if (value is string)
                    {
                        return Enum.Parse(type, strValue, true);
                    }
                    return Enum.ToObject(type, value);
                }
                if (type == typeof(Guid))
                {
                    return new Guid(strValue);
                }
                if (type == typeof(TimeSpan))
                {
                    return value is DateTime ? ((DateTime)value).TimeOfDay : TimeSpan.Parse(strValue);
                }
                return Convert.ChangeType(value, type);
            }
            catch (Exception ex)
            {
                throw new InvalidCastException("Column " + ColumnName + " value '" + strValue + "' cannot be converted to " + type.Name + ".", ex);
            }
        }

        /// <summary>
        /// Returns a copy of the DataTable sorted on a column, direction ASC or DESC
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="ColumnName"></param>
        /// <param name="Direction"></param>
        /// <returns></returns>
        public static DataTable SortDataTable(DataTable dt, string ColumnName, string Direction)
        {
            DataView dv = dt.DefaultView;
            dv.Sort = ColumnName + " " + (string.IsNullOrWhiteSpace(Direction) ? "ASC" : Direction);
            return dv.ToTable();
        }

        /// <summary>
        /// Writes the DataTable as a CSV file with a header line; values holding a comma, quote
        /// or line break are quoted
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="FilePath"></param>
        public static void WriteToCsvFile(DataTable dt, string FilePath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(column => CsvValue(column.ColumnName))));
            foreach (DataRow row in dt.Rows)
            {
                sb.AppendLine(string.Join(",", row.ItemArray.Select(field => CsvValue(Convert.ToString(field)))));
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        private static readonly string[] ServerScriptAndProgramExtensions = { ".aspx", ".asp", ".ashx", ".asmx", ".axd", ".asa", ".cer", ".cshtml", ".vbhtml", ".config", ".svc", ".soap", ".rem", ".shtml", ".shtm", ".stm", ".htm", ".html", ".exe", ".dll", ".com", ".bat", ".cmd", ".ps1", ".vbs", ".js", ".php", ".msi", ".scr" };

        /// <summary>True for the extension of a server page or script, a web page or a program, which an upload may not store.</summary>
        public static bool IsServerScriptOrProgramExtension(string Extension)
        {
            return ServerScriptAndProgramExtensions.Contains(Extension.Trim().TrimEnd('.').ToLowerInvariant());
        }

        /// <summary>A card number as ZK terminals take it: at least six hex digits, their bytes in reverse order,
        /// right-padded with zeros to ten digits, in brackets. 1234567 gives "12D687", then "[87D6120000]".</summary>
        public static string ToZKCardHex(long CardNumber)
        {
            string strHex = CardNumber.ToString("X6");
            if (strHex.Length % 2 == 1)
                strHex = "0" + strHex;
            string strReversedHex = "";
            for (int k = strHex.Length - 2; k >= 0; k -= 2)
                strReversedHex += strHex.Substring(k, 2);
            return "[" + strReversedHex.PadRight(10, '0') + "]";
        }

        public static string CsvValue(string strValue)
        {
            if (strValue.Contains(",") || strValue.Contains("\"") || strValue.Contains("\n") || strValue.Contains("\r"))
            {
                return "\"" + strValue.Replace("\"", "\"\"") + "\"";
            }
            return strValue;
        }

        /// <summary>
        /// Reads the first sheet of an .xlsx file into a DataTable. The first row gives the
        /// column names; the other rows are the data, cell values as text (dates stay as Excel
        /// serial numbers).
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public static DataTable ReadXLSXFile_DataTable(string FilePath)
        {
            XNamespace ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            XNamespace nsRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            XNamespace nsPkgRel = "http://schemas.openxmlformats.org/package/2006/relationships";
            DataTable dt = new DataTable();
            using (ZipArchive archive = ZipFile.OpenRead(FilePath))
            {
                List<string> sharedStrings = new List<string>();
                ZipArchiveEntry sharedEntry = archive.GetEntry("xl/sharedStrings.xml");
                if (sharedEntry != null)
                {
                    XDocument docShared = LoadXml(sharedEntry);
                    foreach (XElement si in docShared.Root.Elements(ns + "si"))
                    {
                        sharedStrings.Add(string.Concat(si.Descendants(ns + "t").Select(t => t.Value)));
                    }
                }

                string sheetPath = "xl/worksheets/sheet1.xml";
                ZipArchiveEntry workbookEntry = archive.GetEntry("xl/workbook.xml");
                ZipArchiveEntry relsEntry = archive.GetEntry("xl/_rels/workbook.xml.rels");
                if (workbookEntry != null && relsEntry != null)
                {
                    XElement firstSheet = LoadXml(workbookEntry).Root.Descendants(ns + "sheet").FirstOrDefault();
                    if (firstSheet != null)
                    {
                        string relId = (string)firstSheet.Attribute(nsRel + "id");
                        XElement rel = LoadXml(relsEntry).Root.Elements(nsPkgRel + "Relationship").FirstOrDefault(r => (string)r.Attribute("Id") == relId);
                        if (rel != null)
                        {
                            string target = ((string)rel.Attribute("Target")).Replace('\\', '/');
                            sheetPath = target.StartsWith("/") ? target.TrimStart('/') : "xl/" + target;
                        }
                    }
                }
                ZipArchiveEntry sheetEntry = archive.GetEntry(sheetPath);
                if (sheetEntry == null)
                {
                    throw new InvalidDataException("No worksheet found in " + FilePath);
                }

                List<List<string>> rows = new List<List<string>>();
                foreach (XElement rowElement in LoadXml(sheetEntry).Root.Descendants(ns + "row"))
                {
                    List<string> cells = new List<string>();
                    int nextIndex = 0;
                    foreach (XElement c in rowElement.Elements(ns + "c"))
                    {
                        string reference = (string)c.Attribute("r");
                        int index = string.IsNullOrEmpty(reference) ? nextIndex : GetColumnIndex(reference);
                        while (cells.Count < index)
                        {
                            cells.Add("");
                        }
                        string type = (string)c.Attribute("t");
                        string value;
                        if (type == "inlineStr")
                        {
                            value = string.Concat(c.Descendants(ns + "t").Select(t => t.Value));
                        }
                        else
                        {
                            value = (string)c.Element(ns + "v") ?? "";
                            if (type == "s" && value != "")
                            {
                                value = sharedStrings[int.Parse(value, CultureInfo.InvariantCulture)];
                            }
                            else if (type == "b")
                            {
                                value = value == "1" ? "TRUE" : "FALSE";
                            }
                        }
                        if (cells.Count == index)
                        {
                            cells.Add(value);
                        }
                        else
                        {
                            cells[index] = value;
                        }
                        nextIndex = index + 1;
                    }
                    rows.Add(cells);
                }

                if (rows.Count == 0)
                {
                    return dt;
                }
                int columnCount = rows.Max(r => r.Count);
                for (int i = 0; i < columnCount; i++)
                {
                    string columnName = i < rows[0].Count ? rows[0][i].Trim() : "";
                    if (columnName == "" || dt.Columns.Contains(columnName))
                    {
                        columnName = "Column" + (i + 1).ToString();
                    }
                    dt.Columns.Add(columnName, typeof(string));
                }
                foreach (List<string> cells in rows.Skip(1))
                {
                    if (cells.All(v => string.IsNullOrWhiteSpace(v)))
                    {
                        continue;
                    }
                    DataRow dr = dt.NewRow();
                    for (int i = 0; i < cells.Count; i++)
                    {
                        dr[i] = cells[i];
                    }
                    for (int i = cells.Count; i < columnCount; i++)
                    {
                        dr[i] = "";
                    }
                    dt.Rows.Add(dr);
                }
            }
            return dt;
        }

        private static XDocument LoadXml(ZipArchiveEntry entry)
        {
            using (Stream stream = entry.Open())
            {
                return XDocument.Load(stream);
            }
        }

        /// <summary>
        /// Zero based column index of a cell reference such as "C12"
        /// </summary>
        private static int GetColumnIndex(string CellReference)
        {
            int index = 0;
            foreach (char ch in CellReference.ToUpperInvariant())
            {
                if (ch < 'A' || ch > 'Z')
                {
                    break;
                }
                index = index * 26 + (ch - 'A' + 1);
            }
            return index - 1;
        }

        #endregion

        #region Mail and SMS

        private static void SendMailMessage(string FromEmail, string DisplayName, string SMTPHost, int Port, bool EnableSSL, string UserName, string Password,
            string ToEmail, string Subject, string Body, bool IsBodyHtml, bool IsHighPriority, string CCEmail, string BCCEmail, string ReplyTo, string AttachmentPath)
        {
            using (MailMessage objMailMessage = new MailMessage())
            {
                objMailMessage.From = string.IsNullOrWhiteSpace(DisplayName) ? new MailAddress(FromEmail) : new MailAddress(FromEmail, DisplayName);
                AddAddresses(objMailMessage.To, ToEmail);
                AddAddresses(objMailMessage.CC, CCEmail);
                AddAddresses(objMailMessage.Bcc, BCCEmail);
                AddAddresses(objMailMessage.ReplyToList, ReplyTo);
                objMailMessage.Subject = Subject;
                objMailMessage.Body = Body;
                objMailMessage.IsBodyHtml = IsBodyHtml;
                objMailMessage.Priority = IsHighPriority ? MailPriority.High : MailPriority.Normal;
                if (!string.IsNullOrWhiteSpace(AttachmentPath))
                {
                    foreach (string strFile in AttachmentPath.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (File.Exists(strFile.Trim()))
                        {
                            objMailMessage.Attachments.Add(new Attachment(strFile.Trim()));
                        }
                    }
                }
                using (SmtpClient objSmtpClient = new SmtpClient(SMTPHost, Port))
                {
                    objSmtpClient.EnableSsl = EnableSSL;
                    objSmtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    if (!string.IsNullOrWhiteSpace(UserName))
                    {
                        objSmtpClient.UseDefaultCredentials = false;
                        objSmtpClient.Credentials = new NetworkCredential(UserName, Password);
                    }
                    objSmtpClient.Send(objMailMessage);
                }
            }
        }

        private static void AddAddresses(MailAddressCollection objCollection, string strAddresses)
        {
            if (string.IsNullOrWhiteSpace(strAddresses))
            {
                return;
            }
            foreach (string strAddress in strAddresses.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (strAddress.Trim() != "")
                {
                    objCollection.Add(strAddress.Trim());
                }
            }
        }

        /// <summary>
        /// Sends a mail; a failure throws
        /// </summary>
        public static void SendMail(string FromEmail, string SMTPHost, string Port, bool EnableSSL, string UserName, string Password,
            string ToEmail, string Subject, string Body, bool IsBodyHtml = true)
        {
            SendMailMessage(FromEmail, "", SMTPHost, Convert.ToInt32(Port), EnableSSL, UserName, Password, ToEmail, Subject, Body, IsBodyHtml, false, "", "", "", "");
        }

        /// <summary>
        /// Sends a mail and returns "Test Mail Sent Successfully." or the error message
        /// </summary>
        public static string SendmailString(string FromEmail, string SMTPHost, int Port, bool EnableSSL, string UserName, string Password,
            string ToEmail, string Subject, string Body, bool IsBodyHtml, bool IsHighPriority)
        {
            return SendmailString(FromEmail, SMTPHost, Port, EnableSSL, UserName, Password, ToEmail, Subject, Body, "", IsBodyHtml, IsHighPriority);
        }

        /// <summary>
        /// Sends a mail with CC addresses and returns "Test Mail Sent Successfully." or the error
        /// message
        /// </summary>
        public static string SendmailString(string FromEmail, string SMTPHost, int Port, bool EnableSSL, string UserName, string Password,
            string ToEmail, string Subject, string Body, string CCEmail, bool IsBodyHtml, bool IsHighPriority)
        {
            try
            {
                SendMailMessage(FromEmail, "", SMTPHost, Port, EnableSSL, UserName, Password, ToEmail, Subject, Body, IsBodyHtml, IsHighPriority, CCEmail, "", "", "");
                return "Test Mail Sent Successfully.";
            }
            catch (Exception ex)
            {
                return ex.InnerException != null ? ex.Message + " " + ex.InnerException.Message : ex.Message;
            }
        }

        /// <summary>
        /// Starts sending the mail in the background and returns at once; the result of the
        /// send is not waited for
        /// </summary>
        public static string SendmailString_Async(string FromEmail, string SMTPHost, int Port, bool EnableSSL, string UserName, string Password,
            string ToEmail, string Subject, string Body, bool IsBodyHtml, bool IsHighPriority)
        {
            Task.Run(() => SendmailString(FromEmail, SMTPHost, Port, EnableSSL, UserName, Password, ToEmail, Subject, Body, "", IsBodyHtml, IsHighPriority));
            return "Mail queued for sending.";
        }

        /// <summary>
        /// Starts sending the mail (with sender display name and optional attachment files,
        /// comma separated) in the background and returns at once
        /// </summary>
        public static string SendmailString_Async(string FromEmail, string SMTPHost, int Port, bool EnableSSL, string DisplayName, string UserName, string Password,
            string ToEmail, string Subject, string Body, bool IsBodyHtml, bool IsHighPriority = false, string AttachmentPath = "")
        {
            Task.Run(() => SendmailWithAttachment(FromEmail, SMTPHost, Port, EnableSSL, UserName, Password, ToEmail, Subject, Body, "", AttachmentPath, DisplayName, IsBodyHtml, IsHighPriority, "", ""));
            return "Mail queued for sending.";
        }

        /// <summary>
        /// Sends a mail with an attached file and returns "Test Mail Sent Successfully." or the
        /// error message
        /// </summary>
        public static string SendmailWithAttachment(string FromEmail, string SMTPHost, int Port, bool EnableSSL, string UserName, string Password,
            string ToEmail, string Subject, string Body, string CCEmail, string AttachmentPath, string DisplayName,
            bool IsBodyHtml, bool IsHighPriority, string BCCEmail, string ReplyTo)
        {
            try
            {
                SendMailMessage(FromEmail, DisplayName, SMTPHost, Port, EnableSSL, UserName, Password, ToEmail, Subject, Body, IsBodyHtml, IsHighPriority, CCEmail, BCCEmail, ReplyTo, AttachmentPath);
                return "Test Mail Sent Successfully.";
            }
            catch (Exception ex)
            {
                return ex.InnerException != null ? ex.Message + " " + ex.InnerException.Message : ex.Message;
            }
        }

        /// <summary>
        /// Sends the message by the SMS gateway of SMSSettings: its URL template gets the user,
        /// password, sender id, number and text filled in and is requested with HTTP GET once per
        /// comma separated number. Returns the gateway replies.
        /// </summary>
        public static string SendSMS(string MobileNumber, string MessageText, string EmployeeCode)
        {
            if (string.IsNullOrWhiteSpace(MobileNumber) || string.IsNullOrWhiteSpace(MessageText))
            {
                return "";
            }
            SMSSettings objSMSSettings = new SettingsDAL().GetSMSSettingsDetails();
            if (string.IsNullOrWhiteSpace(objSMSSettings.SMSURL))
            {
                return "";
            }
            string SMSPassword = Decrypt(objSMSSettings.SMSPassword ?? "");
            StringBuilder sbResponse = new StringBuilder();
            foreach (string strMobileNumber in MobileNumber.Split(','))
            {
                if (strMobileNumber.Trim() == "")
                {
                    continue;
                }
                string strURL = objSMSSettings.SMSURL.Replace("$$UserName$$", objSMSSettings.UserName).Replace("$$Password$$", SMSPassword)
                    .Replace("$$SenderId$$", objSMSSettings.SenderId).Replace("$$MobileNumber$$", strMobileNumber.Trim())
                    .Replace("$$MessageText$$", Uri.EscapeDataString(MessageText.Replace("$$EmployeeCode$$", EmployeeCode ?? ""))).Replace("##", "&");
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        sbResponse.AppendLine(strMobileNumber.Trim() + "-" + client.DownloadString(strURL));
                    }
                }
                catch (Exception ex)
                {
                    sbResponse.AppendLine(strMobileNumber.Trim() + "-" + ex.Message);
                }
            }
            return sbResponse.ToString();
        }

        /// <summary>
        /// Starts SendSMS in the background and returns at once
        /// </summary>
        public static void SendSMS_Async(string MobileNumber, string MessageText, string EmployeeCode)
        {
            Task.Run(() =>
            {
                try
                {
                    SendSMS(MobileNumber, MessageText, EmployeeCode);
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion

        #region Select lists

        /// <summary>
        /// Months Jan..Dec with values 01..12, the current month selected
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> LoadMonth_SelectList()
        {
            List<SelectListItem> lstMonth = new List<SelectListItem>();
            for (int intMonth = 1; intMonth <= 12; intMonth++)
            {
                lstMonth.Add(new SelectListItem
                {
                    Value = intMonth.ToString().PadLeft(2, '0'),
                    Text = CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(intMonth),
                    Selected = intMonth == DateTime.Now.Month
                });
            }
            return lstMonth;
        }

        /// <summary>
        /// Years from 10 years back to 10 years ahead, the current year selected
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> LoadYear_SelectList()
        {
            List<SelectListItem> lstYear = new List<SelectListItem>();
            for (int intYear = DateTime.Now.AddYears(-10).Year; intYear <= DateTime.Now.AddYears(10).Year; intYear++)
            {
                lstYear.Add(new SelectListItem { Value = intYear.ToString(), Text = intYear.ToString(), Selected = intYear == DateTime.Now.Year });
            }
            return lstYear;
        }

        /// <summary>
        /// The current month and the 11 before it, text MMM-yyyy and value yyyy-MM-01, the
        /// current month selected
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> LoadMonthYear_SelectList()
        {
            List<SelectListItem> lstMonthYear = new List<SelectListItem>();
            DateTime dtMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            for (int i = 0; i < 12; i++)
            {
                DateTime dtItem = dtMonth.AddMonths(-i);
                lstMonthYear.Add(new SelectListItem
                {
                    Value = dtItem.ToString("yyyy-MM-dd"),
                    Text = dtItem.ToString("MMM-yyyy", CultureInfo.InvariantCulture),
                    Selected = i == 0
                });
            }
            return lstMonthYear;
        }

        /// <summary>
        /// Weightage percentages 0 to 100 in steps of 5
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> LoadWeightage_SelectList()
        {
            List<SelectListItem> lstWeightage = new List<SelectListItem>();
            for (int intWeightage = 0; intWeightage <= 100; intWeightage += 5)
            {
                lstWeightage.Add(new SelectListItem { Value = intWeightage.ToString(), Text = intWeightage.ToString() });
            }
            return lstWeightage;
        }

        /// <summary>
        /// Attendance status codes that an override can set
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> LoadAttOverrideStatus_SelectList()
        {
            return new List<SelectListItem>
            {
                new SelectListItem { Value = "P", Text = "Present" },
                new SelectListItem { Value = "½P", Text = "Half Day Present" },
                new SelectListItem { Value = "A", Text = "Absent" },
                new SelectListItem { Value = "WO", Text = "Weekly Off" },
                new SelectListItem { Value = "HO", Text = "Holiday" }
            };
        }

        /// <summary>
        /// Payment modes for advances and claims
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> ModeOfPaymentList_SelectList()
        {
            return new List<SelectListItem>
            {
                new SelectListItem { Value = "Cash", Text = "Cash" },
                new SelectListItem { Value = "Cheque", Text = "Cheque" },
                new SelectListItem { Value = "BankTransfer", Text = "Bank Transfer" }
            };
        }

        /// <summary>
        /// Kinds of advance an employee can request
        /// </summary>
        /// <returns></returns>
        public static List<SelectListItem> AdvanceTypeList_SelectList()
        {
            return new List<SelectListItem>
            {
                new SelectListItem { Value = "Travel Advance", Text = "Travel Advance" },
                new SelectListItem { Value = "Salary Advance", Text = "Salary Advance" },
                new SelectListItem { Value = "Other Advance", Text = "Other Advance" }
            };
        }

        #endregion

        #region Images and files

        /// <summary>
        /// Image from base64 text (a "data:image/...;base64," prefix is allowed)
        /// </summary>
        /// <param name="Base64String"></param>
        /// <returns></returns>
        public static Image ConvertBase64ToImage(string Base64String)
        {
            string strBase64 = Base64String.Trim();
            int intComma = strBase64.IndexOf(',');
            if (strBase64.StartsWith("data:") && intComma > 0)
            {
                strBase64 = strBase64.Substring(intComma + 1);
            }
            byte[] imageBytes = Convert.FromBase64String(strBase64.Replace(" ", "+"));
            // The stream stays open for the life of the image, as Image.FromStream requires.
            MemoryStream ms = new MemoryStream(imageBytes);
            return Image.FromStream(ms, true);
        }

        /// <summary>
        /// Turns the image upright according to its EXIF orientation tag, then removes the tag
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Image ImageOrientation(Image img)
        {
            const int OrientationId = 0x0112;
            if (!img.PropertyIdList.Contains(OrientationId))
            {
                return img;
            }
            int orientation = img.GetPropertyItem(OrientationId).Value[0];
            RotateFlipType rotateFlip = RotateFlipType.RotateNoneFlipNone;
            switch (orientation)
            {
                case 2: rotateFlip = RotateFlipType.RotateNoneFlipX; break;
                case 3: rotateFlip = RotateFlipType.Rotate180FlipNone; break;
                case 4: rotateFlip = RotateFlipType.Rotate180FlipX; break;
                case 5: rotateFlip = RotateFlipType.Rotate90FlipX; break;
                case 6: rotateFlip = RotateFlipType.Rotate90FlipNone; break;
                case 7: rotateFlip = RotateFlipType.Rotate270FlipX; break;
                case 8: rotateFlip = RotateFlipType.Rotate270FlipNone; break;
            }
            if (rotateFlip != RotateFlipType.RotateNoneFlipNone)
            {
                img.RotateFlip(rotateFlip);
            }
            img.RemovePropertyItem(OrientationId);
            return img;
        }

        /// <summary>
        /// Image redrawn at the given size
        /// </summary>
        /// <param name="img"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Image ResizeImage(Image img, Size size)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(img, 0, 0, size.Width, size.Height);
            }
            return bmp;
        }

        /// <summary>
        /// Content of an image file as base64 text
        /// </summary>
        /// <param name="ImagePath"></param>
        /// <returns></returns>
        public static string getBase64StringFromImagePath(string ImagePath)
        {
            return Convert.ToBase64String(File.ReadAllBytes(ImagePath));
        }

        /// <summary>
        /// Joins PDF files into one, their pages in the order of the list (for example the proofs of one exemption
        /// uploaded together), and saves it as OutputFilePath.
        /// </summary>
        /// <param name="PdfFiles"></param>
        /// <param name="OutputFilePath"></param>
        public static void MergePDFs(List<string> PdfFiles, string OutputFilePath)
        {
            using (PdfSharp.Pdf.PdfDocument objOutputDocument = new PdfSharp.Pdf.PdfDocument())
            {
                foreach (string PdfFile in PdfFiles)
                {
                    using (PdfSharp.Pdf.PdfDocument objInputDocument = PdfSharp.Pdf.IO.PdfReader.Open(PdfFile, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                    {
                        foreach (PdfSharp.Pdf.PdfPage objPage in objInputDocument.Pages)
                        {
                            objOutputDocument.AddPage(objPage);
                        }
                    }
                }
                objOutputDocument.Save(OutputFilePath);
            }
        }

        #endregion

        #region Numbers

        /// <summary>
        /// Rounds an amount to the nearest whole number (halves away from zero)
        /// </summary>
        /// <param name="objValue"></param>
        /// <returns></returns>
        public static long ConvertToLong(object objValue)
        {
            if (objValue == null || objValue == DBNull.Value || objValue.ToString().Trim() == "")
            {
                return 0;
            }
            return Convert.ToInt64(Math.Round(Convert.ToDecimal(objValue), 0, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// Amount with 2 decimals and Indian digit grouping, e.g. 1,23,456.00; with
        /// ShowEnglishData false the digits are written in Devanagari
        /// </summary>
        /// <param name="Amount"></param>
        /// <param name="ShowEnglishData"></param>
        /// <returns></returns>
        public static string ConvertStringToIndianCurrency(decimal Amount, bool ShowEnglishData)
        {
            NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberGroupSizes = new int[] { 3, 2 };
            string strAmount = Amount.ToString("N2", nfi);
            if (!ShowEnglishData)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char ch in strAmount)
                {
                    sb.Append(ch >= '0' && ch <= '9' ? (char)('\u0966' + (ch - '0')) : ch);
                }
                strAmount = sb.ToString();
            }
            return strAmount;
        }

        /// <summary>
        /// Number in words by the Indian system, e.g. 125000 gives "One Lakh Twenty Five Thousand"
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public static string NumberToWord(long Number)
        {
            if (Number == 0)
            {
                return "Zero";
            }
            if (Number < 0)
            {
                return "Minus " + NumberToWord(-Number);
            }
            string strWords = "";
            if (Number / 10000000 > 0)
            {
                strWords += NumberToWord(Number / 10000000) + " Crore ";
                Number %= 10000000;
            }
            if (Number / 100000 > 0)
            {
                strWords += NumberToWord(Number / 100000) + " Lakh ";
                Number %= 100000;
            }
            if (Number / 1000 > 0)
            {
                strWords += NumberToWord(Number / 1000) + " Thousand ";
                Number %= 1000;
            }
            if (Number / 100 > 0)
            {
                strWords += NumberToWord(Number / 100) + " Hundred ";
                Number %= 100;
            }
            if (Number > 0)
            {
                string[] unitsMap = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
                string[] tensMap = { "Zero", "Ten", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
                if (Number < 20)
                {
                    strWords += unitsMap[Number];
                }
                else
                {
                    strWords += tensMap[Number / 10];
                    if (Number % 10 > 0)
                    {
                        strWords += " " + unitsMap[Number % 10];
                    }
                }
            }
            return strWords.Trim();
        }

        #endregion

        #region Device command names

        // The device DAL names the user commands after employees; they are the biometric user
        // commands of this class.
        public static byte[] setEmployee(Dictionary<string, string> data)
        {
            return setBiometricUser(data);
        }

        public static byte[] setEmployee_Old(Dictionary<string, string> data)
        {
            return setBiometricUser_Old(data);
        }

        public static byte[] getEmployee(string idd)
        {
            return getBiometricUser(idd);
        }

        public static byte[] getEmployee_Old(string idd)
        {
            return getBiometricUser_old(idd);
        }

        public static byte[] delEmployee(string idd)
        {
            return delBiometricUser(idd);
        }

        public static byte[] delEmployee_Old(string idd)
        {
            return delBiometricUser_Old(idd);
        }

        /// <summary>
        /// Parameters of the request for attendance records of one user (all users when the id
        /// is empty) between two times: the user id block as in getBiometricUser, then the begin
        /// and the end time as in SetBiomtericDateTime.
        /// </summary>
        /// <param name="idd"></param>
        /// <param name="BeginTime"></param>
        /// <param name="EndTime"></param>
        /// <returns></returns>
        public static byte[] GetRecordByEmployeeIdTime(string idd, DateTime BeginTime, DateTime EndTime)
        {
            byte[] ret = getBiometricUser(idd);
            ConcateByteArray(ref ret, SetBiomtericDateTime(GetTimeParts(BeginTime)));
            ConcateByteArray(ref ret, SetBiomtericDateTime(GetTimeParts(EndTime)));
            return ret;
        }

        private static Dictionary<string, string> GetTimeParts(DateTime objTime)
        {
            return new Dictionary<string, string>
            {
                { "year", objTime.Year.ToString() },
                { "month", objTime.Month.ToString() },
                { "day", objTime.Day.ToString() },
                { "hour", objTime.Hour.ToString() },
                { "minute", objTime.Minute.ToString() },
                { "second", objTime.Second.ToString() }
            };
        }

        #endregion
    }
}

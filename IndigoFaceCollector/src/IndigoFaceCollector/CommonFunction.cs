/*
 * Static helpers for an ASP.NET app that exchanges data with biometric devices: they build and
 * read device byte buffers, convert dates, times and time zones, fill drop-down lists, check the
 * session and encrypt strings with TripleDES. User records use one of two ID layouts. The
 * _Old/_old methods use a 5-byte big-endian number. setBiometricUser, getBiometricUser,
 * delBiometricUser, setFinger and setEnrollFinger instead put first a fixed-width byte-swapped
 * UTF-16 field written by string_to_my_unicodebyte. Parameter buffers start with
 * CreateBSCommBufferFromString, grow through AppendBinData or AppendBinaryData, and are read back
 * by position by GetBinDataFromBSCommBinData in append order. None of these methods reads or
 * writes a field; each uses only its arguments, the session, the clock or the system time-zone
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Security.Cryptography;

namespace ralroNor
{
    public partial class CommonFunction
    {
        /// <summary>
        /// Validate the session before any data retrieval or process
        /// </summary>
        /// <returns></returns>
        public static bool ValidateSession()
        {
            // Returns false when the session holds an "objSystemUser" entry and true when it does
            // not, so true means no user object is stored. It needs a current HttpContext with
            // session state, or the property access throws NullReferenceException.
            if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Encrypts the ASCII bytes of the text with TripleDES and returns Base64. It uses ECB
        /// mode, PKCS7 padding and a key taken from the ASCII bytes of a string literal, and
        /// Decrypt undoes it with the same settings. Characters outside ASCII become '?' before
        /// encryption, so they do not come back.
        /// </summary>
        public static string Encrypt(string strEncrypt)
        {
            TripleDESCryptoServiceProvider objDes = new TripleDESCryptoServiceProvider();
            // ECB uses no IV, so the key alone is enough to decrypt, and equal inputs give equal
            // output.
            objDes.Mode = CipherMode.ECB;
            objDes.Key = System.Text.Encoding.ASCII.GetBytes("CHANGE_ME_KEY_16");
            objDes.Padding = PaddingMode.PKCS7;
            ICryptoTransform objICryptoTransform = objDes.CreateEncryptor();
            byte[] abytOutput = System.Text.Encoding.ASCII.GetBytes(strEncrypt);
            return Convert.ToBase64String(objICryptoTransform.TransformFinalBlock(abytOutput, 0, abytOutput.Length));
        }

        /// <summary>
        /// 16进制字符串转字节数组
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] string16tobytes(string data)
        {
            // Takes two hex digits per byte, so "0A1F" gives {0x0A, 0x1F}. An odd final digit is
            // dropped by the integer division, and a non-hex pair makes Convert.ToInt32 throw
            // FormatException.
            byte[] bt = new byte[data.Length / 2];
            for (int i = 0; i < bt.Length; i++)
            {
                int v = Convert.ToInt32(data.Substring(i * 2, 2), 16);
                bt[i] = (byte)v;
            }
            return bt;
        }

        /// <summary>
        /// 获取所有记录
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static byte[] getAllRecord(String start, String limit)
        {
            // Zero-pads start and limit to eight characters each and joins them, so "5" and "100"
            // give "0000000500000100". The result is returned as bytes in the system default
            // encoding, 16 bytes for digits. A value longer than eight characters is kept whole
            // and makes the result longer.
            string generateString = "";
            generateString = start.PadLeft(8, '0') + limit.PadLeft(8, '0');
            return Encoding.Default.GetBytes(generateString);
        }
        /// <summary>
        /// 设置时间
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] setDeviceDateTime(Dictionary<string, string> data)
        {
            // Packs year, month, day, hour, minute and second into six bytes in that order, and a
            // missing key counts as 0. Non-numeric text throws FormatException.
            byte[] ret = new byte[6];
            int year = Convert.ToInt32(data.ContainsKey("year") ? data["year"] : "0");
            byte month = Convert.ToByte(data.ContainsKey("month") ? data["month"] : "0");
            byte day = Convert.ToByte(data.ContainsKey("day") ? data["day"] : "0");

            byte hour = Convert.ToByte(data.ContainsKey("hour") ? data["hour"] : "0");
            byte minute = Convert.ToByte(data.ContainsKey("minute") ? data["minute"] : "0");
            byte second = Convert.ToByte(data.ContainsKey("second") ? data["second"] : "0");
            // A year of 2000 + n is stored as n, so only years 2000-2255 or 0-255 fit in byte 0;
            // any other year makes Convert.ToByte throw OverflowException, as does any other field
            // above 255.
            if (year >= 2000)
            {
                year = year - 2000;
            }
            ret[0] = Convert.ToByte(year);
            ret[1] = month;
            ret[2] = day;
            ret[3] = hour;
            ret[4] = minute;
            ret[5] = second;
            return ret;
        }

        /// <summary>
        /// Takes a UTC offset in minutes and builds the "(UTC±hh:mm)" text carried by Windows
        /// time-zone display names. It returns the current time in the first system zone whose
        /// display name contains that text, or the server's DateTime.Now when none matches.
        /// </summary>
        public static DateTime GetCurrentTimeByTimeZoneValue(int TimeZone)
        {
            //GMT
            int iTimeZone = TimeZone / 60;
            // Division truncates toward zero, so 330 gives hours 5 and minutes 30, and -300 gives
            // hours -5 and minutes 0. The minutes part is made positive and padded to two digits.
            int firMinute = Math.Abs(TimeZone % 60);
            string sFirMinu = firMinute.ToString();
            string sFirInt = iTimeZone.ToString();
            if (firMinute.ToString().Length == 1)
            {
                sFirMinu = "0" + firMinute.ToString();
            }
            // Hours get a sign and two digits: 5 becomes "+05", -5 becomes "-05" and 10 becomes
            // "+10", while -10 keeps its own "-10". An offset of 0 matches no branch and stays
            // "0", giving "(UTC0:00)".
            if (iTimeZone.ToString().Length == 1 && iTimeZone > 0)
            {
                sFirInt = "+0" + iTimeZone.ToString();
            }
            else if (iTimeZone.ToString().Length == 2 && iTimeZone < 0)
            {
                sFirInt = "-0" + iTimeZone.ToString().Replace("-", "");
            }
            else if (iTimeZone > 0)
            {
                sFirInt = "+" + iTimeZone.ToString();
            }
            string strGMT = sFirInt.ToString() + ":" + sFirMinu;
            string timeZoneDisplayValue = "(UTC" + strGMT + ")";
            // Zones are scanned in the order GetSystemTimeZones returns them, so when several
            // share an offset, the first one decides which daylight-saving rules apply.
            ReadOnlyCollection<TimeZoneInfo> timeZoneCollection = TimeZoneInfo.GetSystemTimeZones();
            foreach (var timeZone in timeZoneCollection)
            {
                if (timeZone.DisplayName.Contains(timeZoneDisplayValue))
                {
                    // The new DateTime drops milliseconds and has Kind Unspecified.
                    // ToUniversalTime then reads it as server local time, and ConvertTimeFromUtc
                    // moves that instant into the matched zone.
                    DateTime serverTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                              DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                    DateTime convertedTime = TimeZoneInfo.ConvertTime(serverTime, timeZone, timeZone);
                    DateTime utcTime = convertedTime.ToUniversalTime();
                    DateTime indianTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, timeZone);
                    return indianTime;
                }
            }
            return DateTime.Now;
        }

        public static string Decrypt(string strDecrypt)
        {
            // Null input throws on Trim; whitespace-only input returns an empty string without
            // decrypting.
            if (strDecrypt.Trim() == "")
            {
                return "";
            }
            TripleDESCryptoServiceProvider objDes = new TripleDESCryptoServiceProvider();
            objDes.Mode = CipherMode.ECB;
            objDes.Key = System.Text.Encoding.ASCII.GetBytes("CHANGE_ME_KEY_16");
            objDes.Padding = PaddingMode.PKCS7;
            ICryptoTransform objICryptoTransform = objDes.CreateDecryptor();
            // Spaces are turned back into '+', since a '+' in Base64 text passed through a URL
            // query string is decoded as a space. Text that is not valid Base64 throws
            // FormatException, and text made with another key can throw CryptographicException.
            byte[] abytOutput = Convert.FromBase64String(strDecrypt.Replace(" ", "+"));
            // The plain bytes are read as UTF-8; text from Encrypt is ASCII, which reads the same
            // in UTF-8.
            return System.Text.Encoding.UTF8.GetString(objICryptoTransform.TransformFinalBlock(abytOutput, 0, abytOutput.Length));
        }

        /// <summary>
        /// Get Difference Between 2 dates in Different Formats
        /// </summary>
        /// <param name="objDateInterval"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public static double DateDiff_Double(DateInterval objDateInterval, DateTime FromDate, DateTime ToDate)
        {
            // Subtracts FromDate from ToDate, so the result is negative when ToDate is earlier,
            // then scales the TimeSpan to the chosen unit. Month and Year use fixed lengths of 30
            // and 365 days, so a 365-day span gives about 12.17 months and exactly 1 year.
            // PreciseDay adds one so that both end dates count; the same date twice gives 1. Any
            // other DateInterval value gives 0.
            double lngDifference;
            TimeSpan objDate = Convert.ToDateTime(ToDate) - Convert.ToDateTime(FromDate);
            
            switch (objDateInterval)
            {
                case DateInterval.PreciseDay:                     // Length
                    lngDifference = objDate.TotalDays+1;
                    break;
                case DateInterval.Day:                     // Length
                    lngDifference = objDate.TotalDays;
                    break;
                case DateInterval.Hour:                    // Length
                    lngDifference = objDate.TotalHours;
                    break;
                case DateInterval.Minute:                    // Length
                    lngDifference = objDate.TotalMinutes;
                    break;
                case DateInterval.Month:                    // Length
                    lngDifference = objDate.TotalDays  / 30;
                    break;
                case DateInterval.Second:                    // Length
                    lngDifference = objDate.TotalSeconds;
                    break;
                case DateInterval.Year:                    // Length
                    lngDifference = objDate.TotalDays / 365;
                    break;
                default:
                    lngDifference = 0;
                    break;
            }
            return Convert.ToDouble(lngDifference);
        }

        /// <summary>
        /// Get Difference Between 2 dates in string Formats
        /// </summary>
        /// <param name="objDateInterval"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <returns></returns>
        public static int DateDiff_int(DateInterval objDateInterval, DateTime FromDate, DateTime ToDate)
        {
            // Computes the same value as DateDiff_Double, then Convert.ToInt32 rounds it to the
            // nearest integer, sending halves to the even neighbour instead of truncating. So 36
            // hours (1.5 days) becomes 2, and 60 hours (2.5 days) also becomes 2. A result outside
            // the int range throws OverflowException.
            double lngDifference;
            TimeSpan objDate = Convert.ToDateTime(ToDate) - Convert.ToDateTime(FromDate);

            switch (objDateInterval)
            {
                case DateInterval.PreciseDay:                     // Length
                    lngDifference = objDate.TotalDays+1;
                    break;
                case DateInterval.Day:                     // Length
                    lngDifference = objDate.TotalDays;
                    break;
                case DateInterval.Hour:                    // Length
                    lngDifference = objDate.TotalHours;
                    break;
                case DateInterval.Minute:                    // Length
                    lngDifference = objDate.TotalMinutes;
                    break;
                case DateInterval.Month:                    // Length
                    lngDifference = objDate.TotalDays / 30;
                    break;
                case DateInterval.Second:                    // Length
                    lngDifference = objDate.TotalSeconds;
                    break;
                case DateInterval.Year:                    // Length
                    lngDifference = objDate.TotalDays / 365;
                    break;
                default:
                    lngDifference = 0;
                    break;
            }
            return Convert.ToInt32(lngDifference);
        }

        public static double GetLeaveDays(DateTime FromDate, DateTime ToDate, double LeaveStatus)
        {
            // Counts both end dates by adding one to the rounded Day difference, then multiplies
            // by LeaveStatus: two days apart at 0.5 gives (2 + 1) × 0.5 = 1.5. Time-of-day parts
            // go through that rounding, so a gap of 2.6 days counts as 3 + 1 = 4. A ToDate before
            // FromDate gives zero or a negative count.
            int AllLeaveCount = DateDiff_int(DateInterval.Day, FromDate, ToDate) + 1;
            double AllLeaves = AllLeaveCount * LeaveStatus;
            return AllLeaves;
        }

        /// <summary>
        /// Year Combo
        /// </summary>
        /// <param name="objYearComboBox"></param>
        public static void LoadYear(ref System.Web.UI.WebControls.DropDownList objYearComboBox)
        {
            // Adds 21 entries, from ten years before to ten years after the current year, and
            // selects the current one. The list is not cleared first, so a second call on the same
            // control adds the years again.
            int intMinYear, intMaxYear;
            intMinYear = DateTime.Now.AddYears(-10).Year;
            intMaxYear = DateTime.Now.AddYears(10).Year;
            for (int intYearIndex = intMinYear; intYearIndex <= intMaxYear; intYearIndex++)
            {
                objYearComboBox.Items.Add(intYearIndex.ToString());
            }
            objYearComboBox.SelectedValue = DateTime.Now.ToString("yyyy");
        }

        /// <summary>
        /// Month Combo
        /// </summary>
        /// <param name="objMonthComboBox"></param>
        public static void LoadMonth(ref System.Web.UI.WebControls.DropDownList objMonthComboBox)
        {
            // Key is the two-digit month number and Value the short English name, so the bound
            // item values run "01" to "12" with text "Jan" to "Dec".
            List<KeyValuePair<string, string>> MonthNames = new List<KeyValuePair<string, string>>();
            MonthNames.Add(new KeyValuePair<string, string>("01", "Jan"));
            MonthNames.Add(new KeyValuePair<string, string>("02", "Feb"));
            MonthNames.Add(new KeyValuePair<string, string>("03", "Mar"));
            MonthNames.Add(new KeyValuePair<string, string>("04", "Apr"));
            MonthNames.Add(new KeyValuePair<string, string>("05", "May"));
            MonthNames.Add(new KeyValuePair<string, string>("06", "Jun"));
            MonthNames.Add(new KeyValuePair<string, string>("07", "Jul"));
            MonthNames.Add(new KeyValuePair<string, string>("08", "Aug"));
            MonthNames.Add(new KeyValuePair<string, string>("09", "Sep"));
            MonthNames.Add(new KeyValuePair<string, string>("10", "Oct"));
            MonthNames.Add(new KeyValuePair<string, string>("11", "Nov"));
            MonthNames.Add(new KeyValuePair<string, string>("12", "Dec"));
                        
            // Clearing DataSource and Items before binding lets the method run again on the same
            // control without piling up entries.
            objMonthComboBox.DataSource = null;
            objMonthComboBox.Items.Clear();
            objMonthComboBox.DataSource = MonthNames;
            objMonthComboBox.DataTextField = "Value";
            objMonthComboBox.DataValueField = "Key";
            objMonthComboBox.DataBind();
            // The selection matches because DateTime.Now.ToString("MM") has the same zero-padded
            // form as the keys, e.g. "03".
            objMonthComboBox.SelectedValue = DateTime.Now.ToString("MM"); // For Selecting Cuttent month in Combo
        }
        public static string ConvertMinuteToProperFormat(double minuteInDouble)
        {
            string StrMinute;
            // Convert.ToInt64 rounds to the nearest minute, with halves going to even, so 135.4
            // becomes 135 and 2.5 becomes 2.
            long totalMinute = Convert.ToInt64(minuteInDouble);
            if (totalMinute >= 60)
            {
                // Hours are the integer quotient and minutes the remainder, each padded to two
                // digits: 135 gives "02:15". Padding does not cap the width, so 6000 gives
                // "100:00".
                StrMinute = (totalMinute / 60).ToString().PadLeft(2, '0') + ":" + (totalMinute - (totalMinute / 60) * 60).ToString().PadLeft(2, '0');
            }
            else if (totalMinute < 10)
            {
                // Below one hour only minutes are shown, so 7 gives "00:07" and 45 gives "00:45".
                StrMinute = "00:0" + totalMinute.ToString();
            }
            else
            {
                StrMinute = "00:" + totalMinute.ToString();
            }
            return StrMinute;
        }
       
       
       
        public static string GetDateTimeValueddMMMyyyy(string strValue)
        {
            // Splits on '-' and rejoins the first three parts, which Convert.ToDateTime parses in
            // the current culture; day 05, month Mar and year Y come back as "Y-03-05". Fewer than
            // three parts throws IndexOutOfRangeException, and parts after the third are ignored.
            DateTime dtValue = System.DateTime.Parse("01-01-1900");
            string[] arr = strValue.Split('-');
            if (arr.Length != 0)
            {
                dtValue = Convert.ToDateTime(arr[0] + "-" + arr[1] + "-" + arr[2]);
            }
            return dtValue.ToString("yyyy-MM-dd");

        }
        /// <summary>
        /// Get Comma Seprated String of string value contian in DataTable
        /// </summary>
        /// <param name="objDataTable"></param>
        /// <param name="ColumnName"></param>
        /// <returns></returns>
        public static string GetCommaSepratedStringDataTable(DataTable objDataTable,string ColumnName)
        {
            // Wraps each row's value in single quotes and puts a comma after every one, so values
            // A and B give "'A','B',", with a trailing comma. An empty table gives "", DBNull
            // becomes '', and a column name the table lacks throws ArgumentException.
            string strCommaSeprated = "";
            foreach (DataRow dr in objDataTable.Rows)
            {
                strCommaSeprated = strCommaSeprated + "'" + dr[ColumnName].ToString() + "'" + ",";
            }
            return strCommaSeprated;
        }

            public static byte[] SetBiomtericDateTime(Dictionary<string, string> data)
            {
                // Same six-byte layout and limits as setDeviceDateTime: missing keys become 0, and
                // a year of 2000 + n is stored as n.
                byte[] binTime = new byte[6];
                int year = Convert.ToInt32(data.ContainsKey("year") ? data["year"] : "0");
                byte month = Convert.ToByte(data.ContainsKey("month") ? data["month"] : "0");
                byte day = Convert.ToByte(data.ContainsKey("day") ? data["day"] : "0");
                byte hour = Convert.ToByte(data.ContainsKey("hour") ? data["hour"] : "0");
                byte minute = Convert.ToByte(data.ContainsKey("minute") ? data["minute"] : "0");
                byte second = Convert.ToByte(data.ContainsKey("second") ? data["second"] : "0");
                if (year >= 2000)
                {
                    year = year - 2000;
                }
                binTime[0] = Convert.ToByte(year);
                binTime[1] = month;
                binTime[2] = day;
                binTime[3] = hour;
                binTime[4] = minute;
                binTime[5] = second;
                return binTime;
            }

            public static DateTime GetCurrentTimeByCultureId(int ClutureTimeZoneId)
            {
                // Uses the argument as a position in the system time-zone list, whose order and
                // length depend on the machine, so one id can pick different zones on different
                // servers. Convert.ToInt16 throws OverflowException above 32767, and a position
                // outside the list throws ArgumentOutOfRangeException. The conversion that follows
                // matches GetCurrentTimeByTimeZoneValue.
                ReadOnlyCollection<TimeZoneInfo> TimeZoneCollection = TimeZoneInfo.GetSystemTimeZones();
                TimeZoneInfo Time = TimeZoneCollection[Convert.ToInt16(ClutureTimeZoneId)];
                DateTime serverTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                          DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                DateTime convertedTime = TimeZoneInfo.ConvertTime(serverTime, Time, Time);
                DateTime utcTime = convertedTime.ToUniversalTime();
                DateTime indianTime = TimeZoneInfo.ConvertTimeFromUtc(utcTime, Time);
                return indianTime;
            }

            /// <summary>
            /// Convert byte array in to $ seprated string
            /// </summary>
            /// <param name="mbytCurEnrollData"></param>
            /// <returns></returns>
            public static string ConvertBytesToString(byte[] mbytCurEnrollData)
            {
                // Writes each byte as a decimal number followed by '$'. AppendLine adds
                // Environment.NewLine after each one, and the final Replace removes "\r\n", so {1,
                // 255} gives "1$255$", the form ConvertStringToBytes reads back.
                System.Text.StringBuilder stb = new System.Text.StringBuilder();
                foreach (byte b in mbytCurEnrollData)
                {
                    stb.AppendLine((b).ToString() + "$");
                }
                return stb.ToString().Replace("\r\n", "");
            }

            public static byte[] setBiometricUser_Old(Dictionary<string, string> data)
            {
                // Builds a 40-byte record with the ID at bytes 0-4, password at 5-7, card at 8-11
                // and name at 12-31. These are followed by department at 32, group at 33, identity
                // type at 34, group flag at 35-36, admin at 37 and two fixed bytes. Without "idd"
                // it returns 40 zero bytes; numeric fields that are not numbers or do not fit
                // throw.
                byte[] ret = new byte[40];
                if (!data.ContainsKey("idd"))
                {
                    return ret;
                }
                string idd = data["idd"];
                string passd = data.ContainsKey("passd") ? data["passd"] : "";
                string cardid = data.ContainsKey("cardid") ? data["cardid"] : "";
                string name = data.ContainsKey("name") ? data["name"] : "";
                string deptid = data.ContainsKey("deptid") ? data["deptid"] : "0";
                string is_admin = data.ContainsKey("is_admin") ? data["is_admin"] : "64";
                string group_id = data.ContainsKey("group_id") ? data["group_id"] : "1";
                string identity_type = data.ContainsKey("identity_type") ? data["identity_type"] : "0";
                string group_flag = "0";
                long nProIdd = Convert.ToInt64(idd);
                // The ID is written as a 5-byte big-endian number, so 70000 (0x11170) gives 00 00
                // 01 11 70; bits above the 40th are dropped.
                ret[0] = Convert.ToByte((nProIdd >> (8 * 4)) & 0xff);
                ret[1] = Convert.ToByte((nProIdd >> (8 * 3)) & 0xff);
                ret[2] = Convert.ToByte((nProIdd >> (8 * 2)) & 0xff);
                ret[3] = Convert.ToByte((nProIdd >> 8) & 0xff);
                ret[4] = Convert.ToByte((nProIdd) & 0xff);


                if (string.Empty == passd)
                {
                    ret[5] = 0;
                    ret[6] = 0;
                    ret[7] = 0xff;
                }
                else
                {
                    int pwd = Convert.ToInt32(passd);
                    // The password must be all digits and fit an int. Byte 5 holds the digit count
                    // in its high four bits plus the value shifted right by 16, so leading zeros
                    // keep their count. For example, "1234" (0x4D2) gives 40 04 D2 and "123456"
                    // (0x1E240) gives 61 E2 40.
                    int nbyte = (passd.Length << 4) + (pwd >> 16);
                    ushort v7 = (ushort)(pwd & 65535);

                    ret[5] = Convert.ToByte((nbyte) & 0xff);
                    ret[6] = Convert.ToByte((v7 >> 8) & 0xff);
                    ret[7] = Convert.ToByte((v7) & 0xff);
                }

                // An empty card id or "[0000000000]" is stored as FF FF FF FF.
                if (string.Empty == cardid || cardid == "[0000000000]")
                {
                    ret[8] = 0xff;
                    ret[9] = 0xff;
                    ret[10] = 0xff;
                    ret[11] = 0xff;
                }
                else
                {
                    // BitConverter returns host byte order, little-endian on usual hardware, so
                    // reading indexes 3 down to 0 stores the card big-endian: 123456 (0x1E240)
                    // gives 00 01 E2 40.
                    byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(cardid));
                    ret[8] = bytes[3];
                    ret[9] = bytes[2];
                    ret[10] = bytes[1];
                    ret[11] = bytes[0];
                }
                // Cutting to 10 characters keeps the UTF-16 little-endian name within the 20 bytes
                // at 12-31; a shorter name leaves the rest zero.
                if (name.Length > 10)
                {
                    name = name.Substring(0, 10);
                }
                byte[] nameBytes = Encoding.Unicode.GetBytes(name);
                Array.Copy(nameBytes, 0, ret, 12, nameBytes.Length);
                ret[32] = Convert.ToByte(deptid);
                ret[33] = Convert.ToByte(group_id);
                ret[34] = Convert.ToByte(identity_type);
                // The group flag is fixed at 0 and written high byte first, so bytes 35 and 36 are
                // zero.
                byte[] bytes2 = BitConverter.GetBytes(Convert.ToInt16(group_flag));
                ret[35] = bytes2[1];
                ret[36] = bytes2[0]; ;
                ret[37] = Convert.ToByte(is_admin);
                ret[38] = 0x20; ret[39] = 0x20;
                return ret;
            }

            public static byte[] getBiometricUser_old(string idd)
            {
                // Returns only the 5-byte big-endian ID used by setBiometricUser_Old. An empty idd
                // gives five zero bytes, and text that is not a number throws FormatException.
                byte[] ret = new byte[5];

                if (idd == string.Empty)
                {
                    return ret;
                }
                long nProIdd = Convert.ToInt64(idd);
                ret[0] = Convert.ToByte((nProIdd >> (8 * 4)) & 0xff);
                ret[1] = Convert.ToByte((nProIdd >> (8 * 3)) & 0xff);
                ret[2] = Convert.ToByte((nProIdd >> (8 * 2)) & 0xff);
                ret[3] = Convert.ToByte((nProIdd >> 8) & 0xff);
                ret[4] = Convert.ToByte((nProIdd) & 0xff);
                return ret;
            }

            public static byte[] getBiometricUser(string idd)
            {
                // The ID field is ID_TYPE.TYPE_VER_4_NEWID bytes wide and filled by
                // string_to_my_unicodebyte; an empty idd returns that many zero bytes.
                int UnitBytesAndUserpin = (int)ID_TYPE.TYPE_VER_4_NEWID;

                byte[] retByte = new byte[UnitBytesAndUserpin];

                if (idd == string.Empty)
                {
                    return retByte;
                }
                string_to_my_unicodebyte(UnitBytesAndUserpin, retByte, idd);
                return retByte;
            }

            public static byte[] setBiometricUser(Dictionary<string, string> data)
            {
                // Same field order as setBiometricUser_Old, but the ID is the byte-swapped UTF-16
                // field of UnitBytesAndUserpin bytes, and every later field sits at an offset from
                // that width. Validity start and end times follow the admin byte. The last index
                // written is UnitBytesAndUserpin + 40 in a 72-byte buffer, so the ID width must be
                // 31 bytes or less or the writes throw IndexOutOfRangeException.
                int UnitBytes = 72;

                 int UnitBytesAndUserpin = (int)ID_TYPE.TYPE_VER_4_NEWID;
                byte[] ret = new byte[UnitBytes];
                if (!data.ContainsKey("idd"))
                {
                    return ret;
                }
                string idd = data["idd"];
                string passd = data.ContainsKey("passd") ? data["passd"] : "";
                string cardid = data.ContainsKey("cardid") ? data["cardid"] : "";
                string name = data.ContainsKey("name") ? data["name"] : "";
                string deptid = data.ContainsKey("deptid") ? data["deptid"] : "0";
                string is_admin = data.ContainsKey("is_admin") ? data["is_admin"] : "64";
                string group_id = data.ContainsKey("group_id") ? data["group_id"] : "1";
                string identity_type = data.ContainsKey("identity_type") ? data["identity_type"] : "6";
                string group_flag = "0";
                string_to_my_unicodebyte(UnitBytesAndUserpin, ret, idd);
                if (string.Empty == passd)
                {
                    // Password bytes follow the ID with the same packing as setBiometricUser_Old:
                    // empty gives 00 00 FF, and "1234" gives 40 04 D2.
                    ret[UnitBytesAndUserpin + 0] = Convert.ToByte((0) & 0xff);
                    ret[UnitBytesAndUserpin + 1] = Convert.ToByte((0) & 0xff);
                    ret[UnitBytesAndUserpin + 2] = Convert.ToByte((0xff) & 0xff);
                }
                else
                {
                    int pwd = Convert.ToInt32(passd);
                    int nbyte = (passd.Length << 4) + (pwd >> 16);
                    ushort v7 = (ushort)(pwd & 65535);

                    ret[UnitBytesAndUserpin + 0] = Convert.ToByte((nbyte) & 0xff);
                    ret[UnitBytesAndUserpin + 1] = Convert.ToByte((v7 >> 8) & 0xff);
                    ret[UnitBytesAndUserpin + 2] = Convert.ToByte((v7) & 0xff);
                }

                // Only an empty card id gives FF FF FF FF here; "[0000000000]" reaches
                // Convert.ToInt32 and throws FormatException.
                if (string.Empty == cardid)
                {
                    ret[UnitBytesAndUserpin + 3] = Convert.ToByte((0xff) & 0xff);
                    ret[UnitBytesAndUserpin + 4] = Convert.ToByte((0xff) & 0xff);
                    ret[UnitBytesAndUserpin + 5] = Convert.ToByte((0xff) & 0xff);
                    ret[UnitBytesAndUserpin + 6] = Convert.ToByte((0xff) & 0xff);
                }
                else
                {
                    byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(cardid));
                    ret[UnitBytesAndUserpin + 3] = bytes[3];
                    ret[UnitBytesAndUserpin + 4] = bytes[2];
                    ret[UnitBytesAndUserpin + 5] = bytes[1];
                    ret[UnitBytesAndUserpin + 6] = bytes[0];
                }
                if (name.Length > 10)
                {
                    name = name.Substring(0, 10);
                }
                byte[] nameBytes = Encoding.Unicode.GetBytes(name);
                // The name takes offsets 7-26 after the ID, ending right before the department
                // byte at 0x1b (27). Group and identity type sit at 0x1c and 0x1d (28 and 29), the
                // group flag fills 30-31 and the admin byte is at 32.
                Array.Copy(nameBytes, 0, ret, UnitBytesAndUserpin + 7, nameBytes.Length);
                ret[UnitBytesAndUserpin + 0x1b] = Convert.ToByte(deptid);
                ret[UnitBytesAndUserpin + 0x1c] = Convert.ToByte(group_id);
                ret[UnitBytesAndUserpin + 0x1d] = Convert.ToByte(identity_type);
                byte[] bytes2 = BitConverter.GetBytes(Convert.ToInt16(group_flag));
                ret[UnitBytesAndUserpin + 30] = bytes2[1];
                ret[UnitBytesAndUserpin + 31] = bytes2[0]; ;
                ret[UnitBytesAndUserpin + 32] = Convert.ToByte(is_admin);

                // Times must match yyyy-MM-dd HH:mm:ss exactly or ParseExact throws
                // FormatException; a missing endtime defaults to ten years from now.
                DateTime dtmin = DateTime.ParseExact(data.ContainsKey("starttime") ? data["starttime"] : "2010-01-01 23:59:59", "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);
                DateTime dtmax = DateTime.ParseExact(data.ContainsKey("endtime") ? data["endtime"] : DateTime.Now.AddYears(10).ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture);

                DateTime RefTime = new DateTime(2000, 1, 2);
                // Start goes to offsets 33-36 and end to 37-40, each as whole seconds from RefTime
                // in four big-endian bytes. One day after RefTime gives 86400 = 00 01 51 80. A
                // time before RefTime gives a negative count stored in two's complement.
                int s = (int)((dtmin - RefTime).TotalSeconds);
                ret[UnitBytesAndUserpin + 33] = (Byte)((s >> 24) & 0xff);//start
                ret[UnitBytesAndUserpin + 34] = (Byte)((s >> 16) & 0xff);
                ret[UnitBytesAndUserpin + 35] = (Byte)((s >> 8) & 0xff);
                ret[UnitBytesAndUserpin + 36] = (Byte)((s) & 0xff);
                s = (int)((dtmax - RefTime).TotalSeconds);
                ret[UnitBytesAndUserpin + 37] = (Byte)((s >> 24) & 0xff); //end
                ret[UnitBytesAndUserpin + 38] = (Byte)((s >> 16) & 0xff);
                ret[UnitBytesAndUserpin + 39] = (Byte)((s >> 8) & 0xff);
                ret[UnitBytesAndUserpin + 40] = (Byte)((s & 0xff));
                return ret;
            }

            public static byte[] setFinger_Old(string idd, string signid, byte[] finger)
            {
                // The 344 bytes hold the 5-byte big-endian ID, signid in byte 5, then the 338-byte
                // template from byte 6. An empty idd or a template of any other length returns 344
                // zero bytes, and a null finger throws.
                byte[] ret = new byte[344];
                if (idd == string.Empty || finger.Length != 338)
                {
                    return ret;
                }
                long nProIdd = Convert.ToInt64(idd);

                ret[0] = Convert.ToByte((nProIdd >> (8 * 4)) & 0xff);
                ret[1] = Convert.ToByte((nProIdd >> (8 * 3)) & 0xff);
                ret[2] = Convert.ToByte((nProIdd >> (8 * 2)) & 0xff);
                ret[3] = Convert.ToByte((nProIdd >> 8) & 0xff);
                ret[4] = Convert.ToByte((nProIdd) & 0xff);
                ret[5] = Convert.ToByte(signid);
                Array.Copy(finger, 0, ret, 6, finger.Length);
                return ret;
            }

            public static byte[] setFinger(string idd, string signid, byte[] finger)
            {
                // The buffer holds the ID field, the signid byte, then the 338-byte template. In
                // 368 bytes the template fits only when the ID width is 29 bytes or less;
                // otherwise Array.Copy throws ArgumentException. An empty idd or a template of
                // another length returns the zero buffer.
                int UnitBytesAndUserpin = (int)ID_TYPE.TYPE_VER_4_NEWID;
                int UnitBytes = 368;// UnitBytesAndUserpin + 1 + 338 + 1;
                byte[] ret = new byte[UnitBytes];
                if (idd == string.Empty || finger.Length != 338)
                {
                    return ret;
                }
                string_to_my_unicodebyte(UnitBytesAndUserpin, ret, idd);
                ret[UnitBytesAndUserpin] = Convert.ToByte(signid);
                Array.Copy(finger, 0, ret, UnitBytesAndUserpin + 1, finger.Length);

                return ret;
            }

            public static void string_to_my_unicodebyte(int bytemax, byte[] byte_out, string str)
            {
                // Writes str as UTF-16 with the two bytes of each character swapped (big-endian)
                // and zero-fills up to bytemax: "12" with bytemax 6 gives 00 31 00 32 00 00. Text
                // longer than bytemax / 2 characters is cut off. The fill branch sets only the
                // first byte of each pair, so the caller's buffer must already hold zeros, as the
                // new arrays from this class's callers do. An odd bytemax makes the last copied
                // pair write at index bytemax.
                if (bytemax > 0)
                {
                    int i;

                    byte[] bytes = Encoding.Unicode.GetBytes(str);
                    for (i = 0; i < bytemax; i += 2)
                    {
                        if (i < bytes.Length)
                        {
                            byte_out[i] = bytes[i + 1];
                            byte_out[i + 1] = bytes[i];
                        }
                        else
                        {
                            byte_out[i] = 0;
                        }
                    }

                }
            }

            /// <summary>
            /// Convert all $ seprated bytes array string in to byte array
            /// </summary>
            /// <param name="val"></param>
            /// <returns></returns>
            public static byte[] ConvertStringToBytes(string val)
            {
                // Sizes the array by the number of '$' characters, relying on the trailing '$'
                // that ConvertBytesToString writes, so "1$255$" gives {1, 255}. Blank pieces are
                // skipped but still counted, which leaves zeros at the end. More numbers than '$'
                // characters, as in "1$2", throws IndexOutOfRangeException.
                byte[] ArrVal = new byte[val.Split('$').Length - 1];
                int i = 0;
                foreach (string strval in val.Split('$'))
                {
                    if (!string.IsNullOrWhiteSpace(strval))
                    {
                        // A piece that is not a number throws FormatException.
                        ArrVal[i] = (byte)Convert.ToInt16(strval);
                        i++;
                    }
                }
                return ArrVal;
            }

            #region 二进制工具

            /// <summary>
            /// 从OpLogParam的二进制数据中取指定项的二进制数据
            /// </summary>
            /// <param name="anOrder">第几个索引参数(从1开始)</param>
            /// <param name="abytBSComm">OpLogParam的二进制数据，每个提取内容前面包含当前数据的字节数</param>
            /// <returns></returns>
            public static byte[] GetBinDataFromBSCommBinData(int anOrder, byte[] abytBSComm)
            {
                // Reads the anOrder-th length-prefixed item (1-based) after a leading block that
                // is always skipped; every length is four host-order bytes. On a little-endian
                // host, CreateBSCommBufferFromString("ab") plus AppendBinData with {9, 8} gives 03
                // 00 00 00 61 62 00 02 00 00 00 09 08. anOrder 1 starts at 4 + 3 = 7, reads length
                // 2 and returns {9, 8}, while anOrder 2 moves to 13 and returns empty. A failed
                // bound, an anOrder outside 1-255 or any exception gives an empty array.
                byte[] abytSrc2 = new byte[0];
                try
                {
                    byte[] abytSrc = abytBSComm;

                    if (abytSrc.Length < 4)
                        return abytSrc2;

                    if ((anOrder < 1) || (anOrder > 255))
                        return abytSrc2;

                    // A first length larger than the bytes after it means a malformed buffer and
                    // gives an empty result.
                    int nItemSize = BitConverter.ToInt32(abytSrc, 0);
                    if (nItemSize > abytSrc.Length - 4)
                        return abytSrc2;

                    int nPos = 4 + nItemSize;
                    int nOrder = 0;
                    int n1;

                    while (true)
                    {
                        // Each step checks that four length bytes remain and that the declared
                        // item fits in what follows them.
                        if (nPos > abytSrc.Length - 4)
                            return abytSrc2;

                        n1 = BitConverter.ToInt32(abytSrc, nPos);
                        if (n1 > abytSrc.Length - nPos - 4)
                            return abytSrc2;

                        nOrder++;

                        if (nOrder == anOrder)
                        {
                            break;
                        }

                        // Skips this item's length prefix and data to reach the next one.
                        nPos = nPos + 4 + n1;
                    }

                    byte[] abytDest = new byte[n1];
                    Buffer.BlockCopy(abytSrc, nPos + 4, abytDest, 0, n1);

                    return abytDest;
                }
                catch (Exception ex)
                {
                    return abytSrc2;
                }

            }

            /// <summary>
            /// 将一个二进制数据附加到目标数据后边
            /// </summary>
            /// <param name="abytDest">目标数据</param>
            /// <param name="abytSrc">要附加的数据</param>
            public static void AppendBinaryData(ref byte[] abytDest, byte[] abytSrc)
            {
                // Returns through the ref a new array made of the old content, the source length
                // as four host-order bytes, then the source bytes; a 7-byte buffer plus {9, 8}
                // becomes 13 bytes. An empty source leaves abytDest untouched. Any exception, such
                // as from a null argument, is caught and also leaves it as it was.
                try
                {
                    byte[] abytRes;
                    byte[] abytDestT = abytDest;
                    byte[] abytSrcT = abytSrc;
                    if (abytSrcT.Length == 0)
                    {
                        return;
                    }
                    int nLenOfAbytRes = abytDestT.Length + 4 + abytSrcT.Length;
                    abytRes = new byte[nLenOfAbytRes];

                    byte[] abyt4Len = BitConverter.GetBytes(Convert.ToUInt32(abytSrcT.Length));

                    Buffer.BlockCopy(abytDestT, 0, abytRes, 0, abytDestT.Length);
                    Buffer.BlockCopy(abyt4Len, 0, abytRes, abytDestT.Length, 4);
                    Buffer.BlockCopy(abytSrcT, 0, abytRes, abytDestT.Length + 4, abytSrcT.Length);

                    abytDest = abytRes;
                }
                catch (Exception ex)
                {
                }
            }

            public static void AppendBinData(ref byte[] abytBSComm, byte[] abytToAdd)
            {
                // Same steps as AppendBinaryData; each call adds one item, which
                // GetBinDataFromBSCommBinData returns by its position in append order, counting
                // from 1.
                try
                {
                    byte[] abytRes;
                    byte[] abytDestT = abytBSComm;
                    byte[] abytSrcT = abytToAdd;
                    if (abytSrcT.Length == 0)
                    {
                        return;
                    }
                    int nLenOfAbytRes = abytDestT.Length + 4 + abytSrcT.Length;
                    abytRes = new byte[nLenOfAbytRes];

                    byte[] abyt4Len = BitConverter.GetBytes(Convert.ToUInt32(abytSrcT.Length));

                    Buffer.BlockCopy(abytDestT, 0, abytRes, 0, abytDestT.Length);
                    Buffer.BlockCopy(abyt4Len, 0, abytRes, abytDestT.Length, 4);
                    Buffer.BlockCopy(abytSrcT, 0, abytRes, abytDestT.Length + 4, abytSrcT.Length);

                    abytBSComm = abytRes;
                }
                catch (Exception ex)
                {
                }
            }
            #endregion

            /// <summary>
            /// 删除用户
            /// </summary>
            /// <param name="idd"></param>
            /// <returns></returns>
            public static byte[] delBiometricUser_Old(string idd)
            {
                // Same 5-byte big-endian ID as getBiometricUser_old; an empty idd gives five zero
                // bytes.
                byte[] ret = new byte[5];

                if (idd == string.Empty)
                {
                    return ret;
                }
                long nProIdd = Convert.ToInt64(idd);
                ret[0] = Convert.ToByte((nProIdd >> (8 * 4)) & 0xff);
                ret[1] = Convert.ToByte((nProIdd >> (8 * 3)) & 0xff);
                ret[2] = Convert.ToByte((nProIdd >> (8 * 2)) & 0xff);
                ret[3] = Convert.ToByte((nProIdd >> 8) & 0xff);
                ret[4] = Convert.ToByte((nProIdd) & 0xff);
                return ret;
            }

            public static byte[] delBiometricUser(string idd)
            {
                // Same ID field as getBiometricUser; an empty idd gives all zeros.
                int UnitBytesAndUserpin = (int)ID_TYPE.TYPE_VER_4_NEWID;

                byte[] retByte = new byte[UnitBytesAndUserpin];

                if (idd == string.Empty)
                {
                    return retByte;
                }

                string_to_my_unicodebyte(UnitBytesAndUserpin, retByte, idd);
                return retByte;
            }
            /// <summary>
            /// 创建二进制通讯协议缓冲区
            /// </summary>
            /// <param name="asCmdParamText"></param>
            /// <returns></returns>
            public static bool CreateBSCommBufferFromString(string asCmdParamText, out byte[] abytBuffer)
            {
                // Writes a 4-byte host-order length that counts the UTF-8 text plus a closing zero
                // byte, then the text, then the zero. On a little-endian host "ab" gives 03 00 00
                // 00 61 62 00. Null text throws inside the try and returns false with an empty
                // buffer.
                abytBuffer = (new byte[0]);

                try
                {
                    // Empty text returns true with a zero-length buffer that has no length header.
                    // GetBinDataFromBSCommBinData would then take the first item appended to it as
                    // the skipped leading block.
                    if (asCmdParamText.Length == 0)
                        return true;

                    byte[] abytParam = System.Text.Encoding.UTF8.GetBytes(asCmdParamText);
                    byte[] abytLenOfParam = BitConverter.GetBytes(Convert.ToUInt32(abytParam.Length + 1));

                    abytBuffer = new byte[4 + (abytParam.Length) + 1];
                    abytLenOfParam.CopyTo(abytBuffer, 0);
                    abytParam.CopyTo(abytBuffer, 4);
                    abytBuffer[4 + (abytParam.Length)] = (byte)(0x00);

                    return true;
                }
                catch
                {
                    abytBuffer = new byte[0];
                    return false;
                }
            }

            /// <summary>
            /// 判断字符串是否是合法的英文数字(后台验证)
            /// </summary>
            /// <param name="astrVal"></param>
            /// <param name="anMaxLength">最大允许长度</param>
            /// <returns></returns>
            public static bool IsValidEngDigitString(string astrVal, int anMaxLength)
            {
                // Accepts 1 to anMaxLength characters, each a letter, a digit or '_'. Null or
                // empty gives false, and an anMaxLength below 1 rejects everything.
                if (string.IsNullOrEmpty(astrVal))
                {
                    return false;
                }

                if (astrVal.Length < 1 || astrVal.Length > anMaxLength)
                {
                    return false;
                }

                for (int i = 0; i < astrVal.Length; ++i)
                {
                    if (!IsEngOrDigit(astrVal[i]))
                    {
                        if (!(astrVal[i].Equals('_')))
                        {
                            return false;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// 英文或者数字
            /// </summary>
            /// <param name="aChar"></param>
            /// <returns></returns>
            public static bool IsEngOrDigit(char aChar)
            {
                // char.IsLower, IsUpper and IsDigit follow Unicode categories, so accented letters
                // and non-ASCII decimal digits also return true. Letters without case, such as
                // Chinese characters, return false.
                if (char.IsLower(aChar))
                {
                    return true;
                }
                if (char.IsUpper(aChar))
                {
                    return true;
                }
                if (char.IsDigit(aChar))
                {
                    return true;
                }

                return false;
            }

            public static void ConcateByteArray(ref byte[] abytDest, byte[] abytSrc)
            {
                // Joins two arrays with no length prefix, unlike AppendBinData. An empty source
                // leaves abytDest as the same array, and a null argument throws
                // NullReferenceException.
                int nNewLen = abytDest.Length + abytSrc.Length;
                if (abytSrc.Length == 0)
                {
                    return;
                }

                byte[] abytNew = new byte[nNewLen];
                Buffer.BlockCopy(abytDest, 0, abytNew, 0, abytDest.Length);
                Buffer.BlockCopy(abytSrc, 0, abytNew, abytDest.Length, abytSrc.Length);

                abytDest = abytNew;
            }

            public static string ConvertFKTimeToNormalTimeString(string astrFKTime14)
            {
                // Turns a 14-character yyyyMMddHHmmss string into yyyy-MM-dd HH:mm:ss by inserting
                // separators, reversing GetFKTimeString14. Any other length gives "", the
                // characters are not checked to be digits, and null throws.
                string strResult = "";
                if (astrFKTime14.Length != 14)
                {
                    return strResult;
                }

                strResult = astrFKTime14.Substring(0, 4) + "-" + astrFKTime14.Substring(4, 2) + "-" + astrFKTime14.Substring(6, 2) + " " + astrFKTime14.Substring(8, 2) + ":" + astrFKTime14.Substring(10, 2) + ":" + astrFKTime14.Substring(12, 2);

                return strResult;
            }

            /// <summary>
            /// 得到14位的FK时间字符串
            /// </summary>
            /// <param name="aTimeVal"></param>
            /// <returns></returns>
            public static string GetFKTimeString14(DateTime aTimeVal)
            {

                try
                {
                    // Zero-pads each field, so any DateTime gives 14 characters in yyyyMMddHHmmss
                    // form that ConvertFKTimeToNormalTimeString can split. The catch returns a
                    // fixed fallback string if formatting throws.
                    string strRes = string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", aTimeVal.Year, aTimeVal.Month, aTimeVal.Day, aTimeVal.Hour, aTimeVal.Minute, aTimeVal.Second);

                    return strRes;
                }
                catch (Exception ex)
                {
                    return "19700101010000";
                }
            }

            /// <summary>
            /// 编码为Base64
            /// </summary>
            /// <param name="toEncode"></param>
            /// <returns></returns>
            public static string EncodeTo64(string toEncode)
            {
                // Encoding.ASCII turns each non-ASCII character into '?', so only ASCII text
                // survives a round trip through DecodeFrom64.
                byte[] toEncodeAsBytes = Encoding.ASCII.GetBytes(toEncode);
                string returnValue = Convert.ToBase64String(toEncodeAsBytes);
                return returnValue;
            }

            /// <summary>
            /// 从Base64解码到原始字符串
            /// </summary>
            /// <param name="encodedData"></param>
            /// <returns></returns>
            public static string DecodeFrom64(string encodedData)
            {
                // Text that is not valid Base64 throws FormatException, and bytes above 127 decode
                // as '?'.
                byte[] encodedDataAsBytes = Convert.FromBase64String(encodedData);
                string returnValue = Encoding.ASCII.GetString(encodedDataAsBytes);
                return returnValue;
            }

            public static string IsValidateDDMMMYYYYFormat(string[] strListtems, params int[] listIndexes)
            {
                // Checks CSV lines for dd-MMM-yyyy dates in the columns given by listIndexes and
                // returns one error line per problem, or "" when there are none. Blank lines and
                // lines containing "StaffCode," are skipped without counting. The counter starts
                // at 2, so it follows file rows when only a header comes before the data.
                StringBuilder objStringBuilder = new StringBuilder();
                int row = 2;
                foreach (var item in strListtems)
                {
                    try
                    {
                        string strItem = item.Trim();
                        if (strItem.Contains("StaffCode,") || strItem.Contains("StaffCode,") || strItem.Trim() == "")
                        {
                            continue;
                        }
                        else
                        {

                            string[] strItemValue = strItem.Split(',');
                            foreach (int i in listIndexes)
                            {
                                // An empty cell passes. Otherwise the part after the second '-'
                                // must be four characters long and the whole value must parse with
                                // Convert.ToDateTime in the current culture, so a two-digit year
                                // is reported as the wrong format.
                                if (!string.IsNullOrWhiteSpace(strItemValue[i].ToString()) && strItemValue[i].ToString().Trim().Split('-')[2].Length != 4)
                                {
                                    objStringBuilder.AppendLine("Error at Row - " + row.ToString() + "---> Date Values are not in Desired Format dd-MMM-yyyy Ex(01-Jan-2019)");
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(strItemValue[i].ToString()))
                                    {
                                        try
                                        {
                                            DateTime dt = Convert.ToDateTime(strItemValue[i].ToString().Trim());

                                        }
                                        catch (Exception ex)
                                        {
                                            objStringBuilder.AppendLine("Error at Row - " + row.ToString() + "---> " + strItemValue[i].ToString().Trim() + " is not proper date");
                                        }

                                    }
                                }

                            }
                            row = row + 1;
                        }

                    }
                    catch (Exception ex)
                    {
                        // A listed index past the line's columns, or a non-empty value with fewer
                        // than two '-', throws inside the row. The message is recorded, and the
                        // row counter is not advanced for that line.
                        objStringBuilder.AppendLine("Error at Row - " + row.ToString() + "---> " + ex.Message);
                    }

                }
                return objStringBuilder.ToString();
            }

            public static byte[] setEnrollFinger(string idd, string signid, string signed)
            {
                // Holds the ID field, then signid and signed as single bytes. An empty idd returns
                // all zeros, and a value outside 0-255 or non-numeric text throws.
                int UnitBytesAndUserpin = (int)ID_TYPE.TYPE_VER_4_NEWID;
                int UnitBytes = UnitBytesAndUserpin + 2;
                byte[] ret = new byte[UnitBytes];

                if (idd == string.Empty)
                {
                    return ret;
                }
                string_to_my_unicodebyte(UnitBytesAndUserpin, ret, idd);
                ret[UnitBytesAndUserpin] = Convert.ToByte(signid);
                ret[UnitBytesAndUserpin + 1] = Convert.ToByte(signed); ;
                return ret;
            }

            /// <summary>
            /// 请求登记指纹照片
            /// </summary>
            /// <param name="idd"></param>
            /// <param name="signid"></param>
            /// <param name="signed"></param>
            /// <returns></returns>
            public static byte[] setEnrollFinger_Old(string idd, string signid, string signed)
            {
                // Seven bytes: the 5-byte big-endian ID as in setBiometricUser_Old, then signid
                // and signed; an empty idd gives seven zero bytes.
                byte[] ret = new byte[7];
                if (idd == string.Empty)
                {
                    return ret;
                }
                long nProIdd = Convert.ToInt64(idd);

                ret[0] = Convert.ToByte((nProIdd >> (8 * 4)) & 0xff);
                ret[1] = Convert.ToByte((nProIdd >> (8 * 3)) & 0xff);
                ret[2] = Convert.ToByte((nProIdd >> (8 * 2)) & 0xff);
                ret[3] = Convert.ToByte((nProIdd >> 8) & 0xff);
                ret[4] = Convert.ToByte((nProIdd) & 0xff);
                ret[5] = Convert.ToByte(signid);
                ret[6] = Convert.ToByte(signed);
                return ret;
            }
        }

    }

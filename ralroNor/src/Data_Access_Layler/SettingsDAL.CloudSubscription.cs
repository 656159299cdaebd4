/*
 * Reads configuration rows from the database through the inherited eTime_* query helpers and maps
 * them into settings objects for cloud subscription, payroll loss-of-pay bands, weekly rules and
 * SMTP mail. GetCloudSubscriptionDetails combines the first MasterSettings row, a SmartProductType
 * flag, the geofencing key and the active employee count from EmployeeDAL. From these it derives
 * capacity percentages and decides whether to show a notification. The remaining getters copy
 * fields from the first row of one table. Apart from GetLicenseKey, CheckExcludeSMSDefaultValue
 * and GetISubscribeForCloudMailService, each method catches exceptions and returns whatever object
 * it has built so far.
 */
namespace ralroNor.Data_Access_Layler
{
    using ralroNor.ClassObj;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;

    public partial class SettingsDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// This method has no try/catch, so anything eTime_ExecuteScalarStr throws reaches the
        /// caller.
        /// </summary>
        public string GetLicenseKey()
        {
            string cmdText = "select LiecenceKey from MasterSettings";
            return eTime_ExecuteScalarStr(cmdText);
        }

        /// <summary>
        /// If MasterSettings has no rows, the result keeps only its constructor defaults, and the
        /// ESS and geofencing flags are not copied. An exception is logged through WriteLog4, and
        /// the partly filled object is still returned.
        /// </summary>
        public CloudSubscriptionDetails GetCloudSubscriptionDetails()
        {
            CloudSubscriptionDetails obj2 = new CloudSubscriptionDetails();
            try
            {
                string cmdText = "select * from MasterSettings";
                DataTable table = eTime_ReturnDataTable(cmdText);
                string str2 = "select IsUseSmartAttendanceWithESS from SmartProductType";
                // These scalar queries run before the row check, so they execute even when
                // MasterSettings is empty.
                bool isUsingESS = eTime_ExecuteScalarbool(str2);
                bool isUsingGeoFencing = false;
                string strChk = "Select GeoFencingLicenseKey from mastersettings";
                string res = eTime_ExecuteScalarStr(strChk);
                // Geofencing counts as enabled whenever the key column holds any non-blank text.
                // The key is not checked here.
                if (!string.IsNullOrWhiteSpace(res))
                {
                    isUsingGeoFencing = true;
                }
                if (table.Rows.Count > 0)
                {
                    DataRow row = table.Rows[0];
                    // Null columns fall back to the defaults shown. Capacity becomes "25" and
                    // dates become "3000-01-01", which is far enough ahead that the 16-day check
                    // below never fires. Real dates are formatted as dd-MMM-yyyy, and both forms
                    // are later parsed again by Convert.ToDateTime.
                    obj2.MaxEmployeeCapacity = (row["MaxEmployeeCapacity"] == DBNull.Value) ? "25" : row["MaxEmployeeCapacity"].ToString();
                    obj2.CloudAccountExpiredOn = (row["CloudAccountExpiredOn"] != DBNull.Value) ? Convert.ToDateTime(row["CloudAccountExpiredOn"]).ToString("dd-MMM-yyyy") : "3000-01-01";
                    obj2.IsEndUserBilling = (row["IsEndUserBilling"] != DBNull.Value) && Convert.ToBoolean(row["IsEndUserBilling"]);
                    obj2.BillingStartDate = (row["BillingStartDate"] != DBNull.Value) ? Convert.ToDateTime(row["BillingStartDate"]).ToString("dd-MMM-yyyy") : "3000-01-01";
                    obj2.BillingEndDate = (row["BillingEndDate"] != DBNull.Value) ? Convert.ToDateTime(row["BillingEndDate"]).ToString("dd-MMM-yyyy") : "3000-01-01";
                    // Convert.ToInt16 throws OverflowException above 32767; the outer catch logs
                    // it and stops filling the remaining fields.
                    obj2.BillingEmployeeCount = (row["BillingEmployeeCount"] != DBNull.Value) ? Convert.ToInt16(row["BillingEmployeeCount"]) : 999;
                    obj2.BillingAmount = (row["BillingAmount"] == DBNull.Value) ? new decimal(1) : Convert.ToDecimal(row["BillingAmount"]);
                    obj2.BillingPeriod = (row["BillingPeriod"] == DBNull.Value) ? "" : Convert.ToString(row["BillingPeriod"]);
                    obj2.IsSendMailActualDOJ_ActualDOB = (row["IsSendMailActualDOJ_ActualDOB"] != DBNull.Value) && Convert.ToBoolean(row["IsSendMailActualDOJ_ActualDOB"]);
                    obj2.ISubscribeForVisitorManagement = (row["ISubscribeForVisitorManagement"] != DBNull.Value) && Convert.ToBoolean(row["ISubscribeForVisitorManagement"]);
                    obj2.IsSubscribeForSalesForce = (row["IsSubscribeForSalesForce"] != DBNull.Value) && Convert.ToBoolean(row["IsSubscribeForSalesForce"]);
                    obj2.IsSubscribeForHRMS = (row["IsSubscribeForHRMS"] != DBNull.Value) && Convert.ToBoolean(row["IsSubscribeForHRMS"]);
                    obj2.IsSubscribeForPayroll = (row["IsSubscribeForPayroll"] != DBNull.Value) && Convert.ToBoolean(row["IsSubscribeForPayroll"]);
                    obj2.ISubscribeForCloudMailService = (row["ISubscribeForCloudMailService"] != DBNull.Value) && Convert.ToBoolean(row["ISubscribeForCloudMailService"]);
                    obj2.IsEnableEmployeeScreenCapture = (row["IsEnableEmployeeScreenCapture"] != DBNull.Value) && Convert.ToBoolean(row["IsEnableEmployeeScreenCapture"]);
                    obj2.IsUseESS = isUsingESS;
                    obj2.IsUseGeoFencing = isUsingGeoFencing;
                    // TotalEmployee is kept as a string and converted back to Int16 in the ratio
                    // below.
                    EmployeeDAL ldal = new EmployeeDAL();
                    int activeEmployeeCount = ldal.GetActiveEmployeeCount();
                    obj2.TotalEmployee = activeEmployeeCount.ToString();
                    // Worked example: 20 active employees out of capacity 25 gives 0.8, so
                    // Occupied is 80 and Free is 20, which triggers the notification. With 40
                    // active, the ratio is 1.6, so Occupied is 160 and Free is -60, which the
                    // clamp raises to 0. A capacity of "0" makes the division Infinity or NaN.
                    // Convert.ToInt16 then throws OverflowException, and the exception is logged.
                    double num2 = ((double)Convert.ToInt16(obj2.TotalEmployee)) / ((double)Convert.ToInt16(obj2.MaxEmployeeCapacity));
                    // Convert.ToInt16(double) rounds to the nearest value with ties to even, so
                    // 12.5 becomes 12.
                    obj2.OccupiedCapacity = Convert.ToInt16((double)(num2 * 100.0));
                    obj2.FreeCapacity = 100 - obj2.OccupiedCapacity;
                    if (obj2.FreeCapacity <= 0)
                    {
                        obj2.FreeCapacity = 0;
                    }
                    obj2.ShowNotification = false;
                    DateInterval diffType = DateInterval.Day;
                    // num4 is the day count returned by CommonFunction.DateDiff_int between today
                    // and the expiry string. NotificationMessage and DueDays are set only when
                    // num4 is positive; otherwise they keep their constructor values.
                    int num4 = CommonFunction.DateDiff_int(diffType, DateTime.Now.ToString("yyyy-MM-dd"), obj2.CloudAccountExpiredOn);
                    if (num4 > 0)
                    {
                        obj2.NotificationMessage = "FreeCapacity - " + obj2.FreeCapacity.ToString() + "%</br> Cloud Account Expired on-" + obj2.CloudAccountExpiredOn + "(" + num4.ToString() + " Days Due)";
                        obj2.DueDays = num4.ToString();
                    }
                    // The notification fires when expiry is earlier than today plus 16 days, which
                    // covers the next 15 days and any past date. For example, if today is the
                    // 10th, an expiry on the 25th fires, but one on the 26th does not.
                    if (Convert.ToDateTime(obj2.CloudAccountExpiredOn).Date < DateTime.Now.Date.AddDays(16.0))
                    {
                        obj2.ShowNotification = true;
                    }
                    // This check is independent of the expiry check, so either condition alone
                    // sets ShowNotification.
                    if (obj2.FreeCapacity <= 20)
                    {
                        obj2.ShowNotification = true;
                    }
                    // A stored zero is treated the same as null, so a returned BillingAmount built
                    // from a row is never 0.
                    if (obj2.BillingAmount == 0M)
                    {
                        obj2.BillingAmount = new decimal(1);
                    }
                }
                // Dispose runs only on the success path; if an exception occurs, the table is left
                // for the garbage collector.
                table.Dispose();
            }
            catch (Exception exception)
            {
                base.WriteLog4(exception.Message);
            }
            return obj2;
        }

        /// <summary>
        /// Ensures ExcludeSMSDays holds at least one row by inserting all-false defaults when the
        /// count is null or zero. When rows already exist, nothing is written, so repeated calls
        /// add no duplicates. Failures are not caught here.
        /// </summary>
        public void CheckExcludeSMSDefaultValue()
        {
            string cmdText = "select count(*) from ExcludeSMSDays";
            object obj2 = eTime_ExecuteScalar(cmdText);
            if (obj2 == null)
            {
                cmdText = "insert into ExcludeSMSDays(IsFirstIn,IsLastOut,IsAllInOut,IsNoPunch,IsPresent,IsAbsent,ExcludeDays) values(0,0,0,0,0,0,'')";
                this.eTime_ExecuteNonQuery(cmdText);
            }
            else if (Convert.ToInt16(obj2) == 0)
            {
                cmdText = "insert into ExcludeSMSDays(IsFirstIn,IsLastOut,IsAllInOut,IsNoPunch,IsPresent,IsAbsent,ExcludeDays) values(0,0,0,0,0,0,'')";
                this.eTime_ExecuteNonQuery(cmdText);
            }
        }

        /// <summary>
        /// If no row matches, the first unguarded Rows[0] read throws and the empty catch absorbs
        /// it, so the caller receives a default DailyLOPSettings. A DBNull in any converted column
        /// throws InvalidCastException in the same way, leaving every later field unset.
        /// </summary>
        public DailyLOPSettings GetDailyLOPSettingsDetails(int CategoryId)
        {
            DailyLOPSettings settings = new DailyLOPSettings();
            try
            {
                // The row holds four late bands and four early bands, each with a minimum, a
                // maximum and a deduction percentage. CategoryId is an int, so only its digits
                // enter the SQL text.
                string cmdText = "select * from PRoll_DailyLOPSettings where CategoryId=" + CategoryId.ToString();
                DataTable table = eTime_ReturnDataTable(cmdText);
                if (table.Rows.Count > 0)
                {
                    // Only this field is guarded by the row-count check; every read below indexes
                    // Rows[0] directly.
                    settings.IsDailyLateEarlySettings = Convert.ToInt16(table.Rows[0]["IsDailyLateEarlySettings"]);
                }
                settings.LateDuration1Min = Convert.ToInt32(table.Rows[0]["LateDuration1Min"]);
                settings.LateDuration1Max = Convert.ToInt32(table.Rows[0]["LateDuration1Max"]);
                settings.LateDuration1DeductionPer = Convert.ToDouble(table.Rows[0]["LateDuration1DeductionPer"]);

                settings.LateDuration2Min = Convert.ToInt32(table.Rows[0]["LateDuration2Min"]);
                settings.LateDuration2Max = Convert.ToInt32(table.Rows[0]["LateDuration2Max"]);
                settings.LateDuration2DeductionPer = Convert.ToDouble(table.Rows[0]["LateDuration2DeductionPer"]);

                settings.LateDuration3Min = Convert.ToInt32(table.Rows[0]["LateDuration3Min"]);
                settings.LateDuration3Max = Convert.ToInt32(table.Rows[0]["LateDuration3Max"]);
                settings.LateDuration3DeductionPer = Convert.ToDouble(table.Rows[0]["LateDuration3DeductionPer"]);

                settings.LateDuration4Min = Convert.ToInt32(table.Rows[0]["LateDuration4Min"]);
                settings.LateDuration4Max = Convert.ToInt32(table.Rows[0]["LateDuration4Max"]);
                settings.LateDuration4DeductionPer = Convert.ToDouble(table.Rows[0]["LateDuration4DeductionPer"]);

                settings.EarlyDuration1Min = Convert.ToInt32(table.Rows[0]["EarlyDuration1Min"]);
                settings.EarlyDuration1Max = Convert.ToInt32(table.Rows[0]["EarlyDuration1Max"]);
                settings.EarlyDuration1DeductionPer = Convert.ToDouble(table.Rows[0]["EarlyDuration1DeductionPer"]);

                settings.EarlyDuration2Min = Convert.ToInt32(table.Rows[0]["EarlyDuration2Min"]);
                settings.EarlyDuration2Max = Convert.ToInt32(table.Rows[0]["EarlyDuration2Max"]);
                settings.EarlyDuration2DeductionPer = Convert.ToDouble(table.Rows[0]["EarlyDuration2DeductionPer"]);

                settings.EarlyDuration3Min = Convert.ToInt32(table.Rows[0]["EarlyDuration3Min"]);
                settings.EarlyDuration3Max = Convert.ToInt32(table.Rows[0]["EarlyDuration3Max"]);
                settings.EarlyDuration3DeductionPer = Convert.ToDouble(table.Rows[0]["EarlyDuration3DeductionPer"]);

                settings.EarlyDuration4Min = Convert.ToInt32(table.Rows[0]["EarlyDuration4Min"]);
                settings.EarlyDuration4Max = Convert.ToInt32(table.Rows[0]["EarlyDuration4Max"]);
                settings.EarlyDuration4DeductionPer = Convert.ToDouble(table.Rows[0]["EarlyDuration4DeductionPer"]);
                // SalaryHeadIds is the only column here that tolerates DBNull, which it maps to an
                // empty string.
                settings.SalaryHeadIds = (table.Rows[0]["SalaryHeadIds"] == DBNull.Value) ? "" : Convert.ToString(table.Rows[0]["SalaryHeadIds"]);
                table.Dispose();
            }
            catch (Exception)
            {
            }
            return settings;
        }

        /// <summary>
        /// Follows the same pattern as GetDailyLOPSettingsDetails across five week bands. An empty
        /// table or a DBNull column throws into the empty catch, and the object is returned filled
        /// only up to that point.
        /// </summary>
        public WeeklySettings GetWeeklySettingsDetails()
        {
            WeeklySettings settings = new WeeklySettings();
            try
            {
                string cmdText = "select * from dbo.PRoll_WeeklySettings";
                DataTable table = eTime_ReturnDataTable(cmdText);
                if (table.Rows.Count > 0)
                {
                    settings.IsWeekly = Convert.ToInt16(table.Rows[0]["IsWeekly"]);
                }
                settings.FirstWeekMinDuration = Convert.ToInt16(table.Rows[0]["FirstWeekMinDuration"]);
                settings.FirstWeekMaxDuration = Convert.ToInt16(table.Rows[0]["FirstWeekMaxDuration"]);
                settings.FirstWeekLOPDays = Convert.ToInt16(table.Rows[0]["FirstWeekLOPDays"]);
                settings.SecondWeekMinDuration = Convert.ToInt16(table.Rows[0]["SecondWeekMinDuration"]);
                settings.SecondWeekMaxDuration = Convert.ToInt16(table.Rows[0]["SecondWeekMaxDuration"]);
                settings.SecondWeekLOPDays = Convert.ToInt16(table.Rows[0]["SecondWeekLOPDays"]);
                settings.ThirdWeekMinDuration = Convert.ToInt16(table.Rows[0]["ThirdWeekMinDuration"]);
                settings.ThirdWeekMaxDuration = Convert.ToInt16(table.Rows[0]["ThirdWeekMaxDuration"]);
                settings.ThirdWeekLOPDays = Convert.ToInt16(table.Rows[0]["ThirdWeekLOPDays"]);
                settings.FourthWeekMinDuration = Convert.ToInt16(table.Rows[0]["FourthWeekMinDuration"]);
                settings.FourthWeekMaxDuration = Convert.ToInt16(table.Rows[0]["FourthWeekMaxDuration"]);
                settings.FourthWeekLOPDays = Convert.ToInt16(table.Rows[0]["FourthWeekLOPDays"]);
                settings.FifthWeekMinDuration = Convert.ToInt16(table.Rows[0]["FifthWeekMinDuration"]);
                settings.FifthWeekMaxDuration = Convert.ToInt16(table.Rows[0]["FifthWeekMaxDuration"]);
                settings.FifthWeekLOPDays = Convert.ToInt16(table.Rows[0]["FifthWeekLOPDays"]);
                // Convert.ToBoolean accepts bit or boolean values and numeric values (non-zero is
                // true), but it throws on DBNull.
                settings.FirstWeekConsiderWeeklyOffHolidayWork = Convert.ToBoolean(table.Rows[0]["FirstWeekConsiderWeeklyOffHolidayWork"]);
                settings.SecondWeekConsiderWeeklyOffHolidayWork = Convert.ToBoolean(table.Rows[0]["SecondWeekConsiderWeeklyOffHolidayWork"]);
                settings.ThirdWeekConsiderWeeklyOffHolidayWork = Convert.ToBoolean(table.Rows[0]["ThirdWeekConsiderWeeklyOffHolidayWork"]);
                settings.FourthWeekConsiderWeeklyOffHolidayWork = Convert.ToBoolean(table.Rows[0]["FourthWeekConsiderWeeklyOffHolidayWork"]);
                settings.FifthWeekConsiderWeeklyOffHolidayWork = Convert.ToBoolean(table.Rows[0]["FifthWeekConsiderWeeklyOffHolidayWork"]);
                table.Dispose();
            }
            catch (Exception)
            {
            }
            return settings;
        }

        /// <summary>
        /// AccountName is handed unchanged to the eTime_ReturnDataTable overload and defaults to an
        /// empty string. Only the first MailDetails row is read.
        /// </summary>
        public SMTPMailSetting GetMailSettingsDetails(string AccountName = "")
        {
            SMTPMailSetting smtpMailSetting = new SMTPMailSetting();
            try
            {
                string sql = "select * from MailDetails";
                DataTable dt = eTime_ReturnDataTable(sql, AccountName);
                if (dt.Rows.Count > 0)
                {
                    // A DBNull in EnableSSL throws here, so none of the remaining mail fields are
                    // filled.
                    smtpMailSetting.EnableSSL = Convert.ToInt16(dt.Rows[0]["EnableSSL"]);
                    smtpMailSetting.SenderEmail = dt.Rows[0]["email"].ToString();
                    smtpMailSetting.HostName = dt.Rows[0]["SMTPHost"].ToString();
                    smtpMailSetting.SMTPPort = dt.Rows[0]["Port"].ToString();
                    smtpMailSetting.SenderEmailUserName = dt.Rows[0]["SMTPUserName"].ToString();
                    // The stored password goes through CommonFunction.Decrypt before it is placed
                    // on the returned object.
                    smtpMailSetting.SenderEmailPassword = CommonFunction.Decrypt(dt.Rows[0]["SMTPPassword"].ToString());
                    // Calling ToString on a DataRow value does not return null, because
                    // DBNull.ToString() yields an empty string. As a result, the null test always
                    // takes the ToString branch, and a null column becomes "".
                    smtpMailSetting.DisplayName = dt.Rows[0]["DisplayName"].ToString() == null ? "" : dt.Rows[0]["DisplayName"].ToString();
                    smtpMailSetting.DomainName = dt.Rows[0]["DomainName"].ToString() == null ? "" : dt.Rows[0]["DomainName"].ToString();
                }
                dt.Dispose();
            }
            catch (Exception)
            {
            }
            return smtpMailSetting;
        }

        /// <summary>
        /// Reads the flag through eTime_ExecuteScalarbool with the same AccountName pass-through.
        /// This method has no exception handling of its own.
        /// </summary>
        public Boolean GetISubscribeForCloudMailService(string AccountName = "")
        {
            string sql = "select ISubscribeForCloudMailService from mastersettings";
            return eTime_ExecuteScalarbool(sql, AccountName);
        }
    }
}

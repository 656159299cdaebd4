/*
 * Builds a one-month date window that begins on the configured attendance lock day and returns it
 * as "from$to" in yyyy-MM-dd form. The account's session is opened before the lock day is read and
 * removed once the dates are computed.
 */
using System;


using System.Net.Http;
using System.Web;
using System.Web.Http;



using ralroNor.Data_Access_Layler;
using Newtonsoft.Json;
namespace SmartOfficePayroll.Controllers
{
    public class FilterDateController : ApiController
    {
        [System.Web.Http.HttpGetAttribute]
        public string GetFilterFromAndToDate(string APIAccountName = "")
        {

            SettingsDAL objSettingsDAL = new SettingsDAL();
            objSettingsDAL.CreateOtherWindowSession(APIAccountName);
            int _salProcDateDay = objSettingsDAL.GetAttendanceLockOnDay();
            DateTime FromDate; DateTime ToDate;
            
                // On or after the lock day the window starts this month; otherwise it starts last
                // month, e.g. lock day 25 on 10 March gives 25 Feb to 25 Mar.
                if (DateTime.Now.Day >= _salProcDateDay)
                {
                    FromDate = Convert.ToDateTime(DateTime.Now.Year.ToString("") + "-" + DateTime.Now.Month.ToString("") + "-" + _salProcDateDay.ToString());
                    ToDate = FromDate.AddMonths(1);
                }
                else
                {

                    if (DateTime.Now.Month == 1)
                    {
                        // January has no previous month in the same year, so it rolls back to
                        // December of the prior year.
                        FromDate = Convert.ToDateTime((DateTime.Now.Year-1).ToString("") + "-" + 12.ToString() + "-" + _salProcDateDay.ToString());
                    }
                    else
                    {
                        // Math.Min clamps the start to the previous month's length, e.g. lock day
                        // 31 early in March 2024 gives 29 Feb.
                        FromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month - 1, Math.Min(_salProcDateDay, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month - 1)));
                    }
                    ToDate = FromDate.AddMonths(1);
                }
            objSettingsDAL.RemoveSession();
            return FromDate.ToString("yyyy-MM-dd") + "$" + ToDate.ToString("yyyy-MM-dd");
        }

    }
}

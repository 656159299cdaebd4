/*
 * Works out the leave year for a date from the configured attendance-year start month, and starts
 * a background leave-credit run when automatic crediting is on and no run is flagged as active. A
 * running flag whose last-run stamp is more than five hours old is cleared first, so a stale flag
 * stops blocking later calls. It also reads a comp-off request's leave status as a number for one
 * employee and date.
 */
namespace ralroNor.Data_Access_Layler
{
    using System;
    using MySql.Data.MySqlClient;
    using System.Web.UI;
    using System.Windows.Forms;
    using System.Data.OleDb;
    using System.Web.UI.WebControls;
    using System.Web.Mvc;
    using System.Threading.Tasks;
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        private LoggingDAL objLoggingManagement = new LoggingDAL();
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("SOApplicationLogs");


        /// <summary>
        /// Dates before the start month count toward the previous year: with a start month of April
        /// (4), 2024-02-10 gives month 2 &lt; 4, so the result is 2023.
        /// </summary>
        public int GetLeaveYearByDate(DateTime LeaveDate) {
            int LeaveYear = LeaveDate.Year;
            SettingsDAL objSettingDAL = new SettingsDAL();
            DateTime AttendanceYearStartsOn = Convert.ToDateTime(objSettingDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));

            if (LeaveDate.Month < AttendanceYearStartsOn.Month && AttendanceYearStartsOn.Month != 1)
            {
                LeaveYear = LeaveYear - 1;
            }
            return LeaveYear;
        }
        

        public void RunEmployeeLeaveCycle()
        {
            SettingsDAL objSettingDAL = new SettingsDAL();

            bool IsBackgroundLeaveRunning = objSettingDAL.GetSettingsScalerBool("MasterSettings", "IsBackgroundLeaveRunning", "");
            bool IsAutomatedLeaveCredit = objSettingDAL.IsAutoCreditLeave("");
            EmployeeLeaveEntryDAL objEmployeeLeaveEntryManagement = new EmployeeLeaveEntryDAL();

            string IsBackgroundLeaveLastRun = objSettingDAL.GetSettingsScaler("MasterSettings", "IsBackgroundLeaveLastRun", "");

            if (string.IsNullOrWhiteSpace(IsBackgroundLeaveLastRun))
            {
                // An empty last-run stamp becomes a very old date, so a set running flag always
                // counts as stale below.
                IsBackgroundLeaveLastRun = "1900-01-01 00:00";
            }

            if (IsBackgroundLeaveRunning == true)
            {
                // Example: last run at 08:00 plus five hours is 13:00; at 14:00 that is earlier
                // than now, so the flag is reset to "0".
                if (Convert.ToDateTime(IsBackgroundLeaveLastRun).AddHours(5) < System.DateTime.Now)
                {
                    // The local flag keeps its old value, so no run starts in this call even after
                    // the reset.
                    objEmployeeLeaveEntryManagement.UpdateIsBackgroundLeaveRunning("0");
                }
            }

            if (IsAutomatedLeaveCredit == true && IsBackgroundLeaveRunning == false )
            {

                // The task is not awaited, so the method returns at once; inside, leave is
                // allotted for employees added from the service, then balances are credited, then
                // LastLeaveRunOn is stored as yyyy-MM-dd.
                Task.Factory.StartNew(() => 
                {
                    DeviceDAL objDeviceManagement = new DeviceDAL();
                    objDeviceManagement.AllotLeaveForEmployeeAddedFromService();

                    objEmployeeLeaveEntryManagement.CreditEmployeeLeaveBalance(0, 0, "");
                    
                    SettingsDAL objeTimeDAL = new SettingsDAL();

                    objeTimeDAL.UpdateSettingsScaler("MasterSettings", "LastLeaveRunOn", System.DateTime.Now.ToString("yyyy-MM-dd"), "");
                }
                );


            }
          
        }


        public double GetEarnedBalance(string EmployeeId, string WOPHOPPresentDay)
        {
            if (!string.IsNullOrWhiteSpace(WOPHOPPresentDay))
            {
                // The date is normalised to yyyy-MM-dd before matching, and Convert.ToDateTime
                // throws on text it cannot parse.
                string sqlQuery = "SELECT LeaveStatus FROM EmployeeCompOffRequest WHERE WOP_HPDate= '" + Convert.ToDateTime(WOPHOPPresentDay).ToString("yyyy-MM-dd") + "' and EmployeeId='" + MySqlHelper.EscapeString(EmployeeId ?? "") + "'";
                return eTime_ExecuteScalarDouble(sqlQuery, "");
            }
            else 
            {
                return 0.00;
            }
        }      
    }
}

using System;
using ralroNor.Data_Access_Layler;

namespace SmartOfficePayroll.Controllers
{
    public partial class ManagerDetailController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // Written to the portal's log when the "show logs" setting is on, as the mail composer does.
        private void writeLog(string Message, bool IsError = false)
        {
            SettingsDAL objSetting = new SettingsDAL();
            if (objSetting.GetShowLogs())
            {
                if (!IsError)
                {
                    log.Info("{" + DateTime.Now.ToString() + "}" + Message);
                    return;
                }
                log.Info("Error-{" + DateTime.Now.ToString() + "}" + Message);
            }
        }

        // Minutes as HH:MM, the same text the employee's attendance grid shows.
        private string ConvertMinuteToProperFormat(double minuteInDouble)
        {
            return new EmployeeAttendanceDetailsController().ConvertMinuteToProperFormat(minuteInDouble);
        }
    }
}

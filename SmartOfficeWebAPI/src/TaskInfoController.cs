/*
 * Answers a whitelisted device's poll with its next pending command. The deviceKey is checked
 * against WhiteListDevices, and then the device's command rows are read. The first row's base64
 * payload is decoded and has its id placeholder filled in. That command is then marked Running and
 * returned as the response body. Exceptions give a 403, and otherwise the status is 200.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SmartOffice__WebAPI.Models;
using ralroNor.Data_Access_Layler;
using log4net;
namespace SmartOffice__WebAPI.Controllers
{
    public class TaskInfoController : ApiController
    {
        private static readonly ILog log = log4net.LogManager.GetLogger("PushDataCollectorLogger");
        static object thisLock = new object();

        [HttpPost()]
        public HttpResponseMessage Post(object obj)
        {
            // The lock is static, so polls are handled one at a time. This keeps two requests from
            // reading the same first command before it is marked Running.
            lock (thisLock)
            {
                var response = new System.Net.Http.HttpResponseMessage();
                response.StatusCode = HttpStatusCode.Accepted;
                string str = string.Empty;
                bool status = false;

                string deviceSerialNumber = "";
                try
                {
                    // A missing deviceKey throws and gives a 403 with an empty device id in the
                    // log.
                    deviceSerialNumber = Newtonsoft.Json.Linq.JObject.Parse(Convert.ToString(obj))["deviceKey"].ToString();
                    DeviceDAL dal = new DeviceDAL();
                    string cmd = "SELECT COUNT(*) FROM WhiteListDevices WHERE DeviceSerialNumber='" + deviceSerialNumber.Replace("'", "''") + "'";
                    var count = dal.eTime_ExecuteScalarInt(cmd, "");
                    if (count == 0)
                    {
                        str = "{\"code\":-1, \"text\": \"参数有误,请核对参数.\"}";
                        response.Content = new System.Net.Http.StringContent(str, System.Text.Encoding.UTF8, "application/json");
                        response.StatusCode = HttpStatusCode.Forbidden;
                        return response;
                    }
                    System.Data.DataTable dtCommand = dal.GetHysoonDeviceCommandDataTable(deviceSerialNumber);

                    if (dtCommand.Rows.Count > 0)
                    {
                        // Only the first returned row is sent per poll, and any further rows wait
                        // for later requests.
                        System.Data.DataRow drCommand = dtCommand.Rows[0];
                        var DeviceCommandId = drCommand["DeviceCommandId"].ToString();
                        var DeviceCommand = drCommand["DeviceCommand"].ToString();
                        var parameterBase64 = drCommand["CmdParmStr"].ToString();
                        WriteLogFile("Send Biometric Command - " + DeviceCommand, deviceSerialNumber);
                        // CmdParmStr holds base64 of UTF-8 text, which becomes the response body
                        // as is.
                        Byte[] asciiArray = Convert.FromBase64String(parameterBase64);
                        str = Encoding.UTF8.GetString(asciiArray);
                        // The "$$DeviceCommandId$$" token is replaced first, then any bare
                        // "DeviceCommandId" left over. For example, {"id":"$$DeviceCommandId$$"}
                        // with id 42 becomes {"id":"42"}.
                        str = str.Replace("$$DeviceCommandId$$", DeviceCommandId).Replace("DeviceCommandId", DeviceCommandId);
                        // The status is set after the payload is built, so a decode failure above
                        // leaves the command unmarked.
                        dal.UpdateDeviceCommandStatus(DeviceCommandId, "Running", deviceSerialNumber, "");
                    }
                    else
                    {
                        WriteLogFile("No Command to excute", deviceSerialNumber);
                    }

                    status = true;
                }

                catch (Exception ex)
                {
                    WriteLogFile("ERROR - " + ex.Message, deviceSerialNumber);
                    str = "{\"code\":-1, \"text\": \"参数有误,请核对参数.\"}";
                }
                // When no command was pending, str is still empty here, so the device receives
                // this code -1 body with status 200.
                if (string.IsNullOrEmpty(str))
                {
                    str = "{\"code\":-1, \"text\": \"调用的目标发生错误.\"}";
                }
                response.Content = new System.Net.Http.StringContent(str, System.Text.Encoding.UTF8, "application/json");
                if (!status)
                {
                    response.StatusCode = HttpStatusCode.Forbidden;
                }
                else
                {
                    response.StatusCode = HttpStatusCode.OK;
                }
                return response;
            }
        }
        /// <summary>
        /// Logs to the same PushDataCollectorLogger as SetIdentifyController, with its own prefix,
        /// time and device id.
        /// </summary>
        private void WriteLogFile(string strMessage, string sDevId)
        {
            log.Info("TaskInfo.aspx{" + DateTime.Now.ToString() + " --- " + sDevId + "---}" + strMessage);
        }
    }
}

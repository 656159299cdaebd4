/*
 * Handles a face-recognition record posted by a device and answers with a JSON body. The JSON
 * body's deviceKey is checked against the WhiteListDevices table before anything else is read. For
 * a recognised person, the optional photo is saved and an attendance line is built. That line then
 * goes either straight to the database or into a file under DeviceLogs, depending on a setting.
 * Records whose personId is STRANGERBABY or NOMASK only get their photo saved. Any exception ends
 * in a 403 with a code -1 body, and a finished record ends in a 200.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using System.Text;
using System.IO;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SmartOffice__WebAPI.Models;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using log4net;
namespace SmartOffice__WebAPI.Controllers
{
    public class SetIdentifyController : ApiController
    {
        private static readonly ILog log = log4net.LogManager.GetLogger("PushDataCollectorLogger");
        static object thisLock = new object();
        private string MainApplicationPath = AppDomain.CurrentDomain.BaseDirectory;
        [HttpPost()]
        public HttpResponseMessage Post(object obj)
        {
            // The lock object is static, so all requests to this controller run one at a time
            // across controller instances. The lock is not shared with TaskInfoController.
            lock (thisLock)
            {
                var response = new System.Net.Http.HttpResponseMessage();
                response.StatusCode = HttpStatusCode.Accepted;
                string str = string.Empty;
                bool status = false;
                string deviceSerialNumber = "";
                try
                {
                    DeviceDAL dal = new DeviceDAL();
                    bool IsParallelPushDataCollectorEnabled = new SettingsDAL().IsUsePushDataCollectorService();

                    // Round-trips the payload through its string form so that it can be parsed as
                    // a JObject below.
                    obj = JsonConvert.DeserializeObject(Convert.ToString(obj));

                    // The field is reassigned on every request: it takes the MainApplicationPath
                    // app setting when that is present and not blank, and otherwise the
                    // application base directory.
                    MainApplicationPath = System.Configuration.ConfigurationManager.AppSettings["MainApplicationPath"] == null || string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["MainApplicationPath"].ToString()) ? AppDomain.CurrentDomain.BaseDirectory : System.Configuration.ConfigurationManager.AppSettings["MainApplicationPath"].ToString();
                    JObject jsonObj = JObject.Parse(Convert.ToString(obj));
                    // A missing deviceKey throws here and reaches the outer catch. The log line
                    // then carries an empty device id.
                    deviceSerialNumber = jsonObj["deviceKey"].ToString();
                    try
                    {
                        string cmd = "SELECT COUNT(*) FROM WhiteListDevices WHERE DeviceSerialNumber='" + deviceSerialNumber.Replace("'", "''") + "'";
                        var count = dal.eTime_ExecuteScalarInt(cmd, "");
                        // A zero count returns 403 at once, without logging and without touching
                        // any other field.
                        if (count == 0)
                        {
                            str = "{\"code\":-1, \"text\": \"参数有误,请核对参数.\"}";
                            response.Content = new System.Net.Http.StringContent(str, System.Text.Encoding.UTF8, "application/json");
                            response.StatusCode = HttpStatusCode.Forbidden;

                            return response;
                        }
                    }
                    catch
                    {

                    }

                    WriteLogFile("Got Log Record", deviceSerialNumber);

                    // The fields up to aliveType must be present, because a missing key throws and
                    // produces a 403. Only temperature and temperatureState get defaults when they
                    // are absent or blank.
                    string personId = jsonObj["personId"].ToString();
                    string time = jsonObj["time"].ToString();
                    string base64 = jsonObj["base64"].ToString();
                    string passTimeType = jsonObj["passTimeType"].ToString();
                    string recModeType = jsonObj["recModeType"].ToString();
                    string aliveType = jsonObj["aliveType"].ToString();
                    string temperature = jsonObj["temperature"] == null || string.IsNullOrWhiteSpace(jsonObj["temperature"].ToString()) ? "0.0" : jsonObj["temperature"].ToString();
                    string temperatureState = jsonObj["temperatureState"] == null || string.IsNullOrWhiteSpace(jsonObj["temperatureState"].ToString()) ? "3" : jsonObj["temperatureState"].ToString();

                    Biometric biometric = dal.GetDeviceDetailsbySerialNumber(deviceSerialNumber);
                    // If the device lookup gives no positive id or personId is blank, nothing is
                    // stored, but the response still reports success.
                    if (biometric.BiometricId > 0 && !string.IsNullOrWhiteSpace(personId))
                    {
                        ParallelDatabaseExport parallelDatabaseExport = new SettingsDAL().GetParallelDatabaseExportDetails();
                        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        // time is milliseconds since the Unix epoch, and the unspecified-kind
                        // DateTime is treated as UTC by ToLocalTime. For example, "1000" gives one
                        // second past the epoch, shifted to server local time and formatted to
                        // whole seconds.
                        string attendanceTime = dateTime.AddMilliseconds(Convert.ToDouble(time)).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
                        // Unrecognised or unmasked faces produce no attendance line at all. Only
                        // their photo is kept, named by time and device serial.
                        if (personId.Equals("STRANGERBABY") || (personId.Equals("NOMASK")))
                        {
                            if (!string.IsNullOrWhiteSpace(base64))
                            {
                                string personAttendanceImageFolderFullPath = MainApplicationPath + "\\" + "BlackListedEmployeeAttendancePhoto//";
                                if (!Directory.Exists(personAttendanceImageFolderFullPath))
                                {
                                    Directory.CreateDirectory(personAttendanceImageFolderFullPath);
                                }
                                // The name is the seconds-resolution time plus the device serial,
                                // so a second image from the same device in the same second
                                // overwrites the first.
                                var filePathStr = personAttendanceImageFolderFullPath + Convert.ToDateTime(attendanceTime).ToString("yyyyMMddHHmmss") + "-" + deviceSerialNumber + ".jpg";
                                // Throws if the built name resolves outside the target folder, and
                                // the outer catch turns that into a 403.
                                EnsureInsideFolder(personAttendanceImageFolderFullPath, filePathStr);

                                File.WriteAllBytes(filePathStr, Convert.FromBase64String(base64));
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(base64))
                            {
                                string personAttendanceImageFolderFullPath = MainApplicationPath + "\\" + "EmployeeAttendancePhoto//";
                                if (!Directory.Exists(personAttendanceImageFolderFullPath))
                                {
                                    Directory.CreateDirectory(personAttendanceImageFolderFullPath);
                                }
                                // Employee photos are named by time plus personId. A personId
                                // containing a path separator moves the resolved directory and is
                                // rejected by the check below.
                                var filePathStr = personAttendanceImageFolderFullPath + Convert.ToDateTime(attendanceTime).ToString("yyyyMMddHHmmss") + "-" + personId + ".jpg";
                                EnsureInsideFolder(personAttendanceImageFolderFullPath, filePathStr);

                                File.WriteAllBytes(filePathStr, Convert.FromBase64String(base64));
                            }
                            // Every record is stored as an "in" punch with empty input and output
                            // modes.
                            string attType = "in";
                            String inputMode = "";
                            String outputMode = "";
                            /// Work Code
                            String WorkCode = "2";
                            /// stringBuilder
                            var stringBuilder = new StringBuilder();
                            // Builds one comma-separated line in this order: device id, the
                            // server's current time, personId, punch time, type, the modes, fixed
                            // values around the work code, then temperature and state.
                            stringBuilder.AppendLine(biometric.BiometricId + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "," + personId + "," + attendanceTime + "," + attType + "," + inputMode + "," + outputMode + ",0," + WorkCode + ",0,0,1," + temperature + "," + temperatureState);

                            // With the collector setting off, the line is written to the database
                            // here, and errors are only logged so that the device still gets a
                            // success response.
                            if (!IsParallelPushDataCollectorEnabled)
                            {
                                try
                                {
                                    dal.AddPushDeviceLogs(stringBuilder, attendanceTime, biometric.BiometricId.ToString(), "0");
                                    dal.InsertParallelDatabaseLogs(biometric, parallelDatabaseExport, personId, attendanceTime, attType, inputMode, outputMode);
                                }
                                catch (Exception ex)
                                {
                                    WriteLogFile("Error  in parallel Export-" + ex.Message + Environment.NewLine + ex.StackTrace, deviceSerialNumber);
                                }
                            }
                            else
                            {


                                var backUpId = "9999";


                                // The file name joins device id, the fixed backup id, the punch
                                // time, and the current time down to seven fractional second
                                // digits. The last part keeps names distinct for records with the
                                // same punch time.
                                string filePathStr = MainApplicationPath + "\\DeviceLogs" + "\\" + biometric.BiometricId + "_" + backUpId + "_" + Convert.ToDateTime(attendanceTime).ToString("yyyy-MM-dd HH-mm-ss") + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfffffff");
                                if (!Directory.Exists(MainApplicationPath + "\\DeviceLogs"))
                                {
                                    Directory.CreateDirectory(MainApplicationPath + "\\DeviceLogs");
                                }
                                File.WriteAllText(filePathStr, stringBuilder.ToString());

                            }
                        }
                    }
                    // Success body with result 1, reached only when nothing above threw.
                    str = JsonConvert.SerializeObject(new SetIdentityResponse() { result = 1, success = true });
                    status = true;
                }

                catch (Exception ex)
                {
                    WriteLogFile("ERROR - " + ex.Message, deviceSerialNumber);
                    str = "{\"code\":-1, \"text\": \"参数有误,请核对参数.\"}";
                }
                if (string.IsNullOrEmpty(str))
                {
                    str = "{\"code\":-1, \"text\": \"调用的目标发生错误.\"}";
                }
                response.Content = new System.Net.Http.StringContent(str, System.Text.Encoding.UTF8, "application/json");
                // status stays false only when the catch ran, so every exception is answered with
                // 403.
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
        /// Writes one info entry to the shared PushDataCollectorLogger, prefixed with the current
        /// time and device id.
        /// </summary>
        private void WriteLogFile(string strMessage, string sDevId)
        {
            log.Info("SetIdentify.aspx{" + DateTime.Now.ToString() + " --- " + sDevId + "---}" + strMessage);
        }
        /// <summary>
        /// Both paths are made absolute first. Trailing separators are trimmed from the folder so
        /// that "...\EmployeeAttendancePhoto//" equals the file's directory name. Any ".." or
        /// separator in the file name changes that directory, and the case-insensitive comparison
        /// then fails and throws.
        /// </summary>
        private static void EnsureInsideFolder(string folder, string filePath)
        {
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullDirectory = Path.GetDirectoryName(Path.GetFullPath(filePath));
            if (!string.Equals(fullFolder, fullDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("File path is outside of the folder: " + filePath);
            }
        }
    }
}

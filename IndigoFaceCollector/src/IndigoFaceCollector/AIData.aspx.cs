/*
 * Receives HTTP posts from biometric attendance devices and turns them into files under a
 * per-company folder and into rows of a cloud command table. Page_Load holds a static lock for
 * each request. It reads the request_code, dev_id and cmd_id or trans_id headers and the body. It
 * then resolves the device's company, either from the shared device list or from the RealTimeComm
 * table, and fills the instance fields that every handler relies on before routing by
 * request_code. Command polling takes the first queued command file for the device from
 * BiometricCommands, replies with it and marks its DeviceCommands row Running. When the device
 * later posts the result, the row is set to Success or Failure, and log, user-list or user-detail
 * data is stored. Realtime punches go to DeviceLogs and enrolments go to EmployeeBio.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using ralroNor;

namespace IndigoFaceCollector
{
    public partial class AIData : System.Web.UI.Page
    {
        /// <summary>
        /// 设备上传请求
        /// </summary>
        private const string REQ_CODE_RECV_CMD = "receive_cmd";
        /// <summary>
        /// 设备上传命令结果
        /// </summary>
        private const string REQ_CODE_SEND_CMD_RESULT = "send_cmd_result";

        /// <summary>
        /// 设备上传业务日志
        /// </summary>
        private const string REQ_CODE_REALTIME_GLOG = "realtime_glog";

        /// <summary>
        /// Request code under which a device pushes one enrolled user's record; Page_Load routes it
        /// to OnRealtimeEnrollData, which writes it to the EmployeeBio folder.
        /// </summary>
        private const string REQ_CODE_REALTIME_ENROLL = "realtime_enroll_data";
        /// <summary>
        /// 设备上传不知道是什么日志
        /// </summary>
        private const string REQ_CODE_REALTIME_SLOG = "realtime_slog";

        /// <summary>
        /// 上个版本接口，已废弃
        /// </summary>
        private const string GET_LOGIMAGE_DATA = "GET_LOGIMAGE_DATA";

        /// <summary>
        /// Lowercased company name of the current device, set in Page_Load or FetchCompanyDetails
        /// before any handler runs; it names the company folder, is passed to every cloud database
        /// call, and appears in each log line (null in lines logged before it is resolved).
        /// </summary>
        private string CompanyName;
        /// <summary>
        /// Starts as "330", the same value sent when registering a new device and used for
        /// SET_TIME; replaced by the device record's value once the device is resolved.
        /// </summary>
        private string TimeZone = "330";
        /// <summary>
        /// Copied from the cached device entry only; a device first resolved through
        /// FetchCompanyDetails leaves it null, and it is read just for logging in SaveUserIdList.
        /// </summary>
        private string BiometricInfo;
        /// <summary>
        /// Root folder for this company: DataAccessLayer.DefaultDomainPath followed by CompanyName;
        /// handlers append \DeviceLogs, \EmployeeBio, \BiometricInfo or \BiometricCommands to it.
        /// </summary>
        private string DestinationFilePath;


        /// <summary>
        /// Device entry for the current request, either an object taken from the shared
        /// DataAccessLayer.objDevicesList or a new one added to it; SaveCmdResultLogData reads its
        /// DeviceDirection.
        /// </summary>
        private BiometricDevice objBiometricDevice;


        /// <summary>
        /// Static, so a single lock is shared by all page instances; Page_Load therefore serves one
        /// device request at a time, which also keeps the shared device list and the command-file
        /// queue from being touched concurrently.
        /// </summary>
        private static object thisLock = new object();

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected void Page_Load(object sender, EventArgs e)
        {
            // Everything below runs inside the lock, including file writes, database calls and the
            // registration web call, so a slow request delays every other device.
            lock (thisLock)
            {
                try
                {
                    // Left empty when neither cmd_id nor trans_id is sent; SendResponseToClient
                    // then echoes an empty trans_id header.
                    string sTransId = string.Empty;
                    string sDevId;
                    string sRequest;
                    int lenContent;
                    byte[] btContent;
                    byte[] abytResp = new byte[0];

                    // Logged before the header checks, so even rejected requests leave a trace
                    // when logging is enabled.
                    WriteLogFile("Current url-->" + Request.Url.ToString());

                    //获取request_code
                    sRequest = Request.Headers["request_code"];

                    string fullUrl = Request.Url.ToString();

                    // The request code must pass CommonFunction.IsValidEngDigitString with limit
                    // 32; on failure the connection is closed with no response headers at all.
                    if (!CommonFunction.IsValidEngDigitString(sRequest, 32))
                    {
                        WriteLogFile("Error-->IsValidEngDigitString");
                        Response.Close();
                        return;
                    }

                    string dev_model;

                    //获取命令号并记录在sTransId中
                    try
                    {
                        if (Request.Headers["trans_id"] != null)
                        {
                            sTransId = Request.Headers["trans_id"];
                        }

                        // cmd_id is read after trans_id, so when a device sends both, cmd_id wins;
                        // OnSendCmdResult relies on this value being the DeviceCommandId it
                        // received when polling.
                        if (Request.Headers["cmd_id"] != null)
                        {
                            sTransId = Request.Headers["cmd_id"];
                        }

                    }
                    catch (Exception ex)
                    {
                        WriteLogFile("Error occured in  sTransId- " + ex.Message);
                        sTransId = "";
                    }

                    sDevId = Request.Headers["dev_id"];
                    dev_model = Request.Headers["dev_model"];




                    // Same check with limit 18 for the serial number; the serial later becomes a
                    // file-name prefix and a lookup key, so a rejected value never reaches those
                    // paths.
                    if (!CommonFunction.IsValidEngDigitString(sDevId, 18))
                    {
                        WriteLogFile("Error-->IsValidEngDigitString2");
                        Response.Close();
                        return;
                    }


                    // Returns -1 when the declared Content-Length cannot be read in full; a
                    // missing or zero length gives 0 and an empty array, which the handlers treat
                    // as an empty body.
                    lenContent = this.GetRequestStreamBytes(out btContent);
                    if (lenContent < 0)
                    {
                        WriteLogFile("lenContent is less than 0  ");
                        Response.Close();
                        return;
                    }

                    // FindLast matches serial numbers case-insensitively, so when the list holds
                    // several entries for one serial, the most recently added one is used.
                    objBiometricDevice = DataAccessLayer.objDevicesList.FindLast(objBiometric => objBiometric.SerialNumber.ToLower().Equals(sDevId.ToLower()));

                    // A cached entry counts only if it carries a company name; otherwise the
                    // database is consulted again, which may add another entry for the same
                    // serial.
                    if (objBiometricDevice != null && !string.IsNullOrWhiteSpace(objBiometricDevice.CompanyName))
                    {
                        CompanyName = objBiometricDevice.CompanyName.ToLower();
                        TimeZone = objBiometricDevice.TimeZone;
                        DestinationFilePath = DataAccessLayer.DefaultDomainPath + CompanyName;
                        BiometricInfo = objBiometricDevice.BiometricInfo;
                        // Written into the shared object, so the last URL a device used stays
                        // visible to other code holding this list.
                        objBiometricDevice.ServerAddressUrl = fullUrl;
                    }
                    else
                    {

                        // Fills CompanyName, TimeZone, DestinationFilePath and objBiometricDevice
                        // on success; returning false means the device is unknown, and the request
                        // ends here without routing.
                        bool IsCompanyFound = FetchCompanyDetails(sDevId, Request.Url.ToString());
                        if (!IsCompanyFound)
                        {
                            // FetchCompanyDetails may already have answered ERROR_NO_CMD; when the
                            // URL yielded no usable domain, nothing is written and the request
                            // ends with an empty response.
                            return;
                        }
                    }



                    // Routing is by exact, case-sensitive comparison with the request-code
                    // constants; anything else gets ERROR_INVLAID_REQUEST_CODE.
                    if (sRequest == AIData.REQ_CODE_RECV_CMD)
                    {
                        //SmartOfficePayroll的查询设备指令的请求
                        //不需要验签
                        OnReceiveCmd(sDevId, dev_model, sTransId, btContent);

                    }
                    else if (sRequest == AIData.REQ_CODE_SEND_CMD_RESULT)
                    {
                        // OnSendCmdResult catches its own errors, so this catch only sees failures
                        // from its logging or response code.
                        try
                        {
                            OnSendCmdResult(sDevId, sTransId, btContent);
                        }
                        catch (Exception exception)
                        {
                            WriteLogFile(exception.Message);
                            WriteLogFile(exception.StackTrace);
                        }

                    }
                    else if (sRequest == AIData.REQ_CODE_REALTIME_GLOG)
                    {
                        //各种日志，目前接收的有考勤的日志,开门的日志
                        OnRealtimeGLog(sDevId, btContent);
                    }
                    else if (sRequest == AIData.REQ_CODE_REALTIME_ENROLL)
                    {
                        // Enrolment pushes are acknowledged with OK only when storing succeeds;
                        // OnRealtimeEnrollData closes the connection otherwise.
                        OnRealtimeEnrollData(sDevId, btContent);
                    }
                    else
                    {
                        //其他都是无效请求，应答容错
                        SendResponseToClient("ERROR_INVLAID_REQUEST_CODE", sTransId, "", "");
                    }

                    return; //设备相关的代码都位于这个分支内
                }
                catch (Exception x)
                {
                    // Any exception thrown from a handler (for example a missing JSON key in a
                    // realtime log) ends up here; only the message is logged and the device
                    // receives no response_code header.
                    WriteLogFile(x.Message);
                }
            }
        }

        /// <summary>
        /// Resolves an unknown device from the request URL and the RealTimeComm table; returns true
        /// only when a row exists for the serial number.
        /// </summary>
        private bool FetchCompanyDetails(string SerialNumber, string url)
        {

            // Derives a company name from the URL: two fixed host prefixes, then "http:" and
            // "iclock", are removed, and the text before the first '/' is kept. A URL made of one
            // of those prefixes followed by acme/AIData.aspx yields "acme"; any other http URL
            // keeps its leading "//", so the first segment is empty and the method returns false.
            string domain = url
                                .Replace("http://www.attendance-host.example/", "")
                                .Replace("http://attendance-host.example/", "")
                                .Replace("http:", "")
                                .Replace("iclock", "")
                                .Split('/')[0].Trim();

            // Rejects empty results and segments that are the bare words smart or iclock, or that
            // still contain ".aspx" or "http", so only a plausible company segment leads to a
            // lookup.
            if (!string.IsNullOrWhiteSpace(domain) && !domain.Contains("/") && !domain.ToLower().Equals("smart") && !domain.ToLower().Equals("iclock") && !domain.ToLower().Contains(".aspx") && !domain.ToLower().Contains("http"))
            {

                WriteLogFile_DomainCheck("new domain check-->" + domain);
                DataTable dt = new DataTable();
                // The serial number goes through SqlText, so a quote inside it is doubled rather
                // than ending the literal.
                string strSql = "SELECT * FROM RealTimeComm WHERE SerialNumber='" + SqlText(SerialNumber) + "'";
                DataAccessLayer objDataAccessLayer = new DataAccessLayer();
                objDataAccessLayer.SmartOfficePayroll_FillDataTable(strSql, dt, "");
                // Cleared first so that log lines written during a failed lookup show no stale
                // company.
                CompanyName = string.Empty;
                if (dt.Rows.Count > 0)
                {
                    objBiometricDevice = new BiometricDevice();
                    objBiometricDevice.SerialNumber = SerialNumber;
                    // Lowercased to match the cached branch in Page_Load, which keeps folder names
                    // consistent whichever way the device was resolved.
                    CompanyName = objBiometricDevice.CompanyName = dt.Rows[0]["CompanyName"].ToString().ToLower();
                    TimeZone = objBiometricDevice.TimeZone = dt.Rows[0]["TimeZone"].ToString();
                    // A NULL direction defaults to "Alternate In\Out Device", which
                    // SaveCmdResultLogData turns into a single-space direction field.
                    objBiometricDevice.DeviceDirection = dt.Rows[0]["DeviceDirection"] == DBNull.Value ? "Alternate In\\Out Device" : dt.Rows[0]["DeviceDirection"].ToString();
                    DestinationFilePath = DataAccessLayer.DefaultDomainPath + CompanyName;
                    // Caching the new entry makes later requests from this serial take the cached
                    // branch in Page_Load.
                    DataAccessLayer.objDevicesList.Add(objBiometricDevice);
                    return true;
                }
                else if (!string.IsNullOrWhiteSpace(domain))
                {
                    // Registers the unknown serial with the cloud listener, using the URL-derived
                    // domain as company, time zone 330, IsFaceDevice=0 and the alternate
                    // direction; the values are concatenated into the query string as they are.
                    string AddBiometricpath = DataAccessLayer.CloudBiometricListnerAPI +
                        "/AddRealTimeCommBiometric?SerialNumber=" + SerialNumber +
                        "&OldSerialNumber=" + "&CompanyName=" + domain +
                        "&TimeZone=330" + "&IsFaceDevice=0" + "&DeviceDirection=Alternate In\\Out Device";

                    System.Net.WebClient client = new System.Net.WebClient();
                    // Synchronous call made while the page lock is held; an exception here
                    // propagates to Page_Load's catch and no response is sent.
                    string AddBiometricstatus = client.DownloadString(AddBiometricpath);

                    WriteLogFile_DomainCheck("No Domain Exists and companyname-" + domain + " full url--" + url);
                    byte[] abytResp = new byte[0];
                    // Answers like an idle poll so the device gets a well-formed reply, and
                    // returns false so Page_Load stops before routing.
                    SendResponseToClient("ERROR_NO_CMD", "", "", "");
                    return false;
                }
            }
            // Reached when the URL gave no usable domain; nothing is written to the response in
            // this case.
            return false;
        }

        /// <summary>
        /// Writes only when DataAccessLayer.IsShowLogs is on; dev_id is re-read from the headers on
        /// every call, so each line carries the device serial even before it is validated.
        /// </summary>
        private void WriteLogFile(string strMessage)
        {
            string sDevId = Request.Headers["dev_id"];

            if (DataAccessLayer.IsShowLogs)
            {
                log.Info("{ " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + " } - Biometric - " + sDevId + " | Domain -" + CompanyName + " | " + strMessage);
            }
        }

        /// <summary>
        /// Same line format as WriteLogFile but written unconditionally, so domain-resolution
        /// events appear even with general logging off.
        /// </summary>
        private void WriteLogFile_DomainCheck(string strMessage)
        {
            string sDevId = Request.Headers["dev_id"];
            log.Info("{ " + DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss") + " } - Biometric - " + sDevId + " | Domain -" + CompanyName + " | " + strMessage);
        }

        /// <summary>
        /// Handles one realtime punch: the JSON body becomes a single comma-separated line written
        /// to its own file under DeviceLogs, then an empty OK is returned.
        /// </summary>
        protected void OnRealtimeGLog(string sDevId, byte[] abytRequest)
        {
            //实时表记录LOG
            //{"userId":"670","ioMode":"2307","time":"20161008182632","verifyMode":"Face"}

            byte[] abytReq;
            byte[] abytResp = new byte[0];
            abytReq = abytRequest;

            var strDirection = "in";
            string ioMode = "";
            string strRequest = Encoding.UTF8.GetString(abytReq);

            JObject jsonData = JObject.Parse(strRequest);

            // userId and time are required; a missing key makes ToString throw on null,
            // Page_Load's catch logs it and the device gets no OK.
            string strStaffBiometricCode = jsonData["userId"].ToString();
            // A missing verifyMode counts as Face and so becomes "3" below.
            string verifyMode = jsonData["verifyMode"] == null ? "Face" : jsonData["verifyMode"].ToString();
            string ioMode1 = jsonData["ioMode"] == null ? "" : jsonData["ioMode"].ToString();
            string time = jsonData["time"].ToString();
            // Turns the device's 14-digit time text into a normal date-time string; it must be
            // parseable by Convert.ToDateTime, which builds the file name below.
            string sCheckTime = CommonFunction.ConvertFKTimeToNormalTimeString(time);

            // Maps FP, Card, Face and Password to codes 1 to 4; any other text is written
            // unchanged into the verify field.
            if (verifyMode.Equals("FP"))
            {
                verifyMode = "1";
            }
            else if (verifyMode.Equals("Card"))
            {
                verifyMode = "2";
            }
            else if (verifyMode.Equals("Face"))
            {
                verifyMode = "3";
            }
            else if (verifyMode.Equals("Password"))
            {
                verifyMode = "4";
            }


            // A blank user id writes no file, but the punch is still acknowledged with OK below,
            // so the device will not resend it.
            if (!string.IsNullOrWhiteSpace(strStaffBiometricCode))
            {

                // The line has eleven comma fields: serial, server receive time, user id, punch
                // time, the fixed direction "in", an empty io-mode field, 0, 0, the verify code,
                // 0, 0.
                StringBuilder listInsert = new StringBuilder();
                string str = "";

                //NewBiometricDevice,2018-08-20 15:03:19,1,2018-08-20 15:03:16,in,,,0,0,1,0,0

                listInsert.AppendLine(sDevId + "," + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "," + strStaffBiometricCode + "," +
                    sCheckTime + "," + strDirection + ","+ioMode+",0,0," + verifyMode + ",0,0");

                // The file name is serial + "_9999_" + punch time with dashes in the time part,
                // for example 2016-10-08 18-26-32; two punches from one device in the same second
                // share a name, and WriteAllText keeps only the later one.
                str = sDevId + "_9999_" + Convert.ToDateTime(sCheckTime).ToString("yyyy-MM-dd HH-mm-ss");

                if (!Directory.Exists(DestinationFilePath + @"\DeviceLogs"))
                {
                    Directory.CreateDirectory(DestinationFilePath + @"\DeviceLogs");
                }
                File.WriteAllText(DestinationFilePath + @"\DeviceLogs\" + str, listInsert.ToString());
            }

            // The acknowledgement carries response_code OK, an octet-stream type and
            // Content-Length 0 with no body.
            Response.AddHeader("response_code", "OK");
            Response.ContentType = "application/octet-stream";
            Response.AddHeader("Content-Length", Convert.ToString(0));
            Response.Flush();
        }


        /// <summary>
        /// Stores one pushed enrolment; the acknowledgement is sent only after the file is written,
        /// and any exception closes the connection instead, so no OK is returned.
        /// </summary>
        protected void OnRealtimeEnrollData(string asDevId, byte[] abytRequest)
        {
            //实时表记录LOG

            try
            {
                // Writes the user line plus fingerprint, face and photo lines to a new EmployeeBio
                // file.
                AddStaffBioData(asDevId, abytRequest);

                Response.AddHeader("response_code", "OK");
                Response.ContentType = "application/octet-stream";
                Response.AddHeader("Content-Length", Convert.ToString(0));
                Response.Flush();
            }
            catch (Exception ex)
            {
                Response.Close();
                return;
            }
        }

        /// <summary>
        /// Converts one user JSON object (userId, name, privilege and optional validity, time
        /// groups, fps, face, photo) into a tab-separated text block and writes it as a new file
        /// under EmployeeBio. Called for realtime enrolments and for each user returned by
        /// GET_USER_INFO.
        /// </summary>
        private void AddStaffBioData(string asDevId, byte[] abytRequest)
        {
            {
                byte[] abytReq;
                byte[] abytResp = new byte[0];
                abytReq = abytRequest;

                string strRequest;
                strRequest = Encoding.UTF8.GetString(abytReq);
                // An empty body closes the response and writes no file.
                if (strRequest.Length == 0)
                {
                    Response.Close();
                    return;
                }

                string sUserPIN = "";
                string sPassword = "";

                JObject jsonData = JObject.Parse(strRequest);

                // userId, name and privilege are required; a missing one throws and the caller
                // handles the failure.
                string sStaffBiometricCode = jsonData["userId"].ToString().Trim();
                string sName = jsonData["name"].ToString().Trim();
                string vPrivilege = jsonData["privilege"].ToString().Trim();
                // Only the exact text USER gives privilege 0; every other value, including lower
                // case, becomes 1.
                if (vPrivilege.Equals("USER"))
                {
                    vPrivilege = "0";
                }
                else
                {
                    vPrivilege = "1";
                }

                string sValidFromDate = jsonData["vaildStart"] == null ? "" : jsonData["vaildStart"].ToString().Trim();
                string sValidToDate = jsonData["vaildEnd"] == null ? "" : jsonData["vaildEnd"].ToString().Trim();
                // A time-group array is flattened to a plain list: its JSON text [\r\n 1,\r\n
                // 2\r\n] loses line breaks, spaces and brackets and becomes "1,2".
                string sTZs = jsonData["timeGroups"] == null ? "" : jsonData["timeGroups"].ToString().Trim().Replace("\r\n", "").Replace(" ", "").Replace("[", "").Replace("]", "");
                // fps keeps its JSON array text so it can be deserialized below; face and photo
                // are used as their plain string values.
                string strFPs = jsonData["fps"] == null ? "" : jsonData["fps"].ToString();
                string strFaces = jsonData["face"] == null ? "" : jsonData["face"].ToString();
                string strPhoto = jsonData["photo"] == null ? "" : jsonData["photo"].ToString();

                // Any value containing 1900 is treated as "no limit" and normalized to 1900-01-01
                // before further parsing.
                if (sValidFromDate.Contains("1900"))
                {
                    sValidFromDate = "1900-01-01";
                }
                if (sValidToDate.Contains("1900"))
                {
                    sValidToDate = "1900-01-01";
                }

                // Compact dates of at least eight characters are split 4-2-2 with dashes into
                // year-month-day; this happens only when the start lacks a dash and both values
                // are long enough, so a start with a dash leaves both untouched.
                if (!sValidFromDate.Contains("-") && sValidFromDate.Length >= 8 && sValidToDate.Length >= 8)
                {
                    sValidFromDate = sValidFromDate.Substring(0, 4) + "-" + sValidFromDate.Substring(4, 2) + "-" + sValidFromDate.Substring(6, 2);
                    sValidToDate = sValidToDate.Substring(0, 4) + "-" + sValidToDate.Substring(4, 2) + "-" + sValidToDate.Substring(6, 2);
                }
                // Both dates are reformatted to yyyy-MM-dd; if either fails to parse, both fall
                // back to 1900-01-01 so the pair stays consistent.
                try
                {
                    sValidFromDate = Convert.ToDateTime(sValidFromDate).ToString("yyyy-MM-dd");
                    sValidToDate = Convert.ToDateTime(sValidToDate).ToString("yyyy-MM-dd");
                }
                catch (Exception ex)
                {
                    sValidFromDate = "1900-01-01";
                    sValidToDate = "1900-01-01";
                }

                //>>人员基本信息
                string strUserInfoHeader =
                "USER PIN=$$UserPin$$\t" +
                "Name=$$UserName$$\t" +
                "Passwd=$$Passwd$$\t" +
                "Card=$$Card$$\t" +
                "Grp=$$Grp$$\t" +
                "TZ=$$TZ$$\t" +
                "Pri=$$Pri$$\t" +
                "ValidFromDate=$$ValidFromDate$$\t" +
                "ValidToDate=$$ValidToDate$$\t" +
                "UserTZs=$$UserTZs$$";

                // Fills the user template: Passwd and Card are always empty, Grp is 1, TZ is a
                // fixed mask, and the validity dates and time groups come from the JSON.
                string strUserInfo = "";

                strUserInfo = strUserInfoHeader.Replace("$$UserPin$$", sStaffBiometricCode).Replace("$$UserName$$", sName).Replace("$$Passwd$$", sUserPIN).Replace("$$Card$$", sPassword)
                    .Replace("$$Grp$$", "1").Replace("$$TZ$$", "0001000100000000").Replace("$$Pri$$", vPrivilege).Replace("$$ValidFromDate$$", sValidFromDate).Replace("$$ValidToDate$$", sValidToDate).Replace("$$UserTZs$$", sTZs);

                //>> 指纹

                if (!Directory.Exists(DestinationFilePath + @"\EmployeeBio"))
                {
                    // The folder is created on demand so the first enrolment for a company can be
                    // stored.
                    Directory.CreateDirectory(DestinationFilePath + @"\EmployeeBio");
                }

                // The user line comes first; each template line is appended after it with a line
                // break.
                StringBuilder listInsert = new StringBuilder();
                listInsert.AppendLine(strUserInfo);

                // Every template line, including face and photo, uses this layout with fixed
                // Size=1280 and Valid=1; only PIN, FID and TMP vary.
                string strFPheaderUnit =
                  "FP PIN=$$FPPIN$$\t" +
                  "FID=$$FID$$\t" +
                  "Size=1280\t" +
                  "Valid=1\t" +
                  "TMP=$$TMP$$";

                // fps must be a JSON array of strings; each entry gets FID equal to its position,
                // so three templates get FID 0, 1 and 2.
                if (!string.IsNullOrWhiteSpace(strFPs))
                {
                    string[] FPunits = JsonConvert.DeserializeObject<string[]>(strFPs);
                    int count = 0;
                    foreach (var strFPTemplate in FPunits)
                    {
                        listInsert.AppendLine(strFPheaderUnit.Replace("$$FPPIN$$", sStaffBiometricCode).Replace("$$FID$$", count.ToString()).Replace("$$TMP$$", strFPTemplate));
                        count++;
                    }
                }

                if (!string.IsNullOrWhiteSpace(strFaces))
                {
                    // Face data is stored as a template line with FID 12, and the photo below with
                    // FID 15, so readers tell them apart from finger entries by FID.
                    listInsert.AppendLine(strFPheaderUnit.Replace("$$FPPIN$$", sStaffBiometricCode).Replace("$$FID$$", "12").Replace("$$TMP$$", strFaces));
                }

                if (!string.IsNullOrWhiteSpace(strPhoto))
                {
                    listInsert.AppendLine(strFPheaderUnit.Replace("$$FPPIN$$", sStaffBiometricCode).Replace("$$FID$$", "15").Replace("$$TMP$$", strPhoto));
                }

                string str = "";
                // The name is 9999_ + serial + time to seven fractional digits + user id; with the
                // page lock held, two writes for the same user rarely share a name.
                str = "9999_" + asDevId + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfffffff") + "_" + sStaffBiometricCode;

                // WriteAllText creates or overwrites the file; the whole block is written at once.
                File.WriteAllText(DestinationFilePath + @"\EmployeeBio\" + str, listInsert.ToString());

            }

        }

        /// <summary>
        /// Encodes bytes as decimal text, each followed by '$'; AppendLine adds line breaks that
        /// the final Replace removes, so {65, 0} gives "65$0$".
        /// </summary>
        private string ConvertBytesToString(byte[] mbytCurEnrollData)
        {
            StringBuilder listInsert = new StringBuilder();

            foreach (byte val in mbytCurEnrollData)
            {
                listInsert.AppendLine(val.ToString() + "$");
            }
            return listInsert.ToString().Replace("\r\n", "");
        }

        /// <summary>
        /// Reverses that encoding: "65$0$" splits into "65", "0" and an empty piece, so the array
        /// has 2 slots and blanks are skipped. The input must end with '$'; otherwise the array is
        /// one slot short and the last write throws.
        /// </summary>
        private byte[] ConvertStringToBytes(string val)
        {
            var SingleElements = val.Split('$');
            byte[] EnrollData = new byte[SingleElements.Length - 1];
            int count = 0;
            foreach (string singleElement in SingleElements)
            {
                if (!string.IsNullOrWhiteSpace(singleElement))
                {
                    EnrollData[count] = (byte)Convert.ToInt16(singleElement);
                    count++;
                }
            }
            return EnrollData;
        }

        /// <summary>
        /// 读取请求体，读取长度不符时返回-1
        /// </summary>
        protected int GetRequestStreamBytes(out byte[] abytReceived)
        {
            // The caller always gets a non-null array, empty unless a full body is read.
            abytReceived = new byte[0];
            // A missing header converts to 0 and returns 0; a non-numeric header throws, which
            // Page_Load's catch logs.
            int lenContent = Convert.ToInt32(Request.Headers["Content-Length"]);
            if (lenContent < 1) return 0;

            Stream stream = Request.InputStream;
            // A declared length larger than the available stream is rejected as -1 before any
            // buffer is allocated.
            if (lenContent > stream.Length) return -1;
            byte[] dataContent = new byte[lenContent];
            // A single Read must return the whole body; a short read is reported as -1 rather than
            // retried.
            int bytesRecv = stream.Read(dataContent, 0, lenContent);
            if (bytesRecv != lenContent) { return -1; };
            abytReceived = dataContent;
            return lenContent;
        }

        /// <summary>
        ///  添加命令参数后发送命令
        /// </summary>
        /// <param name="asResponseCode"></param>
        /// <param name="asTransId"></param>
        /// <param name="asCmdCode"></param>
        /// <param name="JsonStr"></param>
        protected void SendResponseToClient(string asResponseCode, string asTransId, string asCmdCode, string JsonStr)
        {
            // JsonStr must not be null, since its Length is logged; callers pass "" for an empty
            // reply.
            WriteLogFile("SendResponseToClient asResponseCode - " + asResponseCode + " and asTransId=" + asTransId + " and asCmdCode=" + asCmdCode + " and Length of JsonStr=" + JsonStr.Length);

            // response_code, cmd_code and trans_id are always added, even when empty, so the
            // device can match the reply to its request.
            Response.AddHeader("response_code", asResponseCode);
            Response.AddHeader("cmd_code", asCmdCode);  // 在idle应答中，这个字段不要乱添加！
            Response.AddHeader("trans_id", asTransId);  // 添加这个字段，便于排除交易Id的配对问题
            Response.ContentType = "application/octet-stream";

            // A blank JsonStr sends headers only; otherwise Content-Length is the string's
            // character count and the text is written as the body.
            if (!string.IsNullOrWhiteSpace(JsonStr))
            {
                Response.AddHeader("Content-Length", Convert.ToString(JsonStr.Length));
                Response.Write(JsonStr);
            }
            Response.Flush();
        }

        /// <summary>
        /// Splits a buffer laid out as [int32 string length][string][int32 binary length][binary],
        /// with lengths read by BitConverter in the platform byte order. For 03 00 00 00 'a' 'b' 00
        /// 02 00 00 00 x y, the string is "ab" (trailing zero dropped) and the binary part is [x,
        /// y].
        /// </summary>
        public void GetStringAnd1stBinaryFromBSCommBuffer(byte[] abytBSComm, out string asString, out byte[] abytBinary)
        {
            asString = string.Empty;
            abytBinary = new byte[0];
            // Too short to hold even the first length, so both outputs stay empty.
            if (abytBSComm.Length < 4) return;
            try
            {
                int pos = 0;
                int lenOfStr = BitConverter.ToInt32(abytBSComm, pos);
                // A string length beyond the buffer leaves both outputs empty.
                if (lenOfStr > (abytBSComm.Length - 4)) return;
                if (lenOfStr == 0)
                {
                    asString = "";
                }
                else
                {
                    // A trailing zero byte ends a C-style string and is dropped from the decoded
                    // text.
                    if (abytBSComm[4 + lenOfStr - 1] == 0)//<把string数据最后的空字符(C语言的string结束符)去掉>
                        asString = Encoding.UTF8.GetString(abytBSComm, 4, lenOfStr - 1);
                    else
                        asString = Encoding.UTF8.GetString(abytBSComm, 4, lenOfStr);
                }

                pos = 4 + lenOfStr;
                // Fewer than four bytes after the string make ToInt32 throw; the empty catch then
                // returns the parsed string with an empty binary part.
                int lenOfBinary = BitConverter.ToInt32(abytBSComm, pos);
                if (lenOfBinary < 1) return;
                // A binary length beyond the remaining bytes leaves abytBinary empty, while
                // asString keeps its value.
                if (lenOfBinary > (abytBSComm.Length - pos - 4)) return;
                abytBinary = new byte[lenOfBinary];
                System.Buffer.BlockCopy(abytBSComm, pos + 4, abytBinary, 0, lenOfBinary);
            }

            catch
            {

            }
        }

        /// <summary>
        /// 保存日志
        /// </summary>
        /// <param name="asTransId"></param>
        /// <param name="asDevId"></param>
        /// <param name="abytCmdResult"></param>
        public bool SaveCmdResultLogData(string asTransId, string asDevId, byte[] abytCmdResult)
        {
            // Stores a GET_LOG_DATA result: the JSON needs integer allLogCount, logCount and
            // packageId plus a logs array, and every entry becomes one line in a single DeviceLogs
            // file.
            string sRequest = Encoding.UTF8.GetString(abytCmdResult);

            JObject jsonData = JObject.Parse(sRequest);

            int allLogCount = Convert.ToInt32(jsonData["allLogCount"].ToString());
            int logCount = Convert.ToInt32(jsonData["logCount"].ToString());
            int packageId = Convert.ToInt32(jsonData["packageId"].ToString());

            string time = "";

            StringBuilder listInsert = new StringBuilder();

            JArray objList = JArray.Parse(jsonData["logs"].ToString());

            // Each log object must have userId, ioMode, time and verifyMode; a missing one throws
            // and SetCmdResult_DiecrltToDB reports ERROR_DB_ACCESS.
            foreach (var obj in objList.Children<JObject>())
            {
                string userId = obj["userId"].ToString();
                string ioMode = obj["ioMode"].ToString();
                // time is kept outside the loop because the file name below uses the last entry's
                // time.
                time = CommonFunction.ConvertFKTimeToNormalTimeString(obj["time"].ToString());  // "time":"20161025092046"
                string verifyMode = obj["verifyMode"].ToString();                               // "verifyMode":"Face" 还有normal "verifyMode":"Normal"

                string strDirection = "";
                string DeviceDirection = "";

                //<Software Authentication instead of hardware direction, 2015-07-21>

                if (ioMode.Equals("1") || ioMode.Equals("3") || ioMode.Equals("5")
                || ioMode.Equals("2305") || ioMode.Equals("2307") || ioMode.Equals("2309"))
                {
                    strDirection = "in";
                }
                else if (ioMode.Equals("0") || ioMode.Equals("2") || ioMode.Equals("4") || ioMode.Equals("6")
                || ioMode.Equals("2306") || ioMode.Equals("2308") || ioMode.Equals("2310"))
                {
                    strDirection = "out";
                }

                // The device's configured direction can override the punch direction: In Device
                // forces in, Out Device forces out, System Direction keeps the io-mode result, and
                // Alternate gives a single space. Any other setting keeps the io-mode result.
                DeviceDirection = strDirection;

                if (objBiometricDevice.DeviceDirection == "In Device")
                {
                    DeviceDirection = "in";
                }
                else if (objBiometricDevice.DeviceDirection == "Out Device")
                {
                    DeviceDirection = "out";
                }
                else if (objBiometricDevice.DeviceDirection == "System Direction(In\\Out Device)")
                {
                    DeviceDirection = strDirection;
                }
                else if (objBiometricDevice.DeviceDirection.Equals("Alternate In\\Out Device"))
                {
                    DeviceDirection = " ";
                }

                //>2015-07-21

                var resultsetFileFormat = "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10}";
                // Same eleven-field layout as realtime punches, but field five is the io-mode
                // direction, field six the device direction, and verifyMode is written as the
                // device's text rather than a numeric code.
                listInsert.AppendLine(string.Format(resultsetFileFormat,
                    asDevId,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    userId,
                    time,
                    strDirection,
                    DeviceDirection,
                    "0",
                    "0",
                    verifyMode,
                    "0",
                    "0"));
            }

            string str = "";
            // With an empty logs array, time stays empty and Convert.ToDateTime throws, so no file
            // is written and the command row is not updated.
            str = asDevId + "_9999_" + Convert.ToDateTime(time).ToString("yyyy-MM-dd HH-mm-ss");

            if (!Directory.Exists(DestinationFilePath + @"\DeviceLogs"))
            {
                Directory.CreateDirectory(DestinationFilePath + @"\DeviceLogs");
            }
            File.WriteAllText(DestinationFilePath + @"\DeviceLogs\" + str, listInsert.ToString());

            // Failures surface only as exceptions; when the method completes it returns true.
            return true; ;
        }

        /// <summary>
        /// Queues a GET_USER_INFO command for comma-separated staff codes: a Pending DeviceCommands
        /// row is inserted, its id is read back, and a command file that ReceiveCmd picks up on the
        /// device's next poll is written. A blank code list queues nothing.
        /// </summary>
        private void AddDeviceCommandToGetUserInfo(string StaffBiometricCodes, string SerialNumber)
        {
            WriteLogFile("Started AddDeviceCommandToGetUserInfo--> for StaffBiometricCode" + StaffBiometricCodes);
            if (!string.IsNullOrWhiteSpace(StaffBiometricCodes))
            {

                var usersIDs = StaffBiometricCodes.Split(',');

                byte[] abytRespData = new byte[0];

                JObject json = new JObject();
                // "5,7" becomes {"usersId":["5","7"]}, serialized without indentation before being
                // turned into byte text.
                json.Add("usersId", JToken.FromObject(usersIDs));
                var jsonStr = json.ToString(Newtonsoft.Json.Formatting.None);

                byte[] abytData = System.Text.Encoding.UTF8.GetBytes(jsonStr);

                // The encoded text is stored both in CmdParmStr and in the command file.
                var txtABytData = CommonFunction.ConvertBytesToString(abytData);

                string Title = "Get User Info ";
                string DeviceCommand = "GET_USER_INFO";
                string H_DeviceCommand = "GET_USER_INFO";
                string Status = "Pending";
                string CreationDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                string ExecutionDate = "1900-01-01";

                DataAccessLayer objDataAccessLayer = new DataAccessLayer();
                string strSql = "Insert into DeviceCommands(Title,DeviceCommand,HDeviceCommand,SerialNumber,Status,CreationDate,ExecutionDate,CmdParmStr) values('" + Title + "','" + DeviceCommand +
                    "','" + H_DeviceCommand + "','" + SqlText(SerialNumber) + "','" + Status + "','" + CreationDate + "','" + ExecutionDate + "','" + txtABytData + "')";
                objDataAccessLayer.SmartOfficePayroll_ExecuteNonQuery_Cloud(strSql, CompanyName);

                // The new row's id is found as the newest Pending row for this serial with this
                // title; the file must carry that id so the device's later result can be tied back
                // to the row.
                strSql = "Select top 1 DeviceCommandId from DeviceCommands where Status='Pending' and SerialNumber='" + SqlText(SerialNumber) + "' and Title='" + Title + "' order by CreationDate desc";
                int deviceCommandId = objDataAccessLayer.SmartOfficePayroll_ExecuteScalarInt_Cloud(strSql, CompanyName);

                string sCommandCode = "GET_USER_INFO";
                string strFilename = SerialNumber + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
                // The four "$$"-separated parts (id, command code, device command code, payload)
                // are the layout ReceiveCmd splits on.
                string fileContent = deviceCommandId + "$$" + sCommandCode + "$$" + sCommandCode + "$$" + txtABytData;

                // The command folder is created here too, since a follow-up command may be queued
                // before the device's first poll.
                if (!Directory.Exists(DestinationFilePath + @"\BiometricCommands"))
                {
                    Directory.CreateDirectory(DestinationFilePath + @"\BiometricCommands");
                }
                var fullFileNameWithPath = DestinationFilePath + @"\BiometricCommands\" + strFilename;

                WriteLogFile("Created the file --> for fullFileNameWithPath" + fullFileNameWithPath);

                // The file name starts with the serial, which is the prefix ReceiveCmd searches
                // for.
                File.WriteAllText(fullFileNameWithPath, fileContent);
            }
        }

        /// <summary>
        ///  保存用户ID列表
        /// </summary>
        /// <param name="asTransId"></param>
        /// <param name="asDevId"></param>
        /// <param name="abytCmdResult"></param>
        /// <param name="CommandCode"></param>
        public bool SaveUserIdList(string asTransId, string asDevId, byte[] abytCmdResult, string CommandCode)
        {
            // Handles a user-id list returned for GET_USER_ID_LIST or ViewUsersInDevice: the list
            // is collected into a table, then either detail fetching is queued or the list is bulk
            // inserted.
            string sRequest = Encoding.UTF8.GetString(abytCmdResult);

            DataTable objDataTable = new DataTable();

            // The column names must match the ones InsertLiveUsersInfo reads from its source rows.
            objDataTable.Columns.Add("idd", typeof(string));
            objDataTable.Columns.Add("name", typeof(string));
            objDataTable.Columns.Add("passd", typeof(string));
            objDataTable.Columns.Add("deptid", typeof(string));
            objDataTable.Columns.Add("group_id", typeof(string));
            objDataTable.Columns.Add("cardid", typeof(string));
            objDataTable.Columns.Add("is_admin", typeof(string));
            objDataTable.Columns.Add("fingersign", typeof(string));
            objDataTable.Columns.Add("IsFace", typeof(string));

            WriteLogFile("{ Save User List 1}Biometric - " + asDevId + " BiometricInfo-" + BiometricInfo);

            JObject jsonData = JObject.Parse(sRequest);

            // usersCount and packageId must be present as integers, or the parse throws.
            int usersCount = Convert.ToInt32(jsonData["usersCount"].ToString());
            int packageId = Convert.ToInt32(jsonData["packageId"].ToString());  // 对应web服务上传的页数

            // A zero count skips both follow-ups, leaving only the status update in the caller.
            if (usersCount > 0)
            {

                // usersId is expected to be an array of objects with userId and an optional name;
                // other fields are filled with fixed defaults.
                JArray objList = JArray.Parse(jsonData["usersId"].ToString());

                string StaffBiometricCode = "";

                foreach (var obj in objList.Children<JObject>())
                {
                    string userId = obj["userId"].ToString();
                    string name = obj["name"] == null ? "" : obj["name"].ToString();
                    string passd = "";
                    string deptid = "0";
                    string group_id = "0";
                    string cardid = "";
                    string is_admin = "0";
                    string fingersign = "";
                    string IsFace = "";

                    // Ids are joined with a trailing comma, which is removed below, so users 5 and
                    // 7 give "5,7".
                    StaffBiometricCode += userId + ",";

                    objDataTable.Rows.Add(userId, name, passd, deptid, group_id, cardid, is_admin, fingersign, IsFace);

                }

                // For a plain id-list command, a GET_USER_INFO command is queued so the device
                // sends full details and templates next.
                if (!CommandCode.Equals("ViewUsersInDevice"))
                {

                    if (StaffBiometricCode.EndsWith(","))
                    {
                        StaffBiometricCode = StaffBiometricCode.Remove(StaffBiometricCode.LastIndexOf(","));
                    }

                    AddDeviceCommandToGetUserInfo(StaffBiometricCode, asDevId);
                }


                //>>Insert into database


                if (CommandCode.Equals("ViewUsersInDevice"))
                {
                    // ViewUsersInDevice stores the list directly in the cloud database and queues
                    // nothing.
                    InsertLiveUsersInfo(objDataTable, asDevId);
                }

            }

            return true; ;
        }

        /// <summary>
        /// Copies the user-list rows into a table that also has DeviceId and SerialNumber, then
        /// bulk inserts it into the company's cloud database.
        /// </summary>
        private void InsertLiveUsersInfo(DataTable objDataTableSource, string SerialNumber)
        {
            string sFPTemplate = "";
            string sPassword = "";
            string sName = "";
            string sStaffBiometricCode = "";
            string deptId = "";
            string group_id = "";
            string cardid = "";
            string is_admin = "0";
            string DeviceId = "64";
            string strValidFromTime = "";
            string strValidToTime = "";

            string IsFace = "No";

            StringBuilder listInsert = new StringBuilder();

            DataTable objDataTableDestination = new DataTable();

            objDataTableDestination.Columns.Add("idd", typeof(string));
            objDataTableDestination.Columns.Add("name", typeof(string));
            objDataTableDestination.Columns.Add("passd", typeof(string));
            objDataTableDestination.Columns.Add("deptid", typeof(string));
            objDataTableDestination.Columns.Add("group_id", typeof(string));
            objDataTableDestination.Columns.Add("cardid", typeof(string));
            objDataTableDestination.Columns.Add("is_admin", typeof(string));
            objDataTableDestination.Columns.Add("fingersign", typeof(string));
            objDataTableDestination.Columns.Add("IsFace", typeof(string));

            // DeviceId is an int column and every row gets 0.
            objDataTableDestination.Columns.Add("DeviceId", typeof(int));
            objDataTableDestination.Columns.Add("SerialNumber", typeof(string));

            // Maps each source column to a destination column of the same name for the bulk
            // insert.
            Hashtable hashtable = new Hashtable();

            hashtable.Add("idd", "idd");
            hashtable.Add("name", "name");
            hashtable.Add("passd", "passd");
            hashtable.Add("deptid", "deptid");
            hashtable.Add("group_id", "group_id");
            hashtable.Add("cardid", "cardid");
            hashtable.Add("is_admin", "is_admin");
            hashtable.Add("fingersign", "fingersign");
            hashtable.Add("IsFace", "IsFace");
            hashtable.Add("DeviceId", "DeviceId");
            hashtable.Add("SerialNumber", "SerialNumber");


            foreach (DataRow drSource in objDataTableSource.Rows)
            {
                sStaffBiometricCode = drSource["idd"].ToString();

                sName = drSource["name"].ToString();
                sPassword = drSource["passd"].ToString();
                cardid = drSource["cardid"].ToString();
                deptId = drSource["deptid"].ToString();
                group_id = drSource["group_id"].ToString();
                is_admin = drSource["is_admin"].ToString();
                sFPTemplate = drSource["fingersign"].ToString();
                IsFace = drSource["IsFace"].ToString();



                //<Check privelege>
                if (is_admin == "0")
                {
                    // is_admin "0" becomes USER and anything else MANAGER; rows from
                    // SaveUserIdList always carry "0".
                    is_admin = "USER";
                }
                else
                {
                    is_admin = "MANAGER";
                }


                //INSERT DATATABLE                    
                objDataTableDestination.Rows.Add(sStaffBiometricCode, sName, sPassword, deptId, group_id, cardid, is_admin, sFPTemplate, IsFace, 0, SerialNumber);
            }

            DataAccessLayer objDataAccessLayer = new DataAccessLayer();
            // The whole table goes in one bulk call against the company's cloud database.
            objDataAccessLayer.SmartOfficePayroll_BulkInsert_Cloud(hashtable, objDataTableDestination, CompanyName);
        }

        /// <summary>
        ///  设备请求下载命令
        /// </summary>
        /// <param name="asDevId"></param>
        /// <param name="dev_model"></param>
        /// <param name="asTransId"></param>
        /// <param name="abytReuest"></param>
        protected void OnReceiveCmd(string asDevId, string dev_model, string asTransId, byte[] abytReuest)
        {
            // Handles a device poll: its last-seen record is updated, then the next queued command
            // or ERROR_NO_CMD is returned.
            string sRequest;
            string asCmdTransId = asTransId;
            byte[] abytReq = abytReuest;

            try
            {
                sRequest = Encoding.UTF8.GetString(abytReq);
                // An empty poll body closes the connection without writing the record or offering
                // a command.
                if (sRequest.Length == 0)
                {
                    Response.Close();
                    return;
                }

                if (!Directory.Exists(DestinationFilePath + @"\BiometricInfo"))
                {
                    Directory.CreateDirectory(DestinationFilePath + @"\BiometricInfo");
                }
                // The record is five tabs, the server time, a fixed tag and the device model; it
                // is overwritten on every poll, so it always shows the latest contact.
                var content = "\t\t\t\t\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\tSmart2\t" + dev_model;
                File.WriteAllText(DestinationFilePath + @"\BiometricInfo\" + asDevId, content);

                //响应给设备的数据
                byte[] abytResp = new byte[0];

                // Writes the response itself, including the no-command case.
                ReceiveCmd(asDevId, sRequest);

            }
            catch (Exception ex)
            {
                WriteLogFile("Error occured in OnReceiveCmd - " + ex.Message);
                Response.Close();
                return;
            }

        }

        /// <summary>
        /// Serves the first queued command file for the device, marks its row Running and sends it;
        /// with no file the reply is ERROR_NO_CMD.
        /// </summary>
        public void ReceiveCmd(string asDevId, string sRequest)
        {
            try
            {
                //响应给设备的数据
                string response_code = "ERROR";
                string cmd_code = "";
                string cmd_id = "";
                byte[] abytResp = new byte[0];



                //<<START

                if (!Directory.Exists(DestinationFilePath + @"\BiometricCommands"))
                {
                    Directory.CreateDirectory(DestinationFilePath + @"\BiometricCommands");
                }

                //>>1. 查找待发送命令
                var files = Directory.GetFiles(DestinationFilePath + @"\BiometricCommands", asDevId + "*");

                if (files.Length > 0)
                {
                    DataAccessLayer objDataAccessLayer = new DataAccessLayer();

                    string fileName = files[0];
                    var filecontent = File.ReadAllText(fileName);

                    // A file without "$$" is deleted, after which the [1] index below throws; the
                    // catch logs it and no response is sent for this poll.
                    if (!filecontent.Contains("$$"))
                    {
                        File.Delete(fileName);
                    }

                    // Part 0 is the DeviceCommandId, part 1 the command code, part 2 the
                    // device-side command code, and part 3 the byte-text payload.
                    var deviceCommandId = filecontent.Split(new[] { "$$" }, StringSplitOptions.None)[0];
                    var sCommandCode = filecontent.Split(new[] { "$$" }, StringSplitOptions.None)[1];
                    var H_sCommandCode = filecontent.Split(new[] { "$$" }, StringSplitOptions.None)[2];
                    var strReq = filecontent.Split(new[] { "$$" }, StringSplitOptions.None)[3];

                    WriteLogFile("Got Biometric Command  Id - " + deviceCommandId + " and HDeviceCommand=" + sCommandCode);

                    // Both user-list commands go to the device as GET_USER_ID_LIST with an empty
                    // body; the difference is recovered from the DB row when the result comes
                    // back.
                    if (sCommandCode.Equals("GET_USER_ID_LIST") || sCommandCode.Equals("ViewUsersInDevice"))
                    {
                        {
                            cmd_code = "GET_USER_ID_LIST";
                            cmd_id = deviceCommandId; //命令ID
                            response_code = "OK"; //OK | ERROR_NO_CMD

                            abytResp = new byte[0];
                        }
                    }
                    else if (sCommandCode.Equals("SET_TIME"))
                    {
                        {
                            cmd_code = "SET_TIME";
                            cmd_id = deviceCommandId; //命令ID
                            response_code = "OK"; //OK | ERROR_NO_CMD

                            string dev_timezone = "330"; // 时区
                            DateTime tNow = DateTime.Now;// cloudtime
                            // The device clock is set from a fixed 330 value passed to
                            // GetCurrentTimeByTimeZoneValue, not from the device's TimeZone field,
                            // and sent as {"time":"<14-digit time>"}.
                            tNow = CommonFunction.GetCurrentTimeByTimeZoneValue(Convert.ToInt16(dev_timezone));

                            string strData = "{\"time\":\"" + CommonFunction.GetFKTimeString14(tNow) + "\"}";

                            abytResp = Encoding.UTF8.GetBytes(strData);
                        }
                    }

                    else if (sCommandCode.Equals("SET_USER_INFO") || sCommandCode.Equals("Set Bio"))
                    {

                        cmd_code = "SET_USER_INFO";
                        cmd_id = deviceCommandId; //命令ID
                        response_code = "OK"; //OK | ERROR_NO_CMD

                        // The payload must be '$'-terminated byte text; the decoded bytes become
                        // the body.
                        abytResp = ConvertStringToBytes(strReq);
                    }
                    else
                    {
                        {
                            // Any other command is sent under its device-side code, with a body
                            // only when a payload exists.
                            cmd_code = H_sCommandCode;
                            cmd_id = deviceCommandId; //命令ID
                            response_code = "OK"; //OK | ERROR_NO_CMD
                            if (!string.IsNullOrWhiteSpace(strReq))
                            {
                                abytResp = ConvertStringToBytes(strReq);
                            }
                        }
                    }

                    // The file is deleted before the status update and the reply, so if either of
                    // those fails, this command is not offered again from the queue.
                    File.Delete(fileName);

                    // The id comes straight from the file text and is placed into the statement as
                    // it is.
                    string strSql = "Update DeviceCommands  set Status='Running', ExecutionDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where DeviceCommandId=" + deviceCommandId;
                    objDataAccessLayer.SmartOfficePayroll_ExecuteNonQuery_Cloud(strSql, CompanyName);
                    //发送应答
                    SendResponseToClient(response_code, cmd_id, cmd_code, Encoding.UTF8.GetString(abytResp));


                }
                else
                {
                    // An idle reply: empty cmd_id, cmd_code and body.
                    response_code = "ERROR_NO_CMD";
                    cmd_id = "";
                    cmd_code = "";

                    //发送应答
                    SendResponseToClient(response_code, cmd_id, cmd_code, "");
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the device gets whatever headers were written before the
                // failure.
                WriteLogFile("Error at ReciveCmd -  " + ex.Message);
            }
        }

        /// <summary>
        /// 设备上传命令结果
        /// </summary>
        /// <param name="asDevId">设备序列号</param>
        /// <param name="asTransId">命令查询时传入的cmd_id</param>
        /// <param name="abytRequest"></param>
        protected void OnSendCmdResult(string asDevId, string asTransId, byte[] abytRequest)
        {
            // Receives a command's result: the outcome is stored against the DeviceCommands row,
            // then a bodyless reply carrying the computed response code is sent.
            byte[] abytReceivedData;
            byte[] abytResp = new byte[0];
            string asResponseCode;
            string asCmdTransId = asTransId;

            abytReceivedData = abytRequest;

            try //准备处理上传的命令结果
            {
                // A missing cmd_return_code header makes ToString throw on null, so the connection
                // is closed and nothing is stored.
                string asReturnCode = Request.Headers["cmd_return_code"].ToString();

                //保存命令执行结果
                this.SetCmdResult_DiecrltToDB(asCmdTransId, asDevId, asReturnCode, abytReceivedData, out asResponseCode);
                // trans_id echoes the cmd_id the device sent, keeping request and reply paired.
                SendResponseToClient(asResponseCode, asTransId, "", ""); // 发送空响应
            }
            catch (Exception ex) //命令执行异常时
            {
                WriteLogFile("OnSendCmdResult ERROR - " + ex.Message);
                Response.Close();
                return;
            }
        }

        /// <summary>
        /// 保存设备回送的命令结果
        /// </summary>
        /// <param name="asTransId">命令上传时传入的cmd_id, 对应DeviceCommands.DeviceCommandId</param>
        /// <param name="asDevId"></param>
        /// <param name="asReturnCode">命令执行的返回码</param>
        /// <param name="abytCmdResult"></param>
        /// <param name="asResponseCode"></param>
        public void SetCmdResult_DiecrltToDB(string asTransId, string asDevId, string asReturnCode, byte[] abytCmdResult, out string asResponseCode)
        {
            // Looks up which command an id belonged to, stores the result according to that
            // command, and then sets the row to Success or Failure; any exception yields
            // ERROR_DB_ACCESS and leaves the row as it was.
            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer();

                asResponseCode = "ok";

                //>>>1. 获取cmd_id对应的命令
                string CommandCode = "";
                // SqlNumber turns a non-numeric id into NULL, which matches no row, so the lookup
                // comes back empty.
                string sqlText = "select HDeviceCommand from DeviceCommands where DeviceCommandId=" + SqlNumber(asTransId);
                CommandCode = objDataAccessLayer.SmartOfficePayroll_ExecuteScalarString_Cloud(sqlText, CompanyName);

                if (string.IsNullOrWhiteSpace(CommandCode))
                {
                    // An unknown or missing command is treated as GET_USER_INFO, so its body is
                    // parsed as a user-detail result.
                    CommandCode = "GET_USER_INFO";
                }

                WriteLogFile("CommandCode-" + CommandCode + " and asDevId-" + asDevId + " and asTransId-" + asTransId);

                //>>2. 处理回送的命令结果
                if (CommandCode.Equals("GET_LOG_DATA"))
                {
                    if (!this.SaveCmdResultLogData(asTransId, asDevId, abytCmdResult))
                    {
                        asResponseCode = "ERROR_DB_SAVE_LOG";
                    }
                }

                else if (CommandCode.Equals("GET_USER_ID_LIST") || CommandCode.Equals("ViewUsersInDevice"))
                {
                    // The command code is passed on so SaveUserIdList can choose between queuing
                    // detail fetches and bulk inserting.
                    if (!this.SaveUserIdList(asTransId, asDevId, abytCmdResult, CommandCode))
                    {
                        asResponseCode = "ERROR_DB_SAVE_USER_ID_LIST";
                    }
                }
                else if (CommandCode.Equals("GET_USER_INFO"))
                {
                    string sRequest = Encoding.UTF8.GetString(abytCmdResult);
                    WriteLogFile("sRequest - " + sRequest);

                    JObject jsonData = JObject.Parse(sRequest);

                    // usersCount and packageId must be integers; users holds full user objects in
                    // the enrolment format.
                    int usersCount = Convert.ToInt32(jsonData["usersCount"].ToString());
                    int packageId = Convert.ToInt32(jsonData["packageId"].ToString());  // 对应web服务上传的页数

                    if (usersCount > 0)
                    {
                        JArray objList = JArray.Parse(jsonData["users"].ToString());

                        foreach (var obj in objList.Children<JObject>())
                        {
                            // Each user object is re-serialized and stored as a separate
                            // EmployeeBio file, the same way realtime enrolments are.
                            byte[] data = System.Text.Encoding.UTF8.GetBytes(obj.ToString());

                            AddStaffBioData(asDevId, data);
                        }
                    }

                    asResponseCode = "OK";
                }
                else if (CommandCode.Equals("SET_USER_INFO") || CommandCode.Equals("Set Bio"))
                {

                    // After user data is pushed to the device, the staff code is recovered from
                    // the row's title by stripping the fixed title prefixes, so "Upload User 42"
                    // gives "42".
                    sqlText = "select Title from DeviceCommands where DeviceCommandId=" + SqlNumber(asTransId);
                    var Title = objDataAccessLayer.SmartOfficePayroll_ExecuteScalarString_Cloud(sqlText, CompanyName);
                    var StaffBiometricCode = Title.Replace("Set User Pass Time", "").Replace("Upload User ", "").Replace("Set User Expiration", "").Replace("Upload Manager ", "");
                    // Queues a GET_USER_INFO for that code so the server reads back what the
                    // device now stores; a missing title throws and ends in ERROR_DB_ACCESS.
                    AddDeviceCommandToGetUserInfo(StaffBiometricCode.Trim(), asDevId);
                }

                //'Success' 代表指令已执行成功
                //'Failure' 代表指令执行存在错误

                //1.返回码
                string strStatus = "Success";

                // Only the return code "ok", in any letter case, counts as success; every other
                // value, including empty, becomes Failure.
                if (asReturnCode.ToLower().Equals("ok"))
                {
                    strStatus = "Success";//返回码 … 成功
                }
                else
                {
                    strStatus = "Failure";//返回码 … 失败
                }

                //更新Status = Success|Failure 
                sqlText = "Update DeviceCommands  set Status='" + strStatus + "',DeviceCommand=null,CmdParmStr=null, ExecutionDate='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',ReturnValue='" + SqlText(asReturnCode) + "' where DeviceCommandId=" + SqlNumber(asTransId);

                WriteLogFile("CompanyName-" + CompanyName + " and strSQL-" + sqlText);
                // The update clears DeviceCommand and CmdParmStr, stamps ExecutionDate and stores
                // the quote-escaped return code against the numeric id.
                objDataAccessLayer.SmartOfficePayroll_ExecuteNonQuery_Cloud(sqlText, CompanyName);

                // Replaces any earlier ERROR_DB_SAVE_* value once the update runs; only an
                // exception leaves a different response code.
                asResponseCode = "OK";

            }
            catch (Exception ex)
            {
                // The message and stack trace are logged together; the device is told
                // ERROR_DB_ACCESS and the row keeps its Running status.
                WriteLogFile("Error - Save Cmd Result -" + ex.Message + Environment.NewLine + ex.StackTrace);
                asResponseCode = "ERROR_DB_ACCESS";
            }
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal: a'b
            // becomes a''b, and null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            long number;
            // Numeric text is emitted as parsed digits, so "12" stays 12 while "12a" becomes NULL;
            // a comparison with NULL matches no row.
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }

    }
}

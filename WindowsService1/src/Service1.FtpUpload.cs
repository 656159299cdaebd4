/*
 * Sends attendance text messages through a configurable HTTP gateway, uploads log files by FTP or
 * SFTP, saves last-run settings, and supplies logging and byte-conversion helpers for the Service1
 * partial class. objDataCollectorService2 holds the upload paths, credentials, proxy and
 * capture-logs settings that these methods share, and log is the logger they all write to. Both
 * upload paths delete any remote file with the same name and then upload the local file. For SFTP,
 * HandleKeyEvent supplies the password when the server prompts for it. Message sending fills a
 * template, then for each number calls the gateway, records the reply and updates the attendance
 * record.
 */
using ralroNor.ClassObj;
using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Timers;
using System.Data;
using ralroNor;
using ralroNor.Data_Access_Layler;
using zkemkeeper;
using log4net;
using System.Data.SqlTypes;
using System.Net;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Linq;
using Renci.SshNet;
using System.Configuration.Install;


namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        #region SendSMS
        /// <summary>
        /// MobileNumber may hold several numbers separated by commas, for example "9000,9001",
        /// which gives two gateway calls, two message-log rows and two flag updates. A MessageType
        /// other than "LateBy" or "EarlyBy" leaves the text empty, but the messages are still sent.
        /// </summary>
        public void SendSMSAttendanceLog(string MessageType, SMSSettings objSMSSettings, string AttendanceLogId, string MobileNumber, string EmployeeCode, string EmployeeName, string LogDateTime, string BeginTime, string EndTime, string ShiftCode, string InDeviceLocation, string OutDeviceLocation, string AttendanceDate)
        {
            objMessageLogManagement = new MessageLogDAL();
            string sourcecode = "";
            if (MobileNumber != "")
            {
                // This conversion sits outside the per-number try, so a LogDateTime that can't be
                // parsed throws out of the method before anything is sent.
                DateTime LogDate = Convert.ToDateTime(LogDateTime);
                string LogTime = Convert.ToDateTime(LogDateTime).ToString("HH:mm:ss");
                string LogDate1 = Convert.ToDateTime(LogDateTime).ToString("dd-MMM-yyyy");
                // LogDateTime is overwritten here, so the template token and later error logs use
                // the dd-MMM-yyyy-HH:mm:ss form. LogDate1 keeps only the date and LogTime only the
                // time.
                LogDateTime = Convert.ToDateTime(LogDateTime).ToString("dd-MMM-yyyy-HH:mm:ss");

                // The gateway password is stored encrypted in the settings and is decrypted once,
                // before the loop, for substitution into the URL.
                string SMSPassword = CommonFunction.Decrypt(objSMSSettings.SMSPassword);
                String SMSSentFlag = "1";
                string strMessageText = string.Empty; ;
                if (MessageType == "LateBy")
                {
                    log.Info("{" + System.DateTime.Now.ToString() + "}" + objSMSSettings.LateByText);
                    // Each $$Name$$ token is replaced literally. A token missing from the template
                    // is simply skipped, and a token with no matching Replace call stays in the
                    // text as written.
                    strMessageText = objSMSSettings.LateByText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$LogDate$$", LogDate1).Replace("$$LogTime$$", LogTime).Replace("$$LogDateTime$$", LogDateTime).Replace("$$ShiftBeginTime$$", BeginTime).Replace("$$ShiftEndTime$$", EndTime).Replace("$$ShiftCode$$", ShiftCode).Replace("$$InDeviceLocation$$", InDeviceLocation).Replace("$$OutDeviceLocation$$", OutDeviceLocation).Replace("$$AttendanceDate$$", AttendanceDate);
                    log.Info("{" + System.DateTime.Now.ToString() + "}" + strMessageText);
                }
                else if (MessageType == "EarlyBy")
                {
                    strMessageText = objSMSSettings.EarlyByText.Replace("$$EmployeeCode$$", EmployeeCode).Replace("$$EmployeeName$$", EmployeeName).Replace("$$LogDate$$", LogDate1).Replace("$$LogTime$$", LogTime).Replace("$$LogDateTime$$", LogDateTime).Replace("$$ShiftBeginTime$$", BeginTime).Replace("$$ShiftEndTime$$", EndTime).Replace("$$ShiftCode$$", ShiftCode).Replace("$$InDeviceLocation$$", InDeviceLocation).Replace("$$OutDeviceLocation$$", OutDeviceLocation).Replace("$$AttendanceDate$$", AttendanceDate);
                }

                // The numbers are not trimmed, so a space after a comma becomes part of the number
                // put into the URL.
                foreach (string mno in MobileNumber.Split(','))
                {
                    try
                    {
                        // "##" is turned into "&" after every token is substituted. Templates can
                        // store query separators as "##", and any "##" inside a substituted value
                        // also becomes "&".
                        string strURL = objSMSSettings.SMSURL.Replace("$$UserName$$", objSMSSettings.UserName).Replace("$$Password$$", SMSPassword).Replace("$$SenderId$$", objSMSSettings.SenderId).Replace("$$MobileNumber$$", mno).Replace("$$MessageText$$", strMessageText).Replace("##", "&");
                        using (WebClient client = new WebClient())
                        {
                            sourcecode = client.DownloadString(strURL);
                            // The checks run in order, and a reply containing "invalid" in any
                            // letter case wins over every other match. If no branch matches,
                            // RetStatus stays 1 and SMSSentFlag stays "1", so the send counts as
                            // done.
                            int RetStatus = 1;
                            SMSSentFlag = "1";
                            if (sourcecode.ToLower().Contains("invalid"))
                            {
                                SMSSentFlag = "0";
                                RetStatus = 0;
                            }
                            else if (sourcecode.Contains(objSMSSettings.SuccessStatusValue))
                            {
                                SMSSentFlag = "1";
                                RetStatus = 1;
                            }
                            else if (sourcecode.Contains("Status=0,"))
                            {
                                SMSSentFlag = "1";
                                RetStatus = 1;
                            }
                            else if (sourcecode.ToLower().Contains("success"))
                            {
                                SMSSentFlag = "1";
                                RetStatus = 1;
                            }
                            // On this path the message log gets the date in yyyy-MM-dd form. The
                            // error path below passes the reformatted LogDateTime instead.
                            objMessageLogManagement.AddMessageLog(EmployeeCode, LogDate.ToString("yyyy-MM-dd"), strMessageText, sourcecode, RetStatus, mno);
                        }
                        // This runs once per number for the same AttendanceLogId, in the order the
                        // numbers were given. It is skipped for any number whose send threw.
                        DeviceDAL objDeviceDAL = new DeviceDAL();
                        objDeviceDAL.UpdateAttendanceLogSMSFlag(AttendanceLogId, SMSSentFlag, LogDate1);
                        log.Info("{" + System.DateTime.Now.ToString() + "}" + MessageType + " for Employee-" + EmployeeCode + " for AttendanceDate-" + LogDate1 + ".");
                    }
                    catch (Exception ex)
                    {
                        // The catch is inside the loop, so a failure for one number still lets the
                        // remaining numbers be tried.
                        log.Info("Error-{" + System.DateTime.Now.ToString() + "}" + MessageType + " for Employee-" + EmployeeCode + " for AttendanceDate-" + LogDateTime + ". Error-" + ex.Message);
                        try
                        {
                            // Apostrophes are removed from the error text before it is stored, and
                            // a failing log write is swallowed so the loop continues.
                            objMessageLogManagement.AddMessageLog(EmployeeCode, LogDateTime, strMessageText, ex.Message.Replace("'", ""), 0, mno);
                        }
                        catch (Exception) { }

                    }
                }
            }
            else
            {
                log.Info("Warn-{" + System.DateTime.Now.ToString() + "}" + MessageType + " for Employee-" + EmployeeCode + " for AttendanceDate-" + LogDateTime + " MobileNumber is Blank");
            }

        }
        #endregion

        #region ExceDays
        /// <summary>
        /// The single ExcludeDays value is copied into every field whose flag is true. Fields whose
        /// flag is false keep whatever value they had before.
        /// </summary>
        private void SetValueForExcludeDays()
        {
            ExcludeSMSDays objExcludeSMSDays = new SettingsDAL().GetExcludeSMSDaysDetails();
            if (Convert.ToBoolean(objExcludeSMSDays.IsFirstIn))
            {
                FirstInExludeDays = objExcludeSMSDays.ExcludeDays;
            }
            if (Convert.ToBoolean(objExcludeSMSDays.IsLastOut))
            {
                LastOutExludeDays = objExcludeSMSDays.ExcludeDays;
            }
            if (Convert.ToBoolean(objExcludeSMSDays.IsNoPunch))
            {
                NoPunchExludeDays = objExcludeSMSDays.ExcludeDays;
            }
            if (Convert.ToBoolean(objExcludeSMSDays.IsAllInOut))
            {
                AllInOutExludeDays = objExcludeSMSDays.ExcludeDays;
            }
            if (Convert.ToBoolean(objExcludeSMSDays.IsPresent))
            {
                PresentExludeDays = objExcludeSMSDays.ExcludeDays;
            }
            if (Convert.ToBoolean(objExcludeSMSDays.IsAbsent))
            {
                AbsentExludeDays = objExcludeSMSDays.ExcludeDays;
            }
        }
        #endregion



        #region FTP Upload
        /// <summary>
        /// Returns false only when the FTP branch, or the flag conversion, throws. Any
        /// ftpServerPath other than "FTPDeviceLogsPath" selects the attendance-logs folder.
        /// </summary>
        private bool UploadLogsFileToFTP(string sourcefilepath, string ftpServerPath)
        {
            try
            {

                // The SFTP branch uploads to the folder selected by ftpServerPath. It returns
                // true because UploadLogsFileToSFTP catches and logs its own
                // errors.
                if (Convert.ToBoolean(objDataCollectorService2.IsSFTPUpload))
                {
                    UploadLogsFileToSFTP(sourcefilepath, ftpServerPath);
                    return true;
                }
                else
                {
                    string ftpurl = "";
                    objDataCollectorService2.FTPDeviceLogsPath = objDataCollectorService2.FTPDeviceLogsPath.Replace("ftp://", "");
                    objDataCollectorService2.FTPAttendanceLogsPath = objDataCollectorService2.FTPAttendanceLogsPath.Replace("ftp://", "");
                    if (ftpServerPath == "FTPDeviceLogsPath")
                    {
                        ftpurl = "ftp://" + objDataCollectorService2.FTPDeviceLogsPath;
                    }
                    else
                    {
                        ftpurl = "ftp://" + objDataCollectorService2.FTPAttendanceLogsPath;
                    }

                    log.Info("{" + System.DateTime.Now.ToString() + "}" + "FTP Upload Started with source path as -" + sourcefilepath + " and ftpurl as " + ftpurl);

                    string user = objDataCollectorService2.FTPUserName;
                    string password = objDataCollectorService2.FTPPassword;
                    string proxyserver = objDataCollectorService2.FTPProxyServer;
                    string proxyport = objDataCollectorService2.FTPProxyPort;
                    bool isproxyenable = Convert.ToBoolean(objDataCollectorService2.IsProxyEnable);

                    string fileName = System.IO.Path.GetFileName(sourcefilepath);
                    ftpurl = ftpurl + "//" + fileName;
                    // The proxy is set only on this WebClient, which does the upload; the
                    // FtpWebRequest delete below connects without it.
                    WebClient client = new WebClient();
                    client.Credentials = new System.Net.NetworkCredential(user, password);
                    if (isproxyenable)
                    {
                        WebProxy wp = new System.Net.WebProxy(proxyserver + ":" + proxyport, true);
                        wp.Credentials = new System.Net.NetworkCredential(user, password);
                        client.Proxy = wp;
                    }

                    try
                    {
                        // DELE removes an existing remote file with the same name before
                        // uploading. Any error, such as the file not being there, is ignored.
                        FtpWebRequest ftpclient = (FtpWebRequest)FtpWebRequest.Create(ftpurl);
                        ftpclient.Credentials = new System.Net.NetworkCredential(user, password);
                        ftpclient.Method = "DELE";
                        System.Net.FtpWebResponse response = (System.Net.FtpWebResponse)ftpclient.GetResponse();
                        response.Close();
                    }
                    catch (Exception) { }

                    log.Info("{" + System.DateTime.Now.ToString() + "}" + "FTP URL sourcefilepath " + sourcefilepath);

                    log.Info("{" + System.DateTime.Now.ToString() + "}" + "FTP URL Complete " + ftpurl);

                    client.UploadFile(ftpurl, sourcefilepath);
                    log.Info("{" + System.DateTime.Now.ToString() + "}" + "FTP Upload End");
                    return true;
                }
            }
            catch (Exception ex)
            {
                log.Info("Error-{" + System.DateTime.Now.ToString() + "}" + "FTP Upload Error " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Answers each keyboard-interactive prompt whose text contains "Password:", in any letter
        /// case, with the FTP password. Other prompts get no response.
        /// </summary>
        private void HandleKeyEvent(object sender, Renci.SshNet.Common.AuthenticationPromptEventArgs e)
        {
            foreach (Renci.SshNet.Common.AuthenticationPrompt prompt in e.Prompts)
            {
                if (prompt.Request.IndexOf("Password:", StringComparison.InvariantCultureIgnoreCase) != -1)
                {
                    prompt.Response = objDataCollectorService2.FTPPassword;
                }
            }
        }

        /// <summary>
        /// The remote folder is taken from the settings as it stands, with no scheme handling.
        /// Errors are only written to the log and never rethrown, so the caller can't tell that an
        /// upload failed.
        /// </summary>
        private void UploadLogsFileToSFTP(string sourcefilepath, string ftpServerPath)
        {
            string fileName = "";
            try
            {
                fileName = System.IO.Path.GetFileName(sourcefilepath);
                string remoteFileName = "";
                remoteFileName = ftpServerPath == "FTPDeviceLogsPath" ? objDataCollectorService2.FTPDeviceLogsPath : objDataCollectorService2.FTPAttendanceLogsPath;

                Writelog("SSHHostName - " + objDataCollectorService2.SSHHostName);
                Writelog("FilePath - " + remoteFileName);

                var keybord = new KeyboardInteractiveAuthenticationMethod(objDataCollectorService2.FTPUserName);
                keybord.AuthenticationPrompt += new EventHandler<Renci.SshNet.Common.AuthenticationPromptEventArgs>(HandleKeyEvent);

                // The connection is built from SSHHostName and SSHPort and uses
                // keyboard-interactive authentication only, with the password supplied through
                // HandleKeyEvent.
                using (SftpClient sftp = new SftpClient(new Renci.SshNet.ConnectionInfo(objDataCollectorService2.SSHHostName, objDataCollectorService2.SSHPort, objDataCollectorService2.FTPUserName, keybord)))
                {
                    sftp.Connect();
                    Writelog("Connected to SFTP");
                    try
                    {
                        // Deletes the previous copy first and ignores the error if there is none.
                        // After the change of folder, the file is uploaded under its bare name
                        // into that folder.
                        sftp.DeleteFile(remoteFileName + "//" + fileName);
                    }
                    catch (Exception) { }
                    sftp.ChangeDirectory(remoteFileName);
                    // FileMode.Open throws if the local file is missing, and the outer catch logs
                    // that error.
                    using (var uplfileStream = new FileStream(sourcefilepath, FileMode.Open))
                    {
                        sftp.UploadFile(uplfileStream, fileName);
                    }
                    Writelog("Uploaded to SFTP -" + fileName);
                }
            }

            catch (Exception e)
            {
                Writelog(" ERROR SFTP UPLOAD - " + e.Message);
            }
        }
        #endregion

        #region Last Run Date
        /// <summary>
        /// Writes the value under the "DataCollectorService" section with AppSettings as its key.
        /// It then reloads the settings, so the in-memory settings objects show the new value.
        /// </summary>
        public void SaveLastRunSettings(string AppSettings, string LastrunDate)
        {
            new SettingsDAL().UpdateSettingsScaler("DataCollectorService", AppSettings, LastrunDate, "");
            LoadDataCollectorAndParallelDatabaseSettings();
        }
        #endregion

        #region Logging
        /// <summary>
        /// Writes the entry only when IsCaptureLogs is true. The method matches WriteCompleteLogs
        /// line for line.
        /// </summary>
        private void WriteDownalodLogs(string strMessage)
        {
            if (Convert.ToBoolean(objDataCollectorService2.IsCaptureLogs))
            {
                log.Info("{" + System.DateTime.Now.ToString() + "}" + "CollectAndExportDeviceLogs-Device -" + strMessage);
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Writes the entry only when IsCaptureLogs is true, with the same prefix as
        /// WriteDownalodLogs.
        /// </summary>
        private void WriteCompleteLogs(string strMessage)
        {
            if (Convert.ToBoolean(objDataCollectorService2.IsCaptureLogs))
            {
                log.Info("{" + System.DateTime.Now.ToString() + "}" + "CollectAndExportDeviceLogs-Device -" + strMessage);
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Writes the entry every time, whatever the IsCaptureLogs setting.
        /// </summary>
        private void Writelog(string strMessage)
        {
            log.Info("{" + System.DateTime.Now.ToString() + "}" + "CollectAndExportDeviceLogs-Device -" + strMessage);
        }
        #endregion

        #region Logging
        /// <summary>
        /// Writes the stack trace after the message, on a new line, at Info level.
        /// </summary>
        private void WriteErrorlog(Exception ex)
        {
            log.Info("{" + System.DateTime.Now.ToString() + "}" + "Error -" + ex.Message + System.Environment.NewLine + ex.StackTrace);
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Decodes with Encoding.Default, so the result depends on the platform's default encoding.
        /// Every NUL character is removed, not only the padding at the end.
        /// </summary>
        private string byte_to_string(byte[] StringData)
        {
            String retString;
            retString = System.Text.Encoding.Default.GetString(StringData);
            retString = retString.Replace("\0", "");
            return retString;
        }
        /// <summary>
        /// Builds an 8-byte id whose top two bytes are zero. EmployeeId[1..4] go into bytes 3..0 in
        /// reverse, so {a,b,c,d,e} gives card_id[0]=e and card_id[3]=b. Index 0 of both inputs is
        /// never read, so EmployeeId needs at least 5 bytes and WorkType at least 3.
        /// </summary>
        private byte[] get_card_id(byte[] EmployeeId, byte[] WorkType)
        {
            byte[] card_id;

            card_id = new byte[8];

            card_id[7] = 0;
            card_id[6] = 0;
            card_id[5] = WorkType[1];
            card_id[4] = WorkType[2];
            card_id[3] = EmployeeId[1];
            card_id[2] = EmployeeId[2];
            card_id[1] = EmployeeId[3];
            card_id[0] = EmployeeId[4];
            return card_id;
        }
        /// <summary>
        /// Gives two uppercase hex digits per byte, so {0x0A,0xFF} gives "0AFF". An empty array
        /// returns null, not "".
        /// </summary>
        private string byte_array_to_srring(byte[] EmployeeId)
        {
            String EmployeeCode = null;
            for (int i = 0; i < EmployeeId.Length; i++)
            {
                EmployeeCode = EmployeeCode + EmployeeId[i].ToString("X2");
            }
            return EmployeeCode;

        }
        /// <summary>
        /// Reverses the byte order, so 0x11223344 becomes 0x44332211.
        /// </summary>
        private uint swapInt32(uint value)
        {
            return
                ((value & 0x000000FF) << 24) |  /* 00 -> 03 */
                ((value & 0x0000FF00) << 8) |   /* 01 -> 02 */
                ((value & 0x00FF0000) >> 8) |   /* 02 -> 01 */
                ((value & 0xFF000000) >> 24);   /* 03 -> 00 */
        }

        /// <summary>
        /// Unicode Data
        /// </summary>
        private string byte_to_unicode_string(byte[] StringData)
        {

            // Swaps each byte pair in the caller's array in place, which turns big-endian UTF-16
            // into the little-endian order Encoding.Unicode reads. The array needs an even length,
            // or the last StringData[i1 + 1] read throws.
            for (int i1 = 0; i1 < StringData.Length; i1 = i1 + 2)
            {
                byte old_data = StringData[i1];
                StringData[i1] = StringData[i1 + 1];
                StringData[i1 + 1] = old_data;
            }
            String retString;

            retString = System.Text.Encoding.Unicode.GetString(StringData);
            retString = retString.Replace("\0", "");
            return retString;
        }
        #endregion

        /// <summary>
        /// The handler body is empty, so elapsed events routed here do nothing.
        /// </summary>
        private void timer2_Elapsed(object sender, ElapsedEventArgs e)
        {

        }
    }
}

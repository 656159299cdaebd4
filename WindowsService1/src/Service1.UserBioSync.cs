/*
 * Copies employee records and fingerprint templates from ZK-type biometric terminals into the
 * database, and queues attendance-log download commands for devices that are online.
 * backgroundWorker_SyncEmployeeBio_DoWork reads the checked device ids from the collector settings
 * and connects to each terminal with one shared CZKEMClass instance. It then passes that connected
 * instance to DownloadUsers, which walks every user and finger slot and saves each through
 * AddUsersBioForWeb. backgroundWorker_ResetTransStamp_DoWork works from the Device table instead,
 * adding one pending command per recently pinged device and then saving its own run time.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using System.Data;
using System.Text;
using System.Configuration;

using zkemkeeper;

using System.ServiceProcess;
using ralroNor.Data_Access_Layler;
using ralroNor;
using ralroNor.ClassObj;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// The placeholder is replaced by a stamp with only hour precision, so every call within
        /// the same hour writes the same path, and File.WriteAllText overwrites the earlier
        /// content.
        /// </summary>
        private  void WiriteAllFileToTargetPath(string strTargetPath, string strContent)
        {
            strTargetPath = strTargetPath.Replace("{CurrentDateTime}", DateTime.Now.ToString("yyyy-MM-dd-HH"));
            log.Info("{" + DateTime.Now.ToString() + "} File posted finally-." + strTargetPath);
            File.WriteAllText(strTargetPath, strContent);
        }


        private void backgroundWorker_SyncEmployeeBio_DoWork()
        {
            
            // The flag is set true here and set false only after the device loop completes.
            IsDownloadLogsRunning = true;

            // One COM object serves every device in the loop; the comm password is set again
            // before each Connect_Net so that one terminal's key is not reused for the next.
            CZKEMClass axCZKEM1_SmartOffice = new CZKEMClass();

            log.Info("{" + DateTime.Now.ToString() + "}Collect SyncEmployeeBio Started.");
            ralroNor.ClassObj.DataCollectorService objDataCollectorService = new ralroNor.Data_Access_Layler.SettingsDAL().GetDataCollectorServiceDetails("");
            Boolean bool_SyncEmployeeBio = false;
            string str_SyncEmpBioLastRun = "";
            string str_SyncEmpInterval = "";
            string str_CheckedDeviceIds = objDataCollectorService.CheckedDeviceIds;

            if (str_CheckedDeviceIds != null)
            {
                // Drops one trailing comma, so "3,5," becomes "3,5"; any empty entries left by
                // doubled commas are skipped at the IsNullOrWhiteSpace check below.
                if (str_CheckedDeviceIds.EndsWith(","))
                {
                    str_CheckedDeviceIds = str_CheckedDeviceIds.Remove(str_CheckedDeviceIds.LastIndexOf(","));
                }
            }


            bool_SyncEmployeeBio = Convert.ToBoolean(objDataCollectorService.SyncEmployeeBio);
            str_SyncEmpBioLastRun = objDataCollectorService.SyncEmpBioLastRun;
            str_SyncEmpInterval = Convert.ToString(objDataCollectorService.SyncEmpInterval);

            if (string.IsNullOrWhiteSpace(str_SyncEmpBioLastRun))
            {
                str_SyncEmpBioLastRun = "2016-04-01";
            }



                if (!string.IsNullOrEmpty(str_CheckedDeviceIds))
                {
                    // The id list is split again on each pass; for "3,,5" there are three parts
                    // and the empty middle one is ignored.
                    for (int iDeviceCounter = 0; iDeviceCounter < str_CheckedDeviceIds.Split(',').Length; iDeviceCounter++)
                    {

                        string CheckedDeviceId = str_CheckedDeviceIds.Split(',')[iDeviceCounter];
                        if (!string.IsNullOrWhiteSpace(CheckedDeviceId))
                        {
                            // Convert.ToInt16 throws on non-numeric text or values above 32767,
                            // and no handler surrounds it, so one such id ends the whole sync run.
                            int DeviceId = Convert.ToInt16(CheckedDeviceId);
                            ralroNor.ClassObj.Biometric objBiometric = new ralroNor.Data_Access_Layler.DeviceDAL().GetDeviceDetails(DeviceId);

                            string strBiometricDirection = objBiometric.BiometricDirection;
                            string strLastLogDownloadDate = objBiometric.LastLogDownloadDate;
                            string strBiometricIpAddress = objBiometric.BiometricIpAddress;
                            string strBiometricSName = objBiometric.BiometricSName;
                            string strCommKey = objBiometric.CommKey;
                            if (string.IsNullOrWhiteSpace(strCommKey))
                            {
                                strCommKey = "0";
                            }


                            // Devices with a blank address are skipped without a log line.
                            if (strBiometricIpAddress.Trim() != "")
                            {
                                log.Info("{" + DateTime.Now.ToString() + "}IPAddress-Device -" + strBiometricSName + " - " + strBiometricIpAddress);
                                // Any key other than empty or "0" is masked as **** so the real
                                // password does not reach the log.
                                log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device -" + strBiometricSName + " - " + (strCommKey != "" && strCommKey != "0" ? "****" : strCommKey));
                            // A key of "0" (or empty, made "0" above) means the terminal has no
                            // communication password, so 0 is set in place of an earlier terminal's
                            // key; the key must parse as an Int32.
                            axCZKEM1_SmartOffice.SetCommPassword(Convert.ToInt32(strCommKey));
                            log.Info("{" + DateTime.Now.ToString() + "}CommKey-Device set successfully.");

                                // Connects over TCP on the fixed port 4370, using the address held
                                // for this device.
                                bool bIsConnected = axCZKEM1_SmartOffice.Connect_Net(strBiometricIpAddress, 4370);
                                if (bIsConnected == true)
                                {
                                    log.Info("{" + DateTime.Now.ToString() + "}SyncEmployeeBio-Device -" + strBiometricSName + " connected successfully.");
                                    log.Info("{" + DateTime.Now.ToString() + "}SyncEmployeeBios-Device -" + strBiometricSName + " Users Downloaded Started.");

                                    // Passes the already connected instance, so DownloadUsers
                                    // reads from whichever terminal was connected last.
                                    DownloadUsers(DeviceId, strBiometricSName, axCZKEM1_SmartOffice);
                                    
                                    log.Info("{" + DateTime.Now.ToString() + "}SyncEmployeeBio-Device -" + strBiometricSName + " Users Downloaded Completed.");
                                    
                                    // Machine number 1 is used here, the same number DownloadUsers
                                    // uses for every SDK call.
                                    axCZKEM1_SmartOffice.RefreshData(1);

                                }
                                else
                                {
                                    log.Info("{" + DateTime.Now.ToString() + "}CollectAndExportDeviceLogs-Device -" + strBiometricSName + " Unable to connect.");

                                }

                                
                            }
                        }

                    }
                }

                IsDownloadLogsRunning = false;

        }

        private void backgroundWorker_ResetTransStamp_DoWork()
        {
            bool IsUseDonwloadSpecifcDate = false;
            // When the key is absent the date-range query stays off; a value that is present but
            // not a boolean makes Convert.ToBoolean throw.
            if (ConfigurationManager.AppSettings["IsUseDonwloadSpecifcDate"] != null)
            {
                IsUseDonwloadSpecifcDate = Convert.ToBoolean(ConfigurationManager.AppSettings["IsUseDonwloadSpecifcDate"]);
            }
            DataGridDAL objDataGridDAL = new DataGridDAL();
            DataTable dt_Device = new DataTable();
            // Loads every Device row; each row needs the DeviceSName, DeviceModel, SerialNumber
            // and LastPing columns used below.
            objDataGridDAL.getDataGridRecords("Device", "", ref dt_Device, "",0);

            log.Info("{" + DateTime.Now.ToString() + "}backgroundWorker_ResetTransStamp_DoWork Started.");

            foreach (DataRow dr in dt_Device.Rows)
            {
                string strDeviceName = dr["DeviceSName"].ToString();
                string DeviceModel = dr["DeviceModel"].ToString();
                string Title = "Get All LogRecords for Device-" + dr["DeviceSName"].ToString();
                string strCmdParmStr = "";
                string strHDeviceCommand = "";
                // "CHECK" is the command sent when the model is not U Series and the date-range
                // setting is off.
                string strCommand = "CHECK";



                // For U Series devices the request is a JSON object covering 00:00:00 seven days
                // ago to 23:59:59 today, with up to 1000 records from index 0. The taskNo value is
                // left as the literal $$DeviceCommandId$$ token.
                if (DeviceModel == "U Series")
                {
                    Title = "Download Att logs for Device-" + dr["DeviceSName"]?.ToString() + " and Employee-";
                    strCommand = "findRecords";
                    strHDeviceCommand = "findRecordsByDate";


                    JObject jObject = new JObject();
                    jObject.Add("personId", "-1");
                    jObject.Add("taskNo", "$$DeviceCommandId$$");
                    jObject.Add("interfaceName", "newFindRecords");
                    jObject.Add("startTime", DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + " 00:00:00");
                    jObject.Add("endTime", DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
                    jObject.Add("length", 1000);
                    jObject.Add("index", 0);
                    jObject.Add("result", true);

                    var strCmdParmStr_Raw = jObject.ToString(Formatting.None);
                    // The compact JSON text is stored Base64-encoded from its ASCII bytes, so any
                    // non-ASCII character in it would be encoded as '?'.
                    strCmdParmStr = Convert.ToBase64String(Encoding.ASCII.GetBytes(strCmdParmStr_Raw));

                }
                else if(IsUseDonwloadSpecifcDate)
                {
                    Title = "Download Att logs for Device-" + dr["DeviceSName"]?.ToString() + " and Employee-";
                    // Asks for ATTLOG records from 15:00:01 ten days ago to 15:00:01 tomorrow,
                    // with the tab character separating the two fields.
                    strCommand = "DATA QUERY ATTLOG StartTime=" + DateTime.Now.AddDays(-10).ToString("yyyy-MM-dd")+ " 15:00:01" +
                                 "\tEndTime=" + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd") + " 15:00:01";
                }

                

                Hashtable parms = new Hashtable();

                DateTime dte_LastPing = Convert.ToDateTime("1900-01-01");
                try
                {
                    // A null LastPing, or one that fails to convert, leaves the 1900-01-01
                    // default, which puts the device far outside the two-minute window so it gets
                    // no command.
                    dte_LastPing = (dr["LastPing"] == DBNull.Value ? Convert.ToDateTime("1900-01-01") : Convert.ToDateTime(dr["LastPing"]));
                }
                catch(Exception)
                {
                    
                }

                // Only devices whose last ping is at most two minutes old, as measured by
                // DateDiff_int in minutes, get a command; offline devices are passed over without
                // a log line.
                if (CommonFunction.DateDiff_int(ralroNor.DateInterval.Minute, dte_LastPing.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) <= 2)
                {
                    parms.Add("Title", Title);
                    parms.Add("DeviceCommand", strCommand);
                    parms.Add("SerialNumber", dr["SerialNumber"].ToString());
                    parms.Add("Status", "Pending");
                    parms.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    // ExecutionDate is given the 1900-01-01 value alongside Status "Pending" when
                    // the command is created.
                    parms.Add("ExecutionDate", "1900-01-01");
                    parms.Add("CmdParmStr", strCmdParmStr);
                    parms.Add("HDeviceCommand", strHDeviceCommand);

                    log.Info("{" + DateTime.Now.ToString() + "}backgroundWorker_ResetTransStamp_DoWork Command Generated for -" + dr["SerialNumber"].ToString());
                    new ralroNor.Data_Access_Layler.DeviceDAL().AddDeviceCommand(parms, "");
                }

            }



            // The run time is saved once after the loop, even when no device qualified for a
            // command.
            SaveLastRunSettings("ResetCommandLastRun", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));


        }

        /// <summary>
        /// Machine number 1 is used for every SDK call. The "~ZKFPVersion" option read into s is
        /// saved as BioVersion on every row this method writes.
        /// </summary>
        public void DownloadUsers(int DeviceId, string DeviceName, CZKEMClass ax_SmartOffice)
        {
            string s;
            ax_SmartOffice.GetSysOption(1, "~ZKFPVersion", out s);
            // Both reads load data into the SDK's memory, and must come before the GetAllUserInfo
            // and template calls below, which read from that memory.
            ax_SmartOffice.ReadAllUserID(1);//read all the user information to the memory
            ax_SmartOffice.ReadAllTemplate(1);//read all the users' fingerprint templates to the memory
            bool bEnabled = false;


            // TFT terminals use the SSR_ calls with string enrollment numbers, while other
            // terminals use integer enrollment numbers; every later branch follows this choice.
            bEnabled = ax_SmartOffice.IsTFTMachine(1);
            string strDeviceVer = "6.50";
            if (bEnabled)
            {
                if (ax_SmartOffice.GetFirmwareVersion(1, ref strDeviceVer))
                {

                    double DeviceVersion = Convert.ToDouble(strDeviceVer.Replace("Ver ", "").Substring(0, 4));

                }
            }




            bool dowhile = true;
            // Each pass fetches the next user; the loop ends when the SDK returns false, meaning
            // no users remain.
            while (dowhile)
            {
                string ssEnrollNumber = "";

                int dwEnrollNumber = 0;
                string Name = "";
                string Password = "";
                int Privilege = 0;
                bool Enabled = false;

                string ssTmpData = "";
                int iTmpLength = 0;
                int iFlag = 0;

                if (bEnabled)
                {
                    dowhile = ax_SmartOffice.SSR_GetAllUserInfo(1, out ssEnrollNumber, out Name, out Password, out Privilege, out Enabled);
                }
                else
                {
                    dowhile = ax_SmartOffice.GetAllUserInfo(1, ref dwEnrollNumber, ref Name, ref Password, ref Privilege, ref Enabled);
                }
                if (dowhile == false)
                {
                    break;
                }

                string CardNumber = "";

                bool isUserFind = false;
                // The card number read here is attached to every row saved for the current user.
                ax_SmartOffice.GetStrCardNumber(out CardNumber);
                // Slots 0 to 9 are probed, one per finger index.
                for (int i = 0; i < 10; i++)
                {

                    bool isSingleFInd = false;


                    if (!bEnabled)
                    {
                        if (ax_SmartOffice.GetUserTmpStr(1, dwEnrollNumber, i, ref ssTmpData, ref iTmpLength))
                        {
                            isSingleFInd = true;
                        }
                    }
                    else
                    {
                        // TFT devices try the extended template call first and fall back to
                        // SSR_GetUserTmpStr when it fails.
                        if (ax_SmartOffice.GetUserTmpExStr(1, ssEnrollNumber, i, out iFlag, out ssTmpData, out iTmpLength))//get the corresponding templates string and length from the memory
                        {
                            isSingleFInd = true;

                        }
                        else if (ax_SmartOffice.SSR_GetUserTmpStr(1, ssEnrollNumber, i, out ssTmpData, out iTmpLength))
                        {
                            isSingleFInd = true;
                        }
                    }
                    if (isSingleFInd)
                    {
                        // One row is saved per found template, with the finger index as bioId;
                        // integer enrollment numbers are turned into strings so both branches
                        // store the same type.
                        if (bEnabled)
                            this.AddUsersBioForWeb(ssEnrollNumber, Name, Password, CardNumber, s, Privilege, i, ssTmpData, DeviceId);
                        else
                            this.AddUsersBioForWeb(dwEnrollNumber + "", Name, Password, CardNumber, s, Privilege, i, ssTmpData, DeviceId);

                        isUserFind = true;
                    }

                }

                // A user with no template in any slot still gets one row, with bioId -1 and an
                // empty Bio, so users without fingerprints are also recorded.
                if (!isUserFind)
                {
                    if (bEnabled)
                        this.AddUsersBioForWeb(ssEnrollNumber, Name, Password, CardNumber, s, Privilege, -1, "", DeviceId);
                    else
                        this.AddUsersBioForWeb(dwEnrollNumber + "", Name, Password, CardNumber, s, Privilege, -1, "", DeviceId);
                }

            }
            // Saves only the date part, and runs once per connected device, so the last device
            // read in a run sets the final value.
            SaveLastRunSettings("SyncEmpBioLastRun", DateTime.Now.ToString("yyyy-MM-dd"));


        }


        /// <summary>
        /// Packs one user-and-template record into a Hashtable and hands it to
        /// AddEmployeeBioForWeb. The Password argument is stored under the key "BioPassword", and a
        /// new DAL instance is made for each call.
        /// </summary>
        public void AddUsersBioForWeb(string EmployeeCodeInDevice, string EmployeeName, string Password, string CardNumber, string BioVersion, int Privilege, int bioId, string Bio, int DeviceId)
        {


            ralroNor.Data_Access_Layler.DeviceDAL objDeviceDAL = new ralroNor.Data_Access_Layler.DeviceDAL();

            Hashtable parms = new Hashtable();

            parms.Add("EmployeeCodeInDevice", EmployeeCodeInDevice);
            parms.Add("EmployeeName", EmployeeName);
            parms.Add("BioPassword", Password);
            parms.Add("CardNumber", CardNumber);
            parms.Add("BioVersion", BioVersion);
            parms.Add("BioId", bioId);
            parms.Add("Bio", Bio);
            parms.Add("Privilege", Privilege);
            parms.Add("DeviceId", DeviceId);

            objDeviceDAL.AddEmployeeBioForWeb(parms);


        }


    }
}

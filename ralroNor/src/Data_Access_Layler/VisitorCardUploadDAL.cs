/*
 * Turns a visitor's QR code and RFID card number into pending user-upload commands for devices.
 * AddVisitorRFIDOrQRCode finds the devices marked for visitor upload at the host employee's
 * location and picks a path for each one by its model and series. For one model it builds a
 * tab-separated user record itself. For the others it calls a builder that packs the visitor as
 * JSON, sometimes followed by length-prefixed binary blocks, and hands the result to DeviceDAL
 * with status Pending. Helpers reshape card numbers into byte-reversed hex, join byte buffers, and
 * wrap two native libraries that convert fingerprint and face template versions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using eTimeMate;
using System.IO;
using System.Web.Configuration;
using System.Collections;
using System.Dynamic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using log4net;
using ralroNor.Data_Access_Layler;
namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Holds no instance state of its own, so each method builds fresh DAL objects and passes
    /// everything it needs as parameters. The base class supplies the static IsCloudApp and
    /// EmployeePhotoCloudPath values that the photo step reads.
    /// </summary>
    public class VisitorCardUploadDAL : DatabaseGlobal
    {
        #region Constant Begins

        /// <summary>
        /// Return codes of _FcConvFaceEnrollData; ConvFaceDataForCurFK treats both FCCONV_SUCC and
        /// FCCONV_FAIL as usable and rejects any other code.
        /// </summary>
        public const int FCCONV_SUCC = 0;
        public const int FCCONV_FAIL = 1;
        public const int FCCONV_NOSUP = 2;

        /// <summary>
        /// Success code that every FPCONV_ call result is compared against in
        /// ConvertFpDataForDestFK.
        /// </summary>
        public const int FPCONV_ERR_NONE = 0;

        public const int DATA_VER_70 = 112;

        public const int DATA_VER_80 = 128;

        public const int DATA_VER_89 = 137;

        /// <summary>
        /// Face versions as reported by a device; ConvFaceDataForCurFK maps 100 to VER_FACEINFO_1
        /// and 200 to VER_FACEINFO_2_H before calling the native converter.
        /// </summary>
        public const int FACEDATAVER_100 = 100;
        public const int FACEDATAVER_200 = 200;

        public const int VER_FACEINFO_1 = 256;
        public const int VER_FACEINFO_2_H = 528;

        #endregion

        #region DLL Begins
        /// <summary>
        /// Called at the start of every ConvertFpDataForDestFK call, before any other FPCONV_
        /// function.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("FpDataConv.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern void FPCONV_Init();

        [System.Runtime.InteropServices.DllImport("FpDataConv.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int FPCONV_GetFpDataValidity(byte[] abytFpData);

        [System.Runtime.InteropServices.DllImport("FpDataConv.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int FPCONV_GetFpDataVersionAndSize(byte[] abytFpData, ref int anFpDataVer, ref int anFpDataSize);

        [System.Runtime.InteropServices.DllImport("FpDataConv.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int FPCONV_GetFpDataSize(int anFpDataVer, ref int anFpDataSize);

        [System.Runtime.InteropServices.DllImport("FpDataConv.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int FPCONV_Convert(int anSrcFpDataVer, byte[] abytSrcFpData, int anDstFpDataVer, byte[] abytDstFpData);

        /// <summary>
        /// The buffer and its length go to the native library together; only ConvFaceDataForCurFK
        /// calls it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("FaceDataConv.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int _FcConvFaceEnrollData(byte[] abytFaceData, int nLength, int anDstFaceDataVer);

        #endregion

        #region Functions
        private void WriteLogFile(string strMessage)
        {
        }
        /// <summary>
        /// Does nothing when QRCodeID is empty. Otherwise it sends one command per matching device.
        /// The QR code ID becomes the user PIN or ID on the device, and the RFID number, if any,
        /// becomes the card. In the builder calls, the password, fingerprint and face flags are
        /// always false and the card flag is true.
        /// </summary>
        public void AddVisitorRFIDOrQRCode(ClassObj.VisitorLog objVisitorLog)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            VisitorDAL objVisitorDAL = new VisitorDAL();
            // Device ID lists are fetched once, before the loop. Only the Smart2, U Series and
            // Smart2/V536 lists reach the builders.
            bool isUseFpDataCovDLL = objSettingsDAL.IsUseFpDataCovDLL();
            objSettingsDAL.IsUpdateUseVerifyType();
            DeviceDAL objDeviceDAL = new DeviceDAL();
            string strSmart3DeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart3", "");
            string strSmart2DeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart2", "");
            string strUSeriesDeviceIds = objDeviceDAL.GetDeviceIdsByModel("U Series", "");
            string strNV536SeriesDeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart2", "V536");
            string strBIOSeriesDeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart3", "");
            // Hex conversion is on by default and ZK-style conversion is off, unless the config
            // keys below say otherwise. Convert.ToBoolean throws FormatException for any value
            // other than true or false.
            bool isConvert_To_Hex = true;
            bool isConvertToHexZKLogic = false;
            string EmployeeName = objVisitorDAL.GetVisitorNameByVisitorId(objVisitorLog.VisitorId);
            DataTable dtCardUploadDevices;
            objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsUploadPrivilege");

            if (System.Configuration.ConfigurationManager.AppSettings["IsConvertToHex"] != null)
            {
                isConvert_To_Hex = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsConvertToHex"]);
            }
            if (System.Configuration.ConfigurationManager.AppSettings["IsConvertToHexZKLogic"] != null)
            {
                isConvertToHexZKLogic = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["IsConvertToHexZKLogic"]);
            }

            // The QR code ID is used as the employee code. A null QRCodeID passes this check and
            // is then concatenated into the commands as an empty string.
            string sEmpId = objVisitorLog.QRCodeID;
            if (sEmpId != "")
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                // Devices are chosen by the host employee's location, not the visitor's, so the
                // visitor reaches every visitor-enabled device at that location.
                int DeviceLocationId = objEmployeeDAL.GetEmployeeLocationByEmployeeId(objVisitorLog.HostEmployeeId);
                DataGridDAL objDataGridDAL = new DataGridDAL();
                string strQueryEmployeeTemplates = "select * from Devices where IsUploadVisitor=1 and DeviceLocation=" + DeviceLocationId.ToString();

                dtCardUploadDevices = objDataGridDAL.getDataGridRecordsWithSQL(strQueryEmployeeTemplates, "");

                // A location with no matching devices gives an empty table, and no command is
                // queued.
                foreach (DataRow dr in dtCardUploadDevices.Rows)
                {
                    string strSerialNumber = dr["SerialNumber"] == System.DBNull.Value ? "" : dr["SerialNumber"].ToString();
                    // A null DeviceModel or DeviceSeries counts as "Smart3", so such a row takes
                    // the Smart3 branch, which builds its command inline.
                    string strDeviceModel = dr["DeviceModel"] == System.DBNull.Value ? "Smart3" : dr["DeviceModel"].ToString();
                    string strDeviceSeries = dr["DeviceSeries"] == System.DBNull.Value ? "Smart3" : dr["DeviceSeries"].ToString();
                    string strEmployeeCode = sEmpId;
                    string strCardNumber = objVisitorLog.RFIDCardNumber;
                    string strPassword = "";
                    string strPrivilege = "0";
                    string strTitle = "Upload User " + strEmployeeCode;

                    // The V536 test must come before the plain Smart2 test, because every V536
                    // device also has model Smart2 and would otherwise take the Hysoon path. Rows
                    // whose model matches none of these branches are skipped silently.
                    if (strDeviceModel == "Smart2" && strDeviceSeries == "V536")
                    {
                        UploadUsersInBiometricNV536Series(isUseFpDataCovDLL, strTitle, strEmployeeCode, EmployeeName, strSerialNumber, strCardNumber, strPassword, strPrivilege, strNV536SeriesDeviceIds,
                        false, false, false, false, true);
                    }
                    else if (strDeviceModel == "Smart2")
                    {
                        // The visitor's UserExpireInDays reaches only this path, where it sets the
                        // end of the SET_USER_PASSTIME validity window.
                        UploadUsersToDeviceHysoon(isUseFpDataCovDLL, strTitle, strEmployeeCode, EmployeeName, strSerialNumber, strCardNumber, strPassword, strPrivilege, strSmart2DeviceIds,
                        false, false, false, false, true, objVisitorLog.UserExpireInDays);
                    }
                    else if (strDeviceModel == "U Series")
                    {
                        // The QR code ID is passed as both the device code and the employee code.
                        // It also becomes the person's qrCode inside that builder.
                        UploadUsersInBiometricUSeries(strSerialNumber, strEmployeeCode, strEmployeeCode, EmployeeName, strPassword, strCardNumber, strUSeriesDeviceIds,
                        false, false, false, true);
                    }
                    else if (strDeviceModel == "Smart3")
                    {
                        // Fields are separated by tab characters; the card field is appended after
                        // any conversion below. Example: PIN 501, name Ann and card 123 give "DATA
                        // UPDATE USERINFO PIN=501<tab>Name=Ann<tab>Card=123".
                        string strQuery = "DATA UPDATE USERINFO PIN=" + strEmployeeCode + "\tName=" + EmployeeName;
                        string CardNumber = strCardNumber;
                        // A blank card skips both conversions and is sent as "Card=" with nothing
                        // after it.
                        if (strCardNumber.Trim() != "" && isConvert_To_Hex)
                        {
                            // Only digit-only numbers longer than six characters and without
                            // brackets are converted. Shorter numbers, bracketed values and
                            // anything with letters are sent unchanged. A value with other
                            // non-digits, such as a dash, makes Convert.ToInt64 throw.
                            if (!strCardNumber.Contains("[") && !strCardNumber.Contains("]") && !Regex.IsMatch(strCardNumber, "[a-zA-Z]") && strCardNumber.Length > 6)
                                ConvertToHex(Convert.ToInt64(strCardNumber), ref CardNumber);
                            else
                                CardNumber = strCardNumber;
                        }
                        if (strCardNumber.Trim() != "" && isConvertToHexZKLogic && !strCardNumber.Contains("[") && !strCardNumber.Contains("]"))
                        {
                            // Packs the number as at least six hex digits and reverses their byte
                            // order, then right-pads with zeros to ten digits. Example: 1193046
                            // becomes "123456", then "563412" plus "0000", sent as "[5634120000]".
                            // Values that are not whole numbers are left as they are, and this
                            // branch runs after the ConvertToHex branch, so when both settings are
                            // on, this result wins.
                            long lngZKCard;
                            if (long.TryParse(strCardNumber, out lngZKCard))
                                CardNumber = CommonFunction.ToZKCardHex(lngZKCard);
                        }
                        strQuery += "\tCard=" + CardNumber;
                        //Array of columns and values      
                        Hashtable arrColVal = new Hashtable();
                        arrColVal.Add("Title", strTitle);
                        // The command goes into the device command queue with status Pending.
                        // ExecutionDate carries the fixed "1900-01-01" value that every queueing
                        // call here uses.
                        arrColVal.Add("DeviceCommand", strQuery);
                        arrColVal.Add("SerialNumber", strSerialNumber);
                        arrColVal.Add("Status", "Pending");
                        // CreationDate uses local server time in a sortable 24-hour format.
                        arrColVal.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        arrColVal.Add("ExecutionDate", "1900-01-01");
                        arrColVal.Add("CmdParmStr", "");
                        //Create new instance of Device DAL Class                    
                        DeviceDAL objCommandDeviceDAL = new DeviceDAL();
                        objCommandDeviceDAL.AddDeviceCommand(arrColVal, "");
                    }
                }
            }
        }

        /// <summary>
        /// Result is written through the ref parameter as a ten-digit bracketed string. Zero
        /// becomes "0", then "00", then "[0000000000]". A number with more than ten hex digits is
        /// returned reversed but not padded or cut.
        /// </summary>
        public void ConvertToHex(long strDec, ref string strHex)
        {
            // Lower-case hex digits are taken two at a time from the end, so the byte order is
            // reversed. Example: 1193046 is "123456", which becomes "563412" and is padded with
            // zeros to "[5634120000]". An odd digit count gets a leading zero first, so each byte
            // keeps both its digits: "abc" is "0abc", which becomes "bc0a".
            strHex = strDec.ToString("x");
            // The padding keeps the digit count even, so each pass of the loop reads a full byte.
            // Without it, the first pass would pair the last digit with the one before it, and the
            // lone leading digit would end up at the end.
            if (strHex.Length % 2 == 1)
                strHex = "0" + strHex;
            string reversedStr = "";
            char[] charString = strHex.ToCharArray();

            // The loop walks down in steps of two, each pass adding one byte's two digits.
            for (int i = charString.Length - 1; i <= charString.Length - 1 & i > -1; i += -2)
            {
                // With the even length guaranteed above, i - 1 is at least 0 on every pass, so
                // this read finds its index.
                try
                {
                    reversedStr = reversedStr + charString[i - 1].ToString();
                }
                catch (Exception ex)
                {

                }
                reversedStr = reversedStr + charString[i].ToString();
            }

            // For values of ten or more digits, j is zero or negative and the padding loop does
            // not run.
            int j = 10 - reversedStr.Length;

            for (int i = 0; i < j; i++)
            {
                reversedStr = reversedStr + "0";
            }

            // The brackets mark the value as already converted. AddVisitorRFIDOrQRCode skips
            // conversion for any card containing "[" or "]".
            strHex = "[" + reversedStr + "]";

        }

        #region Upload Users to a Biometric Time Cloud Device
        /// <summary>
        /// Sends one SET_USER_INFO command whose payload is {"users":[{...}]} holding a single
        /// user. The Title argument is ignored and rebuilt from the employee code. The ID list and
        /// the privilege and password flags are accepted but not read.
        /// </summary>
        public void UploadUsersInBiometricNV536Series(bool IsUseFpDataCovDLL, string Title, string EmployeeCodeInDevice, string EmployeeName, string SerialNumber, string CardNumber, string BioPassword, string Privilege, string NV536SeriesDeviceIds,
        bool IsUploadPrivilege, bool IsPasswordChecked, bool IsFPChecked, bool IsFaceCheked, bool IsCardChecked)
        {
            Title = "Upload User " + EmployeeCodeInDevice;
            string TemplateV10 = "SET_USER_INFO";
            string Command = "SET_USER_INFO";
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string strBackupNumber = "";
            string strDeviceTemplates = "";

            // When the card is not selected, the card field is still sent, as an empty string.
            if (!IsCardChecked)
            {
                CardNumber = "";
            }

            // A blank privilege, or one holding the grid placeholder "&nbsp;", becomes "0". Any
            // other non-numeric text makes Convert.ToInt16 throw.
            if (String.IsNullOrWhiteSpace(Privilege) || Privilege.Contains("&nbsp;"))
            {
                Privilege = "0";
            }

            // The validity window runs from three years before today to ten years after today, in
            // yyyyMMdd format. A call on 2024-05-10 gives 20210510 to 20340510.
            DateTime currentDate = DateTime.Now;
            currentDate = currentDate.AddYears(-3);
            string startDate = currentDate.ToString("yyyyMMdd");

            currentDate = DateTime.Now;
            currentDate = currentDate.AddYears(10);
            string endDate = currentDate.ToString("yyyyMMdd");

            // Keys are added in a fixed order. Face and photo are added later, only when a
            // matching backup entry exists.
            JObject emp = new JObject();
            emp.Add("userId", EmployeeCodeInDevice);
            emp.Add("name", EmployeeName);
            emp.Add("privilege", Convert.ToInt16(Privilege));
            emp.Add("card", CardNumber);
            emp.Add("pwd", BioPassword);
            emp.Add("vaildStart", startDate);
            emp.Add("vaildEnd", endDate);

            // Template data and backup numbers are parallel comma lists, matched by position.
            // Splitting an empty string gives one empty entry, which the loop below skips.
            string[] strTemplateDatas = strDeviceTemplates.Split(',');
            string[] strBackups = strBackupNumber.Split(',');

            JArray fingerprints = new JArray();
            int intCount = 0;
            // intCount advances for every entry, including blank ones, so position i in the backup
            // list always pairs with position i in the template list.
            foreach (string strbackQ in strBackups)
            {
                if (!string.IsNullOrWhiteSpace(strbackQ))
                {
                    int iBackup = Convert.ToInt16(strbackQ);

                    // Backups 0 to 9 are fingerprints and are collected into "fps", with line
                    // breaks removed. Backup 12 is the face and 15 the photo. JObject.Add throws
                    // on a repeated property name, so at most one 12 and one 15 entry may appear.
                    if ((iBackup >= 0 && iBackup <= 9) && !string.IsNullOrWhiteSpace(strTemplateDatas[intCount]) && IsFPChecked)
                    {
                        var employeeTemplate = strTemplateDatas[intCount].Replace(Environment.NewLine, "");
                        fingerprints.Add(employeeTemplate);
                    }
                    if (iBackup == 12 && !string.IsNullOrWhiteSpace(strTemplateDatas[intCount]) && IsFaceCheked)
                    {
                        var FaceData = strTemplateDatas[intCount].Replace(Environment.NewLine, "");
                        emp.Add("face", FaceData);
                    }
                    if (iBackup == 15 && !string.IsNullOrWhiteSpace(strTemplateDatas[intCount]))
                    {
                        var UserPhoto = strTemplateDatas[intCount].Replace(Environment.NewLine, "");
                        emp.Add("photo", UserPhoto);
                    }
                }
                // A backup list longer than the template list would make
                // strTemplateDatas[intCount] throw, so the two lists must have the same length.
                intCount++;
            }

            if (fingerprints.Count > 0)
            {
                emp.Add("fps", fingerprints);
            }

            JArray users = new JArray();
            users.Add(emp);
            JObject userList = new JObject();
            userList.Add("users", users);

            // The JSON is compact with no whitespace. Its UTF-8 bytes are turned into the payload
            // string by CommonFunction.ConvertBytesToString.
            string Data = userList.ToString(Formatting.None);
            string formattedString = CommonFunction.ConvertBytesToString(System.Text.Encoding.UTF8.GetBytes(Data));

            DeviceDAL objDeviceDAL = new DeviceDAL();
            // SET_USER_INFO is passed as both the template and the command argument. Creation time
            // is now, and execution time is the fixed 1900 value.
            objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, TemplateV10, Command, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", formattedString);
        }

        /// <summary>
        /// First queues a person create or update, then one face command for each stored face
        /// entry. All payloads are JSON objects, ASCII-encoded and then Base64-encoded. The
        /// password and fingerprint flags, the EmployeeCode parameter outside the photo step, and
        /// the password value beyond a presence check do not change which commands are sent.
        /// </summary>
        public void UploadUsersInBiometricUSeries(string SerialNumber, string EmployeeCodeInDevice, string EmployeeCode, string EmployeeName, string BioPassword, string CardNumber, string SeriesBiometricIds, bool IsPasswordChecked, bool IsFPChecked, bool IsFaceCheked, bool IsCardChecked)
        {
            bool uploaded = false;
            DeviceDAL objDeviceDAL = new DeviceDAL();
            string Title = "Upload User " + EmployeeCodeInDevice;
            string TemplateV10 = "person/create";
            string base64_pwd = string.Empty;

            // ExpandoObject lets the password fields be left out of the JSON entirely when there
            // is no password, rather than sent as empty strings.
            dynamic objPerson = new ExpandoObject();
            objPerson.id = EmployeeCodeInDevice;
            objPerson.name = EmployeeName;
            // An unselected or blank card is sent as an empty idcardNum.
            if (IsCardChecked && !string.IsNullOrWhiteSpace(CardNumber))
            {
                objPerson.idcardNum = CardNumber;
            }
            else
            {
                objPerson.idcardNum = "";
            }
            objPerson.idCardPermission = 2;
            objPerson.tag = "";
            objPerson.phone = "";
            objPerson.qrCode = EmployeeCodeInDevice;
            objPerson.qrCodePermit = "2";
            // Both password fields appear only for a non-blank password, and the password goes
            // into the JSON as it is.
            if (!string.IsNullOrWhiteSpace(BioPassword))
            {
                objPerson.password = BioPassword;
                objPerson.passwordPermission = 2;
            }
            objPerson.role = 0;
            objPerson.type = 1;

            // The device ID is looked up by serial number. The user and face existence checks
            // below are keyed on it.
            string DeviceId = objDeviceDAL.GetDeviceIdBySerialNumber(SerialNumber); // This one can be passed as Param
            bool UserExists = objDeviceDAL.IsUserExistsInBios(EmployeeCodeInDevice, DeviceId);
            string jsonstring = "";

            // Both branches produce the same envelope. Only interfaceName differs, "person/update"
            // or "person/create". The template argument stays "person/create" in both cases.
            if (UserExists)
            {
                var idResponse = new
                {
                    person = objPerson,
                    taskNo = "DeviceCommandId",
                    interfaceName = "person/update",
                    result = true
                };
                jsonstring = JsonConvert.SerializeObject(idResponse);
                // Encoding.ASCII turns each non-ASCII character, for example in a name, into '?'
                // before the Base64 step.
                base64_pwd = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(jsonstring));
                objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, TemplateV10, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64_pwd);
            }
            else
            {
                var idResponse = new
                {
                    person = objPerson,
                    taskNo = "DeviceCommandId",
                    interfaceName = "person/create",
                    result = true
                };
                jsonstring = JsonConvert.SerializeObject(idResponse);
                base64_pwd = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(jsonstring));
                objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, TemplateV10, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64_pwd);
            }

            // Templates are loaded only when the face flag is set. Otherwise both strings stay
            // empty and the loop sees one blank entry, which it skips.
            string strDeviceTemplates = "";
            string strBackupNumber = "";
            if (IsFaceCheked)
            {
                objDeviceDAL.GetEmployeeTemplates_USeriesModel(EmployeeCodeInDevice, ref strDeviceTemplates, ref strBackupNumber, SeriesBiometricIds, ",");
            }

            // The lists are indexed together by i. An entry counts only when both its backup value
            // and its template value are non-blank and the backup value is not "&nbsp;".
            string[] strBackups = strBackupNumber.Split(',');
            string[] strTemplateDatas = strDeviceTemplates.Split(',');
            string faceIndex = "";
            string base64image = "";
            if (strTemplateDatas != null && strTemplateDatas.Length > 0)
            {
                for (int i = 0; i < strTemplateDatas.Length; i++)
                {
                    if (strBackups[i] != "&nbsp;" && strBackups[i] != "" && !string.IsNullOrWhiteSpace(strTemplateDatas[i]) && !string.IsNullOrWhiteSpace(strBackups[i]))
                    {
                        uploaded = false;
                        // As written, the template-list value is used as the face ID (TempId) and
                        // the backup-list value is sent as imgBase64.
                        faceIndex = strTemplateDatas[i];
                        base64image = strBackups[i];
                        if (!string.IsNullOrWhiteSpace(base64image))
                        {
                            Title = "Upload User " + EmployeeCodeInDevice + " Face";
                            string TempId = faceIndex;
                            faceIndex = EmployeeCodeInDevice;
                            // The existence check is per face ID. Each qualifying entry yields
                            // exactly one face/update or face/create command. The title gains a "
                            // Face" suffix, and the template argument follows the chosen
                            // interface.
                            UserExists = objDeviceDAL.IsUserFaceExistsUSeries(EmployeeCodeInDevice, DeviceId, TempId);
                            if (UserExists)
                            {
                                TemplateV10 = "face/update";
                                var idResponseFace = new
                                {
                                    personId = faceIndex,
                                    faceId = TempId,
                                    imgBase64 = base64image,
                                    isEasyWay = true,
                                    taskNo = "DeviceCommandId",
                                    interfaceName = "face/update",
                                    result = true
                                };

                                jsonstring = JsonConvert.SerializeObject(idResponseFace);
                                base64_pwd = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(jsonstring));
                                objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, TemplateV10, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64_pwd);
                            }
                            else
                            {
                                TemplateV10 = "face/create";
                                var idResponse = new
                                {
                                    personId = faceIndex,
                                    faceId = TempId,
                                    imgBase64 = base64image,
                                    isEasyWay = true,
                                    taskNo = "DeviceCommandId",
                                    interfaceName = "face/create",
                                    result = true
                                };

                                jsonstring = JsonConvert.SerializeObject(idResponse);
                                base64_pwd = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(jsonstring));
                                objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, TemplateV10, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64_pwd);
                            }
                        }
                    }
                }
            }

            // When uploaded is true, a photo file named after EmployeeCode is read from the
            // "Employee Photos" folder. The cloud folder is used instead when IsCloudApp is set.
            // If the file is found, its Base64 content is sent as one face/create.
            if (uploaded)
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos//" + EmployeeCode + ".jpg";

                // The cloud path replaces the local one completely. If the file is missing,
                // base64image keeps any image left from the face loop.
                if (eTimeMate.DatabaseGlobal.IsCloudApp)
                {
                    path = eTimeMate.DatabaseGlobal.EmployeePhotoCloudPath + "Employee Photos//" + EmployeeCode + ".jpg";
                }
                if (File.Exists(path))
                {
                    base64image = CommonFunction.getBase64StringFromImagePath(path);
                }
                if (!string.IsNullOrWhiteSpace(base64image))
                {
                    Title = "Upload User " + EmployeeCodeInDevice + " Face";
                    TemplateV10 = "face/create";
                    var idResponse = new
                    {
                        personId = EmployeeCodeInDevice,
                        faceId = EmployeeCodeInDevice + "12",
                        imgBase64 = base64image,
                        isEasyWay = true,
                        taskNo = "DeviceCommandId",
                        interfaceName = "face/create",
                        result = true
                    };

                    jsonstring = JsonConvert.SerializeObject(idResponse);
                    base64_pwd = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(jsonstring));
                    objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, EmployeeCodeInDevice, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64_pwd);
                }
            }
        }
        #endregion

        #region Upload Users to a Fingerprint or Card Device

        /// <summary>
        /// Builds a SET_USER_INFO payload made of two parts: the user JSON as a length-prefixed
        /// buffer, followed by length-prefixed binary blocks that the JSON refers to as BIN_1,
        /// BIN_2 and so on. On most algorithm libraries it then queues a second command that sets
        /// the user's validity window.
        /// </summary>
        private void UploadUsersToDeviceHysoon(bool IsUseFpDataCovDLL, string Title, string EmployeeCodeInDevice, string EmployeeName, string SerialNumber, string CardNumber, string BioPassword, string Privilege, string NSeriesDeviceIds,
           bool IsUploadPrivilege, bool IsPasswordChecked, bool IsFPChecked, bool IsFaceCheked, bool IsCardChecked, int UserExpireInDays)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsUploadUserPhoto = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "UploadUserPhoto");
            // When privilege upload is off, every user is sent with privilege "USER", whatever
            // value was passed in.
            if (!IsUploadPrivilege)
            {
                Privilege = "USER";
            }

            Title = "Upload User " + EmployeeCodeInDevice;
            string TemplateV10 = "SET_USER_INFO";
            DeviceDAL objDeviceDAL = new DeviceDAL();
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            string strBackupNumber = "";
            JObject employee = null;
            // The device info string must be valid JSON, or JObject.Parse throws. Missing version
            // fields default to 0, and a missing library name defaults to an empty string.
            JObject deviceInfo = JObject.Parse(objDeviceDAL.GetDeviceInfobySerialNumber(SerialNumber));
            int FpVersion = 0;
            string deviceAlgorithmVersion = "";
            // Convert.ToInt32 throws if fp_data_ver holds non-numeric text. The same applies to
            // face_data_ver below.
            if (deviceInfo["fp_data_ver"] != null)
            {
                FpVersion = Convert.ToInt32(deviceInfo["fp_data_ver"].ToString());
            }

            int FaceVersion = 0;
            if (deviceInfo["face_data_ver"] != null)
            {
                FaceVersion = Convert.ToInt32(deviceInfo["face_data_ver"].ToString());
            }

            if (deviceInfo["fk_bin_data_lib"] != null)
            {
                deviceAlgorithmVersion = deviceInfo["fk_bin_data_lib"].ToString();
            }

            // These keys appear in every payload. The photo flag needs backup list "15", a library
            // other than FKDATAHS100, and the UploadUserPhoto setting all together.
            employee = new JObject();
            employee.Add("user_id", EmployeeCodeInDevice);
            employee.Add("user_name", EmployeeName);
            employee.Add("user_privilege", Privilege);
            if (strBackupNumber.Contains("15") && deviceAlgorithmVersion.ToUpper() != "FKDATAHS100" && IsUploadUserPhoto)
            {
                employee.Add("user_photo", "BIN_1");
            }

            // Only password (backup 10) and card (backup 11) entries are added here, in that
            // order, and their bytData is never filled. The actual password and card bytes are
            // appended separately further down.
            List<ClassObj.EnrollData> lstEnrollData = new List<ClassObj.EnrollData>();

            if (IsPasswordChecked && !string.IsNullOrWhiteSpace(BioPassword))
            {
                ClassObj.EnrollData objpwd = new ClassObj.EnrollData();
                // Backup 10 marks the password block.
                objpwd.BackupNumber = 10;
                lstEnrollData.Add(objpwd);
            }
            if (IsCardChecked && !string.IsNullOrWhiteSpace(CardNumber))
            {
                ClassObj.EnrollData objface = new ClassObj.EnrollData();
                // Backup 11 marks the card block, even though the variable is named objface.
                objface.BackupNumber = 11;
                lstEnrollData.Add(objface);
            }

            // BIN numbers count from 1, or from 2 when BIN_1 is taken by the user photo. With both
            // password and card present, the array is
            // [{"backup_number":10,"enroll_data":"BIN_1"},{"backup_number":11,"enroll_data":"BIN_2"}].
            JArray fingerArray = new JArray();
            int fingerindex = 1;
            if (strBackupNumber.Contains("15") && deviceAlgorithmVersion.ToUpper() != "FKDATAHS100" && IsUploadUserPhoto)
            {
                fingerindex = 2;
            }

            // Entries with backup 15 get no BIN slot here, because the photo is referenced through
            // user_photo instead.
            for (int i = 0; i < lstEnrollData.Count; i++)
            {
                JObject fingerDataObj = new JObject();
                ClassObj.EnrollData objEnrollD = lstEnrollData[i];

                if (objEnrollD.BackupNumber != 15)
                {
                    fingerDataObj.Add("backup_number", objEnrollD.BackupNumber);
                    string strFPFormat = "BIN_" + Convert.ToString(fingerindex);
                    fingerDataObj.Add("enroll_data", strFPFormat);
                    fingerArray.Add(fingerDataObj);
                    fingerindex++;
                }
            }

            if (lstEnrollData.Count > 0)
            {
                employee.Add("enroll_data_array", fingerArray);
            }

            // The user JSON is fixed here, before the binary blocks are built. Any BIN slot it
            // names must match the order in which blocks are appended below.
            string Data = employee.ToString(Formatting.None);
            string base64 = "";

            //Device Templates Tag           
            byte[] binResult1stPart = new byte[0];
            // binResult1stPart gathers every binary block in BIN order. binResult2ndPart ends up
            // as the JSON buffer followed by those blocks.
            byte[] binResult2ndPart = new byte[0];
            byte[] tmpByteData = new byte[0];

            // The photo block goes first so that it lines up with BIN_1.
            for (int i = 0; i < lstEnrollData.Count; i++)
            {
                ClassObj.EnrollData objEnrollD = lstEnrollData[i];
                if (objEnrollD.BackupNumber == 15 && deviceAlgorithmVersion.ToUpper() != "FKDATAHS100" && IsUploadUserPhoto)
                {
                    CommonFunction.AppendBinData(ref binResult1stPart, objEnrollD.bytData);
                }
            }

            // Password, card and photo entries are skipped here. The password and card are added
            // as string buffers after this loop.
            for (int i = 0; i < lstEnrollData.Count; i++)
            {
                ClassObj.EnrollData objEnrollD = lstEnrollData[i];
                if (objEnrollD.BackupNumber != 10 && objEnrollD.BackupNumber != 11 && objEnrollD.BackupNumber != 15)
                {
                    if (objEnrollD.BackupNumber >= 0 && objEnrollD.BackupNumber <= 9)
                    {
                        if (objEnrollD.TemplateFPVersion != FpVersion)
                        {
                            // A fingerprint whose template version differs from the device's is
                            // converted first. If conversion fails, the template is skipped and
                            // adds no bytes.
                            if (!ConvertFpDataForDestFK(objEnrollD.bytData, FpVersion, out tmpByteData))
                            {
                                continue;
                            }
                            else
                            {
                                objEnrollD.bytData = tmpByteData;
                            }
                        }
                    }
                    else if (objEnrollD.BackupNumber == 12 && objEnrollD.TemplateFaceVersion != FaceVersion)
                    {
                        {
                            // Faces are converted only when their version differs from the
                            // device's face version. A conversion failure skips the face.
                            if (!ConvFaceDataForCurFK(objEnrollD.bytData, FaceVersion, out tmpByteData))
                            {
                                continue;
                            }
                            else
                            {
                                objEnrollD.bytData = tmpByteData;
                            }
                        }
                    }
                    // AppendBinData adds the entry's bytes to the shared buffer, in list order.
                    CommonFunction.AppendBinData(ref binResult1stPart, objEnrollD.bytData);
                }
            }

            // Password then card, each as a 4-byte length, the UTF-8 text and a zero byte. This
            // matches the BIN_1 and BIN_2 order that the JSON gave backups 10 and 11.
            if (IsPasswordChecked && !string.IsNullOrWhiteSpace(BioPassword))
            {
                byte[] temp = new byte[0];
                CreateBSCommBufferFromString(BioPassword, out temp);
                ConcateByteArray(ref binResult1stPart, temp);
            }

            if (IsCardChecked && !string.IsNullOrWhiteSpace(CardNumber))
            {
                byte[] card = new byte[0];
                CreateBSCommBufferFromString(CardNumber, out card);
                ConcateByteArray(ref binResult1stPart, card);
            }

            // The JSON is wrapped the same way and placed first. The blocks follow it, so the
            // device reads the JSON length, then the blocks in BIN order.
            CreateBSCommBufferFromString(Data, out binResult2ndPart);
            ConcateByteArray(ref binResult2ndPart, binResult1stPart);

            // The combined bytes are turned into the payload string by
            // CommonFunction.ConvertBytesToString.
            base64 = CommonFunction.ConvertBytesToString(binResult2ndPart);

            // The employee code goes in the third argument, where the other builders pass the
            // template name.
            objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, EmployeeCodeInDevice, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64);

            // Devices on library FKDATAHS100 or FKDATAHS101 get no pass-time command. Every other
            // value, including an empty one, does.
            if (deviceAlgorithmVersion.ToUpper() != "FKDATAHS100" && deviceAlgorithmVersion.ToUpper() != "FKDATAHS101")
            {
                //Set User PassTime
                Title = "Set User Pass Time";
                TemplateV10 = "SET_USER_PASSTIME";
                DateTime currentDate = DateTime.Now;
                currentDate = currentDate.AddYears(-3);
                string startDate = currentDate.ToString("yyyyMMdd");
                currentDate = DateTime.Now;
                // The end date is UserExpireInDays days from today. Zero ends the window today,
                // and a negative value puts it in the past. The start is always three years back.
                currentDate = currentDate.AddDays(UserExpireInDays);
                string endDate = currentDate.ToString("yyyyMMdd");
                employee = new JObject();
                employee.Add("user_id", EmployeeCodeInDevice);
                employee.Add("Valide_Date_start", startDate);
                employee.Add("Valide_Date_end", endDate);
                // Seven entries, all "1", put time zone 1 on every day of the week.
                JArray weeklyTimeArray = new JArray();
                weeklyTimeArray.Add("1");
                weeklyTimeArray.Add("1");
                weeklyTimeArray.Add("1");
                weeklyTimeArray.Add("1");
                weeklyTimeArray.Add("1");
                weeklyTimeArray.Add("1");
                weeklyTimeArray.Add("1");

                employee.Add("Week_TimeZone_No", weeklyTimeArray);
                Data = employee.ToString(Formatting.None);
                byte[] tempPwdPassField = new byte[0];
                CreateBSCommBufferFromString(Data, out tempPwdPassField);
                base64 = CommonFunction.ConvertBytesToString(tempPwdPassField);
                objDeviceDAL.AddDeviceCommandHysoon(Title, TemplateV10, EmployeeCodeInDevice, TemplateV10, SerialNumber, "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", base64);
            }
        }

        //Append byte array
        public void ConcateByteArray(ref byte[] abytDest, byte[] abytSrc)
        {
            // Returns at once when the source is empty, leaving abytDest as the same array.
            // Otherwise it allocates a new array holding abytDest followed by abytSrc and replaces
            // the ref argument with it. Example: [1,2] and [3] give [1,2,3].
            int lnDstLen = 0;

            lnDstLen = abytDest.Length + abytSrc.Length;

            if (abytSrc.Length == 0)
            {
                return;
            }

            byte[] tmpBuff = new byte[lnDstLen];

            System.Buffer.BlockCopy(abytDest, 0, tmpBuff, 0, abytDest.Length);
            System.Buffer.BlockCopy(abytSrc, 0, tmpBuff, abytDest.Length, abytSrc.Length);

            abytDest = tmpBuff;
        }
        //Create Byte format for String used to send 1st Part
        public bool CreateBSCommBufferFromString(string asCmdParamText, out byte[] abytBuffer)
        {
            //Eg:- DATA UPDATE tablename fieldname1=abc<Tab>fieldname2=def...:-string
            //<Byte packet size is 4 byte and value=* of number of byte the total packet>
            //<variable size>
            //<1 byte terminator, normally 0x00>

            abytBuffer = new byte[4];
            // Starts as four zero bytes, which is also the result for empty input and for any
            // failure. Empty input returns true; failure returns false.
            Array.Clear(abytBuffer, 0, 4);

            try
            {
                // A null string makes .Length throw inside the try, so it falls into the catch and
                // returns false with the zeroed buffer.
                if ((asCmdParamText.Length == 0)) return true;

                byte[] inTemp = System.Text.Encoding.UTF8.GetBytes(asCmdParamText);
                // The prefix counts the text bytes plus the terminator but not its own four bytes.
                // BitConverter uses machine byte order. For "abc" the prefix is 4, giving 04 00 00
                // 00 61 62 63 00 on a little-endian machine.
                byte[] outTemp = System.BitConverter.GetBytes(Convert.ToUInt32(inTemp.Length + 1));
                abytBuffer = new byte[4 + inTemp.Length + 1];

                outTemp.CopyTo(abytBuffer, 0);
                inTemp.CopyTo(abytBuffer, 4);
                abytBuffer[4 + inTemp.Length] = 0; // terminator is 0
            }
            catch
            {//Clear final buffer
                abytBuffer = new byte[4];
                Array.Clear(abytBuffer, 0, 4);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true with the template converted to anDstFpDataVer, or copied as is when no
        /// conversion is needed. Returns false with an empty output when the source is empty,
        /// unreadable or fails to convert.
        /// </summary>
        public bool ConvertFpDataForDestFK(byte[] abytSrcFpData, int anDstFpDataVer, out byte[] abytDstFpData)
        {
            int lnSrcFpDataVer = 0;
            int lnSrcFpDataSize = 0;
            int lnDstFpDataSize = 0;

            // Every early false return leaves this empty array as the output.
            abytDstFpData = new byte[0];

            if (abytSrcFpData.Length < 1)
            {
                return false;
            }

            // The library is initialised on every call, before its version query.
            FPCONV_Init();

            if (FPCONV_GetFpDataVersionAndSize(abytSrcFpData, ref lnSrcFpDataVer, ref lnSrcFpDataSize) != FPCONV_ERR_NONE)
            {
                return false;
            }

            if (lnSrcFpDataVer == 0 || lnSrcFpDataSize == 0)
            {
                return false;
            }

            // A destination version of 0, which is what UploadUsersToDeviceHysoon uses when the
            // device reports none, means "keep the source format". A byte copy is returned.
            if (lnSrcFpDataVer == anDstFpDataVer || anDstFpDataVer == 0)
            {
                abytDstFpData = new byte[abytSrcFpData.Length];
                abytSrcFpData.CopyTo(abytDstFpData, 0);
                return true;
            }

            // The destination buffer is sized by the library for the target version, not from the
            // source length.
            if (FPCONV_GetFpDataSize(anDstFpDataVer, ref lnDstFpDataSize) != FPCONV_ERR_NONE)
            {
                return false;
            }

            abytDstFpData = new byte[lnDstFpDataSize];

            // On a failed conversion, the partly filled buffer is replaced with an empty array, so
            // callers never see half-converted data.
            if (FPCONV_Convert(lnSrcFpDataVer, abytSrcFpData, anDstFpDataVer, abytDstFpData) != FPCONV_ERR_NONE)
            {
                abytDstFpData = new byte[0];
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the device's face version code to the native format code, then calls the
        /// converter on the source buffer. The output is always the same length as the source.
        /// </summary>
        public bool ConvFaceDataForCurFK(byte[] abytSrcFaceData, int anDstFaceDataVer, out byte[] abytDstFaceData)
        {
            abytDstFaceData = new byte[abytSrcFaceData.Length];

            // Versions other than 100 and 200 are passed to the native call unchanged.
            switch (anDstFaceDataVer)
            {
                case FACEDATAVER_100:
                    anDstFaceDataVer = VER_FACEINFO_1;
                    break;

                case FACEDATAVER_200:
                    anDstFaceDataVer = VER_FACEINFO_2_H;
                    break;
            }

            // The native call gets only the source buffer and its length; no separate destination
            // buffer is passed.
            int iRet = _FcConvFaceEnrollData(abytSrcFaceData, abytSrcFaceData.Length, anDstFaceDataVer);

            // Both FCCONV_FAIL and FCCONV_SUCC copy the source bytes into the output, as they are
            // after the call, and return true.
            if (iRet == FCCONV_FAIL)
            {
                abytSrcFaceData.CopyTo(abytDstFaceData, 0);
                return true;
            }
            else if (iRet == FCCONV_SUCC)
            {
                abytSrcFaceData.CopyTo(abytDstFaceData, 0);
                return true;
            }
            else
            {
                // Any other code, such as FCCONV_NOSUP, returns false, and the output array stays
                // zero-filled. The caller then skips that face.
                return false;
            }
        }
        #endregion

        #endregion
    }
}

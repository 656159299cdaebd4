/*
 * Turns operator requests into pending commands for biometric terminals, told apart by the
 * DeviceModel strings Smart1, Smart2 (with its V536 series handled separately), Smart3 and U
 * Series. Each public operation resolves the selected devices from IDs or serial numbers and
 * branches on the model. It then builds that model's payload as a binary frame written out as
 * '$'-separated decimals, as Base64 JSON, or as tab-separated text, and stores it through
 * DeviceDAL with status Pending. UploadUsers is the largest path: it walks devices by employees,
 * gathers Smart1 and Smart3 rows for one bulk insert, and hands Smart2, V536 and U Series work to
 * helpers that insert at once. Smart2 templates whose version differs from the terminal's pass
 * through native converters first.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using ralroNor.ClassObj;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


#endregion

namespace ralroNor.Data_Access_Layler {
    /// <summary>
    /// Keeps no per-call state beyond its two logging fields. Methods that touch the database
    /// create their own DeviceDAL, EmployeeDAL or SettingsDAL objects locally rather than sharing
    /// one across calls.
    /// </summary>
    public class DeviceManagementOperationDAL : DatabaseGlobal {
        /// <summary>
        /// Result codes compared against the value returned by _FcConvFaceEnrollData inside
        /// ConvFaceDataForCurFK.
        /// </summary>
        public const int FCCONV_SUCC = 0;
        public const int FCCONV_FAIL = 1;
        public const int FCCONV_NOSUP = 2;

        /// <summary>
        /// Success value for each FPCONV_ call that ConvertFpDataForDestFK checks. Any other value
        /// ends that conversion with a false result and an empty output.
        /// </summary>
        public const int FPCONV_ERR_NONE = 0;
        //-------------------------------       

        public const int DATA_VER_70 = 112;
        public const int DATA_VER_80 = 128;
        public const int DATA_VER_89 = 137;

        /// <summary>
        /// Matched in the switch of ConvFaceDataForCurFK against the face_data_ver that the
        /// terminal reports in its stored device info.
        /// </summary>
        public const int FACEDATAVER_100 = 100;
        public const int FACEDATAVER_200 = 200;

        /// <summary>
        /// Version codes handed to _FcConvFaceEnrollData in place of FACEDATAVER_100 and
        /// FACEDATAVER_200 respectively.
        /// </summary>
        public const int VER_FACEINFO_1 = 256; //621
        public const int VER_FACEINFO_2_H = 528; //860

        //--------------------------------
        private LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// Logger named after this class. writeMessage is its only user, so every progress line of
        /// the Smart2 upload goes through it.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Declarations for the native FpDataConv.dll, called from ConvertFpDataForDestFK. P/Invoke
        /// loads the library at the first call, so a missing or unloadable DLL shows up then as an
        /// exception, not when the class is created.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, EntryPoint = "FPCONV_Init")]
        static extern void FPCONV_Init();
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, EntryPoint = "FPCONV_GetFpDataValidity")]

        static extern int FPCONV_GetFpDataValidity(byte[] abytFpData);
        /// <summary>
        /// Returns FPCONV_ERR_NONE on success and reports the source template's version and byte
        /// size through the two ref arguments.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, EntryPoint = "FPCONV_GetFpDataVersionAndSize")]

        static extern int FPCONV_GetFpDataVersionAndSize(byte[] abytFpData, ref int anFpDataVer, ref int anFpDataSize);
        /// <summary>
        /// Reports the byte size of a template of the given version. ConvertFpDataForDestFK uses it
        /// to allocate the converted output.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, EntryPoint = "FPCONV_GetFpDataSize")]

        static extern int FPCONV_GetFpDataSize(int anFpDataVer, ref int anFpDataSize);
        /// <summary>
        /// Converts a source template of one version into the caller's destination array. The
        /// destination must already have the size reported for the target version.
        /// </summary>
        [DllImport("FpDataConv.dll", CharSet = CharSet.Auto, EntryPoint = "FPCONV_Convert")]

        static extern int FPCONV_Convert(int anSrcFpDataVer, byte[] abytSrcFpData, int anDstFpDataVer, byte[] abytDstFpData);


        /// <summary>
        /// Native face converter from FaceDataConv.dll. It takes the data, its length and a
        /// converter version code, and returns one of the FCCONV_ values or some other code.
        /// </summary>
        [DllImport("FaceDataConv.dll", CharSet = CharSet.Auto, EntryPoint = "_FcConvFaceEnrollData")]

        static extern int _FcConvFaceEnrollData(byte[] abytFaceData, int nLength, int anDstFaceDataVer);



        /// <summary>
        /// Dates are checked before any device is touched. Convert.ToDateTime throws on an
        /// unparseable date instead of returning a message.
        /// </summary>
        public string DownloadLogsBySpecificDate(string FromDate, string ToDate, string SerialNumbers) {
            // The checks run in order, so a missing FromDate is reported first even when ToDate is
            // missing as well.
            if (string.IsNullOrWhiteSpace(FromDate)) {
                return "Please Select FromDate.";
            }
            if (string.IsNullOrWhiteSpace(ToDate)) {
                return "Please Select ToDate.";
            }
            // The comparison is on parsed DateTime values rather than on the strings, so equal
            // dates pass and queue a same-day range.
            if (Convert.ToDateTime(FromDate) > Convert.ToDateTime(ToDate)) {
                return "From Date should not be greater than To Date.";
            }
            // Nothing is queued until the three checks above pass. A null SerialNumbers is not
            // checked here and throws at the Split below.
            var htDeviceCommand = new Hashtable();
            var objDeviceDAL = new DeviceDAL();
            // One title covers every command queued in this call and embeds both dates exactly as
            // they were typed.
            var pStrTitle =
                "Download Att logs by From Date -" + FromDate + " and To Date -" + ToDate;
            // pStrCmd is declared outside the loop and is overwritten for each supported model. A
            // model that matches no branch also has no insert branch below, so nothing is queued
            // for it.
            var pStrCmd = "";
            var iDeviceIndex = 0;
            // Each listed serial is looked up separately. Serials not found in the table
            // (BiometricId 0) are skipped without an error.
            foreach (string strSerialNumber in SerialNumbers.Split(',')) {
                // The counter rises for every split entry, whether or not the serial is found in
                // the device table.
                iDeviceIndex++;
                var objBiometrics = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objBiometrics.BiometricId != 0) {
                    // The model string drives both branch chains below and is compared exactly and
                    // case-sensitively.
                    var DeviceModel = objBiometrics.DeviceModel;
                    var cCmdParamText = "";
                    // This first chain only builds the command and its parameter text. The second
                    // chain further down inserts them, except for U Series, which inserts inside
                    // its own branch here.
                    if (DeviceModel == "Smart1") {
                        pStrCmd = "3004";
                        // Smart1 gets a binary query built from an empty employee id and the two
                        // parsed dates, written out by ConvertBytesToString as decimal values
                        // separated by '$'.
                        cCmdParamText = CommonFunction.ConvertBytesToString(CommonFunction
                            .GetRecordByEmployeeIdTime("", Convert.ToDateTime(FromDate),
                                Convert.ToDateTime(ToDate)));
                    }
                    else if (DeviceModel == "Smart2") {
                        var _xPacket = new JObject();
                        // Each bound is formatted by GetFKTimeString14 and stored under begin_time
                        // and end_time in a compact JSON object with no indentation.
                        var begin_time = CommonFunction.GetFKTimeString14(Convert.ToDateTime(FromDate));
                        _xPacket.Add("begin_time", begin_time);
                        var end_time = CommonFunction.GetFKTimeString14(Convert.ToDateTime(ToDate));
                        _xPacket.Add("end_time", end_time);
                        var strBuf = _xPacket.ToString(Formatting.None);
                        var abytBuffer = new byte[] { };
                        // The JSON is framed by CommonFunction.CreateBSCommBufferFromString. The
                        // frame bytes, not the plain JSON text, become the Smart2 parameter text.
                        CommonFunction.CreateBSCommBufferFromString(strBuf, out abytBuffer);
                        pStrCmd = "GET_LOG_DATA";
                        cCmdParamText = CommonFunction.ConvertBytesToString(abytBuffer);
                    }
                    else if (DeviceModel == "Smart3") {
                        // Smart3 receives the dates exactly as they were typed, separated by a
                        // tab.
                        pStrCmd = "DATA QUERY ATTLOG StartTime=" + FromDate + "\tEndTime=" + ToDate;
                    }
                    else if (DeviceModel == "U Series") {
                        // The queued command is findRecords, and HpStrCmd (findRecordsByDate)
                        // fills another argument of AddDeviceCommandHysoon. The JSON itself names
                        // newFindRecords as its interface, so three different names travel with
                        // one command.
                        pStrCmd = "findRecords";
                        var HpStrCmd = "findRecordsByDate";
                        var xPacket = new JObject();
                        xPacket.Add("personId", "-1");
                        // taskNo is the literal text $$DeviceCommandId$$, the same text used by
                        // the other U Series packets in this class.
                        xPacket.Add("taskNo", "$$DeviceCommandId$$");
                        xPacket.Add("interfaceName", "newFindRecords");
                        // U Series takes whole-day bounds, from 00:00:00 on FromDate to 23:59:59
                        // on ToDate. The query is limited to 1000 records from index 0.
                        xPacket.Add("startTime", FromDate + " 00:00:00");
                        // The time suffixes are appended to the typed strings without parsing, so
                        // the dates reach the device in whatever text form the user entered.
                        xPacket.Add("endTime", ToDate + " 23:59:59");
                        xPacket.Add("length", 1000);
                        xPacket.Add("index", 0);
                        xPacket.Add("result", true);
                        var strBuf = xPacket.ToString(Formatting.None);
                        // The JSON is encoded as ASCII and then Base64. Encoding.ASCII turns any
                        // non-ASCII character in the typed dates into '?' before the Base64 step.
                        cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                        objDeviceDAL = new DeviceDAL();
                        // U Series passes pStrCmd as the second and third arguments and HpStrCmd
                        // as the fourth, with the Base64 text last.
                        objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, pStrCmd, pStrCmd, HpStrCmd, strSerialNumber,
                            "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                            cCmdParamText);
                    }

                    // Second chain: inserts what the first chain built. U Series is absent because
                    // it was already inserted above, and a model with no branch falls through both
                    // chains.
                    if (DeviceModel == "Smart1") {
                        objDeviceDAL = new DeviceDAL();
                        // AddDeviceCommandAnviz receives cCmdParamText twice, once right after the
                        // command and once as the final argument.
                        objDeviceDAL.AddDeviceCommandAnviz(pStrTitle, pStrCmd, cCmdParamText, pStrCmd,
                            strSerialNumber,
                            "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                            cCmdParamText);
                    }
                    else if (DeviceModel == "Smart2") {
                        objDeviceDAL = new DeviceDAL();
                        // Smart2 goes through AddDeviceCommandHysoon with an empty third argument,
                        // while the U Series call above repeats the command name there.
                        objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, pStrCmd, "", pStrCmd, strSerialNumber, "Pending",
                            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00", cCmdParamText);
                    }
                    else if (DeviceModel == "Smart3") {
                        // Smart3 uses the generic hashtable insert with no CmdParmStr key, since
                        // its whole command lives in the DeviceCommand text.
                        htDeviceCommand = new Hashtable();
                        htDeviceCommand.Add("Title", pStrTitle);
                        htDeviceCommand.Add("DeviceCommand", pStrCmd);
                        htDeviceCommand.Add("SerialNumber", strSerialNumber);
                        htDeviceCommand.Add("Status", "Pending");
                        htDeviceCommand.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        // The ExecutionDate here is date-only, while the Anviz and Hysoon inserts
                        // above pass the same date with 00:00:00 appended.
                        htDeviceCommand.Add("ExecutionDate", "1900-01-01");
                        objDeviceDAL = new DeviceDAL();
                        objDeviceDAL.AddDeviceCommand(htDeviceCommand, "");
                    }
                }
            }
            // The success text is returned once any entry was processed, even if every serial was
            // unknown or its model unsupported.
            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }
            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Queues upload commands for every selected employee on every selected device. Smart1 and
        /// Smart3 rows are collected in TemplateDataTable and written in a single bulk insert at
        /// the end. Smart2 and U Series commands are inserted immediately by their helpers.
        /// </summary>
        public string UploadUsers(DeviceUploadDeleteOperation objDeviceUploadDeleteOperation) {
            // The operation carries comma-separated employee codes and device IDs. The four flags
            // below decide whether password, fingerprints, face and card reach the devices, and
            // each model branch reads them on its own.
            var strEmployeeCodeInDevices = objDeviceUploadDeleteOperation.EmployeeCodeInDevices;
            var strDevices = objDeviceUploadDeleteOperation.Devices;
            var IsPasswordChecked = objDeviceUploadDeleteOperation.IsPasswordChecked;
            var IsFPChecked = objDeviceUploadDeleteOperation.IsFPChecked;
            var IsFaceCheked = objDeviceUploadDeleteOperation.IsFaceCheked;
            var IsCardChecked = objDeviceUploadDeleteOperation.IsCardChecked;
            // objDeviceDAL is replaced per device and per insert, and the last instance performs
            // the final bulk insert.
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "";
            var pStrCmd = "";
            var SerialNumber = "";
            var DeviceModel = "";
            var DeviceSeries = "";

            var IsAIDevice = false;
            var objSettingsDAL = new SettingsDAL();
            // Read once before the loops and passed unchanged to UploadUsersToDeviceHysoon for
            // every Smart2 employee.
            var IsUseFpDataCovDLL = objSettingsDAL.IsUseFpDataCovDLL();
            var IsUseVerifyType = objSettingsDAL.IsUpdateUseVerifyType();
            // Device ID lists per model are fetched once here and handed to the template queries
            // for every employee, instead of being looked up inside the loops.
            var Smart3DeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart3");
            var Smart2DeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart2");
            var Smart1DeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart1");
            var UDeviceIds = objDeviceDAL.GetDeviceIdsByModel("U Series");
            // This list is narrowed to Smart2 devices of series V536 and feeds the template query
            // inside UploadUsersInBiometricNV536Series.
            var NSversionIds = objDeviceDAL.GetDeviceIdsByModel("Smart2", "V536");
            var Smart3AIDeviceIds = objDeviceDAL.GetDeviceIdsByModel("Smart3");
            // Both counters start at zero and are only compared with zero at the end to choose the
            // result message.
            var iDeviceIndex = 0;
            var iEmployeeIndex = 0;
            // The initial true is replaced below by the IsUploadPrivilege setting before any
            // device is processed.
            var isAddCommand = true;
            // Smart1 and Smart3 rows accumulate here across all devices and employees.
            // CreationDate and ExecutionDate are typed DateTime, so each date string in Rows.Add
            // is converted when the row is added, and an unparseable string would throw at that
            // point.
            var TemplateDataTable = new DataTable();
            TemplateDataTable.Columns.Add("Title", typeof(string));
            TemplateDataTable.Columns.Add("DeviceCommand", typeof(string));
            TemplateDataTable.Columns.Add("SerialNumber", typeof(string));
            TemplateDataTable.Columns.Add("Status", typeof(string));
            TemplateDataTable.Columns.Add("CreationDate", typeof(DateTime));
            TemplateDataTable.Columns.Add("ExecutionDate", typeof(DateTime));
            TemplateDataTable.Columns.Add("CmdParmStr", typeof(string));

            var htTable = new Hashtable();
            htTable.Add("Title", "Title");
            htTable.Add("DeviceCommand", "DeviceCommand");
            htTable.Add("SerialNumber", "SerialNumber");
            htTable.Add("Status", "Status");
            htTable.Add("CreationDate", "CreationDate");
            htTable.Add("ExecutionDate", "ExecutionDate");
            htTable.Add("CmdParmStr", "CmdParmStr");

            // IsUploadPrivilege decides whether the stored privilege is sent. When it is off,
            // Smart1 gets "64" and Smart3 gets no Pri field.
            var blIsConvertHex = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsConvertToHex");
            isAddCommand = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsUploadPrivilege");
            var IsConvertToHexZKLogic = false;
            // The app setting is optional. When present, Convert.ToBoolean accepts only true or
            // false in any letter case and throws on any other text.
            if (ConfigurationManager.AppSettings["IsConvertToHexZKLogic"] !=
                null)
                IsConvertToHexZKLogic =
                    Convert.ToBoolean(ConfigurationManager.AppSettings["IsConvertToHexZKLogic"]);

            // A null or empty device list skips all queueing. The method then performs an empty
            // bulk insert and returns the device message.
            if (!string.IsNullOrEmpty(strDevices)) {
                foreach (var strDevice in strDevices.Split(',')) {
                    if (string.IsNullOrWhiteSpace(strDevice)) continue;
                    objDeviceDAL = new DeviceDAL();
                    // The ID must parse as an integer, or Convert.ToInt32 throws. Nothing in this
                    // method catches it, so collected rows are never bulk inserted, while commands
                    // the helpers already inserted stay queued.
                    var device = objDeviceDAL.GetDeviceDetails(Convert.ToInt32(strDevice));
                    iDeviceIndex++;
                    // The serial number links every queued command to this device, and the model
                    // and series pick the branch for each employee.
                    SerialNumber = device.BiometricSerialNumber;
                    DeviceModel = device.DeviceModel;
                    DeviceSeries = device.DeviceSeries;
                    var DeviceId = device.BiometricId.ToString();
                    // IsAIDevice is looked up per device. In the face step it decides between FACE
                    // template rows and the BIOPHOTO command.
                    IsAIDevice = objDeviceDAL.IsAIDevice(SerialNumber);
                    // A blank model, or the grid placeholder "&nbsp;", is treated as Smart3.
                    if (string.IsNullOrWhiteSpace(DeviceModel) || DeviceModel == "&nbsp;")
                        DeviceModel = "Smart3";
                    // The firmware flag is looked up for every device, but only the Smart1
                    // branches read it, where it picks between the two buffer layouts.
                    var IsSmart1FirmWareNew = objDeviceDAL.IsDeviceNewFirmware(SerialNumber);
                    if (!string.IsNullOrEmpty(strEmployeeCodeInDevices)) {
                        var htDeviceCommand = new Hashtable();
                        foreach (var staffPIN in strEmployeeCodeInDevices.Split(',')) {
                            // Blank entries from doubled or trailing commas are skipped and do not
                            // count as employees.
                            if (string.IsNullOrWhiteSpace(staffPIN)) continue;
                            // iEmployeeIndex counts per device, so it equals employees × devices.
                            // It is only tested for zero.
                            iEmployeeIndex++;
                            var employeeDAL = new EmployeeDAL();
                            // Two lookups run per employee and device. The first supplies the
                            // name, and the second supplies the card, password and privilege.
                            var _objStaff = employeeDAL.GetEmployeeDetailsByEmployeeCodeInDevice(staffPIN);
                            var objemployee = employeeDAL.GetEmployeeBioDetailsByEmployeeId(staffPIN);
                            var StaffName = _objStaff.StaffName;
                            // A non-blank EmployeeName on the operation replaces the stored name
                            // for every employee in the list, not only the first.
                            if (!string.IsNullOrWhiteSpace(objDeviceUploadDeleteOperation.EmployeeName)) {
                                StaffName = objDeviceUploadDeleteOperation.EmployeeName;
                            }
                            // idd is the in-device employee code. It is used as the PIN or user id
                            // in every payload built below.
                            var idd = staffPIN;

                            // A null stored card becomes an empty string, so the later Trim,
                            // Contains and Length calls do not throw.
                            var cardnumber = objemployee.CardNumber == null ? "" : objemployee.CardNumber;
                            // Likewise, a non-blank operation CardNumber is sent as the card of
                            // every listed employee.
                            if (!string.IsNullOrWhiteSpace(objDeviceUploadDeleteOperation.CardNumber)) {
                                cardnumber = objDeviceUploadDeleteOperation.CardNumber;
                            }

                            // A null stored password becomes an empty string before it is placed
                            // into any payload.
                            var bioPassword = objemployee.Password == null ? "" : objemployee.Password;
                            var Privi = objemployee.Privilege.ToString();

                            // The title is set per employee because the fingerprint and face steps
                            // below overwrite it with their own titles.
                            pStrTitle = "Upload User " + idd;
                            // The V536 check must come before the general Smart2 branch, because
                            // both have the model "Smart2".
                            if (DeviceModel == "Smart2" && DeviceSeries == "V536") {
                                // V536 receives the whole user in one JSON packet from its helper.
                                // The shared fingerprint and face steps further down sit in the
                                // final else, so they are not reached for V536.
                                UploadUsersInBiometricNV536Series(idd, StaffName, SerialNumber, cardnumber, bioPassword,
                                    Privi, NSversionIds, isAddCommand, IsPasswordChecked, IsFPChecked, IsFaceCheked,
                                    IsCardChecked);
                            }
                            else if (DeviceModel == "Smart2") {
                                // The Smart2 helper takes its flags in the order face,
                                // fingerprint, card, password, unlike the V536 helper's password,
                                // fingerprint, face, card. The arguments here follow the Smart2
                                // order.
                                UploadUsersToDeviceHysoon(IsUseFpDataCovDLL, idd, StaffName, SerialNumber, cardnumber,
                                    bioPassword, Privi, "2000-01-01", "2050-01-01", Smart2DeviceIds, IsFaceCheked,
                                    IsFPChecked, IsCardChecked, IsPasswordChecked);
                            }
                            else {
                                if (DeviceModel == "Smart1") {
                                    // Smart1 user record: a dictionary of named fields that
                                    // setEmployee or setEmployee_Old packs into bytes. The same
                                    // command code is used by UploadUserExpiration and
                                    // OnlineUserEnrollment.
                                    pStrCmd = "2102";
                                    var cCmdParamText = "";
                                    var item = new Dictionary<string, string>();
                                    item["idd"] = idd;
                                    if (IsPasswordChecked) {
                                        item["passd"] = bioPassword;
                                    }
                                    item["starttime"] = "2010-01-01 23:59:59";
                                    // The validity end is ten years after the moment the command
                                    // is built. The start is a fixed literal.
                                    item["endtime"] = DateTime.Now.AddYears(10).ToString("yyyy-MM-dd HH:mm:ss");
                                    if (IsCardChecked) {
                                        // Smart1 takes the card in decimal, so a card stored in
                                        // the bracketed hex form is turned back into its number
                                        // first. A plain number passes unchanged.
                                        cardnumber = ConvertNumericCardNumber(cardnumber);
                                        item["cardid"] = cardnumber;
                                    }

                                    // The name is packed as it is. Keys the packer does not
                                    // receive, such as passd when the password box is off, are
                                    // simply absent from the dictionary.
                                    item["name"] = StaffName;
                                    item["identity_type"] = "6";
                                    // An empty privilege and a disabled IsUploadPrivilege both
                                    // fall back to "64".
                                    if (string.IsNullOrWhiteSpace(Privi)) {
                                        Privi = "64";
                                    }
                                    if (!isAddCommand) {
                                        Privi = "64";
                                    }
                                    // is_admin carries the stored privilege number as text, or the
                                    // fallback value set just above.
                                    item["is_admin"] = Privi;

                                    // bytBuffer is assigned on both firmware paths, so it is
                                    // always set before it is serialised.
                                    byte[] bytBuffer;
                                    // The firmware flag picks between two byte layouts for the
                                    // same command. setEmployee and setEmployee_Old are not
                                    // interchangeable.
                                    if (IsSmart1FirmWareNew)
                                        bytBuffer = CommonFunction.setEmployee(item);
                                    else
                                        bytBuffer = CommonFunction.setEmployee_Old(item);

                                    // The packed bytes are stored as '$'-separated decimals in
                                    // CmdParmStr, with the command code alone in DeviceCommand.
                                    cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);


                                    // Seven values fill all columns of TemplateDataTable, with the
                                    // serialised bytes in CmdParmStr.
                                    TemplateDataTable.Rows.Add(pStrTitle, pStrCmd, SerialNumber, "Pending",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01", cCmdParamText);
                                }
                                else if (DeviceModel == "Smart3") {
                                    if (isAddCommand) {
                                        // Smart3 commands are tab-separated key=value pairs on one
                                        // line, starting with the PIN. The Pri field is present
                                        // only when privilege upload is enabled.
                                        pStrCmd = "DATA UPDATE USERINFO PIN=" + idd + "\tName=" + StaffName + "\tPri=" + Privi;
                                    }
                                    else {
                                        pStrCmd = "DATA UPDATE USERINFO PIN=" + idd + "\tName=" + StaffName;
                                    }
                                    // An empty stored password is still sent, as an empty Passwd=
                                    // field.
                                    if (IsPasswordChecked) {
                                        pStrCmd = pStrCmd + "\tPasswd=" + bioPassword;
                                    }
                                    if (IsCardChecked) {
                                        // A card stored as "&nbsp;" (grid placeholder text) is
                                        // sent as an empty Card= field instead of the literal
                                        // text.
                                        if (cardnumber != "&nbsp;") {
                                            // hexCard starts as the stored card, so the card goes
                                            // out unchanged when neither conversion setting
                                            // applies.
                                            var hexCard = cardnumber;
                                            // Only plain numeric cards longer than 6 characters,
                                            // with no letters and no brackets, are converted.
                                            // Bracketed or alphanumeric values are sent as stored.
                                            if ((cardnumber.Trim() != "") & blIsConvertHex) {
                                                if ((!cardnumber.Contains("[") && !cardnumber.Contains("]")) &&
                                                    (!Regex.IsMatch(cardnumber, @"[a-zA-Z]") && cardnumber.Length > 6)) {
                                                    // The card must be all digits here, or
                                                    // Convert.ToInt64 throws. Example: 12345678 is hex
                                                    // bc614e, whose reversed pairs give 4e61bc, which is
                                                    // padded and bracketed to [4e61bc0000].
                                                    ConvertToHex(Convert.ToInt64(cardnumber), ref hexCard);
                                                }
                                                else {
                                                    hexCard = cardnumber;
                                                }
                                            }

                                            #region 14May

                                            // When the IsConvertToHexZKLogic app setting is true,
                                            // this overrides the hex value from ConvertToHex
                                            // above. Example: 1234567 gives "12D687", then
                                            // "87D612" plus "0000", so the card becomes
                                            // "[87D6120000]". Longer hex values keep all their
                                            // bytes, and values that are not whole numbers are
                                            // sent as they are.
                                            if ((cardnumber.Trim() != "") && IsConvertToHexZKLogic &&
                                                (!cardnumber.Contains("[") && !cardnumber.Contains("]"))) {
                                                long zkCard;
                                                // TryParse leaves hexCard untouched when the card is
                                                // not a whole number that fits in a long.
                                                if (long.TryParse(cardnumber, out zkCard)) {
                                                    hexCard = CommonFunction.ToZKCardHex(zkCard);
                                                }
                                            }

                                            #endregion

                                            // The card field comes last in the USERINFO line,
                                            // after any password field.
                                            pStrCmd = pStrCmd + "\tCard=" + hexCard;
                                        }
                                        else {
                                            pStrCmd += "\tCard=";
                                        }
                                    }

                                    // Smart3 rows carry their whole command in the text, so
                                    // CmdParmStr is an empty string.
                                    TemplateDataTable.Rows.Add(pStrTitle, pStrCmd, SerialNumber, "Pending",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01", "");
                                }
                                else if (DeviceModel == "U Series") {
                                    // U Series users, faces and photos are queued entirely inside
                                    // this helper. The continue skips the shared fingerprint, face
                                    // and Get User Info steps below.
                                    UploadUsersInBiometricUSeries(SerialNumber, idd, idd, StaffName, bioPassword,
                                        cardnumber,
                                        UDeviceIds, IsPasswordChecked, IsFPChecked, IsFaceCheked, IsCardChecked);
                                    continue;
                                }

                                objDeviceDAL = new DeviceDAL();
                                // Only Smart1, Smart3 and models with no branch above reach this
                                // point. For a model with no branch the fingerprint loop matches
                                // neither model and queues nothing.
                                if (IsFPChecked) {
                                    var objEmployeeDAL = new EmployeeDAL();
                                    var strFingerData = "";
                                    var EmployeeDetail = "";
                                    string strManageCodes = "";
                                    var privilege = "";

                                    // Smart1 templates come from the Smart1 device list and every
                                    // other model's from the Smart3 list. In both calls '$'
                                    // separates the entries.
                                    if (DeviceModel == "Smart1") {
                                        objEmployeeDAL.GetEmployeeTemplates_AllModel(idd, ref EmployeeDetail,
                                            ref strFingerData, ref strManageCodes, ref privilege, Smart1DeviceIds, "$",
                                            false);
                                    }
                                    else {
                                        objEmployeeDAL.GetEmployeeTemplates_AllModel(idd, ref EmployeeDetail,
                                            ref strFingerData, ref strManageCodes, ref privilege, Smart3DeviceIds, "$",
                                            false);
                                    }
                                    // Templates and finger IDs come back '$'-separated and
                                    // index-aligned. Position iEng in engTemplates belongs with
                                    // position iEng in fingerIds.
                                    var engTemplates =
                                        strFingerData.Split('$');
                                    // fingerIds[iEng] is read without a bounds check, so fingerIds
                                    // must have at least as many entries as engTemplates.
                                    var fingerIds = EmployeeDetail.Split('$');
                                    for (var iEng = 0; iEng < engTemplates.Length; iEng++) {
                                        if (engTemplates[iEng] == "&nbsp;") continue;
                                        if (engTemplates[iEng] == "") continue;
                                        // Entries with an empty finger ID or template are skipped.
                                        // The "&nbsp;" placeholder is skipped too.
                                        if (string.IsNullOrWhiteSpace(fingerIds[iEng])) continue;
                                        if (string.IsNullOrWhiteSpace(engTemplates[iEng])) continue;
                                        // The title numbers the entry by its position in the list,
                                        // not by its finger ID.
                                        pStrTitle = "Upload User " + idd + " Fingerprint " + iEng;
                                        if (DeviceModel == "Smart1") {
                                            pStrCmd = "2132";
                                            var cCmdParamText = "";
                                            var hexData = engTemplates[iEng].Trim();
                                            var fingerId = fingerIds[iEng];
                                            // Smart1 templates are stored as hexadecimal text and
                                            // converted to bytes before they are packed together
                                            // with the user and finger ID.
                                            var byTemplateData = CommonFunction.string16tobytes(hexData);
                                            byte[] bytBuffer;
                                            if (IsSmart1FirmWareNew)
                                                bytBuffer = CommonFunction.setFinger(idd, fingerId,
                                                    byTemplateData);
                                            else
                                                bytBuffer = CommonFunction.setFinger_Old(idd, fingerId,
                                                    byTemplateData);
                                            cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);
                                            // Each fingerprint becomes its own pending row, so one
                                            // employee with three fingers adds three Smart1 rows
                                            // after the user row.
                                            TemplateDataTable.Rows.Add(pStrTitle, pStrCmd, SerialNumber, "Pending",
                                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01",
                                                cCmdParamText);
                                        }
                                        else if (DeviceModel == "Smart3") {
                                            // Smart3 receives the stored template text directly in
                                            // TMP, keyed by the finger ID in FID. Trim strips
                                            // surrounding whitespace from the stored text.
                                            pStrCmd = "DATA UPDATE FINGERTMP PIN=" + idd + "\tFID=" + fingerIds[iEng] +
                                                      "\tTMP=" +
                                                      engTemplates[iEng].Trim();
                                            var htFinger = new Hashtable();
                                            TemplateDataTable.Rows.Add(pStrTitle, pStrCmd, SerialNumber, "Pending",
                                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01", "");
                                        }
                                    }
                                }

                                // Face data is gathered independently of the fingerprint step, so
                                // either, both or neither may add rows for the same employee.
                                if (IsFaceCheked) {
                                    var objEmployeeDAL = new EmployeeDAL();
                                    var TAFaceData = "";
                                    var EmployeeDetail = "";
                                    string strManageCodes = "";
                                    string strFaceImages = "";
                                    string strFaceImageLenghts = "";
                                    if (DeviceModel == "Smart1") {
                                        // Face data is read with the model's device list, and the
                                        // results come back as '$'-separated lists.
                                        objEmployeeDAL.GetEmployeeTemplatesFace(idd, Smart1DeviceIds, ref TAFaceData,
                                            ref EmployeeDetail, ref strManageCodes, ref strFaceImages,
                                            ref strFaceImageLenghts);
                                    }
                                    else if (DeviceModel == "Smart3AI") {
                                        objEmployeeDAL.GetEmployeeTemplatesFace(idd, Smart3AIDeviceIds,
                                            ref TAFaceData,
                                            ref EmployeeDetail, ref strManageCodes, ref strFaceImages,
                                            ref strFaceImageLenghts);
                                    }
                                    else {
                                        objEmployeeDAL.GetEmployeeTemplatesFace(idd, Smart3DeviceIds,
                                            ref TAFaceData,
                                            ref EmployeeDetail, ref strManageCodes, ref strFaceImages,
                                            ref strFaceImageLenghts);
                                    }
                                    var aFaceImages = EmployeeDetail.Split('$');
                                    var aFaceIds = TAFaceData.Split('$');
                                    // The three lists are read as face data from EmployeeDetail,
                                    // the FID from TAFaceData and the size from strManageCodes,
                                    // matching the ref order in GetEmployeeTemplatesFace. Keep
                                    // this mapping if that call changes.
                                    var aLenghts = strManageCodes.Split('$');

                                    // The loop runs over the face data entries. aFaceIds[iEng] is
                                    // read without a bounds check, so the ID list must be at least
                                    // as long.
                                    for (var iEng = 0; iEng < aFaceImages.Length; iEng++) {
                                        if (aFaceImages[iEng] == "&nbsp;") continue;
                                        if (aFaceImages[iEng] == "") continue;
                                        if (string.IsNullOrWhiteSpace(aFaceIds[iEng])) continue;
                                        if (string.IsNullOrWhiteSpace(aFaceImages[iEng])) continue;
                                        pStrTitle = "Upload User " + idd + " Face " + iEng;
                                        // When strManageCodes has fewer entries than faces, the
                                        // out-of-range read is caught and SIZE falls back to 1648.
                                        var lenght = "1648";
                                        try {
                                            lenght = aLenghts[iEng];
                                        }
                                        catch (Exception) {
                                        }

                                        // Example for PIN 7, FID 0 and the default size: PIN=7,
                                        // FID=0, SIZE=1648, VALID=1 and TMP with the trimmed data,
                                        // each separated by a tab.
                                        pStrCmd = "DATA UPDATE FACE PIN=" + idd + "\tFID=" + aFaceIds[iEng] +
                                                  "\tSIZE=" + lenght + "\tVALID=1\tTMP=" +
                                                  aFaceImages[iEng].Trim();
                                        // AI devices get no FACE template rows. They receive the
                                        // BIOPHOTO command below instead.
                                        if (!IsAIDevice) {
                                            var htFace = new Hashtable();
                                            // This row supplies six values, so CmdParmStr is left
                                            // null for face commands.
                                            TemplateDataTable.Rows.Add(pStrTitle, pStrCmd, SerialNumber, "Pending",
                                                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01");
                                        }
                                    }

                                    // Upload Photo for AI Devices
                                    if (IsAIDevice) {
                                        // In cloud mode the photo is read from the per-account
                                        // folder named by the session DBName. On a local install
                                        // it comes from the application's EmployeeProfilePic
                                        // folder.
                                        var sFilePath = objSettingsDAL.GetRootAllAccountAppFolder() +
                                                        System.Web.HttpContext.Current.Session["DBName"]?.ToString() +
                                                        "\\EmployeeProfilePic\\" + idd + ".jpg";
                                        // Outside cloud mode the path is rebuilt from the
                                        // application base directory, replacing the per-account
                                        // folder path computed just above.
                                        if (!DatabaseGlobal.IsCloudApp) {
                                            sFilePath = AppDomain.CurrentDomain.BaseDirectory +
                                                        "\\EmployeeProfilePic\\" + idd + ".jpg";
                                        }

                                        // A missing photo file queues nothing for the photo and
                                        // raises no error.
                                        if (File.Exists(sFilePath)) {
                                            try {
                                                pStrTitle = "Upload User " + idd + " Photo UserPic";
                                                // The file is expected to hold "size$base64content".
                                                // The size goes into Size= and the content into
                                                // Content=. A file without '$' throws at [1] and is
                                                // silently skipped.
                                                string userBase64Data = File.ReadAllText(sFilePath);
                                                // Each WriteAllText replaces DeviceDAL.txt, so only
                                                // the last value written (the content) is left in
                                                // it.
                                                File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "DeviceDAL.txt", userBase64Data + Environment.NewLine);
                                                // Split('$')[0] is the text before the first '$',
                                                // and [1] is the text up to the second '$', so a
                                                // second '$' in the file would cut the content
                                                // short.
                                                var userPhotoSize = userBase64Data.Split('$')[0].Trim();
                                                File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "DeviceDAL.txt", userPhotoSize + Environment.NewLine);
                                                var userPhotoContent = userBase64Data.Split('$')[1].Trim();
                                                File.WriteAllText(AppDomain.CurrentDomain.BaseDirectory + "DeviceDAL.txt", userPhotoContent + Environment.NewLine);
                                                string pstrCmdUserInfo =
                                                    "DATA UPDATE BIOPHOTO PIN=" + idd +
                                                    "\tFileName=" + idd + ".jpg" +
                                                    "\tType=9" +
                                                    "\tSize=" + userPhotoSize +
                                                    "\tContent=" + userPhotoContent;
                                                // The BIOPHOTO row, like the face rows, supplies six
                                                // values and leaves CmdParmStr null.
                                                TemplateDataTable.Rows.Add(pStrTitle, pstrCmdUserInfo, SerialNumber,
                                                    "Pending",
                                                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01");
                                            }
                                            catch (Exception) {
                                            }
                                        }
                                    }
                                }

                                // After the data commands, Smart3 and Smart1 queue a Get User Info
                                // query for the same PIN. The Smart3 hashtable is built but not
                                // inserted.
                                htDeviceCommand = new Hashtable();
                                if (DeviceModel == "Smart3") {
                                    // The Smart3 query's title and command are built into the
                                    // hashtable, but no row is added to TemplateDataTable for it.
                                    pStrTitle = "Get User Info " + idd;
                                    pStrCmd = "DATA QUERY USERINFO PIN=" + idd;
                                    htDeviceCommand = new Hashtable();
                                    htDeviceCommand.Add("Title", pStrTitle);
                                    htDeviceCommand.Add("DeviceCommand", pStrCmd);
                                    htDeviceCommand.Add("SerialNumber", SerialNumber);
                                    htDeviceCommand.Add("Status", "Pending");
                                    htDeviceCommand.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                    htDeviceCommand.Add("ExecutionDate", "1900-01-01");
                                }
                                else if (DeviceModel == "Smart1") {
                                    // Smart1 follows with a query for the same PIN, packed by
                                    // getEmployee or getEmployee_Old to match the layout used for
                                    // the upload.
                                    pStrCmd = "2002";
                                    pStrTitle = " Get User Info " + idd;
                                    byte[] bytBuffer;
                                    if (IsSmart1FirmWareNew)
                                        bytBuffer = CommonFunction.getEmployee(idd);
                                    else
                                        bytBuffer = CommonFunction.getEmployee_Old(idd);

                                    var cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);
                                    // This query row is added after the user, fingerprint and face
                                    // rows, so in the table it follows the data it reads back.
                                    TemplateDataTable.Rows.Add(pStrTitle, pStrCmd, SerialNumber, "Pending",
                                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01", cCmdParamText);
                                }
                            }
                        }
                    }
                }
            }

            // The rows are written in one bulk call. htTable maps each DataTable column to a
            // column of the same name in DeviceCommands.
            objDeviceDAL.AddDeviceCommandBulkInsert(TemplateDataTable, "DeviceCommands", htTable);
            TemplateDataTable.Dispose();
            // The device check comes before the employee check, so "no device" is reported even
            // when no employee was selected either.
            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }
            // Because iEmployeeIndex grows once per employee per device, any single employee on
            // any device is enough to pass this check.
            if (iEmployeeIndex == 0) {
                return "Please select atleast one Employee.";
            }
            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Sends one V536 SET_USER_INFO JSON packet that carries card, password, fingerprints, face
        /// and photo inline. No binary blobs are used.
        /// </summary>
        public void UploadUsersInBiometricNV536Series(string EmployeeCodeInDevice, string EmployeeName,
            string SerialNumber, string CardNumber, string BioPassword, string Privilege, string NV536SeriesDeviceIds,
            bool IsUploadPrivilege, bool IsPasswordChecked, bool IsFPChecked, bool IsFaceCheked, bool IsCardChecked) {
            // Title and command are fixed. The command name fills both command arguments of the
            // insert.
            var pStrTitle = "Upload User " + EmployeeCodeInDevice;
            var pStrCmd = "SET_USER_INFO";
            var hdPStrCmd = "SET_USER_INFO";

            var objEmployeeDAL = new EmployeeDAL();
            var EmployeeDetail = "";
            var strFingerData = "";
            var strFaceTemplates = "";
            var strManageCodes = "";
            // The ',' separator makes EmployeeDetail the backup numbers and strFingerData the
            // matching template data, both index-aligned.
            objEmployeeDAL.GetEmployeeTemplates_AllModel(EmployeeCodeInDevice, ref EmployeeDetail, ref strFingerData,
                ref strManageCodes, ref strFaceTemplates, NV536SeriesDeviceIds, ",", false);

            // Both validity dates use the compact yyyyMMdd form and are computed from the current
            // time when the command is built.
            var startTime = DateTime.Now.AddYears(-3).ToString("yyyyMMdd");
            var endTime = DateTime.Now.AddYears(10).ToString("yyyyMMdd");

            // An unchecked card box sends an empty card string rather than leaving the key out.
            if (!IsCardChecked) {
                CardNumber = "";
            }

            // An empty privilege, or the "&nbsp;" placeholder, becomes 0. Convert.ToInt16 throws
            // for any other non-numeric value.
            if (string.IsNullOrWhiteSpace(Privilege) || Privilege.Contains("&nbsp;")) {
                Privilege = "0";
            }

            // Keys are added in a fixed order. face, photo and fps are added only after the
            // validity dates, and only when data qualifies.
            var _user = new JObject();
            _user.Add("userId", EmployeeCodeInDevice);
            _user.Add("name", EmployeeName);
            _user.Add("privilege", Convert.ToInt16(Privilege));
            _user.Add("card", CardNumber);
            _user.Add("pwd", BioPassword);
            // "vaildStart" and "vaildEnd" are the key names this packet sends. The date window
            // runs from three years back to ten years ahead.
            _user.Add("vaildStart", startTime);
            _user.Add("vaildEnd", endTime);
            // arrFingerdatas is indexed with counter, which follows the backup-number list, so it
            // must have at least as many entries.
            var arrFingerdatas = strFingerData.Split(',');
            var counter = 0;
            var fps = new JArray();
            foreach (string i_enrollment in EmployeeDetail.Split(',')) {
                if (!string.IsNullOrWhiteSpace(i_enrollment)) {
                    // Backup numbers: 0–9 are fingerprints, collected into "fps"; 12 is the face;
                    // 15 is the photo. The photo is sent even when the face box is unchecked.
                    var enrollment = Convert.ToInt16(i_enrollment);
                    if (enrollment >= 0 && enrollment <= 9 && !string.IsNullOrWhiteSpace(arrFingerdatas[counter]) &&
                        IsFPChecked) {
                        // Line breaks are removed from each template before it is added, so every
                        // entry in fps is a single line of text.
                        fps.Add(arrFingerdatas[counter].Replace("\r\n", "").Trim());
                    }

                    // JObject.Add throws if "face" or "photo" is already present. Each backup
                    // number must therefore appear at most once per employee.
                    if (enrollment == 12 && !string.IsNullOrWhiteSpace(arrFingerdatas[counter]) && IsFaceCheked) {
                        _user.Add("face", arrFingerdatas[counter].Replace("\r\n", "").Trim());
                    }

                    if (enrollment == 15 && !string.IsNullOrWhiteSpace(arrFingerdatas[counter])) {
                        _user.Add("photo", arrFingerdatas[counter].Replace("\r\n", "").Trim());
                    }
                }

                // counter advances for every entry, including blank ones, to keep arrFingerdatas
                // aligned with the backup numbers.
                counter++;
            }

            // fps is added only when at least one fingerprint qualified, so a user without
            // fingerprints carries no fps key.
            if (fps.Count > 0) {
                _user.Add("fps", fps);
            }

            // The packet always wraps the user in a users array, even though this method sends
            // exactly one user.
            var arr = new JArray();
            arr.Add(_user);

            var _xPacket = new JObject();
            _xPacket.Add("users", arr);
            var strBuf = _xPacket.ToString(Formatting.None);

            // Unlike the framed Smart2 packets, the UTF-8 JSON bytes are written out directly as
            // '$'-separated decimals, with no length prefix or terminator.
            var cCmdParamText = CommonFunction.ConvertBytesToString(Encoding.UTF8.GetBytes(strBuf));


            var objDeviceDAL = new DeviceDAL();
            // The command is inserted immediately. UploadUsers adds nothing to its bulk table for
            // V536.
            objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, pStrCmd, pStrCmd, hdPStrCmd, SerialNumber,
                "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                cCmdParamText);
        }

        /// <summary>
        /// Queues U Series person/create or person/update, then one face/create or face/update per
        /// stored face. Create or update depends on whether the person or face is already recorded
        /// for this device.
        /// </summary>
        public void UploadUsersInBiometricUSeries(string SerialNumber, string EmployeeCodeInDevice,
            string EmployeeCode, string EmployeeName, string BioPassword,
            string CardNumber, string SeriesBiometricIds, bool IsPasswordChecked, bool IsFPChecked, bool IsFaceCheked,
            bool IsCardChecked) {
            var isPhotoExists = false;
            var HSobjDeviceDAL = new DeviceDAL();
            // In this method pStrCmd holds the title text, while hKStrCmd holds the U Series
            // interface name.
            var pStrCmd = "Upload User " + EmployeeCodeInDevice;
            var hKStrCmd = "person/create";
            var cCmdParamText = string.Empty;
            var xPacket = new JObject();
            // The person id on the device is the in-device employee code, and the same code is the
            // personId of every face packet below.
            xPacket.Add("id", EmployeeCodeInDevice);
            xPacket.Add("name", EmployeeName);
            // idcardNum is always sent, as an empty string when the card is unchecked or blank, so
            // an update clears any card on the device.
            if (IsCardChecked && !string.IsNullOrWhiteSpace(CardNumber)) {
                xPacket.Add("idcardNum", CardNumber);
            }
            else {
                xPacket.Add("idcardNum", "");
            }

            xPacket.Add("iDNumber", "");
            // These permission fields are sent as JSON numbers. OnlineUserEnrollment and
            // PhotoUploadInBiometric send the same fields as strings.
            xPacket.Add("facePermission", 2);
            xPacket.Add("idCardPermission", 2);
            xPacket.Add("faceAndCardPermission", 1);
            xPacket.Add("iDPermission", 2);
            xPacket.Add("tag", "");
            xPacket.Add("phone", "");
            // password and passwordPermission are added only for a non-empty password. Otherwise
            // they are left out, not cleared.
            if (!string.IsNullOrWhiteSpace(BioPassword)) {
                xPacket.Add("password", BioPassword);
                xPacket.Add("passwordPermission", 2);
            }

            xPacket.Add("role", 0);
            xPacket.Add("type", 1);
            // The serial is resolved to a device ID so that the stored records for this device
            // decide between create and update.
            var DeviceId = HSobjDeviceDAL.GetDeviceIdBySerialNumber(SerialNumber);
            // A person already recorded for this device gets person/update, otherwise
            // person/create. Both wrap the same person object.
            var exists = HSobjDeviceDAL.IsUserExistsInBios(EmployeeCodeInDevice, DeviceId);
            if (exists) {
                hKStrCmd = "person/update";
                var _xPacket = new JObject();
                _xPacket.Add("person", xPacket);
                _xPacket.Add("taskNo", "DeviceCommandId");
                _xPacket.Add("interfaceName", "person/update");
                _xPacket.Add("result", true);
                var strBuf = _xPacket.ToString(Formatting.None);
                // The person packet is encoded as UTF-8 before Base64, so names keep non-ASCII
                // characters. The face packets below use ASCII.
                cCmdParamText = Convert.ToBase64String(Encoding.UTF8.GetBytes(strBuf));

                // The title comes first, then the interface name in all three command positions of
                // the insert.
                HSobjDeviceDAL.AddDeviceCommandHysoon(pStrCmd, hKStrCmd, hKStrCmd, hKStrCmd, SerialNumber,
                    "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                    cCmdParamText);
            }
            else {
                hKStrCmd = "person/create";
                var _xPacket = new JObject();
                _xPacket.Add("person", xPacket);
                _xPacket.Add("taskNo", "DeviceCommandId");
                _xPacket.Add("interfaceName", "person/create");
                _xPacket.Add("result", true);
                var strBuf = _xPacket.ToString(Formatting.None);
                cCmdParamText = Convert.ToBase64String(Encoding.UTF8.GetBytes(strBuf));

                HSobjDeviceDAL.AddDeviceCommandHysoon(pStrCmd, hKStrCmd, hKStrCmd, hKStrCmd, SerialNumber,
                    "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                    cCmdParamText);
            }

            var strFaceIds = "";
            var strFaceTemplates = "";
            // Face templates are loaded only when the face box is checked. Otherwise the lists
            // split to a single empty entry and the loop does nothing.
            if (IsFaceCheked) {
                HSobjDeviceDAL.GetEmployeeTemplates_USeriesModel(EmployeeCodeInDevice, ref strFaceIds, ref strFaceTemplates,
                    SeriesBiometricIds, ",");
            }

            // strFaceTmpArr[iEng] is read for every face ID, so the template list must be at least
            // as long as the ID list.
            var strFaceTmpArr = strFaceTemplates.Split(',');
            var strFaceIdArr = strFaceIds.Split(',');
            var faceId = "";
            var ImageString = "";
            if (strFaceIdArr != null) {
                for (var iEng = 0; iEng < strFaceIdArr.Length; iEng++) {
                    if (strFaceTmpArr[iEng] == "&nbsp;") continue;
                    if (strFaceTmpArr[iEng] == "") continue;
                    if (string.IsNullOrWhiteSpace(strFaceIdArr[iEng])) continue;
                    if (string.IsNullOrWhiteSpace(strFaceTmpArr[iEng])) continue;
                    // isPhotoExists is only ever set to false, so the profile-photo block below
                    // does not run.
                    isPhotoExists = false;
                    faceId = strFaceIdArr[iEng];
                    ImageString = strFaceTmpArr[iEng];
                    if (!string.IsNullOrWhiteSpace(ImageString)) {
                        pStrCmd = "Upload User " + EmployeeCodeInDevice + " Face";
                        // Each face is checked on its own. A face ID already recorded for this
                        // person and device gets face/update, otherwise face/create.
                        if (HSobjDeviceDAL.IsUserFaceExistsUSeries(EmployeeCodeInDevice, DeviceId, faceId)
                        ) {
                            hKStrCmd = "face/update";
                            var _xPacket = new JObject();
                            _xPacket.Add("personId", EmployeeCodeInDevice);
                            _xPacket.Add("faceId", faceId);
                            // imgBase64 carries the stored template text as it is, without
                            // decoding or re-encoding.
                            _xPacket.Add("imgBase64", ImageString);
                            _xPacket.Add("isEasyWay", true);
                            _xPacket.Add("taskNo", "DeviceCommandId");
                            _xPacket.Add("interfaceName", "face/update");
                            _xPacket.Add("result", true);
                            var strBuf = _xPacket.ToString(Formatting.None);
                            // ASCII is enough for Base64 image text. Any non-ASCII character
                            // elsewhere in the packet would become '?'.
                            cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));

                            HSobjDeviceDAL.AddDeviceCommandHysoon(pStrCmd, hKStrCmd, hKStrCmd, hKStrCmd,
                                SerialNumber,
                                "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                                cCmdParamText);
                        }
                        else {
                            hKStrCmd = "face/create";
                            var _xPacket = new JObject();
                            _xPacket.Add("personId", EmployeeCodeInDevice);
                            _xPacket.Add("faceId", faceId);
                            _xPacket.Add("imgBase64", ImageString);
                            _xPacket.Add("isEasyWay", true);
                            _xPacket.Add("taskNo", "DeviceCommandId");
                            _xPacket.Add("interfaceName", "face/create");
                            _xPacket.Add("result", true);
                            var strBuf = _xPacket.ToString(Formatting.None);
                            cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));

                            HSobjDeviceDAL.AddDeviceCommandHysoon(pStrCmd, hKStrCmd, hKStrCmd, hKStrCmd,
                                SerialNumber,
                                "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                                cCmdParamText);
                        }
                    }
                }
            }

            if (isPhotoExists) {
                var _PhotoPath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos//" + EmployeeCode +
                                 ".jpg";
                var settingsDAL = new SettingsDAL();
                if (settingsDAL.GetCloudApp()) {
                    _PhotoPath = settingsDAL.GetEmployeePhotoCloudPath() + "Employee Photos//" +
                                 HttpContext.Current.Session["DBName"].ToString() + "//" + EmployeeCode + ".jpg";
                }

                if (File.Exists(_PhotoPath)) {
                    ImageString = CommonFunction.getBase64StringFromImagePath(_PhotoPath);
                }

                if (!string.IsNullOrWhiteSpace(ImageString)) {
                    pStrCmd = "Upload User " + EmployeeCodeInDevice + " Face";
                    hKStrCmd = "face/create";
                    var _xPacket = new JObject();
                    _xPacket.Add("personId", EmployeeCodeInDevice);
                    // The face ID is the user code with "12" appended. "12" is the backup number
                    // used for faces elsewhere.
                    _xPacket.Add("faceId", EmployeeCodeInDevice + "12");
                    _xPacket.Add("imgBase64", ImageString);
                    _xPacket.Add("isEasyWay", true);
                    _xPacket.Add("taskNo", "DeviceCommandId");
                    _xPacket.Add("interfaceName", "face/create");
                    _xPacket.Add("result", true);
                    var strBuf = _xPacket.ToString(Formatting.None);
                    cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));

                    HSobjDeviceDAL.AddDeviceCommandHysoon(pStrCmd, hKStrCmd, EmployeeCodeInDevice, hKStrCmd,
                        SerialNumber,
                        "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                        cCmdParamText);
                }
            }
        }

        /// <summary>
        /// Reverses the bracketed byte-swapped form back to a plain decimal number. Example:
        /// "[87D6120000]" loses its brackets and "0000" to give "87D612". The pairs reordered give
        /// "12D687", which is 1234567. Input without both brackets is returned unchanged.
        /// </summary>
        private string ConvertNumericCardNumber(string CardNumber) {
            if (CardNumber.Contains("[") && CardNumber.Contains("]")) {
                // Replace("0000", "") removes every run of four zeros, not only the padding. The
                // Substring calls after it need at least 6 characters left, or they throw.
                CardNumber = CardNumber.Replace("Card=[", "").Replace("[", "").Replace("]", "").Replace("0000", "");
                // Only the first six characters left after the removals are used, reversed pair by
                // pair. Any further characters are dropped.
                CardNumber = CardNumber.Substring(4, 2) + CardNumber.Substring(2, 2) + CardNumber.Substring(0, 2);
                // Base 16 parsing of the six characters throws FormatException if any of them is
                // not a hex digit.
                CardNumber = Convert.ToInt32(CardNumber, 16).ToString();
            }

            return CardNumber;
        }

        /// <summary>
        /// Builds a single SET_USER_INFO packet for a Smart2 terminal. It is a framed JSON header
        /// followed by a binary tail. The header names each blob as "BIN_n", so the numbering in
        /// the JSON must match the order in which blobs are appended to buffer4.
        /// </summary>
        public void UploadUsersToDeviceHysoon(bool IsUseFpDataCovDLL, string EmployeeCodeInDevice, string EmployeeName,
            string SerialNumber,
            string CardNumber, string BioPassword, string Privilege, string FromDate, string ToDate,
            string NSeriesDeviceIds,
            bool IsFaceChecked = true, bool IsFPChecked = true, bool IsCardChecked = true,
            bool IsBioPasswordChecked = true) {
            // Each stage writes a progress line through writeMessage, so the log shows how far an
            // upload got before any exception.
            writeMessage("Upload started");
            var settingsDAL = new SettingsDAL();
            // The UploadUserPhoto master setting is the third of the three conditions for sending
            // a photo.
            var IsPhotoUpload = settingsDAL.GetSettingsScalerBool("MasterSettings", "UploadUserPhoto");
            var pStrTitle = "Upload User " + EmployeeCodeInDevice;
            var pStrCmd = "SET_USER_INFO";
            var objDeviceDAL = new DeviceDAL();

            var objEmployeeDAL = new EmployeeDAL();
            var strEnrollBackupNumbers = "";
            var strFingerData = "";
            var strFaceAlogVersions = "";
            var strFpAlogVersions = "";
            // With a "," separator, these four lists come back index-aligned: backup numbers,
            // template data, FP algorithm versions and face algorithm versions. The loop below
            // relies on the same Index for all four.
            objEmployeeDAL.GetEmployeeTemplates_AllModel(EmployeeCodeInDevice, ref strEnrollBackupNumbers, ref strFingerData,
                ref strFpAlogVersions, ref strFaceAlogVersions, NSeriesDeviceIds, ",", true);
            // The device ID list is logged to show which devices' records supplied the templates.
            writeMessage("NSeriesDeviceIds-" + NSeriesDeviceIds);

            // GetDeviceInfobySerialNumber must return JSON. JObject.Parse throws on empty or
            // invalid text, which aborts the upload for this employee.
            var _deviceInfo =
                JObject.Parse(objDeviceDAL.GetDeviceInfobySerialNumber(SerialNumber));
            // fp_data_ver and face_data_ver are the versions the terminal reports. Stored
            // templates with other versions are converted to them below.
            var fp_data_ver = 0;
            var fk_bin_data_lib = "";
            // A missing fp_data_ver or face_data_ver stays 0. A stored template whose version
            // differs is then sent to ConvertFpDataForDestFK with destination 0, which copies it
            // unchanged. The face converter is called with 0 as given.
            if (_deviceInfo["fp_data_ver"] != null)
                fp_data_ver = Convert.ToInt32(_deviceInfo["fp_data_ver"].ToString());
            var face_data_ver = 0;
            if (_deviceInfo["face_data_ver"] != null)
                face_data_ver = Convert.ToInt32(_deviceInfo["face_data_ver"].ToString());

            if (_deviceInfo["fk_bin_data_lib"] != null)
                fk_bin_data_lib = _deviceInfo["fk_bin_data_lib"].ToString();

            var cCmdParamText = "";
            var _xPacket = new JObject();
            _xPacket.Add("user_id", EmployeeCodeInDevice);
            _xPacket.Add("user_name", EmployeeName);
            // The privilege is sent as the string it arrives as, not as a number.
            _xPacket.Add("user_privilege", Privilege);
            // A photo is referenced only when a backup number 15 exists, the data library is not
            // FKDATAHS100, and the UploadUserPhoto setting is on. The same condition is repeated
            // for BINIndex and for appending the photo bytes, and the three must stay identical.
            if (strEnrollBackupNumbers.Contains("15") && fk_bin_data_lib.ToUpper() != "FKDATAHS100" && IsPhotoUpload) {
                _xPacket.Add("user_photo", "BIN_1");
            }
            // enrollData gathers one entry per kept template, then the password and card markers.
            // Its order sets both the BIN numbering and the blob order.
            var enrollData = new List<EnrollData>();
            // FPs, src_fp_vers and src_face_vers are all indexed by Index, so each must have at
            // least as many entries as the backup-number list.
            var FPs = strFingerData.Split(',');

            var src_fp_vers = strFpAlogVersions.Split(',');
            var src_face_vers = strFaceAlogVersions.Split(',');

            writeMessage("Templates length-" + strFingerData.Split(',').Length);
            writeMessage("BioIds length-" + strEnrollBackupNumbers.Split(',').Length);
            writeMessage("strFPAlogVersions-" + src_fp_vers);
            writeMessage("strFaceAlogVersions-" + src_face_vers);

            var Index = 0;
            // Index must advance on every path, including skips, because it is the shared position
            // in the aligned lists.
            foreach (var strBackupNumber in strEnrollBackupNumbers.Split(',')) {
                if (string.IsNullOrWhiteSpace(strBackupNumber)) {
                    Index++;
                    continue;
                }
                // Convert.ToInt16 throws on a non-numeric backup number. Nothing in this method
                // catches it, so no command is queued for this employee.
                var iBackupNumber = Convert.ToInt16(strBackupNumber);

                // Backup numbers 0–9 are fingerprints and 12 is the face. They are dropped here
                // when their checkbox is off.
                if (!IsFPChecked && iBackupNumber >= 0 && iBackupNumber <= 9) {
                    Index++;
                    continue;
                }

                if (!IsFaceChecked && iBackupNumber == 12) {
                    Index++;
                    continue;
                }
                var _enroll_data = new EnrollData();
                _enroll_data.BackupNumber = Convert.ToInt16(strBackupNumber);
                // Stored template data is kept only in the "n$n$…" decimal form that
                // ConvertStringToBytes parses. Anything without a '$' is skipped.
                if (!FPs[Index].Trim().Contains("$")) {
                    Index++;
                    continue;
                }
                // ConvertStringToBytes turns the stored decimal text back into the template bytes.
                var binTemplateData = CommonFunction.ConvertStringToBytes(FPs[Index].Trim());
                // Convert.ToInt16 throws on an empty or non-numeric version entry. Each stored
                // template therefore needs a version entry in both lists.
                var TemplateFPVersion = Convert.ToInt16(src_fp_vers[Index]);
                var TemplateFaceVersion = Convert.ToInt16(src_face_vers[Index]);
                _enroll_data.bytData = binTemplateData;
                _enroll_data.TemplateFPVersion = TemplateFPVersion;
                _enroll_data.TemplateFaceVersion = TemplateFaceVersion;

                // A stored backup number 15 that passes these checks is kept here with its bytes.
                // It is later written first as the photo blob and left out of enroll_data_array.
                enrollData.Add(_enroll_data);
                Index++;
            }

            writeMessage("First Loop Success-");
            // Backup numbers 10 (password) and 11 (card) carry no template bytes here. Their
            // payloads are framed strings appended after the templates.
            if (IsBioPasswordChecked && !string.IsNullOrWhiteSpace(BioPassword)) {
                // Markers 10 and 11 carry no bytes. They reserve BIN numbers for the framed
                // password and card appended at the end.
                var _PasswordData = new EnrollData();
                _PasswordData.BackupNumber = 10;
                enrollData.Add(_PasswordData);
            }

            if (IsCardChecked && !string.IsNullOrWhiteSpace(CardNumber)) {
                var _enroll_data = new EnrollData();
                _enroll_data.BackupNumber = 11;
                enrollData.Add(_enroll_data);
            }

            var _array = new JArray();
            // BIN_1 is reserved for the photo when one is sent, so the enroll entries start at
            // BIN_2. Otherwise they start at BIN_1.
            var BINIndex = 1;
            if (strEnrollBackupNumbers.Contains("15") && fk_bin_data_lib.ToUpper() != "FKDATAHS100" && IsPhotoUpload) {
                BINIndex = 2;
            }

            writeMessage("Second Loop Success-");
            // Worked example with a photo and stored entries 0, 1, 12 and 15, plus a password: the
            // photo is BIN_1, 0 gets BIN_2, 1 gets BIN_3, 12 gets BIN_4 and 10 gets BIN_5.
            for (var ie = 0; ie < enrollData.Count; ie++) {
                var _enroll_data = new JObject();
                var item = enrollData[ie];
                // Backup number 15 is never listed in enroll_data_array. The photo is referenced
                // only through user_photo.
                if (item.BackupNumber == 15) {
                    continue;
                }

                _enroll_data.Add("backup_number", item.BackupNumber);
                var enroll_data = "BIN_" + Convert.ToString(BINIndex);
                _enroll_data.Add("enroll_data", enroll_data);
                _array.Add(_enroll_data);
                BINIndex = BINIndex + 1;
            }

            writeMessage("Third Loop Success-");
            // enroll_data_array is added only when there is at least one entry. An empty array
            // would otherwise still be serialised.
            if (enrollData.Count > 0) {
                _xPacket.Add("enroll_data_array", _array);
            }

            // The header is serialised before any blob is built, so it refers to BIN numbers only.
            // The bytes follow in the same order.
            var strBuf = _xPacket.ToString(Formatting.None);
            var buffer4 = new byte[] { };
            var buffer5 = new byte[] { };
            // Photo bytes go first so that they occupy BIN_1, ahead of every template.
            for (var ie = 0; ie < enrollData.Count; ie++) {
                var item = enrollData[ie];
                if (item.BackupNumber == 15 && fk_bin_data_lib.ToUpper() != "FKDATAHS100" && IsPhotoUpload) {
                    CommonFunction.AppendBinData(ref buffer4, item.bytData);
                }
            }

            for (var ie = 0; ie < enrollData.Count; ie++) {
                var item = enrollData[ie];
                // Password, card and photo are skipped here. Photo bytes were added above, and
                // password and card are appended later as framed strings, in the same order as the
                // enroll entries (10 before 11).
                if (item.BackupNumber == 10 || item.BackupNumber == 11 || item.BackupNumber == 15) continue;

                // Convert Templates Data
                if (item.BackupNumber >= 0 && item.BackupNumber <= 9) {
                    // A template is converted only when its stored algorithm version differs from
                    // the one the device reports. Matching versions pass through unchanged.
                    if (item.TemplateFPVersion != fp_data_ver) {
                        if (!ConvertFpDataForDestFK(item.bytData, fp_data_ver, out var ConvertedData)) continue;
                        // The converted bytes replace the stored ones in the list entry, so the
                        // template appended below has the terminal's version.
                        item.bytData = ConvertedData;
                    }
                }
                else if (item.BackupNumber == 12) {
                    if (item.TemplateFaceVersion != face_data_ver) {
                        // Face templates go through ConvFaceDataForCurFK with the version the
                        // terminal reports.
                        if (!ConvFaceDataForCurFK(item.bytData, face_data_ver, out var ConvertedData)) continue;
                        item.bytData = ConvertedData;
                    }
                }

                // Each kept template is appended through CommonFunction.AppendBinData, in
                // enrollData order.
                CommonFunction.AppendBinData(ref buffer4, item.bytData);
            }

            writeMessage("Fourth Loop Success-");

            // The password frame is appended before the card frame, matching the order in which 10
            // and 11 were added to enrollData and so their BIN numbers.
            if (IsBioPasswordChecked && !string.IsNullOrWhiteSpace(BioPassword)) {
                var byteBioPassword = new byte[] { };
                CreateBSCommBufferFromString(BioPassword, out byteBioPassword);
                // ConcateByteArray appends the framed password after the templates, giving it the
                // BIN number after the last template.
                ConcateByteArray(ref buffer4, byteBioPassword);
            }

            if (IsCardChecked && !string.IsNullOrWhiteSpace(CardNumber)) {
                var byteBioPassword = new byte[] { };
                CreateBSCommBufferFromString(CardNumber, out byteBioPassword);
                ConcateByteArray(ref buffer4, byteBioPassword);
            }


            writeMessage("Fifth Loop Success-");

            // The framed JSON header comes first and the binary blobs follow it in a single
            // buffer.
            CreateBSCommBufferFromString(strBuf, out buffer5);

            // buffer5 becomes the header frame followed by the blobs. When buffer4 is empty,
            // ConcateByteArray leaves buffer5 unchanged.
            ConcateByteArray(ref buffer5, buffer4);
            // The combined bytes are stored as '$'-separated decimals in the command's parameter
            // text.
            cCmdParamText = CommonFunction.ConvertBytesToString(buffer5);


            // The employee code fills the third argument of this insert, where the V536 and U
            // Series inserts pass the command name.
            objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, pStrCmd, EmployeeCodeInDevice, pStrCmd, SerialNumber,
                "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                cCmdParamText);

            // SET_USER_PASSTIME is skipped for the FKDATAHS100 and FKDATAHS101 data libraries. For
            // others, validity runs from three years back to ten years ahead, with "1" for all
            // seven days.
            if (fk_bin_data_lib.ToUpper() != "FKDATAHS100" && fk_bin_data_lib.ToUpper() != "FKDATAHS101") {
                pStrTitle = "Set User Pass Time";
                pStrCmd = "SET_USER_PASSTIME";
                _xPacket = new JObject();
                var _arrDays = new JArray();
                var user_id = EmployeeCodeInDevice;
                // The validity window is computed from the current time, from three years back to
                // ten years ahead, as yyyyMMdd strings.
                var startTime = DateTime.Now.AddYears(-3).ToString("yyyyMMdd");
                var endTime = DateTime.Now.AddYears(10).ToString("yyyyMMdd");
                _xPacket.Add("user_id", user_id);
                _xPacket.Add("Valide_Date_start", startTime);
                _xPacket.Add("Valide_Date_end", endTime);
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _xPacket.Add("Week_TimeZone_No", _arrDays);

                // This second packet is framed on its own and queued as a separate command after
                // SET_USER_INFO.
                strBuf = _xPacket.ToString(Formatting.None);
                var Buffer = new byte[] { };
                CreateBSCommBufferFromString(strBuf, out Buffer);

                cCmdParamText = CommonFunction.ConvertBytesToString(Buffer);
                objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, pStrCmd, EmployeeCodeInDevice, pStrCmd, SerialNumber,
                    "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                    cCmdParamText);
            }
            writeMessage("Seventh Loop Success-");
        }

        /// <summary>
        /// Turns a decimal card number into byte-reversed hex, padded to 10 characters and wrapped
        /// in brackets. Example: 1234567 is hex "12d687". The pairs reversed give "87d612", padded
        /// to "87d6120000", and the result is "[87d6120000]". An odd digit count gets a leading
        /// zero first: "12345" is "012345", which becomes "452301" and then "4523010000".
        /// </summary>
        public void ConvertToHex(long strDec, ref string strHex) {
            // Lowercase hex digits with no prefix, so the bracketed result uses lowercase letters.
            strHex = strDec.ToString("x");
            if (strHex.Length % 2 == 1)
                strHex = "0" + strHex;
            var strRevHex = "";
            var chrarr = strHex.ToCharArray();
            // The loop walks from the last character back two at a time and emits each pair in its
            // original order, so only the byte order is reversed.
            for (var i = chrarr.Length - 1; i <= chrarr.Length - 1 & i > -1; i = i - 2) {
                try {
                    // With an even length, i visits the odd positions (5, 3 and 1 for six digits),
                    // so each step emits chrarr[i - 1] and then chrarr[i].
                    strRevHex += chrarr[i - 1];
                }
                catch (Exception ex) {
                }

                strRevHex += chrarr[i];
            }

            // Padding only adds characters. A value longer than 10 hex digits keeps its full
            // length.
            var iPad = 10 - strRevHex.Length;
            for (var i = 0; i < iPad; i++) {
                strRevHex += "0";
            }

            // The brackets mark the converted form. ConvertNumericCardNumber looks for both of
            // them to reverse it.
            strHex = "[" + strRevHex + "]";
        }

        /// <summary>
        /// Frames a string for the Smart2 protocol: a 4-byte length from BitConverter
        /// (little-endian on the usual platforms), then the UTF-8 bytes, then a 0 terminator that
        /// the length includes. Example: "ab" gives 03 00 00 00 61 62 00, which is 7 bytes.
        /// </summary>
        public bool CreateBSCommBufferFromString(string asCmdParamText, out byte[] abytBuffer) {
            // abytBuffer starts as four zero bytes, so the empty and failing paths both hand back
            // a zero length.
            abytBuffer = new byte[4];
            Array.Clear(abytBuffer, 0, 4);
            try {
                // An empty string yields only the 4 zero bytes, so the receiver reads a length of
                // 0 with no payload and no terminator.
                if (asCmdParamText.Length == 0) {
                    return true;
                }

                var aTemp = Encoding.UTF8.GetBytes(asCmdParamText);
                // The length counts the terminator, so it is one more than the UTF-8 byte count.
                // Example: 5 payload bytes give a length field of 6.
                var bCmdParamLen = BitConverter.GetBytes(Convert.ToUInt32(aTemp.Length + 1));
                abytBuffer = new byte[4 + aTemp.Length + 1];
                bCmdParamLen.CopyTo(abytBuffer, index: 0);
                aTemp.CopyTo(abytBuffer, index: 4);
                abytBuffer[4 + aTemp.Length] = 0;
                return true;
            }
            catch {
                abytBuffer = new byte[4];
                Array.Clear(abytBuffer, 0, 4);
                return false;
            }
        }

        /// <summary>
        /// Converts one fingerprint template to the version the target terminal reports. The result
        /// is false with an empty output when the source is empty, when the converter rejects the
        /// source, when it reports version 0 or size 0, or when sizing or conversion fails. The
        /// caller then leaves that template out of the packet.
        /// </summary>
        public bool ConvertFpDataForDestFK(byte[] abytSrcFpData, int anDstFpDataVer, out byte[] abytDstFpData) {
            var nSrcFpDataVer = 0;
            var nSrcFpDataSize = 0;
            var nDstFpDataSize = 0;

            abytDstFpData = new byte[0];
            // An empty source returns false before the native library is touched. A null source
            // throws at Length.
            if (abytSrcFpData.Length < 1) return false;

            // The converter library is initialised on every call. Call FPCONV_Init before any
            // other FPCONV_ function.
            FPCONV_Init();

            if (FPCONV_GetFpDataVersionAndSize(abytSrcFpData, ref nSrcFpDataVer, ref nSrcFpDataSize) != FPCONV_ERR_NONE)
                return false;
            // A zero version or zero size from the converter is treated as unreadable data.
            if (nSrcFpDataVer == 0 || nSrcFpDataSize == 0) return false;

            // A destination version of 0 means the device info had no fp_data_ver. In that case,
            // and when the versions already match, the source bytes are copied unchanged instead
            // of converted.
            if (nSrcFpDataVer == anDstFpDataVer || anDstFpDataVer == 0) {
                abytDstFpData = new byte[abytSrcFpData.Length];
                abytSrcFpData.CopyTo(abytDstFpData, index: 0);
                return true;
            }

            // The output buffer is sized from the destination version, not the source, because
            // FPCONV_Convert writes into a caller-allocated array of exactly that size.
            if (FPCONV_GetFpDataSize(anDstFpDataVer, ref nDstFpDataSize) != FPCONV_ERR_NONE) return false;

            abytDstFpData = new byte[nDstFpDataSize];

            // On a conversion error the output is reset to an empty array, so the caller never
            // sees partial bytes.
            if (FPCONV_Convert(nSrcFpDataVer, abytSrcFpData, anDstFpDataVer, abytDstFpData) != FPCONV_ERR_NONE) {
                abytDstFpData = new byte[0];
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps the face version stored on the device (100 or 200) to the converter's own version
        /// code (256 or 528). Any other value goes to the converter unchanged.
        /// </summary>
        public bool ConvFaceDataForCurFK(byte[] abytSrcFaceData, int anDstFaceDataVer, out byte[] abytDstFaceData) {
            // The output is sized from the source before the native call. A null source throws
            // here.
            abytDstFaceData = new byte[abytSrcFaceData.Length];
            // Values other than 100 and 200 pass through the switch untouched, because there is no
            // default case.
            switch (anDstFaceDataVer) {
                case FACEDATAVER_100:
                    anDstFaceDataVer = VER_FACEINFO_1;
                    break;

                case FACEDATAVER_200:
                    anDstFaceDataVer = VER_FACEINFO_2_H;
                    break;
            }

            // The converter receives the source buffer, and the output is then filled from that
            // same buffer. The output therefore always has the source length.
            int nResult = _FcConvFaceEnrollData(abytSrcFaceData, abytSrcFaceData.Length, anDstFaceDataVer);

            // FCCONV_FAIL and FCCONV_SUCC both count as usable and both return a copy of the
            // source. Only other results, such as FCCONV_NOSUP, return false and drop the face
            // template.
            if (FCCONV_FAIL == nResult) {
                abytSrcFaceData.CopyTo(abytDstFaceData, index: 0);
                return true;
            }

            if (FCCONV_SUCC == nResult) {
                abytSrcFaceData.CopyTo(abytDstFaceData, index: 0);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Appends src to dest by replacing dest with a new array. An empty src leaves dest as the
        /// same instance. Example: [1,2] + [3] gives [1,2,3].
        /// </summary>
        public void ConcateByteArray(ref byte[] abytDest, byte[] abytSrc) {
            var anBufLen = abytDest.Length + abytSrc.Length;
            if (abytSrc.Length == 0) return;
            var pbyTarget = new byte[anBufLen];
            // Buffer.BlockCopy copies dest first and then src at offset dest.Length, into the
            // newly allocated array.
            Buffer.BlockCopy(abytDest, 0, pbyTarget, 0, abytDest.Length);
            Buffer.BlockCopy(abytSrc, 0, pbyTarget, abytDest.Length, abytSrc.Length);
            abytDest = pbyTarget;
        }

        /// <summary>
        /// Queues one delete per employee per device. Exceptions are caught and their message
        /// returned as the result text, so a failure partway through keeps the commands already
        /// queued.
        /// </summary>
        public string DeleteUser(DeviceUploadDeleteOperation objDeviceUploadDeleteOperation) {
            try {
                var strEmployeeCodeInDevices = objDeviceUploadDeleteOperation.EmployeeCodeInDevices;
                var strDevices = objDeviceUploadDeleteOperation.Devices;
                var objDeviceDAL = new DeviceDAL();
                var objSettingsDAL = new SettingsDAL();
                // aIntDevices and aIntEmployees only feed the checks at the end. aIntEmployees
                // gets each employee once per device.
                var aIntDevices = new List<string>();
                var aIntEmployees = new List<string>();
                var pStrCmd = "";
                var cCmdParamText = "";
                var SerialNumber = "";

                var DeviceModel = "";
                var DeviceSeries = "";
                int iDeviceIndex = 0;
                int iEmployeeIndex = 0;
                if (!string.IsNullOrWhiteSpace(strDevices)) {
                    foreach (var strDevice in strDevices.Split(',')) {
                        if (string.IsNullOrWhiteSpace(strDevice)) continue;
                        aIntDevices.Add(strDevice);
                        objDeviceDAL = new DeviceDAL();
                        // A non-numeric device ID throws here, and the catch below returns its
                        // message.
                        var _device = objDeviceDAL.GetDeviceDetails(Convert.ToInt32(strDevice));
                        iDeviceIndex++;
                        SerialNumber = _device.BiometricSerialNumber;
                        DeviceModel = _device.DeviceModel;
                        DeviceSeries = _device.DeviceSeries;
                        // The firmware flag selects the Smart1 delete layout.
                        var IsSmart1FirmWareNew = objDeviceDAL.IsDeviceNewFirmware(SerialNumber);
                        if (!string.IsNullOrWhiteSpace(strEmployeeCodeInDevices)) {
                            foreach (var staffPIN in strEmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(staffPIN)) continue;
                                aIntEmployees.Add(staffPIN);
                                iEmployeeIndex++;
                                var EmpCode = staffPIN;
                                // For V536, DELETE_USER is built here and then falls through to
                                // the generic insert below, because the next check excludes V536.
                                if (DeviceModel == "Smart2" && DeviceSeries == "V536") {
                                    // The V536 delete names the users in a JSON array with their
                                    // count. cCmdParamText is the UTF-8 JSON written out as
                                    // '$'-separated decimals.
                                    var _values = new JArray();
                                    _values.Add(EmpCode);
                                    var _xPacket = new JObject();
                                    _xPacket.Add("usersCount", 1);
                                    _xPacket.Add("usersId", _values);
                                    var strBuf = _xPacket.ToString(Formatting.None);
                                    cCmdParamText =
                                        CommonFunction.ConvertBytesToString(Encoding.UTF8.GetBytes(strBuf));
                                    pStrCmd = "DELETE_USER";
                                    pStrCmd = "DELETE_USER";
                                }

                                // Other Smart2 devices use the framed DELETE_USER helper and skip
                                // the generic insert.
                                if (DeviceModel == "Smart2" && DeviceSeries != "V536") {
                                    DeleteUserHysoonCommand(SerialNumber, EmpCode);
                                    continue;
                                }

                                // The hashtable path serves every model except non-V536 Smart2,
                                // each with the command and parameter text set above.
                                var htDeviceCommand = new Hashtable();
                                if (DeviceModel == "Smart1") {
                                    pStrCmd = "2022";
                                    byte[] bytBuffer;
                                    if (IsSmart1FirmWareNew)
                                        bytBuffer = CommonFunction.delEmployee(EmpCode);
                                    else
                                        bytBuffer = CommonFunction.delEmployee_Old(EmpCode);

                                    cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);
                                }
                                else if (DeviceModel == "U Series") {
                                    // The U Series delete packet is Base64 of ASCII JSON naming
                                    // the person id.
                                    pStrCmd = "person/delete";
                                    var _xPacket = new JObject();
                                    _xPacket.Add("id", EmpCode);
                                    _xPacket.Add("taskNo", "DeviceCommandId");
                                    _xPacket.Add("interfaceName", "person/delete");
                                    _xPacket.Add("result", true);
                                    var strBuf = _xPacket.ToString(Formatting.None);
                                    cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                                }
                                else if (DeviceModel == "Smart3") {
                                    // An unrecognised model leaves pStrCmd and cCmdParamText as
                                    // they were for the previous employee or device, and those
                                    // values are inserted again.
                                    pStrCmd = "Data DELETE USERINFO PIN=" + EmpCode;
                                }

                                // The title names the employee code. Every delete row shares the
                                // Pending status and the fixed execution date.
                                htDeviceCommand.Add("Title", "Delete User " + EmpCode);
                                htDeviceCommand.Add("DeviceCommand", pStrCmd);
                                htDeviceCommand.Add("SerialNumber", SerialNumber);
                                htDeviceCommand.Add("Status", "Pending");
                                htDeviceCommand.Add("CreationDate",
                                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                htDeviceCommand.Add("ExecutionDate", "1900-01-01");
                                htDeviceCommand.Add("CmdParmStr", cCmdParamText);
                                objDeviceDAL = new DeviceDAL();
                                objDeviceDAL.AddDeviceCommand(htDeviceCommand, "");
                            }
                        }
                    }
                }


                if (aIntDevices.Count == 0) {
                    return "Please select atleast one Device.";
                }
                else if (aIntEmployees.Count == 0) {
                    return "Please select atleast one Employee.";
                }

                return "Device Commands Submitted successfully.";
            }
            catch (Exception ex) {
                return ex.Message;
            }
        }

        /// <summary>
        /// The Smart2 delete payload is a framed {"user_id": …}, serialised as '$'-separated
        /// decimals.
        /// </summary>
        private void DeleteUserHysoonCommand(string SerialNumber, string EmployeeCodeInDevice) {
            var user_id = EmployeeCodeInDevice;
            var xPacket = new JObject();
            xPacket.Add("user_id", user_id);
            var strBuf = xPacket.ToString(Formatting.None);

            var Buffer = new byte[] { };
            CreateBSCommBufferFromString(strBuf, out Buffer);

            // This call uses the class's own ConvertBytesToString rather than the CommonFunction
            // one.
            var cCmdParamText = ConvertBytesToString(Buffer);

            var pStrCmd = "Delete User " + EmployeeCodeInDevice;
            var hKStrCmd = "DELETE_USER";
            var HSobjDeviceDAL = new DeviceDAL();
            // The employee code fills the third argument, as in the other Smart2 inserts in this
            // class.
            HSobjDeviceDAL.AddDeviceCommandHysoon(pStrCmd, hKStrCmd, EmployeeCodeInDevice, hKStrCmd,
                SerialNumber,
                "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                cCmdParamText);
        }

        /// <summary>
        /// Serialises bytes as decimal values, each followed by '$'. Example: {1, 200} becomes
        /// "1$200$". AppendLine adds CRLF after each value, and the Replace removes it again, so
        /// the output has no line breaks.
        /// </summary>
        private string ConvertBytesToString(byte[] mbytCurEnrollData) {
            var stb = new StringBuilder();
            foreach (var i in mbytCurEnrollData) stb.AppendLine(i + "$");
            return stb.ToString().Replace("\r\n", "");
        }

        /// <summary>
        /// Queues an expiration command for each listed employee on each listed device through
        /// UploadUserExpiration. Any exception, for example from a non-numeric device ID or an
        /// unparseable date, ends the loops and is returned as the message, and commands already
        /// queued stay queued.
        /// </summary>
        public string ExpiredUser(DeviceUploadDeleteOperation objDeviceUploadDeleteOperation) {
            try {
                var strEmployeeCodeInDevices = objDeviceUploadDeleteOperation.EmployeeCodeInDevices;
                var strDevices = objDeviceUploadDeleteOperation.Devices;
                var aIntDevices = new List<string>();
                var aIntEmployees = new List<string>();

                if (!string.IsNullOrWhiteSpace(strDevices)) {
                    foreach (var strDevice in strDevices.Split(',')) {
                        if (string.IsNullOrWhiteSpace(strDevice)) continue;
                        aIntDevices.Add(strDevice);
                        var objDeviceDAL = new DeviceDAL();
                        var _device = objDeviceDAL.GetDeviceDetails(Convert.ToInt32(strDevice));
                        var SerialNumber = _device.BiometricSerialNumber;
                        var DeviceModel = _device.DeviceModel;
                        // A blank model becomes Smart3, which UploadUserExpiration has no branch
                        // for. Such devices queue nothing but still count as selected.
                        if (string.IsNullOrWhiteSpace(DeviceModel) || DeviceModel == "&nbsp;")
                            DeviceModel = "Smart3";
                        var IsSmart1FirmWareNew = objDeviceDAL.IsDeviceNewFirmware(SerialNumber);

                        if (!string.IsNullOrWhiteSpace(strEmployeeCodeInDevices)) {
                            foreach (var strEmployeeCodeInDevice in strEmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(strEmployeeCodeInDevice)) continue;
                                // Employees are recorded before the call, so the employee check
                                // passes even when no command was queued.
                                aIntEmployees.Add(strEmployeeCodeInDevice);
                                UploadUserExpiration(strEmployeeCodeInDevice, DeviceModel, IsSmart1FirmWareNew,
                                    SerialNumber, objDeviceUploadDeleteOperation.ExpiredDate);
                            }
                        }
                    }
                }


                if (aIntDevices.Count == 0) {
                    return "Please select atleast one Device.";
                }
                else if (aIntEmployees.Count == 0) {
                    return "Please select atleast one Employee.";
                }

                return "Device Commands Submitted successfully.";
            }
            catch (Exception ex) {
                return ex.Message;
            }
        }

        /// <summary>
        /// Sets the end of a user's validity. Smart1 uses ExpiredDate at 00:00:00. Smart2 uses it
        /// as yyyyMMdd with a fixed start of 20100101. U Series uses it as a permissions time.
        /// Other models queue nothing.
        /// </summary>
        private void UploadUserExpiration(string EmployeeCodeInDevice, string DeviceModel, bool IsDeviceNewFirmware,
            string SerialNumber, string ExpiredDate) {
            string cStrCmd = "";
            string cCmdParamText = "";

            // A blank code returns before anything is built or inserted.
            if (string.IsNullOrWhiteSpace(EmployeeCodeInDevice)) return;
            var pStrTitle = "Set User Expiration " + EmployeeCodeInDevice;

            var objDeviceDAL = new DeviceDAL();
            if (DeviceModel == "Smart1") {
                cStrCmd = "2102";
                var item = new Dictionary<string, string>();
                item["idd"] = EmployeeCodeInDevice;
                item["starttime"] = "2010-01-01 23:59:59";
                // ExpiredDate is used as given here, so it must already be in the yyyy-MM-dd form
                // the setEmployee layout expects.
                item["endtime"] = ExpiredDate + " 00:00:00";
                byte[] bytBuffer;
                if (IsDeviceNewFirmware)
                    bytBuffer = CommonFunction.setEmployee(item);
                else
                    bytBuffer = CommonFunction.setEmployee_Old(item);

                cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);
                // Smart1 is inserted through InsertCommandInDB with an empty HDeviceCommand.
                InsertCommandInDB(pStrTitle, cStrCmd, "", SerialNumber, cCmdParamText);
            }
            else if (DeviceModel == "Smart2") {
                cStrCmd = "SET_USER_PASSTIME";
                var _xPacket = new JObject();
                var _arrDays = new JArray();
                var user_id = EmployeeCodeInDevice;
                // Smart2 validity starts at a fixed date and ends at ExpiredDate, with all seven
                // day entries set to "1".
                var startTime = "20100101";
                // Convert.ToDateTime throws on an unparseable date. ExpiredUser catches this and
                // returns the message.
                var endTime = Convert.ToDateTime(ExpiredDate).ToString("yyyyMMdd");
                _xPacket.Add("user_id", user_id);
                _xPacket.Add("Valide_Date_start", startTime);
                _xPacket.Add("Valide_Date_end", endTime);
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _arrDays.Add("1");
                _xPacket.Add("Week_TimeZone_No", _arrDays);

                var strBuf = _xPacket.ToString(Formatting.None);
                var Buffer = new byte[] { };
                CreateBSCommBufferFromString(strBuf, out Buffer);

                cCmdParamText = CommonFunction.ConvertBytesToString(Buffer);
                objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, cStrCmd, EmployeeCodeInDevice, cStrCmd,
                    SerialNumber,
                    "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                    cCmdParamText);
            }
            else if (DeviceModel == "U Series") {
                cStrCmd = "person/permissionsCreate";
                var _xPacket = new JObject();
                _xPacket.Add("personId", EmployeeCodeInDevice);
                // U Series gets the parsed ExpiredDate with a time. A date-only input gives
                // 00:00:00.
                _xPacket.Add("time", Convert.ToDateTime(ExpiredDate).ToString("yyyy-MM-dd HH:mm:ss"));
                _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                _xPacket.Add("interfaceName", "person/permissionsCreate");
                _xPacket.Add("result", true);
                var strBuf = _xPacket.ToString(Formatting.None);
                // ASCII JSON, Base64-encoded, as in the other U Series packets.
                cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, cStrCmd, cStrCmd, cStrCmd,
                    SerialNumber,
                    "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "1900-01-01 00:00:00",
                    cCmdParamText);
            }
        }

        /// <summary>
        /// Queues remote enrolment: the user record is created first, then the device is told to
        /// start capturing the FID given on the operation. Both are queued in that order per
        /// employee.
        /// </summary>
        public string OnlineUserEnrollment(DeviceUploadDeleteOperation objDeviceUploadDeleteOperation) {
            var strEmployeeCodeInDevices = objDeviceUploadDeleteOperation.EmployeeCodeInDevices;
            var strDevices = objDeviceUploadDeleteOperation.Devices;
            var pStrTitle = "";
            var aIntDevices = new List<string>();
            var aIntEmployees = new List<string>();
            if (!string.IsNullOrWhiteSpace(strDevices)) {
                foreach (var strDevice in strDevices.Split(',')) {
                    if (string.IsNullOrWhiteSpace(strDevice)) continue;
                    aIntDevices.Add(strDevice);
                    var objDeviceDAL = new DeviceDAL();
                    var _device = objDeviceDAL.GetDeviceDetails(Convert.ToInt32(strDevice));
                    var SerialNumber = _device.BiometricSerialNumber;
                    var DeviceModel = _device.DeviceModel;
                    var IsSmart1FirmWareNew = objDeviceDAL.IsDeviceNewFirmware(SerialNumber.Trim());
                    // A blank or placeholder model is enrolled as Smart3.
                    if (string.IsNullOrWhiteSpace(DeviceModel) || DeviceModel == "&nbsp;")
                        DeviceModel = "Smart3";
                    if (DeviceModel == "Smart1") {
                        if (!string.IsNullOrWhiteSpace(strEmployeeCodeInDevices)) {
                            foreach (var strEmployeeCodeInDevice in strEmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(strEmployeeCodeInDevice)) continue;
                                aIntEmployees.Add(strEmployeeCodeInDevice);
                                var idd = strEmployeeCodeInDevice;
                                var objEmployeeDAL = new EmployeeDAL();
                                // Only the name is looked up. Card, password and stored privilege
                                // are not sent during online enrolment.
                                var StaffName = objEmployeeDAL.GetEmployeeDetailsByEmployeeCodeInDevice(strEmployeeCodeInDevice)
                                    .StaffName;
                                string cStrCmd = "2102";
                                var cCmdParamText = "";
                                var item = new Dictionary<string, string>();
                                item["idd"] = idd;
                                item["starttime"] = "2010-01-01 23:59:59";
                                item["endtime"] = DateTime.Now.AddYears(10).ToString("yyyy-MM-dd HH:mm:ss");
                                item["name"] = StaffName;
                                item["identity_type"] = "6";
                                // The privilege is fixed to "64" here, whatever the stored value.
                                item["is_admin"] = "64";

                                byte[] bytBuffer;
                                if (IsSmart1FirmWareNew)
                                    bytBuffer = CommonFunction.setEmployee(item);
                                else
                                    bytBuffer = CommonFunction.setEmployee_Old(item);

                                cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);
                                pStrTitle = "Upload User " + StaffName;
                                // InsertCommandInDB stores the command code as both DeviceCommand
                                // and HDeviceCommand.
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText);

                                bytBuffer = null;
                                if (IsSmart1FirmWareNew)
                                    bytBuffer = CommonFunction.setEnrollFinger(idd, "1", objDeviceUploadDeleteOperation.FID);
                                else
                                    bytBuffer = CommonFunction.setEnrollFinger_Old(idd, "1", objDeviceUploadDeleteOperation.FID);
                                cCmdParamText = CommonFunction.ConvertBytesToString(bytBuffer);

                                pStrTitle = "Enroll User Online -" + idd;
                                cStrCmd = "2033";
                                // Here the FID, not the command code, fills HDeviceCommand.
                                InsertCommandInDB(pStrTitle, cStrCmd, objDeviceUploadDeleteOperation.FID,
                                    SerialNumber,
                                    cCmdParamText);
                            }
                        }
                    }
                    else if (DeviceModel == "Smart2") {
                        // The device info must be JSON. JObject.Parse throws otherwise, and this
                        // method does not catch it.
                        var _deviceInfo =
                            JObject.Parse(objDeviceDAL.GetDeviceInfobySerialNumber(SerialNumber));
                        var fk_bin_data_lib = "";
                        if (_deviceInfo["fk_bin_data_lib"] != null)
                            fk_bin_data_lib = _deviceInfo["fk_bin_data_lib"].ToString();
                        if (!string.IsNullOrWhiteSpace(strEmployeeCodeInDevices)) {
                            foreach (var strEmployeeCodeInDevice in strEmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(strEmployeeCodeInDevice)) continue;
                                aIntEmployees.Add(strEmployeeCodeInDevice);
                                var user_id = strEmployeeCodeInDevice;
                                var objEmployeeDAL = new EmployeeDAL();
                                var user_name = objEmployeeDAL.GetEmployeeDetailsByEmployeeCodeInDevice(strEmployeeCodeInDevice)
                                    .StaffName;
                                var user_passwd = "";
                                pStrTitle = "Upload User " + user_id;
                                var cStrCmd = "SET_USER_INFO";
                                var _xPacket = new JObject();
                                _xPacket.Add("user_id", user_id);
                                _xPacket.Add("user_name", user_name);
                                // The privilege is the text USER rather than a number.
                                _xPacket.Add("user_privilege", "USER");

                                // This SET_USER_INFO is serialised with default indented
                                // formatting. The other Smart2 packets use Formatting.None.
                                var strBuf = _xPacket.ToString();
                                var Buffer = new byte[] { };
                                CreateBSCommBufferFromString(strBuf, out Buffer);

                                // user_passwd holds each packet's serialised frame in turn, not a
                                // password.
                                user_passwd = CommonFunction.ConvertBytesToString(Buffer);

                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, user_passwd);

                                var _xPacket1 = new JObject();

                                // This is the same library test as in UploadUsersToDeviceHysoon.
                                // FKDATAHS100 and FKDATAHS101 get no pass time command.
                                if (fk_bin_data_lib.ToUpper() != "FKDATAHS100" && fk_bin_data_lib.ToUpper() != "FKDATAHS101") {
                                    pStrTitle = "Set User Pass Time " + user_id;
                                    cStrCmd = "SET_USER_PASSTIME";
                                    _xPacket = new JObject();
                                    var _arrDays = new JArray();

                                    var startTime = DateTime.Now.AddYears(-3).ToString("yyyyMMdd");
                                    var endTime = DateTime.Now.AddYears(10).ToString("yyyyMMdd");
                                    _xPacket.Add("user_id", user_id);
                                    _xPacket.Add("Valide_Date_start", startTime);
                                    _xPacket.Add("Valide_Date_end", endTime);
                                    _arrDays.Add("1");
                                    _arrDays.Add("1");
                                    _arrDays.Add("1");
                                    _arrDays.Add("1");
                                    _arrDays.Add("1");
                                    _arrDays.Add("1");
                                    _arrDays.Add("1");
                                    _xPacket.Add("Week_TimeZone_No", _arrDays);

                                    strBuf = _xPacket.ToString(Formatting.None);
                                    Buffer = new byte[] { };
                                    CreateBSCommBufferFromString(strBuf, out Buffer);

                                    user_passwd = CommonFunction.ConvertBytesToString(Buffer);

                                    objDeviceDAL.AddDeviceCommandHysoon(pStrTitle, cStrCmd, user_id, cStrCmd,
                                        SerialNumber,
                                        "Pending", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                                        "1900-01-01 00:00:00",
                                        user_passwd);
                                }

                                _xPacket1 = new JObject();
                                pStrTitle = "Enroll User Online -" + user_id;
                                cStrCmd = "SET_COMMAND";
                                var _xPacket2 = new JObject();
                                // The SET_COMMAND packet nests user_id and backup_number under
                                // param, with cmd set to enter_enroll.
                                _xPacket1.Add("cmd", "enter_enroll");
                                _xPacket2.Add("user_id", user_id);
                                // FID must parse as Int16, or the call throws and enrolment stops
                                // for the remaining employees.
                                _xPacket2.Add("backup_number", Convert.ToInt16(objDeviceUploadDeleteOperation.FID));
                                _xPacket1.Add("param", _xPacket2);

                                strBuf = _xPacket1.ToString(Formatting.None);
                                Buffer = new byte[] { };
                                CreateBSCommBufferFromString(strBuf, out Buffer);

                                user_passwd = CommonFunction.ConvertBytesToString(Buffer);
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, user_passwd);
                            }
                        }
                    }
                    else if (DeviceModel == "Smart3") {
                        if (!string.IsNullOrWhiteSpace(strEmployeeCodeInDevices)) {
                            foreach (var strEmployeeCodeInDevice in strEmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(strEmployeeCodeInDevice)) continue;
                                aIntEmployees.Add(strEmployeeCodeInDevice);
                                var idd = strEmployeeCodeInDevice;
                                var objEmployeeDAL = new EmployeeDAL();
                                var StaffName = objEmployeeDAL.GetEmployeeDetailsByEmployeeCodeInDevice(strEmployeeCodeInDevice)
                                    .StaffName;
                                string cCmdParamText = "";
                                // Smart3 users are created with Pri=0 and no card or password.
                                string cStrCmd = "DATA UPDATE USERINFO PIN=" + idd + "\tName=" + StaffName +
                                                 "\tPri=0";
                                pStrTitle = "Upload User " + StaffName;
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText);

                                // RETRY=3 and OVERWRITE=1 go with the Smart3 ENROLL_FP command for
                                // the requested finger.
                                cStrCmd = "ENROLL_FP PIN=" + idd + "\tFID=" +
                                          objDeviceUploadDeleteOperation.FID + "\tRETRY=" + 3 + "\tOVERWRITE=" +
                                          1;


                                pStrTitle = "Enroll User Online -" + idd;
                                // Both Smart3 commands have an empty CmdParmStr, because the text
                                // is the command.
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText);
                            }
                        }
                    }
                    else {
                        // Every model other than Smart1, Smart2 and Smart3, U Series included,
                        // takes this branch.
                        if (!string.IsNullOrWhiteSpace(strEmployeeCodeInDevices)) {
                            foreach (var strEmployeeCodeInDevice in strEmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(strEmployeeCodeInDevice)) continue;
                                aIntEmployees.Add(strEmployeeCodeInDevice);
                                var objEmployeeDAL = new EmployeeDAL();
                                var idd = strEmployeeCodeInDevice;
                                var StaffName = objEmployeeDAL.GetEmployeeDetailsByEmployeeCodeInDevice(strEmployeeCodeInDevice)
                                    .StaffName;
                                string cCmdParamText = "";
                                pStrTitle = "Upload User " + idd;

                                var cStrCmd = "person/create";
                                var _xPacket = new JObject();
                                _xPacket.Add("id", idd);
                                _xPacket.Add("name", StaffName);
                                _xPacket.Add("idcardNum", "");
                                _xPacket.Add("iDNumber", "");
                                // The permission values are JSON strings here, while
                                // UploadUsersInBiometricUSeries sends the same fields as numbers.
                                _xPacket.Add("facePermission", "2");
                                _xPacket.Add("idCardPermission", "2");
                                _xPacket.Add("faceAndCardPermission", "1");
                                _xPacket.Add("iDPermission", "2");
                                _xPacket.Add("tag", "");
                                _xPacket.Add("phone", "");
                                var _X = new JObject();
                                _X.Add("person", _xPacket);
                                _X.Add("taskNo", "$$DeviceCommandId$$");
                                _X.Add("interfaceName", "person/create");
                                _X.Add("result", true);
                                cCmdParamText = _X.ToString(Formatting.None);
                                // UTF-8 before Base64 keeps non-ASCII names intact.
                                var cCmdParamText2 = Convert.ToBase64String(Encoding.UTF8.GetBytes(cCmdParamText));
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText2);

                                // For U Series, both person/create and person/update are queued
                                // with the same body, so the record exists whether or not the ID
                                // was already on the device.
                                cStrCmd = "person/update";
                                var _X1 = new JObject();
                                _X1.Add("person", _xPacket);
                                _X1.Add("taskNo", "$$DeviceCommandId$$");
                                _X1.Add("interfaceName", "person/update");
                                _X1.Add("result", true);
                                cCmdParamText = _X1.ToString(Formatting.None);
                                cCmdParamText2 = Convert.ToBase64String(Encoding.UTF8.GetBytes(cCmdParamText));
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText2);


                                pStrTitle = "Enroll User Online - " + idd;
                                var _xPacket1 = new JObject();
                                // The third command is face/takeImg. The operation's FID plays no
                                // part in this branch.
                                cStrCmd = "face/takeImg";
                                _xPacket1.Add("personId", idd);
                                _xPacket1.Add("taskNo", "$$DeviceCommandId$$");
                                _xPacket1.Add("interfaceName", "face/takeImg");
                                _xPacket1.Add("result", true);
                                cCmdParamText = _xPacket1.ToString(Formatting.None);
                                cCmdParamText2 = Convert.ToBase64String(Encoding.ASCII.GetBytes(cCmdParamText));
                                InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText2);
                            }
                        }
                    }
                }
            }

            if (aIntDevices.Count == 0) {
                return "Please select atleast one Device.";
            }
            else if (aIntEmployees.Count == 0) {
                return "Please select atleast one Employee.";
            }

            return "Device Commands Submitted successfully.";
        }

        /// <summary>
        /// Only Smart3 devices (including those with a blank model) count toward iDeviceIndex.
        /// Selecting only other models returns "Please select atleast one Device.".
        /// </summary>
        public string BlockUnBlockUser(DeviceUploadDeleteOperation objDeviceUploadDeleteOperation) {
            string cStrCmd = "";
            string pStrTitle = "";
            var htDeviceCommand = new Hashtable();

            // One DeviceDAL serves the lookups, and a new one is made for each insert.
            var objDeviceDAL = new DeviceDAL();
            var IsSmart1FirmWareNew = false;
            var iDeviceIndex = 0;
            var iEmployeeIndex = 0;
            if (!string.IsNullOrWhiteSpace(objDeviceUploadDeleteOperation.Devices))
                foreach (var strDevice in objDeviceUploadDeleteOperation.Devices.Split(',')) {
                    if (string.IsNullOrWhiteSpace(strDevice)) continue;
                    var _device = objDeviceDAL.GetDeviceDetails(Convert.ToInt32(strDevice));
                    var SerialNumber = _device.BiometricSerialNumber;
                    var DeviceModel = _device.DeviceModel;
                    IsSmart1FirmWareNew = objDeviceDAL.IsDeviceNewFirmware(SerialNumber.Trim());
                    if (string.IsNullOrWhiteSpace(DeviceModel) || DeviceModel == "&nbsp;")
                        DeviceModel = "Smart3";
                    if (DeviceModel == "Smart3") {
                        iDeviceIndex++;
                        if (!string.IsNullOrWhiteSpace(objDeviceUploadDeleteOperation.EmployeeCodeInDevices))
                            foreach (var strEmployeeCodeInDevice in objDeviceUploadDeleteOperation
                                .EmployeeCodeInDevices.Split(',')) {
                                if (string.IsNullOrWhiteSpace(strEmployeeCodeInDevice)) continue;
                                iEmployeeIndex++;
                                // Block and unblock differ only in the TZ value sent with the user
                                // record.
                                if (objDeviceUploadDeleteOperation.IsBlock) {
                                    pStrTitle = "Block User " + strEmployeeCodeInDevice;
                                    cStrCmd = "DATA UPDATE USERINFO PIN=" + strEmployeeCodeInDevice +
                                              "\tTZ=0000005000000000";
                                }
                                else {
                                    pStrTitle = "UnBlock User " + strEmployeeCodeInDevice;
                                    cStrCmd = "DATA UPDATE USERINFO PIN=" + strEmployeeCodeInDevice +
                                              "\tTZ=0000000100000000";
                                }

                                // Hashtable insert with no CmdParmStr key, because the TZ value is
                                // part of the command text.
                                htDeviceCommand = new Hashtable();
                                htDeviceCommand.Add("Title", pStrTitle);
                                htDeviceCommand.Add("DeviceCommand", cStrCmd);
                                htDeviceCommand.Add("SerialNumber", SerialNumber);
                                htDeviceCommand.Add("Status", "Pending");
                                htDeviceCommand.Add("CreationDate",
                                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                htDeviceCommand.Add("ExecutionDate", "1900-01-01");
                                objDeviceDAL = new DeviceDAL();
                                objDeviceDAL.AddDeviceCommand(htDeviceCommand, "");
                            }
                    }
                }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }
            else if (iEmployeeIndex == 0) {
                return "Please select atleast one Employee.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Devices are resolved to serial numbers first. Only employees whose photo file exists are
        /// sent. An empty employee list returns after the first device.
        /// </summary>
        public string PhotoUploadInMachine(DeviceUploadDeleteOperation objDeviceUploadDeleteOperation) {
            var objSettingsDAL = new SettingsDAL();
            var rootFolder = objSettingsDAL.GetRootAllAccountAppFolder();
            var strEmployeeCodeInDevices = objDeviceUploadDeleteOperation.EmployeeCodeInDevices;
            var strDevices = objDeviceUploadDeleteOperation.Devices;
            var objDeviceDAL = new DeviceDAL();
            // The comma-separated IDs are swapped for the matching serial numbers before the
            // loops.
            strDevices = objDeviceDAL.GetDeviceSerialNumbersByIds(strDevices);
            var objEmployeeDAL = new EmployeeDAL();
            if (!string.IsNullOrEmpty(strDevices)) {
                foreach (var _DeviceSerialNumber in strDevices.Split(',')) {
                    if (string.IsNullOrEmpty(_DeviceSerialNumber)) continue;
                    if (!string.IsNullOrEmpty(strEmployeeCodeInDevices)) {
                        foreach (var EmployeeCodeInDevice in strEmployeeCodeInDevices.Split(',')) {
                            if (string.IsNullOrWhiteSpace(EmployeeCodeInDevice)) continue;
                            // The name is fetched because PhotoUploadInBiometric returns without
                            // queuing when the name is blank.
                            var EmployeeName =
                                objEmployeeDAL.GetEmployeeNameByEmployeeCodeInDevice(EmployeeCodeInDevice);
                            var FilePath = AppDomain.CurrentDomain.BaseDirectory + "/Employee Photos/" +
                                           EmployeeCodeInDevice + ".jpg";
                            // In cloud mode the photo is looked up in a subfolder named after the
                            // session DBName.
                            if (DatabaseGlobal.IsCloudApp) {
                                FilePath = AppDomain.CurrentDomain.BaseDirectory + "/Employee Photos/" +
                                           HttpContext.Current.Session["DBName"]?.ToString() + "//" +
                                           EmployeeCodeInDevice + ".jpg";
                            }

                            if (File.Exists(FilePath)) {
                                // The raw file bytes are Base64-encoded. Reorientation and
                                // resizing happen inside PhotoUploadInBiometric.
                                var base64String = Convert.ToBase64String(File.ReadAllBytes(FilePath));
                                // The message PhotoUploadInBiometric returns is not passed on, and
                                // this method reports success once the loops finish.
                                PhotoUploadInBiometric(_DeviceSerialNumber, EmployeeName, EmployeeCodeInDevice,
                                    base64String);
                            }
                        }
                    }
                    else {
                        return "Please select the Employees";
                    }
                }
            }
            else {
                return "Please select the Device";
            }

            return "Command Submitted Successfully";
        }

        /// <summary>
        /// Checks the four arguments in order and returns the first failing message. It then
        /// reshapes the image once and queues photo commands for each matching V536 or U Series
        /// row.
        /// </summary>
        public string PhotoUploadInBiometric(string SerialNumber,
            string EmployeeName, string EmployeeCode, string Base64String) {
            var objDataGridDAL = new DataGridDAL();
            var objDeviceDAL = new DeviceDAL();
            if (string.IsNullOrWhiteSpace(Base64String)) return "Base64String cannot be blank";
            if (string.IsNullOrWhiteSpace(EmployeeCode)) return "EmployeeCode cannot be blank";
            if (string.IsNullOrWhiteSpace(SerialNumber)) return "SerialNumber cannot be blank";
            if (string.IsNullOrWhiteSpace(EmployeeName)) return "EmployeeName cannot be blank";

            // Every photo is re-oriented, resized to 240×320 and re-encoded as JPEG before it is
            // sent, whatever its original format.
            var image = CommonFunction.ResizeImage(
                CommonFunction.ImageOrientation(CommonFunction.ConvertBase64ToImage(Base64String)),
                new Size(240, 320));
            using (var ms = new MemoryStream()) {
                // Re-encoding as JPEG into memory yields the Base64 used by every command below.
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                Base64String = Convert.ToBase64String(ms.ToArray());
            }

            var strSerialNumber = string.Empty;
            // A serial number of "0" drops the serial filter and targets every device with
            // DeviceId > 5. Single quotes are doubled before the value goes into the SQL text.
            if (SerialNumber != "0") {
                strSerialNumber = " AND SerialNumber='" + SerialNumber.Replace("'", "''") + "'";
            }
            var htmlCondition = "SELECT * FROM Devices WHERE DeviceId>5 " + strSerialNumber;
            var objDataTable =
                objDataGridDAL.getDataGridRecordsWithSQL(htmlCondition, "");
            // When no row matches, an error message is returned and nothing is queued.
            if (objDataTable.Rows.Count == 0)
                return "Biometric device not exis with the SerialNumber - " + SerialNumber;
            var pStrTitle = "Upload User " + EmployeeCode;
            foreach (DataRow dr in objDataTable.Rows) {
                var DeviceId = dr["DeviceId"].ToString();
                var DeviceSNo = dr["SerialNumber"].ToString();
                var DeviceSeries = dr["DeviceSeries"].ToString();
                var DeviceInfo = dr["DeviceInfo"].ToString();
                var DeviceModel = dr["DeviceModel"].ToString();

                // Only V536 and U Series rows get commands. Other models in the result set are
                // skipped.
                if (DeviceModel == "Smart2" && DeviceSeries == "V536") {
                    var cStrCmd = "SET_USER_INFO";
                    var _xPacket = new JObject();
                    _xPacket.Add("userId", EmployeeCode);
                    _xPacket.Add("name", EmployeeName);
                    _xPacket.Add("photo", Base64String);
                    // update and photoEnroll are both sent as 1, together with the photo.
                    _xPacket.Add("update", 1);
                    _xPacket.Add("photoEnroll", 1);
                    var _array = new JArray();
                    _array.Add(_xPacket);
                    var _X = new JObject();
                    _X.Add("users", _array);
                    var strBuf = _X.ToString(Formatting.None);

                    var cCmdParamText = CommonFunction.ConvertBytesToString(Encoding.UTF8.GetBytes(strBuf));
                    // Commands are queued against the SerialNumber argument, not each row's
                    // DeviceSNo. With "0" they carry the serial "0".
                    InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText);
                }
                else if (DeviceModel == "U Series") {
                    var _xPacket = new JObject();
                    _xPacket.Add("id", EmployeeCode);
                    _xPacket.Add("name", EmployeeName);
                    _xPacket.Add("idcardNum", "");
                    _xPacket.Add("iDNumber", "");
                    _xPacket.Add("facePermission", "2");
                    _xPacket.Add("idCardPermission", "2");
                    _xPacket.Add("faceAndCardPermission", "1");
                    _xPacket.Add("iDPermission", "2");
                    _xPacket.Add("tag", "");
                    _xPacket.Add("phone", "");

                    // The row's device ID decides between create and update for U Series.
                    var exists = objDeviceDAL.IsUserExistsInBios(EmployeeCode, DeviceId);

                    var _X = new JObject();
                    if (!exists) {
                        var cStrCmd = "person/create";
                        _X.Add("person", _xPacket);
                        _X.Add("taskNo", "$$DeviceCommandId$$");
                        _X.Add("interfaceName", "person/create");
                        _X.Add("result", true);
                        var strBuf = _X.ToString(Formatting.None);

                        var cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                        InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText);
                    }
                    else {
                        var cStrCmd = "person/update";
                        _X.Add("person", _xPacket);
                        _X.Add("taskNo", "$$DeviceCommandId$$");
                        _X.Add("interfaceName", "person/update");
                        _X.Add("result", true);
                        var strBuf = _X.ToString(Formatting.None);

                        var cCmdParamText = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                        InsertCommandInDB(pStrTitle, cStrCmd, cStrCmd, SerialNumber, cCmdParamText);
                    }

                    //Send Photo

                    pStrTitle = "Upload User " + EmployeeCode + " Photo";

                    // After the person command, the photo is queued as face/create, with the
                    // employee code plus "12" as the face ID.
                    var cStrCmd1 = "face/create";
                    _X = new JObject();
                    _X.Add("personId", EmployeeCode);
                    _X.Add("faceId", EmployeeCode + "12");
                    _X.Add("imgBase64", Base64String);
                    _X.Add("isEasyWay", true);


                    _X.Add("taskNo", "$$DeviceCommandId$$");
                    _X.Add("interfaceName", "face/create");
                    _X.Add("result", true);
                    var strBuf1 = _X.ToString(Formatting.None);

                    var cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf1));
                    InsertCommandInDB(pStrTitle, cStrCmd1, cStrCmd1, SerialNumber, cCmdParamText1);
                }
            }
            return "Upload Command Send Successfully.";
        }

        /// <summary>
        /// Stores one Pending command through AddDeviceCommand, with the current time as
        /// CreationDate and the fixed ExecutionDate 1900-01-01. HDeviceCommand and CmdParmStr are
        /// passed as given.
        /// </summary>
        private void InsertCommandInDB(string Title, string DeviceCommand,
            string HDeviceCommand,
            string SerialNumber, string CmdParmStr) {
            var htDeviceCommand = new Hashtable();
            htDeviceCommand.Add("Title", Title);
            htDeviceCommand.Add("DeviceCommand", DeviceCommand);
            htDeviceCommand.Add("HDeviceCommand", HDeviceCommand);
            htDeviceCommand.Add("SerialNumber", SerialNumber);
            htDeviceCommand.Add("Status", "Pending");
            htDeviceCommand.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            htDeviceCommand.Add("ExecutionDate", "1900-01-01");
            htDeviceCommand.Add("CmdParmStr", CmdParmStr);
            var objDeviceDAL = new DeviceDAL();
            objDeviceDAL.AddDeviceCommand(htDeviceCommand, "");
        }

        /// <summary>
        /// Builds one summary row per employee from stored biometric records: privilege name, card,
        /// password flag, fingerprint count, whether a face exists, and whether an AI bio photo
        /// file exists.
        /// </summary>
        public DataTable LoadUsers(DataTable objDataTableEmployees) {
            var objSettingsDAL = new SettingsDAL();
            // cloudFolderPath is a bool from GetCloudApp. It selects which photo path is checked
            // below.
            var cloudFolderPath = objSettingsDAL.GetCloudApp();

            var cloudRootPath = objSettingsDAL.GetRootAllAccountAppFolder();

            var objEmployeeDAL = new EmployeeDAL();
            var FinalDataTable = new DataTable();
            FinalDataTable.Columns.Add("EmployeeCodeInDevice");
            FinalDataTable.Columns.Add("EmployeeCode");
            FinalDataTable.Columns.Add("EmployeeName");
            FinalDataTable.Columns.Add("EmployeeDeviceName");
            FinalDataTable.Columns.Add("CompanySName");
            FinalDataTable.Columns.Add("DepartmentSName");
            FinalDataTable.Columns.Add("LocationCode");
            FinalDataTable.Columns.Add("Privilege");
            FinalDataTable.Columns.Add("DetailedPrivilege");
            FinalDataTable.Columns.Add("FPCount");
            FinalDataTable.Columns.Add("IsPassword");
            FinalDataTable.Columns.Add("CardNumber");
            FinalDataTable.Columns.Add("BioPassword");
            FinalDataTable.Columns.Add("FPs");
            FinalDataTable.Columns.Add("FPIndexes");
            FinalDataTable.Columns.Add("BioVersion");
            FinalDataTable.Columns.Add("IsFaceTmp");
            FinalDataTable.Columns.Add("FaceTmp");
            FinalDataTable.Columns.Add("QRCode");
            FinalDataTable.Columns.Add("AIBioPhoto");


            // Input rows must have the EmployeeCodeInDevice, EmployeeName, EmployeeCode,
            // CompanySName, DepartmentSName and LocationCode columns, or the indexers throw.
            foreach (DataRow dr in objDataTableEmployees.Rows) {
                var idd = dr["EmployeeCodeInDevice"].ToString();
                var FPCount = 0;
                var StaffName = dr["EmployeeName"].ToString();
                var EmployeeCode = dr["EmployeeCode"].ToString();
                var CompanySCode = dr["CompanySName"].ToString();
                var DepartmentSCode = dr["DepartmentSName"].ToString();
                var LocationCode = dr["LocationCode"].ToString();

                var Privilege = "";
                var PrivilegeName = "";
                var CardNumber = "";
                var BioPassword = "";
                var QRCode = "";
                var BioPasswordCaption = "";
                var Bio_Version = "";
                var FinalDataTableRow = FinalDataTable.NewRow();
                FinalDataTableRow["EmployeeCodeInDevice"] = idd;
                // The user FP rows give the fingerprint count and the face flag. The bio rows give
                // privilege, card, password and QR code.
                var EmployeeUserFPsdt = objEmployeeDAL.GetEmployeeUserFPs(idd);
                var EmployeeBioDetailsdt = objEmployeeDAL.GetEmployeeBios(idd);
                string strIsFaceTemplate = "No";
                // An employee with no bio rows keeps the empty defaults, FPCount 0 and face No.
                if ((EmployeeBioDetailsdt != null) && (EmployeeBioDetailsdt.Rows.Count > 0)) {
                    var dbrows = EmployeeBioDetailsdt.Rows[0];
                    Privilege = dbrows["Privilege"].ToString();
                    // Privilege 3 and 14 both show as Super Administrator. Unknown values show as
                    // Common User.
                    if (dbrows["Privilege"].ToString() == "0") PrivilegeName = "Common User";
                    else if (dbrows["Privilege"].ToString() == "1")
                        PrivilegeName = "Administrator";
                    else if (dbrows["Privilege"].ToString() == "2")
                        PrivilegeName = "Enroller";
                    else if (dbrows["Privilege"].ToString() == "3")
                        PrivilegeName = "Super Administrator";
                    else if (dbrows["Privilege"].ToString() == "14")
                        PrivilegeName = "Super Administrator";
                    else
                        PrivilegeName = "Common User";
                    // The blank check runs after PrivilegeName is chosen, so a blank privilege
                    // shows as Common User and is stored as 0.
                    if (string.IsNullOrWhiteSpace(Privilege)) Privilege = "0";
                    CardNumber = dbrows["CardNumber"].ToString();
                    BioPassword = dbrows["BioPassword"].ToString().Trim();
                    QRCode = dbrows["QRCode"].ToString().Trim();
                    // Later rows override the first row's card, password and QR code when they
                    // hold a value. Cards containing "00000" are not used as overrides.
                    foreach (DataRow dritem in EmployeeBioDetailsdt.Rows) {
                        if (!string.IsNullOrWhiteSpace(dritem["CardNumber"].ToString()) &&
                            (!dritem["CardNumber"].ToString().Contains("00000")))
                            CardNumber = dritem["CardNumber"].ToString();
                        if (!string.IsNullOrWhiteSpace(dritem["BioPassword"].ToString()))
                            BioPassword = dritem["BioPassword"].ToString().Trim();
                        if (!string.IsNullOrWhiteSpace(dritem["QRCode"].ToString()))
                            QRCode = dritem["QRCode"].ToString().Trim();
                    }

                    BioPasswordCaption = BioPassword != "" ? "Yes" : "No";
                    strIsFaceTemplate = "No";

                    var iEnrollIDList = new List<int>();
                    if ((EmployeeUserFPsdt != null) && (EmployeeUserFPsdt.Rows.Count > 0))
                        foreach (DataRow idr in EmployeeUserFPsdt.Select("FID<>50")) {
                            var intFID = idr["FID"] == DBNull.Value ? 0 : Convert.ToInt32(idr["FID"]);
                            // A missing BioType counts as a fingerprint row.
                            var strBioType = idr["BioType"] == DBNull.Value
                                ? "FP"
                                : Convert.ToString(idr["BioType"]);
                            if (strBioType == "Face") {
                                strIsFaceTemplate = "Yes";
                                continue;
                            }

                            // FID 12 marks a face even when BioType is FP or missing.
                            if (intFID == 12) {
                                strIsFaceTemplate = "Yes";
                                continue;
                            }

                            // Each FID is counted once even if several rows store it. FIDs 10, 11,
                            // 12 and 15 and blank values never count as fingerprints.
                            if (iEnrollIDList.IndexOf(intFID) >= 0)
                                continue;
                            else
                                iEnrollIDList.Add(intFID);
                            if ((idr["FID"].ToString() != "") && (idr["FID"].ToString() != "10") &&
                                (idr["FID"].ToString() != "11") && (idr["FID"].ToString() != "12") &&
                                (idr["FID"].ToString() != "15"))
                                FPCount++;
                        }
                }

                var IsPhotoAvl = "No";
                var BioPhotoPath = AppDomain.CurrentDomain.BaseDirectory + "AIDeviceBioPhoto\\" + EmployeeCode +
                                   ".jpg";

                // In cloud mode the photo path is built from the account root plus the session
                // DBName, not from the AIDeviceBioPhoto folder.
                if (cloudFolderPath) BioPhotoPath = cloudRootPath + HttpContext.Current.Session["DBName"]?.ToString() + "//" + EmployeeCode + ".jpg";

                // File.Exists returns false rather than throwing for a bad path.
                if (File.Exists(BioPhotoPath)) IsPhotoAvl = "Yes";


                FinalDataTableRow["EmployeeName"] = StaffName;
                FinalDataTableRow["EmployeeCode"] = EmployeeCode;
                FinalDataTableRow["CompanySName"] = CompanySCode;
                FinalDataTableRow["DepartmentSName"] = DepartmentSCode;
                FinalDataTableRow["LocationCode"] = LocationCode;
                FinalDataTableRow["Privilege"] = Privilege;
                FinalDataTableRow["DetailedPrivilege"] = PrivilegeName;
                FinalDataTableRow["FPCount"] = FPCount;
                FinalDataTableRow["IsPassword"] = BioPasswordCaption;
                FinalDataTableRow["CardNumber"] = CardNumber;
                FinalDataTableRow["BioPassword"] = BioPassword;
                // FPs and FPIndexes are filled with empty strings, and BioVersion stays empty.
                FinalDataTableRow["FPs"] = "";
                FinalDataTableRow["FPIndexes"] = "";
                FinalDataTableRow["BioVersion"] = Bio_Version;
                FinalDataTableRow["IsFaceTmp"] = strIsFaceTemplate;
                FinalDataTableRow["QRCode"] = QRCode;
                FinalDataTableRow["AIBioPhoto"] = IsPhotoAvl;
                FinalDataTable.Rows.Add(FinalDataTableRow);
            }

            return FinalDataTable;
        }

        /// <summary>
        /// Queues a restart for each listed serial. Serials not found in the table (BiometricId 0)
        /// and models with no branch queue nothing, yet still count toward iDeviceModel.
        /// </summary>
        public string RebootMachine(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var cTitle = "Restart  Device";
            var iDeviceModel = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceModel++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "RESET_FK";
                        cCmdParamText = "RESET_FK";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "1002";
                        cCmdParamText = "1002";
                    }
                    else if (DeviceModel == "U Series") {
                        cStrCmd = "restartDevice";
                        cCmdParamText = "restartDevice";
                        var _X = new JObject();
                        _X.Add("taskNo", "$$DeviceCommandId$$");
                        _X.Add("interfaceName", "restartDevice");
                        _X.Add("result", true);
                        var strBuf = _X.ToString(Formatting.None);

                        cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        // cCmdParamText goes into HDeviceCommand and cCmdParamText1 into
                        // CmdParmStr. The other device-level operations below follow the same
                        // pattern.
                        InsertCommandInDB(cTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceModel == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }


        /// <summary>
        /// Queues a user-list request per serial, chosen by model. V536 is tested before the
        /// general Smart2 branch because both have the model Smart2.
        /// </summary>
        public string GetAllUsers(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var cTitle = "Get All Users";
            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2" && objDevice.DeviceSeries == "V536") {
                        cStrCmd = "GET_USER_ID_LIST";
                        cCmdParamText = "GET_USER_ID_LIST";
                    }
                    else if (DeviceModel == "Smart2") {
                        cStrCmd = "GET_ALL_USER_INFO";
                        cCmdParamText = "GET_ALL_USER_INFO";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "2003";
                        cCmdParamText = "";
                        cCmdParamText1 = "";
                    }
                    else if (DeviceModel == "Smart3") {
                        cStrCmd = "CHECK";
                        cCmdParamText = "CHECK";
                    }
                    else {
                        // Every other model, U Series included, gets the paged find request.
                        cStrCmd = "person/find";
                        cCmdParamText = "person/find";

                        var _xPacket = new JObject();
                        _xPacket.Add("personId", "-1");
                        _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                        _xPacket.Add("interfaceName", "person/findByPage");
                        // The request asks for up to 1000 entries starting at index 0.
                        _xPacket.Add("length", 1000);
                        _xPacket.Add("index", 0);
                        _xPacket.Add("result", true);
                        var strBuf = _xPacket.ToString(Formatting.None);
                        cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                    }

                    objDeviceDAL = new DeviceDAL();
                    // The user operation stamp is reset to "0" before the request, so the next
                    // push returns the full user list.
                    objDeviceDAL.UpdatePushDeviceOPStampDeviceManagement(strSerialNumber, "0");
                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(cTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Works like GetAllUsers, except that every Smart2 device gets GET_USER_ID_LIST and models
        /// outside Smart1, 2 and 3 get no command.
        /// </summary>
        public string GetUsers(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var cTitle = "Get Users";
            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "GET_USER_ID_LIST";
                        cCmdParamText = "GET_USER_ID_LIST";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "2003";
                        cCmdParamText = "";
                        cCmdParamText1 = "";
                    }
                    else if (DeviceModel == "Smart3") {
                        cStrCmd = "CHECK";
                        cCmdParamText = "CHECK";
                    }

                    objDeviceDAL = new DeviceDAL();
                    // The stamp is reset for every known serial, even when no command follows.
                    objDeviceDAL.UpdatePushDeviceOPStampDeviceManagement(strSerialNumber, "0");
                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(cTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Queues a full log download per serial and resets the stored download position first.
        /// </summary>
        public string GetAllLogRecords(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "Get All LogRecords";
            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "GET_LOG_DATA";
                        cCmdParamText = "GET_LOG_DATA";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "3003";
                        cCmdParamText = "";
                        cCmdParamText1 = "";
                    }
                    else if (DeviceModel == "Smart3") {
                        cStrCmd = "CHECK";
                        cCmdParamText = "CHECK";
                    }
                    else {
                        // Other models, U Series included, get the newFindRecords query for up to
                        // 1000 records from index 0.
                        cStrCmd = "findRecords";
                        cCmdParamText = "findRecords";

                        var _xPacket1 = new JObject();

                        var _xPacket = new JObject();
                        _xPacket.Add("personId", "-1");
                        _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                        _xPacket.Add("interfaceName", "newFindRecords");
                        _xPacket.Add("startTime", "0");
                        _xPacket.Add("endTime", "0");
                        _xPacket.Add("length", 1000);
                        _xPacket.Add("index", 0);
                        _xPacket.Add("result", true);
                        var strBuf = _xPacket.ToString(Formatting.None);
                        cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                    }

                    objDeviceDAL = new DeviceDAL();
                    // The transaction stamp and the last-download date are reset to "0" and
                    // 1900-01-01, so the whole log is fetched again.
                    objDeviceDAL.UpdatePushDeviceTransactionStampCommand(strSerialNumber, "0");
                    objDeviceDAL.UpdateDeviceLastLogDownloadDate(objDevice.BiometricId.ToString(),
                        "1900-01-01 00:00");


                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Packs a date and time into 6 bytes: year offset from 2000, month, day, hour, minute,
        /// second. Example: 2024-03-05 14:07:09 becomes 24 3 5 14 7 9. Missing keys become 0. A
        /// year below 2000, or after 2255, fails in Convert.ToByte.
        /// </summary>
        public static byte[] setDeviceDateTime(Dictionary<string, string> data) {
            var bytBuffer = new byte[6];
            // year is kept as Int32 so the 2000 offset can be removed before the byte conversion.
            var year = Convert.ToInt32(data.ContainsKey("year") ? data["year"] : "0");
            var month = Convert.ToByte(data.ContainsKey("month") ? data["month"] : "0");
            var day = Convert.ToByte(data.ContainsKey("day") ? data["day"] : "0");
            var hour = Convert.ToByte(data.ContainsKey("hour") ? data["hour"] : "0");
            var minute = Convert.ToByte(data.ContainsKey("minute") ? data["minute"] : "0");
            var second = Convert.ToByte(data.ContainsKey("second") ? data["second"] : "0");
            if (year >= 2000) year -= 2000;

            bytBuffer[0] = Convert.ToByte(year);
            bytBuffer[1] = month;
            bytBuffer[2] = day;
            bytBuffer[3] = hour;
            bytBuffer[4] = minute;
            bytBuffer[5] = second;
            return bytBuffer;
        }

        /// <summary>
        /// Queues a time command per serial. Smart2 gets SET_TIME, Smart1 a 6-byte date and time,
        /// Smart3 CHECK, and every other model device/setTimeZone.
        /// </summary>
        public string SyncTimeWithServer(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "Sync Time with Server";

            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "SET_TIME";
                        cCmdParamText = "SET_TIME";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "1004";
                        var currentTime = DateTime.Now;
                        // Smart1 time comes from the device's configured Timezone value, not from
                        // server local time. Convert.ToInt16 throws if Timezone is blank or
                        // non-numeric.
                        currentTime = CommonFunction.GetCurrentTimeByTimeZoneValue(Convert.ToInt16(objDevice.Timezone));
                        // The six fields are packed by setDeviceDateTime and stored as
                        // '$'-separated decimals.
                        cCmdParamText1 = CommonFunction.ConvertBytesToString(
                            setDeviceDateTime(new Dictionary<string, string> {
                                ["year"] = currentTime.Year.ToString(),
                                ["month"] = currentTime.Month.ToString(),
                                ["day"] = currentTime.Day.ToString(),
                                ["hour"] = currentTime.Hour.ToString(),
                                ["minute"] = currentTime.Minute.ToString(),
                                ["second"] = currentTime.Second.ToString()
                            }));
                    }
                    else if (DeviceModel == "Smart3") {
                        cStrCmd = "CHECK";
                        cCmdParamText = "CHECK";
                    }
                    else {
                        cStrCmd = "device/setTimeZone";
                        cCmdParamText = "device/setTimeZone";

                        var firmware_version = 0;
                        if (!string.IsNullOrWhiteSpace(objDevice.DeviceInfo)) {
                            try {
                                var _deviceInfo = JObject.Parse(objDevice.DeviceInfo);

                                // The firmware number is the last 4 characters before any '_'.
                                // Example: "V1.2.7300_beta" becomes "V1.2.7300" and then 7300. A
                                // version shorter than 4 characters, or a parse error, leaves it
                                // at 0.
                                var version = _deviceInfo["version"] == null ? "" : _deviceInfo["version"].ToString();
                                if (!string.IsNullOrWhiteSpace(version)) {
                                    if (version.Contains("_")) {
                                        version = version.Remove(version.IndexOf("_"));
                                    }

                                    version = version.Substring(version.Length - 4, 4);
                                    firmware_version = Convert.ToInt16(version);
                                }
                            }
                            catch (Exception ex) {
                            }
                        }

                        var _xPacket = new JObject();
                        var timeZone = objDevice.Timezone;
                        // This condition is equivalent to firmware_version >= 1553. Such devices
                        // receive the stored Timezone, or "GMT+5.5" when none is set. Older or
                        // unreadable firmware always receives "Asia/Calcutta".
                        if (firmware_version >= 7277 || (firmware_version >= 1553 && firmware_version < 7277)) {
                            if (string.IsNullOrWhiteSpace(timeZone)) {
                                timeZone = "GMT+5.5";
                                _xPacket.Add("timeZone", timeZone);
                                _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                                _xPacket.Add("interfaceName", "device/setTimeZone");
                                _xPacket.Add("result", true);
                            }
                            else {
                                _xPacket.Add("timeZone", timeZone);
                                _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                                _xPacket.Add("interfaceName", "device/setTimeZone");
                                _xPacket.Add("result", true);
                            }
                        }
                        else {
                            if (string.IsNullOrWhiteSpace(timeZone)) {
                                timeZone = "Asia/Calcutta";
                            }

                            _xPacket.Add("timeZone", "Asia/Calcutta");
                            _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                            _xPacket.Add("interfaceName", "device/setTimeZone");
                            _xPacket.Add("result", true);
                        }

                        var strBuf = _xPacket.ToString(Formatting.None);
                        cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Queues UnlockDoor for Smart2 devices only, with empty HDeviceCommand and CmdParmStr.
        /// Other models queue nothing.
        /// </summary>
        public string UnlockDoor(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "Unlock Door";

            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        var _xPacket = new JObject();
                        _xPacket.Add("door_status", "open");
                        var strBuf = _xPacket.ToString(Formatting.None);
                        var Buffer = new byte[] { };
                        CommonFunction.CreateBSCommBufferFromString(strBuf, out Buffer);
                        objDeviceDAL = new DeviceDAL();
                        var commandData = CommonFunction.ConvertBytesToString(Buffer);

                        pStrTitle = "UnlockDoor ";
                        cStrCmd = "UnlockDoor";
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Pushes the SpeedFaceComKey value to U Series devices inside a config object. Other
        /// models queue nothing.
        /// </summary>
        public string SetConfigParameterinSpeedFace(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "Unlock Door";

            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "U Series") {
                        var objSettingsDAL = new SettingsDAL();
                        // The encryption key comes from the SpeedFaceComKey setting. When it is
                        // blank, nothing is queued for that device.
                        var encryptionKey = objSettingsDAL.GetSettingsScalerStr("MasterSettings", "SpeedFaceComKey");
                        if (!string.IsNullOrWhiteSpace(encryptionKey)) {
                            cStrCmd = "setConfig";
                            pStrTitle = "Set AESEncryptionKey";
                            var _xPacket = new JObject();
                            var _config = new JObject();
                            _config.Add("encryptionKey", encryptionKey);
                            _xPacket.Add("config", _config);
                            _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                            _xPacket.Add("interfaceName", "setConfig");
                            _xPacket.Add("result", true);
                            var strBuf = _xPacket.ToString(Formatting.None);
                            cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Queues device/setHttpUpload for U Series devices only, with an empty HDeviceCommand.
        /// </summary>
        public string SetOfflineDataSpeedFace(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "setHttpUpload Download Offline Data";

            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "U Series") {
                        cStrCmd = "device/setHttpUpload";
                        var _xPacket = new JObject();
                        // These flag values go to device/setHttpUpload as strings.
                        _xPacket.Add("pass", "0");
                        _xPacket.Add("offlineDataUploadEnable", "2");
                        _xPacket.Add("packEnable", "2");
                        _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                        _xPacket.Add("interfaceName", "device/setHttpUpload");
                        _xPacket.Add("result", true);
                        var objDeviceDAL1 = new DeviceDAL();
                        var strBuf = _xPacket.ToString(Formatting.None);
                        cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd))
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Only Smart2 devices get GET_SLOG_DATA. Other models queue nothing but still count.
        /// </summary>
        public string GetAllOperationLog(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "GET All Operation Log";

            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "GET_SLOG_DATA";
                        cCmdParamText = "GET_SLOG_DATA";
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// Smart2 gets CLEAR_MANAGER. Smart1 and Smart3 get the title text itself as their command.
        /// </summary>
        public string ClearAdminPrivilege(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "Clear Admin Privilege";

            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    pStrTitle = "Clear Admin Privilege";
                    var cStrCmd = "";
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "CLEAR_MANAGER";
                        cCmdParamText = "CLEAR_MANAGER";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "Clear Admin Privilege";
                    }
                    else if (DeviceModel == "Smart3") {
                        cStrCmd = "Clear Admin Privilege";
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }
        
        /// <summary>
        /// cStrCmd is declared outside the loop, so an unrecognised model never sees an empty
        /// command. Every model that is not Smart1, 2 or 3 gets the newDeleteRecords packet.
        /// </summary>
        public string CLEARAttLOG(string SerialNumbers) {
            var objDeviceDAL = new DeviceDAL();
            var pStrTitle = "CLEAR Att LOG";

            var cStrCmd = "";
            var iDeviceIndex = 0;
            var cCmdParamText = "";
            foreach (var strSerialNumber in SerialNumbers.Split(',')) {
                iDeviceIndex++;
                var objDevice = objDeviceDAL.GetDeviceDetailsbySerialNumber(strSerialNumber);
                if (objDevice.BiometricId != 0) {
                    var DeviceModel = objDevice.DeviceModel;
                    var cCmdParamText1 = "";
                    if (DeviceModel == "Smart2") {
                        cStrCmd = "CLEAR_LOG_DATA";
                        cCmdParamText = "CLEAR_LOG_DATA";
                    }
                    else if (DeviceModel == "Smart1") {
                        cStrCmd = "3030";
                        cCmdParamText = "3030";
                    }
                    else if (DeviceModel == "Smart3") {
                        cStrCmd = "CLEAR LOG";
                        cCmdParamText = "CLEAR LOG";
                    }
                    else {
                        // Base64 ASCII JSON with personId -1, both times "0" and model -1, as
                        // given.
                        cStrCmd = "newDeleteRecords";
                        cCmdParamText = "newDeleteRecords";
                        var _xPacket = new JObject();
                        _xPacket.Add("taskNo", "$$DeviceCommandId$$");
                        _xPacket.Add("interfaceName", "newDeleteRecords");
                        _xPacket.Add("personId", "-1");
                        _xPacket.Add("startTime", "0");
                        _xPacket.Add("endTime", "0");
                        _xPacket.Add("model", "-1");
                        _xPacket.Add("result", true);
                        var strBuf = _xPacket.ToString(Formatting.None);
                        cCmdParamText1 = Convert.ToBase64String(Encoding.ASCII.GetBytes(strBuf));
                    }

                    if (!string.IsNullOrWhiteSpace(cStrCmd)) {
                        InsertCommandInDB(pStrTitle, cStrCmd, cCmdParamText, strSerialNumber, cCmdParamText1);
                    }
                }
            }

            if (iDeviceIndex == 0) {
                return "Please select atleast one Device.";
            }

            return "Command has been submitted to Device Successfully.";
        }

        /// <summary>
        /// All progress messages go to log4net at Info level, tagged with "UploadUsers.aspx" and
        /// the current time.
        /// </summary>
        private void writeMessage(string strmsg) {
            // DateTime.Now.ToString uses the current culture's default format.
            log.Info("UploadUsers.aspx{" + DateTime.Now.ToString() + " --- sDevId ---}" + strmsg);
        }
    }
}

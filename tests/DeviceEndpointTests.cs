/*
 * Tests for the face-device endpoints, run against a test database and a folder of account files.
 * The constructor repoints the data layer's static connection string and domain path before each
 * test. Small helpers insert DeviceCommands rows with literal SQL and read their Status back. The
 * Web API tests call TaskInfoController and SetIdentifyController directly with a JSON body
 * string. The AIData tests go through DeviceCall, an HttpWorkerRequest that feeds request headers
 * and a body to the page's Page_Load and keeps the response headers and body it writes. The last
 * group calls DeviceDAL, WorkCodeDAL, DataGridDAL and ListDAL directly and checks the rows they
 * write or return.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web;
using IndigoFaceCollector;
using ralroNor.Data_Access_Layler;
using SmartOffice__WebAPI.Controllers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The face devices' endpoints: the Web API controllers (TaskInfo, SetIdentify) called as Web API calls them,
    /// and the collector page AIData: its Page_Load on a request carrying the headers and body a device sends (the
    /// page's full life cycle needs a hosted web application; its Page_Load is where the device's request is handled).
    /// </summary>
    public class DeviceEndpointTests
    {
        /// <summary>
        /// The path ends with a separator because it is handed to DataAccessLayer.DefaultDomainPath
        /// as a folder prefix; the per-account paths further down are built under it with
        /// Path.Combine.
        /// </summary>
        static readonly string AccountsFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testaccounts") + Path.DirectorySeparatorChar;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. The two
        /// DataAccessLayer members are static, so every DataAccessLayer created later in the
        /// process sees them, including those made outside the test code.
        /// </summary>
        public DeviceEndpointTests()
        {
            TestDatabase.EnsureCreated();
            DataAccessLayer.Cloud_ConnectionString_SQLClient = "Data Source=testdata;Initial Catalog=TestOffice;";
            DataAccessLayer.DefaultDomainPath = AccountsFolder;
        }

        /// <summary>
        /// Runs a query into a fresh DataTable and returns it. Callers index Rows[0] directly, so a
        /// query that finds no row throws IndexOutOfRangeException at that point.
        /// </summary>
        static DataTable Rows(string strSql)
        {
            var objDataTable = new DataTable();
            new DataAccessLayer().SmartOfficePayroll_FillDataTable(strSql, objDataTable, "");
            return objDataTable;
        }

        static void Run(string strSql)
        {
            new DataAccessLayer().SmartOfficePayroll_ExecuteNonQuery_Cloud(strSql, "");
        }

        /// <summary>
        /// Inserts one command with the same text in DeviceCommand and HDeviceCommand, a fixed
        /// CreationDate and a 1900 ExecutionDate. The new id is read back as the highest
        /// DeviceCommandId. That is this row's id only while no other insert runs between the two
        /// statements.
        /// </summary>
        static int AddCommand(string strTitle, string strCommand, string strSerialNumber, string strStatus, string strCmdParmStr)
        {
            Run("Insert into DeviceCommands(Title,DeviceCommand,HDeviceCommand,SerialNumber,Status,CreationDate,ExecutionDate,CmdParmStr) values('" + strTitle + "','" + strCommand + "','" + strCommand + "','" + strSerialNumber + "','" + strStatus + "','2031-01-01 10:00:00','1900-01-01','" + strCmdParmStr + "')");
            return Convert.ToInt32(Rows("select max(DeviceCommandId) from DeviceCommands").Rows[0][0]);
        }

        /// <summary>
        /// Reads one command's Status as text. An id with no row throws when Rows[0] is indexed.
        /// </summary>
        static string Status(int intDeviceCommandId)
        {
            return Rows("select Status from DeviceCommands where DeviceCommandId=" + intDeviceCommandId).Rows[0][0].ToString();
        }

        /// <summary>
        /// Two identical pending commands for one white-listed device: a single TaskInfo call must
        /// return only the first and move only that one to Running.
        /// </summary>
        [Fact]
        public void TaskInfoGivesAWhiteListedDeviceItsFirstPendingCommandAndMarksItRunning()
        {
            Run("Insert into WhiteListDevices(DeviceSerialNumber) values('TASK01')");
            // The stored parameter is Base64 of ASCII JSON with a $$DeviceCommandId$$ placeholder.
            // The expected reply is the decoded text with the placeholder replaced by the
            // command's id. For example, if intFirst is 12 the reply is
            // {"interfaceName":"deviceRestart","cmdId":"12"}.
            string strParameter = Convert.ToBase64String(Encoding.ASCII.GetBytes("{\"interfaceName\":\"deviceRestart\",\"cmdId\":\"$$DeviceCommandId$$\"}"));
            int intFirst = AddCommand("Restart", "Restart", "TASK01", "Pending", strParameter);
            int intSecond = AddCommand("Restart", "Restart", "TASK01", "Pending", strParameter);

            HttpResponseMessage objResponse = new TaskInfoController().Post("{\"deviceKey\":\"TASK01\"}");

            Assert.Equal(HttpStatusCode.OK, objResponse.StatusCode);
            Assert.Equal("{\"interfaceName\":\"deviceRestart\",\"cmdId\":\"" + intFirst + "\"}", objResponse.Content.ReadAsStringAsync().Result);
            Assert.Equal("Running", Status(intFirst));
            // The second command stays Pending, which shows that one call hands out one command.
            Assert.Equal("Pending", Status(intSecond));
        }

        /// <summary>
        /// The device's SerialNumber matches deviceKey and the employee's EmployeeCodeInDevice
        /// matches personId. Those two matches are what let the punch be tied to a device row and
        /// an employee row.
        /// </summary>
        [Fact]
        public void SetIdentifyStoresTheFacePunchInTheMonthsDeviceLogsAndKeepsThePhoto()
        {
            Run("Insert into WhiteListDevices(DeviceSerialNumber) values('FACE01')");
            new DeviceDAL().eTime_ExecuteNonQuery("Insert into Devices(DeviceFName,DeviceSName,SerialNumber,DeviceDirection,IsFaceDevice,CompanyId) values('Face Gate','FG','FACE01','In Device',1,1)");
            new DeviceDAL().eTime_ExecuteNonQuery("Insert into Employees(EmployeeName,EmployeeCode,EmployeeCodeInDevice,RecordStatus,CompanyId,DepartmentId,CategoryId,Status) values('Asha Rao','E7701','7701',1,1,1,1,'Working')");
            // The punch is a local time, so DateTimeOffset applies the local offset before
            // converting to Unix milliseconds. The assertion on LogDate below expects the same
            // local wall-clock time back, 2031-03-14 09:02:03.
            var dtmPunch = new DateTime(2031, 3, 14, 9, 2, 3, DateTimeKind.Local);
            // A few arbitrary bytes are sent as the photo, in Base64. Only a byte-for-byte match
            // with the saved file is checked.
            string strPhoto = Convert.ToBase64String(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });

            HttpResponseMessage objResponse = new SetIdentifyController().Post("{\"deviceKey\":\"FACE01\",\"personId\":\"7701\",\"time\":\"" + new DateTimeOffset(dtmPunch).ToUnixTimeMilliseconds() +
                "\",\"base64\":\"" + strPhoto + "\",\"passTimeType\":\"face_0\",\"recModeType\":\"1\",\"aliveType\":\"1\",\"temperature\":\"36.6\",\"temperatureState\":\"1\"}");

            Assert.Equal(HttpStatusCode.OK, objResponse.StatusCode);
            Assert.Equal("{\"result\":1,\"success\":true}", objResponse.Content.ReadAsStringAsync().Result);
            // The log table is chosen by the punch's month and year: March 2031 gives
            // DeviceLogs_3_2031.
            DataTable dtLogs = new DeviceDAL().eTime_ReturnDataTable("select DeviceId,LogDate,Direction,Temperature from DeviceLogs_3_2031 where UserId='7701'");
            Assert.Single(dtLogs.Rows);
            Assert.Equal(dtmPunch, Convert.ToDateTime(dtLogs.Rows[0]["LogDate"]));
            // The device was added with DeviceDirection 'In Device', and the stored Direction is
            // expected to be "in".
            Assert.Equal("in", dtLogs.Rows[0]["Direction"].ToString());
            Assert.Equal(36.6, Convert.ToDouble(dtLogs.Rows[0]["Temperature"]));
            // The photo file name is the punch time as yyyyMMddHHmmss followed by "-" and the
            // personId: 2031-03-14 09:02:03 for user 7701 gives 20310314090203-7701.jpg.
            Assert.Equal(Convert.FromBase64String(strPhoto), File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmployeeAttendancePhoto", "20310314090203-7701.jpg")));
        }

        /// <summary>
        /// Fixed ids (7301) let the attendance calculation target exactly this employee. DOJ 2020
        /// and DOR 3000 keep the employee in range for a 2073 date.
        /// </summary>
        [Fact]
        public void SetIdentifyStoresAFacePunchInAMonthWhoseTableTheCalculationMadeWithoutTheNetworkColumns()
        {
            Run("Insert into WhiteListDevices(DeviceSerialNumber) values('FACE73')");
            new DeviceDAL().eTime_ExecuteNonQuery("Insert into Devices(DeviceId,DeviceFName,DeviceSName,SerialNumber,DeviceDirection,IsFaceDevice,CompanyId) values(7301,'Face Gate 73','FG73','FACE73','In Device',1,1)");
            new DeviceDAL().eTime_ExecuteNonQuery("Insert into Employees(EmployeeId,EmployeeName,EmployeeCode,EmployeeCodeInDevice,RecordStatus,CompanyId,DepartmentId,CategoryId,Status,DOJ,DOR) values(7301,'Mira Sen','E7301','7301',1,1,1,1,'Working','2020-01-01','3000-01-01')");
            // The calculation runs for a March 2073 day before any punch of that month is posted.
            // The punch sent afterwards must still land as exactly one row in DeviceLogs_3_2073.
            AttendanceCalculationTests.Calculate("2073-03-13", "2073-03-13", 7301);
            var dtmPunch = new DateTime(2073, 3, 14, 9, 2, 3, DateTimeKind.Local);

            // The photo field is empty and no temperature fields are sent, so this body carries
            // only the fields the punch itself needs.
            new SetIdentifyController().Post("{\"deviceKey\":\"FACE73\",\"personId\":\"7301\",\"time\":\"" + new DateTimeOffset(dtmPunch).ToUnixTimeMilliseconds() +
                "\",\"base64\":\"\",\"passTimeType\":\"face_0\",\"recModeType\":\"1\",\"aliveType\":\"1\"}");

            DataTable dtLogs = new DeviceDAL().eTime_ReturnDataTable("select LogDate from DeviceLogs_3_2073 where UserId='7301'");
            Assert.Equal(dtmPunch, Convert.ToDateTime(dtLogs.Rows.Cast<DataRow>().Single()["LogDate"]));
        }

        /// <summary>
        /// Both controllers are run with one body for a serial number that is not in
        /// WhiteListDevices, and each must answer 403 Forbidden.
        /// </summary>
        [Theory]
        [InlineData("TaskInfo")]
        [InlineData("SetIdentify")]
        public void ADeviceMissingFromTheWhiteListIsRefused(string strController)
        {
            int intCommand = AddCommand("Restart", "Restart", "NOTLISTED", "Pending", "");
            // This body has the same fields as the March 2073 punch, so SetIdentify is refused for
            // the device and not for a body of another shape.
            string strBody = "{\"deviceKey\":\"NOTLISTED\",\"personId\":\"1\",\"time\":\"0\",\"base64\":\"\",\"passTimeType\":\"\",\"recModeType\":\"\",\"aliveType\":\"\"}";

            HttpResponseMessage objResponse = strController == "TaskInfo" ? new TaskInfoController().Post(strBody) : new SetIdentifyController().Post(strBody);

            Assert.Equal(HttpStatusCode.Forbidden, objResponse.StatusCode);
            // The command queued for the refused device must stay Pending; TaskInfo must not mark
            // it Running when it refuses.
            Assert.Equal("Pending", Status(intCommand));
        }

        // ---- AIData: a device of account "acme" (RealTimeComm) calling the page ----

        const string AIDevice = "AITEST01";

        /// <summary>The account's folder; the device is registered to the account first, as the collector reads it at start.</summary>
        static string Account
        {
            get
            {
                // A getter with a side effect. The first use registers AIDevice in RealTimeComm
                // and reloads the data layer's device list; later uses find the row and skip both
                // steps. Any test can therefore use Account first, in any order.
                if (Rows("select 1 from RealTimeComm where SerialNumber='" + AIDevice + "'").Rows.Count == 0)
                {
                    // The C# "\\" puts a single backslash in the stored DeviceDirection.
                    Run("Insert into RealTimeComm(CompanyName,IsFaceDevice,TimeZone,TransactionStamp,OpStamp,SerialNumber,BiometricInfo,DeviceDirection) values('Acme',1,'330','0','0','" + AIDevice + "','','System Direction(In\\Out Device)')");
                    // The device list is refilled only after the insert, so the new row is in it
                    // when the page looks the device up.
                    new DataAccessLayer().SmartOfficePayroll_FillDeviceList();
                }
                return Path.Combine(AccountsFolder, "acme");
            }
        }

        /// <summary>
        /// Writes a pending-command file as the collector keeps them. The file is named
        /// serial_id.txt under the account's BiometricCommands folder. Its fields are joined by
        /// "$$" in the same order AddCommand fills the columns. For id 40 the file is
        /// AITEST01_40.txt holding 40$$SET_USER_INFO$$SET_USER_INFO$$ followed by the parameters.
        /// </summary>
        static string CommandFile(int intDeviceCommandId, string strCommand, string strCmdParmStr)
        {
            string strFolder = Path.Combine(Account, "BiometricCommands");
            Directory.CreateDirectory(strFolder);
            string strFile = Path.Combine(strFolder, AIDevice + "_" + intDeviceCommandId + ".txt");
            File.WriteAllText(strFile, intDeviceCommandId + "$$" + strCommand + "$$" + strCommand + "$$" + strCmdParmStr);
            return strFile;
        }

        /// <summary>A command's parameters as the collector keeps them: the UTF-8 bytes of the text, each followed by '$'.</summary>
        static string Parameters(object objCmdParmStr)
        {
            // Splits on '$', drops empty parts, turns each number into a byte and decodes the
            // bytes as UTF-8. "123$34$" gives parts "123", "34" and "", then bytes 123 and 34,
            // then the text {" . A DBNull value gives "" from ToString, so it decodes to an empty
            // string.
            return Encoding.UTF8.GetString(objCmdParmStr.ToString().Split('$').Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => (byte)Convert.ToInt16(s)).ToArray());
        }

        [Fact]
        public void ReceiveCmdHandsTheDeviceItsCommandFileAndMarksTheCommandRunning()
        {
            string strUser = "{\"userId\":\"55\",\"name\":\"Ravi\",\"privilege\":\"USER\"}";
            // The inverse of Parameters: each UTF-8 byte of the user JSON as a decimal number,
            // each followed by '$'.
            string strCmdParmStr = string.Concat(Encoding.UTF8.GetBytes(strUser).Select(b => b + "$"));
            int intCommand = AddCommand("Upload User 55", "SET_USER_INFO", AIDevice, "Pending", strCmdParmStr);
            // Directory.CreateDirectory returns the folder whether or not it already exists. Any
            // command files left for this device by other tests are removed, so the device has
            // only this test's file pending.
            foreach (string strOld in Directory.GetFiles(Directory.CreateDirectory(Path.Combine(Account, "BiometricCommands")).FullName, AIDevice + "*")) File.Delete(strOld);
            string strFile = CommandFile(intCommand, "SET_USER_INFO", strCmdParmStr);

            // dev_model is sent as an extra header. The last assertion checks that it ends up in
            // the device's BiometricInfo file.
            DeviceCall objCall = DeviceCall.Send("receive_cmd", AIDevice, "{\"fk_info\":{}}", ("dev_model", "AiFace"));

            // The reply's cmd_code and trans_id headers name the command and its id, and its body
            // carries the decoded parameters.
            Assert.Equal("OK", objCall.Headers["response_code"]);
            Assert.Equal("SET_USER_INFO", objCall.Headers["cmd_code"]);
            Assert.Equal(intCommand.ToString(), objCall.Headers["trans_id"]);
            // StartsWith, not Equal: the body only has to begin with the user JSON.
            Assert.StartsWith(strUser, objCall.Body);
            Assert.Equal("Running", Status(intCommand));
            // Handing the command out must remove its file and set the row to Running.
            Assert.False(File.Exists(strFile));
            Assert.Contains("AiFace", File.ReadAllText(Path.Combine(Account, "BiometricInfo", AIDevice)));
        }

        [Fact]
        public void RealtimeGLogWritesThePunchIntoTheAccountsDeviceLogsFile()
        {
            // The expected file name is the device serial, 9999, and the punch time
            // "20310402081530" rewritten as 2031-04-02 08-15-30.
            string strFile = Path.Combine(Account, "DeviceLogs", AIDevice + "_9999_2031-04-02 08-15-30");

            DeviceCall objCall = DeviceCall.Send("realtime_glog", AIDevice, "{\"userId\":\"670\",\"ioMode\":\"2307\",\"time\":\"20310402081530\",\"verifyMode\":\"FP\"}");

            Assert.Equal("OK", objCall.Headers["response_code"]);
            string[] strFields = File.ReadAllText(strFile).Trim().Split(',');
            // Only fields 0, 2, 3, 4 and 8 are checked: the serial, the user id, the formatted
            // time, the direction (expected "in" for ioMode 2307) and the value "1".
            Assert.Equal(new[] { AIDevice, "670", "2031-04-02 08:15:30", "in", "1" }, new[] { strFields[0], strFields[2], strFields[3], strFields[4], strFields[8] });
        }

        [Fact]
        public void RealtimeEnrollDataWritesTheUserAndTheirTemplatesIntoEmployeeBio()
        {
            string strFolder = Path.Combine(Account, "EmployeeBio");
            // The folder listing taken before the call lets the assertion below find the one new
            // file by difference. Single fails if the call writes no file or more than one.
            string[] strBefore = Directory.Exists(strFolder) ? Directory.GetFiles(strFolder) : new string[0];

            DeviceCall objCall = DeviceCall.Send("realtime_enroll_data", AIDevice, "{\"userId\":\"88\",\"name\":\"New Hire\",\"privilege\":\"MANAGER\",\"vaildStart\":\"20310101\",\"vaildEnd\":\"20311231\",\"fps\":[\"FP0\"],\"face\":\"FACE88\"}");

            Assert.Equal("OK", objCall.Headers["response_code"]);
            string[] strLines = File.ReadAllLines(Directory.GetFiles(strFolder).Except(strBefore).Single());
            // The expected USER line rewrites yyyyMMdd dates as yyyy-MM-dd and gives Pri=1 for the
            // MANAGER privilege.
            Assert.Equal("USER PIN=88\tName=New Hire\tPasswd=\tCard=\tGrp=1\tTZ=0001000100000000\tPri=1\tValidFromDate=2031-01-01\tValidToDate=2031-12-31\tUserTZs=", strLines[0]);
            // The fps entry at index 0 becomes FID=0. The face template is expected on a separate
            // line with FID=12.
            Assert.Equal("FP PIN=88\tFID=0\tSize=1280\tValid=1\tTMP=FP0", strLines[1]);
            Assert.Equal("FP PIN=88\tFID=12\tSize=1280\tValid=1\tTMP=FACE88", strLines[2]);
        }

        [Fact]
        public void SendCmdResultOfGetLogDataWritesTheLogsAndClosesTheCommand()
        {
            // The command is already Running, as it would be after the device fetched it. Its id
            // goes back to the page in the cmd_id header.
            int intCommand = AddCommand("Get Logs", "GET_LOG_DATA", AIDevice, "Running", "");

            DeviceCall objCall = DeviceCall.Send("send_cmd_result", AIDevice, "{\"allLogCount\":2,\"logCount\":2,\"packageId\":1,\"logs\":[{\"userId\":\"11\",\"ioMode\":\"1\",\"time\":\"20310405090000\",\"verifyMode\":\"Face\"},{\"userId\":\"12\",\"ioMode\":\"2\",\"time\":\"20310405180500\",\"verifyMode\":\"Card\"}]}",
                ("cmd_id", intCommand.ToString()), ("cmd_return_code", "OK"));

            Assert.Equal("OK", objCall.Headers["response_code"]);
            // The file takes its name from the time of the last log in the package, 18:05:00, not
            // from the first log.
            string[] strLines = File.ReadAllLines(Path.Combine(Account, "DeviceLogs", AIDevice + "_9999_2031-04-05 18-05-00"));
            // Skip(2).Take(4) keeps fields 2 to 5 of each line: user, time and two direction
            // fields. In this test ioMode 1 gives in,in and ioMode 2 gives out,out.
            Assert.Equal(new[] { "11,2031-04-05 09:00:00,in,in", "12,2031-04-05 18:05:00,out,out" }, strLines.Select(l => string.Join(",", l.Split(',').Skip(2).Take(4))).ToArray());
            Assert.Equal("Success", Status(intCommand));
        }

        [Fact]
        public void ADeviceNotYetListedIsReadFromRealTimeCommAndTheLogsItSendsAreWrittenWithItsDirection()
        {
            const string strDevice = "AITEST02";
            string strFile = Path.Combine(Account, "DeviceLogs", strDevice + "_9999_2031-04-06 18-05-00");
            // The file is removed first, so the single-line comparison below sees only this call's
            // output.
            File.Delete(strFile);
            if (Rows("select 1 from RealTimeComm where SerialNumber='" + strDevice + "'").Rows.Count == 0)
                Run("Insert into RealTimeComm(CompanyName,IsFaceDevice,TimeZone,TransactionStamp,OpStamp,SerialNumber,BiometricInfo,DeviceDirection) values('Acme',1,'330','0','0','" + strDevice + "','','In Device')");
            // The device is evicted from the data layer's static device list, so the page cannot
            // find it in memory and must read it from RealTimeComm.
            DataAccessLayer.objDevicesList.RemoveAll(d => d.SerialNumber == strDevice);
            int intCommand = AddCommand("Get Logs", "GET_LOG_DATA", strDevice, "Running", "");

            // The request goes to another host with the account's folder name in the path before
            // the page name, not to the collector's default address.
            DeviceCall objCall = DeviceCall.SendTo(new Uri("http://attendance-host.example/acme/AIData.aspx"), "send_cmd_result", strDevice, "{\"allLogCount\":1,\"logCount\":1,\"packageId\":1,\"logs\":[{\"userId\":\"13\",\"ioMode\":\"2\",\"time\":\"20310406180500\",\"verifyMode\":\"Face\"}]}",
                ("cmd_id", intCommand.ToString()), ("cmd_return_code", "OK"));

            Assert.Equal("OK", objCall.Headers["response_code"]);
            // Field 4 is "out" from ioMode 2, and field 5 is "in", taken from the device's
            // DeviceDirection 'In Device'.
            Assert.Equal("13,2031-04-06 18:05:00,out,in", string.Join(",", File.ReadAllText(strFile).Split(',').Skip(2).Take(4)));
            Assert.Equal("Success", Status(intCommand));
        }

        [Fact]
        public void SendCmdResultOfTheUserIdListQueuesAGetUserInfoCommandForThoseUsers()
        {
            int intCommand = AddCommand("Get Users", "GET_USER_ID_LIST", AIDevice, "Running", "");

            DeviceCall.Send("send_cmd_result", AIDevice, "{\"usersCount\":2,\"packageId\":1,\"usersId\":[{\"userId\":\"21\",\"name\":\"A\"},{\"userId\":\"22\",\"name\":\"B\"}]}",
                ("cmd_id", intCommand.ToString()), ("cmd_return_code", "OK"));

            Assert.Equal("Success", Status(intCommand));
            // Only commands created after this one count. Exactly one Pending GET_USER_INFO is
            // expected, with the listed user ids as its parameters.
            DataTable dtQueued = Rows("select DeviceCommandId,CmdParmStr from DeviceCommands where SerialNumber='" + AIDevice + "' and HDeviceCommand='GET_USER_INFO' and Status='Pending' and DeviceCommandId>" + intCommand);
            Assert.Single(dtQueued.Rows);
            Assert.Equal("{\"usersId\":[\"21\",\"22\"]}", Parameters(dtQueued.Rows[0]["CmdParmStr"]));
            // Single requires that the queued command's file is the only command file left for
            // this device.
            string strFile = Directory.GetFiles(Path.Combine(Account, "BiometricCommands"), AIDevice + "*").Single();
            Assert.StartsWith(dtQueued.Rows[0]["DeviceCommandId"] + "$$GET_USER_INFO$$", File.ReadAllText(strFile));
            // The file is removed so later tests that glob this device's command files do not pick
            // it up.
            File.Delete(strFile);
        }

        [Fact]
        public void SendCmdResultOfViewUsersInDeviceStoresTheLiveUsers()
        {
            int intCommand = AddCommand("View Users", "ViewUsersInDevice", AIDevice, "Running", "");

            DeviceCall.Send("send_cmd_result", AIDevice, "{\"usersCount\":2,\"packageId\":1,\"usersId\":[{\"userId\":\"31\",\"name\":\"C\"},{\"userId\":\"32\",\"name\":\"D\"}]}",
                ("cmd_id", intCommand.ToString()), ("cmd_return_code", "OK"));

            // The users come back in LiveUsersInDevice ordered by idd. Both are expected with
            // is_admin USER, since the body sends no privilege.
            DataTable dtUsers = Rows("select idd,name,is_admin from LiveUsersInDevice where SerialNumber='" + AIDevice + "' order by idd");
            Assert.Equal(new[] { "31,C,USER", "32,D,USER" }, dtUsers.Rows.Cast<DataRow>().Select(r => r[0] + "," + r[1] + "," + r[2]).ToArray());
            Assert.Equal("Success", Status(intCommand));
        }

        [Theory]
        [InlineData("OK", "Success")]
        [InlineData("ERROR", "Failure")]
        public void SendCmdResultOfGetUserInfoWritesTheUsersBioAndRecordsTheReturnCode(string strReturnCode, string strStatus)
        {
            // CmdParmStr starts as "1$". The last assertion shows that closing the command clears
            // it to NULL.
            int intCommand = AddCommand("Get User Info ", "GET_USER_INFO", AIDevice, "Running", "1$");
            string strFolder = Path.Combine(Account, "EmployeeBio");
            string[] strBefore = Directory.Exists(strFolder) ? Directory.GetFiles(strFolder) : new string[0];

            DeviceCall.Send("send_cmd_result", AIDevice, "{\"usersCount\":1,\"packageId\":1,\"users\":[{\"userId\":\"41\",\"name\":\"E\",\"privilege\":\"USER\",\"photo\":\"PHOTO41\"}]}",
                ("cmd_id", intCommand.ToString()), ("cmd_return_code", strReturnCode));

            string[] strLines = File.ReadAllLines(Directory.GetFiles(strFolder).Except(strBefore).Single());
            Assert.StartsWith("USER PIN=41\tName=E\t", strLines[0]);
            // The user's photo is expected as a template line with FID=15.
            Assert.Equal("FP PIN=41\tFID=15\tSize=1280\tValid=1\tTMP=PHOTO41", strLines[1]);
            DataRow drCommand = Rows("select Status,ReturnValue,CmdParmStr from DeviceCommands where DeviceCommandId=" + intCommand).Rows[0];
            // The bio file is written whatever the return code. The code itself is stored in
            // ReturnValue and picks Success or Failure.
            Assert.Equal(new object[] { strStatus, strReturnCode, DBNull.Value }, drCommand.ItemArray);
        }

        [Fact]
        public void SendCmdResultOfSetUserInfoQueuesAGetUserInfoCommandForTheUploadedUser()
        {
            // The body is "{}" and CmdParmStr decodes to a single byte 1. The only 61 in the
            // command is in its title, so the queued user id can come only from Title.
            int intCommand = AddCommand("Upload User 61", "SET_USER_INFO", AIDevice, "Running", "1$");

            DeviceCall.Send("send_cmd_result", AIDevice, "{}", ("cmd_id", intCommand.ToString()), ("cmd_return_code", "OK"));

            Assert.Equal("Success", Status(intCommand));
            DataTable dtQueued = Rows("select CmdParmStr from DeviceCommands where SerialNumber='" + AIDevice + "' and HDeviceCommand='GET_USER_INFO' and Status='Pending' and DeviceCommandId>" + intCommand);
            Assert.Equal("{\"usersId\":[\"61\"]}", Parameters(dtQueued.Rows.Cast<DataRow>().Single()["CmdParmStr"]));
            // Command files queued for this device are removed so later tests do not see them.
            foreach (string strFile in Directory.GetFiles(Path.Combine(Account, "BiometricCommands"), AIDevice + "*")) File.Delete(strFile);
        }

        // ---- the device library's own calls, which no page or endpoint of the repository makes: offline and privilege
        //      records, firmware versions, code names and their grids and lists (DeviceDAL, WorkCodeDAL) ----

        static int AddDevice(string strSerialNumber, string strLastPing)
        {
            // strLastPing is pasted into the SQL as-is: a quoted date-time literal, or the bare
            // word null. The DeviceId is read back by serial number.
            new DeviceDAL().eTime_ExecuteNonQuery("Insert into Devices(DeviceFName,DeviceSName,SerialNumber,DeviceDirection,DeviceType,DeviceLocation,CompanyId,LastPing) values('Gate " + strSerialNumber + "','G" + strSerialNumber + "','" + strSerialNumber + "','In Device','Attendance',1,1," + strLastPing + ")");
            return Convert.ToInt32(Rows("select DeviceId from Devices where SerialNumber='" + strSerialNumber + "'").Rows[0][0]);
        }

        [Fact]
        public void ADevicePingingAfterHalfAnHourAwayIsLoggedOfflineAndListed()
        {
            // One device last pinged 120 minutes ago and another 10 minutes ago. Only the first is
            // expected to be logged offline.
            AddDevice("OFF6401", "'" + DateTime.Now.AddMinutes(-120).ToString("yyyy-MM-dd HH:mm:ss") + "'");
            AddDevice("OFF6402", "'" + DateTime.Now.AddMinutes(-10).ToString("yyyy-MM-dd HH:mm:ss") + "'");

            new DeviceDAL().UpdateDeviceLastPing("OFF6401", "SpeedFace");
            new DeviceDAL().UpdateDeviceLastPing("OFF6402", "SpeedFace");

            DataRow drOffline = new DataGridDAL().getDataGridRecords("DeviceOfflineLogs", "DeviceOfflineLogs.SerialNumber like 'OFF64%'").Rows.Cast<DataRow>().Single();
            Assert.Equal("OFF6401|GOFF6401|None", drOffline["SerialNumber"] + "|" + drOffline["DeviceSName"] + "|" + drOffline["LocationCode"]);
            // The range of 119 to 121 allows for the time between building LastPing and the ping
            // call, and for rounding of the minutes.
            Assert.InRange(Convert.ToInt32(drOffline["OfflineMins"]), 119, 121);
        }

        [Fact]
        public void ADeviceUsersPrivilegeChangeIsRecordedAndListed()
        {
            int intDeviceId = AddDevice("PRV6403", "null");

            // The arguments are the device id as text, the user id, the previous privilege, the
            // new privilege and the user who made the change.
            new DeviceDAL().InsertDeviceUserChangePrivilege(intDeviceId.ToString(), "6403", "USER", "MANAGER", "admin");

            DataRow drChange = new DataGridDAL().getDataGridRecords("DeviceUserChangePrivilege", "DeviceUserChangePrivilege.DeviceId=" + intDeviceId).Rows.Cast<DataRow>().Single();
            // SerialNumber is not passed to the insert, so the grid must supply it from the device
            // row.
            Assert.Equal("PRV6403|None|6403|USER|MANAGER|admin", string.Join("|", drChange["SerialNumber"], drChange["LocationCode"], drChange["UserId"], drChange["PreviousPrivilege"], drChange["NewPrivilege"], drChange["LastModifiedBy"]));
        }

        [Fact]
        public void AFirmwareVersionGoesOnItsDeviceOrWaitsUntilTheDeviceIsAdded()
        {
            AddDevice("FW6404", "null");

            // FW6404 exists, so its version can go straight onto its row. FW6405 does not exist
            // yet, so its version is recorded first.
            new DeviceDAL().UpdateDeviceFirmwareVersion("FW6404", "Ver 8.0.4");
            new DeviceDAL().UpdateDeviceFirmwareVersion("FW6405", "Ver 6.60");
            AddDevice("FW6405", "null");
            // The call order matters: the device is added after its version was recorded, and this
            // call then puts that version on the new row.
            new DeviceDAL().UpdateNSeriesDeviceFirmware("FW6405");

            Assert.Equal(new[] { "FW6404 Ver 8.0.4", "FW6405 Ver 6.60" }, Rows("select SerialNumber, FirmwareVersion from Devices where SerialNumber like 'FW64%' order by SerialNumber").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).ToArray());
        }

        [Fact]
        public void TheDeviceCodesAreNamedAndTheTimeGroupsListed()
        {
            Run("Insert into WorkCodes(WorkCode,WorkCodeName) values('64','Site visit')");
            Run("Insert into DeviceOperationLogTypes(OperationLogTypeCode,OperationLogTypeName) values(6406,'Enroll user')");
            Run("Insert into SpeedFaceErrorMessage(ErrorCode,ReasonForTrigger) values('E6407','Face not matched')");
            Run("Insert into SAPCheckDuplicate(EmployeeCodeInDevice,LogDate,DeviceId) values('6408','2031-05-06 09:00:00',6408)");
            Run("Insert into DeviceTimeGroups(DeviceTimeGroupId,TimeGroupName,Period1InTime,Period1OutTime) values(6409,'Day staff','08:00','18:00')");

            // The code is passed with surrounding spaces and still matches the stored '64'.
            Assert.Equal("Site visit", new WorkCodeDAL().GetworkCodeNameByCode(" 64 "));
            Assert.Equal("Enroll user", new DeviceDAL().GetOperationLogTypeNameByOperationLogTypeCode(6406));
            Assert.Equal("Face not matched", new DeviceDAL().GetReasonForTriggerByErrorCode("E6407"));
            // Same code, time and device is a duplicate. The same code and device at another time
            // is not.
            Assert.True(new DeviceDAL().CheckforSAPDuplicate("6408", "2031-05-06 09:00:00", "6408"));
            Assert.False(new DeviceDAL().CheckforSAPDuplicate("6408", "2031-05-06 18:00:00", "6408"));
            Assert.Contains(new ListDAL().GetSelectList("DeviceTimeGroups", false), i => i.Value == "6409" && i.Text == "Day staff");
        }

        /// <summary>The page as the device reaches it: its Page_Load on the request's context.</summary>
        class DevicePage : AIData
        {
            /// <summary>
            /// Page_Load is not callable from the test, so this subclass exposes it, passing itself
            /// as sender.
            /// </summary>
            public void Load() { Page_Load(this, EventArgs.Empty); }
        }

        /// <summary>
        /// One device request to AIData.aspx: the page gets the request's context as ProcessRequest gives it, then
        /// handles the device's headers and body in Page_Load; the response headers and body it flushes are kept.
        /// </summary>
        class DeviceCall : HttpWorkerRequest
        {
            /// <summary>
            /// Request headers sent to the page. The case-insensitive comparer makes lookups by
            /// name ignore case.
            /// </summary>
            readonly Dictionary<string, string> Sent = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            readonly byte[] Content;
            /// <summary>
            /// Everything the page writes as the response body is collected here and read back
            /// through Body as UTF-8.
            /// </summary>
            readonly MemoryStream Output = new MemoryStream();
            public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Body { get { return Encoding.UTF8.GetString(Output.ToArray()); } }

            /// <summary>
            /// The collector's own address. SendTo replaces all three when it is given a URL.
            /// </summary>
            string ServerName = "127.0.0.1", UriPath = "/AIData.aspx";
            int Port = 8092;

            /// <summary>
            /// Private, so a call can only be made through Send or SendTo.
            /// </summary>
            DeviceCall(string strBody) { Content = Encoding.UTF8.GetBytes(strBody); }

            public static DeviceCall Send(string strRequestCode, string strDevId, string strBody, params (string, string)[] objHeaders)
            {
                // A null URL keeps the default address.
                return SendTo(null, strRequestCode, strDevId, strBody, objHeaders);
            }

            /// <summary>The request to the page's address objUrl (the collector's own when it is null).</summary>
            public static DeviceCall SendTo(Uri objUrl, string strRequestCode, string strDevId, string strBody, params (string, string)[] objHeaders)
            {
                // Reading Account first makes sure the device is registered and the device list
                // refreshed before the page runs.
                string strAccount = Account;
                var objCall = new DeviceCall(strBody);
                if (objUrl != null)
                {
                    objCall.ServerName = objUrl.Host;
                    objCall.Port = objUrl.Port;
                    objCall.UriPath = objUrl.AbsolutePath;
                }
                objCall.Sent["request_code"] = strRequestCode;
                objCall.Sent["dev_id"] = strDevId;
                // Extra headers are set after request_code and dev_id, so one with the same name
                // replaces them.
                foreach (var objHeader in objHeaders) objCall.Sent[objHeader.Item1] = objHeader.Item2;
                var objPage = new DevicePage();
                // HttpContext.Current is set so that code reading the current context sees this
                // request. The finally clears it even when the page throws, so it does not carry
                // over to the next test.
                var objContext = new HttpContext(objCall);
                HttpContext.Current = objContext;
                try
                {
                    // Page's non-public SetContext is found by reflection and invoked, giving the
                    // page this request and response. If the method is not found, GetMethod
                    // returns null and Invoke throws NullReferenceException.
                    typeof(System.Web.UI.Page).GetMethod("SetContext", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(objPage, new object[] { objContext });
                    objPage.Load();
                }
                finally
                {
                    HttpContext.Current = null;
                }
                return objCall;
            }

            public override string GetKnownRequestHeader(int index)
            {
                // Only the content length, the content type and the host are answered; every other
                // known header reads as absent.
                if (index == HeaderContentLength) return Content.Length.ToString();
                if (index == HeaderContentType) return "application/octet-stream";
                if (index == HeaderHost) return ServerName;
                return null;
            }
            /// <summary>
            /// Every header in Sent is reported as an unknown header, as a name and value pair.
            /// </summary>
            public override string[][] GetUnknownRequestHeaders() { return Sent.Select(h => new[] { h.Key, h.Value }).ToArray(); }
            public override string GetUnknownRequestHeader(string name) { string strValue; return Sent.TryGetValue(name, out strValue) ? strValue : null; }
            /// <summary>
            /// The whole body is handed over as preloaded, so reading the request body is served
            /// from Content alone.
            /// </summary>
            public override byte[] GetPreloadedEntityBody() { return Content; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override int GetTotalEntityBodyLength() { return Content.Length; }
            public override int GetPreloadedEntityBodyLength() { return Content.Length; }
            /// <summary>
            /// The path, file path and raw URL all return UriPath, and the query string is empty.
            /// </summary>
            public override string GetUriPath() { return UriPath; }
            public override string GetQueryString() { return ""; }
            public override string GetRawUrl() { return UriPath; }
            public override string GetHttpVerbName() { return "POST"; }
            public override string GetHttpVersion() { return "HTTP/1.1"; }
            public override string GetRemoteAddress() { return "127.0.0.1"; }
            public override int GetRemotePort() { return 40000; }
            public override string GetLocalAddress() { return "127.0.0.1"; }
            public override int GetLocalPort() { return Port; }
            public override string GetServerName() { return ServerName; }
            public override string GetFilePath() { return UriPath; }
            public override string GetAppPath() { return "/"; }
            /// <summary>
            /// The application root and the page's physical path resolve to the test output folder.
            /// </summary>
            public override string GetAppPathTranslated() { return AppDomain.CurrentDomain.BaseDirectory; }
            public override string GetFilePathTranslated() { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIData.aspx"); }
            /// <summary>
            /// The status code is discarded; only headers and body are kept.
            /// </summary>
            public override void SendStatus(int statusCode, string statusDescription) { }
            /// <summary>
            /// Known response headers are stored under their standard names, so the tests can look
            /// up response_code and the others by name alone.
            /// </summary>
            public override void SendKnownResponseHeader(int index, string value) { Headers[GetKnownResponseHeaderName(index)] = value; }
            public override void SendUnknownResponseHeader(string name, string value) { Headers[name] = value; }
            /// <summary>
            /// Response bytes are appended in the order the page flushes them.
            /// </summary>
            public override void SendResponseFromMemory(byte[] data, int length) { Output.Write(data, 0, length); }
            /// <summary>
            /// File responses, flushes and the end of the request are ignored.
            /// </summary>
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }
    }
}

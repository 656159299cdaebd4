/*
 * Runs as a Windows service that, on start, reads app settings, logs in as an admin user, loads
 * collector and parallel-export settings, and then drives repeated collection from a
 * System.Timers.Timer. OnStart must finish its set-up before timer1.Start, because each Elapsed
 * tick reads the fields it filled: IsUseMultiAccount picks the path, and objDataCollectorService2
 * and the export settings stay in fields for RunScheduler. In multi-account mode each line of
 * WebPath.txt beside the executable names one account database. Start-up logs into each account in
 * turn, and each tick switches to each account in turn, runs the scheduler and closes the
 * connection. A missing settings table or column named in a start-up error is created on the spot.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Configuration;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography;
using Renci.SshNet;
using Renci.SshNet.Common;
using TimeAttendance;
using System.Timers;
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Newtonsoft.Json.Linq;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        #region Private Variables

        /// <summary>
        /// Holds the WebPath.txt line for the account being processed. The tick loop sets it just
        /// before running the scheduler for that account, and it keeps the last line after the loop
        /// ends.
        /// </summary>
        String strCurrentAccountPath = "";
        IntPtr anviz_handle;
        int[] IDS;
        TimeAttendance.AnvizNew.CLOCKINGRECORD clocking;
        ParallelDatabaseExport objParallelDatabaseExport;
        ParallelAttExport objParallelAttExport;
        DataTable objEmployeeBioDatatable;
        DataCollectorService objDataCollectorService2;
        /// <summary>
        /// Reset to false before each account in the multi-account loop, so a value left by one
        /// account's run does not carry over into the next.
        /// </summary>
        bool IsDownloadLogsRunning;
        /// <summary>
        /// Guards the multi-account loop. While it is true, a tick that arrives mid-pass does
        /// nothing, so a second pass does not start switching databases while the first is still
        /// running.
        /// </summary>
        bool IsMultiDomainDownloadLogsRunning;
        bool IsSMSServiceRunning;
        MessageLogDAL objMessageLogManagement;
        string FirstInExludeDays = "";
        string LastOutExludeDays = "";
        string AllInOutExludeDays = "";
        string NoPunchExludeDays = "";
        string PresentExludeDays = "";
        string AbsentExludeDays = "";
        /// <summary>
        /// Default used when the ServiceRestartTime key is absent. SetVaraiblesValues replaces it
        /// with the configured string exactly as written, with no format check.
        /// </summary>
        bool IsRestartTheService;
        string ServiceRestartTime = "03:00:00";
        bool IsUseMultiAccount;
        FetchControllerLogs objFetchControllerLogs;
        private OleDbConnection objControllerOleDbConnection;
        /// <summary>
        /// The Contains check in OnStart is case-sensitive, so a Provider value that has the
        /// letters only in a different case also turns this off.
        /// </summary>
        bool IsUseOraOledb = true;
        /// <summary>
        /// Timer interval in milliseconds. The default 10000 gives a tick every 10 seconds, and a
        /// TimerTickDuration setting of 30000 would give one every 30 seconds.
        /// </summary>
        Int64 TimerTickDuration = 10000;
        #endregion

        #region Native Methods

        /// <summary>
        /// Each RtlMoveMemory overload copies Length bytes from the unmanaged address passed as an
        /// int into the given destination. This lets raw buffers be read into a clocking record, a
        /// person record, an int or a byte array.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern bool RtlMoveMemory(ref TimeAttendance.AnvizNew.CLOCKINGRECORD Destination, int Source, int Length);

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern bool RtlMoveMemory(ref TimeAttendance.AnvizNew.PERSONINFO Destination, int Source, int Length);

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern bool RtlMoveMemory(ref TimeAttendance.AnvizNew.PERSONINFOEX Destination, int Source, int Length);

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern bool RtlMoveMemory(ref int Destination, int Source, int Length);

        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern bool RtlMoveMemory(byte[] Destination, int Source, int Length);

        /// <summary>
        /// Fills the given SYSTEMTIME with the machine's current local date and time.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "GetLocalTime")]
        public static extern void GetLocalTime(ref TimeAttendance.AnvizNew.SYSTEMTIME lpSystemTime);

        #endregion

        #region Constructors

       
        public Service1()
        {
            // Runs the designer set-up; timer1 must exist before OnStart sets its Interval.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Service Start
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Any exception in this block, including ones from parsing settings, logging in or
            // loading settings, lands in the catch below, which still starts the timer. For
            // example, IsUseMultiAccount set to "1" makes Convert.ToBoolean throw a
            // FormatException. The timer then keeps whatever interval it already had, because the
            // Interval assignment is skipped.
            try
            {
                objEmployeeBioDatatable = new DataTable();
                SetVaraiblesValues();
                // Both run flags start cleared so the first tick is not skipped.
                IsDownloadLogsRunning = false;
                IsMultiDomainDownloadLogsRunning = false;
                if (ConfigurationManager.AppSettings["IsUseMultiAccount"] != null)
                {
                    IsUseMultiAccount = Convert.ToBoolean(ConfigurationManager.AppSettings["IsUseMultiAccount"]);
                }
                // The value is read as Int64 and converted to double for Interval. A value of 0 or
                // below makes the Interval setter throw, which sends start-up to the catch.
                if (ConfigurationManager.AppSettings["TimerTickDuration"] != null)
                {
                    TimerTickDuration = Convert.ToInt64(ConfigurationManager.AppSettings["TimerTickDuration"]);
                }
                timer1.Interval =Convert.ToDouble(TimerTickDuration);
                // Single-account mode logs in and loads the collector and export settings once
                // here. Multi-account mode only logs into each account and does not load those
                // settings at start.
                if (!IsUseMultiAccount)
                {
                    log.Info("{" + DateTime.Now.ToString() + "} User Login started.");
                    UserLogin();
                    log.Info("{" + DateTime.Now.ToString() + "} User Login End.");
                    LoadDataCollectorAndParallelDatabaseSettings();
                }
                else
                {
                    Scheduler_MultiAccount_UserLogin();
                }
                // IsUseOraOledb starts as true and this branch clears it when another provider is
                // configured.
                if (ConfigurationManager.AppSettings["Provider"] != null && !ConfigurationManager.AppSettings["Provider"].Contains("OraOLEDB"))
                {
                    IsUseOraOledb = false;
                }
                log.Info("{" + DateTime.Now.ToString() + "} Service started.");
                timer1.Start();
            }
            catch (Exception ex)
            {
                // A start-up failure whose message names IsEmployeeSync is treated as a missing
                // column: the column is created here, and the timer is still started below so
                // collection goes on.
                if (ex.Message.Contains("IsEmployeeSync"))
                {
                    // The column is created in whichever database is currently open through the
                    // settings layer. If this call throws, the exception leaves OnStart and the
                    // timer is not started.
                    SettingsDAL objSettingsDAL = new SettingsDAL();
                    objSettingsDAL.CreateMissedEmployeeSyncColumn();
                }
                WriteErrorlog(ex);
                // Clearing both settings objects means no partly loaded settings stay in the
                // fields after a failed start.
                objDataCollectorService2 = null;
                objParallelDatabaseExport = null;
                timer1.Start();
            }
        }

        /// <summary>
        /// Logs in with the first admin user returned by UserDAL, passing a fresh MasterDetail by
        /// ref for LoginDAL to fill. Any exception is discarded, so OnStart goes on to load
        /// settings, or in multi-account mode moves to the next account, even when the login fails.
        /// </summary>
        private void UserLogin()
        {
            try
            {
                SystemUser userlogin = new UserDAL().GetTop1AdminSystemUserDetails();
                MasterDetail masterDetail = new MasterDetail();
                new LoginDAL().UserLogin(ref userlogin, ref masterDetail, false,true);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Reads the restart settings; each field keeps its default when its key is missing. A
        /// value that Convert.ToBoolean cannot parse throws out to the catch in OnStart.
        /// </summary>
        private void SetVaraiblesValues()
        {           
            if (ConfigurationManager.AppSettings["IsRestartTheService"] != null)
            {
                IsRestartTheService = Convert.ToBoolean(ConfigurationManager.AppSettings["IsRestartTheService"]);
            }
            if (ConfigurationManager.AppSettings["ServiceRestartTime"] != null)
            {
                ServiceRestartTime = Convert.ToString(ConfigurationManager.AppSettings["ServiceRestartTime"]);
            }           
        }

        /// <summary>
        /// Service Stop
        /// </summary>
        protected override void OnStop()
        {
            // Stops further ticks. A handler that is already running is not waited for and runs to
            // its end.
            timer1.Stop();
        }

        /// <summary>
        /// Loads the collector and export settings for the database that is currently open. A
        /// failure reading the parallel database export details is not caught here and goes to the
        /// catch in OnStart.
        /// </summary>
        private void LoadDataCollectorAndParallelDatabaseSettings()
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            objDataCollectorService2 = new DataCollectorService();
            objParallelDatabaseExport = objSettingsDAL.GetParallelDatabaseExportDetails();

            try
            {
                objParallelAttExport = objSettingsDAL.GetParallelAttExportDetails();
            }
            catch(Exception ex)
            {
                // Only a failure whose message mentions ParallelAttExportDetails, compared
                // case-insensitively, leads to table creation. Any other exception is swallowed,
                // and objParallelAttExport keeps its previous value, which is null on the first
                // start.
                if(ex.Message.ToUpper().Contains("ParallelAttExportDetails".ToUpper()))
                {
                    DatabaseSettingsDAL objDatabaseSettingsDAL = new DatabaseSettingsDAL();
                    DataGridDAL objDataGridDAL = new DataGridDAL();
                    string DatabaseType = objDatabaseSettingsDAL.GetDatabaseType();
                    // DatabaseType must match "SQL Server" or "MS Access" exactly. Every other
                    // value, including one that differs only in case, takes the last branch, which
                    // uses upper-case NUMBER and VARCHAR2 columns.
                    if (DatabaseType == "SQL Server")
                    {
                        // Builds the table with every mapped field as text. The int columns are
                        // the flags, such as IsParallelAttExport, IsEmployeeCodePrefix and the
                        // IsInTime/IsOutTime date flags.
                        string sQuery = "  CREATE TABLE dbo.ParallelAttExportDetails"+
	"("+
	"IsParallelAttExport int ,"+
	"DatabaseType varchar(255) ,"+
	"Authentication varchar(255) ,"+
	"DatabaseServer varchar(255) ,"+
	"DatabaseName varchar(255) ,"+
	"UserName varchar(255) ,"+
	"DatabasePassword varchar(255) ,"+
	"ServiceName varchar(255) ,"+
	"PortNumber varchar(255) ,"+
	"FilePath varchar(255) ,"+
	"TableNameMappedField varchar(255) ,"+
	"EmployeeCodeMappedField varchar(255) ,"+
	"EmployeeCodeLength varchar(255) ,"+
	"IsEmployeeCodePrefix int ,"+
	"EmployeeCodePrefixText varchar(255) ,"+
	"AttendanceDateMappedField varchar(255) ,"+
	"ShiftCodeMappedField varchar(255) ,"+
	"ShiftBeginTimeMappedField varchar(255) ,"+
	"ReservedField1MappedField varchar(255) ,"+
	"ReservedField1MappedFieldValue varchar(255) ,"+
	"ReservedField2MappedField varchar(255) ,"+
	"ReservedField2MappedFieldValue varchar(255) ,"+
	"ReservedField3MappedField varchar(255) ,"+
	"ReservedField3MappedFieldValue varchar(255) ,"+
	"ShiftEndTimeMappedField varchar(50) ,"+
	"InTimeMappedField varchar(50) ,"+
	"OutTimeMappedField varchar(50) ,"+
	"LateByMappedField varchar(50) ,"+
	"EarlyByMappedField varchar(50) ,"+
	"TotalDurationMappedField varchar(50) ,"+
	"WorkDurationMappedField varchar(50) ,"+
	"OverTimeMappedField varchar(100) ,"+
	"StatusCodeMappedField varchar(100) ,"+
	"StatusMappedField varchar(200) ,"+
	"IsInTimeDataTime int ,"+
	"InTimeDateFormat varchar(50) ,"+
	"IsOutTimeDataTime int ,"+
	"OutTimeDateFormat varchar(50),"+
    "InTimeNullValue varchar(50),"+
	"OutTimeNullValue varchar(50),"+
    "LateByFormat  varchar(50),"+
    "EarlyByFormat  varchar(50),"+
    "TotalDurationFormat  varchar(50),"+
    "WorkDurationFormat  varchar(50),"+
    "OverTimeFormat  varchar(50)"+
    ") "; 
                        objDataGridDAL.eTime_ExecuteNonQuery(sQuery);
                        // Seeds one row with IsParallelAttExport set to 0, so the table is not
                        // empty when it is read again below.
                        sQuery = "  insert into ParallelAttExportDetails(IsParallelAttExport,DatabaseType,Authentication,DatabaseServer,DatabaseName) values('0','SQL Server','Windows Authentication','Localhost','SmartOffice')";
                        objDataGridDAL.eTime_ExecuteNonQuery(sQuery);
                    }
                    else if (DatabaseType == "MS Access")
                    {
                        // Same columns as the SQL Server branch, with Text(n) in place of
                        // varchar(n).
                        string sQuery = "  CREATE TABLE ParallelAttExportDetails"+
	"("+
	"IsParallelAttExport int ,"+
	"DatabaseType Text(255) ,"+
	"Authentication Text(255) ,"+
	"DatabaseServer Text(255) ,"+
	"DatabaseName Text(255) ,"+
	"UserName Text(255) ,"+
	"DatabasePassword Text(255) ,"+
	"ServiceName Text(255) ,"+
	"PortNumber Text(255) ,"+
	"FilePath Text(255) ,"+
	"TableNameMappedField Text(255) ,"+
	"EmployeeCodeMappedField Text(255) ,"+
	"EmployeeCodeLength Text(255) ,"+
	"IsEmployeeCodePrefix int ,"+
	"EmployeeCodePrefixText Text(255) ,"+
	"AttendanceDateMappedField Text(255) ,"+
	"ShiftCodeMappedField Text(255) ,"+
	"ShiftBeginTimeMappedField Text(255) ,"+
	"ReservedField1MappedField Text(255) ,"+
	"ReservedField1MappedFieldValue Text(255) ,"+
	"ReservedField2MappedField Text(255) ,"+
	"ReservedField2MappedFieldValue Text(255) ,"+
	"ReservedField3MappedField Text(255) ,"+
	"ReservedField3MappedFieldValue Text(255) ,"+
	"ShiftEndTimeMappedField Text(50) ,"+
	"InTimeMappedField Text(50) ,"+
	"OutTimeMappedField Text(50) ,"+
	"LateByMappedField Text(50) ,"+
	"EarlyByMappedField Text(50) ,"+
	"TotalDurationMappedField Text(50) ,"+
	"WorkDurationMappedField Text(50) ,"+
	"OverTimeMappedField Text(100) ,"+
	"StatusCodeMappedField Text(100) ,"+
	"StatusMappedField Text(200) ,"+
	"IsInTimeDataTime int ,"+
	"InTimeDateFormat Text(50) ,"+
	"IsOutTimeDataTime int ,"+
	"OutTimeDateFormat Text(50),"+
    " InTimeNullValue Text(50),"+
	"OutTimeNullValue Text(50),"+
    "LateByFormat Text(50),"+
    "EarlyByFormat Text(50),"+
    "TotalDurationFormat Text(50),"+
    "WorkDurationFormat Text(50),"+
    "OverTimeFormat Text(50)"+
    ") "; 
                        objDataGridDAL.eTime_ExecuteNonQuery(sQuery);
                        sQuery = "  insert into ParallelAttExportDetails(IsParallelAttExport,DatabaseType,Authentication,DatabaseServer,DatabaseName) values('0','SQL Server','Windows Authentication','Localhost','SmartOffice')";
                        objDataGridDAL.eTime_ExecuteNonQuery(sQuery);
                    }
                    else
                    {
                        // Same columns again, in upper case, with NUMBER(10,0) for the flags and
                        // VARCHAR2 for text.
                        string sQuery = "  CREATE TABLE PARALLELATTEXPORTDETAILS" +
    "(" +
    "ISPARALLELATTEXPORT NUMBER(10,0) ," +
    "DATABASETYPE VARCHAR2(255) ," +
    "AUTHENTICATION VARCHAR2(255) ," +
    "DATABASESERVER VARCHAR2(255) ," +
    "DATABASENAME VARCHAR2(255) ," +
    "USERNAME VARCHAR2(255) ," +
    "DATABASEPASSWORD VARCHAR2(255) ," +
    "SERVICENAME VARCHAR2(255) ," +
    "PORTNUMBER VARCHAR2(255) ," +
    "FILEPATH VARCHAR2(255) ," +
    "TABLENAMEMAPPEDFIELD VARCHAR2(255) ," +
    "EMPLOYEECODEMAPPEDFIELD VARCHAR2(255) ," +
    "EMPLOYEECODELENGTH VARCHAR2(255) ," +
    "ISEMPLOYEECODEPREFIX NUMBER(10,0) ," +
    "EMPLOYEECODEPREFIXTEXT VARCHAR2(255) ," +
    "ATTENDANCEDATEMAPPEDFIELD VARCHAR2(255) ," +
    "SHIFTCODEMAPPEDFIELD VARCHAR2(255) ," +
    "SHIFTBEGINTIMEMAPPEDFIELD VARCHAR2(255) ," +
    "RESERVEDFIELD1MAPPEDFIELD VARCHAR2(255) ," +
    "RESERVEDFIELD1MAPPEDFIELDVALUE VARCHAR2(255) ," +
    "RESERVEDFIELD2MAPPEDFIELD VARCHAR2(255) ," +
    "RESERVEDFIELD2MAPPEDFIELDVALUE VARCHAR2(255) ," +
    "RESERVEDFIELD3MAPPEDFIELD VARCHAR2(255) ," +
    "RESERVEDFIELD3MAPPEDFIELDVALUE VARCHAR2(255) ," +
    "SHIFTENDTIMEMAPPEDFIELD VARCHAR2(50) ," +
    "INTIMEMAPPEDFIELD VARCHAR2(50) ," +
    "OUTTIMEMAPPEDFIELD VARCHAR2(50) ," +
    "LATEBYMAPPEDFIELD VARCHAR2(50) ," +
    "EARLYBYMAPPEDFIELD VARCHAR2(50) ," +
    "TOTALDURATIONMAPPEDFIELD VARCHAR2(50) ," +
    "WORKDURATIONMAPPEDFIELD VARCHAR2(50) ," +
    "OVERTIMEMAPPEDFIELD VARCHAR2(100) ," +
    "STATUSCODEMAPPEDFIELD VARCHAR2(100) ," +
    "STATUSMAPPEDFIELD VARCHAR2(200) ," +
    "ISINTIMEDATATIME NUMBER(10,0) ," +
    "INTIMEDATEFORMAT VARCHAR2(50) ," +
    "ISOUTTIMEDATATIME NUMBER(10,0) ," +
    "OUTTIMEDATEFORMAT VARCHAR2(50),"+
    "INTIMENULLVALUE VARCHAR2(50),"+
    "OUTTIMENULLVALUE VARCHAR2(50),"+
    "LATEBYFORMAT  VARCHAR2(50),"+
    "EARLYBYFORMAT  VARCHAR2(50),"+
    "TOTALDURATIONFORMAT  VARCHAR2(50),"+
    "WORKDURATIONFORMAT  VARCHAR2(50),"+
    "OVERTIMEFORMAT  VARCHAR2(50)"+
    ") "; 
                        objDataGridDAL.eTime_ExecuteNonQuery(sQuery);
                        sQuery = "  insert into ParallelAttExportDetails(IsParallelAttExport,DatabaseType,Authentication,DatabaseServer,DatabaseName) values('0','SQL Server','Windows Authentication','Localhost','SmartOffice')";
                        objDataGridDAL.eTime_ExecuteNonQuery(sQuery);
                    }
                    // Reads the details again after creation. If this read or any creation
                    // statement throws, the exception is not caught here and reaches the catch in
                    // OnStart.
                    objParallelAttExport = objSettingsDAL.GetParallelAttExportDetails();
                }

            }
            // Replaces the DataCollectorService created at the top of this method, so the field
            // ends up holding what the settings layer returns.
            objDataCollectorService2 = objSettingsDAL.GetDataCollectorServiceDetails("");
        }

        /// <summary>
        /// Single-account mode calls RunScheduler on every tick with no guard here. Multi-account
        /// mode reads WebPath.txt again on each tick, so lines added or removed take effect on the
        /// next tick, and it does nothing when the file is missing.
        /// </summary>
        private void timer1_Elapsed(object sender, ElapsedEventArgs e) //Delegates to execute for every 1 sec * 10
        {
            if (IsUseMultiAccount)
            {
                if (!IsMultiDomainDownloadLogsRunning)
                {
                    string FilePath = AppDomain.CurrentDomain.BaseDirectory + "WebPath.txt";
                    if (File.Exists(FilePath))
                    {
                        DatabaseSettingsDAL objDatabaseSettingsDAL = new DatabaseSettingsDAL();
                        string[] WebPath = File.ReadAllLines(FilePath);
                        // Set before the loop, so ticks that fire while this pass runs see it and
                        // skip.
                        IsMultiDomainDownloadLogsRunning = true;
                        try
                        {
                        // Accounts run one after another in file order. If ChangeDatabase or
                        // RunScheduler throws, that account's CloseDBConnection is skipped, the
                        // remaining lines wait for a later tick, and the exception leaves this
                        // handler.
                        foreach (string strWebPath in WebPath)
                        {
                            IsDownloadLogsRunning = false;
                            objDatabaseSettingsDAL.ChangeDatabase(strWebPath);
                            strCurrentAccountPath = strWebPath;
                            // Cleared so the previous account's collector object is not in the
                            // field when RunScheduler runs for this account.
                            objDataCollectorService2 = null;
                            RunScheduler();
                            objDatabaseSettingsDAL.CloseDBConnection();
                        }
                        }
                        finally
                        {
                            // The flag is cleared even when an account throws, so later ticks can
                            // run multi-account collection again.
                            IsMultiDomainDownloadLogsRunning = false;
                        }
                    }
                }
            }
            else
            {
                RunScheduler();
            }
        }

        /// <summary>
        /// At start-up, logs into each account listed in WebPath.txt in file order, switching the
        /// database before UserLogin and closing it afterwards. UserLogin swallows its own errors,
        /// but a failing ChangeDatabase stops the loop and is caught in OnStart. When the file is
        /// missing, nothing is done.
        /// </summary>
        private void Scheduler_MultiAccount_UserLogin()
        {
            string FilePath = AppDomain.CurrentDomain.BaseDirectory + "WebPath.txt";
            if (File.Exists(FilePath))
            {
                DatabaseSettingsDAL objDatabaseSettingsDAL = new DatabaseSettingsDAL();
                string[] WebPath = File.ReadAllLines(FilePath);
              
                foreach (string strWebPath in WebPath)
                {
                    objDatabaseSettingsDAL.ChangeDatabase(strWebPath);
                    UserLogin();
                    objDatabaseSettingsDAL.CloseDBConnection();
                }
               
            }
        }
        #endregion
    }
}

/*
 * Tests the data-collector service's network jobs against real servers run on this machine. The
 * Servers fixture is created once for the class: it starts sshd and mariadbd from a temporary
 * folder, waits for their ports and tears both down afterwards. Each test writes the job's
 * settings row in the application database to point at the fixture's address and port, runs the
 * job through helpers from ServiceTests, and resets that row in finally. It then checks the result
 * on the remote server or in the application database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using ralroNor.Data_Access_Layler;
using Xunit;
using static Tests.ServiceTests;

namespace Tests
{
    /// <summary>
    /// The data-collector service's jobs that reach other servers: the export file uploaded by SFTP, the copy of each
    /// downloaded punch into a customer's MySQL database, the import of punches from one, and the employee sync from an
    /// HR MySQL database. Each server is started for this class on 127.0.0.1 on a port of its own, from a temporary
    /// folder, and stopped afterwards (openssh-server's sshd, MariaDB's mariadbd).
    /// </summary>
    public class ServiceNetworkTests : IClassFixture<ServiceNetworkTests.Servers>
    {
        /// <summary>
        /// The shared fixture, injected by xUnit; its ports and folders are the ones the settings
        /// below point at.
        /// </summary>
        readonly Servers objServers;

        public ServiceNetworkTests(Servers objServers)
        {
            TestDatabase.EnsureCreated();
            this.objServers = objServers;
        }

        [Fact]
        public void TheExportFileOfTheDownloadedPunchesIsUploadedBySftp()
        {
            string strExportFolder = Path.Combine(objServers.Folder, "export");
            Directory.CreateDirectory(strExportFolder);
            // The export writes the device code padded to 8 digits, then a comma, then the log
            // time as yyyyMMddHHmm. The file is named "SV", the date as yyyyMMdd and ".txt". So
            // device code 59701 punching at 08:45 becomes "00059701,<date>0845".
            DownloadAndExport("DataField1='EmployeeCodeInDevice', DataField1Format='8', DataField1PrefixText='', DataField2='LogDate', DataField2Format='yyyyMMddHHmm', DataField2PrefixText='', FieldSeparator='Comma', FileNameFormat='yyyyMMdd', IsPrefix=1, PrefixText='SV', FileExtension='txt', EmpCodeSuffixText='', EmpDCodeSuffixText=''",
                "IsFTPUpload=1, IsSFTPUpload=1, SSHHostName='127.0.0.1', SSHPort=@p0, FTPUserName=@p1, FTPPassword=@p2, FTPDeviceLogsPath=@p3, ExportDevicelogsPath=@p4",
                new object[] { objServers.SshPort, Servers.SftpUser, Servers.SftpPassword, objServers.SftpFolder, strExportFolder }, "127.0.0.197", "PUNCH|59701|" + Day + " 08:45:00|1|0|0");

            // The punch on Day is found in a file named with Yesterday's date, so both name the
            // same day.
            string strUploaded = Path.Combine(objServers.SftpFolder, "SV" + Yesterday.ToString("yyyyMMdd") + ".txt");
            Assert.True(File.Exists(strUploaded), "no upload in " + objServers.SftpFolder);
            Assert.Contains("00059701," + Yesterday.ToString("yyyyMMdd") + "0845", File.ReadAllLines(strUploaded));
        }

        [Fact]
        public void EachDownloadedPunchIsCopiedIntoTheCustomersMySqlTable()
        {
            // Blank's text starts the set list, so the row is first cleared and then given this
            // MySQL target. The port is passed as text.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update ParallelDatabaseExportDetails set " + Blank("ParallelDatabaseExportDetails") + ", IsParallelDatabaseExport=1, DatabaseType='MY SQL', DatabaseServer='127.0.0.1', PortNumber=@p0, DatabaseName='customer598', UserName=@p1, DatabasePassword=@p2, " +
                "TableNameMappedField='PunchLog', EmployeeCodeMappedField='EmpCode', LogDateTimeMappedField='PunchTime', PunchDirectionMappedField='Dir', PunchDirectionInName='IN', PunchDirectionOutName='OUT', DeviceNameMappedField='Gate', IsEmpDeviceCodeUnique=1, IsLogDateTimeUnique=1", "",
                objServers.MySqlPort.ToString(), Servers.MySqlUser, Servers.MySqlPassword);
            try
            {
                // The two punches from the same device come out as IN and OUT, per the assertion
                // below.
                Download("127.0.0.198", "PUNCH|59801|" + Day + " 09:10:00|1|0|0", "PUNCH|59801|" + Day + " 18:20:00|1|1|0");
            }
            finally
            {
                // Clears the export target even if the download fails, so later tests do not copy
                // into MySQL.
                Execute("update ParallelDatabaseExportDetails set " + Blank("ParallelDatabaseExportDetails"));
            }

            // Rows are read back as root through the socket, ordered by time and formatted to
            // match the mapping.
            Assert.Equal(new[] { "59801|" + Day + " 09:10:00|IN|G198", "59801|" + Day + " 18:20:00|OUT|G198" },
                objServers.MySql("select concat(EmpCode,'|',date_format(PunchTime,'%Y-%m-%d %H:%i:%s'),'|',Dir,'|',Gate) from customer598.PunchLog order by PunchTime"));
        }

        [Fact]
        public void EmployeeSyncTakesTheHrDatabasesStaffWithTheirDepartmentsAndLeavers()
        {
            // Staff rows name their department by id and their site by code; the lookup tables map
            // these to department code "D598" and location "L598". The second person has a leaving
            // date of Day and the first has none.
            objServers.MySql("create table customer598.Staff (Code varchar(20), FullName varchar(100), Company varchar(20), DeptId int, Site varchar(20), Joined varchar(20), LeftOn varchar(20));" +
                " create table customer598.Dept (Id int, Code varchar(20));" +
                " insert into customer598.Dept values (4, 'D598');" +
                " create table customer598.Sites (Id varchar(20), Name varchar(20)); insert into customer598.Sites values ('S-1', 'L598');" +
                " insert into customer598.Staff values ('E59811', 'Lena Park', 'C598', 4, 'S-1', '2024-03-01', null), ('E59812', 'Raj Iyer', 'C598', 4, 'S-1', '2023-01-01', '" + Day + "');");
            // The mapping pairs each employee field with a Staff column, and department and
            // location ids with their lookup tables.
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update EmployeeSynchronization set " + Blank("EmployeeSynchronization") + ", IsEmployeeSyncEnabled=1, ServerType='MY SQL', DatabaseServer='127.0.0.1', Port=@p0, DatabaseName='customer598', SQLUserName=@p1, SQLPassword=@p2, " +
                "MappedEmployeeTableName='Staff', MappedEmployeeCode='Code', MappedEmployeeName='FullName', MappedCompanyCode='Company', MappedDeptCode='DeptId', MappedLocation='Site', MappedDOJ='Joined', MappedDOR='LeftOn', " +
                "MappedDepartmentTableName='Dept', MappedDepartmentDeptId='Id', MappedDepartmentDeptCode='Code', MappedLocationTableName='Sites', MappedLocationLocationId='Id', MappedLocationLocation='Name'", "",
                objServers.MySqlPort.ToString(), Servers.MySqlUser, Servers.MySqlPassword);
            try
            {
                // Runs the sync job once, by name.
                Run("Process_EmployeeSynchronization");
            }
            finally
            {
                Execute("update EmployeeSynchronization set " + Blank("EmployeeSynchronization"));
            }

            // DeptId 4 resolves through Dept to "D598" and site "S-1" through Sites to "L598". A
            // leaving date marks the employee "Resigned"; no date leaves them "Working".
            Assert.Equal(new[] { "E59811|Lena Park|C598|D598|L598|2024-03-01|Working", "E59812|Raj Iyer|C598|D598|L598|2023-01-01|Resigned" },
                Table("select e.EmployeeCode, e.EmployeeName, c.CompanySName, d.DepartmentSName, l.LocationCode, e.DOJ, e.Status from Employees e join Companies c on c.CompanyId=e.CompanyId join Departments d on d.DepartmentId=e.DepartmentId join Locations l on l.LocationId=e.Location where e.EmployeeCode like 'E5981%' order by e.EmployeeCode")
                .Rows.Cast<DataRow>().Select(r => string.Join("|", r[0], r[1], r[2], r[3], r[4], Convert.ToDateTime(r[5]).ToString("yyyy-MM-dd"), r[6])).ToArray());
        }

        [Fact]
        public void ImportFromTheCustomersDatabaseStoresANewSerialsPunchUnderTheDeviceItAdds()
        {
            // Only serial SV599K has a device here; SV599N is unknown before the import.
            Execute("insert into Devices(DeviceFName,DeviceSName,SerialNumber,DeviceDirection,DeviceType,DeviceLocation) values('Import K','IK','SV599K','In Device','Attendance',1)");
            objServers.MySql("create table customer598.ImportLog (LogTime datetime, SerialNo varchar(20), EmpCode varchar(20), Dir varchar(5));" +
                " insert into customer598.ImportLog values ('" + Day + " 08:30:00', 'SV599K', '59901', 'IN'), ('" + Day + " 08:40:00', 'SV599N', '59902', 'IN');");
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update ParallelDatabaseImportDetails set " + Blank("ParallelDatabaseImportDetails") + ", DatabaseType='MY SQL', DatabaseServer='127.0.0.1', PortNumber=@p0, DatabaseName='customer598', UserName=@p1, DatabasePassword=@p2, " +
                "TableNameMappedField='ImportLog', LogDateTimeMappedField='LogTime', SerialNumberMappedField='SerialNo', EmpCodeInDeviceMappedField='EmpCode', PunchDirectionMappedField='Dir', PunchDirectionInName='IN'", "",
                objServers.MySqlPort.ToString(), Servers.MySqlUser, Servers.MySqlPassword);
            // The last run is set to midnight of Day with no back days, so the import window
            // starts at Day and includes both rows.
            Execute("update DataCollectorService set ImportParallelLogLastRun='" + Day + " 00:00', ImportParallelBackDays=0");
            try
            {
                Run("Process_ParallelImportDatabase");
            }
            finally
            {
                Execute("update ParallelDatabaseImportDetails set " + Blank("ParallelDatabaseImportDetails"));
            }

            // Logs go to a monthly table named by month without a leading zero, then year. Both
            // punches land there, the second under a device the import created for serial SV599N.
            Assert.Equal(new[] { "59901|SV599K", "59902|SV599N" }, Table("select l.UserId, d.SerialNumber from DeviceLogs_" + Yesterday.ToString("M_yyyy") + " l join Devices d on d.DeviceId=l.DeviceId where l.UserId in ('59901','59902') order by l.UserId")
                .Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]).ToArray());
            // The job moves its last-run time to today after importing.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Setting("ImportParallelLogLastRun")).Date);
        }

        /// <summary>
        /// sshd (password answered by keyboard-interactive through PAM, SFTP only) for a test user made for the run,
        /// and mariadbd with a customer database; both in a temporary folder, stopped and removed on Dispose.
        /// </summary>
        public sealed class Servers : IDisposable
        {
            public const string SftpUser = "svcsftp97";
            public const string SftpPassword = "Sftp#97x";
            public const string MySqlUser = "svc598";
            public const string MySqlPassword = "My#598x";
            /// <summary>
            /// A GUID in the folder name keeps each run's files, sockets and data apart.
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "svcnet-" + Guid.NewGuid().ToString("N"));
            /// <summary>
            /// Each server gets its own port, chosen when the fixture is built.
            /// </summary>
            public readonly int SshPort = FreePort();
            public readonly int MySqlPort = FreePort();
            public string SftpFolder { get { return Path.Combine(Folder, "sftp"); } }
            string MySqlSocket { get { return Path.Combine(Folder, "mysql.sock"); } }
            /// <summary>
            /// Long-running servers started by Start, in start order; WaitForPort checks the last
            /// one.
            /// </summary>
            readonly List<Process> lstProcesses = new List<Process>();
            /// <summary>
            /// Set only once useradd succeeds, so Dispose deletes only a user this run created.
            /// </summary>
            bool blnUserAdded;

            /// <summary>
            /// If either server fails to start, Dispose stops whatever did start before the error
            /// is rethrown.
            /// </summary>
            public Servers()
            {
                Directory.CreateDirectory(SftpFolder);
                try
                {
                    StartSshd();
                    StartMariaDb();
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            void StartSshd()
            {
                // sshd refuses to start unless its privilege-separation directory exists.
                Directory.CreateDirectory("/run/sshd");
                // A fresh host key with an empty passphrase, kept in the run's folder.
                Exec("ssh-keygen", "-q -t ed25519 -N \"\" -f \"" + Path.Combine(Folder, "hostkey") + "\"");
                // Removes a user left by an earlier run; a failure is ignored because the user is
                // usually absent.
                Exec("userdel", SftpUser, false);
                // The user has no created home directory and no login shell; its home is the run's
                // folder.
                Exec("useradd", "-M -d \"" + Folder + "\" -s /usr/sbin/nologin " + SftpUser);
                blnUserAdded = true;
                // chpasswd reads "user:password" lines from standard input.
                Exec("chpasswd", "", true, SftpUser + ":" + SftpPassword);
                // The SFTP folder is owned by the test user so uploads can be written into it.
                Exec("chown", SftpUser + " \"" + SftpFolder + "\"");
                string strConfig = Path.Combine(Folder, "sshd_config");
                // Only keyboard-interactive through PAM is allowed, with password and public-key
                // methods off. StrictModes no skips ownership checks on the temporary folder.
                // ForceCommand limits every session to SFTP.
                File.WriteAllLines(strConfig, new[] {
                    "Port " + SshPort, "ListenAddress 127.0.0.1", "HostKey " + Path.Combine(Folder, "hostkey"), "PidFile " + Path.Combine(Folder, "sshd.pid"),
                    "UsePAM yes", "KbdInteractiveAuthentication yes", "PasswordAuthentication no", "PubkeyAuthentication no", "AllowUsers " + SftpUser,
                    "StrictModes no", "Subsystem sftp internal-sftp", "ForceCommand internal-sftp" });
                // -D keeps sshd in the foreground so this process is the server that Dispose
                // kills.
                Start("/usr/sbin/sshd", "-D -f \"" + strConfig + "\" -E \"" + Path.Combine(Folder, "sshd.log") + "\"");
                WaitForPort(SshPort);
            }

            void StartMariaDb()
            {
                string strData = Path.Combine(Folder, "mysql");
                // Creates a new data directory; --no-defaults ignores any option files on the
                // machine.
                Exec("mariadb-install-db", "--no-defaults --datadir=\"" + strData + "\" --user=root --auth-root-authentication-method=normal --skip-test-db");
                // Listens on the TCP port for the service and on the socket for the root client
                // used by MySql.
                Start("mariadbd", "--no-defaults --datadir=\"" + strData + "\" --socket=\"" + MySqlSocket + "\" --port=" + MySqlPort + " --bind-address=127.0.0.1 --user=root --skip-log-bin --log-error=\"" + Path.Combine(Folder, "mysql.err") + "\" --pid-file=\"" + Path.Combine(Folder, "mysql.pid") + "\"");
                WaitForPort(MySqlPort);
                MySql("create database customer598; create table customer598.PunchLog (EmpCode varchar(20), PunchTime datetime, Dir varchar(5), Gate varchar(20));" +
                    " create user '" + MySqlUser + "'@'127.0.0.1' identified by '" + MySqlPassword + "'; grant all on customer598.* to '" + MySqlUser + "'@'127.0.0.1';");
            }

            /// <summary>Rows of a query run by the mariadb client as root through the socket, one line each.</summary>
            public string[] MySql(string strSQL)
            {
                // SQL is sent on standard input. -N drops column headers and -B gives
                // tab-separated rows, so each line is one row and empty lines are dropped.
                return Exec("mariadb", "--no-defaults -uroot -N -B --socket=\"" + MySqlSocket + "\"", true, strSQL).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }

            /// <summary>
            /// Output from both streams is read and discarded as it arrives, so a full pipe can
            /// never block the server.
            /// </summary>
            void Start(string strFile, string strArguments)
            {
                var objProcess = Process.Start(new ProcessStartInfo(strFile, strArguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                objProcess.OutputDataReceived += (s, e) => { };
                objProcess.ErrorDataReceived += (s, e) => { };
                objProcess.BeginOutputReadLine();
                objProcess.BeginErrorReadLine();
                lstProcesses.Add(objProcess);
            }

            /// <summary>
            /// Runs a command to completion and returns its standard output. Standard input is
            /// always closed, so commands that read it see its end. Both output streams are read
            /// before the wait, so a large output cannot stall the child. After 60 seconds the
            /// command is killed and an exception thrown. When blnCheck is set, a non-zero exit
            /// throws with the error output.
            /// </summary>
            static string Exec(string strFile, string strArguments, bool blnCheck = true, string strInput = null)
            {
                using (var objProcess = Process.Start(new ProcessStartInfo(strFile, strArguments) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true }))
                {
                    if (strInput != null) objProcess.StandardInput.Write(strInput);
                    objProcess.StandardInput.Close();
                    var objError = objProcess.StandardError.ReadToEndAsync();
                    var objOutput = objProcess.StandardOutput.ReadToEndAsync();
                    if (!objProcess.WaitForExit(60000))
                    {
                        objProcess.Kill();
                        throw new TimeoutException(strFile + " " + strArguments);
                    }
                    if (blnCheck && objProcess.ExitCode != 0) throw new InvalidOperationException(strFile + " " + strArguments + ": " + objError.Result);
                    return objOutput.Result;
                }
            }

            /// <summary>
            /// Polls the port every 200 ms for up to 30 seconds. It fails at once if the last
            /// started process has exited, so it must be called right after Start for that server.
            /// </summary>
            void WaitForPort(int intPort)
            {
                var objWatch = Stopwatch.StartNew();
                while (objWatch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    if (lstProcesses.Last().HasExited) throw new InvalidOperationException("server on port " + intPort + " exited; see " + Folder);
                    try
                    {
                        using (var objClient = new TcpClient()) { objClient.Connect("127.0.0.1", intPort); return; }
                    }
                    catch (SocketException) { System.Threading.Thread.Sleep(200); }
                }
                throw new TimeoutException("no server on port " + intPort);
            }

            /// <summary>
            /// Safe after a partial start: it kills any running server and waits up to ten seconds
            /// for each. It removes the test user if one was added and deletes the folder. Every
            /// failure is swallowed so teardown always completes.
            /// </summary>
            public void Dispose()
            {
                foreach (Process objProcess in lstProcesses)
                {
                    try
                    {
                        if (!objProcess.HasExited) { objProcess.Kill(); objProcess.WaitForExit(10000); }
                    }
                    catch (Exception) { }
                }
                if (blnUserAdded)
                {
                    try { Exec("userdel", SftpUser, false); } catch (Exception) { }
                }
                try { Directory.Delete(Folder, true); } catch (Exception) { }
            }
        }
    }
}

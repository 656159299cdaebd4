using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using ralroNor.Data_Access_Layler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh database made from db/schema.sql by db/create.sh, in a folder beside the test assembly, with the
    /// DatabaseSettings.txt that the program reads from its own folder pointing at it. The program keeps one open
    /// connection for the whole run, so the file is made once and each test puts in rows of its own.
    /// </summary>
    public static class TestDatabase
    {
        /// <summary>
        /// The program joins file names straight onto AppDomain.BaseDirectory, which has its closing separator
        /// everywhere but in a domain that Mono opens for a runner; put it back as the service's Main does.
        /// </summary>
        static void KeepBaseDirectorySeparator()
        {
            string strBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (strBaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString())) return;
            var objSetupProperty = typeof(AppDomain).GetProperty("SetupInformationNoCopy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            ((AppDomainSetup)objSetupProperty.GetValue(AppDomain.CurrentDomain, null)).ApplicationBase = strBaseDirectory + Path.DirectorySeparatorChar;
        }

        static readonly object Gate = new object();
        static bool Made;

        /// <summary>The repository: the folder above the test assembly that holds db/create.sh, else REPO_ROOT.</summary>
        public static string Root
        {
            get
            {
                for (var objFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); objFolder != null; objFolder = objFolder.Parent)
                {
                    if (File.Exists(Path.Combine(objFolder.FullName, "db", "create.sh"))) return objFolder.FullName;
                }
                return Environment.GetEnvironmentVariable("REPO_ROOT");
            }
        }

        public static void EnsureCreated()
        {
            lock (Gate)
            {
                if (Made) return;
                KeepBaseDirectorySeparator();
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "testdata");
                Run("bash", "\"" + Path.Combine(Root, "db", "create.sh") + "\" TestOffice \"" + folder + "\"");
                // Rows the database numbers itself start above the ids the tests give their own rows, so the two never meet.
                Run("sqlite3", "\"" + Path.Combine(folder, "TestOffice.db") + "\" \"DELETE FROM sqlite_sequence; INSERT INTO sqlite_sequence SELECT name, 20000 FROM sqlite_master WHERE type='table' AND sql LIKE '%AUTOINCREMENT%';\"");
                File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DatabaseSettings.txt"), new[]
                {
                    "SQL Server", "", "testdata", "TestOffice", "SQL Server Authentication", "sa", "unused", "", "false", "", "false"
                });
                Made = true;
            }
        }

        /// <summary>The multi-domain connection on the tests' database, as the portal's start-up (Global.asax) sets it from
        /// its Web.config.</summary>
        public static void UseAsMultiDomainDatabase()
        {
            new SettingsDAL().UpdateMultiDomainConnectionString("Data Source=testdata;Initial Catalog=TestOffice");
        }

        static readonly HashSet<Type> MastersMade = new HashSet<Type>();

        /// <summary>The database, then the masters of a test class, made once for the run.</summary>
        public static void EnsureMasters(Type objTestClass, Action MakeMasters)
        {
            EnsureCreated();
            lock (MastersMade)
            {
                if (MastersMade.Contains(objTestClass)) return;
                MakeMasters();
                MastersMade.Add(objTestClass);
            }
        }

        /// <summary>A punch as the service stores a downloaded one (DeviceDAL.AddDeviceLogs): the direction is left to the calculation.</summary>
        public static void AddDeviceLog(int intDeviceId, string strDownloadDate, string strUserId, string strLogDate, string strWorkCode = "0", string strIsApproved = "1", string strAttDirection = "")
        {
            new DeviceDAL().AddDeviceLogs(new Hashtable
            {
                { "DeviceId", intDeviceId }, { "DownloadDate", strDownloadDate }, { "UserId", strUserId },
                { "LogDate", strLogDate }, { "Direction", "in" }, { "AttDirection", strAttDirection }, { "WorkCode", strWorkCode },
                { "StatusCode", "0" }, { "VerificationMode", "FP" }, { "IsApproved", strIsApproved }
            }, true, "");
        }

        /// <summary>Another SQLite file (a customer's database), read and made with the sqlite3 tool: its output lines.</summary>
        public static string[] Sqlite(string strFile, string strSQL)
        {
            var objStart = new ProcessStartInfo("sqlite3", "\"" + strFile + "\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            using (var objProcess = Process.Start(objStart))
            {
                objProcess.StandardInput.WriteLine(strSQL);
                objProcess.StandardInput.Close();
                string strOut = objProcess.StandardOutput.ReadToEnd();
                objProcess.WaitForExit();
                return strOut.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        internal static void Run(string strProgram, string strArguments)
        {
            var start = new ProcessStartInfo(strProgram, strArguments) { UseShellExecute = false, RedirectStandardError = true };
            start.EnvironmentVariables["FORCE"] = "1";
            using (var process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException(strProgram + " " + strArguments + " failed: " + error);
            }
        }
    }
}

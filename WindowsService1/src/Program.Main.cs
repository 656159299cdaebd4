using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;

// log4net reads its settings from the <log4net> section of WindowsService1.exe.config.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]

namespace WindowsService1
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            KeepBaseDirectorySeparator();
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new Service1()
            };
            ServiceBase.Run(ServicesToRun);
        }

        /// <summary>
        /// The program joins file names straight onto AppDomain.BaseDirectory
        /// (BaseDirectory + "DatabaseSettings.txt", "WebPath.txt", "OutPutFile\\" ...), which needs
        /// the closing separator that a started program's folder always has. mono-service opens
        /// the service's domain with the bare working folder, so the separator is put back on
        /// that domain's own settings before anything reads them.
        /// </summary>
        static void KeepBaseDirectorySeparator()
        {
            string strBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (string.IsNullOrEmpty(strBaseDirectory) || strBaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return;
            }
            PropertyInfo objSetupProperty = typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance);
            AppDomainSetup objSetup = objSetupProperty == null ? null : objSetupProperty.GetValue(AppDomain.CurrentDomain, null) as AppDomainSetup;
            if (objSetup != null)
            {
                objSetup.ApplicationBase = strBaseDirectory + Path.DirectorySeparatorChar;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;

namespace IndigoFaceCollector
{
    public class Global : HttpApplication
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Global));

        protected void Application_Start(object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();

            // Each account's folder (DeviceLogs, EmployeeBio, BiometricCommands, BiometricInfo) is DefaultDomainPath + account.
            DataAccessLayer.DefaultDomainPath = FullFolderPath(ConfigurationManager.AppSettings["DefaultDomainPath"]);
            DataAccessLayer.CloudBiometricListnerAPI = ConfigurationManager.AppSettings["CloudBiometricListnerAPI"];
            DataAccessLayer.IsShowLogs = string.Equals(ConfigurationManager.AppSettings["IsShowLogs"], "true", StringComparison.OrdinalIgnoreCase);

            ConnectionStringSettings cloudConnection = ConfigurationManager.ConnectionStrings["Cloud_ConnectionString_SQLClient"];
            if (cloudConnection != null && !string.IsNullOrWhiteSpace(cloudConnection.ConnectionString))
            {
                DataAccessLayer.Cloud_ConnectionString_SQLClient = cloudConnection.ConnectionString;
            }

            // The devices known at start come from RealTimeComm; devices met later are added by AIData itself.
            DataAccessLayer.objDevicesList = new List<BiometricDevice>();
            try
            {
                new DataAccessLayer().SmartOfficePayroll_FillDeviceList();
            }
            catch (Exception ex)
            {
                log.Error("Device list not loaded - " + ex.Message);
            }
        }

        /// <summary>
        /// The devices name their headers with '_' (request_code, dev_id, dev_model, trans_id, cmd_id, cmd_return_code).
        /// Mono's FastCGI server hands such a header on as Request-Code, Dev-Id, ...; it is added again under the name
        /// the device sent, so AIData reads it as under IIS. Headers that arrive unchanged are left alone.
        /// </summary>
        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            NameValueCollection headers = Request.Headers;
            string[] names = headers.AllKeys;
            PropertyInfo readOnly = typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (string name in names)
            {
                if (name == null || name.IndexOf('-') < 0 || HttpWorkerRequest.GetKnownRequestHeaderIndex(name) >= 0)
                {
                    continue;
                }
                string sentName = name.Replace('-', '_').ToLowerInvariant();
                if (headers[sentName] == null)
                {
                    bool wasReadOnly = (bool)readOnly.GetValue(headers);
                    readOnly.SetValue(headers, false);
                    headers.Set(sentName, headers[name]);
                    readOnly.SetValue(headers, wasReadOnly);
                }
            }
        }

        /// <summary>A folder from the settings, relative to this web root when not rooted, ending with a separator.</summary>
        private static string FullFolderPath(string folder)
        {
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = HttpRuntime.AppDomainAppPath;
            }
            folder = Path.GetFullPath(Path.Combine(HttpRuntime.AppDomainAppPath, folder));
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return folder;
        }
    }
}

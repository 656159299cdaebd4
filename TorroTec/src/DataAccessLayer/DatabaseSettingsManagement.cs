namespace TorroTec.DataAccessLayer
{
    using System;
    using System.Data.OleDb;
    using System.IO;
    public class DatabaseSettingsManagement : DatabaseGlobal
    {
        public string GetDatabaseType()
        {
            if (DatabaseType == null)
            {
                string FilePath = AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt";
                string[] SettingsContent = File.ReadAllLines(FilePath);
                DatabaseType = SettingsContent[0];
                return DatabaseType;
            }
            else
                return DatabaseType;
        }

        public void SaveDatabaseSettings()
        {
            // Only clears the inherited connection field; nothing is written to the settings file.
            objOleDbConnection = null;
        }

        public void SetIsCloudApp(bool IsCloudApplication)
        {
            IsCloudApp = IsCloudApplication;
        }

        public bool GetIsCloudApp()
        {
            return IsCloudApp;
        }

        public void UpdateMachineName()
        {
            // The name is stored upper-cased, so "ws-01" becomes "WS-01".
            MachineName = Environment.MachineName.ToString().ToUpper();
        }

        public void SetIsWebApplication()
        {
            IsWebApplication = true;
        }

        public void SetWebAppSqlClientSetting()
        {
            string FilePath = AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt";
            string[] SettingsContent = File.ReadAllLines(FilePath);
            string DatabaseType = SettingsContent[0];
            string DataSource = SettingsContent[1];
            string SQLClientDataSource = SettingsContent[2];
            string SQLClientDBName = SettingsContent[3];
            string IsWindowAuthentication = SettingsContent[4];
            string UserName = SettingsContent[5];
            string Password = SettingsContent[6];
            string MSAccessDataOk = SettingsContent[7];
            string MSAccessDataNoOk = SettingsContent[8];
            string NoDataCorrupted = SettingsContent[9];
            string strIsSQLClientApp = "false";
            // Ten-line settings files have no index 10. The exception is swallowed and the flag
            // stays "false".
            try
            {
                strIsSQLClientApp = SettingsContent[10];
            }
            catch (Exception exp1)
            {
                //old settings,simply ignore and older application works as usual
            }
            // Accepts "true" or "false" in any letter case; any other text throws FormatException.
            IsSQLClientApp = Convert.ToBoolean(strIsSQLClientApp);

            if (IsWindowAuthentication == "Windows Authentication")
                WebApp_ConnectionString_SQLClient = "Data Source=" + SQLClientDataSource + ";Initial Catalog=" + SQLClientDBName + ";Integrated Security=SSPI";
            else
                WebApp_ConnectionString_SQLClient = "Data Source=" + SQLClientDataSource + ";Initial Catalog=" + SQLClientDBName + ";UID=" + UserName + ";password=" + Password;
        }

        public void UpdateMultiDomainConnectionString(string ConnectionString)
        {
            MultiDomainConnectionString = ConnectionString;
        }

        public string GetMultiDomainConnectionString(string ConnectionString)
        {
            return MultiDomainConnectionString;
        }

        public void SetRootAllAccountAppFolder(string strRootAllAccountAppFolder)
        {
            RootAllAccountAppFolder = strRootAllAccountAppFolder;
        }

        public string GetRootAllAccountAppFolder()
        {
            return RootAllAccountAppFolder;
        }

        public string GetMSAccessSourceFile()
        {
            string FilePath = AppDomain.CurrentDomain.BaseDirectory + "DatabaseSettings.txt";
            string[] SettingsContent = File.ReadAllLines(FilePath);
            DatabaseType = SettingsContent[0];
            string DataSource = SettingsContent[1];
            if (DataSource == "")
            {
                DataSource = AppDomain.CurrentDomain.BaseDirectory + "SmartOffice.mdb";
            }
            return DataSource;
        }
    }




}

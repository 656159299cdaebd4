using System;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Sessions for requests that arrive without a signed-in user: one-click approvals from a
    /// mail and calls from other windows or the mobile app. In cloud mode the account name picks
    /// the tenant database (Session["DBName"], read by ConnctToDBSQLClient).
    /// </summary>
    public partial class SettingsDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Drops whatever a previous sign-in left in this browser session, so that a mail link
        /// acts only as the manager whose credentials it carries.
        /// </summary>
        public void RemoveLoginWindowSession()
        {
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return;
            }
            HttpContext.Current.Session.Remove("objESSEmployee");
            HttpContext.Current.Session.Remove("objSystemUser");
            HttpContext.Current.Session.Remove("DBName");
        }

        /// <summary>
        /// Opens a session for a mail-link request: in cloud mode the account's database is chosen.
        /// </summary>
        public void CreateLoginSession(string AccountName)
        {
            SetSessionDBName(AccountName);
        }

        /// <summary>
        /// Opens a session for a request from another window or the app, as CreateLoginSession.
        /// </summary>
        public void CreateOtherWindowSession(string AccountName)
        {
            SetSessionDBName(AccountName);
        }

        /// <summary>
        /// Ends the session that CreateLoginSession or CreateOtherWindowSession opened.
        /// </summary>
        public void RemoveSession()
        {
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return;
            }
            HttpContext.Current.Session.Clear();
            HttpContext.Current.Session.Abandon();
        }

        /// <summary>
        /// Folder of the main application on this server (its Company Logos folder holds each
        /// account's payslip logo): appSetting MainApplicationRootPath, or this site's own folder
        /// when it is not set.
        /// </summary>
        public string GetMainApplicationRootPath()
        {
            string strRootPath = System.Configuration.ConfigurationManager.AppSettings["MainApplicationRootPath"];
            if (string.IsNullOrWhiteSpace(strRootPath))
            {
                strRootPath = AppDomain.CurrentDomain.BaseDirectory;
            }
            return strRootPath.TrimEnd('\\', '/');
        }

        void SetSessionDBName(string AccountName)
        {
            if (!IsCloudApp || string.IsNullOrWhiteSpace(AccountName))
            {
                return;
            }
            if (HttpContext.Current == null || HttpContext.Current.Session == null)
            {
                return;
            }
            HttpContext.Current.Session["DBName"] = AccountName.Trim().ToLower();
        }
    }
}

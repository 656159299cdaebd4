/*
 * Declares a static log4net logger and a static lock object shared across the partial Service1
 * service class.
 */
using System.ServiceProcess;
using System.Timers;
using log4net;
using System.Reflection;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using ralroNor;

namespace WindowsService1
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Named after the declaring type, Service1.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static, so every Service1 instance shares this one lock.
        /// </summary>
        private static object thisLock = new object();
    }
}

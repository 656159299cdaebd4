/*
 * Gives the CalculateAttendance partial class one shared log4net logger.
 */
using System;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : DatabaseGlobal , IDisposable
    {        
        /// <summary>
        /// Static, so all instances share the logger named SOApplicationLogs.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("SOApplicationLogs");
    }
}

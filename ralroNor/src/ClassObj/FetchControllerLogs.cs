/*
 * Holds the settings for fetching controller logs from a database: the server, its type, name,
 * port, user, password and authentication, an on/off switch, and lower-case string settings named
 * after log fields. PortNumber is text, not a number.
 */
namespace ralroNor.ClassObj
{
    public class FetchControllerLogs
    {
        public string acc_monitor_log { get; set; }
        public string Authentication { get; set; }
        public string DatabaseName { get; set; }
        public string DatabasePassword { get; set; }
        public string DatabaseServer { get; set; }
        public string DatabaseType { get; set; }
        public string event_name { get; set; }
        public string event_nameExcluded { get; set; }
        public string event_point_name { get; set; }
        public bool IsFetchContLogs { get; set; }
        public string pin { get; set; }
        public string PortNumber { get; set; }
        public string state { get; set; }
        public string time { get; set; }
        public string UserName { get; set; }
    }
}

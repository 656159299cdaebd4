/*
 * Writes audit rows into the AuditLogDetails table for add, edit and delete operations, and
 * supplies the machine address recorded with them. AddAuditLogEntry turns an object's public
 * properties into a text block, taking either all of them or only those that differ from an older
 * object, while DeleteLogAuditLogEntry stores text supplied by the caller. Both replace the
 * employee name and code when an EmployeeId is given. Inside an ASP.NET application both take the
 * login name from the session and write nothing when there is no request or no session user;
 * outside one they record 'Admin'. Each insert opens the connection and closes it in a finally
 * block.
 */
using ralroNor;
using ralroNor.ClassObj;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Net.Sockets;
using System.Net;


namespace TorroTec.DataAccessLayer
{
    public class AuditLogManagement : DatabaseGlobal
    {
        /// <summary>
        /// Type here is the parameter, not System.Type, so Type.GetType() yields the runtime class
        /// of the logged object. Its class name is stored as Entity and its public properties are
        /// read by reflection. OlderType, when given, is compared with it property by property, by
        /// name.
        /// </summary>
        public void AddAuditLogEntry(object Type, Object OlderType, string EmpName = "", string EmpCode = "", string Command = "", int EmployeeId = 0)
        {
            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            ralroNor.ClassObj.Employee objemp = new ralroNor.ClassObj.Employee();
            // A non-zero EmployeeId overwrites any EmpName and EmpCode the caller passed with the
            // values from the employee record.
            if (EmployeeId != 0)
            {
                objemp = objEmployeeManagement.GetEmployeeDetails(EmployeeId);
                EmpCode = objemp.EmployeeCode;
                EmpName = objemp.EmployeeName;
            }

            // AppDomainAppId is set only when the code runs in an ASP.NET application domain, so
            // this test splits web-hosted calls from other hosts.
            if (HttpRuntime.AppDomainAppId != null)
            {
                SystemUser objSystemUser = new SystemUser();

                // Inside a web application but without a current request there is no HttpContext,
                // and the method returns without logging anything.
                if (HttpContext.Current == null) { return; }
                string IPAddress = GetIP();
                if (HttpContext.Current.Session["objSystemUser"] != null)
                {
                    objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
                }
                else
                    return;

                if (IPAddress == null)
                    IPAddress = "";

                string EntityValues = "";
                if (OlderType == null)
                {
                    // With no older object, every public property is logged as one 'Name-X&& Value
                    // -Y' line; a null value leaves Y empty.
                    foreach (var prop in Type.GetType().GetProperties())
                    {
                        EntityValues += $"Name-{prop.Name}&& Value -{prop.GetValue(Type, null)?.ToString()}" + "\n";
                    }
                }
                else
                {
                    foreach (var prop in Type.GetType().GetProperties())
                    {
                        // Properties are paired by name across both objects, so the two may be of
                        // different classes. Any name containing 'id' in any letter case is
                        // skipped, which drops keys such as AssetTypeId and also names like
                        // ValidFrom or Paid.
                        foreach (var prop1 in OlderType.GetType().GetProperties())
                        {
                            if (prop.Name.ToString() == prop1.Name && !prop.Name.ToLower().Contains("id"))
                            {
                                string NewValue = "";
                                string oldValue = "";
                                if (prop.GetValue(Type, null) != null)
                                    NewValue = prop.GetValue(Type, null).ToString().Trim();
                                if (prop1.GetValue(OlderType, null) != null)
                                    oldValue = prop1.GetValue(OlderType, null).ToString().Trim();

                                // Dates are reduced to yyyy-MM-dd before comparing, so a change
                                // only in the time of day is not logged.
                                if (prop.PropertyType == typeof(DateTime))
                                {
                                    if (prop.GetValue(Type, null) != null)
                                        NewValue = Convert.ToDateTime(prop.GetValue(Type, null)).ToString("yyyy-MM-dd").Trim();
                                    if (prop1.GetValue(OlderType, null) != null)
                                        oldValue = Convert.ToDateTime(prop1.GetValue(OlderType, null)).ToString("yyyy-MM-dd").Trim();

                                }

                                // Decimals keep their scale in ToString, so 150.00 prints as
                                // '150.00'; removing '.00' lets it compare equal to a value that
                                // prints as '150'.
                                if (prop.PropertyType == typeof(decimal))
                                {
                                    if (prop.GetValue(Type, null) != null)
                                        NewValue = Convert.ToDecimal(prop.GetValue(Type, null)).ToString().Trim().Replace(".00", "");
                                    if (prop1.GetValue(OlderType, null) != null)
                                        oldValue = Convert.ToDecimal(prop1.GetValue(OlderType, null)).ToString().Trim().Replace(".00", "");

                                }

                                if (prop.PropertyType == typeof(double))
                                {
                                    if (prop.GetValue(Type, null) != null)
                                        NewValue = Convert.ToDouble(prop.GetValue(Type, null)).ToString().Trim().Replace(".00", "");
                                    if (prop1.GetValue(OlderType, null) != null)
                                        oldValue = Convert.ToDouble(prop1.GetValue(OlderType, null)).ToString().Trim().Replace(".00", "");
                                }


                                // Only changed properties are logged, and only with their new
                                // value. A change from an old value whose text equals
                                // DateTime.MinValue's date, '0001-01-01', is left out.
                                if (NewValue != oldValue && oldValue != "0001-01-01")
                                    EntityValues += $"Name-{prop.Name}&& Value -{NewValue}" + "\n";
                            }
                        }
                    }

                }

                // When nothing changed, or no property names matched, no audit row is written.
                if (string.IsNullOrWhiteSpace(EntityValues))
                    return;

                // For an MS Access database, text longer than 195 characters is cut to its first
                // 194; for example, 300 characters become 194.
                if (DatabaseGlobal.DatabaseType == "MS Access")
                    if (EntityValues.Length > 195)
                        EntityValues = EntityValues.Remove(194);

                try
                {
                    OpenConnection();

                    // The 3800-character cap acts only on longer text, which by this point can
                    // only come from a database type other than MS Access.
                    if (EntityValues.Length > 3800)
                        EntityValues = EntityValues.Remove(3800);

                    // Command has its quotes removed rather than doubled, so the stored text can
                    // differ from what was passed. The event time is the local clock of the
                    // machine running this code, formatted as yyyy-MM-dd HH:mm:ss.
                    string Query = "INSERT INTO AuditLogDetails (Entity, EntityValues, EventDate, ModifiedBy, ModifiedFromSystemIP," +
                        "OperationName,EmpName,EmpCode,Command) " +
                        "Values ('" + Type.GetType().Name + "', '" + EntityValues.Replace("'", "''") +
                        "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                        "', '" + objSystemUser.LoginName?.Replace("'", "''") + "', '" + IPAddress + "','AddEdit','" + EmpName?.Replace("'", "''") + "','" + EmpCode?.Replace("'", "''") + "','" + Command.Replace("'", "") + "')";
                    SmartOfficePayroll_ExecuteNonQuery(Query);
                }
                finally
                {
                    CloseConnection();
                }
            }
            else
            {
                // Outside a web application there is no session and no comparison: every property
                // is logged, tab-separated, with ModifiedBy fixed to 'Admin' and no 3800-character
                // cap.
                string IPAddress = GetIP();
                if (IPAddress == null)
                    IPAddress = "";
                string EntityValues = "";
                foreach (var prop in Type.GetType().GetProperties())
                {
                    EntityValues += "Name-" + prop.Name + " Value -" + prop.GetValue(Type, null)?.ToString() + "\t";
                }

                if (DatabaseGlobal.DatabaseType == "MS Access")
                    if (EntityValues.Length > 195)
                        EntityValues = EntityValues.Remove(194);

                // Unlike in the web branch, any database error here is caught and dropped, so the
                // caller never learns that the insert failed.
                try
                {
                    OpenConnection();
                    string Query = "INSERT INTO AuditLogDetails (Entity, EntityValues, EventDate, ModifiedBy, ModifiedFromSystemIP,OperationName,EmpName,EmpCode,Command) " +
                                       "Values ('" + Type.GetType().Name + "', '" + EntityValues.Replace("'", "''") + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 'Admin', '" + IPAddress + "','AddEdit','" + EmpName?.Replace("'", "''") + "','" + EmpCode?.Replace("'", "''") + "' , '" + Command.Replace("'", "") + "')";
                    SmartOfficePayroll_ExecuteNonQuery(Query);
                }
                catch (Exception newEx)
                {
                }
                finally
                {
                    CloseConnection();
                }
            }
        }

        /// <summary>
        /// Logs a delete under OperationName 'Delete', using Entity and EntityValues text built by
        /// the caller. The outer catch drops every exception, including failures in the employee
        /// lookup, so this call never throws to its caller.
        /// </summary>
        public void DeleteLogAuditLogEntry(string Entity, string EntityValues, string EmpName = "", string EmpCode = "", string Command = "", int EmployeeId = 0)
        {
            try
            {
                EmployeeManagement objEmployeeManagement = new EmployeeManagement();
                ralroNor.ClassObj.Employee objemp = new ralroNor.ClassObj.Employee();
                if (EmployeeId != 0)
                {
                    objemp = objEmployeeManagement.GetEmployeeDetails(EmployeeId);
                    EmpCode = objemp.EmployeeCode;
                    EmpName = objemp.EmployeeName;
                }

                // The Access length limit is applied before the web check, so it holds in both
                // branches. This method has no 3800-character cap.
                if (DatabaseGlobal.DatabaseType == "MS Access")
                    if (EntityValues.Length > 195)
                        EntityValues = EntityValues.Remove(194);

                if (HttpRuntime.AppDomainAppId != null)
                {
                    SystemUser objSystemUser = new SystemUser();

                    if (HttpContext.Current == null) { return; }
                    string IPAddress = GetIP();
                    if (IPAddress == null)
                        IPAddress = "";
                    if (HttpContext.Current.Session["objSystemUser"] != null)
                    {
                        objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    }
                    else
                        return;
                    try
                    {
                        OpenConnection();
                        string Query = "INSERT INTO AuditLogDetails (Entity, EntityValues, EventDate, ModifiedBy, ModifiedFromSystemIP,OperationName,EmpName,EmpCode,Command) " +
                                           "Values ('" + Entity?.Replace("'", "''") + "', '" + EntityValues?.Replace("'", "''") + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', '" + objSystemUser.LoginName?.Replace("'", "''") + "', '" + IPAddress + "','Delete','" + EmpName?.Replace("'", "''") + "','" + EmpCode?.Replace("'", "''") + "' , '" + Command.Replace("'", "") + "')";
                        SmartOfficePayroll_ExecuteNonQuery(Query);
                    }
                    finally
                    {
                        CloseConnection();
                    }
                }
                else
                {
                    string IPAddress = GetIP();
                    if (IPAddress == null)
                        IPAddress = "";
                    try
                    {
                        OpenConnection();
                        // Outside a web application ModifiedBy is 'Admin', as in AddAuditLogEntry.
                        string Query = "INSERT INTO AuditLogDetails (Entity, EntityValues, EventDate, ModifiedBy, ModifiedFromSystemIP,OperationName,EmpName,EmpCode,Command) " +
                                           "Values ('" + Entity?.Replace("'", "''") + "', '" + EntityValues?.Replace("'", "''") + "', '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 'Admin', '" + IPAddress + "','Delete' ,'" + EmpName?.Replace("'", "''") + "','" + EmpCode?.Replace("'", "''") + "' , '" + Command.Replace("'", "") + "')";
                        SmartOfficePayroll_ExecuteNonQuery(Query);
                    }
                    finally
                    {
                        CloseConnection();
                    }
                }
            }
            catch (Exception exp)
            {
            }

        }

        /// <summary>
        /// Reads the session user and returns without touching the database when there is none.
        /// Otherwise it opens the connection, creates a stored-procedure command for
        /// usp_AuditLogInsert with no parameters set, and closes the connection.
        /// </summary>
        public void AddAuditLogStaticEntry(string Name, string Ids, string MonthYear)
        {
            SystemUser objSystemUser = new SystemUser();

            string IPAddress = GetIP();
            if (HttpContext.Current.Session["objSystemUser"] != null)
            {
                objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;
            }
            else
                return;

            string Command = "";

            try
            {
                OpenConnection();
                using (OleDbCommand cmd = new OleDbCommand("usp_AuditLogInsert", DatabaseGlobal.objOleDbConnection))
                {

                    cmd.CommandType = CommandType.StoredProcedure;

                }
            }
            finally
            {
                CloseConnection();
            }
        }

        /// <summary>
        /// Returns 'local IPv4 address:host name' for the machine running this code, or an empty
        /// string on any error. Connect on a UDP socket sends no packet; it only makes the
        /// operating system choose the local interface that routes to the given address, and
        /// LocalEndPoint then reports that interface's address. The recorded address is therefore
        /// this machine's, not a web client's.
        /// </summary>
        public string GetIP()
        {
            try
            {
                using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
                {
                    socket.Connect("8.8.8.8", 65530);
                    var endPoint = socket.LocalEndPoint as IPEndPoint;
                    var ip = endPoint.Address.ToString();
                    string Domain = "";
                    Domain = Dns.GetHostName();
                    return ip + ":" + Domain;
                }
            }
            catch (Exception exp)
            {
                return "";
            }
        }
    }
}

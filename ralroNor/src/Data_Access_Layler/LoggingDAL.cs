/*
 * Writes audit entries to AppChangeLog for web sessions and resolves the caller's network address.
 * InserLog acts only when IsWebApplication is set and the current HTTP session holds an
 * objSystemUser. It takes the login name from that user, the client address from GetIP1 and, when
 * ids are given, the employee code and name through EmployeeDAL, then inserts one row. GetIP
 * offers a separate lookup of the local address and host name, and ExcuteNonQuery passes a given
 * SQL statement straight to the inherited executor.
 */
using System.Net.Mail;
using System.Net;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Media;
using System.Runtime.InteropServices;
using eTimeMate;
using ralroNor.ClassObj;
using System.Data.Common;
using System;
using System.Net.Sockets;
using System.Web;

namespace ralroNor.Data_Access_Layler
{
    public class LoggingDAL : DatabaseGlobal
    {
       
        /// <summary>
        /// Outside a web application, or without a logged-in session user, the call returns without
        /// writing anything. The default "0" for both employee arguments means no employee lookup
        /// takes place.
        /// </summary>
        public void InserLog(string strMessage, string EmployeeId = "0", string EmployeeCodeInDevice = "0")
        {
            if (IsWebApplication)
            {
                if (HttpContext.Current != null && HttpContext.Current.Session != null
                    && HttpContext.Current.Session["objSystemUser"] != null)
                {
                    #region Add In Audi Trail Log


                    SystemUser objSystemUser = HttpContext.Current.Session["objSystemUser"] as SystemUser;

                    string IPAddress = GetIP1();
                    string strMyquery = "";

                    string EmployeeCode = "";
                    string EmployeeName = "";
                    // EmployeeDAL returns the code and name joined by '$'. Both are taken only
                    // when the split yields at least two parts, so "E01$A" gives code E01 and name
                    // A, while a string without '$' leaves both empty.
                    if (!string.IsNullOrWhiteSpace(EmployeeId) && EmployeeId.Trim() != "0")
                    {
                        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                        string EmployeeDetails = objEmployeeDAL.GetEmployeeCodeWithEmployeeNameDolorByEmployeeId(EmployeeId.ToString());
                        if (!string.IsNullOrWhiteSpace(EmployeeDetails))
                        {
                            if (EmployeeDetails.Split('$').Length > 1)
                            {
                                EmployeeCode = EmployeeDetails.Split('$')[0].Trim();
                                EmployeeName = EmployeeDetails.Split('$')[1].Trim();
                            }
                        }
                    }
                    // When both ids are supplied, the device-code lookup runs second, and its code
                    // and name replace those found by EmployeeId.
                    if (!string.IsNullOrWhiteSpace(EmployeeCodeInDevice) && EmployeeCodeInDevice.Trim() != "0")
                    {
                        EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                        string EmployeeDetails = objEmployeeDAL.GetEmployeeCodeWithEmployeeNameDolorByEmployeeCodeInDevice(EmployeeCodeInDevice);

                        if (!string.IsNullOrWhiteSpace(EmployeeDetails))
                        {
                            if (EmployeeDetails.Split('$').Length > 1)
                            {
                                EmployeeCode = EmployeeDetails.Split('$')[0].Trim();
                                EmployeeName = EmployeeDetails.Split('$')[1].Trim();
                            }
                        }
                    }

                    // The timestamp is the server's local time in yyyy-MM-dd HH:mm:ss format.
                    // Every text value has null replaced by empty and its single quotes doubled
                    // before it is embedded in the statement.
                    strMyquery = "Insert into AppChangeLog(ChangeDate,Message,ModifiedBy,IPAddress,EmpCode,EmpName) " +
                       "values('" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'" +
                      ",'" + (strMessage ?? "").Replace("'", "''") + "','" + (objSystemUser.LoginName ?? "").Replace("'", "''") + "','" + (IPAddress ?? "").Replace("'", "''") + "','" + EmployeeCode.Replace("'", "''") + "','" + EmployeeName.Replace("'", "''") + "')";

                    eTime_ExecuteNonQuery(strMyquery, "");
                    #endregion
                }
            }
        }
        /// <summary>
        /// Connecting a UDP socket sends no data, but it makes the OS choose the local interface
        /// that would route outward. That interface's address is returned joined to the host name
        /// as address:hostname.
        /// </summary>
        public string GetIP()
        {
            string ip;
            string pcname = "";
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
            {
                socket.Connect("8.8.8.8", 65530);
                IPEndPoint endPoint = socket.LocalEndPoint as IPEndPoint;
                ip = endPoint.Address.ToString();
                pcname = System.Net.Dns.GetHostName();
            }

            return ip + ":" + pcname;

        }

        /// <summary>
        /// Prefers the X-Forwarded-For header, returned as is, so it may list several
        /// comma-separated addresses. Otherwise it uses the request's UserHostAddress, or returns
        /// an empty string. HttpContext.Current must be non-null, which InserLog checks before
        /// calling.
        /// </summary>
        public string GetIP1()
        {
            HttpContext context = HttpContext.Current;
            string ipAddress = string.Empty;
           
            if (context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
                return context.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();


            if (!string.IsNullOrWhiteSpace(context.Request.UserHostAddress))
                return context.Request.UserHostAddress;

            return "";
        }

        

      

        /// <summary>
        /// Runs the given statement through eTime_ExecuteNonQuery and returns the fixed text
        /// Database Restored, whatever the statement was.
        /// </summary>
        public string ExcuteNonQuery(string strSQL)
        {
            eTime_ExecuteNonQuery(strSQL, "");
            return "Database Restored";
        }


    }
}

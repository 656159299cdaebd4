using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ralroNor.Data_Access_Layler;

namespace Tests
{
    /// <summary>
    /// An SMTP server on 127.0.0.1 for tests of jobs that send several mails, some of them in the background: it takes
    /// any number of connections and keeps each message as the client sent it (envelope and data).
    /// </summary>
    public sealed class SmtpServer : IDisposable
    {
        readonly TcpListener objListener;
        readonly List<string> lstMessages = new List<string>();

        /// <summary>A free port; with blnInt16Port one below 32768, for the mail code that reads the port as an Int16.</summary>
        public SmtpServer(bool blnInt16Port = false)
        {
            var objRandom = new Random();
            while (true)
            {
                objListener = new TcpListener(IPAddress.Loopback, blnInt16Port ? objRandom.Next(20000, 32000) : 0);
                try { objListener.Start(); break; } catch (SocketException) { }
            }
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)objListener.LocalEndpoint).Port; } }

        /// <summary>A server set as the program's outgoing mail server, sending as hr@example.com.</summary>
        public static SmtpServer ProgramMailServer(bool blnInt16Port = false)
        {
            var objServer = new SmtpServer(blnInt16Port);
            new SettingsDAL().eTime_ExecuteNonQueryWithParameters("update MailDetails set email='hr@example.com', DisplayName='HR', SMTPHost='127.0.0.1', Port=@p0, EnableSSL=0, SMTPUserName='', SMTPPassword=''", "", objServer.Port.ToString());
            return objServer;
        }

        /// <summary>The messages received once there are intCount of them, or those received within the wait.</summary>
        public string[] WaitFor(int intCount, int intSeconds = 10)
        {
            return Wait(m => true, intCount, intSeconds);
        }

        /// <summary>The messages received for one address.</summary>
        public string[] To(string strAddress)
        {
            lock (lstMessages) return lstMessages.Where(m => m.Contains("RCPT TO:<" + strAddress + ">")).ToArray();
        }

        /// <summary>
        /// The messages for one address once there are intCount of them, or those received within the wait: a job mails
        /// every employee of the database, some in the background, so the count of all messages says nothing of these.
        /// </summary>
        public string[] To(string strAddress, int intCount, int intSeconds = 10)
        {
            return Wait(m => m.Contains("RCPT TO:<" + strAddress + ">"), intCount, intSeconds);
        }

        string[] Wait(Func<string, bool> fnMatch, int intCount, int intSeconds)
        {
            DateTime dtUntil = DateTime.Now.AddSeconds(intSeconds);
            while (DateTime.Now < dtUntil)
            {
                lock (lstMessages) if (lstMessages.Count(fnMatch) >= intCount) break;
                Thread.Sleep(100);
            }
            lock (lstMessages) return lstMessages.Where(fnMatch).ToArray();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient objClient = objListener.AcceptTcpClient();
                    new Thread(() => Serve(objClient)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        void Serve(TcpClient objClient)
        {
            try
            {
                // A client that stops talking frees its thread after a few seconds.
                objClient.ReceiveTimeout = 5000;
                objClient.SendTimeout = 5000;
                using (objClient)
                using (var objStream = objClient.GetStream())
                using (var objReader = new StreamReader(objStream))
                using (var objWriter = new StreamWriter(objStream) { AutoFlush = true, NewLine = "\r\n" })
                {
                    objWriter.WriteLine("220 localhost");
                    string strMessage = "";
                    bool blInData = false;
                    string strLine;
                    while ((strLine = objReader.ReadLine()) != null)
                    {
                        strMessage += strLine + "\n";
                        if (blInData)
                        {
                            if (strLine != ".") continue;
                            blInData = false;
                            lock (lstMessages) lstMessages.Add(strMessage);
                            strMessage = "";
                            objWriter.WriteLine("250 OK");
                            continue;
                        }
                        string strVerb = strLine.Length >= 4 ? strLine.Substring(0, 4).ToUpperInvariant() : strLine.ToUpperInvariant();
                        if (strVerb == "EHLO") objWriter.WriteLine("250 localhost");
                        else if (strVerb == "DATA") { blInData = true; objWriter.WriteLine("354 go on"); }
                        else if (strVerb == "QUIT") { objWriter.WriteLine("221 bye"); break; }
                        else objWriter.WriteLine("250 OK");
                    }
                }
            }
            catch (Exception) { }
        }

        public void Dispose()
        {
            objListener.Stop();
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Tests
{
    /// <summary>
    /// The WebForms site served as the README starts it (scripts/serve.sh), from a copy of the web root whose
    /// DatabaseSettings.txt points at the tests' database. The site is started once for the run; each instance is a
    /// browser with cookies of its own.
    /// </summary>
    public class WebFormsSite
    {
        static readonly Lazy<string> Address = new Lazy<string>(Start);
        readonly CookieContainer objCookies = new CookieContainer();
        string strLastBody = "";

        /// <summary>Path and query of the last answer, after redirects.</summary>
        public string Url { get; private set; }

        static string Start()
        {
            TestDatabase.EnsureCreated();
            string strRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site", "webforms");
            if (Directory.Exists(strRoot)) Directory.Delete(strRoot, true);
            Directory.CreateDirectory(strRoot);
            TestDatabase.Run("cp", "-a \"" + Path.Combine(TestDatabase.Root, "webforms") + "/.\" \"" + strRoot + "\"");
            File.WriteAllLines(Path.Combine(strRoot, "DatabaseSettings.txt"), new[]
            {
                "SQL Server", "", Path.Combine("..", "..", "testdata"), "TestOffice", "SQL Server Authentication", "sa", "unused", "", "false", "", "false"
            });
            var objListener = new TcpListener(IPAddress.Loopback, 0);
            objListener.Start();
            int intPort = ((IPEndPoint)objListener.LocalEndpoint).Port;
            objListener.Stop();
            string strServe = "\"" + Path.Combine(TestDatabase.Root, "scripts", "serve.sh") + "\" \"" + strRoot + "\" " + intPort;
            TestDatabase.Run("bash", strServe);
            EventHandler Stop = (s, e) => TestDatabase.Run("bash", strServe + " stop");
            AppDomain.CurrentDomain.DomainUnload += Stop;
            AppDomain.CurrentDomain.ProcessExit += Stop;
            return "http://127.0.0.1:" + intPort + "/";
        }

        /// <summary>A new browser signed in through Default.aspx, the password sent AES-encrypted as the page's script sends it.</summary>
        public static WebFormsSite SignIn(string strLogin = "admin", string strPassword = "admin")
        {
            // Sign-in counts the trial's days from its start rounded to whole days, and refuses a count of 0: a trial begun
            // today is refused until noon. The site's sign-ins are made on the trial's second day.
            new ralroNor.Data_Access_Layler.SettingsDAL().eTime_ExecuteNonQuery("update MasterSettings set TrialDate='" + ralroNor.CommonFunction.Encrypt(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")) + "'");
            var objSite = new WebFormsSite();
            objSite.Get("Default.aspx");
            byte[] abyKey = Encoding.ASCII.GetBytes("YOUR_AES_KEY_16B");
            using (var objAes = Aes.Create())
            using (var objEncryptor = objAes.CreateEncryptor(abyKey, abyKey))
            {
                byte[] abyPassword = Encoding.UTF8.GetBytes(strPassword);
                string strEncrypted = Convert.ToBase64String(objEncryptor.TransformFinalBlock(abyPassword, 0, abyPassword.Length));
                objSite.Post("Default.aspx", "txt_Login", strLogin, "txt_Password", strEncrypted, "btn_Login", "Login");
            }
            return objSite;
        }

        public string Get(string strPath)
        {
            return Send(strPath, null);
        }

        /// <summary>Posts every hidden input of the last page received, with the given name/value pairs.</summary>
        public string Post(string strPath, params string[] astrNameValues)
        {
            var objFields = new Dictionary<string, string>();
            foreach (Match objInput in Regex.Matches(strLastBody, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                Match objName = Regex.Match(objInput.Value, "name=\"([^\"]*)\"");
                Match objValue = Regex.Match(objInput.Value, "value=\"([^\"]*)\"");
                if (objName.Success) objFields[HttpUtility.HtmlDecode(objName.Groups[1].Value)] = HttpUtility.HtmlDecode(objValue.Groups[1].Value);
            }
            for (int intPair = 0; intPair + 1 < astrNameValues.Length; intPair += 2) objFields[astrNameValues[intPair]] = astrNameValues[intPair + 1];
            return Send(strPath, string.Join("&", objFields.Select(objField => HttpUtility.UrlEncode(objField.Key) + "=" + HttpUtility.UrlEncode(objField.Value))));
        }

        string Send(string strPath, string strForm)
        {
            var objUri = new Uri(new Uri(Address.Value), strPath);
            for (int intHop = 0; intHop < 10; intHop++)
            {
                var objRequest = (HttpWebRequest)WebRequest.Create(objUri);
                objRequest.AllowAutoRedirect = false;
                objRequest.CookieContainer = objCookies;
                if (strForm != null)
                {
                    objRequest.Method = "POST";
                    objRequest.ContentType = "application/x-www-form-urlencoded";
                    byte[] abyForm = Encoding.UTF8.GetBytes(strForm);
                    using (var objStream = objRequest.GetRequestStream()) objStream.Write(abyForm, 0, abyForm.Length);
                }
                HttpWebResponse objResponse;
                try { objResponse = (HttpWebResponse)objRequest.GetResponse(); }
                catch (WebException objException) when (objException.Response != null) { objResponse = (HttpWebResponse)objException.Response; }
                using (objResponse)
                using (var objReader = new StreamReader(objResponse.GetResponseStream()))
                {
                    strLastBody = objReader.ReadToEnd();
                    Url = objUri.PathAndQuery;
                    string strLocation = objResponse.Headers["Location"];
                    if ((int)objResponse.StatusCode / 100 != 3 || strLocation == null) return strLastBody;
                    objUri = new Uri(objUri, strLocation);
                    strForm = null;
                }
            }
            return strLastBody;
        }
    }
}

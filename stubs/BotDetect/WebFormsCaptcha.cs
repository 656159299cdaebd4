// Stand-in for the BotDetect CAPTCHA web forms control (BotDetect.Web.UI.WebFormsCaptcha), written from the login
// page's calls (Visible, Validate()). It draws a random code as an inline SVG picture, keeps the code in the
// session and Validate() compares it with the text the user typed into the control named by UserInputID
// (or posted under that name); every check, passed or not, draws a new code.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI;

namespace BotDetect.Web.UI
{
    public class WebFormsCaptcha : Control
    {
        private const string CodeChars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>ID of the text box the user types the code into.</summary>
        public string UserInputID { get; set; }

        /// <summary>Length of the code drawn.</summary>
        public int CodeLength { get; set; } = 5;

        private string SessionKey
        {
            get { return "WebFormsCaptcha_" + UniqueID; }
        }

        /// <summary>True when the typed text equals the code last drawn (case-insensitive).</summary>
        public bool Validate()
        {
            string strExpected = Context.Session[SessionKey] as string;
            Context.Session.Remove(SessionKey);
            string strTyped = UserInput();
            return !string.IsNullOrEmpty(strExpected) && strTyped != null
                && string.Equals(strExpected, strTyped.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private string UserInput()
        {
            if (string.IsNullOrEmpty(UserInputID))
                return null;
            Control objInput = NamingContainer != null ? NamingContainer.FindControl(UserInputID) : null;
            if (objInput is System.Web.UI.WebControls.TextBox)
                return ((System.Web.UI.WebControls.TextBox)objInput).Text;
            return Context.Request.Form[objInput != null ? objInput.UniqueID : UserInputID];
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string strCode = NewCode();
            Context.Session[SessionKey] = strCode;

            byte[] arrNoise = new byte[strCode.Length * 2];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(arrNoise);

            StringBuilder svg = new StringBuilder();
            svg.Append("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"").Append(30 * strCode.Length + 20)
               .Append("\" height=\"50\" id=\"").Append(ClientID).Append("\" role=\"img\" aria-label=\"CAPTCHA\">");
            svg.Append("<rect width=\"100%\" height=\"100%\" fill=\"#eee\"/>");
            for (int i = 0; i < strCode.Length; i++)
            {
                int intAngle = arrNoise[i] % 40 - 20;
                int intY = 30 + arrNoise[strCode.Length + i] % 12;
                int intX = 15 + 30 * i;
                svg.Append("<text x=\"").Append(intX).Append("\" y=\"").Append(intY)
                   .Append("\" font-family=\"monospace\" font-size=\"26\" transform=\"rotate(").Append(intAngle)
                   .Append(' ').Append(intX).Append(' ').Append(intY).Append(")\">")
                   .Append(HttpUtility.HtmlEncode(strCode[i].ToString())).Append("</text>");
                svg.Append("<line x1=\"0\" y1=\"").Append(arrNoise[i] % 50).Append("\" x2=\"").Append(30 * strCode.Length + 20)
                   .Append("\" y2=\"").Append(arrNoise[strCode.Length + i] % 50).Append("\" stroke=\"#999\"/>");
            }
            svg.Append("</svg>");
            writer.Write(svg.ToString());
        }

        private string NewCode()
        {
            byte[] arrBytes = new byte[Math.Max(1, CodeLength)];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(arrBytes);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in arrBytes)
                sb.Append(CodeChars[b % CodeChars.Length]);
            return sb.ToString();
        }
    }
}

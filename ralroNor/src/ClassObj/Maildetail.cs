/*
 * Holds one set of mail-sending settings (an id, a sender address, SMTP host, port, SSL setting,
 * credentials and display name) as plain properties that store and return values unchanged, with
 * no validation and no defaults beyond null for strings and zero for ints.
 */
namespace ralroNor.ClassObj
{
    public class Maildetail
    {
        private int _MaildetailsId;
        private string _email;
        private string _SMTPHost;
        /// <summary>
        /// Port is kept as text, so any conversion to a number happens wherever the value is used;
        /// a non-numeric value is accepted here.
        /// </summary>
        private string _Port;
        /// <summary>
        /// EnableSSL is an int rather than a bool, so any int value is stored, and this class gives
        /// none of them a meaning.
        /// </summary>
        private int _EnableSSL;
        private string _SMTPUserName;
        private string _SMTPPassword;
        private string _DisplayName;
        public int MaildetailsId
        {
            get
            {
                return _MaildetailsId;
            }

            set
            {
                _MaildetailsId = value;
            }
        }
        public string email
        {
            get
            {
                return _email;
            }

            set
            {
                _email = value;
            }
        }
        public string SMTPHost
        {
            get
            {
                return _SMTPHost;
            }

            set
            {
                _SMTPHost = value;
            }
        }

        public string Port
        {
            get
            {
                return _Port;
            }

            set
            {
                _Port = value;
            }
        }
        public int EnableSSL
        {
            get
            {
                return _EnableSSL;
            }

            set
            {
                _EnableSSL = value;
            }
        }
        public string SMTPUserName
        {
            get
            {
                return _SMTPUserName;
            }

            set
            {
                _SMTPUserName = value;
            }
        }
        public string SMTPPassword
        {
            get
            {
                return _SMTPPassword;
            }

            set
            {
                _SMTPPassword = value;
            }
        }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }

            set
            {
                _DisplayName = value;
            }
        }
    }
}

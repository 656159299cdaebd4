/*
 * Holds a user's id, login name and password, role, admin switch, company and permission lists,
 * last login and payroll month. Every property except strCompanyIds is a plain get-and-set wrapper
 * over a private field. strCompanyIds is read-only and is rebuilt on every read from IsAdmin and
 * CompanyIds, so CompanyIds must be set before a non-admin user reads it. strLogedInUserCompanyIds
 * is a separate stored string, and nothing here keeps it in step with CompanyIds.
 */
namespace TorroTec.Models
{
    using System.Collections;
    public class SystemUser
    {
        private int _UserId;
        private int _IsAdmin;
        private int _AccessI;
        private string _LoginName;
        private string _LoginPassword;
        private string _RoleName;
        /// <summary>
        /// These are untyped ArrayLists, so any element type can be stored, and strCompanyIds only
        /// calls ToString on each element.
        /// </summary>
        private ArrayList _CompanyIds;
        private ArrayList _PermissionIds;
        public int UserId
        {
            get
            {
                return _UserId;
            }
            set
            {
                _UserId = value;
            }
        }
        public int IsAdmin
        {
            get
            {
                return _IsAdmin;
            }
            set
            {
                _IsAdmin = value;
            }
        }
        public int AccessI
        {
            get
            {
                return _AccessI;
            }
            set
            {
                _AccessI = value;
            }
        }
        public string LoginName
        {
            get
            {
                return _LoginName;
            }
            set
            {
                _LoginName = value;
            }
        }
        /// <summary>
        /// This is a scratch buffer for strCompanyIds, and its starting value is overwritten on
        /// every read.
        /// </summary>
        private string _strCompanyIds = "";
        private string _strLogedInUserCompanyIds;
        public string strLogedInUserCompanyIds
        {
            get
            {
                return _strLogedInUserCompanyIds;
            }
            set
            {
                _strLogedInUserCompanyIds = value;
            }
        }
        public string LoginPassword
        {
            get
            {
                return _LoginPassword;
            }
            set
            {
                _LoginPassword = value;
            }
        }
        public string RoleName
        {
            get
            {
                return _RoleName;
            }
            set
            {
                _RoleName = value;
            }
        }
        private string _LastLogin;
        public string LastLogin
        {
            get
            {
                return _LastLogin;
            }
            set
            {
                _LastLogin = value;
            }
        }
        public ArrayList CompanyIds
        {
            get
            {
                return _CompanyIds;
            }
            set
            {
                _CompanyIds = value;
            }
        }
        /// <summary>
        /// Builds a comma-joined list; for example, CompanyIds {3, 7} builds "3,7," and the
        /// trailing comma is trimmed to give "3,7".
        /// </summary>
        public string strCompanyIds
        {
            get
            {
                // The buffer is reset first so that repeated reads do not keep adding to the
                // previous result.
                _strCompanyIds = "";
                // Convert.ToBoolean treats any nonzero IsAdmin as true, so for admins the loop is
                // skipped and an empty string is returned.
                if (!System.Convert.ToBoolean(IsAdmin))
                {
                    // A foreach over a null CompanyIds throws NullReferenceException, so
                    // non-admins need the list set first.
                    foreach (var i in CompanyIds)
                    {
                        _strCompanyIds += i.ToString() + ",";
                    }
                    // Drops the trailing comma; with an empty CompanyIds the string stays empty,
                    // LastIndexOf returns -1 and nothing is removed.
                    if (_strCompanyIds.LastIndexOf(",") > 0)
                        _strCompanyIds = _strCompanyIds.Remove(_strCompanyIds.LastIndexOf(","));
                }
                return _strCompanyIds;
            }
        }
        public ArrayList PermissionIds
        {
            get
            {
                return _PermissionIds;
            }
            set
            {
                _PermissionIds = value;
            }
        }
        private string _PayrollMonth;
        public string PayrollMonth
        {
            get
            {
                return _PayrollMonth;
            }
            set
            {
                _PayrollMonth = value;
            }
        }
    }
}

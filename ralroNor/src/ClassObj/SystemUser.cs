/*
 * Holds the session details of one signed-in user: identity, role, admin and manager switches,
 * company and permission lists, and license and capacity figures. Most members are simple
 * pass-through properties over private fields. The one computed member, strCompanyIds, rebuilds a
 * comma-separated list from CompanyIds on every read and gives an empty result for admins. Scope
 * such as departments, locations and companies is held in several parallel forms (strings, lists
 * and ArrayLists) that are never synchronised with each other.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// With [Serializable], every instance field, including _strCompanyIds and the auto-property
    /// backing fields, is written when the object is serialised.
    /// </summary>
    [Serializable]
    public class SystemUser
    {
        /// <summary>
        /// These id strings, the lst_ lists and the ArrayLists below are separate stores; changing
        /// one leaves the others untouched.
        /// </summary>
        public string DepartmentIds { get; set; }
        public string LocationIds { get; set; }
        public string UserCompanyIds { get; set; }
        public string strPermissionsIds { get; set; }


        private int _SystemUserId;
        private int _IsAdmin;
        private int _AccessI;

        private string _SQLUserName;
        private string _LoginName;
        private string _LoginPassword;
        private string _RoleName;
        private ArrayList _CompanyIds;
        private ArrayList _PermissionIds;

        private int _RoleId;
        private string _strLogedInUserCompanyIds; 

        /// <summary>
        /// Starts as empty and is overwritten on every read of strCompanyIds, so it only caches the
        /// last computed result.
        /// </summary>
        private string _strCompanyIds = "";
        private string _LastLogin;
        private string _PayrollMonth;
        private string _CustomerId;

        public int ActivEmployeecount { get; set; }
        public int MaxEmployeeCapacity { get; set; }
        public int FillPercentage { get; set; }

        public List<string> lst_DepartmentIds { get; set; }
        public List<string> lst_LocationIds { get; set; }
        public List<string> lst_UserCompanyIds { get; set; }

        /// <summary>
        /// _UserId is its own auto-property and does not share storage with UserId, which reads and
        /// writes _SystemUserId.
        /// </summary>
        public int _UserId { get; set; }

        public bool IsComplnFreeLogin { get; set; }
        public bool IsCloudSubscriptionActive { get; set; }
        public bool IsValidOnPremiseHosting { get; set; }
        public string LocationsAllowed { get; set; }
        public string CompanyAllowed { get; set; }
        public string DepartmentAllowed { get; set; }
        public string PermissionAllowed { get; set; }

        public string SQLUserName
        {
            get { return _SQLUserName; }
            set { _SQLUserName = value; }
        }

        /// <summary>
        /// IsAdminBool is independent of the int IsAdmin; strCompanyIds checks only the int.
        /// </summary>
        public bool IsAdminBool { get; set; }

        public int UserId
        {
            get
            {
                return _SystemUserId;
            }
            set
            {
                _SystemUserId = value;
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
        public string CustomerId
        {
            get
            {
                return _CustomerId;
            }
            set
            {
                _CustomerId = value;
            }
        }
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
        /// Read-only: each read starts from an empty string, so results never accumulate. Only when
        /// IsAdmin is 0 and CompanyIds is not null are the items joined; for example, [3, 7]
        /// becomes "3,7," and then "3,7". A nonzero IsAdmin or a null list gives an empty string.
        /// </summary>
        public string strCompanyIds
        {
            get
            {
                _strCompanyIds = "";

                // Any exception is swallowed, and whatever was built before it is returned; for
                // example, [3, null] fails on the null item and yields "3,".
                try
                {
                    if (!Convert.ToBoolean(IsAdmin))
                    {
                        if (CompanyIds != null)
                        {
                            foreach (var item in CompanyIds)
                            {
                                _strCompanyIds += item.ToString() + ",";
                            }
                            // Removes the trailing separator left by the loop.
                            if (_strCompanyIds.LastIndexOf(",") > 0)
                                _strCompanyIds = _strCompanyIds.Remove(_strCompanyIds.LastIndexOf(","));
                        }
                    }
                }
                catch (Exception) { }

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
        public int IsManager
        {
            get
            {
                return _IsManager;
            }
            set
            {
                _IsManager = value;
            }
        }
        /// <summary>
        /// EmployeeId is a public field rather than a property, unlike its neighbours.
        /// </summary>
        public int EmployeeId;
        private int _IsManager;

        public int RoleId
        {
            get
            {
                return _RoleId;
            }
            set
            {
                _RoleId = value;
            }
        }
    }
}

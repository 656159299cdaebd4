/*
 * Builds a row-filter expression for employee lists from the session user: active records,
 * optionally only working employees, and limited to the user's companies unless the user is an
 * admin.
 */
using System;
using System.Web;
using TorroTec.DataAccessLayer;
using ralroNor.ClassObj;


namespace TorroTec.DataAccessLayer
{
    public partial class ListManagement:DatabaseGlobal
    {
        public string GetEmployeeAccessFilterExpression(bool IsShowWorkingEmployee = true)
        {
            SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;

            string filterExpression = "RecordStatus=1";
            if (IsShowWorkingEmployee)
                filterExpression += " and Status='Working'";
            // Non-admins see only rows whose CompanyId is in their comma-joined company id list.
            if (!Convert.ToBoolean(objSystemUser.IsAdmin))
                filterExpression += " and CompanyId in(" + objSystemUser.strLogedInUserCompanyIds + ")";
            return filterExpression;
        }
    }

}

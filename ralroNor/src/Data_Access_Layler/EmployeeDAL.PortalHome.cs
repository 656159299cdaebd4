using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Self-service portal: sign-in bookkeeping, peers shown on the home page, own contact details.
    /// </summary>
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Stamps the employee's last sign-in to the web portal (Employees.LastWebESSLogin, the
        /// column the login-history view and the ESS licence count read).
        /// </summary>
        public void UpdateEmployeeLastWebESSLogin(string EmployeeId)
        {
            int intEmployeeId;
            if (!int.TryParse(EmployeeId, out intEmployeeId))
            {
                return;
            }
            eTime_ExecuteNonQueryWithParameters("Update Employees set LastWebESSLogin=@p0 where EmployeeId=@p1", "", DateTime.Now, intEmployeeId);
        }

        /// <summary>
        /// The employee's peers: working employees who share one of the employee's reporting
        /// managers (the employee excluded). Comma-separated EmployeeIds, "" when there are none.
        /// </summary>
        public string GetPeersEmployeeIds(string EmployeeId)
        {
            int intEmployeeId;
            if (!int.TryParse(EmployeeId, out intEmployeeId))
            {
                return "";
            }
            DataTable dt = eTime_ReturnDataTableWithParameters("select distinct Peers.EmployeeId from EmployeeReportingManagers Peers inner join EmployeeReportingManagers Mine on Peers.ReportingManagerId=Mine.ReportingManagerId inner join Employees on Peers.EmployeeId=Employees.EmployeeId where Mine.EmployeeId=@p0 and Peers.EmployeeId<>@p1 and Employees.Status='Working' and Employees.RecordStatus=1", "", intEmployeeId, intEmployeeId);
            return JoinColumn(dt, "EmployeeId");
        }

        /// <summary>
        /// Codes of the given employees (comma-separated EmployeeIds) who have leave that is not
        /// declined on a day of the current week (Monday to Sunday). Comma-separated, "" when none.
        /// </summary>
        public string GetEmployeeCodesOnLeaveThisWeek(string EmployeeIds)
        {
            List<object> lstValues = new List<object>();
            string strIdList = ParameterList(EmployeeIds, lstValues);
            if (strIdList == "")
            {
                return "";
            }
            DateTime dtToday = DateTime.Now.Date;
            int intDaysFromMonday = ((int)dtToday.DayOfWeek + 6) % 7;
            DateTime dtWeekStart = dtToday.AddDays(-intDaysFromMonday);
            DateTime dtWeekEnd = dtWeekStart.AddDays(6);
            int intStart = lstValues.Count;
            lstValues.Add(dtWeekEnd);
            lstValues.Add(dtWeekStart);
            DataTable dt = eTime_ReturnDataTableWithParameters("select distinct Employees.EmployeeCode from EmployeeLeaveEntries inner join Employees on EmployeeLeaveEntries.EmployeeId=Employees.EmployeeId where EmployeeLeaveEntries.EmployeeId in(" + strIdList + ") and EmployeeLeaveEntries.LeaveDate<=@p" + intStart.ToString() + " and EmployeeLeaveEntries.ToDate>=@p" + (intStart + 1).ToString() + " and (EmployeeLeaveEntries.IsApproved is null or EmployeeLeaveEntries.IsApproved<>2)", "", lstValues.ToArray());
            return JoinColumn(dt, "EmployeeCode");
        }

        /// <summary>
        /// Codes of the given employees (comma-separated EmployeeIds) whose birthday is today.
        /// Comma-separated, "" when none.
        /// </summary>
        public string GetEmployeeBirthdayToday(string EmployeeIds)
        {
            List<object> lstValues = new List<object>();
            string strIdList = ParameterList(EmployeeIds, lstValues);
            if (strIdList == "")
            {
                return "";
            }
            DataTable dt = eTime_ReturnDataTableWithParameters("select EmployeeCode,DOB from Employees where EmployeeId in(" + strIdList + ") and DOB is not null and Status='Working' and RecordStatus=1", "", lstValues.ToArray());
            DateTime dtToday = DateTime.Now.Date;
            List<string> lstCodes = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                DateTime dtDOB;
                if (DateTime.TryParse(Convert.ToString(dr["DOB"]), out dtDOB) && dtDOB.Month == dtToday.Month && dtDOB.Day == dtToday.Day)
                {
                    lstCodes.Add(Convert.ToString(dr["EmployeeCode"]));
                }
            }
            return string.Join(",", lstCodes);
        }

        /// <summary>
        /// Stores the browser's push-notification id (UserId) of the signed-in employee.
        /// </summary>
        public void UpdateTokenId(string UserId, int EmployeeId)
        {
            eTime_ExecuteNonQueryWithParameters("Update Employees set WebTokenId=@p0 where EmployeeId=@p1", "", UserId ?? "", EmployeeId);
        }

        /// <summary>
        /// True when any working employee has an exit policy assigned (so resignations can be
        /// raised and the exit-request menu is shown).
        /// </summary>
        public bool IsEmployeeWithExitPolicyExists()
        {
            return eTime_ExecuteScalarIntWithParameters("select count(*) from Employees where ExitPolicyId>0 and Status='Working' and RecordStatus=1", "") > 0;
        }

        /// <summary>
        /// Name of a designation from its id ("" for an unknown id). A value that is not a number
        /// is taken as a name already and returned unchanged.
        /// </summary>
        public string GetDesignationByDesignationId(string DesignationId)
        {
            int intDesignationId;
            if (!int.TryParse(DesignationId, out intDesignationId))
            {
                return DesignationId ?? "";
            }
            return GetDesignationnByDesignationId(DesignationId);
        }

        /// <summary>
        /// Updates the Employees columns in objHashtable (column name = key) for the rows of
        /// strWhere (a condition the portal builds, e.g. "EmployeeId=12"); values go as parameters.
        /// </summary>
        public void UpdateEmployeeESS(Hashtable objHashtable, string strWhere)
        {
            List<string> lstSet = new List<string>();
            List<object> lstValues = new List<object>();
            foreach (DictionaryEntry de in objHashtable)
            {
                lstSet.Add(de.Key.ToString() + "=@p" + lstValues.Count.ToString());
                lstValues.Add(de.Value ?? "");
            }
            if (lstSet.Count == 0 || string.IsNullOrWhiteSpace(strWhere))
            {
                return;
            }
            eTime_ExecuteNonQueryWithParameters("Update Employees set " + string.Join(",", lstSet) + " where " + strWhere, "", lstValues.ToArray());
        }

        static string JoinColumn(DataTable dt, string ColumnName)
        {
            List<string> lstValues = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                lstValues.Add(Convert.ToString(dr[ColumnName]));
            }
            return string.Join(",", lstValues);
        }
    }
}

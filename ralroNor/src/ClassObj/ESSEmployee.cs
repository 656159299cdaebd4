using System;
using System.Collections;
using System.Collections.Generic;

namespace ralroNor.ClassObj
{
    /// <summary>
    /// The employee signed in to the self-service portal (kept in the session as "objESSEmployee").
    /// </summary>
    public class ESSEmployee
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string Gender { get; set; }
        public string Designation { get; set; }
        public int CompanyId { get; set; }
        public int CategoryId { get; set; }
        public string HolidayGroup { get; set; }
        public string LoginName { get; set; }
        public string LoginPassword { get; set; }
        public string WebTokenId { get; set; }

        /// <summary>True when at least one working employee reports to this employee.</summary>
        public bool IsManager { get; set; }

        /// <summary>True when this employee is the primary manager of at least one working employee.</summary>
        public bool IsPrimaryManager { get; set; }

        /// <summary>Ids of the working employees reporting to this employee.</summary>
        public List<string> ReportingEmployees { get; set; } = new List<string>();

        /// <summary>The same ids, comma-separated ("" when none).</summary>
        public string strReportingEmployees { get; set; } = "";

        /// <summary>This employee's managers: key = manager's EmployeeId, value = manager's name.</summary>
        public Hashtable ReportingManagers { get; set; } = new Hashtable();

        public string EmployeeCodeOnLeaveThisWeek { get; set; } = "";
        public string EmployeeCodeOnBirthdayToday { get; set; } = "";
    }
}

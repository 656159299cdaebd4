/*
 * Runs payroll for a chosen set of employees. It builds a SQL WHERE fragment from the screen's
 * filter settings and gets comma-separated employee, department and company ids back from the
 * employee data class. It can recalculate attendance first, then has a per-employee recalculation
 * class work out pay, collecting one line per employee that failed. Monthly processing first
 * reallots salary head amounts when theoretical calculation is flagged, then steps month by month
 * and stops at the first locked attendance month; daily processing runs once over a date range.
 * The first GetEmployeesIdsDepartmentIds overload reads the public fields, and both overloads read
 * objSystemUser, so these must be set before processing.
 */
using ralroNor.ClassObj;
using TorroTec.Models;
using System;
using System.Collections.Generic;
using System.Data;

namespace TorroTec.DataAccessLayer
{
    public class EmployeePayRollProcessManagement : DatabaseGlobal
    {
        /// <summary>
        /// Logged-in user read by both GetEmployeesIdsDepartmentIds overloads: unless IsAdmin is
        /// true, a non-empty strCompanyIds limits the selection to those companies.
        /// </summary>
        public SystemUser objSystemUser;
        /// <summary>
        /// Filter settings read by the one-argument GetEmployeesIdsDepartmentIds;
        /// ProcessDailyPayroll selects employees through it, so this field, not that method's
        /// parameter, decides who is chosen there.
        /// </summary>
        public EmployeePayRollProcess objEmployeePayRollProcess;

        #region Get Payroll Process
        /// <summary>
        /// To Get All Payroll Process
        /// </summary>
        /// <param name="PayMonth">Payroll month</param>
        /// <returns>Payroll Process</returns>
        public List<EmployeePayRollProcess> GetEmployeePayRollProcess(DateTime PayMonth)
        {
            DataSet objDataSet = new DataSet();
            List<EmployeePayRollProcess> objEmployeePayRollProcessList = new List<EmployeePayRollProcess>();
            try
            {
                OpenConnection();
                // PayrollMonth must equal the given date exactly, formatted yyyy-MM-dd, so
                // PayMonth has to carry the same day that rows are stored with; the inner join
                // drops earnings rows with no matching employee.
                string strQ = @"select Employees.EmployeeCode, Employees.EmployeeName, 
                                PRoll_EmployeeNetEarnings.GrossTotal as TotalEarning,PRoll_EmployeeNetEarnings.PayrollMonth,PRoll_EmployeeNetEarnings.TotalDeduction as TotalDeduction,
                                PRoll_EmployeeNetEarnings.NetEarning as NetEarning from dbo.PRoll_EmployeeNetEarnings
                                inner join Employees on PRoll_EmployeeNetEarnings.EmployeeId= Employees.EmployeeId  
                              where PayrollMonth='" + PayMonth.ToString("yyyy-MM-dd") + "'";
                SmartOfficePayroll_FillDataset(strQ, "", objDataSet, "");
                // Columns are mapped onto EmployeePayRollProcess by name, which is why GrossTotal
                // is aliased to TotalEarning; an empty result gives an empty list.
                objEmployeePayRollProcessList = CommonFunction.ConvertDataTable<EmployeePayRollProcess>(objDataSet.Tables[0]);
            }
            finally
            {
                // Runs even if the query throws, so the connection is always closed; the exception
                // still reaches the caller.
                objDataSet.Dispose();
                CloseConnection();
            }
            return objEmployeePayRollProcessList;
        }
        #endregion
        #region Calculate Theoritical
        /// <summary>
        /// To Allot Salary Head Amounts For All Salary Structures
        /// </summary>
        /// <param name="objEmployeePayRollProcess">Payroll process settings</param>
        /// <param name="ScreenName">ScreenName</param>
        private void CalculateTheoritical(EmployeePayRollProcess objEmployeePayRollProcess,string ScreenName)
        {
            
            // When the flag is false, salary head amounts are left as they are and only the stored
            // amounts feed the payroll run.
            if (objEmployeePayRollProcess.IsTheoriticalCalculated)
            {
                SalaryStructureManagement objSalaryStructureManagement = new SalaryStructureManagement();
                List<int> SalaryStructureIds = objSalaryStructureManagement.GetSalaryStructureIds();
           
                foreach (int structureId in SalaryStructureIds)
                {
                    // Every salary structure gets the same effective range, from SalaryFromMonth
                    // to SalaryToMonth as given, not widened to month ends.
                    UpdateEmployeeSalaryHeads(structureId, Convert.ToDateTime(objEmployeePayRollProcess.SalaryFromMonth), Convert.ToDateTime(objEmployeePayRollProcess.SalaryToMonth), ScreenName);
                }
            }
        }
        #endregion
        #region Calculate Attendance
        /// <summary>
        /// To Calculate Attendance
        /// </summary>
        /// <param name="array_EmployeesIdsDepartmentIds">EmployeesIdsDepartmentIds array</param>
        /// <param name="PayrollFromMonth">PayrollFromMonth</param>
        public void CalculateAttendance(string[] array_EmployeesIdsDepartmentIds, DateTime PayrollFromMonth, EmployeePayRollProcess objEmployeePayRollProcess)
        {
            // Array layout from GetEmployeesIdsDepartmentIds: [0] employee ids, [1] department
            // ids, [2] company ids, each comma-separated.
            string EmployeeIds = array_EmployeesIdsDepartmentIds[0];
            string DepartmentIds = array_EmployeesIdsDepartmentIds[1];
            ralroNor.Data_Access_Layler.AttMonthDAL objAttMonthDAL =
                new ralroNor.Data_Access_Layler.AttMonthDAL();
            // The attendance month row supplies the payroll cycle's begin and end dates as
            // strings, which monthly staff are calculated over.
            ralroNor.ClassObj.AttMonth objAttMonth = objAttMonthDAL.GetAttMonthDetailsByMonth(PayrollFromMonth.ToString("yyyy-MM-dd"));
            string PayrollBeginDate = objAttMonth.PayrollBeginDate;
            string PayrollEndDate = objAttMonth.PayrollEndDate;
            // Daily wage staff are calculated over the same range as their payroll, from the
            // selected from date to the to-date's month end, instead of the attendance month's cycle.
            if (objEmployeePayRollProcess.ModeOfCalculation == "Daily")
            {
                PayrollBeginDate = objEmployeePayRollProcess.Fromdatepicker.ToString("yyyy-MM-dd");
                // The day count is padded to two digits, so a to-date in April gives its
                // year-month followed by "-30", the month's last day.
                PayrollEndDate = objEmployeePayRollProcess.Todatepicker.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(objEmployeePayRollProcess.Todatepicker.Year, objEmployeePayRollProcess.Todatepicker.Month).ToString("00");
            }
            ralroNor.Data_Access_Layler.CalculateAttendance objCalculateAttendance =
                new ralroNor.Data_Access_Layler.CalculateAttendance(
                PayrollBeginDate, PayrollEndDate, DepartmentIds, EmployeeIds, array_EmployeesIdsDepartmentIds[2]);
            double count = 0;
            // Attendance is calculated one employee at a time over the same range; blank entries,
            // as from an empty id list, are skipped.
            foreach (string EmployeeID in EmployeeIds.Split(','))
            {
                if (!String.IsNullOrWhiteSpace(EmployeeID))
                {
                    
                    objCalculateAttendance.CalculateEmployeeAttendance(PayrollBeginDate, PayrollEndDate, EmployeeID, false);
                    count += 1;
                    int perc = (int)(count / EmployeeIds.Split(',').Length * 100);
                }
            }
        }
        #endregion
        #region Get GetEmployees Ids & Departments Ids
        /// <summary>
        /// To Get Array of EmployeesIdsDepartmentIds 
        /// </summary>
        /// <returns>EmployeesIdsDepartmentIds array</returns>
        public string[] GetEmployeesIdsDepartmentIds(string ModeOfSalaryCalculation)
        {
            // Returned layout: [0] employee ids, [1] department ids, [2] company ids, with
            // trailing commas removed from the first two.
            string[] array_EmployeesIdsDepartmentIds = new string[3];
            string righttext = "";
            string EmployeeIds = "", DepartmentIds = "", CompanyIds = "";

            // Specific employee ids override every filter; with no ids and IsFilterEmployee false,
            // only the mode condition selects employees.
            if (objEmployeePayRollProcess.EmployeeID == null)
            {
                if (objEmployeePayRollProcess.IsFilterEmployee)
                {
                    // The opening parenthesis groups the employee-level conditions; the "
                    // EmployeeId>0)" added later closes it and gives the last "and" something to
                    // join.
                    righttext = "(";
                    if (objEmployeePayRollProcess.EmployeeCode != "")
                    {
                        if (objEmployeePayRollProcess.IsExact)
                        {
                            righttext = righttext + " EmployeeCode='" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeCode.Trim()) + "' and ";
                        }
                        else
                        {
                            righttext = righttext + " EmployeeCode like '%" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeCode.Trim()) + "%' and ";
                        }
                    }
                    if (objEmployeePayRollProcess.EmployeeName.Trim() != "")
                    {
                        righttext = righttext + " EmployeeName like '%" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeName.Trim()) + "%' and ";
                    }
                    if (Convert.ToInt16(objEmployeePayRollProcess.EmployeeCategoryID) != 0)
                    {
                        righttext = righttext + " CategoryId=" + objEmployeePayRollProcess.EmployeeCategoryID.ToString() + " and ";
                    }
                    if (objEmployeePayRollProcess.EmployeeDesignation.ToString() != "None")
                    {
                        righttext = righttext + " Designation='" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeDesignation) + "' and ";
                    }
                    if (objEmployeePayRollProcess.Location.ToString() != "None")
                    {
                        righttext = righttext + " Location='" + EscapeSqlValue(objEmployeePayRollProcess.Location) + "' and ";
                    }
                    if (objEmployeePayRollProcess.EmploymentType.ToString() != "None")
                    {
                        righttext = righttext + " EmployementType='" + EscapeSqlValue(objEmployeePayRollProcess.EmploymentType) + "' and ";
                    }
                    righttext = righttext + " EmployeeId>0) and ";
                    righttext = righttext + "DepartmentId in (";
                    righttext = righttext + IdList(objEmployeePayRollProcess.DepartmentId.ToString());
                    // The trailing 0 closes a list that ends in a comma, e.g. DepartmentId "3,5,"
                    // becomes "DepartmentId in (3,5,0)"; an empty value gives "in (0)".
                    righttext = righttext + "0) and ";
                    righttext = righttext + "CompanyId in (";
                    righttext = righttext + IdList(objEmployeePayRollProcess.CompanyId.ToString());
                    righttext = righttext + "0) and ";
                    // Admins, and users whose strCompanyIds is empty, are not limited by company
                    // here.
                    if (!Convert.ToBoolean(objSystemUser.IsAdmin))
                    {
                        if (objSystemUser.strCompanyIds != "")
                        {
                            righttext = righttext + " (CompanyId in (" + objSystemUser.strCompanyIds + ")) and ";
                        }
                    }
                    if (Convert.ToInt16(objEmployeePayRollProcess.SalaryStructureId) != 0)
                    {
                        righttext = righttext + " SalaryStructureId=" + objEmployeePayRollProcess.SalaryStructureId.ToString() + " and ";
                    }
                    // Cuts from the last "and" to the end, e.g. "... SalaryStructureId=4 and "
                    // becomes "... SalaryStructureId=4 ".
                    if (righttext != "" && righttext.EndsWith("and "))
                        righttext = righttext.Remove(righttext.LastIndexOf("and"));
                }

            }
            else
            {
                // IdList throws ArgumentException if the ids contain anything but digits, commas
                // and spaces.
                righttext = "EmployeeId in(" + IdList(objEmployeePayRollProcess.EmployeeID.ToString()) + ")";
            }
            // The mode condition is always ANDed on, so e.g. an empty filter leaves just
            // "(ModeOfSalaryCalculation='Daily' or ...)" as the whole condition.
            if (!String.IsNullOrWhiteSpace(righttext))
                righttext = righttext + " and " + ModeOfSalaryCalculation;
            else
                righttext = ModeOfSalaryCalculation;
            ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDal = new ralroNor.Data_Access_Layler.EmployeeDAL();
            // The three strings are filled by reference with comma-separated ids of the matching
            // employees.
            objEmployeeDal.GetEmployeeIdsDepartmentIds_ForAll(righttext, ref EmployeeIds, ref DepartmentIds, ref CompanyIds);
            // Only department and employee lists are trimmed; CompanyIds is returned as filled.
            if (DepartmentIds != "" && DepartmentIds.EndsWith(","))
                DepartmentIds = DepartmentIds.Remove(DepartmentIds.LastIndexOf(","));
            if (EmployeeIds != "" && EmployeeIds.EndsWith(","))
                EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));

            array_EmployeesIdsDepartmentIds[0] = EmployeeIds;
            array_EmployeesIdsDepartmentIds[1] = DepartmentIds;
            array_EmployeesIdsDepartmentIds[2] = CompanyIds;
            return array_EmployeesIdsDepartmentIds;
        }
        #endregion

        #region ProcessDaily Payroll
        /// <summary>
        /// To Process Daily Payroll
        /// </summary>
        /// <returns>A line for each employee whose pay was not worked out, with the reason; empty when all were.</returns>
        public string ProcessDailyPayroll(EmployeePayRollProcess objEmployeePayRollProcess, SystemUser objSessionSystemUser)
        {
            // Round-tripping through a date string drops any time of day from the from-date.
            DateTime payrollMonth = Convert.ToDateTime( objEmployeePayRollProcess.Fromdatepicker.ToString("yyyy-MM-dd"));
            // Last day of the to-date's month, so the run always covers whole trailing months.
            DateTime LastDateMonth = Convert.ToDateTime(objEmployeePayRollProcess.Todatepicker.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(objEmployeePayRollProcess.Todatepicker.Year, objEmployeePayRollProcess.Todatepicker.Month).ToString());
            string strReturnMessage = "";
            string sMessage = "";
            // Only Daily and DailyHour employees are picked.
            string[] array_EmployeesIdsDepartmentIds = GetEmployeesIdsDepartmentIds("(ModeOfSalaryCalculation='Daily' or ModeOfSalaryCalculation='DailyHour')");
            string EmployeeIds = array_EmployeesIdsDepartmentIds[0];
            // Attendance is recalculated only on request; the "yyyy-MM" string converts to the
            // first day of the from-date's month.
            if (objEmployeePayRollProcess.IsRecalculated)
                CalculateAttendance(array_EmployeesIdsDepartmentIds, Convert.ToDateTime(payrollMonth.ToString("yyyy-MM")), objEmployeePayRollProcess);
            double count = 0;
            foreach (string EmployeeId in EmployeeIds.Split(','))
            {
                if (EmployeeId != "")
                {
                    RecalculateDailyWagesPayrollManagement objRecalculatePayroll = new RecalculateDailyWagesPayrollManagement();
                    // A non-empty return means this employee's pay was not worked out; the text is
                    // the reason.
                    strReturnMessage = objRecalculatePayroll.RecalculatePayroll(EmployeeId, payrollMonth.ToString("yyyy-MM-dd"), LastDateMonth.ToString("yyyy-MM-dd"), 0);
                    if (strReturnMessage != "")
                    {
                        ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDal = new ralroNor.Data_Access_Layler.EmployeeDAL();
                        // The employee code is looked up only for failures, to label the message
                        // line.
                        string EmployeeCode = objEmployeeDal.GetEmployeeCodeByEmployeeId(EmployeeId);
                        sMessage = sMessage + "For EmployeeCode " + EmployeeCode + "-" + strReturnMessage + System.Environment.NewLine;

                    }
                }
                count += 1;
                // perc is recomputed for every split entry, including blank ones.
                int perc = (int)(count / EmployeeIds.Split(',').Length * 100);
            }
            return sMessage;
        }
        #endregion

        #region ProcessMonthly Payroll
        /// <summary>
        /// To Process Monthly Payroll
        /// </summary>
        /// <returns>A line for each employee whose pay was not worked out, with the reason, then the message of a
        /// locked month that stopped the run; empty when all were paid.</returns>
        public string ProcessMonthlyPayroll(EmployeePayRollProcess objEmployeePayRollProcess, SystemUser objSessionSystemUser,string ScreenName)
        {
            // The time of day is dropped; the day of SalaryFromMonth is kept and carried into
            // every later month.
            DateTime payrollMonth =Convert.ToDateTime(objEmployeePayRollProcess.SalaryFromMonth.ToString("yyyy-MM-dd"));
            // Last day of SalaryToMonth's month, the loop's inclusive upper bound.
            DateTime LastDateMonth = Convert.ToDateTime(objEmployeePayRollProcess.SalaryToMonth.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(objEmployeePayRollProcess.SalaryToMonth.Year, objEmployeePayRollProcess.SalaryToMonth.Month).ToString());
            // Runs once for the whole range, before any month is processed.
            CalculateTheoritical(objEmployeePayRollProcess,ScreenName);
            string strReturnMessage = "";
            string sMessage = "";
            // With SalaryFromMonth on the 1st of January and SalaryToMonth in March, the loop
            // processes January, February and March, then stops after the 31st of March.
            for (; payrollMonth <= LastDateMonth; payrollMonth = payrollMonth.AddMonths(1))
            {
                PRoll_MonthManagement objPRoll_MonthManagement = new PRoll_MonthManagement();
                //** check attendance lock date
                bool status = objPRoll_MonthManagement.IsAttendanceLocked(payrollMonth.ToString("yyyy-MM-dd"));
                if (status)
                {
                    // Months before the locked one stay processed and their messages are kept;
                    // later months are not attempted.
                    return sMessage + MessageBox("Selected month is locked. Please unlok it to process the payroll");
                }
                // The employee list is rebuilt every month using the passed-in settings and covers
                // Monthly, MonthlyHour and unset modes.
                string[] array_EmployeesIdsDepartmentIds = GetEmployeesIdsDepartmentIds("(ModeOfSalaryCalculation='Monthly' or ModeOfSalaryCalculation='MonthlyHour' or ModeOfSalaryCalculation is null)", objEmployeePayRollProcess);
                string EmployeeIds = array_EmployeesIdsDepartmentIds[0];
                if (objEmployeePayRollProcess.IsRecalculated)
                {
                    // Attendance for this month's cycle is recalculated before any pay in that
                    // month.
                    CalculateAttendance(array_EmployeesIdsDepartmentIds, payrollMonth, objEmployeePayRollProcess);
                }
                foreach (string EmployeeId in EmployeeIds.Split(','))
                {
                    if (EmployeeId != "")
                    {
                        RecalculatePayrollManagement objRecalculatePayroll = new RecalculatePayrollManagement();
                        // Each employee is recalculated for this month; a non-empty return is a
                        // failure reason.
                        strReturnMessage = objRecalculatePayroll.RecalculatePayroll(EmployeeId, payrollMonth.ToString("yyyy-MM-dd"), 0);
                        if (strReturnMessage != "")
                        {
                            ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDal = new ralroNor.Data_Access_Layler.EmployeeDAL();
                            string EmployeeCode = objEmployeeDal.GetEmployeeCodeByEmployeeId(EmployeeId);
                            sMessage = sMessage + "For EmployeeCode " + EmployeeCode + "-" + strReturnMessage + System.Environment.NewLine;
                        }
                    }
                }

            }
            return sMessage;
        }

        /// <summary>
        /// Reallots salary head amounts for every employee on one salary structure over the given
        /// range.
        /// </summary>
        private void UpdateEmployeeSalaryHeads(int SalaryStructureId,DateTime EffectiveFrom,DateTime EffectiveTo,string ScreenName)
        {
            EmployeeManagement objEmployeeManagement = new EmployeeManagement();
            
            objEmployeeManagement.AllotAmountToSalaryHeadsBySalaryStructureId(SalaryStructureId, EffectiveFrom, EffectiveTo,ScreenName,0,false,"");
        }
        /// <summary>
        /// Returns the text unchanged, so the message becomes part of the returned string.
        /// </summary>
        public string MessageBox(string str)
        {
            return str;
        }

        /// <summary>
        /// Works like the one-argument overload but takes the settings as a parameter. It treats
        /// Designation "All" and Location "0" as no filter. The company limit and salary structure
        /// condition apply even when IsFilterEmployee is false.
        /// </summary>
        public string[] GetEmployeesIdsDepartmentIds(string ModeOfSalaryCalculation,EmployeePayRollProcess objEmployeePayRollProcess)
        {
            string[] array_EmployeesIdsDepartmentIds = new string[3];
            string righttext = "";
            string EmployeeIds = Convert.ToString(objEmployeePayRollProcess.EmployeeID), DepartmentIds = "", CompanyIds = "";

            if (EmployeeIds == null)
            {
                if (objEmployeePayRollProcess.IsFilterEmployee)
                {
                    righttext = "(";
                    if (objEmployeePayRollProcess.EmployeeCode.Trim() != "")
                    {
                        if (objEmployeePayRollProcess.IsExact)
                        {
                            righttext = righttext + " EmployeeCode='" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeCode.Trim()) + "' and ";
                        }
                        else
                        {
                            righttext = righttext + " EmployeeCode like '%" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeCode.Trim()) + "%' and ";
                        }
                    }
                    if (objEmployeePayRollProcess.EmployeeName.Trim() != "")
                    {
                        righttext = righttext + " EmployeeName like '%" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeName.Trim()) + "%' and ";
                    }
                    if (Convert.ToInt16(objEmployeePayRollProcess.EmployeeCategoryID) != 0)
                    {
                        righttext = righttext + " CategoryId=" + objEmployeePayRollProcess.EmployeeCategoryID.ToString() + " and ";
                    }
                    if (objEmployeePayRollProcess.EmployeeDesignation!="All")
                    {
                        righttext = righttext + " Designation='" + EscapeSqlValue(objEmployeePayRollProcess.EmployeeDesignation) + "' and ";
                    }
                    if (objEmployeePayRollProcess.Location != "0")
                    {
                        righttext = righttext + " Location='" + EscapeSqlValue(objEmployeePayRollProcess.Location) + "' and ";
                    }
                    if (objEmployeePayRollProcess.EmploymentType != "None")
                    {
                        righttext = righttext + " EmployementType='" + EscapeSqlValue(objEmployeePayRollProcess.EmploymentType) + "' and ";
                    }
                    righttext = righttext + " EmployeeId>0) and ";
                    righttext = righttext + "DepartmentId in (";
                    righttext = righttext + IdList(objEmployeePayRollProcess.DepartmentId.ToString());
                    righttext = righttext + "0) and ";
                    righttext = righttext + "CompanyId in (";
                    righttext = righttext + IdList(objEmployeePayRollProcess.CompanyId.ToString());
                    righttext = righttext + "0) and ";
                }
                // Outside the filter block, so non-admins are limited to their companies for every
                // selection that has no given employee ids.
                if (!Convert.ToBoolean(objSystemUser.IsAdmin))
                {
                    if (objSystemUser.strCompanyIds != "")
                    {
                        righttext = righttext + " (CompanyId in (" + objSystemUser.strCompanyIds + ")) and ";
                    }
                }
                if (Convert.ToInt16(objEmployeePayRollProcess.SalaryStructureId) != 0)
                {
                    righttext = righttext + " SalaryStructureId=" + objEmployeePayRollProcess.SalaryStructureId.ToString() + " and ";
                }
                // Strips the dangling "and " left by whichever condition was appended last.
                if (righttext != "" && righttext.EndsWith("and "))
                    righttext = righttext.Remove(righttext.LastIndexOf("and"));
            }
            else
            {
                righttext = "EmployeeId in(" + IdList(objEmployeePayRollProcess.EmployeeID.ToString()) + ")";
            }
            if (!String.IsNullOrWhiteSpace(righttext))
                righttext = righttext + " and " + ModeOfSalaryCalculation;
            else
                righttext = ModeOfSalaryCalculation;
            ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDal = new ralroNor.Data_Access_Layler.EmployeeDAL();
            // The list is filled by the call below; the given ids are already in righttext.
            EmployeeIds = "";
            objEmployeeDal.GetEmployeeIdsDepartmentIds_ForAll(righttext, ref EmployeeIds, ref DepartmentIds, ref CompanyIds);
            if (DepartmentIds != "" && DepartmentIds.EndsWith(","))
                DepartmentIds = DepartmentIds.Remove(DepartmentIds.LastIndexOf(","));
            if (EmployeeIds != "" && EmployeeIds.EndsWith(","))
                EmployeeIds = EmployeeIds.Remove(EmployeeIds.LastIndexOf(","));
            array_EmployeesIdsDepartmentIds[0] = EmployeeIds;
            array_EmployeesIdsDepartmentIds[1] = DepartmentIds;
            array_EmployeesIdsDepartmentIds[2] = CompanyIds;
            return array_EmployeesIdsDepartmentIds;
        }

        /// <summary>
        /// Throws ArgumentException on any character besides digits, commas and spaces, so only
        /// numeric id lists reach the SQL text; an empty string passes unchanged.
        /// </summary>
        private static string IdList(string value)
        {
            foreach (char c in value)
            {
                if ((c < '0' || c > '9') && c != ',' && c != ' ')
                    throw new ArgumentException("Id list may contain only digits and commas.");
            }
            return value;
        }
        #endregion
    }
}

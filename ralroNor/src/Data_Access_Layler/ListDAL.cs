/*
 * Turns a list name into a SELECT statement, runs it through the inherited eTime_FillDataTable
 * helper, and hands the resulting ID/name rows to a WinForms ComboBox or ListBox, an ASP.NET
 * DropDownList or ListBox, an MVC select list, or back to the caller as a DataTable. The
 * switch-based methods all follow one path. In a web application they first read the SystemUser
 * stored in the ASP.NET session and, for non-admin users, build company, department and location
 * restrictions. A switch on the list name then picks an inherited LI_ query and appends WHERE and
 * ORDER BY text, and optional All, None or Absent rows are pushed above the query rows before
 * binding. The inherited strLogedInUserCompanyIds value and the session user are the shared state
 * that narrow the company and device lists. GetEmployeeAccessFilterExpression produces a WHERE
 * fragment in the same form as the FilterExpression arguments.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Mvc;
using System.Windows.Forms;
using System.Web.UI.WebControls;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class ListDAL : DatabaseGlobal
    {
        private void WriteLog3(string Error)
        {

        }

        /// <summary>
        /// Fills a WinForms ComboBox in a fixed sequence. Session restrictions are computed first,
        /// then the switch picks the query for ListTableName, and the table is filled from the
        /// database (or built in memory for RoundOffHourlyPayroll). Optional placeholder rows go on
        /// top, and column 0 becomes the value while column 1 becomes the display text.
        /// FilterExpression is raw WHERE text without the keyword.
        /// strLogedInUserSessionCompaniesIds may be seeded by the caller and is extended from the
        /// session. A name matched by no case leaves SqlStatement empty when the fill helper is
        /// called.
        /// </summary>
        public void GetItems_ComboBox(string ListTableName, ComboBox objComboBox, string FilterExpression, Boolean isAll, Boolean isNonetoAdd = false, String strLogedInUserSessionCompaniesIds = "", Boolean isAbsentAdd = false)
        {

            // Starts with no columns; they come from whatever the query returns. The placeholder
            // rows added later therefore need the result to expose columns named ID and NAME;
            // DataColumnCollection lookups ignore case, so an alias written as Id or Name also
            // matches.
            DataTable DtItems = new DataTable();
            string SqlStatement = string.Empty;
            // Becomes a complete "DepartmentId in (...)" clause for a restricted web user and
            // otherwise stays empty, which makes the Department case add no session restriction.
            string Strdept = "";
            // Becomes a complete "LocationId in (...)" clause for a restricted web user and
            // otherwise stays empty, so the Location case then lists every active location that
            // the caller's filter allows.
            string StrLocationIds = "";
            // Session-based narrowing happens only when DatabaseGlobal reports a web application.
            // Desktop callers are narrowed only by the inherited strLogedInUserCompanyIds and by
            // the filter text they pass in.
            if (DatabaseGlobal.IsWebApplication)
            {
                // With no SystemUser in session, nothing is restricted here, and the lists are
                // built from the caller's arguments and the inherited company list alone.
                if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser ObjSysUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    // Records the session user's admin flag on the inherited IsLoginUserAdmin
                    // member as a side effect. Among the methods shown, only this overload assigns
                    // it.
                    IsLoginUserAdmin = Convert.ToBoolean(ObjSysUser.IsAdmin);
                    // Admins, and non-admins with no company assigned, skip every restriction
                    // below. For them the company, department and location lists are not narrowed
                    // by the session.
                    if (!Convert.ToBoolean(ObjSysUser.IsAdmin) && ObjSysUser.CompanyIds.Count > 0)
                    {
                        foreach (object item in ObjSysUser.CompanyIds)
                        {
                            // Each company ID is appended with a trailing comma onto whatever the
                            // caller passed in. For CompanyIds 3 and 7 and an empty argument, this
                            // builds "3,7,".
                            strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + item.ToString() + ",";
                        }
                        // Appending 0 closes the list so it ends in a number instead of a dangling
                        // comma, and it also admits company ID 0: "3,7," becomes "3,7,0".
                        strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + "0";

                        // DepartmentIds is one comma-separated string. Blank pieces from doubled
                        // or trailing commas are skipped, so "4,,9," contributes "4,9,".
                        foreach (string item in ObjSysUser.DepartmentIds.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                Strdept = Strdept + item.ToString() + ",";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(Strdept))
                        {
                            // The same trailing 0 closes the list, so "4,9," becomes "DepartmentId
                            // in (4,9,0)". If no non-blank department was found, Strdept stays
                            // empty and no department clause is applied.
                            Strdept = "DepartmentId in (" + Strdept + "0)";
                        }

                        if (!string.IsNullOrWhiteSpace(ObjSysUser.LocationIds))
                        {
                            // LocationIds is inserted as-is, with no 0 appended, so it must
                            // already be a well-formed comma-separated list such as "2,8" to
                            // produce "LocationId in (2,8)".
                            StrLocationIds = "LocationId in (" + ObjSysUser.LocationIds + ")";
                        }
                    }
                }
            }
            // Each case turns ListTableName into SqlStatement. It starts from an inherited LI_
            // base query and, where the case supports it, appends " where " plus FilterExpression
            // and any fixed conditions or ordering. Cases that assign the bare LI_ string ignore
            // FilterExpression entirely.
            switch (ListTableName)
            {
                case "Company":
                    // The inherited company list and then the session list are each appended
                    // directly after the caller's text, with no connector. A non-empty
                    // FilterExpression passed for Company must therefore already end in something
                    // like " and ".
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserCompanyIds + ")";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }
                    if (FilterExpression != "")
                    {
                        // Any filter yields active companies only (RecordStatus=1), sorted by
                        // short name. For example, session list "3,7,0" with no caller filter
                        // produces "... where CompanyId in (3,7,0) and RecordStatus=1 order by
                        // CompanySName".
                        SqlStatement = LI_Company + " where " + FilterExpression + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        // FilterExpression is empty in this branch, so the text reduces to "...
                        // where  RecordStatus=1 order by CompanySName", which lists every active
                        // company.
                        SqlStatement = LI_Company + " where " + FilterExpression + " RecordStatus=1  order by CompanySName";
                    }
                    WriteLog3(SqlStatement);
                    break;
                case "EmployeeLocation":
                    // These lists take no filter; whatever FilterExpression holds is discarded.
                    SqlStatement = LI_EmployeeLocation;
                    break;
                case "DeviceGroup":
                    SqlStatement = LI_DeviceGroup;
                    break;
                case "ReasonForLeaving":
                    // Many cases below repeat this pattern. A non-empty filter is attached after "
                    // where ", and an empty one runs the bare base query without any WHERE clause.
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ReasonForLeaving + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_ReasonForLeaving;
                    }
                    break;
                case "Permission":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Permission + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_Permission;
                    }
                    break;
                case "SalaryMonthYear":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_SalaryMonthYear + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_SalaryMonthYear;
                    }
                    break;
                case "Department":
                    // The caller's filter and the session department clause are joined with " and
                    // " when both exist; when only the session clause exists, it becomes the whole
                    // filter. For example, caller "CompanyId=3" plus session departments 4 and 9
                    // gives "CompanyId=3 and DepartmentId in (4,9,0) and RecordStatus=1".
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        FilterExpression = FilterExpression + " and " + Strdept;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        FilterExpression = Strdept;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Department + " where " + FilterExpression + " and RecordStatus=1 order by DepartmentSName";
                    }
                    else
                    {
                        // With no caller or session restriction, every active department is
                        // listed, still sorted by short name.
                        SqlStatement = LI_Department + " where RecordStatus=1 order by DepartmentSName";
                    }
                    break;
                case "HolidayGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_HolidayGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_HolidayGroup;
                    }
                    break;
                case "RestrcitedHoliday":
                    string resrcitedholiday = "";
                    // The restricted-holiday base query is chosen by database type. This overload
                    // matches only the three names tested here; any other DatabaseType leaves
                    // resrcitedholiday empty before the WHERE text is added.
                    if (DatabaseGlobal.DatabaseType == "MS Access")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_MSAccess;
                    }
                    else if (DatabaseGlobal.DatabaseType == "SQL Server")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_SQLServer;
                    }

                    else if (DatabaseGlobal.DatabaseType == "Oracle")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_Oracle;
                    }


                    // The optional filter is attached to whichever database-specific query was
                    // chosen, so the filter text must use column names that all three variants
                    // expose.
                    if (FilterExpression != "")
                    {
                        SqlStatement = resrcitedholiday + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = resrcitedholiday;
                    }
                    break;
                case "Category":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Category + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Category;
                    }
                    break;
                case "EmployeeDesignation":
                    SqlStatement = LI_EmployeeDesignation;
                    break;
                case "Shift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Shift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Shift;
                    }
                    break;
                case "FlexibleShift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_FlexibleShift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_FlexibleShift;
                    }
                    break;
                case "MultiShiftGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MultiShiftGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MultiShiftGroup;
                    }
                    break;
                case "MultiShift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MultiShift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MultiShift;
                    }
                    break;
                case "Employee":
                    if (FilterExpression != "")
                    {
                        // Employee and AllEmployee differ only in their base query; both take the
                        // caller's filter unchanged and add no session restriction.
                        SqlStatement = LI_Employee + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Employee;
                    }
                    break;
                case "AllEmployee":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_AllEmployee + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_AllEmployee;
                    }
                    break;
                case "ShiftWithWeeklyOff":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftWithWeeklyOff + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftWithWeeklyOff;
                    }
                    break;
                case "ShiftRoster":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftRoster + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftRoster;
                    }
                    break;
                case "ShiftGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftGroup;
                    }
                    break;
                case "Designation":
                    SqlStatement = LI_Designation;
                    break;
                case "ExpenseSubCategory":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ExpenseSubCategory + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ExpenseSubCategory;
                    }
                    break;
                case "ExpenseCategory":
                    SqlStatement = LI_ExpenseCategory;
                    break;

                case "Location":
                    // Location follows the Department pattern but uses the session location
                    // clause. For example, caller "ZoneId=2" with session LocationIds "2,8" gives
                    // "ZoneId=2 and LocationId in (2,8) and IsActive=1 order by LocationCode".
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = FilterExpression + " and " + StrLocationIds;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = StrLocationIds;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Location + " where " + FilterExpression + " and IsActive=1 order by LocationCode";
                    }
                    else
                    {
                        // With no restriction from either side, all locations with IsActive=1 are
                        // listed, ordered by code.
                        SqlStatement = LI_Location + " where IsActive=1   order by LocationCode";
                    }
                    break;
                case "EmpLocation":
                    // EmpLocation reuses the Location base query but applies neither the session
                    // location clause nor an IsActive condition of its own; only the caller's
                    // filter and the ordering are added.
                    if (string.IsNullOrWhiteSpace(FilterExpression))
                    {
                        SqlStatement = LI_Location + " order by LocationCode";
                    }
                    else
                    {
                        SqlStatement = LI_Location + " WHERE " + FilterExpression + " order by LocationCode";
                    }
                    break;
                case "Grade":
                    SqlStatement = LI_Grade;
                    break;
                case "Team":
                    SqlStatement = LI_Team;
                    break;
                case "EmploymentType":
                    SqlStatement = LI_EmploymentType;
                    break;
                case "DeviceLocation":
                    if (string.IsNullOrWhiteSpace(FilterExpression))
                    {
                        // In this overload, DeviceLocation also reads the Location base query with
                        // an optional caller filter. The DropDownList overload uses
                        // LI_DeviceLocation for the same name.
                        SqlStatement = LI_Location;
                    }
                    else
                    {
                        SqlStatement = LI_Location + " WHERE " + FilterExpression;
                    }
                    break;
                case "CanteenItem":
                    SqlStatement = LI_CanteenItem;
                    break;
                case "LeaveType":
                    SqlStatement = LI_LeaveType;
                    break;
                case "LeaveTypeWithRHAndCOFF":
                    SqlStatement = LI_LeaveTypeWithRHAndCOFF;
                    break;
                case "Employees":
                    SqlStatement = LI_Employees;
                    break;
                case "EmploymentStatus":
                    SqlStatement = LI_EmploymentStatus;
                    break;
                case "Device":
                    // Here "DeviceId>4" is appended directly to the caller's filter, so that
                    // filter must be empty or end with a connector. Each company list is then
                    // added with ",0". For example, session list "3,7,0" gives "DeviceId>4 and
                    // CompanyId in (3,7,0,0) order by DeviceSName".
                    FilterExpression = FilterExpression + "DeviceId>4";
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device + " where " + FilterExpression + " order by DeviceSName";
                    break;
                case "Device_withoutME":
                    // Device_withoutME discards the caller's filter, starts from "DeviceId>5" and
                    // builds the same company restriction over its own base query.
                    FilterExpression = "DeviceId>5";
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device_withoutME + " where " + FilterExpression + " order by DeviceSName";
                    break;
            }



            // This name has no switch case and no query, so SqlStatement is unused. Three fixed
            // rows are built in memory with the minute count as ID: 0/None, 30/30 Mins, 60/1 hour.
            // Every other name goes to the database.
            if (ListTableName == "RoundOffHourlyPayroll")
            {
                DtItems.Columns.Add("ID");
                DtItems.Columns.Add("NAME");
                DtItems.Rows.Add("0", "None");
                DtItems.Rows.Add("30", "30 Mins");
                DtItems.Rows.Add("60", "1 hour");
            }
            else
            {
                // The inherited helper runs SqlStatement and loads the rows into DtItems. The
                // column names come from the query's own aliases.
                eTime_FillDataTable(SqlStatement, "", DtItems,"");
            }

            // Each placeholder is inserted at index 0, so rows added later sit above earlier ones.
            // With isAll, isAbsentAdd and isNonetoAdd all true, the order is None (0), Absent
            // (100), All (0), then the query rows; None and All share ID 0.
            if (isAll)
            {
                DataRow dr = DtItems.NewRow();
                dr["ID"] = 0;
                dr["NAME"] = "All";
                DtItems.Rows.InsertAt(dr, 0);
            }
            if (isAbsentAdd)
            {
                DataRow dr = DtItems.NewRow();
                // ID 100 keeps Absent distinct in value from the None and All rows, which both
                // carry 0. The column is addressed as "Name" here and "NAME" elsewhere; column
                // lookup ignores case, so both reach the same column.
                dr["ID"] = 100;
                dr["Name"] = "Absent";
                DtItems.Rows.InsertAt(dr, 0);
            }
            if (isNonetoAdd)
            {
                DataRow dr = DtItems.NewRow();
                dr["ID"] = 0;
                dr["NAME"] = "None";
                DtItems.Rows.InsertAt(dr, 0);
            }
            // Binding is positional: the first result column is the value and the second is the
            // display text. Every query used here must therefore select its ID column before its
            // name column. DataSource is assigned after both member names are set.
            objComboBox.ValueMember = DtItems.Columns[0].ColumnName;
            objComboBox.DisplayMember = DtItems.Columns[1].ColumnName;
            objComboBox.DataSource = DtItems;
        }

        /// <summary>
        /// Fills an ASP.NET DropDownList following the desktop overload's path, with a different
        /// set of list names, extra fixed lists and post-processing. The optional parameters are
        /// ordered differently: strLogedInUserSessionCompaniesIds comes before isNonetoAdd here. A
        /// positional call written for the ComboBox overload can therefore land its values in the
        /// wrong parameters.
        /// </summary>
        public void GetItems_ComboBox(string ListTableName, DropDownList objComboBox, string FilterExpression, Boolean isAll, String strLogedInUserSessionCompaniesIds = "", Boolean isNonetoAdd = false, Boolean isAbsentAdd = false)
        {
            // Columns again come from the query, so the placeholder rows below need ID and Name
            // columns in the result.
            DataTable DtItems = new DataTable();

            string SqlStatement = string.Empty;
            string Strdept = "";
            string StrLocationIds = "";

            // Same session narrowing as the desktop overload, except that IsLoginUserAdmin is not
            // assigned here.
            if (DatabaseGlobal.IsWebApplication)
            {
                if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser ObjSysUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    // Admins and non-admins without companies skip all narrowing; the others get
                    // the "...,0" company list, the department clause and the location clause
                    // built below.
                    if (!Convert.ToBoolean(ObjSysUser.IsAdmin) && ObjSysUser.CompanyIds.Count > 0)
                    {
                        foreach (object item in ObjSysUser.CompanyIds)
                        {
                            // Example: CompanyIds 3 and 7 with an empty argument build "3,7," here
                            // and "3,7,0" after the next step.
                            strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + item.ToString() + ",";
                        }
                        strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + "0";

                        // Blank entries in DepartmentIds are dropped, so stray commas never
                        // produce an empty item inside the IN list.
                        foreach (string item in ObjSysUser.DepartmentIds.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                Strdept = Strdept + item.ToString() + ",";
                            }

                        }
                        if (!string.IsNullOrWhiteSpace(Strdept))
                        {
                            Strdept = "DepartmentId in (" + Strdept + "0)";
                        }

                        if (!string.IsNullOrWhiteSpace(ObjSysUser.LocationIds))
                        {
                            // LocationIds is used verbatim inside the IN list, with no 0 appended.
                            StrLocationIds = "LocationId in (" + ObjSysUser.LocationIds + ")";
                        }
                    }
                }
            }
            // Each case builds SqlStatement from an inherited LI_ base query. Cases that assign
            // the bare base query ignore FilterExpression.
            switch (ListTableName)
            {
                case "Company":
                    // Both company lists are appended directly after the caller's filter with no
                    // connector between them, so a caller filter must end in something like " and
                    // ".
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserCompanyIds + ")";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }

                    if (FilterExpression != "")
                    {
                        // Active companies only, ordered by short name; session list "3,7,0" gives
                        // "... where CompanyId in (3,7,0) and RecordStatus=1 order by
                        // CompanySName".
                        SqlStatement = LI_Company + " where " + FilterExpression + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        // FilterExpression is empty here, leaving "where  RecordStatus=1" and
                        // therefore every active company.
                        SqlStatement = LI_Company + " where " + FilterExpression + " RecordStatus=1  order by CompanySName";
                    }
                    WriteLog3(SqlStatement);
                    break;
                case "DeviceGroup":
                    SqlStatement = LI_DeviceGroup;
                    break;
                // CanteenItems and CanteenItem both read the same base query.
                case "CanteenItems":
                    SqlStatement = LI_CanteenItem;
                    break;
                case "CanteenMenu":
                    SqlStatement = LI_CanteenMenu;
                    break;
                case "proll_Formula":
                    SqlStatement = LI_Formula;
                    break;
                case "SalaryMonthYear":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_SalaryMonthYear + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_SalaryMonthYear;
                    }
                    break;
                case "SystemUsers":
                    // For this group of cases, a non-empty FilterExpression is attached after "
                    // where "; otherwise the bare query runs.
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_SystemUsers + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_SystemUsers;
                    }
                    break;
                case "SystemUserWithCompany":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_SystemUsersWithCompany + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_SystemUsersWithCompany;
                    }
                    break;
                case "MobileAppTimeZones":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MobileAppTimeZones + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MobileAppTimeZones;
                    }
                    break;
                case "AllEmployee":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_AllEmployee + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_AllEmployee;
                    }
                    break;
                case "VerifyMode":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_VerifyMode + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_VerifyMode;
                    }
                    break;
                case "RoleGroup":
                    // RoleGroup takes an optional filter; after the placeholders are inserted, it
                    // also receives a fixed ReportingManager row.
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_RoleGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_RoleGroup;
                    }

                    break;
                case "ReasonForLeaving":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ReasonForLeaving + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_ReasonForLeaving;
                    }
                    break;
                case "Permission":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Permission + " where " + FilterExpression; ;
                    }
                    else
                    {
                        SqlStatement = LI_Permission;
                    }
                    break;
                case "SalaryStructure":
                    SqlStatement = LI_SalaryStructure;
                    break;

                case "Department":
                    // The caller's filter and the session department clause are combined with "
                    // and ", or the session clause stands alone. For example, no caller filter and
                    // departments 4 and 9 give "where DepartmentId in (4,9,0) and RecordStatus=1
                    // order by DepartmentSName".
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        FilterExpression = FilterExpression + " and " + Strdept;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        FilterExpression = Strdept;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Department + " where " + FilterExpression + " and RecordStatus=1 order by DepartmentSName";
                    }
                    else
                    {
                        SqlStatement = LI_Department + " where RecordStatus=1 order by DepartmentSName";
                    }
                    break;
                case "HolidayGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_HolidayGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_HolidayGroup;
                    }
                    break;
                case "ExpenseSubCategory":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ExpenseSubCategory + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ExpenseSubCategory;
                    }
                    break;
                case "ApprovalWorkFlow":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ApprovalWorkFlow + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ApprovalWorkFlow;
                    }
                    break;
                case "ExpenseCategory":
                    SqlStatement = LI_ExpenseCategory;
                    break;
                case "Customer":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Customer + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Customer;
                    }
                    break;
                case "JobTitles":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_JobTitle + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_JobTitle;
                    }
                    break;
                case "Vacancy":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Vacancy + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Vacancy;
                    }
                    break;
                case "RestrcitedHoliday":
                    string resrcitedholiday = "";
                    // Unlike the desktop overload, any DatabaseType other than MS Access or SQL
                    // Server falls through to the Oracle query, so the base text is never left
                    // empty.
                    if (DatabaseGlobal.DatabaseType == "MS Access")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_MSAccess;
                    }
                    else if (DatabaseGlobal.DatabaseType == "SQL Server")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_SQLServer;
                    }
                    else
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_Oracle;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = resrcitedholiday + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = resrcitedholiday;
                    }
                    break;
                case "Category":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Category + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Category;
                    }
                    break;
                case "Employee":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Employee + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Employee;
                    }
                    break;
                case "Roles":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Roles + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Roles;
                    }
                    break;
                case "EmployeeDeviceCode":
                    if (FilterExpression != "")
                    {
                        // Only employees with RecordStatus=1 are returned, ordered by name; the
                        // caller's filter is joined in front of that condition with " and ".
                        SqlStatement = LI_EmployeeDeviceCode + " where " + FilterExpression + " and RecordStatus=1 order by EmployeeName";
                    }
                    else
                    {
                        SqlStatement = LI_EmployeeDeviceCode + " where RecordStatus=1 order by EmployeeName";
                    }
                    break;
                case "Shift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Shift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Shift;
                    }
                    break;
                case "FlexibleShift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_FlexibleShift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_FlexibleShift;
                    }
                    break;
                case "ModeOfPayment":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ModeOfPayment + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ModeOfPayment;
                    }
                    break;
                case "EmploymentStatus":
                    // EmploymentStatus accepts a filter in this overload, while the desktop
                    // overload always runs the bare query.
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_EmploymentStatus + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_EmploymentStatus;
                    }
                    break;
                case "ShiftWithWeeklyOff":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftWithWeeklyOff + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftWithWeeklyOff;
                    }
                    break;
                case "ShiftGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftGroup;
                    }
                    break;
                case "MultiShiftGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MultiShiftGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MultiShiftGroup;
                    }
                    break;
                case "Designation":
                    SqlStatement = LI_Designation;
                    break;
                case "EmployeeDesignation":
                    SqlStatement = LI_EmployeeDesignation;
                    break;
                case "EmployeeLocation":
                    // EmployeeLocation applies the session location clause the same way Location
                    // does. It adds no IsActive condition, so only the caller's filter, the
                    // session clause and the ordering by LocationCode shape the result.
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = FilterExpression + " and " + StrLocationIds;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = StrLocationIds;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_EmployeeLocation + " where " + FilterExpression + " order by LocationCode";
                    }
                    else
                    {
                        // The double space is harmless; without any restriction, the statement is
                        // the base query followed by the ordering alone.
                        SqlStatement = LI_EmployeeLocation + "  order by LocationCode";
                    }
                    break;
                case "Branch":
                    SqlStatement = LI_Branch;
                    break;
                case "MultiShift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MultiShift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MultiShift;
                    }
                    break;
                case "Location":
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = FilterExpression + " and " + StrLocationIds;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = StrLocationIds;
                    }
                    if (FilterExpression != "")
                    {
                        // Location: caller filter and session location clause are combined, then
                        // only IsActive=1 rows are kept, sorted by code.
                        SqlStatement = LI_Location + " where " + FilterExpression + " and IsActive=1 order by LocationCode";
                    }
                    else
                    {
                        SqlStatement = LI_Location + " where IsActive=1 order by LocationCode";
                    }
                    break;
                case "Grade":
                    SqlStatement = LI_Grade;
                    break;
                case "Team":
                    SqlStatement = LI_Team;
                    break;
                case "EmploymentType":
                    SqlStatement = LI_EmploymentType;
                    break;
                case "DeviceLocation":
                    // DeviceLocation reads its own base query here, whereas the desktop ComboBox
                    // overload reuses the Location query for this name.
                    SqlStatement = LI_DeviceLocation;
                    break;
                case "CanteenItem":
                    SqlStatement = LI_CanteenItem;
                    break;
                case "LeaveType":
                    SqlStatement = LI_LeaveType;
                    break;
                case "LeaveTypeWithRHAndCOFF":
                    SqlStatement = LI_LeaveTypeWithRHAndCOFF;
                    break;
                case "LeaveTypeWithCOFF":
                    SqlStatement = LI_LeaveTypeWithCOFF;
                    break;
                case "LeaveTypeWithRHAndCOFFWithName":
                    SqlStatement = LI_LeaveTypeWithRHAndCOFFWithName;
                    break;
                case "ExtendedLeaveType":
                    SqlStatement = LI_ExtendedLeaveType;
                    break;
                case "ESS_ExtendedLeaveType":
                    SqlStatement = LI_ESS_ExtendedLeaveType;
                    break;
                case "Employees":
                    SqlStatement = LI_Employees;
                    break;
                case "Device":
                    // This overload replaces the caller's filter with "DeviceId>4" and then adds
                    // each company list with ",0". For example, session list "3,7,0" gives
                    // "DeviceId>4 and CompanyId in (3,7,0,0)".
                    FilterExpression = "DeviceId>4";
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device + " where " + FilterExpression + " order by DeviceSName";
                    break;
                case "Device_withoutME":
                    // Device_withoutME also discards the caller's filter and starts from
                    // "DeviceId>5", adding the same company restriction.
                    FilterExpression = "DeviceId>5";
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device_withoutME + " where " + FilterExpression + " order by DeviceSName";
                    break;
                case "ShiftRoster":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftRoster + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftRoster;
                    }
                    break;
                case "Projects":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Projects + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Projects;
                    }
                    break;

                case "Zone":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Zone + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Zone;
                    }
                    break;
                case "Supervisors":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Supervisors + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Supervisors;
                    }
                    break;
                case "PRoll_Month":
                    // The payroll-month query returns a date-like Name; it is reformatted after
                    // the placeholders are added.
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_PayRollMonth + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_PayRollMonth;
                    }
                    break;
                case "LocationGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_LocationGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_LocationGroup;
                    }
                    break;
            }
            // DeviceType needs no query. Four fixed rows are built in memory, with the first
            // string stored as the value and the second shown to the user.
            if (ListTableName == "DeviceType")
            {
                DtItems.Columns.Add("ID", typeof(string));
                DtItems.Columns.Add("Name", typeof(string));
                DtItems.Rows.Add(new object[] {
                "Smart1",
                "V Series"});
                DtItems.Rows.Add(new object[] {
                "Smart2",
                "N Series"});
                DtItems.Rows.Add(new object[] {
                "Smart3",
                "K Series"});
                DtItems.Rows.Add(new object[] {
                "U Series",
                "U Series"});
            }
            else if (ListTableName == "BCCClassification")
            {
                // BCCClassification is also built in memory, with value and text equal. The list
                // already contains its own None and All rows, so passing isAll or isNonetoAdd adds
                // a second row with that text on top.
                DtItems.Columns.Add("ID", typeof(string));
                DtItems.Columns.Add("Name", typeof(string));
                DtItems.Rows.Add(new object[] {
                "None",
                "None"});
                DtItems.Rows.Add(new object[] {
                "All",
                "All"});
                DtItems.Rows.Add(new object[] {
                "Company",
                "Company"});
                DtItems.Rows.Add(new object[] {
                "Department",
                "Department"});
                DtItems.Rows.Add(new object[] {
                "Designation",
                "Designation"});
                DtItems.Rows.Add(new object[] {
                "Location",
                "Location"});
                DtItems.Rows.Add(new object[] {
                "Grade",
                "Grade"});
                DtItems.Rows.Add(new object[] {
                "Team",
                "Team"});
            }
            else
            {
                // Every other name is loaded from the database; SqlStatement stays empty when no
                // case matched.
                eTime_FillDataTable(SqlStatement, "", DtItems, "");
            }

            

            // Placeholders are inserted at index 0 in turn, so with all three flags set the top of
            // the list reads None, Absent, All.
            if (isAll)
            {
                DataRow dr = DtItems.NewRow();
                dr["ID"] = 0;
                dr["Name"] = "All";
                DtItems.Rows.InsertAt(dr, 0);
            }
            if (isAbsentAdd)
            {
                DataRow dr = DtItems.NewRow();
                dr["ID"] = 100;
                dr["Name"] = "Absent";
                DtItems.Rows.InsertAt(dr, 0);
            }
            if (isNonetoAdd)
            {
                DataRow dr = DtItems.NewRow();
                dr["ID"] = 0;
                dr["Name"] = "None";
                DtItems.Rows.InsertAt(dr, 0);
            }
            // ReportingManager (ID -1) goes at index 1, just below the topmost row. With isAll it
            // reads All, ReportingManager, then query rows. Without placeholders it follows the
            // first query row, and on an empty table InsertAt appends it because the index exceeds
            // the row count.
            if (ListTableName == "RoleGroup")
            {
                DataRow dr = DtItems.NewRow();
                dr["ID"] = -1;
                dr["Name"] = "ReportingManager";
                DtItems.Rows.InsertAt(dr, 1);
            }

            // Payroll-month names are date values shown as three-letter month and four-digit year,
            // formatted with the current culture. A placeholder row is skipped only when its flag
            // is set and its text matches. Any other Name that Convert.ToDateTime cannot turn into
            // a date throws before binding.
            if (ListTableName == "PRoll_Month")
            {
                foreach (DataRow item in DtItems.Rows)
                {
                    string itemName = item["Name"].ToString();
                    if ((isAll && itemName == "All") || (isNonetoAdd && itemName == "None") || (isAbsentAdd && itemName == "Absent"))
                        continue;
                    item["Name"] = Convert.ToDateTime(item["Name"]).ToString("MMM-yyyy");
                }
            }

            try
            {
                // Binding is positional again: column 0 supplies DataValueField and column 1
                // supplies DataTextField.
                objComboBox.DataValueField = DtItems.Columns[0].ColumnName;
                objComboBox.DataTextField = DtItems.Columns[1].ColumnName;
                objComboBox.DataSource = DtItems;
                // Any exception from assigning the fields, the source or DataBind is caught and
                // dropped, so the method returns normally even when binding fails.
                objComboBox.DataBind();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills a WinForms ListBox from the query chosen by ComboTableName. There is no caller
        /// filter parameter. Session narrowing covers companies and departments but not locations,
        /// and only an All row can be added.
        /// </summary>
        public void GetItems_ListBox(string ComboTableName, System.Windows.Forms.ListBox objListBox, Boolean isAll, String strLogedInUserSessionCompaniesIds = "")
        {
            DataTable DtItems = new DataTable();
            string SqlStatement = string.Empty;
            // Str plays the role FilterExpression has elsewhere but always starts empty here. The
            // ExpenseSubCategory, FlexibleShift and HolidayGroup cases therefore always take their
            // unfiltered branch.
            string Str = "";
            string Strdept = "";

            if (DatabaseGlobal.IsWebApplication)
            {
                if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser ObjSysUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    // Admins and non-admins with no company skip the company and department
                    // narrowing below.
                    if (!Convert.ToBoolean(ObjSysUser.IsAdmin) && ObjSysUser.CompanyIds.Count > 0)
                    {
                        foreach (object item in ObjSysUser.CompanyIds)
                        {
                            // For CompanyIds 3 and 7 this builds "3,7,", and the next line turns
                            // it into "3,7,0".
                            strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + item.ToString() + ",";
                        }
                        strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + "0";
                        foreach (string item in ObjSysUser.DepartmentIds.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                Strdept = Strdept + item.ToString() + ",";
                            }

                        }
                        if (!string.IsNullOrWhiteSpace(Strdept))
                        {
                            // Non-blank department IDs 4 and 9 become "DepartmentId in (4,9,0)".
                            Strdept = "DepartmentId in (" + Strdept + "0)";
                        }
                    }
                }
            }
            switch (ComboTableName)
            {
                case "Company":
                    // Both company lists are concatenated with no connector; with only the session
                    // list "3,7,0", Str becomes "CompanyId in (3,7,0)".
                    if (strLogedInUserCompanyIds != "")
                    {
                        Str = Str + "CompanyId in (" + strLogedInUserCompanyIds + ")";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        Str = Str + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }
                    if (Str != "")
                    {
                        SqlStatement = LI_Company + " where " + Str + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        // Str is empty here, so the statement lists every active company ordered
                        // by short name.
                        SqlStatement = LI_Company + " where " + Str + " RecordStatus=1  order by CompanySName";
                    }
                    break;
                case "Device":
                    // Device always starts from "DeviceId>4" and adds each non-empty company list
                    // with ",0" appended inside the IN list.
                    Str = "DeviceId>4";
                    if (strLogedInUserCompanyIds != "")
                    {
                        Str = Str + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        Str = Str + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device + " where " + Str + " order by DeviceSName";
                    break;
                case "Permission":
                    SqlStatement = LI_Permission;
                    break;
                case "Department":
                    // Str is still empty when this case runs, so only the session department
                    // clause can restrict the list; without one, every active department is
                    // returned.
                    if (!string.IsNullOrWhiteSpace(Str) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        Str = Str + " and " + Strdept;
                    }
                    if (string.IsNullOrWhiteSpace(Str) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        Str = Strdept;
                    }
                    if (Str != "")
                    {
                        SqlStatement = LI_Department + " where " + Str + " and RecordStatus=1 order by DepartmentSName";
                    }
                    else
                    {
                        SqlStatement = LI_Department + " where RecordStatus=1 order by DepartmentSName";
                    }
                    break;
                case "Category":
                    SqlStatement = LI_Category;
                    break;
                case "ShiftGroup":
                    SqlStatement = LI_ShiftGroup;
                    break;
                case "Designation":
                    SqlStatement = LI_Designation;
                    break;
                case "Grade":
                    SqlStatement = LI_Grade;
                    break;
                case "ExpenseSubCategory":
                    if (Str != "")
                    {
                        SqlStatement = LI_ExpenseSubCategory + " where " + Str;
                    }
                    else
                    {
                        SqlStatement = LI_ExpenseSubCategory;
                    }
                    break;
                case "ExpenseCategory":
                    SqlStatement = LI_ExpenseCategory;
                    break;
                case "FlexibleShift":
                    if (Str != "")
                    {
                        SqlStatement = LI_FlexibleShift + " where " + Str;
                    }
                    else
                    {
                        SqlStatement = LI_FlexibleShift;
                    }
                    break;
                case "HolidayGroup":
                    if (Str != "")
                    {
                        SqlStatement = LI_HolidayGroup + " where " + Str;
                    }
                    else
                    {
                        SqlStatement = LI_HolidayGroup;
                    }
                    break;
                case "Team":
                    SqlStatement = LI_Team;
                    break;
                case "EmploymentType":
                    SqlStatement = LI_EmploymentType;
                    break;
                case "DeviceLocation":
                    SqlStatement = LI_DeviceLocation;
                    break;
                case "CanteenItem":
                    SqlStatement = LI_CanteenItem;
                    break;
                case "Shift":
                    SqlStatement = LI_Shift;
                    break;
            }

            // Runs the chosen statement; a ComboTableName matched by no case leaves SqlStatement
            // empty at this call.
            eTime_FillDataTable(SqlStatement, "", DtItems,"");
            // The All row (ID 0) goes at index 0 and needs ID and Name columns in the result.
            if (isAll)
            {
                DataRow dr2 = DtItems.NewRow();
                dr2["ID"] = 0;
                dr2["Name"] = "All";
                DtItems.Rows.InsertAt(dr2, 0);
            }

            // Column 0 is the value and column 1 the display text, so each query must select its
            // ID before its name.
            objListBox.DataSource = DtItems;
            objListBox.ValueMember = DtItems.Columns[0].ColumnName;
            objListBox.DisplayMember = DtItems.Columns[1].ColumnName;
        }

        /// <summary>
        /// Fills an ASP.NET ListBox by adding ListItems one by one instead of data-binding. Only
        /// the department restriction comes from the session. The company list is exactly what the
        /// caller passes in strLogedInUserSessionCompaniesIds, together with the inherited
        /// strLogedInUserCompanyIds.
        /// </summary>
        public void GetItems_ListBox(string ComboTableName, System.Web.UI.WebControls.ListBox objListBox, Boolean isAll, String strLogedInUserSessionCompaniesIds = "")
        {
            DataTable DtItems = new DataTable();
            string SqlStatement = string.Empty;
            string Str = "";
            string Strdept = "";

            if (DatabaseGlobal.IsWebApplication)
            {
                if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser ObjSysUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    // Every non-admin gets the department clause, whether or not any company is
                    // assigned; admins get none.
                    if (!Convert.ToBoolean(ObjSysUser.IsAdmin))
                    {
                        foreach (string item in ObjSysUser.DepartmentIds.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                // Blank entries are skipped, so "4,,9" contributes "4,9," before
                                // the 0 closes the list.
                                Strdept = Strdept + item.ToString() + ",";
                            }

                        }
                        if (!string.IsNullOrWhiteSpace(Strdept))
                        {
                            Strdept = "DepartmentId in (" + Strdept + "0)";
                        }
                    }
                }
            }
            switch (ComboTableName)
            {
                case "Company":
                    // Company and Company_SystemUser concatenate both company lists with no
                    // connector and filter on RecordStatus=1, differing only in their base query.
                    if (strLogedInUserCompanyIds != "")
                    {
                        Str = Str + "CompanyId in (" + strLogedInUserCompanyIds + ")";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        Str = Str + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }
                    if (Str != "")
                    {
                        SqlStatement = LI_Company + " where " + Str + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        // With no company list at all, the statement lists every active company.
                        SqlStatement = LI_Company + " where " + Str + " RecordStatus=1  order by CompanySName";
                    }
                    break;
                case "Company_SystemUser":
                    if (strLogedInUserCompanyIds != "")
                    {
                        Str = Str + "CompanyId in (" + strLogedInUserCompanyIds + ")";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        Str = Str + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }
                    if (Str != "")
                    {
                        SqlStatement = LI_Company_SystemUser + " where " + Str + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        SqlStatement = LI_Company_SystemUser + " where " + Str + " RecordStatus=1  order by CompanySName";
                    }
                    break;
                case "Device":
                    // Device ignores any earlier Str and starts from "DeviceId>4", then adds each
                    // company list with ",0".
                    Str = "DeviceId>4";
                    if (strLogedInUserCompanyIds != "")
                    {
                        Str = Str + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        Str = Str + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device + " where " + Str + " order by DeviceSName";
                    break;
                case "Permission":
                    SqlStatement = LI_Permission;
                    break;
                case "Department":
                    // Str is empty at this point, so the session department clause alone decides
                    // the WHERE text.
                    if (!string.IsNullOrWhiteSpace(Str) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        Str = Str + " and " + Strdept;
                    }
                    if (string.IsNullOrWhiteSpace(Str) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        Str = Strdept;
                    }
                    if (Str != "")
                    {
                        SqlStatement = LI_Department + " where " + Str + " and RecordStatus=1 order by DepartmentSName";
                    }
                    else
                    {
                        SqlStatement = LI_Department + " where RecordStatus=1 order by DepartmentSName";
                    }
                    break;
                case "HolidayGroup":
                    SqlStatement = LI_HolidayGroup;
                    break;
                case "Category":
                    SqlStatement = LI_Category;
                    break;
                case "ShiftGroup":
                    SqlStatement = LI_ShiftGroup;
                    break;
                case "Designation":
                    SqlStatement = LI_Designation;
                    break;
                case "ExpenseSubCategory":
                    // Str is never set before this case, so the unfiltered branch is the one that
                    // runs.
                    if (Str != "")
                    {
                        SqlStatement = LI_ExpenseSubCategory + " where " + Str;
                    }
                    else
                    {
                        SqlStatement = LI_ExpenseSubCategory;
                    }
                    break;
                case "ExpenseCategory":
                    SqlStatement = LI_ExpenseCategory;
                    break;
                case "Grade":
                    SqlStatement = LI_Grade;
                    break;
                case "Team":
                    SqlStatement = LI_Team;
                    break;
                case "EmploymentType":
                    SqlStatement = LI_EmploymentType;
                    break;
                case "DeviceLocation":
                    SqlStatement = LI_DeviceLocation;
                    break;
                case "CanteenItem":
                    SqlStatement = LI_CanteenItem;
                    break;
                case "Shift":
                    SqlStatement = LI_Shift;
                    break;
                case "FlexibleShift":
                    SqlStatement = LI_FlexibleShift;
                    break;
                case "Branch":
                    SqlStatement = LI_Branch;
                    break;
                case "Zone":
                    SqlStatement = LI_Zone;
                    break;
            }

            // A ComboTableName matched by no case leaves SqlStatement empty at this call.
            eTime_FillDataTable(SqlStatement, "", DtItems,"");
            if (isAll)
            {
                // Existing items are not cleared, so each call appends to what the ListBox already
                // holds; All, with value "0", comes before this call's rows.
                objListBox.Items.Add(new ListItem("All", "0"));
            }
            foreach (DataRow r in DtItems.Rows)
            {
                // Text comes from the Name column and value from the Id column, so each query must
                // expose both names; column lookup ignores case.
                ListItem CurrentItem = new ListItem(r["Name"].ToString(), r["Id"].ToString());
                objListBox.Items.Add(CurrentItem);
            }
        }

        /// <summary>
        /// Builds an MVC select list. MonthDay is generated in code; every other entity is loaded
        /// through GetItems_ListBox_DataTable and mapped row by row to value/text pairs.
        /// EntityFilterExpression and FilterExpression are forwarded unchanged. IsDistinct is not
        /// read in this method.
        /// </summary>
        public List<SelectListItem> GetSelectList(string EntityName, Boolean IsDistinct, Boolean isAllAdded = false, Boolean isNoneAdded = false, string EntityFilterExpression = "", string FilterExpression = "")
        {
            List<SelectListItem> ObjSelectList = new List<SelectListItem>();

            if (EntityName == "MonthDay")
            {
                // Produces the values 1 through 28 inclusive, with text equal to value; the count
                // stops at 28 for every month.
                for (int i = 1; i <= 28; i++)
                {
                    ObjSelectList.Add(new SelectListItem()
                    {
                        Value = i.ToString(),
                        Text = i.ToString()
                    });
                }
            }
            else
            {
                DataTable DtSource = new DataTable();
                // isAllAdded is forwarded as isAll, so an All row (value 0) arrives as the table's
                // first row. The session company argument is passed empty, so the DataTable method
                // builds it entirely from the session.
                DtSource = GetItems_ListBox_DataTable(EntityName, isAllAdded, "", EntityFilterExpression, FilterExpression);
                if (isNoneAdded)
                {
                    // None is added to the list before any table row, so with both flags the list
                    // starts None (0), All (0), then the data rows.
                    ObjSelectList.Add(new SelectListItem()
                    {

                        Value = "0",
                        Text = "None"
                    });
                }
                foreach (DataRow row in DtSource.Rows)
                {
                    // Every row must carry ID and Name columns; the values are converted with
                    // ToString.
                    ObjSelectList.Add(new SelectListItem()
                    {
                        Value = row["ID"].ToString(),
                        Text = row["Name"].ToString()
                    });
                }
            }

            return ObjSelectList;
        }

        /// <summary>
        /// Returns the ID/name table for ComboTableName without binding it anywhere; GetSelectList
        /// reads it through this method. FilterExpression works as in the ComboBox methods.
        /// EntityFilterExpression is a separate WHERE fragment that only some cases read, and it
        /// takes priority where both are checked.
        /// </summary>
        public DataTable GetItems_ListBox_DataTable(string ComboTableName, Boolean isAll, String strLogedInUserSessionCompaniesIds = "", string EntityFilterExpression = "", string FilterExpression = "")
        {
            DataTable DtItems = new DataTable();
            string SqlStatement = string.Empty;
            string Str = "";
            string Strdept = "";
            string StrLocationIds = "";

            if (DatabaseGlobal.IsWebApplication)
            {
                if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {
                    SystemUser ObjSysUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    // Unlike the ComboBox methods, every non-admin web user is narrowed here, even
                    // with no companies. In that case the session list becomes just "0", so the
                    // Company case returns only company 0.
                    if (!Convert.ToBoolean(ObjSysUser.IsAdmin))
                    {
                        foreach (object item in ObjSysUser.CompanyIds)
                        {
                            // Session company IDs are appended onto the caller's argument;
                            // GetSelectList always passes it empty, giving for example "3,7," and
                            // then "3,7,0".
                            strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + item.ToString() + ",";
                        }
                        strLogedInUserSessionCompaniesIds = strLogedInUserSessionCompaniesIds + "0";

                        foreach (string item in ObjSysUser.DepartmentIds.Split(','))
                        {
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                Strdept = Strdept + item.ToString() + ",";
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(Strdept))
                        {
                            // Non-blank department IDs 4 and 9 become "DepartmentId in (4,9,0)".
                            Strdept = "DepartmentId in (" + Strdept + "0)";
                        }

                        if (!string.IsNullOrWhiteSpace(ObjSysUser.LocationIds))
                        {
                            // LocationIds is placed in the IN list as-is, without an appended 0.
                            StrLocationIds = "LocationId in (" + ObjSysUser.LocationIds + ")";
                        }
                    }
                }
            }
            switch (ComboTableName)
            {
                case "Company":
                    // Company here uses only the session list, not the inherited
                    // strLogedInUserCompanyIds. The list is appended directly after the caller's
                    // filter, so a non-empty FilterExpression must end in a connector.
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Company + " where " + FilterExpression + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        // FilterExpression is empty in this branch, so every active company is
                        // listed, ordered by short name.
                        SqlStatement = LI_Company + " where " + FilterExpression + " RecordStatus=1  order by CompanySName";
                    }
                    break;
                case "LocationGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_LocationGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_LocationGroup;
                    }
                    break;
                case "ShiftWithWeeklyOff":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftWithWeeklyOff + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftWithWeeklyOff;
                    }
                    break;
                case "Department":
                    // Caller filter and session department clause are joined with " and ", or the
                    // session clause is used alone; the result is then limited to RecordStatus=1.
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        FilterExpression = FilterExpression + " and " + Strdept;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(Strdept))
                    {
                        FilterExpression = Strdept;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Department + " where " + FilterExpression + " and RecordStatus=1 order by DepartmentSName";
                    }
                    else
                    {
                        SqlStatement = LI_Department + " where RecordStatus=1 order by DepartmentSName";
                    }
                    break;
                case "RestrcitedHoliday":
                    string resrcitedholiday = "";
                    // The restricted-holiday base query follows the database type, and any type
                    // other than MS Access or SQL Server uses the Oracle variant.
                    if (DatabaseGlobal.DatabaseType == "MS Access")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_MSAccess;
                    }
                    else if (DatabaseGlobal.DatabaseType == "SQL Server")
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_SQLServer;
                    }
                    else
                    {
                        resrcitedholiday = LI_RestrcitedHoliday_Oracle;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = resrcitedholiday + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = resrcitedholiday;
                    }
                    break;
                case "MultiShiftGroup":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MultiShiftGroup + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MultiShiftGroup;
                    }
                    break;
                case "EmploymentStatus":
                    SqlStatement = LI_EmploymentStatus;
                    break;
                case "MasterDocument":
                    // MasterDocument is filtered by EntityFilterExpression only; FilterExpression
                    // is ignored for this entity.
                    if (EntityFilterExpression != "")
                    {
                        SqlStatement = LI_MasterDocument + " where " + EntityFilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MasterDocument;
                    }
                    break;
                case "ExitQuestion":
                    SqlStatement = LI_ExitQuestion;
                    break;
                case "ExitPolicy":
                    SqlStatement = LI_ExitPolicy;
                    break;
                case "CompetencyRepository":
                    SqlStatement = LI_CompetencyRepository;
                    break;
                case "RatingScale":
                    SqlStatement = LI_RatingScale;
                    break;
                case "HRMS_Section":
                    SqlStatement = LI_HRMS_Section;
                    break;
                case "ReviewStructure":
                    SqlStatement = LI_ReviewStructure;
                    break;
                case "ReviewForm":
                    SqlStatement = LI_ReviewForm;
                    break;
                case "LeaveType":
                    SqlStatement = LI_LeaveType;
                    break;
                case "DeviceGroup":
                    SqlStatement = LI_DeviceGroup;
                    break;
                case "CanteenMenu":
                    SqlStatement = LI_CanteenMenu;
                    break;
                case "PRoll_Month":
                    // The payroll-month rows are reformatted to month-year text after the optional
                    // All row is added.
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_PayRollMonth + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_PayRollMonth;
                    }
                    break;
                case "Device_withoutME":
                    // The caller's filter is replaced with "DeviceId>5", and then each non-empty
                    // company list is added with ",0".
                    FilterExpression = "DeviceId>5";
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device_withoutME + " where " + FilterExpression + " order by DeviceSName";
                    break;
                case "MultiShift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_MultiShift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_MultiShift;
                    }
                    break;
                case "Company_SystemUser":
                    // Both company lists are appended with no connector, as in the Company case of
                    // the other methods; the result keeps RecordStatus=1 rows sorted by short
                    // name.
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserCompanyIds + ")";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + "CompanyId in (" + strLogedInUserSessionCompaniesIds + ")";
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Company_SystemUser + " where " + FilterExpression + " and RecordStatus=1  order by CompanySName";
                    }
                    else
                    {
                        SqlStatement = LI_Company_SystemUser + " where " + FilterExpression + " RecordStatus=1  order by CompanySName";
                    }
                    break;
                case "Employee":
                    // EntityFilterExpression wins when both are given; FilterExpression is used
                    // only when the entity filter is empty.
                    if (EntityFilterExpression != "")
                    {
                        SqlStatement = LI_Employee + " where " + EntityFilterExpression;
                    }
                    else if (FilterExpression != "")
                    {
                        SqlStatement = LI_Employee + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Employee;
                    }
                    break;
                case "EmployeeCompOff":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_EmployeeCompOff + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_EmployeeCompOff;
                    }
                    break;
                case "EmployeeSalarySheet":
                    // EmployeeSalarySheet reads the same base query as Employee but honours only
                    // EntityFilterExpression.
                    if (EntityFilterExpression != "")
                    {
                        SqlStatement = LI_Employee + " where " + EntityFilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Employee;
                    }
                    break;
                case "PayrollMonth":
                    // A filtered payroll-month list is sorted newest first by appending the
                    // ordering here. Unfiltered, a separate base query that already carries its
                    // own sort is used.
                    if (EntityFilterExpression != "")
                    {
                        SqlStatement = LI_PayrollMonth + " where " + EntityFilterExpression + "  order by PayrollMonth desc";
                    }
                    else
                    {
                        SqlStatement = LI_PayrollMonthWithSort;
                    }
                    break;
                case "EmployeeDeviceCode":
                    if (FilterExpression != "")
                    {
                        // Only RecordStatus=1 employees are returned, sorted by name, with the
                        // caller's filter joined in front by " and ".
                        SqlStatement = LI_EmployeeDeviceCode + " where " + FilterExpression + " and RecordStatus=1 order by EmployeeName";
                    }
                    else
                    {
                        SqlStatement = LI_EmployeeDeviceCode + " where RecordStatus=1 order by EmployeeName";
                    }
                    break;
                case "LeaveTypeWithRHAndCOFF":
                    SqlStatement = LI_LeaveTypeWithRHAndCOFF;
                    break;
                case "EmployeeNameWithCode":
                    // Oracle has its own employee name-with-code query; every other database type
                    // shares the default one.
                    if (DatabaseGlobal.DatabaseType.Equals("Oracle"))
                    {
                        SqlStatement = LI_EmployeeNameWithCodeOracle;
                    }
                    else
                    {
                        SqlStatement = LI_EmployeeNameWithCode;
                    }
                    break;
                case "SalaryHead":
                    if (EntityFilterExpression != "")
                    {
                        SqlStatement = LI_SalaryHead + " where " + EntityFilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_SalaryHead;
                    }
                    break;
                case "Device":
                    // Device replaces any caller filter with "DeviceId>4" and adds each company
                    // list with ",0".
                    FilterExpression = "DeviceId>4";
                    if (strLogedInUserCompanyIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserCompanyIds + ",0)";
                    }
                    if (strLogedInUserSessionCompaniesIds != "")
                    {
                        FilterExpression = FilterExpression + " and CompanyId in (" + strLogedInUserSessionCompaniesIds + ",0)";
                    }
                    SqlStatement = LI_Device + " where " + FilterExpression + " order by DeviceSName";
                    break;
                case "Permission":
                    SqlStatement = LI_Permission;
                    break;
                case "HolidayGroup":
                    SqlStatement = LI_HolidayGroup;
                    break;
                case "Category":
                    SqlStatement = LI_Category;
                    break;
                case "Location":
                    // The caller's filter and the session location clause are combined as in the
                    // Department case, and only IsActive=1 rows are kept, sorted by LocationCode.
                    if (!string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = FilterExpression + " and " + StrLocationIds;
                    }
                    if (string.IsNullOrWhiteSpace(FilterExpression) && !string.IsNullOrWhiteSpace(StrLocationIds))
                    {
                        FilterExpression = StrLocationIds;
                    }
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Location + " where " + FilterExpression + " and IsActive=1 order by LocationCode";
                    }
                    else
                    {
                        SqlStatement = LI_Location + " where IsActive=1 order by LocationCode";
                    }
                    break;
                case "Roles":
                    SqlStatement = LI_Roles;
                    break;
                case "ShiftGroup":
                    SqlStatement = LI_ShiftGroup;
                    break;
                case "ExpenseSubCategory":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ExpenseSubCategory + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ExpenseSubCategory;
                    }
                    break;
                case "ExpenseCategory":
                    SqlStatement = LI_ExpenseCategory;
                    break;
                case "BlockPeroid":
                    SqlStatement = LI_BlockPeroid;
                    break;
                case "Designation":
                    SqlStatement = LI_Designation;
                    break;
                case "ShiftRoster":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ShiftRoster + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ShiftRoster;
                    }
                    break;
                case "Grade":
                    SqlStatement = LI_Grade;
                    break;
                case "Team":
                    SqlStatement = LI_Team;
                    break;
                case "EmploymentType":
                    SqlStatement = LI_EmploymentType;
                    break;
                case "DeviceLocation":
                    SqlStatement = LI_DeviceLocation;
                    break;
                case "CanteenItem":
                    SqlStatement = LI_CanteenItem;
                    break;
                case "Shift":
                    SqlStatement = LI_Shift;
                    break;
                case "ShiftWithWeeklyOffHoliday":
                    SqlStatement = LI_ShiftWithWeeklyOffHoliday;
                    break;
                case "FlexibleShift":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_FlexibleShift + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_FlexibleShift;
                    }
                    break;
                case "Zone":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_Zone + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_Zone;
                    }
                    break;
                case "ResignationReason":
                    if (FilterExpression != "")
                    {
                        SqlStatement = LI_ResignationReason + " where " + FilterExpression;
                    }
                    else
                    {
                        SqlStatement = LI_ResignationReason;
                    }
                    break;
                case "AvailableCompOffDate":
                    // The query text is built here rather than taken from a base query. Both
                    // columns hold the same formatted date text, so the value and the label match.
                    if (FilterExpression != "")
                    {
                        if (DatabaseType == "Oracle")
                        {
                            // Oracle formats the date with TO_CHAR as day, abbreviated month name
                            // and four-digit year.
                            SqlStatement = "select To_Char(WOP_HPDate,'DD-MON-YYYY')as Name,To_Char(WOP_HPDate,'DD-MON-YYYY') as Id from EmployeeCompOffRequest where " + FilterExpression;
                        }
                        else
                            SqlStatement = "select CONVERT(VARCHAR(11),WOP_HPDate,106)  as Name,CONVERT(VARCHAR(11),WOP_HPDate,106) as Id from EmployeeCompOffRequest where " + FilterExpression;
                    }
                    else
                    {
                        // Without a filter, an Oracle-specific or default base query is used,
                        // matching the formatting of the filtered branches.
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = LI_ESS_AvailableCompOffDateOrc;
                        }
                        else
                        {
                            SqlStatement = LI_ESS_AvailableCompOffDate;
                        }
                    }
                    break;
                case "DocumentMaster":
                    // The query text is the same whichever database type is set; only the presence
                    // of the filter changes the statement.
                    if (FilterExpression != "")
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = "SELECT DocumentMasterId as Id , DocumentName as Name FROM DocumentMaster where " + FilterExpression;
                        }
                        else
                        {
                            SqlStatement = "SELECT DocumentMasterId as Id , DocumentName as Name FROM DocumentMaster where " + FilterExpression;
                        }
                    }
                    else
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = LI_DocumentMaster;
                        }
                        else
                        {
                            SqlStatement = LI_DocumentMaster;
                        }
                    }
                    break;
                case "HRMS_Client":
                    // As with DocumentMaster, both database branches build identical text, with
                    // the code column shown as the name.
                    if (FilterExpression != "")
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = "SELECT ClientId as Id , ClientCode as Name FROM HRMS_Client where " + FilterExpression;
                        }
                        else
                        {
                            SqlStatement = "SELECT ClientId as Id , ClientCode as Name FROM HRMS_Client where " + FilterExpression;
                        }
                    }
                    else
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = LI_HRMS_Client;
                        }
                        else
                        {
                            SqlStatement = LI_HRMS_Client;
                        }
                    }
                    break;
                case "HRMS_Project":
                    if (FilterExpression != "")
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = "SELECT ProjectId as Id , ProjectCode as Name FROM HRMS_Project where " + FilterExpression;
                        }
                        else
                        {
                            SqlStatement = "SELECT ProjectId as Id , ProjectCode as Name FROM HRMS_Project where " + FilterExpression;
                        }
                    }
                    else
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = LI_HRMS_Project;
                        }
                        else
                        {
                            SqlStatement = LI_HRMS_Project;
                        }
                    }
                    break;
                case "DeviceTimeGroups":
                    // Device time groups follow the same shape: identical text for each database
                    // type, with an optional WHERE clause.
                    if (FilterExpression != "")
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = "SELECT DeviceTimeGroupId as Id , TimeGroupName as Name FROM DeviceTimeGroups where " + FilterExpression;
                        }
                        else
                        {
                            SqlStatement = "SELECT DeviceTimeGroupId as Id , TimeGroupName as Name FROM DeviceTimeGroups where " + FilterExpression;
                        }
                    }
                    else
                    {
                        if (DatabaseType == "Oracle")
                        {
                            SqlStatement = LI_DeviceTimeGroups;
                        }
                        else
                        {
                            SqlStatement = LI_DeviceTimeGroups;
                        }
                    }
                    break;
            }

            // A ComboTableName matched by no case leaves SqlStatement empty at this call.
            eTime_FillDataTable(SqlStatement, "", DtItems, "");
            if (isAll)
            {
                // The All row (ID 0) is inserted at the top; the column lookups ignore case, so an
                // alias spelled Name also matches.
                DataRow dr = DtItems.NewRow();
                dr["ID"] = 0;
                dr["NAME"] = "All";
                DtItems.Rows.InsertAt(dr, 0);
            }
            // Payroll-month rows are rewritten as three-letter month and four-digit year using the
            // current culture. Only the All row is skipped, and any other Name that cannot be
            // converted to a date throws.
            if (ComboTableName == "PRoll_Month")
            {
                foreach (DataRow item in DtItems.Rows)
                {
                    if (isAll && item["Name"].ToString() == "All")
                        continue;
                    item["Name"] = Convert.ToDateTime(item["Name"]).ToString("MMM-yyyy");
                }
            }




            // The table is returned unbound; callers read it by the ID and Name columns.
            return DtItems;
        }

        /// <summary>
        /// GetItems_ListBox_Employees
        /// </summary>
        /// <returns></returns>
        public DataTable GetItems_ListBox_Employees()
        {
            DataTable DtItems = new DataTable();
            string SqlStatement = string.Empty;

            // The full employee base query runs with no WHERE clause, no session narrowing and no
            // placeholder rows.
            SqlStatement = LI_Employee;

            eTime_FillDataTable(SqlStatement, "", DtItems, "");
           
            return DtItems;
        }



        /// <summary>
        /// GetEmployeeAccessFilterExpression 
        /// </summary>
        /// <returns>Filter Expression</returns>
        public string GetEmployeeAccessFilterExpression(Boolean IsShowWorkingEmployee = true)
        {
            // The session user is read without a null check, so this must run in a web request
            // with a SystemUser stored under "objSystemUser".
            SystemUser ObjUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
            // Only records with RecordStatus=1 are included; by default the filter also keeps only
            // working employees, giving "RecordStatus=1 and Status='Working'".
            string FilterExpression = "RecordStatus=1";
            if (IsShowWorkingEmployee)
                FilterExpression += " and Status='Working'";

            // Non-admins are also limited to their companies using the user object's own
            // strLogedInUserCompanyIds. For example, a value of "2,5" yields "RecordStatus=1 and
            // Status='Working' and CompanyId in(2,5)". Admins get no company clause.
            if (!Convert.ToBoolean(ObjUser.IsAdmin))
                FilterExpression += " and CompanyId in(" + ObjUser.strLogedInUserCompanyIds + ")";
            return FilterExpression;
        }





    }
}

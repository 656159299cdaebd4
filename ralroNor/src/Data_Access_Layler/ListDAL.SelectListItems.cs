/*
 * Turns database lists into MVC SelectListItem lists for drop-downs. GetItems_SelectListItem
 * builds its own query for a few list names. Every other name goes to GetItems_ComboBox, and the
 * filled web forms DropDownList is then copied item by item. GetItems_SelectListItemStaticItem and
 * GetSelectList compute some lists in code, such as years, financial years and salary-advance
 * months, and query a table otherwise. Each method puts its optional None, Absent or All entries
 * ahead of the data rows, and the order of those entries differs from method to method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class ListDAL : DatabaseGlobal
    {
        /// <summary>
        /// The items of a list (the lists GetItems_ComboBox fills) for an MVC drop-down, with the
        /// same All / None / Absent entries.
        /// </summary>
        public List<SelectListItem> GetItems_SelectListItem(string ListTableName, string FilterExpression, Boolean isAll = false, String strLogedInUserSessionCompaniesIds = "", Boolean isNonetoAdd = false, Boolean isAbsentAdd = false)
        {
            List<SelectListItem> ObjSelectList = new List<SelectListItem>();
            string SqlStatement = string.Empty;
            // FilterExpression goes into the SQL as written, so it must be a complete condition
            // without the where keyword.
            string strWhere = string.IsNullOrWhiteSpace(FilterExpression) ? "" : " where " + FilterExpression;
            switch (ListTableName)
            {
                case "Employee_Working":
                    // The default active-and-working condition applies only when no filter is
                    // given. A filter replaces it entirely, so the filter must repeat those
                    // conditions when they are still wanted.
                    SqlStatement = "SELECT EmployeeId as Id, EmployeeName+' - '+EmployeeCode as Name FROM Employees" + (strWhere == "" ? " where RecordStatus=1 and Status='Working'" : strWhere) + " order by EmployeeName";
                    break;
                case "ShiftAll":
                    SqlStatement = "SELECT ShiftId as Id, ShiftCode as Name FROM Shifts" + strWhere + " order by ShiftCode";
                    break;
                case "Perform_ReviewForm":
                    // The filter is appended straight after the shared query text, and no order by
                    // is added here for these three lists.
                    SqlStatement = LI_ReviewForm + strWhere;
                    break;
                case "HRMS_Section":
                    SqlStatement = LI_HRMS_Section + strWhere;
                    break;
                case "CompetencyRepository":
                    SqlStatement = LI_CompetencyRepository + strWhere;
                    break;
                case "LI_objectivekeyresult":
                    // The key results given to employees, named with their objective.
                    SqlStatement = "SELECT Onboarding_EmployeeOKR.EmployeeOKRId as Id, Onboarding_Objective.ObjectiveName+' - '+Onboarding_KeyResult.KeyResultName as Name FROM Onboarding_EmployeeOKR " +
                        "INNER JOIN Onboarding_Objective ON Onboarding_EmployeeOKR.ObjectiveId = Onboarding_Objective.ObjectiveId INNER JOIN Onboarding_KeyResult ON Onboarding_EmployeeOKR.KeyResultId = Onboarding_KeyResult.KeyResultId" + strWhere + " order by Onboarding_Objective.ObjectiveName, Onboarding_KeyResult.KeyResultName";
                    break;
                case "LI_keyresult":
                    // DISTINCT shows each key result once, even when it is given to several
                    // employees.
                    SqlStatement = "SELECT DISTINCT Onboarding_KeyResult.KeyResultId as Id, Onboarding_KeyResult.KeyResultName as Name FROM Onboarding_EmployeeOKR " +
                        "INNER JOIN Onboarding_KeyResult ON Onboarding_EmployeeOKR.KeyResultId = Onboarding_KeyResult.KeyResultId" + strWhere + " order by Onboarding_KeyResult.KeyResultName";
                    break;
            }
            // An empty statement means the name matched none of the cases above.
            if (SqlStatement == "")
            {
                // Every other list is the one the web forms drop-down shows.
                DropDownList objDropDownList = new DropDownList();
                // The same filter and extra-entry flags are passed on, so GetItems_ComboBox
                // decides the order and values of those entries for these lists.
                GetItems_ComboBox(ListTableName, objDropDownList, FilterExpression, isAll, strLogedInUserSessionCompaniesIds, isNonetoAdd, isAbsentAdd);
                foreach (ListItem objItem in objDropDownList.Items)
                {
                    ObjSelectList.Add(new SelectListItem() { Value = objItem.Value, Text = objItem.Text });
                }
                return ObjSelectList;
            }

            DataTable DtItems = new DataTable();
            // The filter argument is empty because the where clause is already part of
            // SqlStatement.
            eTime_FillDataTable(SqlStatement, "", DtItems, "");
            // Extra entries come before the rows in the order None (0), Absent (100), All (0).
            // None and All share the value 0, so a posted 0 does not tell them apart.
            if (isNonetoAdd)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "0", Text = "None" });
            }
            if (isAbsentAdd)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "100", Text = "Absent" });
            }
            if (isAll)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "0", Text = "All" });
            }
            foreach (DataRow row in DtItems.Rows)
            {
                ObjSelectList.Add(new SelectListItem() { Value = row["Id"].ToString(), Text = row["Name"].ToString() });
            }
            // The table is disposed once its rows have been copied into the list.
            DtItems.Dispose();
            return ObjSelectList;
        }

        /// <summary>
        /// Lists that are not kept in a table of their own: "Year" (the years around the current
        /// one, the current one selected) and "Employees" (employees matching FilterExpression, for
        /// the search boxes).
        /// </summary>
        public List<SelectListItem> GetItems_SelectListItemStaticItem(string ListName, string FilterExpression, Boolean isAll, Boolean isNonetoAdd = false)
        {
            List<SelectListItem> ObjSelectList = new List<SelectListItem>();
            // Here None is added before All, the reverse of the order in GetSelectList.
            if (isNonetoAdd)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "0", Text = "None" });
            }
            if (isAll)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "0", Text = "All" });
            }
            switch (ListName)
            {
                case "Year":
                    // With current year Y, the list runs from Y+1 down to Y-5, seven entries, with
                    // Y selected.
                    for (int intYear = DateTime.Now.Year + 1; intYear >= DateTime.Now.Year - 5; intYear--)
                    {
                        ObjSelectList.Add(new SelectListItem() { Value = intYear.ToString(), Text = intYear.ToString(), Selected = intYear == DateTime.Now.Year });
                    }
                    break;
                case "Employees":
                    DataTable DtItems = new DataTable();
                    // Unlike Employee_Working, this list always keeps RecordStatus=1 and joins the
                    // filter to it with and.
                    eTime_FillDataTable("SELECT EmployeeId as Id, EmployeeName+' - '+EmployeeCode as Name FROM Employees where RecordStatus=1" + (string.IsNullOrWhiteSpace(FilterExpression) ? "" : " and " + FilterExpression) + " order by EmployeeName", "", DtItems, "");
                    foreach (DataRow row in DtItems.Rows)
                    {
                        ObjSelectList.Add(new SelectListItem() { Value = row["Id"].ToString(), Text = row["Name"].ToString() });
                    }
                    DtItems.Dispose();
                    break;
            }
            return ObjSelectList;
        }

        /// <summary>
        /// A drop-down list from any table: ValueField and TextField (a column or an expression) of
        /// the rows of TableName matching FilterExpression, optionally distinct, with an "All" or
        /// "None" entry (value 0) in front, ordered by OrderBy when given. The lists that are not a
        /// table are built here: FinancialYear (value = first year of the financial year),
        /// FBPType and AdvanceSalaryMonthList (the months a salary advance can be recovered from).
        /// </summary>
        public List<SelectListItem> GetSelectList(string TableName, string ValueField, string TextField, string FilterExpression, Boolean IsDistinct = false, Boolean isAllAdded = false, Boolean isNoneAdded = false, string OrderBy = "")
        {
            List<SelectListItem> ObjSelectList = new List<SelectListItem>();
            // All is added before None, so when both flags are set the list starts with two
            // entries of value 0.
            if (isAllAdded)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "0", Text = "All" });
            }
            if (isNoneAdded)
            {
                ObjSelectList.Add(new SelectListItem() { Value = "0", Text = "None" });
            }
            switch (TableName)
            {
                case "FinancialYear":
                    // The financial year starts in April. In February of year Y it is Y-1, so the
                    // list runs from Y down to Y-6 and the selected entry reads (Y-1)-Y.
                    int intFinancialYear = DateTime.Now.Month <= 3 ? DateTime.Now.Year - 1 : DateTime.Now.Year;
                    for (int intYear = intFinancialYear + 1; intYear >= intFinancialYear - 5; intYear--)
                    {
                        ObjSelectList.Add(new SelectListItem() { Value = intYear.ToString(), Text = intYear.ToString() + "-" + (intYear + 1).ToString(), Selected = intYear == intFinancialYear });
                    }
                    return ObjSelectList;
                case "FBPType":
                    ObjSelectList.Add(new SelectListItem() { Value = "Monthly", Text = "Monthly" });
                    ObjSelectList.Add(new SelectListItem() { Value = "Yearly", Text = "Yearly" });
                    return ObjSelectList;
                case "AdvanceSalaryMonthList":
                    // The list starts at the first of the current month and covers that month and
                    // the next eleven; values are yyyy-MM-dd and the text is MMM-yyyy.
                    DateTime dtMonth = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    for (int intIndex = 0; intIndex < 12; intIndex++)
                    {
                        ObjSelectList.Add(new SelectListItem() { Value = dtMonth.AddMonths(intIndex).ToString("yyyy-MM-dd"), Text = dtMonth.AddMonths(intIndex).ToString("MMM-yyyy") });
                    }
                    return ObjSelectList;
            }

            // A table name or value field that is not a plain identifier ends the method with only
            // the All or None entries; the value field may also contain dots. TextField may be any
            // expression and is used as given.
            if (!System.Text.RegularExpressions.Regex.IsMatch(TableName ?? "", "^[A-Za-z_][A-Za-z0-9_]*$") || !System.Text.RegularExpressions.Regex.IsMatch(ValueField ?? "", "^[A-Za-z_][A-Za-z0-9_.]*$"))
            {
                return ObjSelectList;
            }
            // The Id and Name aliases give every table the same two columns for the loop below.
            string SqlStatement = "SELECT " + (IsDistinct ? "DISTINCT " : "") + ValueField + " as Id, " + TextField + " as Name FROM " + TableName;
            if (!string.IsNullOrWhiteSpace(FilterExpression))
            {
                SqlStatement += " where " + FilterExpression;
            }
            if (!string.IsNullOrWhiteSpace(OrderBy))
            {
                SqlStatement += " order by " + OrderBy;
            }
            DataTable DtItems = new DataTable();
            // The filter argument is empty because the where and order by clauses are already part
            // of SqlStatement.
            eTime_FillDataTable(SqlStatement, "", DtItems, "");
            foreach (DataRow row in DtItems.Rows)
            {
                string strValue = row["Id"].ToString();
                string strText = row["Name"].ToString();
                // PRoll_Month rows whose Name is null keep the plain ToString text of both
                // columns.
                if (TableName == "PRoll_Month" && row["Name"] != DBNull.Value)
                {
                    // Payroll months are dates: shown as Mmm-yyyy, posted as yyyy-MM-dd.
                    strValue = Convert.ToDateTime(row["Id"]).ToString("yyyy-MM-dd");
                    strText = Convert.ToDateTime(row["Name"]).ToString("MMM-yyyy");
                }
                ObjSelectList.Add(new SelectListItem() { Value = strValue, Text = strText });
            }
            DtItems.Dispose();
            return ObjSelectList;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;

namespace TorroTec.DataAccessLayer
{
    public partial class ListManagement : DatabaseGlobal
    {
        /// <summary>
        /// Items for a drop-down list. "FinancialYear" lists the financial years that have
        /// payroll months (and always the current one), newest first, with the starting year as
        /// value and "2024-2025" as text. Any other EntityName is a table whose ValueField and
        /// TextField columns give value and text, filtered by FilterExpression when one is given.
        /// isAllAdded puts "All" (0) first, isNoneAdded "None" (0); the item equal to
        /// SelectedValue is marked selected.
        /// </summary>
        public List<SelectListItem> GetSelectList(string EntityName, string ValueField, string TextField, string FilterExpression, bool IsDistinct = false, bool isAllAdded = false, bool isNoneAdded = false, string SelectedValue = "")
        {
            List<SelectListItem> objSelectList = new List<SelectListItem>();
            if (isAllAdded)
                objSelectList.Add(new SelectListItem { Value = "0", Text = "All" });
            if (isNoneAdded)
                objSelectList.Add(new SelectListItem { Value = "0", Text = "None" });

            try
            {
                OpenConnection();
                if (EntityName == "FinancialYear")
                {
                    SortedSet<int> Years = new SortedSet<int> { CommonFunction.GetFinancialYearByPayrollMonth(DateTime.Now) };
                    foreach (DataRow dr in SmartOfficePayroll_FillDataTableWithParameters("select distinct PayrollMonth from PRoll_Month", "").Rows)
                    {
                        if (dr["PayrollMonth"] == DBNull.Value)
                            continue;
                        Years.Add(CommonFunction.GetFinancialYearByPayrollMonth(Convert.ToDateTime(dr["PayrollMonth"])));
                    }
                    foreach (int Year in Years.Reverse())
                        objSelectList.Add(new SelectListItem { Value = Year.ToString(), Text = Year.ToString() + "-" + (Year + 1).ToString() });
                }
                else
                {
                    foreach (string Name in new[] { EntityName, ValueField, TextField })
                    {
                        if (string.IsNullOrWhiteSpace(Name) || !Name.All(c => char.IsLetterOrDigit(c) || c == '_'))
                            throw new ArgumentException("Invalid list entity or field name.");
                    }
                    string Query = "select " + (IsDistinct ? "distinct " : "") + ValueField + " as Id, " + TextField + " as Name from " + EntityName;
                    if (!string.IsNullOrWhiteSpace(FilterExpression))
                        Query = Query + " where " + FilterExpression;
                    Query = Query + " order by " + TextField;
                    DataTable dt = new DataTable();
                    SmartOfficePayroll_FillDataTable(Query, "", dt, "");
                    foreach (DataRow dr in dt.Rows)
                        objSelectList.Add(new SelectListItem { Value = Convert.ToString(dr["Id"]), Text = Convert.ToString(dr["Name"]) });
                }
            }
            finally
            {
                CloseConnection();
            }

            if (!string.IsNullOrEmpty(SelectedValue))
            {
                foreach (SelectListItem objItem in objSelectList)
                    objItem.Selected = objItem.Value == SelectedValue;
            }
            return objSelectList;
        }
    }
}

/*
 * Lists the holidays that apply to the logged-in employee for a grid. Index loads a year list from
 * ListDAL for the partial view. IndexAsyc reads the employee from session and keeps holidays whose
 * company is 0 or the employee's company and whose group is 0 or the employee's holiday group. It
 * can narrow the list to one calendar year, returns the rows sorted by date, and wraps them in a
 * DataSourceResult.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace SmartOfficePayroll.Controllers
{
    public class HolidayListController : Controller
    {
        // GET: HolidayList
        public ActionResult Index()
        {
            ListDAL objListDAL = new ListDAL();
            ViewBag.YearList = objListDAL.GetItems_SelectListItemStaticItem("Year", "", false, false);
            return PartialView();
        }
        public ActionResult IndexAsyc(string Year)
        {
            DataGridDAL objDataGridDAL = new DataGridDAL();
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            string strWhere = "(Holidays.CompanyId in(0," + objESSEmployee.CompanyId.ToString() + ")) and (HolidayGroupId in(0," + objESSEmployee.HolidayGroup + "))";
            int yearValue;
            // A Year that does not parse as an integer, including null or empty, leaves out the
            // year condition, so holidays from all years are returned.
            if (int.TryParse(Year, out yearValue))
            {
                // Covers the full year, from midnight on 1 January to 23:59:59 on 31 December.
                strWhere = strWhere + " and HolidayDate between #" + yearValue.ToString() + "-01-01 00:00:00# and #" + yearValue.ToString() + "-12-31 23:59:59#";
            }

            // when no other filter condition has to added we should manulaliy remove ' and ' from end of  bCondition
            if (strWhere.EndsWith(" and ") == true)
            {
                strWhere = strWhere.Remove(strWhere.LastIndexOf("and"));
            }

            string s1UpperLimit = "0";

            DataTable dt = objDataGridDAL.getDataGridRecordsWithMaxRecords("Holiday", strWhere + " Order by HolidayDate asc", Convert.ToInt16(s1UpperLimit), "", "", "");
            List<Holiday> data = CommonFunction.ConvertDataTable<Holiday>(dt);


            // The result is built by hand without a DataSourceRequest, so no grid paging or
            // sorting is applied. Total is the full row count.
            var result = new DataSourceResult()
            {
                Data = data,
                Total = data.Count
            };
            dt.Dispose();
            return Json(result, JsonRequestBehavior.AllowGet);
        }

    }
}

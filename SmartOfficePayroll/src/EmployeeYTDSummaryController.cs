/*
 * Shows the session employee's year-to-date salary summary for one financial year, split into
 * earning and deduction components. The first load uses the current financial year, and the two
 * JSON actions reload the data for a chosen year. Both JSON actions fetch the same summary and
 * filter it on IsEarningComponent.
 */
using ralroNor.ClassObj;
using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;


namespace SmartOfficePayroll.Controllers
{
    public class EmployeeYTDSummaryController : Controller
    {
        public ActionResult Index()
        {
            ListManagement objListMng = new ListManagement();
            ViewBag.FinancialYearList = objListMng.GetSelectList("FinancialYear", "", "", "");

            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];

            EmployeeTheoriticalAndActualFixedSalaryHeadManagement objMgnt = new EmployeeTheoriticalAndActualFixedSalaryHeadManagement();
            // The financial year is named by its starting year and begins in month 4. In months 4
            // to 12 the current year is passed, and in months 1 to 3 the previous year is passed,
            // e.g. month 2 gives the current year minus one.
            List<EmployeeYTDSummary> lstEmployeeYTDSummary = objMgnt.GetEmployeeYTDSummary(objESSEmployee.EmployeeId, System.DateTime.Now.Month >= 04 ? System.DateTime.Now.Year : System.DateTime.Now.Year - 1);
            return PartialView(lstEmployeeYTDSummary);
        }

        /// <summary>
        /// Keeps only earning components. The result sets Data but no Total.
        /// </summary>
        public ActionResult IndexAsycEarning(int FinancialYear)
        {
            ListManagement objListMng = new ListManagement();
            ViewBag.FinancialYearList = objListMng.GetSelectList("FinancialYear", "", "", "");
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            EmployeeTheoriticalAndActualFixedSalaryHeadManagement objMgnt = new EmployeeTheoriticalAndActualFixedSalaryHeadManagement();
            List<EmployeeYTDSummary> lstEmployeeYTDSummary = objMgnt.GetEmployeeYTDSummary(objESSEmployee.EmployeeId, FinancialYear);
            var dsResult = new DataSourceResult
            {
                Data = lstEmployeeYTDSummary.Where(obj => obj.IsEarningComponent)
            };

            return Json(dsResult, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Keeps only the components where IsEarningComponent is false, so every row of the summary
        /// goes either to this grid or to the earnings grid.
        /// </summary>
        public ActionResult IndexAsycDeduction(int FinancialYear)
        {
            ListManagement objListMng = new ListManagement();
            ViewBag.FinancialYearList = objListMng.GetSelectList("FinancialYear", "", "", "");
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            EmployeeTheoriticalAndActualFixedSalaryHeadManagement objMgnt = new EmployeeTheoriticalAndActualFixedSalaryHeadManagement();
            List<EmployeeYTDSummary> lstEmployeeYTDSummary = objMgnt.GetEmployeeYTDSummary(objESSEmployee.EmployeeId, FinancialYear);
            var dsResult = new DataSourceResult
            {
                Data = lstEmployeeYTDSummary.Where(obj => !obj.IsEarningComponent)
            };
            return Json(dsResult, JsonRequestBehavior.AllowGet);
        }

    }
}

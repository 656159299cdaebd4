/*
 * Serves the employee's income tax projection screen and the choice between tax regimes, always
 * for the employee held in the session object "objESSEmployee". Index prepares the report model
 * for the current April-based financial year with the saved regime flag, SaveTaxRegime stores a
 * new choice, and EmployeeITProjectionClick loads the projection data set for a chosen year.
 */
using System;
using System.Web;
using System.Web.Mvc;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using TorroTec.Models;
using TorroTec.DataAccessLayer;
using Kendo.Mvc.UI;
using System.Data;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeITProjectionController : Controller
    {
        // GET: /EmployeeITProjection/
        public ActionResult Index()
        {
            ListDAL ldl = new ListDAL();
            ViewBag.FinancialYearList = ldl.GetSelectList("FinancialYear", string.Empty, string.Empty, string.Empty, false, false, false, string.Empty);
            // Months January to March fall in the financial year that began the previous calendar
            // year, so the start year is used as the TaxableYear.
            int _FinancialYear = DateTime.Now.Month <= 3 ? DateTime.Now.Year - 1 : DateTime.Now.Year;
            ReportModel _ReportModel = new ReportModel
            {
                EmployeeId=0,
                TaxableYear = _FinancialYear.ToString()
            };
            ESSEmployee _ESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            EmployeeDAL _EmployeeDAL = new EmployeeDAL();
            _ReportModel.IsNewTaxRegime = _EmployeeDAL.IsNewTaxRegime(_ESSEmployee.EmployeeId);
            return PartialView(_ReportModel);
        }

        public ActionResult SaveTaxRegime(bool IsNewTaxRegime)
        {
            ESSEmployee _ESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            EmployeeDAL _EmployeeDAL = new EmployeeDAL();
            // The flag is stored as an integer, 1 for the new regime and 0 otherwise.
            _EmployeeDAL.UpdateNewTaxRegime(_ESSEmployee.EmployeeId, IsNewTaxRegime == true ? 1 : 0);
            return this.Json(new { success = true, message = "Updated Successfully." }, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public ActionResult EmployeeITProjectionClick(int FinancialYear)
        {
            ESSEmployee _ESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            EmployeeDAL _EmployeeDAL = new EmployeeDAL();
            // The range runs from 1 April of the start year to 1 March of the next year; for 2023
            // that is 2023-04-01 to 2024-03-01.
            DateTime _FromDate = Convert.ToDateTime(FinancialYear.ToString() + "-04-01");
            DateTime _ToDate = Convert.ToDateTime((FinancialYear + 1).ToString() + "-03-01");
            DataSet ds = new EmployeeTDSExemptionManagement().GetEmployeeITProjection(_ESSEmployee.EmployeeId, _FromDate, _ToDate, FinancialYear, false);
            return PartialView(ds);
        }
    }
}

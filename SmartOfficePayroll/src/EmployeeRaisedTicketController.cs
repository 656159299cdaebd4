/*
 * Shows the logged-in employee's help desk tickets. Index returns a partial view, and Helpdesk
 * returns a full view. IndexAsyc loads the tickets raised by the employee held in the
 * "objESSEmployee" session entry. It then applies the grid's paging, sorting and filtering through
 * ToDataSourceResult and returns the result as JSON, with GET allowed.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

using TorroTec.DataAccessLayer;
using TorroTec.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeRaisedTicketController : Controller
    {
        // GET: EmployeeRaisedTicket
        public ActionResult Index()
        {
            return PartialView();
        }
        public ActionResult IndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var Items = new EmployeeDAL().Get_Onboarding_EmployeeHelpDeskRaisedTicket(objESSEmployee.EmployeeId);
            var DataSourceResult = Items.ToDataSourceResult(objRequest);
            return Json(DataSourceResult, JsonRequestBehavior.AllowGet);
        }
        public ActionResult Helpdesk()
        {

            return View();
        }
    }
}

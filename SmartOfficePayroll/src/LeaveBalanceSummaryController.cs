/*
 * Renders the leave balance summary as a full view, passing no model or ViewBag data.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using System;
using System.Web;
using System.Web.Mvc;
namespace SmartOfficePayroll.Controllers
{
    public class LeaveBalanceSummaryController : Controller
    {
        // GET: LeaveBalanceSummary
        public ActionResult Index()
        {
            return View();
        }
    }
}

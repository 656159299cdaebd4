/*
 * Supplies the OKR graph page and its chart data for the signed-in employee, whose id is read from
 * the session object stored under "objESSEmployee". Index renders the view with a model built for
 * that id. _AchievementWise answers POST requests with a JSON series list.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Microsoft.Reporting.WebForms;
using SmartOfficePayroll.Models;
using System.Data.SqlClient;
using Newtonsoft.Json;
using log4net;

namespace SmartOfficePayroll.Controllers
{
    public class GraphicalViewController : Controller
    {
        public ActionResult Index()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            MyViewModel D = new EmployeeDAL().GetOKRGraphDetails(objESSEmployee.EmployeeId, 0, 0);

            return View(D);
        }

        [HttpPost]
        public ActionResult _AchievementWise()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;

            List<AchievementWiseModelSeries> D = new EmployeeDAL()._AchievementWise(objESSEmployee.EmployeeId);

            // No JsonRequestBehavior.AllowGet is needed here because the action accepts only POST.
            // MVC refuses a default JSON result only for GET.
            return Json(D);

        }

    }
}

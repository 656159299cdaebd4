/*
 * Serves partial views showing an employee's live map location or their routes for a date, scoped
 * to the employee logged into the session. Read and ReadRoutes allow only the session employee's
 * own id or one found in their ReportingEmployees, then query the database named by
 * Session["DBName"]. Failures return a JSON error object instead of a view, so callers must handle
 * both shapes.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Newtonsoft.Json;
using SmartOfficePayroll.Models;
using System;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class MyTeamLocationController : Controller
    {
        public ActionResult Index()
        {
            return PartialView();
        }
        public ActionResult EmployeeRoutesHeader(int EmployeeId = 0)
        {
            ViewBag.EmployeeId = EmployeeId;
           
            return PartialView();
        }


        public ActionResult Read(int EmployeeId = 0)
        {
            // If the session holds no employee, this cast yields null and the check below throws.
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            if (EmployeeId != objESSEmployee.EmployeeId && !objESSEmployee.ReportingEmployees.Contains(EmployeeId.ToString()))
            {
                // Uses the same message as a missing location, so a caller cannot tell a refused
                // id from an empty result.
                return Json(new { Error = true, Message = "No Location Found", }, JsonRequestBehavior.AllowGet);
            }
            SettingsDAL objSettingsDAL = new SettingsDAL();
            string EmployeeLocation = objSettingsDAL.GetLiveEmployeeLocation(Convert.ToString(Session["DBName"]), EmployeeId);
            if (!string.IsNullOrWhiteSpace(EmployeeLocation))
            {
                ViewBag.Location = EmployeeLocation;
                // The location string is both the model and ViewBag.Location.
                return PartialView("LiveEmployeeMap", EmployeeLocation);
            }
            else
            {
                return Json(new { Error = true, Message = "No Location Found", }, JsonRequestBehavior.AllowGet);
            }

        }

        public ActionResult ReadRoutes(int EmployeeId = 0, String RouteDate = "")
        {
            ESSEmployee objESSEmployee = (ESSEmployee)Session["objESSEmployee"];
            if (EmployeeId != objESSEmployee.EmployeeId && !objESSEmployee.ReportingEmployees.Contains(EmployeeId.ToString()))
            {
                return Json(new { Error = true, Message = "No Location Found", }, JsonRequestBehavior.AllowGet);
            }
            SettingsDAL objSettingsDAL = new SettingsDAL();
          
            // The result is serialized to a JSON string for the view to embed; an empty RouteDate
            // is passed through unchanged.
            string GetTodaysRoutesEmployeeLocation = JsonConvert.SerializeObject(objSettingsDAL.GetTodaysRoutesEmployeeLocationV2(Convert.ToString(Session["DBName"]), EmployeeId, RouteDate, "", false));
            ViewBag.TodaysRoutes = GetTodaysRoutesEmployeeLocation;
            // Travel mode is fixed to driving for every route request.
            ViewBag.travelMode = "DRIVING";
            return PartialView("EmployeeRoutes", GetTodaysRoutesEmployeeLocation);
        }

    }
}

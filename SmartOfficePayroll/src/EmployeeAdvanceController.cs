/*
 * Handles employee travel requests. An employee lists, submits and deletes their own requests, and
 * a manager lists and approves or declines the requests of their reporting employees. Every action
 * except the two views reads the logged-in employee from the "objESSEmployee" session entry and
 * uses it to limit which requests are read or changed. Grid reads page, sort and filter the full
 * list through Kendo's ToDataSourceResult. Changes return a Response of a success flag and a
 * message.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;

using TorroTec.DataAccessLayer;
using TorroTec.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeAdvanceController : Controller
    {
        // GET: Advance
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult IndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {



            // Empty strings are passed for both trip dates, so the employee's own requests are
            // listed without a date range.
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var Items = new EmployeeTravelRequestManagement().GetEmployeeTravelRequest(objESSEmployee.EmployeeId.ToString(), "", "");

            var DataSourceResult = Items.ToDataSourceResult(objRequest);
            // MaxJsonLength is raised to int.MaxValue so that a long request list is not rejected
            // by the serializer's default length limit.
            return new JsonResult() { Data = DataSourceResult, MaxJsonLength = int.MaxValue, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
        }

        #region"ManagerTravelRequest"

        public ActionResult ManagerIndex()
        {
            return View();
        }
        public ActionResult ManagerIndexAsyc([DataSourceRequest] DataSourceRequest objRequest, string TripFromDate, string TripToDate)
        {
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            var strReportingEmployeeIDS = "";
            // Builds a comma-separated ID list. For example, reporting IDs "12" and "15" give
            // "12,15,", and the trailing comma is then removed to give "12,15". With no reporting
            // employees the string stays empty.
            foreach (string ReportingEmployeeID in objESSEmployee.ReportingEmployees)
            {
                strReportingEmployeeIDS = strReportingEmployeeIDS + ReportingEmployeeID + ",";
            }
            if (strReportingEmployeeIDS.EndsWith(","))
            {
                strReportingEmployeeIDS = strReportingEmployeeIDS.Remove(strReportingEmployeeIDS.LastIndexOf(","));
            }
            var Items = new EmployeeTravelRequestManagement().GetEmployeeTravelRequest(strReportingEmployeeIDS, TripFromDate, TripToDate);
            var DataSourceResult = Items.ToDataSourceResult(objRequest);
            return Json(DataSourceResult, JsonRequestBehavior.AllowGet);
        }

        #endregion

        [HttpPost]
        public JsonResult SubmitTravelRequest(EmployeeTravelRequest objEmployeeTravelRequest)
        {
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            try
            {


                // The owner is taken from the session, so any EmployeeId sent in the posted form
                // is overwritten.
                objEmployeeTravelRequest.EmployeeId = objESSEmployee.EmployeeId;


                new EmployeeTravelRequestManagement().AddEmployeeTravelRequest(objEmployeeTravelRequest);

                return Json(new Response<bool, string>(true, "Travel Request applied Successfully."));
            }
            catch (Exception ex)
            {
                return Json(new Response<bool, string>(false, ex.Message));
            }

        }
        [HttpPost]
        public JsonResult SubmitManagerTravelRequest(string EmployeeTravelRequestIDs, int IsApproved)
        {
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            // Only requests belonging to the manager's reporting employees may be changed. With no
            // reporting employees the allowed list is empty, and any non-blank ID is refused.
            string[] ArrEmployeeTravelRequestID = EmployeeTravelRequestIDs.Split(',');
            string strReportingEmployeeIDS = string.Join(",", objESSEmployee.ReportingEmployees);
            var lstAllowedTravelRequestIDs = string.IsNullOrWhiteSpace(strReportingEmployeeIDS) ? new List<int>() : new EmployeeTravelRequestManagement().GetEmployeeTravelRequest(strReportingEmployeeIDS, "", "").Select(x => x.EmployeeTravelRequestID).ToList();

            foreach (string EmployeeTravelRequestID in ArrEmployeeTravelRequestID)
            {
                // This skips blank entries, such as the one after a trailing comma in "4,7,".
                if (!string.IsNullOrWhiteSpace(EmployeeTravelRequestID))
                {
                    // Updates are applied one ID at a time. For "4,9", request 4 is updated before
                    // 9 is checked, so if 9 is refused, 4 stays changed.
                    if (!lstAllowedTravelRequestIDs.Contains(Convert.ToInt32(EmployeeTravelRequestID)))
                    {
                        return Json(new Response<bool, string>(false, "Travel Request not found."));
                    }
                    EmployeeTravelRequest objEmployeeTravelRequest = new EmployeeTravelRequest();
                    objEmployeeTravelRequest.EmployeeTravelRequestID = Convert.ToInt32(EmployeeTravelRequestID);
                    objEmployeeTravelRequest.IsApproved = IsApproved;
                    objEmployeeTravelRequest.ApprovedBy = objESSEmployee.LoginName;
                    // The decision time is the server's local clock, written as text in the form
                    // yyyy-MM-dd HH:mm:ss.
                    objEmployeeTravelRequest.ApprovedDeclineOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");


                    try
                    {
                        new EmployeeTravelRequestManagement().UpdateEmployeeTravelRequest(objEmployeeTravelRequest);

                    }
                    catch (Exception ex)
                    {
                        // A failed update stops the loop and returns its message, and requests
                        // updated earlier in the list keep their change.
                        return Json(new Response<bool, string>(false, ex.Message));
                    }
                }
            }



            return Json(new Response<bool, string>(true, "Travel Request Saved Successfully."));

        }
        /// <summary>
        /// The ID defaults to 0 when none is sent, and an ID the employee does not own gets the
        /// not-found reply.
        /// </summary>
        public JsonResult Delete(int EmployeeTravelRequestID = 0)
        {
            var objESSEmployee = Session["objESSEmployee"] as ESSEmployee;



            try
            {


                // The ownership check reloads all of the employee's requests and looks for a
                // matching ID before the delete runs.
                if (!new EmployeeTravelRequestManagement().GetEmployeeTravelRequest(objESSEmployee.EmployeeId.ToString(), "", "").Any(x => x.EmployeeTravelRequestID == EmployeeTravelRequestID))
                {
                    return Json(new Response<bool, string>(false, "Employee Travel Request not found."), JsonRequestBehavior.AllowGet);
                }

                new EmployeeTravelRequestManagement().DeleteEmployeeTravelRequest(EmployeeTravelRequestID);

                return Json(new Response<bool, string>(true, "Employee Travel Request Deleted Successfully."), JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new Response<bool, string>(false, ex.Message), JsonRequestBehavior.AllowGet);
            }


        }
    }
}

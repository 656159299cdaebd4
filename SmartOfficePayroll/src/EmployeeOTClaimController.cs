/*
 * Serves a signed-in employee's overtime claims through an entry partial view, a JSON list for a
 * Kendo grid and a delete action. Both data actions read the employee from the session entry
 * "objESSEmployee" and limit their AttendanceLogDAL queries to that employee's id.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeOTClaimController : Controller
    {
        public ActionResult EmployeeOTClaimEntry()
        {
            return PartialView();
        }

        public ActionResult EmployeeOTClaimEntryIndexAsyc([DataSourceRequest] DataSourceRequest objRequest)
        {
            ESSEmployee eSSEmployee = Session["objESSEmployee"] as ESSEmployee;
            AttendanceLogDAL attendanceLogDAL = new AttendanceLogDAL();
            // The employee filter and a newest-attendance-first ordering go to the data layer as
            // one SQL fragment, and ToDataSourceResult then applies the grid's paging, sorting and
            // filtering to the returned list.
            string WhereSQL = " Employees.EmployeeId=" + eSSEmployee.EmployeeId.ToString()+ " order by AttendanceDate desc";
            List<EmployeeOTClaim> lstEmployeeOTClaim = attendanceLogDAL.GetEmployeeOTClaimList(WhereSQL);
            var result = lstEmployeeOTClaim.ToDataSourceResult(objRequest);
            // MaxJsonLength is raised to int.MaxValue so a long claim history is not stopped by
            // the serializer's default limit.
            return new JsonResult { Data = result, MaxJsonLength = int.MaxValue, JsonRequestBehavior = JsonRequestBehavior.AllowGet };
        }

        [HttpPost]
        public JsonResult DeleteEmployeeOTClaim(string EmployeeOTApprovedId)
        {
            try
            {
                AttendanceLogDAL attendanceLogDAL = new AttendanceLogDAL();
                ESSEmployee eSSEmployee = Session["objESSEmployee"] as ESSEmployee;
                // The delete runs only for a claim found in this employee's list, and ids are
                // matched as strings, so the posted value must equal the id's ToString form.
                if (!attendanceLogDAL.GetEmployeeOTClaimList(" Employees.EmployeeId=" + eSSEmployee.EmployeeId.ToString()).Any(x => x.EmployeeOTApprovedId.ToString() == EmployeeOTApprovedId))
                {
                    return Json(new { Success = false, Message = "Employee OT Claim not found." }, JsonRequestBehavior.AllowGet);
                }
                attendanceLogDAL.DeleteEmployeeOTClaim(EmployeeOTApprovedId);
                return Json(new { Success = true, Message = "Employee OT Claim Deleted Successfullt." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure from the lookup or the delete comes back as Success false with the
                // exception text instead of an error status.
                return Json(new { Success = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}

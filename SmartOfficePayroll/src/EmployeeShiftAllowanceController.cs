/*
 * Serves a signed-in employee's shift allowances through an entry partial view, a JSON list for a
 * Kendo grid and a delete action. Both data actions read the employee from the session entry
 * "objESSEmployee" and limit their AttendanceLogDAL queries to that employee's id.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeShiftAllowanceController : Controller
    {
        public ActionResult EmployeeShiftAllowanceEntry()
        {
            return PartialView();
        }

        public ActionResult EmployeeShiftAllowanceEntryIndexAsyc()
        {
            ESSEmployee eSSEmployee= Session["objESSEmployee"] as ESSEmployee;
            AttendanceLogDAL attendanceLogDAL = new AttendanceLogDAL();
            string WhereSQL = " Employees.EmployeeId=" + eSSEmployee.EmployeeId.ToString()+ " order by AttendanceDate desc";
            List<EmployeeShiftAllowance> lstEmployeeShiftAllowance = attendanceLogDAL.GetEmployeeShiftAllowanceList(WhereSQL);
            // No DataSourceRequest is taken here, so the full list is sent with Total set to its
            // count and the server does no paging, sorting or filtering.
            DataSourceResult result = new DataSourceResult
            {
                Data = lstEmployeeShiftAllowance,
                Total = lstEmployeeShiftAllowance.Count()
            };
            
            // Plain Json keeps the serializer's default length limit, unlike the overtime list,
            // which raises it.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public JsonResult DeleteEmployeeShiftAllowance(string EmployeeShiftAllowanceId)
        {
            try
            {
                AttendanceLogDAL attendanceLogDAL = new AttendanceLogDAL();
                ESSEmployee eSSEmployee = Session["objESSEmployee"] as ESSEmployee;
                // The delete runs only when the id matches one of this employee's allowances as a
                // string, and otherwise a not-found message is returned.
                if (!attendanceLogDAL.GetEmployeeShiftAllowanceList(" Employees.EmployeeId=" + eSSEmployee.EmployeeId.ToString()).Any(x => x.EmployeeShiftAllowanceId.ToString() == EmployeeShiftAllowanceId))
                {
                    return Json(new { Success = false, Message = "Employee Shift Allowance not found." }, JsonRequestBehavior.AllowGet);
                }
                attendanceLogDAL.DeleteEmployeeShiftAllowance(EmployeeShiftAllowanceId);
                return Json(new { Success = true, Message = "Employee Shift Allowance Deleted Successfullt." }, JsonRequestBehavior.AllowGet);
            }catch(Exception ex)
            {
                // Any failure from the lookup or the delete comes back as Success false with the
                // exception text instead of an error status.
                return Json(new { Success = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}

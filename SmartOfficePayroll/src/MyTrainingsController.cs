/*
 * Lists the session employee's trainings for a Kendo grid and records attendance. IndexAsyc asks
 * EmployeeDAL for that employee's trainings with flags false and true and wraps them with their
 * count. AttendTraining passes the training, survey and employee ids to EmployeeDAL.AttendTraining
 * and redirects back to Index. Both actions read EmployeeId from the objESSEmployee session entry.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class MyTrainingsController : Controller
    {
        public ActionResult Index()
        {
            return PartialView();
        }
        public ActionResult IndexAsyc()
        {
            int EmployeeId = ((ESSEmployee)(Session["objESSEmployee"])).EmployeeId;
            List<HRMS_Training_EmployeeTraining> lstHRMS_Training_EmployeeTraining = new EmployeeDAL().Get_HRMS_Training_EmployeeTraining(EmployeeId, false, true);
            DataSourceResult result;
            result = new DataSourceResult()
            {
                Data = lstHRMS_Training_EmployeeTraining,
                Total = lstHRMS_Training_EmployeeTraining.Count
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        public ActionResult AttendTraining(int EmployeeTrainingId, int SurveryId)
        {
            int EmployeeId = ((ESSEmployee)(Session["objESSEmployee"])).EmployeeId;

            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            objEmployeeDAL.AttendTraining(EmployeeTrainingId, SurveryId, EmployeeId);
            // Redirecting reloads the training page instead of returning a result to the caller.
            return RedirectToAction("Index", "MyTrainings");
        }



    }
}

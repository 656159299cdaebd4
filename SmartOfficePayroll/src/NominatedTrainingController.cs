/*
 * Feeds a training grid: Index returns the full view, and IndexAsyc returns the session employee's
 * trainings as Kendo JSON. It calls the same EmployeeDAL query as MyTrainingsController, but with
 * the first flag true instead of false.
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
    public class NominatedTrainingController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult IndexAsyc()
        {
            int EmployeeId = ((ESSEmployee)(Session["objESSEmployee"])).EmployeeId;
            List<HRMS_Training_EmployeeTraining> lstHRMS_Training_EmployeeTraining = new EmployeeDAL().Get_HRMS_Training_EmployeeTraining(EmployeeId, true,true);
            DataSourceResult result;
            result = new DataSourceResult()
            {
                Data = lstHRMS_Training_EmployeeTraining,
                Total = lstHRMS_Training_EmployeeTraining.Count
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }
     
    }
}

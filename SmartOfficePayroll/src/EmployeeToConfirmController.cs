/*
 * Serves a Kendo grid with the survey mappings of the signed-in employee, whose id comes from the
 * ESSEmployee object stored in session under "objESSEmployee". The data layer returns a DataTable,
 * which is converted to a typed list and sent whole, unpaged, in a DataSourceResult.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeToConfirmController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult ManagerIndexAsyc()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;

            // The string argument is an SQL condition beginning with "and" that keeps only rows
            // whose survey trigger is OnConfirmation; its quotes and leading space must stay
            // intact.
            List<HRMS_EmployeeMappedSurvery> HRMS_EmployeeMappedSurveryList = ralroNor.CommonFunction.ConvertDataTable<HRMS_EmployeeMappedSurvery>(new EmployeeDAL().Get_HRMS_EmployeeMappedSurvery(EmployeeId,true," and HRMS_Survery.surveryTriggerOn = 'OnConfirmation' "));
            DataSourceResult result = new DataSourceResult()
            {
                Data = HRMS_EmployeeMappedSurveryList,//Current page item
                Total = HRMS_EmployeeMappedSurveryList.Count()//Total count of items
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }
    }
}

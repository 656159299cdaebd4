/*
 * Serves the employee's broadcast message screen. Index returns the partial view, IndexAsyc
 * returns the grid rows as Kendo DataSourceResult JSON, and ReadDocumentTemplate shows one
 * message's document template and marks it as read. The data actions take EmployeeId from the
 * objESSEmployee session entry, so that entry must already hold an ESSEmployee.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using SmartOfficePayroll.Models;

namespace SmartOfficePayroll.Controllers
{
    public class MyBroadCastMessageController : Controller
    {
        public ActionResult Index()
        {
            return PartialView();
        }

        public ActionResult IndexAsyc()
        {
            int EmployeeId = ((ESSEmployee)(Session["objESSEmployee"])).EmployeeId;
            List<EmployeeBroadcastMessage> lstEmployeeBroadcastMessage = new EmployeeDAL().Get_HRMS_EmployeeBroadCastMessage(EmployeeId);

            DataSourceResult result;
            result = new DataSourceResult()
            {
                Data = lstEmployeeBroadcastMessage,
                Total = lstEmployeeBroadcastMessage.Count
            };
            // AllowGet lets this JSON be returned to a GET request, which MVC rejects by default.
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        public ActionResult ReadDocumentTemplate(int BroadcastMessageId = 0)
        {
            int EmployeeId = ((ESSEmployee)(Session["objESSEmployee"])).EmployeeId;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            // The template is fetched first and only then is the message marked read.
            EditorDocumentTemplate objesingDocumentTemplate = new EmployeeDAL().GetDocumentTemplateByBroadcastMessageId(BroadcastMessageId);
            objSettingsDAL.MarkBroadCastMessageAsRead(BroadcastMessageId, EmployeeId);
            return PartialView("ReadDocumentTemplate", objesingDocumentTemplate);
        }


    }
}

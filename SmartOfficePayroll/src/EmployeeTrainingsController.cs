/*
 * Manages training nominations: a manager lists trainings, opens an add/edit form filled with
 * slot, training and direct-report lists, nominates several reports at once, approves one
 * nomination, or deletes one. Actions that read the session expect the ESSEmployee object under
 * "objESSEmployee". Its ReportingEmployees list of id strings drives both the report dropdown in
 * Read and the permission check in Approve. Grid endpoints return JSON for Kendo. AddEdit and
 * Delete catch exceptions and answer with a success flag and a message instead of throwing.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using Microsoft.Reporting.WebForms;
using SmartOfficePayroll.Models;
using System.Data.SqlClient;
using Newtonsoft.Json;
using log4net;


namespace SmartOfficePayroll.Controllers
{
    public class EmployeeTrainingsController : Controller
    {
        public ActionResult Index()
        {
            return PartialView();
        }
        /// <summary>
        /// Returns the whole training list for the session employee as one unpaged Kendo result,
        /// with Total equal to the list count.
        /// </summary>
        public ActionResult IndexAsyc()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;
            List<HRMS_Training_EmployeeTraining> HRMS_Training_EmployeeTrainingList = new EmployeeDAL().Get_HRMS_Training_EmployeeTraining(EmployeeId,true,false);
            DataSourceResult result = new DataSourceResult()
            {
                Data = HRMS_Training_EmployeeTrainingList,//Current page item
                Total = HRMS_Training_EmployeeTrainingList.Count()//Total count of items
            };
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        
        /// <summary>
        /// Loads the nomination first so that its EmployeeId can be checked against the caller's
        /// reports. A nomination for anyone outside ReportingEmployees gets 403 and is neither
        /// approved nor mailed. The check compares strings, so 42 matches "42" but not "042".
        /// </summary>
        public ActionResult Approve(int EmployeeTrainingId)
        {

            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            HRMS_Training_EmployeeTraining HRMS_Training_EmployeeTrainingDetails=  objEmployeeDAL.Get_HRMS_Training_EmployeeTrainingDetails(EmployeeTrainingId);
            if (!objESSEmployee.ReportingEmployees.Contains(HRMS_Training_EmployeeTrainingDetails.EmployeeId.ToString()))
            {
                return new HttpStatusCodeResult(System.Net.HttpStatusCode.Forbidden);
            }
            // Approval is written before the mail goes out. An exception from the mailer therefore
            // propagates after the record is already approved.
            objEmployeeDAL.Approve(EmployeeTrainingId, 1);
            ComposeAndSendMail objComposeAndSendMail = new ComposeAndSendMail();
            objComposeAndSendMail.SendAppliedTrainingMailToManager(EmployeeId, HRMS_Training_EmployeeTrainingDetails, "");
            return RedirectToAction("Index", "EmployeeTrainings");
        }

        /// <summary>
        /// Builds the add/edit form and puts its dropdown lists in ViewBag. The reports list is set
        /// only when the caller has at least one report, so the view must cope with
        /// ReportingEmployeesList being absent. EmployeeTrainingId 0 means a new record, and the
        /// loaded object's DOC is then stamped with the current time.
        /// </summary>
        public ActionResult Read(int EmployeeTrainingId = 0)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            List<SelectListItem> FileList = new List<SelectListItem>();
            ListDAL ObjListDAL = new ListDAL();
            ViewBag.ScheduleSlotList = ObjListDAL.GetSelectList("HRMS_Training_ScheduleSlot", "TrainingScheduleSlotId", "TrainingScheduleSlotName", "", true, false, false, "");
            ViewBag.TrainingList= ObjListDAL.GetSelectList("HRMS_TrainingDetails", "TrainingId", "TrainingName", "", true, false, false, "");
            // Report ids are joined into a comma list and placed inside an SQL IN clause. For
            // example, reports 12, 15 and 20 give the condition EmployeeId in (12,15,20).
            var ReportingEmployees = string.Join(",", objESSEmployee.ReportingEmployees.ToArray());
            if (!string.IsNullOrWhiteSpace(ReportingEmployees))
            {
                ViewBag.ReportingEmployeesList = ObjListDAL.GetSelectList("Employees", "EmployeeId", "(EmployeeCode+ ' - ' +EmployeeName)", "EmployeeId in (" + ReportingEmployees + ")", true, false, false, "");
            }

            HRMS_Training_EmployeeTraining objHRMS_Training_EmployeeTraining = new HRMS_Training_EmployeeTraining();
            objHRMS_Training_EmployeeTraining = new EmployeeDAL().Get_HRMS_Training_EmployeeTrainingDetails(EmployeeTrainingId);
            // For id 0 this step needs the data layer to have returned an object rather than null.
            if (EmployeeTrainingId == 0)
            {
                objHRMS_Training_EmployeeTraining.DOC = DateTime.Now;
            }
            return PartialView("AddEdit", objHRMS_Training_EmployeeTraining);
        }
        
        /// <summary>
        /// Returns training and slot combinations. Unlike the other grid endpoints, it serializes
        /// the bare list, so the client receives a JSON array rather than a Data/Total object.
        /// </summary>
        public ActionResult IndexAsyc_TrainingList()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;
            List<HRMS_Training_ScheduleSlotWithTraining> HRMS_Training_ScheduleSlotList = new EmployeeDAL().GetTrainingDetailsWithTrainingslot();
            DataSourceResult result = new DataSourceResult();
            result.Data = HRMS_Training_ScheduleSlotList;
            result.Total = HRMS_Training_ScheduleSlotList.Count();

            return Json(HRMS_Training_ScheduleSlotList, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Creates one nomination per id in the comma-separated EmployeeIds and mails each nominee.
        /// The same model object is reused, with only EmployeeId changed on each pass. For "7,9" it
        /// inserts a row for 7 and mails 7, then inserts a row for 9 and mails 9. Start and end
        /// dates appear in the mail as dd-MMM-yyyy. Rows added before an exception stay saved, even
        /// though the reply reports failure.
        /// </summary>
        public JsonResult AddEdit(HRMS_Training_EmployeeTraining objHRMS_Training_EmployeeTraining)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                ComposeAndSendMail objComposeAndSendMail = new ComposeAndSendMail();

                if (ModelState.IsValid)
                {
                    string[] _List = objHRMS_Training_EmployeeTraining.EmployeeIds.Split(',');
                        foreach (string typeId in _List)
                        {
                            // Convert.ToInt16 accepts ids only up to 32767 and throws on a blank
                            // entry. A trailing comma such as "7," therefore fails after 7 is
                            // already saved and mailed.
                            objHRMS_Training_EmployeeTraining.EmployeeId = Convert.ToInt16(typeId);
                            objEmployeeDAL.Add_HRMS_Training_EmployeeTraining(objHRMS_Training_EmployeeTraining);
                            objComposeAndSendMail.SendNominateTraininbgMailtoemployees(typeId, objHRMS_Training_EmployeeTraining.TrainingStartDate.ToString("dd-MMM-yyyy"), objHRMS_Training_EmployeeTraining.TrainingEndDate.ToString("dd-MMM-yyyy"), objHRMS_Training_EmployeeTraining.ManagerRemarks, objHRMS_Training_EmployeeTraining.TrainingScheduleSlotId, objHRMS_Training_EmployeeTraining.TrainingId);
                    }
                    return Json(new { success = true, url = Url.Action("Index", "Book") }, JsonRequestBehavior.DenyGet);
                }
                else
                {
                    // Errors from every invalid field are joined into one message, one error per
                    // line.
                    var message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = message }, JsonRequestBehavior.DenyGet);
                }

            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.DenyGet);
            }
        }
        /// <summary>
        /// Deletes by id and reports either success or the exception message as JSON. The default
        /// of 0 goes to the data layer like any other id.
        /// </summary>
        public JsonResult Delete(int EmployeeTrainingId = 0)
        {
            try
            {
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                objEmployeeDAL.DeleteHRMS_Training_EmployeeTraining(EmployeeTrainingId);
                return Json(new { success = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                return Json(new {success = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}

/*
 * Shows and records Objectives and Key Results progress for the session employee and the employees
 * who report to them. The viewing actions take a target employee id and answer 403 unless it is
 * the session employee's own id or is listed in the session's ReportingEmployees strings. Read and
 * ObjectiveRead load a form for the session employee. The two POST actions save it through
 * EmployeeDAL, adding when the id is 0 and updating otherwise, and reply with a Success flag plus
 * a redirect path or the error text.
 */
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class OKRController : Controller
    {
        public ActionResult Index(int ReportingEmployeeId = 0)
        {
            int EmployeeId = ((ESSEmployee)(Session["objESSEmployee"])).EmployeeId;
            // A value of 0 shows the caller's own list. A positive id switches to that employee
            // once the access check passes. A negative id also leaves the caller's own list, but
            // with the action buttons hidden, because the later check is for exactly 0.
            if (ReportingEmployeeId > 0)
            {
                ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
                // ReportingEmployees holds ids as strings, so the int is converted first: 42
                // passes if "42" is listed. Passing one's own id, say 7, also passes and shows the
                // own list, but with the action buttons hidden.
                if (ReportingEmployeeId != EmployeeId && !objESSEmployee.ReportingEmployees.Contains(ReportingEmployeeId.ToString()))
                {
                    return new HttpStatusCodeResult(403);
                }
                EmployeeId = ReportingEmployeeId;
            }
            // The resolved id, not the raw parameter, goes to the view, so 0 becomes the session
            // employee's own id.
            ViewBag.ReportingEmployeeId = EmployeeId;
            ViewBag.ISShowActionButton = false;
            if (ReportingEmployeeId == 0)
            {
                ViewBag.ISShowActionButton = true;
            }

            List<EmployeeOKRDetails> lstEmployeeOKRDetails = new EmployeeDAL().GetEmployeeOKRList(EmployeeId);
            return PartialView(lstEmployeeOKRDetails);
        }
        public ActionResult ManagerIndex()
        {
            ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
            ListDAL objListDAL = new ListDAL();
            // The reporting ids are joined into a comma list, so 3, 8 and 12 become "3,8,12",
            // which fills the in (...) filter of the employee drop-down query.
            String ReportingEmployeeIds = string.Join(",", objESSEmployee.ReportingEmployees.ToArray());
            ViewBag.ReportingEmployeeList = objListDAL.GetItems_SelectListItem("Employee_Working", "EmployeeId in (" + ReportingEmployeeIds + ") and RecordStatus=1 and Status='Working'", false, "", false, false);

            return PartialView();
        }
        public ActionResult Read(int KeyResultId = 0, int EmployeeOKRId = 0 ,int ObjectiveKeyResultStartEndDateId=0)
        {
         
            // The two ids are kept in ViewBag for the AddEdit form.
            ViewBag.ObjectiveKeyResultStartEndDateId = ObjectiveKeyResultStartEndDateId;
            ViewBag.EmployeeOKRId = EmployeeOKRId;

            ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // The entry is loaded for the session employee, not for a reporting employee.
            Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR = objEmployeeDAL.Get_Onboarding_EmployeeAchivedOKRDetails(KeyResultId, objESSEmployee.EmployeeId, EmployeeOKRId);
            return PartialView("AddEdit", objOnboarding_EmployeeAchivedOKR);
        }

        public ActionResult KeyResultActivity(int KeyResultId = 0, int ReportingEmployeeId=0)
        {
            ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
            // Unlike Index, 0 is not a shortcut for self here. With the default 0 this gives 403
            // unless 0 equals the session id or is listed.
            if (ReportingEmployeeId != objESSEmployee.EmployeeId && !objESSEmployee.ReportingEmployees.Contains(ReportingEmployeeId.ToString()))
            {
                return new HttpStatusCodeResult(403);
            }
            List<Onboarding_EmployeeAchivedOKRDayWise> lstOnboarding_EmployeeAchivedOKRDayWise = new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKRDayWise(ReportingEmployeeId, KeyResultId);
            return PartialView("KeyResultActivity", lstOnboarding_EmployeeAchivedOKRDayWise);
        }
        public ActionResult GraphRead(int KeyResultId = 0, int ReportingEmployeeId=0)
        {
            ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
            if (ReportingEmployeeId != objESSEmployee.EmployeeId && !objESSEmployee.ReportingEmployees.Contains(ReportingEmployeeId.ToString()))
            {
                return new HttpStatusCodeResult(403);
            }
            // GetOKRGraphDetails takes employee, key result and objective ids. This action sets
            // the key result and passes 0 for the objective, and ObjectiveGraphRead does the
            // reverse.
            MyViewModel myViewModel=new EmployeeDAL().GetOKRGraphDetails(ReportingEmployeeId, KeyResultId, 0);
            return PartialView("OKRGraph", myViewModel);
        }
        public ActionResult ObjectiveGraphRead(int ObjectiveId = 0, int ReportingEmployeeId = 0)
        {
            ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
            if (ReportingEmployeeId != objESSEmployee.EmployeeId && !objESSEmployee.ReportingEmployees.Contains(ReportingEmployeeId.ToString()))
            {
                return new HttpStatusCodeResult(403);
            }
            MyViewModel myViewModel = new EmployeeDAL().GetOKRGraphDetails(ReportingEmployeeId,0, ObjectiveId);
            return PartialView("ObjectiveGraphRead", myViewModel);
        }
        [HttpPost]
        public JsonResult AddEdit(Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR)
        {
            try
            {

                ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));

                // The posted EmployeeId is overwritten from the session, so the record is always
                // saved for the signed-in employee.
                objOnboarding_EmployeeAchivedOKR.EmployeeId = objESSEmployee.EmployeeId;
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                if (ModelState.IsValid == true)
                {
                    // An id of 0 means a new record; any other id updates the existing one.
                    if (objOnboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId == 0)
                    {
                        objEmployeeDAL.Add_Onboarding_EmployeeAchivedOKR(objOnboarding_EmployeeAchivedOKR);
                    }
                    else
                    {
                        objEmployeeDAL.Update_Onboarding_EmployeeAchivedOKR(objOnboarding_EmployeeAchivedOKR);
                    }
                    // On success the client gets the OKR Index URL to navigate to.
                    return Json(new { Success = true, RedirectPath = Url.Action("Index", "OKR"), });
                }
                else
                {
                    // Every validation message across all fields is gathered one per line, so two
                    // failing fields give two lines in Message.
                    String AllError = String.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { Success = false, Message = AllError, });
                }


            }
            catch (Exception ex)
            {

                // Any exception, including the NullReferenceException from a missing session
                // employee, comes back as Success false with its message instead of an error page.
                return Json(new { Success = false, Message = ex.Message, });
            }
        }

        public ActionResult ObjectiveRead(int ObjectiveId = 0)
        {
            ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            // As with Read, the objective status is loaded only for the session employee.
            Onboarding_EmployeeAchivedObjective objOnboarding_EmployeeAchivedObjective = objEmployeeDAL.Get_Onboarding_EmployeeAchivedObjectiveDetails(ObjectiveId, objESSEmployee.EmployeeId);
            return PartialView("ObjectiveStatus", objOnboarding_EmployeeAchivedObjective);
        }
        [HttpPost]
        public JsonResult ObjectiveStatus(Onboarding_EmployeeAchivedObjective objOnboarding_EmployeeAchivedObjective)
        {
            try
            {

                ESSEmployee objESSEmployee = ((ESSEmployee)(Session["objESSEmployee"]));

                // This follows AddEdit: the session id replaces the posted one, and
                // EmployeeAchivedObjectiveId 0 selects add over update.
                objOnboarding_EmployeeAchivedObjective.EmployeeId = objESSEmployee.EmployeeId;
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                if (ModelState.IsValid == true)
                {
                    if (objOnboarding_EmployeeAchivedObjective.EmployeeAchivedObjectiveId == 0)
                    {
                        objEmployeeDAL.Add_Onboarding_EmployeeAchivedObjective(objOnboarding_EmployeeAchivedObjective);
                    }
                    else
                    {
                        objEmployeeDAL.Update_Onboarding_EmployeeAchivedObjective(objOnboarding_EmployeeAchivedObjective);
                    }
                    return Json(new { Success = true, RedirectPath = Url.Action("Index", "OKR"), });
                }
                else
                {
                    String AllError = String.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { Success = false, Message = AllError, });
                }


            }
            catch (Exception ex)
            {

                return Json(new { Success = false, Message = ex.Message, });
            }
        }


    }
}

/*
 * Lets the signed-in employee manage day-by-day achieved OKR entries: a grid list, an edit form,
 * save and delete. The employee comes from Session["objESSEmployee"]. Its EmployeeId filters the
 * list and the objective and key-result dropdowns, is stamped onto each saved record, and is
 * compared with the record's owner before a delete. AddEdit inserts when
 * EmployeeAchivedOKRDayWiseId is 0 and updates otherwise, and Read's default id of 0 opens the
 * form for a new entry.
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
    public class EmployeeAchivedOKRDayWiseController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult IndexAsyc()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            List<Onboarding_EmployeeAchivedOKRDayWise> ds = new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKRDayWise(objESSEmployee.EmployeeId, 0);
            // The entire list is returned in one Kendo DataSourceResult, and Total is its row
            // count.
            return Json(new DataSourceResult
            {
                Data = ds,
                Total = ds.Count
            }, JsonRequestBehavior.AllowGet);

        }
        public ActionResult Read(int EmployeeAchivedOKRDayWiseId = 0)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;
            ListDAL objList = new ListDAL();
            // Both dropdowns list only OKRs that belong to this employee, so EmployeeId 7 gives
            // the filter "Onboarding_EmployeeOKR.EmployeeId = 7".
            ViewBag.objectivekeyresultList = objList.GetItems_SelectListItem("LI_objectivekeyresult", "Onboarding_EmployeeOKR.EmployeeId = " + EmployeeId.ToString(), false, "", false, false);
            ViewBag.keyresultList = objList.GetItems_SelectListItem("LI_keyresult", "Onboarding_EmployeeOKR.EmployeeId = " + EmployeeId.ToString(), false, "", false, false);
            // The record is loaded by id alone, and the form is filled from whatever that lookup
            // returns.
            Onboarding_EmployeeAchivedOKRDayWise objeTimeMateObj = new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKRDayWiseDetails(EmployeeAchivedOKRDayWiseId);
            return PartialView("AddEdit", objeTimeMateObj);
        }
        [HttpPost]
        public JsonResult AddEdit(Onboarding_EmployeeAchivedOKRDayWise objOnboarding_EmployeeAchivedOKRDayWise)
        {
            try
            {
                ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
                // EmployeeId is always overwritten from the session before validation and saving.
                objOnboarding_EmployeeAchivedOKRDayWise.EmployeeId = objESSEmployee.EmployeeId;
                EmployeeDAL objeTimeMateObjDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    // An id of 0 adds a new row, and any other id updates the existing one.
                    if (objOnboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId == 0)
                        objeTimeMateObjDAL.Add_Onboarding_EmployeeAchivedOKRDayWise(objOnboarding_EmployeeAchivedOKRDayWise);
                    else
                        objeTimeMateObjDAL.Update_Onboarding_EmployeeAchivedOKRDayWise(objOnboarding_EmployeeAchivedOKRDayWise);

                    return Json(new { success = true, Url = Url.Action("Index", "Profile") });
                }
                else
                {
                    // When validation fails, every error message is joined one per line and no
                    // data is written.
                    var errors = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = errors });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message });
            }
        }
       public JsonResult Delete(int EmployeeAchivedOKRDayWiseId = 0)
        {
        try
        {
             ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
             // Ownership is checked against the single record fetched by id, not by searching the
             // employee's full list.
             Onboarding_EmployeeAchivedOKRDayWise objRecord = new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKRDayWiseDetails(EmployeeAchivedOKRDayWiseId);
             // A missing record and a record owned by another employee give the same "Record not
             // found" reply, and nothing is deleted in either case.
             if (objRecord == null || objRecord.EmployeeId != objESSEmployee.EmployeeId)
                 return Json(new { success = false, Message = "Record not found." }, JsonRequestBehavior.AllowGet);
             // The row is deleted by table name, key column and the id as a string, only after the
             // ownership check above has passed.
             new EmployeeDAL().DeleteData("Onboarding_EmployeeAchivedOKRDayWise", "EmployeeAchivedOKRDayWiseId", EmployeeAchivedOKRDayWiseId.ToString());
             return Json(new { success = true, Message = "Onboarding_EmployeeAchivedOKRDayWise Deleted Successfully." }, JsonRequestBehavior.AllowGet);
        }
        catch (Exception ex)
        {
            // Exceptions from the lookup or the delete come back as JSON with success false and
            // the exception message.
            return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
        }
        }
    }
}

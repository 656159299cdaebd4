/*
 * Lets the signed-in employee list, edit, save and delete their own achieved OKR entries. Each
 * action takes the employee from Session["objESSEmployee"] and limits its work to that EmployeeId.
 * This covers the grid list, the objective and key-result dropdowns, the owner set on save, and
 * the ownership check before a delete. AddEdit inserts when EmployeeAchievedOKRId is 0 and updates
 * otherwise, and Read's default id of 0 opens the form empty.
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
    public class EmployeeAchivedOKRController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult IndexAsyc()
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            List<Onboarding_EmployeeAchivedOKR> ds = new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKR(objESSEmployee.EmployeeId);
            // The full list is wrapped for the Kendo grid, and Total equals the number of rows
            // returned.
            return Json(new DataSourceResult
            {
                Data = ds,
                Total = ds.Count
            }, JsonRequestBehavior.AllowGet);

        }
        public ActionResult Read(int EmployeeAchievedOKRId = 0)
        {
            ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
            int EmployeeId = objESSEmployee.EmployeeId;
            ListDAL objList = new ListDAL();
            // Both dropdowns are filtered to OKRs owned by this employee, so EmployeeId 42 gives
            // the filter "Onboarding_EmployeeOKR.EmployeeId = 42".
            ViewBag.objectivekeyresultList = objList.GetItems_SelectListItem("LI_objectivekeyresult", "Onboarding_EmployeeOKR.EmployeeId = " + EmployeeId.ToString(), false, "", false, false);
            ViewBag.keyresultList = objList.GetItems_SelectListItem("LI_keyresult", "Onboarding_EmployeeOKR.EmployeeId = " + EmployeeId.ToString(), false, "", false, false);
            Onboarding_EmployeeAchivedOKR objeTimeMateObj = new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKRDetails(EmployeeAchievedOKRId, 11, 0);
            return PartialView("AddEdit", objeTimeMateObj);
        }
        [HttpPost]
        public JsonResult AddEdit(Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR)
        {
            try
            {
                ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
                // The owner comes from the session, so a posted EmployeeId has no effect.
                objOnboarding_EmployeeAchivedOKR.EmployeeId = objESSEmployee.EmployeeId;
                EmployeeDAL objeTimeMateObjDAL = new EmployeeDAL();
                if (ModelState.IsValid)
                {
                    if (objOnboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId == 0)
                        objeTimeMateObjDAL.Add_Onboarding_EmployeeAchivedOKR(objOnboarding_EmployeeAchivedOKR);
                    else
                        objeTimeMateObjDAL.Update_Onboarding_EmployeeAchivedOKR(objOnboarding_EmployeeAchivedOKR);

                    return Json(new { success = true, Url = Url.Action("Index", "Profile") });
                }
                else
                {
                    // All validation messages are joined one per line and returned, and nothing is
                    // saved.
                    var errors = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { success = false, Message = errors });
                }
            }
            catch (Exception ex)
            {
                return Json(new { success = false, Message = ex.Message });
            }
        }
        public JsonResult Delete(int EmployeeAchievedOKRId = 0)
        {
            try
            {
                ESSEmployee objESSEmployee = Session["objESSEmployee"] as ESSEmployee;
                // A delete goes ahead only if the id is among this employee's own records.
                // Otherwise "Record not found" is returned and nothing is removed.
                if (!new EmployeeDAL().Get_Onboarding_EmployeeAchivedOKR(objESSEmployee.EmployeeId).Any(x => x.EmployeeAchievedOKRId == EmployeeAchievedOKRId))
                    return Json(new { success = false, Message = "Record not found." }, JsonRequestBehavior.AllowGet);
                // The row is removed by table name, key column and key value, with the id passed
                // as a string.
                new EmployeeDAL().DeleteData("Onboarding_EmployeeAchivedOKR", "EmployeeAchievedOKRId", EmployeeAchievedOKRId.ToString());
                return Json(new { success = true, Message = "Onboarding_EmployeeAchivedOKR Deleted Successfully." }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                // Any failure in the lookup or delete is sent back as a JSON message, not as an
                // error page.
                return Json(new { success = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);
            }
        }
    }
}

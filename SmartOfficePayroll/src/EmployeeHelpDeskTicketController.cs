/*
 * Serves an employee self-service help-desk ticket screen: a grid of the signed-in employee's
 * tickets, an add/edit form, saving and deleting. Every action that checks identity takes the
 * current employee from the "objESSEmployee" session entry and compares it with the ticket's
 * EmployeeId loaded through EmployeeDAL. Saving runs an ownership check, a category check and
 * model validation, in that order. It then writes the ticket, writes an activity row tied to the
 * ticket's id and mails the category's reviewers. Results go back as JSON carrying a code flag and
 * either a message or a redirect url.
 */
using ralroNor;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using Kendo.Mvc.UI;
using SmartOfficePayroll.Models;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;

namespace SmartOfficePayroll.Controllers
{
    public class EmployeeHelpDeskTicketController : Controller
    {
        // GET: EmployeeHelpDeskTicket
        public ActionResult Index()
        {


            return PartialView();
        }
        /// <summary>
        /// Feeds the Kendo grid with only the signed-in employee's tickets, with Total set to the
        /// list's count, so the whole list is sent in one response.
        /// </summary>
        public ActionResult IndexAsyc()
        {


            var EmployeeId = (Session["objESSEmployee"] as ralroNor.ClassObj.ESSEmployee).EmployeeId;
            var objEmployeeListGetData = new EmployeeDAL().Get_Onboarding_EmployeeHelpDeskTicket(EmployeeId);

            var result = new Kendo.Mvc.UI.DataSourceResult
            {
                Data = objEmployeeListGetData,
                Total = objEmployeeListGetData.Count
            };

            // AllowGet lets a GET request receive this JSON; without it MVC refuses JSON on GET.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Read(int EmployeeHelpDeskTicketId = 0, string TicketType = "")
        {


            var objESSEmployeeId = Session["objESSEmployee"] as ESSEmployee;
            // IsRaisedTicket ends true only for an existing ticket whose owner is not the current
            // employee. Ticket 5, owned by employee 12 and viewed by employee 7, gives true. The
            // same ticket viewed by 12 gives false, and id 0 gives false.
            ViewBag.IsRaisedTicket = false;
            if (EmployeeHelpDeskTicketId > 0)
            {

                ViewBag.IsRaisedTicket = true;
            }

            ListDAL DAL = new ListDAL();



            // Category options for the form's drop-down; AddEdit rejects a save whose
            // HelpDeskCategoryId is still 0.
            ViewBag.HelpDeskCategoryList = DAL.GetSelectList("Onboarding_HelpdeskCategory", "HelpDeskCategoryId", "HelpDeskCategoryName", "", false, false, false, "");

            var dataItem = new EmployeeDAL().Get_Onboarding_EmployeeHelpDeskTicketDetails(EmployeeHelpDeskTicketId);
            if (dataItem.EmployeeId == objESSEmployeeId.EmployeeId)
            {
                ViewBag.IsRaisedTicket = false;
            }

            return PartialView("AddEdit", dataItem);
        }

        [HttpPost]
        public JsonResult AddEdit(Onboarding_EmployeeHelpDeskTicket objOnboarding_EmployeeHelpDeskTicket)
        {
            try
            {
                var objESSEmployeeId = Session["objESSEmployee"] as ESSEmployee;


                // A posted EmployeeId of 0 makes the ticket the current employee's; this must run
                // before the permission check so that a new ticket passes it.
                if (objOnboarding_EmployeeHelpDeskTicket.EmployeeId == 0)
                {
                    objOnboarding_EmployeeHelpDeskTicket.EmployeeId = objESSEmployeeId.EmployeeId;
                    
                }
                // CreatedOn is overwritten with the server time on every save, updates included.
                objOnboarding_EmployeeHelpDeskTicket.CreatedOn = DateTime.Now;
                EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                // A new ticket is the employee's own; an existing one is his own or raised to him as an agent.
                if (objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId == 0 ? objOnboarding_EmployeeHelpDeskTicket.EmployeeId != objESSEmployeeId.EmployeeId
                    : !objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskTicket(objESSEmployeeId.EmployeeId).Concat(objEmployeeDAL.Get_Onboarding_EmployeeHelpDeskRaisedTicket(objESSEmployeeId.EmployeeId))
                        .Any(x => x.EmployeeHelpDeskTicketId == objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId && x.EmployeeId == objOnboarding_EmployeeHelpDeskTicket.EmployeeId))
                {
                    return Json(new { code = false, Message = "You are not allowed to save this ticket." });
                }

                if (objOnboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId == 0)
                {
                    return Json(new { code = false, Message = "please select helpdesk category." });
                }

                ComposeAndSendMail objSendMail = new ComposeAndSendMail();
                // The reviewer ids come back as one string, which is passed unchanged to the mail
                // sender below.
                string ReviewerEmployeeId = objEmployeeDAL.GetHelpdeskCategoryEmployeeIdsByHelpDeskCategoryId(objOnboarding_EmployeeHelpDeskTicket.HelpDeskCategoryId);
                
                if (ModelState.IsValid)
                {
                    // The activity row records who acted, which may be an agent rather than the
                    // owner, and stores TicketStatus as its remark.
                    Onboarding_EmpHelpDeskTicketActivity objOnboarding_EmpHelpDeskTicketActivity = new Onboarding_EmpHelpDeskTicketActivity();
                    objOnboarding_EmpHelpDeskTicketActivity.EmployeeId = objESSEmployeeId.EmployeeId;
                    objOnboarding_EmpHelpDeskTicketActivity.EmployeeHelpDeskTicketId = objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId;
                    objOnboarding_EmpHelpDeskTicketActivity.Remarks = objOnboarding_EmployeeHelpDeskTicket.TicketStatus;
                    if (objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId == 0)
                    {

                        // A new ticket's id is 0 until the insert returns it, so the activity
                        // takes the returned id; the activity insert must therefore come after
                        // this.
                        objOnboarding_EmpHelpDeskTicketActivity.EmployeeHelpDeskTicketId = objEmployeeDAL.Add_Onboarding_EmployeeHelpDeskTicket(objOnboarding_EmployeeHelpDeskTicket);
                    }
                    else
                    {
                        
                        // On edit the stored issue description replaces the posted one, so both
                        // the update and the mail carry the description as first saved.
                        objOnboarding_EmployeeHelpDeskTicket.IssueDescription= objEmployeeDAL.GetHelpdeskIssueDescription(objOnboarding_EmployeeHelpDeskTicket.EmployeeHelpDeskTicketId);
                        objEmployeeDAL.Update_Onboarding_EmployeeHelpDeskTicket(objOnboarding_EmployeeHelpDeskTicket);

                    }
                    objEmployeeDAL.Add_Onboarding_EmpHelpDeskTicketActivity(objOnboarding_EmpHelpDeskTicketActivity);


                    // Mail is sent only after both writes; if it throws, the catch returns code
                    // false although the ticket and activity are already saved.
                    objSendMail.SendTicketToReviewer_Manager(ReviewerEmployeeId, Convert.ToString(objOnboarding_EmployeeHelpDeskTicket.EmployeeId), objOnboarding_EmployeeHelpDeskTicket.IssueDescription, objOnboarding_EmployeeHelpDeskTicket.TicketStatus);
                    return Json(new { code = true, url = Url.Action("Index", "Profile") });
                }
                else
                {
                    // Flattens all model errors into one newline-separated message.
                    var message = string.Join(Environment.NewLine, ModelState.Values.SelectMany(v => v.Errors).Select(e => e.ErrorMessage));
                    return Json(new { code = false, Message = message });
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a DAL failure, comes back as code false with its
                // message instead of an error page.
                return Json(new { code = false, Message = ex.Message });
            }
        }



        public JsonResult Delete(int EmployeeHelpDeskTicketId = 0)
        {
            try
            {

                var objESSEmployeeId = Session["objESSEmployee"] as ESSEmployee;
                var dataItem = new EmployeeDAL().Get_Onboarding_EmployeeHelpDeskTicketDetails(EmployeeHelpDeskTicketId);
                // Only the owner may delete. A missing ticket is refused, and so is a ticket owned
                // by another employee, even one raised to the current employee as an agent.
                if (dataItem == null || dataItem.EmployeeId != objESSEmployeeId.EmployeeId)
                {
                    return Json(new { code = false, Message = "You are not allowed to delete this ticket." }, JsonRequestBehavior.AllowGet);
                }

                var rd = new EmployeeDAL().DeleteOnboarding_EmployeeHelpDeskTicket(EmployeeHelpDeskTicketId);


                // Whatever the DAL's delete returns is passed to the client as Message.
                return Json(new { code = true, Message = rd }, JsonRequestBehavior.AllowGet);

            }
            catch (Exception ex)
            {

                return Json(new { code = false, Message = ex.Message }, JsonRequestBehavior.AllowGet);

            }
        }
    }
}

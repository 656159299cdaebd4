/*
 * Returns the help-desk ticket activity view, with no model or data.
 */
using System.Web;
using System.Web.Mvc;

namespace SmartOfficePayroll.Controllers
{
    public class EmpHelpDeskTicketActivityController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}

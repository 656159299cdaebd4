/*
 * Sets the portal's MVC routing: requests for .axd handlers are skipped, and other URLs map to a
 * controller, an action and an optional id.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace SmartOfficePayroll
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            // Lets .axd handlers serve their own requests.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // The portal opens on the login page (MvcApplication1.Controllers.LoginController.Login).
            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Login", action = "Login", id = UrlParameter.Optional });
        }
    }
}

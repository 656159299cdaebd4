/*
 * Registers the single Web API route. Because {action} is in the template, the method is picked by
 * name from the URL, and id may be left out.
 */
using System.Web.Http;

namespace SmartOfficePayroll
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // FilterDateController (an ApiController): api/FilterDate/GetFilterFromAndToDate?APIAccountName=...
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{action}/{id}",
                defaults: new { id = RouteParameter.Optional });
        }
    }
}

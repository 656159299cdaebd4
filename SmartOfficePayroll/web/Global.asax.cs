/*
 * Sets up the portal once at start, in this order: logging, the multi-domain connection string,
 * areas, Web API, filters and MVC routes.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace SmartOfficePayroll
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // The controllers log through log4net; its appenders are in Web.config.
            log4net.Config.XmlConfigurator.Configure();
            new ralroNor.Data_Access_Layler.SettingsDAL().UpdateMultiDomainConnectionString(System.Configuration.ConfigurationManager.ConnectionStrings["MultiDomain"].ConnectionString);
            AreaRegistration.RegisterAllAreas();
            // Web API is registered before the MVC routes, so api/... URLs reach its route first.
            GlobalConfiguration.Configure(WebApiConfig.Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}

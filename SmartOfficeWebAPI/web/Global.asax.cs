using System.Web;
using System.Web.Http;

namespace SmartOffice__WebAPI
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // The controllers log through log4net ("PushDataCollectorLogger"); its appenders are in Web.config.
            log4net.Config.XmlConfigurator.Configure();
            GlobalConfiguration.Configure(config =>
            {
                // Each controller answers a POST at api/<controller>, e.g. api/SetIdentify and api/TaskInfo.
                config.Routes.MapHttpRoute(
                    name: "DefaultApi",
                    routeTemplate: "api/{controller}/{id}",
                    defaults: new { id = RouteParameter.Optional });
            });
        }
    }
}

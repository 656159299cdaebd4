using System;
using System.Web;

namespace ASP
{
    /// <summary>
    /// The site's application class. Pages reach it through Context.ApplicationInstance.
    /// </summary>
    public class global_asax : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
        }
    }
}

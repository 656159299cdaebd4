/*
 * The assembly attribute makes OWIN run Startup when the app starts, and Configuration adds no
 * middleware.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.Owin;
using Owin;

[assembly: OwinStartup(typeof(SmartOfficePayroll.Controllers.Startup))]
namespace SmartOfficePayroll.Controllers
{
    public class Startup
    {
        /// <summary>
        /// OWIN calls this once with the pipeline builder when the host starts.
        /// </summary>
        public void Configuration(IAppBuilder app)
        {
            
        }
    }

}

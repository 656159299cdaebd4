/*
 * Pushes a parameterless Send call to all connected clients of this hub through the global hub
 * context.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using System.Web;

namespace SmartOfficePayroll.Controllers
{
    [HubName("MyHub")]
    public class MyHub : Hub
    {
        // this function is used to broadcast message.
        public void Send()
        {
            IHubContext hubContext = GlobalHost.ConnectionManager.GetHubContext<MyHub>();
            hubContext.Clients.All.Send();
        }
    }
}

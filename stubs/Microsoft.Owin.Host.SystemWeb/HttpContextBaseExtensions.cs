// Stand-in for Microsoft.Owin.Host.SystemWeb (not served): HttpContextBase.GetOwinContext(), which the MVC login
// controller and its ChallengeResult call. As under the real host with an empty Startup (no authentication
// middleware), each request gets one OWIN environment whose "server.User" is the request's user, and the
// Microsoft.Owin context over it answers: nobody is signed in through OWIN, challenges and sign-ins reach no provider.
using System.Collections.Generic;
using Microsoft.Owin;

namespace System.Web
{
    public static class HttpContextBaseExtensions
    {
        const string EnvironmentKey = "owin.Environment";

        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            if (context == null) throw new ArgumentNullException("context");
            var environment = context.Items[EnvironmentKey] as IDictionary<string, object>;
            if (environment == null)
            {
                environment = new Dictionary<string, object>(StringComparer.Ordinal);
                environment["owin.Version"] = "1.0";
                environment["server.User"] = context.User;
                context.Items[EnvironmentKey] = environment;
            }
            return new OwinContext(environment);
        }
    }
}

using System.Web;
using System.Web.Mvc;
using Microsoft.Owin.Security;

namespace SmartOfficePayroll.App_Start
{
    // Starts an external sign-in (e.g. "Google") through the OWIN authentication manager; it comes back to
    // redirectUri. Without a provider to take the challenge the answer stays 401 (not signed in).
    public class ChallengeResult : HttpUnauthorizedResult
    {
        public ChallengeResult(string provider, string redirectUri)
        {
            LoginProvider = provider;
            RedirectUri = redirectUri;
        }

        public string LoginProvider { get; set; }
        public string RedirectUri { get; set; }

        public override void ExecuteResult(ControllerContext context)
        {
            var properties = new AuthenticationProperties { RedirectUri = RedirectUri };
            context.HttpContext.GetOwinContext().Authentication.Challenge(properties, LoginProvider);
            base.ExecuteResult(context);
        }
    }
}

// Stand-in for ASP.NET Identity (Microsoft.AspNet.Identity.Core and .Owin, not served): the external sign-in data
// the MVC login controller reads after a Google sign-in. It asks the OWIN authentication manager for the external
// cookie identity, as the real extension does; no sign-in provider runs here, so the answer is "not signed in" (null).
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin.Security;

namespace Microsoft.AspNet.Identity
{
    public static class DefaultAuthenticationTypes
    {
        public const string ExternalCookie = "ExternalCookie";
    }
}

namespace Microsoft.AspNet.Identity.Owin
{
    public class ExternalLoginInfo
    {
        public string DefaultUserName { get; set; }
        public string Email { get; set; }
    }

    public static class AuthenticationManagerExtensions
    {
        public static async Task<ExternalLoginInfo> GetExternalLoginInfoAsync(this IAuthenticationManager manager)
        {
            AuthenticateResult result = await manager.AuthenticateAsync(DefaultAuthenticationTypes.ExternalCookie);
            if (result == null || result.Identity == null) return null;
            Claim email = result.Identity.FindFirst(ClaimTypes.Email);
            Claim name = result.Identity.FindFirst(ClaimTypes.Name);
            return new ExternalLoginInfo
            {
                Email = email != null ? email.Value : null,
                DefaultUserName = name != null ? name.Value.Replace(" ", "") : null
            };
        }
    }
}

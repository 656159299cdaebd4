/*
 * Extends WebClient so cookies persist across its requests. Each HttpWebRequest the client creates
 * gets the shared container, and each HTTP response's cookies are copied back into it, so a cookie
 * received on one call is sent on the next. Non-HTTP requests and responses pass through
 * untouched.
 */
using System;
using System.Net;

namespace TorroTec.Models
{
    public class WebClientCookies : WebClient
    {
        CookieContainer container = new CookieContainer();
        public CookieContainer CookieContainer
        {
            get { return container; }
            set { container = value; }
        }
        /// <summary>
        /// The passed container replaces the one made by the field initializer, so several clients
        /// can share one cookie session.
        /// </summary>
        public WebClientCookies(CookieContainer container)
        {
            this.container = container;
        }
        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
                httpRequest.CookieContainer = container;
            return request;
        }
        /// <summary>
        /// Both the asynchronous and the synchronous response paths are overridden, so cookies are
        /// captured whichever way a call is made.
        /// </summary>
        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
        {
            WebResponse response = base.GetWebResponse(request, result);
            ReadCookies(response);
            return response;
        }
        protected override WebResponse GetWebResponse(WebRequest request)
        {
            WebResponse response = base.GetWebResponse(request);
            ReadCookies(response);
            return response;
        }
        private void ReadCookies(WebResponse r)
        {
            var response = r as HttpWebResponse;
            if (response != null)
            {
                CookieCollection cookies = response.Cookies;
                container.Add(cookies);
            }
        }
    }
}

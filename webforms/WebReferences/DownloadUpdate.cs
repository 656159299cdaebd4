// Client proxy of the "DownloadUpdate" web reference (the product's update/licence web service, WebService1.asmx),
// as the web reference generated it. The login page only builds it and sets Timeout and Url; it calls no operation,
// so the proxy carries none.
namespace DownloadUpdate
{
    [System.Web.Services.WebServiceBinding(Name = "WebService1Soap", Namespace = "http://tempuri.org/")]
    public partial class WebService1 : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public WebService1()
        {
            this.Url = "http://portal.example/elicense/webservice1.asmx";
        }
    }
}

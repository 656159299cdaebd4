// Stand-in for Microsoft.Owin.Security (Katana; the package is not served): the data protection interfaces that
// Microsoft.AspNet.SignalR.Core 2.4.1 names (DataProtectionProviderProtectedData keeps an IDataProtectionProvider
// and protects its tokens through the IDataProtector it creates). The version is the one SignalR.Core asks for.
[assembly: System.Reflection.AssemblyVersion("2.1.0.0")]

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);

        byte[] Unprotect(byte[] protectedData);
    }

    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }
}

// Stand-in for the OWIN interface IAppBuilder (package Owin, not served): the MVC project's Startup.Configuration
// takes one. Nothing here hosts an OWIN pipeline; the interface carries only what the callers use (nothing yet).
namespace Owin
{
    public interface IAppBuilder
    {
    }
}

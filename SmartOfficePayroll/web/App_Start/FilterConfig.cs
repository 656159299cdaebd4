using System.Web.Mvc;

namespace SmartOfficePayroll
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            // An unhandled exception shows Views/Shared/Error.cshtml when custom errors are on.
            filters.Add(new HandleErrorAttribute());
        }
    }
}

// Plain stand-in for Kendo UI for ASP.NET MVC (Kendo.Mvc), written from its callers: the grid's read request,
// the [DataSourceRequest] attribute whose binder fills it from the posted values, and the result sent back.
using System.Collections;
using System.Collections.Generic;
using System.Web.Mvc;

namespace Kendo.Mvc.UI
{
    /// <summary>What the grid asks for: the page, its size, the sorts and the filters.</summary>
    public class DataSourceRequest
    {
        public DataSourceRequest()
        {
            Page = 1;
            Sorts = new List<SortDescriptor>();
            Filters = new List<IFilterDescriptor>();
        }

        /// <summary>1-based page number.</summary>
        public int Page { get; set; }

        /// <summary>Rows per page; 0 means all rows.</summary>
        public int PageSize { get; set; }

        public IList<SortDescriptor> Sorts { get; set; }

        public IList<IFilterDescriptor> Filters { get; set; }
    }

    /// <summary>Binds a DataSourceRequest action parameter with DataSourceRequestModelBinder.</summary>
    public class DataSourceRequestAttribute : CustomModelBinderAttribute
    {
        public override IModelBinder GetBinder()
        {
            return new DataSourceRequestModelBinder();
        }
    }

    /// <summary>
    /// Reads the values the grid sends with a read request: page, pageSize, sort ("Member-asc~Other-desc") and
    /// filter ("Member~eq~'x'~and~Other~contains~'y'").
    /// </summary>
    public class DataSourceRequestModelBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            DataSourceRequest request = new DataSourceRequest();

            int number;
            string value = GetValue(bindingContext, "page");
            if (int.TryParse(value, out number))
            {
                request.Page = number;
            }
            value = GetValue(bindingContext, "pageSize");
            if (int.TryParse(value, out number))
            {
                request.PageSize = number;
            }
            request.Sorts = SortDescriptor.ParseList(GetValue(bindingContext, "sort"));
            request.Filters = FilterParser.ParseList(GetValue(bindingContext, "filter"));
            return request;
        }

        private static string GetValue(ModelBindingContext bindingContext, string key)
        {
            ValueProviderResult result = bindingContext.ValueProvider.GetValue(key);
            return result == null ? null : result.AttemptedValue;
        }
    }

    /// <summary>One page of rows and the count of all rows that pass the filters.</summary>
    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }

        public int Total { get; set; }
    }
}

// Plain stand-in for the ReportViewer web forms control (Microsoft.Reporting.WebForms), written from its callers:
// a named data source, a named parameter and a render warning.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>Data for one dataset of the report: a DataTable or DataView.</summary>
    public class ReportDataSource
    {
        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    /// <summary>A named report parameter and its value.</summary>
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new StringCollection();
            Values.Add(value);
        }

        public string Name { get; set; }

        public StringCollection Values { get; private set; }
    }

    /// <summary>Something Render could not do as the report file asks.</summary>
    public class Warning
    {
        internal Warning(string code, string message)
        {
            Code = code;
            Message = message;
        }

        public string Code { get; private set; }

        public string Message { get; private set; }
    }
}

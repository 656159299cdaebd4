// Plain stand-in for the ReportViewer web forms control (Microsoft.Reporting.WebForms), written from its callers.
// The report layout (.rdlc) is not rendered: Render writes the bound data sources and parameters as plain rows,
// CSV for the Excel and CSV formats and an HTML page (which says so) for every other format.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// Holds the bound data sources and parameters; Render and WriteHtml (which ReportViewer calls
    /// for its content) both list them, reading each source through ReadRows.
    /// </summary>
    public class LocalReport
    {
        private readonly ReportDataSourceCollection dataSources = new ReportDataSourceCollection();
        private readonly List<ReportParameter> parameters = new List<ReportParameter>();

        public string ReportPath { get; set; }

        /// <summary>
        /// Stored but never read here; in ReportViewer it decides whether external images in the
        /// layout are shown.
        /// </summary>
        public bool EnableExternalImages { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return dataSources; }
        }

        /// <summary>Sets the parameters; one set again under the same name takes the new value.</summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                if (parameter == null)
                {
                    continue;
                }
                // Any name is accepted here; ReportViewer throws when a parameter is not defined
                // in the report.
                this.parameters.RemoveAll(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase));
                this.parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Renders the bound data: "Excel", "EXCELOPENXML" and "CSV" give CSV text, any other format (HTML, PDF,
        /// Word, Image) an HTML page that says it is a plain data rendering.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // Neither deviceInfo nor a missing ReportPath affects rendering here, while
            // ReportViewer applies the device info settings and throws when no report definition
            // is set.
            string name = (format ?? "").Trim().ToUpperInvariant();
            streams = new string[0];
            warnings = new[] { new Warning("rsPlainDataRendering", "The layout of " + ReportName + " is not applied; " + (format ?? "") + " is given as a plain data rendering.") };
            encoding = "utf-8";

            if (name == "EXCEL" || name == "EXCELOPENXML" || name == "CSV")
            {
                mimeType = "text/csv";
                fileNameExtension = "csv";
                StringBuilder csv = new StringBuilder();
                WriteCsv(csv);
                return new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes(csv.ToString())).ToArray();
            }

            mimeType = "text/html";
            fileNameExtension = "html";
            using (StringWriter html = new StringWriter(CultureInfo.InvariantCulture))
            {
                WriteHtml(html, true);
                return Encoding.UTF8.GetBytes(html.ToString());
            }
        }

        private string ReportName
        {
            get { return string.IsNullOrWhiteSpace(ReportPath) ? "the report" : Path.GetFileNameWithoutExtension(ReportPath); }
        }

        /// <summary>Writes the report as HTML: a whole page, or only its content (for the ReportViewer control).</summary>
        internal void WriteHtml(TextWriter writer, bool wholePage)
        {
            if (wholePage)
            {
                writer.Write("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\" /><title>" + Html(ReportName) + "</title>");
                writer.Write("<style>table{border-collapse:collapse;margin-bottom:1em}th,td{border:1px solid #999;padding:2px 6px;text-align:left}</style></head><body>\n");
            }
            writer.Write("<div class=\"plain-report\">\n<h1>" + Html(ReportName) + "</h1>\n");
            writer.Write("<p><em>Plain data rendering: the report layout is not applied; its data sources and parameters are listed as rows.</em></p>\n");
            if (parameters.Count > 0)
            {
                writer.Write("<h2>Parameters</h2>\n<table><tr><th>Parameter</th><th>Value</th></tr>\n");
                foreach (ReportParameter parameter in parameters)
                {
                    writer.Write("<tr><td>" + Html(parameter.Name) + "</td><td>" + Html(ParameterValue(parameter)) + "</td></tr>\n");
                }
                writer.Write("</table>\n");
            }
            foreach (ReportDataSource source in dataSources)
            {
                List<string> columns;
                List<object[]> rows;
                ReadRows(source.Value, out columns, out rows);
                writer.Write("<h2>" + Html(source.Name) + "</h2>\n<table><tr>");
                foreach (string column in columns)
                {
                    writer.Write("<th>" + Html(column) + "</th>");
                }
                writer.Write("</tr>\n");
                foreach (object[] row in rows)
                {
                    writer.Write("<tr>");
                    foreach (object value in row)
                    {
                        writer.Write("<td>" + Html(Text(value)) + "</td>");
                    }
                    writer.Write("</tr>\n");
                }
                writer.Write("</table>\n<p>" + rows.Count.ToString(CultureInfo.InvariantCulture) + " row(s)</p>\n");
            }
            writer.Write("</div>\n");
            if (wholePage)
            {
                writer.Write("</body></html>\n");
            }
        }

        private void WriteCsv(StringBuilder csv)
        {
            if (parameters.Count > 0)
            {
                csv.Append(CsvLine(new[] { "Parameter", "Value" }));
                foreach (ReportParameter parameter in parameters)
                {
                    csv.Append(CsvLine(new[] { parameter.Name, ParameterValue(parameter) }));
                }
                csv.Append("\r\n");
            }
            foreach (ReportDataSource source in dataSources)
            {
                List<string> columns;
                List<object[]> rows;
                ReadRows(source.Value, out columns, out rows);
                csv.Append(CsvLine(new[] { source.Name }));
                csv.Append(CsvLine(columns));
                foreach (object[] row in rows)
                {
                    csv.Append(CsvLine(row.Select(Text)));
                }
                csv.Append("\r\n");
            }
        }

        private static string ParameterValue(ReportParameter parameter)
        {
            return string.Join(", ", parameter.Values.Cast<string>());
        }

        private static string CsvLine(IEnumerable<string> fields)
        {
            return string.Join(",", fields.Select(field =>
            {
                field = field ?? "";
                return field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + field.Replace("\"", "\"\"") + "\"" : field;
            })) + "\r\n";
        }

        private static string Html(string text)
        {
            return WebUtility.HtmlEncode(text ?? "");
        }

        private static string Text(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return "";
            }
            byte[] bytes = value as byte[];
            if (bytes != null)
            {
                return "[" + bytes.Length.ToString(CultureInfo.InvariantCulture) + " bytes]";
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Reads a data source value (a DataTable or DataView, as the report pages bind) as columns and rows.</summary>
        private static void ReadRows(object value, out List<string> columns, out List<object[]> rows)
        {
            columns = new List<string>();
            rows = new List<object[]>();
            if (value == null)
            {
                return;
            }

            DataTable table = value as DataTable;
            DataView view = value as DataView;
            if (table == null && view == null)
            {
                // ReportViewer also accepts other sources, such as any IEnumerable of objects;
                // here those throw.
                throw new NotSupportedException("A report data source must be a DataTable or a DataView, not " + value.GetType().FullName + ".");
            }
            DataTable schema = table ?? view.Table;
            columns.AddRange(schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            IEnumerable<DataRow> dataRows = table != null
                ? table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                : view.Cast<DataRowView>().Select(r => r.Row);
            foreach (DataRow row in dataRows)
            {
                rows.Add(row.ItemArray);
            }
        }
    }
}

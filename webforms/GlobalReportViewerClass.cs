using System.Collections.Generic;
using Microsoft.Reporting.WebForms;

/// <summary>
/// What a report page hands on, through Session["objGlobalReportViewerClass"], to the page that shows or downloads
/// it: the report's name, format, data sources and parameters, or the path and name of a generated Excel/CSV file.
/// </summary>
public class GlobalReportViewerClass
{
    public string ReportName { get; set; }
    public string ReportFormat { get; set; }

    public ReportDataSource ReportDataSource1 { get; set; }
    public ReportDataSource ReportDataSource2 { get; set; }

    public ReportParameter objReportParameter { get; set; }
    public List<ReportParameter> objReportParameterList { get; set; }

    public ReportParameter RpEmployeeHeaderText { get; set; }
    public ReportParameter RpEmpCodeHeaderText { get; set; }
    public ReportParameter RpEmpNameHeaderText { get; set; }
    public ReportParameter RpCompanyHeaderText { get; set; }
    public ReportParameter RpDepartmentHeaderText { get; set; }
    public ReportParameter RpCategoryHeaderText { get; set; }
    public ReportParameter RpGradeHeaderText { get; set; }
    public ReportParameter RpTeamHeaderText { get; set; }
    public ReportParameter RpEmploymentTypeHeaderText { get; set; }
    public ReportParameter RpDesignationHeaderText { get; set; }

    /// <summary>Virtual path of a generated file (e.g. ~/FileUpload_PostedFile/x.csv).</summary>
    public string ExcelFilePath { get; set; }
    public string ExcelFileName { get; set; }
}

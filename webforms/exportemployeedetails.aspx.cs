/*
 * Serves employee data as a CSV download, picking the export from the ActionName query value. Each
 * export asks EmployeeDAL for the data, writes it to a file under FileUpload_PostedFile, then
 * clears the response, sets CSV attachment headers, streams that file and ends the response. The
 * main export uses a timestamped file name, while the other-details exports share one fixed name
 * that each run overwrites.
 */
using System;
using System.IO;
using System.Data;
using ralroNor;
using System.Data.SqlClient;

public class ExportEmployeeDetails : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

        // Only the exact, case-sensitive value "ExportEmployeeDetails" picks the main export. Any
        // other value goes to the other-details export, and a missing value makes Equals throw on
        // null.
        if (Request.QueryString["ActionName"].Equals("ExportEmployeeDetails"))
        { ExportEmployeesDetails(); }
        else
        {
            ExportEmployeeOtherDetails();
        }
    }
    public void ExportEmployeesDetails()
    {
        ralroNor.Data_Access_Layler.EmployeeDAL EmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();

        string lstrValue = "";

        lstrValue = EmployeeDAL.ExportEmployeeDetails();
        // Drops only the last newline, so "a\nb\n" becomes "a\nb" and the saved file has no
        // trailing blank line.
        if (lstrValue.EndsWith("\n"))
        {
            lstrValue = lstrValue.Remove(lstrValue.LastIndexOf("\n"));
        }

        string[] Employeedetailarray = lstrValue.Split('\n');

        // The second-resolution timestamp keeps each export's file name distinct unless two runs
        // fall in the same second.
        string fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_EmployeeDetails_Export.csv";

        File.WriteAllText(Server.MapPath("FileUpload_PostedFile//") + fileName, lstrValue);
        Response.Clear();
        Response.ContentType = "application/CSV";
        Response.AddHeader("content-disposition", "attachment; filename=\"" + fileName + "\"");
        Response.WriteFile(Server.MapPath("FileUpload_PostedFile//") + fileName);
        Response.End();
    }


    public void ExportEmployeeOtherDetails()
    {
        ralroNor.Data_Access_Layler.EmployeeDAL EmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();

        string lstrValue = "";

        lstrValue = EmployeeDAL.ExportEmployeeOtherDetails();
        if (lstrValue.EndsWith("\n"))
        {
            lstrValue = lstrValue.Remove(lstrValue.LastIndexOf("\n"));
        }

        string[] Employeedetailarray = lstrValue.Split('\n');

        // WriteAllLines ends every line with a newline, so the file gets its trailing line break
        // back.
        System.IO.File.WriteAllLines(Server.MapPath("FileUpload_PostedFile//") + "EmployeeOtherDetails.csv", Employeedetailarray);
        Response.Clear();
        Response.ContentType = "application/CSV";
        Response.AddHeader("content-disposition", "attachment; filename=\"EmployeeOtherDetails.csv\"");
        Response.WriteFile(Server.MapPath("FileUpload_PostedFile//") + "EmployeeOtherDetails.csv");
        Response.End();
    }
   
    public void ExportEmployeeOtherDetailsDataTable()
    {
        ralroNor.Data_Access_Layler.EmployeeDAL EmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();

        DataTable ExcelDataTable = EmployeeDAL.ExportEmployeeOtherDetailsDatatable();
        string FileName = "EmployeeOtherDetails.csv";
        string Path = AppDomain.CurrentDomain.BaseDirectory + "FileUpload_PostedFile\\" + FileName;
        ralroNor.CreateExcelFile.CreateExcelDocument(ExcelDataTable, Path);
        Response.Clear();
        Response.ContentType = "application/CSV";
        Response.AddHeader("content-disposition", "attachment; filename=\"EmployeeOtherDetails.csv\"");
        Response.WriteFile(Server.MapPath("FileUpload_PostedFile//") + "EmployeeOtherDetails.csv");
        Response.End();
    }
}

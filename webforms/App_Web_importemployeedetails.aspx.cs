/*
 * Runs a dialog page that imports employee records from an uploaded comma-separated file and
 * exports working employees' profile data to an XLSX file. The ActionName query-string value picks
 * the mode on each request: it titles the dialog, chooses the sample file linked for download,
 * decides which importer the Import button runs, and titles every alert. The main importer reads
 * the uploaded file as text and checks its header and date columns. It then builds one Hashtable
 * per row for EmployeeDAL and gathers row errors into a single summary alert. The other-details
 * importer reads its file through the Jet OLE DB text driver instead, and the export passes the
 * generated file to a report page through session state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using ralroNor;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;
using System.Data;
using System.IO;
using System.Text;
using System.Data.OleDb;

/// <summary>
/// Holds the dialog's controls and handlers; beyond the controls it has no fields, so every request
/// reads ActionName from the query string again and takes the user from Session["objSystemUser"].
/// </summary>
public class ImportEmployeeDetails : System.Web.UI.Page
{
    protected Telerik.Web.UI.RadScriptManager RadScriptManager1;
    protected Telerik.Web.UI.RadWindowManager RadWindowManager1;
    protected Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
    protected Telerik.Web.UI.RadAjaxLoadingPanel ralp;
    protected System.Web.UI.WebControls.HyperLink lnk_FileFormat;
    /// <summary>
    /// Upload control; the handlers read only its first uploaded file, and its temporary-file
    /// lifetime is set on first load.
    /// </summary>
    protected Telerik.Web.UI.RadAsyncUpload fleup_Path;
    protected System.Web.UI.WebControls.Label Label1;
    protected Telerik.Web.UI.RadButton btn_Import;
    protected Telerik.Web.UI.RadButton btn_ImportSelectedDetails;
    protected Telerik.Web.UI.RadButton btn_ExportProfileDetails;
    protected Telerik.Web.UI.RadButton btn_Close;
    /// <summary>
    /// Ajax panel whose ResponseScripts carry the export redirect back to the browser.
    /// </summary>
    protected Telerik.Web.UI.RadAjaxPanel RadAjaxPanel1;
    /// <summary>
    /// Dialog window titled from ActionName and closed on the client by btn_Close_OnClick.
    /// </summary>
    protected Telerik.Web.UI.RadWindow ImportDialog;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // TimeSpan(hours, minutes, seconds), so uploaded temporary files live 5 h 50 min 50 s;
            // set only on the first, non-postback load.
            fleup_Path.TemporaryFileExpiration = new System.TimeSpan(5, 50, 50);

            // ActionName must be present here; its text becomes the dialog title and also selects
            // the template link below.
            ImportDialog.Title = Request.QueryString["ActionName"].ToString();
            if (Request.QueryString["ActionName"].Equals("ImportEmployeeDetails"))
            {
                // This is deliverate for getting this same page for other operations. 
                lnk_FileFormat.NavigateUrl = "~/CSV File Formats/EmployeeDetails.csv";
            }
            else
            {
                // Any ActionName other than ImportEmployeeDetails gets the other-details template,
                // which matches the importer that btn_Import_OnClick runs for that value.
                lnk_FileFormat.NavigateUrl = "~/CSV File Formats/EmployeesOtherDetails.csv";
            }
        }
    }

    protected void btn_Import_OnClick(object sender, EventArgs e)
    {
        // Same test as in Page_Load, so for a given ActionName the linked template and the
        // importer that runs always belong together.
        if (Request.QueryString["ActionName"].Equals("ImportEmployeeDetails"))
        {
            // This is deliverate for getting this same page for other operations. 
            ImportEmployeesDetails();
        }
        else
        {
            ImportEmployeeOtherDetails();
        }
    }

    protected void btn_ExportProfileDetails_OnClick(object sender, EventArgs e)
    {
        // This is for exporting profile details in excel
        string companyIds = "";
        // Unfiltered query; it stays in use only when companyIds ends up empty, which happens for
        // admin users.
        string sqlCommand = "select EmployeeCode,EmployeeName,PersonaleMailID,ContactNo,BloodGroup,ResidentialAddress as PresentAddress,PermanentAddress,MaritialStatus,AccomodationType,StayingWith,EmergencyContact1Name,EmergencyContact1Number,EmergencyContact1Relation,EmergencyContact2Name,EmergencyContact2Number,EmergencyContact2Relation from Employees where RecordStatus=1 and Status='Working' ";
        SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;
        // Only non-admin users get a company filter built from their CompanyIds.
        if (!Convert.ToBoolean(objSystemUser.IsAdmin))
        {
            if (objSystemUser.CompanyIds.Count > 0)
            {
                foreach (object items in objSystemUser.CompanyIds)
                {
                    companyIds = companyIds + items.ToString() + ",";
                }
            }
            // The trailing 0 closes the comma the loop leaves behind and keeps the list non-empty:
            // CompanyIds {3, 7} gives "3,7,0", and a user with no company IDs gives "0".
            companyIds += "0";
        }
        if (!String.IsNullOrWhiteSpace(companyIds))
        {
            // Same column list with an IN filter; for the example above the clause reads CompanyId
            // in (3,7,0).
            sqlCommand = "select EmployeeCode,EmployeeName,PersonaleMailID,ContactNo,BloodGroup,ResidentialAddress as PresentAddress,PermanentAddress,MaritialStatus,AccomodationType,StayingWith,EmergencyContact1Name,EmergencyContact1Number,EmergencyContact1Relation,EmergencyContact2Name,EmergencyContact2Number,EmergencyContact2Relation from Employees where RecordStatus=1 and Status='Working' and CompanyId in (" + companyIds + ")";
        }

        DataGridDAL dGD = new DataGridDAL();
        DataTable dtReport = dGD.getDataGridRecordsWithSQL(sqlCommand, "");
        // This is to export into excel sheet (XLSX Format)
        string strFileName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + "EmployeeOtherDetails" + ".xlsx";
        // A timestamp to the second goes into the name, so exports made in different seconds do
        // not overwrite each other; the file is written under the application's base directory.
        string FileExcelPath = AppDomain.CurrentDomain.BaseDirectory + "FileUpload_PostedFile\\" + strFileName;
        CreateExcelFile.CreateExcelDocument(dtReport, FileExcelPath);

        GlobalReportViewerClass objGlobalReportViewerClass = new GlobalReportViewerClass();
        // The report object gets the app-relative form of the path, while the physical path above
        // is used only to write the file.
        objGlobalReportViewerClass.ExcelFilePath = "~/FileUpload_PostedFile/" + strFileName;
        objGlobalReportViewerClass.ExcelFileName = strFileName;

        // The viewer object is placed in session before the browser is sent on, and this handler
        // passes the file details to the report page through nothing else.
        Session["objGlobalReportViewerClass"] = objGlobalReportViewerClass;
        // The redirect goes out as client script in the panel's AJAX response rather than as a
        // server-side redirect.
        RadAjaxPanel1.ResponseScripts.Add("window.location.href = 'Reports/ExcelExportReport.aspx'");
    }

    /// <summary>
    /// Sends employees from the first uploaded CSV to EmployeeDAL.ImportEmployee. The file is
    /// saved, read back whole and checked at file level: login columns, header, date columns. It is
    /// then processed line by line. A row with special characters, a device code mismatch, a blank
    /// location or a DOR before its DOJ is skipped with an error. Other rows go to ImportEmployee,
    /// whose non-empty return is an error text. Row errors never stop the loop, so the final alert
    /// gives the success count plus every collected error.
    /// </summary>
    private void ImportEmployeesDetails()
    {
        if (fleup_Path.UploadedFiles.Count > 0)
        {


            Telerik.Web.UI.UploadedFile docFile = fleup_Path.UploadedFiles[0];
            SystemUser objSystemUser = Session["objSystemUser"] as SystemUser;
            string strTimeStap;
            // The saved name joins the original name, a seconds timestamp and the login name, in
            // the form <name>_yyyyMMddHHmmss_<login>.
            strTimeStap = docFile.GetName() + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + objSystemUser.LoginName;
            // Overwrite is true, so a second upload by the same user in the same second replaces
            // the first copy.
            docFile.SaveAs(Server.MapPath("FileUpload_PostedFile//" + strTimeStap), true);
            string readText = File.ReadAllText(Server.MapPath("FileUpload_PostedFile//" + strTimeStap));
            // Splitting on '\n' alone leaves a '\r' at the end of each line of a Windows-style
            // file; later Trim calls and the blank-line test remove or ignore it.
            string[] lines = readText.Split('\n');
            int Importcount = 0;
            StringBuilder strbldErrorString = new StringBuilder();
            SettingsDAL dalSettings = new SettingsDAL();
            // When this setting is true, each row's DeviceCode (column 2) must equal its
            // EmployeeCode (column 0).
            bool IsDeviceCodeSame = dalSettings.GetSettingsScalerBool("MasterSettings", "IsDeviceCodeSame", "");
            // Expected column order; row fields are read by position 0 to 23 in this same order,
            // so 12 is DOJ, 13 DOC, 14 DOB, 19 Status and 20 DOR.
            string required_header = "EmployeeCode,EmployeeName,DeviceCode,Company,Department,Location,Designation,Grade,Team,Category,EmploymentType,Gender,DOJ,DOC,DOB,RFID,UIDNo,PANNo,VoterIdNo,Status,DOR,HolidayGroup,ShiftGroupCode,ReportingManagerList";

            string header = lines[0];

            // A file that still carries the login columns is rejected before any row is read.
            if (header.Contains("LoginName") || header.Contains("LoginPassword"))
            {
                MessageBox("File format has been changed please delete the LoginName(Column P) and LoginPassword(Column Q) column and import the excel again");
                return;
            }

            // The test ignores case and passes whenever the trimmed header appears anywhere inside
            // the required header text, so a header holding only the leading columns, such as
            // EmployeeCode,EmployeeName,DeviceCode, is accepted.
            if (!required_header.ToLower().Trim().Contains(header.ToLower().Trim()))
            {
                MessageBox("Header is Not Correct. The correct order is - " + required_header);
                return;
            }

            // DOJ, DOC and DOB (indexes 12, 13, 14) are checked across all lines in one pass; any
            // returned text stops the whole import before a single row is saved.
            string dateValidatorForImport = CommonFunction.IsValidateDesiredDateFormatYYYYMMDD(lines, new[] { 12, 13, 14 });
            // Line breaks become </br> so each date problem shows on its own line in the HTML
            // alert.
            dateValidatorForImport = dateValidatorForImport.Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(dateValidatorForImport))
            {
                MessageBox(dateValidatorForImport);
                return;
            }

            // Starts at 1 for the header and rises before each processed data line, so the first
            // data row is reported as row 2; skipped blank lines are not counted.
            int counter = 1;
            foreach (string line in lines)
            {

                // This is to handle the error for first time import
                if (line.Contains("LoginName"))
                {
                    // Reaching this stops midway: rows handled earlier have already gone to
                    // ImportEmployee, and no summary alert is shown for them.
                    MessageBox("File format has been changed please delete the LoginName and LoginPassword column and import the excel again");
                    return;
                }

                // Skips header lines in either casing wherever they appear, and also blank lines.
                if (!line.Contains("EmployeeCode,") && !line.Contains("EMPLOYEECODE,")  && line.Trim() != "")
                {
                    counter++;
                    String[] arrLine = line.Split(',');
                    // The whole lowercased line is tested, so one bad field rejects the entire
                    // row.
                    bool IsContainsSpecialCharacter = CommonFunction.IsContainsSpecialCharacter(line.ToLower());
                    if (IsContainsSpecialCharacter)
                    {
                        strbldErrorString.AppendLine("Row Number - " + counter + " Contains Special character. Special characters are not allowed due to security reason.");
                    }
                    else
                    {
                        string EmployeeCodeInDevice = string.Empty;
                        Hashtable hstbl = new Hashtable();
                        string CompanyName = "";
                        string DepartmentName = "";
                        string CategoryName = "";
                        string Status = "";

                        // Apostrophes are removed and whitespace trimmed before the comparison, so
                        // '00123 and 00123 count as equal.
                        string EmployeeCode_DeviceCode = arrLine[2].Replace("'", "").Trim();
                        string EmployeeCode_EmployeeCode = arrLine[0].Replace("'", "").Trim();

                        if (IsDeviceCodeSame && EmployeeCode_DeviceCode != EmployeeCode_EmployeeCode)
                        {
                            strbldErrorString.AppendLine("EmployeeCode and DeviceCode is not same EmployeeCode-" + arrLine[0].ToString().Trim());
                        }
                        else
                        {


                            try
                            {
                                // These try/catch blocks cover rows with fewer fields than the
                                // header: a missing index throws, the value keeps its empty start,
                                // and further down an empty Company, Department or Category
                                // becomes "Default".
                                CompanyName = arrLine[3].Replace("'", "").Trim();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                DepartmentName = arrLine[4].Replace("'", "").Trim();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                CategoryName = arrLine[9].Replace("'", "").Trim();
                            }
                            catch (Exception)
                            {
                            }


                            try
                            {
                                EmployeeCodeInDevice = arrLine[2].Replace("'", "").Trim();
                            }
                            catch (Exception)
                            {
                            }


                            // Location (column 5) is required; a blank value skips this row with
                            // an error.
                            string filterColumn = arrLine[5].Replace("'", "");
                            if (string.IsNullOrWhiteSpace(filterColumn))
                            {
                                strbldErrorString.AppendLine("Location Cannot be blank for EmployeeCode-" + arrLine[0].ToString().Trim());
                            }
                            else
                            {


                                // Each key is added once on every path through the row, since
                                // Hashtable.Add throws on a duplicate key and a catch block only
                                // runs when its try added nothing.
                                hstbl.Add("EmployeeCode", arrLine[0].ToString().Trim());
                                hstbl.Add("EmployeeName", arrLine[1].Replace("'", "").ToString().Trim());
                                hstbl.Add("EmployeeCodeInDevice", arrLine[2].Replace("'", "").ToString().Trim());
                                hstbl.Add("Company", (String.IsNullOrEmpty(CompanyName) ? "Default" : CompanyName));
                                hstbl.Add("Department", (String.IsNullOrEmpty(DepartmentName) ? "Default" : DepartmentName));
                                hstbl.Add("Location", filterColumn);
                                // This is for designation is a empty column
                                try
                                {
                                    hstbl.Add("Designation", arrLine[6].Replace("'", ""));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("Designation", "");
                                }
                                // This is for Grade is a empty column
                                try
                                {
                                    hstbl.Add("Grade", arrLine[7].Replace("'", ""));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("Grade", "");
                                }
                                // This is for Team is a empty column
                                try
                                {
                                    hstbl.Add("Team", arrLine[8].Replace("'", ""));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("Team", "");
                                }
                                hstbl.Add("Category", (String.IsNullOrEmpty(CategoryName) ? "Default" : CategoryName));
                                // This is for EmployementType is a empty column
                                try
                                {
                                    hstbl.Add("EmployementType", arrLine[10].Replace("'", ""));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("EmployementType", "");
                                }

                                // This is for Gender is a empty column
                                try
                                {
                                    hstbl.Add("Gender", arrLine[11].Replace("'", ""));
                                }
                                catch (Exception)
                                {
                                    // A missing Gender column defaults to Male, but a column that
                                    // is present and empty stays empty.
                                    hstbl.Add("Gender", "Male");
                                }

                                try
                                {
                                    // If StrToDateTime throws or the column is missing, the date
                                    // falls back to the text 1900-01-01.
                                    hstbl.Add("DOJ", CommonFunction.StrToDateTime(arrLine[12]));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("DOJ", "1900-01-01");
                                }

                                try
                                {
                                    hstbl.Add("DOC", CommonFunction.StrToDateTime(arrLine[13]));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("DOC", "1900-01-01");
                                }

                                // This is for DOB is a empty column
                                try
                                {
                                    hstbl.Add("DOB", CommonFunction.StrToDateTime(arrLine[14]));
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("DOB", "1900-01-01");
                                }

                                // This is for cardnumber is a empty column
                                try
                                {
                                    // Columns 15 to 18 are only trimmed; unlike the earlier
                                    // columns, their apostrophes are kept.
                                    hstbl.Add("CardNumber", arrLine[15].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("CardNumber", "");
                                }



                                try
                                {
                                    hstbl.Add("UIDNo", arrLine[16].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("UIDNo", "");
                                }


                                try
                                {
                                    hstbl.Add("PANNo", arrLine[17].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("PANNo", "");
                                }


                                try
                                {
                                    hstbl.Add("VoterIdNo", arrLine[18].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("VoterIdNo", "");
                                }


                                try
                                {
                                    // A blank or missing Status becomes Working; the local Status
                                    // copy is kept for the Resigned check after the import call.
                                    if (string.IsNullOrWhiteSpace(arrLine[19].Trim()))
                                    {
                                        Status = "Working";
                                        hstbl.Add("Status", "Working");
                                    }
                                    else
                                    {
                                        Status = arrLine[19].Trim();
                                        hstbl.Add("Status", arrLine[19].Trim());
                                    }
                                }
                                catch (Exception)
                                {
                                    Status = "Working";
                                    hstbl.Add("Status", "Working");
                                }

                                try
                                {
                                    string DOR = arrLine[20].ToString();
                                    if (string.IsNullOrWhiteSpace(DOR))
                                    {
                                        // A blank or unreadable DOR becomes 3000-01-01, so the
                                        // DOR-before-DOJ check below passes for rows without a
                                        // resignation date.
                                        hstbl.Add("DOR", "3000-01-01");
                                    }
                                    else
                                    {
                                        hstbl.Add("DOR", CommonFunction.StrToDateTime(arrLine[20]));
                                    }


                                }
                                catch (Exception)
                                {
                                    hstbl.Add("DOR", "3000-01-01");
                                }

                                // This is for HolidayGroupCode is a empty column
                                try
                                {
                                    hstbl.Add("HolidayGroupCode", arrLine[21].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("HolidayGroupCode", "");
                                }



                                // This is for ShiftGroupCode is a empty column
                                try
                                {
                                    hstbl.Add("ShiftGroupCode", arrLine[22].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("ShiftGroupCode", "");
                                }

                                try
                                {
                                    hstbl.Add("ReportingManagerList", arrLine[23].Trim());
                                }
                                catch (Exception)
                                {
                                    hstbl.Add("ReportingManagerList", "");
                                }

                                // Every imported row is stamped with the importing user and the
                                // current time.
                                hstbl.Add("LastModifiedBy", objSystemUser.LoginName);
                                hstbl.Add("LastUpdatedOn", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                // Both dates are read back as text and parsed with
                                // Convert.ToDateTime under the current culture; with a blank DOR
                                // the check compares 3000-01-01 against the DOJ and the row goes
                                // ahead.
                                string dateofjoining = (hstbl["DOJ"]).ToString();
                                string dateofresignation = (hstbl["DOR"]).ToString();

                                if (Convert.ToDateTime(dateofresignation) < Convert.ToDateTime(dateofjoining))
                                {
                                    strbldErrorString.AppendLine("DOJ Cannot be greater than DOR EmployeeCode-" + hstbl["EmployeeCode"].ToString());
                                }
                                else
                                {
                                    EmployeeDAL dalEmployee = new EmployeeDAL();
                                    // A non-empty return is an error message for this row and is
                                    // collected; an empty return counts as a success in
                                    // Importcount.
                                    string str = dalEmployee.ImportEmployee(hstbl, "");
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        strbldErrorString.AppendLine(str);
                                    }
                                    else
                                    {
                                        Importcount++;
                                    }

                                    // This is for delete the user from device
                                    try
                                    {
                                        DeviceDAL dalDevice = new DeviceDAL();
                                        // This runs after ImportEmployee whether or not it
                                        // reported an error; for Resigned rows it calls
                                        // EmployeeDAL.DeleteEmployeeFromDevice with the device
                                        // code, and any failure is swallowed so the loop goes on.
                                        if (Status == "Resigned")
                                        {
                                            dalEmployee.DeleteEmployeeFromDevice(EmployeeCodeInDevice, true);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // This is for delete the user from device - End
                                }

                            }

                        }




                    }


                }
            }


            // Collected row errors are joined with </br> for the HTML alert.
            string str2 = strbldErrorString.ToString().Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(str2))
            {
                // Partial success: the count of imported rows comes first, then every row error.
                MessageBox("Total " + Importcount.ToString() + " Records Imported Successfully and below error occured for other entries </br> - " + str2);
            }
            else
            {
                MessageBox("Total " + Importcount.ToString() + " Employees Imported Successfully.");
            }
        }



    }


    /// <summary>
    /// Saves the upload under its original file name, overwriting any earlier file of that name,
    /// and leaves all parsing to EmployeeDAL.ImportEmployeeSelectedDetails; the success alert
    /// appears whenever that call returns without throwing.
    /// </summary>
    protected void btn_ImportEmployeesSelectedDetails_OnClick(object sender, EventArgs e)
    {
        if (fleup_Path.UploadedFiles.Count > 0)
        {
            Telerik.Web.UI.UploadedFile docFile = fleup_Path.UploadedFiles[0];
            EmployeeDAL obj = new EmployeeDAL();
            docFile.SaveAs(Server.MapPath("FileUpload_PostedFile//" + docFile.GetName()), true);
            string Argsfilepath = Server.MapPath("FileUpload_PostedFile//" + docFile.GetName());
            obj.ImportEmployeeSelectedDetails(Argsfilepath, docFile.GetName());
            MessageBox(" Employees Imported Successfully.");
        }
    }

    /// <summary>
    /// Reads the other-details CSV through the Jet OLE DB text driver, passes each row's fields by
    /// position 0 to 12 to ImportEmployeeOtherDetails, and counts the rows for which it returns
    /// true.
    /// </summary>
    private void ImportEmployeeOtherDetails()
    {
        if (fleup_Path.UploadedFiles.Count > 0)
        {
            Telerik.Web.UI.UploadedFile docFile = fleup_Path.UploadedFiles[0];
            docFile.SaveAs(Server.MapPath("FileUpload_PostedFile//" + docFile.GetName()));
            string filepath = Server.MapPath("FileUpload_PostedFile//" + docFile.GetName());


            string Argsfilepath = Server.MapPath("FileUpload_PostedFile//" + docFile.GetName());
            DataSet objDataSet = new DataSet("CSV File");

            string path = Argsfilepath;
            // For the Jet text driver the data source is the folder and each file in it is a
            // table; HDR=YES makes the first line the column names, so the header row is not
            // returned as data.
            string connectionString = string.Format("Provider=Microsoft.Jet.OleDb.4.0; Data Source={0};Extended Properties=\"Text;HDR=YES;FMT=Delimited\"", Path.GetDirectoryName(path));
            string commandText = "";
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                // The file name goes in brackets as the table name, so names with spaces or dots
                // still resolve.
                commandText = "SELECT * FROM [" + Path.GetFileName(path) + "]";
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(commandText, connection))
                {
                    adapter.Fill(objDataSet);
                }
            }
            // Fill creates one table; its rows are read strictly by position, so the file's column
            // order must match the template.
            DataTable objDatatable = objDataSet.Tables[0];
            int count = 0;
            foreach (DataRow objDataRow in objDatatable.Rows)
            {

                Hashtable hstbl = new Hashtable();
                // Values go in as the driver typed them, without conversion to strings; DOB is the
                // only parsed field.
                hstbl.Add("EmployeeCode", objDataRow[0]);
                hstbl.Add("FatherName", objDataRow[1]);
                hstbl.Add("MotherName", objDataRow[2]);
                hstbl.Add("ResidentialAddress", objDataRow[3]);
                hstbl.Add("PermanentAddress", objDataRow[4]);
                hstbl.Add("ContactNo", objDataRow[5]);
                hstbl.Add("Email", objDataRow[6]);

                try
                {
                    // An unparseable DOB falls back to the text 1900-01-01, as in the main
                    // importer.
                    hstbl.Add("DOB", CommonFunction.StrToDateTime(objDataRow[7].ToString()));
                }
                catch (Exception)
                {
                    hstbl.Add("DOB", "1900-01-01");
                }

                hstbl.Add("PlaceOfBirth", objDataRow[8]);
                hstbl.Add("Nomenee1", objDataRow[9]);
                hstbl.Add("Nomenee2", objDataRow[10]);

                hstbl.Add("Remarks", objDataRow[11]);
                hstbl.Add("BloodGroup", objDataRow[12]);




                EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                // Only a true return counts toward the total; false rows are passed over without
                // any message.
                bool boolStatus = objEmployeeDAL.ImportEmployeeOtherDetails(hstbl);
                if (boolStatus)
                {
                    count++;
                }

            }

            MessageBox("Total " + count + " Employees Imported Successfully.");
        }
    }

    /// <summary>
    /// Queues one delete command for each row the DeleteEmployeesPushDeviceBio source returns for
    /// this device code, unless the IsDeluserMaAsDeorResi setting reads "0".
    /// </summary>
    private void DeleteEmployeeFromDevice(string EmployeeCodeInDevice)
    {
        // This is for Delete User

        SettingsDAL dalSettings = new SettingsDAL();
        string IsDelUserCommandAllowed = dalSettings.GetSettingsScaler("MasterSettings", "IsDeluserMaAsDeorResi", "");

        if (IsDelUserCommandAllowed != "0")
        {
            DataTable dtbl = new DataTable();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            // A null code becomes empty and apostrophes are doubled before the code goes into the
            // filter text.
            objDataGridDAL.getDataGridRecords("DeleteEmployeesPushDeviceBio", "EmployeeCodeInDevice='" + (EmployeeCodeInDevice ?? "").Replace("'", "''") + "'", ref dtbl, "", 0);
            foreach (DataRow dr in dtbl.Rows)
            {
                Hashtable hstbl = new Hashtable();
                // The same command text is used for each returned row; the SerialNumber of that
                // row ties the command to one device, and each entry starts Pending with
                // 1900-01-01 as ExecutionDate.
                string str = "Data DELETE USERINFO PIN=" + EmployeeCodeInDevice;
                hstbl.Add("Title", "Delete User " + EmployeeCodeInDevice);
                hstbl.Add("DeviceCommand", str);

                hstbl.Add("SerialNumber", dr["SerialNumber"].ToString());
                hstbl.Add("Status", "Pending");
                hstbl.Add("CreationDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                hstbl.Add("ExecutionDate", "1900-01-01");
                DeviceDAL objDeviceDAL = new DeviceDAL();
                objDeviceDAL.AddDeviceCommand(hstbl, "");
            }
        }

        // This is for Delete User - End
    }

    private void MessageBox(string str)
    {
        // Shows str in a 400 by 40 RadAlert titled with ActionName; callers convert line breaks to
        // </br> because the alert text is rendered as HTML.
        RadWindowManager1.RadAlert(str, 400, 40, Request.QueryString["ActionName"].ToString(), "");
    } 

    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        // The script runs on the next client-side Sys.Application load, finds the dialog by its
        // rendered ClientID, closes it, and then removes its own handler so it runs once.
        String script = "function f(){$find(\"" + ImportDialog.ClientID + "\").close(); ";
        script += "Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(Page, this.Page.GetType(), "ShowRadWindow", script, true);
    }  
}

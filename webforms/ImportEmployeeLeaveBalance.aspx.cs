/*
 * Imports and exports per-employee leave balances as CSV for the year chosen in drp_Year. On
 * import, the uploaded file is saved and its header's leave-type codes are mapped to leave-type
 * ids. Each data row's employee code is then resolved to an id and checked against the Employee
 * grid table, and one balance per leave column is written through EmployeeLeaveEntryDAL. On
 * export, a header of leave-type codes and one row of balances per employee found in the same
 * table are written to a timestamped file in FileUpload_PostedFile, which the browser is then sent
 * to download.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using ralroNor.Data_Access_Layler;
using Telerik.Web.UI;
using System.Drawing.Printing;

public partial class ImportEmployeeLeaveBalance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Fill the year list only on the first request, so a postback keeps the year the user
            // picked.
            ralroNor.CommonFunction.LoadYear(ref drp_Year);
        }
    }

    protected void btn_Import_OnClick(object sender, EventArgs e)
    {
        ImportEmployeesLeaveBalance();
    }

    private void ImportEmployeesLeaveBalance()
    {
        // With no uploaded file the method does nothing and shows no message.
        if (fleup_Path.UploadedFiles.Count > 0)
            {
                
                UploadedFile myfile = fleup_Path.UploadedFiles[0];
                // The saved copy always gets a .csv extension, and the overwrite flag replaces an
                // earlier upload with the same base name.
                string _savedPath = Server.MapPath("FileUpload_PostedFile//" + Path.GetFileNameWithoutExtension(myfile.GetName()) + ".csv");
                myfile.SaveAs(_savedPath, true);
                // Despite its name, _fileName holds the whole file content.
                string _fileName = System.IO.File.ReadAllText(_savedPath);

                DataGridDAL objDataGridDAL = new DataGridDAL();
                DataTable dtEmployeeList = objDataGridDAL.getDataGridRecords("Employee", "", "", "", "");

                // Sorting the view on EmployeeId lets DataView.Find look employees up by id, since
                // Find searches the sort column.
                dtEmployeeList.PrimaryKey = new DataColumn[] { dtEmployeeList.Columns["EmployeeId"] };
                DataView dtEmployeeListView = new DataView(dtEmployeeList);
                dtEmployeeListView.Sort = "EmployeeId";

                ralroNor.Data_Access_Layler.LeaveTypeDAL objLeaveTypeDAL = new ralroNor.Data_Access_Layler.LeaveTypeDAL();
                EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                // On CRLF files each line keeps a trailing "\r", which is stripped later from
                // leave codes and cell values.
                string[] _fileDetails = _fileName.Split('\n');
                int cellcount = 0;
                // The header is rebuilt with leave ids at the same positions as the file's
                // columns. For example, "EmployeeCode,EmployeeName,CL,SL" becomes
                // "EmployeeCode,EmployeeName,<id of CL>,<id of SL>,". The mapping assumes the two
                // employee columns come first.
                string _headercsv = "EmployeeCode,EmployeeName,";
                foreach (string column in _fileDetails[0].Split(','))
                {
                    if (column != "EmployeeCode" && column != "EmployeeName")
                    {
                        string _leaveId = "";
                        _leaveId = objLeaveTypeDAL.GetLeaveTypeIdByLeaveTypeCode(column.Replace("\r", ""));
                        _headercsv = _headercsv + _leaveId + ",";
                    }
                }

                foreach (string _employeeDetails in _fileDetails)
                {
                    // Skips the header row, blank rows, and rows of exactly seven commas.
                    if (_employeeDetails.Contains("EmployeeCode,") == false && _employeeDetails.Trim() != "" && _employeeDetails.Trim() != ",,,,,,,")
                    {
                        string[] _row = _employeeDetails.Split(',');
                        string employeecode = _row[0].ToString();                        
                        // The check runs on the whole lowercased line. A single bad row stops the
                        // import, rows already written stay written, and the success count is
                        // never shown.
                        bool b = ralroNor.CommonFunction.IsContainsSpecialCharacter(_employeeDetails.ToLower());
                        if (b)
                        {
                            MessageBox("Employee Code - " + _row[0].ToString() + " Contains Special character. Special characters are not allowed due to security reason.");
                            return;
                        }
                        if (employeecode.Trim() != "")
                        {
                            string employeename = _row[1].ToString().Trim();
                            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                            string employeeid = objEmployeeDAL.GetEmployeeIdByEmployeeCode(employeecode);

                            int _empid = Convert.ToInt32(employeeid);
                            if (_empid > 0)
                            {
                                // Find returns -1 when the id is not in the grid table, and such
                                // rows are neither imported nor counted.
                                int _empindex = dtEmployeeListView.Find(_empid);
                                if (_empindex != -1)
                                {
                                    // Each cell from the third column on pairs with the leave id
                                    // at the same index in _headercsv.
                                    for (int colcount = 2; colcount < (_row.Length); colcount++)
                                    {
                                        string _leaveid = _headercsv.Split(',')[colcount].ToString();
                                        double _leaveentrydays = 0;
                                        try
                                        {
                                            // A cell that still fails to parse after removing "\r"
                                            // and "?" is imported as 0, because the exception is
                                            // swallowed. For example, "2.5\r" becomes 2.5 and
                                            // "abc" becomes 0.
                                            _leaveentrydays = Convert.ToDouble(_row[colcount].ToString().Trim().Replace("\r", "").Replace("?", ""));
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        // In full-upload mode the file value is reduced by the
                                        // entry count returned for that employee, leave type and
                                        // year. For example, 10 in the file with a count of 3
                                        // stores 7.
                                        if (chk_IsUploadFull.Checked == true)
                                        {
                                            EmployeeLeaveEntryDAL objEmployeeLeaveCountDAL = new EmployeeLeaveEntryDAL();
                                            double _count = objEmployeeLeaveCountDAL.GetEmployeeLeaveEntryCountByYear(_empid.ToString(), _leaveid.ToString(), drp_Year.Text);
                                            _leaveentrydays = _leaveentrydays - _count;
                                        }
                                        // Columns whose leave code resolved to an empty id or "0"
                                        // are skipped.
                                        if (!string.IsNullOrWhiteSpace(_leaveid) && _leaveid != "0")
                                        {
                                            objEmployeeLeaveEntryDAL.ImportEmployeeLeaveBalanceByEmployeeId(_empid.ToString(), _leaveid, _leaveentrydays, drp_Year.Text, chk_IsOverride.Checked, true);
                                        }
                                    }
                                    // Counts employees processed, not cells.
                                    cellcount = cellcount + 1;
                                }
                            }
                        }
                    }
                }
                MessageBox("Total " + cellcount.ToString() + " Employees Leave Balance Imported Successfully.");
            }
    }

    private void MessageBox(string str)
    {
        lbl_msg.Text = str;
    }

    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        // The startup script closes the RadWindow on the next client load and then removes its own
        // handler, so it runs once.
        string script = "function f(){$find(\"" + RadWindow_ImportLeaves.ClientID + "\").close(); Sys.Application.remove_load(f);} Sys.Application.add_load(f);";
        ScriptManager.RegisterStartupScript(Page, Page.GetType(), "CloseRadWindow", script, true);
    }

    protected void btn_Export_Click(object sender, EventArgs e)
    {
        ExportEmployeesLeaveBalance();
    }

    public void ExportEmployeesLeaveBalance()
    {
        ralroNor.Data_Access_Layler.EmployeeDAL objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
        ralroNor.Data_Access_Layler.LeaveTypeDAL objLeaveTypeDAL = new ralroNor.Data_Access_Layler.LeaveTypeDAL();
        ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL = new ralroNor.Data_Access_Layler.EmployeeLeaveEntryDAL();

        StringBuilder csvStr = new StringBuilder();
        string _header = "";

        _header = _header + "EmployeeCode,EmployeeName,";
        List<string> employeeids = objEmployeeDAL.GetDistinctEmployeeIds();
        // Each entry has the form "id$code", so index 0 is the id and index 1 is the code.
        List<string> collLeavetypes = objLeaveTypeDAL.GetLeaveTypeswithLeaveTypecodes("LeaveTypeId>2");

        foreach (string leaveid in collLeavetypes)
        {
            string code = leaveid.Split('$')[1];
            _header = _header + code + ",";
        }
        // Drops the trailing comma left by the loop.
        _header = _header.Remove(_header.LastIndexOf(','));
        csvStr.AppendLine(_header);
        DataGridDAL objDataGridDAL = new DataGridDAL();
        DataTable dtEmployeeList = objDataGridDAL.getDataGridRecords("Employee", "", "", "", "");

        dtEmployeeList.PrimaryKey = new DataColumn[] { dtEmployeeList.Columns["EmployeeId"] };
        DataView dtEmployeeListView = new DataView(dtEmployeeList);
        dtEmployeeListView.Sort = "EmployeeId";
        int cellcount = 0;
        foreach (string employeeid in employeeids)
        {
            // Only employees present in the grid table produce an output row.
            int index = dtEmployeeListView.Find(employeeid);
            if (index != -1)
            {
                objEmployeeDAL = new ralroNor.Data_Access_Layler.EmployeeDAL();
                ralroNor.ClassObj.Staff objStaff = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt64(employeeid));

                string staffcode = objStaff.StaffCode;
                string staffname = objStaff.StaffName;
                string location = objStaff.Location;

                objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                string _record = "";

                // _record is empty here, so adding it twice contributes nothing.
                _record = _record + _record + staffcode + "," + staffname + ",";

                foreach (string leaveid in collLeavetypes)
                {
                    string leaveid1 = leaveid.Split('$')[0];
                    string entrydays = "";

                    // Export reads drp_Year.SelectedValue, while import passes drp_Year.Text.
                    entrydays = objEmployeeLeaveEntryDAL.getemployeeLeaveBalanceByLeaveTypeIdEmployeeId(employeeid, leaveid1, drp_Year.SelectedValue.ToString()).ToString();

                    _record = _record + entrydays + ",";
                }
                // Removes the trailing comma. With no leave types, this is the comma after the
                // name.
                _record = _record.Remove(_record.LastIndexOf(','));
                csvStr.AppendLine(_record);
                cellcount = cellcount + 1;
            }
        }
        // The name is timestamped to the second, and any same-named file is deleted before the
        // content is written.
        string fileName = "EmployeeLeaveBalance_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
        if (System.IO.File.Exists(Server.MapPath("FileUpload_PostedFile//") + fileName))
        {
            System.IO.File.Delete(Server.MapPath("FileUpload_PostedFile//") + fileName);
        }
        System.IO.File.WriteAllText(Server.MapPath("FileUpload_PostedFile//") + fileName, csvStr.ToString());
        GlobalReportViewerClass obj = new GlobalReportViewerClass();
        obj.ExcelFilePath = "~/FileUpload_PostedFile/" + fileName;
        obj.ExcelFileName = fileName;
        // The download details are stored in session before the redirect script is added, so they
        // exist when the browser reaches the export report page.
        Session["objGlobalReportViewerClass"] = obj;
        // The script is returned with the RadAjaxPanel1 response and runs in the browser to
        // navigate to the report page.
        RadAjaxPanel1.ResponseScripts.Add("window.location.href = 'Reports/ExcelExportReport.aspx'");
    }
}

/*
 * Imports employee leave entries from an uploaded CSV file into the leave store. The Import button
 * calls ImportLeaveEntries, which saves the first uploaded file as a .csv under
 * FileUpload_PostedFile. It then checks the date columns of the whole file before touching any
 * row. Each data row is resolved to an employee and a leave type, filtered by gender and
 * availability rules, and saved through one of two EmployeeLeaveEntryDAL methods chosen by the
 * IsUpdateValue app setting. Rejected rows are collected into one summary alert shown through
 * MessageBox, and the Close button closes ImportDialog on the client.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using ralroNor.ClassObj;
using ralroNor;
using ralroNor.Data_Access_Layler;
using Telerik.Web.UI;
using System.Text;

public partial class ImportEmployeeLeaveEntries : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }

    protected void btn_Import_OnClick(object sender, EventArgs e)
    {        
        ImportLeaveEntries();
    }


    private void ImportLeaveEntries()
    {
        bool IsUpdateValue = false;
        // A missing key leaves the flag false; a present value must parse as a boolean or
        // Convert.ToBoolean throws.
        if (ConfigurationManager.AppSettings["IsUpdateValue"] != null)
        {
            IsUpdateValue = Convert.ToBoolean(ConfigurationManager.AppSettings["IsUpdateValue"]);
        }

        // The session user is only used to fill LastModifiedBy on each saved entry.
        ralroNor.ClassObj.SystemUser objUSer = Session["objSystemUser"] as SystemUser;
       // Only the first uploaded file is processed; with no file the method ends without any
       // alert.
       if (fleup_Path.UploadedFiles.Count > 0)
        {
            UploadedFile file = fleup_Path.UploadedFiles[0];
            string uploadFolder = Path.GetFullPath(Server.MapPath("FileUpload_PostedFile"));
            // The uploaded extension is always replaced, so "leaves.txt" is saved as "leaves.csv";
            // GetFullPath resolves the combined path before the folder check.
            string uploadPath = Path.GetFullPath(Path.Combine(uploadFolder, Path.GetFileNameWithoutExtension(file.GetName()) + ".csv"));
            // The trailing separator is trimmed because GetDirectoryName returns the folder
            // without it; the comparison ignores case.
            if (!string.Equals(Path.GetDirectoryName(uploadPath), uploadFolder.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
            {
                MessageBox("Invalid file name");
                return;
            }
            // Overwrite is on, so a later upload with the same base name replaces the earlier
            // file.
            file.SaveAs(uploadPath, true);
            string csvFile = System.IO.File.ReadAllText(uploadPath);
            // Splitting on '\n' alone leaves a trailing '\r' on each line of a Windows file, which
            // is why the last columns are trimmed below.
            string[] csvLines = csvFile.Split('\n');
            StringBuilder sbNotImported = new StringBuilder();
            int successCount = 0;


            // Columns 3 and 4 of every line are checked up front, so one bad date anywhere aborts
            // the import before any row is saved.
            string dateinvalid = CommonFunction.IsValidateDesiredDateFormatYYYYMMDD(csvLines, new int[] { 3, 4 });
            dateinvalid = dateinvalid.Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(dateinvalid))
            {
                MessageBox(dateinvalid);
                return;
            }


            foreach (string csvLine in csvLines)
            {
                // The header row is recognised by containing "EmployeeCode,"; a line holding only
                // "\r" is skipped because of the Trim.
                if (!csvLine.Contains("EmployeeCode,") && csvLine.Trim() != "")
                {
                    string[] csvColumns = csvLine.Split(',');
                    // A hit returns at once: rows already saved stay saved, and no success or
                    // error summary is shown.
                    bool Result = CommonFunction.IsContainsSpecialCharacter(csvLine.ToLower());
                    if (Result == true)
                    {
                        MessageBox("Employee Code - " + csvColumns[0].ToString() + " Contains Special character. Special characters are not allowed due to security reason.");
                        return;
                    }

                    EmployeeLeaveEntryDAL objESDAL = new EmployeeLeaveEntryDAL();
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();

                    // A fresh entry is built per row, so each save call gets lists with exactly
                    // one employee code, id and day count.
                    EmployeeLeaveEntry objES = new EmployeeLeaveEntry();
                    objES.EmployeeCodes = new ArrayList();
                    objES.EmployeeIds = new ArrayList();
                    objES.BetweenDaysCountArray = new ArrayList();
                    // Column 1 is later converted to double for the day count, so a non-numeric
                    // value throws there.
                    objES.LeaveStatus = csvColumns[1];
                    objES.LeaveDuration = 0;
                    Staff objStaff = objEmployeeDAL.GetEmployeeDetailsByEmployeeCode(Convert.ToString(csvColumns[0]));
                    // A StaffId of 0 marks an unknown employee code; the row is recorded as not
                    // imported and skipped.
                    if (objStaff.StaffId == 0)
                    {
                        sbNotImported.AppendLine("Employee " + Convert.ToString(csvColumns[0]) + " is not exists");
                        continue;
                    }
                    int EmployeeId = objStaff.StaffId;

                    LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
                    LeaveType objLeaveType = objLeaveTypeDAL.GetLeaveTypeDetailsByLeaveTypecode((csvColumns[2]).ToString());
                    // An id of 0 means the code was not found; id 2 is rejected with the compoff
                    // message.
                    if (objLeaveType.LeaveTypeId == 0)
                    {
                        sbNotImported.AppendLine("Leave Type " + (csvColumns[2]) + " is not exists");
                        continue;
                    }
                    else if (objLeaveType.LeaveTypeId == 2)
                    {
                        sbNotImported.AppendLine("Compoff Leave Cannot be imported.");
                        continue;
                    }



                    string staffCode = (csvColumns[0]);
                    objES.EmployeeCodes.Add(staffCode);
                    objES.EmployeeIds.Add(EmployeeId.ToString());
                    string Gender = objStaff.Gender;
                    // Leave types marked "All" skip the check; otherwise the staff gender must
                    // match the leave type's gender string exactly.
                    if (objLeaveType.Gender != "All")
                    {
                        if (objLeaveType.Gender != Gender)
                        {
                            sbNotImported.AppendLine(objLeaveType.FullLeaveName + " Leave Type is applicable for " + objLeaveType.Gender + " Employees only. So please select " + objLeaveType.Gender + " Employees only.");
                            continue;
                        }
                    }

                    DateTime DOJ = Convert.ToDateTime(objStaff.DOJ);
                    DateTime DOC = Convert.ToDateTime(objStaff.DOC);
                    // Messages below use the stored StaffCode rather than the CSV text.
                    staffCode = objStaff.StaffCode;


                    string AvailFrom = objLeaveType.AvailFrom;
                    // Both dates are reformatted to yyyy-MM-dd and parsed again wherever they are
                    // compared or passed on.
                    DateTime dateTime = Convert.ToDateTime(csvColumns[3]);
                    string FromDate = dateTime.ToString("yyyy-MM-dd");
                    DateTime dateTime1 = Convert.ToDateTime(csvColumns[4]);
                    string ToDate = dateTime1.ToString("yyyy-MM-dd");
                    if (AvailFrom == "JoiningDate")
                    {
                        // Both ends of the range must be on or after joining; a range starting one
                        // day before DOJ is rejected.
                        if ((Convert.ToDateTime(FromDate) < DOJ) || (Convert.ToDateTime(ToDate) < DOJ))
                        {
                            sbNotImported.AppendLine("Employee Code " + staffCode + " cannot avail this leave type due to AvailFrom 'After Date Of Joining'. Please unselect the Employee " + staffCode + ".");
                            continue;
                        }
                    }

                    if (AvailFrom == "ConfirmationDate")
                    {
                        if ((Convert.ToDateTime(FromDate) < DOC) || (Convert.ToDateTime(ToDate) < DOC))
                        {
                            sbNotImported.AppendLine("Employee Code " + staffCode + " cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'. Please unselect the Employee " + staffCode + ".");
                            continue;
                        }
                    }


                    if (AvailFrom == "AfterEmploymentCompleted")
                    {
                        // A joining date at or before 1900-01-01 is treated as unset and replaced
                        // by the fixed fallback on the next line.
                        if (DOJ <= CommonFunction.ToDateTime("1900-01-01"))
                        {
                            DOJ = Convert.ToDateTime("1980-01-01");
                        }
                        // Service is counted from DOJ to today, not to the leave date; with
                        // AvailAfterDaysEmployment at 180, an employee with 179 days is rejected.
                        int Days = CommonFunction.DateDiff_int(DateInterval.Day, DOJ.ToString("yyyy-MM-dd"), System.DateTime.Now.ToString("yyyy-MM-dd"));
                        if (Days < objLeaveType.AvailAfterDaysEmployment)
                        {
                            sbNotImported.AppendLine("Employee Code " + staffCode + " cannot avail this leave type due to AvailFrom 'After Employment Completion'. Please unselect the Employee " + staffCode + ".");
                            continue;
                        }
                    }




                    // The DAL returns the day count for this employee's range, with LeaveStatus
                    // passed in as a double.
                    double BetweenDays = objESDAL.IsHolidayWeekOffExistsBetweenFindDays(Convert.ToInt32(EmployeeId), Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), Convert.ToDouble(objES.LeaveStatus));
                    objES.BetweenDaysCountArray.Add(BetweenDays.ToString());

                    objES.LeaveTypeId = objLeaveType.LeaveTypeId;
                    objES.LeaveDate = FromDate;
                    objES.ToDate = ToDate;
                    objES.EmployeeLeaveEntryId = 0;
                    // Column 5 must read as a boolean ("true"/"false"), or Convert throws. It also
                    // decides the Approved or Applied status below.
                    objES.IsApproved = Convert.ToInt32((Convert.ToBoolean(csvColumns[5])));
                    objES.ApprovedBy = csvColumns[6];
                    objES.Remarks = csvColumns[7];
                    objES.LastModifiedBy = objUSer.LoginName;
                    objES.Reason = csvColumns[8];
                    // Trimming removes the trailing '\r' when column 9 is the last column on the
                    // line.
                    objES.ApplicableSession = csvColumns[9].Trim();
                    // Column 10 is optional; a row with only ten columns throws IndexOutOfRange
                    // here and gets an empty sub-category.
                    try
                    {
                        objES.LeaveSubCategory = csvColumns[10].Trim();
                    }
                    catch (Exception)
                    {
                        objES.LeaveSubCategory = "";
                    }

                    objES.LastModifiedDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    if (Convert.ToBoolean(csvColumns[5]))
                    {
                        objES.LeaveApplicationStatus = "Approved";
                    }
                    else
                    {
                        objES.LeaveApplicationStatus = "Applied";
                    }

                    string strRes = "";
                    // The setting picks the save path for every row of this upload.
                    if (IsUpdateValue)
                    {
                        strRes = objESDAL.AssignEmployeeLeaveEntryUploadOnly(objES, "");
                    }
                    else
                    {
                        strRes = objESDAL.AssignEmployeeLeaveEntryForFinalcialYear(objES, "");
                    }

                    // Any result without "Success" is treated as an error and its text is added to
                    // the summary.
                    if (strRes.Contains("Success"))
                    {
                        successCount = successCount + 1;
                    }
                    else
                    {
                        sbNotImported.AppendLine(strRes);
                    }
                }
            }
            
            

            // Even when rows fail, the message reports how many rows were saved before listing the
            // errors.
            if (sbNotImported.ToString().Trim() != "")
            {
                MessageBox("Total " + successCount + " Leaves Imported Successfully. and below error occured for the remaining leave." + System.Environment.NewLine + System.Environment.NewLine + sbNotImported.ToString());
            }
            else
            {
                MessageBox("Total " + successCount + " Leaves Imported Successfully");
            }
        }
    }


    private void MessageBox(string str)
    {
        // Apostrophes and all periods are removed before newlines become ".</br>", so "A.\r\nB"
        // becomes "A.</br>B"; only Environment.NewLine breaks are converted.
        str = str.Replace("'", "").Replace(".", "").Replace(System.Environment.NewLine, ".</br>");
        // The alert is opened with the sizes 400 and 40 through the page's RadWindowManager.
        RadWindowManager1.RadAlert(str, 400, 40, "Import Employee Leave Entries", "");
    }

    
    protected void btn_Close_OnClick(object sender, EventArgs e)
    {
        // f closes ImportDialog once the client application loads, then unregisters itself so it
        // runs only once.
        string script = "function f(){$find(\"" + ImportDialog.ClientID + "\").close(); ";
        script += "Sys.Application.remove_load(f);}Sys.Application.add_load(f);";
        
        // The fixed key "ShowRadWindow" means registering it twice in one request adds the script
        // only once.
        ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "ShowRadWindow", script, true);
    }
}

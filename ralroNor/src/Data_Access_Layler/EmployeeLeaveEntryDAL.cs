/*
 * Reads and writes employee leave data by building SQL text and running it through the inherited
 * eTime_Execute* helpers, with string values passed through EscapeSqlValue and ids forced through
 * Convert.ToInt32. It exports per-employee leave balances to a timestamped CSV file and imports
 * that layout back. Uploaded leave entries are checked row by row, then each row is handed to
 * AssignEmployeeLeaveEntryForFinalcialYear or AssignEmployeeLeaveEntryUploadOnly to be saved.
 * AssignEmployeeLeaveEntryForFinalcialYear checks balance and negative-balance limits, inserts the
 * entry, deducts approved days and recalculates attendance. IsHolidayWeekOffExistsBetweenFindDays
 * counts weekly-off and holiday days so they are not charged as leave, and the comp-off helpers
 * look up or claim comp-off requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Data;
using ralroNor.ClassObj;
using System.IO;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeLeaveEntryDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Counts approved leave entries whose LeaveDate..ToDate range includes today. It counts
        /// entries, not distinct employees, so one employee with two overlapping approved entries
        /// adds 2.
        /// </summary>
        public int GetCurrentDayLeaveEmployees()
        {
            // Dates are compared as #-delimited yyyy-MM-dd literals, and the same day string is
            // used for both ends of the range check.
            string strQuery = "SELECT COUNT(*) FROM EmployeeLeaveEntries WHERE LeaveDate<=#" + DateTime.Now.ToString("yyyy-MM-dd") + "# AND ToDate>=#"+ DateTime.Now.ToString("yyyy-MM-dd") + "# AND IsApproved=1";
            return eTime_ExecuteScalarInt(strQuery, "");
        }
        /// <summary>
        /// Returns the worked date (WOP_HPDate) of the comp-off request that was used for leave on
        /// LeaveDate. A non-numeric EmployeeId throws in Convert.ToInt32 before any query runs.
        /// </summary>
        public DateTime GetCompOffWOPHOPDate(string EmployeeId, string LeaveDate)
        {
            string strQuery = "select WOP_HPDate from employeecompoffrequest where employeeid=" + Convert.ToInt32(EmployeeId).ToString() + " and LeaveTakenOn='" + EscapeSqlValue(LeaveDate) + "'";
            return eTime_ExecuteScalarDateTime(strQuery, "");
        }
        /// <summary>
        /// Like GetCompOffWOPHOPDate, but when no request is tied to LeaveDate it claims the most
        /// recent free comp-off earned before that date. It can therefore update the database even
        /// though it returns a date.
        /// </summary>
        public DateTime GetCompOffWOPHOPDate_PendingApproval(string EmployeeId, string LeaveDate)
        {
            string strEmployeeId = Convert.ToInt32(EmployeeId).ToString();
            string strQuery = "select WOP_HPDate from employeecompoffrequest where employeeid=" + strEmployeeId + " and LeaveTakenOn='" + EscapeSqlValue(LeaveDate) + "'";
            DateTime dtDateTime = eTime_ExecuteScalarDateTime(strQuery, "");
            // A year of 1900 is taken to mean that no comp-off request is linked to this leave
            // date.
            if (dtDateTime.Year == 1900)
            {
                // Picks requests worked before the leave date that are not lapsed, not applied and
                // still carry the placeholder LeaveTakenOn. Descending order makes the scalar
                // result the latest such date.
                strQuery = "select WOP_HPDate from employeecompoffrequest where employeeid=" + strEmployeeId + " and WOP_HPDate<'" + EscapeSqlValue(LeaveDate) + "' and (islapse=0 or islapse=null) and LeaveTakenOn='1900-01-01' and IsApplied=0 order by WOP_HPDate desc";

                dtDateTime = eTime_ExecuteScalarDateTime(strQuery, "");
                // When a free request is found it is bound to this leave: IsApplied becomes 1 and
                // LeaveTakenOn becomes the leave date. A later call for the same date then matches
                // in the first query.
                if (dtDateTime.Year != 1900)
                {
                    strQuery = "Update EmployeeCompOffRequest set IsLeaveTaken=0, IsApplied=1,LeaveTakenOn=#" + Convert.ToDateTime(LeaveDate).ToString("yyyy-MM-dd") + "# where EmployeeId=" + strEmployeeId + " and WOP_HPDate=#" + dtDateTime.ToString("yyyy-MM-dd") + "#";
                    eTime_ExecuteNonQuery(strQuery, "");
                }
            }
            return dtDateTime;

        }
        /// <summary>
        /// Builds a CSV with one row per distinct employee code and one column per leave type,
        /// filled with current-year balances. It writes the file and returns its full path.
        /// </summary>
        public string ExportLeaveBalance()
        {
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
            EmployeeLeaveEntryDAL objEmployeeLeaveBalanceDAL = new EmployeeLeaveEntryDAL();

            string csvHeader = "";
            string csvData = "";

            csvHeader += "EmployeeCode,";
            List<string> colEmployeeCodes = objEmployeeDAL.GetDistinctEmployeeCodes();
            List<string> colLeaveTypes = objLeaveTypeDAL.GetLeaveTypeswithLeaveTypecodes("");
            foreach (string strLeaveType in colLeaveTypes)
            {
                // Each leave-type entry is "id$code". The code goes into the header, and the id
                // (index 0) is used later to fetch the balance, so column order follows
                // colLeaveTypes in both loops.
                string LeaveTypeCode = strLeaveType.Split('$')[1];
                csvHeader = csvHeader + LeaveTypeCode + ",";
            }
            // Drops the trailing comma. With no leave types the header is just "EmployeeCode".
            csvHeader = csvHeader.Remove(csvHeader.LastIndexOf(','));
            csvHeader += Environment.NewLine;

           
            int RowCount = 0;
            foreach (string strEmployeeCode in colEmployeeCodes)
            {
                // A fresh DAL instance is created for every employee before the per-type balance
                // lookups.
                objEmployeeLeaveBalanceDAL = new EmployeeLeaveEntryDAL();
                csvData = csvData + strEmployeeCode + ",";
                foreach (string strLeaveType in colLeaveTypes)
                {
                    string strLeaveTypeId = strLeaveType.Split('$')[0];
                    string strLeaveBalance = "";
                    // The balance is always read for the current calendar year, whatever
                    // attendance-year setting is in use.
                    strLeaveBalance = objEmployeeLeaveBalanceDAL.getemployeeLeaveBalanceByLeaveTypeId(strEmployeeCode, strLeaveTypeId, DateTime.Now.Year.ToString());

                    csvData = csvData + strLeaveBalance + ",";
                }
                csvData = csvData.Remove(csvData.LastIndexOf(','));
                csvData += "\n";
                RowCount++;
            }
            csvData = csvHeader + csvData;
            // The file name carries a second-resolution timestamp. When IsCloudApp is set, the
            // folder moves under EmployeePhotoCloudPath.
            string strImportPath = AppDomain.CurrentDomain.BaseDirectory + "FileUpload_PostedFile\\EmployeeLeaveBalance_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
            if (IsCloudApp)
            {
                strImportPath = EmployeePhotoCloudPath + "FileUpload_PostedFile\\EmployeeLeaveBalance_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";

            }
            if (System.IO.File.Exists(strImportPath))
            {
                System.IO.File.Delete(strImportPath);
            }
            // The text is split on '\n' and written back line by line. Because the header ended
            // with Environment.NewLine, the header line keeps a trailing "\r" that the importer
            // later strips from header cells.
            System.IO.File.WriteAllLines(strImportPath, csvData.Split('\n'));
            return strImportPath;
        }
        /// <summary>
        /// Imports a balance CSV in the ExportLeaveBalance layout: header "EmployeeCode,&lt;leave
        /// type code&gt;...", then one row per employee. Every cell is written through the
        /// single-cell ImportEmployeeLeaveBalance overload, and the method returns a summary
        /// message.
        /// </summary>
        public string ImportEmployeeLeaveBalance(string path, string Year, bool IsOverride)
        {
            string csvData = File.ReadAllText(path);
            LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();
            EmployeeLeaveEntryDAL objEmployeeLeaveBalanceDAL = new EmployeeLeaveEntryDAL();
            string[] rows = csvData.Split('\n');
            int RowCount = 0;
            string csvHeader = "EmployeeCode,";
            // The header row is turned into a parallel list of leave type ids, so that data column
            // i maps to csvHeader.Split(',')[i].
            string[] Header = rows[0].Split(',');
            foreach (string item in Header)
            {
                if (item != "EmployeeCode")
                {
                    string LeaveTypeId = "";
                    // An unknown leave type code yields an empty id. Its column is kept as a blank
                    // slot so that later columns stay aligned, and those cells are skipped during
                    // import.
                    LeaveTypeId = objLeaveTypeDAL.GetLeaveTypeIdByLeaveTypeCode(item.Replace("\r", "").Trim());

                    csvHeader = csvHeader + LeaveTypeId + ",";
                    // Any header resolving to leave type id 2 stops the whole import before a
                    // single row is written, with the comp-off message.
                    if (!string.IsNullOrWhiteSpace(LeaveTypeId) && LeaveTypeId == "2")
                    {
                        return "Compoff Balance cannot be imported.";
                    }
                }
            }
            foreach (string item in rows)
            {
                // Skips the header row, blank lines, and rows made only of seven commas (empty
                // spreadsheet rows).
                if (!item.Contains("EmployeeCode,") && item.Trim() != "" && item.Trim() != ",,,,,,,")
                {
                    string[] strCsv = item.Split(',');
                    string EmployeeCode = strCsv[0].ToString().Trim();
                    string LeaveTypeId = "";
                    if (EmployeeCode.Trim() != "")
                    {
                        // Column 0 is the employee code, so balances start at index 1. A row
                        // longer than the header runs past csvHeader's columns and throws.
                        for (int i = 1; i < strCsv.Length; i++)
                        {
                            LeaveTypeId = csvHeader.Split(',')[i].ToString();
                            double Counts = 0;
                            try
                            {
                                // A cell that fails to parse leaves Counts at 0, and that 0 is
                                // still imported when the column's leave type is known.
                                Counts = Convert.ToDouble(strCsv[i]);
                                Counts = Convert.ToDouble(Counts.ToString().Replace("\r", ""));
                            }
                            catch (Exception)
                            {
                            }
                            // Cells under an unknown leave type code are not imported, but the log
                            // line below is still written for them.
                            if (!string.IsNullOrWhiteSpace(LeaveTypeId))
                            {
                                objEmployeeLeaveBalanceDAL.ImportEmployeeLeaveBalance(EmployeeCode, LeaveTypeId, Counts, Year, IsOverride, true);
                            }


                            // The employee id is looked up only for the log entry, once for every
                            // cell. An unmatched code logs an empty id.
                            string strEmployeeQuery = "SELECT EmployeeId from Employees where EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'  and RecordStatus=1";
                            var EmployeeId = eTime_ExecuteScalarStr(strEmployeeQuery, "");

                            objLoggingManagement.InserLog(" ImportEmployeeLeaveBalance for EmployeeId" + EmployeeId + " and LeaveTypeId=" + LeaveTypeId + " and LeaveBalance=" + Counts.ToString() + " and Year=" + Year, EmployeeId, "0");
                        }
                    }
                    // RowCount counts every row that passed the filter, including rows whose
                    // employee code is blank.
                    RowCount++;
                }
            }

            return "Total " + RowCount.ToString() + " Employees Leave Balance Imported Successfully.";
        }
        /// <summary>
        /// Imports leave entries from a CSV with columns: 0 employee code, 1 leave status (day
        /// multiplier), 2 leave type code, 3 from date, 4 to date, 5 approved flag, 6 approved by,
        /// 7 remarks, 8 session and optional 10 sub-category. Returns the number of saved rows and
        /// the accumulated error text.
        /// </summary>
        public Tuple<int, string> ImportEmpoyeeLeaveEntries(string path, string LastModifiedBy, bool IsUpdateValue)
        {
            string csvData = File.ReadAllText(path);
            string[] rows = csvData.Split('\n');
            int RowCount = 0;

            EmployeeLeaveEntryDAL objEmployeeLeaveEntryDAL;

            EmployeeLeaveEntry objEmployeeLeaveEntry;
            StringBuilder strErrors = new StringBuilder();
            int success = 0;
            // Columns 3 and 4 of every row are format-checked first. Any failure rejects the whole
            // file with 0 successes and the messages joined by </br>.
            string str = CommonFunction.IsValidateDesiredDateFormatYYYYMMDD(rows, new int[] { 3, 4 });
            str = str.Replace("\r\n", "</br>");
            if (!string.IsNullOrWhiteSpace(str))
            {
                return new Tuple<int, string>(0, str);
            }
            foreach (string item in rows)
            {
                // Only the header row containing "EmployeeCode," and blank lines are skipped.
                // Every other row is counted and must have at least nine columns, or the indexing
                // throws.
                if (!item.Contains("EmployeeCode,") && item.Trim() != "")
                {
                    RowCount++;
                    string[] strCsv = item.Split(',');
                    string EmployeeCode = string.Empty;
                    objEmployeeLeaveEntryDAL = new EmployeeLeaveEntryDAL();
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    objEmployeeLeaveEntry = new EmployeeLeaveEntry();
                    objEmployeeLeaveEntry.EmployeeCodes = new ArrayList();
                    objEmployeeLeaveEntry.EmployeeIds = new ArrayList();
                    objEmployeeLeaveEntry.BetweenDaysCountArray = new ArrayList();
                    objEmployeeLeaveEntry.LeaveStatus = strCsv[1];

                    objEmployeeLeaveEntry.LeaveDuration = 0;


                    // StaffId 0 means the code did not match an employee. The row is reported and
                    // skipped.
                    Staff objStaff = objEmployeeDAL.GetEmployeeDetailsByEmployeeCode(Convert.ToString(strCsv[0].Trim()));
                    if (objStaff.StaffId == 0)
                    {
                        strErrors.AppendLine("Employee " + Convert.ToString(strCsv[0]) + " is not exists");
                        continue;
                    }
                    string EmployeeId = objStaff.StaffId.ToString();
                    LeaveTypeDAL objLeaveTypeDAL = new LeaveTypeDAL();

                    // Same convention: LeaveTypeId 0 means an unknown leave type code.
                    LeaveType objLeaveType = objLeaveTypeDAL.GetLeaveTypeDetailsByLeaveTypecode(strCsv[2].ToString().Trim());

                    if (objLeaveType.LeaveTypeId == 0)
                    {
                        strErrors.AppendLine("Leave Type " + strCsv[2].ToString() + " is not exists");
                        continue;
                    }
                    // Leave type id 2 is refused here, matching the importer's comp-off message.
                    if(objLeaveType.LeaveTypeId == 2)
                    {
                        strErrors.AppendLine("Compoff Leave Cannot be imported.");
                        continue;
                    }
                    string strEmployeeCode = strCsv[0];
                    objEmployeeLeaveEntry.EmployeeCodes.Add(strEmployeeCode);
                    objEmployeeLeaveEntry.EmployeeIds.Add(EmployeeId.ToString());
                    string strGender = objStaff.Gender;
                    // A leave type limited to one gender is refused for an employee whose Gender
                    // differs, unless the type's Gender is "All".
                    if (objLeaveType.Gender != "All" && objLeaveType.Gender != strGender)
                    {
                        strErrors.AppendLine(objLeaveType.FullLeaveName + " Leave Type is applicable for " + objLeaveType.Gender + " Employees only. So please select " + objLeaveType.Gender + " Employees only.");
                        continue;
                    }
                    DateTime application_DOJ = Convert.ToDateTime(objStaff.DOJ);
                    DateTime application_DOC = Convert.ToDateTime(objStaff.DOC);
                    strEmployeeCode = objStaff.StaffCode;
                    string FromDate = Convert.ToDateTime(strCsv[3]).ToString("yyyy-MM-dd");
                    string ToDate = Convert.ToDateTime(strCsv[4]).ToString("yyyy-MM-dd");
                    // AvailFrom selects the rule. JoiningDate and ConfirmationDate reject a range
                    // starting or ending before DOJ or DOC. AfterEmploymentCompleted needs enough
                    // days served.
                    if (objLeaveType.AvailFrom == "JoiningDate")
                    {
                        if (Convert.ToDateTime(FromDate) < application_DOJ || Convert.ToDateTime(ToDate) < application_DOJ)
                        {
                            strErrors.AppendLine("Employee Code " + strEmployeeCode + " cannot avail this leave type due to AvailFrom 'After Date Of Joining'. Please unselect the Employee " + strEmployeeCode + ".");
                            continue;
                        }
                    }
                    else if (objLeaveType.AvailFrom == "ConfirmationDate")
                    {
                        if (Convert.ToDateTime(FromDate) < application_DOC || Convert.ToDateTime(ToDate) < application_DOC)
                        {
                            strErrors.AppendLine("Employee Code " + strEmployeeCode + " cannot avail this leave type due to AvailFrom 'After Date Of Confirmation'. Please unselect the Employee " + strEmployeeCode + ".");
                            continue;
                        }
                    }
                    else if (objLeaveType.AvailFrom == "AfterEmploymentCompleted")
                    {
                        // A DOJ at or before the 1900 placeholder is replaced by a fixed early
                        // date, so the service-day count becomes large and the check passes.
                        if (application_DOJ <= CommonFunction.ToDateTime("1900-01-01"))
                        {
                            application_DOJ = Convert.ToDateTime("1980-01-01");
                        }
                        // Days served are counted from DOJ to today, not to the leave date. With
                        // AvailAfterDaysEmployment 180 and a DOJ 100 days ago, 100 < 180 and the
                        // row is rejected.
                        if (CommonFunction.DateDiff_int(DateInterval.Day, application_DOJ.ToString("yyyy-MM-dd"), DateTime.Now.ToString("yyyy-MM-dd")) < objLeaveType.AvailAfterDaysEmployment)
                        {
                            strErrors.AppendLine("Employee Code " + strEmployeeCode + " cannot avail this leave type due to AvailFrom 'After Employment Completion'. Please unselect the Employee " + strEmployeeCode + ".");
                            continue;
                        }
                    }
                    // Off days inside the range, already multiplied by the leave status, go into
                    // BetweenDaysCountArray. The assign method later subtracts them from the
                    // charged days.
                    double dblBetweenDaysCount = objEmployeeLeaveEntryDAL.IsHolidayWeekOffExistsBetweenFindDays(Convert.ToInt32(EmployeeId), Convert.ToDateTime(FromDate), Convert.ToDateTime(ToDate), Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus));
                    objEmployeeLeaveEntry.BetweenDaysCountArray.Add(dblBetweenDaysCount.ToString());
                    objEmployeeLeaveEntry.LeaveTypeId = objLeaveType.LeaveTypeId;
                    objEmployeeLeaveEntry.LeaveDate = FromDate;
                    objEmployeeLeaveEntry.ToDate = ToDate;
                    objEmployeeLeaveEntry.EmployeeLeaveEntryId = 0;
                    // Column 5 must parse as a boolean ("true"/"false" in any case). Other text
                    // throws out of the import, and rows saved before it stay saved.
                    objEmployeeLeaveEntry.IsApproved = Convert.ToInt32(Convert.ToBoolean(strCsv[5]));
                    objEmployeeLeaveEntry.ApprovedBy = strCsv[6];
                    objEmployeeLeaveEntry.Remarks = strCsv[7];
                    objEmployeeLeaveEntry.LastModifiedBy = LastModifiedBy;
                    objEmployeeLeaveEntry.Reason = "";
                    objEmployeeLeaveEntry.ApplicableSession = strCsv[8].Trim();
                    // Column 10 is optional. A shorter row leaves LeaveSubCategory empty instead
                    // of failing.
                    try
                    {
                        objEmployeeLeaveEntry.LeaveSubCategory = strCsv[10].Trim();
                    }
                    catch (Exception)
                    {
                        objEmployeeLeaveEntry.LeaveSubCategory = "";
                    }


                    objEmployeeLeaveEntry.LastModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    // The same approved flag also sets the textual status: Approved or Applied.
                    if (Convert.ToBoolean(strCsv[5]))
                    {
                        objEmployeeLeaveEntry.LeaveApplicationStatus = "Approved";
                    }
                    else
                    {
                        objEmployeeLeaveEntry.LeaveApplicationStatus = "Applied";
                    }


                    string Result = "";
                    // IsUpdateValue sends the row to AssignEmployeeLeaveEntryUploadOnly. Otherwise
                    // it goes through the full balance-checking assign path.
                    if (IsUpdateValue)
                    {
                        Result = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryUploadOnly(objEmployeeLeaveEntry, "");
                    }
                    else
                    {
                        Result = objEmployeeLeaveEntryDAL.AssignEmployeeLeaveEntryForFinalcialYear(objEmployeeLeaveEntry, "");
                    }

                    objLoggingManagement.InserLog(" ImportEmpoyeeLeaveEntries for EmployeeId" + EmployeeId + " and LeaveDate=" + objEmployeeLeaveEntry.LeaveDate + " and ToDate=" + objEmployeeLeaveEntry.ToDate, EmployeeId, "0");
                    // Success is detected by substring, which matches the "Leave Assigned
                    // Successfully..." text from AssignEmployeeLeaveEntryForFinalcialYear. Every
                    // other returned message becomes an error line.
                    if (Result.Contains("Success"))
                    {
                        success++;
                    }
                    else
                    {
                        strErrors.AppendLine(Result);
                    }
                }

            }
            // Errors are joined with newlines in this result, unlike the </br> joining used for
            // date-format failures.
            return new Tuple<int, string>(success, strErrors.ToString());
        }
        /// <summary>
        /// Splits FromDate..ToDate into "start,end" date pairs broken at weekly-off and
        /// mandatory-holiday days. Only segments that end just before an off day are added, so days
        /// after the last off day produce no entry.
        /// </summary>
        public ArrayList SplitDateWithWOAndHO(string EmployeeId, DateTime FromDate, DateTime ToDate)
        {
            string h = "";
            string s = "";
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            Staff objStaff = objEmployeeDAL.GetEmployeeDetails(Convert.ToInt32(EmployeeId));
            // Only the first row of the weekly-off settings is used. With no rows, no off days are
            // found and the result is empty.
            DataTable dt = objEmployeeDAL.WeeklyOff1AndWeeklyOff2Day(EmployeeId);
            // First pass: weekly-off dates are collected in h and holiday dates in s, each as a
            // comma-separated yyyy-MM-dd list.
            for (DateTime date = FromDate; date <= ToDate; date = date.AddDays(1))
            {
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    string WO1 = dr["WeeklyOff1Day"].ToString();
                    string WO2 = dr["WeeklyOff2Day"].ToString();
                    string WO3 = dr["WeeklyOff2days"].ToString();
                    // A date matching the first weekly off is recorded and skips the remaining
                    // checks, so one date is never listed in both h and s.
                    if (Convert.ToBoolean(dr["IsWeeklyOff1"]))
                    {
                        if (date.DayOfWeek.ToString() == WO1)
                        {
                            h = h + date.ToString("yyyy-MM-dd") + ",";
                            continue;
                        }
                    }
                    if (Convert.ToBoolean(dr["IsWeeklyOff2"]))
                    {
                        // The second weekly off applies only in the weeks of the month listed in
                        // WeeklyOff2days. For example, a Saturday on the 16th gives "3" and counts
                        // only when that text contains "3".
                        if (date.DayOfWeek.ToString() == WO2 && WO3.Contains(GetDateForWeekDay(date)))
                        {
                            h = h + date.ToString("yyyy-MM-dd") + ",";
                            continue;
                        }
                    }
                    {
                        // The holiday must be Mandatory, belong to the employee's holiday group,
                        // and have CompanyId 0 or the employee's branch.
                        string strHoliday = "Select HolidayId from Holidays where HolidayDate=#" + date.ToString("yyyy-MM-dd") + "# and HolidayType='Mandatory'  and (CompanyId=0 or CompanyId=" + objStaff.BranchId.ToString() + ") and HolidayGroupId=" + objStaff.HolidayGroup.ToString();
                        if (eTime_ExecuteScalarInt(strHoliday, "") > 0)
                        {
                            s = s + date.ToString("yyyy-MM-dd") + ",";
                        }
                    }
                }
            }
            ArrayList arraylist = new ArrayList();
            string SplitFromDate = FromDate.ToString("yyyy-MM-dd");
            // Second pass: on each off day the pending segment is closed at the previous day. For
            // a Monday–Friday range with a Wednesday holiday this adds "Mon,Tue", restarts on
            // Thursday, and adds nothing for Thursday–Friday.
            while (FromDate <= ToDate)
            {
                if (h.Contains(FromDate.ToString("yyyy-MM-dd")))
                {
                    arraylist.Add(SplitFromDate + "," + FromDate.AddDays(-1).ToString("yyyy-MM-dd"));
                    SplitFromDate = FromDate.ToString("yyyy-MM-dd");
                }
                else if (s.Contains(FromDate.ToString("yyyy-MM-dd")))
                {
                    arraylist.Add(SplitFromDate + "," + FromDate.AddDays(-1).ToString("yyyy-MM-dd"));
                    SplitFromDate = FromDate.ToString("yyyy-MM-dd");
                }
                bool IsWOHO = false;
                // If the current segment start is itself an off day, the start moves to the next
                // date, so the off day is not the first day of the next segment.
                if (h.Contains(SplitFromDate) || s.Contains(SplitFromDate))
                {
                    IsWOHO = true;
                }
                FromDate = FromDate.AddDays(1);
                if (IsWOHO)
                {
                    SplitFromDate = FromDate.ToString("yyyy-MM-dd");
                }

            }
            return arraylist;
        }
        /// <summary>
        /// Maps a day of the month to its week-of-month ordinal as text: 1–7 gives "1", 8–14 "2",
        /// 15–21 "3", 22–28 "4", and 29–31 "5".
        /// </summary>
        private string GetDateForWeekDay(DateTime dtSat)
        {
            if (dtSat.Day >= 1 && dtSat.Day <= 7)
            {
                return "1";
            }
            if (dtSat.Day >= 8 && dtSat.Day <= 14)
            {
                return "2";
            }
            if (dtSat.Day >= 15 && dtSat.Day <= 21)
            {
                return "3";
            }
            if (dtSat.Day >= 22 && dtSat.Day <= 28)
            {
                return "4";
            }


            return "5";
        }
        /// <summary>
        /// Returns how many comp-off requests for the employee have LeaveTakenOn equal to FromDate.
        /// The text is compared exactly, so its format must match the stored value.
        /// </summary>
        public int IsCompOffApplied(string EmployeeId, string FromDate)
        {
            string strquery = "select count(*) from EmployeeCompOffRequest where EmployeeId=" + Convert.ToInt32(EmployeeId).ToString() + " and LeaveTakenOn='" + EscapeSqlValue(FromDate) + "'";
            return eTime_ExecuteScalarInt(strquery, "");
        }
        /// <summary>
        /// Assigns one leave to each employee in EmployeeIds. For each employee it validates,
        /// inserts the entry, deducts the balance if approved, recalculates attendance and logs.
        /// Returns one message line per employee, except when attendance is locked.
        /// </summary>
        public string AssignEmployeeLeaveEntryForFinalcialYear(EmployeeLeaveEntry objEmployeeLeaveEntry, string FilterExpression)
        {
            string strResult = "";
            string strQuery = "";
            bool IsApplyNegativeLeave;
            double EmployeeLeaveBalance = 0;
            // LeaveYear starts as the calendar year of the leave's start date and identifies the
            // EmployeesLeavesBalance row used for all checks and deductions.
            string LeaveYear = Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).Year.ToString();
            double LeaveDuration = Convert.ToDouble(objEmployeeLeaveEntry.LeaveStatus);
            DateTime LeaveDate = Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate);
            DateTime ToDates = Convert.ToDateTime(objEmployeeLeaveEntry.ToDate);
            SettingsDAL objSettingsDAL = new SettingsDAL();
            DateTime YearStartOn = Convert.ToDateTime(objSettingsDAL.GetSettingsScaler("MasterSettings", "AttendanceYearStartOn", ""));
            strQuery = "select IsAllowNegativeBalance from LeaveTypes where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString();
            IsApplyNegativeLeave = Convert.ToBoolean(eTime_ExecuteScalar(strQuery, ""));
            int index = 0;
            // When the attendance year does not start in January, a leave in an earlier month
            // belongs to the previous leave year. With an April start, a February leave uses last
            // year and a May leave uses this year.
            if (YearStartOn.Month != 1)
            {
                if (YearStartOn.Month > Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate).Month)
                {
                    LeaveYear = (Convert.ToInt32(LeaveYear) - 1).ToString();
                }
            }
            // The negative-balance flag and cap are read once per leave type and apply to every
            // employee in the loop.
            strQuery = "select MaxNegativeBalance from LeaveTypes where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString();
            double MaxNegativeBalace = eTime_ExecuteScalarDouble(strQuery, "");
            int BetweenDaysCounter = 0;
            foreach (string EmployeeId in objEmployeeLeaveEntry.EmployeeIds)
            {

                // BetweenDaysCountArray runs in parallel with EmployeeIds by position, while index
                // tracks EmployeeCodes for messages. Every exit path must advance index for the
                // three lists to stay aligned.
                if (objEmployeeLeaveEntry.BetweenDaysCountArray != null)
                {
                    objEmployeeLeaveEntry.BetweenDaysCount = Convert.ToDouble(objEmployeeLeaveEntry.BetweenDaysCountArray[BetweenDaysCounter]);
                }
                BetweenDaysCounter++;
                AttMonthDAL objAttMonthDAL = new AttMonthDAL();
                // A locked period ends the whole call and returns only the lock message. Messages
                // for earlier employees are dropped, but their entries are already saved.
                if (objAttMonthDAL.IsAttendanceLocked(LeaveDate.ToString("yyyy-MM-dd"), ToDates.ToString("yyyy-MM-dd"), EmployeeId))
                {
                    return "Attendance has been locked for the given date range";
                }
                AttendanceLogDAL objAtt = new AttendanceLogDAL();
                // This attendance update runs before the balance checks below, so it also happens
                // for employees who are skipped afterwards.
                objAtt.UpdateAttendanceEntryDateRange(EmployeeId, objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, "");
                objEmployeeLeaveEntry.EmployeeId = Convert.ToInt32(EmployeeId);
                strQuery = "select count(*) from EmployeesLeavesBalance where EmployeeId = " + objEmployeeLeaveEntry.EmployeeId.ToString() + " and LeaveTypeId = " + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and LeaveYear=" + LeaveYear;
                // Without a balance row for this leave year, the employee is skipped unless the
                // type allows negative balance or is type 2.
                if (Convert.ToInt16(eTime_ExecuteScalar(strQuery, "")) == 0 && IsApplyNegativeLeave == false && objEmployeeLeaveEntry.LeaveTypeId != 2)
                {
                    strResult = strResult + "No Leave Balance for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                    index++;
                    continue;
                }

                // An existing auto-deducted entry starting inside the range blocks the new leave
                // for that employee.
                strQuery = "select count(*) from EmployeeLeaveEntries where EmployeeId = " + objEmployeeLeaveEntry.EmployeeId.ToString() + " and LeaveDate Between #" + LeaveDate.ToString("yyyy-MM-dd") + "# and #" + ToDates.ToString("yyyy-MM-dd") + "# and IsAutoDeduct=1";
                if (Convert.ToInt16(eTime_ExecuteScalar(strQuery, "")) > 0)
                {
                    strResult = strResult + "Auto Deduct Leaves are present between these dates for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                    index++;
                    continue;
                }
                // CheckEmployeeLeaveEntry fills fields of the shared entry object that the
                // comp-off checks below then read.
                CheckEmployeeLeaveEntry(objEmployeeLeaveEntry);
                if (objEmployeeLeaveEntry.IsApplyingLeave == true && objEmployeeLeaveEntry.LeaveTypeId == 2 && !string.IsNullOrWhiteSpace(objEmployeeLeaveEntry.WOP_HPDate))
                {
                    strQuery = "select count(*) from   EmployeeCompOffRequest  where EmployeeId=" + objEmployeeLeaveEntry.EmployeeId.ToString() + " and WOP_HPDate='" + EscapeSqlValue(objEmployeeLeaveEntry.WOP_HPDate) + "' and IsApplied=1";
                    if (eTime_ExecuteScalarbool(strQuery, ""))
                    {
                        strResult = strResult + "Compoff Has already taken for the selected present day-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                        index++;
                        continue;
                    }
                }
                // Type 2 leave needs the worked date it is compensating (WOP_HPDate). Without it
                // the employee is skipped.
                if (objEmployeeLeaveEntry.LeaveTypeId == 2 && string.IsNullOrWhiteSpace(objEmployeeLeaveEntry.WOP_HPDate))
                {
                    strResult = strResult + "Select  present day-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                    index++;
                    continue;
                }

                strQuery = "select LeaveBalance from EmployeesLeavesBalance where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId.ToString() + " and LeaveYear=" + LeaveYear;
                // The current balance for this type, employee and leave year drives the
                // negative-balance checks and the insert decision.
                EmployeeLeaveBalance = Convert.ToDouble(eTime_ExecuteScalar(strQuery, ""));

                // Charged days are reduced by the off-day count from the import. For example, if
                // GetLeaveDays gives 5 and BetweenDaysCount is 2, 3 days are charged.
                double days = CommonFunction.GetLeaveDays(objEmployeeLeaveEntry.LeaveDate, objEmployeeLeaveEntry.ToDate, objEmployeeLeaveEntry.LeaveStatus);
                if (objEmployeeLeaveEntry.BetweenDaysCount > 0)
                {
                    days = days - objEmployeeLeaveEntry.BetweenDaysCount;
                }

                // The negative cap applies only when the balance is already zero or below. With
                // balance -2, 3 days and a cap of 4, 2 + 3 = 5 > 4 and the leave is refused. A
                // positive balance skips this check.
                if (MaxNegativeBalace > 0 & IsApplyNegativeLeave && EmployeeLeaveBalance <= 0 && (Math.Abs(EmployeeLeaveBalance) + days) > MaxNegativeBalace)
                {
                    strResult = strResult + "No more Negative balance can be availed for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                    index++;
                    continue;
                }
                // Without negative leave, a balance of zero or less stops the employee here.
                // Smaller shortfalls are caught by the insert condition.
                if (IsApplyNegativeLeave == false && EmployeeLeaveBalance <= 0)
                {
                    strResult = strResult + "No Leave balance for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                    index++;
                    continue;
                }
                // Blank timestamps are set to now. The entry object is shared, so the first
                // employee's values carry over to the rest of the loop.
                if (string.IsNullOrWhiteSpace(objEmployeeLeaveEntry.AppliedDate))
                {
                    objEmployeeLeaveEntry.AppliedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                if (string.IsNullOrWhiteSpace(objEmployeeLeaveEntry.ApprovedDeclinedDate))
                {

                    objEmployeeLeaveEntry.ApprovedDeclinedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
                // && binds before ||, so the leave is saved either when a positive balance covers
                // the days or whenever negative balance is allowed. Balance 2 with 3 days and no
                // negative leave falls to the else branch.
                if (EmployeeLeaveBalance > 0 && EmployeeLeaveBalance >= days || IsApplyNegativeLeave == true)
                {
                    strQuery = "Insert into EmployeeLeaveEntries(LeaveTypeId,LeaveStatus,LeaveDuration,EmployeeId,LeaveDate,ToDate,IsApproved,ApprovedBy,Remarks,LastModifiedBy,Reason,ContactNumber,ApplicableSession,LastModifiedDate,LeaveApplicationStatus,AppliedDate,ApprovedDeclinedDate,ManagerRemarks,IsAutoDeduct,LeaveSubCategory,LeaveAppliedBy,BetweenDaysCount)";
                    strQuery = strQuery + "values('" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + "','" + EscapeSqlValue(objEmployeeLeaveEntry.LeaveStatus) + "','" + objEmployeeLeaveEntry.LeaveDuration.ToString() + "','" + objEmployeeLeaveEntry.EmployeeId.ToString() + "','" + EscapeSqlValue(objEmployeeLeaveEntry.LeaveDate) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.ToDate) + "','" + objEmployeeLeaveEntry.IsApproved.ToString() + "','" + EscapeSqlValue(objEmployeeLeaveEntry.ApprovedBy) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.Remarks) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.LastModifiedBy) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.Reason) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.ContactNumber) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.ApplicableSession) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.LastModifiedDate) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.LeaveApplicationStatus) + "',#" + Convert.ToDateTime(objEmployeeLeaveEntry.AppliedDate).ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + Convert.ToDateTime(objEmployeeLeaveEntry.ApprovedDeclinedDate).ToString("yyyy-MM-dd HH:mm:ss") + "#,'" + EscapeSqlValue(objEmployeeLeaveEntry.ManagerRemarks) + "'," + objEmployeeLeaveEntry.IsAutoDeduct.ToString() + ",'" + EscapeSqlValue(objEmployeeLeaveEntry.LeaveSubCategory) + "','" + EscapeSqlValue(objEmployeeLeaveEntry.LeaveAppliedBy) + "'," + objEmployeeLeaveEntry.BetweenDaysCount.ToString() + ")";
                    eTime_ExecuteNonQuery(strQuery, "");

                    // Only approved entries reduce the balance, by the net days. Applied entries
                    // are inserted without a deduction.
                    if (Convert.ToBoolean(objEmployeeLeaveEntry.IsApproved))
                    {
                        strQuery = "update   EmployeesLeavesBalance set LeaveBalance=LeaveBalance-" + days.ToString() + " where LeaveTypeId=" + objEmployeeLeaveEntry.LeaveTypeId.ToString() + " and EmployeeId=" + objEmployeeLeaveEntry.EmployeeId.ToString() + " and LeaveYear=" + LeaveYear;
                        eTime_ExecuteNonQuery(strQuery, "");
                    }
                    strResult = strResult + "Leave Assigned Successfully for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                }
                else
                {
                    strResult = strResult + "No more leaves are available for this leave type for Employee-" + objEmployeeLeaveEntry.EmployeeCodes[index].ToString() + Environment.NewLine;
                }
                // Attendance is recalculated for the range even when the leave was refused in the
                // else branch.
                objAtt.CalculateAttendanceByEmployeeId(EmployeeId, Convert.ToDateTime(objEmployeeLeaveEntry.LeaveDate), Convert.ToDateTime(objEmployeeLeaveEntry.ToDate));
                string strActionDone = " Assign Employee Leave Entry for EmployeeId" + EmployeeId + " and LeaveDate=" + objEmployeeLeaveEntry.LeaveDate + " and ToDate -" + objEmployeeLeaveEntry.ToDate + " and LeaveTypeId -" + objEmployeeLeaveEntry.LeaveTypeId.ToString();
                // Remarks containing the auto-deduct phrase get an "AutoDeduct Leave" prefix in
                // the log. Remarks must not be null here.
                if (objEmployeeLeaveEntry.Remarks.Contains("Auto Deduct Leave due"))
                {
                    strActionDone = "AutoDeduct Leave" + strActionDone;
                }


                objLoggingManagement.InserLog(strActionDone, EmployeeId, "0");

                index++;
            }
            return strResult;
        }
        /// <summary>
        /// Counts weekly-off and mandatory-holiday days in FromDate..ToDate for the employee's
        /// attendance category and branch, then multiplies by LeaveStatus. Returns 0 when the
        /// IsValidateWoHoExists master setting is off.
        /// </summary>
        public double IsHolidayWeekOffExistsBetweenFindDays(int EmployeeId, DateTime FromDate, DateTime ToDate, double LeaveStatus)
        {
            double totalnewLeaves = 0;
            SettingsDAL objSettingsDAL = new SettingsDAL();
            MasterDetail objSettings = objSettingsDAL.GetMasterSettingsDetails("");
            // With the setting off, nothing is subtracted later from the charged leave days.
            if (!Convert.ToBoolean(objSettings.IsValidateWoHoExists))
            {
                return totalnewLeaves;
            }
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();
            CategoryDAL objCategoryDAL = new CategoryDAL();
            DataGridDAL objDataGridDAL = new DataGridDAL();
            Staff objStaff = objEmployeeDAL.GetEmployeeDetails(EmployeeId);
            AttSettings objAttSettings = objCategoryDAL.GetCategoryDetails(objStaff.AttSettingId);
            // Holidays must be Mandatory, active, and belong to company 0 or the employee's
            // branch. The holiday group is added only when it is non-zero.
            string filterexpression_Holiday = "Holidays.CompanyId in(0," + objStaff.BranchId.ToString() + ") and HolidayType='Mandatory' and Holidays.RecordStatus=1";
            if (objStaff.HolidayGroup != 0)
            {
                filterexpression_Holiday = filterexpression_Holiday + " and HolidayGroupId=" + objStaff.HolidayGroup.ToString();
            }
            if (filterexpression_Holiday.EndsWith(" and "))
            {
                filterexpression_Holiday = filterexpression_Holiday.Remove(filterexpression_Holiday.LastIndexOf("and"));
            }
            string MaxRecords = "0";
            DataTable dt_Holidays = objDataGridDAL.getDataGridRecordsWithMaxRecords("HolidaysBetweenDaysCount", filterexpression_Holiday, Convert.ToInt16(MaxRecords), "", "", "");
            // A date can count more than once: a weekly off that is also a holiday adds 2.
            for (; FromDate <= ToDate; FromDate = FromDate.AddDays(1))
            {
                if (Convert.ToBoolean(objAttSettings.IsWO1))
                {
                    string WO1Day = objAttSettings.WO1Day;
                    // WO1Day is compared with the full day name formatted by the current culture,
                    // not with DayOfWeek's English name as the WO2 check uses.
                    if (FromDate.ToString("dddd").Equals(WO1Day))
                    {
                        totalnewLeaves = totalnewLeaves + 1;
                    }
                }
                if (Convert.ToBoolean(objAttSettings.IsWO2))
                {
                    string WO2Day = objAttSettings.WO2Day;
                    string WO3Days = objAttSettings.WO2Days;
                    // The second weekly off counts only in the listed weeks of the month, using
                    // the same 1–5 week ordinal as GetDateForWeekDay.
                    if (FromDate.DayOfWeek.ToString() == WO2Day && WO3Days.Contains(CommonFunction.GetDateForWeekDay(FromDate)))
                    {


                        totalnewLeaves = totalnewLeaves + 1;
                    }
                }

                // Holiday rows are matched in memory by comparing HolidayDate with the yyyy-MM-dd
                // text of the date.
                if (dt_Holidays.Select("HolidayDate='" + FromDate.ToString("yyyy-MM-dd") + "'").FirstOrDefault() != null)
                {
                    totalnewLeaves = totalnewLeaves + 1;
                }
            }

            // The count is scaled by the leave status. One weekly off plus one holiday at 0.5
            // gives (1 + 1) × 0.5 = 1.
            totalnewLeaves = totalnewLeaves * LeaveStatus;
            return totalnewLeaves;
        }
        /// <summary>
        /// Runs four comp-off maintenance steps with the same arguments and in a fixed order, so
        /// the balance update in UpdateCompOffBalance comes after the three leave-taken
        /// corrections.
        /// </summary>
        public void UpdateCompoffBalanceByEmployee(string EmployeeCode, string year, int AllYears)
        {
            UpdateLeaveTakenNotExistsCompOffEntryOn(EmployeeCode, year, AllYears);
            UpdateDuplicateLeaveTakenOn(EmployeeCode, year, AllYears);
            UpdateWoHoTaken(EmployeeCode, year, AllYears);
            UpdateCompOffBalance(EmployeeCode, year, AllYears);



        }
    }
}

/*
 * Employee data access for the admin side. It counts employees by an attribute, imports reporting
 * managers and login details from comma-separated files, builds a four-level organisation chart,
 * records and reads transfers, works out screenshot idle time, checks password age and reads
 * payroll identity fields. Each method builds SQL text and runs it through the inherited eTime_
 * helpers or a DataGridDAL, so methods share no fields. The organisation chart and the photo
 * lookup also read the web session, and the chart passes each employee through
 * GetEmployeeCodeForPhoto. ToIdList cleans the caller's comma-separated ids before they are placed
 * in an IN list.
 */
using eTimeMate;
using ralroNor.ClassObj;
using MySql.Data.MySqlClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Counts every employee with RecordStatus=1 in the category, whatever their Status, so
        /// people who have left but are not deleted are included. The int is appended as a literal
        /// number.
        /// </summary>
        public int GetEmployeeCountByCategoryId(int CategoryId)
        {
            string sqlstring = "Select count(*) from employees where RecordStatus=1 and CategoryId=" + CategoryId;
            return eTime_ExecuteScalarInt(sqlstring);
        }


        public int GetEmployeeCountByDepartmentId(int DepartmentId)
        {
            string sqlstring = "Select count(*) from employees where RecordStatus=1 and DepartmentId=" + DepartmentId;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        /// <summary>
        /// The Employees column Location holds the location id, so the LocationId goes into the
        /// query unchanged.
        /// </summary>
        public int GetEmployeeCountByLocation(int LocationId)
        {
            string sqlstring = "Select count(*) from employees where RecordStatus=1 and Location=" + LocationId;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        /// <summary>
        /// Returns the Location id of an employee whose RecordStatus is 1.
        /// </summary>
        public int GetEmployeeLocationByEmployeeId(int EmployeeId)
        {
            string sqlstring = "Select Location from employees where RecordStatus=1 and EmployeeId=" + EmployeeId;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        public int GetEmployeeCountByDesignation(int DesignationId)
        {
            string sqlstring = "Select count(*) from employees where RecordStatus=1 and Designation=" + DesignationId;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        public int GetEmployeeCountByGrade(int GradeId)
        {

            string sqlstring = "Select count(*) from employees where RecordStatus=1 and Grade=" + GradeId;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        public int GetEmployeeCountByTeam(int TeamId)
        {

            string sqlstring = "Select count(*) from employees where RecordStatus=1 and Team=" + TeamId;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        /// <summary>
        /// The column is spelled EmployementType, the same as the parameter.
        /// </summary>
        public int GetEmployeeCountByEmployementType(int EmployementType)
        {
            string sqlstring = "Select count(*) from employees where RecordStatus=1 and EmployementType=" + EmployementType;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        /// <summary>
        /// Each non-header line is one employee: code, name, designation, then the manager's code,
        /// name and designation. A line needs at least six comma-separated fields or the array
        /// index throws. Fields cannot hold commas, because the split is a plain one.
        /// </summary>
        public string ImportEmployeeReportingManagerDetails(string path)
        {
            var CSV = System.IO.File.ReadAllText(path);
            // Splitting on '\n' alone leaves a '\r' at the end of Windows lines. Only the last
            // field reaches the Trim calls, and they remove it.
            var data = CSV.Split('\n');

            int RecordCount = 0;
            StringBuilder sb = new StringBuilder();
            foreach (var row in data)
            {
                // Skips the header (any line containing "EmployeeCode,") and blank lines. A data
                // line that happens to contain that text is skipped as well.
                if (!row.Contains("EmployeeCode,") && row.Trim() != "")
                {
                    string[] array = row.Split(',');
                    string EmployeeCode = array[0].Trim();
                    string EmployeeName = array[1].Trim();
                    string Designation = array[2].Trim();
                    string ReportingManagerEmployeeCode = array[3].Replace("'", "").Trim();
                    string ReportingManagerEmployeeName = array[4].Replace("'", "").Trim();
                    string ReportingManagerDesignation = array[5].Replace("'", "").Trim();
                    // ImportReportingManager returns error text for a failed line and an empty
                    // string on success. A failed line is reported and the loop carries on, so one
                    // bad line does not stop the import.
                    EmployeeDAL objEmployeeDAL = new EmployeeDAL();
                    var ErrorMessage = objEmployeeDAL.ImportReportingManager(EmployeeCode, ReportingManagerEmployeeCode, ReportingManagerEmployeeName, Designation, ReportingManagerDesignation);
                    if (!string.IsNullOrWhiteSpace(ErrorMessage))
                    {

                        sb.AppendLine(ErrorMessage);
                    }
                    else
                    {
                        RecordCount++;
                    }
                }

            }
            // AppendLine ends each message with Environment.NewLine. Swapping "\r\n" for "</br>"
            // turns the list into HTML lines. For example, with 3 good lines and 1 bad one, the
            // result is "Total 3 Records ... </br> - <message></br>".
            var output = sb.ToString().Replace("\r\n", "</br>");
            if (!string.IsNullOrWhiteSpace(output))
                return "Total " + RecordCount + " Records Imported Successfully and below error occured for other entries </br> - " + output;
            else
                return "Total " + RecordCount + " Employees Reporting Manager Imported Successfully.";
        }
        /// <summary>
        /// Expected columns: code, name, location, login name and password. Apostrophes are
        /// stripped from the login name and the password. The header and blank-line rules are the
        /// same as in the reporting-manager import.
        /// </summary>
        public string ImportEmployeeLoginDetails(string path)
        {
            var CSV = System.IO.File.ReadAllText(path);
            var data = CSV.Split('\n');

            int RecordCount = 0;
            StringBuilder sb = new StringBuilder();
            EmployeeDAL objEmployeeDAL = new EmployeeDAL();

            SettingsDAL objSettingsDAL = new SettingsDAL();
            // Read once, before the loop, and passed to every row, so every row is validated
            // against the same setting.
            bool IsValidateEmpcodeByLocation = objSettingsDAL.GetSettingsScalerBool("mastersettings", "IsValidateEmpcodeByLocation");

            foreach (var row in data)
            {
                if (!row.Contains("EmployeeCode,") && row.Trim() != "")
                {
                    string[] array = row.Split(',');
                    string EmployeeCode = array[0].Trim();
                    string EmployeeName = array[1].Trim();
                    string Location = array[2].Trim();
                    string UserName = array[3].Replace("'", "").Trim();
                    string Password = array[4].Replace("'", "").Trim();

                    // The checks run in this order, so a line that is blank in every field reports
                    // only the missing password.
                    if (string.IsNullOrWhiteSpace(Password))
                    {
                        sb.AppendLine("LoginPassword cannot be blank EmployeeCode-" + EmployeeCode);
                    }
                    else if (string.IsNullOrWhiteSpace(EmployeeCode))
                    {
                        sb.AppendLine("EmployeeCode cannot be blank");
                    }
                    else if (string.IsNullOrWhiteSpace(UserName))
                    {
                        sb.AppendLine("LoginName cannot be blank EmployeeCode-" + EmployeeCode);
                    }
                    else
                    {
                        EmployeeDAL objEDAL = new EmployeeDAL();
                        // UpdateEmployeeLoginDetails returns error text, with an empty string
                        // meaning success. Only successful rows raise RecordCount.
                        var ErrorMessage = objEDAL.UpdateEmployeeLoginDetails(EmployeeCode, UserName, Password, Location, IsValidateEmpcodeByLocation);

                        if (!string.IsNullOrWhiteSpace(ErrorMessage))
                        {
                            sb.AppendLine(ErrorMessage);
                        }
                        else
                        {
                            RecordCount++;
                        }
                    }

                }

            }
            var mainoutput = sb.ToString();

            if (string.IsNullOrWhiteSpace(mainoutput))
            {
                return "Total " + RecordCount + " Records Imported Successfully.";
            }
            else
            {
                var output = mainoutput.Replace("\r\n", "</br>");
                return "Total " + RecordCount + " Records Imported Successfully and below error occured for other entries </br>" + output;
            }

        }

        /// <summary>
        /// EmpFilterExpression is appended after "and", so it must be a complete, non-empty SQL
        /// condition.
        /// </summary>
        public int GetWorkingEmployeeCount(string EmpFilterExpression)
        {
            string sqlstring = "SELECT COUNT(*) FROM Employees WHERE Status='Working' and RecordStatus=1 and " + EmpFilterExpression;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        public int GetWorkingEmployeeCount_Male(string EmpFilterExpression)
        {
            // Blank or null gender is counted as male. Male plus Female therefore covers every
            // working employee whose gender is Male, Female, blank or null. Any other value is
            // counted in neither.
            string sqlstring = "SELECT COUNT(*) FROM Employees WHERE Status='Working' and RecordStatus=1 and (Gender='Male' or Gender='' or Gender is null) and " + EmpFilterExpression;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        public int GetWorkingEmployeeCount_Female(string EmpFilterExpression)
        {
            string sqlstring = "SELECT COUNT(*) FROM Employees WHERE Status='Working' and RecordStatus=1 and Gender='Female' and " + EmpFilterExpression;
            return eTime_ExecuteScalarInt(sqlstring);
        }

        /// <summary>
        /// Collects the EmployeeIds of EmployeeReportingManagers rows whose userid matches. A
        /// non-numeric UserId parses to 0.
        /// </summary>
        public string GetManagerEmployeeIds(string UserId)
        {
            DataGridDAL objDataDAL = new DataGridDAL();
            int UserIdValue;
            int.TryParse(UserId, out UserIdValue);
            string sqlstring = "select EmployeeId from EmployeeReportingManagers   where userid=" + UserIdValue;
            DataTable Dt = new DataTable();
            Dt = objDataDAL.getDataGridRecordsWithSQL(sqlstring);
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in Dt.Rows)
            {
                sb.Append(row["EmployeeId"].ToString() + ",");
            }
            string EmployeeId = sb.ToString();
            // Trims the last separator. Rows 5 and 9 build "5,9," and return "5,9". No rows gives
            // "".
            if (EmployeeId.EndsWith(","))
                EmployeeId = EmployeeId.Remove(EmployeeId.LastIndexOf(","));
            return EmployeeId;
        }

        /// <summary>
        /// Builds chart nodes for root employees (those with no reporting manager above 0). Under
        /// each root it adds three levels of direct reports, running one query per node. Reports
        /// deeper than the fourth level are not added.
        /// </summary>
        public List<CorporateData> GetOrganizationChartData(string EmployeeIds)
        {
            string FilterExpression = "";
            // IsWebApplication is checked before HttpContext.Current is touched. Only a non-admin
            // session user with company ids gets a filter.
            if (DatabaseGlobal.IsWebApplication && System.Web.HttpContext.Current.Session != null)
            {
                if (System.Web.HttpContext.Current.Session["objSystemUser"] != null)
                {

                    SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                    if (!Convert.ToBoolean(objSystemUser.IsAdmin))
                    {
                        if (objSystemUser.CompanyIds.Count > 0)
                        {
                            FilterExpression = "CompanyId in (";
                            foreach (var item in objSystemUser.CompanyIds)
                            {
                                FilterExpression += item.ToString() + ",";
                            }
                            // The trailing 0 closes the list after the last comma. Ids 3 and 7
                            // give "CompanyId in (3,7,0)".
                            FilterExpression += "0)";
                        }
                    }
                }
            }

            // Only working, active employees who have no ReportingManagerId above 0 become roots.
            string sqlstring = "select * from Employees where Status='Working' and RecordStatus=1 and EmployeeId not in (select distinct EmployeeId from EmployeeReportingManagers where ReportingManagerId>0)";
            if (!string.IsNullOrWhiteSpace(EmployeeIds))
            {
                // ToIdList keeps only numeric ids. If none are numeric the list becomes "0".
                sqlstring = "select * from Employees where Status='Working' and RecordStatus=1 and EmployeeId not in (select distinct EmployeeId from EmployeeReportingManagers where ReportingManagerId>0) and EmployeeId in (" + ToIdList(EmployeeIds) + ")";
            }
            if (!string.IsNullOrWhiteSpace(FilterExpression))
            {
                // With a company filter, roots are employees in the allowed companies none of
                // whose manager ids belong to an employee in those companies. A manager row with
                // id 0 also removes the employee. The lower levels below are not filtered by
                // company.
                sqlstring = "select * from Employees where Status='Working' and RecordStatus=1 and  " + FilterExpression + " and EmployeeId not in (select distinct EmployeeId from EmployeeReportingManagers " +
                    " where ReportingManagerId not in (select distinct EmployeeId From Employees where " + FilterExpression + "))";
                if (!string.IsNullOrWhiteSpace(EmployeeIds))
                    sqlstring += " and EmployeeId in (" + ToIdList(EmployeeIds) + ")";
            }
            DataGridDAL objDataDAL = new DataGridDAL();
            DataTable EmpDt = objDataDAL.getDataGridRecordsWithSQL(sqlstring);
            List<CorporateData> objCorporateDataList = new List<CorporateData>();
            DesignationDAL objDesignationDAL = new DesignationDAL();
            foreach (DataRow MRow in EmpDt.Rows)
            {

                string EID = MRow["EmployeeId"].ToString();
                string EN = MRow["EmployeeName"].ToString();
                string EC = MRow["EmployeeCode"].ToString();
                string ED = MRow["Designation"].ToString();
                // The Designation column is turned into the name that is shown, through
                // GetDesignationByName.
                ED = objDesignationDAL.GetDesignationByName(ED);
                string EG = MRow["Gender"].ToString();
                // Gives the photo file name stem: the code itself when the photo exists, otherwise
                // "noPhoto", so the node shows "noPhoto.jpg".
                EC = GetEmployeeCodeForPhoto(EC, EG);

                CorporateData objMainCorporateData = new CorporateData(EN, EC + ".jpg", ED, "#1696d3");
                objCorporateDataList.Add(objMainCorporateData);
                // EID comes from the EmployeeId column and is appended as a number. It selects the
                // working employees who report to this root.
                sqlstring = "select * from Employees where Status='Working' and RecordStatus=1 and EmployeeId  in (select distinct EmployeeId from EmployeeReportingManagers where ReportingManagerId=" + EID + ")";
                DataTable SDt = objDataDAL.getDataGridRecordsWithSQL(sqlstring);
                foreach (DataRow SRow in SDt.Rows)
                {

                    string SEID = SRow["EmployeeId"].ToString();
                    string SEN = SRow["EmployeeName"].ToString();
                    string SEC = SRow["EmployeeCode"].ToString();
                    string SED = SRow["Designation"].ToString();
                    // ED is reused for each child's designation. Every node is built from ED right
                    // after it is set, so no node gets another employee's designation.
                    ED = objDesignationDAL.GetDesignationByName(SED);
                    string SEG = SRow["Gender"].ToString();
                    SEC = GetEmployeeCodeForPhoto(SEC, SEG);

                    CorporateData objCorporateData1 = new CorporateData(SEN, SEC + ".jpg", ED, "#1696d3");
                    objMainCorporateData.Items.Add(objCorporateData1);

                    sqlstring = "select * from Employees where Status='Working' and RecordStatus=1 and EmployeeId  in (select distinct EmployeeId from EmployeeReportingManagers where ReportingManagerId=" + SEID + ")";
                    DataTable Dt = objDataDAL.getDataGridRecordsWithSQL(sqlstring);
                    foreach (DataRow SR in Dt.Rows)
                    {
                        string EmployeeId = SR["EmployeeId"].ToString();
                        string EmployeeName = SR["EmployeeName"].ToString();
                        string EmployeeCode = SR["EmployeeCode"].ToString();
                        string Designation = SR["Designation"].ToString();
                        ED = objDesignationDAL.GetDesignationByName(Designation);
                        string Gender = SR["Gender"].ToString();
                        EmployeeCode = GetEmployeeCodeForPhoto(EmployeeCode, Gender);

                        CorporateData objCorporateData2 = new CorporateData(EmployeeName, EmployeeCode + ".jpg", ED, "#1696d3");
                        objCorporateData1.Items.Add(objCorporateData2);

                        sqlstring = "select * from Employees where Status='Working' and RecordStatus=1 and EmployeeId  in (select distinct EmployeeId from EmployeeReportingManagers where ReportingManagerId=" + EmployeeId + ")";
                        DataTable Tt = objDataDAL.getDataGridRecordsWithSQL(sqlstring);
                        foreach (DataRow rowss in Tt.Rows)
                        {
                            string AEmployeeId = rowss["EmployeeId"].ToString();
                            string AEmployeeName = rowss["EmployeeName"].ToString();
                            string AEmployeeCode = rowss["EmployeeCode"].ToString();
                            string ADesignation = rowss["Designation"].ToString();
                            ED = objDesignationDAL.GetDesignationByName(ADesignation);
                            string AGender = rowss["Gender"].ToString();
                            AEmployeeCode = GetEmployeeCodeForPhoto(AEmployeeCode, AGender);

                            // Fourth-level nodes use the colour "#1696d4". All higher levels use
                            // "#1696d3".
                            CorporateData objCorporateData3 = new CorporateData(AEmployeeName, AEmployeeCode + ".jpg", ED, "#1696d4");
                            objCorporateData2.Items.Add(objCorporateData3);
                        }

                    }

                }


            }



            return objCorporateDataList;
        }

        /// <summary>
        /// Returns the code when the photo file exists, otherwise "noPhoto". Both gender branches
        /// return the same value.
        /// </summary>
        public string GetEmployeeCodeForPhoto(string EmployeeCode, string Gender)
        {

            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsActive = objSettingsDAL.GetCloudApp();

            // By default photos are read from "Employee Photos" under the application's base
            // directory.
            var PhotoPath = AppDomain.CurrentDomain.BaseDirectory + "Employee Photos\\";
            if (IsActive)
            {
                // In cloud mode the folder is EmployeePhotoCloudPath plus a subfolder named after
                // the session's DBName. This needs a live web session holding DBName.
                PhotoPath = EmployeePhotoCloudPath + "Employee Photos\\" + HttpContext.Current.Session["DBName"].ToString() + @"\";
            }
            PhotoPath = PhotoPath + EmployeeCode + ".jpg";
            if (System.IO.File.Exists(PhotoPath))
            {
                return EmployeeCode;
            }
            else
            {
                if (Gender == "Male")
                    return "noPhoto";
                else
                    return "noPhoto";
            }

        }

        /// <summary>
        /// filterExpression follows "where" as it is, so it must be a non-empty condition. The LEFT
        /// OUTER JOINs keep a transfer row even when its location, designation, company, employee
        /// or department has no match. Those columns come back null.
        /// </summary>
        public List<EmployeeTransfer> GetEmployeeTransferList(string filterExpression)
        {
            DataTable DT = new DataTable();

            string sqlstring = @"SELECT        EmployeeTransfer.EmployeeTransferId, EmployeeTransfer.EffectiveFrom, EmployeeTransfer.TransferRemarks, Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, Companies.CompanyId, 
                         Companies.CompanySName, Departments.DepartmentId, Departments.DepartmentSName, Designations.DesignationCode, Locations.LocationCode
FROM            EmployeeTransfer LEFT OUTER JOIN
                         Locations ON EmployeeTransfer.Location = Locations.LocationId LEFT OUTER JOIN
                         Designations ON EmployeeTransfer.Designation = Designations.DesignationId LEFT OUTER JOIN
                         Companies ON EmployeeTransfer.CompanyId = Companies.CompanyId LEFT OUTER JOIN
                         Employees ON EmployeeTransfer.EmployeeId = Employees.EmployeeId LEFT OUTER JOIN
                         Departments ON EmployeeTransfer.DepartmentId = Departments.DepartmentId
 where " + filterExpression;
            eTime_FillDataTable(sqlstring, "", DT);

            // ConvertDataTable maps the selected columns onto EmployeeTransfer objects.
            return CommonFunction.ConvertDataTable<EmployeeTransfer>(DT);
        }

        /// <summary>
        /// For each working employee, or for the one code given, sums the idle minutes between that
        /// day's screenshots. The total is written into CaptureScreenHiberNateTime.
        /// </summary>
        public void UpdateEmployeeIdealTimeByEmpIdDate(string EmployeeCode, string AttendanceDate)
        {

            string SQLString = "Select EmployeeId from Employees where Status='Working' and RecordStatus=1";

            if (!string.IsNullOrWhiteSpace(EmployeeCode))
            {
                // EscapeSqlValue is applied before the code and the date are placed inside quotes
                // in the SQL text.
                SQLString += " and EmployeeCode='" + EscapeSqlValue(EmployeeCode) + "'";
            }
            string SafeAttendanceDate = EscapeSqlValue(AttendanceDate);
            DataTable DT = eTime_ReturnDataTable(SQLString);
            foreach (DataRow dr in DT.Rows)
            {
                int TotalHibernateMinutes = 0;

                string EmployeeId = dr["EmployeeId"].ToString();

                // The range runs from 00:00 to 23:59 of AttendanceDate and is sorted, so each row
                // is compared with the one taken just before it.
                string SQLString1 = "Select createdon from EmployeeCaptureScreenShot where createdon between '" + SafeAttendanceDate + " 00:00' and '" + SafeAttendanceDate + " 23:59' and EmployeeId=" + EmployeeId + " order by createdon";
                DataTable DT1 = eTime_ReturnDataTable(SQLString1);

                if (DT1.Rows.Count > 1)
                {
                    for (int i = 1; i <= DT1.Rows.Count - 1; i++)
                    {
                        DateTime FirstTime = Convert.ToDateTime(DT1.Rows[i - 1]["createdon"]);
                        DateTime SecondTIme = Convert.ToDateTime(DT1.Rows[i]["createdon"]);
                        int MinutesBetnTwoScreenShot = CommonFunction.DateDiff_int(DateInterval.Minute, FirstTime, SecondTIme);
                        // Any gap up to 8 minutes counts as active. Only the minutes beyond 8 are
                        // idle. For captures at 09:00, 09:05, 09:20 and 09:50, the gaps are 5, 15
                        // and 30, which add 0 + 7 + 22 = 29 minutes.
                        if (MinutesBetnTwoScreenShot > 8)
                        {
                            TotalHibernateMinutes = TotalHibernateMinutes + MinutesBetnTwoScreenShot - 8;
                        }
                    }
                }
                // This only updates an existing row for the employee and date, so a day with no
                // row stays unrecorded. With fewer than two screenshots, 0 is written.
                var SQLString2 = "update CaptureScreenHiberNateTime set HiberNateTime=" + TotalHibernateMinutes + " where employeeid=" + EmployeeId + " and AttendanceDate='" + SafeAttendanceDate + "'";
                eTime_ExecuteNonQuery(SQLString2);

            }
        }
        /// <summary>
        /// Joins the stored idle minutes with the company, department, location and that day's
        /// attendance status from the monthly attendance log table.
        /// </summary>
        public List<EmployeeIdealTime> GetEmployeeIdealTimeList(string FromDate, string ToDate, string FilterExpreesion)
        {
            // The table name comes from FromDate's month and year with no zero padding. A FromDate
            // in March gives "AttendanceLogs_3_" followed by the four-digit year. FromDate must
            // parse as a date or Convert throws.
            string date = Convert.ToDateTime(FromDate).ToString("M_yyyy");
            string AttendanceLogsTable = "AttendanceLogs_" + date;
            string SafeFromDate = EscapeSqlValue(FromDate);
            string SafeToDate = EscapeSqlValue(ToDate);
            DataTable DT = new DataTable();
            string sqlstring = @"SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, CaptureScreenHiberNateTime.AttendanceDate, CaptureScreenHiberNateTime.HiberNateTime, Companies.CompanyId, Departments.DepartmentId,
                   Locations.LocationId, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName, AttendanceLogs_6_2021.Status as AttendanceStatus FROM     CaptureScreenHiberNateTime INNER JOIN
                   Employees ON CaptureScreenHiberNateTime.EmployeeId = Employees.EmployeeId INNER JOIN
                   Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN
                   Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN
                   Locations ON Employees.Location = Locations.LocationId INNER JOIN
                   AttendanceLogs_6_2021 ON Employees.EmployeeId = AttendanceLogs_6_2021.EmployeeId AND CaptureScreenHiberNateTime.EmployeeId = AttendanceLogs_6_2021.EmployeeId AND 
                   CaptureScreenHiberNateTime.AttendanceDate = AttendanceLogs_6_2021.AttendanceDate     where CaptureScreenHiberNateTime.AttendanceDate between '" + SafeFromDate + "' and '" + SafeToDate + "' order by CaptureScreenHiberNateTime.AttendanceDate desc";


            // With a filter, FilterExpreesion is added after the date range and the result has no
            // ORDER BY. Without one, rows are sorted newest date first.
            if (!string.IsNullOrWhiteSpace(FilterExpreesion))
            {
                sqlstring = @"SELECT Employees.EmployeeId, Employees.EmployeeName, Employees.EmployeeCode, CaptureScreenHiberNateTime.AttendanceDate, CaptureScreenHiberNateTime.HiberNateTime, Companies.CompanyId, Departments.DepartmentId,
                   Locations.LocationId, Companies.CompanySName, Departments.DepartmentSName, Locations.LocationName, AttendanceLogs_6_2021.Status as AttendanceStatus FROM     CaptureScreenHiberNateTime INNER JOIN
                   Employees ON CaptureScreenHiberNateTime.EmployeeId = Employees.EmployeeId INNER JOIN
                   Companies ON Employees.CompanyId = Companies.CompanyId INNER JOIN
                   Departments ON Employees.DepartmentId = Departments.DepartmentId INNER JOIN
                   Locations ON Employees.Location = Locations.LocationId INNER JOIN
                   AttendanceLogs_6_2021 ON Employees.EmployeeId = AttendanceLogs_6_2021.EmployeeId AND CaptureScreenHiberNateTime.EmployeeId = AttendanceLogs_6_2021.EmployeeId AND 
                   CaptureScreenHiberNateTime.AttendanceDate = AttendanceLogs_6_2021.AttendanceDate   where CaptureScreenHiberNateTime.AttendanceDate between '" + SafeFromDate + "' and '" + SafeToDate + "' and " + FilterExpreesion;
            }

            // The query text names AttendanceLogs_6_2021. Replace turns every occurrence into
            // FromDate's month table, so only that one month's log table is joined, even when
            // ToDate falls in a later month.
            sqlstring = sqlstring.Replace("AttendanceLogs_6_2021", AttendanceLogsTable);
            eTime_FillDataTable(sqlstring, "", DT);

            return CommonFunction.ConvertDataTable<EmployeeIdealTime>(DT);
        }

        /// <summary>
        /// A non-numeric id parses to 0, so the delete targets EmployeeTransferId 0.
        /// </summary>
        public void DeleteEmployeeTransfer(string EmployeeTransferId)
        {
            int EmployeeTransferIdValue;
            int.TryParse(EmployeeTransferId, out EmployeeTransferIdValue);
            string sqlstring = "Delete from EmployeeTransfer where EmployeeTransferId=" + EmployeeTransferIdValue;
            eTime_ExecuteNonQuery(sqlstring);
        }
        /// <summary>
        /// Records a transfer and applies it. The first time an employee is transferred, their
        /// current details are first saved as a transfer row dated the day before the new month, so
        /// the earlier period keeps its details. Then the new transfer row is inserted and
        /// Employees is updated from the same hashtable.
        /// </summary>
        public string TransferAndEditEmployee(Hashtable objHashtable)
        {

            var Date = Convert.ToDateTime(objHashtable["EffectiveFrom"]);

            // Steps back one month and takes that month's last day. An EffectiveFrom on any day of
            // March gives the last day of February, the 28th or 29th.
            Date = Date.AddMonths(-1);

            string EffectiveFrom = Date.ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(Date.Year, Date.Month);

            //get Employee Current Details
            Staff objEmployee = new Staff();
            // GetEmployeeDetails returns a Staff. Its StaffId, BranchId, AttSettingId and
            // DivisionId fill EmployeeId, CompanyId, CategoryId and DepartmentId in the baseline
            // row.
            objEmployee = GetEmployeeDetails(Convert.ToInt32(objHashtable["EmployeeId"]));

            Hashtable ht = new Hashtable();
            ht.Add("EmployeeId", objEmployee.StaffId);
            ht.Add("CompanyId", objEmployee.BranchId);
            ht.Add("CategoryId", objEmployee.AttSettingId);
            ht.Add("DepartmentId", objEmployee.DivisionId);
            ht.Add("Designation", objEmployee.Designation);
            ht.Add("Location", objEmployee.Location);
            ht.Add("EffectiveFrom", EffectiveFrom);

            //insert Into Employee Transfer
            string sqlstring = "Select 1 from EmployeeTransfer where EmployeeId=" + Convert.ToInt32(objHashtable["EmployeeId"]);
            // The baseline row is written only when the check yields 0, meaning the employee has
            // no transfer row yet. Later transfers keep the existing history.
            if (eTime_ExecuteScalarInt(sqlstring) == 0)
            {
                sqlstring = generateInsertCommand("EmployeeTransfer", ht);
                eTime_ExecuteNonQuery(sqlstring);
            }

            sqlstring = generateInsertCommand("EmployeeTransfer", objHashtable);
            eTime_ExecuteNonQuery(sqlstring);

            //update Current Details in employee table
            string EffectiveFilter = "EmployeeId=" + objHashtable["EmployeeId"].ToString();
            // The filter is built before EmployeeId is removed, because the removal drops it from
            // the caller's hashtable. The removal keeps EmployeeId out of the SET list. The
            // caller's hashtable stays changed afterwards.
            objHashtable.Remove("EmployeeId");
            sqlstring = generateUpdateCommand("Employees", objHashtable, EffectiveFilter);
            eTime_ExecuteNonQuery(sqlstring);
            return "Employee Transfered Successfully";
        }
        /// <summary>
        /// Refuses a second entry for the same employee and EffectiveFrom day. Otherwise it inserts
        /// the transfer and copies its non-zero ids onto the employee.
        /// </summary>
        public string SaveEmployeeTransfer(EmployeeTransfer objEmployeeTransfer)
        {
            string sqlstring = "Select Count(*) from EmployeeTransfer where EmployeeId=" + objEmployeeTransfer.EmployeeId + " and EffectiveFrom='" + objEmployeeTransfer.EffectiveFrom.ToString("yyyy-MM-dd") + "'";
            if (eTime_ExecuteScalarInt(sqlstring) > 0)
            {
                return "Entry already exist for Mentioned EffectiveFrom";
            }

            Hashtable ht = new Hashtable();
            ht.Add("EmployeeId", objEmployeeTransfer.EmployeeId);
            ht.Add("CompanyId", objEmployeeTransfer.CompanyId);
            ht.Add("DepartmentId", objEmployeeTransfer.DepartmentId);
            ht.Add("Designation", objEmployeeTransfer.Designation);
            ht.Add("Location", objEmployeeTransfer.Location);
            ht.Add("EffectiveFrom", objEmployeeTransfer.EffectiveFrom.ToString("yyyy-MM-dd"));
            ht.Add("TransferRemarks", objEmployeeTransfer.TransferRemarks);
            sqlstring = generateInsertCommand("EmployeeTransfer", ht);
            eTime_ExecuteNonQuery(sqlstring);

            //Update Employee Table
            sqlstring = "Update Employees Set ";

            // A zero id means the field is unchanged and is left out of the SET list.
            if (objEmployeeTransfer.CompanyId != 0)
            {
                sqlstring += " CompanyId=" + objEmployeeTransfer.CompanyId + ",";
            }
            if (objEmployeeTransfer.DepartmentId != 0)
            {
                sqlstring += " DepartmentId=" + objEmployeeTransfer.DepartmentId + ",";
            }
            if (objEmployeeTransfer.Designation != 0)
            {
                sqlstring += " Designation='" + objEmployeeTransfer.Designation + "',";
            }
            if (objEmployeeTransfer.Location != 0)
            {
                sqlstring += " Location=" + objEmployeeTransfer.Location + ",";
            }
            // Removes the trailing comma. At least one of the four ids must be non-zero, because
            // Remove needs a comma to find. The transfer row is already inserted when this runs.
            sqlstring = sqlstring.Remove(sqlstring.LastIndexOf(","));
            sqlstring += " Where EmployeeId=" + objEmployeeTransfer.EmployeeId;

            eTime_ExecuteNonQuery(sqlstring);

            return "Entry created successfuly.";
        }

        /// <summary>
        /// Finds the latest transfer on or before EffectiveFrom, using TOP 1 and sorting
        /// EffectiveFrom newest first. The date is written between # signs. The inner joins drop
        /// transfers whose category, company or department has no match.
        /// </summary>
        public EmployeeTransfer GetTransferedEmployeeByEmployeeId(string EmployeeId, object EffectiveFrom)
        {
            EmployeeTransfer objEmployeeTransfer = new EmployeeTransfer();
            string EffectiveFrom1 = Convert.ToDateTime(EffectiveFrom).ToString("yyyy-MM-dd");
            string sqlstring = @"SELECT Top 1 Employees.EmployeeName, Employees.EmployeeCode, EmployeeTransfer.Location, Categories.CategorySName, Companies.CompanySName, Departments.DepartmentSName, EmployeeTransfer.Designation, EmployeeTransfer.EffectiveFrom,EmployeeTransfer.CompanyId,EmployeeTransfer.DepartmentId,EmployeeTransfer.CategoryId FROM (((EmployeeTransfer INNER JOIN Employees ON EmployeeTransfer.EmployeeId = Employees.EmployeeId) INNER JOIN Categories ON EmployeeTransfer.CategoryId = Categories.CategoryId) INNER JOIN Companies ON EmployeeTransfer.CompanyId = Companies.CompanyId) INNER JOIN Departments ON EmployeeTransfer.DepartmentId = Departments.DepartmentId where EmployeeTransfer.EffectiveFrom<=#" + EffectiveFrom1 + "# and Employees.EmployeeId='" + EscapeSqlValue(EmployeeId) + "' order by EmployeeTransfer.EffectiveFrom desc";
            DataTable dt = new DataTable();
            eTime_FillDataTable(sqlstring, "", dt);
            // When no row matches, a new EmployeeTransfer with default values is returned. Each id
            // column must be non-null and fit Int16 (-32768 to 32767), or Convert.ToInt16 throws.
            if (dt.Rows.Count > 0)
            {
                objEmployeeTransfer.EmployeeCode = Convert.ToString(dt.Rows[0]["EmployeeCode"]);
                objEmployeeTransfer.EmployeeName = Convert.ToString(dt.Rows[0]["EmployeeName"]);
                objEmployeeTransfer.Location = Convert.ToInt16(dt.Rows[0]["Location"]);
                objEmployeeTransfer.CategorySName = Convert.ToString(dt.Rows[0]["CategorySName"]);
                objEmployeeTransfer.CompanySName = Convert.ToString(dt.Rows[0]["CompanySName"]);
                objEmployeeTransfer.DepartmentSName = Convert.ToString(dt.Rows[0]["DepartmentSName"]);
                objEmployeeTransfer.Designation = Convert.ToInt16(dt.Rows[0]["Designation"]);

                objEmployeeTransfer.CompanyId = Convert.ToInt16(dt.Rows[0]["CompanyId"]);
                objEmployeeTransfer.DepartmentId = Convert.ToInt16(dt.Rows[0]["DepartmentId"]);
                objEmployeeTransfer.CategoryId = Convert.ToInt16(dt.Rows[0]["CategoryId"]);

            }
            return objEmployeeTransfer;
        }

        /// <summary>
        /// Fills only designation, company, department, category and remarks. A non-numeric id
        /// parses to 0.
        /// </summary>
        public EmployeeTransfer GetTransferedEmployeeByEmployeeTransferId(string EmployeeTransferId)
        {
            EmployeeTransfer objEmployeeTransfer = new EmployeeTransfer();

            int EmployeeTransferIdValue;
            int.TryParse(EmployeeTransferId, out EmployeeTransferIdValue);
            string sqlstring = "SELECT * from EmployeeTransfer where EmployeeTransferId=" + EmployeeTransferIdValue;
            DataTable dt = new DataTable();
            eTime_FillDataTable(sqlstring, "", dt);
            if (dt.Rows.Count > 0)
            {

                objEmployeeTransfer.Designation = Convert.ToInt16(dt.Rows[0]["Designation"]);

                objEmployeeTransfer.CompanyId = Convert.ToInt16(dt.Rows[0]["CompanyId"]);
                objEmployeeTransfer.DepartmentId = Convert.ToInt16(dt.Rows[0]["DepartmentId"]);
                objEmployeeTransfer.CategoryId = Convert.ToInt16(dt.Rows[0]["CategoryId"]);
                objEmployeeTransfer.TransferRemarks = dt.Rows[0]["TransferRemarks"] == DBNull.Value ? "" : Convert.ToString(dt.Rows[0]["TransferRemarks"]);

            }
            return objEmployeeTransfer;
        }
        /// <summary>
        /// Passwords expire only under the strong password policy. The age is the number of whole
        /// calendar days since the newest SystemUserPasswordHistory row for the user.
        /// ChangePassword writes those rows under the EmployeeId.
        /// </summary>
        public bool IsPasswordExpired(string UserId)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsStrongPasswordPolicy = objSettingsDAL.GetSettingsScalerBool("MasterSettings", "IsStrongPasswordPolicy");
            if (IsStrongPasswordPolicy)
            {
                int PasswordAge = objSettingsDAL.GetSettingsScalerInt("MasterSettings", "PasswordAge");
                int UserIdValue;
                int.TryParse(UserId, out UserIdValue);
                string sqlstring = "select top 1 LastModifiedDate from SystemUserPasswordHistory where UserId=" + UserIdValue + " order by LastModifiedDate desc";
                var LastModifiedDate = eTime_ExecuteScalarDateTime(sqlstring);
                var PasswordAgeUTLDay = CommonFunction.DateDiff_int(DateInterval.Day, LastModifiedDate.Date.ToString("yyyy-MM-dd"), DateTime.Now.Date.ToString("yyyy-MM-dd"));

                // Expired only when the age is strictly greater than PasswordAge. With PasswordAge
                // 30, a change 31 days ago returns true and one 30 days ago returns false.
                if (PasswordAgeUTLDay > PasswordAge)
                {
                    return true;
                }

            }
            return false;

        }

        /// <summary>
        /// Reads bank, email, DOB and statutory numbers by EmployeeCode. If several rows share the
        /// code, only the first is used.
        /// </summary>
        public Staff GetEmployeeDetailsByEmployeeId_CustomizeFormat(string EmployeeCode)
        {
            OpenConnection();


            Staff objEmployee = new Staff();
            DataTable dt = new DataTable();
            // The LEFT JOIN keeps employees with no financial institution. That name is then null
            // and becomes "".
            string sqlstring = @" SELECT PRoll_FinancialInstitution.FinancialInstitutionName, Employees.Email,DOB,PANNo,UIDNo,PFNo,UANNo,ContactNo,ESINo FROM Employees LEFT JOIN PRoll_FinancialInstitution ON Employees.FinancialInstitutionId = PRoll_FinancialInstitution.FinancialInstitutionId " +

                                         " WHERE  EmployeeCode ='" + EscapeSqlValue(EmployeeCode) + "'";
            eTime_FillDataTable(sqlstring, "", dt);
            if (dt.Rows.Count > 0)
            {
                objEmployee.FinancialInstitutionName = dt.Rows[0]["FinancialInstitutionName"] == DBNull.Value ? "" : dt.Rows[0]["FinancialInstitutionName"].ToString();

                objEmployee.Email = dt.Rows[0]["Email"].ToString();
                objEmployee.PANNo = dt.Rows[0]["PANNo"] == DBNull.Value ? "" : dt.Rows[0]["PANNo"].ToString();
                objEmployee.UIDNo = dt.Rows[0]["UIDNo"] == DBNull.Value ? "" : dt.Rows[0]["UIDNo"].ToString();
                objEmployee.PFNo = dt.Rows[0]["PFNo"] == DBNull.Value ? "" : dt.Rows[0]["PFNo"].ToString();
                objEmployee.UANNo = dt.Rows[0]["UANNo"] == DBNull.Value ? "" : dt.Rows[0]["UANNo"].ToString();
                objEmployee.ESINo = dt.Rows[0]["ESINo"] == DBNull.Value ? "" : dt.Rows[0]["ESINo"].ToString();
                objEmployee.ContactNo = dt.Rows[0]["ContactNo"] == DBNull.Value ? "" : dt.Rows[0]["ContactNo"].ToString();
                // A null DOB gets a fixed fallback in yyyy-MM-dd form, while a real DOB is
                // formatted dd-MMM-yyyy. Callers therefore see two formats.
                objEmployee.DOB = dt.Rows[0]["DOB"] == DBNull.Value ? "1900-01-01" : Convert.ToDateTime(dt.Rows[0]["DOB"]).ToString("dd-MMM-yyyy");
            }
            return objEmployee;
        }

        /// <summary>
        /// Keeps only the items that parse as int, trimmed, and returns "0" when none do, so an IN
        /// list is never empty. For example, "4, x,7" gives "4,7". Ids must not be null, because
        /// Split is called on it.
        /// </summary>
        private static string ToIdList(string Ids)
        {
            var values = new List<string>();
            foreach (var item in Ids.Split(','))
            {
                int id;
                if (int.TryParse(item.Trim(), out id))
                    values.Add(id.ToString());
            }
            return values.Count > 0 ? string.Join(",", values) : "0";
        }

    }
}

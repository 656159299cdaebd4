/*
 * Imports one employee, given as a hashtable of column values keyed by field name, into the
 * Employees table and its related master tables. It checks the status and, when settings require
 * it, unique non-blank UID and PAN numbers, and shortens long master texts. It then turns each
 * master text (holiday group, shift group, company, department, category, location, designation,
 * grade, team, employment type) into an id, creating a missing master row unless the strict
 * IsValidateEmpcodeByLocation setting makes a missing value end the import. An active employee
 * with the same EmployeeCodeInDevice is updated in Employees and EmployeesAudit; otherwise a new
 * employee, audit row, device entry and leave summary are created. Reporting managers, the card
 * number and attendance entries are then refreshed, and the method returns an empty string on
 * success or the message of the first failing check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using eTimeMate;
using System.Web;
using System.Data.OleDb;
using System.Data.SqlClient;
using ralroNor;
using ralroNor.Data_Access_Layler;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        #region "Public Methods"
        #region "public string ImportEmployee(Hashtable objHashtable, string FilterExpression)"
        /// <summary>
        /// Import employees from excel    
        /// </summary> 
        /// <returns>Result</returns>	
        public string ImportEmployee(Hashtable objHashtable,string FilterExpression)
        {
            // The three settings are read once per call. IsValidateEmpcodeByLocation is the strict
            // switch: when true, company, department, category, location, designation, grade, team
            // and employment type must already exist, while holiday and shift groups are still
            // created when missing.
            SettingsDAL objSettingsDAL = new SettingsDAL();
            Boolean IsValidateEmpcodeByLocation = objSettingsDAL.GetSettingsScalerBool("mastersettings", "IsValidateEmpcodeByLocation", "");
            Boolean ValidateUIDNO = objSettingsDAL.GetSettingsScalerBool("mastersettings", "IsValidateUIDNo", "");
            Boolean ValidatePANNO = objSettingsDAL.GetSettingsScalerBool("mastersettings", "IsValidatePANNo", "");


            // Status, EmployeeCode, UIDNo, PANNo, Location, Designation, Department, Company, DOC,
            // DOJ and CardNumber are read with ToString and no null check, so the hashtable must
            // hold all of these keys. Status is trimmed but compared case-sensitively, so
            // "working" is rejected.
            string strstatus = objHashtable["Status"].ToString().Trim();
            if (strstatus != "Working" && strstatus != "Resigned")
            {
                return "Status " + strstatus + " is not a valid Status, please enter either Working or Resigned";
            }
            // The untrimmed code excludes the employee's own row from the duplicate checks, so
            // re-importing an employee with an unchanged UID or PAN passes.
            string strempcode= objHashtable["EmployeeCode"].ToString();
            if (ValidateUIDNO)
            {
                string strUIDNo = objHashtable["UIDNo"].ToString();
                if (!string.IsNullOrWhiteSpace(strUIDNo))
                {
                    // Returns the code of any other employee already holding this UIDNo. For
                    // example, if E002 holds the UID and E001 is being imported, the message names
                    // E002.
                    string strexistsempcode = "Select EmployeeCode from Employees where UIDNo='"+ EscapeSqlValue(strUIDNo) +"' and EmployeeCode<>'" + EscapeSqlValue(strempcode) + "'";
                    string  existsempcode = eTime_ExecuteScalarStr(strexistsempcode, "");
                    if(!string.IsNullOrWhiteSpace(existsempcode)) {
                        return "UIDNo is already exists for EmployeeCode - " + existsempcode;
                    }
                }
                else
                {
                    // With the UID check on, a blank UIDNo is rejected before anything is written.
                    return "UIDNo Cannot be blank.";
                }
            }
            if (ValidatePANNO)
            {
                // The local reuses the UID variable name but holds the PAN, which gets the same
                // duplicate and blank checks.
                string strUIDNo = objHashtable["PANNo"].ToString();
                if (!string.IsNullOrWhiteSpace(strUIDNo))
                {
                    string strexistsempcode = "Select EmployeeCode from Employees where PANNo='"+ EscapeSqlValue(strUIDNo) +"' and EmployeeCode<>'" + EscapeSqlValue(strempcode) + "'";
                    string  existsempcode = eTime_ExecuteScalarStr(strexistsempcode, "");
                    if(!string.IsNullOrWhiteSpace(existsempcode)) {
                        return "PANNo is already exists for EmployeeCode - " + existsempcode;
                    }
                }  
                else {
                    return "PANNo Cannot be blank.";
                }
            }
            // Remove(47) keeps only the first 47 characters, and only values longer than 48 are
            // cut. A 60-character location becomes 47 characters, while a 48-character one stays
            // as is. The shortened text is what the later lookups and inserts use.
            if (!string.IsNullOrWhiteSpace(objHashtable["Location"].ToString()))
            {
                string LocationCode = objHashtable["Location"].ToString();
                if (LocationCode.Length > 48)
                {
                    objHashtable["Location"] = LocationCode.Remove(47);
                }
            }
            if (!string.IsNullOrWhiteSpace(objHashtable["Designation"].ToString()))
            {
                string DesignationCode = objHashtable["Designation"].ToString();
                if (DesignationCode.Length > 48)
                {
                    objHashtable["Designation"] = DesignationCode.Remove(47);
                }
            }
            if (!string.IsNullOrWhiteSpace(objHashtable["Department"].ToString()))
            {
                string DepartmentCode = objHashtable["Department"].ToString();
                if (DepartmentCode.Length > 48)
                {
                    objHashtable["Department"] = DepartmentCode.Remove(47);
                }
            }
            if (!string.IsNullOrWhiteSpace(objHashtable["Company"].ToString()))
            {
                string CompanyCode = objHashtable["Company"].ToString();
                if (CompanyCode.Length > 48)
                {
                    objHashtable["Company"] = CompanyCode.Remove(47);
                }
            }
            // Only a row with a non-blank trimmed EmployeeCode is processed. A blank code skips
            // all of the work below and still returns the empty success string.
            if (objHashtable["EmployeeCode"].ToString().Trim() != "")
            {
                // These object locals hold ids as ExecuteScalar returns them (boxed), and they are
                // concatenated straight into the SQL text later.
                object objEmployeeId = 0;
                object lngCompanyId = 1;
                object lngDepartmentId = 1;
                object lngCategoryId = 1;
                object lngHolidayGroupId = 0;
                object lngShiftGroupId = 0;
                // DOC and DOJ are captured as strings before the hashtable is changed. They feed
                // the audit row, the date conversions and the leave summary.
                string strDOC = objHashtable["DOC"].ToString();
                string strDOJ = objHashtable["DOJ"].ToString();
                string strCardNumber = objHashtable["CardNumber"].ToString();
                // CardNumber is taken out of the hashtable so it is not among the entries passed
                // to generateUpdateCommand. The card is written to EmployeesBio separately near
                // the end.
                objHashtable.Remove("CardNumber");
                if (objHashtable["DOB"] == null)
                {
                    // The default applies only when DOB is absent or null; a blank string is kept.
                    objHashtable["DOB"] = "1900-01-01";
                }
                // The numbered writlog markers trace progress, so a log that stops after a given
                // number shows the last stage reached.
                writlog("entrred 1");

                if (objHashtable["HolidayGroupCode"] != null && objHashtable["HolidayGroupCode"].ToString().Trim() != "")
                {
                    // Each group code is looked up, a null result is treated as 0, and a missing
                    // group is inserted with the code as both code and name and a blank
                    // description. The id is then read again with the same query.
                    string StrHolidayGroup = "Select HolidayGroupId from HolidayGroups where HolidayGroupCode='" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "'";
                    lngHolidayGroupId = eTime_ExecuteScalar(StrHolidayGroup, "");
                    if (lngHolidayGroupId == null)
                    {
                        lngHolidayGroupId = 0;
                    }
                    if (Convert.ToInt16(lngHolidayGroupId) == 0)
                    {
                        string InsertHG = "Insert into HolidayGroups(HolidayGroupCode,Description,HolidayGroupName) Values('" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "','','" + EscapeSqlValue(objHashtable["HolidayGroupCode"].ToString()) + "')";
                        eTime_ExecuteNonQuery(InsertHG, "");
                        objLoggingManagement.InserLog(" imported HolidayGroups -" + objHashtable["HolidayGroupCode"].ToString(), "0", "0");
                        lngHolidayGroupId = Convert.ToInt16(eTime_ExecuteScalar(StrHolidayGroup, ""));
                    }

                }
                // The shift group follows the same find-or-create steps as the holiday group.
                if (objHashtable["ShiftGroupCode"] != null && objHashtable["ShiftGroupCode"].ToString().Trim() != "")
                {
                    string StrHolidayGroup = "Select ShiftGroupId from ShiftGroups where ShiftGroupCode='" + EscapeSqlValue(objHashtable["ShiftGroupCode"].ToString()) + "'";
                    lngShiftGroupId = eTime_ExecuteScalar(StrHolidayGroup, "");
                    if (lngShiftGroupId == null)
                    {
                        lngShiftGroupId = 0;
                    }
                    if (Convert.ToInt16(lngShiftGroupId) == 0)
                    {
                        string InsertSG = "Insert into ShiftGroups(ShiftGroupCode,Description,ShiftGroupName) Values('" + EscapeSqlValue(objHashtable["ShiftGroupCode"].ToString()) + "','','" + EscapeSqlValue(objHashtable["ShiftGroupCode"].ToString()) + "')";
                        eTime_ExecuteNonQuery(InsertSG, "");
                        objLoggingManagement.InserLog(" imported ShiftGroups -" + objHashtable["ShiftGroupCode"].ToString(), "0", "0");
                        lngShiftGroupId = Convert.ToInt16(eTime_ExecuteScalar(StrHolidayGroup, ""));
                    }

                }
                // The code keys are swapped for id keys. With no code given, both ids stay 0.
                // Hashtable.Add throws if HolidayGroup or ShiftGroupId is already a key, so the
                // input must not carry them.
                if (objHashtable["HolidayGroupCode"] != null)
                {
                    objHashtable.Remove("HolidayGroupCode");
                }
                if (objHashtable["ShiftGroupCode"] != null)
                {
                    objHashtable.Remove("ShiftGroupCode");
                }
                objHashtable.Add("HolidayGroup", lngHolidayGroupId);
                objHashtable.Add("ShiftGroupId", lngShiftGroupId);
                writlog("entrred 2");

                // The company is matched on CompanySName using the trimmed text.
                string myCompany = objHashtable["Company"].ToString().Trim();
                String strCompany = "Select CompanyId from Companies where CompanySName='" + EscapeSqlValue(myCompany) + "'";
                lngCompanyId = eTime_ExecuteScalar(strCompany, "");
                if (lngCompanyId == null)
                {
                    lngCompanyId = 0;
                }
                // In strict mode an unknown company ends the import before any company, department
                // or later master row is created.
                if(IsValidateEmpcodeByLocation && Convert.ToInt16(lngCompanyId) == 0)
                {
                    return "Company " + objHashtable["Company"].ToString() + " is not exists.";

                }
                if (IsValidateEmpcodeByLocation)
                {
                    // In strict mode a company named "default", in any letter case, is rejected
                    // even when such a company exists.
                    if (myCompany.ToLower()=="default")
                    {
                        return "Company " + objHashtable["Company"].ToString() + " is not exists.";

                    }
                }
                if (Convert.ToInt16(lngCompanyId) == 0)
                {
                    // A new company gets the import text as both full and short name, blank
                    // address, e-mail and website, RecordStatus 1 and ZoneId 1.
                    string strCompanyInsert = "Insert into Companies(CompanyAddress,CompanyeMail,CompanyFName,CompanyWebsite,CompanySName,RecordStatus,ZoneId) Values('','','" + EscapeSqlValue(objHashtable["Company"].ToString()) + "','','" + EscapeSqlValue(objHashtable["Company"].ToString()) + "',1,1)";
                    eTime_ExecuteNonQuery(strCompanyInsert, "");
                    objLoggingManagement.InserLog(" imported Company -" + objHashtable["Company"].ToString(), "0", "0");
                    lngCompanyId = Convert.ToInt16(eTime_ExecuteScalar(strCompany, ""));
                }
                // Company is replaced by CompanyId; the Add throws if CompanyId is already a key.
                objHashtable.Remove("Company");
                objHashtable.Add("CompanyId", lngCompanyId);




                writlog("entrred 3");

                // The department follows the same pattern: look up by short name, fail in strict
                // mode, otherwise create with a blank description and swap the text key for
                // DepartmentId.
                String strdepartment = "Select DepartmentId from Departments where DepartmentSName='" + EscapeSqlValue(Convert.ToString(objHashtable["Department"])) + "'";
                lngDepartmentId = eTime_ExecuteScalar(strdepartment, "");
                if (lngDepartmentId == null)
                {
                    lngDepartmentId = 0;
                }
                if (IsValidateEmpcodeByLocation && Convert.ToInt16(lngDepartmentId) == 0)
                {
                    return "Department " + objHashtable["Department"].ToString() + " is not exists.";

                }
                if (Convert.ToInt16(lngDepartmentId) == 0)
                {
                    string strdepartment1 = "Insert into Departments(Description,DepartmentFName,DepartmentSName,RecordStatus) Values('','" + EscapeSqlValue(objHashtable["Department"].ToString()) + "','" + EscapeSqlValue(objHashtable["Department"].ToString()) + "',1)";
                    eTime_ExecuteNonQuery(strdepartment1, "");
                    objLoggingManagement.InserLog(" imported Departments -" + objHashtable["Department"].ToString(), "0", "0");
                    lngDepartmentId = Convert.ToInt16(eTime_ExecuteScalar(strdepartment, ""));
                }
                objHashtable.Remove("Department");
                objHashtable.Add("DepartmentId", lngDepartmentId);

                // The category is matched on CategorySName and ends up in the hashtable as
                // CategoryId.
                String strcategory = "Select CategoryId from Categories where CategorySName='" + EscapeSqlValue(Convert.ToString(objHashtable["Category"])) + "'";
                lngCategoryId = eTime_ExecuteScalar(strcategory, "");
                if (lngCategoryId == null)
                {
                    lngCategoryId = 0;
                }
                if (IsValidateEmpcodeByLocation && Convert.ToInt16(lngCategoryId) == 0)
                {
                    return "Category " + objHashtable["Category"].ToString() + " is not exists.";

                }
                if (Convert.ToInt16(lngCategoryId) == 0)
                {
                    // A new category takes the import text as name and short name. Every
                    // attendance rule column gets a fixed literal from this statement rather than
                    // from any setting.
                    string AddCategoryDefault = "Insert Into Categories(CategoryName,CategorySName,OTFormula,MinOT,IsMaxOT,MaxOT,IsConsiderFirstAndLastPunch,GraceTimeForLateComing,GracetimeForEarlyGoing,IsNeglectLastInPunch,IsWeeklyOff1,WeeklyOff1Day,IsWeeklyOff2,WeeklyOff2Day,WeeklyOff2days,IsConsiderEarlyComingPunch,IsConsiderLateGoingPunch,IsDeductBreakHourFromD,IsCHalfForLessD,CHalfForLessDMins,IsCAbsentDisLessThan,CAbsentDisLessThanMins,IsCHalfForLessD_P,CHalfForLessDMins_P,IsCAbsentDisLessThan_P,CAbsentDisLessThanMins_P,IsPrefixMarkWOAndHAbsent,IsSuffixMarkWOAndHAbsent,IsBothMarkWOAndHAbsent,IsMark,AbsentType,LateDay,IsMarkHalfDay_LateBy,MarkHalfDay_LateByMins,IsMarkHalfDay_EarlyGoing,MarkHalfDay_EarlyGoing,RecordStatus,ForSinglePunch,ConsiderWP_HPInOT) values('" + EscapeSqlValue(objHashtable["Category"].ToString()) + "','" + EscapeSqlValue(objHashtable["Category"].ToString()) + "','Total Duration - Shift Hours','10',False,'20',False,'10','20',False,False,'Saturday',False,'Sunday','1,2,3,4,5,',False,False,False,False,'0',False,'0',False,'0',False,'0',False,False,False,False,'Half Day','3',False,'0',False,'0','1','In punch + 1 mins',False)";

                    eTime_ExecuteNonQuery(AddCategoryDefault, "");
                    objLoggingManagement.InserLog(" imported Categories -" + objHashtable["Category"].ToString(), "0", "0");
                    lngCategoryId = Convert.ToInt16(eTime_ExecuteScalar(strcategory, ""));
                }
                objHashtable.Remove("Category");
                objHashtable.Add("CategoryId", lngCategoryId);




                // The location id is read before the blank check. An empty Location fails in
                // either mode, and an unknown one fails only in strict mode.
                string strLocation = "SELECT LocationId FROM Locations Where LocationCode='" + EscapeSqlValue(objHashtable["Location"].ToString()) + "'";
                int lngLocationId = eTime_ExecuteScalarInt(strLocation);
                if (string.IsNullOrWhiteSpace(objHashtable["Location"].ToString()))
                {
                    return  "Please enter location." ;

                }
                if (IsValidateEmpcodeByLocation && lngLocationId==0 )
                {
                    return "Location " + objHashtable["Location"].ToString() + " is not exists.";
                   
                }
                // AddLocationDesignation receives both texts. The location id is read again
                // afterwards, so the id written reflects the table after that call.
                AddLocationDesignation(objHashtable["Location"].ToString(), objHashtable["Designation"].ToString());
                strLocation = "SELECT LocationId FROM Locations Where LocationCode='" + EscapeSqlValue(objHashtable["Location"].ToString()) + "'";
                lngLocationId = eTime_ExecuteScalarInt(strLocation);

                string strDesignation = "SELECT DesignationId FROM Designations Where DesignationCode='" + EscapeSqlValue(objHashtable["Designation"].ToString()) + "'";
                int lngDesignationId = eTime_ExecuteScalarInt(strDesignation);
                // A blank designation is rejected in either mode.
                if (string.IsNullOrWhiteSpace(objHashtable["Designation"].ToString()))
                {
                    return "Please enter Designation.";

                }
                if (IsValidateEmpcodeByLocation && lngDesignationId == 0)
                {
                    return "designation "+ objHashtable["Designation"].ToString() + " is not exists.";

                }
                // AddLocationDesignation is called again with the same texts before the
                // designation id is re-read.
                AddLocationDesignation(objHashtable["Location"].ToString(), objHashtable["Designation"].ToString());
                strDesignation = "SELECT DesignationId FROM Designations Where DesignationCode='" + EscapeSqlValue(objHashtable["Designation"].ToString()) + "'";
                lngDesignationId = eTime_ExecuteScalarInt(strDesignation);

                // Grade has no blank check. Outside strict mode, a blank grade text is looked up
                // and can be inserted as a grade with empty name and code.
                string strGrade = "SELECT GradeId FROM Grade Where GradeCode='" + EscapeSqlValue(objHashtable["Grade"].ToString()) + "'";
                int lngGradeId = eTime_ExecuteScalarInt(strGrade);
                if (IsValidateEmpcodeByLocation &&lngGradeId==0)
                {
                    return "Grade "+ objHashtable["Grade"].ToString() + " is not exists.";

                }
                if (lngGradeId == 0)
                {
                    string sGrade = "INSERT INTO Grade( GradeName, GradeCode) VALUES ('" + EscapeSqlValue(objHashtable["Grade"].ToString()) + "','" + EscapeSqlValue(objHashtable["Grade"].ToString()) + "')";
                    eTime_ExecuteNonQuery(sGrade, "");
                    string GetGrade = "Select GradeId from Grade Where GradeCode='" + EscapeSqlValue(objHashtable["Grade"].ToString()) + "'";
                    lngGradeId = eTime_ExecuteScalarInt(GetGrade);
                }
                
                // Team uses the same find-or-create steps as grade, with the text as both TeamName
                // and TeamCode.
                string strTeam = "SELECT TeamId FROM Team Where TeamCode='" + EscapeSqlValue(objHashtable["Team"].ToString()) + "'";
                int lngTeamId = eTime_ExecuteScalarInt(strTeam);
                if (IsValidateEmpcodeByLocation &&lngTeamId==0)
                {
                    return "Team "+objHashtable["Team"].ToString() + " is not exists.";

                }
                if (lngTeamId == 0)
                {
                    string sTeam = "INSERT INTO Team( TeamName, TeamCode) VALUES ('" + EscapeSqlValue(objHashtable["Team"].ToString()) + "','" + EscapeSqlValue(objHashtable["Team"].ToString()) + "')";
                    eTime_ExecuteNonQuery(sTeam);
                    string GetTeamId = "Select TeamId from Team Where TeamCode='" + EscapeSqlValue(objHashtable["Team"].ToString()) + "'";
                    lngTeamId = eTime_ExecuteScalarInt(GetTeamId);
                }

                // The employment type is read from the "EmployementType" key and matched on
                // EMPLOYMENTTYPECode, with the same find-or-create steps.
                string strEmployementType = "SELECT EMPLOYMENTTYPEId FROM EMPLOYMENTTYPE Where EMPLOYMENTTYPECode='" + EscapeSqlValue(objHashtable["EmployementType"].ToString()) + "'";
                int lngEmploymentTypeId = eTime_ExecuteScalarInt(strEmployementType);
                if (IsValidateEmpcodeByLocation && lngEmploymentTypeId==0)
                {
                    return "EmployementType "+ objHashtable["EmployementType"].ToString() + " is not exists.";

                }
                if (lngEmploymentTypeId == 0)
                {
                    string sEmployementType = "INSERT INTO EMPLOYMENTTYPE( EMPLOYMENTTYPEName, EMPLOYMENTTYPECode) VALUES ('" + EscapeSqlValue(objHashtable["EmployementType"].ToString()) + "','" + EscapeSqlValue(objHashtable["EmployementType"].ToString()) + "')";
                    eTime_ExecuteNonQuery(sEmployementType, "");
                    string GetEmployementType = "Select EMPLOYMENTTYPEId from EMPLOYMENTTYPE Where EMPLOYMENTTYPECode='" + EscapeSqlValue(objHashtable["EmployementType"].ToString()) + "'";
                    lngEmploymentTypeId = eTime_ExecuteScalarInt(GetEmployementType);
                }
                if (objHashtable["EmployeeCodeInDevice"] != null)
                {
                    // Codes containing '/' or '\' are rejected. These checks run after the master
                    // lookups, so master rows created above remain even when the row is rejected
                    // here.
                    if (objHashtable["EmployeeCodeInDevice"].ToString().Contains("/") || objHashtable["EmployeeCodeInDevice"].ToString().Contains("\\"))
                    {
                        return "Please enter the valid EmployeeCodeInDevice. Special characters are not allowed.";
                    }
                }
                if (objHashtable["EmployeeCode"] != null)
                {
                    if (objHashtable["EmployeeCode"].ToString().Contains("/") || objHashtable["EmployeeCode"].ToString().Contains("\\"))
                    {
                        return "Please enter the valid EmployeeCode. Special characters are not allowed.";
                    }
                }
                // An existing employee is found by EmployeeCodeInDevice among RecordStatus=1 rows,
                // not by EmployeeCode. A matching device code therefore means an update, and no
                // match means a new employee.
                String strEmployee = "Select EmployeeId from Employees where EmployeeCodeInDevice='" + EscapeSqlValue(Convert.ToString(objHashtable["EmployeeCodeInDevice"])) + "' and RecordStatus=1";

                objEmployeeId = eTime_ExecuteScalar(strEmployee, "");
                if (objEmployeeId == null)
                {
                    objEmployeeId = 0;
                }
                string StrReportingManager = "";
                // The reporting manager list is kept aside and removed from the hashtable. It is
                // applied after the employee id is known.
                if (objHashtable["ReportingManagerList"] != null && objHashtable["ReportingManagerList"].ToString().Trim() != "")
                {
                    StrReportingManager = objHashtable["ReportingManagerList"].ToString();
                }
                if (objHashtable["ReportingManagerList"] != null)
                {
                    objHashtable.Remove("ReportingManagerList");
                }

              
                // An id of 0 means no active employee has this device code, so a new one is
                // created.
                if (Convert.ToInt32(objEmployeeId) == 0)
                {
                    //***************  Update License-Employee Count  **************//
                           if(IsMaxEmployeeCapacityExhausted())
                    {
                        // The capacity message reads its counts from the SystemUser stored in the
                        // web session. This branch therefore needs HttpContext.Current with that
                        // session entry.
                        SystemUser objSystemUser = System.Web.HttpContext.Current.Session["objSystemUser"] as SystemUser;
                        return ("Employee Count is more than defined Capacity. Defined Capacity  " 
                            + objSystemUser.MaxEmployeeCapacity + " and ActivEmployeecount " 
                            + objSystemUser.ActivEmployeecount + ". Please contact to sales@payroll-vendor.example");
                    }


                    // BreakStringIntoStringandNumber fills StringCode and NumericCode by reference
                    // from EmployeeCode. They start as empty and "0".
                    string StringCode = string.Empty;
                    string NumericCode = "0";
                    CommonFunction.BreakStringIntoStringandNumber(objHashtable["EmployeeCode"].ToString(), ref StringCode, ref NumericCode);
                    // The Location column receives the location id as text, not the location code.
                    string Location = "";
                    Location  = lngLocationId.ToString();
                    string insertEmployee = "";
                    

                    // Without a LoginPassword value the column is left out. Nominees, parent
                    // names, addresses, blood group and e-mail are blank, ShiftRotationMasterId
                    // and ReportTo are 0, IsRecieveNotification is -1, ShiftType is 'Single Shift
                    // in a Day' and RecordStatus is 1. DOB is formatted by SqlDateTime inside
                    // Access-style # delimiters.
                    if (objHashtable["LoginPassword"]==null)
                    {
                        insertEmployee  = "Insert into Employees(Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Grade,Nomenee1,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,ShiftType,RecordStatus,StringCode,NumericCode,UIDNo,PANNo,VoterIdNo,HolidayGroup,Location,ShiftGroupId,LastModifiedBy,LastUpdatedOn) Values('',"
                            + lngDepartmentId + "," + lngCompanyId + "," + lngCategoryId + ",'" + EscapeSqlValue(objHashtable["Status"].ToString()) + "','','" + EscapeSqlValue(objHashtable["DOC"].ToString()) + "','" + lngGradeId.ToString() + "','','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"].ToString()) + "','" + EscapeSqlValue(objHashtable["DOR"].ToString()) + "','" + EscapeSqlValue(objHashtable["DOJ"].ToString()) + "','" + EscapeSqlValue(objHashtable["Gender"].ToString()) + "','','','','" + EscapeSqlValue(objHashtable["EmployeeName"].ToString()) + "','','" + lngDesignationId.ToString() + "',#" + SqlDateTime(objHashtable["DOB"]) + "#,'" + lngTeamId.ToString() + "','" + EscapeSqlValue(objHashtable["EmployeeCode"].ToString()) + "','" + lngEmploymentTypeId.ToString() + "','',0,0,-1,'Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "','" + EscapeSqlValue(objHashtable["UIDNo"].ToString()) + "','" + EscapeSqlValue(objHashtable["PANNo"].ToString()) + "','" + EscapeSqlValue(objHashtable["VoterIdNo"].ToString()) + "'," + lngHolidayGroupId + ",'" + Location + "'," + lngShiftGroupId + ",'" + EscapeSqlValue(objHashtable["LastModifiedBy"].ToString()) + "','" + EscapeSqlValue(objHashtable["LastUpdatedOn"].ToString()) + "')";
                    }
                    else
                    {

                        // This is the same column list with LoginPassword first. The bare '' that
                        // follows the password is the Nomenee2 value.
                        insertEmployee = "Insert into Employees(LoginPassword,Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Grade,Nomenee1,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,ShiftType,RecordStatus,StringCode,NumericCode,UIDNo,PANNo,VoterIdNo,HolidayGroup,Location,ShiftGroupId,LastModifiedBy,LastUpdatedOn) Values('" + EscapeSqlValue(objHashtable["LoginPassword"].ToString()) + "','"
                            + "'," + lngDepartmentId + "," + lngCompanyId + "," + lngCategoryId + ",'" + EscapeSqlValue(objHashtable["Status"].ToString()) + "','','" + EscapeSqlValue(objHashtable["DOC"].ToString()) + "','" + lngGradeId.ToString() + "','','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"].ToString()) + "','" + EscapeSqlValue(objHashtable["DOR"].ToString()) + "','" + EscapeSqlValue(objHashtable["DOJ"].ToString()) + "','" + EscapeSqlValue(objHashtable["Gender"].ToString()) + "','','','','" + EscapeSqlValue(objHashtable["EmployeeName"].ToString()) + "','','" + lngDesignationId.ToString() + "',#" + SqlDateTime(objHashtable["DOB"]) + "#,'" + lngTeamId.ToString() + "','" + EscapeSqlValue(objHashtable["EmployeeCode"].ToString()) + "','" + lngEmploymentTypeId.ToString() + "','',0,0,-1,'Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "','" + EscapeSqlValue(objHashtable["UIDNo"].ToString()) + "','" + EscapeSqlValue(objHashtable["PANNo"].ToString()) + "','" + EscapeSqlValue(objHashtable["VoterIdNo"].ToString()) + "'," + lngHolidayGroupId + ",'" + Location + "'," + lngShiftGroupId + ",'" + EscapeSqlValue(objHashtable["LastModifiedBy"].ToString()) + "','" + EscapeSqlValue(objHashtable["LastUpdatedOn"].ToString()) + "')";

                    }
                    // DOJ and DOC are parsed with the current culture before the insert. An
                    // unparseable date throws here, before the Employees row is written, though
                    // master rows created above remain.
                    DateTime dtDOJ = Convert.ToDateTime(strDOJ);
                    DateTime dtDOC = Convert.ToDateTime(strDOC);
                    eTime_ExecuteNonQuery(insertEmployee, "");
                    objLoggingManagement.InserLog(" imported Employees -" + objHashtable["EmployeeName"].ToString(), "0", objHashtable["EmployeeCodeInDevice"].ToString());
                    // The new id is read back by EmployeeCode, device code and active status.
                    // Rows[0] relies on the insert having produced a matching row; an empty result
                    // throws.
                    strEmployee = "Select EmployeeId,Gender from Employees where EmployeeCode='" + EscapeSqlValue(Convert.ToString(objHashtable["EmployeeCode"])) + "' and EmployeeCodeInDevice='" + EscapeSqlValue(Convert.ToString(objHashtable["EmployeeCodeInDevice"])) + "' and RecordStatus=1";
                    DataTable rsEmployee = eTime_ReturnDataTable(strEmployee, "");
                    DataRow row = rsEmployee.Rows[0];
                    objEmployeeId = row["EmployeeId"];

                     // The first audit row always records status 'Working', DOR 3000-01-01 and DOB
                     // 1900-01-01 whatever was imported. LastUpdatedOn is the current time and
                     // EffectiveFrom is the joining date.
                     insertEmployee = "Insert into EmployeesAudit(EmployeeId,Nomenee2,DepartmentId,CompanyId,CategoryId,Status,MotherName,DOC,Nomenee1,Grade,EmployeeCodeInDevice,DOR,DOJ,Gender,ResidentialAddress,BloodGroup,FatherName,EmployeeName,Email,Designation,DOB,Team,EmployeeCode,EmployementType,PermanentAddress,ShiftRotationMasterId,ReportTo,IsRecieveNotification,ShiftType,RecordStatus,StringCode,NumericCode,LastUpdatedOn,EffectiveFrom) Values(" + row["EmployeeId"].ToString() + ",'',"
                           + lngDepartmentId + "," + lngCompanyId + "," + lngCategoryId + ",'Working','','" + EscapeSqlValue(strDOC) + "','','','" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"].ToString()) + "','3000-01-01','" + EscapeSqlValue(strDOJ) + "','" + EscapeSqlValue(objHashtable["Gender"].ToString()) + "','','','','" + EscapeSqlValue(objHashtable["EmployeeName"].ToString()) + "','','" + lngDesignationId.ToString() + "',#1900-01-01#,'','" + EscapeSqlValue(objHashtable["EmployeeCode"].ToString()) + "','" + lngEmploymentTypeId.ToString() + "','',0,0,-1,'Single Shift in a Day','1','" + EscapeSqlValue(StringCode) + "','" + EscapeSqlValue(NumericCode) + "',#" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "#,#" + SqlDateTime(strDOJ) + "#)";
                    eTime_ExecuteNonQuery(insertEmployee, "");
                    writlog("entrred 4");
                    // The device entry is added, then the leave summary is built from category,
                    // gender, DOJ and DOC with an open end date of 3000-01-01.
                    AddEmployeeInDevice(Convert.ToInt32(row["EmployeeId"]));
                    UpdateEmployeeLeaveSummary(lngCategoryId.ToString(), row["EmployeeId"].ToString(), row["Gender"].ToString(), "", dtDOJ, dtDOC, Convert.ToDateTime("3000-01-01"), "");
                    writlog("entrred 5");
                    rsEmployee.Dispose();


                }
                else
                {
                    // For an existing employee, attendance entries are refreshed here before the
                    // update and again at the end of the method.
                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                    objAttendanceLogDAL.UpdateAttendanceEntryForMasterChangesByEmployeeId(objEmployeeId.ToString());
                    if (objHashtable["HolidayGroupCode"] != null)
                    {
                        objHashtable.Remove("HolidayGroupCode");
                    }

                    // EmployeeId is dropped from the hashtable and FilterExpression is overwritten
                    // with the found id. The argument passed in is never read in either branch.
                    string updateEmployee = string.Empty;
                    objHashtable.Remove("EmployeeId");
                    FilterExpression = " EmployeeId=" + objEmployeeId;
                    // A blank LoginPassword is removed so it is not passed to
                    // generateUpdateCommand; a non-blank one stays and is passed on.
                    if (objHashtable["LoginPassword"] != null && string.IsNullOrWhiteSpace(objHashtable["LoginPassword"].ToString()))
                    {
                        objHashtable.Remove("LoginPassword");
                    }
                   
                    // The master texts are replaced with the ids resolved above, so the update
                    // stores ids just as the insert does.
                    objHashtable["Location"] = lngLocationId;
                    objHashtable["Grade"] = lngGradeId;
                    objHashtable["Team"] = lngTeamId;
                    objHashtable["Designation"] = lngDesignationId;
                    objHashtable["EmployementType"] = lngEmploymentTypeId;
                    string StringCode = string.Empty;
                    string NumericCode = "0";
                    CommonFunction.BreakStringIntoStringandNumber(objHashtable["EmployeeCode"].ToString(), ref StringCode, ref NumericCode);
                    // Add throws if the hashtable already holds StringCode or NumericCode.
                    objHashtable.Add("StringCode", StringCode);
                    objHashtable.Add("NumericCode", NumericCode);

                    AttMonthDAL objAttMonthDAL = new AttMonthDAL();

                    // A locked attendance period, judged from DOJ, DOR, id and status, stops the
                    // import before either table is updated. The refresh at the start of this
                    // branch has already run.
                    if (objAttMonthDAL.IsAttendanceLocked_ImportExcel(objHashtable["DOJ"].ToString(), objHashtable["DOR"].ToString(), objEmployeeId.ToString(), objHashtable["Status"].ToString()))
                    {
                        return "Attendance is Locked for Employee Code " + objHashtable["EmployeeCode"].ToString();
                    }
                    // The command is built before AddEmployeeInDevice runs and executed after it.
                    // The same hashtable and filter update both Employees and EmployeesAudit, so
                    // every remaining key must be a column in both tables.
                    updateEmployee = generateUpdateCommand("Employees", objHashtable, FilterExpression);
                    AddEmployeeInDevice(Convert.ToInt32(objEmployeeId));

                    eTime_ExecuteNonQuery(updateEmployee , "");
                    objLoggingManagement.InserLog(" imported Employees -" + objHashtable["EmployeeName"].ToString(), "0", objHashtable["EmployeeCodeInDevice"].ToString());
                    writlog("entrred 6");
                    updateEmployee = generateUpdateCommand("EmployeesAudit", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(updateEmployee , "");
                    // LastUpdatedOn is removed after both updates. The caller's hashtable is left
                    // changed in place throughout.
                    objHashtable.Remove("LastUpdatedOn");

                }
                //*********************Reporting Manager**************
                if (!string.IsNullOrWhiteSpace(StrReportingManager))
                {
                    // The list is split on ';'. For example, "M01;M02" gives two lookups, and each
                    // code that resolves to a non-blank id other than "0" is set as a Primary
                    // reporting manager; unknown codes and empty segments are skipped.
                    foreach (string strReportingManager1 in StrReportingManager.Split(';'))
                    {
                        string strReportingManager2 = GetEmployeeIdByEmployeeCode(strReportingManager1);
                        if (!string.IsNullOrWhiteSpace(strReportingManager2) && strReportingManager2 != "0")
                        {
                            UpdateEmployeeReportingManager(objEmployeeId.ToString(), strReportingManager2, true, "0", "Primary");
                        }
                    }
                }
                    //*************************** Update Employee Bio
                if (!string.IsNullOrWhiteSpace(strCardNumber) && strCardNumber != "0")
                {
                    // A blank card or "0" skips this step. Otherwise, if any EmployeesBio row has
                    // this device code, CardNumber is updated on every such row; if none does, a
                    // new row is inserted.
                    String StrsqlBio = "Select Count(*) from EmployeesBio where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"].ToString()) + "'";
                    Object objCountEmployeesBio = eTime_ExecuteScalar(StrsqlBio);
                    if (objCountEmployeesBio != null && Convert.ToInt16(objCountEmployeesBio) > 0)// If the record already exists update the record.
                    {
                        StrsqlBio = "Update EmployeesBio set CardNumber='" + EscapeSqlValue(strCardNumber) + "' where EmployeeCodeInDevice='" + EscapeSqlValue(objHashtable["EmployeeCodeInDevice"].ToString()) + "'";
                        eTime_ExecuteNonQuery(StrsqlBio,"");
                        objLoggingManagement.InserLog(" imported EmployeesBio for EmployeeCodeInDevice" + objHashtable["EmployeeCodeInDevice"].ToString() + " -CardNumber" + strCardNumber, "0", objHashtable["EmployeeCodeInDevice"].ToString());
                    }
                    else//If the record not exists insert a new record.
                    {

                        // The new bio row carries only the device code and card number; name, bio
                        // and password are blank and the other columns take the fixed literals
                        // shown.
                        StrsqlBio = "Insert into EmployeesBio(EmployeeCodeInDevice,EmployeeName,Privilege,BioVersion,BioId,Bio,BioPassword,CardNumber,DeviceId) values('" + EscapeSqlValue(Convert.ToString(objHashtable["EmployeeCodeInDevice"])) + "','','0','9','0','','','" + EscapeSqlValue(strCardNumber) + "','1')";
                        eTime_ExecuteNonQuery(StrsqlBio);
                        objLoggingManagement.InserLog(" imported EmployeesBio for EmployeeCodeInDevice" + objHashtable["EmployeeCodeInDevice"].ToString() + " -CardNumber" + strCardNumber, "0", objHashtable["EmployeeCodeInDevice"].ToString());
                    }
                    writlog("entrred 7");

                }
                //*******************update Employee Schedule ********************
                if (objEmployeeId.ToString() != "0")
                {

                    // By this point the new-employee branch has set the id from the inserted row,
                    // so this refresh runs for every employee that gets here; for an update it is
                    // the second call.
                    AttendanceLogDAL objAttendanceLogDAL = new AttendanceLogDAL();
                    objAttendanceLogDAL.UpdateAttendanceEntryForMasterChangesByEmployeeId(objEmployeeId.ToString());

                }
            }

            // An empty string means success. It is also returned when EmployeeCode was blank and
            // nothing was imported.
            return "";
        }
        #endregion


        #endregion



    }
}

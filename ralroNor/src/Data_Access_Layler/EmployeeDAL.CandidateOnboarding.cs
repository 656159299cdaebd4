using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Candidate onboarding portal (Onboarding_Candidate and its proll_Candidate* records, the
    /// welcome profile) and the onboarding checklists of employees.
    /// </summary>
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        #region Candidate portal

        /// <summary>
        /// Signs a candidate in, either with the token of the link HR sent (TokenID) or with user
        /// name (or e-mail) and password; the password is kept encrypted as the employees' are.
        /// Null when nothing matches or the candidate's access has expired (ExpiryDate).
        /// </summary>
        public Candidate CandidateLogin(string UserName, string Password, string TokenID)
        {
            DataTable dt;
            DateTime dtToday = DateTime.Now.Date;
            if (!string.IsNullOrWhiteSpace(TokenID))
            {
                dt = eTime_ReturnDataTableWithParameters("SELECT * FROM Onboarding_Candidate WHERE TokenID=@p0 AND (ExpiryDate IS NULL OR ExpiryDate>=@p1)", "", TokenID.Trim(), dtToday);
            }
            else if (!string.IsNullOrWhiteSpace(UserName) && !string.IsNullOrWhiteSpace(Password))
            {
                dt = eTime_ReturnDataTableWithParameters("SELECT * FROM Onboarding_Candidate WHERE (UserName=@p0 OR EmailID=@p1) AND Password=@p2 AND (ExpiryDate IS NULL OR ExpiryDate>=@p3)", "",
                    UserName.Trim(), UserName.Trim(), CommonFunction.Encrypt(Password), dtToday);
            }
            else
            {
                return null;
            }
            List<Candidate> lstCandidate = CommonFunction.ConvertDataTable<Candidate>(dt);
            dt.Dispose();
            return lstCandidate.Count > 0 ? lstCandidate[0] : null;
        }

        /// <summary>
        /// The candidate (an empty one when the id is unknown).
        /// </summary>
        public Candidate GetCandidate(int CandidateId)
        {
            return GetProfileRow<Candidate>("Onboarding_Candidate", "CandidateId", CandidateId);
        }

        /// <summary>
        /// The candidate's address (an empty one when none is recorded).
        /// </summary>
        public CandidateAddress GetCandidateAddress(int CandidateId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT TOP 1 * FROM proll_CandidateAddress WHERE CandidateId=@p0 ORDER BY CandidateAddressId DESC", "", CandidateId);
            List<CandidateAddress> lst = CommonFunction.ConvertDataTable<CandidateAddress>(dt);
            return lst.Count > 0 ? lst[0] : new CandidateAddress { CandidateId = CandidateId };
        }

        /// <summary>
        /// The position offered to the candidate, with the names of company, department,
        /// designation, location and category.
        /// </summary>
        public CandidateProfessional GetCandidateProfessional(int CandidateId)
        {
            string strSQL = "SELECT Onboarding_Candidate.CandidateId, Onboarding_Candidate.CompanyId, Companies.CompanySName, Onboarding_Candidate.DepartmentId, Departments.DepartmentSName, " +
                            "Onboarding_Candidate.DesignationId, Designations.DesignationsName, Onboarding_Candidate.LocationId, Locations.LocationName, Onboarding_Candidate.CategoryId, Categories.CategorySName, Onboarding_Candidate.DOJ " +
                            "FROM Onboarding_Candidate LEFT JOIN Companies ON Onboarding_Candidate.CompanyId = Companies.CompanyId " +
                            "LEFT JOIN Departments ON Onboarding_Candidate.DepartmentId = Departments.DepartmentId " +
                            "LEFT JOIN Designations ON Onboarding_Candidate.DesignationId = Designations.DesignationId " +
                            "LEFT JOIN Locations ON Onboarding_Candidate.LocationId = Locations.LocationId " +
                            "LEFT JOIN Categories ON Onboarding_Candidate.CategoryId = Categories.CategoryId " +
                            "WHERE Onboarding_Candidate.CandidateId=@p0";
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "", CandidateId);
            List<CandidateProfessional> lst = CommonFunction.ConvertDataTable<CandidateProfessional>(dt);
            return lst.Count > 0 ? lst[0] : new CandidateProfessional { CandidateId = CandidateId };
        }

        /// <summary>
        /// The documents given to the candidate to read and accept, with the accepted copies the
        /// candidate uploaded.
        /// </summary>
        public List<CandidateDocumentToAccept> GetCDocumentUpload(int CandidateId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT * FROM proll_CandidateDocumentToAccept WHERE CandidateId=@p0 ORDER BY CandidateDocumentToAcceptId", "", CandidateId);
            return CommonFunction.ConvertDataTable<CandidateDocumentToAccept>(dt);
        }

        /// <summary>
        /// The candidate's bank account (an empty one when none is recorded).
        /// </summary>
        public CandidateBanking Get_CandidatebankingDetails(int CandidateId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT TOP 1 * FROM proll_CandidateBanking WHERE CandidateId=@p0 ORDER BY CandidateBankingId DESC", "", CandidateId);
            List<CandidateBanking> lst = CommonFunction.ConvertDataTable<CandidateBanking>(dt);
            return lst.Count > 0 ? lst[0] : new CandidateBanking { CandidateId = CandidateId };
        }

        /// <summary>
        /// The working employees of the team the candidate will join (Employees.Team), with
        /// designation and department, for the "your team" part of the onboarding page.
        /// </summary>
        public DataTable GetCandidateTeams(int TeamId)
        {
            string strSQL = "SELECT Employees.EmployeeId, Employees.EmployeeCode, Employees.EmployeeName, Employees.Gender, Employees.Email, Designations.DesignationsName, Departments.DepartmentSName " +
                            "FROM Employees LEFT JOIN Designations ON Employees.Designation = Designations.DesignationId " +
                            "LEFT JOIN Departments ON Employees.DepartmentId = Departments.DepartmentId " +
                            "WHERE Employees.Team=@p0 AND Employees.RecordStatus=1 AND Employees.Status='Working' ORDER BY Employees.EmployeeName";
            return eTime_ReturnDataTableWithParameters(strSQL, "", TeamId);
        }

        /// <summary>
        /// The qualifications the candidate entered.
        /// </summary>
        public List<CandidateEducation> GetCandidateEducation(int CandidateId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT * FROM proll_CandidateEducation WHERE CandidateId=@p0 ORDER BY CandidateEducationId", "", CandidateId);
            return CommonFunction.ConvertDataTable<CandidateEducation>(dt);
        }

        /// <summary>
        /// One qualification (an empty one for 0 or an unknown id, i.e. a new entry).
        /// </summary>
        public CandidateEducation GetCandidateEducationDetails(int CandidateEducationId)
        {
            return GetProfileRow<CandidateEducation>("proll_CandidateEducation", "CandidateEducationId", CandidateEducationId);
        }

        public void Addproll_CandidateEducation(CandidateEducation objCandidateEducation)
        {
            eTime_InsertWithParameters("proll_CandidateEducation", CandidateEducationColumns(objCandidateEducation));
        }

        public void Updateproll_CandidateEducation(CandidateEducation objCandidateEducation)
        {
            eTime_UpdateWithParameters("proll_CandidateEducation", CandidateEducationColumns(objCandidateEducation), "CandidateEducationId", objCandidateEducation.CandidateEducationId);
        }

        static Hashtable CandidateEducationColumns(CandidateEducation objCandidateEducation)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable["CandidateId"] = objCandidateEducation.CandidateId;
            objHashtable["Qualification"] = objCandidateEducation.Qualification ?? "";
            objHashtable["Specialization"] = objCandidateEducation.Specialization ?? "";
            objHashtable["Institute"] = objCandidateEducation.Institute ?? "";
            objHashtable["University"] = objCandidateEducation.University ?? "";
            objHashtable["YearOfPassing"] = objCandidateEducation.YearOfPassing;
            objHashtable["Percentage"] = objCandidateEducation.Percentage;
            // An edit without a new attachment keeps the file already stored.
            objHashtable["UploadFileName1"] = string.IsNullOrWhiteSpace(objCandidateEducation.UploadFileName1) ? null : objCandidateEducation.UploadFileName1;
            return objHashtable;
        }

        /// <summary>
        /// The earlier employments the candidate entered.
        /// </summary>
        public List<CandidateExperience> GetCandidateExperience(int CandidateId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT * FROM proll_CandidateExperience WHERE CandidateId=@p0 ORDER BY FromDate", "", CandidateId);
            return CommonFunction.ConvertDataTable<CandidateExperience>(dt);
        }

        /// <summary>
        /// One earlier employment (an empty one for 0 or an unknown id, i.e. a new entry).
        /// </summary>
        public CandidateExperience GetCandidateExperienceDetails(int CandidateExperienceId)
        {
            return GetProfileRow<CandidateExperience>("proll_CandidateExperience", "CandidateExperienceId", CandidateExperienceId);
        }

        public void Addproll_CandidateExperience(CandidateExperience objCandidateExperience)
        {
            eTime_InsertWithParameters("proll_CandidateExperience", CandidateExperienceColumns(objCandidateExperience));
        }

        public void Updateproll_CandidateExperience(CandidateExperience objCandidateExperience)
        {
            eTime_UpdateWithParameters("proll_CandidateExperience", CandidateExperienceColumns(objCandidateExperience), "CandidateExperienceId", objCandidateExperience.CandidateExperienceId);
        }

        static Hashtable CandidateExperienceColumns(CandidateExperience objCandidateExperience)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable["CandidateId"] = objCandidateExperience.CandidateId;
            objHashtable["CompanyName"] = objCandidateExperience.CompanyName ?? "";
            objHashtable["Designation"] = objCandidateExperience.Designation ?? "";
            // A date left empty on the form stays empty in the table.
            objHashtable["FromDate"] = objCandidateExperience.FromDate == DateTime.MinValue ? (object)null : objCandidateExperience.FromDate;
            objHashtable["ToDate"] = objCandidateExperience.ToDate == DateTime.MinValue ? (object)null : objCandidateExperience.ToDate;
            objHashtable["LastCTC"] = objCandidateExperience.LastCTC;
            objHashtable["ReasonForLeaving"] = objCandidateExperience.ReasonForLeaving ?? "";
            objHashtable["UploadFileName1"] = string.IsNullOrWhiteSpace(objCandidateExperience.UploadFileName1) ? null : objCandidateExperience.UploadFileName1;
            return objHashtable;
        }

        /// <summary>
        /// Records a document the candidate uploaded as accepted.
        /// </summary>
        public void Addproll_CandidateDocumentToAccept(CandidateDocumentToAccept objCandidateDocumentToAccept)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable["CandidateId"] = objCandidateDocumentToAccept.CandidateId;
            objHashtable["DocumentName"] = objCandidateDocumentToAccept.DocumentName;
            objHashtable["UploadFileName"] = objCandidateDocumentToAccept.UploadFileName;
            objHashtable["UploadFileName1"] = objCandidateDocumentToAccept.UploadFileName1;
            objHashtable["UploadedOn"] = DateTime.Now;
            eTime_InsertWithParameters("proll_CandidateDocumentToAccept", objHashtable);
        }

        /// <summary>
        /// Puts the candidate's accepted copy on a document given to the candidate.
        /// </summary>
        public void Updateproll_CandidateDocumentToAccept(CandidateDocumentToAccept objCandidateDocumentToAccept)
        {
            eTime_ExecuteNonQueryWithParameters("UPDATE proll_CandidateDocumentToAccept SET UploadFileName1=@p0, UploadedOn=@p1 WHERE CandidateDocumentToAcceptId=@p2 AND CandidateId=@p3", "",
                objCandidateDocumentToAccept.UploadFileName1 ?? "", DateTime.Now, objCandidateDocumentToAccept.CandidateDocumentToAcceptId, objCandidateDocumentToAccept.CandidateId);
        }

        /// <summary>
        /// Marks one onboarding section of the candidate as done: FlagName is the flag column of
        /// Onboarding_Candidate (e.g. IsCandidateEducationCompleted). Only a column the table has
        /// is accepted, since a column name cannot go as a parameter.
        /// </summary>
        public void UpdateCandidateClassifiedFlag(string FlagName, int CandidateId)
        {
            DataTable dtColumns = eTime_ReturnDataTableWithParameters("SELECT TOP 1 * FROM Onboarding_Candidate WHERE 1=0", "");
            if (string.IsNullOrWhiteSpace(FlagName) || !dtColumns.Columns.Contains(FlagName))
            {
                throw new ArgumentException("Unknown candidate flag: " + FlagName);
            }
            string strColumn = dtColumns.Columns[FlagName].ColumnName;
            eTime_ExecuteNonQueryWithParameters("UPDATE Onboarding_Candidate SET " + strColumn + "=1 WHERE CandidateId=@p0", "", CandidateId);
        }

        /// <summary>
        /// The welcome profile (company name, description, video link, logo) shown on the
        /// candidate's home page: the latest one recorded, an empty one when there is none.
        /// </summary>
        public WelcomeProfile Onboarding_WelcomeProfile()
        {
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT TOP 1 * FROM Onboarding_WelcomeProfile ORDER BY WelcomeProfileId DESC", "");
            List<WelcomeProfile> lst = CommonFunction.ConvertDataTable<WelcomeProfile>(dt);
            return lst.Count > 0 ? lst[0] : new WelcomeProfile();
        }

        /// <summary>
        /// One document upload of a candidate (an empty one for 0 or an unknown id).
        /// </summary>
        public CandidateUploadDocument Get_CandidateUploadDocumentDetails(int CandidateUploadDocumentId)
        {
            return GetProfileRow<CandidateUploadDocument>("CandidateUploadDocument", "CandidateUploadDocumentId", CandidateUploadDocumentId);
        }

        public void Add_CandidateUploadDocument(CandidateUploadDocument objCandidateUploadDocument)
        {
            eTime_ExecuteNonQueryWithParameters("INSERT INTO CandidateUploadDocument(CandidateId, UploadDocumentId, UploadDocumentFile) VALUES(@p0, @p1, @p2)", "",
                objCandidateUploadDocument.CandidateId, objCandidateUploadDocument.UploadDocumentId, objCandidateUploadDocument.UploadDocumentFile ?? "");
        }

        public void Update_CandidateUploadDocument(CandidateUploadDocument objCandidateUploadDocument)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable["UploadDocumentId"] = objCandidateUploadDocument.UploadDocumentId;
            objHashtable["UploadDocumentFile"] = string.IsNullOrWhiteSpace(objCandidateUploadDocument.UploadDocumentFile) ? null : objCandidateUploadDocument.UploadDocumentFile;
            eTime_UpdateWithParameters("CandidateUploadDocument", objHashtable, "CandidateUploadDocumentId", objCandidateUploadDocument.CandidateUploadDocumentId);
        }

        #endregion

        #region Onboarding checklists

        /// <summary>
        /// The onboarding checklists that apply to the employee (company and category 0 = all),
        /// with the number of activities and how many of them the employee has completed.
        /// </summary>
        public DataTable GetListEmployeeCheckListActivity(ESSEmployee objESSEmployee)
        {
            string strSQL = "SELECT Onboarding_CheckList.CheckListId, Onboarding_CheckList.CheckListName, Onboarding_CheckList.Description, " +
                            "(SELECT COUNT(*) FROM Onboarding_CheckListActivity WHERE Onboarding_CheckListActivity.CheckListId = Onboarding_CheckList.CheckListId) AS TotalActivities, " +
                            "(SELECT COUNT(*) FROM Onboarding_EmployeeCheckListActivity INNER JOIN Onboarding_CheckListActivity ON Onboarding_EmployeeCheckListActivity.CheckListActivityId = Onboarding_CheckListActivity.CheckListActivityId " +
                            "WHERE Onboarding_CheckListActivity.CheckListId = Onboarding_CheckList.CheckListId AND Onboarding_EmployeeCheckListActivity.EmployeeId=@p0 AND Onboarding_EmployeeCheckListActivity.IsCompleted=1) AS CompletedActivities " +
                            "FROM Onboarding_CheckList " +
                            "WHERE (Onboarding_CheckList.CompanyId IS NULL OR Onboarding_CheckList.CompanyId=0 OR Onboarding_CheckList.CompanyId=@p1) " +
                            "AND (Onboarding_CheckList.CategoryId IS NULL OR Onboarding_CheckList.CategoryId=0 OR Onboarding_CheckList.CategoryId=@p2) " +
                            "ORDER BY Onboarding_CheckList.CheckListName";
            return eTime_ReturnDataTableWithParameters(strSQL, "", objESSEmployee.EmployeeId, objESSEmployee.CompanyId, objESSEmployee.CategoryId);
        }

        /// <summary>
        /// The activities of a checklist in their order, each with what the employee recorded.
        /// </summary>
        public List<Onboarding_CheckListActivity> GetListCheckListActivity(int CheckListId, int EmployeeId)
        {
            string strSQL = "SELECT Onboarding_CheckListActivity.CheckListActivityId, Onboarding_CheckListActivity.CheckListId, Onboarding_CheckList.CheckListName, Onboarding_CheckListActivity.ActivityName, " +
                            "Onboarding_CheckListActivity.Description, Onboarding_CheckListActivity.IsAttachmentRequired, Onboarding_CheckListActivity.SequenceNo, " +
                            "Onboarding_EmployeeCheckListActivity.EmployeeCheckListActivityId, Onboarding_EmployeeCheckListActivity.EmployeeId, Onboarding_EmployeeCheckListActivity.IsCompleted, " +
                            "Onboarding_EmployeeCheckListActivity.Remarks, Onboarding_EmployeeCheckListActivity.UploadFileName, Onboarding_EmployeeCheckListActivity.CompletedOn " +
                            "FROM Onboarding_CheckListActivity INNER JOIN Onboarding_CheckList ON Onboarding_CheckListActivity.CheckListId = Onboarding_CheckList.CheckListId " +
                            "LEFT JOIN Onboarding_EmployeeCheckListActivity ON Onboarding_EmployeeCheckListActivity.CheckListActivityId = Onboarding_CheckListActivity.CheckListActivityId AND Onboarding_EmployeeCheckListActivity.EmployeeId=@p0 " +
                            "WHERE Onboarding_CheckListActivity.CheckListId=@p1 ORDER BY Onboarding_CheckListActivity.SequenceNo, Onboarding_CheckListActivity.CheckListActivityId";
            DataTable dt = eTime_ReturnDataTableWithParameters(strSQL, "", EmployeeId, CheckListId);
            List<Onboarding_CheckListActivity> lst = CommonFunction.ConvertDataTable<Onboarding_CheckListActivity>(dt);
            foreach (Onboarding_CheckListActivity objActivity in lst)
            {
                objActivity.EmployeeId = EmployeeId;
            }
            return lst;
        }

        public void Add_Onboarding_EmployeeCheckListActivity(Onboarding_EmployeeCheckListActivity objActivity)
        {
            if (objActivity.CheckListId == 0)
            {
                objActivity.CheckListId = eTime_ExecuteScalarIntWithParameters("SELECT CheckListId FROM Onboarding_CheckListActivity WHERE CheckListActivityId=@p0", "", objActivity.CheckListActivityId);
            }
            Hashtable objHashtable = EmployeeCheckListActivityColumns(objActivity);
            objHashtable["EmployeeId"] = objActivity.EmployeeId;
            objHashtable["CheckListId"] = objActivity.CheckListId;
            objHashtable["CheckListActivityId"] = objActivity.CheckListActivityId;
            eTime_InsertWithParameters("Onboarding_EmployeeCheckListActivity", objHashtable);
        }

        public void Update_Onboarding_EmployeeCheckListActivity(Onboarding_EmployeeCheckListActivity objActivity)
        {
            eTime_UpdateWithParameters("Onboarding_EmployeeCheckListActivity", EmployeeCheckListActivityColumns(objActivity), "EmployeeCheckListActivityId", objActivity.EmployeeCheckListActivityId);
        }

        static Hashtable EmployeeCheckListActivityColumns(Onboarding_EmployeeCheckListActivity objActivity)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable["IsCompleted"] = objActivity.IsCompleted;
            objHashtable["Remarks"] = objActivity.Remarks ?? "";
            // No new attachment on an edit keeps the one already stored.
            objHashtable["UploadFileName"] = string.IsNullOrWhiteSpace(objActivity.UploadFileName) ? null : objActivity.UploadFileName;
            objHashtable["CompletedOn"] = objActivity.IsCompleted ? (object)DateTime.Now : null;
            return objHashtable;
        }

        #endregion
    }
}

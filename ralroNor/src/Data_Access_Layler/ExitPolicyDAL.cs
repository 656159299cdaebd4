/*
 * Manages exit policies, the exit questions attached to each policy, and the master list of exit
 * questions, using DatabaseGlobal query helpers. A policy save rejects a name already used by
 * another policy, then inserts or updates depending on whether ExitPolicyId is positive. Question
 * links live in ExitPolicyExitQuestion, split into employee questions (IsQuestionForManager=0) and
 * manager questions (=1). GetExitPolicyDetails reads them back as two lists of question ids, and
 * AddExitQuestion replaces one of those sets. Policy saves and deletes, and question deletes, are
 * logged through a LoggingDAL created per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using eTimeMate;



namespace ralroNor.Data_Access_Layler
{
    public class ExitPolicyDAL : DatabaseGlobal
    {
        /// <summary>
        /// There is no blank-name check here, only the uniqueness check. The ExitPolicyName and
        /// ExitPolicyId keys must be present, or ToString throws NullReferenceException.
        /// </summary>
        public string AddorEditExitPolicy(Hashtable objHashtable, string FilterExpression)
        {
            LoggingDAL objLoggingDal = new LoggingDAL();
            // The name is trimmed and quote-doubled before comparison. The ExitPolicyId<> clause
            // excludes the policy being edited, so renaming policy 4 to its own current name
            // passes.
            string strSQL = "Select count(*) from ExitPolicy where ExitPolicyName='" + objHashtable["ExitPolicyName"].ToString().Trim().Replace("'", "''") + "' and ExitPolicyId<>" + Convert.ToInt32(objHashtable["ExitPolicyId"]);

            if (eTime_ExecuteScalarInt(strSQL, "") > 0)
            {
                return "ExitPolicy already exists.";
                
            }
         
            if (Convert.ToInt32(objHashtable["ExitPolicyId"]) > 0)
            {
                // The id is removed only after the duplicate query has used it. The update then
                // relies on FilterExpression to select the row.
                objHashtable.Remove("ExitPolicyId");
                strSQL = generateUpdateCommand("ExitPolicy", objHashtable, FilterExpression);
                eTime_ExecuteNonQuery(strSQL, "");
                objLoggingDal.InserLog(" ExitPolicy  updated  - " + objHashtable["ExitPolicyName"].ToString().Trim(), "0", "0");
                return "ExitPolicy Saved Successfully.";
                          }
                  else
            {
                    objHashtable.Remove("ExitPolicyId");
                   strSQL = generateInsertCommand("ExitPolicy", objHashtable);
                eTime_ExecuteNonQuery(strSQL, "");
                objLoggingDal.InserLog(" ExitPolicy  Added  - " + objHashtable["ExitPolicyName"].ToString().Trim(), "0", "0");
                return "ExitPolicy Saved Successfully.";
                }
                
          }
          /// <summary>
          /// Exact match on the name after doubling single quotes, with a null name treated as "".
          /// </summary>
          public int  GetExitPolicyIdByName(string ExitPolicyName)
          {
              string strSQL = "Select ExitPolicyId from ExitPolicy Where ExitPolicyName='" + (ExitPolicyName ?? "").Replace("'", "''") + "'";
              return eTime_ExecuteScalarInt(strSQL, "");
          }
          /// <summary>
          /// Returns a refusal message while any employee with RecordStatus=1 references the
          /// policy. Otherwise it deletes the policy row and logs its id.
          /// </summary>
          public string DeleteExitPolicy(int ExitPolicyId)
          {
              LoggingDAL objLoggingDal = new LoggingDAL();

              string strSQL = "Select Count(*) from Employees Where ExitPolicyId=" + ExitPolicyId + " and RecordStatus=1";
              if (eTime_ExecuteScalarInt(strSQL, "") > 0)
              {
                  return "ExitPolicy Cannot be deleted, Since it has been assigned to Employees";
              }
            
               strSQL = "Delete from ExitPolicy Where ExitPolicyId=" + ExitPolicyId;
               eTime_ExecuteNonQuery(strSQL, "");
               objLoggingDal.InserLog(" ExitPolicy  Deleted  - " + ExitPolicyId, "0", "0");
                return "ExitPolicy Deleted Successfully.";
            }
        /// <summary>
        /// Both question lists are created before any query, so they are non-null even when the
        /// policy row does not exist. The question queries run either way.
        /// </summary>
        public ClassObj.ExitPolicy GetExitPolicyDetails(int ExitPolicyId)
        {
            ClassObj.ExitPolicy objExitPolicy = new ClassObj.ExitPolicy();
            objExitPolicy.ExitQuestionList = new List<string>();
            objExitPolicy.ExitQuestionList_Manager = new List<string>();
            string strSQL = "select * from ExitPolicy where ExitPolicyId=" + ExitPolicyId;
            var dt = eTime_ReturnDataTable(strSQL, "");
            if (dt.Rows.Count > 0)
            {
                objExitPolicy.ExitPolicyId = Convert.ToInt32(dt.Rows[0]["ExitPolicyId"]);
                // These integer columns are converted without a DBNull check, so a NULL value
                // makes Convert.ToInt32 throw InvalidCastException.
                objExitPolicy.NoticePeriodDays = Convert.ToInt32(dt.Rows[0]["NoticePeriodDays"]);
                objExitPolicy.IsEmployeeInitiateResignation = Convert.ToInt32(dt.Rows[0]["IsEmployeeInitiateResignation"]);
                objExitPolicy.IsManagerInitiateResignation = Convert.ToInt32(dt.Rows[0]["IsManagerInitiateResignation"]);
                objExitPolicy.IsEmpRequestChangeNoticeDays = Convert.ToInt32(dt.Rows[0]["IsEmpRequestChangeNoticeDays"]);
                objExitPolicy.IsManagerRequestChangeNoticeDays = Convert.ToInt32(dt.Rows[0]["IsManagerRequestChangeNoticeDays"]);
                objExitPolicy.IsHRManagerApprovalRequired = Convert.ToInt32(dt.Rows[0]["IsHRManagerApprovalRequired"]);
                objExitPolicy.IsFinanceManagerApprovalRequired = Convert.ToInt32(dt.Rows[0]["IsFinanceManagerApprovalRequired"]);
                objExitPolicy.IsOperationManagerApprovalRequired = Convert.ToInt32(dt.Rows[0]["IsOperationManagerApprovalRequired"]);
                objExitPolicy.ExitPolicyName = Convert.ToString(dt.Rows[0]["ExitPolicyName"]);
            }

            // Rows with IsQuestionForManager NULL match neither this query nor the next one.
            // AddExitQuestion converts such rows to 0 before it changes any links.
            strSQL = "select ExitQuestionId from ExitPolicyExitQuestion where ExitPolicyId=" + ExitPolicyId + " and IsQuestionForManager=0";
            var dt1 = eTime_ReturnDataTable(strSQL, "");
            foreach (DataRow dr1 in dt1.Rows)
            {
                objExitPolicy.ExitQuestionList.Add(dr1["ExitQuestionId"].ToString());
            }


            strSQL = "select ExitQuestionId from ExitPolicyExitQuestion where ExitPolicyId=" + ExitPolicyId + " and IsQuestionForManager=1";
            var dt2 = eTime_ReturnDataTable(strSQL, "");
            foreach (DataRow dr1 in dt2.Rows)
            {
                objExitPolicy.ExitQuestionList_Manager.Add(dr1["ExitQuestionId"].ToString());
            }
            dt.Dispose();
            dt1.Dispose();
            dt2.Dispose();
            return objExitPolicy;
        }

        /// <summary>
        /// Replaces the whole set of question links for one policy and one audience. It deletes the
        /// current links, then inserts one row per id in the list order, duplicates included. An
        /// empty list leaves the set empty.
        /// </summary>
        public void AddExitQuestion(List<string> objExitQuestionList, int ExitPolicyId, int IsQuestionForManager)
        {
            // Applies to every policy, not only ExitPolicyId, so that legacy NULL rows count as
            // employee questions before the delete below.
            string strSQL = "Update ExitPolicyExitQuestion set IsQuestionForManager=0 where IsQuestionForManager is null";
            eTime_ExecuteNonQuery(strSQL, "");

            strSQL = "Delete from ExitPolicyExitQuestion where ExitPolicyId=" + ExitPolicyId + " and IsQuestionForManager=" + IsQuestionForManager;
            eTime_ExecuteNonQuery(strSQL, "");
            foreach(string objExitQuestionId in objExitQuestionList)
            {
               // A non-numeric id throws FormatException after the delete and any earlier inserts
               // have already run.
               strSQL = "insert into ExitPolicyExitQuestion(ExitPolicyId,ExitQuestionId,IsQuestionForManager) values(" + ExitPolicyId + "," + Convert.ToInt32(objExitQuestionId) + "," + IsQuestionForManager + ")";
                eTime_ExecuteNonQuery(strSQL, "");
            }
        }
        /// <summary>
        /// Deletes the question row without checking ExitPolicyExitQuestion for policies that still
        /// link to it.
        /// </summary>
        public string DeleteExitQuestion(int ExitQuestionId)
        {
            string strSQL = "Delete from ExitQuestion Where ExitQuestionId=" + ExitQuestionId;
            eTime_ExecuteNonQuery(strSQL, "");
            LoggingDAL objLoggingDal = new LoggingDAL();
            objLoggingDal.InserLog(" ExitQuestion  Deleted  - " + ExitQuestionId, "0", "0");
            return "ExitPolicy Deleted Successfully.";
        }
        /// <summary>
        /// A NULL DisplayOrderId becomes 0. When no row matches, the newly constructed object is
        /// returned with nothing copied from the table.
        /// </summary>
        public ClassObj.ExitQuestionMaster GetExitQuestionDetails(int ExitQuestionId)
        {
            ClassObj.ExitQuestionMaster objExitQuestion = new ClassObj.ExitQuestionMaster();

            string strSQL = "select * from ExitQuestion where ExitQuestionId=" + ExitQuestionId;
            var dt = eTime_ReturnDataTable(strSQL, "");

            if (dt.Rows.Count > 0)
            {
                objExitQuestion.ExitQuestionId = Convert.ToInt32(dt.Rows[0]["ExitQuestionId"]);
                objExitQuestion.ExitQuestion = Convert.ToString(dt.Rows[0]["ExitQuestion"]);
                objExitQuestion.IsActive = Convert.ToInt16(dt.Rows[0]["IsActive"]);
                objExitQuestion.DisplayOrderId = dt.Rows[0]["DisplayOrderId"] !=DBNull.Value?Convert.ToInt16(dt.Rows[0]["DisplayOrderId"]):0;
            }

                dt.Dispose();

            return objExitQuestion;
        }

        /// <summary>
        /// A null question text is stored as '' and single quotes are doubled. IsActive and
        /// DisplayOrderId are written as numeric literals.
        /// </summary>
        public void AddExitQuestionMaster(ClassObj.ExitQuestionMaster objExitQuestion)
        {
            string strSQL = "insert into ExitQuestion(ExitQuestion,IsActive,DisplayOrderId) values('" + (objExitQuestion.ExitQuestion ?? "").Replace("'", "''") + "'," + objExitQuestion.IsActive + "," + objExitQuestion.DisplayOrderId + ")";
            eTime_ExecuteNonQuery(strSQL, "");
        }
        /// <summary>
        /// Overwrites all three editable columns of the row identified by ExitQuestionId, using the
        /// same quoting rules as the insert.
        /// </summary>
        public void UpdateExitQuestionMaster(ClassObj.ExitQuestionMaster objExitQuestion)
        {
            string strSQL = "Update ExitQuestion set ExitQuestion='" + (objExitQuestion.ExitQuestion ?? "").Replace("'", "''") + "',IsActive=" + objExitQuestion.IsActive + ",DisplayOrderId="+objExitQuestion.DisplayOrderId+" where ExitQuestionId=" + objExitQuestion.ExitQuestionId;
            eTime_ExecuteNonQuery(strSQL, "");
        }
    }
}

/*
 * Maintains grade records in the Grade table through DatabaseGlobal helpers: list all grades,
 * validate and save, delete when unused, and convert between id and code. Saves take a Hashtable
 * keyed by column name, where a positive GradeId means update and anything else means insert. The
 * id key is removed after validation because the duplicate-code check depends on it. Saves and
 * deletes log through one LoggingDAL per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;
using eTimeMate;


namespace ralroNor.Data_Access_Layler
{
    public class GradeDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// Returns every Grade row in a new DataTable.
        /// </summary>
        public DataTable GetGrade()
        {
            DataTable dtGrade = new DataTable();
            string strSQL = "SELECT * from Grade";
            eTime_FillDataTable(strSQL, "", dtGrade, "");
            return dtGrade;

        }
        /// <summary>
        /// Returns the validation message, or a success text after the command and log entry. The
        /// caller's Hashtable loses GradeId.
        /// </summary>
        public string AddorEditGrade(Hashtable objHashtable, string FilterExpression)
        {
            string RetValue = validateGrade(objHashtable);
            string strCmd = "";
            if (RetValue == "")
            {
                // A null or missing GradeId converts to 0, so the record is inserted.
                if (Convert.ToInt32(objHashtable["GradeId"]) > 0)
                {
                    objHashtable.Remove("GradeId");
                    strCmd = generateUpdateCommand("Grade", objHashtable, FilterExpression);
                    eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" Grade Updated -" + objHashtable["GradeName"].ToString(), "0", "0");
                    return "Grade Updated Successfully.";
                }
                else
                {
                    objHashtable.Remove("GradeId");
                    strCmd = generateInsertCommand("Grade", objHashtable);
                    eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" Grade Inserted -" + objHashtable["GradeName"].ToString(), "0", "0");
                    return "Grade Saved Successfully.";
                }
            }
            else
            {
                return RetValue;
            }
        }

        /// <summary>
        /// The name, the code and code uniqueness are checked in that order, and the first failure
        /// returns. Missing keys make ToString throw NullReferenceException.
        /// </summary>
        public string validateGrade(System.Collections.Hashtable objHashtable)
        {
            if (objHashtable["GradeName"].ToString().Trim() == "")
            {
                return "Please enter the GradeName.";
            }
            if (objHashtable["GradeCode"].ToString().Trim() == "")
            {
                return "Please enter the Grade Code.";
            }
                // The GradeId<> clause lets an edited grade keep its own code. For example, id 2
                // with code G1 counts only other G1 rows.
                string strSQL = "SELECT Count(*) from Grade where GradeCode='" + objHashtable["GradeCode"].ToString().Replace("'", "''") + "' and GradeId<>" + Convert.ToInt32(objHashtable["GradeId"]);
                if (Convert.ToInt32(eTime_ExecuteScalar(strSQL, "")) > 0)
                {
                    return "Grade Code is already exists";

                }

            return "";

        }

        /// <summary>
        /// Deletes only when no employee with RecordStatus=1 has this grade, comparing the id as
        /// quoted text against Employees.Grade.
        /// </summary>
        public string DeleteGrade(int GradeId)
        {
            string retValue = string.Empty;
            string strSQl = "SELECT Count(*) from Employees where Grade='" + GradeId + "' and RecordStatus=1";
            if ( eTime_ExecuteScalarInt(strSQl, "") == 0)
            {
                string strCmd = "Delete from Grade where GradeId=" + GradeId;
                eTime_ExecuteNonQuery(strCmd, "");
                    objLoggingManagement.InserLog(" Grade Deleted", "0", "0");
                    retValue = "Grade Deleted Successfully.";
            }
            else
            {
                retValue = "Employees already exists in this Grade.";
            }
            return retValue;
        }
        /// <summary>
        /// Blank input returns "" without a query, and non-numeric text throws FormatException.
        /// </summary>
        public string GetGradeCodeById(string GradeId)
        {
            if (!string.IsNullOrWhiteSpace(GradeId))
            {
                string strSQL = "SELECT GradeCode from Grade where GradeId=" + Convert.ToInt32(GradeId);
                return eTime_ExecuteScalarStr(strSQL, "");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Looks up by GradeCode. Blank or null input returns 0 without querying, unlike the other
        /// DALs, which still run the query with "".
        /// </summary>
        public int GetGradeIdByName(string GradeCode)
        {
            if (!string.IsNullOrWhiteSpace(GradeCode))
            {
                string strSQL = "SELECT GradeId from Grade where GradeCode='" + GradeCode.Replace("'", "''") + "'";
                return eTime_ExecuteScalarInt(strSQL, "");
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// When no row matches, the newly constructed Grade is returned with nothing copied from
        /// the table.
        /// </summary>
        public ClassObj.Grade GetstrSQLGradeDetails(int GradeId)
        {
            ClassObj.Grade objGrade = new ClassObj.Grade();
            string strSQL = "select * from Grade where GradeId=" + GradeId;

            var dt = eTime_ReturnDataTable(strSQL, "");

            if (dt.Rows.Count > 0)
            {
                objGrade.GradeId = Convert.ToInt32(dt.Rows[0]["GradeId"].ToString());
                objGrade.GradeCode = dt.Rows[0]["GradeCode"].ToString();
                objGrade.GradeName = dt.Rows[0]["GradeName"].ToString();
            }

                dt.Dispose();

            return objGrade;
        }
         }
    }

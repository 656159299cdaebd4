/*
 * Reads and writes an employee's OKR data: the key results given with their targets, the
 * achievement reported against them, a per-day history of that achievement, and a status per
 * objective and period. It also builds the figures the portal charts draw from these. Most reads
 * start from the shared EmployeeOKRSelect query, and percentages are computed in code by
 * OKRAchievedPercentage, not read from a table. Saving an achievement through Add_ or
 * Update_Onboarding_EmployeeAchivedOKR ends in SaveAchivedOKRDayWise, which changes today's
 * day-wise row of the OKR row or adds one. Inserts go through InsertOnboardingRowReturnIdentity,
 * and the new id is written back onto the object passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Self-service portal: OKRs. Objectives (Onboarding_Objective) have key results
    /// (Onboarding_KeyResult) and periods (Onboarding_ObjectiveKeyResultStartEndDate); an employee is
    /// given key results with a target (Onboarding_EmployeeOKR), reports what is achieved
    /// (Onboarding_EmployeeAchivedOKR, plus one Onboarding_EmployeeAchivedOKRDayWise row per day) and
    /// gives each objective a status (Onboarding_EmployeeAchivedObjective).
    /// </summary>
    public partial class EmployeeDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// Shared head of the OKR reads; callers append their own where and order by, which is why
        /// it ends in a space. The INNER JOINs drop OKR rows whose objective or key result row does
        /// not exist. The LEFT JOINs keep rows with no period or no achievement yet, and ISNULL
        /// turns their ids, target and achieved value into 0. StartDate, EndDate, Remarks and
        /// UpdatedOn can still come back null. An OKR row with several achievement rows appears
        /// once for each of them.
        /// </summary>
        const string EmployeeOKRSelect = "SELECT Onboarding_EmployeeOKR.EmployeeOKRId, Onboarding_EmployeeOKR.EmployeeId, Onboarding_EmployeeOKR.ObjectiveId, Onboarding_Objective.ObjectiveName, " +
            "Onboarding_EmployeeOKR.KeyResultId, Onboarding_KeyResult.KeyResultName, ISNULL(Onboarding_EmployeeOKR.ObjectiveKeyResultStartEndDateId,0) AS ObjectiveKeyResultStartEndDateId, " +
            "Onboarding_ObjectiveKeyResultStartEndDate.StartDate, Onboarding_ObjectiveKeyResultStartEndDate.EndDate, ISNULL(Onboarding_EmployeeOKR.TargetValue,0) AS TargetValue, " +
            "ISNULL(Onboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId,0) AS EmployeeAchievedOKRId, ISNULL(Onboarding_EmployeeAchivedOKR.AchievedValue,0) AS AchievedValue, " +
            "Onboarding_EmployeeAchivedOKR.Remarks, Onboarding_EmployeeAchivedOKR.UpdatedOn " +
            "FROM Onboarding_EmployeeOKR " +
            "INNER JOIN Onboarding_Objective ON Onboarding_EmployeeOKR.ObjectiveId = Onboarding_Objective.ObjectiveId " +
            "INNER JOIN Onboarding_KeyResult ON Onboarding_EmployeeOKR.KeyResultId = Onboarding_KeyResult.KeyResultId " +
            "LEFT JOIN Onboarding_ObjectiveKeyResultStartEndDate ON Onboarding_EmployeeOKR.ObjectiveKeyResultStartEndDateId = Onboarding_ObjectiveKeyResultStartEndDate.ObjectiveKeyResultStartEndDateId " +
            "LEFT JOIN Onboarding_EmployeeAchivedOKR ON Onboarding_EmployeeOKR.EmployeeOKRId = Onboarding_EmployeeAchivedOKR.EmployeeOKRId ";

        /// <summary>
        /// The key results given to the employee, each with its objective, period, target, what is
        /// achieved so far (and in percent of the target) and the status of the objective; latest
        /// period first.
        /// </summary>
        public List<EmployeeOKRDetails> GetEmployeeOKRList(int EmployeeId)
        {
            // EmployeeId binds to @p0. With a descending StartDate, SQL Server puts rows without a
            // period (null StartDate) after all dated ones. Within a period, rows are alphabetical
            // by objective, then by key result.
            DataTable dt = eTime_ReturnDataTableWithParameters(EmployeeOKRSelect + "where Onboarding_EmployeeOKR.EmployeeId=@p0 order by Onboarding_ObjectiveKeyResultStartEndDate.StartDate desc, Onboarding_Objective.ObjectiveName, Onboarding_KeyResult.KeyResultName", "", EmployeeId);
            List<EmployeeOKRDetails> lstEmployeeOKRDetails = CommonFunction.ConvertDataTable<EmployeeOKRDetails>(dt);

            // All of the employee's objective statuses are read in one query rather than once per
            // OKR row. ISNULL makes a status saved without a period match OKR rows without a
            // period, since both then carry 0. Ascending id order matters for the loop below.
            DataTable dtObjective = eTime_ReturnDataTableWithParameters("SELECT EmployeeAchivedObjectiveId, ObjectiveId, ISNULL(ObjectiveKeyResultStartEndDateId,0) AS ObjectiveKeyResultStartEndDateId, Status FROM Onboarding_EmployeeAchivedObjective where EmployeeId=@p0 order by EmployeeAchivedObjectiveId", "", EmployeeId);
            foreach (EmployeeOKRDetails objEmployeeOKRDetails in lstEmployeeOKRDetails)
            {
                // Filled in here because the query returns only the raw values; for example,
                // achieved 45 of target 60 gives 75.00.
                objEmployeeOKRDetails.AchievedPercentage = OKRAchievedPercentage(objEmployeeOKRDetails.AchievedValue, objEmployeeOKRDetails.TargetValue);
                foreach (DataRow dr in dtObjective.Rows)
                {
                    // Every status row is checked with no break. When an objective and period have
                    // more than one status row, the last match wins, which is the highest
                    // EmployeeAchivedObjectiveId given the order above. With no match, both fields
                    // keep their defaults.
                    if (Convert.ToInt32(dr["ObjectiveId"]) == objEmployeeOKRDetails.ObjectiveId && Convert.ToInt32(dr["ObjectiveKeyResultStartEndDateId"]) == objEmployeeOKRDetails.ObjectiveKeyResultStartEndDateId)
                    {
                        objEmployeeOKRDetails.EmployeeAchivedObjectiveId = Convert.ToInt32(dr["EmployeeAchivedObjectiveId"]);
                        objEmployeeOKRDetails.ObjectiveStatus = Convert.ToString(dr["Status"]);
                    }
                }
            }
            return lstEmployeeOKRDetails;
        }

        /// <summary>
        /// The achievement the employee has recorded on all given key results.
        /// </summary>
        public List<Onboarding_EmployeeAchivedOKR> Get_Onboarding_EmployeeAchivedOKR(int EmployeeId)
        {
            // The where tests the raw joined column, not its ISNULL alias, so OKR rows with
            // nothing recorded are left out. The newest update comes first.
            DataTable dt = eTime_ReturnDataTableWithParameters(EmployeeOKRSelect + "where Onboarding_EmployeeOKR.EmployeeId=@p0 and Onboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId is not null order by Onboarding_EmployeeAchivedOKR.UpdatedOn desc", "", EmployeeId);
            return CommonFunction.ConvertDataTable<Onboarding_EmployeeAchivedOKR>(dt);
        }

        /// <summary>
        /// The achievement of the employee on a key result: on the given OKR row when EmployeeOKRId is
        /// set, otherwise on the latest one given for the key result. With nothing recorded yet, the
        /// OKR row's data (ids, names, target) comes back with EmployeeAchievedOKRId 0, for a new entry.
        /// </summary>
        public Onboarding_EmployeeAchivedOKR Get_Onboarding_EmployeeAchivedOKRDetails(int KeyResultId, int EmployeeId, int EmployeeOKRId)
        {
            DataTable dt;
            // A given EmployeeOKRId is still checked against EmployeeId, so an OKR row of another
            // employee returns nothing. Otherwise the OKR row with the highest EmployeeOKRId for
            // the key result is used.
            if (EmployeeOKRId > 0)
            {
                dt = eTime_ReturnDataTableWithParameters(EmployeeOKRSelect + "where Onboarding_EmployeeOKR.EmployeeOKRId=@p0 and Onboarding_EmployeeOKR.EmployeeId=@p1", "", EmployeeOKRId, EmployeeId);
            }
            else
            {
                dt = eTime_ReturnDataTableWithParameters(EmployeeOKRSelect + "where Onboarding_EmployeeOKR.KeyResultId=@p0 and Onboarding_EmployeeOKR.EmployeeId=@p1 order by Onboarding_EmployeeOKR.EmployeeOKRId desc", "", KeyResultId, EmployeeId);
            }
            Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR = CommonFunction.ConvertDataTable<Onboarding_EmployeeAchivedOKR>(dt).FirstOrDefault();
            // Reached only when no OKR row matched at all. When the OKR row exists but has no
            // achievement, the ISNULL zeros in the query already give EmployeeAchievedOKRId 0.
            if (objOnboarding_EmployeeAchivedOKR == null)
            {
                // Carries back the ids it was asked for so a form can still post them. Names and
                // target stay unset.
                objOnboarding_EmployeeAchivedOKR = new Onboarding_EmployeeAchivedOKR { KeyResultId = KeyResultId, EmployeeId = EmployeeId, EmployeeOKRId = EmployeeOKRId };
            }
            return objOnboarding_EmployeeAchivedOKR;
        }

        /// <summary>
        /// Records what the employee has achieved on a key result, and the same value as the day's
        /// entry of the key result's activity.
        /// </summary>
        public int Add_Onboarding_EmployeeAchivedOKR(Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR)
        {
            // Set on the object as well, so the caller holds the same time that is stored.
            objOnboarding_EmployeeAchivedOKR.UpdatedOn = DateTime.Now;
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeOKRId", objOnboarding_EmployeeAchivedOKR.EmployeeOKRId);
            objHashtable.Add("EmployeeId", objOnboarding_EmployeeAchivedOKR.EmployeeId);
            objHashtable.Add("KeyResultId", objOnboarding_EmployeeAchivedOKR.KeyResultId);
            objHashtable.Add("AchievedValue", objOnboarding_EmployeeAchivedOKR.AchievedValue);
            // A null remark is stored as an empty string; the other write methods here do the
            // same.
            objHashtable.Add("Remarks", objOnboarding_EmployeeAchivedOKR.Remarks ?? "");
            objHashtable.Add("UpdatedOn", objOnboarding_EmployeeAchivedOKR.UpdatedOn);
            // Every call inserts a new achievement row; nothing here checks for an earlier one on
            // the same OKR row. The new id is set before the day-wise save reads the object.
            objOnboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId = InsertOnboardingRowReturnIdentity("Onboarding_EmployeeAchivedOKR", objHashtable);
            // Runs after the insert and uses EmployeeOKRId, EmployeeId, KeyResultId, AchievedValue
            // and Remarks from the object. Two saves on the same day give two achievement rows but
            // only one day-wise row, which holds the second value.
            SaveAchivedOKRDayWise(objOnboarding_EmployeeAchivedOKR);
            return objOnboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId;
        }

        /// <summary>
        /// Changes what the employee has achieved on a key result and records it as the day's entry
        /// of the key result's activity.
        /// </summary>
        public void Update_Onboarding_EmployeeAchivedOKR(Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR)
        {
            objOnboarding_EmployeeAchivedOKR.UpdatedOn = DateTime.Now;
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("AchievedValue", objOnboarding_EmployeeAchivedOKR.AchievedValue);
            objHashtable.Add("Remarks", objOnboarding_EmployeeAchivedOKR.Remarks ?? "");
            objHashtable.Add("UpdatedOn", objOnboarding_EmployeeAchivedOKR.UpdatedOn);
            // Only the value, remarks and time change. The OKR row, employee and key result of the
            // stored row stay as they were.
            eTime_UpdateWithParameters("Onboarding_EmployeeAchivedOKR", objHashtable, "EmployeeAchievedOKRId", objOnboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId);

            // The form posts the achievement only; the day's entry needs the row's key result.
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT EmployeeOKRId, EmployeeId, KeyResultId FROM Onboarding_EmployeeAchivedOKR where EmployeeAchievedOKRId=@p0", "", objOnboarding_EmployeeAchivedOKR.EmployeeAchievedOKRId);
            // An EmployeeAchievedOKRId that does not exist updates nothing above, and then no
            // day-wise entry is written either.
            if (dt.Rows.Count > 0)
            {
                // Taken from the stored row instead of the posted object, because
                // SaveAchivedOKRDayWise looks up today's entry by EmployeeOKRId.
                objOnboarding_EmployeeAchivedOKR.EmployeeOKRId = Convert.ToInt32(dt.Rows[0]["EmployeeOKRId"]);
                objOnboarding_EmployeeAchivedOKR.KeyResultId = Convert.ToInt32(dt.Rows[0]["KeyResultId"]);
                SaveAchivedOKRDayWise(objOnboarding_EmployeeAchivedOKR);
            }
        }

        /// <summary>
        /// The day's entry for an achievement: today's row of the employee's OKR is changed, or added
        /// when there is none yet.
        /// </summary>
        void SaveAchivedOKRDayWise(Onboarding_EmployeeAchivedOKR objOnboarding_EmployeeAchivedOKR)
        {
            // The achievement row keeps no period, so the period of the day-wise entry comes from
            // the OKR row. A period the caller already set is kept.
            if (objOnboarding_EmployeeAchivedOKR.ObjectiveKeyResultStartEndDateId == 0)
            {
                objOnboarding_EmployeeAchivedOKR.ObjectiveKeyResultStartEndDateId = eTime_ExecuteScalarIntWithParameters("SELECT ObjectiveKeyResultStartEndDateId FROM Onboarding_EmployeeOKR where EmployeeOKRId=@p0", "", objOnboarding_EmployeeAchivedOKR.EmployeeOKRId);
            }
            // AchievedDate is today without a time part, so the equality lookup below matches a
            // row stored for the same day.
            Onboarding_EmployeeAchivedOKRDayWise objOnboarding_EmployeeAchivedOKRDayWise = new Onboarding_EmployeeAchivedOKRDayWise
            {
                EmployeeId = objOnboarding_EmployeeAchivedOKR.EmployeeId,
                EmployeeOKRId = objOnboarding_EmployeeAchivedOKR.EmployeeOKRId,
                KeyResultId = objOnboarding_EmployeeAchivedOKR.KeyResultId,
                ObjectiveKeyResultStartEndDateId = objOnboarding_EmployeeAchivedOKR.ObjectiveKeyResultStartEndDateId,
                AchievedDate = DateTime.Now.Date,
                AchievedValue = objOnboarding_EmployeeAchivedOKR.AchievedValue,
                Remarks = objOnboarding_EmployeeAchivedOKR.Remarks
            };
            // Looks for a row with the same OKR row, employee and day; the branch below treats 0
            // as no such row.
            objOnboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId = eTime_ExecuteScalarIntWithParameters("SELECT EmployeeAchivedOKRDayWiseId FROM Onboarding_EmployeeAchivedOKRDayWise where EmployeeOKRId=@p0 and EmployeeId=@p1 and AchievedDate=@p2", "", objOnboarding_EmployeeAchivedOKRDayWise.EmployeeOKRId, objOnboarding_EmployeeAchivedOKRDayWise.EmployeeId, objOnboarding_EmployeeAchivedOKRDayWise.AchievedDate);
            if (objOnboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId == 0)
            {
                // EmployeeOKRId and AchievedDate are already set here, so Add skips its own lookup
                // of the latest OKR row and its default date.
                Add_Onboarding_EmployeeAchivedOKRDayWise(objOnboarding_EmployeeAchivedOKRDayWise);
            }
            else
            {
                // Overwrites the day's value instead of adding to it. Reporting 30 and then 40 on
                // one day leaves 40 for that day.
                Update_Onboarding_EmployeeAchivedOKRDayWise(objOnboarding_EmployeeAchivedOKRDayWise);
            }
        }

        /// <summary>
        /// The INNER JOIN leaves out day-wise rows whose key result row does not exist. ObjectiveId
        /// and ObjectiveName come through the key result, not through the OKR row, and the name is
        /// null when that objective row is missing.
        /// </summary>
        const string AchivedOKRDayWiseSelect = "SELECT Onboarding_EmployeeAchivedOKRDayWise.*, Onboarding_KeyResult.KeyResultName, Onboarding_KeyResult.ObjectiveId, Onboarding_Objective.ObjectiveName " +
            "FROM Onboarding_EmployeeAchivedOKRDayWise " +
            "INNER JOIN Onboarding_KeyResult ON Onboarding_EmployeeAchivedOKRDayWise.KeyResultId = Onboarding_KeyResult.KeyResultId " +
            "LEFT JOIN Onboarding_Objective ON Onboarding_KeyResult.ObjectiveId = Onboarding_Objective.ObjectiveId ";

        /// <summary>
        /// The day-wise achievement the employee recorded, of one key result (KeyResultId 0: of all),
        /// latest day first.
        /// </summary>
        public List<Onboarding_EmployeeAchivedOKRDayWise> Get_Onboarding_EmployeeAchivedOKRDayWise(int EmployeeId, int KeyResultId)
        {
            // EmployeeId is @p0 in both branches, so KeyResultId takes @p1.
            string strSQL = AchivedOKRDayWiseSelect + "where Onboarding_EmployeeAchivedOKRDayWise.EmployeeId=@p0";
            DataTable dt;
            // Any KeyResultId of 0 or less returns the entries of every key result.
            if (KeyResultId > 0)
            {
                dt = eTime_ReturnDataTableWithParameters(strSQL + " and Onboarding_EmployeeAchivedOKRDayWise.KeyResultId=@p1 order by Onboarding_EmployeeAchivedOKRDayWise.AchievedDate desc", "", EmployeeId, KeyResultId);
            }
            else
            {
                dt = eTime_ReturnDataTableWithParameters(strSQL + " order by Onboarding_EmployeeAchivedOKRDayWise.AchievedDate desc", "", EmployeeId);
            }
            return CommonFunction.ConvertDataTable<Onboarding_EmployeeAchivedOKRDayWise>(dt);
        }

        /// <summary>
        /// One day-wise entry; a new one (today, id 0) for an id that is not found.
        /// </summary>
        public Onboarding_EmployeeAchivedOKRDayWise Get_Onboarding_EmployeeAchivedOKRDayWiseDetails(int EmployeeAchivedOKRDayWiseId)
        {
            DataTable dt = eTime_ReturnDataTableWithParameters(AchivedOKRDayWiseSelect + "where Onboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId=@p0", "", EmployeeAchivedOKRDayWiseId);
            // The blank entry has all ids at 0 and today's date, ready for a form to add a new
            // day.
            return CommonFunction.ConvertDataTable<Onboarding_EmployeeAchivedOKRDayWise>(dt).FirstOrDefault() ?? new Onboarding_EmployeeAchivedOKRDayWise { AchievedDate = DateTime.Now.Date };
        }

        /// <summary>
        /// Adds a day-wise entry. Without the OKR row, the employee's latest one for the key result is
        /// taken (with its period).
        /// </summary>
        public int Add_Onboarding_EmployeeAchivedOKRDayWise(Onboarding_EmployeeAchivedOKRDayWise objOnboarding_EmployeeAchivedOKRDayWise)
        {
            // Without an OKR row, the one with the highest EmployeeOKRId for the employee and key
            // result is taken, along with its period unless a period was given. When the employee
            // has no such row, EmployeeOKRId stays 0 and is stored as 0.
            if (objOnboarding_EmployeeAchivedOKRDayWise.EmployeeOKRId == 0)
            {
                DataTable dt = eTime_ReturnDataTableWithParameters("SELECT EmployeeOKRId, ISNULL(ObjectiveKeyResultStartEndDateId,0) AS ObjectiveKeyResultStartEndDateId FROM Onboarding_EmployeeOKR where EmployeeId=@p0 and KeyResultId=@p1 order by EmployeeOKRId desc", "", objOnboarding_EmployeeAchivedOKRDayWise.EmployeeId, objOnboarding_EmployeeAchivedOKRDayWise.KeyResultId);
                if (dt.Rows.Count > 0)
                {
                    objOnboarding_EmployeeAchivedOKRDayWise.EmployeeOKRId = Convert.ToInt32(dt.Rows[0]["EmployeeOKRId"]);
                    if (objOnboarding_EmployeeAchivedOKRDayWise.ObjectiveKeyResultStartEndDateId == 0)
                    {
                        objOnboarding_EmployeeAchivedOKRDayWise.ObjectiveKeyResultStartEndDateId = Convert.ToInt32(dt.Rows[0]["ObjectiveKeyResultStartEndDateId"]);
                    }
                }
            }
            // DateTime.MinValue is the default of an unset date, so a posted entry without a day
            // counts for today.
            if (objOnboarding_EmployeeAchivedOKRDayWise.AchievedDate == DateTime.MinValue)
            {
                objOnboarding_EmployeeAchivedOKRDayWise.AchievedDate = DateTime.Now.Date;
            }
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeId", objOnboarding_EmployeeAchivedOKRDayWise.EmployeeId);
            objHashtable.Add("EmployeeOKRId", objOnboarding_EmployeeAchivedOKRDayWise.EmployeeOKRId);
            objHashtable.Add("KeyResultId", objOnboarding_EmployeeAchivedOKRDayWise.KeyResultId);
            objHashtable.Add("ObjectiveKeyResultStartEndDateId", objOnboarding_EmployeeAchivedOKRDayWise.ObjectiveKeyResultStartEndDateId);
            // Only the date part is stored, so SaveAchivedOKRDayWise can match this row on a later
            // save the same day.
            objHashtable.Add("AchievedDate", objOnboarding_EmployeeAchivedOKRDayWise.AchievedDate.Date);
            objHashtable.Add("AchievedValue", objOnboarding_EmployeeAchivedOKRDayWise.AchievedValue);
            objHashtable.Add("Remarks", objOnboarding_EmployeeAchivedOKRDayWise.Remarks ?? "");
            // The stamp goes to the table only; the object gets no UpdatedOn.
            objHashtable.Add("UpdatedOn", DateTime.Now);
            objOnboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId = InsertOnboardingRowReturnIdentity("Onboarding_EmployeeAchivedOKRDayWise", objHashtable);
            return objOnboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId;
        }

        /// <summary>
        /// Changes the value, remarks (and the day, when given) of a day-wise entry.
        /// </summary>
        public void Update_Onboarding_EmployeeAchivedOKRDayWise(Onboarding_EmployeeAchivedOKRDayWise objOnboarding_EmployeeAchivedOKRDayWise)
        {
            Hashtable objHashtable = new Hashtable();
            // An unset date (MinValue) keeps the stored day, so an update that posts only a value
            // does not move the entry.
            if (objOnboarding_EmployeeAchivedOKRDayWise.AchievedDate != DateTime.MinValue)
            {
                objHashtable.Add("AchievedDate", objOnboarding_EmployeeAchivedOKRDayWise.AchievedDate.Date);
            }
            objHashtable.Add("AchievedValue", objOnboarding_EmployeeAchivedOKRDayWise.AchievedValue);
            objHashtable.Add("Remarks", objOnboarding_EmployeeAchivedOKRDayWise.Remarks ?? "");
            objHashtable.Add("UpdatedOn", DateTime.Now);
            eTime_UpdateWithParameters("Onboarding_EmployeeAchivedOKRDayWise", objHashtable, "EmployeeAchivedOKRDayWiseId", objOnboarding_EmployeeAchivedOKRDayWise.EmployeeAchivedOKRDayWiseId);
        }

        /// <summary>
        /// The status the employee gave to an objective in its latest period. With none given yet, a
        /// new entry (id 0) for that objective and period.
        /// </summary>
        public Onboarding_EmployeeAchivedObjective Get_Onboarding_EmployeeAchivedObjectiveDetails(int ObjectiveId, int EmployeeId)
        {
            // The highest period id among the employee's OKR rows for the objective. For example,
            // rows with periods 3 and 7 give 7. A row without a period counts as 0 through ISNULL,
            // so an objective given only without a period gives 0.
            int intPeriodId = eTime_ExecuteScalarIntWithParameters("SELECT MAX(ISNULL(ObjectiveKeyResultStartEndDateId,0)) FROM Onboarding_EmployeeOKR where EmployeeId=@p0 and ObjectiveId=@p1", "", EmployeeId, ObjectiveId);
            // ISNULL again lets a status stored with a null period match period 0. The highest id
            // comes first, and the rest are ignored.
            DataTable dt = eTime_ReturnDataTableWithParameters("SELECT Onboarding_EmployeeAchivedObjective.*, Onboarding_Objective.ObjectiveName FROM Onboarding_EmployeeAchivedObjective " +
                "INNER JOIN Onboarding_Objective ON Onboarding_EmployeeAchivedObjective.ObjectiveId = Onboarding_Objective.ObjectiveId " +
                "where Onboarding_EmployeeAchivedObjective.EmployeeId=@p0 and Onboarding_EmployeeAchivedObjective.ObjectiveId=@p1 and ISNULL(Onboarding_EmployeeAchivedObjective.ObjectiveKeyResultStartEndDateId,0)=@p2 " +
                "order by Onboarding_EmployeeAchivedObjective.EmployeeAchivedObjectiveId desc", "", EmployeeId, ObjectiveId, intPeriodId);
            Onboarding_EmployeeAchivedObjective objOnboarding_EmployeeAchivedObjective = CommonFunction.ConvertDataTable<Onboarding_EmployeeAchivedObjective>(dt).FirstOrDefault();
            if (objOnboarding_EmployeeAchivedObjective == null)
            {
                // There is no joined row to take the name from, so it is read separately.
                // EmployeeAchivedObjectiveId stays 0, which marks a new entry.
                objOnboarding_EmployeeAchivedObjective = new Onboarding_EmployeeAchivedObjective
                {
                    EmployeeId = EmployeeId,
                    ObjectiveId = ObjectiveId,
                    ObjectiveKeyResultStartEndDateId = intPeriodId,
                    ObjectiveName = eTime_ExecuteScalarStrWithParameters("SELECT ObjectiveName FROM Onboarding_Objective where ObjectiveId=@p0", "", ObjectiveId)
                };
            }
            return objOnboarding_EmployeeAchivedObjective;
        }

        /// <summary>
        /// Inserts a status for the objective and period without checking for an existing one. When
        /// there are several, GetEmployeeOKRList and Get_Onboarding_EmployeeAchivedObjectiveDetails
        /// both use the one with the highest id.
        /// </summary>
        public int Add_Onboarding_EmployeeAchivedObjective(Onboarding_EmployeeAchivedObjective objOnboarding_EmployeeAchivedObjective)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("EmployeeId", objOnboarding_EmployeeAchivedObjective.EmployeeId);
            objHashtable.Add("ObjectiveId", objOnboarding_EmployeeAchivedObjective.ObjectiveId);
            objHashtable.Add("ObjectiveKeyResultStartEndDateId", objOnboarding_EmployeeAchivedObjective.ObjectiveKeyResultStartEndDateId);
            objHashtable.Add("Status", objOnboarding_EmployeeAchivedObjective.Status ?? "");
            objHashtable.Add("Remarks", objOnboarding_EmployeeAchivedObjective.Remarks ?? "");
            objHashtable.Add("UpdatedOn", DateTime.Now);
            objOnboarding_EmployeeAchivedObjective.EmployeeAchivedObjectiveId = InsertOnboardingRowReturnIdentity("Onboarding_EmployeeAchivedObjective", objHashtable);
            return objOnboarding_EmployeeAchivedObjective.EmployeeAchivedObjectiveId;
        }

        /// <summary>
        /// Only status, remarks and time change; the objective and period of the row stay.
        /// </summary>
        public void Update_Onboarding_EmployeeAchivedObjective(Onboarding_EmployeeAchivedObjective objOnboarding_EmployeeAchivedObjective)
        {
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("Status", objOnboarding_EmployeeAchivedObjective.Status ?? "");
            objHashtable.Add("Remarks", objOnboarding_EmployeeAchivedObjective.Remarks ?? "");
            objHashtable.Add("UpdatedOn", DateTime.Now);
            eTime_UpdateWithParameters("Onboarding_EmployeeAchivedObjective", objHashtable, "EmployeeAchivedObjectiveId", objOnboarding_EmployeeAchivedObjective.EmployeeAchivedObjectiveId);
        }

        /// <summary>
        /// Graph data of the employee's OKRs: with KeyResultId, the day-wise achievement of that key
        /// result against its target; with ObjectiveId, each key result of that objective; with
        /// neither, each objective (targets and achievements summed, percent averaged over its key
        /// results).
        /// </summary>
        public MyViewModel GetOKRGraphDetails(int EmployeeId, int KeyResultId, int ObjectiveId)
        {
            MyViewModel objMyViewModel = new MyViewModel { EmployeeId = EmployeeId, KeyResultId = KeyResultId, ObjectiveId = ObjectiveId };
            // The full list supplies targets, achievements and percentages for each of the three
            // modes below. Of the three ids, KeyResultId is checked first, then ObjectiveId.
            List<EmployeeOKRDetails> lstEmployeeOKRDetails = GetEmployeeOKRList(EmployeeId);
            if (KeyResultId > 0)
            {
                // A key result given in several OKR rows, for example one per period, takes its
                // target and title from the one with the highest EmployeeOKRId. If the employee
                // has none, the target is 0, so every point shows 0 percent.
                EmployeeOKRDetails objEmployeeOKRDetails = lstEmployeeOKRDetails.Where(o => o.KeyResultId == KeyResultId).OrderByDescending(o => o.EmployeeOKRId).FirstOrDefault();
                decimal decTargetValue = objEmployeeOKRDetails != null ? objEmployeeOKRDetails.TargetValue : 0;
                objMyViewModel.Title = objEmployeeOKRDetails != null ? objEmployeeOKRDetails.KeyResultName : "";
                // Every day-wise entry of the key result is used, across all its OKR rows and
                // periods, oldest day first, each measured against that one target. For example,
                // 50 on a day against a target of 200 gives 25.00.
                foreach (Onboarding_EmployeeAchivedOKRDayWise objDayWise in Get_Onboarding_EmployeeAchivedOKRDayWise(EmployeeId, KeyResultId).OrderBy(d => d.AchievedDate))
                {
                    objMyViewModel.Series.Add(new AchievementWiseModelSeries
                    {
                        Name = objDayWise.AchievedDate.ToString("dd-MMM-yyyy"),
                        TargetValue = decTargetValue,
                        AchievedValue = objDayWise.AchievedValue,
                        AchievedPercentage = OKRAchievedPercentage(objDayWise.AchievedValue, decTargetValue)
                    });
                }
            }
            else if (ObjectiveId > 0)
            {
                // One bar for each OKR row of the objective. The title is "" when the employee has
                // none of it.
                List<EmployeeOKRDetails> lstObjective = lstEmployeeOKRDetails.Where(o => o.ObjectiveId == ObjectiveId).ToList();
                objMyViewModel.Title = lstObjective.Count > 0 ? lstObjective[0].ObjectiveName : "";
                objMyViewModel.Series = KeyResultWise(lstObjective);
            }
            else
            {
                objMyViewModel.Title = "Objectives";
                // The percent is the average of the key results' percents, not the sums divided.
                // For targets 10 and 90 with achievements 10 and 45, the key results are at 100
                // and 50, so the bar shows 75, while 55 of 100 would give 55.
                foreach (IGrouping<int, EmployeeOKRDetails> objGroup in lstEmployeeOKRDetails.GroupBy(o => o.ObjectiveId))
                {
                    objMyViewModel.Series.Add(new AchievementWiseModelSeries
                    {
                        Name = objGroup.First().ObjectiveName,
                        TargetValue = objGroup.Sum(o => o.TargetValue),
                        AchievedValue = objGroup.Sum(o => o.AchievedValue),
                        AchievedPercentage = Math.Round(objGroup.Average(o => o.AchievedPercentage), 2)
                    });
                }
            }
            return objMyViewModel;
        }

        /// <summary>
        /// Target, achievement and percent of each key result given to the employee (for the
        /// achievement-wise chart).
        /// </summary>
        public List<AchievementWiseModelSeries> _AchievementWise(int EmployeeId)
        {
            // The same bars as the ObjectiveId mode of GetOKRGraphDetails, but over every
            // objective of the employee.
            return KeyResultWise(GetEmployeeOKRList(EmployeeId));
        }

        /// <summary>
        /// Copies AchievedPercentage as it is, so the list must come from GetEmployeeOKRList, which
        /// fills it in.
        /// </summary>
        static List<AchievementWiseModelSeries> KeyResultWise(List<EmployeeOKRDetails> lstEmployeeOKRDetails)
        {
            List<AchievementWiseModelSeries> lstSeries = new List<AchievementWiseModelSeries>();
            foreach (EmployeeOKRDetails objEmployeeOKRDetails in lstEmployeeOKRDetails)
            {
                lstSeries.Add(new AchievementWiseModelSeries
                {
                    Name = objEmployeeOKRDetails.KeyResultName,
                    TargetValue = objEmployeeOKRDetails.TargetValue,
                    AchievedValue = objEmployeeOKRDetails.AchievedValue,
                    AchievedPercentage = objEmployeeOKRDetails.AchievedPercentage
                });
            }
            return lstSeries;
        }

        static decimal OKRAchievedPercentage(decimal AchievedValue, decimal TargetValue)
        {
            // A target of 0 or less gives 0 instead of a division by zero. The product is taken
            // before dividing and rounded to two places, so 1 of 3 gives 33.33 and 150 of 100
            // gives 150.
            return TargetValue > 0 ? Math.Round(AchievedValue * 100 / TargetValue, 2) : 0;
        }

        /// <summary>
        /// Inserts a row (values as parameters) and returns its identity.
        /// </summary>
        int InsertOnboardingRowReturnIdentity(string TableName, Hashtable objHashtable)
        {
            List<object> lstValues = new List<object>();
            // lstValues goes in empty, and what it holds after the call is passed as the insert's
            // parameters. SELECT @@IDENTITY runs in the same command, so the scalar returned is
            // the identity the insert produced.
            return eTime_ExecuteScalarIntWithParameters(generateInsertCommandWithParameters(TableName, objHashtable, lstValues) + "; SELECT @@IDENTITY", "", lstValues.ToArray());
        }
    }
}

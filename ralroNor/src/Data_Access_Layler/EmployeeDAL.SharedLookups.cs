using System;
using System.Data;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// True when the active employees already fill the licensed employee capacity, so no
        /// further employee may be added.
        /// </summary>
        public bool IsMaxEmployeeCapacityExhausted()
        {
            return GetActiveEmployeeCount() >= GetMaxEmployeeCapacity();
        }

        /// <summary>
        /// Ids of the working employees who report to this manager (column EmployeeId).
        /// </summary>
        public DataTable LoadReportingManagerEmployeeIdsDataTable(string ReportingManagerId, string AccountName)
        {
            string strSQL = "SELECT DISTINCT EmployeeReportingManagers.EmployeeId FROM EmployeeReportingManagers INNER JOIN Employees ON EmployeeReportingManagers.EmployeeId = Employees.EmployeeId " +
                            "WHERE Employees.RecordStatus=1 AND Employees.Status='Working' AND EmployeeReportingManagers.ReportingManagerId=@p0";
            return eTime_ReturnDataTableWithParameters(strSQL, AccountName, Convert.ToInt64(ReportingManagerId));
        }

        /// <summary>
        /// The templates (fingerprint, face, palm) stored for a device user (UsersFP).
        /// </summary>
        public DataTable GetEmployeeUserFPs(string EmployeeCodeInDevice)
        {
            return eTime_ReturnDataTableWithParameters("SELECT * FROM UsersFP WHERE EmployeeCodeInDevice=@p0", "", EmployeeCodeInDevice ?? "");
        }

        /// <summary>
        /// The device user records (privilege, card, password) of an employee (EmployeesBio).
        /// </summary>
        public DataTable GetEmployeeBios(string EmployeeCodeInDevice)
        {
            return eTime_ReturnDataTableWithParameters("SELECT * FROM EmployeesBio WHERE EmployeeCodeInDevice=@p0", "", EmployeeCodeInDevice ?? "");
        }

        /// <summary>
        /// Name of the training a schedule slot belongs to.
        /// </summary>
        public string GetTrainingNameByTrainingScheduleSlotId(int TrainingScheduleSlotId)
        {
            string strSQL = "SELECT HRMS_TrainingDetails.TrainingName FROM HRMS_Training_ScheduleSlot INNER JOIN HRMS_TrainingDetails ON HRMS_Training_ScheduleSlot.TrainingId = HRMS_TrainingDetails.TrainingId " +
                            "WHERE HRMS_Training_ScheduleSlot.TrainingScheduleSlotId=@p0";
            return eTime_ExecuteScalarStrWithParameters(strSQL, "", TrainingScheduleSlotId);
        }

        /// <summary>
        /// The slot (timing) text of a training schedule slot.
        /// </summary>
        public string GetTrainingScheduleSlotByTrainingScheduleSlotId(int TrainingScheduleSlotId)
        {
            return eTime_ExecuteScalarStrWithParameters("SELECT TrainingScheduleSlotName FROM HRMS_Training_ScheduleSlot WHERE TrainingScheduleSlotId=@p0", "", TrainingScheduleSlotId);
        }
    }
}

/*
 * Deletes one participant row of a training by its id with a parameterised command, logs the
 * deletion and returns a fixed message.
 */
using System;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public class TrainingDAL : DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();

        /// <summary>
        /// Removes one participant row (EmployeeTraining) from a training.
        /// </summary>
        public string DeleteTraining(int EmployeeTrainingId)
        {
            eTime_ExecuteNonQueryWithParameters("DELETE FROM EmployeeTraining WHERE EmployeeTrainingId=@p0", "", EmployeeTrainingId);
            objLoggingManagement.InserLog(" EmployeeTraining Deleted", "0", "0");
            // This is returned even when no row matched, since the affected-row count is ignored.
            return "Training Deleted Successfully.";
        }
    }
}

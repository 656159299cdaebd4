using System;
using System.Collections;
using System.Collections.Generic;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public partial class EmployeeDAL : DatabaseGlobal
    {
        #region AddorEdit Employee
        /// <summary>
        /// Adds an employee (EmployeeId 0) or updates the employees that FilterExpression names
        /// (e.g. "EmployeeId=12"); the keys of objHashtable are Employees columns. The record is
        /// checked with validateEmployee first and its message is returned when it fails. A saved
        /// employee is queued for the devices as the other employee imports do.
        /// </summary>
        public string AddorEditEmployee(Hashtable objHashtable, string FilterExpression, string EmployeeCode)
        {
            LoggingDAL objLoggingDAL = new LoggingDAL();
            string ValidateResponse = validateEmployee(objHashtable);
            if (ValidateResponse != "")
            {
                return ValidateResponse;
            }

            int intEmployeeId = Convert.ToInt32(objHashtable["EmployeeId"]);
            objHashtable.Remove("EmployeeId");//Primary key is not written
            if (intEmployeeId > 0)
            {
                if (string.IsNullOrWhiteSpace(FilterExpression))
                {
                    FilterExpression = "EmployeeId=" + intEmployeeId.ToString();
                }
                List<object> lstValues = new List<object>();
                string sqlString = generateUpdateCommandWithParameters("Employees", objHashtable, lstValues) + " where " + FilterExpression;
                eTime_ExecuteNonQueryWithParameters(sqlString, "", lstValues.ToArray());
                objLoggingDAL.InserLog(" Employee updated - " + EmployeeCode, intEmployeeId.ToString(), Convert.ToString(objHashtable["EmployeeCodeInDevice"]));
            }
            else
            {
                eTime_InsertWithParameters("Employees", objHashtable);
                intEmployeeId = eTime_ExecuteScalarIntWithParameters("Select EmployeeId from Employees where RecordStatus=1 and EmployeeCode=@p0", "", EmployeeCode.Trim());
                objLoggingDAL.InserLog(" Employee Added - " + EmployeeCode, intEmployeeId.ToString(), Convert.ToString(objHashtable["EmployeeCodeInDevice"]));
            }
            if (intEmployeeId > 0)
            {
                AddEmployeeInDevice(intEmployeeId);
            }
            return "Employee Saved Successfully.";
        }
        #endregion
    }
}

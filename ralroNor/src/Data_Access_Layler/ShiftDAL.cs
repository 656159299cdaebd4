using System;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Reads the shift master (Shifts). Ids 1 to 4 are the built-in rows (1 weekly off, 2 the
    /// default shift, 3 no shift, 4 holiday); user shifts start at 5.
    /// </summary>
    public class ShiftDAL : DatabaseGlobal
    {
        /// <summary>
        /// An unknown id gives an empty Shift (ShiftId 0).
        /// </summary>
        public Shift GetShiftDetails(int ShiftId)
        {
            DataTable dtShift = eTime_ReturnDataTableWithParameters("SELECT * FROM Shifts WHERE ShiftId=@p0", "", ShiftId);
            return CommonFunction.ConvertDataTable<Shift>(dtShift).FirstOrDefault() ?? new Shift();
        }

        /// <summary>
        /// Id of the active shift with this code as a string, "0" when there is none.
        /// </summary>
        public string GetShiftIdByShiftCode(string ShiftCode)
        {
            string strShiftId = eTime_ExecuteScalarStrWithParameters("SELECT ShiftId FROM Shifts WHERE RecordStatus=1 AND ShiftCode=@p0", "", (ShiftCode ?? "").Trim());
            return string.IsNullOrWhiteSpace(strShiftId) ? "0" : strShiftId;
        }

        public string GetShiftSNameByShiftId(object ShiftId)
        {
            if (ShiftId == null || ShiftId == DBNull.Value || string.IsNullOrWhiteSpace(ShiftId.ToString()))
            {
                return "";
            }
            return eTime_ExecuteScalarStrWithParameters("SELECT ShiftCode FROM Shifts WHERE ShiftId=@p0", "", Convert.ToInt32(ShiftId));
        }

        /// <summary>
        /// Minutes before the shift begin from which punches count for the shift (0 when unset).
        /// </summary>
        public int GetBeginBeforedDurationByShiftId(int ShiftId)
        {
            return eTime_ExecuteScalarIntWithParameters("SELECT PunchBeginDuration FROM Shifts WHERE ShiftId=@p0", "", ShiftId);
        }

        /// <summary>
        /// Minutes after the shift end up to which punches count for the shift (0 when unset).
        /// </summary>
        public int GetPunchEndDurationByShiftId(int ShiftId, string AccountName)
        {
            return eTime_ExecuteScalarIntWithParameters("SELECT PunchEndDuration FROM Shifts WHERE ShiftId=@p0", AccountName, ShiftId);
        }

        /// <summary>
        /// Assigns the shift through EmployeeShiftDAL; an empty result means success. Its insert
        /// stores the rows as approved, so they are then given the IsApproved of objEmployeeShift
        /// (0 for an employee's own request).
        /// </summary>
        public string AssignEmployeeShift(EmployeeShift objEmployeeShift, string FilterExpression)
        {
            EmployeeShiftDAL objEmployeeShiftDAL = new EmployeeShiftDAL();
            string strResult = objEmployeeShiftDAL.AssignEmployeeShift(objEmployeeShift, FilterExpression);
            if (strResult == "")
            {
                foreach (string strEmployeeId in objEmployeeShift.EmployeeIds)
                {
                    eTime_ExecuteNonQueryWithParameters("UPDATE EmployeeShift SET IsApproved=@p0 WHERE EmployeeId=@p1 AND ShiftId=@p2 AND ShiftDate=@p3 AND ToDate=@p4", "",
                        objEmployeeShift.IsApproved, strEmployeeId, objEmployeeShift.ShiftId, Convert.ToDateTime(objEmployeeShift.Shiftdate), Convert.ToDateTime(objEmployeeShift.ToDate));
                }
            }
            return strResult;
        }

        public string DeleteEmployeeeShiftId(long EmployeeShiftId)
        {
            EmployeeShiftDAL objEmployeeShiftDAL = new EmployeeShiftDAL();
            objEmployeeShiftDAL.DeleteEmployeeShift(EmployeeShiftId);
            return "Employee Shift Deleted Successfully.";
        }
    }
}

/*
 * Clears the out time of any of nine shift slots on an attendance log whose out time equals its in
 * time, by overwriting it with "00:00". The object is changed in place and nothing is returned, so
 * callers read the result from the same instance.
 */
using System.Web;
using System.Data.SqlClient;
using eTimeMate;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance_MultiShift: DatabaseGlobal
    {
        /// <summary>
        /// Each slot is handled on its own, in order from 1 to 9. A match in one slot never affects
        /// another. A null argument throws at the first comparison.
        /// </summary>
        private void filterRdcords(MultiShiftAttendanceLogs objMultiShiftAttendanceLogs)
        {

            // This is C# string equality, so it is exact and ordinal. "9:00" and "09:00" do not
            // match, and two null times do match.
            if (objMultiShiftAttendanceLogs.MultiShiftId1InTime == objMultiShiftAttendanceLogs.MultiShiftId1OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId1OutTime = "00:00";
            }

            if (objMultiShiftAttendanceLogs.MultiShiftId2InTime == objMultiShiftAttendanceLogs.MultiShiftId2OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId2OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId3InTime == objMultiShiftAttendanceLogs.MultiShiftId3OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId3OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId4InTime == objMultiShiftAttendanceLogs.MultiShiftId4OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId4OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId5InTime == objMultiShiftAttendanceLogs.MultiShiftId5OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId5OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId6InTime == objMultiShiftAttendanceLogs.MultiShiftId6OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId6OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId7InTime == objMultiShiftAttendanceLogs.MultiShiftId7OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId7OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId8InTime == objMultiShiftAttendanceLogs.MultiShiftId8OutTime)
            {
                objMultiShiftAttendanceLogs.MultiShiftId8OutTime = "00:00";
            }
            if (objMultiShiftAttendanceLogs.MultiShiftId9InTime == objMultiShiftAttendanceLogs.MultiShiftId9OutTime)
            {
                // Slot 9 is the last one checked, so any tenth time would be left untouched.
                objMultiShiftAttendanceLogs.MultiShiftId9OutTime = "00:00";
            }
        }
    }
}

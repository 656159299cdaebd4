/*
 * Works out what fraction of a day's pay to deduct when an employee leaves early, using the first
 * row of Employee_DailyLOPSettings. That row holds four early-departure bands, each with a min, a
 * max and a deduction percentage. The method picks the first band whose inclusive range contains
 * EarlyDepartureBy. It returns 0 when there are no settings rows, the daily flag is off, there is
 * no early departure, or no band matches.
 */
using System;
using System.Data;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public partial class CalculateAttendance : eTimeMate.DatabaseGlobal, IDisposable
    {
        double GetDailyLOPSettings_EarlyBy(ProcessAttLogs objAttendanceLogs)
        {
            // With no rows the method returns before Rows[0] is read, so an empty table gives 0
            // instead of throwing.
            if (Employee_DailyLOPSettings.Rows.Count == 0)
            {
                return 0;
            }

            DataRow orgDailyLogRow = Employee_DailyLOPSettings.Rows[0];

            double pdlop = 0;
            // The flag is stored as a number and converted through Int16, so any nonzero value
            // turns the band rules on.
            if (Convert.ToBoolean(Convert.ToInt16(orgDailyLogRow["IsDailyLateEarlySettings"])) && objAttendanceLogs.EarlyDepartureBy > 0)
            {
                Int32 earlyDuration1Min = Convert.ToInt32(orgDailyLogRow["EarlyDuration1Min"]);
                Int32 earlyDuration1Max = Convert.ToInt32(orgDailyLogRow["EarlyDuration1Max"]);
                Double earlyDuration1DeductionPer = Convert.ToDouble(orgDailyLogRow["EarlyDuration1DeductionPer"]);

                Int32 earlyDuration2Min = Convert.ToInt32(orgDailyLogRow["EarlyDuration2Min"]);
                Int32 earlyDuration2Max = Convert.ToInt32(orgDailyLogRow["EarlyDuration2Max"]);
                Double earlyDuration2DeductionPer = Convert.ToDouble(orgDailyLogRow["EarlyDuration2DeductionPer"]);

                Int32 earlyDuration3Min = Convert.ToInt32(orgDailyLogRow["EarlyDuration3Min"]);
                Int32 earlyDuration3Max = Convert.ToInt32(orgDailyLogRow["EarlyDuration3Max"]);
                Double earlyDuration3DeductionPer = Convert.ToDouble(orgDailyLogRow["EarlyDuration3DeductionPer"]);

                Int32 earlyDuration4Min = Convert.ToInt32(orgDailyLogRow["EarlyDuration4Min"]);
                Int32 earlyDuration4Max = Convert.ToInt32(orgDailyLogRow["EarlyDuration4Max"]);
                Double earlyDuration4DeductionPer = Convert.ToDouble(orgDailyLogRow["EarlyDuration4DeductionPer"]);

                if (objAttendanceLogs.EarlyDepartureBy > 0)
                {
                    // Bands are tested in order 1 to 4, so where ranges overlap the lower-numbered
                    // band wins. For example, with band 1 at 10–15 and band 2 at 16–30 with 50
                    // percent, an EarlyDepartureBy of 20 gives 0.5.
                    if (objAttendanceLogs.EarlyDepartureBy >= earlyDuration1Min && objAttendanceLogs.EarlyDepartureBy <= earlyDuration1Max)
                    {
                        // The percentage becomes a fraction of a day: 25 becomes 0.25.
                        pdlop = earlyDuration1DeductionPer / 100;
                    }
                    else if (objAttendanceLogs.EarlyDepartureBy >= earlyDuration2Min && objAttendanceLogs.EarlyDepartureBy <= earlyDuration2Max)
                    {
                        pdlop = earlyDuration2DeductionPer / 100;
                    }
                    else if (objAttendanceLogs.EarlyDepartureBy >= earlyDuration3Min && objAttendanceLogs.EarlyDepartureBy <= earlyDuration3Max)
                    {
                        pdlop = earlyDuration3DeductionPer / 100;
                    }
                    else if (objAttendanceLogs.EarlyDepartureBy >= earlyDuration4Min && objAttendanceLogs.EarlyDepartureBy <= earlyDuration4Max)
                    {
                        pdlop = earlyDuration4DeductionPer / 100;
                    }
                }

            }
            // A value outside every band leaves pdlop at 0.
            return pdlop;
        }
    }
}

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Built-in rows of Shifts. ShiftId 3 is the "no shift" row that a day without an assigned
    /// shift carries (AttendanceLogs starts with ShiftId 3).
    /// </summary>
    public enum ShiftList
    {
        NoShift_DBNullValue = 3
    }
}

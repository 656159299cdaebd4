namespace ralroNor
{
    /// <summary>
    /// Resource strings of the former eTimeMate resource file. EmployeeDAL hands these to
    /// eTime_ExecuteNonQueryWithTryCatch as its second argument, which is the account (database)
    /// name in cloud mode; an empty value keeps the current account. The text the resource file
    /// held is not in the sources, so they stay empty.
    /// </summary>
    internal static class Resources_eTimeMate
    {
        internal static string EmpTypeUDF { get { return ""; } }
        internal static string GradeUDF { get { return ""; } }
        internal static string TeamUDF { get { return ""; } }
    }
}

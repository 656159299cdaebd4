namespace ralroNor
{
    /// <summary>
    /// Units for date differences; Day and PreciseDay are separate members, so callers must pick
    /// which one they mean.
    /// </summary>
    public enum DateInterval
    {
        Second, Minute, Hour, Day, PreciseDay, Month, Year
    }

    /// <summary>
    /// Id width kinds; the members are given explicit values, so casting one to int yields that
    /// length.
    /// </summary>
    public enum ID_TYPE
    {
        /// <summary>
        /// ID length is 5
        /// All the tables that have ID length 5 are old tables
        /// companies, countries, genders
        /// </summary>
        TYPE_VER_OLD_ID = 5,
        /// <summary>
        /// New Record All the new records after the ver 4.0 
        /// have the id of 28 bits long
        /// </summary>
        TYPE_VER_4_NEWID = 28
    }
}

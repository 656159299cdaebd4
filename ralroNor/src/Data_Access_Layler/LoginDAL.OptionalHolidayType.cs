using System;

namespace ralroNor.Data_Access_Layler
{
    public partial class LoginDAL : eTimeMate.DatabaseGlobal
    {
        /// <summary>
        /// The installation's optional-holiday type (MasterSettings.OptionalHolidayType), cached in
        /// DatabaseGlobal.OptionalHolidayType for the licence master. An empty value means
        /// "RestrictedHoliday", as in the attendance calculation.
        /// </summary>
        public string GetOptionalHolidayType()
        {
            string strOptionalHolidayType = "";
            try
            {
                strOptionalHolidayType = eTime_ExecuteScalarStr("select OptionalHolidayType from MasterSettings", "");
            }
            catch (Exception)
            {
                strOptionalHolidayType = "";
            }
            if (string.IsNullOrWhiteSpace(strOptionalHolidayType))
            {
                strOptionalHolidayType = "RestrictedHoliday";
            }
            eTimeMate.DatabaseGlobal.OptionalHolidayType = strOptionalHolidayType;
            return strOptionalHolidayType;
        }
    }
}

using System;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public class WorkCodeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Name of the work code a punch carries; empty when the code is blank or unknown.
        /// </summary>
        public string GetworkCodeNameByCode(string WorkCode)
        {
            if (string.IsNullOrWhiteSpace(WorkCode))
            {
                return "";
            }
            return eTime_ExecuteScalarStrWithParameters("SELECT WorkCodeName FROM WorkCodes WHERE WorkCode=@p0", "", WorkCode.Trim());
        }
    }
}

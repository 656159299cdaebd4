/*
 * Looks up one visitor's name by id with a parameterised query.
 */
using System;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public class VisitorDAL : DatabaseGlobal
    {
        public string GetVisitorNameByVisitorId(object VisitorId)
        {
            // No matching row yields an empty string.
            return eTime_ExecuteScalarStrWithParameters("SELECT VisitorName FROM Visitors WHERE VisitorId=@p0", "", Convert.ToInt64(VisitorId));
        }
    }
}

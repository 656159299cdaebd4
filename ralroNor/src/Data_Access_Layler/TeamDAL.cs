using System;
using System.Data;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// Reads the team master (Team); Employees.Team holds the TeamId.
    /// </summary>
    public class TeamDAL : DatabaseGlobal
    {
        public DataTable GetTeam()
        {
            DataTable dtTeam = new DataTable();
            string strSQL = "SELECT * from Team";
            eTime_FillDataTable(strSQL, "", dtTeam, "");
            return dtTeam;
        }

        /// <summary>
        /// Takes a TeamId (as stored in Employees.Team) and gives its TeamCode; a blank id gives
        /// an empty string, as GradeDAL.GetGradeCodeById does.
        /// </summary>
        public string GetTeamByName(string TeamId)
        {
            int intTeamId;
            if (string.IsNullOrWhiteSpace(TeamId) || !int.TryParse(TeamId, out intTeamId))
            {
                return "";
            }
            return eTime_ExecuteScalarStrWithParameters("SELECT TeamCode FROM Team WHERE TeamId=@p0", "", intTeamId);
        }
    }
}

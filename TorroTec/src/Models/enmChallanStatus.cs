namespace TorroTec.Models
{
    /// <summary>
    /// Result of a challan status lookup (ChallanQuery.Message). The program names no status
    /// value itself, so the lookup's default (0) is the only one it produces.
    /// </summary>
    public enum enmChallanStatus
    {
    }
}

using System;

namespace TorroTec.Models
{
    /// <summary>
    /// ESI reason code for an employee with zero pay days (row of Proll_ZeroPayDaysESIReasonCodes).
    /// </summary>
    public class EsiReasonCodes
    {
        public string Reason { get; set; }
        public int ReasonCode { get; set; }
    }
}

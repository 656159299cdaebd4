/*
 * Holds origin and destination address strings plus an untyped System.Array of rows.
 */
using System;

namespace TorroTec.Models
{
    public class DistanceData
    {
        public string destination_addresses { get; set; }
        public string origin_addresses { get; set; }
        public Array rows { get; set; }
    }
}

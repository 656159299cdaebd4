/*
 * Holds a landlord's name and PAN number as strings.
 */
using System;

namespace TorroTec.Models
{
    public class LandLordDetails
    {
        public string LandLordPANNo { get; set; }
        public string LandLordName { get; set; }
    }
}

/*
 * Holds a zero-pension age and effective date, and whether such employees are shown.
 */
using System;

namespace TorroTec.Models
{
    public class PFZeroPension
    {
        public int PFZeroPensionSettingId { set; get; }
        public bool ShowZeroPensionEmp { set; get; }
        public DateTime EffectiveFrom { set; get; }
        public int ZeroPensionAge { set; get; }
    }
}

/*
 * Carries the same four fields as PFZeroPension in a different order, keyed by
 * PFZeroPensionSettingId.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class PFZeroPensionSetting
    {
        public int PFZeroPensionSettingId { set; get; }
        public DateTime EffectiveFrom { set; get; }
        public int ZeroPensionAge { set; get; }
        public bool ShowZeroPensionEmp { set; get; }

    }
}

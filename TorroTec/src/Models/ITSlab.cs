/*
 * Defines one income tax slab that starts on an effective date. It pairs an amount band, from
 * Amount_Minium to Amount_Maxium, with DeductionPercentage. It is limited to a Gender value and an
 * age band from MinAge to MaxAge.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class ITSlab
    {
        public int ITSlabId
        {
            set;
            get;
        }
        public DateTime EffectiveFrom
        {
            set;
            get;
        }
        public decimal Amount_Minium
        {
            set;
            get;
        }
        public decimal Amount_Maxium
        {
            set;
            get;
        }
        /// <summary>
        /// The amounts and the percentage are decimal, so they hold exact decimal values without
        /// binary rounding.
        /// </summary>
        public decimal DeductionPercentage
        {
            set;
            get;
        }
        public string Gender
        {
            set;
            get;
        }
        public int MinAge
        {
            set;
            get;
        }
        public int MaxAge
        {
            get;
            set;
        }
    }
}

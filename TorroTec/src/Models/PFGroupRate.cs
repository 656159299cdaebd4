/*
 * Gives a PF group's account number 2, 21 and 22 percentages from an effective date, tied to a
 * PFGroup by PFGroupId.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class PFGroupRate
    {
        public int PFGroupRateId
        {
            set;
            get;
        }
        public int PFGroupId
        {
            set;
            get;
        }
        public DateTime EffectiveFrom
        {
            set;
            get;
        }
        /// <summary>
        /// The percentages are float and read as zero when unset.
        /// </summary>
        public float AccNumber2Percentage
        {
            set;
            get;
        }
        public float AccNumber21Percentage
        {
            set;
            get;
        }
        public float AccNumber22Percentage
        {
            set;
            get;
        }
    }
}

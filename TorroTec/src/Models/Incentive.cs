/*
 * Describes an incentive type with a name and description. Flags mark whether voluntary PF, PF,
 * ESIC and PT depend on it and whether it is taxable, and PF and ESIC percentages are kept with
 * it.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class Incentive
    {
        public int IncentiveId
        {
            set;
            get;
        }
        public string IncentiveName
        {
            set;
            get;
        }
        public Boolean IsVolPFDependOn
        {
            set;
            get;
        }
        public Boolean IsPFDependOn
        {
            set;
            get;
        }
        public Boolean IsESICDependOn
        {
            set;
            get;
        }
        public Boolean IsPTDependOn
        {
            set;
            get;
        }
        public Boolean IsTaxable
        {
            set;
            get;
        }
        /// <summary>
        /// The percentages are float, so a value like 12.5 is exact but one like 0.1 is held only
        /// approximately.
        /// </summary>
        public float PFPercentage
        {
            set;
            get;
        }
        public float ESICPercentage
        {
            set;
            get;
        }
        public string Description
        {
            set;
            get;
        }
    }
}

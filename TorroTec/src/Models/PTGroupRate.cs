/*
 * One rate row for a PTGroup, valid from EffectiveFrom, bounded by MiniumSlab and MaxiumSlab and
 * able to carry a Gender. It stores both PTGroupId and a copy of PTGroupName, and nothing here
 * keeps the slab bounds in order.
 */
namespace TorroTec.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    public class PTGroupRate
    {
        public int PTGroupRateId { get; set; }
        public int PTGroupId { get; set; }
        public string PTGroupName { get; set; }
        public System.DateTime EffectiveFrom { get; set; }
        /// <summary>
        /// Slab bounds and amounts are float, so they carry single-precision rounding.
        /// </summary>
        public float MiniumSlab { get; set; }
        public float MaxiumSlab { get; set; }
        public float PTRate { get; set; }
        public string Description { get; set; }
        public string Gender { get; set; }
        public int LastMonth { get; set; }
        public float LastMonthAmount { get; set; }
        public int FormulaToMonth { get; set; }
        public int FormulaFromMonth { get; set; }        
        public int LastMonthPTFormulaId { get; set; }
    }
}

/*
 * Stores the rates that apply from an effective date. For PF these are the employee percentage
 * with a cutoff and an optional special cutoff, and the employer share split between pension fund
 * and remainder. Account 2, 21 and 22 each have a percentage and a minimum charge. It also holds
 * ESIC employee and employer percentages with a cutoff, and a gratuity percentage with minimum
 * service and a disbursement formula.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class PF_ESICRate
    {
        public int PF_ESICRateId
        {
            set;
            get;
        }
		public DateTime EffectiveFrom
		{
			set;
			get;
		}
        public float PF_EmployeePercentage
        {
            set;
            get;
        }
        public float PF_EmployeeCutOff
        {
            set;
            get;
        }
        /// <summary>
        /// SpecialCutOff sits next to IsApplySpecialCutOff; this class only stores both and applies
        /// neither.
        /// </summary>
        public Boolean IsApplySpecialCutOff
        {
            set;
            get;
        }
        public float SpecialCutOff
        {
            set;
            get;
        }
        public float PF_Employeer_PensionfundPercentage
        {
            set;
            get;
        }
        public float PF_Employeer_RemainingPercentage
        {
            set;
            get;
        }
        public float AccNo2Percentage
        {
            set;
            get;
        }
        public float AccNo21Percentage
        {
            set;
            get;
        }
        public float AccNo22Percentage
        {
            set;
            get;
        }
        /// <summary>
        /// Two flags mark whether the employer and employee shares are restricted; the class holds
        /// only the flags, not any restriction logic.
        /// </summary>
        public Boolean IsRestrictEmployeerShare
        {
            set;
            get;
        }
        public Boolean IsRestrictEmployeeShare
        {
            set;
            get;
        }
        public float ESIC_EmployeePercentage
        {
            set;
            get;
        }
        public float ESIC_EmployeerPercentage
        {
            set;
            get;
        }
        public float ESIC_CutOff
        {
            set;
            get;
        }
        public float GratuityPercentage
        {
            set;
            get;
        }
        /// <summary>
        /// These two are short, so values above 32767 do not fit.
        /// </summary>
        public short GratuityMinServiceCompleted
        {
            set;
            get;
        }
        public float AccNo2MinCharges
        {
            set;
            get;
        }
        public float AccNo21MinCharges
        {
            set;
            get;
        }
        public float AccNo22MinCharges
        {
            set;
            get;
        }
        public short GratuityDisbursementFormulaId
        {
            set;
            get;
        }
    }
}

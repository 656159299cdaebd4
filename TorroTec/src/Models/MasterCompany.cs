/*
 * Holds the settings of one company that drive payroll. These include identity and contact data,
 * and flags that turn PF, ESI, TDS, PT, bonus, gratuity and related features on or off. It also
 * keeps ids of salary heads and formulas for bonus and gratuity, tax and Form 16 options,
 * responsible-person details, and login names and passwords for the PF, ESI and Traces portals.
 * Only the name and the responsible person carry validation attributes; everything else is
 * accepted as set.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace TorroTec.Models
{
	/// <summary>
	/// Define Table Name MasterCompany
	/// </summary>
	public class MasterCompany
	{
		public int MasterCompanyId
		{
			set;
			get;
		}
		/// <summary>
		/// StringLength caps the name at 500 characters and ResponsiblePerosnName at 50; together
		/// with Required, validation fails on null, empty or over-long values.
		/// </summary>
		[Required]
		[StringLength(500)]
		public string MasterCompanyName
		{
			set;
			get;
		}
		[Required]
		[StringLength(50)]
		public string ResponsiblePerosnName
		{
			set;
			get;
		}
		public string MasterCompanyAddress
		{
			set;
			get;
		}
		public string MasterCompanyPhoneNo
		{
			set;
			get;
		}
		public string AccountNo
		{
			set;
			get;
		}
		public string Email
		{
			set;
			get;
		}
		/// <summary>
		/// IsPFApplicable and the PF number here, with IsPFVol further down, hold the PF options;
		/// boolean flags read false until set.
		/// </summary>
		public Boolean IsPFApplicable
		{
			set;
			get;
		}
		public string MasterCompanyPFNo
		{
			set;
			get;
		}
		public int PictureId
		{
			set;
			get;
		}
		public string PictureName
		{
			set;
			get;
		}
		public string PictureUrl
		{
			set;
			get;
		}
		public Boolean Status
		{
			set;
			get;
		}
		public string DBFFilecode
		{
			set;
			get;
		}
		public string Exten
		{
			set;
			get;
		}
		public string PayslipName
		{
			set;
			get;
		}
		public Boolean IsPFVol
		{
			set;
			get;
		}
		public Boolean isConsiderasmastercoinpayslip
		{
			set;
			get;
		}
		public Boolean IsMultipleGroup
		{
			set;
			get;
		}
		public Boolean IsCalculateEarnedGross
		{
			set;
			get;
		}
		/// <summary>
		/// ESI options: applicability, ESI number, local office, and the individual-calculation and
		/// gross-limit flags that also appear on ESIGroup.
		/// </summary>
		public Boolean IsESIApplicable
		{
			set;
			get;
		}
		public Boolean IsOneTimeTaxapplicable
		{
			set;
			get;
		}
		public string MasterCompanyESINo
		{
			set;
			get;
		}
		public string FBPType
		{
			set;
			get;
		}
		public string FBPCheckMonth
		{
			set;
			get;
		}
		public string ESILocalOffice
		{
			set;
			get;
		}
		public Boolean IndividuallyCaluculateESI
		{
			set;
			get;
		}
		public Boolean LimitESIGross
		{
			set;
			get;
		}
		public Boolean MultipleGroup
		{
			set;
			get;
		}
		public Boolean IsTDSApplicable
		{
			set;
			get;
		}
		public string TANStatus
		{
			set;
			get;
		}
		public string Panno
		{
			set;
			get;
		}
		public string MasterCompanyType
		{
			set;
			get;
		}
		public Boolean IsBonusApplicable
		{
			set;
			get;
		}
		public Boolean IsITRApplicable
		{
			set;
			get;
		}
		public Boolean IsPTApplicable
		{
			set;
			get;
		}
		public Boolean IsSUPSalary
		{
			set;
			get;
		}
		public Boolean IsGratuity
		{
			set;
			get;
		}
		public int FinalSettlementRunOn
		{
			set;
			get;
		}
		/// <summary>
		/// These ints hold ids of salary heads, formulas and a shift and read as zero until
		/// assigned; nothing here checks that those ids exist.
		/// </summary>
		public int GratuitySalaryHeadId
		{
			set;
			get;
		}
		public int GratuityDedutionSalaryHeadId
		{
			set;
			get;
		}
		public int BonusDedutionSalaryHeadId
		{
			set;
			get;
		}
		public int AccumulatedBonusFormulaId
		{
			set;
			get;
		}
		public int AccumulatedGratuityFormulaId
		{
			set;
			get;
		}
		public int FullPayMultiShiftId
		{
			set;
			get;
		}
		public string MasterCompanyCode
		{
			set;
			get;
		}
		public string MasterCompanyGroupCode
		{
			set;
			get;
		}
		public string TaxCalculationMonth
		{
			set;
			get;
		}
		public Boolean IsCalculateHRAMonthly
		{
			set;
			get;
		}
		public Boolean IsIndiCompanyForm16
		{
			set;
			get;
		}
		public Boolean IsSpinningMillClient
		{
			set;
			get;
		}
		/// <summary>
		/// Upper limits for the 80EE amount and for property loss, held as decimal.
		/// </summary>
		public decimal Max80EEAmount
		{
			set;
			get;
		}
		public decimal MaxLossOnPropertyAmount
		{
			set;
			get;
		}
		public string ResPersonName
		{
			set;
			get;
		}
		public string ResPersonFatherName
		{
			set;
			get;
		}
		public string ResPersonDesignation
		{
			set;
			get;
		}
		public string Place
		{
			set;
			get;
		}
		public string DSCPIN
		{
			set;
			get;
		}
		public Boolean IsOTApprovalRequired
		{
			set;
			get;
		}
		/// <summary>
		/// Portal login names and passwords are plain string properties with no attributes.
		/// </summary>
		public string PFLoginName
		{
			set;
			get;
		}
		public string PFPassword
		{
			set;
			get;
		}
		public string ESILoginName
		{
			set;
			get;
		}
		public string ESIPassword
		{
			set;
			get;
		}
		public string TracesLoginName
		{
			set;
			get;
		}
		public string TracesPassword
		{
			set;
			get;
		}
		public string Form16RDLCName
		{
			set;
			get;
		}
		public Boolean IsCarryForwardLastYearSettings
		{
			set;
			get;
		}
		public Boolean IsShowHindi
		{
			set;
			get;
		}
		/// <summary>
		/// Month-validation flags for employees and managers, and IsCheckerMaker, each off until
		/// set.
		/// </summary>
		public Boolean IsValidateMonthEmployee
		{
			set;
			get;
		}
		public Boolean IsValidateMonthManager
		{
			set;
			get;
		}
		public Boolean IsCheckerMaker
		{
			set;
			get;
		}
		public Boolean IsCalculateESIRoundOff
		{
			set;
			get;
		}
		public int BonusSalaryHeadId
		{
			set;
			get;
		}
	}
}
